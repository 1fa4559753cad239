/*
 * Records a back-and-forward list of visited page numbers for the viewer and moves the display to
 * an entry when stepping through it, and slices the toolbar icons out of one embedded image strip.
 * History holds the page list with a cursor; AddPage appends after the cursor and cuts off forward
 * entries, while MoveNext and MovePrev shift the cursor and push that page to whichever view
 * matches ViewType. A move shows nothing until the PageView or ContinuousView setter has supplied
 * a view, since a null view is skipped. Images builds its icon array once in its static
 * constructor and each property reads a fixed slot.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Working History of the Viewer
	/// </summary>
	public sealed class History : IDisposable
	{
		ArrayList historyPages;
		PageView view;
		/// <summary>
		/// Index of the current entry in historyPages; 0 when the list is empty.
		/// </summary>
		int position = 0;
		ViewType viewType = ViewType.Normal;
		ContinuousScrollReportViewControl continuousView = null;

		internal History()
		{
			this.historyPages = new ArrayList();
		}

		internal PageView PageView
		{
			set
			{
				this.view = value;
			}
		}

		public void Clear()
		{
			this.historyPages.Clear();
			this.position = 0;
		}

		public int Count
		{
			get
			{
				return this.historyPages.Count;
			}
		}
		/// <summary>
		/// Add the History
		/// </summary>		
		internal void AddPage( int pageNumber )
		{
			// Example: with [3, 5, 8] and position 1, AddPage(9) removes the 8, giving [3, 5, 9]
			// with position 2; AddPage(5) at that same point changes nothing, so staying on the
			// current page adds no entry. The size check comes first so an empty list is never
			// indexed.
			int size = this.historyPages.Count;
			//add valid page only
			//current position is pageNumber
			if( size == 0 || (int) this.historyPages[position] != pageNumber )
			{
				//remove All forward history
				if(position + 1 < size)
					this.historyPages.RemoveRange(position + 1, size - (position+1));
				this.historyPages.Add(pageNumber);
				position = this.historyPages.Count - 1;
			}
		}

		public int Position
		{
			get
			{
				return this.position;
			}
		}
		/// <summary>
		/// One Forward
		/// </summary>
		public int MoveNext()
		{
			int size = this.historyPages.Count;
			// Returns -1 without moving when the list is empty or the cursor is already on the
			// last entry.
			if( size > 0 && this.position < (size - 1))
			{
				this.position++;
				int pageNo = (int) this.historyPages[position];

				if( this.viewType == ViewType.Normal ) 
				{
					if( this.view != null )
					{
						// In single-page mode the host's scroll bars go back to zero so the page
						// is shown from its start; the casts require the view's parent to be a
						// PageViewerHost.
						this.view.DisplayPageNumber = pageNo;
						if( !this.view.MultiPageMode )
						{
							((ScrollBar)((PageViewerHost)this.view.Parent).HorizontalScrollBar).Value=0;
							((ScrollBar)((PageViewerHost)this.view.Parent).VerticalScrollBar).Value=0;
						}
					}
				}
				else
				{
					if(this.continuousView != null)
					{
						// In continuous mode only the page number is set and ResizeOnTabs is
						// called; the PageView is left as is.
						this.continuousView.PageNumber = pageNo;
						this.continuousView.ResizeOnTabs();
					}
				}

				return pageNo;
			}
			return -1;
		}
		/// <summary>
		/// One Backward
		/// </summary>
		public int MovePrev()
		{
			// Stops at the first entry and returns -1, which covers an empty or cleared history
			// too, since position is then 0.
			if(this.position > 0)
			{
				this.position--;
				int pageNo = (int) this.historyPages[position];

				if( this.viewType == ViewType.Normal )
				{
					if(this.view != null)
					{
						this.view.DisplayPageNumber = pageNo;
						if( !this.view.MultiPageMode )
						{
							((ScrollBar)((PageViewerHost)this.view.Parent).HorizontalScrollBar).Value=0;
							((ScrollBar)((PageViewerHost)this.view.Parent).VerticalScrollBar).Value=0;
						}
					}
				}
				else
				{
					if(this.continuousView != null)
					{
						this.continuousView.PageNumber = pageNo;
						this.continuousView.ResizeOnTabs();
					}
				}
     
				return pageNo;
			}
			return -1;
		}

		internal ContinuousScrollReportViewControl ContinuousView
		{
			set
			{
				this.continuousView = value;
			}
		}

		internal ViewType ViewType
		{
			get 
			{ 
				return this.viewType;
			}
			set
			{
				this.viewType = value;
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Only empties and drops the page list; the views it refers to are not disposed here.
		/// </summary>
		public void Dispose()
		{
			if(this.historyPages != null)
			{
				this.historyPages.Clear();
				this.historyPages = null;
			}
		}

		#endregion
	}

	/// <summary>
	/// ToolBar's images
	/// </summary>
	public class Images 
	{
		private static System.Drawing.Image[] images = null;

		static Images()
		{
			// If the resource is missing, the stream is null and the image array stays null.
			System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DataDynamics.ActiveReports.Viewer.Resources.ImageList.png");

			if (stream != null)
			{
				// load images from Bitmap strip
				Bitmap images = new Bitmap(stream);

				// assume images are square - width is number of images
				// height is height of one image in the composite
				int count = images.Width / images.Height;

				Images.images = new System.Drawing.Image[count];

				// Example: a strip 336 pixels wide and 16 high gives 21 tiles, and rect moves 16
				// pixels right for each one, copying the 16 by 16 square at that offset.
				Rectangle rect = new Rectangle(0, 0, images.Height, images.Height);

				for( int i = 0; i < count; i++)
				{
					Images.images[i] = images.Clone(rect, images.PixelFormat);
					rect.X += images.Height;
				}
			}
		}

		/// <summary>
		/// Each property returns the tile at a fixed index counted from the left of the strip, so
		/// the order of icons in the PNG must match these indices.
		/// </summary>
		public static System.Drawing.Image AnnotationArrow
		{
			get
			{
				return Images.images[0];
			}
		}

		public static System.Drawing.Image AnnotationBalloon
		{
			get
			{
				return Images.images[1];
			}
		}

		public static System.Drawing.Image AnnotationCircle
		{
			get
			{
				return Images.images[2];
			}
		}

		public static System.Drawing.Image AnnotationLine
		{
			get
			{
				return Images.images[3];
			}
		}

		public static System.Drawing.Image AnnotationRectangle
		{
			get
			{
				return Images.images[4];
			}
		}

		public static System.Drawing.Image Annotations
		{
			get
			{
				return Images.images[5];
			}
		}

		public static System.Drawing.Image AnnotationText
		{
			get
			{
				return Images.images[6];
			}
		}

		public static System.Drawing.Image ContinuousScrollView
		{
			get
			{
				return Images.images[7];
			}
		}

		public static System.Drawing.Image Copy
		{
			get
			{
				return Images.images[8];
			}
		}

		public static System.Drawing.Image Find
		{
			get
			{
				return Images.images[9];
			}
		}

		public static System.Drawing.Image Back
		{
			get
			{
				return Images.images[10];
			}
		}

		public static System.Drawing.Image Forward
		{
			get
			{
				return Images.images[11];
			}
		}

		public static System.Drawing.Image MultiPageView
		{
			get
			{
				return Images.images[12];
			}
		}

		public static System.Drawing.Image MultiPageViewPage
		{
			get
			{
				return Images.images[13];
			}
		}

		public static System.Drawing.Image NextPage
		{
			get
			{
				return Images.images[14];
			}
		}

		public static System.Drawing.Image PreviousPage
		{
			get
			{
				return Images.images[15];
			}
		}

		public static System.Drawing.Image Print
		{
			get
			{
				return Images.images[16];
			}
		}

		public static System.Drawing.Image SinglePageView
		{
			get
			{
				return Images.images[17];
			}
		}

		public static System.Drawing.Image TableOfContents
		{
			get
			{
				return Images.images[18];
			}
		}

		public static System.Drawing.Image ZoomIn
		{
			get
			{
				return Images.images[19];
			}
		}

		public static System.Drawing.Image ZoomOut
		{
			get
			{
				return Images.images[20];
			}
		}

		public Images()
		{
		}
	}
}

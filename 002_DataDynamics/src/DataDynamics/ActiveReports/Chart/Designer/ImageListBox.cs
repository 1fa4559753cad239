/*
 * An owner-drawn list box that shows an optional image before each item's text and switches to
 * several columns when its width allows. An item of type ImageListItem picks its image from
 * ImageList by index; any other item is drawn as text only. ImageSize sets the row height.
 * RecalculateColumns measures and caches the widest item text, then picks 1 to 10 columns from the
 * client width. A resize reuses the cached width, while a font change forces the text to be
 * measured again.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Image = System.Drawing.Image;
	internal sealed class ImageListBox : ListBox
	{
		private Size m_itemImageSize = Size.Empty;
		private IList m_imageList = null;
		
		/// <summary>
		/// Width of the widest measured item text; 0 means nothing has been measured yet, which
		/// triggers measuring.
		/// </summary>
		private int m_itemWidth = 0;
		const int splitter = 2;

		public ImageListBox()
		{
			base.DrawMode=DrawMode.OwnerDrawFixed;
			SetStyle(ControlStyles.DoubleBuffer, true);
		}

		public Size ImageSize
		{
			get { return m_itemImageSize; }
			set 
			{ 
				m_itemImageSize = value;
				// Pads the image by splitter on both the top and the bottom; e.g. a 16x16 image
				// gives ItemHeight 20.
				ItemHeight = m_itemImageSize.Height + 2*splitter;
			}
		}

		[TypeConverter(typeof(ReferenceConverter))]
		public IList ImageList
		{
			get { return m_imageList; }
			set
			{
				m_imageList = value;
				Invalidate();
			}
		}

		private Image GetItemImage(int index)
		{
			int imageIndex = -1;
			// Items that are not ImageListItem keep index -1. Those items, out-of-range indexes
			// and entries that are not Image all yield null.
			if(0 <= index && index < Items.Count && Items[index] is ImageListItem)
				imageIndex = ((ImageListItem)Items[index]).ImageIndex;

			if(m_imageList != null && 0 <= imageIndex && imageIndex < m_imageList.Count)
				return (m_imageList[imageIndex] as Image);
			else
				return null;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// The background is drawn before the index check, so a row with index -1 is still
			// cleared.
			e.DrawBackground();
			if(e.Index < 0 || e.Index >= Items.Count)
				return;

			Rectangle imgRect = Rectangle.Empty;
			Image image = GetItemImage(e.Index);
			
			if(image != null)
			{
				imgRect = new Rectangle(e.Bounds.Location, m_itemImageSize);
				imgRect.Offset(splitter, splitter);
				e.Graphics.DrawImage(image, imgRect);
			}

			Rectangle rect = e.Bounds;
			// Without an image imgRect stays empty and the text starts splitter px in. A 16 px
			// image moves the text to X+18 and makes it 20 px narrower.
			rect.X += imgRect.Width + splitter;
			rect.Width -= imgRect.Width + 2*splitter;

			StringFormat sf = new StringFormat(StringFormat.GenericDefault);
			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Center;
			sf.FormatFlags |= StringFormatFlags.NoWrap;

			e.Graphics.DrawString(
				Items[e.Index].ToString(), 
				e.Font, 
				SystemBrushes.WindowText, 
				rect, 
				sf);
			
			e.DrawFocusRectangle();
		}

		[Browsable(false)]
		public override DrawMode DrawMode
		{
			get{return base.DrawMode;}
			// The setter ignores the value and keeps OwnerDrawFixed, so every row uses the height
			// set by ImageSize.
			set{base.DrawMode = DrawMode.OwnerDrawFixed;}
		}
		
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			RecalculateColumns(false);	
		}
		
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			
			RecalculateColumns(true);
		}

		public void RecalculateColumns(bool textChanged)
		{
			// Text is measured again only after a font change or while no width is cached; a plain
			// resize reuses m_itemWidth.
			if (textChanged || m_itemWidth==0)
			{
				m_itemWidth=0;

				if (Items.Count>0)
				{
					try
					{
						System.Drawing.Graphics graphics=null;
						try
						{
							graphics = CreateGraphics();
						}
						catch
						{
                            // If CreateGraphics throws, a 1x1 bitmap surface is used only for
                            // measuring text.
                            graphics = System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(1,1));
						}

						foreach(object obj in Items)
						{
							// An ImageListItem is measured by the text of its Value.
							object temp = 
								(obj is ImageListItem) ? ((ImageListItem)obj).Value : obj;
							
							m_itemWidth = Math.Max(
								m_itemWidth, 
								(int)graphics.MeasureString(temp.ToString(), Font).Width);
						}
					
						graphics.Dispose();
					}
					catch(Exception ex)
					{
						// On failure the error is written to the console and m_itemWidth keeps the
						// largest width reached so far.
						Console.WriteLine(ex.ToString());
					}
				}
			}

			// E.g. text width 60 and image width 16 give 82; a client width of 300 gives
			// floor(3.65) = 3 columns, each 300/3-1 = 99 wide.
			int totalWidth = m_itemWidth + 6 + m_itemImageSize.Width;

			int columns = (int)Math.Floor((double)ClientSize.Width/totalWidth);
			// The count is clamped to between 1 and 10; with 1 column, multi-column mode is turned
			// off.
			columns = Math.Min(Math.Max(1, columns), 10);// max 10 columns
			
			bool newMultiColumn = (columns > 1);
			if (MultiColumn != newMultiColumn)
				MultiColumn = newMultiColumn;
			
			if (MultiColumn)
			{				
				totalWidth = ClientSize.Width/columns - 1;// workaround
				ColumnWidth = totalWidth;
			}
		}
	}

	/// <summary>
	/// Pairs a list value with the index of the image shown beside it.
	/// </summary>
	internal sealed class ImageListItem
	{
		public readonly object Value = null;
		public readonly int ImageIndex = 0;

		public ImageListItem(object parObject, int imageIndex)
		{
			Value = parObject;
			ImageIndex = imageIndex;
		}

		public override string ToString()
		{
			return ((Value == null) ? String.Empty : Value.ToString());
		}
	}
}

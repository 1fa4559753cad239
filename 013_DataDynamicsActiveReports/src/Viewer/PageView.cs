using System;
using System.Resources;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Security.Permissions;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Viewer.Annotations;
using static DataDynamics.ActiveReports.Viewer.Annotations.AnnotationDesigner;
namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Displays the pages of a report document.
	/// </summary>
	internal partial class PageView : System.Windows.Forms.Control
	{
		#region Thumbnail Constants

		public const int HorizontalMargin = 8;
		public const int VerticalMargin = 10;
		private const float PageSpacing = 6f;
		#endregion

		#region Fields
		private ReportViewerControl hostViewer;
		private ViewerToolbar toolbar;
		private ThumbnailControl thumbnails;
		private PageNumber pageNumber;
		private MultiPagePopup multiPagePopup;
		private ZoomCombo zoomCombo;
		private History history;
		private float zoom;
		private ScrollState zoomMode;
		private Page[] pages;
		private bool multiPage;
		private int pageIndex;
		private DragScrollOverlay dragScrollOverlay;
		private Cursor linkCursor;
		private Cursor grabCursor;
		private ContextMenu contextMenu;
		private HitTestPoints hitTestPoint;
		private Annotation selectedAnnotation;
		private AnnotationDragHandler dragHandler;
		private bool inGridLayout;
		private int columnCount;
		private int rowCount;
		private int pageGroupCount;
		private int pageGroupIndex;
		private int pagesPerView;
		private int firstCachedPage;
		private int lastCachedPage;
		private SizeF maxPageSize;
		private float slotWidth;
		private float slotHeight;
		private float gridLeft;
		private bool settingZoom;
		private float savedZoom;
		private Point dragStart;
		private Font designFont;
		private Container components;
		private AccessibleObject accessibleObject;
		#endregion

		#region Viewer
		public override bool AllowDrop
		{
			get
			{
				// OLE drag and drop needs a single-threaded apartment, so dropping is reported as
				// off on any other thread.
				if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
					return false;
				return base.AllowDrop;
			}
			set
			{
				base.AllowDrop = value;
			}
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			this.accessibleObject = new PageViewAccessible(this);
			return this.accessibleObject;
		}

		protected override void Dispose( bool disposing )
		{
			#region Winforms design
			if( disposing )
			{
				if(this.components != null)
				{
					this.components.Dispose();
				}
				// Unhooks from the host so that the host's events no longer keep this control
				// alive.
				if(this.hostViewer != null)
				{
					this.HostViewer.backColorChanged -= new BackColorChangedEventHandler(this.OnViewerColorChanged);
					this.HostViewer.foreColorChanged -= new ForeColorChangedEventHandler(this.OnViewerColorChanged);
					this.HostViewer = null;
				}

				#region Toolbar
				if (this.zoomCombo != null)
				{
					this.zoomCombo = null;
				}
				#endregion

				if (this.designFont != null)
				{
					this.designFont.Dispose();
				}
			}
			if (this.accessibleObject != null)
			{
				this.accessibleObject = null;
			}
			base.Dispose( disposing );
			#endregion
		}

		/// <summary>
		/// Gets or sets the <see cref="ReportViewerControl"/> control the
		/// <b>PageView</b> control is contained within.
		/// </summary>
		public ReportViewerControl HostViewer
		{
			get
			{
				// On first use the host viewer is found two levels up the parent chain. The colour
				// events are hooked and the toolbar parts are looked up once.
				if (this.hostViewer == null)
				{
					// Store a reference to the ViewerPanel
					this.hostViewer =	this.Parent.Parent as ReportViewerControl;

					if (this.hostViewer != null)
					{
						// Listen for the events that we need to know about
						this.hostViewer.backColorChanged += new BackColorChangedEventHandler(this.OnViewerColorChanged);
						this.hostViewer.foreColorChanged += new ForeColorChangedEventHandler(this.OnViewerColorChanged);

						// Reset our History list
						this.history.PageView	= this;
						this.history.ViewType	= ViewType.Normal;

						Viewer v	= hostViewer.HostViewer as Viewer;
						if (v != null && v.Toolbar != null)
						{
							toolbar	= hostViewer.Toolbar;
							if (toolbar.Tools != null)
							{
								Toolbar.Tool tool = toolbar.Tools.ToolById(9);
								if (tool != null)
								{
									this.multiPagePopup = 
										( (Toolbar.FlatToolButton)tool ).Popup as MultiPagePopup;
								}

								this.thumbnails	= v.TableOfContents.Control.ThumbnailView;

								tool = toolbar.Tools.ToolById(13);

								// Get the combo box control
								Toolbar.PlaceHolder phTool	= tool as 
									Toolbar.PlaceHolder;

								if (phTool != null)
									this.zoomCombo	= phTool.Control as ZoomCombo;

								if (this.multiPagePopup != null)
								{
									this.multiPagePopup.PopupWidth	= this.Width;
									this.multiPagePopup.PopupHeight	= this.Height;
								}

								// Page number
								tool = toolbar.Tools.ToolById(17);
								if (tool != null)
								{
									Toolbar.PlaceHolder phNum = tool as 
										Toolbar.PlaceHolder;

									if (phNum != null)
										this.pageNumber = phNum.Control as PageNumber;
								}
							}
						}
					}
				}

				return this.hostViewer;
			}
			set
			{
				// The old host's handlers are removed before the new host's are added, so events
				// are never subscribed twice.
				if (this.hostViewer != null)
				{
					this.hostViewer.backColorChanged -= new BackColorChangedEventHandler(this.OnViewerColorChanged);
					this.hostViewer.foreColorChanged -= new ForeColorChangedEventHandler(this.OnViewerColorChanged);
				}

				this.hostViewer = value;

				if (this.hostViewer != null)
				{
					// Listen for the events that we need to know about
					this.hostViewer.backColorChanged += new BackColorChangedEventHandler(this.OnViewerColorChanged);
					this.hostViewer.foreColorChanged += new ForeColorChangedEventHandler(this.OnViewerColorChanged);

					// Reset our History list
					this.history.PageView	= this;
					this.history.ViewType	= ViewType.Normal;

					if (this.hostViewer.Toolbar != null)
					{
						toolbar	= this.hostViewer.Toolbar;
						if (toolbar.Tools != null)
						{
							Toolbar.Tool tool	= toolbar.Tools.ToolById(9);
							if (tool != null)
							{
								this.multiPagePopup	= (MultiPagePopup)
									((Toolbar.FlatToolButton)tool).Popup;
							}
							
							// Get the combo box control
							tool = toolbar.Tools.ToolById(13);
							Toolbar.PlaceHolder phTool	= tool as 
								Toolbar.PlaceHolder;

							if (phTool != null)
								this.zoomCombo	= phTool.Control as ZoomCombo;

							if (this.multiPagePopup != null)
							{
								this.multiPagePopup.PopupWidth	= this.Width;
								this.multiPagePopup.PopupHeight	= this.Height;
							}

							// Page number
							tool = toolbar.Tools.ToolById(17);
							if (tool != null)
							{
								Toolbar.PlaceHolder phNum	= tool
									as Toolbar.PlaceHolder;

								if (phNum != null)
									this.pageNumber = phNum.Control as PageNumber;
							}
						}
					}

					Viewer v	= HostViewer.HostViewer as Viewer;
					if (v != null)
						this.thumbnails	= v.TableOfContents.Control.ThumbnailView;
				}
			}
		}
		#endregion

		#region History
		internal History History
		{
			get
			{
				// History is created on first use, so it is never null for callers of this
				// property.
				if (this.history == null)
					this.history	= new History();
				return this.history;
			}
		}
		#endregion

		#region Continuous
		internal int RowCount
		{
			get	{	return this.rowCount;	}
			set
			{
				// Setting the same count does nothing. A changed count relays out only while grid
				// mode is on.
				if (this.rowCount == value)
					return;

				this.rowCount = value;
				if (this.multiPage)
					this.ApplyGridLayout();
			}
		}

		internal int ColumnCount
		{
			get	{	return this.columnCount;	}
			set
			{
				if (this.columnCount == value)
					return;

				this.columnCount = value;
				if (this.multiPage)
					this.ApplyGridLayout();
			}
		}
		#endregion

		#region Current Page
		internal int PageIndex
		{
			get	
			{
				return this.pageIndex;
			}
			set
			{
				this.pageIndex = value;
				this.UpdatePageState();
			}
		}

		/// <summary>
		/// Gets or sets the page number to start displaying the <b>Pages</b>
		/// collection at.
		/// </summary>
		internal int DisplayPageNumber
		{
			get	
			{
				return this.pageIndex + 1;
			}
			set
			{
				// DisplayPageNumber is 1-based, and every set is recorded in the history.
				this.pageIndex = value - 1;
				this.History.AddPage(this.pageIndex + 1);

				// We want scroll to top if we can't scroll horizontally
				if (this.Parent != null && this.HostViewer != null && this.HostViewer.EnableSelection)
				{
					((PageViewerHost)this.Parent).HorizontalScrollBar.Value	= 0;
					((PageViewerHost)this.Parent).VerticalScrollBar.Value	= 0;
				}
				this.UpdatePageState();
			}
		}

		/// <summary>
		/// Called when the current page changes to update the valid toolbar states.
		/// </summary>
		internal void UpdatePageState()
		{
			// UpdatePageState does nothing while pageIndex is -1, which is the marker for no
			// document page.
			if (this.HostViewer != null && this.pageIndex > -1)
			{
				int cnt	= this.HostViewer.ReportDocument.Pages.Count;

				// Make sure the current page index is valid
				if (this.pageIndex < 0)
					this.pageIndex = 0;
				// Clamps to the last page. For an empty document this yields -1, which the check
				// below treats as nothing to show.
				if (this.pageIndex > cnt - 1)
					this.pageIndex = cnt - 1;

				// Make sure we're viewing a page
				if (this.pageIndex == -1)
					return;

				if (!this.multiPage)
				{
					// Cache the current page
					this.pages[0]	= this.HostViewer.ReportDocument.Pages[this.pageIndex];

					// Mark the current page in the Toolbar
					this.NotifyPageChanged(this.pages[0]);
				}
				else 
				{
					int totpg	= this.HostViewer.ReportDocument.Pages.Count;
					// pageGroupCount is the page count divided by pagesPerView, rounded up. For 10
					// pages at 6 per view this is 2.
					this.pageGroupCount	= totpg / this.pagesPerView;
					if (totpg % this.pagesPerView != 0)
						this.pageGroupCount++;
					
					// Figure out which pages need to be cached
					if (this.pageIndex < this.firstCachedPage || this.pageIndex > this.lastCachedPage)
					{
						// The window is the group containing pageIndex, clamped to the last page.
						// For pageIndex 7 at 6 per view with 10 pages, the group is 1 and the
						// window runs from 6 to 9.
						this.pageGroupIndex = this.pageIndex / this.pagesPerView;
						this.firstCachedPage = (this.pageGroupIndex * this.pagesPerView);
						this.lastCachedPage = this.firstCachedPage + this.pagesPerView - 1;
						this.lastCachedPage = Math.Min(this.lastCachedPage, totpg - 1);

						// maxPageSize is reset and rebuilt from the window only.
						// CalculateGridLayout takes its aspect ratio and zoom from these values.
						this.maxPageSize.Width = this.maxPageSize.Height = 0;
						for (int i = this.firstCachedPage; i <= this.lastCachedPage; i++)
						{
							Page pg	= this.HostViewer.ReportDocument.Pages[i];
							if (pg.Size.Width > this.maxPageSize.Width)
								this.maxPageSize.Width = pg.Size.Width;
							if (pg.Size.Height > this.maxPageSize.Height)
								this.maxPageSize.Height = pg.Size.Height;

							// Slot i - firstCachedPage holds document page i. Slots past
							// lastCachedPage keep whatever they held before.
							this.pages[i - this.firstCachedPage] = pg;
						}
					}
					
					if (this.pages != null)
						this.NotifyPageChanged(this.pages[pageIndex - this.firstCachedPage]);
				}

				if (this.toolbar != null)
					this.toolbar.UpdateForPageChange(this.DisplayPageNumber, cnt, this.History.Position,
						this.History.Count, this.zoom, this.zoomMode, !this.HostViewer.InProgress, 
						this.multiPage ? ViewerMode.Facing : ViewerMode.Normal);

				if (this.thumbnails != null)
					this.thumbnails.SelectedPageIndex = this.DisplayPageNumber - 1;

				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets the page displayed in single page mode.
		/// </summary>
		internal Page CurrentPage
		{
			get
			{
				if ( !multiPage && pages != null)
					return pages[0];
				return null;
			}
		}
		
		/// <summary>
		/// Gets or sets the scrollbar relative to the current page number.
		/// </summary>
		internal int VerticalScrollValue
		{
			get
			{
				VScrollBar scrlV	= ((PageViewerHost)this.Parent).VerticalScrollBar;
				return scrlV.Value;
			}
			set
			{
				if ( this.multiPage)
					return;

				if (this.pages.Length < 1 || this.pages[0] == null)
					return ;

				VScrollBar scrlV	= ((PageViewerHost)this.Parent).VerticalScrollBar;
				if (scrlV != null && scrlV.Enabled)
				{
					// Always position 8+2 offset from top of page
					float outputHeight	= 0;
					// VerticalScrollValue is page-relative. The page's scaled top margin plus
					// VerticalMargin is added, so 0 scrolls to the top of the printable area.
					if (this.pages != null)
                        outputHeight = UnitConverter.ScaleVertical(this.pages[0].Margins.Top);

					// Add our top offset
					value	+= (int)outputHeight + VerticalMargin;

					// Limit to within our current document
					if (value < scrlV.Minimum)
						value = scrlV.Minimum;
					else if (value > (scrlV.Maximum - this.Height))
						value	= scrlV.Maximum - this.Height;
					scrlV.Value	= value;
				}
			}
		}
		#endregion

		/// <summary>
		/// Keeps the fit-to-width and whole-page zoom in step with the new size; custom zoom is
		/// left alone. In grid mode the slot sizes and zoom are recalculated from the new client
		/// area instead.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (!this.multiPage)
			{
				// Make sure the zoom is valid relative to the new size
				if (this.CurrentPage != null)
				{
					switch(this.zoomMode)
					{
						case ScrollState.PageWidth:
						case ScrollState.WholePage:
							SizeF pageSize	= this.CurrentPage.Size;
							Rectangle rect	= this.ClientRectangle;

							// Both inflates shrink the area the page must fit into. For an 800 x
							// 600 client this leaves 800 - 16 - 44 = 740 wide and 600 - 20 - 44 =
							// 536 high.
							rect.Inflate(-HorizontalMargin, -VerticalMargin);
							rect.Inflate(-22, -22);

							if (ScrollState.PageWidth == this.zoomMode)
							{
								// Otherwise calc with respect to page width
								if (pageSize.Width != 0) 
									this.zoom = Math.Max(rect.Width / (UnitConverter.ScaleHorizontal(pageSize.Width)), 0);
							}
							else if (ScrollState.WholePage == this.zoomMode) 
							{
								float zoomX	= rect.Width / (UnitConverter.ScaleHorizontal(pageSize.Width));
								float zoomY	= rect.Height / (UnitConverter.ScaleHorizontal(pageSize.Height));
								// Whole page takes the smaller of the two ratios so both
								// dimensions fit. For a 740 x 536 area, zoomX 0.9 and zoomY 0.7
								// give 0.7.
								this.zoom = Math.Max(zoomX < zoomY ? zoomX : zoomY, 0);
							}

							break;
					}
					// Format the page for display
					this.NotifyPageChanged(this.pages[0]);
					this.Invalidate();
				}
			}
			else
			{
				this.CalculateGridLayout();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Determines if the page is zoomed based on a custom
		/// zoom level or if it is one of the two remaining
		/// Natural Zoom modes, fit to page width or to the
		/// whole page.
		/// </summary>
		internal ScrollState CurrentZoomMode
		{
			get	{	return this.zoomMode;	}
		}

		/// <summary>
		/// Gets or sets the zoom level of the report. This affects pages of all sizes.
		/// The valid range of Zoom values is 0.0 &lt; n &lt;= 8.0.
		/// </summary>
		internal float Zoom
		{
			get
			{
				// The getter reports the mode rather than the computed factor when a fit mode is
				// active. PageWidth reads as -1 and WholePage as -2, which are the same values the
				// setter accepts.
				float value	= this.zoom;

				switch(this.zoomMode)
				{
					case ScrollState.PageWidth:
						value = -1;
						break;
					case ScrollState.WholePage:
						value = -2;
						break;
				}
				return value;
			}
			set
			{
				if (this.settingZoom)
					return;

				try
				{
					// Grid mode computes its own zoom from the slot size, so any explicit zoom
					// first returns to single-page mode.
					if (this.multiPage)
						this.MultiPageMode = false;

                    this.settingZoom = true;

					// Accepted values are 0 < value <= 8, or the -1 and -2 mode codes. Anything
					// else throws. Setting the current value again returns early without
					// notifying.
					if (value > 0 && value <= 8)
					{
						if (this.zoom == value)
						{
							this.settingZoom	= false;
							return;
						}
						this.zoomMode = ScrollState.Custom;
					}
					else if (-1 == value)
					{
						if (this.zoomMode == ScrollState.PageWidth)
						{
							this.settingZoom	= false;
							return;
						}
						this.zoomMode = ScrollState.PageWidth;
					}
					else if (-2 == value)
					{
						if (this.zoomMode == ScrollState.WholePage)
						{
							this.settingZoom	= false;
							return;
						}
						this.zoomMode = ScrollState.WholePage;
					}
					else
					{
                        this.settingZoom = false;
						throw new ApplicationException(global::Localization.LocalizedStrings.
							GetStringOrDefault("ErrorInvalidZoomValue", "Zoom must be greater than 0.0 and less than or equal to 8.0, -1 or -2"));
					}

					// Calc the new zoom for natural zoom values
					if (value == -1 || value == -2)
					{
						if (this.CurrentPage != null)
						{
							SizeF pageSize	= this.CurrentPage.Size;
							Rectangle rect	= this.ClientRectangle;

							rect.Inflate(-HorizontalMargin, -VerticalMargin);
							rect.Inflate(-22, -22);

							if (-1 == value)
							{
								// Otherwise calc with respect to page width
								value	= rect.Width /
									(UnitConverter.ScaleHorizontal(pageSize.Width));
							}
							else if (-2 == value) 
							{
								float zoomX	= rect.Width /
									(UnitConverter.ScaleHorizontal(pageSize.Width));
								float zoomY	= rect.Height /
									(UnitConverter.ScaleHorizontal(pageSize.Height));
								value	= zoomX < zoomY ? zoomX : zoomY;
							}
						}
						else
						{
                            // With no page to measure, zoom falls back to 1 in custom mode before
                            // the exception, so the control is never left in a fit mode with no
                            // factor.
                            this.settingZoom = false;
							this.Zoom	= 1;
							this.zoomMode	= ScrollState.Custom;
							throw new
								ApplicationException
								(global::Localization.LocalizedStrings.GetStringOrDefault("ErrorPageNotSetZoom", "Cannot set Zoom to page width or whole page until the document collection contains a page"));
						}
					}

					this.zoom = value;

					// Update zoom level
					if (this.HostViewer != null)
					{
						this.HostViewer.RaiseZoomChanged(this.zoom);
						if (this.toolbar != null)
							this.toolbar.UpdateZooms(this.zoom, this.zoomMode, this.multiPage ?
								ViewerMode.Facing : ViewerMode.Normal);
					}

					if (this.pages != null)
					{
						NotifyPageChanged(this.pages[0]);
						this.Invalidate();
					}
				}
				finally
				{
                    this.settingZoom = false;
				}
			}
		}
		#region Continuous Paging
		internal int PageGroupCount
		{
			get	{	return this.pageGroupCount;	}
		}

		internal int PagesPerView
		{
			get	{	return this.pagesPerView;	}
		}
		
		#endregion

		#region Events
		public event PageChangedEventHandler PageChanged;

		private void NotifyPageChanged(DataDynamics.ActiveReports.Document.Page page)
		{
			PageChangedEventArgs e = new PageChangedEventArgs(page);

			this.OnPageChanged(e);

			if (page != null)
			{
				// The accessibility notification has to run on the control's thread, so calls from
				// other threads are marshalled with Invoke.
				if (this.InvokeRequired)
					this.Invoke(new MethodInvoker(this.NotifyAccessibilityClients));
				else
					this.NotifyAccessibilityClients();
			}
            e = null;
		}

		private void NotifyAccessibilityClients()
		{
			Control.ControlAccessibleObject oa =
				this.AccessibilityObject as Control.ControlAccessibleObject;

			// notify clients that they have switched to a new page
			oa.NotifyClients(System.Windows.Forms.AccessibleEvents.ParentChange);
		}
		/// <summary>
		/// Raises the PageChanged event to notify clients
		/// when the current page is changed.
		/// </summary>
		/// <param name="e">A PageChangedEventArgs
		/// that contains the event data.</param>
		protected virtual void OnPageChanged(PageChangedEventArgs e)
		{
			if (this.PageChanged != null)
				this.PageChanged.Invoke(this, e);
		}

		protected override void OnCreateControl()
		{
			UnitConverter.LoadDpi();
		}
		#endregion

		#region Input events for Facing mode
		protected override void OnGotFocus(EventArgs e)
		{
			if (this.HostViewer == null)
				return;
			int pageCount = 0;
			if ( HostViewer.ReportDocument != null ) 
				pageCount = HostViewer.ReportDocument.Pages.Count;

			// Update the page count and current page
			if (this.toolbar != null)
				this.toolbar.UpdateForPageChange(this.DisplayPageNumber, pageCount, this.History.Position,
					this.History.Count, this.zoom, this.zoomMode, !this.HostViewer.InProgress,
					this.multiPage ? ViewerMode.Facing : ViewerMode.Normal);

			if (this.thumbnails != null)
				this.thumbnails.SelectedPageIndex = this.DisplayPageNumber - 1;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (this.HostViewer == null)
				return;

			HostViewer.HostViewer.OnToolbarClick(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick (e);

			if (this.HostViewer == null)
				return;

			HostViewer.HostViewer.OnToolbarDoubleClick(e);

			if ( !this.multiPage )
			{
				this.ApplyGridLayout();
			}
			else
			{
				// Figure out the page the mouse is located on
				Point pt	= this.PointToClient(Cursor.Position);

				SizeF sizeOrigin	= SizeF.Empty;
				SizeF sizeOutput	= SizeF.Empty;
				bool pageHit;
				int pageIndex	= this.HitTestPage(pt, out sizeOrigin, out sizeOutput, out pageHit);
				if (-1 != pageIndex)
				{
					this.pageIndex = pageIndex;
				}
				this.MultiPageMode = false;
			}
			this.UpdateCursor();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			if (this.HostViewer == null)
				return;

			Point pt = new Point(e.X, e.Y);
			pt = this.PointToScreen(pt);
			pt = this.HostViewer.HostViewer.PointToClient(pt);

			MouseEventArgs mea = new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
			HostViewer.HostViewer.OnToolbarMouseUp(this, mea);

			if ( MouseButtons.Left == e.Button )
			{
				if ( this.Capture ) 
				{
					// dragStart of (-1, -1) means no pending drag. Mouse-down checks for it before
					// recording a new start point.
					this.dragStart		= new Point( -1, -1);
					this.hitTestPoint		= HitTestPoints.HitNull;
					this.selectedAnnotation	= null;
					this.Capture	= false;
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.HostViewer == null)
				return;

			Point innerPt	= Point.Empty;
			innerPt.X		= e.X;
			innerPt.Y		= e.Y;

			Point pt = new Point(e.X, e.Y);
			pt = this.PointToScreen(pt);
			pt = this.HostViewer.HostViewer.PointToClient(pt);

			MouseEventArgs mea = new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
			HostViewer.HostViewer.OnToolbarMouseMove(this, mea);

			if (this.Capture)
			{
				// Calc the distance they've moved since we started the drag drop
				if (System.Math.Abs(Cursor.Position.X - this.dragStart.X) <
					SystemInformation.DragSize.Width)
					if (System.Math.Abs(Cursor.Position.Y - this.dragStart.Y) <
						SystemInformation.DragSize.Height)
						return;

				if (!this.multiPage )
				{
					// Figure out the page the mouse is located on
					if (MouseButtons.Left == e.Button)
					{
						SizeF sizeOrigin	= SizeF.Empty;
						SizeF sizeOutput	= SizeF.Empty;
						bool pageHit;
						int pageIndex	= this.HitTestPage(innerPt, out sizeOrigin, out sizeOutput, out pageHit);
						// A drag that starts on a selected note begins an OLE move of that note.
						// Any other drag in single-page mode scrolls the page through the overlay.
						if (-1 != pageIndex && null != this.selectedAnnotation)
						{
							// Offset the passed point down by the margin
							// to allow for positioning of the page in the
							// visible client area on the device context
							PointF input	= PointF.Empty;
							input.X	= UnitConverter.UnscaleX(innerPt.X);
							input.Y	= UnitConverter.UnscaleY(innerPt.Y);

							// Offset X by awful math
							PointF offsetPoint	= new
								PointF(sizeOrigin.Width - sizeOutput.Width,
								sizeOrigin.Height - sizeOutput.Height);
								
							input.X -= UnitConverter.UnscaleX(offsetPoint.X);
							input.Y -= UnitConverter.UnscaleY(offsetPoint.Y);

							// Translate the drag drop position to page coords
							PointF dragPos	= PointF.Empty;
							dragPos.X	= UnitConverter.UnscaleX(innerPt.X);
							dragPos.Y	= UnitConverter.UnscaleY(innerPt.Y);

							// DoDragDrop blocks until the drop ends, so the drag state below is
							// reset only after the whole operation.
							this.DoDragDrop(new AnnotationDragHandler(this,
								this.hitTestPoint, dragPos, offsetPoint,
								this.HostViewer.PageBackColor,
								this.pages[0].Annotations.SelectionService),
								DragDropEffects.Move);

							// Clear these after the drag operation has ended
							this.dragStart		= new Point( -1, -1);
							this.hitTestPoint		= HitTestPoints.HitNull;
							this.selectedAnnotation	= null;
							this.Capture	= false;
							return;
						}
					}

					// Start drag scrolling
					if (null == this.dragScrollOverlay)
						this.dragScrollOverlay = new DragScrollOverlay(this);
					dragScrollOverlay.BeginDrag();

					// Clear it anyways
					this.dragStart = new Point(-1, -1);
				}
			}
			else
			{
				// Figure out the page the mouse is located on
				SizeF sizeOrigin	= SizeF.Empty;
				SizeF sizeOutput	= SizeF.Empty;
				bool pageHit;
				int pageIndex	= this.HitTestPage(innerPt, out sizeOrigin, out sizeOutput, out pageHit);
				if (-1 != pageIndex)
				{
					// Offset the passed point down by the margin
					// to allow for positioning of the page in the
					// visible client area on the device context
					PointF input	= PointF.Empty;
					input.X		= UnitConverter.UnscaleX(innerPt.X);
					input.Y		= UnitConverter.UnscaleY(innerPt.Y);
					input.X		-= UnitConverter.UnscaleX(sizeOrigin.Width - sizeOutput.Width);
					input.Y		-= UnitConverter.UnscaleY(sizeOrigin.Height - sizeOutput.Height);

					string strDesc	= null;
					string strHyperLink	= null;
					PointF ptLocation	= PointF.Empty;
					if (this.TryGetHyperlink(pageIndex, input, ref strDesc, ref strHyperLink, ref ptLocation))
					{
						if (null == linkCursor)
						{
							linkCursor = new Cursor(
								this.GetType().Module.Assembly.GetManifestResourceStream(
								"DataDynamics.ActiveReports.Viewer.Resources." + "handpt" + ".cur"));
						}

						if (this.Cursor != linkCursor)
							this.Cursor = linkCursor;
						return;
					}
				}
				
				this.UpdateCursor();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);

			// Perform Viewer input for Facing mode
			switch(e.KeyCode)
			{
				#region Navigation keys
				case Keys.Home:
					this.DisplayPageNumber = 1;
					break;
				case Keys.PageDown:
					this.NextPage();
					break;
				case Keys.PageUp:
					this.PreviousPage();
					break;
				case Keys.End:
					this.DisplayPageNumber = this.HostViewer.ReportDocument.Pages.Count;
					break;
				#endregion
				case Keys.Delete:
					if (this.pages != null && this.pages[0] != null
						&& this.pages[0].Annotations.SelectionService.SelectionCount > 0)
					{
						// Remove the selected components from the page
						foreach (Annotation ann in this.pages[0].Annotations.SelectionService.GetSelectedComponents())
							this.pages[0].Annotations.Remove(ann);

						this.pages[0].Annotations.SelectionService.SetSelectedComponents(null);

						if (this.thumbnails != null)
							this.thumbnails.Invalidate();

						// Also update the display
						this.Invalidate();
					}
					break;
			}
			
			// Scroll the containing host with the same key 
			((PageViewerHost)this.Parent).ForwardKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);

			// Scroll the containing host
			((PageViewerHost)this.Parent).ForwardKeyPress(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp (e);

			HostViewer.RaiseKeyUp(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			this.HostViewer.ActivePanel	= this;

			// Mouse is over the active page
			this.Focus();

			Point pt = new Point(e.X, e.Y);
			pt = this.PointToScreen(pt);
			pt = this.HostViewer.HostViewer.PointToClient(pt);
			MouseEventArgs mea = new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
			HostViewer.HostViewer.OnToolbarMouseDown(this, mea);

			switch(e.Button)
			{
				case MouseButtons.XButton1:
					this.History.MovePrev();
					break;
				case MouseButtons.XButton2:
					this.History.MoveNext();
					break;
				case MouseButtons.Middle:
				case MouseButtons.Right:
				case MouseButtons.Left:

					// Allow linking in all modes
					Point verifyPt	= new Point(e.X, e.Y);

					SizeF sizeOrigin	= SizeF.Empty;
					SizeF sizeOutput	= SizeF.Empty;
					bool pageHit;
					int pageIndex	= this.HitTestPage(verifyPt, out sizeOrigin, out sizeOutput, out pageHit);
					// Links are checked first on any of these buttons. A link click is handled and
					// consumed, and no selection or drag follows.
					if (-1 != pageIndex && false != pageHit)
					{
						// Offset the passed point down by the margin
						// to allow for positioning of the page in the
						// visible client area on the device context
						PointF input	= new PointF(UnitConverter.UnscaleX(verifyPt.X),
							UnitConverter.UnscaleY(verifyPt.Y));

						PointF offsetPoint	= new PointF(sizeOrigin.Width
							- sizeOutput.Width, sizeOrigin.Height
							- sizeOutput.Height);

						input.X	-= UnitConverter.UnscaleX(offsetPoint.X);
						input.Y	-= UnitConverter.UnscaleY(offsetPoint.Y);

						// Check for hyperlink action
						string strDesc		= null;
						string strHyperLink	= null;

						// Translate from page to screen coordinates
						PointF ptLocation	= PointF.Empty;

						if (this.TryGetHyperlink(pageIndex, input, ref strDesc, ref strHyperLink, ref ptLocation))
						{
							// Create and fire the event that will make the request
							if (HostViewer != null)
							{
								try
								{
									HostViewer.HandleHyperLink(e.Button, strDesc, strHyperLink);
								}
								catch (System.Security.SecurityException)
								{
								}
							}

							return;
						}

						// In grid mode a click makes the clicked page current, and that page gets
						// the shadow and border.
						if (this.multiPage)
						{
							// Dim if clicked on different page
							this.pageIndex	= pageIndex;
							this.NotifyPageChanged(this.pages[this.pageIndex - this.firstCachedPage]);

							if (this.toolbar != null)
								this.toolbar.UpdateForPageChange(this.DisplayPageNumber, this.HostViewer.ReportDocument.Pages.Count, this.History.Position,
									this.History.Count, this.zoom, this.zoomMode, !this.HostViewer.InProgress,
									this.multiPage ? ViewerMode.Facing : ViewerMode.Normal);

							if (this.thumbnails != null)
								this.thumbnails.SelectedPageIndex = this.DisplayPageNumber - 1;

							this.Invalidate();
						}
						else
						{
							// Make sure out Annotation tool states are well maintained 
							if (MouseButtons.Left == e.Button
								|| MouseButtons.Right == e.Button)
							{
								this.selectedAnnotation = null;
								// The hit test also fills hitTestPoint, which the later drag uses
								// to know what part of the note was grabbed.
								this.selectedAnnotation = this.pages[0].Annotations.HitTest(input.X, input.Y, this.zoom, ref this.hitTestPoint);
								if (null != this.selectedAnnotation)
								{
									this.pages[0].Annotations.SelectionService.SetSelectedComponents(new
										System.ComponentModel.IComponent[1] {this.selectedAnnotation}, SelectionTypes.Primary);

									// We've dirtied up our display
									this.Invalidate();

									if (MouseButtons.Right == e.Button)
									{
										// Show the context menu
										this.contextMenu.Show(this, verifyPt);
									}
									else if (MouseButtons.Left == e.Button
										&& (this.dragStart.X == -1 || this.dragStart.Y == -1))
									{
										// Store position for drag drop detection
										this.dragStart = Cursor.Position;

										if (!this.Capture)
											this.Capture = true;

										// Force rectangle draw
										Application.DoEvents();

										return;
									}
								}
								else
								{
									int selCnt	= this.pages[0].Annotations.SelectionService.SelectionCount;
									if (selCnt > 0)
									{
										this.pages[0].Annotations.SelectionService.SetSelectedComponents(new
											System.ComponentModel.IComponent[1] , SelectionTypes.Primary);

										// We've dirtied up our display
										this.Invalidate();
									}
								}
							}
							else
							{
								// Clear Annotation selection for other mouse events
								int selCnt	= this.pages[0].Annotations.SelectionService.SelectionCount;
								if (selCnt > 0)
								{
										this.pages[0].Annotations.SelectionService.SetSelectedComponents(new
											System.ComponentModel.IComponent[1] , SelectionTypes.Primary);

									// We've dirtied up our display
									this.Invalidate();
								}
							}
						}
					}
					else
					{
						this.Capture = false;
					}

					// Forget grabbing setup if they didn't click on a hyperlink
					if ( MouseButtons.Left == e.Button )
					{
						if (pageHit)
						{
							// Get ready for grabbing
							VScrollBar scrlV	= ((PageViewerHost)this.Parent).VerticalScrollBar;
							HScrollBar scrlH	= ((PageViewerHost)this.Parent).HorizontalScrollBar;
							bool noScroll		= !scrlV.Enabled && !scrlH.Enabled;

							// Without any scrollbar there is nothing to grab, so no capture or
							// grab cursor is set up.
							if (noScroll)
							{
								return;
							}

							if (this.dragStart.X == -1 || this.dragStart.Y == -1)
							{
								if (!this.multiPage)
								{
									// Store position for grab handler in MouseMove sink
									this.dragStart = Cursor.Position;

									if (!this.Capture)
										this.Capture = true;

									// The closed-hand cursor is shown while a grab-scroll is
									// pending. UpdateCursor restores the usual cursor afterwards.
									this.Cursor = new Cursor(this.GetType().Module.Assembly.
										GetManifestResourceStream(
										"DataDynamics.ActiveReports.Viewer.Resources." + "HANDCLOSED" + ".cur"));
									return;
								}
							}
						}
					}
			
					break;
				}
			
			this.UpdateCursor();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			if (this.multiPagePopup != null)
			{
				this.multiPagePopup.PopupWidth	= this.Width;
				this.multiPagePopup.PopupHeight	= this.Height;
			}
			
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);

			// Handle wheel here because of capture issues
			if (this.HostViewer == null)
				return;

			if (this.HostViewer.ReportDocument == null)
				return;

			if (this.HostViewer.ReportDocument.Pages.Count < 1)
				return;

			// Check for content
			VScrollBar scrlV	= ((PageViewerHost)this.Parent).VerticalScrollBar;
			if (!scrlV.Enabled)
				return;

			int value	= 0;

			// Fire the wheel event
			if (e.Delta > 0) 
			{
				// Scroll closer to the top of the document
				if (!this.multiPage)
					value	= scrlV.Value - (int)(this.Font.Height 
						* (this.zoom + 0.5));
				else
					value = scrlV.Value - this.ClientRectangle.Height;

				// Account for continuous scrolling
				if (value < scrlV.Minimum)
					value	= scrlV.Minimum;
			}
			else 
			{
				// Scroll down through the document
				if (!this.multiPage)
					value	= scrlV.Value + (int)(Font.Height
						* (this.zoom + 0.5));
				else
					value = scrlV.Value + this.ClientRectangle.Height;

				// Account for continuous scrolling
				if (value > (scrlV.Maximum - this.Height))
					value	= scrlV.Maximum - this.Height;
			}

			// Set scrollbar position
			((PageViewerHost)this.Parent).VerticalScrollBar.Value	= value;

			// Sync Toolbar state
			if (this.multiPage)
				((PageViewerHost)this.Parent).ScrollPageTo(value);
		}
		#endregion
		
		#region Helper methods for Facing Pages
		internal void ResetPageBuffer()
		{
			if (!this.multiPage)
			{
				// In single-page mode the buffer always has exactly one slot. In grid mode it has
				// rowCount x columnCount slots.
				if (this.pages == null || 1 != this.pages.Length)
					this.pages = new Page[1];
			}
			else
			{
				this.pageGroupIndex = 0;
				this.firstCachedPage = 0;
				this.lastCachedPage = 0;
				this.pagesPerView = this.rowCount * this.columnCount;
				if (this.pages == null || this.pagesPerView != this.pages.Length)
					this.pages = new Page[this.pagesPerView];
			}

			this.History.Clear();
			this.History.AddPage(1);
			// -1 means no page is shown. It only becomes 0 below once the document has pages.
			this.pageIndex = -1;

			if (this.HostViewer != null && this.HostViewer.ReportDocument != null)
			{
				int totpg	= this.HostViewer.ReportDocument.Pages.Count;
				if (totpg > 0)
				{
					this.pageIndex = 0;
					if (!this.multiPage)
					{
						this.pages[0] = this.HostViewer.ReportDocument.Pages[this.pageIndex];
						this.NotifyPageChanged(this.pages[0]);
					}
					else
					{
						this.pageGroupCount = totpg / this.pagesPerView;
						if (totpg % this.pagesPerView != 0)
							this.pageGroupCount++;

						// Figure out which pages need to be cached
						this.pageGroupIndex = this.pageIndex / this.pagesPerView;
						this.firstCachedPage = (this.pageGroupIndex * this.pagesPerView);
						this.lastCachedPage = this.firstCachedPage + this.pagesPerView - 1;
						this.lastCachedPage = Math.Min(this.lastCachedPage, totpg - 1);

						this.maxPageSize.Width = this.maxPageSize.Height = 0;
						for (int i = this.firstCachedPage; i <= this.lastCachedPage; i++)
						{
							Page pg	= this.HostViewer.ReportDocument.Pages[i];
							if (pg.Size.Width > this.maxPageSize.Width)
								this.maxPageSize.Width = pg.Size.Width;
							if (pg.Size.Height > this.maxPageSize.Height)
								this.maxPageSize.Height = pg.Size.Height;
							// Canvas items of the page being dropped from a slot are cleared
							// before the slot is reused.
							if (this.pages[i - this.firstCachedPage] != null)
								this.pages[i - this.firstCachedPage].ClearCanvasItems();

							this.pages[i - this.firstCachedPage] = pg;
						}

						// The grid layout is recalculated only when there is more than one page.
						if (totpg > 1)
							this.CalculateGridLayout();
					}
				}

				// Notify event handlers
				if (this.toolbar != null)
					this.toolbar.UpdateForPageChange(this.DisplayPageNumber, totpg, this.History.Position,
						this.History.Count, this.zoom, this.zoomMode, !this.HostViewer.InProgress,
						this.multiPage ? ViewerMode.Facing : ViewerMode.Normal);

				if (this.thumbnails != null)
					this.thumbnails.SelectedPageIndex = this.DisplayPageNumber - 1;	// Update current page
			}

			this.Invalidate();
		}

		internal void RefreshPages()
		{
			bool forceInvalidate = false;
			this.RefreshPages(forceInvalidate);
		}
		internal void RefreshPages(bool forceInvalidate)
		{
			bool dirty	= false;

			// Force invalidation if necessary
			if (forceInvalidate)
				dirty = true;

			// Reconcile caches
			if (this.pages == null)
			{
				this.ResetPageBuffer();
				return;
			}

			if (this.HostViewer == null || this.HostViewer.ReportDocument == null)
				return;

			bool newDoc	= false;

			int totpg	= this.HostViewer.ReportDocument.Pages.Count;
			if (totpg > 0)
			{
				// Fake page 1
				if (-1 == this.pageIndex)
				{
					this.pageIndex	= 0;
					newDoc	= true;
				}

				if (!this.multiPage)
				{
					// In single-page mode the cached Page object is matched back to its position,
					// because the pages collection can change under it. A page no longer in the
					// document is replaced by the page at the (clamped) current index.
					int index	= this.HostViewer.ReportDocument.Pages.IndexOf(this.pages[0]);
					if (-1 == index)
					{
						// Reset the page counter
						if (this.pageIndex > totpg - 1)
							this.pageIndex = totpg - 1;

						this.pages[0] = HostViewer.ReportDocument.Pages[this.pageIndex];
						this.NotifyPageChanged(this.pages[0]);
						dirty = true;
					}
					else if (index != this.pageIndex)
					{
						this.pageIndex = index;
						dirty = true;
					}
				}
				else
				{
					// Should have a current page
					if (-1 != this.firstCachedPage)
					{
						int index	= this.HostViewer.ReportDocument.Pages.IndexOf(this.pages[this.pageIndex - this.firstCachedPage]);
						if (-1 == index)
						{
							if (this.pageIndex > totpg - 1)
								this.pageIndex = totpg - 1;
						}
						else if ( index != this.pageIndex )
							this.pageIndex = index;

						this.pageGroupCount = totpg / this.pagesPerView;
						if (totpg % this.pagesPerView != 0)
							this.pageGroupCount++;
					
						// Figure out which pages need to be cached
						int limit	= this.firstCachedPage + this.pagesPerView - 1;
						// The last clause reloads a window that was cut short by the page count
						// once more pages exist. For example, with 6 per view and 4 pages,
						// lastCachedPage is 3 while the limit is 5.
						if (newDoc || this.pageIndex < this.firstCachedPage || this.pageIndex > this.lastCachedPage
							|| (limit != this.lastCachedPage && this.lastCachedPage < totpg - 1))
						{
							this.pageGroupIndex = this.pageIndex / this.pagesPerView;
							this.firstCachedPage = (this.pageGroupIndex * this.pagesPerView);
							this.lastCachedPage = this.firstCachedPage + this.pagesPerView - 1;
							this.lastCachedPage = Math.Min(this.lastCachedPage, totpg - 1);

							this.maxPageSize.Width = this.maxPageSize.Height = 0;
							for (int i = this.firstCachedPage; i <= this.lastCachedPage; i++)
							{
								Page pg	= this.HostViewer.ReportDocument.Pages[i];
								if (pg.Size.Width > this.maxPageSize.Width)
									this.maxPageSize.Width = pg.Size.Width;
								if (pg.Size.Height > this.maxPageSize.Height)
									this.maxPageSize.Height = pg.Size.Height;

								this.pages[i - this.firstCachedPage] = pg;
							}

							dirty = true;
						}
						// Keep the layout rectangles updated
						this.CalculateGridLayout();
					}
				}
			}
			else
			{
				// Clear everything if we don't have a document
				if (-1 != this.pageIndex)
				{
					this.pageIndex = -1;

					int total = this.pages.Length;
					for (int i = 0; i < total; i++)
						this.pages[i] = null;

					dirty	= true;
				}
			}

			// Notify event handlers
			if (dirty)
			{
				// Mark the current page in the Toolbar
				if (this.toolbar != null)
				{
					ViewerMode vt = ViewerMode.Normal;
					switch(this.HostViewer.ViewMode)
					{
						case ViewType.ContinuousScroll:
							vt	= ViewerMode.Continuous;
							break;
						case ViewType.Normal:
							vt	= this.multiPage ? 
								ViewerMode.Facing : ViewerMode.Normal;
							break;
					}
					this.toolbar.UpdateForPageChange(this.DisplayPageNumber, totpg, this.History.Position,
						this.History.Count, this.zoom, this.zoomMode, !this.HostViewer.InProgress,
						vt);
				}
	
				if (this.thumbnails != null)
					this.thumbnails.SelectedPageIndex = this.DisplayPageNumber - 1;	// Update current page

				this.Invalidate();
			}
		}

		/// <summary>
		/// Used internally to set the Facing property
		/// without entering lock heavy code.
		/// </summary>
		internal bool MultiPageFlag
		{
			// MultiPageFlag sets the mode flag only. It does no relayout, buffer resize or
			// notification, unlike MultiPageMode.
			set
			{
				this.multiPage = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether or not
		/// the <see cref="ReportViewerControl"/> displays a single page 
		/// at a time, or displays multiple pages at once
		/// in facing mode.
		/// </summary>
		[DefaultValue(false)]
		public bool MultiPageMode
		{
			get	
			{
				return this.multiPage;
			}
			set
			{
				// MultiPageMode and ApplyGridLayout call each other, and inGridLayout stops that
				// from recursing.
				if (this.inGridLayout)
					return;

				if ( !value )
				{
					if (this.multiPage != value)
					{
						this.multiPage	= value;

						// Reset zoom level
						this.zoom	= this.savedZoom;
						this.pagesPerView = 1;
						if (this.pages == null || 1 != this.pages.Length)
							this.pages = new Page[1];

						if (this.pages == null)
							return;

						int totpg	= 0;
						if (this.HostViewer != null)
						{
							totpg = HostViewer.ReportDocument.Pages.Count;
							if (totpg > 0 && this.pageIndex >= 0
								&& this.pageIndex < totpg)
							{
								this.pages[0] = HostViewer.ReportDocument.Pages[this.pageIndex];
								this.NotifyPageChanged(this.pages[0]);
							}
						}

						if (this.Parent != null)
						{
							((PageViewerHost)this.Parent).HorizontalScrollBar.Value = 0;
							((PageViewerHost)this.Parent).VerticalScrollBar.Value = 0;
						}

						if (this.toolbar != null)
							this.toolbar.UpdateForPageChange(this.DisplayPageNumber, totpg, this.History.Position,
								this.History.Count, this.zoom, this.zoomMode, !this.HostViewer.InProgress,
								this.multiPage ? ViewerMode.Facing : ViewerMode.Normal);

						if (this.thumbnails != null)
							this.thumbnails.SelectedPageIndex = this.DisplayPageNumber - 1;	// Update current page

						this.Invalidate();
					}
				}
				else
					this.ApplyGridLayout();
			}
		}

		internal void ApplyGridLayout()
		{
			if (this.inGridLayout)
				return;

			this.inGridLayout = true;

			// Drop to emergency values if not set
			if (this.columnCount < 1)
				this.columnCount = 3;
			if (this.rowCount < 1)
				this.rowCount = 2;

			if ( !this.multiPage )
			{
				// Drop back to single page if not enough room
				if (1 == this.rowCount && 1 == this.columnCount)
				{
					this.inGridLayout = false;
					multiPagePopup.ResetGrid();
					return;
				}

				// Cache current zoom level
				this.savedZoom = this.zoom;
				this.multiPage	= true;
			}
			else
			{
				// Turn facing mode off if not enough room
				if (1 == this.rowCount && 1 == this.columnCount)
				{
					this.inGridLayout = false;
					this.MultiPageMode = false;
					multiPagePopup.ResetGrid();
					return;
				}
			}

			// Recalc cached pages
			if (this.HostViewer == null)
			{
				this.inGridLayout = false;
				return;
			}

			int totpg	= HostViewer.ReportDocument.Pages.Count;
			if (totpg < 1)
			{
				this.inGridLayout = false;
				return;
			}

			int totcnt	= this.rowCount * this.columnCount;	// Total count not current index
			// The cache is rebuilt only when the number of slots changes. Otherwise the existing
			// window is kept.
			if (totcnt != this.pagesPerView)
			{
				// Recache
				this.pagesPerView	= totcnt;
				this.pageGroupCount	= totpg / this.pagesPerView;
				if (totpg % this.pagesPerView != 0)
					this.pageGroupCount++;

				if (this.pages == null || this.pages.Length != this.pagesPerView)
					this.pages = new Page[this.pagesPerView];

				// Calc the caching window that includes the current page
				this.pageGroupIndex = this.pageIndex / this.pagesPerView;
				this.firstCachedPage = (this.pageGroupIndex * this.pagesPerView);
				this.lastCachedPage = this.firstCachedPage + this.pagesPerView - 1;
				this.lastCachedPage = Math.Min(this.lastCachedPage, totpg - 1);

				this.maxPageSize.Width = this.maxPageSize.Height = 0;
				for (int i = this.firstCachedPage; i <= this.lastCachedPage; i++)
				{
					Page pg	= this.HostViewer.ReportDocument.Pages[i];
					if (pg.Size.Width > this.maxPageSize.Width)
						this.maxPageSize.Width = pg.Size.Width;
					if (pg.Size.Height > this.maxPageSize.Height)
						this.maxPageSize.Height = pg.Size.Height;

					this.pages[i - this.firstCachedPage] = pg;
				}
			}

			// Account for continuous scrolling
			((PageViewerHost)this.Parent).HorizontalScrollBar.Value = 0;
			((PageViewerHost)this.Parent).HorizontalScrollBar.Enabled = false;
			((PageViewerHost)this.Parent).VerticalScrollBar.Value = 0;

			// Figure out our new offsets into the spread
			this.CalculateGridLayout();

			// Notify event handlers
			if ( this.toolbar != null )
				this.toolbar.UpdateForPageChange(this.DisplayPageNumber, totpg, this.History.Position,
					this.History.Count, this.zoom, this.zoomMode, !this.HostViewer.InProgress,
					this.multiPage ? ViewerMode.Facing : ViewerMode.Normal);

			if (this.thumbnails != null)
				this.thumbnails.SelectedPageIndex = this.DisplayPageNumber - 1;	// Update current page

			this.Invalidate();
			this.inGridLayout = false;
		}

		/// <summary>
		/// Calculates 
		/// 1) the offset of the first cached page to upper left
		/// corner of page view client area
		/// 2) the size of the thumbnails with respect to the page
		/// view client rectangle
		/// </summary>
		private void CalculateGridLayout()
		{
			// Calc slot size
			float ar	= maxPageSize.Width / maxPageSize.Height;

			float limx	= this.ClientRectangle.Width - 2 * HorizontalMargin - (columnCount - 1) * PageSpacing;
			if (limx < 0)
				limx	= 0;

			float limy	= this.ClientRectangle.Height - 2 * VerticalMargin - (rowCount - 1) * PageSpacing;

			// Height-limited first: slotHeight = 574 / 2 = 287. A 0.773 aspect then gives
			// slotWidth of about 222, and 3 x 222 = 666 fits in 772.
			this.slotHeight	= limy / rowCount;

			this.slotWidth	= this.slotHeight * ar;
			if (this.slotWidth < 0)
				this.slotWidth	= 0;

			// If the row is too wide, the layout becomes width-limited and the height is derived
			// back from the aspect ratio.
			if (this.slotWidth * columnCount > limx)
			{
				this.slotWidth	= limx / columnCount;
				this.slotHeight	= this.slotWidth / ar;
			}

			// Calc zoom level to match thumbnail size ratio
			if (maxPageSize.Height != 0)
				this.zoom	= slotHeight / (UnitConverter.ScaleVertical(maxPageSize.Height));

			// Calc layout for scratch work
			this.gridLeft	= (this.ClientRectangle.Width - (this.slotWidth
				* this.columnCount + (this.columnCount - 1) * PageSpacing)) / 2;

			// Recalc pointers to current location
			if (null != this.pages && -1 != this.pageIndex
				&& this.pageIndex - this.firstCachedPage > -1)
				NotifyPageChanged(this.pages[this.pageIndex - this.firstCachedPage]);
		}

		/// <summary>
		/// Calculates a Size that represents the offset needed
		/// to scroll relative to the current page.
		/// </summary>
		/// <returns>System.Drawing.Size</returns>
		internal SizeF GetCurrentPageOffset()
		{
			SizeF size	= SizeF.Empty;

			// Calc index now
			if (columnCount < 1 || rowCount < 1)
				return size;

			int index	= this.pageIndex;
			// GetCurrentPageOffset maps pageIndex to a 1-based row and column inside the visible
			// grid. With 3 columns and 2 rows, pageIndex 4 gives index 5, row 1 and col 2, which
			// is bumped to row 2. pageIndex 5 gives index 6, col 0, which becomes column 3 of row
			// 2.
			++index;	// make 1-based

			int row	= index / this.columnCount;
			int col	= index % this.columnCount;
			if (col > 0)
				row++;
			else
				col = this.columnCount;
			

			// Drop Y back into bounds
			row %= this.rowCount;
			if (0 == row)
				row	= this.rowCount;

			// Use 1-based calcs matching Print Preview
			size.Width	= this.gridLeft + (col - 1) * (this.slotWidth + PageSpacing);
			// Adds one slot plus PageSpacing per step. Row 2, column 2 sits at gridLeft +
			// (slotWidth + 6) and 10 + (slotHeight + 6).
			size.Height	= VerticalMargin + (row - 1) * (this.slotHeight + PageSpacing);
		
			return size;
		}

		#endregion

		#region Helper methods for a Hyperlink
		private bool TryGetHyperlink(int pageIndex, PointF pt,
			ref string strDesc, ref string strHyperLink,
			ref PointF ptLocation)
		{
			// Get the correct page to iterate through
			Page pg		= null;
			if (null == this.pages)
				return false;

			if (!this.multiPage)
				pg = this.pages[0];
			else
			{
				if (-1 != pageIndex)
					pg = this.pages[pageIndex - this.firstCachedPage];
			}

			if (null == pg)
				return false;

			LinkRegistry ui	= pg.GetLinks();
			if (ui != null)
			{
				Point ptMargins	= new Point(((PageViewerHost)this.Parent).HorizontalScrollBar.Value,
					((PageViewerHost)this.Parent).VerticalScrollBar.Value);
			
				LinkItem hitLink        = ui.HitTest(pt, this.zoom, ptMargins);
				if (hitLink != null)
				{
					strHyperLink    = hitLink.Link;
					strDesc         = hitLink.Title;
					return true;
				}
			}

			return false;
		}
		#endregion

		#region Navigation
		public void NextPage()
		{
			int totpg	= this.HostViewer.ReportDocument.Pages.Count;
			if (this.pageIndex < totpg - 1)
			{
                // With disk caching on, the canvas items of the page being left are cleared as it
                // goes out of view.
                bool cacheToDisk = this.HostViewer.HostViewer.Document.CacheToDisk;
				// Range check..
				if (totpg > 0 && this.pageIndex + 1 >= 0
					&& this.pageIndex + 1 < totpg)
				{
					// Move to the next page
					this.pageIndex++;
					if (!this.multiPage)
					{
						if (pages[0] != null)
						{
                            if (cacheToDisk)
                                pages[0].ClearCanvasItems();
						}
						this.pages[0] = this.HostViewer.ReportDocument.Pages[this.pageIndex];

						this.NotifyPageChanged(this.pages[0]);

						// We want scroll to top if we can't
						// scroll horizontally
						if (this.HostViewer.EnableSelection)
						{
							((PageViewerHost)this.Parent).HorizontalScrollBar.Value	= 0;
							((PageViewerHost)this.Parent).VerticalScrollBar.Value	= 0;
						}
					}
					else
					{
						this.pageGroupCount = totpg / this.pagesPerView;
						if (totpg % this.pagesPerView != 0)
							this.pageGroupCount++;
					
						// Recache the pages
						if (this.pageIndex < this.firstCachedPage || this.pageIndex > this.lastCachedPage)
						{
							// Figure out which pages need to be cached
							this.pageGroupIndex = this.pageIndex / this.pagesPerView;
							this.firstCachedPage = (this.pageGroupIndex * this.pagesPerView);
							this.lastCachedPage = this.firstCachedPage + this.pagesPerView - 1;
							this.lastCachedPage = Math.Min(this.lastCachedPage, totpg - 1);

							this.maxPageSize.Width = this.maxPageSize.Height = 0;
							for (int i = this.firstCachedPage; i <= this.lastCachedPage; i++)
							{
								Page pg	= this.HostViewer.ReportDocument.Pages[i];
								if (pg.Size.Width > this.maxPageSize.Width)
									this.maxPageSize.Width = pg.Size.Width;
								if (pg.Size.Height > this.maxPageSize.Height)
									this.maxPageSize.Height = pg.Size.Height;
                                if (this.pages[i - this.firstCachedPage] != null)
                                {
                                    if (cacheToDisk)
                                        this.pages[i - this.firstCachedPage].ClearCanvasItems();
                                }
								this.pages[i - this.firstCachedPage] = pg;
							}
						}
						this.NotifyPageChanged(this.pages[this.pageIndex - this.firstCachedPage]);
					}

				
					// The history stores 1-based page numbers.
					this.History.AddPage(this.pageIndex + 1);
					this.Invalidate();

					// Notify event handlers
					if ( this.toolbar != null )
						this.toolbar.UpdateForPageChange(this.DisplayPageNumber, totpg, this.History.Position,
							this.History.Count, this.zoom, this.zoomMode, !this.HostViewer.InProgress,
							this.multiPage ? ViewerMode.Facing : ViewerMode.Normal);

					if (this.thumbnails != null)
						this.thumbnails.SelectedPageIndex = this.DisplayPageNumber - 1;	// Update current page
				}
			}
		}

		public void PreviousPage()
		{
			int totpg	= this.HostViewer.ReportDocument.Pages.Count;
			// PreviousPage does nothing on the first page or when the index is out of range.
			if (this.pageIndex > 0 && this.pageIndex < totpg)
			{
                // With disk caching on, the canvas items of the page being left are cleared, as in
                // NextPage.
                bool cacheToDisk = this.HostViewer.HostViewer.Document.CacheToDisk;
				// Move to the previous page
				this.pageIndex--;
				if (!this.multiPage)
				{
					if (pages[0] != null)
					{
                        if (cacheToDisk)
                            pages[0].ClearCanvasItems();
					}
					this.pages[0] = this.HostViewer.ReportDocument.Pages[this.pageIndex];
					this.NotifyPageChanged(this.pages[0]);

					// Scroll to top if no horizontal scroll
					if (this.HostViewer.EnableSelection)
					{
						((PageViewerHost)this.Parent).VerticalScrollBar.Value	= 0;
						((PageViewerHost)this.Parent).HorizontalScrollBar.Value	= 0;
					}
				}
				else
				{
					this.pageGroupCount = totpg / this.pagesPerView;
					if (totpg % this.pagesPerView != 0)
						this.pageGroupCount++;
					
					// Recache the pages
					if (this.pageIndex < this.firstCachedPage || this.pageIndex > this.lastCachedPage)
					{
						// Figure out which pages need to be cached
						this.pageGroupIndex = this.pageIndex / this.pagesPerView;
						this.firstCachedPage = (this.pageGroupIndex * this.pagesPerView);
						this.lastCachedPage = this.firstCachedPage + this.pagesPerView - 1;
						this.lastCachedPage = Math.Min(this.lastCachedPage, totpg - 1);

						this.maxPageSize.Width = this.maxPageSize.Height = 0;
						for (int i = this.firstCachedPage; i <= this.lastCachedPage; i++)
						{
							Page pg	= this.HostViewer.ReportDocument.Pages[i];
							if (pg.Size.Width > this.maxPageSize.Width)
								this.maxPageSize.Width = pg.Size.Width;
							if (pg.Size.Height > this.maxPageSize.Height)
								this.maxPageSize.Height = pg.Size.Height;
                            if (this.pages[i - this.firstCachedPage] != null)
                            {
                                if (cacheToDisk)
                                    this.pages[i - this.firstCachedPage].ClearCanvasItems();
                            }
							this.pages[i - this.firstCachedPage] = pg;
						}
					}
					this.NotifyPageChanged(this.pages[this.pageIndex - this.firstCachedPage]);
				}

				this.History.AddPage(this.pageIndex + 1);
				this.Invalidate();

				// Notify event handlers
				if ( this.toolbar != null )
					this.toolbar.UpdateForPageChange(this.DisplayPageNumber, totpg, this.History.Position,
						this.History.Count, this.zoom, this.zoomMode, !this.HostViewer.InProgress,
						this.multiPage ? ViewerMode.Facing : ViewerMode.Normal);

				if (this.thumbnails != null)
					this.thumbnails.SelectedPageIndex = this.DisplayPageNumber - 1;	// Update current page
			}
		}
		#endregion

		#region Helper methods
		internal RectangleF GetScaledPageBounds(SizeF ptSrc)
		{
			RectangleF rectOutput	= Rectangle.Empty;
			rectOutput.Width	= this.zoom * UnitConverter.ScaleHorizontal(ptSrc.Width);
			rectOutput.Height	= this.zoom * UnitConverter.ScaleVertical(ptSrc.Height);

			return rectOutput;
		}

		internal float GetPageLeftOffset(float outputWidth)
		{
			// GetPageLeftOffset centres the page when it fits with both margins, and otherwise
			// pins it at HorizontalMargin. For an 800-pixel client and a 600-pixel page this gives
			// 100.
			if (this.ClientRectangle.Width < outputWidth + 2 * HorizontalMargin)
				return HorizontalMargin;
			return (this.ClientRectangle.Width - outputWidth) / 2;
		}

		internal int GetPageTopOffset()
		{
			return VerticalMargin;
		}
		#endregion

		#region Thumbnail Implementation

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			Page pageUse	= null;
			if (null != this.pages)
				pageUse = this.pages[0];

			if (null == pageUse)
				return;

			// Any layout pass reformats the single page, or recalculates the grid slots and zoom.
			if ( !this.multiPage )
				this.NotifyPageChanged(pageUse);		// Force re-layout
			else
			{
				// Recalc thumbnail slot size
				this.CalculateGridLayout();

				int cnt	= this.HostViewer.ReportDocument.Pages.Count;

				if (this.toolbar != null)
					this.toolbar.UpdateForPageChange(this.DisplayPageNumber, cnt, this.History.Position,
						this.History.Count, this.zoom, this.zoomMode, !this.HostViewer.InProgress,
						this.multiPage ? ViewerMode.Facing : ViewerMode.Normal);

				if (this.thumbnails != null)
					this.thumbnails.SelectedPageIndex = this.DisplayPageNumber - 1;	// Update current page
			}
		}

		/// <summary>
		/// Decreases the zoom level by one step.
		/// </summary>
		internal void ZoomOut()
		{
            // In ZoomOut, a negative zoom restarts at 100%.
            if (this.zoom < 0)
            {
                this.zoom = 1.0f;
            }
            else
			{
                // Adding 0.005 before rounding absorbs float error, so a stored 0.9 (0.8999..)
                // still reads as 90 rather than 89. Below or at 100% the steps are 10 points,
                // above it 50. For example, 1.0 goes to 90 and becomes 0.9, and 2.0 goes to 150
                // and becomes 1.5.
                int value	= (int) (Math.Round(this.zoom + 0.005F, 3) * 100);
                if (this.zoom <= 1.0f)
                {
                    value	-= 10;	// Keep the zoom factor aligned on the ten's digit
                    this.zoom	= value / 100.0f;
                }
                else
                {
                    value	-= 50;	// Keep the zoom factor aligned on the fifty's digit
                    this.zoom	= value / 100.0f;
                }
				
			}

			// The lower bound is 10%.
			if (this.zoom < 0.1F)
				this.zoom = 0.1F;
				
			// Update ui
			if (null != this.zoomCombo)
				this.zoomCombo.SetText(this.zoom);

			int totpg	= 0;
			if (this.HostViewer != null)
			{
				totpg = this.HostViewer.ReportDocument.Pages.Count;
				// Update zoom level
				this.HostViewer.RaiseZoomChanged(this.zoom);
			}

			// Notify event handlers
			if ( this.toolbar != null )
				this.toolbar.UpdateForPageChange(this.DisplayPageNumber, totpg, this.History.Position,
					this.History.Count, this.zoom, this.zoomMode, !this.HostViewer.InProgress,
					this.multiPage ? ViewerMode.Facing : ViewerMode.Normal);

			if (this.thumbnails != null)
				this.thumbnails.SelectedPageIndex = this.DisplayPageNumber - 1;	// Update current page 

			if (this.pages != null)
			{
				this.NotifyPageChanged(this.pages[0]);
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// Increases the zoom level by one step.
		/// </summary>
		internal void ZoomIn()
		{
            // In ZoomIn, a negative zoom restarts at 100%.
            if (this.zoom < 0)
            {
                this.zoom = 1.0f;
            }
            else
			{
                // Uses the same rounding as ZoomOut. Exactly 1.0 takes the 50-point step, so 1.0
                // becomes 1.5 and 0.9 becomes 1.0. The result is capped at 8.0, the top of the
                // accepted range.
                int value = (int)(Math.Round(this.zoom + 0.005F, 3) * 100);
                if (this.zoom < 1.0)
                {
                    value += 10;	// Keep the zoom factor aligned on the ten's digit
                    this.zoom = value / 100.0f;
                }
                else
                {
                    value += 50;	// Keep the zoom factor aligned on the fifty's digit
                    this.zoom = value / 100.0f;
                }
                if (this.zoom > 8.0f)
                    this.zoom = 8.0f;
			}
				
			// Update ui
			if (null != this.zoomCombo)
				this.zoomCombo.SetText(this.zoom);

			int totpg	= 0;
			if (this.HostViewer != null)
			{
				totpg = this.HostViewer.ReportDocument.Pages.Count;
				// Update zoom level
				this.HostViewer.RaiseZoomChanged(this.zoom);
			}

			// Notify event handlers
			if ( this.toolbar != null )
				this.toolbar.UpdateForPageChange(this.DisplayPageNumber, totpg, this.History.Position,
					this.History.Count, this.zoom, this.zoomMode, !this.HostViewer.InProgress,
					this.multiPage ? ViewerMode.Facing : ViewerMode.Normal);

			if (this.thumbnails != null)
				this.thumbnails.SelectedPageIndex = this.DisplayPageNumber - 1;	// Update current page 

			if (this.pages != null)
			{
				this.NotifyPageChanged(this.pages[0]);
				this.Invalidate();
			}
		}
		
		internal void UpdateCursor()
		{
			bool g0	= false;
			bool pageHit = false;

			SizeF sizeOrigin = SizeF.Empty;
			SizeF sizeOutput = new SizeF(((PageViewerHost)this.Parent).HorizontalScrollBar.Value, ((PageViewerHost)this.Parent).VerticalScrollBar.Value);
			this.HitTestPage(PointToClient(Cursor.Position), out sizeOrigin, out sizeOutput, out pageHit);

			PointF pt = PointToClient(Cursor.Position);

			// UpdateCursor chooses the cursor by priority: No when outside any page, then the note
			// designer's cursor over a note, then the grab hand when scrolling is possible, then
			// Default.
			if(!pageHit)
			{
				g0	= true;
				this.Cursor = Cursors.No;
			}

			if (-1 != this.pageIndex && !this.multiPage && !g0)
			{
				// Code copied from OnMouseMove for hyperlink detection
				RectangleF rectOutput = this.GetScaledPageBounds(pages[0].Size);

				sizeOrigin.Width	= this.GetPageLeftOffset(rectOutput.Width);
				// 10 matches the VerticalMargin top offset used in OnPaint, so cursor hit tests
				// line up with the drawn page.
				sizeOrigin.Height	= 10;

				PointF offsetPoint	= new PointF(sizeOrigin.Width - sizeOutput.Width,
					sizeOrigin.Height - sizeOutput.Height);

				pt.X -= offsetPoint.X;
				pt.Y -= offsetPoint.Y;

				// Translate to page coords
				pt.X	= UnitConverter.UnscaleX(pt.X);
				pt.Y	= UnitConverter.UnscaleY(pt.Y);

				Annotation annotation	= this.pages[0].Annotations.HitTest(pt.X, pt.Y, this.zoom, ref this.hitTestPoint);
				if (null != annotation)
				{
					this.Cursor = annotation.Designer.GetCursor(this.hitTestPoint);
					g0	= true;
				}
			}

			if (-1 != this.pageIndex)
			{
				// Set the main display to the grabbing hand
				if (((PageViewerHost)this.Parent).HorizontalScrollBar.Enabled || ((PageViewerHost)this.Parent).VerticalScrollBar.Enabled)
				{
					if (!this.multiPage && !g0)
					{
						if (null == this.grabCursor)
						{
							this.grabCursor = new Cursor(this.GetType().Module.Assembly.
								GetManifestResourceStream("DataDynamics.ActiveReports.Viewer.Resources." + "HANDX" + ".CUR"));
						}

						if (this.Cursor != grabCursor)
							this.Cursor = grabCursor;
						g0	= true;
					}
				}
			}
			
			if (this.Cursor != Cursors.Default && !g0)
				this.Cursor = Cursors.Default;
		}
		
		protected override void OnPaint(PaintEventArgs pe)
		{
			try
			{
				base.OnPaint(pe);

				#region Clear background

				Brush brush = new SolidBrush(this.HostViewer != null ? this.HostViewer.WorkspaceColor : SystemColors.AppWorkspace);

				if (null != brush)
				{
					Rectangle rect = this.ClientRectangle;
					pe.Graphics.FillRectangle( brush, rect );
					brush.Dispose();

					// Viewer on design surface, draw indication.
					if( this.HostViewer != null && this.HostViewer.HostViewer != null && this.HostViewer.HostViewer.Site != null && this.HostViewer.HostViewer.Site.DesignMode)
					{
						Point pt = new Point();
						StringFormat sf = StringFormat.GenericDefault.Clone() as StringFormat;
						sf.Alignment = StringAlignment.Near;
						sf.LineAlignment  = StringAlignment.Near;
						if (this.designFont == null)
						{
							this.designFont = new Font(this.Font.Name, 24, this.Font.Style);
						}
						Brush b = new SolidBrush(Color.FromArgb(128, Color.Red));
						pe.Graphics.DrawString("3.0", designFont, b, pt, sf);
						sf.Dispose();
						b.Dispose();
					}
				}

				#endregion

				if (this.HostViewer == null)
					return;

				// Page shadow
				Brush pageBrush	= new SolidBrush(this.HostViewer.PageBackColor);
				Brush pageShadow
					= new SolidBrush(Color.FromArgb(64, 0, 0, 0));
				Pen pagePen		= new Pen(Color.Black);

				if ( !this.multiPage )
				{
					Point ptScroll	= new Point(((PageViewerHost)this.Parent).HorizontalScrollBar.Value,
						((PageViewerHost)this.Parent).VerticalScrollBar.Value);

					RectangleF rectOutput	= RectangleF.Empty;
					if (this.pages != null && this.pages[0] != null)
					{
						rectOutput = this.GetScaledPageBounds(pages[0].Size);
						float awLayout	= this.GetPageLeftOffset(rectOutput.Width);

						// Offset the output rectangle accounting for scroll position
						RectangleF rectDest	= rectOutput;
				
						// Offset for Y pos we line add scroll pos
						rectDest.Y	-= ptScroll.Y;
						// The page is drawn 10 pixels below the top, matching VerticalMargin and
						// GetPageTopOffset.
						rectDest.Y	+= 10;
						rectDest.Y	+= this.ClientRectangle.Top;	// Don't suffocate toolbar

						// Force valid X position for some pages
                        rectDest.X += awLayout + this.DisplayRectangle.Left - ptScroll.X;

						// Paint the page shadow
						PageView.DrawPageShadow(pe.Graphics, pageShadow,
							rectDest);

						// Background for page to print
						pe.Graphics.FillRectangle(pageBrush, rectDest);

						#region Page content

						// Don't have to worry about scroll position here
						RectangleF rectCache	= RectangleF.Empty;
						rectCache.X	= UnitConverter.UnscaleX(rectDest.X);
						rectCache.Y	= UnitConverter.UnscaleX(rectDest.Y);

                        rectCache.Width = UnitConverter.UnscaleX(rectDest.Width);
						rectCache.Height	= UnitConverter.UnscaleX(rectDest.Height);

						this.pages[0].Draw(pe.Graphics, rectCache, this.zoom, this.zoom);		

						// Mark the non Print Preview clip
						// point down the middle of something
						float clip	= this.HostViewer.PaperWidth;
						if (this.pages[0].Orientation
							== PageOrientation.Landscape)
							clip	= this.HostViewer.PaperHeight;

						// Page is wider than the paper
						if (this.pages[0].Size.Width > clip) 
						{
							// Adjust separator size for current scale
							float separator	= (this.zoom *
								UnitConverter.ScaleHorizontal(clip)) + rectDest.X;

								pe.Graphics.DrawLine(Pens.Red,
								separator, rectDest.Y, separator,
								rectDest.Bottom);
						}
						#endregion

						pe.Graphics.DrawRectangle(pagePen,
							rectDest.X, rectDest.Y,
							rectDest.Width, rectDest.Height);
					}
				}
				else
				{
					// Create a page at the margin start
					RectangleF rectLayout	= new RectangleF(
						UnitConverter.UnscaleX(this.gridLeft),
						UnitConverter.UnscaleX(VerticalMargin),
						UnitConverter.UnscaleX(this.slotWidth),
						UnitConverter.UnscaleY(this.slotHeight));

					RectangleF rectDest	= new RectangleF(
						this.gridLeft,
						VerticalMargin,
						this.slotWidth,
						this.slotHeight);

					// i counts the cached pages and j, k walk the rows and columns. A short last
					// group leaves the remaining slots empty.
					int ipg		= this.lastCachedPage - this.firstCachedPage + 1;
					for (int i = 0, j = 0; j < this.rowCount && i < ipg; j++)
					{
						for (int k = 0; k < this.columnCount && i < ipg; k++, i++)
						{
							// Draw the page
							if (i < this.pages.Length && null != this.pages[i])
							{
								rectDest.Width	= UnitConverter.ScaleHorizontal(this.pages[i].Width
									* this.zoom);
								rectDest.Height	= UnitConverter.ScaleVertical(this.pages[i].Height
									* this.zoom);
								rectLayout.Width	= this.pages[i].Width
									* this.zoom;
								rectLayout.Height	= this.pages[i].Height
									* this.zoom;

								// Mark current Page
								if (this.pageIndex == this.firstCachedPage + i)
									PageView.DrawPageShadow(pe.Graphics,
										pageShadow, rectDest);

								pe.Graphics.FillRectangle(pageBrush,
									rectDest);

								if (this.pageIndex == this.firstCachedPage + i)
									pe.Graphics.DrawRectangle(pagePen,
										rectDest.X, rectDest.Y,
										rectDest.Width, rectDest.Height);

								if (this.pages != null && this.pages[i] != null)
									this.pages[i].Draw(pe.Graphics, rectLayout,
										this.zoom, this.zoom);

								// Mark the non Print Preview clip
								// point down the middle of something
								float clip	= this.HostViewer.PaperWidth;
								if (this.pages[i].Orientation
									== PageOrientation.Landscape)
									clip	= this.HostViewer.PaperHeight;

								if (this.pages[i].Size.Width > clip) 
								{
									float separator	= this.zoom * UnitConverter.ScaleHorizontal(clip)
										+ rectDest.X;

									pe.Graphics.DrawLine(Pens.Red,
										separator, rectDest.Y, separator,
										rectDest.Bottom);
								}

								// Increment next layout column
								rectLayout.X += UnitConverter.UnscaleX(this.slotWidth + PageSpacing);
								rectDest.X	 += this.slotWidth + PageSpacing;
							}
						}

						// Move the destination to the next row
						rectLayout.X = UnitConverter.UnscaleX(this.gridLeft);
						rectLayout.Y += UnitConverter.UnscaleY(this.slotHeight + PageSpacing);

						// Reset scratch vars
						rectDest.X		= this.gridLeft;
						rectDest.Y		+= this.slotHeight + PageSpacing;
					}
					// Free up resources
					pageBrush.Dispose();
					pagePen.Dispose();
					pageShadow.Dispose();
				}
			}
			catch(ArgumentOutOfRangeException)
			{
				// Occurs when you have a small page size and
				// large scale and open a complicated document
			}

		}
		#endregion

		#region Private methods

		internal static void DrawPageShadow(Graphics theGraphics,
			Brush theShadowBrush, RectangleF rcPage)
		{
			// The shadow is two 4-pixel strips along the right and bottom edges, each offset 4
			// pixels so the page's top-right and bottom-left corners stay clear.
			RectangleF rcShadow = rcPage;
			rcShadow.Y	+= 4;
			rcShadow.X	= rcShadow.Right;
			rcShadow.Width	= 4;
			rcShadow.Height	-= 4;
			theGraphics.FillRectangle(theShadowBrush, rcShadow);

			// Draw the bottom of the page
			rcShadow	= rcPage;
			rcShadow.Y	= rcShadow.Bottom;
			rcShadow.Height	= 4;
			rcShadow.X	+= 4;
			theGraphics.FillRectangle(theShadowBrush, rcShadow);
		}
		#endregion

		#region Additional event handlers
		private void OnViewerColorChanged(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}
		#endregion

		internal void RebuildPages()
		{
			this.pages = null;
			this.ResetPageBuffer();
		}

		#region Drag&Drop related code

		/// <summary>
		/// Delegate for the method that makes the Invalidate call.
		/// </summary>
		internal delegate void PageViewRedrawHandler();

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter(drgevent);

			// Are we dragging on a control drag object?
			this.dragHandler	= drgevent.Data.GetData(typeof (AnnotationDragHandler)) as AnnotationDragHandler;
			if (null != this.dragHandler)
			{
				// Don't allow cross-pageview rect dragdrop
				if (this.dragHandler.DragControl != this)
				{
					this.dragHandler	= null;
					drgevent.Effect	= DragDropEffects.None;
					return;
				}

				// Allow move drag drop for inner pages
				drgevent.Effect	= DragDropEffects.Move;
				return;
			}

			// Are we dragging on a toolbox item?
			ToolboxItem tbItem	= drgevent.Data.GetData(typeof (ToolboxItem)) as ToolboxItem;
			// Toolbox items are accepted as a copy. They become new notes on drop.
			if (null != tbItem)
			{
				// Allow toolbox item drag drop
				drgevent.Effect	= DragDropEffects.Copy;
				return;
			}
		}

		protected override void OnDragLeave(System.EventArgs e)
		{
			base.OnDragLeave (e);

			// Leaving the control mid-drag applies the pending move at once and resets the drag
			// state.
			if (null != this.dragHandler)
			{
				RectangleF rectOutput	= this.GetScaledPageBounds(pages[0].Size);
				this.dragHandler.FlushPendingMove(rectOutput);

				this.dragHandler = null;

				this.dragStart		= new Point( -1, -1);
				this.hitTestPoint		= HitTestPoints.HitNull;
				this.selectedAnnotation	= null;
			}
		}

		protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
		{
			base.OnGiveFeedback (gfbevent);

			// Clear the show drag rect cursor, we're
			// using our own inside the page
			gfbevent.UseDefaultCursors	= false;

			if (null != this.dragHandler)
			{
				RectangleF rectOutput	= this.GetScaledPageBounds(pages[0].Size);
				this.dragHandler.TrackMouse(rectOutput);

				// We want the Click_and_Grabbing cursor
				// after being pulled out of a drag drop
				this.UpdateCursor();
			}
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop (drgevent);

			// Handle moving of embedded objects
			if (null != this.dragHandler)
			{
				Point scrPt	= new Point(drgevent.X, drgevent.Y);

				AnnotationDragHandler ctlDrag	= this.dragHandler;
				// The handler is taken and cleared before use, so a later DragLeave does not apply
				// the move a second time.
				this.dragHandler = null;

				bool pageHit	= false;

				SizeF sizeOrigin = SizeF.Empty;
				SizeF sizeOutput = new SizeF(((PageViewerHost)this.Parent).HorizontalScrollBar.Value, ((PageViewerHost)this.Parent).VerticalScrollBar.Value);
				Point ptCln = this.PointToClient(scrPt);
				this.HitTestPage(ptCln, out sizeOrigin, out sizeOutput, out pageHit);

				// Draw for the previous page or centered
				RectangleF rectOutput	= this.GetScaledPageBounds(pages[0].Size);

				// Draw drag in place
				if (pageHit)
					ctlDrag.UpdateDrag(drgevent.X, drgevent.Y, null, PointF.Empty,
						this.zoom, rectOutput);
				else
					ctlDrag.FlushPendingMove(rectOutput);
			}
			else
			{
				// Handle dragging in a toolbox item
				ToolboxItem item	= drgevent.Data.GetData(typeof(ToolboxItem))
					as ToolboxItem;

				if (null != item)
				{
					// Is this really within our boundaries?
					bool pageHit	= false;

					// Figure out the location that is being dragged over
					Point scrPt	= new Point(drgevent.X, drgevent.Y);

					SizeF sizeOrigin = SizeF.Empty;
					SizeF sizeOutput = new SizeF(((PageViewerHost)this.Parent).HorizontalScrollBar.Value, ((PageViewerHost)this.Parent).VerticalScrollBar.Value);
					Point ptCln = this.PointToClient(scrPt);
					this.HitTestPage(ptCln, out sizeOrigin, out sizeOutput, out pageHit);

					// Based on half the item size
					PointF location	= PointF.Empty;

					// Only draw the embedded page object in single page mode
					if (!this.multiPage)
					{
						if (pageHit)
						{
							#region get ptOffset
							// This gives us the scroll position
							Point ptScroll	= new Point(((PageViewerHost)this.Parent).HorizontalScrollBar.Value, ((PageViewerHost)this.Parent).VerticalScrollBar.Value);

							// Minus offset for corner of page view for page
							// Recalc the visible part of the page
							RectangleF rectOutput	= this.GetScaledPageBounds(pages[0].Size);
							float awLayout	= this.GetPageLeftOffset(rectOutput.Width);

							// Offset for Y pos we line add scroll pos
							PointF ptOffset	= PointF.Empty;
							ptOffset.X	= awLayout - ptScroll.X +
								this.DisplayRectangle.Left;
							ptOffset.Y	= 10 - ptScroll.Y + 
								this.ClientRectangle.Top;
							#endregion get ptOffset

							PointF pt	= this.PointToClient(scrPt);

							pt.X -= ptOffset.X;
							pt.Y -= ptOffset.Y;

							// The client point is made page-relative and divided by the zoom. For
							// example, at zoom 2 a point 200 pixels into the page becomes 100.
							pt.X *= 1 / this.zoom;
							pt.Y *= 1 / this.zoom;

							// Clear current selection display
							this.pages[0].Annotations.SelectionService.SetSelectedComponents(new
								System.ComponentModel.IComponent[1] {null}, SelectionTypes.Primary);

							PointF cx	= PointF.Empty;
							System.ComponentModel.IComponent[] _ar =
								CreateComponents(item);
							foreach(System.ComponentModel.IComponent _cur in _ar)
							{
								Annotation _curAnnot =
									_cur as Annotation;
								if (_curAnnot != null)
								{
									// Offset by half the width from the drop point
									cx.X = _curAnnot.Width / 2;
									cx.Y = _curAnnot.Height / 2;

									// Make the annotation drop point be it's top left corner
									float xPos	= 0;
									float yPos	= 0;
									// Each new note is centred on the drop point. Its top-left is
									// held at 0 or more and then pulled back so the note stays
									// within the page size.
									if (UnitConverter.UnscaleX(pt.X) - cx.X > 0)
										xPos	= UnitConverter.UnscaleX(pt.X) - cx.X;
									if (UnitConverter.UnscaleY(pt.Y) - cx.Y > 0)
										yPos	= UnitConverter.UnscaleY(pt.Y) - cx.Y;

									// Make sure annotation still within page
									if (xPos + _curAnnot.Width > this.pages[0].Size.Width)
										xPos	= this.pages[0].Size.Width - _curAnnot.Width;
									if (yPos + _curAnnot.Height > this.pages[0].Size.Height)
										yPos	= this.pages[0].Size.Height - _curAnnot.Height;

									// Just change the coordinates because the attached ones
									// are the one already drawn
									_curAnnot.Attach(xPos, yPos);

									// Init the designer with the page rectangle
									_curAnnot.Designer.PageRectangle	= rectOutput;

									this.pages[0].Annotations.Add(_curAnnot);
								}
							}

							this.pages[0].Annotations.SelectionService.SetSelectedComponents(_ar,
								SelectionTypes.Primary);

							if (this.Capture)
								this.Capture = false;

							// Redraw page
							this.Invalidate();
						}
					}
				}
			}

			// Change tree view if possible on drag
			if (this.thumbnails != null)
				(this.thumbnails as ThumbnailControl).Invalidate();
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver (drgevent);

			bool pageHit	= false;

			Point scrPt	= new Point(drgevent.X, drgevent.Y);

			SizeF sizeOrigin = SizeF.Empty;
			SizeF sizeOutput = new SizeF(((PageViewerHost)this.Parent).HorizontalScrollBar.Value, ((PageViewerHost)this.Parent).VerticalScrollBar.Value);
			Point ptCln = this.PointToClient(scrPt);
			this.HitTestPage(ptCln, out sizeOrigin, out sizeOutput, out pageHit);

			// Drops outside any page are refused while dragging over the control.
			if ( !pageHit )
			{
				drgevent.Effect = DragDropEffects.None;
				return;
			}

			// Cursors are coming from the internal drag&drop with in the pageview
			if (null != this.dragHandler)
				drgevent.Effect = DragDropEffects.Move;
			else
				drgevent.Effect = DragDropEffects.Copy;
		}

		#endregion Drag&Drop related code

		#region Properties & Delete
		private void OnPropertiesClick(object sender, System.EventArgs e)
		{
			if (!this.multiPage)
			{
				PropertiesForm form = new PropertiesForm();

				// Associated control for updating stuffs
				form.UpdateControl	= this;

				// Associated thumbnail for updating stuffs
				if (null != this.thumbnails)
					form.Thumbnail	= this.thumbnails;
			
				// Handling mutiple selected types.
				form.SelectedObject	= this.pages[0].Annotations.SelectionService.
					GetSelectedComponents() as object[];
				form.ShowDialog(this);
			}
		}
		
		private void OnDeleteClick(object sender, System.EventArgs e)
		{
			if (!this.multiPage)
			{
				// Remove the selected components from the page
				System.Collections.ICollection ic	= this.pages[0].Annotations.SelectionService.GetSelectedComponents();
				foreach (System.ComponentModel.IComponent ac in ic)
					this.pages[0].Annotations.Remove(ac as Annotation);

				this.pages[0].Annotations.SelectionService.SetSelectedComponents(new
					object[1]);

				// Redraw page
				this.Invalidate();

				if (this.thumbnails != null)
					(this.thumbnails as ThumbnailControl).Invalidate();
			}
		}
		#endregion
	}
}

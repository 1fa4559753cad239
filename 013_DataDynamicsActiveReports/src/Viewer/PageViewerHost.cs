/*
 * Hosts a report page view inside a frame of two rulers, two scroll bars and a small splitter box,
 * placing them by hand and keeping them in step. The constructor creates and wires the children,
 * and LayoutChildren places them on each layout pass: rulers along the top and left, scroll bars
 * along the bottom and right, and the splitter above the vertical scroll bar. Page changes from
 * the page view go through OnPageChanged to PageChangedUI. That method resizes the ruler bands and
 * margins and sets scroll ranges, in pixels in single-page mode or in screenfuls of pages in
 * multi-page mode. Scroll bar events feed back into the rulers and page view, and key, mouse and
 * split actions go up to the parent, which must be a ReportViewerControl.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Toolbar;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// reportview
	/// </summary>
	[ToolboxItem(false)]
	internal class PageViewerHost : Control
	{
		/// <summary>
		/// Matches the 22-pixel ruler thickness used in LayoutChildren and the horizontal ruler's
		/// TopOffset.
		/// </summary>
		public const int RulerThickness = 22;
		private const int MarginWidth = 1;
		private const int MarginHeight = 1;

		private ViewerVScrollbars verticalScrollBar; 
		private ViewerHScrollbars horizontalScrollBar;
		private BandRuler verticalRuler;
		private RulerTrack horizontalRuler;
		private PageView pageView;
		private SplitterBar splitter;

		/// <summary>
		/// Holds the latest PageChanged arguments so PageChangedUI can read them after
		/// OnPageChanged marshals to the UI thread through a parameterless MethodInvoker.
		/// </summary>
		internal PageChangedEventArgs pageChangedArgs;

		internal delegate void PageChangedCallback(PageChangedEventArgs e);

		private bool rulersVisible = true;
		private bool splitEnabled = true;
		/// <summary>
		/// Set while PageChangedUI updates rulers and scroll bars; a nested call made during that
		/// update returns without doing anything.
		/// </summary>
		private bool updatingRulers = false;

		/// <summary>
		/// True while ScrollPageTo sets the displayed page, so that a page change handled meanwhile
		/// leaves the vertical scroll bar value as the user set it.
		/// </summary>
		private bool scrollingPages = false;

		private System.ComponentModel.Container components = null;

		public PageViewerHost()
		{
			// Double-buffered user painting with all painting in WM_PAINT avoids flicker, and
			// Selectable lets the host take focus.
			SetStyle(ControlStyles.UserPaint | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			// Layout is suspended while the children are created and added, and resumed at the end
			// without forcing an immediate layout.
			SuspendLayout();
			verticalScrollBar = new ViewerVScrollbars();
			horizontalScrollBar = new ViewerHScrollbars();
			verticalRuler = new BandRuler();
			horizontalRuler = new RulerTrack();
			pageView = new PageView();
			pageView.TabIndex = 0;
			pageView.TabStop = true;
			// The splitter keeps a reference to this host so it can size its drag track from the
			// host's bounds.
			splitter = new SplitterBar(this);
			splitter.Split += new SplitEventHandler(OnSplit);
			Controls.AddRange(new Control[]
				{
					verticalScrollBar,
					horizontalScrollBar,
					verticalRuler,
					horizontalRuler,
					pageView,
					splitter
				});

			// Starting ruler geometry used until a page arrives; PageChangedUI then replaces band
			// sizes, spans and offsets from the real page size and margins.
			horizontalRuler.TopOffset = 22f;
			horizontalRuler.BandSize = 8.5f;
			horizontalRuler.LeftSpan = 1f;
			horizontalRuler.RightSpan = 1f;
			horizontalRuler.LeadingOffset = 8f;
			horizontalRuler.TrailingOffset = 8f;
			horizontalRuler.Helper += new RulerSelectionEventHandler(OnHorizontalRulerSelection);

			verticalRuler.BandSize = 11f;
			verticalRuler.TopSpan = 1f;
			verticalRuler.BottomSpan = 1f;
			verticalRuler.LeadingOffset = 10f;
			verticalRuler.TrailingOffset = 10f;
			verticalRuler.Helper += new RulerSelectionEventHandler(OnVerticalRulerSelection);

			// The horizontal bar only tracks value changes, while the vertical bar also handles
			// Scroll so multi-page mode can jump between page groups during a drag.
			horizontalScrollBar.ValueChanged += new EventHandler(OnHorizontalScrollValueChanged);
			verticalScrollBar.Scroll += new ScrollEventHandler(OnVerticalScroll);
			verticalScrollBar.ValueChanged += new EventHandler(OnVerticalScrollValueChanged);
			pageView.PageChanged += new PageChangedEventHandler(OnPageChanged);
			ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			// Each child is unhooked from this host's handlers before disposal and its field set
			// to null, so the null checks in members such as PageNumber and RefreshView see a
			// disposed host as empty.
			if (disposing)
			{
				if (components != null)
					components.Dispose();

				SuspendLayout();
				if (verticalRuler != null)
				{
					verticalRuler.Helper -= new RulerSelectionEventHandler(OnVerticalRulerSelection);
					verticalRuler.Dispose();
					verticalRuler = null;
				}
				if (horizontalRuler != null)
				{
					horizontalRuler.Helper -= new RulerSelectionEventHandler(OnHorizontalRulerSelection);
					horizontalRuler.Dispose();
					horizontalRuler = null;
				}
				if (pageView != null)
				{
					pageView.PageChanged -= new PageChangedEventHandler(OnPageChanged);
					pageView.Dispose();
					pageView = null;
				}
				if (splitter != null)
				{
					splitter.Split -= new SplitEventHandler(OnSplit);
					splitter.Dispose();
					splitter = null;
				}
				if (verticalScrollBar != null)
				{
					verticalScrollBar.Scroll -= new ScrollEventHandler(OnVerticalScroll);
					verticalScrollBar.ValueChanged -= new EventHandler(OnVerticalScrollValueChanged);
					verticalScrollBar.Dispose();
					verticalScrollBar = null;
				}
				if (horizontalScrollBar != null)
				{
					horizontalScrollBar.ValueChanged -= new EventHandler(OnHorizontalScrollValueChanged);
					horizontalScrollBar.Dispose();
					horizontalScrollBar = null;
				}
				// Removes the already disposed children so the base disposal finds none left in
				// the collection.
				Controls.Clear();
				ResumeLayout(false);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets the measurement units shown on the rulers.
		/// </summary>
		internal DisplayUnits RulerUnits
		{
			set
			{
				// Any DisplayUnits value other than Inches or Metric leaves the rulers' units
				// unchanged.
				switch (value)
				{
					case DisplayUnits.Inches:
						horizontalRuler.MeasurementUnits = Units.Inches;
						verticalRuler.VerticalUnits = Units.Inches;
						break;
					case DisplayUnits.Metric:
						horizontalRuler.MeasurementUnits = Units.Centimeters;
						verticalRuler.VerticalUnits = Units.Centimeters;
						break;
				}
			}
		}

		private ColorTheme theme = ColorTheme.Normal;
		/// <summary>
		/// Gets/Sets the colors for the Report Viewer theme
		/// </summary>
		[DefaultValue(typeof(ColorTheme), "Normal")]
		internal ColorTheme Theme
		{
			get { return theme; }
			set
			{
				// Only a real change is pushed down to both rulers.
				if( theme != value )
				{
					theme = value;
					horizontalRuler.Theme = value;
					verticalRuler.Theme = value;
				}
			}
		}

		/// <summary>
		/// Gets/Sets the displayed page number.
		/// </summary>
		public int PageNumber
		{
			// Reads 0, and ignores writes, once the page view has been disposed.
			get {return (pageView == null )? 0: pageView.DisplayPageNumber; }
			set
			{
				if( pageView != null )
					pageView.DisplayPageNumber = value;
			}
		}

		/// <summary>
		/// Contains the history of the report navigation
		/// </summary>
		public History NavigationHistory
		{
			get
			{
				return pageView.History;
			}
		}

		/// <summary>
		/// Returns the current page
		/// </summary>
		public Page CurrentPage
		{
			get { return pageView.CurrentPage; }
		}

		internal int ViewPosition
		{
			// This is the page view's own vertical scroll position, not the value of this host's
			// vertical scroll bar.
			get { return pageView.VerticalScrollValue; }
			set { pageView.VerticalScrollValue = value; }
		}

		/// <summary>
		/// Gets/Sets the zoom factor of the page view.
		/// </summary>
		public float ZoomFactor
		{
			get { return pageView.Zoom; }
			set { pageView.Zoom = value; }
		}

		internal void GoBack()
		{
			pageView.ZoomOut();
		}

		internal void GoForward()
		{
			pageView.ZoomIn();
		}

		internal VScrollBar VerticalScrollBar
		{
			get
			{
				return verticalScrollBar;
			}
		}

		internal HScrollBar HorizontalScrollBar
		{
			get
			{
				return horizontalScrollBar;
			}
		}

		internal BandRuler VerticalRuler
		{
			get
			{
				return verticalRuler;
			}
		}

		internal RulerTrack HorizontalRuler
		{
			get
			{
				return horizontalRuler;
			}
		}

		internal PageView PageView
		{
			get
			{
				return pageView;
			}
		}

		internal void RefreshPages()
		{
			if (pageView == null)
				return;
			// Calls ResetPageBuffer on the page view; does nothing after disposal.
			pageView.ResetPageBuffer();
		}

		internal void RefreshView()
		{
			RefreshView(false);
		}

		internal void RefreshView(bool forceInvalidate)
		{
			if (pageView == null)
				return;
			// forceInvalidate is passed straight to the page view's RefreshPages; the
			// parameterless overload passes false.
			pageView.RefreshPages(forceInvalidate);
		}

		internal void ResetView()
		{
			if (pageView == null)
				return;
			// Rebuilds the page view's pages instead of only redrawing them.
			pageView.RebuildPages();
			
		}

		internal bool RulersVisible
        {
            get { return rulersVisible; }
            set
            {
				// Changing the flag only toggles ruler visibility and invalidates; LayoutChildren
				// reads it on its next pass to place the page view beside the rulers or without
				// them.
				if( rulersVisible != value )
				{
					rulersVisible = value;

					if( horizontalRuler != null )
						horizontalRuler.Visible = rulersVisible;
                    
					if( verticalRuler != null )
						verticalRuler.Visible = rulersVisible;
                    
					Invalidate();
                }
            }
        }

		internal bool SplitEnabled
		{
			get { return splitEnabled; }
			set
			{
				if( splitEnabled != value )
				{
					splitEnabled = value;
					// PerformLayout runs LayoutChildren at once, so the splitter box is shown or
					// hidden and the vertical scroll bar moved immediately.
					PerformLayout();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Key events are re-raised on the parent, so the parent must be a ReportViewerControl; any
		/// other parent fails the cast.
		/// </summary>
		internal void ForwardKeyDown(KeyEventArgs e)
		{
			((ReportViewerControl)(this.Parent)).RaiseKeyDown(e);
		}
		internal void ForwardKeyPress(KeyPressEventArgs e)
		{
			((ReportViewerControl)(this.Parent)).RaiseKeyPress(e);
		}
		internal void ForwardKeyUp(KeyEventArgs e)
		{
			((ReportViewerControl)(this.Parent)).RaiseKeyUp(e);
		}

		protected override Size DefaultSize
		{
			get 
			{
				// Gives 100 by 100 pixels when no size has been set.
				Size size = Size.Empty;
				size.Width = 100;
				size.Height = 100;
				return size;
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
		}

		/// <summary>
		/// Mouse coordinates arrive relative to this host and are converted through screen space
		/// into the parent's client coordinates. Example: a click at (10, 5) in a host placed at
		/// (0, 30) inside the parent is raised as (10, 35).
		/// </summary>
		internal void ForwardMouseDown(MouseEventArgs e)
		{
			Point p = new Point();
			p.X = e.X;
			p.Y = e.Y;

			p = this.PointToScreen(p);
			p = this.Parent.PointToClient(p);

			MouseEventArgs args = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
			((ReportViewerControl)this.Parent).RaiseMouseDown(args);
		}

		/// <summary>
		/// Same coordinate conversion as ForwardMouseDown, raised as the parent's MouseUp.
		/// </summary>
		internal void ForwardMouseUp(MouseEventArgs e)
		{
			Point p = new Point();
			p.X = e.X;
			p.Y = e.Y;

			p = this.PointToScreen(p);
			p = this.Parent.PointToClient(p);

			MouseEventArgs args = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
			((ReportViewerControl)this.Parent).RaiseMouseUp(args);
		}

		/// <summary>
		/// Same coordinate conversion as ForwardMouseDown, raised as the parent's MouseMove.
		/// </summary>
		internal void ForwardMouseMove(MouseEventArgs e)
		{
			Point p = new Point();
			p.X = e.X;
			p.Y = e.Y;

			p = this.PointToScreen(p);
			p = this.Parent.PointToClient(p);

			MouseEventArgs args = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
			((ReportViewerControl)this.Parent).RaiseMouseMove(args);
		}

		/// <summary>
		/// Children are placed both on the first layout and on every later layout event, such as a
		/// resize.
		/// </summary>
		protected override void InitLayout()
		{
			base.InitLayout ();
			LayoutChildren();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout (levent);
			LayoutChildren();
		}

		private void LayoutChildren()
		{
			ReportViewerControl parent = (ReportViewerControl)this.Parent;
			// The split box is shown only when splitting is enabled and the parent is not already
			// split; with no parent it stays hidden.
			bool showSplit = splitEnabled && parent != null && !parent.SplitActive;
			if (RulersVisible)
			{
				if (horizontalRuler != null)
				{
					if (!horizontalRuler.Visible)
					{
						horizontalRuler.Visible = true;
					}
					// The horizontal ruler spans the top 22 pixels, stopping at the vertical
					// scroll bar column; the vertical ruler starts below it and stops above the
					// horizontal scroll bar.
					horizontalRuler.SetBounds(0, 0, ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth, 22);
				}
				if (verticalRuler != null)
				{
					if (!verticalRuler.Visible)
					{
						verticalRuler.Visible = true;
					}
					verticalRuler.SetBounds(0, 22, 22, ClientRectangle.Height - SystemInformation.HorizontalScrollBarHeight - 22);
				}
			}
			else
			{
				if (horizontalRuler != null && horizontalRuler.Visible)
				{
					horizontalRuler.Visible = false;
				}
				if (verticalRuler != null && verticalRuler.Visible)
				{
					verticalRuler.Visible = false;
				}
			}
			// Scroll bars take the system thickness along the bottom and right edges; neither
			// covers the bottom-right corner square.
			horizontalScrollBar.SetBounds(0,
				ClientRectangle.Height - SystemInformation.HorizontalScrollBarHeight,
				ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth,
				SystemInformation.HorizontalScrollBarHeight);

			// With the splitter shown, the vertical scroll bar starts 6 pixels lower and is 6
			// pixels shorter to leave room for it.
			verticalScrollBar.SetBounds(
				ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth,
				showSplit ? 6 : 0,
				SystemInformation.VerticalScrollBarWidth,
				ClientRectangle.Height -
				SystemInformation.HorizontalScrollBarHeight -
				(showSplit ? 6 : 0)
				);

			// The page view fills the remaining area. Example: a 500 by 400 host with 17-pixel
			// system scroll bars and 22-pixel rulers gives a page view at (22, 22) sized 461 by
			// 361.
			pageView.SetBounds(
				RulersVisible ? verticalRuler.Width : 0,
				RulersVisible ? horizontalRuler.Height : 0,
				ClientRectangle.Width -
				(RulersVisible ? SystemInformation.VerticalScrollBarWidth + verticalRuler.Width : SystemInformation.VerticalScrollBarWidth),
				ClientRectangle.Height -
				(RulersVisible ? SystemInformation.HorizontalScrollBarHeight + horizontalRuler.Height : SystemInformation.HorizontalScrollBarHeight)
				);

			// The splitter box fills the 6-pixel gap at the top of the vertical scroll bar column.
			if (showSplit)
			{
				splitter.SetBounds(
					ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth,
					0,
					SystemInformation.VerticalScrollBarWidth,
					6
					);
				splitter.Visible = true;
			}
			else
			{
				splitter.Visible = false;
			}
		}

		private void OnSplit(object sender, SplitEventArgs e)
		{
			// The distance measured by the splitter goes to the parent, which carries out the
			// split.
			ReportViewerControl parent = (ReportViewerControl)this.Parent;
			parent.BeginSplit(e.SplitDistance);
		}

		public bool PageMode
		{
			// True selects the page view's multi-page mode, which makes PageChangedUI step the
			// vertical scroll bar by page groups.
			get { return pageView.MultiPageMode; }
			set { pageView.MultiPageMode = value; }
		}

		public void PreviousPage()
		{
			pageView.PreviousPage();
		}

		public void NextPage()
		{
			pageView.NextPage();
		}

		private void OnHorizontalScrollValueChanged(object sender, EventArgs e)
		{
			if (horizontalRuler != null)
			{
				// The ruler's scroll offset follows the horizontal bar value so its marks track
				// the scrolled page, and then both redraw.
				horizontalRuler.ScrollOffset = horizontalScrollBar.Value;
				horizontalRuler.Refresh();
			}

			if (pageView != null)
				pageView.Refresh();
		}

		private void OnVerticalScroll(object sender, ScrollEventArgs e)
		{
			// In multi-page mode every scroll event, including ones sent during a drag, moves to
			// the matching page group; in single-page mode OnVerticalScrollValueChanged moves the
			// ruler instead.
			if (verticalRuler != null && pageView.MultiPageMode)
			{
				ScrollPageTo(e.NewValue);
			}
		}

		internal void ScrollPageTo(int value)
		{
            // Each page group takes one page view height of scroll range. pages is the group
            // holding the current page and topPage is the group under the scroll value; an earlier
            // group gets topPage*PagesPerView + PagesPerView, otherwise topPage*PagesPerView + 1.
            // Example: 2 pages per view, a 400-pixel view and PageIndex 4 give pages 2; value 400
            // gives topPage 1 and page 4, value 1200 gives topPage 3 and page 7.
            if (verticalRuler != null && pageView.MultiPageMode)
            {
                int pages = (int) (pageView.PageIndex/pageView.PagesPerView);
                int topPage = value;
                // A zero-height view would divide by zero, so the raw value is used as the group
                // index instead.
                if (pageView.ClientRectangle.Height > 0)
                    topPage = (int) (value/pageView.ClientRectangle.Height);

                scrollingPages = true;
                if (topPage < pages)
                    pageView.DisplayPageNumber = topPage*pageView.PagesPerView + pageView.PagesPerView;
                else if (topPage >= pages)
					pageView.DisplayPageNumber = topPage*pageView.PagesPerView + 1;

                if (pageView != null)
                    pageView.Refresh();

                scrollingPages = false;
            }
		}

		private void OnVerticalScrollValueChanged(object sender, EventArgs e)
		{
			// Only single-page mode scrolls the vertical ruler with the bar; in multi-page mode
			// PageChangedUI keeps the ruler's scroll offset at 0.
			if( verticalRuler != null && !pageView.MultiPageMode )
			{
				verticalRuler.ScrollOffset = verticalScrollBar.Value;
				verticalRuler.Refresh();
			}

			if( pageView != null )
				pageView.Refresh();
		}

		private void OnPageChanged(object sender, PageChangedEventArgs e)
		{
			// The page view may raise PageChanged off the UI thread, so the arguments are kept in
			// a field and Invoke runs PageChangedUI on the UI thread, blocking until it finishes.
			pageChangedArgs = e;
			if (InvokeRequired)
				Invoke( new MethodInvoker( PageChangedUI ) );
			else
				PageChangedUI();
		}

		private void PageChangedUI()
		{
			// With no page only the rulers' zoom is refreshed, leaving bands and scroll ranges as
			// they were; this path comes before the updatingRulers guard, so it also runs during a
			// nested update.
			if( pageChangedArgs.Page == null )
			{
                if (horizontalRuler != null)
                {
                    horizontalRuler.ZoomFactor = pageView.Zoom;
                    horizontalRuler.Invalidate();
                }
                if (verticalRuler != null)
                {
                    verticalRuler.ZoomFactor = pageView.Zoom;
                    verticalRuler.Invalidate();
                }
                return;
			}

			if (updatingRulers) return;
			updatingRulers = true;
            
			// The rulers get the page size less both margins as their band and the margins as
			// spans. Example: a page 600 wide with 50 on each side gives a horizontal band of 500.
			SizeF sizeInPoints = pageChangedArgs.Page.Size;
			Margins margins = pageChangedArgs.Page.Margins;

			horizontalRuler.ZoomFactor = pageView.Zoom;
			// Null margins keep the previous band and spans, but the zoom is still updated.
			if( margins != null )
			{
				horizontalRuler.BandSize = (float)(sizeInPoints.Width - margins.Left - margins.Right);
				horizontalRuler.LeftSpan = (float)margins.Left;
				horizontalRuler.RightSpan = (float)margins.Right;
			}

			verticalRuler.ZoomFactor = pageView.Zoom;
			if( margins != null )
			{
				verticalRuler.BandSize = sizeInPoints.Height - margins.Top - margins.Bottom;
				verticalRuler.TopSpan = margins.Top;
				verticalRuler.BottomSpan = margins.Bottom;
			}

			if (!pageView.MultiPageMode)
			{
				// The page's left and top offsets in the view become both leading and trailing
				// ruler offsets, so equal gaps are assumed on both sides.
				RectangleF pageSizeInPixels = pageView.GetScaledPageBounds(sizeInPoints);
				float horMarginsInUnit = pageView.GetPageLeftOffset(pageSizeInPixels.Width);
				float verMarginsInUnit = pageView.GetPageTopOffset();

				horizontalRuler.LeadingOffset = horMarginsInUnit;
				horizontalRuler.TrailingOffset = horMarginsInUnit;
				verticalRuler.LeadingOffset = verMarginsInUnit;
				verticalRuler.TrailingOffset = verMarginsInUnit;

                // The horizontal range is the scaled page width plus the offset on each side.
                // Example: a 600-pixel page with 20-pixel offsets gives a maximum of 640.
                float horzMaximum = pageSizeInPixels.Width + 2 * horMarginsInUnit;
				horizontalScrollBar.Minimum = 0;
                horizontalScrollBar.Maximum = (int)horzMaximum;
				// LargeChange is one view width, floored at 0, and SmallChange is one line of the
				// view's font.
				int landscape = pageView.Width;
				if (landscape < 0)
					landscape = 0;
				horizontalScrollBar.LargeChange = landscape;
				horizontalScrollBar.SmallChange = pageView.Font.Height;
                // When the range fits in the view, the bar is reset to 0 and disabled (a 640 range
                // in a 700-wide view, for example); otherwise it is enabled and a value at or past
                // the new maximum snaps back to 0.
                if (horzMaximum - pageView.Width <= 0)
                {
					if (HorizontalScrollBar.Maximum < 0)
						HorizontalScrollBar.Maximum = 0;
					horizontalScrollBar.Value = 0;
					if (horizontalScrollBar.Enabled)
						horizontalScrollBar.Enabled = false;
				}
				else
				{
					if (!horizontalScrollBar.Enabled)
						horizontalScrollBar.Enabled = true;
					if (horizontalScrollBar.Value >= horizontalScrollBar.Maximum)
						horizontalScrollBar.Value = 0;
				}

                // The same rule applies vertically, with the top offset added above and below the
                // scaled page height.
                float vertMaximum = pageSizeInPixels.Height + 2 * pageView.GetPageTopOffset();
				verticalScrollBar.Minimum = 0;
                verticalScrollBar.Maximum = (int)vertMaximum;
				landscape = pageView.Height;
				if (landscape < 0)
					landscape = 0;
				verticalScrollBar.LargeChange = landscape;
				verticalScrollBar.SmallChange = pageView.Font.Height;
                if (vertMaximum - pageView.Height <= 0)
                {
					if (verticalScrollBar.Maximum < 0)
						verticalScrollBar.Maximum = 0;
					verticalScrollBar.Value = 0;
					if (verticalScrollBar.Enabled)
						verticalScrollBar.Enabled = false;
				}
				else
				{
					if (!verticalScrollBar.Enabled)
						verticalScrollBar.Enabled = true;

					if (verticalScrollBar.Value >= verticalScrollBar.Maximum)
						verticalScrollBar.Value = 0;
				}
			}
			else
			// ContinousPage
			{
				// Multi-page mode: the rulers follow the current page's offset in the view and
				// never scroll, and the vertical bar steps through page groups one view height at
				// a time.
				SizeF continousPageSizeInPixels = pageView.GetCurrentPageOffset();

				verticalRuler.LeadingOffset = continousPageSizeInPixels.Height;
				verticalRuler.TrailingOffset = pageView.GetPageTopOffset();
				verticalRuler.ScrollOffset = 0;
				horizontalRuler.LeadingOffset = continousPageSizeInPixels.Width;
				horizontalRuler.ScrollOffset = 0;

				// A single page group leaves nothing to scroll to.
				if( pageView.PageGroupCount > 1 )
					verticalScrollBar.Enabled = true;
				else
					verticalScrollBar.Enabled = false;

				verticalScrollBar.Minimum = 0;
				// The range is one view height per group. Example: 5 groups in a 400-pixel view
				// give a maximum of 2000 with steps of 400; a zero-height view gives steps of 0.
				verticalScrollBar.Maximum = pageView.ClientRectangle.Height * pageView.PageGroupCount;
				verticalScrollBar.LargeChange = pageView.ClientRectangle.Height <= 0 ? 0 : pageView.ClientRectangle.Height;
				verticalScrollBar.SmallChange = pageView.ClientRectangle.Height <= 0 ? 0 : pageView.ClientRectangle.Height;

				// Unless ScrollPageTo caused this change, the bar moves to the start of the
				// current group, clamped to 0 and the maximum. Example: PageIndex 4, 2 pages per
				// view and a 400-pixel view give 800.
				if (!scrollingPages)
				{
					int vs = (int)(pageView.PageIndex/pageView.PagesPerView)*pageView.ClientRectangle.Height;
					if (vs <= 0)
						vs = 0;
                    if (vs >= verticalScrollBar.Maximum)
                        vs = verticalScrollBar.Maximum;
                    verticalScrollBar.Value = vs;
				}				
			}

			// Only rulers that already have a window handle are invalidated.
			if (horizontalRuler.IsHandleCreated)
				horizontalRuler.Invalidate();
			if (verticalRuler.IsHandleCreated)
				verticalRuler.Invalidate();

			updatingRulers = false;
		}

		/// <summary>
		/// Draws inverted feedback for a ruler selection across the page view. Both event
		/// rectangles are stretched to the page view's full width in screen coordinates, and their
		/// overlap is cut from each. Inverting only the leftover strips flips the non-shared parts
		/// while the shared part stays as it is. Example: 100–150 and 120–170 overlap at 120–150,
		/// so only 100–120 and 150–170 are inverted.
		/// </summary>
		private void OnVerticalRulerSelection(object sender, RulerSelectionEventArgs e)
		{
			Rectangle selection = e.CurrentBounds;
			Rectangle pageView2 = e.NewBounds;

			Rectangle intersection;
			selection.X = pageView2.X = RectangleToScreen(ClientRectangle).X + verticalRuler.Width;
			selection.Width = pageView2.Width = ClientRectangle.Width - verticalScrollBar.Width - verticalRuler.Width;
			if(selection.IntersectsWith(pageView2))
			{
				intersection = Rectangle.Intersect(pageView2, selection);
				if(intersection.Top == selection.Top)
				{
					selection.Y = intersection.Bottom;
					selection.Height -= intersection.Height;
				}
				else
				{
					selection.Height -= intersection.Height;
				}
				if(intersection.Top == pageView2.Top)
				{
					pageView2.Y = intersection.Bottom;
					pageView2.Height -= intersection.Height;
				}
				else
				{
					pageView2.Height -= intersection.Height;
				}
			}
			// Each strip is inverted only when it has width.
			if(selection.Width != 0)
				ControlPaint.FillReversibleRectangle(selection, SystemColors.ControlLight);
			if(pageView2.Width != 0)
				ControlPaint.FillReversibleRectangle(pageView2, SystemColors.ControlLight);
		}

        /// <summary>
        /// Same as OnVerticalRulerSelection with the axes swapped: both rectangles span the page
        /// view's height below the horizontal ruler, and the overlap is trimmed at the left or
        /// right.
        /// </summary>
        private void OnHorizontalRulerSelection(object sender, RulerSelectionEventArgs e)
		{
			Rectangle selection = e.CurrentBounds;
			Rectangle pageView2 = e.NewBounds;

			Rectangle intersection;
			pageView2.Y = selection.Y = this.RectangleToScreen(ClientRectangle).Y + horizontalRuler.Height;
			pageView2.Height = selection.Height = ClientRectangle.Height - horizontalScrollBar.Height - horizontalRuler.Height;
			if(selection.IntersectsWith(pageView2))
			{
				intersection = Rectangle.Intersect(pageView2, selection);
				if(intersection.Left == selection.Left)
				{
					selection.X = intersection.Right;
					selection.Width -= intersection.Width;
				}
				else
				{
					selection.Width -= intersection.Width;
				}
				if(intersection.Left == pageView2.Left)
				{
					pageView2.X = intersection.Right;
					pageView2.Width -= intersection.Width;
				}
				else
				{
					pageView2.Width -= intersection.Width;
				}
			}
			if(selection.Height != 0)
				ControlPaint.FillReversibleRectangle(selection, SystemColors.ControlLight);
			if(pageView2.Height != 0)
				ControlPaint.FillReversibleRectangle(pageView2, SystemColors.ControlLight);
		}
	}
}

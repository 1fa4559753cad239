/*
 * Lays out every page of the document in one vertical column and paints only the pages in view.
 * DataChanged works out the zoom for the fit modes and fills pageTops with each page's top in
 * layout pixels, which also sets the scroll area. CurrentPageNumber and CurrentPageOffset convert
 * the scroll position to and from those tops. Zoom changes and page jumps both run DataChanged and
 * then the CurrentPageNumber setter, which records the page in the History and updates the owning
 * viewer's toolbar. reportViewPage supplies colors, the toolbar and, on UpdateContent, the
 * document; it may be null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Shows all pages of the document one below the other in one scrolling view; the current page
	/// is the one at the top of the view.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal class ContinuousScrollReportViewControl : ScrollableControl
	{
		/// <summary>
		/// Gap in pixels around and between pages. DataChanged adds it below each page and on both
		/// sides of the scroll width.
		/// </summary>
		private const int PageMargin = 10;
		private ReportViewerControl reportViewPage;
		private Document.Document document;
		private History history = new History();
		private float zoom = 1f;
		private ScrollState zoomMode = ScrollState.Custom;
		/// <summary>
		/// Top of each page in layout pixels, in ascending order, one entry per page as of the last
		/// DataChanged. Page i is drawn PageMargin below pageTops[i].
		/// </summary>
		private float[] pageTops = new float[0];

		public ContinuousScrollReportViewControl()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			AutoScroll = true;
			history.ContinuousView = this;
			history.ViewType = ViewType.ContinuousScroll;
		}

		internal ReportViewerControl ReportViewPage
		{
			set { reportViewPage = value; }
		}

		internal Document.Document Document
		{
			get { return document; }
			set { document = value; DataChanged(true); }
		}

		internal bool SplitEnabled
		{
			get { return false; }
		}

		internal History History
		{
			get { return history; }
		}

		internal ScrollState ZoomMode
		{
			get { return zoomMode; }
		}

		private int PageCount
		{
			get { return document == null ? 0 : document.Pages.Count; }
		}

		/// <summary>
		/// The zoom factor, or -1 for the page width and -2 for the whole page.
		/// </summary>
		internal float Zoom
		{
			get { return zoomMode == ScrollState.PageWidth ? -1f : zoomMode == ScrollState.WholePage ? -2f : zoom; }
			set
			{
				// The page is read before the relayout and restored after it, because new page
				// heights move every top. Without this the view would keep its old pixel offset
				// and land on a different page.
				int page = CurrentPageNumber;
				// -1 and -2 select a fit mode whose factor DataChanged computes. Any other value
				// must lie above 0 and at most 8.
				zoomMode = value == -1f ? ScrollState.PageWidth : value == -2f ? ScrollState.WholePage : ScrollState.Custom;
				if (zoomMode == ScrollState.Custom)
				{
					if (value <= 0 || value > 8)
						throw new ApplicationException(Localization.LocalizedStrings.GetStringOrDefault("ErrorInvalidZoomValue", "Zoom must be greater than 0.0 and less than or equal to 8.0, -1 or -2"));
					zoom = value;
				}
				DataChanged(true);
				CurrentPageNumber = page;
				// The event receives the factor in use, so a fit mode reports its computed zoom
				// rather than -1 or -2.
				if (reportViewPage != null)
					reportViewPage.RaiseZoomChanged(zoom);
			}
		}

		/// <summary>
		/// The one-based number of the page at the top of the view.
		/// </summary>
		internal int CurrentPageNumber
		{
			get
			{
				if (PageCount == 0)
					return 0;
				// Searches one pixel past the scroll offset. A miss yields the complement of the
				// insertion point, and the entry before it is the page holding the offset. With
				// tops 0, 1010 and 2020 and the view scrolled 1500 down, 1501 would be inserted at
				// 2, which gives index 1 and page 2.
				int index = Array.BinarySearch(pageTops, -AutoScrollPosition.Y + 1f);
				if (index < 0)
					index = ~index - 1;
				return Math.Max(0, Math.Min(index, PageCount - 1)) + 1;
			}
			set
			{
				// Numbers outside 1 to the laid-out page count are ignored, so NextPage on the
				// last page and PreviousPage on the first do nothing.
				if (value < 1 || value > pageTops.Length)
					return;
				// Setting AutoScrollPosition takes positive offsets while reading it gives
				// negative ones. The sign flip keeps the horizontal scroll where it is.
				AutoScrollPosition = new Point(-AutoScrollPosition.X, (int)pageTops[value - 1]);
				history.AddPage(value);
				UpdateToolbar();
				Invalidate();
			}
		}

		internal int PageNumber
		{
			set { CurrentPageNumber = value; }
		}

		/// <summary>
		/// How far, in pixels, the view is scrolled into the current page.
		/// </summary>
		internal int CurrentPageOffset
		{
			// Scroll offset minus the current page's top, so this is 0 when a page's top sits at
			// the top of the view.
			get { return PageCount == 0 ? 0 : (int)(-AutoScrollPosition.Y - pageTops[CurrentPageNumber - 1]); }
			set
			{
				if (PageCount > 0)
					AutoScrollPosition = new Point(-AutoScrollPosition.X, (int)pageTops[CurrentPageNumber - 1] + value);
			}
		}

		private SizeF PageSize(int index)
		{
			SizeF size = document.Pages[index].Size;
			return new SizeF(zoom * UnitConverter.ScaleHorizontal(size.Width), zoom * UnitConverter.ScaleVertical(size.Height));
		}

		/// <summary>
		/// Lays the pages out again after the pages or the zoom changed.
		/// </summary>
		internal void DataChanged(bool invalidate)
		{
			int count = PageCount;
			// Fit modes size the zoom from the first page only, after taking a margin off each
			// side. A client 830 wide and a first page 1620 wide once scaled give 810 / 1620 = 0.5
			// for PageWidth. WholePage takes the smaller of the width and height ratios, and 0.1
			// is the floor.
			if (count > 0 && zoomMode != ScrollState.Custom)
			{
				SizeF size = document.Pages[0].Size;
				float width = (ClientSize.Width - 2 * PageMargin) / UnitConverter.ScaleHorizontal(size.Width);
				float height = (ClientSize.Height - 2 * PageMargin) / UnitConverter.ScaleVertical(size.Height);
				zoom = Math.Max(0.1f, zoomMode == ScrollState.PageWidth ? width : Math.Min(width, height));
			}
			// Pages stack with PageMargin after each one. Two pages 1000 high give tops 0 and
			// 1010, and the scroll height becomes 2020 plus a final margin, 2030.
			pageTops = new float[count];
			float top = 0, maxWidth = 0;
			for (int i = 0; i < count; i++)
			{
				pageTops[i] = top;
				SizeF size = PageSize(i);
				top += size.Height + PageMargin;
				maxWidth = Math.Max(maxWidth, size.Width);
			}
			AutoScrollMinSize = new Size((int)maxWidth + 2 * PageMargin, (int)top + PageMargin);
			if (invalidate)
				Invalidate();
		}

		internal void UpdateContent()
		{
			if (reportViewPage != null)
				document = reportViewPage.ReportDocument;
			DataChanged(true);
			UpdateToolbar();
		}

		internal void RefreshContent()
		{
			DataChanged(true);
			UpdateToolbar();
		}

		internal void ReleaseResources()
		{
			history.Dispose();
			Dispose();
		}

		internal void ResizeOnTabs()
		{
			UpdateToolbar();
			Invalidate();
		}

		/// <summary>
		/// Scrolls to the text the last search selected.
		/// </summary>
		internal void ChangeSelectedNode()
		{
			// Reassigning the current page scrolls its top back into view and records it again in
			// the history.
			CurrentPageNumber = CurrentPageNumber;
		}

		internal void UpdateCursor()
		{
			Cursor = Cursors.Default;
		}

		internal void GoBack()
		{
			// Lowers the zoom by 0.25 down to the 0.1 floor through the Zoom setter, so the mode
			// becomes custom and the current page is kept.
			if (zoom > 0.1f)
				Zoom = Math.Max(0.1f, zoom - 0.25f);
		}

		internal void GoForward()
		{
			// Raises the zoom by 0.25 up to 8, the highest value the setter accepts.
			if (zoom < 8f)
				Zoom = Math.Min(8f, zoom + 0.25f);
		}

		internal void NextPage()
		{
			CurrentPageNumber = CurrentPageNumber + 1;
		}

		internal void PreviousPage()
		{
			CurrentPageNumber = CurrentPageNumber - 1;
		}

		private void UpdateToolbar()
		{
			// Print is enabled through the completed flag, which is true once the viewer is no
			// longer in progress. Passing the continuous mode keeps the toolbar's zoom buttons
			// disabled.
			if (reportViewPage != null && reportViewPage.Toolbar != null)
				reportViewPage.Toolbar.UpdateForPageChange(CurrentPageNumber, PageCount, history.Position, history.Count, zoom, zoomMode, !reportViewPage.InProgress, ViewerMode.Continuous);
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			UpdateToolbar();
			Invalidate();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			UpdateToolbar();
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Only the fit modes depend on the client size; a custom zoom keeps its layout.
			if (zoomMode != ScrollState.Custom)
				DataChanged(true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Color workspace = reportViewPage != null ? reportViewPage.WorkspaceColor : SystemColors.AppWorkspace;
			Color back = reportViewPage != null ? reportViewPage.PageBackColor : Color.White;
			e.Graphics.Clear(workspace);
			using (Brush brush = new SolidBrush(back))
			{
				// Both bounds are checked because the document's page count can differ from the
				// layout made by the last DataChanged.
				for (int i = 0; i < pageTops.Length && i < PageCount; i++)
				{
					SizeF size = PageSize(i);
					// Pages are centered but kept at least PageMargin from the left edge, and
					// shifted by the negative scroll position into client coordinates. Pages lying
					// wholly above or below the client area are skipped.
					RectangleF rect = new RectangleF(Math.Max(PageMargin, (ClientSize.Width - size.Width) / 2) + AutoScrollPosition.X, pageTops[i] + PageMargin + AutoScrollPosition.Y, size.Width, size.Height);
					if (rect.Bottom < 0 || rect.Top > ClientSize.Height)
						continue;
					e.Graphics.FillRectangle(brush, rect);
					e.Graphics.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);
					// The page draws itself into the rectangle converted back to document units,
					// with the zoom as both scale factors.
					document.Pages[i].Draw(e.Graphics, new RectangleF(UnitConverter.UnscaleX(rect.X), UnitConverter.UnscaleY(rect.Y), UnitConverter.UnscaleX(rect.Width), UnitConverter.UnscaleY(rect.Height)), zoom, zoom);
				}
			}
		}
	}
}

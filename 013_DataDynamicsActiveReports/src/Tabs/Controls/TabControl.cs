/*
 * A tab strip control that keeps its pages in a TabPageCollection, hosts them docked in a body
 * panel and paints the tab headers itself. Adding or removing a page through the collection calls
 * back PageAdded or PageRemoved, which move the page in or out of the body panel and repair the
 * selection through the SelectedIndex setter. That setter is the one place that shows the selected
 * page, hides the rest and raises SelectionChanging and SelectionChanged. Layout reserves a
 * TabHeight strip at the top or bottom only while there is more than one page. Painting and mouse
 * hit testing both find each tab's rectangle by measuring titles from left to right.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Tabs.Controls
{
	internal enum Alignment { Top, Bottom }

	internal enum NewTabStatus { Hidden, Visible }

	/// <summary>
	/// The pages of a TabControl, in the order of their tabs.
	/// </summary>
	internal class TabPageCollection : CollectionBase
	{
		private TabControl owner;

		internal TabPageCollection(TabControl owner)
		{
			this.owner = owner;
		}

		public TabPage this[int index]
		{
			get { return (TabPage)List[index]; }
		}

		public int Add(TabPage page)
		{
			return List.Add(page);
		}

		/// <summary>
		/// Runs after List.Add has stored the page, so PageAdded already sees it counted in
		/// tabs.Count.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			owner.PageAdded((TabPage)value);
		}

		/// <summary>
		/// Runs after removal, so tabs.Count already leaves the page out when PageRemoved clamps
		/// the index.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			owner.PageRemoved((TabPage)value);
		}
	}

	/// <summary>
	/// A row of tabs over the selected page; the pages sit in a body panel below the tabs, and a
	/// close button at the end of the row raises ClosePressed. A tab shows its page's image from
	/// ImageList before its title.
	/// </summary>
	internal class TabControl : ScrollableControl
	{
		/// <summary>
		/// Pixel height of the tab row and the side of the square close button.
		/// </summary>
		private const int TabHeight = 20;
		private TabPageCollection tabs;
		private Panel body = new Panel();
		/// <summary>
		/// -1 means no page is selected; SelectedTab then returns null.
		/// </summary>
		private int selectedIndex = -1;
		private TabPage mouseOverTab;
		private bool scrollTabs;
		private Alignment alignment = Alignment.Top;
		private NewTabStatus newTab = NewTabStatus.Hidden;
		private ImageList imageList;
		private bool showTooltip = true;
		protected ToolTip toolTip = new ToolTip();

		public event EventHandler SelectionChanging;
		public event EventHandler SelectionChanged;
		public event EventHandler ClosePressed;

		public TabControl()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			tabs = new TabPageCollection(this);
			body.Dock = DockStyle.Fill;
			Controls.Add(body);
		}

		public TabPageCollection Tabs
		{
			get { return tabs; }
		}

		/// <summary>
		/// The pages, under the name the designer's dialogs use.
		/// </summary>
		public TabPageCollection TabPages
		{
			get { return tabs; }
		}

		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; Invalidate(); }
		}

		public bool ShowTooltip
		{
			get { return showTooltip; }
			set { showTooltip = value; }
		}

		public TabPage SelectedTab
		{
			get { return selectedIndex < 0 ? null : tabs[selectedIndex]; }
			set { SelectedIndex = ((IList)tabs).IndexOf(value); }
		}

		/// <summary>
		/// Lays the tabs and the selected page out again.
		/// </summary>
		public void Recalculate()
		{
			PerformLayout();
			Invalidate();
		}

		public bool ScrollTabs
		{
			get { return scrollTabs; }
			set { scrollTabs = value; }
		}

		public Alignment Alignment
		{
			get { return alignment; }
			set { alignment = value; PerformLayout(); }
		}

		public NewTabStatus NewTab
		{
			get { return newTab; }
			set { newTab = value; }
		}

		public TabPage MouseOverTab
		{
			get { return mouseOverTab; }
			set { mouseOverTab = value; Invalidate(); }
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				// A repeat of the current index and any out-of-range value are ignored; -1 is
				// allowed and hides every page.
				if (value == selectedIndex || value < -1 || value >= tabs.Count)
					return;
				// Raised before the index changes, so handlers still see the old SelectedTab.
				if (SelectionChanging != null)
					SelectionChanging(this, EventArgs.Empty);
				selectedIndex = value;
				for (int i = 0; i < tabs.Count; i++)
					tabs[i].Visible = tabs[i].Selected = i == selectedIndex;
				OnTabIndexChanged(EventArgs.Empty);
				if (SelectionChanged != null)
					SelectionChanged(this, EventArgs.Empty);
				Invalidate();
			}
		}

		/// <summary>
		/// The tab row shows only when there is more than one page.
		/// </summary>
		private bool ShowTabs
		{
			get { return tabs.Count > 1; }
		}

		internal void PageAdded(TabPage page)
		{
			page.Dock = DockStyle.Fill;
			// Hidden until selected; the first page added selects index 0 through the setter,
			// which shows it and raises the events.
			page.Visible = false;
			body.Controls.Add(page);
			if (selectedIndex == -1)
				SelectedIndex = 0;
			PerformLayout();
			Invalidate();
		}

		internal void PageRemoved(TabPage page)
		{
			body.Controls.Remove(page);
			// Keeps the same index where possible, clamped to the new last page: with 3 pages,
			// index 2 selected and one removed, index becomes 1; removing the only page gives -1.
			int index = Math.Min(selectedIndex, tabs.Count - 1);
			// Resetting to -1 first stops the setter from treating the unchanged index as no
			// change, which would leave the page now at that index hidden.
			selectedIndex = -1;
			SelectedIndex = index;
			PerformLayout();
			Invalidate();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// Space for the tab row only when ShowTabs; with one page the body fills the whole
			// client area.
			int top = ShowTabs && alignment == Alignment.Top ? TabHeight : 0;
			int bottom = ShowTabs && alignment == Alignment.Bottom ? TabHeight : 0;
			body.SetBounds(0, top, ClientSize.Width, Math.Max(0, ClientSize.Height - top - bottom));
		}

		private Rectangle TabBounds(int index, Graphics g)
		{
			int x = 0;
			int y = alignment == Alignment.Top ? 0 : ClientSize.Height - TabHeight;
			// Each tab is as wide as its title plus 12 px padding plus ImageWidth, and x sums the
			// earlier widths: titles 40 and 60 px wide with no images put tab 1 at x=52, 72 px
			// wide.
			for (int i = 0; i <= index; i++)
			{
				int width = TextRenderer.MeasureText(g, tabs[i].Title, Font).Width + 12 + ImageWidth(i);
				if (i == index)
					return new Rectangle(x, y, width, TabHeight);
				x += width;
			}
			// Reached only for a negative index, where the loop does not run.
			return Rectangle.Empty;
		}

		private int ImageWidth(int index)
		{
			// Image width plus a 4 px gap, but only when an ImageList is set and the page's
			// ImageIndex is within it; otherwise 0 and the tab shows only its title.
			return (imageList != null && tabs[index].ImageIndex >= 0 && tabs[index].ImageIndex < imageList.Images.Count) ? imageList.ImageSize.Width + 4 : 0;
		}

		private Rectangle CloseBounds
		{
			get { return new Rectangle(ClientSize.Width - TabHeight, alignment == Alignment.Top ? 0 : ClientSize.Height - TabHeight, TabHeight, TabHeight); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			// With one page or none, neither tabs nor the close button are drawn.
			if (!ShowTabs)
				return;
			for (int i = 0; i < tabs.Count; i++)
			{
				Rectangle rect = TabBounds(i, e.Graphics);
				if (i == selectedIndex)
					e.Graphics.FillRectangle(SystemBrushes.Window, rect);
				ControlPaint.DrawBorder(e.Graphics, rect, SystemColors.ControlDark, ButtonBorderStyle.Solid);
				if (ImageWidth(i) > 0)
				{
					imageList.Draw(e.Graphics, rect.Left + 4, rect.Top + (rect.Height - imageList.ImageSize.Height) / 2, tabs[i].ImageIndex);
					// The title's rectangle shrinks by the image width so the title centers in the
					// space right of the image.
					rect.X += ImageWidth(i);
					rect.Width -= ImageWidth(i);
				}
				TextRenderer.DrawText(e.Graphics, tabs[i].Title, Font, rect, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
			Rectangle close = CloseBounds;
			// The cross is inset 5 px on each side of the close square.
			close.Inflate(-5, -5);
			e.Graphics.DrawLine(SystemPens.ControlText, close.Left, close.Top, close.Right, close.Bottom);
			e.Graphics.DrawLine(SystemPens.ControlText, close.Left, close.Bottom, close.Right, close.Top);
		}

		private int TabFromPoint(Point pt)
		{
			// Measures with a real Graphics, as OnPaint does, so hit areas match the drawn tabs.
			using (Graphics g = CreateGraphics())
			{
				for (int i = 0; i < tabs.Count; i++)
				{
					if (TabBounds(i, g).Contains(pt))
						return i;
				}
			}
			return -1;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int index = TabFromPoint(e.Location);
			TabPage page = index < 0 ? null : tabs[index];
			// Only a change of hovered tab invalidates and resets the tooltip; a null tooltip text
			// removes it.
			if (page != mouseOverTab)
			{
				MouseOverTab = page;
				toolTip.SetToolTip(this, page == null || !showTooltip ? null : page.Title);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Clicks are ignored while the tab row is hidden, since the close square is not drawn
			// then.
			if (!ShowTabs || e.Button != MouseButtons.Left)
				return;
			// The close square is tested before the tabs, so it wins where they overlap.
			if (CloseBounds.Contains(e.Location))
			{
				if (ClosePressed != null)
					ClosePressed(this, EventArgs.Empty);
				return;
			}
			int index = TabFromPoint(e.Location);
			if (index >= 0)
				SelectedIndex = index;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && toolTip != null)
			{
				toolTip.Dispose();
				// Cleared so a second Dispose skips it.
				toolTip = null;
			}
			base.Dispose(disposing);
		}
	}
}

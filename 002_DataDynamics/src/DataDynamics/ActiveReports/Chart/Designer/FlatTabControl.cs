/*
 * Draws a tab control in a flat style by painting the tab strip itself over the area outside the
 * page display rectangle. Five colour properties supply the brushes and pens. Each colour setter
 * invalidates the control, and so does a selection change. OnPaint calls PaintTabStrip, which
 * fills the background, outlines the page, and paints the unselected tabs. It then paints the
 * selected tab last and draws over the border line under it. PaintTabStrip stores the display
 * rectangle's top in a field that PaintTab reads as the text height, so PaintTab depends on
 * running inside PaintTabStrip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal partial class FlatTabControl : TabControl
	{
		#region Fields
		private Color m_selectedNormalColor = ChartColors.ScrollbarNormal2;
		private Color m_selectedTopColor = ChartColors.Selected1;
		private Color m_selectedBottomColor = Color.AliceBlue;
		private Color m_normalTopColor = ChartColors.ScrollbarNormal1;
		private Color m_foreColor = Color.Black;
		/// <summary>
		/// Set by PaintTabStrip before any tab is painted; PaintTab uses it as the height of each
		/// tab's text box.
		/// </summary>
		private int top = 0;
		#endregion

		#region Constructor

		public FlatTabControl()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}
		#endregion
  
		#region non-browsed properties

		/// <summary>
		/// Hidden from the property grid and from serialization; the setter ignores the value given
		/// and only forces Buttons appearance.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TabAppearance TabStyle
		{
			get 
			{
				return base.Appearance;
			}
			set 
			{
				if (base.Appearance != TabAppearance.Buttons)
				{
					base.Appearance = TabAppearance.Buttons;
				}
			}
		}
		#endregion

		#region Color Properties
		/// <summary>
		/// Fill colour for every tab except the selected one.
		/// </summary>
		public Color UnselectedTabColor
		{
			get
			{
				return m_selectedNormalColor;
			}
			set
			{
				m_selectedNormalColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Colour of the pen that outlines the page border and every tab.
		/// </summary>
		public Color BorderColor
		{
			get
			{
				return m_selectedTopColor;
			}
			set
			{
				m_selectedTopColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Used for the whole strip background, for the selected tab's fill, and for the lines that
		/// cover the border under the selected tab.
		/// </summary>
		public Color SelectedTabColor
		{
			get
			{
				return m_selectedBottomColor;
			}
			set
			{
				m_selectedBottomColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Passed as the inner highlight pen when the unselected tabs are painted.
		/// </summary>
		public Color HighlightColor
		{
			get
			{
				return m_normalTopColor;
			}
			set
			{
				m_normalTopColor = value;
				this.Invalidate();
			}
		}

		public Color TextColor
		{
			get
			{
				return m_foreColor;
			}
			set
			{
				m_foreColor = value;
				this.Invalidate();
			}
		}
		#endregion
		#region overridden protected methods
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);

			// Repaints so that the selected styling moves to the newly selected tab.
			this.Invalidate();
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Any exception raised while drawing the strip is swallowed here, so OnPaint returns
			// normally.
			try
			{
				PaintTabStrip(e.Graphics);
			}
			catch
			{
			}
		}
		#endregion
		internal void PaintTabStrip(System.Drawing.Graphics g)
		{
			top = this.DisplayRectangle.Top;

			// The clip excludes the page display rectangle, so only the strip and the border
			// margin around the page are painted over.
			Region clip = new Region(new Rectangle(Point.Empty, Size));
			clip.Exclude(this.DisplayRectangle);
			g.Clip = clip;

			Rectangle rect = new Rectangle(Point.Empty, Size);

			Brush backBrush = new SolidBrush(m_selectedBottomColor);
			try
			{
				g.FillRectangle(backBrush, rect);
			}
			finally
			{
				if (backBrush != null) backBrush.Dispose();
			}

			Pen blackPen = new Pen(m_selectedTopColor);
			try
			{
				Pen whitePen = new Pen(m_selectedBottomColor);
				try
				{
					Pen grayPen = new Pen(m_normalTopColor);
					try
					{
						// Starts 2 px in from the left and 2 px above the page area; e.g. Size
						// 200x150 with DisplayRectangle.Top 24 gives (2, 22, 195, 125).
						Rectangle borderRect = new Rectangle(
							2, DisplayRectangle.Top - 2, 
							rect.Width - 5,
							rect.Height - DisplayRectangle.Top - 1);

						g.DrawRectangle(blackPen, borderRect);

						Brush textBrush = new SolidBrush(m_foreColor);
						try
						{
							//draw normal state tabs
							for (int i = TabCount; i-- > 0; )
							{
								if (i != this.SelectedIndex)
								{
									PaintTab(g, i, Font, textBrush, blackPen, grayPen);
								}
							}

							// Moves one pixel inside the border and draws a line in the background
							// colour along its inner top edge.
							borderRect.Inflate(-1,-1);
							g.DrawLine(whitePen, borderRect.X, borderRect.Y, borderRect.Width,borderRect.Y);
							//draw the selected tab
							if (this.SelectedIndex >= 0)
							{
								PaintTab(g, this.SelectedIndex, Font, textBrush, blackPen, whitePen);
								Point[] pts = GetTabPageRect(this.SelectedIndex);
								// Covers the border beneath the selected tab, 2 px above its first
								// point, so the tab joins the page area.
								g.DrawLine(whitePen, pts[0].X+1, pts[0].Y-2, pts[3].X-3, pts[0].Y-2);
							}
						}
						finally
						{
							if (textBrush != null) textBrush.Dispose();
						}
					}
					finally
					{
						if (grayPen != null) grayPen.Dispose();
					}
				}
				finally
				{
					if (whitePen != null) whitePen.Dispose();
				}
			}
			finally
			{
				if (blackPen != null) blackPen.Dispose();
			}
		}

		/// <summary>Draws a tab page.</summary>
		protected void PaintTab(
			System.Drawing.Graphics g,
			int index,
			Font font, 
			Brush textBrush, 
			Pen blackPen,
			Pen whitePen)
		{
			TabPage pg = TabPages[index];
			// The first two points move 2 px right only for the fill and are restored afterwards.
			// The outline then uses the first and fourth points raised by 2 px, with the fourth
			// also moved 2 px left.
			Point[] pts = GetTabPageRect(index);
			pts[0].X +=2;
			pts[1].X +=2;
			using (Brush backBrush = new SolidBrush(
					   (index == SelectedIndex) ?
					   m_selectedBottomColor : m_selectedNormalColor))
			{
				g.FillPolygon(backBrush, pts);
			}
			pts[0].X -=2;
			pts[1].X -=2;
			pts[0].Y -=2;
			pts[3].Y -=2;
			pts[3].X -=2;

			// The highlight line runs one pixel below, and for its first two points one pixel
			// right of, the outline drawn next.
			g.DrawLines(whitePen, 
				new Point[] {
								new Point(pts[0].X + 1, pts[0].Y+ 1), 
								new Point(pts[1].X + 1, pts[1].Y+ 1),
								new Point(pts[2].X , pts[2].Y+ 1),
								new Point(pts[3].X , pts[3].Y+ 1) });
			g.DrawPolygon(blackPen, pts);

			Rectangle tabRect = GetTabRect(index);
			// A quarter of the tab height is taken off twice. E.g. height 20 and width 80 give -5,
			// and the text box becomes X+9, 1, 79 wide and top high.
			int pixelsExtend = -tabRect.Height / 4;
			tabRect = new Rectangle(9 + tabRect.X, 1, 
				pixelsExtend + tabRect.Width + pixelsExtend + 9, top);
			// draw the text
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			// The text is greyed when either the control or that page is disabled.
			if (Enabled && TabPages[index].Enabled)
			{
				g.DrawString(pg.Text, font, textBrush, tabRect, format);
			}
			else
			{
				ControlPaint.DrawStringDisabled(g, pg.Text, font, 
					m_foreColor, tabRect, format);
			}
		}
	}
}

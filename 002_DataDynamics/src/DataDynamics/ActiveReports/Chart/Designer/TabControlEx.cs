/*
 * A tab control that paints its own flat tab strip in configurable colours, double-buffered.
 * OnPaint calls DoPaint, which clips drawing to the area outside the page display rectangle, fills
 * it and outlines the page area. DoPaint then draws tabs through DrawTab: unselected ones first,
 * and the selected one last so it lies on top and blends into the page. Each colour setter and
 * each selection change invalidates the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal partial class TabControlEx : TabControl
	{
		#region Fields

		private Color m_whiteTabColor = DesignerColors.WhiteTab;
		private Color m_tabsLineColor = DesignerColors.TabsLine;
		private Color m_fillTabColor = Color.AliceBlue;
		private Color m_whitePenColor = DesignerColors.WhitePen;
		private Color m_textColor = Color.Black;
		/// <summary>
		/// Set from DisplayRectangle.Top at the start of each DoPaint and used by DrawTab as the
		/// height of the text rectangle, so DrawTab relies on DoPaint running first.
		/// </summary>
		private int m_ptRowHeight = 0;

		#endregion

		#region Properties

		public Color WhiteTabColor
		{
			get { return m_whiteTabColor; }
			set 
			{
				m_whiteTabColor = value;
				Invalidate();
			}
		}

		public Color TabsLineColor		
		{
			get { return m_tabsLineColor; }
			set
			{
				m_tabsLineColor = value;
				Invalidate();
			}
		}
	
		public Color FillTabColor
		{
			get { return m_fillTabColor; }
			set
			{
				m_fillTabColor = value;
				Invalidate();
			}
		}

		public Color WhitePenColor
		{
			get { return m_whitePenColor; }
			set 
			{
				m_whitePenColor = value;
				Invalidate();
			}
		}
	
		public Color TextColor
		{
			get { return m_textColor; }
			set
			{
				m_textColor = value;
				Invalidate();
			}
		}

		#endregion

		#region Constructor

		public TabControlEx()
			: base()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
		}

		#endregion

		#region Events

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged (e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			// Exceptions raised while painting are discarded, so a failed frame does not surface
			// from the paint handler.
			try
			{
				DoPaint(e.Graphics);
			}
			catch
			{
			}
		}

		#endregion

		#region Paint

		internal void DoPaint(System.Drawing.Graphics g)
		{
			m_ptRowHeight = DisplayRectangle.Top;

			// The clip region is the whole control minus DisplayRectangle, so the fill below
			// leaves the tab page content untouched.
			Region topRegion = new Region(new Rectangle(Point.Empty, Size));
			topRegion.Exclude(DisplayRectangle);
			g.Clip = topRegion;

			Rectangle rect = new Rectangle( Point.Empty, Size );
			using( Brush brush = new SolidBrush(m_fillTabColor) )
				g.FillRectangle( brush, rect );

			using ( Pen redPen = new Pen( m_tabsLineColor ) )
			using ( Pen fillPen = new Pen( m_fillTabColor ) )
			using ( Pen whitePen = new Pen( m_whitePenColor ) )
			{
				Rectangle tabArea = new Rectangle( 2, DisplayRectangle.Top-2, rect.Width-5, rect.Height-DisplayRectangle.Top - 1 );
				g.DrawRectangle( redPen, tabArea );
		
				Brush textBrush = new SolidBrush( this.m_textColor );

				// Draw first non-selected tabs
				for( int index=TabCount; index-->0; ) 
				{
					// The loop runs from the last tab down to index 0, so lower-index tabs are
					// painted later.
					if( index != SelectedIndex )
						DrawTab(g, index, Font, textBrush, redPen, whitePen);
				}

				// The inner top edge of the outline is repainted in the fill colour. The selected
				// tab is then drawn with fillPen as its highlight pen, so its edges blend into the
				// page area.
				tabArea.Inflate( -1, -1 );
				g.DrawLine( fillPen, tabArea.X, tabArea.Y, tabArea.Width, tabArea.Y );
				DrawTab(g, SelectedIndex, Font, textBrush, redPen, fillPen);
											
				//draw line over selected tab
				Point[] point=GetTabPoints(SelectedIndex);
				g.DrawLine(fillPen,point[0].X +1,point[0].Y-2,point[3].X-3,point[0].Y-2);
				
				textBrush.Dispose();
			}
		}

		protected void DrawTab(System.Drawing.Graphics g, int index, Font font, Brush textBrush, 
			Pen blackPen, Pen whitePen) 
		{
			TabPage tabPage = this.TabPages[index];
			Point[] pt = GetTabPoints( index );

			// Fill tab
			pt[0].X += 2; 
			pt[1].X += 2;
			g.FillPolygon( new SolidBrush( index == SelectedIndex ? 
				m_fillTabColor : m_whiteTabColor ), pt );
			pt[0].X -= 2; 
			pt[1].X -= 2;

			// Points 0 and 3 are raised 2 pixels and point 3 is moved 2 left before the highlight
			// and outline are drawn. The highlight sits one pixel below the outline, and its first
			// two points also sit one pixel to the right.
			pt[0].Y -= 2; 
			pt[3].Y -= 2; pt[3].X -= 2;
			g.DrawLines( whitePen, new Point[] { 
				new Point(pt[0].X + 1, pt[0].Y + 1), 
				new Point(pt[1].X + 1, pt[1].Y + 1),
				new Point(pt[2].X, pt[2].Y + 1), 
				new Point(pt[3].X, pt[3].Y + 1) } );
			g.DrawPolygon( blackPen, pt );

			Rectangle rect = GetTabRect( index );
			// The text rectangle starts 9 pixels into the tab and loses a quarter of the tab
			// height on each side, then gains 9 in width. For example, a tab at X=2 that is 80
			// wide and 20 high gives dy=-5 and a rectangle at X=11, 79 wide, starting at y=1 and
			// as tall as DisplayRectangle.Top.
			int dy = -rect.Height / 4;
			rect = new Rectangle( 9 + rect.X, 1, dy + rect.Width + dy + 9, m_ptRowHeight); 

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Center;
			// Text is drawn disabled when either the control or that page is disabled.
			if( Enabled && TabPages[index].Enabled )
				g.DrawString( tabPage.Text, font, textBrush, rect, sf );
			else
				ControlPaint.DrawStringDisabled( g, tabPage.Text, font, m_textColor, rect, sf );
		}

		#endregion
	}
}

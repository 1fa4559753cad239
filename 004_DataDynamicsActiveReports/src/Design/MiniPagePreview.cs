/*
 * Paints a scaled thumbnail of a page layout: a white sheet with a drop shadow, an optional gutter
 * band, placeholder text lines inside the margins, and crop marks at the margin corners. Page
 * size, gutter and margins are in inches. They are converted to pixels with the graphics DPI times
 * a scale factor that fits the paper into the client area. OnPaint draws one centered page, or
 * with FacingPages two pages side by side, calling DrawPage for each. DrawPage uses
 * DrawPageCorners, which clips each mark through DrawPageCorner. Each setter that changes a value
 * invalidates the control so it repaints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Design
{
	internal class MiniPagePreview : System.Windows.Forms.Control
	{
		protected enum PageGutter
		{
			gutterLeft,
			gutterRight		
		};
		/// <summary>
		/// Arm length in pixels of each crop mark; a full bar spans 4*2+1 = 9 pixels.
		/// </summary>
		private const int m_nCornerLen = 4;
		/// <summary>
		/// Extra pixel gap added after each block of four placeholder lines.
		/// </summary>
		private const int m_nLineHeight = 3;
		// rectangle in inches
		private float m_fltPageWidth, m_fltPageHeight, m_fltGutter;
		private bool m_bLandscape = false;
		private bool m_bMultiPage = false;
        private Margins _margins;
		
		public MiniPagePreview()
		{
			// Double buffering with all painting in WM_PAINT avoids flicker. ResizeRedraw repaints
			// the whole thumbnail when the control is resized.
			SetStyle(	ControlStyles.AllPaintingInWmPaint 
				| ControlStyles.DoubleBuffer
			    | ControlStyles.ResizeRedraw
			    | ControlStyles.UserPaint, true);	
		}

		#region PageWidth
		/// <summary>
		/// Get/Set the horizontal size of the page
		/// </summary>
		public float PageWidth
		{ 
			get { return m_fltPageWidth; }
			set
			{
				if (m_fltPageWidth != value)
				{
					// Only negative widths are rejected. A zero width is stored, and OnPaint then
					// paints only the background.
					if (value < 0) throw new System.ApplicationException ("Page width must be greater than zero.");
					m_fltPageWidth = value;
					Invalidate();
				}
			}
		}
		#endregion
		#region PageHeight
		/// <summary>
		/// Get/Set the vertical size of the page
		/// </summary>
		public float PageHeight
		{ 
			get { return m_fltPageHeight; }
			set
			{
				if (m_fltPageHeight != value)
				{
					if (value < 0) throw new System.ApplicationException ("Page height must be greater than zero.");
					m_fltPageHeight = value;
					Invalidate();
				}
			}
		}
		#endregion
		#region Gutter
		/// <summary>
		/// Get/Set the gutter size of the page
		/// </summary>
		public float Gutter
		{ 
			get { return m_fltGutter; }
			set
			{
				if (m_fltGutter != value)
				{
					if (value < 0) 
						throw new System.ApplicationException ("Gutter must be greater than zero.");
					// The check uses the current width and margins, so Gutter should be set after
					// PageWidth. While the width is still 0, any positive gutter throws. With the
					// default 1-inch margins and a width of 8.5, anything above 6.5 throws.
					if (value > (m_fltPageWidth-Margins.Left-Margins.Right)) 
						throw new System.ApplicationException ("Gutter must be less than paper width minus the left and right margins.");
					m_fltGutter = value;
					Invalidate();
				}
			}
		}
		#endregion
		#region Landscape
		/// <summary>
		/// Get/Set the landscape property of the page
		/// </summary>
		public bool Landscape
		{ 
			get { return m_bLandscape; }
			set
			{
				if (m_bLandscape != value)
				{
					m_bLandscape = value;
					Invalidate();
				}
			}
		}
		#endregion
		#region FacingPages
		/// <summary>
		/// Get/Set the multiple page layout
		/// </summary>
		public bool FacingPages
		{ 
			get { return m_bMultiPage; }
			set
			{
				if (m_bMultiPage != value)
				{
					m_bMultiPage = value;
					Invalidate();
				}
			}
		}
		#endregion
		#region Margin
		/// <summary>
		/// Get/Set the Margin
		/// </summary>
		public Margins Margins
		{ 
			get 
			{
                // Margins are created lazily at 1 inch on every side. A null assigned through the
                // setter is replaced on the next read, so the getter never returns null.
                if (_margins == null)
                    _margins = new Margins(1f, 1f, 1f, 1f);
                return _margins;
            }
			set
			{
				_margins = value;
				Invalidate();
			}
		}
		#endregion

		/// <summary>
		/// Adjusts rc in place against rcBounds. A start before the bounds is moved to the bounds
		/// edge with its size unchanged, and a far edge past the bounds is trimmed. For example, rc
		/// at X=6 with width 9 on a page starting at X=12 becomes X=12 with width 9.
		/// </summary>
		protected void DrawPageCorner(ref RectangleF rc, RectangleF rcBounds)
		{
			if (rc.X < rcBounds.X) rc.X = rcBounds.X;
			if (rc.Right > rcBounds.Right) rc.Width = rcBounds.Right - rc.X;
			if (rc.Y < rcBounds.Y) rc.Y = rcBounds.Y;
			if (rc.Bottom > rcBounds.Bottom) rc.Height = rcBounds.Bottom - rc.Y;
		}

		/// <summary>
		/// Draws a plus-shaped crop mark centered on (left, top): a horizontal bar 9 pixels wide
		/// and 1 pixel tall, then a vertical bar 1 pixel wide and 9 pixels tall, each kept within
		/// rcPage.
		/// </summary>
		protected void DrawPageCorners(Graphics graphics, RectangleF rcPage, float left, float top, Brush brush)
		{
			RectangleF rc = RectangleF.Empty;
			rc.X = left - m_nCornerLen;
			rc.Y = top;
			rc.Width = m_nCornerLen * 2 + 1;
			rc.Height = 1;			
			DrawPageCorner(ref rc, rcPage);
			graphics.FillRectangle(brush, rc);
			rc.X = left;
			rc.Y = top - m_nCornerLen;
			rc.Width = 1;
			rc.Height = m_nCornerLen * 2 + 1;
			DrawPageCorner(ref rc, rcPage);
			graphics.FillRectangle(brush, rc);
		}

		/// <summary>
		/// rcPage is already scaled and in pixels. scaleFactor is applied again to convert the
		/// gutter and margins from inches, so they match the page's scale.
		/// </summary>
		protected void DrawPage(Graphics graphics, RectangleF rcPage, float scaleFactor, PageGutter direction)
		{
			// Exceptions raised while drawing are caught and discarded, so the page may be left
			// partly drawn.
			try
			{
				graphics.FillRectangle(Brushes.White, rcPage);
				graphics.DrawRectangle(SystemPens.ControlDark, 
					rcPage.X, rcPage.Y, rcPage.Width, rcPage.Height);
				RectangleF rcTemp = rcPage;
				// A 2-pixel dark strip along the right edge and another along the bottom give the
				// sheet a shadow. The bottom strip is widened by 2 so the two strips meet at the
				// corner.
				rcTemp.X = rcTemp.Right ;
				rcTemp.Width = 2;
				graphics.FillRectangle(SystemBrushes.ControlDarkDark, 
					rcTemp);
				rcTemp = rcPage;
				rcTemp.Y = rcTemp.Bottom ;
				rcTemp.Width += 2;
				rcTemp.Height = 2;
				graphics.FillRectangle(SystemBrushes.ControlDarkDark, 
					rcTemp);
				RectangleF rc = rcPage;
				RectangleF rcGutter = RectangleF.Empty;
				if (m_fltGutter > 0)
				{
					// For example, a 0.5-inch gutter at 96 DPI and a scale of 0.1 gives 4.8
					// pixels. A left gutter pushes the text area right, while a right gutter only
					// narrows it.
					float gutter = m_fltGutter * graphics.DpiX * scaleFactor;
					rcGutter = rcPage;
					switch (direction)
					{
						case PageGutter.gutterLeft:
							rcGutter.Width = gutter;
							rc.X += gutter;
							rc.Width -=  gutter;
							break;

						case PageGutter.gutterRight:
							rcGutter.X = rcGutter.Right - gutter;
							rcGutter.Width = gutter;
							rc.Width -= gutter;
							break;
					}
					graphics.FillRectangle(SystemBrushes.ControlDark, rcGutter);
				}

				// Margins use DpiX horizontally and DpiY vertically. They are cut from the area
				// left after the gutter, so the gutter lies outside the side margins.
				float x = Margins.Left * graphics.DpiX * scaleFactor;
				float y = Margins.Top * graphics.DpiY * scaleFactor;
				rc.X += x;
				rc.Y += y;
				rc.Width -= (Margins.Right * graphics.DpiX * scaleFactor) + x;
				rc.Height -= (Margins.Bottom * graphics.DpiY * scaleFactor) + y;	
				// When the gutter and margins use up the page width, no lines or crop marks are
				// drawn.
				if (rc.Right > rc.Left)
				{
					int nLineStop = (int)(rc.Height/(4*4+m_nLineHeight));
					int nPrev = (int)rc.Top;
					for (int lineCnt=0;lineCnt<nLineStop;lineCnt++)
					{
						// The first line is indented by m_nCornerLen like the start of a
						// paragraph. The next two span the full width. The last is at most 20
						// pixels or a third of the width, like the end of a paragraph.
						RectangleF rcText = rc;
						rcText.Y = nPrev+2;
						rcText.Height = 1;
						rcText.X += m_nCornerLen;
						rcText.Width -= m_nCornerLen;
						graphics.FillRectangle(Brushes.Black, rcText);
						nPrev += 4;
						rcText.Y += 4;
						rcText.X = rc.X;
						rcText.Width += m_nCornerLen;
						graphics.FillRectangle(Brushes.Black, rcText);
						nPrev += 4;
						rcText.Y += 4;
						graphics.FillRectangle(Brushes.Black, rcText);
						nPrev += 4;
						rcText.Y += 4;
						rcText.Width = Math.Min(rc.Width/3f, 20);
						graphics.FillRectangle(Brushes.Black, rcText);
						nPrev += 4;
						nPrev += m_nLineHeight;
					}
					// Crop marks sit at the four corners of the margin area, not at the page
					// corners.
					DrawPageCorners(graphics, rcPage, rc.Left, rc.Top, SystemBrushes.ControlDark);
					DrawPageCorners(graphics, rcPage, rc.Right, rc.Top, SystemBrushes.ControlDark);
					DrawPageCorners(graphics, rcPage, rc.Left, rc.Bottom, SystemBrushes.ControlDark);
					DrawPageCorners(graphics, rcPage, rc.Right, rc.Bottom, SystemBrushes.ControlDark);
				}
			}
			catch (Exception){}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			try
			{
				base.OnPaint(pe);
				// The background is filled before the early return, so a control with nothing to
				// draw is still cleared.
				pe.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
				// Returning here also avoids dividing by a zero paper size in the scale
				// calculations below.
				if (ClientRectangle.Height == 0 || ClientRectangle.Width == 0 || m_fltPageWidth == 0 || m_fltPageHeight == 0) return;
				
				SizeF szPaper;
				// Landscape swaps width and height before scaling.
				if (m_bLandscape)
				{
					szPaper = new SizeF(m_fltPageHeight * pe.Graphics.DpiX, 
										m_fltPageWidth * pe.Graphics.DpiY);
				}
				else
				{
					szPaper = new SizeF(m_fltPageWidth * pe.Graphics.DpiX,
										m_fltPageHeight * pe.Graphics.DpiY);
				}

				RectangleF rcClient = ClientRectangle; 
				// The 2-pixel inset leaves room for the shadow strips DrawPage adds past the right
				// and bottom edges.
				rcClient.Inflate(-2,-2);
				float scaleFactor;

				if (m_bMultiPage)
				{
					RectangleF rcLeftOrTop = rcClient;
					RectangleF rcPageBounds = RectangleF.Empty;
					// Each facing page gets half the width minus 4 pixels, leaving an 8-pixel gap,
					// and the smaller ratio fits the paper in its half. For example, a 200x100
					// area with 8.5x11-inch paper at 96 DPI (816x1056) gives halves 96 wide and
					// scale min(100/1056, 96/816) ≈ 0.095, so each page is about 77x100.
					rcLeftOrTop.Width = (rcClient.Width)/2 - 4;
					if ((rcLeftOrTop.Height/szPaper.Height) < (rcLeftOrTop.Width/szPaper.Width))
					{
						scaleFactor = (rcLeftOrTop.Height/szPaper.Height);
					}
					else
					{
						scaleFactor = (rcLeftOrTop.Width/szPaper.Width);
					}
					float x = szPaper.Width * scaleFactor;
					float y = szPaper.Height * scaleFactor;
					rcPageBounds.X = (rcLeftOrTop.Width - x)/2;
					rcPageBounds.Width = x;
					rcPageBounds.Y = (rcLeftOrTop.Height - y)/2;
					rcPageBounds.Height = y;
					
					// The left page puts its gutter on its right edge and the right page on its
					// left edge, so both gutters face the middle.
					DrawPage(pe.Graphics, rcPageBounds, scaleFactor, PageGutter.gutterRight);
		
					RectangleF rcRightOrBottom = rcClient;
					rcRightOrBottom.X = rcClient.X + (rcClient.Width)/2 + 4;
					rcRightOrBottom.Width = (rcClient.Width)/2 - 4;
					if ((rcRightOrBottom.Height/szPaper.Height) < (rcRightOrBottom.Width/szPaper.Width))
					{
						scaleFactor = (rcRightOrBottom.Height/szPaper.Height);
					}
					else
					{
						scaleFactor = (rcRightOrBottom.Width/szPaper.Width);
					}
					x = szPaper.Width * scaleFactor;
					y = szPaper.Height * scaleFactor;
					// The right page is centered within its own half, offset by that half's X.
					rcPageBounds.X = rcRightOrBottom.X + (rcRightOrBottom.Width - x)/2;
					rcPageBounds.Width = x;
					rcPageBounds.Y = (rcRightOrBottom.Height - y)/2;
					rcPageBounds.Height = y;
					
					DrawPage(pe.Graphics, rcPageBounds, scaleFactor, PageGutter.gutterLeft);
				}
				else
				{
					// The smaller of the height and width ratios keeps the whole paper inside the
					// client area while preserving its proportions.
					if ((rcClient.Height/szPaper.Height) < (rcClient.Width/szPaper.Width))
					{
						scaleFactor = (rcClient.Height/szPaper.Height);
					}
					else
					{
						scaleFactor = (rcClient.Width/szPaper.Width);
					}

					float x = szPaper.Width * scaleFactor, y = szPaper.Height * scaleFactor;
					// Clamps the scaled size so neither side exceeds the client area, recomputing
					// the other side to keep proportions.
					if (x > rcClient.Width)
					{
						scaleFactor = (rcClient.Width/szPaper.Width);
						x = rcClient.Width;
						y = szPaper.Height * scaleFactor;
					}
					if (y > rcClient.Height)
					{
						scaleFactor = (rcClient.Height/szPaper.Height);
						y = rcClient.Height;
						x = szPaper.Width * scaleFactor;
					}
					RectangleF rcPageBounds = RectangleF.Empty;
					rcPageBounds.X = (rcClient.Width - x)/2;
					rcPageBounds.Width = x;
					rcPageBounds.Y = (rcClient.Height - y)/2;
					rcPageBounds.Height = y;
					
					// A single page uses gutterLeft, so any gutter is drawn on its left edge.
					DrawPage(pe.Graphics, rcPageBounds, scaleFactor, PageGutter.gutterLeft);
				}
			}
			catch(Exception){}
		}
	}
}

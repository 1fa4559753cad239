/*
 * Draws a vertical ruler that stacks bands from top to bottom, and starts a
 * VerticalSelectionTracker when a band body is pressed. OnPaint and MouseIsOnSeparator share one
 * layout: LeadingOffset, then the TopSpan area, then for each band a separator strip BandIndex
 * pixels tall followed by a body the length of its Start or End, then the BottomSpan area and
 * TrailingOffset. Inch values become pixels through the DPI and Zoom held by the Ruler base, and
 * ScrollPosition moves everything up.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Toolbar;


namespace DataDynamics.ActiveReports.Viewer
{
	#region Derived Ruler

	internal class BandRuler : Ruler
	{
		#region Data Memeber

		/// <summary>
		/// An ordered list of bands; the position in this list is the band number that hit testing
		/// reports and that SelectedBandIndex is compared with.
		/// </summary>
		protected RulerBandInfoCollection m_bands = new RulerBandInfoCollection();

		/// <summary>
		/// m_margin1 and m_margin2 are converted to pixels and zoomed (TopSpan, BottomSpan);
		/// m_topMargin and m_bottonMargin are used directly as pixels (LeadingOffset,
		/// TrailingOffset).
		/// </summary>
		protected float m_margin1 = 0f;  
		protected float m_margin2 = 0f;  
		protected float m_topMargin = 0f;  
		protected float m_bottonMargin = 0f;  
		#endregion

		#region Constructor

		public BandRuler() : base()
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// Uses the same tick settings as the base MeasurementUnits, except that Pixels takes its
		/// label step from the vertical DPI. While Pixels is chosen, the base OnPaint still resets
		/// UnitsPerLabel to the horizontal DPI on every paint.
		/// </summary>
		public Units VerticalUnits
		{
			get
			{
				return CurrentUnits;
			}
			set
			{
				CurrentUnits = value;
				switch (CurrentUnits)
				{
					case Units.Centimeters:
						TicksPerUnit = 4;
						MajorTickInterval = 2;
						UnitsPerLabel = 1;
						break;
					case Units.Inches:
						TicksPerUnit = 8;
						MajorTickInterval = 4;
						UnitsPerLabel = 1;
						break;
					case Units.Document:
						TicksPerUnit = 8;
						MajorTickInterval = 4;
						UnitsPerLabel = 300;
						break;
					case Units.Pixels:
						TicksPerUnit = 8;
						MajorTickInterval = 4;
						UnitsPerLabel = (int)DotsPerInchY;
						break;
				}
				// repaint the control.
				Invalidate();
			}
		}

		/// <summary>
		/// Sums each band's unzoomed body pixels plus its separator height. For example, at 96 DPI,
		/// two bands with End 1 and 0.5 and BandIndex 4 give 96 + 4 + 48 + 4 = 152.
		/// </summary>
		private float GetTotalRealHeight()
		{
			float total = 0f;
			int count = m_bands.Count;
			if (count == 0)
				return DefaultBandSize;

			for (int i = 0; i < count; i ++)
			{
				RulerBandInfo info = m_bands[i];
				total += ToVerticalPixels(UsePreviewSize ? info.Start : info.End);
				total += info.BandIndex;
			}
			return total;
		}

        /// <summary>
        /// None of the four span and offset setters repaints; call Invalidate after changing them.
        /// </summary>
        public float TopSpan
		{
			get
			{
				return m_margin1;
			}
			set
			{
                m_margin1 = value;
			}
		}

        public float BottomSpan
		{
			get
			{
                return m_margin2;
			}
			set
			{
                m_margin2 = value;
			}
		}

        public float LeadingOffset
		{
			get
			{
				return m_topMargin;
			}
			set
			{
                m_topMargin = value;
			}
		}

        public float TrailingOffset
		{
			get
			{
				return m_bottonMargin;
			}
			set
			{
                m_bottonMargin = value;
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Hit-tests a client point against the band layout and returns the kind of region hit.
		/// top, bottom and band are written only on a hit, with top and bottom in unscrolled
		/// content pixels.
		/// </summary>
		private RulerHit MouseIsOnSeparator(Point pt, ref float top, ref float bottom, ref int band)
		{
			RulerHit nReturn = RulerHit.None;
			float pixelsWH = ToHorizontalPixels(this.m_margin1) * this.Zoom;
			float pixelsHT = ToVerticalPixels(this.DefaultBandSize) * this.Zoom;
			int nCount = this.m_bands.Count;

			// With no bands there is a single drag area of DefaultBandSize below the top span,
			// narrowed by 3 pixels on each side and reported as band 0.
			if (nCount < 1)
			{
				RectangleF client = base.ClientRectangle;
				client.Y += this.ContentOffset + this.m_topMargin + pixelsWH;
				client.Height = pixelsHT;
				client.Offset(0, - ScrollPosition);
				client.Inflate(-3, 0);
				if (client.Contains(pt.X, pt.Y))
				{
					client.Offset(0, ScrollPosition);
					nReturn = RulerHit.SetDraging;
					top = client.Top;
					bottom = client.Bottom;
					band = 0;
				}
			}
			else
			{
				// Example: LeadingOffset 0 and TopSpan 0.5 at 96 DPI and Zoom 1 start cur at 48. A
				// first band with BandIndex 4 and End 1 then has its separator at 48–52 and its
				// body at 52–148, and cur moves on to 148.
				float cur = this.m_topMargin + ToVerticalPixels(this.m_margin1) * this.Zoom;
				PointF ptc = new PointF(pt.X, pt.Y + ScrollPosition);
				float delta = 0;
				float delta2 = 0;
				for(int i = 0; i < nCount; i ++)
				{
					RulerBandInfo barRuler = this.m_bands[i];

					RectangleF rect0 = base.ClientRectangle;
					// Band rectangles here stay in content coordinates; the point is moved by the
					// scroll position instead, so the drag bounds come back unscrolled.
					rect0.Y = cur;				 
					rect0.Height = barRuler.BandIndex;

					delta = rect0.Bottom;

					if(rect0.Contains(ptc))
					{
						band = i;
						return RulerHit.Delete;
					}

					cur += barRuler.BandIndex;

					cur += ToVerticalPixels(this.UsePreviewSize ? barRuler.Start : barRuler.End) * this.Zoom;
					delta2 = cur;

					// The bottom DefaultBandCount + 2 pixels of a body are tested before the whole
					// body, so a press there reports Insert rather than a drag. The first band
					// whose region matches wins.
					rect0.Y = cur - (RulerBandInfo.DefaultBandCount + 2);
					rect0.Height = RulerBandInfo.DefaultBandCount + 2;
					if (rect0.Contains(ptc))
					{
						band = i;
						return RulerHit.Insert;
					}

					rect0.Y = delta;
					rect0.Height = delta2 - delta;
					if (rect0.Contains(ptc))
					{
						band = i;
						top = delta;
						bottom = delta2;
						return RulerHit.SetDraging;
					}
				}
			}
			return nReturn;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			
			Point pt = new Point(e.X, e.Y);
			float top = 0, bottom = 0;
			int band = 0;

			RulerHit type = MouseIsOnSeparator(pt, ref top, ref bottom, ref band);
			switch (type)
			{
			case RulerHit.SetDraging:
				// The tracker gets the body's unscrolled top and bottom along with the band index.
				new VerticalSelectionTracker(this, top, bottom, band);
				break;
			case RulerHit.Insert:
			case RulerHit.Delete:
				break;
			}
		}


		protected override void OnPaint(PaintEventArgs pe)
		{
			// The base paint fills the background and refreshes DotsPerInchX and DotsPerInchY,
			// which every ToVerticalPixels call below depends on.
			base.OnPaint(pe);

			// prepare variables
			Graphics g = pe.Graphics;

			RectangleF client = base.ClientRectangle;

			RectangleF rectOuter;
			RectangleF rectInner;

			float pixelsWH = ToVerticalPixels(this.m_margin1) * Zoom;
			float pixelsWE = ToVerticalPixels(this.m_margin2) * Zoom;

			float number = 0f;
			float tick = 1f;

			// Centimeters and Inches keep 2 pixels clear on each side. The height adds both
			// offsets, both zoomed spans and the zoomed band total.
			RectangleF paint = client;
			switch (CurrentUnits)
			{
				case Units.Centimeters:
				case Units.Inches:
					paint.X += 2;
					paint.Width = client.Width - 4;
					break;
			}
			// GetTotalRealHeight gives pixels when there are bands, and the unconverted default
			// size otherwise; only the latter is converted here.
			int pixelsWY = (int)((m_bands.Count == 0 ? ToVerticalPixels(GetTotalRealHeight()) : GetTotalRealHeight()) * Zoom);
			paint.Height = m_topMargin + pixelsWH + pixelsWY + pixelsWE + m_bottonMargin;

			rectOuter = paint;
			rectOuter.Y += m_topMargin;
			rectOuter.Height = paint.Height - m_bottonMargin - m_topMargin;
			rectOuter.Inflate(-2, 0);

			rectInner = paint;
			rectInner.Inflate(-2, 0);
			g.IntersectClip(rectInner);

			SolidBrush br1 = new SolidBrush(this.EmptyBandColor);
			int count = m_bands.Count;
			// With no bands, the top span is drawn as an empty-colour strip whose scale counts
			// upward from its bottom edge.
			if (count == 0)
			{
				rectOuter.Offset(0, -ScrollPosition);
				rectInner = rectOuter;
				rectInner.Height = pixelsWH;

				g.FillRectangle(br1, rectInner);
				PaintHScale(g, rectInner, true);
			}

			rectOuter.Y += pixelsWH;
			rectOuter.Height -= pixelsWE + pixelsWH;
			//draw bodies
			rectInner = rectOuter;
			rectInner.Height = pixelsWY;

			SolidBrush brBand = new SolidBrush(BandColor);
			g.FillRectangle(brBand, rectInner);
			brBand.Dispose();

			SolidBrush br2 = new SolidBrush(TickColor);
			rectInner = rectOuter;
			rectInner.Height = pixelsWY;

			if (count == 0)
			{
				RectangleF rectFooter = rectOuter;
				rectFooter.Y = rectFooter.Bottom;
				rectFooter.Height = pixelsWE;

				g.FillRectangle(br1, rectFooter);

				// number and tick carry over between these two calls, so the footer scale
				// continues the body's numbering instead of starting again at zero.
				PaintScale(g, rectInner, false, -1, -1, ref number, ref tick);
				PaintScale(g, rectFooter, false, -1, -1, ref number, ref tick);
			}
			else
			{
				RectangleF rectBands = rectInner;
				float pixelsY = rectBands.Top;
				for(int i = 0; i < count; i ++)
				{
					RulerBandInfo barRuler = this.m_bands[i];

					rectInner = rectBands;
					// Each separator's top is cut to a whole pixel, and its height is not zoomed;
					// every separator except the first gets grip marks.
					rectInner.Y = (int)pixelsY;
					rectInner.Height = barRuler.BandIndex;
					
					rectInner.Offset(0, -ScrollPosition);
					FillSimpleRect(g, br2, rectInner, i != 0);

					pixelsY += barRuler.BandIndex;
					rectInner.Y = pixelsY;

					float pixelsYG = ToVerticalPixels(UsePreviewSize ? barRuler.Start : barRuler.End);

					rectInner.Height = pixelsYG * Zoom;
					rectInner.Offset(0, - ScrollPosition);
					
					// The selected band gets a tick-colour strip HighlightHeight tall, placed
					// HighlightOffset below the top of its body. The other bands get a plain scale
					// numbered from 0.
					if(this.SelectedBandIndex == i)
					{
						RectangleF rc1 = rectInner;
						rc1.Y += HighlightOffset;
						rc1.Height = HighlightHeight;
						rc1.Inflate(-1, 0);

						g.FillRectangle(br2, rc1);

						PaintScale(g, rectInner, false, rc1.Top, rc1.Bottom);
					}
					else
					{
						PaintHScale(g, rectInner, false);
					}
					pixelsY += pixelsYG * Zoom;
				}
			}

			br2.Dispose();
			br1.Dispose();
		}

		private void PaintHScale(Graphics g, RectangleF paint, bool reverse)
		{
			float number = 0;
			float tick = 1;
            PaintScale(g, paint, reverse, 0, 0, ref number, ref tick);
		}


		private void PaintScale(Graphics g, RectangleF paint, bool reverse, float hlStart, float hlEnd)
		{
			float number = 0;
			float tick = 1;
            PaintScale(g, paint, reverse, hlStart, hlEnd, ref number, ref tick);
		}
		
		/// <summary>
		/// Walks from startPoint toward endPoint, downward or upward when reverse is set, placing
		/// TicksPerUnit - 1 ticks per unit and a label at each unit boundary. With Inches at 96 DPI
		/// and Zoom 1, spacing is 96 / 8 = 12 pixels: ticks fall at 12 to 84, the long one at 48
		/// (tick 4), and label 1 sits at 96. initialNumber and tick return where the walk stopped,
		/// so a later call can continue the count.
		/// </summary>
		private void PaintScale(Graphics g, RectangleF paint, bool reverse, float hlStart, float hlEnd, ref float initialNumber, ref float tick)
		{
			RectangleF tickRect;
			RectangleF tickRect2;
			RectangleF tickRc;
			RectangleF rc = paint;
			float y;
			float curPos;

			float spacing;
			switch (CurrentUnits)
			{
				case Units.Document:
					spacing = DotsPerInchY * Zoom / TicksPerUnit;
					break;
				case Units.Pixels:
					spacing = DotsPerInchY * Zoom / TicksPerUnit;
					break;
				case Units.Inches:
					spacing = DotsPerInchY * Zoom / TicksPerUnit;
					break;
				case Units.Centimeters:
					// 96 DPI gives 96 / 2.54 ≈ 37.8 pixels per centimetre, split into 4 ticks of
					// about 9.45 pixels.
					spacing = 100f * DotsPerInchY / 254f * Zoom / TicksPerUnit;
					break;
				default:
					spacing = 1;
					break;
			}

			// Ticks run from the horizontal centre to the right. Minor ticks are 3 pixels wide
			// starting one pixel left of centre; major ticks are 6 pixels wide starting two pixels
			// left of centre.
			tickRect = new RectangleF();
			tickRect.X = (rc.Left + rc.Right) / 2f;
		    tickRect.Y = rc.Y;
			tickRect.Width = rc.Right - tickRect.X;
			tickRect.Height = rc.Height;
			
			tickRect2 = tickRect;
			tickRect.X -= 1;
			tickRect.Width = 3;
			tickRect2.X -= 2;
			tickRect2.Width = 6;

			float endPoint = (reverse) ? rc.Top : rc.Bottom;
			float startPoint = (reverse) ? rc.Bottom : rc.Top;
			curPos = startPoint;

			float initNumber = initialNumber;
			float tickNumber = tick;
			bool finished = false;

            for (y = curPos; reverse ? y > endPoint : y < endPoint; )
			{
				for (; tickNumber < TicksPerUnit; tickNumber ++)
				{
					y += reverse ? -spacing : spacing;

                    if (reverse ? y < endPoint : y > endPoint)
					{
						finished = true;
                        break;
					}

					// Ticks 2 pixels apart or less are skipped, but the labels are still drawn.
					if (spacing > 2)
					{
						if (MajorTickInterval == tickNumber)
						{
							tickRc = tickRect2;
						}
						else
						{
							tickRc = tickRect;
						}
				
						tickRc.Y = (int)y;
						tickRc.Height = 1;
						g.FillRectangle(SystemBrushes.ControlText, tickRc);
					}
				}

				if (finished)
					break;

				y += reverse ? -spacing : spacing;
	            
				if (reverse ? y < endPoint : y > endPoint)
				{
					break;
				}

				initNumber += UnitsPerLabel;

				tickNumber = 1;

				if(reverse ? y >= endPoint : y <= endPoint)
				{
					string stGet = string.Format("{0}", initNumber);

					float px = (rc.Left + rc.Right) / 2f + 1;
					float py = y - (Font.Height - 1) / 2;

					StringFormat sf = StringFormat.GenericDefault.Clone() as StringFormat;
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Near;
		            sf.FormatFlags |= StringFormatFlags.NoClip;
					g.DrawString(stGet, Font, SystemBrushes.ControlText, px, py, sf);
				}
			} 
			
			initialNumber = initNumber;
			tick = tickNumber;
		}
	
		/// <summary>
		/// Fills rc and gives it a raised 3D border. When trackIndic is set, it also draws a grip
		/// of four 1-pixel lines: dark lines at middle - 2 and middle + 1, and light lines at
		/// middle - 1 and middle + 2, with the light lines one pixel further right and one pixel
		/// narrower.
		/// </summary>
		private void FillSimpleRect(Graphics graphics, Brush backBrush, RectangleF rc, bool trackIndic)
		{
			graphics.FillRectangle(backBrush, rc);
			Rectangle rc1 = new Rectangle((int)rc.X, (int)rc.Y, (int)rc.Width, (int)rc.Height);
			ControlPaint.DrawBorder3D( graphics, rc1, Border3DStyle.RaisedInner,
				Border3DSide.Left |
				Border3DSide.Top |
				Border3DSide.Right |
				Border3DSide.Bottom |
				Border3DSide.Middle);
			if (! trackIndic)
				return;
			float width = rc.Width;
			rc.X += 2;
			rc.Width = width - 5;
			rc.Y = (((rc.Bottom + rc.Top) / 2) - 2);
			rc.Height = 1;
			graphics.FillRectangle(SystemBrushes.ControlDarkDark, rc);
			rc.Offset(0, 1);
			rc.X = rc.X + 1;
			rc.Width = width - 6;
			graphics.FillRectangle(SystemBrushes.ControlLightLight, rc);
			rc.X = rc.X - 1;
			rc.Width = width - 5;
			rc.Offset(0, 2);
			graphics.FillRectangle(SystemBrushes.ControlDarkDark, rc);
			rc.Offset(0, 1);
			rc.X = rc.X + 1;
			rc.Width = width - 6;
			graphics.FillRectangle(SystemBrushes.ControlLightLight, rc);
		}

		#endregion
	}

	#endregion
}

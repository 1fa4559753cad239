/*
 * Draws a ruler beside the report designer, either across the top as one strip (margin, section,
 * trailing strip) or down the side as a stack of bands, each a divider of fixed pixel thickness
 * followed by a section measured in inches. OnPaint renders everything into an off-screen bitmap
 * and reads the DPI from it; all inch-to-pixel conversions, and so HitTest and
 * GetBandSelectorRect, use that DPI and give zero before the first paint. Mouse input is
 * classified by HitTest: dividers and size grips raise SizeBand, the corner button raises
 * BorderClick, and a press in a section starts a MoveTracker whose OnTrack and OnTrackCompleted
 * callbacks paint a translucent selection and then raise SelectBand. The owner supplies layout
 * through the public properties, InsertBand and SetSectionInches, and scroll state through
 * SetScrollOffset.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace DataDynamics.ActiveReports.Design
{
	[ToolboxItem(false)]
	internal class BandRuler : Control 
	{
		/// <summary>
		/// Divisor that splits an inch into eight tick steps in DrawGrid; at 96 DPI and scale 1 one
		/// step is 12 pixels.
		/// </summary>
		private const int cVERTICAL_GAP_INCHES	= 8;

		private const int cHORZ_GAP_INCHES = 3;
		private const int cVERT_GAP_INCHES = 3;

		// If true the fine fractional tick marks are drawn.
		//
		public bool ShowFineTicks;


		// If true we tell the control we are in process of selecting a band, 
		//  to disable background invalidate.
		//
		private bool m_bSelectingBand;


		// If true the band position is used instead of the band length.
		//
		private bool m_bUseBandPosition;


		// Current highlighted band number.
		//
		private int m_nHighlightedBand;


		// The coordinates of the band highlight rect.
		//
		private float m_lfBandHighlightStart;
		private float m_lfBandHighlightEnd;


		// Array of thickness & length info for bands.
		//
		private ArrayList m_alGridBandInfo;

		/// <summary>
		/// Marker positions in inches from the section start; OnPaint draws them only for the
		/// horizontal ruler.
		/// </summary>
		private TickCollection m_HeadersCollection = new TickCollection();

		private RulerOrientation m_Orientation = RulerOrientation.Horizontal;

		/// <summary>
		/// Side of the square corner button and the pixel offset before the horizontal strip
		/// begins, exposed as HeaderWidth; zero hides the button.
		/// </summary>
		private int m_ThicknessGapPixels;
		/// <summary>
		/// Length in inches of the trailing strip after the section.
		/// </summary>
		private float m_BandInches;
		/// <summary>
		/// Length in inches of the leading margin strip, whose ticks are numbered backwards from
		/// the section start.
		/// </summary>
		private float m_MarginInches;
		/// <summary>
		/// Leading (Width) and trailing (Height) pixel insets along the ruler axis, exposed as
		/// ContentInset.
		/// </summary>
		private Size m_BandWidth;
		/// <summary>
		/// Zoom multiplier applied to inch-derived lengths when painting; HitTest applies it only
		/// to the horizontal section width.
		/// </summary>
		private float m_ScreenScaleFactor;
		/// <summary>
		/// Pixels the designer is scrolled; subtracted from positions when painting and added back
		/// to the point in HitTest.
		/// </summary>
		private int m_nCurrentScrollPos;
		/// <summary>
		/// Section length in inches; the horizontal ruler draws its section from it, the vertical
		/// one only when there are no bands.
		/// </summary>
		private float m_lfSectionInches;
		/// <summary>
		/// Set from the bitmap DPI in OnPaint.
		/// </summary>
		private int m_intUnitsPerInchHorz;
		private int m_intUnitsPerInchVert;
		/// <summary>
		/// Band whose selection drag is running; OnPaint draws the overlay only while this is not
		/// -1, and OnTrackCompleted resets it.
		/// </summary>
		private int m_nRowIndex;
		/// <summary>
		/// Pixel offset into the section where the selection drag started.
		/// </summary>
		private int m_nRowDiff;
		/// <summary>
		/// Signed drag distance from that start point, negative when dragging back.
		/// </summary>
		private int m_nEndY;
		/// <summary>
		/// Band index reported through SelectBand when tracking ends.
		/// </summary>
		private int m_nCurrentRowIndex;
		/// <summary>
		/// Press point on a divider; moving more than 3 pixels from it turns the press into a
		/// resize drag.
		/// </summary>
		private Point m_ptMouseDown;

		/// <summary>
		/// Left empty because OnPaint fills the whole client area from a bitmap, and erasing first
		/// would flicker.
		/// </summary>
		protected override void OnPaintBackground( PaintEventArgs pevent )
		{
		}

		// Number of bands in m_alGridBandInfo
		//
		private int BandCount()
		{
			// A null list, before the first InsertBand or after ClearBands, counts as zero bands.
			if(m_alGridBandInfo==null)
				return(0);

			return(m_alGridBandInfo.Count);
		}


		// Event for band selector clicked to cause selection of band.
		//
		public event EventHandler BorderClick;


		
		internal TickCollection TickMarks
		{
			get { return m_HeadersCollection; }
		}

		
		// Deletes all entries in list.
		//
		internal void ClearBands()
		{
			// BandCount then returns 0 and the next InsertBand creates a new list; the indexed
			// accessors throw NullReferenceException until then.
			m_alGridBandInfo = null;
		}

		
		// Get the length of the band
		public float GetBandLength(int nIndex)
		{
			// Cast assumes every entry came from InsertBand; an out-of-range index throws.
			return(((Band)m_alGridBandInfo[nIndex]).Length);
		}
		
		
		// Get the pixel thickness of the band
		//
		public float GetBandThickness(int nIndex)
		{
			return(((Band)m_alGridBandInfo[nIndex]).Thickness);			
		}
		
		
		// Set band length
		//
		public void SetBandLength(int nIndex, float nVal)
		{
			((Band)m_alGridBandInfo[nIndex]).Length = nVal;
		}


		// Calculate total height in pixels of the entire grid
		//
		private float CalculateTotalGridHeightPix()
		{
			// OnPaint calls this only for the vertical ruler; the horizontal branch returns the
			// inch value unconverted.
			if(m_Orientation==RulerOrientation.Horizontal)
				return m_lfSectionInches;
			
			int nHeight = 0;
			int nBandCount;
			Band GridBand;
			
			nBandCount = BandCount();
			
			// With no bands the section length stands for the whole grid.
			if(nBandCount==0)
				return VertPixelsFromInches(m_lfSectionInches);
			
			// Each band adds its section, converted from inches and truncated separately, plus its
			// divider pixels; at 96 DPI two bands of 1.5 in and 20 px give 144+20+144+20 = 328.
			for(int i=0; i<nBandCount; i++ )
			{
				GridBand = (Band)m_alGridBandInfo[i];
				nHeight += VertPixelsFromInches(m_bUseBandPosition ? GridBand.Position : GridBand.Length);
				nHeight += GridBand.Thickness;
			}

			return(nHeight);
		}


		public RulerOrientation Orientation
		{
			get { return m_Orientation; }
			set { m_Orientation = value; }
		}

		public int HeaderWidth
		{
			get { return m_ThicknessGapPixels; }
			set { m_ThicknessGapPixels = value; }
		}

		public float MarginInches
		{
			get { return m_MarginInches; }
			set { m_MarginInches = value; }
		}

		public float BandInches
		{
			get { return m_BandInches; }
			set { m_BandInches = value; }
		}

		public Size ContentInset
		{
			get { return m_BandWidth; }
			set { m_BandWidth = value; }
		}

		/// <summary>
		/// Hides the inherited Control.Scale member with a zoom factor used only by this class's
		/// painting and hit testing.
		/// </summary>
		public new float Scale
		{
			get { return m_ScreenScaleFactor; }
			set { m_ScreenScaleFactor = value; }
		}

		public int GetScrollOffset()
		{
			return m_nCurrentScrollPos;
		}

		/// <summary>
		/// Does not repaint; the caller has to invalidate.
		/// </summary>
		public void SetScrollOffset(int val)
		{
			m_nCurrentScrollPos = val;
		}

		/// <summary>
		/// Unlike SetScrollOffset this shifts relative to the current offset and repaints.
		/// </summary>
		private void ScrollBy(int nAmount)
		{
			m_nCurrentScrollPos += nAmount;
			Invalidate();
		}


		// Sets the length of the section in inches.
		//
		public void SetSectionInches(float nInchRange)
		{
			m_lfSectionInches = nInchRange;
		}


		// Returns the length of the section in inches.
		//
		public float GetSectionInches()
		{
			return(m_lfSectionInches);
		}

		// Convert from inches to number of horizontal pixels.
		//
		private int HorzPixelsFromInches(float inches)
		{
			// Truncates toward zero, so 1.5 in at 96 DPI gives 144 and 0.01 in gives 0.
			return (int) (m_intUnitsPerInchHorz * inches);
		}

		// Convert from inches to number of vertical pixels.
		//
		private int VertPixelsFromInches(float inches)
		{
			return (int) (m_intUnitsPerInchVert * inches);
		}

		protected override void OnPaint(PaintEventArgs pevent) 
		{	
			// First we create a memory based bitmap and graphics
			// and draw on that.
			//
			Graphics g = pevent.Graphics;
			Bitmap bmp = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
			Graphics MemGraph = Graphics.FromImage(bmp);
			
			// The DPI is refreshed on every paint, and every later inch conversion in this class
			// depends on it.
			m_intUnitsPerInchHorz = (int) MemGraph.DpiX;
			m_intUnitsPerInchVert = (int) MemGraph.DpiY;

			Rectangle rc = this.ClientRectangle;
			MemGraph.FillRectangle(SystemBrushes.Control, rc);

			Rectangle rc1, rc2, rc3, rc4;
			// Margin and trailing strip lengths in zoomed pixels; 0.5 in at 96 DPI and scale 1.5
			// gives 72.
			int nCloseness = (int)(HorzPixelsFromInches(m_MarginInches) * m_ScreenScaleFactor);
			int nVertCloseness = (int)(VertPixelsFromInches(m_BandInches) * m_ScreenScaleFactor);
			int nInitial = 0;
			int nTick = 1;
			if(m_Orientation == RulerOrientation.Horizontal)
			{
				if(m_ThicknessGapPixels > 0)
				{
					// Corner button square, inset 2 pixels on each side.
					rc1 = new Rectangle(rc.Left, rc.Top, m_ThicknessGapPixels, m_ThicknessGapPixels);
					rc1.Inflate(-2,-2);
					ControlPaint.DrawBorder3D(MemGraph, rc1, Border3DStyle.Etched, Border3DSide.All);
				}

				int nPixelExtra = (int)(HorzPixelsFromInches(m_lfSectionInches) * m_ScreenScaleFactor);
				// rc3 covers margin, section, trailing strip and trailing inset, starting after
				// the header and leading inset.
				rc3 = new Rectangle(rc.Left + m_ThicknessGapPixels + m_BandWidth.Width, 
					rc.Top + 3,
					nCloseness + nPixelExtra + nVertCloseness + m_BandWidth.Height, rc.Height-5);

				rc4 = rc3;
				rc4.Inflate(0,-2);
				// Shift the strips left by the scroll offset.
				rc4.Offset(-m_nCurrentScrollPos, 0);
				rc1 = rc;
				rc1.Offset(m_ThicknessGapPixels,0);
				rc1.Size = new Size(rc1.Width-m_ThicknessGapPixels, rc1.Height);
				rc1.Inflate(0,-2);
				// Clip out the header square so scrolled strips cannot paint over the corner
				// button.
				MemGraph.IntersectClip(rc1);

				rc3 = rc4;
				rc3.Size = new Size(0, rc3.Size.Height);
				MemGraph.FillRectangle(SystemBrushes.Control, rc3); 
				// Drop the trailing inset so rc4 holds margin, section and trailing strip.
				rc4.Size = new Size(rc4.Width-m_BandWidth.Height, rc4.Height);

				//	draw the margin band 
				//
				rc3 = rc4;
				rc3.Size = new Size(nCloseness, rc3.Height);
				MemGraph.FillRectangle(SystemBrushes.AppWorkspace, rc3);
				
				// Reversed ticks start at the margin's right edge, so numbers count leftward away
				// from the section start.
				DrawBandSelector(MemGraph, rc3, true);
				// rc4 now holds only the section and trailing strip widths minus the trailing
				// strip, that is the section itself.
				rc4 = new Rectangle(rc4.Left + nCloseness, rc4.Top, rc4.Width - nCloseness - nVertCloseness, rc4.Height);

				//	then the section band
				//
				rc3 = rc4;
				rc3.Size = new Size(nPixelExtra, rc3.Height);
				MemGraph.FillRectangle(SystemBrushes.ControlLightLight, rc3);

				// Selection overlay while tracking: with m_nRowDiff 50 and m_nEndY 30 it covers
				// 50..80 past the section start; with m_nEndY -30 it covers 20..50.
				if(m_nRowIndex != -1)
				{
					rc2 = rc3;
					if(m_nEndY<0)
					{
						rc2.X += (m_nRowDiff + m_nEndY);
						// Dragging back past the section start clamps the overlay to begin at the
						// section edge.
						if(rc2.X < rc3.X) 
						{
							rc2.X = rc3.X;
							rc2.Width = m_nRowDiff - rc3.X + rc2.X;
						} 
						else 
						{
							rc2.Width = -m_nEndY;
						}
					} 
					else 
					{
						rc2.X += m_nRowDiff;
						rc2.Width = m_nEndY;
					}
					// Alpha 64 keeps the highlight translucent so the ticks stay visible.
					Brush brsh = new SolidBrush(Color.FromArgb(64, SystemColors.Highlight));
					MemGraph.FillRectangle(brsh, rc2);
					brsh.Dispose();
				}

				//	then the trailing band 
				//
				rc2 = new Rectangle(rc4.Right, rc4.Top, nVertCloseness, rc4.Height);
				MemGraph.FillRectangle(SystemBrushes.AppWorkspace, rc2);

				if(ShowFineTicks)
					rc2 = new Rectangle(rc3.Left, rc2.Top, rc2.Width, rc2.Height);

				if(!m_bSelectingBand)
				{
					// Now draw the highlight area
					// if we set it during a call to HighlightBand()
					//
					if(-1 != m_nHighlightedBand)
					{
						// Highlight start and end are inches measured from the section start.
						rc4 = new Rectangle(rc3.Left + HorzPixelsFromInches(m_lfBandHighlightStart), 
							rc3.Top+1, 
							HorzPixelsFromInches(m_lfBandHighlightEnd - m_lfBandHighlightStart),
							rc3.Height-2);
						rc4.Inflate(0,-1);
						MemGraph.FillRectangle(SystemBrushes.Control, rc4);

						// Widen rc3 by the trailing strip so one DrawGrid pass numbers straight
						// through it without restarting.
						rc3.Width += nVertCloseness;
						DrawGrid(MemGraph, rc3, false, ref nInitial, ref nTick);
					}
					else
					{
						rc3.Width += nVertCloseness;
						DrawGrid(MemGraph, rc3, false, ref nInitial, ref nTick);
					}
				}
				
				for(int nBandIndex=0; nBandIndex<m_HeadersCollection.Count; nBandIndex++)
				{
					float lfVal = m_HeadersCollection[nBandIndex].Position;

					// draw a marker beside the ruler
					rc4 = new Rectangle(rc3.Left + HorzPixelsFromInches(lfVal), rc3.Top+1, 1, rc3.Height);
					// Each tick marker is a 1-pixel line at its inch position from the section
					// start.
					MemGraph.FillRectangle(SystemBrushes.ControlDark, rc4);
				}
			}
			else
			{
				// Vertical ruler column, inset 3 pixels on the left and 2 on the right.
				rc3 = rc;
				rc3.X += 3;
				rc3.Width = rc.Width - 5;
				
				int nPixelExtra = (int)(CalculateTotalGridHeightPix() * m_ScreenScaleFactor);
				// Total length is leading inset, margin, all bands (or the section), trailing
				// strip and trailing inset.
				rc3.Height = m_BandWidth.Width + nCloseness + nPixelExtra + nVertCloseness + m_BandWidth.Height;
				rc4 = rc3;
				rc4.Y += m_BandWidth.Width;
				rc4.Height = rc3.Height - m_BandWidth.Width - m_BandWidth.Height;
				rc4.Inflate(-2,0);
				rc1 = rc3;
				rc1.Inflate(-2,0);
				MemGraph.IntersectClip(rc1);
				
				int count = BandCount();

				// The margin strip is drawn only when there are no bands.
				if(count == 0)
				{
					rc4.Offset(0, -m_nCurrentScrollPos);

					rc3 = rc4;
					rc3.Height = nCloseness;
					MemGraph.FillRectangle(SystemBrushes.AppWorkspace, rc3);

					DrawBandSelector(MemGraph, rc3, true);
				}
				
				// rc4 moves past the margin and shrinks by margin and trailing strip, leaving the
				// section area.
				rc4.Y += nCloseness;
				rc4.Height -= nVertCloseness + nCloseness;
				
				rc3 = rc4;
				rc3.Height = nPixelExtra;

				rc3.Offset(0,-m_nCurrentScrollPos);

				MemGraph.FillRectangle(SystemBrushes.ControlLightLight, rc3);

				rc3 = rc4;
				rc3.Height = nPixelExtra;
				
				// Without bands, the section and then the trailing strip are ticked with shared
				// nInitial/nTick, so numbering continues across both.
				if(count == 0)
				{
					rc2 = rc4;
					rc2.Y = rc2.Bottom;
					rc2.Height = nVertCloseness;
					MemGraph.FillRectangle(SystemBrushes.AppWorkspace, rc2);

					DrawGrid(MemGraph, rc3, false, ref nInitial, ref nTick);

					if(ShowFineTicks)
						rc2 = new Rectangle(rc2.Left, rc4.Top, rc2.Bottom - rc4.Top, rc2.Height);

					DrawGrid(MemGraph, rc2, false, ref nInitial, ref nTick);
				}
				else
				{
					Rectangle rectDraw = rc3;

					// Kept as float so zoomed section heights add up without rounding each band's
					// start.
					float fTop = (float)rectDraw.Top;

					for(int i = 0; i < count; i++)
					{
						Band GridBand = (Band)m_alGridBandInfo[i];

						rc3 = rectDraw;
						rc3.Y = (int)fTop;
						rc3.Height = GridBand.Thickness;
						rc3.Offset(0,-m_nCurrentScrollPos);
						
						// Overlay begins just below this band's divider and follows the same
						// signed arithmetic as the horizontal case.
						if(m_nRowIndex == i)
						{
							Rectangle rcSel = rc3;
							rcSel.Y += rc3.Height;
							if(m_nEndY < 0)
							{
								rcSel.Y += m_nRowDiff + m_nEndY;
								if(rcSel.Y < rc3.Y) 
								{
									rcSel.Y = rc3.Y;
									rcSel.Height = m_nRowDiff - m_nEndY - rcSel.Y;
								} 
								else 
								{
									rcSel.Height = -m_nEndY;
								}
							} 
							else 
							{
								rcSel.Y += m_nRowDiff;
								rcSel.Height = m_nEndY;
							}
							Brush brsh = new SolidBrush(Color.FromArgb(64, SystemColors.Highlight));
							MemGraph.FillRectangle(brsh, rcSel);
							brsh.Dispose();
						}

						// Only dividers after the first get grip lines, matching OnMouseDown,
						// which ignores a press on divider 0.
						DrawMarking(MemGraph, rc3, (i!=0));
						
						fTop += GridBand.Thickness;

						// m_bUseBandPosition picks Position instead of Length for the section
						// height.
						float lfGap = VertPixelsFromInches(m_bUseBandPosition ? GridBand.Position : GridBand.Length);
						rc3.Y = (int)fTop;
						rc3.Height = (int)(lfGap * m_ScreenScaleFactor);
						rc3.Offset(0,-m_nCurrentScrollPos);
						
						// Highlight offsets are inches from this band's section top.
						if(m_nHighlightedBand==i)
						{
							rc1 = rc3;
							rc1.Y += VertPixelsFromInches(m_lfBandHighlightStart);
							rc1.Height = VertPixelsFromInches(m_lfBandHighlightEnd - m_lfBandHighlightStart);
							rc1.Inflate(-1,0);
							MemGraph.FillRectangle(SystemBrushes.Control, rc1);
							// DrawBandSelector restarts numbering at 1 for each band.
							DrawBandSelector(MemGraph, rc3, false);
						}
						else
						{
							DrawBandSelector(MemGraph, rc3, false);
						}
						fTop += lfGap * m_ScreenScaleFactor;
					}
				}
			}
			
			// Then draw the band mem Bitmap to the display
			g.DrawImage(bmp, 0, 0);
			
			// Finally cleanup
			MemGraph.Dispose();
			bmp.Dispose();
			g.Dispose();
		}


		// Draws the tick marks with the numbering started anew.
		//
		private void DrawBandSelector(Graphics g, Rectangle rcPaint, bool bReverse)
		{
			// Fresh counters so each strip's numbering starts at 1 regardless of earlier strips.
			int initial = 0;
			int tick = 1;
			DrawGrid(g, rcPaint, bReverse, ref initial, ref tick);
		}
		
		/// <summary>
		/// Classifies a client point and returns, through out parameters, the band index and the
		/// pixel offset into the part that was hit.
		/// </summary>
		private HitArea HitTest(Point p, out int bandIndex, out int hitOffset)
		{
			HitArea rtn = HitArea.None;

			Rectangle rc = this.ClientRectangle;
			
			bandIndex = 0;
			hitOffset = 0;

			if(m_Orientation == RulerOrientation.Vertical)
			{
				// Convert to content coordinates so band positions need no scroll adjustment.
				p.Y += m_nCurrentScrollPos;
				int nThickness;
				Rectangle BandRect;
				int bandStart = 0;
				int cb=BandCount();

				for(int nGridIndex=0; nGridIndex<cb; nGridIndex++)
				{
					BandRect = rc;
					BandRect.Y = bandStart;
					nThickness = (int)GetBandThickness(nGridIndex);
					BandRect.Height = nThickness;
					int nBandTop = BandRect.Bottom;

					// if we hit on the band divider
					if(BandRect.Contains(p))
					{
						rtn = HitArea.Divider;
						// Offset within the divider, less 2 pixels for its border.
						hitOffset = (p.Y - bandStart) - 2; // 2 out for the divider border.
						bandIndex = nGridIndex;
	
						return(rtn);
					}	
					
					bandStart += nThickness;
					// Uses Length in unzoomed pixels whatever m_bUseBandPosition and Scale are set
					// to.
					bandStart += VertPixelsFromInches(GetBandLength(nGridIndex));
						
					int nBandBottom = bandStart;

					// A 6-pixel grip centred on the band end, tested before Section; with
					// thickness 20 and 1 in at 96 DPI the divider is 0–19, the section 20–112 and
					// the grip 113–118.
					BandRect.Y = bandStart-3;
					BandRect.Height = 6;
					if(BandRect.Contains(p))
					{
						rtn = HitArea.SizeGrip;
						bandIndex = nGridIndex;
						hitOffset = 0;
						return(rtn);
					}

					// If the HitTest is in the section.
					BandRect.Y = nBandTop;
					BandRect.Height = nBandBottom-nBandTop;
					if(BandRect.Contains(p))
					{
						rtn = HitArea.Section;
						hitOffset = p.Y - nBandTop;
						bandIndex = nGridIndex;
						return(rtn);
					}
				}
			}
			else
			{
				// Horizontal: a single section strip starting at the scrolled left edge.
				Rectangle BandRect = base.ClientRectangle;
				BandRect.Offset(-m_nCurrentScrollPos, 0);
				
				int nThickness = (int)(HorzPixelsFromInches(m_lfSectionInches) * m_ScreenScaleFactor);
				BandRect.Width = nThickness;

				// The corner button is a HeaderWidth square at the strip's top-left.
				if(m_ThicknessGapPixels > 0)
				{
					Rectangle rcGapRect = BandRect;
					rcGapRect.Width = m_ThicknessGapPixels;
					rcGapRect.Height = m_ThicknessGapPixels;
					if(rcGapRect.Contains(p))
						return HitArea.BorderButton;
				}


				if(p.Y >= BandRect.Top && p.Y <= BandRect.Bottom)
				{
					// Grip is 3 pixels either side of the section end, shifted by the header
					// width.
					if(p.X > m_ThicknessGapPixels + BandRect.Right - 3 &&
						p.X < m_ThicknessGapPixels + BandRect.Right + 3)
					{
						return HitArea.SizeGrip;
					}
				}
				
				if(BandRect.Contains(p))
				{
					// Offset in pixels from the section start, header excluded.
					hitOffset = p.X - BandRect.Left - m_ThicknessGapPixels;
					return(HitArea.Section);
				}
			}
			return(rtn);
		}


		/// <summary>
		/// None covers any point outside every band, including below the last one.
		/// </summary>
		private enum HitArea
		{
			None,
			Section,
			SizeGrip,
			Divider,
			BorderButton
		}

		protected override void OnMouseDown (MouseEventArgs e)
		{
			// check to see if we've hit a band.
			//
			int nIndex;
			int hitOffset;
			
			HitArea rtn = HitTest(new Point(e.X, e.Y), out nIndex, out hitOffset);
			// hitOffset is added to Y for every kind of hit.
			Point ptMouse = new Point(e.X, e.Y + hitOffset);
			
			if(rtn == HitArea.Divider)
			{
				// Divider 0 has no band above it, so a press there does nothing.
				if(nIndex != 0)
				{
					m_ptMouseDown = ptMouse;

					// A double-click asks the owner to size the band above to fit, passing client
					// coordinates, and drops any capture first.
					if(e.Clicks>1)
					{
						if(this.Capture)
							this.Capture = false;
		
						changeBandSize(nIndex-1, ptMouse, 0, true);
						return;
					}

					// Capture lets OnMouseMove keep seeing the mouse until the drag threshold is
					// crossed.
					this.Capture = true;
				
				}
			}
			else if(rtn == HitArea.SizeGrip)
			{
				// The grip reports screen coordinates for the band it ends.
				ptMouse = this.PointToScreen(ptMouse);
				changeBandSize(nIndex, ptMouse, 0, false);
			}
			else if(rtn == HitArea.Section)
			{
				// Create and start a moving tracker

				MoveTracker motionTrk = new MoveTracker();
				motionTrk.LineCount = 0;
				
				Rectangle rcBound;

				if(m_Orientation == RulerOrientation.Vertical)
				{
					// The tracker is bounded to this band's section in the vertical ruler, or to
					// the whole control horizontally.
					rcBound = GetBandSelectorRect(nIndex);
					rcBound.Offset(0, -m_nCurrentScrollPos);
					Cursor.Current = Designer.VSelectSectionCursor;
					motionTrk.Mode = MoveTracker.MoveMode.Vertical;
				}
				else
				{
					rcBound = this.ClientRectangle;
					Cursor.Current = Designer.HSelectSectionCursor;
					motionTrk.Mode = MoveTracker.MoveMode.Horizontal;
				}
	
				// Drag state read by OnTrack, OnPaint and OnTrackCompleted.
				m_nCurrentRowIndex = nIndex;
				m_nRowIndex = nIndex;
				m_nRowDiff = hitOffset;
				m_nEndY = 0;

				motionTrk.TrackMove += new MoveTracker.MoveEventHandler(OnTrack);
				motionTrk.MoveCompleted += new MoveTracker.MoveEventHandler(OnTrackCompleted);
			
				motionTrk.BeginTracking( this, Rectangle.Empty, rcBound, new Point(0, ptMouse.Y) );
				
			}
			else if(rtn == HitArea.BorderButton)
			{
				if( BorderClick != null )
					BorderClick( this, EventArgs.Empty );
			}
		}

		protected override void OnMouseMove (MouseEventArgs e)
		{
			// check to see if we've hit a band.
			//
			int nIndex;
			int hitOffset;
			
			HitArea rtn = HitTest(new Point(e.X, e.Y), out nIndex, out hitOffset);

			switch(rtn)
			{
				case HitArea.Divider:
					if(this.Capture)
					{
						// If they are really trying to drag ... drag...
						Point ptMouse = new Point(e.X, e.Y);
						// Moves of 3 pixels or less keep the press a possible double-click.
						if( Math.Abs( ptMouse.X - m_ptMouseDown.X) > 3  ||
							Math.Abs( ptMouse.Y - m_ptMouseDown.Y) > 3 )
						{
							// Capture is released so the resize is handed once to the SizeBand
							// handler, in screen coordinates.
							this.Capture = false;
							// The divider drag reports screen coordinates and the divider hit
							// offset.
							ptMouse = this.PointToScreen(ptMouse);
						
							changeBandSize(nIndex-1, ptMouse, hitOffset, false);
						}
					}

					Cursor = Cursors.Arrow;
					Cursor.Current = Cursors.Arrow;
					
					break;

				case HitArea.SizeGrip:
					Cursor cur;
					if(m_Orientation == RulerOrientation.Vertical)
					{
						cur = Designer.SizeSectionCursor;
					}
					else
					{
						cur = Cursors.SizeWE;
					}
	
					Cursor = cur;
					Cursor.Current = cur;

					break;

				case HitArea.Section:
					if(m_Orientation == RulerOrientation.Vertical)
					{
						Cursor = Designer.VSelectSectionCursor;
					}
					else
					{
						Cursor = Designer.HSelectSectionCursor;
					}

					Cursor.Current = this.Cursor;

					break;

				default:
					Cursor = Cursors.Arrow;
					Cursor.Current = Cursor;

					break;
			}
		}
		
		/// <summary>
		/// Handles the move feedback and sets the new row spacing
		/// </summary>
		private void OnTrack(object sender, MoveTracker.MoveEventArgs e)
		{
			int curPos;
			// The horizontal position is put back into content coordinates; both are measured from
			// the tracker overlay's top.
			if(m_Orientation == RulerOrientation.Horizontal)
				curPos = e.Position + m_nCurrentScrollPos - ((MoveTracker)sender).OverlayBounds.Top;
			else
				curPos = e.Position - ((MoveTracker)sender).OverlayBounds.Top;

			// Signed distance from the press point, past the header; Refresh repaints at once so
			// the overlay follows the mouse.
			m_nEndY = curPos - m_ThicknessGapPixels - m_nRowDiff;
			Refresh();
		}

		
		public event BandSelectHandler SelectBand;

		/// <summary>
		/// Handles the move finish and selects a band after the track is complete
		/// </summary>
		private void OnTrackCompleted(object sender, MoveTracker.MoveEventArgs e)
		{
			// Force a refresh that will clear the track squiggles
			m_nRowIndex = -1;
			Refresh();

			// Passes start and length: m_nRowDiff 50 and m_nEndY -30 report start 20 and length
			// 30.
			if(SelectBand != null)
				SelectBand(this, m_nCurrentRowIndex, Math.Min(m_nRowDiff, m_nRowDiff + m_nEndY), Math.Abs(m_nEndY));
		}

		
		/// <summary>
		/// Gets the selector rectangle for band at index
		/// </summary>
		/// <param name="index">The index of band to get selector rectangle from</param>
		private Rectangle GetBandSelectorRect(int index)
		{
			// Sums the lengths and dividers of earlier bands, then skips this band's divider; with
			// 20 px dividers and 1 in bands at 96 DPI, index 1 starts at 136 and is 96 high.
			int nInchVal = 0;
			for(int i = 0; i < index; i++)
			{
				nInchVal += VertPixelsFromInches(GetBandLength(i));
				nInchVal += (int)GetBandThickness(i);
			}

			return new Rectangle(0, nInchVal + (int)GetBandThickness(index), 
				Width, VertPixelsFromInches(GetBandLength(index)));
		}

		
		// Called to change a band size when the divider is dragged
		//
		public event BandSizeHandler SizeBand;


		// Called to change a band size when the divider is dragged
		//
		private void changeBandSize(int bandIndex, Point p, int hitOffset,bool SizeToFit)
		{	
			// With no subscriber nothing happens.
			if(SizeBand != null)
				SizeBand.Invoke(this, new BandSizeEventArgs(bandIndex, p, hitOffset, SizeToFit));
		}



		// Draws the tick marks and their numbers.
		//
		private void DrawGrid(Graphics g, Rectangle rcPaint, bool bReverse, ref int nInitial, ref int nTick)
		{
			// Walks from the leading edge, or the trailing edge when bReverse, toward the other
			// end, drawing ticks and numbers; nInitial (last label) and nTick (step within the
			// unit) go in and out, so a following call continues the sequence.
			Rectangle rcTickMarks, rcHalfTickMarks;			
			Rectangle rc = rcPaint;
			
			float lfLimitVal, lfInch, lfUpper, lfHt, lfOffset, lfLower, lfMid;
			int nVal;

			if(m_Orientation == RulerOrientation.Horizontal)
			{
				// One eighth of an inch in zoomed pixels.
				lfHt = m_intUnitsPerInchHorz * m_ScreenScaleFactor / cVERTICAL_GAP_INCHES;
				// Ticks sit on the strip's midline: short ticks 3 pixels long, half-unit ticks 6.
				rcTickMarks = new Rectangle(rc.X, (rc.Top + rc.Bottom) / 2, rc.Width, rc.Bottom-((rc.Top + rc.Bottom) / 2));
				rcHalfTickMarks = rcTickMarks;
				rcTickMarks.Y -= 1; rcTickMarks.Height = 3;
				rcHalfTickMarks.Y -= 2; rcHalfTickMarks.Height = 6;

				// Limit is the far edge; lower is the starting edge.
				lfLimitVal = (bReverse ? (float)rc.Left : (float)rc.Right);
				lfLower = (bReverse ? (float)rc.Right : (float)rc.Left);
				lfUpper = lfLower;
				lfInch = lfLower;
				lfMid = lfLower;
			}
			else
			{
				lfHt = m_intUnitsPerInchVert * m_ScreenScaleFactor / cVERTICAL_GAP_INCHES;
				rcTickMarks = new Rectangle();
				rcTickMarks.X = (rc.Left + rc.Right) / 2;
				rcTickMarks.Y = rc.Y;
				rcTickMarks.Width = rc.Right - rcTickMarks.X;
				rcTickMarks.Height = rc.Height;
				rcHalfTickMarks = rcTickMarks;
				rcTickMarks.X -= 1; rcTickMarks.Width = 3;
				rcHalfTickMarks.X -= 2; rcHalfTickMarks.Width = 6;

				lfLimitVal = (bReverse ? (float)rc.Top : (float)rc.Bottom);
				lfLower = (bReverse ? (float)rc.Bottom : (float)rc.Top);
				lfUpper = lfLower;
				lfInch = lfLower;
				lfMid = lfLower;
			}

			Rectangle rcTick;
			
			nVal = nInitial;
			int nInitialOffset = nTick;

			// Fine mode divides each numbered unit into quarters, computed from fixed fractions of
			// the DPI.
			if(ShowFineTicks)
			{
				while(bReverse ? (lfInch > lfLimitVal && lfUpper > lfLimitVal) : (lfInch < lfLimitVal && lfUpper < lfLimitVal))
				{
					// First draw the 1/4 inch mark.
					lfOffset = (nVal * (int)(100 * m_intUnitsPerInchHorz * m_ScreenScaleFactor) / 254);
					lfInch = lfMid + (bReverse ? -lfOffset : lfOffset);

					// At 96 DPI and scale 1 the marks fall 9.45, 18.9 and 28.35 pixels past the
					// unit start and the next label at 37.8.
					lfOffset = 100 * m_intUnitsPerInchHorz * m_ScreenScaleFactor / 1016f;
					lfUpper = lfInch + (bReverse ? -lfOffset : lfOffset);
					// Stop as soon as a mark would pass the far edge.
					if(bReverse ? (lfUpper < lfLimitVal) : (lfUpper > lfLimitVal))		
					{
						break;
					}
					rcTick = rcTickMarks;
					if(m_Orientation == RulerOrientation.Horizontal)
					{
						rcTick.X = (int)lfUpper;
						rcTick.Width = 1;
					}
					else
					{
						rcTick.Y = (int)lfUpper;
						rcTick.Height = 1;
					}
					Brush brsh = SystemBrushes.ControlText;
					g.FillRectangle(brsh, rcTick);
					
					lfOffset = 100 * m_intUnitsPerInchHorz * m_ScreenScaleFactor / 508f;
					lfUpper = lfInch + (bReverse ? -lfOffset : lfOffset);
					if(bReverse ? (lfUpper < lfLimitVal) : (lfUpper > lfLimitVal))		
					{
						break;
					}
					rcTick = rcHalfTickMarks;
					if(m_Orientation == RulerOrientation.Horizontal)
					{
						rcTick.X = (int)lfUpper;
						rcTick.Width = 1;
					}
					else
					{
						rcTick.Y = (int)lfUpper;
						rcTick.Height = 1;
					}

					brsh = SystemBrushes.ControlText;
					g.FillRectangle(brsh, rcTick);
					
					lfOffset = 300 * m_intUnitsPerInchHorz * m_ScreenScaleFactor / 1016f;
					lfUpper = lfInch + (bReverse ? -lfOffset : lfOffset);
					if(bReverse ? (lfUpper < lfLimitVal) : (lfUpper > lfLimitVal))		
					{
						break;
					}
					rcTick = rcTickMarks;
					if(m_Orientation == RulerOrientation.Horizontal)
					{
						rcTick.X = (int)lfUpper;
						rcTick.Width = 1;
					}
					else
					{
						rcTick.Y = (int)lfUpper;
						rcTick.Height = 1;
					}
					brsh = SystemBrushes.ControlText;
					g.FillRectangle(brsh, rcTick);
					
					//	Then the full inch
					//
					lfOffset = 100 * m_intUnitsPerInchHorz * m_ScreenScaleFactor / 254f;
					lfUpper = lfInch + (bReverse ? -lfOffset : lfOffset);
					if(bReverse ? (lfUpper < lfLimitVal) : (lfUpper > lfLimitVal))		
					{
						break;
					}
					// The label shows the count after incrementing, so the first label reads
					// nInitial+1.
					nVal ++;
			
					if(bReverse ? (lfUpper >= lfLimitVal) : (lfUpper <= lfLimitVal))
					{
						// now draw the number
						string strTemp = string.Format("{0}", nVal);
						int nXpos, nYpos;
						if(m_Orientation == RulerOrientation.Horizontal)
						{
							nXpos = (int)lfUpper;
							nYpos = (rc.Top + rc.Bottom) / 2 - (Font.Height - 1) / 2;
						}
						else
						{
							nXpos = (rc.Left + rc.Right) / 2 + 1;
							nYpos = (int)lfUpper - (Font.Height - 1) / 2;
						}

						// Centred on the mark position.
						StringFormat sf = (StringFormat)StringFormat.GenericDefault.Clone();
						sf.Alignment = StringAlignment.Center;
						g.DrawString(strTemp, this.Font, SystemBrushes.ControlText, nXpos, nYpos, sf);
					}
				}
			}
			else
			{
				lfUpper = lfInch;
				while(bReverse ? (lfUpper > lfLimitVal) : (lfUpper < lfLimitVal))
				{
					bool bStop = false;
					// nInitialOffset counts eighths: steps 1–7 draw ticks, step 4 the taller
					// half-inch one, and the eighth step below places the label.
					while(nInitialOffset < 8)
					{
						lfUpper += (bReverse ? -lfHt : lfHt);
						if(bReverse ? (lfUpper < lfLimitVal) : (lfUpper > lfLimitVal))
						{
							bStop = true;
							break;
						}

						// Ticks are skipped when closer than about 2 pixels, e.g. at 96 DPI below
						// scale 0.17 (96*s/8 ≤ 2).
						if(lfHt > 2f)
						{
							if(nInitialOffset==4)
								rcTick = rcHalfTickMarks;
							else
								rcTick = rcTickMarks;

							if(m_Orientation == RulerOrientation.Horizontal)
							{
								rcTick.X = (int)lfUpper;
								rcTick.Width = 1;
							}
							else
							{
								rcTick.Y = (int)lfUpper;
								rcTick.Height = 1;
							}
							g.FillRectangle(SystemBrushes.ControlText, rcTick);
						}
						nInitialOffset++;
					}
					if(bStop)
						break;

					lfUpper += (bReverse ? -lfHt : lfHt);
					if(bReverse ? (lfUpper < lfLimitVal) : (lfUpper > lfLimitVal))		
					{
						break;
					}
					nVal ++;
					// Restart at the first eighth of the next inch.
					nInitialOffset = 1;			// reset to normal counter.
			
					if(bReverse ? (lfUpper >= lfLimitVal) : (lfUpper <= lfLimitVal))
					{
						// now draw the number
						string strTemp = string.Format("{0}", nVal);
						int nXpos, nYpos;
						if(m_Orientation == RulerOrientation.Horizontal)
						{
							nXpos = (int)lfUpper;
							nYpos = (rc.Top + rc.Bottom) / 2 - (Font.Height - 1) / 2;
						}
						else
						{
							nXpos = (rc.Left + rc.Right) / 2 + 1;
							nYpos = (int)lfUpper - (Font.Height - 1) / 2;
						}

						StringFormat sf = (StringFormat)StringFormat.GenericDefault.Clone();
						sf.Alignment = StringAlignment.Center;
						g.DrawString(strTemp, this.Font, SystemBrushes.ControlText, nXpos, nYpos, sf);
					}
				}
			}
			// Hand the counters back so the next DrawGrid call continues numbering.
			nInitial = nVal;
			nTick = nInitialOffset;
		}

		/// <summary>
		/// Start and end are inches from the section start, or from the highlighted band's section
		/// top in the vertical ruler; index -1, as set by ClearHighlight, means no highlight.
		/// </summary>
		public void HighlightBand(int nHighlightIndex, float lfBandHighlightStart, float lfBandHighlightEnd)
		{
			this.m_lfBandHighlightStart = lfBandHighlightStart;
			this.m_lfBandHighlightEnd = lfBandHighlightEnd;
			this.m_nHighlightedBand = nHighlightIndex;
			Invalidate();
		}

		public void ClearHighlight()
		{
			this.m_nHighlightedBand = -1;
			Invalidate();
		}
		
		#region sizing band

		/// <summary>
		/// Paints a raised divider; with trackIndication it adds two grooves, dark at the middle
		/// minus 2 and plus 1, light one pixel below each, as a drag grip.
		/// </summary>
		private void DrawMarking(Graphics g, Rectangle rc, bool trackIndication)
		{
			g.FillRectangle(SystemBrushes.Control, rc);
			ControlPaint.DrawBorder3D (g, rc, Border3DStyle.RaisedInner, Border3DSide.All);

			if(!trackIndication)
				return;
			// draw the middle lines
			int sizeSave;
			sizeSave = rc.Right - rc.Left;
			rc.X += 2; rc.Width = sizeSave - 5;
			rc.Y = (rc.Bottom + rc.Top) / 2 - 2; rc.Height = 1;
			g.FillRectangle(SystemBrushes.ControlDarkDark, rc);
			rc.Offset(0,1); rc.X += 1; rc.Width = sizeSave - 6;
			g.FillRectangle(SystemBrushes.ControlLightLight, rc);
			rc.X -= 1; rc.Width = sizeSave - 5;
			rc.Offset(0,2);
			g.FillRectangle(SystemBrushes.ControlDarkDark, rc);
			rc.Offset(0,1); rc.X += 1; rc.Width = sizeSave - 6;
			g.FillRectangle(SystemBrushes.ControlLightLight, rc);
		
		}

		#endregion sizing band


		//
		// called to remove an array entry
		//
		public void RemoveBand(int nIndex)
		{
			// Throws if no band was inserted or the index is out of range.
			m_alGridBandInfo.RemoveAt(nIndex);
		}


		// Inserts a new band into the grid.
		//
		public void InsertBand(int nIndex, int 
			nThickness, float nLen)
		{
			// Position stays 0; the list is created on first insert, and nIndex may equal the
			// count to append.
			Band newBand = new Band();
			
			newBand.Thickness = nThickness;
			newBand.Length	  = nLen;

			// If no bands, add one.
			if(m_alGridBandInfo == null)
				m_alGridBandInfo = new ArrayList();
			
			m_alGridBandInfo.Insert(nIndex,newBand);
		}


		internal class Band
		{
			public Band()
			{
				Length = 0;
				Thickness = 0;
				Position = 0;
			}

			/// <summary>
			/// Used instead of Length when m_bUseBandPosition is set.
			/// </summary>
			public float	Position;
			public float	Length;		// Size of band in inches
			public int		Thickness;	// Pixel size of the band divider
		}

		/// <summary>
		/// Sent with SizeBand: the band to resize, a mouse point (screen coordinates for drags and
		/// grips, client coordinates for double-click fit), the offset within the divider, and
		/// whether to size to fit.
		/// </summary>
		public class BandSizeEventArgs : EventArgs
		{
			private int m_bandIndex;
			private Point m_mousePosition;
			private int m_hitOffset;
			private bool m_sizeToFit;

			public BandSizeEventArgs(int bandIndex, Point mousePScr, int hitOffset, bool sizeToFit)
			{
				m_bandIndex = bandIndex;
				m_mousePosition = mousePScr;
				m_sizeToFit = sizeToFit;
				m_hitOffset = hitOffset;
			}

			public int BandIndex
			{
				get { return m_bandIndex; }
			}

			public Point MousePosition
			{
				get { return m_mousePosition; }
			}

			public int HitOffset
			{
				get { return m_hitOffset; }
			}

			public bool SizeToFit
			{
				get { return m_sizeToFit; }
			}
		}

		/// <summary>
		/// OnTrackCompleted passes the selection start offset and its length in pixels as the last
		/// two values.
		/// </summary>
		public delegate void BandSelectHandler(object sender, int bandIndex, int bandStart, int bandEnd);

		public enum RulerOrientation
		{
			Horizontal,
			Vertical
		}

		public delegate void BandSizeHandler(object sender, BandSizeEventArgs e);
	}
}

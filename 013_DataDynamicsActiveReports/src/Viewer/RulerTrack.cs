/*
 * Draws a horizontal ruler and lets the user drag out a selection on it. RulerTrack paints a left
 * margin, a band and a right margin with unit ticks, numbers, an optional highlight and red guide
 * lines. When a press lands on the band, OnMouseDown creates a HorizontalSelectionTracker. The
 * tracker is a zero-sized control that captures the mouse and draws reversible rectangles on
 * screen as the mouse moves. Each change, and the final erase on mouse up or Escape, goes to the
 * ruler's Helper callback with the previous and new screen rectangles. VerticalSelectionTracker
 * does the same along Y for a BandRuler and also passes a band index.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Toolbar;

namespace DataDynamics.ActiveReports.Viewer
{
	internal class RulerTrack : Ruler
	{
		/// <summary>
		/// Width of the margin before the band, in ruler units. HitTest and OnPaint both turn it
		/// into pixels with ToHorizontalPixels times Zoom.
		/// </summary>
		protected float LeftSpanValue = 0;
		protected float RightSpanValue = 0;
		/// <summary>
		/// Used as a raw pixel offset after ContentOffset, not converted by units or Zoom. OnPaint
		/// truncates it to int.
		/// </summary>
		protected float LeadingOffsetValue = 0;
		/// <summary>
		/// Extra pixels added to the painted margin rectangle's width, then subtracted again before
		/// the margins and band are laid out.
		/// </summary>
		protected float TrailingOffsetValue = 0;

		public RulerTrack()
		{
		}

		private float selectDialogWidth
		{
			get
			{
				return DefaultBandSize;
			}
		}

		public float LeftSpan
		{
			get { return LeftSpanValue; }
			set { LeftSpanValue = value; }
		}

		public float RightSpan
		{
			get { return RightSpanValue; }
			set { RightSpanValue = value; }
		}

		public float LeadingOffset
		{
			get { return LeadingOffsetValue; }
			set { LeadingOffsetValue = value; }
		}

		public float TrailingOffset
		{
			get { return TrailingOffsetValue; }
			set { TrailingOffsetValue = value; }
		}

		/// <summary>
		/// Builds the band rectangle: it starts at ContentOffset + LeadingOffset + the left span in
		/// pixels and is DefaultBandSize wide. It is shifted left by ScrollPosition and shrunk 3 px
		/// top and bottom, so presses on those edges miss. For example, with ContentOffset 20,
		/// LeadingOffset 5, a 30 px left span and ScrollPosition 10, the band starts at screen x 45
		/// and left is reported as 55. A miss then tests the strip from x 0 to ContentOffset and
		/// returns Horizontal. If neither is hit, it returns None and leaves left and right
		/// unchanged.
		/// </summary>
		private RulerHit HitTest(Point pt, ref float left, ref float right)
		{
			RulerHit type = RulerHit.None;
			// convert units to pixel
			float selectBeginPos = ToHorizontalPixels(LeftSpanValue) * Zoom;
			float selectWidth = ToVerticalPixels(DefaultBandSize) * Zoom;

			RectangleF rectangle = ClientRectangle;
			rectangle.X += ContentOffset + LeadingOffsetValue + selectBeginPos;
			rectangle.Width = selectWidth;
			rectangle.Offset(-ScrollPosition, 0);
			rectangle.Inflate(0, -3);
			if(rectangle.Contains(pt.X, pt.Y))
			{
				// Adds the scroll back so left and right are in scrolled-content coordinates.
				// HorizontalSelectionTracker clamps the cursor against these after adding the
				// ruler's scroll to it.
				rectangle.Offset(ScrollPosition, 0);
				type = RulerHit.Vertical;
				left = rectangle.Left;
				right = rectangle.Right;
				return type;
			}
			else
			{
				// Reuses the already inset rectangle, so the corner test keeps the same 3 px top
				// and bottom inset.
				rectangle.X = 0;
				rectangle.Width = ContentOffset;
				if(rectangle.Contains(pt.X, pt.Y))
				{
					rectangle.Offset(ScrollPosition, 0);
					type = RulerHit.Horizontal;
					left = rectangle.Left;
					right = rectangle.Right;
					return type;
				}
			}
			return type;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			Point pt = new Point(e.X, e.Y);
			float left = 0F;
			float right = 0F;
			// left and right stay 0 when nothing is hit.
			RulerHit type = HitTest(pt, ref left, ref right);
			if(type != RulerHit.None)
			{
				switch(type)
				{
					case RulerHit.Vertical:
						// The tracker is not stored here. Its constructor captures the mouse, and
						// it disposes itself on mouse up, on Escape, or when capture is lost.
						new HorizontalSelectionTracker(this, left, right);
						break;
					case RulerHit.Horizontal:
						break;
				}
			}

		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);

			Graphics g = pe.Graphics;
			RectangleF rect = ClientRectangle;

			float selectStartPos = ToHorizontalPixels(LeftSpanValue) * Zoom;
			float selectEndPos = ToVerticalPixels(RightSpanValue) * Zoom;
			// These are the running label number and tick index. The band's DrawInteriorLines call
			// updates them by ref, and the right-margin call resumes from them, so numbering
			// continues across the band into the right margin.
			int highlightStartPos = 0, highlightEndPos = 1;
			

			// Draw top left corner of ruler
			if(ContentOffset > 0)
			{
				// The corner is a ContentOffset by ContentOffset square at the top left, inset 2
				// px on each side.
				Rectangle rcTrim = new Rectangle((int)rect.Left, (int)rect.Top, (int)ContentOffset, (int)ContentOffset);
				rcTrim.Inflate(-2, -2);

				if(CurrentTheme == ColorTheme.SystemTheme)
				{
					Color black = ControlPaint.LightLight(SystemColors.ActiveCaption);
					ControlPaint.DrawBorder(g, rcTrim, black, ButtonBorderStyle.Solid);
				}
				else
				{
					ControlPaint.DrawBorder3D(g, rcTrim, Border3DStyle.Etched, Border3DSide.All);
				}

			}

			// Band width in whole pixels at the current zoom.
			int marginWidth = (int)(ToHorizontalPixels(DefaultBandSize) * Zoom);
			// Spans the left margin, the band, the right margin and the trailing offset. It starts
			// after the corner and the leading offset, 3 px below the top, and is 5 px shorter
			// than the client area.
			RectangleF marginRect = new RectangleF(rect.Left + ContentOffset + (int)LeadingOffsetValue,
				rect.Top + 3,
				selectStartPos + marginWidth + selectEndPos + (int)TrailingOffsetValue, 
				rect.Height - 5);
			RectangleF markingStart = marginRect;

			markingStart.Inflate(0, -2);
			// Shifts by the scroll so the ruler content scrolls while the corner stays fixed.
			markingStart.Offset(-ScrollPosition, 0);

			// Fill surplus ruler area with control color
			RectangleF paint = rect;
			paint.Offset(ContentOffset, 0);
			paint.Size = new SizeF(paint.Width - ContentOffset, paint.Height);
			paint.Inflate(0, -2);

			// The clip excludes the corner square and the top and bottom 2 px. It stays in effect
			// for every fill and label below.
			g.IntersectClip(paint);
			paint = markingStart;
			paint.Size = new SizeF(0, paint.Size.Height);
			g.FillRectangle(SystemBrushes.Control, paint);

			// Drops the trailing offset so markingStart now covers exactly left margin + band +
			// right margin.
			markingStart.Size = new SizeF(markingStart.Width - (int)TrailingOffsetValue, markingStart.Height);

			SolidBrush marginBrush = new SolidBrush(EmptyBandColor);
			// Fill start margin
			paint = markingStart;
			paint.Size = new SizeF(selectStartPos, paint.Height);
			g.FillRectangle(marginBrush, paint);
			// reverse is true here, so ticks are counted from the band's edge outward to the left.
			DrawInteriorLines(g, paint, true);

			// Removes both margins, so markingStart now starts at the band's left edge and is
			// marginWidth wide.
			markingStart = new RectangleF(
				markingStart.Left + selectStartPos,
				markingStart.Top,
				markingStart.Width - selectStartPos - selectEndPos,
				markingStart.Height);

			// Fill inside margin
			paint = markingStart;
			paint.Size = new SizeF(marginWidth, paint.Height);
			SolidBrush shadedBrush = new SolidBrush(BandColor);
			g.FillRectangle(shadedBrush, paint);
			shadedBrush.Dispose();

			// The right margin starts right where the band ends and is selectEndPos wide.
			RectangleF markingEnd = new RectangleF(
				markingStart.Right,
				markingStart.Top,
				selectEndPos,
				markingStart.Height);

			// Fill end margin
			g.FillRectangle(marginBrush, markingEnd);
			marginBrush.Dispose();

			// A SelectedBandIndex of -1 means no band is selected and no highlight is drawn. The
			// highlight sits HighlightOffset into the band and is inset 2 px top and bottom in
			// total. Ticks are drawn after the fill so they show on top of it.
			if(-1 != SelectedBandIndex)
			{
				RectangleF rectHighlight = new RectangleF(
					paint.Left + HighlightOffset,
					paint.Top + 1,
					HighlightWidth,
					paint.Height - 2);

				rectHighlight.Inflate(0, -1);

				g.FillRectangle(SystemBrushes.Control, rectHighlight);


				// Draw interior marks in highlight area
				DrawInteriorLines(g, paint, false, rectHighlight.Left, rectHighlight.Right, ref highlightStartPos, ref highlightEndPos);

			}
			else
			{
				// Draw interior marks
				DrawInteriorLines(g, paint, false, -1, -1, ref highlightStartPos, ref highlightEndPos);
			}

			// Continues counting from the label number and tick where the band's pass stopped.
			DrawInteriorLines(g, markingEnd, false, -1, -1, ref highlightStartPos, ref highlightEndPos);

			// Each State entry becomes a 1 px red vertical line. Its Position is converted to
			// pixels and measured from the band's left edge.
			for (int i = 0; i < State.Count; i++)
			{
				float bandPos = State[i].Position;
				RectangleF rectBand = new RectangleF(paint.Left + ToHorizontalPixels(bandPos) * Zoom, 
					paint.Top + 1,
					1,
					paint.Height);

				g.FillRectangle(Brushes.Red, rectBand);
			}

		}

		/// <summary>
		/// Starts at label 0 and tick 1, and throws away the final counters, so each call numbers
		/// independently.
		/// </summary>
		private void DrawInteriorLines(Graphics g, RectangleF paint, bool reverse)
		{
			int initialNumber = 0;
			int tick = 1;
			DrawInteriorLines(g, paint, reverse, 0, 0, ref initialNumber, ref tick);
		}

		private void DrawInteriorLines(Graphics g, RectangleF paint, bool reverse, float highlightStart, float highlightEnd)
		{
			int initialNumber = 0;
			int tick = 1;
			DrawInteriorLines(g, paint, reverse, highlightStart, highlightEnd, ref initialNumber, ref tick);
		}

		/// <summary>
		/// Draw the interior lines and numbers of this ruler
		/// </summary>
		/// <param name="g">The graphics object to use to draw the ruler</param>
		/// <param name="paint">The RectangleF to draw the ruler markings inside</param>
		/// <param name="reverse">False for starting on the left of the ruler, true
		/// for starting on the right.</param>
		/// <param name="initialNumber">The number to draw at the first labelled tick of the ruler.</param>
		/// <param name="tick">How many divided units into a unit to start drawing.</param>
		private void DrawInteriorLines(Graphics g, RectangleF paint, bool reverse,
			float highlightStart, float highlightEnd, ref int initialNumber, ref int tick)
		{
			RectangleF tickMark, tickMarkLarge;

			RectangleF rectInterior = paint;

			// unit is the pixel gap between adjacent ticks: pixels per unit times Zoom, divided by
			// TicksPerUnit. For Inches at 96 dpi and zoom 1, with TicksPerUnit 8, that is 12 px.
			// For Centimeters the inch value is scaled by 100/254, so 96 dpi gives about 37.8 px
			// per unit before dividing.
			float unit;
			switch (CurrentUnits)
			{
				case Units.Inches:
					unit = DotsPerInchX * Zoom / TicksPerUnit;
					break;
				case Units.Centimeters:
					unit = 100f * DotsPerInchX / 254f * Zoom / TicksPerUnit;
					break;
				case Units.Document:
					unit = DotsPerInchY * Zoom / TicksPerUnit;
					break;
				case Units.Pixels:
					unit = DotsPerInchY * Zoom / TicksPerUnit;
					break;
				default:
					// With units not listed above, the gap is 1 px. Tick lines are then never
					// drawn, because drawing needs a gap above 2 px.
					unit = 1f;
					break;
			}

			// Ticks hang in the lower half of the area. Small ticks are 3 px tall from 1 px above
			// the middle. Large ticks are 6 px tall from 2 px above it.
			tickMark = new RectangleF(
				rectInterior.X,
				(rectInterior.Top + rectInterior.Bottom) / 2,
				rectInterior.Width,
				rectInterior.Bottom - (rectInterior.Top + rectInterior.Bottom) / 2);

			tickMarkLarge = tickMark;
			tickMark.Y -= 1;
			tickMark.Height = 3;
			tickMarkLarge.Y -= 2;
			tickMarkLarge.Height = 6;

			// The walk starts at endingMark and stops at startingMark. Normally that is left to
			// right. With reverse it runs right to left, so a left margin counts outward from the
			// band.
			float startingMark = reverse ? rectInterior.Left : rectInterior.Right;
			float endingMark = reverse ? rectInterior.Right : rectInterior.Left;

			float currentMark = endingMark;

			int number = 0;
			number = initialNumber;
			currentMark = endingMark;
			// Each pass draws the sub-ticks from the current tick up to TicksPerUnit - 1, then
			// moves to the next unit point, which gets a number instead of a line. For example,
			// with TicksPerUnit 4 and tick 1, ticks 1, 2 and 3 are drawn, then label initialNumber
			// + UnitsPerLabel is drawn one gap later.
			while (reverse ? currentMark > startingMark : currentMark < startingMark)
			{
				bool pastEnd = false;
				while (tick < TicksPerUnit)
				{
					currentMark += reverse ? -unit : unit;
					// Going past the far edge ends both loops. tick keeps the value where it
					// stopped, so a following call through the ref parameter resumes mid-unit.
					if(reverse ? currentMark < startingMark : currentMark > startingMark)
					{
						pastEnd = true;
						break;
					}

					// Draw the tick mark for the interior
					if (2f < unit)
					{
						RectangleF markRect;
						// The fourth sub-tick of each unit gets the taller mark.
						if(4 == tick)
							markRect = tickMarkLarge;
						else
							markRect = tickMark;

						// Snaps the tick to a whole pixel column, 1 px wide.
						markRect.X = (int)currentMark;
						markRect.Width = 1;
						g.FillRectangle(SystemBrushes.ControlText, markRect);
					}
					tick++;
				}

				if (pastEnd)
					break;

				// Calculate next unit point

				currentMark += reverse ? -unit : unit;

				// When walking right to left, the 0.005 tolerance lets a unit point that lands on
				// the left edge through float rounding still be labelled.
				if(reverse ? currentMark + 0.005f < startingMark : currentMark > startingMark)
					break;

				// tick goes back to 1 because the unit point itself uses up the position of tick
				// TicksPerUnit.
				number += UnitsPerLabel;
				tick = 1;

				// Draw number at the next unit point

				if(reverse ? currentMark + 0.005f >= startingMark : currentMark <= startingMark)
				{
					string label = string.Format("{0}", number);
					float left = currentMark;
					// The label is centred horizontally on the unit point and sits just above the
					// middle line, where the ticks start. NoClip lets text that crosses the
					// rectangle edge still be drawn.
					float top = (rectInterior.Top + rectInterior.Bottom) / 2 - (Font.Height - 1) / 2;
					StringFormat format = (StringFormat.GenericDefault.Clone()) as StringFormat;
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Near;
					format.FormatFlags |= StringFormatFlags.NoClip;
					g.DrawString(label, Font,
						SystemBrushes.ControlText,
						left, top, format);
				}
			}

			// Save current progress
			initialNumber = number;
		}
	}

	#region RulerGuideClass
	/// <summary>
	/// Holds a guide position and an integer Level. Both are plain stored values with no checks.
	/// </summary>
	internal class RulerGuide
	{
		private float pos = 0;
		private int index = 0;

		public RulerGuide()
		{
		}

		public RulerGuide(float position)
		{
			pos = position;
		}

		public float Position
		{
			get
			{
				return pos;
			}
			set
			{
				this.pos = value;
			}
		}

		public int Level
		{
			get
			{
				return index;
			}
			set
			{
				this.index = value;
			}
		}
	}

	/// <summary>
	/// A typed list of guides over CollectionBase. Adding returns the new index, duplicates are
	/// allowed, and reading an index out of range throws.
	/// </summary>
	internal class RulerGuideCollection : CollectionBase
	{
		public RulerGuideCollection()
		{
		}

		public int AddGuide(RulerGuide guide)
		{
			return List.Add(guide);
		}

		public int AddGuideAt(float position)
		{
			RulerGuide guide = new RulerGuide(position);
			return List.Add(guide);
		}

		[System.Runtime.CompilerServices.IndexerName("Item")]
		public RulerGuide this[int index]
		{
			get
			{
				return (RulerGuide)List[index];
			}
		}
	}
	#endregion

	#region RulerBandInfoClass
	/// <summary>
	/// Holds a start and end range plus an integer index. None of them are validated, so End may be
	/// less than Start.
	/// </summary>
	internal class RulerBandInfo
	{
		private float pos = 0;
		private float end = 0;
		private int type = 0;

		public RulerBandInfo()
		{
		}

		public float Start
		{
			get
			{
				return pos;
			}
			set
			{
				pos = value;
			}
		}

		public float End
		{
			get
			{
				return end;
			}
			set
			{
				end = value;
			}
		}

		public int BandIndex
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		/// <summary>
		/// Static and writable, so a change is seen by every user of the class.
		/// </summary>
		public static int DefaultBandCount = 3;
	}

	internal class RulerBandInfoCollection : CollectionBase
	{
		public int AddBand(RulerBandInfo bandInfo)
		{
			return List.Add(bandInfo);
		}

		[System.Runtime.CompilerServices.IndexerName("Item")]
		public RulerBandInfo this[int index]
		{
			get
			{
				return (RulerBandInfo)List[index];
			}
		}
	}
	#endregion

	/// <summary>
	/// Follows a vertical drag on a BandRuler. The zero-sized control only holds mouse capture and
	/// receives mouse and key events. The selection is drawn straight onto the screen.
	/// </summary>
	internal class VerticalSelectionTracker : Control
	{
		private const int THE_HORIZONTAL_EDGE = 16;
		private BandRuler ruler;
		private Point start;
		private float top;
		private float bottom;

		private RectangleF old = RectangleF.Empty;
		private RectangleF client = RectangleF.Empty;
		private bool capturing = false;
		private int band = -1;

		/// <summary>
		/// The start point is the cursor in ruler client coordinates plus the ruler's scroll, which
		/// is also the space top and bottom are in. old begins as a zero-height strip at the start,
		/// inset 5 px on the left and 4 px on the right.
		/// </summary>
		public VerticalSelectionTracker(BandRuler theRuler, float start, float end, int band)
		{
			this.ruler = theRuler;
			this.band = band;
			this.start = Cursor.Position;
			this.start = ruler.PointToClient(this.start);
			this.start.Y += (int)theRuler.ScrollOffset;
			top = start;
			bottom = end;

			this.client = ruler.ClientRectangle;

			old = client;
			old.Y = this.start.Y;
			old.Height = 0;
			old.X += 5;
			old.Width -= 9;

			client.Y += ruler.TopOffset;
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint, true);
			this.BackColor = Color.Transparent;
			this.Size = new System.Drawing.Size(0, 0);
			this.CreateControl();
			Capture = true;
		}

		/// <summary>
		/// Clamps the cursor's Y between top and the visible top, and between bottom and the
		/// visible bottom less TopOffset. It then stretches a rectangle from the start to the
		/// cursor in either direction. For example, with start Y 100 and cursor Y 80, the new
		/// rectangle has Y 80 and height 20.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			Point pt = Cursor.Position;
			pt = ruler.PointToClient(pt);
			pt.Y += (int)ruler.ScrollOffset;
			// If capture was lost, the tracker ends without erasing or notifying.
			if(!Capture)
			{
				Cursor.Current = Cursors.Default;
				this.DestroyHandle();
				this.Dispose();
				return;
			}

			System.Drawing.RectangleF now = old;

			if(pt.Y < Math.Max(top, client.Top + ruler.ScrollOffset))
				pt.Y = (int)Math.Max(top, client.Top + ruler.ScrollOffset);
			if(pt.Y > Math.Min(bottom, client.Bottom - ruler.TopOffset + ruler.ScrollOffset))
				pt.Y = (int)Math.Min(bottom, client.Bottom - ruler.TopOffset + ruler.ScrollOffset);

			if (pt.Y < start.Y) 
			{
				now.Y = pt.Y;
				now.Height = start.Y - pt.Y;
			} 
			else 
			{
				now.Y = start.Y;
				now.Height = pt.Y - start.Y;
			}

			if (now != old) 
			{
				Rectangle rectOld = new Rectangle((int)old.X, (int)old.Y, (int)old.Width, (int)old.Height);
				rectOld.Offset (0, (int)- ruler.ScrollOffset);
				if(rectOld.Y < 0)
					rectOld.Y = 0;
				rectOld = ruler.RectangleToScreen (rectOld);
				// A reversible fill inverts the pixels, so drawing the previous rectangle again
				// erases it. A zero-height rectangle was never drawn, so it is skipped.
				if(0 != old.Height)
				{
					ControlPaint.FillReversibleRectangle (rectOld, SystemColors.ControlDark);
				}
	
				Rectangle rectNow = new Rectangle((int)now.X, (int)now.Y, (int)now.Width, (int)now.Height);
				rectNow = ruler.RectangleToScreen(rectNow);
				rectNow.Offset(0, (int)-ruler.ScrollOffset);
				if(rectNow.Y < 0)
					rectNow.Y = 0;
				if(0 != now.Height)
				{
					ControlPaint.FillReversibleRectangle (rectNow, SystemColors.ControlDark);
				}
				this.capturing = true;
				// Notify the Viewer control to do something
				if (this.ruler.Helper != null)
				{
					// Sends the previous and new screen rectangles with the band, so the receiver
					// can follow the drag.
					ruler.Helper(this, new RulerSelectionEventArgs(rectOld, rectNow, band));
				}
				// Keeps the rectangle now on screen so the next move can erase it.
				old = now;
			}
		}

		/// <summary>
		/// Releases capture and disposes first. Then, if anything was drawn, it inverts the last
		/// rectangle to erase it and reports an empty new rectangle to mark the end of the drag.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			Capture = false;
			Cursor.Current = Cursors.Default;
			this.DestroyHandle();
			this.Dispose();

			if(null == ruler)
				return;

			if(capturing)
			{
				Rectangle rectOld = new Rectangle((int)old.Left, (int)old.Top, 
					(int)old.Width, (int)old.Height);
				rectOld = ruler.RectangleToScreen (rectOld);
				rectOld.Offset(0, (int)- ruler.ScrollOffset);
				if(rectOld.Y < 0)
					rectOld.Y = 0;
				if(0 != rectOld.Width)
				{
					ControlPaint.FillReversibleRectangle (rectOld, SystemColors.ControlDark);
					// Notify the Viewer control to do something
					if (this.ruler.Helper != null)
					{
						ruler.Helper(this, new RulerSelectionEventArgs(rectOld, Rectangle.Empty, band));
					}
				}
			}
		}

		/// <summary>
		/// Escape ends the drag the same way a mouse-up does. Other keys are ignored.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(Keys.Escape == e.KeyData)
			{
				Capture = false;
				Cursor.Current = Cursors.Default;
				this.DestroyHandle();
				this.Dispose();

				if(capturing)
				{
					Rectangle rectOld = new Rectangle((int)old.Left, (int)old.Top, 
						(int)old.Width, (int)old.Height);
					rectOld = ruler.RectangleToScreen (rectOld);
					rectOld.Offset(0, (int)- ruler.ScrollOffset);
					if(rectOld.Y < 0)
						rectOld.Y = 0;
					if(0 != rectOld.Width)
					{
						ControlPaint.FillReversibleRectangle (rectOld, SystemColors.ControlDark);
						// Notify the Viewer control to do something
						if (this.ruler.Helper != null)
						{
							ruler.Helper(this, new RulerSelectionEventArgs(rectOld, Rectangle.Empty, band));
						}
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
	}

	/// <summary>
	/// Same tracking as VerticalSelectionTracker but along X for a RulerTrack. It reports band
	/// index -1.
	/// </summary>
	internal class HorizontalSelectionTracker : Control
	{
		private const int THE_HORIZONTAL_EDGE = 16;
		private RulerTrack ruler;
		private Point start;
		private float left;
		private float right;

		private RectangleF old = RectangleF.Empty;
		private RectangleF client = RectangleF.Empty;
		private bool capturing = false;

		/// <summary>
		/// The start X is the cursor in ruler client coordinates plus the ruler's scroll, matching
		/// the left and right bounds that HitTest reports. old is a zero-width strip inset 5 px at
		/// the top and 4 px at the bottom.
		/// </summary>
		public HorizontalSelectionTracker(RulerTrack theRuler, float start, float end)
		{
			left = start;
			right = end;
			this.ruler = theRuler;
			this.start = Cursor.Position;
			this.start = ruler.PointToClient(this.start);
			this.start.X += (int)theRuler.ScrollOffset;

			this.client = ruler.ClientRectangle;

			old = client;
			old.X = this.start.X;
			old.Width = 0;
			old.Y += 5;
			old.Height -= 9;

			client.X += ruler.TopOffset;
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint, true);
			this.BackColor = Color.Transparent;
			this.Size = new System.Drawing.Size(0, 0);
			this.CreateControl();
			Capture = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			Point pt = Cursor.Position;
			pt = ruler.PointToClient(pt);
			pt.X += (int)ruler.ScrollOffset;
			if(!Capture)
			{
				Cursor.Current = Cursors.Default;
				this.DestroyHandle();
				this.Dispose();
				return;
			}

			System.Drawing.RectangleF now = old;

			// The cursor stays within the band bounds given by HitTest and the visible client
			// width less TopOffset.
			if(pt.X < Math.Max(left, client.Left + ruler.ScrollOffset))
				pt.X = (int)Math.Max(left, client.Left + ruler.ScrollOffset);
			if(pt.X > Math.Min(right, client.Right - ruler.TopOffset + ruler.ScrollOffset))
				pt.X = (int)Math.Min(right, client.Right - ruler.TopOffset + ruler.ScrollOffset);

			// For example, with start X 50 and cursor X 70, the new rectangle has X 50 and width
			// 20. With the cursor at X 30, it has X 30 and width 20.
			if (pt.X < start.X) 
			{
				now.X = pt.X;
				now.Width = start.X - pt.X;
			} 
			else 
			{
				now.X = start.X;
				now.Width = pt.X - start.X;
			}

			if (now != old) 
			{
				Rectangle rectOld = new Rectangle((int)old.X, (int)old.Y, (int)old.Width, (int)old.Height);
				rectOld.Offset ((int)- ruler.ScrollOffset, 0);
				if(rectOld.X < 0)
					rectOld.X = 0;
				rectOld = ruler.RectangleToScreen (rectOld);
				// Only a rectangle that was actually drawn is inverted again to erase it.
				if(0 != old.Width)
				{
					ControlPaint.FillReversibleRectangle (rectOld, SystemColors.ControlDark);
				}
	
				Rectangle rectNow = new Rectangle((int)now.X, (int)now.Y, (int)now.Width, (int)now.Height);
				rectNow = ruler.RectangleToScreen(rectNow);
				rectNow.Offset((int)-ruler.ScrollOffset, 0);
				if(rectNow.X < 0)
					rectNow.X = 0;
				if(0 != now.Width)
				{
					ControlPaint.FillReversibleRectangle (rectNow, SystemColors.ControlDark);
				}
				capturing = true;
				// Notify the Viewer control to do something
				if (this.ruler.Helper != null)
				{
					// -1 tells the receiver that no band index applies to a horizontal selection.
					ruler.Helper(this, new RulerSelectionEventArgs(rectOld, rectNow, -1));
				}
				old = now;
			}
		}

		/// <summary>
		/// After disposing, it erases the last drawn rectangle if any and reports Rectangle.Empty
		/// as the new rectangle, marking the end of the drag.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			Capture = false;
			Cursor.Current = Cursors.Default;
			this.DestroyHandle();
			this.Dispose();

			if(null == ruler)
				return;
			if(capturing)
			{
				Rectangle rectOld = new Rectangle((int)old.Left, (int)old.Top, 
					(int)old.Width, (int)old.Height);
				rectOld = ruler.RectangleToScreen (rectOld);
				rectOld.Offset((int)- ruler.ScrollOffset, 0);
				if(rectOld.X < 0)
					rectOld.X = 0;
				if(0 != rectOld.Width)
				{
					ControlPaint.FillReversibleRectangle (rectOld, SystemColors.ControlDark);
					// Notify the Viewer control to do something
					if (this.ruler.Helper != null)
					{
						ruler.Helper(this, new RulerSelectionEventArgs(rectOld, Rectangle.Empty, -1));
					}
				}
			}
		}

		/// <summary>
		/// Escape cancels with the same erase and final notification as a mouse-up.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(Keys.Escape == e.KeyData)
			{
				Capture = false;
				Cursor.Current = Cursors.Default;
				this.DestroyHandle();
				this.Dispose();

				if(capturing)
				{
					Rectangle rectOld = new Rectangle((int)old.Left, (int)old.Top, 
						(int)old.Width, (int)old.Height);
					rectOld = ruler.RectangleToScreen (rectOld);
					rectOld.Offset((int)- ruler.ScrollOffset, 0);
					if(rectOld.X < 0)
						rectOld.X = 0;
					if(0 != rectOld.Width)
					{
						ControlPaint.FillReversibleRectangle (rectOld, SystemColors.ControlDark);
						// Notify the Viewer control to do something
						if (this.ruler.Helper != null)
						{
							ruler.Helper(this, new RulerSelectionEventArgs(rectOld, Rectangle.Empty, -1));
						}
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				base.Dispose (disposing);
		}
	}
}

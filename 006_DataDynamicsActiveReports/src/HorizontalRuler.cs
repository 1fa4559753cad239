/*
 * Draws the horizontal ruler above the designer and handles left clicks on it. Left to right it
 * lays out a corner pane MarginValue wide, left padding, a leading accent strip, the origin width
 * converted and zoomed, and a trailing accent strip. HitTest finds a press on the origin area or
 * the corner pane; OnMouseDown raises CornerHit or creates a selection. OnPaint fills the strips,
 * draws numbered ticks with an integer counter and draws a 1 px line for each entry in Ticks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Toolbar;

namespace DataDynamics.ActiveReports
{
	internal class HorizontalRuler : Ruler
	{
		#region Fields'n'Objects

		private HorizontalRulerSelection selection;

		/// <summary>
		/// The gaps are in ruler units and are converted and zoomed before use. The paddings are
		/// added to pixel coordinates as they are.
		/// </summary>
		protected float LeadingGap = 0;
		protected float TrailingGap = 0;
		protected float LeftPadding = 0;
		protected float RightPadding = 0;

		public event CornerHitEventHandler CornerHit;

		#endregion

		#region Construction
		public HorizontalRuler() : base()
		{}

		#endregion

		#region Methods'n'Properties

		private float OriginWidth
		{
			get
			{
				return this.OriginValue;
			}
		}

		public float LeadingSpace
		{
			get
			{
				return LeadingGap;
			}
			set
			{
				LeadingGap = value;
			}
		}

		public float TrailingSpace
		{
			get
			{
				return this.TrailingGap;
			}
			set
			{
				this.TrailingGap = value;
			}
		}

		public float LeftMargin
		{
			get
			{
				return this.LeftPadding;
			}
			set
			{
				this.LeftPadding = value;
			}
		}

		public float RightMargin
		{
			get
			{
				return this.RightPadding;
			}
			set
			{
				this.RightPadding = value;
			}
		}

		/// <summary>
		/// The origin area starts after the margin, left padding and zoomed leading gap, is inset 3
		/// px vertically and is tested with the scroll applied. left and right are filled only on a
		/// hit.
		/// </summary>
		private ZoneKind HitTest( Point pt, ref float left, ref float right )
		{
			ZoneKind res= ZoneKind.None;

			float width= ToHorizontalPixels( this.LeadingGap )*this.ZoomValue;

			float service= this.ToVerticalPixels( this.TrailingGap )*this.ZoomValue;
			float defaultW= this.ToVerticalPixels( this.OriginValue)*this.ZoomValue; //default band width

			RectangleF rc= ClientRectangle;
			rc.X += this.MarginValue + this.LeftPadding + width;

			rc.Width= defaultW;

			rc.Offset( -this.ScrollOffsetValue, 0 ); //scroll offset
			rc.Inflate( 0, -3 );

			if ( rc.Contains( (float)pt.X, (float)pt.Y ) )
			{
				rc.Offset( this.ScrollOffsetValue, 0 ); //restore scroll offset for caller
				res = ZoneKind.Band;
				left = rc.Left;
				right = rc.Right;
			}
			else
			{
				//checks if the corner pane was hit
				rc.X = 0;
				rc.Width = this.MarginValue;

				if ( rc.Contains( (float)pt.X, (float)pt.Y ) )
				{
					rc.Offset( this.ScrollOffsetValue, 0 ); //restore scroll offset for caller
					res = ZoneKind.Corner;
					left = rc.Left;
					right = rc.Right;
				}
			}

			return res;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The base handler runs before the hit test.
			base.OnMouseDown( e );

			if ( e.Button == MouseButtons.Left )
			{
				Point pt= Point.Empty;
				pt.X = e.X;
				pt.Y = e.Y;

				float left = 0;
				float right = 0;

				switch ( HitTest( pt, ref left, ref right ) )
				{
					default: //Client Rect
						break;
					case ZoneKind.Corner:
						if ( null != CornerHit )
							CornerHit( this, EventArgs.Empty );
						break;
					case ZoneKind.Band:
						this.selection = new HorizontalRulerSelection(this, left, right);
						break;
				}
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint( pe );

			System.Drawing.Graphics g = pe.Graphics;

			System.Drawing.RectangleF rc = ClientRectangle;

			float serv = this.ToHorizontalPixels( this.LeadingGap )*this.ZoomValue;
			float defaultW = this.ToVerticalPixels( this.TrailingGap )*this.ZoomValue;

			RectangleF paint;

			int initialNumber = 0;
			int tick = 1;

			// The corner pane is drawn only when there is a margin, inset 2 px, with a plain light
			// border for the Office2k3 theme and an etched 3D border otherwise.
			if ( this.MarginValue > 0 )
			{
				//corner pane
				Rectangle cr = new Rectangle(
					(int)(rc.Left), (int)(rc.Top),
					(int)this.MarginValue, (int)this.MarginValue );
				cr.Inflate( -2, -2 );

				switch (ThemeValue)
				{
					case ColorTheme.Office2k3:
						System.Drawing.Color col= ControlPaint.LightLight(
							System.Drawing.SystemColors.ActiveCaption );
						ControlPaint.DrawBorder(
							g,
							cr, col, ButtonBorderStyle.Solid);
						break;
					default:
						ControlPaint.DrawBorder3D(
							g,
							cr, Border3DStyle.Etched,
							Border3DSide.All);
						break;
				}
			}

			int size = (int)(this.ToHorizontalPixels( this.OriginValue )*this.ZoomValue);

			// Full layout rectangle: it begins after the margin and left padding, 3 px below the
			// top and 5 px shorter than the control, and it is wide enough for leading, origin,
			// trailing and right padding.
			RectangleF ds = new RectangleF(
				rc.Left + MarginValue + (int)LeftPadding,
				rc.Top + 3,
				serv + size + defaultW + (int)RightPadding,
				rc.Height - 5 );

			// se is inset 2 px more vertically and shifted by the scroll; all strips are cut from
			// it.
			RectangleF se= ds;
			se.Inflate(0, -2);
			se.Offset( -ScrollOffsetValue, 0 ); //offset the scroll location

			// The clip excludes the corner pane and 2 px top and bottom, so scrolled strips never
			// paint over the corner.
			RectangleF sc = rc;
			sc.Offset( this.MarginValue, 0 );
			sc.Size = new System.Drawing.SizeF(sc.Width-MarginValue, sc.Height);

			sc.Inflate(0, -2); //clipping region less the border
			g.IntersectClip( sc );

			paint = se;

			paint.Size = new System.Drawing.SizeF( 0, paint.Size.Height );
			g.FillRectangle( SystemBrushes.Control, paint );

			// The right padding is removed from se so the strips stop before it.
			se.Size = new System.Drawing.SizeF( se.Width- (int)RightPadding, se.Height);

			System.Drawing.SolidBrush forceBrush = new System.Drawing.SolidBrush(AccentColor);

			//leading width
			paint = se;
			paint.Size = new System.Drawing.SizeF( serv, paint.Height);

			g.FillRectangle( forceBrush, paint );
			// Leading ticks run in reverse from the strip's right edge, so numbers grow leftward
			// away from the origin.
			DrawTicks( g, paint, true );

			// se now starts after the leading strip and excludes the trailing one, so its right
			// edge is where the trailing strip begins.
			se = new RectangleF(
				se.Left + serv, se.Top,
				se.Width - serv - defaultW, se.Height);

			paint = se;
			paint.Size = new System.Drawing.SizeF( size, paint.Height );
			System.Drawing.SolidBrush normalBrush = new SolidBrush(HighlightColor);

			g.FillRectangle( normalBrush, paint );
			normalBrush.Dispose();

			//trailing width
			RectangleF trailingBounds = new System.Drawing.RectangleF(
				se.Right,
				se.Top,
				defaultW,
				se.Height );

			g.FillRectangle( forceBrush, trailingBounds );
			forceBrush.Dispose();

			// paint is widened over the trailing strip so one tick run covers origin and trailing
			// with continuous numbers.
			paint.Width = paint.Width + trailingBounds.Width;

			if ( -1 != this.HighlightIndex )
			{
				// HighlightStart is an offset from the origin's left edge and HighlightEnd is used
				// as a width. The rectangle is inset vertically and filled with the control
				// colour.
				RectangleF selected = new System.Drawing.RectangleF(
					paint.Left + this.HighlightStart, paint.Top + 1,
					this.HighlightEnd, paint.Height - 2 );
				selected.Inflate( 0, -1 );
				g.FillRectangle(
					SystemBrushes.Control,
					selected );
				DrawTickRange( g, paint, false, selected.Left, selected.Right, ref initialNumber, ref tick );
			}
			else
				DrawTickRange( g, paint, false, -1, -1, ref initialNumber, ref tick );

			// show all guides
			for( int i=0; i< this.Ticks.Count; i++ )
			{
				// Each guide position is converted and zoomed from the origin's left edge; guides
				// are drawn after the ticks, so they sit on top.
				float tmp = this.Ticks[i].Position;

				RectangleF guide = new RectangleF(
					paint.Left + this.ToHorizontalPixels( tmp )*this.ZoomValue, paint.Top + 1,
					1, paint.Height );
				g.FillRectangle( SystemBrushes.ControlDark, guide );
			}
		}//END RULER PAINT

		#region DrawTick and Proxys

		private void DrawTicks(Graphics g, RectangleF paint, bool reverse)
		{
			int initialNumber = 0;
			int tick = 1;

			this.DrawTickRange(g, paint, reverse, 0, 0, ref initialNumber, ref tick);
		}

		private void DrawHighlightedTicks(Graphics g, RectangleF paint, bool reverse, float highlightStart, float highlightEnd)
		{
			int initialNumber = 0;
			int tick = 1;

			this.DrawTickRange(g, paint, reverse, highlightStart, highlightEnd, ref initialNumber, ref tick);
		}

		// Draw all ticks of the horizontal ruler
		private void DrawTickRange(Graphics g, RectangleF paint, bool reverse, float highlightStart, float highlightEnd, ref int initialNumber, ref int tick)
		{
			// Inches and centimeters use DpiX; Document and Pixels use DpiY. At 96 DPI, zoom 1 and
			// ctx 8 each sub-step is 12 px.
			float ubDpi;
			switch(UnitsValue)
			{
				case Units.Inches: ubDpi = this.DpiX*this.ZoomValue/this.ctx; break;

				case Units.Centimeters: ubDpi = 100 * this.DpiX/254*this.ZoomValue/this.ctx; break;

				case Units.Document: ubDpi = DpiY*this.ZoomValue/this.ctx; break;
				case Units.Pixels: ubDpi = DpiY*this.ZoomValue/this.ctx; break;

				default: ubDpi = 1; break;
			}

			RectangleF rc = paint;

			// Plain ticks cover centre-1 to centre+2 vertically, and medium ticks centre-2 to
			// centre+4.
			RectangleF se = new RectangleF( rc.X, (rc.Top + rc.Bottom)/2, rc.Width, rc.Bottom - (rc.Top + rc.Bottom)/2 );
			RectangleF se2 = se;
			se.Y -= 1;
			se.Height = 3;
			se2.Y -= 2;
			se2.Height = 6;

			float end= reverse ? rc.Left: rc.Right ;
			float start= reverse ? rc.Right: rc.Left;

			float position = start;
			int number = initialNumber;
			int currentTick = tick;
			bool finished = false;

			while ( reverse ? position > end : position < end )
			{
				while ( currentTick < ctx )
				{
					position += reverse ? -ubDpi : ubDpi;
					if ( reverse ? position < end : position > end )
					{
						finished = true;
						break;
					}

					//Dont Draw If The Scale Is Too Small
					if(ubDpi>2)
					{
						RectangleF local;
						// The medium tick is fixed at sub-step 4 here, so with centimeters (ctx 4)
						// no medium tick appears because the inner loop stops at 3.
						if ( 4 == currentTick )
							local = se2;
						else
							local = se;
						local.X = (int)position;
						local.Width = 1;
						g.FillRectangle( SystemBrushes.ControlText, local );
					}

					currentTick++;
				}

				if ( finished )
					break;

				position += reverse ? -ubDpi : ubDpi;
				// In reverse the 0.005 tolerance keeps a label that lands on the left edge despite
				// float rounding from being dropped.
				if ( reverse ? position + 0.005 < end : position > end )
					break;

				number+=MinorTickEvery;
				currentTick=1;

				if ( reverse ? position + 0.005 >= end : position <= end )
				{
					string sRc = string.Format( "{0}", number );

					float left2 = position;
					// The label is centred horizontally on the tick position, with its top about
					// half a font height above the vertical centre.
					float top= (rc.Top+rc.Bottom) /2 - (Font.Height-1)/2;

					StringFormat fmt = StringFormat.GenericDefault;
					fmt.Alignment = StringAlignment.Center;
					fmt.LineAlignment = StringAlignment.Near;
					fmt.FormatFlags |= StringFormatFlags.NoWrap;

					g.DrawString( sRc, this.Font, SystemBrushes.ControlText, left2, top, fmt );
				}
			}

			// Counters are written back so a later call can continue numbering.
			initialNumber = number;
			tick = currentTick;
		}
		#endregion

		#endregion
	}
}

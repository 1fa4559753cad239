/*
 * Draws the vertical ruler beside the report designer and handles mouse input on it. Each band is
 * a splitter strip followed by the band's length converted to pixels. HitTest walks BandList top
 * to bottom and classifies a point as a splitter, a band's bottom edge or a band face; the mouse
 * handlers use that result to start a drag, raise SizeBand or BandSizeEnd, or create a selection.
 * A drag keeps its state in activeBand, DragOrigin and dragStartY across OnMouseDown, OnMouseMove
 * and OnMouseUp. Band index i maps to report section i-1, so band 0 is never dragged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DataDynamics.ActiveReports.Toolbar;
using DataDynamics.ActiveReports.Design;
using System.ComponentModel.Design;

namespace DataDynamics.ActiveReports
{
	internal class BandRuler : Ruler
	{
		#region Fields'n'Objects

		private const int SizeGripHeight = 3;

		/// <summary>
		/// Graphics DPI is captured on every OnPaint; OnMouseMove divides the drag distance by
		/// DpiY2, which stays 0 until the first paint.
		/// </summary>
		protected float DpiX2 = 0;
		protected float DpiY2 = 0;

		/// <summary>
		/// Backing delegates for the two events, invoked directly by the mouse handlers after a
		/// null check.
		/// </summary>
		private SectionEventHandler sizeBandHandler;
		private ReportEventHandler bandSizeEndHandler;
		private VerticalRulerSelection selection;

		internal event SectionEventHandler SizeBand
		{
			add { sizeBandHandler += value; }
			remove { sizeBandHandler -= value; }
		}

		internal event ReportEventHandler BandSizeEnd
		{
			add { bandSizeEndHandler += value; }
			remove { bandSizeEndHandler -= value; }
		}

		//band info
		protected BandInfoCollection BandList = new BandInfoCollection();
		protected float HeaderSpace = 0;
		protected float FooterSpace = 0;
		protected float TopInset = 0;
		protected float BottomInset = 0;

		//mouse positions
		protected Point DragOrigin = Point.Empty;

		//other
		private int activeBand = 0; //band whose size is being dragged
		private float dragStartY = 0; //the 'y' where the mouse went down on a band's splitter

		#endregion

		#region Construction
		public BandRuler() : base()
		{}

		#endregion

		#region Methods'n'Properties

		/// <summary>
		/// Setting the unit also sets the tick layout: ctx is the number of sub-steps per labelled
		/// step, the medium tick falls on sub-step MediumTickEvery, and each label adds
		/// MinorTickEvery. For inches that means 8 sub-steps, a medium tick at the 4th and labels
		/// 1, 2, 3; Document counts by 300 and Pixels by DpiY.
		/// </summary>
		public Units MeasureUnits
		{
			get
			{
				return UnitsValue;
			}
			set
			{
				UnitsValue = value;
				switch (UnitsValue)
				{
					case Units.Centimeters: ctx=4 ; MediumTickEvery=2; MinorTickEvery=1; break;
					case Units.Inches: ctx=8 ; MediumTickEvery=4; MinorTickEvery=1; break;
					case Units.Document: ctx = 8; MediumTickEvery=4; MinorTickEvery=300; break;
					case Units.Pixels: ctx=8 ; MediumTickEvery=4; MinorTickEvery=(int)DpiY; break;
				}

				// Repaints so the new scale shows at once.
				Invalidate();
			}
		}

		public BandInfoCollection Bands
		{
			get
			{
				return this.BandList;
			}
		}

		/// <summary>
		/// Sums each band's pixel length plus its splitter thickness without applying zoom; with
		/// two bands of thickness 3 and lengths converting to 96 and 48 px the result is 3+96+3+48
		/// = 150. With no bands it returns OriginValue unconverted, and OnPaint converts and zooms
		/// that value itself.
		/// </summary>
		private float GetBandsHeight()
		{
			float size = 0;

			int count= BandList.Count;

			if (count == 0)
				return this.OriginValue;

			BandInfo info;
			for (int i=0; i < count; i++)
			{
				info = BandList[i];

				size += this.ToVerticalPixels(this.HighlightingValue ? info.DynamicLength : info.Length);
				size += info.Thickness;
			}

			return size;
		}

		public float HeaderMargin
		{
			get
			{
				return HeaderSpace;
			}
			set
			{
				HeaderSpace = value;
			}
		}

		public float FooterMargin
		{
			get
			{
				return this.FooterSpace;
			}
			set
			{
				this.FooterSpace = value;
			}
		}

		public float TopPadding
		{
			get
			{
				return this.TopInset;
			}
			set
			{
				this.TopInset = value;
			}
		}

		public float BottomPadding
		{
			get
			{
				return this.BottomInset;
			}
			set
			{
				this.BottomInset = value;
			}
		}

		/// <summary>
		/// Classifies a client point and reports the band index; top and bottom are filled only for
		/// ZoneKind.Band and are returned without the scroll offset. Zones are tested per band in
		/// order: splitter, bottom 5 pixels, then face, so the first match wins.
		/// </summary>
		private ZoneKind HitTest( Point pt, out float top, out float bottom, out int band )
		{
			ZoneKind res=ZoneKind.None;
			top = 0;
			bottom = 0;
			band = 0;

			float width= ToHorizontalPixels( this.HeaderSpace )*this.ZoomValue;

			float service= this.ToVerticalPixels( this.FooterSpace )*this.ZoomValue;
			float defaultH= this.ToVerticalPixels( this.OriginValue)*this.ZoomValue; //default band height

			//get band-count
			int count= BandList.Count;
			// With no bands there is one default region starting below the margin, top inset and
			// zoomed header, one default band high and inset 3 px at each side.
			if ( count < 1 )
			{
				RectangleF rc= ClientRectangle;

				rc.Y+= this.MarginValue + this.TopInset + width;

				rc.Height= defaultH;

				rc.Offset( 0, -this.ScrollOffsetValue ); //scroll offset
				rc.Inflate( -3, 0 );

				if ( rc.Contains( (float)pt.X, (float)pt.Y ) )
				{
					rc.Offset( 0, +this.ScrollOffsetValue ); //restore scroll offset for caller
					res = ZoneKind.Band;
					top = rc.Top;
					bottom = rc.Bottom;
					band = 0;
				}
			}
			else
			{
				// t runs down the unscrolled layout; each rectangle is shifted by the scroll
				// offset only for the containment test.
				RectangleF rc;
				float t= 0; //track top and bottom of each smaller rect
				float b= 0;
				float r= 0;
				for ( int i=0; i < count; i++ )
				{
					BandInfo info= BandList[i];

					rc= ClientRectangle;

					rc.Y = t;
					rc.Height = (float)info.Thickness; //the splitter area above the band

					rc.Offset( 0, -this.ScrollOffsetValue );

					b = rc.Bottom;

					if ( rc.Contains( pt ) ) //mouse is on the splitter area
					{
						band = i;
						return ZoneKind.Splitter;
					}

					// After adding the thickness and length, t is the unscrolled bottom of band i,
					// kept in r for the face test.
					t+= info.Thickness;

					t+= this.ToVerticalPixels( this.HighlightingValue ? info.DynamicLength : info.Length );
					r= t;

					//test the bottom 5px of the band
					rc.Y = t - 5;
					rc.Height = 5;

					rc.Offset( 0, -this.ScrollOffsetValue );

					// The bottom strip overlaps the face, so testing it first lets a press near
					// the edge count as a resize grab.
					if ( rc.Contains( pt ) )
					{
						band = i;
						return ZoneKind.BandBottom;
					}

					//test the band face
					rc.Y = b + this.ScrollOffsetValue;
					// b is the scrolled splitter bottom, so the scroll offset is added back to
					// match the unscrolled r.
					rc.Height = r - rc.Y;

					rc.Offset( 0, -this.ScrollOffsetValue );

					// The face runs from the splitter bottom to r. For example, with scroll 0,
					// thickness 3 and 96 px of length it covers 3 to 99.
					if ( rc.Contains( pt ) )
					{
						band = i;
						top = b + this.ScrollOffsetValue;
						bottom = r;
						return ZoneKind.Band;
					}
				}//end for
			}

			return res;
		}

		/// <summary>
		/// Only left presses act. activeBand is reset to -1 first so a stale value from an earlier
		/// drag is not reused.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Left )
			{
				Point pt= Point.Empty;
				pt.X = e.X;
				pt.Y = e.Y;

				this.activeBand = -1;

				float top = 0;
				float bottom = 0;
				int band= 0;

				switch ( HitTest( pt, out top, out bottom, out band ) )
				{
					default: //Client Rect
						break;

					case ZoneKind.Splitter:

						if ( band <= -1 )
						{
							break;
						}
						//track so we can hit test against it later too...
						this.DragOrigin = pt;
						// A multi-click on a splitter releases capture and raises SizeBand with
						// the final flag true and screen coordinates instead of starting a drag.
						if ( 1 < e.Clicks )
						{
							//user may enter a value for this band
							if ( base.Capture )
								base.Capture = false;

							if ( sizeBandHandler != null )
							{
								pt = PointToScreen( pt );
								sizeBandHandler( this, new BandHitEventArgs( band, pt, 0, true ) );
							}
						}
						else if ( band > 0 )
						{
							//inherited sections can not be resized
							bool pass = false;
							// Assumes Parent is a ReportDesignerView; any other parent throws on
							// this cast.
							ReportDesignerView view = (ReportDesignerView)this.Parent;
							// && binds tighter than ||, so this reads (Inheritance and Report set)
							// or (Report set and it is a master report).
							if ( view.Inheritance != null && view.Report != null || view.Report != null && view.Report.MasterReport )
							{
								// Band i sits below section i-1, so the splitter being pressed
								// resizes the section above it.
								Section section = view.Report.Sections[band-1];

								if ( section != null )
									if ( view.Inheritance != null && view.Inheritance.GetInheritanceAttribute( (IComponent)section ).InheritanceLevel != InheritanceLevel.NotInherited ||
										( section is Detail && view.Report.MasterReport ) )
									{
										pass = true;
									}
							}
							if ( pass )
								break;

							// dragStartY keeps the press position for the total delta reported on
							// mouse up, while DragOrigin moves with each step of the drag.
							this.dragStartY = pt.Y;

							this.activeBand = band;

							// Capture keeps mouse moves coming to the ruler while dragging outside
							// it.
							base.Capture = true;
						}
						break;

					case ZoneKind.BandBottom:
						if ( sizeBandHandler != null )
						{
							pt = PointToScreen( pt );
							// A press on a band's bottom edge raises SizeBand at once with delta 0
							// and never starts a drag; band 0 is skipped.
							if ( band > 0 )
							{
								sizeBandHandler( this, new BandHitEventArgs( band, pt, 0, true ) );
							}
						}
						break;

					case ZoneKind.Band:
						this.selection = new VerticalRulerSelection(this, top, bottom, band);
						break;
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			//test for size action, resize view area
			if ( e.Button == MouseButtons.Left )
			{
				float tmp;
				BandInfo info;
				Point pt= new Point( e.X, e.Y );

				// During a drag, moves of 3 px or less are ignored. tmp is positive when the mouse
				// moves up, which shrinks the band above the splitter.
				if ( Capture && this.activeBand > 0 )
				{
					if ( Math.Abs( pt.Y - DragOrigin.Y) > 3)
					{
						tmp = DragOrigin.Y - pt.Y; //size difference
						info = Bands[this.activeBand-1];
						// Pixel delta is divided by the DPI into length units; with DpiY2 96,
						// dragging down 48 px gives tmp -48 and adds 0.5. The result is clamped to
						// at least 0.1.
						float temp = info.Length - ( tmp/DpiY2 );
						if ( temp < 0.1f )
						{
							temp = 0.1f;
						}
						info.Length = temp;

						// Moving DragOrigin makes each event report only the step since the
						// previous one, passed on as (int)tmp.
						this.DragOrigin.Y = pt.Y;

						Invalidate();

						if ( this.sizeBandHandler != null )
						{
							pt = PointToScreen( pt );
							this.sizeBandHandler( this, new BandHitEventArgs( this.activeBand, pt, (int)tmp, false ) );
						}
					}
					// Returning here leaves the cursor unchanged for the whole drag.
					return;
				}

				float top;
				float bottom;
				int band;
				switch ( HitTest( pt, out top, out bottom, out band ) )
				{
					default: //client rect
						Cursor = Cursors.Default;
						break;
					case ZoneKind.Splitter:
					case ZoneKind.BandBottom:
						Cursor.Current = Cursor = Cursors.VSplit;
						break;
					case ZoneKind.Band:
						Cursor.Current = Cursor = Cursors.Arrow;
						break;
				}
			}
		}//OnMouseMove

		/// <summary>
		/// EventArgs carries no position, so the point comes from the current cursor. A splitter
		/// double-click can raise both SizeBand from OnMouseDown and BandSizeEnd here, with delta 0
		/// and the flag true.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);

			Point pt= base.PointToClient( Cursor.Position );

			int band= -1;
			float top;
			float bottom;

			switch ( this.HitTest( pt, out top, out bottom, out band ) )
			{
				default: //Client Rect
					break;

				case ZoneKind.Splitter:
					//show the band size editor
					if ( null != bandSizeEndHandler )
						bandSizeEndHandler( this, new BandSizeEndEventArgs(band, 0, true));
					break;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Left )
			{
				if ( Capture )
				{
					Capture = false;

					if ( this.activeBand > 0 ) //have we sized this area?
					{
						// Total delta over the whole drag, positive when the splitter ended above
						// where it was pressed. activeBand is not cleared here; the next press
						// resets it.
						float tmp = this.dragStartY - e.Y;

						if ( null != bandSizeEndHandler )
							bandSizeEndHandler( this, new BandSizeEndEventArgs(this.activeBand, tmp));
					}
				}
			}
			else
			{//cancel the operation
				// Any other button only releases capture and raises no event, so an unfinished
				// drag ends without BandSizeEnd.
				if ( Capture )
				{
					Capture = false;
				}
			}
		}

		/// <summary>
		/// Paints top to bottom: top inset, header strip in AccentColor, band area in
		/// HighlightColor, footer strip, bottom inset. All header and footer sizes are converted
		/// and zoomed.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint( pe );

			Graphics g= pe.Graphics;
			DpiX2 = g.DpiX;
			DpiY2 = g.DpiY;

			RectangleF rc= ClientRectangle; //full client rect
			float service = ToVerticalPixels( this.HeaderSpace )*this.ZoomValue;
			float height = this.ToVerticalPixels( this.FooterSpace )*this.ZoomValue;

			float initialNumber = 0;
			float tick = 1;

			int size;
			RectangleF paint;

			//inches and centimeters leave room at the sides so the corners are refreshed
			RectangleF temp = rc;
			// Inches and centimeters draw 2 px in from each side so the corners get refreshed.
			switch(UnitsValue)
			{
				case Units.Centimeters:
				case Units.Inches:
					temp.X = temp.X+2;
					temp.Width = rc.Width-4;
					break;
				default:
					break;
			}

			//get size of the bands present
			size = this.BandList.Count == 0 ? (int)(ToVerticalPixels(this.GetBandsHeight()) * ZoomValue) : (int)this.GetBandsHeight();

			//set the rect to the size of the total viewable band area
			temp.Height = TopInset+service+size+height+BottomInset;

			// TempRect covers only the part between the top and bottom insets; SRect covers
			// everything and becomes the clip, inset 2 px at each side.
			RectangleF TempRect = temp;
			TempRect.Y += this.TopInset;
			TempRect.Height = temp.Height-BottomInset-TopInset;

			TempRect.Inflate(-2,0);

			RectangleF SRect = temp;
			SRect.Inflate(-2,0);

			g.IntersectClip(SRect);

			SolidBrush forceBrush = new SolidBrush(this.AccentColor);

			int bandCount = this.BandList.Count;
			// The header strip is filled and ticked only when there are no bands; its ticks run
			// bottom up.
			if (bandCount == 0)
			{
				TempRect.Offset(0, -this.ScrollOffsetValue);
				paint = TempRect;
				paint.Height = service;
				g.FillRectangle(forceBrush, paint);

				DrawTicks( g, paint, true );
			}

			//adjust client rect to inside paint area
			TempRect.Y += service;
			// TempRect now starts below the header and excludes both header and footer.
			TempRect.Height -= height + service;

			paint = TempRect;
			paint.Height = size;

			SolidBrush backBrush = new SolidBrush(this.HighlightColor);

			g.FillRectangle(backBrush, paint); //the total size of the bands without the margins
			backBrush.Dispose();

			paint = TempRect;
			paint.Height = size;

			SolidBrush darkBrush = new SolidBrush(this.BorderColor);

			// If no bands are present
			if (0 == bandCount)
			{
				// Footer strip placed right under the band area.
				RectangleF sRc = TempRect;

				sRc.Y = sRc.Bottom;

				sRc.Height = height;

				g.FillRectangle(forceBrush, sRc);

				// initialNumber and tick are shared by both calls, so the footer's numbers carry
				// on from the band area instead of restarting.
				this.DrawTickRange(g, paint, false, -1, -1, ref initialNumber, ref tick);
				this.DrawTickRange(g, sRc, false, -1, -1, ref initialNumber, ref tick);
			}
			else
			{
				RectangleF next = paint;

				// addTop is the unscrolled running top, advanced by each splitter thickness and
				// band length.
				float addTop = (float)next.Top;
				BandInfo info;

				RectangleF local;
				float thickness;

				Section currentSection = null;
				ReportDesignerView view = (ReportDesignerView)Parent;

				for (int i = 0; i < bandCount; i++)
				{
					info = BandList[i];
					local = next;

					// Truncating to a whole pixel keeps splitter edges sharp.
					local.Y = (float)(int)addTop;
					local.Height = info.Thickness;

					local.Offset(0, -ScrollOffsetValue);

					addTop += info.Thickness;

					//inherited sections get no size indicator
					bool combine = false;
					// Same inherited or master Detail test as OnMouseDown; such bands get no grip,
					// matching the fact that they cannot be dragged.
					if (view.Inheritance != null
						&& view.Report != null
						|| view.Report != null
						&& view.Report.MasterReport)
					{
						if (i != 0)
						{
							currentSection = view.Report.Sections[i - 1];
							if (currentSection != null)
							{
								if (view.Inheritance != null && view.Inheritance.GetInheritanceAttribute((IComponent)currentSection).InheritanceLevel != InheritanceLevel.NotInherited ||
									(currentSection is Detail && view.Report.MasterReport))
								{
									combine = true;
								}
							}
						}
					}

					// Band 0 never gets a grip.
					this.DrawBand(g, darkBrush, local, (i!=0 && !combine));

					local.Y = addTop;
					thickness = this.ToVerticalPixels(this.HighlightingValue ? info.DynamicLength : info.Length);

					local.Height = thickness;

					local.Offset(0, -ScrollOffsetValue);

					if (this.HighlightIndex == i) //user selected
					{
						RectangleF selected = local;

						// HighlightStart is an offset from the band top and HighlightEnd is used
						// as a height, not an end coordinate.
						selected.Y += this.HighlightStart;
						selected.Height = this.HighlightEnd;

						selected.Inflate(-1, 0);

						g.FillRectangle(darkBrush, selected);

						this.DrawHighlightedTicks(g, local, false, selected.Top, selected.Bottom);
					}
					else
					{
						// DrawTicks starts a fresh counter, so each band's numbering restarts at
						// zero.
						this.DrawTicks(g, local, false);
					}

					addTop += thickness;
				}//END FOR

			}//END IF

			darkBrush.Dispose();
			forceBrush.Dispose();
		}//END RULER PAINT

		#region DrawTick and Proxys

		private void DrawTicks(Graphics g, RectangleF paint, bool reverse)
		{
			float number = 0;
			float tick = 1;

			// Fresh counters are used so numbering starts at 0 with the first sub-step.
			this.DrawTickRange(g, paint, reverse, 0, 0, ref number, ref tick);
		}

		private void DrawHighlightedTicks(Graphics g, RectangleF paint, bool reverse, float highlightStart, float highlightEnd)
		{
			float number = 0;
			float tick = 1;

			this.DrawTickRange(g, paint, reverse, highlightStart, highlightEnd, ref number, ref tick);
		}

		// Draw all ticks of the vertical ruler
		private void DrawTickRange(Graphics g, RectangleF paint, bool reverse, float highlightStart, float highlightEnd, ref float initialNumber, ref float tick)
		{
			// ubDpi is the pixel gap between sub-ticks: one unit's DPI times zoom split into ctx
			// steps. Centimeters scale by 100/254 because an inch is 2.54 cm. At 96 DPI and zoom
			// 1, inches give 96/8 = 12 px and centimeters about 37.8/4 ≈ 9.45 px.
			float ubDpi;
			switch(UnitsValue)
			{
				case Units.Document: ubDpi = DpiY*this.ZoomValue/this.ctx; break;
				case Units.Pixels: ubDpi = DpiY*this.ZoomValue/this.ctx; break;

				case Units.Inches: ubDpi = DpiY*this.ZoomValue/this.ctx; break;

				case Units.Centimeters: ubDpi = 100 * DpiY/254*this.ZoomValue/this.ctx; break;
				default: ubDpi = 1; break;
			}

			RectangleF rc= paint;

			RectangleF se = Rectangle.Empty;
			// Tick marks start just left of the horizontal centre: plain ticks are 3 px wide and
			// medium ticks 6 px wide.
			se.X = (rc.Left+rc.Right)/2;
			se.Y = rc.Y;
			se.Width = rc.Right- se.X;
			se.Height = rc.Height;

			RectangleF se2 = se;

			se.X -= 1;
			se.Width = 3;

			se2.X -= 2;
			se2.Width = 6;

			// In reverse mode the walk runs from the bottom edge upward.
			float end= reverse?rc.Top:rc.Bottom;
			float start= reverse?rc.Bottom:rc.Top;

			float position = start;
			float number = initialNumber;
			float currentTick = tick;
			bool finished = false;

			// Each outer pass draws sub-ticks 1 to ctx-1, then takes one more step to the labelled
			// position and adds MinorTickEvery. With inches that is seven marks, the 4th one
			// wider, then the label 1 at 96 px.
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
						if ( MediumTickEvery == currentTick )
							local = se2;
						else
							local = se;
						local.Y = (int)position;
						local.Height = 1f;
						g.FillRectangle( SystemBrushes.ControlText, local );
					}

					currentTick++;
				}

				if ( finished )
					break;

				position += reverse ? -ubDpi : ubDpi;
				if ( reverse ? position < end : position > end )
					break;

				number+=MinorTickEvery;
				currentTick=1;

				if ( reverse ? position >= end : position <= end )
				{
					string sRc = string.Format( "{0}", number );

					float left= (rc.Left+rc.Right) /2 + 1;
					// The label's horizontal centre sits 1 px right of the ruler's centre, and its
					// top is raised by about half a font height so it centres on the position.
					float top2= position - (Font.Height-1)/2;

					StringFormat fmt = StringFormat.GenericDefault;
					fmt.Alignment = StringAlignment.Center;
					fmt.LineAlignment = StringAlignment.Near;
					fmt.FormatFlags |= StringFormatFlags.NoWrap;

					g.DrawString( sRc, this.Font, SystemBrushes.ControlText, left, top2, fmt );
				}
			}

			// Writing the counters back lets a following call continue the same numbering.
			initialNumber = number;
			tick = currentTick;
		}

		// Draws a band's splitter area, with a grip when it can be dragged
		private void DrawBand( Graphics g, Brush backBrush, RectangleF rc, bool trackIndic )
		{
			// Fills the splitter strip and draws a raised border. When trackIndic is true it adds
			// a grip of dark and light 1 px lines.
			g.FillRectangle( backBrush, rc );

			Rectangle sec= new Rectangle( (int)rc.X, (int)rc.Y, (int)rc.Width, (int)rc.Height );

			ControlPaint.DrawBorder3D( g, sec, Border3DStyle.RaisedInner, Border3DSide.All);

			if ( !trackIndic )
				return;

			float w= rc.Width;
			rc.X+= 2;
			rc.Width= w-5;
			// The grip lines fall at centre-2 (dark), centre-1 (light), centre+1 (dark) and
			// centre+2 (light); each light line is shifted 1 px right and made 1 px narrower.
			rc.Y = (rc.Bottom + rc.Top)/2 -2;
			rc.Height = 1;
			g.FillRectangle( SystemBrushes.ControlDarkDark, rc );

			rc.Offset( 0, 1 );
			rc.X++;
			rc.Width = w-6;
			g.FillRectangle( SystemBrushes.ControlLightLight, rc );

			rc.X--;
			rc.Width = w-5;
			rc.Offset( 0, 2 );
			g.FillRectangle( SystemBrushes.ControlDarkDark, rc );

			rc.Offset( 0, 1 );
			rc.X++;
			rc.Width = w-6;
			g.FillRectangle( SystemBrushes.ControlLightLight, rc );
		}

		#endregion

		#endregion
	}
}

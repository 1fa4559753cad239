/*
 * Draws one wall of the plot area, the plane spanned by two primary axes. The draw pass sets that
 * plane on the GraphicsDevice and draws the backdrop, either as a box with thickness or as a flat
 * rectangle. When the wall has thickness, it also puts grid lines on the wall's edge faces. It
 * then draws in a fixed order: bands that lie under the grid, the tick grid lines of both axes and
 * their opposite axes, and finally bands marked DrawOnTop. The bands come from the gridLines
 * collection, which other code fills directly; PlotWall reads each band's primaryAxis, which
 * WallGridLine.Prepare sets.
 */
using System;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;
using ChartRendering.Shapes;

namespace ChartCore
{
	#region Class PlotWall

	/// <summary>
	/// Summary description for Wall.
	/// </summary>
	internal class PlotWall: HideableElement
	{
		#region Fields

		private CoreAxis firstAxis=null;
		private CoreAxis secondAxis=null;
		private CoreAxis oppositeFirstAxis=null;
		private CoreAxis oppositeSecondAxis=null;
		/// <summary>
		/// Defaults to 10 and takes effect only when a backdrop is drawn and the projection is not
		/// Identical.
		/// </summary>
		private float wallThickness=10F;
		private BackdropElement backdrop=null;
		/// <summary>
		/// Filled by other code; null or empty means no bands are drawn.
		/// </summary>
		internal WallGridLineCollection gridLines = null;
		#endregion

		#region Constructors
		/// <summary>
		/// Assigns through the property setters, so a non-primary axis throws here.
		/// </summary>
		public PlotWall(CoreAxis axis1, CoreAxis axis2): base()
		{
			FirstAxis=axis1;
			SecondAxis=axis2;
		}
		#endregion

		#region Properties
		public BackdropElement Backdrop
		{
			get{return backdrop;}
			set{backdrop=value;}
		}

		public CoreAxis FirstAxis
		{
			get{return firstAxis;}
			set
			{
				// Throws on null as well, because value.IsPrimary is read before any null check.
				if(!value.IsPrimary)
					throw new ArgumentException("Wall.Axis should be primary axis");
				else
					firstAxis=value;
			}
		}

		public CoreAxis SecondAxis
		{
			get{return secondAxis;}
			set
			{
				if(!value.IsPrimary)
					throw new ArgumentException("Wall.Axis should be primary axis");
				else
					secondAxis=value;
			}
		}

		public CoreAxis OppositeFirstAxis
		{
			get{return oppositeFirstAxis;}
			set
			{
				// Opposite axes may be null, but a non-null axis must still pass the IsPrimary check.
				if (value != null && !value.IsPrimary)
					throw new ArgumentException("Wall.Axis should be primary axis");
				else
					oppositeFirstAxis = value;
			}
		}

		public CoreAxis OppositeSecondAxis
		{
			get{return oppositeSecondAxis;}
			set
			{
				if (value != null && !value.IsPrimary)
					throw new ArgumentException("Wall.Axis should be primary axis");
				else
					oppositeSecondAxis = value;
			}
		}

		public float Thickness
		{
			get { return wallThickness; }
			set { wallThickness = value; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// An empty override: nothing is prepared here, and base.Prepare is not called.
		/// </summary>
		public override void Prepare(GraphicsDevice device)
		{
		}

		protected override void draw(GraphicsDevice device)
		{
            if (!Visible)
                return;

			// The wall normal, negated when the device swaps axes.
			Vector3d xAxis=Vector3d.VectorProduct(firstAxis.Axis, secondAxis.Axis);
			if(device.SwapAxes)
				xAxis=Vector3d.Negate(xAxis);

			// In Identical projection, only a wall whose normal has a Z component gets grid lines
			// and a flat backdrop; any other projection draws them for every wall.
			bool drawGrid = (xAxis.Z!=0.0F || device.ProjectionType!=ProjectionType.Identical);

			using(new ChartUtil.RegisteredDrawScope(this, device))
			{
				// draw back plane
				if(Backdrop!=null)
				{
					// Set on the element's backdrop before the clone below is taken.
					Backdrop.Backdrop.IsInvertedY = true;
				}
				// From here on, coordinates run along the two axes, with the origin at
				// Vector3d.Zero.
				device.SetPlane(Vector3d.Zero, firstAxis.Axis, secondAxis.Axis);
				float thickness=0.0F;
				if(Backdrop!=null)
				{
					// The backdrop covers 0 to Size along each axis.
					RectangleF rect=new RectangleF(0, 0, firstAxis.Size, secondAxis.Size);
					// The fit is applied to a clone, so Backdrop.Backdrop itself is not refitted.
					Backdrop bd=(Backdrop)Backdrop.Backdrop.Clone();
					bd.FitToRectangle(rect);
					GraphicShape bdps=null;
					// A box with depth needs a positive thickness and a non-Identical projection.
					// Otherwise a flat rectangle is drawn only when drawGrid holds, and nothing is
					// drawn if it does not.
					if(wallThickness>0.0F && device.ProjectionType!=ProjectionType.Identical)			
					{
						bdps=new BoxShape(null, bd, rect);
						thickness=wallThickness;
						bool treeD = (Vector3d.ScalarProduct(Vector3d.VectorProduct(firstAxis.Axis, secondAxis.Axis), Vector3d.UnitZ)!=0.0F);
						// In orthogonal projection with depth, the thickness is divided by 1 plus
						// the length of (OffsetX, OffsetY); with 3 and 4 it becomes thickness/6.
						if(device.ProjectionType==ProjectionType.Orthogonal && treeD)
							thickness/=1f+(float)Math.Sqrt(device.OffsetX*device.OffsetX + device.OffsetY*device.OffsetY);
						((BoxShape) bdps).Depth = thickness;
					}
					else
					{
						if(drawGrid)
							bdps=new RectangleShape(null, bd, rect);
					}
					if(bdps!=null)
						bdps.Draw(device);
				}
				// thickness is still 0 unless the box branch ran, so the edge faces get grid lines
				// only when a Backdrop is set and drawn as a box.
				if(thickness>0.0F && device.ProjectionType!=ProjectionType.Identical)
				{
					//left plane
					Vector3d yAxis=Vector3d.VectorProduct(secondAxis.Axis, firstAxis.Axis);
					if(device.SwapAxes)
						yAxis=Vector3d.Negate(yAxis);		
					// The left edge face sits at the far end of the first axis and carries the
					// second axis's grid lines.
					Vector3d yz=Vector3d.Multiply(firstAxis.Axis, firstAxis.Size);
					// Each side plane is set and its grid lines drawn only when IsPlaneOrientedToObserver accepts the
					// plane.
					if(device.IsPlaneOrientedToObserver(yz, secondAxis.Axis, Vector3d.Negate(yAxis)))
					{
						device.SetPlane(yz, secondAxis.Axis,yAxis);
						DrawAxisGridLines(device, secondAxis, thickness, true);
					}
		
					//bottom plane
					Vector3d xz=Vector3d.Multiply(secondAxis.Axis, secondAxis.Size);
					if(device.IsPlaneOrientedToObserver(xz, firstAxis.Axis, yAxis))
					{
						device.SetPlane(xz, firstAxis.Axis, yAxis);
						DrawAxisGridLines(device, firstAxis, thickness, true);
					}
				}
			}

			// Bands and grid lines need both drawGrid and the PlotArea visibility test for this
			// wall.
			if(drawGrid && PlotArea.IsWallVisible(device, this))
			{
				// Restores the wall plane, which the edge faces above may have replaced.
				device.SetPlane(Vector3d.Zero, firstAxis.Axis, secondAxis.Axis);
				DrawWallGridLines(device, false);

                if (firstAxis != null && secondAxis != null)
                {
                    // The first axis's lines run the second axis's GridLineLength, and the other
                    // way round. With isAxis1 true a line sits at x equal to the tick position,
                    // and with false at y; the opposite axes reuse the length and orientation of
                    // their partners.
                    DrawAxisGridLines(device, firstAxis, secondAxis.GridLineLength, true);
                    if (oppositeFirstAxis != null)
                        DrawAxisGridLines(device, oppositeFirstAxis, secondAxis.GridLineLength, true);

                    DrawAxisGridLines(device, secondAxis, firstAxis.GridLineLength, false);
                    if (oppositeSecondAxis != null)
                        DrawAxisGridLines(device, oppositeSecondAxis, firstAxis.GridLineLength, false);
                }
                // Bands with DrawOnTop set are drawn last, over the axis grid lines.
                DrawWallGridLines(device, true);
            }
        }
        
        /// <summary>
        /// Each band is a strip between StartValue and EndValue on its Axis, repeated across every
        /// wall axis that is not parallel to its primary axis. drawOnTopOfGrid selects which bands
        /// this pass draws.
        /// </summary>
        private void DrawWallGridLines(GraphicsDevice device, bool drawOnTopOfGrid)
        {
            if (gridLines == null || gridLines.Count == 0)
                return;

            foreach (WallGridLine plane in gridLines)
            {
                if (!plane.Visible || drawOnTopOfGrid != plane.DrawOnTop)
                    continue;
                // A band whose primary axis is orthogonal to both wall axes is perpendicular to
                // the wall's plane, so it is skipped.
                if (AreOrthogonal(this.firstAxis, plane.primaryAxis) && AreOrthogonal(this.secondAxis, plane.primaryAxis)) continue;
                AxisList nonParallelAxes = new AxisList();
                // A band on the first axis, or on its opposite, spans across the second axis, and
                // the other way round; a band on any other axis spans both.
                if (plane.primaryAxis == this.firstAxis || plane.primaryAxis == this.oppositeFirstAxis)
                    nonParallelAxes.Add(this.secondAxis);
                else if (plane.primaryAxis == this.secondAxis || plane.primaryAxis == this.oppositeSecondAxis)
                    nonParallelAxes.Add(this.firstAxis);
                else
                {
                    nonParallelAxes.Add(this.firstAxis);
                    nonParallelAxes.Add(this.secondAxis);
                }
                AxisList axesToDraw = new AxisList();
                // A non-empty Axes list narrows the spans to those listed axes whose Direction
                // matches one of the non-parallel axes. Each listed axis is added at most once.
                if (plane.Axes.Count > 0)
                {
                    foreach (CoreAxis axis in plane.Axes)
                    {
                        AxisDirection axisGroup = axis.Direction;
                        foreach (CoreAxis nonParallelAxis in nonParallelAxes)
                        {
                            if (nonParallelAxis.Direction == axisGroup)
                            {
                                axesToDraw.Add(axis);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    axesToDraw = nonParallelAxes;
                }
                float val1 = (float)Math.Round(plane.Axis.ToWorldFromValue(plane.StartValue), 0); // Note: translation can produce value like 209.99998474121096 (TRS2005 #75046)
                float val2 = (float)Math.Round(plane.Axis.ToWorldFromValue(plane.EndValue), 0);
                // Positions are rounded to whole units. If the start maps to 210 and the end to
                // 150, dim is 150 and size is 61; the +1 keeps both ends inside the strip.
                float dim = Math.Min(val1, val2);
                float size = Math.Abs(val2 - val1) + 1;
                // A primary axis orthogonal to the second axis lies along the first one, so the
                // strip takes its x range from the band and its y range from the crossing axis;
                // otherwise the roles swap.
                bool isAxis1 = AreOrthogonal(plane.primaryAxis, this.secondAxis);
                // A NaN from the value-to-world conversion skips the band.
                if (!float.IsNaN(dim) && !float.IsNaN(size))
                {
					using(new ChartUtil.RegisteredDrawScope(plane, device)) {
						foreach (CoreAxis axis in axesToDraw)
						{
							RectangleF rect;
							if (isAxis1)
								rect = new RectangleF(dim, axis.WorldStart, size, axis.Size + 1);
							else
								rect = new RectangleF(axis.WorldStart, dim, axis.Size + 1, size);
							// The same band element is given new bounds and drawn once per
							// crossing axis.
							plane.SetBoundRect(device, rect);
							plane.Draw(device);
						}
					}
                }
            }
        }

		/// <summary>
		/// Child axes in CustomAxes are drawn first, then the minor and major ticks of the axis.
		/// </summary>
		private void DrawAxisGridLines(GraphicsDevice device, CoreAxis axis, float gridLineWidth, bool isAxis1)
		{
            // An invisible axis also hides the grid lines of its custom child axes, because the
            // recursion below is skipped.
            if (!axis.Visible)
                return;

            if (axis.CustomAxes != null)
			{
				foreach(CoreAxis a in axis.CustomAxes)
					DrawAxisGridLines(device, a, gridLineWidth, isAxis1);			
			}
			DrawTickGridLines(device, axis.MinorTick, axis, gridLineWidth, isAxis1);
			DrawTickGridLines(device, axis.MajorTick, axis, gridLineWidth, isAxis1);
		}

        private void DrawTickGridLines(GraphicsDevice device, AxisTick tick, CoreAxis axis, float gridLineWidth, bool isAxis1)
        {
            // Nothing is drawn for a hidden tick, a non-positive step, or a grid line that is
            // missing or has no weight, style 0 or a transparent colour.
            if (!tick.Visible || tick.Step <= 0 || tick.GridLine == null ||
                tick.GridLine.Weight <= 0 || tick.GridLine.Style == 0 ||
                tick.GridLine.Color == System.Drawing.Color.Transparent)
                return;
            LineDrawCommand line = new LineDrawCommand(tick.GridLine, null);
            int nTicks;
            double val;
            // GetTicks supplies the first tick value, and the loop walks from it up to EndValue
            // inclusive.
            axis.GetTicks(tick, out val, out nTicks);

            // Starting at float.MinValue guarantees that the first tick is drawn.
            float s_p = float.MinValue;
            // The step Step must be positive, or the loop would never end; the check above ensures
            // it.
            for (; val <= axis.EndValue; val += tick.Step)
            {
                float pos = (float)(System.Math.Round(axis.ToWorldFromValue(val), 0));
                // A tick within 2 units of the last drawn line is skipped. Positions 100, 101 and
                // 103 draw at 100 and 103, because 103 is compared with 100, not with the skipped
                // 101.
                if (Math.Abs(pos - s_p) < 2) continue;
                s_p = pos;
                // Coordinates are in the plane the caller set; each line runs from 0 to
                // gridLineWidth across the axis.
                line.Points = !isAxis1 ? new PointF[] { new PointF(0, pos), new PointF(gridLineWidth, pos) } : new PointF[] { new PointF(pos, 0), new PointF(pos, gridLineWidth) };
                device.DrawShape(line);
            }//for
        }

		/// <summary>
		/// Uses the same wall plane as the backdrop and the grid.
		/// </summary>
		protected override void PreparePlaneSettings(GraphicsDevice device)
        {
            device.SetPlane(Vector3d.Zero, firstAxis.Axis, secondAxis.Axis);
        }

        /// <summary>
        /// With float.Epsilon as the tolerance, only a dot product of practically exact zero
        /// counts. (1,0,0) and (0,1,0) give 0 and pass, while a product of 0.001 does not; both
        /// axes must be non-null.
        /// </summary>
        private bool AreOrthogonal(CoreAxis axis1, CoreAxis axis2)
        {
            return Math.Abs(Vector3d.ScalarProduct(axis1.Axis, axis2.Axis)) <= float.Epsilon;
        }

		#endregion
	}

	#endregion
}

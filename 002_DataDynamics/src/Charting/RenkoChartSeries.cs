/*
 * Draws Renko bricks. drawSeriesView walks the visible values of the first data series, and each
 * value adds one brick from the previous extreme to the new value, marked up or down.
 * CreateRenkoShape turns the brick rectangle into a shape with the direction's backdrop and the
 * style's grid line. The shapes are sorted and then drawn together inside a registered draw scope.
 * Renko3DChartSeries turns sorting on and returns RenkoBrick shapes.
 */
using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	/// <summary>
	/// Represents Renko series view plugin.
	/// </summary>
	internal class RenkoChartSeries : UpDownSeriesBase
	{
		/// <summary>
		/// Bricks start 10% into their slot and take 80% of its width, leaving equal margins.
		/// </summary>
		private const float BrickMargin = 0.1f;

		#region Constructors and initializing

		//Protected constructor
		protected RenkoChartSeries( ChartCore.ChartLayer layer, bool performShapeSort ) : base( layer, performShapeSort ) { }

		// Construct chart layer.
		public RenkoChartSeries( ChartCore.ChartLayer layer ) : this( layer, false ){ }

		#endregion

		#region Abstract members implementation
		/// <summary>
		/// Draws segment of the series with specified series number, and series index.
		/// </summary>
		/// <param name="device">Device context to draw on.</param>
		/// <param name="seriesView">Parent series view object.</param>
		/// <param name="seriesNo">Overall index of the series.</param>
		protected override void drawSeriesView(GraphicsDevice device, ChartCore.ChartSeries seriesView, int seriesNo)
		{
			ChartData.IDataSeries ct = seriesView.FirstPoint;

			int first, last;
			this.Layer.AxisX.GetPointsRange(out first, out last);
			if (first < 0)
			{
				last += first;
				first = 0;
			}

			last = System.Math.Min(last, ct.LastIndex - first);
			// Negative first indexes are folded in, and at least two values are needed.
			if (last < 2)
				return;

			ArrayList shapes = new ArrayList();

			float prev = (float) ct[first];
			float min = prev, max = prev;
			//Highest analysis
			for (int p=1; p<last; p++)
			{
				double current = ct[first+p];
				SwingDirection dir;
				// Only a value above the running max makes an up brick; ties go down. For 10, 15,
				// 8: 15 gives a brick from 10 to 15, and 8 gives one from 8 to 10.
				if (current > max)
				{
					dir = SwingDirection.Up;
					min = max;
					max = (float) current;
				}
				else
				{
					dir = SwingDirection.Down;
					max = min;
					min = (float) current;
				}

				float left, right;
				// The brick for value p sits in the slot of point p - 1.
				this.Layer.AxisX.GetPointBounds(first+p-1, out left, out right);
				float x = left + (right-left)*BrickMargin;
				float y = this.Layer.AxisY.ToWorldFromValue(min);
				float width = (right-left)*0.8f;
				float height = this.Layer.AxisY.ToWorldFromValue(max) - y;

				RectangleF bounds = new RectangleF(x, y, width, height);
				// Bricks one unit wide or less are skipped, but their centre is still registered.
				if (width > 1)
				{
					GraphicShape rk = CreateRenkoShape(bounds, dir, seriesView.SeriesStyle);
					if (rk != null)
						shapes.Add(rk);
				}

				PointF pt = new PointF(x + width/2, y + height/2);
				this.SetPoint(seriesNo, p, pt);
			}

			this.SortShapes(shapes, device);
			using(new ChartData.ChartUtil.RegisteredDrawScope(seriesView.Container, device, new DataDynamics.ActiveReports.Chart.Graphics.DrawParameters(-1, this.Layer.AxisX)))
			{
				device.DrawCascadeShapes(shapes);
			}
		}

		//Create new Renko shape for specific direction.
		protected virtual GraphicShape CreateRenkoShape(RectangleF bounds, SwingDirection direction,
			ChartCore.StyleBase baseStyle)
		{
			ChartCore.RenkoStyle style = baseStyle as ChartCore.RenkoStyle;

			// Down bricks use MajorBackdrop and up bricks use MinorBackdrop. Unset backdrops fall
			// back to Coral for down and Blue for up.
			Backdrop body = (direction == SwingDirection.Down ) ? style.MajorBackdrop : style.MinorBackdrop;

			if (body == null)
				body = GetDefaultBackdrop(direction);
			else if (bounds.Height > 0)
			{
				// Only for positive height, the clone from Clone, not the style's own property, is
				// inverted and fitted to the brick.
				body = body.Clone() as Backdrop;
				body.IsInvertedY = true;
				body.FitToRectangle(bounds);
			}
			return new ChartRendering.Shapes.RectangleShape(style.GridLine, body, bounds);
		}

		//Create default backdrop for specific direction.
		protected static Backdrop GetDefaultBackdrop(SwingDirection direction)
		{
			return (direction == SwingDirection.Down) ? new Backdrop(Color.Coral) : new Backdrop(Color.Blue);
		}

		#endregion

		#region ISeriesViewRenderer Members
		/// <summary>
		/// Creates legend items for renko series view.
		/// </summary>
		/// <param name="seriesView">Parent series view object.</param>
		/// <returns>Legend items.</returns>
		public override ChartCore.LegendItemBase[] CreateLegendItems( ChartCore.ChartSeries seriesView )
		{
			ChartCore.RenkoStyle style = seriesView.SeriesStyle as ChartCore.RenkoStyle;
			
			// The up entry uses MinorBackdrop and the down entry uses MajorBackdrop. Both have the
			// grid line as border.
			return this.CreateSwingLegendItems(
				ChartCore.LegendMarkerKind.Bar,
				style.GridLine,
				new ChartCore.BackdropElement( style.MinorBackdrop == null ? GetDefaultBackdrop( SwingDirection.Up ) : style.MinorBackdrop ),
				ChartCore.LegendMarkerKind.Bar,
				style.GridLine,
				new ChartCore.BackdropElement( style.MajorBackdrop == null ? GetDefaultBackdrop( SwingDirection.Down ) : style.MajorBackdrop ),
				SeriesRenderer.GetSeriesLabel( seriesView ) );
		}
		#endregion

	}


	/// <summary>
	/// Extends Renko series to draw bricks as sorted shapes.
	/// </summary>
	internal sealed partial class Renko3DChartSeries : RenkoChartSeries
	{
		#region Constructors and initializing

		//Internal constructor
		public Renko3DChartSeries( ChartCore.ChartLayer layer ) : base( layer, true ){ }

		#endregion

		#region Abstract members implementation
		//Creates brick shape.
		protected override GraphicShape CreateRenkoShape(RectangleF bounds, SwingDirection direction,
			ChartCore.StyleBase baseStyle)
		{
			ChartCore.RenkoStyle style = baseStyle as ChartCore.RenkoStyle;
			
			Backdrop body = (direction == SwingDirection.Down ) ? style.MajorBackdrop : style.MinorBackdrop;

			// The 3D brick takes the backdrop as it is, without fitting it to the bounds.
			if (body == null)
				body = (direction == SwingDirection.Down) ? new Backdrop(Color.Coral) : new Backdrop(Color.Blue);

			RenkoBrick shape = new RenkoBrick(style.GridLine, body, bounds);
			return shape;
		}

		//Shape for a Renko brick.
		private partial class RenkoBrick : GraphicShape, UpDownSeriesBase.IPositionedShape
		{
			private readonly GraphicShape mRenderingShape;
			private readonly PointF mCenter;
			#region RenkoBrick implementation

			public PointF Anchor{get{return this.mCenter;}}

			protected override void DrawInternal(GraphicsDevice device)
			{
				device.Draw(mRenderingShape);
			}

			#endregion

		}
		#endregion

	}
}

/*
 * Draws a Kagi series. drawSeriesView walks the visible values of the first data series and builds
 * one stepped polyline per swing. Each polyline goes to CreateKagiShape, which picks the up or
 * down line from the series style. A value outside the range of the previous two values ends the
 * current polyline at the broken level and starts the next one there. All shapes pass through
 * SortShapes and are drawn together. Kagi3DChartSeries turns sorting on and returns filled
 * KagiShape segments instead of plain lines.
 */
using System;
using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	/// <summary>
	/// Implements Kagi series visualization: a line whose style changes on every swing.
	/// </summary>
	internal class KagiChartSeries : UpDownSeriesBase
	{
		#region Constructors and initializing

		//Protected constructor
		protected KagiChartSeries( ChartCore.ChartLayer layer, bool sortShapes ) : base( layer, sortShapes ){}

		// Construct chart layer.
		public KagiChartSeries( ChartCore.ChartLayer layer ) : this( layer, false ) { }

		#endregion

		#region Abstract members implementation

		protected override void drawSeriesView(GraphicsDevice device, ChartCore.ChartSeries seriesView, int seriesNo)
		{
			// Lifts the drawing plane along Z by half of ContextWidth times ContextHeight, keeping
			// CurrentRow and CurrentCol.
			Vector3d layerPlane = device.Current;
			layerPlane.Z += this.Layer.ContextWidth * this.Layer.ContextHeight / 2f;
			device.SetPlane(layerPlane, device.CurrentRow, device.CurrentCol);

			ChartData.IDataSeries ct = seriesView.FirstPoint;

			int first, last;
			// A negative first index is folded into the count: first -2 with last 10 becomes first
			// 0, last 8.
			this.Layer.AxisX.GetPointsRange(out first, out last);
			if (first < 0)
			{
				last += first;
				first = 0;
			}

			// Needs at least two values, because the starting direction compares ct[first] with
			// ct[first+1].
			last = Math.Min(last, ct.LastIndex - first);
			if (last < 2)
				return;

			ArrayList shapes = new ArrayList();
			ArrayList points = new ArrayList();


			float width, x;
			this.Layer.AxisX.GetPointBounds(first, out x, out width);
			// x becomes the average of the two values GetPointBounds returns.
			x = (x + width) / 2;
			double prevValy = ct[first];

			PointF pt = new PointF(x, this.Layer.AxisY.ToWorldFromValue(prevValy));
			points.Add(pt);
			this.SetPoint(seriesNo, 0, pt);

			float prev = (float) prevValy;
			float current = (float) ct[first+1];
			// Two equal opening values count as an upward start.
			SwingDirection dir = (Math.Sign(current - prevValy) >= 0) ? SwingDirection.Up : SwingDirection.Down;
			float min = Math.Min(prev, current);
			float max = Math.Max(prev, current);

			for (int p=1; p<last; p++)
			{
				current = (float) ct[first+p];
				this.Layer.AxisX.GetPointBounds(first+p, out x, out width);
				x = (x + width) / 2;
				// Horizontal step: the new x at the previous value's level, before the vertical
				// move to the current value.
				points.Add(new PointF(x, this.Layer.AxisY.ToWorldFromValue(prev)));

				// With 10, 12, 11, 9, the range before 9 is 11 to 12. So 9 breaks it at 11, and
				// the line turns down.
				if (current > max || current < min)
				{
					//swing
					PointF swingPoint;
					SwingDirection newDir;
					if (current > max)
					{
						swingPoint = new PointF(x, this.Layer.AxisY.ToWorldFromValue(max));
						newDir = SwingDirection.Up;
					}
					else
					{
						swingPoint = new PointF(x, this.Layer.AxisY.ToWorldFromValue(min));
						newDir = SwingDirection.Down;
					}

					// The old polyline ends at the swing point in the old direction's style, and
					// the same point starts the next polyline so the pieces join.
					points.Add(swingPoint);
					GraphicShape shape = this.CreateKagiShape((PointF[])points.ToArray(typeof(PointF)), dir, seriesView);
					shapes.Add(shape);

					points.Clear();
					points.Add(swingPoint);
					dir = newDir;
				}

				PointF pt2 = new PointF(x, this.Layer.AxisY.ToWorldFromValue(current));
				points.Add(pt2);
				this.SetPoint(seriesNo, p, pt2);

				// The next swing test uses only this pair's range, not the extremes of the whole
				// swing.
				min = Math.Min(prev, current);
				max = Math.Max(prev, current);
				prev = current;
			}

			// Points after the last swing form the final shape, in the current direction.
			if (points != null)
			{
				GraphicShape shape = this.CreateKagiShape((PointF[])points.ToArray(typeof(PointF)), dir, seriesView);
				shapes.Add(shape);
			}
			
			this.SortShapes(shapes, device);

			using(new ChartData.ChartUtil.RegisteredDrawScope(seriesView.Container, device, new DataDynamics.ActiveReports.Chart.Graphics.DrawParameters(-1, this.Layer.AxisX)))
			{
				device.DrawCascadeShapes(shapes);
			}
		}

		/// <summary>
		/// Create new line shape for specific direction.
		/// </summary>
		protected virtual GraphicShape CreateKagiShape(PointF[] points, SwingDirection direction, ChartCore.ChartSeries sv)
		{
			ChartCore.KagiStyle style = sv.SeriesStyle as ChartCore.KagiStyle;
			// Down swings use OuterLine and up swings use InnerLine. Unset lines fall back to Blue
			// for down and Coral for up.
			Line line = (direction == SwingDirection.Down ) ? style.OuterLine : style.InnerLine;
			if (line == null)
				line = CreateDefaultLine(direction);
			return new ChartRendering.Shapes.LineDrawCommand(line, points);
		}

		/// <summary>
		/// Create default line for specific direction.
		/// </summary>
		protected static Line CreateDefaultLine(SwingDirection direction)
		{
			return (direction == SwingDirection.Down) ? new Line(Color.Blue) : new Line(Color.Coral);
		}

		#endregion

		#region ISeriesViewRenderer Members
		public override ChartCore.LegendItemBase[] CreateLegendItems(ChartCore.ChartSeries seriesView)
		{
			ChartCore.KagiStyle style = seriesView.SeriesStyle as ChartCore.KagiStyle;
			
			// The up entry comes first, then the down entry. Both have no fill.
			return this.CreateSwingLegendItems(
				ChartCore.LegendMarkerKind.Line,
				style.InnerLine == null ? CreateDefaultLine(SwingDirection.Up) : style.InnerLine,
				null,
				ChartCore.LegendMarkerKind.Line,
				style.OuterLine == null ? CreateDefaultLine(SwingDirection.Down) : style.OuterLine,
				null,
				SeriesRenderer.GetSeriesLabel(seriesView) );
		}

		#endregion
	}


	/// <summary>
	/// Extends Kagi series to draw filled, sorted shapes for line segments.
	/// </summary>
	internal sealed partial class Kagi3DChartSeries : KagiChartSeries
	{
		#region Constructors and initializing

		//Internal constructor
		public Kagi3DChartSeries( ChartCore.ChartLayer layer ) : base( layer, true ) { }

		#endregion

		#region Abstract members implementation

		/// <summary>
		/// Create new KagiShape for specific direction.
		/// </summary>
		protected override GraphicShape CreateKagiShape(PointF[] points, SwingDirection direction, ChartCore.ChartSeries sv)
		{
			ChartCore.BackdropBorderStyle style = sv.SeriesStyle as ChartCore.BackdropBorderStyle;

			// Outer properties serve down swings and Inner ones serve up swings. Both line and
			// fill get Blue or Coral fallbacks.
			Line line = (direction == SwingDirection.Down ) ? style.OuterLine : style.InnerLine;
			Backdrop fill = (direction == SwingDirection.Down) ? style.OuterBackdrop : style.InnerBackdrop;

			if (line == null)
				line = (direction == SwingDirection.Down) ? new Line(Color.Blue) : new Line(Color.Coral);

			if (fill == null)
				fill = (direction == SwingDirection.Down) ? new Backdrop(Color.Blue) : new Backdrop(Color.Coral);

			// The spread is capped at ContextWidth times ContextHeight.
			KagiShape shape = new KagiShape(line, fill, Math.Min(this.Layer.ContextWidth*this.Layer.ContextHeight, style.Spread), points);
			return shape;
		}

		//Shape for a filled Kagi path.
		private partial class KagiShape : GraphicShape, UpDownSeriesBase.IPositionedShape
		{
			#region KagiShape implementation

			private GraphicShape mRenderingShape;
			private PointF mCenter;

			public PointF Anchor{get{return this.mCenter;}}

			protected override void DrawInternal(GraphicsDevice device)
			{
				device.Draw(this.mRenderingShape);
			}
			#endregion
		}
		#endregion
	}
}

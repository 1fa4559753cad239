/*
 * Draws a pie for the first enabled series only. Draw sizes the pie from the layer and the label
 * extents, reserves one label point per data point and calls the overridable DrawSeriesView. It
 * then draws the markers from the stored points and clears them. DrawSeriesView turns each
 * non-empty positive value into a slice whose sweep matches its share of the sum, sets label
 * points or collects leader lines, and draws all slices before the leader lines. The explode and
 * radius-scale helpers read per-point styles and are shared with the doughnut subclass.
 */
using System;
using System.Drawing;
using System.Collections;
using DataDynamics.ActiveReports.Chart.Graphics;
using Buffers;
using ChartData;
using ChartCore;
using ChartRendering.Shapes;

namespace Charting
{
	/// <summary>
	/// Base class for pie and doughnut charts
	/// </summary>
	internal partial class PieSeriesRenderer : SeriesRenderer
	{
		public PieSeriesRenderer(ChartLayer layer) : base(layer)
		{
		}

		public override IEnumerable GetFilteredSeriesColl()
		{
			ArrayList result = new ArrayList();
			// The loop stops at the first enabled series, so the result holds at most one entry.
			foreach(ChartSeries sv in Layer.SeriesCollection)
			{
				if(sv.IsEnabled)
				{
					result.Add(sv);		// Draw only one series view
					break;
				}
			}
			return result;
		}

		public override void Draw(GraphicsDevice device, ref RenderBuffer layerDrawContext)
		{
			float hs = Layer.AxisX.Size;
			float vs = Layer.AxisY.Size;
			ChartSeries seriesView = null;

			foreach(ChartSeries sv in GetFilteredSeriesColl())
			{
				seriesView = sv;
				break;
			}
			if(seriesView == null)
				return;

			// calc pie height, width
			SizeF pieSize, labelExtSize;
			
			CalcLabelExtent(device, seriesView, out pieSize, out labelExtSize);

			// Prepare data for the pies
			this.AllocatePoints(1, seriesView.FirstPoint.Count);	// prealloc 

			// Draw pie
			PointF center = new PointF(hs / 2, vs / 2);
			// The radius leaves room for the label block and the label extents on both axes. With
			// a 400x300 layer, a pieSize of 20x20 and extents of 0.5, it is min(180/1.5, 130/1.5)
			// ≈ 86.7.
			float radius = Math.Min((hs / 2 - pieSize.Width) / (1 + labelExtSize.Width), (vs / 2 - pieSize.Height) / (1 + labelExtSize.Height));
			if(radius > 5)		// don't draw smaller, than in 5 pixels
				DrawSeriesView(device, center, radius, seriesView, 0);

			// Markers are drawn even when the pie itself was skipped for being too small.
			DrawMarkers(device, seriesView, seriesPoints[0]);
			ClearPoints();
		}

		public override int SeriesIndex(ScaleMode idx)
		{
			int result = -1;
			switch(idx)
			{
				case ScaleMode.STKX_HIGH: result = 1; break;
				case ScaleMode.STKX_OPEN: result = 0; break;
			}
			return result;
		}

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			return BuildLegendItems(seriesView, LegendMarkerKind.Category);
		}

		/// <summary>
		/// Draws pie or doughnut series view pie by pie 
		/// </summary>
		virtual protected void DrawSeriesView(GraphicsDevice device, PointF center, float radius, ChartSeries sv, int seriesNo)
		{
			int Count = sv.FirstPoint.Count;
			double sum = sv.FirstPoint.Aggregate(FrameStyle.Sum);
			// An empty series or a non-positive total draws nothing, which also keeps stepAngle
			// from dividing by zero.
			if(Count <= 0 || sum <= 0)
				return;
			if(sv.SeriesStyle == null && !sv.PointStyles.HasStyles)
				return;

			// A value of 25 out of a sum of 100 sweeps 25 * 2π/100 = π/2 radians.
			float stepAngle = (float)(2 * Math.PI / sum);
			RotationStyle kInfo = sv.SeriesStyle as RotationStyle;

			// Extrusion setting factor value
			float factor = 0f;
			if(kInfo != null)
				factor = kInfo.Rotation;

			// Paint Slices
			ArrayList primitives = new ArrayList(Count);
			ArrayList responsiblePrimitives = new ArrayList(Count * 2);
			for(int i = 0; i < Count; ++i)
			{
				double val = sv.FirstPoint[i];
				if(!sv.FirstPoint.IsEmpty(i) && !(val <= 0))
				{
					float angle = (float)(val * stepAngle);

					float midAngle = factor + angle / 2;
					SlicePrimitive primitive = new SlicePrimitive(
						sv.GetPointBackdrop(i, new RectangleF(0, 0, radius, radius), false),
						sv.GetPointLine(i),
						i,
						sv.Container);
					// Move slice
					float relx = GetExplodeOffset(sv, i);
					float radiusScale = GetRadiusScale(sv, i);
					// A point without a RotationStyle gets a radius scale of 0 from
					// GetRadiusScale, so its slice radius is 0.
					primitive.radx = primitive.rady = radius * radiusScale;
					primitive.x = primitive.y = radius;
					primitive.startAngle = factor;
					primitive.angle = angle;
					// An exploded slice gets its gradient point moved out along the mid-angle by
					// radius * relx; otherwise the pie centre is used.
					primitive.gradient = relx > 0
						? new PointF(center.X + (float)Math.Cos(midAngle) * radius * relx, center.Y + (float)Math.Sin(midAngle) * radius * relx)
						:center;
					primitives.Add(primitive);

					// label (text and marker)
					if(sv.DefaultShape != null && sv.DefaultShape.LabelStyle != null && sv.DefaultShape.LabelStyle.Markers.Length > 0)
					{
						if(kInfo != null && kInfo.Filled)
						{
							responsiblePrimitives.AddRange(GetLeaderLines(center, radius, midAngle, sv, i));
						}
						else
						{
							// place point to the pie's center.
							float len = radius * (radiusScale + 1f + 2f * relx) / 2;
							// len averages the slice radius and the full radius, then adds radius
							// * relx; radius 100, scale 1 and relx 0.1 give 110.
							PointF labelCenter = new PointF(center.X + (float)Math.Cos(midAngle) * len, center.Y + (float)Math.Sin(midAngle) * len);
							SetPoint(seriesNo, i, labelCenter);
						}
					}
										
					// Keeps the running start angle within 0..2π after each slice.
					if((factor += angle) > 2 * Math.PI)
						factor -= (float)(2f * Math.PI);
				}
			}

			// draw slices
			device.DrawShapes(primitives);
			if(responsiblePrimitives.Count > 0)
				device.DrawShapes(responsiblePrimitives);
		}

		protected float GetExplodeOffset(ChartSeries seriesView, int pointIndex)
		{
			// The Brightness of the point's RotationStyle is used as the explode fraction, and 0
			// is used without one.
			RotationStyle kInfo = seriesView.PointStyles[pointIndex].Style as RotationStyle;
			if (kInfo == null)
				return 0;

			return kInfo.Brightness;
		}

		protected float GetRadiusScale(ChartSeries seriesView, int pointIndex)
		{
			// The Alpha of the point's RotationStyle is used as the slice radius scale.
			RotationStyle kInfo = seriesView.PointStyles[pointIndex].Style as RotationStyle;
			if (kInfo == null)
				return 0;

			return kInfo.Alpha;
		}

		//a set of paths
		protected ICollection GetLeaderLines(PointF center, float radius, double midAngle, ChartSeries sv, int pointIndex)
		{
			// The radius is passed twice to CalcLabelOut.
			return CalcLabelOut(center, radius, midAngle, sv, pointIndex, radius);
		}
	}
}

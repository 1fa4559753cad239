/*
 * Layout and construction helpers for chart series renderers. Some measure, before layout, the
 * space that bars, curves or outside labels need. Others build the draw commands for labels and
 * callout lines, returned as collections. The rest draw candles and stacked bands, or build 3D
 * shapes that keep a centre point. As they go, they record the positions that markers and labels
 * use later, through SetPoint and SetPointInfo.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;
using ChartCore;
using ChartRendering.Shapes;

namespace Charting
{
	internal abstract partial class BarLayerBase
	{
		/// <summary>
		/// The rectangle of a bar on the layer plane and the point its marker goes to. A bar spans
		/// from the base value (or, for Gantt-like renderers with two values per point, from the first
		/// value) to the point's value. Returns false when the bar has no height.
		/// </summary>
		protected bool CalcBarRect(ChartSeries sv, int seriesNo, int pointIndex, ref RectangleF rcBar, ref PointF markerPoint)
		{
			// Bars of the series in one category sit side by side: axis X 100, leftMargin 5,
			// barWidth 10 and seriesNo 2 give left 125.
			float left = Layer.AxisX.ToWorldFromValue(pointIndex) + leftMargin + barWidth * seriesNo;
			float from = baselineWorld;
			float to;
			// When the renderer needs two or more value series per point and the series has them,
			// the bar spans between the first two value series instead of starting at the
			// baseline.
			if (SeriesIndex(ScaleMode.values) >= 2 && sv.Points.Count >= 2)
			{
				from = Layer.AxisY.ToWorldFromValue(sv.Points[0][pointIndex]);
				to = Layer.AxisY.ToWorldFromValue(sv.Points[1][pointIndex]);
			}
			else
				to = Layer.AxisY.ToWorldFromValue(sv.FirstPoint[pointIndex]);
			// Min and Abs keep the height positive whichever end is higher: from 50 and to 20 give
			// Y 20 and height 30.
			rcBar = new RectangleF(left, Math.Min(from, to), barWidth, Math.Abs(to - from));
			// The marker goes to the value end of the bar, which is its top or its bottom
			// depending on the direction.
			markerPoint = new PointF(left + barWidth / 2, to);
			// A bar whose value equals its base gets zero height and reports false; rcBar and
			// markerPoint are still set.
			return rcBar.Height > 0;
		}
	}

	internal sealed partial class SimpleLineLayer
	{
		/// <summary>The range of a smooth curve through the values, which can pass beyond the values.</summary>
		internal static void CalcCurveRange(IDataSeries data, out double minValue, out double maxValue)
		{
			// These sentinels stay unchanged when every value is null, so callers get MaxValue as
			// the minimum and MinValue as the maximum.
			minValue = double.MaxValue;
			maxValue = double.MinValue;
			ArrayList points = new ArrayList();
			for (int i = 0; i < data.LastIndex; i++)
			{
				if (data.IsNull(i))
					continue;
				minValue = Math.Min(minValue, data[i]);
				maxValue = Math.Max(maxValue, data[i]);
				// X is the data index, so the curve spans the gap left by a null value rather than
				// closing it up.
				points.Add(new PointF(i, (float)data[i]));
			}
			// With fewer than three points, only the plain values give the range.
			if (points.Count < 3)
				return;
			using (GraphicsPath path = new GraphicsPath())
			{
				// Cardinal spline with tension 0.5 through the values; between points it can rise
				// above the highest value or fall below the lowest.
				path.AddCurve((PointF[])points.ToArray(typeof(PointF)), 0.5f);
				// Flattening with the identity matrix turns the curve into short segments, whose Y
				// values include the overshoot the loop below picks up.
				path.Flatten(new Matrix(), 0.01f);
				foreach (PointF p in path.PathPoints)
				{
					minValue = Math.Min(minValue, p.Y);
					maxValue = Math.Max(maxValue, p.Y);
				}
			}
		}
	}

	internal abstract partial class SliceSeriesRenderer
	{
		/// <summary>Space taken by outside labels: their widest text across, their height above and below.</summary>
		protected void CalcPieSize(GraphicsDevice device, ChartSeries sv, out SizeF pieSize)
		{
			pieSize = SizeF.Empty;
			FunnelPyramidStyle style = sv.SeriesStyle as FunnelPyramidStyle;
			// Gives no size when labels are inside or the label text is empty.
			if (style == null || !style.OutsideLabels || sv.DefaultShape == null || sv.DefaultShape.LabelStyle == null
				|| sv.DefaultShape.LabelStyle.Text.Length == 0)
				return;
			for (int i = 0; i < sv.FirstPoint.Count; i++)
			{
				SizeF size = MeasureLabel(device, sv, i);
				// Width and height are separate maxima, so they can come from different labels:
				// labels of 40x12 and 30x18 give 60x18 once 20 is added to the width.
				pieSize.Width = Math.Max(pieSize.Width, size.Width + 20);
				pieSize.Height = Math.Max(pieSize.Height, size.Height);
			}
		}

		private SizeF MeasureLabel(GraphicsDevice device, ChartSeries sv, int pointIndex)
		{
			PointLabel label = sv.DefaultShape.LabelStyle;
			string text = Layer.FormatLabel(sv, pointIndex, label.Text);
			// The text is measured at the origin; its rotated bounds make a turned label count
			// with its turned extent.
			return device.MeasureText(new TextDrawCommand(label.Style.ToGraphicsStyle(), PointF.Empty, text)).RotatedBounds.Size;
		}

		/// <summary>
		/// The label of a funnel or pyramid segment: in the segment, or outside beside the layer with
		/// a callout line from the segment's edge.
		/// </summary>
		protected ICollection CreateSegmentLabel(PointF center, RectangleF bounds, float layerWidth, ChartSeries sv, int pointIndex, ChartLayer chartLayer)
		{
			ArrayList shapes = new ArrayList();
			PointLabel label = sv.DefaultShape.LabelStyle;
			string text = chartLayer.FormatLabel(sv, pointIndex, label.Text);
			ChartTextStyle textStyle = label.Style.ToGraphicsStyle();
			FunnelPyramidStyle style = sv.SeriesStyle as FunnelPyramidStyle;
			// Labels sit at the vertical middle of the segment.
			float y = bounds.Y + bounds.Height / 2;
			if (style != null && style.OutsideLabels)
			{
				bool left = style.OutsideLabelsPlacement == PieLabelSide.Left;
				PointF edge = new PointF(left ? bounds.Left : bounds.Right, y);
				// The label point lies 10 units beyond the layer's half width on the chosen side:
				// center.X 200, layerWidth 100, right side give X 260.
				PointF at = new PointF(left ? center.X - layerWidth / 2 - 10 : center.X + layerWidth / 2 + 10, y);
				// The callout runs level from the segment's edge to the label point, in the
				// style's outline or in gray.
				shapes.Add(new LineDrawCommand(style.Outline ?? new Line(Color.Gray), edge, at));
				// The anchor makes the text extend away from the layer, leftward on the left side
				// and rightward on the right side.
				textStyle.Anchor = left ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
				shapes.Add(new TextDrawCommand(textStyle, at, text));
			}
			else
			{
				// Inside labels are centred on the segment.
				textStyle.Anchor = TextAnchor.Center;
				shapes.Add(new TextDrawCommand(textStyle, new PointF(bounds.X + bounds.Width / 2, y), text));
			}
			return shapes;
		}
	}

	internal partial class FunnelRenderer
	{
		private ICollection CreatePointNumbers(PointF center, RectangleF bounds, float factor, float layerWidth, ChartSeries sv, FunnelPyramidStyle style, int pointIndex, ChartLayer chartLayer)
		{
			return CreateSegmentLabel(center, bounds, layerWidth, sv, pointIndex, chartLayer);
		}

		/// <summary>The label at the edge of a proportional funnel: at height y of the bounds.</summary>
		private ICollection CreatePointNumbersAt(PointF center, RectangleF bounds, float factor, float y, float layerWidth, ChartSeries sv, FunnelPyramidStyle style, int pointIndex, ChartLayer chartLayer)
		{
			// A zero-height rectangle at bounds.Y + y makes the label's middle exactly that
			// height: bounds.Y 50 and y 30 put the label at 80.
			return CreateSegmentLabel(center, new RectangleF(bounds.X, bounds.Y + y, bounds.Width, 0), layerWidth, sv, pointIndex, chartLayer);
		}
	}

	internal partial class PyramidChartSeries
	{
		private ICollection CreatePointNumbers(PointF center, RectangleF bounds, float topFactor, float layerWidth, ChartSeries sv, FunnelPyramidStyle style, int pointIndex, ChartLayer chartLayer)
		{
			return CreateSegmentLabel(center, bounds, layerWidth, sv, pointIndex, chartLayer);
		}
	}

	internal partial class PieSeriesRenderer
	{
		/// <summary>
		/// Space outside labels take: pieSize is the widest and highest label, labelExtSize the share
		/// of the radius the callout lines add.
		/// </summary>
		protected void CalcLabelExtent(GraphicsDevice device, ChartSeries sv, out SizeF pieSize, out SizeF labelExtSize)
		{
			pieSize = SizeF.Empty;
			labelExtSize = SizeF.Empty;
			RotationStyle style = sv.SeriesStyle as RotationStyle;
			// No extent when the style is not a filled RotationStyle or there is no label text.
			if (style == null || !style.Filled || sv.DefaultShape == null || sv.DefaultShape.LabelStyle == null
				|| sv.DefaultShape.LabelStyle.Text.Length == 0)
				return;
			PointLabel label = sv.DefaultShape.LabelStyle;
			for (int i = 0; i < sv.FirstPoint.Count; i++)
			{
				string text = Layer.FormatLabel(sv, i, label.Text);
				SizeF size = device.MeasureText(new TextDrawCommand(label.Style.ToGraphicsStyle(), PointF.Empty, text)).RotatedBounds.Size;
				pieSize.Width = Math.Max(pieSize.Width, size.Width);
				pieSize.Height = Math.Max(pieSize.Height, size.Height);
			}
			// The fixed 0.2 matches CalcLabelOut, whose line goes 0.1 of the outer radius outward
			// from the rim and then 0.1 sideways, so at most 0.2 of the radius beyond the rim.
			labelExtSize = new SizeF(0.2f, 0.2f);
		}

		/// <summary>The callout line of an outside label; the label itself goes to its end.</summary>
		protected ICollection CalcLabelOut(PointF center, float radius, double midAngle, ChartSeries sv, int pointIndex, float outerRadius)
		{
			float cos = (float)Math.Cos(midAngle), sin = (float)Math.Sin(midAngle);
			// Example: center (0,0), outerRadius 100, midAngle 0 give edge (100,0), bend (110,0)
			// and end (120,0); at midAngle π the line runs to (-120,0).
			PointF edge = new PointF(center.X + cos * outerRadius, center.Y + sin * outerRadius);
			PointF bend = new PointF(center.X + cos * outerRadius * 1.1f, center.Y + sin * outerRadius * 1.1f);
			// The last leg is horizontal and points away from the pie, to the right when cos is
			// zero or more.
			PointF end = new PointF(bend.X + (cos >= 0 ? 1 : -1) * outerRadius * 0.1f, bend.Y);
			// The label of the point is placed at the line's end.
			SetPoint(0, pointIndex, end);
			return new GraphicShape[] { new LineDrawCommand(sv.GetPointLine(pointIndex) ?? new Line(Color.Gray), new PointF[] { edge, bend, end }) };
		}
	}

	internal sealed partial class PointMarkerRenderer
	{
		/// <summary>A candle of the point: values are high, low, open and close.</summary>
		protected override void DrawSeriesPoint(GraphicsDevice device, float x, int dataSetItem, out PointF markerPoint)
		{
			CoreAxis y = Layer.AxisY;
			// The four value series are read in the order high, low, open, close, each mapped to
			// world Y.
			float hi = y.ToWorldFromValue(m_scatter[0][dataSetItem]), low = y.ToWorldFromValue(m_scatter[1][dataSetItem]);
			float open = y.ToWorldFromValue(m_scatter[2][dataSetItem]), close = y.ToWorldFromValue(m_scatter[3][dataSetItem]);
			m_item.Candle = m_sv.SeriesStyle as AxisStyle;
			m_item.SetOhlc(x, hi, low, open, close);
			device.DrawShape(m_item);
			// The marker goes to the close value.
			markerPoint = new PointF(x, close);
		}
	}

	internal partial class StackedAreaChartSeries
	{
		/// <summary>Draws each series as the band between the sum of the series below it and its own top.</summary>
		protected override void DrawStacked(GraphicsDevice device, double[,] data)
		{
			PointAxis category = ChartEnvironment.AxisX as PointAxis;
			CoreAxis value = ChartEnvironment.AxisY;
			int count = data.GetLength(1);
			// Nothing is drawn unless the category axis is a PointAxis and there is at least one
			// point.
			if (category == null || count < 1)
				return;
			float[] x = new float[count];
			double[] lower = new double[count], upper = new double[count];
			for (int i = 0; i < count; i++)
			{
				float left, right;
				category.GetPointBounds(firstPoint + i, out left, out right);
				// Each point sits at the middle of its category's bounds, counted from firstPoint.
				x[i] = (left + right) / 2;
			}
			// s selects the row of data, so the rows must follow the order of
			// GetFilteredSeriesColl.
			int s = 0;
			foreach (ChartSeries series in GetFilteredSeriesColl())
			{
				// The first count vertices follow the top edge from left to right and the last
				// count follow the bottom edge back, so the outline closes: for count 3, indexes 0
				// to 2 are the top and 5, 4, 3 the bottom.
				PointF[] polygon = new PointF[2 * count];
				for (int i = 0; i < count; i++)
				{
					// Each band starts at the previous top: lower 5 and a value of 3 give an upper
					// of 8.
					upper[i] = lower[i] + data[s, i];
					polygon[i] = new PointF(x[i], value.ToWorldFromValue(upper[i]));
					polygon[2 * count - 1 - i] = new PointF(x[i], value.ToWorldFromValue(lower[i]));
					// The recorded point of the value is on the band's upper edge.
					SetPointInfo(s, i, polygon[i]);
				}
				BorderFillStyle style = series.SeriesStyle as BorderFillStyle;
				if (style != null)
					using (new ChartUtil.RegisteredDrawScope(series.Container, device))
					{
						if (style.Fill != null && style.Fill.OwnedBackdrop != null)
						{
							// The inversion and fitting to the polygon are done on a clone, not on
							// the style's own backdrop.
							Backdrop fill = (Backdrop)style.Fill.OwnedBackdrop.Clone();
							fill.IsInvertedY = true;
							fill.FitToRectangle(polygon);
							device.DrawPolygon(fill, polygon);
						}
						if (style.Border != null)
							device.DrawPolyline(style.Border, polygon, true);
					}
				// This series' top becomes the bottom of the next one; s advances for series
				// without a style too, so the rows stay aligned.
				Array.Copy(upper, lower, count);
				s++;
			}
		}
	}

	/// <summary>A line drawn as a 3D ribbon of the series' width along the category axis.</summary>
	internal sealed class Line3DChartSeries : LineAreaRenderer
	{
		public Line3DChartSeries(ChartLayer layer) : base(layer, true)
		{
		}

		protected override float getWidth(ChartSeries sv)
		{
			BarStyle style = sv.SeriesStyle as BarStyle;
			// The ribbon's width factor is the BarStyle's Gap; other styles fall back to the base
			// width.
			return style != null ? style.Gap : base.getWidth(sv);
		}

		protected override void DrawLine(GraphicsDevice device, ArrayList linePath, ChartSeries sv)
		{
			BarStyle style = sv.SeriesStyle as BarStyle;
			// Only BarStyle series with at least two points get a ribbon.
			if (style == null || linePath.Count < 2)
				return;
			// Paint wins over Fill; the ribbon's depth is the element width scaled by Gap.
			BackdropElement fill = style.Paint ?? style.Fill;
			device.Draw(new AreaPolygon(style.Border, fill != null ? fill.OwnedBackdrop : null,
				ElementWidth * style.Gap, style.Width, (PointF[])linePath.ToArray(typeof(PointF))));
		}

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			return CreateLegendItemsFor(seriesView, LegendMarkerKind.Line);
		}
	}

	internal sealed partial class Kagi3DChartSeries
	{
		private partial class KagiShape
		{
			public KagiShape(Line line, Backdrop fill, float depth, PointF[] points)
			{
				// The Kagi outline is drawn as a flat polygon with depth.
				mRenderingShape = new AreaPolygon(line, fill, depth, 0, points);
				float x = 0, y = 0;
				foreach (PointF p in points)
				{
					x += p.X;
					y += p.Y;
				}
				// The centre is the mean of the vertices: (0,0), (10,0) and (10,20) give (6.67,
				// 6.67); with no points it is empty.
				mCenter = points.Length > 0 ? new PointF(x / points.Length, y / points.Length) : PointF.Empty;
			}

			public PointF Position { get { return mCenter; } }
		}
	}

	internal sealed partial class Renko3DChartSeries
	{
		private partial class RenkoBrick
		{
			public RenkoBrick(Line line, Backdrop fill, RectangleF bounds)
			{
				BoxShape box = new BoxShape(line, fill, bounds);
				// The brick is as deep as it is wide and is offset by half that width.
				box.Depth = bounds.Width;
				box.Offset = bounds.Width / 2;
				mRenderingShape = box;
				mCenter = new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
			}

			public PointF Position { get { return mCenter; } }
		}
	}

	internal sealed partial class ThreeLineBreak3DChartSeries
	{
		private sealed partial class LineBoxShape
		{
			public LineBoxShape(RectangleF bounds)
			{
				this.bounds = bounds;
				center = new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
			}

			public PointF Position { get { return center; } }
		}
	}

	internal sealed partial class NeckFunnelRenderer
	{
		private partial class NeckedSegment
		{
			public NeckedSegment(RectangleF bounds, float topFactor, float bottomFactor, NeckFunnelRenderer renderer, int itemIndex, ChartSeries sv)
				: base(itemIndex, sv.Container)
			{
				this.bounds = bounds;
				this.topFactor = topFactor;
				this.bottomFactor = bottomFactor;
				this.renderer = renderer;
				FunnelPyramidStyle style = sv.SeriesStyle as FunnelPyramidStyle;
				if (style != null)
				{
					// The label mode and depth are copied only from a FunnelPyramidStyle; other
					// styles leave the field defaults.
					labelMode = style.Symbol;
					shapeDepth = style.Rotation;
				}
				anchor = new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
			}
		}
	}

	internal sealed partial class Pyramid3DChartSeries
	{
		private partial class SortedPyramidSegment
		{
			public SortedPyramidSegment(RectangleF bounds, float topFactor, int itemIndex, ChartSeries sv)
				: base(itemIndex, sv.Container)
			{
				this.bounds = bounds;
				this.topFactor = topFactor;
				center = new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
				FunnelPyramidStyle style = sv.SeriesStyle as FunnelPyramidStyle;
				if (style != null)
				{
					labelStyle = style.Symbol;
					rotation = style.Rotation;
				}
			}
		}
	}

	internal partial class StackedArea3DChartSeries
	{
		private sealed partial class AreaSegment
		{
			public AreaSegment(float left, float right, float[] leftValues, float[] rightValues, float depth)
			{
				this.left = left;
				this.right = right;
				this.leftValues = leftValues;
				this.rightValues = rightValues;
				levelCount = leftValues.Length;
				this.depth = depth;
				// The centre's Y is the mean of the top level at both ends, so leftValues needs at
				// least one entry and rightValues at least as many.
				center = new PointF((left + right) / 2, (leftValues[levelCount - 1] + rightValues[levelCount - 1]) / 2);
			}
		}
	}
}

/*
 * Draws line series as CurveShape segments. The shape is built from a DepthStyle, and its Points
 * are replaced for each segment before it is drawn.
 */
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartCore;
using ChartRendering.Shapes;

namespace Charting
{
	/// <summary>
	/// Paints the series using line shape
	/// </summary>
	internal sealed class LineSeriesRenderer : LineLayerBase
	{
		public LineSeriesRenderer(ChartLayer layer) : base(layer)
		{
			
		}

		protected override GraphicShape GetLineGraphicsShape(StyleBase style)
		{
			DepthStyle seriesStyle = style as DepthStyle;
			GraphicShape lineShape = null;
			// Any style other than DepthStyle yields null, which DrawLineSegment then ignores.
			if(seriesStyle != null)
				lineShape = new CurveShape(seriesStyle.Border, seriesStyle.Fill.Backdrop, seriesStyle.Gap, seriesStyle.Depth, null);
			return lineShape;
		}

		protected override void DrawLineSegment(GraphicsDevice device, GraphicShape lineShape, PointF[] points)
		{
			CurveShape compositeLineShape = lineShape as CurveShape;
			// A single point cannot form a segment, so it is skipped.
			if (points.Length > 1 && compositeLineShape != null)
			{
				compositeLineShape.Points = points;
				device.DrawShape(compositeLineShape);
			}
		}
	}
}

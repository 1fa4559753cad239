using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	/// <summary>
	/// Represents XY line series drawn with area polygons.
	/// </summary>
	internal sealed class LineXY3DChartSeries : LineLayerBase
	{
		/// <summary>
		/// Initializes an instance of LineXY3DChartSeries.
		/// </summary>
		public LineXY3DChartSeries(ChartCore.ChartLayer layer) : base (layer)
		{
			
		}

		/// <summary>
		/// Creates the polygon shape used to draw line segments.
		/// </summary>
		/// <param name="style">Style of the series.</param>
		protected override GraphicShape GetLineGraphicsShape(ChartCore.StyleBase style)
		{
			ChartCore.BarStyle barStyle = style as ChartCore.BarStyle;
			ChartRendering.Shapes.AreaPolygon polygon = null;
			// Only a BarStyle yields a polygon; any other style returns null.
			if (barStyle != null)
			{
				polygon = new ChartRendering.Shapes.AreaPolygon(barStyle.Border, barStyle.Fill.Backdrop, barStyle.Gap, barStyle.Width, null);
			}
			return polygon;
		}

		/// <summary>
		/// Draws given line segment.
		/// </summary>
		/// <param name="device">Device context to draw on.</param>
		/// <param name="lineShape">Line shape of the line.</param>
		/// <param name="points">Points to draw line of.</param>
		protected override void DrawLineSegment(GraphicsDevice device, GraphicShape lineShape, PointF[] points)
		{
			ChartRendering.Shapes.AreaPolygon polyline = lineShape as ChartRendering.Shapes.AreaPolygon;
			// A single point cannot form a segment. The one polygon is reused, and its Points are
			// replaced for every segment.
			if (points.Length > 1 && polyline != null)
			{
				polyline.Points = points;
				device.Draw(polyline);
			}
		}
	}

	/// <summary>
	/// Represents XY plot series view, which draws no line segments.
	/// </summary>
	internal sealed class PlotXYChartSeries : LineLayerBase
	{
		/// <summary>
		/// Initializes an instance of PlotXYChartSeries.
		/// </summary>
		public PlotXYChartSeries(ChartCore.ChartLayer layer) : base (layer)
		{
			
		}

		/// <summary>
		/// Line segments are not drawn.
		/// </summary>
		protected override void DrawLineSegment(GraphicsDevice device, GraphicShape lineShape, PointF[] points)
		{
		}

		#region ISeriesViewRenderer Members

		/// <summary>
		/// No line sample appears in the legend because this view draws no segments.
		/// </summary>
		public override ChartCore.LegendItemBase[] CreateLegendItems(ChartCore.ChartSeries seriesView)
		{
			return this.CreateLegendItemsFor(seriesView, ChartCore.LegendMarkerKind.None);
		}
		#endregion
	}
}

using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	/// <summary>
	/// Represents line series view plugin.
	/// </summary>
	internal sealed class LineChartSeries : LineAreaRenderer
	{
		/// <summary>
		/// Initializes an instance of LineChartSeries.
		/// </summary>
		public LineChartSeries(ChartCore.ChartLayer layer) : base (layer)
		{
			
		}

		/// <summary>
		/// Draws given line.
		/// </summary>
		/// <param name="device">Device context to draw on.</param>
		/// <param name="linePath">Points to draw line of.</param>
		/// <param name="sv">Series to draw.</param>
		protected override void DrawLine(GraphicsDevice device, ArrayList linePath,  ChartCore.ChartSeries sv )
		{
			ChartCore.BorderFillStyle style = sv.SeriesStyle as ChartCore.BorderFillStyle;
			// Nothing is drawn without a BorderFillStyle border, with fewer than two points, or with
			// a zero edge weight.
			if (style == null || style.Border == null || linePath.Count < 2 || style.Edge.Weight == 0)
				return;

			// The whole path is drawn as one polyline.
			device.Draw(new ChartRendering.Shapes.LineDrawCommand(style.Border, (PointF[])linePath.ToArray(typeof(PointF))));

		}

		#region ISeriesViewRenderer Members
		public override ChartCore.LegendItemBase[] CreateLegendItems(ChartCore.ChartSeries seriesView)
		{
			return this.CreateLegendItemsFor(seriesView, ChartCore.LegendMarkerKind.Line);
		}
		#endregion
	}
}

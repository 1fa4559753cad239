
/*
 * Renders through the inherited line and area renderer, and its legend entries use marker kind
 * None.
 */
namespace Charting
{
	/// <summary>
	/// Represents scatter series view.
	/// </summary>
	internal sealed class ScatterChartSeries : LineAreaRenderer
	{
		public ScatterChartSeries(ChartCore.ChartLayer layer):base(layer){}

		#region ISeriesViewRenderer Members
		public override ChartCore.LegendItemBase[] CreateLegendItems(ChartCore.ChartSeries seriesView)
		{
			return this.CreateLegendItemsFor(seriesView, ChartCore.LegendMarkerKind.None);
		}
		#endregion
	}
}

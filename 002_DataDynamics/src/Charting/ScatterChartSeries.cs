using k=ChartCore;

namespace Charting
{
	/// <summary>
	/// Represents scatter series view.
	/// </summary>
	internal sealed class ScatterChartSeries : LineAreaRenderer
	{
		public ScatterChartSeries(k.ChartLayer layer):base(layer){}

		#region ISeriesViewRenderer Members
		/// <summary>
		/// The legend shows no line sample.
		/// </summary>
		public override k.LegendItemBase[] CreateLegendItems(k.ChartSeries seriesView)
		{
			return this.CreateLegendItemsFor(seriesView, k.ValueAxisScale.None);
		}
		#endregion
	}
}

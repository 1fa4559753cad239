

namespace Charting
{
	/// <summary>
	/// Represents stacked 100% area series view.
	/// </summary>
	internal sealed class StackedArea100PctChartSeries : StackedAreaChartSeries
	{
		/// <summary>
		/// Passes true, so IsStacked100Pct reports the 100% mode.
		/// </summary>
		public StackedArea100PctChartSeries(ChartCore.ChartLayer layer):base(layer, true){}
	}
}

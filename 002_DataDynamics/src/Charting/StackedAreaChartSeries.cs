
/*
 * Area series view. The public constructor selects plain stacking, and the protected one lets a
 * subclass pass the 100% flag. Legend entries use area markers.
 */
namespace Charting
{
	/// <summary>
	/// Represents stacked area series view.
	/// </summary>
	internal partial class StackedAreaChartSeries : StackedSeries
	{
		public StackedAreaChartSeries(ChartCore.ChartLayer layer):base(layer, false){}

		protected StackedAreaChartSeries(ChartCore.ChartLayer layer, bool isStacked100):base(layer, isStacked100){}

		#region AreaView Members

		public override ChartCore.LegendItemBase[] CreateLegendItems( ChartCore.ChartSeries seriesView )
		{	
			return this.CreateLegendItemsFor(seriesView, ChartCore.LegendMarkerKind.Area);
		}
		#endregion
	}
}

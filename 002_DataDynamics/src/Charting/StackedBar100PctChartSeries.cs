/*
 * Passes true to the base constructor's isStacked100Pct flag, selecting 100-percent stacking.
 */
using ChartCore;

namespace Charting
{
	internal sealed class StackedBar100PctChartSeries : StackedBarChartSeries
	{
		public StackedBar100PctChartSeries( ChartLayer layer ) : base( layer,true )
		{
		}
	}
}

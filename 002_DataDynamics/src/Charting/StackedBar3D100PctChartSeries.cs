/*
 * Passes true to the base constructor's isStacked100Pct flag, selecting 100-percent stacking.
 */
using ChartCore;

namespace Charting
{
	internal sealed class StackedBar3D100PctChartSeries : StackedBar3DChartSeries
	{
		public StackedBar3D100PctChartSeries( ChartLayer layer ) : base( layer,true )
		{
		}
	}
}

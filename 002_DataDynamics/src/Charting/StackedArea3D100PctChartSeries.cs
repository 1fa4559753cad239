/*
 * Passes true to the base constructor's isStacked100 flag, selecting 100-percent stacking.
 */
using ChartCore;

namespace Charting
{
	internal sealed class StackedArea3D100PctChartSeries : StackedArea3DChartSeries 
	{
		public StackedArea3D100PctChartSeries( ChartLayer layer )
			: base( layer,true )
		{
		}
	}
}

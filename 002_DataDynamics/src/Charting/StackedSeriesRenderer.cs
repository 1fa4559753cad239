
namespace Charting
{
	/// <summary>
	/// Returns 2 for values, so the legend item is created without the extra entries that the base
	/// class enables for 4.
	/// </summary>
	internal sealed class StackedSeriesRenderer : LegendedSeriesRenderer
	{
		public StackedSeriesRenderer(ChartCore.ChartLayer layer) : base(layer)
		{
		}

		public override int SeriesIndex(ScaleMode idx)
		{
			int retVal = -1;
			switch(idx)
			{
				case ScaleMode.values:
					retVal = 2;
					break;
				case ScaleMode.yvalues:
				case ScaleMode.YValue:
					retVal = 0;
					break;
			}

			return retVal;
		}
	}
}

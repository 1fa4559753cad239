/*
 * Indexed variant of the marker renderer. X positions come from a generated range instead of a
 * data series, so only two data series are read: one for Y and one for marker size.
 */
using System;
using System.Globalization;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;
using ChartCore;

namespace Charting
{
	internal sealed class OhlcIndexedRenderer : OhlcSeriesRenderer
	{
		public OhlcIndexedRenderer(ChartLayer layer) : base(layer)
		{
		}

		protected override void PrepareData(ChartSeries seriesView, out StatisticsDataProvider dataSeries1, 
			out StatisticsDataProvider dataSeries2, out StatisticsDataProvider dataSeries3)
		{
			if(seriesView.Points.Count < SeriesIndex(ScaleMode.STKX_HIGH))
				throw new InvalidOperationException(
					string.Format(CultureInfo.CurrentCulture,
					"You should specify at least {0} series in the series view for this chart type",3));

			// X values come from a RangeDataProvider running from 0.5 to the axis end point plus
			// 0.5, rather than from a data series.
			dataSeries1 = new StatisticsDataProvider(new RangeDataProvider(0.5, Layer.AxisX.EndPoint + 0.5));
			dataSeries2 = seriesView.Points[0];
			dataSeries3 = seriesView.Points[1];
		}

		protected override void GetSeriesRange(ChartSeries seriesView, out int startPoint, out int endPoint)
		{
			startPoint = Math.Max((int)Layer.AxisX.StartPoint, 0);
			// The end index is capped by both the axis end and the series point count.
			endPoint = Math.Min((int)Layer.AxisX.EndPoint - 1, seriesView.FirstPoint.Count);
		}

		public override int SeriesIndex(ScaleMode idx)
		{
			int result = -1;
			switch(idx)
			{
				// STKX_HIGH also serves as the minimum series count checked in PrepareData;
				// STKX_LOW maps to -1.
				case ScaleMode.STKX_HIGH: result=2; break;
				case ScaleMode.STKX_CLOSE: result=1; break;
				case ScaleMode.STKX_OPEN: result=1; break;
				case ScaleMode.STKX_LOW: break;
				
			}
			return result;
		}
	}
}

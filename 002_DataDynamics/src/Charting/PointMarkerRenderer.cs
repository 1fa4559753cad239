/*
 * Candlestick renderer built on PointMarkerLayer. BeforeDrawSeriesView caches the series, its data
 * series collection and a new CandleShape in fields for the per-point drawing, and
 * AfterDrawSeriesView clears them again.
 */
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;
using ChartCore;

namespace Charting
{
	/// <summary>
	/// Common strip charts implementation.
	/// </summary>
	internal sealed partial class PointMarkerRenderer : PointMarkerLayer
	{
		private StatisticsProviderCollection m_scatter = null;
		private CandleShape m_item = null;
		private ChartSeries m_sv = null;

		public PointMarkerRenderer(ChartLayer layer) : base(layer)
		{
		}

		protected override void BeforeDrawSeriesView(GraphicsDevice device, ChartSeries seriesView)
		{
			m_scatter = seriesView.Points;
			m_item = new CandleShape();
			m_sv = seriesView;
		}

		protected override void AfterDrawSeriesView(GraphicsDevice device, ChartSeries seriesView)
		{
			m_scatter = null;
			m_item = null;
			m_sv = null;

		}

		public override int SeriesIndex(ScaleMode idx)
		{
			// PointMarkerLayer.DrawLayer uses this value as the required series count, so four
			// data series are needed.
			if (idx == ScaleMode.STKX_HIGH)
				return 4;
			return base.SeriesIndex (idx);
		}

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			// A single legend entry stands for the whole series.
			LegendItemBase item = new CandlestickLegendItem(seriesView, SeriesRenderer.GetSeriesLabel(seriesView));
			LegendItemBase[] items = new LegendItemBase[1];
			items[0] = item;
			return items;
		}
	}
}

using Chart.Scrolling;
using ChartData;
using DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart.SharedLib;

namespace Charting
{
	/// <summary>
	/// Renders OHLC-type point series. The per-series state is valid only between
	/// BeforeDrawSeriesView and AfterDrawSeriesView.
	/// </summary>
	internal class LegendedSeriesRenderer : PointMarkerLayer
	{
		protected StatisticsProviderCollection seriesSettings = null;
		protected OhlcShape drawState = null;
		protected ChartSeries currentSeriesView = null;

		public LegendedSeriesRenderer(SeriesLabelLayer layer) : base(layer)
		{
		}

		protected override void BeforeDrawSeriesView(GraphicsDevice device, ChartSeries seriesView)
		{
			this.seriesSettings = seriesView.Points;
			this.drawState = new OhlcShape();
			this.currentSeriesView  = seriesView;
		}

		/// <summary>
		/// The state is cleared after each series so that one series never sees another series'
		/// points.
		/// </summary>
		protected override void AfterDrawSeriesView(GraphicsDevice device, ChartSeries seriesView)
		{
			this.seriesSettings = null;
			this.drawState = null;
			this.currentSeriesView = null;
		}

		public override int SeriesIndex(ScaleMode idx)
		{
			if (idx != ScaleMode.hse)
			{
				return base.SeriesIndex (idx);
			}
			else
			{
				return 4;
			}
		}

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			// This is true only while SeriesIndex(hse) returns 4. A subclass that overrides
			// SeriesIndex turns it off.
			bool hasLegendItems = this.SeriesIndex(ScaleMode.hse) == 4;
			LegendItemBase item = new HlocLegendItem (seriesView, SeriesRenderer.GetSeriesLabel (seriesView), hasLegendItems);
			LegendItemBase[] legendItems = new LegendItemBase[]{item};
			return legendItems;
		}

	}
}

/*
 * Draws one high-low-open-close glyph per data point. BeforeDrawSeriesView caches the series value
 * lists, a reusable OhlcShape and the series for DrawSeriesPoint, and AfterDrawSeriesView clears
 * them. Points can therefore be drawn only between those two calls.
 */
using ChartCore;
using ChartData;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	internal class LegendedSeriesRenderer : PointMarkerLayer
	{
		protected StatisticsProviderCollection seriesSettings = null;
		protected OhlcShape drawState = null;
		protected ChartSeries currentSeriesView = null;

		public LegendedSeriesRenderer(ChartLayer layer) : base(layer)
		{
		}

		protected override void BeforeDrawSeriesView(GraphicsDevice device, ChartSeries seriesView)
		{
			this.seriesSettings = seriesView.Points;
			this.drawState = new OhlcShape();
			this.currentSeriesView  = seriesView;
		}

		protected override void AfterDrawSeriesView(GraphicsDevice device, ChartSeries seriesView)
		{
			this.seriesSettings = null;
			this.drawState = null;
			this.currentSeriesView = null;
		}

		protected override void DrawSeriesPoint(GraphicsDevice device, float x, int dataSetItem, out System.Drawing.PointF markerPoint)
		{
			// High and low come first; open and close follow when the series has four values.
			int count = SeriesIndex(ScaleMode.values);
			// Lists 0 and 1 are always read. With fewer values, open falls back to high and close
			// to low, as happens for StackedSeriesRenderer, which reports 2.
			double hi = seriesSettings[0][dataSetItem], low = seriesSettings[1][dataSetItem];
			double open = count > 2 ? seriesSettings[2][dataSetItem] : hi;
			double close = count > 3 ? seriesSettings[3][dataSetItem] : low;
			CoreAxis axis = Layer.AxisY;
			// The same OhlcShape is reused for every point, so its style and values are
			// overwritten before each draw.
			drawState.Ohlc = currentSeriesView.SeriesStyle as GridStyle;
			drawState.SetOhlcValues(x, axis.ToWorldFromValue(hi), axis.ToWorldFromValue(low), axis.ToWorldFromValue(open), axis.ToWorldFromValue(close));
			device.DrawShape(drawState);
			// The marker sits at the point's x and at the world y of the close value.
			markerPoint = new System.Drawing.PointF(x, axis.ToWorldFromValue(close));
		}

		public override int SeriesIndex(ScaleMode idx)
		{
			if (idx != ScaleMode.values)
			{
				return base.SeriesIndex (idx);
			}
			else
			{
				// Four value lists, in the order high, low, open, close.
				return 4;
			}
		}

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			// This is true only while SeriesIndex(values) returns 4. A subclass that overrides
			// SeriesIndex turns it off.
			bool hasLegendItems = this.SeriesIndex(ScaleMode.values) == 4;
			LegendItemBase item = new HlocLegendItem (seriesView, SeriesRenderer.GetSeriesLabel (seriesView), hasLegendItems);
			LegendItemBase[] legendItems = new LegendItemBase[]{item};
			return legendItems;
		}

	}
}

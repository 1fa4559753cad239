/*
 * Base for renderers that draw one series point by point along X. DrawLayer takes the first
 * enabled series and checks it has the number of data series reported by SeriesIndex(STKX_HIGH).
 * It then calls BeforeDrawSeriesView, and DrawSeriesPoint for each non-empty point in the axis
 * range at the middle of that point's X bounds. AfterDrawSeriesView follows, and finally the
 * collected marker points are drawn. Subclasses keep per-draw state between the Before and After
 * calls.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Globalization;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;
using ChartCore;

namespace Charting
{
	/// <summary>
	/// Base for all strip charts.
	/// </summary>
	internal abstract class PointMarkerLayer : LayerSeriesRenderer
	{
		protected PointMarkerLayer(ChartLayer layer) : base(layer)
		{
		}


		public override IEnumerable GetFilteredSeriesColl()
		{
			ArrayList result = new ArrayList();
			foreach(ChartSeries sv in Layer.SeriesCollection)
			{
				if(sv.IsEnabled)
				{
					result.Add(sv);		// Draw only one series view
					break;
				}
			}
			return result;
		}

		protected sealed override void DrawLayer(GraphicsDevice device)
		{
			ChartSeries seriesView = null;
			foreach(ChartSeries sv in GetFilteredSeriesColl())
			{
				seriesView = sv;
				break;
			}
			if(seriesView == null)
				return;

			int dataCount = seriesView.FirstPoint.Count;
			PointF[] markerPoints = new PointF[dataCount];
			// SeriesIndex(STKX_HIGH) is used here as the required number of data series.
			if(seriesView.Points.Count < SeriesIndex(ScaleMode.STKX_HIGH))
				throw new InvalidOperationException(
					string.Format(CultureInfo.CurrentCulture,
					"You should specify at least {0} series in the series view for this chart type",SeriesIndex(ScaleMode.STKX_HIGH)));
			this.BeforeDrawSeriesView(device, seriesView);

			StatisticsDataProvider ds = seriesView.FirstPoint;
			{
				int startPoint, pointsCount;
				Layer.AxisX.GetPointsRange(out startPoint, out pointsCount);

				// i indexes markerPoints while startPoint walks the data indices; markers for
				// empty points keep their default value.
				for(int i = 0; i < pointsCount; ++i, ++startPoint)
				{
					if(!ds.IsEmpty(startPoint))
						using (ChartUtil.RegisteredDrawScope tagger = new ChartUtil.RegisteredDrawScope(seriesView.Container, device, startPoint))
					{
						float floLeft, floRight;

						Layer.AxisX.GetPointBounds(startPoint, out floLeft, out floRight);
						// A point whose bounds are 10 and 30 is drawn at x = 20.
						DrawSeriesPoint(device,  (floLeft + floRight) / 2, startPoint, out markerPoints[i]);
					}
				}
				this.AfterDrawSeriesView(device, seriesView);

				this.DrawMarkers(device, seriesView, markerPoints);
			}
		}

		public override int[] SeriesIndexA(ScaleMode idx)
		{
			// For open and close, every index from 0 to cnt - 1 is returned; with cnt 4 that is
			// {0, 1, 2, 3}.
			int cnt = SeriesIndex(ScaleMode.STKX_HIGH);
			if(idx == ScaleMode.STKX_OPEN || idx == ScaleMode.STKX_CLOSE)
			{
				int[] result = new int[cnt];
				for(int i = 0; i < cnt; ++i)
					result[i] = i;
				return result;
			}
			return base.SeriesIndexA(idx);
		}

		abstract protected void BeforeDrawSeriesView(GraphicsDevice device, ChartSeries seriesView);
		abstract protected void AfterDrawSeriesView(GraphicsDevice device, ChartSeries seriesView);
		abstract protected void DrawSeriesPoint(GraphicsDevice device, float x, int dataSetItem, out PointF markerPoint);
	}
}

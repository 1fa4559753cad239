/*
 * Sets up a per-layer draw pass. It counts the enabled series, finds the longest one and clips the
 * visible point range to the horizontal axis. It calls DrawLayer only when at least one series and
 * one point fall in range. The results are left in firstPoint, pointCount and seriesCount for the
 * subclass to read.
 */
using System;
using System.Collections;
using DataDynamics.ActiveReports.Chart.Graphics;
using Buffers;
using ChartCore;

namespace Charting
{
	internal abstract class LayerSeriesRenderer : SeriesRenderer
	{
		protected int firstPoint = 0;
		protected int pointCount = 0;
		protected int seriesCount = 0;
		protected LayerSeriesRenderer( ChartLayer layer ):base( layer ) {}

		public override void Draw(GraphicsDevice device, ref RenderBuffer layerDrawContext)
		{
			// Determine points quantity on all the series in layer
			int iMaxSeriesPointCount = 0;
			IEnumerable filteredSeriesColl = GetFilteredSeriesColl();
			seriesCount = 0;
			foreach (ChartSeries sv in filteredSeriesColl)
			{
				seriesCount++;
				iMaxSeriesPointCount =
					Math.Max(iMaxSeriesPointCount, sv.FirstPoint.Count);
			}
			if (seriesCount == 0) return; // Nothing to draw

			CoreAxis hAxis = this.Layer.AxisX;
			firstPoint = (int)hAxis.StartValue;
			// Values are truncated to int. For example, StartValue 2, EndValue 10 and a longest
			// series of 7 points give pointCount = min(10, 7) - 2 = 5.
			pointCount = Math.Min((int)hAxis.EndValue, iMaxSeriesPointCount) - firstPoint;
			if ((pointCount <= 0) || (hAxis.EndValue <= hAxis.StartValue)) return;

			DrawLayer(device);
		}

		protected abstract void DrawLayer(GraphicsDevice device);

		/// <summary>
		/// Y maps to value slot 1, and X and Value map to slot 0. Any other mode returns -1, which
		/// SeriesIndexA turns into null.
		/// </summary>
		public override int SeriesIndex(ScaleMode idx)
		{
			int iIndex = -1;
			switch (idx)
			{
				case ScaleMode.Y:
					iIndex = 1;
					break;
				case ScaleMode.X:
				case ScaleMode.Value:
					iIndex = 0;
					break;
			}
			return iIndex;
		}
	}
}

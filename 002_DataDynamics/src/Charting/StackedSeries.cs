using System;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	/// <summary>
	/// Base class for all stacked seriesviews
	/// </summary>
	internal abstract class StackedSeries : LayerSeriesRenderer
	{
		/// <summary>
		/// Draws a stacked layer
		/// </summary>
		/// <param name="device">the device to use</param>
		/// <param name="data">The stacked data to draw</param>
		protected abstract void DrawStacked(GraphicsDevice device, double[,] data);

		//Is series stacked 100 or simple one.
		private readonly bool mIsStacked100Pct = false;
		#region Constructors

		/// <summary>
		/// Create StackedSeries
		/// </summary>
		/// <param name="layer">parent layer</param>
		/// <param name="isStacked100Pct">is series stacked 100 of simple one</param>
		protected StackedSeries(ChartCore.ChartLayer layer, bool isStacked100Pct) : base(layer) 
		{
			mIsStacked100Pct = isStacked100Pct;
		}

		#endregion
		#region Implementation

		public bool IsStacked100Pct{get{return this.mIsStacked100Pct;}}

		/// <summary>
		/// Builds data[series, point] for the visible points (empty points give 0) and draws it; in
		/// 100% mode each point's values are scaled so their magnitudes add up to 100.
		/// </summary>
		protected override void DrawLayer(GraphicsDevice device)
		{
			System.Collections.ArrayList series = new System.Collections.ArrayList();
			foreach (ChartCore.ChartSeries sv in GetFilteredSeriesColl())
				series.Add(sv);
			double[,] data = new double[series.Count, pointCount];
			for (int i = 0; i < pointCount; i++)
			{
				double total = 0;
				for (int s = 0; s < series.Count; s++)
				{
					ChartData.StatisticsDataProvider values = ((ChartCore.ChartSeries)series[s]).FirstPoint;
					int index = firstPoint + i;
					data[s, i] = index < values.Count && !values.IsEmpty(index) ? values[index] : 0;
					total += Math.Abs(data[s, i]);
				}
				if (mIsStacked100Pct && total != 0)
					for (int s = 0; s < series.Count; s++)
						data[s, i] = data[s, i] * 100 / total;
			}
			AllocatePoints(series.Count, pointCount);
			DrawStacked(device, data);
			DrawAllMarkers(device);
			ClearPoints();
		}

		/// <summary>
		/// Positive values add to max and negative values to min across the filtered series, so the
		/// range always includes 0. Series that are too short or empty at pointIndex are skipped.
		/// </summary>
		public static void GetStackedRange(ChartCore.ChartLayer layer, int pointIndex, out double min, out double max)
		{
			ChartCore.LogarithmicAxis scale = layer.AxisY as ChartCore.LogarithmicAxis;
			min = max = 0;
			System.Collections.IEnumerable en = layer.Renderer.GetFilteredSeriesColl();
			foreach (ChartCore.ChartSeries sv in en)
			{
				double value;
				if (sv.FirstPoint.Count > pointIndex && !sv.FirstPoint.IsEmpty(pointIndex))
				{
					value = sv.FirstPoint[pointIndex];
					// On a log scale each value becomes its logarithm, e.g. 100 in base 10 becomes
					// 2. Non-positive values become 0 and add nothing.
					if (scale.IsLogScale)
						value = value > 0 ? Math.Log(value, scale.LogBase) : 0;

					if (value > 0)
						max += value;
					else
						min += value;
				}
			}
		}

		#endregion
	}


}

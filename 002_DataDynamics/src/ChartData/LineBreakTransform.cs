/*
 * Builds a line-break series: starting from the first value, a point is kept only when it breaks
 * above or below thresholds taken from two LineBreakBuffer histories, whose length is the
 * constructor's newLineBreak. Values between the thresholds are dropped. Kept values and their
 * source indexes are collected in order, and the index array ends with an extra 0.
 */
using System;
using System.Collections;

namespace ChartData
{
	/// <summary>
	/// Line break chart.
	/// </summary>
	internal sealed class LineBreakTransform : ComputedSeriesData
	{
		#region Private Members

		// high and low length
		private readonly int cut;

		#endregion Private Members

		#region Constructor

		public LineBreakTransform(int newLineBreak, ChartCore.IPointNameProvider labelProvider, IDataSeries seriesDataProvider) :
			base(labelProvider, seriesDataProvider)
		{
			cut = newLineBreak;
		}

		#endregion Constructor

		#region Overrides

		protected override void TransformData(out double[] data, out int[] indexes)
		{
			IDataSeries series = seriesData;

			if (series.LastIndex < 2)
			{
				data = new double[0];
				indexes = new int[0];
				return;
			}
			
			ArrayList result = new ArrayList(series.LastIndex);
			ArrayList resultIndexes = new ArrayList(series.LastIndex);

			double firstValue = series[0];
			result.Add(firstValue);
			resultIndexes.Add(0);

			bool isUpDir = (Math.Sign(series[1] - firstValue) >= 0);

			// Both histories start filled with the first value but do not count as full until they
			// have taken cut pushes, and until then only the last pushed value sets the threshold.
			LineBreakBuffer high = new LineBreakBuffer(cut, firstValue);
			LineBreakBuffer low = new LineBreakBuffer(cut, firstValue);

			for (int i = 1; i < series.LastIndex; i++)
			{
				double val = series[i];
				// The upward threshold is the highest entry in low once full, else its latest
				// entry, and low1 mirrors this with the lowest entry of high. Example: with first
				// value 10, a 12 exceeds 10 and is kept, and a following 11 lies between 10 and 12
				// and is dropped.
				double high1 = low.IsFull ? low.MaxHistory : low.LastValue;
				double low1 = high.IsFull ? high.MinHistory : high.LastValue;

				if ((val > high1))
				{
					// Order matters: low's previous last value moves into high before val replaces
					// the end of low.
					high.Push(low.LastValue);
					low.Push(val);
					if (!isUpDir) 
						isUpDir = true;
					result.Add(val);
					resultIndexes.Add(i);
				}
				else if ((val < low1)) 
				{
					low.Push(high.LastValue);
					high.Push(val);
					if (isUpDir) 
						isUpDir = false;
					result.Add(val);
					resultIndexes.Add(i);
				}
			}

			resultIndexes.Add(0);

			data = (double[])result.ToArray(typeof(double));
			indexes = (int[])resultIndexes.ToArray(typeof(int));
		}

		#endregion Overrides

		/// <summary>
		/// A struct held in locals, so Push changes that local in place; a copy would share the
		/// history array but keep its own count.
		/// </summary>
		private struct LineBreakBuffer
		{
			public LineBreakBuffer(int historyLength, double initialValue)
			{
				this.count = 0;
				this.history = new double[historyLength];
				for (int i = 0; i < history.Length; i++)
					history[i] = initialValue;
			}

			/// <summary>
			/// Shifts entries left, dropping the oldest, and puts value at the end; count stops
			/// growing at the history length.
			/// </summary>
			public void Push(double value)
			{
				if (count < history.Length)
					count++;

				for (int i = 0; i < history.Length - 1; i++)
					history[i] = history[i + 1];
				history[history.Length - 1] = value;
			}

			/// <summary>
			/// Scans every slot, including initial fill values not yet pushed out.
			/// </summary>
			public double MaxHistory
			{
				get
				{
					double res = history[0];
					for (int i = 1; i < history.Length; i++)
						res = Math.Max(res, history[i]);
					return res;
				}
			}

			public double MinHistory
			{
				get
				{
					double res = history[0];
					for (int i = 1; i < history.Length; i++)
						res = Math.Min(res, history[i]);
					return res;
				}
			}

			public double LastValue
			{
				get
				{
					return history[history.Length - 1];
				}
			}

			public bool IsFull
			{
				get
				{
					return count == history.Length;
				}
			}

			private int count;
			private double[] history;
		}
	}
}

/*
 * Builds point-and-figure columns from a low series, which is the base series, and a separate high
 * series. Each column's two end levels are produced in one pass, one into the transformed values
 * and the other into upperValues, which TopValues exposes as a series. Columns grow only by whole
 * boxes of boxSize, and a new column starts only when price moves reversal boxes against the
 * current one.
 */
using System;
using System.Collections;

namespace ChartData
{
	internal sealed class PointFigureTransform : ComputedSeriesData
	{
		#region Private Members

		private readonly float boxSize;
		private readonly int reversal;
		private readonly IDataSeries highSeriesData;

		#endregion Private Members

		#region Public Properties

		private IDataSeries topSeries = null;
		public IDataSeries TopValues
		{
			get
			{
				if (topSeries == null)
					topSeries = new PointFigureTopSeries(this);
				return topSeries;
			}
		}

		private double[] upperValues = null;
		private double[] UpperValues
		{
			get
			{
				// upperValues is filled only by TransformData; TransformedValues is read here for
				// that side effect, not for its value.
				if (upperValues == null)
					_ = TransformedValues.Length;

				return upperValues;
			}
		}

		private class PointFigureTopSeries : IDataSeries
		{
			private readonly PointFigureTransform transform;

			public PointFigureTopSeries(PointFigureTransform owner)
			{
				transform = owner;
			}

			/// <summary>
			/// Count and values are read from UpperValues on each access, so this wrapper keeps no
			/// copy of its own.
			/// </summary>
			public int Count => transform.UpperValues.Length;

			public double this[int index] => transform.UpperValues[index];

			public int Offset => 0;

			/// <summary>
			/// No item of the top series is ever empty or null.
			/// </summary>
			public bool IsEmpty(int index) => false;

			public bool IsNull(int index)=> false;

			public bool IsExtended => false;

			int IDataSeries.LastIndex => Count;

			int IDataSeries.FirstIndex => Offset;

			bool IDataSeries.HasValues => IsExtended;
		}

		#endregion Public Properties

		#region Constructors

		public PointFigureTransform(ChartCore.TickStyle stylePaf, ChartCore.IPointNameProvider labelProvider, IDataSeries lowSeriesDataProvider, IDataSeries highSeriesDataProvider) : 
			base(labelProvider, lowSeriesDataProvider)
		{
			highSeriesData = highSeriesDataProvider;
			boxSize = stylePaf.Length;
			reversal = stylePaf.Density;
		}

		#endregion Constructors

		#region Overrides

		protected override void TransformData(out double[] data, out int[] indexes)
		{
			IDataSeries highDataProvider = highSeriesData;
			IDataSeries lowDataProvider = seriesData;

			if (highDataProvider.LastIndex < 2 || lowDataProvider.LastIndex < 2)
			{
				data = new double[0];
				indexes = new int[0];
				// Set on the empty path too, so UpperValues does not stay null.
				upperValues = new double[0];
				return;
			}

			ArrayList left = new ArrayList();
			ArrayList right = new ArrayList();

			ArrayList resultIndexes = new ArrayList();

			// Reversal distance: boxSize 1 and reversal 3 need a 3-unit move against the current
			// column.
			double barWidth = boxSize * reversal;

			// The opening direction comes from the first two highs: up when the second exceeds the
			// first by at least one box.
			bool isUpTrend = (highDataProvider[1] - highDataProvider[0]) >= boxSize;
			bool beginTrend = isUpTrend;

			int i0 = 0;
			double high;
			double low;

			// In a down column high is the falling bottom and low the start level; in an up column
			// low is the rising top and high the start level.
			if (!isUpTrend)
			{
				low = highDataProvider[0];
				high = low - Math.Floor((highDataProvider[0] - lowDataProvider[1]) / boxSize) * boxSize;
			}
			else
			{
				high = lowDataProvider[0];
				low = high + Math.Floor((highDataProvider[1] - highDataProvider[0]) / boxSize) * boxSize;
			}

			// Index 1 is processed again after the setup above.
			for (int i = 1; i < highDataProvider.LastIndex; i++)
			{
				double highValue = highDataProvider[i];
				double lowValue = lowDataProvider[i];

				if (!isUpTrend)
				{
					// downtrend continue
					double count = high - lowValue;
					if (count >= boxSize)
					{
						// Extends by whole boxes only: with boxSize 1, high 10 and a low of 7.5,
						// count 2.5 floors to 2 and high becomes 8.
						high -= boxSize * Math.Floor(count / boxSize);
					}
					// new uptrend	
					else if (highValue >= (high + barWidth))
					{
						// Closes the down column as left = high and right = low + boxSize, tagged
						// with the index where it began. The new up column starts one box above
						// the old bottom, with its top at the raw high value.
						left.Add(high);
						right.Add(low + boxSize);
						resultIndexes.Add(i0);
						low = highValue;
						high += boxSize;
						i0 = i;
						isUpTrend = true;
					}
				}
				// uptrend
				else
				{
					double count = highValue - low;
					if (count >= boxSize)
					{
						low += boxSize * Math.Floor(count / boxSize);
					}
					else if (lowValue <= (low - barWidth))
					{
						// Mirror of the downtrend reversal: the up column closes the same way, and
						// the new down column starts one box below the old top.
						left.Add(high);
						right.Add(low + boxSize);
						resultIndexes.Add(i0);
						low -= boxSize;
						high = lowValue;
						i0 = i;
						isUpTrend = false;
					}
				}
			}
			// The open column is closed after the loop, so a non-empty result always has at least
			// one column.
			left.Add(high);
			right.Add(low + boxSize);

			// result data
			resultIndexes.Add(i0);
			resultIndexes.Add(0);

			if (!beginTrend)
			{
				// correct first bar
				double tmp = (double)left[0];
				left[0] = (double)right[0];
				right[0] = tmp;
			}

			data = (double[])left.ToArray(typeof(double));
			indexes = (int[])resultIndexes.ToArray(typeof(int));
			upperValues = (double[])right.ToArray(typeof(double));
		}

		#endregion Overrides
	}
}

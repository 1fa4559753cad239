/*
 * Turns a series into Kagi turning points: the output keeps the first value, each extreme at which
 * the series reversed past the style's thickness, and the final extreme. TrendValidate runs first
 * to find the opening direction, and without a qualifying move TransformData returns empty arrays.
 * Thickness is an absolute amount, or in Percent mode a percentage of a value. The index array
 * carries one trailing 0 beyond the values.
 */
using System;
using System.Collections;

namespace ChartData
{
	/// <summary>
	/// Kagi chart.
	/// </summary>
	internal sealed class KagiTransform : ComputedSeriesData
	{
		#region Private Members

		private readonly ChartCore.KagiStyle style;

		#endregion Private Members

		#region Constructor

		public KagiTransform(ChartCore.KagiStyle styleKagi, ChartCore.IPointNameProvider labelProvider, IDataSeries seriesDataProvider) : 
			base(labelProvider, seriesDataProvider)
		{
			style = styleKagi;
		}

		#endregion Constructor

		#region Overrides

		protected override void TransformData(out double[] data, out int[] indexes)
		{
			IDataSeries series = seriesData;

			if (series.LastIndex < 2 || !TrendValidate(out bool isUpswing))
			{
				data = new double[0];
				indexes = new int[0];
				return;
			}

			double step = style.Thickness;

			ArrayList resultValues = new ArrayList();
			ArrayList resultIndexes = new ArrayList();

			double ysOld = series[0];
			resultValues.Add(ysOld);
			resultIndexes.Add(0);

			double val = ysOld;
			int lastPoint = 0;

			for (int i = 1; i < series.LastIndex; i++)
			{
				double ys = series[i];

				// In Percent mode the reversal distance follows the current extreme: thickness 5
				// at val 200 gives a step of 10.
				if(style.Mode == ChartCore.KagiStyle.ToggleMode.Percent)
					step = val * style.Thickness / 100;

				if (isUpswing)
				{
					// A move back of up to one step, exactly one step included, keeps the trend
					// and leaves val unchanged, so a reversal needs a larger move.
					if (val - step <= ys && ys <= val)
						continue; // no reversals
					
					if (ys <= val - step)
					{
						// Records the extreme reached before the reversal, tagged with the index
						// where the reversal was seen rather than where the extreme occurred.
						resultValues.Add(val);
						resultIndexes.Add(i);
						isUpswing = false;
					}
				}
				else 
				{
					if (val < ys && ys <= val + step)
						continue; // no reversal

					if (ys >= val + step)
					{
						resultValues.Add(val);
						resultIndexes.Add(i);
						isUpswing = true;
					}
				}

				val = ys;
				lastPoint = i;
			}

			// Example with absolute thickness 2 and series 10, 13, 12, 9, 11: the values become
			// 10, 13 and 9 with indexes 0, 3 and 3 plus the trailing 0. Here 13 is recorded at the
			// reversal seen at index 3, 11 is skipped, and 9 is added below as the last extreme.
			double lastDataValue = (double)resultValues[resultValues.Count - 1];
			if(lastDataValue != val)
			{
				resultValues.Add(val);
				resultIndexes.Add(lastPoint);
			}

			resultIndexes.Add(0);

			data = (double[])resultValues.ToArray(typeof(double));
			indexes = (int[])resultIndexes.ToArray(typeof(int));
		}

		#endregion Overrides

		#region Private Methods

		/// <summary>
		/// Detects the direction of the initial trend.
		/// </summary>
		/// <param name="isUpswing">Is upswing detected</param>
		/// <returns>Whether a trend was found</returns>
		private bool TrendValidate(out bool isUpswing)
		{
			isUpswing = false;
			bool found = false;

			IDataSeries series = seriesData;

			if (series.LastIndex < 2)
				return found;

			double first = series[0];

			// The shift is fixed from the first value: thickness 10 in Percent mode on a first
			// value of 50 gives 5, so a value at or below 45 sets a downswing and one at or above
			// 55 an upswing.
			double upShift = style.Thickness;
			if(style.Mode == ChartCore.KagiStyle.ToggleMode.Percent)
				upShift = first * style.Thickness / 100;
			double downShift = upShift;

			// Stops at the first value that moves far enough, so only the earliest qualifying move
			// decides the direction.
			for (int i = 0; i < series.LastIndex; i++)
			{
				double val = series[i];

				if (val <= first - downShift)
				{
					isUpswing = false;
					found = true;
				}
				else if (val >= first + upShift)
				{
					isUpswing = true;
					found = true;
				}
				if (found)
					break;
			}

			return found;
		}

		#endregion Private Methods
	}
}

/*
 * Converts a series into Renko bricks whose size is the style's Spacing. Every full brick the
 * price moves beyond the current brick range emits one value, tagged with the index of the point
 * that caused it. GetPointName then labels only the last brick produced by each source point.
 */
using System;
using System.Collections;

namespace ChartData
{
	/// <summary>
	/// Renko.
	/// </summary>
	internal sealed class RenkoTransform : ComputedSeriesData
	{
		#region Private Members

		private readonly ChartCore.RenkoStyle style;

		#endregion Private Members

		#region Constructors

		public RenkoTransform(ChartCore.RenkoStyle styleRenko, ChartCore.IPointNameProvider labelProvider, IDataSeries seriesDataProvider):base(labelProvider, seriesDataProvider)
		{
			style = styleRenko;
		}

		#endregion Constructors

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

			float brickSize = style.Spacing;

			ArrayList resultValues = new ArrayList();
			ArrayList resultIndexes = new ArrayList();

			// first brick
			double firstYs = series[0];

			resultValues.Add(firstYs);
			resultIndexes.Add(0);

			// low and high bound the current brick: a rise is measured from low and a fall from
			// high.
			Double high = firstYs;
			Double low = firstYs;

			for (int i = 1; i < series.LastIndex; i++)
			{
				double ys = series[i];
				double deltaUp = ys - low;
				if (deltaUp >= brickSize)
				{
					// Trace with brick 2 and series 10, 15, 11, 9. The 15 adds bricks 12 and 14
					// and sets high to 12, and the 11 adds nothing. The 9 falls 3 below high, adds
					// brick 10 and sets low to 12. Values are 10, 12, 14, 10 with indexes 0, 1, 1,
					// 3 plus the trailing 0.
					int n = Convert.ToInt32(Math.Floor(deltaUp / brickSize));

					for (int j = 1; j <= n; j++)
					{
						low += brickSize;
						resultValues.Add(low);
						resultIndexes.Add(i);
					}
					// After a rise the next fall is measured from one brick below the new top, so
					// a fall needs two bricks of movement from that top.
					high = low - brickSize;
				}
				else
				{
					double deltaDown = high - ys;
					if (deltaDown >= brickSize)
					{
						int n = Convert.ToInt32(Math.Floor(deltaDown / brickSize));

						for (int j = 1; j <= n; j++)
						{
							high -= brickSize;
							resultValues.Add(high);
							resultIndexes.Add(i);
						}
						low = high + brickSize;
					}
				}
			}

			resultIndexes.Add(0);

			data = (double[])resultValues.ToArray(typeof(double));
			indexes = (int[])resultIndexes.ToArray(typeof(int));
		}

		/// <summary>
		/// Returns point name.
		/// </summary>
		/// <param name="pointIndex">Zero based point index.</param>
		public override object GetPointName(int pointIndex)
		{
			if (TransformedIndexes == null || pointIndex < 0 || pointIndex >= TransformedIndexes.Length)
				return string.Empty;

			// Bricks from one source point share an index, and all but the last of them get a
			// blank label. With indexes 0, 1, 1, 3, 0, point 1 is blank and point 2 takes the name
			// of source point 1.
			if(pointIndex > 0 && pointIndex < TransformedIndexes.Length - 1 && TransformedIndexes[pointIndex] == TransformedIndexes[pointIndex + 1])
			{
				return " ";
			}
			return labelProvider.GetPointName(TransformedIndexes[pointIndex]);
		}

		#endregion Overrides
	}
}

using System;
using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartCore;

namespace Charting
{
	#region Class ShapeEntry
	/// <summary>
	/// Class ShapeEntry is responsible for all the information about a point of any given series
	/// </summary>
	internal sealed class ShapeEntry
	{
		#region Public Fields
		public readonly GraphicShape Shape;					// View of a point
		public readonly ChartSeries SeriesView;				// ChartSeries object providing access to the underlying data series
		public readonly int ItemIndex;				// Current item point index
		public readonly PointF Center;
		#endregion

		#region Class Constructor
		public ShapeEntry( GraphicShape shape, ChartSeries seriesView, int itemIndex, PointF center )
		{
			Shape			= shape;
			SeriesView		= seriesView;
			ItemIndex		= itemIndex;
			Center			= center;
		}
		#endregion

		#region Internal Class ZOrderComparer
		/// <summary>
		/// Default сравнитель - кто к нам ближе тот и "лучше" (close is better than far)
		/// </summary>
		internal sealed class ZOrderComparer : IComparer
		{
            private readonly Vector3d _observerPosition;
			public ZOrderComparer( Vector3d observerPosition, bool swapXY )
			{
				this._observerPosition = observerPosition;
				if ( swapXY )
				{
					// Меняем местами
					float tmp = this._observerPosition.X;
					this._observerPosition.X = this._observerPosition.Y;
					this._observerPosition.Y = tmp;
				}
			}

			public int Compare(object obj1, object obj2)
			{
				ShapeEntry ir1 = obj1 as ShapeEntry;
				ShapeEntry ir2 = obj2 as ShapeEntry;
				
				int result = 0;

                // The same object compares equal; a null or non-entry object sorts before any
                // entry.
                if (ReferenceEquals(obj1, obj2))
				{
					return result;
				}

                if (ir1 == null)
                {
                    return -1;
                }

                if (ir2 == null)
                {
                    return 1;
                }

				//При измерении расстояния используем только 2ой и 3ий координатный интервал
                result = Math.Abs(ir2.Center.X - this._observerPosition.X).CompareTo(
                    Math.Abs(ir1.Center.X - this._observerPosition.X));

				if (result == 0)
				{
                    result = Math.Abs(ir2.Center.Y - this._observerPosition.Y).CompareTo(
                        Math.Abs(ir1.Center.Y - this._observerPosition.Y));
				}
                return result;
            }
		}
		#endregion

	}
	#endregion
}

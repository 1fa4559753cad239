using System;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;

namespace ChartCore
{
	/// <summary>
	/// An axis whose values are point indexes.
	/// </summary>	
	internal sealed class PointAxis : CoreAxis
	{
		private IPointNameProvider points = null;

		/// <summary>
		/// Get or set a data module with originals of point names.
		/// </summary>
		public IPointNameProvider Points
		{
			get
			{
				return points;
			}
			set
			{
				points = value;
			}
		}

		#region object constructor
		public PointAxis(HideableElement parent, AxisDirection axisDirection) : base(parent, axisDirection)
		{
		}
		#endregion 

		#region override function members

		public override void GetPointsRange(out int startPointIndex, out int pointCount)
		{
			// The start index truncates StartValue, and the count is measured from that truncated start.
			startPointIndex = (int)StartValue;
			pointCount = (int)EndValue - startPointIndex;
		}

		/// <summary>
		/// Get width of one leaf of axis as one pixel.
		/// </summary>
		public override float ScaleFactor
		{
			get
			{
				// The cached value is cleared to NaN by recalcScaleFactor and recomputed here on
				// the next read.
				if (float.IsNaN(scaleFactor))
					scaleFactor = (float)bon;
				return scaleFactor;
			}
		}

		protected override void recalcScaleFactor()
		{
			base.recalcScaleFactor ();
			scaleFactor = float.NaN;
		}

		public override void GetPointBounds(int pointIndex, out float startX, out float endX)
		{
			int startPointIndex, pointCount;
			GetPointsRange(out startPointIndex, out pointCount);
			// Indexes outside the visible points get zero-width bounds at 0.
			if (startPointIndex > pointIndex || pointIndex - startPointIndex >= pointCount)
			{
				startX = endX = 0f;
				return;
			}
			startX = ToWorldFromValue(pointIndex);
			endX = startX + ScaleFactor;
		}
		private float scaleFactor = float.NaN;

		protected override float getAnchorPointX(double pointValue)
		{
			// The anchor sits at the middle of the point's slot.
			return ToWorldFromValue(pointValue + 0.5);
		}

		protected override string getPointLabel(int tickNumber, double tickValue)
		{
			string str_ = string.Empty;
			// Ticks within half of MajorTick.Step of EndValue get no label.
			if ((EndValue - tickValue) > 0.5 * MajorTick.Step)
			{
				str_ = Labels[tickNumber];
				// An empty explicit label falls back first to the point's name, then to the
				// one-based index.
				if ((str_.Length == 0) && (points != null))
				{
					Object nRealArg = points.GetPointName((int)tickValue);
					if (nRealArg != null)
						str_ = String.Format(ChartUtil.OaDateFormatter.Instance, LabelFormat, nRealArg);
				}
				if (str_.Length == 0)
					str_ = String.Format(ChartUtil.OaDateFormatter.Instance, LabelFormat, tickValue + 1);
			}
			// A single space means an explicitly blank label and is returned as empty.
			return (str_ == " ") ? String.Empty : str_;
		}
		#endregion
	}
}

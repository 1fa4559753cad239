/*
 * Maps values through a logarithm when LogBase is set and uses the linear CoreAxis behaviour
 * otherwise. recalcScaleFactor stores the world units per log unit and the log of the lower bound,
 * and ToWorldFromValue uses both, so it must run after any range change. LabelScale divides
 * default tick labels and, when ShowScaleInTitle is on, is appended to the axis title.
 */
using System;

namespace ChartCore
{
	internal sealed class LogarithmicAxis : CoreAxis
	{
		#region ctors

		public LogarithmicAxis(HideableElement parent, AxisDirection axisDirection) :
			base(parent, axisDirection)
		{ }

		public LogarithmicAxis(HideableElement parent, AxisDirection axisDirection, float worldX1, float worldX2) :
			this(parent, axisDirection)
		{ }

		public LogarithmicAxis(HideableElement parent) :
			this(parent, AxisDirection.XAxis)
		{ }

		#endregion

		#region log axis

		private double logBase = 0;

		public bool IsLogScale
		{
			get
			{
				return logBase > 0;
			}
		}

		public double LogBase
		{
			get { return logBase; }
			set
			{
				// Only 0 (linear) or values above 1 are accepted; 1, 0.5 and negative values
				// throw.
				if(value != 0 && value <= 1)
				{
					throw new ArgumentException("LogBase value should be greater than 1");
				}

				logBase = value;
			}
		}

		private double logScale = 1;

		public double LabelScale
		{
			get { return logScale; }
			set
			{
				double log = Math.Log10(value);
				// The value must be a whole power of ten: 1000 passes, 50 throws, and negatives
				// give NaN and throw. 0 passes, because log10 of 0 is negative infinity, which
				// rounds to itself.
				if(Math.Round(log, 0) != log)
					throw new ArgumentException("LabelScale should be a whole degree of 10");

				logScale = value;
			}
		}

		private bool autoLogScale = true;
		public bool ShowScaleInTitle
		{
			get { return autoLogScale; }
			set { autoLogScale = value; }
		}

		private double logLowerBound = 0;

		#endregion

		public override float ToWorldFromValue(double val)
		{
			if(IsLogScale)
			{
				// Values are clamped into the range, whose lower end is raised to at least 1, so
				// zero and negatives never reach the logarithm. With range 1 to 1000, base 10 and
				// world 0 to 300, there are 100 units per decade, so 100 maps to 200 plus
				// lowestWorldCoord.
				double min = Math.Max(worldRangeMin, 1);
				double max = Math.Max(worldRangeMax, min);

				val = Math.Log(Math.Max(min, Math.Min(val, max)), logBase);
				return (float)((val - logLowerBound) * multiplyer) + lowestWorldCoord;
			}
			else
				return base.ToWorldFromValue(val);
		}

		protected override void recalcScaleFactor()
		{
			if(IsLogScale)
			{
				double min = Math.Max(worldRangeMin, 1);
				double max = Math.Max(worldRangeMax, min);

				double delta = Math.Log(max, logBase) - Math.Log(min, logBase);
				// A single-point or invalid range gives multiplyer 0, which maps every value to
				// lowestWorldCoord.
				if(double.IsInfinity(delta) || double.IsNaN(delta))
					delta = 0;

				if(delta != 0)
					delta = (highestWorldCoord - lowestWorldCoord) / delta;

				multiplyer = delta;
				logLowerBound = Math.Log(min, logBase);
			}
			else
				base.recalcScaleFactor();
		}

		protected override string getPointLabel(int tickNumber, double tickValue)
		{
			string label = this.pointLabels[tickNumber];
			// Only empty labels are formatted. With scale 1000, a tick of 5000 is shown as 5; a
			// scale of 0 or 1 leaves the value unchanged.
			if(label.Length == 0) // format default
			{
				if(logScale != 1 && logScale != 0)
					tickValue /= logScale;

				label = string.Format(System.Globalization.CultureInfo.CurrentCulture, this.defPointFormat, tickValue);
			}

			return label;
		}

		protected override string getAxisTitle()
		{
			string title = base.getAxisTitle();
			// With scale 1000, a title of Sales becomes "Sales, *1000".
			if(logScale != 1 && ShowScaleInTitle)
				title += ", *" + logScale;

			return title;
		}
	}
}

/*
 * Holds an X/Y position as floats with a flag for metric units. LocationConverter presents the
 * object in a property grid, and UnitConverter handles each coordinate. The setters store values
 * without checks.
 */
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Design.Internal
{
	[TypeConverter(typeof(LocationConverter))]
	public class ControlLocation
	{
		internal bool usesMetric = false;
		private float _x = 0;
		private float _y = 0;

		public ControlLocation(float x, float y, bool bUseMetrics)
		{
			_x = x;
			_y = y;
			usesMetric = bUseMetrics;
		}

		[TypeConverter(typeof(UnitConverter))]
		public float X
		{
			get { return _x; }
			set { _x = value; }
		}
		
		[TypeConverter(typeof(UnitConverter))]
		public float Y
		{
			get { return _y; }
			set { _y = value; }
		}

	}
}

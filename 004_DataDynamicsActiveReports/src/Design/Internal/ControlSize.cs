/*
 * Holds a width and height as floats with a metric flag fixed at construction.
 * ControlSizeConverter presents the object in a property grid, and UnitConverter converts each
 * dimension. The setters store values without checks.
 */
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Design.Internal
{
	[TypeConverter(typeof(ControlSizeConverter))]
	public class ControlSize
	{
		private float _width = 0f;
		private float _height = 0f;
		internal bool usesMetric = false;

		public ControlSize(float width, float height, bool useMetrics)
		{
			_width = width;
			_height = height;
			usesMetric = useMetrics;
		}

		[TypeConverter(typeof(UnitConverter))]
		public float Width
		{
			get { return _width; }
			set { _width = value; }
		}
		
		[TypeConverter(typeof(UnitConverter))]
		public float Height
		{
			get { return _height; }
			set { _height = value; }
		}
	}
}

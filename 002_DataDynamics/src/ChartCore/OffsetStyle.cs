/*
 * A border-and-fill style with one extra Offset value, 0.5 by default and stored without any range
 * check.
 */
namespace ChartCore
{
	#region Class OffsetStyle

	internal sealed class OffsetStyle : BorderFillStyle
	{
		private float offset = 0.5F;

		#region Properties

		public float Offset
		{
			get { return offset; }
			set { offset = value; }
		}

		#endregion

		#region Constructors

		public OffsetStyle() : base()
		{
		}

		#endregion
	}

	#endregion
}

/*
 * A bar style with one added depth value, 0.5 by default and not range-checked.
 */
namespace ChartCore
{
	#region Class DepthStyle

	internal sealed class DepthStyle : BarStyle
	{
		#region Fields

		private float depth = 0.5F;

		#endregion

		#region Properties

		public float Depth
		{
			get { return depth; }
			set { depth = value; }
		}

		#endregion		
	}

	#endregion
}

/*
 * Raised by LegendLayout.ArrangeItems when its minimum size contains NaN.
 */
using System;

namespace ChartCore
{
	internal class LegendLayoutException : Exception
	{
		public LegendLayoutException(string message) : base(message)
		{

		}
	}
}

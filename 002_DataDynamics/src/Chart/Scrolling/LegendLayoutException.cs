using System;

namespace Chart.Scrolling
{
	internal class LegendLayoutException : Exception
	{
		public LegendLayoutException(string message) : base(message)
		{

		}
	}
}

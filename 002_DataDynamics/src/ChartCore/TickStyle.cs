/*
 * Tick settings: length 1 and density 3 by default, plus optional major and minor lines that are
 * null until assigned. No value is range-checked.
 */
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	#region Class TickStyle

	internal sealed class TickStyle: StyleBase
	{
		#region Fields

		private float length = 1;
		private int density = 3;
		private Line majorLine =null;
		private Line minorLine = null;

		#endregion

		#region Properties

		public float Length
		{
			get{return length;}
			set{length = value;}
		}

		public int Density
		{
			get{return density;}
			set{density = value;}
		}

		public Line MajorLine
		{
			get{return majorLine;}
			set{majorLine=value;}
		}

		public Line MinorLine
		{
			get{return minorLine;}
			set{minorLine=value;}
		}

		#endregion
	}

	#endregion
}

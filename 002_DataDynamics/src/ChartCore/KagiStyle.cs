/*
 * Base style for Kagi-type series, holding a toggle mode, a line thickness and optional inner and
 * outer lines; BackdropBorderStyle builds on it.
 */
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	#region Class KagiStyle

	internal class KagiStyle: StyleBase
	{
		#region Nested

		internal enum ToggleMode
		{
			Disabled,
			Enabled,
			/// <summary>
			/// Absolute and Percent are aliases: Absolute equals Disabled and Percent equals
			/// Enabled, so the default Enabled also reads as Percent.
			/// </summary>
			Absolute = Disabled,
			Percent = Enabled
		}

		#endregion

		#region Fields

		private KagiStyle.ToggleMode mode=ToggleMode.Enabled;
        private float thickness = 1.0F;
		private Line innerLine=null;
		private Line outerLine=null;

		#endregion

		#region Properties

		public KagiStyle.ToggleMode Mode
		{
			get{return mode;}
			set{mode=value;}
		}

        public float Thickness
		{
			get{return thickness;}
			set { thickness = value; }
		}

		public Line InnerLine
		{
			get{return innerLine;}
			set{innerLine = value;}
		}

		public Line OuterLine
		{
			get{return outerLine;}
			set{outerLine=value;}
		}

		#endregion
	}

	#endregion
}

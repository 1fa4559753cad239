/*
 * Settings for Renko bricks: a spacing of 1 by default, an optional grid line, and separate minor
 * and major backdrops that are null until assigned. Values are stored as given, with no range
 * checks.
 */
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	#region Class RenkoStyle

	internal sealed class RenkoStyle: StyleBase
	{
		#region Fields

		private float spacing = 1;
		private Line gridLine=null;
        private Backdrop minorBackdrop = null;
        private Backdrop majorBackdrop = null;

		#endregion

		#region Properties

		public float Spacing 
		{
			get{return spacing;}
			set{spacing = value;}
		}

		public Line GridLine
		{
			get{return gridLine;}
			set{gridLine = value;}
		}

        public Backdrop MinorBackdrop
        {
            get { return minorBackdrop; }
            set { minorBackdrop = value; }
        }

        public Backdrop MajorBackdrop
        {
            get { return majorBackdrop; }
            set { majorBackdrop = value; }
        }
        #endregion
    }

	#endregion
}

/*
 * Extends the Kagi style settings with a non-negative spread and two optional backdrops, inner and
 * outer. Apart from clamping Spread, it only stores values for drawing code to read.
 */
using System;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	#region class BackdropBorderStyle

	internal sealed class BackdropBorderStyle: KagiStyle
	{
		#region Fields

		private float spread = 10F;
		private Backdrop innerBackdrop = null;
        private Backdrop outerBackdrop = null;

		#endregion

		#region Properties

		public float Spread
		{
			get { return spread; }
			// Negative input clamps to zero, so setting -5 stores 0; values of 0 and above pass
			// through unchanged.
			set { spread = Math.Max(0, value); }
		}

		#endregion

        #region Properties

        public Backdrop InnerBackdrop
        {
            get { return innerBackdrop; }
            set { innerBackdrop = value; }
        }

        public Backdrop OuterBackdrop
        {
            get { return outerBackdrop; }
            set { outerBackdrop = value; }
        }
        #endregion
    }

	#endregion
}

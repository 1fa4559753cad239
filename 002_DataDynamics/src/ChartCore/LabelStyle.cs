/*
 * Settings for value labels: a digit count, 3 by default, plus an optional border, fill backdrop
 * and shadow backdrop, all null until assigned. Nothing is validated; Digits accepts any integer.
 */
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	#region class LabelStyle

	internal sealed class LabelStyle: StyleBase
	{
		#region Fields

		private int digits = 3;
		private Line border = null;
        private Backdrop fillBackdrop = null;
        private Backdrop shadowBackdrop = null;

		#endregion

		#region Properties

		public int Digits
		{
			get { return digits; }
			set { digits = value; }
		}

		public Line Border
		{
			get{return border;}
			set{border = value;}
		}

        public Backdrop FillBackdrop
        {
            get { return fillBackdrop; }
            set { fillBackdrop = value; }
        }

        public Backdrop ShadowBackdrop
        {
            get { return shadowBackdrop; }
            set { shadowBackdrop = value; }
        }
        #endregion
    }

	#endregion
}

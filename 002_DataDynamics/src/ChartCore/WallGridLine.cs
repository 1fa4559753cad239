/*
 * A band on a chart wall, running from StartValue to EndValue on Axis, which PlotWall draws across
 * the wall. Prepare must run before PlotWall draws it, because it resolves primaryAxis, which
 * PlotWall compares with the wall's axes. When Axes is not empty, it limits the crossing axes by
 * direction.
 */
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	#region Class WallGridLine

	internal class WallGridLine: CompositeElement
	{
		#region Fields

        private CoreAxis axis = null;
		private AxisList axes=new AxisList();
		private bool drawOnTop=false;
		/// <summary>
		/// Both ends start at 0, which gives a one-unit strip once PlotWall rounds the positions
		/// and adds 1.
		/// </summary>
		private double startValue=0.0;
		private double endValue=0.0;
		#endregion

		#region Constructors

		public WallGridLine()
		{
		}


		#endregion

		#region Properties

		public CoreAxis Axis
		{
			get{return axis;}
			set{axis=value;}
		}

		public double StartValue
		{
			get{return startValue;}
			set{startValue=value;}
		}

		public double EndValue
		{
			get{return endValue;}
			set{endValue=value;}
		}

		public AxisList Axes
		{
			get{return axes;}
			set{axes=value;}
		}

		public bool DrawOnTop
		{
			get{return drawOnTop;}
			set{drawOnTop=value;}
		}
		#endregion

        /// <summary>
        /// Null until Prepare runs; PlotWall reads it directly.
        /// </summary>
        internal CoreAxis primaryAxis = null;

		#region Methods

		#region Rendering & Layout

		/// <summary>
		/// Walks up the ParentAxis chain to find the top axis, which is used as the primary axis; it is
		/// null when no Axis is set.
		/// </summary>
		public override void Prepare(GraphicsDevice device)
		{
			base.Prepare (device);
            // Reset first, so clearing Axis and preparing again leaves it null.
            primaryAxis = null;
            if (this.axis != null)
            {
                CoreAxis current = this.axis;
                while(current.ParentAxis != null)
                    current = current.ParentAxis;
                this.primaryAxis = current;
            }
            if (Backdrop != null)
            {
                // The Y axis is inverted, as PlotWall does for its own backdrop.
                Backdrop.Backdrop.IsInvertedY = true;
            }
        }

		protected override void draw(GraphicsDevice device)
		{
			base.draw (device);
		}
		#endregion

		#endregion
	}
	#endregion
}

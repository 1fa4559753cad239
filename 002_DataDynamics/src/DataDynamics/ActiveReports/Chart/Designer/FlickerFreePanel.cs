/*
 * A panel that does all of its own painting, double-buffered, to avoid flicker on redraw.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal class FlickerFreePanel : Panel
	{
		public FlickerFreePanel() : base()
		{
			SetStyle(ControlStyles.DoubleBuffer|ControlStyles.AllPaintingInWmPaint,true);
			SetStyle(ControlStyles.UserPaint,true);
		}
	}
}

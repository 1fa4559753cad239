/*
 * A panel that paints all of its content itself into an off-screen buffer, which reduces flicker
 * while it redraws.
 */
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal class DoubleBufferedPanel : Panel
	{
		#region Constructors

		public DoubleBufferedPanel()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
		}
		#endregion
	}
}

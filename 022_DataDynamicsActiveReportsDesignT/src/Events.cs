using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
	/// <summary>
	/// A delegate wrapping the Click event
	/// </summary>
	public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
}

using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
	/// <summary>
	/// A delegate wrapping the Click event
	/// </summary>
	public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

	/// <summary>
	/// A delegate wrapping the GroupChanged event
	/// </summary>
	public delegate void GroupChangedEventHandler(object sender, GroupChangedEventArgs e);

	/// <summary>
	/// A delegate wrapping the DragDropError event
	/// </summary>
	public delegate void DragDropErrorEventHandler(object sender, System.EventArgs e);

	/// <summary>
	/// A delegate wrapping the scroll buttons' ButtonClick event
	/// </summary>
	public delegate void ButtonClickEventHandler(object sender, System.EventArgs e);
}

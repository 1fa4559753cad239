namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// The surface's VsContextMenu event: a context menu at x, y with the given id, for the host
	/// </summary>
	internal delegate void VsContextMenuHandler(int x, int y, int id);

	/// <summary>
	/// The surface's VsAddRF event: the name of a reference for the host to add
	/// </summary>
	internal delegate void VsAddRfHandler(string name);
}

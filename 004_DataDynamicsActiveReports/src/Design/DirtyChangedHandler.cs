namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// OLE object modified event handler
	/// </summary>
	internal delegate void DirtyChangedHandler(bool bDirty);
}

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Column resize event handler
	/// </summary>
	internal delegate void PositionHandler(int x, int y, int id);

	/// <summary>
	/// Name changed event handler
	/// </summary>
	internal delegate void NameChangedHandler(string name);
}

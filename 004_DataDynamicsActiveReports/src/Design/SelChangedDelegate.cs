namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// "Selection changed" delegate handler
	/// </summary>
	public delegate void SelChangedDelegate();
}

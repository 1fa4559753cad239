namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Object lock changed event handler
	/// </summary>
	internal delegate void LockChangedHandler(bool bLock);
}

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// Access commands run by Application.RunCommand.
	/// </summary>
	public enum WindowCommandValues
	{
		Copy = 190
	}
}

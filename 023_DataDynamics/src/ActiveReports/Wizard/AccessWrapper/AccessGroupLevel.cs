namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// A group level of an Access report.
	/// </summary>
	public class AccessGroupLevel : AccessObject
	{
		internal AccessGroupLevel(object groupLevel) : base(groupLevel) {}

		public string ControlSource
		{
			get { return (string)Get("ControlSource"); }
		}
	}
}

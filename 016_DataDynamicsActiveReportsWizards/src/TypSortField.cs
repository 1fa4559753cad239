namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard {
	/// <summary>
	/// Value-type sort-field record; assigning it copies sName, iPos and bAsc independently.
	/// </summary>
	internal struct TypSortField
	{
		public string sName;
		
		public int iPos;
		
		public bool bAsc;
		
		public TypSortField() {
		}
	}
}

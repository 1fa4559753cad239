namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Measurement unit types
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.GuidAttribute("AFBB8176-69C7-4445-B29D-0F16D8E9BE62")]
	public enum MeasurementUnits
	{
		/// <summary>
		/// US units (inches)
		/// </summary>
		US,
		/// <summary>
		/// Metric units (cm)
		/// </summary>
		Metric
	}
}

namespace DataDynamics.ActiveReports.Export.Pdf
{
	/// <summary>
	/// Specifies PDF versions.
	/// </summary>
	public enum PDFVersion
	{
		/// <summary>
		/// PDF version 1.1.
		/// </summary>
		PDF11,

		/// <summary>
		/// PDF version 1.2.
		/// </summary>
		PDF12,
		/// <summary>
		/// PDF version 1.3.
		/// </summary>
		PDF13
	}
}

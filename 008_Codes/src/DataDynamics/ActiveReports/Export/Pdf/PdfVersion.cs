namespace DataDynamics.ActiveReports.Export.Pdf
{
	/// <summary>
	/// Specifies PDF versions.
	/// </summary>
	public enum PdfVersion
	{
		/// <summary>
		/// PDF version 1.1.
		/// </summary>
		Pdf11,

		/// <summary>
		/// PDF version 1.2.
		/// </summary>
		Pdf12,
		/// <summary>
		/// PDF version 1.3.
		/// </summary>
		Pdf13,
		/// <summary>
		/// The version written when none is chosen, PDF 1.3.
		/// </summary>
		Default = Pdf13
	}
}

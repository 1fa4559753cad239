namespace DataDynamics.ActiveReports.Design.Dialogs
{
	/// <summary>
	/// The categories of the output format dialog, in the order of its category list
	/// </summary>
	internal enum OutputFormatCategory
	{
		/// <summary>
		/// General (no format)
		/// </summary>
		General = 0,

		/// <summary>
		/// Number
		/// </summary>
		Number,

		/// <summary>
		/// Currency
		/// </summary>
		Currency,

		/// <summary>
		/// Date
		/// </summary>
		Date,

		/// <summary>
		/// Time
		/// </summary>
		Time,

		/// <summary>
		/// Percent
		/// </summary>
		Percent,

		/// <summary>
		/// Custom format
		/// </summary>
		Custom
	}
}

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Context menu types.
	/// </summary>
	public enum ContextMenuTypes
	{
		/// <summary>
		/// Section context menu
		/// </summary>
		Section,
		/// <summary>
		/// Control context menu
		/// </summary>
		Control,
		/// <summary>
		/// Report context menu.
		/// </summary>
		Report,
		/// <summary>
		/// Rich text field context menu
		/// </summary>
		RichText
	}
}

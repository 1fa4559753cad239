namespace DataDynamics.ActiveReports.Design.Dialogs
{
	/// <summary>
	/// Enumerator of operation types
	/// </summary>
	internal enum DialogOption
	{
		/// <summary>
		/// No operation
		/// </summary>
		Option0 = 0,

		/// <summary>
		/// Move
		/// </summary>
		Option1,

		/// <summary>
		/// East
		/// </summary>
		Option2,

		/// <summary>
		/// North
		/// </summary>
		Option3,

		/// <summary>
		/// Ne
		/// </summary>
		Option4,

		/// <summary>
		/// Nw
		/// </summary>
		Option5,

		/// <summary>
		/// Se
		/// </summary>
		Option6
	}
}

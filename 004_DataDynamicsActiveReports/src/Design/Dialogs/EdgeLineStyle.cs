namespace DataDynamics.ActiveReports.Design.Dialogs
{
	/// <summary>
	/// The line style of one border edge in the border dialog: the values of BorderLineStyle, which
	/// they are cast to, and Hidden for an edge left as it is.
	/// </summary>
	internal enum EdgeLineStyle
	{
		/// <summary>
		/// Values are explicit and run from -1 to 13, so integers cast to this type map by these
		/// numbers. Keep the numbering when editing, and do not use Hidden as an index because it
		/// is negative.
		/// </summary>
		Hidden = -1,

		None = 0,
		Solid = 1,
		Dash = 2,
		Dot = 3,
		DashDot = 4,
		DashDotDot = 5,
		Double = 6,
		ThickSolid = 7,
		ThickDash = 8,
		ThickDot = 9,
		ThickDashDot = 10,
		ThickDashDotDot = 11,
		ThickDouble = 12,
		ExtraThickSolid = 13
	}
}

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	/// <summary>
	/// Border lines enum
	/// </summary>
	internal enum SpacingOption
	{
		/// <summary>
		/// Values are explicit and run from -1 to 13, so integers cast to this type map by these
		/// numbers. Keep the numbering when editing, and do not use Hidden as an index because it
		/// is negative.
		/// </summary>
		Hidden = -1, // All Walls

		Step0 = 0, // Borders.All

		Step1 = 1, // Borders.UsePrecence

		/// <summary>
		/// Left Wall
		/// </summary>
		Step2 = 2,

		/// <summary>
		/// Left Wall Shadow
		/// </summary>
		Step3 = 3,

		/// <summary>
		/// Right Wall
		/// </summary>
		Step4 = 4,

		/// <summary>
		/// Right Wall Shadow
		/// </summary>
		Step5 = 5,

		/// <summary>
		/// Top Wall
		/// </summary>
		Step6 = 6,

		/// <summary>
		/// Top Wall Shadow
		/// </summary>
		Step7 = 7,

		/// <summary>
		/// Bottom Wall
		/// </summary>
		Step8 = 8,

		/// <summary>
		/// Bottom Wall Shadow
		/// </summary>
		Step9 = 9,

		/// <summary>
		/// Vertical walls
		/// </summary>
		Step10 = 10,

		/// <summary>
		/// Vertical wall shadows
		/// </summary>
		Step11 = 11,

		/// <summary>
		/// Horizontal walls
		/// </summary>
		Step12 = 12,

		/// <summary>
		/// Horizontal wall shadows
		/// </summary>
		Step13 = 13
	}
}

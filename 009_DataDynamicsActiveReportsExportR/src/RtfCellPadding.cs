namespace DataDynamics.ActiveReports.Export.Rtf
{
	/// <summary>
	/// Padding for each side of a cell, stored as ints.
	/// </summary>
	internal struct RtfCellPadding
    {
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}

	/// <summary>
	/// The kind of a page object.
	/// </summary>
	internal enum PageObjectKind
	{
		Text = 0,
		Picture = 1,
		RoundRectangle = 2,
		/// <summary>
		/// No capture creates this kind; HasGapAfter measures the gap after it from its text
		/// widths.
		/// </summary>
		Justify = 3
	}
}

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

	internal enum RtfAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2,
		/// <summary>
		/// Justify has no case of its own in ParagraphAlignment, so it comes out as left aligned
		/// there.
		/// </summary>
		Justify = 3
	}
}

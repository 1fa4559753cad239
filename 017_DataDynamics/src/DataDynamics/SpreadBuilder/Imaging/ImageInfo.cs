namespace DataDynamics.SpreadBuilder.Imaging
{
	/// <summary>
	/// How <see cref="DDSheet.AddImage"/> places and frames a picture.
	/// </summary>
	public class ImageInfo
	{
		public bool MoveWithCells = true;
		/// <summary>Whether the picture is sized with the cells it covers.</summary>
		public bool AutoSize;
		public bool FillPattern;
		public bool AutoFill;
		public ImageLineStyle LineStyle = ImageLineStyle.lsNone;
		public ImageLineWeight LineWeight = ImageLineWeight.Hairline;
		public ObjectDirection QuadrantIndex = ObjectDirection.UpperLeftToLowerRight;
	}

	/// <summary>
	/// A line for <see cref="DDSheet.AddLine"/>: its two ends as a cell and an offset inside it
	/// (in 1/1024 of the column width and 1/256 of the row height), and its look.
	/// </summary>
	public class LineInfo
	{
		public short colL, dxL, rwT, dyT, colR, dxR, rwB, dyB;
		/// <summary>Which corner the line starts in.</summary>
		public ObjectDirection iQu = ObjectDirection.UpperLeftToLowerRight;
		/// <summary>Width in points.</summary>
		public int Weight = 1;
		public bool fAuto;
		public System.Drawing.Color Color = System.Drawing.Color.Black;
		public LineStyles Style = LineStyles.Solid;
		public SBFloatingMoveType MoveType = SBFloatingMoveType.MoveNoSize;
		public LineArrowHeadStyles StartAHStyle, EndAHStyle;
		public LineArrowHeadWidths StartAHWidth, EndAHWidth;
		public LineArrowHeadLengths StartAHLength, EndAHLength;
	}
}

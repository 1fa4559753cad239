namespace DataDynamics.SpreadBuilder.Imaging
{
	#region	MSOFBTSPGR

	internal class ShapeHelper
	{
		#region	Members.

		public static readonly int ShapeMarkerA = 138;
		public static readonly int ShapeMarkerB = 16 + 42;

		#endregion	// Members.

		#region	Methods.

		/// <summary>
		/// Whether a line of this direction (an ObjectDirection) starts on the right, i.e. its shape
		/// is flipped horizontally (fFlipH): UpperRightToLowerLeft and LowerRightToUpperLeft.
		/// </summary>
		public static bool StartsRight(byte direction)
		{
			return direction == 1 || direction == 2;
		}
		/// <summary>Whether it starts at the bottom (fFlipV): LowerRightToUpperLeft and LowerLeftToUpperRight.</summary>
		public static bool StartsBottom(byte direction)
		{
			return direction >= 2;
		}

		public static ushort GetPictureFlags(PictureObject pmeta)
		{
			// Transparent wins over opaque when both are set; neither flag gives 3.
			if (pmeta.ShapeInfo.Anchor.SizeWithCells) return 0;
			if (pmeta.ShapeInfo.Anchor.MoveWithCells) return 2;
			return 3;
		}
		public static ushort GetLineFlags(ShapeOptions pline)
		{
			if (pline.Header.Anchor.SizeWithCells) return 0;
			if (pline.Header.Anchor.MoveWithCells) return 2;
			return 3;
		}
		#endregion	// Methods.
	}

	#endregion	// MSOFBTSPGR
}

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
		/// Only flag values 1 and 2 count as non-default; every other value, including 0, returns
		/// true.
		/// </summary>
		public static bool IsDefaultBlipFlag(byte flag)
		{
			if (flag == 2) return false;
			if (flag == 1) return false;
			return true;
		}
		public static bool IsBasicFlag(byte flag)
		{
			// True for 0 and 1 only.
			if (flag > 1) return false;
			return true;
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

/*
 * Writes an object's anchor: optional raw prefix bytes, then index, rectangle edges, offset,
 * z-order and move type.
 */
using System;
using System.IO;
using System.Drawing;

namespace DataDynamics.SpreadBuilder.Imaging
{
	/// <summary>
	/// 
	/// </summary>
	internal class ClientAnchor
	{
		#region	Members.

		public byte[]		PrefixData;
		public int			Index;
		public Rectangle	Bounds;
		public Point		Offset = System.Drawing.Point.Empty;

		public int			ZOrder;
		public PaletteMarkerA			MoveType;
		public byte			Padding;

		/// <summary>
		/// Without PrefixData the fields take 34 bytes, so 50 matches only a 16-byte prefix.
		/// </summary>
		public static readonly int AnchorSize = 50;
		#endregion	// Members.

		#region	Write Methods.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="binWriter"></param>
		public void WriteAnchor(BinaryWriter binWriter)
		{
			if (PrefixData != null)
			{
				binWriter.Write(PrefixData);
			}

			binWriter.Write(Index);

			// Right and Bottom are derived edges: Bounds (10, 20, 30, 40) writes 10, 20, 40, 60.
			binWriter.Write(Bounds.Left);
			binWriter.Write(Bounds.Top);
			binWriter.Write(Bounds.Right);
			binWriter.Write(Bounds.Bottom);

			binWriter.Write(Offset.X);
			binWriter.Write(Offset.Y);

			binWriter.Write(ZOrder);
			binWriter.Write((byte)MoveType);
			binWriter.Write(Padding);
		}
		#endregion	// Write Methods.
	}
}

/*
 * Turns eight anchoring booleans into one 16-bit flags word and writes it.
 */
using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal class ShapeBooleanFlags
	{
		#region	Members.

		public bool	IsLocked = false;
		public bool	SizeWithCells = false;
		public bool	MoveWithCells = false;
		public bool	IsGrouped = false;
		public bool	IsSelectable = false;
		public bool	IsVisible = false;
		public bool	IsPrintable = false;
		public bool	IsEditable = false;
		
		#endregion	// Members.

		#region	Write Methods.

		/// <summary>
		/// Writes these flags out to the BinaryWriter.
		/// </summary>
		/// <param name="binWriter"></param>
		public void WriteFlags(BinaryWriter binWriter)
		{
			// Bits: 0 locked, 1 size with cells, 2 move with cells, 4 grouped, 7 selectable, 8
			// visible, 9 printable, 10 editable; bits 3, 5 and 6 are always cleared.
			ushort flags = 0;

			// figure out flags.
			if (IsLocked)
			{
				flags |= 0x0001;
			}
			else
			{
				// flags starts at zero, so the clearing masks in the else branches never change
				// it; only the set bits matter.
				flags &= 0xFFFE;
			}
			if (SizeWithCells)
			{
				flags |= 0x0002;
			}
			else
			{
				flags &= 0xFFFD;
			}
			if (MoveWithCells)
			{
				flags |= 0x0004;
			}
			else
			{
				flags &= 0xFFFB;
			}
			flags &= 0xFFF7;
			if (IsGrouped)
			{
				flags |= 0x0010;
			}
			else
			{
				flags &= 0xFFEF;
			}
			flags &= 0xFFDF;
			flags &= 0xFFBF;
			if (IsSelectable)
			{
				flags |= 0x0080;
			}
			else
			{
				flags &= 0xFF7F;
			}
			if (IsVisible)
			{
				flags |= 0x0100;
			}
			else
			{
				flags &= 0xFEFF;
			}
			if (IsPrintable)
			{
				flags |= 0x0200;
			}
			else
			{
				flags &= 0xFDFF;
			}
			if (IsEditable)
			{
				// 0x0400 sets bit 10.
				flags |= 0x0400;
			}
			else
			{
				flags &= 0xFBFF;
			}
			// The final mask keeps only bits 0 to 10.
			flags &= 0x07FF;
			// The PictureObject constructor's settings (move with cells, grouped, printable,
			// editable) write 0x0614.
			binWriter.Write((ushort)flags);
		}
		#endregion	// Write Methods.
	}
}

/*
 * Writes a property header word followed by a 32-bit word of twelve lock flags, one per bit from 0
 * to 11 in declaration order.
 */
using System;
using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal class ShapeFlagSet
	{
		#region	Members.

		public uint Flags = 0;
		/// <summary>
		/// Its Version and Instance are packed and written ahead of the flags, so a default header
		/// writes a zero uint.
		/// </summary>
		public RecordHeaderWord HeaderWord = new RecordHeaderWord();
		public bool HasLockRotation = false;
		public bool LockAspect = false;
		public bool LockPosition = false;
		public bool LockSize = false;
		public bool LockText = false;
		public bool LockShape = false;
		public bool LockGrouping = false;
		public bool LockSelection = false;
		public bool LockMoves = false;
		public bool LockVertices = false;
		public bool LockConnectors = false;
		public bool LockAdjustHandles = false;
		#endregion	// Members.

		#region	BiffWrite Methods.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="binWriter"></param>
		public void WriteFlags(BinaryWriter binWriter)
		{
			// write header.  contains the options and pid.
			HeaderWord.WriteWord(binWriter);

			// write and create the flags.
			uint flags = 0;

			if (HasLockRotation)
			{
				// Each set branch also ORs in bits 12 to 31, and each clear branch masks down to
				// bits 0 to 11, so the high bits survive only until the next false flag or the
				// final mask.
				flags |= 0xFFFFF001;
			}
			else
			{
				flags &= 0xFFE;
			}
			if (LockAspect)
			{
				flags |= 0xFFFFF002;
			}
			else
			{
				flags &= 0xFFD;
			}
			if (LockPosition)
			{
				flags |= 0xFFFFF004;
			}
			else
			{
				flags &= 0xFFB;
			}
			if (LockSize)
			{
				flags |= 0xFFFFF008;
			}
			else
			{
				flags &= 0xFF7;
			}
			if (LockText)
			{
				flags |= 0xFFFFF010;
			}
			else
			{
				flags &= 0xFEF;
			}
			if (LockShape)
			{
				flags |= 0xFFFFF020;
			}
			else
			{
				flags &= 0xFDF;
			}
			if (LockGrouping)
			{
				flags |= 0xFFFFF040;
			}
			else
			{
				flags &= 0xFBF;
			}
			if (LockSelection)
			{
				flags |= 0xFFFFF080;
			}
			else
			{
				flags &= 0xF7F;
			}
			if (LockMoves)
			{
				flags |= 0xFFFFF100;
			}
			else
			{
				flags &= 0xEFF;
			}
			if (LockVertices)
			{
				flags |= 0xFFFFF200;
			}
			else
			{
				flags &= 0xDFF;
			}
			if (LockConnectors)
			{
				flags |= 0xFFFFF400;
			}
			else
			{
				flags &= 0xBFF;
			}
			if (LockAdjustHandles)
			{
				flags |= 0xFFFFF800;
			}
			else
			{
				flags &= 0x7FF;
			}
			// Only bits 0 to 11 reach the stream: HasLockRotation and LockSize alone give 0x009
			// here, written as 09 00 00 00.
			flags &= 0x0FFF;

			// write flags 1.
			binWriter.Write((uint)flags);
		}
		#endregion	// BiffWrite Methods.
	}
}

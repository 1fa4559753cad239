/*
 * Packs border, fill and shadow booleans plus five reserved bits into one byte, then writes a
 * trailer byte, two bytes in all.
 */
using System;
using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal class ShapeFlags
	{
		#region Fields.

		public bool HasBorder = false;
		public bool HasFill = false;
		public bool HasShadow = false;
		private byte reserved = 0;
		private byte trailer = 0;

		#endregion	// Fields.

		#region Properties.

		/// <summary>
		/// Reserved bits.
		/// </summary>
		public byte ReservedBits
		{
			get
			{
				return reserved;
			}

			set
			{
				// Values over 31 are rejected because the reserved bits are shifted into bits 3 to
				// 7 of the byte.
				if (value > 31 || value < 0)
				{
					throw new ArgumentOutOfRangeException
						("reserved", value, Localizer.ResourceStrings.GetString("RESERVEDVALUE", "reserved value must fit into 5 bits (0-31)."));
				}
				reserved = 0;
			}
		}

		#endregion	// Properties.

		#region Write Methods.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="binWriter"></param>
		public void WriteFlags(BinaryWriter binWriter)
		{
			byte flags1 = 0;
		
			if (HasBorder)
			{
				flags1 |= (byte)0x01;
			}
			else
			{
				flags1 &= (byte)0x00FE;
			}

			if (HasFill)
			{
				flags1 |= (byte)0x02;
			}
			else
			{
				flags1 &= (byte)0x00FD;
			}

			if (HasShadow)
			{
				flags1 |= (byte)0x04;
			}
			else
			{
				flags1 &= (byte)0x00FB;
			}

			byte reservedBits = reserved;
			// With HasBorder and HasShadow set and zero reserved bits, the first byte is 0x05; the
			// largest reserved value, 31, shifts to 0xF8.
			flags1 |= (byte)(reservedBits << 3);
			binWriter.Write(flags1);

			binWriter.Write(trailer);
		}

		#endregion	// Write Methods.
	}
}

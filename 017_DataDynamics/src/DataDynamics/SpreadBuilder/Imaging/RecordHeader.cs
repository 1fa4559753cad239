/*
 * Packs a 4-bit version and a 12-bit instance into one word, then writes type and length, giving
 * the 8-byte header that PictureObject and ShapeOptions write twice: first as a placeholder, then
 * again over it once the length is known.
 */
using System;
using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal struct RecordHeader
	{
		#region	Members.

		public static readonly int HeaderSize = 8;
		private byte version;
		private ushort instance;
		public ushort RecordType;
		/// <summary>
		/// Counts the bytes after this header, not including it, since callers subtract HeaderSize
		/// from their end position.
		/// </summary>
		public uint RecordLength;

		#endregion	// Members.

		#region	Properties.

		/// <summary>
		/// 
		/// </summary>
		public byte RecordVersion
		{
			get
			{
				return version;
			}
			set
			{
				if (value > 0x000F || value < 0x0000)
				{
					throw new ArgumentOutOfRangeException
						("ver", value, Localizer.ResourceStrings.GetString("VALUEMUSTFIT4", "Value must fit into 4 bits."));
				}
				version = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ushort RecordInstance
		{
			get
			{
				return instance;
			}
			set
			{
				if (value > 0x0FFF || value < 0x0000)
				{
					throw new ArgumentOutOfRangeException
						("inst", value, Localizer.ResourceStrings.GetString("VALUEMUSTFIT12", "inst must fit into 12 bits (0-4095)."));
				}
				instance = value;
			}
		}

		#endregion	// Properties.

		#region	Write Methods.

		public void WriteRecordHeader(BinaryWriter binWriter)
		{
			ushort verAndInst = 0;

			verAndInst |= (ushort)(RecordVersion & 0x000F);
			// Version 3 and instance 8 pack to 0x0083; the 12-bit limit on instance keeps the
			// shift within 16 bits.
			verAndInst |= (ushort)(RecordInstance << 4);

			binWriter.Write(verAndInst);
			verAndInst = RecordType;
			binWriter.Write(verAndInst);
			binWriter.Write(RecordLength);
		}

		#endregion	// Write Methods.
	}
}

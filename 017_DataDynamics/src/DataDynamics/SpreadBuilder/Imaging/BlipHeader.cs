/*
 * Writes a fixed-layout picture header field by field, in declaration order, through BinaryWriter.
 */
using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal struct BlipHeader
	{
		#region	Members.

		/// <summary>
		/// The other fields take 20 bytes, so 36 matches the written header only when Uid holds 16
		/// bytes.
		/// </summary>
		public static readonly int HeaderLength = 36;

		public PictureKind PrimaryType;
		public PictureKind SecondaryType;
		public byte[] Uid;
		public short Tag;
		public uint Size;
		public uint Offset;
		public int Marker;
		public ImageMarker Source;
		public byte Compression;
		public byte FilterKind;
		public byte Padding;
		#endregion	// Members.

		#region	Write Methods.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="binWriter"></param>
		public void WriteBlip(BinaryWriter binWriter)
		{
			binWriter.Write((byte)PrimaryType);
			binWriter.Write((byte)SecondaryType);
			// A null Uid makes BinaryWriter throw here, after two bytes are already written.
			binWriter.Write(Uid);
			binWriter.Write(Tag);
			binWriter.Write(Size);
			binWriter.Write(Offset);
			binWriter.Write(Marker);
			binWriter.Write((byte)Source);
			binWriter.Write(Compression);
			binWriter.Write(FilterKind);
			binWriter.Write(Padding);
		}
		#endregion	// Write Methods.
	}
}

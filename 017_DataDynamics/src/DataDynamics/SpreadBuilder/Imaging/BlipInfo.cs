/*
 * Writes a 28-byte block of picture options in which only the version, fill colour and line colour
 * come from fields; every other byte is a constant.
 */
using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal class BlipInfo
	{
		#region Fields.

		public byte BlipVersion = 0;
		public byte FillColorIndex = 0;
		public byte FilledImage = 0;
		public byte AutoFill = 0;
		public byte LineColorIndex = 0;
		public byte LineStyle = 0;
		public byte LineWeight = 0;
		public short Opacity = 0;
		public int CompressedSize = 0;
		private ShapeFlags flags = new ShapeFlags();
		
		#endregion	// Fields.

		#region BiffWrite Methods.

		public void WriteBlipHeader(BinaryWriter binWriter, BiffVersion biffVer)
		{
			binWriter.Write(BlipVersion);
			binWriter.Write(FillColorIndex);
			// These two bytes are always written as 1, whatever FilledImage and AutoFill hold.
			binWriter.Write((byte)1);
			binWriter.Write((byte)1);
			binWriter.Write(LineColorIndex);

			// write the flags.
			binWriter.Write((byte)0);
			binWriter.Write((byte)0);
			binWriter.Write((byte)1);

			// write reserf2, which should be 0x0000
			binWriter.Write((ushort)0);

			// This word and the following constant match what PictureObject.WriteObjectRecord
			// writes after its run of zero bytes.
			binWriter.Write((ushort)2);
			binWriter.Write((uint)0x00400552);

			// write the compressed image, bswapcmyk, etc.
			binWriter.Write((uint)0);

			binWriter.Write((ushort)0);
			binWriter.Write((ushort)1);

			binWriter.Write((uint)0);
		}
		#endregion	// BiffWrite Methods.
	}
}

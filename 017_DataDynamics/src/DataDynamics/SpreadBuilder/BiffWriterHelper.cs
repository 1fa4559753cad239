namespace DataDynamics.SpreadBuilder
{
	using System.IO;

	/// <summary>
	/// Records and constants that the workbook, its sheets and their pictures all write.
	/// </summary>
	internal static class BiffWriterHelper
	{
		/// <summary>
		/// Start of a hyperlink: the standard link class id, stream version 2, the flags "has a
		/// moniker" and "absolute", and the URL moniker class id. The URL follows as a byte count
		/// and UTF-16 text with its terminating null.
		/// </summary>
		internal static readonly byte[] HyperlinkGuid = {
			0xD0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B,
			0x02, 0x00, 0x00, 0x00, 0x03, 0x00, 0x00, 0x00,
			0xE0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B };

		/// <summary>
		/// Bytes of a HLINK record besides the URL text: the cell range, <see cref="HyperlinkGuid"/>,
		/// the byte count and the terminating null.
		/// </summary>
		internal static readonly int HyperlinkRecordSize = 8 + 40 + 4 + 2;

		/// <summary>BOF record of a workbook globals or worksheet substream.</summary>
		internal static void WriteBof(BinaryWriter binWriter, RecordOptions substream, BiffVersion version)
		{
			binWriter.Write((ushort)0x0809);
			if (version == BiffVersion.V8)
			{
				binWriter.Write((ushort)16);
				binWriter.Write((ushort)0x0600);
				binWriter.Write((ushort)substream);
				binWriter.Write((ushort)0x0DBB);	// build
				binWriter.Write((ushort)0x07CC);	// year
				binWriter.Write((uint)0x000100C1);	// file history flags
				binWriter.Write((uint)0x00000006);	// lowest version that can read all records
			}
			else
			{
				binWriter.Write((ushort)8);
				binWriter.Write((ushort)0x0500);
				binWriter.Write((ushort)substream);
				binWriter.Write((ushort)0x0DBB);
				binWriter.Write((ushort)0x07CC);
			}
		}

		internal static void WriteEof(BinaryWriter binWriter)
		{
			binWriter.Write((ushort)0x000A);
			binWriter.Write((ushort)0);
		}
	}

	/// <summary>
	/// A BIFF8 unicode string: character count, an options byte, then the characters, one byte
	/// each when they all fit in one, two bytes each otherwise.
	/// </summary>
	internal static class BiffStringEncoder
	{
		internal static int GetLength(string text)
		{
			return GetBytes(text).Length;
		}

		internal static byte[] GetBytes(string text)
		{
			bool wide = false;
			foreach (char c in text) wide |= c > 0xFF;
			byte[] chars = wide ? System.Text.Encoding.Unicode.GetBytes(text) : System.Text.Encoding.GetEncoding(28591).GetBytes(text);
			byte[] bytes = new byte[3 + chars.Length];
			bytes[0] = (byte)text.Length;
			bytes[1] = (byte)(text.Length >> 8);
			bytes[2] = (byte)(wide ? 1 : 0);
			chars.CopyTo(bytes, 3);
			return bytes;
		}
	}
}

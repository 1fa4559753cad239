/*
 * Stores a Font in a binary stream as its name, size and integer style; ReadFont reads those three
 * in the same order to build a new Font.
 */
using System.Drawing;
using System.IO;

namespace DataDynamics.ActiveReports
{
	internal class PersistFont
	{
		internal static void WriteFont(Font font, BinaryWriter writer)
		{
			writer.Write(font.Name);
			writer.Write(font.Size);
			writer.Write((int)font.Style);
		}

		internal static Font ReadFont(BinaryReader reader)
		{
			string name = reader.ReadString();
			float size = reader.ReadSingle();
			FontStyle style = (FontStyle)reader.ReadInt32();

			return new Font(name, size, style);
		}
	}
}

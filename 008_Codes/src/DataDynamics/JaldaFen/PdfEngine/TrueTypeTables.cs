using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>
	/// Reading and writing of the TrueType tables the font subsetter copies or rebuilds. All
	/// values in a font file are big-endian.
	/// </summary>
	internal static class TrueTypeTables
	{
		internal static class BigEndianConverter
		{
			/// <summary>Reads an unsigned 16 bit value.</summary>
			public static ushort ReadUInt16(byte[] data, int offset)
			{
				return (ushort)((data[offset] << 8) | data[offset + 1]);
			}

			/// <summary>Reads a signed 16 bit value.</summary>
			public static short ReadInt16(byte[] data, int offset)
			{
				return (short)ReadUInt16(data, offset);
			}

			/// <summary>Reads an unsigned 32 bit value.</summary>
			public static uint ReadUInt32(byte[] data, int offset)
			{
				return ((uint)ReadUInt16(data, offset) << 16) | ReadUInt16(data, offset + 2);
			}

			/// <summary>Writes an unsigned 16 bit value.</summary>
			public static void WriteUInt16(byte[] data, int offset, char value)
			{
				data[offset] = (byte)(value >> 8);
				data[offset + 1] = (byte)value;
			}

			internal static void Write(Stream s, uint value, int bytes)
			{
				for (int i = bytes - 1; i >= 0; i--)
					s.WriteByte((byte)(value >> (8 * i)));
			}
		}

		/// <summary>A 16 byte entry of the table directory.</summary>
		internal class TableRecord
		{
			/// <summary>Tag, checksum, offset and length.</summary>
			public uint Tag, Checksum, Offset, Length;
			/// <summary>The tag as text, e.g. "cmap".</summary>
			public string TagName;

			public void Read(byte[] data, int offset)
			{
				Tag = BigEndianConverter.ReadUInt32(data, offset);
				Checksum = BigEndianConverter.ReadUInt32(data, offset + 4);
				Offset = BigEndianConverter.ReadUInt32(data, offset + 8);
				Length = BigEndianConverter.ReadUInt32(data, offset + 12);
				TagName = Encoding.ASCII.GetString(data, offset, 4);
			}
		}

		/// <summary>Writes the 12 byte offset table that starts a font file.</summary>
		internal class TableDirectoryWriter
		{
			private readonly int numTables;

			public TableDirectoryWriter(int numTables)
			{
				this.numTables = numTables;
			}

			public void Write(Stream s)
			{
				int entrySelector = 0;
				while ((2 << entrySelector) <= numTables)
					entrySelector++;
				int searchRange = 16 << entrySelector;
				BigEndianConverter.Write(s, 0x00010000, 4);
				BigEndianConverter.Write(s, (uint)numTables, 2);
				BigEndianConverter.Write(s, (uint)searchRange, 2);
				BigEndianConverter.Write(s, (uint)entrySelector, 2);
				BigEndianConverter.Write(s, (uint)(numTables * 16 - searchRange), 2);
			}
		}

		/// <summary>Collects the table records of a new font; they are written sorted by tag.</summary>
		internal class TableDirectory
		{
			private readonly SortedList<uint, uint[]> records = new SortedList<uint, uint[]>();

			public void Add(uint tag, uint checksum, uint offset, uint length)
			{
				records[tag] = new uint[] { tag, checksum, offset, length };
			}

			public byte[] ToArray()
			{
				MemoryStream ms = new MemoryStream();
				foreach (uint[] r in records.Values)
					foreach (uint v in r)
						BigEndianConverter.Write(ms, v, 4);
				return ms.ToArray();
			}
		}

		/// <summary>The 'cmap' table: its subtable records.</summary>
		internal class CMapTable
		{
			private readonly byte[] data;
			private readonly int offset;

			public CMapTable(byte[] data, int offset)
			{
				this.data = data;
				this.offset = offset;
			}

			/// <summary>
			/// The subtable to map characters with: Windows Unicode, else Windows symbol, else
			/// Unicode platform; null when the font has none of them.
			/// </summary>
			public CMapSubtable FindSubtable()
			{
				int count = BigEndianConverter.ReadUInt16(data, offset + 2);
				int best = -1, bestRank = 0;
				for (int i = 0; i < count; i++)
				{
					int rec = offset + 4 + 8 * i;
					int platform = BigEndianConverter.ReadUInt16(data, rec), encoding = BigEndianConverter.ReadUInt16(data, rec + 2);
					int sub = offset + (int)BigEndianConverter.ReadUInt32(data, rec + 4);
					if (BigEndianConverter.ReadUInt16(data, sub) != 4)
						continue;
					int rank = platform == 3 && encoding == 1 ? 3 : platform == 3 && encoding == 0 ? 2 : platform == 0 ? 1 : 0;
					if (rank > bestRank)
					{
						bestRank = rank;
						best = sub;
					}
				}
				return best < 0 ? null : new CMapSubtable(data, best, bestRank == 2);
			}
		}

		/// <summary>A format 4 'cmap' subtable.</summary>
		internal class CMapSubtable
		{
			private readonly Dictionary<int, int> map = new Dictionary<int, int>();
			private byte[] table;
			/// <summary>True for a symbol font's subtable, whose codes lie at U+F000 and up.</summary>
			public bool IsSymbol;

			private CMapSubtable()
			{
			}

			internal CMapSubtable(byte[] data, int offset, bool symbol)
			{
				IsSymbol = symbol;
				int segCount = BigEndianConverter.ReadUInt16(data, offset + 6) / 2;
				int ends = offset + 14, starts = ends + 2 * segCount + 2, deltas = starts + 2 * segCount, ranges = deltas + 2 * segCount;
				for (int s = 0; s < segCount; s++)
				{
					int end = BigEndianConverter.ReadUInt16(data, ends + 2 * s), start = BigEndianConverter.ReadUInt16(data, starts + 2 * s);
					int delta = BigEndianConverter.ReadUInt16(data, deltas + 2 * s), rangeOffset = BigEndianConverter.ReadUInt16(data, ranges + 2 * s);
					for (int c = start; c <= end && c != 0xFFFF; c++)
					{
						int glyph;
						if (rangeOffset == 0)
							glyph = (c + delta) & 0xFFFF;
						else
						{
							int at = ranges + 2 * s + rangeOffset + 2 * (c - start);
							glyph = at + 1 < data.Length ? BigEndianConverter.ReadUInt16(data, at) : 0;
							if (glyph != 0)
								glyph = (glyph + delta) & 0xFFFF;
						}
						if (glyph != 0)
							map[c] = glyph;
					}
				}
			}

			/// <summary>The glyph of a character, or -1 when the font has none.</summary>
			public int GetGlyph(char c)
			{
				int glyph;
				if (map.TryGetValue(c, out glyph) || (IsSymbol && map.TryGetValue(0xF000 | (c & 0xFF), out glyph)))
					return glyph;
				return -1;
			}

			/// <summary>Builds a subtable that maps each character of a sorted list to its glyph.</summary>
			public static CMapSubtable Build(ArrayList chars, ArrayList glyphs)
			{
				ArrayList starts = new ArrayList(), ends = new ArrayList(), deltas = new ArrayList();
				for (int i = 0; i < chars.Count; i++)
				{
					int c = (char)chars[i], g = (int)glyphs[i];
					int n = ends.Count - 1;
					if (n >= 0 && (int)ends[n] == c)
						continue;
					if (n >= 0 && (int)ends[n] == c - 1 && (int)deltas[n] == ((g - c) & 0xFFFF))
						ends[n] = c;
					else
					{
						starts.Add(c);
						ends.Add(c);
						deltas.Add((g - c) & 0xFFFF);
					}
				}
				starts.Add(0xFFFF);
				ends.Add(0xFFFF);
				deltas.Add(1);
				int segCount = starts.Count;
				MemoryStream ms = new MemoryStream();
				int entrySelector = 0;
				while ((2 << entrySelector) <= segCount)
					entrySelector++;
				uint[] header = { 4, (uint)(16 + 8 * segCount), 0, (uint)(2 * segCount), (uint)(2 << entrySelector), (uint)entrySelector, (uint)(2 * segCount - (2 << entrySelector)) };
				foreach (uint v in header)
					BigEndianConverter.Write(ms, v, 2);
				foreach (int v in ends)
					BigEndianConverter.Write(ms, (uint)v, 2);
				BigEndianConverter.Write(ms, 0, 2);
				foreach (int v in starts)
					BigEndianConverter.Write(ms, (uint)v, 2);
				foreach (int v in deltas)
					BigEndianConverter.Write(ms, (uint)v, 2);
				for (int i = 0; i < segCount; i++)
					BigEndianConverter.Write(ms, 0, 2);
				CMapSubtable result = new CMapSubtable();
				result.table = ms.ToArray();
				return result;
			}

			/// <summary>The size in bytes of a built subtable.</summary>
			public int Size
			{
				get { return table.Length; }
			}

			public void Write(Stream s)
			{
				s.Write(table, 0, table.Length);
			}
		}

		internal class MaxpTable
		{
			/// <summary>The number of glyphs.</summary>
			public int NumGlyphs;

			public void Read(byte[] data, int offset)
			{
				NumGlyphs = BigEndianConverter.ReadUInt16(data, offset + 4);
			}
		}

		internal class HeadTable
		{
			/// <summary>indexToLocFormat: 1 for 4 byte 'loca' offsets, 0 for 2 byte ones.</summary>
			public int IndexToLocFormat;

			public HeadTable(byte[] data, int offset)
			{
				IndexToLocFormat = BigEndianConverter.ReadInt16(data, offset + 50);
			}
		}

		/// <summary>Builds a format 0 'name' table.</summary>
		internal class NameTableBuilder
		{
			private readonly ArrayList records = new ArrayList();

			public void Add(int platform, int encoding, int language, int nameId, string text)
			{
				byte[] bytes = platform == 3 ? Encoding.BigEndianUnicode.GetBytes(text) : Encoding.ASCII.GetBytes(text);
				records.Add(new object[] { new int[] { platform, encoding, language, nameId }, bytes });
			}

			public byte[] ToArray()
			{
				MemoryStream ms = new MemoryStream(), strings = new MemoryStream();
				uint[] header = { 0, (uint)records.Count, (uint)(6 + 12 * records.Count) };
				foreach (uint v in header)
					BigEndianConverter.Write(ms, v, 2);
				foreach (object[] r in records)
				{
					foreach (int v in (int[])r[0])
						BigEndianConverter.Write(ms, (uint)v, 2);
					byte[] bytes = (byte[])r[1];
					BigEndianConverter.Write(ms, (uint)bytes.Length, 2);
					BigEndianConverter.Write(ms, (uint)strings.Length, 2);
					strings.Write(bytes, 0, bytes.Length);
				}
				strings.WriteTo(ms);
				return ms.ToArray();
			}
		}

		/// <summary>Builds a format 3 'post' table, which lists no glyph names.</summary>
		internal class PostTableWriter
		{
			/// <summary>The length and the bytes of the table.</summary>
			public uint Length;
			public byte[] Data;

			public void Build()
			{
				Data = new byte[32];
				Data[1] = 3;
				Length = (uint)Data.Length;
			}
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>
	/// The fonts of a document. Each added font (name, style, size, character set) is an entry;
	/// the entries of one family and weight share a PDF font. A PDF font whose text is all
	/// WinAnsi and whose name is in the never-embed list is a simple TrueType font the reader
	/// supplies; any other is embedded as a subset of its TrueType file, as a Type0 font whose
	/// codes are glyph ids, with a ToUnicode map so its text can be extracted.
	/// </summary>
	internal class FontTable
	{
		private const int TagCmap = 0x70616D63, TagHead = 0x64616568, TagHhea = 0x61656868, TagHmtx = 0x78746D68;

		internal class FontEntry
		{
			public Font font;
			/// <summary>The name the font was added under; the font found for it may have another.</summary>
			public string name;
			public int pdfReference;
			/// <summary>The GDI character set.</summary>
			public int subType;
			/// <summary>The size in points.</summary>
			public float size;
			/// <summary>From the top of the text to its baseline, in inches.</summary>
			public float lineOffset, lineSpacing;
			public bool emulateItalic;
			public FontStyle decoration;
			/// <summary>Positions above the baseline and line widths, in inches.</summary>
			public float underlineLineYPos, underlineLineWeight, strikethroughLineYPos, strikethroughLineWeight;

			public int FontNumber
			{
				get { return pdfReference; }
			}
		}

		internal class PdfFont
		{
			internal Font font;
			internal string name;
			internal string key;
			internal bool isUnicode;
			internal readonly SortedDictionary<char, bool> chars = new SortedDictionary<char, bool>();
			internal byte[] fontFile;
			internal TrueTypeTables.CMapSubtable cmap;
			internal byte[] head, hhea, hmtx;
			internal string baseFont;
			internal int ascent = 800, descent = 200, capHeight = 700, italicAngle;
			internal Rectangle box = new Rectangle(-200, -200, 1200, 1100);
			internal int underlinePosition = -100, underlineThickness = 50;
			internal bool upright = true;

			/// <summary>The code of a character in a Unicode font (its glyph id), 65535 when it has no glyph.</summary>
			public char UnicodeToPDFChar(char c)
			{
				int glyph = cmap == null ? -1 : cmap.GetGlyph(c);
				return glyph <= 0 ? (char)65535 : (char)glyph;
			}

			/// <summary>The number of objects the font is written as.</summary>
			public int GetDescriptorCount()
			{
				return isUnicode ? 5 : 2;
			}

			/// <summary>The advance of a glyph in thousandths of the em, from the font's 'hmtx'.</summary>
			internal int GlyphWidth(int glyph)
			{
				if (hmtx == null || glyph < 0)
					return 0;
				int count = TrueTypeTables.BigEndianConverter.ReadUInt16(hhea, 34);
				int at = 4 * Math.Min(glyph, count - 1);
				return at + 1 < hmtx.Length ? TrueTypeTables.BigEndianConverter.ReadUInt16(hmtx, at) * 1000 / TrueTypeTables.BigEndianConverter.ReadUInt16(head, 18) : 0;
			}
		}

		private readonly ArrayList entries = new ArrayList();
		private readonly ArrayList pdfFonts = new ArrayList();
		internal string neverEmbed = "";

		public int Count
		{
			get { return entries.Count; }
		}

		public int Add(string name, FontStyle style, float sizeInPoints, int charSet)
		{
			FontEntry e = new FontEntry();
			e.font = new Font(name, sizeInPoints, style, GraphicsUnit.Point, (byte)charSet);
			e.name = name;
			e.size = sizeInPoints;
			e.subType = charSet;
			e.decoration = style & (FontStyle.Underline | FontStyle.Strikeout);
			FontFamily family = e.font.FontFamily;
			e.lineSpacing = sizeInPoints / 72f * family.GetCellAscent(e.font.Style) / family.GetEmHeight(e.font.Style);
			string key = name.ToLowerInvariant() + "|" + (int)(style & (FontStyle.Bold | FontStyle.Italic)) + "|" + charSet;
			e.pdfReference = -1;
			for (int i = 0; i < pdfFonts.Count; i++)
				if (((PdfFont)pdfFonts[i]).key == key)
					e.pdfReference = i;
			if (e.pdfReference < 0)
			{
				PdfFont pf = new PdfFont();
				pf.key = key;
				pf.font = e.font;
				pf.name = name;
				pdfFonts.Add(pf);
				e.pdfReference = pdfFonts.Count - 1;
			}
			entries.Add(e);
			return entries.Count - 1;
		}

		/// <summary>The index of a font with these attributes, added when there is none.</summary>
		public int GetFontIndex(string name, FontStyle style, float sizeInPoints, int charSet)
		{
			for (int i = 0; i < entries.Count; i++)
			{
				FontEntry e = (FontEntry)entries[i];
				if (e.name == name && e.font.Style == style && Math.Abs(e.size - sizeInPoints) < 0.01f && e.subType == charSet)
					return i;
			}
			return Add(name, style, sizeInPoints, charSet);
		}

		public FontEntry GetEntry(int index)
		{
			return (FontEntry)entries[index];
		}

		public FontEntry GetPdfFont(int index)
		{
			return GetEntry(index);
		}

		public PdfFont GetPdf(int pdfReference)
		{
			return (PdfFont)pdfFonts[pdfReference];
		}

		public Font GetFont(int index)
		{
			return GetEntry(index).font;
		}

		public float GetFontSize(int index)
		{
			return GetEntry(index).size;
		}

		public void LogGlyphUsage(int index, string text)
		{
			if (text == null)
				return;
			PdfFont pf = GetPdf(GetEntry(index).pdfReference);
			foreach (char c in text)
				if (c >= ' ')
					pf.chars[c] = true;
		}

		/// <summary>The number of objects all fonts are written as.</summary>
		public int GetDictionarySize()
		{
			int n = 0;
			foreach (PdfFont pf in pdfFonts)
				n += pf.GetDescriptorCount();
			return n;
		}

		private bool NeverEmbeds(string name)
		{
			foreach (string s in neverEmbed.Split(';'))
				if (string.Compare(s.Trim(), name, StringComparison.OrdinalIgnoreCase) == 0)
					return true;
			return false;
		}

		/// <summary>Chooses how each font is written, subsets the embedded ones and reads the metrics.</summary>
		public void PreWrite()
		{
			int tag = 0;
			foreach (PdfFont pf in pdfFonts)
			{
				Font font = pf.font;
				byte[][] tables = ReadTables(font, TagCmap, TagHead, TagHhea, TagHmtx);
				if (tables[1] != null && tables[2] != null && tables[3] != null)
				{
					pf.head = tables[1];
					pf.hhea = tables[2];
					pf.hmtx = tables[3];
				}
				if (tables[0] != null)
					pf.cmap = new TrueTypeTables.CMapTable(tables[0], 0).FindSubtable();
				using (OutlineMetrics om = new OutlineMetrics(font))
				{
					if (om.IsMeasured && om.UnitsPerEm > 0)
					{
						pf.ascent = om.Ascent;
						pf.descent = om.Descent;
						pf.capHeight = om.CapHeight > 0 ? om.CapHeight : om.Ascent * 7 / 10;
						pf.italicAngle = om.ItalicAngle / 10;
						pf.box = om.FontBox;
						pf.underlinePosition = om.UnderlinePosition;
						pf.underlineThickness = om.UnderlineThickness;
						pf.upright = om.IsUpright;
					}
				}
				bool simple = font.GdiCharSet != 2;
				foreach (char c in pf.chars.Keys)
					simple &= GlyphMap.Convert(c) != -1;
				string name = pf.name.Replace(" ", "");
				string suffix = (font.Bold ? "Bold" : "") + (font.Italic ? "Italic" : "");
				pf.baseFont = name + (suffix.Length > 0 ? "," + suffix : "");
				if (pf.chars.Count == 0 || (simple && NeverEmbeds(pf.name)) || pf.cmap == null || pf.hmtx == null)
					continue;
				ArrayList charList = new ArrayList(pf.chars.Keys);
				string subsetTag = "";
				for (int n = tag++, i = 0; i < 6; i++, n /= 26)
					subsetTag += (char)('A' + n % 26);
				FontSubsetter.SubsetResult result = FontSubsetter.SubsetFontOrFallback(font, subsetTag + name, charList);
				if (result == null || result.FontStream == null)
					continue;
				byte[] data = result.FontStream.ToArray();
				// only TrueType outlines go in a FontFile2 stream
				if (data.Length < 4 || TrueTypeTables.BigEndianConverter.ReadUInt32(data, 0) != 0x00010000)
					continue;
				pf.fontFile = data;
				pf.isUnicode = true;
				pf.baseFont = subsetTag + "+" + name + (suffix.Length > 0 ? "-" + suffix : "");
			}
			foreach (FontEntry e in entries)
			{
				PdfFont pf = GetPdf(e.pdfReference);
				float scale = e.size / 72f / 1000f;
				e.emulateItalic = pf.isUnicode && e.font.Italic && pf.upright;
				e.underlineLineYPos = pf.underlinePosition * scale;
				e.underlineLineWeight = Math.Max(pf.underlineThickness, 30) * scale;
				e.strikethroughLineYPos = pf.capHeight / 2 * scale;
				e.strikethroughLineWeight = e.underlineLineWeight;
			}
		}

		/// <summary>Reads tables of a font's file; a table the font lacks is null.</summary>
		private static byte[][] ReadTables(Font font, params int[] tags)
		{
			byte[][] result = new byte[tags.Length][];
			IntPtr hFont = font.ToHfont();
			Graphics g = Graphics.FromHwnd(IntPtr.Zero);
			IntPtr hdc = g.GetHdc();
			try
			{
				IntPtr old = GdiNativeMethods.SelectObject(hdc, hFont);
				for (int i = 0; i < tags.Length; i++)
				{
					uint size = GdiNativeMethods.GetFontDataSize(hdc, tags[i], 0, IntPtr.Zero, 0);
					if (size == 0xFFFFFFFF)
						continue;
					result[i] = new byte[size];
					GdiNativeMethods.GetFontData(hdc, tags[i], 0, result[i], (int)size);
				}
				GdiNativeMethods.SelectObject(hdc, old);
			}
			finally
			{
				g.ReleaseHdc(hdc);
				g.Dispose();
				GdiNativeMethods.DeleteObject(hFont);
			}
			return result;
		}

		/// <summary>Writes the fonts as objects 5 and up, in the order of the PDF fonts.</summary>
		public void Write(PdfObjectWriter writer)
		{
			for (int i = 0; i < pdfFonts.Count; i++)
			{
				PdfFont pf = (PdfFont)pdfFonts[i];
				int id = writer.WobjBegin();
				StringBuilder w = new StringBuilder();
				if (pf.isUnicode)
				{
					writer.Wprintf("<< /Type /Font /Subtype /Type0 /BaseFont /{0} /Encoding /Identity-H /DescendantFonts [{1} 0 R] /ToUnicode {2} 0 R >>", pf.baseFont, id + 1, id + 4);
					writer.WobjEnd();
					StringBuilder toUnicode = new StringBuilder();
					ArrayList pairs = new ArrayList();
					Hashtable glyphs = new Hashtable();
					foreach (char c in pf.chars.Keys)
					{
						int glyph = pf.cmap.GetGlyph(c);
						if (glyph <= 0 || glyphs.Contains(glyph))
							continue;
						glyphs[glyph] = c;
						w.AppendFormat("{0} [{1}] ", glyph, pf.GlyphWidth(glyph));
						pairs.Add(string.Format("<{0:X4}> <{1:X4}>\n", glyph, (int)c));
					}
					for (int at = 0; at < pairs.Count; at += 100)
					{
						int n = Math.Min(100, pairs.Count - at);
						toUnicode.AppendFormat("{0} beginbfchar\n", n);
						for (int k = at; k < at + n; k++)
							toUnicode.Append(pairs[k]);
						toUnicode.Append("endbfchar\n");
					}
					writer.WobjBegin();
					writer.WputsNoNL("<< /Type /Font /Subtype /CIDFontType2 /BaseFont /" + pf.baseFont + " /CIDSystemInfo << /Registry ");
					writer.WriteTextString("Adobe");
					writer.WputsNoNL(" /Ordering ");
					writer.WriteTextString("Identity");
					writer.Wprintf(" /Supplement 0 >> /FontDescriptor {0} 0 R /DW {1} /W [{2}] /CIDToGIDMap /Identity >>", id + 2, pf.GlyphWidth(0), w);
					writer.WobjEnd();
					WriteDescriptor(writer, pf, string.Format(" /FontFile2 {0} 0 R", id + 3));
					WriteStream(writer, pf.fontFile, string.Format(" /Length1 {0}", pf.fontFile.Length));
					string cmap = "/CIDInit /ProcSet findresource begin\n12 dict begin\nbegincmap\n/CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def\n" +
						"/CMapName /Adobe-Identity-UCS def\n/CMapType 2 def\n1 begincodespacerange\n<0000> <FFFF>\nendcodespacerange\n" + toUnicode +
						"endcmap\nCMapName currentdict /CMap defineresource pop\nend\nend\n";
					WriteStream(writer, Encoding.ASCII.GetBytes(cmap), "");
				}
				else
				{
					for (int code = 32; code <= 255; code++)
					{
						char c = GlyphMap.ToUnicode(code);
						int glyph = pf.cmap == null || c == '\uFFFF' ? -1 : pf.cmap.GetGlyph(c);
						w.Append(glyph < 0 ? MeasuredWidth(pf.font, c) : pf.GlyphWidth(glyph)).Append(' ');
					}
					writer.Wprintf("<< /Type /Font /Subtype /TrueType /Name /F{0} /BaseFont /{1} /FirstChar 32 /LastChar 255 /Widths [{2}]{3} /FontDescriptor {4} 0 R >>",
						i + 1, pf.baseFont, w, pf.font.GdiCharSet == 2 ? "" : " /Encoding /WinAnsiEncoding", id + 1);
					writer.WobjEnd();
					WriteDescriptor(writer, pf, "");
				}
			}
		}

		private static int MeasuredWidth(Font font, char c)
		{
			if (c == '\uFFFF')
				return 0;
			using (Font big = new Font(font.FontFamily, 1000, font.Style, GraphicsUnit.Pixel))
			using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				g.PageUnit = GraphicsUnit.Pixel;
				return (int)g.MeasureString(c.ToString(), big, 100000, StringFormat.GenericTypographic).Width;
			}
		}

		private static void WriteDescriptor(PdfObjectWriter writer, PdfFont pf, string fontFile)
		{
			writer.WobjBegin();
			int flags = (pf.font.GdiCharSet == 2 ? 4 : 32) | (pf.font.Italic ? 64 : 0);
			writer.Wprintf("<< /Type /FontDescriptor /FontName /{0} /Flags {1} /FontBBox [{2} {3} {4} {5}] /ItalicAngle {6} /Ascent {7} /Descent {8} /CapHeight {9} /StemV {10}{11} >>",
				pf.baseFont, flags, pf.box.Left, pf.box.Top, pf.box.Right, pf.box.Bottom, pf.italicAngle, pf.ascent, -pf.descent, pf.capHeight, pf.font.Bold ? 120 : 80, fontFile);
			writer.WobjEnd();
		}

		/// <summary>Writes a stream object, compressed from PDF 1.2 on and encrypted for its object when the document is.</summary>
		internal static void WriteStream(PdfObjectWriter writer, byte[] data, string entries)
		{
			int id = writer.WobjBegin();
			bool compress = writer.Version != PdfEngineVersion.Pdf11;
			if (compress)
				data = Compression.Deflater.Compress(data, 9);
			else
				data = (byte[])data.Clone();
			if (writer.encrypt != null)
			{
				writer.encrypt.AddBlockData(id, 0);
				writer.encrypt.AddBlockData(data);
			}
			writer.Wprintf("<< /Length {0}{1}{2} >>", data.Length, compress ? " /Filter /FlateDecode" : "", entries);
			writer.Wputs("stream");
			writer.WputBytes(data);
			writer.Wputs("");
			writer.WobjEnd();
		}
	}
}

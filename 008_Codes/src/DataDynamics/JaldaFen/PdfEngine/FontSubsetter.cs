/*
 * Builds a TrueType font program for embedding, either as a subset holding the glyph outlines for
 * a given set of characters or as the complete font file read back through GDI.
 * SubsetFontOrFallback is the entry point: it calls TrySubsetFont, which selects a copy of the
 * font into a screen device context and hands that context to BuildSubsetFont, and it falls back
 * to ExtractFontData whenever the subset comes back null. BuildSubsetFont reads the source tables
 * with GetFontData, collects the required glyph indexes including composite components, and writes
 * a new table directory followed by each table padded to four bytes. Glyph indexes keep their
 * original numbering, so unused glyphs remain as empty loca entries rather than being renumbered.
 * The whole build runs under a lock on the type, so only one subset is built at a time.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Drawing;

namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>
	/// Dynamically creates a font subset based on the system font and characters provided.
	/// </summary>
	/// <remarks>
	/// Processes TrueType fonts to create new subsets whose glyph data only contains the glyphs specified.
	/// </remarks>
	internal class FontSubsetter
	{
		// Tables read from the system font
		//
		// Constant         Table
		// cmap             character to glyph mapping
		// cvt              control value
		// fpgm             font program
		// prep             pre program (cvt initialization)
		// hhea             Horizontal header
		// hmtx             Horiz. metrics
		// glyf             glyph data
		// loca             index to location
		// OS2              OS/2 and Windows specific metrics
		// head             Font header
		// maxp             maximum profile
		const uint MaxUlong = 0xffffffff;
		/// <summary>
		/// Table identifiers passed as the table argument of GetFontDataSize and GetFontData,
		/// matching the table list above; passing 0 instead requests the whole font file from its
		/// start.
		/// </summary>
		const int cmap = 1885433187;
		const int fpgm = 1835495526;
		const int prep = 1885696624;
		const int cvt = 544503395;
		const int head = 1684104552;
		const int maxp = 1886937453;
		const int loca = 1633906540;
		const int hmtx = 2020896104;
		const int hhea = 1634035816;
		const int OS2 = 841962319;
		const int glyf = 1719233639;
		/// <summary>
		/// Size of the sfnt offset table that precedes the table records: version, numTables and
		/// three search fields. Each table record after it takes 16 bytes.
		/// </summary>
		const int offsetTableSize = 12;

		/// <summary>
		/// Represents a font
		/// </summary>
		public class SubsetResult
		{
			/// <summary>
			/// Character map of the original font
			/// </summary>
			public TrueTypeTables.CMapSubtable CharMap;
			/// <summary>
			/// Name of font
			/// </summary>
			public string FontName = "";
			/// <summary>
			/// The font uses a symbol character map
			/// </summary>
			public bool IsSymbolCmap = false;
			/// <summary>
			/// Stream
			/// </summary>
			public MemoryStream FontStream = null;
			/// <summary>
			/// The characters cannot all be written with a simple encoding
			/// </summary>
			public bool NeedsFallback = false;
			/// <summary>
			/// Advance widths of the glyphs in the subset
			/// </summary>
			public int[] GlyphIds = null;
			/// <summary>
			/// Original glyph indexes in subset order
			/// </summary>
			public int[] GlyphIdList = null;
		}

		// returns the whole font file of the given font
		public static SubsetResult ExtractFontData(Font font)
		{
			MemoryStream newFont = null;

			IntPtr hdc;
			Graphics g;
			IntPtr hFont;

			// Creates a GDI font handle owned by this method; the finally block deletes it even if
			// reading fails, while the device context is released only on the normal path.
			hFont = font.ToHfont();

			try
			{
				g = Graphics.FromHwnd(IntPtr.Zero);
				hdc = g.GetHdc();

				IntPtr oldFont = GdiNativeMethods.SelectObject(hdc, hFont);

				// Table 0 with a null buffer asks GDI for the size of the whole font file;
				// MaxUlong is the error return, which leaves newFont null and makes the method
				// return null.
				uint headerTest = GdiNativeMethods.GetFontDataSize(hdc, 0, 0, IntPtr.Zero, 0);
				if (headerTest != MaxUlong)
				{
					byte[] font1 = new byte[headerTest];
					int len = (int)headerTest;
					headerTest = GdiNativeMethods.GetFontData(hdc, 0, 0, font1, len);
					if (headerTest != MaxUlong)
					{
						newFont = new MemoryStream(font1);
						newFont.Position = 0;
					}
				}

				// The previous font is selected back before the context is released so the handle
				// can be deleted in the finally block.
				GdiNativeMethods.SelectObject(hdc, oldFont);
				g.ReleaseHdc(hdc);
				g.Dispose();

				// The returned stream is positioned at 0 and carries no CharMap or glyph arrays,
				// only the raw file with both flags cleared.
				if (newFont != null)
				{
					SubsetResult ret = new SubsetResult();
					ret.FontStream = newFont;
					ret.IsSymbolCmap = false;
					ret.NeedsFallback = false;
					return ret;
				}

				return null;
			}
			finally
			{
				GdiNativeMethods.DeleteObject(hFont);
			}
		}

		// returns true if all the chars have glyph map entries otherwise false

		private static bool isSimpleEncoding(ArrayList charList)
		{
			// Returns true for an empty list; otherwise it stops at the first char for which
			// GlyphMap.Convert gives -1.
			int charsLen = charList.Count;
			for (int i = 0; i < charsLen; i++)
			{
				int n = GlyphMap.Convert((char)charList[i]);
				if (n == -1)
				{
					return false;
				}
			}

			return true;
		}

		// creates a subset and falls back to the whole font when that fails
		public static SubsetResult SubsetFontOrFallback(
			Font font, string newFontName, ArrayList charList)
		{
			// A null from TrySubsetFont covers a GDI size error, a font without a usable cmap
			// subtable and any exception thrown while building, and each of these leads to the
			// whole font being embedded.
			SubsetResult result = TrySubsetFont(font, newFontName, charList);
			if (result == null)
			{
				return ExtractFontData(font);
			}

			return result;
		}

		/// <summary>
		/// Returns the subset built by BuildSubsetFont, or null when the font data can't be read or
		/// building throws; it never throws for a failed build because the catch swallows every
		/// exception.
		/// </summary>
		public static SubsetResult TrySubsetFont(
			Font font, string newFontName, ArrayList charList)
		{
			SubsetResult ds = null;

			// The parameter is replaced by a new Font of the same family and style at size 80, so
			// the Dispose at the end frees only this copy, never the caller's font.
			font = new Font(font.FontFamily, 80, font.Style);

			IntPtr hFontSize = font.ToHfont();

			try
			{
				IntPtr hdc;

				Graphics g = Graphics.FromHwnd(IntPtr.Zero);
				hdc = g.GetHdc();

				IntPtr oldFont = GdiNativeMethods.SelectObject(hdc, hFontSize);
				uint headerTest = GdiNativeMethods.GetFontDataSize(hdc, 0, 0, IntPtr.Zero, 0);
				if (headerTest != MaxUlong)
				{
					try
					{
						// Any exception during table parsing, such as an index past the end of a
						// table array, is turned into a null result here.
						ds = BuildSubsetFont(hdc, newFontName, charList);
					}
					catch (Exception)
					{
						ds = null;
					}
				}
				else
				{
					ds = null;
				}

				GdiNativeMethods.SelectObject(hdc, oldFont);
				g.ReleaseHdc(hdc);
				g.Dispose();
			}
			finally
			{
				GdiNativeMethods.DeleteObject(hFontSize);
			}

			// Disposed only after the GDI handle created from it has been deleted in the finally
			// block.
			font.Dispose();

			return ds;
		}

		// creates a new font that includes the chars in the charlist with the new font name

		public static SubsetResult BuildSubsetFont(
			IntPtr hdc, string newFontName, ArrayList charList)
		{
			// Takes a process-wide lock on the type object, so concurrent calls from different
			// threads run one after another.
			lock (typeof(FontSubsetter))
			{
				// Reads only the 12-byte offset table; numTables is the big-endian UInt16 at byte
				// 4, so a font with 15 tables gives a 240-byte directory to read next.
				byte[] headerFontData = new byte[offsetTableSize];
				GdiNativeMethods.GetFontData(hdc, 0, 0, headerFontData, offsetTableSize);
				ushort numTables = TrueTypeTables.BigEndianConverter.ReadUInt16(headerFontData, 4);
				TrueTypeTables.TableRecord[] f1TableDir = new TrueTypeTables.TableRecord[numTables];

				int cvtColumn = -1;
				int fpgmColumn = -1;
				int hheaColumn = -1;
				int hmtxColumn = -1;
				int prepColumn = -1;
				int glyfColumn = -1;
				int locaColumn = -1;
				int cmapColumn = -1;
				int postColumn = -1;
				int OS2Column = -1;
				int headColumn = -1;
				int maxpColumn = -1;
				int nameColumn = -1;
				// Counts the recognized tables, which is how many records the new directory will
				// hold. Each tag in the switch has a matching write block below, and tags outside
				// the switch are left out of the subset.
				int pdfIndex = 0;

				SubsetResult dsFontResult = new SubsetResult();

				// The table records start right after the offset table at byte 12, 16 bytes each.
				byte[] tableDirBytes = new byte[16 * numTables];
				GdiNativeMethods.GetFontData(hdc, 0, offsetTableSize, tableDirBytes, 16 * numTables);

				for (int i = 0; i < numTables; i++)
				{
					f1TableDir[i] = new TrueTypeTables.TableRecord();
					f1TableDir[i].Read(tableDirBytes, 16 * i);
					string tableName = f1TableDir[i].TagName;

					// Only the position of each wanted table is remembered; -1 means the source
					// font lacks it, and its write block below is then skipped.
					switch (tableName)
					{
						case "cvt ":
							cvtColumn = i;
							pdfIndex++;
							break;
						case "fpgm":
							fpgmColumn = i;
							pdfIndex++;
							break;
						case "hhea":
							hheaColumn = i;
							pdfIndex++;
							break;
						case "hmtx":
							hmtxColumn = i;
							pdfIndex++;
							break;
						case "prep":
							prepColumn = i;
							pdfIndex++;
							break;
						case "glyf":
							glyfColumn = i;
							pdfIndex++;
							break;
						case "loca":
							locaColumn = i;
							pdfIndex++;
							break;
						case "cmap":
							cmapColumn = i;
							pdfIndex++;
							break;
						case "post":
							postColumn = i;
							pdfIndex++;
							break;
						case "OS/2":
							OS2Column = i;
							pdfIndex++;
							break;
						case "head":
							headColumn = i;
							pdfIndex++;
							break;
						case "maxp":
							maxpColumn = i;
							pdfIndex++;
							break;
						case "name":
							nameColumn = i;
							pdfIndex++;
							break;
					}
				}

				// The cmap is parsed only to translate characters into the source font's glyph
				// indexes.
				int cmapSize = (int)GdiNativeMethods.GetFontDataSize(hdc, cmap, 0, IntPtr.Zero, 0);

				byte[] cmapData = new byte[cmapSize];
				GdiNativeMethods.GetFontData(hdc, cmap, 0, cmapData, cmapSize);

				TrueTypeTables.CMapTable cmapTable = new TrueTypeTables.CMapTable(cmapData, 0);

				ArrayList charsGlyphIndexList = new ArrayList();
				Hashtable charsMap = new Hashtable();

				// Sorts the caller's list in place by char code, so later steps can take its first
				// and last entries as the lowest and highest codes.
				charList.Sort(0, charList.Count, new CharCodeComparer());

				// Glyphs 0 and 1 are always kept, at positions 0 and 1 of the list. charsMap maps
				// each kept original glyph index to its position and prevents duplicates.
				charsGlyphIndexList.Add(0);
				charsMap[0] = 0;

				charsGlyphIndexList.Add(1);
				charsMap[1] = 1;

				int charsCount = charList.Count;
				ArrayList charsGlyphIndexOrgList = new ArrayList();

				TrueTypeTables.CMapSubtable cmapInfo = cmapTable.FindSubtable();
				int newGlyfId = 2;
				bool symbolicFont = false;

				// Chars with no mapping resolve to glyph 0, which is already kept. A char whose
				// glyph is already present adds nothing, so two chars sharing a glyph keep it
				// once.
				if (cmapInfo != null)
				{
					symbolicFont = cmapInfo.IsSymbol;

					for (int i = 0; i < charsCount; i++)
					{
						int orgindex = cmapInfo.GetGlyph((char)charList[i]);
						if (orgindex == -1)
						{
							orgindex = 0; // .notdef
						}
						else if (!charsMap.Contains(orgindex))
						{
							int index = charsGlyphIndexList.Add(orgindex);
							charsMap[orgindex] = index;
						}

						// These sequential numbers are discarded by the Clear below; only
						// charsGlyphIndexList and charsMap carry forward from this loop.
						charsGlyphIndexOrgList.Add(newGlyfId++);
					}
				}
				else
				{
					// Without a cmap subtable the characters can't be mapped, so null sends the
					// caller to the whole-font fallback.
					return null;
				}

				// Writes the offset table for pdfIndex tables, then reserves 16 zero bytes per
				// table record; the real records are filled in at the end, once every table's
				// offset and length are known.
				MemoryStream newFont = new MemoryStream();
				TrueTypeTables.TableDirectoryWriter tableDirectoryWriter = new TrueTypeTables.TableDirectoryWriter(pdfIndex);
				tableDirectoryWriter.Write(newFont);
				byte[] tmpArrayForFont = new byte[16 * pdfIndex];

				newFont.Write(tmpArrayForFont, 0, 16 * pdfIndex);
				tmpArrayForFont = null;

				TrueTypeTables.TableDirectory tableBreakDown = new TrueTypeTables.TableDirectory();

				// map each char to its glyph index in the original font
				TrueTypeTables.CMapSubtable cmapT1 = cmapTable.FindSubtable();

				// Rebuilt with original glyph indexes, unmapped chars becoming 0, so the new cmap
				// maps each char straight to its unrenumbered glyph.
				charsGlyphIndexOrgList.Clear();
				for (int i = 0; i < charList.Count; i++)
				{
					int oindex = cmapT1.GetGlyph((char)charList[i]);
					if (oindex == -1)
					{
						oindex = 0;
					}

					charsGlyphIndexOrgList.Add(oindex);
				}

				TrueTypeTables.CMapSubtable pdfFontFile2Cmap = TrueTypeTables.CMapSubtable.Build(charList, charsGlyphIndexOrgList);

				// 'maxp' one time
				TrueTypeTables.MaxpTable maxpTable = new TrueTypeTables.MaxpTable();
				int maxpSize = (int)GdiNativeMethods.GetFontDataSize(hdc, maxp, 0, IntPtr.Zero, 0);
				byte[] maxpData = new byte[maxpSize];
				GdiNativeMethods.GetFontData(hdc, maxp, 0, maxpData, maxpSize);

				maxpTable.Read(maxpData, 0);

				MemoryStream newGlyf = new MemoryStream();

				// 'head' one time
				int headSize = (int)GdiNativeMethods.GetFontDataSize(hdc, head, 0, IntPtr.Zero, 0);
				byte[] headData = new byte[headSize];
				GdiNativeMethods.GetFontData(hdc, head, 0, headData, headSize);
				TrueTypeTables.HeadTable headTable = new TrueTypeTables.HeadTable(headData, 0);
				// In short format each loca entry is a UInt16 holding half the byte offset, so a
				// stored value of 64 means byte 128 in glyf.
				bool longLocaOffsets = headTable.IndexToLocFormat == 1; // 1 for 4 byte offsets, zero for 2 byte offsets
				ArrayList newLocaOffsets = new ArrayList();
				// Every original glyph index keeps an entry in the new loca, so the new loca has
				// NumGlyphs + 1 entries.
				int locaOffsetNum = maxpTable.NumGlyphs;

				// 'loca' one time
				int locaSize = (int)GdiNativeMethods.GetFontDataSize(hdc, loca, 0, IntPtr.Zero, 0);
				byte[] locaData = new byte[locaSize];
				GdiNativeMethods.GetFontData(hdc, loca, 0, locaData, locaSize);

				uint runningLoca = 0;

				// find all the composed chars and make sure the new font resource contains the chars
				// used in the composed glyphs
				_ = f1TableDir[glyfColumn].Offset;

				// The loop bound is re-read on every pass, so component glyphs appended inside the
				// loop are themselves scanned, which picks up components nested inside other
				// composites.
				for (int i = 0; i < charsGlyphIndexList.Count; i++)
				{
					int index2 = (int)charsGlyphIndexList[i];

					uint offset1;
					uint offset2;
					if (longLocaOffsets)
					{
						// A glyph's length is the difference of its own loca offset and the next
						// one; a length of 0 marks an empty glyph, which is skipped.
						offset1 = TrueTypeTables.BigEndianConverter.ReadUInt32(locaData, 4 * index2);
						offset2 = TrueTypeTables.BigEndianConverter.ReadUInt32(locaData, 4 * (index2 + 1));
					}
					else
					{
						offset1 = 2u * TrueTypeTables.BigEndianConverter.ReadUInt16(locaData, 2 * index2);
						offset2 = 2u * TrueTypeTables.BigEndianConverter.ReadUInt16(locaData, 2 * (index2 + 1));
					}

					uint len;
					len = offset2 - offset1;
					byte[] glyphData = new byte[len];
					GdiNativeMethods.GetFontData(hdc, glyf, (int)offset1, glyphData, (int)len);
					if (glyphData.Length != 0)
					{
						// composite glyph, components start after the 10 byte glyph header
						short numberOfContours;
						numberOfContours = TrueTypeTables.BigEndianConverter.ReadInt16(glyphData, 0);
						// Only a contour count of exactly -1 is treated as composite. Its
						// component records begin after the 10-byte header: numberOfContours plus
						// the four bounding box values.
						if (numberOfContours == -1)
						{
							int component;
							component = 0;
							component += 10;
							short glyphFlags = 0;
							do
							{
								// Each component record is flags, glyph index, two arguments of 2
								// or 1 byte each, then an optional transform. With flags 0x0021
								// the record is 2 + 2 + 4 = 8 bytes and another record follows
								// because bit 32 is set.
								glyphFlags = TrueTypeTables.BigEndianConverter.ReadInt16(glyphData, component);
								component += 2;
								ushort glyphIndex = TrueTypeTables.BigEndianConverter.ReadUInt16(glyphData, component);
								if (!charsMap.Contains((int)glyphIndex))
								{
									int newGlyphIndex = charsGlyphIndexList.Add((int)glyphIndex);
									charsMap[(int)glyphIndex] = newGlyphIndex;
								}

								component += 2;

								if ((glyphFlags & 1) != 0) //ARG1_AND_ARG2_ARE_WORDS
								{
									component += 4;
								}
								else
								{
									component += 2;
								}

								if ((glyphFlags & 8) != 0) //WE_HAVE_A_SCALE
								{
									component += 2;
								}
								else if ((glyphFlags & 64) != 0) //WE_HAVE_AN_X_AND_Y_SCALE
								{
									component += 4;
								}
								else if ((glyphFlags & 128) != 0) //WE_HAVE_A_TWO_BY_TWO
								{
									component += 8;
								}
							}
							while ((glyphFlags & 32) != 0); //MORE_COMPONENTS is set
						}
					}
				}

				// Walks every original glyph index in order. A kept glyph's bytes are appended to
				// newGlyf and its entry records where they start; an unkept glyph gets the current
				// running offset, giving it zero length.
				for (int i = 0; i < locaOffsetNum; i++)
				{
					// ArrayList.Contains is a linear search here, so this pass costs NumGlyphs
					// times the number of kept glyphs.
					if (charsGlyphIndexList.Contains(i))
					{
						uint dataOffsetStart1;
						uint dataOffsetStart2;
						if (longLocaOffsets)
						{
							dataOffsetStart1 = TrueTypeTables.BigEndianConverter.ReadUInt32(locaData, 4 * i);
							dataOffsetStart2 = TrueTypeTables.BigEndianConverter.ReadUInt32(locaData, 4 * (i + 1));
						}
						else
						{
							dataOffsetStart1 = 2u * TrueTypeTables.BigEndianConverter.ReadUInt16(locaData, 2 * i);
							dataOffsetStart2 = 2u * TrueTypeTables.BigEndianConverter.ReadUInt16(locaData, 2 * (i + 1));
						}

						uint len = dataOffsetStart2 - dataOffsetStart1;

						byte[] glyphDataArray = new byte[len];
						GdiNativeMethods.GetFontData(hdc, glyf, (int)dataOffsetStart1, glyphDataArray, (int)len);

						// glyph is kept, recalculate 'loca'
						newLocaOffsets.Add(runningLoca);
						// With kept glyphs of 40 and 60 bytes at indexes 0 and 1, loca becomes 0,
						// 40, 100, 100, ... for the remaining indexes.
						runningLoca += len;

						newGlyf.Write(glyphDataArray, 0, (int)len);
					}
					else
					{
						newLocaOffsets.Add(runningLoca);
					}
				}

				// the total length closes the offset array
				newLocaOffsets.Add(runningLoca);

				//-----processing name here--------
				if (nameColumn != -1)
				{
					// Builds a replacement name table carrying newFontName instead of copying the
					// original. Entries are added for the Macintosh platform (platform 1, encoding
					// 0, language 0) and the Windows Unicode BMP platform (platform 3, encoding 1,
					// language 1033).
					TrueTypeTables.NameTableBuilder nameTableBuilder = new TrueTypeTables.NameTableBuilder();
					nameTableBuilder.Add(1, 0, 0, 3, newFontName);
					nameTableBuilder.Add(1, 0, 0, 4, newFontName);
					nameTableBuilder.Add(1, 0, 0, 6, newFontName);
					// Name ID 1 is the family, 2 the subfamily, 3 the unique identifier, 4 the
					// full name and 6 the PostScript name.
					nameTableBuilder.Add(3, 1, 1033, 1, newFontName);
					nameTableBuilder.Add(3, 1, 1033, 2, "Regular");
					nameTableBuilder.Add(3, 1, 1033, 3, newFontName);
					nameTableBuilder.Add(3, 1, 1033, 4, newFontName);
					nameTableBuilder.Add(3, 1, 1033, 6, newFontName);

					TrueTypeTables.TableRecord nameRecord = f1TableDir[nameColumn];
					byte[] nameData = nameTableBuilder.ToArray();
					uint nameTableLen = (uint)nameData.Length;

					// Each directory entry records the table's start within the new file and its
					// unpadded length; the tag and checksum come from the source record.
					tableBreakDown.Add(nameRecord.Tag, nameRecord.Checksum, (uint)newFont.Position, nameTableLen);

					newFont.Write(nameData, 0, (int)nameTableLen);

					// Pads each table to a four-byte boundary. A position of 13 gives 13 & 3 = 1,
					// so 3 zero bytes are written and the next table starts at 16.
					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				//--------processing 'cvt ' here-------
				if (cvtColumn != -1)
				{
					TrueTypeTables.TableRecord cvtRecord = f1TableDir[cvtColumn];
					uint tableStart = (uint)newFont.Position;

					// cvt, fpgm and prep are copied byte for byte from the source font.
					uint tableLen = GdiNativeMethods.GetFontDataSize(hdc, cvt, 0, IntPtr.Zero, 0);

					byte[] fontData = new byte[tableLen];
					GdiNativeMethods.GetFontData(hdc, cvt, 0, fontData, (int)tableLen);

					tableBreakDown.Add(cvtRecord.Tag, cvtRecord.Checksum, tableStart, tableLen);

					newFont.Write(fontData, 0, (int)tableLen);
					fontData = null;

					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				//==========processing fpgm table here====
				if (fpgmColumn != -1)
				{
					TrueTypeTables.TableRecord fpgmRecord = f1TableDir[fpgmColumn];
					uint fpgmTableStart = (uint)newFont.Position;

					uint fpgmTableSize = GdiNativeMethods.GetFontDataSize(hdc, fpgm, 0, IntPtr.Zero, 0);

					byte[] fontData = new byte[fpgmTableSize];
					GdiNativeMethods.GetFontData(hdc, fpgm, 0, fontData, (int)fpgmTableSize);

					tableBreakDown.Add(fpgmRecord.Tag, fpgmRecord.Checksum, fpgmTableStart, fpgmTableSize);

					newFont.Write(fontData, 0, (int)fpgmTableSize);

					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				// hhea and hmtx are read here even when their tables are absent from the
				// directory, because the metrics subset below needs them.
				byte[] hmtxSubset = null;
				int numberOfHMetrics = 0;

				int hheaSize = (int)GdiNativeMethods.GetFontDataSize(hdc, hhea, 0, IntPtr.Zero, 0);
				byte[] hheaData = new byte[hheaSize];
				GdiNativeMethods.GetFontData(hdc, hhea, 0, hheaData, hheaSize);

				int hmtxSize = (int)GdiNativeMethods.GetFontDataSize(hdc, hmtx, 0, IntPtr.Zero, 0);
				byte[] hmtxData = new byte[hmtxSize];
				GdiNativeMethods.GetFontData(hdc, hmtx, 0, hmtxData, hmtxSize);

				//-----processing hhea--------
				if (hheaColumn != -1)
				{
					TrueTypeTables.TableRecord hheaRecord = f1TableDir[hheaColumn];
					uint tableStart = (uint)newFont.Position;

					tableBreakDown.Add(hheaRecord.Tag, hheaRecord.Checksum, tableStart, (uint)hheaSize);

					// The UInt16 at byte 34 of hhea is numberOfHMetrics, the count of 4-byte
					// advance and side-bearing entries at the start of hmtx.
					int longMetricCount = TrueTypeTables.BigEndianConverter.ReadUInt16(hheaData, 34);
					byte[] allMetrics = new byte[maxpTable.NumGlyphs * 4];

					// allMetrics expands hmtx to one 4-byte entry per glyph. With 10 glyphs and 8
					// long metrics, entry 7 (bytes 28 to 31) is copied into bytes 32 to 39 for
					// glyphs 8 and 9.
					Array.Copy(hmtxData, 0, allMetrics, 0, longMetricCount * 4);
					int shortMetricCount = maxpTable.NumGlyphs - longMetricCount;

					// glyphs after the long metrics reuse the last long metric
					int destOffset1 = longMetricCount * 4;
					int sourceOffset1 = (longMetricCount - 1) * 4;
					for (int i = 0; i < shortMetricCount; i++)
					{
						allMetrics[destOffset1++] = allMetrics[sourceOffset1];
						allMetrics[destOffset1++] = allMetrics[sourceOffset1 + 1];
						allMetrics[destOffset1++] = allMetrics[sourceOffset1 + 2];
						allMetrics[destOffset1++] = allMetrics[sourceOffset1 + 3];
					}

					// Gathers the 4-byte entries of the kept glyphs in charsGlyphIndexList order,
					// so entry i belongs to the glyph at list position i.
					byte[] subsetMetrics = new byte[charsGlyphIndexList.Count * 4];

					destOffset1 = 0; // new metrics data ...
					for (int i = 0; i < charsGlyphIndexList.Count; i++)
					{
						int orgGlyphIndex = (int)charsGlyphIndexList[i];
						Array.Copy(allMetrics, orgGlyphIndex * 4, subsetMetrics, destOffset1, 4);
						destOffset1 += 4;
					}

					// Counts how many final entries share the previous entry's advance width, but
					// the count is set back to 0 straight after. As a result numberOfHMetrics
					// equals the kept-glyph count and hmtxSubset holds one full entry per kept
					// glyph, with no short entries.
					int sameTrailingMetrics = 0;
					sourceOffset1 = (charsGlyphIndexList.Count - 1) * 4;
					for (int i = 1; i < charsGlyphIndexList.Count; i++)
					{
						if (subsetMetrics[sourceOffset1] != subsetMetrics[sourceOffset1 - 4] ||
							subsetMetrics[sourceOffset1 + 1] != subsetMetrics[sourceOffset1 - 4 + 1])
						{
							break;
						}

						sourceOffset1 -= 4;
						sameTrailingMetrics++;
					}
					sameTrailingMetrics = 0;
					numberOfHMetrics = charsGlyphIndexList.Count - sameTrailingMetrics;

					hmtxSubset = new byte[numberOfHMetrics * 4 + sameTrailingMetrics * 2];

					Array.Copy(subsetMetrics, 0, hmtxSubset, 0, numberOfHMetrics * 4); // long table data

					destOffset1 = numberOfHMetrics * 4;
					sourceOffset1 = numberOfHMetrics * 4 + 2;
					for (int i = 0; i < sameTrailingMetrics; i++)
					{
						hmtxSubset[destOffset1] = subsetMetrics[sourceOffset1];
						hmtxSubset[destOffset1 + 1] = subsetMetrics[sourceOffset1 + 1];
						destOffset1 += 2;
						sourceOffset1 += 4;
					}

					// Each value is the big-endian advance width at the start of a kept glyph's
					// entry. It lines up by position with GlyphIdList, which holds the original
					// glyph indexes.
					dsFontResult.GlyphIds = new int[charsGlyphIndexList.Count];
					for (int i = 0; i < charsGlyphIndexList.Count; i++)
					{
						dsFontResult.GlyphIds[i] = TrueTypeTables.BigEndianConverter.ReadUInt16(hmtxSubset, i * 4);
					}

					dsFontResult.GlyphIdList = (int[])charsGlyphIndexList.ToArray(typeof(int));

					// The source hhea bytes are written unchanged, so the metric count inside
					// still matches the complete source hmtx written next.
					newFont.Write(hheaData, 0, hheaSize);

					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				//-------processing hmtx here---------
				if (hmtxColumn != -1)
				{
					TrueTypeTables.TableRecord hmtxRecord = f1TableDir[hmtxColumn];
					uint hmtxTableStart = (uint)newFont.Position;

					// The complete source hmtx is written, covering every original glyph index
					// that the unrenumbered loca still addresses.
					tableBreakDown.Add(hmtxRecord.Tag, hmtxRecord.Checksum, hmtxTableStart, (uint)hmtxSize);
					newFont.Write(hmtxData, 0, hmtxSize);

					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				//-----processing prep here--------
				if (prepColumn != -1)
				{
					TrueTypeTables.TableRecord prepRecord = f1TableDir[prepColumn];
					uint tableStart = (uint)newFont.Position;

					uint tableLen = GdiNativeMethods.GetFontDataSize(hdc, prep, 0, IntPtr.Zero, 0);

					byte[] fontData = new byte[tableLen];
					GdiNativeMethods.GetFontData(hdc, prep, 0, fontData, (int)tableLen);

					tableBreakDown.Add(prepRecord.Tag, prepRecord.Checksum, tableStart, tableLen);

					newFont.Write(fontData, 0, (int)tableLen);

					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				//-----processing 'glyf' here-------
				if (glyfColumn != -1)
				{
					TrueTypeTables.TableRecord glyfRecord = f1TableDir[glyfColumn];
					uint tableStart = (uint)newFont.Position;

					// newGlyf already holds only the kept glyphs in ascending original index
					// order, matching the offsets collected in newLocaOffsets.
					byte[] newGlyfData = newGlyf.ToArray();
					uint glyfTableLen = (uint)newGlyfData.Length;

					tableBreakDown.Add(glyfRecord.Tag, glyfRecord.Checksum, tableStart, glyfTableLen);

					newFont.Write(newGlyfData, 0, (int)glyfTableLen);

					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				//-----processing loca--------
				if (locaColumn != -1)
				{
					TrueTypeTables.TableRecord locaRecord = f1TableDir[locaColumn];
					uint tableStart = (uint)newFont.Position;

					uint locaTableLen;
					if (longLocaOffsets)
					{
						// The length follows the source font's loca format: 4 bytes per entry in
						// long format, 2 in short.
						locaTableLen = (uint)(newLocaOffsets.Count * 4);
					}
					else
					{
						locaTableLen = (uint)(newLocaOffsets.Count * 2);
					}

					tableBreakDown.Add(locaRecord.Tag, locaRecord.Checksum, tableStart, locaTableLen);

					for (int i = 0; i < newLocaOffsets.Count; i++)
					{
						uint locaOffset = (uint)newLocaOffsets[i];
						if (longLocaOffsets)
						{
							newFont.WriteByte((byte)(locaOffset >> 24 & 0xff));
							newFont.WriteByte((byte)(locaOffset >> 16 & 0xff));
							newFont.WriteByte((byte)(locaOffset >> 8 & 0xff));
							newFont.WriteByte((byte)(locaOffset & 0xff));
						}
						else
						{
							// Short format stores half the byte offset. Glyph lengths in a valid
							// short-format font are even, so the running offsets stay even and the
							// division is exact.
							locaOffset /= 2;
							newFont.WriteByte((byte)(locaOffset >> 8 & 0xff));
							newFont.WriteByte((byte)(locaOffset & 0xff));
						}
					}

					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				//------processing cmap------
				if (cmapColumn != -1)
				{
					// A new cmap is written with two subtables; the first starts after the 4-byte
					// header and two 8-byte encoding records, at offset 20.
					int subtableCount = 2;
					int subtableOffset = 4 + 8 * subtableCount;
					TrueTypeTables.TableRecord cmapRecord = f1TableDir[cmapColumn];
					uint tableStart = (uint)newFont.Position;
					int byteEncodingSize = 256;
					// The total is header, records, the Windows subtable and the Macintosh format 0
					// subtable: its 6 byte header and 256 byte glyph array.
					uint cmapTableLen = (uint)(4 + 8 * subtableCount + pdfFontFile2Cmap.Size + 6 + byteEncodingSize);

					// With Size 100 for the built subtable, the length is 20 + 100 + 262 = 382.
					tableBreakDown.Add(cmapRecord.Tag, cmapRecord.Checksum, tableStart, cmapTableLen);

					// version and number of subtables
					newFont.WriteByte(0);
					newFont.WriteByte(0);
					newFont.WriteByte(0);
					newFont.WriteByte((byte)subtableCount);

					// Macintosh, Roman
					newFont.WriteByte(0);
					newFont.WriteByte(1);
					newFont.WriteByte(0);
					newFont.WriteByte(0);
					newFont.WriteByte((byte)(subtableOffset >> 24 & 0xff));
					newFont.WriteByte((byte)(subtableOffset >> 16 & 0xff));
					newFont.WriteByte((byte)(subtableOffset >> 8 & 0xff));
					newFont.WriteByte((byte)(subtableOffset & 0xff));

					// Windows, Unicode BMP, placed after the 262 byte format 0 subtable
					newFont.WriteByte(0);
					newFont.WriteByte(3);
					newFont.WriteByte(0);
					newFont.WriteByte(1);
					// The Windows subtable follows the 262-byte format 0 subtable, at offset 20 +
					// 262 = 282.
					subtableOffset += 262;
					newFont.WriteByte((byte)(subtableOffset >> 24 & 0xff));
					newFont.WriteByte((byte)(subtableOffset >> 16 & 0xff));
					newFont.WriteByte((byte)(subtableOffset >> 8 & 0xff));
					newFont.WriteByte((byte)(subtableOffset & 0xff));

					// format 0 subtable: format, length 262, language, empty glyph array
					newFont.WriteByte(0);
					// The format 0 header is format 0, length 262 (0x0106) and language 0. All 256
					// glyph entries are zero, so every Macintosh code maps to glyph 0.
					newFont.WriteByte(0);
					newFont.WriteByte(1);
					newFont.WriteByte(6);
					newFont.WriteByte(0);
					newFont.WriteByte(0);
					for (int i = 0; i < 256; i++)
					{
						newFont.WriteByte(0);
					}

					// The Windows subtable maps each listed char to its original glyph index, as
					// built from charsGlyphIndexOrgList above.
					pdfFontFile2Cmap.Write(newFont);

					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				//-----processing post here--------
				if (postColumn != -1)
				{
					TrueTypeTables.TableRecord postRecord = f1TableDir[postColumn];
					uint tableStart = (uint)newFont.Position;

					TrueTypeTables.PostTableWriter postTableWriter = new TrueTypeTables.PostTableWriter();

					// post is replaced by the output of PostTableWriter rather than copied from
					// the source font.
					postTableWriter.Build();

					uint postTableLen = postTableWriter.Length;

					tableBreakDown.Add(postRecord.Tag, postRecord.Checksum, tableStart, postTableLen);

					newFont.Write(postTableWriter.Data, 0, (int)postTableWriter.Length);

					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				// processing OS/2 table at this point just write some raw version of table should be ok
				//-----processing OS/2 here--------
				if (OS2Column != -1)
				{
					TrueTypeTables.TableRecord OS2tableO = f1TableDir[OS2Column];
					uint tableStart = (uint)newFont.Position;

					uint tableLen = GdiNativeMethods.GetFontDataSize(hdc, OS2, 0, IntPtr.Zero, 0);

					byte[] fontDataNorm = new byte[tableLen];
					GdiNativeMethods.GetFontData(hdc, OS2, 0, fontDataNorm, (int)tableLen);

					tableBreakDown.Add(OS2tableO.Tag, OS2tableO.Checksum, tableStart, tableLen);

					// Bytes 64 and 66 of OS/2 are the first and last char index. Because the list
					// was sorted, its first and last entries are the lowest and highest codes; an
					// empty list leaves the source values in place.
					if (charList.Count != 0)
					{
						TrueTypeTables.BigEndianConverter.WriteUInt16(fontDataNorm, 64, (char)charList[0]); // first char index
						TrueTypeTables.BigEndianConverter.WriteUInt16(fontDataNorm, 66, (char)charList[charList.Count - 1]); // last char index
					}

					newFont.Write(fontDataNorm, 0, (int)tableLen);

					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				//-----processing 'head' here-----
				if (headColumn != -1)
				{
					TrueTypeTables.TableRecord headRecord = f1TableDir[headColumn];
					uint tableStart = (uint)newFont.Position;

					uint fontLen = GdiNativeMethods.GetFontDataSize(hdc, head, 0, IntPtr.Zero, 0);

					byte[] fontData = new byte[fontLen];
					GdiNativeMethods.GetFontData(hdc, head, 0, fontData, (int)fontLen);

					// head and maxp are copied unchanged, so indexToLocFormat and numGlyphs still
					// describe the loca written above.
					tableBreakDown.Add(headRecord.Tag, headRecord.Checksum, tableStart, fontLen);

					newFont.Write(fontData, 0, (int)fontLen);

					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				//----------- processing maxp table here =====
				if (maxpColumn != -1)
				{
					TrueTypeTables.TableRecord maxpRecord = f1TableDir[maxpColumn];
					uint maxpTableStart = (uint)newFont.Position;

					uint maxpTableLen = (uint)maxpSize;

					tableBreakDown.Add(maxpRecord.Tag, maxpRecord.Checksum, maxpTableStart, maxpTableLen);

					newFont.Write(maxpData, 0, (int)maxpTableLen);

					if ((newFont.Position & 0x3) != 0)
					{
						long c1 = (4 - (newFont.Position & 3));
						for (int i = 0; i < c1; i++)
						{
							newFont.WriteByte(0);
						}
					}
				}

				// The stream position is kept so the stream can be left at its end after the
				// directory is patched.
				long lastPos = newFont.Position;

				// Rewrite table directory
				newFont.Position = offsetTableSize;
				// Writes the collected records over the zeroed block reserved after the offset
				// table. Their count matches pdfIndex because each tag counted in the switch
				// produced exactly one entry.
				byte[] tableBreaDown = tableBreakDown.ToArray();

				newFont.Write(tableBreaDown, 0, tableBreaDown.Length);
				// The returned stream is left positioned at its end, not at 0 as in
				// ExtractFontData.
				newFont.Position = lastPos;

				newGlyf.Close();

				dsFontResult.FontStream = newFont;
				dsFontResult.IsSymbolCmap = symbolicFont;
				// Fallback is needed for symbol cmaps or when any char lacks a GlyphMap entry, and
				// only then is the source cmap subtable attached as CharMap.
				dsFontResult.NeedsFallback = symbolicFont || !isSimpleEncoding(charList);
				if (dsFontResult.NeedsFallback)
				{
					dsFontResult.CharMap = cmapInfo;
				}

				return dsFontResult;
			}
		}

		/// <summary>
		/// Sort Char
		/// </summary>
		/// <remarks>
		/// Orders the chars used to embed the font by their character code.
		/// </remarks>
		internal class CharCodeComparer : IComparer
		{
			#region IComparer Members

			int IComparer.Compare(object obj1, object obj2)
			{
				char a = (char)obj1;
				char b = (char)obj2;

				// Char codes range from 0 to 65535, so the subtraction can't overflow and gives
				// ascending order; equal codes compare as 0 and are kept.
				return ((int)a - (int)b);
			}

			#endregion
		}
	}
}

/*
 * Keeps a workbook's font and number-format tables and writes them out as binary records.
 * FontTable holds FontRecord values in an ArrayList, and each position in that list is the font
 * index that callers hold. Its Set methods never edit a stored entry: they clone it, change one
 * attribute, and return the index of an identical existing entry or of a newly appended copy.
 * FontRecord.WriteFontRecord turns an entry into a FontBiffRecord, mapping its color through a
 * caller-supplied array, and FontBiffRecord.WriteRecord emits an ASCII layout for V7 and a UTF-16
 * layout otherwise. NumberFormatTable pairs each format string with a numeric index in two
 * parallel lists, numbers custom formats from 74 once the eight built-ins are loaded, and writes
 * one record per entry.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;


namespace DataDynamics.SpreadBuilder.Style
{
	#region FontStorage

	/// <summary>
	/// Fonts are only added after ResetDefaultFonts runs, and stored entries are never changed, so
	/// an index returned by a Set method keeps naming the same font until the next reset.
	/// </summary>
	internal class FontTable
	{
		#region ctor
		/// <summary>
		/// Name given to the font in slot 4 by ResetDefaultFonts; WriteFonts skips that slot.
		/// </summary>
		private const string g_sXXX_Unused = "XXXXXXXXXXUnused";
		#endregion

		#region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="FontTable"/> class.
        /// </summary>
        public FontTable()
		{
			// The capacity of 6 matches the entries ResetDefaultFonts inserts; until that call the
			// table is empty and every indexed lookup below throws ArgumentOutOfRangeException.
			m_arFontRecords = new ArrayList( 6 );
		}

        #endregion
        #region Members
        /// <summary>
        /// Rebuilds the table as six fonts that differ only in name: slots 0-3 and 5 are Arial,
        /// weight 400, Height 200 (GetFontHeight reads this back as 10) and color 32767, and slot 4
        /// gets the placeholder name. Clearing first discards every font added earlier, so indices
        /// handed out before a reset may now name different records.
        /// </summary>
        public void ResetDefaultFonts()
        {
            m_arFontRecords.Clear();
            FontRecord FP;
            FP = new FontRecord();

            FP.Outline = false;
            FP.Shadow = false;
            FP.UnderlineStyle = (byte)0;
            // 32767 is 0x7fff, the one color value WriteFontRecord writes unchanged instead of
            // looking it up in the color mappings.
            FP.ColorIndex = 32767;
            FP.Escapement = 0;
            FP.Height = 200;
            FP.Weight = 400;
            FP.FontName = "Arial";
            m_arFontRecords.Insert(0, FP); // insert the first font record

            FP = new FontRecord();

            FP.Outline = false;
            FP.Shadow = false;
            FP.UnderlineStyle = (byte)0;
            FP.ColorIndex = 32767;
            FP.Escapement = 0;
            FP.Height = 200;
            FP.Weight = 400;
            FP.FontName = "Arial";
            m_arFontRecords.Insert(1, FP); // insert the second font record

            FP = new FontRecord();

            FP.Outline = false;
            FP.Shadow = false;
            FP.UnderlineStyle = (byte)0;
            FP.ColorIndex = 32767;
            FP.Escapement = 0;
            FP.Height = 200;
            FP.Weight = 400;
            FP.FontName = "Arial";
            m_arFontRecords.Insert(2, FP); // insert the third font record

            FP = new FontRecord();

            FP.Outline = false;
            FP.Shadow = false;
            FP.UnderlineStyle = (byte)0;
            FP.ColorIndex = 32767;
            FP.Escapement = 0;
            FP.Height = 200;
            FP.Weight = 400;
            FP.FontName = "Arial";
            m_arFontRecords.Insert(3, FP);  // insert the fourth font record

            FP = new FontRecord();

            FP.Outline = false;
            FP.Shadow = false;
            FP.UnderlineStyle = (byte)0;
            FP.ColorIndex = 32767;
            FP.Escapement = 0;
            FP.Height = 200;
            FP.Weight = 400;
            // Because only this slot has a different name, FindIdenticalFont never matches it
            // against the Arial defaults.
            FP.FontName = g_sXXX_Unused;
            m_arFontRecords.Insert(4, FP); // insert the fifth font record

            FP = new FontRecord();

            FP.Outline = false;
            FP.Shadow = false;
            FP.UnderlineStyle = (byte)0;
            FP.ColorIndex = 32767;
            FP.Escapement = 0;
            FP.Height = 200;
            FP.Weight = 400;
            FP.FontName = "Arial";
            m_arFontRecords.Insert(5, FP); // insert the sixth font record
        }

		/// <summary>
		/// Returns the stored index, not the mapped value that WriteFontRecord writes.
		/// </summary>
		internal ushort GetFontColorIndex(ushort fontIndex)
		{
			return ( (FontRecord) m_arFontRecords[fontIndex] ).ColorIndex;
		}

		/// <summary>
		/// Writes fonts in index order but skips position 4, so each font after it appears one
		/// place earlier in the output than its table index. iaColorMappings needs an entry for
		/// every ColorIndex in use other than 0x7fff.
		/// </summary>
		public void WriteFonts
			( BinaryWriter binWriter, BiffVersion biffVer, ushort[] iaColorMappings )
		{
			for ( int i = 0; i < m_arFontRecords.Count; ++i )
			{
				if ( 4 != (int) i )
				{
					( (FontRecord) m_arFontRecords[i] ).WriteFontRecord( binWriter, biffVer, iaColorMappings );
				}
			}
		}
		#endregion

        #region Font specification methods - public
        /// <summary>
        /// Follows the same copy-on-write steps as addUniqueFont, inlined: it returns fontIndex
        /// when the color already matches, otherwise the index of an existing equal font, otherwise
        /// the index of a new copy. For example, on a fresh table, recoloring font 0 to 10 finds no
        /// match and appends at index 6.
        /// </summary>
        internal ushort SetFontColor(ushort fontIndex, ushort colorIndex)
        {
            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];
            if (pFont.ColorIndex == colorIndex)
            {
                return fontIndex;
            }
            FontRecord pNewFont = pFont.Clone();
            pNewFont.ColorIndex = colorIndex;
            int i = FindIdenticalFont(pNewFont);
            if (i != -1)
            {
                return (ushort)i;
            }
            pFont = pNewFont.Clone();
            ushort ret = (ushort)m_arFontRecords.Add(pFont);
            return ret;
        }

        /// <summary>
        /// The comparison uses string ==, which is ordinal and case-sensitive, so "arial" and
        /// "Arial" produce separate fonts.
        /// </summary>
        internal ushort SetFontName(ushort fontIndex, string newName)
        {
            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];

            if (newName == pFont.FontName)
            {
                return fontIndex;
            }
            FontRecord pNewFont = pFont.Clone();
            pNewFont.FontName = newName;
            return addUniqueFont(pNewFont);
        }

        /// <summary>
        /// Reuses any entry that matches in every field, so separate edits that arrive at the same
        /// font share one index instead of growing the table.
        /// </summary>
        private ushort addUniqueFont(FontRecord pFont)
        {
            int i = FindIdenticalFont(pFont);
            if (i != -1)
            {
                return (ushort)i;
            }
            FontRecord pNewFont = pFont.Clone();
            ushort ret = (ushort)m_arFontRecords.Add(pNewFont);
            return ret;
        }

        internal string GetFontName(ushort fontIndex)
        {
            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];

            string sRetValue = pFont.FontName;

            return sRetValue;
        }

        /// <summary>
        /// Bold is expressed only through Weight, with 700 for true and 400 for false. A font of
        /// any other weight, say 500, is therefore replaced by a 400 or 700 variant even when false
        /// is requested.
        /// </summary>
        internal ushort SetFontBold(ushort fontIndex, bool value)
        {
            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];

            ushort newWeight;
            if (value == true)
            {
                newWeight = (ushort)700;
            }
            else
            {
                newWeight = (ushort)400;
            }

            if (pFont.Weight == newWeight)
            {
                return fontIndex;
            }
            FontRecord pNewFont = pFont.Clone();
            pNewFont.Weight = newWeight;
            return addUniqueFont(pNewFont);
        }

        /// <summary>
        /// Only weight 700 counts as bold, so weight 800 reports false.
        /// </summary>
        internal bool IsFontBold(ushort fontIndex)
        {
            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];
            return pFont.Weight == (ushort)700;
        }

        internal ushort SetFontItalic(ushort fontIndex, bool value)
        {
            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];

            if (pFont.Italic == value)
            {
                return fontIndex;
            }
            FontRecord pNewFont = pFont.Clone();
            pNewFont.Italic = value;
            return addUniqueFont(pNewFont);
        }

        internal bool IsFontItalic(ushort fontIndex)
        {
            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];
            return pFont.Italic;
        }

        internal ushort SetFontStrikeout(ushort fontIndex, bool value)
        {
            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];

            if (pFont.Strikeout == value)
            {
                return fontIndex;
            }
            FontRecord pNewFont = pFont.Clone();
            pNewFont.Strikeout = value;
            return addUniqueFont(pNewFont);
        }

        internal bool IsFontStrikeout(ushort fontIndex)
        {
            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];
            return pFont.Strikeout;
        }

        /// <summary>
        /// Stores val divided by 0.05, which is 20 units per unit of val, and the int cast
        /// truncates toward zero. Passing 10.0 gives 200, the default height, so the same index
        /// comes back unchanged.
        /// </summary>
        internal ushort SetFontHeight(ushort fontIndex, double val)
        {
            int newHeight = (int)(val / 0.05);

            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];

            if (pFont.Height == newHeight)
            {
                return fontIndex;
            }
            FontRecord pNewFont = pFont.Clone();
            pNewFont.Height = (ushort)newHeight;
            return addUniqueFont(pNewFont);
        }

        /// <summary>
        /// This is the inverse of SetFontHeight: the default 200 reads back as 10.
        /// </summary>
        internal double GetFontHeight(ushort fontIndex)
        {
            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];

            double dRetVal = 0.05 * (int)pFont.Height;
            return dRetVal;
        }

        /// <summary>
        /// The enum's numeric value is stored as a byte and compared with the existing byte before
        /// anything is cloned.
        /// </summary>
        internal ushort SetFontUnderline(ushort fontIndex, FontUnderlineStyles style)
        {
            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];

            byte flags = ((byte)style);

            if (flags == pFont.UnderlineStyle)
            {
                return fontIndex;
            }
            FontRecord pNewFont = pFont.Clone();
            pNewFont.UnderlineStyle = flags;
            return addUniqueFont(pNewFont);
        }

        internal FontUnderlineStyles GetFontUnderline(ushort fontIndex)
        {
            FontRecord pFont = (FontRecord)m_arFontRecords[fontIndex];
            return (FontUnderlineStyles)pFont.UnderlineStyle;
        }
        #endregion
        #region Helper methods

        /// <summary>
        /// Scans linearly for the first record equal to pFind in every field. The break leaves i at
        /// the match, and i reaches nSize only when nothing matched, which yields -1.
        /// </summary>
        private int FindIdenticalFont(FontRecord pFind)
        {
            int i;
            int nSize = (ushort)m_arFontRecords.Count;

            for (i = 0; i < nSize; ++i)
            {
                FontRecord pFont = (FontRecord)m_arFontRecords[i];

                if (FontRecord.AreEqual(pFont, pFind))
                {
                    break;
                }
            }
            if (i != (int)nSize)
            {
                return i;
            }
            return -1;
        }

        #endregion

        #region Members
        /// <summary>
        /// Holds boxed FontRecord values; each position is a font index.
        /// </summary>
        private ArrayList m_arFontRecords;
        #endregion
    }

	/// <summary>
	/// This is a value type, so the table holds boxed copies. Changing a record read from the table
	/// never changes the stored entry, which is why every Set method clones and re-adds.
	/// </summary>
	internal struct FontRecord
	{
		#region Members
		public byte		UnderlineStyle;
		public bool		Strikeout;
		public bool		Italic;
		public ushort	ColorIndex;
		public ushort	Escapement;
		public ushort	Height;
		public ushort	Weight;
		/// <summary>
		/// FontTable never assigns CharSet, so its fonts carry the default 0, and Clone and Equals
		/// still include it.
		/// </summary>
		public ushort	CharSet;
		public string	FontName;
		public bool		Outline;

		public bool		Shadow;
		#endregion

		#region ctor/dtor

		public FontRecord Clone()
		{
			FontRecord pCopy = new FontRecord();

			pCopy.UnderlineStyle	=	UnderlineStyle;
			pCopy.Strikeout			=	Strikeout;
			pCopy.Italic			=	Italic;
			pCopy.ColorIndex		=	ColorIndex;
			pCopy.Escapement		=	Escapement;
			pCopy.Height			=	Height;
			pCopy.Weight			=	Weight;
			pCopy.FontName			=	FontName;
			pCopy.Outline			=	Outline;
			pCopy.CharSet			=	CharSet;

			pCopy.Shadow			=	Shadow;
			return pCopy;
		}

		/// <summary>
		/// Compares all eleven fields, names ordinally. A null or non-FontRecord argument makes the
		/// unboxing cast throw, and the catch turns that into false.
		/// </summary>
		public override bool Equals(object obj)
		{
			try
			{
				FontRecord pp = (FontRecord)obj;

				if (pp.FontName != FontName)
					return false;
				if (pp.Height != Height)
					return false;
				if (pp.Weight != Weight)
					return false;
				if (pp.Italic != Italic)
					return false;
				if (pp.UnderlineStyle != UnderlineStyle)
					return false;
				if (pp.Strikeout != Strikeout)
					return false;
				if (pp.Outline != Outline)
					return false;
				if (pp.ColorIndex != ColorIndex)
					return false;
				if (pp.Shadow != Shadow)
					return false;
				if (pp.Escapement != Escapement)
					return false;
				if (pp.CharSet != CharSet)
					return false;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool AreEqual(FontRecord valA, FontRecord valB)
		{
			return valA.Equals(valB);
		}

		public static bool AreNotEqual(FontRecord valA, FontRecord valB)
		{
			if (object.ReferenceEquals(null, valA))
			{
				if (object.ReferenceEquals(null, valB))
					return false;
				else
					return true;
			}
			return valA.Equals(valB) != true;
		}

		/// <summary>
		/// XORs every field, so records that Equals calls equal always hash alike; a null FontName
		/// throws here.
		/// </summary>
		public override int GetHashCode()
		{
			int nRet =	UnderlineStyle ^
						Strikeout.GetHashCode() ^
						Italic.GetHashCode() ^
						ColorIndex ^
						Escapement ^
						Height ^
						Weight ^
						CharSet ^
						FontName.GetHashCode() ^
						Outline.GetHashCode() ^
						Shadow.GetHashCode();
			return nRet;
		}

		#endregion

		/// <summary>
		/// A ColorIndex other than 0x7fff is looked up in iaColorMappings and offset by 8, so a
		/// mapping value of 2 becomes 10, while 0x7fff passes through unchanged. Boldness travels
		/// in Weight, not in Flags.
		/// </summary>
		public void WriteFontRecord(BinaryWriter binWriter, BiffVersion biffVer, ushort[] iaColorMappings)
		{
			FontBiffRecord typedData;
			typedData = new FontBiffRecord();

			typedData.CharSet = (byte)CharSet;

			if ((ushort)0x7fff != ColorIndex)
			{
				typedData.Color = (ushort)((byte)0x8 + iaColorMappings[(int)ColorIndex]);
			}
			else
			{
				typedData.Color = (ushort)ColorIndex;
			}

			typedData.Height = Height;
			typedData.Family = (byte)0;

			typedData.Flags = (ushort)0;
			// Flag bits are 0x02 italic, 0x08 strikeout, 0x10 outline and 0x20 shadow; underline
			// has its own field.
			if (Italic) typedData.Flags |= (ushort)0x0002;
			if (Strikeout) typedData.Flags |= (ushort)0x0008;
			if (Outline) typedData.Flags |= (ushort)0x0010;
			if (Shadow) typedData.Flags |= (ushort)0x0020;

			// The character count is cast to a byte; WriteRecord writes the name bytes after it.
			typedData.NameLength = (byte)FontName.Length;
			typedData.Escapement = (ColorIndexKind)Escapement;
			typedData.Underline = (DiagonalKind)UnderlineStyle;
			typedData.Name = FontName;
			typedData.Weight = Weight;
			typedData.Reserved = (byte)0;

			typedData.WriteRecord(binWriter, biffVer);
		}
	}

	/// <summary>
	/// Each field is written in the order WriteRecord emits it.
	/// </summary>
	internal struct FontBiffRecord
	{
		#region Members
		public ushort Height;
		public ushort Flags;
		public ushort Color;
		public ushort Weight;
		public ColorIndexKind Escapement;
		public DiagonalKind Underline;
		public byte Family;
		public byte CharSet;
		public byte Reserved;
		public byte NameLength;
		public string Name;
		#endregion

		/// <summary>
		/// Writes type code 49, then the payload size, then the fields. The fixed part is 15 bytes:
		/// four ushorts, Escapement as a ushort, and five single bytes. V7 adds the ASCII name,
		/// while other versions add a 0x01 byte and the UTF-16 name, so "Arial" gives 20 bytes
		/// under V7 and 26 otherwise.
		/// </summary>
		public void WriteRecord(BinaryWriter binWriter, BiffVersion biffVer)
		{
			binWriter.Write(Convert.ToUInt16(49));

			ushort sRecSize = 0;
			if (biffVer == BiffVersion.V7)
			{
				sRecSize = (ushort)(15 + Encoding.ASCII.GetByteCount(Name));
			}else
			{
				sRecSize = (ushort)(16 + Encoding.Unicode.GetByteCount(Name));
			}
			binWriter.Write(sRecSize);

			binWriter.Write(Height);
			binWriter.Write(Flags);
			binWriter.Write(Color);
			binWriter.Write(Weight);
			binWriter.Write((ushort)Escapement);
			binWriter.Write((byte)Underline);
			binWriter.Write(Family);
			binWriter.Write(CharSet);
			binWriter.Write(Reserved);
			binWriter.Write(NameLength);
			if (biffVer == BiffVersion.V7)
			{
				binWriter.Write(System.Text.Encoding.ASCII.GetBytes(Name));
			}
			else
			{
				binWriter.Write((byte)0x01);
				binWriter.Write(System.Text.Encoding.Unicode.GetBytes(Name));
			}
		}
	}
	#endregion

	#region FormatStorage
	/// <summary>
	/// Uses two parallel lists: slot i of m_arFormatList holds a format string and slot i of
	/// m_arFormatIndexes holds its record index. Every method adds or clears both together, so they
	/// stay the same length.
	/// </summary>
	internal class NumberFormatTable
	{
        #region ctor
        /// <summary>
        /// This equals the number of built-ins LoadBuiltInFormats adds; AddFormat subtracts it so
        /// the first custom format gets index 74.
        /// </summary>
        private const int g_nSpecialOffset = 8;

        public NumberFormatTable()
        {
            m_arFormatList = new ArrayList(10);
            m_arFormatIndexes = new ArrayList(10);
        }
        #endregion

        #region Properties
        public int FormatCount
        {
            get
            {
                return m_arFormatList.Count;
            }
        }
        #endregion

        #region Members
        /// <summary>
        /// Clears both lists and loads eight fixed formats whose indices are not in list order (42
        /// comes before 41). Call this before AddFormat so that custom numbering starts at 74.
        /// </summary>
        public void LoadBuiltInFormats()
        {
            m_arFormatList.Clear();
            m_arFormatIndexes.Clear();

            #region Initialization of Predefined numbered Formats

            m_arFormatList.Add("\"$\"#,##0 );\\(\"$\"#,##0\\)");
            m_arFormatIndexes.Add((ushort)5);
            m_arFormatList.Add("\"$\"#,##0 );[Red]\\(\"$\"#,##0\\)");
            m_arFormatIndexes.Add((ushort)6);
            m_arFormatList.Add("\"$\"#,##0.00 );\\(\"$\"#,##0.00\\)");
            m_arFormatIndexes.Add((ushort)7);
            m_arFormatList.Add("\"$\"#,##0.00 );[Red]\\(\"$\"#,##0.00\\)");
            m_arFormatIndexes.Add((ushort)8);
            m_arFormatList.Add("(\"$\"* #,##0 ); (\"$\"* \\(#,##0\\); (\"$\"* \"-\" ); (@ )");
            m_arFormatIndexes.Add((ushort)42);
            m_arFormatList.Add("(* #,##0 ); (* \\(#,##0\\); (* \"-\" ); (@ )");
            m_arFormatIndexes.Add((ushort)41);
            m_arFormatList.Add("(\"$\"* #,##0.00 ); (\"$\"* \\(#,##0.00\\); (\"$\"* \"-\"?? ); (@ )");
            m_arFormatIndexes.Add((ushort)44);
            m_arFormatList.Add("(* #,##0.00 ); (* \\(#,##0.00\\); (* \"-\"?? ); (@ )");
            m_arFormatIndexes.Add((ushort)43);
            #endregion
        }

        /// <summary>
        /// Derives the index from the count after adding. With the eight built-ins loaded, the
        /// first call sees Count 9 and returns 74 + (9 - 8 - 1) = 74, and the next returns 75. No
        /// duplicate check happens here; GetFormatIndex does that.
        /// </summary>
        public int AddFormat(string sNumberFormat)
		{
            m_arFormatList.Add(sNumberFormat);
            ushort n = (ushort)(74 + (m_arFormatList.Count - g_nSpecialOffset - 1));
            m_arFormatIndexes.Add(n);
            
            return n; // we return the format record index
        }

        /// <summary>
        /// Looks up by index, not by string. It returns null when no entry has ifmt, including 0
        /// and 1, which GetFormatIndex hands out without storing.
        /// </summary>
        public string GetFormat(ushort ifmt)
        {
            for (int i = 0; i < m_arFormatIndexes.Count; i++)
            {
                if ((ushort)m_arFormatIndexes[i] == ifmt)
                {
                    return (string)m_arFormatList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the newest entries first, so a string stored twice resolves to its later index.
        /// Only when nothing matches does it map "0" to 1 and null or empty to 0 without storing;
        /// any other unknown string is appended through AddFormat. String.Compare here is
        /// culture-sensitive and case-sensitive.
        /// </summary>
        public ushort GetFormatIndex(string sNumberFormat)
		{
            int nCount = m_arFormatList.Count;
            int i;
            string sFormat = "";

            if (sNumberFormat == null)
            {
                sNumberFormat = "";
            }
            for (i = nCount - 1; i >= 0; --i)
            {
                sFormat = (string)m_arFormatList[i];
                if (System.String.Compare(sNumberFormat, sFormat) == 0)
                {
                    break;
                }
            }
            if (i != -1)
            {
                return (ushort)m_arFormatIndexes[i];
            }
            if (sNumberFormat == "0")
            {
                return 1;
            }
            if (sNumberFormat == "")
            {
                return 0;
            }
            return (ushort)AddFormat(sNumberFormat);
		}

		/// <summary>
		/// Writes one record of type 0x041E per entry, in list order. A V8 payload holds the index,
		/// the character count as a low byte followed by a zero byte, a 0x01 byte, and the UTF-16
		/// text, so its size is 5 plus twice the length ("0.0" gives 11). A V7 payload holds the
		/// index, a one-byte count and the ASCII bytes, so "0.0" gives 6. Any other version throws
		/// VersionNotImplementedException.
		/// </summary>
		public void WriteRecords(BinaryWriter binWriter, BiffVersion biffVer)
		{
			if(biffVer == BiffVersion.V8)
			{
				for( int i = 0; i < m_arFormatList.Count; i++ )
				{
					string psNumberFormat = (string)m_arFormatList[i];
					ushort pnIndex = (ushort)m_arFormatIndexes[i];

					binWriter.Write(Convert.ToUInt16(0x041E));

					ushort sRecSize = (ushort)(System.Text.Encoding.Unicode.GetByteCount(psNumberFormat));
					sRecSize += (ushort)(5);
					binWriter.Write(sRecSize);
					
					binWriter.Write(pnIndex);

					binWriter.Write((byte)psNumberFormat.Length);
					binWriter.Write((byte)0);
					binWriter.Write((byte)0x01);
					
					binWriter.Write(System.Text.Encoding.Unicode.GetBytes(psNumberFormat));
				}
			}
			else if(biffVer == BiffVersion.V7)
			{
				for( int i = 0; i < m_arFormatList.Count; i++ )
				{
					string psNumberFormat = (string)m_arFormatList[i];
					ushort pnIndex = (ushort)m_arFormatIndexes[i];

					binWriter.Write(Convert.ToUInt16(0x041E));

					byte[] bytes = System.Text.Encoding.ASCII.GetBytes(psNumberFormat);
					ushort sRecSize = (ushort)bytes.Length;
					sRecSize += (ushort)(3);
					binWriter.Write(sRecSize);

					binWriter.Write(pnIndex);
					binWriter.Write((byte)psNumberFormat.Length);
					binWriter.Write(bytes);
				}
			}else
				throw new VersionNotImplementedException(Localizer.ResourceStrings.GetStringDef("FORMATRECORDDONOTSUPPORTTHISVERSION", "Format records don't support this version."));
		}
		#endregion
		#region Members
		private ArrayList m_arFormatList;
		private ArrayList m_arFormatIndexes;
		#endregion
	}

	#endregion
}

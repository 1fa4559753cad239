/*
 * Builds an RTF document as text in one StringBuilder: callers write the header and font table
 * first, then paragraphs, text, tabs, colors, pictures and shapes, and finally insert the
 * collected color table and extra cell fonts back into the header. The helper remembers which
 * formatting (bold, italic, underline, strikeout and the current font charset) it has already
 * emitted, so it writes only the switches that change. A pending-space flag decides whether a
 * space must end the last control word before text follows. Fonts passed to WriteHeader are cloned
 * and owned by the helper, which disposes them on Reset or Dispose. RTF_HEADER marks the offset
 * just after the font table, where the late tables are inserted.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace DataDynamics.ActiveReports.Export.Rtf
{
	internal class RtfHelper : IDisposable
	{
	    #region Fields
		/// <summary>
		/// Initial capacity of the output builder, so small documents avoid early reallocations.
		/// </summary>
		const int DEFAULT_RTF_CAPACITY = 4096;
		const string lineBreak = "\r\n";
		internal const float PointsPerInch = 72.0f;
		
		/// <summary>
		/// The whole RTF output; Reset replaces it, and GetBuffer hands out this live instance.
		/// </summary>
		StringBuilder _stringBuilder;
			
		int _currentFontIndex;
		Color _currentForeColor;
		Color _currentBackColor;
		int _currentGdiCharSet;
		
		/// <summary>
		/// Code page of the system default encoding, written as \ansicpg and used to encode font
		/// names and pick the \fcharset value.
		/// </summary>
		int codePageNumber;
		/// <summary>
		/// Clones of the header fonts, indexed by the caller's font index; SetFont and
		/// WriteDefaultFont read from it.
		/// </summary>
		private ArrayList _fonts;
		private ArrayList _metafileList;

		bool isDisposed = false;
		
		/// <summary>
		/// True when the last thing written was a control word that text must not run into;
		/// FlushSpace then emits one space first.
		/// </summary>
		bool _notCollapseWhitespace;
		
		/// <summary>
		/// Offset in _stringBuilder right after the font table's closing brace, or -1 before
		/// WriteHeader; the insert methods use and move it.
		/// </summary>
		int RTF_HEADER;
		
		// collections that record the color information
		ArrayList _colorList;

		// color table entries
		ArrayList _colorTable;

		// bold state
		bool _bold;

		// italic state
		bool _italic;

		// underline state
		bool _underline;

		// strikethrough state
		bool _strikeout;

		// the page margins
		public Margins PageMargins;

	    /// <summary>
	    /// Creates the list on first read so callers never see null.
	    /// </summary>
	    internal ArrayList Fonts
	    {
	        get
	        {
	            if (_fonts == null)
	                _fonts = new ArrayList();

	            return _fonts;
	        }
	        set { _fonts = value; }
	    }

		/// <summary>
		/// Running total of characters inserted into the header by InsertCellFont and
		/// InsertColorTable.
		/// </summary>
		internal int insertedLength = 0;
	    /// <summary>
	    /// Font-table keys from BuildFontEntry; a key's position is its RTF font number, so fonts
	    /// differing only in size or style share one entry.
	    /// </summary>
	    internal StringCollection fontKeys = new StringCollection();
		/// <summary>
		/// Maps an index in _fonts to the RTF font number written as \f by SetFont.
		/// </summary>
		internal Hashtable fontNumbers = new Hashtable();
		/// <summary>
		/// Font-table entries collected by AddCellFont; InsertCellFont splices them into the font
		/// table, and it stays null when none were added.
		/// </summary>
		internal StringBuilder cellFontBuffer = null;

	    #endregion

		#region Constructors
		/// <summary>
		/// Reset must run before anything else because it creates the builder, the color lists and
		/// the font and metafile lists that WriteHeader fills.
		/// </summary>
		public RtfHelper()
		{
			Reset();
			Encoding ecoding = Encoding.Default;
			codePageNumber = ecoding.CodePage;
		}

		/// <summary>
		/// Clearing these makes the next SetFont write an on-switch for each style its font has and
		/// nothing for styles it lacks.
		/// </summary>
		internal void ResetState()
		{
			_bold = false;
			_underline = false;
			_italic = false;
			_strikeout = false;
		}

		~RtfHelper()
		{
			Dispose(false);
		}
		#endregion Constructors
		
		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize( this );
		}

		protected virtual void Dispose(bool disposing)
		{
			// Fonts are disposed only on an explicit Dispose; from the finalizer they are left
			// alone because they may already be finalized.
			if( !isDisposed )
			{
				if( disposing )
				{
					CleanupFonts();
				}
			}
			// Set even on a repeat call, so any later CheckDisposed throws
			// ObjectDisposedException.
			isDisposed = true;
		}

		#endregion

		#region Dispose methods
		private void CheckDisposed()
		{
			if (isDisposed)
			{
				throw new ObjectDisposedException(typeof(RtfHelper).FullName);
			}
		}
		
		/// <summary>
		/// Disposes the cloned fonts and empties the font and metafile lists, creating them if they
		/// are missing; any exception here is swallowed so cleanup never stops Reset or Dispose.
		/// </summary>
		private void CleanupFonts()
		{
			try
			{
				if( _fonts != null )
				{
					try
					{
						foreach( Font font in _fonts )
						{
							font.Dispose();
						}
						_fonts.Clear();
					}
					catch( Exception )
					{
					}
				}
				else
				{
					_fonts = new ArrayList();
				}

				if( _metafileList == null )
				{
					_metafileList = new ArrayList();
				}
				else
				{
					_metafileList.Clear();
				}
			}
			catch( Exception )
			{
			}
		}
		#endregion

		#region Reset methods
		/// <summary>
		/// Throws ObjectDisposedException after Dispose; otherwise starts a new document with an
		/// empty buffer, empty color and font tables and default margins.
		/// </summary>
		public void Reset()
		{
			CheckDisposed();
			
			// Set variables to their default values.
			_stringBuilder = new StringBuilder( DEFAULT_RTF_CAPACITY );

			_currentBackColor = Color.White;
			_currentGdiCharSet = 0;
			_currentFontIndex = -1;
			_currentForeColor = Color.Black;
			isDisposed = false;
			
			_notCollapseWhitespace = false;
			
			// -1 means no header has been written, so the insert methods have no valid position
			// yet.
			RTF_HEADER = -1;

			_colorList = new ArrayList();
			_colorTable = new ArrayList();

			fontKeys.Clear();
			fontNumbers.Clear();
			cellFontBuffer = null;
			insertedLength = 0;

			_bold = false;
			_underline = false;
			_italic = false;
			_strikeout = false;

			// The arguments are top, left, right, bottom in twips: 1440 twips (one inch) top and
			// bottom, 1800 twips left and right.
			PageMargins = new Margins(1440, 1800, 1800, 1440);
			
			// Runs last so the fonts cloned for the previous document are disposed and the lists
			// are ready for WriteHeader.
			CleanupFonts();
		}
		#endregion Reset methods
		
		#region Support methods
        /// <summary>
        /// Called before text so that, for example, "\b" followed by "Hi" becomes "\b Hi" and not
        /// the control word "\bHi".
        /// </summary>
        public void FlushSpace()
        {
            CheckDisposed();
            if (_notCollapseWhitespace)
            {
                _stringBuilder.Append(' ');
                _notCollapseWhitespace = false;
            }
        }

		public void ClearPendingSpace()
		{
			_notCollapseWhitespace = false;
		}

		public void MarkPendingSpace()
		{
			_notCollapseWhitespace = true;
		}

		/// <summary>
		/// The value is the tab position in twips; the center-alignment word \tqc must come before
		/// its \tx position.
		/// </summary>
		public void WriteCenterTab(int val)
		{
			CheckDisposed();
			_stringBuilder.Append(@"\tqc\tx");
			_stringBuilder.Append(val);
			_notCollapseWhitespace = true;
		}

		/// <summary>
		/// Use this method to add the next tab size if the next tab direction is right.
		/// </summary>
		/// <param name="val"></param>
		public void WriteRightTab(int val)
		{
			// \tqr makes the following \tx stop right-aligned.
			CheckDisposed();
			_stringBuilder.Append(@"\tqr\tx");
			_stringBuilder.Append(val);
			_notCollapseWhitespace = true;
		}

		public void WriteTabStop(int val)
		{
			CheckDisposed();
			_stringBuilder.Append(@"\tx");
			_stringBuilder.Append(val);
			_notCollapseWhitespace = true;
		}

		/// <summary>
		/// \pard resets paragraph formatting; forgetting the current font index records that no
		/// font has been set in this paragraph.
		/// </summary>
		public void StartParagraph()
		{
			CheckDisposed();
			WriteParagraphReset();
			_currentFontIndex = -1;
		}
		
		/// <summary>
		/// Adds @"\par" to the RTF and a line break so the file is readable.
		/// </summary>
		public void WriteParagraphBreak()
		{
			// The CRLF only makes the RTF text readable; RTF readers ignore it.
			CheckDisposed();
			_stringBuilder.Append(@"\par");
			_stringBuilder.Append(lineBreak);
		}
		
		/// <summary> 
		/// Inserts the pending cell fonts and the color table into the header.
		/// </summary>
		public void FlushPendingTables()
		{
			// Cell fonts go first because InsertCellFont moves RTF_HEADER forward past the text it
			// inserts, and the color table is then placed after the whole font table.
			InsertCellFont();
			InsertColorTable();
		}

		public void InsertCellFont()
		{
			// Without collected cell fonts nothing is inserted and RTF_HEADER stays put.
			if( cellFontBuffer == null )
				return;
			int cellBufferLength = cellFontBuffer.Length;
			// RTF_HEADER - 1 is the position of the font table's closing brace, so the entries
			// land inside the table; WriteHeader must have run, otherwise the offset is negative
			// and Insert throws.
			_stringBuilder.Insert(RTF_HEADER-1, cellFontBuffer.ToString());
			// Shifting the marker keeps it just after the font table's closing brace for
			// InsertColorTable.
			RTF_HEADER += cellBufferLength;
			insertedLength += cellBufferLength;
		}

		/// <summary>
		/// Writes the colors collected by GetColorIndex as one \colortbl group right after the font
		/// table; with no colors nothing is inserted.
		/// </summary>
		public void InsertColorTable()
		{
			CheckDisposed();
			int colorTableCount = _colorTable.Count;

			if (colorTableCount == 0) return;


			StringBuilder colorTableBuilder = new StringBuilder();
			// The bare ';' right after \colortbl is an empty first entry, so the first collected
			// color is table entry 1, which is why WriteForeColor adds 1.
			colorTableBuilder.Append(@"{\colortbl;");
			for (int i=0; i < colorTableCount; i++)
			{
				Color rgb = (Color) _colorTable[i];


				colorTableBuilder.Append(@"\red");
				colorTableBuilder.Append(rgb.R);
				colorTableBuilder.Append(@"\green");
				colorTableBuilder.Append(rgb.G);
				colorTableBuilder.Append(@"\blue");
				colorTableBuilder.Append(rgb.B);
				colorTableBuilder.Append(';');
			}
			colorTableBuilder.Append('}');

			// Inserted directly at RTF_HEADER, after the font table; RTF_HEADER itself is not
			// moved.
			_stringBuilder.Insert(RTF_HEADER, colorTableBuilder.ToString());
			insertedLength += colorTableBuilder.ToString().Length;
		}

		/// <summary>
		/// Closes the current group.
		/// </summary>
		public void CloseGroup()
		{
			CheckDisposed();
			_stringBuilder.Append('}');
		}

		/// <summary>
		/// \page forces a page break; the pending space separates it from following text.
		/// </summary>
		public void WritePageBreak()
		{
			_stringBuilder.Append(@"\page");
			_notCollapseWhitespace = true;
		}

		/// <summary> 
		/// Start a RTF document and set the header.
		/// </summary>
		public void WriteHeader( IList fontTable, int pageWidth, int pageHeight, bool isLandscape )
		{
			// Opens the document group and writes, in order, \rtf1\ansi, the code page, default
			// font 0, the current culture's LCID as default language, the paper size in twips, an
			// optional \landscape, and the font table; the group stays open for the body.
			CheckDisposed();
            _stringBuilder.Append("{");

			// start the RTF file
			_stringBuilder.Append(@"\rtf1\ansi");
			
			// code page
			_stringBuilder.Append( @"\ansicpg" );
			_stringBuilder.Append( codePageNumber );
			
			// default font
			_stringBuilder.Append(@"\deff0");

			// set the default language
			int lcid = System.Globalization.CultureInfo.CurrentCulture.LCID;
			_stringBuilder.Append(@"\deflang").Append(lcid);

			// set page size
			_stringBuilder.Append(@"\paperw").Append(pageWidth);
			_stringBuilder.Append(@"\paperh").Append(pageHeight);

			if(isLandscape)
			{
				_stringBuilder.Append(@"\landscape");
			}

			// write the fonttable
            _stringBuilder.Append(@"{\fonttbl ");
			// Every list item must be a Font or an ArgumentException is thrown; each one is cloned
			// into _fonts, so the caller keeps ownership of its own fonts.
			int fontCount = fontTable.Count;
			Font f = null;
			for( int i=0;i<fontCount;i++ )
			{
				f = fontTable[i] as Font;
				if( f == null )
					throw new ArgumentException( "fontTable must contain only System.Drawing.Font objects.", "fontTable" );

				// determine the font family for this font
				string fontString = BuildFontEntry(f);

				int idx = -1;
				// Fonts are merged by key: for [Arial 10pt, Arial 12pt, Times New Roman], the two
				// Arial fonts build the same key, so fontNumbers becomes {0→0, 1→0, 2→1} and only
				// two \f entries are written.
				if (!fontKeys.Contains(fontString))
				{
					fontKeys.Add(fontString );
                    // The _fonts index returned here is the font index callers later pass to
                    // SetFont.
                    idx = _fonts.Add(f.Clone());
					fontNumbers[idx] = fontKeys.Count-1;
					// One metafile slot is added per distinct font key.
					_metafileList.Add(null);

                    WriteFontEntry(fontKeys.Count - 1, f);
				}
				else
				{
					idx = _fonts.Add(f.Clone());
					
					// A duplicate reuses the RTF number of the first font with the same key.
					fontNumbers[idx] = fontKeys.IndexOf(fontString);
				}
			}
			_stringBuilder.Append("}");
			
			// Recorded after the closing brace, so later tables can be inserted right after the
			// font table.
			RTF_HEADER = this._stringBuilder.Length;
		}

		/// <summary>
		/// Writes one font-table entry: \fN, the family word, \fcharset derived from the code page,
		/// the encoded font name and ';'.
		/// </summary>
		public void WriteFontEntry(int fontNumber, Font font)
		{
			this._stringBuilder.Append(@"{\f").Append( fontNumber );
            this._stringBuilder.Append(GetRtfFontFamilyName(font));

            int codePage = this.codePageNumber;

			// The GDI charset comes from the document code page, not from the font's own
			// GdiCharSet.
			this._stringBuilder.Append( @"\fcharset" ).Append((int)WinToGdiCharSet( codePage )).Append(' ');
			
			Encoding encoding = Encoding.GetEncoding( codePage );
			string fontName = font.Name;
			int length = fontName.Length;
			for (int i=0; i < length; i++)
			{
				char c = fontName[i];
				// Under code page 1252 or 0, characters up to 0x80 are copied as they are;
				// otherwise each character is encoded in the code page and written as one or two
				// \'hh hex escapes.
				if (c <= 0x80) 
				{
					if( codePage == 1252 || codePage == 0 )
					{
						this._stringBuilder.Append( c );
						continue;
					}
				} 
				char[] chars = new char[] { c };
				byte[] bToUnicode = null;
				bToUnicode = encoding.GetBytes( chars );
				if (bToUnicode.Length == 1) 
				{
					this._stringBuilder.AppendFormat( "\\'{0:X2}", bToUnicode[0] );
				}
				else 
				{
					this._stringBuilder.AppendFormat( "\\'{0:X2}\\'{1:X2}", bToUnicode[0], bToUnicode[1] );
				}
			}
			this._stringBuilder.Append(';');
            this._stringBuilder.Append("}");
		}

        /// <summary>
        /// Builds the same text as WriteFontEntry without the \fN prefix and closing "};", so the
        /// string identifies a font entry independent of its number.
        /// </summary>
        public string BuildFontEntry(Font font)
        {
            StringBuilder sb = new StringBuilder();

            string fontFamilyName = GetRtfFontFamilyName(font);
            sb.Append(fontFamilyName);

            int codePage = this.codePageNumber;

            sb.Append(@"\fcharset").Append((int)WinToGdiCharSet(codePage)).Append(' ');

            Encoding encoding = Encoding.GetEncoding(codePage);
            string fontName = font.Name;
            int length = fontName.Length;
            for (int i = 0; i < length; i++)
            {
                char c = fontName[i];
                if (c <= 0x80)
                {
                    if (codePage == 1252 || codePage == 0)
                    {
                        sb.Append(c);
                        continue;
                    }
                }
                char[] chars = new char[] { c };
                byte[] bToUnicode = null;
                bToUnicode = encoding.GetBytes(chars);
                if (bToUnicode.Length == 1)
                {
                    sb.AppendFormat("\\'{0:X2}", bToUnicode[0]);
                }
                else
                {
                    sb.AppendFormat("\\'{0:X2}\\'{1:X2}", bToUnicode[0], bToUnicode[1]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Does nothing when buildCellFont is false; otherwise appends a complete font-table entry
        /// to cellFontBuffer, created on first use, for InsertCellFont to place later.
        /// </summary>
        public void AddCellFont(int fontNumber, Font font, bool buildCellFont)
        {
            if (!buildCellFont) return;

            if (cellFontBuffer == null)
            {
                cellFontBuffer = new StringBuilder();
            }

            cellFontBuffer.Append(@"{\f").Append(fontNumber);
            cellFontBuffer.Append(GetRtfFontFamilyName(font));

            int codePage = this.codePageNumber;

            cellFontBuffer.Append(@"\fcharset").Append((int)WinToGdiCharSet(codePage)).Append(' ');

            Encoding encoding = Encoding.GetEncoding(codePage);
            string fontName = font.Name;
            int length = fontName.Length;
            for (int i = 0; i < length; i++)
            {
                char c = fontName[i];
                if (c <= 0x80)
                {
                    if (codePage == 1252 || codePage == 0)
                    {
                        cellFontBuffer.Append(c);
                        continue;
                    }
                }
                char[] chars = new char[] { c };
                byte[] bToUnicode = null;
                bToUnicode = encoding.GetBytes(chars);
                if (bToUnicode.Length == 1)
                {
                    cellFontBuffer.AppendFormat("\\'{0:X2}", bToUnicode[0]);
                }
                else
                {
                    cellFontBuffer.AppendFormat("\\'{0:X2}\\'{1:X2}", bToUnicode[0], bToUnicode[1]);
                }
            }
            cellFontBuffer.Append(";}");
        }

        /// <summary>
        /// Picks the RTF font family word by substring match on the family name, checked in this
        /// order; for example "Arial Narrow" gives \fswiss and an unmatched name gives \fnil.
        /// </summary>
        private static string GetRtfFontFamilyName(Font font)
        {
            string str = font.FontFamily.Name;
            if (str.IndexOf("Arial") != -1) return @"\fswiss";
            if (str.IndexOf("Roman") != -1) return @"\froman";
            if (str.IndexOf("Courier") != -1) return @"\fmodern";
            if (str.IndexOf("Symbol") != -1) return @"\ftech";
            return @"\fnil";
        }

		/// <summary>
		/// Returns the index of <code>color</code> in the color table,
		/// adding the color if it is not there yet.
		/// </summary>
		public int GetColorIndex(Color color)
		{
			// A linear search over the colors seen so far; a color not found is appended to both
			// lists and its new zero-based index (the old count) is returned.
			CheckDisposed();
			int count = _colorList.Count;

			// first see if we have the color already
			for ( int i=0; i < count ; i++ )
			{
				Color t = (Color) _colorList[i];
				if (t == color)
					return i;
			}
		
			// color not in table, add it
			_colorList.Add( color );
		    _colorTable.Add( color );

			// For example, with two colors stored, a new third color returns 2.
			return count;
		}
		#endregion Support methods
		
		#region State manipulation
		
		/// <summary>
		/// Insert @"\ulnone" into the RTF if underlining is on, then turn it off.
		/// </summary>
		public void EndUnderline(out bool wasUnderlined)
		{
			// Reports the previous underline state so the caller can restore it later with
			// SetUnderline.
			wasUnderlined = _underline;
			if (_underline)
			{
				this._stringBuilder.Append(@"\ulnone");
				_underline = false;
			}
		}
		
		/// <summary>
		/// Add @"\ul" to RTF if we need underlining.
		/// </summary>
		public void SetUnderline(bool dw)
		{
			// Writes nothing when the requested state already matches the tracked one.
			if (dw != _underline)
			{
				this._stringBuilder.Append(dw ? @"\ul" : @"\ulnone");
				_underline = dw;
				MarkPendingSpace();
			}
		}

		#region HeaderFooter setting
		
		/// <summary>
		/// Set a margin and a paragraph setting.
		/// </summary>
		public void WritePageSetup()
		{
			// Writes the margins in twips as \margl, \margr, \margt and \margb, then resets
			// paragraph, underline and font, and clears the tracked styles to match.
			CheckDisposed();
			this._stringBuilder.Append(@"\margl").Append(PageMargins.Left);
			this._stringBuilder.Append(@"\margr").Append(PageMargins.Right);
			// PageMargins.Bottom itself is lowered, so with the default 1440 the first call writes
			// \margb1340 and a second call writes 1240.
			if (PageMargins.Bottom > 100)
			{
			  PageMargins.Bottom = PageMargins.Bottom - 100;
			}
			this._stringBuilder.Append(@"\margt").Append(PageMargins.Top);
			this._stringBuilder.Append(@"\margb").Append(PageMargins.Bottom);
			
			// The paragraph reset, underline off and default font follow the margins so body text
			// starts from known formatting.
			WriteParagraphReset();
			WriteUnderlineOff();
			WriteDefaultFont();
			
		    _bold = false;
		    _underline = false;
		    _italic = false;
		    _strikeout = false;
		}
		
		/// <summary>
		/// Set the default font index in font table.
		/// </summary>
		private void WriteDefaultFont()
		{
		    // Selects RTF font 0 and, when header fonts exist, its size in half-points; the cast
		    // applies before doubling, so 10.5pt becomes \fs20.
		    CheckDisposed();
		    this._stringBuilder.Append("\\f0");
		    if (_fonts.Count > 0)
		    {
		        Font f = (Font) _fonts[0];
		        float fontsize = f.SizeInPoints;
		        this._stringBuilder.Append(@"\fs").Append((int) fontsize*2);
		        _notCollapseWhitespace = true;
		    }
		}

		/// <summary>
		/// Clears paragraph settings.
		/// </summary>
		public void WriteParagraphReset()
		{
			// \pard resets paragraph properties to their defaults.
			CheckDisposed();
			this._stringBuilder.Append(@"\pard");
			_notCollapseWhitespace = true;
		}

		public void WriteUnderlineOff()
		{
			CheckDisposed();
			this._stringBuilder.Append(@"\ulnone");
		}
		
		/// <summary>
		/// \sb is space before the paragraph in twips.
		/// </summary>
		public void WriteSpaceBefore(int twipsSpace)
		{
			MarkPendingSpace();
			this._stringBuilder.Append(@"\sb").Append(twipsSpace);
		}
		
		public void WriteLeftIndent(int leftIndent)
		{
			this._stringBuilder.Append(@"\li").Append(leftIndent);
			MarkPendingSpace();
		}
		
		/// <summary>
		/// A negative \sl value asks for exactly this line height in twips rather than a minimum.
		/// </summary>
		public void WriteLineSpacing(int twipsHeight)
		{
			this._stringBuilder.Append(@"\sl-").Append(twipsHeight);
			MarkPendingSpace();
		}

		/// <summary>
		/// Backslashes in the link are doubled because the link sits inside a quoted field
		/// instruction. Three groups stay open (the field, \fldrslt and its inner group), so after
		/// the link text the caller must close them, for example with three CloseGroup calls.
		/// </summary>
		public void WriteHyperlinkStart(string hyperlink)
		{
			hyperlink = hyperlink.Replace(@"\", @"\\");
			this._stringBuilder.Append( @"{\field{\*\fldinst { HYPERLINK """ );
			this._stringBuilder.Append( hyperlink );
			this._stringBuilder.Append( @""" }}{\fldrslt {" );
			_notCollapseWhitespace = false;
		}

		#endregion HeaderFooter setting
		#endregion state manipulation
		

		#region data holder methods
		/// <summary> 
		/// Inserts the data (Metafile or image).
		/// </summary>
		protected void WriteHexData(byte[] data)
		{
			// Throws for null or empty data; otherwise writes the bytes as two-digit uppercase
			// hex, 64 bytes per CRLF-terminated line, then '}' to close the \pict group.
			CheckDisposed();
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			if (data.Length <= 0)
			{
				throw new System.ArgumentException(LocalizedStrings.GetString("ArgumentCannotBeEmpty"), "data");
			}

			StringBuilder _sb = new StringBuilder( 257 );
			int length = data.Length;
			int j = 0;
			// For example, 130 bytes give lines of 64, 64 and 2 bytes; j walks the data in step
			// with i + b.
			for (int i = 0; i < length; i += 64)
			{
				for (int b=0; b < 64 && (i+b) < length; b++)
				{
					_sb.AppendFormat("{0:X2}", data[j]);
					j++;
				}
				this._stringBuilder.Append( _sb.ToString() );
				_sb.Length = 0;

				this._stringBuilder.Append( "\r\n" );
			}
			this._stringBuilder.Append('}');
		}
		
		/// <summary>
		/// Adds "{\pict" with the picture sizes to rtf and starts the inner data block
		/// </summary>
		protected void WriteMetafileHeader( int w, int h, int picwgoal, int pichgoal, int dpi )
		{
			// Opens a \pict group with \emfblip, the native size (\picw, \pich) and the displayed
			// size (\picwgoal, \pichgoal); WriteHexData must follow to supply the data and close
			// the group.
			CheckDisposed();
			this._stringBuilder.Append("{\\pict\\emfblip\r\n");

			this._stringBuilder.Append(@"\picw").Append(w);
			this._stringBuilder.Append(@"\pich").Append(h);
			this._stringBuilder.Append(@"\picwgoal").Append(picwgoal);
			this._stringBuilder.Append(@"\pichgoal").Append(pichgoal);

			this._stringBuilder.Append("\r\n");
		}

		/// <summary> 
		/// Inserts a picture with a goal size into RTF document.
		/// </summary>
		public void WriteImage(System.Drawing.Image img, Size goalSizeInTwips)
		{
			// Converts the image to an EMF+ dual metafile through a screen Graphics, then writes
			// it as a picture with the given display size in twips.
			if (img == null)
			{
				throw new ArgumentNullException("img");
			}
			float dpi;
			// A Graphics for the desktop window provides the screen DPI and the reference device
			// for the metafile; it is disposed in the finally block.
			Graphics g = Graphics.FromHwnd(IntPtr.Zero);
			dpi = g.DpiX;

			byte[] data = null;
			try
			{
                MemoryStream mfStream = DataDynamics.SpreadBuilder.Imaging.MetafileConverter.CreateMetafileStream(img, EmfType.EmfPlusDual, g);
				mfStream.Flush();
				data = mfStream.ToArray();
				mfStream.Close();
			}
			finally
			{
				if( g != null )
				{
					g.Dispose();
				}
			}
			if (data == null)
			{
				throw new ApplicationException("Error saving image to metafile.");
			}
			else
			{
				// in twips
				int w = (int)((((float)img.Width) / img.HorizontalResolution) * (PointsPerInch * 20));
				// Native size in twips is pixels divided by the image resolution, times 1440; for
				// example 300 pixels at 96 dpi gives 300 / 96 * 1440 = 4500.
				int h = (int)((((float)img.Height) / img.VerticalResolution) * (PointsPerInch * 20));
				this.WriteMetafileHeader(w, h, goalSizeInTwips.Width, goalSizeInTwips.Height, (int)dpi);
				WriteHexData(data);
			}
		}
		#endregion data holder methods
		
		#region StringBuilder methods
		public override string ToString()
		{
			return _stringBuilder.ToString();
		}

		/// <summary>
		/// Returns the live builder, not a copy, so anything appended to it becomes part of the
		/// document.
		/// </summary>
		public StringBuilder GetBuffer()
		{
			return _stringBuilder;
		}

		#endregion StringBuilder methods

        #region Rtf write
		/// <summary>
		/// Writes text, escaping RTF control characters and writing
		/// other characters as Unicode.
		/// </summary>
		public void WriteText(string text)
		{
			// Before any text, a pending control word is first ended with a space.
			FlushSpace();

			int len = text.Length;
			// The charset comes from the last SetFont; before any SetFont it is 0, which maps to
			// 1252.
			int curCharset = EffectiveRTFCharSet(_currentGdiCharSet);
			for (int i = 0; i < len; i++)
			{
				char c = text[i];
				ushort n = (ushort) c;
				// Under code page 1252, characters up to 0x80 go out as they are, with a backslash
				// before '\', '{' and '}' because those have meaning in RTF.
				if (c <= 0x80)
				{
					if( curCharset == 1252 || curCharset == 0)
					{
						switch (c) 
						{
							case '\\':
							case '{':
							case '}':
								_stringBuilder.Append('\\');
                                _notCollapseWhitespace = false;
								break;
						}
						this._stringBuilder.Append(c);
						continue;
					}
				}
				char[] charr = new char[] { c };
				byte[] bToUnicode = null;
				bToUnicode = System.Text.Encoding.Unicode.GetBytes(charr);
				if (bToUnicode.Length == 1) 
				{
					this._stringBuilder.AppendFormat("\\uc1\\u{0}\\'{1:X2}", n, bToUnicode[0]);
				}
				else 
				{
					this._stringBuilder.AppendFormat("\\uc2\\u{0}\\'{1:X2}\\'{2:X2}", n, bToUnicode[0], bToUnicode[1]);
				}
			}
		} 

		/// <summary>
		/// Looks up or adds the color and selects it with \cf; the index is shifted by one because
		/// color table entry 0 is the empty default.
		/// </summary>
		public void WriteForeColor(Color foreColor)
		{
			int colorIdx = GetColorIndex(foreColor);
			this._stringBuilder.Append( @"\cf" ).Append( colorIdx+1);
			_notCollapseWhitespace = true;
		}

		/// <summary>
		/// Use this method when you want to set the font and font size to the RTF.
		/// </summary>
		/// <param name="fontIndex"></param>
		public void SetFont(int fontIndex)
		{
			// fontIndex is an index into _fonts, that is a position in the WriteHeader font list,
			// and anything outside it throws ArgumentOutOfRangeException.
			if (fontIndex > _fonts.Count - 1 || fontIndex < 0)
			{
				fontIndex = 0;
				throw new ArgumentOutOfRangeException("fontIndex", fontIndex, "Index out of range.");
			}

			MarkPendingSpace();

			_currentFontIndex = fontIndex;
			// The _fonts index is mapped to the RTF font number, which can be shared by fonts that
			// differ only in size or style.
			int rtfFontIndex = (int)this.fontNumbers[fontIndex];

			this._stringBuilder.Append(@"\f").Append(rtfFontIndex);
			Font f = (Font)_fonts[fontIndex];
			_currentGdiCharSet = (int) f.GdiCharSet;

			// Size in half-points, cast before doubling: 11.5pt gives \fs22.
			this._stringBuilder.Append(@"\fs").Append((int)f.SizeInPoints*2);
			// Each style is written only when it differs from the tracked state, and the tracked
			// state is then updated to the font's.
			if (f.Italic != _italic)
			{
				if (f.Italic)
				{
					this._stringBuilder.Append(@"\i");
				}
				else
				{
					this._stringBuilder.Append(@"\i0");
				}
				_italic = f.Italic;
			}
			if (f.Bold != _bold)
			{
				if (f.Bold)
				{
					this._stringBuilder.Append(@"\b");
				}
				else
				{
					this._stringBuilder.Append(@"\b0");
				}
				_bold = f.Bold;
			}
			if (f.Underline != _underline)
			{
				if (f.Underline)
				{
					this._stringBuilder.Append(@"\ul");
				}
				else
				{
					this._stringBuilder.Append(@"\ulnone");
				}
				_underline = f.Underline;
			}
			if (f.Strikeout != _strikeout)
			{
				if (f.Strikeout)
				{
					this._stringBuilder.Append(@"\strike");
				}
				else
				{
					this._stringBuilder.Append(@"\strike0");
				}
				_strikeout = f.Strikeout;
			}

			// The trailing space ends the last control word; RTF readers drop it. No other space
			// is pending then.
			this._stringBuilder.Append(" ");
			ClearPendingSpace();
		}

		/// <summary> 
		/// Writes out the RTF code that is raw ascii text.
		/// </summary>
		public void WriteRaw(string rawAsciiText)
		{
			// Appended without escaping or touching the pending-space flag, so the caller must
			// supply valid RTF and any separating space.
			this._stringBuilder.Append(rawAsciiText);
		}

		/// <summary> 
		/// Writes out the RTF code that is a raw ascii char.
		/// </summary>
		public void WriteRawChar(char rawAsciiChar)
		{
			this._stringBuilder.Append(rawAsciiChar);
		}
		#endregion Rtf write

		#region convert methods

        /// <summary>
        /// Maps a GDI charset number to the code page WriteText tests, for example 204 to 1251 and
        /// both 0 and 1 to 1252; unknown charsets give 0.
        /// </summary>
        private int EffectiveRTFCharSet(int charset)
        {
            switch (charset)
            {
                case 255:
                    return 1;
                case 186:
                    return 1257;
                case 238:
                    return 1250;
                case 204:
                    return 1251;
                case 222:
                    return 874;
                case 0:
                case 1:
                    return 1252;
                case 2:
                    return 42;
                case 77:
                    return 2;
                case 128:
                    return 932;
                case 129:
                    return 949;
                case 134:
                    return 936;
                case 136:
                    return 950;
                case 161:
                    return 1253;
                case 162:
                    return 1254;
                case 177:
                    return 1255;
                case 178:
                    return 1256;
                default:
                    return 0; // Use default CP
            }
        }

        /// <summary>
        /// Maps a Windows code page to the GDI charset written as \fcharset, for example 1251 to
        /// Russian (204); unknown code pages fall back to Ansi (0).
        /// </summary>
        private FontCharset WinToGdiCharSet(int codePage)
        {
            switch( codePage )
            {
                case 1: return FontCharset.Oem;
                case 2: return FontCharset.Mac;
                case 42: return FontCharset.Symbol;
                case 874: return FontCharset.Thai;
                case 932: return FontCharset.ShiftJis;
                case 936: return FontCharset.Gb2312;
                case 949: return FontCharset.Hangul;
                case 950: return FontCharset.ChineseBig5;
                case 1252: return FontCharset.Ansi;
                case 1255: return FontCharset.Hebrew;
                case 1256: return FontCharset.Arabic;
                case 1253: return FontCharset.Greek;
                case 1254: return FontCharset.Turkish;
                case 1257: return FontCharset.Baltic;
                case 1250: return FontCharset.EastEurope;
                case 1251: return FontCharset.Russian;
                default: 
                    return FontCharset.Ansi;
            }
        }
		#endregion convert methods

		/// <summary>
		/// \intbl marks the current paragraph as part of a table.
		/// </summary>
		internal void WriteInTable()
		{
			CheckDisposed();
			this._stringBuilder.Append(@"\intbl");
			_notCollapseWhitespace = true;
		}

		/// <summary>
		/// Builds one shape property group, {\sp{\sn name}{\sv value}}; for example ("fFilled", 1)
		/// gives {\sp{\sn fFilled}{\sv 1}}.
		/// </summary>
		internal string BuildShapeProperty(string snValue, int svValue)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append( "{" );
			sb.Append(@"\sp{\sn ");
			sb.Append( snValue );
			sb.Append( @"}{" );
			sb.AppendFormat( @"\sv {0}", svValue );
			sb.Append(@"}}");

			return sb.ToString();
		}

		/// <summary>
		/// Builds the shape position from s (\shpleft…\shpbottom) and the shape properties from sp,
		/// whose fields carry shape values: Left is the shape type and also chooses the case, then
		/// Top, Right, Bottom and the other fields give flips, fill and line settings.
		/// </summary>
		internal string BuildShapeProperties( RtfCellPadding s, RtfCellLayout sp )
		{
			StringBuilder sb = new StringBuilder();

			// A shape type not listed below yields an empty string.
			switch( sp.Left )
			{
				case 202:
					sb.AppendFormat( "\\shpleft{0}\\shptop{1}\\shpright{2}\\shpbottom{3}", s.Left, s.Top, s.Right, s.Bottom );
					sb.AppendFormat( "\\shpfhdr{0}\\shpbxcolumn\\shpbypara\\shpwr{1}\\shpwrk{2}\\shpfblwtxt{3}\\shpz{4}", 0, 3, 0, 0, 0 );
					sb.Append( this.BuildShapeProperty( "shapeType", sp.Left ) );
					sb.Append( this.BuildShapeProperty( "fFlipH", sp.Top ) );
					sb.Append( this.BuildShapeProperty( "fFlipV", sp.Right ) );
					sb.Append( this.BuildShapeProperty( "fillColor", sp.Bottom ) );
					sb.Append( this.BuildShapeProperty( "fFilled", sp.Width ) );
					sb.Append( this.BuildShapeProperty( "dxTextLeft", 0 ) );
					sb.Append( this.BuildShapeProperty( "dyTextTop", 0 ) );
					sb.Append( this.BuildShapeProperty( "dxTextRight", 0 ) );
					sb.Append( this.BuildShapeProperty( "dyTextBottom", 0 ) );
					// -1 in a layout field means the property is left out.
					if( sp.PaddingRight != -1 )
					{
						sb.Append( this.BuildShapeProperty( "lineColor", sp.PaddingRight ) );
					}
					if( sp.PaddingBottom != -1 )
					{
						sb.Append( this.BuildShapeProperty( "lineWidth", sp.PaddingBottom ) );
					}
					if( sp.SpacingLeft != -1 )
					{
						sb.Append( this.BuildShapeProperty( "fLine", sp.SpacingLeft ) );
					}
					break;
				// Unlike type 202, these types write fillColor only when it is set, skip the zero
				// text insets and can add lineDashing.
				case 1:
				case 2:
				case 3:
				case 20:
					sb.AppendFormat( "\\shpleft{0}\\shptop{1}\\shpright{2}\\shpbottom{3}", s.Left, s.Top, s.Right, s.Bottom );
					sb.AppendFormat( "\\shpfhdr{0}\\shpbxcolumn\\shpbypara\\shpwr{1}\\shpwrk{2}\\shpfblwtxt{3}\\shpz{4}", 0, 3, 0, 0, 0 );
					sb.Append( this.BuildShapeProperty( "shapeType", sp.Left ) );
					sb.Append( this.BuildShapeProperty( "fFlipH", sp.Top ) );
					sb.Append( this.BuildShapeProperty( "fFlipV", sp.Right ) );
					if( sp.Bottom != -1 ) 
					{
						sb.Append( this.BuildShapeProperty( "fillColor", sp.Bottom ) );
					}
					sb.Append( this.BuildShapeProperty( "fFilled", sp.Width ) );
					if( sp.PaddingRight != -1 )
					{
						sb.Append( this.BuildShapeProperty( "lineColor", sp.PaddingRight ) );
					}
					if( sp.PaddingBottom != -1 )
					{
						sb.Append( this.BuildShapeProperty( "lineWidth", sp.PaddingBottom ) );
					}
					if( sp.SpacingLeft != -1 )
					{
						sb.Append( this.BuildShapeProperty( "fLine", sp.SpacingLeft ) );
					}
					if( sp.SpacingRight != -1 )
					{
						sb.Append( this.BuildShapeProperty( "lineDashing", sp.SpacingRight ) );
					}
					break;
				// The result ends inside an open pib value group, so the caller must append the
				// picture and close both groups.
				case 75:
					sb.AppendFormat( "\\shpleft{0}\\shptop{1}\\shpright{2}\\shpbottom{3}", s.Left, s.Top, s.Right, s.Bottom );
					sb.AppendFormat( "\\shpfhdr{0}\\shpbxcolumn\\shpbypara\\shpwr{1}\\shpwrk{2}\\shpfblwtxt{3}\\shpz{4}", 0, 3, 0, 0, 0 );
					sb.Append( this.BuildShapeProperty( "shapeType", sp.Left ) );
					sb.Append( this.BuildShapeProperty( "fFlipH", sp.Top ) );
					sb.Append( this.BuildShapeProperty( "fFlipV", sp.Right ) );
					// the picture follows as the shape picture
					sb.Append("{\\sp{\\sn pib}{\\sv ");
					break;
			}

			return sb.ToString();
		}


		/// <summary>
		/// Returns an empty string when charSpacing is 0; only charSpacing affects the result.
		/// </summary>
		internal string BuildCharacterSpacing(float charSpacing, float lineSpacing)
		{
			StringBuilder sb = new StringBuilder();
			if( charSpacing != 0 )
			{
				// charSpacing is multiplied by 4 * 72 for \expnd and converted to twips for
				// \expndtw; for example 0.05 gives (int)14.4 = 14 and 14 * 20 / 4 = 70.
				int exp = (int) (charSpacing*4f*PointsPerInch);
				int ExpndT2W = (exp * 20) / 4;
				sb.Append( string.Format( "\\expnd{0}\\expndtw{1}", exp, ExpndT2W ) );
			}
			return sb.ToString();
		}

		/// <summary>
		/// GDI character set numbers, used as the \fcharset values written into font entries.
		/// </summary>
		private enum FontCharset
		{
			Ansi = 0,
			Default = 1,
			Symbol = 2,
			ShiftJis = 128,
			Hangul = 129,
			HangulAlternate = 129,
			Gb2312 = 134,
			ChineseBig5 = 136,
			Oem = 255,
			Johab = 130,
			Hebrew = 177,
			Arabic = 178,
			Greek = 161,
			Turkish = 162,
			Vietnamese = 163,
			Thai = 222,
			EastEurope = 238,
			Russian = 204,
			Mac = 77,
			Baltic = 186
		}
	}

	/// <summary>
	/// Holds the four page margins in twips, in constructor order top, left, right, bottom;
	/// WritePageSetup writes them and can lower Bottom in place.
	/// </summary>
	internal class Margins 
	{
        private int top;
        private int left;
        private int right;
        private int bottom;

        public Margins(int top, int left, int right, int bottom) 
		{
			this.top = top;
			this.left = left;
			this.right = right;
			this.bottom = bottom;
		}

		public int Top
		{
            get { return this.top; }
            set { this.top = value; }
		}
        public int Left
		{
            get { return this.left; }
            set { this.left = value; }
		}
        public int Right
		{
            get { return this.right; }
            set { this.right = value; }
		}
        public int Bottom
		{
            get { return this.bottom; }
            set { this.bottom = value; }
		}
	}
}

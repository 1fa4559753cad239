/*
 * Holds a rich-text document as one character buffer (m_bufDoc) with parallel structures keyed by
 * character position: character-format runs, paragraph runs, a position-sorted picture list, merge
 * fields and a table collection. Parsers fill it through the IRtfWriter members: SyncCharFormat
 * and SyncParaFormat record how the incoming format differs from the current one, and the Insert
 * and External methods write at the cursor m_iPos, consume any pending character modifiers and
 * move the cursor. Insertions and deletions shift the paragraph runs, pictures and, when field
 * processing is on, the merge fields by the same count, so their positions stay aligned with the
 * text. Layout is built lazily: edits set m_bLayoutDirty, and InternalCheckLayout rebuilds a
 * TextLayout over the shared structures only when that flag is set, the width changes or no layout
 * exists. After loading, ParseFields collects "[!name]" markers, which UpdateFields and
 * ReplaceField later overwrite with data values.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Drawing;

namespace App.Documents.Formatting
{
	// ***************************************************************************
	internal class RichTextDocument : App.Rtf.IRtfWriter, ICloneable
	{
		// Members ***************************************************************
		// Constants *************************************************************
		private const int TExtCTECount = 2;
		/// <summary>
		/// Upper clamp for SetIndent. The value is scaled by 1440 and cast to short, so the clamp
		/// keeps the result at 20 * 1440 = 28800, below the short limit of 32767.
		/// </summary>
		private const float MAX_INDENT = 20.0f;
		// Table markers in the text buffer
		private const char TableStartMark = '\u0001';
		/// <summary>
		/// Each table marker is one control character written at the cursor through
		/// ExternalInsertChar, so it occupies exactly one buffer position. The cell-range
		/// arithmetic in ExternalTableCellEnd counts on that width.
		/// </summary>
		private const char RowStartMark = '\u0002';
		private const char CellStartMark = '\u0003';
		private const char CellEndMark = '\u0004';
		private const char RowEndMark = '\u0005';
		private const char TableEndMark = '\u0006';
		// Variables *************************************************************
		private bool m_bFieldProcessing;
		/// <summary>
		/// Style table indexed by the style index kept in each paragraph run. Index 0 is the
		/// default style, whose character properties seed m_CharFmt.
		/// </summary>
		private StyleSheet m_Styles;
		/// <summary>
		/// Section settings handed to TextLayout; the Set methods further down write straight into
		/// it.
		/// </summary>
		private DocumentProperties m_Sect;
		/// <summary>
		/// Reads and writes m_docWidth, the width the loaders pass to RenderTo and
		/// InternalCheckLayout.
		/// </summary>
		public float Zoom
		{
			get { return this.m_docWidth;}
			set { this.m_docWidth = value;}
		}
		private float m_docWidth = 0.0f;
		// Others
		private ArrayList m_arrFields = null;
		// Current char format
		private bool m_bFmtModified = false; // Indicates that m_FmtChar holds changes which should be transfered into the next insert calls
		/// <summary>
		/// Last character format accepted by SyncCharFormat. The next sync diffs against it, and
		/// EnforceChangeToCharFormat diffs it against the paragraph style.
		/// </summary>
		private CharFormat m_CharFmt = null;
		/// <summary>
		/// Pending character modifiers built by SyncCharFormat; the next insert consumes them and
		/// then clears them.
		/// </summary>
		private ModifierList m_FmtChar = null;
		/// <summary>
		/// Character-format runs over the text buffer. Each run covers a range and carries a
		/// modifier list that is applied on top of its paragraph style's character properties.
		/// </summary>
		private FormatRunList m_bufFmtChar = null;
		// Cached RTF text
		protected string textCache = null;
		/// <summary>
		/// Holds the CleanedMarkup from the last RtfWriter render; the Rtf getter returns it.
		/// </summary>
		private string m_strFontName = null;

		/// <summary>
		/// One run per paragraph, whose CharPosition is the paragraph mark position. The next
		/// paragraph starts at that position plus one, which is how GetParagraphRuns and
		/// GetParagraphEnd compute paragraph starts.
		/// </summary>
		private FormattingRunList m_bufFmtPara = null;
		// Current pos
		private int m_iPos = 0;
		// Archived data
		private ArrayList m_arGenericFontEntry = null;
		/// <summary>
		/// Color table stored as ARGB integers. The character format's color and highlight fields
		/// hold indexes into it.
		/// </summary>
		private ArrayList m_arColors = null;
		// Picture Cache
		private PictureCollection m_PictCache = null;
		// Document text buffer
		private TextStore m_bufDoc = null;
		/// <summary>
		/// Width used for the last layout build; InternalCheckLayout compares the requested width
		/// against it.
		/// </summary>
		private float m_fDocWidth = 0;
		/// <summary>
		/// Set by every edit that changes text, and cleared only after InternalRelayoutDoc has run.
		/// </summary>
		private bool m_bLayoutDirty = false;
		private TextLayout m_Layout = null;
		/// <summary>
		/// Backs WordWrap and is passed to ComputeLayoutHeight as its second argument.
		/// </summary>
		private bool m_bUseWidowCtrl = true;
		/// <summary>
		/// True after Draw and false after DrawPage. It is copied into m_Tables.LayoutPending at
		/// the next rebuild.
		/// </summary>
		private bool m_HoldPageBreak = false;
		/// <summary>
		/// Tables registered by ExternalTableStart. ReplaceField shifts their content by the same
		/// delta as the text.
		/// </summary>
		private TableCollection m_Tables = new TableCollection();
		// Table format Cache
		private ReportTable m_TableFormat = null;//current table handler
		// Surrogate vars for table cells
		private int m_curRowIdx = -1;
		/// <summary>
		/// Cell index that ExternalInsertTableCell raises as cells are added and
		/// ExternalTableCellEnd lowers as each cell's content closes.
		/// </summary>
		private int m_curCellIdx = -1;
		/// <summary>
		/// Buffer position just after the latest cell start marker; -1 until a row begins.
		/// </summary>
		private int m_rowCellStart = -1;
		private int m_rowCellEnd = -1;
		/// <summary>
		/// Once true, UpdateFields returns at once. InternalInitDocStructs resets it.
		/// </summary>
		internal bool fieldsEvaluated = false;
		// Constructors **********************************************************
		public RichTextDocument()
		{
			// InternalInitDocStructs replaces this style sheet with a fresh one that again holds
			// the default style, so the sheet that survives construction is the one built there.
			this.m_Styles = new StyleSheet();
			this.m_Styles.AddDefaultStyle();
			this.InternalInitDocStructs();
			this.m_bFieldProcessing = false;
		}

		// Private functions *****************************************************
		private void InternalInitDocStructs()
		{
			// Restores an empty document: fresh buffers and run lists, the starting section
			// values, empty font and color tables, and cursor 0. Reset and the PlainText setter
			// reuse it.
			this.m_Sect = new DocumentProperties();
			this.m_Sect.m_pageWidth = 12240;
			this.m_Sect.m_pageHeight = 15840;
			this.m_Sect.m_marginLeft = 1800;
			this.m_Sect.m_marginRight = 1800;
			this.m_Sect.m_marginTop = 1440;
			this.m_Sect.m_marginBottom = 1440;
			this.m_Sect.m_defaultTabWidth = 720; // converted from 0.5 inch to 720twips
			this.m_Sect.m_rightToLeft = false;
			this.m_Sect.m_widowControl = false;
			this.m_bufFmtChar = new FormatRunList();
			this.m_bufFmtPara = new FormattingRunList();
			this.m_Styles = new StyleSheet();
			this.m_bufDoc = new TextStore();
			this.m_FmtChar = new ModifierList();
			// An existing picture list is cleared in place, which disposes each stored image; only
			// the first call creates a new list.
			if (this.m_PictCache != null)
			{
				this.m_PictCache.Clear();
			}
			else
			{
				this.m_PictCache = new PictureCollection();
			}
			this.m_Styles.AddDefaultStyle();

			// m_CharFmt starts as a copy of style 0's character properties, so the first
			// SyncCharFormat reports only differences from the default style.
			this.m_CharFmt = new CharFormat();
			this.m_Styles[0].ParagraphProps.CharProps.CopyTo(this.m_CharFmt);

			this.m_arGenericFontEntry = new ArrayList();
			this.m_arColors = new ArrayList();
			this.m_iPos = 0;

			this.m_bFmtModified = false;

			this.m_TableFormat = null;
			// Tables are cleared in place when the collection already exists.
			if (this.m_Tables != null)
			{
				this.m_Tables.Clear();
			}
			else
			{
				this.m_Tables = new TableCollection();
			}
			
			// Seeds one paragraph run at position 0 with style index 0 and no modifiers. This
			// ensures FindRun at the cursor finds a run even in an empty document, which
			// SyncParaFormat and ExternalEndParagraph need.
			this.m_bufFmtPara.InsertRun(0, 0, null);
			this.fieldsEvaluated = false;
		}

		/// <summary>
		/// Reads and writes m_bFieldProcessing. When true, loads collect fields through
		/// ParseFields, edits shift field indexes, and ReplaceField works.
		/// </summary>
		public bool IsModified
		{
			get { return this.m_bFieldProcessing; }
			set { this.m_bFieldProcessing = value; }
		}

		// Public functions ******************************************************
		// ***********************************************************************
		public void Reset()
		{
			InternalInitDocStructs();
		}

		// ***********************************************************************
		public void LoadFile(string FileName)
		{
			// Parses the file through RtfDecoder, which calls back into this document. The cache
			// is dropped first so that the Text getter rebuilds its RTF afterwards.
			this.textCache = null;
			App.Rtf.RtfDecoder parser = new App.Rtf.RtfDecoder();
			FileStream fileStreamIn = new FileStream(FileName, FileMode.Open, FileAccess.Read);

			parser.parseStream(fileStreamIn, this);

			fileStreamIn.Close();
			// Collects merge fields from the new text; it does nothing unless field processing is
			// on.
			this.ParseFields();
		}

		// ***********************************************************************
		public void LoadStream(Stream stream)
		{
			// Same as LoadFile, but the caller keeps ownership of the stream, which is not closed
			// here.
			this.textCache = null;
			App.Rtf.RtfDecoder parser = new App.Rtf.RtfDecoder();
			parser.parseStream(stream, this);
			this.ParseFields();
		}

		// ***********************************************************************
		public void LoadRtfStream(Stream stream, Encoding encoding)
		{
			// Renders the stream through RtfWriter at the width stored in m_docWidth and keeps its
			// CleanedMarkup for the Rtf getter. It then rebuilds layout at that width, drops the
			// cache and collects fields.
			App.Rtf.RtfWriter it = null;
			it = new App.Rtf.RtfWriter(stream, encoding);
			it.RenderTo(this, this.m_docWidth);
			this.m_strFontName = it.CleanedMarkup;
			this.InternalCheckLayout(this.m_docWidth);
			this.textCache = null;
			this.ParseFields();
		}

		// ***********************************************************************
		public void LoadRtfFile(string fileName)
		{
			// File form of LoadRtfStream: it passes a null encoding and the file name as BasePath
			// to the writer, then follows the same steps.
			FileStream _FileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);

			App.Rtf.RtfWriter _TextParser = null;
			_TextParser = new App.Rtf.RtfWriter(_FileStream, null);
			_TextParser.BasePath = fileName;
			_TextParser.RenderTo(this, this.m_docWidth);
			_FileStream.Close();

			this.m_strFontName = _TextParser.CleanedMarkup;

			this.InternalCheckLayout(this.m_docWidth);
			this.textCache = null;
			this.ParseFields();
		}

		// ***********************************************************************
		public void LoadPlainText(Stream stream)
		{
			// Hands the stream and this document to the global Rtf.RtfWriter. Unlike the other
			// loaders, it neither clears the cache nor calls ParseFields.
			global::Rtf.RtfWriter _rtfParser = new global::Rtf.RtfWriter();
			_rtfParser.WriteToStream(stream, this);
		}

		// ***********************************************************************
		public string Text
		{
			get
			{
				// Returns the cached RTF when present, and an empty string for an empty buffer
				// without building anything. Otherwise the RTF is generated with ToRtfString and
				// cached until an edit clears it.
				if (this.textCache != null)
				{
					return this.textCache;
				}
				if (this.m_bufDoc.m_cpNumChars == 0)
				{
					return "";
				}
				string rtfString;
				global::Rtf.RtfWriter _rtfParser = new global::Rtf.RtfWriter();
				_rtfParser.ToRtfString(out rtfString, this);
				this.textCache = rtfString;
				return rtfString;
			}
			set
			{
				// The given string is cached before parsing, but any InsertTextAt call made while
				// parsing sets the cache back to null.
				this.textCache = value;
				App.Rtf.RtfDecoder _rtfParser = new App.Rtf.RtfDecoder();
				_rtfParser.parseString(value, this);
				this.ParseFields();
			}
		}

		// ***********************************************************************
		public string Rtf
		{
			get
			{
				// Returns the markup kept from the last RtfWriter render, or an empty string
				// before any render.
				if (this.m_strFontName != null)
				{
					return this.m_strFontName;
				}
				return "";
			}
			set
			{
				// Same render, layout and field steps as LoadRtfStream, starting from a string.
				App.Rtf.RtfWriter _TextParser = new App.Rtf.RtfWriter(value);
				_TextParser.RenderTo(this, this.m_docWidth);
				this.m_strFontName = _TextParser.CleanedMarkup;
				this.InternalCheckLayout(this.m_docWidth);
				this.textCache = null;
				this.ParseFields();
			}
		}

		// ***********************************************************************
		// --- External Interface of ParserOut ------------------
		// --- For ParserOut Only.--------------
		// ***********************************************************************
		public void SyncCharFormat(CharFormat charFormat)
		{
			// No need to sync
			if (charFormat.CompareTo(this.m_CharFmt) == 0)
				return;

			// Changes synced before but not yet taken by an insert stay pending.
			if (!this.m_bFmtModified)
				this.m_FmtChar.ClearData();
			// Each property that differs from m_CharFmt becomes one modifier in m_FmtChar. For
			// example, if only m_bold and m_fontSize differ, two modifiers are written and
			// DataLength becomes non-zero. The pending flag is then set, and charFormat is copied
			// into m_CharFmt so the next call compares against it.
			if (charFormat.m_highlightIndex != this.m_CharFmt.m_highlightIndex)
				this.m_FmtChar.SetCharHighlight(charFormat.m_highlightIndex);
			if (charFormat.m_bold != this.m_CharFmt.m_bold)
				this.m_FmtChar.SetCharBold(charFormat.m_bold);
			if (charFormat.m_allCaps != this.m_CharFmt.m_allCaps)
				this.m_FmtChar.SetCharRevisionMarkFlag(charFormat.m_allCaps);
			if (charFormat.m_hidden != this.m_CharFmt.m_hidden)
				this.m_FmtChar.SetCharHiddenFlag(charFormat.m_hidden);
			if (charFormat.m_italic != this.m_CharFmt.m_italic)
				this.m_FmtChar.SetCharItalic(charFormat.m_italic);
			if (charFormat.m_protected != this.m_CharFmt.m_protected)
				this.m_FmtChar.SetCharEmbossFlag(charFormat.m_protected);
			if (charFormat.m_deleted != this.m_CharFmt.m_deleted)
				this.m_FmtChar.SetCharDoubleStrike(charFormat.m_deleted);
			if (charFormat.m_strikeout != this.m_CharFmt.m_strikeout)
				this.m_FmtChar.SetCharStrike(charFormat.m_strikeout);
			if (charFormat.m_fontSize != this.m_CharFmt.m_fontSize)
				this.m_FmtChar.SetCharFontSize(charFormat.m_fontSize);
			// The picture-run value is reduced to a flag: any non-zero value sets it.
			if (charFormat.m_pictureRun != this.m_CharFmt.m_pictureRun)
				this.m_FmtChar.SetCharSpecialFlag(charFormat.m_pictureRun != 0);
			if (charFormat.m_fontTableIndex != this.m_CharFmt.m_fontTableIndex)
				this.m_FmtChar.SetCharFontIndex(charFormat.m_fontTableIndex);
			if (charFormat.m_vertAdjustment != this.m_CharFmt.m_vertAdjustment)
				this.m_FmtChar.SetCharSpacingCode((byte)charFormat.m_vertAdjustment);
			if (charFormat.m_color != this.m_CharFmt.m_color)
				this.m_FmtChar.SetCharColor(charFormat.m_color);
			if (charFormat.m_underline != this.m_CharFmt.m_underline)
				this.m_FmtChar.SetCharUnderline((byte)charFormat.m_underline);
			if (charFormat.m_verticalOffset != this.m_CharFmt.m_verticalOffset)
				this.m_FmtChar.SetCharVerticalPosition((short)charFormat.m_verticalOffset);

			// The flag stays false when no property differed, and in that case m_CharFmt is left
			// untouched.
			this.m_bFmtModified = this.m_FmtChar.DataLength != 0;
			if (this.m_bFmtModified)
				charFormat.CopyTo(this.m_CharFmt);
		}

		// ***********************************************************************
		public void SyncParaFormat(ParaFormat paragraphFormat)
		{
			ParaFormat curFmtPara;
			DocumentStyle mPara;
			// Takes the paragraph run at the cursor and sets its style index directly from the
			// incoming format. It then compares the incoming values with that style's own
			// paragraph properties, and only the differences are stored as modifiers on the run.
			FormattingRunList.FormattingRun curParaInfo = this.m_bufFmtPara.FindRun(this.m_iPos);
			curParaInfo.StyleIndex = paragraphFormat.m_styleIndex;
			mPara = this.m_Styles[curParaInfo.StyleIndex];
			curFmtPara = mPara.ParagraphProps;
			// A fresh list per call; it holds only the properties in which this format differs
			// from its style.
			ModifierList FmtPara = new ModifierList();
			bool bModified = false;

			if (paragraphFormat.m_leftIndent != curFmtPara.m_leftIndent)
			{
				FmtPara.SetParaRightIndent((short)paragraphFormat.m_leftIndent);
				bModified = true;
			}
			if (paragraphFormat.m_rightIndent != curFmtPara.m_rightIndent)
			{
				FmtPara.SetParaLeftIndent((short)paragraphFormat.m_rightIndent);
				bModified = true;
			}
			if (paragraphFormat.m_firstLineIndent != curFmtPara.m_firstLineIndent)
			{
				FmtPara.SetParaFirstLine((short)paragraphFormat.m_firstLineIndent);
				bModified = true;
			}

			if (paragraphFormat.m_spaceAfter != curFmtPara.m_spaceAfter)
			{
				FmtPara.SetParaSpaceAfter((ushort)paragraphFormat.m_spaceAfter);
				bModified = true;
			}
			if (paragraphFormat.m_spaceBefore != curFmtPara.m_spaceBefore)
			{
				FmtPara.SetParaSpaceBefore((ushort)paragraphFormat.m_spaceBefore);
				bModified = true;
			}

			if (paragraphFormat.m_alignment != curFmtPara.m_alignment)
			{
				FmtPara.SetParaJustification(paragraphFormat.m_alignment);
				bModified = true;
			}
			if (paragraphFormat.m_widowControl != curFmtPara.m_widowControl)
			{
				FmtPara.SetParaWidowControl(!paragraphFormat.m_widowControl);
				bModified = true;
			}
			if (paragraphFormat.m_keepTogether != curFmtPara.m_keepTogether)
			{
				FmtPara.SetParaKeepLines(!paragraphFormat.m_keepTogether);
				bModified = true;
			}
			if (paragraphFormat.m_keepWithNext != curFmtPara.m_keepWithNext)
			{
				FmtPara.SetParaKeepNext(paragraphFormat.m_keepWithNext);
				bModified = true;
			}

			if (paragraphFormat.m_lineSpacing != curFmtPara.m_lineSpacing)
			{
				FmtPara.SetLineSpacing(paragraphFormat.m_lineSpacing);
				bModified = true;
			}

			if (paragraphFormat.m_rtl != curFmtPara.m_rtl)
			{
				FmtPara.SetParaRightToLeft(paragraphFormat.m_rtl);
				bModified = true;
			}
			if (paragraphFormat.m_language != curFmtPara.m_language)
			{
				FmtPara.SetParaLanguage((short)paragraphFormat.m_language);
				bModified = true;
			}

			if (bModified == true)
			{
				// SetModifiers is called only when at least one property differed, so a paragraph
				// that matches its style keeps whatever modifiers its run already had.
				this.m_bufFmtPara.SetModifiers(this.m_iPos, 1, FmtPara);
			}

			bool bTabModified = false;
			// Tab stops count as changed when exactly one side has a list, when the counts differ,
			// or when any kind differs as a byte. Two null lists mean no change.
			if (paragraphFormat.m_tabKinds != null || curFmtPara.m_tabKinds != null)
			{
				if (paragraphFormat.m_tabKinds == null ||
					curFmtPara.m_tabKinds == null ||
					paragraphFormat.m_tabKinds.Count != curFmtPara.m_tabKinds.Count)
				{
					bTabModified = true;
				}
				else
				{
					for (int i = 0; i < paragraphFormat.m_tabKinds.Count; i++)
					{
						if ((byte)curFmtPara.m_tabKinds[i] != (byte)paragraphFormat.m_tabKinds[i])
						{
							bTabModified = true;
							break;
						}
					}
				}
			}

			if (bTabModified == true)
			{
				// Tab changes are emitted against the style's paragraph properties at the cursor,
				// using the incoming positions and kinds.
				this.m_bufFmtPara.EmitTabChanges(curFmtPara,
					this.m_iPos,
					paragraphFormat.m_tabPositions,
					paragraphFormat.m_tabKinds);
			}
		}

		// ***********************************************************************
		private void EnforceChangeToCharFormat(int pos, ModifierList mods) // Call this after changes to the para format
		{
			// Rebuilds mods from scratch as the difference between m_CharFmt and the character
			// properties of the paragraph style at pos. A new run therefore carries its full
			// offset from the paragraph style, not just what the latest sync changed. Callers run
			// it just before InsertRun, once ApplyModifier has returned false.
			mods.ClearData();

			FormattingRunList.FormattingRun pFP = this.m_bufFmtPara.FindRun(pos);
			CharFormat c = this.m_Styles[pFP.StyleIndex].ParagraphProps.CharProps; // Character should follow para

			if (this.m_CharFmt.m_highlightIndex != c.m_highlightIndex)
				mods.SetCharHighlight(this.m_CharFmt.m_highlightIndex);
			if (this.m_CharFmt.m_bold != c.m_bold)
				mods.SetCharBold(this.m_CharFmt.m_bold);
			if (this.m_CharFmt.m_allCaps != c.m_allCaps)
				mods.SetCharRevisionMarkFlag(this.m_CharFmt.m_allCaps);
			if (this.m_CharFmt.m_hidden != c.m_hidden)
				mods.SetCharHiddenFlag(this.m_CharFmt.m_hidden);
			if (this.m_CharFmt.m_italic != c.m_italic)
				mods.SetCharItalic(this.m_CharFmt.m_italic);
			if (this.m_CharFmt.m_protected != c.m_protected)
				mods.SetCharEmbossFlag(this.m_CharFmt.m_protected);
			if (this.m_CharFmt.m_deleted != c.m_deleted)
				mods.SetCharDoubleStrike(this.m_CharFmt.m_deleted);
			if (this.m_CharFmt.m_strikeout != c.m_strikeout)
				mods.SetCharStrike(this.m_CharFmt.m_strikeout);
			if (this.m_CharFmt.m_fontSize != c.m_fontSize)
				mods.SetCharFontSize(this.m_CharFmt.m_fontSize);
			if (this.m_CharFmt.m_pictureRun != c.m_pictureRun)
				mods.SetCharSpecialFlag(this.m_CharFmt.m_pictureRun != 0);
			if (this.m_CharFmt.m_fontTableIndex != c.m_fontTableIndex)
				mods.SetCharFontIndex(this.m_CharFmt.m_fontTableIndex);
			if (this.m_CharFmt.m_vertAdjustment != c.m_vertAdjustment)
				mods.SetCharSpacingCode((byte)this.m_CharFmt.m_vertAdjustment);
			if (this.m_CharFmt.m_color != c.m_color)
				mods.SetCharColor(this.m_CharFmt.m_color);
			if (this.m_CharFmt.m_underline != c.m_underline)
				mods.SetCharUnderline((byte)this.m_CharFmt.m_underline);
			if (this.m_CharFmt.m_verticalOffset != c.m_verticalOffset)
				mods.SetCharVerticalPosition((short)this.m_CharFmt.m_verticalOffset);
		}

		// ***********************************************************************
		// --- External Interface of RTFParserOut -------------------
		// ***********************************************************************
		public string PlainText
		{
			get
			{
				// Returns the raw buffer text, including CR paragraph marks, table markers and the
				// char 0 placeholders of pictures.
				if (this.m_bufDoc.m_cpNumChars == 0)
				{
					return "";
				}
				return this.m_bufDoc.getText(0, (int)this.m_bufDoc.m_cpNumChars);
			}
			set
			{
				// Rebuilds the document from plain text. It does a full reset, keeps a style sheet
				// holding only the default style and adds an Arial font entry. Paragraph and
				// character formats are synced to style 0 before any text is inserted.
				this.textCache = null;
				this.Reset();

				this.m_Styles.Reset();
				this.m_Styles.AddDefaultStyle();

				// Append Char Format of Style 0
				int iCharFormatIndex;
				// The font goes through ExternalMergeFont, which appends, so it lands at index 0
				// of the table that the reset just emptied.
				FontEntry _FontEntry = new FontEntry();
				_FontEntry.m_name = "Arial";
				_FontEntry.m_charset = 0;	// Font Character set
				_FontEntry.m_family = 0;
				_FontEntry.m_number = 0;	// Font family
				_FontEntry.m_pitch = 0;
				this.ExternalMergeFont(_FontEntry, out iCharFormatIndex);

				this.SyncParaFormat(this.m_Styles[0].ParagraphProps);
				this.SyncCharFormat(this.m_Styles[0].ParagraphProps.CharProps);

				const char delimiter1 = '\r';
				const char delimiter2 = '\n';
				string text = value;
				// Lines are split on CR, or on LF when no CR remains, and each break ends a
				// paragraph. Example: "ab\r\ncd" inserts "ab", ends the paragraph, drops the LF
				// left at the front, finds no further break and inserts "cd". With "ab\r", the
				// loop ends the paragraph and breaks out with pos still set, so no empty final
				// insert happens.
				int pos = text.IndexOf(delimiter1);
				if (pos == -1)
					pos = text.IndexOf(delimiter2);
				while (pos != -1)
				{
					this.InsertText(text.Substring(0, pos));
					text = text.Substring(pos + 1);
					ExternalEndParagraph();
					if (text.Length == 0)
						break;
					// Skips the LF of a CR LF pair so that it does not produce a second paragraph.
					if (text[0] == 0x0a)
						text = text.Substring(1);
					pos = text.IndexOf(delimiter1);
					if (pos == -1)
						pos = text.IndexOf(delimiter2);
				}

				// pos is -1 only when the loop ran out of breaks, so leftover text after the last
				// break is inserted here.
				if (pos == -1)
					this.InsertText(text);
			}
		}

		// ***********************************************************************
		public void ExternalInsertChar(char ch)
		{
			// Inserts at the cursor and then advances it by one.
			this.InsertCharAt(this.m_iPos, ch);
			this.m_iPos++;
		}

		// ***********************************************************************
		public void InsertCharAt(int pos, char ch)
		{
			// Inserts one character at pos and shifts paragraph runs, pictures and, with field
			// processing on, merge fields by one. Character runs get a new or merged run when
			// modifiers are pending or no run exists yet; otherwise the last run grows by one.
			m_bLayoutDirty = true;

			this.m_bufDoc.Insert(pos, ch);
			this.m_bufFmtPara.ShiftRunsAfter(pos, 1);
			this.m_PictCache.ShiftPositions(pos, 1);

			if (this.m_bFieldProcessing)
				InternalShiftIndexes(pos, 1);

			// Position before the insert, clamped to 0. ShiftForInsert widens the character runs
			// from this anchor.
			int m = pos - 1 < 0 ? 0 : pos - 1;

			if ((this.m_bFmtModified == true) || (this.m_bufFmtChar.Count == 0))
			{
				// The buffer has already grown, so the end is its new count minus one. Example:
				// with 5 characters, inserting at 5 makes the count 6, and 5 == 6 - 1.
				if (pos == this.m_bufDoc.m_cpNumChars - 1)
				{
					// inserting at end
					if (this.m_FmtChar.DataLength != 0)
					{
						this.EnforceChangeToCharFormat(pos, this.m_FmtChar);
						// At the end with pending modifiers, the new run is appended after all
						// existing runs.
						this.m_bufFmtChar.InsertRun(pos, 1, this.m_FmtChar, this.m_bufFmtChar.Count);
					}
					else if (this.m_bufFmtChar.Count == 0)
					{
						// empty document
						this.m_bufFmtChar.InsertRun(pos, 1, new ModifierList(), 0);
					}
				}
				else
				{
					this.m_bufFmtChar.ShiftForInsert(m, 1);
					int i;
					// ApplyModifier reports through i where a run would go. When it cannot merge,
					// the modifiers are rebuilt relative to the paragraph style and a new run is
					// inserted at that index.
					if (!this.m_bufFmtChar.ApplyModifier(pos, 1, this.m_FmtChar, out i))
					{
						this.EnforceChangeToCharFormat(pos, this.m_FmtChar);
						this.m_bufFmtChar.InsertRun(pos, 1, this.m_FmtChar, i);
					}
				}
				// This insert consumes the pending modifiers, so later inserts extend runs until
				// another sync changes the format.
				this.m_FmtChar.ClearData();
				this.m_bFmtModified = false;
			}
			else
			{
				// Without pending changes, the last character run grows by one.
				this.m_bufFmtChar.ExtendLastRun(1);
			}
		}

		// ***********************************************************************
		public void DeleteRange(int pos, int len)
		{
			// Removes up to len characters at pos, then clamps len to the count actually removed
			// before shifting the other structures. Example: with 10 characters, pos 8 and len 5
			// remove two, so len becomes 2.
			m_bLayoutDirty = true;

			int i;
			long ptrLimit = this.m_bufDoc.m_cpNumChars;

			for (i = 0; i < len; i++)
			{
				if (pos + i >= ptrLimit)
					break;
				this.m_bufDoc.RemoveAt(pos);
			}
			len = i;

			// Paragraph runs, pictures and character runs shrink by the clamped count; pictures
			// inside the range are disposed and dropped.
			this.m_bufFmtPara.DeleteRange(pos, len);
			this.m_PictCache.RemoveRange(pos, len);
			this.m_bufFmtChar.RemoveText(pos, len);

			if (this.m_bFieldProcessing)
				InternalShiftIndexes(pos, -len);

			// A cursor inside the deleted range moves to pos, a cursor after it moves back by len,
			// and one before pos stays where it is. Example: with pos 3 and len 4, cursor 12
			// becomes 8 and cursor 5 becomes 3.
			if ((this.m_iPos >= pos) && (this.m_iPos <= pos + len))
			{
				this.m_iPos = pos;
			}
			else if (this.m_iPos >= pos)
			{
				this.m_iPos -= len;
				if (this.m_iPos < 0)
				{
					this.m_iPos = 0;
				}
			}
		}

		// ***********************************************************************
		public void InsertText(string s)
		{
			// Inserts at the cursor and advances it by the string length.
			this.InsertTextAt(this.m_iPos, s);
			this.m_iPos += s.Length;
		}

		// ***********************************************************************
		public void InsertTextAt(int InsertPos, string s)
		{
			// Inserts a whole string at once, clears the RTF cache, and shifts runs, pictures and
			// fields by its length. Character runs are widened from the position before the
			// insert; only pending modifiers create or merge a run for the new range.
			int len = s.Length;
			m_bLayoutDirty = true;
			this.textCache = null;

			this.m_bufDoc.Insert(InsertPos, s);
			this.m_bufFmtPara.ShiftRunsAfter(InsertPos, len);
			this.m_PictCache.ShiftPositions(InsertPos, len);

			if (this.m_bFieldProcessing)
				this.InternalShiftIndexes(InsertPos, len);

			int t = InsertPos - 1 < 0 ? 0 : InsertPos - 1;
			this.m_bufFmtChar.ShiftForInsert(t, len);

			if (this.m_bFmtModified == true)
			{
				int i;
				if (!this.m_bufFmtChar.ApplyModifier(InsertPos, len, this.m_FmtChar, out i))
				{
					this.EnforceChangeToCharFormat(InsertPos, this.m_FmtChar);
					this.m_bufFmtChar.InsertRun(InsertPos, len, this.m_FmtChar, i);
				}
				this.m_FmtChar.ClearData();
				this.m_bFmtModified = false;
			}
		}

		// ***********************************************************************
		public void ExternalEndParagraph()
		{
			// Writes a CR paragraph mark at the cursor and starts a new paragraph run there. The
			// new run copies the style index and modifiers of the run found at the cursor, so the
			// new paragraph continues the current paragraph's format.
			m_bLayoutDirty = true;

			this.m_bufDoc.Insert(this.m_iPos, '\r');
			this.m_bufFmtPara.ShiftRunsAfter(this.m_iPos, 1);
			this.m_PictCache.ShiftPositions(this.m_iPos, 1);

			if (this.m_bFieldProcessing)
				InternalShiftIndexes(this.m_iPos, 1);

			int m = this.m_iPos - 1 < 0 ? 0 : this.m_iPos - 1;
			this.m_bufFmtChar.ShiftForInsert(m, 1);

			FormattingRunList.FormattingRun info = this.m_bufFmtPara.FindRun(this.m_iPos);
			this.m_bufFmtPara.InsertRun(this.m_iPos, info.StyleIndex, info.Modifiers);
			if (this.m_bFmtModified == true)
			{
				int i;
				if (!this.m_bufFmtChar.ApplyModifier(this.m_iPos, 1, this.m_FmtChar, out i))
				{
					this.EnforceChangeToCharFormat(this.m_iPos, this.m_FmtChar);
					this.m_bufFmtChar.InsertRun(this.m_iPos, 1, this.m_FmtChar, i);
				}
				this.m_FmtChar.ClearData();
				this.m_bFmtModified = false;
			}

			// The cursor moves past the mark only after the run and any pending character format
			// have been placed at its old position.
			this.m_iPos++;
		}

		// ***********************************************************************
		public int NumFonts
		{
			get
			{
				if (this.m_arGenericFontEntry == null)
				{
					return 0;
				}
				return this.m_arGenericFontEntry.Count;
			}
		}
		// ***********************************************************************
		public int NumColors
		{
			get
			{
				if (this.m_arColors == null)
				{
					return 0;
				}
				return this.m_arColors.Count;
			}
		}

		// ***********************************************************************
		public Color GetColor(int index)
		{
			// Colors are stored as ARGB integers, so each lookup rebuilds a Color. An index
			// outside the table throws from the ArrayList indexer.
			return Color.FromArgb((int)this.m_arColors[index]);
		}

		// ***********************************************************************
		public FontEntry GetFont(int index)
		{
			return (FontEntry)this.m_arGenericFontEntry[index];
		}

		// ***********************************************************************
		public ArrayList GetFontList()
		{
			// Returns the live list, so changes made by the caller affect this document's font
			// table.
			return this.m_arGenericFontEntry;
		}

		// ***********************************************************************
		public void ExternalMergeFont(FontEntry fontEntry, out int destIndex)
		{
			// Always appends, even when an equal entry exists, and returns the new index. SetFont
			// and SetSymbolFont search the table before adding.
			if (this.m_arGenericFontEntry == null)
				this.m_arGenericFontEntry = new ArrayList();
			destIndex = this.m_arGenericFontEntry.Add(fontEntry);
		}

		// ***********************************************************************
		public void ExternalMergeStyle(string styleName, int styleid, ParaFormat paraFormat, out int destIndex)
		{
			// Finds the style by name or adds it with the given id, then assigns paraFormat to it
			// directly, so the style holds the caller's object.
			int idx = this.m_Styles.FindStyleIndex(styleName);
			if (idx == -1)
				idx = this.m_Styles.AddStyle(styleName, styleid);
			this.m_Styles[idx].ParagraphProps = paraFormat;
			destIndex = idx;
			// 'consolidate' the CP, BP index
			if (idx == 0)
				this.m_Styles[0].ParagraphProps.CharProps.CopyTo(this.m_CharFmt);
		}

		// ***********************************************************************
		public void ExternalMergeColor(Color color, out int destIndex)
		{
			// Colors are deduplicated by ARGB value: merging the same color twice returns the same
			// index.
			int idx = this.m_arColors.IndexOf(color.ToArgb());
			if (idx != -1)
			{
				destIndex = idx;
				return;
			}
			destIndex = this.m_arColors.Add(color.ToArgb());
		}

		// ***********************************************************************
		public bool ExternalPagenoInsersionPending
		{
			// Always false.
			get { return false; }
		}

		// ***********************************************************************
		internal PictureCollection PictCache
		{
			get	{ return this.m_PictCache; }
		}

		// ***********************************************************************
		public void SetDefaultTabWidth(int val)
		{
			// These setters write into the section values only and do not mark the layout dirty.
			this.m_Sect.m_defaultTabWidth = val;
		}
		// ***********************************************************************
		public void SetWidowCtrl(bool val)
		{
			this.m_Sect.m_widowControl = val;
		}

		// ***********************************************************************
		public void SetLeftMargin(int val)
		{
			this.m_Sect.m_marginLeft = val;
		}

		// ***********************************************************************
		public void SetRightMargin(int val)
		{
			this.m_Sect.m_marginRight = val;
		}

		// ***********************************************************************
		public void SetPaperWidth(int val)
		{
			this.m_Sect.m_pageWidth = val;
		}

		// ***********************************************************************
		public void SetPaperHeight(int val)
		{
			this.m_Sect.m_pageHeight = val;
		}

		// ***********************************************************************
		public void InsertPicture(Image image, App.Rtf.ImageState pictInfo)
		{
			// Inserts a char 0 placeholder at the cursor for the picture and shifts the other
			// structures by one. This happens before the picture entry is added, so the new entry
			// itself is not shifted.
			this.m_bufDoc.Insert(this.m_iPos, (char)0);
			this.m_bufFmtChar.ShiftForInsert(this.m_iPos, 1);
			this.m_bufFmtPara.ShiftRunsAfter(this.m_iPos, 1);
			this.m_PictCache.ShiftPositions(this.m_iPos, 1);

			ModifierList pict = new ModifierList();
			// The placeholder's run carries only the special flag. Any pending character modifiers
			// are discarded rather than applied.
			pict.SetCharSpecialFlag(true);
			int i;
			if (!this.m_bufFmtChar.ApplyModifier(this.m_iPos, 1, pict, out i))
			{
				this.m_bufFmtChar.InsertRun(this.m_iPos, 1, pict, i);
			}
			this.m_FmtChar.ClearData();
			this.m_bFmtModified = false;

			this.m_PictCache.Insert(this.m_iPos, image, pictInfo);
			this.m_iPos++;
		}


		// ***********************************************************************
		public int NumStyles
		{
			get
			{
				// Counts paragraph runs; the result is 0 when the list is missing or empty.
				if (this.m_bufFmtPara == null ||
					this.m_bufFmtPara.GetRunCount() == 0)
					return 0;

				return this.m_bufFmtPara.GetRunCount();
			}
		}

		// ***********************************************************************
		public int GetLength()
		{
			return (int)this.m_bufDoc.m_cpNumChars;
		}

		// ***********************************************************************
		public string GetText(int start, int len)
		{
			// Clamps the request to the buffer. Example: with 10 characters, start 7 and len 5
			// read 3 characters. Start 10 gives len 0 and an empty string, and a start past 10
			// returns empty at once.
			if (start > this.m_bufDoc.m_cpNumChars)
			{
				return string.Empty;
			}
			if (start + len > this.m_bufDoc.m_cpNumChars)
			{
				len = (int)(this.m_bufDoc.m_cpNumChars - start);
			}
			if (len == 0)
			{
				return string.Empty;
			}
			return this.m_bufDoc.getText(start, len);
		}

		// ***********************************************************************
		public void SetCursor(int pos)
		{
			// Moves the cursor without bounds checks; the next External or Insert call writes
			// there.
			this.m_iPos = pos;
		}

		// ***********************************************************************
		public ParagraphRuns GetParagraphRuns(int paraIndex)
		{
			// Builds the character runs of one paragraph. The paragraph spans from just after the
			// previous paragraph's mark to just before its own, so its mark is excluded, and an
			// empty paragraph returns null. Example: with runs at 4 and 10, paragraph 1 has off 5
			// and cpLen 5, covering positions 5 to 9.
			FormattingRunList.FormattingRun pFP = this.m_bufFmtPara.GetRun(paraIndex);
			int off = 0;
			if (paraIndex != 0)
			{
				off = this.m_bufFmtPara.GetRun(paraIndex - 1).CharPosition + 1;
			}
			int cpLen = pFP.CharPosition - off;
			if (cpLen == 0)
			{
				return null;
			}

			// first, get total count
			ModifierEntry pTRun = this.m_bufFmtChar.FindRunAt(off);
			ModifierEntry pTRun2 = pTRun;
			int totalCount = 0;
			if (pTRun == null)
			{
				totalCount = 1;
			}
			else
			{
				// The next run is looked up at RangeStart plus RangeEnd, so runs are chained by
				// that sum. This loop counts runs that end inside the paragraph.
				while (pTRun2 != null && pTRun2.RangeStart + pTRun2.RangeEnd - 1 < off + cpLen)
				{
					totalCount++;
					pTRun2 = this.m_bufFmtChar.FindRunAt(pTRun2.RangeStart + pTRun2.RangeEnd);
				}

				// A run that starts inside the paragraph but reaches past its end adds one clipped
				// entry.
				if (pTRun2 != null)
				{
					if (pTRun2.RangeStart + pTRun2.RangeEnd - 1 <= off + cpLen
						|| pTRun2.RangeStart < off + cpLen)
					{
						totalCount++;
					}
				}
			}

			ParagraphRuns result = new ParagraphRuns();
			result.Document = this;

			result.Runs = new RunFormat[totalCount];
			result.Starts = new int[totalCount];
			result.Lengths = new int[totalCount];

			pTRun2 = pTRun;
			int cpInsertPos = off;
			int i = 0;
			// With no character run at the paragraph start, the whole paragraph is one run in its
			// style's character format.
			if (pTRun == null)
			{
				result.Runs[0] = new RunFormat();
				result.Runs[0].CharFormat = this.m_Styles[pFP.StyleIndex].ParagraphProps.CharProps;
				result.Runs[0].Flags = 0;
				result.Starts[0] = cpInsertPos;
				result.Lengths[0] = cpLen;
				return result;
			}

			while (pTRun2 != null)
			{
				if (pTRun2.RangeStart + pTRun2.RangeEnd - 1 >= off + cpLen)
					break;

				result.Runs[i] = new RunFormat();

				// A run without modifiers shares the style's CharFormat object, while a run with
				// modifiers gets its own copy with the modifiers applied.
				if (pTRun2.Modifiers == null)
				{
					result.Runs[i].Flags = 0;
					result.Runs[i].CharFormat = this.m_Styles[pFP.StyleIndex].ParagraphProps.CharProps;
				}
				else
				{
					pTRun2.Modifiers.CollectFlags(ref result.Runs[i].Flags);

					CharFormat charFormat = new CharFormat();
					result.Runs[i].CharFormat = charFormat;
					this.m_Styles[pFP.StyleIndex].ParagraphProps.CharProps.CopyTo(charFormat);
					pTRun2.Modifiers.ApplyToCharacter(charFormat);
				}

				// Each entry starts where the previous one ended, so the first entry starts at off
				// even when its run began earlier.
				result.Starts[i] = cpInsertPos;

				if (pTRun2.RangeStart + pTRun2.RangeEnd > off + cpLen)
					result.Lengths[i] = off + cpLen - cpInsertPos;
				else
					result.Lengths[i] = pTRun2.RangeStart + pTRun2.RangeEnd - cpInsertPos;

				cpInsertPos = pTRun2.RangeStart + pTRun2.RangeEnd;
				i++;
				pTRun2 = this.m_bufFmtChar.FindRunAt(pTRun2.RangeStart + pTRun2.RangeEnd);
			}

			// A last run that crosses the paragraph end is added with its length cut at that end.
			if (pTRun2 != null)
			{
				if (pTRun2.RangeStart + pTRun2.RangeEnd - 1 <= off + cpLen
					|| pTRun2.RangeStart < off + cpLen)
				{
					result.Runs[i] = new RunFormat();

					if (pTRun2.Modifiers == null)
					{
						result.Runs[i].Flags = 0;
						result.Runs[i].CharFormat = this.m_Styles[pFP.StyleIndex].ParagraphProps.CharProps;
					}
					else
					{
						pTRun2.Modifiers.CollectFlags(ref result.Runs[i].Flags);

						CharFormat charFormat = new CharFormat();
						result.Runs[i].CharFormat = charFormat;
						this.m_Styles[pFP.StyleIndex].ParagraphProps.CharProps.CopyTo(charFormat);
						pTRun2.Modifiers.ApplyToCharacter(charFormat);
					}

					result.Starts[i] = cpInsertPos;

					result.Lengths[i] = off + cpLen - cpInsertPos;
				}
			}

			return result;
		}

		// ***********************************************************************
		public ParagraphInfo GetParagraphInfo(int paraIndex)
		{
			// Paragraph format of the run at paraIndex: the style's properties plus the run's
			// modifiers, merged by ParagraphInfo.
			FormattingRunList.FormattingRun pFP = this.m_bufFmtPara.GetRun(paraIndex);
			int iStyle = pFP.StyleIndex;
			ModifierList list = pFP.Modifiers;

			ParagraphInfo result = new ParagraphInfo(this, iStyle, list);

			return result;
		}

		// ***********************************************************************
		public string GetAllText()
		{
			return this.m_bufDoc.getText(0, (int)this.m_bufDoc.m_cpNumChars);
		}

		// Layout Management ***************************************************
		/// <summary>
		/// True for a right-to-left document.
		/// </summary>
		internal bool RightToLeft
		{
			// Read from the section values, which start as left-to-right.
			get { return this.m_Sect.m_rightToLeft; }
		}

		public StyleSheet Styles
		{
			get { return this.m_Styles; }
		}

		// ***********************************************************************
		public bool WordWrap
		{
			// Reads and writes m_bUseWidowCtrl. A change marks the layout dirty, so the next draw
			// or measure rebuilds it.
			get { return this.m_bUseWidowCtrl; }
			set
			{
				this.m_bUseWidowCtrl = value;
				this.m_bLayoutDirty = true;
			}
		}

		// ***********************************************************************
		private void InternalRelayoutDoc(float width)
		{
			// Rebuilds the layout at width: the old layout releases its references and the tables
			// arrange their rows. A new TextLayout is then built over the document's buffers, run
			// lists, fonts, colors and tables before its height is computed.
			this.m_fDocWidth = width;
			if (this.m_Layout != null)
			{
				this.m_Layout.ResetReferences();
			}
			this.m_Tables.LayoutPending = this.m_HoldPageBreak;

			this.m_Tables.ArrangeRows(width);
			this.m_Layout = new TextLayout(
				this.m_Sect,
				this.m_Styles,
				this.m_arGenericFontEntry,
				this.m_bufFmtPara,
				this.m_bufFmtChar,
				this.m_bufDoc,
				this.m_PictCache,
				this.m_arColors,
				this.m_Tables);
			this.m_Layout.ComputeLayoutHeight(width, this.WordWrap);

			// If any table overflows the width, rows are fitted to it, and the whole layout is
			// built and measured a second time.
			if (this.m_Tables.MarkOverflowingTables(width))
			{
				this.m_Tables.ApplyWidthToRows(width);
				this.m_Layout = new TextLayout(
					this.m_Sect,
					this.m_Styles,
					this.m_arGenericFontEntry,
					this.m_bufFmtPara,
					this.m_bufFmtChar,
					this.m_bufDoc,
					this.m_PictCache,
					this.m_arColors,
					this.m_Tables);
				this.m_Layout.ComputeLayoutHeight(width, this.WordWrap);
			}
		}

		/// <summary>
		/// Renders the document into a graphics context.
		/// </summary>
		/// <param name="g"><see cref="Graphics"/> context to render with.</param>
		/// <param name="Location">Base render location.</param>
		/// <param name="width">The width of the rendered document.</param>
		/// <param name="startPosY">Marks the start of (nested band) rendering area.</param>
		/// <param name="endPosY">Marks the end of (nested band) rendering area.</param>
		public void Draw(Graphics g, PointF Location, float width, float startPosY, float endPosY)
		{
			// Draw sets the hold flag to true and DrawPage sets it to false. Switching between
			// them alone does not force a rebuild, because the flag only reaches the tables when
			// InternalRelayoutDoc runs.
			m_HoldPageBreak = true;
			this.InternalCheckLayout(width);
			RectangleF rect = new RectangleF(Location.X, Location.Y, width, 100);
			this.m_Layout.Draw(g, rect, startPosY, endPosY);
		}

		/// <summary>
		/// Rebuilds when the layout is dirty, when the width differs by any amount, or when no
		/// layout exists yet. Example: after a layout at 300, a request for 300.5 rebuilds, while
		/// another request for 300 with no edits reuses the layout.
		/// </summary>
		private void InternalCheckLayout(float docWidth)
		{
			if ((this.m_bLayoutDirty || (this.m_fDocWidth != docWidth))
				|| (this.m_Layout == null))
			{
				this.InternalRelayoutDoc(docWidth);
				this.m_bLayoutDirty = false;
			}
		}

		// ***********************************************************************
		public float GetLayoutHeight(float docWidth)
		{
			// Height of the layout at docWidth, rebuilt first if needed.
			this.InternalCheckLayout(docWidth);
			return this.m_Layout.LayoutHeight;
		}

		// ***********************************************************************
		public float GetPositionOffset(float docWidth, float pos)
		{
			// Offset the layout reports for pos at docWidth, rebuilt first if needed.
			this.InternalCheckLayout(docWidth);
			float height = this.m_Layout.GetOffsetAt(pos);
			return height;
		}

		// ***********************************************************************
		public void DrawPage(DataDynamics.ActiveReports.Document.Page page, PointF pageOffset, float docWidth, float startOffset, float endOffset)
		{
			// Draws lines onto a report page between startOffset and endOffset, after making sure
			// the layout matches docWidth.
			m_HoldPageBreak = false;
			InternalCheckLayout(docWidth);
			this.m_Layout.DrawLines(page, pageOffset, docWidth, startOffset, endOffset);
		}

		#region Table Functions ****************************************************

		// ***********************************************************************
		public void ExternalTableStart()
		{
			// Starts a new table. Its layout is suspended until ExternalTableEnd, the cursor
			// position is stored in CurrentPage, and the table is added to m_Tables and made
			// current before a start marker is written.
			m_TableFormat = new ReportTable();
			m_TableFormat.SuspendLayout();
			m_TableFormat.CurrentPage = m_iPos;
			m_Tables.AddTable(m_TableFormat);
			this.ExternalInsertChar(TableStartMark);
		}

		// ***********************************************************************
		public void ExternalTableStart(ReportTable table)
		{
			// Same as the parameterless overload for a caller-built table. The current table is
			// read back from the collection's last slot after adding.
			table.SuspendLayout();
			table.CurrentPage = m_iPos;
			m_Tables.AddTable(table);
			m_TableFormat = m_Tables[m_Tables.Count - 1];
			this.ExternalInsertChar(TableStartMark);
		}

		// ***********************************************************************
		public void ExternalInsertTableRow(BoxStyle tableRow)
		{
			// Rows are ignored outside a table. HTML tables add the row and a row marker only,
			// because their cells write their own start markers.
			if (m_TableFormat == null)
				return;

			if (m_TableFormat.IsHtmlTable)
			{
				m_curRowIdx = m_TableFormat.Rows.Add(tableRow);
				this.ExternalInsertChar(RowStartMark);
				return;
			}

			// For RTF without a row definition, the previous row is cloned, or an empty row is
			// used for the first row. m_curCellIdx is set to the clone's last cell index so that
			// ExternalTableCellEnd can count down over the cells the row already has.
			if (tableRow == null)
			{
				tableRow = new BoxStyle();
				if (m_curRowIdx == -1)
					tableRow = new BoxStyle();
				else
					tableRow = m_TableFormat.CloneRow(m_curRowIdx);
				m_curCellIdx = tableRow.Cells.Count - 1;
				m_curRowIdx = m_TableFormat.Rows.Add(tableRow);
			}
			else
				m_curRowIdx = m_TableFormat.Rows.Add(tableRow);

			// RTF rows open their first cell here: a row marker, then a cell start marker, with
			// the position just after it kept in m_rowCellStart.
			this.ExternalInsertChar(RowStartMark);
			this.ExternalInsertChar(CellStartMark);
			m_rowCellStart = m_iPos;
		}

		// ***********************************************************************
		public void ExternalTableRowEnd()
		{
			// Writes the row end marker without checking for a current table.
			this.ExternalInsertChar(RowEndMark);
		}

		// ***********************************************************************
		public void ExternalInsertTableCell(TableCell tableCell)
		{
			if (m_TableFormat == null)
				return;

			// In RTF mode the cell is registered with its row but writes no marker;
			// ExternalTableCellEnd sets its text range later. A cell that starts a vertical merge
			// is recorded in RowSpanInfos with its row and cell index.
			if (!m_TableFormat.IsHtmlTable)
			{
				tableCell.Content = this;
				if (m_rowCellStart != -1)
					tableCell.ColumnStart = m_rowCellStart;
				tableCell.Row = (BoxStyle)m_TableFormat.Rows[m_curRowIdx];
				m_curCellIdx = m_TableFormat.Rows[m_curRowIdx].Cells.Add(tableCell);

				if (tableCell.Format.IsVertMergeFirst)
					m_TableFormat.RowSpanInfos.Add(new ReportTable.CellPosition(m_curRowIdx, m_curCellIdx));
			}
			else
			{
				// In HTML mode the cell writes its own start marker, and its range begins just
				// after it.
				tableCell.Content = this;
				tableCell.Row = (BoxStyle)m_TableFormat.Rows[m_curRowIdx];
				m_TableFormat.Rows[m_curRowIdx].Cells.Add(tableCell);
				this.ExternalInsertChar(CellStartMark);
				m_rowCellStart = m_iPos;
				tableCell.ColumnStart = m_iPos;
			}
		}

		// ***********************************************************************
		public void ExternalTableCellEnd()
		{

			if (m_TableFormat == null)
				return;

			// RTF cells close in index order, driven by a count that m_curCellIdx gives down.
			// Example with 3 defined cells and m_curCellIdx 2: ncells is 0, so cell 0 gets start
			// m_rowCellStart and end at the cursor, the index drops to 1 and a new start marker
			// follows. The next call closes cell 1, which starts at cell 0's end plus 2. The call
			// after that closes cell 2, the index becomes -1, and no start marker is written.
			if (!m_TableFormat.IsHtmlTable)
			{
				int ncells = m_TableFormat.Rows[m_curRowIdx].Cells.Count;
				int tmpCurIdx = m_curCellIdx;

				if (tmpCurIdx < 0)
					tmpCurIdx = 0;

				ncells = ncells - tmpCurIdx - 1;

				// Put the pending start pos into the last complete cell's end tag.
				if (ncells > 0)
				{
					// Skips the end marker of the previous cell and the start marker written after
					// it, two positions in total.
					m_rowCellEnd = ((TableCell)m_TableFormat.Rows[m_curRowIdx].Cells[ncells - 1]).ColumnEnd;
					m_rowCellEnd = m_rowCellEnd + 1 + 1;
				}
				else
					m_rowCellEnd = m_rowCellStart;

				// Get the new cell in question
				if (ncells < 0 || ncells > m_TableFormat.Rows[m_curRowIdx].Cells.Count)
					return;
				TableCell tableCell = (TableCell)(m_TableFormat.Rows[m_curRowIdx].Cells[ncells]);
				tableCell.ColumnStart = m_rowCellEnd;
				tableCell.ColumnEnd = m_iPos;
				m_curCellIdx--;
				this.ExternalInsertChar(CellEndMark);

				// start the next cell with no content yet
				if (m_curCellIdx >= 0)
				{
					this.ExternalInsertChar(CellStartMark);
					m_rowCellStart = m_iPos;
				}
			}
			else
			{
				// In HTML mode the most recently added cell is the one that closes.
				int ncells = m_TableFormat.Rows[m_curRowIdx].Cells.Count;
				TableCell tableCell = (TableCell)(m_TableFormat.Rows[m_curRowIdx].Cells[ncells - 1]);
				tableCell.ColumnEnd = m_iPos;
				this.ExternalInsertChar(CellEndMark);
			}

		}

		// ***********************************************************************
		public void ExternalTableEnd()
		{
			if (m_TableFormat == null)
				return;

			// EndPosition is the cursor before the end marker. A paragraph mark follows the
			// marker, and the table's layout resumes only after both are written.
			m_TableFormat.EndPosition = m_iPos;
			this.ExternalInsertChar(TableEndMark);
			this.ExternalEndParagraph();

			m_TableFormat.EndLayoutSuspend();
		}

		// ***********************************************************************
		internal void ExternalSetCellValignment(TableCell cell, int cellIndex)
		{
			if (cell == null)
				return;

			// Finds the cell with the same count-down index that ExternalTableCellEnd uses and
			// copies the alignment code to it. The code maps 0, 1 and 2 to Near, Center and Far,
			// and any other value to Near. Failures such as a bad index are swallowed.
			int ncells = m_TableFormat.Rows[m_curRowIdx].Cells.Count;
			int tmpCurIdx = this.m_curCellIdx;

			if (tmpCurIdx < 0)
				tmpCurIdx = 0;

			tmpCurIdx = ncells - tmpCurIdx - 1;
			if (tmpCurIdx > ncells)
				return;

			try
			{
				((TableCell)m_TableFormat.Rows[m_curRowIdx].Cells[tmpCurIdx]).Format.m_alignment = cell.Format.m_alignment;
				DataDynamics.ActiveReports.CellAlignmentTypes textAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Near;
				switch (cell.Format.m_alignment)
				{
					case 0:
						textAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Near;
						break;
					case 1:
						textAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Center;
						break;
					case 2:
						textAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Far;
						break;
					default:
						textAlign = DataDynamics.ActiveReports.CellAlignmentTypes.Near;
						break;
				}
				((TableCell)m_TableFormat.Rows[m_curRowIdx].Cells[tmpCurIdx]).Attributes2.Align = textAlign;
			}
			catch (Exception)
			{
			}
		}

		#endregion

		// *** User Field Support *************************************************

		// ***********************************************************************
		internal void ParseFields()
		{
			// Scans the buffer for "[!" followed by the next "]" and adds a MergeField named by
			// the text between them. Example: in "a[!Name]b" the field has Start 1, Length 7 and
			// the name "Name". A marker with no closing bracket is skipped, and the list is
			// rebuilt from empty on each call.
			if (!this.m_bFieldProcessing)
				return;

			this.m_arrFields = new ArrayList();
			long lTextLen = this.m_bufDoc.m_cpNumChars;

			for (int i = 0; i < (lTextLen - 1); i++)
			{
				// Jumps straight to the next '[' and ends the scan when none remains; the loop's
				// own increment then resumes after it.
				int fs = this.m_bufDoc.IndexOf('[', i);
				if (fs == -1) // no more fields left in doc
				{
					return;
				}
				i = fs;
				if ((this.m_bufDoc.getTextAtPos(i) == '[') && (this.m_bufDoc.getTextAtPos(i + 1) == '!'))
				{
					// we found a field start marker
					// now we need to look for its end, and capture it in between
					int j;
					for (j = (i + 2); j < lTextLen; j++)
					{
						if (this.m_bufDoc.getTextAtPos(j) == ']')
							break;
					}
					if (j != lTextLen)
					{
						MergeField rtlf = new MergeField();
						rtlf.Owner = this;
						rtlf.FieldName = this.m_bufDoc.getText(i + 2, j - i - 2);
						rtlf.Start = i;
						rtlf.Length = (j - i) + 1;
						m_arrFields.Add(rtlf);
					}
				}
			}
		}

		// ***********************************************************************
		internal void UpdateFields(object obj)
		{
			// Runs once per document until fieldsEvaluated is reset. Each field is looked up by
			// name, a null or empty value becomes a single space, and ReplaceField writes it into
			// the text. An exception for one field skips only that field; this includes the case
			// where obj is not a field collection and the lookup hits null. The flag is still set
			// at the end.
			if (m_arrFields == null)
				return;

			if (this.fieldsEvaluated) return;

			DataDynamics.ActiveReports.FieldCollection fs = obj as DataDynamics.ActiveReports.FieldCollection;
			foreach (MergeField curField in this.m_arrFields)
			{
				try
				{
					DataDynamics.ActiveReports.Field curData = fs[curField.FieldName];
					if (curData != null)
					{
						if (curData.Value != null)
						{
							string strVal = curData.Value.ToString();
							if (strVal != null && strVal != string.Empty)
							{
								curField.Value = strVal;
							}
							else
							{
								curField.Value = " ";
							}
						}
						else
						{
							curField.Value = " ";
						}
						this.ReplaceField(curField.FieldName, curField.Value);
					}
				}
				catch (Exception) //invalid field name
				{
				}
			}
			this.fieldsEvaluated = true;
		}

		// ***********************************************************************
		// update the positions of the Field after charactor addition/deletion
		private void InternalShiftIndexes(int pos, int delta)
		{
			// Keeps field positions in step with an edit of delta characters at pos. Fields ending
			// before pos are untouched, fields starting after pos move, and a field containing pos
			// grows or shrinks. Example: a field at Start 10, Length 7 becomes Start 12 after two
			// characters are inserted at 5, and Length 8 after one is inserted at 12.
			if (this.m_arrFields == null)
			{
				return;
			}
			int iRtlFieldCount = this.m_arrFields.Count;
			for (int i = 0; i < iRtlFieldCount; i++)
			{
				MergeField curField = (MergeField)this.m_arrFields[i];
				if ((curField.Start + curField.Length) >= pos)
				{
					if (curField.Start > pos)
					{
						curField.Start += delta;
					}
					else
					{
						curField.Length += delta;
					}
				}
			}
		}

		internal ArrayList GetFields()
		{
			// Returns the live field list, which is null until ParseFields runs with field
			// processing on.
			return this.m_arrFields;
		}

		// ********* External APIs **************
		// ***********************************************************************
		public void ReplaceField(string FieldName, string replaceString)
		{
			if (!this.m_bFieldProcessing)
			{
				return;
			}

			// A merged value is no edit of the text: the RTF it was given (with its fields) stays.
			string source = this.Text;
			// Every field whose name matches case-insensitively is resized to the new value and
			// overwritten in place. Example: "[!Name]" of length 7 replaced by "Bob" deletes 4
			// characters at its start and overwrites the remaining 3. A 15-character value instead
			// inserts 8 spaces after the field's first character and then overwrites all 15.
			int iRtlFieldCount = (this.m_arrFields == null) ? 0 : this.m_arrFields.Count;
			for (int i = 0; i < iRtlFieldCount; i++)
			{
				MergeField curField = (MergeField)this.m_arrFields[i];
				if (string.Compare(FieldName, curField.FieldName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					int delta;
					int newlength = replaceString.Length;
					delta = newlength - curField.Length;
					int pos = (int)curField.Start;
					if (delta > 0)
					{
						// Spaces go in after the field's first character so the field still
						// contains the insert point, and InternalShiftIndexes grows its length
						// instead of moving it. The length is set exactly right after.
						this.InsertTextAt(pos + 1, new string(' ', delta));
					}
					else if (delta < 0)
					{
						this.DeleteRange(pos, -delta);
					}
					this.m_bufDoc.Overwrite(pos, replaceString);
					curField.Length = newlength;
					curField.Dirty = true;
					curField.ValueLength = newlength;

					// Tables move their content positions by the same delta as the text.
					this.m_Tables.ShiftContent(pos, delta);
				}
			}
			this.textCache = source;
		}

		// ***********************************************************************
		public int FindFirstOf(char[] characterSet)
		{
			return FindFirstOfAt(characterSet, 0);
		}

		// ***********************************************************************
		public int FindFirstOfAt(char[] characterSet, int start)
		{
			// Returns the smallest position at which any character of the set occurs from start,
			// or -1. Example: with 'a' found at 7 and 'b' at 3, the result is 3; an empty set
			// returns -1.
			int first = -1;
			int cnt;
			int i;

			cnt = characterSet.Length;
			for (i = 0; i < cnt; i++)
			{
				int pos = this.m_bufDoc.IndexOf(characterSet[i], start);
				if (first == -1)
					first = pos;
				else if (pos != -1 && pos < first)
					first = pos;
			}

			return first;
		}

		// ***********************************************************************
		public int FindString(string str, int start)
		{
			return this.m_bufDoc.IndexOf(str, start);
		}

		// ***********************************************************************
		public int FindStringWith(string str, int start, FindOptions findOptions)
		{
			// Delegates the search, with its options, to the text buffer.
			return this.m_bufDoc.Find(str, start, findOptions);
		}

		// ***********************************************************************
		public void SetFieldValue(MergeField inField)
		{
			// Sets the value on every field whose name matches case-insensitively; the document
			// text is not changed.
			int iRtlFieldCount = this.m_arrFields.Count;
			for (int i = 0; i < iRtlFieldCount; i++)
			{
				MergeField curField = (MergeField)this.m_arrFields[i];

				if (string.Compare(inField.FieldName, curField.FieldName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					curField.Value = inField.Value;
				}

			}
		}

		// ***********************************************************************
		public int GetParagraphEnd(int cp)
		{
			// Returns the position just after the previous paragraph's mark, where the paragraph
			// holding cp begins, or 0 for the first paragraph.
			int paraIndex = this.m_bufFmtPara.FindRunIndex(cp);
			if (paraIndex == 0)
				return 0;

			return this.m_bufFmtPara.GetRun(paraIndex - 1).CharPosition + 1;
		}

		// ***********************************************************************
		private int ExternalGetTOCFontIndex(string fontName, int charSet)
		{
			// Linear search for an exact charset and exact name; returns -1 when no entry matches
			// or the list is null.
			if (this.m_arGenericFontEntry != null)
			{
				int iFontCount = this.m_arGenericFontEntry.Count;
				for (int i = 0; i < iFontCount; i++)
				{
					FontEntry curFontEntry = (FontEntry)this.m_arGenericFontEntry[i];
					if (curFontEntry.m_charset == charSet && curFontEntry.m_name == fontName)
					{
						return i;
					}
				}
			}
			return -1;
		}

		// ***********************************************************************
		private void InternalGetTextRunFmt(int cp, int len, out ModifierEntry textRun, out CharFormat charFormat)
		{
			// Resolves the character format at cp. With no run covering cp, it returns a copy of
			// the paragraph style's character properties; otherwise ResolveProperties applies the
			// run's modifiers over that style.
			textRun = this.m_bufFmtChar.FindRunAt(cp);
			FormattingRunList.FormattingRun pFP = this.m_bufFmtPara.FindRun(cp);
			CharFormat mspFp = this.m_Styles[pFP.StyleIndex].ParagraphProps.CharProps;

			if ((textRun == null) || (cp < textRun.RangeStart))
			{
				//Char fmt has not been available
				charFormat = new CharFormat();
				mspFp.CopyTo(charFormat);
			}
			else
			{
				charFormat = this.m_bufFmtChar.ResolveProperties(mspFp, textRun);
			}
		}

		// ***********************************************************************
		private void InternalGetFullParaFmt(int cp, out ModifierEntry textRun, out ParaFormat paraFormat)
		{
			// Starts from a copy of the paragraph style's properties and applies the modifiers of
			// the character run at cp when that run covers it.
			textRun = this.m_bufFmtChar.FindRunAt(cp);
			FormattingRunList.FormattingRun pFP = this.m_bufFmtPara.FindRun(cp);
			ParaFormat mspFP = this.m_Styles[pFP.StyleIndex].ParagraphProps;

			//Char fmt has not been available, use default one
			paraFormat = new ParaFormat();
			mspFP.CopyTo(paraFormat);

			if ((textRun != null) && (textRun.Modifiers != null) && (cp >= textRun.RangeStart))
				textRun.Modifiers.ApplyToParagraph(paraFormat);
		}

		// ***********************************************************************
		public object GetFontObject(int cp, int len)
		{
			ModifierEntry textRun;
			CharFormat charFormat;

			this.InternalGetTextRunFmt(cp, len, out textRun, out charFormat);

			// Returns null for a font index outside the table. The stored size is twice the point
			// size, as SetFont writes it, so 24 becomes a 12 point font. Bold, italic, any
			// non-zero underline and strikeout set the matching style bits.
			if (charFormat.m_fontTableIndex < 0 || charFormat.m_fontTableIndex >= this.m_arGenericFontEntry.Count)
				return null;

			FontEntry lgEntry = this.m_arGenericFontEntry[charFormat.m_fontTableIndex] as FontEntry;

			FontStyle fs = FontStyle.Regular;

			if (charFormat.m_bold)
				fs |= FontStyle.Bold;
			if (charFormat.m_italic)
				fs |= FontStyle.Italic;
			if (charFormat.m_underline != 0)
				fs |= FontStyle.Underline;
			if (charFormat.m_strikeout)
				fs |= FontStyle.Strikeout;

			return new Font(lgEntry.m_name, charFormat.m_fontSize / 2.0f, fs);
		}

		// ***********************************************************************
		public void SetFont(int cp, int len, Font font)
		{
			if (this.m_arGenericFontEntry == null)
				this.m_arGenericFontEntry = new ArrayList();

			ModifierList modifiers = new ModifierList();
			// Reuses a font entry with the same name and GDI charset or adds one. It then writes
			// the index, the doubled point size and the four style flags as modifiers; for
			// example, a 10.5 point font is stored as 21.
			int iGenFontIndex = this.ExternalGetTOCFontIndex(font.Name, font.GdiCharSet);
			if (iGenFontIndex == -1)
			{
				FontEntry fontEntry = new FontEntry();
				fontEntry.m_charset = font.GdiCharSet;
				fontEntry.m_family = 0;
				fontEntry.m_name = font.Name;
				fontEntry.m_pitch = 0;
				this.ExternalMergeFont(fontEntry, out iGenFontIndex);
			}

			modifiers.SetCharFontIndex((short)iGenFontIndex);
			modifiers.SetCharFontSize((short)(font.SizeInPoints * 2));
			modifiers.SetCharBold(font.Bold);
			modifiers.SetCharItalic(font.Italic);
			modifiers.SetCharStrike(font.Strikeout);
			modifiers.SetCharUnderline((byte)(font.Underline ? 1 : 0));

			int fcmod;
			// When ApplyModifier cannot merge, EnforceChangeToCharFormat rebuilds the list from
			// the current character format before the new run is inserted at the reported index.
			if (!this.m_bufFmtChar.ApplyModifier(cp, len, modifiers, out fcmod))
			{
				this.EnforceChangeToCharFormat(cp, modifiers);
				this.m_bufFmtChar.InsertRun(cp, len, modifiers, fcmod);
			}
		}

		// ***********************************************************************
		public object GetIndent(IndentType iType, int cp)
		{
			ModifierEntry ltmp;
			ParaFormat ltmqp;
			this.InternalGetFullParaFmt(cp, out ltmp, out ltmqp);

			// Indents are stored in units of 1/1440 and returned divided by 1440, so 720 comes
			// back as 0.5. An unknown type gives 0.
			switch (iType)
			{
				case IndentType.Left:
					return ltmqp.m_leftIndent / 1440.0f;
				case IndentType.Right:
					return ltmqp.m_rightIndent / 1440.0f;
				case IndentType.First:
					return ltmqp.m_firstLineIndent / 1440.0f;
			}
			return 0.0f;
		}

		// ***********************************************************************
		public void SetIndent(IndentType iType, int cp, int len, float indent)
		{
			// Clamps at MAX_INDENT before scaling by 1440 into a short. Example: 1.5 becomes 2160.
			if (indent >= MAX_INDENT)
			{
				indent = MAX_INDENT;
			}

			short si = (short)(indent * 1440.0f);

			ModifierList ltmqp = new ModifierList();
			switch (iType)
			{
				case IndentType.Left:
					ltmqp.SetParaRightIndent(si);
					break;
				case IndentType.Right:
					ltmqp.SetParaLeftIndent(si);
					break;
				case IndentType.First:
					ltmqp.SetParaFirstLine(si);
					break;
			}

			// The modifier is appended to the paragraph runs for the range given by cp and len,
			// not to the character runs.
			this.m_bufFmtPara.AppendModifiers(cp, len, ltmqp);
		}

		// ***********************************************************************
		public void SetAlignment(int cp, int len, byte jc)
		{
			ModifierList ltmqp = new ModifierList();
			// Same path as SetIndent, carrying the justification code.
			ltmqp.SetParaJustification(jc);
			this.m_bufFmtPara.AppendModifiers(cp, len, ltmqp);
		}

		// ***********************************************************************
		public object GetBackColor(int cp, int len)
		{
			ModifierEntry ltmp;
			CharFormat ltmqp;
			InternalGetTextRunFmt(cp, len, out ltmp, out ltmqp);

			// Reads the character format's m_color index and returns that color table entry as
			// stored, or Color.Empty when the index lies outside the table.
			short sIndex = ltmqp.m_color;
			if (sIndex >= 0 && sIndex < m_arColors.Count)
			{
				return m_arColors[sIndex];
			}
			return Color.Empty;
		}

		// ***********************************************************************
		public void SetBackColor(int cp, int len, Color color)
		{
			int fcmod;
			ModifierList modifiers = new ModifierList();
			int iCharFormatIndex;
			// An empty table first gets black at index 0, so a first non-black color lands at
			// index 1. Example: setting red on an empty table gives black 0 and red 1.
			if (m_arColors.Count == 0)
				ExternalMergeColor(Color.Black, out iCharFormatIndex);

			ExternalMergeColor(color, out iCharFormatIndex);
			modifiers.SetCharColor((short)iCharFormatIndex);

			if (!m_bufFmtChar.ApplyModifier(cp, len, modifiers, out fcmod))
			{
				EnforceChangeToCharFormat(cp, modifiers);
				m_bufFmtChar.InsertRun(cp, len, modifiers, fcmod);
			}
		}

		// ***********************************************************************
		public void SetOffset(int cp, int len, float offset)
		{
			ModifierList modifiers = new ModifierList();
			// The offset is clamped to ±20 and stored times 72, and GetOffset divides by 72 again.
			// Example: 0.5 is stored as 36, and 30 is clamped and stored as 1440.
			if (offset < -20.0f)
			{
				offset = -20.0f;
			}
			if (offset > 20.0f)
			{
				offset = 20.0f;
			}
			modifiers.SetCharVerticalPosition((short)(offset * 72.0f));

			int fcmod;
			if (!m_bufFmtChar.ApplyModifier(cp, len, modifiers, out fcmod))
			{
				EnforceChangeToCharFormat(cp, modifiers);
				m_bufFmtChar.InsertRun(cp, len, modifiers, fcmod);
			}
		}

		// ***********************************************************************
		public object GetOffset(int cp, int len)
		{
			ModifierEntry ltmp;
			CharFormat ltmqp;
			InternalGetTextRunFmt(cp, len, out ltmp, out ltmqp);

			return ltmqp.m_verticalOffset / 72.0f;
		}

		// ***********************************************************************
		public void SetProtected(int cp, int len, bool bProtect)
		{
			ModifierList modifiers = new ModifierList();
			// Protection is written through the emboss-flag modifier, which SyncCharFormat also
			// uses for m_protected; GetProtected reads it back from there.
			modifiers.SetCharEmbossFlag(bProtect);

			int fcmod;
			if (!m_bufFmtChar.ApplyModifier(cp, len, modifiers, out fcmod))
			{
				EnforceChangeToCharFormat(cp, modifiers);
				m_bufFmtChar.InsertRun(cp, len, modifiers, fcmod);
			}
		}

		// ***********************************************************************
		public object GetProtected(int cp, int len)
		{
			ModifierEntry ltmp;
			CharFormat ltmqp;
			InternalGetTextRunFmt(cp, len, out ltmp, out ltmqp);

			return ltmqp.m_protected;
		}

		// ***********************************************************************
		public object GetForeColor(int cp, int len)
		{
			ModifierEntry ltmp;
			CharFormat ltmqp;
			InternalGetTextRunFmt(cp, len, out ltmp, out ltmqp);

			// The foreground color comes from the highlight index, the field that SetForeColor
			// writes.
			short sIndex = ltmqp.m_highlightIndex;
			if (sIndex >= 0 && sIndex < m_arColors.Count)
			{
				return m_arColors[sIndex];
			}
			return Color.Empty;
		}

		// ***********************************************************************
		public void SetForeColor(int cp, int len, Color color)
		{
			int fcmod;
			ModifierList modifiers = new ModifierList();
			int iCharFormatIndex;

			if (m_arColors.Count == 0)
				ExternalMergeColor(Color.Black, out iCharFormatIndex);

			// Pure black is nudged to RGB (1,1,1) so that it gets its own table entry instead of
			// reusing the black at index 0. Example: black on an empty table yields black at 0,
			// (1,1,1) at 1, and highlight index 1.
			if (color == Color.Black)
			{
				color = Color.FromArgb(1, 1, 1);
			}
			ExternalMergeColor(color, out iCharFormatIndex);
			modifiers.SetCharHighlight((short)iCharFormatIndex);

			if (!m_bufFmtChar.ApplyModifier(cp, len, modifiers, out fcmod))
			{
				EnforceChangeToCharFormat(cp, modifiers);
				m_bufFmtChar.InsertRun(cp, len, modifiers, fcmod);
			}
		}

		// ***********************************************************************
		public string GetFontName(int cp, int len)
		{
			ModifierEntry charFmtSpan;
			CharFormat charFmt;
			this.InternalGetTextRunFmt(cp, len, out charFmtSpan, out charFmt);
			// Reads the font entry at the resolved font index; an index outside the table throws
			// from the ArrayList indexer.
			FontEntry fontEntry = (FontEntry)this.m_arGenericFontEntry[charFmt.m_fontTableIndex];
			return fontEntry.m_name;
		}

		// ***********************************************************************
		public void SetSymbolFont(int cp, int len, string fontName)
		{
			// Resolves the format at cp as InternalGetTextRunFmt does and switches it to a
			// "Symbol" entry with charset 2, adding that entry if missing. Syncing it turns the
			// difference from m_CharFmt into pending modifiers. Those modifiers are then applied
			// to the one character at cp.
			ModifierEntry pTRun = this.m_bufFmtChar.FindRunAt(cp);
			FormattingRunList.FormattingRun pFP = this.m_bufFmtPara.FindRun(cp);
			CharFormat mspFp = this.m_Styles[pFP.StyleIndex].ParagraphProps.CharProps;
			//Char fmt has not been available, use default one
			CharFormat charFormat;
			if ((pTRun == null) || (cp < pTRun.RangeStart))
			{
				charFormat = new CharFormat();
				mspFp.CopyTo(charFormat);
			}
			else
			{
				charFormat = this.m_bufFmtChar.ResolveProperties(mspFp, pTRun);
			}

			int symbolIndex = this.ExternalGetTOCFontIndex("Symbol", 2);
			if (symbolIndex == -1)
			{
				FontEntry symbolFont = new FontEntry();
				symbolFont.m_charset = 2;
				symbolFont.m_family = 0;
				symbolFont.m_name = "Symbol";
				symbolFont.m_pitch = 0;
				symbolIndex = this.m_arGenericFontEntry.Add(symbolFont);
			}

			charFormat.m_fontTableIndex = (short)symbolIndex;

			this.SyncCharFormat(charFormat);
			int fcmod;
			if (!this.m_bufFmtChar.ApplyModifier(cp, 1, this.m_FmtChar, out fcmod))
			{
				this.EnforceChangeToCharFormat(cp, this.m_FmtChar);
				this.m_bufFmtChar.InsertRun(cp, 1, this.m_FmtChar, fcmod);
			}
		}

		// ***********************************************************************
		public object Clone()
		{
			// Shallow copy: the clone shares the section values, buffers, run lists, styles,
			// pictures, tables, fonts, colors and fields with this document, so edits through
			// either show in both. Layout, caches, widths and table cell indexes start at their
			// defaults in the clone.
			RichTextDocument copy = new RichTextDocument();
			copy.m_Sect = this.m_Sect;
			copy.m_bufFmtChar = this.m_bufFmtChar;
			copy.m_bufFmtPara = this.m_bufFmtPara;
			copy.m_Styles = this.m_Styles;
			copy.m_bufDoc = this.m_bufDoc;
			copy.m_FmtChar = this.m_FmtChar;
			copy.m_PictCache = this.m_PictCache;
			copy.m_CharFmt = this.m_CharFmt;
			copy.m_arGenericFontEntry = this.m_arGenericFontEntry;
			copy.m_arColors = this.m_arColors;
			copy.m_iPos = this.m_iPos;
			copy.m_bFmtModified = this.m_bFmtModified;
			copy.m_TableFormat = this.m_TableFormat;
			copy.m_Tables = this.m_Tables;
			copy.fieldsEvaluated = this.fieldsEvaluated;
			copy.m_bFieldProcessing = this.m_bFieldProcessing;
			copy.m_arrFields = this.m_arrFields;

			return copy;
		}

		// Misc functions ******************************************************
		// Returns the code page used for the font at the given index.
		internal int GetCodePage(int fontIndex)
		{
			if (this.m_arGenericFontEntry == null)
			{
				//default to SJIS
				return 932;
			}

			// Out-of-range indexes and charsets 1 and 2 use the same fallback as a missing table.
			// Other charsets are mapped by RtfDecoder.charsetToCodePage.
			if (this.m_arGenericFontEntry.Count == 0 || fontIndex >= this.m_arGenericFontEntry.Count)
			{
				//default to SJIS
				return 932;
			}

			FontEntry fontEntry = this.m_arGenericFontEntry[fontIndex] as FontEntry;

			if (fontEntry.m_charset != 1 &&
				fontEntry.m_charset != 2)
			{
				int lcid = App.Rtf.RtfDecoder.charsetToCodePage(fontEntry.m_charset);
				return lcid;
			}

			// default to SJIS
			return 932;
		}	

		// ***********************************************************************
		// Structures ***********************************************************
		internal class PictureCollection
		{
			// Variables *********************************************************
			private ArrayList m_arPictures;
			// Constructors ******************************************************
			public PictureCollection()
			{
				// Keeps picture entries sorted by CharPosition, which Insert maintains and the
				// early exits in IndexOf and FindEntry rely on. Images are disposed when entries
				// are cleared or removed.
				this.m_arPictures = new ArrayList();
			}

			// external API ******************************************************
			public void Clear()
			{
				// Disposes each image before the entries are dropped.
				for (int i = 0; i < this.m_arPictures.Count; i++)
				{
					this.GetEntry(i).Image.Dispose();
					this.GetEntry(i).Image = null;
				}
				this.m_arPictures.Clear();
			}
			internal PictureEntry GetEntry(int index)
			{
				return (PictureEntry)this.m_arPictures[index];
			}
			// External APIs ********************************************************
			public int IndexOf(int cp)
			{
				// Returns the list index of the picture at exactly cp, stopping at the first entry
				// past cp; returns -1 otherwise.
				int count = this.m_arPictures.Count;
				for (int i = 0; i < count; i++)
				{
					PictureEntry curPct = (PictureEntry)this.m_arPictures[i];
					if (curPct.CharPosition > cp)
					{
						return -1;
					}
					else if (curPct.CharPosition == cp)
					{
						return i;
					}
				}
				return -1;
			}
			// External APIs ********************************************************
			private PictureEntry FindEntry(int cp)
			{
				int count = this.m_arPictures.Count;
				for (int i = 0; i < count; i++)
				{
					PictureEntry curPct = (PictureEntry)this.m_arPictures[i];
					if (curPct.CharPosition > cp)
					{
						return null;
					}
					else if (curPct.CharPosition == cp)
					{
						return curPct;
					}
				}
				return null;
			}

			// External APIs ********************************************************
			public SizeF GetSize(int cp)
			{
				// Returns the size in inches of the picture at cp, or zero when none. For kinds 1
				// and 6 the size starts as pixels over resolution. When both DataLength and
				// DataOffset are set, they replace it divided by 1440, and Position and TotalSize
				// then scale it as percentages. Kinds 0 and 3 return only an explicit size, and
				// every other case gives zero. Example: DataLength 2880 with Position 50 gives a
				// width of 1.
				PictureEntry curPict = this.FindEntry(cp);
				if (curPict != null)
				{
					SizeF szSize = new SizeF(0, 0);
					switch ((int)curPict.Info.Kind)
					{
						case 1:
						case 6:
							if (curPict.Image == null)
								return szSize;
							Size size = curPict.Image.Size;
							szSize.Width = (float)size.Width / (float)curPict.Image.HorizontalResolution;
							szSize.Height = (float)size.Height / (float)curPict.Image.VerticalResolution;
							if (curPict.Info.DataLength != -1 && curPict.Info.DataOffset != -1)
							{
								szSize.Width = curPict.Info.DataLength / (float)1440;
								szSize.Height = curPict.Info.DataOffset / (float)1440;
							}
							if (curPict.Info.Position != 100 || curPict.Info.TotalSize != 100)
							{
								szSize.Width *= (float)curPict.Info.Position / (float)100;
								szSize.Height *= (float)curPict.Info.TotalSize / (float)100;
							}
							return szSize;
						case 0:
						case 3:
							if (curPict.Image == null)
								return szSize;
							if (curPict.Info.DataLength != -1 && curPict.Info.DataOffset != -1)
							{
								szSize.Width = (float)curPict.Info.DataLength / (float)1440;
								szSize.Height = (float)curPict.Info.DataOffset / (float)1440;
								return szSize;
							}
							break;
					}
				}
				return new SizeF(0, 0);
			}
			// External APIs ********************************************************
			public void Draw(Graphics g, int pictureIndex, float x, float y)
			{
				// An explicit size is converted to device pixels through the graphics DPI and the
				// percentage scales. Example: DataLength 1440, DpiX 96 and Position 100 give a
				// width of 96 pixels. Without an explicit size, the image is drawn at its natural
				// size.
				PictureEntry curPict = this.GetEntry(pictureIndex);
				if (curPict.Info.DataLength != -1 && curPict.Info.DataOffset != -1)
				{
					int width = (int)((float)((float)curPict.Info.DataLength / (float)1440) * g.DpiX * curPict.Info.Position / 100);
					int height = (int)((float)((float)curPict.Info.DataOffset / (float)1440) * g.DpiY * curPict.Info.TotalSize / 100);
					g.DrawImage(curPict.Image, (int)x, (int)y, width, height);
					return;
				}
				if (curPict.Image != null)
				{
					g.DrawImage(curPict.Image, (int)x, (int)y);
				}
			}
			// External APIs ********************************************************
			public void DrawSafe(Graphics g, int pictureIndex, float x, float y)
			{
				// Same drawing as Draw, except that any exception is swallowed and the call simply
				// returns.
				try
				{
					PictureEntry curPict = this.GetEntry(pictureIndex);
					if (curPict.Info.DataLength != -1 && curPict.Info.DataOffset != -1)
					{
						int width = (int)((float)((float)curPict.Info.DataLength / (float)1440) * g.DpiX * curPict.Info.Position / 100);
						int height = (int)((float)((float)curPict.Info.DataOffset / (float)1440) * g.DpiY * curPict.Info.TotalSize / 100);
						g.DrawImage(curPict.Image, (int)x, (int)y, width, height);
					}
					else if (curPict.Image != null)
					{
						g.DrawImage(curPict.Image, (int)x, (int)y);
					}
				}
				catch (Exception)
				{
				}
			}

			// External APIs ********************************************************
			public void DrawToPage(DataDynamics.ActiveReports.Document.Page page, int pictureIndex, float x, float y)
			{
				// Page drawing uses inch sizes computed as in GetSize, and each call passes the
				// page its own clone of the image.
				PictureEntry curPict = this.GetEntry(pictureIndex);
				if (curPict.Info.DataLength != -1 && curPict.Info.DataOffset != -1)
				{
					Size size = curPict.Image.Size;
					SizeF szSize = new SizeF((float)size.Width / (float)curPict.Image.HorizontalResolution, (float)size.Height / (float)curPict.Image.VerticalResolution);

					if (curPict.Info.DataLength != -1 && curPict.Info.DataOffset != -1)
					{
						szSize.Width = curPict.Info.DataLength / (float)1440;
						szSize.Height = curPict.Info.DataOffset / (float)1440;
					}
					if (curPict.Info.Position != 100 || curPict.Info.TotalSize != 100)
					{
						szSize.Width *= (float)curPict.Info.Position / (float)100;
						szSize.Height *= (float)curPict.Info.TotalSize / (float)100;
					}
					if (curPict.Image != null) page.DrawImage((Image)curPict.Image.Clone(), x, y, szSize.Width, szSize.Height);
				}
				else if (curPict.Image != null)
					page.DrawImage((Image)curPict.Image.Clone(), x, y, curPict.Image.Width / (float)curPict.Image.HorizontalResolution, curPict.Image.Height / (float)curPict.Image.VerticalResolution);
			}
			// External APIs ********************************************************
			public void ShiftPositions(int cp, int nChars)
			{
				// Walks back from the end to the last entry before cp, then adds nChars to every
				// entry after it, so a picture exactly at cp moves too. Example: positions 2, 5
				// and 9 with cp 5 and nChars 1 become 2, 6 and 10.
				int count = this.m_arPictures.Count;
				int i = count - 1;
				for (; i >= 0; i--)
				{
					if (cp > GetEntry(i).CharPosition)
						break;
				}

				i++;

				for (; i < count; i++)
				{
					GetEntry(i).CharPosition += nChars;
				}
			}
			// External APIs ********************************************************
			public void RemoveRange(int cp, int nChars)
			{
				// Skips entries before cp, disposes and removes those inside the range, and moves
				// the rest back. Example: positions 2, 5 and 9 with cp 4 and nChars 3 leave 2 and
				// 6.
				int count = this.m_arPictures.Count;
				int i = 0;

				// skip the pictures before the range
				while (i < count && cp > GetEntry(i).CharPosition)
					i++;

				// delete the pictures inside the range
				while (i < count && GetEntry(i).CharPosition < cp + nChars)
				{
					GetEntry(i).Image.Dispose();
					this.m_arPictures.RemoveAt(i);
					count--;
				}

				// move the pictures after the range
				for (; i < count; i++)
				{
					GetEntry(i).CharPosition -= nChars;
				}
			}
			// External APIs ********************************************************
			public void Insert(int cp, Image image, App.Rtf.ImageState pictInfo)
			{
				// Inserts before the first entry at or after cp, which keeps the list ordered.
				int count = this.m_arPictures.Count;
				int i = 0;
				for (; i < count; i++)
				{
					if (cp <= GetEntry(i).CharPosition)
						break;
				}
				this.m_arPictures.Insert(i, new PictureEntry(cp, image, pictInfo));
			}

			// Private Classes, Structs and ENUMs ********************************
			#region Picture management support types

			internal class PictureEntry
			{
				// variables ***********************************************
				public int CharPosition;
				public Image Image;
				/// <summary>
				/// Parser-supplied drawing data read by GetSize and the draw methods.
				/// </summary>
				public App.Rtf.ImageState Info;
				// constructors ********************************************
				public PictureEntry(int cp, Image image, App.Rtf.ImageState pictInfo)
				{
					this.CharPosition = cp;
					this.Image = image;
					this.Info = pictInfo;
				}
			}
			#endregion
		}

		// ***********************************************************************
		public class ParagraphInfo
		{
			// Variables *********************************************************
			public ParaFormat Format;
			/// <summary>
			/// Flags collected from the paragraph run's modifiers; they stay 0 when the run has
			/// none. The HasFlagBit methods test single bits of it, and the HasReservedFlag methods
			/// always return false.
			/// </summary>
			private ModifierList.ModifierFlags flags;

			// Communicators *****************************************************
			public ParagraphInfo(
				RichTextDocument doc,
				int styleIndex,
				ModifierList list)
			{
				// The spec of a paragraph is constructed in the order
				// current paragraph -> paragraph specs of styles -> default paragraph spec
				// (from the RTF Spec)
				Format = new ParaFormat();
				doc.m_Styles[styleIndex].ParagraphProps.CopyTo(Format);

				if (list != null)
				{
					list.ApplyToParagraph(Format);
					list.CollectFlags(ref flags);
				}
				else
					flags = 0;

				// The style index is stamped last, overriding whatever the copy and the modifiers
				// left in it.
				Format.m_styleIndex = styleIndex;
			}

			// External APIs *****************************************************
			public bool HasFlagBit8()
			{
				return ((int)flags & 8) != 0;
			}
			public bool HasFlagBit32()
			{
				return ((int)flags & 32) != 0;
			}
			public bool HasFlagBit64()
			{
				return ((int)flags & 64) != 0;
			}
			public bool HasFlagBit1()
			{
				return ((int)flags & 1) != 0;
			}
			public bool HasFlagBit128()
			{
				return ((int)flags & 128) != 0;
			}
			public bool HasFlagBit256()
			{
				return ((int)flags & 256) != 0;
			}
			public bool HasFlagBit4()
			{
				return ((int)flags & 4) != 0;
			}
			public bool HasFlagBit4096()
			{
				return ((int)flags & 4096) != 0;
			}
			public bool HasFlagBit16()
			{
				return ((int)flags & 16) != 0;
			}
			public bool HasFlagBit512()
			{
				return ((int)flags & 512) != 0;
			}
			public bool HasReservedFlag1()
			{
				return false;
			}
			public bool HasReservedFlag2()
			{
				return false;
			}
			public bool HasReservedFlag3()
			{
				return false;
			}
			public bool HasReservedFlag4()
			{
				return false;
			}
			public bool HasReservedFlag5()
			{
				return false;
			}
			public bool HasReservedFlag6()
			{
				return false;
			}
			public bool HasReservedFlag7()
			{
				return false;
			}
		}

		// ***********************************************************************
		public class RunFormat
		{
			// Variables *********************************************************
			public CharFormat CharFormat;
			/// <summary>
			/// Flags collected by GetParagraphRuns from the run's modifiers, 0 for a run without
			/// modifiers; each HasFlagBit method tests one bit value.
			/// </summary>
			public ModifierList.ModifierFlags Flags;

			// External APIs *****************************************************
			public bool HasFlagBit1()
			{
				return ((int)Flags & 1) != 0;
			}
			public bool HasFlagBit4()
			{
				return ((int)Flags & 4) != 0;
			}
			public bool HasFlagBit2()
			{
				return ((int)Flags & 2) != 0;
			}
			public bool HasFlagBit32()
			{
				return ((int)Flags & 32) != 0;
			}
			public bool HasFlagBit64()
			{
				return ((int)Flags & 64) != 0;
			}
			public bool HasFlagBit1024()
			{
				return ((int)Flags & 1024) != 0;
			}
			public bool HasFlagBit2048()
			{
				return ((int)Flags & 2048) != 0;
			}
			public bool HasFlagBit4096()
			{
				return ((int)Flags & 4096) != 0;
			}
			public bool HasFlagBit8()
			{
				return ((int)Flags & 8) != 0;
			}
			public bool HasFlagBit8192()
			{
				return ((int)Flags & 8192) != 0;
			}
			public bool HasFlagBit512()
			{
				return ((int)Flags & 512) != 0;
			}
			public bool HasFlagBit16()
			{
				return ((int)Flags & 16) != 0;
			}
			public bool HasFlagBit256()
			{
				return ((int)Flags & 256) != 0;
			}
			public bool HasFlagBit128()
			{
				return ((int)Flags & 128) != 0;
			}
			public bool HasFlagBit22()
			{
				return ((int)Flags & 2) != 0;
			}
		}

		// ***********************************************************************
		public class ParagraphRuns
		{
			// Variables *********************************************************
			public RichTextDocument Document;
			/// <summary>
			/// Runs, Starts and Lengths are parallel arrays of the same length, filled by
			/// GetParagraphRuns with positions in the document buffer.
			/// </summary>
			public RunFormat[] Runs;
			public int[] Starts;
			public int[] Lengths;

			// External APIs *****************************************************
			public int RunCount
			{
				get { return Runs.Length; }
			}
			// External APIs *****************************************************
			public RunFormat GetRun(int textRunIndex)
			{
				return Runs[textRunIndex];
			}
			// External APIs *****************************************************
			public string GetRunText(int textRunIndex)
			{
				// Reads the run's text straight from the owning document's buffer.
				return Document.m_bufDoc.getText(Starts[textRunIndex], Lengths[textRunIndex]);
			}
			// External APIs *****************************************************
			public PictureCollection.PictureEntry GetRunPicture(int textRunIndex, out Size pictSize)
			{
				// Returns the picture only when one sits exactly at the run's start, with its size
				// converted from inches to units of 1/1440. Example: 1.5 by 2 inches gives 2160 by
				// 2880.
				pictSize = Size.Empty;
				if (Starts.Length <= textRunIndex)
				{
					return null;
				}
				int pos = Starts[textRunIndex];
				int pictIndex = Document.m_PictCache.IndexOf(pos);
				if (pictIndex == -1)
				{
					return null;
				}
				SizeF sz = Document.m_PictCache.GetSize(pos);
				pictSize.Height = (int)(sz.Height * 1440f);
				pictSize.Width = (int)(sz.Width * 1440f);

				return Document.m_PictCache.GetEntry(pictIndex);
			}

			// External APIs *****************************************************
			public ReportTable GetRunTable(int tablePos)
			{
				// Looks up the table through the start of the first run; a start of -1 returns
				// null.
				int stPos = Starts[0];
				if (stPos == -1)
					return null;

				return Document.m_Tables.FindTable(stPos);
			}
		}
		// ***********************************************************************
		// internal use only
		internal class MergeField
		{
			// Constructors ******************************************************
			public MergeField()
			{
			}

			// Variables *********************************************************
			public string FieldName;
			/// <summary>
			/// Position of the opening bracket. Together with Length, it covers the whole marker,
			/// or after ReplaceField the value written over it.
			/// </summary>
			public long Start;
			public int Length;
			internal string Value;
			internal object Tag;
			/// <summary>
			/// Set once ReplaceField has written a value into the text.
			/// </summary>
			internal bool Dirty = false;
			internal int ValueLength;
			internal object Owner = null;
		}

		// ***********************************************************************
		public enum FindOptions
		{
			/// <summary>
			/// Passed unchanged to the text buffer's Find.
			/// </summary>
			None,
			MatchCase,
			WholeWord,
			Backwards,
		}
		// ***********************************************************************
		internal enum IndentType
		{
			/// <summary>
			/// Selects which indent GetIndent and SetIndent read or write.
			/// </summary>
			Left,
			Right,
			First,
		}
	}
}

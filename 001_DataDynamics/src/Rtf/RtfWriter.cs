/*
 * Turns a RichTextDocument into RTF text. The output is the header, then the font table, the color
 * table, the stylesheet and the paragraphs, then a closing brace. ToRtfString and WriteToStream
 * both reset the shared StringBuilder and line counter, then call WriteDocumentStart, WriteTables
 * and WriteDocumentEnd in that order; WriteTables goes on to write the stylesheet and paragraphs.
 * Every piece of output passes through Write or WriteChar, which count characters so lines break
 * near 255. Tables and pictures are driven by control characters 0 to 6 inside run text, and their
 * state is kept in fields (inTable, tableStack, spanMap, cellRight) and in locals of
 * WriteParagraphs.
 */
namespace Rtf
{
	using System;
	using System.Text;
	using System.Drawing;
	using System.Globalization;
	using System.Collections;
	using System.IO;

	using App.Documents.Formatting;
	using App.Rtf;
	using DataDynamics.ActiveReports;
	using Image = System.Drawing.Image;
	
	/// <summary>
	/// Keeps the state of a single conversion in instance fields, so a conversion must finish
	/// before the same instance starts another.
	/// </summary>
	internal class RtfWriter
	{
		/// <summary>
		/// Selects which edge GetBorder reads from a Border and which letter (t, l, b or r) it
		/// appends to the border keyword.
		/// </summary>
		private enum BorderSide
		{
			Top = 0,
			Left = 1,
			Bottom = 2,
			Right = 3,
		}
		/// <summary>
		/// The constructor sets this false; while it is false, WriteIndent and WriteLineBreak write
		/// nothing, so lines break only where Write or WriteChar reach the 255-character limit.
		/// </summary>
		private bool prettyPrint;
		/// <summary>
		/// Set by control character 1 and cleared by 6; while set, each paragraph start gets \intbl
		/// and no separating space is written before a run's first text character.
		/// </summary>
		private bool inTable;
		private RichTextDocument document;
		private StringBuilder output;
		/// <summary>
		/// Characters written since the last CR LF that Write, WriteChar or WriteLineBreak emitted;
		/// WriteIndent also adds its tabs to it.
		/// </summary>
		private int lineLength;
		private const float TwipsPerInch = 1440f;
		private const int TwipsPerPoint = 20;
		private const int SpanContinuation = -1;
		private const int SpanStart = 1;
		private const int SpanNone = 0;
		/// <summary>
		/// A [row, column] grid filled by BuildSpanMap: 1 marks the row where a vertical merge
		/// starts, -1 marks each row it covers, and 0 means neither.
		/// </summary>
		private int[,] spanMap;
		/// <summary>
		/// In twips: a row gets an explicit \trrh only when it is taller than this, and 288 twips
		/// is 0.2 inch at 1440 twips per inch.
		/// </summary>
		private int minRowHeight = 288;
		private int defaultGap = -108;
		/// <summary>
		/// Used for top and left padding when the inset or padding is zero or negative;
		/// defaultRightPadding plays the same part for the right side.
		/// </summary>
		private int defaultPadding = 0;
		private int defaultRightPadding = 115;
		/// <summary>
		/// The right edge in twips of the last cell defined. For HTML tables, GetCellDefinition
		/// adds each cell's width to it, so GetRowDefinition sets it back to 0 after every row.
		/// </summary>
		private int cellRight;
		private int rowHeight;
		private int halfPadding;
		private int reserved=0;
		/// <summary>
		/// Counts table markers. Control character 1 pushes two markers, and 6 pops one when
		/// exactly two are present. The last run of the following paragraph then pops the remaining
		/// marker instead of writing \par, so the paragraph that ends the table gets no paragraph
		/// mark.
		/// </summary>
		private Stack tableStack = new Stack();

		public RtfWriter()
		{
			prettyPrint = false;
		}

		/// <summary>
		/// Lines break before 255 characters, but not before a number: that is the parameter of
		/// the control word written before it (\sl then 240), which a line break would end.
		/// </summary>
		private void Write(string str)
		{
			// Example: with lineLength at 252, Write of "\sl" brings it to 255 with no break, and
			// Write of "240" brings it to 258 with no break either, because the string starts with
			// a digit. A lone minus sign is treated the same way, so lines can run past 255. An
			// empty string, or the first string on a line, never causes a break.
			if (lineLength + str.Length > 255 && lineLength != 0 && str.Length != 0 && !char.IsDigit(str[0]) && str[0] != '-') 
			{
				output.Append("\r\n");
				lineLength = 0;
			}
			output.Append(str);
			lineLength += str.Length;
		}

		private void WriteChar(char ch)
		{
			// Unlike Write, this breaks before any character, digits included. It is used for
			// plain text, where RTF readers ignore a bare CR LF.
			if (lineLength + 1 > 255) 
			{
				if (lineLength != 0) 
				{
					output.Append("\r\n");
					lineLength = 0;
				}
			}
			output.Append(ch);
			lineLength++;
		}

		private void WriteIndent(int tabCount)
		{
			if (!prettyPrint)
				return;
			for (int i = 0; i < tabCount; i++)
				output.Append("\t");
			// The counter grows by one per tab only when tabs were actually written.
			lineLength += tabCount;
		}

		private void WriteLineBreak()
		{
			if (!prettyPrint)
				return;
			output.Append("\r\n");
			lineLength = 0;
		}

		/// <summary>
		/// Rebinds the document and starts a new builder and line count, so one writer can convert
		/// several documents in turn.
		/// </summary>
		public void ToRtfString(out string str, RichTextDocument doc)
		{
			this.document = doc;
			this.output = new StringBuilder();
			lineLength = 0;
			WriteDocumentStart();
			WriteTables();
			WriteDocumentEnd();
			str = this.output.ToString();
		}

		/// <summary>
		/// Builds the same text as ToRtfString and then writes it to the stream as one byte per
		/// character.
		/// </summary>
		public void WriteToStream(Stream dataStream, RichTextDocument doc)
		{
			this.document = doc;
			this.output = new StringBuilder();
			lineLength = 0;
			WriteDocumentStart();
			WriteTables();
			WriteDocumentEnd();
			string str = this.output.ToString();
			byte[] bytes = new byte[str.Length];
			// Each UTF-16 unit is cut to its low byte. Characters above 0xFF are already escaped
			// by WriteEncodedChar, so only characters from 0x80 to 0xFF arrive here as raw values;
			// for example 'é' (0xE9) becomes the single byte 0xE9.
			for(int i=0; i < str.Length; i++)
			{
				bytes[i] = (byte)(str[i] & 0xff);
			}
			dataStream.Write(bytes, 0, bytes.Length);
		}

		private void WriteTables()
		{
			// The font table group; the font loop below closes it.
			Write(@"{\fonttbl");
			WriteLineBreak();
			int idx, fontCount;
			fontCount = document.NumFonts;
			int colorCount;
			// With no fonts, a single \f0 Arial entry is written and the font table is closed; the
			// color table step lies in the other branch and so is not reached here, whatever
			// colors the document holds.
			if (fontCount == 0) 
			{
				WriteIndent(1);
				Write("{\\f"+String.Format(CultureInfo.InvariantCulture, "{0}", 0));
				Write("\\froman Arial;}");
				Write("}");
				WriteLineBreak();
			}
			else 
			{
				for(idx = 0;idx < fontCount;idx++) 
				{
					FontEntry font = document.GetFont(idx);
					WriteIndent(1);
					Write("{\\f"+String.Format(CultureInfo.InvariantCulture, "{0}", idx));
					string familyKeyword=null;
					// Maps m_family 0 to 7 onto RTF family keywords, with both 2 and 4 giving
					// \fswiss; any other value writes no family keyword at all.
					switch(font.m_family) 
					{
						case 0:
							familyKeyword = "\\fnil";
							break;
						case 1:
							familyKeyword = "\\froman";
							break;
						case 2:
							familyKeyword = "\\fswiss";
							break;
						case 3:
							familyKeyword = "\\fmodern";
							break;
						case 4:
							familyKeyword = "\\fswiss";
							break;
						case 5:
							familyKeyword = "\\fdecor";
							break;
						case 6:
							familyKeyword = "\\ftech";
							break;
						case 7:
							familyKeyword = "\\fbidi";
							break;
					}
					if (familyKeyword != null)
						Write(familyKeyword);
					Write("\\fcharset" + font.m_charset.ToString(CultureInfo.InvariantCulture));
					Write(" ");
					if (font.m_charset == 0x80)
					{
						int nameLength = font.m_name.Length;
						for (int j = 0; j < nameLength; j++) 
						{
							char ch = font.m_name[j];
							WriteEncodedChar(ch, 0x3a4);
						}
					}
					else 
					{
						Write(EscapeName(font.m_name));
					}
					Write(";}");
					WriteLineBreak();
				}
				Write("}");
				WriteLineBreak();
				colorCount = document.NumColors;
				if (colorCount != 0) 
				{
					Write("{\\colortbl");
					WriteLineBreak();
					idx = 0;
					for(;idx < colorCount;idx++) 
					{
						WriteIndent(1);
						Color color = document.GetColor(idx);
						// A color equal to (1,1,1) is written as 0,0,0. It keeps its position in
						// the table, so the \cf and \clcbpat indexes that refer to it stay valid.
						if (color == Color.FromArgb(1,1,1))
						{
							color = Color.Black;
						}
						Write("\\red" + color.R.ToString(CultureInfo.InvariantCulture));
						Write("\\green" + color.G.ToString(CultureInfo.InvariantCulture));
						Write("\\blue" + color.B.ToString(CultureInfo.InvariantCulture));
						Write(";");
						WriteLineBreak();
					}
					Write("}");
					WriteLineBreak();
				}
			}
			// Both the stylesheet and the paragraphs land inside the \rtf1 group opened by
			// WriteDocumentStart; this happens even when the font table was the Arial fallback.
			WriteStyleSheet();
			WriteParagraphs();
		}

		/// <summary>
		/// Writes one brace group per entry in document.Styles, in order. Entry 0 gets no \s
		/// number, so it acts as the default style. endsWithWord tracks whether the last keyword
		/// written had no numeric parameter; it only decides whether a space goes before the style
		/// name.
		/// </summary>
		private void WriteStyleSheet()
		{
			bool rtlFlag = true;
			Write("{\\stylesheet");
			WriteLineBreak();
			int idx;
			App.Documents.Formatting.StyleSheet styleDiffs = document.Styles;
			int styleCount = document.Styles.Count;
			for(idx = 0;idx < styleCount;idx++) 
			{
				DocumentStyle formation;
				bool endsWithWord = true;
				formation = styleDiffs[idx];
				WriteIndent(1);
				Write("{");
				if (idx != 0)
				{
					Write("\\s" + formation.Id.ToString(CultureInfo.InvariantCulture));
				}
				ParaFormat paragraphProperties = formation.ParagraphProps;
				byte alignment = paragraphProperties.m_alignment;
				// Alignment values 0, 1, 2, 3 and 6 map to \ql, \qc, \qr, \qj and \qd; any other
				// value writes no alignment keyword.
				switch (alignment)
				{
					case 0:
						Write(@"\ql");
						break;
					case 1:
						Write(@"\qc");
						break;
					case 2:
						Write(@"\qr");
						break;
					case 3:
						Write(@"\qj");
						break;
					case 6:
						Write(@"\qd");
						break;
				}
				endsWithWord = true;
				if (paragraphProperties.m_autoSpaceAlpha != 0)
				{
					Write(@"\aspalpha");
					endsWithWord = true;
				}
				if (paragraphProperties.m_autoSpaceNumber != 0)
				{
					Write(@"\aspnum");
					endsWithWord = true;
				}
				if (paragraphProperties.m_firstLineIndent != 0)
				{
					Write(@"\fi");
					Write(paragraphProperties.m_firstLineIndent.ToString(CultureInfo.InvariantCulture));
					endsWithWord = false;
				}
				Write(@"\li");
				Write(paragraphProperties.m_leftIndent.ToString(CultureInfo.InvariantCulture));
				endsWithWord = false;
				Write(@"\ri");
				Write(paragraphProperties.m_rightIndent.ToString(CultureInfo.InvariantCulture));
				endsWithWord = false;
				if (paragraphProperties.m_tabPositions != null && paragraphProperties.m_tabPositions.Count != 0) 
				{
					int i;
					for(i = 0;i < paragraphProperties.m_tabPositions.Count;i++) 
					{
						// m_tabKinds and m_tabPositions are read at the same index, so the two
						// lists must be the same length.
						byte tabStyle = (byte)paragraphProperties.m_tabKinds[i];
						short tabPos = (short)paragraphProperties.m_tabPositions[i];
						if ((int)tabStyle == 1)
						{
							Write(@"\tqc\tx" + tabPos.ToString(CultureInfo.InvariantCulture));
							continue;
						}
						if ((int)tabStyle == 2)
						{
							Write(@"\tqr\tx" + tabPos.ToString(CultureInfo.InvariantCulture));
							continue;
						}
						if ((int)tabStyle == 3)
						{
							Write(@"\tqdec\tx" + tabPos.ToString(CultureInfo.InvariantCulture));
							continue;
						}
						if ((int)tabStyle == 4)
						{
							Write(@"\tb" + tabPos.ToString(CultureInfo.InvariantCulture));
							continue;
						}
						// Tab kinds above 4 are skipped without writing a stop; kind 0 falls
						// through to a plain left \tx stop.
						if ((int)tabStyle != 0)
						{
							continue;
						}
						Write(@"\tx" + tabPos.ToString(CultureInfo.InvariantCulture));
					}
					endsWithWord = false;
				}
				if (paragraphProperties.m_spaceAfter != 0)
				{
					Write(@"\sa");
					Write(paragraphProperties.m_spaceAfter.ToString(CultureInfo.InvariantCulture));
				}
				if (paragraphProperties.m_spaceBefore != 0)
				{
					Write(@"\sb");
					Write(paragraphProperties.m_spaceBefore.ToString(CultureInfo.InvariantCulture));
				}
				if (paragraphProperties.m_widowControlParagraph == 1)
				{
					Write(@"\widctlpar");
					endsWithWord = true;
				}
				else if (paragraphProperties.m_widowControlParagraph == 0)
				{
					Write(@"\nowidctlpar");
					endsWithWord = true;
				}
				if (paragraphProperties.m_language != 0)
				{
					Write(@"\lang");
					Write(paragraphProperties.m_language.ToString(CultureInfo.InvariantCulture));
					endsWithWord = false;
				}
				if (paragraphProperties.m_lineSpacing.m_iSpacing != 0)
				{
					Write(@"\sl");
					Write(paragraphProperties.m_lineSpacing.m_iSpacing.ToString(CultureInfo.InvariantCulture));
					endsWithWord = false;
					if (paragraphProperties.m_lineSpacing.m_type)
					{
						Write(@"\slmult");
						endsWithWord = true;
					}
				}
				if (paragraphProperties.m_widowControl)
				{
					Write(@"\nocwrap");
					endsWithWord = true;
				}
				if (paragraphProperties.m_keepTogether)
				{
					Write(@"\nowwrap");
					endsWithWord = true;
				}
				if (paragraphProperties.m_keepWithNext)
				{
					Write(@"\nooverflow");
					endsWithWord = true;
				}
				byte fontAlignment = paragraphProperties.m_fontAlignment;
				switch (fontAlignment)
				{
					case 0:
						Write(@"\faauto");
						break;
					case 1:
						Write(@"\fahang");
						break;
					case 2:
						Write(@"\facenter");
						break;
					case 3:
						Write(@"\faroman");
						break;
					case 4:
						Write(@"\favar");
						break;
					case 5:
						Write(@"\fafixed");
						break;
				}
				endsWithWord = true;
				// == and != bind at the same level from the left, so this tests (m_rtl == true) !=
				// RightToLeft, which is m_rtl != RightToLeft. A direction is written only when the
				// style differs from the document; for example, a left-to-right style in a
				// right-to-left document gets \ltrpar.
				if (paragraphProperties.m_rtl == rtlFlag != document.RightToLeft)
				{
					if (paragraphProperties.m_rtl)
					{
						Write(@"\rtlpar");
					}
					else
					{
						Write(@"\ltrpar");
					}
					endsWithWord = true;
				}
				CharFormat defaultPropForStyleDiffID = paragraphProperties.CharProps;
				if (defaultPropForStyleDiffID.m_highlightIndex != 0)
				{
					Write(@"\cb");
					Write(defaultPropForStyleDiffID.m_highlightIndex.ToString(CultureInfo.InvariantCulture));
					endsWithWord = false;
				}
				if (defaultPropForStyleDiffID.m_bold)
				{
					Write(@"\b");
					endsWithWord = true;
				}
				if (defaultPropForStyleDiffID.m_allCaps)
				{
					Write(@"\caps");
					endsWithWord = true;
				}
				if (defaultPropForStyleDiffID.m_hidden)
				{
					Write(@"\v");
					endsWithWord = true;
				}
				if (defaultPropForStyleDiffID.m_italic)
				{
					Write(@"\i");
					endsWithWord = true;
				}
				if (defaultPropForStyleDiffID.m_protected)
				{
					Write(@"\protect");
					endsWithWord = true;
				}
				if (defaultPropForStyleDiffID.m_strikeout)
				{
					Write(@"\strike");
					endsWithWord = true;
				}
				// \fs and \f are written for every style, so each style names a size and a font
				// even when the values are defaults.
				Write(@"\fs" + defaultPropForStyleDiffID.m_fontSize.ToString(CultureInfo.InvariantCulture));
				endsWithWord = false;
				Write(@"\f" + defaultPropForStyleDiffID.m_fontTableIndex.ToString(CultureInfo.InvariantCulture));
				endsWithWord = false;
				if (defaultPropForStyleDiffID.m_vertAdjustment != 0)
				{
					if (defaultPropForStyleDiffID.m_vertAdjustment == 1)
					{
						Write(@"\super");
					}
					else if (defaultPropForStyleDiffID.m_vertAdjustment == 2)
					{
						Write(@"\sub");
					}
					endsWithWord = true;
				}
				if (defaultPropForStyleDiffID.m_color != 0)
				{
					Write(String.Format(@"\cf{0}", defaultPropForStyleDiffID.m_color.ToString(CultureInfo.InvariantCulture)));
					endsWithWord = false;
				}
				if (defaultPropForStyleDiffID.m_underline != 0)
				{
					switch (defaultPropForStyleDiffID.m_underline)
					{
						case 0:
							Write(@"\ulnone");
							break;
						case 1:
							Write(@"\ul");
							break;
						case 2:
							Write(@"\ulw");
							break;
						case 3:
							Write(@"\uldb");
							break;
						case 4:
							Write(@"\uld");
							break;
						case 5:
							Write(@"\ulhair");
							break;
						case 6:
							Write(@"\ulth");
							break;
						case 7:
							Write(@"\uldash");
							break;
						case 9:
							Write(@"\uldashd");
							break;
						case 10:
							Write(@"\uldashdd");
							break;
						case 11:
							Write(@"\ulwave");
							break;
					}
					endsWithWord = true;
				}
				if (defaultPropForStyleDiffID.m_verticalOffset != 0)
				{
					if (defaultPropForStyleDiffID.m_verticalOffset > 0)
					{
						Write(@"\up");
						Write(defaultPropForStyleDiffID.m_verticalOffset.ToString(CultureInfo.InvariantCulture));
					}
					else
					{
						Write(@"\dn");
						// A negative offset is written as its magnitude after \dn, so an offset of
						// -6 gives \dn6.
						fontAlignment =(byte)-defaultPropForStyleDiffID.m_verticalOffset;
						Write(fontAlignment.ToString(CultureInfo.InvariantCulture));
					}
				}
				// Only styles that pass IsValid name a base style, and every such style has
				// \snext0 as its next style.
				if (formation.IsValid())
				{
					Write(@"\sbasedon" + formation.BaseStyleIndex.ToString(CultureInfo.InvariantCulture));
					Write(@" \snext0");
					endsWithWord = false;
				}
				// A space is written before the name only when the last keyword ended in a numeric
				// parameter.
				if (!endsWithWord)
				{
					Write(" ");
				}
				Write(EscapeName(formation.Name));
				Write(";}");
				WriteLineBreak();
			}
			Write("}");
			WriteLineBreak();
		}

		/// <summary>
		/// Walks indexes 0 to NumStyles-1, reading the paragraph info and the runs for each one.
		/// Each paragraph with runs starts with \pard\plain, then its paragraph format and
		/// paragraph-level character format, then one brace group per run. Table, row and cell
		/// positions are kept in locals that are reset when the table ends.
		/// </summary>
		private void WriteParagraphs()
		{
			RichTextDocument.ParagraphInfo paraDiff;
			ReportTable table = null;
			BoxStyle row = null;			
			TableCell cell = null;			
			int curRowIdx = 0;			
			int curCellIdx = 0;
			int count = document.NumStyles;

			for(int i = 0; i < count; i++)
			{
				paraDiff = document.GetParagraphInfo(i);

				bool wasFields=true;
				RichTextDocument.ParagraphRuns paragraphRuns = document.GetParagraphRuns(i);
				// An index with no runs writes only \par, and writes nothing when it is the last
				// index, so the text does not end with an extra empty paragraph.
				if (paragraphRuns == null)
				{
					if (i < count - 1)
					{
						Write(@"\par");
					}
					continue;
				}
				else
				{
					// \pard\plain resets paragraph and character properties, so a paragraph's
					// formatting comes only from the keywords written after it.
					Write(@"\pard\plain");
					if (inTable)
						Write(@"\intbl");
					WriteLineBreak();
					WriteParagraphFormat(paraDiff, ref wasFields);
					WriteParagraphCharFormat(paraDiff, ref wasFields);
					int runCount = paragraphRuns.RunCount;
					for(int j = 0; j < runCount; j++) 
					{
						string str = paragraphRuns.GetRunText(j);
						// A run with empty text gets no group of its own; its format keywords
						// still go out inside the paragraph.
						if ((str == null) || (str.Length != 0))
						{
							Write("{");
						}
						WriteLineBreak();
						RichTextDocument.RunFormat charDiff = paragraphRuns.GetRun(j);
						// The code page of the run's font is used for every character above 0xFF
						// in this run.
						int codePage =document.GetCodePage( charDiff.CharFormat.m_fontTableIndex );
						WriteRunFormat(charDiff, ref wasFields);
						WriteLineBreak();
						int length = str.Length;
						for(int k = 0;k < length;k++) 
						{
							char c = str[k];
							// Control characters 0 to 6 in run text are never written as text;
							// they mark a picture or the start and end of a table, a row or a
							// cell.
							switch (c)
							{
								case '\x0001':
									// Character 1 starts a table. The table is fetched by
									// paragraph index i, and its span map is built before any row
									// definition reads it.
									inTable = true;
									tableStack.Push("true");
									tableStack.Push("true");
									table = paragraphRuns.GetRunTable(i);
									if (table == null)
										continue;
									BuildSpanMap(table);
									continue;

								case '\x0002':
									// Character 2 writes the current row's definition and opens
									// the row's group, which character 5 closes.
									if (table == null || curRowIdx < 0 || curRowIdx >= table.Rows.Count)
										continue;
									row = (BoxStyle)table.Rows[curRowIdx];
									if (row == null)
										continue;
									Write(GetRowDefinition(table, row, curRowIdx));
									Write(@"\intbl\pard");
									Write("{");
									continue;

								case '\x0003':
									// Character 3 only selects the cell at curCellIdx for later
									// alignment and picture lookups; it writes nothing.
									if (row == null || curCellIdx < 0 || curCellIdx >= row.Cells.Count)
										continue;
									cell = (TableCell)row.Cells[curCellIdx];
									if (cell == null)
										continue;
									continue;
								
								case '\x0004':
									// Character 4 ends the current cell. Alignment 1 or 2 puts \qc
									// or \qr before \cell, then the cell index moves to the next
									// cell.
									if (cell == null)
										continue;
									if (cell.Format.m_alignment == 1)
										Write(@"\qc");
									else if (cell.Format.m_alignment == 2)
										Write(@"\qr");
									WriteCellEnd();
									curCellIdx++;
									continue;

								case '\x0005':
									// Character 5 closes the row group opened by 2, writes the row
									// definition again before \row, and moves to the next row with
									// the cell index back at 0.
									if (table == null || curRowIdx < 0 || curRowIdx >= table.Rows.Count)
										continue;
									row = (BoxStyle)table.Rows[curRowIdx];
									if (row == null)
										continue;
									Write("}");
									Write(@"\intbl\pard");
									Write("{");
									Write(GetRowDefinition(table, row, curRowIdx));
									WriteRowEnd();
									Write("}");
									curRowIdx++;
									curCellIdx = 0;
									continue;

								case '\x0006':
									// Character 6 ends the table: it drops one of the two markers
									// and clears the table flags and indexes.
									if (tableStack.Count == 2)
										tableStack.Pop();
									// The next paragraph's text ends the table when it is read again;
									// a paragraph mark here would add an empty line after the table.
									if (i == count - 1)
									{
										Write("{");
										Write(@"\par");
										Write("}");
									}
									inTable = false;
									curRowIdx = 0;
									curCellIdx = 0;
									continue;

								case '\0':
								{
									System.Drawing.Size goalSizeInTwips=System.Drawing.Size.Empty; 
									RichTextDocument.PictureCollection.PictureEntry pictItem= null; 
									// Character 0 marks a picture. Outside a table the picture
									// comes from run j. Inside a table, the cache entry keyed by
									// cell.ColumnStart + k is used first, and goalSizeInTwips then
									// stays Size.Empty; the run's picture is the fallback.
									if (!inTable) 
									{
										pictItem = paragraphRuns.GetRunPicture(j, out goalSizeInTwips);
										if (pictItem == null) 
											continue;
										WritePicture(pictItem, goalSizeInTwips);
									}
									else 
									{
										if (cell == null) 
											continue;
										int pictIdx = document.PictCache.IndexOf(cell.ColumnStart + k);
										if (pictIdx == -1)
											pictItem = paragraphRuns.GetRunPicture(j, out goalSizeInTwips);
										else
											pictItem = document.PictCache.GetEntry(pictIdx);
										if (pictItem == null) 
											continue;
										WritePicture(pictItem, goalSizeInTwips);
									} 
								}
									continue;
								
								default:
									// The format writers leave wasFields false because their last
									// keyword ends in a number, so the first character of the run
									// gets one space to end that keyword, which RTF does not show.
									// Example: \f0 followed by "Hi" gives "\f0 Hi". Setting the
									// flag afterwards means only the first character gets the
									// space.
									if(!wasFields && !inTable)
										Write(" ");
									WriteEncodedChar(c, codePage);
									wasFields = true;
									break;

								case '—':
									// An em dash is written as the \emdash keyword with its
									// delimiting space rather than being encoded.
									Write(@"\emdash ");
									wasFields  = true;
									continue;
							}
						}
						if ((str == null) || (str.Length != 0))
						{
							// After the last run of a paragraph, \par is written unless exactly
							// one table marker remains; in that case the marker is popped instead,
							// so the paragraph that closes a table gets no mark.
							if (j == (paragraphRuns.RunCount - 1))
							{
								if (tableStack.Count != 1)
								{
									Write(@"\par");
								}
								else if (tableStack.Count == 1)
								{
									tableStack.Pop();
								}
							}
							Write("}");
						}
					}
					WriteLineBreak();
				}
			}
		}

		/// <summary>
		/// Writes only the character properties that are set, because \plain has already cleared
		/// the rest; \f and \fs are always written. The flag ends false because \fs ends with a
		/// number.
		/// </summary>
		private void WriteParagraphCharFormat(RichTextDocument.ParagraphInfo paraDiff, ref bool canPostFix)
		{
			CharFormat charprop = paraDiff.Format.CharProps;
			if (charprop.m_bold)
				Write(@"\b");
			if (charprop.m_italic)
				Write(@"\i");
			if (charprop.m_highlightIndex != 0)
			{
				Write(@"\cb");
				Write(charprop.m_highlightIndex.ToString(CultureInfo.InvariantCulture));
			}
			if (charprop.m_allCaps)
				Write(@"\caps");
			if (charprop.m_hidden)
				Write(@"\v");
			if (charprop.m_protected)
				Write(@"\protect");
			if (charprop.m_deleted)
				Write(@"\deleted");
			if (charprop.m_strikeout)
				Write(@"\strike");

			if (charprop.m_vertAdjustment != 0)
			{
				if (charprop.m_vertAdjustment == 1)
				{
					Write(@"\super");
				}
				else if (charprop.m_vertAdjustment == 2)
				{
					Write(@"\sub");
				}
			}
			if (charprop.m_color != 0)
			{
				Write(@"\cf");
				Write(charprop.m_color.ToString(CultureInfo.InvariantCulture));
			}
			if (charprop.m_underline != 0)
			{
				switch (charprop.m_underline)
				{
					case 1:
						Write(@"\ul");
						break;
					case 2:
						Write(@"\ulw");
						break;
					case 3:
						Write(@"\uldb");
						break;
					case 4:
						Write(@"\uld");
						break;
					case 5:
						Write(@"\ulhair");
						break;
					case 6:
						Write(@"\ulth");
						break;
					case 7:
						Write(@"\uldash");
						break;
					case 9:
						Write(@"\uldashd");
						break;
					case 10:
						Write(@"\uldashdd");
						break;
					case 11:
						Write(@"\ulwave");
						break;
				}
			}
			if (charprop.m_verticalOffset != 0)
			{
				if (charprop.m_verticalOffset > 0)
				{
					Write(@"\up");
					Write(charprop.m_verticalOffset.ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					Write(@"\dn");
					Write((-charprop.m_verticalOffset).ToString(CultureInfo.InvariantCulture));
				}
			}
			Write("\\f" + charprop.m_fontTableIndex.ToString(CultureInfo.InvariantCulture));
			Write("\\fs" + charprop.m_fontSize.ToString(CultureInfo.InvariantCulture));
			canPostFix=false;
		}

		/// <summary>
		/// Each HasFlagBitN call tells whether the run changes one property. Bold, italic and
		/// strikeout write both an on and an off form (\b or \b0, and so on), so a run can switch
		/// off the paragraph's setting; caps, hidden, protect and deleted only switch on. \f is
		/// always written last, so the flag is always false on return.
		/// </summary>
		private void WriteRunFormat(RichTextDocument.RunFormat charDiff, ref bool canPostFix)
		{
			CharFormat charprop = charDiff.CharFormat;
			if (charDiff.HasFlagBit64())
			{
				Write(@"\cb");
				Write(charprop.m_highlightIndex.ToString(CultureInfo.InvariantCulture));
				canPostFix = false;
			}
			if (charDiff.HasFlagBit1())
			{
				if (charprop.m_bold)
				{
					Write(@"\b");
					canPostFix = true;
				}
				else
				{
					Write(@"\b0");
					canPostFix = false;
				}
			}
			if (charDiff.HasFlagBit2())
			{
				Write(@"\caps");
				canPostFix = true;
			}
			if (charDiff.HasFlagBit1024())
			{
				Write(@"\v");
				canPostFix = true;
			}
			if (charDiff.HasFlagBit4())
			{
				if (charprop.m_italic)
				{
					Write(@"\i");
				}
				else
				{
					Write(@"\i0");
				}
				canPostFix = true;
			}
			if (charDiff.HasFlagBit4096())
			{
				Write(@"\protect");
				canPostFix = true;
			}
			if (charDiff.HasFlagBit2048())
			{
				Write(@"\deleted");
				canPostFix = true;
			}
			if (charDiff.HasFlagBit8())
			{
				if (charprop.m_strikeout)
				{
					Write(@"\strike");
				}
				else
				{
					Write(@"\strike0");
				}
				canPostFix = true;
			}
			if (charDiff.HasFlagBit256())
			{
				Write(@"\fs" + charprop.m_fontSize.ToString(CultureInfo.InvariantCulture));
				canPostFix = false;
			}
			if (charDiff.HasFlagBit8192())
			{
				if (charprop.m_vertAdjustment == 1)
				{
					Write(@"\super");
				}
				else if (charprop.m_vertAdjustment == 2)
				{
					Write(@"\sub");
				}
				else
				{
					Write(@"\nosupersub");
				}
				canPostFix = true;
			}
			if (charDiff.HasFlagBit32())
			{
				Write(@"\cf");
				Write(charprop.m_color.ToString(CultureInfo.InvariantCulture));
				canPostFix = false;
			}
			if (charDiff.HasFlagBit16())
			{
				switch (charprop.m_underline)
				{
					case 0:
						Write(@"\ulnone");
						break;
					case 1:
						Write(@"\ul");
						break;
					case 2:
						Write(@"\ulw");
						break;
					case 3:
						Write(@"\uldb");
						break;
					case 4:
						Write(@"\uld");
						break;
					case 5:
						Write(@"\ulhair");
						break;
					case 6:
						Write(@"\ulth");
						break;
					case 7:
						Write(@"\uldash");
						break;
					case 9:
						Write(@"\uldashd");
						break;
					case 10:
						Write(@"\uldashdd");
						break;
					case 11:
						Write(@"\ulwave");
						break;
				}
				canPostFix = true;
			}
			if (charDiff.HasFlagBit512())
			{
				if (charprop.m_verticalOffset >= 0)
				{
					Write(@"\up");
					Write(charprop.m_verticalOffset.ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					Write(@"\dn");
					Write((-charprop.m_verticalOffset).ToString(CultureInfo.InvariantCulture));
				}
			}
			Write(@"\f" + charprop.m_fontTableIndex.ToString(CultureInfo.InvariantCulture));
			canPostFix = false;
		}

		/// <summary>
		/// The style's Id, not its index, goes after \s. Tab stops are written only when bit 512 is
		/// set, and alignment values other than 0, 1, 2, 3 and 6 write nothing. The flag ends true
		/// here, but WriteParagraphCharFormat runs straight after and sets it false.
		/// </summary>
		private void WriteParagraphFormat(RichTextDocument.ParagraphInfo paraDiff, ref bool canPostFix)
		{
			ParaFormat newPara = paraDiff.Format;
			Write(@"\s" + document.Styles[paraDiff.Format.m_styleIndex].Id.ToString(CultureInfo.InvariantCulture));
			canPostFix = false;
			if (newPara.m_autoSpaceAlpha != 0)
			{
				Write(@"\aspalpha");
				canPostFix = true;
			}
			if (newPara.m_autoSpaceNumber != 0)
			{
				Write(@"\aspnum");
				canPostFix = true;
			}
			if (newPara.m_firstLineIndent != 0)
			{
				Write(@"\fi" + newPara.m_firstLineIndent.ToString(CultureInfo.InvariantCulture));
				canPostFix = false;
			}
			Write(@"\li" + newPara.m_leftIndent.ToString(CultureInfo.InvariantCulture));
			canPostFix = false;
			Write(@"\ri" + newPara.m_rightIndent.ToString(CultureInfo.InvariantCulture));
			canPostFix = false;
			if (paraDiff.HasFlagBit512() && newPara.m_tabPositions != null && newPara.m_tabPositions.Count != 0)
			{
				for(int i = 0; i < newPara.m_tabPositions.Count; i++)
				{
					byte tabStyle = (byte)newPara.m_tabKinds[i];
					short tabPos = (short)newPara.m_tabPositions[i];
					switch (tabStyle)
					{
						case 0:
							Write(@"\tx" + tabPos.ToString(CultureInfo.InvariantCulture));
							continue;
						
						case 1:
							Write(@"\tqc\tx" + tabPos.ToString(CultureInfo.InvariantCulture));
							continue;

						case 2:
							Write(@"\tqr\tx" + tabPos.ToString(CultureInfo.InvariantCulture));
							continue;

						case 3:
							Write(@"\tqdec\tx" + tabPos.ToString(CultureInfo.InvariantCulture));
							continue;
						case 4:
							Write(@"\tb" + tabPos.ToString(CultureInfo.InvariantCulture));
							continue;
					}
				}
				canPostFix = false;
			}
			if (newPara.m_spaceAfter != 0)
			{
				Write(@"\sa");
				Write(newPara.m_spaceAfter.ToString(CultureInfo.InvariantCulture));
			}
			if (newPara.m_spaceBefore != 0)
			{
				Write(@"\sb");
				Write(newPara.m_spaceBefore.ToString(CultureInfo.InvariantCulture));
			}
			switch (newPara.m_alignment)
			{
				case 1:
					Write(@"\qc");
					break;
				case 2:
					Write(@"\qr");
					break;
				case 3:
					Write(@"\qj");
					break;
				case 6:
					Write(@"\qd");
					break;
				case 0:

					Write(@"\ql");
					break;
			}
			canPostFix = true;
			if (newPara.m_widowControlParagraph == 1)
			{
				Write(@"\widctlpar");
				canPostFix = true;
			}
			else if (newPara.m_widowControlParagraph == 0)
			{
				Write(@"\nowidctlpar");
				canPostFix = true;
			}
			if (newPara.m_language != 0)
			{
				Write(@"\lang");
				Write(newPara.m_language.ToString(CultureInfo.InvariantCulture));
				canPostFix = false;
			}
			if (newPara.m_lineSpacing.m_iSpacing != 0)
			{
				Write(@"\sl");
				Write(newPara.m_lineSpacing.m_iSpacing.ToString(CultureInfo.InvariantCulture));
				canPostFix = false;
				if (newPara.m_lineSpacing.m_type)
				{
					Write(@"\slmult");
					canPostFix = true;
				}
			}
			// The two reserved flags map to \nocwrap and \nowwrap, and bit 4096 maps to
			// \nooverflow; these are the keywords the stylesheet takes from its own style fields.
			if (paraDiff.HasReservedFlag1())
			{
				Write(@"\nocwrap");
				canPostFix = true;
			}
			if (paraDiff.HasReservedFlag2())
			{
				Write(@"\nowwrap");
				canPostFix = true;
			}
			if (paraDiff.HasFlagBit4096())
			{
				Write(@"\nooverflow");
				canPostFix = true;
			}
			switch (newPara.m_fontAlignment)
			{
				case 0:
					Write(@"\faauto");
					break;
				case 1:
					Write(@"\fahang");
					break;
				case 2:
					Write(@"\facenter");
					break;
				case 3:
					Write(@"\faroman");
					break;
				case 4:
					Write(@"\favar");
					break;
				case 5:
					Write(@"\fafixed");
					break;
			}
			canPostFix = true;
			// Unlike the stylesheet, which compares against the document direction, a paragraph
			// writes its direction whenever bit 16 is set.
			if (paraDiff.HasFlagBit16())
			{
				if (newPara.m_rtl)
				{
					Write(@"\rtlpar");
				}
				else
				{
					Write(@"\ltrpar");
				}
				canPostFix = true;
			}
		}	

		private void WriteDocumentStart()
		{
			// The RTF header that WriteDocumentEnd's brace closes.
			Write(@"{\rtf1\ansi\deff0");
			WriteLineBreak();
		}

		/// <summary>
		/// The line break comes before the brace so that, when pretty printing, the closing brace
		/// of the \rtf1 group stands on its own line.
		/// </summary>
		private void WriteDocumentEnd()
		{
			WriteLineBreak();
			Write("}");
		}

		private void WritePicture(RichTextDocument.PictureCollection.PictureEntry pictItem, Size pictSize)
		{
			// A null entry writes nothing; otherwise the image is written with the entry's
			// ImageState.
			if (pictItem == null) 
				return;
			Image pictImg = pictItem.Image;
			WriteImage(pictImg, pictSize, pictItem.Info);
		}

		private void WriteImage(Image img, Size goalSizeInTwips, ImageState pictInfo)
		{
			if (img == null)
				throw new ArgumentNullException("img");
			// No metafile bits can be had under Mono's GDI+: every picture goes as PNG.
			byte[] imagebits;
			using (MemoryStream ms = new MemoryStream())
			{
				img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				imagebits = ms.ToArray();
			}
			// Each picture keyword takes its number from a fixed ImageState field, in the order
			// shown, and \pngblip states the format of the hex data that follows.
			Write(@"{\pict");
			Write(@"\picscalex" + pictInfo.Position);
			Write(@"\picscaley" + pictInfo.TotalSize);
			Write(@"\picw" + pictInfo.Length);
			Write(@"\pich" + pictInfo.Offset);
			Write(@"\picwgoal" + pictInfo.DataLength);
			Write(@"\pichgoal" + pictInfo.DataOffset);
			Write(@"\wmetaFile" + pictInfo.Columns);
			Write(@"\pngblip");
			Write("\r\n");
			WriteHexData(imagebits);
			Write(@"}");
		}

		/// <summary>
		/// Writes the bytes as uppercase hex in chunks of 64 bytes, which is 128 characters. Write
		/// breaks the line before a chunk that would pass 255, except when the chunk's first hex
		/// digit is 0 to 9. A null or empty array throws.
		/// </summary>
		private void WriteHexData(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			if (data.Length <= 0)
				throw new ArgumentException("data length is <= 0");

			const int maxBytesPerRow = 64;
			StringBuilder cb=new StringBuilder(maxBytesPerRow*2+1);
			int totalBytes = data.Length;
			int dataIdx=0;
			for(int i = 0; i<totalBytes; i+=maxBytesPerRow)
			{
				for(int j=0; j<maxBytesPerRow && (i+j)<totalBytes; j++)
				{
					cb.AppendFormat("{0:X2}", data[dataIdx++]);
				}
				Write(cb.ToString());
				cb.Length=0;
			}
		}

		/// <summary>
		/// A row hidden at design time yields a single space and no \trowd. A cell that is not
		/// visible is covered by a vertical merge: it is defined from the cell where the span
		/// starts, with \clvmrg. If no start row or no start cell is found, the remaining cells of
		/// the row are left out.
		/// </summary>
		private string GetRowDefinition(ReportTable table, BoxStyle row, int rowIndex)
		{
			if (!row.DesignVisible)
				return " ";
			StringBuilder builder = new StringBuilder();
			builder.Append(GetRowProperties(table, row));
			int cellCount = row.Cells.Count;
			for (int i = 0; i < cellCount; i++)
			{
				TableCell cell = (TableCell)row.Cells[i];
				bool drawTrans = !((ITableCell)cell).IsVisible;
				if (drawTrans)
				{
					int spanRow = FindSpanStart(rowIndex, i);
					if (spanRow == -1)
					{
						break;
					}
					ITableCell spanCell = table.Rows[spanRow].Cells[i];
					if (spanCell == null)
					{
						break;
					}
					builder.Append(GetCellDefinition(table, spanCell, rowIndex, i, drawTrans));
				}
				else
				{
					builder.Append(GetCellDefinition(table, cell, rowIndex, i, drawTrans));
				}
			}
			// Resets the running right edge so that the next row's HTML widths add up from the
			// table's left side.
			cellRight = 0;
			return builder.ToString();
		}

		/// <summary>
		/// Converts insets from inches to twips by multiplying by 1440, so 0.1 inch gives 144. A
		/// top or left inset of zero or less becomes defaultPadding, and a right inset becomes
		/// defaultRightPadding. Bottom padding is written only when it is positive. Each padding
		/// and spacing unit keyword is given 3, which RTF reads as twips.
		/// </summary>
		private string GetRowProperties(ReportTable table, BoxStyle row)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(@"\trowd");
			int twipsTop = (int)(row.Inset.Top.Value * 1440f);
			if (twipsTop <= 0)
			{
				twipsTop = defaultPadding;
			}
			int twipsLeft = (int)(row.Inset.Left.Value * 1440f);
			if (twipsLeft <= 0)
			{
				twipsLeft = defaultPadding;
			}
			int twipsRight = (int)(row.Inset.Right.Value * 1440f);
			if (twipsRight <= 0)
			{
				twipsRight = defaultRightPadding;
			}
			int twipsBottom = (int)(row.Inset.Bottom.Value * 1440f);
			halfPadding = (twipsLeft + twipsRight) / 2;
			builder.Append(@"\trgaph" + row.Content.RowLeft);
			builder.Append(@"\trkeep");
			rowHeight = (int)(row.Height * 1440f);
			
			// A height of 0.25 inch gives 360 twips and \trrh360; 0.2 inch gives 288, which is not
			// above the minimum, so no height is written.
			if (rowHeight > minRowHeight)
			{
				builder.Append(@"\trrh" + rowHeight);
			}
			builder.Append(@"\trftsWidth" + 3);
			builder.Append(@"\tableWidthUnit" + 3);
			builder.Append(@"\tableWidthValue" + ((int)(table.Format.Width.Value * 1440f)));
			builder.Append(GetBorder(BorderSide.Top, row.RowBorder, false));
			builder.Append(GetBorder(BorderSide.Left, row.RowBorder, false));
			builder.Append(GetBorder(BorderSide.Bottom, row.RowBorder, false));
			builder.Append(GetBorder(BorderSide.Right, row.RowBorder, false));

			builder.Append(@"\trpaddl" + twipsLeft);
			builder.Append(@"\trpaddt" + twipsTop);
			if (twipsBottom > 0)
			{
				builder.Append(@"\trpaddb" + twipsBottom);
			}
			builder.Append(@"\trpaddr" + twipsRight);
			builder.Append(@"\trpaddfl" + 3);
			builder.Append(@"\trpaddft" + 3);
			if (twipsBottom > 0)
			{
				builder.Append(@"\trpaddfb" + 3);
			}
			builder.Append(@"\trpaddfr" + 3);
			// Row spacing keywords are written only when the table's cell spacing is nonzero.
			if (table.Format.CellSpacing.Value != 0f)
			{
				builder.Append(@"\trspdt" + ((int)(row.Spacing.Top.Value * 1440f)));
				builder.Append(@"\trspdl" + ((int)(row.Spacing.Left.Value * 1440f)));
				builder.Append(@"\trspdb" + ((int)(row.Spacing.Bottom.Value * 1440f)));
				builder.Append(@"\trspdr" + ((int)(row.Spacing.Right.Value * 1440f)));
				builder.Append(@"\trspdft" + 3);
				builder.Append(@"\trspdfl" + 3);
				builder.Append(@"\trspdfb" + 3);
				builder.Append(@"\trspdfr" + 3);
			}
			return builder.ToString();
		}

		/// <summary>
		/// \clvmgf marks the cell where a real vertical merge starts, and \clvmrg marks a covered
		/// cell. The cell's right edge comes last, as \cellx.
		/// </summary>
		private string GetCellDefinition(ReportTable table, ITableCell cell, int rowIndex, int cellIndex, bool isFakeCell)
		{
			StringBuilder builder = new StringBuilder();
			if (spanMap[rowIndex, cellIndex] == 1 && !isFakeCell)
			{
				builder.Append(@"\clvmgf");
			}
			if (isFakeCell)
			{
				builder.Append(@"\clvmrg");
			}
			builder.Append(@"\clvertal");
			// Near, Center and Far give t, c and b; any other value is treated as top.
			switch (cell.Attributes.VAlign)
			{
				case CellAlignmentTypes.Near:
					builder.Append("t");
					break;
				
				case CellAlignmentTypes.Center:
					builder.Append("c");
					break;
				
				case CellAlignmentTypes.Far:
					builder.Append("b");
					break;
				
				default:
					builder.Append("t");
					break;
			}
			builder.Append(@"\cltxlrtb");
			builder.Append(GetBorder(BorderSide.Top, cell.Attributes.Border, true));
			builder.Append(GetBorder(BorderSide.Left, cell.Attributes.Border, true));
			builder.Append(GetBorder(BorderSide.Bottom, cell.Attributes.Border, true));
			builder.Append(GetBorder(BorderSide.Right, cell.Attributes.Border, true));

			int twipsTop = (int)(cell.Attributes.Padding.Top.Value * 1440f);
			if (twipsTop <= 0)
			{
				twipsTop = defaultPadding;
			}
			int twipsLeft = (int)(cell.Attributes.Padding.Left.Value * 1440f);
			if (twipsLeft <= 0)
			{
				twipsLeft = defaultPadding;
			}
			int twipsRight = (int)(cell.Attributes.Padding.Right.Value * 1440f);
			if (twipsRight <= 0)
			{
				twipsRight = defaultRightPadding;
			}
			int twipsBottom = (int)(cell.Attributes.Padding.Bottom.Value * 1440f);
			builder.Append(@"\clpadl" + twipsTop);
			builder.Append(@"\clpadt" + twipsLeft);
			if (twipsBottom > 0)
			{
				builder.Append(@"\clpadb" + ((int)(cell.Attributes.Padding.Bottom.Value * 1440f)));
			}
			builder.Append(@"\clpadr" + twipsRight);
			builder.Append(@"\clpadfl" + 3);
			builder.Append(@"\clpadft" + 3);
			if (twipsBottom > 0)
			{
				builder.Append(@"\clpadfb" + 3);
			}
			builder.Append(@"\clpadfr" + 3);
			TableCell tableCell = (TableCell)cell;
			if (tableCell.BackColor != Color.Transparent || tableCell.BackColor != Color.Empty)
			{
				// A background is written only when its color is in the document's color table.
				int colorIndex = FindColorIndex(tableCell.BackColor);
				if (colorIndex != -1)
				{
					builder.Append(@"\clcbpat" + colorIndex);
				}
			}
			if (cell.ContentBounds != RectangleF.Empty)
			{
				// For HTML tables, each cell adds its margins plus its width (the content width,
				// or the layout width when that is 0) to the running edge. For example, widths of
				// 1.0 and 1.5 inches with no margins give \cellx1440 and then \cellx3600. Other
				// tables take the absolute CellRight from the cell format.
				if (table.IsHtmlTable)
				{
					float margin = tableCell.Margins.Left + tableCell.Margins.Right;
					if (margin <= 0f)
					{
						margin = 0f;
					}
					if (cell.ContentBounds.Width != 0f)
					{
						cellRight += ((int)((margin + cell.ContentBounds.Width) * 1440f));
					}
					else
					{
						cellRight += ((int)((margin + ((ILayoutItem)cell).Width) * 1440f));
					}
				}
				else
				{
					cellRight = tableCell.Format.CellRight;
				}
			}
			else
			{
				cellRight = tableCell.Format.CellRight;
			}
			builder.Append(@"\cellx" + cellRight);
			return builder.ToString();
		}

		private void WriteRowEnd()
		{
			Write(@"\row");
		}

		private void WriteCellEnd()
		{
			Write(@"\cell" + " ");			
		}

		/// <summary>
		/// Builds one border definition. The prefix is \clbrdr for a cell or \trbrdr for a row,
		/// followed by the side's letter. The width is the margin in points at 96 DPI, multiplied
		/// by 20 and halved, then snapped by NormalizeBorderWidth; for example, 3 points gives 30.
		/// A side with no style gets only \brdrtbl, with no width or color.
		/// </summary>
		private string GetBorder(BorderSide tlbr, Border border, bool isCell)
		{
			StringBuilder builder = new StringBuilder();
			if (isCell)
			{
				builder.Append(@"\clbrdr");
			}
			else
			{
				builder.Append(@"\trbrdr");
			}
			int val = 0;
			BorderLineStyle borderLineStyle = BorderLineStyle.None;
			Color borderColor = Color.Black;
			Border.BorderMargins paddingMargins = border.MarginsInPoints(96f, 96f);
			switch (tlbr)
			{
				case BorderSide.Top:
					builder.Append("t");
					borderLineStyle = border.TopStyle;
					borderColor = border.TopColor;
					val = NormalizeBorderWidth(paddingMargins.Top * 20 / 2);
					break;
				
				case BorderSide.Left:
					builder.Append("l");
					borderLineStyle = border.LeftStyle;
					borderColor = border.LeftColor;
					val = NormalizeBorderWidth(paddingMargins.Left * 20 / 2);
					break;
				
				case BorderSide.Bottom:
					builder.Append("b");
					borderLineStyle = border.BottomStyle;
					borderColor = border.BottomColor;
					val = NormalizeBorderWidth(paddingMargins.Bottom * 20 / 2);
					break;
				
				case BorderSide.Right:
					builder.Append("r");
					borderLineStyle = border.RightStyle;
					borderColor = border.RightColor;
					val = NormalizeBorderWidth(paddingMargins.Right * 20 / 2);
					break;
			}
			if (borderLineStyle == BorderLineStyle.None)
			{
				builder.Append(GetBorderStyleKeyword(borderLineStyle));
				return builder.ToString();
			}
			builder.Append(GetBorderStyleKeyword(borderLineStyle));
			builder.Append(@"\brdrw" + val);
			int colorIndex = FindColorIndex(border.Color);
			if (colorIndex != -1)
			{
				builder.Append(@"\brdrcf" + colorIndex);
			}
			builder.Append(" ");
			return builder.ToString();
		}

		/// <summary>
		/// Only 10, 30 and 40 are recognised, and 40 becomes 45; every other width, including 0,
		/// becomes 10.
		/// </summary>
		private int NormalizeBorderWidth(int val)
		{
			switch (val)
			{
				case 10:
					return 10;
				
				case 30:
					return 30;
				
				case 40:
					return 45;
				
				default:
					return 10;
			}
		}

		/// <summary>
		/// Most thick variants fall back to \brdrs; ThickDash gives \brdrdash and ThickDouble gives
		/// \brdrth. Any style not listed also gives \brdrs.
		/// </summary>
		private string GetBorderStyleKeyword(BorderLineStyle borderLineStyle)
		{
			switch (borderLineStyle)
			{
				case BorderLineStyle.None:
					return @"\brdrtbl";
				
				case BorderLineStyle.Solid:
					return @"\brdrs";
				
				case BorderLineStyle.ThickSolid:
					return @"\brdrs";
				
				case BorderLineStyle.Dash:
					return @"\brdrdashsm";
				
				case BorderLineStyle.DashDot:
					return @"\brdrdashd";
				
				case BorderLineStyle.DashDotDot:
					return @"\brdrdashdd";
				
				case BorderLineStyle.ThickDash:
					return @"\brdrdash";
				
				case BorderLineStyle.ThickDashDot:
					return @"\brdrs";
				
				case BorderLineStyle.ThickDashDotDot:
					return @"\brdrs";
				
				case BorderLineStyle.Dot:
					return @"\brdrdot";
				
				case BorderLineStyle.ThickDot:
					return @"\brdrs";
				
				case BorderLineStyle.Double:
					return @"\brdrdb";
				
				case BorderLineStyle.ThickDouble:
					return @"\brdrth";
			}
			return @"\brdrs";
		}

		/// <summary>
		/// A table with no rows leaves spanMap as it was. The grid is as wide as the row with the
		/// most cells. A cell with RowSpan n marks its own row 1 and the next n-1 rows -1, cut off
		/// at the last row; for example, RowSpan 3 at row 0, column 2 sets [0,2]=1, [1,2]=-1 and
		/// [2,2]=-1.
		/// </summary>
		private void BuildSpanMap(ReportTable table)
		{
			int rowCount = table.Rows.Count;
			if (rowCount <= 0)
			{
				return;
			}
			if (!table.spansResolved)
			{
				table.ResolveSpans();
			}
			int colIndex = 0;
			int maxColCount = 0;
			for (int idx=0; idx < rowCount; idx++)
			{
				if (maxColCount < table.Rows[idx].Cells.Count)
					maxColCount = table.Rows[idx].Cells.Count;
			}
			spanMap = new int[rowCount, maxColCount];
			rowCount = table.Rows.Count;
			for (int idx=0; idx < rowCount; idx++)
			{
				TableRow newRow = table.Rows[idx];
				int count = newRow.Cells.Count;
				for (colIndex = 0; colIndex < count; colIndex++)
				{
					ITableCell cell = newRow.Cells[colIndex];
					if (cell.Attributes.RowSpan > 1)
					{
						for (int i = 1; i < cell.Attributes.RowSpan; i++)
						{
							if ((i + idx) < spanMap.GetLength(0))
							{
								spanMap.SetValue(1, idx, colIndex);
								spanMap.SetValue(-1, i + idx, colIndex);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the index of the first matching entry in the color table, or -1.
		/// System.Drawing.Color's == also compares whether a color is named, so Color.Black does
		/// not match the same ARGB value built with FromArgb.
		/// </summary>
		private int FindColorIndex(Color color)
		{
			int colorCount = document.NumColors;
			for (int i = 0; i < colorCount; i++)
			{
				Color entry = document.GetColor(i);
				if (entry == color)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Scans upward from the row above for the nearest row marked 1 in this column and returns
		/// -1 if none is found.
		/// </summary>
		private int FindSpanStart(int rowIndex, int colIndex)
		{
			for (int i = rowIndex - 1; i >= 0; i--)
			{
				if (spanMap[i, colIndex] == 1)
				{
					return i;
				}
			}
			return -1;
		}

		// A font or style name escapes RTF's own characters as the text does.
		private static string EscapeName(string name)
		{
			// Backslashes are replaced first, so the backslashes added for braces are not doubled
			// again.
			return name.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
		}

		private void WriteEncodedChar(char ch, int codePage)
		{
			int code = (int) ch;
			if (ch < '\x0100')
			{
				// RTF's own characters in the text are escaped
				if (ch == '\\' || ch == '{' || ch == '}')
					Write("\\" + ch);
				else
					WriteChar(ch);
			}
			else if (ch >= '\x0100')
			{
				// Encoding.GetEncoding throws for a code page the runtime cannot supply, and that
				// stops the whole conversion.
				Encoding encoding = Encoding.GetEncoding(codePage);
				byte[] bytes;
				char[] chars = new char[] { ch };
				bytes = encoding.GetBytes(chars);
				if (bytes.Length == 1)
				{
					string prefix = @"\u" + code.ToString();
					string hex = String.Format("{0:x2}", (int)bytes[0]);
					Write(prefix + @"\'" + hex);

				}
				else if (bytes.Length == 2)
				{
					string leadHex = String.Format("{0:x2}", (int)bytes[0]);
					string trailHex = String.Format("{0:x2}", (int)bytes[1]);
					Write(@"\'" + leadHex + @"\'" + trailHex);

				}
			}
		}
	}
}

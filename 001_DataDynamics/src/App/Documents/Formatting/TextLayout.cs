/*
 * Lays out rich text into measured lines and draws those lines onto a report page, covering
 * paragraph and character formatting, pictures, tab stops and embedded tables. ComputeLayoutHeight
 * runs MeasureText over the whole text. MeasureText splits the text into runs wherever paragraph
 * or character formatting changes, fits each run onto lines with Graphics.MeasureString, and
 * stores each line as a TextLine stripe in m_lineStripes. Tables are marked in the text by control
 * characters and are measured in two passes through tryToNestTable. That method calls MeasureText
 * again for each cell, and the m_bNestedInTable and m_currTablePiece fields send the cell's lines
 * to the cell. GetOffsetAt and DrawLines read the stripes afterwards and return early while
 * m_lineStripes is null.
 */
namespace App.Documents.Formatting
{
	using System;
	using System.Collections;
	using System.Drawing;
	using FormattingRun = FormattingRunList.FormattingRun;

	/// <summary>
	/// Holds the document data passed to a constructor, plus the layout result in m_lineStripes.
	/// The m_bNestedInTable, m_currTablePiece and m_cellAlignment fields carry state between
	/// MeasureText and tryToNestTable. Because of that shared state, one instance should not be
	/// laid out from two places at once.
	/// </summary>
	internal class TextLayout
	{
		/// <summary>
		/// Source data for layout. The constructors set these fields and ResetReferences clears
		/// them.
		/// </summary>
		private DocumentProperties m_documentProp;
		private StyleSheet m_styleSheet;
		/// <summary>
		/// FontEntry objects indexed by CharFormat.m_fontTableIndex. When this is null, getFont
		/// falls back to an empty FontEntry.
		/// </summary>
		private ArrayList m_fontTable;
		private FormattingRunList m_papList;
		private FormatRunList m_textRuns;
		private TextStore m_text;
		private RichTextDocument.PictureCollection m_pictTable;
		/// <summary>
		/// ARGB ints indexed by the colour indexes in CharFormat. getColor returns black for any
		/// index past the end.
		/// </summary>
		private ArrayList m_colors;
		private TableCollection m_tableList;
		/// <summary>
		/// The TextLine stripes produced by the last top-level MeasureText call with bGenStripes
		/// set, in top-to-bottom order. Each stripe is one text line or one whole table.
		/// </summary>
		private ArrayList m_lineStripes;

		// control characters that mark the table structure inside the text
		private const char c_tableStart = '\u0001';
		private const char c_rowMark = '\u0002';
		private const char c_cellMark = '\u0003';
		private const char c_rowEnd = '\u0005';
		private const char c_tableEnd = '\u0006';

		// value of m_cellAlignment when no table cell overrides the paragraph alignment
		private const byte c_noCellAlignment = 6;

		/// <summary>
		/// Clears the references to the source document data. m_fontTable, m_lineStripes and the
		/// font cache are kept, so the computed lines stay readable through Lines.
		/// </summary>
		public void ResetReferences()
		{
			m_documentProp = null;
			m_styleSheet = null;
			m_papList = null;
			m_colors = null;
			m_text = null;
			m_textRuns = null;
			m_pictTable = null;
			m_tableList = null;
		}

		/// <summary>
		/// Maps a colour-table index to a Color. An index beyond the table yields Color.Black, so a
		/// run that names a missing colour still draws.
		/// </summary>
		private Color getColor(int index)
		{
			if (index >= m_colors.Count)
				return Color.Black;

			int argb = (int)m_colors[index];
			if (argb == 65793)
				argb = 0;

			return Color.FromArgb(argb);
		}

		/// <summary>
		/// Total height in inches of the last ComputeLayoutHeight run.
		/// </summary>
		public float LayoutHeight = 0;

		/// <summary>
		/// True while tryToNestTable is laying out cells in the second pass. MeasureText then keeps
		/// the existing stripe list and also collects lines into m_currTablePiece.
		/// </summary>
		private bool m_bNestedInTable = false;
		/// <summary>
		/// The lines of the table cell being laid out. tryToNestTable sets it to null before each
		/// cell, MeasureText creates it at the cell's first line, and tryToNestTable then stores it
		/// as the cell's Lines.
		/// </summary>
		private ArrayList m_currTablePiece = null;
		/// <summary>
		/// Alignment of the current table cell, set only around the MeasureText call for that cell.
		/// While it differs from c_noCellAlignment and the paragraph's own alignment, it replaces
		/// that alignment on a copy of the paragraph format.
		/// </summary>
		private byte m_cellAlignment = c_noCellAlignment;
		/// <summary>
		/// Per-instance font cache, so repeated runs with the same face, size and style reuse one
		/// Font object.
		/// </summary>
		private FontCache m_fontCache = new FontCache();

		/// <summary>
		/// Builds a layout with no table collection, so m_tableList stays null.
		/// </summary>
		public TextLayout(DocumentProperties documentProp, StyleSheet styleSheet, ArrayList fontTable, FormattingRunList papList, FormatRunList textRuns, TextStore text, RichTextDocument.PictureCollection pictTable, ArrayList colors)
		{
			m_documentProp = documentProp;
			m_styleSheet = styleSheet;
			m_papList = papList;
			m_textRuns = textRuns;
			m_text = text;
			m_fontTable = fontTable;
			m_colors = colors;
			m_pictTable = pictTable;
		}

		/// <summary>
		/// Builds a layout that can resolve embedded tables through tableList. Use this overload
		/// when the text contains table marker characters.
		/// </summary>
		public TextLayout(DocumentProperties documentProp, StyleSheet styleSheet, ArrayList fontTable, FormattingRunList papList, FormatRunList textRuns, TextStore text, RichTextDocument.PictureCollection pictTable, ArrayList colors, TableCollection tableList)
		{
			m_documentProp = documentProp;
			m_styleSheet = styleSheet;
			m_papList = papList;
			m_textRuns = textRuns;
			m_text = text;
			m_fontTable = fontTable;
			m_colors = colors;
			m_pictTable = pictTable;
			m_tableList = tableList;
		}

		/// <summary>
		/// Measures every character from 0 to m_cpNumChars - 1, generating stripes. This must run
		/// before GetOffsetAt, DrawLines or Lines give results. docWidth is in inches, and
		/// bMultiline false stops after the first line.
		/// </summary>
		public void ComputeLayoutHeight(float docWidth, bool bMultiline)
		{
			PointF origin = new PointF(0f, 0f);
			LayoutHeight = MeasureText(origin, docWidth,
				0,
				(int)(m_text.m_cpNumChars - 1), true, bMultiline).Height;
		}

		/// <summary>
		/// Returns the top (in inches) of the stripe that contains vertical position pos, so
		/// callers can snap a position to a line boundary. Text stripes are stepped by their
		/// heights. A table stripe is searched row by row, using only rows whose content is a
		/// header, and the IsEnabled and IsExpanded flags on those rows are changed as a side
		/// effect. A pos below all stripes returns the total height.
		/// </summary>
		public float GetOffsetAt(float pos)
		{
			if (m_lineStripes == null)
				return 0;

			int len = m_lineStripes.Count;
			float totalOffset = 0;
			for (int index = 0; index < len; index++)
			{
				TextLine currStripe = (TextLine)m_lineStripes[index];
				// Only a stripe holding a table containing pos is searched inside. A table stripe
				// above pos is skipped by its whole height, as in the else branches.
				if (currStripe.HasTable)
				{
					if (pos < totalOffset + currStripe.Height)
					{
						// this is a table
						ReportTable table = m_tableList.FindTable(currStripe.GetSegment(0).TableIndex);
						float rowStartY = 0;

						if (table != null)
						{
							int count = table.Rows.Count;
							float rowHeight = 0;

							for (int row = 0; row < count; row++)
							{
								BoxStyle currRow = (BoxStyle)table.Rows[row];
								// Rows that are not headers are skipped, so their height is never
								// added to totalOffset.
								if (!currRow.Content.IsHeader)
									continue;

								bool bFoundLine = false;
								int currColumn;
								DataDynamics.ActiveReports.LayoutRow layoutRow = table.GetLayoutRow(row, out currColumn);

								// The row is entered only if it starts above the running offset
								// and pos lies above its bottom. Otherwise its full height,
								// including spacing, inset and layout margins, is added in the
								// else branch.
								if (layoutRow.Bounds.Y < totalOffset && pos < layoutRow.Bounds.Bottom)
								{
									rowStartY = totalOffset;
									TableCell cell = table.FindLongestCell(currRow);
									if (cell == null)
										break;

									// The top of the first text line in the row is the sum of the
									// cell's top inset, the table cell spacing and the row's top
									// spacing, inset and layout margin.
									float rowTop = 0;
									rowTop += cell.Attributes2.TopInset;
									rowTop += table.m_cellSpace;
									rowTop += currRow.Spacing.Top.Value;
									rowTop += currRow.Inset.Top.Value;
									rowTop += currRow.Layout.Top;

									totalOffset += rowTop;

									int numLines = cell.Lines.Count;
									// Steps through the lines of the row's longest cell until pos
									// falls inside one. totalOffset is then that line's top.
									for (int lineIndex = 0; lineIndex < numLines; lineIndex++)
									{
										TextLine cellLine = (TextLine)cell.Lines[lineIndex];
										if (pos < totalOffset + cellLine.Height)
										{
											bFoundLine = true;
											break;
										}

										totalOffset += cellLine.Height;
									}

									if (bFoundLine && totalOffset < layoutRow.Bounds.Bottom)
									{
										// The first hit on a row enables and expands it, clears
										// the flags of the following rows and returns the line
										// top. The next hit collapses it and returns the row
										// start. Later hits return the line top again.
										if (!currRow.IsEnabled)
										{
											// first time, trigger
											currRow.IsEnabled = true;
											currRow.IsExpanded = true;
											table.ClearRowFlagsAfter(row);
											return totalOffset;
										}

										if (currRow.IsExpanded)
										{
											// after the anchor point has been set once
											currRow.IsExpanded = false;
											return rowStartY;
										}

										return totalOffset;
									}
								}
								else
								{
									// accumulate row height
									rowHeight = 0;
									rowHeight += layoutRow.Bounds.Height;
									rowHeight += table.m_cellSpace;
									rowHeight += currRow.Spacing.Bottom.Value;
									rowHeight += currRow.Inset.Bottom.Value;
									rowHeight += currRow.Layout.Bottom;
								}

								// With rowHeight still 0 after a row has been entered, this
								// returns the current offset when pos is above it.
								if (pos < totalOffset + rowHeight)
									return totalOffset;

								totalOffset += rowHeight;
							}
						}
						else
						{
							totalOffset += currStripe.Height;
						}
					}
					else
					{
						totalOffset += currStripe.Height;
					}
				}
				else
				{
					// Plain text stripe: for example, with heights 0.2 and 0.25, a pos of 0.3
					// returns 0.2.
					if (pos < totalOffset + currStripe.Height)
						return totalOffset;

					totalOffset += currStripe.Height;
				}
			}

			return totalOffset;
		}

		/// <summary>
		/// Lays out the characters from startFormatPos to endFormatPos inclusive at width docWidth
		/// in inches. It returns the total height, and a width taken from the widest measured line
		/// divided by DpiX. The outer loop loads one formatting run at a time. The inner loop
		/// breaks that run into pieces that fit on lines, closing lines through finishLine and
		/// alignLine. The method is re-entered for table cells (through tryToNestTable) and for
		/// text after right, centre and decimal tabs. Tab measurements pass bGenStripes false, so
		/// they leave m_lineStripes alone.
		/// </summary>
		public SizeF MeasureText(PointF origin, float docWidth, int startFormatPos, int endFormatPos, bool bGenStripes, bool bMultiline)
		{
			SizeF sizeResult = new SizeF(0f, 0f);
			// A screen Graphics is used only for measuring. String sizes come back in its units
			// and are converted to inches by dividing by g.DpiX.
			Graphics g = Graphics.FromHwnd(System.IntPtr.Zero);

			if (m_text.m_cpNumChars == 0 || m_textRuns.Count == 0)
				return sizeResult;

			// A nested cell layout keeps the outer stripe list so its lines can be appended and
			// later removed by tryToNestTable. Only a top-level call starts a fresh list.
			if (bGenStripes && !m_bNestedInTable)
				m_lineStripes = new ArrayList();

			float currX = 0;
			float stripeTotalHeight = 0;
			int layoutedLines = 0;
			SizeF currLineSize = new SizeF(0, 0);

			TextLine currLine = null;

			bool bIsNewLine = true;

			float linespace = 0;
			float fontAscent = 0;
			float fontDescent = 0;
			float fontLineGap = 0;

			// Largest ascent, descent and line gap seen on the current line. finishLine turns
			// these into the line height, and they reset when a paragraph or line ends.
			float maxAscentOnLine = 0;
			float maxDescentOnLine = 0;
			float maxLineSpace = 0;

			string cachedString = null;
			int formatCharIndex;
			int textPos = 0;

			ModifierEntry textRun = null;
			float maxLineLength = 0;

			FormattingRun currParaRun = null;
			FormattingRun prevParaRun = null;
			ParaFormat paraProp = null;
			CharFormat styleCharProp = null;
			CharFormat charProp = null;

			Font currFont = null;
			FontFamily fontFamily = null;

			Color textColor = Color.Black;
			Color textBcgColor = Color.Empty;

			ReportTable table = null;
			int runEnd = 0;
			float lineAlignmentOffset = 0;
			bool bStopLayout = false;

			formatCharIndex = startFormatPos;
			while (formatCharIndex <= endFormatPos)
			{
				prevParaRun = currParaRun;
				currParaRun = m_papList.FindRun(formatCharIndex);

				// A new run is loaded at the start and each time the position reaches runEnd.
				// Otherwise the inner loop keeps working on the remaining cachedString.
				if (formatCharIndex == startFormatPos || formatCharIndex >= runEnd)
				{
					// prevParaRun.CharPosition is the last character of the previous paragraph, so
					// reaching the next position means a paragraph boundary. The paragraph's space
					// after (in twips) is added to the last stripe and to the total. For example,
					// 240 twips adds 240 / 1440 = 0.1667 inches.
					if (prevParaRun != null && formatCharIndex == prevParaRun.CharPosition + 1)
					{
						// a paragraph ended: add its space after
						if (layoutedLines > 0)
						{
							if (bGenStripes)
							{
								TextLine lastLine = (TextLine)m_lineStripes[m_lineStripes.Count - 1];
								lastLine.Height += paraProp.m_spaceAfter / 1440f;
								stripeTotalHeight += paraProp.m_spaceAfter / 1440f;
							}
							else
							{
								stripeTotalHeight += paraProp.m_spaceAfter / 1440f;
							}
						}

						maxAscentOnLine = 0;
						maxDescentOnLine = 0;
						maxLineSpace = 0;
					}

					textRun = m_textRuns.FindRunAt(formatCharIndex);

					if (textRun == null)
						textRun = m_textRuns.FindPrecedingRun(formatCharIndex);

					// runEnd is the end of the text run, computed as RangeStart plus RangeEnd (a
					// length), and capped at the paragraph end and at endFormatPos + 1. When no
					// run exists it moves one character. When the next run starts later, the gap
					// up to its start is laid out with the paragraph style only.
					if (textRun == null)
						runEnd++;
					else if (textRun.RangeStart > formatCharIndex)
						runEnd = textRun.RangeStart;
					else
						runEnd = textRun.RangeStart + textRun.RangeEnd;

					if (currParaRun.CharPosition + 1 < runEnd)
						runEnd = currParaRun.CharPosition + 1;

					if (runEnd > endFormatPos + 1)
						runEnd = endFormatPos + 1;

					if (textRun != null)
					{
						if (textRun.RangeStart > textRun.RangeStart + textRun.RangeEnd
							|| textRun.RangeStart + textRun.RangeEnd > m_text.m_cpNumChars)
							throw new LayoutException("Incorrect textrun coordinates");
					}

					// Paragraph modifiers are applied to a copy, so the shared style sheet entry
					// is never changed. Without modifiers, paraProp is the style's own object, so
					// the cell alignment override further down takes a copy of it first.
					if (currParaRun.Modifiers == null)
					{
						paraProp = m_styleSheet[currParaRun.StyleIndex].ParagraphProps;
					}
					else
					{
						paraProp = new ParaFormat();
						paraProp.CopyFrom(m_styleSheet[currParaRun.StyleIndex].ParagraphProps);
						currParaRun.Modifiers.ApplyToParagraph(paraProp);
					}

					// Character defaults come from the style's paragraph properties before any
					// paragraph modifiers, which are applied only to paraProp.
					styleCharProp = m_styleSheet[currParaRun.StyleIndex].ParagraphProps.CharProps;

					// Text outside any run gets a fresh copy of the style's character format. Text
					// inside a run gets the style resolved with the run's overrides.
					if (textRun == null || formatCharIndex < textRun.RangeStart)
					{
						// it is not a text
						charProp = new CharFormat();
						styleCharProp.CopyTo(charProp);
					}
					else
					{
						charProp = m_textRuns.ResolveProperties(styleCharProp, textRun);
					}

					textColor = getColor(charProp.m_color);

					// A highlight index of 0 means no background, and Color.Empty makes DrawLines
					// skip the fill.
					if (charProp.m_highlightIndex == 0)
						textBcgColor = Color.Empty;
					else
						textBcgColor = getColor(charProp.m_highlightIndex);

					currFont = getFont(charProp);
					fontFamily = currFont.FontFamily;

					// Font metrics come in design units and are scaled to inches by points / 72 /
					// em height. For a 12 pt font with an em of 2048 and a line spacing of 2355,
					// this gives 2355 × 12 / 72 / 2048 ≈ 0.192 in.
					int linespaceInFontDesignUnits = fontFamily.GetLineSpacing(currFont.Style);
					float pointSize = currFont.SizeInPoints;
					float inchesPerDesignUnit = pointSize / 72f / fontFamily.GetEmHeight(currFont.Style);

					linespace = linespaceInFontDesignUnits * inchesPerDesignUnit;
					fontAscent = fontFamily.GetCellAscent(currFont.Style) * inchesPerDesignUnit;
					fontDescent = fontFamily.GetCellDescent(currFont.Style) * inchesPerDesignUnit;

					// A vertical adjustment of 1 shifts the segment baseline by a positive
					// fraction of the line spacing, and any other non-zero value by a negative
					// fraction. getFont also shrinks these runs to 65%.
					if (charProp.m_vertAdjustment != 0)
					{
						if (charProp.m_vertAdjustment == 1)
						{
							lineAlignmentOffset = 0.47705078f * linespace;
						}
						else
						{
							lineAlignmentOffset = -0.1381836f * linespace;
						}
					}
					else
					{
						lineAlignmentOffset = 0;
					}

					// The line gap is whatever part of the line spacing the ascent and descent do
					// not cover. The largest of each on the line is kept, so a mix of sizes gets
					// the tallest parts of each.
					fontLineGap = linespace - (fontDescent + fontAscent);

					if (fontAscent > maxAscentOnLine)
						maxAscentOnLine = fontAscent;
					if (fontDescent > maxDescentOnLine)
						maxDescentOnLine = fontDescent;
					if (fontLineGap > maxLineSpace)
						maxLineSpace = fontLineGap;

					textPos = formatCharIndex;

					cachedString = m_text.getText(formatCharIndex, runEnd - formatCharIndex);

					if (charProp.m_allCaps)
						cachedString = cachedString.ToUpper(System.Globalization.CultureInfo.InvariantCulture);

					// This is the same as jumping to runEnd. textPos keeps the run start, and the
					// inner loop advances it piece by piece.
					formatCharIndex += (runEnd - formatCharIndex);

					// Hidden runs are consumed without producing lines or height.
					if (charProp.m_hidden)
						continue;
				}

				int linesfilled;
				int charsFitted = 0;
				float lineStartX = 0;

				// a piece is a portion of the text in a formatting run that fits and
				// which will be drawn on a single line.
				while (cachedString.Length != 0)
				{
					// The first piece of a table cell always opens a new line with first-line
					// indent, even when the outer code left currLine set.
					if (m_currTablePiece == null && m_bNestedInTable)
					{
						// first line of a table cell
						m_currTablePiece = new ArrayList();
						currLine = new TextLine();
						if (bGenStripes)
						{
							m_lineStripes.Add(currLine);
							m_currTablePiece.Add(currLine);
						}
						layoutedLines++;

						currLine.IsFirstLine = true;
						lineStartX = (paraProp.m_leftIndent + paraProp.m_firstLineIndent) / 1440f;
						currX = lineStartX;

						bIsNewLine = false;
					}

					// start a new line
					if (currLine == null)
					{
						currLine = new TextLine();

						if (bGenStripes)
						{
							m_lineStripes.Add(currLine);
							if (m_bNestedInTable)
								m_currTablePiece.Add(currLine);
						}

						layoutedLines++;

						if (bIsNewLine)
						{
							currLine.IsFirstLine = true;
							lineStartX = (paraProp.m_leftIndent + paraProp.m_firstLineIndent) / 1440f;
							currX = lineStartX;
						}
						else
						{
							lineStartX = paraProp.m_leftIndent / 1440f;
							currX = lineStartX;
						}

						bIsNewLine = false;
					}

					// The available width in pixels is the document width minus the current x and
					// the right indent. For example, (6.5 - 0.5 - 720 / 1440) × 96 = 528 px at 96
					// DPI.
					currLineSize.Width = (docWidth - currX - paraProp.m_rightIndent / 1440f) * g.DpiX;
					// Room for one whole line (LineLimit) and not two: libgdiplus lays a line out
					// higher than Font.Height for some fonts (Symbol), which would fit nothing.
					currLineSize.Height = currFont.Height * 1.5f;

					// A clone of the typographic format is used, so the flags set here do not
					// alter the shared GenericTypographic instance.
					StringFormat strFormat = (StringFormat)StringFormat.GenericTypographic.Clone();
					strFormat.FormatFlags = StringFormatFlags.LineLimit | StringFormatFlags.MeasureTrailingSpaces;
					if (paraProp.m_noWrap)
						strFormat.FormatFlags |= StringFormatFlags.NoWrap;

					strFormat.Alignment = StringAlignment.Near;

					// a table cell may override the paragraph alignment, on a copy of the paragraph format
					if (m_cellAlignment != c_noCellAlignment && m_bNestedInTable && paraProp.m_alignment != m_cellAlignment)
					{
						ParaFormat cellParaProp = new ParaFormat();
						cellParaProp.CopyFrom(paraProp);
						paraProp = cellParaProp;
						paraProp.m_alignment = m_cellAlignment;
					}

					// Alignment 2 maps to far and 1 to centre. Any other value keeps the near
					// alignment for measuring, and the stored Justification decides placement in
					// DrawLines.
					switch (paraProp.m_alignment)
					{
						case 2:
							strFormat.Alignment |= StringAlignment.Far;
							break;
						case 1:
							strFormat.Alignment |= StringAlignment.Center;
							break;
					}

					if (paraProp.m_rtl)
					{
						currLine.RightToLeft = 1;
					}

					SizeF currStringSize = SizeF.Empty;
					bool bIsPicture = false;

					char textAtPos = m_text.getTextAtPos(textPos);
					// First pass over a table: the cells are measured without stripes so the table
					// can compute its layout and height. The saved positions are restored
					// afterwards, so the check below finds the table start again.
					if (textAtPos == c_tableStart)
					{
						// first pass: measure the table without keeping its lines
						int savedTextPos = textPos;
						int savedFormatCharIndex = formatCharIndex;

						table = m_tableList.FindTable(textPos);
						if (table == null)
							break;

						if (bGenStripes)
						{
							currLine = new TextLine();
							m_lineStripes.Add(currLine);
						}

						table.BeginMeasure();
						textPos = tryToNestTable(table, origin, docWidth - paraProp.m_rightIndent, textPos, -1, false, true);

						textAtPos = m_text.getTextAtPos(textPos);
						if (textAtPos == c_tableEnd)
						{
							table.PrepareLayout();
							table.EndMeasure();
							table.CommitLayout();

							formatCharIndex = savedFormatCharIndex;
							textPos = savedTextPos;

							// The table occupies one stripe whose height is the table's total
							// height, marked through AddTable. A fresh empty line follows it for
							// the text after the table.
							if (bGenStripes)
							{
								currLine.Height += table.GetTotalHeight();
								currLine.AddTable(currX, table.CurrentPage);
								currLine = new TextLine();
								m_lineStripes.Add(currLine);
								layoutedLines++;
							}
						}
						else
						{
							table.EndMeasure();
						}
					}

					textAtPos = m_text.getTextAtPos(textPos);
					// Second pass: m_bNestedInTable makes each cell's MeasureText call collect its
					// lines into the cell. Text positions then move past the c_tableEnd marker.
					if (textAtPos == c_tableStart)
					{
						// second pass: lay out the cells of the table
						table = m_tableList.FindTable(textPos);
						if (table == null)
							break;

						m_bNestedInTable = true;
						textPos = tryToNestTable(table, origin, docWidth - paraProp.m_rightIndent, textPos, -1, true, true);

						textAtPos = m_text.getTextAtPos(textPos);
						// The second pass must stop exactly at the table end marker. Otherwise the
						// text positions would no longer match the table structure.
						if (textAtPos != c_tableEnd)
							throw new Exception("table problem: at pos " + textPos + " in m_text");

						textPos++;
						formatCharIndex = textPos;
						formatCharIndex++;

						m_bNestedInTable = false;
						m_currTablePiece = null;

						currLine = new TextLine();
						m_lineStripes.Add(currLine);
						currLine.IsFirstLine = true;
						layoutedLines++;

						cachedString = "";
						stripeTotalHeight += table.Size.Height;
					}
					else if (charProp.m_pictureRun != 0 && cachedString[0] == '\0')
					{
						currStringSize = m_pictTable.GetSize(textPos);

						// check to see if the picture actually fits on the line
						if (currX == lineStartX)
							charsFitted = 1;
						else if (currX + currStringSize.Width > docWidth)
							charsFitted = 0;
						else
							charsFitted = 1;

						maxAscentOnLine = currStringSize.Height;
						currStringSize.Width = currStringSize.Width * g.DpiX;
						currStringSize.Height = currStringSize.Height * g.DpiX;
						bIsPicture = true;
					}
					else
					{
						currStringSize = g.MeasureString(cachedString, currFont, currLineSize, strFormat,
							out charsFitted, out linesfilled);

						// A carriage return inside the fitted text ends the piece there, so the
						// line breaks at the return.
						int newlineIndex = cachedString.IndexOf('\r');
						if (newlineIndex != -1 && newlineIndex < charsFitted)
							charsFitted = newlineIndex;

						// we ran out of room for the text on a line that already has text.
						if (currX != lineStartX && charsFitted < cachedString.Length)
						{
							int breakPos = charsFitted;

							// For GDI charset 128 (Shift JIS), the break point is moved back to a
							// position allowed by the character escape and delimiter rules.
							// charsFitted changes only when such a position is found.
							if (currFont.GdiCharSet == 128)
							{
								// shift jis: look for a position where the line may be broken
								int i;
								for (i = breakPos; i != 0; i--)
								{
									char c = cachedString[breakPos];
									if (!DataDynamics.ActiveReports.InternalC.CharEscapeRules.NeedsEscaping(c))
										continue;

									char prev = cachedString[i - 1];

									// include these characters in the wrap
									if (prev == ',' || prev == '.' || prev == '?')
										break;

									if ((prev < 'A' || prev >= 352) && (prev < '\'' || prev > '9'))
									{
										if (!DataDynamics.ActiveReports.InternalC.CharEscapeRules.IsDelimiter(prev))
											continue;
										break;
									}

									if ((c < 'A' || c >= 352) && (c < '\'' || c > '9')
										&& DataDynamics.ActiveReports.InternalC.CharEscapeRules.IsDelimiter(c))
										break;
								}

								if (i != 0)
									charsFitted = i;
							}
						}

						// If the whole remaining run was reported as fitting but currX plus its
						// width passes the document width, nothing is placed. The run then wraps
						// to a new line.
						decimal maxLineWidth = (decimal)(docWidth * g.DpiX);
						decimal usedLineWidth = (decimal)(currX * g.DpiX + currStringSize.Width);
						if (usedLineWidth > maxLineWidth && cachedString.Length == charsFitted)
							charsFitted = 0;

						// When the break is not at a newline and the fitted text contains no
						// space, nothing is placed on a line that already has content and cannot
						// take the rest. This keeps a word from being split after other text.
						if (newlineIndex != charsFitted)
						{
							string spacetmpstr = cachedString.Substring(0, charsFitted);

							int spaceIndex = spacetmpstr.LastIndexOf(" ");
							if (spaceIndex != -1)
							{
								if (spaceIndex > charsFitted)
									charsFitted = 0;
								else if (spacetmpstr.Length > charsFitted)
									charsFitted = 0;
							}
							else if (currX != 0 && charsFitted < cachedString.Length)
								charsFitted = 0;
						}
					}

					// When nothing fits, or x is already past the width, on a line that has
					// content, that line is closed and the same text is retried on a new line. At
					// line start the text is placed anyway, so an over-wide piece cannot loop
					// forever.
					if (charsFitted == 0 || currX >= docWidth)
					{
						if (currX != lineStartX)
						{
							// nothing more fits: close the line and continue on a new one
							finishLine(currLine, paraProp, maxAscentOnLine, maxDescentOnLine, maxLineSpace);
							stripeTotalHeight += currLine.Height;

							currLine = null;

							// In single-line mode the layout stops after the first closed line,
							// which is how tab measurements get the width of one line.
							if (!bMultiline)
							{
								bStopLayout = true;
								break;
							}

							maxAscentOnLine = fontAscent;
							maxDescentOnLine = fontDescent;
							maxLineSpace = fontLineGap;

							// A leading carriage return is dropped and the next line is marked as
							// a paragraph start, so it gets the first-line indent.
							if (cachedString.Length == 1 && cachedString[0] == '\r')
							{
								bIsNewLine = true;
								cachedString = string.Empty;
							}
							else if (cachedString[0] == '\r')
							{
								bIsNewLine = true;
								cachedString = cachedString.Substring(1);
							}
							else if (currLineSize.Width <= 0)
							{
								bIsNewLine = true;
							}

							continue;
						}
					}

					int beginTabPos = 0;
					bool bHaveTabs = false;

					// Only a tab within the fitted characters counts. The text before it is
					// handled here, and the rest is processed again on the next loop turn.
					for (beginTabPos = 0; beginTabPos < charsFitted; beginTabPos++)
					{
						if (cachedString[beginTabPos] == '\t')
						{
							bHaveTabs = true;
							break;
						}
					}

					// This records the widest line end seen so far. The returned width is this
					// value divided by DpiX.
					if (!bHaveTabs && currStringSize.Width > maxLineLength)
					{
						maxLineLength = currX + currStringSize.Width;
					}

					if (bHaveTabs)
					{
						float currAscentOnLine;

						// there are tabs
						if (beginTabPos != 0)
						{
							// The text before the tab becomes its own segment with the tab
							// appended, and x moves past its measured width before the tab stop is
							// applied.
							string strcpy = cachedString.Substring(0, beginTabPos);

							SizeF tabStringSize = g.MeasureString(strcpy, currFont, currLineSize, strFormat,
								out charsFitted, out linesfilled);

							finishLine(currLine, paraProp, maxAscentOnLine, maxDescentOnLine, maxLineSpace);
							currAscentOnLine = alignLine(currLine, paraProp, charProp, fontAscent, fontDescent,
								ref maxAscentOnLine, ref maxDescentOnLine);

							float textSize = tabStringSize.Width / g.DpiX;

							if (bGenStripes)
							{
								currLine.AddText(strcpy + '\t',
									currX, textSize,
									linespace, currAscentOnLine + lineAlignmentOffset,
									currFont, textColor, textBcgColor);
							}

							currLine.TextWidth += tabStringSize.Width / g.DpiX;

							currX += textSize;
						}
						else
						{
							currAscentOnLine = alignLine(currLine, paraProp, charProp, fontAscent, fontDescent,
								ref maxAscentOnLine, ref maxDescentOnLine);

							if (bGenStripes)
							{
								currLine.AddText("\t", currX, 0f, linespace, currAscentOnLine + lineAlignmentOffset,
									currFont, textColor, textBcgColor);
							}
						}

						float prevX;
						float tabStopX;
						byte tabKind;

						// getNextTabPosition gives the next stop after the current x. The low 3
						// bits of tabKind select the alignment and the next 3 bits select the
						// leader characters.
						if (paraProp.getNextTabPosition(currX + origin.X, paraProp.m_leftIndent, out tabStopX, out tabKind))
						{
							prevX = currX;
							byte tabAlignment = (byte)(tabKind & 7);
							byte tabDecorationIndex = (byte)(tabKind >> 3 & 7);

							// Left tabs (alignments 0 and 4) jump straight to the stop.
							if (tabAlignment == 0 || tabAlignment == 4)
							{
								currX = tabStopX;
							}
							else if (tabAlignment == 2)
							{
								// right justified tab
								int pos;
								// A right tab measures the text after the tab, up to the next tab
								// or carriage return, with a single-line MeasureText call. That
								// text is placed to end at the stop only if it fits before the
								// stop.
								for (pos = textPos + beginTabPos + 1; pos < endFormatPos; pos++)
								{
									if (m_text.getTextAtPos(pos) == '\t' || m_text.getTextAtPos(pos) == '\r')
									{
										break;
									}
								}

								float tabPosition = tabStopX - lineStartX;

								PointF tempPos = origin;
								tempPos.X = currX;

								SizeF trailingTab = MeasureText(tempPos, docWidth - paraProp.m_rightIndent - currX,
									textPos + beginTabPos + 1, pos, false, false);

								if (trailingTab.Width <= tabPosition - currX)
								{
									if (tabDecorationIndex != 0)
									{
										// The leader fills the space between the current x and the
										// right-aligned text. For example, 1 in at 96 DPI is 96
										// px, and a 6 px ". " repeats 16 times. Any leftover
										// pixels shift the leader right so it ends against the
										// text.
										float padlen = tabPosition - trailingTab.Width - currX;

										string padstr;
										switch (tabDecorationIndex)
										{
											case 5:
												padstr = "= ";
												break;
											case 2:
												padstr = "- ";
												break;
											case 3:
												padstr = "_";
												break;
											case 1:
											default:
												padstr = ". ";
												break;
										}

										int padFitted;
										int padLines;
										SizeF paddingStrsize = g.MeasureString(padstr, currFont, currLineSize, strFormat,
											out padFitted, out padLines);

										float padpixels = padlen * g.DpiX;
										int numpadchars = (int)(padpixels / paddingStrsize.Width);
										if (numpadchars > 0)
										{
											string fullpadstr = "";
											for (int i = 0; i < numpadchars; i++)
											{
												fullpadstr += padstr;
											}

											paddingStrsize = g.MeasureString(fullpadstr, currFont, currLineSize, strFormat,
												out padFitted, out padLines);

											float padxOffset = padpixels - paddingStrsize.Width;

											if (padxOffset < 0)
												padxOffset = 0;
											else
												padxOffset = padxOffset / g.DpiX;

											currLine.AddText(fullpadstr,
												currX + padxOffset, paddingStrsize.Width,
												linespace, currAscentOnLine + lineAlignmentOffset,
												currFont, textColor, textBcgColor);
										}
									}

									currX = tabPosition - trailingTab.Width;
								}
							}
							else if (tabAlignment == 1)
							{
								// centered tab
								int pos;
								// A centred tab places the following text so its middle falls on
								// the stop, if half its width fits before the stop.
								for (pos = textPos + beginTabPos + 1; pos < endFormatPos; pos++)
								{
									if (m_text.getTextAtPos(pos) == '\t' || m_text.getTextAtPos(pos) == '\r')
									{
										break;
									}
								}

								float tabPosition = tabStopX - lineStartX;

								PointF tempPos = origin;
								tempPos.X = currX;

								SizeF centerTab = MeasureText(tempPos, docWidth - paraProp.m_rightIndent - currX,
									textPos + beginTabPos + 1, pos, false, false);
								if (centerTab.Width / 2f <= tabPosition - currX)
								{
									currX = tabPosition - centerTab.Width / 2f;
								}
							}
							else if (tabAlignment == 3)
							{
								// decimal tab
								int charBegin = textPos + beginTabPos + 1;
								int pos;
								bool bDecPresent = false;
								// A decimal tab measures up to and including a '.' when only
								// digits come before it. Otherwise it measures to the next tab or
								// carriage return, and that width is right-aligned at the stop.
								for (pos = charBegin; pos < endFormatPos; pos++)
								{
									if (m_text.getTextAtPos(pos) == '.')
									{
										bDecPresent = true;
										break;
									}

									if (!char.IsNumber(m_text.getTextAtPos(pos)))
									{
										break;
									}
								}

								for (; charBegin < endFormatPos; charBegin++)
								{
									if (m_text.getTextAtPos(charBegin) == '\t' || m_text.getTextAtPos(charBegin) == '\r')
									{
										break;
									}
								}

								float tabPosition = tabStopX - lineStartX;

								PointF tempPos = origin;
								tempPos.X = currX;

								SizeF decimalTab;
								if (bDecPresent)
									decimalTab = MeasureText(tempPos, docWidth -
										paraProp.m_rightIndent - currX, textPos + beginTabPos + 1, pos + 1, false, false);
								else
									decimalTab = MeasureText(tempPos, docWidth -
										paraProp.m_rightIndent - currX, textPos + beginTabPos + 1, charBegin, false, false);

								if (decimalTab.Width <= tabPosition - currX)
								{
									currX = tabPosition - decimalTab.Width;
								}
							}

							// Only a forward movement adds to the line's text width, so a stop the
							// text cannot reach does not shrink it.
							float orgXOffset = currX - prevX;

							if (orgXOffset > 0)
								currLine.TextWidth += orgXOffset;
						}
						else
						{
							// no tab stop: advance to the next half inch
							prevX = currX;

							// With no tab stop left, x moves to the next half-inch boundary after
							// the current x. For example, 0.3 moves to 0.5, and 0.5 moves to 1.0.
							currX = 0.5f * g.DpiX * (int)((currX + 0.5f) / 0.5f) / g.DpiX;

							float orgXOffset = currX - prevX;
							if (orgXOffset > 0)
								currLine.TextWidth += orgXOffset;
						}

						// Processing continues after the tab character, with textPos kept in step
						// so picture and tab lookups use the right text position.
						cachedString = cachedString.Substring(beginTabPos + 1);
						textPos += beginTabPos + 1;
					}
					else if (charsFitted >= cachedString.Length)
					{
						// the rest of the run fits on the line
						finishLine(currLine, paraProp, maxAscentOnLine, maxDescentOnLine, maxLineSpace);
						float currAscentOnLine = alignLine(currLine, paraProp, charProp, fontAscent, fontDescent,
							ref maxAscentOnLine, ref maxDescentOnLine);

						float segmentWidth = currStringSize.Width / g.DpiX;

						if (bGenStripes)
						{
							if (bIsPicture)
							{
								currLine.AddPicture(currX, m_pictTable.IndexOf(textPos));
							}
							else
								currLine.AddText(cachedString, currX, segmentWidth,
									linespace, currAscentOnLine + lineAlignmentOffset,
									currFont, textColor, textBcgColor);
						}

						currX += segmentWidth;
						currLine.TextWidth += segmentWidth;

						break;
					}
					else
					{
						// Only part of the piece fits: the fitted part is added, the line is
						// closed and the rest continues on a new line.
						currLine.TextWidth += currStringSize.Width / g.DpiX;

						int charCountAdvance = charsFitted;

						bool convertLine = false;
						// A piece that starts with a carriage return is advanced by one character.
						// convertLine marks that more text follows the return on the same piece.
						if (charCountAdvance == 0 && cachedString.Length > 0 && cachedString[0] == '\r')
						{
							charCountAdvance = 1;
							convertLine = cachedString.Length != 1;
						}

						finishLine(currLine, paraProp, maxAscentOnLine, maxDescentOnLine, maxLineSpace);
						float currAscentOnLine = alignLine(currLine, paraProp, charProp, fontAscent, fontDescent,
							ref maxAscentOnLine, ref maxDescentOnLine);

						if (bGenStripes)
						{
							if (bIsPicture)
							{
								currLine.AddPicture(currX, m_pictTable.IndexOf(textPos));
							}
							else
								currLine.AddText(charCountAdvance == 0 ? cachedString : cachedString.Substring(0, charCountAdvance),
									currX, currStringSize.Width / g.DpiX, linespace,
									currAscentOnLine + lineAlignmentOffset, currFont,
									textColor, textBcgColor);
						}

						stripeTotalHeight += currLine.Height;
						currLine = null;

						if (!bMultiline)
						{
							bStopLayout = true;
							break;
						}

						maxAscentOnLine = fontAscent;
						maxDescentOnLine = fontDescent;
						maxLineSpace = fontLineGap;

						// When no characters could be placed, the rest of this run is abandoned,
						// and the outer loop moves on from runEnd.
						if (charCountAdvance == 0)
						{
							if (cachedString.Length == 1 && cachedString[0] == '\r')
								bIsNewLine = true;

							break;
						}

						// advance the pointers and continue
						char endChar = cachedString[charCountAdvance - 1];
						// A break that ends on a line-break character starts the next line as a
						// new paragraph line. Otherwise, a line break directly after the fitted
						// text is consumed, so it does not begin the next line.
						if (endChar == '\n' || endChar == '\r')
						{
							if (!convertLine)
								bIsNewLine = true;
						}
						else if (charCountAdvance < cachedString.Length - 1)
						{
							endChar = cachedString[charCountAdvance];
							if (endChar == '\n' || endChar == '\r')
							{
								charCountAdvance++;
							}
						}

						cachedString = cachedString.Substring(charCountAdvance);
						textPos += charCountAdvance;
						// A lone trailing carriage return only marks the next line as a paragraph
						// start and produces no segment.
						if (cachedString.Length == 1 && cachedString[0] == '\r')
						{
							bIsNewLine = true;
							cachedString = "";
						}
					}
				} // end foreach piece

				if (bStopLayout)
					break;
			} // end for formatchar

			// The last line is still open because only wrapping closes lines, so its height is
			// added here.
			if (currLine != null)
			{
				stripeTotalHeight += currLine.Height;
			}

			sizeResult.Height = stripeTotalHeight;
			sizeResult.Width = maxLineLength / g.DpiX;

			g.Dispose();
			return sizeResult;
		}

		/// <summary>
		/// Sets the height of a finished line and applies the paragraph's line spacing and space before.
		/// </summary>
		private void finishLine(TextLine currLine, ParaFormat paraProp, float maxAscentOnLine, float maxDescentOnLine, float maxLineSpace)
		{
			// The line height comes from the tallest parts seen on the line, before the
			// paragraph's line-spacing rule changes it.
			currLine.Height = maxAscentOnLine + maxDescentOnLine + maxLineSpace;
			calculateLineSpacing(paraProp.m_lineSpacing, maxAscentOnLine, ref currLine);
			// Space before is added to both height and ascent, so the baseline moves down together
			// with the extra space.
			if (currLine.IsFirstLine)
			{
				float spaceBefore = paraProp.m_spaceBefore / 1440f;
				currLine.Height += spaceBefore;
				currLine.Ascent += spaceBefore;
			}
		}

		/// <summary>
		/// Stores the alignment and indent on the line and returns the ascent of the run, shifted by its vertical offset.
		/// </summary>
		private float alignLine(TextLine currLine, ParaFormat paraProp, CharFormat charProp, float fontAscent, float fontDescent,
			ref float maxAscentOnLine, ref float maxDescentOnLine)
		{
			// Justification keeps the paragraph alignment code, which DrawLines uses to place and
			// stretch segments.
			currLine.Justification = paraProp.m_alignment;
			currLine.LeftIndent = paraProp.m_rightIndent / 1440f;

			float currAscentOnLine = fontAscent;

			// The vertical offset is divided by 72 to get inches. A raised segment can raise the
			// line's ascent and a lowered one its descent, so the line grows to hold it. The
			// returned ascent becomes the segment's baseline offset.
			if (charProp.m_verticalOffset != 0)
			{
				float verticalOffset = charProp.m_verticalOffset / 72f;
				if (verticalOffset > 0)
				{
					if (fontAscent + verticalOffset > maxAscentOnLine)
						maxAscentOnLine = fontAscent + verticalOffset;
				}
				else if (fontDescent - verticalOffset > maxDescentOnLine)
				{
					maxDescentOnLine = fontDescent - verticalOffset;
				}

				currAscentOnLine += verticalOffset;
			}

			return currAscentOnLine;
		}

		/// <summary>
		/// Walks the table's marker characters starting after the table start marker. A row marker
		/// moves to the next row, a row end resets the column, and each cell marker lays out that
		/// cell's text range with MeasureText. It returns the position of the table end marker, or
		/// m_cpNumChars if the text ends first. On the second pass (m_bNestedInTable), the cell
		/// lines it appended to m_lineStripes are removed again, so they live only in each cell's
		/// Lines.
		/// </summary>
		private int tryToNestTable(
			ReportTable table,
			PointF origin,
			float docWidth,
			int startFormatPos,
			int endFormatPos, bool bGenStripes, bool bMultiline)
		{
			TableCell currCell = null;
			int column = -1;
			int row = -1;
			float tableWidth = docWidth;
			startFormatPos++;

			int currlineindex = 0;
			if (m_bNestedInTable)
			{
				currlineindex = m_lineStripes.Count;
			}

			char textAtPos = m_text.getTextAtPos(startFormatPos);
			while (true)
			{
				if (textAtPos == c_rowMark)
				{
					row++;
				}
				else if (textAtPos == c_rowEnd)
				{
					column = -1;
				}
				else if (textAtPos == c_cellMark)
				{
					column++;
					currCell = table.GetCell(row, column);
					// A marker with no matching cell is stepped over without layout.
					if (currCell == null)
					{
						startFormatPos++;
						textAtPos = m_text.getTextAtPos(startFormatPos);
						continue;
					}

					PointF cellOrigin = origin;
					cellOrigin.X = 0;
					// Each cell is measured at its own width; a cell with none (an HTML cell without a
					// width) is measured at the width the table may take, and the table's layout then
					// gives it the width its text needs.
					docWidth = currCell.GetContentWidth(tableWidth, table.suppressLayout);

					// The width falls back from the cell's content width to the cell format width
					// and then to the whole table width, so a cell is never measured at width 0.
					if (docWidth == 0)
					{
						// no width given: take it from the cell format
						docWidth = currCell.ToInches(null, currCell.Format.m_cellWidth.Value, currCell.Format.m_cellWidth.Type);
					}
					if (docWidth == 0)
						docWidth = tableWidth;

					m_currTablePiece = null;

					m_cellAlignment = currCell.Format.m_alignment;

					SizeF piecesize = MeasureText(cellOrigin, docWidth,
						currCell.ColumnStart, currCell.ColumnEnd - 1, bGenStripes, bMultiline);

					m_cellAlignment = c_noCellAlignment;

					// Only the first pass reports each cell's measured size and its row's height
					// to the table. The second pass keeps the layout already committed.
					if (!m_bNestedInTable)
					{
						currCell.UpdateLayout(piecesize,
							((BoxStyle)table.Rows[row]).Content.RowHeight);
					}

					// On the first pass m_currTablePiece stays null because m_bNestedInTable is
					// false. The second pass fills this with the cell's lines.
					currCell.Lines = m_currTablePiece;
				}

				startFormatPos++;
				if (startFormatPos >= m_text.m_cpNumChars)
					return startFormatPos;

				textAtPos = m_text.getTextAtPos(startFormatPos);

				if (textAtPos == c_tableEnd)
				{
					break;
				}
			}

			if (m_bNestedInTable)
			{
				m_lineStripes.RemoveRange(currlineindex, m_lineStripes.Count - currlineindex);
			}

			return startFormatPos;
		}

		/// <summary>
		/// Builds the Font for a character format from the font table entry, the bold, italic,
		/// strikeout and underline flags, and the size. Any exception, such as a font table index
		/// out of range, returns Arial 10 pt regular.
		/// </summary>
		private Font getFont(CharFormat chp)
		{
			try
			{
				FontEntry layoutFont;

				if (m_fontTable == null)
				{
					layoutFont = new FontEntry(); // empty;
				}
				else
				{
					layoutFont = (FontEntry)m_fontTable[(int)chp.m_fontTableIndex];
				}

				FontStyle fontstyle = FontStyle.Regular;
				if (chp.m_bold)
				{
					fontstyle |= FontStyle.Bold;
				}

				if (chp.m_italic)
				{
					fontstyle |= FontStyle.Italic;
				}

				if (chp.m_strikeout)
				{
					fontstyle |= FontStyle.Strikeout;
				}

				if (chp.m_underline != 0)
				{
					fontstyle |= FontStyle.Underline;
				}

				string s = layoutFont.m_name;

				// Helvetica and Courier are replaced by Arial and Courier New before the font is
				// created.
				if (s == "Helvetica")
					s = "Arial";
				else if (s == "Courier")
					s = "Courier New";

				// The size field is halved to get points (24 gives 12 pt). A zero or negative size
				// gives 1 pt.
				float fontsize = chp.m_fontSize <= 0 ? 1f : chp.m_fontSize / 2f;

				if (chp.m_vertAdjustment != 0)
				{
					if (chp.m_vertAdjustment == 1)
					{
						fontsize *= 0.65f;
					}
					else
					{
						fontsize *= 0.65f;
					}
				}

				return m_fontCache.GetFontWithCharSet(s, fontsize, fontstyle, (byte)layoutFont.m_charset);
			}
			catch (Exception)
			{
				return m_fontCache.GetFont("Arial", 10f, FontStyle.Regular);
			}
		}

		/// <summary>
		/// Calculates the line spacing for a piece of the document based upon the type specified.
		/// </summary>
		private void calculateLineSpacing(LineSpacing lineSpacing, float maxAscentOnLine, ref TextLine curline)
		{
			// The ascent always starts at the line's largest ascent before any spacing rule moves
			// it.
			curline.Ascent = maxAscentOnLine;

			if (lineSpacing.m_type)
			{
				// multiple spacing, m_iSpacing in 240 twip units
				float spacingFactor = lineSpacing.m_iSpacing / 240f;
				curline.Height *= spacingFactor;
				return;
			}

			// fixed spacing
			if (lineSpacing.m_iSpacing != 0)
			{
				if (lineSpacing.m_iSpacing < 0)
				{
					// exact spacing, use absolute value of twips
					float desiredLineSpacing = -lineSpacing.m_iSpacing / 1440f;
					if (desiredLineSpacing > curline.Height)
					{
						// the line is too small for its text: move the baseline down
						curline.Ascent += desiredLineSpacing - curline.Height;
					}
					else
					{
						// the line is too big: place the baseline where the characters are
						curline.Ascent += desiredLineSpacing - curline.Height;
					}

					curline.Height = desiredLineSpacing;
					return;
				}

				// A positive value is a minimum. For example, 360 raises a 0.2 in line to 0.25 in
				// and lowers its baseline by 0.05 in, while taller lines stay as measured.
				float atLeastLineSpacing = lineSpacing.m_iSpacing / 1440f;
				if (atLeastLineSpacing > curline.Height)
				{
					float diff = atLeastLineSpacing - curline.Height;
					curline.Height = atLeastLineSpacing;
					curline.Ascent += diff;
				}
			}
		}

		/// <summary>
		/// Draws the stripes that fall between startPos and endPos (document inches) at pageOffset.
		/// Stripes above the range only advance y; drawing stops at the first stripe that starts
		/// past endPos. The 1e-05 tolerance stops a stripe that starts exactly at endPos from being
		/// drawn.
		/// </summary>
		/// <summary>
		/// Draws the laid-out lines on a graphics (the design surface): they are drawn into a page
		/// at rect's place, and the page is played back on the graphics.
		/// </summary>
		public void Draw(Graphics g, RectangleF rect, float startPos, float endPos)
		{
			// The page is played back at a unit rectangle with unit scales, so the drawing
			// positions come from rect.Location passed to DrawLines.
			DataDynamics.ActiveReports.Document.Page page = new DataDynamics.ActiveReports.Document.Page();
			DrawLines(page, rect.Location, rect.Width, startPos, endPos);
			page.Draw(g, new RectangleF(0f, 0f, 1f, 1f), 1f, 1f);
		}

		/// <summary>
		/// rect.Y starts at pageOffset.Y - startPos, so document position startPos maps to the top
		/// of the page region. Each stripe advances rect.Y by its height. Table segments are
		/// rendered through the table collection, pictures through the picture table, and text
		/// through the page with its colours and font.
		/// </summary>
		public void DrawLines(DataDynamics.ActiveReports.Document.Page page, PointF pageOffset,
			float docWidth, float startPos, float endPos)
		{
			if (m_lineStripes == null)
				return;

			RectangleF fRegion = new RectangleF(pageOffset.X, pageOffset.Y, docWidth, endPos - startPos);
			RectangleF rect = new RectangleF();
			rect.Y = pageOffset.Y - startPos;
			int lcount = m_lineStripes.Count;

			for (int lindex = 0; lindex < lcount; lindex++)
			{
				TextLine line = (TextLine)m_lineStripes[lindex];
				if (rect.Y + line.Height < pageOffset.Y)
				{
					rect.Y += line.Height;
					continue;
				}

				if (rect.Y - pageOffset.Y + startPos + 1e-05f > endPos)
					return;

				float endOfPageY = pageOffset.Y + endPos - startPos;

				int subCount = line.GetSegmentCount();
				bool atEnd = false;
				// A justified line that ends a paragraph, either because the next line is a first
				// line or because it is the last stripe, is drawn unstretched like a left-aligned
				// line.
				if (line.Justification == 3)
				{
					if (lindex < lcount - 1)
					{
						TextLine nextLine = (TextLine)m_lineStripes[lindex + 1];
						if (nextLine.IsFirstLine)
						{
							atEnd = true;
						}
					}
					else if (lindex == lcount - 1)
					{
						atEnd = true;
					}
				}

				// The free width is shared among segments in proportion to their spaces. For
				// example, with a 6 in region, segments totalling 5 in and 4 spaces, a segment
				// with 2 spaces widens by 0.5 in and later segments shift right by the sum so far.
				// This changes the stored segments, so drawing the same lines again starts from
				// the adjusted values.
				if (line.Justification == 3 && subCount > 1 && !atEnd)
				{
					// distribute the free width of a justified line over its spaces
					int totalSpaceCount = 0;
					float widthToDivide = 0;
					int i;
					TextLine.LineSegment currSeg;

					for (i = 0; i < subCount; i++)
					{
						currSeg = line.GetSegment(i);
						if (currSeg.Text != null)
						{
							totalSpaceCount += currSeg.Text.Split(' ').Length - 1;
						}

						widthToDivide += currSeg.Width;
					}

					widthToDivide = fRegion.Width - widthToDivide;
					if (widthToDivide <= 0)
						widthToDivide = 0;

					// Using 1 when there are no spaces avoids a division by zero. Every gap is
					// then 0 anyway.
					if (totalSpaceCount == 0)
						totalSpaceCount = 1;

					float currOffset = 0;
					for (i = 0; i < subCount; i++)
					{
						string segText = line.GetSegment(i).Text;

						int spaceCount = 0;
						if (segText != null)
							spaceCount = segText.Split(' ').Length - 1;

						line.GetSegment(i).X += currOffset;
						float gap = (float)spaceCount / totalSpaceCount * widthToDivide;
						line.GetSegment(i).Width += gap;
						currOffset += gap;
					}
				}

				float linexOffset = 0;
				for (int linesubindex = 0; linesubindex < subCount; linesubindex++)
				{
					TextLine.LineSegment currSeg = line.GetSegment(linesubindex);
					// The first segment's x is the line's start indent. The alignment offsets
					// below subtract it, so the indent is not counted twice.
					if (linesubindex == 0)
						linexOffset = currSeg.X;

					rect.X = fRegion.Left + currSeg.X;
					rect.Width = currSeg.Width;
					rect.Height = currSeg.FontHeight;

					// A segment reaching past endPos is clipped to the bottom of the page region.
					if (rect.Y + rect.Height > endOfPageY)
						rect.Height = endOfPageY - rect.Y;

					// For justification 2, segments shift right by the free width (the region
					// width minus the text width and the start indent), clamped at 0.
					if (line.Justification == 2)
					{
						float endOffset = fRegion.Width - line.TextWidth - linexOffset;
						if (endOffset <= 0)
							endOffset = 0;

						rect.X += endOffset;

						rect.X -= line.LeftIndent;
					}

					if (currSeg.TableIndex != -1 && currSeg.PictureIndex == -1)
					{
						PointF textSegmentOrg = new PointF(rect.X, rect.Y);
						m_tableList.RenderTableToPage(page, currSeg.TableIndex, pageOffset,
							textSegmentOrg, docWidth, startPos, endPos);
					}
					else if (currSeg.PictureIndex == -1)
					{
						// The segment top is moved down by the line ascent minus the segment's own
						// ascent, so all segments on the line share one baseline. It is moved back
						// after drawing.
						rect.Y += line.Ascent - currSeg.BaselineOffset;

						if (line.Justification != 1 && line.Justification != 2 && line.Justification != 3
							|| (line.Justification == 3 && atEnd))
						{
							if (currSeg.BackColor != Color.Empty)
							{
								if (page.BackColor != currSeg.BackColor)
								{
									page.BackColor = currSeg.BackColor;
								}

								page.FillRect(rect.Left, rect.Top, rect.Width, rect.Height);
							}

							if (page.ForeColor != currSeg.ForeColor)
							{
								page.ForeColor = currSeg.ForeColor;
							}

							string textToDraw = currSeg.Text;
							// Segments that are only whitespace, such as a lone tab, draw nothing
							// apart from their background.
							textToDraw = textToDraw.Trim();

							if (textToDraw.Length != 0)
							{
								page.TextAlignment = DataDynamics.ActiveReports.TextAlignment.Left;
								page.Font = currSeg.Font;
								if (line.RightToLeft != 0)
								{
									page.RightToLeft = true;
								}
								else
								{
									page.RightToLeft = false;
								}
								page.DrawText(new string[] { currSeg.Text }, rect.Left, rect.Top, rect.Width, rect.Height);
							}
						}
						else if (line.Justification == 2)
						{
							string strTemp = currSeg.Text.TrimEnd();

							if (currSeg.BackColor != Color.Empty)
							{
								if (page.BackColor != currSeg.BackColor)
								{
									page.BackColor = currSeg.BackColor;
								}

								page.FillRect(rect.Left, rect.Top, rect.Width, rect.Height);
							}

							if (strTemp.Length != 0)
							{
								page.TextAlignment = DataDynamics.ActiveReports.TextAlignment.Center;
								if (page.ForeColor != currSeg.ForeColor)
								{
									page.ForeColor = currSeg.ForeColor;
								}

								page.Font = currSeg.Font;
								if (line.RightToLeft != 0)
								{
									page.RightToLeft = true;
								}
								else
								{
									page.RightToLeft = false;
								}

								page.DrawText(new string[] { currSeg.Text }, rect.Left, rect.Top, rect.Width, rect.Height);
							}
						}
						else if (line.Justification == 1)
						{
							if (currSeg.BackColor != Color.Empty)
							{
								if (page.BackColor != currSeg.BackColor)
								{
									page.BackColor = currSeg.BackColor;
								}

								page.FillRect(rect.Left, rect.Top, rect.Width, rect.Height);
							}

							string strTemp = currSeg.Text.TrimEnd();

							if (strTemp.Length != 0)
							{
								page.TextAlignment = DataDynamics.ActiveReports.TextAlignment.Right;
								if (page.ForeColor != currSeg.ForeColor)
								{
									page.ForeColor = currSeg.ForeColor;
								}

								page.Font = currSeg.Font;
								if (line.RightToLeft != 0)
								{
									page.RightToLeft = true;
								}
								else
								{
									page.RightToLeft = false;
								}

								// For justification 1, the text is shifted by half the free width.
								float strOffset = (fRegion.Width - line.TextWidth - linexOffset) / 2f;
								page.DrawText(new string[] { currSeg.Text }, rect.Left + strOffset, rect.Top, rect.Width, rect.Height);
							}
						}
						else if (line.Justification == 3)
						{
							if (currSeg.BackColor != Color.Empty)
							{
								if (page.BackColor != currSeg.BackColor)
								{
									page.BackColor = currSeg.BackColor;
								}

								page.FillRect(rect.Left, rect.Top, rect.Width, rect.Height);
							}

							if (page.ForeColor != currSeg.ForeColor)
							{
								page.ForeColor = currSeg.ForeColor;
							}

							string textToDraw = currSeg.Text;
							textToDraw = textToDraw.Trim();

							if (textToDraw.Length != 0)
							{
								page.TextAlignment = DataDynamics.ActiveReports.TextAlignment.Justify;
								page.Font = currSeg.Font;
								if (line.RightToLeft != 0)
								{
									page.RightToLeft = true;
								}
								else
								{
									page.RightToLeft = false;
								}

								// A single-segment justified line is drawn across the full
								// document width.
								if (subCount == 1)
								{
									page.DrawText(new string[] { textToDraw }, rect.Left, rect.Top, docWidth, rect.Height);
								}
								else
								{
									page.DrawText(new string[] { textToDraw }, rect.Left, rect.Top, rect.Width, rect.Height);
								}
							}
						}

						// This undoes the baseline shift above, so rect.Y is back at the line top
						// for the next segment.
						rect.Y -= line.Ascent - currSeg.BaselineOffset;
					}
					else if (line.Justification == 1)
					{
						float strOffset = (fRegion.Width - line.TextWidth) / 2f;
						m_pictTable.DrawToPage(page, currSeg.PictureIndex, rect.Left + strOffset, rect.Y);
					}
					else
					{
						m_pictTable.DrawToPage(page, currSeg.PictureIndex, rect.Left, rect.Y);
					}
				}

				// The next stripe starts directly below this one, because the stripe heights
				// already include paragraph and line spacing.
				rect.Y += line.Height;
			}
		}

		/// <summary>
		/// The stripes of the last layout, or null before one has run.
		/// </summary>
		internal ArrayList Lines
		{
			get { return m_lineStripes; }
		}

		/// <summary>
		/// One laid-out stripe. Height and Ascent are in inches, with Ascent measured from the
		/// stripe top to the baseline. Segments carry their x position and width, so drawing needs
		/// no further measuring.
		/// </summary>
		internal class TextLine
		{
			public float Height;
			public float Ascent;
			public float LeftIndent;
			/// <summary>
			/// Holds the paragraph alignment code copied by alignLine. DrawLines treats 1 and 2 as
			/// the offset alignments and 3 as justified.
			/// </summary>
			public byte Justification = 0;
			/// <summary>
			/// Sum of the widths of the segments and tab advances on the line. DrawLines subtracts
			/// it from the region width to find the free space.
			/// </summary>
			public float TextWidth = 0;
			/// <summary>
			/// Marks the first line of a paragraph. finishLine adds space before to it, and a
			/// justified line followed by one is treated as the end of its paragraph.
			/// </summary>
			public bool IsFirstLine = false;
			public byte RightToLeft = 0;
			/// <summary>
			/// Set by AddTable. GetOffsetAt uses it to search a stripe row by row.
			/// </summary>
			public bool HasTable = false;
			private ArrayList m_segments = new ArrayList();

			/// <summary>
			/// fontHeight is the line spacing of the run and becomes the drawing height.
			/// offsetFromBaseLine is the run's ascent, used to line up baselines.
			/// </summary>
			public void AddText(string text, float x, float width, float fontHeight, float offsetFromBaseLine, Font font, Color textColor, Color backColor)
			{
				LineSegment segment = new LineSegment();
				segment.ForeColor = textColor;
				segment.BackColor = backColor;
				segment.BaselineOffset = offsetFromBaseLine;
				segment.X = x;
				segment.Width = width;
				segment.Text = text;
				segment.Font = font;
				segment.FontHeight = fontHeight;
				m_segments.Add(segment);
			}

			/// <summary>
			/// A picture segment has no text. Its PictureIndex sends DrawLines to the picture
			/// table, with the picture's top at the line top.
			/// </summary>
			public void AddPicture(float x, int pictureIndex)
			{
				LineSegment segment = new LineSegment();
				segment.PictureIndex = pictureIndex;
				segment.X = x;
				m_segments.Add(segment);
			}

			/// <summary>
			/// A table segment keeps PictureIndex at -1 and gets a TableIndex, which DrawLines uses
			/// to render the table instead of text.
			/// </summary>
			public void AddTable(float x, int tableIndex)
			{
				HasTable = true;
				LineSegment segment = new LineSegment();
				segment.PictureIndex = -1;
				segment.TableIndex = tableIndex;
				segment.X = x;
				m_segments.Add(segment);
			}

			public int GetSegmentCount()
			{
				return m_segments.Count;
			}

			public LineSegment GetSegment(int index)
			{
				return (LineSegment)m_segments[index];
			}

			/// <summary>
			/// PictureIndex and TableIndex are -1 when unused. A segment with both at -1 is text.
			/// </summary>
			public class LineSegment
			{
				public float FontHeight;
				public Font Font;
				public string Text;
				public Color ForeColor;
				public Color BackColor;
				public float BaselineOffset = 0;
				public ModifierEntry Style = null;
				public float X = 0;
				public float Width = 0;
				public int PictureIndex = -1;
				public int TableIndex = -1;
			}
		}

		#region FontManager

		/// <summary>
		/// Caches Font objects by face name, size and style. Neither method puts the charset into
		/// the key, so a later request that differs only in charset returns the font cached first.
		/// </summary>
		private class FontCache
		{
			private Hashtable m_cache = new Hashtable();

			public Font GetFont(string faceName, float size, FontStyle fontStyle)
			{
				// The key joins the face, the size text and the style name, for example
				// "Arial10Bold" for Arial, 10, Bold.
				string keyName = faceName + size.ToString() + fontStyle.ToString();

				if (m_cache.Contains(keyName))
				{
					return (Font)m_cache[keyName];
				}

				Font newFont;
				try
				{
					newFont = new Font(faceName, size, fontStyle);
					m_cache[keyName] = newFont;
					return newFont;
				}
				catch (Exception)
				{
					newFont = new Font("Arial", size, fontStyle);
					m_cache[keyName] = newFont;
					return newFont;
				}
			}

			/// <summary>
			/// Same as GetFont, but it creates the font in points with the given GDI charset, which
			/// the Shift JIS line-breaking code in MeasureText reads through GdiCharSet.
			/// </summary>
			public Font GetFontWithCharSet(string faceName, float size, FontStyle fontStyle, byte gdiCharSet)
			{
				string keyName = faceName + size.ToString() + fontStyle.ToString();

				if (m_cache.Contains(keyName))
				{
					return (Font)m_cache[keyName];
				}

				Font newFont;
				try
				{
					newFont = new Font(faceName, size, fontStyle, GraphicsUnit.Point, gdiCharSet);
					m_cache[keyName] = newFont;
					return newFont;
				}
				catch (Exception)
				{
					newFont = new Font("Arial", size, fontStyle);
					m_cache[keyName] = newFont;
					return newFont;
				}
			}
		}

		#endregion
	}
}

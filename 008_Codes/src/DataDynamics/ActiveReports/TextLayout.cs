/*
 * Breaks a string into measured lines and pieces and draws them, either through GDI/GDI+ or onto a
 * PDF page. Callers set Text, which discards any runs, then add runs that split the text into
 * consecutive font and colour spans, and call Measure or Layout with a width in inches. Layout
 * walks the runs in order, asks GDI+ how many characters fit on one line, and cuts the text at
 * hard breaks, tabs and chosen break points into TextLine objects holding TextPiece entries. Piece
 * positions stay in measuring units (DpiX per inch, or 100 per inch with UseDeviceUnits), while
 * line heights, extents and the measured size are in inches. Measure reuses the last layout until
 * a layout-affecting property or the width changes, and SetRuns lays out again and places the
 * pieces on the page with alignment, justification and rotation. When CharacterSpacing is nonzero,
 * measuring trims text until the widened width fits, and drawing goes through a GDI renderer with
 * extra character spacing.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace DataDynamics.ActiveReports
{
	#region TextLayout

	/// <summary>
	/// State is shared across calls: lineList and measuredSize hold the result of the last Layout,
	/// and layoutValid says whether they still match the text and the layout flags.
	/// </summary>
	internal class TextLayout
	{
		private const float DeviceUnitsPerInch = 100f;
		/// <summary>
		/// One TextLine per output line, top to bottom; null until the first Layout that gets past
		/// the empty-text and zero-width checks.
		/// </summary>
		private System.Collections.ArrayList lineList;	// ArrayList of TextLine
				
		#region TextLayout.TextRun
		/// <summary>
		/// A span [Start, End) of Text drawn with one font and colour. Layout takes runs in the
		/// order they were added and cuts each span out of Text.
		/// </summary>
		internal class TextRun
		{			
			/// <summary>
			/// Font number on the PDF page, used by SetRuns; only the constructor that takes
			/// fontIndex sets it, the others leave 0.
			/// </summary>
			public int FontIndex;

			/// <summary>
			/// Start character index
			/// </summary>
			public int Start;

			/// <summary>
			/// End character index (not inclusive)
			/// </summary>
			public int End;

			public System.Drawing.Font Font;

			public System.Drawing.Color Color;

			public System.Drawing.Color BackColor;

			public TextRun(
				int start, int end, System.Drawing.Font font, System.Drawing.Color color)
			{
				Start = start;
				End = end;
				Font = font;
				Color = color;
				BackColor = System.Drawing.Color.Transparent;
			}

			public TextRun(
				int start, 
				int end, 
				System.Drawing.Font font, 
				System.Drawing.Color color, 
				System.Drawing.Color backColor)
			{
				Start = start;
				End = end;
				Font = font;
				Color = color;
				BackColor = backColor;
			}

			/// <summary>
			/// BackColor is not assigned here, so it keeps the default Color value instead of
			/// Transparent.
			/// </summary>
			public TextRun(
				int start, int end, System.Drawing.Font font, int fontIndex, System.Drawing.Color color)
			{
				Start = start;
				End = end;
				Font = font;
				FontIndex = fontIndex;
				Color = color;
			}
		}
		#endregion

		#region TextLayout.TextLine

		internal class TextLine
		{			
			#region TextPiece
			/// <summary>
			/// A stretch of one run on one line. X is kept in measuring units (DpiX or 100 per
			/// inch), which SetRuns divides back into inches.
			/// </summary>
			internal class TextPiece
			{
				/// <summary>
				/// Text run associated with this piece
				/// </summary>
				public TextRun Run;


				public float Width = 0.0f;

				/// <summary>
				/// x coordinate for the piece
				/// </summary>
				public float X = 0;

				/// <summary>
				/// Text piece
				/// </summary>
				public string Text;
			}
			#endregion
			/// <summary>
			/// All pieces	
			/// </summary>
			private System.Collections.ArrayList pieces;		// ArrayList of TextLine.TextPiece
			
			/// <summary>
			/// Accumulated metrics
			/// </summary>
			public float Height = 0f;

			/// <summary>
			/// Extent is the summed width of the line's pieces in inches, added by Layout and used
			/// by SetRuns to align and justify. Height above is the largest run line height on the
			/// line, in inches and including ExtraLineSpacing.
			/// </summary>
			public float Extent = 0.0f;

			/// <summary>
			/// Set on the first line, on a line that follows text ending in CR or LF, and on a line
			/// filled by a forced one-character break; IsLastLineOfParagraph reads it.
			/// </summary>
			public bool StartsParagraph = false;

			public TextLine()
			{
				pieces = new System.Collections.ArrayList();				
			}

			public void AddPiece(float x, string text, TextRun textRun)
			{
				TextPiece piece = new TextPiece();
				piece.Run = textRun;
				piece.X = x;
				piece.Text = text;
				pieces.Add(piece);
			}

			/// <summary>
			/// Concatenates the piece texts in order, so CR, LF and tab characters kept in pieces
			/// appear in the result.
			/// </summary>
			public string GetText()
			{
				if (pieces.Count == 0) return "";
				if (pieces.Count == 1) return ((TextPiece)pieces[0]).Text;

				StringBuilder sb = new StringBuilder();

				for (int i = 0; i < pieces.Count; i++)
				{
					sb.Append(((TextPiece)pieces[i]).Text);
				}

				return sb.ToString();
			}

			internal System.Collections.ArrayList Pieces
			{
				get
				{
					return pieces;
				}
			}

			public int GetPieceCount()
			{
				return pieces.Count;
			}

			public TextPiece GetPiece(int index)
			{
				return (TextPiece)pieces[index];
			}
		}
		#endregion

		public TextLayout()
		{
		}

		/// <summary>
		/// Drops runs and lines and clears ClipOverflow and layoutValid, so the next Measure lays
		/// out again; text and the other settings are kept.
		/// </summary>
		public void Reset()
		{
			if (runs != null)
			{
				runs.Clear();
			}

			if (lineList != null)
			{
				lineList.Clear();			
			}

			clipOverflow = false;
			layoutValid = false;
		}

		private float characterSpacing = 0f;

		/// <summary>
		/// In inches, since GetCharacterSpacingUnits multiplies it by dots per inch. Setting it
		/// does not clear layoutValid, so a cached layout is only redone by Layout or another
		/// invalidating change.
		/// </summary>
		public float CharacterSpacing
		{
			get
			{
				return characterSpacing;
			}
			set
			{
				characterSpacing = value;
			}
		}

		private float extraLineSpacing = 0f;

		/// <summary>
		/// Added to every run's line height in inches; like CharacterSpacing it does not clear
		/// layoutValid.
		/// </summary>
		public float ExtraLineSpacing
		{
			get
			{
				return extraLineSpacing;
			}
			set
			{
				extraLineSpacing = value;
			}
		}

		public bool IsVisible = true;

		/// <summary>
		/// Used by SetRuns as a rotation angle in degrees and by DrawString, times ten, as the GDI
		/// text orientation.
		/// </summary>
		public float ShadowOffset = 0f;

		private bool clipOverflow = false;

		/// <summary>
		/// This setter and the similar ones below clear layoutValid only on an actual change, so
		/// assigning the same value keeps the cached layout.
		/// </summary>
		public bool ClipOverflow
		{
			get
			{
				return clipOverflow;
			}
			set
			{
				if (clipOverflow != value)
				{
					clipOverflow = value;
					layoutValid = false;
				}
			}
		}

		private bool wordWrap = true;

		public bool WordWrap
		{
			get
			{
				return wordWrap;
			}
			set
			{
				if (wordWrap != value)
				{
					wordWrap = value;
					layoutValid = false;
				}
			}
		}

		private bool isReversed = false;

		/// <summary>
		/// Also switches the PDF page to outlined font drawing in SetRuns and shifts the left edge
		/// in GetPieceBounds.
		/// </summary>
		public bool IsReversed
		{
			get
			{
				return isReversed;
			}
			set
			{
				if (isReversed != value)
				{
					isReversed = value;
					layoutValid = false;
				}
			}
		}

		private bool multiLine = true;

		/// <summary>
		/// When false, Layout stops at the first wrap, so only one line is kept.
		/// </summary>
		public bool MultiLine
		{
			get
			{
				return multiLine;
			}
			set
			{
				if (multiLine != value)
				{
					layoutValid = false;
					multiLine = value;
				}
			}
		}

		private bool useDeviceUnits = false;

		/// <summary>
		/// Switches the measuring unit from the context's DpiX to 100 per inch for widths and tab
		/// stops; it does not clear layoutValid.
		/// </summary>
		public bool UseDeviceUnits
		{
			get
			{
				return useDeviceUnits;
			}
			set
			{
				useDeviceUnits = value;
			}
		}

		/// <summary>
		/// Set to null by every Text assignment. Layout indexes it without a null check, so runs
		/// covering the whole text must be added after Text is set.
		/// </summary>
		private System.Collections.ArrayList runs = null; // ArrayList of TextLayout.TextRun

		/// <summary>
		/// Coordinates are not checked here; Layout throws when Start is past End or End is past
		/// the text length. Adding a run does not clear layoutValid.
		/// </summary>
		public void AddIndexedRun(int start, int end, System.Drawing.Font font, int fontIndex, System.Drawing.Color textColor)
		{
			if (runs == null)
				runs = new System.Collections.ArrayList();

			runs.Add(new TextRun(start, end, font, fontIndex, textColor));
		}

		public void AddRun(int start, int end, System.Drawing.Font font, System.Drawing.Color textColor)
		{
			if (runs == null)
				runs = new System.Collections.ArrayList();

			runs.Add(new TextRun(start, end, font, textColor));
		}

		public void AddRunWithBackColor(
			int start, 
			int end, 
			System.Drawing.Font font, 
			System.Drawing.Color textColor, 
			System.Drawing.Color backColor)
		{
			if (runs == null)
				runs = new System.Collections.ArrayList();

			// A Transparent back colour uses the constructor without one, which also stores
			// Transparent, so both branches give the same BackColor.
			if (backColor != System.Drawing.Color.Transparent)
			{
				runs.Add(new TextRun(start, end, font, textColor, backColor));
			}
			else
			{
				runs.Add(new TextRun(start, end, font, textColor));
			}
		}


		private string text = null;

		/// <summary>
		/// Assigning always discards the runs, even for unchanged text, but only a different text
		/// clears layoutValid; add the runs again after each assignment.
		/// </summary>
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				if (text != value)
				{
					text = value;
					layoutValid = false;
				}
				
				runs = null;
			}
		}

		private TextAlignment horizontalAlignment = TextAlignment.Left;

		public TextAlignment HorizontalAlignment
		{
			get
			{
				return horizontalAlignment;
			}
			set
			{
				// Clears layoutValid on every assignment, even of the same value.
				layoutValid = false;
				horizontalAlignment = value;
			}
		}

		/// <summary>
		/// Read only by SetRuns when placing the laid-out block, so changing it needs no new
		/// layout.
		/// </summary>
		public VerticalTextAlignment VerticalAlignment = VerticalTextAlignment.Top;


		internal bool layoutValid = false;

		private float layoutWidth = 0.0f;


		/// <summary>
		/// In inches: Width is the widest measured pass without a tab, Height the summed line
		/// heights less one ExtraLineSpacing.
		/// </summary>
		internal System.Drawing.SizeF measuredSize = new System.Drawing.SizeF();


		/// <summary>
		/// Width is in inches. Layout runs again only when the width differs from the last one or
		/// layoutValid is false; otherwise the cached size is returned.
		/// </summary>
		public System.Drawing.SizeF Measure(TextContext cache, float width)
		{
			if (layoutWidth != width)
			{
				layoutValid = false;				
			}
			if (!layoutValid)
			{
				Layout(cache, width);
			}
			return measuredSize;
		}
		internal System.Collections.ArrayList Lines
		{
			get
			{
				return lineList;
			}
		}
		/// <summary>
		/// Returns null before any layout. A trailing CR, LF or CRLF is cut, so "ab" followed by
		/// CRLF gives "ab"; a line with no text leaves its slot null rather than empty.
		/// </summary>
		public string[] GetLineTexts()
		{
			if (lineList == null)
				return null;

			string[] lines = new string[lineList.Count];

			for (int i = 0; i < lineList.Count; i++)
			{    
				TextLine line = (TextLine)lineList[i];
				string s = line.GetText();
				int len = s.Length;

				if (len == 0)
				{
					continue;
				}
				
				if (s[len - 1] == '\r')
					lines[i] = s.Substring(0, len - 1);
				else if (s[len - 1] == '\n')
				{
					if (len >= 2 && s[len - 2] == '\r')
						lines[i] = s.Substring(0, len - 2);
					else
						lines[i] = s.Substring(0, len - 1);
				}
				else
					lines[i] = s;
			}

			return lines;
		}


		/// <summary>
		/// docWidth is in inches and becomes an available width of docWidth times DpiX (or 100)
		/// less the current x. Each pass of the inner loop measures the rest of the current run,
		/// emits one piece and either continues on the same line (the span fit) or starts a new
		/// line (wrap, hard break or forced break).
		/// </summary>
		public void Layout(TextContext cache, float docWidth)
		{
			System.Drawing.Graphics g = cache.Graphics;
			measuredSize.Width = 0;
			measuredSize.Height = 0;

			layoutWidth = docWidth;	// remember docWidth
			// Set before the early returns, so empty text or a non-positive width also counts as
			// laid out, with a zero size.
			layoutValid = true;		// mark as prepared/laidOut
			
			// empty text
			if (text == null || text.Length == 0)
				return;

			// divide by zero otherwise
			if (docWidth <= 0f)
				return;

			if (lineList == null)
				lineList = new System.Collections.ArrayList(); // ArrayList of TextLayout.TextLine
			else
				lineList.Clear();
			
			// x offset
			float xStart = 0;

			// y offset
			float yAccum = 0;

			// layout area used for measuring
			SizeF sizeF = SizeF.Empty;

			// The first line always exists and starts a paragraph, so lineList is never empty
			// after a layout that gets here.
			TextLine currentLine = new TextLine();
			currentLine.StartsParagraph = true;
			lineList.Add(currentLine);			

			float lineAscent = 0;		// max ascent, lineAscent

			string toBeLayedOut = null;

			// Sum of the lengths of runs taken so far, not of characters placed. With runs [0,5)
			// and [5,12) over 12 characters, the second run is taken when the sum reaches 5, and
			// the loop ends at 12.
			int layedOutTextOffset = 0;	// number of layedOut characters in text
			int textRunIndex = 0;
			TextRun currentTextRun = null;

			float totalTextWidth = 0;

			bool stopLayout = false;
							
			while (layedOutTextOffset < text.Length)
			{
				// Collect text runs in proper order, and work with them in detail

				if (layedOutTextOffset == 0 || layedOutTextOffset >= currentTextRun.End)
				{
					// We use one text run at a time

					currentTextRun = (TextRun)runs[textRunIndex++];
					// Runs are taken strictly in list order; a span with Start after End or End
					// past the text stops the layout with an exception.
					if (currentTextRun.Start > currentTextRun.End || currentTextRun.End > text.Length)
					{
						throw new Exception("Incorrect textrun coordinates");
					}

					// compute string's ascent

					FontFamily family = currentTextRun.Font.FontFamily;
					int lineSpacing = family.GetLineSpacing(currentTextRun.Font.Style);
					float ptSize = currentTextRun.Font.SizeInPoints;
					// Run line height in inches: the family's line spacing over its em height,
					// times the size in inches. For example 12 pt with line spacing 2300 and em
					// height 2000 gives 1.15 * 12 / 72 = 0.19 inch.
					lineAscent = ((float)lineSpacing / (float)family.GetEmHeight(currentTextRun.Font.Style)) * (ptSize / 72f);
					lineAscent += ExtraLineSpacing;

					// The whole span is queued and the offset jumps to its end at once; the inner
					// loop then consumes the span.
					toBeLayedOut = text.Substring(currentTextRun.Start, currentTextRun.End - currentTextRun.Start);

					layedOutTextOffset += (currentTextRun.End - currentTextRun.Start);
				}

				// anything left to layout?
				int charactersFilled;
				int linesFilled;
				int firstLayouted = 0; // number of lines started
				while (toBeLayedOut.Length != 0) 
				{						
					// the area which is True for rest of line
					// rounded up, as a measured line can be up to a whole unit taller than the font's height
					sizeF.Height = (float)Math.Ceiling(currentTextRun.Font.GetHeight(cache.Graphics)) + 1f;
					// Width left on this line in measuring units; xStart is kept in the same
					// units.
					if(useDeviceUnits)
						sizeF.Width = docWidth * 100.0f - xStart;
					else
						sizeF.Width = docWidth * (float)cache.DpiX - xStart; // give me as much as possible on a line

					StringFormat stringFormat = cache.StringFormat;
					// LineLimit together with an area one line high makes GDI+ report only the
					// characters that fit on the first line.
					stringFormat.FormatFlags = StringFormatFlags.LineLimit;
					if (!WordWrap) // no word wrap
					{
						stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
					}

					// Near is 0, so OR-ing Far or Center below simply sets that value.
					stringFormat.Alignment = StringAlignment.Near;

					switch (HorizontalAlignment)
					{
						case TextAlignment.Right:
							stringFormat.Alignment |= StringAlignment.Far;
							break;
						case TextAlignment.Center:
							stringFormat.Alignment |= StringAlignment.Center;
							break;
					}

					stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.FitBlackBox;

					SizeF layedOut = MeasureString(cache, toBeLayedOut, currentTextRun.Font, sizeF, 
						stringFormat, out charactersFilled, out linesFilled);

					// try once more measurement starting at \n char
					if ((!WordWrap) && (charactersFilled == 0))
					{
						// Without wrapping nothing may fit. The text up to and including the first
						// LF is measured, and if still nothing fits it is measured again in a
						// 100000-unit wide area so the whole segment is taken.
						int posN = toBeLayedOut.IndexOf('\n');
						if (posN != -1)
						{
							layedOut = MeasureString(cache, toBeLayedOut.Substring(0, posN + 1), currentTextRun.Font, sizeF, 
								stringFormat, out charactersFilled, out linesFilled);
							if (charactersFilled == 0)
							{
								charactersFilled = posN + 1;
								SizeF realsizeF = sizeF;
								realsizeF.Width = 100000;
								layedOut = MeasureString(cache, toBeLayedOut.Substring(0, posN + 1), currentTextRun.Font, realsizeF, 
									stringFormat, out charactersFilled, out linesFilled);
							}
						}
						else
						{
							// No LF in the rest: the whole remainder is measured in the very wide
							// area.
							charactersFilled = toBeLayedOut.Length;
							SizeF realsizeF = sizeF;
							realsizeF.Width = 100000;
							layedOut = MeasureString(cache, toBeLayedOut, currentTextRun.Font, realsizeF, 
								stringFormat, out charactersFilled, out linesFilled);
						}
					}

					// line feed logic (checking "\n")
					if (charactersFilled == 0 || (Math.Abs(xStart - docWidth * (float)cache.DpiX) < 0.00001f) || 
						(xStart > docWidth * (useDeviceUnits ? 100f : (float)cache.DpiX)))
					{
						// If we can't layout any text (ie. charactersFilled == 0) and start not from beginning of the line - move to next
						if (xStart != 0f)
						{
							// go to next line and omit the iteration
							xStart = 0f;
							yAccum += currentLine.Height;

							// One line layedOut
							currentLine = new TextLine();
							lineList.Add(currentLine);
							firstLayouted++;
							continue;
						}
					}

					// Only the first tab among the fitted characters is handled per pass; the text
					// before it becomes a piece and the rest is measured again from the new x.
					int tabIndex = 0;
					bool tabFound = false;
					for (tabIndex = 0; tabIndex < charactersFilled; tabIndex++)
					{
						if (toBeLayedOut[tabIndex] == '\t')
						{
							tabFound = true;
							break;
						}
					}

					// Passes containing a tab do not feed totalTextWidth, and so not the measured
					// width.
					if (!tabFound && layedOut.Width > totalTextWidth)
						totalTextWidth = layedOut.Width;

					// A CR is preferred over an LF as the hard break position.
					int newLineIndex = toBeLayedOut.IndexOf('\r');
					if (newLineIndex == -1)
						newLineIndex = toBeLayedOut.IndexOf('\n');

					if (tabFound)
					{
						if ((HorizontalAlignment == TextAlignment.Left))
						{
							if (tabIndex != 0)
							{
								string subStr = toBeLayedOut.Substring(0, tabIndex);
								SizeF subSz = MeasureString(cache, subStr, currentTextRun.Font, sizeF, stringFormat, out charactersFilled, out linesFilled);
								if (lineAscent > currentLine.Height)
								{
									currentLine.Height = lineAscent;
								}
								// For left alignment the tab stays at the end of the piece text,
								// which SetRuns strips before drawing; Extent is not updated in
								// this branch.
								currentLine.AddPiece(xStart, subStr + '\t', currentTextRun);
								xStart += subSz.Width;
								// Moves to the next half-inch stop strictly past x. With DpiX 96
								// and xStart 100: 100/96 + 0.5 = 1.54, divided by 0.5 and
								// truncated gives 3, so xStart becomes 144, i.e. 1.5 inches;
								// exactly 1 inch also moves to 1.5 inches.
								xStart = 0.5f * (useDeviceUnits ? 100f : (float)cache.DpiX) * (int)((xStart / (useDeviceUnits ? 100f : (float)cache.DpiX) + 0.5f) / 0.5f);
							}
							else
							{
								currentLine.AddPiece(xStart, "\t", currentTextRun);
								xStart = 0.5f * (useDeviceUnits ? 100f : (float)cache.DpiX) * (int)((xStart / (useDeviceUnits ? 100f : (float)cache.DpiX) + 0.5f) / 0.5f);
							}
						}

						if (HorizontalAlignment == TextAlignment.Right || HorizontalAlignment == TextAlignment.Center)
						{
							if (tabIndex != 0)
							{
								string subStr = toBeLayedOut.Substring(0, tabIndex);
								SizeF subSz = MeasureString(cache, subStr, currentTextRun.Font, sizeF, stringFormat, out charactersFilled, out linesFilled);
								if (lineAscent > currentLine.Height)
								{
									currentLine.Height = lineAscent;
								}
								// Right and center alignment place lines by Extent, so the text
								// width and half an inch per tab are added to it.
								currentLine.AddPiece(xStart, subStr, currentTextRun);
								xStart += subSz.Width;
								currentLine.Extent += subSz.Width / (useDeviceUnits ? 100f : (float)cache.DpiX);

								currentLine.AddPiece(xStart, "\t", currentTextRun);
								xStart = 0.5f * (useDeviceUnits ? 100f : (float)cache.DpiX) * (int)((xStart / (useDeviceUnits ? 100f : (float)cache.DpiX) + 0.5f) / 0.5f);
								currentLine.Extent += 0.5f;
							}
							else
							{
								currentLine.AddPiece(xStart, "\t", currentTextRun);
								xStart = 0.5f * (useDeviceUnits ? 100f : (float)cache.DpiX) * (int)((xStart / (useDeviceUnits ? 100f : (float)cache.DpiX) + 0.5f) / 0.5f);
								currentLine.Extent += 0.5f;
							}
						}
						// Drops the processed text and the tab itself before the next pass.
						toBeLayedOut = toBeLayedOut.Substring(tabIndex + 1);
					}
					else
					{
						// The rest of the run fits with no hard break: it becomes one piece, x
						// advances, and the inner loop ends so the next run continues on the same
						// line.
						if (charactersFilled >= toBeLayedOut.Length && newLineIndex == -1)
						{
							// All text fit into one line
							if (lineAscent > currentLine.Height)
							{
								currentLine.Height = lineAscent;
							}
							currentLine.AddPiece(xStart, toBeLayedOut, currentTextRun);

							xStart += layedOut.Width;

							currentLine.Extent += layedOut.Width / (useDeviceUnits ? 100f : (float)cache.DpiX);
							break;
						}

						// May be we need to wrap softly ie. by word and punctuation
						currentLine.Extent += layedOut.Width / (useDeviceUnits ? 100f : (float)cache.DpiX);

						int i;

						// When all fits but a CR or LF exists, the cut is at that break character;
						// otherwise at the fit limit.
						if (charactersFilled >= toBeLayedOut.Length && newLineIndex != -1)
							i = newLineIndex;
						else
							i = charactersFilled;

						// This walks back from the fit limit looking for a better break point. j
						// stays 0 when none is found or the fit limit is a line break, and then the
						// fit limit itself is used.
						int j = i;
						for (; j != 0; j--)
						{
							char ch = toBeLayedOut[j];
							if (InternalC.CharEscapeRules.NeedsEscaping(toBeLayedOut[i]))
							{
								if (i == 0)
								{
									// we can't break string - to avoid deadlock will 
									// break at the first character - create empty line behind
									break;
								}

								char prevCh = toBeLayedOut[j - 1];
								// A comma, period or question mark just before j ends the search,
								// so the break falls right after it.
								if (prevCh == ',' || prevCh == '.' || prevCh == '?')
								{
									break;
								}

								// If the previous character lies outside both ranges apostrophe to
								// '9' and 'A' to code 351, the search stops at j when
								// InternalC.CharEscapeRules.IsDelimiter accepts it and keeps
								// walking back otherwise.
								if ((prevCh < 'A' || prevCh >= 352) && (prevCh < '\'' || prevCh > '9'))
								{
									if (!InternalC.CharEscapeRules.IsDelimiter(prevCh))
									{
										continue;
									}
									break;
								}

								if ((ch < 'A' || ch >= 352) && (ch < '\'' || ch > '9') && InternalC.CharEscapeRules.IsDelimiter(ch))
								{
									break;
								}
							}
						}
						if (j != 0)
						{
							// found better break position
							i = j;
						}

						if (i == 0) 
						{
							// we can't break string - to avoid deadlock will break at the first character
							// we create empty line behind inserted one and we align first char to reflect MR 1.*
							// behaviour

							if (lineAscent > currentLine.Height)
							{
								currentLine.Height = lineAscent;
							}

							string newTextLine = toBeLayedOut;
							if (newTextLine != null && newTextLine.Length >= 1)
								newTextLine = newTextLine.Substring(0, 1);

							currentLine.AddPiece(xStart, newTextLine, currentTextRun);

							currentLine.StartsParagraph = true;

							// Removing the placed character guarantees each pass consumes text.
							if (toBeLayedOut != null && toBeLayedOut.Length >= 1)
								toBeLayedOut = toBeLayedOut.Substring(1, toBeLayedOut.Length - 1);

							// wrap margins setting
							if (!MultiLine)	// wrapText == false
							{
								// this will cause line trim
								stopLayout = true;
								break;
							}

							// Go to next line 
							xStart = 0;
							yAccum += currentLine.Height;

							// and don't omit the iteration
							// One new line layedOut
							currentLine = new TextLine();
							lineList.Add(currentLine);
							firstLayouted++;

							if (toBeLayedOut.Length != 0) continue;
							break;
						}

						if (lineAscent > currentLine.Height)
						{
							currentLine.Height = lineAscent;
						}

						// The line gets the text before the cut; the character at the cut starts
						// the remainder.
						currentLine.AddPiece(xStart, toBeLayedOut.Substring(0, i), currentTextRun);

						if (!MultiLine)	// wrapText == false
						{
							// this will cause single line
							stopLayout = true;
							break;
						}

						// Go to next line 
						xStart = 0;
						yAccum += currentLine.Height;

						// and don't omit the iteration
						// One new line layedOut
						currentLine = new TextLine();
						lineList.Add(currentLine);

						firstLayouted++;

						// The new line is flagged when the text just placed ended in CR or LF;
						// IsLastLineOfParagraph reads this flag.
						if (i != 0)
						{
							char lastCh = toBeLayedOut[i - 1];
							if (lastCh == '\n' || lastCh == '\r')
							{
								currentLine.StartsParagraph = true;
							}
						}
						toBeLayedOut = toBeLayedOut.Substring(i);
						// A remainder of only LF is dropped rather than laid out as its own piece.
						if (toBeLayedOut.Length == 0 || ((toBeLayedOut.Length == 1) && toBeLayedOut[0] == '\n'))
						{
							break;
						}
					}
				}

				if (stopLayout)
				{
					break;
				}
			}

			// Heights are summed only when a new line starts, so the last line's height is added
			// here.
			yAccum += currentLine.Height;
			
			// Every line height includes ExtraLineSpacing, so one is taken off for the space below
			// the last line.
			measuredSize.Height = yAccum - extraLineSpacing;
			// Converts the widest pass from measuring units to inches.
			measuredSize.Width = totalTextWidth / (useDeviceUnits ? 100 : cache.DpiX);
		}

		private static float screenDpi = 0f;

		/// <summary>
		/// Converts CharacterSpacing in inches to whole units. Without device units it is spacing
		/// times DpiX truncated: 0.02 inch at 96 gives 1. With device units the spacing is first
		/// rounded down to a whole screen dot and then scaled by 100: 0.02 at screen 96 gives 1/96,
		/// times 100 is 1.04, so 1.
		/// </summary>
		private int GetCharacterSpacingUnits(TextContext cache)
		{

			int iCharSpacing;

			float charSpacing = characterSpacing;

			float dpi;
			if (useDeviceUnits) 
			{
				if (screenDpi == 0f) 
				{
					// The screen DPI is read once from the desktop window's Graphics and cached in
					// a static shared by all instances.
					Graphics g = Graphics.FromHwnd(IntPtr.Zero);
					screenDpi = g.DpiX;
					g.Dispose();
				} 
				charSpacing = (float) Math.Floor(characterSpacing * screenDpi)/(float)screenDpi;
				dpi = 100;
			} 
			else 
			{ 
				dpi = cache.DpiX;
			}  

			iCharSpacing = (int)(charSpacing * dpi);

			return iCharSpacing;
		}

		/// <summary>
		/// Without spacing this is a plain GDI+ measurement. Otherwise it measures, keeps only the
		/// characters GDI+ says fit, adds spacing for the gaps, and drops one character at a time
		/// until the widened width fits. For example, 95 units plus spacing 2 over 6 elements (10)
		/// gives 105 in a 100-wide area, so the last character is dropped and the text measured
		/// again.
		/// </summary>
		private SizeF MeasureString(
			TextContext cache,
			string text,
			System.Drawing.Font font,
			System.Drawing.SizeF layoutArea,
			System.Drawing.StringFormat stringFormat,
			out int charactersFilled,
			out int linesFilled)
		{
			if (characterSpacing == 0f || text.Length == 0)
			{
				return cache.Graphics.MeasureString(
					text, font, layoutArea, stringFormat, out charactersFilled, out linesFilled);
			}

			SizeF result = SizeF.Empty;
			charactersFilled = 0;
			linesFilled = 0;
						 
			int iCharSpacing = GetCharacterSpacingUnits(cache);
			 
			string measureText = text;

			// The measuring passes use their own clone of GenericDefault with the caller's
			// alignment, flags, line alignment and trimming.
			System.Drawing.StringFormat format = (StringFormat)StringFormat.GenericDefault.Clone();
			format.Alignment = stringFormat.Alignment;
			format.FormatFlags = stringFormat.FormatFlags;
			format.LineAlignment = stringFormat.LineAlignment;
			format.Trimming = stringFormat.Trimming;

			while (measureText.Length > 0)
			{
				result = cache.Graphics.MeasureString(
					measureText, font, layoutArea, format, out charactersFilled, out linesFilled);
				 
				if (charactersFilled < measureText.Length)
				{
					measureText = measureText.Substring(0, charactersFilled);
				}
				// A trailing LF is cut and the width measured again without it, so the break adds
				// no width; charactersFilled keeps the count reported with the LF.
				if (measureText.EndsWith("\n"))
				{
					measureText = measureText.Substring(0, measureText.Length - 1);
					result = cache.Graphics.MeasureString(
						measureText, font, layoutArea, format);
				}
				 
				// Trailing whitespace gets no extra spacing.
				string noTailsText = measureText.TrimEnd();
				result.Width += GetSpacingAdjustment(noTailsText, 
					iCharSpacing);
				 
				if (result.Width <= layoutArea.Width)
				{
					break;
				}
				else
				{
					if (measureText.Length > 0) 
					{
						measureText = measureText.Substring(0, measureText.Length - 1);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Measures without a layout area and adds spacing only for the text before the first LF,
		/// so only the first line's width is widened.
		/// </summary>
		private SizeF MeasureString(
			TextContext cache,
			System.Drawing.Font font,
			string text)
		{
			SizeF result = cache.Graphics.MeasureString(text, font);

			if (characterSpacing == 0f) return result;

			int iCharSpacing = GetCharacterSpacingUnits(cache);

			int ind = text.IndexOf('\n');
			if (ind != -1)
			{
				text = text.Substring(0, ind);
			}
			result.Width += GetSpacingAdjustment(text, iCharSpacing);

			return result;
		}


		/// <summary>
		/// Spacing is added between text elements, not UTF-16 chars. A base character with its
		/// combining marks counts as one element, so n elements give n - 1 gaps. For example, "abc"
		/// with spacing 2 gives 4. Newlines are removed first and add nothing.
		/// </summary>
		/// <summary>
		/// Lays the text out in the bounds (in inches) and draws each piece of each line on a PDF
		/// page with the font index and colour of its run: lines aligned in the width (justified
		/// ones spread by character spacing), the block aligned in the height, and the whole block
		/// turned ShadowOffset degrees counterclockwise about the centre of the bounds, so that a
		/// quarter turn starts the text at the bottom left corner.
		/// </summary>
		internal void SetRuns(TextContext cache, DataDynamics.JaldaFen.PdfEngine.PdfEnginePage page, RectangleF bounds)
		{
			// ShadowOffset degrees converted to radians.
			double angle = ShadowOffset * Math.PI / 180;
			float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
			// Beyond 45 degrees from horizontal the text runs along the bounds' height, so width
			// and height are swapped for layout and alignment.
			bool across = Math.Abs(sin) > 0.7071f;
			float width = across ? bounds.Height : bounds.Width, height = across ? bounds.Width : bounds.Height;
			Layout(cache, width);
			if (lineList == null)
				return;
			float unit = useDeviceUnits ? 100f : cache.DpiX;
			// Top of the block in inches within the (possibly swapped) height, from the vertical
			// alignment and the measured height.
			float y = VerticalAlignment == VerticalTextAlignment.Bottom ? height - measuredSize.Height
				: VerticalAlignment == VerticalTextAlignment.Middle ? (height - measuredSize.Height) / 2 : 0;
			PointF center = new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
			// The page's outline flag follows IsReversed while drawing and is restored afterwards.
			bool wasReversed = page.isFontOutlined;
			page.isFontOutlined = isReversed;
			for (int i = 0; i < lineList.Count; i++)
			{
				TextLine line = (TextLine)lineList[i];
				float x = HorizontalAlignment == TextAlignment.Right ? width - line.Extent
					: HorizontalAlignment == TextAlignment.Center ? (width - line.Extent) / 2 : 0;
				float spacing = characterSpacing;
				// Justified gaps are counted over the line text without trailing whitespace.
				int chars = line.GetText().TrimEnd().Length;
				if (!IsLastLineOfParagraph(i) && chars > 1 && width > line.Extent)
					spacing += (width - line.Extent) / (chars - 1);
				for (int j = 0; j < line.GetPieceCount(); j++)
				{
					TextLine.TextPiece piece = line.GetPiece(j);
					// Tabs and trailing CR/LF are not drawn, and pieces left empty are skipped.
					string s = piece.Text.Replace("\t", "").TrimEnd('\r', '\n');
					if (s.Length == 0)
						continue;
					System.Drawing.Font font = piece.Run.Font;
					// Cell ascent of the piece font in inches.
					float ascent = font.SizeInPoints / 72f * font.FontFamily.GetCellAscent(font.Style) / font.FontFamily.GetEmHeight(font.Style);
					// Piece position relative to the centre of the bounds, in inches.
					float dx = x + piece.X / unit - width / 2, dy = y - height / 2;
					// the page's y axis points down: along the text is (cos, -sin), down the lines is (sin, cos);
					// the page puts the baseline one ascent below the given point, so the point is moved for the turn
					float px = center.X + dx * cos + dy * sin + ascent * sin;
					float py = center.Y - dx * sin + dy * cos + ascent * cos - ascent;
					// Unrotated text is drawn with the justified spacing; the rotated call passes
					// the angle in tenths of a degree and no spacing.
					if (ShadowOffset == 0)
						page.DrawString(piece.Run.FontIndex, s, px, py, piece.Run.Color, spacing);
					else
						page.DrawString(piece.Run.FontIndex, s, px, py, (int)(ShadowOffset * 10), piece.Run.Color);
				}
				// Lines stack downwards by their own heights.
				y += line.Height;
			}
			page.isFontOutlined = wasReversed;
		}

		internal static float GetSpacingAdjustment(string text, float characterSpacing)
		{
			if ((text == null) ||
				(text.Length == 0) ||
				(characterSpacing == 0f))
			{
				return 0f;
			}    
			text = text.Replace("\n", "");
	        
			float extraPixels = 0f;

			// Counts text elements, so "e" plus a combining accent plus "x" gives two elements and
			// one gap.
			int[] combCharsInfo = StringInfo.ParseCombiningCharacters(text);
			if (combCharsInfo.Length > 1)
			{
				extraPixels = characterSpacing * (combCharsInfo.Length - 1);
			}
	        
			return extraPixels;
		}

		/// <summary>
		/// Rounds down to a whole dot: 1.234 at 100 gives 1.23.
		/// </summary>
		internal static float RoundDownToDpi(float value, float dpi)
		{
			return (float)Math.Floor(value * dpi) / dpi;
		}

		/// <summary>
		/// Without spacing this is a plain GDI+ DrawString. With spacing, the text is drawn as a
		/// single line through a GDI renderer at the rectangle's top, with the character extra from
		/// GetCharacterSpacingUnits and the anchor chosen from the alignment.
		/// </summary>
		private void DrawString(
			TextContext cache, 
			string text, 
			System.Drawing.Font font, 
			System.Drawing.Brush brush, 
			System.Drawing.RectangleF rect, 
			System.Drawing.StringFormat stringFormat)
		{
			System.Drawing.Graphics g = cache.Graphics;

			if (CharacterSpacing == 0f)
			{
				g.DrawString(
					text,
					font,
					brush,
					rect,
					stringFormat);
			}
			else
			{
				GdiText.GdiTextRenderer gg = new GdiText.GdiTextRenderer(cache.Graphics, this.UseDeviceUnits);

				// The renderer's current settings are saved here and restored after drawing.
				GdiText.GdiTextRenderer.MapMode2 gdipUnit = gg.MapMode;
				Color gdipDefaultColor = gg.TextColor;
				int gdipCharacterSpacing = gg.CharacterExtra;
				GdiText.GdiTextRenderer.BackgroundMode2 gdipAlignment = gg.BackgroundMode;
				int gdipOptions = gg.TextAlignment;

				gg.MapMode = GdiText.GdiTextRenderer.MapMode2.Text;
				gg.Font = font;
				// The renderer orientation takes tenths of a degree.
				gg.Orientation = ShadowOffset * 10f;

				// Only a SolidBrush sets the colour; other brushes draw in the renderer's current
				// text colour.
				if (brush is System.Drawing.SolidBrush)
				{
					System.Drawing.SolidBrush sb = brush as System.Drawing.SolidBrush;
					gg.TextColor = sb.Color;
				}
         
				int iCharSpacing = GetCharacterSpacingUnits(cache);

				gg.CharacterExtra = iCharSpacing;

				gg.BackgroundMode = GdiText.GdiTextRenderer.BackgroundMode2.Transparent;
 
				// Clipping is applied only to a rectangle with positive size.
				if (rect.Width > 0 &&  rect.Height > 0)
				{
					gg.ClipRect = rect;
				}
        
				int x = (int)rect.Left;
				bool direction = ((stringFormat.FormatFlags & StringFormatFlags.DirectionRightToLeft) == 0);
				int drawStringAlign = 0;
				if ((stringFormat.Alignment == StringAlignment.Center))
				{
					x = (int)(rect.Left + rect.Width / 2);
					drawStringAlign |= 6; // center
				}
				else
				{
					// Near in left-to-right text or Far in right-to-left text anchors at the left
					// edge; the remaining cases anchor at the right edge.
					if ((stringFormat.Alignment == StringAlignment.Near && direction) || (stringFormat.Alignment == StringAlignment.Far && direction == false))
					{
						x = (int)rect.Left;
					}
					else 
					{
						x = (int)rect.Right;
						drawStringAlign |= 2; // right
					}
				}
				gg.TextAlignment = drawStringAlign;
            
				string replacedString = text;
				// Line breaks are removed, so all text is drawn on one line.
				replacedString = replacedString.Replace("\n", "");

				gg.DrawText(x, rect.Top, replacedString);
				gg.MapMode = gdipUnit;
				gg.TextColor = gdipDefaultColor;
				gg.CharacterExtra = gdipCharacterSpacing;
				gg.BackgroundMode = gdipAlignment;
				gg.TextAlignment = gdipOptions;
				gg.Dispose();
			}
		}

		/// <summary>
		/// Returns false for each listed character and true for any other; FindLineBreak calls it
		/// on the character at a candidate break position.
		/// </summary>
		private bool CanEndLine(char ch)
		{	
			switch (ch)
			{
				case '$':
				case '(':
				case '[':
				case '\\':
				case '{':
				case '¢':
				case '腥':
				case '腧':
				case '腩':
				case '腫':
				case '腭':
				case '腯':
				case '腱':
				case '腳':
				case '腵':
				case '腷':
				case '腹':
				case '膏':
				case '膐':
				case '膒':
					return false;
			}
			return true;
		}

		/// <summary>
		/// Returns false for each listed character and true for any other; FindLineBreak calls it
		/// on the character just before a candidate break.
		/// </summary>
		private bool CanStartLine(char ch)
		{	
			switch (ch)
			{
				case '!':
				case '%':
				case ')':
				case ',':
				case '.':
				case '?':
				case ']':
				case '}':
				case '¡':
				case '£':
				case '¤':
				case '¥':
				case '§':
				case '¨':
				case '©':
				case 'ª':
				case '«':
				case '¬':
				case '\u00AD':
				case '®':
				case '¯':
				case '°':
				case 'Þ':
				case 'ß':
				case '腁':
				case '腂':
				case '腃':
				case '腄':
				case '腅':
				case '腆':
				case '腇':
				case '腈':
				case '腉':
				case '腊':
				case '腋':
				case '腒':
				case '腓':
				case '腔':
				case '腕':
				case '腘':
				case '腛':
				case '腦':
				case '腨':
				case '腪':
				case '腬':
				case '腮':
				case '腰':
				case '腲':
				case '腴':
				case '腶':
				case '腸':
				case '腺':
				case '膋':
				case '膌':
				case '膍':
				case '膎':
				case '膑':
				case '膓':
				case '臱':
				case '芟':
				case '芡':
				case '芣':
				case '芥':
				case '芧':
				case '苁':
				case '苡':
				case '苣':
				case '若':
				case '苬':
				case '荀':
				case '荂':
				case '荄':
				case '荆':
				case '荈':
				case '荢':
				case '莃':
				case '莅':
				case '莇':
				case '莎':
				case '莕':
				case '莖':
					return false;
			}
			return true;
		}

		/// <summary>
		/// True only for the listed characters.
		/// </summary>
		private bool IsHangingPunctuation(char ch)
		{	
			switch (ch)
			{
				case ',':
				case '.':
				case '¡':
				case '¤':
				case '腁':
				case '腂':
				case '腃':
				case '腄':
					return true;
			}
			return false;
		}

		/// <summary>
		/// Walks back from charsFit, which must be below text.Length since text[charsFit] is read,
		/// and returns 0 when no break is found. For "hello world" with charsFit 8, positions 8 and
		/// 7 give no break, and at 6 the space before it is a separator, so 6 is returned and
		/// "world" starts the next part.
		/// </summary>
		private int FindLineBreak(string text, int charsFit)
		{
			for (int i = charsFit; i > 0; i--)
			{
				char ch = text[i];
				if (Char.IsWhiteSpace(ch))
				{
					// Whitespace at i: walks back to the last non-whitespace character and returns
					// its index.
					while (i > 0)
					{
						i--;
						ch = text[i];
						if (!Char.IsWhiteSpace(ch))
						{
							break;
						}
					}
					return i;
				}

				// A separator just before i: skips forward over whitespace and returns the first
				// non-whitespace index.
				if (i != 0 && Char.IsSeparator(text[i - 1]))
				{
					for (; i < text.Length && Char.IsWhiteSpace(text[i]); i++)
						;
					return i;
				}

				if (this.CanEndLine(ch) && i != 0)
				{
					char ch1 = text[i - 1];
					// Tests whether the character lies outside both ranges apostrophe to '9' and
					// 'A' to code 351.
					if ((ch1 < 'A' || ch1 >= 352) && (ch1 < '\'' || ch1 > '9'))
					{
						if (!this.CanStartLine(ch1))
						{
							continue;
						}
						return i;
					}
					if ((ch < 'A' || ch >= 352) && (ch < '\'' || ch > '9') && this.CanStartLine(ch1))
					{
						return i;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Rotates the corners (w,0), (0,h) and (w,h) about the origin by angle degrees and returns
		/// the box around them and the origin. For w 2, h 1 at 90 degrees the corners become (0,2),
		/// (-1,0) and (-1,2), giving leftMostX -1, dx 1, topMostY 0 and dy 2.
		/// </summary>
		private void GetRotatedBounds(
			float width, 
			float height, 
			float angle, 
			ref float leftMostX, 
			ref float topMostY, 
			ref float dx, 
			ref float dy)
		{
			System.Drawing.PointF p1 = new PointF();
			System.Drawing.PointF p2 = new PointF();
			System.Drawing.PointF p3 = new PointF();

			System.Drawing.PointF tp1 = new PointF();
			System.Drawing.PointF tp2 = new PointF();
			System.Drawing.PointF tp3 = new PointF();
         
			p1.X = width; p1.Y = 0;
			p2.X = 0;     p2.Y = height;
			p3.X = width; p3.Y = height;

			double alpha = Math.Cos(angle * Math.PI / 180);
			double beta =  Math.Sin(angle * Math.PI / 180);

			tp1.X = (float)(p1.X * alpha - p1.Y * beta);
			tp1.Y = (float)(p1.X * beta  + p1.Y * alpha);
			tp2.X = (float)(p2.X * alpha - p2.Y * beta);
			tp2.Y = (float)(p2.X * beta  + p2.Y * alpha);
			tp3.X = (float)(p3.X * alpha - p3.Y * beta);
			tp3.Y = (float)(p3.X * beta  + p3.Y * alpha);

			//search for left most x and top most y
			leftMostX = Math.Min(0, 
				Math.Min(tp1.X, 
				Math.Min(tp2.X, tp3.X)));
			dx = Math.Max(0,
				Math.Max(tp1.X,
				Math.Max(tp2.X, tp3.X))) - leftMostX;

			topMostY = Math.Min(0,
				Math.Min(tp1.Y,
				Math.Min(tp2.Y, tp3.Y)));
			dy = Math.Max(0,
				Math.Max(tp1.Y,
				Math.Max(tp2.Y, tp3.Y))) - topMostY;
		}

		/// <summary>
		/// Left and top are truncated, with 0.5 added to the left; width is rounded up, so 10.2
		/// becomes 11; height plus padding is truncated. With IsReversed the left edge moves back
		/// by the piece's X.
		/// </summary>
		internal Rectangle GetPieceBounds(RectangleF textRect, TextLine.TextPiece piece, float heightPadding)
		{						
			// note +0.5 for ceiling
			return new Rectangle(
				(int)(textRect.Left - (isReversed ? piece.X : 0f) + 0.5f), // 0.5f explanation "pageBorders like 0.0700001",
				(int)(textRect.Top), 
				(int)(textRect.Width + 0.999f), // right border safety
				(int)(textRect.Height + heightPadding));
		}

		private bool IsLastLineOfParagraph(int line)
		{
			int lineCount = lineList.Count;
			if (HorizontalAlignment != TextAlignment.Justify || lineCount <= 1) return true;
			if (line == lineCount - 1) return true;

			bool lastline_isNotLE = false;
			int index = line + 1;    //lastline_index
			int i = 0;
			for (i = line + 1; i < lineCount; i++)
			{
				TextLine line_1 = (TextLine)lineList[i];
				if (line_1 != null)
				{
					if (line_1.GetPieceCount() == 0)
					{
						index++;
					}
					else
					{
						index = -1;
						bool flag = !(line_1 == null);
						if (flag)
						{
							string text = null;
							if (line_1.GetPieceCount() > 0)
							{
								text = line_1.GetPiece(0).Text;
							}
							flag = text != null && (text == "\r\n" || text.EndsWith("\r\n") || line_1.StartsParagraph);
						}
						if (line_1 != null && line_1.GetPieceCount() == 1 && flag)
						{
							lastline_isNotLE = true;
						}
						break;
					}
				}
			}
			// index grows with each empty line, so it equals i only when every following line was
			// empty.
			if (index == i)
			{
				return true;
			}
			return lastline_isNotLE;

		}

	}
	#endregion
}

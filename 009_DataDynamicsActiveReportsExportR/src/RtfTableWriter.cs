/*
 * Turns a report Table into RTF table rows appended to the RtfHelper's buffer. The constructor
 * builds a row-by-column merge map from each cell's RowSpan. WriteRows then emits, for each row
 * that has cells, a row definition (row header plus per-cell \cellx definitions), the cell
 * contents, and the same definition again before \row. Each PageCell's own page is exported by
 * handing it back to RtfExport.ExportPage with its margins zeroed, after that page's fonts are
 * appended to the helper's font list. cellRight accumulates over one row's cell definitions and is
 * reset afterwards. fontBaseIndex is fixed at the first PageCell and marks where each cell's fonts
 * are trimmed away again.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;
using Reports = DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
#pragma warning disable 1634, 1691

namespace DataDynamics.ActiveReports.Export.Rtf
{
	/// <summary>
	/// Writes a document table as RTF table rows.
	/// </summary>
	internal class RtfTableWriter
	{
		/// <summary>
		/// Document measurements (bounds, padding, spacing, widths, heights) are multiplied by this
		/// and truncated to int, e.g. 0.25 gives 360 twips.
		/// </summary>
		private const float TwipsPerInch = 1440f;
		// 1 inch = 1440 twips
		private const int TwipsPerPoint = 20; // Distance unit
		/// <summary>
		/// [row, column] map of MergeStart, MergeContinued or MergeNone, sized to the widest row
		/// and filled once by BuildMergeInfo.
		/// </summary>
		private int[,] mergeInfo;  // this array stores merged cell info
		/// <summary>
		/// Also the value FindMergeStartRow returns when no start row lies above.
		/// </summary>
		private const int MergeContinued = -1;
		private const int MergeStart = 1;
		private const int MergeNone = 0;
		private Reports.Document.Table sourceTable = null;
		private Reports.Document.Page sourcePage = null;
		private RtfExport exporter = null;
		private RtfHelper helper = null;
		private PointF offset = PointF.Empty;
		private StringBuilder output = null;
		/// <summary>
		/// Used when a padding computes to 0 twips; top padding falls back to this left default
		/// too, so a zero top stays 0.
		/// </summary>
		private int defaultLeftPadding = 0; // default left paddings in twips
		private int defaultRightPadding = 115; // default right paddings in twips
		/// <summary>
		/// Running right edge, in twips, of the cell definitions of the current row; CellDefinition
		/// adds each width and RowDefinition resets it.
		/// </summary>
		private int cellRight = 0;
		private int rowHeight = 0;
		private int halfGap = 0; // half of cell spacing
		private int rowLeft = 0;
		/// <summary>
		/// -1 until the first PageCell is written, then the helper.Fonts count at that moment; each
		/// cell's fonts are appended from here and removed back to here.
		/// </summary>
		private int fontBaseIndex = -1;

		/// <summary>
		/// Rejects null arguments with NullReferenceException and builds the merge map at once, so
		/// the table's rows and spans must be final before construction.
		/// </summary>
		internal RtfTableWriter(Reports.Document.Table table, Reports.Document.Page page, RtfExport rtfExport, RtfHelper rtfHelper, PointF offSet)
		{
			if(table == null)
				throw new NullReferenceException("table is null");

			if(page == null)
				throw new NullReferenceException("page is null");

			if(rtfExport == null)
				throw new NullReferenceException("RtfExport is null");

			if(rtfHelper == null)
				throw new NullReferenceException("RtfHelper is null");

			sourceTable = table;
			sourcePage = page;
			exporter = rtfExport;
			helper = rtfHelper;
			offset = offSet;
			output = new StringBuilder();

			BuildMergeInfo();
		}

		// process merged cell info
		private void BuildMergeInfo()
		{
			// With no rows, an empty 0x0 map is used.
			if(sourceTable.Rows == null)
			{
				mergeInfo = new int[0,0];
				return;
			}

			int rowCount = sourceTable.Rows.Count;
			int i = 0;
			int j = 0;

			int maxColumns = 0;

			// The widest row sets the column count; rows with fewer cells leave their trailing
			// slots at MergeNone (0).
			for(i = 0; i < rowCount; i++)
			{
				if(maxColumns < sourceTable.Rows[i].Cells.Count)
					maxColumns = sourceTable.Rows[i].Cells.Count;
			}

			// A RowSpan reaching beyond the table is cut off at the last row.
			mergeInfo = new int[rowCount, maxColumns];
			rowCount = sourceTable.Rows.Count;

			for(i = 0; i < rowCount; i++)
			{
				Row row = (Row)sourceTable.Rows[i];
				int cellCount = row.Cells.Count;

				for(j = 0; j < cellCount; j++)
				{
					ITableCell cell = row.Cells[j];

					// Only spans above 1 are recorded; a later spanning cell in the same column
					// overwrites a MergeContinued mark with MergeStart.
					if(cell.Attributes.RowSpan > 1)
					{
						mergeInfo.SetValue(MergeStart, i, j);

						// Example: a RowSpan 3 cell at row 1, column 0 of a 5-row table sets [1,0]
						// to MergeStart and [2,0], [3,0] to MergeContinued; in a 3-row table only
						// [2,0] is marked.
						for(int k=1; k<cell.Attributes.RowSpan && k+i < rowCount; k++)
						{
							mergeInfo.SetValue(MergeContinued, k+i, j);
						}
					}
				}
			}
		}

		/// <summary>
		/// Rows without cells produce no RTF at all, not even \trowd.
		/// </summary>
		internal void WriteRows()
		{
			int count = sourceTable.Rows.Count;

			for(int i = 0; i < count; i++)
			{
				Row row = (Row)sourceTable.Rows[i];
				int cellCount = row.Cells.Count;

				if(cellCount < 1)
					continue;

				#region row define

				// Built once and reused at the end of the row, so the closing definition matches
				// the opening one exactly.
				string rowHead = RowDefinition(row, i);
				helper.GetBuffer().Append(rowHead);
				helper.WriteParagraphReset();
				helper.WriteInTable();

				#endregion row define

				#region Insert One row

				WriteRowCells(row, i);
				helper.WriteParagraphReset();
				helper.WriteInTable();

				#endregion Insert One row

				// The row properties are repeated inside a group just before \row, so the row
				// closes with the same definition it opened with.
				helper.GetBuffer().Append("{"+rowHead);
				helper.GetBuffer().Append(RowEnd()+"}");
			}

			// After the last row, a paragraph break ends the table.
			helper.WriteParagraphReset();
			helper.WriteParagraphBreak();
		}

		/// <summary>
		/// convert Rows to RTF.
		/// </summary>
		private void WriteRowCells(Row row, int rowIndex)
		{
			// Walks every column of the merge map, not just this row's cells; a MergeContinued
			// slot writes an empty {\cell} placeholder for the vertically merged cell.
			int totalcolumns = (mergeInfo.GetLength(1));

			for(int i = 0; i < totalcolumns; i++)
			{
				if(mergeInfo[rowIndex,i] == MergeContinued)
				{
					int temp = FindMergeStartRow(rowIndex, i);

					// If no start row is found, or its cell is null, the rest of this row's cells
					// are not written.
					if(temp == -1)
						return;

					ITableCell cell = sourceTable.Rows[temp].Cells[i];
					if(cell == null)
						return;
					helper.WriteRaw("{\\cell}");
					cell = null;
				}
				else
				{
					// Stops at the first column past this row's cells, so shorter rows end early.
					if(i >= row.Cells.Count)
						return;

					ITableCell cell = row.Cells[i];
					WriteCell(cell, rowIndex, i);
				}
			}
		}

		/// <summary>
		/// convert Cell to RTF.
		/// </summary>
		private void WriteCell(ITableCell cell, int rowIndex, int cellIndex)
		{
			RectangleF absBounds = cell.ContentBounds;
			absBounds.Offset(sourceTable.Bounds.Location);

			PageCell pageCell = cell as PageCell;

			// Only PageCell contents are written; any other ITableCell produces neither content
			// nor \cell here.
			if(pageCell != null)
			{
				// Taken once per writer; later cells reuse the same base because each cell's fonts
				// are removed again after export.
				if(fontBaseIndex == -1)
					fontBaseIndex = helper.Fonts.Count;

				RegisterFonts(new ArrayList(pageCell.Page.Fonts));

				#region Insert texts

				// Begin Cell.
				StringFormat sFormat = null;
				Graphics g = null;
				// Insert Alignment.
				helper.WriteRaw("{");
				helper.WriteRaw(ParagraphAlignment(pageCell));

				try
				{
					sFormat = global::App.Rendering.ClipHelper.CreateTextFormat();
					// A Graphics for the desktop window (handle zero) is the one passed to
					// ExportPage.
					g = Graphics.FromHwnd(IntPtr.Zero);

					PointF pagePoint = new PointF(pageCell.Page.Margins.Left, 
						pageCell.Page.Margins.Top);

					// Margins are zeroed so the cell's page is exported from its own origin; they
					// are restored only if ExportPage returns normally, since the restore is
					// outside the finally block.
					pageCell.Page.Margins.Left = 0;
					pageCell.Page.Margins.Top = 0;

					helper.ResetState();
					// Written as a last page: a cell's page ends with no page break.
					exporter.ExportPage(1, true, pageCell.Page, helper, g, sFormat);
					// helper.Fonts shrinks back to fontBaseIndex entries and indentOffset returns
					// to 0 before the outer export continues.
					RemoveCellFonts();
					exporter.indentOffset = 0;

					pageCell.Page.Margins.Left = pagePoint.X;
					pageCell.Page.Margins.Top = pagePoint.Y;
				}
				finally
				{
					if(sFormat != null)
						sFormat.Dispose();

					if(g != null)
						g.Dispose();
				}

				// Close cell.
				helper.WriteRaw("\\cell }");

				#endregion Insert texts
			}
		}

		/// <summary>
		/// Appends a clone of every font of the cell's page to helper.Fonts, one entry per font
		/// even for repeats, and records in fontNumbers which font key each entry uses. New keys
		/// are also added to fontKeys and registered through AddCellFont; keys are never removed,
		/// so the font table only grows. Example: with 4 fonts already listed and a page with 2
		/// fonts, fontBaseIndex is 4 and the clones land at 4 and 5.
		/// </summary>
		private void RegisterFonts(ArrayList fonts)
		{
			int count = fonts.Count;
			Font curFont = null;

			for(int i = 0; i < count; i++)
			{
				curFont = fonts[i] as Font;

				// A non-Font entry aborts with ArgumentException, leaving fonts already added in
				// helper.Fonts.
				if(curFont == null)
					throw new ArgumentException("fontTable must contain only System.Drawing.Font objects.", "fontTable");

                string strName = helper.BuildFontEntry(curFont);
                int indexFound = -1;

                if (!helper.fontKeys.Contains(strName))
                {
                    helper.fontKeys.Add(strName);
                    indexFound = helper.Fonts.Add(curFont.Clone());
                    helper.fontNumbers[indexFound] = helper.fontKeys.IndexOf(strName);

                    // Register font info in <FontTable>
                    helper.AddCellFont(helper.fontKeys.Count-1, curFont, true);
                }
                else
                {
                    indexFound = helper.Fonts.Add(curFont.Clone());
                    helper.fontNumbers[indexFound] = helper.fontKeys.IndexOf(strName);
                }
			}

			// The exporter receives the base index of this cell's fonts in helper.Fonts; WriteCell
			// sets it back to 0 after the export.
			exporter.indentOffset = fontBaseIndex;
		}
		
		/// <summary>
		/// Trims helper.Fonts back to fontBaseIndex entries, e.g. base 4 with 6 entries removes the
		/// range starting at 4 with count 2; needs fontBaseIndex already set.
		/// </summary>
		private void RemoveCellFonts()
		{
			int from = fontBaseIndex;
			int to = helper.Fonts.Count;

			helper.Fonts.RemoveRange(from, to-from);
		}

		/// <param name="cell"></param>
		/// <returns></returns>
		private string ParagraphAlignment(ITableCell cell)
		{
			// Maps horizontal alignment to \ql, \qc or \qr; any other value falls back to \ql.
			string settingString = "\\q";

			switch(cell.Attributes.Align)
			{
				case CellAlignmentTypes.Near:		// -> 0
				{
					settingString += "l";
					break;
				}

				case CellAlignmentTypes.Center:		// -> 1
				{
					settingString += "c";
					break;
				}

				case CellAlignmentTypes.Far:		// -> 2
				{
					settingString += "r";
					break;
				}

				default:
				{
					settingString += "l";
					break;
				}
			}

			return settingString;
		}

		/// <param name="row"></param>
		/// <param name="rowIndex"></param>
		/// <returns></returns>
		private string RowDefinition(Row row, int rowIndex)
		{
			StringBuilder settingString = new StringBuilder();
			rowHeight = RowHeightInTwips(rowIndex);

			// Write row header.
			settingString.Append(RowHeader());

			// Write cell information.
			ITableCell cell = null;
			int cellCount = row.Cells.Count;

			for(int i = 0; i < cellCount; i++)
			{
				cell = row.Cells[i];
				// Invisible cells stand for the lower parts of a vertical merge: their definition
				// is built from the cell in the nearest MergeStart row above, same column, and
				// marked \clvmrg.
				bool isFakeCell = (! cell.IsVisible);

				if(isFakeCell)
				{
					int temp = FindMergeStartRow(rowIndex,i);

					// If none is found, or that cell is null, the remaining cell definitions of
					// this row are dropped.
					if(temp == -1)
						break;

					ITableCell realCell = sourceTable.Rows[temp].Cells[i];

					if(realCell == null)
						break;

					settingString.Append(CellDefinition(realCell, rowIndex, i,isFakeCell));
					realCell = null;
				}
				else
				{
					settingString.Append(CellDefinition(cell, rowIndex, i,isFakeCell));
				}
			}

			// Reset so the next row's \cellx positions start from 0 again.
			cellRight = 0;
			return settingString.ToString();
		}

		private string RowHeader()
		{
			StringBuilder settingString = new StringBuilder();
			// Row.
			settingString.Append("\\trowd");

			int topPadding, leftPadding, rightPadding, bottomPadding;
			// paddings for the row may be different from cell paddings
			// use the default paddings if they are zero
			topPadding = (int) (sourceTable.Attributes.CellPadding.Top.Value * TwipsPerInch);
			if (topPadding == 0 )topPadding = defaultLeftPadding;
			leftPadding = (int) (sourceTable.Attributes.CellPadding.Left.Value * TwipsPerInch);
			if (leftPadding == 0 )leftPadding = defaultLeftPadding;
			rightPadding = (int)(sourceTable.Attributes.CellPadding.Right.Value * TwipsPerInch);
			if (rightPadding == 0 )rightPadding = defaultRightPadding;
			bottomPadding = (int)(sourceTable.Attributes.CellPadding.Bottom.Value * TwipsPerInch);

			// half of cell spacing
			halfGap = (leftPadding + rightPadding)/2;
			settingString.Append("\\trgaph" + halfGap);

			// left paddings, right paddings is calculated between a table origin and
			// the cell, set them to -1 times
			rowLeft = leftPadding * -1;
			// keep the row on one page
			settingString.Append("\\trkeep");

			// Table borders use the \trbrdr prefix, cell borders \clbrdr.
			settingString.Append(BorderDefinition((RtfBorderSide.Top), sourceTable.Attributes.Border, false));
			settingString.Append(BorderDefinition((RtfBorderSide.Left), sourceTable.Attributes.Border, false));
			settingString.Append(BorderDefinition((RtfBorderSide.Bottom), sourceTable.Attributes.Border, false));
			settingString.Append(BorderDefinition((RtfBorderSide.Right), sourceTable.Attributes.Border, false));

			// set paddings for rows
			settingString.Append(@"\trpaddl" + leftPadding);
			settingString.Append(@"\trpaddt" + topPadding);
            if (bottomPadding != 0)
            {
                settingString.Append(@"\trpaddb" + bottomPadding);
            }
			settingString.Append(@"\trpaddr" + rightPadding);
			// A unit value of 3 marks the matching padding as twips; bottom padding and its unit
			// are written only when non-zero.
			settingString.Append(@"\trpaddfl"+ 3);
			settingString.Append(@"\trpaddft"+ 3);
            if (bottomPadding != 0)
            {
                settingString.Append(@"\trpaddfb" + 3);
            }
			settingString.Append(@"\trpaddfr"+ 3);
			// Spacing is written only when CellSpacing.Value is non-zero; each side is converted
			// from inches to twips with unit flag 3.
			if (sourceTable.Attributes.CellSpacing.Value != 0)
			{
				// set cell distances for this row. Does not depend on cell borders.
				// Write left, right, up and bottom distance between cell walls when
				// the cell is measuring.
				settingString.Append(@"\trspdt" + (int) (sourceTable.Attributes.CellSpacing.Top.Value * TwipsPerInch));
				settingString.Append(@"\trspdl" + (int) (sourceTable.Attributes.CellSpacing.Left.Value * TwipsPerInch));
				settingString.Append(@"\trspdb" + (int) (sourceTable.Attributes.CellSpacing.Bottom.Value * TwipsPerInch));
				settingString.Append(@"\trspdr" + (int) (sourceTable.Attributes.CellSpacing.Right.Value * TwipsPerInch));
				settingString.Append(@"\trspdft" + 3);
				settingString.Append(@"\trspdfl"+ 3);
				settingString.Append(@"\trspdfb"+ 3);
				settingString.Append(@"\trspdfr"+ 3);
			}

			// Positions the row vertically relative to the paragraph and horizontally relative to
			// the margin; e.g. Bounds.Y of 2 with PageMargins.Top of 1440 gives \tposy1440, as the
			// margins are subtracted as twips.
			settingString.Append(@"\tpvpara\tphmrg");

			// calculate the absolute vertical position in TWIPS
			int posY = (int)((sourceTable.Bounds.Y * TwipsPerInch) - helper.PageMargins.Top);
			// calculate the horizontal position in TWIPS
			int posX = (int)(sourceTable.Bounds.X * TwipsPerInch - helper.PageMargins.Left);
			settingString.Append(@"\tposy" + posY);
			settingString.Append(@"\tposx" + posX);
			return settingString.ToString();
		}

		/// <returns></returns>
		private string RowEnd()
		{
			StringBuilder settingString = new StringBuilder();
			settingString.Append("\\row");
			return settingString.ToString();
		}

		/// <summary>
		/// Builds the RTF definition of a cell.
		/// </summary>
		/// <param name="cell">The <see cref="ITableCell"/> to process.</param>
		/// <param name="rowIndex"></param>
		/// <param name="cellIndex">The cell index in <see cref="Row.Cells"/>.</param>
		/// <param name="isFakeCell"></param>
		/// <returns>Cell information.</returns>
		internal string CellDefinition(ITableCell cell, int rowIndex, int cellIndex, bool isFakeCell)
		{
			StringBuilder settingString = new StringBuilder();

			// \clvmgf starts a merge only on the visible start cell; continuation cells arrive as
			// the start row's cell, so their alignment, borders, padding and width come from that
			// cell.
			if(mergeInfo[rowIndex,cellIndex] == MergeStart && !isFakeCell)
			{
				settingString.Append("\\clvmgf");
			}

			if(isFakeCell)
			{
				settingString.Append("\\clvmrg");
			}

			//row header for vertical properties of cell
			settingString.Append("\\clvertal");
			// The vertical alignment is read from the cell's own attributes.
			switch(cell.Attributes.VAlign)
			{
				case CellAlignmentTypes.Near:      //0
					settingString.Append("t");
					break;
				case CellAlignmentTypes.Center:   //1
					settingString.Append("c");
					break;
				case CellAlignmentTypes.Far:   //2
					settingString.Append("b");
					break;
				default:
					settingString.Append("t");
					break;
			}
				
			// \cltxlrtb sets text flow left to right, top to bottom.
			settingString.Append("\\cltxlrtb");
			
			// Set border and background.
			settingString.Append(BorderDefinition(RtfBorderSide.Top, cell.Attributes.Border, true));
			settingString.Append(BorderDefinition(RtfBorderSide.Left, cell.Attributes.Border, true));
			settingString.Append(BorderDefinition(RtfBorderSide.Bottom, cell.Attributes.Border, true));
			settingString.Append(BorderDefinition(RtfBorderSide.Right, cell.Attributes.Border, true));

			// Same zero fallbacks as the row header; \clpadt and \clpadb appear only when
			// non-zero.
			int topPadding, leftPadding, rightPadding, bottomPadding;
			// paddings for the cell
			// use the default paddings if they are zero
			topPadding = (int) (cell.Attributes.Padding.Top.Value * TwipsPerInch);
			if (topPadding == 0 )topPadding = defaultLeftPadding;
			leftPadding = (int) (cell.Attributes.Padding.Left.Value * TwipsPerInch);
			if (leftPadding == 0 )leftPadding = defaultLeftPadding;
			rightPadding = (int)(cell.Attributes.Padding.Right.Value * TwipsPerInch);
			if (rightPadding == 0 )rightPadding = defaultRightPadding;
			bottomPadding = (int)(cell.Attributes.Padding.Bottom.Value * TwipsPerInch);

			// set paddings for individual cells
			settingString.Append(@"\clpadl" + leftPadding);
            if (topPadding != 0)
                settingString.Append(@"\clpadt" + topPadding);
            if (bottomPadding != 0)
                settingString.Append(@"\clpadb" + (int)(cell.Attributes.Padding.Bottom.Value * TwipsPerInch));
			settingString.Append(@"\clpadr" + rightPadding);
            settingString.Append(@"\clpadfl" + 3);
            if (topPadding != 0)
                settingString.Append(@"\clpadft" + 3);
            if (bottomPadding != 0)
                settingString.Append(@"\clpadfb" + 3);
            settingString.Append(@"\clpadfr" + 3);
			// \clftsWidth3 states \clwWidth in twips. Each width also advances cellRight, so
			// \cellx is the cumulative right edge: widths 1 and 0.5 give \cellx1440 then
			// \cellx2160. A call from outside RowDefinition would shift later \cellx values until
			// the next reset.
			settingString.Append(@"\clftsWidth" + 3);
			settingString.Append(@"\clwWidth" + (int) (cell.ContentBounds.Width * TwipsPerInch) );	// set cell.ContentBounds.Width to TWIPS
			cellRight += (int) (cell.ContentBounds.Width * TwipsPerInch);
			settingString.Append(@"\cellx" + cellRight);
			return settingString.ToString();
		}

		/// <returns></returns>
		private string CellEnd()
		{
			StringBuilder settingString = new StringBuilder();
			// Close cell.
			settingString.Append("\\cell ");
			return settingString.ToString();
		}

		/// <summary>
		/// get a real row index for fake row
		/// </summary>
		/// <param name="rowIndex"></param>
		/// <param name="colIndex"></param>
		/// <returns></returns>
		private int FindMergeStartRow(int rowIndex, int colIndex)
		{
			for(int i=rowIndex-1; i>= 0; i--)
			{
				if(mergeInfo[i,colIndex] == MergeStart)
					return i;
			}

			return MergeContinued;
		}

		#region helper classes and functions

		// T: top B: bottom L: left R: right
		private enum RtfBorderSide { Top = 0, Left, Bottom, Right };

		/// <summary>
		/// construct the borders
		/// </summary>
		/// <returns></returns>
		private string BorderDefinition(RtfBorderSide tlbr, Border border, bool isCell)
		{
			StringBuilder settingString = new StringBuilder();
			if (isCell)
				settingString.Append("\\clbrdr");
			else
				settingString.Append("\\trbrdr");

			int borderWidth = 0;
			BorderLineStyle borderStyle = BorderLineStyle.None;
			Color borderColor = Color.Black;

			Reports.Border.BorderMargins margins = border.MarginsInPoints(96f, 96f);

			switch (tlbr)
			{
				case RtfBorderSide.Top:
					settingString.Append("t");
					borderStyle = border.TopStyle;
					borderColor = border.TopColor;
					borderWidth = AdjustBorderWidth((int)(margins.Top * TwipsPerPoint / 2));
					break;

				case RtfBorderSide.Left:
					settingString.Append("l");
					borderStyle = border.LeftStyle;
					borderColor = border.LeftColor;
					borderWidth = AdjustBorderWidth((int)(margins.Left * TwipsPerPoint / 2));
					break;

				case RtfBorderSide.Bottom:
					settingString.Append("b");
					borderStyle = border.BottomStyle;
					borderColor = border.BottomColor;
					borderWidth = AdjustBorderWidth((int)(margins.Bottom * TwipsPerPoint / 2));
					break;

				case RtfBorderSide.Right:
					settingString.Append("r");
					borderStyle = border.RightStyle;
					borderColor = border.RightColor;
					borderWidth = AdjustBorderWidth((int)(margins.Right * TwipsPerPoint / 2));
					break;
			}

			// A None style writes only \brdrtbl, with no width or color.
			if(borderStyle == BorderLineStyle.None)
			{
				settingString.Append(BorderStyleKeyword(borderStyle));
				return settingString.ToString();
			}

			settingString.Append(BorderStyleKeyword(borderStyle));
			settingString.Append(@"\brdrw" + borderWidth);
			// Index 0 of the helper's colors is written as \brdrcf1, as RTF keeps color 0 for the
			// automatic color.
			int colorIndex = helper.GetColorIndex(borderColor) + 1; // colorIndex must be 1 based
			settingString.Append(@"\brdrcf" + colorIndex);
			settingString.Append(" ");

			return settingString.ToString();
		}

		/// <summary>
		/// Calculate border style according to RTF spec
		/// </summary>
		/// <param name="borderLineStyle"></param>
		/// <returns></returns>
		private string BorderStyleKeyword(BorderLineStyle borderLineStyle)
		{
			// DashDotDot and unlisted styles fall back to \brdrs.
			switch (borderLineStyle)
			{
				case BorderLineStyle.None:
					return @"\brdrtbl";
				case BorderLineStyle.Solid:
					return @"\brdrs";
				case BorderLineStyle.Dash:
					return @"\brdrdashd";
				case BorderLineStyle.DashDot:
					return @"\brdrdash";
				case BorderLineStyle.DashDotDot:
					return @"\brdrs";
				case BorderLineStyle.Dot:
					return @"\brdrdot";
				case BorderLineStyle.Double:
					return @"\brdrdb";
				default:
					return @"\brdrs";
			}
		}

		/// <param name="rowIndex"></param>
		/// <returns></returns>
		private int RowHeightInTwips(int rowIndex)
		{
			// Sample the row height.
			int Height = (int) ((sourceTable.Rows[rowIndex]).Height * TwipsPerInch);
			return Height;
		}

		/// <param name="val"></param>
		/// <returns></returns>
		private int AdjustBorderWidth(int val)
		{
			// adjust the border width according to the largest border attribute supported by Word.
			switch(val)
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

		#endregion helper classes and functions
	}
}

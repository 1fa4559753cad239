/*
 * Converts a page's stream of canvas items into a flat PageItemCollection of layout elements for
 * spreadsheet export. Shape walks the items in order. State items update a shared StyleContext
 * (colours, font, alignment, clip stack), and drawing items are clipped to the current clip
 * rectangle and become SpacerElement, BorderElement, LineElement, TextCell or ImageItem entries.
 * Borders and text look back at the last added element, so a fill just before them is folded into
 * the new cell. Tables run a fresh converter on each cell's page and place its results in the
 * cell's bounds. Because _context, _borderMem and _outSideTableItem carry from one item to the
 * next, item order decides the result.
 */
using System;
using System.Text;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Xls;
using System.Drawing;
using Image = System.Drawing.Image;
using Table = DataDynamics.ActiveReports.Document.Table;
using System.Drawing.Drawing2D;
using CanvasIteration;
using App.Drawing;

namespace Layout
{
	/// <summary>
	/// Render Page Drawing into ExcelCells
	/// </summary>
	internal sealed class PageSheetConverter
	{
		#region Fields (10) 

		/// <summary>
		/// Border found by the enumerator for the current canvas item, cleared before each item;
		/// text, images and tables attach it, and a non-null value arms _outSideTableItem.
		/// </summary>
		private Border _borderMem;
		/// <summary>
		/// Created in Shape, so ProcessDrawString and RenderEvaluationMessage need Shape to have
		/// run first or they throw or fail.
		/// </summary>
		private StyleContext _context;
		private Page _page;
		/// <summary>
		/// Collection being filled by Shape; the look-back logic reads its LastAdded element.
		/// </summary>
		private PageItemCollection _pageItems;
		/// <summary>
		/// Created at the start of Shape and disposed at its end.
		/// </summary>
		private StringFormat _sf;
		private Graphics _referenceGraphics;
		/// <summary>
		/// When set, the next Border canvas item is skipped once and the flag is cleared, so a
		/// border already given to a table, text or image element is not added again as a separate
		/// BorderElement.
		/// </summary>
		private bool _outSideTableItem = false;
		private ExportOptions _exportSettings;
		/// <summary>
		/// Set only while ProcessTable runs; ProcessCell reads its location to turn cell bounds
		/// into page positions.
		/// </summary>
		private Table _table;
		/// <summary>
		/// Margin for growing or shrinking rectangles: inflating a 2 by 1 rectangle by it on every
		/// side gives 2 + 2/72 by 1 + 2/72.
		/// </summary>
		private static readonly float F_noWidthNum = 1.0f/72.0f;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Construct Page Drawing
		/// </summary>
		/// <param name="page"></param>
		private PageSheetConverter(Page page, System.Drawing.Graphics referenceGraphics, ExportOptions exportSettings)
		{
			_page = page;
			_referenceGraphics = referenceGraphics;
			_exportSettings = exportSettings;
		}

		#endregion Constructors 

		#region Internal Methods (2) 

		internal static PageItemCollection ConvertPage(Page page, System.Drawing.Graphics referenceGraphics, ExportOptions exportSettings)
		{
			// A null page yields an empty collection rather than an error.
			if (page == null)
				return new PageItemCollection();

			PageSheetConverter shaper = new PageSheetConverter(page, referenceGraphics, exportSettings);
			PageItemCollection result = shaper.Shape();

			// For an evaluation page, the message is appended to the same collection after the
			// page's own items.
			if (page.IsEval)
			{
				page.Font = new System.Drawing.Font("Arial", 8);
				shaper.RenderEvaluationMessage(page, referenceGraphics, exportSettings, result);
			}
			return result;
		}

		internal void RenderEvaluationMessage(Page page, Graphics referenceGraphics, ExportOptions exportSettings, PageItemCollection pageItems)
		{
			_context.Reset();
			_context.ForeColor = Color.Red;
			// The message uses the last entry of page.Fonts as its font, in red, on a freshly
			// reset state.
			_context.SetFontIndex((short)(page.Fonts.Count - 1));

			// Messages are joined with CRLF, e.g. "A" and "B" give "A\r\nB"; an empty list leaves
			// an empty string.
			string evalMsg = "";
			foreach (string message in page.EvaluationMessage)
			{
				if (evalMsg == "")
					evalMsg = message;
				else
					evalMsg += "\r\n" + message;
			}
			// clipText is false, so the line-splitting branch is skipped and a single TextCell is
			// built.
			ProcessDrawString(page.EvaluationBounds, evalMsg, "", false, pageItems);
		}

		#endregion Internal Methods 

		#region Private Methods (10) 

		private PageItemCollection Shape()
		{
			_pageItems = new PageItemCollection();
			CanvasItem canvasItem;
			// Items are processed strictly in stream order, because state changes only affect the
			// drawing items that follow them.
			CanvasItemEnumerator ce = new CanvasItemEnumerator(_page.CanvasItems);
			_sf = ClipGeometry.CreateGenericStringFormat();
			_context = new StyleContext(_page);
			while (ce.MoveNext())
			{
				canvasItem = ce.Current;

				_borderMem = null;
				// The border is looked up through the enumerator's current position, not the item
				// itself, and kept for the handlers below.
				XlsFormatHelpers.TryGetBorder(ce, out _borderMem);

				switch (canvasItem.Type)
				{
					case CanvasType.BackColor:
					case CanvasType.ForeColor:
					case CanvasType.SelectFont:
					case CanvasType.AlignLeft:
					case CanvasType.AlignRight:
					case CanvasType.AlignCenter:
					case CanvasType.AlignBottom:
					case CanvasType.AlignMiddle:
					case CanvasType.AlignTop:
					case CanvasType.AlignJustify:
					case CanvasType.PenWidth:
					case CanvasType.PenStyle:
					case CanvasType.TextAngle:
					case CanvasType.BackStyleTransparent:
					case CanvasType.BackStyleOpaque:
					case CanvasType.PushClipRect:
					case CanvasType.PopClipRect:
					case CanvasType.IntersectClip:
					case CanvasType.ResetContext:
					case CanvasType.LeftToRight:
					case CanvasType.RightToLeft:
						ProcessPageContext(canvasItem);
						break;

					case CanvasType.SectionInfo:
					case CanvasType.SectionInfoEnd:
					case CanvasType.ControlInfo:
					case CanvasType.ControlInfoEnd:
						ProcessActiveReports(canvasItem);
						break;

					// A Border that follows a bordered table, text or image is dropped once,
					// because that element already carries it.
					case CanvasType.Border:
						if (_outSideTableItem)
						{
							_outSideTableItem = false;
							break;
						}
						ProcessBorders((BorderItem)canvasItem);
						break;

					case CanvasType.LineItem:
						ProcessLines((LineItem)canvasItem);
						break;

					case CanvasType.DrawText:
					case CanvasType.DrawText2:
					case CanvasType.DrawTextLink:
						ProcessDrawString(canvasItem);
						break;

					case CanvasType.EnhMeta:
					case CanvasType.EnhMetaLink:
					case CanvasType.JPEG:
					case CanvasType.JPEGLink:
					case CanvasType.PING:
					case CanvasType.PINGLink:
						ProcessImageItem(canvasItem);
						break;

					// The fill is clipped, and dropped if nothing is left; the SpacerElement keeps
					// both the clipped and the original bounds, and the original is used later to
					// merge it with text or a border.
					case CanvasType.FillRect:
						FillRect rect = canvasItem as FillRect;
						RectangleF adjBounds = rect.Bounds;
						if (_context.ClipRectSet && !ClipGeometry.ClipRectangle(ref adjBounds, _context.ClipRect))
						{
							//Don't add anything; we are outside the clip region.
							break;
						}

						SpacerElement ri = new SpacerElement(adjBounds, _context, rect.Bounds);

						// The BackgroundColor flag in the export settings can suppress all fills.
						if (!TweakDiagnostics.IsSuppressed(XlsFlagOptions.BackgroundColor, _exportSettings.flags))
							_pageItems.AddItem(ri);
						break;

					case CanvasType.Rect:
						Rect r = canvasItem as Rect;
						RectangleF adjustedBounds = r.Bounds;
						// Unlike FillRect, a Rect is also dropped when the back colour is
						// transparent or the context says not to fill.
						if ((_context.ClipRectSet && !ClipGeometry.ClipRectangle(ref adjustedBounds, _context.ClipRect)) || //Completely clipped.
							(_context.BackColor == Color.Transparent) || _context.NoFilling) //Area was transparent, or is not filling.
						{
							//Don't add anything; we are outside the clip region.
							break;
						}

						Rect rect2 = canvasItem as Rect;
						SpacerElement ri2 = new SpacerElement(adjustedBounds, _context, rect2.Bounds);
						if (!TweakDiagnostics.IsSuppressed(XlsFlagOptions.BackgroundColor, _exportSettings.flags))
							_pageItems.AddItem(ri2);
						break;
					case CanvasType.Table:
						// A border seen at a table arms the skip of the next Border item.
						if (_borderMem != null)
						{
							_outSideTableItem = true;
						}
						ProcessTable((Table)canvasItem);
						break;

					// Unknown item types are only logged; the loop goes on.
					default:
						App.Diagnostics.TraceLog.TraceMessage("Unexpected CanvasItem:" + canvasItem.ToString());
						break;
				}
			}
			if (_sf != null)
				_sf.Dispose();

			return _pageItems;
		}

		private void ProcessPageContext(CanvasItem canvasItem)
		{
			switch (canvasItem.Type)
			{
				case CanvasType.ResetContext:
					_context.Reset();
					break;

				case CanvasType.IntersectClip:
					IntersectClip cClip = canvasItem as IntersectClip;
					_context.IntersectClip(cClip.Rectangle);
					break;

				case CanvasType.PushClipRect:
					// Push and pop save and restore the whole style state, clip rectangle
					// included, so nested clips unwind in stack order.
					_context.SaveState();
					break;

				case CanvasType.PopClipRect:
					_context.RestoreState();
					break;

				case CanvasType.SelectFont:
					SelectFont SF = canvasItem as SelectFont;
					_context.SetFontIndex((short)SF.FontIndex);
					break;

				case CanvasType.AlignLeft:
					_context.TextAlignment = TextAlignment.Left;
					break;

				case CanvasType.AlignRight:
					_context.TextAlignment = TextAlignment.Right;
					break;

				case CanvasType.AlignCenter:
					_context.TextAlignment = TextAlignment.Center;
					break;

				case CanvasType.AlignJustify:
					_context.TextAlignment = TextAlignment.Justify;
					break;

				case CanvasType.AlignBottom:
					_context.VerticalTextAlignment = VerticalTextAlignment.Bottom;
					break;

				case CanvasType.AlignTop:
					_context.VerticalTextAlignment = VerticalTextAlignment.Top;
					break;

				case CanvasType.AlignMiddle:
					_context.VerticalTextAlignment = VerticalTextAlignment.Middle;
					break;

				case CanvasType.PenWidth:
					PenWidth pw = canvasItem as PenWidth;
					_context.PenWidth = pw.PenThickness;
					break;

				case CanvasType.PenStyle:
					PenStyle ps = canvasItem as PenStyle;
					_context.PenStyle = ps.Style;
					break;

				case CanvasType.ForeColor:
					ForeColor fc = canvasItem as ForeColor;
					_context.ForeColor = fc.Color;
					break;

				case CanvasType.BackColor:
					BackColor bc = canvasItem as BackColor;
					_context.BackColor = bc.Color;
					break;

				case CanvasType.TextAngle:
					TextAngle ta = canvasItem as TextAngle;
					_context.TextAngle = ta.Angle;
					break;

				case CanvasType.BackStyleTransparent:
					_context.NoFilling = true;
					break;

				case CanvasType.BackStyleOpaque:
					_context.NoFilling = false;
					break;

				case CanvasType.RightToLeft:
					RTL rtl = canvasItem as RTL;
					// The direction changes only when the item really is an RTL object; other
					// objects leave it as it was.
					if (rtl != null)
						_context.IsRightToLeft = true;
					break;

				case CanvasType.LeftToRight:
					RTL endRtl = canvasItem as RTL;
					if (endRtl != null)
						_context.IsRightToLeft = false;
					break;

				default:
					break;
			}
		}

		private void ProcessBorders(BorderItem border)
		{
			Border internalBorder = border.InternalBorder;
			// Borders without any line, or with zero width or height, add nothing.
			if (XlsFormatHelpers.HasNoBorderLines(internalBorder))
				return;
			RectangleF bounds = border.Bounds;
			if (border.Bounds.Width == 0 || border.Bounds.Height == 0)
				return;
			if (_context.ClipRectSet)
			{
				// The BorderElement below receives border.Bounds read after this call and bounds
				// captured before it.
				ClipGeometry.ClipBorderItem(border, _context.ClipRect);
			}
			Color backColor = Color.Empty;
			// A fill added just before the border is replaced by a single-space TextCell over the
			// fill's original bounds, shrunk by 1/72 on each side. For example, a 1 by 0.5 fill at
			// (0,0) becomes (1/72, 1/72) with size 1 - 2/72 by 0.5 - 2/72, carrying the fill
			// colour and the border.
			if (_pageItems.LastAdded is SpacerElement)
			{
				SpacerElement ri = (SpacerElement)_pageItems.LastAdded;
				backColor = ri.StyleContext.BackColor;
				_pageItems.RemoveItem(ri);
				RectangleF riAdjustedRect = ri.OriginalBounds;
				riAdjustedRect.Inflate(-F_noWidthNum, -F_noWidthNum);
				TextCell dStr = new TextCell(riAdjustedRect, _context, " ", null, _referenceGraphics, true, _sf);
				if (Color.Empty != backColor)
					dStr.FillColor = backColor;
				dStr.Border = internalBorder;
				_pageItems.AddItem(dStr);
			}
			else
			{
				BorderElement ni = new BorderElement(border.Bounds, _context, bounds, internalBorder);
				_pageItems.AddItem(ni);
			}
		}

		/// <summary>
		/// A line is clipped to the clip state and handed on as a LineElement.
		/// </summary>
		private void ProcessLines(LineItem lineCanvasItem)
		{
			// The context can turn lines off entirely.
			if (_context.NoLines)
				return;
			LineItem tLineCanvasItem = lineCanvasItem;
			if (_context.ClipRectSet)
			{
				LineItem clippedLine;
				// A true result drops the line; otherwise the clipped copy is used in place of the
				// original.
				if (ClipGeometry.ClipLineItem(_context.ClipRect, out clippedLine, tLineCanvasItem))
					return;

				tLineCanvasItem = clippedLine;
			}
			_pageItems.AddItem(new LineElement(tLineCanvasItem, _context));
		}

		/// <summary>
		/// Pulls text, bounds and link from the three text item kinds and hands them on with
		/// clipping enabled; other kinds add nothing.
		/// </summary>
		private void ProcessDrawString(CanvasItem canvasItem)
		{
			string itemText = string.Empty;
			string hyperLink = string.Empty;
			RectangleF actualBounds = RectangleF.Empty;

			if (canvasItem is DrawText)
			{
				DrawText drawText = (DrawText)canvasItem;
				itemText = drawText.Text;
				actualBounds = drawText.Bounds;
			}
			else if (canvasItem is DrawText2)
			{
				DrawText2 drawText = (DrawText2)canvasItem;
				itemText = drawText.Text;
				actualBounds = drawText.Bounds;
			}
			else if (canvasItem is DrawTextLink)
			{
				DrawTextLink drawTextLink = (DrawTextLink)canvasItem;
				itemText = drawTextLink.Text;
				actualBounds = drawTextLink.Bounds;
				hyperLink = drawTextLink.Link;
			}
			else
			{
				return;
			}

			ProcessDrawString(actualBounds, itemText, hyperLink, true, _pageItems);
		}

		/// <summary>
		/// pageItems receives the new cells, while the look-back reads _pageItems; both callers
		/// pass the collection being built, so they are the same.
		/// </summary>
		private void ProcessDrawString(RectangleF actualBounds, string itemText, string hyperLink, bool clipText, PageItemCollection pageItems)
		{
			if (_context == null || _page == null)
			{
				throw new InvalidOperationException(_context == null ? "OutputContext is not initialized." : "Page is not initialized.");
			}

			if (_pageItems == null)
			{
				throw new InvalidOperationException("pageItem collection cannot be null.");
			}

			Color backColor = Color.Empty;

			SpacerElement ri = null;
			// A fill added just before the text is absorbed when its original bounds fit inside
			// the text bounds grown by 1/72 on each side. For example, text at (1, 1, 2, 0.5)
			// grows to (1 - 1/72, 1 - 1/72, 2 + 2/72, 0.5 + 2/72), so a fill with exactly the
			// text's bounds is taken and its colour moves to the text.
			if (_pageItems.LastAdded is SpacerElement)
			{
				ri = (SpacerElement)_pageItems.LastAdded;
				RectangleF tempBounds = actualBounds;
				tempBounds.Inflate(F_noWidthNum, F_noWidthNum);
				if (tempBounds.Contains(ri.OriginalBounds))
				{
					backColor = ri.StyleContext.BackColor;
					pageItems.RemoveItem(ri);
				}
			}

			// Multi-line text is split into one cell per line only when clipping is asked for,
			// cell merging is off and the text contains a newline; otherwise it stays one cell.
			if (clipText && !_exportSettings.useCellMerging && (itemText.IndexOf('\n') > -1))
			{
				float heightOfOneLine = float.MinValue;
				RectangleF tempActualBounds = actualBounds;
				string[] processedLines = ClipGeometry.SplitTextIntoLines(itemText, _referenceGraphics, _sf, ref tempActualBounds, _context.ToDrawState(), out heightOfOneLine);
				// A null split result adds no text at all.
				if (processedLines == null)
				{
					return;
				}

				int count = processedLines.Length;
				if (_borderMem != null)
					_outSideTableItem = true;

				// Rows step by line height + 0.001 but keep the plain line height. With a height
				// of 0.2, rows start at Y, Y + 0.201 and Y + 0.402, each 0.2 tall, so neighbours
				// never touch.
				heightOfOneLine += 1e-3f; //pad with small bits to force no overlap.

				for (int i = 0; i < count; i++)
				{
					RectangleF bounds = new RectangleF(tempActualBounds.X, tempActualBounds.Y + i * heightOfOneLine, tempActualBounds.Width, heightOfOneLine - 1e-3f);

					TextCell dStr = new TextCell(bounds, _context, processedLines[i], hyperLink, _referenceGraphics, false, _sf);
					dStr.StyleContext.VerticalTextAlignment = VerticalTextAlignment.Middle;

					if (Color.Empty != backColor)
					{
						dStr.FillColor = backColor;
					}

					// The remembered border is spread over the rows: the top edge goes to the
					// first row, the bottom edge to the last, and left and right to every row; a
					// single row gets all four.
					if (_borderMem != null)
					{
						Border tempBorder = new Border();
						if (i == 0)
						{
							tempBorder.TopColor = _borderMem.TopColor;
							tempBorder.TopStyle = _borderMem.TopStyle;
						}

						tempBorder.LeftColor = _borderMem.LeftColor;
						tempBorder.LeftStyle = _borderMem.LeftStyle;
						tempBorder.RightColor = _borderMem.RightColor;
						tempBorder.RightStyle = _borderMem.RightStyle;

						if (i == (count - 1))
						{
							tempBorder.BottomColor = _borderMem.BottomColor;
							tempBorder.BottomStyle = _borderMem.BottomStyle;
						}

						dStr.Border = tempBorder;
					}

					pageItems.AddItem(dStr);
				}

				return;
			}

			TextCell shaperDrawString = new TextCell(actualBounds, _context, itemText, hyperLink, _referenceGraphics, true, _sf);

			if (Color.Empty != backColor)
			{
				shaperDrawString.FillColor = backColor;
			}

			if (_borderMem != null)
			{
				_outSideTableItem = true;
				shaperDrawString.Border = _borderMem;
			}

			// Whitespace-only text is not added; the fill taken from the collection earlier is put
			// back instead.
			if (shaperDrawString.Content.Trim().Length != 0)
				pageItems.AddItem(shaperDrawString);
			else if (ri != null)
			{
				pageItems.AddItem(ri);
			}
		}

		private void ProcessImageItem(CanvasItem canvasItem)
		{
			Image imageItem;
			string link;
			RectangleF imageBounds;

			// Maps the six image item kinds to picture, bounds and link; only the JPEG and PNG
			// link kinds carry a link.
			switch (canvasItem.Type)
			{
				case CanvasType.EnhMeta:
					EnhMeta eMeta = (EnhMeta)canvasItem;
					imageItem = eMeta.Image;
					imageBounds = eMeta.Bounds;
					link = string.Empty;
					break;

				case CanvasType.EnhMetaLink:
					EnhMetaLink eMetaLink = (EnhMetaLink)canvasItem;
					imageItem = eMetaLink.Image;
					imageBounds = eMetaLink.Bounds;
					link = string.Empty;
					break;

				case CanvasType.JPEG:
					JPEGImage jpeg = (JPEGImage)canvasItem;
					imageItem = jpeg.Image;
					imageBounds = jpeg.Bounds;
					link = string.Empty;
					break;

				case CanvasType.JPEGLink:
					JPEGLink jpgLink = (JPEGLink)canvasItem;
					imageItem = jpgLink.Image;
					imageBounds = jpgLink.Bounds;
					link = jpgLink.Link;
					break;

				case CanvasType.PING:
					PngImage png = (PngImage)canvasItem;
					imageItem = png.Image;
					imageBounds = png.Bounds;
					link = string.Empty;
					break;

				case CanvasType.PINGLink:
					PngLink pngLink = (PngLink)canvasItem;
					imageItem = pngLink.Image;
					imageBounds = pngLink.Bounds;
					link = pngLink.Link;
					break;

				default:
					App.Diagnostics.TraceLog.TraceMessage("Unexpected CanvasItem type specified in ProcessImageItem.");
					return;
			}
			ProcessImage(imageItem, imageBounds, link);
		}
		/// <summary>
		/// process object Image indeed,
		/// </summary>
		/// <param name="image">image object</param>
		/// <param name="bounds">calling bounds </param>
		/// <param name="hyperlink">used for hyperlink</param>
		private void ProcessImage(Image image, RectangleF bounds, string hyperlink)
		{
			LayoutElement shaperObject = null;
			// if clipping, try to clip the image and add the image.
			if (_context.ClipRectSet)
			{
				// With a clip set, ClipImage may replace both the picture and its bounds; a false
				// result drops the image.
				if (ClipGeometry.ClipImage(ref image, ref bounds, _context.ClipRect))
				{
					shaperObject = new ImageItem(bounds, _context, image, hyperlink);
				}
			}
			else
			{
				// otherwise, add the image.
				shaperObject = new ImageItem(bounds, _context, image, hyperlink);
			}

			if (shaperObject != null)
			{
				// The remembered border is attached to the image and arms the skip of the next
				// Border item.
				if (_borderMem != null)
				{
					_outSideTableItem = true;
					shaperObject.Border = _borderMem;
				}
				_pageItems.AddItem(shaperObject);
			}
		}

		/// <summary>
		/// Process Table: every cell of every row is processed as a single item.
		/// </summary>
		/// <param name="table"></param>
		internal void ProcessTable(Table table)
		{
			// _table is available only during this loop, for ProcessCell to offset cell bounds.
			_table = table;
			foreach (Row row in table.Rows)
			{
				foreach (PageCell cell in row.Cells)
				{
					ProcessCell(cell);
				}
			}
			_table = null;
		}
		/// <summary>
		/// according CellAttribute, process "PageCell cell", deal with border & alignment,
		/// copy to every instance Items to "PageItemCollection _pageItems"
		/// </summary>
		/// <param name="cell"></param>	
		private void ProcessCell(PageCell cell)
		{
			// for each PageCell of every Row in a Table:
			RectangleF cellBounds = cell.Bounds;
			RectangleF originalTableBounds = this._table.Bounds;
			// copy every Row/Cell in Table as an item add to ValueList
			cellBounds.Offset(originalTableBounds.Location);

			// The cell page gets its own options from the same format and flags, with the first
			// argument true for every format but Xls95.
			ExportOptions cellSettings = new ExportOptions(_exportSettings.format != FileFormat.Xls95, (int)_exportSettings.flags, _exportSettings.format);

			// Each cell page is shaped by a separate converter with its own style state, so state
			// inside a cell does not leak into the outer page.
			PageSheetConverter pageReportShaper = new PageSheetConverter(cell.Page, _referenceGraphics, cellSettings);
			PageItemCollection pageItemResult = pageReportShaper.Shape();
			TextAlignment textAlignment = TextAlignment.Left;
			// Near maps to left, Far to right, and anything else to left.
			switch (cell.Attributes.Align)
			{
				case CellAlignmentTypes.Near:
					textAlignment = TextAlignment.Left;
					break;

				case CellAlignmentTypes.Center:
					textAlignment = TextAlignment.Center;
					break;

				case CellAlignmentTypes.Far:
					textAlignment = TextAlignment.Right;
					break;

				default:
					textAlignment = TextAlignment.Left;
					break;
			}

			// All pageItemResult Element of PageCell contained a single Cell ...
			// if more than one text item, join their lines into a single Cell!
			if (pageItemResult.Count > 1)
			{
				// When a cell yields more than one TextCell, their contents are joined, each
				// followed by "\n" (e.g. "A", "B" give "A\nB\n"), into one cell with the first
				// element's style and a copy of the cell border; non-text elements of that cell
				// are dropped.
				int drawStrCount = 0;
				StringBuilder sb = new StringBuilder();
				foreach (LayoutElement so in pageItemResult)
				{
					TextCell textCell = so as TextCell;
					if (textCell != null)
					{
						textCell.StyleContext.TextAlignment = textAlignment;
						drawStrCount++;
						sb.Append(textCell.Content + new string('\n', 1));
					}
				}
				if (drawStrCount > 1)
				{
					TextCell pageItem = new TextCell(cellBounds, pageItemResult[0].StyleContext, sb.ToString(), string.Empty, _referenceGraphics, false, _sf);
					pageItem.Border = cell.Attributes.Border.Clone();
					if (_exportSettings.format != FileFormat.Xls95)
					{
						// Outside Xls95 the combined cell is flagged, which makes its spreadsheet
						// cell merge when styled.
						pageItem.hasBeenRendered = true;
					}
					_pageItems.AddItem(pageItem);
					return;
				}
			}

			// place every item into the cell bounds
			foreach (LayoutElement _pageItem in pageItemResult)
			{
				if (_pageItem is TextCell)
					((TextCell)_pageItem).StyleContext.TextAlignment = textAlignment;
				RectangleF cellShapeBounds = cell.Bounds;
				RectangleF tableBound = this._table.Bounds;
				cellShapeBounds.Offset(tableBound.Location);
				_pageItem.Bounds = cellShapeBounds;
				_pageItem.Border = cell.Attributes.Border.Clone();
				if (_exportSettings.format != FileFormat.Xls95)
				{
					_pageItem.hasBeenRendered = true;
				}
				_pageItems.AddItem(_pageItem);
			}

		}
		/// <summary>
		/// process section and control information items
		/// </summary>
		/// <param name="canvasItem"></param>
		private void ProcessActiveReports(CanvasItem canvasItem)
		{
			// Section items set or clear the section type; ControlInfoEnd falls through to the
			// reset below, which clears control type, name and text direction, while the other
			// cases return before it.
			switch (canvasItem.Type)
			{
				case CanvasType.SectionInfo:
					SectionInfo sectionInfo = canvasItem as SectionInfo;
					if (sectionInfo == null)
						return;
					_context.SectionType = sectionInfo.SectionType;
					return;

				case CanvasType.SectionInfoEnd:
					_context.SectionType = SectionType.None;
					_context.LastControlInfo = null;
					return;

				case CanvasType.ControlInfo:
					ControlInfo controlInfo = canvasItem as ControlInfo;
					if (controlInfo == null)
						return;
					_context.CurrentControlType = controlInfo.ControlType;
					_context.ControlName = controlInfo.Name;
					return;

				case CanvasType.ControlInfoEnd:
					break;

				default:
					return;
			}
			_context.CurrentControlType = ControlType.None;
			_context.ControlName = null;
			_context.IsRightToLeft = false;
		}

		#endregion Private Methods

	}
}

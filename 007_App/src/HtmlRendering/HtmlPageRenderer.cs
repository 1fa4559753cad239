/*
 * Turns the positioned items of a report page into nested HTML tables. RenderPageItems shifts and
 * sorts the items, groups items that overlap vertically into spans, and writes a spacer table for
 * each gap between spans. RenderSpanItems lays out each span as a grid table whose rows and
 * columns come from the item edges after they are snapped to hundredths. Each item is then written
 * through the per-type RenderPageItem overloads, and report tables call back into RenderPageItems
 * through RenderCell. All output goes to the render context's HtmlTextWriter, which attaches
 * queued attributes to the next begin tag, so attributes are always added before RenderBeginTag.
 */
namespace HtmlRendering
{
	using System;
	using System.Collections;
	using System.Drawing;
	using DataDynamics.ActiveReports;
	using DataDynamics.ActiveReports.Document;
	using DataDynamics.ActiveReports.Export;
	using DataDynamics.ActiveReports.Export.Html;
	using System.Web.UI;
	using System.IO;
    using System.Globalization;
    using Imaging;
    using UnitConverter = Imaging.UnitConverter;
    using App.Drawing;
    using HtmlRenderContext = DataDynamics.ActiveReports.Export.Html.HtmlRenderContext;
    using Table = DataDynamics.ActiveReports.Document.Table;
	
	
	internal class HtmlPageRenderer : PageItemRenderer
	{
		public HtmlPageRenderer(HtmlRenderContext renderContext):base(renderContext) 
		{ }
        ///<summary>
        /// Groups the page items into vertical spans and renders each span, filling the space between the spans.
        ///</summary>
        /// <param name="pageItems">Page items to render.</param>
        /// <param name="offset">Page item offset.</param>
        public override void RenderPageItems(PageItemCollection pageItems, PointF offset)
        {
            // An empty collection writes nothing at all, not even the footer spacer.
            if(pageItems.Count < 1 )
                return;

            // The offset is applied before sorting, so spans and gaps are measured in shifted
            // coordinates. For a report-table cell, RenderCell passes the negated cell location,
            // so nested items become relative to the cell's top-left corner.
            ApplyOffset(pageItems, offset);
            pageItems.Sort(TopComparer.Instance);
            
            // Create vertical spans	
            ArrayList verticalSpans = new ArrayList();
            
            VerticalSpan bin;
            float verticalSpanBottom, verticalSpanTop;
            // The first item always seeds the first span, even if it has no area. Items with zero
            // size are skipped only from the second item on.
            PageItem pageItem = pageItems[0]; 
            verticalSpanTop	= pageItem.Bounds.Top;
            verticalSpanBottom	= pageItem.Bounds.Bottom;

            bin = new VerticalSpan(verticalSpanTop, verticalSpanBottom);
            verticalSpans.Add(bin);
            bin.Attributes.Add(pageItem);
			
            for (int i = 1, count = pageItems.Count; i < count; i++)
            {
                pageItem = pageItems[i];
				
                // Items with zero or negative height or width would create empty rows or columns,
                // so they are dropped.
                if (pageItem.Bounds.Height <= 0 || pageItem.Bounds.Width <= 0)
                    continue;
				
                verticalSpanBottom = pageItem.Bounds.Bottom;
                verticalSpanTop = pageItem.Bounds.Top;
				
                // The item starts below the current span, so it opens a new span
                if( verticalSpanTop >= bin.Bottom - 0.02f )
                {
                    // The 0.02 tolerance treats near-touching items as separate. For example, with
                    // a span from 0 to 1.5, an item at top 1.49 gives 1.49 >= 1.48 and opens a new
                    // span, while an item at 1.47 joins the current one.
                    bin = new VerticalSpan( verticalSpanTop, verticalSpanBottom );
                    verticalSpans.Add( bin );
                    bin.Attributes.Add(pageItem);
                    continue;
                }
                //
                // The item overlaps the current span, which is extended to hold it
                //
                if (verticalSpanBottom > bin.Bottom)
                {
                    // Overlap case: with a span from 0 to 1 and an item from 0.5 to 1.5, the span
                    // grows to 1.5, so later items are tested against the new bottom.
                    bin.Bottom = verticalSpanBottom;
                }
                bin.Attributes.Add(pageItem);
            }

            //
            // Process vertical spaces
            //
            VerticalSpan previous = null;
            int vcount = verticalSpans.Count;
            float start = 0;

			
            // The first gap is the distance from the top edge (the items were already shifted by
            // the margins when those are excluded) to the first span.
            for (int i = 0; i < vcount; i++) 
            {
                previous = (VerticalSpan)verticalSpans[i];
                
                // When vertical space is kept, the gap from the previous span's bottom (or from 0
                // for the first span) to this span's top becomes a spacer table. Gaps of 0.01 or
                // less are ignored.
                if (!RenderContext.RemoveVerticalSpace)
                {
                    float space = previous.Top - start;
                    if (space > 0.01f)
                        RenderVerticalSpace( space, RenderContext);
                }
                RenderSpanItems(previous.Attributes);
                start = previous.Bottom;
			}
            
            // The remaining page height below the last span is padded so the HTML page keeps the
            // page's full height. This is skipped while rendering inside report-table cells.
            if (!RenderContext.RemoveVerticalSpace && !RenderContext.HasCells)
            {
                // For example, an 11 inch page with 1 inch top and bottom margins excluded and the
                // last span ending at 7 gives 11 - 7 - 2 = 2 inches of footer space.
                float footerSpace = RenderContext.CurrentPage.Height - start;
                if (!RenderContext.IncludePageMargins)
                    footerSpace -= ( RenderContext.CurrentPage.Margins.Top + RenderContext.CurrentPage.Margins.Bottom );

                RenderVerticalSpace( footerSpace, RenderContext);
            }
        }
		
		/// <summary>
		/// Writes the opening td of a grid cell from an HtmlTextFormat. Left holds the number of
		/// extra rows and Top the number of extra columns, so a value of n is written as a span of
		/// n+1. Width and height are written only when positive.
		/// </summary>
		private void BeginCell(HtmlTextFormat td)
		{
			if (td.Left > 0)
				RenderContext.HtmlWriter.AddAttribute(HtmlTextWriterAttribute.Rowspan, Convert.ToString(td.Left+1), false);
			if (td.Top > 0) 
				RenderContext.HtmlWriter.AddAttribute(HtmlTextWriterAttribute.Colspan, Convert.ToString(td.Top+1), false);
			if (td.Width > 0) 
				RenderContext.HtmlWriter.AddAttribute(HtmlTextWriterAttribute.Width, td.Width.ToString(NumberFormatInfo.InvariantInfo), false);
			if (td.Height > 0)
				RenderContext.HtmlWriter.AddAttribute(HtmlTextWriterAttribute.Height, td.Height.ToString(NumberFormatInfo.InvariantInfo), false);
			
			// Each queued item adds its own style attributes before the tag is opened.
			foreach (PageItem pi in td.Styles) 
				pi.RenderStyle(td);
			if (td.TextStyle != null)
			{
				// A background colour is written only when the style is not already filled and its
				// colour is not transparent. This is how backdrop styles copied into filler cells
				// show up.
				if (!td.TextStyle.IsFilled && td.TextStyle.FillColor != Color.Transparent)
                    RenderContext.HtmlWriter.AddAttribute(HtmlTextWriterAttribute.Bgcolor, System.Drawing.ColorTranslator.ToHtml(td.TextStyle.FillColor));
				td.WriteStyleAttributes(RenderContext.HtmlWriter);
				// Left alignment adds no attribute and relies on the HTML default. Vertical
				// alignment values other than the three handled add nothing.
				switch ( td.TextStyle.HorizontalAlignment ) 
				{ 
					case TextAlignment.Left: 
						break; 
					case TextAlignment.Center: 
						RenderContext.HtmlWriter.AddAttribute(HtmlTextWriterAttribute.Align, "center"); 
						break; 
					case TextAlignment.Justify: 
						RenderContext.HtmlWriter.AddAttribute(HtmlTextWriterAttribute.Align, "justify"); 
						break; 
					case TextAlignment.Right: 
						RenderContext.HtmlWriter.AddAttribute(HtmlTextWriterAttribute.Align, "right"); 
						break; 
					default: 
						break; 
				} 
				switch ( td.TextStyle.VerticalAlignment ) 
				{ 
					case VerticalTextAlignment.Bottom: 
						RenderContext.HtmlWriter.AddAttribute( HtmlTextWriterAttribute.Valign, "bottom" );
						break; 
					case VerticalTextAlignment.Middle: 
						RenderContext.HtmlWriter.AddAttribute( HtmlTextWriterAttribute.Valign, "middle" );
						break; 
					case VerticalTextAlignment.Top: 
						RenderContext.HtmlWriter.AddAttribute( HtmlTextWriterAttribute.Valign, "top"); 
						break; 
				}
			}
			// beginning line of the table cell
			RenderContext.HtmlWriter.Write(RenderContext.HtmlWriter.NewLine);
			// The newline and tab only indent the generated markup; they have no effect on layout.
			RenderContext.HtmlWriter.Write('\t');
			RenderContext.HtmlWriter.RenderBeginTag(HtmlTextWriterTag.Td);
		}
		
		// end line of the table cell
		private void EndCell() 
		{
			// Closes the td opened by BeginCell; each BeginCell must be paired with exactly one
			// EndCell.
			RenderContext.HtmlWriter.RenderEndTag();
		}
		
		protected override void RenderPageItem(TextItem piText)
		{
			HtmlTextWriter html = RenderContext.HtmlWriter;
            this.RenderBookmarkAnchors(piText);
			if (piText.HasHyperlink) 
				this.BeginHyperlinkAnchor(piText.Hyperlink);
			// Each newline-separated line is HTML-encoded first and its spaces are then replaced
			// with non-breaking entities. Encoding after the replacement would escape the entities
			// themselves, and without the replacement, runs of spaces would collapse in the
			// browser.
			string[] segments = piText.Text.Split('\n');
			for ( int j = 0; j < segments.Length; j++ ) 
			{
				string line = segments[j];
				line = HtmlEncoder.HtmlEncode(line);
				string outStr = line.Replace( " ", "&nbsp;" );
				html.Write(outStr);
				// A br tag goes between lines only, so "a\nb" gives a, br, b and no trailing
				// break.
				if (j < segments.Length-1)
					html.WriteEndTag("br");
			}
			if (piText.HasHyperlink) 
				this.EndHyperlinkAnchor();
		}
		
		protected override void RenderPageItem(ImageItem piImage)
		{
			// Images with transparency are stored as PNG to keep the alpha channel; all others are
			// stored as JPEG.
			bool useLossLess = ImageInspector.HasTransparency(piImage.Image);
			string imageUrl = "";
			IOutputHtml outputHtml = RenderContext.HtmlOutputter;
			ImageCache imageCache = RenderContext.Images;
			HtmlTextWriter html = RenderContext.HtmlWriter;
			
			if (outputHtml != null)
			{
				int imageId = imageCache.AddImage(piImage.Image, useLossLess ? System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Jpeg);
				imageUrl = imageCache.GetImageUrl(imageId);
				// The URL is only missing the first time an image id is handled. The bytes are
				// then handed to the outputter, and the returned URL is stored on the cache entry
				// so later uses of that id skip writing the data.
				if (imageUrl == null)
				{
                    byte[] ba = imageCache.GetImageData(imageId);
					MemoryStream ms = new MemoryStream(ba);
					if (useLossLess)
						imageUrl = outputHtml.OutputHtmlData(new HtmlOutputInfoArgs(HtmlOutputKind.ImagePng, ms));
					else 
                        imageUrl = outputHtml.OutputHtmlData(new HtmlOutputInfoArgs(HtmlOutputKind.ImageJpeg, ms));
					imageCache.SetImageUrl(imageId, imageUrl);
					ms.Close();
				}
			}
			
			// With no outputter, or an empty URL, the image and its bookmarks and hyperlink are
			// not written at all.
			if (imageUrl == null || imageUrl.Equals(String.Empty))
				return;
			
			if (piImage.Bookmarks.Count > 0)
			{
				// Each bookmark becomes an empty named anchor placed just before the image, so
				// links can jump to it.
				foreach (PageBookmark bookmark in piImage.Bookmarks)
				{
                    html.AddAttribute(HtmlTextWriterAttribute.Name, bookmark.BookmarkName);
					html.RenderBeginTag(HtmlTextWriterTag.A);
					html.RenderEndTag();
				}
			}
			
			if (piImage.HasHyperlink) 
				this.BeginHyperlinkAnchor(piImage.Hyperlink);
			
			html.AddAttribute(HtmlTextWriterAttribute.Src, imageUrl, false);
			// Size comes from the item's bounds converted to pixels, not from the bitmap's own
			// size.
			html.AddAttribute(HtmlTextWriterAttribute.Width, UnitConverter.ToPixels(piImage.Bounds.Width).ToString());
			html.AddAttribute(HtmlTextWriterAttribute.Height, UnitConverter.ToPixels(piImage.Bounds.Height).ToString());
			html.RenderBeginTag(HtmlTextWriterTag.Img);
			html.RenderEndTag();
			
			if (piImage.HasHyperlink) 
				this.EndHyperlinkAnchor();
		}
		
		/// <summary>
		/// Background items produce no markup here.
		/// </summary>
		protected override void RenderPageItem(BackgroundItem piBackColor )
		{
		}

	    protected override void RenderPageItem(TableItem piTable)
	    {
	        // Border and collapse styles are queued first so they attach to the table tag opened
	        // below. Each report-table row becomes a tr, and each cell is handed to RenderCell.
	        AddBorderStyles(piTable.Table.Attributes.Border);
	        Writer.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
	        Table table = piTable.Table;
 
	        Writer.RenderBeginTag(HtmlTextWriterTag.Table);

	        foreach (Row r in table.Rows)
	        {
	            Writer.RenderBeginTag(HtmlTextWriterTag.Tr);
	            foreach (PageCell cell in r.Cells)
	            {
	                RenderCell(cell);
	            }
	            Writer.RenderEndTag();
	        }

	        Writer.RenderEndTag();
	    }

		/// <summary>
		/// Renders a cell of a report element table
		/// </summary>
		/// <param name="cell">The cell</param>
		private void RenderCell(PageCell cell) 
		{
            // The try/finally pairs PushCell with PopCell, so the context's cell stack is restored
            // even if rendering nested items throws.
            try 
			{
				// Arguments
				if(cell == null) throw new ArgumentNullException("cell");
				if(!(cell is PageCell)) throw new ArgumentException("cell must be a PageCell");

                RenderContext.PushCell(cell as PageCell);
                
				// Spans of 1 are the HTML default and are not written.
				if( cell.Attributes.ColSpan > 1) 
					this.Writer.AddAttribute(HtmlTextWriterAttribute.Colspan, cell.Attributes.ColSpan.ToString());
			
				if( cell.Attributes.RowSpan> 1) 
					this.Writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, cell.Attributes.RowSpan.ToString());
			
                // Size is written in inches using the invariant culture, so a width of 1.5 always
                // becomes "1.5in", with a dot, in both the attribute and the CSS style.
                string width = cell.Bounds.Width.ToString(CultureInfo.InvariantCulture);
				width += "in";
				this.Writer.AddAttribute(HtmlTextWriterAttribute.Width, width);
				this.Writer.AddStyleAttribute(HtmlTextWriterStyle.Width, width);
			
				string height = cell.Bounds.Height.ToString(CultureInfo.InvariantCulture);
				height += "in";
				this.Writer.AddAttribute(HtmlTextWriterAttribute.Height, height);
				this.Writer.AddStyleAttribute(HtmlTextWriterStyle.Height, height);
			
				this.AddBorderStyles(cell.Attributes.Border);
			
				this.Writer.AddAttribute( HtmlTextWriterAttribute.Valign, "top" );
			
				string align = "left";
				switch (cell.Attributes.Align) 
				{
					case CellAlignmentTypes.Near:
						align = "left";
						break;
					case CellAlignmentTypes.Center:
						align = "center";
						break;
					case CellAlignmentTypes.Far:
						align = "right";
						break;
					default:
						align = "left";
						break;
				}
			
				this.Writer.AddAttribute( HtmlTextWriterAttribute.Align, align );
				this.Writer.RenderBeginTag(HtmlTextWriterTag.Td );
			
				PageCell pcell = cell as PageCell;
				if (pcell == null) 
				{
					this.Writer.RenderEndTag(); // Close table cell
					return;
				}
				// The nested page's items are rendered through RenderPageItems again, shifted by
				// the negated cell location so that they start at the cell's origin.
				PointF pageItemOffset = new PointF(cell.Bounds.Location.X * -1,cell.Bounds.Location.Y * -1);
				PageItemCollection items = HtmlExport.CollectPageItems(pcell.Page);
				RenderPageItems(items, pageItemOffset);
				
				this.Writer.RenderEndTag(); // Close table cell
			}
			finally 
			{
                RenderContext.PopCell();
			}
		}
        /// <summary>
        /// Builds one grid table for a span. Snapped item edges define row and column boundaries,
        /// each item becomes a td spanning from its start boundary to its end boundary, and empty
        /// grid slots are filled with blank cells.
        /// </summary>
        private void RenderSpanItems(PageItemCollection pageItems )
		{
			HtmlTextWriter html = RenderContext.HtmlWriter;

			pageItems.Sort(TopLeftComparer.Instance);
			Hashtable rowsHash = new Hashtable();
			Hashtable colsHash = new Hashtable();
			int wholeCount = pageItems.Count;
			
            RowInfo row;
            PositionedRange col;

            PageItem item1;
            PageItem item2;

            // For each item, later items that overlap it are pushed right or down until they no
            // longer overlap. Backdrop items never push or get pushed.
            for (int index1 = 0; index1 < wholeCount; index1++)
            {
                item1 = pageItems[index1];
                
                for (int index2 = index1 + 1; index2 < wholeCount; index2++)
                {
                    item2 = pageItems[index2];
					
                    if (item1.IsBackdrop)
                        break;
					
                    // This early exit assumes the sort put items in increasing top order, so no
                    // later item can start above this item's bottom.
                    if (item2.Bounds.Top > item1.Bounds.Bottom)
                        break;
					
                    if (item2.IsBackdrop)
                        continue;
					
                    // The item is moved along the smaller overlap. For example, if item1 ends at
                    // right 3 and bottom 2 and item2 starts at left 2.9 and top 1.8, the overlaps
                    // are 0.1 across and 0.2 down, so item2 moves 0.1 right.
                    if (item2.Bounds.IntersectsWith(item1.Bounds))
                    {
                        float height = ( item1.Bounds.Bottom - item2.Bounds.Top );
                        float width = ( item1.Bounds.Right - item2.Bounds.Left );
                        
						if (width < height)
						{
							RectangleF crect = item2.Bounds;
							crect.Offset ( width, 0 );
							item2.Bounds = crect;
						}
						else
						{
							RectangleF crect = item2.Bounds;
							crect.Offset ( 0, height);
							item2.Bounds = crect;
						}
					} // if
				} // for index2
				
                // Edges are truncated to hundredths after adding 0.005. For example, 0.999 becomes
                // 1.004*100 = 100.4, which gives 100 (1.00), and 1.234 gives 123 (1.23). Edges
                // that differ only by float noise therefore share the same integer key.
                const float errorDelta = 0.005f;
				
                int top = (int) ( ( item1.Bounds.Top + errorDelta ) * 100 );
                int left = (int) ( ( item1.Bounds.Left + errorDelta ) * 100 );
                int width1 = (int) ( ( item1.Bounds.Width + errorDelta ) * 100 );
                int height1 = (int) ( ( item1.Bounds.Height + errorDelta ) * 100 );
				
                int right = left + width1;
                int bottom = top + height1;
                float leftF = left /100f;
                float topF = top /100f;
                float widthF = width1 /100f;
                float heightF = height1 /100f;

				item1.Bounds = new RectangleF(leftF, topF, widthF, heightF);
				
				
                // Rows are keyed by the snapped top in hundredths. The item is a cell of its top
                // row, and its bottom edge is recorded as another row boundary (SecondSibling)
                // where its row span ends.
                row = (RowInfo) rowsHash[ top ];
                if (row == null)
				{
                    row = new RowInfo();
					row.Top = topF;
                    rowsHash.Add ( top, row);
				}
				item1.FirstSibling = row;
				row.Cells.Add (item1);

                row = (RowInfo) rowsHash[ bottom ];
                if (row == null)
				{
                    row = new RowInfo();
					row.Top = item1.Bounds.Bottom;
                    rowsHash.Add ( bottom, row);
				}
                item1.SecondSibling = row;


                // Columns are keyed the same way: SecondNeighbor is the column starting at the
                // item's left edge, and FirstNeighbor is the boundary at its right edge, where its
                // column span ends.
                col = (PositionedRange) colsHash[ left ];
                if (col == null)
				{
                    col = new PositionedRange();
					col.Position = leftF;
					colsHash.Add (left, col);
				}

                item1.SecondNeighbor = col;

                col = (PositionedRange) colsHash[ right ];
                if (col == null)
				{
                    col = new PositionedRange();
					col.Position = item1.Bounds.Right;
					colsHash.Add (right, col);
				}

                item1.FirstNeighbor = col;
				
                row = null;
                col = null;
			} // for index1

			if (rowsHash.Count < 1)
				return;
			
			if ( colsHash.Count < 1)
				return;
			
			ArrayList rows = new ArrayList(rowsHash.Values);
			ArrayList columns = new ArrayList(colsHash.Values);
			

			rows.Sort( new RowInfoComparer());
			columns.Sort( new PositionedRangeComparer() );

            // A leading column is added at the left edge (the items were already shifted by the
            // margins when those are excluded), so that the first item's left offset becomes a
            // real column.
            columns.Insert(0, new PositionedRange(0, 0));


			// Each row's height is the distance to the next boundary. The last row has no next
			// boundary, so it uses its tallest cell, and is 0 if it has no cells.
			for (int i = 0; i < rows.Count; i++ )
			{
				row = (RowInfo) rows[i];
				RowInfo nextRow = null;
				if ( i < rows.Count - 1 )
				{
					nextRow = (RowInfo) rows[i + 1];
					row.Height = nextRow.Top - row.Top;
				}
				else
				{
					float maxHeight = 0;
					foreach ( PageItem pi in row.Cells)
					{
						maxHeight = Math.Max( pi.Bounds.Height, maxHeight);
					}
					row.Height = maxHeight;
				}
			} // for i
			
			// Each column's width is the distance to the next boundary. The last column stretches
			// to the page width, less the side margins when those are excluded.
			for (int i = 0; i < columns.Count; i++ )
			{
                col = (PositionedRange)columns[i];
				if ( i < columns.Count - 1 )
				{
                    PositionedRange nextColumn = (PositionedRange)columns[i + 1];
                    col.Width = nextColumn.Position - col.Position;
				}
				else
				{
                    if (!RenderContext.HasCells)
					{
                        if (RenderContext.IncludePageMargins)
                            col.Width = RenderContext.CurrentPage.Width - col.Position;
                        else
                            col.Width = RenderContext.CurrentPage.Width - (RenderContext.CurrentPage.Margins.Left + RenderContext.CurrentPage.Margins.Right) - col.Position;
					}
					else 
						columns.Remove(i);
				}
			} // for i

			// A trailing column is appended after the last one, built from that column's End and
			// the page's right margin.
			if (!RenderContext.HasCells)
			{
                PositionedRange lastColumn = (PositionedRange)columns[columns.Count - 1];
                columns.Add(new PositionedRange(lastColumn.End, RenderContext.CurrentPage.Margins.Right));
			}


            // Zero spacing, padding and border plus the -2px margin keep the grid flush, so cell
            // positions match the item positions.
            html.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0" );
            html.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0" );
			html.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            html.AddStyleAttribute( "margin", "-2px");
			html.RenderBeginTag(HtmlTextWriterTag.Table);
			
			{
                // A first row of zero-height cells fixes each column's pixel width, so later rows
                // can span columns without changing the grid.
                html.RenderBeginTag(HtmlTextWriterTag.Tr);
                {
                    for (int i = 0; i < columns.Count; i++)
                    {
                        col = (PositionedRange)columns[i];
                        html.AddAttribute("height", "0", false);
                        html.AddAttribute("width", UnitConverter.ToPixels(col.Width).ToString(), false);
                        html.RenderBeginTag(HtmlTextWriterTag.Td);
                        html.RenderEndTag();
                    }
                    html.RenderEndTag();
                }
                int colSpan = 0;
                int ri = 0;
                PageItem pi = null;
                int cSpan = 0;
                bool haveRowHeight = false;
                for (int i = 0; i < rows.Count; i++)
                {
                    row = (RowInfo)rows[i];
                    // When vertical space is removed, rows with nothing in them are dropped.
                    if (RenderContext.RemoveVerticalSpace && row.IsEmpty)
                        continue;

                    // Within a row, cells are walked left to right alongside the column index ri.
                    // colSpan indexes the row's cells, and cSpan counts the columns still covered
                    // by the last cell's span.
                    row.Cells.Sort(LeftFirstComparer.Instance);
                    colSpan = 0;
                    ri = 0;
                    pi = null;
                    cSpan = 0;

                    haveRowHeight = false;
                    html.RenderBeginTag(HtmlTextWriterTag.Tr);
                    while (ri < columns.Count || colSpan < row.Cells.Count)
                    {
                        // Cells left over after every column is used are not written.
                        if (colSpan < row.Cells.Count && ri >= columns.Count)
                            break;

                        // Once the row's cells are used up, the remaining columns are either
                        // skipped (covered by a span) or filled with blank cells that carry any
                        // backdrop style stored for that column.
                        if (colSpan >= row.Cells.Count)
                        {
                            if (cSpan > 0)
                            {
                                --cSpan;
                            }
                            else if (!row.IsColumnVisible(ri))
                            {
                                HtmlTextFormat td = new HtmlTextFormat();
                                // Only the first td in a row carries the row height, which is
                                // enough to size the whole tr.
                                if (!haveRowHeight)
                                {
                                    td.Height = UnitConverter.ToPixels(row.Height);
                                    haveRowHeight = true;
                                }
                                td.TextStyle = row.GetColumnItem(ri);
                                this.BeginCell(td);
                                base.RenderPageItems(td.Styles, RenderContext.AccumulatedOffset);
                                EndCell();
                            }
                            ri++;
                            continue;
                        }

                        pi = row.Cells[colSpan];
                        col = (PositionedRange)columns[ri];
                        // A cell is written when the current column is the one its left edge maps
                        // to. Otherwise the column is skipped or filled below, and the same cell
                        // is tried at the next column.
                        if (pi.SecondNeighbor == col)
                        {
                            // Columns up to the item's right boundary are counted into cSpan. For
                            // example, left at column 2 and right boundary at column 5 gives cSpan
                            // 2 and a colspan of 3.
                            for (int j = ri + 1; j < columns.Count; j++)
                            {
                                PositionedRange c2 = (PositionedRange)columns[j];
                                if (pi.FirstNeighbor == c2)
                                    break;

                                if (pi.IsBackdrop)
                                    row.SetColumnItem(j, (DrawState)pi.StyleContext.Clone());

                                cSpan++;
                            }
                            int rowSpan = 0;
                            // Rows until the item's bottom boundary are counted as rowSpan. In
                            // those rows the covered columns are marked visible so no filler is
                            // emitted there, or, for a backdrop, they receive its style.
                            for (int j = i + 1; j < rows.Count; j++)
                            {
                                RowInfo r2 = (RowInfo)rows[j];

                                if (pi.SecondSibling == r2)
                                    break;

                                rowSpan++;
                                for (int ii = ri; ii <= ri + cSpan; ii++)
                                {
                                    if (pi.IsBackdrop)
                                        r2.SetColumnItem(ii, (DrawState)pi.StyleContext.Clone());
                                    else
                                        r2.SetColumnVisible(ii, true);
                                }
                            }

                            // A backdrop gets no td of its own. Its style is stored for the
                            // columns it covers, and ri is not advanced, so the same column is
                            // then filled by the next cell or a styled filler.
                            if (pi.IsBackdrop)
                            {
                                cSpan = 0;
                                rowSpan = 0;
                            }

                            if (pi.IsBackdrop)
                            {
                                row.SetColumnItem(ri, (DrawState)pi.StyleContext.Clone());
                            }
                            else
                            {
                                HtmlTextFormat td = new HtmlTextFormat();
                                DrawState cellStyle = row.GetColumnItem(ri);
                                if (cellStyle != null)
                                    td.TextStyle = cellStyle;
                                // These are the extra-row and extra-column counts that BeginCell
                                // writes as rowspan and colspan.
                                td.Left = rowSpan;
                                td.Top = cSpan;

                                if (!haveRowHeight)
                                {
                                    td.Height = UnitConverter.ToPixels(row.Height);
                                    haveRowHeight = true;
                                }
                                td.Styles.Add(pi);
                                this.BeginCell(td);
                                // The item is rendered inside its td with no offset, since the td
                                // itself provides the position.
                                base.RenderPageItems(td.Styles, PointF.Empty);
                                this.EndCell();
                                ri++;

                            }
                            colSpan++;
                            continue;
                        }

                        // The current cell does not start in this column, so the column is skipped
                        // if a span covers it, or filled with a blank cell.
                        if (cSpan > 0)
                        {
                            --cSpan;
                        }
                        else if (!row.IsColumnVisible(ri))
                        {
                            HtmlTextFormat td = new HtmlTextFormat();
                            td.TextStyle = row.GetColumnItem(ri);
                            if (!haveRowHeight)
                            {
                                td.Height = UnitConverter.ToPixels(row.Height);
                                haveRowHeight = true;
                            }
                            this.BeginCell(td);
                            base.RenderPageItems(td.Styles, PointF.Empty);
                            this.EndCell();
                        }
                        ri++;
                    }

                    html.RenderEndTag();
                }
                html.RenderEndTag();
                // The span's item collection is disposed once its table is written, so it must not
                // be used afterward.
                pageItems.Dispose(true);
            }
        }

        /// <summary>
        /// Writes a one-cell table whose height is the gap converted to pixels. Gaps under one
        /// pixel write nothing. It uses the same zero spacing and -2px margin as the span tables so
        /// the two stack evenly.
        /// </summary>
        private void RenderVerticalSpace(float verticalSpace, HtmlRenderContext context)
		{
			int ss = UnitConverter.ToPixels(verticalSpace);

			if (ss < 1)
				return;

			HtmlTextWriter html = context.HtmlWriter;
			html.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0" );
			html.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0" );
			html.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			html.AddStyleAttribute("margin", "-2px");
			html.RenderBeginTag(HtmlTextWriterTag.Table);

			html.RenderBeginTag(HtmlTextWriterTag.Tr);
			html.AddAttribute(HtmlTextWriterAttribute.Height, ss.ToString() );
			html.RenderBeginTag(HtmlTextWriterTag.Td);
			html.RenderEndTag();
			html.RenderEndTag();

			html.RenderEndTag();	
		}
	}


}

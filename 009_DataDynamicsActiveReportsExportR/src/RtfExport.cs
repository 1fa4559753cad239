namespace DataDynamics.ActiveReports.Export.Rtf
{
	#region Using directives

	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Text;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	using DataDynamics.ActiveReports.Export;
	using DataDynamics.ActiveReports.Export.Html;
    using System.Security.Permissions;
	#endregion
	/// <summary>
	/// Exports a document to Rich Text Format.
	/// </summary>
	public sealed partial class RtfExport : Component, IDocumentExport
	{
		#region private fields

		private const float inchesPerPoint = 0.013888889f;
		private bool enableShapes = false;
		private bool smartNav = false;
		private bool fromTextBox = false;
		internal int indentOffset = 0;
		private int colDif = 0;
		internal int contentOffset = 0;
		internal ArrayList pictureRecords = null;
		internal ImageRegistry pictureStore = null;
		private Random rnd = null;

		#endregion

		#region properties
		/// <summary>
		/// Disabling this property will prevent text from being drawn in shapes.
		/// </summary>
		public bool EnableShapes
		{
			set { enableShapes = value; }
			get { return enableShapes; }
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the Export to Rtf class
		/// </summary>
		public RtfExport()
		{
		}
		#endregion

		#region interface methods
		/// <summary>
		/// Exports the document to an Rtf File
		/// </summary>
		/// <param name="document">The document to export</param>
		/// <param name="filePath">Output file path.</param>
		/// <param name="pageRange">One or more page numbers and page ranges separated
		/// by commas (page ranges are two numbers joined by a hyphen). Each
		/// page number or range indicates which pages to export.
		/// The first page in the document is 1.</param>
		public void Export(Document.Document document, string filePath, string pageRange)
		{
			if ( document == null )
				throw new ArgumentNullException("document");
			if ( filePath == null )
				throw new ArgumentNullException("filePath");
			if ("" == filePath)
				throw new ArgumentException(LocalizedStrings.GetString("ArgumentCannotBeEmpty"), "filePath");

			// ArgumentException when filePath is invalid
            try
            {
                // Only relative paths are expanded; GetFullPath throws on malformed paths, and
                // that failure is rewrapped so the caller always sees an ArgumentException naming
                // filePath.
                if (!Path.IsPathRooted(filePath))
                    filePath = Path.GetFullPath(filePath);
            }
            catch (Exception e)
            {
                throw new ArgumentException(LocalizedStrings.GetString("BadRelativePath"), "filePath", e);
            }

			// The write permission is demanded on the rooted path, so a relative path is resolved
			// first and a path that cannot be resolved surfaces as an ArgumentException rather
			// than a security error.
			FileIOPermission p = new FileIOPermission(FileIOPermissionAccess.Write, filePath); 
			p.Demand();

			// The file is opened for read and write and truncated if it exists; Export writes the
			// whole RTF, including the closing brace, before the stream is closed here.
			FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite);
			Export(document, fs, pageRange);
			fs.Close();
		}

		/// <summary>
		/// Exports the document to an Rtf File
		/// </summary>
		/// <param name="document">The document to export</param>
		/// <param name="filePath">Output file path.</param>
		public void Export(Document.Document document, string filePath)
		{
			Export(document, filePath, "");
		}

		/// <summary>
		/// Exports the document to a Stream
		/// </summary>
		/// <param name="document">The document to export</param>
		/// <param name="outputStream">The stream that the document will be exported to</param>
		public void Export(Document.Document document, System.IO.Stream outputStream)
		{
			Export(document, outputStream, "");
		}

		/// <summary>
		/// Exports the document to a stream using a specific page range
		/// </summary>
		/// <param name="document">The document to export</param>
		/// <param name="outputStream">The stream that the document will be exported to</param>
		/// <param name="pageRange">One or more page numbers and page ranges separated
		/// by commas (page ranges are two numbers joined by a hyphen). Each
		/// page number or range indicates which pages to export.
		/// The first page in the document is 1.</param>
		public void Export(Document.Document document, System.IO.Stream outputStream, string pageRange)
		{
			StringBuilder rtfContent;

			if ( document == null )
				throw new ArgumentNullException("document");
			if ( outputStream == null )
				throw new ArgumentNullException("outputStream");

            System.Drawing.StringFormat stringFormat = null;
            Graphics g = null;
            StringBuilder sb = null;

            try
            {
                // The format and the screen Graphics are used only to measure text while the RTF
                // is built, so both are released before any bytes reach the stream.
                stringFormat = global::App.Rendering.ClipHelper.CreateTextFormat(); 
                // A zero window handle gives a screen device context, so text measurements use the
                // screen DPI and no output device.
                g = Graphics.FromHwnd(IntPtr.Zero);
                sb = GetStringBuilder(document, pageRange, g, stringFormat);
                rtfContent = sb;
            }
            finally
            {
                try
                {
                    if (stringFormat != null)
                        stringFormat.Dispose();
                    stringFormat = null;
                }
                catch (Exception)
                {
                }
                try
                {
                    if (g != null)
                        g.Dispose();
                    g = null;
                }
                catch (Exception)
                {
                }
            }

			// The RTF is converted as ASCII, so image offsets recorded as ASCII byte counts line
			// up one to one with positions in this byte array.
			string rtfData = rtfContent.ToString();
			byte[] bytes = System.Text.Encoding.ASCII.GetBytes(rtfData);
			// Picture records exist only when images were registered during the build; in that
			// case the bytes are written in pieces with picture data spliced in, otherwise in one
			// write.
			if (this.pictureRecords != null)
			{
				this.MergeImageData(bytes, outputStream);
				if (pictureStore != null)
				{
					// Images are released and the records cleared after the merge, so a later call
					// on the same instance starts with no leftover pictures.
					pictureStore.DisposeImages();
					pictureStore = null;
				}
				this.pictureRecords.Clear();
				this.pictureRecords = null;
			}
			else
			{
				outputStream.Write(bytes, 0, bytes.Length);
			}

			// close rtf file
			bytes = System.Text.Encoding.ASCII.GetBytes("}");
			outputStream.Write(bytes, 0, bytes.Length);
            
			// Clearing the generator means each export gets a fresh one if an image hash fails and
			// needs a fallback key.
			rnd = null;
		}
		#endregion

		#region private methods

		/// <summary>
		/// This fills the StringBuilder with rtf content
		/// </summary>
		private StringBuilder GetStringBuilder(Document.Document document, string pageRange, Graphics referenceGraphics, StringFormat stringFormat)
		{
			Document.Page[] pages = null;
			Hashtable index = new Hashtable();
			// The index table is filled by the parser; an empty range string is passed by the
			// overloads that take no range.
			pages = global::PageRanges.RangeParser.GetPagesMapped(pageRange, document, index);
            RtfHelper generator = new RtfHelper();
			using (generator)
			{
				ArrayList fonts;
				int pageWidth;
				int pageHeight;
				bool isLandscape;

				// Calculate the page dimensions and fonts.
				{
					// Get the fonts.
					IList reportFonts = document.Pages.Fonts;

					// Put all the fonts into the array list.
					fonts = new ArrayList(reportFonts.Count);
					{
						for (int i=0; i<reportFonts.Count; ++i)
							fonts.Add(reportFonts[i]);
					}

					// Check whether there are any evaluation pages - if there are, add the font used to draw those.
					// This is required to create the right fonttbl record for the evaluation text.
					if (pages != null && pages.Length > 0 && pages[0].IsEval)
						fonts.Add(new Font("Arial", 8, FontStyle.Regular));

					// Get the page size and orientation.
					if (pages != null && pages.Length > 0)
					{
						// For example, an 8.5 by 11 inch page becomes 12240 by 15840 twips.
						pageWidth = RtfExport.InchesToTwips(pages[0].Width);
						pageHeight = RtfExport.InchesToTwips(pages[0].Height);
						isLandscape = (pages[0].Orientation == DataDynamics.ActiveReports.Document.PageOrientation.Landscape);
					}
					else
					{
						// Empty document - make it a Letter document.
						pageWidth = RtfExport.InchesToTwips(8.5f);
						pageHeight = RtfExport.InchesToTwips(11);
						isLandscape = false;
					}
				}

				// Add header with fonts, page size, etc.
				generator.WriteHeader(fonts, pageWidth, pageHeight, isLandscape);

				// Pages are written after the header and before the footer, so the font table
				// already holds every index the pages select.
				ExportPages(pages, generator, referenceGraphics, stringFormat);
			    generator.FlushPendingTables();

				// The end-of-file offset is kept so image positions, measured inside the page
				// content, can be moved to absolute byte positions when the images are merged.
				contentOffset = generator.insertedLength;

				// Get the generated rtf.
				StringBuilder rtfContent = generator.GetBuffer();

				return rtfContent;
			}
		}

		/// <summary>
		/// Renders the list of RTF indepdent page objects into a
		/// collection of RTF objects and writes that to the provided
		/// RtfHelper.
		/// </summary>
		internal void ExportPages(Document.Page[] pages, RtfHelper rtfGen, Graphics referenceGraphics, StringFormat stringFormat)
		{
			bool lastPage = false;

			if (pages != null)
			{
				for (int i=0; i<pages.Length; ++i)
				{
					Document.Page page = pages[i];
					// A page break is added between pages and never after the last one.
					lastPage = (i == pages.Length - 1);

					ExportPage(i, lastPage, page, rtfGen, referenceGraphics, stringFormat);

					if (!lastPage)
						rtfGen.StartParagraph();
				}
			}
		}

		/// <summary>
		/// Renders a single page of RTF independent page objects into RTF
		/// and writes that to the provided RtfHelper.
		/// </summary>
		internal void ExportPage(int pageNo, bool isLastPage, Document.Page page, RtfHelper rtfGen, Graphics referenceGraphics, StringFormat stringFormat)
		{
			// Get the list of page objects from the page.
			ArrayList pageObjects = CaptureRtfPageObjects(page, rtfGen, referenceGraphics, stringFormat);

			// The evaluation notice is added as an extra text object after the captured objects,
			// so it takes part in row layout like any other text.
			if (page.IsEval)
			{
				// Need to rewrite this page to use the a built-in font for the evaluation text.
				page.Font = new Font("Arial", 8f, FontStyle.Regular);
				RenderEvalPageObjectToRtf(page, rtfGen, referenceGraphics, stringFormat, pageObjects);
			}

			// Widths must be measured before rows are built, because grouping and tab placement
			// use the object bounds and widths.
			SetPageObjectLayoutSize(pageObjects, referenceGraphics);

			// Line ordering sorts its input in place, so it works on a copy and the captured list
			// keeps its order.
			ArrayList pageObjectsCopy =  new ArrayList(pageObjects);

			ArrayList spanRows = OrderLines( pageObjectsCopy );

			ArrayList lines = ComputePageSpanRows(spanRows);

			WritePageToRtf(pageNo, isLastPage, rtfGen, page, lines);

			// All four lists go back to the recycler after the page is written; none of them may
			// be held beyond this call.
			CollectionRecycler.Release(lines);
			CollectionRecycler.Release(spanRows);
			CollectionRecycler.Release(pageObjectsCopy);
			CollectionRecycler.Release(pageObjects);

		}

		/// <summary>
		/// The method is only compiled into calls when the DEBUGX symbol is defined, so in normal
		/// builds calls to it are removed.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUGX")]
		private void DebugCreateDisplay(string formCaption, ArrayList spanList, ArrayList rowList, ArrayList pageObjects)
		{
			// This is only debug code.
			Form f = new Form();
			f.Text = formCaption;
			f.StartPosition = FormStartPosition.CenterScreen;

			PictureBox pb = new PictureBox();
			pb.Dock = DockStyle.None;

			Panel panel = new Panel();
			panel.AutoScroll = true;
			panel.Dock = DockStyle.Fill;
			panel.Controls.Add(pb);
			f.Controls.Add(panel);

			f.Show();

			Graphics g = Graphics.FromHwnd(IntPtr.Zero);
			float pixelsPerInchX = g.DpiX;
			float pixelsPerInchY = g.DpiY;

			g.Dispose();

			// Scan the list of objects to work out the desired bitmap size.
			float maxWidth = 0;
			float maxHeight = 0;
			foreach (ItemList spanRow in spanList)
			{
				if (maxHeight < RtfExport.TwipsToInches(spanRow.RangeEnd))
					maxHeight = (int)Math.Ceiling(RtfExport.TwipsToInches(spanRow.RangeEnd));
			}
			foreach (PageObject pageObject in pageObjects)
			{
				if (maxWidth < RtfExport.TwipsToInches(pageObject.Bounds.Right))
					maxWidth = (int)Math.Ceiling(RtfExport.TwipsToInches(pageObject.Bounds.Right));
				if (maxHeight < RtfExport.TwipsToInches(pageObject.Bounds.Bottom))
					maxHeight = (int)Math.Ceiling(RtfExport.TwipsToInches(pageObject.Bounds.Bottom));
			}

			// Create the bitmap to draw into.
			f.Size = new Size(800, 600);
            

			int width = (int) Math.Ceiling(maxWidth * pixelsPerInchX);
			// One extra inch of height leaves room for the color legend drawn below the content.
			int height = (int) Math.Ceiling((maxHeight + 1) * pixelsPerInchY);
			Bitmap bitmap = new Bitmap(width, height);

			pb.Size = bitmap.Size;

			Graphics gr = Graphics.FromImage(bitmap);
			gr.PageUnit = GraphicsUnit.Inch;

			// Now draw the page and row rectangles.
			SolidBrush spanBrush = new SolidBrush(Color.FromArgb(128, Color.LightBlue));
			foreach (ItemList spanRow in spanList)
			{
				RectangleF spanRect = RectangleF.FromLTRB(
					0, RtfExport.TwipsToInches(spanRow.RangeStart),
					f.DisplayRectangle.Right, RtfExport.TwipsToInches(spanRow.RangeEnd));
				gr.FillRectangle(spanBrush, spanRect);
			}

			// Now draw the text bounds for each text object.
			SolidBrush poBrush = new SolidBrush(Color.FromArgb(128, Color.Red));
			Font font = new Font("Arial", 7, GraphicsUnit.Point);
			SolidBrush whiteBrush = new SolidBrush(Color.White);
			Pen blackPen = new Pen(Color.Black, 1.0f);
			SolidBrush rowBrush = new SolidBrush(Color.FromArgb(128, Color.DarkBlue));

			float rowHeight = 0.125f;
			float rowHeightMinusMargin = rowHeight;

			float rowX = 0.0f;
			foreach (LineGroup line in rowList)
			{
				// Draw the rectangle for the row.
				gr.FillRectangle(rowBrush, rowX, RtfExport.TwipsToInches(line.Position), rowHeightMinusMargin, RtfExport.TwipsToInches(line.Extent));
				rowX += rowHeightMinusMargin / 2.0f;

				// Draw the rectangle for each text object on the row.
				foreach (PageObject o in line.objects)
				{
					RectangleF textBounds = RtfExport.RectTwipsToInches(o.Bounds);
					gr.FillRectangle(poBrush, textBounds);

					gr.SetClip(textBounds);

					string text = o.Value as string;
					if (text == null)
						text = o.ToString();
					gr.DrawString(text, font, whiteBrush, textBounds);

					gr.ResetClip();
				}
			}

			// Draw some labels for the colors.
			SizeF textBits = gr.MeasureString("TEXT", font);

			gr.FillRectangle(whiteBrush, 0, maxHeight, maxWidth, 1.0f);

			gr.DrawString("Spans are in this color", font, spanBrush, 0, maxHeight);
			maxHeight += textBits.Height;
			gr.DrawString("PageObjects are in this color", font, poBrush, 0, maxHeight);
			maxHeight += textBits.Height;
			gr.DrawString("Output Rows are in this color", font, rowBrush, 0, maxHeight);

			blackPen.Dispose();
			whiteBrush.Dispose();
			font.Dispose();
			spanBrush.Dispose();
			poBrush.Dispose();
			rowBrush.Dispose();

			gr.Dispose();

			pb.Image = bitmap;
			f.Update();
		}

		/// <summary>
		/// Walks the list of RTF independent page objects and attempts to determine
		/// their size.
		/// </summary>
		private void SetPageObjectLayoutSize(ArrayList pageObjects, Graphics referenceGraphics)
		{
			// Only text objects get a measured width; pictures and shapes keep the width they
			// already have.
			foreach (PageObject baseObject in pageObjects)
			{
				// Need to get text size.
				if (baseObject.Kind == PageObjectKind.Text)
				{
					string s = baseObject.Value as string;

					// A text object with a null value gets zero width and is not measured.
					if (s == null)
					{
						baseObject.WidthSum = 0;
						continue;
					}
					else
					{
						// Work out the required width of this run of text.
						SizeF size = referenceGraphics.MeasureString(s, baseObject.Font);

						// The measured width is in pixels at the reference DPI and is converted to
						// twips so it can be compared with bounds.
						baseObject.WidthSum = global::App.Support.UnitConverter.PixelsToTwipsAtDpi(size.Width, referenceGraphics.DpiX);
					}
				}
			}
		}

		private void RenderEvalPageObjectToRtf(Document.Page page, RtfHelper rtfGen, Graphics referenceGraphics, StringFormat stringFormat, ArrayList pageList)
		{
			global::App.Rendering.GraphicsState gw = new global::App.Rendering.GraphicsState(page);
			string evalMsg = null;
			RectangleF orgBounds = page.EvaluationBounds;
			// Each message part is joined with a leading space, so the joined text starts with a
			// space; with no parts the text stays null.
			foreach(string msg in page.EvaluationMessage)
			{
				evalMsg += (" " + msg);
			}
			float textHeight = 0;
			int textHeightInTwips = 0;
			string[] lines = global::App.Rendering.ClipHelper.WrapTextLines(evalMsg, referenceGraphics, stringFormat, ref orgBounds, gw, out textHeight);
			textHeightInTwips = RtfExport.InchesToTwips(textHeight);
			// The height is computed before this check, but no object is added when the text
			// yields no lines.
			if (lines == null || lines.Length == 0) return;

			// Converted to twips.
			Rectangle originalBoundsInTwips = RectInchesToTwips(orgBounds);

			// The layout bounds are made relative to the page margins, while the clip bounds keep
			// the original page coordinates.
			orgBounds.X = orgBounds.X - page.Margins.Left;
			orgBounds.Y = orgBounds.Y - page.Margins.Top;

			// Convert the entire bounds of the original item to twips.
			Rectangle boundsInTwips = RectInchesToTwips(orgBounds);

			// The top of the text bounds.
			int boundsY = boundsInTwips.Top;
			int origBoundsY = originalBoundsInTwips.Top;

			PageObject pageObject = new PageObject(PageObjectKind.Text);

			// Page object bounds.
			pageObject.Bounds = boundsInTwips;
			pageObject.Bounds.Y = boundsY;
			pageObject.Bounds.Height = textHeightInTwips;
			// The notice uses the last font in the table, which is the evaluation font added to
			// the header list when the first page is an evaluation page.
			pageObject.Level = (short)(rtfGen.Fonts.Count-1);
            gw.SelectFont(pageObject.Level);

			// Text properties.
            pageObject.Font = gw.Font;
			pageObject.ForeColor = Color.Red;
			pageObject.Value = evalMsg;
			pageObject.Count = evalMsg.Length;
			pageObject.ClipBounds = originalBoundsInTwips;
			pageObject.ClipBounds.Y = origBoundsY;
			pageObject.ClipBounds.Height = originalBoundsInTwips.Height;

			pageList.Add(pageObject);
			
		}
		/// <summary>
		/// For each span row, builds the lines of page objects
		/// that belong together. Essentially produces a list of rows in the rtf
		/// output document.
		/// </summary>
		private ArrayList ComputePageSpanRows(ArrayList spanList)
		{
			// This method generates a list of rows that the text will
			// be output into. Each row is a list of page objects that are
			// all nicely spaced out to present the aesthetics of what was
			// in the original text document.

			LineGroup currSpanRow = null;

			ArrayList rowList = new ArrayList();

			// Iterate the list of spans, and establish which
			// page objects belong in that row.
			for (int j=0, spanCount=spanList.Count; j<spanCount; ++j)
			{
				// Get the span row to build.
				ItemList spanRow = (ItemList)spanList[j];
				// Items are sorted first because each row is seeded from the last remaining item
				// and grows toward the front of the list.
				spanRow.SortItems();

				while (true)
				{
					//	Remove next object and start to create a new row
					int i = spanRow.Items.Count - 1;
					// Each pass removes at least the seed item, so the loop ends once the span row
					// is empty.
					if (i < 0) break;

					currSpanRow = new LineGroup();
					rowList.Add(currSpanRow);

					//	Add object to new row & remove it from main list
					currSpanRow.objects.Add(spanRow.ItemAt(i));
					spanRow.Items.RemoveAt(i);

					//	Now go through the list of remaining spans for this row and
					//	try to work out if any of them would fit within the height
					//	of this row. If they fit, add them to the row straight away.
					for (--i; i>=0; --i)
					{
						PageObject baseObjectInfo = spanRow.ItemAt(i);

						// An item joins the row only if its vertical overlap with the row bottom
						// covers at least half of the row's tallest height; for example, a 200
						// twip row accepts an item whose height minus its bottom offset is 100 or
						// more.
						int centreY = currSpanRow.GetMaxBottom();
						int spacing = Math.Abs(baseObjectInfo.GetBottom() - centreY);
						spacing = baseObjectInfo.GetHeight() - spacing;

						int requiredSpacing = currSpanRow.GetMaxHeight();

						if (requiredSpacing <= spacing * 2)
						{
							currSpanRow.SortByLeft();

							int k = 0;
							for (k = 0; k < currSpanRow.objects.Count; k++)
							{
								PageObject currRow = currSpanRow.GetObject(k);

								int width;
								if (currRow.Bounds.Left > baseObjectInfo.Bounds.Left) 
									width = currRow.GetHorizontalOverlap(baseObjectInfo);
								else 
									width = baseObjectInfo.GetHorizontalOverlap(currRow);

								// Items that overlap a row object by more than 20 twips
								// horizontally are left for a later row, so objects in one row
								// never sit on top of each other.
								if (20 < width)
									break;
							}
							if (k == currSpanRow.objects.Count)
							{
								currSpanRow.objects.Add(spanRow.ItemAt(i));
								spanRow.Items.RemoveAt(i);
							}
						}

					}
				} // while (true)

			} // for (j=0, ...)

			// Go back through the rows and compute
			// the bounds of each one.
			for (int j=0; j<rowList.Count; ++j)
			{
				LineGroup row = (LineGroup)rowList[j];
				int count = row.objects.Count;

				// Reorder the objects within this row.
				if (row.objects.Count > 1)
					row.objects.Sort(PageObject.LeftAscendingComparer.LeftAscending);

				// The row position starts at int.MaxValue so the first object's top always
				// replaces it; rows are never empty here because each starts with a seed item.
				row.Position = int.MaxValue;
				for (int i=0;i<count;i++)
				{
					if (row.Position > row.GetObject(i).Bounds.Top)
						row.Position = ((PageObject)row.objects[i]).Bounds.Top;
				}
				// Extent is measured from the highest top to the lowest bottom of the row's
				// objects.
				row.Extent = row.GetMaxBottom() - row.Position;
			}

			// Reorder the rows so they're provided to the rtf serializer in the
			// correct order.
			rowList.Sort(LineGroup.LinePositionComparer.Instance);
			return rowList;
		}

		/// <summary>
		/// Take a list of text items, and returns a collection of collections of 
		/// text items that each belong in one span.
		/// </summary>
		/// <returns></returns>
		private ArrayList OrderLines( ArrayList pageObjects)
		{
			// We scan the text elements, taking the lowest one,
			// determining all the objects that appear vertically
			// within a certain distance of it, and so forth.

			// Sort the pageObjects by their bottom value.
			pageObjects.Sort( PageObject.BottomAscendingComparer.BottomAscending);

			int count = pageObjects.Count;
			ArrayList spanRows = new ArrayList();
			// An empty page yields no spans; past this point at least one span is always returned.
			if (count == 0) return spanRows;

			// We're going to scan bottom-up.
			int lastIndex = count - 1;
			ItemList spanRow = null;

			PageObject cur;
			PageObject cmp;

			int curSpanHeight;

			while (true)
			{
				cur = (PageObject)pageObjects[lastIndex];
				curSpanHeight = cur.Bounds.Top; // Top of current span

				// Create span row.
				spanRow = new ItemList();

				// Add in "cur" object.
				spanRow.Items.Add(cur);

				bool startNewRow = false;

				// Go through the list backwards gathering objects
				// that reach into the current span.
				for (int i=lastIndex - 1; i>=0; --i)
				{
					// Get next item.
					cmp = (PageObject)pageObjects[i];
					// An object whose bottom lies at or above the span top plus 40 twips ends the
					// span; anything lower is pulled in and may raise the span top.
					if (cmp.Bounds.Bottom <= curSpanHeight + 40)
					{
						// This object lies above the current span; close the span
						// and start a new one with this object.
						lastIndex = i;

						spanRow.RangeStart = curSpanHeight;
						spanRow.RangeEnd = cur.Bounds.Bottom;
						spanRows.Add(spanRow);
						startNewRow = true;
						break;
					}

					spanRow.Items.Add(cmp);

					if (cmp.Bounds.Top < curSpanHeight)
						curSpanHeight = cmp.Bounds.Top;
				}
				if (!startNewRow)
					break;

			} // while(true)

			//	Record bounds of span row for later
			spanRow.RangeStart = curSpanHeight;
			spanRow.RangeEnd = cur.Bounds.Bottom;
			spanRows.Add(spanRow);

			return spanRows;
		}




		/// <summary>
		/// Writes a page of RTF independent objects (PageObjects) out into the provided RtfHelper as
		/// a page of RTF code.
		/// </summary>
		/// <param name="pageNo">0-based index of the page in the document.</param>
		/// <param name="isLastPage">Whether this is the last exported page.</param>
		/// <param name="rtfGen">The RTF generator to write the rows out to.</param>
		/// <param name="page">The page containing the objects.</param>
		/// <param name="lineList">The list of lines for the page.</param>
		private void WritePageToRtf(int pageNo, bool isLastPage, RtfHelper rtfGen, Document.Page page, ArrayList lineList)
		{
			PageObject item;
			string text;

			// Font of the last selected text.
			short lastFontKey = -1;       // Lowest possible key is 0.

			// Font height of the last selected text.
			int fontHeight = -1;

			// Needed to keep track of font heights for row spacing.
			int fontHeightTwips = -1;

			// Initial rowPos is such that the initial spacing is not sufficient to
			// cross the page margin.
			int rowPos = 45;

			// Margins are written once, before the first page's rows, and skipped when the export
			// is used for a text box.
			if (pageNo == 0 && !fromTextBox)
			{
				DrawAdjustedLayoutSize(rtfGen, page);
			}

			int rowCount = lineList.Count;
			int remainRowCount = rowCount;

			for (int i=0; i<rowCount; ++i)
			{
				LineGroup spanRow = (LineGroup)lineList[i];

				int rowObjectCount = spanRow.objects.Count;

				fontHeightTwips = -1;

				if (i != 0 && !smartNav)
					rtfGen.WriteParagraphReset();

				int spacing = rowPos - spanRow.Position;
				// Extra spacing is added only when a row starts more than 30 twips below where the
				// previous row ended; the requested spacing is that gap minus 30.
				if (spacing < -30 && !smartNav)
				{
					// The row has just been drawn, -30 is the magic distance below it.
					rtfGen.WriteSpaceBefore(-(spacing + 30));
					rowPos -= spacing;
				}

				// Now modify row positioning heights etc.
				rowPos += spanRow.Extent;

				{
					PageObject prevRowObject = null;
					if (rowObjectCount != 0)
					{
						PageObject firstRowObject = (PageObject)spanRow.objects[0];
						prevRowObject = firstRowObject;
						// Objects are visible by default; IsHidden marks objects that are placed
						// by an absolute tab instead of flowing after the previous text.
						firstRowObject.IsHidden = false;

						if (firstRowObject.Kind == PageObjectKind.Text)
						{
							switch (firstRowObject.Alignment)
							{
								case TextAlignment.Left:
								case TextAlignment.Justify:
									// A left or justified object at the left edge needs no tab, it
									// simply starts the line.
									if (firstRowObject.Bounds.Left != 0)
									{
										// First take care of an absolutely positioned left tab at the beginning of the line.
										firstRowObject.IsHidden = true;
										rtfGen.WriteTabStop(firstRowObject.Bounds.Left);
									}
									break;
								case TextAlignment.Right:
									// Left or right absolute tab on object, horizontal alignment.
									firstRowObject.IsHidden = true;
									rtfGen.WriteRightTab(firstRowObject.Bounds.Right);
									break;
								case TextAlignment.Center:
									// Left or right absolute tab on object, horizontal alignment.
									firstRowObject.IsHidden = true;
									// A centered object gets a center tab at the middle of its
									// bounds; for example, bounds from 1000 to 3000 twips put the
									// tab at 2000.
									rtfGen.WriteCenterTab((firstRowObject.Bounds.Left + firstRowObject.Bounds.Right) / 2);
									break;
							}
						}
						else 
						{
							if (firstRowObject.Bounds.Left != 0)
							{
								// First take care of an absolutely positioned left tab at the beginning of the line.
								firstRowObject.IsHidden = true;
								rtfGen.WriteTabStop(firstRowObject.Bounds.Left);
							}
						}
					}

					for (int j=1; j<rowObjectCount; ++j)
					{
						PageObject rowObject = (PageObject)spanRow.objects[j];
						rowObject.IsHidden = false;

						if (rowObject.HasGapAfter(prevRowObject))
						{
							if (rowObject.Kind == PageObjectKind.Text)
							{
								switch (rowObject.Alignment)
								{
									case TextAlignment.Left:
										if (rowObject.Bounds.Left != 0)
										{
											// First take care of an absolutely positioned left tab at the beginning of the line.
											rowObject.IsHidden = true;
											if (prevRowObject != null)
											{
												// When the gap to the previous object is under 40
												// twips, the tab is rounded up to a 90 twip step;
												// for example, a left of 1000 gives a tab at 1080.
												if (rowObject.Bounds.Left - prevRowObject.Bounds.Right < 40)
													rtfGen.WriteTabStop(((rowObject.Bounds.Left - 1) / 90 + 1) * 90); //Send a hint that we will need the next tab to be not default
												else
													rtfGen.WriteTabStop(rowObject.Bounds.Left);
											}
											else
												rtfGen.WriteTabStop(rowObject.Bounds.Left);
										}
										break;
									case TextAlignment.Right:
										// Left or right absolute tab on object, horizontal alignment.
										rowObject.IsHidden = true;
										rtfGen.WriteRightTab(rowObject.Bounds.Right);
										break;
									case TextAlignment.Center:
										// Left or right absolute tab on object, horizontal alignment.
										rowObject.IsHidden = true;
										rtfGen.WriteCenterTab((rowObject.Bounds.Left + rowObject.Bounds.Right) / 2);
										break;
								}
							}
							else 
							{
								if (rowObject.Bounds.Left != 0)
								{
									// First take care of an absolutely positioned left tab at the beginning of the line.
									rowObject.IsHidden = true;
									rtfGen.WriteTabStop(rowObject.Bounds.Left);
								}
								
							}
						}

						prevRowObject = rowObject;
					}

					bool bDisplaySaver = false;	// Indicates that there is need to set color to black.
					bool tempColorRequired = false;
					// A second pass writes the content, now that every object's tab state is known
					// from the pass above.
					for (int j=0; j<rowObjectCount; ++j)
					{
						item = (PageObject)spanRow.objects[j];

						if (item.Kind == PageObjectKind.Text)
						{
							if (enableShapes)
							{
                                // White background should be disabled for text boxes
                                // in the table, Black font shouldn't be affected.
								tempColorRequired = ((item.BackColor != Color.Empty) &&
									(item.BackColor != Color.Transparent)) && 
									(item.BackColor != Color.FromArgb(255, 255, 255));
								
								// do not create shape if no passed text exists
								tempColorRequired = tempColorRequired && ((string)item.Value != string.Empty);
								OutputShapeHeader(rtfGen, item);

								lastFontKey = item.Level;

								int l = indentOffset;

								if (l < 0)
									l = 0;

								// A level of -2 selects the last font in the table, the same font
								// used for the evaluation text, with no indent offset.
								if (lastFontKey == -2)
								{
									lastFontKey = (short)(rtfGen.Fonts.Count-1);
									l = 0;
								}

								rtfGen.SetFont(lastFontKey + l);

								// Font size in points times 20 gives twips; for example, 10 point
								// text is 200 twips.
								fontHeight = (int)(item.Font.SizeInPoints*20);
								if (fontHeight > fontHeightTwips )
									fontHeightTwips = fontHeight;

								//Set The Color of the Text
								if (!ColorUtil.AreEqual(item.ForeColor, Color.Black) && !ColorUtil.AreEqual(item.ForeColor, Color.Empty))
								{
									// Color table entries are one-based in the written control
									// word, so the zero-based index gets one added.
									rtfGen.WriteRaw( "{\\cf" + (rtfGen.GetColorIndex(item.ForeColor)+1) );
									rtfGen.MarkPendingSpace();
									bDisplaySaver =  true;
								}
								else
								{
									bDisplaySaver =  false;
								}

								//The 1st object or item should be forced absolute tabbing to its Left.
								bool tempTabOut;								
								if (j == 0 && item.IsHidden)
								{
									rtfGen.EndUnderline(out tempTabOut);
									rtfGen.ClearPendingSpace();
									//This bool to be used by the next object or item to leave a placeholder for this temp left tab
									rtfGen.SetUnderline(tempTabOut);
								}

								//Wrap the text in a hyperlink field if it has one
								bool EmbedText = (item.Text != string.Empty && item.Text != null);

								if (EmbedText)
								{
									rtfGen.WriteHyperlinkStart(item.Text);
								}

								//Now get the text of this item and check for trailing spaces...
								text = (string)item.Value ?? string.Empty;
								int trailLength = text.Length;
								if(!spanRow.IsVisible(j))
								{
									//This means this isn't an accurately measured span and so we can remove trailling spaces
									for (int k = trailLength - 1; k >= 0; k--)
									{
										if (text[k] != ' ') break;
										trailLength--;
									}
								}

								if (EmbedText)
								{
									if (text == null || text == string.Empty)
									{
										//take care of the situation when a hyperlink is defined
										//but there is no text
										text = " ";
									}
								}

								rtfGen.WriteText(text);
								
								if (EmbedText)
								{
									// Three braces close the groups opened for the hyperlink
									// field.
									rtfGen.WriteRaw("}}}");
								}

								if (bDisplaySaver)
									rtfGen.WriteRaw("}");
								OutputShapeFooter(rtfGen);
								rtfGen.ResetState();
							}
							else
							{
								int currInfo;
								// The font is switched only when the level changes, so consecutive
								// runs in one font emit no font control words.
								if (lastFontKey != item.Level)
								{
									lastFontKey = item.Level;
									currInfo = indentOffset;
									if (currInfo < 0)
										currInfo = 0;
									rtfGen.SetFont(lastFontKey + currInfo);
									fontHeight = (int)(item.Font.SizeInPoints*20);
								}

								if (fontHeight > fontHeightTwips)
									fontHeightTwips = fontHeight;

								//Set The Color of the Text
								if (!ColorUtil.AreEqual(item.ForeColor, Color.Black) && !ColorUtil.AreEqual(item.ForeColor, Color.Empty))
								{
									rtfGen.WriteRaw( "{\\cf" + (rtfGen.GetColorIndex(item.ForeColor)+1) );
									rtfGen.MarkPendingSpace();
									bDisplaySaver =  true;
								}
								else
								{
									bDisplaySaver =  false;
								}


								//The 1st object or item should be forced absolute tabbing to its Left.
								if (j == 0 && item.IsHidden)
								{
									bool tempTabOut;
									rtfGen.EndUnderline(out tempTabOut);
									if(!smartNav)
										rtfGen.WriteRaw("\t");
									rtfGen.ClearPendingSpace();
									//This bool to be used by the next object or item to leave a placeholder for this temp left tab
									rtfGen.SetUnderline(tempTabOut);
								}

								//Wrap the text in a hyperlink field if it has one
								bool EmbedText = (item.Text != string.Empty && item.Text != null);

								if (EmbedText)
								{
									rtfGen.WriteHyperlinkStart(item.Text);
								}

								//Now get the text of this item and check for trailing spaces...
								text = (string)item.Value ?? string.Empty;
								int trailLength = text.Length;
								if(!spanRow.IsVisible(j))
								{
									//This means this isn't an accurately measured span and so we can remove trailling spaces
									for (int k = trailLength - 1; k >= 0; k--)
									{
										if (text[k] != ' ') break;
										trailLength--;
									}
								}

								if (EmbedText)
								{
									if (text == null || text == string.Empty)
									{
										//take care of the situation when a hyperlink is defined
										//but there is no text
										text = " ";
									}
								}
								rtfGen.WriteText(text);
									
								if (EmbedText)
								{
									rtfGen.WriteRaw("}}}");
								}

								if (bDisplaySaver)
									rtfGen.WriteRaw("}");
							}
						}
						else if (item.Kind == PageObjectKind.Picture)
						{
							if (smartNav)
								rtfGen.WriteSpaceBefore(spanRow.Position);

							if (j == 0 && item.IsHidden)
							{
								bool tempTabOut;
								rtfGen.EndUnderline(out tempTabOut);
								if (!smartNav)
									rtfGen.WriteRaw("\t");
								rtfGen.ClearPendingSpace();
								rtfGen.SetUnderline(tempTabOut);
							}

							if (item.Text != string.Empty && item.Text != null)
							{
								rtfGen.WriteHyperlinkStart(item.Text);
							}

							if (item.Name != null && item.Index != -1)
							{
								if (enableShapes)
								{
									pictureStore.ConvertImage(item.Name, item.Index, item.Bounds.Size);
									rtfGen.WriteRaw(OutputShapeCustomText(rtfGen, item, 75));
									// The picture position is the ASCII byte length of the RTF
									// built so far, which is where the image data is later spliced
									// in.
									int pictlen = Encoding.ASCII.GetBytes(rtfGen.GetBuffer().ToString()).Length;
									rtfGen.WriteRaw(GetShapeFooter());
									MergeImageInfo(pictlen, -1, item.Index, item.Bounds.Size);
								}
								else
								{
									pictureStore.ConvertImage(item.Name, item.Index, item.Bounds.Size);
									int pictlen = Encoding.ASCII.GetBytes(rtfGen.GetBuffer().ToString()).Length;
									MergeImageInfo(pictlen, -1, item.Index, item.Bounds.Size);
								}
							}

							if (item.Text != string.Empty && item.Text != null)
							{
								rtfGen.WriteRaw("}}}");
							}

							// Picture rows count their full extent as the row height.
							if (spanRow.Extent > fontHeightTwips)
								fontHeightTwips = spanRow.Extent;

						}
                        else if (item.Kind == PageObjectKind.RoundRectangle && enableShapes)
						{
							OutputShapeCustomRect(rtfGen, item, item.ZIndex);
						}

						if (j != rowObjectCount - 1)
						{
							bool tabReq;
							PageObject next = (PageObject)spanRow.objects[j + 1];
							// A tab is emitted before a hidden next object so it lands on the
							// absolute tab set up for it.
							if (next.IsHidden)
							{
								rtfGen.EndUnderline(out tabReq);
								rtfGen.ClearPendingSpace();
								rtfGen.WriteRaw("\t");
								rtfGen.SetUnderline(tabReq);
							}
						}
					}
				}

				// Rows without text use 200 twips as the height.
				if (fontHeightTwips == -1)
					fontHeightTwips = 200;

				if (!smartNav)
				{
					// Put a line break between rows.
					if (!enableShapes)
					{
						rtfGen.WriteParagraphBreak();
					}
				}
				else
				{
					if (rowCount != 1 && remainRowCount > 1)
					{
						rtfGen.WriteParagraphBreak();
						remainRowCount--;
					}
				}
			}

			// A page break follows every page except the last one, unless smart navigation is on.
			if (!isLastPage && !smartNav)
			{
				rtfGen.WritePageBreak();
			}
		}




		#endregion

		#region utility methods
		/// <summary>
		/// Converts inches to twips.
		/// </summary>
		internal static int InchesToTwips(float inches)
		{
			// The result is truncated toward zero; for example, 0.5 inches is 720 twips.
			return (int)(inches * 1440f);
		}

		/// <summary>
		/// Convert twips to inches.
		/// </summary>
		internal static float TwipsToInches(int twips)
		{
			return twips / 1440f;
		}

		private static Rectangle RectInchesToTwips(RectangleF boundsInInches)
		{
			Rectangle rect = new Rectangle(
				(int)(boundsInInches.X * 1440f),
				(int)(boundsInInches.Y * 1440f),
				(int)(boundsInInches.Width * 1440f),
				(int)(boundsInInches.Height * 1440f));
			return rect;
		}

		private static RectangleF RectTwipsToInches(Rectangle boundsInInches)
		{
			float x = (float)(boundsInInches.X / 1440f);
			float y = (float)(boundsInInches.Y / 1440f);
			float Width = (float)(boundsInInches.Width / 1440f);
			float Height = (float)(boundsInInches.Height / 1440f);
			RectangleF rect = new RectangleF(x, y, Width, Height);
			return rect;
		}

		/// <summary>
		/// Takes the original document's page and works out and writes out the margins,
		/// keeping the evaluation text above the bottom margin.
		/// </summary>
		/// <param name="rtfGen"></param>
		/// <param name="page"></param>
		private void DrawAdjustedLayoutSize(RtfHelper rtfGen, Document.Page page)
		{
			rtfGen.PageMargins.Top = RtfExport.InchesToTwips(page.Margins.Top);
			rtfGen.PageMargins.Left = RtfExport.InchesToTwips(page.Margins.Left);
			rtfGen.PageMargins.Right = RtfExport.InchesToTwips(page.Margins.Right);

			// Need to check to see if a "ActiveReports Evaluation." text is on the page
			// Need to avoid triggering the page break there

			float minBottomMargin = page.Margins.Bottom;
			foreach (Document.CanvasItem baseItem in page.CanvasItems)
			{
				// Only a text item whose text starts with the evaluation prefix can reduce the
				// bottom margin, so the notice stays inside the printable area and does not force
				// a page break.
				if ( (baseItem is Document.DrawText2) && (((Document.DrawText2)baseItem).Text.StartsWith("ActiveReports Evaluation.") ))
				{
					float y = page.Height - (((Document.DrawText2)baseItem).Bounds.Location.Y + ((Document.DrawText2)baseItem).Bounds.Height);
					if (y < minBottomMargin)
					{
						minBottomMargin = y;
					}
				}
			}
			rtfGen.PageMargins.Bottom = RtfExport.InchesToTwips(minBottomMargin);

			rtfGen.WritePageSetup();
		}

		private void AddImageIndex(Image sourceImage, out string hashValue, out int pictIndex)
		{
			if (this.pictureRecords == null)
				this.pictureRecords = new ArrayList();

			if (pictureStore == null)
				pictureStore = new ImageRegistry();

			Graphics gr = Graphics.FromHwnd(IntPtr.Zero);
			byte[] bytes = null;
			using (gr)
			{
				// The image is stored as a dual EMF plus metafile; the forced collection
				// afterwards releases the GDI+ objects used for that.
				MemoryStream ms = DataDynamics.SpreadBuilder.Imaging.MetafileConverter.CreateMetafileStream(sourceImage, EmfType.EmfPlusDual, gr);
				ms.Flush();
				bytes = ms.ToArray();
				// Where GDI+ records no metafile (libgdiplus), the picture is stored as PNG.
				if (bytes.Length == 0)
				{
					ms = new MemoryStream();
					sourceImage.Save(ms, ImageFormat.Png);
					bytes = ms.ToArray();
				}
				ms.Close();
				((IDisposable)ms).Dispose();
				ms = null;
				GC.Collect();
			}

			if (bytes == null)
				throw new ApplicationException("Error saving image to metafile.");

			string hash = string.Empty;
			try
			{
				// Get a hash code for the thing (or a random number if this fails).
				if (sourceImage.Palette != null && sourceImage.Palette.Entries.Length != 0)
				{
					hash += sourceImage.Palette.Flags;
					for (int i = 0; i < sourceImage.Palette.Entries.Length; i++)
					{
						if (sourceImage.Palette.Entries[i] != System.Drawing.Color.Black)
							hash += sourceImage.Palette.Entries[i].ToArgb();
					}
				}
			}
			catch (Exception)
			{
				if (rnd == null)
					rnd = new Random();

				int randomNumber = rnd.Next();
				hash = "NOTFOUND" + randomNumber;
			}

			string hashKey;
			// The key combines format, size, resolution, pixel format, byte count, palette summary
			// and the instance hash code, so the same image object is recognized when added again.
			hashKey = string.Format("{0},{1},{2},{3},{4},{5},{6},{7}{8}", sourceImage.RawFormat.ToString(), sourceImage.Width, sourceImage.Height, sourceImage.HorizontalResolution, sourceImage.VerticalResolution, sourceImage.PixelFormat, bytes.Length, hash, sourceImage.GetHashCode());

			ImageInfo imgInfo = new ImageInfo(hashKey, bytes, -1);

			// Image size is converted to twips through its DPI; for example, 300 pixels at 150 DPI
			// becomes 2880 twips.
			// libgdiplus gives a new bitmap a resolution of 0; it is taken at 96 DPI then.
			float dpiX = sourceImage.HorizontalResolution > 0 ? sourceImage.HorizontalResolution : 96f;
			float dpiY = sourceImage.VerticalResolution > 0 ? sourceImage.VerticalResolution : 96f;
			imgInfo.PixelWidth = (int)(sourceImage.Width / dpiX * 1440f);
			imgInfo.PixelHeight = (int)(sourceImage.Height / dpiY * 1440f);

			int pictIdx = pictureStore.Add(imgInfo);

			hashValue = hashKey;
			pictIndex = pictIdx;
		}

		private void MergeImageInfo(int curPos, int picOffSet, int imageIndex, System.Drawing.Size pictSize)
		{
			// The first record is stored as given; later calls reuse the last record object, which
			// is added again with new values.
			if (pictureRecords.Count == 0)
			{
				pictureRecords.Add(new ImagePlacement(curPos,imageIndex));
				return;
			}
			ImagePlacement prevMerge = (ImagePlacement) pictureRecords[pictureRecords.Count - 1];

			int prevImageIdx = prevMerge.ImageIndex;

			ImageInfo prevImgInfo = pictureStore[prevImageIdx];
			int photoOffSet = -1;
			if (prevImgInfo != null) photoOffSet = prevImgInfo.ImagePosition;
			if (photoOffSet == -1)
				photoOffSet = pictureStore.ConvertImage(prevImgInfo.ImageHash, prevImageIdx, pictSize);
			prevMerge.ImageIndex = imageIndex;
			prevMerge.StartPosition = curPos;
			pictureRecords.Add(prevMerge);
		}

		private void MergeImageData(byte[] rtfBytes, Stream outputStream)
		{	
			if(pictureRecords==null) return;
			int arrLen = pictureRecords.Count;
			int pos=0;
			for (int count = 0; count < arrLen; count ++)
			{
				ImagePlacement info = (ImagePlacement)pictureRecords[count];
				ImagePlacement nextInfo = GetNextMergeInfo(count+1);
				int imgIdx = info.ImageIndex;
				// Record positions are relative to the page content and are moved by the content
				// offset to positions in the full RTF bytes.
				int pictureStart = info.StartPosition + this.contentOffset;
				byte[] firstPart = null;
				byte[] secondPart = null;
				// first block
				firstPart = new byte[pictureStart - pos];
				Array.Copy(rtfBytes, pos, firstPart, 0, firstPart.Length);
				outputStream.Write(firstPart, 0, firstPart.Length);

				//move to the begginning of second block
				pos = pictureStart;

				byte[] srcbuf = this.pictureStore[imgIdx].ConvertedBytes;
				outputStream.Write(srcbuf, 0, srcbuf.Length); // picture block

				// merge third block
				if (nextInfo.StartPosition == -1)
				{// last island
					// After the last picture, everything from its position to the end of the RTF
					// bytes is written.
					secondPart = new byte[rtfBytes.Length - pictureStart];
					Array.Copy(rtfBytes, pictureStart, secondPart, 0, secondPart.Length);
					outputStream.Write(secondPart, 0, secondPart.Length);
				}
				else
				{
					secondPart = new byte[nextInfo.StartPosition + this.contentOffset - pictureStart];
					Array.Copy(rtfBytes, pictureStart, secondPart, 0, secondPart.Length);
				}
			}
		}
		
		private ImagePlacement GetNextMergeInfo(int nextIndex)
		{
			// A record with start -1 marks the end of the list.
			if(nextIndex >= pictureRecords.Count) 
				return new ImagePlacement(-1,-1);
			return (ImagePlacement)pictureRecords[nextIndex];
		}

		private void OutputShapeHeader(RtfHelper rtfGen, PageObject pObject)
		{
			rtfGen.WriteRaw("{\\shp ");
			rtfGen.WriteRaw("{\\shpinst");
			RtfCellPadding shapeBounds;
			shapeBounds.Left = pObject.Bounds.Left;
			shapeBounds.Top = pObject.Bounds.Top;
			shapeBounds.Right = pObject.ClipBounds.Width + pObject.Bounds.Left;
			shapeBounds.Bottom = pObject.ClipBounds.Height + pObject.Bounds.Top;

			// RTF shape colors are packed as blue, green, red; for example, pure red becomes 255.
			int fillColor	= (pObject.BackColor.B << 16) | (pObject.BackColor.G << 8) | pObject.BackColor.R;
			// An empty background writes -1 for the fill color and turns the fill flag off.
			if(pObject.BackColor == Color.Empty) fillColor = -1;
			RtfCellLayout shapeProperties;
			shapeProperties.Left = 0xCA; // Metafile shape
			shapeProperties.Bottom = fillColor;
			shapeProperties.Width	= 1;
			if(pObject.BackColor == Color.Empty) shapeProperties.Width = 0;
			shapeProperties.Top = 0;
			shapeProperties.Right = 0;
			shapeProperties.Height = 0;
			shapeProperties.PaddingLeft = 0;
			shapeProperties.PaddingTop = 0;
			shapeProperties.PaddingRight = -1;
			shapeProperties.PaddingBottom = -1;
			shapeProperties.SpacingLeft = 0;
			shapeProperties.SpacingTop = -1;
			shapeProperties.SpacingRight = pObject.ColumnIndex;

			if(pObject.Border!=null && pObject.Border.Color!=Color.Empty)
			{
				bool hasBorderColor = (pObject.Border.Color.R != 0) && (pObject.Border.Color.G != 0) && (pObject.Border.Color.B != 0);
				if (hasBorderColor)
				{
					int newVal = (pObject.Border.Color.B << 16) | (pObject.Border.Color.G << 8) | pObject.Border.Color.R ;
					shapeProperties.PaddingRight = newVal;
					// 12700 units per point gives a one point border line.
					shapeProperties.PaddingBottom = 1 * 12700;
					shapeProperties.SpacingLeft = 1;
				}
			}
		
			string align = string.Empty;
			switch (pObject.Alignment)
			{
				case  TextAlignment.Right:
					align = "\\qr"; 
					break;
				case TextAlignment.Center :
					align = "\\qc";
					break;
				case TextAlignment.Left:
				case TextAlignment.Justify:
					break;
			}
			rtfGen.WriteRaw(rtfGen.BuildShapeProperties(shapeBounds, shapeProperties));

			rtfGen.WriteRaw("{\\shptxt ");
			rtfGen.WriteRaw(align);
		}

		private void OutputShapeFooter(RtfHelper rtfGen)
		{
			rtfGen.WriteRaw(" }");
			rtfGen.WriteRaw("}");
			rtfGen.WriteRaw("}");
		}

		private void OutputShapeCustomRect(RtfHelper rtfGen, PageObject pObject, int shapeType)
		{
			rtfGen.WriteRaw("{\\shp ");
			rtfGen.WriteRaw("{\\shpinst");
			RtfCellPadding shapeBounds;
			// The shape bounds are shifted by one inch in each field from the clip bounds.
			shapeBounds.Left = pObject.ClipBounds.X - 1440;
			shapeBounds.Top = pObject.ClipBounds.Y - 1440;
			shapeBounds.Right = pObject.ClipBounds.Width - 1440;
			shapeBounds.Bottom = pObject.ClipBounds.Height - 1440;

			int lineColor = (pObject.ForeColor.B << 16) | (pObject.ForeColor.G << 8) | pObject.ForeColor.R;

			int fillColor = (pObject.BackColor.B << 16) | (pObject.BackColor.G << 8) | pObject.BackColor.R;
			if(pObject.BackColor == Color.Empty) fillColor = -1;
			RtfCellLayout shapeProperties;
			shapeProperties.Left = shapeType; // rect shape
			shapeProperties.Width = 1;
			shapeProperties.Top = 0;
			shapeProperties.Right = 0;
			shapeProperties.Height = 0;
			shapeProperties.PaddingLeft = 0;
			shapeProperties.PaddingTop = 0;
			shapeProperties.SpacingTop = -1;
			shapeProperties.PaddingRight = -1;
			shapeProperties.Bottom = -1;
			if (shapeType == 0x14)
			{
				shapeProperties.PaddingRight = lineColor;
				shapeProperties.Bottom = -1;
			}
			else if ((shapeType == 0x01) || (shapeType == 0x02) || (shapeType == 0x03))
			{
				shapeProperties.PaddingRight = lineColor;
				shapeProperties.Bottom = fillColor;
			}
			// The line width is the row index in half points, 6350 units each.
			shapeProperties.PaddingBottom = pObject.RowIndex * 12700/2;
			shapeProperties.SpacingLeft = 1;
			shapeProperties.SpacingRight = pObject.ColumnIndex;

			rtfGen.WriteRaw(rtfGen.BuildShapeProperties(shapeBounds, shapeProperties));
			rtfGen.WriteRaw("}");
			rtfGen.WriteRaw("}");
		}

		private string OutputShapeCustomText(RtfHelper rtfGen, PageObject pObject, int shapeType)
		{
			StringBuilder outputText = new StringBuilder();

			outputText.Append("{\\shp ");
			outputText.Append("{\\shpinst");
			RtfCellPadding shapeBounds;
			shapeBounds.Left = pObject.ClipBounds.X;
			shapeBounds.Top = pObject.ClipBounds.Y;
			shapeBounds.Right = pObject.ClipBounds.Right;
			shapeBounds.Bottom = pObject.ClipBounds.Bottom;

			RtfCellLayout shapeProperties;
			shapeProperties.Left = shapeType;
			shapeProperties.Width = 1;
			shapeProperties.Top = 0;
			shapeProperties.Right = 0;
			shapeProperties.Height = 0;
			shapeProperties.PaddingLeft = 0;
			shapeProperties.PaddingTop = 0;
			shapeProperties.SpacingTop = -1;
			shapeProperties.PaddingRight = -1;
			shapeProperties.Bottom = -1;
			shapeProperties.PaddingBottom = -1;
			shapeProperties.SpacingLeft = 1;
			shapeProperties.SpacingRight = pObject.ColumnIndex;

			outputText.Append(rtfGen.BuildShapeProperties(shapeBounds, shapeProperties));

			return outputText.ToString();
		}

		private string GetShapeFooter()
		{
			string retStr = "}}{\\sp{\\sn pibFlags}{\\sv 2}}{\\sp{\\sn fLine}{\\sv 0}}{\\sp{\\sn fLayoutInCell}{\\sv 1}}}}";
			return retStr;
		}

		private void OutputShapeFrame(RtfHelper rtfGen, PageObject pageObject)
		{
			string tempResult = rtfGen.BuildCharacterSpacing(pageObject.ScaleX, pageObject.ScaleY);
			if (tempResult == null || tempResult.Length == 0) return;
			rtfGen.WriteRaw(tempResult);
		}

		void IDocumentExport.Export(Document.Document document, IOutputHtml outputHandler, string pageRange)
		{
			// This interface overload has no RTF meaning and always throws.
			throw new NotImplementedException("Can only be called from HtmlExport");
		}
		#endregion
	}
}

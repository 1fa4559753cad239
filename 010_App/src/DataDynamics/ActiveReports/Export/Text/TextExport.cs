/*
 * Converts a report document to plain text and writes it page by page to a file or stream. The
 * stream overload creates one StringFormat and one measuring Graphics. WritePages passes both,
 * with a reused buffer, to RenderPage for each selected page. RenderPage translates the canvas
 * items into positioned objects measured in twips. It groups them into vertical bands, splits each
 * band into rows by vertical overlap, and orders rows top-down and items left to right. Text items
 * in a row are joined by TextDelimiter, rows end in CRLF, and PageDelimiter goes between pages.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;

using PageRanges;
using App.Rendering;
using App.Support;

using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Html;
using UnitConverter = App.Support.UnitConverter;

namespace DataDynamics.ActiveReports.Export.Text {
	public sealed class TextExport : Component, IDocumentExport {
		private const string DefaultPageDelimiter = "";
		private const string DefaultTextDelimiter = ",";
		private const bool DefaultSuppressEmptyLines = true;

		private static readonly Encoding DefaultEncoding = Encoding.ASCII;

		private Encoding encoding;
		private string pageDelimiter;
		private string textDelimiter;
		private bool suppressEmptyLines;

		/// <summary>
		/// Typographic format without wrapping, so each text is measured as a single unbroken line.
		/// </summary>
		private static StringFormat CreateStringFormat() {
			StringFormat format = new StringFormat(StringFormat.GenericTypographic);
			format.FormatFlags |= StringFormatFlags.NoWrap;
			return format;
		}

		public TextExport() {
			encoding = DefaultEncoding;
			pageDelimiter = DefaultPageDelimiter;
			textDelimiter = DefaultTextDelimiter;
			suppressEmptyLines = DefaultSuppressEmptyLines;
		}

		[Browsable(false)]
		public Encoding Encoding {
			get {
				return encoding;
			}
			// Null is rejected here, while the delimiters below turn null into an empty string.
			set {
				if (value == null) {
					throw new ArgumentNullException("Encoding");
				}
				encoding = value;
			}
		}

		[DefaultValue(DefaultPageDelimiter)]
		public string PageDelimiter {
			get {
				return pageDelimiter;
			}
			set {
				if (value == null) {
					pageDelimiter = "";
					return;
				}
				pageDelimiter = value;
			}
		}

		[DefaultValue(DefaultTextDelimiter)]
		public string TextDelimiter {
			get {
				return textDelimiter;
			}
			set {
				if (value == null) {
					textDelimiter = "";
					return;
				}
				textDelimiter = value;
			}
		}

		[DefaultValue(DefaultSuppressEmptyLines)]
		public bool SuppressEmptyLines {
			get {
				return suppressEmptyLines;
			}
			set {
				suppressEmptyLines = value;
			}
		}

		public void Export(Document.Document document, string filePath, string pageRange) {
			if (document == null) {
				throw new ArgumentNullException("document");
			}
			if (filePath == null) {
				throw new ArgumentNullException("filePath");
			}
			// Relative paths are resolved to full paths first, and any resolution failure is
			// rethrown as an ArgumentException. FileMode.Create truncates an existing file.
			if (string.Empty == filePath) {
				throw new ArgumentException(StringResources.GetString("ArgumentCannotBeEmpty"), "filePath");
			}
			try {
				if (!Path.IsPathRooted(filePath)) {
					filePath = Path.GetFullPath(filePath);
				}
			} catch (Exception ex) {
				throw new ArgumentException(StringResources.GetString("BadRelativePath"), "filePath", ex);
			}
			FileIOPermission permission = new FileIOPermission(FileIOPermissionAccess.Write, filePath);
			permission.Demand();
			using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite)) {
				Export(document, stream, pageRange);
			}
		}

		public void Export(Document.Document document, string filePath) {
			Export(document, filePath, string.Empty);
		}

		public void Export(Document.Document document, Stream outputStream) {
			Export(document, outputStream, string.Empty);
		}

		public void Export(Document.Document document, Stream outputStream, string pageRange) {
			if (document == null) {
				throw new ArgumentNullException("document");
			}
			if (outputStream == null) {
				throw new ArgumentNullException("outputStream");
			}
			// The writer is flushed but never disposed, so the caller's stream stays open.
			// Disposal errors in finally are swallowed so they cannot replace an exception from
			// the export itself.
			StringFormat stringFormat = null;
			Graphics referenceGraphics = null;
			try {
				stringFormat = CreateStringFormat();
				referenceGraphics = App.Drawing.ClipGeometry.CreateMeasureGraphics();
				StreamWriter writer = new StreamWriter(outputStream, Encoding);
				WritePages(document, pageRange, referenceGraphics, stringFormat, writer);
				writer.Flush();
			} finally {
				try {
					if (stringFormat != null) {
						stringFormat.Dispose();
					}
				} catch (Exception) {
				}
				try {
					if (referenceGraphics != null) {
						referenceGraphics.Dispose();
					}
				} catch (Exception) {
				}
			}
		}

		private void WritePages(Document.Document document, string pageRange, Graphics referenceGraphics, StringFormat stringFormat, StreamWriter outputStream) {
			Hashtable pageMap = new Hashtable();
			// Only pages chosen by pageRange are written. The buffer is written and cleared after
			// each page, so it holds one page at a time.
			Page[] pages = PageRangeParser.GetPagesMapped(pageRange, document, pageMap);
			StringBuilder buffer = new StringBuilder(4096);
			if (pages != null) {
				Page page;
				bool isLastPage = false;
				for (int pageNo = 0; pageNo < pages.Length; pageNo++) {
					page = pages[pageNo];
					isLastPage = pageNo == pages.Length - 1;
					RenderPage(pageNo, isLastPage, page, buffer, referenceGraphics, stringFormat);
					// The delimiter goes between pages only. Three pages yield two delimiters.
					if (!isLastPage) {
						buffer.Append(PageDelimiter);
					}
					outputStream.Write(buffer.ToString());
					buffer.Length = 0;
				}
			}
		}

		/// <summary>
		/// Builds one red text object from the page's evaluation message, using the last font in
		/// the page's font table.
		/// </summary>
		private void AddEvaluationMessage(CanvasItemTranslator.HandlerContext handlerContext, ArrayList pageObjects) {
			GraphicsState state = new GraphicsState(handlerContext.page);
			state.Reset();
			state.ForeColor = Color.Red;
			state.SelectFont((short)(handlerContext.page.Fonts.Count - 1));
			RectangleF bounds = handlerContext.page.EvaluationBounds;
			string message = "";
			// Message lines are joined with CRLF and then rewrapped to fit the evaluation bounds.
			foreach (string line in handlerContext.page.EvaluationMessage) {
				if (message == "") {
					message = line;
				} else {
					message = message + "\r\n" + line;
				}
			}
			float textWidth = 0f;
			string[] lines = ClipHelper.WrapTextLines(message, handlerContext.referenceGraphics, handlerContext.stringFormat, ref bounds, state, out textWidth);
			// If wrapping yields nothing, no object is added.
			if (lines == null || lines.Length == 0) {
				return;
			}
			// Bounds are shifted from page coordinates into the margin-relative space of the
			// translated objects before converting to twips.
			bounds.X -= handlerContext.page.Margins.Left;
			bounds.Y -= handlerContext.page.Margins.Top;
			bounds.Offset(handlerContext.pageObjectOffset);
			Rectangle twipsBounds = UnitConverter.InchesToTwipsRectangle(bounds);
			StringBuilder text = new StringBuilder();
			// Wrapped lines are concatenated without separators, so the message becomes a single
			// row of text.
			for (int i = 0; i < lines.Length; i++) {
				text.Append(lines[i]);
			}
			PageObject pageObject = new PageObject(0);
			pageObject.Bounds = twipsBounds;
			pageObject.FontIndex = (short)state.FontIndex;
			pageObject.Font = state.Font;
			pageObject.ForeColor = state.ForeColor;
			pageObject.BackColor = state.BackColor;
			pageObject.Alignment = state.HorizontalAlignment;
			pageObject.Value = text.ToString();
			pageObject.TextLength = text.Length;
			pageObjects.Add(pageObject);
		}

		private void RenderPage(int pageNo, bool isLastPage, Page page, StringBuilder buffer, Graphics referenceGraphics, StringFormat stringFormat) {
			CanvasItemTranslator.HandlerContext context = new CanvasItemTranslator.HandlerContext(page, referenceGraphics, stringFormat, PointF.Empty);
			IList pageObjects = CanvasItemTranslator.TranslateItems(context);
			// The page font is replaced before the message is added. pageObjects must be an
			// ArrayList for the cast to succeed.
			if (page.IsEval) {
				page.Font = new Font("Arial", 8f, FontStyle.Regular);
				AddEvaluationMessage(context, (ArrayList)pageObjects);
			}
			// A page with no objects contributes nothing to the buffer.
			if (pageObjects.Count < 1) {
				return;
			}
			MeasureTextWidths(pageObjects, referenceGraphics);
			ArrayList sorted = new ArrayList(pageObjects);
			sorted.Sort(PageObject.BottomAscComparer.Instance);
			int count = sorted.Count;
			ArrayList spans = new ArrayList();
			int index = count - 1;
			PageObjectList span = null;
			PageObject first;
			int top;
			bool startNewSpan;
			// Starting from the end of the BottomAscComparer order, each pass opens a band and
			// pulls in objects until one ends at or above the band's top plus 40 twips. That
			// object starts the next band. For example, with a band top of 800, an object with
			// bottom 830 starts a new band. An object with bottom 900 and top 700 joins the band
			// and lifts its top to 700.
			do {
				startNewSpan = false;
				first = (PageObject)sorted[index];
				top = first.Bounds.Top;
				span = new PageObjectList();
				span.Items.Add(first);
				for (int j = index - 1; j >= 0; j--) {
					PageObject other = (PageObject)sorted[j];
					if (other.Bounds.Bottom <= top + 40) {
						index = j;
						startNewSpan = true;
						break;
					}
					span.Items.Add(other);
					if (other.Bounds.Top < top) {
						top = other.Bounds.Top;
					}
				}
				// LastIndex and CurrentIndex record the band's top and the bottom of its first
				// object.
				span.LastIndex = top;
				span.CurrentIndex = first.Bounds.Bottom;
				spans.Add(span);
			} while (startNewSpan);

			PageLine line = null;
			ArrayList lines = new ArrayList();
			count = spans.Count;
			for (int s = 0; s < count; s++) {
				span = (PageObjectList)spans[s];
				span.SortByHeight();
				// Each pass takes the last item after SortByHeight as a new row and scans the rest
				// of the band for objects that fit. Unmatched objects seed later rows.
				while (true) {
					int last = span.Items.Count - 1;
					if (last < 0) {
						break;
					}
					line = new PageLine();
					lines.Add(line);
					line.Items.Add(span.GetObject(last));
					span.Items.RemoveAt(last);
					last--;
					for (int k = last; k >= 0; k--) {
						PageObject candidate = span.GetObject(k);
						int maxBottom = line.GetMaxBottom();
						// The candidate joins only if its vertical overlap with the row is at
						// least half the row's tallest height. For example, with height 200, a
						// bottom 60 away from the row's max bottom, and maxHeight 240: overlap is
						// 140, and 240 <= 280, so it qualifies.
						int overlap = Math.Abs(candidate.GetBottom() - maxBottom);
						overlap = candidate.GetHeight() - overlap;
						int maxHeight = line.GetMaxHeight();
						if (maxHeight <= overlap << 1) {
							line.SortByOrder();
							int m = 0;
							for (; m < line.Items.Count; m++) {
								PageObject item = line.GetItem(m);
								// A horizontal overlap above 20 percent with any row item keeps
								// the candidate out of this row.
								int percent = item.Bounds.Left > candidate.Bounds.Left ? item.GetOverlapPercent(candidate) : candidate.GetOverlapPercent(item);
								if (20 < percent) {
									break;
								}
							}
							if (m == line.Items.Count) {
								// Removing at k is safe because the scan moves toward lower
								// indexes.
								line.Items.Add(span.GetObject(k));
								span.Items.RemoveAt(k);
							}
						}
					}
				}
			}

			for (int r = 0; r < lines.Count; r++) {
				PageLine row = (PageLine)lines[r];
				int itemCount = row.Items.Count;
				if (row.Items.Count > 1) {
					row.Items.Sort(PageObject.LeftAscComparer.Instance);
				}
				// Order becomes the row's highest top and Position its height, which the gap
				// calculation below uses.
				row.Order = int.MaxValue;
				for (int q = 0; q < itemCount; q++) {
					if (row.Order > row.GetItem(q).Bounds.Top) {
						row.Order = ((PageObject)row.Items[q]).Bounds.Top;
					}
				}
				row.Position = row.GetMaxBottom() - row.Order;
			}
			lines.Sort(PageLine.OrderComparer.Instance);

			int lineCount = lines.Count;
			PageLine previous = null;
			for (int r = 0; r < lineCount; r++) {
				PageLine current = (PageLine)lines[r];
				// With suppression off, each full 160 twips between the previous row's bottom and
				// this row's top adds a blank line. For example, a gap of 400 gives 2.
				if (r != 0 && !SuppressEmptyLines) {
					int gap = current.Order - (previous.Order + previous.Position);
					int emptyLines = gap / 160;
					for (int g = 0; g < emptyLines; g++) {
						buffer.Append("\r\n");
					}
				}
				// Only text objects (ObjectType 0) are written. The delimiter comes before every
				// text item except the row's first.
				for (int itemCount = current.Items.Count, i = 0; i < itemCount; i++) {
					PageObject item = (PageObject)current.Items[i];
					if (item.ObjectType == 0) {
						if (i > 0) {
							buffer.Append(TextDelimiter);
						}
						string text = item.Value as string;
						if (text != null) {
							buffer.Append(text);
						}
					}
				}
				buffer.Append("\r\n");
				previous = current;
			}
			// Objects are disposed only after the page's text is complete.
			DisposeHelper.DisposeAll(pageObjects);
		}

		/// <summary>
		/// Stores each text object's width in twips, converting the measured pixels with the
		/// graphics' horizontal DPI. Null text gets width 0.
		/// </summary>
		private void MeasureTextWidths(IList pageObjects, Graphics referenceGraphics) {
			string text;
			SizeF size;
			foreach (PageObject pageObject in pageObjects) {
				if (pageObject.ObjectType == 0) {
					text = pageObject.Value as string;
					if (text == null) {
						pageObject.TextWidth = 0;
					} else {
						size = referenceGraphics.MeasureString(text, pageObject.Font);
						pageObject.TextWidth = UnitConverter.PixelsToTwipsAtDpi(size.Width, referenceGraphics.DpiX);
					}
				}
			}
		}

		/// <summary>
		/// The HTML-handler overload is not supported here and always throws.
		/// </summary>
		void IDocumentExport.Export(Document.Document document, IOutputHtml outputHandler, string pageRange) {
			throw new NotSupportedException("Can only be called from HtmlExport");
		}
	}

	[Serializable]
	public class TextExportException : ApplicationException {
		public TextExportException(string message) : base(message) {
		}

		public TextExportException(string message, Exception innerException) : base(message, innerException) {
		}

		/// <summary>
		/// Deserialization constructor, required for the exception to cross serialization
		/// boundaries.
		/// </summary>
		public TextExportException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}
	}
}

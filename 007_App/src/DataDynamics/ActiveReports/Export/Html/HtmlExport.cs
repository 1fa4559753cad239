/*
 * Converts a report document's pages into HTML markup and hands each finished HTML document to an
 * output handler. The public Export overloads check their arguments, choose a file-based or
 * stream-based handler, and all end in one core Export method. That method maps a page range to
 * pages and writes them either as one HTML document per page or as a single document. For each
 * page, CollectPageItems replays the page's canvas commands through a running DrawState to build
 * text, image, background and table items, attaches bookmarks to the nearest items, and hands the
 * items to a renderer that writes nested divs. A bookmarks list and a frameset page may follow,
 * and the handler's Finish call comes last.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Drawing.Printing;
using System.Text;
using System.Web.UI;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Export;
using DataDynamics.ActiveReports.Document;

using App.Drawing;
using App.Text;
using HtmlRendering;
using Imaging;
using PageRanges;

#pragma warning disable
namespace DataDynamics.ActiveReports.Export.Html
{
	using Image = System.Drawing.Image;
	using UnitConverter = Imaging.UnitConverter;
	/// <summary>
	/// Export settings are plain properties that are read during each Export call, so changing them
	/// between calls changes only later output. The checkbox image cache is static and is shared by
	/// every instance.
	/// </summary>
	public sealed class HtmlExport : Component, IDocumentExport
	{
		#region constructors

		/// <summary>
		/// The CharacterSet assignment must stay, because its setter is the only place m_encoding
		/// is set, and every StreamWriter in this class is built with m_encoding.
		/// </summary>
		public HtmlExport()
		{
			this.CharacterSet = HtmlCharacterSet.UnicodeUtf8;
			this.IncludePageMargins = false;
			this.RemoveVerticalSpace = false;
			this.MultiPage = false;
			this.BookmarkStyle = BookmarkStyle.Html;
			this.CreateFramesetPage = false;
			this.IncludeHtmlHeader = true;
			this.m_title = "ActiveReports Document";
		}
		#endregion constructors

		#region IDocumentExport members

		/// <summary>
		/// Exports the whole document to a file by passing an empty range string to the
		/// range-taking overload.
		/// </summary>
		public void Export(Document.Document document, string filePath)
		{
			this.Export(document, filePath, string.Empty);
		}

		/// <summary>
		/// A null path throws ArgumentNullException and an empty path throws ArgumentException,
		/// both before any handler is created. The OutputHtmlFiles handler also receives this
		/// exporter.
		/// </summary>
		public void Export(Document.Document document, string filePath, string pagesRange)
		{
			if( document == null )
				throw new ArgumentNullException("document");
			if( filePath == null )
				throw new ArgumentNullException("filePath");
			if( filePath.Length < 1 )
				throw new ArgumentException("filePath");

			IOutputHtml outputHandler = new OutputHtmlFiles(filePath, this);

			this.Export(document, outputHandler, pagesRange);
		}

		/// <summary>
		/// The stream variant wraps the stream in an HtmlMultiPartOutput named after the document.
		/// This handler type also changes the bookmark hrefs, which then carry no '#' fragment.
		/// </summary>
		public void Export(Document.Document document, Stream outputStream, string pagesRange)
		{
			if( document == null )
				throw new ArgumentNullException("document");
			if( outputStream == null )
				throw new ArgumentNullException("outputStream");

			IOutputHtml outputHandler = new HtmlMultiPartOutput(outputStream, document.Name);

			this.Export(document, outputHandler, pagesRange);
		}

		/// <summary>
		/// Passes a null page range on, where the file overload passes an empty string.
		/// </summary>
		public void Export(Document.Document document, Stream outputStream)
		{
			this.Export(document, outputStream, null);
		}

		#endregion IDocumentExport members

		/// <summary>
		/// Any handler can be supplied directly here. If the range yields no pages, the method
		/// returns before anything is written and Finish is not called. Bookmark links are gathered
		/// into the local links list, and their Url values are filled in only after the handler has
		/// named the page file that holds them.
		/// </summary>
		public void Export(Document.Document document,
		                   IOutputHtml outputHandler,
		                   string pageRange)
		{
			ArrayList links = new ArrayList();
			IList addBookmarksToPageItems = null;
			string bookmarksFileName = "";
			string mainHtmlPage = "";
			Hashtable pageNumbers = new Hashtable();
			// GetPagesMapped fills pageNumbers, but nothing later in this method reads it.
			Document.Page[] pages = PageRangeParser.GetPagesMapped(pageRange, document, pageNumbers);
			if( pages == null || pages.Length < 1 )
				return;

			// In multi-page mode each page gets its own memory stream, header, style block and
			// handler call. Only the first returned name is kept as mainHtmlPage, which is the
			// page the frameset opens with.
			if( MultiPage )
			{
				for( int i = 0; i < pages.Length; i++ )
				{
					MemoryStream htmlSW = new MemoryStream();
					StreamWriter htmlStream = new StreamWriter(htmlSW, m_encoding);
					HtmlTextWriter htmlWriter = new HtmlTextWriter(htmlStream);

					addBookmarksToPageItems = null;
					if( IncludeHtmlHeader )
						WriteHeaderUptoBodyStartTag(htmlWriter, true);

					Document.Page page = pages[i];

					HtmlRenderContext renderContext = new HtmlRenderContext(htmlWriter, outputHandler, new ImageCache(), page, IncludePageMargins, RemoveVerticalSpace);
					WriteDocumentStyles(htmlWriter, page);
					// Only the last page is rendered without page-break-after. With three pages,
					// pages 0 and 1 get the break and page 2 does not.
					if( i != pages.Length - 1 )
						addBookmarksToPageItems = RenderPageHtml(page, renderContext, i, true);
					else
						addBookmarksToPageItems = RenderPageHtml(page, renderContext, i, false);

					if( IncludeHtmlHeader )
					{
						htmlWriter.RenderEndTag(); //close body
						htmlWriter.RenderEndTag(); //close html
					}
					htmlWriter.Flush();

					// The returned string names the stored page. It becomes the href target of
					// every bookmark that sits on this page.
					string mainHtml = outputHandler.OutputHtmlData(
						new HtmlOutputInfoArgs(HtmlOutputKind.HtmlPage, htmlSW)
					);
					if( mainHtmlPage == "" )
						mainHtmlPage = mainHtml;

					// Bookmarks from every page are gathered into one list, and each one points at
					// the file of its own page. A single bookmarks document is then written after
					// the loop.
					if( BookmarkStyle != BookmarkStyle.NoBookmarks
					    && addBookmarksToPageItems != null
					    && addBookmarksToPageItems.Count > 0 )
					{
						foreach( PageBookmark link in addBookmarksToPageItems )
						{
							link.Url = mainHtml;
							links.Add(link);
						}
					}
				}

				if( links != null && links.Count > 0 )
					bookmarksFileName = OutputBookmarksDataToHtml(links, outputHandler);
			}
			else // all into one page
			{
				// In single-document mode the one style block is taken from pages[0], so the @page
				// size and margins of the first page apply to the whole output.
				MemoryStream htmlSW = new MemoryStream();
				StreamWriter htmlStream = new StreamWriter(htmlSW, m_encoding);
				HtmlTextWriter htmlWriter = new HtmlTextWriter(htmlStream);

				if( IncludeHtmlHeader )
					WriteHeaderUptoBodyStartTag(htmlWriter, true);

				WriteDocumentStyles(htmlWriter, pages[0]);

				for( int i = 0; i < pages.Length; i++ )
				{
					addBookmarksToPageItems = null;
					Document.Page page = pages[i];

					HtmlRenderContext renderContext = new HtmlRenderContext(htmlWriter, outputHandler, new ImageCache(), page, IncludePageMargins, RemoveVerticalSpace);
					if( i != pages.Length - 1 )
						addBookmarksToPageItems = RenderPageHtml(page, renderContext, i, true);
					else
						addBookmarksToPageItems = RenderPageHtml(page, renderContext, i, false);

					// RenderPageHtml returns null when bookmarks are off, so this collects only
					// when a bookmark style is active.
					if( addBookmarksToPageItems != null && addBookmarksToPageItems.Count > 0 )
						links.AddRange(addBookmarksToPageItems);
				}

				if( IncludeHtmlHeader )
				{
					htmlWriter.RenderEndTag(); //close body
					htmlWriter.RenderEndTag(); //close html
				}
				htmlWriter.Flush();

				string mainHtml = outputHandler.OutputHtmlData(
					new HtmlOutputInfoArgs(HtmlOutputKind.HtmlPage, htmlSW)
				);

				mainHtmlPage = mainHtml;

				// Every link points at the same single document, and the name is known only after
				// the handler call above.
				if( BookmarkStyle != BookmarkStyle.NoBookmarks && links.Count > 0 )
				{
					foreach( PageBookmark link in links )
						link.Url = mainHtml;

					bookmarksFileName = OutputBookmarksDataToHtml(links, outputHandler);
				}
			}

			// If no bookmarks were written, bookmarksFileName is still the empty string, and the
			// toc frame gets an empty src.
			if( CreateFramesetPage )
				OutputFramesetHtml(mainHtmlPage, bookmarksFileName, outputHandler);

			// Finish is called only after the pages, the bookmarks and the frameset have all been
			// handed over.
			outputHandler.Finish();
		}

		private void WriteDocumentStyles(HtmlTextWriter htmlWriter, Document.Page page)
		{
			NumberFormatInfo defaultNumberFormat = NumberFormatInfo.InvariantInfo;

			htmlWriter.RenderBeginTag(HtmlTextWriterTag.Style);

			float width = page.Width;
			float height = page.Height;
			if( page.Units == Document.Units.Document )
			{
				width = UnitConverter.ToInches((int) width);
				height = UnitConverter.ToInches((int) height);
			}

			htmlWriter.Write("@page{");
			htmlWriter.Write("size: {0}in {1}in;" +
			                 "margin-top:{2}in;margin-left:{3}in;" +
			                 "margin-right:{4}in;margin-bottom:{5}in;",
			                 width.ToString(defaultNumberFormat), height.ToString(defaultNumberFormat),
			                 page.Margins.Top.ToString(defaultNumberFormat),
			                 page.Margins.Left.ToString(defaultNumberFormat),
			                 page.Margins.Right.ToString(defaultNumberFormat),
			                 page.Margins.Bottom.ToString(defaultNumberFormat));

			htmlWriter.Write("}");

			htmlWriter.RenderEndTag();
		}

		/// <summary>
		/// Adds one text item in red 8pt Arial at EvaluationBounds, holding all evaluation messages
		/// joined by CRLF. For example, the messages "A" and "B" become "A\r\nB". The item goes at
		/// the end of the page's item list.
		/// </summary>
		private void WriteDocumentHeader(Document.Page page, PageItemCollection pageItems)
		{
			DrawState style = new DrawState(page);
			style.ResetState();
			style.LineColor = Color.Red;
			style.Font = new Font("Arial", 8, FontStyle.Regular);

			string tmpText = "";
			foreach( string ms in page.EvaluationMessage )
			{
				if( tmpText == "" )
					tmpText = ms;
				else
					tmpText += ("\r\n" + ms);
			}

			TextItem message = new TextItem(page.EvaluationBounds, style, tmpText);
			pageItems.Add(message);
		}

		/// <summary>
		/// Returns the PageBookmark list for the page, or null. A page with no items writes nothing
		/// at all, so it gets no div and no page break. HtmlTextWriter applies queued style
		/// attributes to the next RenderBeginTag, so each AddStyleAttribute must come before the
		/// tag it belongs to.
		/// </summary>
		private IList RenderPageHtml(Document.Page page,
		                             HtmlRenderContext renderContext,
		                             int uniquePageNumber,
		                             bool appendPageBreak)
		{
			PageItemCollection pageItems = CollectPageItems(page);
			// The evaluation text is added before the count check, so a page whose only content is
			// that message still renders.
			if( page.IsEval )
			{
				WriteDocumentHeader(page, pageItems);
			}

			int itemsCount = pageItems.Count;
			if( itemsCount < 1 )
				return null;

			NumberFormatInfo defaultNumberFormat = NumberFormatInfo.InvariantInfo;
			IList addBookmarksToPageItems = null;

			// Bookmarks are attached to the items before rendering, so they are already in place
			// when the renderer walks the items.
			if( BookmarkStyle != BookmarkStyle.NoBookmarks )
			{
				addBookmarksToPageItems = CreatePageBookmarkDataToPageItems(pageItems, page, uniquePageNumber);
			}

			renderContext.HtmlWriter.AddStyleAttribute("page-break-inside", "avoid");

			if( appendPageBreak )
				renderContext.HtmlWriter.AddStyleAttribute("page-break-after", "always");

			renderContext.HtmlWriter.RenderBeginTag(HtmlTextWriterTag.Div);

			// When margins are excluded, items are shifted by the negated top-left margin. For
			// example, a 1in left margin and a 0.5in top margin give an offset of (-1, -0.5).
			PointF docPageMarginsOffset = PointF.Empty;
			if( !IncludePageMargins )
			{
				float offsetX = page.Margins.Left * (-1);
				float offsetY = page.Margins.Top * (-1);
				docPageMarginsOffset = new PointF(offsetX, offsetY);
			}

			if( OutputType == HtmlOutputType.LegacyHtml )
			{
				HtmlPageRenderer str = new HtmlPageRenderer(renderContext);
				str.RenderPageItems(pageItems, docPageMarginsOffset);
			}
			else
			{
				// The non-legacy path nests a relatively positioned div sized to the page in
				// inches. For example, an 8.5x11 page with 1in margins and margins excluded gives
				// a 6.5in x 9in div.
				string cssPropValue;

				HtmlTextWriter divWriter = renderContext.HtmlWriter;
				divWriter.AddStyleAttribute("position", "relative");

				float w = page.Width;
				float h = page.Height;
				if( page.Units == Document.Units.Document )
				{
					w = UnitConverter.ToInches((int) w);
					h = UnitConverter.ToInches((int) h);
				}

				if( !IncludePageMargins )
				{
					w -= page.Margins.Left + page.Margins.Right;
					h -= page.Margins.Top + page.Margins.Bottom;
				}

				cssPropValue = w.ToString(defaultNumberFormat) + "in";
				divWriter.AddStyleAttribute(HtmlTextWriterStyle.Width, cssPropValue);
				cssPropValue = h.ToString(defaultNumberFormat) + "in";
				divWriter.AddStyleAttribute(HtmlTextWriterStyle.Height, cssPropValue);

				divWriter.RenderBeginTag(HtmlTextWriterTag.Div);

				HtmlPageItemRenderer str = new HtmlPageItemRenderer(renderContext);
				str.RenderPageItems(pageItems, docPageMarginsOffset);

				divWriter.RenderEndTag();
			}

			// Closes the outer div, which carries the page-break styles.
			renderContext.HtmlWriter.RenderEndTag();

			return addBookmarksToPageItems;
		}

		/// <summary>
		/// Writes the bookmarks as a ul of li/a links and returns the name the handler gives the
		/// stored document.
		/// </summary>
		private string OutputBookmarksDataToHtml(ArrayList bookmarks,
		                                         IOutputHtml outputHandler)
		{
			MemoryStream htmlSW = new MemoryStream();
			StreamWriter htmlStream = new StreamWriter(htmlSW, m_encoding);
			HtmlTextWriter htmlWriter = new HtmlTextWriter(htmlStream);

			if( IncludeHtmlHeader )
				WriteHeaderUptoBodyStartTag(htmlWriter, true);

			htmlWriter.RenderBeginTag(HtmlTextWriterTag.Ul);
			// The href gets a '#BookmarkName' fragment for every handler except
			// HtmlMultiPartOutput, which is given the bare Url.
			bool fix = true;
			if( outputHandler is HtmlMultiPartOutput )
				fix = false;

			// In frameset mode each link gets target="page", the name OutputFramesetHtml gives to
			// the content frame, so a click opens the bookmark in that frame.
			if( CreateFramesetPage )
			{
				foreach( PageBookmark pi in bookmarks )
				{
					htmlWriter.RenderBeginTag(HtmlTextWriterTag.Li);
					// The li tag is opened first, so the href queued here applies to the a tag and
					// not to the li.
					if( fix )
						htmlWriter.AddAttribute(HtmlTextWriterAttribute.Href, pi.Url + "#" + pi.BookmarkName, false);
					else
						htmlWriter.AddAttribute(HtmlTextWriterAttribute.Href, pi.Url, false);
					htmlWriter.AddAttribute(HtmlTextWriterAttribute.Target, "page");
					htmlWriter.RenderBeginTag(HtmlTextWriterTag.A);
					htmlWriter.Write(pi.Caption);
					htmlWriter.RenderEndTag();
					htmlWriter.RenderEndTag();
				}
			}
			else //links from bookmrks file to given urls
			{
				foreach( PageBookmark pi in bookmarks )
				{
					htmlWriter.RenderBeginTag(HtmlTextWriterTag.Li);
					if( fix )
						htmlWriter.AddAttribute(HtmlTextWriterAttribute.Href, pi.Url + "#" + pi.BookmarkName, false);
					else
						htmlWriter.AddAttribute(HtmlTextWriterAttribute.Href, pi.Url, false);
					htmlWriter.RenderBeginTag(HtmlTextWriterTag.A);
					htmlWriter.Write(pi.Caption);
					htmlWriter.RenderEndTag();
					htmlWriter.RenderEndTag();
				}
			}

			htmlWriter.RenderEndTag();

			if( IncludeHtmlHeader )
			{
				htmlWriter.RenderEndTag(); //close body
				htmlWriter.RenderEndTag(); //close html
			}

			htmlWriter.Flush();

			return outputHandler.OutputHtmlData(
				new HtmlOutputInfoArgs(HtmlOutputKind.Bookmarks, htmlSW)
			);
		}

		/// <summary>
		/// Writes the frameset document: the head without a body, then a 125px left frame named
		/// "toc" for the bookmarks and a frame named "page" for the content. Only the html element
		/// is closed at the end, because no body tag was opened.
		/// </summary>
		private void OutputFramesetHtml(string mainHtmlPage,
		                                string bookmarksFileName,
		                                IOutputHtml outputer)
		{
			MemoryStream htmlSW = new MemoryStream();
			StreamWriter htmlStream = new StreamWriter(htmlSW, m_encoding);
			HtmlTextWriter htmlWriter = new HtmlTextWriter(htmlStream);

			//frameset page
			if( IncludeHtmlHeader )
				WriteHeaderUptoBodyStartTag(htmlWriter, false);

			htmlWriter.AddAttribute(HtmlTextWriterAttribute.Cols, "125px,*", false);
			htmlWriter.RenderBeginTag(HtmlTextWriterTag.Frameset);

			htmlWriter.RenderBeginTag(HtmlTextWriterTag.Noframes);
			htmlWriter.Write("You must use a browser that can display frames to see this page.");
			htmlWriter.RenderEndTag();

			htmlWriter.AddAttribute(HtmlTextWriterAttribute.Src, bookmarksFileName);
			htmlWriter.AddAttribute(HtmlTextWriterAttribute.Name, "toc");
			htmlWriter.RenderBeginTag(HtmlTextWriterTag.Frame);
			htmlWriter.RenderEndTag();

			htmlWriter.AddAttribute(HtmlTextWriterAttribute.Src, mainHtmlPage);
			htmlWriter.AddAttribute(HtmlTextWriterAttribute.Name, "page");
			htmlWriter.RenderBeginTag(HtmlTextWriterTag.Frame);
			htmlWriter.RenderEndTag();

			htmlWriter.RenderEndTag();

			if( IncludeHtmlHeader )
				htmlWriter.RenderEndTag(); //close html

			htmlWriter.Flush();
			outputer.OutputHtmlData(new HtmlOutputInfoArgs(HtmlOutputKind.Frameset, htmlSW));
		}

		/// <summary>
		/// Opens html, writes a head with the title and a Content-Type meta charset, and may open
		/// body with zero margins. The html and body tags are left open, so callers must close them
		/// with RenderEndTag.
		/// </summary>
		private void WriteHeaderUptoBodyStartTag(HtmlTextWriter htmlWriter, bool openBodyTag)
		{
			htmlWriter.RenderBeginTag(HtmlTextWriterTag.Html);
			htmlWriter.RenderBeginTag(HtmlTextWriterTag.Head);

			//title
			htmlWriter.RenderBeginTag(HtmlTextWriterTag.Title);
			htmlWriter.Write(m_title);
			htmlWriter.RenderEndTag();

			//encoding
			htmlWriter.AddAttribute("HTTP-EQUIV", "Content-Type");
			htmlWriter.AddAttribute("CONTENT", "text/html; charset=" + CharacterSetToWebName());
			htmlWriter.RenderBeginTag(HtmlTextWriterTag.Meta);
			htmlWriter.RenderEndTag();

			htmlWriter.RenderEndTag();

			if( openBodyTag )
			{
				htmlWriter.AddAttribute("leftmargin", "0");
				htmlWriter.AddAttribute("topmargin", "0");
				htmlWriter.AddAttribute("marginheight", "0");
				htmlWriter.AddAttribute("marginwidth", "0");
				htmlWriter.RenderBeginTag(HtmlTextWriterTag.Body);
			}
		}

		/// <summary>
		/// Gives the charset name for the meta tag, using the same name per case as
		/// SetEncodingByHtmlCharacterSet, so the declared charset matches the writer encoding.
		/// UnicodeUtf16 falls to the default case and returns the web name of Encoding.Unicode.
		/// </summary>
		private string CharacterSetToWebName()
		{
			switch( m_htmlCharacterSet )
			{
				case HtmlCharacterSet.Big5:
					return DoubleByteCodec.CodePageWebName;
				case HtmlCharacterSet.EucJp:
					return ExtendedDbcsCodec.ExtendedWebName;
				case HtmlCharacterSet.HzGb2312:
					return ShiftJisCodec.ShiftJisWebName;
				case HtmlCharacterSet.Ibm850:
					return SimpleByteCodec.SimpleWebName;
				case HtmlCharacterSet.Iso2022Jp:
					return Iso2022JpEncoder.WebName;
				case HtmlCharacterSet.Iso2022Kr:
					return Iso2022KrEncoder.WebName;
				case HtmlCharacterSet.Iso8859_1:
					return Latin1Encoder.WebName;
				case HtmlCharacterSet.Iso8859_2:
					return TableEncoder.WebName;
				case HtmlCharacterSet.Iso8859_5:
					return SingleByteHtmlEncoder.Name;
				case HtmlCharacterSet.Iso8859_6:
					return SingleByteRawEncoder.AltName;
				case HtmlCharacterSet.Koi8r:
					return AsciiEncoder.AsciiName;
				case HtmlCharacterSet.Ksc5601:
					return DoubleByteEncoder.DoubleByteName;
				case HtmlCharacterSet.ShiftJis:
					return TextByteEncoder.FallbackText;
				case HtmlCharacterSet.UnicodeUtf8:
					return Encoding.UTF8.WebName;
				default:
					return m_encoding.WebName;
			}
		}

		/// <summary>
		/// Attaches each bookmark to the non-background item whose top edge is closest to the
		/// bookmark's offset. The test is strictly less-than, so ties go to the earlier item, and
		/// several bookmarks can land on the same item. For example, with item tops 1.0 and 2.5 and
		/// an offset of 2.0, the distances are 1.0 and 0.5, so the second item is picked. If every
		/// item is a BackgroundItem, index stays 0 and item 0 is used.
		/// </summary>
		private IList CreatePageBookmarkDataToPageItems(PageItemCollection pageItems,
		                                                Document.Page page,
		                                                int uniquePageNum)
		{
			int bookmarksCount = page.Bookmarks.Count;
			if( bookmarksCount <= 0 )
				return null;

			int itemsCount = pageItems.Count;
			if( itemsCount <= 0 )
				return null;

			ArrayList addedItems = new ArrayList();

			Document.Bookmark b = null;
			PageItem pi = null;

			float distance;
			int index = 0;
			for( int i = 0; i < bookmarksCount; i++ )
			{
				b = (Document.Bookmark)page.Bookmarks[i];

				distance = float.MaxValue;
				index = 0;

				for( int j = 0; j < itemsCount; j++ )
				{
					pi = pageItems[j];
					if( pi is BackgroundItem )
						continue;

					float newDistance = Math.Abs(pi.Bounds.Top - b.Offset);
					if( newDistance < distance )
					{
						distance = newDistance;
						index = j;
					}
				}

				pi = pageItems[index];
				PageBookmark ni = new PageBookmark(pi, b.Label);
				pi.Bookmarks.Add(ni);
				addedItems.Add(ni);
			}
			return addedItems;
		}

		/// <summary>
		/// Replays the page's canvas items in order. State commands change the single DrawState,
		/// and each drawing command afterwards becomes a page item built with that state, so the
		/// order of commands decides styling. The checkbox locals carry the last box rectangle, its
		/// color and its checked flag between a box's Rect, Line and text commands.
		/// </summary>
		internal static PageItemCollection CollectPageItems(Document.Page page)
		{
			PageItemCollection rv = new PageItemCollection();

			CanvasItem ci;
			CanvasItemEnumerator en = new CanvasItemEnumerator(page.CanvasItems);
			DrawState style = new DrawState(page);
			bool checkPictureChecked = false;
			RectangleF checkPictureRectangle = RectangleF.Empty;
			Color checkPictureColor = Color.Black;

			while( en.MoveNext() )
			{
				ci = en.Current;

				en.PeekNext();
				switch( ci.Type )
				{
					case CanvasType.ResetContext:
						style.ResetState();
						break;
					case CanvasType.IntersectClip:
						IntersectClip iclip = ci as IntersectClip;
						style.SetClip(iclip.Rectangle);
						break;
					case CanvasType.PushClipRect:
						style.SaveClip();
						break;
					case CanvasType.PopClipRect:
						style.RestoreClip();
						break;
					case CanvasType.SelectFont:
						SelectFont font = ci as SelectFont;
						style.SetFont(font.FontIndex);
						break;
					case CanvasType.AlignLeft:
						style.HorizontalAlignment = TextAlignment.Left;
						break;
					case CanvasType.AlignRight:
						style.HorizontalAlignment = TextAlignment.Right;
						break;
					case CanvasType.AlignCenter:
						style.HorizontalAlignment = TextAlignment.Center;
						break;
					case CanvasType.AlignJustify:
						style.HorizontalAlignment = TextAlignment.Justify;
						break;
					case CanvasType.AlignTop:
						style.VerticalAlignment = VerticalTextAlignment.Top;
						break;
					case CanvasType.AlignBottom:
						style.VerticalAlignment = VerticalTextAlignment.Bottom;
						break;
					case CanvasType.AlignMiddle:
						style.VerticalAlignment = VerticalTextAlignment.Middle;
						break;
					case CanvasType.PenWidth:
						PenWidth pw = ci as PenWidth;
						style.LineWidth = pw.PenThickness;
						break;
					case CanvasType.PenStyle:
						PenStyle ps = ci as PenStyle;
						style.LineStyle = ps.Style;
						break;
					case CanvasType.ForeColor:
						ForeColor fc = ci as ForeColor;
						style.LineColor = fc.Color;
						break;
					case CanvasType.BackColor:
						BackColor bc = ci as BackColor;
						style.FillColor = bc.Color;
						break;
					case CanvasType.TextAngle:
						TextAngle ta = ci as TextAngle;
						style.LineOffset = ta.Angle;
						break;
					case CanvasType.BackStyleTransparent:
						style.IsFilled = true;
						break;
					case CanvasType.BackStyleOpaque:
						style.IsFilled = false;
						break;
					case CanvasType.SetCharacterSpacing:
						SetCharacterSpacing sset = ci as SetCharacterSpacing;
						// Snaps character spacing down to a whole number of device pixels. For
						// example, 0.05 at 96 dpi gives 4.8, floored to 4, which is 4/96, about
						// 0.0417.
						float cs = sset.CharacterSpacing;

						using( Graphics g = ClipGeometry.CreateMeasureGraphics() )
						{
							cs = (float)(Math.Floor(cs * g.DpiX) / g.DpiX);
						}

						style.CharacterSpacing = cs;
						break;
					case CanvasType.SetLineSpacing:
						SetLineSpacing lset = ci as SetLineSpacing;
						style.LineSpacing = lset.LineSpacing;
						break;
					// Inside a checkbox control any line only marks the box as checked and adds no
					// item. Elsewhere diagonal lines are dropped, and a zero-length line counts as
					// vertical. A kept line becomes a BackgroundItem whose thickness is
					// LineWidth/720, rounded to 2 decimals and at least 0.01. For example, a
					// LineWidth of 36 gives 0.05 and a LineWidth of 1 gives 0.01.
					case CanvasType.LineItem:
						LineItem li = ci as LineItem;
						if( style.controlType == ControlType.CheckBox )
						{
							checkPictureChecked = true;
						}
						else
						{
							bool horizontal = true;

							if( li.X1 != li.X2 )
							{
								if( li.Y1 != li.Y2 )
								{
									break;
								}
								horizontal = true;
							}
							else
							{
								horizontal = false;
							}

							if( style.IsClipped )
							{
								LineItem clippedLine;
								// When ClipLineItem returns true the line is skipped. Otherwise
								// the clipped line replaces it, and it may be null, which the next
								// check covers.
								if( ClipGeometry.ClipLineItem(style.ClipRect, out clippedLine, li) )
								{
									break;
								}
								li = clippedLine;
							}

							if( li != null )
							{
								RectangleF rectLine = li.Bounds;
								float penWidthConverted = style.LineWidth / 720f;

								if( horizontal )
								{
									float lineWidth = (float) (Math.Round(penWidthConverted, 2));
									lineWidth = Math.Max(0.01f, lineWidth);
									rectLine.Height = lineWidth;
								}
								else
								{
									float lineHeight = (float) (Math.Round(penWidthConverted, 2));
									lineHeight = Math.Max(0.01f, lineHeight);
									rectLine.Width = lineHeight;
								}

								// The clone lets the fill color take the line color without
								// changing the running state that later items use.
								var actualStyle = (DrawState) style.Clone();
								actualStyle.FillColor = actualStyle.LineColor;

								BackgroundItem lineItem = new BackgroundItem(rectLine, actualStyle, rectLine);
								rv.Add(lineItem);
							}
						}
						break;
					// All six image cases follow one pattern. When a clip is active, ClipImage may
					// crop the image and rectangle in place, and a false result drops the item.
					// The link variants also pass their Link on.
					case CanvasType.EnhMetaLink:
						EnhMetaLink lmeta = (EnhMetaLink) ci;
						Image lmetaImage = lmeta.Image;
						RectangleF lmetaRect = lmeta.Bounds;

						ImageItem lmetaPibi = null;

						if( style.IsClipped )
						{
							if( ClipGeometry.ClipImage(ref lmetaImage, ref lmetaRect, style.ClipRect) )
								lmetaPibi = new ImageItem(lmetaRect, style, lmetaImage, lmeta.Link);
						}
						else
							lmetaPibi = new ImageItem(lmeta.Bounds, style, lmeta.Image, lmeta.Link);

						if( lmetaPibi != null )
							rv.Add(lmetaPibi);

						break;
					case CanvasType.EnhMeta:
						EnhMeta meta = (EnhMeta) ci;
						Image metaImage = meta.Image;
						RectangleF metaRect = meta.Bounds;

						ImageItem pibi = null;

						if( style.IsClipped )
						{
							if( ClipGeometry.ClipImage(ref metaImage, ref metaRect, style.ClipRect) )
								pibi = new ImageItem(metaRect, style, metaImage);
						}
						else
							pibi = new ImageItem(meta.Bounds, style, meta.Image);

						if( pibi != null )
							rv.Add(pibi);
						break;
					case CanvasType.JPEG:
						JPEGImage jimage = (JPEGImage) ci;
						Image jimg = jimage.Image;
						RectangleF jimgRects = jimage.Bounds;
						ImageItem jpibi = null;

						if( style.IsClipped )
						{
							if( ClipGeometry.ClipImage(ref jimg, ref jimgRects, style.ClipRect) )
								jpibi = new ImageItem(jimgRects, style, jimg);
						}
						else
							jpibi = new ImageItem(jimage.Bounds, style, jimage.Image);

						if( jpibi != null )
							rv.Add(jpibi);
						break;
					case CanvasType.JPEGLink:
						JPEGLink jlink = (JPEGLink) ci;
						Image jlimg = jlink.Image;
						RectangleF jlimgRects = jlink.Bounds;
						ImageItem jlpibi = null;

						if( style.IsClipped )
						{
							if( ClipGeometry.ClipImage(ref jlimg, ref jlimgRects, style.ClipRect) )
								jlpibi = new ImageItem(jlimgRects, style, jlimg, jlink.Link);
						}
						else
							jlpibi = new ImageItem(jlink.Bounds, style, jlink.Image, jlink.Link);

						if( jlpibi != null )
							rv.Add(jlpibi);
						break;
					case CanvasType.PING:
						PngImage pimage = (PngImage) ci;
						Image pimg = pimage.Image;
						RectangleF pimgRects = pimage.Bounds;
						ImageItem ppibi = null;

						if( style.IsClipped )
						{
							if( ClipGeometry.ClipImage(ref pimg, ref pimgRects, style.ClipRect) )
								ppibi = new ImageItem(pimgRects, style, pimg);
						}
						else
							ppibi = new ImageItem(pimage.Bounds, style, pimage.Image);

						if( ppibi != null )
							rv.Add(ppibi);
						break;
					case CanvasType.PINGLink:
						PngLink plink = (PngLink) ci;
						Image plimg = plink.Image;
						RectangleF plimgRects = plink.Bounds;
						ImageItem plpibi = null;

						if( style.IsClipped )
						{
							if( ClipGeometry.ClipImage(ref plimg, ref plimgRects, style.ClipRect) )
								plpibi = new ImageItem(plimgRects, style, plimg, plink.Link);
						}
						else
							plpibi = new ImageItem(plink.Bounds, style, plink.Image, plink.Link);

						if( plpibi != null )
							rv.Add(plpibi);
						break;
					// Text that is empty after trimming is dropped. Inside a checkbox control,
					// each text draw also adds a checkbox image built from the last recorded box
					// rectangle, color and checked flag.
					case CanvasType.DrawText:
						DrawText txt = ci as DrawText;
						TextItem pi1 = new TextItem(txt.Bounds, style, txt);
						if( pi1.Text.Trim() != "" )
							rv.Add(pi1);

						if( style.controlType == ControlType.CheckBox )
						{
							Image img = ChkImageFactory.GetCheckImage(new SizeF(checkPictureRectangle.Width, checkPictureRectangle.Height), checkPictureColor, checkPictureChecked);
							ImageItem b = new ImageItem(checkPictureRectangle, style, img);

							rv.Add(b);
						}
						break;
					// If the item just added is a background whose OriginalBounds equals these
					// text bounds grown by a small fixed amount on each side, that background is
					// removed and its fill color becomes the text's fore color. This case uses
					// exact equality, while DrawText2 uses RectanglesNearlyEqual.
					case CanvasType.DrawTextLink:
						DrawTextLink txtLink = ci as DrawTextLink;

						Color lfixColor = Color.Empty;
						if( rv.LastAdded is BackgroundItem )
						{
							var rect = (BackgroundItem) rv.LastAdded;

							RectangleF bounds = txtLink.Bounds;
							bounds.Inflate(0.013888889f, 0.013888889f);

							if( bounds.Equals(rect.OriginalBounds) )
							{
								lfixColor = rect.StyleContext.FillColor;
								rv.RemoveItem(rect);
							}
						}

						TextItem pi2 = new TextItem(txtLink.Bounds, style, txtLink, txtLink.Link);
						if( lfixColor != Color.Empty )
							pi2.ForeColor = lfixColor;

						if( pi2.Text.Trim() != "" )
							rv.Add(pi2);

						if( style.controlType == ControlType.CheckBox )
						{
							Image img = ChkImageFactory.GetCheckImage(new SizeF(checkPictureRectangle.Width, checkPictureRectangle.Height), checkPictureColor, checkPictureChecked);
							ImageItem b = new ImageItem(checkPictureRectangle, style, img);

							rv.Add(b);
						}
						break;
					case CanvasType.DrawText2:
						DrawText2 txt2 = ci as DrawText2;

						Color rfixColor = Color.Empty;
						if( rv.LastAdded is BackgroundItem )
						{
							var rect = (BackgroundItem) rv.LastAdded;

							RectangleF bounds = txt2.Bounds;
							bounds.Inflate(0.013888889f, 0.013888889f);

							if( ClipGeometry.RectanglesNearlyEqual(bounds, rect.OriginalBounds) )
							{
								rfixColor = rect.StyleContext.FillColor;
								rv.RemoveItem(rect);
							}
						}

						TextItem pi3 = new TextItem(txt2.Bounds, style, txt2);
						if( rfixColor != Color.Empty )
							pi3.ForeColor = rfixColor;

						if( pi3.Text.Trim() != "" )
							rv.Add(pi3);

						if( style.controlType == ControlType.CheckBox )
						{
							Image img = ChkImageFactory.GetCheckImage(new SizeF(checkPictureRectangle.Width, checkPictureRectangle.Height), checkPictureColor, checkPictureChecked);
							ImageItem b = new ImageItem(checkPictureRectangle, style, img);

							rv.Add(b);
						}

						break;
					// A fill that is clipped away entirely adds nothing. Otherwise the item gets
					// both the clipped rectangle and the unclipped fr.Bounds.
					case CanvasType.FillRect:
						FillRect fr = ci as FillRect;

						RectangleF frRect = fr.Bounds;
						if( style.IsClipped )
						{
							if( ClipGeometry.ClipRectangle(ref frRect, style.ClipRect) == false )
								break;
						}

						BackgroundItem piFr = new BackgroundItem(frRect, style, fr.Bounds);
						rv.Add(piFr);
						break;
					// Inside a checkbox control the rectangle only records the box, and each new
					// box starts unchecked. Elsewhere a background is added only when FillColor is
					// not Transparent and IsFilled is false.
					case CanvasType.Rect:
						if( style.controlType == ControlType.CheckBox )
						{
							Rect c = ci as Rect;
							RectangleF cr = c.Bounds;

							if( !style.IsClipped || ClipGeometry.ClipRectangle(ref cr, style.ClipRect) )
							{
								checkPictureRectangle = cr;
								checkPictureColor = style.LineColor;
								checkPictureChecked = false;
							}
						}
						else if( style.FillColor != Color.Transparent && style.IsFilled == false )
						{
							Rect r = ci as Rect;
							RectangleF rt = r.Bounds;
							if( style.IsClipped )
							{
								if( ClipGeometry.ClipRectangle(ref rt, style.ClipRect) == false )
									break;
							}

							BackgroundItem piR = new BackgroundItem(rt, style, r.Bounds);
							rv.Add(piR);
						}
						break;
					case CanvasType.Table:
						TableItem tableItem = new TableItem((Document.Table) ci, style);
						rv.Add(tableItem);
						break;
					// Section and control markers only set metadata on the shared state.
					// ControlInfoEnd also clears IsFlagged, which the RightToLeft marker sets.
					case CanvasType.SectionInfo:
						SectionInfo si = ci as SectionInfo;
						if( si != null )
							style.sectionType = si.SectionType;
						break;
					case CanvasType.SectionInfoEnd:
						style.sectionType = SectionType.None;
						style.sectionName = null;
						break;
					case CanvasType.ControlInfo:
						ControlInfo ctrl = ci as ControlInfo;
						if( ctrl != null )
						{
							style.controlType = ctrl.ControlType;
							style.controlName = ctrl.Name;
						}
						break;
					case CanvasType.ControlInfoEnd:
						style.controlType = ControlType.None;
						style.controlName = null;
						style.IsFlagged = false;
						break;
					case CanvasType.RightToLeft:
						RTL rtlStarted = ci as RTL;
						if( rtlStarted != null )
						{
							style.IsFlagged = true;
						}
						break;
					case CanvasType.LeftToRight:
						RTL rtlEnded = ci as RTL;
						if( rtlEnded != null )
						{
							style.IsFlagged = false;
						}
						break;
				}
			}
			return rv;
		}


		#region configuration properties

		/// <summary>
		/// The DefaultValue attributes repeat the field initializers. RemoveVerticalSpace is passed
		/// only to each HtmlRenderContext.
		/// </summary>
		[DefaultValue(HtmlOutputType.DynamicHtml)]
		public HtmlOutputType OutputType
		{
			get { return m_htmlOutputType; }
			set { m_htmlOutputType = value; }
		}

		[DefaultValue(false)]
		public bool IncludePageMargins
		{
			get { return m_includePageMargins; }
			set { m_includePageMargins = value; }
		}

		[DefaultValue(false)]
		public bool RemoveVerticalSpace { get; set; }

		[DefaultValue(false)]
		public bool MultiPage
		{
			get { return m_multiPage; }
			set { m_multiPage = value; }
		}

		[DefaultValue(BookmarkStyle.Html)]
		public BookmarkStyle BookmarkStyle
		{
			get { return m_bookmarkStyle; }
			set { m_bookmarkStyle = value; }
		}

		[DefaultValue(false)]
		public bool CreateFramesetPage
		{
			get { return m_createFramesetPage; }
			set { m_createFramesetPage = value; }
		}

		[DefaultValue(true)]
		public bool IncludeHtmlHeader
		{
			get { return m_htmlHeader; }
			set { m_htmlHeader = value; }
		}

		[DefaultValue("ActiveReports Document")]
		public string Title
		{
			get { return m_title; }
			set { m_title = value; }
		}

		/// <summary>
		/// Setting the character set also rebuilds m_encoding, which keeps the writer encoding and
		/// the meta charset in step.
		/// </summary>
		[DefaultValue(HtmlCharacterSet.UnicodeUtf8)]
		public HtmlCharacterSet CharacterSet
		{
			get { return m_htmlCharacterSet; }
			set 
			{ 
				m_htmlCharacterSet = value;
				SetEncodingByHtmlCharacterSet();
			}
		}

		/// <summary>
		/// Most of the named sets wrap their web name in an HtmlEntityEncoding. The two Unicode
		/// sets use the framework encodings, and any other value falls back to UTF-8.
		/// </summary>
		private void SetEncodingByHtmlCharacterSet()
		{
			switch( m_htmlCharacterSet )
			{
				case HtmlCharacterSet.Big5:
					m_encoding = new HtmlEntityEncoding(DoubleByteCodec.CodePageWebName);
					break;
				case HtmlCharacterSet.EucJp:
					m_encoding = new HtmlEntityEncoding(ExtendedDbcsCodec.ExtendedWebName);
					break;
				case HtmlCharacterSet.HzGb2312:
					m_encoding = new HtmlEntityEncoding(ShiftJisCodec.ShiftJisWebName);
					break;
				case HtmlCharacterSet.Ibm850:
					m_encoding = new HtmlEntityEncoding(SimpleByteCodec.SimpleWebName);
					break;
				case HtmlCharacterSet.Iso2022Jp:
					m_encoding = new HtmlEntityEncoding(Iso2022JpEncoder.WebName);
					break;
				case HtmlCharacterSet.Iso2022Kr:
					m_encoding = new HtmlEntityEncoding(Iso2022KrEncoder.WebName);
					break;
				case HtmlCharacterSet.Iso8859_1:
					m_encoding = new HtmlEntityEncoding(Latin1Encoder.WebName);
					break;
				case HtmlCharacterSet.Iso8859_2:
					m_encoding = new HtmlEntityEncoding(TableEncoder.WebName);
					break;
				case HtmlCharacterSet.Iso8859_5:
					m_encoding = new HtmlEntityEncoding(SingleByteHtmlEncoder.Name);
					break;
				case HtmlCharacterSet.Iso8859_6:
					m_encoding = new HtmlEntityEncoding(SingleByteRawEncoder.AltName);
					break;
				case HtmlCharacterSet.Koi8r:
					m_encoding = new HtmlEntityEncoding(AsciiEncoder.AsciiName);
					break;
				case HtmlCharacterSet.Ksc5601:
					m_encoding = new HtmlEntityEncoding(DoubleByteEncoder.DoubleByteName);
					break;
				case HtmlCharacterSet.ShiftJis:
					m_encoding = new HtmlEntityEncoding(TextByteEncoder.FallbackText);
					break;
				case HtmlCharacterSet.UnicodeUtf8:
					m_encoding = Encoding.UTF8;
					break;
				case HtmlCharacterSet.UnicodeUtf16:
					m_encoding = Encoding.Unicode;
					break;
				default:
					m_encoding = Encoding.UTF8;
					break;
			}
		}
		#endregion configuration properties

		#region private data

		bool m_includePageMargins = false;
		bool m_multiPage = false;
		bool m_createFramesetPage = false;
		bool m_htmlHeader = true;
		string m_title = "ActiveReports Document";
		BookmarkStyle m_bookmarkStyle = BookmarkStyle.Html;
		HtmlCharacterSet m_htmlCharacterSet = HtmlCharacterSet.UnicodeUtf8;
		HtmlOutputType m_htmlOutputType = HtmlOutputType.DynamicHtml;

		/// <summary>
		/// This encoding is set only by SetEncodingByHtmlCharacterSet and is used by every
		/// StreamWriter this class creates.
		/// </summary>
		private Encoding m_encoding;
		#endregion private data

		private static CheckImageCache ChkImageFactory = new CheckImageCache();

		/// <summary>
		/// Draws and caches checkbox bitmaps by size, color and checked state. The DPI is read
		/// once, when the cache is built, from ClipGeometry's measuring graphics.
		/// </summary>
		internal class CheckImageCache
		{
			private Hashtable _imgCache = new Hashtable();

			private float m_dpiX = 96;
			private float m_dpiY = 96;

			public CheckImageCache()
			{
				using( Graphics g = ClipGeometry.CreateMeasureGraphics() )
				{
					m_dpiX = g.DpiX;
					m_dpiY = g.DpiY;
				}
			}

			/// <summary>
			/// String.Format here uses the current culture. A key can look like "0.15,0.15,Color
			/// [Black],True".
			/// </summary>
			private string GetKey(SizeF size, Color color, bool isChecked)
			{
				return String.Format("{0},{1},{2},{3}", size.Width, size.Height, color, isChecked);
			}

			/// <summary>
			/// A cached bitmap is returned as the same instance to every caller with the same key,
			/// and the cache never evicts. For a 16x16 bitmap, r becomes (2,2,12,12) after the
			/// inflate. The first stroke then runs from (5,12) to (7,14) and on to (13,8). Each of
			/// the three passes is one pixel higher, which thickens the check.
			/// </summary>
			public Image GetCheckImage(SizeF size, Color color, bool isChecked)
			{
				string key = GetKey(size, color, isChecked);

				if( _imgCache.Contains(key) )
					return (Image) _imgCache[key];

				// The size is scaled by the screen DPI into pixels, truncated, and kept at
				// least one pixel on each side.
				var img = new Bitmap(Math.Max(1, (int) (size.Width * m_dpiX)), Math.Max(1, (int) (size.Height * m_dpiY)));

				Graphics g = Graphics.FromImage(img);
				Pen pen = new Pen(color, 1);

				// The border is drawn at width-1 and height-1, so its right and bottom edges stay
				// inside the bitmap.
				g.DrawRectangle(pen, 0, 0, img.Width - 1, img.Height - 1);

				RectangleF r = new RectangleF(0, 0,
				                              img.Width,
				                              img.Height);

				if( isChecked )
				{
					r.Inflate(-2, -2);

					for( int i = 0; i < 3; i++ )
					{
						Point p = new Point((int) (1f + r.Left + r.Width/3f - 2f), 3 + (int) (r.Bottom - 4f - 1f - i));
						Point p2 = new Point((int) (1f + r.Left + r.Width/3f), 3 + (int) (r.Bottom - 3f - i));
						Point p3 = new Point(p2.X + ((int) (r.Width)/2), p2.Y - ((int) (r.Width)/2));
						g.DrawLine(pen, p, p2);
						g.DrawLine(pen, p2, p3);
					}
				}

				pen.Dispose();
				g.Dispose();

				_imgCache[key] = img;

				return img;
			}
		}
	}
}

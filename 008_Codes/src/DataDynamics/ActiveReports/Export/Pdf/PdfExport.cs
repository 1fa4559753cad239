/*
 * Turns a report document's pages into a PDF and writes it to a file or a stream. Export builds a
 * new PDF engine document from this component's settings, registers the report's fonts and
 * bookmarks, then sends each selected page through GeneratePdfPage. GeneratePdfPage creates an
 * engine page and RenderCanvasItems replays that page's canvas items. State items change a shared
 * GraphicsState, and drawing items use that state to emit lines, shapes, images, text (through
 * WriteText) and borders (through DrawBorder). Fonts must be registered before any page is
 * rendered, because SelectFont items carry indexes into the engine's font dictionary. After the
 * last page the document is written, encrypted if Security asks for it, and the engine document is
 * disposed.
 */
namespace DataDynamics.ActiveReports.Export.Pdf
{
	#region Imports

	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using DataDynamics.ActiveReports.Document;
	using System.Collections;
	using Canvas;
	using GraphicsState = Canvas.GraphicsState;
	using Options;

	#endregion
	/// <summary>
	/// Exports a report to visually perfect (PDF).
	/// </summary>
	public sealed partial class PdfExport : Component, IDocumentExport
	{
		#region Defaults

		/// <summary>
		/// The spacing defaults are all multiples of 1/144, for example 2/144 ≈ 0.0139.
		/// DefaultImageQuality matches the Medium value that InitMembers sets again.
		/// </summary>
		private const ImageQuality DefaultImageQuality = ImageQuality.Medium;
		private const float DefaultLeftMargin = 0.0f;
		private const float DefaultRightMargin		= 1.0f/144.0f;
		private const float DefaultBottomMargin		= 1.0f/144.0f;
		private const float DefaultLeftPadding		= 1.0f/144.0f;
		private const float DefaultTopPadding		= 1.0f/144.0f;
		private const float DefaultRightPadding		= 1.0f/144.0f;
		private const float DefaultBottomPadding	= 1.0f/144.0f;
		private const float DefaultVerticalSpacing	= 2.0f/144.0f;
		private const float DefaultHorizontalSpacing = 2.0f/144.0f;
		private const float DefaultVerticalGap		= 2.0f/144.0f;
		private const float DefaultHorizontalGap	= 2.0f/144.0f;
		private const float DefaultVerticalIndent	= 2.0f/144.0f;
		private const float DefaultHorizontalIndent	= 2.0f/144.0f;
		private const float DefaultVerticalGap2		= 3.0f/144.0f;


		#endregion

		#region Members

		private bool m_ExportBookmarks = true;
		private ImageQuality m_ImageQuality = DefaultImageQuality;
		/// <summary>
		/// Security and document options are created by InitMembers and exposed only through
		/// getters, so callers change these objects in place rather than replacing them.
		/// </summary>
		private PdfSecurity m_Security;
		private PdfDocumentOptions m_DocumentOptions;
		private bool m_bDisposed = false;

		//String containing a semi-colon delimited list of fonts to
		//prevent embedding.

		private string m_NeverEmbedFonts = "Arial;Courier New;Times New Roman";
		/// <summary>
		/// Zero by default; Export hands it unchanged to the engine's Image_DPI.
		/// </summary>
		private int m_dImageResolution = 0;
		/// <summary>
		/// The engine document lives only while Export runs: it is created at the start and
		/// disposed and set to null at the end, so PdfEngine returns null outside an export.
		/// </summary>
		private DataDynamics.JaldaFen.PdfEngine.Document m_Document = null;
		/// <summary>
		/// Export casts this to the engine's version enum by numeric value, so the two enums must
		/// keep matching values.
		/// </summary>
		private PdfVersion m_Version = PdfVersion.Pdf13;

		/// <summary>
		/// Export overwrites both memory fields from the document's CacheToDisk settings every
		/// time, so setting them beforehand has no lasting effect.
		/// </summary>
		internal bool memoryOptimized = false;
		internal string optimizeMemoryLocation;

		/// <summary>
		/// Dictionary index of the extra Arial 8 pt font added for evaluation pages; -1 until an
		/// export adds that font.
		/// </summary>
		private int evalFontIndex = -1;
		private bool convertMetaToPng = false;
		/// <summary>
		/// -1 means SelectFont indexes are used as they stand. While a Table item renders, this
		/// holds the font count at that moment, and each index is shifted by it.
		/// </summary>
		internal short fontIndexOffset = -1;

		/// <summary>
		/// Both tables are indexed by the numeric value of a BorderLineStyle, as DrawBorder does
		/// for each side.
		/// </summary>
		private static DashStyle[] BORDER_DASHES;
		private static float[] BORDER_WIDTHS;

		#endregion

		#region constructor

		/// <summary>
		/// The dash and the width (in inches) of each border line style, as the viewer draws them:
		/// its pen widths are screen pixels.
		/// </summary>
		static PdfExport()
		{
			// Each pen width is cast to int, which drops any fraction, and then divided by 96
			// pixels per inch. A width of 2 becomes 2/96 ≈ 0.0208 inch, and a width of 1.5 becomes
			// 1/96.
			BORDER_DASHES = Border.DashStyles;
			BORDER_WIDTHS = new float[Border.PenWidths.Length];
			for (int i = 0; i < BORDER_WIDTHS.Length; i++)
				BORDER_WIDTHS[i] = (int)Border.PenWidths[i] / 96f;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfExport"/> class.
		/// </summary>
		public PdfExport()
		{
			m_bDisposed = false;
			InitMembers();
		}

		private void InitMembers()
		{
			m_Security = new PdfSecurity();
			m_DocumentOptions = new PdfDocumentOptions();
			m_ImageQuality = ImageQuality.Medium;
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets the PDF engine.
		/// </summary>
		internal DataDynamics.JaldaFen.PdfEngine.Document PdfEngine
		{
			get{return m_Document;}
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~PdfExport()
		{
			// The finalizer passes false, so the engine document is not touched and only the
			// disposed flag is set.
			Dispose(false);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="PdfExport"/> class and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Once disposed, later calls return at once, so Dispose can be called more than once.
			if (m_bDisposed)
				return;

			try
			{
				if( disposing )
				{
					//dispose managed resources here.
					if( m_Document != null )
						m_Document.Dispose();

					m_Document = null;

					base.Dispose(disposing);
				}
				m_bDisposed = true;
			}
			finally
			{
				base.Dispose(true);
			}
		}

		/// <summary>
		/// Get or set the export quality.  There are three options: Lowest,
		/// Medium and Highest.
		/// </summary>
		[DefaultValue(ImageQuality.Medium)]
		public ImageQuality ImageQuality
		{
			get {return m_ImageQuality;}
			set {m_ImageQuality = value;}
		}

		/// <summary>
		/// If true, converts meta images to PNG.
		/// </summary>
		[DefaultValue(false)]
		public bool ConvertMetaToPng
		{
			get { return convertMetaToPng; }
			set { convertMetaToPng = value; }
		}

		/// <summary>
		/// An object to hold security information about a PDF file.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PdfSecurity Security
		{
			get {return m_Security;}
		}

		/// <summary>
		/// If true, export outline entries
		/// </summary>
		[DefaultValue(true)]
		public bool ExportBookmarks
		{
			get {return m_ExportBookmarks;}
			set {m_ExportBookmarks = value;}
		}

		/// <summary>
		/// If true, show the outline pane when viewing the PDF file
		/// </summary>
		[DefaultValue(false)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Obsolete_ShowBookamarks")]
		public bool ShowBookmarks
		{
			// ShowBookmarks holds no state of its own; it reads and toggles the Outlines bit of
			// Options.DisplayMode.
			get { return (Options.DisplayMode & DisplayMode.Outlines) != 0; }
			set
			{
				if (value) Options.DisplayMode |= DisplayMode.Outlines;
				else Options.DisplayMode &= ~DisplayMode.Outlines;
			}
		}

		/// <summary>
		/// Gets or sets document options that determine how the document will be displayed when it is open and how information is to be stored in the PDF file.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PdfDocumentOptions Options
		{
			get {return this.m_DocumentOptions;}
		}

		/// <summary>
		/// Gets or sets the PDF version.
		/// </summary>
		[DefaultValue(PdfVersion.Pdf13)]
		public PdfVersion Version
		{
			get{return m_Version;}
			set{m_Version = value;}
		}

		/// <summary>
		/// Gets or sets a value specifying the DPI of PNG Image exported to PDF
		/// </summary>
		/// <value>The image resolution.</value>
		[DefaultValue(0)]
		public int ImageResolution
		{
			get
			{
				return m_dImageResolution;
			}
			set
			{
				m_dImageResolution = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies a list of semi-colon delimited names
		/// of fonts that should never be embedded.
		/// </summary>
		[DefaultValue("Arial;Courier New;Times New Roman")]
		public string NeverEmbedFonts
		{
			get{return m_NeverEmbedFonts;}
			set{m_NeverEmbedFonts = value;}
		}

		internal bool OptimizeMemory
		{
			get { return memoryOptimized; }
			set { memoryOptimized = value; }
		}

		internal string OptimizeMemoryLocation
		{
			get { return optimizeMemoryLocation; }
			set { optimizeMemoryLocation = value; }
		}

		#endregion

		#region exporting

		#region IDocumentExport methods

		/// <summary>
		/// Exports the specified document.
		/// </summary>
		/// <param name="document">An instance of the <see cref="Document"/> class.</param>
		/// <param name="filePath">A path to be used for storing the converted document.</param>
		public void Export(Document document, string filePath)
		{
			Export(document, filePath, null);
		}

		/// <summary>
		/// Exports the specified document.
		/// </summary>
		/// <param name="document">An instance of the <see cref="Document"/> class.</param>
		/// <param name="filePath">A path to be used for storing the converted document.</param>
		/// <param name="pageRange">An instance of the <see cref="string"/> class.</param>
		public void Export(Document document, string filePath, string pageRange)
		{
			if (filePath == null)
				throw new ArgumentNullException("filePath");

			Stream stream = null;

			try
			{
				// FileMode.Create replaces any existing file. A document with no pages therefore
				// leaves an empty, zero-length file, because the stream overload returns before
				// writing.
				stream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
				Export(document, stream, pageRange);
			}
			finally
			{
				if (stream != null)
				{
					// The file stream is closed even when the export throws. The stream overload
					// itself never closes the stream it is given.
					stream.Close();
				}
			}
		}

		/// <summary>
		/// Exports the specified document.
		/// </summary>
		/// <param name="document">An instance of the <see cref="Document"/> class.</param>
		/// <param name="stream">An instance of the stream object to which the converted document is written.</param>
		public void Export(Document document, Stream stream)
		{
			Export(document, stream, null);
		}

		/// <summary>
		/// Exports the specified document.
		/// </summary>
		/// <param name="document">An instance of the <see cref="Document"/> class.</param>
		/// <param name="stream">An instance of the stream object to which the converted document is written.</param>
		/// <param name="pageRange">An instance of the <see cref="string"/> class.</param>
		public void Export(Document document, Stream stream, string pageRange)
		{
			if (document == null)
				throw new ArgumentNullException("document");

			if (stream == null)
				throw new ArgumentNullException("stream");

			// Nothing is written when there are no pages, and no engine document is created.
			if (document.Pages == null || document.Pages.Count == 0)
				return;

			// A new engine document is created on every call, so settings changed between exports
			// take effect on the next one.
			m_Document = new DataDynamics.JaldaFen.PdfEngine.Document();
			//set pdf document default properties
			m_Document.NeverEmbedFonts = this.m_NeverEmbedFonts;
			m_Document.PdfVersion = (DataDynamics.JaldaFen.PdfEngine.PdfEngineVersion)this.m_Version;
			m_Document.Image_DPI = this.m_dImageResolution;

			// Quality maps to the engine's numeric scale: Highest gives 100, Lowest gives 1, and
			// Medium or any other value gives 60.
			switch (m_ImageQuality)
			{
				case DataDynamics.ActiveReports.Export.Pdf.ImageQuality.Highest:
					m_Document.ImageQuality = 100;
					break;
				case DataDynamics.ActiveReports.Export.Pdf.ImageQuality.Lowest:
					m_Document.ImageQuality = 1;
					break;
				case DataDynamics.ActiveReports.Export.Pdf.ImageQuality.Medium:
					m_Document.ImageQuality = 60;
					break;
				default:
					m_Document.ImageQuality = 60;
					break;
			}
			//set document info.
			m_Document.DocumentInfo.Author = Options.Author;
			m_Document.DocumentInfo.CenterWindow = m_DocumentOptions.CenterWindow;
			m_Document.DocumentInfo.Creator = "Data Dynamics ActiveReports (tm) for .NET";
			m_Document.DocumentInfo.DisplayTitle = Options.DisplayTitle;
			m_Document.DocumentInfo.FitWindow = Options.FitWindow;
			m_Document.DocumentInfo.HideMenubar = Options.HideMenubar;
			m_Document.DocumentInfo.HideToolbar = Options.HideToolbar;
			m_Document.DocumentInfo.HideWindowUI = Options.HideWindowUI;
			m_Document.DocumentInfo.Keywords = Options.Keywords;
			m_Document.DocumentInfo.PageMode = (DataDynamics.JaldaFen.PdfEngine.PdfEngineDisplayMode)m_DocumentOptions.DisplayMode;
			m_Document.DocumentInfo.Producer = "Data Dynamics ActiveReports (tm) for .NET";
			m_Document.DocumentInfo.Creator = Options.Application;
			m_Document.DocumentInfo.Subject = Options.Subject;
			m_Document.DocumentInfo.Title = Options.Title;

			// CacheToDisk drives two things: the engine page list's memory option, and clearing
			// each page's canvas items right after that page is rendered.
			bool toDisk = document.CacheToDisk;
			string diskLocation = document.CacheToDiskLocation;

			OptimizeMemory = toDisk;
			OptimizeMemoryLocation = diskLocation;
			m_Document.PageList.OptimizeMemory = this.OptimizeMemory;
			m_Document.PageList.OptimizeMemoryLocation = this.OptimizeMemoryLocation;

			Hashtable pageNumbers = new Hashtable();
			// The parser returns the pages chosen by pageRange and fills pageNumbers, keyed by the
			// report page numbers it keeps; its values are used as outline targets below. A null
			// pageRange is passed straight through to the parser.
			Page[] pageList = PageRanges.RangeParser.GetPagesMapped(pageRange, document, pageNumbers);

			int count;
			int i;
			// Fonts are added in the document's own order, so a SelectFont index i names
			// dictionary entry i as long as nothing else was added first.
			for (count = document.Pages.Fonts.Count, i = 0; i < count; i++)
			{
				Font fnt = document.Pages.Fonts[i];
				m_Document.AddFont(fnt.Name, fnt.Style, fnt.SizeInPoints, fnt.GdiCharSet);
			}

			//add the PDF Trial info font to the FontDictionary
			if (pageList != null && pageList[0] != null && pageList[0].IsEval)
			{
				// Only the first selected page's IsEval decides whether this font is added.
				// Because it comes after all report fonts, its index is the dictionary count minus
				// one.
				Font fnt = new Font("Arial", 8.0f, FontStyle.Regular);
				m_Document.AddFont(fnt.Name, fnt.Style, fnt.SizeInPoints, fnt.GdiCharSet);
				evalFontIndex = m_Document.FontDictionary.Count - 1;
			}

			if (m_ExportBookmarks == true)
			{
				for (i = 0; i < document.Bookmarks.Count; i++)
				{
					Bookmark bookmark = document.Bookmarks[i];

					// Bookmarks whose page is not a key in pageNumbers are skipped, so a page
					// range drops bookmarks outside it.
					if (!pageNumbers.Contains(bookmark.PageNumber))
						continue;

					// The outline entry points to the mapped value from pageNumbers, not to the
					// report page number, and keeps the bookmark's vertical offset.
					m_Document.Outlines.AddEntry(bookmark.Label, (int)pageNumbers[bookmark.PageNumber], bookmark.Offset);
				}
			}

			// A single screen-based Graphics is shared by every page and disposed after the loop.
			Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);

			GraphicsState context = new GraphicsState();

			// The context is reset after each page, so alignment, pen, font and clip state set on
			// one page do not carry over to the next.
			for (i = 0, count = pageList.Length; i < count; i++)
			{
				Page page = pageList[i];

				GeneratePdfPage(page, graphics, context);

				if (toDisk)
				{
					// With caching to disk, a page's canvas items are cleared as soon as that page
					// has been rendered.
					page.ClearCanvasItems();
				}
				context.Reset();
			}

			graphics.Dispose();
			graphics = null;

			// Encryption takes the owner and user passwords and the permission flags, cast by
			// value to the encryptor's enum, plus the 128-bit choice. Otherwise the document is
			// written as it stands.
			if (Security != null && Security.Encrypt)
			{
				PdfEncryptor security = new PdfEncryptor(Security.OwnerPassword, m_Security.UserPassword, (PdfEncryptionPermissions)m_Security.Permissions);

				security.Use128Bit = Security.Use128Bit;

				//Encrypt the document.
				m_Document.WriteDocument(stream, security);
			}
			else
			{
				//Don't encrypt the document.
				m_Document.WriteDocument(stream);
			}

			// The engine document is disposed only after a successful write. If writing throws, it
			// stays in m_Document until Dispose runs.
			if (m_Document != null)
				m_Document.Dispose();

			m_Document = null;
		}

		#endregion

		void IDocumentExport.Export(Document document, Html.IOutputHtml outputHandler, string pageRange)
		{
			// This overload of the interface is not supported by the PDF export and always throws.
			throw new NotImplementedException("Can only be called from HtmlExport");
		}
		#endregion

		private void GeneratePdfPage(Page page, Graphics graphics, GraphicsState outputContext)
		{
			// Each call appends one engine page whose size is copied from the report page.
			DataDynamics.JaldaFen.PdfEngine.PdfEnginePage pdfPage = m_Document.PageList.CreatePage();

			pdfPage.Size = page.Size;

			App.Drawing.CanvasItemEnumerator buffer = new App.Drawing.CanvasItemEnumerator(page.CanvasItems);
			// An empty offset means the page's item coordinates are used without any shift.
			RenderCanvasItems(buffer, pdfPage, PointF.Empty, graphics, outputContext);

			// The evaluation message is drawn after all canvas items, so it lies on top of the
			// page content.
			if (page.IsEval)
			{
				ExportEvaluationPage(page, pdfPage, PointF.Empty, graphics, outputContext);
			}

			// When memory optimization is on, the finished page is closed in the page list
			// immediately, and no more drawing goes to it.
			if (OptimizeMemory)
			{
				m_Document.PageList.Close(pdfPage);
			}
		}

		/// <summary>
		/// Generate the evaluation message shown in "Trial Only" mode.
		/// </summary>
		internal void ExportEvaluationPage(Page page, DataDynamics.JaldaFen.PdfEngine.PdfEnginePage pdfPage, PointF offset, Graphics graphics, GraphicsState outputContext)
		{
			if (pdfPage == null)
				throw new ArgumentNullException("pdfPage");

			// Every entry point that draws on an engine page copies ConvertMetaToPng onto that
			// page first.
			pdfPage.IsPngConverted = convertMetaToPng;

			//graphics is used for font measurements
			outputContext.Canvas = Graphics.FromHwnd(IntPtr.Zero);
			//set default output context
			outputContext.Reset();
			outputContext.PenColor = Color.Red;

			// If Export never recorded an evaluation font index (still -1), the last font in the
			// dictionary is used. That is the same entry Export adds when the first page is an
			// evaluation page.
			int iFont = (evalFontIndex == -1 ? m_Document.FontDictionary.Count - 1 : evalFontIndex);
			outputContext.SetFont((short)iFont);

			//get message bounds
			RectangleF rect = page.EvaluationBounds;
			// Evaluation bounds are shifted by the same offset as canvas items.
			rect.Offset(offset.X, offset.Y);

			string msg = "";
			// Lines are joined with CRLF. While msg is still empty each line replaces it, so
			// leading empty lines add nothing; for example "A","B" becomes "A\r\nB".
			foreach (string line in page.EvaluationMessage)
			{
				if (msg == "")
					msg = line;
				else
					msg += "\r\n" + line;
			}

			// After the Reset above, only the red pen and the chosen font differ from the
			// defaults, so alignment, angle and wrap come from the reset context.
			WriteText(pdfPage, outputContext, msg, rect, outputContext.Spacing, outputContext.Dirty);

			//reset output context
			outputContext.Reset();
		}

		internal void ExportCanvasItems(App.Drawing.CanvasItemEnumerator canvasItems, DataDynamics.JaldaFen.PdfEngine.PdfEnginePage pdfPage, PointF offset)
		{
			// Lets a caller outside the page loop render an item stream with its own new context
			// and screen Graphics, both released when rendering ends.
			GraphicsState context = new GraphicsState();
			Graphics gr = Graphics.FromHwnd(IntPtr.Zero);
			RenderCanvasItems(canvasItems, pdfPage, offset, gr, context);
			context = null;
			if (gr != null)
			{
				gr.Dispose();
				gr = null;
			}
		}

		/// <summary>
		/// Reads canvas items in order and keeps running state in outputContext, so the position of
		/// state items relative to drawing items matters.
		/// </summary>
		internal void RenderCanvasItems(App.Drawing.CanvasItemEnumerator canvasItems, DataDynamics.JaldaFen.PdfEngine.PdfEnginePage pdfPage, PointF offset, Graphics graphics, GraphicsState outputContext)
		{
			if (canvasItems == null)
				throw new ArgumentNullException("canvasItems");

			if (pdfPage == null)
				throw new ArgumentNullException("pdfPage");

			// A fresh screen Graphics is placed in the context for text measurement and disposed
			// after the last item, replacing whatever canvas the context held.
			pdfPage.IsPngConverted = convertMetaToPng;

			//graphics is used for font measurements
			outputContext.Canvas = Graphics.FromHwnd(IntPtr.Zero);

			//iterate through canvasItems.
			while (canvasItems.MoveNext() == true)
			{
				CanvasItem item = canvasItems.Current;

				canvasItems.PeekNext(); //look ahead one item

				// There is no default branch, so item types not listed below are skipped without
				// any effect.
				switch (item.Type)
				{
					case CanvasType.ResetContext:
						{
							outputContext.Reset();
							break;
						}
					case CanvasType.IntersectClip:
						{
							IntersectClip clip = item as IntersectClip;
							RectangleF r = clip.Rectangle;
							r.Offset(offset.X, offset.Y);
							// The clip rectangle is shifted by the offset like every other
							// coordinate before it is given to the page.
							pdfPage.SetClip(r);
							break;
						}
					case CanvasType.PushClipRect:
						{
							// Push and Pop map to BeginTransform and EndTransform, so these items
							// must come in matched pairs for the page's nesting to balance.
							pdfPage.BeginTransform();
							break;
						}
					case CanvasType.PopClipRect:
						{
							pdfPage.EndTransform();
							break;
						}
					case CanvasType.SelectFont:
						{
							SelectFont selectFontOp = item as SelectFont;
							// Inside a table, indexes are shifted past the fonts already
							// registered; for example, with 5 fonts in the dictionary, index 2
							// becomes 7.
							if (fontIndexOffset != -1)
							{
								outputContext.SetFont((short)(selectFontOp.FontIndex + fontIndexOffset));
							}
							else
							{
								outputContext.SetFont(selectFontOp.FontIndex);
							}
							break;
						}
					case CanvasType.AlignLeft:
						{
							outputContext.TextAlignment = TextAlignment.Left;
							break;
						}
					case CanvasType.AlignRight:
						{
							outputContext.TextAlignment = TextAlignment.Right;
							break;
						}
					case CanvasType.AlignCenter:
						{
							outputContext.TextAlignment = TextAlignment.Center;
							break;
						}
					case CanvasType.AlignJustify:
						{
							outputContext.TextAlignment = TextAlignment.Justify;
							break;
						}
					case CanvasType.AlignTop:
						{
							outputContext.VerticalAlignment = VerticalTextAlignment.Top;
							break;
						}
					case CanvasType.AlignBottom:
						{
							outputContext.VerticalAlignment = VerticalTextAlignment.Bottom;
							break;
						}
					case CanvasType.AlignMiddle:
						{
							outputContext.VerticalAlignment = VerticalTextAlignment.Middle;
							break;
						}
					case CanvasType.PenWidth:
						{
							PenWidth penWidthOp = item as PenWidth;
							outputContext.PenWidth = penWidthOp.PenThickness;
							break;
						}
					case CanvasType.PenStyle:
						{
							PenStyle penStyleOp = item as PenStyle;
							outputContext.PenStyle = penStyleOp.Style;
							break;
						}
					case CanvasType.ForeColor:
						{
							ForeColor foreColorOp = item as ForeColor;
							outputContext.PenColor = foreColorOp.Color;
							break;
						}
					case CanvasType.BackColor:
						{
							BackColor backColorOp = item as BackColor;
							outputContext.BrushColor = backColorOp.Color;
							break;
						}
					case CanvasType.TextAngle:
						{
							TextAngle textAngleOp = item as TextAngle;
							// The angle is stored in the context's Spacing field, and WriteText
							// later passes it to the layout's ShadowOffset.
							outputContext.Spacing = textAngleOp.Angle;
							break;
						}
					case CanvasType.BackStyleTransparent:
						{
							// A transparent back style sets ClipEnabled, which Rect, RoundRect and
							// Ellipse check before filling, so their fills are skipped. FillRect
							// does not check it.
							outputContext.ClipEnabled = true;
							break;
						}
					case CanvasType.BackStyleOpaque:
						{
							outputContext.ClipEnabled = false;
							break;
						}
					case CanvasType.WordWrapOn:
						{
							// The word-wrap switch is kept in the context's Dirty flag, which is
							// passed to WriteText as bWordWrap.
							outputContext.Dirty = true;
							break;
						}
					case CanvasType.WordWrapOff:
						{
							outputContext.Dirty = false;
							break;
						}
					case CanvasType.SetCharacterSpacing:
						{
							SetCharacterSpacing spacingOp = item as SetCharacterSpacing;
							// Character and line spacing are stored in OffsetX and OffsetY, which
							// WriteText copies onto the layout.
							outputContext.OffsetX = spacingOp.CharacterSpacing;
							break;
						}
					case CanvasType.SetLineSpacing:
						{
							SetLineSpacing spacingOp = item as SetLineSpacing;
							outputContext.OffsetY = spacingOp.LineSpacing;
							break;
						}
					case CanvasType.SectionInfo:
						{
							SectionInfo info = item as SectionInfo;
							if (info != null)
							{
								// Section and control info only tag the context, and the matching
								// End items clear those tags again.
								outputContext.sectionType = info.SectionType;
							}
							break;
						}
					case CanvasType.SectionInfoEnd:
						{
							outputContext.sectionType = SectionType.None;
							outputContext.contextTag = null;
							break;
						}
					case CanvasType.ControlInfo:
						{
							ControlInfo info = item as ControlInfo;
							if (info != null)
							{
								outputContext.controlType = info.ControlType;
								outputContext.contextName = info.Name;
							}
							break;
						}
					case CanvasType.ControlInfoEnd:
						{
							outputContext.controlType = ControlType.None;
							outputContext.contextName = null;
							break;
						}
					case CanvasType.LineItem:
						{
							LineItem op = item as LineItem;
							if (outputContext.PenStyle != PenStyles.Transparent)
							{
								// The pen style value minus one is cast to DashStyle, so style 1
								// gives DashStyle.Solid (0) and style 2 gives Dash (1). The same
								// mapping is used for rectangles and ellipses.
								DashStyle dash = (DashStyle)((int)outputContext.PenStyle - 1);
								// The pen width is divided by 144 for the engine, so a width of
								// 144 draws a line of weight 1.0 and a width of 72 draws 0.5.
								pdfPage.DrawLine(outputContext.PenColor, op.X1 + offset.X, op.Y1 + offset.Y, op.X2 + offset.X, op.Y2 + offset.Y, dash, outputContext.PenWidth / 144f);
							}
							break;
						}
					case CanvasType.FillRect:
						{
							FillRect op = item as FillRect;
							// FillRect fills with the brush color whatever the back style is,
							// unlike Rect, which fills only when ClipEnabled is false.
							RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, op.Bounds.Height);
							r.Offset(offset.X, offset.Y);
							pdfPage.FillRect(outputContext.BrushColor, r);
							break;
						}
					case CanvasType.Rect:
						{
							Rect op = item as Rect;
							RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, op.Bounds.Height);
							r.Offset(offset.X, offset.Y);

							if (outputContext.ClipEnabled == false)
							{
								pdfPage.FillRect(outputContext.BrushColor, r);
							}

							if (outputContext.PenStyle != PenStyles.Transparent)
							{
								DashStyle dash = (DashStyle)((int)outputContext.PenStyle - 1);
								float weight = outputContext.PenWidth / 144f;
								pdfPage.DrawRect(outputContext.PenColor, r.Left, r.Top, r.Width, r.Height, dash, weight);
							}
							break;
						}
					case CanvasType.RoundRect:
						{
							RoundRect op = item as RoundRect;
							float r1 = op.R1;
							float r2 = op.R2;
							RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, op.Bounds.Height);
							r.Offset(offset.X, offset.Y);
							// When both radii equal the full width and height (for example bounds
							// 2×1 with R1 = 2 and R2 = 1), the shape is drawn as an ellipse;
							// otherwise it is a rounded rectangle with those radii.
							if (op.R1 == r.Width && op.R2 == r.Height)
							{
								if (outputContext.ClipEnabled == false)
								{
									pdfPage.FillEllipse(outputContext.BrushColor, r);
								}

								if (outputContext.PenStyle != PenStyles.Transparent)
								{
									DashStyle dash = (DashStyle)((int)outputContext.PenStyle - 1);
									float weight = outputContext.PenWidth / 144f;
									pdfPage.DrawEllipse(outputContext.PenColor, r.Left, r.Top, r.Width, r.Height, dash, weight);
								}
							}
							else
							{
								if (outputContext.ClipEnabled == false)
								{
									pdfPage.FillRoundedRect(outputContext.BrushColor, r, r1, r2);
								}

								if (outputContext.PenStyle != PenStyles.Transparent)
								{

									float weight = outputContext.PenWidth / 144f;
									DashStyle dash = (DashStyle)((int)outputContext.PenStyle - 1);
									pdfPage.DrawRoundedRect(outputContext.PenColor, r, r1, r2, dash, weight);
								}
							}
							break;
						}
					case CanvasType.Ellipse:
						{
							Ellipse op = item as Ellipse;
							RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, op.Bounds.Height);
							r.Offset(offset.X, offset.Y);
							if (outputContext.ClipEnabled == false)
							{
								pdfPage.FillEllipse(outputContext.BrushColor, r);
							}

							if (outputContext.PenStyle != PenStyles.Transparent)
							{
								DashStyle dash = (DashStyle)((int)outputContext.PenStyle - 1);
								float weight = outputContext.PenWidth / 144f;
								pdfPage.DrawEllipse(outputContext.PenColor, r.Left, r.Top, r.Width, r.Height, dash, weight);
							}
							break;
						}
					case CanvasType.Border:
						{
							BorderItem op = item as BorderItem;
							RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, op.Bounds.Height);
							r.Offset(offset.X, offset.Y);
							// A border with zero width or height draws nothing.
							if (r.Width == 0 || r.Height == 0) break;
							PdfExport.DrawBorder(pdfPage, outputContext, op.InternalBorder, r);
							break;
						}
					case CanvasType.EnhMetaLink:
						{
							EnhMetaLink op = (EnhMetaLink)item;

							System.Drawing.Image img = op.Image;

							RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, op.Bounds.Height);
							r.Offset(offset.X, offset.Y);
							// Linked images are drawn first and then covered with a hyperlink area
							// of the same shifted rectangle.
							pdfPage.DrawImage(img, r);
							pdfPage.DrawHyperLink(r, op.Link);
							break;
						}
					case CanvasType.EnhMeta:
						{
							EnhMeta op = (EnhMeta)item;
							System.Drawing.Image img = op.Image;
							RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, op.Bounds.Height);
							r.Offset(offset.X, offset.Y);
							pdfPage.DrawImage(img, r);
							break;
						}
					case CanvasType.JPEG:
						{
							JPEGImage op = (JPEGImage)item;
							System.Drawing.Image img = op.Image;
							RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, op.Bounds.Height);
							r.Offset(offset.X, offset.Y);
							pdfPage.DrawImage(img, r);
							break;
						}
					case CanvasType.JPEGLink:
						{
							JPEGLink op = (JPEGLink)item;
							System.Drawing.Image img = op.Image;
							RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, op.Bounds.Height);
							r.Offset(offset.X, offset.Y);
							pdfPage.DrawImage(img, r);
							pdfPage.DrawHyperLink(r, op.Link);
							break;
						}
					case CanvasType.PING:
						{
							PngImage op = (PngImage)item;
							System.Drawing.Image img = op.Image;
							// A PNG item whose Image is null is skipped rather than drawn.
							if (img != null)
							{
								RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, op.Bounds.Height);
								r.Offset(offset.X, offset.Y);
								pdfPage.DrawImage(img, r);
							}
							break;
						}
					case CanvasType.PINGLink:
						{
							PngLink op = (PngLink)item;
							System.Drawing.Image img = op.Image;
							RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, op.Bounds.Height);
							r.Offset(offset.X, offset.Y);
							pdfPage.DrawImage(img, r);
							pdfPage.DrawHyperLink(r, op.Link);
							break;
						}
					case CanvasType.DrawText:
						{
							DrawText op = item as DrawText;
							RectangleF rect = op.Bounds;
							RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, rect.Height);
							r.Offset(offset.X, offset.Y);
							WriteText(pdfPage, outputContext, op.Text, r, outputContext.Spacing, outputContext.Dirty);
							break;
						}
					case CanvasType.DrawTextLink:
						{
							DrawTextLink op = item as DrawTextLink;
							RectangleF rect = op.Bounds;
							RectangleF r = new RectangleF(op.Bounds.X, op.Bounds.Y, op.Bounds.Width, rect.Height);
							r.Offset(offset.X, offset.Y);
							WriteText(pdfPage, outputContext, op.Text, r, outputContext.Spacing, outputContext.Dirty);
							pdfPage.DrawHyperLink(op.Bounds, op.Link);
							break;
						}
					case CanvasType.DrawText2:
						{
							DrawText2 op = item as DrawText2;
							// DrawText2 takes its bounds directly and shifts them, with no copy
							// step.
							RectangleF r = op.Bounds;
							r = op.Bounds;
							r.Offset(offset.X, offset.Y);
							WriteText(pdfPage, outputContext, op.Text, r, outputContext.Spacing, outputContext.Dirty);
							break;
						}
					case CanvasType.Table:
						{
							// Fonts from the table are addressed relative to the dictionary count
							// taken here; -1 is restored afterwards so later items on the page use
							// their indexes unchanged.
							fontIndexOffset = (short)m_Document.FontDictionary.Count;
							RenderTable(item, pdfPage, offset);

							fontIndexOffset = -1;

							break;
						}
					case CanvasType.RightToLeft:
						{
							RTL op = item as RTL;
							if (op != null)
							{
								// LeftToRight and RightToLeft items set or clear LineFlag, which
								// WriteText passes to the layout's IsReversed. Either item is
								// ignored unless it is an RTL object.
								outputContext.LineFlag = true;
							}
							break;
						}
					case CanvasType.LeftToRight:
						{
							RTL op = item as RTL;
							if (op != null)
							{
								outputContext.LineFlag = false;
							}
							break;
						}
				}
			}
			// Releases the measuring Graphics created at the start of this method.
			outputContext.Canvas.Dispose();
		}

		/// <summary>Draws a page table item: its cells' items and its border lines (PdfExport.Table.cs).</summary>
		partial void RenderTable(CanvasItem item, DataDynamics.JaldaFen.PdfEngine.PdfEnginePage pdfPage, PointF offset);

		/// <summary>
		/// Lays out and renders one string into bounds, using the context's alignment, direction,
		/// spacing and pen color.
		/// </summary>
		private void WriteText(DataDynamics.JaldaFen.PdfEngine.PdfEnginePage page, GraphicsState context, string text, RectangleF bounds, int textAngle, bool bWordWrap)
		{
			TextLayout textLayout = new TextLayout();
			textLayout.IsVisible = false;
			textLayout.Text = text;
			textLayout.ShadowOffset = textAngle;
			textLayout.WordWrap = bWordWrap;
			textLayout.HorizontalAlignment = context.TextAlignment;
			textLayout.VerticalAlignment = context.VerticalAlignment;
			textLayout.IsReversed = context.LineFlag;
			textLayout.CharacterSpacing = context.OffsetX;
			textLayout.ExtraLineSpacing = context.OffsetY;

			// The whole string becomes one run in the current font and pen color, so a single call
			// never mixes fonts or colors.
			textLayout.AddIndexedRun(0, text.Length, m_Document.FontDictionary.GetFont(context.FontIndex), context.FontIndex, context.PenColor);
			textLayout.SetRuns(context.renderContext, page, bounds);
		}

		/// <summary>
		/// Draws each side of a border that is not None, in the order top, left, bottom, right,
		/// along the edges of borderBounds.
		/// </summary>
		internal static void DrawBorder(DataDynamics.JaldaFen.PdfEngine.PdfEnginePage page, GraphicsState context, Border border, RectangleF borderBounds)
		{
			RectangleF r = borderBounds;
			RectangleF r2 = RectangleF.Empty;
			float outside = 0.0f;
			Color bc = Color.Empty;
			DashStyle ds = DashStyle.Solid;
			float weight = 0.0f;

			if (border.TopStyle != BorderLineStyle.None)
			{
				// An empty color with a Solid style falls back to solid black. Any other
				// combination takes the side's own color and the dash pattern looked up for its
				// style.
				if (border.TopColor == Color.Empty && border.TopStyle == BorderLineStyle.Solid)
				{
					bc = Color.Black;
					ds = DashStyle.Solid;
				}
				else
				{
					bc = border.TopColor;
					ds = PdfExport.BORDER_DASHES[(int)border.TopStyle];
				}

				// The line weight comes from BORDER_WIDTHS in inches, for example a pen width of 2
				// gives 2/96 ≈ 0.0208.
				weight = (float)PdfExport.BORDER_WIDTHS[(int)border.TopStyle];
				page.DrawLine(bc, r.X, r.Y, r.Right, r.Y, ds, weight);
				BorderLineStyle blStyle = border.TopStyle;
				if (blStyle == BorderLineStyle.Double || blStyle == BorderLineStyle.ThickDouble)
				{
					r2 = r;
					outside = 2 * weight;
					r2.Inflate(outside, outside);
					page.DrawLine(bc, r2.X, r2.Y, r2.Right, r2.Y, ds, weight);
				}
			}

			if (border.LeftStyle != BorderLineStyle.None)
			{
				if (border.LeftColor == Color.Empty && border.LeftStyle == BorderLineStyle.Solid)
				{
					bc = Color.Black;
					ds = DashStyle.Solid;
				}
				else
				{
					bc = border.LeftColor;
					ds = PdfExport.BORDER_DASHES[(int)border.LeftStyle];
				}

				weight = (float)PdfExport.BORDER_WIDTHS[(int)border.LeftStyle];
				page.DrawLine(bc, r.X, r.Y, r.X, r.Bottom, ds, weight);
				BorderLineStyle blStyle = border.LeftStyle;
				if (blStyle == BorderLineStyle.Double || blStyle == BorderLineStyle.ThickDouble)
				{
					r2 = r;
					outside = 2 * weight;
					r2.Inflate(outside, outside);
					page.DrawLine(bc, r2.X, r2.Y, r2.X, r2.Bottom, ds, weight);
				}
			}

			if (border.BottomStyle != BorderLineStyle.None)
			{
				if (border.BottomColor == Color.Empty && border.BottomStyle == BorderLineStyle.Solid)
				{
					bc = Color.Black;
					ds = DashStyle.Solid;
				}
				else
				{
					bc = border.BottomColor;
					ds = PdfExport.BORDER_DASHES[(int)border.BottomStyle];
				}

				weight = (float)PdfExport.BORDER_WIDTHS[(int)border.BottomStyle];
				page.DrawLine(bc, r.X, r.Bottom, r.Right, r.Bottom, ds, weight);
				BorderLineStyle blStyle = border.BottomStyle;
				if (blStyle == BorderLineStyle.Double || blStyle == BorderLineStyle.ThickDouble)
				{
					r2 = r;
					outside = 2 * weight;
					r2.Inflate(outside, outside);
					page.DrawLine(bc, r2.X, r2.Bottom, r2.Right, r2.Bottom, ds, weight);
				}
			}

			if (border.RightStyle != BorderLineStyle.None)
			{
				if (border.RightColor == Color.Empty && border.RightStyle == BorderLineStyle.Solid)
				{
					bc = Color.Black;
					ds = DashStyle.Solid;
				}
				else
				{
					bc = border.RightColor;
					ds = PdfExport.BORDER_DASHES[(int)border.RightStyle];
				}

				weight = (float)PdfExport.BORDER_WIDTHS[(int)border.RightStyle];
				page.DrawLine(bc, r.Right, r.Y, r.Right, r.Bottom, ds, weight);
				BorderLineStyle blStyle = border.RightStyle;
				// For the right side, the last one drawn, a non-double style simply ends the
				// method, which has the same effect as the if-blocks used for the other sides.
				if (blStyle != BorderLineStyle.Double && blStyle != BorderLineStyle.ThickDouble)
					return;
				r2 = r;
				outside = 2 * weight;
				r2.Inflate(outside, outside);
				page.DrawLine(bc, r2.Right, r2.Y, r2.Right, r2.Bottom, ds, weight);
			}
		}
	}
}

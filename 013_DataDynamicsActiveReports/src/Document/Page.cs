using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace DataDynamics.ActiveReports.Document
{
	using Image = System.Drawing.Image;

	/// <summary>
	/// Layout of a page written to the isolated-storage cache of a document (CacheToDisk).
	/// </summary>
	internal enum CompressionFormat
	{
		Iso
	}

	/// <summary>
	/// One page of a document: its size and the list of canvas items drawn on it. The drawing
	/// methods and properties append canvas items; Draw plays them back on a Graphics. Sizes and
	/// positions are in inches.
	/// </summary>
	public class Page : ICloneable, IDisposable
	{
		private CanvasItemCollection canvasItems;
		private float width = 8.5f;
		private float height = 11f;
		private PageOrientation orientation = PageOrientation.Default;
		private Units units = Units.Inches;
		private Margins margins;
		private PagesCollection pages;
		private FontsCollection fonts;
		private ResourceTable resources;
		private ArrayList referencedResourceIds = new ArrayList();
		private ArrayList containedResourceIds = new ArrayList();
		private ArrayList bookmarks = new ArrayList();
		private DataDynamics.ActiveReports.Viewer.Annotations.AnnotationCollection annotations;
		private bool compress;
		private bool isEval;
		private string[] evaluationMessage;
		private RectangleF evaluationBounds = RectangleF.Empty;
		private long tempFileIndex = -1;
		private long tempFileSize;
		private long tempFileFreeSize;
		private bool generateCanvasItems;
		private int searchCanvasItemsIndex;

		private Color foreColor = Color.Black;
		private Color backColor = Color.White;
		private bool backTransparent;
		private Font font;
		private TextAlignment textAlignment = TextAlignment.Left;
		private VerticalTextAlignment verticalTextAlignment = VerticalTextAlignment.Top;
		private short penWidth = 1;
		private PenStyles penStyle = PenStyles.Solid;
		private bool rightToLeft;
		private int textAngle;
		private bool wordWrap = true;

		public Page()
		{
			canvasItems = new CanvasItemCollection();
			canvasItems.Page = this;
		}

		public void Dispose()
		{
			canvasItems.Dispose();
		}

		#region Page properties

		public float Width
		{
			get { return width; }
			set { width = value; }
		}

		public float Height
		{
			get { return height; }
			set { height = value; }
		}

		public SizeF Size
		{
			get { return new SizeF(width, height); }
		}

		/// <summary>
		/// The unit the page's sizes and positions are given in.
		/// </summary>
		public Units Units
		{
			get { return units; }
			set { units = value; }
		}

		public PageOrientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		public Margins Margins
		{
			get
			{
				if (margins == null)
					margins = new Margins();
				return margins;
			}
		}

		internal PagesCollection Pages
		{
			get { return pages; }
			set { pages = value; }
		}

		public FontsCollection Fonts
		{
			get
			{
				if (fonts == null)
					fonts = new FontsCollection();
				return fonts;
			}
			set { fonts = value; }
		}

		internal ResourceTable Resources
		{
			get
			{
				if (resources == null)
					resources = new ResourceTable();
				return resources;
			}
			set { resources = value; }
		}

		/// <summary>
		/// Ids of resources, stored with another page, that items of this page draw.
		/// </summary>
		internal ArrayList ReferencedResourceIds
		{
			get { return referencedResourceIds; }
		}

		/// <summary>
		/// Ids of resources that are stored with this page.
		/// </summary>
		internal ArrayList ContainedResourceIds
		{
			get { return containedResourceIds; }
		}

		internal CanvasItemCollection CanvasItems
		{
			get
			{
				if (generateCanvasItems)
					LoadFromCache();
				return canvasItems;
			}
		}

		/// <summary>
		/// The notes a reader put on the page in the viewer; they are drawn over the page and saved
		/// with it.
		/// </summary>
		public DataDynamics.ActiveReports.Viewer.Annotations.AnnotationCollection Annotations
		{
			get
			{
				if (annotations == null)
					annotations = new DataDynamics.ActiveReports.Viewer.Annotations.AnnotationCollection();
				return annotations;
			}
		}

		/// <summary>
		/// The page's link items with their areas, for finding the link under a point.
		/// </summary>
		internal LinkRegistry GetLinks()
		{
			LinkRegistry links = new LinkRegistry();
			foreach (CanvasItem item in CanvasItems)
			{
				LinkItem link = item as LinkItem;
				if (link != null && !string.IsNullOrEmpty(link.Link))
					links.AddItem(link, link.Rectangle);
			}
			return links;
		}

		/// <summary>
		/// The page's text, one item a line, for accessibility clients.
		/// </summary>
		internal string NarratorText
		{
			get
			{
				StringBuilder text = new StringBuilder();
				foreach (CanvasItem item in CanvasItems)
				{
					if (item is DrawText)
						text.AppendLine(((DrawText)item).Text);
					else if (item is DrawText2)
						text.AppendLine(((DrawText2)item).Text);
					else if (item is DrawTextLink)
						text.AppendLine(((DrawTextLink)item).Text);
				}
				return text.ToString();
			}
		}

		internal ArrayList Bookmarks
		{
			get { return bookmarks; }
		}

		internal bool Compress
		{
			get { return compress; }
			set { compress = value; }
		}

		#endregion

		#region Evaluation

		public bool IsEval
		{
			get { return isEval; }
		}

		public string[] EvaluationMessage
		{
			get { return evaluationMessage; }
		}

		public RectangleF EvaluationBounds
		{
			get { return evaluationBounds; }
		}

		/// <summary>
		/// Stamps the evaluation notice on the page and marks the page as an evaluation page.
		/// </summary>
		public void Copyright(string text, float left, float top, float width, float height)
		{
			Copyright(new string[] { text }, left, top, width, height);
		}

		internal void Copyright(string[] lines, float left, float top, float width, float height)
		{
			isEval = true;
			evaluationMessage = lines;
			evaluationBounds = new RectangleF(left, top, width, height);
			AddItem(new EvaluationStart());
			Font = new Font("Arial", 9);
			ForeColor = Color.Red;
			BackColor = Color.Transparent;
			TextAlignment = TextAlignment.Left;
			AddItem(new DrawText2(lines, left, top, width, height, null));
			AddItem(new EvaluationEnd());
		}

		/// <summary>
		/// Sets the drawing state back to its defaults for the items that follow.
		/// </summary>
		internal void ResetState()
		{
			AddItem(new ResetContext());
			foreColor = Color.Black;
			backColor = Color.White;
			backTransparent = false;
			font = null;
			textAlignment = TextAlignment.Left;
			verticalTextAlignment = VerticalTextAlignment.Top;
			penWidth = 1;
			penStyle = PenStyles.Solid;
			rightToLeft = false;
			textAngle = 0;
			wordWrap = true;
		}

		#endregion

		#region Drawing state

		private void AddItem(CanvasItem item)
		{
			CanvasItems.Add(item);
		}

		public Color ForeColor
		{
			get { return foreColor; }
			set
			{
				foreColor = value;
				AddItem(new ForeColor(value));
			}
		}

		public Color BackColor
		{
			get { return backColor; }
			set
			{
				backColor = value;
				bool transparent = value.A == 0;
				if (transparent != backTransparent)
				{
					backTransparent = transparent;
					AddItem(new BackStyle(transparent ? CanvasType.BackStyleTransparent : CanvasType.BackStyleOpaque));
				}
				if (!transparent)
					AddItem(new BackColor(value));
			}
		}

		public Font Font
		{
			get { return font; }
			set
			{
				font = value;
				AddItem(new SelectFont((short)Fonts.AddUnique(value)));
			}
		}

		public TextAlignment TextAlignment
		{
			get { return textAlignment; }
			set
			{
				textAlignment = value;
				AddItem(new Align(value));
			}
		}

		public VerticalTextAlignment VerticalTextAlignment
		{
			get { return verticalTextAlignment; }
			set
			{
				verticalTextAlignment = value;
				AddItem(new Align(value));
			}
		}

		public short PenWidth
		{
			get { return penWidth; }
			set
			{
				penWidth = value;
				AddItem(new PenWidth(value));
			}
		}

		public PenStyles PenStyle
		{
			get { return penStyle; }
			set
			{
				penStyle = value;
				AddItem(new PenStyle(value));
			}
		}

		public bool RightToLeft
		{
			get { return rightToLeft; }
			set
			{
				rightToLeft = value;
				AddItem(new RTL(value));
			}
		}

		public int TextAngle
		{
			get { return textAngle; }
			set
			{
				textAngle = value;
				AddItem(new TextAngle(value));
			}
		}

		public bool WordWrap
		{
			get { return wordWrap; }
			set
			{
				wordWrap = value;
				AddItem(new WordWrap(value ? CanvasType.WordWrapOn : CanvasType.WordWrapOff));
			}
		}

		#endregion

		#region Drawing

		public void DrawText(string text, float left, float top, float width, float height)
		{
			AddItem(new DrawText(text, left, top, width, height));
		}

		public void DrawText(string[] lines, float left, float top, float width, float height)
		{
			AddItem(new DrawText2(lines, left, top, width, height, null));
		}

		public void DrawText(string[] lines, float left, float top, float width, float height, string hyperLink)
		{
			if (hyperLink == null || hyperLink.Length == 0)
				DrawText(lines, left, top, width, height);
			else
				AddItem(new DrawTextLink(lines, left, top, width, height, hyperLink, null));
		}

		public SizeF MeasureText(string text)
		{
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				SizeF size = g.MeasureString(text, font != null ? font : Fonts[0]);
				return new SizeF(size.Width / g.DpiX, size.Height / g.DpiY);
			}
		}

		public void DrawImage(Image image, float left, float top, float width, float height)
		{
			DrawImage(image, left, top, width, height, null);
		}

		/// <summary>
		/// Draws a picture: JPEG pictures stay JPEG, metafiles stay metafiles and all others are kept
		/// as PNG. The picture is stored once in the document resources.
		/// </summary>
		public void DrawImage(Image image, float left, float top, float width, float height, string hyperLink)
		{
			if (image == null)
				return;
			bool link = hyperLink != null && hyperLink.Length != 0;
			if (image is Metafile)
			{
				if (link)
				{
					EnhMetaLink item = new EnhMetaLink(-1, image, left, top, width, height, hyperLink);
					AddItem(item);
					item.RegisterResource();
				}
				else
				{
					EnhMeta item = new EnhMeta(-1, image, left, top, width, height);
					AddItem(item);
					item.RegisterResource();
				}
			}
			else if (image.RawFormat.Guid == ImageFormat.Jpeg.Guid)
			{
				if (link)
				{
					JPEGLink item = new JPEGLink(-1, image, left, top, width, height, hyperLink);
					AddItem(item);
					item.BindResource();
				}
				else
				{
					JPEGImage item = new JPEGImage(-1, image, left, top, width, height);
					AddItem(item);
					item.BindResource();
				}
			}
			else if (link)
			{
				PngLink item = new PngLink(-1, image, left, top, width, height, hyperLink);
				AddItem(item);
				item.BindResource();
			}
			else
			{
				PngImage item = new PngImage(-1, image, left, top, width, height);
				AddItem(item);
				item.BindResource();
			}
		}

		public void FillRect(float left, float top, float width, float height)
		{
			AddItem(new FillRect(left, top, width, height));
		}

		public void FillRect(RectangleF rect)
		{
			FillRect(rect.Left, rect.Top, rect.Width, rect.Height);
		}

		public void DrawRect(float left, float top, float width, float height)
		{
			AddItem(new Rect(left, top, width, height));
		}

		public void DrawRect(RectangleF rect)
		{
			DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);
		}

		public void DrawLine(float x1, float y1, float x2, float y2)
		{
			AddItem(new LineItem(x1, y1, x2, y2));
		}

		public void DrawEllipse(float left, float top, float width, float height)
		{
			AddItem(new Ellipse(left, top, width, height));
		}

		public void DrawRoundRect(float left, float top, float width, float height, float edgeWidth, float edgeHeight)
		{
			AddItem(new RoundRect(left, top, width, height, edgeWidth, edgeHeight));
		}

		public void DrawBorder(Border border, float left, float top, float width, float height)
		{
			AddItem(new BorderItem(border, left, top, width, height));
		}

		public void DrawBorder(Border border, RectangleF rect, float topWidth, float leftWidth, float bottomWidth, float rightWidth)
		{
			AddItem(new BorderItem(border, rect.Left, rect.Top, rect.Width, rect.Height, topWidth, leftWidth, bottomWidth, rightWidth));
		}

		public void IntersectClip(float left, float top, float width, float height)
		{
			AddItem(new IntersectClip(left, top, width, height));
		}

		public void IntersectClip(RectangleF rect)
		{
			AddItem(new IntersectClip(rect));
		}

		public void SaveClip()
		{
			AddItem(new ClipRect(CanvasType.PushClipRect));
		}

		public void RestoreClip()
		{
			AddItem(new ClipRect(CanvasType.PopClipRect));
		}

		/// <summary>
		/// Adds a table at the bounds, in inches, and returns it to be filled with rows, cells and
		/// columns.
		/// </summary>
		public PageTable DrawTable(RectangleF bounds)
		{
			Table table = new Table();
			table.Bounds = bounds;
			AddItem(table);
			PageTable pageTable = new PageTable(table);
			pageTable.Bounds = bounds;
			return pageTable;
		}

		public void ControlInfoBegin(ControlType type, string name, RectangleF bounds)
		{
			AddItem(new ControlInfo(type, name, bounds));
		}

		public void ControlInfoEnd()
		{
			AddItem(new ControlInfoEnd());
		}

		public void SectionInfoBegin(SectionType type, string name)
		{
			AddItem(new SectionInfo(type, name));
		}

		public void SectionInfoEnd()
		{
			AddItem(new SectionInfoEnd());
		}

		#endregion

		#region Bookmarks

		internal void AddBookmark(Bookmark bookmark)
		{
			bookmarks.Add(bookmark);
			if (pages != null && pages.Document != null)
				pages.Document.Bookmarks.Dirty = true;
		}

		public void AddBookmark(string label, float offset)
		{
			AddBookmark(new Bookmark(label, offset));
		}

		#endregion

		#region Resources

		internal void AddResourceItem(ResourceItem resource)
		{
			Resources.Add(resource.ResourceId, resource);
			resource.Page = this;
			containedResourceIds.Add(resource.ResourceId);
		}

		/// <summary>
		/// Makes sure the resources stored with this page are in the document resources again.
		/// </summary>
		internal void LoadResources()
		{
			if (generateCanvasItems)
				LoadFromCache();
		}

		internal void AssignResourcesHandler(ResourceTable resources)
		{
			if (this.resources != null && this.resources != resources)
			{
				foreach (int id in containedResourceIds)
				{
					ResourceItem item = this.resources[id];
					if (item != null && !resources.ContainsKey(id))
						resources.Add(id, item);
				}
			}
			this.resources = resources;
		}

		/// <summary>
		/// Called when the page leaves a pages collection.
		/// </summary>
		internal void AssignResourcesHandler(PagesCollection pages, int index)
		{
			if (generateCanvasItems)
				LoadFromCache();
			if (this.pages == pages)
				this.pages = null;
		}

		/// <summary>
		/// Moves the page to another fonts collection, renumbering the fonts its items select.
		/// </summary>
		internal void AssignFontsHandler(FontsCollection fonts)
		{
			if (this.fonts != null && this.fonts != fonts && this.fonts.Count > 0)
			{
				short[] map = fonts.BuildIndexMap(this.fonts);
				foreach (CanvasItem item in CanvasItems)
				{
					SelectFont select = item as SelectFont;
					if (select != null && select.FontIndex < map.Length)
						select.FontIndex = map[select.FontIndex];
				}
			}
			this.fonts = fonts;
		}

		#endregion

		#region Cache to disk

		internal long TempFileIndex
		{
			get { return tempFileIndex; }
			set { tempFileIndex = value; }
		}

		internal long TempFileSize
		{
			get { return tempFileSize; }
			set { tempFileSize = value; }
		}

		internal long TempFileFreeSize
		{
			get { return tempFileFreeSize; }
			set { tempFileFreeSize = value; }
		}

		/// <summary>
		/// True while the canvas items of the page live only in the cache file.
		/// </summary>
		internal bool GenerateCanvasItems
		{
			get { return generateCanvasItems; }
		}

		internal Stream GetCompressedStream(CompressionFormat format)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode);
			WriteItems(writer, Document.FormatVersion);
			writer.Flush();
			stream.Position = 0;
			return stream;
		}

		internal void ClearCanvasItems()
		{
			canvasItems.Clear();
			generateCanvasItems = tempFileIndex != -1;
		}

		internal void ClearCanvasObjectPlusItemList()
		{
			canvasItems.Clear();
			generateCanvasItems = false;
		}

		/// <summary>
		/// Brings the items back from the cache file and lets the page forget its cache place.
		/// </summary>
		internal void CleanUpBitmaps(ushort flags)
		{
			if (generateCanvasItems)
				LoadFromCache();
			tempFileIndex = -1;
		}

		private void LoadFromCache()
		{
			generateCanvasItems = false;
			if (pages == null || pages.IsolatedStream == null || tempFileIndex == -1)
				return;
			Stream file = pages.IsolatedStream;
			byte[] data = new byte[tempFileSize];
			lock (file)
			{
				file.Flush();
				file.Position = tempFileIndex;
				int read = 0;
				while (read < data.Length)
				{
					int n = file.Read(data, read, data.Length - read);
					if (n <= 0)
						break;
					read += n;
				}
			}
			ReadItems(new BinaryReader(new MemoryStream(data), Encoding.Unicode), Document.FormatVersion);
		}

		#endregion

		#region Load and save

		/// <summary>
		/// Writes the page: its byte count, then size, orientation, margins, bookmarks and items.
		/// </summary>
		internal void SavePage(BinaryWriter writer, short fileVersion)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter pageWriter = new BinaryWriter(stream, Encoding.Unicode);
			pageWriter.Write(width);
			pageWriter.Write(height);
			pageWriter.Write((short)orientation);
			Margins.WriteTo(pageWriter, fileVersion);
			// Older formats keep the bookmarks of all pages after the pages.
			if (fileVersion >= 3)
			{
				pageWriter.Write(bookmarks.Count);
				foreach (Bookmark bookmark in bookmarks)
					bookmark.Write(pageWriter, BookmarksCollection.FILE_VERSION);
			}
			pageWriter.Write(compress);
			if (compress)
			{
				MemoryStream items = new MemoryStream();
				using (DeflateStream deflate = new DeflateStream(items, CompressionMode.Compress, true))
				{
					BinaryWriter itemWriter = new BinaryWriter(deflate, Encoding.Unicode);
					WriteItems(itemWriter, fileVersion);
					itemWriter.Flush();
				}
				pageWriter.Write((int)items.Length);
				pageWriter.Write(items.GetBuffer(), 0, (int)items.Length);
			}
			else
			{
				WriteItems(pageWriter, fileVersion);
			}
			Annotations.SaveAnnotations(pageWriter, fileVersion);
			pageWriter.Flush();
			writer.Write((uint)stream.Length);
			writer.Write(stream.GetBuffer(), 0, (int)stream.Length);
		}

		/// <summary>
		/// Reads what SavePage wrote after the byte count.
		/// </summary>
		internal void LoadPage(BinaryReader reader, short fileVersion)
		{
			width = reader.ReadSingle();
			height = reader.ReadSingle();
			orientation = (PageOrientation)reader.ReadInt16();
			Margins.ReadFrom(reader, fileVersion);
			int count = fileVersion >= 3 ? reader.ReadInt32() : 0;
			for (int i = 0; i < count; i++)
			{
				Bookmark bookmark = new Bookmark();
				bookmark.Read(reader, BookmarksCollection.FILE_VERSION);
				bookmarks.Add(bookmark);
			}
			compress = reader.ReadBoolean();
			if (compress)
			{
				byte[] data = reader.ReadBytes(reader.ReadInt32());
				using (DeflateStream deflate = new DeflateStream(new MemoryStream(data), CompressionMode.Decompress))
					ReadItems(new BinaryReader(deflate, Encoding.Unicode), fileVersion);
			}
			else
			{
				ReadItems(reader, fileVersion);
			}
			Annotations.LoadAnnotations(reader, fileVersion);
		}

		/// <summary>
		/// The items alone, as a table cell of the older formats keeps them.
		/// </summary>
		internal MemoryStream GetStream(short fileVersion)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode);
			WriteItems(writer, fileVersion);
			writer.Flush();
			return stream;
		}

		/// <summary>
		/// Reads the length bytes of items that GetStream gave.
		/// </summary>
		internal void Initialize(BinaryReader reader, int length, short fileVersion)
		{
			ReadItems(new BinaryReader(new MemoryStream(reader.ReadBytes(length)), Encoding.Unicode), fileVersion);
		}

		private void WriteItems(BinaryWriter writer, short fileVersion)
		{
			ArrayList items = new ArrayList();
			// From format 4 on, pictures are kept as resources instead of inside their items.
			foreach (int id in fileVersion >= 4 ? containedResourceIds : new ArrayList())
			{
				ResourceItem resource = Resources[id];
				if (resource != null)
					items.Add(resource);
			}
			foreach (CanvasItem item in canvasItems)
				items.Add(item);
			writer.Write(items.Count);
			foreach (CanvasItem item in items)
				item.Write(writer, fileVersion);
		}

		private void ReadItems(BinaryReader reader, short fileVersion)
		{
			canvasItems.Clear();
			containedResourceIds.Clear();
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
				CanvasItem.Read(reader, fileVersion, canvasItems);
			bool inEvaluation = false;
			for (int i = canvasItems.Count - 1; i >= 0; i--)
			{
				ResourceItem resource = canvasItems[i] as ResourceItem;
				if (resource != null)
				{
					containedResourceIds.Insert(0, resource.ResourceId);
					canvasItems.RemoveAt(i);
				}
			}
			// The evaluation notice is the text between EvaluationStart and EvaluationEnd.
			foreach (CanvasItem item in canvasItems)
			{
				if (item is EvaluationStart)
					inEvaluation = isEval = true;
				else if (item is EvaluationEnd)
					inEvaluation = false;
				else if (inEvaluation && item is DrawText2)
				{
					evaluationMessage = ((DrawText2)item).Text.Split('\n');
					evaluationBounds = ((DrawText2)item).Bounds;
				}
			}
		}

		#endregion

		#region Rendering

		/// <summary>
		/// Draws the page scaled to fill the bounds, in inches.
		/// </summary>
		public void Draw(Graphics graphics, RectangleF bounds)
		{
			Draw(graphics, bounds, bounds.Width / Width, bounds.Height / Height, false);
		}

		public void Draw(Graphics graphics, RectangleF bounds, float scaleX, float scaleY)
		{
			Draw(graphics, bounds, scaleX, scaleY, false);
		}

		/// <summary>
		/// Plays the canvas items back on the graphics; bounds give the place of the page in inches.
		/// When printing, the graphics are in hundredths of an inch, else in device pixels.
		/// </summary>
		public void Draw(Graphics graphics, RectangleF bounds, float scaleX, float scaleY, bool printing)
		{
			RenderContext context = new RenderContext();
			context.Graphics = graphics;
			context.Printing = printing;
			context.fonts = Fonts;
			context.origin = new PointF(bounds.X / scaleX, bounds.Y / scaleY);
			System.Drawing.Drawing2D.GraphicsState saved = graphics.Save();
			try
			{
				if (scaleX != 1f || scaleY != 1f)
					graphics.ScaleTransform(scaleX, scaleY);
				foreach (CanvasItem item in CanvasItems)
					item.Render(context);
				if (annotations != null)
					annotations.RenderAll(graphics, context.origin, printing, isEval);
			}
			finally
			{
				graphics.Restore(saved);
			}
		}

		/// <summary>
		/// Plays the items of a table cell's page back in the table's context, with the cell
		/// page's own fonts.
		/// </summary>
		internal void RenderCanvas(RenderContext context)
		{
			IList fonts = context.fonts;
			context.fonts = Fonts;
			try
			{
				foreach (CanvasItem item in CanvasItems)
					item.Render(context);
			}
			finally
			{
				context.fonts = fonts;
			}
		}

		/// <summary>
		/// The place the drawn items take, in inches: the union of the bounds of the items that
		/// have bounds. A table cell's page is sized by it.
		/// </summary>
		internal RectangleF GetSizeConstraints()
		{
			RectangleF result = RectangleF.Empty;
			bool found = false;
			foreach (CanvasItem item in CanvasItems)
			{
				System.Reflection.PropertyInfo property = item.GetType().GetProperty("Bounds", typeof(RectangleF));
				if (property == null)
					continue;
				RectangleF bounds = (RectangleF)property.GetValue(item, null);
				result = found ? RectangleF.Union(result, bounds) : bounds;
				found = true;
			}
			return result;
		}

		#endregion

		#region Find

		internal int SearchCanvasItemsIndex
		{
			get { return searchCanvasItemsIndex; }
			set { searchCanvasItemsIndex = value; }
		}

		internal void PrepareToSearch(bool reverse)
		{
			ResetSelectedSearchItems();
			searchCanvasItemsIndex = reverse ? CanvasItems.Count - 1 : 0;
		}

		internal void ResetSelectedSearchItems()
		{
			foreach (CanvasItem item in CanvasItems)
				item.SearchReset();
		}

		/// <summary>
		/// Looks for the text from the current item on; a found item keeps the match so it is drawn
		/// highlighted and the next call goes on from it. offset is set to the item's position.
		/// When nothing more is found the page is ready to be searched again from its start.
		/// </summary>
		internal bool Search(string text, bool matchWholeWord, bool matchCase, bool reverse, ref float offset)
		{
			CanvasItemCollection items = CanvasItems;
			while (searchCanvasItemsIndex >= 0 && searchCanvasItemsIndex < items.Count)
			{
				CanvasItem item = items[searchCanvasItemsIndex];
				if (item.IsTextSearchable && item.SearchText(text, matchWholeWord, matchCase, reverse))
				{
					offset = item.PageOffset();
					return true;
				}
				searchCanvasItemsIndex += reverse ? -1 : 1;
			}
			// Searched to the end: the next search of this page starts over.
			searchCanvasItemsIndex = reverse ? items.Count - 1 : 0;
			return false;
		}

		#endregion

		#region Compare and dump

		internal string[] ToDumpString()
		{
			CanvasItemCollection items = CanvasItems;
			string[] lines = new string[items.Count + 1];
			lines[0] = string.Format("Page Width: {0:0.0000} Height: {1:0.0000} Orientation: {2}", width, height, orientation);
			for (int i = 0; i < items.Count; i++)
				lines[i + 1] = items[i].ToString();
			return lines;
		}

		public override string ToString()
		{
			return string.Join("\r\n", ToDumpString());
		}

		/// <summary>
		/// Returns the index of the first canvas item that differs from the other page's, or -1.
		/// </summary>
		internal PageDefaults Compare(Page page)
		{
			PageDefaults result = new PageDefaults();
			string[] mine = ToDumpString();
			string[] theirs = page.ToDumpString();
			for (int i = 1; i < mine.Length || i < theirs.Length; i++)
			{
				if (i >= mine.Length || i >= theirs.Length || mine[i] != theirs[i])
				{
					result.index = i - 1;
					break;
				}
			}
			return result;
		}

		public object Clone()
		{
			Page page = new Page();
			page.width = width;
			page.height = height;
			page.orientation = orientation;
			if (margins != null)
				page.margins = (Margins)margins.Clone();
			page.fonts = fonts;
			page.resources = resources;
			page.isEval = isEval;
			page.evaluationMessage = evaluationMessage;
			page.evaluationBounds = evaluationBounds;
			page.referencedResourceIds.AddRange(referencedResourceIds);
			page.referencedResourceIds.AddRange(containedResourceIds);
			foreach (Bookmark bookmark in bookmarks)
				page.bookmarks.Add(new Bookmark(bookmark.Label, bookmark.Offset));
			foreach (CanvasItem item in CanvasItems)
				page.canvasItems.Add(item.Clone());
			return page;
		}

		#endregion

		#region Units

		private static float UnitsPerInch(Units units, bool vertical)
		{
			switch (units)
			{
				case Units.Centimeters:
					return 2.54f;
				case Units.Pixels:
					return UnitConverter.InchesToDots(1f);
				case Units.Document:
					return 300f;
				default:
					return 1f;
			}
		}

		internal static float ConvertToUnits(Units units, float inches)
		{
			return inches * UnitsPerInch(units, false);
		}

		internal static float ConvertFromUnits(Units units, float value)
		{
			return value / UnitsPerInch(units, false);
		}

		internal static float ConvertToVerticalUnits(Units units, float inches)
		{
			return inches * UnitsPerInch(units, true);
		}

		internal static float ConvertFromVerticalUnits(Units units, float value)
		{
			return value / UnitsPerInch(units, true);
		}

		#endregion
	}
}

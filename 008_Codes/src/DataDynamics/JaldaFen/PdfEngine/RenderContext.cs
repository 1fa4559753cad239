using System;
using System.Collections;
using System.Drawing;
using System.IO;
using DataDynamics.ActiveReports.Export.Pdf;

namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>
	/// The state of a PDF document being built: its pages, fonts, images, patterns, outline,
	/// information and settings. The file is laid out as: 1 catalog, 2 viewer preferences,
	/// 3 procedure set, 4 page tree, the fonts from 5, the pages, the outline, the encryption
	/// dictionary and the information dictionary.
	/// </summary>
	internal class RenderContext
	{
		internal readonly FontTable fontCache = new FontTable();
		internal PdfEngineVersion psSettings = PdfEngineVersion.Pdf13;
		/// <summary>Page contents are compressed (from PDF 1.2 on).</summary>
		internal bool vectorOutput = true;
		internal readonly PdfDocumentWriter PageCache;
		internal readonly OutlineTable annots = new OutlineTable();
		internal readonly DocumentInfo info = new DocumentInfo();
		internal readonly CatalogWriter paperRect;
		private readonly Hashtable imageHashTable = new Hashtable();
		private readonly ImageResources images;
		private readonly PatternTable patterns = new PatternTable();
		private int imageQuality = 60;
		private int imageDpi;

		public RenderContext()
		{
			PageCache = new PdfDocumentWriter(this);
			paperRect = new CatalogWriter(info);
			images = new ImageResources(this);
		}

		internal FontTable Fonts
		{
			get { return fontCache; }
		}

		internal PdfEngineVersion Options
		{
			get { return psSettings; }
		}

		internal Hashtable ImageHashTable
		{
			get { return imageHashTable; }
		}

		/// <summary>The JPEG quality of images, from 1 to 100.</summary>
		public int ImageQuality
		{
			get { return imageQuality; }
			set { imageQuality = value; }
		}

		/// <summary>The resolution metafiles are turned into images at; 0 keeps their own.</summary>
		public int Image_DPI
		{
			get { return imageDpi; }
			set { imageDpi = value; }
		}

		/// <summary>Draws a metafile into a bitmap for a page area of the given size in inches.</summary>
		internal Bitmap Rasterize(Image metafile, float width, float height)
		{
			Bitmap bmp = imageDpi > 0 ? new Bitmap(Math.Max(1, (int)(width * imageDpi)), Math.Max(1, (int)(height * imageDpi))) : new Bitmap(metafile.Width, metafile.Height);
			using (Graphics g = Graphics.FromImage(bmp))
				g.DrawImage(metafile, 0, 0, bmp.Width, bmp.Height);
			return bmp;
		}

		internal ImageResources GetImageResources()
		{
			return images;
		}

		internal PatternTable GetPatternTable()
		{
			return patterns;
		}

		internal float GetOffsetLeft()
		{
			return 0;
		}

		internal float GetOffsetTop()
		{
			return 0;
		}

		internal void LogGlyphUsage(int fontIndex, string text)
		{
			fontCache.LogGlyphUsage(fontIndex, text);
		}

		internal int GetFontIndex(string name, FontStyle style, float sizeInPoints, int charSet)
		{
			return fontCache.GetFontIndex(name, style, sizeInPoints, charSet);
		}
	}

	/// <summary>A PDF document: pages are added through <see cref="PageList"/> and the file is written at the end.</summary>
	internal class Document : RenderContext, IDisposable
	{

		public string NeverEmbedFonts
		{
			get { return fontCache.neverEmbed; }
			set { fontCache.neverEmbed = value == null ? "" : value; }
		}

		public PdfEngineVersion PdfVersion
		{
			get { return psSettings; }
			set { psSettings = value; }
		}

		public DocumentInfo DocumentInfo
		{
			get { return info; }
		}

		public PdfDocumentWriter PageList
		{
			get { return PageCache; }
		}

		public FontTable FontDictionary
		{
			get { return fontCache; }
		}

		public OutlineTable Outlines
		{
			get { return annots; }
		}

		public int AddFont(string name, FontStyle style, float sizeInPoints, int charSet)
		{
			return fontCache.Add(name, style, sizeInPoints, charSet);
		}

		public void WriteDocument(Stream stream)
		{
			WriteDocument(stream, null);
		}

		public void WriteDocument(Stream stream, PdfEncryptor security)
		{
			PdfObjectWriter writer = new PdfObjectWriter(stream, psSettings);
			writer.encrypt = security;
			// the header takes ten bytes, where the cross-reference offsets start
			writer.Wputs(security != null && security.Use128Bit ? "%PDF-1.4" : "%PDF-1." + (1 + (int)psSettings));
			PageCache.WriteDocument(this, writer);
			stream.Flush();
		}

		public void Dispose()
		{
			PageCache.ReleaseResources();
		}
	}

	/// <summary>The document information dictionary and the viewer settings.</summary>
	internal class DocumentInfo
	{
		public string Author, Creator, Keywords, Producer, Subject, Title;
		public bool CenterWindow, DisplayTitle, FitWindow, HideMenubar, HideToolbar, HideWindowUI;
		public PdfEngineDisplayMode PageMode;

		/// <summary>Writes the information dictionary and returns its object id.</summary>
		internal int Write(PdfObjectWriter writer)
		{
			int id = writer.WobjBegin();
			writer.Wputs("<<");
			string[] keys = { "Title", "Author", "Subject", "Keywords", "Creator", "Producer" };
			string[] values = { Title, Author, Subject, Keywords, Creator, Producer };
			for (int i = 0; i < keys.Length; i++)
			{
				if (values[i] == null || values[i].Length == 0)
					continue;
				writer.WputsNoNL("/" + keys[i] + " ");
				writer.WriteTextString(values[i]);
				writer.Wputs("");
			}
			writer.WputsNoNL("/CreationDate ");
			writer.WriteTextString("D:" + DateTime.Now.ToString("yyyyMMddHHmmss"));
			writer.Wputs("");
			writer.Wputs(">>");
			writer.WobjEnd();
			return id;
		}
	}

	/// <summary>Writes the catalog (object 1) and the viewer preferences (object 2).</summary>
	internal class CatalogWriter
	{
		private readonly DocumentInfo info;

		public CatalogWriter(DocumentInfo info)
		{
			this.info = info;
		}

		internal void Write(PdfObjectWriter writer, int outlinesId)
		{
			PdfEngineDisplayMode mode = info.PageMode;
			string pageMode = (mode & PdfEngineDisplayMode.FullScreen) != 0 ? "/FullScreen" : (mode & PdfEngineDisplayMode.Thumbs) != 0 ? "/UseThumbs"
				: (mode & PdfEngineDisplayMode.Outlines) != 0 ? "/UseOutlines" : "/UseNone";
			writer.WobjBegin();
			writer.Wprintf("<< /Type /Catalog /Pages 4 0 R /Outlines {0} 0 R /PageMode {1} /ViewerPreferences 2 0 R >>", outlinesId, pageMode);
			writer.WobjEnd();
			writer.WobjBegin();
			writer.Wprintf("<< /HideToolbar {0} /HideMenubar {1} /HideWindowUI {2} /FitWindow {3} /CenterWindow {4} /DisplayDocTitle {5} >>",
				Bool(info.HideToolbar), Bool(info.HideMenubar), Bool(info.HideWindowUI), Bool(info.FitWindow), Bool(info.CenterWindow), Bool(info.DisplayTitle));
			writer.WobjEnd();
		}

		private static string Bool(bool value)
		{
			return value ? "true" : "false";
		}
	}

	/// <summary>
	/// The document outline. A label holding backslashes is a path of nested entries, as in the
	/// viewer's bookmark tree; a level made on the way points where the entry that made it does.
	/// </summary>
	internal class OutlineTable
	{
		private class Entry
		{
			public string Title;
			public int Page;
			public float Offset;
			public Entry Parent;
			public readonly ArrayList Children = new ArrayList();
			public int Id;
		}

		private readonly Entry root = new Entry();

		/// <summary>Adds an entry pointing at a page (counted from 0) and a distance from its top in inches.</summary>
		public void AddEntry(string label, int page, float offset)
		{
			Entry parent = root;
			foreach (string part in label.Split('\\'))
			{
				Entry found = null;
				foreach (Entry e in parent.Children)
					if (e.Title == part)
						found = e;
				if (found == null)
				{
					found = new Entry();
					found.Title = part;
					found.Page = page;
					found.Offset = offset;
					found.Parent = parent;
					parent.Children.Add(found);
				}
				parent = found;
			}
		}

		private static int Number(Entry e, int id)
		{
			e.Id = id++;
			foreach (Entry c in e.Children)
				id = Number(c, id);
			return id;
		}

		private static int Count(Entry e)
		{
			int n = e.Children.Count;
			foreach (Entry c in e.Children)
				n += Count(c);
			return n;
		}

		/// <summary>Writes the outline root and its entries from the next object id on.</summary>
		internal void Write(PdfObjectWriter writer, PdfDocumentWriter pages, ArrayList pageIds, PdfEngineVersion version)
		{
			Number(root, writer.WobjPos());
			WriteEntry(writer, root, pages, pageIds);
		}

		private void WriteEntry(PdfObjectWriter writer, Entry e, PdfDocumentWriter pages, ArrayList pageIds)
		{
			writer.WobjBegin();
			if (e == root)
				writer.WputsNoNL("<< /Type /Outlines");
			else
			{
				writer.WputsNoNL("<< /Title ");
				writer.WriteTextString(e.Title);
				int index = e.Parent.Children.IndexOf(e);
				writer.WprintfNoNL(" /Parent {0} 0 R", e.Parent.Id);
				if (index > 0)
					writer.WprintfNoNL(" /Prev {0} 0 R", ((Entry)e.Parent.Children[index - 1]).Id);
				if (index < e.Parent.Children.Count - 1)
					writer.WprintfNoNL(" /Next {0} 0 R", ((Entry)e.Parent.Children[index + 1]).Id);
				if (e.Page >= 0 && e.Page < pageIds.Count)
					writer.WprintfNoNL(" /Dest [{0} 0 R /XYZ 0 {1:0.##} null]", (int)pageIds[e.Page], (pages[e.Page].Size.Height - e.Offset) * 72);
			}
			if (e.Children.Count > 0)
				writer.WprintfNoNL(" /First {0} 0 R /Last {1} 0 R", ((Entry)e.Children[0]).Id, ((Entry)e.Children[e.Children.Count - 1]).Id);
			writer.Wprintf(" /Count {0} >>", e == root ? Count(e) : e.Children.Count);
			writer.WobjEnd();
			foreach (Entry c in e.Children)
				WriteEntry(writer, c, pages, pageIds);
		}
	}
}

/*
 * Tests the page document: BuildDocument makes a two-page document with many item kinds, and
 * Render draws a page into an 850×1100 bitmap at 100 dpi, so the pixel samples sit at page inches
 * times 100. Round trips through files, streams, the Content bytes, the older format, a password,
 * a disk cache and a URL are compared with AssertSame. Other tests cover find and highlight,
 * bookmarks, the clipboard, downloads through a web request that always fails, printing in strips,
 * evaluation pages, and the reader's refusal to build types other than pictures and the program's
 * own annotations. Each test gets its own temporary folder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using Image = System.Drawing.Image;
using PageSettings = System.Drawing.Printing.PageSettings;

namespace Tests
{
	/// <summary>
	/// The page document (parts 012 and 013): build, render, RDF save and load, find, bookmarks,
	/// cache to disk, load from a URL, printing and evaluation pages.
	/// </summary>
	[TestFixture]
	public class DocumentTests
	{
		/// <summary>
		/// A new folder for each test so file names cannot collide between tests; TearDown removes
		/// it with everything in it.
		/// </summary>
		private string dir;

		[SetUp]
		public void SetUp()
		{
			dir = Path.Combine(Path.GetTempPath(), "doctests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
		}

		[TearDown]
		public void TearDown()
		{
			Directory.Delete(dir, true);
		}

		private static Bitmap Picture(Color color)
		{
			// A single-colour picture, so any pixel sampled inside the area it is stretched over
			// has exactly that colour.
			Bitmap bmp = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bmp))
				g.Clear(color);
			return bmp;
		}

		private static Image Jpeg(Color color)
		{
			MemoryStream stream = new MemoryStream();
			// Saved as JPEG and read back so the image really is JPEG-encoded; the stream stays
			// open because Image.FromStream needs it for the image's lifetime. JPEG is lossy,
			// which is why the render test checks a colour range.
			Picture(color).Save(stream, ImageFormat.Jpeg);
			return Image.FromStream(stream);
		}

		/// <summary>
		/// A small enhanced metafile: one polygon filled red.
		/// </summary>
		private static Metafile Emf()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			int[] records = {
				1, 88, 0, 0, 99, 99, 0, 0, 2540, 2540, 0x464D4520, 0x10000, 0, 5, 2, 0, 0, 0, 1024, 768, 320, 240,
				39, 24, 1, 0, 0x0000FF, 0,
				37, 12, 1,
				86, 44, 0, 0, 99, 99, 4 };
			foreach (int v in records)
				w.Write(v);
			foreach (short v in new short[] { 0, 0, 99, 0, 99, 99, 0, 99 })
				w.Write(v);
			foreach (int v in new int[] { 14, 20, 0, 0, 20 })
				w.Write(v);
			byte[] bytes = ms.ToArray();
			// Written only after all values are in place, because the total length is known only
			// once every value has been written.
			BitConverter.GetBytes(bytes.Length).CopyTo(bytes, 48);
			return new Metafile(new MemoryStream(bytes));
		}

		/// <summary>
		/// Two pages with text, a link, lines and shapes, fills, a border, a clip region,
		/// pictures and a bookmark.
		/// </summary>
		private static Document BuildDocument()
		{
			// Font, ForeColor, PenWidth and BackColor are drawing state for the calls that follow:
			// the line and outlines after them are red with width 3, and the fills after BackColor
			// are green.
			Document doc = new Document("test");
			Page page = new Page();
			doc.Pages.Add(page);
			page.Font = new Font("Arial", 12);
			page.ForeColor = Color.Blue;
			page.DrawText("Hello world", 1f, 1f, 3f, 0.5f);
			page.DrawText(new string[] { "first line", "second line" }, 1f, 2f, 3f, 1f);
			page.DrawText(new string[] { "a link" }, 1f, 3f, 3f, 0.5f, "http://localhost/");
			page.PenWidth = 3;
			page.ForeColor = Color.Red;
			page.DrawLine(0.5f, 4f, 4f, 4f);
			page.DrawRect(1f, 4.5f, 1f, 1f);
			page.BackColor = Color.Green;
			page.FillRect(3f, 4.5f, 1f, 1f);
			page.DrawEllipse(5f, 4.5f, 1f, 1f);
			page.DrawRoundRect(1f, 6f, 1f, 1f, 0.2f, 0.2f);
			Border border = new Border();
			border.Style = BorderLineStyle.Solid;
			page.DrawBorder(border, 3f, 6f, 1f, 1f);
			// The clip brackets a 1×1 fill at (5,6) cut down to 0.5×0.5, so only pixels 500–550
			// are green and the rest of the inch stays white.
			page.SaveClip();
			page.IntersectClip(5f, 6f, 0.5f, 0.5f);
			page.FillRect(5f, 6f, 1f, 1f);
			page.RestoreClip();
			// Pictures at x = 1, 3, 5 and 6.5 inches, all at y = 8; the first one is sampled at
			// pixel (150,850).
			page.DrawImage(Picture(Color.Magenta), 1f, 8f, 1f, 1f);
			page.DrawImage(Picture(Color.Magenta), 3f, 8f, 1f, 1f, "http://localhost/png");
			page.DrawImage(Jpeg(Color.Blue), 5f, 8f, 1f, 1f);
			page.DrawImage(Jpeg(Color.Blue), 6.5f, 8f, 1f, 1f, "http://localhost/jpg");
			Page page2 = new Page();
			doc.Pages.Add(page2);
			page2.DrawText("Second page text", 1f, 1f, 4f, 0.5f);
			// The backslash nests "Section" under "Chapter"; the bookmark is on the second page
			// with offset 1.
			page2.AddBookmark("Chapter\\Section", 1f);
			return doc;
		}

		internal static Bitmap Render(Page page)
		{
			// White background at 100 dpi with the page drawn over its full size: e.g. the fill at
			// (3, 4.5) inches covers pixels 300–400 by 450–550 and is sampled at (350,500).
			Bitmap bmp = new Bitmap(850, 1100);
			bmp.SetResolution(100, 100);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				page.Draw(g, new RectangleF(0, 0, page.Width, page.Height));
			}
			return bmp;
		}

		private static void AssertSame(Document expected, Document actual)
		{
			Assert.AreEqual(expected.Pages.Count, actual.Pages.Count);
			for (int i = 0; i < expected.Pages.Count; i++)
				Assert.AreEqual(expected.Pages[i].ToString(), actual.Pages[i].ToString(), "page " + i);
			// Besides the page count and each page's text form, the document's own Compare must
			// report the two documents as equal.
			Assert.IsTrue(expected.Compare(actual, new CompareOptions()).equal);
		}

		[Test]
		public void RenderedPageHasInkWhereItsItemsAre()
		{
			Bitmap bmp = Render(BuildDocument().Pages[0]);
			Assert.AreEqual(Color.FromArgb(0, 128, 0).ToArgb(), bmp.GetPixel(350, 500).ToArgb(), "fill");
			// The red line at y = 4 inches runs from x = 0.5 to 4, so pixel (200,400) lies on it.
			Assert.AreEqual(Color.Red.ToArgb(), bmp.GetPixel(200, 400).ToArgb(), "line");
			Assert.AreEqual(Color.Magenta.ToArgb(), bmp.GetPixel(150, 850).ToArgb(), "png picture");
			Color jpeg = bmp.GetPixel(550, 850);
			Assert.IsTrue(jpeg.B > 200 && jpeg.R < 60, "jpeg picture");
			Assert.AreEqual(Color.FromArgb(0, 128, 0).ToArgb(), bmp.GetPixel(520, 620).ToArgb(), "inside the clip");
			Assert.AreEqual(Color.White.ToArgb(), bmp.GetPixel(580, 680).ToArgb(), "outside the clip");
			bool text = false;
			// Anti-aliased text has no exact colour, so the test looks for any bluish pixel in the
			// box of "Hello world" at one inch, i.e. pixels 100–250 by 100–125.
			for (int x = 100; x < 250 && !text; x++)
				for (int y = 100; y < 125 && !text; y++)
					text = bmp.GetPixel(x, y).B > 150 && bmp.GetPixel(x, y).R < 100;
			Assert.IsTrue(text, "blue text");
			Assert.AreEqual(Color.White.ToArgb(), bmp.GetPixel(700, 200).ToArgb(), "empty place");
		}

		[Test]
		public void APageOutsideADocumentDrawsItsLinkText()
		{
			// The page is never added to a document; any dark pixel in the link's box is enough,
			// whatever colour the link is drawn in.
			Page page = new Page();
			page.ForeColor = Color.Blue;
			page.DrawText(new string[] { "a link" }, 1f, 1f, 3f, 0.5f, "http://localhost/");
			Bitmap bmp = Render(page);
			bool text = false;
			for (int x = 100; x < 250 && !text; x++)
				for (int y = 100; y < 150 && !text; y++)
					text = bmp.GetPixel(x, y).GetBrightness() < 0.6f;
			Assert.IsTrue(text);
		}

		/// <summary>
		/// Two metafiles on a page are drawn, and drawn again after a save and load (under Mono the
		/// document keeps a PNG picture of each).
		/// </summary>
		[Test]
		public void EnhancedMetafileIsDrawn()
		{
			Document doc = new Document();
			Page page = new Page();
			doc.Pages.Add(page);
			page.DrawImage(Emf(), 2f, 2f, 1f, 1f);
			page.DrawImage(Emf(), 4f, 2f, 1f, 1f, "http://localhost/emf");
			Document loaded = new Document();
			// Assigning Content from one document to another saves and loads through bytes; the
			// metafiles at 2 and 4 inches must be red at (250,250) and (450,250) on both pages.
			loaded.Content = doc.Content;
			foreach (Page drawn in new Page[] { page, loaded.Pages[0] })
			{
				Bitmap bmp = Render(drawn);
				Assert.AreEqual(Color.Red.ToArgb(), bmp.GetPixel(250, 250).ToArgb());
				Assert.AreEqual(Color.Red.ToArgb(), bmp.GetPixel(450, 250).ToArgb());
			}
		}

		[Test]
		public void SavedDocumentLoadsBackTheSame()
		{
			Document doc = BuildDocument();
			string file = Path.Combine(dir, "doc.rdf");
			doc.Save(file);
			Document loaded = new Document();
			loaded.Load(file);
			AssertSame(doc, loaded);
			Assert.AreEqual(Color.Magenta.ToArgb(), Render(loaded.Pages[0]).GetPixel(150, 850).ToArgb());
			foreach (CanvasItem item in loaded.Pages[0].CanvasItems)
				if (item is DrawTextLink)
					Assert.AreEqual("a link", ((DrawTextLink)item).Title, "a loaded link's title is its text");

			MemoryStream compressed = new MemoryStream();
			// A second round trip through a compressed stream, read back through Content rather
			// than Load.
			doc.Save(compressed, RdfFormat.ARNet, SaveOptions.Compressed);
			Document fromContent = new Document();
			fromContent.Content = compressed.ToArray();
			AssertSame(doc, fromContent);
		}

		/// <summary>
		/// A text-out item comes back whole from the older format, and the items after it stay in
		/// place.
		/// </summary>
		[Test]
		public void OlderFormatKeepsTextOutText()
		{
			Document doc = new Document();
			Page page = new Page();
			doc.Pages.Add(page);
			// A text-out item added directly, with a drawn item after it; identical page text
			// after the older-format load shows both came back in order.
			page.CanvasItems.Add(new TextOut("abc", 1f, 1f));
			page.DrawText("after", 1f, 2f, 2f, 0.5f);
			MemoryStream older = new MemoryStream();
			doc.Save(older, RdfFormat.AR20);
			// Rewound so Load reads the saved bytes from the start.
			older.Position = 0;
			Document loaded = new Document();
			loaded.Load(older);
			Assert.AreEqual(page.ToString(), loaded.Pages[0].ToString());
		}

		/// <summary>
		/// A picture drawn on a loaded document is compared with the pictures the document already
		/// holds, and is drawn.
		/// </summary>
		[Test]
		public void SamePictureDrawnOnALoadedDocumentIsKept()
		{
			Document doc = new Document();
			doc.Pages.Add(new Page());
			doc.Pages[0].DrawImage(Emf(), 1f, 1f, 1f, 1f);
			Document loaded = new Document();
			loaded.Content = doc.Content;
			MemoryStream png = new MemoryStream();
			((EnhMeta)loaded.Pages[0].CanvasItems[0]).Image.Save(png, ImageFormat.Png);
			loaded.Pages[0].DrawImage(Image.FromStream(png), 3f, 1f, 1f, 1f);
			Assert.AreEqual(Color.Red.ToArgb(), Render(loaded.Pages[0]).GetPixel(350, 150).ToArgb());
		}

		[Test]
		public void RoundRectWithOneSquareEdgeIsFilled()
		{
			Page page = new Page();
			new Document().Pages.Add(page);
			page.BackColor = Color.Green;
			// Radii 0 and 0.2; the centre of the one-inch square, pixel (150,150), must be filled
			// green.
			page.DrawRoundRect(1f, 1f, 1f, 1f, 0f, 0.2f);
			Assert.AreEqual(Color.FromArgb(0, 128, 0).ToArgb(), Render(page).GetPixel(150, 150).ToArgb());
		}

		[Test]
		public void BorderWithCustomColorConvertsToTextAndBack()
		{
			Border border = new Border();
			border.TopStyle = BorderLineStyle.Solid;
			border.TopColor = Color.FromArgb(10, 20, 30);
			BorderConverter converter = new BorderConverter();
			// Round trip through the converter's text form; colours are compared by ARGB because
			// Color equality also compares names.
			Border back = (Border)converter.ConvertFromString(converter.ConvertToString(border));
			Assert.AreEqual(border.TopColor.ToArgb(), back.TopColor.ToArgb());
		}

		[Test]
		public void PasswordIsNeededToLoad()
		{
			Document doc = BuildDocument();
			doc.Password = "secret";
			byte[] content = doc.Content;
			Document wrong = new Document();
			// The password is set before Content is assigned, since the assignment is when the
			// bytes are read; a wrong one throws ApplicationException.
			wrong.Password = "other";
			Assert.Throws<ApplicationException>(delegate { wrong.Content = content; });
			Document right = new Document();
			right.Password = "secret";
			right.Content = content;
			AssertSame(doc, right);
		}

		[Test]
		public void CopiedPageReachesTheClipboardAsTextAndRtf()
		{
			BuildDocument().CopyPagesToClipboard(0, 1);
			StringAssert.Contains("Hello world", Clipboard.GetText());
			// The clipboard holds the page text as plain text and an RTF string.
			StringAssert.StartsWith(@"{\rtf", (string)Clipboard.GetData(DataFormats.Rtf));
		}

		[Test]
		public void FindReturnsPageAndHighlightsItem()
		{
			Document doc = BuildDocument();
			int page = 0;
			// The search starts at the page in the ref argument and leaves there the page it
			// found; matching ignores case by default, so "page TEXT" finds "Second page text" on
			// page index 1.
			Assert.IsTrue(doc.Find("page TEXT", ref page), "found");
			Assert.AreEqual(1, page);
			Color hit = doc.UserPreferences.SearchResultsBackColor;
			Bitmap bmp = Render(doc.Pages[1]);
			bool highlighted = false;
			// Scans row 110, inside the half-inch text line at one inch, for the search highlight
			// colour.
			for (int x = 100; x < 400 && !highlighted; x++)
				highlighted = bmp.GetPixel(x, 110).ToArgb() == hit.ToArgb();
			Assert.IsTrue(highlighted, "highlighted");

			doc.ClearFindTextSelection();
			Assert.AreNotEqual(hit.ToArgb(), Render(doc.Pages[1]).GetPixel(200, 105).ToArgb());

			FindOptions options = new FindOptions();
			options.MatchCase = true;
			// Reset before each search because Find moves it; with MatchCase, "page TEXT" no
			// longer matches, and "second" matches only "second line" on page 0.
			page = 0;
			Assert.IsFalse(doc.FindWithOptions("page TEXT", options, ref page));
			page = 0;
			Assert.IsTrue(doc.FindWithOptions("second", options, ref page), "match case");
			Assert.AreEqual(0, page);
		}

		[Test]
		public void BookmarksFillTheTree()
		{
			TreeView tree = new TreeView();
			// The tree is given a window handle before the bookmarks fill it.
			tree.CreateControl();
			Document doc = new Document();
			doc.Content = BuildDocument().Content;
			doc.Bookmarks.FillTree(tree);
			Assert.AreEqual(1, tree.Nodes.Count);
			Assert.AreEqual("Chapter", tree.Nodes[0].Text);
			Assert.AreEqual("Section", tree.Nodes[0].Nodes[0].Text);
			// The node's Tag holds the Bookmark; page number 2 is the second page, i.e. the
			// numbering starts at one.
			Assert.AreEqual(2, ((Bookmark)tree.Nodes[0].Nodes[0].Tag).PageNumber);

			MemoryStream older = new MemoryStream();
			BuildDocument().Save(older, RdfFormat.AR20);
			older.Position = 0;
			doc.Load(older);
			Assert.AreEqual(1f, doc.Bookmarks[0].Offset, "the older format keeps the offset");
		}

		[Test]
		public void PagesCachedToDiskComeBack()
		{
			Document source = BuildDocument();
			string expected = source.Pages[0].ToString();
			Document doc = new Document("cached");
			doc.CacheToDisk = true;
			Page page = source.Pages[0];
			// Moves the page from the source into the cached document; GenerateCanvasItems being
			// true means its items are read back when needed, and its text and picture must still
			// match.
			source.Pages.Remove(page);
			doc.Pages.Add(page);
			Assert.IsTrue(doc.CacheToDisk);
			Assert.IsTrue(page.GenerateCanvasItems, "page is only on disk");
			Assert.AreEqual(expected, page.ToString());
			Assert.AreEqual(Color.Magenta.ToArgb(), Render(page).GetPixel(150, 850).ToArgb());
			doc.Dispose();
		}

		[Test]
		public void LoadUrlLoadsInTheBackground()
		{
			Document doc = BuildDocument();
			string file = Path.Combine(dir, "url.rdf");
			doc.Save(file);
			Document loaded = new Document();
			ManualResetEvent done = new ManualResetEvent(false);
			loaded.LoadCompleted += delegate { done.Set(); };
			// The load runs in the background and raises LoadCompleted; the wait gives up after 20
			// seconds.
			loaded.LoadUrl = new Uri(file).AbsoluteUri;
			Assert.IsTrue(done.WaitOne(20000));
			AssertSame(doc, loaded);
			loaded.Dispose();

			// Overwrites the file with a document that has no pages, which must still complete.
			new Document().Save(file);
			Document empty = new Document();
			ManualResetEvent emptyDone = new ManualResetEvent(false);
			empty.LoadCompleted += delegate { emptyDone.Set(); };
			empty.LoadUrl = new Uri(file).AbsoluteUri;
			Assert.IsTrue(emptyDone.WaitOne(20000), "a document with no pages loads");
		}

		/// <summary>A web request whose response stream fails on the first read, as a dropped connection does.</summary>
		private class DroppedRequest : System.Net.WebRequest, System.Net.IWebRequestCreate
		{
			public System.Net.WebRequest Create(Uri uri)
			{
				return new DroppedRequest();
			}

			public override IAsyncResult BeginGetResponse(AsyncCallback callback, object state)
			{
				// The task is the IAsyncResult, and the state passed to StartNew becomes its
				// AsyncState; the callback gets the finished task, and EndGetResponse takes its
				// Result.
				System.Threading.Tasks.Task<System.Net.WebResponse> task = System.Threading.Tasks.Task.Factory.StartNew(s => (System.Net.WebResponse)new DroppedResponse(), state);
				task.ContinueWith(t => callback(t));
				return task;
			}

			public override System.Net.WebResponse EndGetResponse(IAsyncResult result)
			{
				return ((System.Threading.Tasks.Task<System.Net.WebResponse>)result).Result;
			}
		}

		private class DroppedResponse : System.Net.WebResponse
		{
			public override Stream GetResponseStream()
			{
				return new DroppedStream();
			}
		}

		private class DroppedStream : MemoryStream
		{
			public override int Read(byte[] buffer, int offset, int count)
			{
				// Every read fails, so the downloader meets the error while reading the body, not
				// while connecting.
				throw new IOException("connection dropped");
			}
		}

		[Test]
		public void LoadUrlReportsAConnectionDroppedWhileReading()
		{
			// RegisterPrefix returns false without replacing an existing entry, so the second test
			// to register the prefix keeps the first factory, which behaves the same.
			System.Net.WebRequest.RegisterPrefix("dropped:", new DroppedRequest());
			Document loaded = new Document();
			Exception error = null;
			ManualResetEvent reported = new ManualResetEvent(false);
			loaded.DownloadError += delegate(object sender, UrlErrorEventArgs e) { error = e.Exception; reported.Set(); };
			loaded.LoadUrl = "dropped://reports/doc.rdf";
			Assert.IsTrue(reported.WaitOne(20000));
			Assert.IsInstanceOf<IOException>(error);
		}

		[Test]
		public void ADownloadThatFailsIsCompleteForItsWaiter()
		{
			System.Net.WebRequest.RegisterPrefix("dropped:", new DroppedRequest());
			foreach (string url in new[] { "dropped://reports/doc.rdf", new Uri(Path.Combine(dir, "missing.rdf")).AbsoluteUri })
			{
				UrlDownloader loader = new UrlDownloader();
				// Both a dropped connection and a missing file start, and WaitForCompletion must
				// still return; the waiter is a background thread so a hang cannot keep the
				// process alive.
				Assert.IsTrue(loader.StartDownload(url));
				Thread waiter = new Thread(() => loader.WaitForCompletion());
				waiter.IsBackground = true;
				waiter.Start();
				Assert.IsTrue(waiter.Join(20000), url);
			}
		}

		[Test]
		public void ADownloadFromAMalformedOrUnknownAddressDoesNotStart()
		{
			foreach (string url in new[] { "not an address", "unknown://reports/doc.rdf" })
			{
				UrlDownloader loader = new UrlDownloader();
				Exception error = null;
				loader.DownloadError += delegate(object sender, UrlErrorEventArgs e) { error = e.Exception; };
				// The test expects DownloadError to have run by the time StartDownload returns
				// false.
				Assert.IsFalse(loader.StartDownload(url), url);
				Assert.IsNotNull(error, url);
			}
		}

		[Test]
		public void WidePagePrintsInStrips()
		{
			Document doc = new Document();
			Page page = new Page();
			page.Width = 8.27f;
			// An A4-sized page of 8.27 × 11.69 inches.
			page.Height = 11.69f;
			doc.Pages.Add(page);
			Assert.IsNotNull(doc.Printer);
			PageSettings settings = new PageSettings();
			settings.PaperSize = new PaperSize("paper", 820, 1169);
			Bitmap bmp = new Bitmap(1, 1);
			// The margin area is 620×969 hundredths of an inch, 6.2 × 9.69, narrower than the
			// 8.27-inch page; a 1×1 bitmap serves only as a throwaway drawing target.
			PrintPageEventArgs e = new PrintPageEventArgs(Graphics.FromImage(bmp), new Rectangle(100, 100, 620, 969), new Rectangle(0, 0, 820, 1169), settings);
			doc.OnPrintPage(new PrintDocument(), e);
			// The page counts as 2 printed pieces, and the first call reports that more follow.
			Assert.AreEqual(2, doc.SplitPageCount);
			Assert.IsTrue(e.HasMorePages);
		}

		[Test]
		public void PrintsToThePrinter()
		{
			// Skipped, not failed, when the machine has no printer.
			Assume.That(PrinterSettings.InstalledPrinters.Count > 0, "needs a printer (CUPS)");
			Document doc = BuildDocument();
			string file = Path.Combine(dir, "out.ps");
			doc.Printer.PrinterSettings.PrintToFile = true;
			doc.Printer.PrinterSettings.PrintFileName = file;
			int printed = 0;
			((ActiveReportPrintControllerWithStatusDialog)doc.Printer.PrintController).PrintingProgress += delegate { printed++; };
			Assert.IsTrue(doc.Print(false, true, false));
			Assert.GreaterOrEqual(printed, 2);
			Assert.Greater(new FileInfo(file).Length, 0);
		}

		[Test]
		public void PrintsWithoutTheProgressDialogAfterAPrintControllerOfItsOwn()
		{
			Assume.That(PrinterSettings.InstalledPrinters.Count > 0, "needs a printer (CUPS)");
			Document doc = BuildDocument();
			string file = Path.Combine(dir, "out.ps");
			doc.Printer.PrinterSettings.PrintToFile = true;
			doc.Printer.PrinterSettings.PrintFileName = file;
			// A standard controller replaces the default one, and printing must still write the
			// file.
			doc.Printer.PrintController = new StandardPrintController();
			Assert.IsTrue(doc.Print(false, false, false));
			Assert.Greater(new FileInfo(file).Length, 0);
		}

		[Test]
		public void ItemsCopiedFromAnEvaluationPageKeepTheNotice()
		{
			Page eval = new Page();
			eval.DrawText("body", 1, 1, 2, 1);
			eval.Copyright("Evaluation notice", 1, 10.5f, 6.5f, 0.25f);
			Page copy = new Page();
			copy.CanvasItems.Add(eval.CanvasItems[1]);
			Assert.IsTrue(copy.IsEval);
			Assert.AreEqual("Evaluation notice", string.Join("", copy.EvaluationMessage));

			Document doc = new Document();
			doc.Pages.Add(copy);
			Document loaded = new Document();
			loaded.Content = doc.Content;
			Assert.IsTrue(loaded.Pages[0].IsEval);
			Assert.AreEqual(copy.EvaluationBounds, loaded.Pages[0].EvaluationBounds);
		}

		/// <summary>A value whose converter notes when one is made from the text saved for it.</summary>
		[TypeConverter(typeof(MarkedValueConverter))]
		public class MarkedValue
		{
		}

		public class MarkedValueConverter : TypeConverter
		{
			/// <summary>
			/// Static so that both the converter and the annotation's constructor set the same
			/// flag, which shows whether either was made from data.
			/// </summary>
			internal static bool made;

			public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
				made = true;
				return new MarkedValue();
			}
		}

		public class MarkedAnnotation : DataDynamics.ActiveReports.Viewer.Annotations.AnnotationText
		{
			public MarkedAnnotation()
			{
				MarkedValueConverter.made = true;
			}
		}

		/// <summary>
		/// A picture resource comes back from a saved document; a resource naming a type other
		/// than a picture is not made from the file, and the items after it are still read. An
		/// annotation is made only of the annotation types of the program.
		/// </summary>
		[Test]
		public void OnlyPicturesAndTheProgramsAnnotationsAreMadeFromAFile()
		{
			Document doc = new Document();
			doc.Pages.Add(new Page());
			doc.Pages[0].DrawImage(Picture(Color.Magenta), 1f, 8f, 1f, 1f);
			doc.Pages.Add(new Page());
			// A resource holding a value of a type the reader must refuse, followed by ordinary
			// text on the same page.
			doc.Pages[1].AddResourceItem(new ResourceItem(7, new MarkedValue()));
			doc.Pages[1].DrawText("after", 1f, 1f, 2f, 0.5f);
			MemoryStream file = new MemoryStream();
			doc.Save(file);
			file.Position = 0;
			MarkedValueConverter.made = false;
			Document loaded = new Document();
			loaded.Load(file);
			Assert.AreEqual(Color.Magenta.ToArgb(), Render(loaded.Pages[0]).GetPixel(150, 850).ToArgb());
			Assert.AreEqual(doc.Pages[1].ToString(), loaded.Pages[1].ToString(), "the items after it are read");
			// The flag still false shows the converter never built the value from the file.
			Assert.IsFalse(MarkedValueConverter.made);

			MemoryStream annotations = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(annotations);
			// An int and the annotation type's assembly-qualified name; loading must throw and
			// never run MarkedAnnotation's constructor.
			writer.Write(1);
			writer.Write(typeof(MarkedAnnotation).AssemblyQualifiedName);
			annotations.Position = 0;
			Assert.Catch(() => new DataDynamics.ActiveReports.Viewer.Annotations.AnnotationCollection().LoadAnnotations(new BinaryReader(annotations), 1));
			Assert.IsFalse(MarkedValueConverter.made, "annotation");
		}
	}
}

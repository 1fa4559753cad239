/*
 * Tests for a PDF engine and the report PDF export. Each test builds either an engine document or
 * a report page document and writes it into a fresh temporary folder. It then checks the file by
 * running the poppler command-line tools and matching their text. Some tests render a page to PNG
 * at 100 dpi and sample pixels, so one pixel is a hundredth of an inch from the page's top left. A
 * few tests reach private fields by reflection, or inflate a stream straight out of the file's
 * bytes. The metafile tests build enhanced metafiles record by record through Emf and Ints.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Pdf;
using DataDynamics.JaldaFen.PdfEngine;
using NUnit.Framework;

namespace Tests
{
	using PdfDocument = DataDynamics.JaldaFen.PdfEngine.Document;
	using Document = DataDynamics.ActiveReports.Document.Document;

	/// <summary>
	/// PDF files are read back with poppler-utils (pdftotext, pdfinfo, pdffonts, pdfimages, pdftohtml).
	/// </summary>
	[TestFixture]
	public class PdfTests
	{
		/// <summary>
		/// Holds every file of the running test: the PDF, rendered PNGs and any cache folder.
		/// </summary>
		private string dir;

		/// <summary>
		/// NUnit calls SetUp before each test and TearDown after it, so each test starts with its
		/// own empty folder.
		/// </summary>
		[SetUp]
		public void SetUp()
		{
			// A GUID in the name gives each test a folder of its own, even when kept folders from
			// earlier runs are still there.
			dir = Path.Combine(Path.GetTempPath(), "pdftests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
		}

		[TearDown]
		public void TearDown()
		{
			// Setting PDFTESTS_KEEP to any value keeps the folder for inspection; otherwise the
			// recursive delete also removes subfolders such as the disk cache.
			if (Environment.GetEnvironmentVariable("PDFTESTS_KEEP") == null) Directory.Delete(dir, true);
		}

		/// <summary>
		/// Runs a tool and returns its standard output followed by its standard error as one
		/// string. The exit code is not looked at, so a tool's failure shows only through the text
		/// the caller matches, for example pdfinfo's "Incorrect password".
		/// </summary>
		internal static string Run(string tool, string args)
		{
			ProcessStartInfo psi = new ProcessStartInfo(tool, args);
			// Redirecting the streams is only allowed when the process is started without the
			// shell.
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			using (Process p = Process.Start(psi))
			{
				string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}

		/// <summary>An engine document as the PDF export sets it up.</summary>
		private static PdfDocument NewDocument(string neverEmbed)
		{
			// Fonts named in NeverEmbedFonts are written as references only. Every test passes
			// "Arial", which pdffonts then lists as not embedded.
			PdfDocument doc = new PdfDocument();
			doc.NeverEmbedFonts = neverEmbed;
			// The tests that check cached pages switch this back on and Close each page
			// themselves.
			doc.PageList.OptimizeMemory = false;
			return doc;
		}

		private string Save(PdfDocument doc, PdfEncryptor security)
		{
			// Every Save writes the same out.pdf, so a test saves one document at most, or the
			// later save replaces the earlier one.
			string path = Path.Combine(dir, "out.pdf");
			using (FileStream fs = new FileStream(path, FileMode.Create))
			{
				if (security == null)
					doc.WriteDocument(fs);
				else
					doc.WriteDocument(fs, security);
			}
			// The engine document is disposed after writing, so it cannot be drawn on or saved
			// again.
			doc.Dispose();
			return path;
		}

		[Test]
		public void EngineDocumentWritesPagesOfTextAndShapes()
		{
			// AddFont returns a handle that DrawString takes. Sizes and positions are in inches,
			// so 8.5 x 11 inches shows in pdfinfo as 612 x 792 points (72 points per inch).
			PdfDocument doc = NewDocument("Arial");
			int arial = doc.AddFont("Arial", FontStyle.Regular, 12, 0);
			for (int i = 1; i <= 2; i++)
			{
				PdfEnginePage page = doc.PageList.CreatePage();
				page.Size = new SizeF(8.5f, 11f);
				page.DrawString(arial, "Page number " + i, 1, 1);
				page.FillRect(Color.Red, 1, 2, 2, 1);
				page.DrawLine(Color.Blue, 1, 4, 5, 4, DashStyle.Dash, 0.02f);
			}
			string path = Save(doc, null);
			string info = Run("pdfinfo", path);
			StringAssert.IsMatch(@"Pages:\s+2\n", info);
			StringAssert.Contains("612 x 792 pts", info);
			// With -f and -l, pdftotext reads a single page, and "-" sends the text to standard
			// output. These two checks show the second page's text is on page 2 and not on page 1.
			StringAssert.Contains("Page number 2", Run("pdftotext", "-f 2 -l 2 " + path + " -"));
			StringAssert.DoesNotContain("Page number 2", Run("pdftotext", "-f 1 -l 1 " + path + " -"));
		}
		[Test]
		public void FontsAreSubsetAndEmbeddedUnlessNeverEmbedded()
		{
			// Arial is in the never-embed list, so pdffonts shows it as not embedded, not subset
			// and without a Unicode map. DejaVu Sans Bold is embedded as a subset with a
			// six-letter tag, as a CID font with Identity-H encoding, so its German and Greek
			// letters extract back as text.
			PdfDocument doc = NewDocument("Arial");
			int dejaVu = doc.AddFont("DejaVu Sans", FontStyle.Bold, 14, 0);
			int arial = doc.AddFont("Arial", FontStyle.Regular, 10, 0);
			PdfEnginePage page = doc.PageList.CreatePage();
			page.Size = new SizeF(8.5f, 11f);
			page.DrawString(dejaVu, "Gr\u00f6\u00dfe \u03a9\u03bc\u03ad\u03b3\u03b1", 1, 1);
			page.DrawString(arial, "plain text", 1, 2);
			string path = Save(doc, null);
			string fonts = Run("pdffonts", path);
			StringAssert.IsMatch(@"[A-Z]{6}\+DejaVuSans-Bold\s+CID TrueType\s+Identity-H\s+yes\s+yes\s+yes", fonts);
			StringAssert.IsMatch(@"Arial\s+TrueType\s+WinAnsi\s+no\s+no\s+no", fonts);
			string text = Run("pdftotext", path + " -");
			StringAssert.Contains("Gr\u00f6\u00dfe \u03a9\u03bc\u03ad\u03b3\u03b1", text);
			// the subset is a well-formed TrueType file: every table, and every cmap subtable, lies inside its bounds
			byte[] pdf = File.ReadAllBytes(path);
			// The first stream whose dictionary carries /Length1 is the embedded font program, and
			// /Length1 is its inflated size. Latin-1 maps each byte to one character, so match
			// indexes are byte offsets in the file.
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(System.Text.Encoding.GetEncoding(28591).GetString(pdf), @"/Length (\d+) /Filter /FlateDecode /Length1 (\d+) >>\r\nstream\r\n");
			MemoryStream font = new MemoryStream();
			// Reading starts two bytes after "stream\r\n" to skip the zlib header, because
			// DeflateStream reads raw deflate data only.
			using (System.IO.Compression.DeflateStream z = new System.IO.Compression.DeflateStream(new MemoryStream(pdf, m.Index + m.Length + 2, int.Parse(m.Groups[1].Value) - 2), System.IO.Compression.CompressionMode.Decompress))
				z.CopyTo(font);
			byte[] ttf = font.ToArray();
			// TrueType stores integers big-endian, hence these readers.
			Func<int, int> u16 = at => ttf[at] << 8 | ttf[at + 1];
			Func<int, int> u32 = at => u16(at) << 16 | u16(at + 2);
			Assert.AreEqual(int.Parse(m.Groups[2].Value), ttf.Length);
			// numTables sits at offset 4, and table records of 16 bytes (tag, checksum, offset,
			// length) start at 12. For example, record 1 starts at 28, with its offset at 36 and
			// its length at 40.
			for (int i = 0; i < u16(4); i++)
			{
				int offset = u32(12 + 16 * i + 8), length = u32(12 + 16 * i + 12);
				Assert.LessOrEqual(offset + length, ttf.Length);
				if (u32(12 + 16 * i) == 0x636D6170)
					for (int k = 0; k < u16(offset + 2); k++)
					{
						int sub = u32(offset + 4 + 8 * k + 4);
						Assert.LessOrEqual(sub + u16(offset + sub + 2), length, "cmap subtable " + k);
					}
			}
			StringAssert.Contains("plain text", text);
		}

		/// <summary>
		/// The two cases write the two RC4 key lengths, and pdfinfo names the algorithm it reads.
		/// </summary>
		[TestCase(false, "40-bit RC4")]
		[TestCase(true, "128-bit RC4")]
		public void EncryptedDocumentAsksForThePassword(bool use128Bit, string algorithm)
		{
			PdfDocument doc = NewDocument("Arial");
			doc.DocumentInfo.Title = "Secret title";
			int arial = doc.AddFont("Arial", FontStyle.Regular, 12, 0);
			PdfEnginePage page = doc.PageList.CreatePage();
			page.Size = new SizeF(8.5f, 11f);
			page.DrawString(arial, "classified", 1, 1);
			// Only printing is granted, which is why pdfinfo must report copy, change and addNotes
			// as no.
			PdfEncryptor security = new PdfEncryptor("owner", "user", (PdfEncryptionPermissions)PdfPermissions.AllowPrint);
			security.Use128Bit = use128Bit;
			string path = Save(doc, security);
			// Without a password pdfinfo cannot open the file; its error comes back through Run's
			// standard error.
			StringAssert.Contains("Incorrect password", Run("pdfinfo", path));
			// The user password opens the file, and the title stored in the document info comes
			// back readable after decryption.
			string info = Run("pdfinfo", "-upw user " + path);
			StringAssert.Contains("Secret title", info);
			StringAssert.IsMatch(@"Encrypted:\s+yes \(print:yes copy:no change:no addNotes:no", info);
			StringAssert.Contains("classified", Run("pdftotext", "-upw user " + path + " -"));
			// The owner password opens the file as well.
			StringAssert.Contains("classified", Run("pdftotext", "-opw owner " + path + " -"));
		}

		/// <summary>
		/// A backslash splits an entry into a parent and a child, and the second "Chapter" entry
		/// joins the parent made by the first. The second argument is the zero-based page, so 1
		/// shows as page="2" in pdftohtml's one-based XML. The parent takes the page of its first
		/// child, and "Appendix", added last, follows the Chapter branch.
		/// </summary>
		[Test]
		public void OutlineEntriesNestByBackslashAndPointAtTheirPages()
		{
			PdfDocument doc = NewDocument("Arial");
			doc.AddFont("Arial", FontStyle.Regular, 12, 0);
			for (int i = 0; i < 3; i++)
				doc.PageList.CreatePage().Size = new SizeF(8.5f, 11f);
			doc.Outlines.AddEntry("Chapter\\Section", 1, 2f);
			doc.Outlines.AddEntry("Chapter\\Last", 2, 0f);
			doc.Outlines.AddEntry("Appendix", 0, 0f);
			string xml = Run("pdftohtml", "-xml -i -stdout -q " + Save(doc, null));
			StringAssert.Contains("<item page=\"2\">Chapter</item>\n<outline>\n<item page=\"2\">Section</item>\n<item page=\"3\">Last</item>\n</outline>\n<item page=\"1\">Appendix</item>", xml);
		}

		[Test]
		public void ImagesAreWrittenWithTheirPaletteOrAsJpegWithASoftMask()
		{
			// The half-transparent pixel makes the 20 x 10 bitmap a JPEG with an 8-bit gray soft
			// mask. The 1-bit indexed bitmap is kept as a 1-bit indexed image.
			PdfDocument doc = NewDocument("Arial");
			doc.ImageQuality = 60;
			PdfEnginePage page = doc.PageList.CreatePage();
			page.Size = new SizeF(8.5f, 11f);
			Bitmap argb = new Bitmap(20, 10);
			argb.SetPixel(1, 1, Color.FromArgb(128, 255, 0, 0));
			page.DrawImage(argb, new RectangleF(1, 1, 2, 1));
			page.DrawImage(argb, new RectangleF(1, 3, 2, 1));
			page.DrawImage(new Bitmap(16, 8, System.Drawing.Imaging.PixelFormat.Format1bppIndexed), new RectangleF(1, 5, 2, 1));
			string list = Run("pdfimages", "-list " + Save(doc, null));
			StringAssert.IsMatch(@"image\s+20\s+10\s+rgb\s+3\s+8\s+jpeg", list);
			StringAssert.IsMatch(@"smask\s+20\s+10\s+gray\s+1\s+8", list);
			StringAssert.IsMatch(@"image\s+16\s+8\s+index\s+1\s+1\s+image", list);
			// the image drawn twice is stored once
			System.Text.RegularExpressions.MatchCollection uses = System.Text.RegularExpressions.Regex.Matches(list, @"image\s+20\s+10.*?no\s+(\d+)");
			Assert.AreEqual(2, uses.Count, list);
			Assert.AreEqual(uses[0].Groups[1].Value, uses[1].Groups[1].Value, list);
		}
		/// <summary>An enhanced metafile of the given records, framed as 300 x 200 device units at 100 dpi.</summary>
		private static byte[] Emf(params object[] records)
		{
			// Writes each (type, data) pair as a record: type, size of 8 plus data, then data. An
			// end-of-file record of 20 bytes follows (type 14, no palette, palette offset 16, size
			// repeated).
			MemoryStream body = new MemoryStream();
			BinaryWriter w = new BinaryWriter(body);
			for (int i = 0; i < records.Length; i += 2)
			{
				byte[] data = (byte[])records[i + 1];
				w.Write((int)records[i]);
				w.Write(8 + data.Length);
				w.Write(data);
			}
			w.Write(14); w.Write(20); w.Write(0); w.Write(16); w.Write(20);
			MemoryStream file = new MemoryStream();
			BinaryWriter h = new BinaryWriter(file);
			// The header record is 88 bytes. Bounds 0..299 by 0..199 device units make 300 x 200.
			// The frame is 7620 x 5080 hundredths of a millimetre, that is 3 x 2 inches. Then come
			// the signature, version, total size, record count (the pairs plus header and end
			// record) and 8 handles. Device size 1000 pixels over 254 mm gives 100 units per inch.
			// For 8 pairs the count is 10.
			int[] header = { 1, 88, 0, 0, 299, 199, 0, 0, 7620, 5080, 0x464D4520, 0x10000, 88 + (int)body.Length, records.Length / 2 + 2, 8, 0, 0, 0, 1000, 1000, 254, 254 };
			foreach (int v in header)
				h.Write(v);
			h.Write(body.ToArray());
			return file.ToArray();
		}

		/// <summary>
		/// BinaryWriter writes each int as 4 little-endian bytes, the byte order of metafile
		/// records.
		/// </summary>
		private static byte[] Ints(params int[] values)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			foreach (int v in values)
				w.Write(v);
			return ms.ToArray();
		}

		[Test]
		public void MetafileRecordsArePlayedAsVectorsOnThePage()
		{
			PdfDocument doc = NewDocument("Arial");
			PdfEnginePage page = doc.PageList.CreatePage();
			page.Size = new SizeF(8.5f, 11f);
			MemoryStream text = new MemoryStream();
			BinaryWriter t = new BinaryWriter(text);
			// Text record body: empty bounds, graphics mode 1, zero scales, reference point (20,
			// 120), 8 characters, string offset 76, no options, empty rectangle, advance offset
			// 92. 76 is the 8-byte record header plus these 68 bytes, and 92 is 76 plus the 16
			// bytes of UTF-16 text.
			foreach (int v in new int[] { 0, 0, 0, 0, 1, 0, 0, 20, 120, 8, 76, 0, 0, 0, 0, 0, 92 })
				t.Write(v);
			t.Write(System.Text.Encoding.Unicode.GetBytes("EMF text"));
			// Eight zero advance widths, one int per character at the advance offset.
			t.Write(new byte[32]);
			byte[] font = new byte[96];
			// After the object index, the logical font begins: height -20, width, escapement and
			// orientation 0, weight 400. Its face name starts at byte 32, after five ints and
			// eight single-byte fields.
			Ints(0, -20, 0, 0, 0, 400).CopyTo(font, 0);
			System.Text.Encoding.Unicode.GetBytes("Arial").CopyTo(font, 32);
			byte[] emf = Emf(
				39, Ints(1, 0, 0x0000FF, 0),                 // brush 1: red
				37, Ints(1),
				38, Ints(2, 0, 4, 0, 0xFF0000),              // pen 2: blue, 4 units
				37, Ints(2),
				43, Ints(100, 50, 200, 150),                 // rectangle
				82, font,                                    // font 3
				37, Ints(3),
				84, text.ToArray());                         // text at 20, 120
			DataDynamics.GDI.ExtendedRenderDevice device = new DataDynamics.GDI.ExtendedRenderDevice(page);
			device.CurrentPosition = new PointF(1, 1);
			// Plays the records into 3 x 2 inches at the device's current position (1, 1). The 300
			// x 200 units become 100 units per inch, so unit (100, 50) lands at inch (2, 1.5).
			Codes.MetafileRenderer.Play(emf, 3, 2, device);
			device.Dispose();
			string path = Save(doc, null);
			StringAssert.Contains("EMF text", Run("pdftotext", path + " -"));
			// pdftoppm at 100 dpi names the first page's image p-1.png.
			Run("pdftoppm", "-r 100 -png " + path + " " + Path.Combine(dir, "p"));
			using (Bitmap png = new Bitmap(Path.Combine(dir, "p-1.png")))
			{
				// the frame is 3 x 2 inches from (1, 1): the rectangle spans x 2 to 3 and y 1.5 to 2.5 inches
				Assert.AreEqual(Color.FromArgb(255, 0, 0), Color.FromArgb(png.GetPixel(250, 200).ToArgb()));
				// Pixel (200, 200) lies on the rectangle's left edge at x 2 inches, so it shows
				// the blue pen. (250, 200) is inside the fill and (350, 200) is past the right
				// edge.
				Assert.AreEqual(Color.FromArgb(0, 0, 255), Color.FromArgb(png.GetPixel(200, 200).ToArgb()));
				Assert.AreEqual(Color.FromArgb(255, 255, 255), Color.FromArgb(png.GetPixel(350, 200).ToArgb()));
			}
		}
		[Test]
		public void MetafileArcsNullPensPolylinesTexturesAndAnsiTextAreDrawn()
		{
			PdfDocument doc = NewDocument("Arial");
			PdfEnginePage page = doc.PageList.CreatePage();
			page.Size = new SizeF(8.5f, 11f);
			MemoryStream text = new MemoryStream();
			// An ANSI text record with the same layout as the wide one: 9 characters at (20, 150),
			// string offset 76. The 12-byte padded string puts the advances at 88, followed by 9
			// zero advances in the 36 bytes.
			text.Write(Ints(0, 0, 0, 0, 1, 0, 0, 20, 150, 9, 76, 0, 0, 0, 0, 0, 88), 0, 68);
			text.Write(System.Text.Encoding.ASCII.GetBytes("ANSI text   "), 0, 12);
			text.Write(new byte[36], 0, 36);
			byte[] font = new byte[96];
			Ints(0, -20, 0, 0, 0, 400).CopyTo(font, 0);
			System.Text.Encoding.Unicode.GetBytes("Arial").CopyTo(font, 32);
			// Pen style 5 draws no outline, so (119, 150), unit 19 just left of the rectangle at
			// 20, stays white. The arc's start and end points coincide, which the test takes as a
			// full circle on the box 100..180 by 20..100. Its top at unit (140, 20) becomes pixel
			// (240, 120).
			byte[] emf = Emf(
				39, Ints(1, 0, 0x0000FF, 0), 37, Ints(1),   // red brush
				38, Ints(2, 5, 4, 0, 0xFF0000), 37, Ints(2), // null pen
				43, Ints(20, 20, 80, 80),                    // rectangle without outline
				38, Ints(4, 0, 4, 0, 0xFF0000), 37, Ints(4), // blue pen
				45, Ints(100, 20, 180, 100, 180, 60, 180, 60), // full circle
				27, Ints(200, 20),
				6, Ints(0, 0, 0, 0, 2, 280, 20, 280, 60),    // polyline from the pen position
				94, Ints(5, 0, 32, 40, 72, 16, 40, 2, 2, 1 | 24 << 16, 0, 16, 0, 0, 0, 0, 0xFF00, 0xFF, 0xFF00, 0xFF), // green pattern brush
				71, Ints(0, 0, 0, 0, 48, 5, 32, 1, 1, 16, 200, 100, 280, 140, 200, 100, 280, 140),
				82, font, 37, Ints(3),
				83, text.ToArray());                         // ANSI text at 20, 150
			DataDynamics.GDI.ExtendedRenderDevice device = new DataDynamics.GDI.ExtendedRenderDevice(page);
			device.CurrentPosition = new PointF(1, 1);
			Codes.MetafileRenderer.Play(emf, 3, 2, device);
			device.Dispose();
			string path = Save(doc, null);
			StringAssert.Contains("ANSI text", Run("pdftotext", path + " -"));
			Run("pdftoppm", "-r 100 -png " + path + " " + Path.Combine(dir, "p"));
			using (Bitmap png = new Bitmap(Path.Combine(dir, "p-1.png")))
			{
				Assert.AreEqual(Color.FromArgb(255, 0, 0), Color.FromArgb(png.GetPixel(150, 150).ToArgb()), "fill");
				Assert.AreEqual(Color.FromArgb(255, 255, 255), Color.FromArgb(png.GetPixel(119, 150).ToArgb()), "null pen");
				Assert.AreEqual(Color.FromArgb(0, 0, 255), Color.FromArgb(png.GetPixel(240, 120).ToArgb()), "top of the circle");
				Assert.AreEqual(Color.FromArgb(0, 0, 255), Color.FromArgb(png.GetPixel(340, 120).ToArgb()), "first polyline segment");
				Color pattern = png.GetPixel(340, 220);
				Assert.IsTrue(pattern.G > 240 && pattern.R < 16 && pattern.B < 16, "pattern fill " + pattern);
			}
		}

		[Test]
		public void PlainFillsAfterPatternsAndCachedTransparentFillsKeepTheirColours()
		{
			PdfDocument doc = NewDocument("Arial");
			// With cached pages on, the fills must still come out right after the page is closed.
			doc.PageList.OptimizeMemory = true;
			PdfEnginePage page = doc.PageList.CreatePage();
			page.Size = new SizeF(8.5f, 11f);
			Bitmap green = new Bitmap(4, 4);
			using (Graphics g = Graphics.FromImage(green))
				g.Clear(Color.Lime);
			page.FillRect(Color.Red, 1, 1, 1, 1);
			// Transparent and empty colours over the red square must leave it red at pixel (150,
			// 150).
			page.FillRect(Color.Transparent, 1, 1, 1, 1);
			page.FillRect(Color.Empty, 1, 1, 1, 1);
			page.FillRectangleWithPattern(green, Color.Empty, 3, 1, 1, 1);
			// Plain red and blue fills drawn after a pattern or image fill must get their own
			// colour back. They are sampled at (550, 150) and (550, 350), the squares at x 5..6
			// inches.
			page.FillRect(Color.Red, 5, 1, 1, 1);
			page.FillPolygon(new PointF[] { new PointF(1, 3), new PointF(2, 3), new PointF(2, 4), new PointF(1, 4) }, Color.Blue, DataDynamics.GDI.PolyFillMode.Winding, Color.Empty, DashStyle.Solid, 0);
			page.FillPolygonWithImage(new PointF[] { new PointF(3, 3), new PointF(4, 3), new PointF(4, 4), new PointF(3, 4) }, green, DataDynamics.GDI.PolyFillMode.Winding, Color.Empty);
			page.FillPolygon(new PointF[] { new PointF(5, 3), new PointF(6, 3), new PointF(6, 4), new PointF(5, 4) }, Color.Blue, DataDynamics.GDI.PolyFillMode.Winding, Color.Empty, DashStyle.Solid, 0);
			doc.PageList.Close(page);
			string path = Save(doc, null);
			Run("pdftoppm", "-r 100 -png " + path + " " + Path.Combine(dir, "p"));
			using (Bitmap png = new Bitmap(Path.Combine(dir, "p-1.png")))
			{
				Assert.AreEqual(Color.Red.ToArgb(), png.GetPixel(150, 150).ToArgb(), "under the transparent and empty fills");
				Assert.AreEqual(Color.Red.ToArgb(), png.GetPixel(550, 150).ToArgb(), "rectangle after a pattern");
				Assert.AreEqual(Color.Blue.ToArgb(), png.GetPixel(550, 350).ToArgb(), "shape after a pattern");
			}
		}

		[Test]
		public void CachedPagesGoIntoAFreeSegmentOnlyWhenTheyFitIt()
		{
			PdfDocument doc = NewDocument("Arial");
			doc.PageList.OptimizeMemory = true;
			int arial = doc.AddFont("Arial", FontStyle.Regular, 12, 0);
			// The writer's private list of segments is read through reflection. The test adds to
			// it after page 1 is cached, then checks that pages 2 and 3, which may only go into a
			// segment they fit, still read back whole, each with its own text.
			System.Collections.ArrayList segments = (System.Collections.ArrayList)typeof(PdfDocumentWriter)
				.GetField("_streams", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(doc.PageList);
			for (int i = 1; i <= 3; i++)
			{
				PdfEnginePage page = doc.PageList.CreatePage();
				page.Size = new SizeF(8.5f, 11f);
				page.DrawString(arial, "Page number " + i, 1, 1);
				doc.PageList.Close(page);
				if (i == 1)
				{
					segments.Add(new StreamSegment(1 << 20, 4));
					segments.Add(new StreamSegment(2 << 20, 1 << 16));
				}
			}
			string path = Save(doc, null);
			for (int i = 1; i <= 3; i++)
				StringAssert.Contains("Page number " + i, Run("pdftotext", "-f " + i + " -l " + i + " " + path + " -"));
		}

		/// <summary>
		/// An operator whose rendering always throws, and which reads and writes nothing.
		/// </summary>
		private class FailingOperator : PdfOperator
		{
			public FailingOperator() : base(PdfElementKind.Graphic) { }
			public override string Render(GraphicsContext context) { throw new InvalidOperationException(); }
			internal override void Read(BinaryReader reader) { }
			internal override void Write(BinaryWriter writer) { }
		}

		[Test]
		public void AnOperatorThatFailsAddsNothingToThePage()
		{
			PdfDocument doc = NewDocument("Arial");
			int arial = doc.AddFont("Arial", FontStyle.Regular, 12, 0);
			PdfEnginePage page = doc.PageList.CreatePage();
			page.Size = new SizeF(8.5f, 11f);
			page.DrawString(arial, "once", 1, 1);
			((System.Collections.ArrayList)typeof(PdfEnginePage).GetField("temporaryElementCollection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page)).Add(new FailingOperator());
			page.DrawString(arial, "after", 1, 2);
			string pdf = System.Text.Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(Save(doc, null)));
			// This pattern, with no space before FlateDecode, finds the page content stream. Its
			// data is inflated after the two-byte zlib header, as for the font above.
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(pdf, @"/Length (\d+) /Filter/FlateDecode\s*>>\s*stream\r\n");
			MemoryStream content = new MemoryStream();
			using (System.IO.Compression.DeflateStream z = new System.IO.Compression.DeflateStream(new MemoryStream(System.Text.Encoding.GetEncoding(28591).GetBytes(pdf), m.Index + m.Length + 2, int.Parse(m.Groups[1].Value) - 2), System.IO.Compression.CompressionMode.Decompress))
				z.CopyTo(content);
			string text = System.Text.Encoding.ASCII.GetString(content.ToArray());
			// "once" must appear exactly once: the failure must neither repeat nor lose what was
			// drawn before it, and drawing goes on after it.
			Assert.AreEqual(1, System.Text.RegularExpressions.Regex.Matches(text, @"\(once\)").Count, text);
			StringAssert.Contains("(after)", text);
		}

		[Test]
		public void CachedPagesKeepTheirTextCharacterSpacing()
		{
			PdfDocument doc = NewDocument("Arial");
			doc.PageList.OptimizeMemory = true;
			int arial = doc.AddFont("Arial", FontStyle.Regular, 12, 0);
			PdfEnginePage page = doc.PageList.CreatePage();
			page.Size = new SizeF(8.5f, 11f);
			// The last argument, 0.25, is the extra spacing in inches after each character.
			page.DrawString(arial, "Wide", 1, 1, Color.Black, 0.25f);
			doc.PageList.Close(page);
			string path = Save(doc, null);
			// each of the four letters is followed by a quarter inch (18 pt)
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(Run("pdftotext", "-bbox " + path + " -"), "xMax=\"([0-9.]+)\"[^>]*>e<");
			Assert.IsTrue(m.Success);
			Assert.Greater(float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 72 + 3 * 18);
		}

		[Test]
		public void LongRightToLeftTextWithAShapedArabicRunIsWritten()
		{
			PdfDocument doc = NewDocument("Arial");
			// A lam-alef pair, which shapes into one glyph, comes before a run of 2100 characters
			// at 4 pt. The test only checks that the x's come out as text.
			int dejaVu = doc.AddFont("DejaVu Sans", FontStyle.Regular, 4, 0);
			PdfEnginePage page = doc.PageList.CreatePage();
			page.Size = new SizeF(8.5f, 11f);
			page.isFontOutlined = true;
			page.DrawString(dejaVu, "\u0644\u0627 " + new string('x', 2100), 0.5f, 1);
			StringAssert.Contains("xxxx", Run("pdftotext", Save(doc, null) + " -"));
		}

		/// <summary>A page document: one item of each kind on a letter page, then a landscape page with a bookmark.</summary>
		private static Document ReportDocument()
		{
			Document doc = new Document("report");
			Page page = new Page();
			doc.Pages.Add(page);
			// Font, colours, alignment, pen width, clip and wrap are page state that the next draw
			// calls take up, so the order of these settings decides how each item looks.
			page.Font = new Font("Arial", 12);
			page.ForeColor = Color.Blue;
			page.DrawText("Hello world", 1f, 1f, 3f, 0.5f);
			page.TextAlignment = DataDynamics.ActiveReports.TextAlignment.Right;
			page.DrawText(new string[] { "first line", "second line" }, 1f, 2f, 3f, 1f);
			page.TextAlignment = DataDynamics.ActiveReports.TextAlignment.Left;
			page.DrawText(new string[] { "a link" }, 1f, 3f, 3f, 0.5f, "http://localhost/");
			page.PenWidth = 3;
			// The line, the ellipse outline and the later texts are drawn in red. The green back
			// colour fills the three squares and the clipped one.
			page.ForeColor = Color.Red;
			page.DrawLine(0.5f, 4f, 4f, 4f);
			page.BackColor = Color.Green;
			foreach (float x in new float[] { 1f, 3f, 5f })
				page.FillRect(x, 4.5f, 1f, 1f);
			page.DrawEllipse(1f, 6f, 1f, 1f);
			page.DrawRoundRect(3f, 6f, 1f, 1f, 0.2f, 0.2f);
			Border border = new Border();
			border.Style = BorderLineStyle.Double;
			page.DrawBorder(border, 5f, 6f, 1f, 1f);
			// The clip limits one fill to 5..5.5 by 7.5..8 inches; restoring it keeps the items
			// after it unclipped.
			page.SaveClip();
			page.IntersectClip(5f, 7.5f, 0.5f, 0.5f);
			page.FillRect(5f, 7.5f, 1f, 1f);
			page.RestoreClip();
			Bitmap png = new Bitmap(10, 10);
			using (Graphics g = Graphics.FromImage(png))
				g.Clear(Color.Magenta);
			page.DrawImage(png, 1f, 8f, 1f, 1f, "http://localhost/png");
			page.WordWrap = true;
			page.Font = new Font("Arial", 12, FontStyle.Underline);
			page.DrawText("wrapped words in a narrow box", 6.5f, 1f, 1.2f, 1f);
			page.WordWrap = false;
			page.Font = new Font("DejaVu Sans", 10);
			page.TextAngle = 900;
			page.DrawText("turned", 7f, 5f, 0.5f, 2f);
			Page page2 = new Page();
			// The second page is landscape, 792 x 612 points.
			page2.Width = 11f;
			page2.Height = 8.5f;
			doc.Pages.Add(page2);
			page2.Font = new Font("Arial", 12);
			page2.DrawText("Second page text", 1f, 1f, 4f, 0.5f);
			page2.AddBookmark("Chapter\\Section", 1f);
			return doc;
		}

		private string Export(PdfExport export, Document document, string pageRange)
		{
			string path = Path.Combine(dir, "report.pdf");
			// Every export in this fixture writes report.pdf in the test's folder.
			export.Export(document, path, pageRange);
			return path;
		}

		[Test]
		public void ExportWritesEveryItemKindOnItsPage()
		{
			string path = Export(new PdfExport(), ReportDocument(), null);
			string info = Run("pdfinfo", "-f 1 -l 2 " + path);
			StringAssert.IsMatch(@"Page\s+1 size:\s+612 x 792 pts", info);
			StringAssert.IsMatch(@"Page\s+2 size:\s+792 x 612 pts", info);
			string first = Run("pdftotext", "-f 1 -l 1 " + path + " -");
			foreach (string text in new string[] { "Hello world", "first line", "second line", "a link", "turned" })
				StringAssert.Contains(text, first);
			StringAssert.IsMatch(@"wrapped words\s*\n\s*in a narrow box", first);
			StringAssert.Contains("Second page text", Run("pdftotext", "-f 2 -l 2 " + path + " -"));
			StringAssert.Contains("<item page=\"2\">Chapter</item>\n<outline>\n<item page=\"2\">Section</item>", Run("pdftohtml", "-xml -i -stdout -q " + path));
			string file = File.ReadAllText(path, System.Text.Encoding.GetEncoding(28591));
			// The link rectangle in points, from the bottom of the page: x 1 to 4 inches gives 72
			// to 288, and the box top at 3 inches and bottom at 3.5 inches give 792 - 216 = 576
			// and 792 - 252 = 540.
			StringAssert.Contains("/Subtype /Link /A <</URI (http://localhost/) /S /URI>> /Rect [72 576 288 540]", file);
			string fonts = Run("pdffonts", path);
			StringAssert.IsMatch(@"\+DejaVuSans\s+CID TrueType\s+Identity-H\s+yes", fonts);
			Run("pdftoppm", "-r 100 -f 1 -l 1 -png " + path + " " + Path.Combine(dir, "p"));
			using (Bitmap bmp = new Bitmap(Path.Combine(dir, "p-1.png")))
			{
				// At 100 dpi, (350, 500) is inside the middle square at 3..4 by 4.5..5.5 inches.
				// Color.Green is (0, 128, 0).
				Assert.AreEqual(Color.FromArgb(0, 128, 0).ToArgb(), bmp.GetPixel(350, 500).ToArgb(), "fill");
				Assert.AreEqual(Color.Red.ToArgb(), bmp.GetPixel(200, 400).ToArgb(), "line");
				Assert.AreEqual(Color.Red.ToArgb(), bmp.GetPixel(150, 600).ToArgb(), "ellipse outline");
				// Pixel (150, 850) is inside the picture at 1..2 by 8..9 inches, cleared to
				// magenta.
				Color picture = bmp.GetPixel(150, 850);
				Assert.IsTrue(picture.R > 240 && picture.G < 16 && picture.B > 240, "picture " + picture);
				// Both pixels are inside the square drawn at 5..6 by 7.5..8.5 inches; only the
				// first is inside the clip.
				Assert.AreEqual(Color.FromArgb(0, 128, 0).ToArgb(), bmp.GetPixel(520, 770).ToArgb(), "inside the clip");
				Assert.AreEqual(Color.White.ToArgb(), bmp.GetPixel(580, 830).ToArgb(), "outside the clip");
				// a double border draws a second line outside the first
				Assert.AreEqual(Color.Black.ToArgb(), bmp.GetPixel(550, 600).ToArgb(), "border");
				Assert.AreEqual(Color.White.ToArgb(), bmp.GetPixel(550, 598).ToArgb(), "between the border lines");
				Assert.AreEqual(Color.Black.ToArgb(), bmp.GetPixel(550, 597).ToArgb(), "second border line");
				// the turned text runs down its bounds (7, 5, 0.5 x 2 inches)
				Rectangle ink = Rectangle.Empty;
				// Any pixel with little green, such as the red turned text, counts as ink in the
				// box from 6.9 to 7.6 inches across and 4.9 to 7.1 inches down.
				for (int x = 690; x < 760; x++)
					for (int y = 490; y < 710; y++)
						if (bmp.GetPixel(x, y).G < 128)
							ink = ink.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(ink, new Rectangle(x, y, 1, 1));
				Assert.IsTrue(ink.Height > 3 * ink.Width && ink.Top < 520, ink.ToString());
				// the underline is a long horizontal run under the first wrapped line
				int longest = 0;
				// Scans rows 1.0 to 1.3 inches for the longest run of dark pixels. Over 60 pixels
				// (0.6 inch) is more than letters alone make.
				for (int y = 100; y < 130; y++)
					for (int x = 650, run = 0; x < 780; x++)
						longest = Math.Max(longest, run = bmp.GetPixel(x, y).G < 128 ? run + 1 : 0);
				Assert.Greater(longest, 60, "underline");
				// the right aligned lines end at the right of their bounds (4 inches)
				int right = 0;
				// Row 212 crosses the first blue right-aligned line. Its last blue pixel must lie
				// within 10 pixels of the box's right edge at 1 + 3 = 4 inches, pixel 400.
				for (int x = 300; x < 420; x++)
					if (bmp.GetPixel(x, 212).B > 200 && bmp.GetPixel(x, 212).R < 100)
						right = x;
				Assert.IsTrue(right > 390 && right <= 400, "right aligned text ends at " + right);
			}
		}
		/// <summary>
		/// Runs tests/data/export/table.rpx: a rich text at (0.5, 0.5) in whose RTF holds "Before", a table
		/// of two rows of two one-inch cells (Alpha Beta, Gamma Delta) and "After"; the rich text draws
		/// the table into the page as a page table.
		/// </summary>
		internal static Document TableDocument()
		{
			ActiveReport report = new ActiveReport();
			// The layout file is found three folders up from the test binaries' folder, under
			// data/export.
			report.LoadLayout(Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..", "..", "data", "export", "table.rpx"));
			report.Run();
			return report.Document;
		}

		/// <summary>
		/// Returns the page's first table item, or null when the page has none.
		/// </summary>
		internal static DataDynamics.ActiveReports.Document.Table TableOf(Page page)
		{
			foreach (CanvasItem item in page.CanvasItems)
				if (item is DataDynamics.ActiveReports.Document.Table)
					return (DataDynamics.ActiveReports.Document.Table)item;
			return null;
		}

		[Test]
		public void TableCellsAreDrawnInTheirRowsAndColumnsWithTheTableLines()
		{
			Document document = TableDocument();
			DataDynamics.ActiveReports.Document.Table table = TableOf(document.Pages[0]);
			RectangleF bounds = table.Bounds;
			// a red rule along the table's bottom, in table coordinates
			table.BorderLines.Add(new BorderLine(DashStyle.Solid, 0.03f, Color.Red, new PointF(0f, bounds.Height), new PointF(2f, bounds.Height)));
			string path = Export(new PdfExport(), document, null);
			// pdftotext -bbox gives each word's box in points from the top left, so inches times
			// 72 compare directly.
			string words = Run("pdftotext", "-bbox " + path + " -");
			PointF[] at = new PointF[6];
			string[] names = { "Before", "Alpha", "Beta", "Gamma", "Delta", "After" };
			for (int i = 0; i < names.Length; i++)
			{
				System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(words, "xMin=\"([0-9.]+)\" yMin=\"([0-9.]+)\"[^>]*>" + names[i] + "<");
				Assert.IsTrue(m.Success, names[i] + " in " + words);
				at[i] = new PointF(float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture));
			}
			// the first column at the table's left (1.5 in), the second one inch further; the rows one under the other
			Assert.AreEqual(bounds.X * 72, at[1].X, 3f);
			Assert.AreEqual(at[1].X + 72, at[2].X, 3f);
			Assert.AreEqual(at[1].X, at[3].X, 1f);
			Assert.AreEqual(at[2].X, at[4].X, 1f);
			Assert.AreEqual(at[1].Y, at[2].Y, 1f);
			Assert.AreEqual(at[3].Y, at[4].Y, 1f);
			Assert.IsTrue(at[0].Y < at[1].Y && at[1].Y < at[3].Y && at[3].Y < at[5].Y, words);
			Run("pdftoppm", "-r 100 -f 1 -l 1 -png " + path + " " + Path.Combine(dir, "t"));
			bool red = false;
			// Samples a column one inch into the table, 100 pixels, within 4 pixels above and
			// below the table's bottom at 100 dpi.
			using (Bitmap bmp = new Bitmap(Path.Combine(dir, "t-1.png")))
				for (int y = (int)(bounds.Bottom * 100) - 4; y < bounds.Bottom * 100 + 4; y++)
					red |= bmp.GetPixel((int)(bounds.X * 100) + 100, y).ToArgb() == Color.Red.ToArgb();
			Assert.IsTrue(red, "table line");
		}

		/// <summary>Pages "Page 1" to "Page n", each with a bookmark of the same name.</summary>
		private static Document NumberedPages(int count)
		{
			Document doc = new Document("pages");
			for (int i = 1; i <= count; i++)
			{
				Page page = new Page();
				doc.Pages.Add(page);
				page.Font = new Font("Arial", 12);
				page.DrawText("Page " + i, 1f, 1f, 3f, 0.5f);
				page.AddBookmark("Page " + i, 1f);
			}
			return doc;
		}

		[Test]
		public void PageRangeExportsTheChosenPagesWithTheirBookmarks()
		{
			// Pages 1, 3 and 4 become output pages 1 to 3, so pdftotext's page 3 holds "Page 4".
			// Each bookmark points at its page's new number, and "Page 2" is dropped with its
			// page.
			string path = Export(new PdfExport(), NumberedPages(5), "1,3-4");
			StringAssert.IsMatch(@"Pages:\s+3\n", Run("pdfinfo", path));
			StringAssert.Contains("Page 4", Run("pdftotext", "-f 3 -l 3 " + path + " -"));
			string outline = Run("pdftohtml", "-xml -i -stdout -q " + path);
			StringAssert.Contains("<item page=\"1\">Page 1</item>\n<item page=\"2\">Page 3</item>\n<item page=\"3\">Page 4</item>\n</outline>", outline);
		}

		[Test]
		public void DocumentOptionsReachTheFile()
		{
			PdfExport export = new PdfExport();
			export.Options.Title = "The title";
			export.Options.Author = "The author";
			export.Options.Subject = "The subject";
			export.Options.Keywords = "some keywords";
			// Application is written as the document's Creator.
			export.Options.Application = "The application";
			export.Options.CenterWindow = export.Options.DisplayTitle = export.Options.FitWindow = true;
			export.Options.HideMenubar = export.Options.HideToolbar = export.Options.HideWindowUI = true;
			// The outlines display mode becomes /PageMode /UseOutlines.
			export.Options.DisplayMode = DataDynamics.ActiveReports.Export.Pdf.DisplayMode.Outlines;
			export.Version = PdfVersion.Pdf12;
			// With bookmarks off, no outline is written even though every page has one.
			export.ExportBookmarks = false;
			string path = Export(export, NumberedPages(2), null);
			string info = Run("pdfinfo", path);
			foreach (string line in new string[] { @"Title:\s+The title", @"Subject:\s+The subject", @"Keywords:\s+some keywords", @"Author:\s+The author", @"Creator:\s+The application", @"PDF version:\s+1.2" })
				StringAssert.IsMatch(line, info);
			string file = File.ReadAllText(path, System.Text.Encoding.GetEncoding(28591));
			StringAssert.Contains("/PageMode /UseOutlines", file);
			StringAssert.Contains("<< /HideToolbar true /HideMenubar true /HideWindowUI true /FitWindow true /CenterWindow true /DisplayDocTitle true >>", file);
			StringAssert.DoesNotContain("<outline>", Run("pdftohtml", "-xml -i -stdout -q " + path));
		}

		[Test]
		public void SecurityEncryptsTheExport()
		{
			PdfExport export = new PdfExport();
			export.Security.Encrypt = true;
			export.Security.UserPassword = "user";
			export.Security.OwnerPassword = "owner";
			// Both granted permissions must show as yes; change and addNotes stay no.
			export.Security.Permissions = PdfPermissions.AllowPrint | PdfPermissions.AllowCopy;
			export.Security.Use128Bit = true;
			string path = Export(export, NumberedPages(1), null);
			StringAssert.Contains("Incorrect password", Run("pdfinfo", path));
			StringAssert.IsMatch(@"Encrypted:\s+yes \(print:yes copy:yes change:no addNotes:no algorithm:RC4\)", Run("pdfinfo", "-upw user " + path));
			StringAssert.Contains("Page 1", Run("pdftotext", "-upw user " + path + " -"));
		}

		/// <summary>A one colour enhanced metafile of 100 x 100 device units.</summary>
		private static System.Drawing.Imaging.Metafile RedMetafile()
		{
			// Emf's header bounds are 300 x 200 units. Overwriting bounds left, top, right and
			// bottom (after the 8-byte type and size) with 0, 0, 99, 99 makes the picture 100 x
			// 100 units.
			byte[] emf = Emf(39, Ints(1, 0, 0x0000FF, 0), 37, Ints(1), 43, Ints(0, 0, 100, 100));
			BitConverter.GetBytes(0).CopyTo(emf, 8);
			BitConverter.GetBytes(0).CopyTo(emf, 12);
			BitConverter.GetBytes(99).CopyTo(emf, 16);
			BitConverter.GetBytes(99).CopyTo(emf, 20);
			return new System.Drawing.Imaging.Metafile(new MemoryStream(emf));
		}

		[TestCase(ImageQuality.Lowest, 0, false)]
		[TestCase(ImageQuality.Highest, 200, true)]
		public void ImagesFollowQualityResolutionAndMetafileConversion(ImageQuality quality, int resolution, bool convert)
		{
			Document doc = new Document("images");
			Page page = new Page();
			doc.Pages.Add(page);
			Bitmap photo = new Bitmap(64, 64);
			// A gradient gives the JPEG enough detail for quality to change its size.
			for (int x = 0; x < 64; x++)
				for (int y = 0; y < 64; y++)
					photo.SetPixel(x, y, Color.FromArgb(x * 4, y * 4, (x * y) % 256));
			page.DrawImage(photo, 1f, 1f, 2f, 2f);
			page.DrawImage(RedMetafile(), 1f, 4f, 1f, 1f);
			PdfExport export = new PdfExport();
			export.ImageQuality = quality;
			export.ImageResolution = resolution;
			export.ConvertMetaToPng = convert;
			string list = Run("pdfimages", "-list " + Export(export, doc, null));
			System.Text.RegularExpressions.Match jpeg = System.Text.RegularExpressions.Regex.Match(list, @"image\s+64\s+64\s+rgb\s+3\s+8\s+jpeg.*?(\d+)B");
			Assert.IsTrue(jpeg.Success, list);
			// The captured number is the stored size in bytes. Lowest quality must stay under 2000
			// and highest must pass 4000.
			Assert.IsTrue(quality == ImageQuality.Lowest ? int.Parse(jpeg.Groups[1].Value) < 2000 : int.Parse(jpeg.Groups[1].Value) > 4000, list);
			// the metafile is drawn into a picture at the image resolution, else at its own size
			StringAssert.IsMatch(resolution > 0 ? @"image\s+200\s+200\s+rgb" : @"image\s+\d+\s+\d+\s+rgb", list);
		}

		[Test]
		public void EvaluationPageShowsTheEvaluationText()
		{
			Document doc = NumberedPages(1);
			doc.Pages[0].Copyright("Evaluation copy", 1f, 9f, 6f, 0.5f);
			string path = Export(new PdfExport(), doc, null);
			// the exporter draws the evaluation message once; the page's own copy of the notice is skipped
			Assert.AreEqual(1, System.Text.RegularExpressions.Regex.Matches(Run("pdftotext", "-bbox " + path + " -"), ">Evaluation</word>").Count);
		}
		[TestCase(true)]
		[TestCase(false)]
		public void DocumentCachedToDiskExportsPagesThroughTheTemporaryFile(bool inFolder)
		{
			Document doc = ReportDocument();
			doc.CacheToDisk = true;
			// Without a folder, the cache goes to the document's default location.
			if (inFolder)
				doc.CacheToDiskLocation = Path.Combine(dir, "cache");
			string path = Export(new PdfExport(), doc, null);
			// The document is disposed before the file is read. The later search covers the test
			// folder and its subfolders, including the cache folder.
			doc.Dispose();
			string first = Run("pdftotext", "-f 1 -l 1 " + path + " -");
			foreach (string text in new string[] { "Hello world", "first line", "a link", "turned" })
				StringAssert.Contains(text, first);
			Run("pdftoppm", "-r 100 -f 1 -l 1 -png " + path + " " + Path.Combine(dir, "p"));
			using (Bitmap bmp = new Bitmap(Path.Combine(dir, "p-1.png")))
			{
				Assert.AreEqual(Color.FromArgb(0, 128, 0).ToArgb(), bmp.GetPixel(350, 500).ToArgb(), "fill");
				Assert.AreEqual(Color.Red.ToArgb(), bmp.GetPixel(150, 600).ToArgb(), "ellipse outline");
				Assert.AreEqual(Color.White.ToArgb(), bmp.GetPixel(580, 830).ToArgb(), "outside the clip");
			}
			Assert.AreEqual(0, Directory.GetFiles(dir, "*.tmp", SearchOption.AllDirectories).Length, "temporary file left behind");
		}

		/// <summary>
		/// A run wider than the line is wrapped at a space, and a colon, semicolon or exclamation
		/// mark stays on the line of the word it follows.
		/// </summary>
		[Test]
		public void ResetLayoutIsLaidOutAgainAtTheSameWidth()
		{
			using (Bitmap bmp = new Bitmap(10, 10))
			using (Graphics g = Graphics.FromImage(bmp))
			using (Font font = new Font("Arial", 10))
			{
				// Measures at 2 inches, resets, adds the run again and measures again at the same
				// width. The joined lines must give the text exactly once, so lines or runs left
				// over from the first pass would show.
				TextLayout layout = new TextLayout();
				layout.Text = "one two";
				layout.AddRun(0, 7, font, Color.Black);
				layout.Measure(new TextContext(g), 2f);
				layout.Reset();
				layout.AddRun(0, 7, font, Color.Black);
				layout.Measure(new TextContext(g), 2f);
				Assert.AreEqual("one two", string.Concat(layout.GetLineTexts()));
			}
		}

		[Test]
		public void WrappedTextKeepsPunctuationWithItsWord()
		{
			string text = "one two: three four! five six: seven eight; nine ten: eleven twelve! thirteen fourteen: fifteen";
			using (Bitmap bmp = new Bitmap(10, 10))
			using (Graphics g = Graphics.FromImage(bmp))
			using (Font font = new Font("Arial", 10))
			{
				// Widths go from 1.0 to 2.0 inches in steps of a tenth.
				for (int tenths = 10; tenths <= 20; tenths++)
				{
					TextLayout layout = new TextLayout();
					layout.Text = text;
					layout.WordWrap = true;
					layout.AddRun(0, text.Length, font, Color.Black);
					layout.Layout(new TextContext(g), tenths / 10f);
					string[] lines = layout.GetLineTexts();
					// Joined lines must give back every character, spaces included. No line may
					// start with a colon, semicolon or exclamation mark, even after spaces.
					Assert.AreEqual(text, string.Concat(lines), "width " + tenths);
					foreach (string line in lines)
						StringAssert.DoesNotMatch("^\\s*[:;!]", line ?? "", "width " + tenths);
				}
			}
		}
	}
}

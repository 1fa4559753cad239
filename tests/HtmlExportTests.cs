using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text.RegularExpressions;
using App.Text;
using App.Drawing;
using DataDynamics.ActiveReports.Document;
using MimeMessages;
using PageRanges;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class HtmlExportTests
	{
		// Each HTML character set writes what its code page holds as the framework does, and the
		// rest as decimal references.
		[TestCase("shift_jis", 932, "Aあｱ")]
		[TestCase("big5", 950, "A中")]
		[TestCase("euc-jp", 51932, "Aあｱ")]
		[TestCase("ks_c_5601-1987", 949, "A가")]
		[TestCase("ibm850", 850, "Aü")]
		[TestCase("iso-8859-1", 28591, "Aé")]
		[TestCase("iso-8859-2", 28592, "Ał")]
		[TestCase("iso-8859-5", 28595, "AЖ")]
		[TestCase("iso-8859-6", 28596, "Aش")]
		[TestCase("koi8-r", 20866, "AЖ")]
		public void CharacterSetsEncodeLikeTheFrameworkWithReferencesForTheRest(string webName, int codePage, string text)
		{
			byte[] expected = Concat(Encoding.GetEncoding(codePage).GetBytes(text), Encoding.ASCII.GetBytes("&#3585;"));
			Assert.AreEqual(expected, Write(new HtmlEntityEncoding(webName), text + "\u0E01"));
		}

		[TestCase("iso-2022-jp", "aあb\u0E01", "61 1B 24 42 24 22 1B 28 42 62 26 23 33 35 38 35 3B")]
		[TestCase("iso-2022-kr", "a가b", "61 1B 24 29 43 0E 30 21 0F 62")]
		[TestCase("hz-gb-2312", "a中~b", "61 7E 7B 56 50 7E 7D 7E 7E 62")]
		public void ShiftingCharacterSetsWriteTheirEscapes(string webName, string text, string hex)
		{
			Assert.AreEqual(hex, BitConverter.ToString(Write(new HtmlEntityEncoding(webName), text)).Replace('-', ' '));
		}

		[Test]
		public void ShiftJisReadsBackThroughItsDecoder()
		{
			byte[] bytes = Encoding.GetEncoding(932).GetBytes("Aあｱ漢");
			Assert.AreEqual("Aあｱ漢", new CodePageEncoding("shift_jis").GetString(bytes));
		}

		[Test]
		public void MimeMessageHoldsItsPartsBetweenBoundariesWithTheirEncodings()
		{
			byte[] image = Enumerable.Range(0, 200).Select(i => (byte)i).ToArray();
			MimeMessage message = new MimeMessage("Report");
			message.Parts.Add(new MimePart("image/png", "base64", "img1", image));
			message.Parts.Insert(0, new MimePart("text/html", "quoted-printable", "page1", Encoding.ASCII.GetBytes("<p class=\"a\">x</p>")));
			MemoryStream stream = new MemoryStream();
			message.WriteTo(stream);
			string text = Encoding.ASCII.GetString(stream.ToArray());

			string boundary = Regex.Match(text, "Content-Type: multipart/related;\r\n\tboundary=\"([^\"]+)\"").Groups[1].Value;
			StringAssert.EndsWith("\r\n--" + boundary + "--\r\n", text);
			string[] parts = text.Split(new[] { "--" + boundary + "\r\n" }, StringSplitOptions.None);
			Assert.AreEqual(3, parts.Length, text);
			StringAssert.StartsWith("Content-Type: text/html\r\nContent-Transfer-Encoding: quoted-printable\r\nContent-ID: page1\r\n\r\n<p class=3D\"a\">x</p>", parts[1]);
			StringAssert.StartsWith("Content-Type: image/png\r\nContent-Transfer-Encoding: base64\r\nContent-ID: img1\r\n\r\n", parts[2]);
			string[] lines = parts[2].Substring(parts[2].IndexOf("\r\n\r\n") + 4).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			lines = lines.Take(lines.Length - 1).ToArray();
			Assert.AreEqual(76, lines[0].Length);
			Assert.AreEqual(image, Convert.FromBase64String(string.Concat(lines)));
		}

		// Soft breaks keep lines under 76 characters; '=', controls and a space before a line
		// break are escaped.
		[TestCase("a=b\tc", "a=3Db\tc")]
		[TestCase("a \r\nb", "a=20\r\nb")]
		[TestCase("\u00e9", "=E9")]
		public void QuotedPrintableEscapes(string source, string expected)
		{
			Assert.AreEqual(expected, new string(QuotedPrintableEncoder.EncodeQuotedPrintable(Encoding.GetEncoding(28591).GetBytes(source))));
		}

		[Test]
		public void QuotedPrintableBreaksLongLines()
		{
			string encoded = new string(QuotedPrintableEncoder.EncodeQuotedPrintable(Encoding.ASCII.GetBytes(new string('x', 80))));
			Assert.AreEqual(new string('x', 75) + "=\r\n" + new string('x', 5), encoded);
		}

		// Decides PNG (may be transparent) or JPEG for an exported image.
		[TestCase(PixelFormat.Format32bppArgb, "Png", true)]
		[TestCase(PixelFormat.Format24bppRgb, "Png", false)]
		[TestCase(PixelFormat.Format32bppArgb, "Jpeg", false)]
		public void ImageInspectorFindsTransparency(PixelFormat format, string container, bool expected)
		{
			MemoryStream stream = new MemoryStream();
			using (Bitmap bitmap = new Bitmap(4, 4, format))
			{
				bitmap.Save(stream, (ImageFormat)typeof(ImageFormat).GetProperty(container).GetValue(null));
			}
			using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
			{
				Assert.AreEqual(expected, Imaging.ImageInspector.HasTransparency(image));
			}
		}

		// Page numbers are 1-based; a reversed range counts up, numbers past the end are dropped,
		// and a range that does not parse selects every page.
		[TestCase("3,1-2", new[] { 2, 0, 1 })]
		[TestCase("3-2", new[] { 1, 2 })]
		[TestCase("2,9", new[] { 1 })]
		[TestCase("1;2", new[] { 0, 1, 2 })]
		[TestCase(null, new[] { 0, 1, 2 })]
		public void PageRangeSelectsThosePages(string range, int[] expected)
		{
			Document document = new Document("pages");
			for (int i = 0; i < 3; i++)
				document.Pages.Add(new Page());
			System.Collections.Hashtable map = new System.Collections.Hashtable();
			Page[] pages = PageRangeParser.GetPagesMapped(range, document, map);
			Assert.AreEqual(expected, pages.Select(p => document.Pages.IndexOf(p)).ToArray());
			Assert.AreEqual(expected.Length, map.Count);
		}

		// A line crossing the clip keeps the part inside, whether both ends or one end lie outside.
		[TestCase(0f, 0f, 4f, 4f, 1f, 1f, 3f, 3f)]
		[TestCase(2f, 2f, 4f, 4f, 2f, 2f, 3f, 3f)]
		public void ClippedLineEndsOnTheClipBorder(float x1, float y1, float x2, float y2, float cx1, float cy1, float cx2, float cy2)
		{
			LineItem clipped;
			Assert.IsFalse(ClipGeometry.ClipLineItem(new RectangleF(1, 1, 2, 2), out clipped, new LineItem(x1, y1, x2, y2)));
			float[] ends = { clipped.X1, clipped.Y1, clipped.X2, clipped.Y2 };
			float[] expected = { cx1, cy1, cx2, cy2 };
			if (ends[0] > ends[2])
				ends = new[] { ends[2], ends[3], ends[0], ends[1] };
			Assert.AreEqual(expected, ends.Select(v => (float)Math.Round(v, 3)).ToArray());
		}

		// Text is measured in inches, without a display too: the lines that fit the box are kept.
		[Test]
		public void TextLinesThatFitTheBoxAreKept()
		{
			Page page = new Page();
			page.Font = new Font("Arial", 12);
			page.DrawText("x", 0, 0, 1, 1);
			DrawState state = new DrawState(page);
			state.SetFont(0);
			RectangleF box = new RectangleF(1, 1, 3, 0.25f);
			float lineHeight;
			using (Graphics g = ClipGeometry.CreateMeasureGraphics())
			{
				string[] lines = ClipGeometry.SplitTextIntoLines("Hello\nWorld", g, ClipGeometry.CreateGenericStringFormat(), ref box, state, out lineHeight);
				Assert.AreEqual(new[] { "Hello" }, lines);
			}
		}

		// As the export writes: through a StreamWriter.
		static byte[] Write(Encoding encoding, string text)
		{
			MemoryStream stream = new MemoryStream();
			using (StreamWriter writer = new StreamWriter(stream, encoding))
			{
				writer.Write(text);
			}
			return stream.ToArray();
		}

		static byte[] Concat(byte[] a, byte[] b)
		{
			byte[] r = new byte[a.Length + b.Length];
			a.CopyTo(r, 0);
			b.CopyTo(r, a.Length);
			return r;
		}
	}
}

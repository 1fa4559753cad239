using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text.RegularExpressions;
using App.Text;
using App.Drawing;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Html;
using MimeMessages;
using PageRanges;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class HtmlExportTests
	{
		/// <summary>
		/// One page per row of N = 1..rows: the number in a text box, a half transparent picture,
		/// a checked check box, and a bookmark for the row.
		/// </summary>
		internal static Document Rows(int rows)
		{
			ActiveReport report = new ActiveReport();
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			detail.Height = 1f;
			((Detail)detail).NewPage = NewPage.After;
			TextBox box = new TextBox();
			box.Name = "N";
			box.DataField = "N";
			box.Location = new PointF(0.5f, 0.25f);
			box.Size = new SizeF(1.5f, 0.25f);
			detail.Controls.Add(box);
			Bitmap image = new Bitmap(8, 8, PixelFormat.Format32bppArgb);
			image.SetPixel(1, 1, Color.Blue);
			Picture picture = new Picture();
			picture.Name = "Logo";
			picture.Image = image;
			picture.SizeMode = SizeModes.Stretch;
			picture.Location = new PointF(2.5f, 0.25f);
			picture.Size = new SizeF(0.5f, 0.5f);
			detail.Controls.Add(picture);
			DataDynamics.ActiveReports.CheckBox check = new DataDynamics.ActiveReports.CheckBox();
			check.Name = "Paid";
			check.Checked = true;
			check.Text = "Paid";
			check.Location = new PointF(3.5f, 0.25f);
			check.Size = new SizeF(1f, 0.25f);
			detail.Controls.Add(check);
			System.Data.DataTable table = new System.Data.DataTable();
			table.Columns.Add("N", typeof(int));
			for (int i = 1; i <= rows; i++)
				table.Rows.Add(i);
			report.DataSource = table;
			detail.Format += delegate { detail.AddBookmark("Row " + report.Fields["N"].Value); };
			report.Run();
			return report.Document;
		}

		/// <summary>A page of texts drawn side by side, 2 inches apart from (1.5, 1.5).</summary>
		internal static Document Drawn(params string[] texts)
		{
			Document document = new Document("doc");
			Page page = new Page();
			page.Font = new Font("Arial", 12);
			for (int i = 0; i < texts.Length; i++)
				page.DrawText(texts[i], 1.5f + 2 * i, 1.5f, 1.5f, 0.3f);
			document.Pages.Add(page);
			return document;
		}

		static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "html-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		const string Evaluation = "ActiveReports&nbsp;Evaluation.";

		/// <summary>The page's spans of text: text, top and left in inches.</summary>
		static Tuple<string, float, float>[] Spans(string html)
		{
			return Regex.Matches(html, @"<span style=""position:absolute;top:([-\d.]+)in;left:([-\d.]+)in;[^""]*"">(?:<a name=""\w+""></a>)?<nobr>([^<]*)</nobr>")
				.Cast<Match>().Select(m => Tuple.Create(m.Groups[3].Value, float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value))).ToArray();
		}

		static bool IsPng(byte[] bytes)
		{
			return bytes.Length > 8 && bytes[0] == 0x89 && bytes[1] == (byte)'P' && bytes[2] == (byte)'N' && bytes[3] == (byte)'G';
		}

		// The texts stand where the report put them (inside the margins), each picture and check
		// box links a PNG beside the page, and the frameset shows the bookmarks' TOC beside the page.
		[Test]
		public void FileExportWritesTextsInPlaceWithTheirImagesTocAndFrameset()
		{
			string dir = TempDir();
			HtmlExport export = new HtmlExport();
			export.CreateFramesetPage = true;
			export.Export(Rows(2), Path.Combine(dir, "r.html"));

			string html = File.ReadAllText(Path.Combine(dir, "r.html"));
			Tuple<string, float, float>[] spans = Spans(html);
			Assert.AreEqual(new[] { "1", "Paid", Evaluation, "2", "Paid", Evaluation }, spans.Select(t => t.Item1.Substring(0, Math.Min(t.Item1.Length, Evaluation.Length))).ToArray(), html);
			Assert.AreEqual(0.25f, spans[0].Item2, 0.03f);
			Assert.AreEqual(0.5f, spans[0].Item3, 0.03f);
			Assert.AreEqual(3.5f, spans[1].Item3, 0.2f);
			string[] images = Regex.Matches(html, "<img src=\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
			Assert.AreEqual(4, images.Distinct().Count());
			foreach (string image in images)
				Assert.IsTrue(IsPng(File.ReadAllBytes(Path.Combine(dir, image))), image);

			string toc = File.ReadAllText(Path.Combine(dir, "r.toc.html"));
			MatchCollection links = Regex.Matches(toc, "<a href=\"r.html#(\\w+)\" target=\"page\">(Row \\d)</a>");
			Assert.AreEqual(new[] { "Row 1", "Row 2" }, links.Cast<Match>().Select(m => m.Groups[2].Value).ToArray(), toc);
			foreach (Match link in links)
				StringAssert.Contains("<a name=\"" + link.Groups[1].Value + "\">", html);
			string frame = File.ReadAllText(Path.Combine(dir, "r.frame.html"));
			StringAssert.Contains("<frame src=\"r.toc.html\" name=\"toc\" /><frame src=\"r.html\" name=\"page\" />", frame);
		}

		// Each page of the range gets its own file, the first under the given name, and each
		// bookmark links the file of its page.
		[Test]
		public void MultiPageWritesEachPageOfTheRangeToItsOwnFile()
		{
			string dir = TempDir();
			HtmlExport export = new HtmlExport();
			export.MultiPage = true;
			export.Export(Rows(3), Path.Combine(dir, "r.htm"), "2-3");

			Assert.AreEqual(new[] { "r.htm", "r.toc.html", "r1.html", "r1.png", "r2.png", "r3.png", "r4.png" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToArray());
			Assert.AreEqual("2", Spans(File.ReadAllText(Path.Combine(dir, "r.htm")))[0].Item1);
			Assert.AreEqual("3", Spans(File.ReadAllText(Path.Combine(dir, "r1.html")))[0].Item1);
			string toc = File.ReadAllText(Path.Combine(dir, "r.toc.html"));
			StringAssert.IsMatch("href=\"r.htm#\\w+\"[^>]*>Row 2<.*href=\"r1.html#\\w+\"[^>]*>Row 3<", toc.Replace("\n", " "));
		}

		static string DecodeQuotedPrintable(string text, Encoding encoding)
		{
			text = text.Replace("=\r\n", "");
			MemoryStream bytes = new MemoryStream();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '=')
				{
					bytes.WriteByte(Convert.ToByte(text.Substring(i + 1, 2), 16));
					i += 2;
				}
				else
					bytes.WriteByte((byte)text[i]);
			}
			return encoding.GetString(bytes.ToArray());
		}

		// One multipart/related message: the pages first, in their order, as quoted-printable
		// HTML, their images as base64 parts that their cid: links name.
		[Test]
		public void StreamExportIsOneMultipartRelatedMessage()
		{
			HtmlExport export = new HtmlExport();
			export.MultiPage = true;
			MemoryStream stream = new MemoryStream();
			export.Export(Rows(3), stream);

			string mht = Encoding.ASCII.GetString(stream.ToArray());
			string boundary = Regex.Match(mht, "^Content-Type: multipart/related;\r\n\tboundary=\"([^\"]+)\"", RegexOptions.Multiline).Groups[1].Value;
			Assert.IsNotEmpty(boundary, mht.Substring(0, 300));
			string[] parts = mht.Split(new[] { "\r\n--" + boundary }, StringSplitOptions.None);
			Assert.AreEqual("--\r\n", parts[parts.Length - 1]);
			var bodies = parts.Skip(1).Take(parts.Length - 2).Select(p => new
			{
				Type = Regex.Match(p, "Content-Type: (.*)\r\n").Groups[1].Value,
				Encoding = Regex.Match(p, "Content-Transfer-Encoding: (.*)\r\n").Groups[1].Value,
				Id = Regex.Match(p, "Content-ID: (.*)\r\n").Groups[1].Value,
				Body = p.Substring(p.IndexOf("\r\n\r\n") + 4),
			}).ToArray();
			Assert.AreEqual(new[] { "text/html", "text/html", "text/html" }, bodies.Take(3).Select(b => b.Type).ToArray());
			string[] pages = bodies.Take(3).Select(b => DecodeQuotedPrintable(b.Body, Encoding.UTF8)).ToArray();
			Assert.AreEqual(new[] { "1", "2", "3" }, pages.Select(p => Spans(p)[0].Item1).ToArray());
			foreach (string page in pages)
				foreach (Match cid in Regex.Matches(page, "<img src=\"cid:([^\"]+)\""))
				{
					var image = bodies.Single(b => b.Id == cid.Groups[1].Value);
					Assert.AreEqual("image/png base64", image.Type + " " + image.Encoding);
					Assert.IsTrue(IsPng(Convert.FromBase64String(image.Body)));
				}
			Assert.AreEqual(1, bodies.Count(b => b.Type == "text/html" && DecodeQuotedPrintable(b.Body, Encoding.UTF8).Contains(">Row 3</a>")));
		}

		class Sink : IOutputHtml
		{
			public readonly System.Collections.Generic.List<string> Parts = new System.Collections.Generic.List<string>();
			public string Page;
			public int Finished;

			public string OutputHtmlData(HtmlOutputInfoArgs info)
			{
				if (info.OutputKind == HtmlOutputKind.HtmlPage)
					Page = Encoding.UTF8.GetString(((MemoryStream)info.OutputStream).ToArray());
				Parts.Add(info.OutputKind + " " + Parts.Count);
				return "part" + (Parts.Count - 1);
			}

			public void Finish()
			{
				Finished++;
			}
		}

		// A caller's sink gets every part, names them, and hears once that the export is done.
		[Test]
		public void CallersOwnSinkNamesEveryPart()
		{
			Sink sink = new Sink();
			HtmlExport export = new HtmlExport();
			export.CreateFramesetPage = true;
			export.Export(Rows(2), sink, "2");

			Assert.AreEqual(new[] { "ImagePng 0", "ImagePng 1", "HtmlPage 2", "Bookmarks 3", "Frameset 4" }, sink.Parts.ToArray());
			StringAssert.Contains("<img src=\"part0\"", sink.Page);
			StringAssert.Contains("<img src=\"part1\"", sink.Page);
			Assert.AreEqual(1, sink.Finished);
		}

		// Legacy HTML lays the items out in a grid of table columns after a space that both start at
		// the top left corner of what is written: the content area, or the paper with its margins.
		[TestCase(false, 49, 25)]
		[TestCase(true, 145, 121)]
		public void LegacyHtmlGridStartsAtTheTopLeftCorner(bool margins, int firstColumn, int firstSpace)
		{
			Sink sink = new Sink();
			HtmlExport export = new HtmlExport();
			export.OutputType = HtmlOutputType.LegacyHtml;
			export.IncludePageMargins = margins;
			export.Export(Rows(1), sink, null);

			// The header row of the first table with content fixes the column widths.
			string grid = Regex.Match(sink.Page, "(<td height=\"0\" width=\"-?\\d+\"></td>)+").Value;
			int[] widths = Regex.Matches(grid, "<td height=\"0\" width=\"(-?\\d+)\">").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
			Assert.AreEqual(firstColumn, widths[0], sink.Page);
			Assert.IsTrue(widths.All(w => w >= 0), grid);
			Match space = Regex.Match(sink.Page, "<table [^>]*>\\s*<tr>\\s*<td height=\"(\\d+)\"></td>\\s*</tr>\\s*</table>");
			Assert.Less(space.Index, sink.Page.IndexOf(grid), sink.Page);
			Assert.AreEqual(firstSpace, int.Parse(space.Groups[1].Value));
			StringAssert.IsMatch("<td rowspan=\"\\d\" valign=\"top\" style=\"[^\"]*\">1\\s*</td>", sink.Page);
		}

		// A page table stands at its place as an HTML table, its cells' texts row by row.
		[Test]
		public void PageTableIsWrittenAsATableOfItsCells()
		{
			Sink sink = new Sink();
			new HtmlExport().Export(TextExportTests.TablePage(), sink, null);
			Match table = Regex.Match(sink.Page, "<table style=\"position:absolute;top:([\\d.]+)in;left:([\\d.]+)in;[^\"]*\">(.*?)</table>", RegexOptions.Singleline);
			Assert.AreEqual(0.5f, float.Parse(table.Groups[2].Value), 0.03f, sink.Page);
			string rows = Regex.Replace(Regex.Replace(table.Groups[3].Value, "<nobr>(\\w+)</br></nobr>", "[$1]"), "<[^>]*>|\\s", "");
			Assert.AreEqual("[Alpha][Beta][Gamma][Delta]", rows);
			Assert.AreEqual(2, Regex.Matches(table.Groups[3].Value, "<tr>").Count);
		}

		// In legacy HTML a page table's cell carries its own alignment: a centred cell is a centred td.
		[Test]
		public void LegacyHtmlTableCellCarriesItsAlignment()
		{
			ActiveReport report = new ActiveReport();
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			detail.Controls.Add(new RichTextBox { Name = "Text", Size = new SizeF(4f, 1f), RTF =
				@"{\rtf1\ansi\trowd\cellx1440\cellx2880\intbl Alpha\cell\qc Beta\cell\row\pard After\par}" });
			report.Run();
			Sink sink = new Sink();
			HtmlExport export = new HtmlExport();
			export.OutputType = HtmlOutputType.LegacyHtml;
			export.Export(report.Document, sink, null);
			StringAssert.IsMatch("(?s)<td [^>]*align=\"center\"[^>]*><table((?!</table>).)*>Beta", sink.Page, sink.Page);
		}

		// A linked text that holds two bookmarks closes each of its anchors before its span ends.
		[Test]
		public void LinkedTextWithTwoBookmarksClosesItsAnchors()
		{
			Document document = new Document("doc");
			Page page = new Page();
			document.Pages.Add(page);
			page.Font = new Font("Arial", 12);
			page.DrawText(new[] { "x" }, 1.5f, 1.5f, 1.5f, 0.3f, "http://a/");
			page.AddBookmark("One", 1.5f);
			page.AddBookmark("Two", 1.5f);
			Sink sink = new Sink();
			new HtmlExport().Export(document, sink, null);
			StringAssert.IsMatch("<span [^>]*><a [^>]*name=\"\\w+\"[^>]*></a><a [^>]*><nobr>x</nobr></a></span>", sink.Page);
		}

		// A picture cut by the clip keeps its scale: what is left shows the picture stretched to
		// its bounds.
		[Test]
		public void ClippedPictureIsStretchedToItsBounds()
		{
			Document document = new Document("doc");
			Page page = new Page();
			document.Pages.Add(page);
			Bitmap image = new Bitmap(8, 8, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(image))
				g.Clear(Color.Blue);
			page.IntersectClip(0, 0, 1.25f, 5);
			page.DrawImage(image, 1, 1, 0.5f, 0.5f);
			string dir = TempDir();
			new HtmlExport().Export(document, Path.Combine(dir, "r.html"));

			string png = Regex.Match(File.ReadAllText(Path.Combine(dir, "r.html")), "<img src=\"([^\"]+)\"").Groups[1].Value;
			using (Bitmap clipped = new Bitmap(Path.Combine(dir, png)))
				Assert.AreEqual(Color.Blue.ToArgb(), clipped.GetPixel(clipped.Width / 2, clipped.Height / 2).ToArgb());
		}

		// Text the character set holds is written in its code page, and the header names it; the
		// title and the margins of the page are taken from the options.
		[Test]
		public void OptionsNameTheCharacterSetAndTitle()
		{
			Document document = Drawn("日本");
			Sink sink = new Sink();
			HtmlExport export = new HtmlExport();
			export.CharacterSet = HtmlCharacterSet.ShiftJis;
			export.Title = "Sales";
			export.IncludePageMargins = true;
			MemoryStream stream = new MemoryStream();
			export.Export(document, stream, null);

			string mht = Encoding.ASCII.GetString(stream.ToArray());
			string body = mht.Substring(mht.IndexOf("quoted-printable"));
			body = body.Substring(body.IndexOf("\r\n\r\n") + 4);
			string html = DecodeQuotedPrintable(body.Substring(0, body.IndexOf("\r\n--")), Encoding.GetEncoding(932));
			StringAssert.Contains("<title>\n\t\t\tSales\n\t\t</title><meta HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=shift_jis\" />", html.Replace("\r", ""));
			Tuple<string, float, float> text = Spans(html)[0];
			Assert.AreEqual("日本", text.Item1);
			Assert.AreEqual(1.5f, text.Item3, 0.03f);
		}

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
		[TestCase("iso-2022-jp", "a中", "61 1B 24 42 43 66 1B 28 42")]
		[TestCase("iso-2022-kr", "a가", "61 1B 24 29 43 0E 30 21 0F")]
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

		[Test]
		public void MimeMessageHeadersHoldNoEmptyTransferEncoding()
		{
			MemoryStream stream = new MemoryStream();
			new MimeMessage("Report").WriteTo(stream);
			string text = Encoding.ASCII.GetString(stream.ToArray());
			StringAssert.DoesNotContain("Content-Transfer-Encoding", text.Substring(0, text.IndexOf("\r\n\r\n")));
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

		// Page numbers are 1-based; a reversed range counts up, numbers past the end are dropped
		// (a range up to the largest number too, at once), and a range that does not parse selects
		// every page.
		[TestCase("3,1-2", new[] { 2, 0, 1 })]
		[TestCase("3-2", new[] { 1, 2 })]
		[TestCase("2,9", new[] { 1 })]
		[TestCase("1;2", new[] { 0, 1, 2 })]
		[TestCase(null, new[] { 0, 1, 2 })]
		[TestCase("99999999999", new[] { 0, 1, 2 })]
		[TestCase("1-99999999999", new[] { 0, 1, 2 })]
		[TestCase("2-2147483647", new[] { 1, 2 })]
		[Timeout(10000)]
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

		// A line touching the clip only at a corner is clipped without spinning forever.
		[Timeout(10000)]
		[TestCase(0f, 2f, 2f, 0f)]
		[TestCase(1f, 1f, 0f, 2f)]
		public void LineThroughAClipCornerIsClipped(float x1, float y1, float x2, float y2)
		{
			LineItem clipped;
			ClipGeometry.ClipLineItem(new RectangleF(1, 1, 2, 2), out clipped, new LineItem(x1, y1, x2, y2));
			Assert.AreEqual(new PointF(1, 1), new PointF(clipped.X1, clipped.Y1));
		}

		// Text drawn after the drawing state is reset is not clipped by the clip set before it.
		[Test]
		public void TextDrawnAfterAStateResetIsNotClipped()
		{
			Document document = Drawn();
			Page page = document.Pages[0];
			page.IntersectClip(0, 0, 1, 1);
			page.ResetState();
			page.Font = new Font("Arial", 12);
			page.DrawText("x", 1.5f, 1.5f, 1.5f, 0.3f);
			Sink sink = new Sink();
			new HtmlExport().Export(document, sink, null);
			Assert.AreEqual("x", Spans(sink.Page)[0].Item1);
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

		internal static byte[] Concat(byte[] a, byte[] b)
		{
			byte[] r = new byte[a.Length + b.Length];
			a.CopyTo(r, 0);
			b.CopyTo(r, a.Length);
			return r;
		}
	}
}

/*
 * Checks the RTF export by building small documents in memory, exporting them to a stream or a
 * temporary file, and searching the resulting RTF text for the control words each feature should
 * produce. The features checked are shapes, hyperlinks, escaped braces, colour tables, tab stops,
 * picture scaling, merged table cells and the evaluation notice. Three tests drive RtfHelper
 * directly, and one of them reaches the private page writer through reflection. One test passes an
 * exported file to XlsTests.ConvertWithLibreOffice and checks the table rows in the HTML it
 * returns.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Rtf;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class RtfExportTests
	{
		[Test]
		public void EnableShapesWritesLinesAndRectanglesAsShapes()
		{
			Document document = new Document();
			Page page = new Page();
			page.Font = new Font("Arial", 10);
			page.DrawText("Boxed", 1.1f, 1.1f, 1, 0.3f);
			// Drawing with a pen width of 2 makes the rectangle and line below visible as shapes
			// rather than text.
			page.PenWidth = 2;
			page.DrawRect(1, 1, 2, 1);
			page.DrawLine(1, 2.5f, 4, 2.5f);
			document.Pages.Add(page);
			RtfExport export = new RtfExport();
			// Without EnableShapes the rectangle and line would not be written as shape groups, so
			// the two shapeType checks would fail.
			export.EnableShapes = true;
			MemoryStream ms = new MemoryStream();
			export.Export(document, ms);
			string rtf = Encoding.ASCII.GetString(ms.ToArray());
			// In RTF shape properties, shapeType 1 is a rectangle and 20 is a straight line.
			StringAssert.Contains("{\\sn shapeType}{\\sv 1}", rtf);
			StringAssert.Contains("{\\sn shapeType}{\\sv 20}", rtf);
			StringAssert.Contains("Boxed", rtf);
		}

		[Test]
		public void ExportWritesTheTextLinksPicturesAndPageBreaks()
		{
			Document document = new Document();
			for (int i = 0; i < 2; i++)
			{
				Page page = new Page();
				page.Font = new Font("Arial", 12, FontStyle.Bold);
				page.ForeColor = Color.Blue;
				page.DrawText("Hello page " + (i + 1), 1, 1, 3, 0.5f);
				// The braces in this text must come out escaped, and the link must become a
				// HYPERLINK field.
				page.DrawText(new string[] { "See {this}" }, 1, 2, 3, 0.5f, "http://example.org/a");
				Bitmap bmp = new Bitmap(40, 20); using (Graphics bg = Graphics.FromImage(bmp)) bg.Clear(Color.Green);
				page.DrawImage(bmp, 2, 3, 1, 0.5f);
				page.DrawText("Right", 5, 3, 1, 0.3f);
				document.Pages.Add(page);
			}
			MemoryStream ms = new MemoryStream();
			new RtfExport().Export(document, ms);
			string rtf = Encoding.ASCII.GetString(ms.ToArray());
			// The whole output must be a single RTF group, opening with the rtf1 header and
			// closing with its brace.
			StringAssert.StartsWith("{\\rtf1", rtf);
			StringAssert.EndsWith("}", rtf);
			StringAssert.Contains("Hello page 1", rtf);
			StringAssert.Contains("Hello page 2", rtf);
			StringAssert.Contains("\\page", rtf);
			StringAssert.Contains("HYPERLINK \"http://example.org/a\"", rtf);
			StringAssert.Contains("See \\{this\\}", rtf);
			// Color.Blue from the page's ForeColor must appear as an entry in the colour table.
			StringAssert.Contains("\\red0\\green0\\blue255;", rtf);
			// "Right" stands 4 inches past the left margin: a tab stop at 5760 twips.
			StringAssert.Contains("\\tx5760", rtf);
			// The picture is placed one inch wide: its goal width scaled by picscalex.
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(rtf, @"\\picwgoal(\d+)\\pichgoal\d+\\picscalex(\d+)");
			Assert.IsTrue(m.Success);
			// One inch is 1440 twips, so goal width times percent scale over 100 must land within
			// 20 twips of it. For example, a goal of 600 at scale 240 gives 600 * 240 / 100 =
			// 1440.
			Assert.AreEqual(1440, int.Parse(m.Groups[1].Value) * int.Parse(m.Groups[2].Value) / 100, 20);
		}

		[Test]
		public void TableIsWrittenAsRowsOfCellsThatAWordProcessorReads()
		{
			// A GUID in the file name keeps runs from overwriting one another's temp files.
			string path = Path.Combine(Path.GetTempPath(), "rtftable-" + System.Guid.NewGuid().ToString("N") + ".rtf");
			// The exported file comes from the table document that the PDF tests also build.
			new RtfExport().Export(PdfTests.TableDocument(), path);
			// one page: no page break, none inside the cells either
			StringAssert.DoesNotContain("\\page", File.ReadAllText(path));
			string html = XlsTests.ConvertWithLibreOffice(path, "html");
			File.Delete(path);
			System.Text.RegularExpressions.MatchCollection rows = System.Text.RegularExpressions.Regex.Matches(html, "<tr[^>]*>(.*?)</tr>", System.Text.RegularExpressions.RegexOptions.Singleline);
			// The HTML is passed as the failure message, so a wrong row count shows what the
			// converter produced.
			Assert.AreEqual(2, rows.Count, html);
			// Each row must hold two separate cells in order, which shows the RTF cells were read
			// as a real table row.
			StringAssert.IsMatch("(?s)<td[^>]*>.*Alpha.*</td>\\s*<td[^>]*>.*Beta.*</td>", rows[0].Groups[1].Value);
			StringAssert.IsMatch("(?s)<td[^>]*>.*Gamma.*</td>\\s*<td[^>]*>.*Delta.*</td>", rows[1].Groups[1].Value);
		}

		[Test]
		public void TableCellSpanningPastTheLastRowIsExported()
		{
			Page page = new Page();
			PageTable table = page.DrawTable(new RectangleF(1f, 1f, 2f, 1f));
			// Layout is suspended while rows, cells and columns are added, and resumed only once
			// all of them exist.
			table.SuspendLayout();
			for (int r = 0; r < 2; r++)
			{
				Row row = new Row();
				row.Height = 0.5f;
				table.Rows.Add(row);
				for (int c = 0; c < 2; c++)
				{
					PageCell cell = new PageCell();
					row.Cells.Add(cell);
					cell.Page.Font = new Font("Arial", 12);
					// Cell text carries its row and column digits, so Cell11 is the last row's
					// second cell.
					cell.Page.DrawText("Cell" + r + c, c + 0.1f, r * 0.5f + 0.1f, 0.8f, 0.3f);
				}
			}
			// the last row's first cell spans two rows, one past the table's end
			((PageCell)table.Rows[1].Cells[0]).RowSpan = 2;
			for (int c = 0; c < 2; c++)
			{
				DataDynamics.ActiveReports.ColumnElement column = new DataDynamics.ActiveReports.ColumnElement();
				// Two 1-inch columns fill the table's 2-inch width.
				column.Style.Width.Value = 1f;
				table.Columns.Add(column);
			}
			table.ResumeLayout();
			Document document = new Document();
			document.Pages.Add(page);
			MemoryStream ms = new MemoryStream();
			new RtfExport().Export(document, ms);
			string rtf = Encoding.ASCII.GetString(ms.ToArray());
			// \clvmgf marks the first cell of a vertical merge, so the overlong RowSpan still
			// produced a merge.
			StringAssert.Contains("\\clvmgf", rtf);
			StringAssert.Contains("Cell11", rtf);
		}

		[Test]
		public void EvaluationPagesCarryTheNoticeOnceInRed()
		{
			Document document = new Document();
			Page page = new Page();
			page.Font = new Font("Arial", 14);
			page.DrawText("Report page", 1, 1, 4, 0.4f);
			page.Copyright("Evaluation notice", 1, 10, 6, 0.3f);
			document.Pages.Add(page);
			MemoryStream ms = new MemoryStream();
			new RtfExport().Export(document, ms);
			string rtf = Encoding.ASCII.GetString(ms.ToArray());
			// RTF font sizes count half-points, so 14 pt is written as \fs28.
			StringAssert.Contains("\\fs28 Report page", rtf);
			StringAssert.Contains("\\red255\\green0\\blue0;", rtf);
			// The notice must appear only once even though it is drawn on the page.
			Assert.AreEqual(1, System.Text.RegularExpressions.Regex.Matches(rtf, "Evaluation notice").Count);
			// \cf1 picks colour 1, the red entry checked above.
			StringAssert.Contains("{\\cf1  Evaluation notice}", rtf);
		}

		[Test]
		public void HeaderSharesFontEntriesAndPutsTheColorTableBeforeTheText()
		{
			using (RtfHelper h = new RtfHelper())
			{
				// The page is 12240 by 15840 twips, that is 8.5 by 11 inches, and the final true
				// requests landscape.
				h.WriteHeader(new ArrayList { new Font("Arial", 10), new Font("Arial", 12, FontStyle.Bold), new Font("Courier New", 9) }, 12240, 15840, true);
				// Red is registered before any text, so it becomes colour 1.
				h.GetColorIndex(Color.Red);
				// Index 1 is the bold 12 pt Arial, which shares font table entry 0 and is written
				// as \fs24 for 12 pt.
				h.SetFont(1);
				h.WriteText("a{b}\\c \u00e9");
				h.FlushPendingTables();
				string rtf = h.ToString();
				StringAssert.StartsWith("{\\rtf1\\ansi", rtf);
				StringAssert.Contains("\\paperw12240\\paperh15840\\landscape", rtf);
				// Both Arial fonts share font 0; Courier New is font 1.
				StringAssert.Contains("{\\f0\\f", rtf);
				StringAssert.Contains("{\\f1\\f", rtf);
				StringAssert.DoesNotContain("{\\f2", rtf);
				// One space ends the font's control words; the text follows it.
				StringAssert.Contains("\\f0\\fs24\\b a\\{b\\}\\\\c \\uc2\\u233", rtf);
				int colors = rtf.IndexOf("{\\colortbl;\\red255\\green0\\blue0;}");
				// The colour table must sit after the font table but before the first text.
				Assert.That(colors, Is.GreaterThan(rtf.IndexOf("{\\fonttbl")).And.LessThan(rtf.IndexOf("\\f0\\fs24")));
			}
		}

		// A text object with no value, which the width measuring lets through, is written as
		// an empty run; with a link the field keeps a space to click on.
		[TestCase(false)]
		[TestCase(true)]
		public void TextObjectWithoutAValueIsWrittenEmpty(bool enableShapes)
		{
			using (RtfHelper h = new RtfHelper())
			{
				h.WriteHeader(new ArrayList { new Font("Arial", 10) }, 12240, 15840, false);
				PageObject empty = new PageObject(PageObjectKind.Text);
				empty.Font = new Font("Arial", 10);
				empty.Text = "http://example.org/a";
				LineGroup row = new LineGroup();
				row.objects.Add(empty);
				RtfExport export = new RtfExport();
				export.EnableShapes = enableShapes;
				// WritePageToRtf is private, so it is reached through reflection with the
				// header-ready helper and a single row holding the empty object.
				typeof(RtfExport).GetMethod("WritePageToRtf", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(export, new object[] { 1, true, h, new Page(), new ArrayList { row } });
				StringAssert.Contains("HYPERLINK \"http://example.org/a\"", h.ToString());
			}
		}

		[Test]
		public void InsertedLengthCountsCellFontsAndColors()
		{
			using (RtfHelper h = new RtfHelper())
			{
				h.WriteHeader(new ArrayList { new Font("Arial", 10) }, 12240, 15840, false);
				h.AddCellFont(1, new Font("Courier New", 9), true);
				h.WriteForeColor(Color.Blue);
				// The length is taken before the flush, so only what the flush inserts is
				// measured.
				int before = h.GetBuffer().Length;
				h.FlushPendingTables();
				// Image positions taken before the flush are moved by this length.
				Assert.AreEqual(h.GetBuffer().Length - before, h.insertedLength);
			}
		}
	}
}

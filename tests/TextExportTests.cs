using System.Drawing;
using System.IO;
using System.Text;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Text;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class TextExportTests
	{
		const string Evaluation = "ActiveReports Evaluation. Copyright 2002-2007 (c) Data Dynamics, Ltd. All Rights Reserved.";

		static string Export(TextExport export, Document document, string range)
		{
			MemoryStream stream = new MemoryStream();
			export.Export(document, stream, range);
			return export.Encoding.GetString(stream.ToArray());
		}

		// The pages of the range, each line's texts from left to right between delimiters, the
		// page delimiter between the pages.
		[Test]
		public void CsvExportWritesThePagesOfTheRangeLineByLine()
		{
			TextExport export = new TextExport();
			export.TextDelimiter = ";";
			export.PageDelimiter = "<page>";
			Assert.AreEqual("2;Paid\r\n" + Evaluation + "\r\n<page>3;Paid\r\n" + Evaluation + "\r\n", Export(export, HtmlExportTests.Rows(3), "2-3"));
		}

		// Unless suppressed, each full 160 twips (1/9 inch) of height between two lines stands as
		// an empty line: from the row's line (ending near 0.45in) to the evaluation line at 10.19in.
		[TestCase(true, 0, 0)]
		[TestCase(false, 86, 88)]
		public void EmptyLinesStandForTheGapsUnlessSuppressed(bool suppress, int least, int most)
		{
			TextExport export = new TextExport();
			export.SuppressEmptyLines = suppress;
			string text = Export(export, HtmlExportTests.Rows(1), null);
			string head = "1,Paid\r\n", tail = Evaluation + "\r\n";
			StringAssert.StartsWith(head, text);
			StringAssert.EndsWith(tail, text);
			string between = text.Substring(head.Length, text.Length - head.Length - tail.Length);
			Assert.AreEqual("", between.Replace("\r\n", ""));
			Assert.That(between.Length / 2, Is.InRange(least, most));
		}

		// The file holds the text in the chosen encoding, behind its preamble.
		[Test]
		public void FileExportWritesInTheChosenEncoding()
		{
			Document document = HtmlExportTests.Drawn("Grüße", "日本");
			string path = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".txt");
			TextExport export = new TextExport();
			export.Encoding = Encoding.UTF8;
			export.Export(document, path);
			Assert.AreEqual(HtmlExportTests.Concat(Encoding.UTF8.GetPreamble(), Encoding.UTF8.GetBytes("Grüße,日本\r\n")), File.ReadAllBytes(path));
			File.Delete(path);
		}

		// A copy of the drawing state reads the same indent as the state it copies.
		[Test]
		public void ClonedDrawingStateKeepsTheIndent()
		{
			App.Rendering.GraphicsState state = new App.Rendering.GraphicsState(null);
			state.Indent = 50;
			Assert.AreEqual(state.Indent, ((App.Rendering.GraphicsState)state.Clone()).Indent);
		}

		/// <summary>A report whose rich text holds a table of two rows of two cells between two paragraphs.</summary>
		internal static Document TablePage()
		{
			ActiveReport report = new ActiveReport();
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			detail.Height = 2f;
			detail.Controls.Add(new RichTextBox { Name = "Text", Location = new PointF(0.5f, 0), Size = new SizeF(4f, 2f), RTF =
				@"{\rtf1\ansi Before\par\trowd\cellx1440\cellx2880\intbl Alpha\cell Beta\cell\row\trowd\cellx1440\cellx2880\intbl Gamma\cell Delta\cell\row\pard After\par}" });
			report.Run();
			return report.Document;
		}

		// The cells of a page table are read row by row.
		[Test]
		public void TableCellsAreReadRowByRow()
		{
			Assert.AreEqual("Before\r\nAlpha,Beta\r\nGamma,Delta\r\nAfter\r\n" + Evaluation + "\r\n", Export(new TextExport(), TablePage(), null));
		}

		// Texts of one band share a line unless they overlap horizontally by more than 20 percent
		// of the wider one: the overlap, in percent, of the right one against the left one.
		[TestCase(400, 1000, 60)]
		[TestCase(1200, 1000, 0)]
		[TestCase(0, 2000, 50)]
		public void HorizontalOverlapIsAPercentOfTheWiderText(int left, int width, int expected)
		{
			PageObject leftText = new PageObject(0);
			leftText.Bounds = new Rectangle(0, 0, 1000, 200);
			PageObject rightText = new PageObject(0);
			rightText.Bounds = new Rectangle(left, 0, width, 200);
			Assert.AreEqual(expected, rightText.GetOverlapPercent(leftText));
		}
	}
}

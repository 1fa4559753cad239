/*
 * Checks the XLS export of report documents and the workbook, cell-format and compound-file code
 * beneath it. Most tests either build a three-page orders report with OrdersDocument or write a
 * workbook directly. The saved bytes are then checked in one of two ways. ExcelDataReader reads
 * back values, row heights and merges through ReadSheets and ReadBack, and RowWith finds the row
 * holding a value. ConvertWithLibreOffice turns a saved file into flat OpenDocument text, where
 * style attributes, drawings and sizes are matched as strings; it skips the test where soffice is
 * absent.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Xls;
using DataDynamics.SpreadBuilder;
using DataDynamics.SpreadBuilder.Imaging;
using DataDynamics.SpreadBuilder.Style;
using BorderLineStyle = DataDynamics.SpreadBuilder.Style.BorderLineStyle;
using ExcelDataReader;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class XlsTests
	{
		/// <summary>Reads the first sheet of a saved workbook back: its name, rows of values and merges.</summary>
		private static List<object[]> ReadBack(byte[] xls, out string name, out CellRange[] merges)
		{
			// Only the first sheet's rows are kept; name and merges were taken while the reader
			// was still on that sheet.
			List<List<object[]>> sheets = ReadSheets(xls, out name, out merges);
			return sheets[0];
		}

		/// <summary>Every sheet's rows of values; name and merges are the first sheet's.</summary>
		private static List<List<object[]>> ReadSheets(byte[] xls, out string name, out CellRange[] merges)
		{
			List<List<object[]>> sheets = new List<List<object[]>>();
			using (IExcelDataReader reader = ExcelReaderFactory.CreateBinaryReader(new MemoryStream(xls)))
			{
				// Name and merges are read before any Read call, while the reader is on the first
				// sheet, so later sheets never change them.
				name = reader.Name;
				merges = reader.MergeCells;
				// A do-while loop because the reader starts on the first sheet; NextResult moves
				// to the next one and returns false after the last.
				do
				{
					List<object[]> rows = new List<object[]>();
					while (reader.Read())
					{
						// Each row gets its own array sized by FieldCount, so the arrays are not
						// guaranteed to be the same length across rows.
						object[] row = new object[reader.FieldCount];
						for (int i = 0; i < row.Length; i++) row[i] = reader.GetValue(i);
						rows.Add(row);
					}
					sheets.Add(rows);
				} while (reader.NextResult());
			}
			return sheets;
		}

		/// <summary>
		/// Runs a report with an "Orders" title over two columns in the page header and one order a
		/// page (product and its price as 0.00 under a bottom border, a red picture and a rule).
		/// </summary>
		private static Document OrdersDocument()
		{
			ActiveReport report = new ActiveReport();
			report.Sections.Add(SectionType.PageHeader, "PageHeader");
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			report.Sections.Add(SectionType.PageFooter, "PageFooter");
			((Detail)detail).NewPage = NewPage.After;
			detail.Height = 0.5f;
			Label title = new Label();
			title.Name = "Title";
			title.Text = "Orders";
			title.Font = new Font("Arial", 12, FontStyle.Bold);
			title.Size = new SizeF(3f, 0.3f);
			report.Sections["PageHeader"].Controls.Add(title);
			TextBox product = new TextBox();
			product.Name = "Product";
			product.DataField = "Product";
			product.Size = new SizeF(1.5f, 0.25f);
			detail.Controls.Add(product);
			TextBox price = new TextBox();
			price.Name = "Price";
			price.DataField = "Price";
			price.OutputFormat = "0.00";
			price.Location = new PointF(2f, 0);
			price.Size = new SizeF(1f, 0.25f);
			price.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
			detail.Controls.Add(price);
			Picture picture = new Picture();
			Bitmap red = new Bitmap(20, 10);
			using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
			// Fixed at 96 dpi so the image's size in inches does not depend on the machine that
			// creates it.
			red.SetResolution(96, 96);
			picture.Name = "Picture";
			picture.Image = red;
			picture.Location = new PointF(3.5f, 0);
			picture.Size = new SizeF(0.5f, 0.25f);
			// Stretch makes the image fill the control's 0.5 by 0.25 inches, which the file test
			// checks on the exported frame.
			picture.SizeMode = SizeModes.Stretch;
			detail.Controls.Add(picture);
			Line line = new Line();
			line.Name = "Rule";
			// A horizontal rule 3 inches long, 0.4 inch down in the detail.
			line.X1 = 0; line.Y1 = 0.4f; line.X2 = 3f; line.Y2 = 0.4f;
			line.LineWeight = 4;	// 1/144 inch: 2 points
			detail.Controls.Add(line);
			DataTable orders = new DataTable();
			orders.Columns.Add("Product");
			orders.Columns.Add("Price", typeof(double));
			orders.Rows.Add("Apple", 1.5);
			orders.Rows.Add("Pear", 2.25);
			orders.Rows.Add("Leek", 3.0);
			report.DataSource = orders;
			report.Run();
			return report.Document;
		}

		private static byte[] Export(XlsExport export, Document document, string pageRange)
		{
			MemoryStream stream = new MemoryStream();
			// The empty string used by several tests exports every page; "2-3" exports pages 2 and
			// 3, and a range with no pages, as in "9", writes nothing.
			export.Export(document, stream, pageRange);
			return stream.ToArray();
		}

		/// <summary>The row holding a cell with this text, or null.</summary>
		private static object[] RowWith(List<object[]> rows, object value)
		{
			foreach (object[] row in rows)
				if (System.Array.IndexOf(row, value) >= 0) return row;
			return null;
		}

		[Test]
		public void ReportExportsToOneSheetWithItsTextsNumbersAndEvaluationNotice([Values(FileFormat.Xls97Plus, FileFormat.Xls95)] FileFormat format)
		{
			Document document = OrdersDocument();
			Assert.AreEqual(3, document.Pages.Count);
			XlsExport export = new XlsExport();
			export.FileFormat = format;
			string name;
			CellRange[] merges;
			List<List<object[]>> sheets = ReadSheets(Export(export, document, ""), out name, out merges);

			Assert.AreEqual(1, sheets.Count);
			List<object[]> rows = sheets[0];
			Assert.AreEqual("Orders", rows[0][0]);
			foreach (object[] order in new[] { new object[] { "Apple", 1.5 }, new object[] { "Pear", 2.25 }, new object[] { "Leek", 3.0 } })
			{
				object[] row = RowWith(rows, order[0]);
				Assert.IsNotNull(row, order[0] + " is not on the sheet");
				// The price must come back as a number, so the 0.00 output format is kept as a
				// cell format and not turned into text.
				Assert.Contains(order[1], row, "the price is a number in the product's row");
			}
			// Every page of an unlicensed run carries the evaluation notice, and so does the sheet.
			Assert.IsTrue(document.Pages[0].IsEval);
			// The notice's lines are joined with CR LF and must match one cell exactly.
			Assert.IsNotNull(RowWith(rows, string.Join("\r\n", document.Pages[0].EvaluationMessage)));
		}

		[Test]
		public void MultiSheetPutsEachPageOfTheRangeOnItsOwnSheet()
		{
			XlsExport export = new XlsExport();
			export.MultiSheet = true;
			string name;
			CellRange[] merges;
			// Pages 2 and 3 hold Pear and Leek, so each gets a sheet of its own and Apple is on
			// neither.
			List<List<object[]>> sheets = ReadSheets(Export(export, OrdersDocument(), "2-3"), out name, out merges);

			Assert.AreEqual(2, sheets.Count);
			Assert.IsNull(RowWith(sheets[0], "Apple"));
			Assert.IsNotNull(RowWith(sheets[0], "Pear"));
			Assert.IsNull(RowWith(sheets[0], "Leek"));
			Assert.IsNotNull(RowWith(sheets[1], "Leek"));
		}

		[Test]
		public void RemoveVerticalSpaceDropsTheBlankRowsBetweenTexts()
		{
			Document document = OrdersDocument();
			XlsExport export = new XlsExport();
			string name;
			CellRange[] merges;
			List<object[]> rows = ReadBack(Export(export, document, "1"), out name, out merges);
			// Without the option, the blank space between the header and the detail becomes rows,
			// so Apple sits below row 2.
			Assert.Greater(rows.IndexOf(RowWith(rows, "Apple")), 2);

			// The same export object is reused, so this setting applies to the second export.
			export.RemoveVerticalSpace = true;
			rows = ReadBack(Export(export, document, "1"), out name, out merges);
			Assert.AreEqual("Orders", rows[0][0]);
			// With empty rows dropped, Apple follows the title directly in row 1.
			Assert.AreEqual(1, rows.IndexOf(RowWith(rows, "Apple")));
		}

		[Test]
		public void UseCellMergingMergesTheTitleOverTheColumnsItSpans()
		{
			Document document = OrdersDocument();
			XlsExport export = new XlsExport();
			string name;
			CellRange[] merges;
			ReadBack(Export(export, document, "1"), out name, out merges);
			// With merging off, the reader reports no merges at all (null), not an empty array.
			Assert.IsNull(merges);

			export.UseCellMerging = true;
			List<object[]> rows = ReadBack(Export(export, document, "1"), out name, out merges);
			Assert.AreEqual("Orders", rows[0][0]);
			CellRange title = System.Array.Find(merges, m => m.FromRow == 0 && m.FromColumn == 0);
			Assert.IsNotNull(title, "the title is merged");
			// The 3-inch title overlaps the price column, which starts 2 inches in, so its merge
			// reaches past column 0.
			Assert.Greater(title.ToColumn, 0);
		}

		// An empty stretch of the page is cut into rows of Excel's standard height, 12.75 points
		// (255 twentieths of a point).
		[Test]
		public void EmptySpaceIsFilledWithRowsOfTheStandardHeight()
		{
			ActiveReport report = new ActiveReport();
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			detail.Controls.Add(new TextBox { Name = "Text", Text = "Text", Size = new SizeF(1f, 0.25f) });
			report.Run();
			List<double> heights = new List<double>();
			using (IExcelDataReader reader = ExcelReaderFactory.CreateBinaryReader(new MemoryStream(Export(new XlsExport(), report.Document, ""))))
				while (reader.Read())
					heights.Add(reader.RowHeight);
			// Row 0 holds the text box, so index 1 is the first row of the empty space after it.
			Assert.AreEqual(12.75, heights[1]);
		}

		[Test]
		public void PageTableCellsLandInTheirOwnRowsAndColumns()
		{
			ActiveReport report = new ActiveReport();
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			RichTextBox box = new RichTextBox();
			box.Name = "Rich";
			box.Size = new SizeF(5f, 2f);
			detail.Controls.Add(box);
			// In RTF, \cellx gives a cell's right edge in twips (1440 and 2880, that is 1 and 2
			// inches), \trowd starts a table row, \intbl marks table text, \cell ends a cell and
			// \row ends the row.
			string cells = @"\cellx1440\cellx2880\intbl ";
			box.RTF = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 Before\par\trowd" + cells + @"Alpha\cell Beta\cell\row\trowd"
				+ cells + @"Gamma\cell Delta\cell\row\pard After\par}";
			report.Run();
			string name;
			CellRange[] merges;
			List<object[]> rows = ReadBack(Export(new XlsExport(), report.Document, ""), out name, out merges);

			int first = rows.IndexOf(RowWith(rows, "Alpha"));
			Assert.Greater(first, rows.IndexOf(RowWith(rows, "Before")));
			// Gamma's row must follow Alpha's directly, with no blank row between them.
			Assert.AreEqual(first + 1, rows.IndexOf(RowWith(rows, "Gamma")));
			Assert.AreEqual(System.Array.IndexOf(rows[first], "Alpha"), System.Array.IndexOf(rows[first + 1], "Gamma"));
			int beta = System.Array.IndexOf(rows[first], "Beta");
			Assert.Greater(beta, System.Array.IndexOf(rows[first], "Alpha"));
			// Columns line up across the table rows: Delta sits under Beta, to the right of Alpha
			// and Gamma.
			Assert.AreEqual("Delta", rows[first + 1][beta]);
		}

		[Test]
		public void ExportedFileKeepsFontBorderPictureLineAndColumnWidth()
		{
			string path = Path.Combine(Path.GetTempPath(), "orders-export.xls");
			// Deletes an earlier run's file first, so a failed export cannot pass on a stale file.
			File.Delete(path);
			new XlsExport().Export(OrdersDocument(), path, "1");

			string flat = ConvertWithLibreOffice(path, "fods");
			StringAssert.Contains("fo:font-weight=\"bold\"", flat);
			StringAssert.Contains("fo:border-bottom=\"0.74pt solid #000000\"", flat);
			StringAssert.Contains("<draw:image", flat);
			// The stretched picture keeps the control's 0.5 x 0.25 inches.
			Match frame = Regex.Match(flat, "<draw:frame [^>]*svg:width=\"([0-9.]+)in\" svg:height=\"([0-9.]+)in\"");
			Assert.AreEqual(0.5, double.Parse(frame.Groups[1].Value, CultureInfo.InvariantCulture), 0.05);
			Assert.AreEqual(0.25, double.Parse(frame.Groups[2].Value, CultureInfo.InvariantCulture), 0.05);
			AssertLineRunsAsDrawn(flat);
			StringAssert.Contains("svg:stroke-width=\"0.028in\"", flat);	// 2 points
			// The product column is 1.5 inches wide in the report, and so is column A.
			Match columnA = Regex.Match(flat, "style:column-width=\"([0-9.]+)in\"");
			// The first column width in the file is taken as column A; 0.15 inch of tolerance
			// covers rounding to character widths.
			Assert.AreEqual(1.5, double.Parse(columnA.Groups[1].Value, CultureInfo.InvariantCulture), 0.15);
		}

		[Test]
		public void TwoBordersInOneCellGiveTheCellBothSidesAndLeaveTheFirstBorderAsItWas()
		{
			// A bare page gives the style context that the border elements are built with.
			CanvasIteration.StyleContext context = new CanvasIteration.StyleContext(new Page());
			RectangleF bounds = new RectangleF(1f, 1f, 2f, 0.5f);
			DataDynamics.ActiveReports.Border top = new DataDynamics.ActiveReports.Border();
			top.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
			DataDynamics.ActiveReports.Border left = new DataDynamics.ActiveReports.Border();
			left.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
			Layout.CellRenderer cell = new Layout.CellRenderer();
			// Both elements cover the same bounds, so they fall into one cell, and RenderCell has
			// to combine their sides.
			cell.Renderers.AddItem(new Layout.BorderElement(bounds, context, bounds, top));
			cell.Renderers.AddItem(new Layout.BorderElement(bounds, context, bounds, left));
			cell.RenderCell(new Workbook().Sheets.AddNew(), 0, 0, false);

			Assert.AreEqual(DataDynamics.ActiveReports.BorderLineStyle.Solid, cell.OuterBorder.TopStyle);
			Assert.AreEqual(DataDynamics.ActiveReports.BorderLineStyle.Solid, cell.OuterBorder.LeftStyle);
			// The first Border object must stay as it was created, with only a top side.
			Assert.AreEqual(DataDynamics.ActiveReports.BorderLineStyle.None, top.LeftStyle, "the second border was merged into the first one's own object");
		}

		[Test]
		public void WorkbookBuiltInCodeWithAMergeAndANumberReadsBack([Values(BiffVersion.V8, BiffVersion.V7)] BiffVersion version)
		{
			Workbook book = new Workbook();
			book.FileVersion = version;
			DDSheet sheet = book.Sheets.AddNew();
			sheet.Cell(0, 0).SetValue("Total");
			sheet.Cell(0, 1).SetValue(42.5);
			sheet.Cell(0, 1).NumberFormat = "0.00";
			sheet.Cell(2, 0).SetValue("Merged");
			// The last two arguments add rows and columns to the start cell: rows 2 to 3 and
			// columns 0 to 2, as read back below.
			sheet.MergeCells(2, 0, 1, 2);
			MemoryStream saved = new MemoryStream();
			book.Save(saved);

			string name;
			CellRange[] merges;
			List<object[]> rows = ReadBack(saved.ToArray(), out name, out merges);
			// Sheet1 is the name a sheet gets from AddNew when none is given.
			Assert.AreEqual("Sheet1", name);
			Assert.AreEqual("Total", rows[0][0]);
			Assert.AreEqual(42.5, rows[0][1]);
			Assert.AreEqual("Merged", rows[2][0]);
			Assert.AreEqual(1, merges.Length);
			Assert.AreEqual(new[] { 2, 0, 3, 2 }, new[] { merges[0].FromRow, merges[0].FromColumn, merges[0].ToRow, merges[0].ToColumn });
		}

		[Test]
		public void WorkbookBuiltInCodeKeepsTheTextsAfterAnEmptyOne()
		{
			Workbook book = new Workbook();
			DDSheet sheet = book.Sheets.AddNew();
			// An empty text comes first, so the texts after it must still come back in their own
			// rows.
			sheet.Cell(0, 0).SetValue("");
			sheet.Cell(1, 0).SetValue("After");
			sheet.Cell(2, 0).SetValue("Last");
			MemoryStream saved = new MemoryStream();
			book.Save(saved);

			string name;
			CellRange[] merges;
			List<object[]> rows = ReadBack(saved.ToArray(), out name, out merges);
			Assert.AreEqual("After", rows[1][0]);
			Assert.AreEqual("Last", rows[2][0]);
		}

		[Test]
		public void ExportOfAPageRangeWithoutPagesWritesNoFile()
		{
			string path = Path.Combine(Path.GetTempPath(), "no-pages.xls");
			// Without this deletion, a file left from an earlier run would make the existence
			// check fail.
			File.Delete(path);
			// The document has only three pages, so range 9 selects none.
			new XlsExport().Export(OrdersDocument(), path, "9");
			Assert.IsFalse(File.Exists(path));
		}

		/// <summary>
		/// Converts a file with LibreOffice (Debian's libreoffice-calc-nogui) and returns the
		/// converted file's text; the test is skipped where LibreOffice is not installed.
		/// </summary>
		internal static string ConvertWithLibreOffice(string path, string format)
		{
			// Assert.Ignore throws, so the rest of the method runs only where soffice exists at
			// this path.
			if (!File.Exists("/usr/bin/soffice"))
				Assert.Ignore("LibreOffice (soffice) is not installed");
			string outDir = Path.Combine(Path.GetTempPath(), "xlstests-" + Path.GetRandomFileName());
			ProcessStartInfo start = new ProcessStartInfo("/usr/bin/soffice",
				"-env:UserInstallation=file://" + outDir + "/profile --headless --convert-to " + format + " --outdir " + outDir + " " + path);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			using (Process soffice = Process.Start(start))
			{
				// Standard output is drained before waiting, so the converter cannot stall on a
				// full pipe; the wait is capped at 120000 ms.
				soffice.StandardOutput.ReadToEnd();
				soffice.WaitForExit(120000);
			}
			// LibreOffice names its output after the input's base name with the new extension.
			string converted = Path.Combine(outDir, Path.GetFileNameWithoutExtension(path) + "." + format);
			Assert.IsTrue(File.Exists(converted), "LibreOffice did not convert " + path);
			return File.ReadAllText(converted);
		}

		/// <summary>
		/// The sheet's line starts at its upper left end, as it is drawn (a line of the default
		/// direction, UpperLeftToLowerRight), not flipped to start at the other end.
		/// </summary>
		private static void AssertLineRunsAsDrawn(string flat)
		{
			// Takes the first draw:line in the text; the sign is allowed, so ends at negative
			// offsets still match.
			Match line = Regex.Match(flat, "<draw:line [^>]*svg:x1=\"([-0-9.]+)in\" svg:y1=\"([-0-9.]+)in\" svg:x2=\"([-0-9.]+)in\" svg:y2=\"([-0-9.]+)in\"");
			Assert.IsTrue(line.Success, "no line in the sheet");
			double[] ends = new double[4];
			for (int i = 0; i < 4; i++)
				ends[i] = double.Parse(line.Groups[i + 1].Value, CultureInfo.InvariantCulture);
			Assert.Less(ends[0], ends[2], "the line starts at its right end");
			// A horizontal line has equal y values, hence LessOrEqual here but a strict Less for
			// x.
			Assert.LessOrEqual(ends[1], ends[3], "the line starts at its lower end");
		}

		[Test]
		public void WorkbookBuiltInCodeKeepsPictureLinePageBreakAndSizes([Values(BiffVersion.V8, BiffVersion.V7)] BiffVersion version)
		{
			Workbook book = new Workbook();
			book.FileVersion = version;
			DDSheet sheet = book.Sheets.AddNew();
			sheet.Cell(0, 0).SetValue("Picture");
			Bitmap picture = new Bitmap(20, 10);
			using (Graphics g = Graphics.FromImage(picture)) g.Clear(Color.Red);
			sheet.AddImage(picture, new ImageInfo(), Color.Black, Color.White, 1, 0, 1, 0, 3, 0, 4, 0, null);
			LineInfo line = new LineInfo();
			// Anchors the line from column 1, row 6 to column 4, row 8, so it runs down and to the
			// right, as AssertLineRunsAsDrawn expects.
			line.colL = 1; line.rwT = 6; line.colR = 4; line.rwB = 8;
			sheet.AddLine(line);
			// A horizontal page break at row 5; the flat file shows it as a page break before a
			// row.
			sheet.AddHorizontalPageBreak(5, 0, 255);
			sheet.Rows(0).Height = 600;
			sheet.Columns(0).Width = 5000;
			string path = Path.Combine(Path.GetTempPath(), "built" + version + ".xls");
			book.Save(path);

			string flat = ConvertWithLibreOffice(path, "fods");
			StringAssert.Contains("<draw:image", flat);
			AssertLineRunsAsDrawn(flat);
			StringAssert.Contains("break-before=\"page\"", flat);
			StringAssert.Contains("style:row-height=\"0.4165in\"", flat);	// 600 twips
			StringAssert.Contains("style:column-width=\"1.5047in\"", flat);	// 5000/256 characters
		}

		[Test]
		public void DocFileBuilderWritesACompoundFileWithItsStreams()
		{
			// Streams are written to the builder and the finished compound file is read back with
			// OpenMcdf.
			OleCompoundFiles.IDocFileContainer builder = new OleCompoundFiles.DocFileBuilder();
			builder.CreateStream("Workbook").Write(new byte[] { 1, 2, 3 }, 0, 3);
			// 5000 bytes is more than the 4096-byte cutoff of a compound file's mini stream, so
			// the two streams are stored in different ways; the last byte is set so that a
			// truncated copy fails the comparison.
			byte[] big = new byte[5000];
			big[4999] = 7;
			OleCompoundFiles.DocumentStream second = builder.CreateStream("Second");
			second.Write(big, 0, big.Length);
			second.Close();
			byte[] file = builder.GetDocFileBytes();

			using (OpenMcdf.RootStorage root = OpenMcdf.RootStorage.Open(new MemoryStream(file)))
			{
				MemoryStream workbook = new MemoryStream();
				root.OpenStream("Workbook").CopyTo(workbook);
				Assert.AreEqual(new byte[] { 1, 2, 3 }, workbook.ToArray());
				MemoryStream read = new MemoryStream();
				root.OpenStream("Second").CopyTo(read);
				Assert.AreEqual(big, read.ToArray());
			}
			// Taking the bytes ends the builder.
			Assert.Throws<System.InvalidOperationException>(() => builder.CreateStream("Late"));
		}

		[Test]
		public void CellFormatPutsFontColoursBordersAlignmentAndMergeOnTheSheet()
		{
			Workbook book = new Workbook();
			DDSheet sheet = book.Sheets.AddNew();
			sheet.Cell(1, 1).SetValue("Styled");
			CellFormat format = new CellFormat();
			format.Bold = true;
			format.Italic = true;
			format.FontName = "Courier New";
			format.FontSize = 14;
			format.ForeColor = Color.Red;
			format.BackColor = Color.Yellow;
			format.HorzAlignment = HorzAlignments.Center;
			format.VertAlignment = VertAlignments.Top;
			format.TopBorderStyle = BorderLineStyle.Thin;
			format.BottomBorderStyle = BorderLineStyle.Double;
			format.BottomBorderColor = Color.Blue;
			// Draws at row 1, column 1 with one extra row and two extra columns, and the final
			// true merges them: a range 3 columns wide and 2 rows high.
			format.Draw(sheet, 1, 1, 1, 2, true);
			string path = Path.Combine(Path.GetTempPath(), "cellformat.xls");
			book.Save(path);

			string flat = ConvertWithLibreOffice(path, "fods");
			StringAssert.Contains("table:number-columns-spanned=\"3\" table:number-rows-spanned=\"2\"", flat);
			foreach (string property in new[] { "fo:font-weight=\"bold\"", "fo:font-style=\"italic\"", "style:font-name=\"Courier New\"",
				"fo:font-size=\"14pt\"", "fo:color=\"#ff0000\"", "fo:background-color=\"#ffff00\"", "fo:text-align=\"center\"",
				"style:vertical-align=\"top\"", "fo:border-top=\"0.74pt solid #000000\"", "double-thin #0000ff" })
				StringAssert.Contains(property, flat);
		}

		[Test]
		public void MoreThanFiftySixFontColoursKeepTheLastColourOfThePalette()
		{
			Workbook book = new Workbook();
			DDSheet sheet = book.Sheets.AddNew();
			// Black (the book's first colour) and 1,1,1 are the closest pair, so 1,1,1 is merged away;
			// the other greys, 20 to 236, are far enough apart to keep their own palette entries.
			List<int> greys = new List<int> { 1 };
			// Steps of 4 from 20 to 236 give 55 greys; with the 1 added first there are 56 font
			// colours.
			for (int grey = 20; grey <= 236; grey += 4)
				greys.Add(grey);
			for (int i = 0; i < greys.Count; i++)
			{
				sheet.Cell(i, 0).SetValue("Grey " + greys[i]);
				CellFormat format = new CellFormat();
				format.ForeColor = Color.FromArgb(greys[i], greys[i], greys[i]);
				format.Draw(sheet, i, 0, 0, 0, false);
			}
			string path = Path.Combine(Path.GetTempPath(), "greys.xls");
			book.Save(path);

			string flat = ConvertWithLibreOffice(path, "fods");
			// 236 and 232 are the last two greys, so both keep their own palette entries to the
			// end of the list.
			StringAssert.Contains("fo:color=\"#ececec\"", flat);
			StringAssert.Contains("fo:color=\"#e8e8e8\"", flat);
		}
	}
}

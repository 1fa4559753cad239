using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using DataDynamics.SpreadBuilder;
using DataDynamics.SpreadBuilder.Imaging;
using DataDynamics.SpreadBuilder.Style;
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
			List<object[]> rows = new List<object[]>();
			using (IExcelDataReader reader = ExcelReaderFactory.CreateBinaryReader(new MemoryStream(xls)))
			{
				name = reader.Name;
				merges = reader.MergeCells;
				while (reader.Read())
				{
					object[] row = new object[reader.FieldCount];
					for (int i = 0; i < row.Length; i++) row[i] = reader.GetValue(i);
					rows.Add(row);
				}
			}
			return rows;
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
			sheet.MergeCells(2, 0, 1, 2);
			MemoryStream saved = new MemoryStream();
			book.Save(saved);

			string name;
			CellRange[] merges;
			List<object[]> rows = ReadBack(saved.ToArray(), out name, out merges);
			Assert.AreEqual("Sheet1", name);
			Assert.AreEqual("Total", rows[0][0]);
			Assert.AreEqual(42.5, rows[0][1]);
			Assert.AreEqual("Merged", rows[2][0]);
			Assert.AreEqual(1, merges.Length);
			Assert.AreEqual(new[] { 2, 0, 3, 2 }, new[] { merges[0].FromRow, merges[0].FromColumn, merges[0].ToRow, merges[0].ToColumn });
		}

		/// <summary>
		/// Converts a file with LibreOffice (Debian's libreoffice-calc-nogui) and returns the
		/// converted file's text; the test is skipped where LibreOffice is not installed.
		/// </summary>
		internal static string ConvertWithLibreOffice(string path, string format)
		{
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
				soffice.StandardOutput.ReadToEnd();
				soffice.WaitForExit(120000);
			}
			string converted = Path.Combine(outDir, Path.GetFileNameWithoutExtension(path) + "." + format);
			Assert.IsTrue(File.Exists(converted), "LibreOffice did not convert " + path);
			return File.ReadAllText(converted);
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
			line.colL = 1; line.rwT = 6; line.colR = 4; line.rwB = 8;
			sheet.AddLine(line);
			sheet.AddHorizontalPageBreak(5, 0, 255);
			sheet.Rows(0).Height = 600;
			sheet.Columns(0).Width = 5000;
			string path = Path.Combine(Path.GetTempPath(), "built" + version + ".xls");
			book.Save(path);

			string flat = ConvertWithLibreOffice(path, "fods");
			StringAssert.Contains("<draw:image", flat);
			StringAssert.Contains("<draw:line", flat);
			StringAssert.Contains("break-before=\"page\"", flat);
			StringAssert.Contains("style:row-height=\"0.4165in\"", flat);	// 600 twips
			StringAssert.Contains("style:column-width=\"1.5047in\"", flat);	// 5000/256 characters
		}

		[Test]
		public void DocFileBuilderWritesACompoundFileWithItsStreams()
		{
			OleCompoundFiles.IDocFileContainer builder = new OleCompoundFiles.DocFileBuilder();
			builder.CreateStream("Workbook").Write(new byte[] { 1, 2, 3 }, 0, 3);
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
	}
}

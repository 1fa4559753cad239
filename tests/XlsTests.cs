using System.Collections.Generic;
using System.IO;
using DataDynamics.SpreadBuilder;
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
	}
}

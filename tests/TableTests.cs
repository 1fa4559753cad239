/*
 * Checks page tables end to end. PageWithTable builds a two-by-two table of one-inch cells, and
 * TableOf finds that table among a page's canvas items. AssertDrawnInPlace renders the page
 * through DocumentTests.Render and probes the bitmap for dark pixels with HasInk. The same built
 * page is checked after layout, after cloning, and after a save and load in both the current and
 * the AR20 RDF formats. Further tests cover a table that a report builds from RTF, splitting a
 * spanning cell, attribute change forwarding and disposing a shallow clone.
 */
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using NUnit.Framework;
using PageTableItem = DataDynamics.ActiveReports.Document.Table;

namespace Tests
{
	/// <summary>
	/// Tables in the page document: a rich-text table drawn into a page through the table
	/// renderer, a page table laid out and drawn, and saved to RDF and loaded back.
	/// </summary>
	[TestFixture]
	public class TableTests
	{
		/// <summary>
		/// Indexed as row times two plus column, so row 1, column 1 reads index 3, "Delta"; the RTF
		/// test reads the same order.
		/// </summary>
		private static readonly string[] Texts = { "Alpha", "Beta", "Gamma", "Delta" };

		/// <summary>
		/// Each call returns a new Border, so the table, its rules and every cell get their own
		/// instance.
		/// </summary>
		private static Border Solid()
		{
			Border border = new Border();
			border.Style = BorderLineStyle.Solid;
			return border;
		}

		/// <summary>Two rows of two one-inch cells at (1, 1), each cell's text drawn into its page.</summary>
		private static Page PageWithTable()
		{
			Page page = new Page();
			PageTable table = page.DrawTable(new RectangleF(1f, 1f, 2f, 1f));
			// Rows, cells and columns are all added between SuspendLayout and ResumeLayout; the
			// cell bounds are only read after ResumeLayout.
			table.SuspendLayout();
			table.Border = Solid();
			table.Rules = Solid();
			for (int r = 0; r < 2; r++)
			{
				Row row = new Row();
				row.Height = 0.5f;
				table.Rows.Add(row);
				for (int c = 0; c < 2; c++)
				{
					PageCell cell = new PageCell();
					cell.Attributes.Border = Solid();
					row.Cells.Add(cell);
					cell.Page.Font = new Font("Arial", 12);
					// Text positions are relative to the table: "Delta" sits at (1.1, 0.6), which
					// at the table's origin of (1, 1) is drawn from 2.1 in across.
					cell.Page.DrawText(Texts[r * 2 + c], c + 0.1f, r * 0.5f + 0.1f, 0.8f, 0.3f);
				}
			}
			for (int c = 0; c < 2; c++)
			{
				ColumnElement column = new ColumnElement();
				// Two one-inch columns fill the table's two-inch width.
				column.Style.Width.Value = 1f;
				table.Columns.Add(column);
			}
			table.ResumeLayout();
			return page;
		}

		private static PageTableItem TableOf(Page page)
		{
			// Returns the first page table among the canvas items, or null when the page has none.
			foreach (CanvasItem item in page.CanvasItems)
				if (item is PageTableItem)
					return (PageTableItem)item;
			return null;
		}

		private static bool HasInk(Bitmap bmp, int left, int top, int right, int bottom)
		{
			// Scans the half-open box [left, right) by [top, bottom) and stops at the first pixel
			// whose red channel is below 128; only red is tested.
			for (int x = left; x < right; x++)
				for (int y = top; y < bottom; y++)
					if (bmp.GetPixel(x, y).R < 128)
						return true;
			return false;
		}

		/// <summary>
		/// At 100 dpi the table spans x 100-300 and y 100-200: each cell's text inside its cell,
		/// the borders on the cell edges and nothing between them.
		/// </summary>
		private static void AssertDrawnInPlace(Bitmap bmp)
		{
			for (int r = 0; r < 2; r++)
				for (int c = 0; c < 2; c++)
					Assert.IsTrue(HasInk(bmp, 105 + c * 100, 105 + r * 50, 195 + c * 100, 145 + r * 50), Texts[r * 2 + c]);
			// Three-pixel strips straddle the column line at x 200, the row line at y 150 and the
			// right edge at x 300.
			Assert.IsTrue(HasInk(bmp, 199, 170, 202, 171), "border between the columns");
			Assert.IsTrue(HasInk(bmp, 250, 149, 251, 152), "border between the rows");
			Assert.IsTrue(HasInk(bmp, 298, 120, 302, 121), "outer border");
			Assert.IsFalse(HasInk(bmp, 160, 135, 195, 148), "inside a cell");
			Assert.IsFalse(HasInk(bmp, 305, 100, 400, 200), "beside the table");
		}

		[Test]
		public void PageTableIsLaidOutAndDrawnWhereItsCellsAre()
		{
			Page page = PageWithTable();
			PageTableItem table = TableOf(page);
			PageCell last = (PageCell)table.Rows[1].Cells[1];
			// Bounds are table-relative: the last cell starts one column and one row in, at (1,
			// 0.5), and is 1 by 0.5.
			Assert.AreEqual(1f, last.Bounds.X, 0.02f);
			Assert.AreEqual(0.5f, last.Bounds.Y, 0.02f);
			Assert.AreEqual(1f, last.Bounds.Width, 0.02f);
			Assert.AreEqual(0.5f, last.Bounds.Height, 0.02f);
			AssertDrawnInPlace(DocumentTests.Render(page));
			// The clone must render the same table in the same place.
			AssertDrawnInPlace(DocumentTests.Render((Page)page.Clone()));
		}

		[Test]
		public void SplittingAWideCellVerticallyLengthensItsRowNeighbours()
		{
			Page page = new Page();
			// Three one-inch columns: row 0 holds the wide cell spanning two plus one cell beside
			// it, and row 1 holds three plain cells.
			PageTable table = page.DrawTable(new RectangleF(1f, 1f, 3f, 1f));
			table.SuspendLayout();
			table.Border = Solid();
			table.Rules = Solid();
			for (int r = 0; r < 2; r++)
			{
				Row row = new Row();
				row.Height = 0.5f;
				table.Rows.Add(row);
			}
			PageCell wide = new PageCell();
			wide.Attributes.ColSpan = 2;
			PageCell beside = new PageCell();
			table.Rows[0].Cells.Add(wide);
			table.Rows[0].Cells.Add(beside);
			for (int c = 0; c < 3; c++)
			{
				table.Rows[1].Cells.Add(new PageCell());
				ColumnElement column = new ColumnElement();
				column.Style.Width.Value = 1f;
				table.Columns.Add(column);
			}
			table.ResumeLayout();

			// Splitting the wide cell in two inserts a row, taking the table from 2 to 3 rows; the
			// wide cell keeps a row span of 1, so the cell beside it must span its row and the new
			// one.
			wide.SplitVertically(2);
			Assert.AreEqual(3, table.Rows.Count);
			Assert.AreEqual(1, wide.Attributes.RowSpan);
			Assert.AreEqual(2, beside.Attributes.RowSpan, "the cell beside spans the new row too");
		}

		[Test]
		public void ACellForwardsChangesOfTheAttributesItIsGiven()
		{
			PageCell cell = new PageCell();
			TableCellAttributes attributes = new TableCellAttributes();
			cell.Attributes = attributes;
			string changed = null;
			cell.PropertyChanged += delegate(object sender, System.ComponentModel.PropertyChangedEventArgs e) { changed = e.PropertyName; };
			// A change to a nested value of the assigned attributes surfaces as the cell's own
			// PropertyChanged, named "Value".
			attributes.Width.Value = 2f;
			Assert.AreEqual("Value", changed);
			ITableCell clone = ((ITableCell)cell).Clone();
			// Reset so the next assertion sees only what changing the clone raises.
			changed = null;
			((PageCell)clone).PropertyChanged += delegate(object sender, System.ComponentModel.PropertyChangedEventArgs e) { changed = e.PropertyName; };
			clone.Attributes.Width.Value = 3f;
			Assert.AreEqual("Value", changed, "the clone's own attributes");
		}

		[Test]
		public void DisposingAShallowCloneOfACellLeavesTheCellsAttributes()
		{
			PageCell cell = new PageCell();
			cell.Width = 2f;
			((System.IDisposable)((ILayoutItem)cell).ShallowClone()).Dispose();
			Assert.AreEqual(2f, cell.Width);
		}

		[Test]
		public void DocumentWithATableIsSavedAndLoadedBack()
		{
			Document doc = new Document("tables");
			doc.Pages.Add(PageWithTable());
			MemoryStream stream = new MemoryStream();
			doc.Save(stream);
			Document loaded = new Document();
			// Save leaves the stream at its end, so it is rewound before Load reads it.
			stream.Position = 0;
			loaded.Load(stream);
			// The table format keeps its rules but not its outer border: the border lines drawn
			// from it are saved instead.
			PageTableItem table = TableOf(loaded.Pages[0]);
			Assert.AreEqual(TableOf(doc.Pages[0]).Bounds, table.Bounds);
			Assert.AreEqual(6, table.BorderLines.Count);
			Assert.AreEqual(2, table.Rows.Count);
			Assert.IsInstanceOf<Row>(table.Rows[0]);
			PageCell cell = (PageCell)table.Rows[1].Cells[1];
			Assert.AreEqual(((PageCell)TableOf(doc.Pages[0]).Rows[1].Cells[1]).Bounds, cell.Bounds);
			// The cell's text must come back inside its own page.
			StringAssert.Contains("Delta", cell.Page.ToString());
			AssertDrawnInPlace(DocumentTests.Render(loaded.Pages[0]));
		}

		[Test]
		public void TableSavedInTheOlderFormatKeepsItsBounds()
		{
			Document doc = new Document("tables");
			doc.Pages.Add(PageWithTable());
			MemoryStream stream = new MemoryStream();
			// For the AR20 format only the table's bounds are compared.
			doc.Save(stream, RdfFormat.AR20);
			Document loaded = new Document();
			stream.Position = 0;
			loaded.Load(stream);
			Assert.AreEqual(TableOf(doc.Pages[0]).Bounds, TableOf(loaded.Pages[0]).Bounds);
		}

		[Test]
		public void RichTextTableOfAReportIsDrawnIntoThePageAsAPageTable()
		{
			ActiveReport report = new ActiveReport();
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			RichTextBox box = new RichTextBox();
			box.Name = "Rich";
			box.Location = new PointF(0.5f, 0.5f);
			box.Size = new SizeF(5f, 2f);
			detail.Controls.Add(box);
			detail.Height = 2.5f;
			// \cellx gives each cell's right edge in twips, 1440 to the inch, so both rows have
			// two one-inch columns; \trowd opens a row, \cell closes a cell and \row closes the
			// row.
			string cells = @"\cellx1440\cellx2880\intbl ";
			box.RTF = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 Before\par\trowd" + cells + @"Alpha\cell Beta\cell\row\trowd"
				+ cells + @"Gamma\cell Delta\cell\row\pard After\par}";
			report.Run();
			Page page = report.Document.Pages[0];

			PageTableItem table = TableOf(page);
			Assert.IsNotNull(table, page.ToString());
			// The default left margin of 1 in plus the box's left of 0.5 in.
			Assert.AreEqual(1.5f, table.Bounds.X, 0.02f);
			Assert.AreEqual(2, table.Rows.Count);
			int i = 0;
			foreach (TableRow row in table.Rows)
			{
				Assert.AreEqual(2, row.Cells.Count);
				foreach (PageCell cell in row.Cells)
					Assert.IsTrue(Regex.IsMatch(cell.Page.ToString(), "DrawText2 .* Text: " + Texts[i++] + @"\r?$", RegexOptions.Multiline));
			}
		}
	}
}

/*
 * Runs small reports end to end and checks what the engine draws, reading each page back through
 * its ToString dump. Texts pulls the drawn strings from that dump in order, and the tests compare
 * them with sums, page numbers or orders worked out by hand. The builders OrdersReport, Numbers,
 * NumberTable and Box set up the sections, bound text boxes and data sources that most tests
 * share. Other tests cover layout round trips, data source kinds, stopping and cancelling, paper
 * and watermark sizes, bookmarks, query parameters, text wrapping and page splits, and rich text
 * selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Document;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class EngineTests
	{
		private static string Data(string name)
		{
			// Test data sits three directories above the test output folder, under data/engine.
			return Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..", "..", "data", "engine", name);
		}

		/// <summary>The texts drawn on a page, in drawing order.</summary>
		internal static List<string> Texts(Page page)
		{
			List<string> texts = new List<string>();
			// Multiline makes ^ and $ match at each line; $ matches before "\n" only, so the
			// optional "\r" is skipped and kept out of the captured text, and the lazy group stops
			// at the line's end.
			foreach (Match m in Regex.Matches(page.ToString(), @"^DrawText\d? .* Text: (.*?)\r?$", RegexOptions.Multiline))
				texts.Add(m.Groups[1].Value);
			return texts;
		}

		/// <summary>
		/// Every box is 1.5 by 0.25 inches at the given position; a null field leaves it unbound so
		/// its Text can be set by hand.
		/// </summary>
		private static TextBox Box(string name, string field, float left, float top)
		{
			TextBox box = new TextBox();
			box.Name = name;
			box.DataField = field;
			box.Location = new System.Drawing.PointF(left, top);
			box.Size = new System.Drawing.SizeF(1.5f, 0.25f);
			return box;
		}

		/// <summary>Orders grouped by category, each group with the sum of its prices, under a page header.</summary>
		private static ActiveReport OrdersReport()
		{
			ActiveReport report = new ActiveReport();
			report.Sections.Add(SectionType.PageHeader, "PageHeader");
			Section header = report.Sections.Add(SectionType.GroupHeader, "CategoryHeader");
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			report.Sections.Add(SectionType.GroupFooter, "CategoryFooter");
			report.Sections.Add(SectionType.PageFooter, "PageFooter");
			((GroupHeader)header).DataField = "Category";
			Label title = new Label();
			title.Name = "Title";
			title.Text = "Orders";
			title.Size = new System.Drawing.SizeF(2f, 0.3f);
			report.Sections["PageHeader"].Controls.Add(title);
			header.Controls.Add(Box("Category", "Category", 0, 0));
			detail.Controls.Add(Box("Product", "Product", 0.5f, 0));
			TextBox price = Box("Price", "Price", 2.5f, 0);
			price.OutputFormat = "0.00";
			detail.Controls.Add(price);
			// Bound to the same Price field as the detail box, but summed per CategoryHeader
			// group; SubTotal starts the sum again at each new category, e.g. 1.50 + 2.25 gives
			// 3.75 for Fruit.
			TextBox total = Box("Total", "Price", 2.5f, 0);
			total.SummaryType = SummaryType.SubTotal;
			total.SummaryFunc = SummaryFunc.Sum;
			total.SummaryGroup = "CategoryHeader";
			total.OutputFormat = "0.00";
			report.Sections["CategoryFooter"].Controls.Add(total);
			foreach (Section s in new[] { header, detail, report.Sections["CategoryFooter"] })
				s.Height = 0.3f;
			XMLDataSource source = new XMLDataSource();
			source.FileURL = Data("orders.xml");
			// Each order element found by the XPath "//order" becomes one record.
			source.RecordsetPattern = "//order";
			report.DataSource = source;
			return report;
		}

		[Test]
		public void GroupedXmlReportPrintsGroupTotalsUnderThePageHeader()
		{
			ActiveReport report = OrdersReport();
			report.Run();
			Assert.AreEqual(1, report.Document.Pages.Count);
			List<string> texts = Texts(report.Document.Pages[0]);
			CollectionAssert.IsSubsetOf(new[] { "Orders", "Fruit", "Apple", "1.50", "Pear", "2.25", "3.75", "Vegetable", "Leek", "Onion", "Carrot", "4.75" }, texts);
			// The Fruit total must print after its last product and before the next category's
			// header.
			Assert.Less(texts.IndexOf("Pear"), texts.IndexOf("3.75"));
			Assert.Less(texts.IndexOf("3.75"), texts.IndexOf("Vegetable"));
		}

		[Test]
		public void ControlsDrawInTheColoursOfTheirStyle()
		{
			ActiveReport report = OrdersReport();
			((Label)report.Sections["PageHeader"].Controls["Title"]).Style = "color: Red; background-color: Yellow";
			report.Run();
			string page = report.Document.Pages[0].ToString();
			// Cuts the dump from the title's name to its text, so the colours matched belong to
			// the title and not to another control.
			string title = page.Substring(page.IndexOf("Name: Title"), page.IndexOf("Text: Orders") - page.IndexOf("Name: Title"));
			StringAssert.Contains("ForeColor Color: Color [A=255, R=255, G=0, B=0]", title);
			StringAssert.Contains("BackColor Color: Color [A=255, R=255, G=255, B=0]", title);
			// The text boxes take the Normal style: black text, no background.
			string box = page.Substring(page.IndexOf("Name: Product"), page.IndexOf("Text: Apple") - page.IndexOf("Name: Product"));
			StringAssert.Contains("ForeColor Color: Color [A=255, R=0, G=0, B=0]", box);
			StringAssert.DoesNotContain("BackColor", box);
		}

		private static string Dump(ActiveReport report)
		{
			List<string> pages = new List<string>();
			foreach (Page page in report.Document.Pages)
				pages.Add(page.ToString());
			// Pages are joined with a "--" line between them, so two documents compare equal only
			// if every page matches in order.
			return string.Join("\n--\n", pages);
		}

		[Test]
		public void LayoutSavedAndLoadedRunsToTheSameDocument()
		{
			ActiveReport report = OrdersReport();
			ControlCollection header = report.Sections["PageHeader"].Controls;
			Line line = new Line();
			line.Name = "Rule";
			line.X1 = 0; line.Y1 = 0.4f; line.X2 = 6; line.Y2 = 0.4f;
			header.Add(line);
			Shape shape = new Shape();
			shape.Name = "Frame";
			shape.Location = new System.Drawing.PointF(5, 0);
			shape.Size = new System.Drawing.SizeF(1, 0.3f);
			header.Add(shape);
			Picture picture = new Picture();
			picture.Name = "Logo";
			picture.Image = new System.Drawing.Bitmap(8, 8);
			picture.Location = new System.Drawing.PointF(4, 0);
			picture.Size = new System.Drawing.SizeF(0.5f, 0.3f);
			header.Add(picture);
			MemoryStream layout = new MemoryStream();
			// The layout is saved before Run, so the reload starts from the same design and not
			// from state left by running.
			report.SaveLayout(layout);
			report.Run();

			ActiveReport loaded = new ActiveReport();
			layout.Position = 0;
			loaded.LoadLayout(layout);
			Assert.AreEqual("Category", ((GroupHeader)loaded.Sections["CategoryHeader"]).DataField);
			loaded.Run();
			// A PngImage entry shows the Picture was drawn, so the equality below also covers the
			// image.
			StringAssert.Contains("PngImage", Dump(report));
			Assert.AreEqual(Dump(report), Dump(loaded));
		}

		[Test]
		public void LayoutWithoutStyleAttributesLoads()
		{
			// Sizes are in twips, 1440 to the inch, so the check box is 1 by 0.2 inches; the XML
			// has no Style attributes, and loading must fall back to default styles.
			string xml = "<?xml version=\"1.0\"?><ActiveReportsLayout Version=\"3\" PrintWidth=\"9360\"><Sections><Section Type=\"Detail\" Name=\"Detail\" Height=\"432\">"
				+ "<Control Type=\"AR.CheckBox\" Name=\"Agreed\" Left=\"0\" Top=\"0\" Width=\"1440\" Height=\"288\" Caption=\"Agreed\" /></Section></Sections></ActiveReportsLayout>";
			ActiveReport report = new ActiveReport();
			report.LoadLayout(new MemoryStream(System.Text.Encoding.Unicode.GetBytes(xml)));
			report.Run();
			CollectionAssert.Contains(Texts(report.Document.Pages[0]), "Agreed");
		}

		[Test]
		public void RunningTotalsAndPageNumbersFollowThePages()
		{
			System.Data.DataTable table = new System.Data.DataTable();
			table.Columns.Add("N", typeof(int));
			for (int i = 1; i <= 60; i++)
				table.Rows.Add(i);
			ActiveReport report = new ActiveReport();
			// Page header and footer are 0.3 inches high, and with 60 detail rows of 0.3 inches
			// the report must run over more than one page.
			report.Sections.Add(SectionType.PageHeader, "PageHeader").Height = 0.3f;
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			report.Sections.Add(SectionType.PageFooter, "PageFooter").Height = 0.3f;
			detail.Height = 0.3f;
			detail.Controls.Add(Box("N", "N", 0, 0));
			TextBox running = Box("Running", "N", 2, 0);
			// A grand total running over all records shows the sum of N up to and including each
			// row.
			running.SummaryType = SummaryType.GrandTotal;
			running.SummaryRunning = SummaryRunning.All;
			running.OutputFormat = "'Run '0";
			detail.Controls.Add(running);
			TextBox pageSum = Box("PageSum", "N", 2, 0);
			pageSum.SummaryType = SummaryType.PageTotal;
			pageSum.OutputFormat = "'Sum '0";
			report.Sections["PageFooter"].Controls.Add(pageSum);
			// the page count beside the page number, in the section that prints it
			TextBox pages = Box("Pages", null, 4, 0);
			pages.SummaryType = SummaryType.PageCount;
			report.Sections["PageFooter"].Controls.Add(pages);
			// With SummaryRunning.All the page count runs page by page, giving the current page
			// number: "Page 1", "Page 2" and so on.
			TextBox page = Box("Page", null, 0, 0);
			page.SummaryType = SummaryType.PageCount;
			page.SummaryRunning = SummaryRunning.All;
			page.OutputFormat = "'Page '0";
			report.Sections["PageFooter"].Controls.Add(page);
			report.DataSource = table;
			report.Run();
			int count = report.Document.Pages.Count;
			Assert.Greater(count, 1);
			int before = 0;
			for (int i = 0; i < count; i++)
			{
				List<string> texts = Texts(report.Document.Pages[i]);
				CollectionAssert.Contains(texts, "Page " + (i + 1));
				CollectionAssert.Contains(texts, count.ToString());
				// the page total adds up the records printed on the page, the last one that moved on too
				int last = int.Parse(texts.FindLast(delegate(string text) { return text.StartsWith("Run "); }).Substring(4));
				CollectionAssert.Contains(texts, "Sum " + (last - before));
				before = last;
			}
			// After the last page the running total has covered every row: 1 + 2 + ... + 60 =
			// 1830.
			Assert.AreEqual(1830, before);

			// Restart must rewind the table so a second Run prints the same pages as the first.
			report.Restart();
			report.Run();
			Assert.AreEqual(count, report.Document.Pages.Count, "a restarted report reads its table again");
		}

		[Test]
		public void SummaryFunctionsCountDistinctKeysOnce()
		{
			System.Data.DataTable table = new System.Data.DataTable();
			table.Columns.Add("Category");
			table.Columns.Add("Price", typeof(double));
			table.Rows.Add("a", 1.0);
			table.Rows.Add("b", 2.0);
			table.Rows.Add("a", 3.0);
			table.Rows.Add("c", 4.0);
			ActiveReport report = new ActiveReport();
			report.Sections.Add(SectionType.ReportHeader, "ReportHeader");
			report.Sections.Add(SectionType.Detail, "Detail").Height = 0.3f;
			Section footer = report.Sections.Add(SectionType.ReportFooter, "ReportFooter");
			footer.Height = 3;
			// Prices are 1, 3 for "a", 2 for "b" and 4 for "c": Sum 10, Avg 2.5, Count 4, Min 1,
			// Max 4, and sample StdDev sqrt(5/3) = 1.291; DCount counts the three distinct
			// categories, and DSum adds each category's first price, 1 + 2 + 4 = 7.
			SummaryFunc[] functions = { SummaryFunc.Sum, SummaryFunc.Avg, SummaryFunc.Count, SummaryFunc.Min, SummaryFunc.Max, SummaryFunc.StdDev, SummaryFunc.DCount, SummaryFunc.DSum };
			for (int i = 0; i < functions.Length; i++)
			{
				TextBox total = Box(functions[i].ToString(), "Price", 0, i * 0.3f);
				total.SummaryType = SummaryType.GrandTotal;
				total.SummaryFunc = functions[i];
				total.DistinctField = "Category";
				// The function's name before "=" labels each text, and "0.###" prints up to three
				// decimals with no trailing zeros.
				total.OutputFormat = functions[i] + "=0.###";
				footer.Controls.Add(total);
			}
			report.DataSource = table;
			report.Run();
			CollectionAssert.IsSubsetOf(new[] { "Sum=10", "Avg=2.5", "Count=4", "Min=1", "Max=4", "StdDev=1.291", "DCount=3", "DSum=7" }, Texts(report.Document.Pages[0]));
		}

		[Test]
		public void UnboundReportTakesItsRowsFromFetchData()
		{
			ActiveReport report = new ActiveReport();
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			detail.Height = 0.3f;
			detail.Controls.Add(Box("Number", "Number", 0, 0));
			int row = 0;
			// An unbound report has no fields until DataInitialize adds them, before the first
			// FetchData.
			report.DataInitialize += delegate { report.Fields.Add("Number"); };
			report.FetchData += delegate (object sender, ActiveReport.FetchEventArgs e)
			{
				row++;
				// The fourth call sets EOF, so three rows print and the field is not written for a
				// row that does not exist.
				e.EOF = row > 3;
				if (!e.EOF)
					report.Fields["Number"].Value = "row " + row;
			};
			report.Run();
			List<string> texts = Texts(report.Document.Pages[0]);
			CollectionAssert.IsSubsetOf(new[] { "row 1", "row 2", "row 3" }, texts);
			CollectionAssert.DoesNotContain(texts, "row 4");
		}

		/// <summary>A detail of one text box bound to N over rows 1..count.</summary>
		private static ActiveReport Numbers(object source)
		{
			ActiveReport report = new ActiveReport();
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			detail.Height = 0.3f;
			detail.Controls.Add(Box("N", "N", 0, 0));
			report.DataSource = source;
			return report;
		}

		private static System.Data.DataTable NumberTable(int count)
		{
			System.Data.DataTable table = new System.Data.DataTable();
			table.Columns.Add("N", typeof(int));
			for (int i = 1; i <= count; i++)
				table.Rows.Add(i);
			return table;
		}

		public class Number
		{
			public int N { get; set; }
		}

		[Test]
		public void EveryKindOfDataSourceGivesItsRows()
		{
			System.Data.DataTable table = NumberTable(3);
			// The DataView and the data reader give all three rows; Select("N > 1") and the list
			// of objects give only 2 and 3.
			object[] sources = { new System.Data.DataView(table), table.CreateDataReader(), table.Select("N > 1"), new List<Number> { new Number { N = 2 }, new Number { N = 3 } } };
			for (int i = 0; i < sources.Length; i++)
			{
				ActiveReport report = Numbers(sources[i]);
				report.Run();
				string[] expected = i < 2 ? new[] { "1", "2", "3" } : new[] { "2", "3" };
				// Only the first texts are compared, and the source's type name is the failure
				// message.
				Assert.AreEqual(expected, Texts(report.Document.Pages[0]).GetRange(0, expected.Length).ToArray(), sources[i].GetType().Name);
			}
		}

		[Test]
		public void StopKeepsTheFinishedPagesAndCancelKeepsNone()
		{
			ActiveReport full = Numbers(NumberTable(100));
			full.Run();
			ActiveReport stopped = Numbers(NumberTable(100));
			int row = 0;
			// Stop at the 70th detail keeps the pages already made, so fewer pages than the full
			// 100-row run but at least one.
			stopped.Sections["Detail"].Format += delegate { if (++row == 70) stopped.Stop(); };
			stopped.Run();
			Assert.That(stopped.Document.Pages.Count, Is.GreaterThan(0).And.LessThan(full.Document.Pages.Count));
			// The same row counter is reset and used for both cancel cases: once at the second
			// page's end, once at the 70th detail format; each must leave no pages.
			foreach (bool atPageEnd in new[] { false, true })
			{
				ActiveReport cancelled = Numbers(NumberTable(100));
				row = 0;
				if (atPageEnd)
					cancelled.PageEnd += delegate { if (++row == 2) cancelled.Cancel(); };
				else
					cancelled.Sections["Detail"].Format += delegate { if (++row == 70) cancelled.Cancel(); };
				cancelled.Run();
				Assert.AreEqual(0, cancelled.Document.Pages.Count, atPageEnd ? "cancelled at a page's end" : "cancelled in a section event");
			}
		}

		[Test]
		public void CustomPaperSizeGivesThePagesItsSize()
		{
			ActiveReport report = Numbers(NumberTable(3));
			report.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Custom;
			report.PageSettings.PaperWidth = 5f;
			report.PageSettings.PaperHeight = 7f;
			report.Run();
			Assert.AreEqual(5f, report.Document.Pages[0].Width, 0.01f);
			Assert.AreEqual(7f, report.Document.Pages[0].Height, 0.01f);
		}

		[Test]
		public void SubReportPrintsItsRowsInEachDetail()
		{
			ActiveReport inner = Numbers(null);
			inner.DataSource = NumberTable(2);
			SubReport sub = new SubReport();
			sub.Name = "Sub";
			sub.Report = inner;
			sub.Location = new System.Drawing.PointF(2, 0);
			sub.Size = new System.Drawing.SizeF(2, 0.3f);
			ActiveReport outer = new ActiveReport();
			Section detail = outer.Sections.Add(SectionType.Detail, "Detail");
			detail.Height = 0.3f;
			detail.Controls.Add(Box("Name", "Name", 0, 0));
			detail.Controls.Add(sub);
			System.Data.DataTable names = new System.Data.DataTable();
			names.Columns.Add("Name");
			names.Rows.Add("first");
			names.Rows.Add("second");
			outer.DataSource = names;
			outer.Run();
			// Each outer row prints its name and then the subreport's two rows, so the inner
			// report runs again for every detail.
			Assert.AreEqual(new[] { "first", "1", "2", "second", "1", "2" }, Texts(outer.Document.Pages[0]).GetRange(0, 6).ToArray());
		}

		[Test]
		public void ControlsPaintedByWindowsFormsAreDrawnAsPictures()
		{
			ActiveReport report = Numbers(NumberTable(1));
			// The Windows Forms Button and the OLE object are both expected as a PngImage right
			// after their names in the dump.
			CustomControl custom = new CustomControl(typeof(System.Windows.Forms.Button));
			custom.Name = "Button";
			custom.Location = new System.Drawing.PointF(2, 0);
			custom.Size = new System.Drawing.SizeF(1, 0.25f);
			report.Sections["Detail"].Controls.Add(custom);
			OleObject ole = new OleObject();
			ole.Name = "Ole";
			ole.Location = new System.Drawing.PointF(3.5f, 0);
			ole.Size = new System.Drawing.SizeF(1, 0.25f);
			report.Sections["Detail"].Controls.Add(ole);
			report.Run();
			string page = report.Document.Pages[0].ToString();
			StringAssert.IsMatch(@"Name: Button\r?\nPngImage", page);
			StringAssert.IsMatch(@"Name: Ole\r?\nPngImage", page);
		}

		[Test]
		public void WatermarkIsDrawnAtItsImagesSize()
		{
			ActiveReport report = Numbers(NumberTable(1));
			report.Watermark = new System.Drawing.Bitmap(96, 48);
			report.Run();
			// 96 by 48 pixels come out as 1 by 0.5 inches, i.e. 96 pixels to the inch.
			StringAssert.IsMatch(@"PngImage Left: [\d.]+ Top: [\d.]+ Width: 1\.0000 Height: 0\.5000", report.Document.Pages[0].ToString());
		}

		[Test]
		public void BookmarksMakeTheTableOfContents()
		{
			ActiveReport report = Numbers(NumberTable(3));
			// One bookmark per detail format, labelled with the current row's N value.
			report.Sections["Detail"].Format += delegate { report.Sections["Detail"].AddBookmark("Row " + report.Fields["N"].Value); };
			report.Run();
			Assert.AreEqual(3, report.Document.Bookmarks.Count);
			Assert.AreEqual("Row 2", report.Document.Bookmarks[1].Label);
			// Page numbers of bookmarks count from 1, so all three rows fit on the first page.
			Assert.AreEqual(1, report.Document.Bookmarks[1].PageNumber);
		}

		[Test]
		public void ParameterValueIsWrittenIntoTheQuery()
		{
			ActiveReport report = new ActiveReport();
			SqlDBDataSource source = new SqlDBDataSource();
			// Each "<%...%>" block is a parameter: name, then prompt and default separated by "|";
			// MinPrice has only a name, so its value is set below.
			source.SQL = "SELECT * FROM Orders WHERE Category = '<%Category|Which category?|Fruit%>' AND Price > <%MinPrice%>";
			report.DataSource = source;
			Assert.AreEqual(2, report.Parameters.Count);
			Assert.AreEqual("Which category?", report.Parameters["Category"].Prompt);
			report.Parameters["MinPrice"].Value = "1";
			// Build puts the Category default "Fruit" and the MinPrice value "1" in place of the
			// two blocks.
			Assert.AreEqual("SELECT * FROM Orders WHERE Category = 'Fruit' AND Price > 1", ParamQuery.Build(report, source.SQL, false));
		}

		[Test]
		public void TextEndingInALineBreakGrowsNoTaller()
		{
			List<string> heights = new List<string>();
			foreach (string text in new[] { "abc\r\n", "abc" })
			{
				ActiveReport report = new ActiveReport();
				Section detail = report.Sections.Add(SectionType.Detail, "Detail");
				TextBox box = Box("T", null, 0, 0);
				box.Text = text;
				box.CanGrow = true;
				// The box starts at 0.1 inches and CanGrow lets it grow to fit its text; a
				// trailing line break must not add a line.
				box.Size = new System.Drawing.SizeF(1.2f, 0.1f);
				detail.Controls.Add(box);
				report.Run();
				heights.Add(Regex.Match(report.Document.Pages[0].ToString(), @"Height: ([\d.]+) Text: abc").Groups[1].Value);
			}
			Assert.AreEqual(heights[1], heights[0]);
		}

		[Test]
		public void JustifiedTextSplitAcrossPagesGoesOnWhereTheLeftAlignedTextDoes()
		{
			List<string> pages = new List<string>();
			foreach (TextAlignment alignment in new[] { TextAlignment.Left, TextAlignment.Justify })
			{
				ActiveReport report = new ActiveReport();
				Section detail = report.Sections.Add(SectionType.Detail, "Detail");
				TextBox box = Box("T", null, 0, 0);
				box.Text = "";
				// Sixty words in a 5 by 2 inch page with 0.2 inch top and bottom margins cannot
				// fit on one page, so the text splits.
				for (int i = 1; i <= 60; i++)
					box.Text += "word" + i + " ";
				box.Text += "\r\nEnd.";
				box.Alignment = alignment;
				box.CanGrow = true;
				detail.Controls.Add(box);
				report.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Custom;
				report.PageSettings.PaperWidth = 5f;
				report.PageSettings.PaperHeight = 2f;
				report.PageSettings.Margins.Top = 0.2f;
				report.PageSettings.Margins.Bottom = 0.2f;
				report.Run();
				List<string> texts = new List<string>();
				foreach (Page page in report.Document.Pages)
					foreach (Match m in Regex.Matches(page.ToString(), @"Text: (word[\s\S]*?)\r?\nType: ControlInfoEnd"))
						texts.Add(Regex.Replace(m.Groups[1].Value, @"\s+", " ").Trim());
				pages.Add(string.Join(" | ", texts.ToArray()));
			}
			StringAssert.Contains("| word", pages[0]);
			StringAssert.EndsWith(" End.", pages[0]);
			// Justified text must break across pages at the same words as left-aligned text.
			Assert.AreEqual(pages[0], pages[1]);
		}

		[Test]
		public void PlainRichTextHasNoSelectionColours()
		{
			RichTextBox box = new RichTextBox();
			box.Load(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("plain text")), RichTextType.Text);
			box.SelectionStart = 0;
			box.SelectionLength = 5;
			Assert.AreEqual(System.Drawing.Color.Empty, box.SelectionColor);
			Assert.AreEqual(System.Drawing.Color.Empty, box.SelectionBackColor);
		}

		[Test]
		public void RichTextSelectionAlignmentCentresAndRightAligns()
		{
			List<double> lefts = new List<double>();
			foreach (TextAlignment alignment in new[] { TextAlignment.Center, TextAlignment.Right })
			{
				ActiveReport report = new ActiveReport();
				Section detail = report.Sections.Add(SectionType.Detail, "Detail");
				RichTextBox box = new RichTextBox();
				box.Name = "R";
				box.Size = new System.Drawing.SizeF(4f, 0.5f);
				box.RTF = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 mid\par}";
				box.SelectionStart = 0;
				box.SelectionLength = 3;
				box.SelectionAlignment = alignment;
				detail.Controls.Add(box);
				report.Run();
				Match m = Regex.Match(report.Document.Pages[0].ToString(), @"Left: ([\d.]+) Top: [\d.]+ Width: ([\d.]+) .* Text: mid");
				// The centre of the drawn text is Left plus half its Width, so it shows where the
				// text was placed inside the box.
				lefts.Add(double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) + double.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture) / 2);
			}
			// the box runs from 1 to 5 inches across the page
			Assert.AreEqual(3.0, lefts[0], 0.1);
			// Right-aligned text must centre past 4.5, near the box's right edge at 5.
			Assert.Greater(lefts[1], 4.5);
		}

		[Test]
		public void RichTextSelectionAlignmentLeavesTheNextParagraphAsItWas()
		{
			ActiveReport report = new ActiveReport();
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			RichTextBox box = new RichTextBox();
			box.Name = "R";
			box.Size = new System.Drawing.SizeF(4f, 1f);
			box.RTF = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 mid\par next\par}";
			box.SelectionStart = 0;
			box.SelectionLength = 3;
			box.SelectionAlignment = TextAlignment.Center;
			detail.Controls.Add(box);
			report.Run();
			// Only "mid" was selected, so "next" must keep its left alignment at the box's left
			// edge.
			Match m = Regex.Match(report.Document.Pages[0].ToString(), @"Left: ([\d.]+) Top: [\d.]+ Width: ([\d.]+) .* Text: next");
			// the box starts 1 inch into the page
			Assert.AreEqual(1.0, double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 0.05);
		}

		[Test]
		public void RichTextBulletIsTurnedOnAndOffOnTheEmptyLineAtTheEnd()
		{
			RichTextBox box = new RichTextBox();
			box.RTF = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 Hello\par}";
			string text = box.Text;
			box.SelectionStart = text.Length;
			box.SelectionBullet = true;
			// Setting the bullet at the end adds a "·" and a tab to the text; turning it off must
			// remove them again.
			Assert.AreEqual(text + "\u00b7\t", box.Text);
			box.SelectionBullet = false;
			Assert.AreEqual(text, box.Text);
		}

		[Test]
		public void ReusedTextBoxLoadingASummaryWithNoGroupDropsItsOldGroup()
		{
			TextBox saved = new TextBox();
			saved.SummaryType = SummaryType.GrandTotal;
			MemoryStream stream = new MemoryStream();
			((IControlLayout)saved).QuickSave(new BinaryWriter(stream));
			TextBox reused = new TextBox();
			reused.SummaryGroup = "CategoryHeader";
			stream.Position = 0;
			((IControlLayout)reused).QuickLoad(new BinaryReader(stream));
			Assert.AreEqual(SummaryType.GrandTotal, reused.SummaryType);
			Assert.IsNull(reused.SummaryGroup);
		}

		[Test]
		public void MiddleAlignedTextCrossingAPageIsCutUnderAWholeLine()
		{
			List<float> cuts = new List<float>();
			foreach (VerticalTextAlignment alignment in new[] { VerticalTextAlignment.Top, VerticalTextAlignment.Middle })
			{
				ActiveReport report = new ActiveReport();
				Section detail = report.Sections.Add(SectionType.Detail, "Detail");
				detail.Height = 0.3f;
				TextBox box = Box("Long", null, 0, 0);
				// Ninety lines in a 0.3 inch detail run past the page, so the text box is cut at
				// the page's end.
				string[] lines = new string[90];
				for (int i = 0; i < lines.Length; i++)
					lines[i] = "Line " + (i + 1);
				box.Text = string.Join("\r\n", lines);
				box.VerticalAlignment = alignment;
				detail.Controls.Add(box);
				report.Run();
				// The first IntersectClip on the page gives the height where the text is cut.
				cuts.Add(float.Parse(Regex.Match(report.Document.Pages[0].ToString(), @"IntersectClip .* Height: ([\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture));
			}
			// the page ends under the same line as for top-aligned text, within a pixel
			Assert.AreEqual(cuts[0], cuts[1], 0.02f);
		}
	}
}

/*
 * NUnit tests that build small reports, rich-text documents, formatting run lists, styles and
 * scripts, and check what they produce. Most report tests go through the same helpers. OrderLines
 * puts one control in a detail section over two order rows. Runs runs the report and parses the
 * first page's text dump into "font:text" entries. Places, TextAt and Tables read positions and
 * page tables out of a rendered page, and Reloaded saves a report's layout and loads it again. The
 * later tests call the formatting, expression and style types directly, with no report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DataDynamics.ActiveReports;
using App.Styling;
using ExpressionEngine;
using NUnit.Framework;

namespace Tests
{
	/// <summary>
	/// Each test builds its own report, document or list, so no test relies on state left by
	/// another.
	/// </summary>
	[TestFixture]
	public class RichTextTests
	{
		/// <summary>
		/// Compiles an expression the way Section does for a DataField "=…", with fields asked for
		/// through GetNamedValue at each evaluation.
		/// </summary>
		private static ExpressionEvaluator Compile(string expression, Hashtable fields)
		{
			// The Hashtable is bound twice: as the named value "rpt", so rpt.Count is its entry
			// count, and by name through the two delegates, which read the table whenever they are
			// called.
			ExpressionEvaluator evaluator = new ExpressionEvaluator(expression);
			evaluator.AddNamedValue("rpt", fields);
			evaluator.CheckNamedItem += delegate(string name) { return fields.ContainsKey(name); };
			evaluator.GetNamedValue += delegate(string name, out object value) { value = fields[name]; };
			// The expression is the assert message, so a failed compile names it; Compile can also
			// throw instead of returning false.
			Assert.IsTrue(evaluator.Compile(), expression);
			return evaluator;
		}

		/// <summary>A report of two order lines (Price, Qty) with one control in its detail.</summary>
		private static ActiveReport OrderLines(ARControl control, object data = null)
		{
			// The control is always renamed "Amount" and sized 4 by 0.5 inside a 0.6 high detail.
			// The two rows give Price*Qty = 2.5*4 = 10 for Alice and 1.5*3 = 4.5 for Bob.
			ActiveReport report = new ActiveReport();
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			control.Name = "Amount";
			control.Size = new System.Drawing.SizeF(4f, 0.5f);
			detail.Controls.Add(control);
			detail.Height = 0.6f;
			System.Data.DataTable table = new System.Data.DataTable();
			table.Columns.Add("Name");
			table.Columns.Add("Price", typeof(decimal));
			table.Columns.Add("Qty", typeof(int));
			table.Rows.Add("Alice", 2.5m, 4);
			table.Rows.Add("Bob", 1.5m, 3);
			// A given data source replaces the table entirely; Places casts DataSource back to
			// DataTable, so it relies on the default.
			report.DataSource = data ?? table;
			return report;
		}

		/// <summary>The font index and text of each text drawn on the report's first page.</summary>
		private static List<string> Runs(ActiveReport report)
		{
			// Runs calls Run itself, so callers pass a report that has not been run, and only page
			// 0 is read.
			report.Run();
			List<string> runs = new List<string>();
			// Text drawn before any SelectFont line gets an empty font index, as ":text".
			string font = "";
			foreach (string line in report.Document.Pages[0].ToString().Split('\n'))
			{
				// Group 1 takes the index from a SelectFont line and group 2 the text of a
				// DrawText line, with or without a digit after DrawText. The lazy match with \r?$
				// drops a trailing carriage return, because the dump is split on '\n' only. Each
				// text is tagged with the last font selected before it, e.g. "1:Alice" after
				// "SelectFont FontIndex: 1".
				Match m = Regex.Match(line, @"^SelectFont FontIndex: (\d+)|^DrawText\d? .* Text: (.*?)\r?$");
				if (m.Groups[1].Success)
					font = m.Groups[1].Value;
				else if (m.Groups[2].Success)
					runs.Add(font + ":" + m.Groups[2].Value);
			}
			return runs;
		}

		[Test]
		public void CalculatedFieldIsEvaluatedForEachRecord()
		{
			// The detail draws 10.0 for Alice and 4.5 for Bob, and the grand total draws 14.5
			// (10.0 + 4.5). IsSubsetOf ignores order and any other text on the page.
			TextBox amount = new TextBox();
			amount.DataField = "=Price*Qty";
			ActiveReport report = OrderLines(amount);
			// a summary of it adds up its value in each record
			TextBox total = new TextBox();
			total.Name = "Total";
			total.DataField = "=Price*Qty";
			total.SummaryType = SummaryType.GrandTotal;
			total.Size = amount.Size;
			report.Sections.InsertReportHF();
			report.Sections[2].Controls.Add(total);
			CollectionAssert.IsSubsetOf(new[] { "0:10.0", "0:4.5", "0:14.5" }, Runs(report));
		}

		[Test]
		public void CalculatedFieldReadsXmlFields()
		{
			// Unlike the DataTable test, the first product is expected as "10", with no decimal
			// place.
			TextBox amount = new TextBox();
			amount.DataField = "=Price*Qty";
			DataDynamics.ActiveReports.DataSources.XMLDataSource source = new DataDynamics.ActiveReports.DataSources.XMLDataSource();
			// Each <line> element is one record, and its Price and Qty child elements are the
			// fields the expression reads.
			source.RecordsetPattern = "//line";
			source.LoadXML("<lines><line><Price>2.5</Price><Qty>4</Qty></line><line><Price>1.5</Price><Qty>3</Qty></line></lines>");
			ActiveReport report = OrderLines(amount, source);
			CollectionAssert.IsSubsetOf(new[] { "0:10", "0:4.5" }, Runs(report));
		}

		[Test]
		public void RtfFieldIsMergedWithEachRecordsValue()
		{
			// With AutoReplaceFields the [!Name] placeholder takes the Name of each record in
			// turn.
			RichTextBox letter = new RichTextBox();
			letter.AutoReplaceFields = true;
			// \fs20 is a 10 point size, since RTF font sizes are in half points. The {\b ...}
			// group makes only the name bold.
			letter.RTF = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 Dear {\b [!Name]}, thank you.\par}";
			ActiveReport report = OrderLines(letter);
			List<string> runs = Runs(report);
			// The bold group gets a font of its own; the text after the group is plain again.
			CollectionAssert.IsSubsetOf(new[] { "0:Dear ", "1:Alice", "0:, thank you.", "1:Bob" }, runs);
			// The placeholder itself must never reach the page, in any record.
			Assert.IsFalse(runs.Exists(delegate(string run) { return run.Contains("[!Name]"); }));
			// the same from its saved layout
			CollectionAssert.AreEqual(runs, Runs(Reloaded(report)));
		}

		/// <summary>The report saved to a layout and loaded again, on the same data.</summary>
		private static ActiveReport Reloaded(ActiveReport report)
		{
			// The layout is written to memory, and the stream is rewound to position 0 so
			// LoadLayout reads it from the start. The loaded report shares the same DataSource
			// object, so both runs see the same records.
			System.IO.MemoryStream layout = new System.IO.MemoryStream();
			report.SaveLayout(layout);
			ActiveReport loaded = new ActiveReport();
			layout.Position = 0;
			loaded.LoadLayout(layout);
			loaded.DataSource = report.DataSource;
			return loaded;
		}

		[Test]
		public void PlainTextWithAnInsertedFieldIsMergedWithEachRecordsValue()
		{
			// The text is read as plain text, so "{as ever}" is literal text, not an RTF group.
			RichTextBox letter = new RichTextBox();
			letter.AutoReplaceFields = true;
			letter.Load(new System.IO.MemoryStream(System.Text.Encoding.ASCII.GetBytes("Dear \r\n{as ever}")), RichTextType.Text);
			// Position 5 is just after "Dear " and before the line break, so the field goes at the
			// end of the first line.
			letter.SelectionStart = 5;
			letter.InsertField("Name");
			// the second record reads the RTF that the first one's text and field were written to
			CollectionAssert.AreEqual(new[] { "0:Dear Alice", "0:{as ever}", "0:Dear Bob", "0:{as ever}" }, Runs(OrderLines(letter)).GetRange(0, 4));
		}

		[Test]
		public void HtmlWithBoldTextAndAListIsDrawn()
		{
			// A single HTML body covers inline bold, italic and underline, a bulleted list, and
			// paragraphs with and without an inline style.
			RichTextBox html = new RichTextBox();
			html.Load(new System.IO.MemoryStream(System.Text.Encoding.ASCII.GetBytes(
				"<html><body><p>Hello <b>bold</b> text <i>it</i>, <u>un</u></p><ul><li>One</li><li>Two</li></ul><p style=\"color: red; font-family: Courier New\">red</p><p>plain</p></body></html>")), RichTextType.Html);
			ActiveReport report = OrderLines(html);
			List<string> runs = Runs(report);
			// the spaces between the runs stay, and each run has its own style only
			CollectionAssert.IsSubsetOf(new[] { "0:Hello", "1: bold", "0: text", "0:One", "0:Two" }, runs);
			DataDynamics.ActiveReports.Document.FontsCollection fonts = report.Document.Pages[0].Fonts;
			// The run's font index is the part before its first ':', and it indexes the page's
			// Fonts to check the style. A run ending in ": it" is the italic text with its leading
			// space. If no run matches, Find returns null and the test fails there.
			Assert.AreEqual(System.Drawing.FontStyle.Italic, fonts[int.Parse(runs.Find(delegate(string run) { return run.EndsWith(": it"); }).Split(':')[0])].Style);
			Assert.AreEqual(System.Drawing.FontStyle.Underline, fonts[int.Parse(runs.Find(delegate(string run) { return run.EndsWith(": un"); }).Split(':')[0])].Style);
			// a paragraph's style colours its own text only
			StringAssert.IsMatch(@"R=255, G=0, B=0\]\r?\n(?:(?!ForeColor|DrawText).*\n)*DrawText.* Text: red", report.Document.Pages[0].ToString());
			StringAssert.IsMatch(@"R=0, G=0, B=0\]\r?\n(?:(?!ForeColor|DrawText).*\n)*DrawText.* Text: plain", report.Document.Pages[0].ToString());
			// its layout holds it as RTF
			CollectionAssert.AreEqual(runs, Runs(Reloaded(report)));
			// Each list item starts with a bullet in a symbol font, on the item's line.
			Assert.AreEqual(runs.IndexOf("0:One") - 1, runs.FindIndex(delegate(string run) { return run.Contains(":\u00b7"); }));
			// The pattern captures the bullet's Top and Width and the Top of the nearest later
			// "One". A width over 0.03 means the bullet takes real space, and tops within 0.1
			// place both on one line.
			Match bullet = Regex.Match(report.Document.Pages[0].ToString(), @"Top: ([\d.]+) Width: ([\d.]+) .* Text: \u00b7.*\n(?:.*\n)*?.*Top: ([\d.]+) .* Text: One");
			Assert.Greater(double.Parse(bullet.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture), 0.03);
			Assert.AreEqual(double.Parse(bullet.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), double.Parse(bullet.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture), 0.1);
		}

		/// <summary>Where each text of the report's first page is drawn (left, top), by its text.</summary>
		private static Dictionary<string, System.Drawing.PointF> Places(RichTextBox box, out DataDynamics.ActiveReports.Document.Page page)
		{
			// Bob's row is removed so the page holds a single record's output; the cast needs the
			// default DataTable data.
			ActiveReport report = OrderLines(box);
			((System.Data.DataTable)report.DataSource).Rows.RemoveAt(1);
			report.Run();
			page = report.Document.Pages[0];
			Dictionary<string, System.Drawing.PointF> places = new Dictionary<string, System.Drawing.PointF>();
			// The dictionary is keyed by text, so when a text is drawn twice, the last position
			// wins.
			foreach (Match m in Regex.Matches(report.Document.Pages[0].ToString(), @"^DrawText\d? Left: ([\d.]+) Top: ([\d.]+) .* Text: (.*?)\r?$", RegexOptions.Multiline))
				places[m.Groups[3].Value] = new System.Drawing.PointF(float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture));
			return places;
		}

		/// <summary>Where the first text of a page-table cell is drawn.</summary>
		private static System.Drawing.PointF TextAt(DataDynamics.ActiveReports.Document.PageCell cell)
		{
			// Only the first DrawText in the cell's own page dump is read. A cell with no text
			// leaves the groups empty, and float.Parse then throws.
			Match m = Regex.Match(cell.Page.ToString(), @"DrawText\d? Left: ([\d.]+) Top: ([\d.]+)");
			return new System.Drawing.PointF(float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture));
		}

		private static List<DataDynamics.ActiveReports.Document.Table> Tables(DataDynamics.ActiveReports.Document.Page page)
		{
			List<DataDynamics.ActiveReports.Document.Table> tables = new List<DataDynamics.ActiveReports.Document.Table>();
			// Only the page's top-level canvas items are searched, in their own order. The tests
			// take tables[i] to be record i's table.
			foreach (DataDynamics.ActiveReports.Document.CanvasItem item in page.CanvasItems)
				if (item is DataDynamics.ActiveReports.Document.Table)
					tables.Add((DataDynamics.ActiveReports.Document.Table)item);
			return tables;
		}

		[Test]
		public void RtfTableIsMergedWithEachRecordsValue()
		{
			// From the second record on the box re-reads the RTF its writer made of the first, which
			// sets some cell paddings (\clpad) and leaves the others to the row; a table may also end the text.
			foreach (string end in new[] { @"\pard After\par}", "}" })
			{
				RichTextBox letter = new RichTextBox();
				letter.AutoReplaceFields = true;
				// [!Name] sits in the first cell, so only A1 changes between records.
				letter.Load(new System.IO.MemoryStream(System.Text.Encoding.ASCII.GetBytes(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 Before\par"
					+ @"\trowd\cellx2000\cellx4000\intbl [!Name]\cell B1\cell\row\trowd\cellx2000\cellx4000\intbl A2\cell B2\cell\row" + end)), RichTextType.Rtf);
				ActiveReport report = OrderLines(letter);
				report.Run();
				List<DataDynamics.ActiveReports.Document.Table> tables = Tables(report.Document.Pages[0]);
				// Each of the two records draws its own table; the message names the variant that
				// failed.
				Assert.AreEqual(2, tables.Count, end);
				string[] names = { "Alice", "Bob" };
				// With the "}" ending there is no "After" text, so after.Count is 0 and the
				// spacing check below is skipped.
				MatchCollection after = Regex.Matches(report.Document.Pages[0].ToString(), @"Top: ([\d.]+) .* Text: After");
				for (int i = 0; i < 2; i++)
				{
					// the text after the table follows it as closely in each record
					if (after.Count > 0)
						Assert.AreEqual(float.Parse(after[0].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) - tables[0].Bounds.Y,
							float.Parse(after[i].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) - tables[i].Bounds.Y, 0.01f);
					// The check covers both records: the second, re-read from written RTF, must
					// lay out like the first.
					DataDynamics.ActiveReports.Document.PageCell a1 = (DataDynamics.ActiveReports.Document.PageCell)tables[i].Rows[0].Cells[0];
					DataDynamics.ActiveReports.Document.PageCell a2 = (DataDynamics.ActiveReports.Document.PageCell)tables[i].Rows[1].Cells[0];
					StringAssert.Contains("Text: " + names[i], a1.Page.ToString());
					// The second row's text starts more than 0.1 below the first row's, so the
					// rows do not overlap.
					Assert.Greater(TextAt(a2).Y, TextAt(a1).Y + 0.1f, names[i]);
					// Cell paddings written out for the second record must not change the table's
					// height.
					Assert.AreEqual(tables[0].Bounds.Height, tables[i].Bounds.Height, 0.001f);
				}
			}
		}

		[Test]
		public void EmDashInAnRtfTableCellIsWrittenApartFromTheTextAfterIt()
		{
			RichTextBox letter = new RichTextBox();
			letter.AutoReplaceFields = true;
			// The space after \emdash only ends the control word, so the cell text reads
			// "[!Name]—x" with no space.
			letter.Load(new System.IO.MemoryStream(System.Text.Encoding.ASCII.GetBytes(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 "
				+ @"\trowd\cellx2000\intbl [!Name]\emdash x\cell\row\pard After\par}")), RichTextType.Rtf);
			ActiveReport report = OrderLines(letter);
			report.Run();
			// the second record reads the RTF its writer made of the first
			DataDynamics.ActiveReports.Document.PageCell cell = (DataDynamics.ActiveReports.Document.PageCell)Tables(report.Document.Pages[0])[1].Rows[0].Cells[0];
			// The em dash and the "x" after it must come out as one text, right after the name.
			StringAssert.Contains("Text: Bob\u2014x", cell.Page.ToString());
		}

		[Test]
		public void TablesOfRtfAndHtmlPutTheirCellsInRowsAndColumns()
		{
			// \cellx2000 and \cellx4000 give the right edges of the two columns in twips; the HTML
			// variant has the same 2 by 2 table.
			RichTextBox rtf = new RichTextBox();
			rtf.Load(new System.IO.MemoryStream(System.Text.Encoding.ASCII.GetBytes(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 Before\par"
				+ @"\trowd\cellx2000\cellx4000\intbl A1\cell B1\cell\row\trowd\cellx2000\cellx4000\intbl A2\cell B2\cell\row\pard After\par}")), RichTextType.Rtf);
			RichTextBox html = new RichTextBox();
			html.Load(new System.IO.MemoryStream(System.Text.Encoding.ASCII.GetBytes(
				"<html><body><p>Before</p><table border=1><tr><td>A1</td><td>B1</td></tr><tr><td>A2</td><td>B2</td></tr></table><p>After</p></body></html>")), RichTextType.Html);
			foreach (RichTextBox box in new[] { rtf, html })
			{
				DataDynamics.ActiveReports.Document.Page page;
				Dictionary<string, System.Drawing.PointF> at = Places(box, out page);
				// the table is drawn into the page as a page table, its cells in table coordinates
				DataDynamics.ActiveReports.Document.Table table = Tables(page)[0];
				Assert.AreEqual(2, table.Rows.Count);
				DataDynamics.ActiveReports.Document.PageCell a1 = (DataDynamics.ActiveReports.Document.PageCell)table.Rows[0].Cells[0];
				DataDynamics.ActiveReports.Document.PageCell b1 = (DataDynamics.ActiveReports.Document.PageCell)table.Rows[0].Cells[1];
				DataDynamics.ActiveReports.Document.PageCell a2 = (DataDynamics.ActiveReports.Document.PageCell)table.Rows[1].Cells[0];
				StringAssert.Contains("Text: A1", a1.Page.ToString());
				StringAssert.Contains("Text: B1", b1.Page.ToString());
				StringAssert.Contains("Text: A2", a2.Page.ToString());
				// each cell's text lies where the page table put the cell (both in table coordinates)
				Assert.AreEqual(b1.Bounds.X, TextAt(b1).X, 0.02f);
				Assert.AreEqual(a2.Bounds.Y, TextAt(a2).Y, 0.02f);
				Assert.AreEqual(a1.Bounds.Y, b1.Bounds.Y, "one row");
				// B1 starts at least 0.15 to the right of A1.
				Assert.Greater(b1.Bounds.X, a1.Bounds.X + 0.15f);
				Assert.AreEqual(a1.Bounds.X, a2.Bounds.X, "one column");
				Assert.Greater(a2.Bounds.Y, a1.Bounds.Y);
				// "Before" lies above the table's top, and "After" lies below the second row's top
				// offset from that top.
				Assert.Less(at["Before"].Y, table.Bounds.Y);
				Assert.Greater(at["After"].Y, table.Bounds.Y + a2.Bounds.Y);
			}
		}

		[Test]
		public void RtfCellsMergeVerticallyAndKeepTheirBorders()
		{
			// \clvmgf opens a vertical merge in A1, which has solid borders on all four sides, and
			// \clvmrg merges the second row's first cell into it. B1 has no border words.
			RichTextBox rtf = new RichTextBox();
			rtf.Load(new System.IO.MemoryStream(System.Text.Encoding.ASCII.GetBytes(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 "
				+ @"\trowd\clvmgf\clbrdrt\brdrs\clbrdrl\brdrs\clbrdrb\brdrs\clbrdrr\brdrs\cellx2000\cellx4000\intbl A1\cell B1\cell\row"
				+ @"\trowd\clvmrg\cellx2000\cellx4000\intbl\cell B2\cell\row\pard After\par}")), RichTextType.Rtf);
			DataDynamics.ActiveReports.Document.Page page;
			Places(rtf, out page);
			DataDynamics.ActiveReports.Document.Table table = Tables(page)[0];
			DataDynamics.ActiveReports.Document.PageCell a1 = (DataDynamics.ActiveReports.Document.PageCell)table.Rows[0].Cells[0];
			DataDynamics.ActiveReports.Document.PageCell b1 = (DataDynamics.ActiveReports.Document.PageCell)table.Rows[0].Cells[1];
			// A1 spans both rows; the cell it covers is left out of the second row
			Assert.AreEqual(1, table.Rows[1].Cells.Count);
			// A1's height covers about two rows, more than 1.9 times B1's height.
			Assert.Greater(a1.Bounds.Height, 1.9f * b1.Bounds.Height);
			StringAssert.Contains("Border Styles, Left Solid Top Solid Right Solid Bottom Solid", a1.Page.ToString());
			StringAssert.Contains("Border Styles, Left None Top None Right None Bottom None", b1.Page.ToString());
		}

		[Test]
		public void CellBackColourIsFilledBeforeItsTextNotOverEarlierLines()
		{
			RichTextBox rtf = new RichTextBox();
			// The colour table's first entry is empty, so \clcbpat1 picks the 255,255,0 entry.
			// \line splits A1 and A2 into two lines inside one cell.
			rtf.RTF = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}{\colortbl;\red255\green255\blue0;}\f0\fs20 "
				+ @"\trowd\clcbpat1\cellx2000\cellx4000\intbl A1\line A2\cell B1\cell\row\pard After\par}";
			DataDynamics.ActiveReports.Document.Page page;
			Places(rtf, out page);
			string cell = ((DataDynamics.ActiveReports.Document.PageCell)Tables(page)[0].Rows[0].Cells[0]).Page.ToString();
			StringAssert.Contains("FillRect", cell);
			// The last fill comes before the first line's text, so no fill is painted over text
			// that is already drawn.
			Assert.Less(cell.LastIndexOf("FillRect"), cell.IndexOf("Text: A1"));
		}

		[Test]
		public void ExpressionOperatorsFollowPrecedenceAndTypes()
		{
			Hashtable fields = new Hashtable();
			fields["A"] = 7;
			fields["Name"] = "x";
			// Multiplication binds first: 7 + 2*5 = 17.
			Assert.AreEqual(17, Compile("A + 2 * 5", fields).GetResult());
			// Two integers divide as integers: 7 / 2 = 3.
			Assert.AreEqual(3, Compile("A / 2", fields).GetResult());
			// 7 > 5 and 7 != 8 both hold, so the conditional gives "yes".
			Assert.AreEqual("yes", Compile("A > 5 && A != 8 ? \"yes\" : \"no\"", fields).GetResult());
			// A field can be named in brackets, and string + int concatenates to "x7".
			Assert.AreEqual("x7", Compile("[Name] + A", fields).GetResult());
			// The cast makes the division floating point: -(7.0) / 2 = -3.5.
			Assert.AreEqual(-3.5, Compile("-(double)A / 2", fields).GetResult());
			Assert.AreEqual(2.0, Compile("System.Math.Sqrt(4)", fields).GetResult());
			// "rpt" is the Hashtable itself, and it holds two entries (A and Name).
			Assert.AreEqual(2, Compile("rpt.Count", fields).GetResult());
		}

		[Test]
		public void FieldNamedAfterAKeywordPrefixIsOneIdentifier()
		{
			Hashtable fields = new Hashtable();
			fields["assets"] = 7;
			// "assets" begins with a keyword's letters but must be read as one field name: 7 + 1 =
			// 8.
			Assert.AreEqual(8, Compile("assets + 1", fields).GetResult());
			// The L suffix reads the literal as a long, which the int range cannot hold.
			Assert.AreEqual(5000000000L, Compile("5000000000L", fields).GetResult());
		}

		[Test]
		public void UnknownIdentifierFailsToCompile()
		{
			// No fields or names are registered, so "Missing" cannot be resolved. Assert.Throws
			// needs exactly Exception, not a subclass.
			ExpressionEvaluator evaluator = new ExpressionEvaluator("Missing + 1");
			Assert.Throws<Exception>(delegate { evaluator.Compile(); });
		}

		[Test]
		public void BackslashBeforeALineFeedInRtfEndsTheParagraph()
		{
			RichTextBox rtf = new RichTextBox();
			// In this regular C# string "\\\n" is a backslash followed by a line feed, which RTF
			// reads as a paragraph end. So "First" and "Second" come out as two texts.
			rtf.RTF = "{\\rtf1\\ansi{\\fonttbl{\\f0 Arial;}}\\f0\\fs20 First\\\nSecond\\par}";
			CollectionAssert.IsSubsetOf(new[] { "0:First", "0:Second" }, Runs(OrderLines(rtf)));
		}

		[Test]
		public void FontNameEndingInAnEscapedByteOfADoubleByteCharsetEndsAtItsSemicolon()
		{
			// the escaped byte is followed by the name's end, or by a control word, not by a trail byte
			foreach (string name in new[] { @"Mincho\'41;", @"Mincho\'41\fprq2;" })
			{
				RichTextBox rtf = new RichTextBox();
				rtf.RTF = @"{\rtf1\ansi{\fonttbl{\f0\fcharset128 " + name + @"}{\f1 Arial;}}\f1\fs20 Hello\par}";
				// "Hello" in Arial is expected at index 0 on the page, since the page lists only
				// the fonts it uses.
				CollectionAssert.Contains(Runs(OrderLines(rtf)), "0:Hello", name);
			}
		}

		[Test]
		public void DoubleByteFontNameAfterASingleByteFontIsDecodedInPairs()
		{
			// The escaped bytes of font 1 must be decoded two at a time in its charset, even after
			// the single-byte Arial, giving two full-width letters before " Mincho".
			App.Documents.Formatting.RichTextDocument doc = new App.Documents.Formatting.RichTextDocument();
			doc.Text = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}{\f1\fcharset128 \'82\'6c\'82\'72 Mincho;}}\f1\fs20 Hello\par}";
			Assert.AreEqual("\uFF2D\uFF33 Mincho", doc.GetFont(1).m_name);
		}

		/// <summary>
		/// The timeout fails the test if reading binary data never ends.
		/// </summary>
		[Test, Timeout(10000)]
		public void BinaryDataIsReadToTheLengthItsBinWordGives()
		{
			RichTextBox rtf = new RichTextBox();
			// \bin2 takes exactly the two bytes "x}" after its delimiting space, so the next '}'
			// closes the header group and " World" joins "Hello" in one text.
			rtf.RTF = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 Hello{\header\bin2 x}} World\par}";
			CollectionAssert.Contains(Runs(OrderLines(rtf)), "0:Hello World");
			// and in a picture
			App.Documents.Formatting.RichTextDocument doc = new App.Documents.Formatting.RichTextDocument();
			// \bin3 takes " x}" plus one more '}' as data; the following '}' closes the picture,
			// which leaves a single \0 between A and B in the text.
			doc.Text = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 A{\pict\wmetafile8\bin3 x}}}B\par}";
			StringAssert.StartsWith("A\0B", doc.GetAllText());
		}

		[Test, Timeout(10000)]
		public void PictureHexDataWithALetterThatIsNoHexDigitIsAnError()
		{
			App.Documents.Formatting.RichTextDocument doc = new App.Documents.Formatting.RichTextDocument();
			// "zz" is not hex, so setting the text throws a LayoutException.
			Assert.Throws<App.Documents.Formatting.LayoutException>(delegate { doc.Text = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 A{\pict\wmetafile8 0a0bzz}B\par}"; });
		}

		[Test]
		public void BracesAndBackslashesOfStyleNamesAndTextAreWrittenEscaped()
		{
			// the long run of braces reaches the writer's line breaks, at either parity
			foreach (string lead in new[] { "", "a" })
			{
				App.Documents.Formatting.RichTextDocument doc = new App.Documents.Formatting.RichTextDocument();
				doc.Text = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}{\stylesheet{\s0 Normal;}{\s1 My\{Style\}\\;}}\f0\fs20 Hello\par\s1 Two\par}";
				doc.InsertTextAt(0, lead + new string('{', 300));
				App.Documents.Formatting.RichTextDocument read = new App.Documents.Formatting.RichTextDocument();
				read.Text = doc.Text;
				Assert.AreEqual(@"My{Style}\", read.Styles[1].Name);
				// Writing the text and reading it back must give the same text and the same style
				// name, with no brace read as RTF.
				Assert.AreEqual(doc.GetAllText(), read.GetAllText(), lead);
			}
		}

		[Test, Timeout(10000)]
		public void PositionInAGapBetweenFormatRunsIsInNoRun()
		{
			// The loop makes four runs of length 5 starting at 0, 10, 20 and 30, so positions 15
			// to 19 lie in a gap.
			App.Documents.Formatting.FormatRunList runs = new App.Documents.Formatting.FormatRunList();
			for (int i = 0; i < 4; i++)
				runs.InsertRun(i * 10, 5, new App.Documents.Formatting.ModifierList(), i);
			Assert.IsNull(runs.FindRunAt(17));
			runs.ShiftForInsert(17, 1);
			Assert.AreEqual(30, runs.FindRunAt(30).RangeStart);
		}

		[Test]
		public void ModifiersARunAlreadyHoldsLeaveTheRunWhole()
		{
			App.Documents.Formatting.FormatRunList runs = new App.Documents.Formatting.FormatRunList();
			App.Documents.Formatting.ModifierList bold = new App.Documents.Formatting.ModifierList();
			// Applying bold over 0–4 of a 10-long run that is already bold could split it into
			// parts. A count of 1 shows it stays one run, and ApplyModifier reports true.
			bold.SetCharBold(true);
			runs.InsertRun(0, 10, bold, 0);
			// a second list with the same bytes is the same modifiers
			App.Documents.Formatting.ModifierList sameBold = new App.Documents.Formatting.ModifierList();
			sameBold.SetCharBold(true);
			int exIndex;
			Assert.IsTrue(runs.ApplyModifier(0, 4, sameBold, out exIndex));
			Assert.AreEqual(1, runs.Count);
		}

		[Test]
		public void ParagraphRunsStayInTextOrderWhenOneIsAddedPastTheLast()
		{
			App.Documents.Formatting.FormattingRunList runs = new App.Documents.Formatting.FormattingRunList();
			// The runs are inserted out of order, with 12 past every earlier one, and must still
			// be kept sorted by position.
			foreach (int cp in new[] { 5, 8, 2, 12 })
				runs.InsertRun(cp, 0, null);
			List<int> positions = new List<int>();
			for (int i = 0; i < runs.GetRunCount(); i++)
				positions.Add(runs.GetRun(i).CharPosition);
			CollectionAssert.AreEqual(new[] { 2, 5, 8, 12 }, positions);
			// Position 7 lies between the runs at 5 and 8, and FindRun gives the one at 8.
			Assert.AreEqual(8, runs.FindRun(7).CharPosition);
		}

		[Test]
		public void TabStopsOfAParagraphRunWithNoModifiersAreRecorded()
		{
			App.Documents.Formatting.FormattingRunList runs = new App.Documents.Formatting.FormattingRunList();
			// A fresh ParaFormat has no tabs, so the one new stop (1440, kind 0) must be recorded
			// as a change on run 0.
			runs.InsertRun(0, 0, null);
			App.Documents.Formatting.ParaFormat para = new App.Documents.Formatting.ParaFormat();
			runs.EmitTabChanges(para, 0, new ArrayList { (short)1440 }, new ArrayList { (byte)0 });
			runs.GetRun(0).Modifiers.ApplyToParagraph(para);
			CollectionAssert.AreEqual(new[] { (short)1440 }, para.m_tabPositions);
		}

		[Test]
		public void TabStopsListedForDeletionLeaveNoneOfThemInTheParagraph()
		{
			App.Documents.Formatting.FormattingRunList runs = new App.Documents.Formatting.FormattingRunList();
			runs.InsertRun(0, 0, null);
			App.Documents.Formatting.ParaFormat para = new App.Documents.Formatting.ParaFormat();
			// The paragraph had stops at 720 and 1440, and the new lists are null, so both stops
			// are listed for deletion.
			para.m_tabPositions = new ArrayList { (short)720, (short)1440 };
			para.m_tabKinds = new ArrayList { (byte)0, (byte)0 };
			runs.EmitTabChanges(para, 0, null, null);
			// a paragraph with the first tab only, and one with both in the other order
			foreach (short[] tabs in new[] { new short[] { 720 }, new short[] { 1440, 720 } })
			{
				App.Documents.Formatting.ParaFormat target = new App.Documents.Formatting.ParaFormat();
				target.m_tabPositions = new ArrayList(tabs);
				// The kinds list gets zero bytes, one per stop, so both lists have the same
				// length.
				target.m_tabKinds = new ArrayList(new byte[tabs.Length]);
				runs.GetRun(0).Modifiers.ApplyToParagraph(target);
				CollectionAssert.IsEmpty(target.m_tabPositions);
				CollectionAssert.IsEmpty(target.m_tabKinds);
			}
		}

		[Test]
		public void RtfTextInAnOemOrMacFontIsReadThroughThatCodePage()
		{
			App.Documents.Formatting.RichTextDocument doc = new App.Documents.Formatting.RichTextDocument();
			// \fcharset255 and \fcharset77 select the OEM and Mac character sets. The expected
			// text is decoded through the current culture's OEM and Mac code pages, so it depends
			// on the machine running the test.
			doc.Text = @"{\rtf1\ansi{\fonttbl{\f0\fcharset255 Terminal;}{\f1\fcharset77 Monaco;}}\f0 a\'82\par\f1 b\'8e\par}";
			System.Globalization.TextInfo info = System.Globalization.CultureInfo.CurrentCulture.TextInfo;
			StringAssert.Contains("a" + System.Text.Encoding.GetEncoding(info.OEMCodePage).GetString(new byte[] { 0x82 }), doc.GetAllText());
			StringAssert.Contains("b" + System.Text.Encoding.GetEncoding(info.MacCodePage).GetString(new byte[] { 0x8e }), doc.GetAllText());
			// and written back through the same code pages
			App.Documents.Formatting.RichTextDocument read = new App.Documents.Formatting.RichTextDocument();
			read.Text = doc.Text;
			Assert.AreEqual(doc.GetAllText(), read.GetAllText());
		}

		[Test]
		public void CellAlignmentLeavesTheStyleOfItsParagraphAsItWas()
		{
			// a centred cell written as the RTF reader writes one, its paragraph with no modifiers of its own
			App.Documents.Formatting.RichTextDocument doc = new App.Documents.Formatting.RichTextDocument();
			doc.ExternalTableStart();
			doc.ExternalInsertTableRow(new App.Documents.Formatting.BoxStyle());
			App.Documents.Formatting.TableCell cell = new App.Documents.Formatting.TableCell();
			cell.Attributes2.Width.Value = 2880f;
			cell.Attributes2.Width.Type = UnitType.Twips;
			doc.ExternalInsertTableCell(cell);
			foreach (char c in "Head")
				doc.ExternalInsertChar(c);
			// The alignment is set on the cell's format after its text and before the cell ends.
			cell.Format.m_alignment = 1;
			doc.ExternalTableCellEnd();
			doc.ExternalTableRowEnd();
			doc.ExternalTableEnd();
			foreach (char c in "After")
				doc.ExternalInsertChar(c);
			doc.ExternalEndParagraph();
			// GetLayoutHeight lays the document out at width 4, and the cell's centring must not
			// be copied into style 0.
			doc.GetLayoutHeight(4f);
			Assert.AreEqual(0, doc.Styles[0].ParagraphProps.m_alignment);
		}

		[Test]
		public void LineAfterARightToLeftLineInACellIsDrawnLeftToRight()
		{
			App.Documents.Formatting.TableCell cell = new App.Documents.Formatting.TableCell(true);
			((ILayoutItem)cell).Bounds = new System.Drawing.RectangleF(0f, 0f, 2f, 1f);
			cell.BackColor = System.Drawing.Color.White;
			System.Drawing.Font font = new System.Drawing.Font("Arial", 10f);
			// The first line added is right-to-left and the second left-to-right, each holding
			// "Hello".
			foreach (byte rightToLeft in new byte[] { 1, 0 })
			{
				App.Documents.Formatting.TextLayout.TextLine line = new App.Documents.Formatting.TextLayout.TextLine();
				line.Height = 0.25f;
				line.Ascent = 0.15f;
				line.RightToLeft = rightToLeft;
				line.AddText("Hello", 0.5f, 0.5f, 0.2f, 0.15f, font, System.Drawing.Color.Black, System.Drawing.Color.Empty);
				cell.Lines.Add(line);
			}
			// The bitmap is 192 by 96 pixels at 96 dpi, twice as wide as high like the cell's 2 by
			// 1 bounds.
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(192, 96);
			bitmap.SetResolution(96f, 96f);
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
				((ILayoutItem)cell).Render(new GraphicsRenderContext(g, System.Drawing.PointF.Empty));
			// the right-to-left line ends at the segment's place, the next line starts there
			int firstDark = -1;
			// The scan looks for the leftmost column with a dark pixel in rows 24 to 47. The break
			// ends only the inner loop; the outer one stops once firstDark is set. If no dark
			// pixel is found, firstDark stays -1 and the assert fails.
			for (int x = 0; x < bitmap.Width && firstDark < 0; x++)
				for (int y = 24; y < 48; y++)
					if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
					{
						firstDark = x;
						break;
					}
			// No ink in the leftmost 48 columns means the second line does not start at the cell's
			// left edge.
			Assert.GreaterOrEqual(firstDark, 48);
		}

		[Test]
		public void TextInsertedInATableMovesItsEndOnce()
		{
			App.Documents.Formatting.ReportTable table = new App.Documents.Formatting.ReportTable();
			table.CurrentPage = 0;
			table.EndPosition = 20;
			App.Documents.Formatting.BoxStyle row = new App.Documents.Formatting.BoxStyle();
			table.Rows.Add(row);
			// The three cells span columns 1–6, 7–12 and 13–18 of a table ending at 20.
			for (int c = 0; c < 3; c++)
			{
				App.Documents.Formatting.TableCell cell = new App.Documents.Formatting.TableCell();
				cell.ColumnStart = 1 + c * 6;
				cell.ColumnEnd = 6 + c * 6;
				row.Cells.Add(cell);
			}
			App.Documents.Formatting.TableCollection tables = new App.Documents.Formatting.TableCollection();
			tables.AddTable(table);
			// Inserting 2 characters at 3, inside the first cell, moves the end from 20 to 22, not
			// by more. It also moves the third cell's start from 13 to 15.
			tables.ShiftContent(3, 2);
			Assert.AreEqual(22, table.EndPosition);
			Assert.AreEqual(15, ((App.Documents.Formatting.TableCell)row.Cells[2]).ColumnStart);
		}

		[Test]
		public void StyleFontFollowsNewStyleText()
		{
			// Font2 must follow the new CssText, 10pt then 20pt, and not keep the font built from
			// the first text.
			ElementStyle style = new ElementStyle("font-size: 10pt", "Normal", null);
			Assert.AreEqual(10f, style.Font2.SizeInPoints);
			style.CssText = "font-size: 20pt";
			Assert.AreEqual(20f, style.Font2.SizeInPoints);
		}

		[Test]
		public void StyleTextIsParsedIntoTheStyleProperties()
		{
			// The properties are read through the IStyleBase interface.
			IStyleBase style = new ElementStyle("font-family: 'Times New Roman'; font-size: 14pt; font-weight: bold; font-style: italic; "
				+ "text-decoration: underline line-through; color: #ff0000; background-color: rgb(0,0,255); text-align: right; vertical-align: middle; ddo-char-set: 0", "Normal", null);
			Assert.AreEqual("Times New Roman", style.FontFamily);
			Assert.AreEqual(14f, style.FontSize);
			Assert.AreEqual(CssFontWeight.Bold, style.FontWeight);
			Assert.AreEqual(CssFontStyle.Italic, style.FontStyle);
			Assert.AreEqual(App.Styling.CssTextDecoration.Underline | App.Styling.CssTextDecoration.LineThrough, style.TextDecoration);
			Assert.AreEqual(System.Drawing.Color.FromArgb(255, 0, 0).ToArgb(), style.Color.ToArgb(), "the interface's Color is the text colour");
			Assert.AreEqual(System.Drawing.Color.FromArgb(0, 0, 255).ToArgb(), style.BackgroundColor.ToArgb(), "and its BackgroundColor the background");
			Assert.AreEqual(CssHorizontalAlign.Right, style.HorizontalAlign);
			Assert.AreEqual(CssVerticalAlign.Middle, style.VerticalAlign);
			// The rebuilt CssText keeps both the parsed alignment and the ddo-char-set property.
			StringAssert.Contains("text-align: right", style.CssText);
			StringAssert.Contains("ddo-char-set: 0", style.CssText);
		}
	
		/// <summary>
		/// The TextBox shows the plain Price field. OrderLines names it "Amount", but the script
		/// reaches it as "amount" through AddNamedItem. A Detail_Format method in the script then
		/// changes its text for each record.
		/// </summary>
		private static List<string> RunScript(string language, string code)
		{
			TextBox amount = new TextBox();
			amount.DataField = "Price";
			ActiveReport report = OrderLines(amount);
			report.AddNamedItem("amount", amount);
			report.ScriptLanguage = language;
			report.Script = code;
			return Runs(report);
		}

		[Test]
		public void CSharpScriptChangesAControlInASectionEvent()
		{
			// The script puts "C# " before each price, giving "C# 2.5" and "C# 1.5".
			CollectionAssert.IsSubsetOf(new[] { "0:C# 2.5", "0:C# 1.5" }, RunScript("C#",
				"public void Detail_Format() { amount.Text = \"C# \" + amount.Text; }"));
		}

		[Test]
		public void VisualBasicScriptChangesAControlInASectionEvent()
		{
			CollectionAssert.IsSubsetOf(new[] { "0:VB 2.5", "0:VB 1.5" }, RunScript("VB.NET",
				"Public Sub Detail_Format()\r\n amount.Text = \"VB \" & amount.Text\r\nEnd Sub"));
		}

		[Test]
		public void ScriptCompileErrorNamesTheScriptLine()
		{
			// The script's second line, after "\r\n", uses a member the TextBox lacks, so
			// compiling fails with a ReportException. Its message must count lines within the
			// script text.
			ReportException e = Assert.Throws<ReportException>(delegate { RunScript("C#", "public void Detail_Format() {\r\n amount.Nothing = 1; }"); });
			StringAssert.Contains("line 2", e.Message);
		}
	}
}

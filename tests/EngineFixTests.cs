/*
 * Checks report engine and chart UI behaviours, one case per test: page size without a printer,
 * what survives SaveLayout and LoadLayout, scripts in VB and C#, image serialization, password
 * errors on URL loads, and the chart designer and wizard. Most tests build the one-label report
 * from OneLabel and change a setting. They then either run it and read the drawn page through
 * EngineTests.Texts or the page's ToString dump, or save the layout, reload it into a new report
 * and compare the two.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Chart;
using DataDynamics.ActiveReports.Chart.Designer;
using Label = DataDynamics.ActiveReports.Label;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class EngineFixTests
	{
		/// <summary>
		/// Builds a report whose only section is a Detail holding a 2 by 0.3 inch label named "Box"
		/// that shows "text"; the script tests reach it by the names "Detail" and "Box", so
		/// renaming either breaks them.
		/// </summary>
		private static ActiveReport OneLabel()
		{
			ActiveReport report = new ActiveReport();
			Section detail = report.Sections.Add(SectionType.Detail, "Detail");
			Label label = new Label();
			label.Name = "Box";
			label.Text = "text";
			label.Size = new System.Drawing.SizeF(2f, 0.3f);
			detail.Controls.Add(label);
			return report;
		}

		[Test]
		public void ReportWithNoPrinterGetsTheLayoutsPaperAndOrientation()
		{
			ActiveReport report = OneLabel();
			// An empty printer name leaves the report with no printer, so the page size has to
			// come from PageSettings alone.
			report.Document.Printer.PrinterName = "";
			report.PageSettings.PaperKind = PaperKind.Legal;
			report.PageSettings.Orientation = PageOrientation.Landscape;
			report.Run();
			Page page = report.Document.Pages[0];
			Assert.AreEqual(PageOrientation.Landscape, page.Orientation);
			// Legal paper is 8.5 by 14 inches, and landscape turns it so the 14 inches run across
			// the page.
			Assert.AreEqual(14f, page.Width, 0.01f);
			Assert.AreEqual(8.5f, page.Height, 0.01f);
			Assert.AreEqual(PaperKind.Legal, report.Document.Printer.PaperKind);
		}

		[Test]
		public void LayoutWithAFixedButUnreadPaperSizeReloadsToTheSamePage()
		{
			ActiveReport report = OneLabel();
			// Turns off the default paper size without setting a size; the reloaded report must
			// still lay out pages as wide as the first one.
			report.PageSettings.DefaultPaperSize = false;
			MemoryStream layout = new MemoryStream();
			report.SaveLayout(layout);
			report.Run();
			ActiveReport loaded = new ActiveReport();
			layout.Position = 0;
			loaded.LoadLayout(layout);
			loaded.Run();
			Assert.AreEqual(report.Document.Pages[0].Width, loaded.Document.Pages[0].Width, 0.01f);
		}

		[Test]
		public void VisualBasicLayoutLoadedFromItsFileRunsItsScript()
		{
			ActiveReport report = OneLabel();
			report.ScriptLanguage = "VB.NET";
			// Detail_Format runs as each detail is formatted and sets the label to "VB " joined
			// with 1 + 2, so "VB 3" on the page shows the script was kept in the file and ran as
			// VB after loading.
			report.Script = "Public Sub Detail_Format()\r\n CType(rpt.Sections(\"Detail\").Controls(\"Box\"), Label).Text = \"VB \" & (1 + 2)\r\nEnd Sub";
			string file = Path.Combine(Path.GetTempPath(), "vb-layout.rpx");
			report.SaveLayout(file);
			ActiveReport loaded = new ActiveReport();
			loaded.LoadLayout(file);
			loaded.Run();
			CollectionAssert.Contains(EngineTests.Texts(loaded.Document.Pages[0]), "VB 3");
		}

		[Test]
		public void CSharpScriptEndingInACommentRuns()
		{
			ActiveReport report = OneLabel();
			// The script's last line is a line comment with no line break after it; finding "C# 3"
			// shows the method before it still ran.
			report.Script = "public void Detail_Format()\r\n{ ((Label)rpt.Sections[\"Detail\"].Controls[\"Box\"]).Text = \"C# \" + (1 + 2); }\r\n// done";
			report.Run();
			CollectionAssert.Contains(EngineTests.Texts(report.Document.Pages[0]), "C# 3");
		}

		[Test]
		public void SectionTwipsSurviveASave()
		{
			ActiveReport report = new ActiveReport();
			// The layout is read from UTF-16 bytes as Encoding.Unicode gives them, and the saved
			// bytes are decoded the same way so the attribute text can be matched verbatim.
			report.LoadLayout(new MemoryStream(System.Text.Encoding.Unicode.GetBytes("<ActiveReportsLayout Version=\"3\"><Sections><Section Type=\"Detail\" Name=\"Detail\" Height=\"300\" ColumnCount=\"2\" ColumnSpacing=\"300\" /></Sections></ActiveReportsLayout>")));
			MemoryStream saved = new MemoryStream();
			report.SaveLayout(saved);
			StringAssert.Contains("Height=\"300\" ColumnCount=\"2\" ColumnSpacing=\"300\"", System.Text.Encoding.Unicode.GetString(saved.ToArray()));
		}

		[Test]
		public void AFontsCharacterSetIsSavedWithTheLayoutAndReadBack()
		{
			ActiveReport report = OneLabel();
			((Label)report.Sections["Detail"].Controls["Box"]).Font = new System.Drawing.Font("Arial", 10f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
			MemoryStream layout = new MemoryStream();
			report.SaveLayout(layout);
			layout.Position = 0;
			ActiveReport loaded = new ActiveReport();
			loaded.LoadLayout(layout);
			Assert.AreEqual(238, ((Label)loaded.Sections["Detail"].Controls["Box"]).Font.GdiCharSet);
		}

		[Test]
		public void StyleBasedOnNormalKeepsNormalsColourAfterASave()
		{
			ActiveReport report = OneLabel();
			report.StyleSheet["Normal"].ForeColor = System.Drawing.Color.Blue;
			// "Big" is based on "Normal" and sets only a font size, so after the reload its colour
			// must still come from Normal's blue.
			report.StyleSheet.Add("Big", "Normal");
			report.StyleSheet["Big"].FontSize = 20f;
			((Label)report.Sections["Detail"].Controls["Box"]).ClassName = "Big";
			MemoryStream layout = new MemoryStream();
			report.SaveLayout(layout);
			layout.Position = 0;
			ActiveReport loaded = new ActiveReport();
			loaded.LoadLayout(layout);
			loaded.Run();
			// The lazy pattern skips the fewest lines after "Name: Box" to reach its first
			// ForeColor entry, which must be pure blue.
			StringAssert.IsMatch(@"Name: Box\r?\n(?:.*\n)*?ForeColor Color: Color \[A=255, R=0, G=0, B=255\]", loaded.Document.Pages[0].ToString());
		}

		[Test]
		public void ImageLoadedFromBytesSavesTheNewPictureGivenToIt()
		{
			MemoryStream png = new MemoryStream();
			new System.Drawing.Bitmap(2, 2).Save(png, System.Drawing.Imaging.ImageFormat.Png);
			png.Position = 0;
			DataDynamics.ActiveReports.Image image = DataDynamics.ActiveReports.Image.FromStream(png);
			System.Drawing.Image old = image.Value;
			// Replacing Value must make the 5 by 3 bitmap the one that is serialized and read
			// back.
			image.Value = new System.Drawing.Bitmap(5, 3);
			MemoryStream saved = new MemoryStream();
			new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(saved, image);
			saved.Position = 0;
			Assert.AreEqual(5, ((DataDynamics.ActiveReports.Image)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(saved)).Width);
			// Reading a property of a disposed System.Drawing.Image throws ArgumentException, so
			// this proves the replaced picture was disposed.
			Assert.Throws<ArgumentException>(delegate { int w = old.Width; }, "the old picture is disposed");
		}

		[Test]
		public void UrlLoadWithAWrongPasswordReportsTheError()
		{
			ActiveReport report = OneLabel();
			report.Run();
			report.Document.Password = "secret";
			string file = Path.Combine(Path.GetTempPath(), "protected-url.rdf");
			// Saved with the password "secret" and opened with "other", so the load must raise
			// DownloadError instead of giving pages.
			report.Document.Save(file);
			Document loaded = new Document();
			loaded.Password = "other";
			Exception error = null;
			ManualResetEvent done = new ManualResetEvent(false);
			loaded.DownloadError += delegate(object sender, UrlErrorEventArgs e) { error = e.Exception; };
			loaded.LoadCompleted += delegate { done.Set(); };
			loaded.LoadUrl = new Uri(file).AbsoluteUri;
			// The URL load runs asynchronously; the test waits up to 20 seconds for LoadCompleted
			// before reading the message caught by the DownloadError handler.
			Assert.IsTrue(done.WaitOne(20000));
			StringAssert.Contains("passwords do not match", error.Message);
		}

		[Test]
		public void ChartDesignerTypeChangeSettlesAndReachesTheChart()
		{
			SharpGraph chart = new SharpGraph();
			chart.ChartAreas.Add(new ChartArea());
			Series series = new Series();
			series.Type = ChartType.Bar2D;
			series.Points.AddXY("a", 10.0);
			series.ChartArea = chart.ChartAreas[0];
			chart.Series.Add(series);
			chart.UIOptions |= UIOptions.ContextCustomize;
			ContextMenu menu = ContextMenuBuilder.CreateContextMenu(chart, series);
			// Starts at -1 because the timer's single tick adds one, so with no resize the count
			// ends at 0; each SizeChanged of the line style bar adds one, and more than four fails
			// the settle check.
			int resizes = -1;
			ChartTests.DriveDialog<ChartDesignerForm>(delegate { menu.MenuItems[0].PerformClick(); }, delegate (ChartDesignerForm designer)
			{
				// a designer tall enough to show the series' properties; the next type in the list, then leave the list
				designer.Size = new System.Drawing.Size(1000, 1000);
				SeriesPage page = ChartTests.Find<SeriesPage>(designer);
				ComboBox types = (ComboBox)ChartTests.Field(page, "comboBoxChartType");
				types.Focus();
				types.SelectedIndex++;
				((Control)ChartTests.Field(page, "textBoxSeriesName")).Focus();
				Control bar = (Control)ChartTests.Field(ChartTests.Find<ToolBarLineStyle>(page), "toolBar");
				bar.SizeChanged += delegate { resizes++; };
				System.Windows.Forms.Timer later = new System.Windows.Forms.Timer();
				later.Interval = 1500;
				// The timer disposes itself on its first tick so it fires once, 1.5 seconds after
				// the type change, and then presses Finish to close the designer.
				later.Tick += delegate { later.Dispose(); resizes++; ((Button)ChartTests.Field(designer, "m_buttonFinish")).PerformClick(); };
				later.Start();
			});
			Assert.That(resizes, Is.InRange(0, 4), "the series' line style bar settles");
			// Moving one entry down from Bar2D must give Bar3D on the chart itself, and the XML
			// written from the chart must name that type too.
			Assert.AreEqual(ChartType.Bar3D, chart.Series[0].Type);
			System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
			xml.AppendChild(xml.CreateElement("Chart"));
			DataDynamics.ActiveReports.Chart.Exchange.Persistence.ToXml(chart, xml.DocumentElement, true);
			StringAssert.Contains("Bar3D", xml.OuterXml);
		}

		[Test]
		public void ChartWizardTypeListFitsItsPane()
		{
			SharpGraph chart = new SharpGraph();
			ChartTests.DriveDialog<DataDynamics.ActiveReports.Chart.Wizard.WizardForm>(delegate { chart.DoCommand(UICommand.Wizard); }, delegate (DataDynamics.ActiveReports.Chart.Wizard.WizardForm wizard)
			{
				Control types = (Control)ChartTests.Field(((Control)ChartTests.Field(wizard, "panelStepForm")).Controls[0], "listBoxChartType");
				// The type list's right edge must not pass the client width of the pane that holds
				// it.
				Assert.LessOrEqual(types.Right, types.Parent.ClientSize.Width);
				wizard.Close();
			});
		}
	}
}

using System;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class EngineFixTests
	{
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
			report.Document.Printer.PrinterName = "";
			report.PageSettings.PaperKind = PaperKind.Legal;
			report.PageSettings.Orientation = PageOrientation.Landscape;
			report.Run();
			Page page = report.Document.Pages[0];
			Assert.AreEqual(PageOrientation.Landscape, page.Orientation);
			Assert.AreEqual(14f, page.Width, 0.01f);
			Assert.AreEqual(8.5f, page.Height, 0.01f);
			Assert.AreEqual(PaperKind.Legal, report.Document.Printer.PaperKind);
		}

		[Test]
		public void VisualBasicLayoutLoadedFromItsFileRunsItsScript()
		{
			ActiveReport report = OneLabel();
			report.ScriptLanguage = "VB.NET";
			report.Script = "Public Sub Detail_Format()\r\n CType(rpt.Sections(\"Detail\").Controls(\"Box\"), Label).Text = \"VB \" & (1 + 2)\r\nEnd Sub";
			string file = Path.Combine(Path.GetTempPath(), "vb-layout.rpx");
			report.SaveLayout(file);
			ActiveReport loaded = new ActiveReport();
			loaded.LoadLayout(file);
			loaded.Run();
			CollectionAssert.Contains(EngineTests.Texts(loaded.Document.Pages[0]), "VB 3");
		}

		[Test]
		public void UrlLoadWithAWrongPasswordReportsTheError()
		{
			ActiveReport report = OneLabel();
			report.Run();
			report.Document.Password = "secret";
			string file = Path.Combine(Path.GetTempPath(), "protected-url.rdf");
			report.Document.Save(file);
			Document loaded = new Document();
			loaded.Password = "other";
			Exception error = null;
			ManualResetEvent done = new ManualResetEvent(false);
			loaded.DownloadError += delegate(object sender, UrlErrorEventArgs e) { error = e.Exception; };
			loaded.LoadCompleted += delegate { done.Set(); };
			loaded.LoadUrl = new Uri(file).AbsoluteUri;
			Assert.IsTrue(done.WaitOne(20000));
			StringAssert.Contains("passwords do not match", error.Message);
		}
	}
}

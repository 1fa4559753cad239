using System.Drawing.Printing;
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
	}
}

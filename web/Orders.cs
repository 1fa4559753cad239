using System.Drawing;
using System.Web;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.DataSources;

namespace WebReports
{
	/// <summary>
	/// The site's compiled report, run by the CompiledReportHandler at
	/// /WebReports/WebReports.Orders.ActiveReport and by the viewer's ReportName: a title and one
	/// line per order of the site's orders.xml.
	/// </summary>
	public class Orders : ActiveReport
	{
		public Orders()
		{
			Section header = Sections.Add(SectionType.PageHeader, "PageHeader");
			Section detail = Sections.Add(SectionType.Detail, "Detail");
			Sections.Add(SectionType.PageFooter, "PageFooter");
			header.Height = detail.Height = 0.3f;
			Label title = new Label();
			title.Name = "Title";
			title.Text = "Compiled orders";
			title.Size = new SizeF(2f, 0.3f);
			header.Controls.Add(title);
			TextBox product = new TextBox();
			product.Name = "Product";
			product.DataField = "Product";
			product.Size = new SizeF(2f, 0.3f);
			detail.Controls.Add(product);
			XMLDataSource orders = new XMLDataSource();
			orders.FileURL = HttpRuntime.AppDomainAppPath + "orders.xml";
			orders.RecordsetPattern = "//order";
			DataSource = orders;
		}
	}
}

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DataDynamics.ActiveReports.Web;

namespace IdeHost
{
	/// <summary>
	/// The web viewer's design-time part (part 015), as the IDE's web page designer loads it:
	///   webdesign project [page]   the page's code file (Default.aspx.cs) opened in its designer view, a
	///                              WebViewer put on it from the toolbox with the designer its attributes
	///                              name; prints the handlers in web.config, the design-time HTML and the
	///                              report classes the ReportName property's drop-down offers
	/// </summary>
	internal static class WebDesign
	{
		internal static int Run(Ide.Dte ide, string[] args)
		{
			Ide.Project project = ide.Solution.Projects[0];
			Ide.DesignerHost host = project.ProjectItems.Item(args.Length > 2 ? args[2] : "Default.aspx.cs").Open(EnvDTE.Constants.vsViewKindDesigner).Host;
			WebViewer viewer = (WebViewer)host.CreateComponent(typeof(WebViewer), "WebViewer1");
			viewer.ID = viewer.Site.Name; // the page's markup names the control
			IDesigner designer = TypeDescriptor.CreateDesigner(viewer, typeof(IDesigner));
			designer.Initialize(viewer);
			foreach (XElement handler in XDocument.Load(Path.Combine(project.Folder, "web.config")).Descendants().Where(e => e.Name.LocalName == "httpHandlers").Elements())
				Console.WriteLine("handler " + handler.Attribute("path")?.Value + " " + handler.Attribute("type")?.Value);
			Console.WriteLine(designer.GetType().GetProperty("DesignTimeHtml").GetValue(designer));
			// the property browser's row for ReportName is the context its drop-down asks
			PropertyGrid browser = new PropertyGrid { PropertySort = PropertySort.Alphabetical, SelectedObject = viewer };
			GridItem reportName = browser.SelectedGridItem.Parent.GridItems["ReportName"];
			TypeConverter.StandardValuesCollection reports = reportName.PropertyDescriptor.Converter.GetStandardValues((ITypeDescriptorContext)reportName);
			Console.WriteLine("ReportName: " + (reports != null ? string.Join(", ", reports.Cast<object>()) : ""));
			return 0;
		}
	}
}

// IDE stand-in (the task pane's part): a report open in a designer view is edited in the report
// designer (004's Design.Designer). That is the "Document" object of the view's document, loaded
// from the report's layout file when first asked for and saved back to it when the view is closed
// with its changes; the layout file's item (Name.rpx) gives the document of the view open on its
// class.
using System;

namespace Ide
{
	public partial class Window
	{
		/// <summary>The report designer on the view's report, once asked for.</summary>
		public object ReportDesigner;

		/// <summary>Writes the component back, then the report designer's report over its layout.</summary>
		private void SaveDocument()
		{
			Host.Save();
			ReportDesigner?.GetType().GetMethod("SaveReport", new[] { typeof(string) }).Invoke(ReportDesigner, new object[] { Host.LayoutFile });
		}
	}

	public partial class Document
	{
		/// <summary>"Document": the report designer of a designer view holding a report; null otherwise.</summary>
		private object DocumentObject(string ModelKind)
		{
			if (ModelKind != "Document" || window.Host == null || !System.IO.File.Exists(window.Host.LayoutFile))
				return null;
			if (window.ReportDesigner == null)
			{
				window.ReportDesigner = Activator.CreateInstance(window.Host.GetType("DataDynamics.ActiveReports.Design.Designer"));
				window.ReportDesigner.GetType().GetMethod("LoadReport", new[] { typeof(string) }).Invoke(window.ReportDesigner, new object[] { window.Host.LayoutFile });
			}
			return window.ReportDesigner;
		}
	}

	public partial class ProjectItem
	{
		/// <summary>For a report's layout file: the designer view open on its class, or null.</summary>
		private Window LayoutWindow
		{
			get { return DTE.OpenWindows.Find(w => w.Host != null && w.Host.LayoutFile == Path); }
		}
	}
}

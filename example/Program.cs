using System;
using System.IO;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Design.Toolbox;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export;

namespace Example
{
	/// <summary>
	/// The start: runs a report layout and shows or exports its document.
	///   preview layout.rpx            runs the layout and shows it in the preview window
	///   view file.rdf                 shows a saved document in the viewer
	///   export layout.rpx out.ext     runs the layout and saves it by extension
	///                                 (rdf, pdf, rtf, xls, htm, mht, txt, tif)
	///   design [layout.rpx]           opens the layout (or a new one) in the report designer
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			if (args.Length > 0 && args[0] == "design")
				return Design(args.Length > 1 ? args[1] : null);
			if (args.Length < 2 || (args[0] == "export" && args.Length < 3))
			{
				Console.Error.WriteLine("usage: Example preview layout.rpx | view file.rdf | export layout.rpx out.ext | design [layout.rpx]");
				return 2;
			}
			switch (args[0])
			{
				case "preview":
					ActiveReport report = Run(args[1]);
					report.Show();
					Application.Run(Application.OpenForms[0]);
					return 0;
				case "view":
					return View(args[1]);
				case "export":
					return Export(Run(args[1]).Document, args[2]);
			}
			Console.Error.WriteLine("unknown command: " + args[0]);
			return 2;
		}

		private static ActiveReport Run(string layout)
		{
			ActiveReport report = new ActiveReport();
			report.LoadLayout(layout);
			report.Run();
			return report;
		}

		/// <summary>The viewer control is looked up by name, so the start builds before the viewer does.</summary>
		private static int View(string file)
		{
			Type viewerType = Type.GetType("DataDynamics.ActiveReports.Viewer.Viewer, Core");
			if (viewerType == null)
			{
				Console.Error.WriteLine("the viewer is not in the build yet");
				return 1;
			}
			Document document = new Document();
			document.Load(file);
			Control viewer = (Control)Activator.CreateInstance(viewerType);
			viewer.Dock = DockStyle.Fill;
			viewerType.GetProperty("Document").SetValue(viewer, document, null);
			Form form = new Form();
			form.Text = Path.GetFileName(file);
			form.Size = new System.Drawing.Size(800, 600);
			form.Controls.Add(viewer);
			Application.Run(form);
			return 0;
		}

		/// <summary>
		/// The designer as a user of the component wires it: the toolbox beside it (a clicked tool
		/// becomes the designer's pending tool), the report explorer and a property grid that
		/// follows the selection, and menus of the designer's own actions.
		/// </summary>
		private static int Design(string layout)
		{
			Designer designer = new Designer();
			designer.Dock = DockStyle.Fill;
			if (layout != null)
				designer.LoadReport(layout);
			Toolbox toolbox = new Toolbox();
			toolbox.Dock = DockStyle.Left;
			toolbox.Width = 120;
			toolbox.ToolClick += delegate(object sender, ToolClickEventArgs e) { designer.ToolBoxItem = e.Tool.Text; };
			designer.ToolboxItemChanged += delegate { toolbox.SelectedToolboxItemUsed(); };
			PropertyGrid grid = new PropertyGrid();
			grid.Dock = DockStyle.Fill;
			ReportExplorer explorer = new ReportExplorer();
			explorer.Dock = DockStyle.Top;
			explorer.Height = 420;
			designer.SelectionChanged += delegate
			{
				object[] selected = new object[designer.Selection.Count];
				for (int i = 0; i < selected.Length; i++)
					selected[i] = designer.Selection[i];
				grid.SelectedObjects = selected;
			};
			Panel side = new Panel();
			side.Dock = DockStyle.Right;
			side.Width = 250;
			side.Controls.AddRange(new Control[] { grid, explorer });

			Form form = new Form();
			form.Text = "Designer";
			form.Size = new System.Drawing.Size(1000, 700);
			form.Controls.AddRange(new Control[] { designer, side, toolbox });
			// The explorer queries the report's fields on a thread and shows them through its
			// window, so it is attached once the window is there.
			form.Load += delegate { explorer.ReportDesigner = designer; };
			MenuItem[] items = { new MenuItem("&File"), new MenuItem("&Edit"), new MenuItem("&Insert"), new MenuItem("F&ormat"), new MenuItem("&Report") };
			items[0].MenuItems.Add("&New", delegate { designer.NewReport(); });
			foreach (DesignerAction action in Enum.GetValues(typeof(DesignerAction)))
			{
				string name = action.ToString();
				int menu = Array.FindIndex(new[] { "File", "Edit", "Insert", "Format" }, name.StartsWith);
				items[menu < 0 ? 4 : menu].MenuItems.Add(name, delegate { designer.ExecuteAction(action); }).Tag = action;
			}
			foreach (MenuItem menu in items)
				menu.Popup += delegate(object sender, EventArgs e)
				{
					foreach (MenuItem item in ((MenuItem)sender).MenuItems)
						if (item.Tag is DesignerAction)
						{
							item.Enabled = designer.QueryActionEnabled((DesignerAction)item.Tag);
							item.Checked = designer.QueryActionChecked((DesignerAction)item.Tag);
						}
				};
			form.Menu = new MainMenu(items);
			Application.Run(form);
			return 0;
		}

		private static int Export(Document document, string output)
		{
			string ext = Path.GetExtension(output).TrimStart('.').ToLowerInvariant();
			if (ext == "rdf")
			{
				document.Save(output);
				return 0;
			}
			string name;
			switch (ext)
			{
				case "pdf": name = "Pdf.PdfExport"; break;
				case "rtf": name = "Rtf.RtfExport"; break;
				case "xls": name = "Xls.XlsExport"; break;
				case "htm": case "html": case "mht": name = "Html.HtmlExport"; break;
				case "txt": name = "Text.TextExport"; break;
				case "tif": case "tiff": name = "Tiff.TiffExport"; break;
				default:
					Console.Error.WriteLine("no exporter for ." + ext);
					return 2;
			}
			// Exporters are looked up by name: each comes online when its part is in the build.
			Type type = Type.GetType("DataDynamics.ActiveReports.Export." + name + ", Core");
			if (type == null)
			{
				Console.Error.WriteLine("the ." + ext + " exporter is not in the build yet");
				return 1;
			}
			object exporter = Activator.CreateInstance(type);
			if (ext == "mht") // one MIME stream: the exporter's Stream overload
				using (Stream stream = File.Create(output))
					type.GetMethod("Export", new[] { typeof(Document), typeof(Stream) }).Invoke(exporter, new object[] { document, stream });
			else
				((IDocumentExport)exporter).Export(document, output);
			return 0;
		}
	}
}

using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Converter;

namespace IdeHost
{
	/// <summary>
	/// The report converter (part 019):
	///   convert folder file...     converts the layout files (of the folder) outside the IDE, as
	///                              ARReportConverter.Convert does; prints each one's Error, or
	///                              whether the converted layout runs to the pages the older one did
	///   convert-project project    converts the project's reports, references and web.config as the
	///                              IDE package's Convert command does (the package stays out of the
	///                              build); the user's click on Convert is played
	/// </summary>
	internal static class Converter
	{
		internal static int Run(Ide.Dte ide, string[] args)
		{
			return args[0] == "convert" ? Convert(ide, args) : ConvertProject(ide, args);
		}

		private static int Convert(Ide.Dte ide, string[] args)
		{
			// the layouts' data files are named relative to their folder
			Directory.SetCurrentDirectory(args[1]);
			ArrayList reports = new ArrayList();
			ArrayList pages = new ArrayList();
			foreach (string file in args.Skip(2))
			{
				reports.Add(Report.GetReport(Path.GetFullPath(file), null, ide.Version, null, null));
				pages.Add(Pages(file));
			}
			ARReportConverter.Convert(reports);
			for (int i = 0; i < reports.Count; i++)
			{
				Report report = (Report)reports[i];
				string after = report.Error == null ? Pages(report.RpxFileName) : null;
				Console.WriteLine(Path.GetFileName(report.RpxFileName) + ": " + (report.Error ?? (after == (string)pages[i] ? "converted; runs to the same pages" : "converted; runs to other pages")));
			}
			return reports.Cast<Report>().Any(r => r.Error != null) ? 1 : 0;
		}

		/// <summary>The pages a layout runs to, null when it does not load.</summary>
		private static string Pages(string layout)
		{
			try
			{
				ActiveReport report = new ActiveReport();
				report.LoadLayout(layout);
				report.Run();
				return string.Join("\n", report.Document.Pages.Cast<DataDynamics.ActiveReports.Document.Page>().Select(p => p.ToString()));
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static int ConvertProject(Ide.Dte ide, string[] args)
		{
			ide.SuppressUI = true;
			Timer click = new Timer { Interval = 200 };
			click.Tick += delegate
			{
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.AcceptButton != null);
				if (form == null)
					return;
				click.Stop();
				Console.WriteLine(form.Text + ": " + string.Join(", ", form.Controls.OfType<ListBox>().First().Items.Cast<string>().Select(Path.GetFileName)));
				form.AcceptButton.PerformClick();
			};
			click.Start();
			ARReportConverter converter = new ARReportConverter(ide.Com, ide.UIService);
			converter.RunConverter();
			converter.Dispose();
			string webConfig = Path.Combine(ide.Solution.Projects[0].Folder, "web.config");
			if (File.Exists(webConfig))
				Console.WriteLine(File.ReadAllText(webConfig));
			return 0;
		}
	}
}

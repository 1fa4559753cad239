using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using Microsoft.Win32;

namespace IdeHost
{
	/// <summary>
	/// Plays the IDE's part for the IDE's entries: opens the stand-in IDE (stubs/Ide) over a project
	/// folder, with the product installed, calls one entry as the IDE would, and quits the IDE
	/// (saving what is open). Each command is
	/// one line below; its code stands in its own file.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: IdeHost command project-folder ... (commands: new, access, noaccess, convert, convert-project, taskpane, webdesign)");
				return 2;
			}
			Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Data Dynamics\ActiveReports for .Net 3.0").SetValue("InstallPath", AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
			Ide.Dte ide = new Ide.Dte(args[1]);
			Timer answer = new Timer { Interval = 200 };
			answer.Tick += delegate { Answer(); };
			answer.Start();
			int result = Run(ide, args);
			ide.Quit();
			Show(ide.Solution.Projects[0]);
			return result;
		}

		/// <summary>Answers a message box on top OK, printing its text.</summary>
		private static void Answer()
		{
			Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
			if (top != null && top.GetType().Name == "MessageBoxForm")
			{
				Console.WriteLine("message: " + top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(top));
				top.DialogResult = DialogResult.OK;
			}
		}

		/// <summary>The project after the entry: its items and references; each report layout's sections and controls.</summary>
		private static void Show(Ide.Project project)
		{
			foreach (Ide.ProjectItem item in project.ProjectItems.List)
			{
				Console.WriteLine("item " + item.Name);
				if (Path.GetExtension(item.Name) != ".rpx")
					continue;
				ActiveReport report = new ActiveReport();
				report.LoadLayout(item.Path);
				foreach (Section section in report.Sections)
					Console.WriteLine("  " + section.Name + ": " + string.Join(", ", section.Controls.Cast<ARControl>().Select(c => c.GetType().Name + " " + c.Name)));
			}
			foreach (Ide.Reference reference in project.VsProject.References.List)
				Console.WriteLine("reference " + reference.Name + " " + reference.Path);
		}

		private static int Run(Ide.Dte ide, string[] args)
		{
			switch (args[0])
			{
				case "new": return ItemWizards.NewItem(ide, args);
				case "access": return ItemWizards.AccessImport(ide, args, true);
				case "noaccess": return ItemWizards.AccessImport(ide, args, false);
				case "convert": case "convert-project": return Converter.Run(ide, args);
				case "taskpane": return TaskPaneHost.Run(ide, args);
				case "webdesign": return WebDesign.Run(ide, args);
			}
			Console.Error.WriteLine("unknown command: " + args[0]);
			return 2;
		}
	}
}

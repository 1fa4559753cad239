using System;
using System.IO;
using System.Linq;
using DataDynamics.ActiveReports.Wizard;
using Microsoft.Win32;

namespace IdeHost
{
	/// <summary>
	/// The item wizards (part 023), as the IDE's Add New Item dialog runs them:
	///   new project [Name.cs]                   the "ActiveReports File" item: the report class from its template, the references
	///   access project [database [report...]]   the "ActiveReports Access Import" item with Access installed; with a
	///                                           database, the user's choices at the wizard's pages are played (User.cs)
	///   noaccess project                        the same item where Access is not installed
	/// </summary>
	internal static class ItemWizards
	{
		private const string NewReport = @"Local Project Items\ActiveReports File";
		private const string AccessReports = @"Local Project Items\ActiveReports Access Import";
		private const string AccessKey = @"SOFTWARE\Microsoft\Office\11.0\Access\InstallRoot";

		internal static int NewItem(Ide.Dte ide, string[] args)
		{
			ide.ItemWizards[NewReport] = new NewItemWizard();
			ide.ItemOperations.AddNewItem(NewReport, args.Length > 2 ? args[2] : "");
			return 0;
		}

		internal static int AccessImport(Ide.Dte ide, string[] args, bool installed)
		{
			if (installed)
				Registry.LocalMachine.CreateSubKey(AccessKey).SetValue("Path", AppDomain.CurrentDomain.BaseDirectory);
			else
				Registry.LocalMachine.DeleteSubKeyTree(AccessKey, false);
			ide.ItemWizards[AccessReports] = new NewItemAccessWizard();
			if (args.Length > 2 || !installed)
				User.Play(args.Length > 2 ? Path.GetFullPath(args[2]) : null, args.Skip(3).ToArray());
			ide.ItemOperations.AddNewItem(AccessReports, "");
			return 0;
		}
	}
}

using EnvDTE;
using System.IO;
using Microsoft.Win32;
using DataDynamics.VS2003.WizardLibrary;

namespace DataDynamics.ActiveReports.Wizard
{
	/// <summary>
	/// A wizard to convert Access reports into ActiveReports.
	/// </summary>
	[System.Runtime.InteropServices.ProgIdAttribute("ActiveReport.Wizard.NewItemAccess.VS2003")]
	[System.Runtime.InteropServices.GuidAttribute("4613A1B3-69CB-4009-9E4A-E47F715F844F")]
	public class NewItemAccessWizard : WizardLibrary
	{
		private string[] selectedReports = null; // a list of reports for the wizard to convert
		private FileInfo databaseFile = null; // the location of the database to open

		/// <summary>
		/// Creates a new AccessWizard
		/// </summary>
		public NewItemAccessWizard ()
		{
			// Next stays disabled until a report is checked on the first page.
			NextButton.Enabled = false;
		}

		/// <summary>
		/// Override for Execute
		/// </summary>
		/// <param name="applicationObject"></param>
		public override void Execute (EnvDTE.DTE applicationObject)
		{
			Title = Globalization.Globals.GetString("AccessTitle","ActiveReport Access Wizard");
			if(AccessInstalled() == true)
			{
				// Pages are shown in the order added: the database and reports are picked first,
				// then the second page.
				AddPage(new AccessPageOne());
				AddPage(new AccessPageTwo());
			}
			else
			{
				// Without Access only the notice page is added, so no database is ever opened.
				AddPage(new AccessPageCancel());
			}
		}

		/// <summary>
		/// Determines if Access is installed on the system by querying the registry.
		/// </summary>
		/// <returns>true if Access is installed, false otherwise</returns>
		private bool AccessInstalled()
		{
			RegistryKey LMachine = Microsoft.Win32.Registry.LocalMachine;
			
			// Test versions 8.0 - 12.0 of Access's registry subkey
			for(int i=8; i<13; i++)
			{
				// OpenSubKey returns null when the key is missing. The first version found ends
				// the search, and any version outside 8.0 to 12.0 counts as not installed.
				RegistryKey AccessKey = LMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\" + i.ToString() + ".0" + @"\Access\InstallRoot");
				if(AccessKey != null)
				{
					AccessKey.Close();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Contains the reports that should be exported as defined in AccessPageOne.
		/// </summary>
		public string[] SelectedReports
		{
			get
			{
				return this.selectedReports;
			}
			set
			{
				// The comparison is by reference, so every new array is stored.
				if(value != this.selectedReports)
				{ 
					this.selectedReports = value;
				}
			}
		}

		/// <summary>
		/// Get/Set the database file to export reports from
		/// </summary>
		public FileInfo DatabaseFile
		{
			get
			{
				return this.databaseFile;
			}
			set
			{
				// The comparison is by reference, so every new FileInfo is stored, even one for
				// the same path.
				if(value != this.databaseFile)
				{
					databaseFile = value;
				}
			}
		}
	}
}

using System;
using System.Configuration;
using System.IO;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// Microsoft Access with one database open, started through its automation object (ProgID
	/// Access.Application); the appSetting "Access.Application" may name the type that stands for it
	/// where there is no COM class lookup.
	/// </summary>
	public class AccessApplication : AccessObject
	{
		private const int acViewDesign = 1;
		private const int acReport = 3;
		private const int acSaveNo = 2;

		private AccessApplication(object application) : base(application) {}

		public static AccessApplication OpenDatabase(FileInfo databaseFile)
		{
			string setting = ConfigurationManager.AppSettings["Access.Application"];
			Type accessType = setting != null ? Type.GetType(setting, true) : Type.GetTypeFromProgID("Access.Application", true);
			AccessApplication access = new AccessApplication(Activator.CreateInstance(accessType));
			AccessHelper.CallMethod(access.accessObject, "OpenCurrentDatabase", new object[] {databaseFile.FullName, false});
			return access;
		}

		/// <summary>Opens the report in design view; a report the database lacks throws AccessWrapperException.</summary>
		public AccessReport OpenReport(string reportName)
		{
			AccessHelper.CallMethod(Get("DoCmd"), "OpenReport", new object[] {reportName, acViewDesign});
			return new AccessReport(AccessHelper.GetProperty(Get("Reports"), "Item", new object[] {reportName}));
		}

		public void CloseReport(string reportName)
		{
			AccessHelper.CallMethod(Get("DoCmd"), "Close", new object[] {acReport, reportName, acSaveNo});
		}

		/// <summary>The names of the database's reports.</summary>
		public string[] GetReportList()
		{
			object allReports = AccessHelper.GetProperty(Get("CurrentProject"), "AllReports");
			string[] reports = new string[(int)AccessHelper.GetProperty(allReports, "Count")];
			for (int i = 0; i < reports.Length; i++)
				reports[i] = (string)AccessHelper.GetProperty(AccessHelper.GetProperty(allReports, "Item", new object[] {i}), "Name");
			return reports;
		}

		/// <summary>Closes the database and quits Access.</summary>
		public override void Dispose()
		{
			if (accessObject != null)
			{
				AccessHelper.CallMethod(accessObject, "CloseCurrentDatabase");
				AccessHelper.CallMethod(accessObject, "Quit");
			}
			base.Dispose();
		}
	}
}

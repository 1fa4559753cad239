/*
 * Drives the designer's wizards without their dialogs. A database-wizard model is filled in by
 * hand and turned into a report, an Access report is converted from a sample database, and an
 * external IDE host is started to add a blank report. The reports are checked for their SQL, their
 * sections and controls, a save-and-load round trip and a run.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Wizards;
using DataDynamics.ActiveReports.Wizards.AccessImport;
using DataDynamics.ActiveReports.Wizards.DataBaseWizard;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class TaskPaneTests
	{
		/// <summary>The task pane's part for its plug-ins: a new report as the designer opens one.</summary>
		private class Host : IPlugInHost
		{
			/// <summary>
			/// Each report the wizards build on starts with a detail section, then a page header
			/// and footer pair, and CurrentReport returning null leaves no open report to build
			/// into.
			/// </summary>
			public object NewReport(string name)
			{
				ActiveReport report = new ActiveReport();
				report.Sections.Add(SectionType.Detail, "Detail");
				report.Sections.InsertPageHF();
				return report;
			}

			public object CurrentReport() { return null; }
		}

		/// <summary>
		/// Registers a table in the data source the wizard model reads its tables from, with every
		/// named field typed as string.
		/// </summary>
		private static void AddTable(ReportDBGeneration model, string name, params string[] fields)
		{
			WizTableDef table = new WizTableDef(name, false);
			foreach (string field in fields)
				table.Fields.Add(new SelectedField(name, field, DbType.String), 0);
			model.oDataSource.tableDefs.Add(table);
		}

		[Test]
		public void DatabaseWizardBuildsTheGroupedSortedReportFromTheChosenFields()
		{
			ReportDBGeneration model = new ReportDBGeneration();
			model.oDataSource.connectionStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=shop.mdb";
			AddTable(model, "Customers", "CustomerID", "Name", "Country");
			AddTable(model, "Orders", "OrderID", "CustomerID", "Amount");
			model.AddSelectedField("Country", "Customers", 1);
			model.AddSelectedField("Name", "Customers", 1);
			// Selecting all of Orders brings in OrderID, CustomerID and Amount. Removing
			// Orders.CustomerID leaves the SELECT list Country, Name, OrderID, Amount, in the
			// order asserted below.
			model.AddSelectAll("Orders", 1, new System.Windows.Forms.ListBox());
			model.SelectedFields.Remove("Orders.CustomerID");
			model.SelectedRelations.Add("Customers", "Orders", "CustomerID", "CustomerID", "r", "[Customers].[CustomerID] = [Orders].[CustomerID]");
			// Grouping on Country puts it first in ORDER BY, ahead of the descending Amount sort
			// set in the first sort slot.
			model.GroupFields.Add(model.SelectedFields["Customers.Country"], 0);
			model.aSortFields[0].sName = "Orders.Amount";
			model.aSortFields[0].iPos = 4;
			model.aSortFields[0].bAsc = false;
			model.style = 3;
			model.title = "Orders by Country";

			ActiveReport report = model.CreateReportDesigner(new Host()).Single();

			Assert.AreEqual("SELECT [Customers].[Country], [Customers].[Name], [Orders].[OrderID], [Orders].[Amount] FROM [Customers], [Orders] WHERE [Customers].[CustomerID] = [Orders].[CustomerID] ORDER BY [Customers].[Country], [Orders].[Amount] DESC",
				((OleDBDataSource)report.DataSource).SQL);
			MemoryStream layout = new MemoryStream();
			// Saving and reloading the layout checks that the generated sections and controls
			// survive serialization, not only the in-memory report.
			report.SaveLayout(layout);
			layout.Position = 0;
			report = new ActiveReport();
			report.LoadLayout(layout);
			// Labels give their text and other controls their data field, so the trailing space in
			// PageHeader comes from a control whose data field is empty.
			Assert.AreEqual(new[] { "ReportHeader: Orders by Country", "PageHeader: Name OrderID Amount ", "GroupHeader1: Country", "Detail: Name OrderID Amount", "GroupFooter1: ", "PageFooter: ", "ReportFooter: " },
				report.Sections.Cast<Section>().Select(s => s.Name + ": " + string.Join(" ", s.Controls.Cast<ARControl>().Select(c => c is Label ? ((Label)c).Text : c.DataField))));
			Assert.AreEqual("Country", ((GroupHeader)report.Sections["GroupHeader1"]).DataField);
			Assert.AreEqual(18f, ((Label)report.Sections["ReportHeader"].Controls[0]).Font.Size);

			DataTable rows = new DataTable();
			foreach (string column in new[] { "Country", "Name", "OrderID", "Amount" })
				rows.Columns.Add(column);
			// Two Chile rows and one Peru row make two groups, which still fit on one page.
			rows.Rows.Add("Chile", "Ana", "2", "30");
			rows.Rows.Add("Chile", "Ana", "1", "10");
			rows.Rows.Add("Peru", "Luis", "3", "20");
			report.DataSource = rows;
			report.Run();
			Assert.AreEqual(1, report.Document.Pages.Count);
		}

		[Test]
		public void AccessImportCopiesAReportsSectionsAndControls()
		{
			// the setting naming the Access stand-in (App.config), given again where the HTML export's System.Web took over the configuration
			if (System.Configuration.ConfigurationManager.AppSettings["Access.Application"] == null)
				System.Configuration.ConfigurationManager.AppSettings["Access.Application"] = "Access.Application, Access";
			// Goes four levels up from the test output directory to the sample database kept with
			// the example IDE.
			string database = Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..", "..", "..", "example", "ide", "Sales.mdb");

			// Converts only the report named "Customer List", using the "Default (ANSI)" setting,
			// into a single ActiveReport.
			ActiveReport report = new ReportGeneration().ConvertReports(new Host(), new Step4(), new ArrayList { "Customer List" }, "Default (ANSI)", database).Single();

			Assert.AreEqual(new[] { "ReportHeader: Label Picture", "PageHeader: Label Label Line", "Detail: TextBox TextBox", "PageFooter: TextBox", "ReportFooter: " },
				report.Sections.Cast<Section>().Select(s => s.Name + ": " + string.Join(" ", s.Controls.Cast<ARControl>().Select(c => c.GetType().Name))));
			Assert.AreEqual("Customer List", ((Label)report.Sections["ReportHeader"].Controls["Title"]).Text);
			Assert.AreEqual("City", report.Sections["Detail"].Controls["City"].DataField);
			Assert.AreEqual(0.25f, report.Sections["PageFooter"].Height, 0.001);
			Assert.AreEqual("Select * From [Customers]", ((OleDBDataSource)report.DataSource).SQL);

			// the report's module, kept as a C# comment (the script language the report has), leaves a script that compiles
			StringAssert.EndsWith("End Sub*/", report.Script);
			// An empty table is enough, because the run only needs the converted script and layout
			// to compile and lay out one page.
			report.DataSource = new DataTable();
			report.Run();
			Assert.AreEqual(1, report.Document.Pages.Count);
		}

		[Test]
		public void BlankReportLinkAddsTheReportUnderACommaDecimalLocale()
		{
			// A fresh GUID folder for each run keeps files from earlier runs from changing the
			// added item's name.
			string folder = Path.Combine(Path.GetTempPath(), "TaskPaneTests", System.Guid.NewGuid().ToString("N"), "Shop");
			Directory.CreateDirectory(folder);
			string root = Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..", "..", "..");
			string host = Path.Combine(root, "example", "ide", "bin", "Debug", "net48", "IdeHost.exe");
			string plugIns = Path.Combine(root, "build", "PlugIns", "bin", "Debug", "net48");
			var start = new System.Diagnostics.ProcessStartInfo("mono", "\"" + host + "\" taskpane \"" + folder + "\" \"" + plugIns + "\" \"Blank Report\"") { UseShellExecute = false, RedirectStandardOutput = true };
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			// A German locale makes the comma the decimal separator inside the host process.
			start.EnvironmentVariables["LANG"] = start.EnvironmentVariables["LC_ALL"] = "de_DE.UTF-8";
			using (var run = System.Diagnostics.Process.Start(start))
			{
				// Reading the output asynchronously before waiting keeps the child from blocking
				// on a full stdout pipe while this side waits for it to exit.
				var output = run.StandardOutput.ReadToEndAsync();
				// Waits up to 60 seconds and kills the host if it has not ended, so a hung pane
				// cannot hold the test run open.
				bool ended = run.WaitForExit(60000);
				if (!ended)
					run.Kill();
				Assert.IsTrue(ended, "the host waits on the pane");
				StringAssert.Contains("item ActiveReportsFile1.rpx", output.Result);
			}
		}
	}
}

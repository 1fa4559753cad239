/*
 * Tests the report wizards against a project folder that each test creates afresh. Some tests run
 * the new-item wizard, either in process or through a separate host executable under Mono. Others
 * import Access reports, given as a database file or as a small text export, into a report class's
 * layout. Each import opens the class in the designer, converts the report, saves it and loads the
 * saved .rpx back for checks. The last two tests drive private controls and handlers of the
 * database wizard's forms through reflection and check the relations and grouping levels that
 * result.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Wizard;
using EnvDTE;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class WizardTests
	{
		/// <summary>
		/// Project folder for the current test; MakeProject sets it before every test, so no two
		/// tests share files.
		/// </summary>
		private string folder;

		[SetUp]
		public void MakeProject()
		{
			// A new GUID directory each run keeps tests apart; the last segment, Shop, is the
			// namespace the generated code is expected to use.
			folder = Path.Combine(Path.GetTempPath(), "WizardTests", Guid.NewGuid().ToString("N"), "Shop");
			Directory.CreateDirectory(folder);
			// The reference paths that the new-item test expects both begin with this InstallPath
			// value.
			Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Data Dynamics\ActiveReports for .Net 3.0").SetValue("InstallPath", "/opt/ar");
			// the setting naming the Access stand-in (App.config), given again where the HTML export's System.Web took over the configuration
			if (System.Configuration.ConfigurationManager.AppSettings["Access.Application"] == null)
				System.Configuration.ConfigurationManager.AppSettings["Access.Application"] = "Access.Application, Access";
		}

		[Test]
		public void NewItemWizardWritesTheReportClassFromItsTemplateAndAddsTheReferences()
		{
			// The IDE object is built over the fresh folder; the test uses its first project as
			// the target of the wizard.
			Ide.Dte ide = new Ide.Dte(folder);
			Ide.Project project = ide.Solution.Projects[0];

			// The item name Sales.cs gives the class name Sales, and the layout is loaded from a
			// resource named namespace, class and .rpx (Shop.Sales.rpx).
			wizardResult result = ide.ItemOperations.RunWizard(new NewItemWizard(), project.ProjectItems, folder, "Sales.cs");

			Assert.AreEqual(wizardResult.wizardResultSuccess, result);
			string code = File.ReadAllText(Path.Combine(folder, "Sales.cs"));
			StringAssert.Contains("namespace Shop", code);
			StringAssert.Contains("public class Sales : DataDynamics.ActiveReports.ActiveReport", code);
			StringAssert.Contains("this.LoadLayout(this.GetType(), \"Shop.Sales.rpx\");", code);
			// Order matters here: the report library comes before the viewer, and both are built
			// from the InstallPath set in MakeProject.
			CollectionAssert.AreEqual(new[] { "/opt/ar/ActiveReports3.dll", "/opt/ar/ActiveReports.Viewer3.dll" }, project.VsProject.References.List.Select(r => r.Path));
		}

		[Test]
		public void HostEndsARunWhoseWizardRefusesTheClassNameWithTheWizardsMessage()
		{
			// Walks four levels up from the test output directory to reach the example host's
			// build output.
			string host = Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..", "..", "..", "example", "ide", "bin", "Debug", "net48", "IdeHost.exe");
			// The item name begins with a digit, so it is not a valid C# identifier; the host is
			// expected to print the wizard's refusal rather than wait forever.
			var start = new System.Diagnostics.ProcessStartInfo("mono", "\"" + host + "\" new \"" + folder + "\" 9Lives.cs") { UseShellExecute = false, RedirectStandardOutput = true };
			// MONO_IOMAP=all has Mono accept paths that differ in case or use backslashes.
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (var run = System.Diagnostics.Process.Start(start))
			{
				// Standard output is read asynchronously before waiting, so a full output pipe
				// cannot block the host and turn the run into a timeout.
				var output = run.StandardOutput.ReadToEndAsync();
				// Waits up to 60000 ms (one minute); a host still running is killed so that it
				// does not outlive the test.
				bool ended = run.WaitForExit(60000);
				if (!ended)
					run.Kill();
				Assert.IsTrue(ended, "the host waits on the wizard");
				StringAssert.Contains("message: Invalid identifier: 9Lives.cs", output.Result);
			}
		}

		/// <summary>The item wizard's import of an Access report of <paramref name="database"/> (Sales.mdb by default) into the layout of report class <paramref name="name"/>, loaded back.</summary>
		private ActiveReport Import(string name, string accessReport, string database = null)
		{
			// Writes an empty report class so the project has an item to open in the designer; the
			// class name must match the layout file that is read back below.
			File.WriteAllText(Path.Combine(folder, name + ".cs"), "namespace Shop { public class " + name + " : DataDynamics.ActiveReports.ActiveReport { } }");
			Ide.Dte ide = new Ide.Dte(folder);
			// The designer view's Object is the designer host that ReportGenerator writes the
			// converted sections and controls into.
			EnvDTE.Window window = ide.Solution.Projects[0].ProjectItems.Item(name + ".cs").Com.Open(Constants.vsViewKindDesigner);
			database = database ?? Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..", "..", "..", "example", "ide", "Sales.mdb");

			// Conversion must finish before the window closes, because closing with
			// vsSaveChangesYes is what writes name.rpx next to the class.
			new ReportGenerator((System.ComponentModel.Design.IDesignerHost)window.Object, accessReport, new FileInfo(database)).ConvertReport();
			window.Close(vsSaveChanges.vsSaveChangesYes);

			// The layout is loaded into a new report from the saved file, so the checks see what
			// was stored, not the designer's live objects.
			ActiveReport report = new ActiveReport();
			report.LoadLayout(Path.Combine(folder, name + ".rpx"));
			return report;
		}

		[Test]
		public void AccessReportConvertsToALayoutWithItsSectionsAndControlsThatRuns()
		{
			ActiveReport report = Import("SalesByCountry", "Sales By Country");
			// Each entry is a section name and the type names of its controls in order; the empty
			// PageFooter still appears, as "PageFooter: ".
			Assert.AreEqual(new[] { "PageHeader: Label", "GroupHeader1: Shape TextBox Picture", "Detail: TextBox TextBox", "GroupFooter1: TextBox SubReport PageBreak", "PageFooter: " },
				report.Sections.Cast<Section>().Select(s => s.Name + ": " + string.Join(" ", s.Controls.Cast<ARControl>().Select(c => c.GetType().Name))));
			// The group total sums per group, not over the whole report.
			TextBox total = (TextBox)report.Sections["GroupFooter1"].Controls["CountryTotal"];
			Assert.AreEqual(SummaryFunc.Sum, total.SummaryFunc);
			Assert.AreEqual(SummaryRunning.Group, total.SummaryRunning);
			// Widths are in inches, so the tolerance of 0.001 allows only rounding.
			Assert.AreEqual(1f, ((TextBox)report.Sections["Detail"].Controls["ExtendedPrice"]).Size.Width, 0.001);
			Assert.AreEqual(8.27f, report.PageSettings.PaperWidth, 0.01);

			DataTable rows = new DataTable();
			rows.Columns.Add("Country");
			rows.Columns.Add("ProductName");
			rows.Columns.Add("ExtendedPrice", typeof(decimal));
			rows.Rows.Add("Chile", "Tea", 4.5m);
			// The Customers subreport is taken out before the run, so the one table built above is
			// the report's only data.
			report.Sections["GroupFooter1"].Controls.Remove(report.Sections["GroupFooter1"].Controls["Customers"]);
			// One row, for one country, gives one group, and the run must fit on one page.
			report.DataSource = rows;
			report.Run();
			Assert.AreEqual(1, report.Document.Pages.Count);
		}

		[Test]
		public void AccessSectionsThatCanGrowButNotShrinkStillGrow()
		{
			string database = Path.Combine(folder, "Notes.mdb");
			// Writes the report in text form under an .mdb name. Sizes are in twips, 1440 to an
			// inch, so the 2880-wide text box is 2 inches. FormHeader and Section carry CanGrow,
			// but neither section sets CanShrink.
			File.WriteAllLines(database, new[] { "Report =\"Notes\"", "Begin Report", "RecordSource =\"Notes\"",
				"Begin FormHeader", "Height =360", "CanGrow =True", "End", "Begin Section", "Height =300", "CanGrow =True",
				"Begin TextBox", "Name =\"Note\"", "ControlSource =\"Note\"", "Width =2880", "Height =300", "CanGrow =True", "End", "End", "End" });

			ActiveReport report = Import("Notes", "Notes", database);

			Assert.IsTrue(report.Sections["Detail"].CanGrow);
			Assert.IsFalse(report.Sections["Detail"].CanShrink);
			// The Access FormHeader arrives as the report header, and exactly one such section is
			// expected.
			Assert.IsTrue(report.Sections.Cast<Section>().Single(s => s is ReportHeader).CanGrow);
		}

		[Test]
		public void AccessReportThatFailsToConvertGivesItsErrorToTheCaller()
		{
			string database = Path.Combine(folder, "Broken.mdb");
			// The only control is an image whose Picture file is not in the folder, which is what
			// makes the conversion throw.
			File.WriteAllLines(database, new[] { "Report =\"Broken\"", "Begin Report", "RecordSource =\"Customers\"", "Begin Section", "Height =300",
				"Begin Image", "Name =\"Logo\"", "Picture =\"missing.png\"", "Width =720", "Height =720", "End", "End", "End" });
			// This test builds its designer by hand, not through Import, because conversion has to
			// fail before there is any layout to load.
			File.WriteAllText(Path.Combine(folder, "Broken.cs"), "namespace Shop { public class Broken : DataDynamics.ActiveReports.ActiveReport { } }");
			Ide.Dte ide = new Ide.Dte(folder);
			EnvDTE.Window window = ide.Solution.Projects[0].ProjectItems.Item("Broken.cs").Com.Open(Constants.vsViewKindDesigner);

			// the picture file is missing: the wizard's page logs the report as failed, not converted
			Assert.Catch(() => new ReportGenerator((System.ComponentModel.Design.IDesignerHost)window.Object, "Broken", new FileInfo(database)).ConvertReport());
		}

		[Test]
		public void AccessReportsModuleIsKeptAsAVisualBasicCommentAndTheLayoutRuns()
		{
			ActiveReport report = Import("CustomerList", "Customer List");

			// Lines of the report's module are kept in the script, each behind a Visual Basic
			// comment mark, so the script still compiles and the report below can run.
			StringAssert.Contains("'    Me.Caption = \"Customers\"", report.Script);
			DataTable rows = new DataTable();
			rows.Columns.Add("CompanyName");
			rows.Columns.Add("City");
			rows.Rows.Add("Alfa", "Berlin");
			report.DataSource = rows;
			report.Run();
			Assert.AreEqual(1, report.Document.Pages.Count);
		}

		[Test]
		public void DatabaseWizardAddsNoRelationWhileItsPrimaryKeyIsLeftAtNone()
		{
			var wizard = new DataDynamics.ActiveReports.Wizards.DataBaseWizard.ARDBWizardForm();
			var relate = new DataDynamics.ActiveReports.Wizards.DataBaseWizard.RelateTablesForm();
			// Joins the relate form to the wizard, so any relation the Add handler creates lands
			// in wizard.oReport.
			relate.fWizard = wizard;
			var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			// The combo boxes are private, so they are reached by field name through reflection; a
			// renamed field makes GetField return null and the test fail.
			var primary = (System.Windows.Forms.ComboBox)relate.GetType().GetField("cboPkFields", flags).GetValue(relate);
			var foreign = (System.Windows.Forms.ComboBox)relate.GetType().GetField("cboFKFields", flags).GetValue(relate);
			primary.Items.AddRange(new object[] { "(None)", "[Customers].[CustomerID]" });
			foreign.Items.AddRange(new object[] { "(None)", "[Orders].[CustomerID]" });
			// Primary key left at (None) with a foreign key chosen: the Add handler must add
			// nothing.
			primary.SelectedIndex = 0;
			foreign.SelectedIndex = 1;

			relate.GetType().GetMethod("btdADD_Click", flags).Invoke(relate, new object[] { null, EventArgs.Empty });
			Assert.AreEqual(0, wizard.oReport.SelectedRelations.Count);

			primary.SelectedIndex = 1;
			relate.GetType().GetMethod("btdADD_Click", flags).Invoke(relate, new object[] { null, EventArgs.Empty });
			// The bracketed entries [Customers].[CustomerID] and [Orders].[CustomerID] are split
			// into table and column, so the relation is found by table names and holds only the
			// column name.
			Assert.AreEqual("CustomerID", wizard.oReport.SelectedRelations.getRelationForTables("Customers", "Orders").ColumnPrimary);
		}

		[Test]
		public void DatabaseWizardRemovingTheTopGroupLevelMovesEachLevelBelowUpOneRow()
		{
			var wizard = new DataDynamics.ActiveReports.Wizards.DataBaseWizard.ARDBWizardForm();
			var table = new DataDynamics.ActiveReports.Wizards.DataBaseWizard.WizTableDef("Customers", false);
			foreach (string field in new[] { "Country", "City", "Name" })
				table.Fields.Add(new DataDynamics.ActiveReports.Wizards.DataBaseWizard.SelectedField("Customers", field, DbType.String), 0);
			// The table and all three fields are registered in the wizard's data source before the
			// grouping step reads it.
			wizard.oReport.oDataSource.tableDefs.Add(table);
			foreach (string field in new[] { "Country", "City", "Name" })
				wizard.oReport.AddSelectedField(field, "Customers", 1);
			// Show creates the form's controls, which PrepStep and the list boxes rely on.
			wizard.Show();
			var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			Func<string, object> member = name => wizard.GetType().GetField(name, flags).GetValue(wizard);
			// Calls a private one-integer method of the wizard by name.
			Action<string, int> call = (name, arg) => wizard.GetType().GetMethod(name, flags).Invoke(wizard, new object[] { arg });
			// Step 2 is the one holding the available group fields and the group-level labels.
			call("PrepStep", 2);
			for (int i = 0; i < 3; i++)
			{
				((System.Windows.Forms.ListBox)member("lstAvlGrpFields")).SelectedIndex = 0;
				// Selecting the first available field each time and moving it adds the fields as
				// group levels 0, 1 and 2 in the order the list offers them.
				call("btnGRpMove", 0);
			}
			// Name, the third level, moved to the top, then removed
			call("GrpPrioritySelect", 0);
			call("GrpPrioritySelect", 0);
			call("btnGRpMove", 1);

			// After the removal, the two remaining levels fill rows 0 and 1, and the third row's
			// label is hidden.
			Assert.AreEqual(new[] { "Customers.Country", "Customers.City" }, new[] { "lblGrpField0", "lblGrpField1" }.Select(name => ((System.Windows.Forms.Label)member(name)).Text));
			Assert.IsFalse(((System.Windows.Forms.Label)member("lblGrpField2")).Visible);
			wizard.Dispose();
		}
	}
}

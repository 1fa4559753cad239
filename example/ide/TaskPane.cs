using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Wizard;
using DataDynamics.ActiveReports.Wizards;
using Microsoft.Win32;
using TextBox = System.Windows.Forms.TextBox;

namespace IdeHost
{
	/// <summary>
	/// The task pane (part 024) in the IDE's tool window, with its plug-ins (parts 016, 025):
	///   taskpane project plug-in-folder [link [choice...]]
	/// The plug-in folder becomes the product's registry value PlugIns ("-": the key is removed); the
	/// pane shows over the IDE, its links are listed and the named one is clicked: "Blank Report", or a
	/// plug-in's name, which the pane loads and runs (Run(host), the pane being the host). The user's
	/// choices at the plug-in's wizard are played:
	///   database wizard: database.xml fields group sort style title
	///     (database.xml a DataSet with schema: its tables, columns and relations are what OLE DB would
	///     have read, which Mono lacks; fields "T.F,T.F", sort "T.F" or "T.F:desc", style 0-5); the
	///     built report then runs on the database's rows joined and ordered as its query asks
	///   Access import: database report... (no report: Next with none checked)
	/// Message boxes are printed and answered OK (Program.Answer); a wizard that refuses a step is closed.
	/// </summary>
	internal static class TaskPaneHost
	{
		private const string PlugInsKey = @"Software\Data Dynamics\ActiveReports for .NET 2.0";
		private static readonly Queue<KeyValuePair<string, Action<Form>>> steps = new Queue<KeyValuePair<string, Action<Form>>>();
		private static DataSet database;
		private static Form busy, stepped;

		internal static int Run(Ide.Dte ide, string[] args)
		{
			if (args[2] == "-")
				Registry.LocalMachine.DeleteSubKeyTree(PlugInsKey, false);
			else
				Registry.LocalMachine.CreateSubKey(PlugInsKey).SetValue("PlugIns", Path.GetFullPath(args[2]));
			ide.ItemWizards[@"Local Project Items\ActiveReports File"] = new NewItemWizard();
			TaskPane pane = new TaskPane();
			((IARTaskPane)pane).SetDTE(ide.Com);
			Form window = new Form();
			window.Text = "ActiveReports";
			window.ClientSize = pane.Size;
			pane.Dock = DockStyle.Fill;
			window.Controls.Add(pane);
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate { Act(); };
			timer.Start();
			// the pane's window is shown and the link clicked without a message loop of the host's
			// own: the dialogs the plug-ins open run theirs
			window.Show();
			Application.DoEvents();
			Control[] links = All(pane).Where(c => c.GetType().Name == "AddInItem" || c.Name == "btnLabelBlankReport").ToArray();
			foreach (Control link in links)
				Console.WriteLine("link " + link.Text + (link.Tag != null ? " -> " + link.Tag : ""));
			if (args.Length > 3)
			{
				Play(args[3], args.Skip(4).ToArray());
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(links.First(l => l.Text == args[3]), new object[] { EventArgs.Empty });
			}
			timer.Stop();
			window.Close();
			foreach (Ide.Window view in ide.OpenWindows.Where(w => w.ReportDesigner != null))
			{
				ActiveReport report = ((DataDynamics.ActiveReports.Design.Designer)view.ReportDesigner).Report;
				Console.WriteLine("designer " + view.Caption + ": " + string.Join("; ", report.Sections.Cast<Section>().Select(s => s.Name + " " + s.Controls.Count)));
				RunOnDatabase(report);
			}
			return 0;
		}

		private static IEnumerable<Control> All(Control control)
		{
			return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
		}

		private static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		private static void Step(string form, Action<Form> act)
		{
			steps.Enqueue(new KeyValuePair<string, Action<Form>>(form, act));
		}

		/// <summary>
		/// Takes the next step when its form is on top; a form left on top by its step while the next
		/// step waits for another form stays on its page (the wizard refused the step): it is closed.
		/// </summary>
		private static void Act()
		{
			Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
			if (top == null || top == busy)
				return;
			if (top == stepped && (steps.Count == 0 || steps.Peek().Key != top.GetType().Name))
			{
				Console.WriteLine(top.Text + " stays on its page: " + All(top).OfType<System.Windows.Forms.Label>().First(l => l.Visible && l.Text != "").Text);
				top.Close();
			}
			else if (steps.Count > 0 && steps.Peek().Key == top.GetType().Name)
			{
				// the step runs from the form's message loop, not the timer's tick, so that the
				// timers answer the dialogs the step opens and take their steps
				Action<Form> step = steps.Dequeue().Value;
				Form previous = busy;
				busy = stepped = top;
				top.BeginInvoke((MethodInvoker)delegate { step(top); busy = previous; });
			}
		}

		private static object Get(object target, string name)
		{
			Type type = target.GetType();
			return type.GetField(name) != null ? type.GetField(name).GetValue(target) : type.GetProperty(name).GetValue(target);
		}

		private static object Call(object target, string name, params object[] args)
		{
			return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, target, args);
		}

		private static void Play(string link, string[] choices)
		{
			if (link == "ActiveReports for .NET DataBase Wizard")
				PlayDatabaseWizard(choices);
			else if (link == "ActiveReports for .NET Access Import Wizard")
				PlayAccessImport(choices);
		}

		private static void PlayDatabaseWizard(string[] choices)
		{
			const string wizard = "ARDBWizardForm";
			database = new DataSet();
			database.ReadXml(choices[0], XmlReadMode.ReadSchema);
			Step(wizard, form =>
			{
				// Next would open the connection: Mono's OleDbConnection throws when made, and again
				// when finalized, which ends the process. The connection string is kept as Next
				// keeps it, and what the open connection would have read (the tables with their
				// columns, and the relations) is put in; then the fields page is shown as Next shows it.
				string connection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.ChangeExtension(Path.GetFullPath(choices[0]), ".mdb");
				Find<TextBox>(form, "txtDBConnectionString").Text = connection;
				object source = Get(Get(form, "oReport"), "oDataSource");
				source.GetType().GetField("connectionStr").SetValue(source, connection);
				Assembly plugIn = form.GetType().Assembly;
				foreach (DataTable table in database.Tables)
				{
					object definition = Activator.CreateInstance(plugIn.GetType("DataDynamics.ActiveReports.Wizards.DataBaseWizard.WizTableDef"), table.TableName, false);
					foreach (DataColumn column in table.Columns)
						Call(Get(definition, "Fields"), "Add", Activator.CreateInstance(plugIn.GetType("DataDynamics.ActiveReports.Wizards.DataBaseWizard.SelectedField"), table.TableName, column.ColumnName, Enum.Parse(typeof(DbType), column.DataType.Name)), 0);
					Call(Get(source, "tableDefs"), "Add", definition);
				}
				foreach (DataRelation relation in database.Relations)
				{
					string[] names = { relation.ParentTable.TableName, relation.ChildTable.TableName, relation.ParentColumns[0].ColumnName, relation.ChildColumns[0].ColumnName };
					Call(Get(source, "relations"), "Add", names[0], names[1], names[2], names[3], relation.RelationName, "[" + names[0] + "].[" + names[2] + "] = [" + names[1] + "].[" + names[3] + "]");
				}
				Call(form, "PrepStep", 1);
				Call(form, "SetCurrentStep", 1);
				foreach (string field in choices[1].Split(','))
				{
					ComboBox tables = Find<ComboBox>(form, "cboTables");
					tables.SelectedItem = "Table: " + field.Split('.')[0];
					Find<ListBox>(form, "lstFields").SelectedItem = field.Split('.')[1];
					Find<Button>(form, "btnFldMove0").PerformClick();
				}
				Console.WriteLine("fields: " + string.Join(", ", Find<ListBox>(form, "lstSelFields").Items.Cast<object>()));
				Find<Button>(form, "btnNext").PerformClick();
			});
			Step("RelateTablesForm", form =>
			{
				Console.WriteLine("relations: " + string.Join(", ", Find<ListBox>(form, "lstRelations").Items.Cast<object>()));
				Find<Button>(form, "btnOK").PerformClick();
			});
			Step(wizard, form =>
			{
				Find<ListBox>(form, "lstAvlGrpFields").SelectedItem = choices[2];
				Find<Button>(form, "btnGrpFldMove0").PerformClick();
				Find<Button>(form, "btnNext").PerformClick();
				Find<RadioButton>(form, choices[3].EndsWith(":desc") ? "optDesc0" : "optAsc0").Checked = true;
				Find<ComboBox>(form, "cboSortFields0").SelectedItem = choices[3].Split(':')[0];
				Find<Button>(form, "btnNext").PerformClick();
				Find<RadioButton>(form, "optStyle" + choices[4]).Checked = true;
				Find<Button>(form, "btnNext").PerformClick();
				Find<TextBox>(form, "txtReportTitle").Text = choices[5];
				Find<Button>(form, "btnNext").PerformClick();
				Console.WriteLine(Find<TextBox>(form, "txtRptSummary").Text);
				Find<Button>(form, "btnFinish").PerformClick();
			});
		}

		private static void PlayAccessImport(string[] choices)
		{
			Step("AccessStartupForm", form =>
			{
				Find<TextBox>(form, "txtDatabase").Text = Path.GetFullPath(choices[0]);
				Find<Button>(form, "bNext").PerformClick();
				CheckedListBox reports = Find<CheckedListBox>(form, "lstReports");
				Console.WriteLine("reports: " + string.Join(", ", reports.Items.Cast<object>().Skip(1)));
				for (int i = 1; i < reports.Items.Count; i++)
					reports.SetItemChecked(i, choices.Contains(reports.Items[i].ToString()));
				Find<Button>(form, "bNext").PerformClick();
			});
			Step("AccessStartupForm", form =>
			{
				ListBox progress = Find<ListBox>(form, "lstProgress");
				if (!Find<Control>(form, "step3").Visible)
				{
					form.Close();
					return;
				}
				progress.Items.Clear();
				Find<Button>(form, "bNext").PerformClick();
				Console.WriteLine(string.Join(Environment.NewLine, progress.Items.Cast<object>()));
			});
		}

		/// <summary>
		/// Runs a built report on the database's rows: the child table's rows with their parent's
		/// columns, ordered as the report's query orders them.
		/// </summary>
		private static void RunOnDatabase(ActiveReport built)
		{
			if (database == null)
				return;
			DataRelation relation = database.Relations[0];
			DataTable rows = new DataTable();
			foreach (DataColumn column in relation.ParentTable.Columns.Cast<DataColumn>().Concat(relation.ChildTable.Columns.Cast<DataColumn>()))
				if (!rows.Columns.Contains(column.ColumnName))
					rows.Columns.Add(column.ColumnName, column.DataType);
			foreach (DataRow child in relation.ChildTable.Rows)
			{
				DataRow row = rows.NewRow();
				foreach (DataRow source in new[] { child.GetParentRow(relation), child })
					foreach (DataColumn column in source.Table.Columns)
						row[column.ColumnName] = source[column];
				rows.Rows.Add(row);
			}
			string sql = ((DataDynamics.ActiveReports.DataSources.OleDBDataSource)built.DataSource).SQL;
			rows.DefaultView.Sort = Regex.Replace(sql.Substring(sql.IndexOf(" ORDER BY ") + 10), @"\[[^\]]*\]\.\[([^\]]*)\]", "$1");
			MemoryStream layout = new MemoryStream();
			built.SaveLayout(layout);
			layout.Position = 0;
			ActiveReport report = new ActiveReport();
			report.LoadLayout(layout);
			report.DataSource = rows.DefaultView.ToTable();
			report.Run();
			Console.WriteLine("ran the built report on " + rows.Rows.Count + " rows: " + report.Document.Pages.Count + " page(s)");
		}
	}
}

/*
 * Two timers play the user at the Access import wizard from its own message loop: Act waits for
 * the wizard on top and acts once. With no database it prints the first label and cancels.
 * Otherwise it starts the dialog timer, whose OpenFile fills in the file dialog that btnShowDialog
 * opens. It then checks the named reports, cancelling if none match, clicks Next, prints the
 * results and closes the wizard. Play must run before the wizard shows, since it sets the shared
 * fields both timers read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DataDynamics.VS2003.WizardLibrary;

namespace IdeHost
{
	/// <summary>
	/// Plays the user at the Access import wizard: picks the database in the file dialog, checks
	/// the named reports, Next, Finish; prints what the pages show. Without a report to check (or
	/// at the notice page) it cancels.
	/// </summary>
	internal static class User
	{
		private static string database;
		private static string[] reports;
		/// <summary>
		/// Counts the ticks that found the wizard on top; only the first one acts, so a wizard
		/// still on top after its DialogResult is set is not played twice.
		/// </summary>
		private static int step;
		private static readonly Timer timer = new Timer { Interval = 200 };
		private static readonly Timer dialogTimer = new Timer { Interval = 200 };

		internal static void Play(string databaseFile, string[] reportNames)
		{
			database = databaseFile;
			reports = reportNames;
			timer.Tick += delegate { Act(); };
			dialogTimer.Tick += delegate { OpenFile(); };
			timer.Start();
		}

		private static IEnumerable<Control> All(Control control)
		{
			return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
		}

		private static void Act()
		{
			// The last open form is taken as the one on top; a hidden one is left for the next
			// tick.
			Form top = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
			if (top == null || !top.Visible)
				return;
			if (!(top is WizardLibrary))
				return;
			if (step++ > 0)
				return;
			WizardLibrary wizard = (WizardLibrary)top;
			Control page = All(wizard).First(c => c is IWizardPage && c.Visible);
			Console.WriteLine(wizard.Text + ": " + ((IWizardPage)page).HeadingLabel);
			if (database == null)
			{
				Console.WriteLine(All(page).OfType<Label>().First().Text);
				Finish(wizard, false);
				return;
			}
			// The click returns only once the file dialog closes, so the dialog timer must already
			// be running to fill it in.
			dialogTimer.Start();
			((Button)wizard.Controls.Find("btnShowDialog", true)[0]).PerformClick();
			CheckedListBox list = (CheckedListBox)wizard.Controls.Find("clbReportsToExport", true)[0];
			Console.WriteLine("reports: " + string.Join(", ", list.Items.Cast<object>()));
			// A report is checked only if its name is among those given; names not in the list are
			// ignored.
			for (int i = 0; i < list.Items.Count; i++)
				list.SetItemChecked(i, reports.Contains(list.Items[i].ToString()));
			if (list.CheckedItems.Count == 0)
			{
				Finish(wizard, false);
				return;
			}
			wizard.NextButton.PerformClick();
			Console.WriteLine(wizard.Controls.Find("txtExportResults", true)[0].Text);
			// OK only if Finish is enabled once Next has run, otherwise Cancel.
			Finish(wizard, wizard.FinishButton.Enabled);
		}

		/// <summary>At the file dialog (the form above the wizard): the database's name, Open.</summary>
		private static void OpenFile()
		{
			Form top = Application.OpenForms[Application.OpenForms.Count - 1];
			// While the wizard is still on top the dialog has not opened yet, so this tick waits.
			if (top is WizardLibrary || !top.Visible)
				return;
			dialogTimer.Stop();
			// The file-name box is the first plain ComboBox with an editable drop-down; subclasses
			// of ComboBox are skipped.
			All(top).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = database;
			All(top).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
		}

		private static void Finish(WizardLibrary wizard, bool finish)
		{
			timer.Stop();
			// Setting DialogResult on the modal wizard closes it.
			wizard.DialogResult = finish ? DialogResult.OK : DialogResult.Cancel;
		}
	}
}

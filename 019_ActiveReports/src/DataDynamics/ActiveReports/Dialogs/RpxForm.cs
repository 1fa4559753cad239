/*
 * A dialog run by its owner. It gets the converter when built, then Reports and Project are set
 * before it is shown. Convert runs the converter's steps against that project and closes with OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using EnvDTE;
using DataDynamics.ActiveReports.Converter;
using DataDynamics.ActiveReports.Design;

namespace DataDynamics.ActiveReports.Dialogs
{
	/// <summary>
	/// Lists a project's report layouts. Convert converts each (the progress bar steps once a
	/// report), then points the project's references at this version's assemblies and, in a web
	/// project, its web.config entries.
	/// </summary>
	internal class RpxForm : Form
	{
		private ARReportConverter converter;
		private ArrayList reports;
		private Project project;

		private System.Windows.Forms.Label lblReports;
		private ListBox lstReports;
		private ProgressBar progressBar;
		private Button btnConvert;
		private Button btnCancel;

		internal RpxForm(ARReportConverter converter)
		{
			this.converter = converter;
			InitializeComponent();
		}

		/// <summary>The reports to convert; setting them fills the list and resets the progress bar.</summary>
		internal ArrayList Reports
		{
			get { return reports; }
			set
			{
				reports = value;
				lstReports.Items.Clear();
				if (reports != null)
				{
					// Each element must be a Report, since foreach casts it. The list shows only
					// each layout's file name.
					foreach (Report report in reports)
						lstReports.Items.Add(report.RpxFileName);
				}
				// Value is reset before Maximum is set to the report count. With Step 1, three
				// reports give Maximum 3, so three steps fill the bar.
				progressBar.Value = 0;
				progressBar.Maximum = lstReports.Items.Count;
			}
		}

		internal Project Project
		{
			get { return project; }
			set
			{
				project = value;
				if (project != null)
					lblReports.Text = string.Format(DataDynamics.ActiveReports.Package.Globals.GetString("CONVERTERREPORTS", "Reports of the {0} project to convert:"), project.Name);
			}
		}

		private void InitializeComponent()
		{
			this.lblReports = new System.Windows.Forms.Label();
			this.lstReports = new ListBox();
			this.progressBar = new ProgressBar();
			this.btnConvert = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lblReports.Location = new System.Drawing.Point(8, 8);
			this.lblReports.Size = new System.Drawing.Size(400, 16);
			this.lstReports.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lstReports.HorizontalScrollbar = true;
			this.lstReports.Location = new System.Drawing.Point(8, 28);
			this.lstReports.Size = new System.Drawing.Size(400, 160);
			this.progressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.progressBar.Location = new System.Drawing.Point(8, 196);
			this.progressBar.Size = new System.Drawing.Size(400, 16);
			this.progressBar.Step = 1;
			this.btnConvert.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnConvert.Location = new System.Drawing.Point(252, 222);
			this.btnConvert.Size = new System.Drawing.Size(75, 23);
			this.btnConvert.Text = DataDynamics.ActiveReports.Package.Globals.GetString("CONVERTERCONVERT", "&Convert");
			this.btnConvert.Click += new EventHandler(this.btnConvert_Click);
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(333, 222);
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = DataDynamics.ActiveReports.Package.Globals.GetString("CONVERTERCANCEL", "Cancel");
			this.AcceptButton = this.btnConvert;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(416, 253);
			this.Controls.AddRange(new Control[] { this.lblReports, this.lstReports, this.progressBar, this.btnConvert, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = DataDynamics.ActiveReports.Package.Globals.GetString("ARCONVERTER", "ActiveReports Report Converter");
			this.ResumeLayout(false);
		}

		private void btnConvert_Click(object sender, EventArgs e)
		{
			this.btnConvert.Enabled = false;
			// These steps run in order on the UI thread: layouts first, then references through
			// the project's VSProject object, then web.config only for a web project. Project must
			// be set before Convert is pressed.
			this.converter.ModifyRpx(this.progressBar);
			this.converter.ChangeReferences(this.project.Object as VSLangProj.VSProject);
			if (ProjectHelper.IsWebProject(this.project))
				this.converter.ModifyWebConfig(this.project);
			this.btnConvert.Enabled = true;
			this.DialogResult = DialogResult.OK;
		}
	}
}

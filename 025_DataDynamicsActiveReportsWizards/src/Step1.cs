/*
 * Takes an Access database path, typed in or picked with a file dialog, and lists that database's
 * reports. GetReportList starts Access, opens the file, reads each report name from
 * CurrentProject.AllReports by index and closes the database again. GetDatabase returns the path
 * exactly as typed, with no checks.
 */
using System;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	/// <summary>
	/// The wizard's first page: the Access database whose reports are converted.
	/// </summary>
	class Step1 : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblDatabase;
		private System.Windows.Forms.TextBox txtDatabase;
		private System.Windows.Forms.Button btnBrowse;

		public Step1()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblDatabase = new System.Windows.Forms.Label();
			this.txtDatabase = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDatabase
			// 
			this.lblDatabase.Location = new System.Drawing.Point(16, 16);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new System.Drawing.Size(400, 16);
			this.lblDatabase.Text = "Access database (.mdb):";
			// 
			// txtDatabase
			// 
			this.txtDatabase.Location = new System.Drawing.Point(16, 36);
			this.txtDatabase.Name = "txtDatabase";
			this.txtDatabase.Size = new System.Drawing.Size(340, 20);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(364, 34);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(80, 24);
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// Step1
			// 
			this.Controls.Add(this.lblDatabase);
			this.Controls.Add(this.txtDatabase);
			this.Controls.Add(this.btnBrowse);
			this.Name = "Step1";
			this.Size = new System.Drawing.Size(466, 312);
			this.ResumeLayout(false);
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "Access Databases (*.mdb)|*.mdb|All Files (*.*)|*.*";
			// Only OK replaces the text; cancelling the dialog keeps whatever path was already
			// there.
			if (dialog.ShowDialog(this) == DialogResult.OK)
				txtDatabase.Text = dialog.FileName;
		}

		public string GetDatabase()
		{
			return txtDatabase.Text;
		}

		/// <summary>
		/// The names of the database's reports, read through Access; null (after a message) when
		/// no database is named or Access can't open it.
		/// </summary>
		public Array GetReportList()
		{
			// An empty box is turned away before Access is started; a path of only spaces is not
			// caught here and goes on to Access.
			if (txtDatabase.Text.Length == 0)
			{
				MessageBox.Show("Please Select an Access Database", "Access Import Wizard");
				return null;
			}
			object accessApplication = null;
			try
			{
				accessApplication = Activator.CreateInstance(cUtil.AccessType());
				cUtil.CallMethod(accessApplication, "OpenCurrentDatabase", new object[] { txtDatabase.Text, false });
				object allReports = cUtil.GetProperty(cUtil.GetProperty(accessApplication, "CurrentProject"), "AllReports");
				// The array is sized from Count and filled by zero-based index, so three reports
				// give names[0] to names[2] in AllReports order.
				string[] names = new string[cUtil.GetIntProperty(allReports, "Count")];
				for (int i = 0; i < names.Length; i++)
					names[i] = cUtil.GetProperty(cUtil.GetProperty(allReports, "Item", new object[] { i }), "Name").ToString();
				cUtil.CallMethod(accessApplication, "CloseCurrentDatabase", null);
				return names;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "Access Import Wizard");
				return null;
			}
		}
	}
}

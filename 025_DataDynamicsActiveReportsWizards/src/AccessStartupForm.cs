/*
 * Shows the import wizard control in a modal dialog and hands its result back to the plug-in host
 * caller. RunWizard stores the host, blocks in ShowDialog until the wizard closes the form, then
 * returns reports, which the wizard fills during conversion.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	class AccessStartupForm : System.Windows.Forms.Form
	{
		private MainWizard mainWizard1;
		public ActiveReport ArReport=null;
		public IPlugInHost Host=null;
		private System.ComponentModel.Container components = null;
		public ActiveReport[] reports =null;

		public AccessStartupForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AccessStartupForm));
			this.mainWizard1 = new MainWizard();
			this.SuspendLayout();
			// 
			// mainWizard1
			// 
			this.mainWizard1.Location = new System.Drawing.Point(0, 0);
			this.mainWizard1.MainForm = null;
			this.mainWizard1.Name = "mainWizard1";
			this.mainWizard1.Size = new System.Drawing.Size(616, 408);
			this.mainWizard1.TabIndex = 0;
			// 
			// AccessStartupForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(616, 406);
			this.Controls.Add(this.mainWizard1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AccessStartupForm";
			this.Text = "Access To ActiveReports Import Wizard";
			this.Load += new System.EventHandler(this.frmStartup_Load);
			this.ResumeLayout(false);

		}

		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void PlugIn()
		{
			
		}

		private void frmStartup_Load(object sender, System.EventArgs e)
		{
			// The designer leaves MainForm null, so the wizard can reach Host and reports only
			// after this handler has run.
			mainWizard1.MainForm =this;
		}

		public ActiveReport[] RunWizard(IPlugInHost host) 
		{
			Host = host;
			ShowDialog();
			return reports;
		}

	}
}

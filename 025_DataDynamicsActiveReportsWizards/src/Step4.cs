/*
 * Adds each message to a list and selects the newest line, so the latest progress is highlighted
 * and scrolled into view.
 */
using System;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	/// <summary>
	/// The wizard's last page: the conversion's progress, one line per message.
	/// </summary>
	class Step4 : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListBox lstProgress;

		public Step4()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lstProgress = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// lstProgress
			// 
			this.lstProgress.Location = new System.Drawing.Point(16, 16);
			this.lstProgress.Name = "lstProgress";
			this.lstProgress.Size = new System.Drawing.Size(428, 264);
			// 
			// Step4
			// 
			this.Controls.Add(this.lstProgress);
			this.Name = "Step4";
			this.Size = new System.Drawing.Size(466, 312);
			this.ResumeLayout(false);
		}

		public void UpdateListBox(string message)
		{
			lstProgress.Items.Add(message);
			lstProgress.SelectedIndex = lstProgress.Items.Count - 1;
		}
	}
}

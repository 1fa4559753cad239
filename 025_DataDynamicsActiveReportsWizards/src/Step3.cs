/*
 * Offers a fixed list of character set names that can't be typed into, starting on "Default
 * (ANSI)"; GetCharSet returns the chosen entry's text as is.
 */
using System;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	/// <summary>
	/// The wizard's third page: the character set of the converted reports' fonts.
	/// </summary>
	class Step3 : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblCharSet;
		private System.Windows.Forms.ComboBox cboCharSet;

		public Step3()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblCharSet = new System.Windows.Forms.Label();
			this.cboCharSet = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// lblCharSet
			// 
			this.lblCharSet.Location = new System.Drawing.Point(16, 16);
			this.lblCharSet.Name = "lblCharSet";
			this.lblCharSet.Size = new System.Drawing.Size(400, 16);
			this.lblCharSet.Text = "Character set of the report fonts:";
			// 
			// cboCharSet
			// 
			this.cboCharSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCharSet.Items.AddRange(new object[] { "Default (ANSI)", "Arabic", "Baltic", "EastEurope", "Greek", "Hebrew", "Russian", "Turkish" });
			this.cboCharSet.Location = new System.Drawing.Point(16, 36);
			this.cboCharSet.Name = "cboCharSet";
			this.cboCharSet.SelectedIndex = 0;
			this.cboCharSet.Size = new System.Drawing.Size(200, 21);
			// 
			// Step3
			// 
			this.Controls.Add(this.lblCharSet);
			this.Controls.Add(this.cboCharSet);
			this.Name = "Step3";
			this.Size = new System.Drawing.Size(466, 312);
			this.ResumeLayout(false);
		}

		public string GetCharSet()
		{
			return cboCharSet.Text;
		}
	}
}

/*
 * Edits each group level's order: FillFields builds a label and a drop-down per entry of the
 * report's GroupFields, and OK writes every drop-down's index back as that level's SortOrder
 * before closing, while Cancel closes without writing.
 */
using System;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard
{
	/// <summary>
	/// The group levels' options: the order each level's groups come in. OK keeps the choices,
	/// Cancel drops them.
	/// </summary>
	internal class GroupOptionsForm : System.Windows.Forms.Form
	{
		private ReportDBGeneration m_oReport;
		/// <summary>
		/// Empty until FillFields runs, so OK pressed before then writes nothing.
		/// </summary>
		private ComboBox[] cboOrders = new ComboBox[0];
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public GroupOptionsForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.Location = new System.Drawing.Point(136, 136);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 24);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(216, 136);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.Text = "Cancel";
			// 
			// GroupOptionsForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(296, 168);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "GroupOptionsForm";
			this.Text = "Grouping Options";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// One row per group level: its field and its order.
		/// </summary>
		public void FillFields(ReportDBGeneration oReport)
		{
			m_oReport = oReport;
			cboOrders = new ComboBox[oReport.GroupFields.Count];
			for (int i = 0; i < cboOrders.Length; i++)
			{
				System.Windows.Forms.Label label = new System.Windows.Forms.Label();
				label.Text = oReport.GroupFields[i].Key;
				// Rows step 28 pixels; the third level (i = 2) puts its label at y 68 and its
				// drop-down at y 64.
				label.SetBounds(8, 12 + i * 28, 160, 20);
				cboOrders[i] = new ComboBox();
				cboOrders[i].DropDownStyle = ComboBoxStyle.DropDownList;
				cboOrders[i].Items.AddRange(new object[] { "Ascending", "Descending" });
				// The item index matches SortOrder: 0 is Ascending, 1 is Descending.
				cboOrders[i].SelectedIndex = oReport.GroupFields[i].SortOrder;
				cboOrders[i].SetBounds(176, 8 + i * 28, 112, 21);
				this.Controls.Add(label);
				this.Controls.Add(cboOrders[i]);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < cboOrders.Length; i++)
				m_oReport.GroupFields[i].SortOrder = cboOrders[i].SelectedIndex;
			Close();
		}
	}
}

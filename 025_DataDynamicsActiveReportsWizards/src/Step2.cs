/*
 * Shows the report names passed to SetupCheckboxes as check boxes, with item 0 as the select-all
 * entry. GetSelectedReports and its count skip that entry and return the checked names in list
 * order.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	/// <summary>
	/// The wizard's second page: a check box per report; checking "(SELECT ALL)", the first entry,
	/// checks or clears them all.
	/// </summary>
	class Step2 : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblReports;
		private System.Windows.Forms.CheckedListBox lstReports;

		public Step2()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblReports = new System.Windows.Forms.Label();
			this.lstReports = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// lblReports
			// 
			this.lblReports.Location = new System.Drawing.Point(16, 16);
			this.lblReports.Name = "lblReports";
			this.lblReports.Size = new System.Drawing.Size(400, 16);
			this.lblReports.Text = "Reports to convert:";
			// 
			// lstReports
			// 
			this.lstReports.CheckOnClick = true;
			this.lstReports.Location = new System.Drawing.Point(16, 36);
			this.lstReports.Name = "lstReports";
			this.lstReports.Size = new System.Drawing.Size(428, 244);
			this.lstReports.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstReports_ItemCheck);
			// 
			// Step2
			// 
			this.Controls.Add(this.lblReports);
			this.Controls.Add(this.lstReports);
			this.Name = "Step2";
			this.Size = new System.Drawing.Size(466, 312);
			this.ResumeLayout(false);
		}

		public void SetupCheckboxes(ArrayList reportList)
		{
			lstReports.Items.Clear();
			foreach (object report in reportList)
				lstReports.Items.Add(report);
		}

		/// <summary>
		/// ItemCheck fires before the state changes, so NewValue is the state item 0 is moving to,
		/// and every other item is set to match it.
		/// </summary>
		private void lstReports_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (e.Index != 0)
				return;
			// SetItemChecked raises ItemCheck too, so the handler is unhooked during the loop and
			// hooked back afterwards.
			lstReports.ItemCheck -= new ItemCheckEventHandler(this.lstReports_ItemCheck);
			for (int i = 1; i < lstReports.Items.Count; i++)
				lstReports.SetItemChecked(i, e.NewValue == CheckState.Checked);
			lstReports.ItemCheck += new ItemCheckEventHandler(this.lstReports_ItemCheck);
		}

		/// <summary>
		/// The checked reports, "(SELECT ALL)" left out.
		/// </summary>
		public ArrayList GetSelectedReports()
		{
			ArrayList names = new ArrayList();
			foreach (int index in lstReports.CheckedIndices)
			{
				if (index > 0)
					names.Add(lstReports.Items[index]);
			}
			return names;
		}

		public int GetReportListSelectedCount()
		{
			return GetSelectedReports().Count;
		}
	}
}

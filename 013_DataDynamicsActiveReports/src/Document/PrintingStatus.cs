/*
 * Shows a topmost print-progress dialog with no control box. Its label reads the current page out
 * of the last page, and its Cancel button requests a stop. The constructor keeps the background
 * worker and last page and adds the document name to the title. UpdateProgress then reformats the
 * label on each call, and cancelling only sets the worker's _bCancel flag. Each handler catches
 * SecurityException and shows its message in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Localization;

namespace DataDynamics.ActiveReports.Document
{
	// This dialog window represents the status window that is shown
	// during the printing process of the report
	/// <exclude/>
	internal class PrintingStatus : Form
	{
		// Create printing status dialog
		/// <exclude/>
		public PrintingStatus( ActiveReportPrintControllerWithStatusDialog.BackgroundPrintWorker backgroundThread, string strDocName, int toPage  )
		{
			// Must come first: it creates the label and loads the resource title that the
			// following lines extend.
			InitializeComponent();

			try
			{
				m_BackgroundThread = backgroundThread;

				if (strDocName.Length > 0)
				{
					this.Text += " - " + strDocName;
				}
				m_iToPage = toPage;
			}

			catch (System.Security.SecurityException ex)
			{
				MessageBox.Show(this, ex.Message, this.Text);
			}
		}

		/// <exclude/>
		public void UpdateProgress( int page )
		{
			try
			{
				m_iCurrentPage = page;

				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				String sStatus = LocalizedStrings.GetStringOrDefault("pagesPrompt", "{0} of {1}");

				// With the default format, page 3 and last page 10 give "3 of 10".
				sb.AppendFormat(sStatus, m_iCurrentPage, m_iToPage);
				m_lbStatus.Text = sb.ToString();

				this.Invalidate();
			}
			catch (System.Security.SecurityException ex)
			{
				MessageBox.Show(this, ex.Message, this.Text);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <exclude/>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PrintingStatus));
			this.m_bnCancel = new System.Windows.Forms.Button();
			this.m_lbStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_bnCancel
			// 
			this.m_bnCancel.AccessibleDescription = ((string)(resources.GetObject("m_bnCancel.AccessibleDescription")));
			this.m_bnCancel.AccessibleName = ((string)(resources.GetObject("m_bnCancel.AccessibleName")));
			this.m_bnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_bnCancel.Anchor")));
			this.m_bnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_bnCancel.BackgroundImage")));
			this.m_bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_bnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_bnCancel.Dock")));
			this.m_bnCancel.Enabled = ((bool)(resources.GetObject("m_bnCancel.Enabled")));
			this.m_bnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_bnCancel.FlatStyle")));
			this.m_bnCancel.Font = ((System.Drawing.Font)(resources.GetObject("m_bnCancel.Font")));
			this.m_bnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_bnCancel.Image")));
			this.m_bnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_bnCancel.ImageAlign")));
			this.m_bnCancel.ImageIndex = ((int)(resources.GetObject("m_bnCancel.ImageIndex")));
			this.m_bnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_bnCancel.ImeMode")));
			this.m_bnCancel.Location = ((System.Drawing.Point)(resources.GetObject("m_bnCancel.Location")));
			this.m_bnCancel.Name = "m_bnCancel";
			this.m_bnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_bnCancel.RightToLeft")));
			this.m_bnCancel.Size = ((System.Drawing.Size)(resources.GetObject("m_bnCancel.Size")));
			this.m_bnCancel.TabIndex = ((int)(resources.GetObject("m_bnCancel.TabIndex")));
			this.m_bnCancel.Text = resources.GetString("m_bnCancel.Text");
			this.m_bnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_bnCancel.TextAlign")));
			this.m_bnCancel.Visible = ((bool)(resources.GetObject("m_bnCancel.Visible")));
            this.m_bnCancel.Click += new EventHandler(m_bnCancel_Click);
			// 
			// m_lbStatus
			// 
			this.m_lbStatus.AccessibleDescription = ((string)(resources.GetObject("m_lbStatus.AccessibleDescription")));
			this.m_lbStatus.AccessibleName = ((string)(resources.GetObject("m_lbStatus.AccessibleName")));
			this.m_lbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lbStatus.Anchor")));
			this.m_lbStatus.AutoSize = ((bool)(resources.GetObject("m_lbStatus.AutoSize")));
			this.m_lbStatus.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lbStatus.Dock")));
			this.m_lbStatus.Enabled = ((bool)(resources.GetObject("m_lbStatus.Enabled")));
			this.m_lbStatus.Font = ((System.Drawing.Font)(resources.GetObject("m_lbStatus.Font")));
			this.m_lbStatus.Image = ((System.Drawing.Image)(resources.GetObject("m_lbStatus.Image")));
			this.m_lbStatus.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lbStatus.ImageAlign")));
			this.m_lbStatus.ImageIndex = ((int)(resources.GetObject("m_lbStatus.ImageIndex")));
			this.m_lbStatus.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lbStatus.ImeMode")));
			this.m_lbStatus.Location = ((System.Drawing.Point)(resources.GetObject("m_lbStatus.Location")));
			this.m_lbStatus.Name = "m_lbStatus";
			this.m_lbStatus.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lbStatus.RightToLeft")));
			this.m_lbStatus.Size = ((System.Drawing.Size)(resources.GetObject("m_lbStatus.Size")));
			this.m_lbStatus.TabIndex = ((int)(resources.GetObject("m_lbStatus.TabIndex")));
			this.m_lbStatus.Text = resources.GetString("m_lbStatus.Text");
			this.m_lbStatus.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lbStatus.TextAlign")));
			this.m_lbStatus.Visible = ((bool)(resources.GetObject("m_lbStatus.Visible")));
			// 
			// PrintingStatus
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_bnCancel,
																		  this.m_lbStatus});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "PrintingStatus";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.TopMost = true;
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.ResumeLayout(false);
		}
		#endregion

		// Cancel
		private void m_bnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				// Disabling the button stops repeated cancel requests.
				m_bnCancel.Enabled = false;

				String sStatus = LocalizedStrings.GetStringOrDefault("canceling", "Canceling");

				m_lbStatus.Text = sStatus;
                m_BackgroundThread._bCancel = true;
			}
			catch (System.Security.SecurityException ex)
			{
				MessageBox.Show(this, ex.Message, this.Text);
			}
		}

		/// <exclude/>
		private ActiveReportPrintControllerWithStatusDialog.BackgroundPrintWorker m_BackgroundThread;

        private System.Windows.Forms.Button m_bnCancel;
		private System.Windows.Forms.Label m_lbStatus;

		private int m_iCurrentPage = 1;
		private int m_iToPage = 1;

		private System.ComponentModel.Container components = null;
	}

}

/*
 * Wizard page with two tabs, each filled by an AxisEditorControl. When the wizard assigns itself
 * through the WizardForm setter, each editor is bound to one axis of the first chart area in the
 * wizard's preview chart. Until that assignment, the editors have no axis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DataDynamics.ActiveReports.Chart.Designer;
namespace DataDynamics.ActiveReports.Chart.Wizard
{
	/// <summary>
	/// Summary description for AxesPage.
	/// </summary>
	internal class AxesPage : System.Windows.Forms.UserControl, IWizardPage
	{
		TabControlEx tabControlAxes;
		private System.Windows.Forms.TabPage tabPageX;
		private System.Windows.Forms.TabPage tabPageY;
		private AxisEditorControl axisEditorControlX;
		private AxisEditorControl axisEditorControlY;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AxesPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControlAxes = new TabControlEx();
			this.tabPageX = new System.Windows.Forms.TabPage();
			this.axisEditorControlX = new AxisEditorControl();
			this.tabPageY = new System.Windows.Forms.TabPage();
			this.axisEditorControlY = new AxisEditorControl();
			this.tabControlAxes.SuspendLayout();
			this.tabPageX.SuspendLayout();
			this.tabPageY.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlAxes
			// 
			this.tabControlAxes.PageBackColor = System.Drawing.Color.AliceBlue;
			this.tabControlAxes.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.tabPageX,
																						  this.tabPageY,
																						  });
			this.tabControlAxes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlAxes.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(165)), ((System.Byte)(224)));
			this.tabControlAxes.TabBackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(225)), ((System.Byte)(252)));
			this.tabControlAxes.Location = new System.Drawing.Point(0, 0);
			this.tabControlAxes.Name = "tabControlAxes";
			this.tabControlAxes.TabBorderColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(165)), ((System.Byte)(224)));
			this.tabControlAxes.SelectedIndex = 0;
			this.tabControlAxes.Size = new System.Drawing.Size(480, 232);
			this.tabControlAxes.TabIndex = 0;
			this.tabControlAxes.TabTextColor = System.Drawing.Color.Black;
			// 
			// tabPageX
			// 
			this.tabPageX.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.axisEditorControlX});
			this.tabPageX.Location = new System.Drawing.Point(4, 25);
			this.tabPageX.Name = "tabPageX";
			this.tabPageX.Size = new System.Drawing.Size(472, 203);
			this.tabPageX.TabIndex = 0;
			this.tabPageX.Text = "  Axis X    ";
			// 
			// axisEditorControlX
			// 
			this.axisEditorControlX.BackColor = System.Drawing.Color.AliceBlue;
			this.axisEditorControlX.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axisEditorControlX.Location = new System.Drawing.Point(0, 0);
			this.axisEditorControlX.Name = "axisEditorControlX";
			this.axisEditorControlX.Size = new System.Drawing.Size(472, 203);
			this.axisEditorControlX.TabIndex = 0;
			// 
			// tabPageY
			// 
			this.tabPageY.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.axisEditorControlY});
			this.tabPageY.Location = new System.Drawing.Point(4, 25);
			this.tabPageY.Name = "tabPageY";
			this.tabPageY.Size = new System.Drawing.Size(472, 203);
			this.tabPageY.TabIndex = 1;
			this.tabPageY.Text = "  Axis Y    ";
			// 
			// axisEditorControlY
			// 
			this.axisEditorControlY.BackColor = System.Drawing.Color.AliceBlue;
			this.axisEditorControlY.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axisEditorControlY.Location = new System.Drawing.Point(0, 0);
			this.axisEditorControlY.Name = "axisEditorControlY";
			this.axisEditorControlY.Size = new System.Drawing.Size(472, 203);
			this.axisEditorControlY.TabIndex = 0;
			// 
			// AxesPage
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabControlAxes});
			this.Name = "AxesPage";
			this.Size = new System.Drawing.Size(480, 232);
			this.tabControlAxes.ResumeLayout(false);
			this.tabPageX.ResumeLayout(false);
			this.tabPageY.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region IWizardPage Members

		/// <summary>
		/// Write-only property. The editors are bound once per assignment, and nothing else on the
		/// page rebinds them.
		/// </summary>
		public WizardForm WizardForm
		{
			set
			{
				// The X editor takes Axes[0] and the Y editor takes Axes[2]. The preview chart
				// needs at least one chart area, and that area needs at least three axes.
				axisEditorControlX.InitAxis(value.PreviewControl.ChartAreas[0].Axes[0], value);
				axisEditorControlY.InitAxis(value.PreviewControl.ChartAreas[0].Axes[2], value);
			}
		}

		/// <summary>
		/// Empty, so a data source change leaves both axis editors bound as they were.
		/// </summary>
		public void OnDatasourceChanged()
		{
		}
		#endregion
	}
}

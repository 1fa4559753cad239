/*
 * A wizard page with two tabs, each holding an axis editor, laid out from localized resources.
 * Setting Host binds each editor to one axis of the host's preview chart.
 */
using System; 
using System.ComponentModel; 
using System.Drawing; 
using System.Runtime; 
using System.Windows.Forms; 
using System.Drawing.Design;


using DataDynamics.ActiveReports.Chart.Designer; 
namespace DataDynamics.ActiveReports.Chart.Wizard
{ 
	internal class WizardAxesPage : UserControl, IWizardPage 
	{ 
		private FlatTabControl tabControlAxes; 
		private TabPage tabPageX; 
		private TabPage tabPageY; 
		private DataDynamics.ActiveReports.Chart.Wizard.WizardAxisEditorControl axisEditorControlX; 
		private DataDynamics.ActiveReports.Chart.Wizard.WizardAxisEditorControl axisEditorControlY; 
		private Container components = null; 

		public WizardAxesPage()
			: base()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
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

		 #region Designer code 
		private void InitializeComponent()
		{ 
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WizardAxesPage));
			this.tabControlAxes = new DataDynamics.ActiveReports.Chart.Designer.FlatTabControl(); 
			this.tabPageX = new System.Windows.Forms.TabPage(); 
			this.axisEditorControlX = new DataDynamics.ActiveReports.Chart.Wizard.WizardAxisEditorControl(); 
			this.tabPageY = new System.Windows.Forms.TabPage(); 
			this.axisEditorControlY = new DataDynamics.ActiveReports.Chart.Wizard.WizardAxisEditorControl(); 
			this.tabControlAxes.SuspendLayout(); 
			this.tabPageX.SuspendLayout(); 
			this.tabPageY.SuspendLayout(); 
			this.SuspendLayout(); 
			// 
			// tabControlAxes 
			// 
			this.tabControlAxes.AccessibleDescription = resources.GetString("tabControlAxes.AccessibleDescription"); 
			this.tabControlAxes.AccessibleName = resources.GetString("tabControlAxes.AccessibleName"); 
			this.tabControlAxes.SelectedTabColor = System.Drawing.Color.AliceBlue; 
			this.tabControlAxes.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabControlAxes.Alignment"))); 
			this.tabControlAxes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControlAxes.Anchor"))); 
			this.tabControlAxes.TabStyle = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabControlAxes.Appearance"))); 
			this.tabControlAxes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControlAxes.BackgroundImage"))); 
			this.tabControlAxes.Controls.Add(this.tabPageX); 
			this.tabControlAxes.Controls.Add(this.tabPageY); 
			this.tabControlAxes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControlAxes.Dock"))); 
			this.tabControlAxes.Enabled = ((bool)(resources.GetObject("tabControlAxes.Enabled"))); 
			this.tabControlAxes.Font = ((System.Drawing.Font)(resources.GetObject("tabControlAxes.Font"))); 
			this.tabControlAxes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControlAxes.ImeMode"))); 
			this.tabControlAxes.UnselectedTabColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(165)), ((System.Byte)(224))); 
			this.tabControlAxes.HighlightColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(225)), ((System.Byte)(252))); 
			this.tabControlAxes.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabControlAxes.ItemSize"))); 
			this.tabControlAxes.Location = ((System.Drawing.Point)(resources.GetObject("tabControlAxes.Location"))); 
			this.tabControlAxes.Name = "tabControlAxes"; 
			this.tabControlAxes.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(165)), ((System.Byte)(224))); 
			this.tabControlAxes.Padding = ((System.Drawing.Point)(resources.GetObject("tabControlAxes.Padding"))); 
			this.tabControlAxes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControlAxes.RightToLeft"))); 
			this.tabControlAxes.SelectedIndex = 0; 
			this.tabControlAxes.ShowToolTips = ((bool)(resources.GetObject("tabControlAxes.ShowToolTips"))); 
			this.tabControlAxes.Size = ((System.Drawing.Size)(resources.GetObject("tabControlAxes.Size"))); 
			this.tabControlAxes.TabIndex = ((int)(resources.GetObject("tabControlAxes.TabIndex"))); 
			this.tabControlAxes.Text = resources.GetString("tabControlAxes.Text"); 
			this.tabControlAxes.TextColor = System.Drawing.Color.Black; 
			this.tabControlAxes.Visible = ((bool)(resources.GetObject("tabControlAxes.Visible"))); 
			// 
			// tabPageX 
			// 
			this.tabPageX.AccessibleDescription = resources.GetString("tabPageX.AccessibleDescription"); 
			this.tabPageX.AccessibleName = resources.GetString("tabPageX.AccessibleName"); 
			this.tabPageX.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageX.Anchor"))); 
			this.tabPageX.AutoScroll = ((bool)(resources.GetObject("tabPageX.AutoScroll"))); 
			this.tabPageX.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageX.AutoScrollMargin"))); 
			this.tabPageX.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageX.AutoScrollMinSize"))); 
			this.tabPageX.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageX.BackgroundImage"))); 
			this.tabPageX.Controls.Add(this.axisEditorControlX); 
			this.tabPageX.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageX.Dock"))); 
			this.tabPageX.Enabled = ((bool)(resources.GetObject("tabPageX.Enabled"))); 
			this.tabPageX.Font = ((System.Drawing.Font)(resources.GetObject("tabPageX.Font"))); 
			this.tabPageX.ImageIndex = ((int)(resources.GetObject("tabPageX.ImageIndex"))); 
			this.tabPageX.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageX.ImeMode"))); 
			this.tabPageX.Location = ((System.Drawing.Point)(resources.GetObject("tabPageX.Location"))); 
			this.tabPageX.Name = "tabPageX"; 
			this.tabPageX.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageX.RightToLeft"))); 
			this.tabPageX.Size = ((System.Drawing.Size)(resources.GetObject("tabPageX.Size"))); 
			this.tabPageX.TabIndex = ((int)(resources.GetObject("tabPageX.TabIndex"))); 
			this.tabPageX.Text = resources.GetString("tabPageX.Text"); 
			this.tabPageX.ToolTipText = resources.GetString("tabPageX.ToolTipText"); 
			this.tabPageX.Visible = ((bool)(resources.GetObject("tabPageX.Visible"))); 
			// 
			// axisEditorControlX 
			// 
			this.axisEditorControlX.AccessibleDescription = resources.GetString("axisEditorControlX.AccessibleDescription"); 
			this.axisEditorControlX.AccessibleName = resources.GetString("axisEditorControlX.AccessibleName"); 
			this.axisEditorControlX.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("axisEditorControlX.Anchor"))); 
			this.axisEditorControlX.AutoScroll = ((bool)(resources.GetObject("axisEditorControlX.AutoScroll"))); 
			this.axisEditorControlX.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("axisEditorControlX.AutoScrollMargin"))); 
			this.axisEditorControlX.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("axisEditorControlX.AutoScrollMinSize"))); 
			this.axisEditorControlX.BackColor = System.Drawing.Color.AliceBlue; 
			this.axisEditorControlX.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("axisEditorControlX.BackgroundImage"))); 
			this.axisEditorControlX.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("axisEditorControlX.Dock"))); 
			this.axisEditorControlX.Enabled = ((bool)(resources.GetObject("axisEditorControlX.Enabled"))); 
			this.axisEditorControlX.Font = ((System.Drawing.Font)(resources.GetObject("axisEditorControlX.Font"))); 
			this.axisEditorControlX.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("axisEditorControlX.ImeMode"))); 
			this.axisEditorControlX.Location = ((System.Drawing.Point)(resources.GetObject("axisEditorControlX.Location"))); 
			this.axisEditorControlX.Name = "axisEditorControlX"; 
			this.axisEditorControlX.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("axisEditorControlX.RightToLeft"))); 
			this.axisEditorControlX.Size = ((System.Drawing.Size)(resources.GetObject("axisEditorControlX.Size"))); 
			this.axisEditorControlX.TabIndex = ((int)(resources.GetObject("axisEditorControlX.TabIndex"))); 
			this.axisEditorControlX.Visible = ((bool)(resources.GetObject("axisEditorControlX.Visible"))); 
			// 
			// tabPageY 
			// 
			this.tabPageY.AccessibleDescription = resources.GetString("tabPageY.AccessibleDescription"); 
			this.tabPageY.AccessibleName = resources.GetString("tabPageY.AccessibleName"); 
			this.tabPageY.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageY.Anchor"))); 
			this.tabPageY.AutoScroll = ((bool)(resources.GetObject("tabPageY.AutoScroll"))); 
			this.tabPageY.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageY.AutoScrollMargin"))); 
			this.tabPageY.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageY.AutoScrollMinSize"))); 
			this.tabPageY.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageY.BackgroundImage"))); 
			this.tabPageY.Controls.Add(this.axisEditorControlY); 
			this.tabPageY.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageY.Dock"))); 
			this.tabPageY.Enabled = ((bool)(resources.GetObject("tabPageY.Enabled"))); 
			this.tabPageY.Font = ((System.Drawing.Font)(resources.GetObject("tabPageY.Font"))); 
			this.tabPageY.ImageIndex = ((int)(resources.GetObject("tabPageY.ImageIndex"))); 
			this.tabPageY.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageY.ImeMode"))); 
			this.tabPageY.Location = ((System.Drawing.Point)(resources.GetObject("tabPageY.Location"))); 
			this.tabPageY.Name = "tabPageY"; 
			this.tabPageY.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageY.RightToLeft"))); 
			this.tabPageY.Size = ((System.Drawing.Size)(resources.GetObject("tabPageY.Size"))); 
			this.tabPageY.TabIndex = ((int)(resources.GetObject("tabPageY.TabIndex"))); 
			this.tabPageY.Text = resources.GetString("tabPageY.Text"); 
			this.tabPageY.ToolTipText = resources.GetString("tabPageY.ToolTipText"); 
			this.tabPageY.Visible = ((bool)(resources.GetObject("tabPageY.Visible"))); 
			// 
			// axisEditorControlY 
			// 
			this.axisEditorControlY.AccessibleDescription = resources.GetString("axisEditorControlY.AccessibleDescription"); 
			this.axisEditorControlY.AccessibleName = resources.GetString("axisEditorControlY.AccessibleName"); 
			this.axisEditorControlY.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("axisEditorControlY.Anchor"))); 
			this.axisEditorControlY.AutoScroll = ((bool)(resources.GetObject("axisEditorControlY.AutoScroll"))); 
			this.axisEditorControlY.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("axisEditorControlY.AutoScrollMargin"))); 
			this.axisEditorControlY.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("axisEditorControlY.AutoScrollMinSize"))); 
			this.axisEditorControlY.BackColor = System.Drawing.Color.AliceBlue; 
			this.axisEditorControlY.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("axisEditorControlY.BackgroundImage"))); 
			this.axisEditorControlY.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("axisEditorControlY.Dock"))); 
			this.axisEditorControlY.Enabled = ((bool)(resources.GetObject("axisEditorControlY.Enabled"))); 
			this.axisEditorControlY.Font = ((System.Drawing.Font)(resources.GetObject("axisEditorControlY.Font"))); 
			this.axisEditorControlY.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("axisEditorControlY.ImeMode"))); 
			this.axisEditorControlY.Location = ((System.Drawing.Point)(resources.GetObject("axisEditorControlY.Location"))); 
			this.axisEditorControlY.Name = "axisEditorControlY"; 
			this.axisEditorControlY.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("axisEditorControlY.RightToLeft"))); 
			this.axisEditorControlY.Size = ((System.Drawing.Size)(resources.GetObject("axisEditorControlY.Size"))); 
			this.axisEditorControlY.TabIndex = ((int)(resources.GetObject("axisEditorControlY.TabIndex"))); 
			this.axisEditorControlY.Visible = ((bool)(resources.GetObject("axisEditorControlY.Visible"))); 
			// 
			// $this 
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription"); 
			this.AccessibleName = resources.GetString("$this.AccessibleName"); 
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll"))); 
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin"))); 
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize"))); 
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage"))); 
			this.Controls.Add(this.tabControlAxes); 
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled"))); 
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font"))); 
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode"))); 
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location"))); 
			this.Name = "AxesPage"; 
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft"))); 
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size"))); 
			this.tabControlAxes.ResumeLayout(false); 
			this.tabPageX.ResumeLayout(false); 
			this.tabPageY.ResumeLayout(false); 
			this.ResumeLayout(false); 
		} 
		 #endregion 
		public WizardForm Host  
		{ 
			// Write-only. The host's preview chart must have at least one chart area with at least
			// three axes. The X editor gets axis index 0 and the Y editor gets index 2.
			set 
			{ 
				axisEditorControlX.Init(value.PreviewControl.ChartAreas[0].Axes[0],value); 
				axisEditorControlY.Init(value.PreviewControl.ChartAreas[0].Axes[2],value); 

			} 
		} 

		/// <summary>
		/// Does nothing: this page ignores data source changes.
		/// </summary>
		public void OnDatasourceChanged() 
		{ 
		} 


	} 
} 

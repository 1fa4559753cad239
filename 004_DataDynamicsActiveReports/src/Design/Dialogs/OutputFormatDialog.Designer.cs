using System;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	internal partial class OutputFormatDialog : Form
	{
		private System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.GroupBox grpSample;
		private System.Windows.Forms.Label lblSample;
		private System.Windows.Forms.Label lblDecimalPlaces;
		private System.Windows.Forms.CheckBox chkUseThousandsSep;
		private System.Windows.Forms.Label lblNegativeNumbers;
		private System.Windows.Forms.Label lblSymbol;
		private System.Windows.Forms.Panel pnlNegativeNumbers;
		private System.Windows.Forms.Panel pnlSymbol;
		private System.Windows.Forms.Panel pnlDecimalPlaces;
		private System.Windows.Forms.ListBox lstFormatsNegative;
		private System.Windows.Forms.ComboBox cboSymbol;
		private System.Windows.Forms.ListBox lstCategory;
		private System.Windows.Forms.Label lblGeneral;
		private System.Windows.Forms.Panel pnlFormatSpecial;
		private System.Windows.Forms.ListBox lstSpecial;
		private System.Windows.Forms.TextBox txtCustomFormat;
		private System.Windows.Forms.Panel pnlFormatNumber;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.DomainUpDown udDecimalPlaces;
		private System.Windows.Forms.Button btnUnitTests;
		private System.Windows.Forms.Label lblDebugSample;
		private System.Windows.Forms.Label lblDebugFormat;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OutputFormatDialog));
			this.lblCategory = new System.Windows.Forms.Label();
			this.lstCategory = new System.Windows.Forms.ListBox();
			this.grpSample = new System.Windows.Forms.GroupBox();
			this.lblDebugSample = new System.Windows.Forms.Label();
			this.lblSample = new System.Windows.Forms.Label();
			this.pnlFormatNumber = new System.Windows.Forms.Panel();
			this.chkUseThousandsSep = new System.Windows.Forms.CheckBox();
			this.pnlDecimalPlaces = new System.Windows.Forms.Panel();
			this.udDecimalPlaces = new System.Windows.Forms.DomainUpDown();
			this.lblDecimalPlaces = new System.Windows.Forms.Label();
			this.pnlSymbol = new System.Windows.Forms.Panel();
			this.cboSymbol = new System.Windows.Forms.ComboBox();
			this.lblSymbol = new System.Windows.Forms.Label();
			this.pnlNegativeNumbers = new System.Windows.Forms.Panel();
			this.lstFormatsNegative = new System.Windows.Forms.ListBox();
			this.lblNegativeNumbers = new System.Windows.Forms.Label();
			this.pnlFormatSpecial = new System.Windows.Forms.Panel();
			this.lstSpecial = new System.Windows.Forms.ListBox();
			this.txtCustomFormat = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.lblGeneral = new System.Windows.Forms.Label();
			this.btnUnitTests = new System.Windows.Forms.Button();
			this.lblDebugFormat = new System.Windows.Forms.Label();
			this.grpSample.SuspendLayout();
			this.pnlFormatNumber.SuspendLayout();
			this.pnlDecimalPlaces.SuspendLayout();
			this.pnlSymbol.SuspendLayout();
			this.pnlNegativeNumbers.SuspendLayout();
			this.pnlFormatSpecial.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblCategory
			//
			this.lblCategory.AccessibleDescription = resources.GetString("lblCategory.AccessibleDescription");
			this.lblCategory.AccessibleName = resources.GetString("lblCategory.AccessibleName");
			this.lblCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblCategory.Anchor")));
			this.lblCategory.AutoSize = ((bool)(resources.GetObject("lblCategory.AutoSize")));
			this.lblCategory.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblCategory.Dock")));
			this.lblCategory.Enabled = ((bool)(resources.GetObject("lblCategory.Enabled")));
			this.lblCategory.Font = ((System.Drawing.Font)(resources.GetObject("lblCategory.Font")));
			this.lblCategory.Image = ((System.Drawing.Image)(resources.GetObject("lblCategory.Image")));
			this.lblCategory.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCategory.ImageAlign")));
			this.lblCategory.ImageIndex = ((int)(resources.GetObject("lblCategory.ImageIndex")));
			this.lblCategory.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblCategory.ImeMode")));
			this.lblCategory.Location = ((System.Drawing.Point)(resources.GetObject("lblCategory.Location")));
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblCategory.RightToLeft")));
			this.lblCategory.Size = ((System.Drawing.Size)(resources.GetObject("lblCategory.Size")));
			this.lblCategory.TabIndex = ((int)(resources.GetObject("lblCategory.TabIndex")));
			this.lblCategory.Text = resources.GetString("lblCategory.Text");
			this.lblCategory.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCategory.TextAlign")));
			this.lblCategory.Visible = ((bool)(resources.GetObject("lblCategory.Visible")));
			// 
			// lstCategory
			//
			this.lstCategory.AccessibleDescription = resources.GetString("lstCategory.AccessibleDescription");
			this.lstCategory.AccessibleName = resources.GetString("lstCategory.AccessibleName");
			this.lstCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lstCategory.Anchor")));
			this.lstCategory.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lstCategory.BackgroundImage")));
			this.lstCategory.ColumnWidth = ((int)(resources.GetObject("lstCategory.ColumnWidth")));
			this.lstCategory.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lstCategory.Dock")));
			this.lstCategory.Enabled = ((bool)(resources.GetObject("lstCategory.Enabled")));
			this.lstCategory.Font = ((System.Drawing.Font)(resources.GetObject("lstCategory.Font")));
			this.lstCategory.HorizontalExtent = ((int)(resources.GetObject("lstCategory.HorizontalExtent")));
			this.lstCategory.HorizontalScrollbar = ((bool)(resources.GetObject("lstCategory.HorizontalScrollbar")));
			this.lstCategory.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lstCategory.ImeMode")));
			this.lstCategory.IntegralHeight = ((bool)(resources.GetObject("lstCategory.IntegralHeight")));
			this.lstCategory.ItemHeight = ((int)(resources.GetObject("lstCategory.ItemHeight")));
			this.lstCategory.Items.AddRange(new object[] {
														 resources.GetString("lstCategory.Items.Items"),
														 resources.GetString("lstCategory.Items.Items1"),
														 resources.GetString("lstCategory.Items.Items2"),
														 resources.GetString("lstCategory.Items.Items3"),
														 resources.GetString("lstCategory.Items.Items4"),
														 resources.GetString("lstCategory.Items.Items5"),
														 resources.GetString("lstCategory.Items.Items6")});
			this.lstCategory.Location = ((System.Drawing.Point)(resources.GetObject("lstCategory.Location")));
			this.lstCategory.Name = "lstCategory";
			this.lstCategory.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lstCategory.RightToLeft")));
			this.lstCategory.ScrollAlwaysVisible = ((bool)(resources.GetObject("lstCategory.ScrollAlwaysVisible")));
			this.lstCategory.Size = ((System.Drawing.Size)(resources.GetObject("lstCategory.Size")));
			this.lstCategory.TabIndex = ((int)(resources.GetObject("lstCategory.TabIndex")));
			this.lstCategory.Visible = ((bool)(resources.GetObject("lstCategory.Visible")));
			this.lstCategory.SelectedIndexChanged += new System.EventHandler(this.lstCategory_SelectedIndexChanged);
			// 
			// grpSample
			//
			this.grpSample.AccessibleDescription = resources.GetString("grpSample.AccessibleDescription");
			this.grpSample.AccessibleName = resources.GetString("grpSample.AccessibleName");
			this.grpSample.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grpSample.Anchor")));
			this.grpSample.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpSample.BackgroundImage")));
			this.grpSample.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.lblDebugSample,
																					this.lblSample});
			this.grpSample.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grpSample.Dock")));
			this.grpSample.Enabled = ((bool)(resources.GetObject("grpSample.Enabled")));
			this.grpSample.Font = ((System.Drawing.Font)(resources.GetObject("grpSample.Font")));
			this.grpSample.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grpSample.ImeMode")));
			this.grpSample.Location = ((System.Drawing.Point)(resources.GetObject("grpSample.Location")));
			this.grpSample.Name = "grpSample";
			this.grpSample.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grpSample.RightToLeft")));
			this.grpSample.Size = ((System.Drawing.Size)(resources.GetObject("grpSample.Size")));
			this.grpSample.TabIndex = ((int)(resources.GetObject("grpSample.TabIndex")));
			this.grpSample.TabStop = false;
			this.grpSample.Text = resources.GetString("grpSample.Text");
			this.grpSample.Visible = ((bool)(resources.GetObject("grpSample.Visible")));
			// 
			// lblDebugSample
			//
			this.lblDebugSample.AccessibleDescription = resources.GetString("lblDebugSample.AccessibleDescription");
			this.lblDebugSample.AccessibleName = resources.GetString("lblDebugSample.AccessibleName");
			this.lblDebugSample.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblDebugSample.Anchor")));
			this.lblDebugSample.AutoSize = ((bool)(resources.GetObject("lblDebugSample.AutoSize")));
			this.lblDebugSample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblDebugSample.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblDebugSample.Dock")));
			this.lblDebugSample.Enabled = ((bool)(resources.GetObject("lblDebugSample.Enabled")));
			this.lblDebugSample.Font = ((System.Drawing.Font)(resources.GetObject("lblDebugSample.Font")));
			this.lblDebugSample.ForeColor = System.Drawing.Color.Red;
			this.lblDebugSample.Image = ((System.Drawing.Image)(resources.GetObject("lblDebugSample.Image")));
			this.lblDebugSample.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDebugSample.ImageAlign")));
			this.lblDebugSample.ImageIndex = ((int)(resources.GetObject("lblDebugSample.ImageIndex")));
			this.lblDebugSample.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblDebugSample.ImeMode")));
			this.lblDebugSample.Location = ((System.Drawing.Point)(resources.GetObject("lblDebugSample.Location")));
			this.lblDebugSample.Name = "lblDebugSample";
			this.lblDebugSample.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblDebugSample.RightToLeft")));
			this.lblDebugSample.Size = ((System.Drawing.Size)(resources.GetObject("lblDebugSample.Size")));
			this.lblDebugSample.TabIndex = ((int)(resources.GetObject("lblDebugSample.TabIndex")));
			this.lblDebugSample.Text = resources.GetString("lblDebugSample.Text");
			this.lblDebugSample.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDebugSample.TextAlign")));
			this.lblDebugSample.Visible = ((bool)(resources.GetObject("lblDebugSample.Visible")));
			// 
			// lblSample
			//
			this.lblSample.AccessibleDescription = resources.GetString("lblSample.AccessibleDescription");
			this.lblSample.AccessibleName = resources.GetString("lblSample.AccessibleName");
			this.lblSample.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblSample.Anchor")));
			this.lblSample.AutoSize = ((bool)(resources.GetObject("lblSample.AutoSize")));
			this.lblSample.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblSample.Dock")));
			this.lblSample.Enabled = ((bool)(resources.GetObject("lblSample.Enabled")));
			this.lblSample.Font = ((System.Drawing.Font)(resources.GetObject("lblSample.Font")));
			this.lblSample.Image = ((System.Drawing.Image)(resources.GetObject("lblSample.Image")));
			this.lblSample.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSample.ImageAlign")));
			this.lblSample.ImageIndex = ((int)(resources.GetObject("lblSample.ImageIndex")));
			this.lblSample.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblSample.ImeMode")));
			this.lblSample.Location = ((System.Drawing.Point)(resources.GetObject("lblSample.Location")));
			this.lblSample.Name = "lblSample";
			this.lblSample.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblSample.RightToLeft")));
			this.lblSample.Size = ((System.Drawing.Size)(resources.GetObject("lblSample.Size")));
			this.lblSample.TabIndex = ((int)(resources.GetObject("lblSample.TabIndex")));
			this.lblSample.Text = resources.GetString("lblSample.Text");
			this.lblSample.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSample.TextAlign")));
			this.lblSample.Visible = ((bool)(resources.GetObject("lblSample.Visible")));
			// 
			// pnlFormatNumber
			//
			this.pnlFormatNumber.AccessibleDescription = resources.GetString("pnlFormatNumber.AccessibleDescription");
			this.pnlFormatNumber.AccessibleName = resources.GetString("pnlFormatNumber.AccessibleName");
			this.pnlFormatNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlFormatNumber.Anchor")));
			this.pnlFormatNumber.AutoScroll = ((bool)(resources.GetObject("pnlFormatNumber.AutoScroll")));
			this.pnlFormatNumber.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlFormatNumber.AutoScrollMargin")));
			this.pnlFormatNumber.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlFormatNumber.AutoScrollMinSize")));
			this.pnlFormatNumber.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlFormatNumber.BackgroundImage")));
			this.pnlFormatNumber.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.chkUseThousandsSep,
																						  this.pnlDecimalPlaces,
																						  this.pnlSymbol,
																						  this.pnlNegativeNumbers});
			this.pnlFormatNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlFormatNumber.Dock")));
			this.pnlFormatNumber.Enabled = ((bool)(resources.GetObject("pnlFormatNumber.Enabled")));
			this.pnlFormatNumber.Font = ((System.Drawing.Font)(resources.GetObject("pnlFormatNumber.Font")));
			this.pnlFormatNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlFormatNumber.ImeMode")));
			this.pnlFormatNumber.Location = ((System.Drawing.Point)(resources.GetObject("pnlFormatNumber.Location")));
			this.pnlFormatNumber.Name = "pnlFormatNumber";
			this.pnlFormatNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlFormatNumber.RightToLeft")));
			this.pnlFormatNumber.Size = ((System.Drawing.Size)(resources.GetObject("pnlFormatNumber.Size")));
			this.pnlFormatNumber.TabIndex = ((int)(resources.GetObject("pnlFormatNumber.TabIndex")));
			this.pnlFormatNumber.Text = resources.GetString("pnlFormatNumber.Text");
			this.pnlFormatNumber.Visible = ((bool)(resources.GetObject("pnlFormatNumber.Visible")));
			// 
			// chkUseThousandsSep
			//
			this.chkUseThousandsSep.AccessibleDescription = resources.GetString("chkUseThousandsSep.AccessibleDescription");
			this.chkUseThousandsSep.AccessibleName = resources.GetString("chkUseThousandsSep.AccessibleName");
			this.chkUseThousandsSep.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkUseThousandsSep.Anchor")));
			this.chkUseThousandsSep.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkUseThousandsSep.Appearance")));
			this.chkUseThousandsSep.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkUseThousandsSep.BackgroundImage")));
			this.chkUseThousandsSep.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkUseThousandsSep.CheckAlign")));
			this.chkUseThousandsSep.Checked = true;
			this.chkUseThousandsSep.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkUseThousandsSep.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkUseThousandsSep.Dock")));
			this.chkUseThousandsSep.Enabled = ((bool)(resources.GetObject("chkUseThousandsSep.Enabled")));
			this.chkUseThousandsSep.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkUseThousandsSep.FlatStyle")));
			this.chkUseThousandsSep.Font = ((System.Drawing.Font)(resources.GetObject("chkUseThousandsSep.Font")));
			this.chkUseThousandsSep.Image = ((System.Drawing.Image)(resources.GetObject("chkUseThousandsSep.Image")));
			this.chkUseThousandsSep.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkUseThousandsSep.ImageAlign")));
			this.chkUseThousandsSep.ImageIndex = ((int)(resources.GetObject("chkUseThousandsSep.ImageIndex")));
			this.chkUseThousandsSep.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkUseThousandsSep.ImeMode")));
			this.chkUseThousandsSep.Location = ((System.Drawing.Point)(resources.GetObject("chkUseThousandsSep.Location")));
			this.chkUseThousandsSep.Name = "chkUseThousandsSep";
			this.chkUseThousandsSep.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkUseThousandsSep.RightToLeft")));
			this.chkUseThousandsSep.Size = ((System.Drawing.Size)(resources.GetObject("chkUseThousandsSep.Size")));
			this.chkUseThousandsSep.TabIndex = ((int)(resources.GetObject("chkUseThousandsSep.TabIndex")));
			this.chkUseThousandsSep.Text = resources.GetString("chkUseThousandsSep.Text");
			this.chkUseThousandsSep.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkUseThousandsSep.TextAlign")));
			this.chkUseThousandsSep.Visible = ((bool)(resources.GetObject("chkUseThousandsSep.Visible")));
			this.chkUseThousandsSep.CheckedChanged += new System.EventHandler(this.chkUseThousandsSep_CheckedChanged);
			// 
			// pnlDecimalPlaces
			//
			this.pnlDecimalPlaces.AccessibleDescription = resources.GetString("pnlDecimalPlaces.AccessibleDescription");
			this.pnlDecimalPlaces.AccessibleName = resources.GetString("pnlDecimalPlaces.AccessibleName");
			this.pnlDecimalPlaces.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlDecimalPlaces.Anchor")));
			this.pnlDecimalPlaces.AutoScroll = ((bool)(resources.GetObject("pnlDecimalPlaces.AutoScroll")));
			this.pnlDecimalPlaces.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlDecimalPlaces.AutoScrollMargin")));
			this.pnlDecimalPlaces.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlDecimalPlaces.AutoScrollMinSize")));
			this.pnlDecimalPlaces.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlDecimalPlaces.BackgroundImage")));
			this.pnlDecimalPlaces.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.udDecimalPlaces,
																						   this.lblDecimalPlaces});
			this.pnlDecimalPlaces.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlDecimalPlaces.Dock")));
			this.pnlDecimalPlaces.Enabled = ((bool)(resources.GetObject("pnlDecimalPlaces.Enabled")));
			this.pnlDecimalPlaces.Font = ((System.Drawing.Font)(resources.GetObject("pnlDecimalPlaces.Font")));
			this.pnlDecimalPlaces.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlDecimalPlaces.ImeMode")));
			this.pnlDecimalPlaces.Location = ((System.Drawing.Point)(resources.GetObject("pnlDecimalPlaces.Location")));
			this.pnlDecimalPlaces.Name = "pnlDecimalPlaces";
			this.pnlDecimalPlaces.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlDecimalPlaces.RightToLeft")));
			this.pnlDecimalPlaces.Size = ((System.Drawing.Size)(resources.GetObject("pnlDecimalPlaces.Size")));
			this.pnlDecimalPlaces.TabIndex = ((int)(resources.GetObject("pnlDecimalPlaces.TabIndex")));
			this.pnlDecimalPlaces.Text = resources.GetString("pnlDecimalPlaces.Text");
			this.pnlDecimalPlaces.Visible = ((bool)(resources.GetObject("pnlDecimalPlaces.Visible")));
			// 
			// udDecimalPlaces
			// 
			this.udDecimalPlaces.AccessibleDescription = resources.GetString("udDecimalPlaces.AccessibleDescription");
			this.udDecimalPlaces.AccessibleName = resources.GetString("udDecimalPlaces.AccessibleName");
			this.udDecimalPlaces.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("udDecimalPlaces.Anchor")));
			this.udDecimalPlaces.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("udDecimalPlaces.Dock")));
			this.udDecimalPlaces.Enabled = ((bool)(resources.GetObject("udDecimalPlaces.Enabled")));
			this.udDecimalPlaces.Font = ((System.Drawing.Font)(resources.GetObject("udDecimalPlaces.Font")));
			this.udDecimalPlaces.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("udDecimalPlaces.ImeMode")));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items1"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items2"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items3"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items4"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items5"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items6"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items7"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items8"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items9"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items10"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items11"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items12"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items13"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items14"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items15"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items16"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items17"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items18"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items19"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items20"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items21"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items22"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items23"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items24"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items25"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items26"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items27"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items28"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items29"));
			this.udDecimalPlaces.Items.Add(resources.GetString("udDecimalPlaces.Items.Items30"));
			this.udDecimalPlaces.Location = ((System.Drawing.Point)(resources.GetObject("udDecimalPlaces.Location")));
			this.udDecimalPlaces.Name = "udDecimalPlaces";
			this.udDecimalPlaces.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("udDecimalPlaces.RightToLeft")));
			this.udDecimalPlaces.Size = ((System.Drawing.Size)(resources.GetObject("udDecimalPlaces.Size")));
			this.udDecimalPlaces.TabIndex = ((int)(resources.GetObject("udDecimalPlaces.TabIndex")));
			this.udDecimalPlaces.Text = resources.GetString("udDecimalPlaces.Text");
			this.udDecimalPlaces.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("udDecimalPlaces.TextAlign")));
			this.udDecimalPlaces.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("udDecimalPlaces.UpDownAlign")));
			this.udDecimalPlaces.Visible = ((bool)(resources.GetObject("udDecimalPlaces.Visible")));
			this.udDecimalPlaces.Wrap = ((bool)(resources.GetObject("udDecimalPlaces.Wrap")));
			this.udDecimalPlaces.SelectedItemChanged += new System.EventHandler(this.udDecimalPlaces_SelectedItemChanged);
			// 
			// lblDecimalPlaces
			//
			this.lblDecimalPlaces.AccessibleDescription = resources.GetString("lblDecimalPlaces.AccessibleDescription");
			this.lblDecimalPlaces.AccessibleName = resources.GetString("lblDecimalPlaces.AccessibleName");
			this.lblDecimalPlaces.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblDecimalPlaces.Anchor")));
			this.lblDecimalPlaces.AutoSize = ((bool)(resources.GetObject("lblDecimalPlaces.AutoSize")));
			this.lblDecimalPlaces.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblDecimalPlaces.Dock")));
			this.lblDecimalPlaces.Enabled = ((bool)(resources.GetObject("lblDecimalPlaces.Enabled")));
			this.lblDecimalPlaces.Font = ((System.Drawing.Font)(resources.GetObject("lblDecimalPlaces.Font")));
			this.lblDecimalPlaces.Image = ((System.Drawing.Image)(resources.GetObject("lblDecimalPlaces.Image")));
			this.lblDecimalPlaces.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDecimalPlaces.ImageAlign")));
			this.lblDecimalPlaces.ImageIndex = ((int)(resources.GetObject("lblDecimalPlaces.ImageIndex")));
			this.lblDecimalPlaces.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblDecimalPlaces.ImeMode")));
			this.lblDecimalPlaces.Location = ((System.Drawing.Point)(resources.GetObject("lblDecimalPlaces.Location")));
			this.lblDecimalPlaces.Name = "lblDecimalPlaces";
			this.lblDecimalPlaces.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblDecimalPlaces.RightToLeft")));
			this.lblDecimalPlaces.Size = ((System.Drawing.Size)(resources.GetObject("lblDecimalPlaces.Size")));
			this.lblDecimalPlaces.TabIndex = ((int)(resources.GetObject("lblDecimalPlaces.TabIndex")));
			this.lblDecimalPlaces.Text = resources.GetString("lblDecimalPlaces.Text");
			this.lblDecimalPlaces.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDecimalPlaces.TextAlign")));
			this.lblDecimalPlaces.Visible = ((bool)(resources.GetObject("lblDecimalPlaces.Visible")));
			// 
			// pnlSymbol
			//
			this.pnlSymbol.AccessibleDescription = resources.GetString("pnlSymbol.AccessibleDescription");
			this.pnlSymbol.AccessibleName = resources.GetString("pnlSymbol.AccessibleName");
			this.pnlSymbol.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlSymbol.Anchor")));
			this.pnlSymbol.AutoScroll = ((bool)(resources.GetObject("pnlSymbol.AutoScroll")));
			this.pnlSymbol.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlSymbol.AutoScrollMargin")));
			this.pnlSymbol.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlSymbol.AutoScrollMinSize")));
			this.pnlSymbol.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlSymbol.BackgroundImage")));
			this.pnlSymbol.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.cboSymbol,
																					this.lblSymbol});
			this.pnlSymbol.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlSymbol.Dock")));
			this.pnlSymbol.Enabled = ((bool)(resources.GetObject("pnlSymbol.Enabled")));
			this.pnlSymbol.Font = ((System.Drawing.Font)(resources.GetObject("pnlSymbol.Font")));
			this.pnlSymbol.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlSymbol.ImeMode")));
			this.pnlSymbol.Location = ((System.Drawing.Point)(resources.GetObject("pnlSymbol.Location")));
			this.pnlSymbol.Name = "pnlSymbol";
			this.pnlSymbol.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlSymbol.RightToLeft")));
			this.pnlSymbol.Size = ((System.Drawing.Size)(resources.GetObject("pnlSymbol.Size")));
			this.pnlSymbol.TabIndex = ((int)(resources.GetObject("pnlSymbol.TabIndex")));
			this.pnlSymbol.Text = resources.GetString("pnlSymbol.Text");
			this.pnlSymbol.Visible = ((bool)(resources.GetObject("pnlSymbol.Visible")));
			// 
			// cboSymbol
			//
			this.cboSymbol.AccessibleDescription = resources.GetString("cboSymbol.AccessibleDescription");
			this.cboSymbol.AccessibleName = resources.GetString("cboSymbol.AccessibleName");
			this.cboSymbol.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboSymbol.Anchor")));
			this.cboSymbol.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboSymbol.BackgroundImage")));
			this.cboSymbol.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboSymbol.Dock")));
			this.cboSymbol.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cboSymbol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSymbol.Enabled = ((bool)(resources.GetObject("cboSymbol.Enabled")));
			this.cboSymbol.Font = ((System.Drawing.Font)(resources.GetObject("cboSymbol.Font")));
			this.cboSymbol.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboSymbol.ImeMode")));
			this.cboSymbol.IntegralHeight = ((bool)(resources.GetObject("cboSymbol.IntegralHeight")));
			this.cboSymbol.ItemHeight = ((int)(resources.GetObject("cboSymbol.ItemHeight")));
			this.cboSymbol.Location = ((System.Drawing.Point)(resources.GetObject("cboSymbol.Location")));
			this.cboSymbol.MaxDropDownItems = ((int)(resources.GetObject("cboSymbol.MaxDropDownItems")));
			this.cboSymbol.MaxLength = ((int)(resources.GetObject("cboSymbol.MaxLength")));
			this.cboSymbol.Name = "cboSymbol";
			this.cboSymbol.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboSymbol.RightToLeft")));
			this.cboSymbol.Size = ((System.Drawing.Size)(resources.GetObject("cboSymbol.Size")));
			this.cboSymbol.TabIndex = ((int)(resources.GetObject("cboSymbol.TabIndex")));
			this.cboSymbol.Text = resources.GetString("cboSymbol.Text");
			this.cboSymbol.Visible = ((bool)(resources.GetObject("cboSymbol.Visible")));
			this.cboSymbol.SelectedIndexChanged += new System.EventHandler(this.cboSymbol_SelectedIndexChanged);
			this.cboSymbol.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cboSymbol_MeasureItem);
			this.cboSymbol.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboSymbol_DrawItem);
			// 
			// lblSymbol
			//
			this.lblSymbol.AccessibleDescription = resources.GetString("lblSymbol.AccessibleDescription");
			this.lblSymbol.AccessibleName = resources.GetString("lblSymbol.AccessibleName");
			this.lblSymbol.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblSymbol.Anchor")));
			this.lblSymbol.AutoSize = ((bool)(resources.GetObject("lblSymbol.AutoSize")));
			this.lblSymbol.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblSymbol.Dock")));
			this.lblSymbol.Enabled = ((bool)(resources.GetObject("lblSymbol.Enabled")));
			this.lblSymbol.Font = ((System.Drawing.Font)(resources.GetObject("lblSymbol.Font")));
			this.lblSymbol.Image = ((System.Drawing.Image)(resources.GetObject("lblSymbol.Image")));
			this.lblSymbol.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSymbol.ImageAlign")));
			this.lblSymbol.ImageIndex = ((int)(resources.GetObject("lblSymbol.ImageIndex")));
			this.lblSymbol.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblSymbol.ImeMode")));
			this.lblSymbol.Location = ((System.Drawing.Point)(resources.GetObject("lblSymbol.Location")));
			this.lblSymbol.Name = "lblSymbol";
			this.lblSymbol.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblSymbol.RightToLeft")));
			this.lblSymbol.Size = ((System.Drawing.Size)(resources.GetObject("lblSymbol.Size")));
			this.lblSymbol.TabIndex = ((int)(resources.GetObject("lblSymbol.TabIndex")));
			this.lblSymbol.Text = resources.GetString("lblSymbol.Text");
			this.lblSymbol.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSymbol.TextAlign")));
			this.lblSymbol.Visible = ((bool)(resources.GetObject("lblSymbol.Visible")));
			// 
			// pnlNegativeNumbers
			//
			this.pnlNegativeNumbers.AccessibleDescription = resources.GetString("pnlNegativeNumbers.AccessibleDescription");
			this.pnlNegativeNumbers.AccessibleName = resources.GetString("pnlNegativeNumbers.AccessibleName");
			this.pnlNegativeNumbers.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlNegativeNumbers.Anchor")));
			this.pnlNegativeNumbers.AutoScroll = ((bool)(resources.GetObject("pnlNegativeNumbers.AutoScroll")));
			this.pnlNegativeNumbers.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlNegativeNumbers.AutoScrollMargin")));
			this.pnlNegativeNumbers.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlNegativeNumbers.AutoScrollMinSize")));
			this.pnlNegativeNumbers.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlNegativeNumbers.BackgroundImage")));
			this.pnlNegativeNumbers.Controls.AddRange(new System.Windows.Forms.Control[] {
																							 this.lstFormatsNegative,
																							 this.lblNegativeNumbers});
			this.pnlNegativeNumbers.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlNegativeNumbers.Dock")));
			this.pnlNegativeNumbers.Enabled = ((bool)(resources.GetObject("pnlNegativeNumbers.Enabled")));
			this.pnlNegativeNumbers.Font = ((System.Drawing.Font)(resources.GetObject("pnlNegativeNumbers.Font")));
			this.pnlNegativeNumbers.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlNegativeNumbers.ImeMode")));
			this.pnlNegativeNumbers.Location = ((System.Drawing.Point)(resources.GetObject("pnlNegativeNumbers.Location")));
			this.pnlNegativeNumbers.Name = "pnlNegativeNumbers";
			this.pnlNegativeNumbers.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlNegativeNumbers.RightToLeft")));
			this.pnlNegativeNumbers.Size = ((System.Drawing.Size)(resources.GetObject("pnlNegativeNumbers.Size")));
			this.pnlNegativeNumbers.TabIndex = ((int)(resources.GetObject("pnlNegativeNumbers.TabIndex")));
			this.pnlNegativeNumbers.Text = resources.GetString("pnlNegativeNumbers.Text");
			this.pnlNegativeNumbers.Visible = ((bool)(resources.GetObject("pnlNegativeNumbers.Visible")));
			// 
			// lstFormatsNegative
			//
			this.lstFormatsNegative.AccessibleDescription = resources.GetString("lstFormatsNegative.AccessibleDescription");
			this.lstFormatsNegative.AccessibleName = resources.GetString("lstFormatsNegative.AccessibleName");
			this.lstFormatsNegative.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lstFormatsNegative.Anchor")));
			this.lstFormatsNegative.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lstFormatsNegative.BackgroundImage")));
			this.lstFormatsNegative.ColumnWidth = ((int)(resources.GetObject("lstFormatsNegative.ColumnWidth")));
			this.lstFormatsNegative.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lstFormatsNegative.Dock")));
			this.lstFormatsNegative.Enabled = ((bool)(resources.GetObject("lstFormatsNegative.Enabled")));
			this.lstFormatsNegative.Font = ((System.Drawing.Font)(resources.GetObject("lstFormatsNegative.Font")));
			this.lstFormatsNegative.HorizontalExtent = ((int)(resources.GetObject("lstFormatsNegative.HorizontalExtent")));
			this.lstFormatsNegative.HorizontalScrollbar = ((bool)(resources.GetObject("lstFormatsNegative.HorizontalScrollbar")));
			this.lstFormatsNegative.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lstFormatsNegative.ImeMode")));
			this.lstFormatsNegative.IntegralHeight = ((bool)(resources.GetObject("lstFormatsNegative.IntegralHeight")));
			this.lstFormatsNegative.ItemHeight = ((int)(resources.GetObject("lstFormatsNegative.ItemHeight")));
			this.lstFormatsNegative.Items.AddRange(new object[] {
																	resources.GetString("lstFormatsNegative.Items.Items"),
																	resources.GetString("lstFormatsNegative.Items.Items1")});
			this.lstFormatsNegative.Location = ((System.Drawing.Point)(resources.GetObject("lstFormatsNegative.Location")));
			this.lstFormatsNegative.Name = "lstFormatsNegative";
			this.lstFormatsNegative.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lstFormatsNegative.RightToLeft")));
			this.lstFormatsNegative.ScrollAlwaysVisible = ((bool)(resources.GetObject("lstFormatsNegative.ScrollAlwaysVisible")));
			this.lstFormatsNegative.Size = ((System.Drawing.Size)(resources.GetObject("lstFormatsNegative.Size")));
			this.lstFormatsNegative.TabIndex = ((int)(resources.GetObject("lstFormatsNegative.TabIndex")));
			this.lstFormatsNegative.Visible = ((bool)(resources.GetObject("lstFormatsNegative.Visible")));
			this.lstFormatsNegative.SelectedIndexChanged += new System.EventHandler(this.lstFormatsNegative_SelectedIndexChanged);
			// 
			// lblNegativeNumbers
			//
			this.lblNegativeNumbers.AccessibleDescription = resources.GetString("lblNegativeNumbers.AccessibleDescription");
			this.lblNegativeNumbers.AccessibleName = resources.GetString("lblNegativeNumbers.AccessibleName");
			this.lblNegativeNumbers.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblNegativeNumbers.Anchor")));
			this.lblNegativeNumbers.AutoSize = ((bool)(resources.GetObject("lblNegativeNumbers.AutoSize")));
			this.lblNegativeNumbers.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblNegativeNumbers.Dock")));
			this.lblNegativeNumbers.Enabled = ((bool)(resources.GetObject("lblNegativeNumbers.Enabled")));
			this.lblNegativeNumbers.Font = ((System.Drawing.Font)(resources.GetObject("lblNegativeNumbers.Font")));
			this.lblNegativeNumbers.Image = ((System.Drawing.Image)(resources.GetObject("lblNegativeNumbers.Image")));
			this.lblNegativeNumbers.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblNegativeNumbers.ImageAlign")));
			this.lblNegativeNumbers.ImageIndex = ((int)(resources.GetObject("lblNegativeNumbers.ImageIndex")));
			this.lblNegativeNumbers.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblNegativeNumbers.ImeMode")));
			this.lblNegativeNumbers.Location = ((System.Drawing.Point)(resources.GetObject("lblNegativeNumbers.Location")));
			this.lblNegativeNumbers.Name = "lblNegativeNumbers";
			this.lblNegativeNumbers.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblNegativeNumbers.RightToLeft")));
			this.lblNegativeNumbers.Size = ((System.Drawing.Size)(resources.GetObject("lblNegativeNumbers.Size")));
			this.lblNegativeNumbers.TabIndex = ((int)(resources.GetObject("lblNegativeNumbers.TabIndex")));
			this.lblNegativeNumbers.Text = resources.GetString("lblNegativeNumbers.Text");
			this.lblNegativeNumbers.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblNegativeNumbers.TextAlign")));
			this.lblNegativeNumbers.Visible = ((bool)(resources.GetObject("lblNegativeNumbers.Visible")));
			// 
			// pnlFormatSpecial
			//
			this.pnlFormatSpecial.AccessibleDescription = resources.GetString("pnlFormatSpecial.AccessibleDescription");
			this.pnlFormatSpecial.AccessibleName = resources.GetString("pnlFormatSpecial.AccessibleName");
			this.pnlFormatSpecial.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlFormatSpecial.Anchor")));
			this.pnlFormatSpecial.AutoScroll = ((bool)(resources.GetObject("pnlFormatSpecial.AutoScroll")));
			this.pnlFormatSpecial.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlFormatSpecial.AutoScrollMargin")));
			this.pnlFormatSpecial.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlFormatSpecial.AutoScrollMinSize")));
			this.pnlFormatSpecial.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlFormatSpecial.BackgroundImage")));
			this.pnlFormatSpecial.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.lstSpecial,
																						   this.txtCustomFormat});
			this.pnlFormatSpecial.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlFormatSpecial.Dock")));
			this.pnlFormatSpecial.Enabled = ((bool)(resources.GetObject("pnlFormatSpecial.Enabled")));
			this.pnlFormatSpecial.Font = ((System.Drawing.Font)(resources.GetObject("pnlFormatSpecial.Font")));
			this.pnlFormatSpecial.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlFormatSpecial.ImeMode")));
			this.pnlFormatSpecial.Location = ((System.Drawing.Point)(resources.GetObject("pnlFormatSpecial.Location")));
			this.pnlFormatSpecial.Name = "pnlFormatSpecial";
			this.pnlFormatSpecial.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlFormatSpecial.RightToLeft")));
			this.pnlFormatSpecial.Size = ((System.Drawing.Size)(resources.GetObject("pnlFormatSpecial.Size")));
			this.pnlFormatSpecial.TabIndex = ((int)(resources.GetObject("pnlFormatSpecial.TabIndex")));
			this.pnlFormatSpecial.Text = resources.GetString("pnlFormatSpecial.Text");
			this.pnlFormatSpecial.Visible = ((bool)(resources.GetObject("pnlFormatSpecial.Visible")));
			// 
			// lstSpecial
			//
			this.lstSpecial.AccessibleDescription = resources.GetString("lstSpecial.AccessibleDescription");
			this.lstSpecial.AccessibleName = resources.GetString("lstSpecial.AccessibleName");
			this.lstSpecial.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lstSpecial.Anchor")));
			this.lstSpecial.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lstSpecial.BackgroundImage")));
			this.lstSpecial.ColumnWidth = ((int)(resources.GetObject("lstSpecial.ColumnWidth")));
			this.lstSpecial.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lstSpecial.Dock")));
			this.lstSpecial.Enabled = ((bool)(resources.GetObject("lstSpecial.Enabled")));
			this.lstSpecial.Font = ((System.Drawing.Font)(resources.GetObject("lstSpecial.Font")));
			this.lstSpecial.HorizontalExtent = ((int)(resources.GetObject("lstSpecial.HorizontalExtent")));
			this.lstSpecial.HorizontalScrollbar = ((bool)(resources.GetObject("lstSpecial.HorizontalScrollbar")));
			this.lstSpecial.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lstSpecial.ImeMode")));
			this.lstSpecial.IntegralHeight = ((bool)(resources.GetObject("lstSpecial.IntegralHeight")));
			this.lstSpecial.ItemHeight = ((int)(resources.GetObject("lstSpecial.ItemHeight")));
			this.lstSpecial.Location = ((System.Drawing.Point)(resources.GetObject("lstSpecial.Location")));
			this.lstSpecial.Name = "lstSpecial";
			this.lstSpecial.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lstSpecial.RightToLeft")));
			this.lstSpecial.ScrollAlwaysVisible = ((bool)(resources.GetObject("lstSpecial.ScrollAlwaysVisible")));
			this.lstSpecial.Size = ((System.Drawing.Size)(resources.GetObject("lstSpecial.Size")));
			this.lstSpecial.TabIndex = ((int)(resources.GetObject("lstSpecial.TabIndex")));
			this.lstSpecial.Visible = ((bool)(resources.GetObject("lstSpecial.Visible")));
			this.lstSpecial.SelectedIndexChanged += new System.EventHandler(this.lstSpecial_SelectedIndexChanged);
			// 
			// txtCustomFormat
			//
			this.txtCustomFormat.AccessibleDescription = resources.GetString("txtCustomFormat.AccessibleDescription");
			this.txtCustomFormat.AccessibleName = resources.GetString("txtCustomFormat.AccessibleName");
			this.txtCustomFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtCustomFormat.Anchor")));
			this.txtCustomFormat.AutoSize = ((bool)(resources.GetObject("txtCustomFormat.AutoSize")));
			this.txtCustomFormat.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtCustomFormat.BackgroundImage")));
			this.txtCustomFormat.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtCustomFormat.Dock")));
			this.txtCustomFormat.Enabled = ((bool)(resources.GetObject("txtCustomFormat.Enabled")));
			this.txtCustomFormat.Font = ((System.Drawing.Font)(resources.GetObject("txtCustomFormat.Font")));
			this.txtCustomFormat.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtCustomFormat.ImeMode")));
			this.txtCustomFormat.Location = ((System.Drawing.Point)(resources.GetObject("txtCustomFormat.Location")));
			this.txtCustomFormat.MaxLength = ((int)(resources.GetObject("txtCustomFormat.MaxLength")));
			this.txtCustomFormat.Multiline = ((bool)(resources.GetObject("txtCustomFormat.Multiline")));
			this.txtCustomFormat.Name = "txtCustomFormat";
			this.txtCustomFormat.PasswordChar = ((char)(resources.GetObject("txtCustomFormat.PasswordChar")));
			this.txtCustomFormat.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtCustomFormat.RightToLeft")));
			this.txtCustomFormat.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtCustomFormat.ScrollBars")));
			this.txtCustomFormat.Size = ((System.Drawing.Size)(resources.GetObject("txtCustomFormat.Size")));
			this.txtCustomFormat.TabIndex = ((int)(resources.GetObject("txtCustomFormat.TabIndex")));
			this.txtCustomFormat.Text = resources.GetString("txtCustomFormat.Text");
			this.txtCustomFormat.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtCustomFormat.TextAlign")));
			this.txtCustomFormat.Visible = ((bool)(resources.GetObject("txtCustomFormat.Visible")));
			this.txtCustomFormat.WordWrap = ((bool)(resources.GetObject("txtCustomFormat.WordWrap")));
			this.txtCustomFormat.TextChanged += new System.EventHandler(this.txtCustomFormat_TextChanged);
			// 
			// btnOk
			// 
			this.btnOk.AccessibleDescription = resources.GetString("btnOk.AccessibleDescription");
			this.btnOk.AccessibleName = resources.GetString("btnOk.AccessibleName");
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnOk.Anchor")));
			this.btnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOk.BackgroundImage")));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnOk.Dock")));
			this.btnOk.Enabled = ((bool)(resources.GetObject("btnOk.Enabled")));
			this.btnOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnOk.FlatStyle")));
			this.btnOk.Font = ((System.Drawing.Font)(resources.GetObject("btnOk.Font")));
			this.btnOk.Image = ((System.Drawing.Image)(resources.GetObject("btnOk.Image")));
			this.btnOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOk.ImageAlign")));
			this.btnOk.ImageIndex = ((int)(resources.GetObject("btnOk.ImageIndex")));
			this.btnOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnOk.ImeMode")));
			this.btnOk.Location = ((System.Drawing.Point)(resources.GetObject("btnOk.Location")));
			this.btnOk.Name = "btnOk";
			this.btnOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnOk.RightToLeft")));
			this.btnOk.Size = ((System.Drawing.Size)(resources.GetObject("btnOk.Size")));
			this.btnOk.TabIndex = ((int)(resources.GetObject("btnOk.TabIndex")));
			this.btnOk.Text = resources.GetString("btnOk.Text");
			this.btnOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOk.TextAlign")));
			this.btnOk.Visible = ((bool)(resources.GetObject("btnOk.Visible")));
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = resources.GetString("btnCancel.AccessibleDescription");
			this.btnCancel.AccessibleName = resources.GetString("btnCancel.AccessibleName");
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCancel.Anchor")));
			this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCancel.Dock")));
			this.btnCancel.Enabled = ((bool)(resources.GetObject("btnCancel.Enabled")));
			this.btnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnCancel.FlatStyle")));
			this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.ImageAlign")));
			this.btnCancel.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageIndex")));
			this.btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCancel.ImeMode")));
			this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCancel.RightToLeft")));
			this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
			this.btnCancel.TabIndex = ((int)(resources.GetObject("btnCancel.TabIndex")));
			this.btnCancel.Text = resources.GetString("btnCancel.Text");
			this.btnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.TextAlign")));
			this.btnCancel.Visible = ((bool)(resources.GetObject("btnCancel.Visible")));
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnApply
			// 
			this.btnApply.AccessibleDescription = resources.GetString("btnApply.AccessibleDescription");
			this.btnApply.AccessibleName = resources.GetString("btnApply.AccessibleName");
			this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnApply.Anchor")));
			this.btnApply.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnApply.BackgroundImage")));
			this.btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnApply.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnApply.Dock")));
			this.btnApply.Enabled = ((bool)(resources.GetObject("btnApply.Enabled")));
			this.btnApply.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnApply.FlatStyle")));
			this.btnApply.Font = ((System.Drawing.Font)(resources.GetObject("btnApply.Font")));
			this.btnApply.Image = ((System.Drawing.Image)(resources.GetObject("btnApply.Image")));
			this.btnApply.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnApply.ImageAlign")));
			this.btnApply.ImageIndex = ((int)(resources.GetObject("btnApply.ImageIndex")));
			this.btnApply.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnApply.ImeMode")));
			this.btnApply.Location = ((System.Drawing.Point)(resources.GetObject("btnApply.Location")));
			this.btnApply.Name = "btnApply";
			this.btnApply.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnApply.RightToLeft")));
			this.btnApply.Size = ((System.Drawing.Size)(resources.GetObject("btnApply.Size")));
			this.btnApply.TabIndex = ((int)(resources.GetObject("btnApply.TabIndex")));
			this.btnApply.Text = resources.GetString("btnApply.Text");
			this.btnApply.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnApply.TextAlign")));
			this.btnApply.Visible = ((bool)(resources.GetObject("btnApply.Visible")));
			// 
			// lblGeneral
			//
			this.lblGeneral.AccessibleDescription = resources.GetString("lblGeneral.AccessibleDescription");
			this.lblGeneral.AccessibleName = resources.GetString("lblGeneral.AccessibleName");
			this.lblGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblGeneral.Anchor")));
			this.lblGeneral.AutoSize = ((bool)(resources.GetObject("lblGeneral.AutoSize")));
			this.lblGeneral.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblGeneral.Dock")));
			this.lblGeneral.Enabled = ((bool)(resources.GetObject("lblGeneral.Enabled")));
			this.lblGeneral.Font = ((System.Drawing.Font)(resources.GetObject("lblGeneral.Font")));
			this.lblGeneral.Image = ((System.Drawing.Image)(resources.GetObject("lblGeneral.Image")));
			this.lblGeneral.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGeneral.ImageAlign")));
			this.lblGeneral.ImageIndex = ((int)(resources.GetObject("lblGeneral.ImageIndex")));
			this.lblGeneral.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblGeneral.ImeMode")));
			this.lblGeneral.Location = ((System.Drawing.Point)(resources.GetObject("lblGeneral.Location")));
			this.lblGeneral.Name = "lblGeneral";
			this.lblGeneral.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblGeneral.RightToLeft")));
			this.lblGeneral.Size = ((System.Drawing.Size)(resources.GetObject("lblGeneral.Size")));
			this.lblGeneral.TabIndex = ((int)(resources.GetObject("lblGeneral.TabIndex")));
			this.lblGeneral.Text = resources.GetString("lblGeneral.Text");
			this.lblGeneral.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGeneral.TextAlign")));
			this.lblGeneral.Visible = ((bool)(resources.GetObject("lblGeneral.Visible")));
			// 
			// btnUnitTests
			// 
			this.btnUnitTests.AccessibleDescription = resources.GetString("btnUnitTests.AccessibleDescription");
			this.btnUnitTests.AccessibleName = resources.GetString("btnUnitTests.AccessibleName");
			this.btnUnitTests.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnUnitTests.Anchor")));
			this.btnUnitTests.BackColor = System.Drawing.Color.Red;
			this.btnUnitTests.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUnitTests.BackgroundImage")));
			this.btnUnitTests.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnUnitTests.Dock")));
			this.btnUnitTests.Enabled = ((bool)(resources.GetObject("btnUnitTests.Enabled")));
			this.btnUnitTests.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnUnitTests.FlatStyle")));
			this.btnUnitTests.Font = ((System.Drawing.Font)(resources.GetObject("btnUnitTests.Font")));
			this.btnUnitTests.Image = ((System.Drawing.Image)(resources.GetObject("btnUnitTests.Image")));
			this.btnUnitTests.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnUnitTests.ImageAlign")));
			this.btnUnitTests.ImageIndex = ((int)(resources.GetObject("btnUnitTests.ImageIndex")));
			this.btnUnitTests.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnUnitTests.ImeMode")));
			this.btnUnitTests.Location = ((System.Drawing.Point)(resources.GetObject("btnUnitTests.Location")));
			this.btnUnitTests.Name = "btnUnitTests";
			this.btnUnitTests.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnUnitTests.RightToLeft")));
			this.btnUnitTests.Size = ((System.Drawing.Size)(resources.GetObject("btnUnitTests.Size")));
			this.btnUnitTests.TabIndex = ((int)(resources.GetObject("btnUnitTests.TabIndex")));
			this.btnUnitTests.Text = resources.GetString("btnUnitTests.Text");
			this.btnUnitTests.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnUnitTests.TextAlign")));
			this.btnUnitTests.Visible = ((bool)(resources.GetObject("btnUnitTests.Visible")));
			this.btnUnitTests.Click += new System.EventHandler(this.btnUnitTests_Click);
			// 
			// lblDebugFormat
			//
			this.lblDebugFormat.AccessibleDescription = resources.GetString("lblDebugFormat.AccessibleDescription");
			this.lblDebugFormat.AccessibleName = resources.GetString("lblDebugFormat.AccessibleName");
			this.lblDebugFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblDebugFormat.Anchor")));
			this.lblDebugFormat.AutoSize = ((bool)(resources.GetObject("lblDebugFormat.AutoSize")));
			this.lblDebugFormat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblDebugFormat.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblDebugFormat.Dock")));
			this.lblDebugFormat.Enabled = ((bool)(resources.GetObject("lblDebugFormat.Enabled")));
			this.lblDebugFormat.Font = ((System.Drawing.Font)(resources.GetObject("lblDebugFormat.Font")));
			this.lblDebugFormat.ForeColor = System.Drawing.Color.Red;
			this.lblDebugFormat.Image = ((System.Drawing.Image)(resources.GetObject("lblDebugFormat.Image")));
			this.lblDebugFormat.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDebugFormat.ImageAlign")));
			this.lblDebugFormat.ImageIndex = ((int)(resources.GetObject("lblDebugFormat.ImageIndex")));
			this.lblDebugFormat.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblDebugFormat.ImeMode")));
			this.lblDebugFormat.Location = ((System.Drawing.Point)(resources.GetObject("lblDebugFormat.Location")));
			this.lblDebugFormat.Name = "lblDebugFormat";
			this.lblDebugFormat.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblDebugFormat.RightToLeft")));
			this.lblDebugFormat.Size = ((System.Drawing.Size)(resources.GetObject("lblDebugFormat.Size")));
			this.lblDebugFormat.TabIndex = ((int)(resources.GetObject("lblDebugFormat.TabIndex")));
			this.lblDebugFormat.Text = resources.GetString("lblDebugFormat.Text");
			this.lblDebugFormat.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDebugFormat.TextAlign")));
			this.lblDebugFormat.Visible = ((bool)(resources.GetObject("lblDebugFormat.Visible")));
			// 
			// $this
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlFormatNumber,
																		  this.pnlFormatSpecial,
																		  this.lblDebugFormat,
																		  this.btnUnitTests,
																		  this.btnCancel,
																		  this.btnOk,
																		  this.grpSample,
																		  this.lstCategory,
																		  this.lblCategory,
																		  this.lblGeneral,
																		  this.btnApply});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "OutputFormatDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.grpSample.ResumeLayout(false);
			this.pnlFormatNumber.ResumeLayout(false);
			this.pnlDecimalPlaces.ResumeLayout(false);
			this.pnlSymbol.ResumeLayout(false);
			this.pnlNegativeNumbers.ResumeLayout(false);
			this.pnlFormatSpecial.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion


		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}

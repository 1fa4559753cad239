/*
 * Binds a settings page to the first legend of the wizard's preview chart and writes each edit
 * straight back to that legend. The Wizard setter loads the header and footer text and fonts,
 * visibility, alignment, inside docking and grid size into the controls, then checks one of the
 * three layout buttons. After that, each control's change handler copies its value into the shared
 * legend field, so the setter has to run before any user input. The layout buttons decide which of
 * the row and column counts is pinned to zero and which must be at least one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	internal class LegendPage : System.Windows.Forms.UserControl, IPage
	{
		private System.Windows.Forms.CheckBox	checkBoxDisplayLegend;
		private System.Windows.Forms.RadioButton    rbStyleColumn;
		private System.Windows.Forms.RadioButton    rbStyleRow;
		private System.Windows.Forms.RadioButton    rbStyleTable;
		private DataDynamics.ActiveReports.Chart.Designer.HoverNumericUpDown numericRows;
		private DataDynamics.ActiveReports.Chart.Designer.HoverNumericUpDown numericColumns;
		private System.Windows.Forms.CheckBox checkBoxLegendInside;
		private DataDynamics.ActiveReports.Chart.Designer.YaPanel panelSeriesCollection;
		private DataDynamics.ActiveReports.Chart.Designer.HoverTextBox textBoxTitle;
		private DataDynamics.ActiveReports.Chart.Designer.HoverTextBox textBoxFooter;
		private System.Windows.Forms.Panel panelCommonProp;
		private DataDynamics.ActiveReports.Chart.Designer.ToolBarFont  toolBarFontLabels;
		private DataDynamics.ActiveReports.Chart.Designer.ToolBarFont  toolBarFontTitle;
		private DataDynamics.ActiveReports.Chart.Designer.ToolBarFont  toolBarFontFooter;
		private System.Windows.Forms.Label lblRows;
		private System.Windows.Forms.Label lblCols;
		private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox comboBoxPosition;
		private DataDynamics.ActiveReports.Chart.Designer.YaPanel yaPanelPosition;
		private DataDynamics.ActiveReports.Chart.Designer.YaPanel yaPanelGridLayout;
		private System.Windows.Forms.Label labelGap1;
		private System.Windows.Forms.Label labelGap2;
		private DataDynamics.ActiveReports.Chart.Designer.YaPanel pnlLabels;
		private System.Windows.Forms.Label lblFont;
		private System.Windows.Forms.Panel pnlLayout;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Null until the Wizard setter runs; every change handler dereferences it.
		/// </summary>
		private Legend legend = null;

		public LegendPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // These nine values are the only choices in the position list; an alignment outside
            // them leaves the list with no selection when the page is loaded.
            comboBoxPosition.Items.Clear();
			comboBoxPosition.Items.AddRange(new object[]
			{
				Alignment.TopLeft, Alignment.Top, Alignment.TopRight, 
				Alignment.Left, Alignment.Center, Alignment.Right, 
				Alignment.BottomLeft, Alignment.Bottom, Alignment.BottomRight
			});
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
			this.checkBoxDisplayLegend = new System.Windows.Forms.CheckBox();
			this.comboBoxPosition = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.checkBoxLegendInside = new System.Windows.Forms.CheckBox();
			this.rbStyleColumn = new System.Windows.Forms.RadioButton();
			this.rbStyleRow = new System.Windows.Forms.RadioButton();
			this.rbStyleTable = new System.Windows.Forms.RadioButton();
			this.lblRows = new System.Windows.Forms.Label();
			this.numericRows = new DataDynamics.ActiveReports.Chart.Designer.HoverNumericUpDown();
			this.numericColumns = new DataDynamics.ActiveReports.Chart.Designer.HoverNumericUpDown();
			this.lblCols = new System.Windows.Forms.Label();
			this.toolBarFontLabels = new DataDynamics.ActiveReports.Chart.Designer.ToolBarFont();
			this.panelSeriesCollection = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.toolBarFontTitle = new DataDynamics.ActiveReports.Chart.Designer.ToolBarFont();
			this.textBoxTitle = new DataDynamics.ActiveReports.Chart.Designer.HoverTextBox();
			this.toolBarFontFooter = new DataDynamics.ActiveReports.Chart.Designer.ToolBarFont();
			this.textBoxFooter = new DataDynamics.ActiveReports.Chart.Designer.HoverTextBox();
			this.pnlLabels = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.lblFont = new System.Windows.Forms.Label();
			this.panelCommonProp = new System.Windows.Forms.Panel();
			this.pnlLayout = new System.Windows.Forms.Panel();
			this.yaPanelGridLayout = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.yaPanelPosition = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.labelGap1 = new System.Windows.Forms.Label();
			this.labelGap2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericRows)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericColumns)).BeginInit();
			this.panelSeriesCollection.SuspendLayout();
			this.pnlLabels.SuspendLayout();
			this.panelCommonProp.SuspendLayout();
			this.pnlLayout.SuspendLayout();
			this.yaPanelGridLayout.SuspendLayout();
			this.yaPanelPosition.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBoxDisplayLegend
			// 
			this.checkBoxDisplayLegend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxDisplayLegend.Location = new System.Drawing.Point(12, 4);
			this.checkBoxDisplayLegend.Name = "checkBoxDisplayLegend";
			this.checkBoxDisplayLegend.Size = new System.Drawing.Size(116, 20);
			this.checkBoxDisplayLegend.TabIndex = 0;
			this.checkBoxDisplayLegend.Text = "Visible";
			this.checkBoxDisplayLegend.CheckedChanged += new System.EventHandler(this.checkBoxDisplayLegend_CheckedChanged);
			// 
			// comboBoxPosition
			// 
			this.comboBoxPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPosition.Location = new System.Drawing.Point(4, 25);
			this.comboBoxPosition.Name = "comboBoxPosition";
			this.comboBoxPosition.Size = new System.Drawing.Size(140, 21);
			this.comboBoxPosition.TabIndex = 0;
			this.comboBoxPosition.SelectedIndexChanged += new System.EventHandler(this.comboBoxPosition_SelectedIndexChanged);
			// 
			// checkBoxLegendInside
			// 
			this.checkBoxLegendInside.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxLegendInside.Location = new System.Drawing.Point(4, 48);
			this.checkBoxLegendInside.Name = "checkBoxLegendInside";
			this.checkBoxLegendInside.Size = new System.Drawing.Size(140, 20);
			this.checkBoxLegendInside.TabIndex = 1;
			this.checkBoxLegendInside.Text = "Legend inside";
			this.checkBoxLegendInside.CheckedChanged += new System.EventHandler(this.checkBoxLegendInside_CheckedChanged);
			// 
			// rbStyleColumn
			// 
			this.rbStyleColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbStyleColumn.Location = new System.Drawing.Point(8, 20);
			this.rbStyleColumn.Name = "rbStyleColumn";
			this.rbStyleColumn.Size = new System.Drawing.Size(64, 20);
			this.rbStyleColumn.TabIndex = 0;
			this.rbStyleColumn.Text = "Column";
			this.rbStyleColumn.CheckedChanged += new System.EventHandler(this.rbStyleColumn_CheckedChanged);
			// 
			// rbStyleRow
			// 
			this.rbStyleRow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbStyleRow.Location = new System.Drawing.Point(8, 40);
			this.rbStyleRow.Name = "rbStyleRow";
			this.rbStyleRow.Size = new System.Drawing.Size(64, 20);
			this.rbStyleRow.TabIndex = 1;
			this.rbStyleRow.Text = "Row";
			this.rbStyleRow.CheckedChanged += new System.EventHandler(this.rbStyleRow_CheckedChanged);
			// 
			// rbStyleTable
			// 
			this.rbStyleTable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbStyleTable.Location = new System.Drawing.Point(8, 60);
			this.rbStyleTable.Name = "rbStyleTable";
			this.rbStyleTable.Size = new System.Drawing.Size(64, 20);
			this.rbStyleTable.TabIndex = 2;
			this.rbStyleTable.Text = "Table";
			this.rbStyleTable.CheckedChanged += new System.EventHandler(this.rbStyleTable_CheckedChanged);
			// 
			// lblRows
			// 
			this.lblRows.BackColor = System.Drawing.Color.Red;
			this.lblRows.Location = new System.Drawing.Point(76, 40);
			this.lblRows.Name = "lblRows";
			this.lblRows.Size = new System.Drawing.Size(56, 16);
			this.lblRows.TabIndex = 3;
			this.lblRows.Text = "Rows:";
			this.lblRows.Visible = false;
			// 
			// numericRows
			// 
			this.numericRows.BackColor = System.Drawing.Color.Red;
			this.numericRows.Location = new System.Drawing.Point(132, 40);
			this.numericRows.Maximum = new System.Decimal(new int[] {
																		10,
																		0,
																		0,
																		0});
			this.numericRows.Name = "nudRows";
			this.numericRows.Size = new System.Drawing.Size(48, 21);
			this.numericRows.TabIndex = 4;
			this.numericRows.Visible = false;
			this.numericRows.ValueChanged += new System.EventHandler(this.numericRows_ValueChanged);
			// 
			// numericColumns
			// 
			this.numericColumns.BackColor = System.Drawing.Color.Red;
			this.numericColumns.Location = new System.Drawing.Point(132, 60);
			this.numericColumns.Maximum = new System.Decimal(new int[] {
																		   10,
																		   0,
																		   0,
																		   0});
			this.numericColumns.Name = "nudColumns";
			this.numericColumns.Size = new System.Drawing.Size(48, 21);
			this.numericColumns.TabIndex = 6;
			this.numericColumns.Visible = false;
			this.numericColumns.ValueChanged += new System.EventHandler(this.numericColumns_ValueChanged);
			// 
			// lblCols
			// 
			this.lblCols.BackColor = System.Drawing.Color.Red;
			this.lblCols.Location = new System.Drawing.Point(76, 60);
			this.lblCols.Name = "lblCols";
			this.lblCols.Size = new System.Drawing.Size(56, 16);
			this.lblCols.TabIndex = 5;
			this.lblCols.Text = "Columns:";
			this.lblCols.Visible = false;
			// 
			// toolBarFontLabels
			// 
			this.toolBarFontLabels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.toolBarFontLabels.ShowColor = false;
			this.toolBarFontLabels.Location = new System.Drawing.Point(4, 36);
			this.toolBarFontLabels.Name = "toolBarFontLabels";
			this.toolBarFontLabels.Size = new System.Drawing.Size(340, 24);
			this.toolBarFontLabels.TabIndex = 1;
			// 
			// panelSeriesCollection
			// 
			this.panelSeriesCollection.BackColor = System.Drawing.Color.AliceBlue;
			this.panelSeriesCollection.BackLowerColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.panelSeriesCollection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelSeriesCollection.BorderWidth = 1;
			this.panelSeriesCollection.BorderUpperColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.panelSeriesCollection.CaptionFont = new System.Drawing.Font("Tahoma", 8F);
			this.panelSeriesCollection.CaptionForeColor = System.Drawing.Color.White;
			this.panelSeriesCollection.Controls.Add(this.toolBarFontTitle);
			this.panelSeriesCollection.Controls.Add(this.textBoxTitle);
			this.panelSeriesCollection.Controls.Add(this.toolBarFontFooter);
			this.panelSeriesCollection.Controls.Add(this.textBoxFooter);
			this.panelSeriesCollection.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelSeriesCollection.Collapsible = true;
			this.panelSeriesCollection.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.panelSeriesCollection.Location = new System.Drawing.Point(0, 96);
			this.panelSeriesCollection.Name = "panelSeriesCollection";
			this.panelSeriesCollection.RoundedColors = DataDynamics.ActiveReports.Chart.Designer.RoundedColors.White;
			this.panelSeriesCollection.Size = new System.Drawing.Size(348, 128);
			this.panelSeriesCollection.SupportingBorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.panelSeriesCollection.TabIndex = 3;
			this.panelSeriesCollection.TabStop = false;
			this.panelSeriesCollection.Text = "Header and Footer";
			// 
			// toolBarFontTitle
			// 
			this.toolBarFontTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.toolBarFontTitle.ShowColor = false;
			this.toolBarFontTitle.Location = new System.Drawing.Point(4, 45);
			this.toolBarFontTitle.Name = "toolBarFontTitle";
			this.toolBarFontTitle.Size = new System.Drawing.Size(340, 24);
			this.toolBarFontTitle.TabIndex = 1;
			// 
			// textBoxTitle
			// 
			this.textBoxTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxTitle.Location = new System.Drawing.Point(4, 25);
			this.textBoxTitle.Name = "textBoxTitle";
			this.textBoxTitle.Size = new System.Drawing.Size(340, 21);
			this.textBoxTitle.TabIndex = 0;
			this.textBoxTitle.Text = "";
			this.textBoxTitle.TextChanged += new System.EventHandler(this.textBoxTitle_TextChanged);
			// 
			// toolBarFontFooter
			// 
			this.toolBarFontFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.toolBarFontFooter.ShowColor = false;
			this.toolBarFontFooter.Location = new System.Drawing.Point(4, 96);
			this.toolBarFontFooter.Name = "toolBarFontFooter";
			this.toolBarFontFooter.Size = new System.Drawing.Size(340, 24);
			this.toolBarFontFooter.TabIndex = 3;
			// 
			// textBoxFooter
			// 
			this.textBoxFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxFooter.Location = new System.Drawing.Point(4, 76);
			this.textBoxFooter.Name = "textBoxFooter";
			this.textBoxFooter.Size = new System.Drawing.Size(340, 21);
			this.textBoxFooter.TabIndex = 2;
			this.textBoxFooter.Text = "";
			this.textBoxFooter.TextChanged += new System.EventHandler(this.textBoxFooter_TextChanged);
			// 
			// pnlLabels
			// 
			this.pnlLabels.BackColor = System.Drawing.Color.AliceBlue;
			this.pnlLabels.BackLowerColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.pnlLabels.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlLabels.BorderWidth = 1;
			this.pnlLabels.BorderUpperColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.pnlLabels.CaptionFont = new System.Drawing.Font("Tahoma", 8F);
			this.pnlLabels.CaptionForeColor = System.Drawing.Color.White;
			this.pnlLabels.Controls.Add(this.lblFont);
			this.pnlLabels.Controls.Add(this.toolBarFontLabels);
			this.pnlLabels.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlLabels.Collapsible = true;
			this.pnlLabels.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pnlLabels.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.pnlLabels.Location = new System.Drawing.Point(0, 28);
			this.pnlLabels.Name = "pnlLabels";
			this.pnlLabels.RoundedColors = DataDynamics.ActiveReports.Chart.Designer.RoundedColors.White;
			this.pnlLabels.Size = new System.Drawing.Size(348, 64);
			this.pnlLabels.SupportingBorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.pnlLabels.TabIndex = 1;
			this.pnlLabels.TabStop = false;
			this.pnlLabels.Text = "Labels";
			// 
			// lblFont
			// 
			this.lblFont.Location = new System.Drawing.Point(4, 20);
			this.lblFont.Name = "lblFont";
			this.lblFont.Size = new System.Drawing.Size(148, 16);
			this.lblFont.TabIndex = 0;
			this.lblFont.Text = "Labels Font:";
			// 
			// panelCommonProp
			// 
			this.panelCommonProp.BackColor = System.Drawing.Color.Transparent;
			this.panelCommonProp.Controls.Add(this.checkBoxDisplayLegend);
			this.panelCommonProp.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelCommonProp.Location = new System.Drawing.Point(0, 0);
			this.panelCommonProp.Name = "panelCommonProp";
			this.panelCommonProp.Size = new System.Drawing.Size(348, 28);
			this.panelCommonProp.TabIndex = 0;
			// 
			// pnlLayout
			// 
			this.pnlLayout.Controls.Add(this.yaPanelGridLayout);
			this.pnlLayout.Controls.Add(this.yaPanelPosition);
			this.pnlLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlLayout.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pnlLayout.Location = new System.Drawing.Point(0, 228);
			this.pnlLayout.Name = "pnlLayout";
			this.pnlLayout.Size = new System.Drawing.Size(348, 96);
			this.pnlLayout.TabIndex = 4;
			// 
			// yaPanelGridLayout
			// 
			this.yaPanelGridLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.yaPanelGridLayout.BackColor = System.Drawing.Color.AliceBlue;
			this.yaPanelGridLayout.BackLowerColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.yaPanelGridLayout.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.yaPanelGridLayout.BorderWidth = 1;
			this.yaPanelGridLayout.BorderUpperColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.yaPanelGridLayout.CaptionFont = new System.Drawing.Font("Tahoma", 8F);
			this.yaPanelGridLayout.CaptionForeColor = System.Drawing.Color.White;
			this.yaPanelGridLayout.Controls.Add(this.lblCols);
			this.yaPanelGridLayout.Controls.Add(this.rbStyleRow);
			this.yaPanelGridLayout.Controls.Add(this.rbStyleTable);
			this.yaPanelGridLayout.Controls.Add(this.lblRows);
			this.yaPanelGridLayout.Controls.Add(this.numericRows);
			this.yaPanelGridLayout.Controls.Add(this.numericColumns);
			this.yaPanelGridLayout.Controls.Add(this.rbStyleColumn);
			this.yaPanelGridLayout.Collapsible = false;
			this.yaPanelGridLayout.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.yaPanelGridLayout.Location = new System.Drawing.Point(156, 0);
			this.yaPanelGridLayout.Name = "yaPanelGridLayout";
			this.yaPanelGridLayout.RoundedColors = DataDynamics.ActiveReports.Chart.Designer.RoundedColors.White;
			this.yaPanelGridLayout.Size = new System.Drawing.Size(192, 84);
			this.yaPanelGridLayout.SupportingBorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.yaPanelGridLayout.TabIndex = 1;
			this.yaPanelGridLayout.TabStop = false;
			this.yaPanelGridLayout.Text = "Grid layout";
			// 
			// yaPanelPosition
			// 
			this.yaPanelPosition.BackColor = System.Drawing.Color.AliceBlue;
			this.yaPanelPosition.BackLowerColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.yaPanelPosition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.yaPanelPosition.BorderWidth = 1;
			this.yaPanelPosition.BorderUpperColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.yaPanelPosition.CaptionFont = new System.Drawing.Font("Tahoma", 8F);
			this.yaPanelPosition.CaptionForeColor = System.Drawing.Color.White;
			this.yaPanelPosition.Controls.Add(this.comboBoxPosition);
			this.yaPanelPosition.Controls.Add(this.checkBoxLegendInside);
			this.yaPanelPosition.Collapsible = false;
			this.yaPanelPosition.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.yaPanelPosition.Location = new System.Drawing.Point(0, 0);
			this.yaPanelPosition.Name = "yaPanelPosition";
			this.yaPanelPosition.RoundedColors = DataDynamics.ActiveReports.Chart.Designer.RoundedColors.White;
			this.yaPanelPosition.Size = new System.Drawing.Size(148, 84);
			this.yaPanelPosition.SupportingBorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.yaPanelPosition.TabIndex = 0;
			this.yaPanelPosition.TabStop = false;
			this.yaPanelPosition.Text = "Position";
			// 
			// labelGap1
			// 
			this.labelGap1.BackColor = System.Drawing.Color.Transparent;
			this.labelGap1.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelGap1.Location = new System.Drawing.Point(0, 92);
			this.labelGap1.Name = "labelGap1";
			this.labelGap1.Size = new System.Drawing.Size(348, 4);
			this.labelGap1.TabIndex = 2;
			// 
			// labelGap2
			// 
			this.labelGap2.BackColor = System.Drawing.Color.Transparent;
			this.labelGap2.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelGap2.Location = new System.Drawing.Point(0, 224);
			this.labelGap2.Name = "labelGap2";
			this.labelGap2.Size = new System.Drawing.Size(348, 4);
			this.labelGap2.TabIndex = 4;
			// 
			// LegendPage
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.pnlLayout);
			this.Controls.Add(this.labelGap2);
			this.Controls.Add(this.panelSeriesCollection);
			this.Controls.Add(this.labelGap1);
			this.Controls.Add(this.pnlLabels);
			this.Controls.Add(this.panelCommonProp);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "LegendPage";
			this.Size = new System.Drawing.Size(348, 324);
			((System.ComponentModel.ISupportInitialize)(this.numericRows)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericColumns)).EndInit();
			this.panelSeriesCollection.ResumeLayout(false);
			this.pnlLabels.ResumeLayout(false);
			this.panelCommonProp.ResumeLayout(false);
			this.pnlLayout.ResumeLayout(false);
			this.yaPanelGridLayout.ResumeLayout(false);
			this.yaPanelPosition.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void checkBoxDisplayLegend_CheckedChanged(object sender, System.EventArgs e)
		{
			legend.Visible = checkBoxDisplayLegend.Checked;
		}

		private void checkBoxLegendInside_CheckedChanged(object sender, System.EventArgs e)
		{
			legend.DockInsideArea = checkBoxLegendInside.Checked;
			if (legend.DockInsideArea)
			{
				// Both margins become 20 only when docking inside is switched on; switching it off
				// leaves the margins as they are.
				legend.MarginX = legend.MarginY = 20;
			}
		}

		private void comboBoxPosition_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			legend.Alignment = (Alignment) comboBoxPosition.SelectedItem;
		}

		private void rbStyleColumn_CheckedChanged(object sender, System.EventArgs e)
		{
			// Minimums are changed before the values because row style may have left the rows
			// minimum at 1, and a rows value of 0 must lie in range.
			numericColumns.Minimum	= 1;
			numericRows.Minimum		= 0;
			numericRows.Value		= 0;
			// A columns value of 0 becomes 1 and a value of 4 stays 4, so column layout keeps at
			// least one column.
			numericColumns.Value	= System.Math.Max(numericColumns.Value, 1);
			numericColumns.Enabled	= true;
			numericRows.Enabled		= false;

			// The legend receives the final pair, so it holds rows 0 and at least one column
			// whatever the spinners held before.
			legend.GridLayout.Rows			= (int) numericRows.Value;
			legend.GridLayout.Columns		= (int) numericColumns.Value;
		}

		private void rbStyleRow_CheckedChanged(object sender, System.EventArgs e)
		{
			// Mirror of the column case: columns are pinned to 0 and rows are kept at one or more.
			numericColumns.Minimum	= 0;
			numericRows.Minimum		= 1;
			numericColumns.Value	= 0;
			numericRows.Value		= System.Math.Max(numericRows.Value, 1);
			numericRows.Enabled		= true;
			numericColumns.Enabled	= false;

			legend.GridLayout.Rows			= (int) numericRows.Value;
			legend.GridLayout.Columns		= (int) numericColumns.Value;
		}

		private void rbStyleTable_CheckedChanged(object sender, System.EventArgs e)
		{
			// Table layout only lifts the limits and enables both spinners; the counts already in
			// the legend stay until a spinner changes.
			numericColumns.Minimum	= numericRows.Minimum	= 0;
			numericRows.Enabled		= numericColumns.Enabled = true;
		}

		private void numericRows_ValueChanged(object sender, System.EventArgs e)
		{
			legend.GridLayout.Rows = (int) numericRows.Value;
		}

		private void numericColumns_ValueChanged(object sender, System.EventArgs e)
		{
			legend.GridLayout.Columns = (int) numericColumns.Value;
		}

		#region IPage Members

		public WizardForm Wizard
		{
			set
			{
				// Only the first legend is edited, and later handlers use this reference.
				legend = value.PreviewControl.Legends[0];

				toolBarFontLabels.SetFont(legend.LabelsFont);
				toolBarFontTitle.SetTitle(legend.Header);
				toolBarFontFooter.SetTitle(legend.Footer);
				textBoxTitle.Text				= legend.Header.Text;
				textBoxFooter.Text				= legend.Footer.Text;
				checkBoxDisplayLegend.Checked	= legend.Visible;
				
				if (comboBoxPosition.Items.Contains(legend.Alignment))
				{
					comboBoxPosition.SelectedItem	= legend.Alignment;
				}
				else
				{
					comboBoxPosition.SelectedIndex	= -1;
				}
				// The handler is detached while loading so that reading an inside-docked legend
				// does not reset its margins to 20.
				checkBoxLegendInside.CheckedChanged -= new System.EventHandler(this.checkBoxLegendInside_CheckedChanged);
				checkBoxLegendInside.Checked	= legend.DockInsideArea;
				checkBoxLegendInside.CheckedChanged += new System.EventHandler(this.checkBoxLegendInside_CheckedChanged);
				// Both spinners allow values from 0 to 10.
				numericRows.Value				= legend.GridLayout.Rows;
				numericColumns.Value			= legend.GridLayout.Columns;

				// The style follows from the loaded counts: rows 0 and columns 3 gives Column,
				// rows 2 and columns 0 gives Row, and rows 2 and columns 3 gives Table. Rows 0
				// with columns 0 picks Column; when that check actually changes, its handler
				// raises columns to 1 in the legend.
				if (legend.GridLayout.Rows	== 0)
				{
					rbStyleColumn.Checked = true;
				}
				else if (legend.GridLayout.Columns == 0)
				{
					rbStyleRow.Checked = true;
				}
				else
				{
					rbStyleTable.Checked = true;
				}
			}
		}

		/// <summary>
		/// The page takes no action when the data source changes.
		/// </summary>
		public void OnDatasourceChanged()
		{
		}

		#endregion

		private void textBoxTitle_TextChanged(object sender, System.EventArgs e)
		{
			Title title = legend.Header;
            title.Text = (sender as TextBox).Text;
            // An empty header is hidden rather than drawn blank, and any text makes it visible
            // again.
            title.Visible = title.Text != string.Empty;
		}

		private void textBoxFooter_TextChanged(object sender, System.EventArgs e)
		{
            // The footer follows the same rule: it is visible exactly when its text is non-empty.
            Title title = legend.Footer;
            title.Text = (sender as TextBox).Text;
            title.Visible = title.Text != string.Empty;
        }
	}
}

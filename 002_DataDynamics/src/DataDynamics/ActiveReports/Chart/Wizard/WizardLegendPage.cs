/*
 * Binds the legend controls on this wizard page to the first legend of the host's preview chart.
 * The Host setter loads the legend's values into the controls and stores the legend. After that,
 * each control's change handler writes its value straight back into that legend, so Host must be
 * set before the user can touch anything. The three style radio buttons reset the row and column
 * counts, and the two numeric boxes then adjust them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Chart;
using DataDynamics.ActiveReports.Chart.Designer;

#pragma warning disable 1591

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	using CheckBox = System.Windows.Forms.CheckBox;
	using Label = System.Windows.Forms.Label;
	internal class WizardLegendPage : UserControl, IWizardPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;
		private CheckBox checkBoxDisplayLegend;
		private RadioButton rbStyleColumn;
		private RadioButton rbStyleRow;
		private RadioButton rbStyleTable;
		private HoverNumericUpDown nudRows;
		private HoverNumericUpDown nudColumns;
		private HoverComboBox comboBoxPosition;
		private CheckBox checkBoxLegendInside;
		private YaPanel panelSeriesCollection;
		private HoverTextBox textBoxTitle;
		private HoverTextBox textBoxFooter;
		private Panel panelCommonProp;
		private ToolBarFont toolBarFontLabels;
		private ToolBarFont toolBarFontTitle;
		private ToolBarFont toolBarFontFooter;
		private Label lblRows;
		private Label lblCols;
		private YaPanel pnlLabels;
		private Label lblFont;
		private Panel pnlLayout;
		private YaPanel yaPanelGridLayout;
		private YaPanel yaPanelPosition;
		private Label labelGap1;
		private Label labelGap2;
		/// <summary>
		/// Stays null until Host is assigned, and every handler below dereferences it.
		/// </summary>
		private Legend _legend = null;
	
		public WizardLegendPage()
		{
			InitializeComponent();

			// The drop-down lists these nine alignments in the order of the array.
			comboBoxPosition.Items.Clear();
			Alignment[] alignments = new Alignment[]
				{ 
				Alignment.TopLeft,
				Alignment.Top,
				Alignment.TopRight,
				Alignment.Left,
				Alignment.Center,
				Alignment.Right,
				Alignment.BottomLeft,
				Alignment.Bottom,
				Alignment.BottomRight
				};
			foreach(Alignment alignment in alignments)
			{
				// comboBoxPosition_SelectedIndexChanged casts the selected entry back to
				// LocalizedItem and reads its Item as an Alignment.
				comboBoxPosition.Items.Add(new EditorHelpers.LocalizedItem(alignment,typeof(Alignment)));
			}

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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WizardLegendPage));
			this.checkBoxDisplayLegend = new System.Windows.Forms.CheckBox();
			this.comboBoxPosition = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.checkBoxLegendInside = new System.Windows.Forms.CheckBox();
			this.rbStyleColumn = new System.Windows.Forms.RadioButton();
			this.rbStyleRow = new System.Windows.Forms.RadioButton();
			this.rbStyleTable = new System.Windows.Forms.RadioButton();
			this.lblRows = new System.Windows.Forms.Label();
			this.nudRows = new DataDynamics.ActiveReports.Chart.Designer.HoverNumericUpDown();
			this.nudColumns = new DataDynamics.ActiveReports.Chart.Designer.HoverNumericUpDown();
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
			((System.ComponentModel.ISupportInitialize)(this.nudRows)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudColumns)).BeginInit();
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
			this.checkBoxDisplayLegend.AccessibleDescription = resources.GetString("checkBoxDisplayLegend.AccessibleDescription");
			this.checkBoxDisplayLegend.AccessibleName = resources.GetString("checkBoxDisplayLegend.AccessibleName");
			this.checkBoxDisplayLegend.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxDisplayLegend.Anchor")));
			this.checkBoxDisplayLegend.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxDisplayLegend.Appearance")));
			this.checkBoxDisplayLegend.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxDisplayLegend.BackgroundImage")));
			this.checkBoxDisplayLegend.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxDisplayLegend.CheckAlign")));
			this.checkBoxDisplayLegend.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxDisplayLegend.Dock")));
			this.checkBoxDisplayLegend.Enabled = ((bool)(resources.GetObject("checkBoxDisplayLegend.Enabled")));
			this.checkBoxDisplayLegend.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxDisplayLegend.FlatStyle")));
			this.checkBoxDisplayLegend.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxDisplayLegend.Font")));
			this.checkBoxDisplayLegend.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxDisplayLegend.Image")));
			this.checkBoxDisplayLegend.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxDisplayLegend.ImageAlign")));
			this.checkBoxDisplayLegend.ImageIndex = ((int)(resources.GetObject("checkBoxDisplayLegend.ImageIndex")));
			this.checkBoxDisplayLegend.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxDisplayLegend.ImeMode")));
			this.checkBoxDisplayLegend.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxDisplayLegend.Location")));
			this.checkBoxDisplayLegend.Name = "checkBoxDisplayLegend";
			this.checkBoxDisplayLegend.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxDisplayLegend.RightToLeft")));
			this.checkBoxDisplayLegend.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxDisplayLegend.Size")));
			this.checkBoxDisplayLegend.TabIndex = ((int)(resources.GetObject("checkBoxDisplayLegend.TabIndex")));
			this.checkBoxDisplayLegend.Text = resources.GetString("checkBoxDisplayLegend.Text");
			this.checkBoxDisplayLegend.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxDisplayLegend.TextAlign")));
			this.checkBoxDisplayLegend.Visible = ((bool)(resources.GetObject("checkBoxDisplayLegend.Visible")));
			this.checkBoxDisplayLegend.CheckedChanged += new System.EventHandler(this.checkBoxDisplayLegend_CheckedChanged);
			// 
			// comboBoxPosition
			// 
			this.comboBoxPosition.AccessibleDescription = resources.GetString("comboBoxPosition.AccessibleDescription");
			this.comboBoxPosition.AccessibleName = resources.GetString("comboBoxPosition.AccessibleName");
			this.comboBoxPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxPosition.Anchor")));
			this.comboBoxPosition.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxPosition.BackgroundImage")));
			this.comboBoxPosition.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxPosition.Dock")));
			this.comboBoxPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPosition.Enabled = ((bool)(resources.GetObject("comboBoxPosition.Enabled")));
			this.comboBoxPosition.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxPosition.Font")));
			this.comboBoxPosition.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxPosition.ImeMode")));
			this.comboBoxPosition.IntegralHeight = ((bool)(resources.GetObject("comboBoxPosition.IntegralHeight")));
			this.comboBoxPosition.ItemHeight = ((int)(resources.GetObject("comboBoxPosition.ItemHeight")));
			this.comboBoxPosition.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxPosition.Location")));
			this.comboBoxPosition.MaxDropDownItems = ((int)(resources.GetObject("comboBoxPosition.MaxDropDownItems")));
			this.comboBoxPosition.MaxLength = ((int)(resources.GetObject("comboBoxPosition.MaxLength")));
			this.comboBoxPosition.Name = "comboBoxPosition";
			this.comboBoxPosition.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxPosition.RightToLeft")));
			this.comboBoxPosition.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxPosition.Size")));
			this.comboBoxPosition.TabIndex = ((int)(resources.GetObject("comboBoxPosition.TabIndex")));
			this.comboBoxPosition.Text = resources.GetString("comboBoxPosition.Text");
			this.comboBoxPosition.Visible = ((bool)(resources.GetObject("comboBoxPosition.Visible")));
			this.comboBoxPosition.SelectedIndexChanged += new System.EventHandler(this.comboBoxPosition_SelectedIndexChanged);
			// 
			// checkBoxLegendInside
			// 
			this.checkBoxLegendInside.AccessibleDescription = resources.GetString("checkBoxLegendInside.AccessibleDescription");
			this.checkBoxLegendInside.AccessibleName = resources.GetString("checkBoxLegendInside.AccessibleName");
			this.checkBoxLegendInside.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxLegendInside.Anchor")));
			this.checkBoxLegendInside.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxLegendInside.Appearance")));
			this.checkBoxLegendInside.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxLegendInside.BackgroundImage")));
			this.checkBoxLegendInside.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxLegendInside.CheckAlign")));
			this.checkBoxLegendInside.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxLegendInside.Dock")));
			this.checkBoxLegendInside.Enabled = ((bool)(resources.GetObject("checkBoxLegendInside.Enabled")));
			this.checkBoxLegendInside.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxLegendInside.FlatStyle")));
			this.checkBoxLegendInside.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxLegendInside.Font")));
			this.checkBoxLegendInside.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxLegendInside.Image")));
			this.checkBoxLegendInside.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxLegendInside.ImageAlign")));
			this.checkBoxLegendInside.ImageIndex = ((int)(resources.GetObject("checkBoxLegendInside.ImageIndex")));
			this.checkBoxLegendInside.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxLegendInside.ImeMode")));
			this.checkBoxLegendInside.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxLegendInside.Location")));
			this.checkBoxLegendInside.Name = "checkBoxLegendInside";
			this.checkBoxLegendInside.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxLegendInside.RightToLeft")));
			this.checkBoxLegendInside.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxLegendInside.Size")));
			this.checkBoxLegendInside.TabIndex = ((int)(resources.GetObject("checkBoxLegendInside.TabIndex")));
			this.checkBoxLegendInside.Text = resources.GetString("checkBoxLegendInside.Text");
			this.checkBoxLegendInside.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxLegendInside.TextAlign")));
			this.checkBoxLegendInside.Visible = ((bool)(resources.GetObject("checkBoxLegendInside.Visible")));
			this.checkBoxLegendInside.CheckedChanged += new System.EventHandler(this.checkBoxLegendInside_CheckedChanged);
			// 
			// rbStyleColumn
			// 
			this.rbStyleColumn.AccessibleDescription = resources.GetString("rbStyleColumn.AccessibleDescription");
			this.rbStyleColumn.AccessibleName = resources.GetString("rbStyleColumn.AccessibleName");
			this.rbStyleColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rbStyleColumn.Anchor")));
			this.rbStyleColumn.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rbStyleColumn.Appearance")));
			this.rbStyleColumn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbStyleColumn.BackgroundImage")));
			this.rbStyleColumn.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbStyleColumn.CheckAlign")));
			this.rbStyleColumn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rbStyleColumn.Dock")));
			this.rbStyleColumn.Enabled = ((bool)(resources.GetObject("rbStyleColumn.Enabled")));
			this.rbStyleColumn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rbStyleColumn.FlatStyle")));
			this.rbStyleColumn.Font = ((System.Drawing.Font)(resources.GetObject("rbStyleColumn.Font")));
			this.rbStyleColumn.Image = ((System.Drawing.Image)(resources.GetObject("rbStyleColumn.Image")));
			this.rbStyleColumn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbStyleColumn.ImageAlign")));
			this.rbStyleColumn.ImageIndex = ((int)(resources.GetObject("rbStyleColumn.ImageIndex")));
			this.rbStyleColumn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rbStyleColumn.ImeMode")));
			this.rbStyleColumn.Location = ((System.Drawing.Point)(resources.GetObject("rbStyleColumn.Location")));
			this.rbStyleColumn.Name = "rbStyleColumn";
			this.rbStyleColumn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rbStyleColumn.RightToLeft")));
			this.rbStyleColumn.Size = ((System.Drawing.Size)(resources.GetObject("rbStyleColumn.Size")));
			this.rbStyleColumn.TabIndex = ((int)(resources.GetObject("rbStyleColumn.TabIndex")));
			this.rbStyleColumn.Text = resources.GetString("rbStyleColumn.Text");
			this.rbStyleColumn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbStyleColumn.TextAlign")));
			this.rbStyleColumn.Visible = ((bool)(resources.GetObject("rbStyleColumn.Visible")));
			this.rbStyleColumn.CheckedChanged += new System.EventHandler(this.rbStyleColumn_CheckedChanged);
			// 
			// rbStyleRow
			// 
			this.rbStyleRow.AccessibleDescription = resources.GetString("rbStyleRow.AccessibleDescription");
			this.rbStyleRow.AccessibleName = resources.GetString("rbStyleRow.AccessibleName");
			this.rbStyleRow.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rbStyleRow.Anchor")));
			this.rbStyleRow.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rbStyleRow.Appearance")));
			this.rbStyleRow.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbStyleRow.BackgroundImage")));
			this.rbStyleRow.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbStyleRow.CheckAlign")));
			this.rbStyleRow.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rbStyleRow.Dock")));
			this.rbStyleRow.Enabled = ((bool)(resources.GetObject("rbStyleRow.Enabled")));
			this.rbStyleRow.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rbStyleRow.FlatStyle")));
			this.rbStyleRow.Font = ((System.Drawing.Font)(resources.GetObject("rbStyleRow.Font")));
			this.rbStyleRow.Image = ((System.Drawing.Image)(resources.GetObject("rbStyleRow.Image")));
			this.rbStyleRow.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbStyleRow.ImageAlign")));
			this.rbStyleRow.ImageIndex = ((int)(resources.GetObject("rbStyleRow.ImageIndex")));
			this.rbStyleRow.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rbStyleRow.ImeMode")));
			this.rbStyleRow.Location = ((System.Drawing.Point)(resources.GetObject("rbStyleRow.Location")));
			this.rbStyleRow.Name = "rbStyleRow";
			this.rbStyleRow.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rbStyleRow.RightToLeft")));
			this.rbStyleRow.Size = ((System.Drawing.Size)(resources.GetObject("rbStyleRow.Size")));
			this.rbStyleRow.TabIndex = ((int)(resources.GetObject("rbStyleRow.TabIndex")));
			this.rbStyleRow.Text = resources.GetString("rbStyleRow.Text");
			this.rbStyleRow.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbStyleRow.TextAlign")));
			this.rbStyleRow.Visible = ((bool)(resources.GetObject("rbStyleRow.Visible")));
			this.rbStyleRow.CheckedChanged += new System.EventHandler(this.rbStyleRow_CheckedChanged);
			// 
			// rbStyleTable
			// 
			this.rbStyleTable.AccessibleDescription = resources.GetString("rbStyleTable.AccessibleDescription");
			this.rbStyleTable.AccessibleName = resources.GetString("rbStyleTable.AccessibleName");
			this.rbStyleTable.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rbStyleTable.Anchor")));
			this.rbStyleTable.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rbStyleTable.Appearance")));
			this.rbStyleTable.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbStyleTable.BackgroundImage")));
			this.rbStyleTable.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbStyleTable.CheckAlign")));
			this.rbStyleTable.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rbStyleTable.Dock")));
			this.rbStyleTable.Enabled = ((bool)(resources.GetObject("rbStyleTable.Enabled")));
			this.rbStyleTable.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rbStyleTable.FlatStyle")));
			this.rbStyleTable.Font = ((System.Drawing.Font)(resources.GetObject("rbStyleTable.Font")));
			this.rbStyleTable.Image = ((System.Drawing.Image)(resources.GetObject("rbStyleTable.Image")));
			this.rbStyleTable.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbStyleTable.ImageAlign")));
			this.rbStyleTable.ImageIndex = ((int)(resources.GetObject("rbStyleTable.ImageIndex")));
			this.rbStyleTable.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rbStyleTable.ImeMode")));
			this.rbStyleTable.Location = ((System.Drawing.Point)(resources.GetObject("rbStyleTable.Location")));
			this.rbStyleTable.Name = "rbStyleTable";
			this.rbStyleTable.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rbStyleTable.RightToLeft")));
			this.rbStyleTable.Size = ((System.Drawing.Size)(resources.GetObject("rbStyleTable.Size")));
			this.rbStyleTable.TabIndex = ((int)(resources.GetObject("rbStyleTable.TabIndex")));
			this.rbStyleTable.Text = resources.GetString("rbStyleTable.Text");
			this.rbStyleTable.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbStyleTable.TextAlign")));
			this.rbStyleTable.Visible = ((bool)(resources.GetObject("rbStyleTable.Visible")));
			this.rbStyleTable.CheckedChanged += new System.EventHandler(this.rbStyleTable_CheckedChanged);
			// 
			// lblRows
			// 
			this.lblRows.AccessibleDescription = resources.GetString("lblRows.AccessibleDescription");
			this.lblRows.AccessibleName = resources.GetString("lblRows.AccessibleName");
			this.lblRows.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblRows.Anchor")));
			this.lblRows.AutoSize = ((bool)(resources.GetObject("lblRows.AutoSize")));
			this.lblRows.BackColor = System.Drawing.Color.Red;
			this.lblRows.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblRows.Dock")));
			this.lblRows.Enabled = ((bool)(resources.GetObject("lblRows.Enabled")));
			this.lblRows.Font = ((System.Drawing.Font)(resources.GetObject("lblRows.Font")));
			this.lblRows.Image = ((System.Drawing.Image)(resources.GetObject("lblRows.Image")));
			this.lblRows.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblRows.ImageAlign")));
			this.lblRows.ImageIndex = ((int)(resources.GetObject("lblRows.ImageIndex")));
			this.lblRows.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblRows.ImeMode")));
			this.lblRows.Location = ((System.Drawing.Point)(resources.GetObject("lblRows.Location")));
			this.lblRows.Name = "lblRows";
			this.lblRows.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblRows.RightToLeft")));
			this.lblRows.Size = ((System.Drawing.Size)(resources.GetObject("lblRows.Size")));
			this.lblRows.TabIndex = ((int)(resources.GetObject("lblRows.TabIndex")));
			this.lblRows.Text = resources.GetString("lblRows.Text");
			this.lblRows.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblRows.TextAlign")));
			this.lblRows.Visible = ((bool)(resources.GetObject("lblRows.Visible")));
			// 
			// nudRows
			// 
			this.nudRows.AccessibleDescription = resources.GetString("nudRows.AccessibleDescription");
			this.nudRows.AccessibleName = resources.GetString("nudRows.AccessibleName");
			this.nudRows.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudRows.Anchor")));
			this.nudRows.BackColor = System.Drawing.Color.Red;
			this.nudRows.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudRows.Dock")));
			this.nudRows.Enabled = ((bool)(resources.GetObject("nudRows.Enabled")));
			this.nudRows.Font = ((System.Drawing.Font)(resources.GetObject("nudRows.Font")));
			this.nudRows.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudRows.ImeMode")));
			this.nudRows.Location = ((System.Drawing.Point)(resources.GetObject("nudRows.Location")));
			this.nudRows.Maximum = new decimal(new int[] {
																 10,
																 0,
																 0,
																 0});
			this.nudRows.Name = "nudRows";
			this.nudRows.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudRows.RightToLeft")));
			this.nudRows.Size = ((System.Drawing.Size)(resources.GetObject("nudRows.Size")));
			this.nudRows.TabIndex = ((int)(resources.GetObject("nudRows.TabIndex")));
			this.nudRows.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudRows.TextAlign")));
			this.nudRows.ThousandsSeparator = ((bool)(resources.GetObject("nudRows.ThousandsSeparator")));
			this.nudRows.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudRows.UpDownAlign")));
			this.nudRows.Visible = ((bool)(resources.GetObject("nudRows.Visible")));
			this.nudRows.ValueChanged += new System.EventHandler(this.numUpDownRowsNum_ValueChanged);
			// 
			// nudColumns
			// 
			this.nudColumns.AccessibleDescription = resources.GetString("nudColumns.AccessibleDescription");
			this.nudColumns.AccessibleName = resources.GetString("nudColumns.AccessibleName");
			this.nudColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudColumns.Anchor")));
			this.nudColumns.BackColor = System.Drawing.Color.Red;
			this.nudColumns.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudColumns.Dock")));
			this.nudColumns.Enabled = ((bool)(resources.GetObject("nudColumns.Enabled")));
			this.nudColumns.Font = ((System.Drawing.Font)(resources.GetObject("nudColumns.Font")));
			this.nudColumns.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudColumns.ImeMode")));
			this.nudColumns.Location = ((System.Drawing.Point)(resources.GetObject("nudColumns.Location")));
			this.nudColumns.Maximum = new decimal(new int[] {
																	10,
																	0,
																	0,
																	0});
			this.nudColumns.Name = "nudColumns";
			this.nudColumns.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudColumns.RightToLeft")));
			this.nudColumns.Size = ((System.Drawing.Size)(resources.GetObject("nudColumns.Size")));
			this.nudColumns.TabIndex = ((int)(resources.GetObject("nudColumns.TabIndex")));
			this.nudColumns.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudColumns.TextAlign")));
			this.nudColumns.ThousandsSeparator = ((bool)(resources.GetObject("nudColumns.ThousandsSeparator")));
			this.nudColumns.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudColumns.UpDownAlign")));
			this.nudColumns.Visible = ((bool)(resources.GetObject("nudColumns.Visible")));
			this.nudColumns.ValueChanged += new System.EventHandler(this.numUpDownColsNum_ValueChanged);
			// 
			// lblCols
			// 
			this.lblCols.AccessibleDescription = resources.GetString("lblCols.AccessibleDescription");
			this.lblCols.AccessibleName = resources.GetString("lblCols.AccessibleName");
			this.lblCols.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblCols.Anchor")));
			this.lblCols.AutoSize = ((bool)(resources.GetObject("lblCols.AutoSize")));
			this.lblCols.BackColor = System.Drawing.Color.Red;
			this.lblCols.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblCols.Dock")));
			this.lblCols.Enabled = ((bool)(resources.GetObject("lblCols.Enabled")));
			this.lblCols.Font = ((System.Drawing.Font)(resources.GetObject("lblCols.Font")));
			this.lblCols.Image = ((System.Drawing.Image)(resources.GetObject("lblCols.Image")));
			this.lblCols.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCols.ImageAlign")));
			this.lblCols.ImageIndex = ((int)(resources.GetObject("lblCols.ImageIndex")));
			this.lblCols.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblCols.ImeMode")));
			this.lblCols.Location = ((System.Drawing.Point)(resources.GetObject("lblCols.Location")));
			this.lblCols.Name = "lblCols";
			this.lblCols.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblCols.RightToLeft")));
			this.lblCols.Size = ((System.Drawing.Size)(resources.GetObject("lblCols.Size")));
			this.lblCols.TabIndex = ((int)(resources.GetObject("lblCols.TabIndex")));
			this.lblCols.Text = resources.GetString("lblCols.Text");
			this.lblCols.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCols.TextAlign")));
			this.lblCols.Visible = ((bool)(resources.GetObject("lblCols.Visible")));
			// 
			// toolBarFontLabels
			// 
			this.toolBarFontLabels.AccessibleDescription = resources.GetString("toolBarFontLabels.AccessibleDescription");
			this.toolBarFontLabels.AccessibleName = resources.GetString("toolBarFontLabels.AccessibleName");
			this.toolBarFontLabels.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarFontLabels.Anchor")));
			this.toolBarFontLabels.AutoScroll = ((bool)(resources.GetObject("toolBarFontLabels.AutoScroll")));
			this.toolBarFontLabels.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("toolBarFontLabels.AutoScrollMargin")));
			this.toolBarFontLabels.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("toolBarFontLabels.AutoScrollMinSize")));
			this.toolBarFontLabels.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarFontLabels.BackgroundImage")));
			this.toolBarFontLabels.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarFontLabels.Dock")));
			this.toolBarFontLabels.Enabled = ((bool)(resources.GetObject("toolBarFontLabels.Enabled")));
			this.toolBarFontLabels.Font = ((System.Drawing.Font)(resources.GetObject("toolBarFontLabels.Font")));
			this.toolBarFontLabels.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarFontLabels.ImeMode")));
			this.toolBarFontLabels.StyleAvailable = false;
			this.toolBarFontLabels.Location = ((System.Drawing.Point)(resources.GetObject("toolBarFontLabels.Location")));
			this.toolBarFontLabels.Name = "toolBarFontLabels";
			this.toolBarFontLabels.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarFontLabels.RightToLeft")));
			this.toolBarFontLabels.Size = ((System.Drawing.Size)(resources.GetObject("toolBarFontLabels.Size")));
			this.toolBarFontLabels.TabIndex = ((int)(resources.GetObject("toolBarFontLabels.TabIndex")));
			this.toolBarFontLabels.Visible = ((bool)(resources.GetObject("toolBarFontLabels.Visible")));
			// 
			// panelSeriesCollection
			// 
			this.panelSeriesCollection.AccessibleDescription = resources.GetString("panelSeriesCollection.AccessibleDescription");
			this.panelSeriesCollection.AccessibleName = resources.GetString("panelSeriesCollection.AccessibleName");
			this.panelSeriesCollection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelSeriesCollection.Anchor")));
			this.panelSeriesCollection.AutoScroll = ((bool)(resources.GetObject("panelSeriesCollection.AutoScroll")));
			this.panelSeriesCollection.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelSeriesCollection.AutoScrollMargin")));
			this.panelSeriesCollection.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelSeriesCollection.AutoScrollMinSize")));
			this.panelSeriesCollection.BackColor = System.Drawing.Color.AliceBlue;
			this.panelSeriesCollection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelSeriesCollection.BackgroundImage")));
			this.panelSeriesCollection.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.panelSeriesCollection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelSeriesCollection.BorderWidth = 1;
			this.panelSeriesCollection.Controls.Add(this.toolBarFontTitle);
			this.panelSeriesCollection.Controls.Add(this.textBoxTitle);
			this.panelSeriesCollection.Controls.Add(this.toolBarFontFooter);
			this.panelSeriesCollection.Controls.Add(this.textBoxFooter);
			this.panelSeriesCollection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelSeriesCollection.Dock")));
			this.panelSeriesCollection.Enabled = ((bool)(resources.GetObject("panelSeriesCollection.Enabled")));
			this.panelSeriesCollection.Expandable = true;
			this.panelSeriesCollection.Font = ((System.Drawing.Font)(resources.GetObject("panelSeriesCollection.Font")));
			this.panelSeriesCollection.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.panelSeriesCollection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelSeriesCollection.ImeMode")));
			this.panelSeriesCollection.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.panelSeriesCollection.Location = ((System.Drawing.Point)(resources.GetObject("panelSeriesCollection.Location")));
			this.panelSeriesCollection.Name = "panelSeriesCollection";
			this.panelSeriesCollection.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Professional;
			this.panelSeriesCollection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelSeriesCollection.RightToLeft")));
			this.panelSeriesCollection.Size = ((System.Drawing.Size)(resources.GetObject("panelSeriesCollection.Size")));
			this.panelSeriesCollection.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.panelSeriesCollection.TabIndex = ((int)(resources.GetObject("panelSeriesCollection.TabIndex")));
			this.panelSeriesCollection.TabStop = false;
			this.panelSeriesCollection.Text = resources.GetString("panelSeriesCollection.Text");
			this.panelSeriesCollection.TitleTextColor = System.Drawing.Color.White;
			this.panelSeriesCollection.TitleFont = new System.Drawing.Font("Tahoma", 8F);
			this.panelSeriesCollection.Visible = ((bool)(resources.GetObject("panelSeriesCollection.Visible")));
			// 
			// toolBarFontTitle
			// 
			this.toolBarFontTitle.AccessibleDescription = resources.GetString("toolBarFontTitle.AccessibleDescription");
			this.toolBarFontTitle.AccessibleName = resources.GetString("toolBarFontTitle.AccessibleName");
			this.toolBarFontTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarFontTitle.Anchor")));
			this.toolBarFontTitle.AutoScroll = ((bool)(resources.GetObject("toolBarFontTitle.AutoScroll")));
			this.toolBarFontTitle.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("toolBarFontTitle.AutoScrollMargin")));
			this.toolBarFontTitle.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("toolBarFontTitle.AutoScrollMinSize")));
			this.toolBarFontTitle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarFontTitle.BackgroundImage")));
			this.toolBarFontTitle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarFontTitle.Dock")));
			this.toolBarFontTitle.Enabled = ((bool)(resources.GetObject("toolBarFontTitle.Enabled")));
			this.toolBarFontTitle.Font = ((System.Drawing.Font)(resources.GetObject("toolBarFontTitle.Font")));
			this.toolBarFontTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarFontTitle.ImeMode")));
			this.toolBarFontTitle.StyleAvailable = false;
			this.toolBarFontTitle.Location = ((System.Drawing.Point)(resources.GetObject("toolBarFontTitle.Location")));
			this.toolBarFontTitle.Name = "toolBarFontTitle";
			this.toolBarFontTitle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarFontTitle.RightToLeft")));
			this.toolBarFontTitle.Size = ((System.Drawing.Size)(resources.GetObject("toolBarFontTitle.Size")));
			this.toolBarFontTitle.TabIndex = ((int)(resources.GetObject("toolBarFontTitle.TabIndex")));
			this.toolBarFontTitle.Visible = ((bool)(resources.GetObject("toolBarFontTitle.Visible")));
			// 
			// textBoxTitle
			// 
			this.textBoxTitle.AccessibleDescription = resources.GetString("textBoxTitle.AccessibleDescription");
			this.textBoxTitle.AccessibleName = resources.GetString("textBoxTitle.AccessibleName");
			this.textBoxTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxTitle.Anchor")));
			this.textBoxTitle.AutoSize = ((bool)(resources.GetObject("textBoxTitle.AutoSize")));
			this.textBoxTitle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxTitle.BackgroundImage")));
			this.textBoxTitle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxTitle.Dock")));
			this.textBoxTitle.Enabled = ((bool)(resources.GetObject("textBoxTitle.Enabled")));
			this.textBoxTitle.Font = ((System.Drawing.Font)(resources.GetObject("textBoxTitle.Font")));
			this.textBoxTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxTitle.ImeMode")));
			this.textBoxTitle.Location = ((System.Drawing.Point)(resources.GetObject("textBoxTitle.Location")));
			this.textBoxTitle.MaxLength = ((int)(resources.GetObject("textBoxTitle.MaxLength")));
			this.textBoxTitle.Multiline = ((bool)(resources.GetObject("textBoxTitle.Multiline")));
			this.textBoxTitle.Name = "textBoxTitle";
			this.textBoxTitle.PasswordChar = ((char)(resources.GetObject("textBoxTitle.PasswordChar")));
			this.textBoxTitle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxTitle.RightToLeft")));
			this.textBoxTitle.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxTitle.ScrollBars")));
			this.textBoxTitle.Size = ((System.Drawing.Size)(resources.GetObject("textBoxTitle.Size")));
			this.textBoxTitle.TabIndex = ((int)(resources.GetObject("textBoxTitle.TabIndex")));
			this.textBoxTitle.Text = resources.GetString("textBoxTitle.Text");
			this.textBoxTitle.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxTitle.TextAlign")));
			this.textBoxTitle.Visible = ((bool)(resources.GetObject("textBoxTitle.Visible")));
			this.textBoxTitle.WordWrap = ((bool)(resources.GetObject("textBoxTitle.WordWrap")));
			this.textBoxTitle.TextChanged += new System.EventHandler(this.textBoxTitle_TextChanged);
			// 
			// toolBarFontFooter
			// 
			this.toolBarFontFooter.AccessibleDescription = resources.GetString("toolBarFontFooter.AccessibleDescription");
			this.toolBarFontFooter.AccessibleName = resources.GetString("toolBarFontFooter.AccessibleName");
			this.toolBarFontFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarFontFooter.Anchor")));
			this.toolBarFontFooter.AutoScroll = ((bool)(resources.GetObject("toolBarFontFooter.AutoScroll")));
			this.toolBarFontFooter.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("toolBarFontFooter.AutoScrollMargin")));
			this.toolBarFontFooter.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("toolBarFontFooter.AutoScrollMinSize")));
			this.toolBarFontFooter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarFontFooter.BackgroundImage")));
			this.toolBarFontFooter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarFontFooter.Dock")));
			this.toolBarFontFooter.Enabled = ((bool)(resources.GetObject("toolBarFontFooter.Enabled")));
			this.toolBarFontFooter.Font = ((System.Drawing.Font)(resources.GetObject("toolBarFontFooter.Font")));
			this.toolBarFontFooter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarFontFooter.ImeMode")));
			this.toolBarFontFooter.StyleAvailable = false;
			this.toolBarFontFooter.Location = ((System.Drawing.Point)(resources.GetObject("toolBarFontFooter.Location")));
			this.toolBarFontFooter.Name = "toolBarFontFooter";
			this.toolBarFontFooter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarFontFooter.RightToLeft")));
			this.toolBarFontFooter.Size = ((System.Drawing.Size)(resources.GetObject("toolBarFontFooter.Size")));
			this.toolBarFontFooter.TabIndex = ((int)(resources.GetObject("toolBarFontFooter.TabIndex")));
			this.toolBarFontFooter.Visible = ((bool)(resources.GetObject("toolBarFontFooter.Visible")));
			// 
			// textBoxFooter
			// 
			this.textBoxFooter.AccessibleDescription = resources.GetString("textBoxFooter.AccessibleDescription");
			this.textBoxFooter.AccessibleName = resources.GetString("textBoxFooter.AccessibleName");
			this.textBoxFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxFooter.Anchor")));
			this.textBoxFooter.AutoSize = ((bool)(resources.GetObject("textBoxFooter.AutoSize")));
			this.textBoxFooter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxFooter.BackgroundImage")));
			this.textBoxFooter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxFooter.Dock")));
			this.textBoxFooter.Enabled = ((bool)(resources.GetObject("textBoxFooter.Enabled")));
			this.textBoxFooter.Font = ((System.Drawing.Font)(resources.GetObject("textBoxFooter.Font")));
			this.textBoxFooter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxFooter.ImeMode")));
			this.textBoxFooter.Location = ((System.Drawing.Point)(resources.GetObject("textBoxFooter.Location")));
			this.textBoxFooter.MaxLength = ((int)(resources.GetObject("textBoxFooter.MaxLength")));
			this.textBoxFooter.Multiline = ((bool)(resources.GetObject("textBoxFooter.Multiline")));
			this.textBoxFooter.Name = "textBoxFooter";
			this.textBoxFooter.PasswordChar = ((char)(resources.GetObject("textBoxFooter.PasswordChar")));
			this.textBoxFooter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxFooter.RightToLeft")));
			this.textBoxFooter.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxFooter.ScrollBars")));
			this.textBoxFooter.Size = ((System.Drawing.Size)(resources.GetObject("textBoxFooter.Size")));
			this.textBoxFooter.TabIndex = ((int)(resources.GetObject("textBoxFooter.TabIndex")));
			this.textBoxFooter.Text = resources.GetString("textBoxFooter.Text");
			this.textBoxFooter.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxFooter.TextAlign")));
			this.textBoxFooter.Visible = ((bool)(resources.GetObject("textBoxFooter.Visible")));
			this.textBoxFooter.WordWrap = ((bool)(resources.GetObject("textBoxFooter.WordWrap")));
			this.textBoxFooter.TextChanged += new System.EventHandler(this.textBoxFooter_TextChanged);
			// 
			// pnlLabels
			// 
			this.pnlLabels.AccessibleDescription = resources.GetString("pnlLabels.AccessibleDescription");
			this.pnlLabels.AccessibleName = resources.GetString("pnlLabels.AccessibleName");
			this.pnlLabels.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlLabels.Anchor")));
			this.pnlLabels.AutoScroll = ((bool)(resources.GetObject("pnlLabels.AutoScroll")));
			this.pnlLabels.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlLabels.AutoScrollMargin")));
			this.pnlLabels.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlLabels.AutoScrollMinSize")));
			this.pnlLabels.BackColor = System.Drawing.Color.AliceBlue;
			this.pnlLabels.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlLabels.BackgroundImage")));
			this.pnlLabels.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.pnlLabels.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlLabels.BorderWidth = 1;
			this.pnlLabels.Controls.Add(this.lblFont);
			this.pnlLabels.Controls.Add(this.toolBarFontLabels);
			this.pnlLabels.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlLabels.Dock")));
			this.pnlLabels.Enabled = ((bool)(resources.GetObject("pnlLabels.Enabled")));
			this.pnlLabels.Expandable = true;
			this.pnlLabels.Font = ((System.Drawing.Font)(resources.GetObject("pnlLabels.Font")));
			this.pnlLabels.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.pnlLabels.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlLabels.ImeMode")));
			this.pnlLabels.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.pnlLabels.Location = ((System.Drawing.Point)(resources.GetObject("pnlLabels.Location")));
			this.pnlLabels.Name = "pnlLabels";
			this.pnlLabels.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Professional;
			this.pnlLabels.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlLabels.RightToLeft")));
			this.pnlLabels.Size = ((System.Drawing.Size)(resources.GetObject("pnlLabels.Size")));
			this.pnlLabels.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.pnlLabels.TabIndex = ((int)(resources.GetObject("pnlLabels.TabIndex")));
			this.pnlLabels.TabStop = false;
			this.pnlLabels.Text = resources.GetString("pnlLabels.Text");
			this.pnlLabels.TitleTextColor = System.Drawing.Color.White;
			this.pnlLabels.TitleFont = new System.Drawing.Font("Tahoma", 8F);
			this.pnlLabels.Visible = ((bool)(resources.GetObject("pnlLabels.Visible")));
			// 
			// lblFont
			// 
			this.lblFont.AccessibleDescription = resources.GetString("lblFont.AccessibleDescription");
			this.lblFont.AccessibleName = resources.GetString("lblFont.AccessibleName");
			this.lblFont.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblFont.Anchor")));
			this.lblFont.AutoSize = ((bool)(resources.GetObject("lblFont.AutoSize")));
			this.lblFont.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblFont.Dock")));
			this.lblFont.Enabled = ((bool)(resources.GetObject("lblFont.Enabled")));
			this.lblFont.Font = ((System.Drawing.Font)(resources.GetObject("lblFont.Font")));
			this.lblFont.Image = ((System.Drawing.Image)(resources.GetObject("lblFont.Image")));
			this.lblFont.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFont.ImageAlign")));
			this.lblFont.ImageIndex = ((int)(resources.GetObject("lblFont.ImageIndex")));
			this.lblFont.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblFont.ImeMode")));
			this.lblFont.Location = ((System.Drawing.Point)(resources.GetObject("lblFont.Location")));
			this.lblFont.Name = "lblFont";
			this.lblFont.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblFont.RightToLeft")));
			this.lblFont.Size = ((System.Drawing.Size)(resources.GetObject("lblFont.Size")));
			this.lblFont.TabIndex = ((int)(resources.GetObject("lblFont.TabIndex")));
			this.lblFont.Text = resources.GetString("lblFont.Text");
			this.lblFont.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFont.TextAlign")));
			this.lblFont.Visible = ((bool)(resources.GetObject("lblFont.Visible")));
			// 
			// panelCommonProp
			// 
			this.panelCommonProp.AccessibleDescription = resources.GetString("panelCommonProp.AccessibleDescription");
			this.panelCommonProp.AccessibleName = resources.GetString("panelCommonProp.AccessibleName");
			this.panelCommonProp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelCommonProp.Anchor")));
			this.panelCommonProp.AutoScroll = ((bool)(resources.GetObject("panelCommonProp.AutoScroll")));
			this.panelCommonProp.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelCommonProp.AutoScrollMargin")));
			this.panelCommonProp.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelCommonProp.AutoScrollMinSize")));
			this.panelCommonProp.BackColor = System.Drawing.Color.Transparent;
			this.panelCommonProp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelCommonProp.BackgroundImage")));
			this.panelCommonProp.Controls.Add(this.checkBoxDisplayLegend);
			this.panelCommonProp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelCommonProp.Dock")));
			this.panelCommonProp.Enabled = ((bool)(resources.GetObject("panelCommonProp.Enabled")));
			this.panelCommonProp.Font = ((System.Drawing.Font)(resources.GetObject("panelCommonProp.Font")));
			this.panelCommonProp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelCommonProp.ImeMode")));
			this.panelCommonProp.Location = ((System.Drawing.Point)(resources.GetObject("panelCommonProp.Location")));
			this.panelCommonProp.Name = "panelCommonProp";
			this.panelCommonProp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelCommonProp.RightToLeft")));
			this.panelCommonProp.Size = ((System.Drawing.Size)(resources.GetObject("panelCommonProp.Size")));
			this.panelCommonProp.TabIndex = ((int)(resources.GetObject("panelCommonProp.TabIndex")));
			this.panelCommonProp.Text = resources.GetString("panelCommonProp.Text");
			this.panelCommonProp.Visible = ((bool)(resources.GetObject("panelCommonProp.Visible")));
			// 
			// pnlLayout
			// 
			this.pnlLayout.AccessibleDescription = resources.GetString("pnlLayout.AccessibleDescription");
			this.pnlLayout.AccessibleName = resources.GetString("pnlLayout.AccessibleName");
			this.pnlLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlLayout.Anchor")));
			this.pnlLayout.AutoScroll = ((bool)(resources.GetObject("pnlLayout.AutoScroll")));
			this.pnlLayout.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlLayout.AutoScrollMargin")));
			this.pnlLayout.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlLayout.AutoScrollMinSize")));
			this.pnlLayout.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlLayout.BackgroundImage")));
			this.pnlLayout.Controls.Add(this.yaPanelGridLayout);
			this.pnlLayout.Controls.Add(this.yaPanelPosition);
			this.pnlLayout.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlLayout.Dock")));
			this.pnlLayout.Enabled = ((bool)(resources.GetObject("pnlLayout.Enabled")));
			this.pnlLayout.Font = ((System.Drawing.Font)(resources.GetObject("pnlLayout.Font")));
			this.pnlLayout.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlLayout.ImeMode")));
			this.pnlLayout.Location = ((System.Drawing.Point)(resources.GetObject("pnlLayout.Location")));
			this.pnlLayout.Name = "pnlLayout";
			this.pnlLayout.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlLayout.RightToLeft")));
			this.pnlLayout.Size = ((System.Drawing.Size)(resources.GetObject("pnlLayout.Size")));
			this.pnlLayout.TabIndex = ((int)(resources.GetObject("pnlLayout.TabIndex")));
			this.pnlLayout.Text = resources.GetString("pnlLayout.Text");
			this.pnlLayout.Visible = ((bool)(resources.GetObject("pnlLayout.Visible")));
			// 
			// yaPanelGridLayout
			// 
			this.yaPanelGridLayout.AccessibleDescription = resources.GetString("yaPanelGridLayout.AccessibleDescription");
			this.yaPanelGridLayout.AccessibleName = resources.GetString("yaPanelGridLayout.AccessibleName");
			this.yaPanelGridLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("yaPanelGridLayout.Anchor")));
			this.yaPanelGridLayout.AutoScroll = ((bool)(resources.GetObject("yaPanelGridLayout.AutoScroll")));
			this.yaPanelGridLayout.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("yaPanelGridLayout.AutoScrollMargin")));
			this.yaPanelGridLayout.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("yaPanelGridLayout.AutoScrollMinSize")));
			this.yaPanelGridLayout.BackColor = System.Drawing.Color.AliceBlue;
			this.yaPanelGridLayout.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("yaPanelGridLayout.BackgroundImage")));
			this.yaPanelGridLayout.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.yaPanelGridLayout.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.yaPanelGridLayout.BorderWidth = 1;
			this.yaPanelGridLayout.Controls.Add(this.lblCols);
			this.yaPanelGridLayout.Controls.Add(this.rbStyleRow);
			this.yaPanelGridLayout.Controls.Add(this.rbStyleTable);
			this.yaPanelGridLayout.Controls.Add(this.lblRows);
			this.yaPanelGridLayout.Controls.Add(this.nudRows);
			this.yaPanelGridLayout.Controls.Add(this.nudColumns);
			this.yaPanelGridLayout.Controls.Add(this.rbStyleColumn);
			this.yaPanelGridLayout.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("yaPanelGridLayout.Dock")));
			this.yaPanelGridLayout.Enabled = ((bool)(resources.GetObject("yaPanelGridLayout.Enabled")));
			this.yaPanelGridLayout.Expandable = false;
			this.yaPanelGridLayout.Font = ((System.Drawing.Font)(resources.GetObject("yaPanelGridLayout.Font")));
			this.yaPanelGridLayout.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.yaPanelGridLayout.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("yaPanelGridLayout.ImeMode")));
			this.yaPanelGridLayout.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.yaPanelGridLayout.Location = ((System.Drawing.Point)(resources.GetObject("yaPanelGridLayout.Location")));
			this.yaPanelGridLayout.Name = "yaPanelGridLayout";
			this.yaPanelGridLayout.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Professional;
			this.yaPanelGridLayout.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("yaPanelGridLayout.RightToLeft")));
			this.yaPanelGridLayout.Size = ((System.Drawing.Size)(resources.GetObject("yaPanelGridLayout.Size")));
			this.yaPanelGridLayout.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.yaPanelGridLayout.TabIndex = ((int)(resources.GetObject("yaPanelGridLayout.TabIndex")));
			this.yaPanelGridLayout.TabStop = false;
			this.yaPanelGridLayout.Text = resources.GetString("yaPanelGridLayout.Text");
			this.yaPanelGridLayout.TitleTextColor = System.Drawing.Color.White;
			this.yaPanelGridLayout.TitleFont = new System.Drawing.Font("Tahoma", 8F);
			this.yaPanelGridLayout.Visible = ((bool)(resources.GetObject("yaPanelGridLayout.Visible")));
			// 
			// yaPanelPosition
			// 
			this.yaPanelPosition.AccessibleDescription = resources.GetString("yaPanelPosition.AccessibleDescription");
			this.yaPanelPosition.AccessibleName = resources.GetString("yaPanelPosition.AccessibleName");
			this.yaPanelPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("yaPanelPosition.Anchor")));
			this.yaPanelPosition.AutoScroll = ((bool)(resources.GetObject("yaPanelPosition.AutoScroll")));
			this.yaPanelPosition.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("yaPanelPosition.AutoScrollMargin")));
			this.yaPanelPosition.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("yaPanelPosition.AutoScrollMinSize")));
			this.yaPanelPosition.BackColor = System.Drawing.Color.AliceBlue;
			this.yaPanelPosition.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("yaPanelPosition.BackgroundImage")));
			this.yaPanelPosition.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.yaPanelPosition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.yaPanelPosition.BorderWidth = 1;
			this.yaPanelPosition.Controls.Add(this.comboBoxPosition);
			this.yaPanelPosition.Controls.Add(this.checkBoxLegendInside);
			this.yaPanelPosition.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("yaPanelPosition.Dock")));
			this.yaPanelPosition.Enabled = ((bool)(resources.GetObject("yaPanelPosition.Enabled")));
			this.yaPanelPosition.Expandable = false;
			this.yaPanelPosition.Font = ((System.Drawing.Font)(resources.GetObject("yaPanelPosition.Font")));
			this.yaPanelPosition.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.yaPanelPosition.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("yaPanelPosition.ImeMode")));
			this.yaPanelPosition.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.yaPanelPosition.Location = ((System.Drawing.Point)(resources.GetObject("yaPanelPosition.Location")));
			this.yaPanelPosition.Name = "yaPanelPosition";
			this.yaPanelPosition.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Professional;
			this.yaPanelPosition.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("yaPanelPosition.RightToLeft")));
			this.yaPanelPosition.Size = ((System.Drawing.Size)(resources.GetObject("yaPanelPosition.Size")));
			this.yaPanelPosition.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.yaPanelPosition.TabIndex = ((int)(resources.GetObject("yaPanelPosition.TabIndex")));
			this.yaPanelPosition.TabStop = false;
			this.yaPanelPosition.Text = resources.GetString("yaPanelPosition.Text");
			this.yaPanelPosition.TitleTextColor = System.Drawing.Color.White;
			this.yaPanelPosition.TitleFont = new System.Drawing.Font("Tahoma", 8F);
			this.yaPanelPosition.Visible = ((bool)(resources.GetObject("yaPanelPosition.Visible")));
			// 
			// labelGap1
			// 
			this.labelGap1.AccessibleDescription = resources.GetString("labelGap1.AccessibleDescription");
			this.labelGap1.AccessibleName = resources.GetString("labelGap1.AccessibleName");
			this.labelGap1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelGap1.Anchor")));
			this.labelGap1.AutoSize = ((bool)(resources.GetObject("labelGap1.AutoSize")));
			this.labelGap1.BackColor = System.Drawing.Color.Transparent;
			this.labelGap1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelGap1.Dock")));
			this.labelGap1.Enabled = ((bool)(resources.GetObject("labelGap1.Enabled")));
			this.labelGap1.Font = ((System.Drawing.Font)(resources.GetObject("labelGap1.Font")));
			this.labelGap1.Image = ((System.Drawing.Image)(resources.GetObject("labelGap1.Image")));
			this.labelGap1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelGap1.ImageAlign")));
			this.labelGap1.ImageIndex = ((int)(resources.GetObject("labelGap1.ImageIndex")));
			this.labelGap1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelGap1.ImeMode")));
			this.labelGap1.Location = ((System.Drawing.Point)(resources.GetObject("labelGap1.Location")));
			this.labelGap1.Name = "labelGap1";
			this.labelGap1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelGap1.RightToLeft")));
			this.labelGap1.Size = ((System.Drawing.Size)(resources.GetObject("labelGap1.Size")));
			this.labelGap1.TabIndex = ((int)(resources.GetObject("labelGap1.TabIndex")));
			this.labelGap1.Text = resources.GetString("labelGap1.Text");
			this.labelGap1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelGap1.TextAlign")));
			this.labelGap1.Visible = ((bool)(resources.GetObject("labelGap1.Visible")));
			// 
			// labelGap2
			// 
			this.labelGap2.AccessibleDescription = resources.GetString("labelGap2.AccessibleDescription");
			this.labelGap2.AccessibleName = resources.GetString("labelGap2.AccessibleName");
			this.labelGap2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelGap2.Anchor")));
			this.labelGap2.AutoSize = ((bool)(resources.GetObject("labelGap2.AutoSize")));
			this.labelGap2.BackColor = System.Drawing.Color.Transparent;
			this.labelGap2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelGap2.Dock")));
			this.labelGap2.Enabled = ((bool)(resources.GetObject("labelGap2.Enabled")));
			this.labelGap2.Font = ((System.Drawing.Font)(resources.GetObject("labelGap2.Font")));
			this.labelGap2.Image = ((System.Drawing.Image)(resources.GetObject("labelGap2.Image")));
			this.labelGap2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelGap2.ImageAlign")));
			this.labelGap2.ImageIndex = ((int)(resources.GetObject("labelGap2.ImageIndex")));
			this.labelGap2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelGap2.ImeMode")));
			this.labelGap2.Location = ((System.Drawing.Point)(resources.GetObject("labelGap2.Location")));
			this.labelGap2.Name = "labelGap2";
			this.labelGap2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelGap2.RightToLeft")));
			this.labelGap2.Size = ((System.Drawing.Size)(resources.GetObject("labelGap2.Size")));
			this.labelGap2.TabIndex = ((int)(resources.GetObject("labelGap2.TabIndex")));
			this.labelGap2.Text = resources.GetString("labelGap2.Text");
			this.labelGap2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelGap2.TextAlign")));
			this.labelGap2.Visible = ((bool)(resources.GetObject("labelGap2.Visible")));
			// 
			// LegendPage
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.pnlLayout);
			this.Controls.Add(this.labelGap2);
			this.Controls.Add(this.panelSeriesCollection);
			this.Controls.Add(this.labelGap1);
			this.Controls.Add(this.pnlLabels);
			this.Controls.Add(this.panelCommonProp);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "LegendPage";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			((System.ComponentModel.ISupportInitialize)(this.nudRows)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudColumns)).EndInit();
			this.panelSeriesCollection.ResumeLayout(false);
			this.pnlLabels.ResumeLayout(false);
			this.panelCommonProp.ResumeLayout(false);
			this.pnlLayout.ResumeLayout(false);
			this.yaPanelGridLayout.ResumeLayout(false);
			this.yaPanelPosition.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Write-only; it reads Legends[0], so the preview chart needs at least one legend.
		/// Assigning the text boxes fires their TextChanged handlers, which makes header and footer
		/// visibility depend on whether their text is empty.
		/// </summary>
		public WizardForm Host
		{
			set
			{
				_legend = value.PreviewControl.Legends[0];

				toolBarFontLabels.SetFont(_legend.LabelsFont);
				toolBarFontTitle.SetTitle(_legend.Header);
				toolBarFontFooter.SetTitle(_legend.Footer);

				textBoxTitle.Text = _legend.Header.Text;
				textBoxFooter.Text = _legend.Footer.Text;

				checkBoxDisplayLegend.Checked = _legend.Visible;

				comboBoxPosition.SelectedItem = new EditorHelpers.LocalizedItem(_legend.Alignment,typeof(Alignment));

				// The handler is detached while loading because it sets both margins to 20
				// whenever docking is on, which would overwrite the legend's saved margins.
				checkBoxLegendInside.CheckedChanged -= new System.EventHandler(this.checkBoxLegendInside_CheckedChanged);
				checkBoxLegendInside.Checked = _legend.DockInsideArea;
				checkBoxLegendInside.CheckedChanged += new System.EventHandler(this.checkBoxLegendInside_CheckedChanged);

				int rows = _legend.GridLayout.Rows;
				int columns = _legend.GridLayout.Columns;
				// Columns is checked before Rows, so a layout with both set restores as column
				// style. Checking a radio button fires its handler, which overwrites the
				// row and column counts with 0/1, so the loaded counts are restored after it.
				if(columns != 0)
					rbStyleColumn.Checked = true;
				else if(rows != 0)
					rbStyleRow.Checked = true;
				else
					rbStyleTable.Checked = true;
				// These assignments fire the ValueChanged handlers, which write the counts back
				// into the legend. NumericUpDown throws if a value lies outside its current
				// Minimum..Maximum, and Maximum is 10 here.
				nudRows.Value = rows;
				nudColumns.Value = columns;
			}
		}

		/// <summary>
		/// Nothing on this page depends on the data source.
		/// </summary>
		public void OnDatasourceChanged()
		{}

		private void checkBoxDisplayLegend_CheckedChanged(object sender, EventArgs e)
		{ 
			_legend.Visible = checkBoxDisplayLegend.Checked;
		}

		private void checkBoxLegendInside_CheckedChanged(object sender, EventArgs e)
		{
			_legend.DockInsideArea = checkBoxLegendInside.Checked;
			// Only turning docking on changes the margins; turning it off leaves them as they are.
			if (_legend.DockInsideArea) _legend.MarginX = _legend.MarginY = 20;
		}

		private void comboBoxPosition_SelectedIndexChanged(object sender, EventArgs e)
		{
			EditorHelpers.LocalizedItem item = (EditorHelpers.LocalizedItem)comboBoxPosition.SelectedItem;
			_legend.Alignment = (Alignment)item.Item;
		}

		/// <summary>
		/// CheckedChanged also fires when this button is unchecked, so this runs when leaving
		/// column style as well.
		/// </summary>
		private void rbStyleColumn_CheckedChanged(object sender, EventArgs e)
		{
			nudColumns.Minimum = 1;
			// Minimum is lowered before Value is set to 0, since row style may have left it at 1
			// and a value below Minimum throws.
			nudRows.Minimum = 0;
			nudRows.Value = 0;
			nudColumns.Value = 1;
			nudColumns.Enabled = true;
			nudRows.Enabled = false;

			_legend.GridLayout.Rows = (int)nudRows.Value;
			_legend.GridLayout.Columns = (int)nudColumns.Value;
		}

		private void rbStyleRow_CheckedChanged(object sender, EventArgs e)
		{
			nudColumns.Minimum = 0;
			nudRows.Minimum = 1;
			nudColumns.Value = 0;
			nudRows.Value = 1;
			nudRows.Enabled = true;
			nudColumns.Enabled = false;

			_legend.GridLayout.Rows = (int)nudRows.Value;
			_legend.GridLayout.Columns = (int)nudColumns.Value;
		}

		/// <summary>
		/// No direct write to the legend happens here. The ValueChanged handlers push the zeros
		/// only if a count actually changes, for example from 1 to 0.
		/// </summary>
		private void rbStyleTable_CheckedChanged(object sender, EventArgs e)
		{
			nudColumns.Minimum = nudRows.Minimum = 0;
			nudColumns.Value = nudRows.Value = 0;
			nudRows.Enabled = nudColumns.Enabled = true;
		}

		/// <summary>
		/// Every step of the spinner updates the legend immediately.
		/// </summary>
		private void numUpDownRowsNum_ValueChanged(object sender, EventArgs e)
		{
			_legend.GridLayout.Rows = (int)nudRows.Value;
		}

		private void numUpDownColsNum_ValueChanged(object sender, EventArgs e)
		{
			_legend.GridLayout.Columns = (int)nudColumns.Value;		
		}

		private void textBoxTitle_TextChanged(object sender, System.EventArgs e)
		{
			Title o = _legend.Header;
			o.Text = (sender as System.Windows.Forms.TextBox).Text;
			// Clearing the box hides the header, and typing any text shows it again.
			o.Visible = (o.Text != string.Empty);						
		}

		private void textBoxFooter_TextChanged(object sender, System.EventArgs e)
		{
			Title o = _legend.Footer;
			o.Text = (sender as System.Windows.Forms.TextBox).Text;
			o.Visible = (o.Text != string.Empty);						
		}
		
	}
}

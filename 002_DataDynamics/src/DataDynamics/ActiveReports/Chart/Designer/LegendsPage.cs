/*
 * Edits one chart legend at a time inside the chart designer: its position, grid layout, caption
 * font, header and footer. The host supplies the collection editor and the chart, then calls
 * OnSelectionChange. When the selected item is a Legend, its values are copied into the controls.
 * Each control's event handler writes changes straight back to the Legend held in _selectedLegend.
 * The properties tab stays disabled while no Legend is selected. OnItemAddEvent creates new
 * legends, and ActivateItem consumes the last entry of a selection path.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using CheckBox = System.Windows.Forms.CheckBox;
	using Label = System.Windows.Forms.Label;
	using TextBox = System.Windows.Forms.TextBox;
	/// <summary>
	/// Legend editor page.
	/// </summary>
	internal class LegendsPage : UserControl, IDesignerEditor
	{
		#region Controls

		private HoverTextBox textBoxName;
		private Label labelName;
		private YaPanel panelCaption;
		private ToolBarFont tbarFont;
		private YaPanel panelPosition;
		private HoverNumericUpDown nudMarginY;
		private HoverNumericUpDown nudMarginX;
		private Label label4;
		private HoverComboBox comboBoxDockTo;
		private HoverComboBox comboBoxAlign;
		private FlatTabControl tabControlProperties;
		private Label label2;
		private Label label1;
		private CheckBox cbInsideArea;
		private CheckBox cbVisible;
		private TabPage tabPage1;
		private TabPage tabPageTitles;
		private YaPanel panelSetGridLayout;
		private RadioButton rbStyleColumn;
		private RadioButton rbStyleRow;
		private RadioButton rbStyleTable;
		private Label label5;
		private HoverNumericUpDown nudRows;
		private HoverNumericUpDown nudColumns;
		private Label label6;
		private YaPanel panel1;
		private HoverTextBox textBoxFooter;
		private ToolBarFont toolBarFontFooter;
		private YaPanel panelHeader;
		private HoverTextBox textBoxHeader;
		private ToolBarFont toolBarFontHeader;
		private CheckBox checkBoxFooterVisible;
		private CheckBox checkBoxHeaderVisible;
		
		#endregion

		private System.ComponentModel.Container components = null;

		#region Variables

        /// <summary>
        /// Holds the <see cref="SharpGraph" /> instance.
        /// </summary>
        private SharpGraph _chart = null;

		/// <summary>
		/// Holds a reference to collection editor.
		/// </summary>
		private CollectionEditor _collectionEditor = null;

		/// <summary>
		/// Holds a reference to selected <see cref="Legend"/> object.
		/// </summary>
		private Legend _selectedLegend = null;
		
		#endregion

		#region Constructor & Destructor

		public LegendsPage()
		{
			InitializeComponent();

			// Disabled until OnSelectionChange receives a Legend.
			tabControlProperties.Enabled = false;
			comboBoxAlign.Items.Clear();
			// The nine alignments are wrapped in LocalizedItem objects. OnSelectionChange later
			// selects one by building a fresh LocalizedItem, so that only matches if LocalizedItem
			// equality compares by value.
			foreach ( Alignment a in new Alignment[]{
						Alignment.TopLeft, Alignment.Top, Alignment.TopRight,
						Alignment.Left, Alignment.Center, Alignment.Right,
						Alignment.BottomLeft, Alignment.Bottom, Alignment.BottomRight } )
				comboBoxAlign.Items.Add( new EditorHelpers.LocalizedItem( a, a.GetType() ) );
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		
		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LegendsPage));
			this.panelSetGridLayout = new YaPanel();
			this.rbStyleColumn = new System.Windows.Forms.RadioButton();
			this.rbStyleRow = new System.Windows.Forms.RadioButton();
			this.rbStyleTable = new System.Windows.Forms.RadioButton();
			this.label5 = new System.Windows.Forms.Label();
			this.nudRows = new HoverNumericUpDown();
			this.nudColumns = new HoverNumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxName = new HoverTextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.panelCaption = new YaPanel();
			this.tbarFont = new ToolBarFont();
			this.panelPosition = new YaPanel();
			this.nudMarginY = new HoverNumericUpDown();
			this.nudMarginX = new HoverNumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.comboBoxDockTo = new HoverComboBox();
			this.comboBoxAlign = new HoverComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cbInsideArea = new System.Windows.Forms.CheckBox();
			this.cbVisible = new System.Windows.Forms.CheckBox();
			this.tabControlProperties = new FlatTabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPageTitles = new System.Windows.Forms.TabPage();
			this.panel1 = new YaPanel();
			this.textBoxFooter = new HoverTextBox();
			this.toolBarFontFooter = new ToolBarFont();
			this.checkBoxFooterVisible = new System.Windows.Forms.CheckBox();
			this.panelHeader = new YaPanel();
			this.textBoxHeader = new HoverTextBox();
			this.toolBarFontHeader = new ToolBarFont();
			this.checkBoxHeaderVisible = new System.Windows.Forms.CheckBox();
			this.panelSetGridLayout.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudRows)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudColumns)).BeginInit();
			this.panelCaption.SuspendLayout();
			this.panelPosition.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMarginY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMarginX)).BeginInit();
			this.tabControlProperties.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPageTitles.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelSetGridLayout
			// 
			this.panelSetGridLayout.AccessibleDescription = resources.GetString("panelGridLayout.AccessibleDescription");
			this.panelSetGridLayout.AccessibleName = resources.GetString("panelGridLayout.AccessibleName");
			this.panelSetGridLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelGridLayout.Anchor")));
			this.panelSetGridLayout.AutoScroll = ((bool)(resources.GetObject("panelGridLayout.AutoScroll")));
			this.panelSetGridLayout.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelGridLayout.AutoScrollMargin")));
			this.panelSetGridLayout.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelGridLayout.AutoScrollMinSize")));
			this.panelSetGridLayout.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGridLayout.BackgroundImage")));
			this.panelSetGridLayout.BorderColor = System.Drawing.Color.FromArgb(0, 45, 150);
			this.panelSetGridLayout.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelSetGridLayout.BorderWidth = 1;
			this.panelSetGridLayout.Controls.Add(this.rbStyleColumn);
			this.panelSetGridLayout.Controls.Add(this.rbStyleRow);
			this.panelSetGridLayout.Controls.Add(this.rbStyleTable);
			this.panelSetGridLayout.Controls.Add(this.label5);
			this.panelSetGridLayout.Controls.Add(this.nudRows);
			this.panelSetGridLayout.Controls.Add(this.nudColumns);
			this.panelSetGridLayout.Controls.Add(this.label6);
			this.panelSetGridLayout.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelGridLayout.Dock")));
			this.panelSetGridLayout.Enabled = ((bool)(resources.GetObject("panelGridLayout.Enabled")));
			this.panelSetGridLayout.TitleEndColor = System.Drawing.Color.FromArgb(3, 56, 147);
			this.panelSetGridLayout.Expandable = false;
			this.panelSetGridLayout.Font = ((System.Drawing.Font)(resources.GetObject("panelGridLayout.Font")));
			this.panelSetGridLayout.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.panelSetGridLayout.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelGridLayout.ImeMode")));
			this.panelSetGridLayout.Location = ((System.Drawing.Point)(resources.GetObject("panelGridLayout.Location")));
			this.panelSetGridLayout.Name = "panelGridLayout";
			this.panelSetGridLayout.State = DesignerPage.Expanded;
			this.panelSetGridLayout.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelGridLayout.RightToLeft")));
			this.panelSetGridLayout.Size = ((System.Drawing.Size)(resources.GetObject("panelGridLayout.Size")));
			this.panelSetGridLayout.TitleStartColor = System.Drawing.Color.FromArgb(89, 135, 214);
			this.panelSetGridLayout.TabIndex = ((int)(resources.GetObject("panelGridLayout.TabIndex")));
			this.panelSetGridLayout.TabStop = false;
			this.panelSetGridLayout.Text = resources.GetString("panelGridLayout.Text");
			this.panelSetGridLayout.TitleTextColor = System.Drawing.Color.White;
			this.panelSetGridLayout.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.panelSetGridLayout.Visible = ((bool)(resources.GetObject("panelGridLayout.Visible")));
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
			// label5
			// 
			this.label5.AccessibleDescription = resources.GetString("label5.AccessibleDescription");
			this.label5.AccessibleName = resources.GetString("label5.AccessibleName");
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label5.Anchor")));
			this.label5.AutoSize = ((bool)(resources.GetObject("label5.AutoSize")));
			this.label5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label5.Dock")));
			this.label5.Enabled = ((bool)(resources.GetObject("label5.Enabled")));
			this.label5.Font = ((System.Drawing.Font)(resources.GetObject("label5.Font")));
			this.label5.Image = ((System.Drawing.Image)(resources.GetObject("label5.Image")));
			this.label5.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.ImageAlign")));
			this.label5.ImageIndex = ((int)(resources.GetObject("label5.ImageIndex")));
			this.label5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label5.ImeMode")));
			this.label5.Location = ((System.Drawing.Point)(resources.GetObject("label5.Location")));
			this.label5.Name = "label5";
			this.label5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label5.RightToLeft")));
			this.label5.Size = ((System.Drawing.Size)(resources.GetObject("label5.Size")));
			this.label5.TabIndex = ((int)(resources.GetObject("label5.TabIndex")));
			this.label5.Text = resources.GetString("label5.Text");
			this.label5.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.TextAlign")));
			this.label5.Visible = ((bool)(resources.GetObject("label5.Visible")));
			// 
			// nudRows
			// 
			this.nudRows.AccessibleDescription = resources.GetString("nudRows.AccessibleDescription");
			this.nudRows.AccessibleName = resources.GetString("nudRows.AccessibleName");
			this.nudRows.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudRows.Anchor")));
			this.nudRows.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudRows.Dock")));
			this.nudRows.Enabled = ((bool)(resources.GetObject("nudRows.Enabled")));
			this.nudRows.Font = ((System.Drawing.Font)(resources.GetObject("nudRows.Font")));
			this.nudRows.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudRows.ImeMode")));
			this.nudRows.Location = ((System.Drawing.Point)(resources.GetObject("nudRows.Location")));
			this.nudRows.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
			this.nudRows.Name = "nudRows";
			this.nudRows.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudRows.RightToLeft")));
			this.nudRows.Size = ((System.Drawing.Size)(resources.GetObject("nudRows.Size")));
			this.nudRows.TabIndex = ((int)(resources.GetObject("nudRows.TabIndex")));
			this.nudRows.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudRows.TextAlign")));
			this.nudRows.ThousandsSeparator = ((bool)(resources.GetObject("nudRows.ThousandsSeparator")));
			this.nudRows.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudRows.UpDownAlign")));
			this.nudRows.Visible = ((bool)(resources.GetObject("nudRows.Visible")));
			this.nudRows.Validated += new System.EventHandler(this.nudRows_ValueChanged);
			this.nudRows.ValueChanged += new System.EventHandler(this.nudRows_ValueChanged);
			// 
			// nudColumns
			// 
			this.nudColumns.AccessibleDescription = resources.GetString("nudColumns.AccessibleDescription");
			this.nudColumns.AccessibleName = resources.GetString("nudColumns.AccessibleName");
			this.nudColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudColumns.Anchor")));
			this.nudColumns.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudColumns.Dock")));
			this.nudColumns.Enabled = ((bool)(resources.GetObject("nudColumns.Enabled")));
			this.nudColumns.Font = ((System.Drawing.Font)(resources.GetObject("nudColumns.Font")));
			this.nudColumns.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudColumns.ImeMode")));
			this.nudColumns.Location = ((System.Drawing.Point)(resources.GetObject("nudColumns.Location")));
			this.nudColumns.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
			this.nudColumns.Name = "nudColumns";
			this.nudColumns.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudColumns.RightToLeft")));
			this.nudColumns.Size = ((System.Drawing.Size)(resources.GetObject("nudColumns.Size")));
			this.nudColumns.TabIndex = ((int)(resources.GetObject("nudColumns.TabIndex")));
			this.nudColumns.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudColumns.TextAlign")));
			this.nudColumns.ThousandsSeparator = ((bool)(resources.GetObject("nudColumns.ThousandsSeparator")));
			this.nudColumns.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudColumns.UpDownAlign")));
			this.nudColumns.Visible = ((bool)(resources.GetObject("nudColumns.Visible")));
			this.nudColumns.Validated += new System.EventHandler(this.nudColumns_ValueChanged);
			this.nudColumns.ValueChanged += new System.EventHandler(this.nudColumns_ValueChanged);
			// 
			// label6
			// 
			this.label6.AccessibleDescription = resources.GetString("label6.AccessibleDescription");
			this.label6.AccessibleName = resources.GetString("label6.AccessibleName");
			this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label6.Anchor")));
			this.label6.AutoSize = ((bool)(resources.GetObject("label6.AutoSize")));
			this.label6.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label6.Dock")));
			this.label6.Enabled = ((bool)(resources.GetObject("label6.Enabled")));
			this.label6.Font = ((System.Drawing.Font)(resources.GetObject("label6.Font")));
			this.label6.Image = ((System.Drawing.Image)(resources.GetObject("label6.Image")));
			this.label6.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label6.ImageAlign")));
			this.label6.ImageIndex = ((int)(resources.GetObject("label6.ImageIndex")));
			this.label6.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label6.ImeMode")));
			this.label6.Location = ((System.Drawing.Point)(resources.GetObject("label6.Location")));
			this.label6.Name = "label6";
			this.label6.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label6.RightToLeft")));
			this.label6.Size = ((System.Drawing.Size)(resources.GetObject("label6.Size")));
			this.label6.TabIndex = ((int)(resources.GetObject("label6.TabIndex")));
			this.label6.Text = resources.GetString("label6.Text");
			this.label6.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label6.TextAlign")));
			this.label6.Visible = ((bool)(resources.GetObject("label6.Visible")));
			// 
			// textBoxName
			// 
			this.textBoxName.AccessibleDescription = resources.GetString("textBoxName.AccessibleDescription");
			this.textBoxName.AccessibleName = resources.GetString("textBoxName.AccessibleName");
			this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxName.Anchor")));
			this.textBoxName.AutoSize = ((bool)(resources.GetObject("textBoxName.AutoSize")));
			this.textBoxName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxName.BackgroundImage")));
			this.textBoxName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxName.Dock")));
			this.textBoxName.Enabled = ((bool)(resources.GetObject("textBoxName.Enabled")));
			this.textBoxName.Font = ((System.Drawing.Font)(resources.GetObject("textBoxName.Font")));
			this.textBoxName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxName.ImeMode")));
			this.textBoxName.Location = ((System.Drawing.Point)(resources.GetObject("textBoxName.Location")));
			this.textBoxName.MaxLength = ((int)(resources.GetObject("textBoxName.MaxLength")));
			this.textBoxName.Multiline = ((bool)(resources.GetObject("textBoxName.Multiline")));
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.PasswordChar = ((char)(resources.GetObject("textBoxName.PasswordChar")));
			this.textBoxName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxName.RightToLeft")));
			this.textBoxName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxName.ScrollBars")));
			this.textBoxName.Size = ((System.Drawing.Size)(resources.GetObject("textBoxName.Size")));
			this.textBoxName.TabIndex = ((int)(resources.GetObject("textBoxName.TabIndex")));
			this.textBoxName.Text = resources.GetString("textBoxName.Text");
			this.textBoxName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxName.TextAlign")));
			this.textBoxName.Visible = ((bool)(resources.GetObject("textBoxName.Visible")));
			this.textBoxName.WordWrap = ((bool)(resources.GetObject("textBoxName.WordWrap")));
			this.textBoxName.Validated += new System.EventHandler(this.OnNameTextBox_Validated);
			// 
			// labelName
			// 
			this.labelName.AccessibleDescription = resources.GetString("labelName.AccessibleDescription");
			this.labelName.AccessibleName = resources.GetString("labelName.AccessibleName");
			this.labelName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelName.Anchor")));
			this.labelName.AutoSize = ((bool)(resources.GetObject("labelName.AutoSize")));
			this.labelName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelName.Dock")));
			this.labelName.Enabled = ((bool)(resources.GetObject("labelName.Enabled")));
			this.labelName.Font = ((System.Drawing.Font)(resources.GetObject("labelName.Font")));
			this.labelName.Image = ((System.Drawing.Image)(resources.GetObject("labelName.Image")));
			this.labelName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelName.ImageAlign")));
			this.labelName.ImageIndex = ((int)(resources.GetObject("labelName.ImageIndex")));
			this.labelName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelName.ImeMode")));
			this.labelName.Location = ((System.Drawing.Point)(resources.GetObject("labelName.Location")));
			this.labelName.Name = "labelName";
			this.labelName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelName.RightToLeft")));
			this.labelName.Size = ((System.Drawing.Size)(resources.GetObject("labelName.Size")));
			this.labelName.TabIndex = ((int)(resources.GetObject("labelName.TabIndex")));
			this.labelName.Text = resources.GetString("labelName.Text");
			this.labelName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelName.TextAlign")));
			this.labelName.Visible = ((bool)(resources.GetObject("labelName.Visible")));
			// 
			// panelCaption
			// 
			this.panelCaption.AccessibleDescription = resources.GetString("panelCaption.AccessibleDescription");
			this.panelCaption.AccessibleName = resources.GetString("panelCaption.AccessibleName");
			this.panelCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelCaption.Anchor")));
			this.panelCaption.AutoScroll = ((bool)(resources.GetObject("panelCaption.AutoScroll")));
			this.panelCaption.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelCaption.AutoScrollMargin")));
			this.panelCaption.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelCaption.AutoScrollMinSize")));
			this.panelCaption.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelCaption.BackgroundImage")));
			this.panelCaption.BorderColor = System.Drawing.Color.FromArgb(0, 45, 150);
			this.panelCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelCaption.BorderWidth = 1;
			this.panelCaption.Controls.Add(this.tbarFont);
			this.panelCaption.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelCaption.Dock")));
			this.panelCaption.Enabled = ((bool)(resources.GetObject("panelCaption.Enabled")));
			this.panelCaption.TitleEndColor = System.Drawing.Color.FromArgb(3, 56, 147);
			this.panelCaption.Expandable = false;
			this.panelCaption.Font = ((System.Drawing.Font)(resources.GetObject("panelCaption.Font")));
			this.panelCaption.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.panelCaption.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelCaption.ImeMode")));
			this.panelCaption.Location = ((System.Drawing.Point)(resources.GetObject("panelCaption.Location")));
			this.panelCaption.Name = "panelCaption";
			this.panelCaption.State = DesignerPage.Expanded;
			this.panelCaption.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelCaption.RightToLeft")));
			this.panelCaption.Size = ((System.Drawing.Size)(resources.GetObject("panelCaption.Size")));
			this.panelCaption.TitleStartColor = System.Drawing.Color.FromArgb(89, 135, 214);
			this.panelCaption.TabIndex = ((int)(resources.GetObject("panelCaption.TabIndex")));
			this.panelCaption.TabStop = false;
			this.panelCaption.Text = resources.GetString("panelCaption.Text");
			this.panelCaption.TitleTextColor = System.Drawing.Color.White;
			this.panelCaption.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.panelCaption.Visible = ((bool)(resources.GetObject("panelCaption.Visible")));
			// 
			// tbarFont
			// 
			this.tbarFont.AccessibleDescription = resources.GetString("tbarFont.AccessibleDescription");
			this.tbarFont.AccessibleName = resources.GetString("tbarFont.AccessibleName");
			this.tbarFont.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbarFont.Anchor")));
			this.tbarFont.AutoScroll = ((bool)(resources.GetObject("tbarFont.AutoScroll")));
			this.tbarFont.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tbarFont.AutoScrollMargin")));
			this.tbarFont.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tbarFont.AutoScrollMinSize")));
			this.tbarFont.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbarFont.BackgroundImage")));
			this.tbarFont.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbarFont.Dock")));
			this.tbarFont.Enabled = ((bool)(resources.GetObject("tbarFont.Enabled")));
			this.tbarFont.Font = ((System.Drawing.Font)(resources.GetObject("tbarFont.Font")));
			this.tbarFont.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbarFont.ImeMode")));
			this.tbarFont.StyleAvailable = false;
			this.tbarFont.Location = ((System.Drawing.Point)(resources.GetObject("tbarFont.Location")));
			this.tbarFont.Name = "tbarFont";
			this.tbarFont.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbarFont.RightToLeft")));
			this.tbarFont.Size = ((System.Drawing.Size)(resources.GetObject("tbarFont.Size")));
			this.tbarFont.TabIndex = ((int)(resources.GetObject("tbarFont.TabIndex")));
			this.tbarFont.Visible = ((bool)(resources.GetObject("tbarFont.Visible")));
			// 
			// panelPosition
			// 
			this.panelPosition.AccessibleDescription = resources.GetString("panelPosition.AccessibleDescription");
			this.panelPosition.AccessibleName = resources.GetString("panelPosition.AccessibleName");
			this.panelPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelPosition.Anchor")));
			this.panelPosition.AutoScroll = ((bool)(resources.GetObject("panelPosition.AutoScroll")));
			this.panelPosition.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelPosition.AutoScrollMargin")));
			this.panelPosition.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelPosition.AutoScrollMinSize")));
			this.panelPosition.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPosition.BackgroundImage")));
			this.panelPosition.BorderColor = System.Drawing.Color.FromArgb(0, 45, 150);
			this.panelPosition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPosition.BorderWidth = 1;
			this.panelPosition.Controls.Add(this.nudMarginY);
			this.panelPosition.Controls.Add(this.nudMarginX);
			this.panelPosition.Controls.Add(this.label4);
			this.panelPosition.Controls.Add(this.comboBoxDockTo);
			this.panelPosition.Controls.Add(this.comboBoxAlign);
			this.panelPosition.Controls.Add(this.label2);
			this.panelPosition.Controls.Add(this.label1);
			this.panelPosition.Controls.Add(this.cbInsideArea);
			this.panelPosition.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelPosition.Dock")));
			this.panelPosition.Enabled = ((bool)(resources.GetObject("panelPosition.Enabled")));
			this.panelPosition.TitleEndColor = System.Drawing.Color.FromArgb(3, 56, 147);
			this.panelPosition.Expandable = false;
			this.panelPosition.Font = ((System.Drawing.Font)(resources.GetObject("panelPosition.Font")));
			this.panelPosition.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.panelPosition.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelPosition.ImeMode")));
			this.panelPosition.Location = ((System.Drawing.Point)(resources.GetObject("panelPosition.Location")));
			this.panelPosition.Name = "panelPosition";
			this.panelPosition.State = DesignerPage.Expanded;
			this.panelPosition.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelPosition.RightToLeft")));
			this.panelPosition.Size = ((System.Drawing.Size)(resources.GetObject("panelPosition.Size")));
			this.panelPosition.TitleStartColor = System.Drawing.Color.FromArgb(89, 135, 214);
			this.panelPosition.TabIndex = ((int)(resources.GetObject("panelPosition.TabIndex")));
			this.panelPosition.TabStop = false;
			this.panelPosition.Text = resources.GetString("panelPosition.Text");
			this.panelPosition.TitleTextColor = System.Drawing.Color.White;
			this.panelPosition.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.panelPosition.Visible = ((bool)(resources.GetObject("panelPosition.Visible")));
			// 
			// nudMarginY
			// 
			this.nudMarginY.AccessibleDescription = resources.GetString("nudMarginY.AccessibleDescription");
			this.nudMarginY.AccessibleName = resources.GetString("nudMarginY.AccessibleName");
			this.nudMarginY.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudMarginY.Anchor")));
			this.nudMarginY.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudMarginY.Dock")));
			this.nudMarginY.Enabled = ((bool)(resources.GetObject("nudMarginY.Enabled")));
			this.nudMarginY.Font = ((System.Drawing.Font)(resources.GetObject("nudMarginY.Font")));
			this.nudMarginY.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudMarginY.ImeMode")));
			this.nudMarginY.Increment = new decimal(new int[] { 4, 0, 0, 0 });
			this.nudMarginY.Location = ((System.Drawing.Point)(resources.GetObject("nudMarginY.Location")));
			this.nudMarginY.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
			this.nudMarginY.Name = "nudMarginY";
			this.nudMarginY.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudMarginY.RightToLeft")));
			this.nudMarginY.Size = ((System.Drawing.Size)(resources.GetObject("nudMarginY.Size")));
			this.nudMarginY.TabIndex = ((int)(resources.GetObject("nudMarginY.TabIndex")));
			this.nudMarginY.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudMarginY.TextAlign")));
			this.nudMarginY.ThousandsSeparator = ((bool)(resources.GetObject("nudMarginY.ThousandsSeparator")));
			this.nudMarginY.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudMarginY.UpDownAlign")));
			this.nudMarginY.Visible = ((bool)(resources.GetObject("nudMarginY.Visible")));
			this.nudMarginY.Validated += new System.EventHandler(this.OnNumericUpDown2_ValueChanged);
			this.nudMarginY.ValueChanged += new System.EventHandler(this.OnNumericUpDown2_ValueChanged);
			// 
			// nudMarginX
			// 
			this.nudMarginX.AccessibleDescription = resources.GetString("nudMarginX.AccessibleDescription");
			this.nudMarginX.AccessibleName = resources.GetString("nudMarginX.AccessibleName");
			this.nudMarginX.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudMarginX.Anchor")));
			this.nudMarginX.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudMarginX.Dock")));
			this.nudMarginX.Enabled = ((bool)(resources.GetObject("nudMarginX.Enabled")));
			this.nudMarginX.Font = ((System.Drawing.Font)(resources.GetObject("nudMarginX.Font")));
			this.nudMarginX.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudMarginX.ImeMode")));
			this.nudMarginX.Increment = new decimal(new int[] { 4, 0, 0, 0 });
			this.nudMarginX.Location = ((System.Drawing.Point)(resources.GetObject("nudMarginX.Location")));
			this.nudMarginX.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
			this.nudMarginX.Name = "nudMarginX";
			this.nudMarginX.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudMarginX.RightToLeft")));
			this.nudMarginX.Size = ((System.Drawing.Size)(resources.GetObject("nudMarginX.Size")));
			this.nudMarginX.TabIndex = ((int)(resources.GetObject("nudMarginX.TabIndex")));
			this.nudMarginX.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudMarginX.TextAlign")));
			this.nudMarginX.ThousandsSeparator = ((bool)(resources.GetObject("nudMarginX.ThousandsSeparator")));
			this.nudMarginX.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudMarginX.UpDownAlign")));
			this.nudMarginX.Visible = ((bool)(resources.GetObject("nudMarginX.Visible")));
			this.nudMarginX.Validated += new System.EventHandler(this.OnNumericUpDown_ValueChanged);
			this.nudMarginX.ValueChanged += new System.EventHandler(this.OnNumericUpDown_ValueChanged);
			// 
			// label4
			// 
			this.label4.AccessibleDescription = resources.GetString("label4.AccessibleDescription");
			this.label4.AccessibleName = resources.GetString("label4.AccessibleName");
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label4.Anchor")));
			this.label4.AutoSize = ((bool)(resources.GetObject("label4.AutoSize")));
			this.label4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label4.Dock")));
			this.label4.Enabled = ((bool)(resources.GetObject("label4.Enabled")));
			this.label4.Font = ((System.Drawing.Font)(resources.GetObject("label4.Font")));
			this.label4.Image = ((System.Drawing.Image)(resources.GetObject("label4.Image")));
			this.label4.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.ImageAlign")));
			this.label4.ImageIndex = ((int)(resources.GetObject("label4.ImageIndex")));
			this.label4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label4.ImeMode")));
			this.label4.Location = ((System.Drawing.Point)(resources.GetObject("label4.Location")));
			this.label4.Name = "label4";
			this.label4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label4.RightToLeft")));
			this.label4.Size = ((System.Drawing.Size)(resources.GetObject("label4.Size")));
			this.label4.TabIndex = ((int)(resources.GetObject("label4.TabIndex")));
			this.label4.Text = resources.GetString("label4.Text");
			this.label4.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.TextAlign")));
			this.label4.Visible = ((bool)(resources.GetObject("label4.Visible")));
			// 
			// comboBoxDockTo
			// 
			this.comboBoxDockTo.AccessibleDescription = resources.GetString("comboBoxDockTo.AccessibleDescription");
			this.comboBoxDockTo.AccessibleName = resources.GetString("comboBoxDockTo.AccessibleName");
			this.comboBoxDockTo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxDockTo.Anchor")));
			this.comboBoxDockTo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxDockTo.BackgroundImage")));
			this.comboBoxDockTo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxDockTo.Dock")));
			this.comboBoxDockTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDockTo.Enabled = ((bool)(resources.GetObject("comboBoxDockTo.Enabled")));
			this.comboBoxDockTo.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxDockTo.Font")));
			this.comboBoxDockTo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxDockTo.ImeMode")));
			this.comboBoxDockTo.IntegralHeight = ((bool)(resources.GetObject("comboBoxDockTo.IntegralHeight")));
			this.comboBoxDockTo.ItemHeight = ((int)(resources.GetObject("comboBoxDockTo.ItemHeight")));
			this.comboBoxDockTo.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxDockTo.Location")));
			this.comboBoxDockTo.MaxDropDownItems = ((int)(resources.GetObject("comboBoxDockTo.MaxDropDownItems")));
			this.comboBoxDockTo.MaxLength = ((int)(resources.GetObject("comboBoxDockTo.MaxLength")));
			this.comboBoxDockTo.Name = "comboBoxDockTo";
			this.comboBoxDockTo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxDockTo.RightToLeft")));
			this.comboBoxDockTo.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxDockTo.Size")));
			this.comboBoxDockTo.TabIndex = ((int)(resources.GetObject("comboBoxDockTo.TabIndex")));
			this.comboBoxDockTo.Text = resources.GetString("comboBoxDockTo.Text");
			this.comboBoxDockTo.Visible = ((bool)(resources.GetObject("comboBoxDockTo.Visible")));
			this.comboBoxDockTo.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxDockTo_SelectedIndexChanged);
			// 
			// comboBoxAlign
			// 
			this.comboBoxAlign.AccessibleDescription = resources.GetString("comboBoxAlign.AccessibleDescription");
			this.comboBoxAlign.AccessibleName = resources.GetString("comboBoxAlign.AccessibleName");
			this.comboBoxAlign.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxAlign.Anchor")));
			this.comboBoxAlign.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxAlign.BackgroundImage")));
			this.comboBoxAlign.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxAlign.Dock")));
			this.comboBoxAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAlign.Enabled = ((bool)(resources.GetObject("comboBoxAlign.Enabled")));
			this.comboBoxAlign.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxAlign.Font")));
			this.comboBoxAlign.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxAlign.ImeMode")));
			this.comboBoxAlign.IntegralHeight = ((bool)(resources.GetObject("comboBoxAlign.IntegralHeight")));
			this.comboBoxAlign.ItemHeight = ((int)(resources.GetObject("comboBoxAlign.ItemHeight")));
			this.comboBoxAlign.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxAlign.Location")));
			this.comboBoxAlign.MaxDropDownItems = ((int)(resources.GetObject("comboBoxAlign.MaxDropDownItems")));
			this.comboBoxAlign.MaxLength = ((int)(resources.GetObject("comboBoxAlign.MaxLength")));
			this.comboBoxAlign.Name = "comboBoxAlign";
			this.comboBoxAlign.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxAlign.RightToLeft")));
			this.comboBoxAlign.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxAlign.Size")));
			this.comboBoxAlign.TabIndex = ((int)(resources.GetObject("comboBoxAlign.TabIndex")));
			this.comboBoxAlign.Text = resources.GetString("comboBoxAlign.Text");
			this.comboBoxAlign.Visible = ((bool)(resources.GetObject("comboBoxAlign.Visible")));
			this.comboBoxAlign.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxAlignment_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AccessibleDescription = resources.GetString("label2.AccessibleDescription");
			this.label2.AccessibleName = resources.GetString("label2.AccessibleName");
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
			this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
			this.label2.Name = "label2";
			this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
			this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
			this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
			this.label2.Text = resources.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
			this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
			// 
			// label1
			// 
			this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// cbInsideArea
			// 
			this.cbInsideArea.AccessibleDescription = resources.GetString("cbInsideArea.AccessibleDescription");
			this.cbInsideArea.AccessibleName = resources.GetString("cbInsideArea.AccessibleName");
			this.cbInsideArea.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbInsideArea.Anchor")));
			this.cbInsideArea.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("cbInsideArea.Appearance")));
			this.cbInsideArea.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbInsideArea.BackgroundImage")));
			this.cbInsideArea.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbInsideArea.CheckAlign")));
			this.cbInsideArea.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbInsideArea.Dock")));
			this.cbInsideArea.Enabled = ((bool)(resources.GetObject("cbInsideArea.Enabled")));
			this.cbInsideArea.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cbInsideArea.FlatStyle")));
			this.cbInsideArea.Font = ((System.Drawing.Font)(resources.GetObject("cbInsideArea.Font")));
			this.cbInsideArea.Image = ((System.Drawing.Image)(resources.GetObject("cbInsideArea.Image")));
			this.cbInsideArea.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbInsideArea.ImageAlign")));
			this.cbInsideArea.ImageIndex = ((int)(resources.GetObject("cbInsideArea.ImageIndex")));
			this.cbInsideArea.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbInsideArea.ImeMode")));
			this.cbInsideArea.Location = ((System.Drawing.Point)(resources.GetObject("cbInsideArea.Location")));
			this.cbInsideArea.Name = "cbInsideArea";
			this.cbInsideArea.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbInsideArea.RightToLeft")));
			this.cbInsideArea.Size = ((System.Drawing.Size)(resources.GetObject("cbInsideArea.Size")));
			this.cbInsideArea.TabIndex = ((int)(resources.GetObject("cbInsideArea.TabIndex")));
			this.cbInsideArea.Text = resources.GetString("cbInsideArea.Text");
			this.cbInsideArea.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbInsideArea.TextAlign")));
			this.cbInsideArea.Visible = ((bool)(resources.GetObject("cbInsideArea.Visible")));
			this.cbInsideArea.CheckedChanged += new System.EventHandler(this.OnCheckboxInsideArea_CheckedChanged);
			// 
			// cbVisible
			// 
			this.cbVisible.AccessibleDescription = resources.GetString("cbVisible.AccessibleDescription");
			this.cbVisible.AccessibleName = resources.GetString("cbVisible.AccessibleName");
			this.cbVisible.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbVisible.Anchor")));
			this.cbVisible.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("cbVisible.Appearance")));
			this.cbVisible.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbVisible.BackgroundImage")));
			this.cbVisible.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbVisible.CheckAlign")));
			this.cbVisible.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbVisible.Dock")));
			this.cbVisible.Enabled = ((bool)(resources.GetObject("cbVisible.Enabled")));
			this.cbVisible.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cbVisible.FlatStyle")));
			this.cbVisible.Font = ((System.Drawing.Font)(resources.GetObject("cbVisible.Font")));
			this.cbVisible.Image = ((System.Drawing.Image)(resources.GetObject("cbVisible.Image")));
			this.cbVisible.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbVisible.ImageAlign")));
			this.cbVisible.ImageIndex = ((int)(resources.GetObject("cbVisible.ImageIndex")));
			this.cbVisible.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbVisible.ImeMode")));
			this.cbVisible.Location = ((System.Drawing.Point)(resources.GetObject("cbVisible.Location")));
			this.cbVisible.Name = "cbVisible";
			this.cbVisible.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbVisible.RightToLeft")));
			this.cbVisible.Size = ((System.Drawing.Size)(resources.GetObject("cbVisible.Size")));
			this.cbVisible.TabIndex = ((int)(resources.GetObject("cbVisible.TabIndex")));
			this.cbVisible.Text = resources.GetString("cbVisible.Text");
			this.cbVisible.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbVisible.TextAlign")));
			this.cbVisible.Visible = ((bool)(resources.GetObject("cbVisible.Visible")));
			this.cbVisible.CheckedChanged += new System.EventHandler(this.OnCheckboxVisible_CheckedChanged);
			// 
			// tabControlProperties
			// 
			this.tabControlProperties.AccessibleDescription = resources.GetString("tabControlProperties.AccessibleDescription");
			this.tabControlProperties.AccessibleName = resources.GetString("tabControlProperties.AccessibleName");
			this.tabControlProperties.SelectedTabColor = System.Drawing.Color.AliceBlue;
			this.tabControlProperties.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabControlProperties.Alignment")));
			this.tabControlProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControlProperties.Anchor")));
			this.tabControlProperties.TabStyle = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabControlProperties.Appearance")));
			this.tabControlProperties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControlProperties.BackgroundImage")));
			this.tabControlProperties.Controls.Add(this.tabPage1);
			this.tabControlProperties.Controls.Add(this.tabPageTitles);
			this.tabControlProperties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControlProperties.Dock")));
			this.tabControlProperties.Enabled = ((bool)(resources.GetObject("tabControlProperties.Enabled")));
			this.tabControlProperties.Font = ((System.Drawing.Font)(resources.GetObject("tabControlProperties.Font")));
			this.tabControlProperties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControlProperties.ImeMode")));
			this.tabControlProperties.UnselectedTabColor = System.Drawing.Color.FromArgb(125, 165, 224);
			this.tabControlProperties.HighlightColor = System.Drawing.Color.FromArgb(202, 225, 252);
			this.tabControlProperties.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabControlProperties.ItemSize")));
			this.tabControlProperties.Location = ((System.Drawing.Point)(resources.GetObject("tabControlProperties.Location")));
			this.tabControlProperties.Name = "tabControlProperties";
			this.tabControlProperties.BorderColor = System.Drawing.Color.FromArgb(0, 45, 150);
			this.tabControlProperties.Padding = ((System.Drawing.Point)(resources.GetObject("tabControlProperties.Padding")));
			this.tabControlProperties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControlProperties.RightToLeft")));
			this.tabControlProperties.SelectedIndex = 0;
			this.tabControlProperties.ShowToolTips = ((bool)(resources.GetObject("tabControlProperties.ShowToolTips")));
			this.tabControlProperties.Size = ((System.Drawing.Size)(resources.GetObject("tabControlProperties.Size")));
			this.tabControlProperties.TabIndex = ((int)(resources.GetObject("tabControlProperties.TabIndex")));
			this.tabControlProperties.Text = resources.GetString("tabControlProperties.Text");
			this.tabControlProperties.TextColor = System.Drawing.Color.Black;
			this.tabControlProperties.Visible = ((bool)(resources.GetObject("tabControlProperties.Visible")));
			// 
			// tabPage1
			// 
			this.tabPage1.AccessibleDescription = resources.GetString("tabPage1.AccessibleDescription");
			this.tabPage1.AccessibleName = resources.GetString("tabPage1.AccessibleName");
			this.tabPage1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPage1.Anchor")));
			this.tabPage1.AutoScroll = ((bool)(resources.GetObject("tabPage1.AutoScroll")));
			this.tabPage1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPage1.AutoScrollMargin")));
			this.tabPage1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPage1.AutoScrollMinSize")));
			this.tabPage1.BackColor = System.Drawing.Color.AliceBlue;
			this.tabPage1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPage1.BackgroundImage")));
			this.tabPage1.Controls.Add(this.panelCaption);
			this.tabPage1.Controls.Add(this.panelPosition);
			this.tabPage1.Controls.Add(this.panelSetGridLayout);
			this.tabPage1.Controls.Add(this.cbVisible);
			this.tabPage1.Controls.Add(this.textBoxName);
			this.tabPage1.Controls.Add(this.labelName);
			this.tabPage1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPage1.Dock")));
			this.tabPage1.Enabled = ((bool)(resources.GetObject("tabPage1.Enabled")));
			this.tabPage1.Font = ((System.Drawing.Font)(resources.GetObject("tabPage1.Font")));
			this.tabPage1.ImageIndex = ((int)(resources.GetObject("tabPage1.ImageIndex")));
			this.tabPage1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPage1.ImeMode")));
			this.tabPage1.Location = ((System.Drawing.Point)(resources.GetObject("tabPage1.Location")));
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPage1.RightToLeft")));
			this.tabPage1.Size = ((System.Drawing.Size)(resources.GetObject("tabPage1.Size")));
			this.tabPage1.TabIndex = ((int)(resources.GetObject("tabPage1.TabIndex")));
			this.tabPage1.Text = resources.GetString("tabPage1.Text");
			this.tabPage1.ToolTipText = resources.GetString("tabPage1.ToolTipText");
			this.tabPage1.Visible = ((bool)(resources.GetObject("tabPage1.Visible")));
			// 
			// tabPageTitles
			// 
			this.tabPageTitles.AccessibleDescription = resources.GetString("tabPageTitles.AccessibleDescription");
			this.tabPageTitles.AccessibleName = resources.GetString("tabPageTitles.AccessibleName");
			this.tabPageTitles.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageTitles.Anchor")));
			this.tabPageTitles.AutoScroll = ((bool)(resources.GetObject("tabPageTitles.AutoScroll")));
			this.tabPageTitles.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageTitles.AutoScrollMargin")));
			this.tabPageTitles.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageTitles.AutoScrollMinSize")));
			this.tabPageTitles.BackColor = System.Drawing.Color.AliceBlue;
			this.tabPageTitles.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageTitles.BackgroundImage")));
			this.tabPageTitles.Controls.Add(this.panel1);
			this.tabPageTitles.Controls.Add(this.panelHeader);
			this.tabPageTitles.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageTitles.Dock")));
			this.tabPageTitles.Enabled = ((bool)(resources.GetObject("tabPageTitles.Enabled")));
			this.tabPageTitles.Font = ((System.Drawing.Font)(resources.GetObject("tabPageTitles.Font")));
			this.tabPageTitles.ImageIndex = ((int)(resources.GetObject("tabPageTitles.ImageIndex")));
			this.tabPageTitles.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageTitles.ImeMode")));
			this.tabPageTitles.Location = ((System.Drawing.Point)(resources.GetObject("tabPageTitles.Location")));
			this.tabPageTitles.Name = "tabPageTitles";
			this.tabPageTitles.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageTitles.RightToLeft")));
			this.tabPageTitles.Size = ((System.Drawing.Size)(resources.GetObject("tabPageTitles.Size")));
			this.tabPageTitles.TabIndex = ((int)(resources.GetObject("tabPageTitles.TabIndex")));
			this.tabPageTitles.Text = resources.GetString("tabPageTitles.Text");
			this.tabPageTitles.ToolTipText = resources.GetString("tabPageTitles.ToolTipText");
			this.tabPageTitles.Visible = ((bool)(resources.GetObject("tabPageTitles.Visible")));
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = resources.GetString("panel1.AccessibleDescription");
			this.panel1.AccessibleName = resources.GetString("panel1.AccessibleName");
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel1.Anchor")));
			this.panel1.AutoScroll = ((bool)(resources.GetObject("panel1.AutoScroll")));
			this.panel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMargin")));
			this.panel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMinSize")));
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.BorderColor = System.Drawing.Color.FromArgb(0, 45, 150);
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.BorderWidth = 1;
			this.panel1.Controls.Add(this.textBoxFooter);
			this.panel1.Controls.Add(this.toolBarFontFooter);
			this.panel1.Controls.Add(this.checkBoxFooterVisible);
			this.panel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel1.Dock")));
			this.panel1.Enabled = ((bool)(resources.GetObject("panel1.Enabled")));
			this.panel1.TitleEndColor = System.Drawing.Color.FromArgb(3, 56, 147);
			this.panel1.Expandable = false;
			this.panel1.Font = ((System.Drawing.Font)(resources.GetObject("panel1.Font")));
			this.panel1.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.panel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel1.ImeMode")));
			this.panel1.Location = ((System.Drawing.Point)(resources.GetObject("panel1.Location")));
			this.panel1.Name = "panel1";
			this.panel1.State = DesignerPage.Expanded;
			this.panel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel1.RightToLeft")));
			this.panel1.Size = ((System.Drawing.Size)(resources.GetObject("panel1.Size")));
			this.panel1.TitleStartColor = System.Drawing.Color.FromArgb(89, 135, 214);
			this.panel1.TabIndex = ((int)(resources.GetObject("panel1.TabIndex")));
			this.panel1.TabStop = false;
			this.panel1.Text = resources.GetString("panel1.Text");
			this.panel1.TitleTextColor = System.Drawing.Color.White;
			this.panel1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.panel1.Visible = ((bool)(resources.GetObject("panel1.Visible")));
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
			this.textBoxFooter.TextChanged += new System.EventHandler(this.footerTextBox_TextChanged);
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
			// checkBoxFooterVisible
			// 
			this.checkBoxFooterVisible.AccessibleDescription = resources.GetString("checkBoxFooterVisible.AccessibleDescription");
			this.checkBoxFooterVisible.AccessibleName = resources.GetString("checkBoxFooterVisible.AccessibleName");
			this.checkBoxFooterVisible.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxFooterVisible.Anchor")));
			this.checkBoxFooterVisible.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxFooterVisible.Appearance")));
			this.checkBoxFooterVisible.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxFooterVisible.BackgroundImage")));
			this.checkBoxFooterVisible.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxFooterVisible.CheckAlign")));
			this.checkBoxFooterVisible.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxFooterVisible.Dock")));
			this.checkBoxFooterVisible.Enabled = ((bool)(resources.GetObject("checkBoxFooterVisible.Enabled")));
			this.checkBoxFooterVisible.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxFooterVisible.FlatStyle")));
			this.checkBoxFooterVisible.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxFooterVisible.Font")));
			this.checkBoxFooterVisible.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxFooterVisible.Image")));
			this.checkBoxFooterVisible.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxFooterVisible.ImageAlign")));
			this.checkBoxFooterVisible.ImageIndex = ((int)(resources.GetObject("checkBoxFooterVisible.ImageIndex")));
			this.checkBoxFooterVisible.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxFooterVisible.ImeMode")));
			this.checkBoxFooterVisible.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxFooterVisible.Location")));
			this.checkBoxFooterVisible.Name = "checkBoxFooterVisible";
			this.checkBoxFooterVisible.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxFooterVisible.RightToLeft")));
			this.checkBoxFooterVisible.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxFooterVisible.Size")));
			this.checkBoxFooterVisible.TabIndex = ((int)(resources.GetObject("checkBoxFooterVisible.TabIndex")));
			this.checkBoxFooterVisible.Text = resources.GetString("checkBoxFooterVisible.Text");
			this.checkBoxFooterVisible.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxFooterVisible.TextAlign")));
			this.checkBoxFooterVisible.Visible = ((bool)(resources.GetObject("checkBoxFooterVisible.Visible")));
			this.checkBoxFooterVisible.CheckedChanged += new System.EventHandler(this.checkBoxFooterVisible_CheckedChanged);
			// 
			// panelHeader
			// 
			this.panelHeader.AccessibleDescription = resources.GetString("panelHeader.AccessibleDescription");
			this.panelHeader.AccessibleName = resources.GetString("panelHeader.AccessibleName");
			this.panelHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelHeader.Anchor")));
			this.panelHeader.AutoScroll = ((bool)(resources.GetObject("panelHeader.AutoScroll")));
			this.panelHeader.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelHeader.AutoScrollMargin")));
			this.panelHeader.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelHeader.AutoScrollMinSize")));
			this.panelHeader.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelHeader.BackgroundImage")));
			this.panelHeader.BorderColor = System.Drawing.Color.FromArgb(0, 45, 150);
			this.panelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelHeader.BorderWidth = 1;
			this.panelHeader.Controls.Add(this.textBoxHeader);
			this.panelHeader.Controls.Add(this.toolBarFontHeader);
			this.panelHeader.Controls.Add(this.checkBoxHeaderVisible);
			this.panelHeader.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelHeader.Dock")));
			this.panelHeader.Enabled = ((bool)(resources.GetObject("panelHeader.Enabled")));
			this.panelHeader.TitleEndColor = System.Drawing.Color.FromArgb(3, 56, 147);
			this.panelHeader.Expandable = false;
			this.panelHeader.Font = ((System.Drawing.Font)(resources.GetObject("panelHeader.Font")));
			this.panelHeader.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.panelHeader.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelHeader.ImeMode")));
			this.panelHeader.Location = ((System.Drawing.Point)(resources.GetObject("panelHeader.Location")));
			this.panelHeader.Name = "panelHeader";
			this.panelHeader.State = DesignerPage.Expanded;
			this.panelHeader.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelHeader.RightToLeft")));
			this.panelHeader.Size = ((System.Drawing.Size)(resources.GetObject("panelHeader.Size")));
			this.panelHeader.TitleStartColor = System.Drawing.Color.FromArgb(89, 135, 214);
			this.panelHeader.TabIndex = ((int)(resources.GetObject("panelHeader.TabIndex")));
			this.panelHeader.TabStop = false;
			this.panelHeader.Text = resources.GetString("panelHeader.Text");
			this.panelHeader.TitleTextColor = System.Drawing.Color.White;
			this.panelHeader.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.panelHeader.Visible = ((bool)(resources.GetObject("panelHeader.Visible")));
			// 
			// textBoxHeader
			// 
			this.textBoxHeader.AccessibleDescription = resources.GetString("textBoxHeader.AccessibleDescription");
			this.textBoxHeader.AccessibleName = resources.GetString("textBoxHeader.AccessibleName");
			this.textBoxHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxHeader.Anchor")));
			this.textBoxHeader.AutoSize = ((bool)(resources.GetObject("textBoxHeader.AutoSize")));
			this.textBoxHeader.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxHeader.BackgroundImage")));
			this.textBoxHeader.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxHeader.Dock")));
			this.textBoxHeader.Enabled = ((bool)(resources.GetObject("textBoxHeader.Enabled")));
			this.textBoxHeader.Font = ((System.Drawing.Font)(resources.GetObject("textBoxHeader.Font")));
			this.textBoxHeader.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxHeader.ImeMode")));
			this.textBoxHeader.Location = ((System.Drawing.Point)(resources.GetObject("textBoxHeader.Location")));
			this.textBoxHeader.MaxLength = ((int)(resources.GetObject("textBoxHeader.MaxLength")));
			this.textBoxHeader.Multiline = ((bool)(resources.GetObject("textBoxHeader.Multiline")));
			this.textBoxHeader.Name = "textBoxHeader";
			this.textBoxHeader.PasswordChar = ((char)(resources.GetObject("textBoxHeader.PasswordChar")));
			this.textBoxHeader.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxHeader.RightToLeft")));
			this.textBoxHeader.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxHeader.ScrollBars")));
			this.textBoxHeader.Size = ((System.Drawing.Size)(resources.GetObject("textBoxHeader.Size")));
			this.textBoxHeader.TabIndex = ((int)(resources.GetObject("textBoxHeader.TabIndex")));
			this.textBoxHeader.Text = resources.GetString("textBoxHeader.Text");
			this.textBoxHeader.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxHeader.TextAlign")));
			this.textBoxHeader.Visible = ((bool)(resources.GetObject("textBoxHeader.Visible")));
			this.textBoxHeader.WordWrap = ((bool)(resources.GetObject("textBoxHeader.WordWrap")));
			this.textBoxHeader.TextChanged += new System.EventHandler(this.headerTextBox_TextChanged);
			// 
			// toolBarFontHeader
			// 
			this.toolBarFontHeader.AccessibleDescription = resources.GetString("toolBarFontHeader.AccessibleDescription");
			this.toolBarFontHeader.AccessibleName = resources.GetString("toolBarFontHeader.AccessibleName");
			this.toolBarFontHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarFontHeader.Anchor")));
			this.toolBarFontHeader.AutoScroll = ((bool)(resources.GetObject("toolBarFontHeader.AutoScroll")));
			this.toolBarFontHeader.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("toolBarFontHeader.AutoScrollMargin")));
			this.toolBarFontHeader.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("toolBarFontHeader.AutoScrollMinSize")));
			this.toolBarFontHeader.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarFontHeader.BackgroundImage")));
			this.toolBarFontHeader.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarFontHeader.Dock")));
			this.toolBarFontHeader.Enabled = ((bool)(resources.GetObject("toolBarFontHeader.Enabled")));
			this.toolBarFontHeader.Font = ((System.Drawing.Font)(resources.GetObject("toolBarFontHeader.Font")));
			this.toolBarFontHeader.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarFontHeader.ImeMode")));
			this.toolBarFontHeader.StyleAvailable = false;
			this.toolBarFontHeader.Location = ((System.Drawing.Point)(resources.GetObject("toolBarFontHeader.Location")));
			this.toolBarFontHeader.Name = "toolBarFontHeader";
			this.toolBarFontHeader.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarFontHeader.RightToLeft")));
			this.toolBarFontHeader.Size = ((System.Drawing.Size)(resources.GetObject("toolBarFontHeader.Size")));
			this.toolBarFontHeader.TabIndex = ((int)(resources.GetObject("toolBarFontHeader.TabIndex")));
			this.toolBarFontHeader.Visible = ((bool)(resources.GetObject("toolBarFontHeader.Visible")));
			// 
			// checkBoxHeaderVisible
			// 
			this.checkBoxHeaderVisible.AccessibleDescription = resources.GetString("checkBoxHeaderVisible.AccessibleDescription");
			this.checkBoxHeaderVisible.AccessibleName = resources.GetString("checkBoxHeaderVisible.AccessibleName");
			this.checkBoxHeaderVisible.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxHeaderVisible.Anchor")));
			this.checkBoxHeaderVisible.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxHeaderVisible.Appearance")));
			this.checkBoxHeaderVisible.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxHeaderVisible.BackgroundImage")));
			this.checkBoxHeaderVisible.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxHeaderVisible.CheckAlign")));
			this.checkBoxHeaderVisible.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxHeaderVisible.Dock")));
			this.checkBoxHeaderVisible.Enabled = ((bool)(resources.GetObject("checkBoxHeaderVisible.Enabled")));
			this.checkBoxHeaderVisible.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxHeaderVisible.FlatStyle")));
			this.checkBoxHeaderVisible.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxHeaderVisible.Font")));
			this.checkBoxHeaderVisible.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxHeaderVisible.Image")));
			this.checkBoxHeaderVisible.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxHeaderVisible.ImageAlign")));
			this.checkBoxHeaderVisible.ImageIndex = ((int)(resources.GetObject("checkBoxHeaderVisible.ImageIndex")));
			this.checkBoxHeaderVisible.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxHeaderVisible.ImeMode")));
			this.checkBoxHeaderVisible.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxHeaderVisible.Location")));
			this.checkBoxHeaderVisible.Name = "checkBoxHeaderVisible";
			this.checkBoxHeaderVisible.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxHeaderVisible.RightToLeft")));
			this.checkBoxHeaderVisible.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxHeaderVisible.Size")));
			this.checkBoxHeaderVisible.TabIndex = ((int)(resources.GetObject("checkBoxHeaderVisible.TabIndex")));
			this.checkBoxHeaderVisible.Text = resources.GetString("checkBoxHeaderVisible.Text");
			this.checkBoxHeaderVisible.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxHeaderVisible.TextAlign")));
			this.checkBoxHeaderVisible.Visible = ((bool)(resources.GetObject("checkBoxHeaderVisible.Visible")));
			this.checkBoxHeaderVisible.CheckedChanged += new System.EventHandler(this.checkBoxHeaderVisible_CheckedChanged);
			// 
			// LegendsPage
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.tabControlProperties);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "LegendsPage";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.panelSetGridLayout.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudRows)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudColumns)).EndInit();
			this.panelCaption.ResumeLayout(false);
			this.panelPosition.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudMarginY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMarginX)).EndInit();
			this.tabControlProperties.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPageTitles.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panelHeader.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region Implementation of IDesignerEditor

		/// <summary>
		/// Sets a reference to the collection editor.
		/// </summary>
		public CollectionEditor	Editor
		{
			// Used to name new legends, to report renames through ReplaceItem, and to select the
			// target in ActivateItem.
			set { _collectionEditor = value; }
		}

		/// <summary>
		/// Sets a reference to main designer form. 
		/// </summary>
		public ChartDesignerForm Form
		{
			// The designer form is accepted and ignored.
			set {}
		}

		/// <summary>
		/// Sets a reference to diagram. 
		/// </summary>
		public SharpGraph Chart
		{
			set 
			{ 
				// The value is dereferenced immediately, so a null chart throws here. The dock-to
				// list is rebuilt from its chart areas.
				_chart = value;

				// Update combo box after a new diagram arrived.
				EditorHelpers.FillComboBox( _chart.ChartAreas, comboBoxDockTo, true );
			}
		}

		/// <summary>
        ///  Called by the designer when a SharpGraph collection has been edited.
		/// </summary>
		public void OnCollectionChange(CollectionChangeKind type)
		{
			// Only LoadItemsFinished refreshes the dock-to list, and only once a chart has been
			// set.
			if ( type == CollectionChangeKind.LoadItemsFinished && _chart != null )
				EditorHelpers.FillComboBox( _chart.ChartAreas, comboBoxDockTo, true );
		}

		/// <summary>
		/// Called by the designer when a diagram item was selected.
		/// This editor is interested in the supported types.
		/// </summary>
		public void OnSelectionChange(object selectedItem)
		{
			const bool on = true;
			// Reselecting the same legend returns early without repopulating the controls. A
			// non-Legend item sets _selectedLegend to null and disables the tab.
			if ( _selectedLegend == selectedItem )	return;

			_selectedLegend = selectedItem as Legend;
			
			tabControlProperties.Enabled = ( _selectedLegend != null );
			if ( _selectedLegend != null )
			{
				// Update fields
				cbVisible.Checked = _selectedLegend.Visible;
				// _selectedLegend is already assigned, so control handlers fired by these
				// assignments write the same values back into this legend rather than the previous
				// one.
				cbInsideArea.Checked = _selectedLegend.DockInsideArea;
				textBoxName.Text = _selectedLegend.Name;
				tbarFont.SetFont( _selectedLegend.LabelsFont );

				comboBoxAlign.SelectedItem = new EditorHelpers.LocalizedItem( _selectedLegend.Alignment, typeof(Alignment) );
				// A missing or unknown dock area falls back to the first list entry.
				if ( _selectedLegend.DockArea == null || !comboBoxDockTo.Items.Contains(_selectedLegend.DockArea) )
					comboBoxDockTo.SelectedIndex = 0;
				else
					comboBoxDockTo.SelectedItem = _selectedLegend.DockArea;

				nudMarginX.Enabled = nudMarginY.Enabled = _selectedLegend.DockInsideArea == on;
				// NumericUpDown throws if a margin lies outside its 0 to 999 range.
				nudMarginX.Value = _selectedLegend.MarginX;
				nudMarginY.Value = _selectedLegend.MarginY;

				// Lowers the minimum so the assignment below cannot be rejected. For example, a
				// previous column-style legend left nudColumns.Minimum at 1, and a new legend with
				// 0 columns lowers it back to 0.
				nudRows.Minimum = Math.Min(nudRows.Minimum, (decimal)_selectedLegend.GridLayout.Rows);
				nudColumns.Minimum = Math.Min(nudColumns.Minimum, (decimal)_selectedLegend.GridLayout.Columns);
				nudRows.Value = _selectedLegend.GridLayout.Rows;
				nudColumns.Value = _selectedLegend.GridLayout.Columns;

				// Rows of 0 means column style, Columns of 0 means row style, and both nonzero
				// means table. Checking a radio button runs its handler, which may rewrite the
				// legend's grid. For example, Rows 0 and Columns 0 becomes Columns 1.
				if ( _selectedLegend.GridLayout.Rows == 0 )
					rbStyleColumn.Checked = true;
				else if ( _selectedLegend.GridLayout.Columns == 0 )
					rbStyleRow.Checked = true;
				else
					rbStyleTable.Checked = true;

				// Update header fields
				checkBoxHeaderVisible.Checked = _selectedLegend.Header.Visible;
				textBoxHeader.Text = _selectedLegend.Header.Text;
				toolBarFontHeader.SetTitle( _selectedLegend.Header );

				// Update footer fields
				checkBoxFooterVisible.Checked = _selectedLegend.Footer.Visible;
				textBoxFooter.Text = _selectedLegend.Footer.Text;
				toolBarFontFooter.SetTitle( _selectedLegend.Footer );
			}
		}

		/// <summary>
		/// Creates a new legend item.
		/// </summary>
		public void OnItemAddEvent(out object newItem)
		{
			// New legends default to a generated "Legend"-prefixed name, a header text equal to
			// that name, top-right alignment and visible.
			Legend legend = new Legend();

			legend.Name = EditorHelpers.GetNextItemName( "Legend", _collectionEditor );
			legend.Header.Text = legend.Name;
			legend.Alignment = Alignment.TopRight;
			legend.Visible = true;
            

			newItem = legend;
		}

		/// <summary>
		/// Is called when this page is activated.
		/// </summary>
		public bool ActivateItem(ArrayList parentCollection)
		{
			// The last entry of parentCollection is the item to activate. An empty list is
			// accepted, and a last entry whose exact type is not Legend is refused.
			int length = parentCollection.Count;

			if ( length == 0 )	return true;
			if ( parentCollection[length-1].GetType() != typeof(Legend) )
				return false;

			if ( _collectionEditor!= null )
				_collectionEditor.SelectedValue = parentCollection[length-1];
			
			// Now we can remove the "parent" object.
			parentCollection.RemoveAt(--length);

			// If there are more objects in the list, select the tab of the parent object.
			if ( length > 0 )
			{
				// After the legend is removed, a Title entry before it means the title was the
				// target, so the titles tab is shown.
				Type t = parentCollection[length-1].GetType();
				if ( t == typeof(Title) )
					tabControlProperties.SelectedTab = tabPageTitles;
			}
			return true;
		}

		#endregion
		
		#region Events & EventHandlers

		private void OnNameTextBox_Validated(object sender, System.EventArgs e)
		{
			// Commits only on Validated, then hands the renamed legend to the collection editor's
			// ReplaceItem.
			_selectedLegend.Name = (sender as TextBox).Text;

			if ( _collectionEditor != null )
				_collectionEditor.ReplaceItem( _selectedLegend );
		}

		private void OnComboBoxAlignment_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EditorHelpers.LocalizedItem enumItem = (EditorHelpers.LocalizedItem) comboBoxAlign.SelectedItem;
			if ( _selectedLegend != null )
				_selectedLegend.Alignment = (Alignment) enumItem.Item;
		}

		private void OnComboBoxDockTo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ChartArea area = comboBoxDockTo.SelectedItem as ChartArea;
			// A selected item that is not a ChartArea yields null, which clears the dock area.
			if ( _selectedLegend != null && _selectedLegend.DockArea != area )
				_selectedLegend.DockArea = area;
		}

		private void OnCheckboxInsideArea_CheckedChanged(object sender, System.EventArgs e)
		{
			const bool on = true;
			if ( _selectedLegend != null )
			{
				_selectedLegend.DockInsideArea = cbInsideArea.Checked;

				// Margins are editable only while the legend docks inside its area.
				nudMarginX.Enabled = nudMarginY.Enabled = _selectedLegend.DockInsideArea == on;
			}
		}

		private void OnCheckboxVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( _selectedLegend != null )
				_selectedLegend.Visible = cbVisible.Checked;
		}

		/// <summary>
		/// Wired to both Validated and ValueChanged, so typed text is committed when focus leaves.
		/// Decimal values are truncated to int.
		/// </summary>
		private void OnNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			if ( _selectedLegend != null )
                _selectedLegend.MarginX = (int)nudMarginX.Value;
		}

		private void OnNumericUpDown2_ValueChanged(object sender, System.EventArgs e)
		{
            _selectedLegend.MarginY = (int)nudMarginY.Value;
		}

		private void rbStyleColumn_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged also fires on uncheck, and that case is ignored.
			if ( !rbStyleColumn.Checked )
				return;

			// Minimums are set before the values so that zero rows are in range. Columns become at
			// least 1, so 0 becomes 1. Setting the values also triggers the rows and columns
			// handlers, and the lines below write both values again.
			nudColumns.Minimum = new decimal(1);
			nudRows.Minimum = new decimal(0);
			nudRows.Value = new decimal(0);
			nudColumns.Value = Math.Max(nudColumns.Value, new decimal(1));

			nudColumns.Enabled = true;
			nudRows.Enabled = false;

			_selectedLegend.GridLayout.Rows = (int)nudRows.Value;
			_selectedLegend.GridLayout.Columns = (int)nudColumns.Value;
		}

		private void rbStyleRow_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( !rbStyleRow.Checked )
				return;

			// Mirror of the column style: columns forced to 0 and rows to at least 1.
			nudColumns.Minimum = new decimal(0);
			nudRows.Minimum = new decimal(1);
			nudColumns.Value = new decimal(0);
			nudRows.Value = Math.Max(nudRows.Value, new decimal(1));

			nudRows.Enabled = true;
			nudColumns.Enabled = false;

			_selectedLegend.GridLayout.Rows = (int)nudRows.Value;
			_selectedLegend.GridLayout.Columns = (int)nudColumns.Value;
		}

		private void rbStyleTable_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only relaxes both minimums to 0 and enables both boxes. The legend keeps its current
			// rows and columns.
			nudColumns.Minimum = nudRows.Minimum = new decimal(0);
			nudRows.Enabled = nudColumns.Enabled = true;
		}

		private void nudRows_ValueChanged(object sender, System.EventArgs e)
		{
			// Also wired to Validated, so typed text commits when focus leaves.
			_selectedLegend.GridLayout.Rows = (int)nudRows.Value;
		}

		private void nudColumns_ValueChanged(object sender, System.EventArgs e)
		{
			_selectedLegend.GridLayout.Columns = (int)nudColumns.Value;
		}

		private void checkBoxHeaderVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			_selectedLegend.Header.Visible = (sender as CheckBox).Checked;
		}

		private void checkBoxFooterVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			_selectedLegend.Footer.Visible = (sender as CheckBox).Checked;
		}

		private void headerTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Updates on every keystroke, unlike the legend name, which waits for Validated.
			_selectedLegend.Header.Text = (sender as TextBox).Text;
		}

		private void footerTextBox_TextChanged(object sender, System.EventArgs e)
		{
			_selectedLegend.Footer.Text = (sender as TextBox).Text;
		}
		
		#endregion
	}
}

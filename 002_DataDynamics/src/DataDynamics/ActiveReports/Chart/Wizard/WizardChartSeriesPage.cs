/*
 * Edits the series of the wizard's preview chart. The user picks a series in a collection editor,
 * then renames it, switches it among compatible chart types, binds its values to data members
 * through five label/combo panels, or types point values into a grid. Setting Host connects the
 * page to the wizard form, and every later handler reads _owner.PreviewControl through it.
 * Selecting a series loads _cs and _ctConfig and refreshes the binding panels. It then rebuilds
 * the point grid at once, or sets _Strange so the rebuild waits for the next tab switch. Grid
 * edits flow back into the series' points through DataTable events, matched by a hidden NN column
 * holding each row's point index.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data;

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	using Label = System.Windows.Forms.Label;
	internal class WizardChartSeriesPage : UserControl, IWizardPage
	{
		#region Controls
		private const int cWidthY = 40;
		private DataDynamics.ActiveReports.Chart.Designer.FlatTabControl tabControl1;
		System.ComponentModel.IContainer components;
		private WizardDataSourceEdit dsEdit;
		private System.Windows.Forms.Label lblVSep;
		private System.Windows.Forms.TabPage tabPageCommon;
		private System.Windows.Forms.TabPage tabPagePointData;
		private System.Windows.Forms.DataGrid dataGridPointData;
		System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Panel pnlFill;
		private System.Windows.Forms.Label labelVerticalGap2;
		private DataDynamics.ActiveReports.Chart.Designer.YaPanel pnlDataSource;
		private System.Windows.Forms.Panel pnlSeries;
		private System.Windows.Forms.Label lblSplit2;
		private DataDynamics.ActiveReports.Chart.Designer.YaPanel pnlSeriesCollection;
		private DataDynamics.ActiveReports.Chart.Designer.CollectionEditor seriesColEdit;
		private DataDynamics.ActiveReports.Chart.Designer.YaPanel pnlSeriesDetail;
		private System.Windows.Forms.Label labelSeriesName;
		private DataDynamics.ActiveReports.Chart.Designer.HoverTextBox textBoxSeriesName;
		private DataDynamics.ActiveReports.Chart.Designer.YaPanel panelDataBinding;
		private System.Windows.Forms.Panel panelBind1;
		private System.Windows.Forms.Panel panelBind2;
		private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox comboBoxBind1;
		private System.Windows.Forms.Label labelBindValue1;
		private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox comboBoxBind2;
		private System.Windows.Forms.Label labelBindValue2;
		private System.Windows.Forms.Panel panelBind3;
		private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox comboBoxBind3;
		private System.Windows.Forms.Label labelBindValue3;
		private System.Windows.Forms.Panel panelBind4;
		private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox comboBoxBind4;
		private System.Windows.Forms.Label labelBindValue4;
		private System.Windows.Forms.Panel panelBind5;
		private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox comboBoxBind5;
		private System.Windows.Forms.Label labelBindValue5;
		private System.Windows.Forms.Label lblSplit1;
		private System.Windows.Forms.Label lblSeriesChartType;
		private Panel panelDataBindContainer;
		private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox cboSeriesChartType;
		#endregion
		private WizardForm _owner=null;
		/// <summary>
		/// Series selected in the collection editor; null when nothing is selected.
		/// </summary>
		private Series _cs = null;
		/// <summary>
		/// Chart type config of _cs, re-read on selection and on type change; its
		/// RequiredSeriesCount and IsXY decide the grid's columns.
		/// </summary>
		private ChartTypeConfig _ctConfig = null;
		/// <summary>
		/// Backing table of the point grid; its columns are rebuilt on every refresh, and its
		/// events write edits back into _cs.
		/// </summary>
		private DataTable _dataTable = null;
		/// <summary>
		/// Marks the grid as stale; OnSelectedIndexChanged rebuilds it on the next tab switch and
		/// clears the flag.
		/// </summary>
		private bool _Strange = false;
		/// <summary>
		/// The five value panels in fixed order; the DataMemberBinding helpers decide what each
		/// shows.
		/// </summary>
		DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.ValuePanel[] _innerDSPanels = null;
		/// <summary>
		/// Chart type the panels were last bound for; -1 matches no real type, so the first
		/// selection always binds.
		/// </summary>
		ChartType _panelsType = (ChartType)(-1);
		/// <summary>
		/// Wizard chart type whose compatible list fills the type combo; -1 forces the first fill.
		/// </summary>
		WizardChartType _ideaOfChartType = (WizardChartType)(-1);
		/// <summary>
		/// True while selection pushes values into controls, so OnSeriesTypeChanged ignores the
		/// combo change that causes.
		/// </summary>
		private bool _inSelectChange = false;

		public WizardChartSeriesPage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Built after InitializeComponent so the panel, label and combo controls already
			// exist.
			_innerDSPanels = new DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.ValuePanel[]
			{
				new DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.ValuePanel(panelBind1, labelBindValue1, comboBoxBind1),
				new DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.ValuePanel(panelBind2, labelBindValue2, comboBoxBind2),
				new DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.ValuePanel(panelBind3, labelBindValue3, comboBoxBind3),
				new DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.ValuePanel(panelBind4, labelBindValue4, comboBoxBind4),
				new DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.ValuePanel(panelBind5, labelBindValue5, comboBoxBind5)
			};
			foreach(DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.ValuePanel valuePanel in _innerDSPanels)
			{
				valuePanel.Panel.Visible = false;
			}

			_dataTable = new DataTable("PointData");
			// ColumnChanged copies cell edits into points; RowDeleting removes the matching point
			// before its row goes away.
			_dataTable.ColumnChanged += new System.Data.DataColumnChangeEventHandler(OnPointDataColumnChanged);
			_dataTable.RowDeleting += new System.Data.DataRowChangeEventHandler(OnSeriesRowChanged);
			// Stays disabled until the first SelectionChange enables it.
			this.tabControl1.Enabled = false;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout reads nearly every property from this type's resources; it also wires the tab
		/// change, series add/select, each binding combo's Validated to DataBind, the type combo
		/// and the name box.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WizardChartSeriesPage));
			this.tabControl1 = new DataDynamics.ActiveReports.Chart.Designer.FlatTabControl();
			this.tabPageCommon = new System.Windows.Forms.TabPage();
			this.pnlFill = new System.Windows.Forms.Panel();
			this.pnlSeriesCollection = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.seriesColEdit = new DataDynamics.ActiveReports.Chart.Designer.CollectionEditor();
			this.lblVSep = new System.Windows.Forms.Label();
			this.pnlSeries = new System.Windows.Forms.Panel();
			this.panelDataBinding = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.panelDataBindContainer = new System.Windows.Forms.Panel();
			this.panelBind1 = new System.Windows.Forms.Panel();
			this.comboBoxBind1 = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.labelBindValue1 = new System.Windows.Forms.Label();
			this.panelBind4 = new System.Windows.Forms.Panel();
			this.comboBoxBind4 = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.labelBindValue4 = new System.Windows.Forms.Label();
			this.panelBind3 = new System.Windows.Forms.Panel();
			this.comboBoxBind3 = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.labelBindValue3 = new System.Windows.Forms.Label();
			this.panelBind2 = new System.Windows.Forms.Panel();
			this.comboBoxBind2 = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.labelBindValue2 = new System.Windows.Forms.Label();
			this.panelBind5 = new System.Windows.Forms.Panel();
			this.comboBoxBind5 = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.labelBindValue5 = new System.Windows.Forms.Label();
			this.lblSplit1 = new System.Windows.Forms.Label();
			this.pnlSeriesDetail = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.cboSeriesChartType = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.textBoxSeriesName = new DataDynamics.ActiveReports.Chart.Designer.HoverTextBox();
			this.labelSeriesName = new System.Windows.Forms.Label();
			this.lblSeriesChartType = new System.Windows.Forms.Label();
			this.labelVerticalGap2 = new System.Windows.Forms.Label();
			this.lblSplit2 = new System.Windows.Forms.Label();
			this.pnlDataSource = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.dsEdit = new DataDynamics.ActiveReports.Chart.Wizard.WizardDataSourceEdit();
			this.tabPagePointData = new System.Windows.Forms.TabPage();
			this.dataGridPointData = new System.Windows.Forms.DataGrid();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tabControl1.SuspendLayout();
			this.tabPageCommon.SuspendLayout();
			this.pnlFill.SuspendLayout();
			this.pnlSeriesCollection.SuspendLayout();
			this.pnlSeries.SuspendLayout();
			this.panelDataBinding.SuspendLayout();
			this.panelDataBindContainer.SuspendLayout();
			this.panelBind1.SuspendLayout();
			this.panelBind4.SuspendLayout();
			this.panelBind3.SuspendLayout();
			this.panelBind2.SuspendLayout();
			this.panelBind5.SuspendLayout();
			this.pnlSeriesDetail.SuspendLayout();
			this.pnlDataSource.SuspendLayout();
			this.tabPagePointData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridPointData)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.AccessibleDescription = resources.GetString("tabControl1.AccessibleDescription");
			this.tabControl1.AccessibleName = resources.GetString("tabControl1.AccessibleName");
			this.tabControl1.SelectedTabColor = System.Drawing.Color.AliceBlue;
			this.tabControl1.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabControl1.Alignment")));
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControl1.Anchor")));
			this.tabControl1.TabStyle = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabControl1.Appearance")));
			this.tabControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControl1.BackgroundImage")));
			this.tabControl1.Controls.Add(this.tabPageCommon);
			this.tabControl1.Controls.Add(this.tabPagePointData);
			this.tabControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControl1.Dock")));
			this.tabControl1.Enabled = ((bool)(resources.GetObject("tabControl1.Enabled")));
			this.tabControl1.Font = ((System.Drawing.Font)(resources.GetObject("tabControl1.Font")));
			this.tabControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControl1.ImeMode")));
			this.tabControl1.UnselectedTabColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(165)))), ((int)(((byte)(224)))));
			this.tabControl1.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(225)))), ((int)(((byte)(252)))));
			this.tabControl1.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabControl1.ItemSize")));
			this.tabControl1.Location = ((System.Drawing.Point)(resources.GetObject("tabControl1.Location")));
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(45)))), ((int)(((byte)(150)))));
			this.tabControl1.Padding = ((System.Drawing.Point)(resources.GetObject("tabControl1.Padding")));
			this.tabControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControl1.RightToLeft")));
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.ShowToolTips = ((bool)(resources.GetObject("tabControl1.ShowToolTips")));
			this.tabControl1.Size = ((System.Drawing.Size)(resources.GetObject("tabControl1.Size")));
			this.tabControl1.TabIndex = ((int)(resources.GetObject("tabControl1.TabIndex")));
			this.tabControl1.Text = resources.GetString("tabControl1.Text");
			this.tabControl1.TextColor = System.Drawing.Color.Black;
			this.toolTip1.SetToolTip(this.tabControl1, resources.GetString("tabControl1.ToolTip"));
			this.tabControl1.Visible = ((bool)(resources.GetObject("tabControl1.Visible")));
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			// 
			// tabPageCommon
			// 
			this.tabPageCommon.AccessibleDescription = resources.GetString("tabPageCommon.AccessibleDescription");
			this.tabPageCommon.AccessibleName = resources.GetString("tabPageCommon.AccessibleName");
			this.tabPageCommon.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageCommon.Anchor")));
			this.tabPageCommon.AutoScroll = ((bool)(resources.GetObject("tabPageCommon.AutoScroll")));
			this.tabPageCommon.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageCommon.AutoScrollMargin")));
			this.tabPageCommon.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageCommon.AutoScrollMinSize")));
			this.tabPageCommon.BackColor = System.Drawing.Color.AliceBlue;
			this.tabPageCommon.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageCommon.BackgroundImage")));
			this.tabPageCommon.Controls.Add(this.pnlFill);
			this.tabPageCommon.Controls.Add(this.labelVerticalGap2);
			this.tabPageCommon.Controls.Add(this.lblSplit2);
			this.tabPageCommon.Controls.Add(this.pnlDataSource);
			this.tabPageCommon.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageCommon.Dock")));
			this.tabPageCommon.DockPadding.All = 4;
			this.tabPageCommon.Enabled = ((bool)(resources.GetObject("tabPageCommon.Enabled")));
			this.tabPageCommon.Font = ((System.Drawing.Font)(resources.GetObject("tabPageCommon.Font")));
			this.tabPageCommon.ImageIndex = ((int)(resources.GetObject("tabPageCommon.ImageIndex")));
			this.tabPageCommon.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageCommon.ImeMode")));
			this.tabPageCommon.Location = ((System.Drawing.Point)(resources.GetObject("tabPageCommon.Location")));
			this.tabPageCommon.Name = "tabPageCommon";
			this.tabPageCommon.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageCommon.RightToLeft")));
			this.tabPageCommon.Size = ((System.Drawing.Size)(resources.GetObject("tabPageCommon.Size")));
			this.tabPageCommon.TabIndex = ((int)(resources.GetObject("tabPageCommon.TabIndex")));
			this.tabPageCommon.Text = resources.GetString("tabPageCommon.Text");
			this.toolTip1.SetToolTip(this.tabPageCommon, resources.GetString("tabPageCommon.ToolTip"));
			this.tabPageCommon.ToolTipText = resources.GetString("tabPageCommon.ToolTipText");
			this.tabPageCommon.Visible = ((bool)(resources.GetObject("tabPageCommon.Visible")));
			// 
			// pnlFill
			// 
			this.pnlFill.AccessibleDescription = resources.GetString("pnlFill.AccessibleDescription");
			this.pnlFill.AccessibleName = resources.GetString("pnlFill.AccessibleName");
			this.pnlFill.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlFill.Anchor")));
			this.pnlFill.AutoScroll = ((bool)(resources.GetObject("pnlFill.AutoScroll")));
			this.pnlFill.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlFill.AutoScrollMargin")));
			this.pnlFill.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlFill.AutoScrollMinSize")));
			this.pnlFill.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlFill.BackgroundImage")));
			this.pnlFill.Controls.Add(this.pnlSeriesCollection);
			this.pnlFill.Controls.Add(this.lblVSep);
			this.pnlFill.Controls.Add(this.pnlSeries);
			this.pnlFill.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlFill.Dock")));
			this.pnlFill.Enabled = ((bool)(resources.GetObject("pnlFill.Enabled")));
			this.pnlFill.Font = ((System.Drawing.Font)(resources.GetObject("pnlFill.Font")));
			this.pnlFill.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlFill.ImeMode")));
			this.pnlFill.Location = ((System.Drawing.Point)(resources.GetObject("pnlFill.Location")));
			this.pnlFill.Name = "pnlFill";
			this.pnlFill.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlFill.RightToLeft")));
			this.pnlFill.Size = ((System.Drawing.Size)(resources.GetObject("pnlFill.Size")));
			this.pnlFill.TabIndex = ((int)(resources.GetObject("pnlFill.TabIndex")));
			this.pnlFill.Text = resources.GetString("pnlFill.Text");
			this.toolTip1.SetToolTip(this.pnlFill, resources.GetString("pnlFill.ToolTip"));
			this.pnlFill.Visible = ((bool)(resources.GetObject("pnlFill.Visible")));
			// 
			// pnlSeriesCollection
			// 
			this.pnlSeriesCollection.AccessibleDescription = resources.GetString("pnlSeriesCollection.AccessibleDescription");
			this.pnlSeriesCollection.AccessibleName = resources.GetString("pnlSeriesCollection.AccessibleName");
			this.pnlSeriesCollection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlSeriesCollection.Anchor")));
			this.pnlSeriesCollection.AutoScroll = ((bool)(resources.GetObject("pnlSeriesCollection.AutoScroll")));
			this.pnlSeriesCollection.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlSeriesCollection.AutoScrollMargin")));
			this.pnlSeriesCollection.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlSeriesCollection.AutoScrollMinSize")));
			this.pnlSeriesCollection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlSeriesCollection.BackgroundImage")));
			this.pnlSeriesCollection.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(135)))), ((int)(((byte)(214)))));
			this.pnlSeriesCollection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlSeriesCollection.BorderWidth = 1;
			this.pnlSeriesCollection.Controls.Add(this.seriesColEdit);
			this.pnlSeriesCollection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlSeriesCollection.Dock")));
			this.pnlSeriesCollection.Enabled = ((bool)(resources.GetObject("pnlSeriesCollection.Enabled")));
			this.pnlSeriesCollection.TitleEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(56)))), ((int)(((byte)(147)))));
			this.pnlSeriesCollection.Expandable = false;
			this.pnlSeriesCollection.Font = ((System.Drawing.Font)(resources.GetObject("pnlSeriesCollection.Font")));
			this.pnlSeriesCollection.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.pnlSeriesCollection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlSeriesCollection.ImeMode")));
			this.pnlSeriesCollection.Location = ((System.Drawing.Point)(resources.GetObject("pnlSeriesCollection.Location")));
			this.pnlSeriesCollection.Name = "pnlSeriesCollection";
			this.pnlSeriesCollection.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Default;
			this.pnlSeriesCollection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlSeriesCollection.RightToLeft")));
			this.pnlSeriesCollection.Size = ((System.Drawing.Size)(resources.GetObject("pnlSeriesCollection.Size")));
			this.pnlSeriesCollection.TitleStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(135)))), ((int)(((byte)(214)))));
			this.pnlSeriesCollection.TabIndex = ((int)(resources.GetObject("pnlSeriesCollection.TabIndex")));
			this.pnlSeriesCollection.TabStop = false;
			this.pnlSeriesCollection.Text = resources.GetString("pnlSeriesCollection.Text");
			this.pnlSeriesCollection.TitleTextColor = System.Drawing.Color.White;
			this.pnlSeriesCollection.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.toolTip1.SetToolTip(this.pnlSeriesCollection, resources.GetString("pnlSeriesCollection.ToolTip"));
			this.pnlSeriesCollection.Visible = ((bool)(resources.GetObject("pnlSeriesCollection.Visible")));
			// 
			// seriesColEdit
			// 
			this.seriesColEdit.AccessibleDescription = resources.GetString("seriesColEdit.AccessibleDescription");
			this.seriesColEdit.AccessibleName = resources.GetString("seriesColEdit.AccessibleName");
			this.seriesColEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("seriesColEdit.Anchor")));
			this.seriesColEdit.AutoScroll = ((bool)(resources.GetObject("seriesColEdit.AutoScroll")));
			this.seriesColEdit.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("seriesColEdit.AutoScrollMargin")));
			this.seriesColEdit.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("seriesColEdit.AutoScrollMinSize")));
			this.seriesColEdit.BackColor = System.Drawing.SystemColors.Control;
			this.seriesColEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("seriesColEdit.BackgroundImage")));
			this.seriesColEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("seriesColEdit.Dock")));
			this.seriesColEdit.Enabled = ((bool)(resources.GetObject("seriesColEdit.Enabled")));
			this.seriesColEdit.Font = ((System.Drawing.Font)(resources.GetObject("seriesColEdit.Font")));
			this.seriesColEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("seriesColEdit.ImeMode")));
			this.seriesColEdit.DataSource = null;
			this.seriesColEdit.Location = ((System.Drawing.Point)(resources.GetObject("seriesColEdit.Location")));
			this.seriesColEdit.Name = "seriesColEdit";
			this.seriesColEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("seriesColEdit.RightToLeft")));
			this.seriesColEdit.SelectedValue = null;
			this.seriesColEdit.Size = ((System.Drawing.Size)(resources.GetObject("seriesColEdit.Size")));
			this.seriesColEdit.TabIndex = ((int)(resources.GetObject("seriesColEdit.TabIndex")));
			this.toolTip1.SetToolTip(this.seriesColEdit, resources.GetString("seriesColEdit.ToolTip"));
			this.seriesColEdit.Visible = ((bool)(resources.GetObject("seriesColEdit.Visible")));
			this.seriesColEdit.ItemAdd += new DataDynamics.ActiveReports.Chart.Designer.CollectionEditor.ItemAddHandler(this.Series_AddButtonClick);
			this.seriesColEdit.SelectionChange += new DataDynamics.ActiveReports.Chart.Designer.CollectionEditor.SelectionChangeHandler(this.seriesColEdit_SelectionChange);
			// 
			// lblVSep
			// 
			this.lblVSep.AccessibleDescription = resources.GetString("lblVSep.AccessibleDescription");
			this.lblVSep.AccessibleName = resources.GetString("lblVSep.AccessibleName");
			this.lblVSep.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblVSep.Anchor")));
			this.lblVSep.AutoSize = ((bool)(resources.GetObject("lblVSep.AutoSize")));
			this.lblVSep.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblVSep.Dock")));
			this.lblVSep.Enabled = ((bool)(resources.GetObject("lblVSep.Enabled")));
			this.lblVSep.Font = ((System.Drawing.Font)(resources.GetObject("lblVSep.Font")));
			this.lblVSep.Image = ((System.Drawing.Image)(resources.GetObject("lblVSep.Image")));
			this.lblVSep.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblVSep.ImageAlign")));
			this.lblVSep.ImageIndex = ((int)(resources.GetObject("lblVSep.ImageIndex")));
			this.lblVSep.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblVSep.ImeMode")));
			this.lblVSep.Location = ((System.Drawing.Point)(resources.GetObject("lblVSep.Location")));
			this.lblVSep.Name = "lblVSep";
			this.lblVSep.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblVSep.RightToLeft")));
			this.lblVSep.Size = ((System.Drawing.Size)(resources.GetObject("lblVSep.Size")));
			this.lblVSep.TabIndex = ((int)(resources.GetObject("lblVSep.TabIndex")));
			this.lblVSep.Text = resources.GetString("lblVSep.Text");
			this.lblVSep.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblVSep.TextAlign")));
			this.toolTip1.SetToolTip(this.lblVSep, resources.GetString("lblVSep.ToolTip"));
			this.lblVSep.Visible = ((bool)(resources.GetObject("lblVSep.Visible")));
			// 
			// pnlSeries
			// 
			this.pnlSeries.AccessibleDescription = resources.GetString("pnlSeries.AccessibleDescription");
			this.pnlSeries.AccessibleName = resources.GetString("pnlSeries.AccessibleName");
			this.pnlSeries.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlSeries.Anchor")));
			this.pnlSeries.AutoScroll = ((bool)(resources.GetObject("pnlSeries.AutoScroll")));
			this.pnlSeries.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlSeries.AutoScrollMargin")));
			this.pnlSeries.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlSeries.AutoScrollMinSize")));
			this.pnlSeries.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlSeries.BackgroundImage")));
			this.pnlSeries.Controls.Add(this.panelDataBinding);
			this.pnlSeries.Controls.Add(this.lblSplit1);
			this.pnlSeries.Controls.Add(this.pnlSeriesDetail);
			this.pnlSeries.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlSeries.Dock")));
			this.pnlSeries.Enabled = ((bool)(resources.GetObject("pnlSeries.Enabled")));
			this.pnlSeries.Font = ((System.Drawing.Font)(resources.GetObject("pnlSeries.Font")));
			this.pnlSeries.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlSeries.ImeMode")));
			this.pnlSeries.Location = ((System.Drawing.Point)(resources.GetObject("pnlSeries.Location")));
			this.pnlSeries.Name = "pnlSeries";
			this.pnlSeries.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlSeries.RightToLeft")));
			this.pnlSeries.Size = ((System.Drawing.Size)(resources.GetObject("pnlSeries.Size")));
			this.pnlSeries.TabIndex = ((int)(resources.GetObject("pnlSeries.TabIndex")));
			this.pnlSeries.Text = resources.GetString("pnlSeries.Text");
			this.toolTip1.SetToolTip(this.pnlSeries, resources.GetString("pnlSeries.ToolTip"));
			this.pnlSeries.Visible = ((bool)(resources.GetObject("pnlSeries.Visible")));
			// 
			// panelDataBinding
			// 
			this.panelDataBinding.AccessibleDescription = resources.GetString("panelDataBinding.AccessibleDescription");
			this.panelDataBinding.AccessibleName = resources.GetString("panelDataBinding.AccessibleName");
			this.panelDataBinding.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelDataBinding.Anchor")));
			this.panelDataBinding.AutoScroll = ((bool)(resources.GetObject("panelDataBinding.AutoScroll")));
			this.panelDataBinding.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelDataBinding.AutoScrollMargin")));
			this.panelDataBinding.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelDataBinding.AutoScrollMinSize")));
			this.panelDataBinding.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelDataBinding.BackgroundImage")));
			this.panelDataBinding.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(135)))), ((int)(((byte)(214)))));
			this.panelDataBinding.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelDataBinding.BorderWidth = 1;
			this.panelDataBinding.Controls.Add(this.panelDataBindContainer);
			this.panelDataBinding.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelDataBinding.Dock")));
			this.panelDataBinding.Enabled = ((bool)(resources.GetObject("panelDataBinding.Enabled")));
			this.panelDataBinding.TitleEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(56)))), ((int)(((byte)(147)))));
			this.panelDataBinding.Expandable = false;
			this.panelDataBinding.Font = ((System.Drawing.Font)(resources.GetObject("panelDataBinding.Font")));
			this.panelDataBinding.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.panelDataBinding.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelDataBinding.ImeMode")));
			this.panelDataBinding.Location = ((System.Drawing.Point)(resources.GetObject("panelDataBinding.Location")));
			this.panelDataBinding.Name = "panelDataBinding";
			this.panelDataBinding.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Default;
			this.panelDataBinding.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelDataBinding.RightToLeft")));
			this.panelDataBinding.Size = ((System.Drawing.Size)(resources.GetObject("panelDataBinding.Size")));
			this.panelDataBinding.TitleStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(135)))), ((int)(((byte)(214)))));
			this.panelDataBinding.TabIndex = ((int)(resources.GetObject("panelDataBinding.TabIndex")));
			this.panelDataBinding.TabStop = false;
			this.panelDataBinding.Text = resources.GetString("panelDataBinding.Text");
			this.panelDataBinding.TitleTextColor = System.Drawing.Color.White;
			this.panelDataBinding.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.toolTip1.SetToolTip(this.panelDataBinding, resources.GetString("panelDataBinding.ToolTip"));
			this.panelDataBinding.Visible = ((bool)(resources.GetObject("panelDataBinding.Visible")));
			// 
			// panelDataBindContainer
			// 
			this.panelDataBindContainer.AccessibleDescription = resources.GetString("panelDataBindContainer.AccessibleDescription");
			this.panelDataBindContainer.AccessibleName = resources.GetString("panelDataBindContainer.AccessibleName");
			this.panelDataBindContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelDataBindContainer.Anchor")));
			this.panelDataBindContainer.AutoScroll = ((bool)(resources.GetObject("panelDataBindContainer.AutoScroll")));
			this.panelDataBindContainer.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelDataBindContainer.AutoScrollMargin")));
			this.panelDataBindContainer.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelDataBindContainer.AutoScrollMinSize")));
			this.panelDataBindContainer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelDataBindContainer.BackgroundImage")));
			this.panelDataBindContainer.Controls.Add(this.panelBind1);
			this.panelDataBindContainer.Controls.Add(this.panelBind4);
			this.panelDataBindContainer.Controls.Add(this.panelBind3);
			this.panelDataBindContainer.Controls.Add(this.panelBind2);
			this.panelDataBindContainer.Controls.Add(this.panelBind5);
			this.panelDataBindContainer.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelDataBindContainer.Dock")));
			this.panelDataBindContainer.Enabled = ((bool)(resources.GetObject("panelDataBindContainer.Enabled")));
			this.panelDataBindContainer.Font = ((System.Drawing.Font)(resources.GetObject("panelDataBindContainer.Font")));
			this.panelDataBindContainer.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelDataBindContainer.ImeMode")));
			this.panelDataBindContainer.Location = ((System.Drawing.Point)(resources.GetObject("panelDataBindContainer.Location")));
			this.panelDataBindContainer.Name = "panelDataBindContainer";
			this.panelDataBindContainer.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelDataBindContainer.RightToLeft")));
			this.panelDataBindContainer.Size = ((System.Drawing.Size)(resources.GetObject("panelDataBindContainer.Size")));
			this.panelDataBindContainer.TabIndex = ((int)(resources.GetObject("panelDataBindContainer.TabIndex")));
			this.panelDataBindContainer.Text = resources.GetString("panelDataBindContainer.Text");
			this.toolTip1.SetToolTip(this.panelDataBindContainer, resources.GetString("panelDataBindContainer.ToolTip"));
			this.panelDataBindContainer.Visible = ((bool)(resources.GetObject("panelDataBindContainer.Visible")));
			// 
			// panelBind1
			// 
			this.panelBind1.AccessibleDescription = resources.GetString("panelBind1.AccessibleDescription");
			this.panelBind1.AccessibleName = resources.GetString("panelBind1.AccessibleName");
			this.panelBind1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelBind1.Anchor")));
			this.panelBind1.AutoScroll = ((bool)(resources.GetObject("panelBind1.AutoScroll")));
			this.panelBind1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelBind1.AutoScrollMargin")));
			this.panelBind1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelBind1.AutoScrollMinSize")));
			this.panelBind1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelBind1.BackgroundImage")));
			this.panelBind1.Controls.Add(this.comboBoxBind1);
			this.panelBind1.Controls.Add(this.labelBindValue1);
			this.panelBind1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelBind1.Dock")));
			this.panelBind1.Enabled = ((bool)(resources.GetObject("panelBind1.Enabled")));
			this.panelBind1.Font = ((System.Drawing.Font)(resources.GetObject("panelBind1.Font")));
			this.panelBind1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelBind1.ImeMode")));
			this.panelBind1.Location = ((System.Drawing.Point)(resources.GetObject("panelBind1.Location")));
			this.panelBind1.Name = "panelBind1";
			this.panelBind1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelBind1.RightToLeft")));
			this.panelBind1.Size = ((System.Drawing.Size)(resources.GetObject("panelBind1.Size")));
			this.panelBind1.TabIndex = ((int)(resources.GetObject("panelBind1.TabIndex")));
			this.panelBind1.Text = resources.GetString("panelBind1.Text");
			this.toolTip1.SetToolTip(this.panelBind1, resources.GetString("panelBind1.ToolTip"));
			this.panelBind1.Visible = ((bool)(resources.GetObject("panelBind1.Visible")));
			// 
			// comboBoxBind1
			// 
			this.comboBoxBind1.AccessibleDescription = resources.GetString("comboBoxBind1.AccessibleDescription");
			this.comboBoxBind1.AccessibleName = resources.GetString("comboBoxBind1.AccessibleName");
			this.comboBoxBind1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxBind1.Anchor")));
			this.comboBoxBind1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxBind1.BackgroundImage")));
			this.comboBoxBind1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxBind1.Dock")));
			this.comboBoxBind1.Enabled = ((bool)(resources.GetObject("comboBoxBind1.Enabled")));
			this.comboBoxBind1.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxBind1.Font")));
			this.comboBoxBind1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxBind1.ImeMode")));
			this.comboBoxBind1.IntegralHeight = ((bool)(resources.GetObject("comboBoxBind1.IntegralHeight")));
			this.comboBoxBind1.ItemHeight = ((int)(resources.GetObject("comboBoxBind1.ItemHeight")));
			this.comboBoxBind1.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxBind1.Location")));
			this.comboBoxBind1.MaxDropDownItems = ((int)(resources.GetObject("comboBoxBind1.MaxDropDownItems")));
			this.comboBoxBind1.MaxLength = ((int)(resources.GetObject("comboBoxBind1.MaxLength")));
			this.comboBoxBind1.Name = "comboBoxBind1";
			this.comboBoxBind1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxBind1.RightToLeft")));
			this.comboBoxBind1.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxBind1.Size")));
			this.comboBoxBind1.TabIndex = ((int)(resources.GetObject("comboBoxBind1.TabIndex")));
			this.comboBoxBind1.Text = resources.GetString("comboBoxBind1.Text");
			this.toolTip1.SetToolTip(this.comboBoxBind1, resources.GetString("comboBoxBind1.ToolTip"));
			this.comboBoxBind1.Visible = ((bool)(resources.GetObject("comboBoxBind1.Visible")));
			this.comboBoxBind1.Validated += new System.EventHandler(this.DataBind);
			// 
			// labelBindValue1
			// 
			this.labelBindValue1.AccessibleDescription = resources.GetString("labelBindValue1.AccessibleDescription");
			this.labelBindValue1.AccessibleName = resources.GetString("labelBindValue1.AccessibleName");
			this.labelBindValue1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelBindValue1.Anchor")));
			this.labelBindValue1.AutoSize = ((bool)(resources.GetObject("labelBindValue1.AutoSize")));
			this.labelBindValue1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelBindValue1.Dock")));
			this.labelBindValue1.Enabled = ((bool)(resources.GetObject("labelBindValue1.Enabled")));
			this.labelBindValue1.Font = ((System.Drawing.Font)(resources.GetObject("labelBindValue1.Font")));
			this.labelBindValue1.Image = ((System.Drawing.Image)(resources.GetObject("labelBindValue1.Image")));
			this.labelBindValue1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBindValue1.ImageAlign")));
			this.labelBindValue1.ImageIndex = ((int)(resources.GetObject("labelBindValue1.ImageIndex")));
			this.labelBindValue1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelBindValue1.ImeMode")));
			this.labelBindValue1.Location = ((System.Drawing.Point)(resources.GetObject("labelBindValue1.Location")));
			this.labelBindValue1.Name = "labelBindValue1";
			this.labelBindValue1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelBindValue1.RightToLeft")));
			this.labelBindValue1.Size = ((System.Drawing.Size)(resources.GetObject("labelBindValue1.Size")));
			this.labelBindValue1.TabIndex = ((int)(resources.GetObject("labelBindValue1.TabIndex")));
			this.labelBindValue1.Text = resources.GetString("labelBindValue1.Text");
			this.labelBindValue1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBindValue1.TextAlign")));
			this.toolTip1.SetToolTip(this.labelBindValue1, resources.GetString("labelBindValue1.ToolTip"));
			this.labelBindValue1.Visible = ((bool)(resources.GetObject("labelBindValue1.Visible")));
			// 
			// panelBind4
			// 
			this.panelBind4.AccessibleDescription = resources.GetString("panelBind4.AccessibleDescription");
			this.panelBind4.AccessibleName = resources.GetString("panelBind4.AccessibleName");
			this.panelBind4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelBind4.Anchor")));
			this.panelBind4.AutoScroll = ((bool)(resources.GetObject("panelBind4.AutoScroll")));
			this.panelBind4.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelBind4.AutoScrollMargin")));
			this.panelBind4.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelBind4.AutoScrollMinSize")));
			this.panelBind4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelBind4.BackgroundImage")));
			this.panelBind4.Controls.Add(this.comboBoxBind4);
			this.panelBind4.Controls.Add(this.labelBindValue4);
			this.panelBind4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelBind4.Dock")));
			this.panelBind4.Enabled = ((bool)(resources.GetObject("panelBind4.Enabled")));
			this.panelBind4.Font = ((System.Drawing.Font)(resources.GetObject("panelBind4.Font")));
			this.panelBind4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelBind4.ImeMode")));
			this.panelBind4.Location = ((System.Drawing.Point)(resources.GetObject("panelBind4.Location")));
			this.panelBind4.Name = "panelBind4";
			this.panelBind4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelBind4.RightToLeft")));
			this.panelBind4.Size = ((System.Drawing.Size)(resources.GetObject("panelBind4.Size")));
			this.panelBind4.TabIndex = ((int)(resources.GetObject("panelBind4.TabIndex")));
			this.panelBind4.Text = resources.GetString("panelBind4.Text");
			this.toolTip1.SetToolTip(this.panelBind4, resources.GetString("panelBind4.ToolTip"));
			this.panelBind4.Visible = ((bool)(resources.GetObject("panelBind4.Visible")));
			// 
			// comboBoxBind4
			// 
			this.comboBoxBind4.AccessibleDescription = resources.GetString("comboBoxBind4.AccessibleDescription");
			this.comboBoxBind4.AccessibleName = resources.GetString("comboBoxBind4.AccessibleName");
			this.comboBoxBind4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxBind4.Anchor")));
			this.comboBoxBind4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxBind4.BackgroundImage")));
			this.comboBoxBind4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxBind4.Dock")));
			this.comboBoxBind4.Enabled = ((bool)(resources.GetObject("comboBoxBind4.Enabled")));
			this.comboBoxBind4.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxBind4.Font")));
			this.comboBoxBind4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxBind4.ImeMode")));
			this.comboBoxBind4.IntegralHeight = ((bool)(resources.GetObject("comboBoxBind4.IntegralHeight")));
			this.comboBoxBind4.ItemHeight = ((int)(resources.GetObject("comboBoxBind4.ItemHeight")));
			this.comboBoxBind4.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxBind4.Location")));
			this.comboBoxBind4.MaxDropDownItems = ((int)(resources.GetObject("comboBoxBind4.MaxDropDownItems")));
			this.comboBoxBind4.MaxLength = ((int)(resources.GetObject("comboBoxBind4.MaxLength")));
			this.comboBoxBind4.Name = "comboBoxBind4";
			this.comboBoxBind4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxBind4.RightToLeft")));
			this.comboBoxBind4.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxBind4.Size")));
			this.comboBoxBind4.TabIndex = ((int)(resources.GetObject("comboBoxBind4.TabIndex")));
			this.comboBoxBind4.Text = resources.GetString("comboBoxBind4.Text");
			this.toolTip1.SetToolTip(this.comboBoxBind4, resources.GetString("comboBoxBind4.ToolTip"));
			this.comboBoxBind4.Visible = ((bool)(resources.GetObject("comboBoxBind4.Visible")));
			this.comboBoxBind4.Validated += new System.EventHandler(this.DataBind);
			// 
			// labelBindValue4
			// 
			this.labelBindValue4.AccessibleDescription = resources.GetString("labelBindValue4.AccessibleDescription");
			this.labelBindValue4.AccessibleName = resources.GetString("labelBindValue4.AccessibleName");
			this.labelBindValue4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelBindValue4.Anchor")));
			this.labelBindValue4.AutoSize = ((bool)(resources.GetObject("labelBindValue4.AutoSize")));
			this.labelBindValue4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelBindValue4.Dock")));
			this.labelBindValue4.Enabled = ((bool)(resources.GetObject("labelBindValue4.Enabled")));
			this.labelBindValue4.Font = ((System.Drawing.Font)(resources.GetObject("labelBindValue4.Font")));
			this.labelBindValue4.Image = ((System.Drawing.Image)(resources.GetObject("labelBindValue4.Image")));
			this.labelBindValue4.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBindValue4.ImageAlign")));
			this.labelBindValue4.ImageIndex = ((int)(resources.GetObject("labelBindValue4.ImageIndex")));
			this.labelBindValue4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelBindValue4.ImeMode")));
			this.labelBindValue4.Location = ((System.Drawing.Point)(resources.GetObject("labelBindValue4.Location")));
			this.labelBindValue4.Name = "labelBindValue4";
			this.labelBindValue4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelBindValue4.RightToLeft")));
			this.labelBindValue4.Size = ((System.Drawing.Size)(resources.GetObject("labelBindValue4.Size")));
			this.labelBindValue4.TabIndex = ((int)(resources.GetObject("labelBindValue4.TabIndex")));
			this.labelBindValue4.Text = resources.GetString("labelBindValue4.Text");
			this.labelBindValue4.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBindValue4.TextAlign")));
			this.toolTip1.SetToolTip(this.labelBindValue4, resources.GetString("labelBindValue4.ToolTip"));
			this.labelBindValue4.Visible = ((bool)(resources.GetObject("labelBindValue4.Visible")));
			// 
			// panelBind3
			// 
			this.panelBind3.AccessibleDescription = resources.GetString("panelBind3.AccessibleDescription");
			this.panelBind3.AccessibleName = resources.GetString("panelBind3.AccessibleName");
			this.panelBind3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelBind3.Anchor")));
			this.panelBind3.AutoScroll = ((bool)(resources.GetObject("panelBind3.AutoScroll")));
			this.panelBind3.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelBind3.AutoScrollMargin")));
			this.panelBind3.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelBind3.AutoScrollMinSize")));
			this.panelBind3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelBind3.BackgroundImage")));
			this.panelBind3.Controls.Add(this.comboBoxBind3);
			this.panelBind3.Controls.Add(this.labelBindValue3);
			this.panelBind3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelBind3.Dock")));
			this.panelBind3.Enabled = ((bool)(resources.GetObject("panelBind3.Enabled")));
			this.panelBind3.Font = ((System.Drawing.Font)(resources.GetObject("panelBind3.Font")));
			this.panelBind3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelBind3.ImeMode")));
			this.panelBind3.Location = ((System.Drawing.Point)(resources.GetObject("panelBind3.Location")));
			this.panelBind3.Name = "panelBind3";
			this.panelBind3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelBind3.RightToLeft")));
			this.panelBind3.Size = ((System.Drawing.Size)(resources.GetObject("panelBind3.Size")));
			this.panelBind3.TabIndex = ((int)(resources.GetObject("panelBind3.TabIndex")));
			this.panelBind3.Text = resources.GetString("panelBind3.Text");
			this.toolTip1.SetToolTip(this.panelBind3, resources.GetString("panelBind3.ToolTip"));
			this.panelBind3.Visible = ((bool)(resources.GetObject("panelBind3.Visible")));
			// 
			// comboBoxBind3
			// 
			this.comboBoxBind3.AccessibleDescription = resources.GetString("comboBoxBind3.AccessibleDescription");
			this.comboBoxBind3.AccessibleName = resources.GetString("comboBoxBind3.AccessibleName");
			this.comboBoxBind3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxBind3.Anchor")));
			this.comboBoxBind3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxBind3.BackgroundImage")));
			this.comboBoxBind3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxBind3.Dock")));
			this.comboBoxBind3.Enabled = ((bool)(resources.GetObject("comboBoxBind3.Enabled")));
			this.comboBoxBind3.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxBind3.Font")));
			this.comboBoxBind3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxBind3.ImeMode")));
			this.comboBoxBind3.IntegralHeight = ((bool)(resources.GetObject("comboBoxBind3.IntegralHeight")));
			this.comboBoxBind3.ItemHeight = ((int)(resources.GetObject("comboBoxBind3.ItemHeight")));
			this.comboBoxBind3.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxBind3.Location")));
			this.comboBoxBind3.MaxDropDownItems = ((int)(resources.GetObject("comboBoxBind3.MaxDropDownItems")));
			this.comboBoxBind3.MaxLength = ((int)(resources.GetObject("comboBoxBind3.MaxLength")));
			this.comboBoxBind3.Name = "comboBoxBind3";
			this.comboBoxBind3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxBind3.RightToLeft")));
			this.comboBoxBind3.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxBind3.Size")));
			this.comboBoxBind3.TabIndex = ((int)(resources.GetObject("comboBoxBind3.TabIndex")));
			this.comboBoxBind3.Text = resources.GetString("comboBoxBind3.Text");
			this.toolTip1.SetToolTip(this.comboBoxBind3, resources.GetString("comboBoxBind3.ToolTip"));
			this.comboBoxBind3.Visible = ((bool)(resources.GetObject("comboBoxBind3.Visible")));
			this.comboBoxBind3.Validated += new System.EventHandler(this.DataBind);
			// 
			// labelBindValue3
			// 
			this.labelBindValue3.AccessibleDescription = resources.GetString("labelBindValue3.AccessibleDescription");
			this.labelBindValue3.AccessibleName = resources.GetString("labelBindValue3.AccessibleName");
			this.labelBindValue3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelBindValue3.Anchor")));
			this.labelBindValue3.AutoSize = ((bool)(resources.GetObject("labelBindValue3.AutoSize")));
			this.labelBindValue3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelBindValue3.Dock")));
			this.labelBindValue3.Enabled = ((bool)(resources.GetObject("labelBindValue3.Enabled")));
			this.labelBindValue3.Font = ((System.Drawing.Font)(resources.GetObject("labelBindValue3.Font")));
			this.labelBindValue3.Image = ((System.Drawing.Image)(resources.GetObject("labelBindValue3.Image")));
			this.labelBindValue3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBindValue3.ImageAlign")));
			this.labelBindValue3.ImageIndex = ((int)(resources.GetObject("labelBindValue3.ImageIndex")));
			this.labelBindValue3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelBindValue3.ImeMode")));
			this.labelBindValue3.Location = ((System.Drawing.Point)(resources.GetObject("labelBindValue3.Location")));
			this.labelBindValue3.Name = "labelBindValue3";
			this.labelBindValue3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelBindValue3.RightToLeft")));
			this.labelBindValue3.Size = ((System.Drawing.Size)(resources.GetObject("labelBindValue3.Size")));
			this.labelBindValue3.TabIndex = ((int)(resources.GetObject("labelBindValue3.TabIndex")));
			this.labelBindValue3.Text = resources.GetString("labelBindValue3.Text");
			this.labelBindValue3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBindValue3.TextAlign")));
			this.toolTip1.SetToolTip(this.labelBindValue3, resources.GetString("labelBindValue3.ToolTip"));
			this.labelBindValue3.Visible = ((bool)(resources.GetObject("labelBindValue3.Visible")));
			// 
			// panelBind2
			// 
			this.panelBind2.AccessibleDescription = resources.GetString("panelBind2.AccessibleDescription");
			this.panelBind2.AccessibleName = resources.GetString("panelBind2.AccessibleName");
			this.panelBind2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelBind2.Anchor")));
			this.panelBind2.AutoScroll = ((bool)(resources.GetObject("panelBind2.AutoScroll")));
			this.panelBind2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelBind2.AutoScrollMargin")));
			this.panelBind2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelBind2.AutoScrollMinSize")));
			this.panelBind2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelBind2.BackgroundImage")));
			this.panelBind2.Controls.Add(this.comboBoxBind2);
			this.panelBind2.Controls.Add(this.labelBindValue2);
			this.panelBind2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelBind2.Dock")));
			this.panelBind2.Enabled = ((bool)(resources.GetObject("panelBind2.Enabled")));
			this.panelBind2.Font = ((System.Drawing.Font)(resources.GetObject("panelBind2.Font")));
			this.panelBind2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelBind2.ImeMode")));
			this.panelBind2.Location = ((System.Drawing.Point)(resources.GetObject("panelBind2.Location")));
			this.panelBind2.Name = "panelBind2";
			this.panelBind2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelBind2.RightToLeft")));
			this.panelBind2.Size = ((System.Drawing.Size)(resources.GetObject("panelBind2.Size")));
			this.panelBind2.TabIndex = ((int)(resources.GetObject("panelBind2.TabIndex")));
			this.panelBind2.Text = resources.GetString("panelBind2.Text");
			this.toolTip1.SetToolTip(this.panelBind2, resources.GetString("panelBind2.ToolTip"));
			this.panelBind2.Visible = ((bool)(resources.GetObject("panelBind2.Visible")));
			// 
			// comboBoxBind2
			// 
			this.comboBoxBind2.AccessibleDescription = resources.GetString("comboBoxBind2.AccessibleDescription");
			this.comboBoxBind2.AccessibleName = resources.GetString("comboBoxBind2.AccessibleName");
			this.comboBoxBind2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxBind2.Anchor")));
			this.comboBoxBind2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxBind2.BackgroundImage")));
			this.comboBoxBind2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxBind2.Dock")));
			this.comboBoxBind2.Enabled = ((bool)(resources.GetObject("comboBoxBind2.Enabled")));
			this.comboBoxBind2.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxBind2.Font")));
			this.comboBoxBind2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxBind2.ImeMode")));
			this.comboBoxBind2.IntegralHeight = ((bool)(resources.GetObject("comboBoxBind2.IntegralHeight")));
			this.comboBoxBind2.ItemHeight = ((int)(resources.GetObject("comboBoxBind2.ItemHeight")));
			this.comboBoxBind2.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxBind2.Location")));
			this.comboBoxBind2.MaxDropDownItems = ((int)(resources.GetObject("comboBoxBind2.MaxDropDownItems")));
			this.comboBoxBind2.MaxLength = ((int)(resources.GetObject("comboBoxBind2.MaxLength")));
			this.comboBoxBind2.Name = "comboBoxBind2";
			this.comboBoxBind2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxBind2.RightToLeft")));
			this.comboBoxBind2.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxBind2.Size")));
			this.comboBoxBind2.TabIndex = ((int)(resources.GetObject("comboBoxBind2.TabIndex")));
			this.comboBoxBind2.Text = resources.GetString("comboBoxBind2.Text");
			this.toolTip1.SetToolTip(this.comboBoxBind2, resources.GetString("comboBoxBind2.ToolTip"));
			this.comboBoxBind2.Visible = ((bool)(resources.GetObject("comboBoxBind2.Visible")));
			this.comboBoxBind2.Validated += new System.EventHandler(this.DataBind);
			// 
			// labelBindValue2
			// 
			this.labelBindValue2.AccessibleDescription = resources.GetString("labelBindValue2.AccessibleDescription");
			this.labelBindValue2.AccessibleName = resources.GetString("labelBindValue2.AccessibleName");
			this.labelBindValue2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelBindValue2.Anchor")));
			this.labelBindValue2.AutoSize = ((bool)(resources.GetObject("labelBindValue2.AutoSize")));
			this.labelBindValue2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelBindValue2.Dock")));
			this.labelBindValue2.Enabled = ((bool)(resources.GetObject("labelBindValue2.Enabled")));
			this.labelBindValue2.Font = ((System.Drawing.Font)(resources.GetObject("labelBindValue2.Font")));
			this.labelBindValue2.Image = ((System.Drawing.Image)(resources.GetObject("labelBindValue2.Image")));
			this.labelBindValue2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBindValue2.ImageAlign")));
			this.labelBindValue2.ImageIndex = ((int)(resources.GetObject("labelBindValue2.ImageIndex")));
			this.labelBindValue2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelBindValue2.ImeMode")));
			this.labelBindValue2.Location = ((System.Drawing.Point)(resources.GetObject("labelBindValue2.Location")));
			this.labelBindValue2.Name = "labelBindValue2";
			this.labelBindValue2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelBindValue2.RightToLeft")));
			this.labelBindValue2.Size = ((System.Drawing.Size)(resources.GetObject("labelBindValue2.Size")));
			this.labelBindValue2.TabIndex = ((int)(resources.GetObject("labelBindValue2.TabIndex")));
			this.labelBindValue2.Text = resources.GetString("labelBindValue2.Text");
			this.labelBindValue2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBindValue2.TextAlign")));
			this.toolTip1.SetToolTip(this.labelBindValue2, resources.GetString("labelBindValue2.ToolTip"));
			this.labelBindValue2.Visible = ((bool)(resources.GetObject("labelBindValue2.Visible")));
			// 
			// panelBind5
			// 
			this.panelBind5.AccessibleDescription = resources.GetString("panelBind5.AccessibleDescription");
			this.panelBind5.AccessibleName = resources.GetString("panelBind5.AccessibleName");
			this.panelBind5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelBind5.Anchor")));
			this.panelBind5.AutoScroll = ((bool)(resources.GetObject("panelBind5.AutoScroll")));
			this.panelBind5.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelBind5.AutoScrollMargin")));
			this.panelBind5.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelBind5.AutoScrollMinSize")));
			this.panelBind5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelBind5.BackgroundImage")));
			this.panelBind5.Controls.Add(this.comboBoxBind5);
			this.panelBind5.Controls.Add(this.labelBindValue5);
			this.panelBind5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelBind5.Dock")));
			this.panelBind5.Enabled = ((bool)(resources.GetObject("panelBind5.Enabled")));
			this.panelBind5.Font = ((System.Drawing.Font)(resources.GetObject("panelBind5.Font")));
			this.panelBind5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelBind5.ImeMode")));
			this.panelBind5.Location = ((System.Drawing.Point)(resources.GetObject("panelBind5.Location")));
			this.panelBind5.Name = "panelBind5";
			this.panelBind5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelBind5.RightToLeft")));
			this.panelBind5.Size = ((System.Drawing.Size)(resources.GetObject("panelBind5.Size")));
			this.panelBind5.TabIndex = ((int)(resources.GetObject("panelBind5.TabIndex")));
			this.panelBind5.Text = resources.GetString("panelBind5.Text");
			this.toolTip1.SetToolTip(this.panelBind5, resources.GetString("panelBind5.ToolTip"));
			this.panelBind5.Visible = ((bool)(resources.GetObject("panelBind5.Visible")));
			// 
			// comboBoxBind5
			// 
			this.comboBoxBind5.AccessibleDescription = resources.GetString("comboBoxBind5.AccessibleDescription");
			this.comboBoxBind5.AccessibleName = resources.GetString("comboBoxBind5.AccessibleName");
			this.comboBoxBind5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxBind5.Anchor")));
			this.comboBoxBind5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxBind5.BackgroundImage")));
			this.comboBoxBind5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxBind5.Dock")));
			this.comboBoxBind5.Enabled = ((bool)(resources.GetObject("comboBoxBind5.Enabled")));
			this.comboBoxBind5.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxBind5.Font")));
			this.comboBoxBind5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxBind5.ImeMode")));
			this.comboBoxBind5.IntegralHeight = ((bool)(resources.GetObject("comboBoxBind5.IntegralHeight")));
			this.comboBoxBind5.ItemHeight = ((int)(resources.GetObject("comboBoxBind5.ItemHeight")));
			this.comboBoxBind5.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxBind5.Location")));
			this.comboBoxBind5.MaxDropDownItems = ((int)(resources.GetObject("comboBoxBind5.MaxDropDownItems")));
			this.comboBoxBind5.MaxLength = ((int)(resources.GetObject("comboBoxBind5.MaxLength")));
			this.comboBoxBind5.Name = "comboBoxBind5";
			this.comboBoxBind5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxBind5.RightToLeft")));
			this.comboBoxBind5.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxBind5.Size")));
			this.comboBoxBind5.TabIndex = ((int)(resources.GetObject("comboBoxBind5.TabIndex")));
			this.comboBoxBind5.Text = resources.GetString("comboBoxBind5.Text");
			this.toolTip1.SetToolTip(this.comboBoxBind5, resources.GetString("comboBoxBind5.ToolTip"));
			this.comboBoxBind5.Visible = ((bool)(resources.GetObject("comboBoxBind5.Visible")));
			this.comboBoxBind5.Validated += new System.EventHandler(this.DataBind);
			// 
			// labelBindValue5
			// 
			this.labelBindValue5.AccessibleDescription = resources.GetString("labelBindValue5.AccessibleDescription");
			this.labelBindValue5.AccessibleName = resources.GetString("labelBindValue5.AccessibleName");
			this.labelBindValue5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelBindValue5.Anchor")));
			this.labelBindValue5.AutoSize = ((bool)(resources.GetObject("labelBindValue5.AutoSize")));
			this.labelBindValue5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelBindValue5.Dock")));
			this.labelBindValue5.Enabled = ((bool)(resources.GetObject("labelBindValue5.Enabled")));
			this.labelBindValue5.Font = ((System.Drawing.Font)(resources.GetObject("labelBindValue5.Font")));
			this.labelBindValue5.Image = ((System.Drawing.Image)(resources.GetObject("labelBindValue5.Image")));
			this.labelBindValue5.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBindValue5.ImageAlign")));
			this.labelBindValue5.ImageIndex = ((int)(resources.GetObject("labelBindValue5.ImageIndex")));
			this.labelBindValue5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelBindValue5.ImeMode")));
			this.labelBindValue5.Location = ((System.Drawing.Point)(resources.GetObject("labelBindValue5.Location")));
			this.labelBindValue5.Name = "labelBindValue5";
			this.labelBindValue5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelBindValue5.RightToLeft")));
			this.labelBindValue5.Size = ((System.Drawing.Size)(resources.GetObject("labelBindValue5.Size")));
			this.labelBindValue5.TabIndex = ((int)(resources.GetObject("labelBindValue5.TabIndex")));
			this.labelBindValue5.Text = resources.GetString("labelBindValue5.Text");
			this.labelBindValue5.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBindValue5.TextAlign")));
			this.toolTip1.SetToolTip(this.labelBindValue5, resources.GetString("labelBindValue5.ToolTip"));
			this.labelBindValue5.Visible = ((bool)(resources.GetObject("labelBindValue5.Visible")));
			// 
			// lblSplit1
			// 
			this.lblSplit1.AccessibleDescription = resources.GetString("lblSplit1.AccessibleDescription");
			this.lblSplit1.AccessibleName = resources.GetString("lblSplit1.AccessibleName");
			this.lblSplit1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblSplit1.Anchor")));
			this.lblSplit1.AutoSize = ((bool)(resources.GetObject("lblSplit1.AutoSize")));
			this.lblSplit1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblSplit1.Dock")));
			this.lblSplit1.Enabled = ((bool)(resources.GetObject("lblSplit1.Enabled")));
			this.lblSplit1.Font = ((System.Drawing.Font)(resources.GetObject("lblSplit1.Font")));
			this.lblSplit1.Image = ((System.Drawing.Image)(resources.GetObject("lblSplit1.Image")));
			this.lblSplit1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSplit1.ImageAlign")));
			this.lblSplit1.ImageIndex = ((int)(resources.GetObject("lblSplit1.ImageIndex")));
			this.lblSplit1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblSplit1.ImeMode")));
			this.lblSplit1.Location = ((System.Drawing.Point)(resources.GetObject("lblSplit1.Location")));
			this.lblSplit1.Name = "lblSplit1";
			this.lblSplit1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblSplit1.RightToLeft")));
			this.lblSplit1.Size = ((System.Drawing.Size)(resources.GetObject("lblSplit1.Size")));
			this.lblSplit1.TabIndex = ((int)(resources.GetObject("lblSplit1.TabIndex")));
			this.lblSplit1.Text = resources.GetString("lblSplit1.Text");
			this.lblSplit1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSplit1.TextAlign")));
			this.toolTip1.SetToolTip(this.lblSplit1, resources.GetString("lblSplit1.ToolTip"));
			this.lblSplit1.Visible = ((bool)(resources.GetObject("lblSplit1.Visible")));
			// 
			// pnlSeriesDetail
			// 
			this.pnlSeriesDetail.AccessibleDescription = resources.GetString("pnlSeriesDetail.AccessibleDescription");
			this.pnlSeriesDetail.AccessibleName = resources.GetString("pnlSeriesDetail.AccessibleName");
			this.pnlSeriesDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlSeriesDetail.Anchor")));
			this.pnlSeriesDetail.AutoScroll = ((bool)(resources.GetObject("pnlSeriesDetail.AutoScroll")));
			this.pnlSeriesDetail.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlSeriesDetail.AutoScrollMargin")));
			this.pnlSeriesDetail.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlSeriesDetail.AutoScrollMinSize")));
			this.pnlSeriesDetail.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlSeriesDetail.BackgroundImage")));
			this.pnlSeriesDetail.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(135)))), ((int)(((byte)(214)))));
			this.pnlSeriesDetail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlSeriesDetail.BorderWidth = 1;
			this.pnlSeriesDetail.Controls.Add(this.cboSeriesChartType);
			this.pnlSeriesDetail.Controls.Add(this.textBoxSeriesName);
			this.pnlSeriesDetail.Controls.Add(this.labelSeriesName);
			this.pnlSeriesDetail.Controls.Add(this.lblSeriesChartType);
			this.pnlSeriesDetail.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlSeriesDetail.Dock")));
			this.pnlSeriesDetail.Enabled = ((bool)(resources.GetObject("pnlSeriesDetail.Enabled")));
			this.pnlSeriesDetail.TitleEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(56)))), ((int)(((byte)(147)))));
			this.pnlSeriesDetail.Expandable = false;
			this.pnlSeriesDetail.Font = ((System.Drawing.Font)(resources.GetObject("pnlSeriesDetail.Font")));
			this.pnlSeriesDetail.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.pnlSeriesDetail.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlSeriesDetail.ImeMode")));
			this.pnlSeriesDetail.Location = ((System.Drawing.Point)(resources.GetObject("pnlSeriesDetail.Location")));
			this.pnlSeriesDetail.Name = "pnlSeriesDetail";
			this.pnlSeriesDetail.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Default;
			this.pnlSeriesDetail.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlSeriesDetail.RightToLeft")));
			this.pnlSeriesDetail.Size = ((System.Drawing.Size)(resources.GetObject("pnlSeriesDetail.Size")));
			this.pnlSeriesDetail.TitleStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(135)))), ((int)(((byte)(214)))));
			this.pnlSeriesDetail.TabIndex = ((int)(resources.GetObject("pnlSeriesDetail.TabIndex")));
			this.pnlSeriesDetail.TabStop = false;
			this.pnlSeriesDetail.Text = resources.GetString("pnlSeriesDetail.Text");
			this.pnlSeriesDetail.TitleTextColor = System.Drawing.Color.White;
			this.pnlSeriesDetail.TitleFont = new System.Drawing.Font("Tahoma", 8F);
			this.toolTip1.SetToolTip(this.pnlSeriesDetail, resources.GetString("pnlSeriesDetail.ToolTip"));
			this.pnlSeriesDetail.Visible = ((bool)(resources.GetObject("pnlSeriesDetail.Visible")));
			// 
			// cboSeriesChartType
			// 
			this.cboSeriesChartType.AccessibleDescription = resources.GetString("cboSeriesChartType.AccessibleDescription");
			this.cboSeriesChartType.AccessibleName = resources.GetString("cboSeriesChartType.AccessibleName");
			this.cboSeriesChartType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboSeriesChartType.Anchor")));
			this.cboSeriesChartType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboSeriesChartType.BackgroundImage")));
			this.cboSeriesChartType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboSeriesChartType.Dock")));
			this.cboSeriesChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSeriesChartType.Enabled = ((bool)(resources.GetObject("cboSeriesChartType.Enabled")));
			this.cboSeriesChartType.Font = ((System.Drawing.Font)(resources.GetObject("cboSeriesChartType.Font")));
			this.cboSeriesChartType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboSeriesChartType.ImeMode")));
			this.cboSeriesChartType.IntegralHeight = ((bool)(resources.GetObject("cboSeriesChartType.IntegralHeight")));
			this.cboSeriesChartType.ItemHeight = ((int)(resources.GetObject("cboSeriesChartType.ItemHeight")));
			this.cboSeriesChartType.Location = ((System.Drawing.Point)(resources.GetObject("cboSeriesChartType.Location")));
			this.cboSeriesChartType.MaxDropDownItems = ((int)(resources.GetObject("cboSeriesChartType.MaxDropDownItems")));
			this.cboSeriesChartType.MaxLength = ((int)(resources.GetObject("cboSeriesChartType.MaxLength")));
			this.cboSeriesChartType.Name = "cboSeriesChartType";
			this.cboSeriesChartType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboSeriesChartType.RightToLeft")));
			this.cboSeriesChartType.Size = ((System.Drawing.Size)(resources.GetObject("cboSeriesChartType.Size")));
			this.cboSeriesChartType.TabIndex = ((int)(resources.GetObject("cboSeriesChartType.TabIndex")));
			this.cboSeriesChartType.Text = resources.GetString("cboSeriesChartType.Text");
			this.toolTip1.SetToolTip(this.cboSeriesChartType, resources.GetString("cboSeriesChartType.ToolTip"));
			this.cboSeriesChartType.Visible = ((bool)(resources.GetObject("cboSeriesChartType.Visible")));
			this.cboSeriesChartType.SelectedIndexChanged += new System.EventHandler(this.OnSeriesTypeChanged);
			// 
			// textBoxSeriesName
			// 
			this.textBoxSeriesName.AccessibleDescription = resources.GetString("textBoxSeriesName.AccessibleDescription");
			this.textBoxSeriesName.AccessibleName = resources.GetString("textBoxSeriesName.AccessibleName");
			this.textBoxSeriesName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxSeriesName.Anchor")));
			this.textBoxSeriesName.AutoSize = ((bool)(resources.GetObject("textBoxSeriesName.AutoSize")));
			this.textBoxSeriesName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxSeriesName.BackgroundImage")));
			this.textBoxSeriesName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxSeriesName.Dock")));
			this.textBoxSeriesName.Enabled = ((bool)(resources.GetObject("textBoxSeriesName.Enabled")));
			this.textBoxSeriesName.Font = ((System.Drawing.Font)(resources.GetObject("textBoxSeriesName.Font")));
			this.textBoxSeriesName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxSeriesName.ImeMode")));
			this.textBoxSeriesName.Location = ((System.Drawing.Point)(resources.GetObject("textBoxSeriesName.Location")));
			this.textBoxSeriesName.MaxLength = ((int)(resources.GetObject("textBoxSeriesName.MaxLength")));
			this.textBoxSeriesName.Multiline = ((bool)(resources.GetObject("textBoxSeriesName.Multiline")));
			this.textBoxSeriesName.Name = "textBoxSeriesName";
			this.textBoxSeriesName.PasswordChar = ((char)(resources.GetObject("textBoxSeriesName.PasswordChar")));
			this.textBoxSeriesName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxSeriesName.RightToLeft")));
			this.textBoxSeriesName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxSeriesName.ScrollBars")));
			this.textBoxSeriesName.Size = ((System.Drawing.Size)(resources.GetObject("textBoxSeriesName.Size")));
			this.textBoxSeriesName.TabIndex = ((int)(resources.GetObject("textBoxSeriesName.TabIndex")));
			this.textBoxSeriesName.Text = resources.GetString("textBoxSeriesName.Text");
			this.textBoxSeriesName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxSeriesName.TextAlign")));
			this.toolTip1.SetToolTip(this.textBoxSeriesName, resources.GetString("textBoxSeriesName.ToolTip"));
			this.textBoxSeriesName.Visible = ((bool)(resources.GetObject("textBoxSeriesName.Visible")));
			this.textBoxSeriesName.WordWrap = ((bool)(resources.GetObject("textBoxSeriesName.WordWrap")));
			this.textBoxSeriesName.Validated += new System.EventHandler(this.OnSeriesNameValidated);
			// 
			// labelSeriesName
			// 
			this.labelSeriesName.AccessibleDescription = resources.GetString("labelSeriesName.AccessibleDescription");
			this.labelSeriesName.AccessibleName = resources.GetString("labelSeriesName.AccessibleName");
			this.labelSeriesName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelSeriesName.Anchor")));
			this.labelSeriesName.AutoSize = ((bool)(resources.GetObject("labelSeriesName.AutoSize")));
			this.labelSeriesName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelSeriesName.Dock")));
			this.labelSeriesName.Enabled = ((bool)(resources.GetObject("labelSeriesName.Enabled")));
			this.labelSeriesName.Font = ((System.Drawing.Font)(resources.GetObject("labelSeriesName.Font")));
			this.labelSeriesName.Image = ((System.Drawing.Image)(resources.GetObject("labelSeriesName.Image")));
			this.labelSeriesName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSeriesName.ImageAlign")));
			this.labelSeriesName.ImageIndex = ((int)(resources.GetObject("labelSeriesName.ImageIndex")));
			this.labelSeriesName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelSeriesName.ImeMode")));
			this.labelSeriesName.Location = ((System.Drawing.Point)(resources.GetObject("labelSeriesName.Location")));
			this.labelSeriesName.Name = "labelSeriesName";
			this.labelSeriesName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelSeriesName.RightToLeft")));
			this.labelSeriesName.Size = ((System.Drawing.Size)(resources.GetObject("labelSeriesName.Size")));
			this.labelSeriesName.TabIndex = ((int)(resources.GetObject("labelSeriesName.TabIndex")));
			this.labelSeriesName.Text = resources.GetString("labelSeriesName.Text");
			this.labelSeriesName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSeriesName.TextAlign")));
			this.toolTip1.SetToolTip(this.labelSeriesName, resources.GetString("labelSeriesName.ToolTip"));
			this.labelSeriesName.Visible = ((bool)(resources.GetObject("labelSeriesName.Visible")));
			// 
			// lblSeriesChartType
			// 
			this.lblSeriesChartType.AccessibleDescription = resources.GetString("lblSeriesChartType.AccessibleDescription");
			this.lblSeriesChartType.AccessibleName = resources.GetString("lblSeriesChartType.AccessibleName");
			this.lblSeriesChartType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblSeriesChartType.Anchor")));
			this.lblSeriesChartType.AutoSize = ((bool)(resources.GetObject("lblSeriesChartType.AutoSize")));
			this.lblSeriesChartType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblSeriesChartType.Dock")));
			this.lblSeriesChartType.Enabled = ((bool)(resources.GetObject("lblSeriesChartType.Enabled")));
			this.lblSeriesChartType.Font = ((System.Drawing.Font)(resources.GetObject("lblSeriesChartType.Font")));
			this.lblSeriesChartType.Image = ((System.Drawing.Image)(resources.GetObject("lblSeriesChartType.Image")));
			this.lblSeriesChartType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSeriesChartType.ImageAlign")));
			this.lblSeriesChartType.ImageIndex = ((int)(resources.GetObject("lblSeriesChartType.ImageIndex")));
			this.lblSeriesChartType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblSeriesChartType.ImeMode")));
			this.lblSeriesChartType.Location = ((System.Drawing.Point)(resources.GetObject("lblSeriesChartType.Location")));
			this.lblSeriesChartType.Name = "lblSeriesChartType";
			this.lblSeriesChartType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblSeriesChartType.RightToLeft")));
			this.lblSeriesChartType.Size = ((System.Drawing.Size)(resources.GetObject("lblSeriesChartType.Size")));
			this.lblSeriesChartType.TabIndex = ((int)(resources.GetObject("lblSeriesChartType.TabIndex")));
			this.lblSeriesChartType.Text = resources.GetString("lblSeriesChartType.Text");
			this.lblSeriesChartType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSeriesChartType.TextAlign")));
			this.toolTip1.SetToolTip(this.lblSeriesChartType, resources.GetString("lblSeriesChartType.ToolTip"));
			this.lblSeriesChartType.Visible = ((bool)(resources.GetObject("lblSeriesChartType.Visible")));
			// 
			// labelVerticalGap2
			// 
			this.labelVerticalGap2.AccessibleDescription = resources.GetString("labelVerticalGap2.AccessibleDescription");
			this.labelVerticalGap2.AccessibleName = resources.GetString("labelVerticalGap2.AccessibleName");
			this.labelVerticalGap2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelVerticalGap2.Anchor")));
			this.labelVerticalGap2.AutoSize = ((bool)(resources.GetObject("labelVerticalGap2.AutoSize")));
			this.labelVerticalGap2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelVerticalGap2.Dock")));
			this.labelVerticalGap2.Enabled = ((bool)(resources.GetObject("labelVerticalGap2.Enabled")));
			this.labelVerticalGap2.Font = ((System.Drawing.Font)(resources.GetObject("labelVerticalGap2.Font")));
			this.labelVerticalGap2.Image = ((System.Drawing.Image)(resources.GetObject("labelVerticalGap2.Image")));
			this.labelVerticalGap2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelVerticalGap2.ImageAlign")));
			this.labelVerticalGap2.ImageIndex = ((int)(resources.GetObject("labelVerticalGap2.ImageIndex")));
			this.labelVerticalGap2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelVerticalGap2.ImeMode")));
			this.labelVerticalGap2.Location = ((System.Drawing.Point)(resources.GetObject("labelVerticalGap2.Location")));
			this.labelVerticalGap2.Name = "labelVerticalGap2";
			this.labelVerticalGap2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelVerticalGap2.RightToLeft")));
			this.labelVerticalGap2.Size = ((System.Drawing.Size)(resources.GetObject("labelVerticalGap2.Size")));
			this.labelVerticalGap2.TabIndex = ((int)(resources.GetObject("labelVerticalGap2.TabIndex")));
			this.labelVerticalGap2.Text = resources.GetString("labelVerticalGap2.Text");
			this.labelVerticalGap2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelVerticalGap2.TextAlign")));
			this.toolTip1.SetToolTip(this.labelVerticalGap2, resources.GetString("labelVerticalGap2.ToolTip"));
			this.labelVerticalGap2.Visible = ((bool)(resources.GetObject("labelVerticalGap2.Visible")));
			// 
			// lblSplit2
			// 
			this.lblSplit2.AccessibleDescription = resources.GetString("lblSplit2.AccessibleDescription");
			this.lblSplit2.AccessibleName = resources.GetString("lblSplit2.AccessibleName");
			this.lblSplit2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblSplit2.Anchor")));
			this.lblSplit2.AutoSize = ((bool)(resources.GetObject("lblSplit2.AutoSize")));
			this.lblSplit2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblSplit2.Dock")));
			this.lblSplit2.Enabled = ((bool)(resources.GetObject("lblSplit2.Enabled")));
			this.lblSplit2.Font = ((System.Drawing.Font)(resources.GetObject("lblSplit2.Font")));
			this.lblSplit2.Image = ((System.Drawing.Image)(resources.GetObject("lblSplit2.Image")));
			this.lblSplit2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSplit2.ImageAlign")));
			this.lblSplit2.ImageIndex = ((int)(resources.GetObject("lblSplit2.ImageIndex")));
			this.lblSplit2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblSplit2.ImeMode")));
			this.lblSplit2.Location = ((System.Drawing.Point)(resources.GetObject("lblSplit2.Location")));
			this.lblSplit2.Name = "lblSplit2";
			this.lblSplit2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblSplit2.RightToLeft")));
			this.lblSplit2.Size = ((System.Drawing.Size)(resources.GetObject("lblSplit2.Size")));
			this.lblSplit2.TabIndex = ((int)(resources.GetObject("lblSplit2.TabIndex")));
			this.lblSplit2.Text = resources.GetString("lblSplit2.Text");
			this.lblSplit2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSplit2.TextAlign")));
			this.toolTip1.SetToolTip(this.lblSplit2, resources.GetString("lblSplit2.ToolTip"));
			this.lblSplit2.Visible = ((bool)(resources.GetObject("lblSplit2.Visible")));
			// 
			// pnlDataSource
			// 
			this.pnlDataSource.AccessibleDescription = resources.GetString("pnlDataSource.AccessibleDescription");
			this.pnlDataSource.AccessibleName = resources.GetString("pnlDataSource.AccessibleName");
			this.pnlDataSource.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlDataSource.Anchor")));
			this.pnlDataSource.AutoScroll = ((bool)(resources.GetObject("pnlDataSource.AutoScroll")));
			this.pnlDataSource.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlDataSource.AutoScrollMargin")));
			this.pnlDataSource.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlDataSource.AutoScrollMinSize")));
			this.pnlDataSource.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlDataSource.BackgroundImage")));
			this.pnlDataSource.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(135)))), ((int)(((byte)(214)))));
			this.pnlDataSource.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlDataSource.BorderWidth = 1;
			this.pnlDataSource.Controls.Add(this.dsEdit);
			this.pnlDataSource.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlDataSource.Dock")));
			this.pnlDataSource.Enabled = ((bool)(resources.GetObject("pnlDataSource.Enabled")));
			this.pnlDataSource.TitleEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(56)))), ((int)(((byte)(147)))));
			this.pnlDataSource.Expandable = false;
			this.pnlDataSource.Font = ((System.Drawing.Font)(resources.GetObject("pnlDataSource.Font")));
			this.pnlDataSource.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.pnlDataSource.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlDataSource.ImeMode")));
			this.pnlDataSource.Location = ((System.Drawing.Point)(resources.GetObject("pnlDataSource.Location")));
			this.pnlDataSource.Name = "pnlDataSource";
			this.pnlDataSource.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Default;
			this.pnlDataSource.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlDataSource.RightToLeft")));
			this.pnlDataSource.Size = ((System.Drawing.Size)(resources.GetObject("pnlDataSource.Size")));
			this.pnlDataSource.TitleStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(135)))), ((int)(((byte)(214)))));
			this.pnlDataSource.TabIndex = ((int)(resources.GetObject("pnlDataSource.TabIndex")));
			this.pnlDataSource.TabStop = false;
			this.pnlDataSource.Text = resources.GetString("pnlDataSource.Text");
			this.pnlDataSource.TitleTextColor = System.Drawing.Color.White;
			this.pnlDataSource.TitleFont = new System.Drawing.Font("Tahoma", 8F);
			this.toolTip1.SetToolTip(this.pnlDataSource, resources.GetString("pnlDataSource.ToolTip"));
			this.pnlDataSource.Visible = ((bool)(resources.GetObject("pnlDataSource.Visible")));
			// 
			// dsEdit
			// 
			this.dsEdit.AccessibleDescription = resources.GetString("dsEdit.AccessibleDescription");
			this.dsEdit.AccessibleName = resources.GetString("dsEdit.AccessibleName");
			this.dsEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dsEdit.Anchor")));
			this.dsEdit.AutoScroll = ((bool)(resources.GetObject("dsEdit.AutoScroll")));
			this.dsEdit.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("dsEdit.AutoScrollMargin")));
			this.dsEdit.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("dsEdit.AutoScrollMinSize")));
			this.dsEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dsEdit.BackgroundImage")));
			this.dsEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dsEdit.Dock")));
			this.dsEdit.DockPadding.All = 2;
			this.dsEdit.Enabled = ((bool)(resources.GetObject("dsEdit.Enabled")));
			this.dsEdit.Font = ((System.Drawing.Font)(resources.GetObject("dsEdit.Font")));
			this.dsEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dsEdit.ImeMode")));
			this.dsEdit.Location = ((System.Drawing.Point)(resources.GetObject("dsEdit.Location")));
			this.dsEdit.Name = "dsEdit";
			this.dsEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dsEdit.RightToLeft")));
			this.dsEdit.Size = ((System.Drawing.Size)(resources.GetObject("dsEdit.Size")));
			this.dsEdit.TabIndex = ((int)(resources.GetObject("dsEdit.TabIndex")));
			this.toolTip1.SetToolTip(this.dsEdit, resources.GetString("dsEdit.ToolTip"));
			this.dsEdit.Visible = ((bool)(resources.GetObject("dsEdit.Visible")));
			this.dsEdit.Load += new System.EventHandler(this.OnDSLoad);
			// 
			// tabPagePointData
			// 
			this.tabPagePointData.AccessibleDescription = resources.GetString("tabPagePointData.AccessibleDescription");
			this.tabPagePointData.AccessibleName = resources.GetString("tabPagePointData.AccessibleName");
			this.tabPagePointData.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPagePointData.Anchor")));
			this.tabPagePointData.AutoScroll = ((bool)(resources.GetObject("tabPagePointData.AutoScroll")));
			this.tabPagePointData.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPagePointData.AutoScrollMargin")));
			this.tabPagePointData.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPagePointData.AutoScrollMinSize")));
			this.tabPagePointData.BackColor = System.Drawing.Color.AliceBlue;
			this.tabPagePointData.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPagePointData.BackgroundImage")));
			this.tabPagePointData.Controls.Add(this.dataGridPointData);
			this.tabPagePointData.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPagePointData.Dock")));
			this.tabPagePointData.Enabled = ((bool)(resources.GetObject("tabPagePointData.Enabled")));
			this.tabPagePointData.Font = ((System.Drawing.Font)(resources.GetObject("tabPagePointData.Font")));
			this.tabPagePointData.ImageIndex = ((int)(resources.GetObject("tabPagePointData.ImageIndex")));
			this.tabPagePointData.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPagePointData.ImeMode")));
			this.tabPagePointData.Location = ((System.Drawing.Point)(resources.GetObject("tabPagePointData.Location")));
			this.tabPagePointData.Name = "tabPagePointData";
			this.tabPagePointData.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPagePointData.RightToLeft")));
			this.tabPagePointData.Size = ((System.Drawing.Size)(resources.GetObject("tabPagePointData.Size")));
			this.tabPagePointData.TabIndex = ((int)(resources.GetObject("tabPagePointData.TabIndex")));
			this.tabPagePointData.Text = resources.GetString("tabPagePointData.Text");
			this.toolTip1.SetToolTip(this.tabPagePointData, resources.GetString("tabPagePointData.ToolTip"));
			this.tabPagePointData.ToolTipText = resources.GetString("tabPagePointData.ToolTipText");
			this.tabPagePointData.Visible = ((bool)(resources.GetObject("tabPagePointData.Visible")));
			// 
			// dataGridPointData
			// 
			this.dataGridPointData.AccessibleDescription = resources.GetString("dataGridPointData.AccessibleDescription");
			this.dataGridPointData.AccessibleName = resources.GetString("dataGridPointData.AccessibleName");
			this.dataGridPointData.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dataGridPointData.Anchor")));
			this.dataGridPointData.BackgroundColor = System.Drawing.Color.AliceBlue;
			this.dataGridPointData.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dataGridPointData.BackgroundImage")));
			this.dataGridPointData.CaptionFont = ((System.Drawing.Font)(resources.GetObject("dataGridPointData.CaptionFont")));
			this.dataGridPointData.CaptionText = resources.GetString("dataGridPointData.CaptionText");
			this.dataGridPointData.CaptionVisible = false;
			this.dataGridPointData.DataMember = "";
			this.dataGridPointData.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dataGridPointData.Dock")));
			this.dataGridPointData.Enabled = ((bool)(resources.GetObject("dataGridPointData.Enabled")));
			this.dataGridPointData.FlatMode = true;
			this.dataGridPointData.Font = ((System.Drawing.Font)(resources.GetObject("dataGridPointData.Font")));
			this.dataGridPointData.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridPointData.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dataGridPointData.ImeMode")));
			this.dataGridPointData.Location = ((System.Drawing.Point)(resources.GetObject("dataGridPointData.Location")));
			this.dataGridPointData.Name = "dataGridPointData";
			this.dataGridPointData.PreferredColumnWidth = 50;
			this.dataGridPointData.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dataGridPointData.RightToLeft")));
			this.dataGridPointData.Size = ((System.Drawing.Size)(resources.GetObject("dataGridPointData.Size")));
			this.dataGridPointData.TabIndex = ((int)(resources.GetObject("dataGridPointData.TabIndex")));
			this.toolTip1.SetToolTip(this.dataGridPointData, resources.GetString("dataGridPointData.ToolTip"));
			this.dataGridPointData.Visible = ((bool)(resources.GetObject("dataGridPointData.Visible")));
			// 
			// WizardChartSeriesPage
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.tabControl1);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ChartSeriesPage";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.tabControl1.ResumeLayout(false);
			this.tabPageCommon.ResumeLayout(false);
			this.pnlFill.ResumeLayout(false);
			this.pnlSeriesCollection.ResumeLayout(false);
			this.pnlSeries.ResumeLayout(false);
			this.panelDataBinding.ResumeLayout(false);
			this.panelDataBindContainer.ResumeLayout(false);
			this.panelBind1.ResumeLayout(false);
			this.panelBind4.ResumeLayout(false);
			this.panelBind3.ResumeLayout(false);
			this.panelBind2.ResumeLayout(false);
			this.panelBind5.ResumeLayout(false);
			this.pnlSeriesDetail.ResumeLayout(false);
			this.pnlDataSource.ResumeLayout(false);
			this.tabPagePointData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridPointData)).EndInit();
			this.ResumeLayout(false);

		}

		public WizardForm Host
		{
			set
			{
				// Once set, the data source editor and series editor point at the preview chart,
				// the type combo is filled, and the first series, if any, is selected.
				_owner = value;
				{
					SharpGraph chart = _owner.PreviewControl;
					this.dsEdit.Wizard = value;
					this.seriesColEdit.DataSource = chart.Series;
					InitCurrentChartType(_owner.CurrentChartTypeDesc);
					if(this.seriesColEdit.ItemCount > 0)
					{
						this.seriesColEdit.SelectedValue = null;
						this.seriesColEdit.SelectedValue = this.seriesColEdit.DataSource[0];
					}
				}
			}
		}

		public void OnDatasourceChanged()
		{
			// Rebinds the panels to the preview chart; does nothing until a series and its config
			// are loaded.
			if(_cs!=null && _ctConfig!=null)
			{
				DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.BindPanels(_owner.PreviewControl, _ctConfig, _innerDSPanels);
			}
		}

		/// <summary>
		/// Rebuilds the grid from _cs. When the tab or grid is disabled, it binds an empty table
		/// and returns. Any exception leaves an empty bound table.
		/// </summary>
		private void RefreshPointData()
		{
			_dataTable.Clear();
			_dataTable.Columns.Clear();

			if (!this.tabPagePointData.Enabled || !this.dataGridPointData.Enabled)
			{
				this.dataGridPointData.SetDataBinding(_dataTable, "");
				return;
			}

			// X gets its own column, so XY types lose one Y column: RequiredSeriesCount 2 with
			// IsXY gives X, Y, NN; without IsXY it gives X, Y, Y 2, NN.
			int nColsCount = _ctConfig.RequiredSeriesCount -
				(_ctConfig.IsXY ? 1 : 0);

			try
			{
				DataGridTableStyle tsDataPoints = new DataGridTableStyle();
				

				DataGridColumnStyle csColumn = new DataGridTextBoxColumn();
				// X column
				if(_ctConfig.IsXY)
				{
					_dataTable.Columns.Add("X", typeof(double));
					csColumn.Width = 40;
					csColumn.HeaderText = "X";
				}
				else
				{
					_dataTable.Columns.Add("X", typeof(string));
					csColumn.Width = 80;
					csColumn.HeaderText = "X (Name)";
				}
				csColumn.MappingName = "X";
				tsDataPoints.GridColumnStyles.Add(csColumn);

				for (int i=0; i<nColsCount; i++)
				{
					string sColName = string.Empty;
					sColName = "Y";
					if (i>0)
						sColName += " " + (i+1).ToString();
					_dataTable.Columns.Add(sColName, typeof(double));

					csColumn = new DataGridTextBoxColumn();
					csColumn.Width = 40;
					csColumn.HeaderText = sColName;
					csColumn.MappingName = sColName;
					tsDataPoints.GridColumnStyles.Add(csColumn);
				}

				// Zero-width read-only NN column holds each row's index into _cs.Points and links
				// the row to its point.
				_dataTable.Columns.Add("NN", typeof(int)).ReadOnly = false;
				csColumn = new DataGridTextBoxColumn();
				csColumn.Width = 0;
				csColumn.MappingName = "NN";
				csColumn.ReadOnly = true;
				tsDataPoints.GridColumnStyles.Add(csColumn);
				
				for(int nRow=0; nRow<_cs.Points.Count; nRow++)
				{
					// Array layout is X, then nColsCount Y values, then NN.
					object[] rowValues = new object[nColsCount+2];
					DataPoint point = _cs.Points[nRow];
					if(_ctConfig.IsXY)
					{
						try
						{
							rowValues[0] = Convert.ToDouble(point.XValue);
						}
						catch
						{
							// An X value that won't convert to double shows as an empty cell.
							rowValues[0] = null;
						}
					}
					else
					{
						rowValues[0] = Convert.ToString(point.XValue);
					}

					for(int iCol=0; iCol<point.YValues.Length; iCol++)
					{
						// Y values beyond the grid's column count are not shown.
						if(iCol >= nColsCount)
							break;
						rowValues[iCol+1] = point.YValues[iCol];
					}
					rowValues[nColsCount+1] = nRow;
					_dataTable.Rows.Add(rowValues);
				}

				dataGridPointData.SetDataBinding(_dataTable, "");
				dataGridPointData.AllowSorting = false;
				tsDataPoints.MappingName = _dataTable.TableName;
				dataGridPointData.TableStyles.Clear();
				dataGridPointData.TableStyles.Add(tsDataPoints);
			}
			catch(Exception)
			{
				_dataTable.Clear();
				_dataTable.Columns.Clear();
				dataGridPointData.SetDataBinding(_dataTable, "");
				return;
			}
		}

		private void InitCurrentChartType(ChartTypeDescriptor typeDesc)
		{
			// Refills only when the wizard type differs from the last fill, so repeated calls keep
			// the current combo contents.
			if(_ideaOfChartType == typeDesc.WizardType)
				return;
			System.Collections.ArrayList spts = ChartTypeDescriptor.GetCompatibleDescriptors( typeDesc.Category, typeDesc.Dimension, typeDesc.AxisKind);
			cboSeriesChartType.Items.Clear();
			foreach(ChartTypeDescriptor cty in spts)
			{
				cboSeriesChartType.Items.Add( cty);
			}
			_ideaOfChartType = typeDesc.WizardType;
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter (e);

			// Re-checks the wizard's current chart type each time focus enters the page.
			InitCurrentChartType(_owner.CurrentChartTypeDesc);
		}

		protected void OnPointDataColumnChanged(object sender, System.Data.DataColumnChangeEventArgs args)
		{
			int nColIndex = _dataTable.Columns.IndexOf(args.Column);

			// A row typed into the grid has no NN yet, so its first edit appends a new DataPoint
			// and stores the index Points.Add returns.
			if (args.Row["NN"] is System.DBNull)
				args.Row["NN"] = _cs.Points.Add(new DataPoint());

			int nColsCount = _ctConfig.RequiredSeriesCount -
				(_ctConfig.IsXY ? 1 : 0);

			// Skips the NN column itself, index nColsCount+1, including the renumbering done in
			// OnSeriesRowChanged.
			if(nColIndex > nColsCount)
				return;

			int nDataPoint = (int)args.Row["NN"];
			DataPoint point = _cs.Points[nDataPoint];

			double dValue=0;
			try
			{
				// A value that isn't a double leaves dValue at 0.
				dValue = (double)args.ProposedValue;
			}
			catch{}

			if(nColIndex==0)
			{
				if(_ctConfig.IsXY)
				{
					point.XValue = dValue;
				}
				else
				{
					point.XValue = (string)args.ProposedValue;
				}
				return;
			}
			// Grows the Y array when needed: editing Y 3 on a point with one Y value gives three
			// values, with the middle one 0.
			double[] vals = new double[System.Math.Max(point.YValues.Length, nColIndex)];
			for(int i=0; i<point.YValues.Length; i++)
				vals[i] = point.YValues[i];
			vals[nColIndex-1] = dValue;
			point.YValues = new DoubleArray(vals);
		}

		private void OnSeriesRowChanged(object sender, System.Data.DataRowChangeEventArgs args)
		{
			// Handles RowDeleting: it removes the row's point, then shifts later NN values down by
			// one so they still match point indices. For example, deleting NN 2 of five rows turns
			// 3 and 4 into 2 and 3. Failures are swallowed, such as a new row that has no NN yet.
			try
			{
				int iDataPoint = (int)args.Row["NN"];
				DataPoint dp = _cs.Points[iDataPoint];
				_cs.Points.Remove(dp);

				// Перенумеровка строк сохраненных пользователем данных
				System.Data.DataRow[] rows = _dataTable.Select("NN > " + iDataPoint, "NN asc");
				foreach(System.Data.DataRow row in rows)
				{
					row["NN"] = (int)row["NN"] - 1;
				}
			}
			catch{}
		}

		private void seriesColEdit_SelectionChange(object newSelection)
		{
			_cs = newSelection as Series;
			this.tabControl1.Enabled = true;
			// The grid and series editors are enabled only when the selection is a Series.
			this.dataGridPointData.Enabled = this.pnlSeries.Enabled = !(_cs==null);
			if(_cs==null)
			{
				_ctConfig = null;
				_Strange = true;
			}
			else
			{
				_inSelectChange = true;
				this.tabPageCommon.SuspendLayout();
				_ctConfig = _cs.ChartConfig;
				this.textBoxSeriesName.Text = _cs.Name;
				ChartTypeDescriptor cty = ChartTypeDescriptor.FromSeries(_cs);
				if(this.cboSeriesChartType.Items.Contains( cty))
					cboSeriesChartType.SelectedItem = cty;
				else
					this.cboSeriesChartType.SelectedIndex = -1;
				
				// Rebinding is skipped when the new series has the same chart type as the last one
				// bound.
				if(_panelsType != _cs.Type)
				{
					DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.BindPanels(_owner.PreviewControl, _ctConfig, _innerDSPanels);
					_panelsType = _cs.Type;
				}
				DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.FillPanels(_ctConfig, _cs, _innerDSPanels);
				UpdateDSTabIsActive();
				// Rebuilds the grid only if its tab is showing; otherwise marks it stale for the
				// next tab switch.
				if(this.tabControl1.SelectedTab == this.tabPagePointData)
				{
					RefreshPointData();
				}
				else
				{
					_Strange = true;
				}
				
				this.tabPageCommon.ResumeLayout(true);
				_inSelectChange = false;
			}
		}
		
		private void OnSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Performs the grid rebuild postponed by a selection or data-source change.
			if(_Strange)
			{
				RefreshPointData();
				_Strange = false;
			}
		}

		private void UpdateDSTabIsActive()
		{
			// The series counts as data-bound when either ValueMemberX or ValueMembersY is
			// non-empty.
			bool active = !(_cs.ValueMemberX == string.Empty) && _cs.ValueMemberX!=null ||
				!(_cs.ValueMembersY == string.Empty) && _cs.ValueMembersY != null;

			// A bound series gets an empty, disabled grid tab, and the view moves off that tab if
			// it is showing. An unbound series gets the tab re-enabled and marked stale. Nothing
			// changes when the tab already matches.
			if(active && this.tabPagePointData.Enabled)
			{
				if(this.tabControl1.SelectedTab == this.tabPagePointData)
					this.tabControl1.SelectedTab = this.tabPageCommon;
				_dataTable.Clear();
				_dataTable.Columns.Clear();
				dataGridPointData.SetDataBinding(_dataTable, "");
				this.tabPagePointData.Enabled = false;
				this.tabControl1.Invalidate();

			}
			else if(!active && !this.tabPagePointData.Enabled)
			{
				_Strange = true;
				this.tabPagePointData.Enabled = true;
				this.tabControl1.Invalidate();
			}
		}

		private void OnSeriesNameValidated(object sender, System.EventArgs e)
		{
			if(_cs.Name!=this.textBoxSeriesName.Text)
			{
				_cs.Name= this.textBoxSeriesName.Text;
				// Lets the collection editor show the new name.
				seriesColEdit.ReplaceItem(_cs);
			}
		}

		private void DataBind(object sender, System.EventArgs e)
		{
			// Each binding combo's Validated writes all five panels back into the series.
			if(_cs != null)
			{
				DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.ApplyPanels(_cs, _ctConfig, _innerDSPanels);
			}
		}
		
		private System.Drawing.Color GetNewPointLineColor()
		{
			// Cycles Red, Blue, Green, Yellow; the index starts at -1, so the first call gives Red
			// and the fifth wraps to Red.
			if((++_iNextColorIndex) >= s_CrewColors.Length)
				_iNextColorIndex=0;
			return s_CrewColors[_iNextColorIndex];
		}
		static System.Drawing.Color [] s_CrewColors = new System.Drawing.Color[]
		{System.Drawing.Color.Red,
			 System.Drawing.Color.Blue,
			 System.Drawing.Color.Green,
			 System.Drawing.Color.Yellow};
		int _iNextColorIndex = -1;
		
		private void Series_AddButtonClick(out object newItem)
		{
			// Adding
			SharpGraph chart = _owner.PreviewControl;
			// New series gets the next free "Series" name, the first chart area and legend, and
			// the wizard's current chart type.
			Series series = new Series();
			series.Name = Designer.EditorHelpers.GetNextItemName( "Series", seriesColEdit);
			series.Visible = true;
			series.ChartArea = chart.ChartAreas[0];
			series.Legend = chart.Legends[0];
			series.Backdrop = null;
			_owner.CurrentChartTypeDesc.ApplyTo( series);
			// Doughnut types take the chart's palette; every other type gets none.
			series.ColorPalette = (series.Type == ChartType.Doughnut ||
				series.Type == ChartType.Doughnut3D) ?
				chart.ColorPalette :
				ColorPalette.None;
			ChartTypeConfig ctConfig = series.ChartConfig;
			foreach(KeyValuePair prop in ctConfig.PropertiesTypes)
			{
				// The property named after CustomPropertyType.Line gets a solid 2-point line in
				// the next cycle color.
				if(((string)prop.Key) == ((System.Enum)CustomPropertyType.Line).ToString())
				{
					DataDynamics.ActiveReports.Chart.Graphics.Line lineColor = new DataDynamics.ActiveReports.Chart.Graphics.Line();
					lineColor.Color = GetNewPointLineColor();
					lineColor.Style = DataDynamics.ActiveReports.Chart.Graphics.LineStyle.Solid;
					lineColor.Weight = (float)2.0;
					series.Properties[((string)prop.Key)]=lineColor;
					continue;
				}
				// Any other Line-typed property gets a black 1-point line.
				if(((System.Type)prop.Value) == typeof(DataDynamics.ActiveReports.Chart.Graphics.Line))
				{
					DataDynamics.ActiveReports.Chart.Graphics.Line lineColor = new DataDynamics.ActiveReports.Chart.Graphics.Line();
					lineColor.Color = Color.Black;
					lineColor.Weight = (float)1.0;
					series.Properties[((string)prop.Key)]=lineColor;
					continue;
				}
			}
			
			newItem = series;
		}

		private void OnSeriesTypeChanged(object sender, System.EventArgs e)
		{
			// Ignores the change caused by seriesColEdit_SelectionChange, and an index of -1 when
			// the series' type is not in the list.
			if(_inSelectChange)
				return;
            if (this.cboSeriesChartType.SelectedIndex >= 0)
            {

                ((ChartTypeDescriptor)this.cboSeriesChartType.SelectedItem).ApplyTo(_cs);
                _ctConfig = _cs.ChartConfig;
                if(_panelsType != _cs.Type)
                {
                    DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.BindPanels(_owner.PreviewControl, _ctConfig, _innerDSPanels);
                    _panelsType = _cs.Type;
                }
                DataDynamics.ActiveReports.Chart.Designer.DataMemberBinding.FillPanels(_ctConfig, _cs, _innerDSPanels);
            }
		}

		private void OnDSLoad(object sender, System.EventArgs e)
		{
		}
	}
}

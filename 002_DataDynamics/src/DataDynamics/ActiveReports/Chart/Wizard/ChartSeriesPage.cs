/*
 * Edits the series of the wizard's chart preview. A collection editor lists the preview's series,
 * and selecting one fills the name box, the chart-type combo, up to five binding rows and a data
 * points grid. The grid is backed by a DataTable whose hidden NN column holds each row's index
 * into the series points, and column-change and row-deleting handlers write grid edits back into
 * those points. The WizardForm setter has to run before the page is entered, because OnEnter and
 * other handlers dereference wizardForm. The grid is rebuilt lazily: a stale flag is set and the
 * tab change handler rebuilds it.
 */
namespace DataDynamics.ActiveReports.Chart.Wizard
{
	#region Using Directivies
	using System;
	using System.Data;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.Serialization;
	using System.Collections;

	using DataDynamics.ActiveReports.Design;
	using DataDynamics.ActiveReports.Chart.Designer;
	#endregion

	internal class ChartSeriesPage : System.Windows.Forms.UserControl, IEditorForm
	{
		#region Controls
		private TabControlEx m_TabControl;
		private System.Windows.Forms.TabPage tabPageCommon;
		private System.Windows.Forms.TabPage tabPagePointData;
		private System.Windows.Forms.DataGrid dataGridPointData;
		private System.Windows.Forms.ToolTip toolTip;

		private YaPanel pnlSeriesDetail;
		private Label labelVerticalGap2;
		private YaPanel pnlDataSource;
		private DataSourceEdit dsEdit;
		private Panel pnlFill;
		private Panel pnlSeries;
		private Label lblSplit1 ;
		private YaPanel pnlSeriesCollection;
		private YaPanel panelDataBinding;
		private Label labelSeriesName;
		private TextBox textBoxSeriesName;
		private Label lblSeriesChartType;
		private ComboBox cboSeriesChartType;
		private IContainer components;
		private CollectionEditor seriesColEdit;
		private Label lblVSep;
		private Label lblSplit2;
		private Panel panelDataBindContainer;
		private Panel panelBind1;
		private ComboBox comboBoxBind1;
		private Label labelBindValue1;
		private Panel panelBind2;
		private ComboBox comboBoxBind2;
		private Label labelBindValue2;
		private Panel panelBind3;
		private ComboBox comboBoxBind3;
		private Label labelBindValue3;
		private Panel panelBind4;
		private ComboBox comboBoxBind4;
		private Label labelBindValue4;
		private Panel panelBind5;
		private ComboBox comboBoxBind5;
		private Label labelBindValue5;
		#endregion

		#region Fields
		private WizardForm wizardForm = null;
		private Series series = null;
		private ChartTypeConfig chartConfig = null;
		private System.Data.DataTable pointData = null;
		/// <summary>
		/// True when the points grid is out of date; OnTabControlIndexChanged rebuilds the grid and
		/// clears it.
		/// </summary>
		bool _tabPointData = false;
		/// <summary>
		/// One entry per binding row (panel, label, combo), built in the constructor in order 1 to
		/// 5.
		/// </summary>
		Utils.SeriesComboBoxIndexer[] boundIndexers = null;
		/// <summary>
		/// Both previous-value fields start as -1 cast to the enum and are compared with later
		/// values to detect a change of type.
		/// </summary>
		ChartType _prevChartType = (ChartType)(-1);
		ChartTypeDescType _prevChartTypeDesc = (ChartTypeDescType)(-1);
		/// <summary>
		/// Width of the X column in XY mode and of every Y column; the non-XY X column uses 80
		/// instead.
		/// </summary>
		const int ColumnWidth = 40;
		/// <summary>
		/// Raised while a selection is loaded so that programmatic combo changes do not reconfigure
		/// the series.
		/// </summary>
		bool m_bUpdateChartType = false;

		/// <summary>
		/// Cycled by GetNextColor; the index starts at -1 so the first call returns Red.
		/// </summary>
		Color[] m_colors = new Color[] { Color.Red, Color.Blue, Color.Green, Color.Yellow };
		int m_nLastColorIndex = -1;
		#endregion

		#region Constructor

		public ChartSeriesPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			boundIndexers = new Utils.SeriesComboBoxIndexer[]
			{
				new Utils.SeriesComboBoxIndexer(panelBind1, labelBindValue1, comboBoxBind1),
				new Utils.SeriesComboBoxIndexer(panelBind2, labelBindValue2, comboBoxBind2),
				new Utils.SeriesComboBoxIndexer(panelBind3, labelBindValue3, comboBoxBind3),
				new Utils.SeriesComboBoxIndexer(panelBind4, labelBindValue4, comboBoxBind4),
				new Utils.SeriesComboBoxIndexer(panelBind5, labelBindValue5, comboBoxBind5)
			};

			// All binding rows start hidden.
			foreach(Utils.SeriesComboBoxIndexer bi in boundIndexers)
				bi.Parent.Visible = false;

			pointData = new DataTable("PointData");
			// Grid edits and deletions flow back into the selected series through these two
			// handlers.
			pointData.ColumnChanged += new DataColumnChangeEventHandler(OnColumnChanged);
			pointData.RowDeleting += new DataRowChangeEventHandler(OnRowDeleting);
			// Stays disabled until the first selection change enables it.
			m_TabControl.Enabled = false;
		}

		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null) components.Dispose();
			base.Dispose( disposing );
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Designer layout; the bind combos and the name box commit their values on Validated, not
		/// on each keystroke.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_TabControl = new DataDynamics.ActiveReports.Chart.Designer.TabControlEx();
			this.tabPageCommon = new System.Windows.Forms.TabPage();
			this.pnlFill = new System.Windows.Forms.Panel();
			this.pnlSeriesCollection = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.seriesColEdit = new DataDynamics.ActiveReports.Chart.Designer.CollectionEditor();
			this.lblVSep = new System.Windows.Forms.Label();
			this.pnlSeries = new System.Windows.Forms.Panel();
			this.panelDataBinding = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.panelDataBindContainer = new System.Windows.Forms.Panel();
			this.panelBind1 = new System.Windows.Forms.Panel();
			this.comboBoxBind1 = new DataDynamics.ActiveReports.Chart.Designer.ComboBoxEx();
			this.labelBindValue1 = new System.Windows.Forms.Label();
			this.panelBind4 = new System.Windows.Forms.Panel();
			this.comboBoxBind4 = new DataDynamics.ActiveReports.Chart.Designer.ComboBoxEx();
			this.labelBindValue4 = new System.Windows.Forms.Label();
			this.panelBind3 = new System.Windows.Forms.Panel();
			this.comboBoxBind3 = new DataDynamics.ActiveReports.Chart.Designer.ComboBoxEx();
			this.labelBindValue3 = new System.Windows.Forms.Label();
			this.panelBind2 = new System.Windows.Forms.Panel();
			this.comboBoxBind2 = new DataDynamics.ActiveReports.Chart.Designer.ComboBoxEx();
			this.labelBindValue2 = new System.Windows.Forms.Label();
			this.panelBind5 = new System.Windows.Forms.Panel();
			this.comboBoxBind5 = new DataDynamics.ActiveReports.Chart.Designer.ComboBoxEx();
			this.labelBindValue5 = new System.Windows.Forms.Label();
			this.lblSplit1 = new System.Windows.Forms.Label();
			this.pnlSeriesDetail = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.cboSeriesChartType = new DataDynamics.ActiveReports.Chart.Designer.ComboBoxEx();
			this.textBoxSeriesName = new DataDynamics.ActiveReports.Chart.Designer.TextBoxEx();
			this.labelSeriesName = new System.Windows.Forms.Label();
			this.lblSeriesChartType = new System.Windows.Forms.Label();
			this.labelVerticalGap2 = new System.Windows.Forms.Label();
			this.lblSplit2 = new System.Windows.Forms.Label();
			this.pnlDataSource = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.dsEdit = new DataDynamics.ActiveReports.Chart.Wizard.DataSourceEdit();
			this.tabPagePointData = new System.Windows.Forms.TabPage();
			this.dataGridPointData = new System.Windows.Forms.DataGrid();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_TabControl.SuspendLayout();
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
			// m_TabControl
			// 
			this.m_TabControl.BackgroundColor = System.Drawing.Color.AliceBlue;
			this.m_TabControl.Controls.Add(this.tabPageCommon);
			this.m_TabControl.Controls.Add(this.tabPagePointData);
			this.m_TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TabControl.HotTrackColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(165)), ((System.Byte)(224)));
			this.m_TabControl.ItemHightLightedBackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(225)), ((System.Byte)(252)));
			this.m_TabControl.Location = new System.Drawing.Point(0, 0);
			this.m_TabControl.Name = "tabControl1";
			this.m_TabControl.ItemSelectedBackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(45)), ((System.Byte)(150)));
			this.m_TabControl.SelectedIndex = 0;
			this.m_TabControl.Size = new System.Drawing.Size(352, 412);
			this.m_TabControl.TabIndex = 0;
			this.m_TabControl.TextColor = System.Drawing.Color.Black;
			this.m_TabControl.SelectedIndexChanged += new System.EventHandler(this.OnTabControlIndexChanged);
			// 
			// tabPageCommon
			// 
			this.tabPageCommon.AutoScroll = true;
			this.tabPageCommon.BackColor = System.Drawing.Color.AliceBlue;
			this.tabPageCommon.Controls.Add(this.pnlFill);
			this.tabPageCommon.Controls.Add(this.labelVerticalGap2);
			this.tabPageCommon.Controls.Add(this.lblSplit2);
			this.tabPageCommon.Controls.Add(this.pnlDataSource);
			this.tabPageCommon.DockPadding.All = 4;
			this.tabPageCommon.Location = new System.Drawing.Point(4, 25);
			this.tabPageCommon.Name = "tabPageCommon";
			this.tabPageCommon.Size = new System.Drawing.Size(344, 383);
			this.tabPageCommon.TabIndex = 0;
			this.tabPageCommon.Text = "Series Settings";
			// 
			// pnlFill
			// 
			this.pnlFill.Controls.Add(this.pnlSeriesCollection);
			this.pnlFill.Controls.Add(this.lblVSep);
			this.pnlFill.Controls.Add(this.pnlSeries);
			this.pnlFill.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlFill.Location = new System.Drawing.Point(4, 56);
			this.pnlFill.Name = "pnlFill";
			this.pnlFill.Size = new System.Drawing.Size(336, 319);
			this.pnlFill.TabIndex = 7;
			// 
			// pnlSeriesCollection
			// 
			this.pnlSeriesCollection.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.pnlSeriesCollection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlSeriesCollection.BorderWidth = 1;
			this.pnlSeriesCollection.Controls.Add(this.seriesColEdit);
			this.pnlSeriesCollection.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSeriesCollection.EndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.pnlSeriesCollection.Expandable = false;
			this.pnlSeriesCollection.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.pnlSeriesCollection.Location = new System.Drawing.Point(0, 0);
			this.pnlSeriesCollection.Name = "pnlSeriesCollection";
			this.pnlSeriesCollection.PanelType = DataDynamics.ActiveReports.Chart.Designer.PanelType.KaxamaBlue;
			this.pnlSeriesCollection.Size = new System.Drawing.Size(100, 319);
			this.pnlSeriesCollection.StartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.pnlSeriesCollection.TabIndex = 0;
			this.pnlSeriesCollection.TabStop = false;
			this.pnlSeriesCollection.Text = "Series";
			this.pnlSeriesCollection.UpDownBackColor = System.Drawing.Color.White;
			this.pnlSeriesCollection.UpDownFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			// 
			// seriesColEdit
			// 
			this.seriesColEdit.BackColor = System.Drawing.SystemColors.Control;
			this.seriesColEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.seriesColEdit.SelList = null;
			this.seriesColEdit.Location = new System.Drawing.Point(1, 18);
			this.seriesColEdit.Name = "seriesColEdit";
			this.seriesColEdit.SelectedItem = null;
			this.seriesColEdit.Size = new System.Drawing.Size(98, 300);
			this.seriesColEdit.TabIndex = 0;
			this.seriesColEdit.ItemAdd += new DataDynamics.ActiveReports.Chart.Designer.CollectionEditor.CollectionEditorItemEventHandler(this.OnItemAdd);
			this.seriesColEdit.SelectionChange += new DataDynamics.ActiveReports.Chart.Designer.CollectionEditor.CollectionEditorSelectionChangeHandler(this.OnSeriesListCtrlSelectionChange);
			// 
			// lblVSep
			// 
			this.lblVSep.Dock = System.Windows.Forms.DockStyle.Right;
			this.lblVSep.Location = new System.Drawing.Point(100, 0);
			this.lblVSep.Name = "lblVSep";
			this.lblVSep.Size = new System.Drawing.Size(4, 319);
			this.lblVSep.TabIndex = 4;
			// 
			// pnlSeries
			// 
			this.pnlSeries.Controls.Add(this.panelDataBinding);
			this.pnlSeries.Controls.Add(this.lblSplit1);
			this.pnlSeries.Controls.Add(this.pnlSeriesDetail);
			this.pnlSeries.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlSeries.Location = new System.Drawing.Point(104, 0);
			this.pnlSeries.Name = "pnlSeries";
			this.pnlSeries.Size = new System.Drawing.Size(232, 319);
			this.pnlSeries.TabIndex = 2;
			// 
			// panelDataBinding
			// 
			this.panelDataBinding.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.panelDataBinding.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelDataBinding.BorderWidth = 1;
			this.panelDataBinding.Controls.Add(this.panelDataBindContainer);
			this.panelDataBinding.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelDataBinding.EndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.panelDataBinding.Expandable = false;
			this.panelDataBinding.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.panelDataBinding.Location = new System.Drawing.Point(0, 88);
			this.panelDataBinding.Name = "panelDataBinding";
			this.panelDataBinding.PanelType = DataDynamics.ActiveReports.Chart.Designer.PanelType.KaxamaBlue;
			this.panelDataBinding.Size = new System.Drawing.Size(232, 231);
			this.panelDataBinding.StartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.panelDataBinding.TabIndex = 2;
			this.panelDataBinding.TabStop = false;
			this.panelDataBinding.Text = "Data Binding";
			this.panelDataBinding.UpDownBackColor = System.Drawing.Color.White;
			this.panelDataBinding.UpDownFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			// 
			// panelDataBindContainer
			// 
			this.panelDataBindContainer.AutoScroll = true;
			this.panelDataBindContainer.Controls.Add(this.panelBind1);
			this.panelDataBindContainer.Controls.Add(this.panelBind4);
			this.panelDataBindContainer.Controls.Add(this.panelBind3);
			this.panelDataBindContainer.Controls.Add(this.panelBind2);
			this.panelDataBindContainer.Controls.Add(this.panelBind5);
			this.panelDataBindContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelDataBindContainer.Location = new System.Drawing.Point(1, 18);
			this.panelDataBindContainer.Name = "panelDataBindContainer";
			this.panelDataBindContainer.Size = new System.Drawing.Size(230, 212);
			this.panelDataBindContainer.TabIndex = 0;
			// 
			// panelBind1
			// 
			this.panelBind1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelBind1.Controls.Add(this.comboBoxBind1);
			this.panelBind1.Controls.Add(this.labelBindValue1);
			this.panelBind1.Location = new System.Drawing.Point(4, 8);
			this.panelBind1.Name = "panelBind1";
			this.panelBind1.Size = new System.Drawing.Size(222, 24);
			this.panelBind1.TabIndex = 4;
			// 
			// comboBoxBind1
			// 
			this.comboBoxBind1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxBind1.Location = new System.Drawing.Point(80, 0);
			this.comboBoxBind1.Name = "comboBoxBind1";
			this.comboBoxBind1.Size = new System.Drawing.Size(142, 21);
			this.comboBoxBind1.TabIndex = 1;
			this.comboBoxBind1.Text = "comboBox1";
			this.comboBoxBind1.Validated += new System.EventHandler(this.OnSeriesBindingChange);
			// 
			// labelBindValue1
			// 
			this.labelBindValue1.Location = new System.Drawing.Point(0, 4);
			this.labelBindValue1.Name = "labelBindValue1";
			this.labelBindValue1.Size = new System.Drawing.Size(80, 16);
			this.labelBindValue1.TabIndex = 0;
			this.labelBindValue1.Text = "value name";
			// 
			// panelBind4
			// 
			this.panelBind4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelBind4.Controls.Add(this.comboBoxBind4);
			this.panelBind4.Controls.Add(this.labelBindValue4);
			this.panelBind4.Location = new System.Drawing.Point(4, 80);
			this.panelBind4.Name = "panelBind4";
			this.panelBind4.Size = new System.Drawing.Size(222, 24);
			this.panelBind4.TabIndex = 7;
			// 
			// comboBoxBind4
			// 
			this.comboBoxBind4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxBind4.Location = new System.Drawing.Point(80, 0);
			this.comboBoxBind4.Name = "comboBoxBind4";
			this.comboBoxBind4.Size = new System.Drawing.Size(142, 21);
			this.comboBoxBind4.TabIndex = 1;
			this.comboBoxBind4.Text = "comboBox1";
			this.comboBoxBind4.Validated += new System.EventHandler(this.OnSeriesBindingChange);
			// 
			// labelBindValue4
			// 
			this.labelBindValue4.Location = new System.Drawing.Point(0, 4);
			this.labelBindValue4.Name = "labelBindValue4";
			this.labelBindValue4.Size = new System.Drawing.Size(80, 16);
			this.labelBindValue4.TabIndex = 0;
			this.labelBindValue4.Text = "value name";
			// 
			// panelBind3
			// 
			this.panelBind3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelBind3.Controls.Add(this.comboBoxBind3);
			this.panelBind3.Controls.Add(this.labelBindValue3);
			this.panelBind3.Location = new System.Drawing.Point(4, 56);
			this.panelBind3.Name = "panelBind3";
			this.panelBind3.Size = new System.Drawing.Size(222, 24);
			this.panelBind3.TabIndex = 6;
			// 
			// comboBoxBind3
			// 
			this.comboBoxBind3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxBind3.Location = new System.Drawing.Point(80, 0);
			this.comboBoxBind3.Name = "comboBoxBind3";
			this.comboBoxBind3.Size = new System.Drawing.Size(142, 21);
			this.comboBoxBind3.TabIndex = 1;
			this.comboBoxBind3.Text = "comboBox1";
			this.comboBoxBind3.Validated += new System.EventHandler(this.OnSeriesBindingChange);
			// 
			// labelBindValue3
			// 
			this.labelBindValue3.Location = new System.Drawing.Point(0, 4);
			this.labelBindValue3.Name = "labelBindValue3";
			this.labelBindValue3.Size = new System.Drawing.Size(80, 16);
			this.labelBindValue3.TabIndex = 0;
			this.labelBindValue3.Text = "value name";
			// 
			// panelBind2
			// 
			this.panelBind2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelBind2.Controls.Add(this.comboBoxBind2);
			this.panelBind2.Controls.Add(this.labelBindValue2);
			this.panelBind2.Location = new System.Drawing.Point(4, 32);
			this.panelBind2.Name = "panelBind2";
			this.panelBind2.Size = new System.Drawing.Size(222, 24);
			this.panelBind2.TabIndex = 5;
			// 
			// comboBoxBind2
			// 
			this.comboBoxBind2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxBind2.Location = new System.Drawing.Point(80, 0);
			this.comboBoxBind2.Name = "comboBoxBind2";
			this.comboBoxBind2.Size = new System.Drawing.Size(142, 21);
			this.comboBoxBind2.TabIndex = 1;
			this.comboBoxBind2.Text = "comboBox1";
			this.comboBoxBind2.Validated += new System.EventHandler(this.OnSeriesBindingChange);
			// 
			// labelBindValue2
			// 
			this.labelBindValue2.Location = new System.Drawing.Point(0, 4);
			this.labelBindValue2.Name = "labelBindValue2";
			this.labelBindValue2.Size = new System.Drawing.Size(80, 16);
			this.labelBindValue2.TabIndex = 0;
			this.labelBindValue2.Text = "value name";
			// 
			// panelBind5
			// 
			this.panelBind5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelBind5.Controls.Add(this.comboBoxBind5);
			this.panelBind5.Controls.Add(this.labelBindValue5);
			this.panelBind5.Location = new System.Drawing.Point(4, 104);
			this.panelBind5.Name = "panelBind5";
			this.panelBind5.Size = new System.Drawing.Size(222, 24);
			this.panelBind5.TabIndex = 7;
			// 
			// comboBoxBind5
			// 
			this.comboBoxBind5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxBind5.Location = new System.Drawing.Point(80, 0);
			this.comboBoxBind5.Name = "comboBoxBind5";
			this.comboBoxBind5.Size = new System.Drawing.Size(142, 21);
			this.comboBoxBind5.TabIndex = 1;
			this.comboBoxBind5.Text = "comboBox1";
			this.comboBoxBind5.Validated += new System.EventHandler(this.OnSeriesBindingChange);
			// 
			// labelBindValue5
			// 
			this.labelBindValue5.Location = new System.Drawing.Point(0, 4);
			this.labelBindValue5.Name = "labelBindValue5";
			this.labelBindValue5.Size = new System.Drawing.Size(80, 16);
			this.labelBindValue5.TabIndex = 0;
			this.labelBindValue5.Text = "value name";
			// 
			// lblSplit1
			// 
			this.lblSplit1.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblSplit1.Location = new System.Drawing.Point(0, 84);
			this.lblSplit1.Name = "lblSplit1";
			this.lblSplit1.Size = new System.Drawing.Size(232, 4);
			this.lblSplit1.TabIndex = 5;
			// 
			// pnlSeriesDetail
			// 
			this.pnlSeriesDetail.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.pnlSeriesDetail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlSeriesDetail.BorderWidth = 1;
			this.pnlSeriesDetail.Controls.Add(this.cboSeriesChartType);
			this.pnlSeriesDetail.Controls.Add(this.textBoxSeriesName);
			this.pnlSeriesDetail.Controls.Add(this.labelSeriesName);
			this.pnlSeriesDetail.Controls.Add(this.lblSeriesChartType);
			this.pnlSeriesDetail.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlSeriesDetail.EndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.pnlSeriesDetail.Expandable = false;
			this.pnlSeriesDetail.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.pnlSeriesDetail.Location = new System.Drawing.Point(0, 0);
			this.pnlSeriesDetail.Name = "pnlSeriesDetail";
			this.pnlSeriesDetail.PanelType = DataDynamics.ActiveReports.Chart.Designer.PanelType.KaxamaBlue;
			this.pnlSeriesDetail.Size = new System.Drawing.Size(232, 84);
			this.pnlSeriesDetail.StartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.pnlSeriesDetail.TabIndex = 0;
			this.pnlSeriesDetail.TabStop = false;
			this.pnlSeriesDetail.Text = "Series Properties";
			this.pnlSeriesDetail.UpDownBackColor = System.Drawing.Color.White;
			this.pnlSeriesDetail.UpDownFont = new System.Drawing.Font("Tahoma", 8F);
			// 
			// cboSeriesChartType
			// 
			this.cboSeriesChartType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cboSeriesChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSeriesChartType.Location = new System.Drawing.Point(80, 52);
			this.cboSeriesChartType.Name = "cboSeriesChartType";
			this.cboSeriesChartType.Size = new System.Drawing.Size(148, 21);
			this.cboSeriesChartType.TabIndex = 3;
			this.toolTip.SetToolTip(this.cboSeriesChartType, "Choose Series Chart Type");
			this.cboSeriesChartType.SelectedIndexChanged += new System.EventHandler(this.OnCbo_SeriesChartType_SelChange);
			// 
			// textBoxSeriesName
			// 
			this.textBoxSeriesName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxSeriesName.Location = new System.Drawing.Point(80, 28);
			this.textBoxSeriesName.Name = "textBoxSeriesName";
			this.textBoxSeriesName.Size = new System.Drawing.Size(148, 21);
			this.textBoxSeriesName.TabIndex = 1;
			this.textBoxSeriesName.Text = "";
			this.toolTip.SetToolTip(this.textBoxSeriesName, "Series name");
			this.textBoxSeriesName.Validated += new System.EventHandler(this.OnSeriesNameChange);
			// 
			// labelSeriesName
			// 
			this.labelSeriesName.Location = new System.Drawing.Point(4, 28);
			this.labelSeriesName.Name = "labelSeriesName";
			this.labelSeriesName.Size = new System.Drawing.Size(76, 20);
			this.labelSeriesName.TabIndex = 0;
			this.labelSeriesName.Text = "Name:";
			this.labelSeriesName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSeriesChartType
			// 
			this.lblSeriesChartType.Location = new System.Drawing.Point(4, 52);
			this.lblSeriesChartType.Name = "lblSeriesChartType";
			this.lblSeriesChartType.Size = new System.Drawing.Size(76, 20);
			this.lblSeriesChartType.TabIndex = 2;
			this.lblSeriesChartType.Text = "Chart Type:";
			this.lblSeriesChartType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelVerticalGap2
			// 
			this.labelVerticalGap2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelVerticalGap2.Location = new System.Drawing.Point(4, 375);
			this.labelVerticalGap2.Name = "labelVerticalGap2";
			this.labelVerticalGap2.Size = new System.Drawing.Size(336, 4);
			this.labelVerticalGap2.TabIndex = 2;
			// 
			// lblSplit2
			// 
			this.lblSplit2.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblSplit2.Location = new System.Drawing.Point(4, 52);
			this.lblSplit2.Name = "lblSplit2";
			this.lblSplit2.Size = new System.Drawing.Size(336, 4);
			this.lblSplit2.TabIndex = 1;
			// 
			// pnlDataSource
			// 
			this.pnlDataSource.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.pnlDataSource.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlDataSource.BorderWidth = 1;
			this.pnlDataSource.Controls.Add(this.dsEdit);
			this.pnlDataSource.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlDataSource.EndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.pnlDataSource.Expandable = false;
			this.pnlDataSource.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.pnlDataSource.Location = new System.Drawing.Point(4, 4);
			this.pnlDataSource.Name = "pnlDataSource";
			this.pnlDataSource.PanelType = DataDynamics.ActiveReports.Chart.Designer.PanelType.KaxamaBlue;
			this.pnlDataSource.Size = new System.Drawing.Size(336, 48);
			this.pnlDataSource.StartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.pnlDataSource.TabIndex = 0;
			this.pnlDataSource.TabStop = false;
			this.pnlDataSource.Text = "Data Source";
			this.pnlDataSource.UpDownBackColor = System.Drawing.Color.White;
			this.pnlDataSource.UpDownFont = new System.Drawing.Font("Tahoma", 8F);
			// 
			// dsEdit
			// 
			this.dsEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dsEdit.DockPadding.All = 2;
			this.dsEdit.Location = new System.Drawing.Point(4, 21);
			this.dsEdit.Name = "dsEdit";
			this.dsEdit.Size = new System.Drawing.Size(328, 24);
			this.dsEdit.TabIndex = 0;
			this.dsEdit.Load += new System.EventHandler(this.OnDatasourceLoad);
			// 
			// tabPagePointData
			// 
			this.tabPagePointData.BackColor = System.Drawing.Color.AliceBlue;
			this.tabPagePointData.Controls.Add(this.dataGridPointData);
			this.tabPagePointData.Location = new System.Drawing.Point(4, 25);
			this.tabPagePointData.Name = "tabPagePointData";
			this.tabPagePointData.Size = new System.Drawing.Size(344, 383);
			this.tabPagePointData.TabIndex = 1;
			this.tabPagePointData.Text = "Data Points";
			// 
			// dataGridPointData
			// 
			this.dataGridPointData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridPointData.BackgroundColor = System.Drawing.Color.AliceBlue;
			this.dataGridPointData.CaptionVisible = false;
			this.dataGridPointData.DataMember = "";
			this.dataGridPointData.FlatMode = true;
			this.dataGridPointData.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridPointData.Location = new System.Drawing.Point(4, 4);
			this.dataGridPointData.Name = "dataGridPointData";
			this.dataGridPointData.PreferredColumnWidth = 50;
			this.dataGridPointData.Size = new System.Drawing.Size(336, 376);
			this.dataGridPointData.TabIndex = 0;
			// 
			// ChartSeriesPage
			// 
			this.Controls.Add(this.m_TabControl);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ChartSeriesPage";
			this.Size = new System.Drawing.Size(352, 412);
			this.m_TabControl.ResumeLayout(false);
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
		#endregion

		#region IEditorForm Methods
		#region WizardForm
		public WizardForm WizardForm
		{
			set
			{
				wizardForm = value;
				SharpGraph preview =  wizardForm.PreviewControl;
				this.dsEdit.WizardForm = value;
				this.seriesColEdit.SelList = preview.Series;
				RefreshBindings( wizardForm.CurrentChartTypeDesc );
				if(seriesColEdit.ItemsCount>0)
				{
					// Cleared first so that assigning item 0 is a change from the previous
					// selection.
					seriesColEdit.SelectedItem = null;
					seriesColEdit.SelectedItem = seriesColEdit.SelList[0];
				}
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Skipped until a series is selected, since the binding rows depend on its chart config.
		/// </summary>
		public void OnDatasourceChanged()
		{
			if(series != null && chartConfig != null)
				Utils.SetSeriesDataMembers( wizardForm.PreviewControl, chartConfig, boundIndexers );
		}

		void UpdateDataPointsGrid()
		{
			// In XY mode one required value is the X column, so it is subtracted: XY with 2
			// required gives a single "Y" column, and non-XY with 3 gives "Y", "Y 2" and "Y 3".
			int nRequiredSeriesCount = (this.chartConfig.RequiredSeriesCount - (this.chartConfig.IsXY ? 1 : 0));
			pointData.Clear();
			pointData.Columns.Clear();
			// A disabled points tab gets an empty, column-less table bound.
			if(!tabPagePointData.Enabled)
			{
				dataGridPointData.SetDataBinding( pointData, "");
				return;
			}
			try
			{
				DataGridTableStyle dgtsPointData = new DataGridTableStyle();
				DataGridColumnStyle gcol = new DataGridTextBoxColumn();
				if(this.chartConfig.IsXY)
				{
					pointData.Columns.Add("X", typeof(double));
					gcol.Width = ColumnWidth;
					gcol.HeaderText = "X";
				}
				else
				{
					pointData.Columns.Add("X", typeof(string));
					gcol.Width = 80;
					gcol.HeaderText = "X (Name)";
				}
				gcol.MappingName = "X";
				dgtsPointData.GridColumnStyles.Add(gcol);
			
				for(int i=0;i<nRequiredSeriesCount;i++)
				{
					string sname = string.Empty;
					sname = "Y";
					if(i>0)
						sname += " " + (i+1).ToString();
					pointData.Columns.Add(sname, typeof(double));
					gcol = new DataGridTextBoxColumn();
					gcol.Width = ColumnWidth;
					gcol.HeaderText = sname;
					gcol.MappingName = sname;
					dgtsPointData.GridColumnStyles.Add(gcol);
				}
				// NN holds the point's index in series.Points; width 0 hides it and read-only
				// keeps it stable.
				pointData.Columns.Add("NN",typeof(System.Int32));
				gcol = new DataGridTextBoxColumn();
				gcol.Width = 0;
				gcol.MappingName = "NN";
				gcol.ReadOnly = true;
				dgtsPointData.GridColumnStyles.Add(gcol);

				for(int i=0;i<series.Points.Count;i++)
				{
					// Layout of each row: X, then nRequiredSeriesCount Y slots, then NN, hence the
					// extra 2.
					object[] vals = new object[nRequiredSeriesCount + 2];
					DataPoint dp = series.Points[i];
					if(this.chartConfig.IsXY)
						vals[0] = Convert.ToDouble(dp.XValue);
					else
						vals[0] = Convert.ToString(dp.XValue);
					// Points with fewer Y values leave the remaining slots null.
					for(int j=0;j<dp.YValues.Length && j < nRequiredSeriesCount;j++)
					{
						vals[j+1] = dp.YValues[j];
					}
					vals[(nRequiredSeriesCount) +1] = i;
					pointData.Rows.Add(vals);
				}
				
				dataGridPointData.SetDataBinding( pointData, "" );
				dataGridPointData.AllowSorting = false;
				
				dgtsPointData.MappingName = pointData.TableName;
				dataGridPointData.TableStyles.Clear();
				dataGridPointData.TableStyles.Add(dgtsPointData);
			}
			catch
			{
				pointData.Clear();
				pointData.Columns.Clear();
				dataGridPointData.SetDataBinding(pointData, "" );
			}
		}

		/// <summary>
		/// The combo is filled only when the wizard's chart type changes. Old items are removed
		/// before the new ones are added.
		/// </summary>
		void RefreshBindings(ChartTypeDesc typeDesc)
		{
			// Compares only the descriptor's m_type, so descriptors with the same type do not
			// refill the combo.
			if(_prevChartTypeDesc == typeDesc.m_type)
				return;

			ArrayList list = ChartTypeDesc.GetProjectedChartTypeDescs( typeDesc.m_kind, typeDesc.m_stacked, typeDesc.m_clustered );

			// add to the series chart types combo
			cboSeriesChartType.Items.Clear();
			foreach(ChartTypeDesc item in list)
				cboSeriesChartType.Items.Add ( item );
		
			_prevChartTypeDesc = typeDesc.m_type;

		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// Refilled on each entry so a chart type chosen on another wizard page takes effect
			// here.
			RefreshBindings(wizardForm.CurrentChartTypeDesc);
		}

		#region chart events
		protected void OnColumnChanged(object sender, DataColumnChangeEventArgs args)
		{
			int nCol = pointData.Columns.IndexOf(args.Column);
			// A row typed into the grid's new-row line has no NN yet; adding a DataPoint links it,
			// and the value Points.Add returns is stored and later used as the index. Writing NN
			// re-raises this event for the NN column, which the next check ignores.
			if(args.Row["NN"] is System.DBNull)
			{
				args.Row["NN"] = series.Points.Add(new DataPoint());
			}
			int nRequiredSeriesCount = (this.chartConfig.RequiredSeriesCount - (this.chartConfig.IsXY ? 1 : 0));
			// Column index nRequiredSeriesCount + 1 is NN, which is never copied into the point.
			if(nCol > nRequiredSeriesCount)
				return;
			int nPoint = (int)args.Row["NN"];
			DataPoint dp = series.Points[nPoint];
			double nVal = 0;
			try
			{
				// A value that cannot be cast, such as DBNull from a cleared cell, leaves 0.
				nVal = (double)args.ProposedValue;
			} 
			catch
			{
			}
			if(nCol == 0)
			{
				if(this.chartConfig.IsXY)
					dp.XValue = nVal;
				else
					dp.XValue = (string)args.ProposedValue;
			}
			else 
			{
				// Grid column nCol maps to YValues[nCol - 1]; the array grows to at least nCol.
				// Example: one existing Y value and an edit in column 3 give a length-3 array
				// whose slot 1 is 0 and slot 2 is the new value.
				double[] yVals =new double[Math.Max(dp.YValues.Length, nCol)];
				for ( int i=0; i<dp.YValues.Length; i++ )
					yVals[i] = dp.YValues[i];
				yVals[nCol-1] = nVal;
				dp.YValues = new DoubleArray(yVals);
			}
		}

		private void OnRowDeleting(object sender, System.Data.DataRowChangeEventArgs args)
		{
			try
			{
				int nRow = (int)args.Row["NN"];
				DataPoint dp = series.Points[nRow];
				series.Points.Remove(dp);
				// Rows after the deleted one shift NN down by one so NN keeps matching the point
				// index: deleting NN 2 of 0..4 turns 3 and 4 into 2 and 3.
				System.Data.DataRow[] rows = this.pointData.Select("NN > " + nRow, "NN asc");
				foreach(System.Data.DataRow rw in rows)
				{
					rw["NN"] = (int)rw["NN"] - 1;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// OnSeriesListCtrlSelectionChange
		/// Handler for the selection change event of the series collection editor
		/// </summary>
		/// <param name="newSelection">Newly selected object</param>
		private void OnSeriesListCtrlSelectionChange( object newSelection )
		{
			this.series = newSelection as Series;
			this.m_TabControl.Enabled = true;
			// With nothing selected the grid and series panel are disabled and the config is
			// dropped.
			this.dataGridPointData.Enabled = pnlSeries.Enabled = !(this.series == null);
			if(this.series == null)
			{
				this.chartConfig = null;
				return;
			}

			m_bUpdateChartType = true;
			this.tabPageCommon.SuspendLayout();

			// Reset the series info panel

			this.chartConfig = series.ChartConfig;

			this.textBoxSeriesName.Text = series.Name;

			ChartTypeDesc chartTypeDesc = ChartTypeDesc.ChartTypeDescOf ( series );

			// The series' descriptor may be missing from the projected list, in which case nothing
			// is selected.
			if(cboSeriesChartType.Items.Contains( chartTypeDesc ))
				cboSeriesChartType.SelectedItem = chartTypeDesc;
			else
				cboSeriesChartType.SelectedIndex = -1;	

			// reset the binding info

			if(_prevChartType != series.Type)
			{
				Utils.SetSeriesDataMembers(  wizardForm.PreviewControl,  chartConfig, boundIndexers );
				_prevChartType = series.Type;
			}
			Utils.SetupSeriesBindingControls( this.chartConfig, series, boundIndexers );
			ResetPointDataTabPage();
			// The grid is rebuilt now only if its tab is visible; otherwise it is marked stale.
			if(this.m_TabControl.SelectedTab == this.tabPagePointData)
				UpdateDataPointsGrid();
			else
				_tabPointData = true;
		
			this.tabPageCommon.ResumeLayout(true);

			m_bUpdateChartType = false;
		}

		/// <summary>
		/// OnTabControlIndexChanged
		/// Handler for the index change event of the tabcontrol, refreshes the
		/// point data grid when it is out of date
		/// </summary>
		/// <param name="sender">Object that is calling</param>
		/// <param name="e">Standard EventArgs</param>
		private void OnTabControlIndexChanged( object sender, System.EventArgs e )
		{
			// Rebuilds only when stale and a series config is loaded.
			if(_tabPointData && chartConfig != null)
			{
				UpdateDataPointsGrid();
				_tabPointData = false;
			}
		}

		private void ResetPointDataTabPage()
		{
			// A series counts as bound when either its X member or its Y members string is
			// non-empty.
			bool exist = !(this.series.ValueMemberX == string.Empty || this.series.ValueMemberX == null) ||
				!(this.series.ValueMembersY == string.Empty || this.series.ValueMembersY == null);
			// Bound series lose the points tab: it is emptied and disabled, and the common tab is
			// shown instead if needed. Unbound series re-enable it and mark the grid stale.
			if(exist && this.tabPagePointData.Enabled)
			{
				if(this.m_TabControl.SelectedTab == this.tabPagePointData)
					this.m_TabControl.SelectedTab = this.tabPageCommon;
				this.pointData.Clear();
				this.pointData.Columns.Clear();
				this.dataGridPointData.SetDataBinding(this.pointData, "");
				this.tabPagePointData.Enabled = false;
				m_TabControl.Invalidate();
			}
			else if(!exist && !this.tabPagePointData.Enabled)
			{
				_tabPointData = true;
				this.tabPagePointData.Enabled = true;
				m_TabControl.Invalidate();
			}
		}
		#endregion

		#region panel events
		/// <summary>
		/// OnSeriesNameChange
		/// Apply the edited series name once the text box is validated
		/// </summary>
		private void OnSeriesNameChange(object sender, EventArgs e)
		{
			// Written back only when the text differs, and the list entry is refreshed to show the
			// new name.
			if(series.Name != textBoxSeriesName.Text)
			{
				series.Name = textBoxSeriesName.Text;
				seriesColEdit.RefreshItem( series );
			}
		}

		/// <summary>
		/// Reads the binding combos back into the series after one of them is validated.
		/// </summary>
		private void OnSeriesBindingChange(object sender, EventArgs e)
		{
			if(series != null)
			{
				Utils.SetSeriesBindingControlsExpanded( series, chartConfig, boundIndexers );
			}
		}

		private Color GetNextColor()
		{
			// Wraps after the last color: Red, Blue, Green, Yellow, Red, and so on.
			if((++m_nLastColorIndex)>=m_colors.Length)
				m_nLastColorIndex = 0;
			return m_colors[m_nLastColorIndex];
		}

		private void OnItemAdd(out object newItem)
		{
			SharpGraph control = wizardForm.PreviewControl;
			Series series = new Series();
			// Named from the current count, so with two series the new one is "series3"; a name
			// that already exists is not checked for.
			series.Name = "series" + (seriesColEdit.ItemsCount + 1);
			series.Visible = true;
			series.ChartArea = control.ChartAreas[0];
			series.Legend = control.Legends[0];
			series.Backdrop = null;

			wizardForm.CurrentChartTypeDesc.SetupSeries( series );
			// Doughnut and Doughnut3D take the preview's palette; every other type uses the
			// default palette.
			series.ColorPalette = (series.Type == ChartType.Doughnut || (series.Type == ChartType.Doughnut3D) ?
				control.ColorPalette : ColorPalette.Default);

			ChartTypeConfig cC = series.ChartConfig;
			// The Line custom property gets the next cycled color, solid, weight 2; other
			// properties whose type is Line get black, weight 1.
			foreach(KeyValuePair entry  in cC.PropertiesTypes)
			{
				if(entry.Key == CustomPropertyType.Line.ToString())
				{
					DataDynamics.ActiveReports.Chart.Graphics.Line sl = new DataDynamics.ActiveReports.Chart.Graphics.Line();
					sl.Color = GetNextColor();
					sl.Style = DataDynamics.ActiveReports.Chart.Graphics.LineStyle.Solid;
					sl.Weight = 2;
					series.Properties[entry.Key] = sl;
				}
				else if(entry.Value == (object)typeof(DataDynamics.ActiveReports.Chart.Graphics.Line))
				{
					DataDynamics.ActiveReports.Chart.Graphics.Line line = new DataDynamics.ActiveReports.Chart.Graphics.Line();
					line.Color = Color.Black;
					line.Weight = 1;
					series.Properties[entry.Key] = line;
				}
			}
			newItem = series;
		}

		private void OnCbo_SeriesChartType_SelChange(object sender, EventArgs e)
		{
			// Ignores changes made while OnSeriesListCtrlSelectionChange loads a series.
			if(m_bUpdateChartType)
				return;

			if(cboSeriesChartType.SelectedIndex >= 0)
			{
				((ChartTypeDesc)cboSeriesChartType.SelectedItem).SetupSeries(series);
				chartConfig = series.ChartConfig;
				Utils.SetupSeriesBindingControls( chartConfig, series, boundIndexers);
		
			}
		}
		#endregion

		#region OnLoad
		/// <summary>
		/// Wired to dsEdit's Load event; it does nothing.
		/// </summary>
		private void OnDatasourceLoad(object sender, System.EventArgs e)
		{		
		}
		#endregion
	}
}

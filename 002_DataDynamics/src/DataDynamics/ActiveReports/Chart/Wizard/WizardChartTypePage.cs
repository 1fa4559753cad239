/*
 * Implements the chart-type step of the chart wizard: two image lists (2D and 3D tabs) show chart
 * types filtered by a group chosen in a combo box, and picking one rewrites the series of the
 * wizard's preview chart. The list on the selected tab is always the active one, so each handler,
 * SelectedChartType and SelectChartType first pick the list by comparing tabControl3D.SelectedTab
 * with tabPage2D. Host must be set before any handler touches m_Form; its setter syncs the tab,
 * swap-axes box and selection with the preview's first chart area and first series. m_Initializing
 * suppresses applying selections to the chart while the page itself is changing them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Chart.Designer;

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	using Image = System.Drawing.Image;
	using CheckBox = System.Windows.Forms.CheckBox;
	internal class WizardChartTypePage : UserControl, IWizardPage
	{
		private System.Windows.Forms.Label label1;
        private DataDynamics.ActiveReports.Chart.Designer.ImageListBox listBoxChartType;
        private DataDynamics.ActiveReports.Chart.Designer.FlatTabControl tabControl3D;
        private System.Windows.Forms.TabPage tabPage2D;
        private System.Windows.Forms.TabPage tabPage3D;
        private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox comboBoxGroup;
        private DataDynamics.ActiveReports.Chart.Designer.ImageListBox listBoxChartType3D;
        private DataDynamics.ActiveReports.Chart.Designer.YaPanel yaPanelProjection;
        private DataDynamics.ActiveReports.Chart.Designer.ToolBarChartView toolBarViewProperties;
        private System.Windows.Forms.CheckBox checkBoxApplyToExisting;
        private System.Windows.Forms.CheckBox checkBoxSwapAxes;

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// While true, OnChartTypeSelectionChanged returns at once, so selection changes made by
        /// the page itself are not written to the preview chart.
        /// </summary>
        private bool m_Initializing = false;
        /// <summary>
        /// The owning wizard, set only through Host; handlers that reach PreviewControl depend on
        /// it being assigned first.
        /// </summary>
        private WizardForm m_Form = null;
        /// <summary>
        /// Last value of the doughnut/funnel/pyramid test in SetChartType, so series palettes are
        /// reset only when that state flips.
        /// </summary>
        private bool m_BarCharts = false;
        /// <summary>
        /// True while the last applied type was Doughnut3D; lets SetChartType change the projection
        /// rotation only on entering or leaving that type.
        /// </summary>
        private bool m_PieCharts = false;

        public WizardChartTypePage()
        {
            m_Initializing = true;
            InitializeComponent();
			
			// One combo entry per ChartTypeGroup value; the combo is Sorted, so display order
			// follows the localized text, not enum order.
			ChartTypeGroup [] groups = (ChartTypeGroup[])Enum.GetValues(typeof(ChartTypeGroup));
			foreach( ChartTypeGroup group in groups )
                comboBoxGroup.Items.Add(new EditorHelpers.LocalizedItem(group,typeof(ChartTypeGroup)));

            // Both lists share the descriptor image list, and cell size is taken from its first
            // image, so that list must hold at least one image.
            listBoxChartType.ImageSize = listBoxChartType3D.ImageSize = (ChartTypeDescriptor.Images[0] as Image).Size;
            listBoxChartType.ImageList = listBoxChartType3D.ImageList = ChartTypeDescriptor.Images;

            // Selecting the All group raises OnChartGroupSelectionChanged, which fills both lists
            // while m_Initializing is still true.
            comboBoxGroup.SelectedItem = new EditorHelpers.LocalizedItem(ChartTypeGroup.All, typeof(ChartTypeGroup));
			listBoxChartType.Select();
            m_Initializing = false;
        }

        /// <summary>
        /// Returns None when the active list has no selection, otherwise the quick-chart form of
        /// the selected descriptor.
        /// </summary>
        public ChartTypeDescriptor SelectedChartType
        {
            get
            {
                ListBox lb = (tabControl3D.SelectedTab == tabPage2D) ? listBoxChartType : listBoxChartType3D;
                if( lb.SelectedIndex < 0 )
                    return ChartTypeDescriptor.None;
                return ((ChartTypeDescriptor)(lb.SelectedItem as ImageListItem).Value).GetQuickChart();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if( disposing && components != null )
                components.Dispose();
            base.Dispose(disposing);
        }
		
		/// <summary>
		/// Layout and text come from the resource file. The wiring of DoubleClick,
		/// SelectedIndexChanged, the tab change and the swap-axes change is what drives the page.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WizardChartTypePage));
			this.label1 = new System.Windows.Forms.Label();
			this.listBoxChartType = new DataDynamics.ActiveReports.Chart.Designer.ImageListBox();
			this.tabControl3D = new DataDynamics.ActiveReports.Chart.Designer.FlatTabControl();
			this.tabPage2D = new System.Windows.Forms.TabPage();
			this.tabPage3D = new System.Windows.Forms.TabPage();
			this.listBoxChartType3D = new DataDynamics.ActiveReports.Chart.Designer.ImageListBox();
			this.yaPanelProjection = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.toolBarViewProperties = new DataDynamics.ActiveReports.Chart.Designer.ToolBarChartView();
			this.comboBoxGroup = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.checkBoxApplyToExisting = new System.Windows.Forms.CheckBox();
			this.checkBoxSwapAxes = new System.Windows.Forms.CheckBox();
			this.tabControl3D.SuspendLayout();
			this.tabPage2D.SuspendLayout();
			this.tabPage3D.SuspendLayout();
			this.yaPanelProjection.SuspendLayout();
			this.SuspendLayout();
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
			// listBoxChartType
			// 
			this.listBoxChartType.AccessibleDescription = resources.GetString("listBoxChartType.AccessibleDescription");
			this.listBoxChartType.AccessibleName = resources.GetString("listBoxChartType.AccessibleName");
			this.listBoxChartType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listBoxChartType.Anchor")));
			this.listBoxChartType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listBoxChartType.BackgroundImage")));
			this.listBoxChartType.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listBoxChartType.ColumnWidth = ((int)(resources.GetObject("listBoxChartType.ColumnWidth")));
			this.listBoxChartType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listBoxChartType.Dock")));
			this.listBoxChartType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBoxChartType.Enabled = ((bool)(resources.GetObject("listBoxChartType.Enabled")));
			this.listBoxChartType.Font = ((System.Drawing.Font)(resources.GetObject("listBoxChartType.Font")));
			this.listBoxChartType.HorizontalExtent = ((int)(resources.GetObject("listBoxChartType.HorizontalExtent")));
			this.listBoxChartType.HorizontalScrollbar = ((bool)(resources.GetObject("listBoxChartType.HorizontalScrollbar")));
			this.listBoxChartType.ImageList = null;
			this.listBoxChartType.ImageSize = new System.Drawing.Size(0, 0);
			this.listBoxChartType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listBoxChartType.ImeMode")));
			this.listBoxChartType.IntegralHeight = ((bool)(resources.GetObject("listBoxChartType.IntegralHeight")));
			this.listBoxChartType.ItemHeight = ((int)(resources.GetObject("listBoxChartType.ItemHeight")));
			this.listBoxChartType.Location = ((System.Drawing.Point)(resources.GetObject("listBoxChartType.Location")));
			this.listBoxChartType.MultiColumn = true;
			this.listBoxChartType.Name = "listBoxChartType";
			this.listBoxChartType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listBoxChartType.RightToLeft")));
			this.listBoxChartType.ScrollAlwaysVisible = ((bool)(resources.GetObject("listBoxChartType.ScrollAlwaysVisible")));
			this.listBoxChartType.Size = ((System.Drawing.Size)(resources.GetObject("listBoxChartType.Size")));
			this.listBoxChartType.Sorted = true;
			this.listBoxChartType.TabIndex = ((int)(resources.GetObject("listBoxChartType.TabIndex")));
			this.listBoxChartType.Visible = ((bool)(resources.GetObject("listBoxChartType.Visible")));
			this.listBoxChartType.DoubleClick += new System.EventHandler(OnChartTypeDoubleClick);
			this.listBoxChartType.SelectedIndexChanged += new System.EventHandler(this.OnChartTypeSelectionChanged);
			// 
			// tabControl3D
			// 
			this.tabControl3D.AccessibleDescription = resources.GetString("tabControl3D.AccessibleDescription");
			this.tabControl3D.AccessibleName = resources.GetString("tabControl3D.AccessibleName");
			this.tabControl3D.SelectedTabColor = System.Drawing.Color.AliceBlue;
			this.tabControl3D.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabControl3D.Alignment")));
			this.tabControl3D.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControl3D.Anchor")));
			this.tabControl3D.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControl3D.BackgroundImage")));
			this.tabControl3D.Controls.Add(this.tabPage2D);
			this.tabControl3D.Controls.Add(this.tabPage3D);
			this.tabControl3D.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControl3D.Dock")));
			this.tabControl3D.Enabled = ((bool)(resources.GetObject("tabControl3D.Enabled")));
			this.tabControl3D.Font = ((System.Drawing.Font)(resources.GetObject("tabControl3D.Font")));
			this.tabControl3D.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControl3D.ImeMode")));
			this.tabControl3D.UnselectedTabColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(165)), ((System.Byte)(224)));
			this.tabControl3D.HighlightColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(225)), ((System.Byte)(252)));
			this.tabControl3D.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabControl3D.ItemSize")));
			this.tabControl3D.Location = ((System.Drawing.Point)(resources.GetObject("tabControl3D.Location")));
			this.tabControl3D.Name = "tabControl3D";
			this.tabControl3D.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.tabControl3D.Padding = ((System.Drawing.Point)(resources.GetObject("tabControl3D.Padding")));
			this.tabControl3D.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControl3D.RightToLeft")));
			this.tabControl3D.SelectedIndex = 0;
			this.tabControl3D.ShowToolTips = ((bool)(resources.GetObject("tabControl3D.ShowToolTips")));
			this.tabControl3D.Size = ((System.Drawing.Size)(resources.GetObject("tabControl3D.Size")));
			this.tabControl3D.TabIndex = ((int)(resources.GetObject("tabControl3D.TabIndex")));
			this.tabControl3D.Text = resources.GetString("tabControl3D.Text");
			this.tabControl3D.TextColor = System.Drawing.Color.Black;
			this.tabControl3D.SelectedIndexChanged += new System.EventHandler(this.OnSelectedTabChanged);
			// 
			// tabPage2D
			// 
			this.tabPage2D.AccessibleDescription = resources.GetString("tabPage2D.AccessibleDescription");
			this.tabPage2D.AccessibleName = resources.GetString("tabPage2D.AccessibleName");
			this.tabPage2D.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPage2D.Anchor")));
			this.tabPage2D.AutoScroll = ((bool)(resources.GetObject("tabPage2D.AutoScroll")));
			this.tabPage2D.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPage2D.AutoScrollMargin")));
			this.tabPage2D.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPage2D.AutoScrollMinSize")));
			this.tabPage2D.BackColor = System.Drawing.Color.AliceBlue;
			this.tabPage2D.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPage2D.BackgroundImage")));
			this.tabPage2D.Controls.Add(this.listBoxChartType);
			this.tabPage2D.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPage2D.Dock")));
			this.tabPage2D.DockPadding.All = 4;
			this.tabPage2D.Enabled = ((bool)(resources.GetObject("tabPage2D.Enabled")));
			this.tabPage2D.Font = ((System.Drawing.Font)(resources.GetObject("tabPage2D.Font")));
			this.tabPage2D.ImageIndex = ((int)(resources.GetObject("tabPage2D.ImageIndex")));
			this.tabPage2D.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPage2D.ImeMode")));
			this.tabPage2D.Location = ((System.Drawing.Point)(resources.GetObject("tabPage2D.Location")));
			this.tabPage2D.Name = "tabPage2D";
			this.tabPage2D.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPage2D.RightToLeft")));
			this.tabPage2D.Size = ((System.Drawing.Size)(resources.GetObject("tabPage2D.Size")));
			this.tabPage2D.TabIndex = ((int)(resources.GetObject("tabPage2D.TabIndex")));
			this.tabPage2D.Text = resources.GetString("tabPage2D.Text");
			this.tabPage2D.ToolTipText = resources.GetString("tabPage2D.ToolTipText");
			this.tabPage2D.Visible = ((bool)(resources.GetObject("tabPage2D.Visible")));
			// 
			// tabPage3D
			// 
			this.tabPage3D.AccessibleDescription = resources.GetString("tabPage3D.AccessibleDescription");
			this.tabPage3D.AccessibleName = resources.GetString("tabPage3D.AccessibleName");
			this.tabPage3D.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPage3D.Anchor")));
			this.tabPage3D.AutoScroll = ((bool)(resources.GetObject("tabPage3D.AutoScroll")));
			this.tabPage3D.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPage3D.AutoScrollMargin")));
			this.tabPage3D.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPage3D.AutoScrollMinSize")));
			this.tabPage3D.BackColor = System.Drawing.Color.AliceBlue;
			this.tabPage3D.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPage3D.BackgroundImage")));
			this.tabPage3D.Controls.Add(this.listBoxChartType3D);
			this.tabPage3D.Controls.Add(this.yaPanelProjection);
			this.tabPage3D.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPage3D.Dock")));
			this.tabPage3D.DockPadding.All = 4;
			this.tabPage3D.Enabled = ((bool)(resources.GetObject("tabPage3D.Enabled")));
			this.tabPage3D.Font = ((System.Drawing.Font)(resources.GetObject("tabPage3D.Font")));
			this.tabPage3D.ImageIndex = ((int)(resources.GetObject("tabPage3D.ImageIndex")));
			this.tabPage3D.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPage3D.ImeMode")));
			this.tabPage3D.Location = ((System.Drawing.Point)(resources.GetObject("tabPage3D.Location")));
			this.tabPage3D.Name = "tabPage3D";
			this.tabPage3D.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPage3D.RightToLeft")));
			this.tabPage3D.Size = ((System.Drawing.Size)(resources.GetObject("tabPage3D.Size")));
			this.tabPage3D.TabIndex = ((int)(resources.GetObject("tabPage3D.TabIndex")));
			this.tabPage3D.Text = resources.GetString("tabPage3D.Text");
			this.tabPage3D.ToolTipText = resources.GetString("tabPage3D.ToolTipText");
			// 
			// listBoxChartType3D
			// 
			this.listBoxChartType3D.AccessibleDescription = resources.GetString("listBoxChartType3D.AccessibleDescription");
			this.listBoxChartType3D.AccessibleName = resources.GetString("listBoxChartType3D.AccessibleName");
			this.listBoxChartType3D.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listBoxChartType3D.Anchor")));
			this.listBoxChartType3D.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listBoxChartType3D.BackgroundImage")));
			this.listBoxChartType3D.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listBoxChartType3D.ColumnWidth = ((int)(resources.GetObject("listBoxChartType3D.ColumnWidth")));
			this.listBoxChartType3D.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listBoxChartType3D.Dock")));
			this.listBoxChartType3D.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBoxChartType3D.Enabled = ((bool)(resources.GetObject("listBoxChartType3D.Enabled")));
			this.listBoxChartType3D.Font = ((System.Drawing.Font)(resources.GetObject("listBoxChartType3D.Font")));
			this.listBoxChartType3D.HorizontalExtent = ((int)(resources.GetObject("listBoxChartType3D.HorizontalExtent")));
			this.listBoxChartType3D.HorizontalScrollbar = ((bool)(resources.GetObject("listBoxChartType3D.HorizontalScrollbar")));
			this.listBoxChartType3D.ImageList = null;
			this.listBoxChartType3D.ImageSize = new System.Drawing.Size(0, 0);
			this.listBoxChartType3D.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listBoxChartType3D.ImeMode")));
			this.listBoxChartType3D.IntegralHeight = ((bool)(resources.GetObject("listBoxChartType3D.IntegralHeight")));
			this.listBoxChartType3D.ItemHeight = ((int)(resources.GetObject("listBoxChartType3D.ItemHeight")));
			this.listBoxChartType3D.Location = ((System.Drawing.Point)(resources.GetObject("listBoxChartType3D.Location")));
			this.listBoxChartType3D.MultiColumn = true;
			this.listBoxChartType3D.Name = "listBoxChartType3D";
			this.listBoxChartType3D.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listBoxChartType3D.RightToLeft")));
			this.listBoxChartType3D.ScrollAlwaysVisible = ((bool)(resources.GetObject("listBoxChartType3D.ScrollAlwaysVisible")));
			this.listBoxChartType3D.Size = ((System.Drawing.Size)(resources.GetObject("listBoxChartType3D.Size")));
			this.listBoxChartType3D.Sorted = true;
			this.listBoxChartType3D.TabIndex = ((int)(resources.GetObject("listBoxChartType3D.TabIndex")));
			this.listBoxChartType3D.Visible = ((bool)(resources.GetObject("listBoxChartType3D.Visible")));
			this.listBoxChartType3D.DoubleClick += new System.EventHandler(this.OnChartTypeDoubleClick);
			this.listBoxChartType3D.SelectedIndexChanged += new System.EventHandler(this.OnChartTypeSelectionChanged);
			// 
			// yaPanelProjection
			// 
			this.yaPanelProjection.AccessibleDescription = resources.GetString("yaPanelProjection.AccessibleDescription");
			this.yaPanelProjection.AccessibleName = resources.GetString("yaPanelProjection.AccessibleName");
			this.yaPanelProjection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("yaPanelProjection.Anchor")));
			this.yaPanelProjection.AutoScroll = ((bool)(resources.GetObject("yaPanelProjection.AutoScroll")));
			this.yaPanelProjection.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("yaPanelProjection.AutoScrollMargin")));
			this.yaPanelProjection.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("yaPanelProjection.AutoScrollMinSize")));
			this.yaPanelProjection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("yaPanelProjection.BackgroundImage")));
			this.yaPanelProjection.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(45)), ((System.Byte)(150)));
			this.yaPanelProjection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.yaPanelProjection.BorderWidth = 1;
			this.yaPanelProjection.Controls.Add(this.toolBarViewProperties);
			this.yaPanelProjection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("yaPanelProjection.Dock")));
			this.yaPanelProjection.Enabled = ((bool)(resources.GetObject("yaPanelProjection.Enabled")));
			this.yaPanelProjection.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.yaPanelProjection.Expandable = false;
			this.yaPanelProjection.Font = ((System.Drawing.Font)(resources.GetObject("yaPanelProjection.Font")));
			this.yaPanelProjection.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.yaPanelProjection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("yaPanelProjection.ImeMode")));
			this.yaPanelProjection.Location = ((System.Drawing.Point)(resources.GetObject("yaPanelProjection.Location")));
			this.yaPanelProjection.Name = "yaPanelProjection";
			this.yaPanelProjection.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Panel3D;
			this.yaPanelProjection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("yaPanelProjection.RightToLeft")));
			this.yaPanelProjection.Size = ((System.Drawing.Size)(resources.GetObject("yaPanelProjection.Size")));
			this.yaPanelProjection.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.yaPanelProjection.TabIndex = ((int)(resources.GetObject("yaPanelProjection.TabIndex")));
			this.yaPanelProjection.TabStop = false;
			this.yaPanelProjection.Text = resources.GetString("yaPanelProjection.Text");
			this.yaPanelProjection.TitleTextColor = System.Drawing.Color.White;
			this.yaPanelProjection.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.yaPanelProjection.Visible = ((bool)(resources.GetObject("yaPanelProjection.Visible")));
			// 
			// toolBarViewProperties
			// 
			this.toolBarViewProperties.AccessibleDescription = resources.GetString("toolBarViewProperties.AccessibleDescription");
			this.toolBarViewProperties.AccessibleName = resources.GetString("toolBarViewProperties.AccessibleName");
			this.toolBarViewProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarViewProperties.Anchor")));
			this.toolBarViewProperties.AutoScroll = ((bool)(resources.GetObject("toolBarViewProperties.AutoScroll")));
			this.toolBarViewProperties.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("toolBarViewProperties.AutoScrollMargin")));
			this.toolBarViewProperties.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("toolBarViewProperties.AutoScrollMinSize")));
			this.toolBarViewProperties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarViewProperties.BackgroundImage")));
			this.toolBarViewProperties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarViewProperties.Dock")));
			this.toolBarViewProperties.Enabled = ((bool)(resources.GetObject("toolBarViewProperties.Enabled")));
			this.toolBarViewProperties.Font = ((System.Drawing.Font)(resources.GetObject("toolBarViewProperties.Font")));
			this.toolBarViewProperties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarViewProperties.ImeMode")));
			this.toolBarViewProperties.Location = ((System.Drawing.Point)(resources.GetObject("toolBarViewProperties.Location")));
			this.toolBarViewProperties.Name = "toolBarViewProperties";
			this.toolBarViewProperties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarViewProperties.RightToLeft")));
			this.toolBarViewProperties.Size = ((System.Drawing.Size)(resources.GetObject("toolBarViewProperties.Size")));
			this.toolBarViewProperties.TabIndex = ((int)(resources.GetObject("toolBarViewProperties.TabIndex")));
			this.toolBarViewProperties.Visible = ((bool)(resources.GetObject("toolBarViewProperties.Visible")));
			// 
			// comboBoxGroup
			// 
			this.comboBoxGroup.AccessibleDescription = resources.GetString("comboBoxGroup.AccessibleDescription");
			this.comboBoxGroup.AccessibleName = resources.GetString("comboBoxGroup.AccessibleName");
			this.comboBoxGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxGroup.Anchor")));
			this.comboBoxGroup.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxGroup.BackgroundImage")));
			this.comboBoxGroup.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxGroup.Dock")));
			this.comboBoxGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxGroup.Enabled = ((bool)(resources.GetObject("comboBoxGroup.Enabled")));
			this.comboBoxGroup.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxGroup.Font")));
			this.comboBoxGroup.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxGroup.ImeMode")));
			this.comboBoxGroup.IntegralHeight = ((bool)(resources.GetObject("comboBoxGroup.IntegralHeight")));
			this.comboBoxGroup.ItemHeight = ((int)(resources.GetObject("comboBoxGroup.ItemHeight")));
			this.comboBoxGroup.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxGroup.Location")));
			this.comboBoxGroup.MaxDropDownItems = ((int)(resources.GetObject("comboBoxGroup.MaxDropDownItems")));
			this.comboBoxGroup.MaxLength = ((int)(resources.GetObject("comboBoxGroup.MaxLength")));
			this.comboBoxGroup.Name = "comboBoxGroup";
			this.comboBoxGroup.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxGroup.RightToLeft")));
			this.comboBoxGroup.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxGroup.Size")));
			this.comboBoxGroup.Sorted = true;
			this.comboBoxGroup.TabIndex = ((int)(resources.GetObject("comboBoxGroup.TabIndex")));
			this.comboBoxGroup.Text = resources.GetString("comboBoxGroup.Text");
			this.comboBoxGroup.Visible = ((bool)(resources.GetObject("comboBoxGroup.Visible")));
			this.comboBoxGroup.SelectedIndexChanged += new System.EventHandler(this.OnChartGroupSelectionChanged);
			// 
			// checkBoxApplyToExisting
			// 
			this.checkBoxApplyToExisting.AccessibleDescription = resources.GetString("checkBoxApplyToExisting.AccessibleDescription");
			this.checkBoxApplyToExisting.AccessibleName = resources.GetString("checkBoxApplyToExisting.AccessibleName");
			this.checkBoxApplyToExisting.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxApplyToExisting.Anchor")));
			this.checkBoxApplyToExisting.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxApplyToExisting.Appearance")));
			this.checkBoxApplyToExisting.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxApplyToExisting.BackgroundImage")));
			this.checkBoxApplyToExisting.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxApplyToExisting.CheckAlign")));
			this.checkBoxApplyToExisting.Checked = true;
			this.checkBoxApplyToExisting.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxApplyToExisting.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxApplyToExisting.Dock")));
			this.checkBoxApplyToExisting.Enabled = ((bool)(resources.GetObject("checkBoxApplyToExisting.Enabled")));
			this.checkBoxApplyToExisting.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxApplyToExisting.FlatStyle")));
			this.checkBoxApplyToExisting.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxApplyToExisting.Font")));
			this.checkBoxApplyToExisting.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxApplyToExisting.Image")));
			this.checkBoxApplyToExisting.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxApplyToExisting.ImageAlign")));
			this.checkBoxApplyToExisting.ImageIndex = ((int)(resources.GetObject("checkBoxApplyToExisting.ImageIndex")));
			this.checkBoxApplyToExisting.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxApplyToExisting.ImeMode")));
			this.checkBoxApplyToExisting.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxApplyToExisting.Location")));
			this.checkBoxApplyToExisting.Name = "checkBoxApplyToExisting";
			this.checkBoxApplyToExisting.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxApplyToExisting.RightToLeft")));
			this.checkBoxApplyToExisting.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxApplyToExisting.Size")));
			this.checkBoxApplyToExisting.TabIndex = ((int)(resources.GetObject("checkBoxApplyToExisting.TabIndex")));
			this.checkBoxApplyToExisting.Text = resources.GetString("checkBoxApplyToExisting.Text");
			this.checkBoxApplyToExisting.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxApplyToExisting.TextAlign")));
			this.checkBoxApplyToExisting.Visible = ((bool)(resources.GetObject("checkBoxApplyToExisting.Visible")));
			// 
			// checkBoxSwapAxes
			// 
			this.checkBoxSwapAxes.AccessibleDescription = resources.GetString("checkBoxSwapAxes.AccessibleDescription");
			this.checkBoxSwapAxes.AccessibleName = resources.GetString("checkBoxSwapAxes.AccessibleName");
			this.checkBoxSwapAxes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxSwapAxes.Anchor")));
			this.checkBoxSwapAxes.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxSwapAxes.Appearance")));
			this.checkBoxSwapAxes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxSwapAxes.BackgroundImage")));
			this.checkBoxSwapAxes.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxSwapAxes.CheckAlign")));
			this.checkBoxSwapAxes.Checked = true;
			this.checkBoxSwapAxes.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxSwapAxes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxSwapAxes.Dock")));
			this.checkBoxSwapAxes.Enabled = ((bool)(resources.GetObject("checkBoxSwapAxes.Enabled")));
			this.checkBoxSwapAxes.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxSwapAxes.FlatStyle")));
			this.checkBoxSwapAxes.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxSwapAxes.Font")));
			this.checkBoxSwapAxes.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxSwapAxes.Image")));
			this.checkBoxSwapAxes.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxSwapAxes.ImageAlign")));
			this.checkBoxSwapAxes.ImageIndex = ((int)(resources.GetObject("checkBoxSwapAxes.ImageIndex")));
			this.checkBoxSwapAxes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxSwapAxes.ImeMode")));
			this.checkBoxSwapAxes.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxSwapAxes.Location")));
			this.checkBoxSwapAxes.Name = "checkBoxSwapAxes";
			this.checkBoxSwapAxes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxSwapAxes.RightToLeft")));
			this.checkBoxSwapAxes.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxSwapAxes.Size")));
			this.checkBoxSwapAxes.TabIndex = ((int)(resources.GetObject("checkBoxSwapAxes.TabIndex")));
			this.checkBoxSwapAxes.Text = resources.GetString("checkBoxSwapAxes.Text");
			this.checkBoxSwapAxes.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxSwapAxes.TextAlign")));
			this.checkBoxSwapAxes.Visible = ((bool)(resources.GetObject("checkBoxSwapAxes.Visible")));
			this.checkBoxSwapAxes.CheckedChanged += new System.EventHandler(this.OnSwapAxesCheckboxChanged);
			// 
			// WizardChartTypePage
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.checkBoxApplyToExisting);
			this.Controls.Add(this.comboBoxGroup);
			this.Controls.Add(this.tabControl3D);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkBoxSwapAxes);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "WizardChartTypePage";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.tabControl3D.ResumeLayout(false);
			this.tabPage2D.ResumeLayout(false);
			this.tabPage3D.ResumeLayout(false);
			this.yaPanelProjection.ResumeLayout(false);
			this.ResumeLayout(false);

		}

        /// <summary>
        /// Both lists are rebuilt, so the tab not shown already matches the chosen group when the
        /// user switches to it.
        /// </summary>
        private void OnChartGroupSelectionChanged(object sender, EventArgs e)
        {
            RefreshChartTypes(listBoxChartType, false);
            RefreshChartTypes(listBoxChartType3D, true);
        }

        /// <summary>
        /// Rebuilds one list and tries to keep the previous selection by display text. For example,
        /// if the prior item's text also appears in the new group, it is reselected at its new
        /// index. If not, the selection is cleared. A group must be selected in comboBoxGroup.
        /// </summary>
        private void RefreshChartTypes(System.Windows.Forms.ListBox listBox, bool is3D)
        {
            string selChartType = string.Empty;
            if( listBox.SelectedItem != null )
                selChartType = listBox.SelectedItem.ToString();
            
            listBox.Items.Clear();

            EditorHelpers.LocalizedItem group = (EditorHelpers.LocalizedItem)comboBoxGroup.SelectedItem;
            ChartTypeGroup grp = (ChartTypeGroup)group.Item;
            ArrayList types = ChartTypeDescriptor.GetChartTypes(grp,is3D);			
			foreach( ChartTypeDescriptor type in types ) {
                ImageListItem li = new ImageListItem(type,type.ListDisplayString);
                listBox.Items.Add( li );
            }
            (listBox as ImageListBox).RecalculateColumns(true);
    	    // Setting SelectedIndex raises SelectedIndexChanged, so outside initialization a
    	    // restored type is applied to the preview again when the apply box is checked.
    	    if( listBox.Items.Count > 0) {
                int num = -1;
                IList myItems = listBox.Items;
                for( int index = 0; index < myItems.Count; index++) {
                    if(myItems[index].ToString() == selChartType) {
                        num = index;
                        break;
                    }
                }
                if( num >= 0) {
                    listBox.SelectedIndex = num;
                }
                else {
                    listBox.ClearSelected();
                }
            }
        }

        /// <summary>
        /// Double-clicking a selected type advances the wizard; a double-click on empty space does
        /// nothing.
        /// </summary>
        private void OnChartTypeDoubleClick(object sender, EventArgs e)
        {
            if( (sender as ListBox).SelectedIndex >= 0)
                m_Form.GoToNextStep();
        }

        /// <summary>
        /// Order matters: m_Form is assigned first because switching to the 3D tab raises
        /// OnSelectedTabChanged, and setting Checked can raise OnSwapAxesCheckboxChanged, and both
        /// read m_Form.
        /// </summary>
        public WizardForm Host
		{
			set
			{
				m_Form = value;
                ChartArea ca = m_Form.PreviewControl.ChartAreas[0];
                toolBarViewProperties.ShowChartArea(ca);
                if( ca.Projection.ProjectionType == Graphics.ProjectionType.Perspective )
                    tabControl3D.SelectedTab = tabPage3D;
                checkBoxSwapAxes.Checked = ca.SwapAxesDirection;
                ListBox lb = (tabControl3D.SelectedTab == tabPage2D) ? listBoxChartType : listBoxChartType3D;
                // With no selection yet, the type of the first series is selected under
                // m_Initializing, so the preview is shown as it is and not rewritten.
                if( lb.SelectedIndex < 0 && m_Form.PreviewControl.Series.Count > 0 )
                {
                    ChartTypeDescriptor chartType = ChartTypeDescriptor.GetQuickChartType(m_Form.PreviewControl.Series[0]);
                    m_Initializing = true;
                    SelectChartType(chartType);
                    m_Initializing = false;
                }
			}
		}

        /// <summary>
        /// Clears the active list, then selects the first item whose descriptor Equals typeDesc. A
        /// None type or no match leaves nothing selected.
        /// </summary>
        private void SelectChartType(ChartTypeDescriptor typeDesc)
        {
            ListBox lb = (tabControl3D.SelectedTab == tabPage2D) ? listBoxChartType : listBoxChartType3D;
            lb.ClearSelected();
            if( !typeDesc.IsNone() )
                for( int i = 0; i < lb.Items.Count; i++)
                {
                    ChartTypeDescriptor item = (ChartTypeDescriptor)(lb.Items[i] as ImageListItem).Value;
                    if( item.Equals(typeDesc) )
                    {
                        lb.SelectedIndex = i;
                        return;
                    }
                }
        }

        public void OnDatasourceChanged()
        {
        }

        /// <summary>
        /// Applies the new type to every chart area of the preview when the apply box is checked.
        /// Exceptions are shown in a message box instead of being propagated to the list control.
        /// </summary>
        private void OnChartTypeSelectionChanged(object sender, EventArgs e)
        {
            if( m_Initializing || !checkBoxApplyToExisting.Checked )
                return;
            ListBox lb = (tabControl3D.SelectedTab == tabPage2D) ? listBoxChartType : listBoxChartType3D;
            if( lb.SelectedIndex < 0 )
                return;
            try
            {
                SharpGraph chart = m_Form.PreviewControl;
                ChartTypeDescriptor chartType = (ChartTypeDescriptor)(lb.SelectedItem as ImageListItem).Value;
                SetChartType(chart,chartType,null);
            }
            catch(Exception ex)
            {
                MessageBox.Show(base.TopLevelControl,ex.Message,m_Form.Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// With a null area, it calls itself once per chart area. For one area, its series are
        /// detached, removed and later re-added with the new type. Axes[0] becomes X and Axes[2]
        /// becomes Y. The X axis is categorical for bar types and numerical otherwise.
        /// </summary>
        private void SetChartType(SharpGraph chart, ChartTypeDescriptor typeDesc, ChartArea area)
        {
            if( area == null )
            {
                foreach( ChartArea a in chart.ChartAreas )
                    SetChartType(chart,typeDesc,a as ChartArea);
                return;
            }
            SeriesCollection serieses = new SeriesCollection();
            foreach( Series s in chart.Series )
                if( s.ChartArea == area )
                {
                    serieses.Add(s);
                    s.AxisX = s.AxisY = null;
                    s.ChartArea = null;
                }
            foreach( Series s in serieses )
            {
                chart.Series.Remove(s);
            }
            AxisType axisType = typeDesc.IsBar ? AxisType.Categorical : AxisType.Numerical;
            area.Axes[0].AxisType = axisType;
            
            foreach( Series s in serieses )
            {
                typeDesc.SetChartType(s);
                chart.Series.Add(s);
                s.ChartArea = area;
                s.AxisX = area.Axes[0];
                s.AxisY = area.Axes[2];
            }

            // True only for the six doughnut, funnel and pyramid types. When this flips, series in
            // the area take the chart palette, or go back to ColorPalette.None.
            bool isBarChart = typeDesc.ChartType == DataDynamics.ActiveReports.Chart.ChartType.Doughnut3D || 
                              typeDesc.ChartType == DataDynamics.ActiveReports.Chart.ChartType.Doughnut ||
                              typeDesc.ChartType == DataDynamics.ActiveReports.Chart.ChartType.Funnel3D || 
                              typeDesc.ChartType == DataDynamics.ActiveReports.Chart.ChartType.Funnel || 
                              typeDesc.ChartType == DataDynamics.ActiveReports.Chart.ChartType.Pyramid3D ||
                              typeDesc.ChartType == DataDynamics.ActiveReports.Chart.ChartType.Pyramid;

            if( m_BarCharts != isBarChart )
            {
                foreach (Series s in chart.Series)
                {
                    if( s.ChartArea == area )
                        s.ColorPalette = isBarChart ? chart.ColorPalette : ColorPalette.None;
                }
                m_BarCharts = isBarChart;
            }

            // Entering Doughnut3D sets vertical rotation 37 and horizontal 0. Leaving it resets
            // only the vertical rotation to 0.
            if( m_PieCharts != (typeDesc.ChartType == DataDynamics.ActiveReports.Chart.ChartType.Doughnut3D) )
            {
                if( typeDesc.ChartType == DataDynamics.ActiveReports.Chart.ChartType.Doughnut3D )
                {
                    area.Projection.VerticalRotation = 37;
                    area.Projection.HorizontalRotation = 0;
                }
                else
                {
                    area.Projection.VerticalRotation = 0;
                }
                m_PieCharts = typeDesc.ChartType == DataDynamics.ActiveReports.Chart.ChartType.Doughnut3D;
            }
        }

        /// <summary>
        /// The list not now active still holds the selection made before the switch. For example,
        /// moving to the 3D tab reads listBoxChartType. That type is mapped through GetStandardType
        /// and reselected in the newly active list.
        /// </summary>
        private void OnSelectedTabChanged(object sender, EventArgs e)
		{
            bool is2D = tabControl3D.SelectedTab == tabPage2D;
            ChartTypeDescriptor type = ChartTypeDescriptor.None;

            bool is3D = !is2D;
            ListBox lb = is3D ? listBoxChartType : listBoxChartType3D;
            

            if( lb.SelectedIndex >= 0 )
                type = (ChartTypeDescriptor)(lb.SelectedItem as ImageListItem).Value;
            ChartArea area = m_Form.PreviewControl.ChartAreas[0];
            // Only the first chart area's projection follows the tab: 2D sets Orthogonal, 3D sets
            // Perspective.
            area.Projection.ProjectionType = is2D ? Graphics.ProjectionType.Orthogonal : Graphics.ProjectionType.Perspective;
            if( !is2D )
                toolBarViewProperties.ShowChartArea(area);
            ChartTypeDescriptor standardType = ChartTypeDescriptor.GetStandardType(type);
            SelectChartType(standardType);
        }

        /// <summary>
        /// Writes the checkbox state to the first chart area only.
        /// </summary>
        private void OnSwapAxesCheckboxChanged(object sender, System.EventArgs e)
        {
            SharpGraph chart = m_Form.PreviewControl;
            ChartArea area = chart.ChartAreas[0] as ChartArea;
            area.SwapAxesDirection = (sender as CheckBox).Checked;
        }
	}
}

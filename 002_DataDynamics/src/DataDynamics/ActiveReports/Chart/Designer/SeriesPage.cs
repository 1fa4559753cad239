/*
 * Edits one chart series in a designer through three tabs: general settings with data-member
 * bindings, the series' data points, and its annotations. The host supplies the chart and the
 * series list editor, then passes each selected item to OnSelectionChange. That method loads every
 * control while the updating flag is set, so the change handlers, which write straight back to the
 * series, stay idle during loading. User edits reach the series in Validating or
 * SelectedIndexChanged handlers; failures are shown through the error provider, and a Validating
 * handler also cancels to keep focus on the bad field. The points tab is usable only while the
 * series has no bound value members, and annotations are created from a menu built by reflection.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using DataDynamics.ActiveReports.Chart.Annotations;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using CheckBox = System.Windows.Forms.CheckBox;
	using Label = System.Windows.Forms.Label;
	using TextBox = System.Windows.Forms.TextBox;
	internal class SeriesPage : System.Windows.Forms.UserControl, IDesignerEditor
	{
		private System.Windows.Forms.Panel panelBind4;
		private HoverComboBox comboBoxBind4;
		private System.Windows.Forms.Label labelBindValue4;
		private System.Windows.Forms.Panel panelBind3;
		private HoverComboBox comboBoxBind3;
		private System.Windows.Forms.Label labelBindValue3;
		private System.Windows.Forms.Panel panelBind2;
		private HoverComboBox comboBoxBind2;
		private System.Windows.Forms.Label labelBindValue2;
		private System.Windows.Forms.Panel panelBind1;
		private HoverComboBox comboBoxBind1;
		private System.Windows.Forms.Label labelBindValue1;
		private HoverTextBox textBoxSeriesName;
		private System.Windows.Forms.Label labelSeriesName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private CollectionEditor collEditorPoints;
		private HoverComboBox comboBoxChartType;
		private HoverComboBox comboBoxArea;
		private HoverComboBox comboBoxLegend;
		private HoverComboBox comboBoxAxisX;
		private HoverComboBox comboBoxAxisY;
		private System.Windows.Forms.CheckBox checkBoxVisible;
		private System.Windows.Forms.PropertyGrid propertyGridPointProperties;
		private System.Windows.Forms.TabPage tabPageGeneral;
		private System.Windows.Forms.TabPage tabPagePoints;
		private HoverButton buttonCustomProps;
		private System.Windows.Forms.TabPage tabPageAnno;
		private System.Windows.Forms.PropertyGrid propertyGridAnnotation;
		private YaPanel yaPanelDataBinding;
		private YaPanel panelPointProperties;
		private YaPanel panelAnnoProperties;
		private YaPanel yaPanel1;
		private CollectionEditor collectionEditorAnnotations;
		private YaPanel yaPanel2;
		private HoverComboBox comboBoxBind5;
		private System.Windows.Forms.Label labelBindValue5;
		private System.Windows.Forms.Panel panelBind5;
		private ObjectPropertiesPane objectPropertiesPane;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private FlatTabControl tabControlProperties;

		public SeriesPage()
		{
			components = null;
			chart = null;
			seriesEditor = null;
			series = null;
			chartConfig = null;
			selectedPoint = null;
			valuePanels = null;
			// No real chart type equals -1, so the first selected series always fails the type
			// comparison and gets its binding panels built.
			boundChartType = (ChartType)(-1);
			updating = false;
			selectedAnnotation = null;
			annotationMenu = null;
			annotationConstructors = null;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			collEditorPoints.ItemAdd += new CollectionEditor.ItemAddHandler(OnPointAdd);
			collEditorPoints.SelectionChange += new CollectionEditor.SelectionChangeHandler(OnPointSelectionChange);
			collectionEditorAnnotations.ItemAdd += new CollectionEditor.ItemAddHandler(OnAnnotationAdd);
			collectionEditorAnnotations.SelectionChange += new CollectionEditor.SelectionChangeHandler(OnAnnotationSelectionChange);

			comboBoxChartType.Items.Clear();
			ChartType[] chartTypes = (ChartType[])Enum.GetValues(typeof(ChartType));
			if(chartTypes != null && chartTypes.Length > 0)
			{
                foreach (ChartType chartType in chartTypes)
                {
                    comboBoxChartType.Items.Add(new EditorHelpers.LocalizedItem(chartType, typeof (ChartType)));
                }
			}

			valuePanels = new DataMemberBinding.ValuePanel[]
				{
					new DataMemberBinding.ValuePanel(panelBind1, labelBindValue1, comboBoxBind1),
					new DataMemberBinding.ValuePanel(panelBind2, labelBindValue2, comboBoxBind2),
					new DataMemberBinding.ValuePanel(panelBind3, labelBindValue3, comboBoxBind3),
					new DataMemberBinding.ValuePanel(panelBind4, labelBindValue4, comboBoxBind4),
					new DataMemberBinding.ValuePanel(panelBind5, labelBindValue5, comboBoxBind5)
				};

			// Panels stay hidden until DataMemberBinding.BindPanels sets them up for a chart type.
			foreach ( DataMemberBinding.ValuePanel p in valuePanels )
				p.Panel.Visible = false;
			propertyGridAnnotation.LineColor = propertyGridPointProperties.LineColor = Theme.GridLineColor;

			// The page stays disabled until OnSelectionChange receives a Series.
			Enabled = false;
		}

		private System.ComponentModel.Container components;
		private SharpGraph chart;
		private CollectionEditor seriesEditor;
		private Series series;
		private ChartTypeConfig chartConfig;
		private DataPoint selectedPoint;
		private DataMemberBinding.ValuePanel[] valuePanels;
		/// <summary>
		/// Chart type the value panels were last built for; panels are rebuilt only when a selected
		/// or edited series has a different type.
		/// </summary>
		private ChartType boundChartType;
		/// <summary>
		/// True while OnSelectionChange copies series values into controls; every handler that
		/// writes to the series returns early while it is set.
		/// </summary>
		private bool updating;
		private Annotation selectedAnnotation;
		/// <summary>
		/// Built on the first annotation add and not registered in components, which is why Dispose
		/// frees it separately.
		/// </summary>
		private ContextMenu annotationMenu;
		/// <summary>
		/// Maps each annotation menu item to the parameterless constructor it invokes.
		/// </summary>
		private Hashtable annotationConstructors;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null )
				{
					components.Dispose();
				}

				if ( annotationMenu != null )
					annotationMenu.Dispose( );
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SeriesPage));
			this.tabControlProperties = new FlatTabControl();
			this.tabPageGeneral = new System.Windows.Forms.TabPage();
			this.objectPropertiesPane = new ObjectPropertiesPane();
			this.yaPanelDataBinding = new YaPanel();
			this.panelBind1 = new System.Windows.Forms.Panel();
			this.comboBoxBind1 = new HoverComboBox();
			this.labelBindValue1 = new System.Windows.Forms.Label();
			this.panelBind4 = new System.Windows.Forms.Panel();
			this.comboBoxBind4 = new HoverComboBox();
			this.labelBindValue4 = new System.Windows.Forms.Label();
			this.panelBind3 = new System.Windows.Forms.Panel();
			this.comboBoxBind3 = new HoverComboBox();
			this.labelBindValue3 = new System.Windows.Forms.Label();
			this.panelBind2 = new System.Windows.Forms.Panel();
			this.comboBoxBind2 = new HoverComboBox();
			this.labelBindValue2 = new System.Windows.Forms.Label();
			this.panelBind5 = new System.Windows.Forms.Panel();
			this.comboBoxBind5 = new HoverComboBox();
			this.labelBindValue5 = new System.Windows.Forms.Label();
			this.comboBoxChartType = new HoverComboBox();
			this.textBoxSeriesName = new HoverTextBox();
			this.labelSeriesName = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.comboBoxArea = new HoverComboBox();
			this.comboBoxLegend = new HoverComboBox();
			this.comboBoxAxisX = new HoverComboBox();
			this.comboBoxAxisY = new HoverComboBox();
			this.checkBoxVisible = new CheckBox();
			this.buttonCustomProps = new HoverButton();
			this.tabPagePoints = new System.Windows.Forms.TabPage();
			this.panelPointProperties = new YaPanel();
			this.propertyGridPointProperties = new PropertyGrid();
			this.yaPanel1 = new YaPanel();
			this.collEditorPoints = new CollectionEditor();
			this.tabPageAnno = new System.Windows.Forms.TabPage();
			this.yaPanel2 = new YaPanel();
			this.collectionEditorAnnotations = new CollectionEditor();
			this.panelAnnoProperties = new YaPanel();
			this.propertyGridAnnotation = new PropertyGrid();
			this.errorProvider = new System.Windows.Forms.ErrorProvider();
			this.tabControlProperties.SuspendLayout();
			this.tabPageGeneral.SuspendLayout();
			this.yaPanelDataBinding.SuspendLayout();
			this.panelBind1.SuspendLayout();
			this.panelBind4.SuspendLayout();
			this.panelBind3.SuspendLayout();
			this.panelBind2.SuspendLayout();
			this.panelBind5.SuspendLayout();
			this.tabPagePoints.SuspendLayout();
			this.panelPointProperties.SuspendLayout();
			this.yaPanel1.SuspendLayout();
			this.tabPageAnno.SuspendLayout();
			this.yaPanel2.SuspendLayout();
			this.panelAnnoProperties.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlProperties
			// 
			this.tabControlProperties.AccessibleDescription = resources.GetString("tabControlProperties.AccessibleDescription");
			this.tabControlProperties.AccessibleName = resources.GetString("tabControlProperties.AccessibleName");
			this.tabControlProperties.SelectedTabColor = Color.AliceBlue;
			this.tabControlProperties.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabControlProperties.Alignment")));
			this.tabControlProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControlProperties.Anchor")));
			this.tabControlProperties.TabStyle = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabControlProperties.Appearance")));
			this.tabControlProperties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControlProperties.BackgroundImage")));
			this.tabControlProperties.Controls.Add(this.tabPageGeneral);
			this.tabControlProperties.Controls.Add(this.tabPagePoints);
			this.tabControlProperties.Controls.Add(this.tabPageAnno);
			this.tabControlProperties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControlProperties.Dock")));
			this.tabControlProperties.Enabled = ((bool)(resources.GetObject("tabControlProperties.Enabled")));
			this.errorProvider.SetError(this.tabControlProperties, resources.GetString("tabControlProperties.Error"));
			this.tabControlProperties.Font = ((System.Drawing.Font)(resources.GetObject("tabControlProperties.Font")));
			this.errorProvider.SetIconAlignment(this.tabControlProperties, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tabControlProperties.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.tabControlProperties, ((int)(resources.GetObject("tabControlProperties.IconPadding"))));
			this.tabControlProperties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControlProperties.ImeMode")));
			this.tabControlProperties.UnselectedTabColor = Color.FromArgb(125, 165, 224);
			this.tabControlProperties.HighlightColor = Color.FromArgb(202, 225, 252);
			this.tabControlProperties.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabControlProperties.ItemSize")));
			this.tabControlProperties.Location = ((System.Drawing.Point)(resources.GetObject("tabControlProperties.Location")));
			this.tabControlProperties.Name = "tabControlProperties";
			this.tabControlProperties.BorderColor = Color.FromArgb(0, 45, 150);
			this.tabControlProperties.Padding = ((System.Drawing.Point)(resources.GetObject("tabControlProperties.Padding")));
			this.tabControlProperties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControlProperties.RightToLeft")));
			this.tabControlProperties.SelectedIndex = 0;
			this.tabControlProperties.ShowToolTips = ((bool)(resources.GetObject("tabControlProperties.ShowToolTips")));
			this.tabControlProperties.Size = ((System.Drawing.Size)(resources.GetObject("tabControlProperties.Size")));
			this.tabControlProperties.TabIndex = ((int)(resources.GetObject("tabControlProperties.TabIndex")));
			this.tabControlProperties.Text = resources.GetString("tabControlProperties.Text");
			this.tabControlProperties.TextColor = Color.Black;
			this.tabControlProperties.Visible = ((bool)(resources.GetObject("tabControlProperties.Visible")));
			// 
			// tabPageGeneral
			// 
			this.tabPageGeneral.AccessibleDescription = resources.GetString("tabPageGeneral.AccessibleDescription");
			this.tabPageGeneral.AccessibleName = resources.GetString("tabPageGeneral.AccessibleName");
			this.tabPageGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageGeneral.Anchor")));
			this.tabPageGeneral.AutoScroll = ((bool)(resources.GetObject("tabPageGeneral.AutoScroll")));
			this.tabPageGeneral.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageGeneral.AutoScrollMargin")));
			this.tabPageGeneral.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageGeneral.AutoScrollMinSize")));
			this.tabPageGeneral.BackColor = Color.AliceBlue;
			this.tabPageGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageGeneral.BackgroundImage")));
			this.tabPageGeneral.Controls.Add(this.objectPropertiesPane);
			this.tabPageGeneral.Controls.Add(this.yaPanelDataBinding);
			this.tabPageGeneral.Controls.Add(this.comboBoxChartType);
			this.tabPageGeneral.Controls.Add(this.textBoxSeriesName);
			this.tabPageGeneral.Controls.Add(this.labelSeriesName);
			this.tabPageGeneral.Controls.Add(this.label1);
			this.tabPageGeneral.Controls.Add(this.label2);
			this.tabPageGeneral.Controls.Add(this.label4);
			this.tabPageGeneral.Controls.Add(this.label5);
			this.tabPageGeneral.Controls.Add(this.label6);
			this.tabPageGeneral.Controls.Add(this.comboBoxArea);
			this.tabPageGeneral.Controls.Add(this.comboBoxLegend);
			this.tabPageGeneral.Controls.Add(this.comboBoxAxisX);
			this.tabPageGeneral.Controls.Add(this.comboBoxAxisY);
			this.tabPageGeneral.Controls.Add(this.checkBoxVisible);
			this.tabPageGeneral.Controls.Add(this.buttonCustomProps);
			this.tabPageGeneral.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageGeneral.Dock")));
			this.tabPageGeneral.Enabled = ((bool)(resources.GetObject("tabPageGeneral.Enabled")));
			// (no error icon on the tab pages: Mono's ErrorProvider puts its icon beside the control, which a TabControl refuses)
			this.tabPageGeneral.Font = ((System.Drawing.Font)(resources.GetObject("tabPageGeneral.Font")));
			this.tabPageGeneral.ImageIndex = ((int)(resources.GetObject("tabPageGeneral.ImageIndex")));
			this.tabPageGeneral.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageGeneral.ImeMode")));
			this.tabPageGeneral.Location = ((System.Drawing.Point)(resources.GetObject("tabPageGeneral.Location")));
			this.tabPageGeneral.Name = "tabPageGeneral";
			this.tabPageGeneral.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageGeneral.RightToLeft")));
			this.tabPageGeneral.Size = ((System.Drawing.Size)(resources.GetObject("tabPageGeneral.Size")));
			this.tabPageGeneral.TabIndex = ((int)(resources.GetObject("tabPageGeneral.TabIndex")));
			this.tabPageGeneral.Text = resources.GetString("tabPageGeneral.Text");
			this.tabPageGeneral.ToolTipText = resources.GetString("tabPageGeneral.ToolTipText");
			this.tabPageGeneral.Visible = ((bool)(resources.GetObject("tabPageGeneral.Visible")));
			// 
			// objectPropertiesPane
			// 
			this.objectPropertiesPane.AccessibleDescription = resources.GetString("objectPropertiesPane.AccessibleDescription");
			this.objectPropertiesPane.AccessibleName = resources.GetString("objectPropertiesPane.AccessibleName");
			this.objectPropertiesPane.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("objectPropertiesPane.Anchor")));
			this.objectPropertiesPane.AutoScroll = ((bool)(resources.GetObject("objectPropertiesPane.AutoScroll")));
			this.objectPropertiesPane.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("objectPropertiesPane.AutoScrollMargin")));
			this.objectPropertiesPane.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("objectPropertiesPane.AutoScrollMinSize")));
			this.objectPropertiesPane.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("objectPropertiesPane.BackgroundImage")));
			this.objectPropertiesPane.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("objectPropertiesPane.Dock")));
			this.objectPropertiesPane.DockPadding.Bottom = 1;
			this.objectPropertiesPane.Enabled = ((bool)(resources.GetObject("objectPropertiesPane.Enabled")));
			this.errorProvider.SetError(this.objectPropertiesPane, resources.GetString("objectPropertiesPane.Error"));
			this.objectPropertiesPane.Font = ((System.Drawing.Font)(resources.GetObject("objectPropertiesPane.Font")));
			this.errorProvider.SetIconAlignment(this.objectPropertiesPane, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("objectPropertiesPane.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.objectPropertiesPane, ((int)(resources.GetObject("objectPropertiesPane.IconPadding"))));
			this.objectPropertiesPane.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("objectPropertiesPane.ImeMode")));
			this.objectPropertiesPane.Location = ((System.Drawing.Point)(resources.GetObject("objectPropertiesPane.Location")));
			this.objectPropertiesPane.Name = "objectPropertiesPane";
			this.objectPropertiesPane.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("objectPropertiesPane.RightToLeft")));
			this.objectPropertiesPane.SelectedObject = null;
			this.objectPropertiesPane.Size = ((System.Drawing.Size)(resources.GetObject("objectPropertiesPane.Size")));
			this.objectPropertiesPane.TabIndex = ((int)(resources.GetObject("objectPropertiesPane.TabIndex")));
			this.objectPropertiesPane.Visible = ((bool)(resources.GetObject("objectPropertiesPane.Visible")));
			// 
			// yaPanelDataBinding
			// 
			this.yaPanelDataBinding.AccessibleDescription = resources.GetString("yaPanelDataBinding.AccessibleDescription");
			this.yaPanelDataBinding.AccessibleName = resources.GetString("yaPanelDataBinding.AccessibleName");
			this.yaPanelDataBinding.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("yaPanelDataBinding.Anchor")));
			this.yaPanelDataBinding.AutoScroll = ((bool)(resources.GetObject("yaPanelDataBinding.AutoScroll")));
			this.yaPanelDataBinding.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("yaPanelDataBinding.AutoScrollMargin")));
			this.yaPanelDataBinding.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("yaPanelDataBinding.AutoScrollMinSize")));
			this.yaPanelDataBinding.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("yaPanelDataBinding.BackgroundImage")));
			this.yaPanelDataBinding.BorderColor = Color.FromArgb(0, 45, 150);
			this.yaPanelDataBinding.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.yaPanelDataBinding.BorderWidth = 1;
			this.yaPanelDataBinding.Controls.Add(this.panelBind1);
			this.yaPanelDataBinding.Controls.Add(this.panelBind4);
			this.yaPanelDataBinding.Controls.Add(this.panelBind3);
			this.yaPanelDataBinding.Controls.Add(this.panelBind2);
			this.yaPanelDataBinding.Controls.Add(this.panelBind5);
			this.yaPanelDataBinding.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("yaPanelDataBinding.Dock")));
			this.yaPanelDataBinding.Enabled = ((bool)(resources.GetObject("yaPanelDataBinding.Enabled")));
			this.yaPanelDataBinding.TitleEndColor = Color.FromArgb(3, 56, 147);
			this.errorProvider.SetError(this.yaPanelDataBinding, resources.GetString("yaPanelDataBinding.Error"));
			this.yaPanelDataBinding.Expandable = false;
			this.yaPanelDataBinding.Font = ((System.Drawing.Font)(resources.GetObject("yaPanelDataBinding.Font")));
			this.yaPanelDataBinding.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.errorProvider.SetIconAlignment(this.yaPanelDataBinding, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("yaPanelDataBinding.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.yaPanelDataBinding, ((int)(resources.GetObject("yaPanelDataBinding.IconPadding"))));
			this.yaPanelDataBinding.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("yaPanelDataBinding.ImeMode")));
			this.yaPanelDataBinding.Location = ((System.Drawing.Point)(resources.GetObject("yaPanelDataBinding.Location")));
			this.yaPanelDataBinding.Name = "yaPanelDataBinding";
			this.yaPanelDataBinding.State = default(DesignerPage);
			this.yaPanelDataBinding.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("yaPanelDataBinding.RightToLeft")));
			this.yaPanelDataBinding.Size = ((System.Drawing.Size)(resources.GetObject("yaPanelDataBinding.Size")));
			this.yaPanelDataBinding.TitleStartColor = Color.FromArgb(89, 135, 214);
			this.yaPanelDataBinding.TabIndex = ((int)(resources.GetObject("yaPanelDataBinding.TabIndex")));
			this.yaPanelDataBinding.TabStop = false;
			this.yaPanelDataBinding.Text = resources.GetString("yaPanelDataBinding.Text");
			this.yaPanelDataBinding.TitleTextColor = Color.White;
			this.yaPanelDataBinding.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.yaPanelDataBinding.Visible = ((bool)(resources.GetObject("yaPanelDataBinding.Visible")));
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
			this.errorProvider.SetError(this.panelBind1, resources.GetString("panelBind1.Error"));
			this.panelBind1.Font = ((System.Drawing.Font)(resources.GetObject("panelBind1.Font")));
			this.errorProvider.SetIconAlignment(this.panelBind1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelBind1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.panelBind1, ((int)(resources.GetObject("panelBind1.IconPadding"))));
			this.panelBind1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelBind1.ImeMode")));
			this.panelBind1.Location = ((System.Drawing.Point)(resources.GetObject("panelBind1.Location")));
			this.panelBind1.Name = "panelBind1";
			this.panelBind1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelBind1.RightToLeft")));
			this.panelBind1.Size = ((System.Drawing.Size)(resources.GetObject("panelBind1.Size")));
			this.panelBind1.TabIndex = ((int)(resources.GetObject("panelBind1.TabIndex")));
			this.panelBind1.Text = resources.GetString("panelBind1.Text");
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
			this.errorProvider.SetError(this.comboBoxBind1, resources.GetString("comboBoxBind1.Error"));
			this.comboBoxBind1.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxBind1.Font")));
			this.errorProvider.SetIconAlignment(this.comboBoxBind1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxBind1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.comboBoxBind1, ((int)(resources.GetObject("comboBoxBind1.IconPadding"))));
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
			this.comboBoxBind1.Visible = ((bool)(resources.GetObject("comboBoxBind1.Visible")));
			this.comboBoxBind1.Validating += new CancelEventHandler(this.comboBoxBind_Validating);
			this.comboBoxBind1.Validated += new EventHandler(this.comboBoxBind_Changed);
			this.comboBoxBind1.SelectedIndexChanged += new EventHandler(this.comboBoxBind_Changed);
			// 
			// labelBindValue1
			// 
			this.labelBindValue1.AccessibleDescription = resources.GetString("labelBindValue1.AccessibleDescription");
			this.labelBindValue1.AccessibleName = resources.GetString("labelBindValue1.AccessibleName");
			this.labelBindValue1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelBindValue1.Anchor")));
			this.labelBindValue1.AutoSize = ((bool)(resources.GetObject("labelBindValue1.AutoSize")));
			this.labelBindValue1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelBindValue1.Dock")));
			this.labelBindValue1.Enabled = ((bool)(resources.GetObject("labelBindValue1.Enabled")));
			this.errorProvider.SetError(this.labelBindValue1, resources.GetString("labelBindValue1.Error"));
			this.labelBindValue1.Font = ((System.Drawing.Font)(resources.GetObject("labelBindValue1.Font")));
			this.errorProvider.SetIconAlignment(this.labelBindValue1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelBindValue1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.labelBindValue1, ((int)(resources.GetObject("labelBindValue1.IconPadding"))));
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
			this.errorProvider.SetError(this.panelBind4, resources.GetString("panelBind4.Error"));
			this.panelBind4.Font = ((System.Drawing.Font)(resources.GetObject("panelBind4.Font")));
			this.errorProvider.SetIconAlignment(this.panelBind4, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelBind4.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.panelBind4, ((int)(resources.GetObject("panelBind4.IconPadding"))));
			this.panelBind4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelBind4.ImeMode")));
			this.panelBind4.Location = ((System.Drawing.Point)(resources.GetObject("panelBind4.Location")));
			this.panelBind4.Name = "panelBind4";
			this.panelBind4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelBind4.RightToLeft")));
			this.panelBind4.Size = ((System.Drawing.Size)(resources.GetObject("panelBind4.Size")));
			this.panelBind4.TabIndex = ((int)(resources.GetObject("panelBind4.TabIndex")));
			this.panelBind4.Text = resources.GetString("panelBind4.Text");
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
			this.errorProvider.SetError(this.comboBoxBind4, resources.GetString("comboBoxBind4.Error"));
			this.comboBoxBind4.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxBind4.Font")));
			this.errorProvider.SetIconAlignment(this.comboBoxBind4, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxBind4.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.comboBoxBind4, ((int)(resources.GetObject("comboBoxBind4.IconPadding"))));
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
			this.comboBoxBind4.Visible = ((bool)(resources.GetObject("comboBoxBind4.Visible")));
			this.comboBoxBind4.Validating += new CancelEventHandler(this.comboBoxBind_Validating);
			this.comboBoxBind4.Validated += new EventHandler(this.comboBoxBind_Changed);
			this.comboBoxBind4.SelectedIndexChanged += new EventHandler(this.comboBoxBind_Changed);
			// 
			// labelBindValue4
			// 
			this.labelBindValue4.AccessibleDescription = resources.GetString("labelBindValue4.AccessibleDescription");
			this.labelBindValue4.AccessibleName = resources.GetString("labelBindValue4.AccessibleName");
			this.labelBindValue4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelBindValue4.Anchor")));
			this.labelBindValue4.AutoSize = ((bool)(resources.GetObject("labelBindValue4.AutoSize")));
			this.labelBindValue4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelBindValue4.Dock")));
			this.labelBindValue4.Enabled = ((bool)(resources.GetObject("labelBindValue4.Enabled")));
			this.errorProvider.SetError(this.labelBindValue4, resources.GetString("labelBindValue4.Error"));
			this.labelBindValue4.Font = ((System.Drawing.Font)(resources.GetObject("labelBindValue4.Font")));
			this.errorProvider.SetIconAlignment(this.labelBindValue4, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelBindValue4.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.labelBindValue4, ((int)(resources.GetObject("labelBindValue4.IconPadding"))));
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
			this.errorProvider.SetError(this.panelBind3, resources.GetString("panelBind3.Error"));
			this.panelBind3.Font = ((System.Drawing.Font)(resources.GetObject("panelBind3.Font")));
			this.errorProvider.SetIconAlignment(this.panelBind3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelBind3.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.panelBind3, ((int)(resources.GetObject("panelBind3.IconPadding"))));
			this.panelBind3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelBind3.ImeMode")));
			this.panelBind3.Location = ((System.Drawing.Point)(resources.GetObject("panelBind3.Location")));
			this.panelBind3.Name = "panelBind3";
			this.panelBind3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelBind3.RightToLeft")));
			this.panelBind3.Size = ((System.Drawing.Size)(resources.GetObject("panelBind3.Size")));
			this.panelBind3.TabIndex = ((int)(resources.GetObject("panelBind3.TabIndex")));
			this.panelBind3.Text = resources.GetString("panelBind3.Text");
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
			this.errorProvider.SetError(this.comboBoxBind3, resources.GetString("comboBoxBind3.Error"));
			this.comboBoxBind3.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxBind3.Font")));
			this.errorProvider.SetIconAlignment(this.comboBoxBind3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxBind3.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.comboBoxBind3, ((int)(resources.GetObject("comboBoxBind3.IconPadding"))));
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
			this.comboBoxBind3.Visible = ((bool)(resources.GetObject("comboBoxBind3.Visible")));
			this.comboBoxBind3.Validating += new CancelEventHandler(this.comboBoxBind_Validating);
			this.comboBoxBind3.Validated += new EventHandler(this.comboBoxBind_Changed);
			this.comboBoxBind3.SelectedIndexChanged += new EventHandler(this.comboBoxBind_Changed);
			// 
			// labelBindValue3
			// 
			this.labelBindValue3.AccessibleDescription = resources.GetString("labelBindValue3.AccessibleDescription");
			this.labelBindValue3.AccessibleName = resources.GetString("labelBindValue3.AccessibleName");
			this.labelBindValue3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelBindValue3.Anchor")));
			this.labelBindValue3.AutoSize = ((bool)(resources.GetObject("labelBindValue3.AutoSize")));
			this.labelBindValue3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelBindValue3.Dock")));
			this.labelBindValue3.Enabled = ((bool)(resources.GetObject("labelBindValue3.Enabled")));
			this.errorProvider.SetError(this.labelBindValue3, resources.GetString("labelBindValue3.Error"));
			this.labelBindValue3.Font = ((System.Drawing.Font)(resources.GetObject("labelBindValue3.Font")));
			this.errorProvider.SetIconAlignment(this.labelBindValue3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelBindValue3.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.labelBindValue3, ((int)(resources.GetObject("labelBindValue3.IconPadding"))));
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
			this.errorProvider.SetError(this.panelBind2, resources.GetString("panelBind2.Error"));
			this.panelBind2.Font = ((System.Drawing.Font)(resources.GetObject("panelBind2.Font")));
			this.errorProvider.SetIconAlignment(this.panelBind2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelBind2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.panelBind2, ((int)(resources.GetObject("panelBind2.IconPadding"))));
			this.panelBind2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelBind2.ImeMode")));
			this.panelBind2.Location = ((System.Drawing.Point)(resources.GetObject("panelBind2.Location")));
			this.panelBind2.Name = "panelBind2";
			this.panelBind2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelBind2.RightToLeft")));
			this.panelBind2.Size = ((System.Drawing.Size)(resources.GetObject("panelBind2.Size")));
			this.panelBind2.TabIndex = ((int)(resources.GetObject("panelBind2.TabIndex")));
			this.panelBind2.Text = resources.GetString("panelBind2.Text");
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
			this.errorProvider.SetError(this.comboBoxBind2, resources.GetString("comboBoxBind2.Error"));
			this.comboBoxBind2.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxBind2.Font")));
			this.errorProvider.SetIconAlignment(this.comboBoxBind2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxBind2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.comboBoxBind2, ((int)(resources.GetObject("comboBoxBind2.IconPadding"))));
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
			this.comboBoxBind2.Visible = ((bool)(resources.GetObject("comboBoxBind2.Visible")));
			this.comboBoxBind2.Validating += new CancelEventHandler(this.comboBoxBind_Validating);
			this.comboBoxBind2.Validated += new EventHandler(this.comboBoxBind_Changed);
			this.comboBoxBind2.SelectedIndexChanged += new EventHandler(this.comboBoxBind_Changed);
			// 
			// labelBindValue2
			// 
			this.labelBindValue2.AccessibleDescription = resources.GetString("labelBindValue2.AccessibleDescription");
			this.labelBindValue2.AccessibleName = resources.GetString("labelBindValue2.AccessibleName");
			this.labelBindValue2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelBindValue2.Anchor")));
			this.labelBindValue2.AutoSize = ((bool)(resources.GetObject("labelBindValue2.AutoSize")));
			this.labelBindValue2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelBindValue2.Dock")));
			this.labelBindValue2.Enabled = ((bool)(resources.GetObject("labelBindValue2.Enabled")));
			this.errorProvider.SetError(this.labelBindValue2, resources.GetString("labelBindValue2.Error"));
			this.labelBindValue2.Font = ((System.Drawing.Font)(resources.GetObject("labelBindValue2.Font")));
			this.errorProvider.SetIconAlignment(this.labelBindValue2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelBindValue2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.labelBindValue2, ((int)(resources.GetObject("labelBindValue2.IconPadding"))));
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
			this.errorProvider.SetError(this.panelBind5, resources.GetString("panelBind5.Error"));
			this.panelBind5.Font = ((System.Drawing.Font)(resources.GetObject("panelBind5.Font")));
			this.errorProvider.SetIconAlignment(this.panelBind5, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelBind5.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.panelBind5, ((int)(resources.GetObject("panelBind5.IconPadding"))));
			this.panelBind5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelBind5.ImeMode")));
			this.panelBind5.Location = ((System.Drawing.Point)(resources.GetObject("panelBind5.Location")));
			this.panelBind5.Name = "panelBind5";
			this.panelBind5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelBind5.RightToLeft")));
			this.panelBind5.Size = ((System.Drawing.Size)(resources.GetObject("panelBind5.Size")));
			this.panelBind5.TabIndex = ((int)(resources.GetObject("panelBind5.TabIndex")));
			this.panelBind5.Text = resources.GetString("panelBind5.Text");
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
			this.errorProvider.SetError(this.comboBoxBind5, resources.GetString("comboBoxBind5.Error"));
			this.comboBoxBind5.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxBind5.Font")));
			this.errorProvider.SetIconAlignment(this.comboBoxBind5, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxBind5.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.comboBoxBind5, ((int)(resources.GetObject("comboBoxBind5.IconPadding"))));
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
			this.comboBoxBind5.Visible = ((bool)(resources.GetObject("comboBoxBind5.Visible")));
			this.comboBoxBind5.Validating += new CancelEventHandler(this.comboBoxBind_Validating);
			this.comboBoxBind5.Validated += new EventHandler(this.comboBoxBind_Changed);
			this.comboBoxBind5.SelectedIndexChanged += new EventHandler(this.comboBoxBind_Changed);
			// 
			// labelBindValue5
			// 
			this.labelBindValue5.AccessibleDescription = resources.GetString("labelBindValue5.AccessibleDescription");
			this.labelBindValue5.AccessibleName = resources.GetString("labelBindValue5.AccessibleName");
			this.labelBindValue5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelBindValue5.Anchor")));
			this.labelBindValue5.AutoSize = ((bool)(resources.GetObject("labelBindValue5.AutoSize")));
			this.labelBindValue5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelBindValue5.Dock")));
			this.labelBindValue5.Enabled = ((bool)(resources.GetObject("labelBindValue5.Enabled")));
			this.errorProvider.SetError(this.labelBindValue5, resources.GetString("labelBindValue5.Error"));
			this.labelBindValue5.Font = ((System.Drawing.Font)(resources.GetObject("labelBindValue5.Font")));
			this.errorProvider.SetIconAlignment(this.labelBindValue5, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelBindValue5.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.labelBindValue5, ((int)(resources.GetObject("labelBindValue5.IconPadding"))));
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
			this.labelBindValue5.Visible = ((bool)(resources.GetObject("labelBindValue5.Visible")));
			// 
			// comboBoxChartType
			// 
			this.comboBoxChartType.AccessibleDescription = resources.GetString("comboBoxChartType.AccessibleDescription");
			this.comboBoxChartType.AccessibleName = resources.GetString("comboBoxChartType.AccessibleName");
			this.comboBoxChartType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxChartType.Anchor")));
			this.comboBoxChartType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxChartType.BackgroundImage")));
			this.comboBoxChartType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxChartType.Dock")));
			this.comboBoxChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxChartType.Enabled = ((bool)(resources.GetObject("comboBoxChartType.Enabled")));
			this.errorProvider.SetError(this.comboBoxChartType, resources.GetString("comboBoxChartType.Error"));
			this.comboBoxChartType.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxChartType.Font")));
			this.errorProvider.SetIconAlignment(this.comboBoxChartType, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxChartType.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.comboBoxChartType, ((int)(resources.GetObject("comboBoxChartType.IconPadding"))));
			this.comboBoxChartType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxChartType.ImeMode")));
			this.comboBoxChartType.IntegralHeight = ((bool)(resources.GetObject("comboBoxChartType.IntegralHeight")));
			this.comboBoxChartType.ItemHeight = ((int)(resources.GetObject("comboBoxChartType.ItemHeight")));
			this.comboBoxChartType.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxChartType.Location")));
			this.comboBoxChartType.MaxDropDownItems = ((int)(resources.GetObject("comboBoxChartType.MaxDropDownItems")));
			this.comboBoxChartType.MaxLength = ((int)(resources.GetObject("comboBoxChartType.MaxLength")));
			this.comboBoxChartType.Name = "comboBoxChartType";
			this.comboBoxChartType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxChartType.RightToLeft")));
			this.comboBoxChartType.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxChartType.Size")));
			this.comboBoxChartType.TabIndex = ((int)(resources.GetObject("comboBoxChartType.TabIndex")));
			this.comboBoxChartType.Text = resources.GetString("comboBoxChartType.Text");
			this.comboBoxChartType.Visible = ((bool)(resources.GetObject("comboBoxChartType.Visible")));
			this.comboBoxChartType.Validating += new CancelEventHandler(this.comboBoxChartType_Validating);
			this.comboBoxChartType.SelectedIndexChanged += new EventHandler(this.comboBoxChartType_SelectedIndexChanged);
			this.comboBoxChartType.Validated += new EventHandler(this.comboBoxChartType_SelectedIndexChanged);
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
			this.errorProvider.SetError(this.textBoxSeriesName, resources.GetString("textBoxSeriesName.Error"));
			this.textBoxSeriesName.Font = ((System.Drawing.Font)(resources.GetObject("textBoxSeriesName.Font")));
			this.errorProvider.SetIconAlignment(this.textBoxSeriesName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxSeriesName.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.textBoxSeriesName, ((int)(resources.GetObject("textBoxSeriesName.IconPadding"))));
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
			this.textBoxSeriesName.Visible = ((bool)(resources.GetObject("textBoxSeriesName.Visible")));
			this.textBoxSeriesName.WordWrap = ((bool)(resources.GetObject("textBoxSeriesName.WordWrap")));
			this.textBoxSeriesName.Validated += new EventHandler(this.textBoxSeriesName_Validated);
			// 
			// labelSeriesName
			// 
			this.labelSeriesName.AccessibleDescription = resources.GetString("labelSeriesName.AccessibleDescription");
			this.labelSeriesName.AccessibleName = resources.GetString("labelSeriesName.AccessibleName");
			this.labelSeriesName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelSeriesName.Anchor")));
			this.labelSeriesName.AutoSize = ((bool)(resources.GetObject("labelSeriesName.AutoSize")));
			this.labelSeriesName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelSeriesName.Dock")));
			this.labelSeriesName.Enabled = ((bool)(resources.GetObject("labelSeriesName.Enabled")));
			this.errorProvider.SetError(this.labelSeriesName, resources.GetString("labelSeriesName.Error"));
			this.labelSeriesName.Font = ((System.Drawing.Font)(resources.GetObject("labelSeriesName.Font")));
			this.errorProvider.SetIconAlignment(this.labelSeriesName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelSeriesName.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.labelSeriesName, ((int)(resources.GetObject("labelSeriesName.IconPadding"))));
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
			this.labelSeriesName.Visible = ((bool)(resources.GetObject("labelSeriesName.Visible")));
			// 
			// label1
			// 
			this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.errorProvider.SetError(this.label1, resources.GetString("label1.Error"));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.errorProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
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
			// label2
			// 
			this.label2.AccessibleDescription = resources.GetString("label2.AccessibleDescription");
			this.label2.AccessibleName = resources.GetString("label2.AccessibleName");
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			this.errorProvider.SetError(this.label2, resources.GetString("label2.Error"));
			this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
			this.errorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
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
			// label4
			// 
			this.label4.AccessibleDescription = resources.GetString("label4.AccessibleDescription");
			this.label4.AccessibleName = resources.GetString("label4.AccessibleName");
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label4.Anchor")));
			this.label4.AutoSize = ((bool)(resources.GetObject("label4.AutoSize")));
			this.label4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label4.Dock")));
			this.label4.Enabled = ((bool)(resources.GetObject("label4.Enabled")));
			this.errorProvider.SetError(this.label4, resources.GetString("label4.Error"));
			this.label4.Font = ((System.Drawing.Font)(resources.GetObject("label4.Font")));
			this.errorProvider.SetIconAlignment(this.label4, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label4.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label4, ((int)(resources.GetObject("label4.IconPadding"))));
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
			// label5
			// 
			this.label5.AccessibleDescription = resources.GetString("label5.AccessibleDescription");
			this.label5.AccessibleName = resources.GetString("label5.AccessibleName");
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label5.Anchor")));
			this.label5.AutoSize = ((bool)(resources.GetObject("label5.AutoSize")));
			this.label5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label5.Dock")));
			this.label5.Enabled = ((bool)(resources.GetObject("label5.Enabled")));
			this.errorProvider.SetError(this.label5, resources.GetString("label5.Error"));
			this.label5.Font = ((System.Drawing.Font)(resources.GetObject("label5.Font")));
			this.errorProvider.SetIconAlignment(this.label5, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label5.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label5, ((int)(resources.GetObject("label5.IconPadding"))));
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
			// label6
			// 
			this.label6.AccessibleDescription = resources.GetString("label6.AccessibleDescription");
			this.label6.AccessibleName = resources.GetString("label6.AccessibleName");
			this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label6.Anchor")));
			this.label6.AutoSize = ((bool)(resources.GetObject("label6.AutoSize")));
			this.label6.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label6.Dock")));
			this.label6.Enabled = ((bool)(resources.GetObject("label6.Enabled")));
			this.errorProvider.SetError(this.label6, resources.GetString("label6.Error"));
			this.label6.Font = ((System.Drawing.Font)(resources.GetObject("label6.Font")));
			this.errorProvider.SetIconAlignment(this.label6, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label6.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label6, ((int)(resources.GetObject("label6.IconPadding"))));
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
			// comboBoxArea
			// 
			this.comboBoxArea.AccessibleDescription = resources.GetString("comboBoxArea.AccessibleDescription");
			this.comboBoxArea.AccessibleName = resources.GetString("comboBoxArea.AccessibleName");
			this.comboBoxArea.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxArea.Anchor")));
			this.comboBoxArea.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxArea.BackgroundImage")));
			this.comboBoxArea.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxArea.Dock")));
			this.comboBoxArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxArea.Enabled = ((bool)(resources.GetObject("comboBoxArea.Enabled")));
			this.errorProvider.SetError(this.comboBoxArea, resources.GetString("comboBoxArea.Error"));
			this.comboBoxArea.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxArea.Font")));
			this.errorProvider.SetIconAlignment(this.comboBoxArea, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxArea.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.comboBoxArea, ((int)(resources.GetObject("comboBoxArea.IconPadding"))));
			this.comboBoxArea.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxArea.ImeMode")));
			this.comboBoxArea.IntegralHeight = ((bool)(resources.GetObject("comboBoxArea.IntegralHeight")));
			this.comboBoxArea.ItemHeight = ((int)(resources.GetObject("comboBoxArea.ItemHeight")));
			this.comboBoxArea.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxArea.Location")));
			this.comboBoxArea.MaxDropDownItems = ((int)(resources.GetObject("comboBoxArea.MaxDropDownItems")));
			this.comboBoxArea.MaxLength = ((int)(resources.GetObject("comboBoxArea.MaxLength")));
			this.comboBoxArea.Name = "comboBoxArea";
			this.comboBoxArea.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxArea.RightToLeft")));
			this.comboBoxArea.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxArea.Size")));
			this.comboBoxArea.TabIndex = ((int)(resources.GetObject("comboBoxArea.TabIndex")));
			this.comboBoxArea.Text = resources.GetString("comboBoxArea.Text");
			this.comboBoxArea.Visible = ((bool)(resources.GetObject("comboBoxArea.Visible")));
			this.comboBoxArea.Validating += new CancelEventHandler(this.comboBoxArea_Validating);
			this.comboBoxArea.SelectedIndexChanged += new EventHandler(this.comboBoxArea_SelectedIndexChanged);
			// 
			// comboBoxLegend
			// 
			this.comboBoxLegend.AccessibleDescription = resources.GetString("comboBoxLegend.AccessibleDescription");
			this.comboBoxLegend.AccessibleName = resources.GetString("comboBoxLegend.AccessibleName");
			this.comboBoxLegend.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxLegend.Anchor")));
			this.comboBoxLegend.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxLegend.BackgroundImage")));
			this.comboBoxLegend.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxLegend.Dock")));
			this.comboBoxLegend.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLegend.Enabled = ((bool)(resources.GetObject("comboBoxLegend.Enabled")));
			this.errorProvider.SetError(this.comboBoxLegend, resources.GetString("comboBoxLegend.Error"));
			this.comboBoxLegend.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxLegend.Font")));
			this.errorProvider.SetIconAlignment(this.comboBoxLegend, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxLegend.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.comboBoxLegend, ((int)(resources.GetObject("comboBoxLegend.IconPadding"))));
			this.comboBoxLegend.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxLegend.ImeMode")));
			this.comboBoxLegend.IntegralHeight = ((bool)(resources.GetObject("comboBoxLegend.IntegralHeight")));
			this.comboBoxLegend.ItemHeight = ((int)(resources.GetObject("comboBoxLegend.ItemHeight")));
			this.comboBoxLegend.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxLegend.Location")));
			this.comboBoxLegend.MaxDropDownItems = ((int)(resources.GetObject("comboBoxLegend.MaxDropDownItems")));
			this.comboBoxLegend.MaxLength = ((int)(resources.GetObject("comboBoxLegend.MaxLength")));
			this.comboBoxLegend.Name = "comboBoxLegend";
			this.comboBoxLegend.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxLegend.RightToLeft")));
			this.comboBoxLegend.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxLegend.Size")));
			this.comboBoxLegend.TabIndex = ((int)(resources.GetObject("comboBoxLegend.TabIndex")));
			this.comboBoxLegend.Text = resources.GetString("comboBoxLegend.Text");
			this.comboBoxLegend.Visible = ((bool)(resources.GetObject("comboBoxLegend.Visible")));
			this.comboBoxLegend.SelectedIndexChanged += new EventHandler(this.comboBoxLegend_SelectedIndexChanged);
			// 
			// comboBoxAxisX
			// 
			this.comboBoxAxisX.AccessibleDescription = resources.GetString("comboBoxAxisX.AccessibleDescription");
			this.comboBoxAxisX.AccessibleName = resources.GetString("comboBoxAxisX.AccessibleName");
			this.comboBoxAxisX.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxAxisX.Anchor")));
			this.comboBoxAxisX.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxAxisX.BackgroundImage")));
			this.comboBoxAxisX.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxAxisX.Dock")));
			this.comboBoxAxisX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAxisX.Enabled = ((bool)(resources.GetObject("comboBoxAxisX.Enabled")));
			this.errorProvider.SetError(this.comboBoxAxisX, resources.GetString("comboBoxAxisX.Error"));
			this.comboBoxAxisX.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxAxisX.Font")));
			this.errorProvider.SetIconAlignment(this.comboBoxAxisX, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxAxisX.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.comboBoxAxisX, ((int)(resources.GetObject("comboBoxAxisX.IconPadding"))));
			this.comboBoxAxisX.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxAxisX.ImeMode")));
			this.comboBoxAxisX.IntegralHeight = ((bool)(resources.GetObject("comboBoxAxisX.IntegralHeight")));
			this.comboBoxAxisX.ItemHeight = ((int)(resources.GetObject("comboBoxAxisX.ItemHeight")));
			this.comboBoxAxisX.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxAxisX.Location")));
			this.comboBoxAxisX.MaxDropDownItems = ((int)(resources.GetObject("comboBoxAxisX.MaxDropDownItems")));
			this.comboBoxAxisX.MaxLength = ((int)(resources.GetObject("comboBoxAxisX.MaxLength")));
			this.comboBoxAxisX.Name = "comboBoxAxisX";
			this.comboBoxAxisX.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxAxisX.RightToLeft")));
			this.comboBoxAxisX.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxAxisX.Size")));
			this.comboBoxAxisX.TabIndex = ((int)(resources.GetObject("comboBoxAxisX.TabIndex")));
			this.comboBoxAxisX.Text = resources.GetString("comboBoxAxisX.Text");
			this.comboBoxAxisX.Visible = ((bool)(resources.GetObject("comboBoxAxisX.Visible")));
			this.comboBoxAxisX.Validating += new CancelEventHandler(this.comboBoxAxis_Validating);
			this.comboBoxAxisX.SelectedIndexChanged += new EventHandler(this.comboBoxAxisX_SelectedIndexChanged);
			// 
			// comboBoxAxisY
			// 
			this.comboBoxAxisY.AccessibleDescription = resources.GetString("comboBoxAxisY.AccessibleDescription");
			this.comboBoxAxisY.AccessibleName = resources.GetString("comboBoxAxisY.AccessibleName");
			this.comboBoxAxisY.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxAxisY.Anchor")));
			this.comboBoxAxisY.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxAxisY.BackgroundImage")));
			this.comboBoxAxisY.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxAxisY.Dock")));
			this.comboBoxAxisY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAxisY.Enabled = ((bool)(resources.GetObject("comboBoxAxisY.Enabled")));
			this.errorProvider.SetError(this.comboBoxAxisY, resources.GetString("comboBoxAxisY.Error"));
			this.comboBoxAxisY.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxAxisY.Font")));
			this.errorProvider.SetIconAlignment(this.comboBoxAxisY, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxAxisY.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.comboBoxAxisY, ((int)(resources.GetObject("comboBoxAxisY.IconPadding"))));
			this.comboBoxAxisY.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxAxisY.ImeMode")));
			this.comboBoxAxisY.IntegralHeight = ((bool)(resources.GetObject("comboBoxAxisY.IntegralHeight")));
			this.comboBoxAxisY.ItemHeight = ((int)(resources.GetObject("comboBoxAxisY.ItemHeight")));
			this.comboBoxAxisY.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxAxisY.Location")));
			this.comboBoxAxisY.MaxDropDownItems = ((int)(resources.GetObject("comboBoxAxisY.MaxDropDownItems")));
			this.comboBoxAxisY.MaxLength = ((int)(resources.GetObject("comboBoxAxisY.MaxLength")));
			this.comboBoxAxisY.Name = "comboBoxAxisY";
			this.comboBoxAxisY.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxAxisY.RightToLeft")));
			this.comboBoxAxisY.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxAxisY.Size")));
			this.comboBoxAxisY.TabIndex = ((int)(resources.GetObject("comboBoxAxisY.TabIndex")));
			this.comboBoxAxisY.Text = resources.GetString("comboBoxAxisY.Text");
			this.comboBoxAxisY.Visible = ((bool)(resources.GetObject("comboBoxAxisY.Visible")));
			this.comboBoxAxisY.Validating += new CancelEventHandler(this.comboBoxAxis_Validating);
			this.comboBoxAxisY.SelectedIndexChanged += new EventHandler(this.comboBoxAxisY_SelectedIndexChanged);
			// 
			// checkBoxVisible
			// 
			this.checkBoxVisible.AccessibleDescription = resources.GetString("checkBoxVisible.AccessibleDescription");
			this.checkBoxVisible.AccessibleName = resources.GetString("checkBoxVisible.AccessibleName");
			this.checkBoxVisible.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxVisible.Anchor")));
			this.checkBoxVisible.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxVisible.Appearance")));
			this.checkBoxVisible.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxVisible.BackgroundImage")));
			this.checkBoxVisible.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxVisible.CheckAlign")));
			this.checkBoxVisible.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxVisible.Dock")));
			this.checkBoxVisible.Enabled = ((bool)(resources.GetObject("checkBoxVisible.Enabled")));
			this.errorProvider.SetError(this.checkBoxVisible, resources.GetString("checkBoxVisible.Error"));
			this.checkBoxVisible.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxVisible.FlatStyle")));
			this.checkBoxVisible.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxVisible.Font")));
			this.errorProvider.SetIconAlignment(this.checkBoxVisible, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxVisible.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.checkBoxVisible, ((int)(resources.GetObject("checkBoxVisible.IconPadding"))));
			this.checkBoxVisible.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxVisible.Image")));
			this.checkBoxVisible.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxVisible.ImageAlign")));
			this.checkBoxVisible.ImageIndex = ((int)(resources.GetObject("checkBoxVisible.ImageIndex")));
			this.checkBoxVisible.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxVisible.ImeMode")));
			this.checkBoxVisible.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxVisible.Location")));
			this.checkBoxVisible.Name = "checkBoxVisible";
			this.checkBoxVisible.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxVisible.RightToLeft")));
			this.checkBoxVisible.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxVisible.Size")));
			this.checkBoxVisible.TabIndex = ((int)(resources.GetObject("checkBoxVisible.TabIndex")));
			this.checkBoxVisible.Text = resources.GetString("checkBoxVisible.Text");
			this.checkBoxVisible.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxVisible.TextAlign")));
			this.checkBoxVisible.Visible = ((bool)(resources.GetObject("checkBoxVisible.Visible")));
			this.checkBoxVisible.CheckedChanged += new EventHandler(this.checkBoxVisible_CheckedChanged);
			// 
			// buttonCustomProps
			// 
			this.buttonCustomProps.AccessibleDescription = resources.GetString("buttonCustomProps.AccessibleDescription");
			this.buttonCustomProps.AccessibleName = resources.GetString("buttonCustomProps.AccessibleName");
			this.buttonCustomProps.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCustomProps.Anchor")));
			this.buttonCustomProps.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCustomProps.BackgroundImage")));
			this.buttonCustomProps.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonCustomProps.Dock")));
			this.buttonCustomProps.Enabled = ((bool)(resources.GetObject("buttonCustomProps.Enabled")));
			this.errorProvider.SetError(this.buttonCustomProps, resources.GetString("buttonCustomProps.Error"));
			this.buttonCustomProps.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonCustomProps.FlatStyle")));
			this.buttonCustomProps.Font = ((System.Drawing.Font)(resources.GetObject("buttonCustomProps.Font")));
			this.errorProvider.SetIconAlignment(this.buttonCustomProps, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonCustomProps.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.buttonCustomProps, ((int)(resources.GetObject("buttonCustomProps.IconPadding"))));
			this.buttonCustomProps.Image = ((System.Drawing.Image)(resources.GetObject("buttonCustomProps.Image")));
			this.buttonCustomProps.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCustomProps.ImageAlign")));
			this.buttonCustomProps.ImageIndex = ((int)(resources.GetObject("buttonCustomProps.ImageIndex")));
			this.buttonCustomProps.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonCustomProps.ImeMode")));
			this.buttonCustomProps.Location = ((System.Drawing.Point)(resources.GetObject("buttonCustomProps.Location")));
			this.buttonCustomProps.Name = "buttonCustomProps";
			this.buttonCustomProps.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonCustomProps.RightToLeft")));
			this.buttonCustomProps.Size = ((System.Drawing.Size)(resources.GetObject("buttonCustomProps.Size")));
			this.buttonCustomProps.TabIndex = ((int)(resources.GetObject("buttonCustomProps.TabIndex")));
			this.buttonCustomProps.Text = resources.GetString("buttonCustomProps.Text");
			this.buttonCustomProps.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCustomProps.TextAlign")));
			this.buttonCustomProps.Visible = ((bool)(resources.GetObject("buttonCustomProps.Visible")));
			this.buttonCustomProps.Click += new EventHandler(this.buttonCustomProps_Click);
			// 
			// tabPagePoints
			// 
			this.tabPagePoints.AccessibleDescription = resources.GetString("tabPagePoints.AccessibleDescription");
			this.tabPagePoints.AccessibleName = resources.GetString("tabPagePoints.AccessibleName");
			this.tabPagePoints.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPagePoints.Anchor")));
			this.tabPagePoints.AutoScroll = ((bool)(resources.GetObject("tabPagePoints.AutoScroll")));
			this.tabPagePoints.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPagePoints.AutoScrollMargin")));
			this.tabPagePoints.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPagePoints.AutoScrollMinSize")));
			this.tabPagePoints.BackColor = Color.AliceBlue;
			this.tabPagePoints.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPagePoints.BackgroundImage")));
			this.tabPagePoints.Controls.Add(this.panelPointProperties);
			this.tabPagePoints.Controls.Add(this.yaPanel1);
			this.tabPagePoints.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPagePoints.Dock")));
			this.tabPagePoints.Enabled = ((bool)(resources.GetObject("tabPagePoints.Enabled")));
			this.tabPagePoints.Font = ((System.Drawing.Font)(resources.GetObject("tabPagePoints.Font")));
			this.tabPagePoints.ImageIndex = ((int)(resources.GetObject("tabPagePoints.ImageIndex")));
			this.tabPagePoints.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPagePoints.ImeMode")));
			this.tabPagePoints.Location = ((System.Drawing.Point)(resources.GetObject("tabPagePoints.Location")));
			this.tabPagePoints.Name = "tabPagePoints";
			this.tabPagePoints.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPagePoints.RightToLeft")));
			this.tabPagePoints.Size = ((System.Drawing.Size)(resources.GetObject("tabPagePoints.Size")));
			this.tabPagePoints.TabIndex = ((int)(resources.GetObject("tabPagePoints.TabIndex")));
			this.tabPagePoints.Text = resources.GetString("tabPagePoints.Text");
			this.tabPagePoints.ToolTipText = resources.GetString("tabPagePoints.ToolTipText");
			this.tabPagePoints.Visible = ((bool)(resources.GetObject("tabPagePoints.Visible")));
			// 
			// panelPointProperties
			// 
			this.panelPointProperties.AccessibleDescription = resources.GetString("panelPointProperties.AccessibleDescription");
			this.panelPointProperties.AccessibleName = resources.GetString("panelPointProperties.AccessibleName");
			this.panelPointProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelPointProperties.Anchor")));
			this.panelPointProperties.AutoScroll = ((bool)(resources.GetObject("panelPointProperties.AutoScroll")));
			this.panelPointProperties.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelPointProperties.AutoScrollMargin")));
			this.panelPointProperties.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelPointProperties.AutoScrollMinSize")));
			this.panelPointProperties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPointProperties.BackgroundImage")));
			this.panelPointProperties.BorderColor = Color.FromArgb(0, 45, 150);
			this.panelPointProperties.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPointProperties.BorderWidth = 1;
			this.panelPointProperties.Controls.Add(this.propertyGridPointProperties);
			this.panelPointProperties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelPointProperties.Dock")));
			this.panelPointProperties.Enabled = ((bool)(resources.GetObject("panelPointProperties.Enabled")));
			this.panelPointProperties.TitleEndColor = Color.FromArgb(3, 56, 147);
			this.errorProvider.SetError(this.panelPointProperties, resources.GetString("panelPointProperties.Error"));
			this.panelPointProperties.Expandable = false;
			this.panelPointProperties.Font = ((System.Drawing.Font)(resources.GetObject("panelPointProperties.Font")));
			this.panelPointProperties.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.errorProvider.SetIconAlignment(this.panelPointProperties, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelPointProperties.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.panelPointProperties, ((int)(resources.GetObject("panelPointProperties.IconPadding"))));
			this.panelPointProperties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelPointProperties.ImeMode")));
			this.panelPointProperties.Location = ((System.Drawing.Point)(resources.GetObject("panelPointProperties.Location")));
			this.panelPointProperties.Name = "panelPointProperties";
			this.panelPointProperties.State = default(DesignerPage);
			this.panelPointProperties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelPointProperties.RightToLeft")));
			this.panelPointProperties.Size = ((System.Drawing.Size)(resources.GetObject("panelPointProperties.Size")));
			this.panelPointProperties.TitleStartColor = Color.FromArgb(89, 135, 214);
			this.panelPointProperties.TabIndex = ((int)(resources.GetObject("panelPointProperties.TabIndex")));
			this.panelPointProperties.TabStop = false;
			this.panelPointProperties.Text = resources.GetString("panelPointProperties.Text");
			this.panelPointProperties.TitleTextColor = Color.White;
			this.panelPointProperties.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.panelPointProperties.Visible = ((bool)(resources.GetObject("panelPointProperties.Visible")));
			// 
			// propertyGridPointProperties
			// 
			this.propertyGridPointProperties.AccessibleDescription = resources.GetString("propertyGridPointProperties.AccessibleDescription");
			this.propertyGridPointProperties.AccessibleName = resources.GetString("propertyGridPointProperties.AccessibleName");
			this.propertyGridPointProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("propertyGridPointProperties.Anchor")));
			this.propertyGridPointProperties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("propertyGridPointProperties.BackgroundImage")));
			this.propertyGridPointProperties.CommandsBackColor = Color.AliceBlue;
			this.propertyGridPointProperties.CommandsVisibleIfAvailable = true;
			this.propertyGridPointProperties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("propertyGridPointProperties.Dock")));
			this.propertyGridPointProperties.Enabled = ((bool)(resources.GetObject("propertyGridPointProperties.Enabled")));
			this.errorProvider.SetError(this.propertyGridPointProperties, resources.GetString("propertyGridPointProperties.Error"));
			this.propertyGridPointProperties.Font = ((System.Drawing.Font)(resources.GetObject("propertyGridPointProperties.Font")));
			this.propertyGridPointProperties.HelpVisible = ((bool)(resources.GetObject("propertyGridPointProperties.HelpVisible")));
			this.errorProvider.SetIconAlignment(this.propertyGridPointProperties, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("propertyGridPointProperties.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.propertyGridPointProperties, ((int)(resources.GetObject("propertyGridPointProperties.IconPadding"))));
			this.propertyGridPointProperties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("propertyGridPointProperties.ImeMode")));
			this.propertyGridPointProperties.LargeButtons = false;
			this.propertyGridPointProperties.LineColor = SystemColors.ScrollBar;
			this.propertyGridPointProperties.Location = ((System.Drawing.Point)(resources.GetObject("propertyGridPointProperties.Location")));
			this.propertyGridPointProperties.Name = "propertyGridPointProperties";
			this.propertyGridPointProperties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("propertyGridPointProperties.RightToLeft")));
			this.propertyGridPointProperties.Size = ((System.Drawing.Size)(resources.GetObject("propertyGridPointProperties.Size")));
			this.propertyGridPointProperties.TabIndex = ((int)(resources.GetObject("propertyGridPointProperties.TabIndex")));
			this.propertyGridPointProperties.Text = resources.GetString("propertyGridPointProperties.Text");
			this.propertyGridPointProperties.ToolbarVisible = false;
			this.propertyGridPointProperties.ViewBackColor = SystemColors.Window;
			this.propertyGridPointProperties.ViewForeColor = SystemColors.WindowText;
			this.propertyGridPointProperties.Visible = ((bool)(resources.GetObject("propertyGridPointProperties.Visible")));
			this.propertyGridPointProperties.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGridPointProperties_PropertyValueChanged);
			// 
			// yaPanel1
			// 
			this.yaPanel1.AccessibleDescription = resources.GetString("yaPanel1.AccessibleDescription");
			this.yaPanel1.AccessibleName = resources.GetString("yaPanel1.AccessibleName");
			this.yaPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("yaPanel1.Anchor")));
			this.yaPanel1.AutoScroll = ((bool)(resources.GetObject("yaPanel1.AutoScroll")));
			this.yaPanel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("yaPanel1.AutoScrollMargin")));
			this.yaPanel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("yaPanel1.AutoScrollMinSize")));
			this.yaPanel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("yaPanel1.BackgroundImage")));
			this.yaPanel1.BorderColor = Color.FromArgb(0, 45, 150);
			this.yaPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.yaPanel1.BorderWidth = 1;
			this.yaPanel1.Controls.Add(this.collEditorPoints);
			this.yaPanel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("yaPanel1.Dock")));
			this.yaPanel1.Enabled = ((bool)(resources.GetObject("yaPanel1.Enabled")));
			this.yaPanel1.TitleEndColor = Color.FromArgb(3, 56, 147);
			this.errorProvider.SetError(this.yaPanel1, resources.GetString("yaPanel1.Error"));
			this.yaPanel1.Expandable = false;
			this.yaPanel1.Font = ((System.Drawing.Font)(resources.GetObject("yaPanel1.Font")));
			this.yaPanel1.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.errorProvider.SetIconAlignment(this.yaPanel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("yaPanel1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.yaPanel1, ((int)(resources.GetObject("yaPanel1.IconPadding"))));
			this.yaPanel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("yaPanel1.ImeMode")));
			this.yaPanel1.Location = ((System.Drawing.Point)(resources.GetObject("yaPanel1.Location")));
			this.yaPanel1.Name = "yaPanel1";
			this.yaPanel1.State = default(DesignerPage);
			this.yaPanel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("yaPanel1.RightToLeft")));
			this.yaPanel1.Size = ((System.Drawing.Size)(resources.GetObject("yaPanel1.Size")));
			this.yaPanel1.TitleStartColor = Color.FromArgb(89, 135, 214);
			this.yaPanel1.TabIndex = ((int)(resources.GetObject("yaPanel1.TabIndex")));
			this.yaPanel1.TabStop = false;
			this.yaPanel1.Text = resources.GetString("yaPanel1.Text");
			this.yaPanel1.TitleTextColor = Color.White;
			this.yaPanel1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.yaPanel1.Visible = ((bool)(resources.GetObject("yaPanel1.Visible")));
			// 
			// collEditorPoints
			// 
			this.collEditorPoints.AccessibleDescription = resources.GetString("collEditorPoints.AccessibleDescription");
			this.collEditorPoints.AccessibleName = resources.GetString("collEditorPoints.AccessibleName");
			this.collEditorPoints.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("collEditorPoints.Anchor")));
			this.collEditorPoints.AutoScroll = ((bool)(resources.GetObject("collEditorPoints.AutoScroll")));
			this.collEditorPoints.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("collEditorPoints.AutoScrollMargin")));
			this.collEditorPoints.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("collEditorPoints.AutoScrollMinSize")));
			this.collEditorPoints.BackColor = SystemColors.ControlDark;
			this.collEditorPoints.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("collEditorPoints.BackgroundImage")));
			this.collEditorPoints.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("collEditorPoints.Dock")));
			this.collEditorPoints.DockPadding.All = 1;
			this.collEditorPoints.Enabled = ((bool)(resources.GetObject("collEditorPoints.Enabled")));
			this.errorProvider.SetError(this.collEditorPoints, resources.GetString("collEditorPoints.Error"));
			this.collEditorPoints.Font = ((System.Drawing.Font)(resources.GetObject("collEditorPoints.Font")));
			this.errorProvider.SetIconAlignment(this.collEditorPoints, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("collEditorPoints.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.collEditorPoints, ((int)(resources.GetObject("collEditorPoints.IconPadding"))));
			this.collEditorPoints.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("collEditorPoints.ImeMode")));
			this.collEditorPoints.DataSource = null;
			this.collEditorPoints.Location = ((System.Drawing.Point)(resources.GetObject("collEditorPoints.Location")));
			this.collEditorPoints.Name = "collEditorPoints";
			this.collEditorPoints.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("collEditorPoints.RightToLeft")));
			this.collEditorPoints.SelectedValue = null;
			this.collEditorPoints.Size = ((System.Drawing.Size)(resources.GetObject("collEditorPoints.Size")));
			this.collEditorPoints.TabIndex = ((int)(resources.GetObject("collEditorPoints.TabIndex")));
			this.collEditorPoints.Visible = ((bool)(resources.GetObject("collEditorPoints.Visible")));
			// 
			// tabPageAnno
			// 
			this.tabPageAnno.AccessibleDescription = resources.GetString("tabPageAnno.AccessibleDescription");
			this.tabPageAnno.AccessibleName = resources.GetString("tabPageAnno.AccessibleName");
			this.tabPageAnno.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageAnno.Anchor")));
			this.tabPageAnno.AutoScroll = ((bool)(resources.GetObject("tabPageAnno.AutoScroll")));
			this.tabPageAnno.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageAnno.AutoScrollMargin")));
			this.tabPageAnno.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageAnno.AutoScrollMinSize")));
			this.tabPageAnno.BackColor = Color.AliceBlue;
			this.tabPageAnno.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageAnno.BackgroundImage")));
			this.tabPageAnno.Controls.Add(this.yaPanel2);
			this.tabPageAnno.Controls.Add(this.panelAnnoProperties);
			this.tabPageAnno.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageAnno.Dock")));
			this.tabPageAnno.Enabled = ((bool)(resources.GetObject("tabPageAnno.Enabled")));
			this.tabPageAnno.Font = ((System.Drawing.Font)(resources.GetObject("tabPageAnno.Font")));
			this.tabPageAnno.ImageIndex = ((int)(resources.GetObject("tabPageAnno.ImageIndex")));
			this.tabPageAnno.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageAnno.ImeMode")));
			this.tabPageAnno.Location = ((System.Drawing.Point)(resources.GetObject("tabPageAnno.Location")));
			this.tabPageAnno.Name = "tabPageAnno";
			this.tabPageAnno.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageAnno.RightToLeft")));
			this.tabPageAnno.Size = ((System.Drawing.Size)(resources.GetObject("tabPageAnno.Size")));
			this.tabPageAnno.TabIndex = ((int)(resources.GetObject("tabPageAnno.TabIndex")));
			this.tabPageAnno.Text = resources.GetString("tabPageAnno.Text");
			this.tabPageAnno.ToolTipText = resources.GetString("tabPageAnno.ToolTipText");
			this.tabPageAnno.Visible = ((bool)(resources.GetObject("tabPageAnno.Visible")));
			// 
			// yaPanel2
			// 
			this.yaPanel2.AccessibleDescription = resources.GetString("yaPanel2.AccessibleDescription");
			this.yaPanel2.AccessibleName = resources.GetString("yaPanel2.AccessibleName");
			this.yaPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("yaPanel2.Anchor")));
			this.yaPanel2.AutoScroll = ((bool)(resources.GetObject("yaPanel2.AutoScroll")));
			this.yaPanel2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("yaPanel2.AutoScrollMargin")));
			this.yaPanel2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("yaPanel2.AutoScrollMinSize")));
			this.yaPanel2.BackColor = Color.AliceBlue;
			this.yaPanel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("yaPanel2.BackgroundImage")));
			this.yaPanel2.BorderColor = Color.FromArgb(0, 45, 150);
			this.yaPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.yaPanel2.BorderWidth = 1;
			this.yaPanel2.Controls.Add(this.collectionEditorAnnotations);
			this.yaPanel2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("yaPanel2.Dock")));
			this.yaPanel2.Enabled = ((bool)(resources.GetObject("yaPanel2.Enabled")));
			this.yaPanel2.TitleEndColor = Color.FromArgb(3, 56, 147);
			this.errorProvider.SetError(this.yaPanel2, resources.GetString("yaPanel2.Error"));
			this.yaPanel2.Expandable = false;
			this.yaPanel2.Font = ((System.Drawing.Font)(resources.GetObject("yaPanel2.Font")));
			this.yaPanel2.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.errorProvider.SetIconAlignment(this.yaPanel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("yaPanel2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.yaPanel2, ((int)(resources.GetObject("yaPanel2.IconPadding"))));
			this.yaPanel2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("yaPanel2.ImeMode")));
			this.yaPanel2.Location = ((System.Drawing.Point)(resources.GetObject("yaPanel2.Location")));
			this.yaPanel2.Name = "yaPanel2";
			this.yaPanel2.State = default(DesignerPage);
			this.yaPanel2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("yaPanel2.RightToLeft")));
			this.yaPanel2.Size = ((System.Drawing.Size)(resources.GetObject("yaPanel2.Size")));
			this.yaPanel2.TitleStartColor = Color.FromArgb(89, 135, 214);
			this.yaPanel2.TabIndex = ((int)(resources.GetObject("yaPanel2.TabIndex")));
			this.yaPanel2.TabStop = false;
			this.yaPanel2.Text = resources.GetString("yaPanel2.Text");
			this.yaPanel2.TitleTextColor = Color.White;
			this.yaPanel2.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.yaPanel2.Visible = ((bool)(resources.GetObject("yaPanel2.Visible")));
			// 
			// collectionEditorAnnotations
			// 
			this.collectionEditorAnnotations.AccessibleDescription = resources.GetString("collectionEditorAnnotations.AccessibleDescription");
			this.collectionEditorAnnotations.AccessibleName = resources.GetString("collectionEditorAnnotations.AccessibleName");
			this.collectionEditorAnnotations.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("collectionEditorAnnotations.Anchor")));
			this.collectionEditorAnnotations.AutoScroll = ((bool)(resources.GetObject("collectionEditorAnnotations.AutoScroll")));
			this.collectionEditorAnnotations.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("collectionEditorAnnotations.AutoScrollMargin")));
			this.collectionEditorAnnotations.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("collectionEditorAnnotations.AutoScrollMinSize")));
			this.collectionEditorAnnotations.BackColor = SystemColors.ControlDark;
			this.collectionEditorAnnotations.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("collectionEditorAnnotations.BackgroundImage")));
			this.collectionEditorAnnotations.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("collectionEditorAnnotations.Dock")));
			this.collectionEditorAnnotations.DockPadding.All = 1;
			this.collectionEditorAnnotations.Enabled = ((bool)(resources.GetObject("collectionEditorAnnotations.Enabled")));
			this.errorProvider.SetError(this.collectionEditorAnnotations, resources.GetString("collectionEditorAnnotations.Error"));
			this.collectionEditorAnnotations.Font = ((System.Drawing.Font)(resources.GetObject("collectionEditorAnnotations.Font")));
			this.errorProvider.SetIconAlignment(this.collectionEditorAnnotations, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("collectionEditorAnnotations.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.collectionEditorAnnotations, ((int)(resources.GetObject("collectionEditorAnnotations.IconPadding"))));
			this.collectionEditorAnnotations.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("collectionEditorAnnotations.ImeMode")));
			this.collectionEditorAnnotations.DataSource = null;
			this.collectionEditorAnnotations.Location = ((System.Drawing.Point)(resources.GetObject("collectionEditorAnnotations.Location")));
			this.collectionEditorAnnotations.Name = "collectionEditorAnnotations";
			this.collectionEditorAnnotations.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("collectionEditorAnnotations.RightToLeft")));
			this.collectionEditorAnnotations.SelectedValue = null;
			this.collectionEditorAnnotations.Size = ((System.Drawing.Size)(resources.GetObject("collectionEditorAnnotations.Size")));
			this.collectionEditorAnnotations.TabIndex = ((int)(resources.GetObject("collectionEditorAnnotations.TabIndex")));
			this.collectionEditorAnnotations.Visible = ((bool)(resources.GetObject("collectionEditorAnnotations.Visible")));
			// 
			// panelAnnoProperties
			// 
			this.panelAnnoProperties.AccessibleDescription = resources.GetString("panelAnnoProperties.AccessibleDescription");
			this.panelAnnoProperties.AccessibleName = resources.GetString("panelAnnoProperties.AccessibleName");
			this.panelAnnoProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelAnnoProperties.Anchor")));
			this.panelAnnoProperties.AutoScroll = ((bool)(resources.GetObject("panelAnnoProperties.AutoScroll")));
			this.panelAnnoProperties.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelAnnoProperties.AutoScrollMargin")));
			this.panelAnnoProperties.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelAnnoProperties.AutoScrollMinSize")));
			this.panelAnnoProperties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelAnnoProperties.BackgroundImage")));
			this.panelAnnoProperties.BorderColor = Color.FromArgb(0, 45, 150);
			this.panelAnnoProperties.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelAnnoProperties.BorderWidth = 1;
			this.panelAnnoProperties.Controls.Add(this.propertyGridAnnotation);
			this.panelAnnoProperties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelAnnoProperties.Dock")));
			this.panelAnnoProperties.Enabled = ((bool)(resources.GetObject("panelAnnoProperties.Enabled")));
			this.panelAnnoProperties.TitleEndColor = Color.FromArgb(3, 56, 147);
			this.errorProvider.SetError(this.panelAnnoProperties, resources.GetString("panelAnnoProperties.Error"));
			this.panelAnnoProperties.Expandable = false;
			this.panelAnnoProperties.Font = ((System.Drawing.Font)(resources.GetObject("panelAnnoProperties.Font")));
			this.panelAnnoProperties.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.errorProvider.SetIconAlignment(this.panelAnnoProperties, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelAnnoProperties.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.panelAnnoProperties, ((int)(resources.GetObject("panelAnnoProperties.IconPadding"))));
			this.panelAnnoProperties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelAnnoProperties.ImeMode")));
			this.panelAnnoProperties.Location = ((System.Drawing.Point)(resources.GetObject("panelAnnoProperties.Location")));
			this.panelAnnoProperties.Name = "panelAnnoProperties";
			this.panelAnnoProperties.State = default(DesignerPage);
			this.panelAnnoProperties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelAnnoProperties.RightToLeft")));
			this.panelAnnoProperties.Size = ((System.Drawing.Size)(resources.GetObject("panelAnnoProperties.Size")));
			this.panelAnnoProperties.TitleStartColor = Color.FromArgb(89, 135, 214);
			this.panelAnnoProperties.TabIndex = ((int)(resources.GetObject("panelAnnoProperties.TabIndex")));
			this.panelAnnoProperties.TabStop = false;
			this.panelAnnoProperties.Text = resources.GetString("panelAnnoProperties.Text");
			this.panelAnnoProperties.TitleTextColor = Color.White;
			this.panelAnnoProperties.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.panelAnnoProperties.Visible = ((bool)(resources.GetObject("panelAnnoProperties.Visible")));
			// 
			// propertyGridAnnotation
			// 
			this.propertyGridAnnotation.AccessibleDescription = resources.GetString("propertyGridAnnotation.AccessibleDescription");
			this.propertyGridAnnotation.AccessibleName = resources.GetString("propertyGridAnnotation.AccessibleName");
			this.propertyGridAnnotation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("propertyGridAnnotation.Anchor")));
			this.propertyGridAnnotation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("propertyGridAnnotation.BackgroundImage")));
			this.propertyGridAnnotation.CommandsBackColor = Color.AliceBlue;
			this.propertyGridAnnotation.CommandsVisibleIfAvailable = true;
			this.propertyGridAnnotation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("propertyGridAnnotation.Dock")));
			this.propertyGridAnnotation.Enabled = ((bool)(resources.GetObject("propertyGridAnnotation.Enabled")));
			this.errorProvider.SetError(this.propertyGridAnnotation, resources.GetString("propertyGridAnnotation.Error"));
			this.propertyGridAnnotation.Font = ((System.Drawing.Font)(resources.GetObject("propertyGridAnnotation.Font")));
			this.propertyGridAnnotation.HelpVisible = ((bool)(resources.GetObject("propertyGridAnnotation.HelpVisible")));
			this.errorProvider.SetIconAlignment(this.propertyGridAnnotation, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("propertyGridAnnotation.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.propertyGridAnnotation, ((int)(resources.GetObject("propertyGridAnnotation.IconPadding"))));
			this.propertyGridAnnotation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("propertyGridAnnotation.ImeMode")));
			this.propertyGridAnnotation.LargeButtons = false;
			this.propertyGridAnnotation.LineColor = SystemColors.ScrollBar;
			this.propertyGridAnnotation.Location = ((System.Drawing.Point)(resources.GetObject("propertyGridAnnotation.Location")));
			this.propertyGridAnnotation.Name = "propertyGridAnnotation";
			this.propertyGridAnnotation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("propertyGridAnnotation.RightToLeft")));
			this.propertyGridAnnotation.Size = ((System.Drawing.Size)(resources.GetObject("propertyGridAnnotation.Size")));
			this.propertyGridAnnotation.TabIndex = ((int)(resources.GetObject("propertyGridAnnotation.TabIndex")));
			this.propertyGridAnnotation.Text = resources.GetString("propertyGridAnnotation.Text");
			this.propertyGridAnnotation.ToolbarVisible = false;
			this.propertyGridAnnotation.ViewBackColor = SystemColors.Window;
			this.propertyGridAnnotation.ViewForeColor = SystemColors.WindowText;
			this.propertyGridAnnotation.Visible = ((bool)(resources.GetObject("propertyGridAnnotation.Visible")));
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			this.errorProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProvider.Icon")));
			// 
			// SeriesPage
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = Color.AliceBlue;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.tabControlProperties);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.errorProvider.SetError(this, resources.GetString("$this.Error"));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.errorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
			this.errorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "SeriesPage";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.tabControlProperties.ResumeLayout(false);
			this.tabPageGeneral.ResumeLayout(false);
			this.yaPanelDataBinding.ResumeLayout(false);
			this.panelBind1.ResumeLayout(false);
			this.panelBind4.ResumeLayout(false);
			this.panelBind3.ResumeLayout(false);
			this.panelBind2.ResumeLayout(false);
			this.panelBind5.ResumeLayout(false);
			this.tabPagePoints.ResumeLayout(false);
			this.panelPointProperties.ResumeLayout(false);
			this.yaPanel1.ResumeLayout(false);
			this.tabPageAnno.ResumeLayout(false);
			this.yaPanel2.ResumeLayout(false);
			this.panelAnnoProperties.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public CollectionEditor Editor
		{
			set{seriesEditor = value;}
		}

		public ChartDesignerForm Form{set{;}}

		/// <summary>
		/// Dereferences the chart, so a null value throws here; it must be assigned before
		/// OnItemAddEvent, which reads chart.ChartAreas.
		/// </summary>
		public SharpGraph Chart
		{
			set
			{
				chart = value;
				EditorHelpers.FillComboBox(chart.ChartAreas, comboBoxArea, true);
				EditorHelpers.FillComboBox(chart.Legends, comboBoxLegend, true);
			}
		}

		/// <summary>
		/// Only area and legend changes refill a list here; other kinds are ignored, as is any call
		/// made before Chart is set.
		/// </summary>
		public void OnCollectionChange(CollectionChangeKind type)
		{
			if ( chart == null )
				return;
			if ( type == CollectionChangeKind.area )
				EditorHelpers.FillComboBox(chart.ChartAreas, comboBoxArea, true);
			else if ( type == CollectionChangeKind.legend )
				EditorHelpers.FillComboBox( chart.Legends, comboBoxLegend, true );
		}

		#region IDesignerEditor Members

		public void OnSelectionChange(object selectedItem)
		{
			// Selecting the same series again is a no-op, so controls are not reloaded over
			// pending edits.
			if ( series == selectedItem )
				return;
			series = selectedItem as Series;

			Enabled = ( series != null );
			updating = true;

			if ( series != null )
			{
				chartConfig = series.ChartConfig;
				checkBoxVisible.Checked = series.Visible;
				comboBoxChartType.SelectedItem = new EditorHelpers.LocalizedItem(series.Type, typeof (ChartType));

				if(series.ChartArea != null)
				{
					comboBoxArea.SelectedItem = series.ChartArea;

					PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(series);
					PropertyDescriptor axisXProperty = properties.Find(AxisXPropertyName, false);
					PropertyDescriptor axisYProperty = properties.Find( AxisYPropertyName, false );

					AxisEditor.AxisContext context = new AxisEditor.AxisContext();
					context.Instance = series;
                    // Axis choices come from the AxisX property's type converter with the series
                    // as context; null entries are removed before the combo is filled.
                    ArrayList axes = new ArrayList(axisXProperty.Converter.GetStandardValues(context));
					// Walking backwards keeps indices valid while entries are removed.
					for(int i = axes.Count - 1; i >= 0; i--)
					{
						if(axes[ i ] == null)
							axes.Remove(axes[i]);
					}
					EditorHelpers.FillComboBox(axes, comboBoxAxisX, false);
					if( series.AxisX != null )
						comboBoxAxisX.SelectedItem = series.AxisX;
						else
							comboBoxAxisX.SelectedIndex = 0;

					axes = new ArrayList(axisYProperty.Converter.GetStandardValues(context));
					for(int i = axes.Count - 1; i >= 0; i--)
					{
						if(axes[ i ] == null)
							axes.Remove(axes[i]);
					}
					EditorHelpers.FillComboBox(axes, comboBoxAxisY, false);
					if( series.AxisY != null )
						comboBoxAxisY.SelectedItem = series.AxisY; 
						else
							comboBoxAxisY.SelectedIndex = 0;
				}
				else
					comboBoxArea.SelectedIndex = 0;

				if( series.Legend != null )
					comboBoxLegend.SelectedItem = series.Legend ;
				else
					comboBoxLegend.SelectedIndex = 0 ;
				textBoxSeriesName.Text = series.Name;
				UpdatePointsTab();
				// Rebuilding panels is needed only when the type differs; otherwise FillPanels
				// just reloads this series' member names.
				if ( boundChartType != series.Type)
				{
					DataMemberBinding.BindPanels( chart, chartConfig, valuePanels );
					boundChartType = series.Type;
				}
				DataMemberBinding.FillPanels( chartConfig, series, valuePanels );
				objectPropertiesPane.SelectedObject = series;
				collectionEditorAnnotations.DataSource = series.Annotations;
			}
			else
			{
				// On deselection boundChartType is kept, so the next series of the same type
				// reuses the existing panels.
				chartConfig = null;
				selectedPoint = null;
				collEditorPoints.DataSource = null;
				collectionEditorAnnotations.DataSource = null;
			}
			updating = false;
		}

		private void UpdatePointsTab()
		{
			// The series counts as bound if either member is non-empty; for example, ValueMemberX
			// "" and ValueMembersY null give unbound, so points stay editable.
			bool bound = ( series.ValueMemberX != string.Empty &&
						series.ValueMemberX != null ) ||
					( series.ValueMembersY != string.Empty &&
					series.ValueMembersY != null );
			if ( bound && tabPagePoints.Enabled )
			{
				// The selection is moved off the points tab before that tab is disabled.
				if ( tabControlProperties.SelectedTab == tabPagePoints )
					tabControlProperties.SelectedTab = tabPageGeneral;
				tabPagePoints.Enabled = false;
				tabControlProperties.Invalidate( );
			}
			else if ( !bound && !tabPagePoints.Enabled)
			{
				tabPagePoints.Enabled = true;
				tabControlProperties.Invalidate( );
			}
			
			// A bound series shows no points, since its points come from the data source.
			collEditorPoints.DataSource = ( !bound ) ? series.Points : null;
		}

		public void OnItemAddEvent(out object newItem)
		{
			Series newSeries = new Series();
			newSeries.Name = EditorHelpers.GetNextItemName("Series", seriesEditor);
			newSeries.Visible = true;
			// The new series keeps a chart area only if its config's categorical flag matches
			// whether the first area's first axis is categorical; otherwise ChartArea is cleared.
			if ( chart.ChartAreas.Count != 0 && chart.ChartAreas[0].Axes.Count > 0 )
			{
				AxisType axisType = chart.ChartAreas[0].Axes[0].AxisType;
				bool compatible = ( newSeries.ChartConfig.IsCategorical && axisType == AxisType.Categorical ) ||
					( !newSeries.ChartConfig.IsCategorical && axisType != AxisType.Categorical );
				if ( !compatible )
					newSeries.ChartArea = null;
			}
			newItem = newSeries;
		}

		/// <summary>
		/// parentCollection is a path ending in the series, optionally preceded by its points or
		/// annotations collection and an item. Example: [annotation, AnnotationsCollection, series]
		/// selects the series, switches to the annotations tab, then selects the annotation at
		/// index 0.
		/// </summary>
		public bool ActivateItem( ArrayList parentCollection )
		{
			int count = parentCollection.Count;
			if ( count == 0 )
				return true;

			// A path that does not end in a Series is not handled here, and false is returned.
			if ( parentCollection[ count - 1 ].GetType( ) != typeof(Series) )
				return false;
			if ( seriesEditor != null )
				seriesEditor.SelectedValue = parentCollection[count - 1];
			parentCollection.RemoveAt( --count );

			CollectionEditor editor = null;
			if ( count > 0 )
			{
				System.Type collectionType = parentCollection[count - 1].GetType( );
				if ( collectionType == typeof(DataPointsCollection) )
				{
					tabControlProperties.SelectedTab = tabPagePoints;
					editor = collEditorPoints;
				}
				else if ( collectionType == typeof( AnnotationsCollection ) )
				{
					tabControlProperties.SelectedTab = tabPageAnno;
					editor = collectionEditorAnnotations;
				}
				parentCollection.RemoveAt( --count );
			}
			if ( count > 0 && editor != null )
				editor.SelectedValue = parentCollection[count-1];

			return true;
		}

		#endregion

		private void comboBoxChartType_Validating(object sender, CancelEventArgs e)
		{
			if ( updating )
				return;
			bool retry = true;
			// If setting the type fails while an area is set, the area is cleared and the type is
			// tried once more; the second failure has no area left, so it reports the error and
			// cancels, keeping focus on the combo.
			while ( retry )
			{
				try
				{
					retry = false;
					EditorHelpers.LocalizedItem item = (EditorHelpers.LocalizedItem)comboBoxChartType.SelectedItem;
					series.Type = (ChartType)item.Item;
				}
				catch(System.Exception ex)
				{
					if(series.ChartArea != null && comboBoxArea.SelectedItem != null)
					{
						comboBoxArea.SelectedItem = null;
						series.ChartArea = null;
						retry = true;
					}
					else
					{
						errorProvider.SetError(sender as Control, ex.Message );
						e.Cancel = true;
					}
				}
			}
		}

		/// <summary>
		/// Wired to both SelectedIndexChanged and Validated.
		/// </summary>
		private void comboBoxChartType_SelectedIndexChanged( object sender, EventArgs e )
		{
			if ( updating )
				return;
			errorProvider.SetError( sender as Control, string.Empty );
			try
			{
				// A type change can change the configuration and the fields it binds, so the
				// config is read again (again once validation has set the type), the panels are
				// rebuilt for a new type and refilled, and the property pane is refreshed.
				chartConfig = series.ChartConfig;
				if ( boundChartType != series.Type )
				{
					DataMemberBinding.BindPanels( chart, chartConfig, valuePanels );
					boundChartType = series.Type;
				}
				DataMemberBinding.FillPanels( chartConfig, series, valuePanels );
				objectPropertiesPane.SelectedObject = series;
			}
			catch ( System.Exception ex )
			{
				errorProvider.SetError( sender as Control, ex.ToString( ) );
			}
		}

		private void textBoxSeriesName_Validated( object sender, EventArgs e )
		{
			if ( updating )
				return;
			series.Name = (sender as TextBox).Text;
			if ( seriesEditor != null )
			{
				// Refreshes the series entry in the list editor so it shows the new name.
				seriesEditor.ReplaceItem( series );
			}
		}

		private void comboBoxAxisX_SelectedIndexChanged( object sender, EventArgs e)
		{
			if ( updating )
				return;
			try
			{
				// Errors are shown but not cancelled, so focus may leave the axis combo with the
				// old axis kept.
				if ( series != null )
					series.AxisX = (sender as ComboBox).SelectedItem as AxisBase;
			}
			catch ( Exception ex )
			{
				errorProvider.SetError( sender as Control, ex.Message );
			}
		}

		private void comboBoxAxisY_SelectedIndexChanged( object sender, EventArgs e)
		{
			if ( updating )
				return;
			try
			{
				if ( series != null  )
					series.AxisY = (sender as ComboBox).SelectedItem as AxisBase;
			}
			catch ( Exception ex )
			{
				errorProvider.SetError( sender as Control, ex.Message );
			}

		}
		private void comboBoxAxis_Validating(object sender, CancelEventArgs e)
		{
		}

		private void checkBoxVisible_CheckedChanged(object sender, EventArgs e)
		{
			if ( updating )
				return;
			series.Visible = checkBoxVisible.Checked;
		}

		private void comboBoxArea_Validating(object sender, CancelEventArgs e)
		{
			if ( updating )
				return;
			 // Static guard shared by every page instance; it blocks re-entry while ChartArea is
			 // being set.
			 if ( !settingChartArea )
			 {
				 settingChartArea = true;
				 try
				 {
					 try
					 {
						 if ( series != null )
							 series.ChartArea = (sender as ComboBox).SelectedItem as ChartArea;
					 }
					 catch ( Exception ex)
					 {
						 errorProvider.SetError( sender as Control , ex.Message);
						 e.Cancel = true;
					 }
				 }
				finally
				{
					settingChartArea = false;
				}
			 }
		}

		private void comboBoxArea_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Not gated by updating, so loading a series also clears an earlier area error.
			errorProvider.SetError( sender as Control, string.Empty );
		}

		private void comboBoxLegend_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ( updating )
				return;
			if ( !settingLegend )
			{
				settingLegend = true;
				try
				{
					Legend legend = (sender as ComboBox).SelectedItem as Legend;
					// Assigned only when different, to avoid a redundant set on the series.
					if ( 	series != null &&  series.Legend != legend )
						series.Legend = legend;
				}
				finally
				{
					settingLegend = false;
				}
			}
		}

		private void comboBoxBind_Validating(object sender, CancelEventArgs e)
		{
			if ( updating )
				return;
			try
			{
				// Writes all value panels at once, not just the sender's.
				DataMemberBinding.ApplyPanels(series, chartConfig, valuePanels);
			}
			catch(System.Exception ex)
			{
				// When there is an inner exception, its message is shown instead.
				if (ex.InnerException != null)
					ex = ex.InnerException;
				errorProvider.SetError(sender as Control, ex.Message);
				e.Cancel = true;
			}
		}

		private void comboBoxBind_Changed(object sender, EventArgs e)
		{
			if ( updating )
				return;
			if ( series != null )
			{
				errorProvider.SetError( sender as Control, string.Empty );
				// A binding change can make the series bound or unbound, so the points tab state
				// is rechecked.
				UpdatePointsTab( );
			}
		}

		private void buttonCustomProps_Click(object sender, EventArgs e)
		{
			if ( series == null )
				return;

			PropertyEditorForm form = new PropertyEditorForm();
			form.Properties = series.Properties;
			form.ShowDialog( );

			// Assigning the series again makes the pane show properties changed in the dialog.
			objectPropertiesPane.SelectedObject = series;
		}

		private void OnPointSelectionChange(object selectedItem)
		{
			selectedPoint = selectedItem as DataPoint;
			// With nothing selected, the grid is disabled and cleared.
			propertyGridPointProperties.Enabled = ( selectedPoint != null );
			propertyGridPointProperties.SelectedObject = selectedPoint;
		}
		private void OnPointAdd( out object newItem )
		{
			DataPoint point = new DataPoint();

			newItem = point;
		}

		private void propertyGridPointProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Any property whose label contains "Value" refreshes the point's list entry, so the
			// list text follows value edits.
			if ( e.ChangedItem.Label.IndexOf( "Value" ) >= 0 &&
				selectedPoint != null )
			{
				collEditorPoints.ReplaceItem( selectedPoint );
			}
		}
		private void OnAnnotationSelectionChange(object selectedItem)
		{
			selectedAnnotation = selectedItem as Annotation;
			propertyGridAnnotation.SelectedObject = selectedAnnotation;
		}

		private void OnAnnotationAdd(out object newItem)
		{
			// The menu is built on the first add and reused for later adds.
			if ( annotationMenu == null && annotationConstructors == null )
			{
				annotationConstructors = new Hashtable( );
				annotationMenu = new ContextMenu();

				// get list of annotation types through reflection
				Type annotationType = typeof( Annotation );
				Assembly assembly = annotationType.Assembly;
				foreach ( Type type in assembly.GetExportedTypes() )
				{
					// Only types deriving directly from Annotation are listed; deeper subclasses
					// are skipped.
					if ( type.BaseType != null && type.BaseType == annotationType )
					{
						try
						{
							ConstructorInfo constructor = type.GetConstructor(new Type[0]);
							MenuItem menuItem = new MenuItem(type.Name, new EventHandler(annotationMenuItem_Click));
							annotationConstructors.Add( menuItem, constructor);
							annotationMenu.MenuItems.Add(menuItem);
						}
						catch
						{
						}
					}
				}
			}

			Control addButton = collectionEditorAnnotations.CommandBarControl;
			// The menu opens just below the editor's command bar control.
			annotationMenu.Show( addButton, new System.Drawing.Point( 0, addButton.Height ) );

			// No item is returned here; the annotation is added when a menu item is clicked.
			newItem = null;
		}

		private void annotationMenuItem_Click(object sender, EventArgs e)
		{
			ConstructorInfo constructor = (ConstructorInfo)annotationConstructors[sender];
			// Invoke(null) matches the parameterless constructor found for this menu item.
			Annotation annotation = (Annotation) constructor.Invoke(null);
            // Text bars notify on change, so the list entry can be refreshed after edits.
            if (annotation is AnnotationTextBar)
            {
                ((AnnotationTextBar) annotation).Change += new EventHandler(annotation_Change);
            }

			collectionEditorAnnotations.AddItem(annotation);
		}

		private void annotation_Change(object sender, EventArgs e)
		{
			// Refreshes the currently selected annotation, not the sender.
			collectionEditorAnnotations.ReplaceItem( selectedAnnotation );
		}

		private static string AxisXPropertyName = "AxisX";
		private static string AxisYPropertyName = "AxisY";
		/// <summary>
		/// Both guards are static, so they are shared across every SeriesPage instance.
		/// </summary>
		private static bool settingChartArea = false;
		private static bool settingLegend = false;
    }

}

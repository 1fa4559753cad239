/*
 * A step-by-step editor that works on a cloned copy of a chart and copies it back to the original
 * only on Apply or Finish. Init clones the chart, hooks its collection events and opens step 0
 * through ChangeStepPage. ChangeStepPage is the single switch point: it validates and unhooks the
 * outgoing page, then lazily builds the incoming page, binds the main collection editor to the
 * matching chart collection and restores the saved selection. On the Areas and Legends steps, two
 * sub collection editors show an area's axes and wall ranges or a legend's items, and their detail
 * editors are built only when first needed. The callout button and the Open/Save toolbar commands
 * act directly on the working copy.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Resources;
using System.Reflection;
using DataDynamics.ActiveReports.Chart;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Line = DataDynamics.ActiveReports.Chart.Graphics.Line;
	/// <summary>
	/// Step by step designer form for a chart's areas, titles, series, legends and appearance.
	/// </summary>
	public sealed class ChartDesignerForm : System.Windows.Forms.Form, ISGDesigner
	{
		// -------------------
		// variables
		private const int STEP_COUNT = 5;

		Panel m_panelButtons;

		Panel m_panelStepAndPreview;
		YaPanel m_panelStepPage;
		Panel m_panelCollEditor;

		// Step navigator
		YaPanel m_panelNavigator;
		StepBar m_stepTitleAreas;
		StepBar m_stepTitleTitles;
		StepBar m_stepTitleSeries;
		StepBar m_stepTitleLegends;
		StepBar m_stepTitleAppearance;

		YaPanel m_panelSubCol1;
		/// <summary>
		/// Sub editor shown in the first sub panel: holds a chart area's axes on the Areas step, or
		/// a legend's items on the Legends step.
		/// </summary>
		CollectionEditor m_collectionEditor1;
		YaPanel m_panelSubCol2;
		CollectionEditor m_collectionEditor2;
		/// <summary>
		/// Lists the top-level collection of the current step; each step page subscribes to its
		/// ItemAdd and SelectionChange events while that step is active.
		/// </summary>
		CollectionEditor m_mainCollectionEditor;
		Splitter m_splitterSubCol1;
		Splitter m_splitterSubCol2;

		// Tool Bar
		ChartToolBar m_toolBarCmds;
		ToolBarButton m_tbbOpen;
		ToolBarButton m_tbbSave;
		ImageList m_imageListCmds;
		ToolBarButton m_tbbButton1;
		ToolBarButton m_tbbButton2;

		Panel m_panelNavOuter;

		HoverButton m_buttonFinish;
		HoverButton m_buttonCancel;
		HoverButton m_buttonApply;
		Button m_buttonValidate;

		/// <summary>
		/// One descriptor per step, indexed by step number in the order the step bars appear;
		/// StepDescriptor here is the nested class declared at the end of this form.
		/// </summary>
		StepDescriptor[] m_stepPages;
		IContainer components;

		/// <summary>
		/// Set from the first extra Init parameter; while true, the Open toolbar button is
		/// disabled.
		/// </summary>
		private bool m_isWizardActive = false;
		/// <summary>
		/// Index into m_stepPages of the active step, or -1 before the first step is shown; several
		/// handlers check it before indexing the array.
		/// </summary>
		private int m_stepNo = -1;
		/// <summary>
		/// Maps an item type (ChartArea, Title, Series, Legend) to the page type that edits it;
		/// ActiveItem uses this to find the step to open.
		/// </summary>
		System.Collections.Hashtable m_itemFormTable = null;
		/// <summary>
		/// Maps a page type to the localized caption that SetTitle shows above the step page.
		/// </summary>
		Hashtable m_titleTable = null;
		/// <summary>
		/// Grid-size drop-down placed on the main collection editor's command bar; shown only on
		/// the Areas step, where it edits the chart's grid layout.
		/// </summary>
		GridSizeToolBarButton m_cpCallout = null;
		/// <summary>
		/// Working clone edited by every page; m_control is the caller's chart and receives the
		/// edits only through CopyGraph.
		/// </summary>
		SharpGraph m_graph = null;
		SharpGraph m_control = null;
		Item m_activeItem = null;
		/// <summary>
		/// Detail editors built lazily by CreatePageControl: 1 holds the axis editor, 2 the
		/// wall-range editor, 3 the legend-item editor.
		/// </summary>
		Control m_pageControl1 = null;
		Control m_pageControl2 = null;
		Control m_pageControl3 = null;
		// variables
		// -------------------

		// constructor
		public ChartDesignerForm()
		{
			InitializeComponent();
			// The step bar captions set in InitializeComponent are replaced here by localized
			// strings.
			this.m_stepTitleAreas.FirstTitle.Text	= Globalization.ResourceLoader.GetString("DesignerStep_Name_Areas");
			this.m_stepTitleTitles.FirstTitle.Text	= Globalization.ResourceLoader.GetString("DesignerStep_Name_Titles");
			this.m_stepTitleSeries.FirstTitle.Text	= Globalization.ResourceLoader.GetString("DesignerStep_Name_Series");
			this.m_stepTitleLegends.FirstTitle.Text	= Globalization.ResourceLoader.GetString("DesignerStep_Name_Legends");
			this.m_stepTitleAppearance.FirstTitle.Text	= Globalization.ResourceLoader.GetString("DesignerStep_Name_Appearance");

			// Item Form table
			m_itemFormTable = new Hashtable();
			m_itemFormTable[typeof(ChartArea)]	= typeof(ChartAreasPage);
			m_itemFormTable[typeof(Title)]		= typeof(TitlesPage);
			m_itemFormTable[typeof(Series)]		= typeof(SeriesPage);
			m_itemFormTable[typeof(Legend)]		= typeof(LegendsPage);

			// Title table
			m_titleTable = new Hashtable();
			m_titleTable[typeof(ChartAreasPage)]	= Globalization.ResourceLoader.GetString("Designer_PageTitle_Area");
			m_titleTable[typeof(TitlesPage)]		= Globalization.ResourceLoader.GetString("Designer_PageTitle_Title");
			m_titleTable[typeof(SeriesPage)]		= Globalization.ResourceLoader.GetString("Designer_PageTitle_Series");
			m_titleTable[typeof(LegendsPage)]		= Globalization.ResourceLoader.GetString("Designer_PageTitle_Legend");

			m_titleTable[typeof(AxisEditor)]		= Globalization.ResourceLoader.GetString("Designer_PageTitle_Axis");
			m_titleTable[typeof(WallRangeEditor)]	= Globalization.ResourceLoader.GetString("Designer_PageTitle_WallRange");
			m_titleTable[typeof(AppearancePage)]	= Globalization.ResourceLoader.GetString("Designer_PageTitle_Appearance");
			m_titleTable[typeof(LegendItemEditor)]	= Globalization.ResourceLoader.GetString("Designer_PageTitle_LegendItem");

			// Increase tbLocation height in upper navigator
			int nTbLocHeight = m_stepTitleAreas.Height;
			// Each descriptor starts with no control; ChangeStepPage builds the page from its type
			// the first time the step opens.
			m_stepPages = new StepDescriptor[STEP_COUNT] 
			{
				new StepDescriptor(m_stepTitleAreas, typeof(ChartAreasPage), false, string.Empty),
				new StepDescriptor(m_stepTitleTitles, typeof(TitlesPage), false, string.Empty),
				new StepDescriptor(m_stepTitleSeries, typeof(SeriesPage), false, string.Empty),
				new StepDescriptor(m_stepTitleLegends, typeof(LegendsPage), false, string.Empty),
                new StepDescriptor(m_stepTitleAppearance, typeof(AppearancePage), false, string.Empty)
			};

			// Every step bar gets the Areas bar's height so the navigator rows line up.
			foreach (StepDescriptor np in m_stepPages)
			{
				np.StepTitle.Height = nTbLocHeight;
			}

			m_mainCollectionEditor.SelectionChange +=new CollectionEditor.SelectionChangeHandler(mainCollEditor_SelectionChange);
			m_collectionEditor1.SelectionChange += new CollectionEditor.SelectionChangeHandler(collEditor1_SelectionChange);
			m_collectionEditor2.SelectionChange += new CollectionEditor.SelectionChangeHandler(collEditor2_SelectionChange);
			m_collectionEditor1.ItemAdd +=new CollectionEditor.ItemAddHandler(collEditor1_ItemAdd);
			m_collectionEditor2.ItemAdd += new CollectionEditor.ItemAddHandler(collEditor2_ItemAdd);
			m_collectionEditor1.BeforeReorder +=new CollectionEditor.IndexValidateHandler(collEditor1_BeforeReorder);
			m_collectionEditor1.BeforeDelete +=new CollectionEditor.IndexValidateHandler(collEditor1_BeforeDelete);

			// Both sub panels start in the ONLY_SHOW state, so their detail editors are not built
			// until the user expands them and PanelStateChanged fires.
			m_panelSubCol2.State = m_panelSubCol1.State = DesignerPage.ONLY_SHOW;
			m_panelCollEditor.Visible = false;
			m_toolBarCmds.ButtonSize = Size.Empty;

			m_panelStepPage.TitleEndColor = m_panelNavigator.TitleEndColor = Theme.PAGE_BACK_END_COL;
			m_panelStepPage.TitleStartColor = m_panelNavigator.TitleStartColor = Theme.PAGE_BACK_STA_COL;
			m_panelCollEditor.BackColor = Theme.STEP_PREVIEW_OUTER_BACK_COL;
			m_panelNavigator.BorderColor = m_panelStepPage.BorderColor = Color.FromArgb(0, 45, 150);

			// A 2x2 default is shown until ChangeStepPage reads the real grid size from the chart.
			m_cpCallout = new GridSizeToolBarButton();
			m_cpCallout.GridSize = new Size(2, 2);
			m_cpCallout.Text = " ";
			this.m_mainCollectionEditor.CommandBar.Buttons.Add(m_cpCallout);
			m_cpCallout.Visible = false;
			// The command bar's MouseDown is used to open the callout's drop-down, since the
			// button itself is hidden on steps other than Areas.
			this.m_mainCollectionEditor.CommandBar.MouseDown += new MouseEventHandler(OnGridLayout_MouseDown);
			m_cpCallout.GridSizeSelectedOK += new ItemEventHandler(OnCallout_GridSizeSelectedOK);
		}

		protected override void Dispose( bool disposing )
		{
			System.Diagnostics.Trace.WriteLine("Dispose(): ChartDesignerForm");
			if (disposing)
			{
				if( components != null )
					components.Dispose();
				// Step pages and lazily built detail editors are not placed in the components
				// container, so they must be disposed explicitly here.
				foreach (StepDescriptor sp in m_stepPages)
				{
					if (sp.Control != null)
						sp.Control.Dispose();
				}
				if (m_pageControl1 != null)
					m_pageControl1.Dispose();
				if (m_pageControl2 != null)
					m_pageControl2.Dispose();
				if (m_pageControl3 != null)
					m_pageControl3.Dispose();

				this.m_mainCollectionEditor.Dispose();
				this.m_collectionEditor1.Dispose();
				this.m_collectionEditor2.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChartDesignerForm));
			this.m_panelButtons = new System.Windows.Forms.Panel();
			this.m_buttonValidate = new System.Windows.Forms.Button();
			this.m_toolBarCmds = new DataDynamics.ActiveReports.Chart.Designer.ChartToolBar();
			this.m_tbbButton1 = new System.Windows.Forms.ToolBarButton();
			this.m_tbbOpen = new System.Windows.Forms.ToolBarButton();
			this.m_tbbSave = new System.Windows.Forms.ToolBarButton();
			this.m_tbbButton2 = new System.Windows.Forms.ToolBarButton();
			this.m_imageListCmds = new System.Windows.Forms.ImageList(this.components);
			this.m_buttonFinish = new DataDynamics.ActiveReports.Chart.Designer.HoverButton();
			this.m_buttonCancel = new DataDynamics.ActiveReports.Chart.Designer.HoverButton();
			this.m_buttonApply = new DataDynamics.ActiveReports.Chart.Designer.HoverButton();
			this.m_panelStepPage = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.m_panelCollEditor = new System.Windows.Forms.Panel();
			this.m_mainCollectionEditor = new DataDynamics.ActiveReports.Chart.Designer.CollectionEditor();
			this.m_splitterSubCol1 = new System.Windows.Forms.Splitter();
			this.m_panelSubCol1 = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.m_collectionEditor1 = new DataDynamics.ActiveReports.Chart.Designer.CollectionEditor();
			this.m_splitterSubCol2 = new System.Windows.Forms.Splitter();
			this.m_panelSubCol2 = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.m_collectionEditor2 = new DataDynamics.ActiveReports.Chart.Designer.CollectionEditor();
			this.m_panelStepAndPreview = new System.Windows.Forms.Panel();
			this.m_panelNavOuter = new System.Windows.Forms.Panel();
			this.m_panelNavigator = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
			this.m_stepTitleAreas = new DataDynamics.ActiveReports.Chart.Designer.StepBar();
			this.m_stepTitleTitles = new DataDynamics.ActiveReports.Chart.Designer.StepBar();
			this.m_stepTitleSeries = new DataDynamics.ActiveReports.Chart.Designer.StepBar();
			this.m_stepTitleLegends = new DataDynamics.ActiveReports.Chart.Designer.StepBar();
			this.m_stepTitleAppearance = new DataDynamics.ActiveReports.Chart.Designer.StepBar();
			this.m_panelButtons.SuspendLayout();
			this.m_panelCollEditor.SuspendLayout();
			this.m_panelSubCol1.SuspendLayout();
			this.m_panelSubCol2.SuspendLayout();
			this.m_panelStepAndPreview.SuspendLayout();
			this.m_panelNavOuter.SuspendLayout();
			this.m_panelNavigator.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_panelButtons
			// 
			this.m_panelButtons.AccessibleDescription = resources.GetString("panelButtons.AccessibleDescription");
			this.m_panelButtons.AccessibleName = resources.GetString("panelButtons.AccessibleName");
			this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelButtons.Anchor")));
			this.m_panelButtons.AutoScroll = ((bool)(resources.GetObject("panelButtons.AutoScroll")));
			this.m_panelButtons.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelButtons.AutoScrollMargin")));
			this.m_panelButtons.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelButtons.AutoScrollMinSize")));
			this.m_panelButtons.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelButtons.BackgroundImage")));
			this.m_panelButtons.Controls.Add(this.m_buttonValidate);
			this.m_panelButtons.Controls.Add(this.m_toolBarCmds);
			this.m_panelButtons.Controls.Add(this.m_buttonFinish);
			this.m_panelButtons.Controls.Add(this.m_buttonCancel);
			this.m_panelButtons.Controls.Add(this.m_buttonApply);
			this.m_panelButtons.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelButtons.Dock")));
			this.m_panelButtons.Enabled = ((bool)(resources.GetObject("panelButtons.Enabled")));
			this.m_panelButtons.Font = ((System.Drawing.Font)(resources.GetObject("panelButtons.Font")));
			this.m_panelButtons.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelButtons.ImeMode")));
			this.m_panelButtons.Location = ((System.Drawing.Point)(resources.GetObject("panelButtons.Location")));
			this.m_panelButtons.Name = "panelButtons";
			this.m_panelButtons.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelButtons.RightToLeft")));
			this.m_panelButtons.Size = ((System.Drawing.Size)(resources.GetObject("panelButtons.Size")));
			this.m_panelButtons.TabIndex = ((int)(resources.GetObject("panelButtons.TabIndex")));
			this.m_panelButtons.Text = resources.GetString("panelButtons.Text");
			this.m_panelButtons.Visible = ((bool)(resources.GetObject("panelButtons.Visible")));
			// 
			// m_buttonValidate
			// 
			this.m_buttonValidate.AccessibleDescription = resources.GetString("buttonValidate.AccessibleDescription");
			this.m_buttonValidate.AccessibleName = resources.GetString("buttonValidate.AccessibleName");
			this.m_buttonValidate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonValidate.Anchor")));
			this.m_buttonValidate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonValidate.BackgroundImage")));
			this.m_buttonValidate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonValidate.Dock")));
			this.m_buttonValidate.Enabled = ((bool)(resources.GetObject("buttonValidate.Enabled")));
			this.m_buttonValidate.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonValidate.FlatStyle")));
			this.m_buttonValidate.Font = ((System.Drawing.Font)(resources.GetObject("buttonValidate.Font")));
			this.m_buttonValidate.Image = ((System.Drawing.Image)(resources.GetObject("buttonValidate.Image")));
			this.m_buttonValidate.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonValidate.ImageAlign")));
			this.m_buttonValidate.ImageIndex = ((int)(resources.GetObject("buttonValidate.ImageIndex")));
			this.m_buttonValidate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonValidate.ImeMode")));
			this.m_buttonValidate.Location = ((System.Drawing.Point)(resources.GetObject("buttonValidate.Location")));
			this.m_buttonValidate.Name = "buttonValidate";
			this.m_buttonValidate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonValidate.RightToLeft")));
			this.m_buttonValidate.Size = ((System.Drawing.Size)(resources.GetObject("buttonValidate.Size")));
			this.m_buttonValidate.TabIndex = ((int)(resources.GetObject("buttonValidate.TabIndex")));
			this.m_buttonValidate.Text = resources.GetString("buttonValidate.Text");
			this.m_buttonValidate.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonValidate.TextAlign")));
			this.m_buttonValidate.Visible = ((bool)(resources.GetObject("buttonValidate.Visible")));
			this.m_buttonValidate.Click += new System.EventHandler(this.m_buttonValidate_Click);
			// 
			// m_toolBarCmds
			// 
			this.m_toolBarCmds.AccessibleDescription = resources.GetString("toolBarCmds.AccessibleDescription");
			this.m_toolBarCmds.AccessibleName = resources.GetString("toolBarCmds.AccessibleName");
			this.m_toolBarCmds.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarCmds.Anchor")));
			this.m_toolBarCmds.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBarCmds.Appearance")));
			this.m_toolBarCmds.AutoSize = ((bool)(resources.GetObject("toolBarCmds.AutoSize")));
			this.m_toolBarCmds.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarCmds.BackgroundImage")));
			this.m_toolBarCmds.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_toolBarCmds.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							  this.m_tbbButton1,
																							  this.m_tbbOpen,
																							  this.m_tbbSave,
																							  this.m_tbbButton2});
			this.m_toolBarCmds.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBarCmds.ButtonSize")));
			this.m_toolBarCmds.Divider = false;
			this.m_toolBarCmds.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarCmds.Dock")));
			this.m_toolBarCmds.DropDownArrows = ((bool)(resources.GetObject("toolBarCmds.DropDownArrows")));
			this.m_toolBarCmds.Enabled = ((bool)(resources.GetObject("toolBarCmds.Enabled")));
			this.m_toolBarCmds.Font = ((System.Drawing.Font)(resources.GetObject("toolBarCmds.Font")));
			this.m_toolBarCmds.ImageList = this.m_imageListCmds;
			this.m_toolBarCmds.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarCmds.ImeMode")));
			this.m_toolBarCmds.Location = ((System.Drawing.Point)(resources.GetObject("toolBarCmds.Location")));
			this.m_toolBarCmds.Name = "toolBarCmds";
			this.m_toolBarCmds.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarCmds.RightToLeft")));
			this.m_toolBarCmds.ShowToolTips = ((bool)(resources.GetObject("toolBarCmds.ShowToolTips")));
			this.m_toolBarCmds.Size = ((System.Drawing.Size)(resources.GetObject("toolBarCmds.Size")));
			this.m_toolBarCmds.TabIndex = ((int)(resources.GetObject("toolBarCmds.TabIndex")));
			this.m_toolBarCmds.TabStop = true;
			this.m_toolBarCmds.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBarCmds.TextAlign")));
			this.m_toolBarCmds.Visible = ((bool)(resources.GetObject("toolBarCmds.Visible")));
			this.m_toolBarCmds.Wrappable = ((bool)(resources.GetObject("toolBarCmds.Wrappable")));
			this.m_toolBarCmds.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolBarCmds_ButtonClick);
			// 
			// m_tbbButton1
			// 
			this.m_tbbButton1.Enabled = ((bool)(resources.GetObject("toolBarButton1.Enabled")));
			this.m_tbbButton1.ImageIndex = ((int)(resources.GetObject("toolBarButton1.ImageIndex")));
			this.m_tbbButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.m_tbbButton1.Text = resources.GetString("toolBarButton1.Text");
			this.m_tbbButton1.ToolTipText = resources.GetString("toolBarButton1.ToolTipText");
			this.m_tbbButton1.Visible = ((bool)(resources.GetObject("toolBarButton1.Visible")));
			// 
			// m_tbbOpen
			// 
			this.m_tbbOpen.Enabled = ((bool)(resources.GetObject("toolBarButtonOpen.Enabled")));
			this.m_tbbOpen.ImageIndex = ((int)(resources.GetObject("toolBarButtonOpen.ImageIndex")));
			this.m_tbbOpen.Text = resources.GetString("toolBarButtonOpen.Text");
			this.m_tbbOpen.ToolTipText = resources.GetString("toolBarButtonOpen.ToolTipText");
			this.m_tbbOpen.Visible = ((bool)(resources.GetObject("toolBarButtonOpen.Visible")));
			// 
			// m_tbbSave
			// 
			this.m_tbbSave.Enabled = ((bool)(resources.GetObject("toolBarButtonSave.Enabled")));
			this.m_tbbSave.ImageIndex = ((int)(resources.GetObject("toolBarButtonSave.ImageIndex")));
			this.m_tbbSave.Text = resources.GetString("toolBarButtonSave.Text");
			this.m_tbbSave.ToolTipText = resources.GetString("toolBarButtonSave.ToolTipText");
			this.m_tbbSave.Visible = ((bool)(resources.GetObject("toolBarButtonSave.Visible")));
			// 
			// m_tbbButton2
			// 
			this.m_tbbButton2.Enabled = ((bool)(resources.GetObject("toolBarButton2.Enabled")));
			this.m_tbbButton2.ImageIndex = ((int)(resources.GetObject("toolBarButton2.ImageIndex")));
			this.m_tbbButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.m_tbbButton2.Text = resources.GetString("toolBarButton2.Text");
			this.m_tbbButton2.ToolTipText = resources.GetString("toolBarButton2.ToolTipText");
			this.m_tbbButton2.Visible = ((bool)(resources.GetObject("toolBarButton2.Visible")));
			// 
			// m_imageListCmds
			// 
			this.m_imageListCmds.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.m_imageListCmds.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageListCmds.ImageSize")));
			this.m_imageListCmds.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCmds.ImageStream")));
			this.m_imageListCmds.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// m_buttonFinish
			// 
			this.m_buttonFinish.AccessibleDescription = resources.GetString("buttonFinish.AccessibleDescription");
			this.m_buttonFinish.AccessibleName = resources.GetString("buttonFinish.AccessibleName");
			this.m_buttonFinish.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonFinish.Anchor")));
			this.m_buttonFinish.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonFinish.BackgroundImage")));
			this.m_buttonFinish.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonFinish.Dock")));
			this.m_buttonFinish.Enabled = ((bool)(resources.GetObject("buttonFinish.Enabled")));
			this.m_buttonFinish.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonFinish.FlatStyle")));
			this.m_buttonFinish.Font = ((System.Drawing.Font)(resources.GetObject("buttonFinish.Font")));
			this.m_buttonFinish.Image = ((System.Drawing.Image)(resources.GetObject("buttonFinish.Image")));
			this.m_buttonFinish.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonFinish.ImageAlign")));
			this.m_buttonFinish.ImageIndex = ((int)(resources.GetObject("buttonFinish.ImageIndex")));
			this.m_buttonFinish.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonFinish.ImeMode")));
			this.m_buttonFinish.Location = ((System.Drawing.Point)(resources.GetObject("buttonFinish.Location")));
			this.m_buttonFinish.Name = "buttonFinish";
			this.m_buttonFinish.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonFinish.RightToLeft")));
			this.m_buttonFinish.Size = ((System.Drawing.Size)(resources.GetObject("buttonFinish.Size")));
			this.m_buttonFinish.TabIndex = ((int)(resources.GetObject("buttonFinish.TabIndex")));
			this.m_buttonFinish.Text = resources.GetString("buttonFinish.Text");
			this.m_buttonFinish.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonFinish.TextAlign")));
			this.m_buttonFinish.Visible = ((bool)(resources.GetObject("buttonFinish.Visible")));
			this.m_buttonFinish.Click += new System.EventHandler(this.m_buttonFinish_Click);
			// 
			// m_buttonCancel
			// 
			this.m_buttonCancel.AccessibleDescription = resources.GetString("buttonCancel.AccessibleDescription");
			this.m_buttonCancel.AccessibleName = resources.GetString("buttonCancel.AccessibleName");
			this.m_buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCancel.Anchor")));
			this.m_buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
			this.m_buttonCancel.CausesValidation = false;
			this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_buttonCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonCancel.Dock")));
			this.m_buttonCancel.Enabled = ((bool)(resources.GetObject("buttonCancel.Enabled")));
			this.m_buttonCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonCancel.FlatStyle")));
			this.m_buttonCancel.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Font")));
			this.m_buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
			this.m_buttonCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.ImageAlign")));
			this.m_buttonCancel.ImageIndex = ((int)(resources.GetObject("buttonCancel.ImageIndex")));
			this.m_buttonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonCancel.ImeMode")));
			this.m_buttonCancel.Location = ((System.Drawing.Point)(resources.GetObject("buttonCancel.Location")));
			this.m_buttonCancel.Name = "buttonCancel";
			this.m_buttonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonCancel.RightToLeft")));
			this.m_buttonCancel.Size = ((System.Drawing.Size)(resources.GetObject("buttonCancel.Size")));
			this.m_buttonCancel.TabIndex = ((int)(resources.GetObject("buttonCancel.TabIndex")));
			this.m_buttonCancel.Text = resources.GetString("buttonCancel.Text");
			this.m_buttonCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.TextAlign")));
			this.m_buttonCancel.Visible = ((bool)(resources.GetObject("buttonCancel.Visible")));
			// 
			// m_buttonApply
			// 
			this.m_buttonApply.AccessibleDescription = resources.GetString("buttonApply.AccessibleDescription");
			this.m_buttonApply.AccessibleName = resources.GetString("buttonApply.AccessibleName");
			this.m_buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonApply.Anchor")));
			this.m_buttonApply.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonApply.BackgroundImage")));
			this.m_buttonApply.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonApply.Dock")));
			this.m_buttonApply.Enabled = ((bool)(resources.GetObject("buttonApply.Enabled")));
			this.m_buttonApply.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonApply.FlatStyle")));
			this.m_buttonApply.Font = ((System.Drawing.Font)(resources.GetObject("buttonApply.Font")));
			this.m_buttonApply.Image = ((System.Drawing.Image)(resources.GetObject("buttonApply.Image")));
			this.m_buttonApply.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonApply.ImageAlign")));
			this.m_buttonApply.ImageIndex = ((int)(resources.GetObject("buttonApply.ImageIndex")));
			this.m_buttonApply.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonApply.ImeMode")));
			this.m_buttonApply.Location = ((System.Drawing.Point)(resources.GetObject("buttonApply.Location")));
			this.m_buttonApply.Name = "buttonApply";
			this.m_buttonApply.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonApply.RightToLeft")));
			this.m_buttonApply.Size = ((System.Drawing.Size)(resources.GetObject("buttonApply.Size")));
			this.m_buttonApply.TabIndex = ((int)(resources.GetObject("buttonApply.TabIndex")));
			this.m_buttonApply.Text = resources.GetString("buttonApply.Text");
			this.m_buttonApply.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonApply.TextAlign")));
			this.m_buttonApply.Visible = ((bool)(resources.GetObject("buttonApply.Visible")));
			this.m_buttonApply.Click += new System.EventHandler(this.m_buttonApply_Click);
			// 
			// m_panelStepPage
			// 
			this.m_panelStepPage.AccessibleDescription = resources.GetString("panelStepPage.AccessibleDescription");
			this.m_panelStepPage.AccessibleName = resources.GetString("panelStepPage.AccessibleName");
			this.m_panelStepPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelStepPage.Anchor")));
			this.m_panelStepPage.AutoScroll = ((bool)(resources.GetObject("panelStepPage.AutoScroll")));
			this.m_panelStepPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelStepPage.AutoScrollMargin")));
			this.m_panelStepPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelStepPage.AutoScrollMinSize")));
			this.m_panelStepPage.BackColor = System.Drawing.Color.AliceBlue;
			this.m_panelStepPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelStepPage.BackgroundImage")));
			this.m_panelStepPage.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(45)), ((System.Byte)(150)));
			this.m_panelStepPage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_panelStepPage.BorderWidth = 1;
			this.m_panelStepPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelStepPage.Dock")));
			this.m_panelStepPage.Enabled = ((bool)(resources.GetObject("panelStepPage.Enabled")));
			this.m_panelStepPage.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(165)), ((System.Byte)(224)));
			this.m_panelStepPage.Expandable = false;
			this.m_panelStepPage.Font = ((System.Drawing.Font)(resources.GetObject("panelStepPage.Font")));
			this.m_panelStepPage.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.m_panelStepPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelStepPage.ImeMode")));
			this.m_panelStepPage.Location = ((System.Drawing.Point)(resources.GetObject("panelStepPage.Location")));
			this.m_panelStepPage.Name = "panelStepPage";
			this.m_panelStepPage.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.ALL_SHOW;
			this.m_panelStepPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelStepPage.RightToLeft")));
			this.m_panelStepPage.Size = ((System.Drawing.Size)(resources.GetObject("panelStepPage.Size")));
			this.m_panelStepPage.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(225)), ((System.Byte)(252)));
			this.m_panelStepPage.TabIndex = ((int)(resources.GetObject("panelStepPage.TabIndex")));
			this.m_panelStepPage.TabStop = false;
			this.m_panelStepPage.Text = resources.GetString("panelStepPage.Text");
			this.m_panelStepPage.TitleTextColor = System.Drawing.Color.White;
			this.m_panelStepPage.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
			this.m_panelStepPage.BorderHeight = 23;
			this.m_panelStepPage.Visible = ((bool)(resources.GetObject("panelStepPage.Visible")));
			// 
			// m_panelCollEditor
			// 
			this.m_panelCollEditor.AccessibleDescription = resources.GetString("panelCollEditor.AccessibleDescription");
			this.m_panelCollEditor.AccessibleName = resources.GetString("panelCollEditor.AccessibleName");
			this.m_panelCollEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelCollEditor.Anchor")));
			this.m_panelCollEditor.AutoScroll = ((bool)(resources.GetObject("panelCollEditor.AutoScroll")));
			this.m_panelCollEditor.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelCollEditor.AutoScrollMargin")));
			this.m_panelCollEditor.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelCollEditor.AutoScrollMinSize")));
			this.m_panelCollEditor.BackColor = System.Drawing.Color.Red;
			this.m_panelCollEditor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelCollEditor.BackgroundImage")));
			this.m_panelCollEditor.Controls.Add(this.m_mainCollectionEditor);
			this.m_panelCollEditor.Controls.Add(this.m_splitterSubCol1);
			this.m_panelCollEditor.Controls.Add(this.m_panelSubCol1);
			this.m_panelCollEditor.Controls.Add(this.m_splitterSubCol2);
			this.m_panelCollEditor.Controls.Add(this.m_panelSubCol2);
			this.m_panelCollEditor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelCollEditor.Dock")));
			this.m_panelCollEditor.Enabled = ((bool)(resources.GetObject("panelCollEditor.Enabled")));
			this.m_panelCollEditor.Font = ((System.Drawing.Font)(resources.GetObject("panelCollEditor.Font")));
			this.m_panelCollEditor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelCollEditor.ImeMode")));
			this.m_panelCollEditor.Location = ((System.Drawing.Point)(resources.GetObject("panelCollEditor.Location")));
			this.m_panelCollEditor.Name = "panelCollEditor";
			this.m_panelCollEditor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelCollEditor.RightToLeft")));
			this.m_panelCollEditor.Size = ((System.Drawing.Size)(resources.GetObject("panelCollEditor.Size")));
			this.m_panelCollEditor.TabIndex = ((int)(resources.GetObject("panelCollEditor.TabIndex")));
			this.m_panelCollEditor.Text = resources.GetString("panelCollEditor.Text");
			this.m_panelCollEditor.Visible = ((bool)(resources.GetObject("panelCollEditor.Visible")));
			// 
			// m_mainCollectionEditor
			// 
			this.m_mainCollectionEditor.AccessibleDescription = resources.GetString("collectionEditor.AccessibleDescription");
			this.m_mainCollectionEditor.AccessibleName = resources.GetString("collectionEditor.AccessibleName");
			this.m_mainCollectionEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("collectionEditor.Anchor")));
			this.m_mainCollectionEditor.AutoScroll = ((bool)(resources.GetObject("collectionEditor.AutoScroll")));
			this.m_mainCollectionEditor.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("collectionEditor.AutoScrollMargin")));
			this.m_mainCollectionEditor.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("collectionEditor.AutoScrollMinSize")));
			this.m_mainCollectionEditor.BackColor = System.Drawing.SystemColors.Control;
			this.m_mainCollectionEditor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("collectionEditor.BackgroundImage")));
			this.m_mainCollectionEditor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("collectionEditor.Dock")));
			this.m_mainCollectionEditor.Enabled = ((bool)(resources.GetObject("collectionEditor.Enabled")));
			this.m_mainCollectionEditor.Font = ((System.Drawing.Font)(resources.GetObject("collectionEditor.Font")));
			this.m_mainCollectionEditor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("collectionEditor.ImeMode")));
			this.m_mainCollectionEditor.DataSource = null;
			this.m_mainCollectionEditor.Location = ((System.Drawing.Point)(resources.GetObject("collectionEditor.Location")));
			this.m_mainCollectionEditor.Name = "collectionEditor";
			this.m_mainCollectionEditor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("collectionEditor.RightToLeft")));
			this.m_mainCollectionEditor.SelectedValue = null;
			this.m_mainCollectionEditor.Size = ((System.Drawing.Size)(resources.GetObject("collectionEditor.Size")));
			this.m_mainCollectionEditor.TabIndex = ((int)(resources.GetObject("collectionEditor.TabIndex")));
			this.m_mainCollectionEditor.Visible = ((bool)(resources.GetObject("collectionEditor.Visible")));
			// 
			// m_splitterSubCol1
			// 
			this.m_splitterSubCol1.AccessibleDescription = resources.GetString("splitterSubCol1.AccessibleDescription");
			this.m_splitterSubCol1.AccessibleName = resources.GetString("splitterSubCol1.AccessibleName");
			this.m_splitterSubCol1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitterSubCol1.Anchor")));
			this.m_splitterSubCol1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitterSubCol1.BackgroundImage")));
			this.m_splitterSubCol1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitterSubCol1.Dock")));
			this.m_splitterSubCol1.Enabled = ((bool)(resources.GetObject("splitterSubCol1.Enabled")));
			this.m_splitterSubCol1.Font = ((System.Drawing.Font)(resources.GetObject("splitterSubCol1.Font")));
			this.m_splitterSubCol1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitterSubCol1.ImeMode")));
			this.m_splitterSubCol1.Location = ((System.Drawing.Point)(resources.GetObject("splitterSubCol1.Location")));
			this.m_splitterSubCol1.MinExtra = ((int)(resources.GetObject("splitterSubCol1.MinExtra")));
			this.m_splitterSubCol1.MinSize = ((int)(resources.GetObject("splitterSubCol1.MinSize")));
			this.m_splitterSubCol1.Name = "splitterSubCol1";
			this.m_splitterSubCol1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitterSubCol1.RightToLeft")));
			this.m_splitterSubCol1.Size = ((System.Drawing.Size)(resources.GetObject("splitterSubCol1.Size")));
			this.m_splitterSubCol1.TabIndex = ((int)(resources.GetObject("splitterSubCol1.TabIndex")));
			this.m_splitterSubCol1.TabStop = false;
			this.m_splitterSubCol1.Visible = ((bool)(resources.GetObject("splitterSubCol1.Visible")));
			// 
			// m_panelSubCol1
			// 
			this.m_panelSubCol1.AccessibleDescription = resources.GetString("panelSubCol1.AccessibleDescription");
			this.m_panelSubCol1.AccessibleName = resources.GetString("panelSubCol1.AccessibleName");
			this.m_panelSubCol1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelSubCol1.Anchor")));
			this.m_panelSubCol1.AutoScroll = ((bool)(resources.GetObject("panelSubCol1.AutoScroll")));
			this.m_panelSubCol1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelSubCol1.AutoScrollMargin")));
			this.m_panelSubCol1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelSubCol1.AutoScrollMinSize")));
			this.m_panelSubCol1.BackColor = System.Drawing.Color.AliceBlue;
			this.m_panelSubCol1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelSubCol1.BackgroundImage")));
			this.m_panelSubCol1.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(45)), ((System.Byte)(150)));
			this.m_panelSubCol1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_panelSubCol1.BorderWidth = 1;
			this.m_panelSubCol1.Controls.Add(this.m_collectionEditor1);
			this.m_panelSubCol1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelSubCol1.Dock")));
			this.m_panelSubCol1.Enabled = ((bool)(resources.GetObject("panelSubCol1.Enabled")));
			this.m_panelSubCol1.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(165)), ((System.Byte)(224)));
			this.m_panelSubCol1.Expandable = true;
			this.m_panelSubCol1.Font = ((System.Drawing.Font)(resources.GetObject("panelSubCol1.Font")));
			this.m_panelSubCol1.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.m_panelSubCol1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelSubCol1.ImeMode")));
			this.m_panelSubCol1.Location = ((System.Drawing.Point)(resources.GetObject("panelSubCol1.Location")));
			this.m_panelSubCol1.Name = "panelSubCol1";
			this.m_panelSubCol1.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.ALL_SHOW;
			this.m_panelSubCol1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelSubCol1.RightToLeft")));
			this.m_panelSubCol1.Size = ((System.Drawing.Size)(resources.GetObject("panelSubCol1.Size")));
			this.m_panelSubCol1.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(225)), ((System.Byte)(252)));
			this.m_panelSubCol1.TabIndex = ((int)(resources.GetObject("panelSubCol1.TabIndex")));
			this.m_panelSubCol1.TabStop = false;
			this.m_panelSubCol1.Text = resources.GetString("panelSubCol1.Text");
			this.m_panelSubCol1.TitleTextColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.m_panelSubCol1.TitleFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_panelSubCol1.Visible = ((bool)(resources.GetObject("panelSubCol1.Visible")));
			this.m_panelSubCol1.PanelStateChanged += new DataDynamics.ActiveReports.Chart.Designer.ItemChangedHandler(this.m_panelSubCol1_PanelStateChanged);
			// 
			// m_collectionEditor1
			// 
			this.m_collectionEditor1.AccessibleDescription = resources.GetString("subCollectionEditor1.AccessibleDescription");
			this.m_collectionEditor1.AccessibleName = resources.GetString("subCollectionEditor1.AccessibleName");
			this.m_collectionEditor1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("subCollectionEditor1.Anchor")));
			this.m_collectionEditor1.AutoScroll = ((bool)(resources.GetObject("subCollectionEditor1.AutoScroll")));
			this.m_collectionEditor1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("subCollectionEditor1.AutoScrollMargin")));
			this.m_collectionEditor1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("subCollectionEditor1.AutoScrollMinSize")));
			this.m_collectionEditor1.BackColor = System.Drawing.SystemColors.Control;
			this.m_collectionEditor1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("subCollectionEditor1.BackgroundImage")));
			this.m_collectionEditor1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("subCollectionEditor1.Dock")));
			this.m_collectionEditor1.Enabled = ((bool)(resources.GetObject("subCollectionEditor1.Enabled")));
			this.m_collectionEditor1.Font = ((System.Drawing.Font)(resources.GetObject("subCollectionEditor1.Font")));
			this.m_collectionEditor1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("subCollectionEditor1.ImeMode")));
			this.m_collectionEditor1.DataSource = null;
			this.m_collectionEditor1.Location = ((System.Drawing.Point)(resources.GetObject("subCollectionEditor1.Location")));
			this.m_collectionEditor1.Name = "subCollectionEditor1";
			this.m_collectionEditor1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("subCollectionEditor1.RightToLeft")));
			this.m_collectionEditor1.SelectedValue = null;
			this.m_collectionEditor1.Size = ((System.Drawing.Size)(resources.GetObject("subCollectionEditor1.Size")));
			this.m_collectionEditor1.TabIndex = ((int)(resources.GetObject("subCollectionEditor1.TabIndex")));
			this.m_collectionEditor1.Visible = ((bool)(resources.GetObject("subCollectionEditor1.Visible")));
			// 
			// m_splitterSubCol2
			// 
			this.m_splitterSubCol2.AccessibleDescription = resources.GetString("splitterSubCol2.AccessibleDescription");
			this.m_splitterSubCol2.AccessibleName = resources.GetString("splitterSubCol2.AccessibleName");
			this.m_splitterSubCol2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitterSubCol2.Anchor")));
			this.m_splitterSubCol2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitterSubCol2.BackgroundImage")));
			this.m_splitterSubCol2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitterSubCol2.Dock")));
			this.m_splitterSubCol2.Enabled = ((bool)(resources.GetObject("splitterSubCol2.Enabled")));
			this.m_splitterSubCol2.Font = ((System.Drawing.Font)(resources.GetObject("splitterSubCol2.Font")));
			this.m_splitterSubCol2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitterSubCol2.ImeMode")));
			this.m_splitterSubCol2.Location = ((System.Drawing.Point)(resources.GetObject("splitterSubCol2.Location")));
			this.m_splitterSubCol2.MinExtra = ((int)(resources.GetObject("splitterSubCol2.MinExtra")));
			this.m_splitterSubCol2.MinSize = ((int)(resources.GetObject("splitterSubCol2.MinSize")));
			this.m_splitterSubCol2.Name = "splitterSubCol2";
			this.m_splitterSubCol2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitterSubCol2.RightToLeft")));
			this.m_splitterSubCol2.Size = ((System.Drawing.Size)(resources.GetObject("splitterSubCol2.Size")));
			this.m_splitterSubCol2.TabIndex = ((int)(resources.GetObject("splitterSubCol2.TabIndex")));
			this.m_splitterSubCol2.TabStop = false;
			this.m_splitterSubCol2.Visible = ((bool)(resources.GetObject("splitterSubCol2.Visible")));
			// 
			// m_panelSubCol2
			// 
			this.m_panelSubCol2.AccessibleDescription = resources.GetString("panelSubCol2.AccessibleDescription");
			this.m_panelSubCol2.AccessibleName = resources.GetString("panelSubCol2.AccessibleName");
			this.m_panelSubCol2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelSubCol2.Anchor")));
			this.m_panelSubCol2.AutoScroll = ((bool)(resources.GetObject("panelSubCol2.AutoScroll")));
			this.m_panelSubCol2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelSubCol2.AutoScrollMargin")));
			this.m_panelSubCol2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelSubCol2.AutoScrollMinSize")));
			this.m_panelSubCol2.BackColor = System.Drawing.Color.AliceBlue;
			this.m_panelSubCol2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelSubCol2.BackgroundImage")));
			this.m_panelSubCol2.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(45)), ((System.Byte)(150)));
			this.m_panelSubCol2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_panelSubCol2.BorderWidth = 1;
			this.m_panelSubCol2.Controls.Add(this.m_collectionEditor2);
			this.m_panelSubCol2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelSubCol2.Dock")));
			this.m_panelSubCol2.Enabled = ((bool)(resources.GetObject("panelSubCol2.Enabled")));
			this.m_panelSubCol2.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(165)), ((System.Byte)(224)));
			this.m_panelSubCol2.Expandable = true;
			this.m_panelSubCol2.Font = ((System.Drawing.Font)(resources.GetObject("panelSubCol2.Font")));
			this.m_panelSubCol2.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.m_panelSubCol2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelSubCol2.ImeMode")));
			this.m_panelSubCol2.Location = ((System.Drawing.Point)(resources.GetObject("panelSubCol2.Location")));
			this.m_panelSubCol2.Name = "panelSubCol2";
			this.m_panelSubCol2.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.ALL_SHOW;
			this.m_panelSubCol2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelSubCol2.RightToLeft")));
			this.m_panelSubCol2.Size = ((System.Drawing.Size)(resources.GetObject("panelSubCol2.Size")));
			this.m_panelSubCol2.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(225)), ((System.Byte)(252)));
			this.m_panelSubCol2.TabIndex = ((int)(resources.GetObject("panelSubCol2.TabIndex")));
			this.m_panelSubCol2.TabStop = false;
			this.m_panelSubCol2.Text = resources.GetString("panelSubCol2.Text");
			this.m_panelSubCol2.TitleTextColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.m_panelSubCol2.TitleFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_panelSubCol2.Visible = ((bool)(resources.GetObject("panelSubCol2.Visible")));
			this.m_panelSubCol2.PanelStateChanged += new DataDynamics.ActiveReports.Chart.Designer.ItemChangedHandler(this.m_panelSubCol2_PanelStateChanged);
			// 
			// m_collectionEditor2
			// 
			this.m_collectionEditor2.AccessibleDescription = resources.GetString("subCollectionEditor2.AccessibleDescription");
			this.m_collectionEditor2.AccessibleName = resources.GetString("subCollectionEditor2.AccessibleName");
			this.m_collectionEditor2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("subCollectionEditor2.Anchor")));
			this.m_collectionEditor2.AutoScroll = ((bool)(resources.GetObject("subCollectionEditor2.AutoScroll")));
			this.m_collectionEditor2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("subCollectionEditor2.AutoScrollMargin")));
			this.m_collectionEditor2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("subCollectionEditor2.AutoScrollMinSize")));
			this.m_collectionEditor2.BackColor = System.Drawing.SystemColors.Control;
			this.m_collectionEditor2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("subCollectionEditor2.BackgroundImage")));
			this.m_collectionEditor2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("subCollectionEditor2.Dock")));
			this.m_collectionEditor2.Enabled = ((bool)(resources.GetObject("subCollectionEditor2.Enabled")));
			this.m_collectionEditor2.Font = ((System.Drawing.Font)(resources.GetObject("subCollectionEditor2.Font")));
			this.m_collectionEditor2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("subCollectionEditor2.ImeMode")));
			this.m_collectionEditor2.DataSource = null;
			this.m_collectionEditor2.Location = ((System.Drawing.Point)(resources.GetObject("subCollectionEditor2.Location")));
			this.m_collectionEditor2.Name = "subCollectionEditor2";
			this.m_collectionEditor2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("subCollectionEditor2.RightToLeft")));
			this.m_collectionEditor2.SelectedValue = null;
			this.m_collectionEditor2.Size = ((System.Drawing.Size)(resources.GetObject("subCollectionEditor2.Size")));
			this.m_collectionEditor2.TabIndex = ((int)(resources.GetObject("subCollectionEditor2.TabIndex")));
			this.m_collectionEditor2.Visible = ((bool)(resources.GetObject("subCollectionEditor2.Visible")));
			// 
			// m_panelStepAndPreview
			// 
			this.m_panelStepAndPreview.AccessibleDescription = resources.GetString("panelStepAndPreview.AccessibleDescription");
			this.m_panelStepAndPreview.AccessibleName = resources.GetString("panelStepAndPreview.AccessibleName");
			this.m_panelStepAndPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelStepAndPreview.Anchor")));
			this.m_panelStepAndPreview.AutoScroll = ((bool)(resources.GetObject("panelStepAndPreview.AutoScroll")));
			this.m_panelStepAndPreview.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelStepAndPreview.AutoScrollMargin")));
			this.m_panelStepAndPreview.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelStepAndPreview.AutoScrollMinSize")));
			this.m_panelStepAndPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelStepAndPreview.BackgroundImage")));
			this.m_panelStepAndPreview.Controls.Add(this.m_panelStepPage);
			this.m_panelStepAndPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelStepAndPreview.Dock")));
			this.m_panelStepAndPreview.DockPadding.Right = 4;
			this.m_panelStepAndPreview.DockPadding.Top = 4;
			this.m_panelStepAndPreview.Enabled = ((bool)(resources.GetObject("panelStepAndPreview.Enabled")));
			this.m_panelStepAndPreview.Font = ((System.Drawing.Font)(resources.GetObject("panelStepAndPreview.Font")));
			this.m_panelStepAndPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelStepAndPreview.ImeMode")));
			this.m_panelStepAndPreview.Location = ((System.Drawing.Point)(resources.GetObject("panelStepAndPreview.Location")));
			this.m_panelStepAndPreview.Name = "panelStepAndPreview";
			this.m_panelStepAndPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelStepAndPreview.RightToLeft")));
			this.m_panelStepAndPreview.Size = ((System.Drawing.Size)(resources.GetObject("panelStepAndPreview.Size")));
			this.m_panelStepAndPreview.TabIndex = ((int)(resources.GetObject("panelStepAndPreview.TabIndex")));
			this.m_panelStepAndPreview.Text = resources.GetString("panelStepAndPreview.Text");
			this.m_panelStepAndPreview.Visible = ((bool)(resources.GetObject("panelStepAndPreview.Visible")));
			// 
			// m_panelNavOuter
			// 
			this.m_panelNavOuter.AccessibleDescription = resources.GetString("panelNavOuter.AccessibleDescription");
			this.m_panelNavOuter.AccessibleName = resources.GetString("panelNavOuter.AccessibleName");
			this.m_panelNavOuter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelNavOuter.Anchor")));
			this.m_panelNavOuter.AutoScroll = ((bool)(resources.GetObject("panelNavOuter.AutoScroll")));
			this.m_panelNavOuter.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelNavOuter.AutoScrollMargin")));
			this.m_panelNavOuter.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelNavOuter.AutoScrollMinSize")));
			this.m_panelNavOuter.BackColor = System.Drawing.Color.AliceBlue;
			this.m_panelNavOuter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelNavOuter.BackgroundImage")));
			this.m_panelNavOuter.Controls.Add(this.m_panelNavigator);
			this.m_panelNavOuter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelNavOuter.Dock")));
			this.m_panelNavOuter.DockPadding.Left = 4;
			this.m_panelNavOuter.DockPadding.Right = 4;
			this.m_panelNavOuter.DockPadding.Top = 4;
			this.m_panelNavOuter.Enabled = ((bool)(resources.GetObject("panelNavOuter.Enabled")));
			this.m_panelNavOuter.Font = ((System.Drawing.Font)(resources.GetObject("panelNavOuter.Font")));
			this.m_panelNavOuter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelNavOuter.ImeMode")));
			this.m_panelNavOuter.Location = ((System.Drawing.Point)(resources.GetObject("panelNavOuter.Location")));
			this.m_panelNavOuter.Name = "panelNavOuter";
			this.m_panelNavOuter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelNavOuter.RightToLeft")));
			this.m_panelNavOuter.Size = ((System.Drawing.Size)(resources.GetObject("panelNavOuter.Size")));
			this.m_panelNavOuter.TabIndex = ((int)(resources.GetObject("panelNavOuter.TabIndex")));
			this.m_panelNavOuter.Text = resources.GetString("panelNavOuter.Text");
			this.m_panelNavOuter.Visible = ((bool)(resources.GetObject("panelNavOuter.Visible")));
			// 
			// m_panelNavigator
			// 
			this.m_panelNavigator.AccessibleDescription = resources.GetString("yaPanelNavigator.AccessibleDescription");
			this.m_panelNavigator.AccessibleName = resources.GetString("yaPanelNavigator.AccessibleName");
			this.m_panelNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("yaPanelNavigator.Anchor")));
			this.m_panelNavigator.AutoScroll = ((bool)(resources.GetObject("yaPanelNavigator.AutoScroll")));
			this.m_panelNavigator.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("yaPanelNavigator.AutoScrollMargin")));
			this.m_panelNavigator.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("yaPanelNavigator.AutoScrollMinSize")));
			this.m_panelNavigator.BackColor = System.Drawing.Color.AliceBlue;
			this.m_panelNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("yaPanelNavigator.BackgroundImage")));
			this.m_panelNavigator.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(45)), ((System.Byte)(150)));
			this.m_panelNavigator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_panelNavigator.BorderWidth = 1;
			this.m_panelNavigator.Controls.Add(this.m_panelCollEditor);
			this.m_panelNavigator.Controls.Add(this.m_stepTitleAreas);
			this.m_panelNavigator.Controls.Add(this.m_stepTitleTitles);
			this.m_panelNavigator.Controls.Add(this.m_stepTitleSeries);
			this.m_panelNavigator.Controls.Add(this.m_stepTitleLegends);
			this.m_panelNavigator.Controls.Add(this.m_stepTitleAppearance);
			this.m_panelNavigator.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("yaPanelNavigator.Dock")));
			this.m_panelNavigator.Enabled = ((bool)(resources.GetObject("yaPanelNavigator.Enabled")));
			this.m_panelNavigator.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(165)), ((System.Byte)(224)));
			this.m_panelNavigator.Expandable = false;
			this.m_panelNavigator.Font = ((System.Drawing.Font)(resources.GetObject("yaPanelNavigator.Font")));
			this.m_panelNavigator.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.m_panelNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("yaPanelNavigator.ImeMode")));
			this.m_panelNavigator.Location = ((System.Drawing.Point)(resources.GetObject("yaPanelNavigator.Location")));
			this.m_panelNavigator.Name = "yaPanelNavigator";
			this.m_panelNavigator.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.ALL_SHOW;
			this.m_panelNavigator.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("yaPanelNavigator.RightToLeft")));
			this.m_panelNavigator.Size = ((System.Drawing.Size)(resources.GetObject("yaPanelNavigator.Size")));
			this.m_panelNavigator.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(225)), ((System.Byte)(252)));
			this.m_panelNavigator.TabIndex = ((int)(resources.GetObject("yaPanelNavigator.TabIndex")));
			this.m_panelNavigator.TabStop = false;
			this.m_panelNavigator.Text = resources.GetString("yaPanelNavigator.Text");
			this.m_panelNavigator.TitleTextColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.m_panelNavigator.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_panelNavigator.BorderHeight = 23;
			this.m_panelNavigator.Visible = ((bool)(resources.GetObject("yaPanelNavigator.Visible")));
			// 
			// m_stepTitleAreas
			// 
			this.m_stepTitleAreas.AccessibleDescription = resources.GetString("stepTitleAreas.AccessibleDescription");
			this.m_stepTitleAreas.AccessibleName = resources.GetString("stepTitleAreas.AccessibleName");
			this.m_stepTitleAreas.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stepTitleAreas.Anchor")));
			this.m_stepTitleAreas.BackColor = System.Drawing.Color.DarkBlue;
			this.m_stepTitleAreas.GradientStartColor = System.Drawing.Color.White;
			this.m_stepTitleAreas.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stepTitleAreas.BackgroundImage")));
			this.m_stepTitleAreas.BorderColor = System.Drawing.Color.Black;
			this.m_stepTitleAreas.Borders = DataDynamics.ActiveReports.Chart.Designer.ItemKind.Inset;
			this.m_stepTitleAreas.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_stepTitleAreas.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stepTitleAreas.Dock")));
			this.m_stepTitleAreas.Enabled = ((bool)(resources.GetObject("stepTitleAreas.Enabled")));
			this.m_stepTitleAreas.Font = ((System.Drawing.Font)(resources.GetObject("stepTitleAreas.Font")));
			this.m_stepTitleAreas.ForeColor = System.Drawing.Color.Black;
			this.m_stepTitleAreas.Icon = ((System.Drawing.Image)(resources.GetObject("stepTitleAreas.Image")));
			this.m_stepTitleAreas.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stepTitleAreas.ImeMode")));
			this.m_stepTitleAreas.Location = ((System.Drawing.Point)(resources.GetObject("stepTitleAreas.Location")));
			this.m_stepTitleAreas.Name = "stepTitleAreas";
			this.m_stepTitleAreas.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stepTitleAreas.RightToLeft")));
			this.m_stepTitleAreas.Size = ((System.Drawing.Size)(resources.GetObject("stepTitleAreas.Size")));
			this.m_stepTitleAreas.SecondTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 8F));
			this.m_stepTitleAreas.TabIndex = ((int)(resources.GetObject("stepTitleAreas.TabIndex")));
			this.m_stepTitleAreas.Text = resources.GetString("stepTitleAreas.Text");
			this.m_stepTitleAreas.FirstTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("Chart Areas", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold));
			this.m_stepTitleAreas.Visible = ((bool)(resources.GetObject("stepTitleAreas.Visible")));
			this.m_stepTitleAreas.Click += new System.EventHandler(this.m_StepPreview_Click);
			// 
			// m_stepTitleTitles
			// 
			this.m_stepTitleTitles.AccessibleDescription = resources.GetString("stepTitleTitles.AccessibleDescription");
			this.m_stepTitleTitles.AccessibleName = resources.GetString("stepTitleTitles.AccessibleName");
			this.m_stepTitleTitles.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stepTitleTitles.Anchor")));
			this.m_stepTitleTitles.BackColor = System.Drawing.Color.CornflowerBlue;
			this.m_stepTitleTitles.GradientStartColor = System.Drawing.Color.White;
			this.m_stepTitleTitles.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stepTitleTitles.BackgroundImage")));
			this.m_stepTitleTitles.BorderColor = System.Drawing.Color.Black;
			this.m_stepTitleTitles.Borders = DataDynamics.ActiveReports.Chart.Designer.ItemKind.Inset;
			this.m_stepTitleTitles.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_stepTitleTitles.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stepTitleTitles.Dock")));
			this.m_stepTitleTitles.Enabled = ((bool)(resources.GetObject("stepTitleTitles.Enabled")));
			this.m_stepTitleTitles.Font = ((System.Drawing.Font)(resources.GetObject("stepTitleTitles.Font")));
			this.m_stepTitleTitles.ForeColor = System.Drawing.Color.Black;
			this.m_stepTitleTitles.Icon = ((System.Drawing.Image)(resources.GetObject("stepTitleTitles.Image")));
			this.m_stepTitleTitles.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stepTitleTitles.ImeMode")));
			this.m_stepTitleTitles.Location = ((System.Drawing.Point)(resources.GetObject("stepTitleTitles.Location")));
			this.m_stepTitleTitles.Name = "stepTitleTitles";
			this.m_stepTitleTitles.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stepTitleTitles.RightToLeft")));
			this.m_stepTitleTitles.Size = ((System.Drawing.Size)(resources.GetObject("stepTitleTitles.Size")));
			this.m_stepTitleTitles.SecondTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 8F));
			this.m_stepTitleTitles.TabIndex = ((int)(resources.GetObject("stepTitleTitles.TabIndex")));
			this.m_stepTitleTitles.Text = resources.GetString("stepTitleTitles.Text");
			this.m_stepTitleTitles.FirstTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("Titles", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold));
			this.m_stepTitleTitles.Visible = ((bool)(resources.GetObject("stepTitleTitles.Visible")));
			this.m_stepTitleTitles.Click += new System.EventHandler(this.m_StepPreview_Click);
			// 
			// m_stepTitleSeries
			// 
			this.m_stepTitleSeries.AccessibleDescription = resources.GetString("stepTitleSeries.AccessibleDescription");
			this.m_stepTitleSeries.AccessibleName = resources.GetString("stepTitleSeries.AccessibleName");
			this.m_stepTitleSeries.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stepTitleSeries.Anchor")));
			this.m_stepTitleSeries.BackColor = System.Drawing.Color.CornflowerBlue;
			this.m_stepTitleSeries.GradientStartColor = System.Drawing.Color.White;
			this.m_stepTitleSeries.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stepTitleSeries.BackgroundImage")));
			this.m_stepTitleSeries.BorderColor = System.Drawing.Color.Black;
			this.m_stepTitleSeries.Borders = DataDynamics.ActiveReports.Chart.Designer.ItemKind.Inset;
			this.m_stepTitleSeries.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_stepTitleSeries.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stepTitleSeries.Dock")));
			this.m_stepTitleSeries.Enabled = ((bool)(resources.GetObject("stepTitleSeries.Enabled")));
			this.m_stepTitleSeries.Font = ((System.Drawing.Font)(resources.GetObject("stepTitleSeries.Font")));
			this.m_stepTitleSeries.ForeColor = System.Drawing.Color.Black;
			this.m_stepTitleSeries.Icon = ((System.Drawing.Image)(resources.GetObject("stepTitleSeries.Image")));
			this.m_stepTitleSeries.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stepTitleSeries.ImeMode")));
			this.m_stepTitleSeries.Location = ((System.Drawing.Point)(resources.GetObject("stepTitleSeries.Location")));
			this.m_stepTitleSeries.Name = "stepTitleSeries";
			this.m_stepTitleSeries.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stepTitleSeries.RightToLeft")));
			this.m_stepTitleSeries.Size = ((System.Drawing.Size)(resources.GetObject("stepTitleSeries.Size")));
			this.m_stepTitleSeries.SecondTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 8F));
			this.m_stepTitleSeries.TabIndex = ((int)(resources.GetObject("stepTitleSeries.TabIndex")));
			this.m_stepTitleSeries.Text = resources.GetString("stepTitleSeries.Text");
			this.m_stepTitleSeries.FirstTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("Series", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold));
			this.m_stepTitleSeries.Visible = ((bool)(resources.GetObject("stepTitleSeries.Visible")));
			this.m_stepTitleSeries.Click += new System.EventHandler(this.m_StepPreview_Click);
			// 
			// m_stepTitleLegends
			// 
			this.m_stepTitleLegends.AccessibleDescription = resources.GetString("stepTitleLegends.AccessibleDescription");
			this.m_stepTitleLegends.AccessibleName = resources.GetString("stepTitleLegends.AccessibleName");
			this.m_stepTitleLegends.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stepTitleLegends.Anchor")));
			this.m_stepTitleLegends.BackColor = System.Drawing.Color.CornflowerBlue;
			this.m_stepTitleLegends.GradientStartColor = System.Drawing.Color.White;
			this.m_stepTitleLegends.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stepTitleLegends.BackgroundImage")));
			this.m_stepTitleLegends.BorderColor = System.Drawing.Color.Black;
			this.m_stepTitleLegends.Borders = DataDynamics.ActiveReports.Chart.Designer.ItemKind.Inset;
			this.m_stepTitleLegends.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_stepTitleLegends.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stepTitleLegends.Dock")));
			this.m_stepTitleLegends.Enabled = ((bool)(resources.GetObject("stepTitleLegends.Enabled")));
			this.m_stepTitleLegends.Font = ((System.Drawing.Font)(resources.GetObject("stepTitleLegends.Font")));
			this.m_stepTitleLegends.ForeColor = System.Drawing.Color.Black;
			this.m_stepTitleLegends.Icon = ((System.Drawing.Image)(resources.GetObject("stepTitleLegends.Image")));
			this.m_stepTitleLegends.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stepTitleLegends.ImeMode")));
			this.m_stepTitleLegends.Location = ((System.Drawing.Point)(resources.GetObject("stepTitleLegends.Location")));
			this.m_stepTitleLegends.Name = "stepTitleLegends";
			this.m_stepTitleLegends.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stepTitleLegends.RightToLeft")));
			this.m_stepTitleLegends.Size = ((System.Drawing.Size)(resources.GetObject("stepTitleLegends.Size")));
			this.m_stepTitleLegends.SecondTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 8F));
			this.m_stepTitleLegends.TabIndex = ((int)(resources.GetObject("stepTitleLegends.TabIndex")));
			this.m_stepTitleLegends.Text = resources.GetString("stepTitleLegends.Text");
			this.m_stepTitleLegends.FirstTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("Legend", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold));
			this.m_stepTitleLegends.Visible = ((bool)(resources.GetObject("stepTitleLegends.Visible")));
			this.m_stepTitleLegends.Click += new System.EventHandler(this.m_StepPreview_Click);
			// 
			// m_stepTitleAppearance
			// 
			this.m_stepTitleAppearance.AccessibleDescription = resources.GetString("stepTitleAppearance.AccessibleDescription");
			this.m_stepTitleAppearance.AccessibleName = resources.GetString("stepTitleAppearance.AccessibleName");
			this.m_stepTitleAppearance.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stepTitleAppearance.Anchor")));
			this.m_stepTitleAppearance.BackColor = System.Drawing.Color.CornflowerBlue;
			this.m_stepTitleAppearance.GradientStartColor = System.Drawing.Color.White;
			this.m_stepTitleAppearance.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stepTitleAppearance.BackgroundImage")));
			this.m_stepTitleAppearance.BorderColor = System.Drawing.Color.Black;
			this.m_stepTitleAppearance.Borders = DataDynamics.ActiveReports.Chart.Designer.ItemKind.Inset;
			this.m_stepTitleAppearance.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_stepTitleAppearance.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stepTitleAppearance.Dock")));
			this.m_stepTitleAppearance.Enabled = ((bool)(resources.GetObject("stepTitleAppearance.Enabled")));
			this.m_stepTitleAppearance.Font = ((System.Drawing.Font)(resources.GetObject("stepTitleAppearance.Font")));
			this.m_stepTitleAppearance.ForeColor = System.Drawing.Color.Black;
			this.m_stepTitleAppearance.Icon = ((System.Drawing.Image)(resources.GetObject("stepTitleAppearance.Image")));
			this.m_stepTitleAppearance.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stepTitleAppearance.ImeMode")));
			this.m_stepTitleAppearance.Location = ((System.Drawing.Point)(resources.GetObject("stepTitleAppearance.Location")));
			this.m_stepTitleAppearance.Name = "stepTitleAppearance";
			this.m_stepTitleAppearance.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stepTitleAppearance.RightToLeft")));
			this.m_stepTitleAppearance.Size = ((System.Drawing.Size)(resources.GetObject("stepTitleAppearance.Size")));
			this.m_stepTitleAppearance.SecondTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 8F));
			this.m_stepTitleAppearance.TabIndex = ((int)(resources.GetObject("stepTitleAppearance.TabIndex")));
			this.m_stepTitleAppearance.Text = resources.GetString("stepTitleAppearance.Text");
			this.m_stepTitleAppearance.FirstTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("Appearance", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold));
			this.m_stepTitleAppearance.Visible = ((bool)(resources.GetObject("stepTitleAppearance.Visible")));
			this.m_stepTitleAppearance.Click += new System.EventHandler(this.m_StepPreview_Click);
			// 
			// ChartDesignerForm
			// 
			this.AcceptButton = this.m_buttonValidate;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.m_buttonCancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.m_panelStepAndPreview);
			this.Controls.Add(this.m_panelNavOuter);
			this.Controls.Add(this.m_panelButtons);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ForeColor = System.Drawing.Color.Black;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "ChartDesignerForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.m_panelButtons.ResumeLayout(false);
			this.m_panelCollEditor.ResumeLayout(false);
			this.m_panelSubCol1.ResumeLayout(false);
			this.m_panelSubCol2.ResumeLayout(false);
			this.m_panelStepAndPreview.ResumeLayout(false);
			this.m_panelNavOuter.ResumeLayout(false);
			this.m_panelNavigator.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        
		// buttons' events
		private void m_buttonValidate_Click(object sender, System.EventArgs e)
		{
			Validate();
		}

		/// <summary>
		/// Pushes the working copy into the caller's chart while keeping the designer open.
		/// </summary>
		private void m_buttonApply_Click(object sender, System.EventArgs e)
		{
			EditorHelpers.CopyGraph(m_graph, m_control);
		}

		/// <summary>
		/// Same copy as Apply, then closes the form.
		/// </summary>
		private void m_buttonFinish_Click(object sender, System.EventArgs e)
		{
			EditorHelpers.CopyGraph(m_graph, m_control);
			this.Close();
		}

		/// <summary>
		/// Expanding the first sub panel builds its detail editor for the current step without
		/// showing it; the editor is attached to the page only when a sub item is selected.
		/// </summary>
		void m_panelSubCol1_PanelStateChanged(object sender, PanelStateChangedEventArgs e)
		{
			m_splitterSubCol1.Visible = (e.State == DesignerPage.ALL_SHOW);
			if (e.State == DesignerPage.ALL_SHOW && m_stepNo >= 0)
			{
				if ( m_pageControl1 == null && m_stepPages[m_stepNo].Type == typeof(ChartAreasPage))
				{
					CreatePageControl(ref m_pageControl1, typeof(AxisEditor), m_collectionEditor1, false);
				}
				if (m_pageControl3 == null && m_stepPages[m_stepNo].Type == typeof(LegendsPage))
				{
					CreatePageControl(ref m_pageControl3, typeof(LegendItemEditor), m_collectionEditor1, false);
				}
			}
		}

		/// <summary>
		/// The wall-range editor is built on the first expand of the second sub panel, whatever the
		/// current step, because that panel is visible only on the Areas step.
		/// </summary>
		void m_panelSubCol2_PanelStateChanged(object sender, PanelStateChangedEventArgs e)
		{
			m_splitterSubCol2.Visible = (e.State == DesignerPage.ALL_SHOW);
			if (e.State == DesignerPage.ALL_SHOW && m_pageControl2 == null)
			{
				CreatePageControl(ref m_pageControl2, typeof(WallRangeEditor), m_collectionEditor2, false);
			}
		}

		/// <summary>
		/// Keeps the sub editors bound to the chart area or legend selected in the main editor; any
		/// other step clears both sub editors.
		/// </summary>
		void mainCollEditor_SelectionChange(object newSelection)
		{
			if ( m_stepNo >= 0 && m_stepPages[m_stepNo].Type == typeof(ChartAreasPage))
			{
				ChartArea chartArea = newSelection as ChartArea;

				m_collectionEditor1.DataSource = (chartArea == null) ? null : chartArea.Axes;
				m_collectionEditor2.DataSource = (chartArea == null) ? null : chartArea.WallRanges;

				// If a sub-item editor (axis or wall range) currently fills the step page, the
				// Areas page is put back, so selecting a different area always shows the area's
				// own properties.
				if (m_panelStepPage.Controls.Count > 0 && 
					m_panelStepPage.Controls[0].GetType() != typeof(ChartAreasPage))
				{
					EditorHelpers.ShowEditorControl( m_panelStepPage, m_stepPages[m_stepNo].Control);
					SetTitle(m_stepPages[m_stepNo].Type);
				}

				// With no area selected the sub panels stay disabled, which blocks adding axes or
				// wall ranges with no owner.
				m_panelSubCol1.Enabled = m_panelSubCol2.Enabled = (chartArea != null);
			}
			else if (m_stepNo >= 0 && m_stepPages[m_stepNo].Type == typeof(LegendsPage))
			{
				Legend legend = newSelection as Legend;

				m_collectionEditor1.DataSource = (legend == null) ? null : legend.LegendItems;
				m_collectionEditor2.DataSource = null;

				if (m_panelStepPage.Controls.Count > 0 && 
					m_panelStepPage.Controls[0].GetType() != typeof(LegendsPage))
				{
					EditorHelpers.ShowEditorControl( m_panelStepPage, m_stepPages[m_stepNo].Control);
					SetTitle(m_stepPages[m_stepNo].Type);
				}
				m_panelSubCol1.Enabled = (legend != null);

			}
			else
			{
				m_collectionEditor2.DataSource = m_collectionEditor1.DataSource = null;
			}
		}

		// EVENT Handle -------------
		// Step preview select event handler
		private void m_StepPreview_Click(object sender, System.EventArgs e)
		{
			// The clicked step bar is matched by reference; an unknown sender leaves nIndex at
			// STEP_COUNT and nothing changes.
			int nIndex = 0;
			// get selected step number
			for (; nIndex < STEP_COUNT; nIndex++)
			{
				if (m_stepPages[nIndex].StepTitle == sender)
					break;
			}
			// display the step
			if (nIndex < STEP_COUNT)
				ChangeStepPage(nIndex);
		}

		/// <summary>
		/// Unhooks the page from the main collection editor; a new delegate with the same target
		/// and method removes the earlier subscription, so a page never receives events for another
		/// step's collection.
		/// </summary>
		private void DetachStepPage(int stepNo)
		{
			IDesignerEditor op = m_stepPages[stepNo].Control as IDesignerEditor;
			if (op != null)
			{
				m_mainCollectionEditor.ItemAdd -= new CollectionEditor.ItemAddHandler(op.OnItemAddEvent);
				m_mainCollectionEditor.SelectionChange -= new CollectionEditor.SelectionChangeHandler(op.OnSelectionChange);
			}
		}

		/// <summary>
		/// Switches to another step in a fixed order: validate and save the outgoing page, lay out
		/// panels, build the page if needed, hook its events, then bind data and selection.
		/// </summary>
		private void ChangeStepPage(int stepNo)
		{
			// adjust step no
			stepNo = Math.Min( Math.Max(stepNo, 0), STEP_COUNT-1);
			// Out-of-range input is clamped first, so 7 becomes 4 and -2 becomes 0, and
			// reselecting the current step does nothing.
			if (this.m_stepNo == stepNo)
				return;

			// Suspend layout
			m_panelNavigator.SuspendLayout();
			m_panelCollEditor.SuspendLayout();

			// disable current step panel page
			if (m_stepNo >= 0)
			{
				// Cause current page to validate
				Validate();
			
				// Save current selected item
				m_stepPages[m_stepNo].SavedSelection = m_mainCollectionEditor.SelectedValue;

				// Detaching before m_stepNo changes matters, since DetachStepPage looks up the
				// page by the old step number.
				DetachStepPage(m_stepNo);

				m_stepPages[m_stepNo].StepTitle.Highlighted = false;
			}

			// Change m_stepNo
			this.m_stepNo = stepNo;
			// The Appearance step edits no collection, so the whole collection editor column is
			// hidden for it.
			m_panelCollEditor.Visible = !(m_stepPages[m_stepNo].Type == typeof(AppearancePage));
			m_stepPages[m_stepNo].StepTitle.Highlighted = true;
			m_panelNavigator.Text = m_stepPages[m_stepNo].StepTitle.FirstTitle.Text;

			if (m_stepPages[m_stepNo].Type == typeof(ChartAreasPage))
			{
				m_panelSubCol2.Visible = m_panelSubCol1.Visible = true;
				m_panelSubCol1.Text = Globalization.ResourceLoader.GetString("DesignerSubStep_Name_Axes");
				m_panelSubCol2.Text = Globalization.ResourceLoader.GetString("DesignerSubStep_Name_WallRanges");

			}
			else if (m_stepPages[m_stepNo].Type == typeof(LegendsPage))
			{
				m_panelSubCol1.Visible = true;
				m_panelSubCol2.Visible = false;
				m_collectionEditor2.DataSource = null;
				m_panelSubCol1.Text = Globalization.ResourceLoader.GetString("DesignerSubStep_Name_LegendItems");
			}
			else
			{
				m_panelSubCol2.Visible = m_panelSubCol1.Visible = false;
				m_collectionEditor1.DataSource = m_collectionEditor2.DataSource = null;
			}
			// if m_panelSubCol1 & 2 are both showed, show
			m_panelSubCol1.Enabled = m_panelSubCol2.Enabled = false;
			// A splitter is shown only when its panel is both visible and expanded; this repeats
			// the rule PanelStateChanged keeps.
			m_splitterSubCol2.Visible = m_panelSubCol2.Visible && m_panelSubCol2.State == DesignerPage.ALL_SHOW; 
			m_splitterSubCol1.Visible = m_panelSubCol1.Visible && m_panelSubCol1.State == DesignerPage.ALL_SHOW; 

			m_cpCallout.Visible = m_stepPages[m_stepNo].Type == typeof(ChartAreasPage);
			if (m_cpCallout.Visible)
			{
				// The callout shows the chart's grid as columns by rows, for example 3 columns and
				// 2 rows become Size(3, 2).
				m_cpCallout.GridSize = new Size( m_graph.GridLayout.Columns, m_graph.GridLayout.Rows);
			}

			// Resume layout
			m_panelCollEditor.ResumeLayout(true);
			m_panelNavigator.ResumeLayout(true);

			// The page is built through its parameterless constructor and wired to the main
			// editor, this form and the working chart.
			if(!m_stepPages[m_stepNo].isInited && m_stepPages[m_stepNo].Type != null)
			{
				Type type = m_stepPages[m_stepNo].Type;
				ConstructorInfo cinfo = type.GetConstructor(new Type[]{});
				m_stepPages[m_stepNo].Control = cinfo.Invoke(null) as Control;
				IDesignerEditor op = m_stepPages[m_stepNo].Control as IDesignerEditor;
				if (op != null)
				{
					op.Editor = m_mainCollectionEditor;
					op.Form = this;
					op.Chart = m_graph;
				}
			}

			// Add event handler before user tracing
			CollectionEditor collEditor = m_mainCollectionEditor;
			Control ctl = m_stepPages[m_stepNo].Control;
			IDesignerEditor pageOpr = m_stepPages[m_stepNo].Control as IDesignerEditor;
			// attach event to form
			collEditor.ItemAdd += new CollectionEditor.ItemAddHandler(pageOpr.OnItemAddEvent);
			collEditor.SelectionChange += new CollectionEditor.SelectionChangeHandler(pageOpr.OnSelectionChange);

			// set collection
			collEditor.DataSource = (System.Collections.IList)
				((m_stepPages[m_stepNo].Type == typeof(ChartAreasPage)) ? m_graph.ChartAreas :
				(m_stepPages[m_stepNo].Type == typeof(TitlesPage)) ? m_graph.Titles :
				(m_stepPages[m_stepNo].Type == typeof(SeriesPage)) ? m_graph.Series :
				(m_stepPages[m_stepNo].Type == typeof(LegendsPage)) ? m_graph.Legends : null);

			// select last selected item
			if (m_stepPages[m_stepNo].SavedSelection == null && 
				collEditor.DataSource != null && collEditor.DataSource.Count > 0)
			{
				m_stepPages[m_stepNo].SavedSelection = collEditor.DataSource[0];
			}
			// Setting SelectedValue raises SelectionChange, which reaches both the page hooked
			// just above and mainCollEditor_SelectionChange, so sub editors and the page update
			// together.
			m_mainCollectionEditor.SelectedValue = m_stepPages[m_stepNo].SavedSelection;
			
			EditorHelpers.ShowEditorControl( m_panelStepPage, m_stepPages[m_stepNo].Control);
			SetTitle(m_stepPages[m_stepNo].Type);
		}

		/// <summary>
		/// The drop-down opens only when the press falls inside the callout button's rectangle.
		/// </summary>
		private void OnGridLayout_MouseDown(object sender, MouseEventArgs e)
		{
			if (m_cpCallout.Rectangle.Contains(e.X, e.Y))
				m_cpCallout.ShowDropDown();
		}

		/// <summary>
		/// The selected size's width becomes the column count and its height the row count.
		/// </summary>
		private void OnCallout_GridSizeSelectedOK(object sender, GridSizeEventArgs e)
		{
			m_graph.GridLayout.Columns = e.GridSize.Width;
			m_graph.GridLayout.Rows = e.GridSize.Height;
		}

		/// <summary>
		/// A page type not in m_titleTable leaves the step page title empty.
		/// </summary>
		private void SetTitle(System.Type pageType)
		{
			string strTitle = string.Empty;
			if (m_titleTable.Contains(pageType))
				strTitle = (string)m_titleTable[pageType];

			m_panelStepPage.Text = strTitle;
		}

		/// <summary>
		/// This method creates control as necesssary.	This will ensure that the control is
		/// created only when there is a need for it.
		/// </summary>
		/// <param name="pageControl">Control that will be created</param>
		/// <param name="formType">Form type of the control</param>
		/// <param name="collManager">CollectionEditor</param>
		/// <param name="activate">True to attach to a detail panel; otherwise control will not be attached</param>
		private void CreatePageControl(ref Control pageControl, Type formType, CollectionEditor collManager, bool activate)
		{
			// Create control
			if (pageControl == null)
			{

				// The editor is built once and stored through the ref parameter, so later calls
				// with the same field only activate it.
				Type type = formType;
				ConstructorInfo cinfo = type.GetConstructor(new Type[]{});
				pageControl = cinfo.Invoke(null) as Control;

				IDesignerEditor pageOpr = pageControl as IDesignerEditor;
				if (pageOpr != null)
				{
					pageOpr.Editor = collManager;
					pageOpr.Form = this;
					pageOpr.Chart = m_graph;
				}
				// attach event to form
				collManager.SelectionChange += new CollectionEditor.SelectionChangeHandler(pageOpr.OnSelectionChange);
			}

			// Activate control
			if (activate)
			{
				// Attach control to detail panel
				if (m_panelStepPage.Controls.Count == 0 || 
					m_panelStepPage.Controls[0].GetType() != formType)
				{
					// The control is swapped in only when the step page is not already showing a
					// control of this type, which avoids rebuilding the view on every sub
					// selection.
					EditorHelpers.ShowEditorControl( m_panelStepPage, pageControl);
					m_panelStepPage.Dock = DockStyle.Fill;
					SetTitle(formType);
				}
			}
		}
		
		#region ISGDesigner Members

		/// <summary>
		/// extraParameters is optional; with no entries, wizard mode is off.
		/// </summary>
		public void Init(SharpGraph control, IDesignerHost designerHost, params object[] extraParameters)
		{
			m_isWizardActive = (extraParameters.Length > 0) ? ((bool)extraParameters[0]) : false;
			// Buttons[1] is the Open button, since index 0 is a separator; opening XML is disabled
			// while running as a wizard.
			m_toolBarCmds.Buttons[1].Enabled = !m_isWizardActive;
			m_control = control;
			m_graph = EditorHelpers.CloneGraph(control);
			// Changes to the areas and legends collections are forwarded to all built pages
			// through ChartAreas_Changed and Legends_Changed.
			m_graph.ChartAreas.Change += new EventHandler(ChartAreas_Changed);
			m_graph.Legends.Change += new EventHandler(Legends_Changed);
			m_graph.SetDesignMode(true);
			// m_stepNo is -1 here, so ChangeStepPage always performs a full switch into the Areas
			// step.
			ChangeStepPage(0);
		}

		#endregion

		#region [LayoutDesignerForm] ISGDesignerForm Members

		/// <summary>
		/// Setting an item opens the step that owns its top-level ancestor and passes the page the
		/// chain from the item up to that ancestor; null input or an item with fewer than two
		/// parents is ignored and leaves the value unchanged.
		/// </summary>
		public Item ActiveItem
		{
			get { return m_activeItem; }
			set
			{
				if (value == null)
					return;
				ArrayList parents = value.InternalGetParents();
				// If there is no parent except series, graph
				if (parents == null || parents.Count < 2)
					return;

				// Remove last 2 items( series, graph)
				for(int i=0; i<2; i++)
					parents.RemoveAt(parents.Count-1);

				// Reinsert target item in position #0
				parents.Insert(0, value);

				// Example: parents [A, B, C] loses its last two to give [A], and inserting the
				// item gives [item, A]; A's type, for example ChartArea, maps to ChartAreasPage. A
				// type missing from the table yields null, which matches no step.
				Type formType = (Type)m_itemFormTable[parents[parents.Count-1].GetType()];

				// step #
				int stepNo = IndexOfStepFromFormType(formType);
				if (stepNo >= 0)
				{
					ChangeStepPage(stepNo);
					IDesignerEditor op = m_stepPages[stepNo].Control as IDesignerEditor;
					// Pass Items chain
					op.ActivateItem(parents);
				}
				m_activeItem = value;
			}
		}

		/// <summary>
		/// Returns the first step whose page type equals formType, or -1 if none does.
		/// </summary>
		private int IndexOfStepFromFormType(Type formType)
		{
			for (int i=0; i<m_stepPages.Length; i++)
			{
				if (m_stepPages[i].Type == formType)
					return i;
			}
			return -1;
		}

		#endregion

		#region ISGDesignerForm Members

		/// <summary>
		/// Selecting an axis or legend item builds its editor if needed and shows it in the step
		/// page in place of the main page.
		/// </summary>
		private void collEditor1_SelectionChange(object newSelection)
		{
			if (newSelection != null && m_stepNo >= 0)
			{
				if (m_stepPages[m_stepNo].Type == typeof(ChartAreasPage))
				{
					CreatePageControl(ref m_pageControl1, typeof(AxisEditor), m_collectionEditor1, true);
				}
				if (m_stepPages[m_stepNo].Type == typeof(LegendsPage))
				{
					CreatePageControl(ref m_pageControl3, typeof(LegendItemEditor), m_collectionEditor1, true);
				}
			}
		}

		/// <summary>
		/// On the Areas step, positions whose index is a defined StandardAxis value cannot be
		/// reordered, so standard axes keep their fixed places and only custom axes move.
		/// </summary>
		private void collEditor1_BeforeReorder(int index, ref bool Cancel)
		{
			if (m_stepPages[m_stepNo].Type == typeof(ChartAreasPage) && 
				Enum.IsDefined(typeof(StandardAxis), index))
			{
				Cancel = true;
			}
		}

		/// <summary>
		/// The same index rule protects standard axes from deletion; entries past the defined
		/// values can be removed.
		/// </summary>
		private void collEditor1_BeforeDelete(int index, ref bool Cancel)
		{
			if (m_stepPages[m_stepNo].Type == typeof(ChartAreasPage) && 
				Enum.IsDefined(typeof(StandardAxis), index))
			{
				Cancel = true;
			}
		}

		private void collEditor2_SelectionChange(object newSelection)
		{
			if (newSelection != null)
			{
				CreatePageControl(ref m_pageControl2, typeof(WallRangeEditor), m_collectionEditor2, true);
			}
		}

		/// <summary>
		/// With no active step, newItem stays null.
		/// </summary>
		private void collEditor1_ItemAdd(out object newItem)
		{
			// init new item
			newItem = null;
			if ( m_stepNo >= 0)
				OnCollEditor_ItemAdd(m_stepPages[m_stepNo].Type, m_collectionEditor1, out newItem);
		}

		private void collEditor2_ItemAdd(out object newItem)
		{
			// init new item
			newItem = null;
			if ( m_stepNo >= 0)
				OnCollEditor_ItemAdd(m_stepPages[m_stepNo].Type, m_collectionEditor2, out newItem);
		}

		/// <summary>
		/// Builds the new item that the requesting editor will add: a legend item on the Legends
		/// step, otherwise a custom axis; the second editor always gets a wall range.
		/// </summary>
		private void OnCollEditor_ItemAdd(Type baseForm, CollectionEditor collEditor, out object newItem)
		{
			// init new item
			newItem = null;
			if (collEditor == m_collectionEditor1)
			{
				if (baseForm == typeof(LegendsPage))
				{
					LegendItem legendItem = new LegendItem();
					// GetNextItemName derives a name from the "item" prefix and the editor's
					// contents; the same name is used for the visible text.
					legendItem.Name = legendItem.Text = EditorHelpers.GetNextItemName("item", collEditor);
					legendItem.Style = StdLegendMarker.Bar;
					newItem = legendItem;
				}
				else
				{
					CustomAxis axis = new CustomAxis();
					axis.Name = EditorHelpers.GetNextItemName("customAxis", collEditor);

					newItem = axis;
				}
			}
			else
			{
				WallRange range = new WallRange();
				range.Name = EditorHelpers.GetNextItemName("range", collEditor);
				range.Visible = true;
				range.Border.Line = new Graphics.Line(Color.Black, Graphics.LineStyle.None);
				range.Backdrop = new Graphics.Backdrop(Color.LightGray);

				// A new wall range is tied to the first axis of the chart area selected in the
				// main editor, when there is one.
				ChartArea area = m_mainCollectionEditor.SelectedValue as ChartArea;
				if ( area != null)
					range.PrimaryAxis = area.Axes[0] as Axis;

				newItem = range;
			}
		}

		/// <summary>
		/// Every page built so far is told that the areas collection changed; pages not yet built
		/// are skipped.
		/// </summary>
		private void ChartAreas_Changed(object sender, EventArgs e)
		{
			for (int i=0; i<STEP_COUNT; i++)
			{
				IDesignerEditor op = m_stepPages[i].Control as IDesignerEditor;
				if (op != null) op.OnCollectionChange(CollectionChangeKind.ADD);
			}
		}
		/// <summary>
		/// Legend changes are reported to the pages with the DELETE kind.
		/// </summary>
		private void Legends_Changed(object sender, EventArgs e) 
		{
			for (int i=0; i<STEP_COUNT; i++)
			{
				IDesignerEditor op = m_stepPages[i].Control as IDesignerEditor;
				if (op != null) op.OnCollectionChange(CollectionChangeKind.DELETE);
			}
		}

		#endregion

		#region [ChartDesignerForm]Tool bar menu event handler
		private void m_toolBarCmds_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == m_tbbOpen)
			{
				m_graph.DoCommand(UICommand.OpenXml);
				// The current page's handlers are detached and m_stepNo is cleared, so ChangeStepPage
				// does not return early and the current step is rebuilt against the reloaded working copy.
				// The step number ends where it started.
				int stepNo = m_stepNo;
				DetachStepPage(stepNo);
				foreach (StepDescriptor sp in m_stepPages)
					sp.SavedSelection = null;
				m_stepNo = -1;
				// The step is re-entered so the page rebinds its collection and selection
				// after the XML load.
				ChangeStepPage(stepNo);
			}
			else if (e.Button == m_tbbSave)
			{
				// Saves the working copy, not the caller's chart, so unapplied edits are included.
				m_graph.DoCommand(UICommand.SaveXml);
			}
		}
		#endregion

		// Step descriptor used for step and page navigation
		internal class StepDescriptor : global::DataDynamics.ActiveReports.Chart.Designer.StepDescriptor
		{
			StepBar m_stepTitle;
			Object m_selectedItem;

			public StepBar StepTitle
			{
				get { return m_stepTitle; }
			}

			/// <summary>
			/// Restored when the step is shown again; null lets ChangeStepPage fall back to the
			/// collection's first item.
			/// </summary>
			public Object SavedSelection
			{
				get { return m_selectedItem; }
				set { m_selectedItem = value; }
			}

			public StepDescriptor(StepBar stepTitleCtl, Type formType, bool isPreviewAvailable, string title)
				: base(null, formType, isPreviewAvailable, title)
			{
				m_stepTitle = stepTitleCtl;
				m_selectedItem = null;
			}
		}
	}

}

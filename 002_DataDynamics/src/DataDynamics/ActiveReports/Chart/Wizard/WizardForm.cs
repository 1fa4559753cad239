/*
 * Runs a six-step modal wizard that edits a separate preview chart and writes it back to the
 * target chart only when Finish is pressed. Init copies the target into the preview, adds a
 * default chart area, legend and series where they are missing, and opens the chart-type step.
 * Step bars, Next, Previous and pages calling GoToNextStep all go through ShowStepForm, which
 * validates, creates page controls when needed and shows or hides the preview. Pages reach the
 * wizard through their Host property and read PreviewControl, DesignerHost and
 * CurrentChartTypeDesc. The auto-run checkbox is read from the current user's registry on
 * construction and written back on any close that is not a cancel.
 */
namespace DataDynamics.ActiveReports.Chart.Wizard
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Drawing.Drawing2D;
	using System.ComponentModel.Design;
    using DataDynamics.ActiveReports.Chart.Globalization;
    using DataDynamics.ActiveReports.Chart.Designer;
	using System.Reflection;
	using Microsoft.Win32;

    /// <summary>
    /// The chart wizard form.
    /// </summary>
    public sealed class WizardForm : 
        Form, ISGDesigner
    {
        /// <summary>
        /// Registry value name shared by ReadAutorunFromRegistry and HandleClosing; the value is
        /// stored as 1 or 0.
        /// </summary>
        private const string kAutoRunKey = "AutoRunWizard";
        /// <summary>
        /// Must equal the length of m_Steps. ShowStepForm clamps to it, and the Next/Previous
        /// checks and step_Click search use it as the step count.
        /// </summary>
        private const int kStepCount = 6;
        /// <summary>
        /// -1 means no step has been shown yet, so ShowStepForm skips un-highlighting and the
        /// chart-type check on the first call.
        /// </summary>
        private int _currentStep = -1;

        private Panel panelButtons;
        private Panel panelBackground;
        private HoverButton buttonNext;
        private HoverButton buttonPrevStep;
        private HoverButton buttonFinish;
        private HoverButton buttonCancel;
        private Label labelStepDesc;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Index of the chart-type step in m_Steps. It is set to 0 in the constructor, which
        /// matches the first entry there.
        /// </summary>
        private readonly int m_chartPageIndex;
        private SharpGraph ControlToConfigure;

        private Panel panelPreviewHost;
        private Button buttonValidate;
        private CheckBox checkBoxAutoRunWizard;
        private ToolTip toolTip;
        private Panel panelStepForm;
        private YaPanel panelStepPage;
        private StepBar stepTitleLegends;
        private StepBar stepTitleAxes;
        private StepBar stepTitleTitles;
        private StepBar stepTitleDefineSeries;
        private StepBar stepTitleAppearance;
        private StepBar stepTitleChartType;
        private PictureBox pbSidebar;
        private Panel pnlStepTitle;
        private GradientPanel pnlStep;
        private Panel panelSteps;
        private GradientPanel panelPreview;
        private Splitter splitter1;
        private IDesignerHost m_CurrentStepDesigner;

        internal Designer.CollectionEditor SeriesCollectionEditor
        {
            get { return null; }
        }

        /// <summary>
        /// Gives the chart at least one chart area, one legend docked to the first area and one
        /// series, adding only what is missing; existing items are left untouched.
        /// </summary>
        private void SetupTargetControl(SharpGraph target)
        {
            if (target.ChartAreas.Count < 1)
            {
                ChartArea chartArea = new ChartArea(true);
                target.ChartAreas.Add(chartArea);
            }
            if (target.Legends.Count < 1)
            {
                Legend leg = new Legend();
                leg.Name = "defaultLegend";
                leg.Alignment = Alignment.Right;
                leg.DockArea = target.ChartAreas[0];
                target.Legends.Add(leg);
            }
            if (target.Series.Count < 1)
            {
                // A new series is added only when there are none, and in that case the first axis
                // is switched to categorical. With the Identical projection type the series
                // becomes a Doughnut, and with any other projection type a Pyramid.
                target.ChartAreas[0].Axes[0].AxisType = AxisType.Categorical;
                Series s = new Series();
                s.Type = (target.ChartAreas[0].Projection.ProjectionType == DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Identical) ? ChartType.Doughnut : ChartType.Pyramid;
                s.Name = "Series 1";
                s.Legend = target.Legends[0];
                target.Series.Add(s);
            }
        }

        /// <summary>
        /// One descriptor per step, in the same order as the step bars. Position in this array is
        /// the step number used throughout the form.
        /// </summary>
        private StepDescriptor[] m_Steps = null;

        /// <summary>
        /// Working copy that the pages edit. The target chart only receives these edits through the
        /// CopyGraph call in buttonFinish_Click.
        /// </summary>
        private SharpGraph m_SharpGraphPreview = null;

        /// <summary>
        /// Auto-run setting as read when the form was built. HandleClosing writes the registry only
        /// when the checkbox differs from it.
        /// </summary>
        private bool m_InitialValue = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardForm"/> class.
        /// </summary>
        public WizardForm()
        {
            InitializeComponent();

            this.Text = ResourceLoader.GetString("Wizard_Title_ArChart");
            // Each entry pairs a step bar with the page type to create and a description. Every
            // step passes true for the flag that ShowStepForm uses to show the preview.
            this.m_Steps = new StepDescriptor[]
			{
                new StepDescriptor(this.stepTitleChartType, typeof(WizardChartTypePage),true,ResourceLoader.GetString("WizardStep_Desc_ChartType")),
                new StepDescriptor(this.stepTitleAppearance, typeof(WizardAppearancePage),true,ResourceLoader.GetString("WizardStep_Desc_Appearance")),
                new StepDescriptor(this.stepTitleDefineSeries, typeof(WizardChartSeriesPage),true,ResourceLoader.GetString("WizardStep_Desc_DefineSeries")),
                new StepDescriptor(this.stepTitleTitles, typeof(WizardTitlesPage),true,ResourceLoader.GetString("WizardStep_Desc_Titles")),
                new StepDescriptor(this.stepTitleAxes, typeof(WizardAxesPage),true,ResourceLoader.GetString("WizardStep_Desc_Axes")),
                new StepDescriptor(this.stepTitleLegends, typeof(WizardLegendPage),true,ResourceLoader.GetString("WizardStep_Desc_Legends")),
			};

            this.stepTitleChartType.FirstTitle.Text = ResourceLoader.GetString("WizardStep_Name_ChartType");
            this.stepTitleAppearance.FirstTitle.Text = ResourceLoader.GetString("WizardStep_Name_Appearance");
            this.stepTitleDefineSeries.FirstTitle.Text = ResourceLoader.GetString("WizardStep_Name_DefineSeries");
            this.stepTitleTitles.FirstTitle.Text = ResourceLoader.GetString("WizardStep_Name_Titles");
            this.stepTitleAxes.FirstTitle.Text = ResourceLoader.GetString("WizardStep_Name_Axes");
            this.stepTitleLegends.FirstTitle.Text = ResourceLoader.GetString("WizardStep_Name_Legends");

            m_chartPageIndex = 0; //ChartPageIndex

            this.m_SharpGraphPreview = new SharpGraph();
            // 
            // m_SharpGraphPreview
            // 
            this.m_SharpGraphPreview.Location = new System.Drawing.Point(4, 4);
            this.m_SharpGraphPreview.Name = "sharpGraphPreview";
            this.m_SharpGraphPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_SharpGraphPreview.Size = new System.Drawing.Size(292, 439);
            this.m_SharpGraphPreview.Dock = DockStyle.Fill;
            this.m_SharpGraphPreview.TabIndex = 0;

            this.m_SharpGraphPreview.SetDesignMode(true);

            this.panelPreview.Controls.Add(this.m_SharpGraphPreview);

            this.checkBoxAutoRunWizard.Checked = this.m_InitialValue = ReadAutorunFromRegistry();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WizardForm));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.checkBoxAutoRunWizard = new System.Windows.Forms.CheckBox();
            this.buttonValidate = new System.Windows.Forms.Button();
            this.buttonNext = new DataDynamics.ActiveReports.Chart.Designer.HoverButton();
            this.buttonPrevStep = new DataDynamics.ActiveReports.Chart.Designer.HoverButton();
            this.buttonFinish = new DataDynamics.ActiveReports.Chart.Designer.HoverButton();
            this.buttonCancel = new DataDynamics.ActiveReports.Chart.Designer.HoverButton();
            this.labelStepDesc = new System.Windows.Forms.Label();
            this.panelStepForm = new System.Windows.Forms.Panel();
            this.panelBackground = new System.Windows.Forms.Panel();
            this.pnlStep = new DataDynamics.ActiveReports.Chart.Designer.GradientPanel();
            this.panelPreviewHost = new System.Windows.Forms.Panel();
            this.panelPreview = new DataDynamics.ActiveReports.Chart.Designer.GradientPanel();
            this.pnlStepTitle = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelSteps = new System.Windows.Forms.Panel();
            this.panelStepPage = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
            this.stepTitleLegends = new DataDynamics.ActiveReports.Chart.Designer.StepBar();
            this.stepTitleAxes = new DataDynamics.ActiveReports.Chart.Designer.StepBar();
            this.stepTitleTitles = new DataDynamics.ActiveReports.Chart.Designer.StepBar();
            this.stepTitleDefineSeries = new DataDynamics.ActiveReports.Chart.Designer.StepBar();
            this.stepTitleAppearance = new DataDynamics.ActiveReports.Chart.Designer.StepBar();
            this.stepTitleChartType = new DataDynamics.ActiveReports.Chart.Designer.StepBar();
            this.pbSidebar = new System.Windows.Forms.PictureBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelButtons.SuspendLayout();
            this.panelBackground.SuspendLayout();
            this.pnlStep.SuspendLayout();
            this.panelPreviewHost.SuspendLayout();
            this.pnlStepTitle.SuspendLayout();
            this.panelSteps.SuspendLayout();
            this.panelStepPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.AccessibleDescription = resources.GetString("panelButtons.AccessibleDescription");
            this.panelButtons.AccessibleName = resources.GetString("panelButtons.AccessibleName");
            this.panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelButtons.Anchor")));
            this.panelButtons.AutoScroll = ((bool)(resources.GetObject("panelButtons.AutoScroll")));
            this.panelButtons.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelButtons.AutoScrollMargin")));
            this.panelButtons.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelButtons.AutoScrollMinSize")));
            this.panelButtons.BackColor = System.Drawing.Color.FromArgb(172, 215, 182);
            this.panelButtons.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelButtons.BackgroundImage")));
            this.panelButtons.Controls.Add(this.checkBoxAutoRunWizard);
            this.panelButtons.Controls.Add(this.buttonValidate);
            this.panelButtons.Controls.Add(this.buttonNext);
            this.panelButtons.Controls.Add(this.buttonPrevStep);
            this.panelButtons.Controls.Add(this.buttonFinish);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelButtons.Dock")));
            this.panelButtons.Enabled = ((bool)(resources.GetObject("panelButtons.Enabled")));
            this.panelButtons.Font = ((System.Drawing.Font)(resources.GetObject("panelButtons.Font")));
            this.panelButtons.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelButtons.ImeMode")));
            this.panelButtons.Location = ((System.Drawing.Point)(resources.GetObject("panelButtons.Location")));
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelButtons.RightToLeft")));
            this.panelButtons.Size = ((System.Drawing.Size)(resources.GetObject("panelButtons.Size")));
            this.panelButtons.TabIndex = ((int)(resources.GetObject("panelButtons.TabIndex")));
            this.panelButtons.Text = resources.GetString("panelButtons.Text");
            this.toolTip.SetToolTip(this.panelButtons, resources.GetString("panelButtons.ToolTip"));
            this.panelButtons.Visible = ((bool)(resources.GetObject("panelButtons.Visible")));
            // 
            // checkBoxAutoRunWizard
            // 
            this.checkBoxAutoRunWizard.AccessibleDescription = resources.GetString("checkBoxAutoRunWizard.AccessibleDescription");
            this.checkBoxAutoRunWizard.AccessibleName = resources.GetString("checkBoxAutoRunWizard.AccessibleName");
            this.checkBoxAutoRunWizard.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxAutoRunWizard.Anchor")));
            this.checkBoxAutoRunWizard.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxAutoRunWizard.Appearance")));
            this.checkBoxAutoRunWizard.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxAutoRunWizard.BackgroundImage")));
            this.checkBoxAutoRunWizard.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxAutoRunWizard.CheckAlign")));
            this.checkBoxAutoRunWizard.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxAutoRunWizard.Dock")));
            this.checkBoxAutoRunWizard.Enabled = ((bool)(resources.GetObject("checkBoxAutoRunWizard.Enabled")));
            this.checkBoxAutoRunWizard.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxAutoRunWizard.FlatStyle")));
            this.checkBoxAutoRunWizard.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxAutoRunWizard.Font")));
            this.checkBoxAutoRunWizard.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxAutoRunWizard.Image")));
            this.checkBoxAutoRunWizard.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxAutoRunWizard.ImageAlign")));
            this.checkBoxAutoRunWizard.ImageIndex = ((int)(resources.GetObject("checkBoxAutoRunWizard.ImageIndex")));
            this.checkBoxAutoRunWizard.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxAutoRunWizard.ImeMode")));
            this.checkBoxAutoRunWizard.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxAutoRunWizard.Location")));
            this.checkBoxAutoRunWizard.Name = "checkBoxAutoRunWizard";
            this.checkBoxAutoRunWizard.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxAutoRunWizard.RightToLeft")));
            this.checkBoxAutoRunWizard.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxAutoRunWizard.Size")));
            this.checkBoxAutoRunWizard.TabIndex = ((int)(resources.GetObject("checkBoxAutoRunWizard.TabIndex")));
            this.checkBoxAutoRunWizard.Text = resources.GetString("checkBoxAutoRunWizard.Text");
            this.checkBoxAutoRunWizard.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxAutoRunWizard.TextAlign")));
            this.toolTip.SetToolTip(this.checkBoxAutoRunWizard, resources.GetString("checkBoxAutoRunWizard.ToolTip"));
            this.checkBoxAutoRunWizard.Visible = ((bool)(resources.GetObject("checkBoxAutoRunWizard.Visible")));
            // 
            // buttonValidate
            // 
            this.buttonValidate.AccessibleDescription = resources.GetString("buttonValidate.AccessibleDescription");
            this.buttonValidate.AccessibleName = resources.GetString("buttonValidate.AccessibleName");
            this.buttonValidate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonValidate.Anchor")));
            this.buttonValidate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonValidate.BackgroundImage")));
            this.buttonValidate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonValidate.Dock")));
            this.buttonValidate.Enabled = ((bool)(resources.GetObject("buttonValidate.Enabled")));
            this.buttonValidate.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonValidate.FlatStyle")));
            this.buttonValidate.Font = ((System.Drawing.Font)(resources.GetObject("buttonValidate.Font")));
            this.buttonValidate.Image = ((System.Drawing.Image)(resources.GetObject("buttonValidate.Image")));
            this.buttonValidate.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonValidate.ImageAlign")));
            this.buttonValidate.ImageIndex = ((int)(resources.GetObject("buttonValidate.ImageIndex")));
            this.buttonValidate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonValidate.ImeMode")));
            this.buttonValidate.Location = ((System.Drawing.Point)(resources.GetObject("buttonValidate.Location")));
            this.buttonValidate.Name = "buttonValidate";
            this.buttonValidate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonValidate.RightToLeft")));
            this.buttonValidate.Size = ((System.Drawing.Size)(resources.GetObject("buttonValidate.Size")));
            this.buttonValidate.TabIndex = ((int)(resources.GetObject("buttonValidate.TabIndex")));
            this.buttonValidate.TabStop = false;
            this.buttonValidate.Text = resources.GetString("buttonValidate.Text");
            this.buttonValidate.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonValidate.TextAlign")));
            this.toolTip.SetToolTip(this.buttonValidate, resources.GetString("buttonValidate.ToolTip"));
            this.buttonValidate.Visible = ((bool)(resources.GetObject("buttonValidate.Visible")));
            this.buttonValidate.Click += new System.EventHandler(this.buttonValidate_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.AccessibleDescription = resources.GetString("buttonNext.AccessibleDescription");
            this.buttonNext.AccessibleName = resources.GetString("buttonNext.AccessibleName");
            this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonNext.Anchor")));
            this.buttonNext.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonNext.BackgroundImage")));
            this.buttonNext.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonNext.Dock")));
            this.buttonNext.Enabled = ((bool)(resources.GetObject("buttonNext.Enabled")));
            this.buttonNext.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonNext.FlatStyle")));
            this.buttonNext.Font = ((System.Drawing.Font)(resources.GetObject("buttonNext.Font")));
            this.buttonNext.Image = ((System.Drawing.Image)(resources.GetObject("buttonNext.Image")));
            this.buttonNext.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonNext.ImageAlign")));
            this.buttonNext.ImageIndex = ((int)(resources.GetObject("buttonNext.ImageIndex")));
            this.buttonNext.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonNext.ImeMode")));
            this.buttonNext.Location = ((System.Drawing.Point)(resources.GetObject("buttonNext.Location")));
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonNext.RightToLeft")));
            this.buttonNext.Size = ((System.Drawing.Size)(resources.GetObject("buttonNext.Size")));
            this.buttonNext.TabIndex = ((int)(resources.GetObject("buttonNext.TabIndex")));
            this.buttonNext.Text = resources.GetString("buttonNext.Text");
            this.buttonNext.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonNext.TextAlign")));
            this.toolTip.SetToolTip(this.buttonNext, resources.GetString("buttonNext.ToolTip"));
            this.buttonNext.Visible = ((bool)(resources.GetObject("buttonNext.Visible")));
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonPrevStep
            // 
            this.buttonPrevStep.AccessibleDescription = resources.GetString("buttonPrevStep.AccessibleDescription");
            this.buttonPrevStep.AccessibleName = resources.GetString("buttonPrevStep.AccessibleName");
            this.buttonPrevStep.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonPrevStep.Anchor")));
            this.buttonPrevStep.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonPrevStep.BackgroundImage")));
            this.buttonPrevStep.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonPrevStep.Dock")));
            this.buttonPrevStep.Enabled = ((bool)(resources.GetObject("buttonPrevStep.Enabled")));
            this.buttonPrevStep.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonPrevStep.FlatStyle")));
            this.buttonPrevStep.Font = ((System.Drawing.Font)(resources.GetObject("buttonPrevStep.Font")));
            this.buttonPrevStep.Image = ((System.Drawing.Image)(resources.GetObject("buttonPrevStep.Image")));
            this.buttonPrevStep.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonPrevStep.ImageAlign")));
            this.buttonPrevStep.ImageIndex = ((int)(resources.GetObject("buttonPrevStep.ImageIndex")));
            this.buttonPrevStep.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonPrevStep.ImeMode")));
            this.buttonPrevStep.Location = ((System.Drawing.Point)(resources.GetObject("buttonPrevStep.Location")));
            this.buttonPrevStep.Name = "buttonPrevStep";
            this.buttonPrevStep.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonPrevStep.RightToLeft")));
            this.buttonPrevStep.Size = ((System.Drawing.Size)(resources.GetObject("buttonPrevStep.Size")));
            this.buttonPrevStep.TabIndex = ((int)(resources.GetObject("buttonPrevStep.TabIndex")));
            this.buttonPrevStep.Text = resources.GetString("buttonPrevStep.Text");
            this.buttonPrevStep.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonPrevStep.TextAlign")));
            this.toolTip.SetToolTip(this.buttonPrevStep, resources.GetString("buttonPrevStep.ToolTip"));
            this.buttonPrevStep.Visible = ((bool)(resources.GetObject("buttonPrevStep.Visible")));
            this.buttonPrevStep.Click += new System.EventHandler(this.buttonPrevStep_Click);
            // 
            // buttonFinish
            // 
            this.buttonFinish.AccessibleDescription = resources.GetString("buttonFinish.AccessibleDescription");
            this.buttonFinish.AccessibleName = resources.GetString("buttonFinish.AccessibleName");
            this.buttonFinish.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonFinish.Anchor")));
            this.buttonFinish.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonFinish.BackgroundImage")));
            this.buttonFinish.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonFinish.Dock")));
            this.buttonFinish.Enabled = ((bool)(resources.GetObject("buttonFinish.Enabled")));
            this.buttonFinish.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonFinish.FlatStyle")));
            this.buttonFinish.Font = ((System.Drawing.Font)(resources.GetObject("buttonFinish.Font")));
            this.buttonFinish.Image = ((System.Drawing.Image)(resources.GetObject("buttonFinish.Image")));
            this.buttonFinish.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonFinish.ImageAlign")));
            this.buttonFinish.ImageIndex = ((int)(resources.GetObject("buttonFinish.ImageIndex")));
            this.buttonFinish.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonFinish.ImeMode")));
            this.buttonFinish.Location = ((System.Drawing.Point)(resources.GetObject("buttonFinish.Location")));
            this.buttonFinish.Name = "buttonFinish";
            this.buttonFinish.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonFinish.RightToLeft")));
            this.buttonFinish.Size = ((System.Drawing.Size)(resources.GetObject("buttonFinish.Size")));
            this.buttonFinish.TabIndex = ((int)(resources.GetObject("buttonFinish.TabIndex")));
            this.buttonFinish.Text = resources.GetString("buttonFinish.Text");
            this.buttonFinish.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonFinish.TextAlign")));
            this.toolTip.SetToolTip(this.buttonFinish, resources.GetString("buttonFinish.ToolTip"));
            this.buttonFinish.Visible = ((bool)(resources.GetObject("buttonFinish.Visible")));
            this.buttonFinish.Click += new System.EventHandler(this.buttonFinish_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = resources.GetString("buttonCancel.AccessibleDescription");
            this.buttonCancel.AccessibleName = resources.GetString("buttonCancel.AccessibleName");
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCancel.Anchor")));
            this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonCancel.Dock")));
            this.buttonCancel.Enabled = ((bool)(resources.GetObject("buttonCancel.Enabled")));
            this.buttonCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonCancel.FlatStyle")));
            this.buttonCancel.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Font")));
            this.buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
            this.buttonCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.ImageAlign")));
            this.buttonCancel.ImageIndex = ((int)(resources.GetObject("buttonCancel.ImageIndex")));
            this.buttonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonCancel.ImeMode")));
            this.buttonCancel.Location = ((System.Drawing.Point)(resources.GetObject("buttonCancel.Location")));
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonCancel.RightToLeft")));
            this.buttonCancel.Size = ((System.Drawing.Size)(resources.GetObject("buttonCancel.Size")));
            this.buttonCancel.TabIndex = ((int)(resources.GetObject("buttonCancel.TabIndex")));
            this.buttonCancel.Text = resources.GetString("buttonCancel.Text");
            this.buttonCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.TextAlign")));
            this.toolTip.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            this.buttonCancel.Visible = ((bool)(resources.GetObject("buttonCancel.Visible")));
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelStepDesc
            // 
            this.labelStepDesc.AccessibleDescription = resources.GetString("labelStepDesc.AccessibleDescription");
            this.labelStepDesc.AccessibleName = resources.GetString("labelStepDesc.AccessibleName");
            this.labelStepDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelStepDesc.Anchor")));
            this.labelStepDesc.AutoSize = ((bool)(resources.GetObject("labelStepDesc.AutoSize")));
            this.labelStepDesc.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelStepDesc.Dock")));
            this.labelStepDesc.Enabled = ((bool)(resources.GetObject("labelStepDesc.Enabled")));
            this.labelStepDesc.Font = ((System.Drawing.Font)(resources.GetObject("labelStepDesc.Font")));
            this.labelStepDesc.Image = ((System.Drawing.Image)(resources.GetObject("labelStepDesc.Image")));
            this.labelStepDesc.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelStepDesc.ImageAlign")));
            this.labelStepDesc.ImageIndex = ((int)(resources.GetObject("labelStepDesc.ImageIndex")));
            this.labelStepDesc.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelStepDesc.ImeMode")));
            this.labelStepDesc.Location = ((System.Drawing.Point)(resources.GetObject("labelStepDesc.Location")));
            this.labelStepDesc.Name = "labelStepDesc";
            this.labelStepDesc.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelStepDesc.RightToLeft")));
            this.labelStepDesc.Size = ((System.Drawing.Size)(resources.GetObject("labelStepDesc.Size")));
            this.labelStepDesc.TabIndex = ((int)(resources.GetObject("labelStepDesc.TabIndex")));
            this.labelStepDesc.Text = resources.GetString("labelStepDesc.Text");
            this.labelStepDesc.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelStepDesc.TextAlign")));
            this.toolTip.SetToolTip(this.labelStepDesc, resources.GetString("labelStepDesc.ToolTip"));
            this.labelStepDesc.Visible = ((bool)(resources.GetObject("labelStepDesc.Visible")));
            // 
            // panelStepForm
            // 
            this.panelStepForm.AccessibleDescription = resources.GetString("panelStepForm.AccessibleDescription");
            this.panelStepForm.AccessibleName = resources.GetString("panelStepForm.AccessibleName");
            this.panelStepForm.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelStepForm.Anchor")));
            this.panelStepForm.AutoScroll = ((bool)(resources.GetObject("panelStepForm.AutoScroll")));
            this.panelStepForm.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelStepForm.AutoScrollMargin")));
            this.panelStepForm.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelStepForm.AutoScrollMinSize")));
            this.panelStepForm.BackColor = System.Drawing.Color.FromArgb(172, 215, 182);
            this.panelStepForm.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelStepForm.BackgroundImage")));
            this.panelStepForm.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelStepForm.Dock")));
            this.panelStepForm.DockPadding.Bottom = 4;
            this.panelStepForm.DockPadding.Left = 4;
            this.panelStepForm.DockPadding.Top = 4;
            this.panelStepForm.Enabled = ((bool)(resources.GetObject("panelStepForm.Enabled")));
            this.panelStepForm.Font = ((System.Drawing.Font)(resources.GetObject("panelStepForm.Font")));
            this.panelStepForm.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelStepForm.ImeMode")));
            this.panelStepForm.Location = ((System.Drawing.Point)(resources.GetObject("panelStepForm.Location")));
            this.panelStepForm.Name = "panelStepForm";
            this.panelStepForm.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelStepForm.RightToLeft")));
            this.panelStepForm.Size = ((System.Drawing.Size)(resources.GetObject("panelStepForm.Size")));
            this.panelStepForm.TabIndex = ((int)(resources.GetObject("panelStepForm.TabIndex")));
            this.panelStepForm.Text = resources.GetString("panelStepForm.Text");
            this.toolTip.SetToolTip(this.panelStepForm, resources.GetString("panelStepForm.ToolTip"));
            this.panelStepForm.Visible = ((bool)(resources.GetObject("panelStepForm.Visible")));
            // 
            // panelBackground
            // 
            this.panelBackground.AccessibleDescription = resources.GetString("panelBackground.AccessibleDescription");
            this.panelBackground.AccessibleName = resources.GetString("panelBackground.AccessibleName");
            this.panelBackground.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelBackground.Anchor")));
            this.panelBackground.AutoScroll = ((bool)(resources.GetObject("panelBackground.AutoScroll")));
            this.panelBackground.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelBackground.AutoScrollMargin")));
            this.panelBackground.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelBackground.AutoScrollMinSize")));
            this.panelBackground.BackColor = System.Drawing.Color.FromArgb(172, 215, 182);
            this.panelBackground.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelBackground.BackgroundImage")));
            this.panelBackground.Controls.Add(this.pnlStep);
            this.panelBackground.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelBackground.Dock")));
            this.panelBackground.DockPadding.All = 6;
            this.panelBackground.Enabled = ((bool)(resources.GetObject("panelBackground.Enabled")));
            this.panelBackground.Font = ((System.Drawing.Font)(resources.GetObject("panelBackground.Font")));
            this.panelBackground.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelBackground.ImeMode")));
            this.panelBackground.Location = ((System.Drawing.Point)(resources.GetObject("panelBackground.Location")));
            this.panelBackground.Name = "panelBackground";
            this.panelBackground.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelBackground.RightToLeft")));
            this.panelBackground.Size = ((System.Drawing.Size)(resources.GetObject("panelBackground.Size")));
            this.panelBackground.TabIndex = ((int)(resources.GetObject("panelBackground.TabIndex")));
            this.panelBackground.Text = resources.GetString("panelBackground.Text");
            this.toolTip.SetToolTip(this.panelBackground, resources.GetString("panelBackground.ToolTip"));
            this.panelBackground.Visible = ((bool)(resources.GetObject("panelBackground.Visible")));
            // 
            // pnlStep
            // 
            this.pnlStep.AccessibleDescription = resources.GetString("pnlStep.AccessibleDescription");
            this.pnlStep.AccessibleName = resources.GetString("pnlStep.AccessibleName");
            this.pnlStep.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlStep.Anchor")));
            this.pnlStep.AutoScroll = ((bool)(resources.GetObject("pnlStep.AutoScroll")));
            this.pnlStep.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlStep.AutoScrollMargin")));
            this.pnlStep.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlStep.AutoScrollMinSize")));
            this.pnlStep.BackColor = System.Drawing.Color.FromArgb(212, 234, 217);
            this.pnlStep.BackColorActive = System.Drawing.Color.FromArgb(212, 234, 217);
            this.pnlStep.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlStep.BackgroundImage")));
            this.pnlStep.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlStep.Controls.Add(this.splitter1);
            this.pnlStep.Controls.Add(this.panelPreviewHost);
            this.pnlStep.Controls.Add(this.panelStepForm);
            this.pnlStep.Controls.Add(this.pnlStepTitle);
            this.pnlStep.CornerRadius = 6;
            this.pnlStep.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlStep.Dock")));
            this.pnlStep.DockPadding.All = 10;
            this.pnlStep.Enabled = ((bool)(resources.GetObject("pnlStep.Enabled")));
            this.pnlStep.Font = ((System.Drawing.Font)(resources.GetObject("pnlStep.Font")));
            this.pnlStep.GradientDir = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.pnlStep.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlStep.ImeMode")));
            this.pnlStep.Location = ((System.Drawing.Point)(resources.GetObject("pnlStep.Location")));
            this.pnlStep.Name = "pnlStep";
            this.pnlStep.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlStep.RightToLeft")));
            this.pnlStep.Size = ((System.Drawing.Size)(resources.GetObject("pnlStep.Size")));
            this.pnlStep.TabIndex = ((int)(resources.GetObject("pnlStep.TabIndex")));
            this.pnlStep.Text = resources.GetString("pnlStep.Text");
            this.toolTip.SetToolTip(this.pnlStep, resources.GetString("pnlStep.ToolTip"));
            this.pnlStep.Visible = ((bool)(resources.GetObject("pnlStep.Visible")));
            // 
            // panelPreviewHost
            // 
            this.panelPreviewHost.AccessibleDescription = resources.GetString("panelPreviewHost.AccessibleDescription");
            this.panelPreviewHost.AccessibleName = resources.GetString("panelPreviewHost.AccessibleName");
            this.panelPreviewHost.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelPreviewHost.Anchor")));
            this.panelPreviewHost.AutoScroll = ((bool)(resources.GetObject("panelPreviewHost.AutoScroll")));
            this.panelPreviewHost.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelPreviewHost.AutoScrollMargin")));
            this.panelPreviewHost.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelPreviewHost.AutoScrollMinSize")));
            this.panelPreviewHost.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPreviewHost.BackgroundImage")));
            this.panelPreviewHost.Controls.Add(this.panelPreview);
            this.panelPreviewHost.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelPreviewHost.Dock")));
            this.panelPreviewHost.DockPadding.Left = 6;
            this.panelPreviewHost.Enabled = ((bool)(resources.GetObject("panelPreviewHost.Enabled")));
            this.panelPreviewHost.Font = ((System.Drawing.Font)(resources.GetObject("panelPreviewHost.Font")));
            this.panelPreviewHost.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelPreviewHost.ImeMode")));
            this.panelPreviewHost.Location = ((System.Drawing.Point)(resources.GetObject("panelPreviewHost.Location")));
            this.panelPreviewHost.Name = "panelPreviewHost";
            this.panelPreviewHost.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelPreviewHost.RightToLeft")));
            this.panelPreviewHost.Size = ((System.Drawing.Size)(resources.GetObject("panelPreviewHost.Size")));
            this.panelPreviewHost.TabIndex = ((int)(resources.GetObject("panelPreviewHost.TabIndex")));
            this.panelPreviewHost.Text = resources.GetString("panelPreviewHost.Text");
            this.toolTip.SetToolTip(this.panelPreviewHost, resources.GetString("panelPreviewHost.ToolTip"));
            this.panelPreviewHost.Visible = ((bool)(resources.GetObject("panelPreviewHost.Visible")));
            // 
            // panelPreview
            // 
            this.panelPreview.AccessibleDescription = resources.GetString("panelPreview.AccessibleDescription");
            this.panelPreview.AccessibleName = resources.GetString("panelPreview.AccessibleName");
            this.panelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelPreview.Anchor")));
            this.panelPreview.AutoScroll = ((bool)(resources.GetObject("panelPreview.AutoScroll")));
            this.panelPreview.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelPreview.AutoScrollMargin")));
            this.panelPreview.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelPreview.AutoScrollMinSize")));
            this.panelPreview.BackColor = System.Drawing.Color.White;
            this.panelPreview.BackColorActive = System.Drawing.Color.White;
            this.panelPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPreview.BackgroundImage")));
            this.panelPreview.BorderColor = System.Drawing.Color.White;
            this.panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPreview.CornerRadius = 6;
            this.panelPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelPreview.Dock")));
            this.panelPreview.DockPadding.All = 4;
            this.panelPreview.Enabled = ((bool)(resources.GetObject("panelPreview.Enabled")));
            this.panelPreview.Font = ((System.Drawing.Font)(resources.GetObject("panelPreview.Font")));
            this.panelPreview.GradientDir = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.panelPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelPreview.ImeMode")));
            this.panelPreview.Location = ((System.Drawing.Point)(resources.GetObject("panelPreview.Location")));
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelPreview.RightToLeft")));
            this.panelPreview.Size = ((System.Drawing.Size)(resources.GetObject("panelPreview.Size")));
            this.panelPreview.TabIndex = ((int)(resources.GetObject("panelPreview.TabIndex")));
            this.panelPreview.Text = resources.GetString("panelPreview.Text");
            this.toolTip.SetToolTip(this.panelPreview, resources.GetString("panelPreview.ToolTip"));
            this.panelPreview.Visible = ((bool)(resources.GetObject("panelPreview.Visible")));
            // 
            // pnlStepTitle
            // 
            this.pnlStepTitle.AccessibleDescription = resources.GetString("pnlStepTitle.AccessibleDescription");
            this.pnlStepTitle.AccessibleName = resources.GetString("pnlStepTitle.AccessibleName");
            this.pnlStepTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlStepTitle.Anchor")));
            this.pnlStepTitle.AutoScroll = ((bool)(resources.GetObject("pnlStepTitle.AutoScroll")));
            this.pnlStepTitle.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlStepTitle.AutoScrollMargin")));
            this.pnlStepTitle.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlStepTitle.AutoScrollMinSize")));
            this.pnlStepTitle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlStepTitle.BackgroundImage")));
            this.pnlStepTitle.Controls.Add(this.labelStepDesc);
            this.pnlStepTitle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlStepTitle.Dock")));
            this.pnlStepTitle.Enabled = ((bool)(resources.GetObject("pnlStepTitle.Enabled")));
            this.pnlStepTitle.Font = ((System.Drawing.Font)(resources.GetObject("pnlStepTitle.Font")));
            this.pnlStepTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlStepTitle.ImeMode")));
            this.pnlStepTitle.Location = ((System.Drawing.Point)(resources.GetObject("pnlStepTitle.Location")));
            this.pnlStepTitle.Name = "pnlStepTitle";
            this.pnlStepTitle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlStepTitle.RightToLeft")));
            this.pnlStepTitle.Size = ((System.Drawing.Size)(resources.GetObject("pnlStepTitle.Size")));
            this.pnlStepTitle.TabIndex = ((int)(resources.GetObject("pnlStepTitle.TabIndex")));
            this.pnlStepTitle.Text = resources.GetString("pnlStepTitle.Text");
            this.toolTip.SetToolTip(this.pnlStepTitle, resources.GetString("pnlStepTitle.ToolTip"));
            this.pnlStepTitle.Visible = ((bool)(resources.GetObject("pnlStepTitle.Visible")));
            // 
            // panelSteps
            // 
            this.panelSteps.AccessibleDescription = resources.GetString("panelSteps.AccessibleDescription");
            this.panelSteps.AccessibleName = resources.GetString("panelSteps.AccessibleName");
            this.panelSteps.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelSteps.Anchor")));
            this.panelSteps.AutoScroll = ((bool)(resources.GetObject("panelSteps.AutoScroll")));
            this.panelSteps.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelSteps.AutoScrollMargin")));
            this.panelSteps.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelSteps.AutoScrollMinSize")));
            this.panelSteps.BackColor = System.Drawing.SystemColors.Window;
            this.panelSteps.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelSteps.BackgroundImage")));
            this.panelSteps.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSteps.Controls.Add(this.panelStepPage);
            this.panelSteps.Controls.Add(this.pbSidebar);
            this.panelSteps.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelSteps.Dock")));
            this.panelSteps.Enabled = ((bool)(resources.GetObject("panelSteps.Enabled")));
            this.panelSteps.Font = ((System.Drawing.Font)(resources.GetObject("panelSteps.Font")));
            this.panelSteps.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelSteps.ImeMode")));
            this.panelSteps.Location = ((System.Drawing.Point)(resources.GetObject("panelSteps.Location")));
            this.panelSteps.Name = "panelSteps";
            this.panelSteps.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelSteps.RightToLeft")));
            this.panelSteps.Size = ((System.Drawing.Size)(resources.GetObject("panelSteps.Size")));
            this.panelSteps.TabIndex = ((int)(resources.GetObject("panelSteps.TabIndex")));
            this.panelSteps.Text = resources.GetString("panelSteps.Text");
            this.toolTip.SetToolTip(this.panelSteps, resources.GetString("panelSteps.ToolTip"));
            this.panelSteps.Visible = ((bool)(resources.GetObject("panelSteps.Visible")));
            // 
            // panelStepPage
            // 
            this.panelStepPage.AccessibleDescription = resources.GetString("panelStepPage.AccessibleDescription");
            this.panelStepPage.AccessibleName = resources.GetString("panelStepPage.AccessibleName");
            this.panelStepPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelStepPage.Anchor")));
            this.panelStepPage.AutoScroll = ((bool)(resources.GetObject("panelStepPage.AutoScroll")));
            this.panelStepPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelStepPage.AutoScrollMargin")));
            this.panelStepPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelStepPage.AutoScrollMinSize")));
            this.panelStepPage.BackColor = System.Drawing.Color.AliceBlue;
            this.panelStepPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelStepPage.BackgroundImage")));
            this.panelStepPage.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(45)), ((System.Byte)(150)));
            this.panelStepPage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelStepPage.BorderWidth = 1;
            this.panelStepPage.Controls.Add(this.stepTitleLegends);
            this.panelStepPage.Controls.Add(this.stepTitleAxes);
            this.panelStepPage.Controls.Add(this.stepTitleTitles);
            this.panelStepPage.Controls.Add(this.stepTitleDefineSeries);
            this.panelStepPage.Controls.Add(this.stepTitleAppearance);
            this.panelStepPage.Controls.Add(this.stepTitleChartType);
            this.panelStepPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelStepPage.Dock")));
            this.panelStepPage.Enabled = ((bool)(resources.GetObject("panelStepPage.Enabled")));
            this.panelStepPage.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(125)), ((System.Byte)(165)), ((System.Byte)(224)));
            this.panelStepPage.Expandable = false;
            this.panelStepPage.Font = ((System.Drawing.Font)(resources.GetObject("panelStepPage.Font")));
            this.panelStepPage.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.panelStepPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelStepPage.ImeMode")));
            this.panelStepPage.Location = ((System.Drawing.Point)(resources.GetObject("panelStepPage.Location")));
            this.panelStepPage.Name = "panelStepPage";
            this.panelStepPage.State = default(DataDynamics.ActiveReports.Chart.Designer.DesignerPage);
            this.panelStepPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelStepPage.RightToLeft")));
            this.panelStepPage.Size = ((System.Drawing.Size)(resources.GetObject("panelStepPage.Size")));
            this.panelStepPage.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(225)), ((System.Byte)(252)));
            this.panelStepPage.TabIndex = ((int)(resources.GetObject("panelStepPage.TabIndex")));
            this.panelStepPage.TabStop = false;
            this.panelStepPage.Text = resources.GetString("panelStepPage.Text");
            this.panelStepPage.TitleTextColor = System.Drawing.Color.White;
            this.panelStepPage.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.panelStepPage.BorderHeight = 23;
            this.toolTip.SetToolTip(this.panelStepPage, resources.GetString("panelStepPage.ToolTip"));
            this.panelStepPage.Visible = ((bool)(resources.GetObject("panelStepPage.Visible")));
            // 
            // stepTitleLegends
            // 
            this.stepTitleLegends.AccessibleDescription = resources.GetString("stepTitleLegends.AccessibleDescription");
            this.stepTitleLegends.AccessibleName = resources.GetString("stepTitleLegends.AccessibleName");
            this.stepTitleLegends.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stepTitleLegends.Anchor")));
            this.stepTitleLegends.BackColor = System.Drawing.Color.CornflowerBlue;
            this.stepTitleLegends.GradientStartColor = System.Drawing.Color.White;
            this.stepTitleLegends.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stepTitleLegends.BackgroundImage")));
            this.stepTitleLegends.BorderColor = System.Drawing.Color.Black;
            this.stepTitleLegends.Borders = DataDynamics.ActiveReports.Chart.Designer.ItemKind.One;
            this.stepTitleLegends.Cursor = System.Windows.Forms.Cursors.Hand;
            this.stepTitleLegends.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stepTitleLegends.Dock")));
            this.stepTitleLegends.Enabled = ((bool)(resources.GetObject("stepTitleLegends.Enabled")));
            this.stepTitleLegends.Font = ((System.Drawing.Font)(resources.GetObject("stepTitleLegends.Font")));
            this.stepTitleLegends.ForeColor = System.Drawing.Color.Black;
            this.stepTitleLegends.Icon = ((System.Drawing.Image)(resources.GetObject("stepTitleLegends.Image")));
            this.stepTitleLegends.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stepTitleLegends.ImeMode")));
            this.stepTitleLegends.Location = ((System.Drawing.Point)(resources.GetObject("stepTitleLegends.Location")));
            this.stepTitleLegends.Name = "stepTitleLegends";
            this.stepTitleLegends.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stepTitleLegends.RightToLeft")));
            this.stepTitleLegends.Size = ((System.Drawing.Size)(resources.GetObject("stepTitleLegends.Size")));
            this.stepTitleLegends.SecondTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 8F));
            this.stepTitleLegends.TabIndex = ((int)(resources.GetObject("stepTitleLegends.TabIndex")));
            this.stepTitleLegends.Text = resources.GetString("stepTitleLegends.Text");
            this.stepTitleLegends.FirstTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("Legend", System.Drawing.Color.Black, new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold));
            this.toolTip.SetToolTip(this.stepTitleLegends, resources.GetString("stepTitleLegends.ToolTip"));
            this.stepTitleLegends.Visible = ((bool)(resources.GetObject("stepTitleLegends.Visible")));
            this.stepTitleLegends.Click += new System.EventHandler(this.step_Click);
            // 
            // stepTitleAxes
            // 
            this.stepTitleAxes.AccessibleDescription = resources.GetString("stepTitleAxes.AccessibleDescription");
            this.stepTitleAxes.AccessibleName = resources.GetString("stepTitleAxes.AccessibleName");
            this.stepTitleAxes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stepTitleAxes.Anchor")));
            this.stepTitleAxes.BackColor = System.Drawing.Color.CornflowerBlue;
            this.stepTitleAxes.GradientStartColor = System.Drawing.Color.White;
            this.stepTitleAxes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stepTitleAxes.BackgroundImage")));
            this.stepTitleAxes.BorderColor = System.Drawing.Color.Black;
            this.stepTitleAxes.Borders = DataDynamics.ActiveReports.Chart.Designer.ItemKind.One;
            this.stepTitleAxes.Cursor = System.Windows.Forms.Cursors.Hand;
            this.stepTitleAxes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stepTitleAxes.Dock")));
            this.stepTitleAxes.Enabled = ((bool)(resources.GetObject("stepTitleAxes.Enabled")));
            this.stepTitleAxes.Font = ((System.Drawing.Font)(resources.GetObject("stepTitleAxes.Font")));
            this.stepTitleAxes.ForeColor = System.Drawing.Color.Black;
            this.stepTitleAxes.Icon = ((System.Drawing.Image)(resources.GetObject("stepTitleAxes.Image")));
            this.stepTitleAxes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stepTitleAxes.ImeMode")));
            this.stepTitleAxes.Location = ((System.Drawing.Point)(resources.GetObject("stepTitleAxes.Location")));
            this.stepTitleAxes.Name = "stepTitleAxes";
            this.stepTitleAxes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stepTitleAxes.RightToLeft")));
            this.stepTitleAxes.Size = ((System.Drawing.Size)(resources.GetObject("stepTitleAxes.Size")));
            this.stepTitleAxes.SecondTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 8F));
            this.stepTitleAxes.TabIndex = ((int)(resources.GetObject("stepTitleAxes.TabIndex")));
            this.stepTitleAxes.Text = resources.GetString("stepTitleAxes.Text");
            this.stepTitleAxes.FirstTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("Axes", System.Drawing.Color.Black, new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold));
            this.toolTip.SetToolTip(this.stepTitleAxes, resources.GetString("stepTitleAxes.ToolTip"));
            this.stepTitleAxes.Visible = ((bool)(resources.GetObject("stepTitleAxes.Visible")));
            this.stepTitleAxes.Click += new System.EventHandler(this.step_Click);
            // 
            // stepTitleTitles
            // 
            this.stepTitleTitles.AccessibleDescription = resources.GetString("stepTitleTitles.AccessibleDescription");
            this.stepTitleTitles.AccessibleName = resources.GetString("stepTitleTitles.AccessibleName");
            this.stepTitleTitles.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stepTitleTitles.Anchor")));
            this.stepTitleTitles.BackColor = System.Drawing.Color.CornflowerBlue;
            this.stepTitleTitles.GradientStartColor = System.Drawing.Color.White;
            this.stepTitleTitles.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stepTitleTitles.BackgroundImage")));
            this.stepTitleTitles.BorderColor = System.Drawing.Color.Black;
            this.stepTitleTitles.Borders = DataDynamics.ActiveReports.Chart.Designer.ItemKind.One;
            this.stepTitleTitles.Cursor = System.Windows.Forms.Cursors.Hand;
            this.stepTitleTitles.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stepTitleTitles.Dock")));
            this.stepTitleTitles.Enabled = ((bool)(resources.GetObject("stepTitleTitles.Enabled")));
            this.stepTitleTitles.Font = ((System.Drawing.Font)(resources.GetObject("stepTitleTitles.Font")));
            this.stepTitleTitles.ForeColor = System.Drawing.Color.Black;
            this.stepTitleTitles.Icon = ((System.Drawing.Image)(resources.GetObject("stepTitleTitles.Image")));
            this.stepTitleTitles.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stepTitleTitles.ImeMode")));
            this.stepTitleTitles.Location = ((System.Drawing.Point)(resources.GetObject("stepTitleTitles.Location")));
            this.stepTitleTitles.Name = "stepTitleTitles";
            this.stepTitleTitles.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stepTitleTitles.RightToLeft")));
            this.stepTitleTitles.Size = ((System.Drawing.Size)(resources.GetObject("stepTitleTitles.Size")));
            this.stepTitleTitles.SecondTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 8F));
            this.stepTitleTitles.TabIndex = ((int)(resources.GetObject("stepTitleTitles.TabIndex")));
            this.stepTitleTitles.Text = resources.GetString("stepTitleTitles.Text");
            this.stepTitleTitles.FirstTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("Titles", System.Drawing.Color.Black, new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold));
            this.toolTip.SetToolTip(this.stepTitleTitles, resources.GetString("stepTitleTitles.ToolTip"));
            this.stepTitleTitles.Visible = ((bool)(resources.GetObject("stepTitleTitles.Visible")));
            this.stepTitleTitles.Click += new System.EventHandler(this.step_Click);
            // 
            // stepTitleDefineSeries
            // 
            this.stepTitleDefineSeries.AccessibleDescription = resources.GetString("stepTitleDefineSeries.AccessibleDescription");
            this.stepTitleDefineSeries.AccessibleName = resources.GetString("stepTitleDefineSeries.AccessibleName");
            this.stepTitleDefineSeries.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stepTitleDefineSeries.Anchor")));
            this.stepTitleDefineSeries.BackColor = System.Drawing.Color.DarkBlue;
            this.stepTitleDefineSeries.GradientStartColor = System.Drawing.Color.White;
            this.stepTitleDefineSeries.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stepTitleDefineSeries.BackgroundImage")));
            this.stepTitleDefineSeries.BorderColor = System.Drawing.Color.Black;
            this.stepTitleDefineSeries.Borders = DataDynamics.ActiveReports.Chart.Designer.ItemKind.One;
            this.stepTitleDefineSeries.Cursor = System.Windows.Forms.Cursors.Hand;
            this.stepTitleDefineSeries.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stepTitleDefineSeries.Dock")));
            this.stepTitleDefineSeries.Enabled = ((bool)(resources.GetObject("stepTitleDefineSeries.Enabled")));
            this.stepTitleDefineSeries.Font = ((System.Drawing.Font)(resources.GetObject("stepTitleDefineSeries.Font")));
            this.stepTitleDefineSeries.ForeColor = System.Drawing.Color.Black;
            this.stepTitleDefineSeries.Icon = ((System.Drawing.Image)(resources.GetObject("stepTitleDefineSeries.Image")));
            this.stepTitleDefineSeries.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stepTitleDefineSeries.ImeMode")));
            this.stepTitleDefineSeries.Location = ((System.Drawing.Point)(resources.GetObject("stepTitleDefineSeries.Location")));
            this.stepTitleDefineSeries.Name = "stepTitleDefineSeries";
            this.stepTitleDefineSeries.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stepTitleDefineSeries.RightToLeft")));
            this.stepTitleDefineSeries.Size = ((System.Drawing.Size)(resources.GetObject("stepTitleDefineSeries.Size")));
            this.stepTitleDefineSeries.SecondTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 8F));
            this.stepTitleDefineSeries.TabIndex = ((int)(resources.GetObject("stepTitleDefineSeries.TabIndex")));
            this.stepTitleDefineSeries.Text = resources.GetString("stepTitleDefineSeries.Text");
            this.stepTitleDefineSeries.FirstTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("Series", System.Drawing.Color.Black, new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold));
            this.toolTip.SetToolTip(this.stepTitleDefineSeries, resources.GetString("stepTitleDefineSeries.ToolTip"));
            this.stepTitleDefineSeries.Visible = ((bool)(resources.GetObject("stepTitleDefineSeries.Visible")));
            this.stepTitleDefineSeries.Click += new System.EventHandler(this.step_Click);
            // 
            // stepTitleAppearance
            // 
            this.stepTitleAppearance.AccessibleDescription = resources.GetString("stepTitleAppearance.AccessibleDescription");
            this.stepTitleAppearance.AccessibleName = resources.GetString("stepTitleAppearance.AccessibleName");
            this.stepTitleAppearance.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stepTitleAppearance.Anchor")));
            this.stepTitleAppearance.BackColor = System.Drawing.Color.DarkBlue;
            this.stepTitleAppearance.GradientStartColor = System.Drawing.Color.White;
            this.stepTitleAppearance.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stepTitleAppearance.BackgroundImage")));
            this.stepTitleAppearance.BorderColor = System.Drawing.Color.Black;
            this.stepTitleAppearance.Borders = DataDynamics.ActiveReports.Chart.Designer.ItemKind.One;
            this.stepTitleAppearance.Cursor = System.Windows.Forms.Cursors.Hand;
            this.stepTitleAppearance.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stepTitleAppearance.Dock")));
            this.stepTitleAppearance.Enabled = ((bool)(resources.GetObject("stepTitleAppearance.Enabled")));
            this.stepTitleAppearance.Font = ((System.Drawing.Font)(resources.GetObject("stepTitleAppearance.Font")));
            this.stepTitleAppearance.ForeColor = System.Drawing.Color.Black;
            this.stepTitleAppearance.Icon = ((System.Drawing.Image)(resources.GetObject("stepTitleAppearance.Image")));
            this.stepTitleAppearance.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stepTitleAppearance.ImeMode")));
            this.stepTitleAppearance.Location = ((System.Drawing.Point)(resources.GetObject("stepTitleAppearance.Location")));
            this.stepTitleAppearance.Name = "stepTitleAppearance";
            this.stepTitleAppearance.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stepTitleAppearance.RightToLeft")));
            this.stepTitleAppearance.Size = ((System.Drawing.Size)(resources.GetObject("stepTitleAppearance.Size")));
            this.stepTitleAppearance.SecondTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 8F));
            this.stepTitleAppearance.TabIndex = ((int)(resources.GetObject("stepTitleAppearance.TabIndex")));
            this.stepTitleAppearance.Text = resources.GetString("stepTitleAppearance.Text");
            this.stepTitleAppearance.FirstTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("Appearance", System.Drawing.Color.Black, new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold));
            this.toolTip.SetToolTip(this.stepTitleAppearance, resources.GetString("stepTitleAppearance.ToolTip"));
            this.stepTitleAppearance.Visible = ((bool)(resources.GetObject("stepTitleAppearance.Visible")));
            this.stepTitleAppearance.Click += new System.EventHandler(this.step_Click);
            // 
            // stepTitleChartType
            // 
            this.stepTitleChartType.AccessibleDescription = resources.GetString("stepTitleChartType.AccessibleDescription");
            this.stepTitleChartType.AccessibleName = resources.GetString("stepTitleChartType.AccessibleName");
            this.stepTitleChartType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stepTitleChartType.Anchor")));
            this.stepTitleChartType.BackColor = System.Drawing.Color.DarkBlue;
            this.stepTitleChartType.GradientStartColor = System.Drawing.Color.White;
            this.stepTitleChartType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stepTitleChartType.BackgroundImage")));
            this.stepTitleChartType.BorderColor = System.Drawing.Color.Black;
            this.stepTitleChartType.Borders = DataDynamics.ActiveReports.Chart.Designer.ItemKind.Zero;
            this.stepTitleChartType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.stepTitleChartType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stepTitleChartType.Dock")));
            this.stepTitleChartType.Enabled = ((bool)(resources.GetObject("stepTitleChartType.Enabled")));
            this.stepTitleChartType.Font = ((System.Drawing.Font)(resources.GetObject("stepTitleChartType.Font")));
            this.stepTitleChartType.ForeColor = System.Drawing.Color.Black;
            this.stepTitleChartType.Icon = ((System.Drawing.Image)(resources.GetObject("stepTitleChartType.Image")));
            this.stepTitleChartType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stepTitleChartType.ImeMode")));
            this.stepTitleChartType.Location = ((System.Drawing.Point)(resources.GetObject("stepTitleChartType.Location")));
            this.stepTitleChartType.Name = "stepTitleChartType";
            this.stepTitleChartType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stepTitleChartType.RightToLeft")));
            this.stepTitleChartType.Size = ((System.Drawing.Size)(resources.GetObject("stepTitleChartType.Size")));
            this.stepTitleChartType.SecondTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("", System.Drawing.Color.Black, new System.Drawing.Font("Microsoft Sans Serif", 8F));
            this.stepTitleChartType.TabIndex = ((int)(resources.GetObject("stepTitleChartType.TabIndex")));
            this.stepTitleChartType.Text = resources.GetString("stepTitleChartType.Text");
            this.stepTitleChartType.FirstTitle = new DataDynamics.ActiveReports.Chart.Designer.StepTitle("Chart Type", System.Drawing.Color.Black, new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold));
            this.toolTip.SetToolTip(this.stepTitleChartType, resources.GetString("stepTitleChartType.ToolTip"));
            this.stepTitleChartType.Visible = ((bool)(resources.GetObject("stepTitleChartType.Visible")));
            this.stepTitleChartType.Click += new System.EventHandler(this.step_Click);
            // 
            // pbSidebar
            // 
            this.pbSidebar.AccessibleDescription = resources.GetString("pbSidebar.AccessibleDescription");
            this.pbSidebar.AccessibleName = resources.GetString("pbSidebar.AccessibleName");
            this.pbSidebar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pbSidebar.Anchor")));
            this.pbSidebar.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(96)), ((System.Byte)(137)), ((System.Byte)(97)));
            this.pbSidebar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbSidebar.BackgroundImage")));
            this.pbSidebar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pbSidebar.Dock")));
            this.pbSidebar.Enabled = ((bool)(resources.GetObject("pbSidebar.Enabled")));
            this.pbSidebar.Font = ((System.Drawing.Font)(resources.GetObject("pbSidebar.Font")));
            this.pbSidebar.Image = ((System.Drawing.Image)(resources.GetObject("pbSidebar.Image")));
            this.pbSidebar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pbSidebar.ImeMode")));
            this.pbSidebar.Location = ((System.Drawing.Point)(resources.GetObject("pbSidebar.Location")));
            this.pbSidebar.Name = "pbSidebar";
            this.pbSidebar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pbSidebar.RightToLeft")));
            this.pbSidebar.Size = ((System.Drawing.Size)(resources.GetObject("pbSidebar.Size")));
            this.pbSidebar.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pbSidebar.SizeMode")));
            this.pbSidebar.TabIndex = ((int)(resources.GetObject("pbSidebar.TabIndex")));
            this.pbSidebar.TabStop = false;
            this.pbSidebar.Text = resources.GetString("pbSidebar.Text");
            this.toolTip.SetToolTip(this.pbSidebar, resources.GetString("pbSidebar.ToolTip"));
            this.pbSidebar.Visible = ((bool)(resources.GetObject("pbSidebar.Visible")));
            // 
            // splitter1
            // 
            this.splitter1.AccessibleDescription = resources.GetString("splitter1.AccessibleDescription");
            this.splitter1.AccessibleName = resources.GetString("splitter1.AccessibleName");
            this.splitter1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter1.Anchor")));
            this.splitter1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter1.BackgroundImage")));
            this.splitter1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter1.Dock")));
            this.splitter1.Enabled = ((bool)(resources.GetObject("splitter1.Enabled")));
            this.splitter1.Font = ((System.Drawing.Font)(resources.GetObject("splitter1.Font")));
            this.splitter1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter1.ImeMode")));
            this.splitter1.Location = ((System.Drawing.Point)(resources.GetObject("splitter1.Location")));
            this.splitter1.MinExtra = ((int)(resources.GetObject("splitter1.MinExtra")));
            this.splitter1.MinSize = ((int)(resources.GetObject("splitter1.MinSize")));
            this.splitter1.Name = "splitter1";
            this.splitter1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter1.RightToLeft")));
            this.splitter1.Size = ((System.Drawing.Size)(resources.GetObject("splitter1.Size")));
            this.splitter1.TabIndex = ((int)(resources.GetObject("splitter1.TabIndex")));
            this.splitter1.TabStop = false;
            this.toolTip.SetToolTip(this.splitter1, resources.GetString("splitter1.ToolTip"));
            this.splitter1.Visible = ((bool)(resources.GetObject("splitter1.Visible")));
            // 
            // WizardForm
            // 
            this.AcceptButton = this.buttonValidate;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.buttonCancel;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.panelBackground);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelSteps);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "WizardForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Closing += new System.ComponentModel.CancelEventHandler(this.HandleClosing);
            this.panelButtons.ResumeLayout(false);
            this.panelBackground.ResumeLayout(false);
            this.pnlStep.ResumeLayout(false);
            this.panelPreviewHost.ResumeLayout(false);
            this.pnlStepTitle.ResumeLayout(false);
            this.panelSteps.ResumeLayout(false);
            this.panelStepPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Switches the visible step. It returns early, leaving the current step shown, when the
        /// requested step is already current, when validation fails, or when the chart-type page
        /// has a type that needs data points while the preview has no series.
        /// </summary>
        private void ShowStepForm(int stepNo)
        {
            // Runs before the clamp and the early returns, so even a click on the current step
            // refreshes the preview's ParentHost. ControlToConfigure must already be set, which
            // means Init has to run first.
            this.PreviewControl.ParentHost = this.ControlToConfigure.ParentHost;

            // Out-of-range requests are clamped rather than rejected, for example -1 becomes 0 and
            // 6 becomes 5.
            if (stepNo < 0)
                stepNo = 0;
            else if (stepNo >= kStepCount)
                stepNo = kStepCount - 1;

            if (_currentStep == stepNo)
                return;

            // Form.Validate validates the control that is losing focus. A page that rejects its
            // input keeps the wizard on that page.
            if (!this.Validate())
                return;

            if (_currentStep >= 0 && this.m_Steps[_currentStep].formControlInstance is WizardChartTypePage)
            {
                if (this.CurrentChartTypeDesc.NeedsDataPoints() && this.PreviewControl.Series.Count == 0)
                {
                    MessageBox.Show(this, ResourceLoader.GetString("Message_SelectChartType"), this.Text);
                    return;
                }
            }

            if (_currentStep >= 0)
            {
                this.m_Steps[_currentStep].statusPage.Highlighted = false;
            }

            _currentStep = stepNo;
            this.m_Steps[_currentStep].statusPage.Highlighted = true;

            ConstructorInfo cinfo;

            // A page is created through its public parameterless constructor, given the step
            // panel's background colour, and handed this form as its Host when it implements
            // IWizardPage.
            if (!this.m_Steps[_currentStep].isControlLoaded && this.m_Steps[_currentStep].typeFormControl != null)
            {
                Type t = this.m_Steps[_currentStep].typeFormControl;
                Type[] argsType = new Type[0];
                cinfo = t.GetConstructor(argsType);
                this.m_Steps[_currentStep].formControlInstance = cinfo.Invoke(null) as Control;
                this.m_Steps[_currentStep].formControlInstance.BackColor = this.panelStepForm.BackColor;

                IWizardPage wzPage = this.m_Steps[_currentStep].formControlInstance as IWizardPage;

                if (wzPage != null)
                    wzPage.Host = this;
            }

            this.labelStepDesc.Text = this.m_Steps[_currentStep].stepDescription;
            Designer.EditorHelpers.ShowEditorControl(this.panelStepForm, this.m_Steps[_currentStep].formControlInstance);

            // With the preview enabled, the step form docks left and the preview takes the rest of
            // the space; otherwise the step form fills the panel.
            this.panelStepForm.Dock = this.m_Steps[_currentStep].enabledPreview ? DockStyle.Left : DockStyle.Fill;

            this.panelPreview.Visible = this.m_Steps[_currentStep].enabledPreview;
            // Next is disabled on the last step and Previous on the first, for example both are
            // enabled on step 2 of 0–5.
            this.buttonNext.Enabled = _currentStep < kStepCount - 1;
            this.buttonPrevStep.Enabled = _currentStep > 0;
        }

        /// <summary>
        /// Lets a page advance the wizard itself. Nothing happens on the last step.
        /// </summary>
        internal void GoToNextStep()
        {
            if (_currentStep < kStepCount - 1)
                this.ShowStepForm(_currentStep + 1);
        }

        private void buttonPrevStep_Click(object sender, System.EventArgs e)
        {
            this.ShowStepForm(_currentStep - 1);
        }

        private void buttonNext_Click(object sender, System.EventArgs e)
        {
            this.ShowStepForm(_currentStep + 1);
        }

        /// <summary>
        /// Finds which step bar raised the click by reference. If no bar matches, index ends at
        /// kStepCount and no step is shown.
        /// </summary>
        void step_Click(object sender, System.EventArgs e)
        {
            int index = 0;
            for (; index < kStepCount; index++)
            {
                if (this.m_Steps[index].statusPage == sender)
                    break;
            }
            if (index < kStepCount)
                this.ShowStepForm(index);
        }

        /// <summary>
        /// Stops when validation fails so invalid page input is not copied to the target.
        /// DialogResult OK is set before Close so that HandleClosing saves the checkbox.
        /// </summary>
        private void buttonFinish_Click(object sender, System.EventArgs e)
        {
            if (!this.Validate())
                return;
            //copy stuff from this.PreviewControl back to the target
            Designer.EditorHelpers.CopyGraph(this.PreviewControl, this.ControlToConfigure);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void buttonValidate_Click(object sender, System.EventArgs e)
        {
            this.Validate();
        }
		
        /// <summary>
        /// A cancelled close never saves the checkbox. Otherwise the value is written only when it
        /// changed, and any registry error is ignored so the form can still close.
        /// </summary>
        private void HandleClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.Cancel)
                return;

            if (this.checkBoxAutoRunWizard.Checked != this.m_InitialValue)
            {
                try
                {
                    using (RegistryKey rk = OpenKey(true))
                    {
                        rk.SetValue(kAutoRunKey, this.checkBoxAutoRunWizard.Checked ? 1 : 0);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Uses the current-user hive. Writing creates the subkey when it is missing, while reading
        /// returns null in that case, which ReadAutorunFromRegistry checks.
        /// </summary>
        private static RegistryKey OpenKey(bool forWrite)
        {
            RegistryKey root = null;

            root = Registry.CurrentUser;
            if (forWrite)
                return root.CreateSubKey(@"SOFTWARE\Data Dynamics\ActiveReports for .Net 3.0\Windows");
            else
                return root.OpenSubKey(@"SOFTWARE\Data Dynamics\ActiveReports for .Net 3.0\Windows");
        }

        /// <summary>
        /// Must be called before the form is shown. It sets the target, copies the target into the
        /// preview, fills in defaults on the preview only, and then opens the chart-type step.
        /// </summary>
        public void Init(SharpGraph control, IDesignerHost designerHost, params object[] extraParameters)
        {
            this.ControlToConfigure = control;
            // The first extra parameter, if given, is taken as the designer host for the pages.
            this.m_CurrentStepDesigner = (extraParameters.Length > 0) ? extraParameters[0] as IDesignerHost : null;
            Designer.EditorHelpers.CopyGraph(this.ControlToConfigure, this.PreviewControl);

            this.SetupTargetControl(this.PreviewControl);
            this.ShowStepForm(m_chartPageIndex);
        }

        public Item ActiveItem
        {
            get { return null; }
            set { }
        }
		
        internal SharpGraph PreviewControl
        {
            get { return this.m_SharpGraphPreview; }
        }
		
        internal IDesignerHost DesignerHost
        {
            get
            {
                return this.m_CurrentStepDesigner;
            }
        }

        /// <summary>
        /// Called by the page that changed the data source. It copies the target's DataSource into
        /// the preview and then notifies every other page that has been created; the calling page
        /// is skipped.
        /// </summary>
        internal void NotifyDatasourceChanged(object sourceControl)
        {
            this.PreviewControl.DataSource = this.ControlToConfigure.DataSource;
            for (int i = 0; i < kStepCount; i++)
            {
                IWizardPage page = this.m_Steps[i].formControlInstance as IWizardPage;
                if (page != null && page != sourceControl)
                {
                    page.OnDatasourceChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to true when the key or value is missing, or when reading or casting fails. A
        /// stored 0 gives false, and any other integer gives true.
        /// </summary>
        private bool ReadAutorunFromRegistry()
        {
            bool ret = true;
            try
            {
                using (RegistryKey rk = OpenKey(false))
                {
                    if (rk != null)
                    {
                        ret = (0 != (int)rk.GetValue(kAutoRunKey, 1));
                    }
                }
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Returns None until the chart-type page has been created. Otherwise it returns that
        /// page's current selection.
        /// </summary>
        internal ChartTypeDescriptor CurrentChartTypeDesc
        {
            get
            {
                if (this.m_Steps[m_chartPageIndex].formControlInstance != null)
                {
                    return (this.m_Steps[m_chartPageIndex].formControlInstance as WizardChartTypePage).SelectedChartType;
                }
                return ChartTypeDescriptor.None;
            }
        }
    }
}

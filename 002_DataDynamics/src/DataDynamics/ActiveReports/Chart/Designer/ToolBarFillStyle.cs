/*
 * Edits a chart Backdrop through a row of drop-down editor buttons on a toolbar. SetBackdrop, or
 * the Value setter, stores the backdrop and enables the toolbar. UpdateLayout then loads each of
 * its properties into the matching editor button. After a button's drop-down runs,
 * UpdateButtonStates writes that editor's value back into the same stored Backdrop object, which
 * is edited in place and never copied. Picking an entry in the style chooser raises valueChanged,
 * and SyncValues copies that template's fields onto the stored backdrop and reloads the buttons.
 * When the fill style changes, only the editors that style uses stay visible.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart.Designer.PropertyEditors;

using System.Data;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Label = System.Windows.Forms.Label;
	using Image = System.Drawing.Image;
    /// <summary>
    /// Implements IValueEditor so the stored Backdrop can be read and replaced through the untyped
    /// Value property.
    /// </summary>
    internal class ToolBarFillStyle : System.Windows.Forms.UserControl, IValueEditor
    {
        private ChartToolBar tbarFillStyle;
        /// <summary>
        /// Style chooser whose valueChanged event is routed to SyncValues instead of the drop-down
        /// path used by the other buttons.
        /// </summary>
        private StyleDropDownItem chooseStyle;
        /// <summary>
        /// Each separator field ends up with the visibility of the button just before it in the
        /// toolbar (see UpdateButtonStates).
        /// </summary>
        private ToolBarButton tb2Sep0;
        private BackdropStyleEditor chooseFillStyle;
        private ToolBarButton tb2Sep4;
        private GradientEditor chooseGradientType;
        private ToolBarButton tb2Sep3;
        private HatchStylePicker choosePatternToolBtn;
        private ToolBarButton tb2Sep1;
        private ColorEditor chooseColor1ToolBtn;
        private ToolBarButton tb2Sep2;
        private ColorEditor chooseColor2ToolBtn;
        private ToolBarButton tb2Sep5;
        private PictureEditor choosePicture;
        private ToolBarButton tb2Sep6;
        private PicturePutEditor choosePicturePut;
        private ToolBarButton tb2Sep7;
        private AlphaLevelEditor chooseAlphaLevel;
        private Label labelStyle;
        public ToolBarFillStyle()
            : this(false)
        {
        }

        public ToolBarFillStyle(bool isStyleAvailable)
        {
            InitializeComponent();
            chooseStyle.valueChanged += new TemplateChangedHandler(OnEditorValueChange);
            // Runs after InitializeComponent, so the control takes the toolbar's height as loaded
            // from resources.
            base.Height = tbarFillStyle.Height;
            // Resets ButtonSize and gives the toolbar an image list of 1 by 16 pixel images, so
            // buttons are sized from the list rather than the resource value.
            tbarFillStyle.ButtonSize = Size.Empty;
            ImageList imagelist = new ImageList();
            imagelist.ImageSize = new Size(1, 16);
            tbarFillStyle.ImageList = imagelist;
            if (isStyleAvailable)
                this.StyleChooserVisible = true;

        }

        # region Component Designer generated code

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The label and the chooser are shown or hidden together; the getter reads only the
        /// chooser.
        /// </summary>
        public bool StyleChooserVisible
        {
            set
            {
                chooseStyle.Visible = labelStyle.Visible = value;
            }
            get
            {
                return chooseStyle.Visible;
            }
        }

        private DataDynamics.ActiveReports.Chart.Graphics.Backdrop m_Fill;
        /// <summary>
        /// A null backdrop disables the toolbar and clears m_Fill, but the buttons keep showing the
        /// previous values.
        /// </summary>
        public void SetBackdrop(DataDynamics.ActiveReports.Chart.Graphics.Backdrop backdrop)
        {
            this.m_Fill = backdrop;
            this.tbarFillStyle.Enabled = (backdrop != null);
            if (backdrop != null)
            {
                // ValueType is set before StoredValue, so the chooser knows the backdrop's runtime
                // type when it receives the object.
                this.chooseStyle.ValueType = backdrop.GetType();
                this.chooseStyle.StoredValue = this.m_Fill;
                this.UpdateLayout();
                this.chooseStyle.RefreshName();
                

            }

            tbarFillStyle.Invalidate();
            return;
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public object Value
        {
            get { return m_Fill; }
            // Any object that is not a Backdrop becomes null here, which disables the toolbar.
            set { this.SetBackdrop(value as Backdrop); }
        }
        private void UpdateLayout()
        {
            Backdrop fill = this.m_Fill;
            if (fill == null)
                return;

            this.chooseFillStyle.Style = fill.Style;
            this.chooseColor1ToolBtn.SelectedColor = fill.Color;
            this.chooseColor2ToolBtn.SelectedColor = fill.Color2;
            this.choosePatternToolBtn.selectedHatchStyle = fill.Pattern;
            this.chooseGradientType.GradientStyle = fill.Gradient;
            this.choosePicture.Picture = fill.Picture;
            this.choosePicturePut.PutStyle = fill.PictureAlignment;
            // The byte cast keeps only the low eight bits, so the editor relies on Alpha lying in
            // 0–255; for example, 256 would show as 0.
            this.chooseAlphaLevel.AlphaLevel = (byte)fill.Alpha;
            // Re-running these three updates sets button visibility for the loaded style and
            // copies both colours into the pattern and gradient previews. It also writes back
            // Style, Color and Color2, which are unchanged.
            this.UpdateButtonStates(chooseFillStyle);
            this.UpdateButtonStates(chooseColor1ToolBtn);
            this.UpdateButtonStates(chooseColor2ToolBtn);

        }

        /// <summary>
        /// Copies eight fields onto the existing m_Fill rather than replacing the reference, so
        /// holders of that object see the template applied. It needs m_Fill to be non-null whenever
        /// the template is non-null.
        /// </summary>
        private void SyncValues(DataDynamics.ActiveReports.Chart.Graphics.Backdrop backdrop)
        {
            if (backdrop != null)
            {
                this.m_Fill.Style = backdrop.Style;
                this.m_Fill.Color = backdrop.Color;
                this.m_Fill.Color2 = backdrop.Color2;
                this.m_Fill.Pattern = backdrop.Pattern;
                this.m_Fill.Gradient = backdrop.Gradient;
                this.m_Fill.Picture = backdrop.Picture;
                this.m_Fill.PictureAlignment = backdrop.PictureAlignment;
                this.m_Fill.Alpha = backdrop.Alpha;
            }
            UpdateLayout();
            // Invalidate(true) also repaints the hosted child controls.
            tbarFillStyle.Invalidate(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ToolBarFillStyle));
            this.tbarFillStyle = new DataDynamics.ActiveReports.Chart.Designer.ChartToolBar();
            this.chooseStyle = new DataDynamics.ActiveReports.Chart.Designer.StyleDropDownItem();
            this.tb2Sep0 = new System.Windows.Forms.ToolBarButton();
            this.chooseFillStyle = new DataDynamics.ActiveReports.Chart.Designer.BackdropStyleEditor();
            this.tb2Sep4 = new System.Windows.Forms.ToolBarButton();
            this.chooseGradientType = new DataDynamics.ActiveReports.Chart.Designer.GradientEditor();
            this.tb2Sep3 = new System.Windows.Forms.ToolBarButton();
            this.choosePatternToolBtn = new DataDynamics.ActiveReports.Chart.Designer.HatchStylePicker();
            this.tb2Sep1 = new System.Windows.Forms.ToolBarButton();
            this.chooseColor1ToolBtn = new DataDynamics.ActiveReports.Chart.Designer.ColorEditor();
            this.tb2Sep2 = new System.Windows.Forms.ToolBarButton();
            this.chooseColor2ToolBtn = new DataDynamics.ActiveReports.Chart.Designer.ColorEditor();
            this.tb2Sep5 = new System.Windows.Forms.ToolBarButton();
            this.choosePicture = new DataDynamics.ActiveReports.Chart.Designer.PictureEditor();
            this.tb2Sep6 = new System.Windows.Forms.ToolBarButton();
            this.choosePicturePut = new DataDynamics.ActiveReports.Chart.Designer.PicturePutEditor();
            this.tb2Sep7 = new System.Windows.Forms.ToolBarButton();
            this.chooseAlphaLevel = new DataDynamics.ActiveReports.Chart.Designer.AlphaLevelEditor();
            this.labelStyle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tbarFillStyle
            // 
            this.tbarFillStyle.AccessibleDescription = resources.GetString("tbarFillStyle.AccessibleDescription");
            this.tbarFillStyle.AccessibleName = resources.GetString("tbarFillStyle.AccessibleName");
            this.tbarFillStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbarFillStyle.Anchor")));
            this.tbarFillStyle.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("tbarFillStyle.Appearance")));
            this.tbarFillStyle.AutoSize = ((bool)(resources.GetObject("tbarFillStyle.AutoSize")));
            this.tbarFillStyle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbarFillStyle.BackgroundImage")));
            this.tbarFillStyle.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.chooseStyle,
            this.tb2Sep0,
            this.chooseFillStyle,
            this.tb2Sep4,
            this.chooseGradientType,
            this.tb2Sep3,
            this.choosePatternToolBtn,
            this.tb2Sep1,
            this.chooseColor1ToolBtn,
            this.tb2Sep2,
            this.chooseColor2ToolBtn,
            this.tb2Sep5,
            this.choosePicture,
            this.tb2Sep6,
            this.choosePicturePut,
            this.tb2Sep7,
            this.chooseAlphaLevel});
            this.tbarFillStyle.ButtonSize = ((System.Drawing.Size)(resources.GetObject("tbarFillStyle.ButtonSize")));
            this.tbarFillStyle.Divider = false;
            this.tbarFillStyle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbarFillStyle.Dock")));
            this.tbarFillStyle.DropDownArrows = ((bool)(resources.GetObject("tbarFillStyle.DropDownArrows")));
            this.tbarFillStyle.Enabled = ((bool)(resources.GetObject("tbarFillStyle.Enabled")));
            this.tbarFillStyle.Font = ((System.Drawing.Font)(resources.GetObject("tbarFillStyle.Font")));
            this.tbarFillStyle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbarFillStyle.ImeMode")));
            this.tbarFillStyle.Location = ((System.Drawing.Point)(resources.GetObject("tbarFillStyle.Location")));
            this.tbarFillStyle.Name = "tbarFillStyle";
            this.tbarFillStyle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbarFillStyle.RightToLeft")));
            this.tbarFillStyle.ShowToolTips = ((bool)(resources.GetObject("tbarFillStyle.ShowToolTips")));
            this.tbarFillStyle.Size = ((System.Drawing.Size)(resources.GetObject("tbarFillStyle.Size")));
            this.tbarFillStyle.TabIndex = ((int)(resources.GetObject("tbarFillStyle.TabIndex")));
            this.tbarFillStyle.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("tbarFillStyle.TextAlign")));
            this.tbarFillStyle.Visible = ((bool)(resources.GetObject("tbarFillStyle.Visible")));
            this.tbarFillStyle.Wrappable = ((bool)(resources.GetObject("tbarFillStyle.Wrappable")));
            this.tbarFillStyle.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnButtonDropDown);
            // 
            // chooseStyle
            // 
            this.chooseStyle.Enabled = ((bool)(resources.GetObject("chooseStyle.Enabled")));
            this.chooseStyle.ImageIndex = ((int)(resources.GetObject("chooseStyle.ImageIndex")));
            this.chooseStyle.ValueType = null;
            this.chooseStyle.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.chooseStyle.Text = resources.GetString("chooseStyle.Text");
            this.chooseStyle.ToolTipText = resources.GetString("chooseStyle.ToolTipText");
            this.chooseStyle.Visible = ((bool)(resources.GetObject("chooseStyle.Visible")));
            // 
            // tb2Sep0
            // 
            this.tb2Sep0.Enabled = ((bool)(resources.GetObject("tb2Sep0.Enabled")));
            this.tb2Sep0.ImageIndex = ((int)(resources.GetObject("tb2Sep0.ImageIndex")));
            this.tb2Sep0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tb2Sep0.Text = resources.GetString("tb2Sep0.Text");
            this.tb2Sep0.ToolTipText = resources.GetString("tb2Sep0.ToolTipText");
            this.tb2Sep0.Visible = ((bool)(resources.GetObject("tb2Sep0.Visible")));
            // 
            // chooseFillStyle
            // 
            this.chooseFillStyle.Enabled = ((bool)(resources.GetObject("chooseFillStyle.Enabled")));
            this.chooseFillStyle.Style = DataDynamics.ActiveReports.Chart.Graphics.BackdropStyle.Transparent;
            this.chooseFillStyle.ImageIndex = ((int)(resources.GetObject("chooseFillStyle.ImageIndex")));
            ((System.Windows.Forms.ToolBarButton)this.chooseFillStyle).Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.chooseFillStyle.Text = resources.GetString("chooseFillStyle.Text");
            this.chooseFillStyle.ToolTipText = resources.GetString("chooseFillStyle.ToolTipText");
            this.chooseFillStyle.Visible = ((bool)(resources.GetObject("chooseFillStyle.Visible")));
            // 
            // tb2Sep4
            // 
            this.tb2Sep4.Enabled = ((bool)(resources.GetObject("tb2Sep4.Enabled")));
            this.tb2Sep4.ImageIndex = ((int)(resources.GetObject("tb2Sep4.ImageIndex")));
            this.tb2Sep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tb2Sep4.Text = resources.GetString("tb2Sep4.Text");
            this.tb2Sep4.ToolTipText = resources.GetString("tb2Sep4.ToolTipText");
            this.tb2Sep4.Visible = ((bool)(resources.GetObject("tb2Sep4.Visible")));
            // 
            // chooseGradientType
            // 
            this.chooseGradientType.Enabled = ((bool)(resources.GetObject("chooseGradientType.Enabled")));
            this.chooseGradientType.GradientStyle = DataDynamics.ActiveReports.Chart.Graphics.GradientType.Vertical;
            this.chooseGradientType.ImageIndex = ((int)(resources.GetObject("chooseGradientType.ImageIndex")));
            this.chooseGradientType.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.chooseGradientType.Text = resources.GetString("chooseGradientType.Text");
            this.chooseGradientType.ToolTipText = resources.GetString("chooseGradientType.ToolTipText");
            this.chooseGradientType.Visible = ((bool)(resources.GetObject("chooseGradientType.Visible")));
            // 
            // tb2Sep3
            // 
            this.tb2Sep3.Enabled = ((bool)(resources.GetObject("tb2Sep3.Enabled")));
            this.tb2Sep3.ImageIndex = ((int)(resources.GetObject("tb2Sep3.ImageIndex")));
            this.tb2Sep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tb2Sep3.Text = resources.GetString("tb2Sep3.Text");
            this.tb2Sep3.ToolTipText = resources.GetString("tb2Sep3.ToolTipText");
            this.tb2Sep3.Visible = ((bool)(resources.GetObject("tb2Sep3.Visible")));
            // 
            // choosePatternToolBtn
            // 
            this.choosePatternToolBtn.Enabled = ((bool)(resources.GetObject("choosePatternToolBtn.Enabled")));
            this.choosePatternToolBtn.ImageIndex = ((int)(resources.GetObject("choosePatternToolBtn.ImageIndex")));
            this.choosePatternToolBtn.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.choosePatternToolBtn.Text = resources.GetString("choosePatternToolBtn.Text");
            this.choosePatternToolBtn.ToolTipText = resources.GetString("choosePatternToolBtn.ToolTipText");
            this.choosePatternToolBtn.Visible = ((bool)(resources.GetObject("choosePatternToolBtn.Visible")));
            // 
            // tb2Sep1
            // 
            this.tb2Sep1.Enabled = ((bool)(resources.GetObject("tb2Sep1.Enabled")));
            this.tb2Sep1.ImageIndex = ((int)(resources.GetObject("tb2Sep1.ImageIndex")));
            this.tb2Sep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tb2Sep1.Text = resources.GetString("tb2Sep1.Text");
            this.tb2Sep1.ToolTipText = resources.GetString("tb2Sep1.ToolTipText");
            this.tb2Sep1.Visible = ((bool)(resources.GetObject("tb2Sep1.Visible")));
            // 
            // chooseColor1ToolBtn
            // 
            this.chooseColor1ToolBtn.Enabled = ((bool)(resources.GetObject("chooseColor1ToolBtn.Enabled")));
            this.chooseColor1ToolBtn.ImageIndex = ((int)(resources.GetObject("chooseColor1ToolBtn.ImageIndex")));
            this.chooseColor1ToolBtn.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.chooseColor1ToolBtn.Text = resources.GetString("chooseColor1ToolBtn.Text");
            this.chooseColor1ToolBtn.ToolTipText = resources.GetString("chooseColor1ToolBtn.ToolTipText");
            this.chooseColor1ToolBtn.Visible = ((bool)(resources.GetObject("chooseColor1ToolBtn.Visible")));
            // 
            // tb2Sep2
            // 
            this.tb2Sep2.Enabled = ((bool)(resources.GetObject("tb2Sep2.Enabled")));
            this.tb2Sep2.ImageIndex = ((int)(resources.GetObject("tb2Sep2.ImageIndex")));
            this.tb2Sep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tb2Sep2.Text = resources.GetString("tb2Sep2.Text");
            this.tb2Sep2.ToolTipText = resources.GetString("tb2Sep2.ToolTipText");
            this.tb2Sep2.Visible = ((bool)(resources.GetObject("tb2Sep2.Visible")));
            // 
            // chooseColor2ToolBtn
            // 
            this.chooseColor2ToolBtn.Enabled = ((bool)(resources.GetObject("chooseColor2ToolBtn.Enabled")));
            this.chooseColor2ToolBtn.ImageIndex = ((int)(resources.GetObject("chooseColor2ToolBtn.ImageIndex")));
            this.chooseColor2ToolBtn.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.chooseColor2ToolBtn.Text = resources.GetString("chooseColor2ToolBtn.Text");
            this.chooseColor2ToolBtn.ToolTipText = resources.GetString("chooseColor2ToolBtn.ToolTipText");
            this.chooseColor2ToolBtn.Visible = ((bool)(resources.GetObject("chooseColor2ToolBtn.Visible")));
            // 
            // tb2Sep5
            // 
            this.tb2Sep5.Enabled = ((bool)(resources.GetObject("tb2Sep5.Enabled")));
            this.tb2Sep5.ImageIndex = ((int)(resources.GetObject("tb2Sep5.ImageIndex")));
            this.tb2Sep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tb2Sep5.Text = resources.GetString("tb2Sep5.Text");
            this.tb2Sep5.ToolTipText = resources.GetString("tb2Sep5.ToolTipText");
            this.tb2Sep5.Visible = ((bool)(resources.GetObject("tb2Sep5.Visible")));
            // 
            // choosePicture
            // 
            this.choosePicture.Enabled = ((bool)(resources.GetObject("choosePicture.Enabled")));
            this.choosePicture.ImageIndex = ((int)(resources.GetObject("choosePicture.ImageIndex")));
            this.choosePicture.Picture = null;
            this.choosePicture.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.choosePicture.Text = resources.GetString("choosePicture.Text");
            this.choosePicture.ToolTipText = resources.GetString("choosePicture.ToolTipText");
            this.choosePicture.Visible = ((bool)(resources.GetObject("choosePicture.Visible")));
            // 
            // tb2Sep6
            // 
            this.tb2Sep6.Enabled = ((bool)(resources.GetObject("tb2Sep6.Enabled")));
            this.tb2Sep6.ImageIndex = ((int)(resources.GetObject("tb2Sep6.ImageIndex")));
            this.tb2Sep6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tb2Sep6.Text = resources.GetString("tb2Sep6.Text");
            this.tb2Sep6.ToolTipText = resources.GetString("tb2Sep6.ToolTipText");
            this.tb2Sep6.Visible = ((bool)(resources.GetObject("tb2Sep6.Visible")));
            // 
            // choosePicturePut
            // 
            this.choosePicturePut.Enabled = ((bool)(resources.GetObject("choosePicturePut.Enabled")));
            this.choosePicturePut.ImageIndex = ((int)(resources.GetObject("choosePicturePut.ImageIndex")));
            this.choosePicturePut.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.choosePicturePut.Text = resources.GetString("choosePicturePut.Text");
            this.choosePicturePut.ToolTipText = resources.GetString("choosePicturePut.ToolTipText");
            this.choosePicturePut.Visible = ((bool)(resources.GetObject("choosePicturePut.Visible")));
            // 
            // tb2Sep7
            // 
            this.tb2Sep7.Enabled = ((bool)(resources.GetObject("tb2Sep7.Enabled")));
            this.tb2Sep7.ImageIndex = ((int)(resources.GetObject("tb2Sep7.ImageIndex")));
            this.tb2Sep7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tb2Sep7.Text = resources.GetString("tb2Sep7.Text");
            this.tb2Sep7.ToolTipText = resources.GetString("tb2Sep7.ToolTipText");
            this.tb2Sep7.Visible = ((bool)(resources.GetObject("tb2Sep7.Visible")));
            // 
            // chooseAlphaLevel
            // 
            this.chooseAlphaLevel.AlphaLevel = ((byte)(255));
            this.chooseAlphaLevel.Enabled = ((bool)(resources.GetObject("chooseAlphaLevel.Enabled")));
            this.chooseAlphaLevel.ImageIndex = ((int)(resources.GetObject("chooseAlphaLevel.ImageIndex")));
            this.chooseAlphaLevel.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.chooseAlphaLevel.Text = resources.GetString("chooseAlphaLevel.Text");
            this.chooseAlphaLevel.ToolTipText = resources.GetString("chooseAlphaLevel.ToolTipText");
            this.chooseAlphaLevel.Visible = ((bool)(resources.GetObject("chooseAlphaLevel.Visible")));
            // 
            // labelStyle
            // 
            this.labelStyle.AccessibleDescription = resources.GetString("labelStyle.AccessibleDescription");
            this.labelStyle.AccessibleName = resources.GetString("labelStyle.AccessibleName");
            this.labelStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelStyle.Anchor")));
            this.labelStyle.AutoSize = ((bool)(resources.GetObject("labelStyle.AutoSize")));
            this.labelStyle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelStyle.Dock")));
            this.labelStyle.Enabled = ((bool)(resources.GetObject("labelStyle.Enabled")));
            this.labelStyle.Font = ((System.Drawing.Font)(resources.GetObject("labelStyle.Font")));
            this.labelStyle.Image = ((System.Drawing.Image)(resources.GetObject("labelStyle.Image")));
            this.labelStyle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelStyle.ImageAlign")));
            this.labelStyle.ImageIndex = ((int)(resources.GetObject("labelStyle.ImageIndex")));
            this.labelStyle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelStyle.ImeMode")));
            this.labelStyle.Location = ((System.Drawing.Point)(resources.GetObject("labelStyle.Location")));
            this.labelStyle.Name = "labelStyle";
            this.labelStyle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelStyle.RightToLeft")));
            this.labelStyle.Size = ((System.Drawing.Size)(resources.GetObject("labelStyle.Size")));
            this.labelStyle.TabIndex = ((int)(resources.GetObject("labelStyle.TabIndex")));
            this.labelStyle.Text = resources.GetString("labelStyle.Text");
            this.labelStyle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelStyle.TextAlign")));
            this.labelStyle.Visible = ((bool)(resources.GetObject("labelStyle.Visible")));
            // 
            // ToolBarFillStyle
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.tbarFillStyle);
            this.Controls.Add(this.labelStyle);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ToolBarFillStyle";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

        }

        # endregion

        /// <summary>
        /// Only hosted buttons open an editor. The style chooser is skipped after its drop-down
        /// because its result arrives through valueChanged.
        /// </summary>
        private void OnButtonDropDown(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (e.Button is HostedToolBarButton)
            {
                (e.Button as HostedToolBarButton).DoDropDown();
                if (e.Button != chooseStyle)
                {
                    // Writes the edited value into m_Fill, then refreshes the chooser's displayed
                    // name to match.
                    bool isVisibilityChanged = UpdateButtonStates(e.Button);
                    this.chooseStyle.RefreshName();
                    if (isVisibilityChanged)
                        tbarFillStyle.Invalidate();
                }

            }
        }

        private void OnEditorValueChange(object sender, object templateObject)
        {
            // Events from other senders are ignored; a template that is not a Backdrop reaches
            // SyncValues as null and only refreshes the buttons.
            if (sender == this.chooseStyle)
                this.SyncValues(templateObject as Backdrop);
        }

        /// <summary>
        /// Returns true only for the fill-style and colour buttons. Every branch writes into
        /// m_Fill, so a backdrop must be set first.
        /// </summary>
        private bool UpdateButtonStates(ToolBarButton button)
        {
            bool isVisibilityChanged = false;
            if (button == chooseFillStyle)
            {

                tbarFillStyle.SuspendLayout();
                BackdropStyle type = this.chooseFillStyle.Style;
                // Solid shows colour 1 and alpha; Gradient adds colour 2 and gradient type;
                // Pattern adds colour 2 and pattern. Picture shows only the picture and its
                // placement, and any other style, such as Transparent, shows none of these
                // editors.
                this.chooseColor1ToolBtn.Visible = (type == BackdropStyle.Solid || type == BackdropStyle.Gradient || type == BackdropStyle.Pattern);
                this.chooseColor2ToolBtn.Visible = (type == BackdropStyle.Gradient || type == BackdropStyle.Pattern);
                this.chooseGradientType.Visible = (type == BackdropStyle.Gradient);
                this.choosePatternToolBtn.Visible = (type == BackdropStyle.Pattern);
                this.chooseAlphaLevel.Visible = this.chooseColor1ToolBtn.Visible;
                this.choosePicture.Visible = this.choosePicturePut.Visible = (type == BackdropStyle.Picture);
                // Starts at 1 because index 0 has no predecessor. With Solid, for example, the
                // separator after the hidden gradient editor is hidden, while the one after colour
                // 1 stays visible.
                for (int i = 1; i < tbarFillStyle.Buttons.Count; i++)
                {
                    ToolBarButton button1 = tbarFillStyle.Buttons[i];
                    if (button1.Style == ToolBarButtonStyle.Separator)
                    {
                        button1.Visible = tbarFillStyle.Buttons[i - 1].Visible;
                    }
                }

                // Layout is not forced here; callers invalidate the toolbar afterwards.
                tbarFillStyle.ResumeLayout(false);
                isVisibilityChanged = true;

                this.m_Fill.Style = type;
            }
            else if (button == chooseColor1ToolBtn || button == chooseColor2ToolBtn)
            {
                if (button == chooseColor1ToolBtn)
                {
                    // Colour 1 also becomes the pattern foreground and the gradient start, so
                    // those previews match the fill.
                    this.choosePatternToolBtn.ForeHatchColor = this.chooseGradientType.StartColor = this.m_Fill.Color = this.chooseColor1ToolBtn.SelectedColor;
                }
                if (button == chooseColor2ToolBtn)
                {
                    // Colour 2 likewise feeds the pattern background and the gradient end.
                    this.choosePatternToolBtn.BackHatchColor = this.chooseGradientType.EndColor = this.m_Fill.Color2 = this.chooseColor2ToolBtn.SelectedColor;
                }
                isVisibilityChanged = true;
            }
            else if (button == choosePatternToolBtn)
            {
                this.m_Fill.Pattern = this.choosePatternToolBtn.selectedHatchStyle;
            }
            else if (button == chooseGradientType)
            {
                this.m_Fill.Gradient = this.chooseGradientType.GradientStyle;
            }
            else if (button == choosePicture)
            {
                this.m_Fill.Picture = this.choosePicture.Picture;
            }
            else if (button == choosePicturePut)
            {
                this.m_Fill.PictureAlignment = this.choosePicturePut.PutStyle;
            }
            else if (button == chooseAlphaLevel)
            {
                this.m_Fill.Alpha = this.chooseAlphaLevel.AlphaLevel;
            }
            return isVisibilityChanged;
        }


    }
}

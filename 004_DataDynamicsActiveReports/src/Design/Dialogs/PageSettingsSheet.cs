/*
 * A page-margin editor panel that uses a MiniPagePreview as its only working copy of top, bottom,
 * left and right margins, gutter and mirror flag. The constructor copies these from the report
 * into the preview, then fills the spin boxes from the preview, scaling by 2.54 (inches to
 * centimetres) when the designer works in metric units. Each spin box's ValueChanged and Leave
 * events write the value back into the preview, dividing by 2.54 for metric, and set m_hasChanged.
 * ApplyChanges later copies the preview back into the report's PageSettings.
 */
namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	internal class PageSettingsSheet : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// InitializeComponent must run before the preview is built, because the preview is added
        /// to m_gbPreview, which that call creates.
        /// </summary>
        public PageSettingsSheet(Designer designer)
        {
            m_designer = designer;
            m_report = designer.Report;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            m_pagePreview = new MiniPagePreview();
            m_pagePreview.TabStop = false;
            this.m_gbPreview.Controls.AddRange(new System.Windows.Forms.Control[] {this.m_pagePreview});
            m_pagePreview.Gutter = 0f;
            m_pagePreview.Landscape = false;
            m_pagePreview.Location = new System.Drawing.Point(8, 16);
            m_pagePreview.FacingPages = false;
            m_pagePreview.Name = "m_pagePreview";
            m_pagePreview.PageHeight = m_report.PageSettings.PaperHeight;
            m_pagePreview.PageWidth = m_report.PageSettings.PaperWidth;
            m_pagePreview.Size = new System.Drawing.Size(144, 138);
            m_pagePreview.TabIndex = 12;

            // Setup margins in preview
            m_pagePreview.Margins.Top = m_report.PageSettings.Margins.Top;
            m_pagePreview.Margins.Bottom = m_report.PageSettings.Margins.Bottom;
            m_pagePreview.Margins.Left = m_report.PageSettings.Margins.Left;
            m_pagePreview.Margins.Right = m_report.PageSettings.Margins.Right;
            // If the preview rejects the report's gutter, the error is swallowed and the gutter
            // stays at the 0 set above, so the spin box shows 0.
            try
            {
                m_pagePreview.Gutter = m_report.PageSettings.Gutter;
            }
            catch (Exception)
            {
            }
            m_pagePreview.FacingPages = m_report.PageSettings.MirrorMargins;

            // Example: a 1.0 inch top margin in metric mode shows as 2.54 in the spin box, which
            // has one decimal place.
            bool bMetric = m_designer.DesignUnits == MeasurementUnits.Metric;
            float f;

            // Setting each spin box's Value raises ValueChanged, which runs the handlers and sets
            // m_hasChanged; that is why the flag is cleared again at the end.
            f = m_pagePreview.Margins.Top; if (bMetric) f *= 2.54f;
            m_spinTopMargin.Value = (decimal)f;
			
            f = m_pagePreview.Margins.Bottom; if (bMetric) f *= 2.54f;
            m_spinBottomMargin.Value = (decimal)f;

            f = m_pagePreview.Margins.Left; if (bMetric) f *= 2.54f;
            m_spinLeftMargin.Value = (decimal)f;
			
            f = m_pagePreview.Margins.Right; if (bMetric) f *= 2.54f;
            m_spinRightMargin.Value = (decimal)f;

            f = m_pagePreview.Gutter; if (bMetric) f *= 2.54f;
            m_spinGutter.Value = (decimal)f;
            
            m_checkMirror.Checked = m_pagePreview.FacingPages;
            m_hasChanged = false;
		}

        /// <summary>
        /// Exposes the working preview so other code can read or adjust the edited values.
        /// </summary>
        internal MiniPagePreview Preview
        {
            get { return m_pagePreview; }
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PageSettingsSheet));
            this.m_lblTopMargin = new System.Windows.Forms.Label();
            this.m_lblBottomMargin = new System.Windows.Forms.Label();
            this.m_lblLeftMargin = new System.Windows.Forms.Label();
            this.m_lblRightMargin = new System.Windows.Forms.Label();
            this.m_spinTopMargin = new System.Windows.Forms.NumericUpDown();
            this.m_spinBottomMargin = new System.Windows.Forms.NumericUpDown();
            this.m_spinLeftMargin = new System.Windows.Forms.NumericUpDown();
            this.m_spinRightMargin = new System.Windows.Forms.NumericUpDown();
            this.m_lblGutter = new System.Windows.Forms.Label();
            this.m_spinGutter = new System.Windows.Forms.NumericUpDown();
            this.m_checkMirror = new System.Windows.Forms.CheckBox();
            this.m_gbPreview = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinTopMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinBottomMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinLeftMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinRightMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinGutter)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblTopMargin
            // 
            this.m_lblTopMargin.AccessibleDescription = (string)(resources.GetObject("lblTopMargin.AccessibleDescription"));
            this.m_lblTopMargin.AccessibleName = (string)(resources.GetObject("lblTopMargin.AccessibleName"));
            this.m_lblTopMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTopMargin.Anchor")));
            this.m_lblTopMargin.AutoSize = ((bool)(resources.GetObject("lblTopMargin.AutoSize")));
            this.m_lblTopMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTopMargin.Dock")));
            this.m_lblTopMargin.Enabled = ((bool)(resources.GetObject("lblTopMargin.Enabled")));
            this.m_lblTopMargin.Font = ((System.Drawing.Font)(resources.GetObject("lblTopMargin.Font")));
            this.m_lblTopMargin.Image = ((System.Drawing.Image)(resources.GetObject("lblTopMargin.Image")));
            this.m_lblTopMargin.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTopMargin.ImageAlign")));
            this.m_lblTopMargin.ImageIndex = ((int)(resources.GetObject("lblTopMargin.ImageIndex")));
            this.m_lblTopMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTopMargin.ImeMode")));
            this.m_lblTopMargin.Location = ((System.Drawing.Point)(resources.GetObject("lblTopMargin.Location")));
            this.m_lblTopMargin.Name = "lblTopMargin";
            this.m_lblTopMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTopMargin.RightToLeft")));
            this.m_lblTopMargin.Size = ((System.Drawing.Size)(resources.GetObject("lblTopMargin.Size")));
            this.m_lblTopMargin.TabIndex = ((int)(resources.GetObject("lblTopMargin.TabIndex")));
            this.m_lblTopMargin.Text = resources.GetString("lblTopMargin.Text");
            this.m_lblTopMargin.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTopMargin.TextAlign")));
            this.m_lblTopMargin.Visible = ((bool)(resources.GetObject("lblTopMargin.Visible")));
            // 
            // m_lblBottomMargin
            // 
            this.m_lblBottomMargin.AccessibleDescription = (string)(resources.GetObject("lblBottomMargin.AccessibleDescription"));
            this.m_lblBottomMargin.AccessibleName = (string)(resources.GetObject("lblBottomMargin.AccessibleName"));
            this.m_lblBottomMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblBottomMargin.Anchor")));
            this.m_lblBottomMargin.AutoSize = ((bool)(resources.GetObject("lblBottomMargin.AutoSize")));
            this.m_lblBottomMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblBottomMargin.Dock")));
            this.m_lblBottomMargin.Enabled = ((bool)(resources.GetObject("lblBottomMargin.Enabled")));
            this.m_lblBottomMargin.Font = ((System.Drawing.Font)(resources.GetObject("lblBottomMargin.Font")));
            this.m_lblBottomMargin.Image = ((System.Drawing.Image)(resources.GetObject("lblBottomMargin.Image")));
            this.m_lblBottomMargin.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBottomMargin.ImageAlign")));
            this.m_lblBottomMargin.ImageIndex = ((int)(resources.GetObject("lblBottomMargin.ImageIndex")));
            this.m_lblBottomMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblBottomMargin.ImeMode")));
            this.m_lblBottomMargin.Location = ((System.Drawing.Point)(resources.GetObject("lblBottomMargin.Location")));
            this.m_lblBottomMargin.Name = "lblBottomMargin";
            this.m_lblBottomMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblBottomMargin.RightToLeft")));
            this.m_lblBottomMargin.Size = ((System.Drawing.Size)(resources.GetObject("lblBottomMargin.Size")));
            this.m_lblBottomMargin.TabIndex = ((int)(resources.GetObject("lblBottomMargin.TabIndex")));
            this.m_lblBottomMargin.Text = resources.GetString("lblBottomMargin.Text");
            this.m_lblBottomMargin.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBottomMargin.TextAlign")));
            this.m_lblBottomMargin.Visible = ((bool)(resources.GetObject("lblBottomMargin.Visible")));
            // 
            // m_lblLeftMargin
            // 
            this.m_lblLeftMargin.AccessibleDescription = (string)(resources.GetObject("lblLeftMargin.AccessibleDescription"));
            this.m_lblLeftMargin.AccessibleName = (string)(resources.GetObject("lblLeftMargin.AccessibleName"));
            this.m_lblLeftMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblLeftMargin.Anchor")));
            this.m_lblLeftMargin.AutoSize = ((bool)(resources.GetObject("lblLeftMargin.AutoSize")));
            this.m_lblLeftMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblLeftMargin.Dock")));
            this.m_lblLeftMargin.Enabled = ((bool)(resources.GetObject("lblLeftMargin.Enabled")));
            this.m_lblLeftMargin.Font = ((System.Drawing.Font)(resources.GetObject("lblLeftMargin.Font")));
            this.m_lblLeftMargin.Image = ((System.Drawing.Image)(resources.GetObject("lblLeftMargin.Image")));
            this.m_lblLeftMargin.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLeftMargin.ImageAlign")));
            this.m_lblLeftMargin.ImageIndex = ((int)(resources.GetObject("lblLeftMargin.ImageIndex")));
            this.m_lblLeftMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblLeftMargin.ImeMode")));
            this.m_lblLeftMargin.Location = ((System.Drawing.Point)(resources.GetObject("lblLeftMargin.Location")));
            this.m_lblLeftMargin.Name = "lblLeftMargin";
            this.m_lblLeftMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblLeftMargin.RightToLeft")));
            this.m_lblLeftMargin.Size = ((System.Drawing.Size)(resources.GetObject("lblLeftMargin.Size")));
            this.m_lblLeftMargin.TabIndex = ((int)(resources.GetObject("lblLeftMargin.TabIndex")));
            this.m_lblLeftMargin.Text = resources.GetString("lblLeftMargin.Text");
            this.m_lblLeftMargin.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLeftMargin.TextAlign")));
            this.m_lblLeftMargin.Visible = ((bool)(resources.GetObject("lblLeftMargin.Visible")));
            // 
            // m_lblRightMargin
            // 
            this.m_lblRightMargin.AccessibleDescription = (string)(resources.GetObject("lblRightMargin.AccessibleDescription"));
            this.m_lblRightMargin.AccessibleName = (string)(resources.GetObject("lblRightMargin.AccessibleName"));
            this.m_lblRightMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblRightMargin.Anchor")));
            this.m_lblRightMargin.AutoSize = ((bool)(resources.GetObject("lblRightMargin.AutoSize")));
            this.m_lblRightMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblRightMargin.Dock")));
            this.m_lblRightMargin.Enabled = ((bool)(resources.GetObject("lblRightMargin.Enabled")));
            this.m_lblRightMargin.Font = ((System.Drawing.Font)(resources.GetObject("lblRightMargin.Font")));
            this.m_lblRightMargin.Image = ((System.Drawing.Image)(resources.GetObject("lblRightMargin.Image")));
            this.m_lblRightMargin.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblRightMargin.ImageAlign")));
            this.m_lblRightMargin.ImageIndex = ((int)(resources.GetObject("lblRightMargin.ImageIndex")));
            this.m_lblRightMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblRightMargin.ImeMode")));
            this.m_lblRightMargin.Location = ((System.Drawing.Point)(resources.GetObject("lblRightMargin.Location")));
            this.m_lblRightMargin.Name = "lblRightMargin";
            this.m_lblRightMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblRightMargin.RightToLeft")));
            this.m_lblRightMargin.Size = ((System.Drawing.Size)(resources.GetObject("lblRightMargin.Size")));
            this.m_lblRightMargin.TabIndex = ((int)(resources.GetObject("lblRightMargin.TabIndex")));
            this.m_lblRightMargin.Text = resources.GetString("lblRightMargin.Text");
            this.m_lblRightMargin.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblRightMargin.TextAlign")));
            this.m_lblRightMargin.Visible = ((bool)(resources.GetObject("lblRightMargin.Visible")));
            // 
            // m_spinTopMargin
            // 
            this.m_spinTopMargin.AccessibleDescription = (string)(resources.GetObject("spinTopMargin.AccessibleDescription"));
            this.m_spinTopMargin.AccessibleName = (string)(resources.GetObject("spinTopMargin.AccessibleName"));
            this.m_spinTopMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("spinTopMargin.Anchor")));
            this.m_spinTopMargin.DecimalPlaces = 1;
            this.m_spinTopMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("spinTopMargin.Dock")));
            this.m_spinTopMargin.Enabled = ((bool)(resources.GetObject("spinTopMargin.Enabled")));
            this.m_spinTopMargin.Font = ((System.Drawing.Font)(resources.GetObject("spinTopMargin.Font")));
            this.m_spinTopMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("spinTopMargin.ImeMode")));
            this.m_spinTopMargin.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.m_spinTopMargin.Location = ((System.Drawing.Point)(resources.GetObject("spinTopMargin.Location")));
            this.m_spinTopMargin.Name = "spinTopMargin";
            this.m_spinTopMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("spinTopMargin.RightToLeft")));
            this.m_spinTopMargin.Size = ((System.Drawing.Size)(resources.GetObject("spinTopMargin.Size")));
            this.m_spinTopMargin.TabIndex = ((int)(resources.GetObject("spinTopMargin.TabIndex")));
            this.m_spinTopMargin.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinTopMargin.TextAlign")));
            this.m_spinTopMargin.ThousandsSeparator = ((bool)(resources.GetObject("spinTopMargin.ThousandsSeparator")));
            this.m_spinTopMargin.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("spinTopMargin.UpDownAlign")));
            this.m_spinTopMargin.Visible = ((bool)(resources.GetObject("spinTopMargin.Visible")));
            this.m_spinTopMargin.ValueChanged += new System.EventHandler(this.OnMarginChanged);
            this.m_spinTopMargin.Leave += new System.EventHandler(this.OnMarginChanged);
            // 
            // m_spinBottomMargin
            // 
            this.m_spinBottomMargin.AccessibleDescription = (string)(resources.GetObject("spinBottomMargin.AccessibleDescription"));
            this.m_spinBottomMargin.AccessibleName = (string)(resources.GetObject("spinBottomMargin.AccessibleName"));
            this.m_spinBottomMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("spinBottomMargin.Anchor")));
            this.m_spinBottomMargin.DecimalPlaces = 1;
            this.m_spinBottomMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("spinBottomMargin.Dock")));
            this.m_spinBottomMargin.Enabled = ((bool)(resources.GetObject("spinBottomMargin.Enabled")));
            this.m_spinBottomMargin.Font = ((System.Drawing.Font)(resources.GetObject("spinBottomMargin.Font")));
            this.m_spinBottomMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("spinBottomMargin.ImeMode")));
            this.m_spinBottomMargin.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.m_spinBottomMargin.Location = ((System.Drawing.Point)(resources.GetObject("spinBottomMargin.Location")));
            this.m_spinBottomMargin.Name = "spinBottomMargin";
            this.m_spinBottomMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("spinBottomMargin.RightToLeft")));
            this.m_spinBottomMargin.Size = ((System.Drawing.Size)(resources.GetObject("spinBottomMargin.Size")));
            this.m_spinBottomMargin.TabIndex = ((int)(resources.GetObject("spinBottomMargin.TabIndex")));
            this.m_spinBottomMargin.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinBottomMargin.TextAlign")));
            this.m_spinBottomMargin.ThousandsSeparator = ((bool)(resources.GetObject("spinBottomMargin.ThousandsSeparator")));
            this.m_spinBottomMargin.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("spinBottomMargin.UpDownAlign")));
            this.m_spinBottomMargin.Visible = ((bool)(resources.GetObject("spinBottomMargin.Visible")));
            this.m_spinBottomMargin.ValueChanged += new System.EventHandler(this.OnBottomMarginChanged);
            this.m_spinBottomMargin.Leave += new System.EventHandler(this.OnBottomMarginChanged);
            // 
            // m_spinLeftMargin
            // 
            this.m_spinLeftMargin.AccessibleDescription = (string)(resources.GetObject("spinLeftMargin.AccessibleDescription"));
            this.m_spinLeftMargin.AccessibleName = (string)(resources.GetObject("spinLeftMargin.AccessibleName"));
            this.m_spinLeftMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("spinLeftMargin.Anchor")));
            this.m_spinLeftMargin.DecimalPlaces = 1;
            this.m_spinLeftMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("spinLeftMargin.Dock")));
            this.m_spinLeftMargin.Enabled = ((bool)(resources.GetObject("spinLeftMargin.Enabled")));
            this.m_spinLeftMargin.Font = ((System.Drawing.Font)(resources.GetObject("spinLeftMargin.Font")));
            this.m_spinLeftMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("spinLeftMargin.ImeMode")));
            this.m_spinLeftMargin.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.m_spinLeftMargin.Location = ((System.Drawing.Point)(resources.GetObject("spinLeftMargin.Location")));
            this.m_spinLeftMargin.Name = "spinLeftMargin";
            this.m_spinLeftMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("spinLeftMargin.RightToLeft")));
            this.m_spinLeftMargin.Size = ((System.Drawing.Size)(resources.GetObject("spinLeftMargin.Size")));
            this.m_spinLeftMargin.TabIndex = ((int)(resources.GetObject("spinLeftMargin.TabIndex")));
            this.m_spinLeftMargin.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinLeftMargin.TextAlign")));
            this.m_spinLeftMargin.ThousandsSeparator = ((bool)(resources.GetObject("spinLeftMargin.ThousandsSeparator")));
            this.m_spinLeftMargin.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("spinLeftMargin.UpDownAlign")));
            this.m_spinLeftMargin.Visible = ((bool)(resources.GetObject("spinLeftMargin.Visible")));
            this.m_spinLeftMargin.ValueChanged += new System.EventHandler(this.OnLeftMarginChanged);
            this.m_spinLeftMargin.Leave += new System.EventHandler(this.OnLeftMarginChanged);
            // 
            // m_spinRightMargin
            // 
            this.m_spinRightMargin.AccessibleDescription = (string)(resources.GetObject("spinRightMargin.AccessibleDescription"));
            this.m_spinRightMargin.AccessibleName = (string)(resources.GetObject("spinRightMargin.AccessibleName"));
            this.m_spinRightMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("spinRightMargin.Anchor")));
            this.m_spinRightMargin.DecimalPlaces = 1;
            this.m_spinRightMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("spinRightMargin.Dock")));
            this.m_spinRightMargin.Enabled = ((bool)(resources.GetObject("spinRightMargin.Enabled")));
            this.m_spinRightMargin.Font = ((System.Drawing.Font)(resources.GetObject("spinRightMargin.Font")));
            this.m_spinRightMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("spinRightMargin.ImeMode")));
            this.m_spinRightMargin.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.m_spinRightMargin.Location = ((System.Drawing.Point)(resources.GetObject("spinRightMargin.Location")));
            this.m_spinRightMargin.Name = "spinRightMargin";
            this.m_spinRightMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("spinRightMargin.RightToLeft")));
            this.m_spinRightMargin.Size = ((System.Drawing.Size)(resources.GetObject("spinRightMargin.Size")));
            this.m_spinRightMargin.TabIndex = ((int)(resources.GetObject("spinRightMargin.TabIndex")));
            this.m_spinRightMargin.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinRightMargin.TextAlign")));
            this.m_spinRightMargin.ThousandsSeparator = ((bool)(resources.GetObject("spinRightMargin.ThousandsSeparator")));
            this.m_spinRightMargin.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("spinRightMargin.UpDownAlign")));
            this.m_spinRightMargin.Visible = ((bool)(resources.GetObject("spinRightMargin.Visible")));
            this.m_spinRightMargin.ValueChanged += new System.EventHandler(this.OnRightMarginChanged);
            this.m_spinRightMargin.Leave += new System.EventHandler(this.OnRightMarginChanged);
            // 
            // m_lblGutter
            // 
            this.m_lblGutter.AccessibleDescription = (string)(resources.GetObject("lblGutter.AccessibleDescription"));
            this.m_lblGutter.AccessibleName = (string)(resources.GetObject("lblGutter.AccessibleName"));
            this.m_lblGutter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblGutter.Anchor")));
            this.m_lblGutter.AutoSize = ((bool)(resources.GetObject("lblGutter.AutoSize")));
            this.m_lblGutter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblGutter.Dock")));
            this.m_lblGutter.Enabled = ((bool)(resources.GetObject("lblGutter.Enabled")));
            this.m_lblGutter.Font = ((System.Drawing.Font)(resources.GetObject("lblGutter.Font")));
            this.m_lblGutter.Image = ((System.Drawing.Image)(resources.GetObject("lblGutter.Image")));
            this.m_lblGutter.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGutter.ImageAlign")));
            this.m_lblGutter.ImageIndex = ((int)(resources.GetObject("lblGutter.ImageIndex")));
            this.m_lblGutter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblGutter.ImeMode")));
            this.m_lblGutter.Location = ((System.Drawing.Point)(resources.GetObject("lblGutter.Location")));
            this.m_lblGutter.Name = "lblGutter";
            this.m_lblGutter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblGutter.RightToLeft")));
            this.m_lblGutter.Size = ((System.Drawing.Size)(resources.GetObject("lblGutter.Size")));
            this.m_lblGutter.TabIndex = ((int)(resources.GetObject("lblGutter.TabIndex")));
            this.m_lblGutter.Text = resources.GetString("lblGutter.Text");
            this.m_lblGutter.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGutter.TextAlign")));
            this.m_lblGutter.Visible = ((bool)(resources.GetObject("lblGutter.Visible")));
            // 
            // m_spinGutter
            // 
            this.m_spinGutter.AccessibleDescription = (string)(resources.GetObject("spinGutter.AccessibleDescription"));
            this.m_spinGutter.AccessibleName = (string)(resources.GetObject("spinGutter.AccessibleName"));
            this.m_spinGutter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("spinGutter.Anchor")));
            this.m_spinGutter.DecimalPlaces = 1;
            this.m_spinGutter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("spinGutter.Dock")));
            this.m_spinGutter.Enabled = ((bool)(resources.GetObject("spinGutter.Enabled")));
            this.m_spinGutter.Font = ((System.Drawing.Font)(resources.GetObject("spinGutter.Font")));
            this.m_spinGutter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("spinGutter.ImeMode")));
            this.m_spinGutter.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.m_spinGutter.Location = ((System.Drawing.Point)(resources.GetObject("spinGutter.Location")));
            this.m_spinGutter.Name = "spinGutter";
            this.m_spinGutter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("spinGutter.RightToLeft")));
            this.m_spinGutter.Size = ((System.Drawing.Size)(resources.GetObject("spinGutter.Size")));
            this.m_spinGutter.TabIndex = ((int)(resources.GetObject("spinGutter.TabIndex")));
            this.m_spinGutter.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinGutter.TextAlign")));
            this.m_spinGutter.ThousandsSeparator = ((bool)(resources.GetObject("spinGutter.ThousandsSeparator")));
            this.m_spinGutter.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("spinGutter.UpDownAlign")));
            this.m_spinGutter.Visible = ((bool)(resources.GetObject("spinGutter.Visible")));
            this.m_spinGutter.ValueChanged += new System.EventHandler(this.OnGutterChanged);
            this.m_spinGutter.Leave += new System.EventHandler(this.OnGutterChanged);
            // 
            // m_checkMirror
            // 
            this.m_checkMirror.AccessibleDescription = (string)(resources.GetObject("checkMirror.AccessibleDescription"));
            this.m_checkMirror.AccessibleName = (string)(resources.GetObject("checkMirror.AccessibleName"));
            this.m_checkMirror.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkMirror.Anchor")));
            this.m_checkMirror.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkMirror.Appearance")));
            this.m_checkMirror.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkMirror.BackgroundImage")));
            this.m_checkMirror.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkMirror.CheckAlign")));
            this.m_checkMirror.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkMirror.Dock")));
            this.m_checkMirror.Enabled = ((bool)(resources.GetObject("checkMirror.Enabled")));
            this.m_checkMirror.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkMirror.FlatStyle")));
            this.m_checkMirror.Font = ((System.Drawing.Font)(resources.GetObject("checkMirror.Font")));
            this.m_checkMirror.Image = ((System.Drawing.Image)(resources.GetObject("checkMirror.Image")));
            this.m_checkMirror.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkMirror.ImageAlign")));
            this.m_checkMirror.ImageIndex = ((int)(resources.GetObject("checkMirror.ImageIndex")));
            this.m_checkMirror.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkMirror.ImeMode")));
            this.m_checkMirror.Location = ((System.Drawing.Point)(resources.GetObject("checkMirror.Location")));
            this.m_checkMirror.Name = "checkMirror";
            this.m_checkMirror.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkMirror.RightToLeft")));
            this.m_checkMirror.Size = ((System.Drawing.Size)(resources.GetObject("checkMirror.Size")));
            this.m_checkMirror.TabIndex = ((int)(resources.GetObject("checkMirror.TabIndex")));
            this.m_checkMirror.Text = resources.GetString("checkMirror.Text");
            this.m_checkMirror.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkMirror.TextAlign")));
            this.m_checkMirror.Visible = ((bool)(resources.GetObject("checkMirror.Visible")));
            this.m_checkMirror.CheckedChanged += new System.EventHandler(this.OnMirrorChanged);
            // 
            // m_gbPreview
            // 
            this.m_gbPreview.AccessibleDescription = (string)(resources.GetObject("m_gbPreview.AccessibleDescription"));
            this.m_gbPreview.AccessibleName = (string)(resources.GetObject("m_gbPreview.AccessibleName"));
            this.m_gbPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_gbPreview.Anchor")));
            this.m_gbPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_gbPreview.BackgroundImage")));
            this.m_gbPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_gbPreview.Dock")));
            this.m_gbPreview.Enabled = ((bool)(resources.GetObject("m_gbPreview.Enabled")));
            this.m_gbPreview.Font = ((System.Drawing.Font)(resources.GetObject("m_gbPreview.Font")));
            this.m_gbPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_gbPreview.ImeMode")));
            this.m_gbPreview.Location = ((System.Drawing.Point)(resources.GetObject("m_gbPreview.Location")));
            this.m_gbPreview.Name = "m_gbPreview";
            this.m_gbPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_gbPreview.RightToLeft")));
            this.m_gbPreview.Size = ((System.Drawing.Size)(resources.GetObject("m_gbPreview.Size")));
            this.m_gbPreview.TabIndex = ((int)(resources.GetObject("m_gbPreview.TabIndex")));
            this.m_gbPreview.TabStop = false;
            this.m_gbPreview.Text = resources.GetString("m_gbPreview.Text");
            this.m_gbPreview.Visible = ((bool)(resources.GetObject("m_gbPreview.Visible")));
            // 
            // PageSettingsSheet
            // 
            this.AccessibleDescription = (string)(resources.GetObject("$this.AccessibleDescription"));
            this.AccessibleName = (string)(resources.GetObject("$this.AccessibleName"));
            this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.m_gbPreview,
                                                                          this.m_checkMirror,
                                                                          this.m_spinGutter,
                                                                          this.m_lblGutter,
                                                                          this.m_spinRightMargin,
                                                                          this.m_spinLeftMargin,
                                                                          this.m_spinBottomMargin,
                                                                          this.m_spinTopMargin,
                                                                          this.m_lblRightMargin,
                                                                          this.m_lblLeftMargin,
                                                                          this.m_lblBottomMargin,
                                                                          this.m_lblTopMargin});
            this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "PageSettingsSheet";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
            this.Visible = ((bool)(resources.GetObject("$this.Visible")));
            this.VisibleChanged += new System.EventHandler(this.PageSettingsSheet_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.m_spinTopMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinBottomMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinLeftMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinRightMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spinGutter)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Handles the top margin, on both ValueChanged and Leave, so a typed value is taken up
        /// when focus leaves. Example in metric: 2.5 cm becomes 2.5 / 2.54 ≈ 0.984 in the preview.
        /// If the preview throws, the message is shown, and the preview and m_hasChanged are left
        /// as they were.
        /// </summary>
        private void OnMarginChanged(object sender, System.EventArgs eArgs)
        {
            try
            {
                // Set widow margin
                if (m_designer.DesignUnits == MeasurementUnits.Metric)
                    m_pagePreview.Margins.Top = (float)m_spinTopMargin.Value / 2.54f;
                else
                    m_pagePreview.Margins.Top = (float)m_spinTopMargin.Value;

                m_pagePreview.Invalidate();
                m_hasChanged = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, this.Text);
            }
        }

        /// <summary>
        /// Same conversion and error handling as the top margin, applied to the bottom margin.
        /// </summary>
        private void OnBottomMarginChanged(object sender, System.EventArgs eArgs)
        {
            try
            {
                // Set widow margin
                if (m_designer.DesignUnits == MeasurementUnits.Metric)
                    m_pagePreview.Margins.Bottom = (float)m_spinBottomMargin.Value / 2.54f;
                else
                    m_pagePreview.Margins.Bottom = (float)m_spinBottomMargin.Value;

                m_pagePreview.Invalidate();
                m_hasChanged = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, this.Text);
            }
        }

        /// <summary>
        /// Same conversion and error handling as the top margin, applied to the left margin.
        /// </summary>
        private void OnLeftMarginChanged(object sender, System.EventArgs eArgs)
        {
            try
            {
                // Set widow margin
                if (m_designer.DesignUnits == MeasurementUnits.Metric)
                    m_pagePreview.Margins.Left = (float)m_spinLeftMargin.Value / 2.54f;
                else
                    m_pagePreview.Margins.Left = (float)m_spinLeftMargin.Value;

                m_pagePreview.Invalidate();
                m_hasChanged = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, this.Text);
            }
        }

        /// <summary>
        /// Same conversion and error handling as the top margin, applied to the right margin.
        /// </summary>
        private void OnRightMarginChanged(object sender, System.EventArgs eArgs)
        {
            try
            {
                // Set widow margin
                if (m_designer.DesignUnits == MeasurementUnits.Metric)
                    m_pagePreview.Margins.Right = (float)m_spinRightMargin.Value / 2.54f;
                else
                    m_pagePreview.Margins.Right = (float)m_spinRightMargin.Value;

                m_pagePreview.Invalidate();
                m_hasChanged = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, this.Text);
            }
        }

        /// <summary>
        /// Unlike the margin handlers, a rejected gutter shows no message. Instead the spin box is
        /// reset to the preview's current gutter, scaled back for metric, and that reset raises
        /// ValueChanged once more.
        /// </summary>
        private void OnGutterChanged(object sender, System.EventArgs eArgs)
        {
            try
            {
                // Set widow margin
                if (m_designer.DesignUnits == MeasurementUnits.Metric)
                    m_pagePreview.Gutter = (float)m_spinGutter.Value / 2.54f;
                else
                    m_pagePreview.Gutter = (float)m_spinGutter.Value;
            }
            catch (Exception)
            {
                if (m_designer.DesignUnits == MeasurementUnits.Metric)
                    m_spinGutter.Value = (decimal)(m_pagePreview.Gutter * 2.54f);
                else
                    m_spinGutter.Value = (decimal)m_pagePreview.Gutter;
            }
            // This runs even when the new gutter was rejected, so any attempt counts as a change.
            m_hasChanged = true;
        }

        private void OnMirrorChanged(object sender, System.EventArgs e)
        {
            m_pagePreview.FacingPages = m_checkMirror.Checked;
            m_hasChanged = true;
        }

        /// <summary>
        /// Returns false and writes nothing unless some editor event has fired since construction.
        /// Otherwise it copies every value back and returns true.
        /// </summary>
        public bool ApplyChanges()
        {
            if (!m_hasChanged)
                return false;

            // Only margin differences mark the report dirty. A changed gutter or mirror setting is
            // written back without setting IsDirty.
            if (
                m_report.PageSettings.Margins.Top != m_pagePreview.Margins.Top ||
                m_report.PageSettings.Margins.Bottom != m_pagePreview.Margins.Bottom ||
                m_report.PageSettings.Margins.Left != m_pagePreview.Margins.Left ||
                m_report.PageSettings.Margins.Right != m_pagePreview.Margins.Right
                )
                m_report.IsDirty = true;

            m_report.PageSettings.Margins.Top = m_pagePreview.Margins.Top;
            m_report.PageSettings.Margins.Bottom = m_pagePreview.Margins.Bottom;
            m_report.PageSettings.Margins.Left = m_pagePreview.Margins.Left;
            m_report.PageSettings.Margins.Right = m_pagePreview.Margins.Right;
            m_report.PageSettings.Gutter = m_pagePreview.Gutter;
            m_report.PageSettings.MirrorMargins = m_pagePreview.FacingPages;
            return true;
        }

        /// <summary>
        /// Each time the sheet becomes visible, it takes the paper size from the parent dialog's
        /// printer sheet, so the preview follows paper changes made there. The cast assumes the
        /// parent is a ReportSettingsDlg.
        /// </summary>
        private void PageSettingsSheet_VisibleChanged(object sender, System.EventArgs e)
        {
            //If the sheet is visible then update paperwidth and height in the MiniPagePreview
            if(this.Visible)
            {
                m_pagePreview.PageWidth = ((ReportSettingsDlg)this.Parent).PrinterSheet.MiniPage.PageWidth;
                m_pagePreview.PageHeight = ((ReportSettingsDlg)this.Parent).PrinterSheet.MiniPage.PageHeight;
            }
        }

        /// <summary>
        /// True after any editor event since construction, even if the value ended up the same as
        /// before.
        /// </summary>
        public bool IsModified
        {
            get { return m_hasChanged; }
        }

		private Label m_lblTopMargin;
		private Label m_lblBottomMargin;
		private Label m_lblLeftMargin;
		private Label m_lblRightMargin;
		private NumericUpDown m_spinTopMargin;
		private NumericUpDown m_spinBottomMargin;
		private NumericUpDown m_spinLeftMargin;
		private NumericUpDown m_spinRightMargin;
		private Label m_lblGutter;
		private NumericUpDown m_spinGutter;
		private CheckBox m_checkMirror;
		private GroupBox m_gbPreview;
        private MiniPagePreview m_pagePreview;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set by every change handler, cleared once at the end of the constructor, and read by
        /// ApplyChanges and IsModified.
        /// </summary>
        private bool m_hasChanged = false;

        private ActiveReport m_report;
        private Designer m_designer;
	}
}

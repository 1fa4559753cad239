/*
 * Provides the margins page of a report settings dialog, with spin boxes for the four margins and
 * the gutter, a mirror-margins check box and a small page preview. The constructor copies the
 * report's page settings into the preview and then into the spin boxes. It converts inches to
 * centimeters when the designer's ruler uses metric units. The edit handlers convert entered
 * values back and write them into the preview, which acts as the working copy, and they set the
 * modified flag. ApplyPageSettings later builds new page settings from the preview and assigns
 * them to the report. Showing the sheet refreshes the preview's paper size from the dialog's
 * printer sheet.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	/// <summary>
	/// Summary description for PageSettingsSheet.
	/// </summary>
	internal class PageSettingsSheet : System.Windows.Forms.UserControl
	{
        #region Controls

        private System.Windows.Forms.Label lblTopMargin;
        private System.Windows.Forms.Label lblBottomMargin;
        private System.Windows.Forms.Label lblLeftMargin;
        private System.Windows.Forms.Label lblRightMargin;
        private System.Windows.Forms.NumericUpDown spinTopMargin;
        private System.Windows.Forms.NumericUpDown spinBottomMargin;
        private System.Windows.Forms.NumericUpDown spinLeftMargin;
        private System.Windows.Forms.NumericUpDown spinRightMargin;
        private System.Windows.Forms.Label lblGutter;
        private System.Windows.Forms.NumericUpDown spinGutter;
        private System.Windows.Forms.CheckBox checkMirror;
        private System.Windows.Forms.GroupBox m_gbPreview;
        /// <summary>
        /// Created in the constructor rather than in InitializeComponent, because its page size and
        /// margins come from the report.
        /// </summary>
        private MiniPagePreview m_pagePreview;
        #endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Supplies the initial page settings and is the object that ApplyPageSettings writes back
        /// to.
        /// </summary>
        private ActiveReport3 m_report;
        /// <summary>
        /// Set to true by every edit handler and read by ApplyPageSettings and IsModified.
        /// </summary>
        private bool m_bChanged = false;

		public PageSettingsSheet(ActiveReport3 report)
		{
            //
            // Required for Windows Form Designer support
            //
            m_report = report;
			InitializeComponent();

            // The preview must exist before the spin boxes are filled below, since their values
            // are read from it.
            this.m_pagePreview = new MiniPagePreview();
            this.m_pagePreview.TabStop = false;
            this.m_gbPreview.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                       this.m_pagePreview});
            // 
            // m_pagePreview
            // 
            this.m_pagePreview.Gutter = 0F;
            this.m_pagePreview.BottomBorder = false;
            this.m_pagePreview.Location = new System.Drawing.Point(8, 16);
            this.m_pagePreview.MirrorMargins = false;
            this.m_pagePreview.Name = "m_pagePreview";
            // Paper size is taken from the report here, but PageSettingsSheet_VisibleChanged
            // replaces it each time the sheet is shown.
            this.m_pagePreview.PageHeight = m_report.PageSettings.PaperHeight;
            this.m_pagePreview.PageWidth = m_report.PageSettings.PaperWidth;
            this.m_pagePreview.Size = new System.Drawing.Size(144, 138);
            this.m_pagePreview.TabIndex = 12;

            // Margins are copied field by field into the preview's own Margins object, so edits
            // change the preview and not the report until ApplyPageSettings runs.
            this.m_pagePreview.Margins.Top = m_report.PageSettings.Margins.Top;
            this.m_pagePreview.Margins.Bottom = m_report.PageSettings.Margins.Bottom;
            this.m_pagePreview.Margins.Left = m_report.PageSettings.Margins.Left;
            this.m_pagePreview.Margins.Right = m_report.PageSettings.Margins.Right;

            // If reading or assigning the report's gutter throws, the exception is swallowed and
            // the preview keeps the 0 gutter set above.
            try 
            {
                this.m_pagePreview.Gutter = m_report.PageSettings.Gutter;
            }
            catch (Exception) {}

            this.m_pagePreview.MirrorMargins = m_report.PageSettings.MirrorMargins;

            // The preview holds inches; the spin boxes show centimeters when this is true. For
            // example, with a CentimetersPerInch of 2.54, a 1.0 inch margin is displayed as 2.54.
            bool toMetric = Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric;

            float val = this.m_pagePreview.Margins.Top;
            if (toMetric)
                val = val * Resources.DesignerSettings.CentimetersPerInch;

            // Setting Value raises ValueChanged, so the handler writes the converted value back
            // into the preview and sets m_bChanged.
            this.spinTopMargin.Value = (decimal)val;

            val = this.m_pagePreview.Margins.Bottom;
            if (toMetric)
                val = val * Resources.DesignerSettings.CentimetersPerInch;

            this.spinBottomMargin.Value = (decimal)val;

            val = this.m_pagePreview.Margins.Left;
            if (toMetric)
                val = val * Resources.DesignerSettings.CentimetersPerInch;

            this.spinLeftMargin.Value = (decimal)val;

            val = this.m_pagePreview.Margins.Right;
            if (toMetric)
                val = val * Resources.DesignerSettings.CentimetersPerInch;

            this.spinRightMargin.Value = (decimal)val;

            val = this.m_pagePreview.Gutter;
            if (toMetric)
                val = val * Resources.DesignerSettings.CentimetersPerInch;

            // Like the margins, this goes through spinGutter_ValueChanged, which may reset the
            // spin box if the preview rejects the value.
            this.spinGutter.Value = (decimal)val;

            this.checkMirror.Checked = this.m_pagePreview.MirrorMargins;

            // Clears the flag raised by the ValueChanged events above, so the sheet starts out
            // unmodified.
            this.m_bChanged=false;
		}
        #region Properties
        /// <summary>
        /// Exposes the preview control so that other code can read the page size and margins being
        /// edited.
        /// </summary>
        internal MiniPagePreview PagePreview
        {
            get { return this.m_pagePreview; }
        }
        #endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
            this.lblTopMargin = new System.Windows.Forms.Label();
            this.lblBottomMargin = new System.Windows.Forms.Label();
            this.lblLeftMargin = new System.Windows.Forms.Label();
            this.lblRightMargin = new System.Windows.Forms.Label();
            this.spinTopMargin = new System.Windows.Forms.NumericUpDown();
            this.spinBottomMargin = new System.Windows.Forms.NumericUpDown();
            this.spinLeftMargin = new System.Windows.Forms.NumericUpDown();
            this.spinRightMargin = new System.Windows.Forms.NumericUpDown();
            this.lblGutter = new System.Windows.Forms.Label();
            this.spinGutter = new System.Windows.Forms.NumericUpDown();
            this.checkMirror = new System.Windows.Forms.CheckBox();
            this.m_gbPreview = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.spinTopMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinBottomMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinLeftMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRightMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinGutter)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTopMargin
            // 
            this.lblTopMargin.AccessibleDescription = resources.GetString("lblTopMargin.AccessibleDescription");
            this.lblTopMargin.AccessibleName = resources.GetString("lblTopMargin.AccessibleName");
            this.lblTopMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTopMargin.Anchor")));
            this.lblTopMargin.AutoSize = ((bool)(resources.GetObject("lblTopMargin.AutoSize")));
            this.lblTopMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTopMargin.Dock")));
            this.lblTopMargin.Enabled = ((bool)(resources.GetObject("lblTopMargin.Enabled")));
            this.lblTopMargin.Font = ((System.Drawing.Font)(resources.GetObject("lblTopMargin.Font")));
            this.lblTopMargin.Image = ((System.Drawing.Image)(resources.GetObject("lblTopMargin.Image")));
            this.lblTopMargin.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTopMargin.ImageAlign")));
            this.lblTopMargin.ImageIndex = ((int)(resources.GetObject("lblTopMargin.ImageIndex")));
            this.lblTopMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTopMargin.ImeMode")));
            this.lblTopMargin.Location = ((System.Drawing.Point)(resources.GetObject("lblTopMargin.Location")));
            this.lblTopMargin.Name = "lblTopMargin";
            this.lblTopMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTopMargin.RightToLeft")));
            this.lblTopMargin.Size = ((System.Drawing.Size)(resources.GetObject("lblTopMargin.Size")));
            this.lblTopMargin.TabIndex = ((int)(resources.GetObject("lblTopMargin.TabIndex")));
            this.lblTopMargin.Text = resources.GetString("lblTopMargin.Text");
            this.lblTopMargin.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTopMargin.TextAlign")));
            this.lblTopMargin.Visible = ((bool)(resources.GetObject("lblTopMargin.Visible")));
            // 
            // lblBottomMargin
            // 
            this.lblBottomMargin.AccessibleDescription = resources.GetString("lblBottomMargin.AccessibleDescription");
            this.lblBottomMargin.AccessibleName = resources.GetString("lblBottomMargin.AccessibleName");
            this.lblBottomMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblBottomMargin.Anchor")));
            this.lblBottomMargin.AutoSize = ((bool)(resources.GetObject("lblBottomMargin.AutoSize")));
            this.lblBottomMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblBottomMargin.Dock")));
            this.lblBottomMargin.Enabled = ((bool)(resources.GetObject("lblBottomMargin.Enabled")));
            this.lblBottomMargin.Font = ((System.Drawing.Font)(resources.GetObject("lblBottomMargin.Font")));
            this.lblBottomMargin.Image = ((System.Drawing.Image)(resources.GetObject("lblBottomMargin.Image")));
            this.lblBottomMargin.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBottomMargin.ImageAlign")));
            this.lblBottomMargin.ImageIndex = ((int)(resources.GetObject("lblBottomMargin.ImageIndex")));
            this.lblBottomMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblBottomMargin.ImeMode")));
            this.lblBottomMargin.Location = ((System.Drawing.Point)(resources.GetObject("lblBottomMargin.Location")));
            this.lblBottomMargin.Name = "lblBottomMargin";
            this.lblBottomMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblBottomMargin.RightToLeft")));
            this.lblBottomMargin.Size = ((System.Drawing.Size)(resources.GetObject("lblBottomMargin.Size")));
            this.lblBottomMargin.TabIndex = ((int)(resources.GetObject("lblBottomMargin.TabIndex")));
            this.lblBottomMargin.Text = resources.GetString("lblBottomMargin.Text");
            this.lblBottomMargin.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBottomMargin.TextAlign")));
            this.lblBottomMargin.Visible = ((bool)(resources.GetObject("lblBottomMargin.Visible")));
            // 
            // lblLeftMargin
            // 
            this.lblLeftMargin.AccessibleDescription = resources.GetString("lblLeftMargin.AccessibleDescription");
            this.lblLeftMargin.AccessibleName = resources.GetString("lblLeftMargin.AccessibleName");
            this.lblLeftMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblLeftMargin.Anchor")));
            this.lblLeftMargin.AutoSize = ((bool)(resources.GetObject("lblLeftMargin.AutoSize")));
            this.lblLeftMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblLeftMargin.Dock")));
            this.lblLeftMargin.Enabled = ((bool)(resources.GetObject("lblLeftMargin.Enabled")));
            this.lblLeftMargin.Font = ((System.Drawing.Font)(resources.GetObject("lblLeftMargin.Font")));
            this.lblLeftMargin.Image = ((System.Drawing.Image)(resources.GetObject("lblLeftMargin.Image")));
            this.lblLeftMargin.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLeftMargin.ImageAlign")));
            this.lblLeftMargin.ImageIndex = ((int)(resources.GetObject("lblLeftMargin.ImageIndex")));
            this.lblLeftMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblLeftMargin.ImeMode")));
            this.lblLeftMargin.Location = ((System.Drawing.Point)(resources.GetObject("lblLeftMargin.Location")));
            this.lblLeftMargin.Name = "lblLeftMargin";
            this.lblLeftMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblLeftMargin.RightToLeft")));
            this.lblLeftMargin.Size = ((System.Drawing.Size)(resources.GetObject("lblLeftMargin.Size")));
            this.lblLeftMargin.TabIndex = ((int)(resources.GetObject("lblLeftMargin.TabIndex")));
            this.lblLeftMargin.Text = resources.GetString("lblLeftMargin.Text");
            this.lblLeftMargin.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLeftMargin.TextAlign")));
            this.lblLeftMargin.Visible = ((bool)(resources.GetObject("lblLeftMargin.Visible")));
            // 
            // lblRightMargin
            // 
            this.lblRightMargin.AccessibleDescription = resources.GetString("lblRightMargin.AccessibleDescription");
            this.lblRightMargin.AccessibleName = resources.GetString("lblRightMargin.AccessibleName");
            this.lblRightMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblRightMargin.Anchor")));
            this.lblRightMargin.AutoSize = ((bool)(resources.GetObject("lblRightMargin.AutoSize")));
            this.lblRightMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblRightMargin.Dock")));
            this.lblRightMargin.Enabled = ((bool)(resources.GetObject("lblRightMargin.Enabled")));
            this.lblRightMargin.Font = ((System.Drawing.Font)(resources.GetObject("lblRightMargin.Font")));
            this.lblRightMargin.Image = ((System.Drawing.Image)(resources.GetObject("lblRightMargin.Image")));
            this.lblRightMargin.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblRightMargin.ImageAlign")));
            this.lblRightMargin.ImageIndex = ((int)(resources.GetObject("lblRightMargin.ImageIndex")));
            this.lblRightMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblRightMargin.ImeMode")));
            this.lblRightMargin.Location = ((System.Drawing.Point)(resources.GetObject("lblRightMargin.Location")));
            this.lblRightMargin.Name = "lblRightMargin";
            this.lblRightMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblRightMargin.RightToLeft")));
            this.lblRightMargin.Size = ((System.Drawing.Size)(resources.GetObject("lblRightMargin.Size")));
            this.lblRightMargin.TabIndex = ((int)(resources.GetObject("lblRightMargin.TabIndex")));
            this.lblRightMargin.Text = resources.GetString("lblRightMargin.Text");
            this.lblRightMargin.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblRightMargin.TextAlign")));
            this.lblRightMargin.Visible = ((bool)(resources.GetObject("lblRightMargin.Visible")));
            // 
            // spinTopMargin
            // 
            this.spinTopMargin.AccessibleDescription = resources.GetString("spinTopMargin.AccessibleDescription");
            this.spinTopMargin.AccessibleName = resources.GetString("spinTopMargin.AccessibleName");
            this.spinTopMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("spinTopMargin.Anchor")));
            this.spinTopMargin.DecimalPlaces = 2;
            this.spinTopMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("spinTopMargin.Dock")));
            this.spinTopMargin.Enabled = ((bool)(resources.GetObject("spinTopMargin.Enabled")));
            this.spinTopMargin.Font = ((System.Drawing.Font)(resources.GetObject("spinTopMargin.Font")));
            this.spinTopMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("spinTopMargin.ImeMode")));
            this.spinTopMargin.Increment = new System.Decimal(new int[] {
                                                                            1,
                                                                            0,
                                                                            0,
                                                                            131072});
            this.spinTopMargin.Location = ((System.Drawing.Point)(resources.GetObject("spinTopMargin.Location")));
            this.spinTopMargin.Name = "spinTopMargin";
            this.spinTopMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("spinTopMargin.RightToLeft")));
            this.spinTopMargin.Size = ((System.Drawing.Size)(resources.GetObject("spinTopMargin.Size")));
            this.spinTopMargin.TabIndex = ((int)(resources.GetObject("spinTopMargin.TabIndex")));
            this.spinTopMargin.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinTopMargin.TextAlign")));
            this.spinTopMargin.ThousandsSeparator = ((bool)(resources.GetObject("spinTopMargin.ThousandsSeparator")));
            this.spinTopMargin.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("spinTopMargin.UpDownAlign")));
            this.spinTopMargin.Visible = ((bool)(resources.GetObject("spinTopMargin.Visible")));
            this.spinTopMargin.ValueChanged += new System.EventHandler(this.spinTopMargin_ValueChanged);
            this.spinTopMargin.Leave += new System.EventHandler(this.spinTopMargin_ValueChanged);
            // 
            // spinBottomMargin
            // 
            this.spinBottomMargin.AccessibleDescription = resources.GetString("spinBottomMargin.AccessibleDescription");
            this.spinBottomMargin.AccessibleName = resources.GetString("spinBottomMargin.AccessibleName");
            this.spinBottomMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("spinBottomMargin.Anchor")));
            this.spinBottomMargin.DecimalPlaces = 2;
            this.spinBottomMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("spinBottomMargin.Dock")));
            this.spinBottomMargin.Enabled = ((bool)(resources.GetObject("spinBottomMargin.Enabled")));
            this.spinBottomMargin.Font = ((System.Drawing.Font)(resources.GetObject("spinBottomMargin.Font")));
            this.spinBottomMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("spinBottomMargin.ImeMode")));
            this.spinBottomMargin.Increment = new System.Decimal(new int[] {
                                                                               1,
                                                                               0,
                                                                               0,
                                                                               131072});
            this.spinBottomMargin.Location = ((System.Drawing.Point)(resources.GetObject("spinBottomMargin.Location")));
            this.spinBottomMargin.Name = "spinBottomMargin";
            this.spinBottomMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("spinBottomMargin.RightToLeft")));
            this.spinBottomMargin.Size = ((System.Drawing.Size)(resources.GetObject("spinBottomMargin.Size")));
            this.spinBottomMargin.TabIndex = ((int)(resources.GetObject("spinBottomMargin.TabIndex")));
            this.spinBottomMargin.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinBottomMargin.TextAlign")));
            this.spinBottomMargin.ThousandsSeparator = ((bool)(resources.GetObject("spinBottomMargin.ThousandsSeparator")));
            this.spinBottomMargin.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("spinBottomMargin.UpDownAlign")));
            this.spinBottomMargin.Visible = ((bool)(resources.GetObject("spinBottomMargin.Visible")));
            this.spinBottomMargin.ValueChanged += new System.EventHandler(this.spinBottomMargin_ValueChanged);
            this.spinBottomMargin.Leave += new System.EventHandler(this.spinBottomMargin_ValueChanged);
            // 
            // spinLeftMargin
            // 
            this.spinLeftMargin.AccessibleDescription = resources.GetString("spinLeftMargin.AccessibleDescription");
            this.spinLeftMargin.AccessibleName = resources.GetString("spinLeftMargin.AccessibleName");
            this.spinLeftMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("spinLeftMargin.Anchor")));
            this.spinLeftMargin.DecimalPlaces = 2;
            this.spinLeftMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("spinLeftMargin.Dock")));
            this.spinLeftMargin.Enabled = ((bool)(resources.GetObject("spinLeftMargin.Enabled")));
            this.spinLeftMargin.Font = ((System.Drawing.Font)(resources.GetObject("spinLeftMargin.Font")));
            this.spinLeftMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("spinLeftMargin.ImeMode")));
            this.spinLeftMargin.Increment = new System.Decimal(new int[] {
                                                                             1,
                                                                             0,
                                                                             0,
                                                                             131072});
            this.spinLeftMargin.Location = ((System.Drawing.Point)(resources.GetObject("spinLeftMargin.Location")));
            this.spinLeftMargin.Name = "spinLeftMargin";
            this.spinLeftMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("spinLeftMargin.RightToLeft")));
            this.spinLeftMargin.Size = ((System.Drawing.Size)(resources.GetObject("spinLeftMargin.Size")));
            this.spinLeftMargin.TabIndex = ((int)(resources.GetObject("spinLeftMargin.TabIndex")));
            this.spinLeftMargin.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinLeftMargin.TextAlign")));
            this.spinLeftMargin.ThousandsSeparator = ((bool)(resources.GetObject("spinLeftMargin.ThousandsSeparator")));
            this.spinLeftMargin.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("spinLeftMargin.UpDownAlign")));
            this.spinLeftMargin.Visible = ((bool)(resources.GetObject("spinLeftMargin.Visible")));
            this.spinLeftMargin.ValueChanged += new System.EventHandler(this.spinLeftMargin_ValueChanged);
            this.spinLeftMargin.Leave += new System.EventHandler(this.spinLeftMargin_ValueChanged);
            // 
            // spinRightMargin
            // 
            this.spinRightMargin.AccessibleDescription = resources.GetString("spinRightMargin.AccessibleDescription");
            this.spinRightMargin.AccessibleName = resources.GetString("spinRightMargin.AccessibleName");
            this.spinRightMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("spinRightMargin.Anchor")));
            this.spinRightMargin.DecimalPlaces = 2;
            this.spinRightMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("spinRightMargin.Dock")));
            this.spinRightMargin.Enabled = ((bool)(resources.GetObject("spinRightMargin.Enabled")));
            this.spinRightMargin.Font = ((System.Drawing.Font)(resources.GetObject("spinRightMargin.Font")));
            this.spinRightMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("spinRightMargin.ImeMode")));
            this.spinRightMargin.Increment = new System.Decimal(new int[] {
                                                                              1,
                                                                              0,
                                                                              0,
                                                                              131072});
            this.spinRightMargin.Location = ((System.Drawing.Point)(resources.GetObject("spinRightMargin.Location")));
            this.spinRightMargin.Name = "spinRightMargin";
            this.spinRightMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("spinRightMargin.RightToLeft")));
            this.spinRightMargin.Size = ((System.Drawing.Size)(resources.GetObject("spinRightMargin.Size")));
            this.spinRightMargin.TabIndex = ((int)(resources.GetObject("spinRightMargin.TabIndex")));
            this.spinRightMargin.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinRightMargin.TextAlign")));
            this.spinRightMargin.ThousandsSeparator = ((bool)(resources.GetObject("spinRightMargin.ThousandsSeparator")));
            this.spinRightMargin.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("spinRightMargin.UpDownAlign")));
            this.spinRightMargin.Visible = ((bool)(resources.GetObject("spinRightMargin.Visible")));
            this.spinRightMargin.ValueChanged += new System.EventHandler(this.spinRightMargin_ValueChanged);
            this.spinRightMargin.Leave += new System.EventHandler(this.spinRightMargin_ValueChanged);
            // 
            // lblGutter
            // 
            this.lblGutter.AccessibleDescription = resources.GetString("lblGutter.AccessibleDescription");
            this.lblGutter.AccessibleName = resources.GetString("lblGutter.AccessibleName");
            this.lblGutter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblGutter.Anchor")));
            this.lblGutter.AutoSize = ((bool)(resources.GetObject("lblGutter.AutoSize")));
            this.lblGutter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblGutter.Dock")));
            this.lblGutter.Enabled = ((bool)(resources.GetObject("lblGutter.Enabled")));
            this.lblGutter.Font = ((System.Drawing.Font)(resources.GetObject("lblGutter.Font")));
            this.lblGutter.Image = ((System.Drawing.Image)(resources.GetObject("lblGutter.Image")));
            this.lblGutter.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGutter.ImageAlign")));
            this.lblGutter.ImageIndex = ((int)(resources.GetObject("lblGutter.ImageIndex")));
            this.lblGutter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblGutter.ImeMode")));
            this.lblGutter.Location = ((System.Drawing.Point)(resources.GetObject("lblGutter.Location")));
            this.lblGutter.Name = "lblGutter";
            this.lblGutter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblGutter.RightToLeft")));
            this.lblGutter.Size = ((System.Drawing.Size)(resources.GetObject("lblGutter.Size")));
            this.lblGutter.TabIndex = ((int)(resources.GetObject("lblGutter.TabIndex")));
            this.lblGutter.Text = resources.GetString("lblGutter.Text");
            this.lblGutter.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGutter.TextAlign")));
            this.lblGutter.Visible = ((bool)(resources.GetObject("lblGutter.Visible")));
            // 
            // spinGutter
            // 
            this.spinGutter.AccessibleDescription = resources.GetString("spinGutter.AccessibleDescription");
            this.spinGutter.AccessibleName = resources.GetString("spinGutter.AccessibleName");
            this.spinGutter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("spinGutter.Anchor")));
            this.spinGutter.DecimalPlaces = 2;
            this.spinGutter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("spinGutter.Dock")));
            this.spinGutter.Enabled = ((bool)(resources.GetObject("spinGutter.Enabled")));
            this.spinGutter.Font = ((System.Drawing.Font)(resources.GetObject("spinGutter.Font")));
            this.spinGutter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("spinGutter.ImeMode")));
            this.spinGutter.Increment = new System.Decimal(new int[] {
                                                                         1,
                                                                         0,
                                                                         0,
                                                                         131072});
            this.spinGutter.Location = ((System.Drawing.Point)(resources.GetObject("spinGutter.Location")));
            this.spinGutter.Name = "spinGutter";
            this.spinGutter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("spinGutter.RightToLeft")));
            this.spinGutter.Size = ((System.Drawing.Size)(resources.GetObject("spinGutter.Size")));
            this.spinGutter.TabIndex = ((int)(resources.GetObject("spinGutter.TabIndex")));
            this.spinGutter.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinGutter.TextAlign")));
            this.spinGutter.ThousandsSeparator = ((bool)(resources.GetObject("spinGutter.ThousandsSeparator")));
            this.spinGutter.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("spinGutter.UpDownAlign")));
            this.spinGutter.Visible = ((bool)(resources.GetObject("spinGutter.Visible")));
            this.spinGutter.ValueChanged += new System.EventHandler(this.spinGutter_ValueChanged);
            this.spinGutter.Leave += new System.EventHandler(this.spinGutter_ValueChanged);
            // 
            // checkMirror
            // 
            this.checkMirror.AccessibleDescription = resources.GetString("checkMirror.AccessibleDescription");
            this.checkMirror.AccessibleName = resources.GetString("checkMirror.AccessibleName");
            this.checkMirror.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkMirror.Anchor")));
            this.checkMirror.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkMirror.Appearance")));
            this.checkMirror.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkMirror.BackgroundImage")));
            this.checkMirror.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkMirror.CheckAlign")));
            this.checkMirror.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkMirror.Dock")));
            this.checkMirror.Enabled = ((bool)(resources.GetObject("checkMirror.Enabled")));
            this.checkMirror.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkMirror.FlatStyle")));
            this.checkMirror.Font = ((System.Drawing.Font)(resources.GetObject("checkMirror.Font")));
            this.checkMirror.Image = ((System.Drawing.Image)(resources.GetObject("checkMirror.Image")));
            this.checkMirror.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkMirror.ImageAlign")));
            this.checkMirror.ImageIndex = ((int)(resources.GetObject("checkMirror.ImageIndex")));
            this.checkMirror.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkMirror.ImeMode")));
            this.checkMirror.Location = ((System.Drawing.Point)(resources.GetObject("checkMirror.Location")));
            this.checkMirror.Name = "checkMirror";
            this.checkMirror.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkMirror.RightToLeft")));
            this.checkMirror.Size = ((System.Drawing.Size)(resources.GetObject("checkMirror.Size")));
            this.checkMirror.TabIndex = ((int)(resources.GetObject("checkMirror.TabIndex")));
            this.checkMirror.Text = resources.GetString("checkMirror.Text");
            this.checkMirror.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkMirror.TextAlign")));
            this.checkMirror.Visible = ((bool)(resources.GetObject("checkMirror.Visible")));
            this.checkMirror.CheckedChanged += new System.EventHandler(this.checkMirror_CheckedChanged);
            // 
            // m_gbPreview
            // 
            this.m_gbPreview.AccessibleDescription = resources.GetString("m_gbPreview.AccessibleDescription");
            this.m_gbPreview.AccessibleName = resources.GetString("m_gbPreview.AccessibleName");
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
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.m_gbPreview);
            this.Controls.Add(this.checkMirror);
            this.Controls.Add(this.spinGutter);
            this.Controls.Add(this.lblGutter);
            this.Controls.Add(this.spinRightMargin);
            this.Controls.Add(this.spinLeftMargin);
            this.Controls.Add(this.spinBottomMargin);
            this.Controls.Add(this.spinTopMargin);
            this.Controls.Add(this.lblRightMargin);
            this.Controls.Add(this.lblLeftMargin);
            this.Controls.Add(this.lblBottomMargin);
            this.Controls.Add(this.lblTopMargin);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "PageSettingsSheet";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.VisibleChanged += new System.EventHandler(this.PageSettingsSheet_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.spinTopMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinBottomMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinLeftMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRightMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinGutter)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
		
        /// <summary>
		/// Called when top margin object (NumericUpDown) value changed.
		/// </summary>
		/// <param name="sender">The class object that fired the event</param>
		/// <param name="eArgs">Event arguments</param>
		private void spinTopMargin_ValueChanged(object sender, EventArgs eArgs) 
		{
            try 
            {
                // The ruler units are read again on every change, so a value is always interpreted
                // in whichever unit is current when the event fires.
                if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
                    this.m_pagePreview.Margins.Top = (float)this.spinTopMargin.Value / Resources.DesignerSettings.CentimetersPerInch;
                else
                    this.m_pagePreview.Margins.Top = (float)this.spinTopMargin.Value;

                // Invalidate makes the preview repaint with the new margin. The handler is also
                // wired to Leave, so leaving the box marks the sheet as changed even when the
                // value did not change.
                this.m_pagePreview.Invalidate();
                this.m_bChanged = true;
            }
            catch (Exception e) 
            {
                // A rejected value is reported in a message box captioned with the sheet's Text.
                // The preview keeps its previous margin, and m_bChanged stays as it was.
                MessageBox.Show(this, e.Message, this.Text);
            }
		}
		
		/// <summary>
		/// Called when bottom margin object (NumericUpDown) value changed.
		/// </summary>
		/// <param name="sender">The class object that fired the event</param>
		/// <param name="eArgs">Event arguments</param>
		private void spinBottomMargin_ValueChanged(object sender, EventArgs eArgs) 
		{
            try 
            {
                // Mirrors the top-margin handler: centimeters are divided by CentimetersPerInch to
                // get inches.
                if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
                    this.m_pagePreview.Margins.Bottom = (float)this.spinBottomMargin.Value / Resources.DesignerSettings.CentimetersPerInch;
                else
                    this.m_pagePreview.Margins.Bottom = (float)this.spinBottomMargin.Value;

                this.m_pagePreview.Invalidate();
                this.m_bChanged = true;
            }
            catch (Exception e) 
            {
                MessageBox.Show(this, e.Message, this.Text);
            }
		}
		
		/// <summary>
		/// Called when left margin object (NumericUpDown) value changed.
		/// </summary>
		/// <param name="sender">The class object that fired the event</param>
		/// <param name="eArgs">Event arguments</param>
		private void spinLeftMargin_ValueChanged(object sender, EventArgs eArgs) 
		{
            try 
            {
                // Same conversion as the top-margin handler, applied to the left margin.
                if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
                    this.m_pagePreview.Margins.Left = (float)this.spinLeftMargin.Value / Resources.DesignerSettings.CentimetersPerInch;
                else
                    this.m_pagePreview.Margins.Left = (float)this.spinLeftMargin.Value;

                this.m_pagePreview.Invalidate();
                this.m_bChanged = true;
            }
            catch (Exception e) 
            {
                MessageBox.Show(this, e.Message, this.Text);
            }
		}
		
		/// <summary>
		/// Called when right margin object (NumericUpDown) value changed.
		/// </summary>
		/// <param name="sender">The class object that fired the event</param>
		/// <param name="eArgs">Event arguments</param>
		private void spinRightMargin_ValueChanged(object sender, EventArgs eArgs) 
		{
            try 
            {
                // Same conversion as the top-margin handler, applied to the right margin.
                if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
                    this.m_pagePreview.Margins.Right = (float)this.spinRightMargin.Value / Resources.DesignerSettings.CentimetersPerInch;
                else
                    this.m_pagePreview.Margins.Right = (float)this.spinRightMargin.Value;
                
                this.m_pagePreview.Invalidate();
                this.m_bChanged = true;
            }
            catch (Exception e) 
            {
                MessageBox.Show(this, e.Message, this.Text);
            }
		}
		
		/// <summary>
		/// Called when gutter object (NumericUpDown) value changed.
		/// </summary>
		/// <param name="sender">The class object that fired the event</param>
		/// <param name="eArgs">Event arguments</param>
		private void spinGutter_ValueChanged(object sender, EventArgs eArgs) 
		{
			
			// Unlike the margin handlers, a rejected gutter is not reported and the preview is not
			// invalidated.
			try 
            {
                if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
                    this.m_pagePreview.Gutter = (float)this.spinGutter.Value / Resources.DesignerSettings.CentimetersPerInch;
                else
                    this.m_pagePreview.Gutter = (float)this.spinGutter.Value;
            }
			catch (Exception) 
            {
                // Puts the preview's current gutter back into the spin box in display units. This
                // raises ValueChanged again with the previous value.
                if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
                    this.spinGutter.Value = (decimal)(float)(this.m_pagePreview.Gutter * Resources.DesignerSettings.CentimetersPerInch);
                else
                    this.spinGutter.Value = (decimal)this.m_pagePreview.Gutter;
            }

			// This runs whether or not the preview accepted the new gutter.
			this.m_bChanged = true;
		}

		/// <summary>
		/// Called when checkbox checked changed.
        /// </summary>
        /// <param name="sender">The class object that fired the event</param>
        /// <param name="e">Event arguments</param>
        private void checkMirror_CheckedChanged(object sender, System.EventArgs e)
		{
			// This only updates the preview; the report is not changed until ApplyPageSettings
			// runs.
			this.m_pagePreview.MirrorMargins = this.checkMirror.Checked;
			this.m_bChanged = true;
		}

        /// <summary>
        /// Writes the edited margins, gutter and mirroring to the report's page settings.
        /// </summary>
        /// <returns>Returns false if margins was not changed, otherwise true</returns>
        public bool ApplyPageSettings()
        {
            // Returning false tells the caller that no edits were made and the report was left
            // untouched.
            if (!m_bChanged)
                return false;
    
            // Assigning through the PageSettings property descriptor routes the change through the
            // component model instead of setting the property directly.
            PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(ActiveReport3))["PageSettings"];
            // When no such property is found, nothing is written, but the method still returns
            // true.
            if(prop==null)
                return true;
            
            PageSettings new_pgs = new PageSettings();

            // Margins, mirroring and gutter come from the preview, which holds the edited values
            // in inches.
            new_pgs.Margins						= new Margins(this.m_pagePreview.Margins.Left,this.m_pagePreview.Margins.Top
                                                            ,this.m_pagePreview.Margins.Right,this.m_pagePreview.Margins.Bottom);
            new_pgs.MirrorMargins				= this.m_pagePreview.MirrorMargins;
            new_pgs.Gutter						= this.m_pagePreview.Gutter;

            // Every other printer and paper setting is carried over unchanged from the report, so
            // this sheet replaces only what it edits.
            new_pgs.Collate						= m_report.PageSettings.Collate;			
            new_pgs.Duplex						= m_report.PageSettings.Duplex;
            new_pgs.DefaultPaperSource			= m_report.PageSettings.DefaultPaperSource;
            new_pgs.DefaultPaperSize			= m_report.PageSettings.DefaultPaperSize;
            new_pgs.Orientation					= m_report.PageSettings.Orientation;
            new_pgs.PaperWidth					= m_report.PageSettings.PaperWidth;
            new_pgs.PaperHeight					= m_report.PageSettings.PaperHeight;
            new_pgs.PaperKind					= m_report.PageSettings.PaperKind;
            new_pgs.PaperName					= m_report.PageSettings.PaperName;
            new_pgs.PaperSource					= m_report.PageSettings.PaperSource;
            new_pgs.PaperSourceName				= m_report.PageSettings.PaperSourceName;
            
            prop.SetValue(m_report,new_pgs);
    
            return true;
        }

        /// <summary>
        /// Runs when the sheet is hidden or shown; the early return skips the hide case.
        /// </summary>
        private void PageSettingsSheet_VisibleChanged(object sender, EventArgs e)
        {
            if(!this.Visible)
                return;

            // Assumes the sheet's grandparent is a ReportSettingsDlg; otherwise the cast throws.
            // Copying the size from the printer sheet's preview makes paper changes made there
            // appear here.
            this.m_pagePreview.PageWidth	= ((ReportSettingsDlg)this.Parent.Parent).PrinterSheet.PagePreview.PageWidth;
            this.m_pagePreview.PageHeight	= ((ReportSettingsDlg)this.Parent.Parent).PrinterSheet.PagePreview.PageHeight;
        }

        /// <summary>
        /// Reports the same flag that ApplyPageSettings checks, without applying anything.
        /// </summary>
        public bool IsModified
        {
            get{return m_bChanged;}
        }
    }
}

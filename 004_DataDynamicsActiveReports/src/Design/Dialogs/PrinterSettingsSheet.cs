/*
 * Edits a report's printer page settings in a designer sheet: paper size, custom width and height,
 * orientation, collation, duplex and paper source. The constructor copies the report's
 * PageSettings into private fields and the page preview. Load fills the combo boxes from the
 * report document's printer and selects the stored values, and each control's handler then updates
 * only the fields and the preview. Apply copies the fields back to the report; the only earlier
 * write is in Load, when a stored paper size is not found in the list. Two flags guard the size
 * handlers: one stops reentry while values are pushed between controls, the other marks an
 * orientation refresh so that changed box values do not force the custom paper entry.
 */
namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using PageSettings = DataDynamics.ActiveReports.PageSettings;
	using System;
	using System.Drawing;
	using System.Reflection;
	using System.IO;
	using System.Windows.Forms;
	using System.Drawing.Printing;
	using System.ComponentModel;

	using DataDynamics.ActiveReports.Document;
	using static DataDynamics.ActiveReports.PageSettings;

	internal class PrinterSettingsSheet : UserControl
	{
		private PaperKind	m_kind;
		private PageOrientation	m_orientation;
		private PrinterCollate	m_collate;
		private Duplex		m_duplex;
		private PaperSourceKind	m_source;
		private ActiveReport	m_report;
		private Designer		m_designer;
		/// <summary>
		/// Paper name used for a custom size; Load clears it when it equals the localized custom
		/// caption.
		/// </summary>
		private string			m_strPaperName = null;
		private string			m_strPSource = null;

		/// <summary>
		/// True while the constructor or an orientation handler refreshes the number boxes.
		/// InitSettingsEntries then swaps width and height for landscape, and the size handlers
		/// keep the current paper entry instead of selecting the custom one.
		/// </summary>
		private bool m_bUpdateOrient = false;
		/// <summary>
		/// True when the first paper entry, the printer default, is chosen; Apply then writes no
		/// kind or size.
		/// </summary>
		private bool	m_bDefault;
		/// <summary>
		/// Reentrancy guard shared by the paper size handler and the width and height handlers,
		/// because setting either control raises the other's events.
		/// </summary>
		private bool	m_bChangingValues = false;
		/// <summary>
		/// Set once the paper list is built, so later drop-downs and size edits do not rebuild it
		/// and replace the edited custom entry.
		/// </summary>
		private bool	m_bPrintersLoaded = false;
		private bool	m_bPSourcesLoaded = false;
		/// <summary>
		/// True when the first source entry, the printer default, is chosen; Apply then writes no
		/// source kind or name.
		/// </summary>
		private bool	m_bDefSource;
		private MiniPagePreview m_pagePreview;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox m_gbPreview;
		private System.Windows.Forms.ComboBox m_cbPaperSize;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown m_nudWidth;
		private System.Windows.Forms.NumericUpDown m_nudHeight;
		private System.Windows.Forms.GroupBox m_gbOrientation;
		private System.Windows.Forms.RadioButton m_rbnDefault;
		private System.Windows.Forms.RadioButton m_rbnPortrait;
		private System.Windows.Forms.RadioButton m_rbnLandscape;
		private System.Windows.Forms.PictureBox m_picPrinter;
		private System.Windows.Forms.ComboBox m_cbCollate;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox m_cbDuplex;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox m_cbPaperSource;
		private System.Windows.Forms.Label label6;
		private System.ComponentModel.Container m_components = null;

		/// <summary>
		/// The page preview, whose page size the page settings sheet takes over.
		/// </summary>
		internal MiniPagePreview MiniPage
		{
			get { return m_pagePreview; }
		}

		/// <summary>
		/// Copies the report's page settings into the fields and the preview, then fills the number
		/// boxes from the preview's size with the orientation flag raised.
		/// </summary>
		public PrinterSettingsSheet(Designer designer)
		{
			this.InitializeComponent();
			m_designer = designer;
			m_report = designer.Report;
			PageSettings settings = m_report.PageSettings;
			m_pagePreview = new MiniPagePreview();
			m_pagePreview.Location = new System.Drawing.Point(8, 16);
			m_pagePreview.FacingPages = settings.MirrorMargins;
			m_pagePreview.Name = "m_pagePreview";
			m_pagePreview.Size = new System.Drawing.Size(144, 138);
			m_pagePreview.TabIndex = 12;
			m_pagePreview.TabStop = false;
			m_pagePreview.Landscape = settings.Orientation == PageOrientation.Landscape;

			this.m_gbPreview.Controls.Add(m_pagePreview);

			// Any exception from setting the gutter is dropped so that construction continues.
			try
			{
				m_pagePreview.Gutter = settings.Gutter;
			}
			catch(Exception ex)
			{
				ex.GetType();
			}

			m_orientation = settings.Orientation;
			m_bDefault = settings.DefaultPaperSize;
			m_kind = settings.PaperKind;
			m_strPaperName = settings.PaperName ;
			m_pagePreview.PageWidth = settings.PaperWidth;
			m_pagePreview.PageHeight = settings.PaperHeight;
			// With the flag raised, InitSettingsEntries shows a landscape page with width and
			// height swapped, and the boxes' change events keep the current paper selection.
			m_bUpdateOrient = true;
			InitSettingsEntries();
			m_bUpdateOrient = false;
			m_collate = settings.Collate;
			m_duplex = settings.Duplex;
			m_bDefSource = settings.DefaultPaperSource;
			// Source kind is read only when a specific source is stored, and the source name only
			// for the custom kind.
			if(!m_bDefSource)
			{
				m_source = settings.PaperSource;
				if(m_source == PaperSourceKind.Custom)
					m_strPSource = settings.PaperSourceName;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(m_components != null)
				{
					m_components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PrinterSettingsSheet));
			this.label1 = new System.Windows.Forms.Label();
			this.m_gbPreview = new System.Windows.Forms.GroupBox();
			this.m_cbPaperSize = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.m_nudWidth = new System.Windows.Forms.NumericUpDown();
			this.m_nudHeight = new System.Windows.Forms.NumericUpDown();
			this.m_gbOrientation = new System.Windows.Forms.GroupBox();
			this.m_picPrinter = new System.Windows.Forms.PictureBox();
			this.m_rbnLandscape = new System.Windows.Forms.RadioButton();
			this.m_rbnPortrait = new System.Windows.Forms.RadioButton();
			this.m_rbnDefault = new System.Windows.Forms.RadioButton();
			this.m_cbCollate = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.m_cbDuplex = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.m_cbPaperSource = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_nudWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudHeight)).BeginInit();
			this.m_gbOrientation.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			((System.Windows.Forms.Control)(this.label1)).AccessibleDescription = ((string)(resources.GetObject("label1.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.label1)).AccessibleName = ((string)(resources.GetObject("label1.AccessibleName")));
			((System.Windows.Forms.Control)(this.label1)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			((System.Windows.Forms.Control)(this.label1)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			((System.Windows.Forms.Control)(this.label1)).Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			((System.Windows.Forms.Control)(this.label1)).Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			((System.Windows.Forms.Control)(this.label1)).Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			((System.Windows.Forms.Control)(this.label1)).Name = "label1";
			((System.Windows.Forms.Control)(this.label1)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			((System.Windows.Forms.Control)(this.label1)).Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			((System.Windows.Forms.Control)(this.label1)).TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			((System.Windows.Forms.Control)(this.label1)).Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			((System.Windows.Forms.Control)(this.label1)).Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// m_gbPreview
			// 
			((System.Windows.Forms.Control)(this.m_gbPreview)).AccessibleDescription = ((string)(resources.GetObject("m_gbPreview.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.m_gbPreview)).AccessibleName = ((string)(resources.GetObject("m_gbPreview.AccessibleName")));
			((System.Windows.Forms.Control)(this.m_gbPreview)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_gbPreview.Anchor")));
			((System.Windows.Forms.Control)(this.m_gbPreview)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_gbPreview.BackgroundImage")));
			((System.Windows.Forms.Control)(this.m_gbPreview)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_gbPreview.Dock")));
			((System.Windows.Forms.Control)(this.m_gbPreview)).Enabled = ((bool)(resources.GetObject("m_gbPreview.Enabled")));
			((System.Windows.Forms.Control)(this.m_gbPreview)).Font = ((System.Drawing.Font)(resources.GetObject("m_gbPreview.Font")));
			((System.Windows.Forms.Control)(this.m_gbPreview)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_gbPreview.ImeMode")));
			((System.Windows.Forms.Control)(this.m_gbPreview)).Location = ((System.Drawing.Point)(resources.GetObject("m_gbPreview.Location")));
			((System.Windows.Forms.Control)(this.m_gbPreview)).Name = "m_gbPreview";
			((System.Windows.Forms.Control)(this.m_gbPreview)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_gbPreview.RightToLeft")));
			((System.Windows.Forms.Control)(this.m_gbPreview)).Size = ((System.Drawing.Size)(resources.GetObject("m_gbPreview.Size")));
			((System.Windows.Forms.Control)(this.m_gbPreview)).TabIndex = ((int)(resources.GetObject("m_gbPreview.TabIndex")));
			this.m_gbPreview.TabStop = false;
			((System.Windows.Forms.Control)(this.m_gbPreview)).Text = resources.GetString("m_gbPreview.Text");
			((System.Windows.Forms.Control)(this.m_gbPreview)).Visible = ((bool)(resources.GetObject("m_gbPreview.Visible")));
			// 
			// m_cbPaperSize
			// 
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).AccessibleDescription = ((string)(resources.GetObject("m_cbPaperSize.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).AccessibleName = ((string)(resources.GetObject("m_cbPaperSize.AccessibleName")));
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cbPaperSize.Anchor")));
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbPaperSize.BackgroundImage")));
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cbPaperSize.Dock")));
			this.m_cbPaperSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).Enabled = ((bool)(resources.GetObject("m_cbPaperSize.Enabled")));
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).Font = ((System.Drawing.Font)(resources.GetObject("m_cbPaperSize.Font")));
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cbPaperSize.ImeMode")));
			this.m_cbPaperSize.IntegralHeight = ((bool)(resources.GetObject("m_cbPaperSize.IntegralHeight")));
			this.m_cbPaperSize.ItemHeight = ((int)(resources.GetObject("m_cbPaperSize.ItemHeight")));
			this.m_cbPaperSize.Items.AddRange(new object[] {
															   resources.GetString("m_cbPaperSize.Items.Items")});
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).Location = ((System.Drawing.Point)(resources.GetObject("m_cbPaperSize.Location")));
			this.m_cbPaperSize.MaxDropDownItems = ((int)(resources.GetObject("m_cbPaperSize.MaxDropDownItems")));
			this.m_cbPaperSize.MaxLength = ((int)(resources.GetObject("m_cbPaperSize.MaxLength")));
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).Name = "m_cbPaperSize";
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cbPaperSize.RightToLeft")));
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).Size = ((System.Drawing.Size)(resources.GetObject("m_cbPaperSize.Size")));
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).TabIndex = ((int)(resources.GetObject("m_cbPaperSize.TabIndex")));
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).Text = resources.GetString("m_cbPaperSize.Text");
			((System.Windows.Forms.Control)(this.m_cbPaperSize)).Visible = ((bool)(resources.GetObject("m_cbPaperSize.Visible")));
			this.m_cbPaperSize.DropDown += new System.EventHandler(this.OnShowPaperSizes);
			this.m_cbPaperSize.SelectedIndexChanged += new System.EventHandler(this.OnPaperSizeChanged);
			// 
			// label2
			// 
			((System.Windows.Forms.Control)(this.label2)).AccessibleDescription = ((string)(resources.GetObject("label2.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.label2)).AccessibleName = ((string)(resources.GetObject("label2.AccessibleName")));
			((System.Windows.Forms.Control)(this.label2)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			((System.Windows.Forms.Control)(this.label2)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			((System.Windows.Forms.Control)(this.label2)).Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			((System.Windows.Forms.Control)(this.label2)).Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
			((System.Windows.Forms.Control)(this.label2)).Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
			((System.Windows.Forms.Control)(this.label2)).Name = "label2";
			((System.Windows.Forms.Control)(this.label2)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
			((System.Windows.Forms.Control)(this.label2)).Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
			((System.Windows.Forms.Control)(this.label2)).TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
			((System.Windows.Forms.Control)(this.label2)).Text = resources.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
			((System.Windows.Forms.Control)(this.label2)).Visible = ((bool)(resources.GetObject("label2.Visible")));
			// 
			// label3
			// 
			((System.Windows.Forms.Control)(this.label3)).AccessibleDescription = ((string)(resources.GetObject("label3.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.label3)).AccessibleName = ((string)(resources.GetObject("label3.AccessibleName")));
			((System.Windows.Forms.Control)(this.label3)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label3.Anchor")));
			this.label3.AutoSize = ((bool)(resources.GetObject("label3.AutoSize")));
			((System.Windows.Forms.Control)(this.label3)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label3.Dock")));
			((System.Windows.Forms.Control)(this.label3)).Enabled = ((bool)(resources.GetObject("label3.Enabled")));
			((System.Windows.Forms.Control)(this.label3)).Font = ((System.Drawing.Font)(resources.GetObject("label3.Font")));
			this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
			this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.ImageAlign")));
			this.label3.ImageIndex = ((int)(resources.GetObject("label3.ImageIndex")));
			this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label3.ImeMode")));
			((System.Windows.Forms.Control)(this.label3)).Location = ((System.Drawing.Point)(resources.GetObject("label3.Location")));
			((System.Windows.Forms.Control)(this.label3)).Name = "label3";
			((System.Windows.Forms.Control)(this.label3)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label3.RightToLeft")));
			((System.Windows.Forms.Control)(this.label3)).Size = ((System.Drawing.Size)(resources.GetObject("label3.Size")));
			((System.Windows.Forms.Control)(this.label3)).TabIndex = ((int)(resources.GetObject("label3.TabIndex")));
			((System.Windows.Forms.Control)(this.label3)).Text = resources.GetString("label3.Text");
			this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.TextAlign")));
			((System.Windows.Forms.Control)(this.label3)).Visible = ((bool)(resources.GetObject("label3.Visible")));
			// 
			// m_nudWidth
			// 
			((System.Windows.Forms.Control)(this.m_nudWidth)).AccessibleDescription = ((string)(resources.GetObject("m_nudWidth.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.m_nudWidth)).AccessibleName = ((string)(resources.GetObject("m_nudWidth.AccessibleName")));
			((System.Windows.Forms.Control)(this.m_nudWidth)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_nudWidth.Anchor")));
			this.m_nudWidth.DecimalPlaces = 2;
			((System.Windows.Forms.Control)(this.m_nudWidth)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_nudWidth.Dock")));
			((System.Windows.Forms.Control)(this.m_nudWidth)).Enabled = ((bool)(resources.GetObject("m_nudWidth.Enabled")));
			((System.Windows.Forms.Control)(this.m_nudWidth)).Font = ((System.Drawing.Font)(resources.GetObject("m_nudWidth.Font")));
			((System.Windows.Forms.Control)(this.m_nudWidth)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_nudWidth.ImeMode")));
			this.m_nudWidth.Increment = new System.Decimal(new int[] {
																		 1,
																		 0,
																		 0,
																		 131072});
			((System.Windows.Forms.Control)(this.m_nudWidth)).Location = ((System.Drawing.Point)(resources.GetObject("m_nudWidth.Location")));
			((System.Windows.Forms.Control)(this.m_nudWidth)).Name = "m_nudWidth";
			((System.Windows.Forms.Control)(this.m_nudWidth)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_nudWidth.RightToLeft")));
			((System.Windows.Forms.Control)(this.m_nudWidth)).Size = ((System.Drawing.Size)(resources.GetObject("m_nudWidth.Size")));
			((System.Windows.Forms.Control)(this.m_nudWidth)).TabIndex = ((int)(resources.GetObject("m_nudWidth.TabIndex")));
			this.m_nudWidth.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_nudWidth.TextAlign")));
			this.m_nudWidth.ThousandsSeparator = ((bool)(resources.GetObject("m_nudWidth.ThousandsSeparator")));
			this.m_nudWidth.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_nudWidth.UpDownAlign")));
			this.m_nudWidth.Value = new System.Decimal(new int[] {
																	 85,
																	 0,
																	 0,
																	 65536});
			((System.Windows.Forms.Control)(this.m_nudWidth)).Visible = ((bool)(resources.GetObject("m_nudWidth.Visible")));
			this.m_nudWidth.ValueChanged += new System.EventHandler(this.OnSizeChanged);
			((System.Windows.Forms.Control)(this.m_nudWidth)).Leave += new System.EventHandler(this.OnSizeChanged);
			// 
			// m_nudHeight
			// 
			((System.Windows.Forms.Control)(this.m_nudHeight)).AccessibleDescription = ((string)(resources.GetObject("m_nudHeight.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.m_nudHeight)).AccessibleName = ((string)(resources.GetObject("m_nudHeight.AccessibleName")));
			((System.Windows.Forms.Control)(this.m_nudHeight)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_nudHeight.Anchor")));
			this.m_nudHeight.DecimalPlaces = 2;
			((System.Windows.Forms.Control)(this.m_nudHeight)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_nudHeight.Dock")));
			((System.Windows.Forms.Control)(this.m_nudHeight)).Enabled = ((bool)(resources.GetObject("m_nudHeight.Enabled")));
			((System.Windows.Forms.Control)(this.m_nudHeight)).Font = ((System.Drawing.Font)(resources.GetObject("m_nudHeight.Font")));
			((System.Windows.Forms.Control)(this.m_nudHeight)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_nudHeight.ImeMode")));
			this.m_nudHeight.Increment = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  131072});
			((System.Windows.Forms.Control)(this.m_nudHeight)).Location = ((System.Drawing.Point)(resources.GetObject("m_nudHeight.Location")));
			this.m_nudHeight.Maximum = new System.Decimal(new int[] {
																		10000,
																		0,
																		0,
																		0});
			((System.Windows.Forms.Control)(this.m_nudHeight)).Name = "m_nudHeight";
			((System.Windows.Forms.Control)(this.m_nudHeight)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_nudHeight.RightToLeft")));
			((System.Windows.Forms.Control)(this.m_nudHeight)).Size = ((System.Drawing.Size)(resources.GetObject("m_nudHeight.Size")));
			((System.Windows.Forms.Control)(this.m_nudHeight)).TabIndex = ((int)(resources.GetObject("m_nudHeight.TabIndex")));
			this.m_nudHeight.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_nudHeight.TextAlign")));
			this.m_nudHeight.ThousandsSeparator = ((bool)(resources.GetObject("m_nudHeight.ThousandsSeparator")));
			this.m_nudHeight.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_nudHeight.UpDownAlign")));
			this.m_nudHeight.Value = new System.Decimal(new int[] {
																	  11,
																	  0,
																	  0,
																	  0});
			((System.Windows.Forms.Control)(this.m_nudHeight)).Visible = ((bool)(resources.GetObject("m_nudHeight.Visible")));
			this.m_nudHeight.ValueChanged += new System.EventHandler(this.OnHeightChanged);
			((System.Windows.Forms.Control)(this.m_nudHeight)).Leave += new System.EventHandler(this.OnHeightChanged);
			// 
			// m_gbOrientation
			// 
			((System.Windows.Forms.Control)(this.m_gbOrientation)).AccessibleDescription = ((string)(resources.GetObject("m_gbOrientation.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.m_gbOrientation)).AccessibleName = ((string)(resources.GetObject("m_gbOrientation.AccessibleName")));
			((System.Windows.Forms.Control)(this.m_gbOrientation)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_gbOrientation.Anchor")));
			((System.Windows.Forms.Control)(this.m_gbOrientation)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_gbOrientation.BackgroundImage")));
			this.m_gbOrientation.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.m_picPrinter,
																						  this.m_rbnLandscape,
																						  this.m_rbnPortrait,
																						  this.m_rbnDefault});
			((System.Windows.Forms.Control)(this.m_gbOrientation)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_gbOrientation.Dock")));
			((System.Windows.Forms.Control)(this.m_gbOrientation)).Enabled = ((bool)(resources.GetObject("m_gbOrientation.Enabled")));
			((System.Windows.Forms.Control)(this.m_gbOrientation)).Font = ((System.Drawing.Font)(resources.GetObject("m_gbOrientation.Font")));
			((System.Windows.Forms.Control)(this.m_gbOrientation)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_gbOrientation.ImeMode")));
			((System.Windows.Forms.Control)(this.m_gbOrientation)).Location = ((System.Drawing.Point)(resources.GetObject("m_gbOrientation.Location")));
			((System.Windows.Forms.Control)(this.m_gbOrientation)).Name = "m_gbOrientation";
			((System.Windows.Forms.Control)(this.m_gbOrientation)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_gbOrientation.RightToLeft")));
			((System.Windows.Forms.Control)(this.m_gbOrientation)).Size = ((System.Drawing.Size)(resources.GetObject("m_gbOrientation.Size")));
			((System.Windows.Forms.Control)(this.m_gbOrientation)).TabIndex = ((int)(resources.GetObject("m_gbOrientation.TabIndex")));
			this.m_gbOrientation.TabStop = false;
			((System.Windows.Forms.Control)(this.m_gbOrientation)).Text = resources.GetString("m_gbOrientation.Text");
			((System.Windows.Forms.Control)(this.m_gbOrientation)).Visible = ((bool)(resources.GetObject("m_gbOrientation.Visible")));
			// 
			// m_picPrinter
			// 
			((System.Windows.Forms.Control)(this.m_picPrinter)).AccessibleDescription = ((string)(resources.GetObject("m_picPrinter.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.m_picPrinter)).AccessibleName = ((string)(resources.GetObject("m_picPrinter.AccessibleName")));
			((System.Windows.Forms.Control)(this.m_picPrinter)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_picPrinter.Anchor")));
			((System.Windows.Forms.Control)(this.m_picPrinter)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_picPrinter.BackgroundImage")));
			((System.Windows.Forms.Control)(this.m_picPrinter)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_picPrinter.Dock")));
			((System.Windows.Forms.Control)(this.m_picPrinter)).Enabled = ((bool)(resources.GetObject("m_picPrinter.Enabled")));
			((System.Windows.Forms.Control)(this.m_picPrinter)).Font = ((System.Drawing.Font)(resources.GetObject("m_picPrinter.Font")));
			this.m_picPrinter.Image = ((System.Drawing.Bitmap)(resources.GetObject("m_picPrinter.Image")));
			this.m_picPrinter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_picPrinter.ImeMode")));
			((System.Windows.Forms.Control)(this.m_picPrinter)).Location = ((System.Drawing.Point)(resources.GetObject("m_picPrinter.Location")));
			((System.Windows.Forms.Control)(this.m_picPrinter)).Name = "m_picPrinter";
			((System.Windows.Forms.Control)(this.m_picPrinter)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_picPrinter.RightToLeft")));
			((System.Windows.Forms.Control)(this.m_picPrinter)).Size = ((System.Drawing.Size)(resources.GetObject("m_picPrinter.Size")));
			this.m_picPrinter.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_picPrinter.SizeMode")));
			this.m_picPrinter.TabIndex = ((int)(resources.GetObject("m_picPrinter.TabIndex")));
			this.m_picPrinter.TabStop = false;
			((System.Windows.Forms.Control)(this.m_picPrinter)).Text = resources.GetString("m_picPrinter.Text");
			((System.Windows.Forms.Control)(this.m_picPrinter)).Visible = ((bool)(resources.GetObject("m_picPrinter.Visible")));
			// 
			// m_rbnLandscape
			// 
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).AccessibleDescription = ((string)(resources.GetObject("m_rbnLandscape.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).AccessibleName = ((string)(resources.GetObject("m_rbnLandscape.AccessibleName")));
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_rbnLandscape.Anchor")));
			this.m_rbnLandscape.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_rbnLandscape.Appearance")));
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_rbnLandscape.BackgroundImage")));
			this.m_rbnLandscape.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnLandscape.CheckAlign")));
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_rbnLandscape.Dock")));
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).Enabled = ((bool)(resources.GetObject("m_rbnLandscape.Enabled")));
			this.m_rbnLandscape.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_rbnLandscape.FlatStyle")));
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).Font = ((System.Drawing.Font)(resources.GetObject("m_rbnLandscape.Font")));
			this.m_rbnLandscape.Image = ((System.Drawing.Image)(resources.GetObject("m_rbnLandscape.Image")));
			this.m_rbnLandscape.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnLandscape.ImageAlign")));
			this.m_rbnLandscape.ImageIndex = ((int)(resources.GetObject("m_rbnLandscape.ImageIndex")));
			this.m_rbnLandscape.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_rbnLandscape.ImeMode")));
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).Location = ((System.Drawing.Point)(resources.GetObject("m_rbnLandscape.Location")));
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).Name = "m_rbnLandscape";
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_rbnLandscape.RightToLeft")));
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).Size = ((System.Drawing.Size)(resources.GetObject("m_rbnLandscape.Size")));
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).TabIndex = ((int)(resources.GetObject("m_rbnLandscape.TabIndex")));
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).Text = resources.GetString("m_rbnLandscape.Text");
			this.m_rbnLandscape.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnLandscape.TextAlign")));
			((System.Windows.Forms.Control)(this.m_rbnLandscape)).Visible = ((bool)(resources.GetObject("m_rbnLandscape.Visible")));
			this.m_rbnLandscape.CheckedChanged += new System.EventHandler(this.OnLandscapeChecked);
			// 
			// m_rbnPortrait
			// 
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).AccessibleDescription = ((string)(resources.GetObject("m_rbnPortrait.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).AccessibleName = ((string)(resources.GetObject("m_rbnPortrait.AccessibleName")));
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_rbnPortrait.Anchor")));
			this.m_rbnPortrait.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_rbnPortrait.Appearance")));
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_rbnPortrait.BackgroundImage")));
			this.m_rbnPortrait.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnPortrait.CheckAlign")));
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_rbnPortrait.Dock")));
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).Enabled = ((bool)(resources.GetObject("m_rbnPortrait.Enabled")));
			this.m_rbnPortrait.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_rbnPortrait.FlatStyle")));
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).Font = ((System.Drawing.Font)(resources.GetObject("m_rbnPortrait.Font")));
			this.m_rbnPortrait.Image = ((System.Drawing.Image)(resources.GetObject("m_rbnPortrait.Image")));
			this.m_rbnPortrait.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnPortrait.ImageAlign")));
			this.m_rbnPortrait.ImageIndex = ((int)(resources.GetObject("m_rbnPortrait.ImageIndex")));
			this.m_rbnPortrait.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_rbnPortrait.ImeMode")));
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).Location = ((System.Drawing.Point)(resources.GetObject("m_rbnPortrait.Location")));
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).Name = "m_rbnPortrait";
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_rbnPortrait.RightToLeft")));
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).Size = ((System.Drawing.Size)(resources.GetObject("m_rbnPortrait.Size")));
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).TabIndex = ((int)(resources.GetObject("m_rbnPortrait.TabIndex")));
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).Text = resources.GetString("m_rbnPortrait.Text");
			this.m_rbnPortrait.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnPortrait.TextAlign")));
			((System.Windows.Forms.Control)(this.m_rbnPortrait)).Visible = ((bool)(resources.GetObject("m_rbnPortrait.Visible")));
			this.m_rbnPortrait.CheckedChanged += new System.EventHandler(this.OnPortraitChecked);
			// 
			// m_rbnDefault
			// 
			((System.Windows.Forms.Control)(this.m_rbnDefault)).AccessibleDescription = ((string)(resources.GetObject("m_rbnDefault.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.m_rbnDefault)).AccessibleName = ((string)(resources.GetObject("m_rbnDefault.AccessibleName")));
			((System.Windows.Forms.Control)(this.m_rbnDefault)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_rbnDefault.Anchor")));
			this.m_rbnDefault.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_rbnDefault.Appearance")));
			((System.Windows.Forms.Control)(this.m_rbnDefault)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_rbnDefault.BackgroundImage")));
			this.m_rbnDefault.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnDefault.CheckAlign")));
			this.m_rbnDefault.Checked = true;
			((System.Windows.Forms.Control)(this.m_rbnDefault)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_rbnDefault.Dock")));
			((System.Windows.Forms.Control)(this.m_rbnDefault)).Enabled = ((bool)(resources.GetObject("m_rbnDefault.Enabled")));
			this.m_rbnDefault.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_rbnDefault.FlatStyle")));
			((System.Windows.Forms.Control)(this.m_rbnDefault)).Font = ((System.Drawing.Font)(resources.GetObject("m_rbnDefault.Font")));
			this.m_rbnDefault.Image = ((System.Drawing.Image)(resources.GetObject("m_rbnDefault.Image")));
			this.m_rbnDefault.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnDefault.ImageAlign")));
			this.m_rbnDefault.ImageIndex = ((int)(resources.GetObject("m_rbnDefault.ImageIndex")));
			this.m_rbnDefault.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_rbnDefault.ImeMode")));
			((System.Windows.Forms.Control)(this.m_rbnDefault)).Location = ((System.Drawing.Point)(resources.GetObject("m_rbnDefault.Location")));
			((System.Windows.Forms.Control)(this.m_rbnDefault)).Name = "m_rbnDefault";
			((System.Windows.Forms.Control)(this.m_rbnDefault)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_rbnDefault.RightToLeft")));
			((System.Windows.Forms.Control)(this.m_rbnDefault)).Size = ((System.Drawing.Size)(resources.GetObject("m_rbnDefault.Size")));
			((System.Windows.Forms.Control)(this.m_rbnDefault)).TabIndex = ((int)(resources.GetObject("m_rbnDefault.TabIndex")));
			this.m_rbnDefault.TabStop = true;
			((System.Windows.Forms.Control)(this.m_rbnDefault)).Text = resources.GetString("m_rbnDefault.Text");
			this.m_rbnDefault.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnDefault.TextAlign")));
			((System.Windows.Forms.Control)(this.m_rbnDefault)).Visible = ((bool)(resources.GetObject("m_rbnDefault.Visible")));
			this.m_rbnDefault.CheckedChanged += new System.EventHandler(this.OnDefaultChecked);
			// 
			// m_cbCollate
			// 
			((System.Windows.Forms.Control)(this.m_cbCollate)).AccessibleDescription = ((string)(resources.GetObject("m_cbCollate.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.m_cbCollate)).AccessibleName = ((string)(resources.GetObject("m_cbCollate.AccessibleName")));
			((System.Windows.Forms.Control)(this.m_cbCollate)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cbCollate.Anchor")));
			((System.Windows.Forms.Control)(this.m_cbCollate)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbCollate.BackgroundImage")));
			((System.Windows.Forms.Control)(this.m_cbCollate)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cbCollate.Dock")));
			this.m_cbCollate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			((System.Windows.Forms.Control)(this.m_cbCollate)).Enabled = ((bool)(resources.GetObject("m_cbCollate.Enabled")));
			((System.Windows.Forms.Control)(this.m_cbCollate)).Font = ((System.Drawing.Font)(resources.GetObject("m_cbCollate.Font")));
			((System.Windows.Forms.Control)(this.m_cbCollate)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cbCollate.ImeMode")));
			this.m_cbCollate.IntegralHeight = ((bool)(resources.GetObject("m_cbCollate.IntegralHeight")));
			this.m_cbCollate.ItemHeight = ((int)(resources.GetObject("m_cbCollate.ItemHeight")));
			this.m_cbCollate.Items.AddRange(new object[] {
															 ((object)(resources.GetObject("m_cbCollate.Items.Items"))),
															 ((object)(resources.GetObject("m_cbCollate.Items.Items1"))),
															 ((object)(resources.GetObject("m_cbCollate.Items.Items2")))});
			((System.Windows.Forms.Control)(this.m_cbCollate)).Location = ((System.Drawing.Point)(resources.GetObject("m_cbCollate.Location")));
			this.m_cbCollate.MaxDropDownItems = ((int)(resources.GetObject("m_cbCollate.MaxDropDownItems")));
			this.m_cbCollate.MaxLength = ((int)(resources.GetObject("m_cbCollate.MaxLength")));
			((System.Windows.Forms.Control)(this.m_cbCollate)).Name = "m_cbCollate";
			((System.Windows.Forms.Control)(this.m_cbCollate)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cbCollate.RightToLeft")));
			((System.Windows.Forms.Control)(this.m_cbCollate)).Size = ((System.Drawing.Size)(resources.GetObject("m_cbCollate.Size")));
			((System.Windows.Forms.Control)(this.m_cbCollate)).TabIndex = ((int)(resources.GetObject("m_cbCollate.TabIndex")));
			((System.Windows.Forms.Control)(this.m_cbCollate)).Text = resources.GetString("m_cbCollate.Text");
			((System.Windows.Forms.Control)(this.m_cbCollate)).Visible = ((bool)(resources.GetObject("m_cbCollate.Visible")));
			this.m_cbCollate.SelectedIndexChanged += new System.EventHandler(this.OnCollateChanged);
			// 
			// label4
			// 
			((System.Windows.Forms.Control)(this.label4)).AccessibleDescription = ((string)(resources.GetObject("label4.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.label4)).AccessibleName = ((string)(resources.GetObject("label4.AccessibleName")));
			((System.Windows.Forms.Control)(this.label4)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label4.Anchor")));
			this.label4.AutoSize = ((bool)(resources.GetObject("label4.AutoSize")));
			((System.Windows.Forms.Control)(this.label4)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label4.Dock")));
			((System.Windows.Forms.Control)(this.label4)).Enabled = ((bool)(resources.GetObject("label4.Enabled")));
			((System.Windows.Forms.Control)(this.label4)).Font = ((System.Drawing.Font)(resources.GetObject("label4.Font")));
			this.label4.Image = ((System.Drawing.Image)(resources.GetObject("label4.Image")));
			this.label4.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.ImageAlign")));
			this.label4.ImageIndex = ((int)(resources.GetObject("label4.ImageIndex")));
			this.label4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label4.ImeMode")));
			((System.Windows.Forms.Control)(this.label4)).Location = ((System.Drawing.Point)(resources.GetObject("label4.Location")));
			((System.Windows.Forms.Control)(this.label4)).Name = "label4";
			((System.Windows.Forms.Control)(this.label4)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label4.RightToLeft")));
			((System.Windows.Forms.Control)(this.label4)).Size = ((System.Drawing.Size)(resources.GetObject("label4.Size")));
			((System.Windows.Forms.Control)(this.label4)).TabIndex = ((int)(resources.GetObject("label4.TabIndex")));
			((System.Windows.Forms.Control)(this.label4)).Text = resources.GetString("label4.Text");
			this.label4.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.TextAlign")));
			((System.Windows.Forms.Control)(this.label4)).Visible = ((bool)(resources.GetObject("label4.Visible")));
			// 
			// m_cbDuplex
			// 
			((System.Windows.Forms.Control)(this.m_cbDuplex)).AccessibleDescription = ((string)(resources.GetObject("m_cbDuplex.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.m_cbDuplex)).AccessibleName = ((string)(resources.GetObject("m_cbDuplex.AccessibleName")));
			((System.Windows.Forms.Control)(this.m_cbDuplex)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cbDuplex.Anchor")));
			((System.Windows.Forms.Control)(this.m_cbDuplex)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbDuplex.BackgroundImage")));
			((System.Windows.Forms.Control)(this.m_cbDuplex)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cbDuplex.Dock")));
			this.m_cbDuplex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			((System.Windows.Forms.Control)(this.m_cbDuplex)).Enabled = ((bool)(resources.GetObject("m_cbDuplex.Enabled")));
			((System.Windows.Forms.Control)(this.m_cbDuplex)).Font = ((System.Drawing.Font)(resources.GetObject("m_cbDuplex.Font")));
			((System.Windows.Forms.Control)(this.m_cbDuplex)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cbDuplex.ImeMode")));
			this.m_cbDuplex.IntegralHeight = ((bool)(resources.GetObject("m_cbDuplex.IntegralHeight")));
			this.m_cbDuplex.ItemHeight = ((int)(resources.GetObject("m_cbDuplex.ItemHeight")));
			this.m_cbDuplex.Items.AddRange(new object[] {
															((object)(resources.GetObject("m_cbDuplex.Items.Items"))),
															((object)(resources.GetObject("m_cbDuplex.Items.Items1"))),
															((object)(resources.GetObject("m_cbDuplex.Items.Items2"))),
															((object)(resources.GetObject("m_cbDuplex.Items.Items3")))});
			((System.Windows.Forms.Control)(this.m_cbDuplex)).Location = ((System.Drawing.Point)(resources.GetObject("m_cbDuplex.Location")));
			this.m_cbDuplex.MaxDropDownItems = ((int)(resources.GetObject("m_cbDuplex.MaxDropDownItems")));
			this.m_cbDuplex.MaxLength = ((int)(resources.GetObject("m_cbDuplex.MaxLength")));
			((System.Windows.Forms.Control)(this.m_cbDuplex)).Name = "m_cbDuplex";
			((System.Windows.Forms.Control)(this.m_cbDuplex)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cbDuplex.RightToLeft")));
			((System.Windows.Forms.Control)(this.m_cbDuplex)).Size = ((System.Drawing.Size)(resources.GetObject("m_cbDuplex.Size")));
			((System.Windows.Forms.Control)(this.m_cbDuplex)).TabIndex = ((int)(resources.GetObject("m_cbDuplex.TabIndex")));
			((System.Windows.Forms.Control)(this.m_cbDuplex)).Text = resources.GetString("m_cbDuplex.Text");
			((System.Windows.Forms.Control)(this.m_cbDuplex)).Visible = ((bool)(resources.GetObject("m_cbDuplex.Visible")));
			this.m_cbDuplex.SelectedIndexChanged += new System.EventHandler(this.OnDuplexChanged);
			// 
			// label5
			// 
			((System.Windows.Forms.Control)(this.label5)).AccessibleDescription = ((string)(resources.GetObject("label5.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.label5)).AccessibleName = ((string)(resources.GetObject("label5.AccessibleName")));
			((System.Windows.Forms.Control)(this.label5)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label5.Anchor")));
			this.label5.AutoSize = ((bool)(resources.GetObject("label5.AutoSize")));
			((System.Windows.Forms.Control)(this.label5)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label5.Dock")));
			((System.Windows.Forms.Control)(this.label5)).Enabled = ((bool)(resources.GetObject("label5.Enabled")));
			((System.Windows.Forms.Control)(this.label5)).Font = ((System.Drawing.Font)(resources.GetObject("label5.Font")));
			this.label5.Image = ((System.Drawing.Image)(resources.GetObject("label5.Image")));
			this.label5.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.ImageAlign")));
			this.label5.ImageIndex = ((int)(resources.GetObject("label5.ImageIndex")));
			this.label5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label5.ImeMode")));
			((System.Windows.Forms.Control)(this.label5)).Location = ((System.Drawing.Point)(resources.GetObject("label5.Location")));
			((System.Windows.Forms.Control)(this.label5)).Name = "label5";
			((System.Windows.Forms.Control)(this.label5)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label5.RightToLeft")));
			((System.Windows.Forms.Control)(this.label5)).Size = ((System.Drawing.Size)(resources.GetObject("label5.Size")));
			((System.Windows.Forms.Control)(this.label5)).TabIndex = ((int)(resources.GetObject("label5.TabIndex")));
			((System.Windows.Forms.Control)(this.label5)).Text = resources.GetString("label5.Text");
			this.label5.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.TextAlign")));
			((System.Windows.Forms.Control)(this.label5)).Visible = ((bool)(resources.GetObject("label5.Visible")));
			// 
			// m_cbPaperSource
			// 
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).AccessibleDescription = ((string)(resources.GetObject("m_cbPaperSource.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).AccessibleName = ((string)(resources.GetObject("m_cbPaperSource.AccessibleName")));
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cbPaperSource.Anchor")));
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbPaperSource.BackgroundImage")));
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cbPaperSource.Dock")));
			this.m_cbPaperSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).Enabled = ((bool)(resources.GetObject("m_cbPaperSource.Enabled")));
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).Font = ((System.Drawing.Font)(resources.GetObject("m_cbPaperSource.Font")));
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cbPaperSource.ImeMode")));
			this.m_cbPaperSource.IntegralHeight = ((bool)(resources.GetObject("m_cbPaperSource.IntegralHeight")));
			this.m_cbPaperSource.ItemHeight = ((int)(resources.GetObject("m_cbPaperSource.ItemHeight")));
			this.m_cbPaperSource.Items.AddRange(new object[] {
																 ((object)(resources.GetObject("m_cbPaperSource.Items.Items")))});
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).Location = ((System.Drawing.Point)(resources.GetObject("m_cbPaperSource.Location")));
			this.m_cbPaperSource.MaxDropDownItems = ((int)(resources.GetObject("m_cbPaperSource.MaxDropDownItems")));
			this.m_cbPaperSource.MaxLength = ((int)(resources.GetObject("m_cbPaperSource.MaxLength")));
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).Name = "m_cbPaperSource";
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cbPaperSource.RightToLeft")));
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).Size = ((System.Drawing.Size)(resources.GetObject("m_cbPaperSource.Size")));
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).TabIndex = ((int)(resources.GetObject("m_cbPaperSource.TabIndex")));
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).Text = resources.GetString("m_cbPaperSource.Text");
			((System.Windows.Forms.Control)(this.m_cbPaperSource)).Visible = ((bool)(resources.GetObject("m_cbPaperSource.Visible")));
			this.m_cbPaperSource.DropDown += new System.EventHandler(this.OnShowPaperSources);
			this.m_cbPaperSource.SelectedIndexChanged += new System.EventHandler(this.OnPaperSourceChanged);
			// 
			// label6
			// 
			((System.Windows.Forms.Control)(this.label6)).AccessibleDescription = ((string)(resources.GetObject("label6.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.label6)).AccessibleName = ((string)(resources.GetObject("label6.AccessibleName")));
			((System.Windows.Forms.Control)(this.label6)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label6.Anchor")));
			this.label6.AutoSize = ((bool)(resources.GetObject("label6.AutoSize")));
			((System.Windows.Forms.Control)(this.label6)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label6.Dock")));
			((System.Windows.Forms.Control)(this.label6)).Enabled = ((bool)(resources.GetObject("label6.Enabled")));
			((System.Windows.Forms.Control)(this.label6)).Font = ((System.Drawing.Font)(resources.GetObject("label6.Font")));
			this.label6.Image = ((System.Drawing.Image)(resources.GetObject("label6.Image")));
			this.label6.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label6.ImageAlign")));
			this.label6.ImageIndex = ((int)(resources.GetObject("label6.ImageIndex")));
			this.label6.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label6.ImeMode")));
			((System.Windows.Forms.Control)(this.label6)).Location = ((System.Drawing.Point)(resources.GetObject("label6.Location")));
			((System.Windows.Forms.Control)(this.label6)).Name = "label6";
			((System.Windows.Forms.Control)(this.label6)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label6.RightToLeft")));
			((System.Windows.Forms.Control)(this.label6)).Size = ((System.Drawing.Size)(resources.GetObject("label6.Size")));
			((System.Windows.Forms.Control)(this.label6)).TabIndex = ((int)(resources.GetObject("label6.TabIndex")));
			((System.Windows.Forms.Control)(this.label6)).Text = resources.GetString("label6.Text");
			this.label6.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label6.TextAlign")));
			((System.Windows.Forms.Control)(this.label6)).Visible = ((bool)(resources.GetObject("label6.Visible")));
			// 
			// PrinterSettingsSheet
			// 
			((System.Windows.Forms.Control)(this)).AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			((System.Windows.Forms.Control)(this)).AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.m_cbPaperSource,
																		   this.label6,
																		   this.m_cbDuplex,
																		   this.label5,
																		   this.m_cbCollate,
																		   this.label4,
																		   this.m_gbOrientation,
																		   this.m_nudHeight,
																		   this.m_nudWidth,
																		   this.label3,
																		   this.label2,
																		   this.m_cbPaperSize,
																		   this.m_gbPreview,
																		   this.label1});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PrinterSettingsSheet";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.Load += new System.EventHandler(this.PrinterSettingsSheet_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_nudWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudHeight)).EndInit();
			this.m_gbOrientation.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region // event handlers

		/// <summary>
		/// Fills the paper list if needed, then selects the stored paper size, duplex, collation,
		/// source and orientation. Each selection raises the matching handler, which sets the
		/// fields.
		/// </summary>
		private void PrinterSettingsSheet_Load(object sender, System.EventArgs e)
		{
			if(!m_bPrintersLoaded)
				InitPrinterList();
			int index = 0;
			if(m_report.PageSettings.DefaultPaperSize)
				this.m_cbPaperSize.SelectedIndex = 0;
			else
			{
				PaperSize size = null;
				int count = this.m_cbPaperSize.Items.Count;
				
				// Finds the first PaperSize whose kind matches; custom sizes must also match by
				// name, and caption strings are skipped because the as-cast yields null.
				for(index = 0; index < count; index++)
				{
					size = this.m_cbPaperSize.Items[index] as PaperSize;
					if(size != null
						&& size.Kind == m_report.PageSettings.PaperKind
						&& (m_report.PageSettings.PaperKind != PaperKind.Custom
							|| size.PaperName == m_report.PageSettings.PaperName))
						break;
				}
				// If index reached count, the loop found no match.
				if(count != index)
				{
					// A stored custom size named like the localized custom caption maps onto the
					// custom entry, which takes the report's stored size in hundredths of an inch and
					// clears the name.
					if(	m_report.PageSettings.PaperKind == PaperKind.Custom
						&& Resources.Localizer.LookupString("CUSTOMPAPER", "Custom paper") == this.m_strPaperName)
					{
						// Example: a stored 8.5 by 11 inch page becomes 850 by 1100.
						size.Width = (int)(m_report.PageSettings.PaperWidth * 100);
						size.Height = (int)(m_report.PageSettings.PaperHeight * 100);
						this.m_strPaperName = "";
					}
					else
						this.m_strPaperName = size.PaperName;
					this.m_cbPaperSize.SelectedIndex = index;
				}
				else
				{
					// With no match, the sheet falls back to the printer default and marks the
					// report itself, outside Apply.
					this.m_cbPaperSize.SelectedIndex = 0;
					m_report.PageSettings.DefaultPaperSize = true;
				}
			}
			// The duplex list order is default, simplex, horizontal, vertical, so vertical maps to
			// 3 and horizontal to 2, matching OnDuplexChanged.
			index = 0;
			switch(m_report.PageSettings.Duplex)
			{
				case Duplex.Default:
					index = 0;
					break;
				case Duplex.Simplex:
					index = 1;
					break;
				case Duplex.Vertical:
					index = 3;
					break;
				case Duplex.Horizontal:
					index = 2;
					break;
			}
			this.m_cbDuplex.SelectedIndex = index;
			// Casts the stored value straight to an index, so the enum's values must match
			// OnCollateChanged: 0 default, 1 collate, 2 don't collate.
			this.m_cbCollate.SelectedIndex = (int)m_report.PageSettings.Collate;
			// Any failure while listing or matching sources is dropped, and the orientation below
			// is still restored.
			try
			{
				this.m_cbPaperSource.SelectedIndex = 0;
				InitPaperSources();
				if(!m_report.PageSettings.DefaultPaperSource)
				{
					// Selects the first PaperSource whose kind matches. For kind value 257 the
					// source name must match too, so several sources of that kind stay distinct.
					foreach(object ob in m_cbPaperSource.Items)
					{
						if(ob is PaperSource)
						{
							if(m_report.PageSettings.PaperSource == ((PaperSource)ob).Kind)
							{
								if((int)m_report.PageSettings.PaperSource == 257)//to show the custom source by the neme
								{
									if(m_report.PageSettings.PaperSourceName == ((PaperSource)ob).SourceName)
									{
										m_cbPaperSource.SelectedItem = ob;
										break;
									}
								}
								else
								{
									m_cbPaperSource.SelectedItem = ob;
									break;
								}
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				ex.GetType();
			}
			// Checking the stored button runs its handler, which returns at once when
			// m_orientation already holds that orientation.
			switch(m_report.PageSettings.Orientation)
			{
				case PageOrientation.Default:
					m_rbnDefault.Checked = true;
					break;
				case PageOrientation.Portrait:
					m_rbnPortrait.Checked = true;
					break;
				case PageOrientation.Landscape:
					m_rbnLandscape.Checked = true;
					break;
			}
		}

		/// <summary>
		/// CheckedChanged fires both for the button being cleared and for the one being set. Only
		/// the newly checked button whose orientation differs from m_orientation acts.
		/// </summary>
		private void OnDefaultChecked(object sender, System.EventArgs e)
		{
			if(m_orientation == PageOrientation.Default || !m_rbnDefault.Checked)
				return;
			Stream stream = this.GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Design.Dialogs.Printer.ico");
			if(stream != null)
			{
				Bitmap image = new Bitmap(stream);
				if(image != null)
					m_picPrinter.Image = image;
			}
			// Refreshes the number boxes for the new orientation with the flag raised, so the
			// shown values change without moving the paper selection.
			m_bUpdateOrient = true;
			m_orientation = PageOrientation.Default;
			InitSettingsEntries();
			m_bUpdateOrient = false;
		}

		/// <summary>
		/// Same steps as OnDefaultChecked, with the portrait icon and orientation.
		/// </summary>
		private void OnPortraitChecked(object sender, System.EventArgs e)
		{
			if(m_orientation == PageOrientation.Portrait || !m_rbnPortrait.Checked)
				return;
			Stream stream = this.GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Design.Dialogs.Portrait.ico");
			if(stream != null)
			{
				Bitmap image = new Bitmap(stream);
				if(image != null)
					m_picPrinter.Image = image;
			}
			m_bUpdateOrient = true;
			m_orientation = PageOrientation.Portrait;
			InitSettingsEntries();
			m_bUpdateOrient = false;
		}

		/// <summary>
		/// Same steps as the other orientation handlers, except that any failure is dropped.
		/// </summary>
		private void OnLandscapeChecked(object sender, System.EventArgs e)
		{
			try
			{
				if(m_orientation == PageOrientation.Landscape || !m_rbnLandscape.Checked)
					return;
				Stream stream = this.GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Design.Dialogs.Landscape.ico");

				if(stream != null)
				{
					Bitmap image = new Bitmap(stream);
					if(image != null)
						m_picPrinter.Image = image;
				}
				m_bUpdateOrient = true;
				m_orientation = PageOrientation.Landscape;
				InitSettingsEntries();
				m_bUpdateOrient = false;
			}
			catch(Exception ex)
			{
				ex.GetType();
			}
		}

		/// <summary>
		/// Shows the preview's page size, kept in inches, in the number boxes in the designer's
		/// units. It also sets the preview's landscape flag from m_orientation.
		/// </summary>
		private void InitSettingsEntries()
		{
			float width = m_pagePreview.PageWidth;
			float height = m_pagePreview.PageHeight;

			// Example: 8.5 by 11 inches shows as 21.59 by 27.94 in metric.
			if(m_designer.DesignUnits == MeasurementUnits.Metric)
			{
				width *= 2.54f;
				height *= 2.54f;
			}

			if(m_orientation == PageOrientation.Landscape)
				m_pagePreview.Landscape = true;
			else
				m_pagePreview.Landscape = false;

			// A value outside a box's Minimum or Maximum makes the assignment throw. The exception
			// is dropped, and any box not yet set keeps its old value.
			try
			{
				// Values are swapped only during an orientation refresh: a landscape page 8.5 wide
				// and 11 high then shows width 11 and height 8.5.
				if(m_bUpdateOrient && m_orientation == PageOrientation.Landscape)
				{
					m_nudWidth.Value = (decimal)(float)height;
					m_nudHeight.Value = (decimal)(float)width;
				}
				else
				{
					m_nudWidth.Value = (decimal)(float)width;
					m_nudHeight.Value = (decimal)(float)height;
				}
			}
			catch(Exception ex)
			{
				ex.GetType();
			}
		}

		/// <summary>
		/// Does nothing while the guard is raised, so selections made by the size handlers do not
		/// reset the preview.
		/// </summary>
		private void OnPaperSizeChanged(object sender, System.EventArgs e)
		{
			if(m_bChangingValues)
				return;
			try
			{
				PaperSize psize;
				// Only an exact PaperSize item carries dimensions. The caption string used when no
				// printer is found counts as the default.
				if(m_cbPaperSize.SelectedItem != null
					&& m_cbPaperSize.SelectedItem.GetType() == typeof(PaperSize))
				{
					psize = (PaperSize)m_cbPaperSize.SelectedItem;
					if(psize != null)
					{
						// Raises the guard so the number boxes' change events do not move the
						// selection to the custom entry while the boxes are refilled.
						m_bChangingValues = true;
						try
						{
							// PaperSize dimensions are in hundredths of an inch, so 850 by 1100
							// becomes 8.5 by 11.
							m_pagePreview.PageWidth = psize.Width / 100.0f;
							m_pagePreview.PageHeight = psize.Height / 100.0f;
							InitSettingsEntries();
						}
						catch(Exception ex)
						{
							MessageBox.Show(ex.ToString());
						}
						finally
						{
							m_bChangingValues = false;
						}
					}
					// Index 0 is the printer default even when it holds a PaperSize, so m_kind and
					// the name keep their last values. The width and height boxes are enabled only
					// for a non-default custom kind.
					if(m_cbPaperSize.SelectedIndex == 0)
						m_bDefault = true;
					else
					{
						psize = (PaperSize)m_cbPaperSize.SelectedItem;
						if(psize != null)
						{
							m_bDefault = false;
							m_kind = psize.Kind;
							m_strPaperName = psize.PaperName;
						}
						else
							m_bDefault = true;
					}
				}
				else
					m_bDefault = true;
				((Control)m_nudWidth).Enabled = !m_bDefault && m_kind == PaperKind.Custom;
				((Control)m_nudHeight).Enabled = !m_bDefault && m_kind == PaperKind.Custom;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Maps list positions to collate values. Any other index, such as -1 for no selection,
		/// leaves m_collate unchanged.
		/// </summary>
		private void OnCollateChanged(object sender, System.EventArgs e)
		{
			switch(m_cbCollate.SelectedIndex)
			{
				case 0:
					m_collate = PrinterCollate.Default;
					break;
				case 1:
					m_collate = PrinterCollate.Collate;
					break;
				case 2:
					m_collate = PrinterCollate.DontCollate;
					break;
			}
		}

		/// <summary>
		/// Maps list positions in the order default, simplex, horizontal, vertical; other indexes
		/// leave m_duplex unchanged.
		/// </summary>
		private void OnDuplexChanged(object sender, System.EventArgs e)
		{
			switch(m_cbDuplex.SelectedIndex)
			{
				case 0:
					m_duplex = Duplex.Default;
					break;
				case 1:
					m_duplex = Duplex.Simplex;
					break;
				case 2:
					m_duplex = Duplex.Horizontal;
					break;
				case 3:
					m_duplex = Duplex.Vertical;
					break;
			}
		}

		/// <summary>
		/// Index 0 is the printer-default caption. Other items are the printer's PaperSource
		/// objects, whose kind and, for kind value 257, name are kept for Apply.
		/// </summary>
		private void OnPaperSourceChanged(object sender, EventArgs e)
		{
			if(this.m_cbPaperSource.SelectedIndex == 0)
			{
				m_bDefSource = true;
				return;
			}
			if(this.m_cbPaperSource.SelectedItem is PaperSource)
			{
				m_bDefSource = false;
				m_source = ((PaperSource)m_cbPaperSource.SelectedItem).Kind;
				if((int)m_source == 257)
				{
					m_strPSource = ((PaperSource)m_cbPaperSource.SelectedItem).SourceName;
				}
				else
					m_strPSource = "";
			}
			else
				m_bDefSource = true;
		}
	
		/// <summary>
		/// Handles both value change and leaving the width box. It converts the value back to
		/// hundredths of an inch and writes it to the preview and to the selected PaperSize.
		/// </summary>
		private void OnSizeChanged(object sender, System.EventArgs e)
		{
			if(m_bChangingValues)
				return;
			m_bChangingValues = true;
			if(!m_bPrintersLoaded)
				InitPrinterList();
			int count = m_cbPaperSize.Items.Count - 1;
			if(count > -1)
			{
				// Outside an orientation refresh, a new width selects the last entry, which is the
				// custom paper size.
				if(!m_bUpdateOrient)
					m_cbPaperSize.SelectedIndex = count;
				PaperSize psize = m_cbPaperSize.SelectedItem as PaperSize;
				{
					float val;
					// In landscape the width box shows the page height, so it updates PageHeight.
					if(m_pagePreview.Landscape)
					{
						// Example: 21.59 cm gives 2159, and dividing by 2.54 gives 850, an 8.5
						// inch page. The cast truncates before the unit conversion.
						val = (int)(m_nudWidth.Value * 100);
						if(m_designer.DesignUnits == MeasurementUnits.Metric)
							val /= 2.54f;
						m_pagePreview.PageHeight = val / 100.0f;
						if(psize != null)
							psize.Height = (int)val;
					}
					else
					{
						val = (int)(m_nudWidth.Value * 100);
						if(m_designer.DesignUnits == MeasurementUnits.Metric)
							val /= 2.54f;
						m_pagePreview.PageWidth = val / 100.0f;
						if(psize != null)
							psize.Width = (int)val;
					}
				}
			}
			m_bChangingValues = false;
		}
	
		/// <summary>
		/// Mirrors OnSizeChanged for the height box; in landscape it sets the page width.
		/// </summary>
		private void OnHeightChanged(object sender, System.EventArgs e)
		{
			if(m_bChangingValues)
				return;
			m_bChangingValues = true;
			if(!m_bPrintersLoaded)
				InitPrinterList();
			int count = m_cbPaperSize.Items.Count - 1;
			if(count > -1)
			{
				if(!m_bUpdateOrient)
					m_cbPaperSize.SelectedIndex = count;
				PaperSize psize = null;
				if(m_cbPaperSize.SelectedItem is PaperSize)
					psize = (PaperSize)m_cbPaperSize.SelectedItem;
				float val;
				if(m_pagePreview.Landscape)
				{
					val = (int)(m_nudHeight.Value * 100);
					if(m_designer.DesignUnits == MeasurementUnits.Metric)
						val /= 2.54f;
					m_pagePreview.PageWidth = (float)val / 100.0f;
					if(psize != null)
						psize.Width = (int)val;
				}
				else
				{
					val = (int)(m_nudHeight.Value * 100);
					if(m_designer.DesignUnits == MeasurementUnits.Metric)
						val /= 2.54f;
					m_pagePreview.PageHeight = val / 100.0f;
					if(psize != null)
						psize.Height = (int)val;
				}
			}
			m_bChangingValues = false;
		}

		/// <summary>
		/// Returns the same preview as MiniPage.
		/// </summary>
		internal MiniPagePreview PagePreview
		{
			get {return m_pagePreview;}
		}

		#endregion

		#region // internal methods
		
		/// <summary>
		/// Builds the paper list once: a printer-default entry first, then the printer's sizes,
		/// then a custom entry last. The size handlers rely on the custom entry being last.
		/// </summary>
		private void InitPrinterList()
		{
			if(!m_bPrintersLoaded && m_designer != null)
			{
				Cursor.Current = Cursors.WaitCursor;
				string caption = Resources.Localizer.LookupString("PRINTERDEFAULT", "Printer Default");

				m_cbPaperSize.Items.Clear();
				m_cbPaperSize.DisplayMember = "PaperName";
				Printer m_printer = new Printer();
				// A missing name, or one starting with '<', leaves the default entry as a plain
				// string with no size.
				if(m_printer.PrinterName == null || m_printer.PrinterName.Length == 0 ||  m_printer.PrinterName[0] == '<')
				{
					m_cbPaperSize.Items.Add(caption);
				}
				else
				{
					// The default entry pairs the localized caption with the printer's default
					// paper dimensions.
					m_cbPaperSize.Items.Add(new PaperSize(caption,
						m_designer.Report.Document.Printer.DefaultPageSettings.PaperSize.Width,
						m_designer.Report.Document.Printer.DefaultPageSettings.PaperSize.Height));
					foreach(PaperSize size in m_designer.Report.Document.Printer.PrinterSettings.PaperSizes)
					{
						try
						{
							// Sizes with empty text and the Custom-kind size named ARCustomForm
							// are left out; a size that throws while being read is skipped.
							if(size.ToString().Length != 0)
							{
								if(size.PaperName != "ARCustomForm" || size.Kind != PaperKind.Custom )
									m_cbPaperSize.Items.Add(size);
							}
						}
						catch(Exception ex)
						{
							ex.GetType();
						}
					}
				}
				caption = Resources.Localizer.LookupString("CUSTOMPAPER", "Custom paper");
				// The custom entry starts at 850 by 1100 hundredths, 8.5 by 11 inches, and the
				// size handlers edit it in place.
				m_cbPaperSize.Items.Add(new System.Drawing.Printing.PaperSize(caption, 850,1100));
				// Selects the default entry; OnPaperSizeChanged acts on this unless the guard is
				// raised.
				m_cbPaperSize.SelectedIndex = 0;
				Cursor.Current = Cursors.Default;
				m_bPrintersLoaded = true;
			}
		}

		/// <summary>
		/// Builds the source list once: the printer-default caption at index 0, then every source
		/// of the report document's printer, shown by SourceName.
		/// </summary>
		private void InitPaperSources()
		{
			if(!m_bPSourcesLoaded && this.m_designer != null)
			{
				Cursor.Current = Cursors.WaitCursor;

				this.m_cbPaperSource.Items.Clear();

				string caption = Resources.Localizer.LookupString("PRINTERDEFAULT", "Printer Default");
				this.m_cbPaperSource.Items.Add(caption);

				foreach(PaperSource source in m_designer.Report.Document.Printer.PrinterSettings.PaperSources)
				{
					m_cbPaperSource.Items.Add(source);
				}
				m_cbPaperSource.DisplayMember = "SourceName";

				m_bPSourcesLoaded = true;
				this.m_cbPaperSource.SelectedIndex = 0;
				Cursor.Current = Cursors.Default;
			}
		}
		#endregion

		/// <summary>
		/// Opening the drop-down builds the paper list on first use.
		/// </summary>
		private void OnShowPaperSizes(object sender, EventArgs e)
		{
			this.InitPrinterList();
		}

		private void OnShowPaperSources(object sender, EventArgs e)
		{
			InitPaperSources();
		}

		/// <summary>
		/// Applies the dialog settings to the report's page settings.
		/// </summary>
		/// <returns>Always returns true.</returns>
		public bool Apply()
		{
			PageSettings settings = m_designer.Report.PageSettings;
			settings.Orientation = m_orientation;
			settings.Collate = m_collate;
			settings.Duplex = m_duplex;
			settings.DefaultPaperSource = m_bDefSource;
			// Source kind is written only for a specific source, and the source name only for the
			// custom kind.
			if(!m_bDefSource)
			{
				settings.PaperSource = m_source;
				if(m_source == PaperSourceKind.Custom)
					settings.PaperSourceName = m_strPSource;
			}
			// Width, height and name come from the preview and fields only for a custom kind;
			// other kinds are defined by the kind alone.
			settings.DefaultPaperSize = m_bDefault;
			if(!m_bDefault)
			{
				settings.PaperKind = m_kind;
				if(m_kind == PaperKind.Custom)
				{
					settings.PaperWidth = m_pagePreview.PageWidth;
					settings.PaperHeight = m_pagePreview.PageHeight;
					settings.PaperName = m_strPaperName;
				}
			}
			return true;
		}
	}
}

/*
 * Edits a report's printer page settings: paper size, custom width and height, orientation,
 * collation, duplex and paper source. The constructor copies the report's PageSettings into
 * private fields and into a MiniPagePreview, which holds the paper size in inches. The Load
 * handler fills the combo boxes from the printer's lists and selects the entries that match the
 * report. The printer lists are built once each by UpdateCacheAllPaperSizes and
 * UpdateCacheAllPaperSources. Event handlers keep the fields and the preview in step while the
 * user edits, and bNumericEventLock stops the size handlers from feeding back into each other.
 * ApplyToReport then builds a new PageSettings from the fields and sets it on the report through
 * its property descriptor.
 */
namespace DataDynamics.ActiveReports.Design.Dialogs
{
	#region Using directives

	using System;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.ComponentModel;
	using System.IO;
	using System.Resources;
	using System.Windows.Forms;

	using DataDynamics.ActiveReports.Document;

	using PageSettings = DataDynamics.ActiveReports.PageSettings;

	#endregion

	/// <summary>
	/// Printer page settings sheet of the report designer.
	/// </summary>
	internal class PrinterSettingsSheet : UserControl
	{
		#region Constants

		/// <summary>
		/// UpdateCacheAllPaperSizes compares the printer name with this text; a printer reporting
		/// it is treated as having no printer, and only the default entry is listed.
		/// </summary>
		const string ErrorNoDefaultPrinter = "Default printer is not set.";
		/// <summary>
		/// PaperSize measures in hundredths of an inch and the preview in inches, so sizes are
		/// divided or multiplied by this: 850 becomes 8.5 and back.
		/// </summary>
		const float Hundredth = 100.0f;
		#endregion 

		#region Private Data Members

		/// <summary>
		/// paperKind and paperName together identify the chosen size; isCurrentSelectedCustomPaper
		/// needs Custom kind and a name equal to customPaperSize.
		/// </summary>
		private PaperKind paperKind;
		private PageOrientation pageOrientation;
		private PageSettings.PrinterCollate collate;
		private Duplex duplex;
		private PaperSourceKind paperSource;
 
		private string paperName = null;
		private string customPaperSize = null;
		private string defaultPaperSize = null;
		private string paperSourceName;

		/// <summary>
		/// True if the report is using printer's default settings
		/// </summary>
		private bool bDefaultPaperSize = false;

		/// <summary>
		/// Report whose page settings are edited
		/// </summary>
		private ActiveReport3 report=null;
		/// <summary>
		/// When true, ApplyToReport ignores paperSource and paperSourceName.
		/// </summary>
		private bool bDefaultPaperSource = false;

		// cache printer settings to prevent multiple access to the report for them
		private bool bCacheSettings = false;
		/// <summary>
		/// Set while code itself changes the size values, so the handlers those changes raise
		/// return at once instead of writing back.
		/// </summary>
		private bool bNumericEventLock = false;
		/// <summary>
		/// True once the paper size list is built; later calls keep the list and its edited custom
		/// entry.
		/// </summary>
		private bool bSizesCache = false;

		/// <summary>
		/// Holds the paper size in portrait terms; the numeric boxes show width and height swapped
		/// when the orientation is landscape.
		/// </summary>
		private MiniPagePreview m_pagePreview;
		private Label label1;
		private GroupBox m_gbPreview;
		private ComboBox m_cbPaperSize;
		private Label label2;
		private Label label3;
		private NumericUpDown m_nudWidth;
		private NumericUpDown m_nudHeight;
		private GroupBox m_gbOrientation;
		private RadioButton m_rbnDefault;
		private RadioButton m_rbnPortrait;
		private RadioButton m_rbnLandscape;
		private PictureBox m_picPrinter;
		private Label label4;
		private Label label5;
		private Label label6;
		private ComboBox m_cbCollate;
		private ComboBox m_cbDuplex;
		private ComboBox m_cbPaperSource;
		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor of the ActiveReports printer settings dialog window.
		/// </summary>
		/// <param name="report">ActiveReport user is editing</param>
		public PrinterSettingsSheet(ActiveReport3 report)
		{
			// Required for designer support.
			InitializeComponent();

			// keep the report to set it's page settings
			this.report = report;

			// get page settings of the report 
			PageSettings settings = this.report.PageSettings;

			// line on which current page is depicted initialize
			m_pagePreview = new MiniPagePreview();
			// Created here rather than in InitializeComponent, so its layout is fixed in code and
			// it is added to m_gbPreview by hand.
			m_pagePreview.Location = new System.Drawing.Point(8, 16);
			
			// set all mirrored margins according to the loaded report
			m_pagePreview.MirroredMargins = settings.MirrorMargins;
			m_pagePreview.Name = "m_pagePreview";
			m_pagePreview.Size = new System.Drawing.Size(144, 138);
			m_pagePreview.TabIndex = 12;
			m_pagePreview.TabStop = false;
			// if landscape then mirror picture
			m_pagePreview.Landscape= settings.Orientation == PageOrientation.Landscape;
			m_gbPreview.Controls.Add(m_pagePreview);
		
			// check if report page gutter is set
			try
			{
				// set gutter offset for the prewiev
				m_pagePreview.Gutter = settings.Gutter;
			}
			catch(Exception)
			{
			}

			// set default paper size messages 
			customPaperSize  = Resources.DesignerSettings.GetString("CUSTOMPAPER","Custom paper");
			// This label is the first entry of both the paper size list and the paper source list,
			// and index 0 of each means "use the printer default".
			defaultPaperSize = Resources.DesignerSettings.GetString("PRINTERDEFAULT","Printer Default");

			// set all variables according to the loaded report
			this.pageOrientation = settings.Orientation;
			this.bDefaultPaperSize = settings.DefaultPaperSize;
			paperKind = settings.PaperKind;
			// The preview size must be set before fillParameters, which reads it to fill the
			// numeric boxes.
			this.m_pagePreview.PaperWidth  = settings.PaperWidth;
			this.m_pagePreview.PaperHeight = settings.PaperHeight;

			// fill all values with loaded report values
			fillParameters();

			this.paperName = settings.PaperName;
			this.collate = settings.Collate;
			this.duplex = settings.Duplex;
			this.bDefaultPaperSource = settings.DefaultPaperSource;

			// process paper source
			if(!this.bDefaultPaperSource)
			{
				// When the report uses the default source, paperSource keeps its enum default and
				// paperSourceName stays null.
				paperSource = settings.PaperSource;

				if(this.paperSource==PaperSourceKind.Custom)
				{
					this.paperSourceName = settings.PaperSourceName;
				}
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Dispose the container components
		/// </summary>
		/// <param name="disposing">Dispose managed resources or not</param>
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

		#endregion 
				
		#region Private Methods

		#region Navitave Code

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{	  
			ResourceManager resources = new System.Resources.ResourceManager(typeof(PrinterSettingsSheet));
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
			// m_cbPaperSize
			// 
			this.m_cbPaperSize.AccessibleDescription = resources.GetString("m_cbPaperSize.AccessibleDescription");
			this.m_cbPaperSize.AccessibleName = resources.GetString("m_cbPaperSize.AccessibleName");
			this.m_cbPaperSize.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cbPaperSize.Anchor")));
			this.m_cbPaperSize.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbPaperSize.BackgroundImage")));
			this.m_cbPaperSize.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cbPaperSize.Dock")));
			this.m_cbPaperSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbPaperSize.Enabled = ((bool)(resources.GetObject("m_cbPaperSize.Enabled")));
			this.m_cbPaperSize.Font = ((System.Drawing.Font)(resources.GetObject("m_cbPaperSize.Font")));
			this.m_cbPaperSize.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cbPaperSize.ImeMode")));
			this.m_cbPaperSize.IntegralHeight = ((bool)(resources.GetObject("m_cbPaperSize.IntegralHeight")));
			this.m_cbPaperSize.ItemHeight = ((int)(resources.GetObject("m_cbPaperSize.ItemHeight")));
			this.m_cbPaperSize.Items.AddRange(new object[] {
															resources.GetString("m_cbPaperSize.Items")});
			this.m_cbPaperSize.Location = ((System.Drawing.Point)(resources.GetObject("m_cbPaperSize.Location")));
			this.m_cbPaperSize.MaxDropDownItems = ((int)(resources.GetObject("m_cbPaperSize.MaxDropDownItems")));
			this.m_cbPaperSize.MaxLength = ((int)(resources.GetObject("m_cbPaperSize.MaxLength")));
			this.m_cbPaperSize.Name = "m_cbPaperSize";
			this.m_cbPaperSize.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cbPaperSize.RightToLeft")));
			this.m_cbPaperSize.Size = ((System.Drawing.Size)(resources.GetObject("m_cbPaperSize.Size")));
			this.m_cbPaperSize.TabIndex = ((int)(resources.GetObject("m_cbPaperSize.TabIndex")));
			this.m_cbPaperSize.Text = resources.GetString("m_cbPaperSize.Text");
			this.m_cbPaperSize.Visible = ((bool)(resources.GetObject("m_cbPaperSize.Visible")));
			this.m_cbPaperSize.DropDown += new System.EventHandler(this.ComboBoxPaperSizeDropDown);
			this.m_cbPaperSize.SelectedIndexChanged += new System.EventHandler(this.m_cbPaperSize_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AccessibleDescription = resources.GetString("label2.AccessibleDescription");
			this.label2.AccessibleName = resources.GetString("label2.AccessibleName");
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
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
			// label3
			// 
			this.label3.AccessibleDescription = resources.GetString("label3.AccessibleDescription");
			this.label3.AccessibleName = resources.GetString("label3.AccessibleName");
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label3.Anchor")));
			this.label3.AutoSize = ((bool)(resources.GetObject("label3.AutoSize")));
			this.label3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label3.Dock")));
			this.label3.Enabled = ((bool)(resources.GetObject("label3.Enabled")));
			this.label3.Font = ((System.Drawing.Font)(resources.GetObject("label3.Font")));
			this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
			this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.ImageAlign")));
			this.label3.ImageIndex = ((int)(resources.GetObject("label3.ImageIndex")));
			this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label3.ImeMode")));
			this.label3.Location = ((System.Drawing.Point)(resources.GetObject("label3.Location")));
			this.label3.Name = "label3";
			this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label3.RightToLeft")));
			this.label3.Size = ((System.Drawing.Size)(resources.GetObject("label3.Size")));
			this.label3.TabIndex = ((int)(resources.GetObject("label3.TabIndex")));
			this.label3.Text = resources.GetString("label3.Text");
			this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.TextAlign")));
			this.label3.Visible = ((bool)(resources.GetObject("label3.Visible")));
			// 
			// m_nudWidth
			// 
			this.m_nudWidth.AccessibleDescription = resources.GetString("m_nudWidth.AccessibleDescription");
			this.m_nudWidth.AccessibleName = resources.GetString("m_nudWidth.AccessibleName");
			this.m_nudWidth.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_nudWidth.Anchor")));
			this.m_nudWidth.DecimalPlaces = 2;
			this.m_nudWidth.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_nudWidth.Dock")));
			this.m_nudWidth.Enabled = ((bool)(resources.GetObject("m_nudWidth.Enabled")));
			this.m_nudWidth.Font = ((System.Drawing.Font)(resources.GetObject("m_nudWidth.Font")));
			this.m_nudWidth.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_nudWidth.ImeMode")));
			this.m_nudWidth.Increment = new System.Decimal(new int[] {
																		 1,
																		 0,
																		 0,
																		 131072});
			this.m_nudWidth.Location = ((System.Drawing.Point)(resources.GetObject("m_nudWidth.Location")));
			this.m_nudWidth.Maximum = new System.Decimal(new int[] {
																	   10000,
																	   0,
																	   0,
																	   0});
			this.m_nudWidth.Name = "m_nudWidth";
			this.m_nudWidth.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_nudWidth.RightToLeft")));
			this.m_nudWidth.Size = ((System.Drawing.Size)(resources.GetObject("m_nudWidth.Size")));
			this.m_nudWidth.TabIndex = ((int)(resources.GetObject("m_nudWidth.TabIndex")));
			this.m_nudWidth.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_nudWidth.TextAlign")));
			this.m_nudWidth.ThousandsSeparator = ((bool)(resources.GetObject("m_nudWidth.ThousandsSeparator")));
			this.m_nudWidth.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_nudWidth.UpDownAlign")));
			this.m_nudWidth.Value = new System.Decimal(new int[] {
																	 85,
																	 0,
																	 0,
																	 65536});
			this.m_nudWidth.Visible = ((bool)(resources.GetObject("m_nudWidth.Visible")));
			this.m_nudWidth.ValueChanged += new System.EventHandler(this.m_eventHandlerPageWidthChanged);
			this.m_nudWidth.Leave += new System.EventHandler(this.m_eventHandlerPageWidthChanged);
			// 
			// m_nudHeight
			// 
			this.m_nudHeight.AccessibleDescription = resources.GetString("m_nudHeight.AccessibleDescription");
			this.m_nudHeight.AccessibleName = resources.GetString("m_nudHeight.AccessibleName");
			this.m_nudHeight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_nudHeight.Anchor")));
			this.m_nudHeight.DecimalPlaces = 2;
			this.m_nudHeight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_nudHeight.Dock")));
			this.m_nudHeight.Enabled = ((bool)(resources.GetObject("m_nudHeight.Enabled")));
			this.m_nudHeight.Font = ((System.Drawing.Font)(resources.GetObject("m_nudHeight.Font")));
			this.m_nudHeight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_nudHeight.ImeMode")));
			this.m_nudHeight.Increment = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  131072});
			this.m_nudHeight.Location = ((System.Drawing.Point)(resources.GetObject("m_nudHeight.Location")));
			this.m_nudHeight.Maximum = new System.Decimal(new int[] {
																		10000,
																		0,
																		0,
																		0});
			this.m_nudHeight.Name = "m_nudHeight";
			this.m_nudHeight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_nudHeight.RightToLeft")));
			this.m_nudHeight.Size = ((System.Drawing.Size)(resources.GetObject("m_nudHeight.Size")));
			this.m_nudHeight.TabIndex = ((int)(resources.GetObject("m_nudHeight.TabIndex")));
			this.m_nudHeight.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_nudHeight.TextAlign")));
			this.m_nudHeight.ThousandsSeparator = ((bool)(resources.GetObject("m_nudHeight.ThousandsSeparator")));
			this.m_nudHeight.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_nudHeight.UpDownAlign")));
			this.m_nudHeight.Value = new System.Decimal(new int[] {
																	  11,
																	  0,
																	  0,
																	  0});
			this.m_nudHeight.Visible = ((bool)(resources.GetObject("m_nudHeight.Visible")));
			this.m_nudHeight.ValueChanged += new System.EventHandler(this.m_eventHandlerPageHeightChanged);
			this.m_nudHeight.Leave += new System.EventHandler(this.m_eventHandlerPageHeightChanged);
			// 
			// m_gbOrientation
			// 
			this.m_gbOrientation.AccessibleDescription = resources.GetString("m_gbOrientation.AccessibleDescription");
			this.m_gbOrientation.AccessibleName = resources.GetString("m_gbOrientation.AccessibleName");
			this.m_gbOrientation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_gbOrientation.Anchor")));
			this.m_gbOrientation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_gbOrientation.BackgroundImage")));
			this.m_gbOrientation.Controls.Add(this.m_picPrinter);
			this.m_gbOrientation.Controls.Add(this.m_rbnLandscape);
			this.m_gbOrientation.Controls.Add(this.m_rbnPortrait);
			this.m_gbOrientation.Controls.Add(this.m_rbnDefault);
			this.m_gbOrientation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_gbOrientation.Dock")));
			this.m_gbOrientation.Enabled = ((bool)(resources.GetObject("m_gbOrientation.Enabled")));
			this.m_gbOrientation.Font = ((System.Drawing.Font)(resources.GetObject("m_gbOrientation.Font")));
			this.m_gbOrientation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_gbOrientation.ImeMode")));
			this.m_gbOrientation.Location = ((System.Drawing.Point)(resources.GetObject("m_gbOrientation.Location")));
			this.m_gbOrientation.Name = "m_gbOrientation";
			this.m_gbOrientation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_gbOrientation.RightToLeft")));
			this.m_gbOrientation.Size = ((System.Drawing.Size)(resources.GetObject("m_gbOrientation.Size")));
			this.m_gbOrientation.TabIndex = ((int)(resources.GetObject("m_gbOrientation.TabIndex")));
			this.m_gbOrientation.TabStop = false;
			this.m_gbOrientation.Text = resources.GetString("m_gbOrientation.Text");
			this.m_gbOrientation.Visible = ((bool)(resources.GetObject("m_gbOrientation.Visible")));
			// 
			// m_picPrinter
			// 
			this.m_picPrinter.AccessibleDescription = resources.GetString("m_picPrinter.AccessibleDescription");
			this.m_picPrinter.AccessibleName = resources.GetString("m_picPrinter.AccessibleName");
			this.m_picPrinter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_picPrinter.Anchor")));
			this.m_picPrinter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_picPrinter.BackgroundImage")));
			this.m_picPrinter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_picPrinter.Dock")));
			this.m_picPrinter.Enabled = ((bool)(resources.GetObject("m_picPrinter.Enabled")));
			this.m_picPrinter.Font = ((System.Drawing.Font)(resources.GetObject("m_picPrinter.Font")));
			this.m_picPrinter.Image = ((System.Drawing.Image)(resources.GetObject("m_picPrinter.Image")));
			this.m_picPrinter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_picPrinter.ImeMode")));
			this.m_picPrinter.Location = ((System.Drawing.Point)(resources.GetObject("m_picPrinter.Location")));
			this.m_picPrinter.Name = "m_picPrinter";
			this.m_picPrinter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_picPrinter.RightToLeft")));
			this.m_picPrinter.Size = ((System.Drawing.Size)(resources.GetObject("m_picPrinter.Size")));
			this.m_picPrinter.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_picPrinter.SizeMode")));
			this.m_picPrinter.TabIndex = ((int)(resources.GetObject("m_picPrinter.TabIndex")));
			this.m_picPrinter.TabStop = false;
			this.m_picPrinter.Text = resources.GetString("m_picPrinter.Text");
			this.m_picPrinter.Visible = ((bool)(resources.GetObject("m_picPrinter.Visible")));
			// 
			// m_rbnLandscape
			// 
			this.m_rbnLandscape.AccessibleDescription = resources.GetString("m_rbnLandscape.AccessibleDescription");
			this.m_rbnLandscape.AccessibleName = resources.GetString("m_rbnLandscape.AccessibleName");
			this.m_rbnLandscape.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_rbnLandscape.Anchor")));
			this.m_rbnLandscape.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_rbnLandscape.Appearance")));
			this.m_rbnLandscape.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_rbnLandscape.BackgroundImage")));
			this.m_rbnLandscape.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnLandscape.CheckAlign")));
			this.m_rbnLandscape.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_rbnLandscape.Dock")));
			this.m_rbnLandscape.Enabled = ((bool)(resources.GetObject("m_rbnLandscape.Enabled")));
			this.m_rbnLandscape.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_rbnLandscape.FlatStyle")));
			this.m_rbnLandscape.Font = ((System.Drawing.Font)(resources.GetObject("m_rbnLandscape.Font")));
			this.m_rbnLandscape.Image = ((System.Drawing.Image)(resources.GetObject("m_rbnLandscape.Image")));
			this.m_rbnLandscape.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnLandscape.ImageAlign")));
			this.m_rbnLandscape.ImageIndex = ((int)(resources.GetObject("m_rbnLandscape.ImageIndex")));
			this.m_rbnLandscape.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_rbnLandscape.ImeMode")));
			this.m_rbnLandscape.Location = ((System.Drawing.Point)(resources.GetObject("m_rbnLandscape.Location")));
			this.m_rbnLandscape.Name = "m_rbnLandscape";
			this.m_rbnLandscape.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_rbnLandscape.RightToLeft")));
			this.m_rbnLandscape.Size = ((System.Drawing.Size)(resources.GetObject("m_rbnLandscape.Size")));
			this.m_rbnLandscape.TabIndex = ((int)(resources.GetObject("m_rbnLandscape.TabIndex")));
			this.m_rbnLandscape.Text = resources.GetString("m_rbnLandscape.Text");
			this.m_rbnLandscape.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnLandscape.TextAlign")));
			this.m_rbnLandscape.Visible = ((bool)(resources.GetObject("m_rbnLandscape.Visible")));
			this.m_rbnLandscape.CheckedChanged += new System.EventHandler(this.m_eventHandlerRbnLandscapeCheckedChanged);
			// 
			// m_rbnPortrait
			// 
			this.m_rbnPortrait.AccessibleDescription = resources.GetString("m_rbnPortrait.AccessibleDescription");
			this.m_rbnPortrait.AccessibleName = resources.GetString("m_rbnPortrait.AccessibleName");
			this.m_rbnPortrait.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_rbnPortrait.Anchor")));
			this.m_rbnPortrait.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_rbnPortrait.Appearance")));
			this.m_rbnPortrait.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_rbnPortrait.BackgroundImage")));
			this.m_rbnPortrait.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnPortrait.CheckAlign")));
			this.m_rbnPortrait.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_rbnPortrait.Dock")));
			this.m_rbnPortrait.Enabled = ((bool)(resources.GetObject("m_rbnPortrait.Enabled")));
			this.m_rbnPortrait.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_rbnPortrait.FlatStyle")));
			this.m_rbnPortrait.Font = ((System.Drawing.Font)(resources.GetObject("m_rbnPortrait.Font")));
			this.m_rbnPortrait.Image = ((System.Drawing.Image)(resources.GetObject("m_rbnPortrait.Image")));
			this.m_rbnPortrait.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnPortrait.ImageAlign")));
			this.m_rbnPortrait.ImageIndex = ((int)(resources.GetObject("m_rbnPortrait.ImageIndex")));
			this.m_rbnPortrait.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_rbnPortrait.ImeMode")));
			this.m_rbnPortrait.Location = ((System.Drawing.Point)(resources.GetObject("m_rbnPortrait.Location")));
			this.m_rbnPortrait.Name = "m_rbnPortrait";
			this.m_rbnPortrait.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_rbnPortrait.RightToLeft")));
			this.m_rbnPortrait.Size = ((System.Drawing.Size)(resources.GetObject("m_rbnPortrait.Size")));
			this.m_rbnPortrait.TabIndex = ((int)(resources.GetObject("m_rbnPortrait.TabIndex")));
			this.m_rbnPortrait.Text = resources.GetString("m_rbnPortrait.Text");
			this.m_rbnPortrait.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnPortrait.TextAlign")));
			this.m_rbnPortrait.Visible = ((bool)(resources.GetObject("m_rbnPortrait.Visible")));
			this.m_rbnPortrait.CheckedChanged += new System.EventHandler(this.m_eventHandlerRbnPortraitCheckedChanged);
			// 
			// m_rbnDefault
			// 
			this.m_rbnDefault.AccessibleDescription = resources.GetString("m_rbnDefault.AccessibleDescription");
			this.m_rbnDefault.AccessibleName = resources.GetString("m_rbnDefault.AccessibleName");
			this.m_rbnDefault.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_rbnDefault.Anchor")));
			this.m_rbnDefault.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_rbnDefault.Appearance")));
			this.m_rbnDefault.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_rbnDefault.BackgroundImage")));
			this.m_rbnDefault.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnDefault.CheckAlign")));
			this.m_rbnDefault.Checked = true;
			this.m_rbnDefault.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_rbnDefault.Dock")));
			this.m_rbnDefault.Enabled = ((bool)(resources.GetObject("m_rbnDefault.Enabled")));
			this.m_rbnDefault.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_rbnDefault.FlatStyle")));
			this.m_rbnDefault.Font = ((System.Drawing.Font)(resources.GetObject("m_rbnDefault.Font")));
			this.m_rbnDefault.Image = ((System.Drawing.Image)(resources.GetObject("m_rbnDefault.Image")));
			this.m_rbnDefault.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnDefault.ImageAlign")));
			this.m_rbnDefault.ImageIndex = ((int)(resources.GetObject("m_rbnDefault.ImageIndex")));
			this.m_rbnDefault.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_rbnDefault.ImeMode")));
			this.m_rbnDefault.Location = ((System.Drawing.Point)(resources.GetObject("m_rbnDefault.Location")));
			this.m_rbnDefault.Name = "m_rbnDefault";
			this.m_rbnDefault.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_rbnDefault.RightToLeft")));
			this.m_rbnDefault.Size = ((System.Drawing.Size)(resources.GetObject("m_rbnDefault.Size")));
			this.m_rbnDefault.TabIndex = ((int)(resources.GetObject("m_rbnDefault.TabIndex")));
			this.m_rbnDefault.TabStop = true;
			this.m_rbnDefault.Text = resources.GetString("m_rbnDefault.Text");
			this.m_rbnDefault.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbnDefault.TextAlign")));
			this.m_rbnDefault.Visible = ((bool)(resources.GetObject("m_rbnDefault.Visible")));
			this.m_rbnDefault.CheckedChanged += new System.EventHandler(this.m_eventHandlerAnyCheckedChanged);
			// 
			// m_cbCollate
			// 
			this.m_cbCollate.AccessibleDescription = resources.GetString("m_cbCollate.AccessibleDescription");
			this.m_cbCollate.AccessibleName = resources.GetString("m_cbCollate.AccessibleName");
			this.m_cbCollate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cbCollate.Anchor")));
			this.m_cbCollate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbCollate.BackgroundImage")));
			this.m_cbCollate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cbCollate.Dock")));
			this.m_cbCollate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbCollate.Enabled = ((bool)(resources.GetObject("m_cbCollate.Enabled")));
			this.m_cbCollate.Font = ((System.Drawing.Font)(resources.GetObject("m_cbCollate.Font")));
			this.m_cbCollate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cbCollate.ImeMode")));
			this.m_cbCollate.IntegralHeight = ((bool)(resources.GetObject("m_cbCollate.IntegralHeight")));
			this.m_cbCollate.ItemHeight = ((int)(resources.GetObject("m_cbCollate.ItemHeight")));
			this.m_cbCollate.Items.AddRange(new object[] {
															 resources.GetString("m_cbCollate.Items"),
															 resources.GetString("m_cbCollate.Items1"),
															 resources.GetString("m_cbCollate.Items2")});
			this.m_cbCollate.Location = ((System.Drawing.Point)(resources.GetObject("m_cbCollate.Location")));
			this.m_cbCollate.MaxDropDownItems = ((int)(resources.GetObject("m_cbCollate.MaxDropDownItems")));
			this.m_cbCollate.MaxLength = ((int)(resources.GetObject("m_cbCollate.MaxLength")));
			this.m_cbCollate.Name = "m_cbCollate";
			this.m_cbCollate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cbCollate.RightToLeft")));
			this.m_cbCollate.Size = ((System.Drawing.Size)(resources.GetObject("m_cbCollate.Size")));
			this.m_cbCollate.TabIndex = ((int)(resources.GetObject("m_cbCollate.TabIndex")));
			this.m_cbCollate.Text = resources.GetString("m_cbCollate.Text");
			this.m_cbCollate.Visible = ((bool)(resources.GetObject("m_cbCollate.Visible")));
			this.m_cbCollate.SelectedIndexChanged += new System.EventHandler(this.m_cbCollate_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AccessibleDescription = resources.GetString("label4.AccessibleDescription");
			this.label4.AccessibleName = resources.GetString("label4.AccessibleName");
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label4.Anchor")));
			this.label4.AutoSize = ((bool)(resources.GetObject("label4.AutoSize")));
			this.label4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label4.Dock")));
			this.label4.Enabled = ((bool)(resources.GetObject("label4.Enabled")));
			this.label4.Font = ((System.Drawing.Font)(resources.GetObject("label4.Font")));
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
			// m_cbDuplex
			// 
			this.m_cbDuplex.AccessibleDescription = resources.GetString("m_cbDuplex.AccessibleDescription");
			this.m_cbDuplex.AccessibleName = resources.GetString("m_cbDuplex.AccessibleName");
			this.m_cbDuplex.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cbDuplex.Anchor")));
			this.m_cbDuplex.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbDuplex.BackgroundImage")));
			this.m_cbDuplex.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cbDuplex.Dock")));
			this.m_cbDuplex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbDuplex.Enabled = ((bool)(resources.GetObject("m_cbDuplex.Enabled")));
			this.m_cbDuplex.Font = ((System.Drawing.Font)(resources.GetObject("m_cbDuplex.Font")));
			this.m_cbDuplex.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cbDuplex.ImeMode")));
			this.m_cbDuplex.IntegralHeight = ((bool)(resources.GetObject("m_cbDuplex.IntegralHeight")));
			this.m_cbDuplex.ItemHeight = ((int)(resources.GetObject("m_cbDuplex.ItemHeight")));
			this.m_cbDuplex.Items.AddRange(new object[] {
															resources.GetString("m_cbDuplex.Items"),
															resources.GetString("m_cbDuplex.Items1"),
															resources.GetString("m_cbDuplex.Items2"),
															resources.GetString("m_cbDuplex.Items3")});
			this.m_cbDuplex.Location = ((System.Drawing.Point)(resources.GetObject("m_cbDuplex.Location")));
			this.m_cbDuplex.MaxDropDownItems = ((int)(resources.GetObject("m_cbDuplex.MaxDropDownItems")));
			this.m_cbDuplex.MaxLength = ((int)(resources.GetObject("m_cbDuplex.MaxLength")));
			this.m_cbDuplex.Name = "m_cbDuplex";
			this.m_cbDuplex.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cbDuplex.RightToLeft")));
			this.m_cbDuplex.Size = ((System.Drawing.Size)(resources.GetObject("m_cbDuplex.Size")));
			this.m_cbDuplex.TabIndex = ((int)(resources.GetObject("m_cbDuplex.TabIndex")));
			this.m_cbDuplex.Text = resources.GetString("m_cbDuplex.Text");
			this.m_cbDuplex.Visible = ((bool)(resources.GetObject("m_cbDuplex.Visible")));
			this.m_cbDuplex.SelectedIndexChanged += new System.EventHandler(this.m_cbDuplex_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.AccessibleDescription = resources.GetString("label5.AccessibleDescription");
			this.label5.AccessibleName = resources.GetString("label5.AccessibleName");
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label5.Anchor")));
			this.label5.AutoSize = ((bool)(resources.GetObject("label5.AutoSize")));
			this.label5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label5.Dock")));
			this.label5.Enabled = ((bool)(resources.GetObject("label5.Enabled")));
			this.label5.Font = ((System.Drawing.Font)(resources.GetObject("label5.Font")));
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
			// m_cbPaperSource
			// 
			this.m_cbPaperSource.AccessibleDescription = resources.GetString("m_cbPaperSource.AccessibleDescription");
			this.m_cbPaperSource.AccessibleName = resources.GetString("m_cbPaperSource.AccessibleName");
			this.m_cbPaperSource.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cbPaperSource.Anchor")));
			this.m_cbPaperSource.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbPaperSource.BackgroundImage")));
			this.m_cbPaperSource.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cbPaperSource.Dock")));
			this.m_cbPaperSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbPaperSource.Enabled = ((bool)(resources.GetObject("m_cbPaperSource.Enabled")));
			this.m_cbPaperSource.Font = ((System.Drawing.Font)(resources.GetObject("m_cbPaperSource.Font")));
			this.m_cbPaperSource.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cbPaperSource.ImeMode")));
			this.m_cbPaperSource.IntegralHeight = ((bool)(resources.GetObject("m_cbPaperSource.IntegralHeight")));
			this.m_cbPaperSource.ItemHeight = ((int)(resources.GetObject("m_cbPaperSource.ItemHeight")));
			this.m_cbPaperSource.Items.AddRange(new object[] {
																 resources.GetString("m_cbPaperSource.Items")});
			this.m_cbPaperSource.Location = ((System.Drawing.Point)(resources.GetObject("m_cbPaperSource.Location")));
			this.m_cbPaperSource.MaxDropDownItems = ((int)(resources.GetObject("m_cbPaperSource.MaxDropDownItems")));
			this.m_cbPaperSource.MaxLength = ((int)(resources.GetObject("m_cbPaperSource.MaxLength")));
			this.m_cbPaperSource.Name = "m_cbPaperSource";
			this.m_cbPaperSource.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cbPaperSource.RightToLeft")));
			this.m_cbPaperSource.Size = ((System.Drawing.Size)(resources.GetObject("m_cbPaperSource.Size")));
			this.m_cbPaperSource.TabIndex = ((int)(resources.GetObject("m_cbPaperSource.TabIndex")));
			this.m_cbPaperSource.Text = resources.GetString("m_cbPaperSource.Text");
			this.m_cbPaperSource.Visible = ((bool)(resources.GetObject("m_cbPaperSource.Visible")));
			this.m_cbPaperSource.DropDown += new System.EventHandler(this.ComboBoxPaperSourceDropDown);
			this.m_cbPaperSource.SelectedIndexChanged += new System.EventHandler(this.m_cbPaperSource_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.AccessibleDescription = resources.GetString("label6.AccessibleDescription");
			this.label6.AccessibleName = resources.GetString("label6.AccessibleName");
			this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label6.Anchor")));
			this.label6.AutoSize = ((bool)(resources.GetObject("label6.AutoSize")));
			this.label6.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label6.Dock")));
			this.label6.Enabled = ((bool)(resources.GetObject("label6.Enabled")));
			this.label6.Font = ((System.Drawing.Font)(resources.GetObject("label6.Font")));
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
			// PrinterSettingsSheet
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.m_cbPaperSource);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.m_cbDuplex);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.m_cbCollate);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.m_gbOrientation);
			this.Controls.Add(this.m_nudHeight);
			this.Controls.Add(this.m_nudWidth);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_cbPaperSize);
			this.Controls.Add(this.m_gbPreview);
			this.Controls.Add(this.label1);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PrinterSettingsSheet";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.event_reportLoad);
			((System.ComponentModel.ISupportInitialize)(this.m_nudWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudHeight)).EndInit();
			this.m_gbOrientation.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Fill the controls from the report page settings when the sheet is loaded
		/// </summary>
		private void event_reportLoad(object sender, System.EventArgs e)
		{
			// The list must exist before matching; building it also selects index 0, which raises
			// m_cbPaperSize_SelectedIndexChanged.
			if(!this.bSizesCache)
				UpdateCacheAllPaperSizes();

			// paper size controls setup
			int ip_ctmpItem = 0;

			if(report.PageSettings.DefaultPaperSize)
			{
				m_cbPaperSize.SelectedIndex = 0;
			}
			else
			{
				PaperSize paperSize = null;
				// look for the report paper size among the listed sizes
				int total = m_cbPaperSize.Items.Count;
				// Several entries can share PaperKind.Custom, so for that kind the paper name must
				// also match.
				for(ip_ctmpItem = 0; ip_ctmpItem < total; ip_ctmpItem++)
				{
					paperSize = m_cbPaperSize.Items[ip_ctmpItem] as PaperSize;

					if(paperSize != null && paperSize.Kind == report.PageSettings.PaperKind && 
						(report.PageSettings.PaperKind!=PaperKind.Custom || paperSize.PaperName==report.PageSettings.PaperName))
						break;
				}
				// The loop ends with ip_ctmpItem equal to total only when no entry matched.
				if(total != ip_ctmpItem)
				{
					// When the report's custom paper is the sheet's own custom entry, that entry
					// takes the stored size, truncated to hundredths: 8.275 inches gives 827.
					if(report.PageSettings.PaperKind==PaperKind.Custom && Resources.DesignerSettings.GetString("CUSTOMPAPER","Custom paper")==paperName) 
					{
						paperSize.Width = (int)(report.PageSettings.PaperWidth * Hundredth);
						paperSize.Height = (int)(report.PageSettings.PaperHeight * Hundredth);
					}
					else paperName = paperSize.PaperName;
					// Selecting raises m_cbPaperSize_SelectedIndexChanged, which copies the
					// entry's size into the preview and sets paperKind and paperName.
					m_cbPaperSize.SelectedIndex = ip_ctmpItem;
				}
				else
				{
					m_cbPaperSize.SelectedIndex = 0; 
					// Without a match the report itself is switched to the default paper size at
					// load time, before ApplyToReport.
					report.PageSettings.DefaultPaperSize = true;
				}
			}

			// duplex controls setup
			ip_ctmpItem = 0;
			// The duplex list order is Default, Simplex, Horizontal, Vertical, the same mapping
			// m_cbDuplex_SelectedIndexChanged uses, so Vertical is index 3.
			switch(report.PageSettings.Duplex)
			{
				case Duplex.Default: 
				{
					ip_ctmpItem = 0;
					break;
				}
				case Duplex.Simplex: 
				{
					ip_ctmpItem = 1;
					break;
				}
				case Duplex.Vertical: 
				{
					ip_ctmpItem = 3;
					break;
				}
				case Duplex.Horizontal:
				{
					ip_ctmpItem = 2;
					break;
				}
				default:
				{
					break;
				}
			}
			m_cbDuplex.SelectedIndex = ip_ctmpItem;

			// Uses the enum's integer value as the index; m_cbCollate_SelectedIndexChanged maps 0,
			// 1, 2 back to Default, Collate, DontCollate.
			m_cbCollate.SelectedIndex = (int)report.PageSettings.Collate;

			try
			{
				// The designer list holds one entry, so index 0 exists even before the source list
				// is built.
				m_cbPaperSource.SelectedIndex = 0;
				UpdateCacheAllPaperSources();
				if(!report.PageSettings.DefaultPaperSource)
				{
					// Custom sources can share a kind, so those are matched on SourceName as well;
					// a failure in this block leaves the default source selected.
					foreach(object item in m_cbPaperSource.Items)
					{
						if(item is PaperSource && 
							report.PageSettings.PaperSource==((PaperSource)item).Kind)
						{
							if(report.PageSettings.PaperSource != PaperSourceKind.Custom)
							{
								m_cbPaperSource.SelectedItem = item;
								break;
							}
							else if(report.PageSettings.PaperSourceName==((PaperSource)item).SourceName)
							{
								m_cbPaperSource.SelectedItem = item;
								break;
							}
						}
					}
				}
			}
			catch(Exception)
			{}
			//set page orientation
			switch(report.PageSettings.Orientation)
			{
				// The constructor already set pageOrientation to this value, so the CheckedChanged
				// handler raised here returns at once without reloading the icon.
				case PageOrientation.Default:
				{
					m_rbnDefault.Checked = true;
					break;
				}
				case PageOrientation.Portrait:
				{
					m_rbnPortrait.Checked = true;
					break;
				}
				case PageOrientation.Landscape:
				{
					m_rbnLandscape.Checked = true;
					break;
				}
				default:
				{
					break;
				}
			}
		}

		/// <summary>
		/// Set report page orentation according to the orientation radio button selection
		/// </summary>
		private void m_eventHandlerRbnPortraitCheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires on uncheck as well, so the handler acts only when the button
			// becomes checked and the orientation actually changes.
			if(this.pageOrientation!=PageOrientation.Portrait && this.m_rbnPortrait.Checked)
			{
				// A missing resource gives a null stream, and the icon then stays as it was.
				Stream io = GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Design.Dialogs.Portrait.ico");
				if(io != null)
				{
					Bitmap ipicon = new Bitmap(io);
					if(ipicon != null)
					{
						m_picPrinter.Image = ipicon;
					}
				}
				this.pageOrientation = PageOrientation.Portrait;
				// Redisplays the size boxes, swapped or not for the new orientation.
				this.fillParameters();
			}
		}

		/// <summary>
		/// Set report page orentation according to the orientation radio button selection
		/// </summary>
		private void m_eventHandlerRbnLandscapeCheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(this.pageOrientation!=PageOrientation.Landscape && this.m_rbnLandscape.Checked)
				{
					Stream io = GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Design.Dialogs.Landscape.ico");
					if(io != null)
					{
						Bitmap ipicon = new Bitmap(io);
						if(ipicon != null)
						{
							m_picPrinter.Image = ipicon;
						}
					}
					this.pageOrientation = PageOrientation.Landscape;
					this.fillParameters();
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Set report page orentation according to the default radio button selection
		/// </summary>
		private void m_eventHandlerAnyCheckedChanged(object sender, System.EventArgs e)
		{
			if(this.pageOrientation != PageOrientation.Default && this.m_rbnDefault.Checked)
			{
				Stream io = GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Design.Dialogs.Printer.ico");
				if(io != null)
				{
					Bitmap ipicon = new Bitmap(io);
					if(ipicon != null)
					{
						m_picPrinter.Image = ipicon;
					}
				}
				this.pageOrientation = PageOrientation.Default;
				this.fillParameters();
			}
		}

		/// <summary>
		/// Fill the width and height controls from the preview paper size
		/// </summary>
		private void fillParameters()
		{
			// Both values are inches in portrait terms, as stored by the preview.
			float pagewidth  = this.m_pagePreview.PaperWidth;
			float pageheight = this.m_pagePreview.PaperHeight;
			
			// check the application measurment units and if not inches then 
			// convert width and height to this units from inches
			if(Resources.DesignerSettings.RulerUnits==MeasurementUnits.Metric)
			{
				// In metric mode the boxes show centimetres, so inches are multiplied by the
				// designer's CentimetersPerInch factor.
				pagewidth  *= Resources.DesignerSettings.CentimetersPerInch;
				pageheight *= Resources.DesignerSettings.CentimetersPerInch;
			}
	
			// if landscape then mirror preview picture
			if(this.pageOrientation==PageOrientation.Landscape)
				this.m_pagePreview.Landscape = true; 
			else 
				this.m_pagePreview.Landscape = false; 

			// according to the column order swap width and height 
			try
			{
				// In landscape the width box shows the paper height and the height box the width.
				// A value above the Maximum of 10000 throws, the exception is swallowed, and the
				// box keeps its old value.
				if(this.pageOrientation == PageOrientation.Landscape)
				{
					this.m_nudWidth.Value  = (Decimal)(float)pageheight;
					this.m_nudHeight.Value = (Decimal)(float)pagewidth;
				}
				else
				{
					this.m_nudWidth.Value  = (Decimal) (float)pagewidth;
					this.m_nudHeight.Value = (Decimal) (float)pageheight;
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// According to the selection in the combobox for paper size
		/// set width and height of the paper preview. Width and height
		/// controls are enabled only when the custom paper size is selected.
		/// </summary>
		private void m_cbPaperSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// if number box  for pageWidht handling then do nothing  
			if(this.bNumericEventLock)
				return;

			// Errors here are shown in a message box rather than thrown out of the event.
			try
			{
				// if for possible changes in currently selected item
				// test if this is printer defined information
				if(this.m_cbPaperSize.SelectedItem != null && 
					this.m_cbPaperSize.SelectedItem.GetType() == typeof(System.Drawing.Printing.PaperSize))
				{
					PaperSize paperSize = (PaperSize) this.m_cbPaperSize.SelectedItem;
					if(paperSize!=null)
					{
					    // Locked so that the box changes made by fillParameters don't run the
					    // width and height handlers and rewrite the preview.
					    this.bNumericEventLock = true;
						try
						{
							// Letter at 850 by 1100 hundredths gives a preview of 8.5 by 11
							// inches.
							m_pagePreview.PaperWidth  = paperSize.Width/Hundredth;
							m_pagePreview.PaperHeight = paperSize.Height/Hundredth;

							// set report pagewidth control 
							this.fillParameters();
						}
						catch(Exception exception)
						{
							MessageBox.Show(exception.ToString());
						}
						finally
						{
							this.bNumericEventLock = false;
						}
					}

					//if default paper size selected then enable to chenge page width and height
					if(this.m_cbPaperSize.SelectedIndex == 0)  
					{
						bDefaultPaperSize = true;
					}
					else
					{
						PaperSize ip_paperSize = (PaperSize) this.m_cbPaperSize.SelectedItem;
						if(ip_paperSize != null)
						{
							bDefaultPaperSize = false;

							paperKind = ip_paperSize.Kind;
							paperName = ip_paperSize.PaperName;
						}
						else
						{
							bDefaultPaperSize = true; 
						}
					}
				}
				else
				{
					bDefaultPaperSize = true;
				}
				// Width and height can be typed only while the sheet's own custom entry is
				// selected.
				bool bCustomWidthVisible = !bDefaultPaperSize && isCurrentSelectedCustomPaper();
				this.m_nudWidth.Enabled = bCustomWidthVisible;
				this.m_nudHeight.Enabled = bCustomWidthVisible;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Collate combobox event handler
		/// </summary>
		private void m_cbCollate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(m_cbCollate.SelectedIndex)
			{
				case 0:
					collate = PageSettings.PrinterCollate.Default;
					break;
				case 1:
					collate =  PageSettings.PrinterCollate.Collate;
					break;
				case 2:
					collate =  PageSettings.PrinterCollate.DontCollate;
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Duplex combobox event handler
		/// </summary>
		private void m_cbDuplex_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index order must match the switch in event_reportLoad.
			switch(m_cbDuplex.SelectedIndex)
			{
				case 0:
					duplex = Duplex.Default;
					break;
				case 1:
					duplex =  Duplex.Simplex;
					break;
				case 2:
					duplex =  Duplex.Horizontal;
					break;
				case 3:
					duplex =  Duplex.Vertical;
					break;
				default:
					break;
			}
		}

		#endregion

		/// <summary>
		/// m_cbPaperSource event handler
		/// </summary>
		private void m_cbPaperSource_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 is the printer-default label.
			if(this.m_cbPaperSource.SelectedIndex == 0)
			{
				bDefaultPaperSource = true;
			}
			else
			{
				if(m_cbPaperSource.SelectedItem is PaperSource)
				{
					bDefaultPaperSource = false;
					paperSource = ((PaperSource)m_cbPaperSource.SelectedItem).Kind;
					if(this.paperSource==PaperSourceKind.Custom)
					{
						this.paperSourceName = ((PaperSource)m_cbPaperSource.SelectedItem).SourceName;
						return;
					}
					// A non-custom source carries no name into ApplyToReport.
					this.paperSourceName= "";
				}
				else bDefaultPaperSource = true;
			}
		}

		/// <summary>
		/// Runs on ValueChanged and on Leave; the lock keeps it from running inside another size
		/// update.
		/// </summary>
		private void m_eventHandlerPageWidthChanged(object sender,System.EventArgs e)
		{
			if(this.bNumericEventLock)
				return;

			this.bNumericEventLock = true;
            if(!this.bSizesCache) this.UpdateCacheAllPaperSizes();
			int nComboBoxItemsDelta = m_cbPaperSize.Items.Count - 1;
			// With an empty list nothing is changed.
			if(nComboBoxItemsDelta > -1)
			{
				PaperSize oCurrentSize = m_cbPaperSize.SelectedItem as PaperSize;
				// PageWidthSize is in hundredths of an inch whatever the display units are.
				float newWidth = PageWidthSize;
				// According to page orientation set width or height of the report
				if(m_pagePreview.Landscape)
				{
					// In landscape the width box edits the paper height: a box value of 11.00
					// gives 1100 and a preview height of 11 inches.
					m_pagePreview.PaperHeight = newWidth / Hundredth;
					// Only the custom entry's PaperSize object is changed, so that entry keeps the
					// typed size when it is selected again.
					if(oCurrentSize != null && this.isCurrentSelectedCustomPaper())
						oCurrentSize.Height = (int) newWidth;
				}
				else 
				{
					m_pagePreview.PaperWidth = newWidth / Hundredth;
					if(oCurrentSize != null &&this.isCurrentSelectedCustomPaper())
						oCurrentSize.Width = (int) newWidth;
				}
			}
			bNumericEventLock = false;
		}

		/// <summary>
		/// Mirror of the width handler: in landscape the height box edits the paper width.
		/// </summary>
		private void m_eventHandlerPageHeightChanged(object sender, System.EventArgs e)
		{
			if(this.bNumericEventLock)
				return;

			this.bNumericEventLock = true;
			if(!this.bSizesCache) this.UpdateCacheAllPaperSizes();
			int nComboBoxItemsDelta = m_cbPaperSize.Items.Count - 1;
			if(nComboBoxItemsDelta > -1)
			{
				PaperSize oCurrentSize = m_cbPaperSize.SelectedItem as PaperSize;
				float newHeight = PageHeightSize;
				// According to page orientation set width or height of the report
				if(m_pagePreview.Landscape)
				{
					m_pagePreview.PaperWidth = newHeight / Hundredth;
					if(oCurrentSize != null && this.isCurrentSelectedCustomPaper())
						oCurrentSize.Width = (int) newHeight;
				}
				else 
				{
					m_pagePreview.PaperHeight = newHeight / Hundredth;
					if(oCurrentSize != null && this.isCurrentSelectedCustomPaper())
						oCurrentSize.Height = (int) newHeight;
				}
			}
			bNumericEventLock = false;
		}

		/// <summary>
		/// Page preview shown in the sheet
		/// </summary>
		internal MiniPagePreview Preview
		{
			get
			{
				return m_pagePreview;
			}
		}
		
		/// <summary>
		/// Caches all installed printer paper sizes
		/// </summary>
		private void UpdateCacheAllPaperSizes()
		{
			// Builds the list once per sheet and needs a report to read printer sizes from.
			if(((bSizesCache) || (report == null))) 
				return;
			Cursor.Current = Cursors.WaitCursor;
			m_cbPaperSize.Items.Clear();
			m_cbPaperSize.DisplayMember = "PaperName";
			//check printer 
			DataDynamics.ActiveReports.Document.Printer printer = new DataDynamics.ActiveReports.Document.Printer();
			// A null, empty, error-text or '<'-prefixed printer name counts as no printer, and
			// only the plain default label is added.
			if(printer.PrinterName == null || printer.PrinterName.CompareTo(ErrorNoDefaultPrinter) ==0 || printer.PrinterName.Length == 0
				|| 
				printer.PrinterName[0]  == '<')
			{
				m_cbPaperSize.Items.Add(defaultPaperSize);
			}
			else
			{
				// The default entry takes the printer's default page size so the preview can show
				// it.
				m_cbPaperSize.Items.Add(new PaperSize(defaultPaperSize, 
					report.Document.Printer.DefaultPageSettings.PaperSize.Width,
					report.Document.Printer.DefaultPageSettings.PaperSize.Height));
				foreach(PaperSize size in report.Document.Printer.PrinterSettings.PaperSizes)
				{
					try
					{
						if(size.ToString().Length > 0)
						{
							// A Custom size named ARCustomForm is left out; the sheet appends its
							// own custom entry below.
							if (size.Kind!=PaperKind.Custom || size.PaperName!="ARCustomForm")
								m_cbPaperSize.Items.Add(size);
						}
					}
					catch(Exception)
					{
						// A size that throws while read is skipped and the rest are still listed.
						continue;
					}
				}
			}

			//add custom paper size
			m_cbPaperSize.Items.Add(new PaperSize(customPaperSize, 850, 1100));
			// Selecting index 0 raises SelectedIndexChanged, which sets the default paper size and
			// disables the size boxes.
			m_cbPaperSize.SelectedIndex = 0;
			bSizesCache = true;
			Cursor.Current = Cursors.Default;
		}

        /// <summary>
        /// Built once per sheet, like the size list; if enumerating the sources fails, only the
        /// default label remains.
        /// </summary>
        private void UpdateCacheAllPaperSources()
		{
			if(bCacheSettings || report == null)
				return;
			Cursor.Current = Cursors.WaitCursor;

			m_cbPaperSource.Items.Clear();
			m_cbPaperSource.Items.Add(defaultPaperSize);
			try
			{
				foreach(PaperSource item in report.Document.Printer.PrinterSettings.PaperSources)
				{
					m_cbPaperSource.Items.Add(item);
				}
			}
			catch(Exception)
			{}
			// PaperSource entries show SourceName; the string entry shows itself.
			m_cbPaperSource.DisplayMember = "SourceName";
			bCacheSettings = true;
			m_cbPaperSource.SelectedIndex = 0;
			Cursor.Current = Cursors.Default;
		}


		/// <summary>
		/// The lists are built on first drop-down if Load has not built them already.
		/// </summary>
		private void ComboBoxPaperSizeDropDown(object sender, System.EventArgs e)
		{
			UpdateCacheAllPaperSizes();
		}

		private void ComboBoxPaperSourceDropDown(object sender, System.EventArgs e)
		{
			UpdateCacheAllPaperSources();
		}

		/// <summary>
		/// True if the custom paper size is the current selection
		/// </summary>
		private bool isCurrentSelectedCustomPaper()
		{
			// Both checks are needed, since printer sizes can also have Custom kind; a null
			// paperName compares unequal to the label.
			bool bCustom = string.Compare(paperName, customPaperSize) == 0;
			bCustom &= paperKind == PaperKind.Custom;
			return bCustom;
		}

		/// <summary>
		/// Width entered by the user in hundredths of an inch
		/// </summary>
		private float PageWidthSize
		{
			get
			{
				// The box value is scaled by 100 and truncated, then divided by CentimetersPerInch
				// in metric mode; 21.59 cm gives 2159, and with a factor of 2.54 that is 850.
				float size = (int)(m_nudWidth.Value * 100);
				if(Resources.DesignerSettings.RulerUnits==MeasurementUnits.Metric)
				{
					size /= Resources.DesignerSettings.CentimetersPerInch;
				}
				return size;
			}
		}

		/// <summary>
		/// Height entered by the user in hundredths of an inch
		/// </summary>
		private float PageHeightSize
		{
			get
			{
				// Same conversion as PageWidthSize, applied to the height box.
				float size = (int)(m_nudHeight.Value * 100);
				if(Resources.DesignerSettings.RulerUnits==MeasurementUnits.Metric)
				{
					size /= Resources.DesignerSettings.CentimetersPerInch;
				}
				return size;
			}
		}
		#endregion


		#region Public Methods

		/// <summary>
		/// Stores changes back to the ActiveReports document
		/// </summary>
		public bool ApplyToReport()
		{
			PageSettings pageSettings = report.PageSettings;
			// The report's settings are replaced as a whole through the PageSettings property
			// descriptor; if it is not found, nothing is written.
			PropertyDescriptor pDescriptor = TypeDescriptor.GetProperties(typeof(ActiveReport3))["PageSettings"];
			if(pDescriptor != null)
			{
				PageSettings pSettings=new PageSettings();
		
				// Margins, mirror margins and gutter are not edited here, so they are copied from
				// the current settings.
				pSettings.Margins = report.PageSettings.Margins;
				pSettings.MirrorMargins = report.PageSettings.MirrorMargins; 
				pSettings.Gutter = report.PageSettings.Gutter;

				pSettings.Collate = this.collate;
				pSettings.Duplex = this.duplex;
				pSettings.DefaultPaperSource = this.bDefaultPaperSource;
				pSettings.Orientation = this.pageOrientation;

				// Source kind and name are written only for a non-default source, and the name
				// only for Custom.
				if(!this.bDefaultPaperSource)
				{
					pSettings.PaperSource=this.paperSource;
					if(this.paperSource==PaperSourceKind.Custom) 
					{
						pSettings.PaperSourceName = this.paperSourceName;
					}
				}	
			
				//user defined size
				pSettings.DefaultPaperSize = this.bDefaultPaperSize;
				if(!this.bDefaultPaperSize)
				{
					pSettings.PaperKind = paperKind;
					// Only a custom paper carries an explicit size, taken from the preview in
					// inches and portrait terms.
					if(paperKind==PaperKind.Custom) 
					{
						pSettings.PaperWidth = m_pagePreview.PaperWidth ;
						pSettings.PaperHeight = m_pagePreview.PaperHeight;
						pSettings.PaperName = this.paperName;
					}
				}
				
				pDescriptor.SetValue(report, pSettings);
			}
			// Returns true whether or not the settings were written.
			return true;
		}
		#endregion 

	}
}

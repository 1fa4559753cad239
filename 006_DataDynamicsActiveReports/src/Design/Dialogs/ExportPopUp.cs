/*
 * Shows a dialog where the user picks an export format for a report document, edits that
 * exporter's settings in a property grid, chooses a target file and runs the export. The
 * constructor tests each of six exporter names with IsAssemblyAvailable and binds only the
 * available ones to the format combo box, with the raw name as the value and a localized caption
 * as the text. A change of selection loads the exporter's assembly through LoadExporterAssembly,
 * creates the exporter by reflection, keeps it in dataWriterExporter and shows it in the grid. OK
 * picks a file name through downloadFile, chosen by the exporter's runtime type, and calls Export
 * with the document in doc. A cancelled save dialog travels as CancelExportException, and the form
 * closes after every OK attempt.
 */
namespace DataDynamics.ActiveReports.Design.Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Data;
    using System.Reflection;
    using System.Windows.Forms;

    using DataDynamics.ActiveReports;
    using DataDynamics.ActiveReports.Document;
    using DataDynamics.ActiveReports.Export;

    
    /// <summary>
    /// Summary description for ExportPopUp.
    /// </summary>
    internal class ExportPopUp : System.Windows.Forms.Form
    {
        #region Private Variables
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblExport;
        private System.Windows.Forms.ComboBox cboExportFormat;
        private System.Windows.Forms.Label lblExportFormat;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblPDFFilename;
		private System.Windows.Forms.TextBox txtPDFFilename;
		private System.Windows.Forms.TextBox txtHTMLTitle;
		private System.Windows.Forms.Label lblHTMLTitle;
		private System.Windows.Forms.Button btnHTMLFolder;
		private System.Windows.Forms.Label lblHTMLFolder;
		private System.Windows.Forms.TextBox txtHTMLFolder;
		private System.Windows.Forms.CheckBox chkHTMLRemoveVerticalSpace;
		private System.Windows.Forms.CheckBox chkMultiPageOutput;
		private System.Windows.Forms.CheckBox chkHTMLIncludePageMargins;
        private System.Windows.Forms.Panel pBanner;
        private System.Windows.Forms.Label lblExportOptions;
        private System.Windows.Forms.Button btnPDFFileName;
        private System.Windows.Forms.ComboBox cboHTMLBookMark;
        private System.Windows.Forms.CheckBox chkCreateFrames;
		private System.Windows.Forms.CheckBox chkHTMLIncludeHtmlHeader;
		private System.Windows.Forms.ComboBox cboHTMLCharSet;
		private System.Windows.Forms.Label lblHTMLBookMArk;
		private System.Windows.Forms.Label lblHTMLCharset;
        private System.Windows.Forms.ComboBox cboPDFVersion;
        private System.Windows.Forms.Label lblPDFVersion;
        private System.Windows.Forms.SaveFileDialog dlgSaveFile;
        private System.Windows.Forms.PropertyGrid pgOptions;
        private System.Windows.Forms.CheckBox chkPDFShowBookmarks;
        private System.Windows.Forms.CheckedListBox lstFonts;
        private System.Windows.Forms.CheckBox chkExportBookmarks;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Exporter for the current selection. It is null until the combo raises
        /// SelectedIndexChanged with a string value, and it is replaced on each change, so settings
        /// edited in the grid belong only to this instance.
        /// </summary>
        private ActiveReports.Export.IDocumentExport dataWriterExporter = null;
        /// <summary>
        /// Document handed to Export on OK. The constructor sets it, and SourceDocument may replace
        /// it at any time before OK.
        /// </summary>
        private ActiveReports.Document.Document doc = null;
        #endregion

        #region Properties
        internal ActiveReports.Document.Document SourceDocument
        {
            set
            {
                this.doc = value;
            }
        }
        #endregion

        #region Constructors
        public ExportPopUp(ActiveReports.Document.Document doc)
        {
            InitializeComponent();
            this.doc = doc;

            //with each supported export add something like this
            string[] exportTypes = new string[]
            {
                "HtmlExport",
                "PdfExport",
                "RtfExport",
                "TextExport",
                "TiffExport",
                "XlsExport"
            };

            // Name holds the caption shown to the user; Value holds the exporter name that later
            // feeds LoadExporterAssembly and the switch in cboExportFormat_SelectedIndexChanged.
            DataTable dt = new DataTable("Options");
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");

            foreach( string v in exportTypes )
            {
                string caption = null;

                // Formats that cannot be loaded get no row, so the combo lists only loadable
                // exporters; if none is available the table, and the list, stay empty.
                if( this.IsAssemblyAvailable(v) )
                {
                    // Each caption is read from the designer settings under the exporter name plus
                    // "Desc", for example "PdfExportDesc".
                    switch(v)
                    {
                        case "HtmlExport":
                            caption = Resources.DesignerSettings.GetString("HtmlExportDesc", "Hypertext Markup Language (HTML)");
                            break;

                        case "PdfExport":
                            caption = Resources.DesignerSettings.GetString("PdfExportDesc", "Portable Document Format (PDF)");
                            break;

                        case "RtfExport":
                            caption = Resources.DesignerSettings.GetString("RtfExportDesc", "Rich Text Format (RTF)");
                            break;

                        case "TextExport":
                            caption = Resources.DesignerSettings.GetString("TextExportDesc", "Plain Text (TXT)");
                            break;

                        case "TiffExport":
                            caption = Resources.DesignerSettings.GetString("TiffExportDesc", "Tagged Image Format (TIFF)");
                            break;

                        case "XlsExport":
                            caption = Resources.DesignerSettings.GetString("XlsExportDesc", "Microsoft Excel WorkSheet (XLS)");
                            break;
                    }

                    DataRow dr = dt.NewRow();
                    dr["Name"]  = caption;
                    dr["Value"] = v;
                    dt.Rows.Add(dr);
                }
            }

            this.cboExportFormat.DataSource    = dt;
            this.cboExportFormat.ValueMember   = "Value";
            this.cboExportFormat.DisplayMember = "Name";
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns true when the exporter type is built into this assembly. Otherwise it tries to
        /// load a separate assembly named "ActiveReports." plus the name, at this assembly's
        /// version; for "PdfExport" that is "ActiveReports.PdfExport, Version=&lt;this version&gt;,
        /// ...".
        /// </summary>
        internal bool IsAssemblyAvailable(string asmName)
        {
            if (BuiltInExporterAssembly(asmName) != null)
                return true;

            // This strong name must match the one LoadExporterAssembly builds, so that a format
            // listed as available can later be loaded.
            string fullName = string.Format("ActiveReports.{0}, Version={1}, culture=neutral, PublicKeyToken=CC4967777C49A3FF", asmName, Assembly.GetExecutingAssembly().GetName().Version.ToString());

            try
            {
                Assembly.Load(fullName);
            }
            catch
            {
                // The bare catch turns every load failure into false, whether the file is missing,
                // the version is wrong or the image is bad.
                return false;
            }

            return true;
        }

        /// <summary>
        /// The exporters are built into this assembly: it is the one whose types are created when it
        /// holds the format's exporter (DataDynamics.ActiveReports.Export.Pdf.PdfExport for "PdfExport").
        /// </summary>
        private static Assembly BuiltInExporterAssembly(string asmName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            // Strips the trailing "Export" to get the namespace segment: "TiffExport" gives "Tiff"
            // and the type "DataDynamics.ActiveReports.Export.Tiff.TiffExport". A name shorter
            // than six characters makes Substring throw ArgumentOutOfRangeException.
            string typeName = "DataDynamics.ActiveReports.Export." + asmName.Substring(0, asmName.Length - "Export".Length) + "." + asmName;
            return asm.GetType(typeName) != null ? asm : null;
        }

        /// <summary>
        /// Checks in the same order as IsAssemblyAvailable but returns the assembly itself, and it
        /// reports a load failure as FileLoadException instead of false.
        /// </summary>
        internal Assembly LoadExporterAssembly(string asmName)
        {
            string fullName = string.Format("ActiveReports.{0}, Version={1}, culture=neutral, PublicKeyToken=CC4967777C49A3FF", asmName, Assembly.GetExecutingAssembly().GetName().Version.ToString());
            Assembly asm = BuiltInExporterAssembly(asmName);
            if (asm != null)
                return asm;

            try
            {
                asm = Assembly.Load(fullName);
                return asm;
            }
            catch
            {
                // The original load exception is discarded; callers see only this
                // FileLoadException.
                throw new System.IO.FileLoadException("Assembly 'ActiveReports." + fullName + "' not found.", "ActiveReports." + fullName + ".dll");
            }            
        }
        
        #endregion
        
        #region Dispose

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Nearly every position, size and caption comes from the form's resource file. Only the
        /// banner (holding its two labels), the format combo, two labels, the grid and the two
        /// buttons are added to the form; the three event handlers are wired here.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExportPopUp));
            this.pBanner = new System.Windows.Forms.Panel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblExport = new System.Windows.Forms.Label();
            this.cboExportFormat = new System.Windows.Forms.ComboBox();
            this.lblExportFormat = new System.Windows.Forms.Label();
            this.lblExportOptions = new System.Windows.Forms.Label();
            this.dlgSaveFile = new System.Windows.Forms.SaveFileDialog();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkExportBookmarks = new System.Windows.Forms.CheckBox();
            this.chkPDFShowBookmarks = new System.Windows.Forms.CheckBox();
            this.lstFonts = new System.Windows.Forms.CheckedListBox();
            this.cboPDFVersion = new System.Windows.Forms.ComboBox();
            this.lblPDFVersion = new System.Windows.Forms.Label();
            this.lblPDFFilename = new System.Windows.Forms.Label();
            this.btnPDFFileName = new System.Windows.Forms.Button();
            this.txtPDFFilename = new System.Windows.Forms.TextBox();
            this.chkHTMLRemoveVerticalSpace = new System.Windows.Forms.CheckBox();
            this.chkMultiPageOutput = new System.Windows.Forms.CheckBox();
            this.chkHTMLIncludePageMargins = new System.Windows.Forms.CheckBox();
            this.chkCreateFrames = new System.Windows.Forms.CheckBox();
            this.chkHTMLIncludeHtmlHeader = new System.Windows.Forms.CheckBox();
            this.cboHTMLBookMark = new System.Windows.Forms.ComboBox();
            this.lblHTMLBookMArk = new System.Windows.Forms.Label();
            this.cboHTMLCharSet = new System.Windows.Forms.ComboBox();
            this.lblHTMLCharset = new System.Windows.Forms.Label();
            this.txtHTMLTitle = new System.Windows.Forms.TextBox();
            this.lblHTMLTitle = new System.Windows.Forms.Label();
            this.btnHTMLFolder = new System.Windows.Forms.Button();
            this.lblHTMLFolder = new System.Windows.Forms.Label();
            this.txtHTMLFolder = new System.Windows.Forms.TextBox();
            this.pgOptions = new System.Windows.Forms.PropertyGrid();
            this.pBanner.SuspendLayout();
            this.SuspendLayout();
            // 
            // pBanner
            // 
            this.pBanner.AccessibleDescription = ((string)(resources.GetObject("pBanner.AccessibleDescription")));
            this.pBanner.AccessibleName = ((string)(resources.GetObject("pBanner.AccessibleName")));
            this.pBanner.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pBanner.Anchor")));
            this.pBanner.AutoScroll = ((bool)(resources.GetObject("pBanner.AutoScroll")));
            this.pBanner.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pBanner.AutoScrollMargin")));
            this.pBanner.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pBanner.AutoScrollMinSize")));
            this.pBanner.BackColor = System.Drawing.Color.White;
            this.pBanner.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBanner.BackgroundImage")));
            this.pBanner.Controls.Add(this.lblDescription);
            this.pBanner.Controls.Add(this.lblExport);
            this.pBanner.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pBanner.Dock")));
            this.pBanner.Enabled = ((bool)(resources.GetObject("pBanner.Enabled")));
            this.pBanner.Font = ((System.Drawing.Font)(resources.GetObject("pBanner.Font")));
            this.pBanner.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pBanner.ImeMode")));
            this.pBanner.Location = ((System.Drawing.Point)(resources.GetObject("pBanner.Location")));
            this.pBanner.Name = "pBanner";
            this.pBanner.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pBanner.RightToLeft")));
            this.pBanner.Size = ((System.Drawing.Size)(resources.GetObject("pBanner.Size")));
            this.pBanner.TabIndex = ((int)(resources.GetObject("pBanner.TabIndex")));
            this.pBanner.Text = resources.GetString("pBanner.Text");
            this.pBanner.Visible = ((bool)(resources.GetObject("pBanner.Visible")));
            // 
            // lblDescription
            // 
            this.lblDescription.AccessibleDescription = ((string)(resources.GetObject("lblDescription.AccessibleDescription")));
            this.lblDescription.AccessibleName = ((string)(resources.GetObject("lblDescription.AccessibleName")));
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblDescription.Anchor")));
            this.lblDescription.AutoSize = ((bool)(resources.GetObject("lblDescription.AutoSize")));
            this.lblDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblDescription.Dock")));
            this.lblDescription.Enabled = ((bool)(resources.GetObject("lblDescription.Enabled")));
            this.lblDescription.Font = ((System.Drawing.Font)(resources.GetObject("lblDescription.Font")));
            this.lblDescription.Image = ((System.Drawing.Image)(resources.GetObject("lblDescription.Image")));
            this.lblDescription.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDescription.ImageAlign")));
            this.lblDescription.ImageIndex = ((int)(resources.GetObject("lblDescription.ImageIndex")));
            this.lblDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblDescription.ImeMode")));
            this.lblDescription.Location = ((System.Drawing.Point)(resources.GetObject("lblDescription.Location")));
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblDescription.RightToLeft")));
            this.lblDescription.Size = ((System.Drawing.Size)(resources.GetObject("lblDescription.Size")));
            this.lblDescription.TabIndex = ((int)(resources.GetObject("lblDescription.TabIndex")));
            this.lblDescription.Text = resources.GetString("lblDescription.Text");
            this.lblDescription.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDescription.TextAlign")));
            this.lblDescription.Visible = ((bool)(resources.GetObject("lblDescription.Visible")));
            // 
            // lblExport
            // 
            this.lblExport.AccessibleDescription = ((string)(resources.GetObject("lblExport.AccessibleDescription")));
            this.lblExport.AccessibleName = ((string)(resources.GetObject("lblExport.AccessibleName")));
            this.lblExport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblExport.Anchor")));
            this.lblExport.AutoSize = ((bool)(resources.GetObject("lblExport.AutoSize")));
            this.lblExport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblExport.Dock")));
            this.lblExport.Enabled = ((bool)(resources.GetObject("lblExport.Enabled")));
            this.lblExport.Font = ((System.Drawing.Font)(resources.GetObject("lblExport.Font")));
            this.lblExport.Image = ((System.Drawing.Image)(resources.GetObject("lblExport.Image")));
            this.lblExport.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblExport.ImageAlign")));
            this.lblExport.ImageIndex = ((int)(resources.GetObject("lblExport.ImageIndex")));
            this.lblExport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblExport.ImeMode")));
            this.lblExport.Location = ((System.Drawing.Point)(resources.GetObject("lblExport.Location")));
            this.lblExport.Name = "lblExport";
            this.lblExport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblExport.RightToLeft")));
            this.lblExport.Size = ((System.Drawing.Size)(resources.GetObject("lblExport.Size")));
            this.lblExport.TabIndex = ((int)(resources.GetObject("lblExport.TabIndex")));
            this.lblExport.Text = resources.GetString("lblExport.Text");
            this.lblExport.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblExport.TextAlign")));
            this.lblExport.Visible = ((bool)(resources.GetObject("lblExport.Visible")));
            // 
            // cboExportFormat
            // 
            this.cboExportFormat.AccessibleDescription = ((string)(resources.GetObject("cboExportFormat.AccessibleDescription")));
            this.cboExportFormat.AccessibleName = ((string)(resources.GetObject("cboExportFormat.AccessibleName")));
            this.cboExportFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboExportFormat.Anchor")));
            this.cboExportFormat.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboExportFormat.BackgroundImage")));
            this.cboExportFormat.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboExportFormat.Dock")));
            this.cboExportFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboExportFormat.Enabled = ((bool)(resources.GetObject("cboExportFormat.Enabled")));
            this.cboExportFormat.Font = ((System.Drawing.Font)(resources.GetObject("cboExportFormat.Font")));
            this.cboExportFormat.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboExportFormat.ImeMode")));
            this.cboExportFormat.IntegralHeight = ((bool)(resources.GetObject("cboExportFormat.IntegralHeight")));
            this.cboExportFormat.ItemHeight = ((int)(resources.GetObject("cboExportFormat.ItemHeight")));
            this.cboExportFormat.Location = ((System.Drawing.Point)(resources.GetObject("cboExportFormat.Location")));
            this.cboExportFormat.MaxDropDownItems = ((int)(resources.GetObject("cboExportFormat.MaxDropDownItems")));
            this.cboExportFormat.MaxLength = ((int)(resources.GetObject("cboExportFormat.MaxLength")));
            this.cboExportFormat.Name = "cboExportFormat";
            this.cboExportFormat.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboExportFormat.RightToLeft")));
            this.cboExportFormat.Size = ((System.Drawing.Size)(resources.GetObject("cboExportFormat.Size")));
            this.cboExportFormat.TabIndex = ((int)(resources.GetObject("cboExportFormat.TabIndex")));
            this.cboExportFormat.Text = resources.GetString("cboExportFormat.Text");
            this.cboExportFormat.Visible = ((bool)(resources.GetObject("cboExportFormat.Visible")));
            this.cboExportFormat.SelectedIndexChanged += new System.EventHandler(this.cboExportFormat_SelectedIndexChanged);
            // 
            // lblExportFormat
            // 
            this.lblExportFormat.AccessibleDescription = ((string)(resources.GetObject("lblExportFormat.AccessibleDescription")));
            this.lblExportFormat.AccessibleName = ((string)(resources.GetObject("lblExportFormat.AccessibleName")));
            this.lblExportFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblExportFormat.Anchor")));
            this.lblExportFormat.AutoSize = ((bool)(resources.GetObject("lblExportFormat.AutoSize")));
            this.lblExportFormat.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblExportFormat.Dock")));
            this.lblExportFormat.Enabled = ((bool)(resources.GetObject("lblExportFormat.Enabled")));
            this.lblExportFormat.Font = ((System.Drawing.Font)(resources.GetObject("lblExportFormat.Font")));
            this.lblExportFormat.Image = ((System.Drawing.Image)(resources.GetObject("lblExportFormat.Image")));
            this.lblExportFormat.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblExportFormat.ImageAlign")));
            this.lblExportFormat.ImageIndex = ((int)(resources.GetObject("lblExportFormat.ImageIndex")));
            this.lblExportFormat.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblExportFormat.ImeMode")));
            this.lblExportFormat.Location = ((System.Drawing.Point)(resources.GetObject("lblExportFormat.Location")));
            this.lblExportFormat.Name = "lblExportFormat";
            this.lblExportFormat.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblExportFormat.RightToLeft")));
            this.lblExportFormat.Size = ((System.Drawing.Size)(resources.GetObject("lblExportFormat.Size")));
            this.lblExportFormat.TabIndex = ((int)(resources.GetObject("lblExportFormat.TabIndex")));
            this.lblExportFormat.Text = resources.GetString("lblExportFormat.Text");
            this.lblExportFormat.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblExportFormat.TextAlign")));
            this.lblExportFormat.Visible = ((bool)(resources.GetObject("lblExportFormat.Visible")));
            // 
            // lblExportOptions
            // 
            this.lblExportOptions.AccessibleDescription = ((string)(resources.GetObject("lblExportOptions.AccessibleDescription")));
            this.lblExportOptions.AccessibleName = ((string)(resources.GetObject("lblExportOptions.AccessibleName")));
            this.lblExportOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblExportOptions.Anchor")));
            this.lblExportOptions.AutoSize = ((bool)(resources.GetObject("lblExportOptions.AutoSize")));
            this.lblExportOptions.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblExportOptions.Dock")));
            this.lblExportOptions.Enabled = ((bool)(resources.GetObject("lblExportOptions.Enabled")));
            this.lblExportOptions.Font = ((System.Drawing.Font)(resources.GetObject("lblExportOptions.Font")));
            this.lblExportOptions.Image = ((System.Drawing.Image)(resources.GetObject("lblExportOptions.Image")));
            this.lblExportOptions.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblExportOptions.ImageAlign")));
            this.lblExportOptions.ImageIndex = ((int)(resources.GetObject("lblExportOptions.ImageIndex")));
            this.lblExportOptions.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblExportOptions.ImeMode")));
            this.lblExportOptions.Location = ((System.Drawing.Point)(resources.GetObject("lblExportOptions.Location")));
            this.lblExportOptions.Name = "lblExportOptions";
            this.lblExportOptions.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblExportOptions.RightToLeft")));
            this.lblExportOptions.Size = ((System.Drawing.Size)(resources.GetObject("lblExportOptions.Size")));
            this.lblExportOptions.TabIndex = ((int)(resources.GetObject("lblExportOptions.TabIndex")));
            this.lblExportOptions.Text = resources.GetString("lblExportOptions.Text");
            this.lblExportOptions.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblExportOptions.TextAlign")));
            this.lblExportOptions.Visible = ((bool)(resources.GetObject("lblExportOptions.Visible")));
            // 
            // dlgSaveFile
            // 
            this.dlgSaveFile.FileName = "ReportExport";
            this.dlgSaveFile.Filter = resources.GetString("dlgSaveFile.Filter");
            this.dlgSaveFile.Title = resources.GetString("dlgSaveFile.Title");
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = ((string)(resources.GetObject("btnOK.AccessibleDescription")));
            this.btnOK.AccessibleName = ((string)(resources.GetObject("btnOK.AccessibleName")));
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnOK.Anchor")));
            this.btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOK.BackgroundImage")));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnOK.Dock")));
            this.btnOK.Enabled = ((bool)(resources.GetObject("btnOK.Enabled")));
            this.btnOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnOK.FlatStyle")));
            this.btnOK.Font = ((System.Drawing.Font)(resources.GetObject("btnOK.Font")));
            this.btnOK.Image = ((System.Drawing.Image)(resources.GetObject("btnOK.Image")));
            this.btnOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOK.ImageAlign")));
            this.btnOK.ImageIndex = ((int)(resources.GetObject("btnOK.ImageIndex")));
            this.btnOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnOK.ImeMode")));
            this.btnOK.Location = ((System.Drawing.Point)(resources.GetObject("btnOK.Location")));
            this.btnOK.Name = "btnOK";
            this.btnOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnOK.RightToLeft")));
            this.btnOK.Size = ((System.Drawing.Size)(resources.GetObject("btnOK.Size")));
            this.btnOK.TabIndex = ((int)(resources.GetObject("btnOK.TabIndex")));
            this.btnOK.Text = resources.GetString("btnOK.Text");
            this.btnOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOK.TextAlign")));
            this.btnOK.Visible = ((bool)(resources.GetObject("btnOK.Visible")));
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = ((string)(resources.GetObject("btnCancel.AccessibleDescription")));
            this.btnCancel.AccessibleName = ((string)(resources.GetObject("btnCancel.AccessibleName")));
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCancel.Anchor")));
            this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCancel.Dock")));
            this.btnCancel.Enabled = ((bool)(resources.GetObject("btnCancel.Enabled")));
            this.btnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnCancel.FlatStyle")));
            this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.ImageAlign")));
            this.btnCancel.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageIndex")));
            this.btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCancel.ImeMode")));
            this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCancel.RightToLeft")));
            this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
            this.btnCancel.TabIndex = ((int)(resources.GetObject("btnCancel.TabIndex")));
            this.btnCancel.Text = resources.GetString("btnCancel.Text");
            this.btnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.TextAlign")));
            this.btnCancel.Visible = ((bool)(resources.GetObject("btnCancel.Visible")));
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkExportBookmarks
            // 
            this.chkExportBookmarks.AccessibleDescription = ((string)(resources.GetObject("chkExportBookmarks.AccessibleDescription")));
            this.chkExportBookmarks.AccessibleName = ((string)(resources.GetObject("chkExportBookmarks.AccessibleName")));
            this.chkExportBookmarks.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkExportBookmarks.Anchor")));
            this.chkExportBookmarks.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkExportBookmarks.Appearance")));
            this.chkExportBookmarks.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkExportBookmarks.BackgroundImage")));
            this.chkExportBookmarks.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkExportBookmarks.CheckAlign")));
            this.chkExportBookmarks.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkExportBookmarks.Dock")));
            this.chkExportBookmarks.Enabled = ((bool)(resources.GetObject("chkExportBookmarks.Enabled")));
            this.chkExportBookmarks.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkExportBookmarks.FlatStyle")));
            this.chkExportBookmarks.Font = ((System.Drawing.Font)(resources.GetObject("chkExportBookmarks.Font")));
            this.chkExportBookmarks.Image = ((System.Drawing.Image)(resources.GetObject("chkExportBookmarks.Image")));
            this.chkExportBookmarks.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkExportBookmarks.ImageAlign")));
            this.chkExportBookmarks.ImageIndex = ((int)(resources.GetObject("chkExportBookmarks.ImageIndex")));
            this.chkExportBookmarks.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkExportBookmarks.ImeMode")));
            this.chkExportBookmarks.Location = ((System.Drawing.Point)(resources.GetObject("chkExportBookmarks.Location")));
            this.chkExportBookmarks.Name = "chkExportBookmarks";
            this.chkExportBookmarks.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkExportBookmarks.RightToLeft")));
            this.chkExportBookmarks.Size = ((System.Drawing.Size)(resources.GetObject("chkExportBookmarks.Size")));
            this.chkExportBookmarks.TabIndex = ((int)(resources.GetObject("chkExportBookmarks.TabIndex")));
            this.chkExportBookmarks.Text = resources.GetString("chkExportBookmarks.Text");
            this.chkExportBookmarks.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkExportBookmarks.TextAlign")));
            this.chkExportBookmarks.Visible = ((bool)(resources.GetObject("chkExportBookmarks.Visible")));
            // 
            // chkPDFShowBookmarks
            // 
            this.chkPDFShowBookmarks.AccessibleDescription = ((string)(resources.GetObject("chkPDFShowBookmarks.AccessibleDescription")));
            this.chkPDFShowBookmarks.AccessibleName = ((string)(resources.GetObject("chkPDFShowBookmarks.AccessibleName")));
            this.chkPDFShowBookmarks.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkPDFShowBookmarks.Anchor")));
            this.chkPDFShowBookmarks.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkPDFShowBookmarks.Appearance")));
            this.chkPDFShowBookmarks.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkPDFShowBookmarks.BackgroundImage")));
            this.chkPDFShowBookmarks.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkPDFShowBookmarks.CheckAlign")));
            this.chkPDFShowBookmarks.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkPDFShowBookmarks.Dock")));
            this.chkPDFShowBookmarks.Enabled = ((bool)(resources.GetObject("chkPDFShowBookmarks.Enabled")));
            this.chkPDFShowBookmarks.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkPDFShowBookmarks.FlatStyle")));
            this.chkPDFShowBookmarks.Font = ((System.Drawing.Font)(resources.GetObject("chkPDFShowBookmarks.Font")));
            this.chkPDFShowBookmarks.Image = ((System.Drawing.Image)(resources.GetObject("chkPDFShowBookmarks.Image")));
            this.chkPDFShowBookmarks.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkPDFShowBookmarks.ImageAlign")));
            this.chkPDFShowBookmarks.ImageIndex = ((int)(resources.GetObject("chkPDFShowBookmarks.ImageIndex")));
            this.chkPDFShowBookmarks.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkPDFShowBookmarks.ImeMode")));
            this.chkPDFShowBookmarks.Location = ((System.Drawing.Point)(resources.GetObject("chkPDFShowBookmarks.Location")));
            this.chkPDFShowBookmarks.Name = "chkPDFShowBookmarks";
            this.chkPDFShowBookmarks.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkPDFShowBookmarks.RightToLeft")));
            this.chkPDFShowBookmarks.Size = ((System.Drawing.Size)(resources.GetObject("chkPDFShowBookmarks.Size")));
            this.chkPDFShowBookmarks.TabIndex = ((int)(resources.GetObject("chkPDFShowBookmarks.TabIndex")));
            this.chkPDFShowBookmarks.Text = resources.GetString("chkPDFShowBookmarks.Text");
            this.chkPDFShowBookmarks.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkPDFShowBookmarks.TextAlign")));
            this.chkPDFShowBookmarks.Visible = ((bool)(resources.GetObject("chkPDFShowBookmarks.Visible")));
            // 
            // lstFonts
            // 
            this.lstFonts.AccessibleDescription = ((string)(resources.GetObject("lstFonts.AccessibleDescription")));
            this.lstFonts.AccessibleName = ((string)(resources.GetObject("lstFonts.AccessibleName")));
            this.lstFonts.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lstFonts.Anchor")));
            this.lstFonts.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lstFonts.BackgroundImage")));
            this.lstFonts.ColumnWidth = ((int)(resources.GetObject("lstFonts.ColumnWidth")));
            this.lstFonts.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lstFonts.Dock")));
            this.lstFonts.Enabled = ((bool)(resources.GetObject("lstFonts.Enabled")));
            this.lstFonts.Font = ((System.Drawing.Font)(resources.GetObject("lstFonts.Font")));
            this.lstFonts.HorizontalExtent = ((int)(resources.GetObject("lstFonts.HorizontalExtent")));
            this.lstFonts.HorizontalScrollbar = ((bool)(resources.GetObject("lstFonts.HorizontalScrollbar")));
            this.lstFonts.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lstFonts.ImeMode")));
            this.lstFonts.IntegralHeight = ((bool)(resources.GetObject("lstFonts.IntegralHeight")));
            this.lstFonts.Location = ((System.Drawing.Point)(resources.GetObject("lstFonts.Location")));
            this.lstFonts.Name = "lstFonts";
            this.lstFonts.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lstFonts.RightToLeft")));
            this.lstFonts.ScrollAlwaysVisible = ((bool)(resources.GetObject("lstFonts.ScrollAlwaysVisible")));
            this.lstFonts.Size = ((System.Drawing.Size)(resources.GetObject("lstFonts.Size")));
            this.lstFonts.TabIndex = ((int)(resources.GetObject("lstFonts.TabIndex")));
            this.lstFonts.Visible = ((bool)(resources.GetObject("lstFonts.Visible")));
            // 
            // cboPDFVersion
            // 
            this.cboPDFVersion.AccessibleDescription = ((string)(resources.GetObject("cboPDFVersion.AccessibleDescription")));
            this.cboPDFVersion.AccessibleName = ((string)(resources.GetObject("cboPDFVersion.AccessibleName")));
            this.cboPDFVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboPDFVersion.Anchor")));
            this.cboPDFVersion.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboPDFVersion.BackgroundImage")));
            this.cboPDFVersion.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboPDFVersion.Dock")));
            this.cboPDFVersion.Enabled = ((bool)(resources.GetObject("cboPDFVersion.Enabled")));
            this.cboPDFVersion.Font = ((System.Drawing.Font)(resources.GetObject("cboPDFVersion.Font")));
            this.cboPDFVersion.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboPDFVersion.ImeMode")));
            this.cboPDFVersion.IntegralHeight = ((bool)(resources.GetObject("cboPDFVersion.IntegralHeight")));
            this.cboPDFVersion.ItemHeight = ((int)(resources.GetObject("cboPDFVersion.ItemHeight")));
            this.cboPDFVersion.Location = ((System.Drawing.Point)(resources.GetObject("cboPDFVersion.Location")));
            this.cboPDFVersion.MaxDropDownItems = ((int)(resources.GetObject("cboPDFVersion.MaxDropDownItems")));
            this.cboPDFVersion.MaxLength = ((int)(resources.GetObject("cboPDFVersion.MaxLength")));
            this.cboPDFVersion.Name = "cboPDFVersion";
            this.cboPDFVersion.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboPDFVersion.RightToLeft")));
            this.cboPDFVersion.Size = ((System.Drawing.Size)(resources.GetObject("cboPDFVersion.Size")));
            this.cboPDFVersion.TabIndex = ((int)(resources.GetObject("cboPDFVersion.TabIndex")));
            this.cboPDFVersion.Text = resources.GetString("cboPDFVersion.Text");
            this.cboPDFVersion.Visible = ((bool)(resources.GetObject("cboPDFVersion.Visible")));
            // 
            // lblPDFVersion
            // 
            this.lblPDFVersion.AccessibleDescription = ((string)(resources.GetObject("lblPDFVersion.AccessibleDescription")));
            this.lblPDFVersion.AccessibleName = ((string)(resources.GetObject("lblPDFVersion.AccessibleName")));
            this.lblPDFVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblPDFVersion.Anchor")));
            this.lblPDFVersion.AutoSize = ((bool)(resources.GetObject("lblPDFVersion.AutoSize")));
            this.lblPDFVersion.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblPDFVersion.Dock")));
            this.lblPDFVersion.Enabled = ((bool)(resources.GetObject("lblPDFVersion.Enabled")));
            this.lblPDFVersion.Font = ((System.Drawing.Font)(resources.GetObject("lblPDFVersion.Font")));
            this.lblPDFVersion.Image = ((System.Drawing.Image)(resources.GetObject("lblPDFVersion.Image")));
            this.lblPDFVersion.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPDFVersion.ImageAlign")));
            this.lblPDFVersion.ImageIndex = ((int)(resources.GetObject("lblPDFVersion.ImageIndex")));
            this.lblPDFVersion.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblPDFVersion.ImeMode")));
            this.lblPDFVersion.Location = ((System.Drawing.Point)(resources.GetObject("lblPDFVersion.Location")));
            this.lblPDFVersion.Name = "lblPDFVersion";
            this.lblPDFVersion.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblPDFVersion.RightToLeft")));
            this.lblPDFVersion.Size = ((System.Drawing.Size)(resources.GetObject("lblPDFVersion.Size")));
            this.lblPDFVersion.TabIndex = ((int)(resources.GetObject("lblPDFVersion.TabIndex")));
            this.lblPDFVersion.Text = resources.GetString("lblPDFVersion.Text");
            this.lblPDFVersion.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPDFVersion.TextAlign")));
            this.lblPDFVersion.Visible = ((bool)(resources.GetObject("lblPDFVersion.Visible")));
            // 
            // lblPDFFilename
            // 
            this.lblPDFFilename.AccessibleDescription = ((string)(resources.GetObject("lblPDFFilename.AccessibleDescription")));
            this.lblPDFFilename.AccessibleName = ((string)(resources.GetObject("lblPDFFilename.AccessibleName")));
            this.lblPDFFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblPDFFilename.Anchor")));
            this.lblPDFFilename.AutoSize = ((bool)(resources.GetObject("lblPDFFilename.AutoSize")));
            this.lblPDFFilename.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblPDFFilename.Dock")));
            this.lblPDFFilename.Enabled = ((bool)(resources.GetObject("lblPDFFilename.Enabled")));
            this.lblPDFFilename.Font = ((System.Drawing.Font)(resources.GetObject("lblPDFFilename.Font")));
            this.lblPDFFilename.Image = ((System.Drawing.Image)(resources.GetObject("lblPDFFilename.Image")));
            this.lblPDFFilename.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPDFFilename.ImageAlign")));
            this.lblPDFFilename.ImageIndex = ((int)(resources.GetObject("lblPDFFilename.ImageIndex")));
            this.lblPDFFilename.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblPDFFilename.ImeMode")));
            this.lblPDFFilename.Location = ((System.Drawing.Point)(resources.GetObject("lblPDFFilename.Location")));
            this.lblPDFFilename.Name = "lblPDFFilename";
            this.lblPDFFilename.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblPDFFilename.RightToLeft")));
            this.lblPDFFilename.Size = ((System.Drawing.Size)(resources.GetObject("lblPDFFilename.Size")));
            this.lblPDFFilename.TabIndex = ((int)(resources.GetObject("lblPDFFilename.TabIndex")));
            this.lblPDFFilename.Text = resources.GetString("lblPDFFilename.Text");
            this.lblPDFFilename.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPDFFilename.TextAlign")));
            this.lblPDFFilename.Visible = ((bool)(resources.GetObject("lblPDFFilename.Visible")));
            // 
            // btnPDFFileName
            // 
            this.btnPDFFileName.AccessibleDescription = ((string)(resources.GetObject("btnPDFFileName.AccessibleDescription")));
            this.btnPDFFileName.AccessibleName = ((string)(resources.GetObject("btnPDFFileName.AccessibleName")));
            this.btnPDFFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnPDFFileName.Anchor")));
            this.btnPDFFileName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPDFFileName.BackgroundImage")));
            this.btnPDFFileName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnPDFFileName.Dock")));
            this.btnPDFFileName.Enabled = ((bool)(resources.GetObject("btnPDFFileName.Enabled")));
            this.btnPDFFileName.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnPDFFileName.FlatStyle")));
            this.btnPDFFileName.Font = ((System.Drawing.Font)(resources.GetObject("btnPDFFileName.Font")));
            this.btnPDFFileName.Image = ((System.Drawing.Image)(resources.GetObject("btnPDFFileName.Image")));
            this.btnPDFFileName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnPDFFileName.ImageAlign")));
            this.btnPDFFileName.ImageIndex = ((int)(resources.GetObject("btnPDFFileName.ImageIndex")));
            this.btnPDFFileName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnPDFFileName.ImeMode")));
            this.btnPDFFileName.Location = ((System.Drawing.Point)(resources.GetObject("btnPDFFileName.Location")));
            this.btnPDFFileName.Name = "btnPDFFileName";
            this.btnPDFFileName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnPDFFileName.RightToLeft")));
            this.btnPDFFileName.Size = ((System.Drawing.Size)(resources.GetObject("btnPDFFileName.Size")));
            this.btnPDFFileName.TabIndex = ((int)(resources.GetObject("btnPDFFileName.TabIndex")));
            this.btnPDFFileName.Text = resources.GetString("btnPDFFileName.Text");
            this.btnPDFFileName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnPDFFileName.TextAlign")));
            this.btnPDFFileName.Visible = ((bool)(resources.GetObject("btnPDFFileName.Visible")));
            // 
            // txtPDFFilename
            // 
            this.txtPDFFilename.AccessibleDescription = ((string)(resources.GetObject("txtPDFFilename.AccessibleDescription")));
            this.txtPDFFilename.AccessibleName = ((string)(resources.GetObject("txtPDFFilename.AccessibleName")));
            this.txtPDFFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtPDFFilename.Anchor")));
            this.txtPDFFilename.AutoSize = ((bool)(resources.GetObject("txtPDFFilename.AutoSize")));
            this.txtPDFFilename.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtPDFFilename.BackgroundImage")));
            this.txtPDFFilename.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtPDFFilename.Dock")));
            this.txtPDFFilename.Enabled = ((bool)(resources.GetObject("txtPDFFilename.Enabled")));
            this.txtPDFFilename.Font = ((System.Drawing.Font)(resources.GetObject("txtPDFFilename.Font")));
            this.txtPDFFilename.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtPDFFilename.ImeMode")));
            this.txtPDFFilename.Location = ((System.Drawing.Point)(resources.GetObject("txtPDFFilename.Location")));
            this.txtPDFFilename.MaxLength = ((int)(resources.GetObject("txtPDFFilename.MaxLength")));
            this.txtPDFFilename.Multiline = ((bool)(resources.GetObject("txtPDFFilename.Multiline")));
            this.txtPDFFilename.Name = "txtPDFFilename";
            this.txtPDFFilename.PasswordChar = ((char)(resources.GetObject("txtPDFFilename.PasswordChar")));
            this.txtPDFFilename.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtPDFFilename.RightToLeft")));
            this.txtPDFFilename.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtPDFFilename.ScrollBars")));
            this.txtPDFFilename.Size = ((System.Drawing.Size)(resources.GetObject("txtPDFFilename.Size")));
            this.txtPDFFilename.TabIndex = ((int)(resources.GetObject("txtPDFFilename.TabIndex")));
            this.txtPDFFilename.Text = resources.GetString("txtPDFFilename.Text");
            this.txtPDFFilename.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtPDFFilename.TextAlign")));
            this.txtPDFFilename.Visible = ((bool)(resources.GetObject("txtPDFFilename.Visible")));
            this.txtPDFFilename.WordWrap = ((bool)(resources.GetObject("txtPDFFilename.WordWrap")));
            // 
            // chkHTMLRemoveVerticalSpace
            // 
            this.chkHTMLRemoveVerticalSpace.AccessibleDescription = ((string)(resources.GetObject("chkHTMLRemoveVerticalSpace.AccessibleDescription")));
            this.chkHTMLRemoveVerticalSpace.AccessibleName = ((string)(resources.GetObject("chkHTMLRemoveVerticalSpace.AccessibleName")));
            this.chkHTMLRemoveVerticalSpace.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkHTMLRemoveVerticalSpace.Anchor")));
            this.chkHTMLRemoveVerticalSpace.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkHTMLRemoveVerticalSpace.Appearance")));
            this.chkHTMLRemoveVerticalSpace.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkHTMLRemoveVerticalSpace.BackgroundImage")));
            this.chkHTMLRemoveVerticalSpace.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkHTMLRemoveVerticalSpace.CheckAlign")));
            this.chkHTMLRemoveVerticalSpace.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkHTMLRemoveVerticalSpace.Dock")));
            this.chkHTMLRemoveVerticalSpace.Enabled = ((bool)(resources.GetObject("chkHTMLRemoveVerticalSpace.Enabled")));
            this.chkHTMLRemoveVerticalSpace.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkHTMLRemoveVerticalSpace.FlatStyle")));
            this.chkHTMLRemoveVerticalSpace.Font = ((System.Drawing.Font)(resources.GetObject("chkHTMLRemoveVerticalSpace.Font")));
            this.chkHTMLRemoveVerticalSpace.Image = ((System.Drawing.Image)(resources.GetObject("chkHTMLRemoveVerticalSpace.Image")));
            this.chkHTMLRemoveVerticalSpace.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkHTMLRemoveVerticalSpace.ImageAlign")));
            this.chkHTMLRemoveVerticalSpace.ImageIndex = ((int)(resources.GetObject("chkHTMLRemoveVerticalSpace.ImageIndex")));
            this.chkHTMLRemoveVerticalSpace.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkHTMLRemoveVerticalSpace.ImeMode")));
            this.chkHTMLRemoveVerticalSpace.Location = ((System.Drawing.Point)(resources.GetObject("chkHTMLRemoveVerticalSpace.Location")));
            this.chkHTMLRemoveVerticalSpace.Name = "chkHTMLRemoveVerticalSpace";
            this.chkHTMLRemoveVerticalSpace.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkHTMLRemoveVerticalSpace.RightToLeft")));
            this.chkHTMLRemoveVerticalSpace.Size = ((System.Drawing.Size)(resources.GetObject("chkHTMLRemoveVerticalSpace.Size")));
            this.chkHTMLRemoveVerticalSpace.TabIndex = ((int)(resources.GetObject("chkHTMLRemoveVerticalSpace.TabIndex")));
            this.chkHTMLRemoveVerticalSpace.Text = resources.GetString("chkHTMLRemoveVerticalSpace.Text");
            this.chkHTMLRemoveVerticalSpace.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkHTMLRemoveVerticalSpace.TextAlign")));
            this.chkHTMLRemoveVerticalSpace.Visible = ((bool)(resources.GetObject("chkHTMLRemoveVerticalSpace.Visible")));
            // 
            // chkMultiPageOutput
            // 
            this.chkMultiPageOutput.AccessibleDescription = ((string)(resources.GetObject("chkMultiPageOutput.AccessibleDescription")));
            this.chkMultiPageOutput.AccessibleName = ((string)(resources.GetObject("chkMultiPageOutput.AccessibleName")));
            this.chkMultiPageOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkMultiPageOutput.Anchor")));
            this.chkMultiPageOutput.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkMultiPageOutput.Appearance")));
            this.chkMultiPageOutput.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkMultiPageOutput.BackgroundImage")));
            this.chkMultiPageOutput.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkMultiPageOutput.CheckAlign")));
            this.chkMultiPageOutput.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkMultiPageOutput.Dock")));
            this.chkMultiPageOutput.Enabled = ((bool)(resources.GetObject("chkMultiPageOutput.Enabled")));
            this.chkMultiPageOutput.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkMultiPageOutput.FlatStyle")));
            this.chkMultiPageOutput.Font = ((System.Drawing.Font)(resources.GetObject("chkMultiPageOutput.Font")));
            this.chkMultiPageOutput.Image = ((System.Drawing.Image)(resources.GetObject("chkMultiPageOutput.Image")));
            this.chkMultiPageOutput.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkMultiPageOutput.ImageAlign")));
            this.chkMultiPageOutput.ImageIndex = ((int)(resources.GetObject("chkMultiPageOutput.ImageIndex")));
            this.chkMultiPageOutput.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkMultiPageOutput.ImeMode")));
            this.chkMultiPageOutput.Location = ((System.Drawing.Point)(resources.GetObject("chkMultiPageOutput.Location")));
            this.chkMultiPageOutput.Name = "chkMultiPageOutput";
            this.chkMultiPageOutput.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkMultiPageOutput.RightToLeft")));
            this.chkMultiPageOutput.Size = ((System.Drawing.Size)(resources.GetObject("chkMultiPageOutput.Size")));
            this.chkMultiPageOutput.TabIndex = ((int)(resources.GetObject("chkMultiPageOutput.TabIndex")));
            this.chkMultiPageOutput.Text = resources.GetString("chkMultiPageOutput.Text");
            this.chkMultiPageOutput.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkMultiPageOutput.TextAlign")));
            this.chkMultiPageOutput.Visible = ((bool)(resources.GetObject("chkMultiPageOutput.Visible")));
            // 
            // chkHTMLIncludePageMargins
            // 
            this.chkHTMLIncludePageMargins.AccessibleDescription = ((string)(resources.GetObject("chkHTMLIncludePageMargins.AccessibleDescription")));
            this.chkHTMLIncludePageMargins.AccessibleName = ((string)(resources.GetObject("chkHTMLIncludePageMargins.AccessibleName")));
            this.chkHTMLIncludePageMargins.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkHTMLIncludePageMargins.Anchor")));
            this.chkHTMLIncludePageMargins.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkHTMLIncludePageMargins.Appearance")));
            this.chkHTMLIncludePageMargins.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkHTMLIncludePageMargins.BackgroundImage")));
            this.chkHTMLIncludePageMargins.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkHTMLIncludePageMargins.CheckAlign")));
            this.chkHTMLIncludePageMargins.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkHTMLIncludePageMargins.Dock")));
            this.chkHTMLIncludePageMargins.Enabled = ((bool)(resources.GetObject("chkHTMLIncludePageMargins.Enabled")));
            this.chkHTMLIncludePageMargins.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkHTMLIncludePageMargins.FlatStyle")));
            this.chkHTMLIncludePageMargins.Font = ((System.Drawing.Font)(resources.GetObject("chkHTMLIncludePageMargins.Font")));
            this.chkHTMLIncludePageMargins.Image = ((System.Drawing.Image)(resources.GetObject("chkHTMLIncludePageMargins.Image")));
            this.chkHTMLIncludePageMargins.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkHTMLIncludePageMargins.ImageAlign")));
            this.chkHTMLIncludePageMargins.ImageIndex = ((int)(resources.GetObject("chkHTMLIncludePageMargins.ImageIndex")));
            this.chkHTMLIncludePageMargins.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkHTMLIncludePageMargins.ImeMode")));
            this.chkHTMLIncludePageMargins.Location = ((System.Drawing.Point)(resources.GetObject("chkHTMLIncludePageMargins.Location")));
            this.chkHTMLIncludePageMargins.Name = "chkHTMLIncludePageMargins";
            this.chkHTMLIncludePageMargins.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkHTMLIncludePageMargins.RightToLeft")));
            this.chkHTMLIncludePageMargins.Size = ((System.Drawing.Size)(resources.GetObject("chkHTMLIncludePageMargins.Size")));
            this.chkHTMLIncludePageMargins.TabIndex = ((int)(resources.GetObject("chkHTMLIncludePageMargins.TabIndex")));
            this.chkHTMLIncludePageMargins.Text = resources.GetString("chkHTMLIncludePageMargins.Text");
            this.chkHTMLIncludePageMargins.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkHTMLIncludePageMargins.TextAlign")));
            this.chkHTMLIncludePageMargins.Visible = ((bool)(resources.GetObject("chkHTMLIncludePageMargins.Visible")));
            // 
            // chkCreateFrames
            // 
            this.chkCreateFrames.AccessibleDescription = ((string)(resources.GetObject("chkCreateFrames.AccessibleDescription")));
            this.chkCreateFrames.AccessibleName = ((string)(resources.GetObject("chkCreateFrames.AccessibleName")));
            this.chkCreateFrames.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkCreateFrames.Anchor")));
            this.chkCreateFrames.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkCreateFrames.Appearance")));
            this.chkCreateFrames.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkCreateFrames.BackgroundImage")));
            this.chkCreateFrames.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkCreateFrames.CheckAlign")));
            this.chkCreateFrames.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkCreateFrames.Dock")));
            this.chkCreateFrames.Enabled = ((bool)(resources.GetObject("chkCreateFrames.Enabled")));
            this.chkCreateFrames.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkCreateFrames.FlatStyle")));
            this.chkCreateFrames.Font = ((System.Drawing.Font)(resources.GetObject("chkCreateFrames.Font")));
            this.chkCreateFrames.Image = ((System.Drawing.Image)(resources.GetObject("chkCreateFrames.Image")));
            this.chkCreateFrames.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkCreateFrames.ImageAlign")));
            this.chkCreateFrames.ImageIndex = ((int)(resources.GetObject("chkCreateFrames.ImageIndex")));
            this.chkCreateFrames.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkCreateFrames.ImeMode")));
            this.chkCreateFrames.Location = ((System.Drawing.Point)(resources.GetObject("chkCreateFrames.Location")));
            this.chkCreateFrames.Name = "chkCreateFrames";
            this.chkCreateFrames.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkCreateFrames.RightToLeft")));
            this.chkCreateFrames.Size = ((System.Drawing.Size)(resources.GetObject("chkCreateFrames.Size")));
            this.chkCreateFrames.TabIndex = ((int)(resources.GetObject("chkCreateFrames.TabIndex")));
            this.chkCreateFrames.Text = resources.GetString("chkCreateFrames.Text");
            this.chkCreateFrames.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkCreateFrames.TextAlign")));
            this.chkCreateFrames.Visible = ((bool)(resources.GetObject("chkCreateFrames.Visible")));
            // 
            // chkHTMLIncludeHtmlHeader
            // 
            this.chkHTMLIncludeHtmlHeader.AccessibleDescription = ((string)(resources.GetObject("chkHTMLIncludeHtmlHeader.AccessibleDescription")));
            this.chkHTMLIncludeHtmlHeader.AccessibleName = ((string)(resources.GetObject("chkHTMLIncludeHtmlHeader.AccessibleName")));
            this.chkHTMLIncludeHtmlHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkHTMLIncludeHtmlHeader.Anchor")));
            this.chkHTMLIncludeHtmlHeader.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkHTMLIncludeHtmlHeader.Appearance")));
            this.chkHTMLIncludeHtmlHeader.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkHTMLIncludeHtmlHeader.BackgroundImage")));
            this.chkHTMLIncludeHtmlHeader.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkHTMLIncludeHtmlHeader.CheckAlign")));
            this.chkHTMLIncludeHtmlHeader.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkHTMLIncludeHtmlHeader.Dock")));
            this.chkHTMLIncludeHtmlHeader.Enabled = ((bool)(resources.GetObject("chkHTMLIncludeHtmlHeader.Enabled")));
            this.chkHTMLIncludeHtmlHeader.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkHTMLIncludeHtmlHeader.FlatStyle")));
            this.chkHTMLIncludeHtmlHeader.Font = ((System.Drawing.Font)(resources.GetObject("chkHTMLIncludeHtmlHeader.Font")));
            this.chkHTMLIncludeHtmlHeader.Image = ((System.Drawing.Image)(resources.GetObject("chkHTMLIncludeHtmlHeader.Image")));
            this.chkHTMLIncludeHtmlHeader.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkHTMLIncludeHtmlHeader.ImageAlign")));
            this.chkHTMLIncludeHtmlHeader.ImageIndex = ((int)(resources.GetObject("chkHTMLIncludeHtmlHeader.ImageIndex")));
            this.chkHTMLIncludeHtmlHeader.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkHTMLIncludeHtmlHeader.ImeMode")));
            this.chkHTMLIncludeHtmlHeader.Location = ((System.Drawing.Point)(resources.GetObject("chkHTMLIncludeHtmlHeader.Location")));
            this.chkHTMLIncludeHtmlHeader.Name = "chkHTMLIncludeHtmlHeader";
            this.chkHTMLIncludeHtmlHeader.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkHTMLIncludeHtmlHeader.RightToLeft")));
            this.chkHTMLIncludeHtmlHeader.Size = ((System.Drawing.Size)(resources.GetObject("chkHTMLIncludeHtmlHeader.Size")));
            this.chkHTMLIncludeHtmlHeader.TabIndex = ((int)(resources.GetObject("chkHTMLIncludeHtmlHeader.TabIndex")));
            this.chkHTMLIncludeHtmlHeader.Text = resources.GetString("chkHTMLIncludeHtmlHeader.Text");
            this.chkHTMLIncludeHtmlHeader.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkHTMLIncludeHtmlHeader.TextAlign")));
            this.chkHTMLIncludeHtmlHeader.Visible = ((bool)(resources.GetObject("chkHTMLIncludeHtmlHeader.Visible")));
            // 
            // cboHTMLBookMark
            // 
            this.cboHTMLBookMark.AccessibleDescription = ((string)(resources.GetObject("cboHTMLBookMark.AccessibleDescription")));
            this.cboHTMLBookMark.AccessibleName = ((string)(resources.GetObject("cboHTMLBookMark.AccessibleName")));
            this.cboHTMLBookMark.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboHTMLBookMark.Anchor")));
            this.cboHTMLBookMark.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboHTMLBookMark.BackgroundImage")));
            this.cboHTMLBookMark.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboHTMLBookMark.Dock")));
            this.cboHTMLBookMark.Enabled = ((bool)(resources.GetObject("cboHTMLBookMark.Enabled")));
            this.cboHTMLBookMark.Font = ((System.Drawing.Font)(resources.GetObject("cboHTMLBookMark.Font")));
            this.cboHTMLBookMark.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboHTMLBookMark.ImeMode")));
            this.cboHTMLBookMark.IntegralHeight = ((bool)(resources.GetObject("cboHTMLBookMark.IntegralHeight")));
            this.cboHTMLBookMark.ItemHeight = ((int)(resources.GetObject("cboHTMLBookMark.ItemHeight")));
            this.cboHTMLBookMark.Location = ((System.Drawing.Point)(resources.GetObject("cboHTMLBookMark.Location")));
            this.cboHTMLBookMark.MaxDropDownItems = ((int)(resources.GetObject("cboHTMLBookMark.MaxDropDownItems")));
            this.cboHTMLBookMark.MaxLength = ((int)(resources.GetObject("cboHTMLBookMark.MaxLength")));
            this.cboHTMLBookMark.Name = "cboHTMLBookMark";
            this.cboHTMLBookMark.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboHTMLBookMark.RightToLeft")));
            this.cboHTMLBookMark.Size = ((System.Drawing.Size)(resources.GetObject("cboHTMLBookMark.Size")));
            this.cboHTMLBookMark.TabIndex = ((int)(resources.GetObject("cboHTMLBookMark.TabIndex")));
            this.cboHTMLBookMark.Text = resources.GetString("cboHTMLBookMark.Text");
            this.cboHTMLBookMark.Visible = ((bool)(resources.GetObject("cboHTMLBookMark.Visible")));
            // 
            // lblHTMLBookMArk
            // 
            this.lblHTMLBookMArk.AccessibleDescription = ((string)(resources.GetObject("lblHTMLBookMArk.AccessibleDescription")));
            this.lblHTMLBookMArk.AccessibleName = ((string)(resources.GetObject("lblHTMLBookMArk.AccessibleName")));
            this.lblHTMLBookMArk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblHTMLBookMArk.Anchor")));
            this.lblHTMLBookMArk.AutoSize = ((bool)(resources.GetObject("lblHTMLBookMArk.AutoSize")));
            this.lblHTMLBookMArk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblHTMLBookMArk.Dock")));
            this.lblHTMLBookMArk.Enabled = ((bool)(resources.GetObject("lblHTMLBookMArk.Enabled")));
            this.lblHTMLBookMArk.Font = ((System.Drawing.Font)(resources.GetObject("lblHTMLBookMArk.Font")));
            this.lblHTMLBookMArk.Image = ((System.Drawing.Image)(resources.GetObject("lblHTMLBookMArk.Image")));
            this.lblHTMLBookMArk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHTMLBookMArk.ImageAlign")));
            this.lblHTMLBookMArk.ImageIndex = ((int)(resources.GetObject("lblHTMLBookMArk.ImageIndex")));
            this.lblHTMLBookMArk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblHTMLBookMArk.ImeMode")));
            this.lblHTMLBookMArk.Location = ((System.Drawing.Point)(resources.GetObject("lblHTMLBookMArk.Location")));
            this.lblHTMLBookMArk.Name = "lblHTMLBookMArk";
            this.lblHTMLBookMArk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblHTMLBookMArk.RightToLeft")));
            this.lblHTMLBookMArk.Size = ((System.Drawing.Size)(resources.GetObject("lblHTMLBookMArk.Size")));
            this.lblHTMLBookMArk.TabIndex = ((int)(resources.GetObject("lblHTMLBookMArk.TabIndex")));
            this.lblHTMLBookMArk.Text = resources.GetString("lblHTMLBookMArk.Text");
            this.lblHTMLBookMArk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHTMLBookMArk.TextAlign")));
            this.lblHTMLBookMArk.Visible = ((bool)(resources.GetObject("lblHTMLBookMArk.Visible")));
            // 
            // cboHTMLCharSet
            // 
            this.cboHTMLCharSet.AccessibleDescription = ((string)(resources.GetObject("cboHTMLCharSet.AccessibleDescription")));
            this.cboHTMLCharSet.AccessibleName = ((string)(resources.GetObject("cboHTMLCharSet.AccessibleName")));
            this.cboHTMLCharSet.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboHTMLCharSet.Anchor")));
            this.cboHTMLCharSet.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboHTMLCharSet.BackgroundImage")));
            this.cboHTMLCharSet.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboHTMLCharSet.Dock")));
            this.cboHTMLCharSet.Enabled = ((bool)(resources.GetObject("cboHTMLCharSet.Enabled")));
            this.cboHTMLCharSet.Font = ((System.Drawing.Font)(resources.GetObject("cboHTMLCharSet.Font")));
            this.cboHTMLCharSet.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboHTMLCharSet.ImeMode")));
            this.cboHTMLCharSet.IntegralHeight = ((bool)(resources.GetObject("cboHTMLCharSet.IntegralHeight")));
            this.cboHTMLCharSet.ItemHeight = ((int)(resources.GetObject("cboHTMLCharSet.ItemHeight")));
            this.cboHTMLCharSet.Location = ((System.Drawing.Point)(resources.GetObject("cboHTMLCharSet.Location")));
            this.cboHTMLCharSet.MaxDropDownItems = ((int)(resources.GetObject("cboHTMLCharSet.MaxDropDownItems")));
            this.cboHTMLCharSet.MaxLength = ((int)(resources.GetObject("cboHTMLCharSet.MaxLength")));
            this.cboHTMLCharSet.Name = "cboHTMLCharSet";
            this.cboHTMLCharSet.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboHTMLCharSet.RightToLeft")));
            this.cboHTMLCharSet.Size = ((System.Drawing.Size)(resources.GetObject("cboHTMLCharSet.Size")));
            this.cboHTMLCharSet.TabIndex = ((int)(resources.GetObject("cboHTMLCharSet.TabIndex")));
            this.cboHTMLCharSet.Text = resources.GetString("cboHTMLCharSet.Text");
            this.cboHTMLCharSet.Visible = ((bool)(resources.GetObject("cboHTMLCharSet.Visible")));
            // 
            // lblHTMLCharset
            // 
            this.lblHTMLCharset.AccessibleDescription = ((string)(resources.GetObject("lblHTMLCharset.AccessibleDescription")));
            this.lblHTMLCharset.AccessibleName = ((string)(resources.GetObject("lblHTMLCharset.AccessibleName")));
            this.lblHTMLCharset.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblHTMLCharset.Anchor")));
            this.lblHTMLCharset.AutoSize = ((bool)(resources.GetObject("lblHTMLCharset.AutoSize")));
            this.lblHTMLCharset.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblHTMLCharset.Dock")));
            this.lblHTMLCharset.Enabled = ((bool)(resources.GetObject("lblHTMLCharset.Enabled")));
            this.lblHTMLCharset.Font = ((System.Drawing.Font)(resources.GetObject("lblHTMLCharset.Font")));
            this.lblHTMLCharset.Image = ((System.Drawing.Image)(resources.GetObject("lblHTMLCharset.Image")));
            this.lblHTMLCharset.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHTMLCharset.ImageAlign")));
            this.lblHTMLCharset.ImageIndex = ((int)(resources.GetObject("lblHTMLCharset.ImageIndex")));
            this.lblHTMLCharset.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblHTMLCharset.ImeMode")));
            this.lblHTMLCharset.Location = ((System.Drawing.Point)(resources.GetObject("lblHTMLCharset.Location")));
            this.lblHTMLCharset.Name = "lblHTMLCharset";
            this.lblHTMLCharset.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblHTMLCharset.RightToLeft")));
            this.lblHTMLCharset.Size = ((System.Drawing.Size)(resources.GetObject("lblHTMLCharset.Size")));
            this.lblHTMLCharset.TabIndex = ((int)(resources.GetObject("lblHTMLCharset.TabIndex")));
            this.lblHTMLCharset.Text = resources.GetString("lblHTMLCharset.Text");
            this.lblHTMLCharset.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHTMLCharset.TextAlign")));
            this.lblHTMLCharset.Visible = ((bool)(resources.GetObject("lblHTMLCharset.Visible")));
            // 
            // txtHTMLTitle
            // 
            this.txtHTMLTitle.AccessibleDescription = ((string)(resources.GetObject("txtHTMLTitle.AccessibleDescription")));
            this.txtHTMLTitle.AccessibleName = ((string)(resources.GetObject("txtHTMLTitle.AccessibleName")));
            this.txtHTMLTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtHTMLTitle.Anchor")));
            this.txtHTMLTitle.AutoSize = ((bool)(resources.GetObject("txtHTMLTitle.AutoSize")));
            this.txtHTMLTitle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtHTMLTitle.BackgroundImage")));
            this.txtHTMLTitle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtHTMLTitle.Dock")));
            this.txtHTMLTitle.Enabled = ((bool)(resources.GetObject("txtHTMLTitle.Enabled")));
            this.txtHTMLTitle.Font = ((System.Drawing.Font)(resources.GetObject("txtHTMLTitle.Font")));
            this.txtHTMLTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtHTMLTitle.ImeMode")));
            this.txtHTMLTitle.Location = ((System.Drawing.Point)(resources.GetObject("txtHTMLTitle.Location")));
            this.txtHTMLTitle.MaxLength = ((int)(resources.GetObject("txtHTMLTitle.MaxLength")));
            this.txtHTMLTitle.Multiline = ((bool)(resources.GetObject("txtHTMLTitle.Multiline")));
            this.txtHTMLTitle.Name = "txtHTMLTitle";
            this.txtHTMLTitle.PasswordChar = ((char)(resources.GetObject("txtHTMLTitle.PasswordChar")));
            this.txtHTMLTitle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtHTMLTitle.RightToLeft")));
            this.txtHTMLTitle.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtHTMLTitle.ScrollBars")));
            this.txtHTMLTitle.Size = ((System.Drawing.Size)(resources.GetObject("txtHTMLTitle.Size")));
            this.txtHTMLTitle.TabIndex = ((int)(resources.GetObject("txtHTMLTitle.TabIndex")));
            this.txtHTMLTitle.Text = resources.GetString("txtHTMLTitle.Text");
            this.txtHTMLTitle.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtHTMLTitle.TextAlign")));
            this.txtHTMLTitle.Visible = ((bool)(resources.GetObject("txtHTMLTitle.Visible")));
            this.txtHTMLTitle.WordWrap = ((bool)(resources.GetObject("txtHTMLTitle.WordWrap")));
            // 
            // lblHTMLTitle
            // 
            this.lblHTMLTitle.AccessibleDescription = ((string)(resources.GetObject("lblHTMLTitle.AccessibleDescription")));
            this.lblHTMLTitle.AccessibleName = ((string)(resources.GetObject("lblHTMLTitle.AccessibleName")));
            this.lblHTMLTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblHTMLTitle.Anchor")));
            this.lblHTMLTitle.AutoSize = ((bool)(resources.GetObject("lblHTMLTitle.AutoSize")));
            this.lblHTMLTitle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblHTMLTitle.Dock")));
            this.lblHTMLTitle.Enabled = ((bool)(resources.GetObject("lblHTMLTitle.Enabled")));
            this.lblHTMLTitle.Font = ((System.Drawing.Font)(resources.GetObject("lblHTMLTitle.Font")));
            this.lblHTMLTitle.Image = ((System.Drawing.Image)(resources.GetObject("lblHTMLTitle.Image")));
            this.lblHTMLTitle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHTMLTitle.ImageAlign")));
            this.lblHTMLTitle.ImageIndex = ((int)(resources.GetObject("lblHTMLTitle.ImageIndex")));
            this.lblHTMLTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblHTMLTitle.ImeMode")));
            this.lblHTMLTitle.Location = ((System.Drawing.Point)(resources.GetObject("lblHTMLTitle.Location")));
            this.lblHTMLTitle.Name = "lblHTMLTitle";
            this.lblHTMLTitle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblHTMLTitle.RightToLeft")));
            this.lblHTMLTitle.Size = ((System.Drawing.Size)(resources.GetObject("lblHTMLTitle.Size")));
            this.lblHTMLTitle.TabIndex = ((int)(resources.GetObject("lblHTMLTitle.TabIndex")));
            this.lblHTMLTitle.Text = resources.GetString("lblHTMLTitle.Text");
            this.lblHTMLTitle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHTMLTitle.TextAlign")));
            this.lblHTMLTitle.Visible = ((bool)(resources.GetObject("lblHTMLTitle.Visible")));
            // 
            // btnHTMLFolder
            // 
            this.btnHTMLFolder.AccessibleDescription = ((string)(resources.GetObject("btnHTMLFolder.AccessibleDescription")));
            this.btnHTMLFolder.AccessibleName = ((string)(resources.GetObject("btnHTMLFolder.AccessibleName")));
            this.btnHTMLFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnHTMLFolder.Anchor")));
            this.btnHTMLFolder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnHTMLFolder.BackgroundImage")));
            this.btnHTMLFolder.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnHTMLFolder.Dock")));
            this.btnHTMLFolder.Enabled = ((bool)(resources.GetObject("btnHTMLFolder.Enabled")));
            this.btnHTMLFolder.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnHTMLFolder.FlatStyle")));
            this.btnHTMLFolder.Font = ((System.Drawing.Font)(resources.GetObject("btnHTMLFolder.Font")));
            this.btnHTMLFolder.Image = ((System.Drawing.Image)(resources.GetObject("btnHTMLFolder.Image")));
            this.btnHTMLFolder.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnHTMLFolder.ImageAlign")));
            this.btnHTMLFolder.ImageIndex = ((int)(resources.GetObject("btnHTMLFolder.ImageIndex")));
            this.btnHTMLFolder.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnHTMLFolder.ImeMode")));
            this.btnHTMLFolder.Location = ((System.Drawing.Point)(resources.GetObject("btnHTMLFolder.Location")));
            this.btnHTMLFolder.Name = "btnHTMLFolder";
            this.btnHTMLFolder.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnHTMLFolder.RightToLeft")));
            this.btnHTMLFolder.Size = ((System.Drawing.Size)(resources.GetObject("btnHTMLFolder.Size")));
            this.btnHTMLFolder.TabIndex = ((int)(resources.GetObject("btnHTMLFolder.TabIndex")));
            this.btnHTMLFolder.Text = resources.GetString("btnHTMLFolder.Text");
            this.btnHTMLFolder.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnHTMLFolder.TextAlign")));
            this.btnHTMLFolder.Visible = ((bool)(resources.GetObject("btnHTMLFolder.Visible")));
            // 
            // lblHTMLFolder
            // 
            this.lblHTMLFolder.AccessibleDescription = ((string)(resources.GetObject("lblHTMLFolder.AccessibleDescription")));
            this.lblHTMLFolder.AccessibleName = ((string)(resources.GetObject("lblHTMLFolder.AccessibleName")));
            this.lblHTMLFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblHTMLFolder.Anchor")));
            this.lblHTMLFolder.AutoSize = ((bool)(resources.GetObject("lblHTMLFolder.AutoSize")));
            this.lblHTMLFolder.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblHTMLFolder.Dock")));
            this.lblHTMLFolder.Enabled = ((bool)(resources.GetObject("lblHTMLFolder.Enabled")));
            this.lblHTMLFolder.Font = ((System.Drawing.Font)(resources.GetObject("lblHTMLFolder.Font")));
            this.lblHTMLFolder.Image = ((System.Drawing.Image)(resources.GetObject("lblHTMLFolder.Image")));
            this.lblHTMLFolder.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHTMLFolder.ImageAlign")));
            this.lblHTMLFolder.ImageIndex = ((int)(resources.GetObject("lblHTMLFolder.ImageIndex")));
            this.lblHTMLFolder.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblHTMLFolder.ImeMode")));
            this.lblHTMLFolder.Location = ((System.Drawing.Point)(resources.GetObject("lblHTMLFolder.Location")));
            this.lblHTMLFolder.Name = "lblHTMLFolder";
            this.lblHTMLFolder.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblHTMLFolder.RightToLeft")));
            this.lblHTMLFolder.Size = ((System.Drawing.Size)(resources.GetObject("lblHTMLFolder.Size")));
            this.lblHTMLFolder.TabIndex = ((int)(resources.GetObject("lblHTMLFolder.TabIndex")));
            this.lblHTMLFolder.Text = resources.GetString("lblHTMLFolder.Text");
            this.lblHTMLFolder.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHTMLFolder.TextAlign")));
            this.lblHTMLFolder.Visible = ((bool)(resources.GetObject("lblHTMLFolder.Visible")));
            // 
            // txtHTMLFolder
            // 
            this.txtHTMLFolder.AccessibleDescription = ((string)(resources.GetObject("txtHTMLFolder.AccessibleDescription")));
            this.txtHTMLFolder.AccessibleName = ((string)(resources.GetObject("txtHTMLFolder.AccessibleName")));
            this.txtHTMLFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtHTMLFolder.Anchor")));
            this.txtHTMLFolder.AutoSize = ((bool)(resources.GetObject("txtHTMLFolder.AutoSize")));
            this.txtHTMLFolder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtHTMLFolder.BackgroundImage")));
            this.txtHTMLFolder.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtHTMLFolder.Dock")));
            this.txtHTMLFolder.Enabled = ((bool)(resources.GetObject("txtHTMLFolder.Enabled")));
            this.txtHTMLFolder.Font = ((System.Drawing.Font)(resources.GetObject("txtHTMLFolder.Font")));
            this.txtHTMLFolder.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtHTMLFolder.ImeMode")));
            this.txtHTMLFolder.Location = ((System.Drawing.Point)(resources.GetObject("txtHTMLFolder.Location")));
            this.txtHTMLFolder.MaxLength = ((int)(resources.GetObject("txtHTMLFolder.MaxLength")));
            this.txtHTMLFolder.Multiline = ((bool)(resources.GetObject("txtHTMLFolder.Multiline")));
            this.txtHTMLFolder.Name = "txtHTMLFolder";
            this.txtHTMLFolder.PasswordChar = ((char)(resources.GetObject("txtHTMLFolder.PasswordChar")));
            this.txtHTMLFolder.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtHTMLFolder.RightToLeft")));
            this.txtHTMLFolder.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtHTMLFolder.ScrollBars")));
            this.txtHTMLFolder.Size = ((System.Drawing.Size)(resources.GetObject("txtHTMLFolder.Size")));
            this.txtHTMLFolder.TabIndex = ((int)(resources.GetObject("txtHTMLFolder.TabIndex")));
            this.txtHTMLFolder.Text = resources.GetString("txtHTMLFolder.Text");
            this.txtHTMLFolder.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtHTMLFolder.TextAlign")));
            this.txtHTMLFolder.Visible = ((bool)(resources.GetObject("txtHTMLFolder.Visible")));
            this.txtHTMLFolder.WordWrap = ((bool)(resources.GetObject("txtHTMLFolder.WordWrap")));
            // 
            // pgOptions
            // 
            this.pgOptions.AccessibleDescription = ((string)(resources.GetObject("pgOptions.AccessibleDescription")));
            this.pgOptions.AccessibleName = ((string)(resources.GetObject("pgOptions.AccessibleName")));
            this.pgOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pgOptions.Anchor")));
            this.pgOptions.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pgOptions.BackgroundImage")));
            this.pgOptions.CommandsVisibleIfAvailable = true;
            this.pgOptions.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pgOptions.Dock")));
            this.pgOptions.Enabled = ((bool)(resources.GetObject("pgOptions.Enabled")));
            this.pgOptions.Font = ((System.Drawing.Font)(resources.GetObject("pgOptions.Font")));
            this.pgOptions.HelpVisible = ((bool)(resources.GetObject("pgOptions.HelpVisible")));
            this.pgOptions.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pgOptions.ImeMode")));
            this.pgOptions.LargeButtons = false;
            this.pgOptions.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.pgOptions.Location = ((System.Drawing.Point)(resources.GetObject("pgOptions.Location")));
            this.pgOptions.Name = "pgOptions";
            this.pgOptions.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pgOptions.RightToLeft")));
            this.pgOptions.Size = ((System.Drawing.Size)(resources.GetObject("pgOptions.Size")));
            this.pgOptions.TabIndex = ((int)(resources.GetObject("pgOptions.TabIndex")));
            this.pgOptions.Text = resources.GetString("pgOptions.Text");
            this.pgOptions.ViewBackColor = System.Drawing.SystemColors.Window;
            this.pgOptions.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.pgOptions.Visible = ((bool)(resources.GetObject("pgOptions.Visible")));
            // 
            // ExportPopUp
            // 
            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.btnCancel;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.pgOptions);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblExportOptions);
            this.Controls.Add(this.lblExportFormat);
            this.Controls.Add(this.cboExportFormat);
            this.Controls.Add(this.pBanner);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "ExportPopUp";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.pBanner.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #endregion

		#region UI Event Handlers
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // Stays null for an exporter type the switch does not list, and Export is then
                // called with a null file name.
                string filename=null;
                 
                //HtmlExport
                //PdfExport
                //RtfExport
                //TextExport
                //TiffExport
                //XlsExport
                if(this.dataWriterExporter == null)
                {
                    MessageBox.Show("Eell this shouldnt happen at all");
                    return;
                }

                // The match uses the full runtime type name, so these strings must equal the type
                // names created in cboExportFormat_SelectedIndexChanged.
                switch(this.dataWriterExporter.GetType().ToString())
                {
                    case "DataDynamics.ActiveReports.Export.Html.HtmlExport":
                        filename = this.downloadFile("HTML Files", ".html");
                        break;
                    case "DataDynamics.ActiveReports.Export.Pdf.PdfExport":
                        filename = this.downloadFile("Portable Document Format", ".pdf");
                        break;
                    case "DataDynamics.ActiveReports.Export.Rtf.RtfExport":
                        filename = this.downloadFile("Rich Text Format", ".rtf");
                        break;
                    case "DataDynamics.ActiveReports.Export.Text.TextExport":
                        filename = this.downloadFile("Plain Text Format", ".txt");
                        break;
                    case "DataDynamics.ActiveReports.Export.Tiff.TiffExport":
                        filename = this.downloadFile("TIFF Format", ".tiff");
                        break;
                    case "DataDynamics.ActiveReports.Export.Xls.XlsExport":
                        filename = this.downloadFile("Excel File Format", ".xls");
                        break;
                    default:
                        filename = null;
                        break;
                }

                // Exceptions other than the cancel signal and IOException propagate to the caller,
                // after finally has restored the cursor and closed the form.
                this.dataWriterExporter.Export(this.doc, filename);
            }
            catch( ExportPopUp.CancelExportException )
            {
                //return to the calling form aparently if an exception
                //occurs we assume a cancel was pressed.
                return;
            }
            catch( IOException ex)
            {
                // Full details go only to the console; the user sees a generic message.
                Console.WriteLine( ex.ToString() );
                MessageBox.Show(this, 
                                "An Error occured during the export.  This window will be closed.", 
                                "Export Error", 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);                
                // finally calls Close a second time after this one.
                base.Close();
            }
            finally
            {
                // finally runs on every exit, including the early return and the cancel path, so
                // the form closes after any OK click.
                Cursor = Cursors.Default;
                this.Close();
            }
        }

        /// <summary>
        /// Sets up the shared save dialog for one format and returns the chosen path. Any result
        /// other than OK throws CancelExportException, which btnOK_Click treats as a silent cancel.
        /// Example: ("Rich Text Format", ".rtf") sets the filter to "Rich Text Format
        /// (*.rtf)|*.rtf" and the suggested name to "ReportExport.rtf".
        /// </summary>
        private string downloadFile(string caption, string fileExtension)
        {
            string FILTER = "{0} (*{1})|*{1}";
            dlgSaveFile.Filter = String.Format(CultureInfo.CurrentCulture, FILTER, caption, fileExtension);
            dlgSaveFile.FileName = "ReportExport" + fileExtension;
            dlgSaveFile.FilterIndex = 0;
			// Puts the process's current directory back after the dialog closes, so browsing
			// folders does not change it.
			dlgSaveFile.RestoreDirectory = true;
			dlgSaveFile.DefaultExt =  fileExtension;
			  
            if(dlgSaveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK )
            {
                return dlgSaveFile.FileName;
            }
            else
            {
                throw new ExportPopUp.CancelExportException();
            }
        }

        /// <summary>
        /// Used only as a signal from downloadFile to btnOK_Click; being private, it never leaves
        /// this form through that path.
        /// </summary>
        private class CancelExportException : System.ApplicationException
        {           
            public CancelExportException():base()
            {}
        }

        private void cboExportFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Skips selection changes raised while SelectedValue is not yet the plain Value
            // string, for example a whole bound row during data binding.
            if( cboExportFormat.SelectedValue is string )
            {
                string fileType = cboExportFormat.SelectedValue.ToString();
                // A FileLoadException from here is not caught in this handler and goes to whatever
                // raised the event.
                Assembly exportassy = this.LoadExporterAssembly(fileType);
                
                //a little verbose break it down do somenifty reflection tricks
                //  if thats what they are in here somewhere and avoid referencing
                //  every library in the projinstance
                switch(fileType)
                {
                    case "HtmlExport":
                        this.dataWriterExporter = 
                            exportassy.CreateInstance(
                            "DataDynamics.ActiveReports.Export.Html.HtmlExport") 
                            as DataDynamics.ActiveReports.Export.IDocumentExport;
                        break;
                    case "PdfExport":
                        this.dataWriterExporter = 
                            exportassy.CreateInstance(
                            "DataDynamics.ActiveReports.Export.Pdf.PdfExport") 
                            as DataDynamics.ActiveReports.Export.IDocumentExport;
                        break;
                    case "RtfExport":
                        this.dataWriterExporter =
                            exportassy.CreateInstance(
                            "DataDynamics.ActiveReports.Export.Rtf.RtfExport")
                            as DataDynamics.ActiveReports.Export.IDocumentExport;
                        break;
                    case "TextExport" :
                        this.dataWriterExporter = 
                            exportassy.CreateInstance(
                            "DataDynamics.ActiveReports.Export.Text.TextExport") 
                            as ActiveReports.Export.IDocumentExport;
                        break;
                    case "TiffExport" :
                        this.dataWriterExporter =
                            exportassy.CreateInstance(
                            "DataDynamics.ActiveReports.Export.Tiff.TiffExport")
                            as DataDynamics.ActiveReports.Export.IDocumentExport;
                        break;
                    case "XlsExport" :
                        this.dataWriterExporter = 
                            exportassy.CreateInstance(
                            "DataDynamics.ActiveReports.Export.Xls.XlsExport") 
                            as DataDynamics.ActiveReports.Export.IDocumentExport;
                        break;
                    // Values come only from the bound table, so the six cases cover every row; an
                    // unknown value would keep the previous exporter.
                    default:
                        break;
                }

                // The grid edits the live exporter, so whatever is changed here is what Export
                // uses. If CreateInstance finds no type, or the instance is not an
                // IDocumentExport, dataWriterExporter becomes null, which btnOK_Click checks.
                this.pgOptions.SelectedObject = this.dataWriterExporter;
            }
        }

        /// <summary>
        /// btnCancel also carries DialogResult.Cancel, so a modal caller sees Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}

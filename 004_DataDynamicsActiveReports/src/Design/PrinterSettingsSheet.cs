/*
 * A WinForms sheet for editing a report's printer page settings: paper size with custom width and
 * height, orientation, collation, duplex and paper source. The constructor copies the report's
 * PageSettings into private fields and into a MiniPagePreview. The Load handler then selects the
 * combo boxes and radio buttons to match those settings. Event handlers update only the fields and
 * the preview, and ApplyProperties later writes them back to the report. The paper size and paper
 * source lists are filled from the report's printer on demand. Two flags stop size changes from
 * bouncing between the combo, the numeric boxes and the preview.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;

using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Sheet for editing the printer settings of a report.
	/// </summary>
	internal class PrinterSettingsSheet : UserControl
	{
		#region Fields
		/// <summary>
		/// Owner of the report being edited; its DesignUnits decides whether the numeric boxes show
		/// inches or centimetres.
		/// </summary>
		private Designer m_designer = null;
		private ActiveReport m_report = null;
        /// <summary>
        /// Re-entrancy guard: while true, the paper size combo and numeric box handlers return at
        /// once, so programmatic updates do not loop back.
        /// </summary>
        private bool m_enablePaperSizeChange = false;
        /// <summary>
        /// Set once LoadPaperSizeCombo has filled the list, so the printer is queried only once per
        /// sheet.
        /// </summary>
        private bool m_loadedPaperSizeCombo = false;
		private bool m_loadedPaperSourceCombo = false;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox m_gbPreview;
		private MiniPagePreview m_pagePreview;
		private System.Windows.Forms.ComboBox m_cbPaperSize;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown m_nudWidth;
		private System.Windows.Forms.NumericUpDown m_nudHeight;
		private System.Windows.Forms.GroupBox m_gbOrientation;
		private System.Windows.Forms.RadioButton m_rbnPortrait;
		private System.Windows.Forms.RadioButton m_rbnLandscape;
		private System.Windows.Forms.RadioButton m_rbnDefault;
		private System.Windows.Forms.PictureBox m_picPrinter;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox m_cbCollate;
		private System.Windows.Forms.ComboBox m_cbDuplex;
		private System.Windows.Forms.ComboBox m_cbPaperSource;
        
		/// <summary>
		/// Pending values, written to the report only when ApplyProperties runs.
		/// </summary>
		private System.Drawing.Printing.PaperKind m_paperKind;
		private DataDynamics.ActiveReports.Document.PageOrientation m_pageOrientation;
		private bool m_defaultPaperSize;
		private DataDynamics.ActiveReports.PageSettings.PrinterCollate m_printerCollate;
		private System.Drawing.Printing.Duplex m_duplex;
		private bool m_defaultPaperSource;
		private System.Drawing.Printing.PaperSourceKind m_paperSourceKind;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True while an orientation handler redisplays the size, so the numeric box handlers keep
		/// the current paper size entry instead of selecting the custom one.
		/// </summary>
		private bool m_loading = false;
		#endregion
		#region Constructor
		public PrinterSettingsSheet(Designer designer)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			m_designer = designer;
			m_report = designer.Report;
			// The preview is built here rather than in InitializeComponent and added to the
			// preview group box; its Width and Height hold the page size in inches.
			m_pagePreview = new MiniPagePreview();
			m_gbPreview.Controls.AddRange(new Control[]{m_pagePreview});
			PageSettings ps = m_report.PageSettings;

			m_pagePreview.Location = new Point(8,16);
			m_pagePreview.Orientation = ps.MirrorMargins;
			m_pagePreview.Name = "m_pagePreview";
			m_pagePreview.Size = new Size(144,138);
			m_pagePreview.TabIndex = 12;
			// Any exception from reading or assigning the gutter is swallowed, leaving the
			// preview's own gutter value.
			try
			{
				m_pagePreview.Gutter = (float)ps.Gutter;
			}
			catch(Exception)
			{}
			m_pagePreview.Landscape = (ps.Orientation == DataDynamics.ActiveReports.Document.PageOrientation.Landscape);
			// The orientation is stored before DisplayPaperSize, so a landscape page shows its
			// width and height swapped in the boxes.
			m_pageOrientation = ps.Orientation;
			m_defaultPaperSize = ps.DefaultPaperSize;
			m_paperKind = ps.PaperKind;
			m_pagePreview.Width = ps.PaperWidth;
			m_pagePreview.Height = ps.PaperHeight;
			// Setting the box values fires their ValueChanged handlers, which may fill the paper
			// size list before the sheet is shown.
			DisplayPaperSize();
            m_paperKind = ps.PaperKind;
			m_printerCollate = ps.Collate;
			m_duplex = ps.Duplex;
            m_defaultPaperSource = ps.DefaultPaperSource;
			// The source kind is copied only for a specific tray; otherwise the field keeps its
			// default value.
			if (!m_defaultPaperSource)
			{
				m_paperSourceKind = ps.PaperSource;
			}
		}

		#endregion
		#region Dispose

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

		#endregion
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
			this.label1.Location = new System.Drawing.Point(8, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Paper Size:";
			// 
			// m_gbPreview
			// 
			this.m_gbPreview.Location = new System.Drawing.Point(224, 8);
			this.m_gbPreview.Name = "m_gbPreview";
			this.m_gbPreview.Size = new System.Drawing.Size(160, 160);
			this.m_gbPreview.TabIndex = 13;
			this.m_gbPreview.TabStop = false;
			this.m_gbPreview.Text = "Preview";
			// 
			// m_cbPaperSize
			// 
			this.m_cbPaperSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbPaperSize.Items.AddRange(new object[] {
															   "Printer Default"});
			this.m_cbPaperSize.Location = new System.Drawing.Point(80, 8);
			this.m_cbPaperSize.Name = "m_cbPaperSize";
			this.m_cbPaperSize.Size = new System.Drawing.Size(136, 21);
			this.m_cbPaperSize.TabIndex = 1;
			this.m_cbPaperSize.DropDown += new System.EventHandler(this.m_cbPaperSize_DropDown);
			this.m_cbPaperSize.SelectedIndexChanged += new System.EventHandler(this.m_paperSizeCombo_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Width:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 66);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(48, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Height:";
			// 
			// m_nudWidth
			// 
			this.m_nudWidth.DecimalPlaces = 1;
			this.m_nudWidth.Increment = new System.Decimal(new int[] {
																		 1,
																		 0,
																		 0,
																		 65536});
			this.m_nudWidth.Location = new System.Drawing.Point(144, 40);
			this.m_nudWidth.Name = "m_nudWidth";
			this.m_nudWidth.Size = new System.Drawing.Size(72, 20);
			this.m_nudWidth.TabIndex = 3;
			this.m_nudWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_nudWidth.Value = new System.Decimal(new int[] {
																	 85,
																	 0,
																	 0,
																	 65536});
			this.m_nudWidth.ValueChanged += new System.EventHandler(this.m_nudWidth_ValueChanged);
			this.m_nudWidth.Leave += new System.EventHandler(this.m_nudWidth_ValueChanged);
			// 
			// m_nudHeight
			// 
			this.m_nudHeight.DecimalPlaces = 1;
			this.m_nudHeight.Increment = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  65536});
			this.m_nudHeight.Location = new System.Drawing.Point(144, 64);
			this.m_nudHeight.Name = "m_nudHeight";
			this.m_nudHeight.Size = new System.Drawing.Size(72, 20);
			this.m_nudHeight.TabIndex = 5;
			this.m_nudHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_nudHeight.Value = new System.Decimal(new int[] {
																	  11,
																	  0,
																	  0,
																	  0});
			this.m_nudHeight.ValueChanged += new System.EventHandler(this.m_nudHeight_ValueChanged);
			this.m_nudHeight.Leave += new System.EventHandler(this.m_nudHeight_ValueChanged);
			// 
			// m_gbOrientation
			// 
			this.m_gbOrientation.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.m_picPrinter,
																						  this.m_rbnLandscape,
																						  this.m_rbnPortrait,
																						  this.m_rbnDefault});
			this.m_gbOrientation.Location = new System.Drawing.Point(8, 96);
			this.m_gbOrientation.Name = "m_gbOrientation";
			this.m_gbOrientation.Size = new System.Drawing.Size(208, 96);
			this.m_gbOrientation.TabIndex = 6;
			this.m_gbOrientation.TabStop = false;
			this.m_gbOrientation.Text = "Orientation";
			// 
			// m_picPrinter
			// 
			this.m_picPrinter.Image = ((System.Drawing.Bitmap)(resources.GetObject("m_picPrinter.Image")));
			this.m_picPrinter.Location = new System.Drawing.Point(24, 32);
			this.m_picPrinter.Name = "m_picPrinter";
			this.m_picPrinter.Size = new System.Drawing.Size(32, 32);
			this.m_picPrinter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.m_picPrinter.TabIndex = 3;
			this.m_picPrinter.TabStop = false;
			// 
			// m_rbnLandscape
			// 
			this.m_rbnLandscape.Location = new System.Drawing.Point(72, 64);
			this.m_rbnLandscape.Name = "m_rbnLandscape";
			this.m_rbnLandscape.TabIndex = 2;
			this.m_rbnLandscape.Text = "Landscape";
			this.m_rbnLandscape.CheckedChanged += new System.EventHandler(this.m_rbnLandscape_CheckedChanged);
			// 
			// m_rbnPortrait
			// 
			this.m_rbnPortrait.Location = new System.Drawing.Point(72, 40);
			this.m_rbnPortrait.Name = "m_rbnPortrait";
			this.m_rbnPortrait.TabIndex = 1;
			this.m_rbnPortrait.Text = "Portrait";
			this.m_rbnPortrait.CheckedChanged += new System.EventHandler(this.m_rbnPortrait_CheckedChanged);
			// 
			// m_rbnDefault
			// 
			this.m_rbnDefault.Checked = true;
			this.m_rbnDefault.Location = new System.Drawing.Point(72, 16);
			this.m_rbnDefault.Name = "m_rbnDefault";
			this.m_rbnDefault.TabIndex = 0;
			this.m_rbnDefault.TabStop = true;
			this.m_rbnDefault.Text = "Default";
			this.m_rbnDefault.CheckedChanged += new System.EventHandler(this.m_rbnDefault_CheckedChanged);
			// 
			// m_cbCollate
			// 
			this.m_cbCollate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbCollate.Items.AddRange(new object[] {
															 "Printer Default",
															 "Collate",
															 "Don\'t Collate"});
			this.m_cbCollate.Location = new System.Drawing.Point(80, 198);
			this.m_cbCollate.Name = "m_cbCollate";
			this.m_cbCollate.Size = new System.Drawing.Size(136, 21);
			this.m_cbCollate.TabIndex = 8;
			this.m_cbCollate.SelectedIndexChanged += new System.EventHandler(this.m_cbCollate_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 200);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 16);
			this.label4.TabIndex = 7;
			this.label4.Text = "Collate:";
			// 
			// m_cbDuplex
			// 
			this.m_cbDuplex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbDuplex.Items.AddRange(new object[] {
															"Printer Default",
														    "Simplex",
															"Horizontal",
															"Vertical"});
			this.m_cbDuplex.Location = new System.Drawing.Point(80, 230);
			this.m_cbDuplex.Name = "m_cbDuplex";
			this.m_cbDuplex.Size = new System.Drawing.Size(136, 21);
			this.m_cbDuplex.TabIndex = 10;
			this.m_cbDuplex.SelectedIndexChanged += new System.EventHandler(this.m_cbDuplex_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 232);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(64, 16);
			this.label5.TabIndex = 9;
			this.label5.Text = "Duplex:";
			// 
			// m_cbPaperSource
			// 
			this.m_cbPaperSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbPaperSource.Items.AddRange(new object[] {
															  "Printer Default"});
			this.m_cbPaperSource.Location = new System.Drawing.Point(80, 264);
			this.m_cbPaperSource.Name = "m_cbPaperSource";
			this.m_cbPaperSource.Size = new System.Drawing.Size(136, 21);
			this.m_cbPaperSource.TabIndex = 12;
			this.m_cbPaperSource.DropDown += new System.EventHandler(this.m_cbPaperSource_DropDown);
			this.m_cbPaperSource.SelectedIndexChanged += new System.EventHandler(this.m_cbPaperSource_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 266);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 16);
			this.label6.TabIndex = 11;
			this.label6.Text = "Paper Source:";
			// 
			// PrinterSettingsSheet
			// 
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
			this.Name = "PrinterSettingsSheet";
			this.Size = new System.Drawing.Size(416, 288);
			this.Load += new System.EventHandler(this.PrinterSettingsSheet_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_nudWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudHeight)).EndInit();
			this.m_gbOrientation.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs whenever this button's checked state changes, then swaps the icon from an embedded
		/// resource when the stream exists.
		/// </summary>
		private void m_rbnDefault_CheckedChanged(object sender, System.EventArgs e)
		{
			System.IO.Stream s = this.GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Design.Dialogs.Printer.ico");
			if (s != null)
			{
				Bitmap b = new Bitmap(s);
				if (b != null)
					m_picPrinter.Image = b;
			}
			m_loading = true;
			// -1 is the orientation value this sheet uses for the printer default, matching the
			// case in the Load handler.
			m_pageOrientation = (PageOrientation)(-1);
			DisplayPaperSize();
			m_loading = false;
		}

		private void m_rbnPortrait_CheckedChanged(object sender, System.EventArgs e)
		{
			System.IO.Stream s = this.GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Design.Dialogs.Portrait.ico");
			if (s != null)
			{
				Bitmap b = new Bitmap(s);
				if (b != null)
					m_picPrinter.Image = b;
			}
			m_loading = true;
			m_pageOrientation = DataDynamics.ActiveReports.Document.PageOrientation.Portrait;
			DisplayPaperSize();
			m_loading = false;
		}

		private void m_rbnLandscape_CheckedChanged(object sender, System.EventArgs e)
		{
		    try
            {
                // DisplayPaperSize overrides this from m_pageOrientation, so the stored
                // orientation decides the final layout.
                m_pagePreview.Landscape = m_rbnLandscape.Checked;
                System.IO.Stream s = this.GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.Design.Dialogs.Landscape.ico");
                if (s != null)
                {
                    Bitmap b = new Bitmap(s);
                    if (b != null)
                        m_picPrinter.Image = b;
                }
                m_loading = true;
                m_pageOrientation = DataDynamics.ActiveReports.Document.PageOrientation.Landscape;
                DisplayPaperSize();
                m_loading = false;
            }
            catch (Exception ex)
            {
                // Errors are shown as text in a message box instead of escaping the event.
                MessageBox.Show(ex.ToString());
            }
        }

		/// <summary>
		/// Converts the preview size from inches to design units and writes it to the boxes.
		/// Example: 8.5 x 11 in, metric, landscape gives width box 27.94 and height box 21.59.
		/// Values outside the boxes' Minimum and Maximum (defaults 0 to 100) make the assignment
		/// throw.
		/// </summary>
		private void DisplayPaperSize()
		{
			float width = m_pagePreview.Width;
			float height = m_pagePreview.Height;

			if (m_designer.DesignUnits == MeasurementUnits.Metric)
			{
				// Convert from inches to centimeters
				width = width * 2.54f;
				height = height * 2.54f;
			}

            // Only Landscape swaps the axes; Portrait and the -1 default both lay the page out
            // upright.
            if (this.m_pageOrientation == DataDynamics.ActiveReports.Document.PageOrientation.Landscape)
                m_pagePreview.Landscape = true;
            else
                m_pagePreview.Landscape = false;

            // Each assignment fires the box's ValueChanged handler, which converts the value back
            // into the preview unless the guard is set.
            m_nudWidth.Value = (decimal)(float)(m_pagePreview.Landscape ? height : width);
            m_nudHeight.Value = (decimal)(float)(m_pagePreview.Landscape ? width : height);
		}

		/// <summary>
		/// Skipped while the guard is set. Otherwise a PaperSize item copies its size, in
		/// hundredths of an inch, into the preview (850 becomes 8.5). Any other item, such as the
		/// plain default string, marks the paper size as printer default.
		/// </summary>
		private void m_paperSizeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_enablePaperSizeChange)
				return;
			try
			{
                if (this.m_cbPaperSize.SelectedItem == null || this.m_cbPaperSize.SelectedItem.GetType() != typeof(PaperSize))
                {
                    this.m_defaultPaperSize = true;
                }
                else
                {
				    PaperSize ps = (PaperSize)this.m_cbPaperSize.SelectedItem;
				    if(ps != null)
				    {
                    // The guard keeps the numeric box handlers from reselecting the custom entry
                    // while DisplayPaperSize writes the new size.
                    m_enablePaperSizeChange = true;
                    try
                    {
                        this.m_pagePreview.Width = ((float)ps.Width) / 100;
                        this.m_pagePreview.Height = ((float)ps.Height) / 100;
						DisplayPaperSize();
                    }
                    catch (Exception eM)
                    {
                        MessageBox.Show(eM.ToString());
                    }
                    finally
                    {
						m_enablePaperSizeChange = false;
					}
                }

					// Index 0 always means printer default, even when that entry is a PaperSize
					// sized to the printer's default page.
					if (m_cbPaperSize.SelectedIndex == 0)
					{
						this.m_defaultPaperSize = true;
					}
                    else
                    {
                        ps = (PaperSize)this.m_cbPaperSize.SelectedItem;
						if(ps != null)
						{
						this.m_defaultPaperSize = false;
						this.m_paperKind = ps.Kind;
						}
						else
						{
						this.m_defaultPaperSize = true;
						}
                    }
                }

                    // The width and height boxes are editable only for a non-default Custom kind,
                    // such as the last list entry built by LoadPaperSizeCombo.
                    bool cust = (!this.m_defaultPaperSize && this.m_paperKind == PaperKind.Custom);
                    this.m_nudWidth.Enabled = cust;
                    this.m_nudHeight.Enabled = cust;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

		private void m_cbCollate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The Load handler selects this combo by casting Collate to int, so the item order
			// must line up with the enum's numeric values.
			switch(m_cbCollate.SelectedIndex)
			{
				case 0:
					m_printerCollate = DataDynamics.ActiveReports.PageSettings.PrinterCollate.Printer;
					break;
				case 1:
					m_printerCollate = DataDynamics.ActiveReports.PageSettings.PrinterCollate.On;
					break;
				case 2:
					m_printerCollate = DataDynamics.ActiveReports.PageSettings.PrinterCollate.Off;
					break;
			}
		}

		private void m_cbDuplex_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Indices map to the same Duplex values that the Load handler's switch uses in
			// reverse.
			switch(this.m_cbDuplex.SelectedIndex)
			{
				case 0:
					m_duplex = System.Drawing.Printing.Duplex.Default;
					break;
				case 1:
					m_duplex = System.Drawing.Printing.Duplex.Simplex;
					break;
				case 2:
					m_duplex = System.Drawing.Printing.Duplex.Horizontal;
					break;
				case 3:
					m_duplex = System.Drawing.Printing.Duplex.Vertical;
					break;
			}
		}

		private void m_cbPaperSource_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 is the default entry, and every other index is offset by one from the
			// printer's PaperSources collection, as filled by LoadPaperSourceCombo.
			if(m_cbPaperSource.SelectedIndex == 0)
			{
				m_defaultPaperSource = true;
				return;
			}
			else if (((PrintDocument)m_designer.Report.Document.Printer).PrinterSettings.PaperSources[m_cbPaperSource.SelectedIndex -1] != null)
			{
				// A null entry at that position falls back to the printer default instead.
				m_paperSourceKind = ((PrintDocument)m_designer.Report.Document.Printer).PrinterSettings.PaperSources[m_cbPaperSource.SelectedIndex -1].Kind;
				m_defaultPaperSource = false;
				return;
			}
			else
				m_defaultPaperSource = true;
		}

		/// <summary>
		/// Converts the width box back to preview inches, truncating to hundredths first. Example:
		/// 21.59 cm becomes 2159, then 850, then 8.5 in. In landscape the width box feeds the
		/// preview Height. Leave is wired here too.
		/// </summary>
		private void m_nudWidth_ValueChanged(object sender, System.EventArgs e)
		{
			if (m_enablePaperSizeChange)
				return;

			// Prevent circular updates
			m_enablePaperSizeChange = true;
						
			if (!m_loadedPaperSizeCombo)
				LoadPaperSizeCombo();

			// The last entry is the custom size. Because the guard is already set, selecting it
			// makes the combo handler return early, so m_paperKind and m_defaultPaperSize are left
			// unchanged.
			int paperSizeIndex = m_cbPaperSize.Items.Count - 1;
			if (paperSizeIndex > -1)
			{
                if (!m_loading)
				    m_cbPaperSize.SelectedIndex = paperSizeIndex;

				if (m_pagePreview.Landscape)
				{
					float val = (int)(m_nudWidth.Value * 100);
					if (m_designer.DesignUnits == MeasurementUnits.Metric)
					{
						// Convert from CM to Inches.
						val = val / 2.54f;
					}

					m_pagePreview.Height = (float)val / 100f;
				}
				else
				{
					float val = (int)(m_nudWidth.Value * 100);
					if (m_designer.DesignUnits == MeasurementUnits.Metric)
					{
						// Convert from CM to Inches.
						val = val / 2.54f;
					}

					m_pagePreview.Width = (float)val / 100f;
				}
			}
			m_enablePaperSizeChange = false;
		}

		/// <summary>
		/// Mirror of the width handler: in landscape the height box feeds the preview Width,
		/// otherwise its Height.
		/// </summary>
		private void m_nudHeight_ValueChanged(object sender, System.EventArgs e)
		{
			if (m_enablePaperSizeChange)
				return;

			// Prevent circular updates
			m_enablePaperSizeChange = true;
			if (!m_loadedPaperSizeCombo)
				LoadPaperSizeCombo();

			int paperSizeIndex = m_cbPaperSize.Items.Count - 1;
			if (paperSizeIndex > -1)
			{
                if (!m_loading)
				    m_cbPaperSize.SelectedIndex = paperSizeIndex;

				if (m_pagePreview.Landscape)
				{
					float val = (int)(m_nudHeight.Value * 100);
					if (m_designer.DesignUnits == MeasurementUnits.Metric)
					{
						// Convert from CM to Inches.
						val = val / 2.54f;
					}
					m_pagePreview.Width = (float)val / 100f;
				}
				else
				{
					float val = (int)(m_nudHeight.Value * 100);
					if (m_designer.DesignUnits == MeasurementUnits.Metric)
					{
						// Convert from CM to Inches.
						val = val / 2.54f;
					}
					m_pagePreview.Height = val / 100f;
				}
			}
			m_enablePaperSizeChange = false;
		}

		/// <summary>
		/// Builds the list once: a printer-default entry, then the printer's non-custom sizes, then
		/// a custom entry. If the printer name is missing, empty or starts with '&lt;', the default
		/// entry is a plain string, which the selection handler treats as default.
		/// </summary>
		private void LoadPaperSizeCombo()
		{
            if (!m_loadedPaperSizeCombo && m_designer != null)
            {
                //show an hour glass!!
                Cursor.Current = Cursors.WaitCursor;

				string strDefault = null;

                this.m_cbPaperSize.Items.Clear();

                System.Resources.ResourceManager resman = new System.Resources.ResourceManager("DataDynamics.ActiveReports.Design.Strings", typeof(Designer).Assembly);
                if (resman != null)
                    strDefault = (string)resman.GetString("PRINTERDEFAULT");

                m_cbPaperSize.DisplayMember = "PaperName";

                DataDynamics.ActiveReports.Document.Printer printerObject = new DataDynamics.ActiveReports.Document.Printer();

                // Without a usable printer name only the default entry is offered.
                if (printerObject.PrinterName == null || printerObject.PrinterName == "" || printerObject.PrinterName[0] == '<')
                {
					this.m_cbPaperSize.Items.Add(strDefault);
                }
                else
                {
                    // The default entry takes the printer's default page size, so choosing it also
                    // resizes the preview.
                    this.m_cbPaperSize.Items.Add(new PaperSize(strDefault, ((PrintDocument)m_designer.Report.Document.Printer).DefaultPageSettings.PaperSize.Width, ((PrintDocument)m_designer.Report.Document.Printer).DefaultPageSettings.PaperSize.Height));

					foreach (System.Drawing.Printing.PaperSize size in ((PrintDocument)m_designer.Report.Document.Printer).PrinterSettings.PaperSizes)
                    {
						if((size.ToString() != "") && (size.Kind != PaperKind.Custom))
							this.m_cbPaperSize.Items.Add(size);
                    }
                }

				if (resman != null)
					strDefault = (string)resman.GetString("CUSTOMPAPER");

				// The custom entry must stay last: 850 x 1100 hundredths is 8.5 x 11 in, and both
				// the numeric box handlers and the Load handler locate it as Count - 1.
				this.m_cbPaperSize.Items.Add(new PaperSize(strDefault, 850, 1100));
                m_loadedPaperSizeCombo = true;
				// Selecting index 0 fires SelectedIndexChanged, which marks the paper size as
				// default unless the guard is set.
				m_cbPaperSize.SelectedIndex = 0;

				Cursor.Current = Cursors.Default;
            }
		}

		/// <summary>
		/// Fills the list once: the default string first, then each source name in collection
		/// order, so combo index i + 1 matches PaperSources[i].
		/// </summary>
		private void LoadPaperSourceCombo()
		{
			if(!m_loadedPaperSourceCombo && m_designer != null)
			{
				//show an hour glass!!
				Cursor.Current = Cursors.WaitCursor;
				m_cbPaperSource.Items.Clear();
				System.Resources.ResourceManager resman = new System.Resources.ResourceManager("DataDynamics.ActiveReports.Design.Strings", typeof(Designer).Assembly);
				string strDefault = null;
				if(resman != null)
					strDefault = (string)resman.GetString("PRINTERDEFAULT");
				m_cbPaperSource.Items.Add(strDefault);
				foreach(PaperSource source in ((PrintDocument)m_designer.Report.Document.Printer).PrinterSettings.PaperSources)
				{
					m_cbPaperSource.Items.Add(source.SourceName);
				}
				m_loadedPaperSourceCombo = true;
				m_cbPaperSource.SelectedIndex = 0;
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Restores the controls from the report. Each selection fires its handler, so the pending
		/// fields are set through the same paths the user's choices take.
		/// </summary>
		private void PrinterSettingsSheet_Load(object sender, System.EventArgs e)
		{
			if (m_report.PageSettings.DefaultPaperSize)
			{
				this.m_cbPaperSize.SelectedIndex = 0;
			}
			else
			{
				LoadPaperSizeCombo();
				int count = m_cbPaperSize.Items.Count;
				int kind=0;
				// If no entry matches, the loop leaves kind equal to count, which marks it as not
				// found.
				for (;kind<count;kind++)
				{
					PaperSize ps = m_cbPaperSize.Items[kind] as PaperSize;
					if(ps!=null)
                        if (ps.Kind == m_report.PageSettings.PaperKind)
							break;
				}
				// The default entry is itself a Custom-kind PaperSize and would match first, so a
				// Custom kind is redirected to the last entry.
				if (m_report.PageSettings.PaperKind == PaperKind.Custom)
					kind = (count - 1);
				if (kind != count)
				{
					this.m_cbPaperSize.SelectedIndex = kind;
				}
				else
				{
                    this.m_cbPaperSize.SelectedIndex = 0;
					// An unlisted kind is written to the report directly as printer default,
					// before ApplyProperties runs.
					m_report.PageSettings.DefaultPaperSize = true;
				}
			}
			switch(m_report.PageSettings.Duplex)
            {
				case System.Drawing.Printing.Duplex.Default:
					this.m_cbDuplex.SelectedIndex = 0;break;
				case System.Drawing.Printing.Duplex.Simplex:
					this.m_cbDuplex.SelectedIndex = 1;break;
				case System.Drawing.Printing.Duplex.Horizontal:
					this.m_cbDuplex.SelectedIndex = 2;break;
				case System.Drawing.Printing.Duplex.Vertical:
					this.m_cbDuplex.SelectedIndex = 3;break;
				default:
					this.m_cbDuplex.SelectedIndex = 0;break;
			}
			this.m_cbCollate.SelectedIndex = (int)m_report.PageSettings.Collate;
			if(m_report.PageSettings.DefaultPaperSource)
				this.m_cbPaperSource.SelectedIndex = 0;
			else
			{
				LoadPaperSourceCombo();
				// Stays 0 (printer default) when no printer source has the stored kind.
				int sourceIndex = 0;
				System.Drawing.Printing.PrinterSettings.PaperSourceCollection sources = ((PrintDocument)m_designer.Report.Document.Printer).PrinterSettings.PaperSources;
				for (int i = 0; i < sources.Count; i++)
				{
					if (sources[i] != null && sources[i].Kind == m_report.PageSettings.PaperSource)
					{
						sourceIndex = i + 1;
						break;
					}
				}
				this.m_cbPaperSource.SelectedIndex = sourceIndex;
			}
			switch(m_report.PageSettings.Orientation)
			{
				// Checking a radio button fires its handler, which sets m_pageOrientation and
				// redisplays the size; the Default button starts checked, so reselecting it fires
				// nothing.
				case (DataDynamics.ActiveReports.Document.PageOrientation)(-1):
					this.m_rbnDefault.Checked = true; break;
				case DataDynamics.ActiveReports.Document.PageOrientation.Portrait:
					this.m_rbnPortrait.Checked = true; break;
				case DataDynamics.ActiveReports.Document.PageOrientation.Landscape:
					this.m_rbnLandscape.Checked = true; break;
			}
		}

		/// <summary>
		/// Copies the pending fields into the report's PageSettings. Paper source and paper kind
		/// are written only when not default, and width and height only for Custom, taken from the
		/// preview in inches. Always returns true.
		/// </summary>
		public bool ApplyProperties()
		{
			PageSettings m_ps = m_designer.Report.PageSettings;
			m_ps.Orientation = m_pageOrientation;
            m_ps.Collate = m_printerCollate;
			m_ps.Duplex = m_duplex;

			m_ps.DefaultPaperSource = m_defaultPaperSource;
			if (!m_defaultPaperSource)
				m_ps.PaperSource = m_paperSourceKind;

			m_ps.DefaultPaperSize = m_defaultPaperSize;
			if (!m_defaultPaperSize)
			{
				m_ps.PaperKind = m_paperKind;
				if (m_paperKind == PaperKind.Custom)
				{
					m_ps.PaperWidth = this.m_pagePreview.Width;
					m_ps.PaperHeight = m_pagePreview.Height;
				}
			}

			return true;
		}
		
		/// <summary>
		/// The printer is queried for sizes only when the list is first opened, or when a size
		/// value or the Load handler needs it.
		/// </summary>
		private void m_cbPaperSize_DropDown(object sender, System.EventArgs e)
		{
			this.LoadPaperSizeCombo();
		}

		private void m_cbPaperSource_DropDown(object sender, System.EventArgs e)
		{
			this.LoadPaperSourceCombo();
		}
	}
}

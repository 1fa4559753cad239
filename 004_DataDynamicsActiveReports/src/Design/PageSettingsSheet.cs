/*
 * Lets the user edit a report's page margins, gutter and mirror-margins setting, with a small page
 * preview that shows the result. The constructor copies the report's current page settings into
 * the preview control, which then acts as the working copy, and fills the spinners from it. Each
 * spinner or checkbox handler writes the new value back into the preview and sets a flag. Apply
 * copies the preview values into the report only once that flag is set, so edits stay local until
 * Apply is called. Stored values are in inches; the spinners show centimetres when the designer
 * uses metric units.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design
{
	internal class PageSettingsSheet : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown m_spinTopMargin;
		private System.Windows.Forms.NumericUpDown m_spinBottomMargin;
		private System.Windows.Forms.NumericUpDown m_spinLeftMargin;
		private System.Windows.Forms.NumericUpDown m_spinRightMargin;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown m_spinGutter;
		private System.Windows.Forms.CheckBox m_checkMirror;
		private System.Windows.Forms.GroupBox m_gbPreview;
		/// <summary>
		/// Holds the edited settings until Apply copies them to the report, so it is the source of
		/// truth for pending changes.
		/// </summary>
		private MiniPagePreview m_pagePreview;
		private DataDynamics.ActiveReports.ActiveReport m_report;
		private Designer m_designer;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Becomes true once any edit handler has run. Apply uses it to decide whether to write
		/// anything, and IsDirty exposes it.
		/// </summary>
		private bool m_bInternalCall = false;

		public PageSettingsSheet(Designer designer)
		{
			m_designer = designer;
			m_report = designer.Report;

			InitializeComponent();
			m_pagePreview = new MiniPagePreview();
			m_gbPreview.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 m_pagePreview});
			// These are placeholder page values; only margins, gutter and mirror are copied from
			// the report below.
			m_pagePreview.Height = 11.0F;
			m_pagePreview.Width = 8.5F;
			m_pagePreview.Mirror = false;
			m_pagePreview.Gutter = 0F;
			m_pagePreview.Landscape = false;
			m_pagePreview.Location = new System.Drawing.Point(8, 16);
			m_pagePreview.Name = "m_pagePreview";
			m_pagePreview.Size = new System.Drawing.Size(144, 138);
			m_pagePreview.TabIndex = 12;
			m_pagePreview.Margins.Top = m_report.PageSettings.Margins.Top;
			m_pagePreview.Margins.Bottom = m_report.PageSettings.Margins.Bottom;
			m_pagePreview.Margins.Left = m_report.PageSettings.Margins.Left;
			m_pagePreview.Margins.Right = m_report.PageSettings.Margins.Right;
			m_pagePreview.Gutter = m_report.PageSettings.Gutter;
			m_pagePreview.Mirror = m_report.PageSettings.MirrorMargins;

			// In metric mode each inch value is multiplied by 2.54 for display. For example, a
			// 0.75 in margin shows as 1.905 cm.
			bool bMetric = (m_designer.DesignUnits == MeasurementUnits.Metric);
			float v = m_pagePreview.Margins.Top;
			if (bMetric) v *= 2.54f;
			// Setting a spinner's Value raises ValueChanged, which runs the matching handler. That
			// handler converts the value back and sets m_bInternalCall.
			m_spinTopMargin.Value = (decimal) v;			
			v = m_pagePreview.Margins.Bottom;
			if (bMetric) v *= 2.54f;
			m_spinBottomMargin.Value = (decimal) v;
			v = m_pagePreview.Margins.Left;
			if (bMetric) v *= 2.54f;
			m_spinLeftMargin.Value = (decimal) v;
			v = m_pagePreview.Margins.Right;
			if (bMetric) v *= 2.54f;
			m_spinRightMargin.Value = (decimal) v;
			v = m_pagePreview.Gutter;
			if (bMetric) v *= 2.54f;
			m_spinGutter.Value = (decimal) v;
			m_checkMirror.Checked = m_pagePreview.Mirror;
			// Clears the flag that the spinner assignments above just set, so the sheet counts as
			// unchanged until the user edits something.
			m_bInternalCall = false;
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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.m_spinTopMargin = new System.Windows.Forms.NumericUpDown();
			this.m_spinBottomMargin = new System.Windows.Forms.NumericUpDown();
			this.m_spinLeftMargin = new System.Windows.Forms.NumericUpDown();
			this.m_spinRightMargin = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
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
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 10);
			this.label1.Name = "lblTopMargin";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Top margin :";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 36);
			this.label2.Name = "lblBottomMargin";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Bottom margin :";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 59);
			this.label3.Name = "lblLeftMargin";
			this.label3.Size = new System.Drawing.Size(80, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Left margin :";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 83);
			this.label4.Name = "lblRightMargin";
			this.label4.Size = new System.Drawing.Size(80, 16);
			this.label4.TabIndex = 6;
			this.label4.Text = "Right margin :";
			// 
			// m_spinTopMargin
			// 
			this.m_spinTopMargin.DecimalPlaces = 1;
			this.m_spinTopMargin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_spinTopMargin.Increment = new System.Decimal(new Int32[] {
																				1,
																				0,
																				0,
																				65536});
			this.m_spinTopMargin.Location = new System.Drawing.Point(96, 8);
			this.m_spinTopMargin.Name = "spinTopMargin";
			this.m_spinTopMargin.Size = new System.Drawing.Size(80, 20);
			this.m_spinTopMargin.TabIndex = 1;
			this.m_spinTopMargin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.m_spinTopMargin.ValueChanged += new System.EventHandler(this.OnTopMarginChanged);
			this.m_spinTopMargin.Leave += new EventHandler(OnTopMarginChanged);
			// 
			// m_spinBottomMargin
			// 
			this.m_spinBottomMargin.DecimalPlaces = 1;
			this.m_spinBottomMargin.Increment = new System.Decimal(new Int32[] {
																				   1,
																				   0,
																				   0,
																				   65536});
			this.m_spinBottomMargin.Location = new System.Drawing.Point(96, 32);
			this.m_spinBottomMargin.Name = "spinBottomMargin";
			this.m_spinBottomMargin.Size = new System.Drawing.Size(80, 20);
			this.m_spinBottomMargin.TabIndex = 3;
			this.m_spinBottomMargin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.m_spinBottomMargin.ValueChanged += new System.EventHandler(this.OnBottomMarginChanged);
			this.m_spinBottomMargin.Leave += new EventHandler(OnBottomMarginChanged);
			// 
			// m_spinLeftMargin
			// 
			this.m_spinLeftMargin.DecimalPlaces = 1;
			this.m_spinLeftMargin.Increment = new System.Decimal(new Int32[] {
																				 1,
																				 0,
																				 0,
																				 65536});
			this.m_spinLeftMargin.Location = new System.Drawing.Point(96, 56);
			this.m_spinLeftMargin.Name = "spinLeftMargin";
			this.m_spinLeftMargin.Size = new System.Drawing.Size(80, 20);
			this.m_spinLeftMargin.TabIndex = 5;
			this.m_spinLeftMargin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.m_spinLeftMargin.ValueChanged += new System.EventHandler(this.OnLeftMarginChanged);
			this.m_spinLeftMargin.Leave += new EventHandler(OnLeftMarginChanged);
			// 
			// m_spinRightMargin
			// 
			this.m_spinRightMargin.DecimalPlaces = 1;
			this.m_spinRightMargin.Increment = new System.Decimal(new Int32[] {
																				  1,
																				  0,
																				  0,
																				  65536});
			this.m_spinRightMargin.Location = new System.Drawing.Point(96, 80);
			this.m_spinRightMargin.Name = "spinRightMargin";
			this.m_spinRightMargin.Size = new System.Drawing.Size(80, 20);
			this.m_spinRightMargin.TabIndex = 7;
			this.m_spinRightMargin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.m_spinRightMargin.ValueChanged += new System.EventHandler(this.OnRightMarginChanged);
			this.m_spinRightMargin.Leave += new EventHandler(OnRightMarginChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 107);
			this.label5.Name = "lblGutter";
			this.label5.Size = new System.Drawing.Size(88, 16);
			this.label5.TabIndex = 8;
			this.label5.Text = "&Gutter :";
			// 
			// m_spinGutter
			// 
			this.m_spinGutter.DecimalPlaces = 1;
			this.m_spinGutter.Increment = new System.Decimal(new Int32[] {
																			 1,
																			 0,
																			 0,
																			 65536});
			this.m_spinGutter.Location = new System.Drawing.Point(96, 104);
			this.m_spinGutter.Name = "spinGutter";
			this.m_spinGutter.Size = new System.Drawing.Size(80, 20);
			this.m_spinGutter.TabIndex = 9;
			this.m_spinGutter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.m_spinGutter.ValueChanged += new System.EventHandler(this.OnGutterChanged);
			this.m_spinGutter.Leave += new EventHandler(OnGutterChanged);
			// 
			// m_checkMirror
			// 
			this.m_checkMirror.Location = new System.Drawing.Point(8, 128);
			this.m_checkMirror.Name = "checkMirror";
			this.m_checkMirror.TabIndex = 10;
			this.m_checkMirror.Text = "&Mirror margins";
			this.m_checkMirror.CheckedChanged += new System.EventHandler(this.OnMirrorChanged);
			// 
			// m_gbPreview
			// 
			this.m_gbPreview.Location = new System.Drawing.Point(224, 8);
			this.m_gbPreview.Name = "m_gbPreview";
			this.m_gbPreview.Size = new System.Drawing.Size(160, 160);
			this.m_gbPreview.TabIndex = 11;
			this.m_gbPreview.TabStop = false;
			this.m_gbPreview.Text = "Preview";
			// 
			// PageSettingsSheet
			// 
			this.Controls.Add(this.m_gbPreview);
			this.Controls.Add(this.m_checkMirror);
			this.Controls.Add(this.m_spinGutter);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.m_spinRightMargin);
			this.Controls.Add(this.m_spinLeftMargin);
			this.Controls.Add(this.m_spinBottomMargin);
			this.Controls.Add(this.m_spinTopMargin);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "PageSettingsSheet";
			this.Size = new System.Drawing.Size(416, 248);
			((System.ComponentModel.ISupportInitialize)(this.m_spinTopMargin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinBottomMargin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinLeftMargin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinRightMargin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spinGutter)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// On Top Margin changed
		/// </summary>
		private void OnTopMarginChanged(object sender, System.EventArgs eArgs)
		{
			try
			{
				// Converts centimetres back to inches in metric mode. For example, 2.5 cm becomes
				// about 0.984 in. This handler runs on both ValueChanged and Leave.
				if (m_designer.DesignUnits == MeasurementUnits.Metric)
					m_pagePreview.Margins.Top = (float) m_spinTopMargin.Value / 2.54F;
				else
					m_pagePreview.Margins.Top = (float) m_spinTopMargin.Value;
				// Repaints the preview so it shows the new margin.
				m_pagePreview.Invalidate();
				// This line is reached only if no exception was thrown, so a failed edit does not
				// mark the sheet changed.
				m_bInternalCall = true;
			}
			catch (Exception ex)
			{
				// Errors go to a message box and are not rethrown, so a bad value does not escape
				// the event handler.
				MessageBox.Show(this, ex.Message, this.Text);				
			}
		}

		/// <summary>
		/// On Bottom Margin changed
		/// </summary>
		private void OnBottomMarginChanged(object sender, System.EventArgs eArgs)
		{
			try
			{
				if (m_designer.DesignUnits == MeasurementUnits.Metric)
					m_pagePreview.Margins.Bottom = (float) m_spinBottomMargin.Value / 2.54F;
				else
					m_pagePreview.Margins.Bottom = (float) m_spinBottomMargin.Value;
				m_pagePreview.Invalidate();
				m_bInternalCall = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, this.Text);
			}
		}
		
		/// <summary>
		/// On Left Margin changed
		/// </summary>
		private void OnLeftMarginChanged(object sender, System.EventArgs eArgs)
		{
			try
			{
				if (m_designer.DesignUnits == MeasurementUnits.Metric)
					m_pagePreview.Margins.Left = (float) m_spinLeftMargin.Value / 2.54F;
				else
					m_pagePreview.Margins.Left = (float) m_spinLeftMargin.Value;
				m_pagePreview.Invalidate();
				m_bInternalCall = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, this.Text);
			}
		}
		
		/// <summary>
		/// On Right Margin changed
		/// </summary>
		private void OnRightMarginChanged(object sender, System.EventArgs eArgs)
		{
			try
			{
				if (m_designer.DesignUnits == MeasurementUnits.Metric)
					m_pagePreview.Margins.Right = (float) m_spinRightMargin.Value / 2.54F;
				else
					m_pagePreview.Margins.Right = (float) m_spinRightMargin.Value;
				m_pagePreview.Invalidate();
				m_bInternalCall = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, this.Text);
			}
		}
		
		/// <summary>
		/// On Gutter changed
		/// </summary>
		private void OnGutterChanged(object sender, System.EventArgs eArgs)
		{
			try
			{
				if (m_designer.DesignUnits == MeasurementUnits.Metric)
					m_pagePreview.Gutter = (float) m_spinGutter.Value / 2.54F;
				else
					m_pagePreview.Gutter = (float) m_spinGutter.Value;
			}
			catch (Exception ex)
			{
				// On failure, puts the spinner back to the preview's last accepted gutter. This
				// assignment raises ValueChanged again.
				if (m_designer.DesignUnits == MeasurementUnits.Metric)
					m_spinGutter.Value = (decimal) (m_pagePreview.Gutter * 2.54F);
				else
					m_spinGutter.Value = (decimal) (m_pagePreview.Gutter);
				MessageBox.Show(this, ex.Message, this.Text);
			}
			// Unlike the margin handlers, this handler sets the flag even after a failure.
			m_bInternalCall = true;
		}

		/// <summary>
		/// On mirror margins changed
		/// </summary>
		private void OnMirrorChanged(object sender, System.EventArgs e)
		{
			// Only the preview changes; the report is updated in Apply.
			m_pagePreview.Mirror = m_checkMirror.Checked;
			m_bInternalCall = true;
		}

		/// <summary>
		/// Apply changes
		/// </summary>
		public bool Apply()
		{
			// Returns false and writes nothing if no handler has run since construction.
			if (!m_bInternalCall)
				return false;

			// The report is marked dirty only when at least one value actually differs. The
			// comparison is made in inches.
			if (m_report.PageSettings.Margins.Top != m_pagePreview.Margins.Top ||
				m_report.PageSettings.Margins.Bottom != m_pagePreview.Margins.Bottom ||
				m_report.PageSettings.Margins.Left != m_pagePreview.Margins.Left ||
				m_report.PageSettings.Margins.Right != m_pagePreview.Margins.Right ||
				m_report.PageSettings.Gutter != m_pagePreview.Gutter ||
				m_report.PageSettings.MirrorMargins != m_pagePreview.Mirror)
				m_report.IsDirty = true;
			// All six values are copied whenever the flag is set, whether or not they changed.
			m_report.PageSettings.Margins.Top = m_pagePreview.Margins.Top;
			m_report.PageSettings.Margins.Bottom = m_pagePreview.Margins.Bottom;
			m_report.PageSettings.Margins.Left = m_pagePreview.Margins.Left;
			m_report.PageSettings.Margins.Right = m_pagePreview.Margins.Right;
			m_report.PageSettings.Gutter = m_pagePreview.Gutter;
			m_report.PageSettings.MirrorMargins = m_pagePreview.Mirror;

			return true;
		}

		/// <summary>
		/// Reports whether any handler has run, not whether any value differs from the report.
		/// </summary>
		public bool IsDirty { get { return m_bInternalCall; } }
	}
}

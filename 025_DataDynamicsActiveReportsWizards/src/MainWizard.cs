/*
 * Drives a four-page wizard: database choice (step1), report selection (step2), options (step3)
 * and conversion (step4). Next, Back and the sidebar labels all go through RunStep, which runs
 * ValidateStep for the target page and, only if that passes, NextStep to show the page; callers
 * move m_iCurrentStep first and roll it back on failure. ValidateStep for page 1 fills
 * reportListArray, which NextStep then reads, so the two must run in that order. The last page
 * converts the selection, stores the result in MainForm.reports and closes the host form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	partial class MainWizard : System.Windows.Forms.UserControl
	{
		private AccessStartupForm mainForm = null;
		private System.Windows.Forms.Button bBack;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button bNext;
		/// <summary>
		/// Index of the shown page, 0 to 3; the handlers below keep a new value only when RunStep
		/// returns true, except lblDatabase1_Click, which resets it directly.
		/// </summary>
		private int m_iCurrentStep = 0;
		private System.Windows.Forms.Button btnFinish;
		private bool[] m_bStepProcessed = { true, false, false, false };
		/// <summary>
		/// Report names from step1, set by ValidateStep(1) and consumed by NextStep(1).
		/// </summary>
		private System.Array reportListArray;
		private System.Windows.Forms.HelpProvider helpProvider1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Checkbox source for step2: a "(SELECT ALL)" entry followed by the report names.
		/// </summary>
		ArrayList reportList = new ArrayList();
		private Step4 step4;
		private Step1 step1;
		private Step2 step2;
		private Step3 step3;
		private System.Windows.Forms.Panel pTop;
		private System.Windows.Forms.Label lStep;
		private System.Windows.Forms.Label lblBackColor1;
		private System.Windows.Forms.Label lblDatabase2;
		private System.Windows.Forms.Label lblReportSelect1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblReportOptions1;
		private System.Windows.Forms.Label lblConvertReports1;
		private System.Windows.Forms.Label lblBackColor2;
		private System.Windows.Forms.Label lblReportSelect2;
		private System.Windows.Forms.Label lblBackColor3;
		private System.Windows.Forms.Label lblReportOptions2;
		private System.Windows.Forms.Label lblBackColor4;
		private System.Windows.Forms.Label lblConvertReports2;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblDatabase1;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.PictureBox picIcon;

		/// <summary>
		/// Set by AccessStartupForm on Load; the close handlers and the conversion page dereference
		/// it.
		/// </summary>
		public AccessStartupForm MainForm
		{
			get
			{
				return mainForm;
			}
			set
			{
				mainForm = value;
			}
		}
		public MainWizard()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Returns true when the target page passed validation and was shown; despite its name,
		/// canceled holds ValidateStep's pass result.
		/// </summary>
		bool RunStep(int iCurrentStep)
		{
			bool canceled = ValidateStep (iCurrentStep);
			if (canceled)
			{
				NextStep (iCurrentStep);
			}
			else
			{
				return false;
			}

			this.Refresh ();
			MainForm.Refresh ();
			return true;
		}


		/// <summary>
		/// Decides whether the wizard may move to iCurrentStep: page 1 needs step1 to produce a
		/// report list, pages 2 and 3 need at least one report selected in step2, and any other
		/// index passes.
		/// </summary>
		bool ValidateStep (int iCurrentStep)
		{
			switch (iCurrentStep)
			{
				case 1:
					reportListArray = null;
					// A null list refuses the move to page 1.
					reportListArray = step1.GetReportList ();
					if (reportListArray == null)
						return false;
					return true;

				case 2:
					if (step2.GetReportListSelectedCount () == 0)
					{
						MessageBox.Show ("Please Select a Report");
						return false;
					}
					else
					{
						return true;
					}
				case 3:
					ArrayList rptNames = step2.GetSelectedReports ();
					if (rptNames.Count > 0)
					{
						return true;
					}
					// An empty selection breaks out to the final return false.
					break;
				default:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Shows page iCurrentStep and updates the sidebar: each sidebar entry has two labels of
		/// which one is visible, and one lblBackColor label marks the current page. Any exception
		/// is shown in a message box rather than thrown, so RunStep still returns true.
		/// </summary>
		void NextStep(int iCurrentStep)
		{
			try
			{
				switch (iCurrentStep)
				{
					case 0:
						lblBackColor1.Visible = true;
						lblDatabase2.Visible = true;
						lblDatabase1.Visible = false;

						lblBackColor2.Visible = false;
						lblBackColor3.Visible = false;
						lblBackColor4.Visible = false;
						lblReportSelect1.Visible = true;
						lblReportSelect2.Visible = false;
						lblConvertReports1.Visible = true;
						lblConvertReports2.Visible = false;
						lblReportOptions1.Visible = true;
						lblReportOptions2.Visible = false;
						step1.Visible = true;
						step2.Visible = false;
						step3.Visible = false;
						step4.Visible = false;
						break;

					case 1:
						string NextStep;
						NextStep  = "(SELECT ALL)";
						reportList.Clear();
						reportList.Add(NextStep);
						// Copies names from the lower bound and stops at the upper bound or the
						// first null slot; for {"A","B",null,"C"} the list becomes "(SELECT ALL)",
						// "A", "B".
						for (int i = reportListArray.GetLowerBound(0); i <= reportListArray.GetUpperBound(0) && reportListArray.GetValue(i) != null; i++)
						{
							reportList.Add(reportListArray.GetValue(i));
						}

						step2.SetupCheckboxes(reportList);
						m_bStepProcessed[1] = true;
						step2.Visible = true;
						// Each page is moved onto step1's bounds so all four share one area.
						step2.Size = this.step1.Size;
						step2.Location = this.step1.Location;
						step1.Visible = false;
						step3.Visible = false;
						step4.Visible = false;
						lblDescription.Text = "Select the Access Reports you wish to convert to ActiveReports";
						lStep.Text = "Report Selection";
						lblBackColor1.Visible = false;
						lblBackColor2.Visible = true;
						lblBackColor3.Visible = false;
						lblBackColor4.Visible = false;
						lblDatabase1.Visible = true;
						lblDatabase2.Visible = false;
						lblReportSelect1.Visible = false;
						lblReportSelect2.Visible = true;
						lblReportOptions1.Visible = true;
						lblReportOptions2.Visible = false;
						lblConvertReports1.Visible = true;
						lblConvertReports2.Visible = false;
						break;

					case 2:
						m_bStepProcessed[2] = true;
						step3.Visible = true;
						step3.Size = step1.Size;
						step3.Location = step1.Location;
						step1.Visible = false;
						step2.Visible = false;
						step4.Visible = false;
						lStep.Text = "Report Options";
						lblDescription.Text = "Specfiy your report conversion options";
						lblBackColor1.Visible = false;
						lblBackColor2.Visible = false;
						lblBackColor3.Visible = true;
						lblBackColor4.Visible = false;
						lblDatabase1.Visible = true;
						lblDatabase2.Visible = false;
						lblReportSelect1.Visible = true;
						lblReportSelect2.Visible = false;
						lblReportOptions1.Visible = false;
						lblReportOptions2.Visible = true;
						lblConvertReports1.Visible = true;
						lblConvertReports2.Visible = false;
						break;

					case 3:
						m_bStepProcessed[3] = true;
						step4.Size = this.step1.Size;
						step4.Location = this.step1.Location;
						step1.Visible = false;
						step2.Visible = false;
						step3.Visible = false;
						step4.Visible = true;
						// Navigation is locked during conversion; the form closes at the end of
						// this case.
						bBack.Enabled = false;
						bNext.Enabled = false;
						lStep.Text = "Convert Reports";
						lblDescription.Text = "Converts Access Reports to ActiveReports";
						lblBackColor1.Visible = false;
						lblBackColor2.Visible = false;
						lblBackColor3.Visible = false;
						lblBackColor4.Visible = true;
						lblDatabase1.Visible = true;
						lblDatabase2.Visible = false;
						lblReportSelect1.Visible = true;
						lblReportSelect2.Visible = false;
						lblReportOptions1.Visible = true;
						lblReportOptions2.Visible = false;
						lblConvertReports1.Visible = false;
						lblConvertReports2.Visible = true;

						ReportGeneration report = new ReportGeneration ();
						try
						{
							ArrayList selReportNames = step2.GetSelectedReports ();
							// Passes the host, the step4 page, the chosen names, step3's character
							// set and step1's database to the converter.
							mainForm.reports = report.ConvertReports (mainForm.Host, step4, selReportNames, step3.GetCharSet(), step1.GetDatabase());
						}
						catch(Exception eConvert)
						{
							// A failed conversion is reported here and leaves reports as it was;
							// the form still closes afterwards.
							MessageBox.Show (eConvert.ToString (), "Error Occured Converting Reports");
						}
						btnFinish.Enabled = true;
						btnCancel.Enabled = false;
						// Closing the host form ends ShowDialog in RunWizard, which returns
						// reports to the caller.
						mainForm.Close();
						break;
				}
			}
			catch (Exception e)
			{
				MessageBox.Show (e.ToString (), "Error");
			}
		}

		private void MainWizard_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

		}

		private void MainWizard_Load(object sender, System.EventArgs e)
		{
			// Start with only the page-0 label set visible.
			lblBackColor2.Visible = false;
			lblBackColor3.Visible = false;
			lblBackColor4.Visible = false;

			lblConvertReports2.Visible = false;
			lblDatabase1.Visible = false;
			lblReportOptions2.Visible = false;
			lblReportSelect2.Visible = false;
		}

		private void btnFinish_Click(object sender, System.EventArgs e)
		{
			MainForm.Close();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			MainForm.Close();
		}

		/// <summary>
		/// Jumps straight back to page 0 from page 1 or 2 without RunStep, toggling only the labels
		/// of the page being left and of page 0; on page 0 or 3 it does nothing.
		/// </summary>
		private void lblDatabase1_Click(object sender, System.EventArgs e)
		{
			switch (m_iCurrentStep)
			{
				case 1:
					m_iCurrentStep = 0;
					lblBackColor1.Visible = true;
					lblDatabase2.Visible = true;
					lblDatabase1.Visible = false;
					lblBackColor2.Visible = false;
					lblReportSelect1.Visible = true;
					lblReportSelect2.Visible = false;
					step1.Visible = true;
					step2.Visible = false;
					break;

				case 2:
					m_iCurrentStep = 0;
					lblBackColor1.Visible = true;
					lblDatabase2.Visible = true;
					lblDatabase1.Visible = false;
					lblBackColor3.Visible = false;
					lblReportOptions1.Visible = true;
					lblReportOptions2.Visible = false;
					step1.Visible = true;
					step3.Visible = false;
					break;
			}
		}

		private void lblReportSelect1_Click(object sender, System.EventArgs e)
		{
			// Sidebar jump: validates page 1 from whatever page is current.
			if (RunStep (1))
				m_iCurrentStep =1;
		}

		private void lblConvertReports1_Click(object sender, System.EventArgs e)
		{
			if (RunStep (3))
			{
				m_iCurrentStep = 3;
			}
		}

		private void bBack_Click(object sender, System.EventArgs e)
		{
			// Back re-runs ValidateStep for the earlier page, so going back to page 1 reloads the
			// report list and rebuilds step2's checkboxes.
			m_iCurrentStep --;
			if (!RunStep (m_iCurrentStep))
			{
				m_iCurrentStep ++;
			}
		}

		private void lblReportOptions1_Click_1(object sender, System.EventArgs e)
		{
			// Validation for page 2 only checks step2's selection count.
			if (RunStep (2))
				m_iCurrentStep = 2;
		}

		private void bNext_Click(object sender, System.EventArgs e)
		{
			// Advance first, then undo if the target page fails validation.
			m_iCurrentStep ++;
			if (!RunStep (m_iCurrentStep))
			{
				m_iCurrentStep --;
			}
		}

	}
}

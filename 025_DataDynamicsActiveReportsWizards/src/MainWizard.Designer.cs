namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	partial class MainWizard
	{
		/// <summary>
		/// The wizard's layout: the step's title and description at the top, the four steps down
		/// the left (a link while another step shows, bold with a marker while its own does), the
		/// step pages (all placed where step1 is), and the Cancel, Back, Next and Finish buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.pTop = new System.Windows.Forms.Panel();
			this.lStep = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblDatabase1 = new System.Windows.Forms.Label();
			this.lblDatabase2 = new System.Windows.Forms.Label();
			this.lblReportSelect1 = new System.Windows.Forms.Label();
			this.lblReportSelect2 = new System.Windows.Forms.Label();
			this.lblReportOptions1 = new System.Windows.Forms.Label();
			this.lblReportOptions2 = new System.Windows.Forms.Label();
			this.lblConvertReports1 = new System.Windows.Forms.Label();
			this.lblConvertReports2 = new System.Windows.Forms.Label();
			this.lblBackColor1 = new System.Windows.Forms.Label();
			this.lblBackColor2 = new System.Windows.Forms.Label();
			this.lblBackColor3 = new System.Windows.Forms.Label();
			this.lblBackColor4 = new System.Windows.Forms.Label();
			this.step1 = new Step1();
			this.step2 = new Step2();
			this.step3 = new Step3();
			this.step4 = new Step4();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.bBack = new System.Windows.Forms.Button();
			this.bNext = new System.Windows.Forms.Button();
			this.btnFinish = new System.Windows.Forms.Button();
			this.pTop.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lStep
			// 
			this.lStep.Location = new System.Drawing.Point(8, 6);
			this.lStep.Size = new System.Drawing.Size(500, 20);
			this.lStep.Text = "Database";
			this.lStep.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.lStep.Name = "lStep";
			this.pTop.Controls.Add(this.lStep);
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(16, 28);
			this.lblDescription.Size = new System.Drawing.Size(500, 20);
			this.lblDescription.Text = "Select the Access database that holds the reports";
			this.lblDescription.Name = "lblDescription";
			this.pTop.Controls.Add(this.lblDescription);
			// 
			// picIcon
			// 
			this.picIcon.Location = new System.Drawing.Point(568, 8);
			this.picIcon.Size = new System.Drawing.Size(32, 32);
			this.picIcon.Name = "picIcon";
			this.pTop.Controls.Add(this.picIcon);
			// 
			// lblDatabase1
			// 
			this.lblDatabase1.Location = new System.Drawing.Point(12, 12);
			this.lblDatabase1.Size = new System.Drawing.Size(136, 16);
			this.lblDatabase1.Text = "Database";
			this.lblDatabase1.ForeColor = System.Drawing.Color.Blue;
			this.lblDatabase1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblDatabase1.Name = "lblDatabase1";
			this.panel1.Controls.Add(this.lblDatabase1);
			this.lblDatabase1.Click += new System.EventHandler(this.lblDatabase1_Click);
			// 
			// lblDatabase2
			// 
			this.lblDatabase2.Location = new System.Drawing.Point(12, 12);
			this.lblDatabase2.Size = new System.Drawing.Size(136, 16);
			this.lblDatabase2.Text = "Database";
			this.lblDatabase2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblDatabase2.Name = "lblDatabase2";
			this.panel1.Controls.Add(this.lblDatabase2);
			// 
			// lblBackColor1
			// 
			this.lblBackColor1.Location = new System.Drawing.Point(0, 10);
			this.lblBackColor1.Size = new System.Drawing.Size(6, 20);
			this.lblBackColor1.BackColor = System.Drawing.Color.Navy;
			this.lblBackColor1.Name = "lblBackColor1";
			this.panel1.Controls.Add(this.lblBackColor1);
			// 
			// lblReportSelect1
			// 
			this.lblReportSelect1.Location = new System.Drawing.Point(12, 44);
			this.lblReportSelect1.Size = new System.Drawing.Size(136, 16);
			this.lblReportSelect1.Text = "Report Selection";
			this.lblReportSelect1.ForeColor = System.Drawing.Color.Blue;
			this.lblReportSelect1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblReportSelect1.Name = "lblReportSelect1";
			this.panel1.Controls.Add(this.lblReportSelect1);
			this.lblReportSelect1.Click += new System.EventHandler(this.lblReportSelect1_Click);
			// 
			// lblReportSelect2
			// 
			this.lblReportSelect2.Location = new System.Drawing.Point(12, 44);
			this.lblReportSelect2.Size = new System.Drawing.Size(136, 16);
			this.lblReportSelect2.Text = "Report Selection";
			this.lblReportSelect2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblReportSelect2.Name = "lblReportSelect2";
			this.panel1.Controls.Add(this.lblReportSelect2);
			// 
			// lblBackColor2
			// 
			this.lblBackColor2.Location = new System.Drawing.Point(0, 42);
			this.lblBackColor2.Size = new System.Drawing.Size(6, 20);
			this.lblBackColor2.BackColor = System.Drawing.Color.Navy;
			this.lblBackColor2.Name = "lblBackColor2";
			this.panel1.Controls.Add(this.lblBackColor2);
			// 
			// lblReportOptions1
			// 
			this.lblReportOptions1.Location = new System.Drawing.Point(12, 76);
			this.lblReportOptions1.Size = new System.Drawing.Size(136, 16);
			this.lblReportOptions1.Text = "Report Options";
			this.lblReportOptions1.ForeColor = System.Drawing.Color.Blue;
			this.lblReportOptions1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblReportOptions1.Name = "lblReportOptions1";
			this.panel1.Controls.Add(this.lblReportOptions1);
			this.lblReportOptions1.Click += new System.EventHandler(this.lblReportOptions1_Click_1);
			// 
			// lblReportOptions2
			// 
			this.lblReportOptions2.Location = new System.Drawing.Point(12, 76);
			this.lblReportOptions2.Size = new System.Drawing.Size(136, 16);
			this.lblReportOptions2.Text = "Report Options";
			this.lblReportOptions2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblReportOptions2.Name = "lblReportOptions2";
			this.panel1.Controls.Add(this.lblReportOptions2);
			// 
			// lblBackColor3
			// 
			this.lblBackColor3.Location = new System.Drawing.Point(0, 74);
			this.lblBackColor3.Size = new System.Drawing.Size(6, 20);
			this.lblBackColor3.BackColor = System.Drawing.Color.Navy;
			this.lblBackColor3.Name = "lblBackColor3";
			this.panel1.Controls.Add(this.lblBackColor3);
			// 
			// lblConvertReports1
			// 
			this.lblConvertReports1.Location = new System.Drawing.Point(12, 108);
			this.lblConvertReports1.Size = new System.Drawing.Size(136, 16);
			this.lblConvertReports1.Text = "Convert Reports";
			this.lblConvertReports1.ForeColor = System.Drawing.Color.Blue;
			this.lblConvertReports1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblConvertReports1.Name = "lblConvertReports1";
			this.panel1.Controls.Add(this.lblConvertReports1);
			this.lblConvertReports1.Click += new System.EventHandler(this.lblConvertReports1_Click);
			// 
			// lblConvertReports2
			// 
			this.lblConvertReports2.Location = new System.Drawing.Point(12, 108);
			this.lblConvertReports2.Size = new System.Drawing.Size(136, 16);
			this.lblConvertReports2.Text = "Convert Reports";
			this.lblConvertReports2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblConvertReports2.Name = "lblConvertReports2";
			this.panel1.Controls.Add(this.lblConvertReports2);
			// 
			// lblBackColor4
			// 
			this.lblBackColor4.Location = new System.Drawing.Point(0, 106);
			this.lblBackColor4.Size = new System.Drawing.Size(6, 20);
			this.lblBackColor4.BackColor = System.Drawing.Color.Navy;
			this.lblBackColor4.Name = "lblBackColor4";
			this.panel1.Controls.Add(this.lblBackColor4);
			// 
			// pTop
			// 
			this.pTop.Location = new System.Drawing.Point(0, 0);
			this.pTop.Size = new System.Drawing.Size(616, 56);
			this.pTop.BackColor = System.Drawing.Color.White;
			this.pTop.Name = "pTop";
			this.Controls.Add(this.pTop);
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(0, 56);
			this.panel1.Size = new System.Drawing.Size(150, 312);
			this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.panel1.Name = "panel1";
			this.Controls.Add(this.panel1);
			// 
			// step1
			// 
			this.step1.Location = new System.Drawing.Point(150, 56);
			this.step1.Size = new System.Drawing.Size(466, 312);
			this.step1.Visible = true;
			this.step1.Name = "step1";
			this.Controls.Add(this.step1);
			// 
			// step2
			// 
			this.step2.Location = new System.Drawing.Point(150, 56);
			this.step2.Size = new System.Drawing.Size(466, 312);
			this.step2.Visible = false;
			this.step2.Name = "step2";
			this.Controls.Add(this.step2);
			// 
			// step3
			// 
			this.step3.Location = new System.Drawing.Point(150, 56);
			this.step3.Size = new System.Drawing.Size(466, 312);
			this.step3.Visible = false;
			this.step3.Name = "step3";
			this.Controls.Add(this.step3);
			// 
			// step4
			// 
			this.step4.Location = new System.Drawing.Point(150, 56);
			this.step4.Size = new System.Drawing.Size(466, 312);
			this.step4.Visible = false;
			this.step4.Name = "step4";
			this.Controls.Add(this.step4);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 368);
			this.label1.Size = new System.Drawing.Size(616, 2);
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Name = "label1";
			this.Controls.Add(this.label1);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(296, 376);
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Name = "btnCancel";
			this.Controls.Add(this.btnCancel);
			this.btnCancel.Click += new System.EventHandler(this.button1_Click);
			// 
			// bBack
			// 
			this.bBack.Location = new System.Drawing.Point(376, 376);
			this.bBack.Size = new System.Drawing.Size(72, 24);
			this.bBack.Text = "< Back";
			this.bBack.Name = "bBack";
			this.Controls.Add(this.bBack);
			this.bBack.Click += new System.EventHandler(this.bBack_Click);
			// 
			// bNext
			// 
			this.bNext.Location = new System.Drawing.Point(456, 376);
			this.bNext.Size = new System.Drawing.Size(72, 24);
			this.bNext.Text = "Next >";
			this.bNext.Name = "bNext";
			this.Controls.Add(this.bNext);
			this.bNext.Click += new System.EventHandler(this.bNext_Click);
			// 
			// btnFinish
			// 
			this.btnFinish.Location = new System.Drawing.Point(536, 376);
			this.btnFinish.Size = new System.Drawing.Size(72, 24);
			this.btnFinish.Text = "Finish";
			this.btnFinish.Enabled = false;
			this.btnFinish.Name = "btnFinish";
			this.Controls.Add(this.btnFinish);
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// MainWizard
			// 
			this.Name = "MainWizard";
			this.Size = new System.Drawing.Size(616, 408);
			this.Load += new System.EventHandler(this.MainWizard_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MainWizard_Paint);
			this.pTop.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}

namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard {
    internal partial class ARDBWizardForm {
        /// <summary>
        /// The wizard's layout: a header with the step's title and question, the body that shows
        /// one step panel at a time (the seven panels wait on the hidden tab pages), and the
        /// Cancel, Back, Next and Finish buttons. The style previews and icons are blank
        /// placeholders.
        /// </summary>
        private void InitializeComponent() {
            this.pHeader = new System.Windows.Forms.Panel();
            this.lblStepTitle = new System.Windows.Forms.Label();
            this.lblStep = new System.Windows.Forms.Label();
            this.picWizardIcon = new System.Windows.Forms.PictureBox();
            this.pnlWizardBody = new System.Windows.Forms.Panel();
            this.grpLine = new System.Windows.Forms.GroupBox();
            this.pnlWizardButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.tabWizardPages = new System.Windows.Forms.TabControl();
            this.pagStep1 = new System.Windows.Forms.TabPage();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.pagStep2 = new System.Windows.Forms.TabPage();
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.pagStep3 = new System.Windows.Forms.TabPage();
            this.pnlStep3 = new System.Windows.Forms.Panel();
            this.pagStep4 = new System.Windows.Forms.TabPage();
            this.pnlStep4 = new System.Windows.Forms.Panel();
            this.pagStep5 = new System.Windows.Forms.TabPage();
            this.pnlStep5 = new System.Windows.Forms.Panel();
            this.pagStep6 = new System.Windows.Forms.TabPage();
            this.pnlStep6 = new System.Windows.Forms.Panel();
            this.pagStep7 = new System.Windows.Forms.TabPage();
            this.pnlStep7 = new System.Windows.Forms.Panel();
            this.lblDataBaseConnectionString = new System.Windows.Forms.Label();
            this.txtDBConnectionString = new System.Windows.Forms.TextBox();
            this.btnBuild = new System.Windows.Forms.Button();
            this.lblChooseQuery = new System.Windows.Forms.Label();
            this.cboTables = new System.Windows.Forms.ComboBox();
            this.lstFields = new System.Windows.Forms.ListBox();
            this.btnFldMove0 = new System.Windows.Forms.Button();
            this.btnFldMove1 = new System.Windows.Forms.Button();
            this.btnFldMove2 = new System.Windows.Forms.Button();
            this.btnFldMove3 = new System.Windows.Forms.Button();
            this.lstSelFields = new System.Windows.Forms.ListBox();
            this.lstAvlGrpFields = new System.Windows.Forms.ListBox();
            this.btnGrpFldMove0 = new System.Windows.Forms.Button();
            this.btnGrpFldMove1 = new System.Windows.Forms.Button();
            this.lblPriority = new System.Windows.Forms.Label();
            this.btnGrpPriority0 = new System.Windows.Forms.Button();
            this.btnGrpPriority1 = new System.Windows.Forms.Button();
            this.btnGrpOptions = new System.Windows.Forms.Button();
            this.pGroupFields = new System.Windows.Forms.Panel();
            this.lblGrpField0 = new System.Windows.Forms.Label();
            this.lblGrpField1 = new System.Windows.Forms.Label();
            this.lblGrpField2 = new System.Windows.Forms.Label();
            this.lblGrpField3 = new System.Windows.Forms.Label();
            this.lblGrpField4 = new System.Windows.Forms.Label();
            this.txtRptFields = new System.Windows.Forms.TextBox();
            this.lblGroupSort = new System.Windows.Forms.Label();
            this.grpGroupSort1 = new System.Windows.Forms.GroupBox();
            this.picGroupSort1 = new System.Windows.Forms.PictureBox();
            this.picGroupSort5 = new System.Windows.Forms.PictureBox();
            this.cboSortFields0 = new System.Windows.Forms.ComboBox();
            this.optAsc0 = new System.Windows.Forms.RadioButton();
            this.optDesc0 = new System.Windows.Forms.RadioButton();
            this.grpGroupSort2 = new System.Windows.Forms.GroupBox();
            this.picGroupSort2 = new System.Windows.Forms.PictureBox();
            this.picGroupSort6 = new System.Windows.Forms.PictureBox();
            this.cboSortFields1 = new System.Windows.Forms.ComboBox();
            this.optAsc1 = new System.Windows.Forms.RadioButton();
            this.optDesc1 = new System.Windows.Forms.RadioButton();
            this.grpGroupSort3 = new System.Windows.Forms.GroupBox();
            this.picGroupSort3 = new System.Windows.Forms.PictureBox();
            this.picGroupSort7 = new System.Windows.Forms.PictureBox();
            this.cboSortFields2 = new System.Windows.Forms.ComboBox();
            this.optAsc2 = new System.Windows.Forms.RadioButton();
            this.optDesc2 = new System.Windows.Forms.RadioButton();
            this.grpGroupSort4 = new System.Windows.Forms.GroupBox();
            this.picGroupSort4 = new System.Windows.Forms.PictureBox();
            this.picGroupSort8 = new System.Windows.Forms.PictureBox();
            this.cboSortFields3 = new System.Windows.Forms.ComboBox();
            this.optAsc3 = new System.Windows.Forms.RadioButton();
            this.optDesc3 = new System.Windows.Forms.RadioButton();
            this.optStyle0 = new System.Windows.Forms.RadioButton();
            this.optStyle1 = new System.Windows.Forms.RadioButton();
            this.optStyle2 = new System.Windows.Forms.RadioButton();
            this.optStyle3 = new System.Windows.Forms.RadioButton();
            this.optStyle4 = new System.Windows.Forms.RadioButton();
            this.optStyle5 = new System.Windows.Forms.RadioButton();
            this.picBold = new System.Windows.Forms.PictureBox();
            this.picCasual = new System.Windows.Forms.PictureBox();
            this.picCompact = new System.Windows.Forms.PictureBox();
            this.picCorporate = new System.Windows.Forms.PictureBox();
            this.picFormal = new System.Windows.Forms.PictureBox();
            this.picSoftGray = new System.Windows.Forms.PictureBox();
            this.txtReportTitle = new System.Windows.Forms.TextBox();
            this.lblReportSummary = new System.Windows.Forms.Label();
            this.txtRptSummary = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblStepTitle
            // 
            this.lblStepTitle.Location = new System.Drawing.Point(12, 6);
            this.lblStepTitle.Size = new System.Drawing.Size(400, 18);
            this.lblStepTitle.Text = "";
            this.lblStepTitle.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.lblStepTitle.Name = "lblStepTitle";
            this.pHeader.Controls.Add(this.lblStepTitle);
            // 
            // lblStep
            // 
            this.lblStep.Location = new System.Drawing.Point(24, 26);
            this.lblStep.Size = new System.Drawing.Size(400, 20);
            this.lblStep.Text = "Enter Connect String below to connect to your Data Source.";
            this.lblStep.Name = "lblStep";
            this.pHeader.Controls.Add(this.lblStep);
            // 
            // picWizardIcon
            // 
            this.picWizardIcon.Location = new System.Drawing.Point(440, 8);
            this.picWizardIcon.Size = new System.Drawing.Size(32, 32);
            this.picWizardIcon.Name = "picWizardIcon";
            this.pHeader.Controls.Add(this.picWizardIcon);
            // 
            // lblDataBaseConnectionString
            // 
            this.lblDataBaseConnectionString.Location = new System.Drawing.Point(16, 16);
            this.lblDataBaseConnectionString.Size = new System.Drawing.Size(440, 16);
            this.lblDataBaseConnectionString.Text = "Connection string of the data source (OLE DB):";
            this.lblDataBaseConnectionString.Name = "lblDataBaseConnectionString";
            this.pnlStep1.Controls.Add(this.lblDataBaseConnectionString);
            // 
            // txtDBConnectionString
            // 
            this.txtDBConnectionString.Location = new System.Drawing.Point(16, 40);
            this.txtDBConnectionString.Size = new System.Drawing.Size(440, 60);
            this.txtDBConnectionString.Text = "";
            this.txtDBConnectionString.Multiline = true;
            this.txtDBConnectionString.Name = "txtDBConnectionString";
            this.pnlStep1.Controls.Add(this.txtDBConnectionString);
            this.txtDBConnectionString.TextChanged += new System.EventHandler(this.txtDBConnectionString_TextChanged);
            // 
            // btnBuild
            // 
            this.btnBuild.Location = new System.Drawing.Point(16, 108);
            this.btnBuild.Size = new System.Drawing.Size(96, 24);
            this.btnBuild.Text = "Build...";
            this.btnBuild.Name = "btnBuild";
            this.pnlStep1.Controls.Add(this.btnBuild);
            this.btnBuild.Click += new System.EventHandler(this.btnBuild_Click);
            // 
            // lblChooseQuery
            // 
            this.lblChooseQuery.Location = new System.Drawing.Point(16, 8);
            this.lblChooseQuery.Size = new System.Drawing.Size(200, 16);
            this.lblChooseQuery.Text = "Tables/Queries:";
            this.lblChooseQuery.Name = "lblChooseQuery";
            this.pnlStep2.Controls.Add(this.lblChooseQuery);
            // 
            // cboTables
            // 
            this.cboTables.Location = new System.Drawing.Point(16, 26);
            this.cboTables.Size = new System.Drawing.Size(200, 21);
            this.cboTables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTables.Name = "cboTables";
            this.pnlStep2.Controls.Add(this.cboTables);
            this.cboTables.SelectedIndexChanged += new System.EventHandler(this.cboTables_SelectedIndexChanged);
            // 
            // lstFields
            // 
            this.lstFields.Location = new System.Drawing.Point(16, 56);
            this.lstFields.Size = new System.Drawing.Size(180, 160);
            this.lstFields.Name = "lstFields";
            this.pnlStep2.Controls.Add(this.lstFields);
            // 
            // btnFldMove0
            // 
            this.btnFldMove0.Location = new System.Drawing.Point(208, 64);
            this.btnFldMove0.Size = new System.Drawing.Size(40, 24);
            this.btnFldMove0.Text = ">";
            this.btnFldMove0.Name = "btnFldMove0";
            this.pnlStep2.Controls.Add(this.btnFldMove0);
            this.btnFldMove0.Click += new System.EventHandler(this.btnFldMove0_Click);
            // 
            // btnFldMove1
            // 
            this.btnFldMove1.Location = new System.Drawing.Point(208, 96);
            this.btnFldMove1.Size = new System.Drawing.Size(40, 24);
            this.btnFldMove1.Text = ">>";
            this.btnFldMove1.Name = "btnFldMove1";
            this.pnlStep2.Controls.Add(this.btnFldMove1);
            this.btnFldMove1.Click += new System.EventHandler(this.btnFldMove1_Click);
            // 
            // btnFldMove2
            // 
            this.btnFldMove2.Location = new System.Drawing.Point(208, 128);
            this.btnFldMove2.Size = new System.Drawing.Size(40, 24);
            this.btnFldMove2.Text = "<";
            this.btnFldMove2.Name = "btnFldMove2";
            this.pnlStep2.Controls.Add(this.btnFldMove2);
            this.btnFldMove2.Click += new System.EventHandler(this.btnFldMove2_Click);
            // 
            // btnFldMove3
            // 
            this.btnFldMove3.Location = new System.Drawing.Point(208, 160);
            this.btnFldMove3.Size = new System.Drawing.Size(40, 24);
            this.btnFldMove3.Text = "<<";
            this.btnFldMove3.Name = "btnFldMove3";
            this.pnlStep2.Controls.Add(this.btnFldMove3);
            this.btnFldMove3.Click += new System.EventHandler(this.btnFldMove3_Click);
            // 
            // lstSelFields
            // 
            this.lstSelFields.Location = new System.Drawing.Point(260, 56);
            this.lstSelFields.Size = new System.Drawing.Size(200, 160);
            this.lstSelFields.Name = "lstSelFields";
            this.pnlStep2.Controls.Add(this.lstSelFields);
            // 
            // lstAvlGrpFields
            // 
            this.lstAvlGrpFields.Location = new System.Drawing.Point(16, 8);
            this.lstAvlGrpFields.Size = new System.Drawing.Size(160, 180);
            this.lstAvlGrpFields.Name = "lstAvlGrpFields";
            this.pnlStep3.Controls.Add(this.lstAvlGrpFields);
            // 
            // btnGrpFldMove0
            // 
            this.btnGrpFldMove0.Location = new System.Drawing.Point(184, 40);
            this.btnGrpFldMove0.Size = new System.Drawing.Size(32, 24);
            this.btnGrpFldMove0.Text = ">";
            this.btnGrpFldMove0.Name = "btnGrpFldMove0";
            this.pnlStep3.Controls.Add(this.btnGrpFldMove0);
            this.btnGrpFldMove0.Click += new System.EventHandler(this.btnGrpFldMove0_Click);
            // 
            // btnGrpFldMove1
            // 
            this.btnGrpFldMove1.Location = new System.Drawing.Point(184, 72);
            this.btnGrpFldMove1.Size = new System.Drawing.Size(32, 24);
            this.btnGrpFldMove1.Text = "<";
            this.btnGrpFldMove1.Enabled = false;
            this.btnGrpFldMove1.Name = "btnGrpFldMove1";
            this.pnlStep3.Controls.Add(this.btnGrpFldMove1);
            this.btnGrpFldMove1.Click += new System.EventHandler(this.btnGrpFldMove1_Click);
            // 
            // lblPriority
            // 
            this.lblPriority.Location = new System.Drawing.Point(180, 112);
            this.lblPriority.Size = new System.Drawing.Size(44, 16);
            this.lblPriority.Text = "Priority";
            this.lblPriority.Name = "lblPriority";
            this.pnlStep3.Controls.Add(this.lblPriority);
            // 
            // btnGrpPriority0
            // 
            this.btnGrpPriority0.Location = new System.Drawing.Point(184, 130);
            this.btnGrpPriority0.Size = new System.Drawing.Size(32, 24);
            this.btnGrpPriority0.Text = "Up";
            this.btnGrpPriority0.Enabled = false;
            this.btnGrpPriority0.Name = "btnGrpPriority0";
            this.pnlStep3.Controls.Add(this.btnGrpPriority0);
            this.btnGrpPriority0.Click += new System.EventHandler(this.btnGrpPriority0_Click);
            // 
            // btnGrpPriority1
            // 
            this.btnGrpPriority1.Location = new System.Drawing.Point(184, 160);
            this.btnGrpPriority1.Size = new System.Drawing.Size(32, 24);
            this.btnGrpPriority1.Text = "Dn";
            this.btnGrpPriority1.Enabled = false;
            this.btnGrpPriority1.Name = "btnGrpPriority1";
            this.pnlStep3.Controls.Add(this.btnGrpPriority1);
            this.btnGrpPriority1.Click += new System.EventHandler(this.btnGrpPriority1_Click);
            // 
            // btnGrpOptions
            // 
            this.btnGrpOptions.Location = new System.Drawing.Point(16, 194);
            this.btnGrpOptions.Size = new System.Drawing.Size(160, 24);
            this.btnGrpOptions.Text = "Grouping Options...";
            this.btnGrpOptions.Enabled = false;
            this.btnGrpOptions.Name = "btnGrpOptions";
            this.pnlStep3.Controls.Add(this.btnGrpOptions);
            this.btnGrpOptions.Click += new System.EventHandler(this.btnGrpOptions_Click);
            // 
            // pGroupFields
            // 
            this.pGroupFields.Location = new System.Drawing.Point(224, 8);
            this.pGroupFields.Size = new System.Drawing.Size(250, 209);
            this.pGroupFields.Name = "pGroupFields";
            this.pnlStep3.Controls.Add(this.pGroupFields);
            // 
            // lblGrpField0
            // 
            this.lblGrpField0.Location = new System.Drawing.Point(0, 0);
            this.lblGrpField0.Size = new System.Drawing.Size(246, 22);
            this.lblGrpField0.Text = "";
            this.lblGrpField0.Visible = false;
            this.lblGrpField0.Name = "lblGrpField0";
            this.pGroupFields.Controls.Add(this.lblGrpField0);
            // 
            // lblGrpField1
            // 
            this.lblGrpField1.Location = new System.Drawing.Point(0, 22);
            this.lblGrpField1.Size = new System.Drawing.Size(246, 22);
            this.lblGrpField1.Text = "";
            this.lblGrpField1.Visible = false;
            this.lblGrpField1.Name = "lblGrpField1";
            this.pGroupFields.Controls.Add(this.lblGrpField1);
            // 
            // lblGrpField2
            // 
            this.lblGrpField2.Location = new System.Drawing.Point(0, 44);
            this.lblGrpField2.Size = new System.Drawing.Size(246, 22);
            this.lblGrpField2.Text = "";
            this.lblGrpField2.Visible = false;
            this.lblGrpField2.Name = "lblGrpField2";
            this.pGroupFields.Controls.Add(this.lblGrpField2);
            // 
            // lblGrpField3
            // 
            this.lblGrpField3.Location = new System.Drawing.Point(0, 66);
            this.lblGrpField3.Size = new System.Drawing.Size(246, 22);
            this.lblGrpField3.Text = "";
            this.lblGrpField3.Visible = false;
            this.lblGrpField3.Name = "lblGrpField3";
            this.pGroupFields.Controls.Add(this.lblGrpField3);
            // 
            // lblGrpField4
            // 
            this.lblGrpField4.Location = new System.Drawing.Point(0, 88);
            this.lblGrpField4.Size = new System.Drawing.Size(246, 22);
            this.lblGrpField4.Text = "";
            this.lblGrpField4.Visible = false;
            this.lblGrpField4.Name = "lblGrpField4";
            this.pGroupFields.Controls.Add(this.lblGrpField4);
            // 
            // txtRptFields
            // 
            this.txtRptFields.Location = new System.Drawing.Point(0, 0);
            this.txtRptFields.Size = new System.Drawing.Size(246, 209);
            this.txtRptFields.Text = "";
            this.txtRptFields.Multiline = true;
            this.txtRptFields.ReadOnly = true;
            this.txtRptFields.Name = "txtRptFields";
            this.pGroupFields.Controls.Add(this.txtRptFields);
            // 
            // lblGroupSort
            // 
            this.lblGroupSort.Location = new System.Drawing.Point(16, 4);
            this.lblGroupSort.Size = new System.Drawing.Size(440, 16);
            this.lblGroupSort.Text = "You can sort records by up to four fields, in ascending or descending order.";
            this.lblGroupSort.Name = "lblGroupSort";
            this.pnlStep4.Controls.Add(this.lblGroupSort);
            // 
            // grpGroupSort1
            // 
            this.grpGroupSort1.Location = new System.Drawing.Point(16, 24);
            this.grpGroupSort1.Size = new System.Drawing.Size(440, 44);
            this.grpGroupSort1.Text = "1";
            this.grpGroupSort1.Name = "grpGroupSort1";
            this.pnlStep4.Controls.Add(this.grpGroupSort1);
            // 
            // picGroupSort1
            // 
            this.picGroupSort1.Location = new System.Drawing.Point(8, 16);
            this.picGroupSort1.Size = new System.Drawing.Size(16, 16);
            this.picGroupSort1.Name = "picGroupSort1";
            this.grpGroupSort1.Controls.Add(this.picGroupSort1);
            // 
            // cboSortFields0
            // 
            this.cboSortFields0.Location = new System.Drawing.Point(32, 14);
            this.cboSortFields0.Size = new System.Drawing.Size(240, 21);
            this.cboSortFields0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSortFields0.Name = "cboSortFields0";
            this.grpGroupSort1.Controls.Add(this.cboSortFields0);
            this.cboSortFields0.SelectedIndexChanged += new System.EventHandler(this.cboSortFields0_SelectedIndexChanged);
            // 
            // picGroupSort5
            // 
            this.picGroupSort5.Location = new System.Drawing.Point(280, 16);
            this.picGroupSort5.Size = new System.Drawing.Size(16, 16);
            this.picGroupSort5.Name = "picGroupSort5";
            this.grpGroupSort1.Controls.Add(this.picGroupSort5);
            // 
            // optAsc0
            // 
            this.optAsc0.Location = new System.Drawing.Point(300, 14);
            this.optAsc0.Size = new System.Drawing.Size(64, 20);
            this.optAsc0.Text = "Ascending";
            this.optAsc0.Name = "optAsc0";
            this.grpGroupSort1.Controls.Add(this.optAsc0);
            // 
            // optDesc0
            // 
            this.optDesc0.Location = new System.Drawing.Point(364, 14);
            this.optDesc0.Size = new System.Drawing.Size(72, 20);
            this.optDesc0.Text = "Descending";
            this.optDesc0.Name = "optDesc0";
            this.grpGroupSort1.Controls.Add(this.optDesc0);
            // 
            // grpGroupSort2
            // 
            this.grpGroupSort2.Location = new System.Drawing.Point(16, 72);
            this.grpGroupSort2.Size = new System.Drawing.Size(440, 44);
            this.grpGroupSort2.Text = "2";
            this.grpGroupSort2.Name = "grpGroupSort2";
            this.pnlStep4.Controls.Add(this.grpGroupSort2);
            // 
            // picGroupSort2
            // 
            this.picGroupSort2.Location = new System.Drawing.Point(8, 16);
            this.picGroupSort2.Size = new System.Drawing.Size(16, 16);
            this.picGroupSort2.Name = "picGroupSort2";
            this.grpGroupSort2.Controls.Add(this.picGroupSort2);
            // 
            // cboSortFields1
            // 
            this.cboSortFields1.Location = new System.Drawing.Point(32, 14);
            this.cboSortFields1.Size = new System.Drawing.Size(240, 21);
            this.cboSortFields1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSortFields1.Name = "cboSortFields1";
            this.grpGroupSort2.Controls.Add(this.cboSortFields1);
            this.cboSortFields1.SelectedIndexChanged += new System.EventHandler(this.cboSortFields1_SelectedIndexChanged);
            // 
            // picGroupSort6
            // 
            this.picGroupSort6.Location = new System.Drawing.Point(280, 16);
            this.picGroupSort6.Size = new System.Drawing.Size(16, 16);
            this.picGroupSort6.Name = "picGroupSort6";
            this.grpGroupSort2.Controls.Add(this.picGroupSort6);
            // 
            // optAsc1
            // 
            this.optAsc1.Location = new System.Drawing.Point(300, 14);
            this.optAsc1.Size = new System.Drawing.Size(64, 20);
            this.optAsc1.Text = "Ascending";
            this.optAsc1.Name = "optAsc1";
            this.grpGroupSort2.Controls.Add(this.optAsc1);
            // 
            // optDesc1
            // 
            this.optDesc1.Location = new System.Drawing.Point(364, 14);
            this.optDesc1.Size = new System.Drawing.Size(72, 20);
            this.optDesc1.Text = "Descending";
            this.optDesc1.Name = "optDesc1";
            this.grpGroupSort2.Controls.Add(this.optDesc1);
            // 
            // grpGroupSort3
            // 
            this.grpGroupSort3.Location = new System.Drawing.Point(16, 120);
            this.grpGroupSort3.Size = new System.Drawing.Size(440, 44);
            this.grpGroupSort3.Text = "3";
            this.grpGroupSort3.Name = "grpGroupSort3";
            this.pnlStep4.Controls.Add(this.grpGroupSort3);
            // 
            // picGroupSort3
            // 
            this.picGroupSort3.Location = new System.Drawing.Point(8, 16);
            this.picGroupSort3.Size = new System.Drawing.Size(16, 16);
            this.picGroupSort3.Name = "picGroupSort3";
            this.grpGroupSort3.Controls.Add(this.picGroupSort3);
            // 
            // cboSortFields2
            // 
            this.cboSortFields2.Location = new System.Drawing.Point(32, 14);
            this.cboSortFields2.Size = new System.Drawing.Size(240, 21);
            this.cboSortFields2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSortFields2.Name = "cboSortFields2";
            this.grpGroupSort3.Controls.Add(this.cboSortFields2);
            this.cboSortFields2.SelectedIndexChanged += new System.EventHandler(this.cboSortFields2_SelectedIndexChanged);
            // 
            // picGroupSort7
            // 
            this.picGroupSort7.Location = new System.Drawing.Point(280, 16);
            this.picGroupSort7.Size = new System.Drawing.Size(16, 16);
            this.picGroupSort7.Name = "picGroupSort7";
            this.grpGroupSort3.Controls.Add(this.picGroupSort7);
            // 
            // optAsc2
            // 
            this.optAsc2.Location = new System.Drawing.Point(300, 14);
            this.optAsc2.Size = new System.Drawing.Size(64, 20);
            this.optAsc2.Text = "Ascending";
            this.optAsc2.Name = "optAsc2";
            this.grpGroupSort3.Controls.Add(this.optAsc2);
            // 
            // optDesc2
            // 
            this.optDesc2.Location = new System.Drawing.Point(364, 14);
            this.optDesc2.Size = new System.Drawing.Size(72, 20);
            this.optDesc2.Text = "Descending";
            this.optDesc2.Name = "optDesc2";
            this.grpGroupSort3.Controls.Add(this.optDesc2);
            // 
            // grpGroupSort4
            // 
            this.grpGroupSort4.Location = new System.Drawing.Point(16, 168);
            this.grpGroupSort4.Size = new System.Drawing.Size(440, 44);
            this.grpGroupSort4.Text = "4";
            this.grpGroupSort4.Name = "grpGroupSort4";
            this.pnlStep4.Controls.Add(this.grpGroupSort4);
            // 
            // picGroupSort4
            // 
            this.picGroupSort4.Location = new System.Drawing.Point(8, 16);
            this.picGroupSort4.Size = new System.Drawing.Size(16, 16);
            this.picGroupSort4.Name = "picGroupSort4";
            this.grpGroupSort4.Controls.Add(this.picGroupSort4);
            // 
            // cboSortFields3
            // 
            this.cboSortFields3.Location = new System.Drawing.Point(32, 14);
            this.cboSortFields3.Size = new System.Drawing.Size(240, 21);
            this.cboSortFields3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSortFields3.Name = "cboSortFields3";
            this.grpGroupSort4.Controls.Add(this.cboSortFields3);
            this.cboSortFields3.SelectedIndexChanged += new System.EventHandler(this.cboSortFields3_SelectedIndexChanged);
            // 
            // picGroupSort8
            // 
            this.picGroupSort8.Location = new System.Drawing.Point(280, 16);
            this.picGroupSort8.Size = new System.Drawing.Size(16, 16);
            this.picGroupSort8.Name = "picGroupSort8";
            this.grpGroupSort4.Controls.Add(this.picGroupSort8);
            // 
            // optAsc3
            // 
            this.optAsc3.Location = new System.Drawing.Point(300, 14);
            this.optAsc3.Size = new System.Drawing.Size(64, 20);
            this.optAsc3.Text = "Ascending";
            this.optAsc3.Name = "optAsc3";
            this.grpGroupSort4.Controls.Add(this.optAsc3);
            // 
            // optDesc3
            // 
            this.optDesc3.Location = new System.Drawing.Point(364, 14);
            this.optDesc3.Size = new System.Drawing.Size(72, 20);
            this.optDesc3.Text = "Descending";
            this.optDesc3.Name = "optDesc3";
            this.grpGroupSort4.Controls.Add(this.optDesc3);
            // 
            // optStyle0
            // 
            this.optStyle0.Location = new System.Drawing.Point(16, 16);
            this.optStyle0.Size = new System.Drawing.Size(120, 24);
            this.optStyle0.Text = "Bold";
            this.optStyle0.Name = "optStyle0";
            this.pnlStep5.Controls.Add(this.optStyle0);
            this.optStyle0.CheckedChanged += new System.EventHandler(this.optStyle0_CheckedChanged);
            // 
            // picBold
            // 
            this.picBold.Location = new System.Drawing.Point(160, 16);
            this.picBold.Size = new System.Drawing.Size(300, 190);
            this.picBold.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picBold.Name = "picBold";
            this.pnlStep5.Controls.Add(this.picBold);
            // 
            // optStyle1
            // 
            this.optStyle1.Location = new System.Drawing.Point(16, 44);
            this.optStyle1.Size = new System.Drawing.Size(120, 24);
            this.optStyle1.Text = "Casual";
            this.optStyle1.Name = "optStyle1";
            this.pnlStep5.Controls.Add(this.optStyle1);
            this.optStyle1.CheckedChanged += new System.EventHandler(this.optStyle1_CheckedChanged);
            // 
            // picCasual
            // 
            this.picCasual.Location = new System.Drawing.Point(160, 16);
            this.picCasual.Size = new System.Drawing.Size(300, 190);
            this.picCasual.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picCasual.Name = "picCasual";
            this.pnlStep5.Controls.Add(this.picCasual);
            // 
            // optStyle2
            // 
            this.optStyle2.Location = new System.Drawing.Point(16, 72);
            this.optStyle2.Size = new System.Drawing.Size(120, 24);
            this.optStyle2.Text = "Compact";
            this.optStyle2.Name = "optStyle2";
            this.pnlStep5.Controls.Add(this.optStyle2);
            this.optStyle2.CheckedChanged += new System.EventHandler(this.optStyle2_CheckedChanged);
            // 
            // picCompact
            // 
            this.picCompact.Location = new System.Drawing.Point(160, 16);
            this.picCompact.Size = new System.Drawing.Size(300, 190);
            this.picCompact.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picCompact.Name = "picCompact";
            this.pnlStep5.Controls.Add(this.picCompact);
            // 
            // optStyle3
            // 
            this.optStyle3.Location = new System.Drawing.Point(16, 100);
            this.optStyle3.Size = new System.Drawing.Size(120, 24);
            this.optStyle3.Text = "Corporate";
            this.optStyle3.Name = "optStyle3";
            this.pnlStep5.Controls.Add(this.optStyle3);
            this.optStyle3.CheckedChanged += new System.EventHandler(this.optStyle3_CheckedChanged);
            // 
            // picCorporate
            // 
            this.picCorporate.Location = new System.Drawing.Point(160, 16);
            this.picCorporate.Size = new System.Drawing.Size(300, 190);
            this.picCorporate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picCorporate.Name = "picCorporate";
            this.pnlStep5.Controls.Add(this.picCorporate);
            // 
            // optStyle4
            // 
            this.optStyle4.Location = new System.Drawing.Point(16, 128);
            this.optStyle4.Size = new System.Drawing.Size(120, 24);
            this.optStyle4.Text = "Formal";
            this.optStyle4.Name = "optStyle4";
            this.pnlStep5.Controls.Add(this.optStyle4);
            this.optStyle4.CheckedChanged += new System.EventHandler(this.optStyle4_CheckedChanged);
            // 
            // picFormal
            // 
            this.picFormal.Location = new System.Drawing.Point(160, 16);
            this.picFormal.Size = new System.Drawing.Size(300, 190);
            this.picFormal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picFormal.Name = "picFormal";
            this.pnlStep5.Controls.Add(this.picFormal);
            // 
            // optStyle5
            // 
            this.optStyle5.Location = new System.Drawing.Point(16, 156);
            this.optStyle5.Size = new System.Drawing.Size(120, 24);
            this.optStyle5.Text = "Soft Gray";
            this.optStyle5.Name = "optStyle5";
            this.pnlStep5.Controls.Add(this.optStyle5);
            this.optStyle5.CheckedChanged += new System.EventHandler(this.optStyle5_CheckedChanged);
            // 
            // picSoftGray
            // 
            this.picSoftGray.Location = new System.Drawing.Point(160, 16);
            this.picSoftGray.Size = new System.Drawing.Size(300, 190);
            this.picSoftGray.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picSoftGray.Name = "picSoftGray";
            this.pnlStep5.Controls.Add(this.picSoftGray);
            // 
            // txtReportTitle
            // 
            this.txtReportTitle.Location = new System.Drawing.Point(16, 40);
            this.txtReportTitle.Size = new System.Drawing.Size(440, 20);
            this.txtReportTitle.Text = "";
            this.txtReportTitle.Name = "txtReportTitle";
            this.pnlStep6.Controls.Add(this.txtReportTitle);
            // 
            // lblReportSummary
            // 
            this.lblReportSummary.Location = new System.Drawing.Point(16, 8);
            this.lblReportSummary.Size = new System.Drawing.Size(440, 16);
            this.lblReportSummary.Text = "The wizard builds the report below. Click Finish to create it.";
            this.lblReportSummary.Name = "lblReportSummary";
            this.pnlStep7.Controls.Add(this.lblReportSummary);
            // 
            // txtRptSummary
            // 
            this.txtRptSummary.Location = new System.Drawing.Point(16, 28);
            this.txtRptSummary.Size = new System.Drawing.Size(440, 190);
            this.txtRptSummary.Text = "";
            this.txtRptSummary.Multiline = true;
            this.txtRptSummary.ReadOnly = true;
            this.txtRptSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtRptSummary.Name = "txtRptSummary";
            this.pnlStep7.Controls.Add(this.txtRptSummary);
            // 
            // pnlStep1
            // 
            this.pnlStep1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep1.Text = "Data Source";
            this.pnlStep1.Name = "pnlStep1";
            this.pagStep1.Controls.Add(this.pnlStep1);
            this.pagStep1.Text = "Data Source";
            this.tabWizardPages.Controls.Add(this.pagStep1);
            // 
            // pnlStep2
            // 
            this.pnlStep2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep2.Text = "Fields";
            this.pnlStep2.Name = "pnlStep2";
            this.pagStep2.Controls.Add(this.pnlStep2);
            this.pagStep2.Text = "Fields";
            this.tabWizardPages.Controls.Add(this.pagStep2);
            // 
            // pnlStep3
            // 
            this.pnlStep3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep3.Text = "Grouping Levels";
            this.pnlStep3.Name = "pnlStep3";
            this.pagStep3.Controls.Add(this.pnlStep3);
            this.pagStep3.Text = "Grouping Levels";
            this.tabWizardPages.Controls.Add(this.pagStep3);
            // 
            // pnlStep4
            // 
            this.pnlStep4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep4.Text = "Sort Order";
            this.pnlStep4.Name = "pnlStep4";
            this.pagStep4.Controls.Add(this.pnlStep4);
            this.pagStep4.Text = "Sort Order";
            this.tabWizardPages.Controls.Add(this.pagStep4);
            // 
            // pnlStep5
            // 
            this.pnlStep5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep5.Text = "Style";
            this.pnlStep5.Name = "pnlStep5";
            this.pagStep5.Controls.Add(this.pnlStep5);
            this.pagStep5.Text = "Style";
            this.tabWizardPages.Controls.Add(this.pagStep5);
            // 
            // pnlStep6
            // 
            this.pnlStep6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep6.Text = "Title";
            this.pnlStep6.Name = "pnlStep6";
            this.pagStep6.Controls.Add(this.pnlStep6);
            this.pagStep6.Text = "Title";
            this.tabWizardPages.Controls.Add(this.pagStep6);
            // 
            // pnlStep7
            // 
            this.pnlStep7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep7.Text = "Summary";
            this.pnlStep7.Name = "pnlStep7";
            this.pagStep7.Controls.Add(this.pnlStep7);
            this.pagStep7.Text = "Summary";
            this.tabWizardPages.Controls.Add(this.pagStep7);
            // 
            // tabWizardPages
            // 
            this.tabWizardPages.Location = new System.Drawing.Point(0, 52);
            this.tabWizardPages.Size = new System.Drawing.Size(480, 230);
            this.tabWizardPages.Visible = false;
            this.tabWizardPages.Name = "tabWizardPages";
            this.Controls.Add(this.tabWizardPages);
            // 
            // pHeader
            // 
            this.pHeader.Location = new System.Drawing.Point(0, 0);
            this.pHeader.Size = new System.Drawing.Size(480, 52);
            this.pHeader.BackColor = System.Drawing.Color.White;
            this.pHeader.Name = "pHeader";
            this.Controls.Add(this.pHeader);
            // 
            // pnlWizardBody
            // 
            this.pnlWizardBody.Location = new System.Drawing.Point(0, 52);
            this.pnlWizardBody.Size = new System.Drawing.Size(480, 230);
            this.pnlWizardBody.Name = "pnlWizardBody";
            this.Controls.Add(this.pnlWizardBody);
            // 
            // grpLine
            // 
            this.grpLine.Location = new System.Drawing.Point(0, 284);
            this.grpLine.Size = new System.Drawing.Size(480, 2);
            this.grpLine.Name = "grpLine";
            this.Controls.Add(this.grpLine);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(136, 8);
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Name = "btnCancel";
            this.pnlWizardButtons.Controls.Add(this.btnCancel);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(224, 8);
            this.btnBack.Size = new System.Drawing.Size(80, 24);
            this.btnBack.Text = "< Back";
            this.btnBack.Enabled = false;
            this.btnBack.Name = "btnBack";
            this.pnlWizardButtons.Controls.Add(this.btnBack);
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(304, 8);
            this.btnNext.Size = new System.Drawing.Size(80, 24);
            this.btnNext.Text = "Next >";
            this.btnNext.Name = "btnNext";
            this.pnlWizardButtons.Controls.Add(this.btnNext);
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Location = new System.Drawing.Point(392, 8);
            this.btnFinish.Size = new System.Drawing.Size(80, 24);
            this.btnFinish.Text = "Finish";
            this.btnFinish.Enabled = false;
            this.btnFinish.Name = "btnFinish";
            this.pnlWizardButtons.Controls.Add(this.btnFinish);
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // pnlWizardButtons
            // 
            this.pnlWizardButtons.Location = new System.Drawing.Point(0, 288);
            this.pnlWizardButtons.Size = new System.Drawing.Size(480, 40);
            this.pnlWizardButtons.Name = "pnlWizardButtons";
            this.Controls.Add(this.pnlWizardButtons);
            // 
            // ARDBWizardForm
            // 
            this.ClientSize = new System.Drawing.Size(480, 330);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Name = "ARDBWizardForm";
            this.Text = "ActiveReports DataBase Wizard";
            this.Load += new System.EventHandler(this.frmARWizard_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmARWizard_MouseDown);
            this.ResumeLayout(false);
        }
    }
}

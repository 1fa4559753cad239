/*
 * Runs a multi-step Windows Forms wizard that collects a database connection string, the tables
 * and fields to report on, up to four group levels, up to four sort levels, a style and a title,
 * and then has ReportDBGeneration build the reports. Next runs NextStep, which validates the step
 * about to be entered, calls PrepStep to swap that step's panel into pnlWizardBody and fill it,
 * and then advances iCurrStep. Back moves one page back without validation. Every choice is kept
 * in the shared oReport object, which the list boxes, group labels and sort combos mirror, so a UI
 * change and its oReport update have to be made together. RunWizard shows the form modally and
 * returns ArReports after Finish or Cancel closes it.
 */
namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DataDynamics.ActiveReports;
    using DataDynamics.ActiveReports.Interop;
    using System.Data;
    using Label = System.Windows.Forms.Label;
    using TextBox = System.Windows.Forms.TextBox;

    internal partial class ARDBWizardForm : Form {
        private TextBox txtRptSummary;
        private RadioButton optAsc0;
        private RadioButton optDesc0;
        private RadioButton optDesc1;
        private RadioButton optAsc1;
        private RadioButton optDesc2;
        private RadioButton optDesc3;
        private RadioButton optAsc3;
        /// <summary>
        /// Index of the step currently shown, 0 for the connection page. NextStep validates and
        /// prepares iCurrStep + 1 before storing it, and btnBack_Click decrements it after showing
        /// the previous panel, so PrepStep case n shows pnlStep(n + 1).
        /// </summary>
        private int iCurrStep;
        private ListBox lstSelFields;
        private Button btnFldMove0;
        private Button btnFldMove2;
        private Button btnFldMove3;
        private Button btnFldMove1;
        private ListBox lstFields;
        private Button btnGrpPriority1;
        private Button btnGrpPriority0;
        private Button btnGrpFldMove1;
        private Button btnGrpFldMove0;
        private ListBox lstAvlGrpFields;
        private Button btnGrpOptions;
        private ComboBox cboSortFields1;
        private ComboBox cboSortFields0;
        private ComboBox cboSortFields2;
        private ComboBox cboSortFields3;
        private RadioButton optAsc2;
        private RadioButton optStyle0;
        private RadioButton optStyle1;
        private RadioButton optStyle2;
        private RadioButton optStyle3;
        private RadioButton optStyle4;
        private RadioButton optStyle5;
        private TextBox txtReportTitle;
        private PictureBox picBold;
        private PictureBox picCasual;
        private PictureBox picCompact;
        private PictureBox picCorporate;
        private PictureBox picFormal;
        private PictureBox picSoftGray;
        /// <summary>
        /// Slot 0 to 3 of the group label shown in bold as the current level, or -1 when there is
        /// none. Within this class it changes only through SetCurGrpField, which keeps the label
        /// fonts and the group buttons in line with it.
        /// </summary>
        public int iCurGrpField = 0;
        private Button btnCancel;
        private Button btnBack;
        private Button btnNext;
        private Button btnFinish;
        private Panel pHeader;
        private Label lblStep;
        private PictureBox picWizardIcon;
        private Label lblChooseQuery;
        private ComboBox cboTables;
        private Label lblReportSummary;
        private Label lblPriority;
        private Label lblGroupSort;
        private GroupBox grpGroupSort2;
        private PictureBox picGroupSort6;
        private PictureBox picGroupSort2;
        private GroupBox grpGroupSort1;
        private PictureBox picGroupSort5;
        private PictureBox picGroupSort1;
        private GroupBox grpGroupSort3;
        private PictureBox picGroupSort7;
        private PictureBox picGroupSort3;
        private GroupBox grpGroupSort4;
        private PictureBox picGroupSort8;
        private PictureBox picGroupSort4;
        private TextBox txtRptFields;
        private Label lblGrpField0;
        private Label lblGrpField2;
        private Label lblGrpField1;
        private Label lblGrpField3;
        private Label lblGrpField4;
        private Panel pGroupFields;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Holds everything the wizard collects: data source, selected tables, fields and
        /// relations, group fields, sort levels, style and title. The step pages read and write it,
        /// and btnFinish_Click turns it into reports.
        /// </summary>
        public ReportDBGeneration oReport = new ReportDBGeneration();
        /// <summary>
        /// One flag per step index. PrepStep reads and sets the entry for step 1 so that the tables
        /// combo and field list are filled only on the first visit to the field page.
        /// </summary>
        private bool[] bAlreadyDone = new bool[8];
        /// <summary>
        /// Becomes true once the user has gone Back to the field page; after that, removing fields
        /// asks for confirmation first, because removal resets the group and sort settings.
        /// </summary>
        private bool bCheckReset;
        private TabControl tabWizardPages;
        private Panel pnlWizardButtons;
        private Panel pnlWizardBody;
        private Label lblStepTitle;
        private TabPage pagStep2;
        private TabPage pagStep3;
        private TabPage pagStep4;
        private TabPage pagStep5;
        private TabPage pagStep6;
        private TabPage pagStep7;
        private Panel pnlStep2;
        private Panel pnlStep3;
        private Panel pnlStep4;
        private Panel pnlStep5;
        private Panel pnlStep6;
        private Panel pnlStep7;
        private GroupBox grpLine;
        private TabPage pagStep1;
        private Panel pnlStep1;
        private Button btnBuild;
        private Label lblDataBaseConnectionString;
        private TextBox txtDBConnectionString;
        /// <summary>
        /// True until the sort page has been built. PrepStep(3) rebuilds the sort combos only while
        /// it is true, and the field-removal handlers set it again so the next visit starts from
        /// the new field list.
        /// </summary>
        private bool bNotProcessed = true;

        /// <summary>
        /// Set by btnFinish_Click from oReport.CreateReportDesigner and returned by RunWizard. It
        /// stays null when the wizard is cancelled or report creation throws.
        /// </summary>
        public DataDynamics.ActiveReports.ActiveReport[] ArReports = null;
        /// <summary>
        /// Plug-in host received by RunWizard and passed on to CreateReportDesigner when Finish is
        /// pressed.
        /// </summary>
        IPlugInHost host = null;

        /// <summary>
        /// Builds the designer controls first, then clears all eight bAlreadyDone flags and
        /// bCheckReset so every page counts as not yet visited.
        /// </summary>
        public ARDBWizardForm() {
            InitializeComponent();

            for (int i = 0; i < 8; i++) {
                this.bAlreadyDone[i] = false;
            }

            this.bCheckReset = false;
        }

        /// <summary>
        /// Disposes the designer's component container only when called from code (disposing true),
        /// then lets Form release its own controls and handle.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if( components != null ) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Moves forward only when ValidateStep accepts the target step; otherwise nothing changes
        /// and the user stays on the current page. PrepStep receives the target step as an
        /// argument, so while it runs iCurrStep still names the page being left, whose controls
        /// some of its branches read. PrepStep reports its own errors and returns nothing, so
        /// iCurrStep advances even when preparing the page failed.
        /// </summary>
        private void NextStep() {
            if( ValidateStep( this.iCurrStep + 1 ) ) {
                this.PrepStep( this.iCurrStep + 1 );
                this.SetCurrentStep( this.iCurrStep + 1 );
            }
        }
        private void SetCurrentStep( int iStep ) {
            this.iCurrStep = iStep;
        }
        /// <summary>
        /// Decides whether the wizard may move to iStep. Only steps 1 and 2 are checked; every
        /// other step passes. Exceptions are shown in a message box and count as failure.
        /// </summary>
        private bool ValidateStep( int iStep ) {
            switch( iStep ) {
                case 1 :
                    try {
                        // An empty connection string blocks step 1 silently. Otherwise the string
                        // is stored on oReport's data source, and the result of OpenDataSource
                        // decides whether the field page can be reached.
                        if( this.txtDBConnectionString.Text == "" ) { 
                            return false;
                        }
                        this.oReport.oDataSource.connectionStr = this.txtDBConnectionString.Text;
                        return this.oReport.oDataSource.OpenDataSource();
                    }
                    catch ( Exception e) {
                        MessageBox.Show( e.ToString() );
                        return false;
                    }
                case 2 :
                    try {
                        // Leaving the field page needs at least one selected field. With more than
                        // one selected table, RelateTablesForm is shown first so relations between
                        // them can be set. The step passes once showRelationWiz returns, whatever
                        // the user did there.
                        if( this.lstSelFields.Items.Count > 0 ) {
                            // No need to call relation wizard if only one table
                            if( this.oReport.SelectedTables.Count > 1 ) {
                                RelateTablesForm arRelate = new RelateTablesForm();
                                arRelate.fWizard = this;
                                arRelate.showRelationWiz(this);
                            }
                            return true;
                        }
                        else return false;
                    }
                    catch ( Exception e ) {
                        MessageBox.Show( e.ToString() );
                        return false;
                    }
                // Steps 3 onward need no validation, so Next from the group, sort, style and title
                // pages always proceeds.
                case 3 :
                    return true;
                case 4 :
                    return true;
                default :
                    return true;
            }
        }
      
        /// <summary>
        /// Makes the given step panel the only child of pnlWizardBody, with layout suspended so the
        /// body is laid out once. It then copies the panel's Text into the step title label. Panels
        /// that are removed are only detached, not disposed, so their controls keep their values
        /// when the user returns.
        /// </summary>
        private void setPage(Panel step) {
            this.pnlWizardBody.SuspendLayout();
            this.pnlWizardBody.Controls.Clear();
            this.pnlWizardBody.Controls.Add(step);
            this.pnlWizardBody.ResumeLayout();

            this.lblStepTitle.Text = step.Text;
        }

        /// <summary>
        /// Shows the panel for iStep (pnlStep2 for 1 up to pnlStep7 for 6), sets the prompt in
        /// lblStep, and fills the page or stores what the page being left collected. Step 0 has no
        /// case, because the connection page is shown by frmARWizard_Load and btnBack_Click. Each
        /// branch catches its own exceptions and shows them, so the caller never sees a failure.
        /// </summary>
        private void PrepStep(int iStep) {
            switch ( iStep ) {
                case 1 :
                    try {
                        this.lblStep.Text = "What fields do you want on your report?";
                        this.btnBack.Enabled = true;
                        this.setPage(this.pnlStep2);
                    


                        // The tables combo and field list are filled only on the first visit, so
                        // going Back and then forward again keeps the table the user picked.
                        // RefreshFieldsList reads the combo item at SelectedIndex, so it relies on
                        // FillTablesCombo leaving an item selected.
                        if( !bAlreadyDone[iStep] ) {
                            this.oReport.FillTablesCombo( this.cboTables, false );
                            this.oReport.RefreshFieldsList( cboTables.Items[cboTables.SelectedIndex].ToString(), lstFields);
                        }

                        this.cboTables.Focus();

                        // Set after the fill succeeds. If filling threw, the flag stays false and
                        // the next forward visit tries again.
                        bAlreadyDone[iStep] = true;
                    }
                    catch ( Exception e )  {
                        MessageBox.Show( e.ToString() );
                    }
                    return;
                case 2 :
                    try {
                        this.setPage(this.pnlStep3);
                        this.lblStep.Text = "Do you want to add summary group levels?";
  
                        // Rebuilds, on every entry to the group page, the list of fields that can
                        // become group levels and a comma-separated summary of all selected fields
                        // in Table.Field form.
                        string rptFieldStr = "";
                        this.lstAvlGrpFields.Items.Clear();
                        foreach( SelectedField sel in this.oReport.SelectedFields ) {
                            // Binary and Guid fields are kept out of the group list but still
                            // appear in the summary text.
                            switch ( sel.FieldType ) {
                                case DbType.Binary :  
                                    break;
                                case DbType.Guid:
                                    break;
                                default :
                                    this.lstAvlGrpFields.Items.Add( sel.TableName + "." + sel.FieldName );
                                    break;
                            }
                            rptFieldStr = rptFieldStr + sel.TableName + "." + sel.FieldName + ", ";
                        }
                        
                        // Drops the trailing ", " separator. For example, "Orders.Id, Orders.Date,
                        // " has 24 characters, so the loop copies indices 0 to 21 and the box
                        // shows "Orders.Id, Orders.Date". With no selected fields the string is
                        // empty, the test fails, and txtRptFields keeps its earlier text.
                        if( rptFieldStr.Length > 2 ) {
                            int iCt = 0;
                            string sFinalStr = "";
                            for( ;iCt < rptFieldStr.Length - 2; iCt++ ) {
                                sFinalStr = sFinalStr + rptFieldStr[(iCt)];
                            }
                            this.txtRptFields.Text = sFinalStr;
                        }
                    }
                    catch ( Exception e ) {
                        MessageBox.Show( e.ToString() );
                    }
                    return;
                
                case 3 :  
                    try {
                        this.setPage(this.pnlStep4);
                        this.lblStep.Text = "What sort order and summary information do you want for detail records?";
  
                        // The sort page is rebuilt only when bNotProcessed is true, which means
                        // the first visit or the first visit after a field removal. Otherwise the
                        // combos keep what the user chose.
                        if( bNotProcessed ) {
                            this.optAsc0.Checked = true;
                            this.optAsc1.Checked = true;
                            this.optAsc2.Checked = true;
                            this.optAsc3.Checked = true;
                            // Each combo starts with "(None)" at index 0, so a combo index equals
                            // the field's position in lstSelFields plus one, and an iPos of 0
                            // means that level does not sort.
                            this.cboSortFields0.Items.Clear();
                            this.cboSortFields0.Items.Add( "(None)" );
                            this.cboSortFields0.SelectedIndex = 0;
                            this.cboSortFields1.Items.Clear();
                            this.cboSortFields1.Items.Add( "(None)" );
                            this.cboSortFields1.Enabled = false;
                            this.cboSortFields2.Items.Clear();
                            this.cboSortFields2.Items.Add( "(None)" );
                            this.cboSortFields2.Enabled = false;
                            this.cboSortFields3.Items.Clear();
                            this.cboSortFields3.Items.Add( "(None)" );
                            this.cboSortFields3.Enabled = false;

                            // Fills each of the four combos with the selected fields in
                            // lstSelFields order; the inner switch picks the combo for the current
                            // pass of the outer loop.
                            for( int iCt = 0; iCt <= 3; iCt++ ) {
                                for( int jCt = 0; jCt <= this.lstSelFields.Items.Count - 1; jCt++ ) {
                                     switch ( iCt ) {
                                        case 0 :  
                                            this.cboSortFields0.Items.Add( this.lstSelFields.Items[jCt].ToString() );
                                            break;
                                        case 1 :  
                                            this.cboSortFields1.Items.Add( this.lstSelFields.Items[jCt].ToString() );
                                            break;
                                        case 2 :  
                                            this.cboSortFields2.Items.Add( this.lstSelFields.Items[jCt].ToString() );
                                            break;
                                        case 3 :
                                            this.cboSortFields3.Items.Add( this.lstSelFields.Items[jCt].ToString() );
                                            break;
                                     }
                                }
                            }

                            // Restores each level's combo position and direction from
                            // oReport.aSortFields. Each iPos is a combo index that counts "(None)"
                            // as 0.
                            this.cboSortFields0.SelectedIndex = this.oReport.aSortFields[0].iPos;
                            this.optAsc0.Checked = this.oReport.aSortFields[0].bAsc;
                            this.cboSortFields1.SelectedIndex = this.oReport.aSortFields[1].iPos;
                            this.optAsc1.Checked = this.oReport.aSortFields[1].bAsc;
       
                            this.cboSortFields2.SelectedIndex = this.oReport.aSortFields[2].iPos;
                            this.optAsc2.Checked = this.oReport.aSortFields[2].bAsc;
        
                            this.cboSortFields3.SelectedIndex = this.oReport.aSortFields[3].iPos;
                            this.optAsc3.Checked = this.oReport.aSortFields[3].bAsc;
       
                            // Each of levels 1 to 3 is enabled only when its own saved iPos is
                            // above 0, so any level whose saved iPos is 0 stays disabled after
                            // this block.
                            this.cboSortFields1.Enabled = this.oReport.aSortFields[1].iPos > 0;
                            this.optAsc1.Enabled = this.oReport.aSortFields[1].iPos > 0;
                            this.optDesc1.Enabled = this.oReport.aSortFields[1].iPos > 0;
                            
                            this.cboSortFields2.Enabled = this.oReport.aSortFields[2].iPos > 0;
                            this.optAsc2.Enabled = this.oReport.aSortFields[2].iPos > 0;
                            this.optDesc2.Enabled = this.oReport.aSortFields[2].iPos > 0;
        
                            this.cboSortFields3.Enabled = this.oReport.aSortFields[3].iPos > 0;
                            this.optAsc3.Enabled = this.oReport.aSortFields[3].iPos > 0;
                            this.optDesc3.Enabled = this.oReport.aSortFields[3].iPos > 0;
                        }

                        // Marks the page as built once the block above has run or been skipped
                        // without an exception, so later visits leave the sort choices alone.
                        bNotProcessed = false;
                    }
                    catch ( Exception e ) {
                        MessageBox.Show( e.Message );
                    }
                    return;
                
                case 4 :
                    try {
                        this.setPage(this.pnlStep5);
                        this.lblStep.Text = "What style would you like?";
                        // Every forward entry to the style page checks the first style again, so a
                        // style picked earlier is replaced if the user goes back past this page
                        // and returns.
                        this.optStyle0.Checked = true;
                    }
                    catch ( Exception e ) {
                        MessageBox.Show( e.ToString() );
                    }
                    return;
                
                case 5 :
                    try {
                        // Leaving the style page stores the checked option as a number from 0 to 5
                        // in oReport.style before the title page is shown. If no option were
                        // checked, the previous style value would stay.
                        if( this.optStyle0.Checked ) {
                            this.oReport.style = 0;
                        }

                        if( this.optStyle1.Checked ) {
                            this.oReport.style = 1;
                        }

                        if( this.optStyle2.Checked ) {
                            this.oReport.style = 2;
                        }

                        if( this.optStyle3.Checked ) {
                            this.oReport.style = 3;
                        }

                        if( this.optStyle4.Checked ) {
                            this.oReport.style = 4;
                        }

                        if( this.optStyle5.Checked ) {
                            this.oReport.style = 5;
                        }
                        this.setPage(this.pnlStep6);
                        this.lblStep.Text = "What title do you want for your report?";
                        // The title box is reset to a fixed default on every forward entry to the
                        // title page, replacing any title typed earlier.
                        this.txtReportTitle.Text = "ActiveReports";
                    }
                    catch ( Exception e ) {
                        MessageBox.Show( e.ToString() );
                    }
                    return;
                
                case 6 :
                    try {
                        // The title is stored in oReport before GetSummary produces the summary
                        // text. Next is disabled and Finish enabled because this is the last page;
                        // btnBack_Click reverses both.
                        this.oReport.title = this.txtReportTitle.Text;
                        this.setPage(this.pnlStep7);
                        this.lblStep.Text = "";
                        this.btnNext.Enabled = false;
                        this.btnFinish.Enabled = true;
                        this.txtRptSummary.Text = this.oReport.GetSummary();
                    }

                    catch ( Exception e ) {
                        MessageBox.Show( e.ToString() );
                    }
                    return;
            }
        }
      
        /// <summary>
        /// Stores the host for use at Finish and blocks in ShowDialog until the form closes. It
        /// then returns the reports Finish built, or null when the user cancelled or creation
        /// failed.
        /// </summary>
        public DataDynamics.ActiveReports.ActiveReport[] RunWizard(IPlugInHost host) {
            this.host = host;
            this.ShowDialog();
            return ArReports;
        }

        /// <summary>
        /// Handles the four field-moving buttons. Index 0 adds the highlighted field, 1 adds every
        /// field of the current table, 2 removes the highlighted selected field, and 3 removes all
        /// selected fields. Combo entries are read as a five-character prefix that must be "Table",
        /// with the table name starting at index 7; other entries add nothing. Each branch then
        /// passes the combo text and lstFields to RefreshFieldsList. Exceptions, for example a
        /// combo text shorter than five characters, are shown in a message box instead of
        /// propagating.
        /// </summary>
        private void btnSelect( int Index ) {
            try {
                switch (Index) {
                    case 0:
                        if (this.lstFields.SelectedIndex < 0)
                            return;
                        string sFinal = "";

	                    // Collects the first five characters of the combo text. For a 13-character
	                    // text starting with "Table", the following loop takes indices 7 to 12 as
	                    // a six-character table name.
	                    for( int iCt = 0; iCt < 5; iCt ++ ) {
                            sFinal = sFinal + this.cboTables.Text[iCt];
                        }

                        if( sFinal == "Table" ) {
                            string tempStr1 = "";
                        
                            for( int iCt = 7; iCt < this.cboTables.Text.Length; iCt ++ ) {
                                tempStr1 = tempStr1 + this.cboTables.Text[(iCt)];
                            }

                            string tableName = tempStr1;
	                        string fieldName = this.lstFields.Items[this.lstFields.SelectedIndex].ToString();
                            bool bSkip = true;
                        
                            for( int iCt = 0; iCt < this.oReport.SelectedFields.Count; iCt++ ) {
                                if(( this.oReport.SelectedFields[(iCt)].TableName == tableName ) && ( this.oReport.SelectedFields[(iCt)].FieldName == fieldName )) {
                                    bSkip = false;
                                } else {
                                    bSkip = true;
                                }
                            }

                            // Adds the field both to lstSelFields, as Table.Field, and to oReport,
                            // so the list box and the model hold the same entries.
                            if( bSkip ) {
                                this.lstSelFields.Items.Add( tableName + "." + fieldName );
                                this.oReport.AddSelectedField( fieldName, tableName, 1 );
                            }
                        }
                
                        this.oReport.RefreshFieldsList( this.cboTables.Text, lstFields);
                        this.lstFields.Focus();
                        // Reselects the first remaining field so the add button can be pressed
                        // repeatedly. With an empty list nothing is selected, and the next add
                        // returns early at the SelectedIndex check.
                        if( this.lstFields.Items.Count > 0 ) {
                            this.lstFields.SelectedIndex = 0;
                        }

                        break;
                    case 1:
                        string sFinal_Renamed = "";

                        for( int iCt = 0; iCt < 5; iCt ++ ) {
                            sFinal_Renamed = sFinal_Renamed + this.cboTables.Text[iCt];
                        }

                        if( sFinal_Renamed == "Table" ) {
                            string tempStr1 = "";
                        
                            for( int iCt = 7; iCt < this.cboTables.Text.Length; iCt ++ ) {
                                tempStr1 = tempStr1 + this.cboTables.Text[(iCt)];
                            }
                            string tableName_Renamed = tempStr1;
                        // Adds all fields only when the current table shows at least one.
                        // lstSelFields is passed to AddSelectAll instead of being updated here.
                        if( this.lstFields.Items.Count != 0 ) 
                            this.oReport.AddSelectAll( tableName_Renamed, 1, lstSelFields );
                        }

                        this.oReport.RefreshFieldsList( this.cboTables.Text, lstFields);
                        this.lstFields.Focus();
                        break;
                    case 2:
                        if (this.lstSelFields.SelectedIndex < 0)
                            return;

                        // Removes the highlighted field from oReport by its Table.Field text, then
                        // rebuilds lstSelFields from oReport.SelectedFields so the list matches
                        // the model, and selects the first entry if any remain.
                        oReport.SelectedFields.Remove( this.lstSelFields.Items[this.lstSelFields.SelectedIndex] );
                        this.lstSelFields.Items.Clear();
                        foreach( SelectedField sel in this.oReport.SelectedFields ) {
                            this.lstSelFields.Items.Add( sel.TableName + "." + sel.FieldName );
                        }
                        this.oReport.RefreshFieldsList( cboTables.Text, this.lstFields);
                        if( this.lstSelFields.Items.Count > 0 ) {
                            this.lstSelFields.SelectedIndex = 0;
                        }
                        break;
                    case 3:
                        int iOldSelCt = 0;
                        int iCt_Renamed = 0;
                        // The count is taken before the loop because each pass removes entry 0 by
                        // its Table.Field key and shrinks the collection. With three fields the
                        // loop runs three times and leaves it empty.
                        iOldSelCt = this.oReport.SelectedFields.Count;
                        for( ;iCt_Renamed < iOldSelCt; iCt_Renamed++ ) {
                            this.oReport.SelectedFields.Remove( oReport.SelectedFields[0].TableName + "." + oReport.SelectedFields[0].FieldName );
                        }
                        
                        string sFinal_Str2 = "";

                        for( int iCt = 0; iCt < 5; iCt ++ ) {
                            sFinal_Str2 = sFinal_Str2 + this.cboTables.Text[iCt];
                        }

                        // Also removes the table named in the combo from oReport.SelectedTables,
                        // using the same "Table" prefix parsing as the add branches.
                        if( sFinal_Str2 == "Table" ) {
                            string tempStr1 = "";
                                    
                            for( int iCt = 7; iCt < this.cboTables.Text.Length; iCt ++ ) {
                                tempStr1 = tempStr1 + this.cboTables.Text[(iCt)];
                            }
                            string tableName_Renamed = tempStr1;
                            oReport.SelectedTables.Remove( tableName_Renamed );
                        }

                        // The list box is cleared directly instead of rebuilt, since the model no
                        // longer holds any selected fields.
                        this.lstSelFields.Items.Clear();

                        this.oReport.RefreshFieldsList( this.cboTables.Text, lstFields);
                        break;
                    }
            }
            catch (Exception e ) {
                MessageBox.Show( e.Message );
            }
        }

        /// <summary>
        /// Adds a group level (Index 0) or removes the current one (Index 1). Adding keeps four
        /// things in step: the label slots lblGrpField0 to lblGrpField3, lstAvlGrpFields,
        /// oReport.GroupFields with its counter oReport.iGroupFields, and the top and height of
        /// txtRptFields, which sits below the last visible label. Removing drops the current level,
        /// shifts the labels below it up one slot, hides the last used label and moves txtRptFields
        /// up again.
        /// </summary>
        private void btnGRpMove( int Index ) {
            // Height in pixels taken from txtRptFields for each added level. In the removal path
            // it is overwritten with the real distance between txtRptFields and the label it moves
            // up to.
            int iGrowthVal = 22;
            switch ( Index ) {
                case 0 :  
                    // Nothing happens without a highlighted available field, or when four levels
                    // already exist.
                    if( (this.lstAvlGrpFields.SelectedIndex > -1) && ( oReport.iGroupFields < 4 ) ) {
                        // Walks the four label slots, fills the first hidden one and returns, so
                        // one click adds exactly one level. Example: with slots 0 and 1 in use,
                        // slot 2 gets the field, txtRptFields moves to lblGrpField3's top and
                        // loses 22 pixels of height, iGroupFields becomes 3, and slot 2 turns bold
                        // as current.
                        for( int iCt = 0; iCt <= 3; iCt++ ) {
                            switch ( iCt ) {
                                case 0 :  
                                    if( this.lblGrpField0.Visible == false ) {
                                        this.lblGrpField0.Text = this.lstAvlGrpFields.Items[this.lstAvlGrpFields.SelectedIndex].ToString();
                                        this.lstAvlGrpFields.Items.RemoveAt( this.lstAvlGrpFields.SelectedIndex );
                                        this.lblGrpField0.Visible = true;
                                        this.txtRptFields.Location = new System.Drawing.Point( this.txtRptFields.Location.X, this.lblGrpField1.Location.Y );
                                        this.txtRptFields.Size = new System.Drawing.Size( this.txtRptFields.Size.Width, this.txtRptFields.Size.Height - iGrowthVal );
                                        this.oReport.iGroupFields = this.oReport.iGroupFields + 1;
                                        this.SetCurGrpField( iCt );
                                        // The label text is the key into oReport.SelectedFields,
                                        // so it must match the Table.Field form used when
                                        // lstAvlGrpFields was filled.
                                        oReport.GroupFields.Add( oReport.SelectedFields[lblGrpField0.Text], 0 );
                                        return;
                                    }
                                    break;
                                    
                                case 1 :  
                                    if( this.lblGrpField1.Visible == false ) {
                                        this.lblGrpField1.Text = this.lstAvlGrpFields.Items[this.lstAvlGrpFields.SelectedIndex].ToString();
                                        this.lstAvlGrpFields.Items.RemoveAt( this.lstAvlGrpFields.SelectedIndex );
                                        this.lblGrpField1.Visible = true;
                                        this.txtRptFields.Location = new System.Drawing.Point( this.txtRptFields.Location.X, this.lblGrpField2.Location.Y );
                                        this.txtRptFields.Size = new System.Drawing.Size( this.txtRptFields.Size.Width, this.txtRptFields.Size.Height - iGrowthVal );
                                        this.oReport.iGroupFields = this.oReport.iGroupFields + 1;
                                        this.SetCurGrpField( iCt );
                                        oReport.GroupFields.Add( oReport.SelectedFields[lblGrpField1.Text], 0 );

                                        return;
                                    }
                                    break;
                                    
                                case 2 :  
                                    if( this.lblGrpField2.Visible == false ) {
                                        this.lblGrpField2.Text = this.lstAvlGrpFields.Items[this.lstAvlGrpFields.SelectedIndex].ToString();
                                        this.lstAvlGrpFields.Items.RemoveAt( this.lstAvlGrpFields.SelectedIndex );
                                        this.lblGrpField2.Visible = true;
                                        this.txtRptFields.Location = new System.Drawing.Point( this.txtRptFields.Location.X, this.lblGrpField3.Location.Y );
                                        this.txtRptFields.Size = new System.Drawing.Size( this.txtRptFields.Size.Width, this.txtRptFields.Size.Height - iGrowthVal );
                                        this.oReport.iGroupFields = this.oReport.iGroupFields + 1;
                                        this.SetCurGrpField( iCt );
                                        oReport.GroupFields.Add( oReport.SelectedFields[lblGrpField2.Text], 0 );

                                        return;
                                    }
                                    break;
                                    
                                case 3 :
                                    if( this.lblGrpField3.Visible == false ) {
                                        this.lblGrpField3.Text = this.lstAvlGrpFields.Items[this.lstAvlGrpFields.SelectedIndex].ToString();
                                        this.lstAvlGrpFields.Items.RemoveAt( this.lstAvlGrpFields.SelectedIndex );
                                        this.lblGrpField3.Visible = true;
                                        this.txtRptFields.Location = new System.Drawing.Point( this.txtRptFields.Location.X, this.lblGrpField4.Location.Y );
                                        this.txtRptFields.Size = new System.Drawing.Size( this.txtRptFields.Size.Width, this.txtRptFields.Size.Height - iGrowthVal );
                                        this.oReport.iGroupFields = this.oReport.iGroupFields + 1;
                                        this.SetCurGrpField( iCt );
                                        oReport.GroupFields.Add( oReport.SelectedFields[lblGrpField3.Text], 0 );

                                        return;
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                    
                case 1 :  
                    // Removes the current level from oReport.GroupFields by its label text, clears
                    // that label, and gives txtRptFields back one step of height.
                    switch ( this.iCurGrpField ) {
                        case 0 :  
                            this.oReport.GroupFields.Remove( lblGrpField0.Text );
                            this.lblGrpField0.Text = "";
                            this.txtRptFields.Size = new System.Drawing.Size( this.txtRptFields.Size.Width, this.txtRptFields.Size.Height + iGrowthVal );
                            break;
                            
                        case 1 :  
                            this.oReport.GroupFields.Remove( lblGrpField1.Text );
                            this.lblGrpField1.Text = "";
                            this.txtRptFields.Size = new System.Drawing.Size( this.txtRptFields.Size.Width, this.txtRptFields.Size.Height + iGrowthVal );
                            break;
                            
                        case 2 :  
                            this.oReport.GroupFields.Remove( lblGrpField2.Text );
                            this.txtRptFields.Size = new System.Drawing.Size( this.txtRptFields.Size.Width, this.txtRptFields.Size.Height + iGrowthVal );
                            this.lblGrpField2.Text = "";
                            break;
                            
                        case 3 :
                            this.oReport.GroupFields.Remove( lblGrpField3.Text );
                            this.txtRptFields.Size = new System.Drawing.Size( this.txtRptFields.Size.Width, this.txtRptFields.Size.Height + iGrowthVal );
                            this.lblGrpField3.Text = "";
                            break;
                    }

                    // When the removed level was not the last one, each label from the removed
                    // slot up to the next-to-last level takes the text of the label below it, the
                    // last used label is hidden, and the same slot stays current, now holding the
                    // field that moved up. Example: with three levels and slot 0 removed, slot 0
                    // takes slot 1's text, slot 1 takes slot 2's, lblGrpField2 is hidden, and slot
                    // 0 stays current.
                    if( this.oReport.iGroupFields > (iCurGrpField + 1) )   {
                        for( int iCt = iCurGrpField; iCt <= this.oReport.iGroupFields - 2; iCt ++ ) {
                            switch ( iCt ) {
                                case 0 :  
                                    this.lblGrpField0.Text = this.lblGrpField1.Text;
                                    break;
                                case 1 :  
                                    this.lblGrpField1.Text = this.lblGrpField2.Text;
                                    break;
                                case 2 :  
                                    this.lblGrpField2.Text = this.lblGrpField3.Text;
                                    break;
                                case 3 :
                                    this.lblGrpField3.Text = this.lblGrpField4.Text;
                                    break;
                            }
                        }

                        switch ( this.oReport.iGroupFields ) {
                            case 1 :  
                                this.lblGrpField0.Visible = false;
                                this.SetCurGrpField( iCurGrpField );
                                break;
                                
                            case 2 :  
                                this.lblGrpField1.Visible = false;
                                this.SetCurGrpField( iCurGrpField );
                                break;
                                
                            case 3 :  
                                this.lblGrpField2.Visible = false;
                                this.SetCurGrpField( iCurGrpField );
                                break;
                                
                            case 4 :
                                this.lblGrpField3.Visible = false;
                                this.SetCurGrpField( iCurGrpField );
                                break;
                        }
                    }
                    else
                    {
                        // When the last level was removed, its label is hidden and the level above
                        // becomes current. Removing the only level leaves -1, which SetCurGrpField
                        // treats as no current level.
                        switch ( this.iCurGrpField ) {
                            case 0 :  
                                this.lblGrpField0.Visible = false;
                                this.SetCurGrpField( iCurGrpField - 1 );
                                break;
                                
                            case 1 :  
                                this.lblGrpField1.Visible = false;
                                this.SetCurGrpField( iCurGrpField - 1);
                                break;
                                
                            case 2 :  
                                this.lblGrpField2.Visible = false;
                                this.SetCurGrpField( iCurGrpField - 1 );
                                break;
                                
                            case 3 :
                                this.lblGrpField3.Visible = false;
                                this.SetCurGrpField( iCurGrpField - 1 );;
                                break;
                        }
                    }
                 
                    // Decrements the level count and moves txtRptFields up to the top of the label
                    // slot that has just become free, growing its height by the distance moved so
                    // its bottom edge stays where it was. Example: going from two levels to one,
                    // it moves to lblGrpField1's top.
                    switch ( this.oReport.iGroupFields ) {
                        case 1 :  
                            this.oReport.iGroupFields = this.oReport.iGroupFields - 1;
                            iGrowthVal = this.txtRptFields.Location.Y - this.lblGrpField0.Location.Y;
                            this.txtRptFields.Location = new System.Drawing.Point( this.txtRptFields.Location.X, this.lblGrpField0.Location.Y );
                            this.txtRptFields.Size = new System.Drawing.Size( this.txtRptFields.Width, this.txtRptFields.Size.Height + iGrowthVal );
                            break;
                            
                        case 2 :  
                            this.oReport.iGroupFields = this.oReport.iGroupFields - 1;
                            iGrowthVal = this.txtRptFields.Location.Y - this.lblGrpField1.Location.Y;
                            this.txtRptFields.Location = new System.Drawing.Point( this.txtRptFields.Location.X, this.lblGrpField1.Location.Y );
                            this.txtRptFields.Size = new System.Drawing.Size( this.txtRptFields.Width, this.txtRptFields.Size.Height + iGrowthVal );
                            break;
                            
                        case 3 :  
                            this.oReport.iGroupFields --;
                            iGrowthVal = this.txtRptFields.Location.Y - this.lblGrpField2.Location.Y;
                            this.txtRptFields.Location = new System.Drawing.Point( this.txtRptFields.Location.X, this.lblGrpField2.Location.Y );
                            this.txtRptFields.Size = new System.Drawing.Size( this.txtRptFields.Width, this.txtRptFields.Size.Height + iGrowthVal );    
                            break;
                            
                        case 4 :  
                            this.oReport.iGroupFields = this.oReport.iGroupFields - 1;
                            iGrowthVal = this.txtRptFields.Location.Y - this.lblGrpField3.Location.Y;
                            this.txtRptFields.Location = new System.Drawing.Point( this.txtRptFields.Location.X, this.lblGrpField3.Location.Y );
                            this.txtRptFields.Size = new System.Drawing.Size( this.txtRptFields.Width, this.txtRptFields.Size.Height + iGrowthVal );
                            break;
                    }

                    break;
            }

            // Runs last, so it overrides the state SetCurGrpField gave the remove button: the
            // button is usable only while at least one level exists.
            this.btnGrpFldMove1.Enabled = this.oReport.iGroupFields > 0;
        }
 
        /// <summary>
        /// Makes slot iNewGrpField the current group level and updates the buttons that depend on
        /// it. Priority-up is enabled only when the label above the current one is visible, and
        /// priority-down only when the label below is visible. A value of -1 means no current
        /// level; it leaves all four labels regular and disables both priority buttons, the remove
        /// button and the options button.
        /// </summary>
        private void SetCurGrpField( int iNewGrpField ) {
            this.iCurGrpField = iNewGrpField;

            // Gives each label a new regular font built from its own family and lblGrpField0's
            // size, which clears the bold left on the previously current label before the new one
            // is emboldened.
            this.lblGrpField0.Font = new System.Drawing.Font( this.lblGrpField0.Font.Name, this.lblGrpField0.Font.Size );
            this.lblGrpField1.Font = new System.Drawing.Font( this.lblGrpField1.Font.Name, this.lblGrpField0.Font.Size );
            this.lblGrpField2.Font = new System.Drawing.Font( this.lblGrpField2.Font.Name, this.lblGrpField0.Font.Size );
            this.lblGrpField3.Font = new System.Drawing.Font( this.lblGrpField3.Font.Name, this.lblGrpField0.Font.Size );
             
            if( iNewGrpField > - 1 ) {
                switch ( this.iCurGrpField ) {
                    case 0 :  
                        this.lblGrpField0.Font = new System.Drawing.Font( this.lblGrpField0.Font.Name, this.lblGrpField0.Font.Size, System.Drawing.FontStyle.Bold );
                        break;
                    case 1 :  
                        this.lblGrpField1.Font = new System.Drawing.Font( this.lblGrpField1.Font.Name, this.lblGrpField1.Font.Size, System.Drawing.FontStyle.Bold );
                        break;
                    case 2 :  
                        this.lblGrpField2.Font = new System.Drawing.Font( this.lblGrpField2.Font.Name, this.lblGrpField2.Font.Size, System.Drawing.FontStyle.Bold );
                        break;
                    case 3 :
                        this.lblGrpField3.Font = new System.Drawing.Font( this.lblGrpField3.Font.Name, this.lblGrpField3.Font.Size, System.Drawing.FontStyle.Bold );
                        break;
                }
            }

            this.btnGrpPriority0.Enabled = false;
            this.btnGrpPriority1.Enabled = false;
            
            if( this.iCurGrpField < 3 ) {
                switch ( this.iCurGrpField ) {
                    case 0 :  
                        this.btnGrpPriority1.Enabled = this.lblGrpField1.Visible;
                        break;
                    case 1 :  
                        this.btnGrpPriority1.Enabled = this.lblGrpField2.Visible;
                        break;
                    case 2 :  
                        this.btnGrpPriority1.Enabled = this.lblGrpField3.Visible;
                        break;
                    case 3 :
                        this.btnGrpPriority1.Enabled = this.lblGrpField4.Visible;
                        break;
                }
            }

            if( this.iCurGrpField > 0 ) {
                switch ( this.iCurGrpField ) {     
                    case 1 :  
                        this.btnGrpPriority0.Enabled = this.lblGrpField0.Visible;
                        break;
                        
                    case 2 :  
                        this.btnGrpPriority0.Enabled = this.lblGrpField1.Visible;
                        break;
                        
                    case 3 :  
                        this.btnGrpPriority0.Enabled = this.lblGrpField2.Visible;
                        break;
                        
                    case 4 :
                        this.btnGrpPriority0.Enabled = this.lblGrpField3.Visible;
                        break;
                }
            }
            this.btnGrpFldMove1.Enabled = iNewGrpField > -1;
            this.btnGrpOptions.Enabled = iNewGrpField > -1;
        }

        private void frmARWizard_MouseDown( object sender, MouseEventArgs e ) {
            this.Focus();
        }

        /// <summary>
        /// Moves the current group level one slot up (Index 0) or down (Index 1) by swapping the
        /// texts of two labels, then makes the moved label current so repeated clicks keep moving
        /// the same field. Example: with slot 2 current, Index 0 swaps lblGrpField2 and
        /// lblGrpField1 and selects slot 1. Only the label texts are swapped in this method.
        /// </summary>
        private void GrpPrioritySelect( int Index ) {
            string tempVal = "";
            switch ( Index ) {
                case 0 :
                    switch( this.iCurGrpField ) {
                        case 1 :
                            tempVal = this.lblGrpField1.Text;
                            this.lblGrpField1.Text = this.lblGrpField0.Text;
                            this.lblGrpField0.Text = tempVal;
                            this.SetCurGrpField( 0 );
                            break;

                        case 2 :
                            tempVal = this.lblGrpField2.Text;
                            this.lblGrpField2.Text = this.lblGrpField1.Text;
                            this.lblGrpField1.Text = tempVal;
                            this.SetCurGrpField( 1 );
                            break;

                        case 3 :
                            tempVal = this.lblGrpField3.Text;
                            this.lblGrpField3.Text = this.lblGrpField2.Text;
                            this.lblGrpField2.Text = tempVal;
                            this.SetCurGrpField( 2 );
                            break;
                    }
                    break;
                                    
                case 1 :
                    switch( this.iCurGrpField ) {
                        case 0 :
                            tempVal = this.lblGrpField0.Text;
                            this.lblGrpField0.Text = this.lblGrpField1.Text;
                            this.lblGrpField1.Text = tempVal;
                            this.SetCurGrpField( 1 );
                            break;

                        case 1 :
                            tempVal = this.lblGrpField1.Text;
                            this.lblGrpField1.Text = this.lblGrpField2.Text;
                            this.lblGrpField2.Text = tempVal;
                            this.SetCurGrpField( 2 );
                            break;

                        case 2 :
                            tempVal = this.lblGrpField2.Text;
                            this.lblGrpField2.Text = this.lblGrpField3.Text;
                            this.lblGrpField3.Text = tempVal;
                            this.SetCurGrpField( 3 );
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies sort level Index from its combo into oReport.aSortFields and then updates the
        /// controls. A real field (combo index above 0) stores its text, the direction from the
        /// matching Asc button, and the combo index. "(None)" copies each later entry one place up
        /// and then sets entry 3 to no field, iPos 0 and ascending. Example: for Index 1, entry 2
        /// is copied into 1, entry 3 into 2, and entry 3 is then cleared.
        /// </summary>
        private void cboSelectFieldFill( int Index ) {
            int iEnsureSelCt;
            switch ( Index ) {
                case 0 :
                    iEnsureSelCt = this.cboSortFields0.SelectedIndex;
                    if( iEnsureSelCt > 0 ) {
                        this.oReport.aSortFields[Index].sName = this.cboSortFields0.Items[iEnsureSelCt].ToString();
                        this.oReport.aSortFields[Index].bAsc = this.optAsc0.Checked;
                        this.oReport.aSortFields[Index].iPos = iEnsureSelCt;
                    } else {
                        for( int iCt = Index; iCt <= 2; iCt++ ) {
                            this.oReport.aSortFields[iCt] = this.oReport.aSortFields[iCt + 1];
                        }

                        this.oReport.aSortFields[3].sName = "";
                        this.oReport.aSortFields[3].iPos = 0;
                        this.oReport.aSortFields[3].bAsc = true;
                    }
                    break;

                case 1 :
                    iEnsureSelCt = this.cboSortFields1.SelectedIndex;
                    if( iEnsureSelCt > 0 ) {
                        this.oReport.aSortFields[Index].sName = this.cboSortFields1.Items[iEnsureSelCt].ToString();
                        this.oReport.aSortFields[Index].bAsc = this.optAsc1.Checked;
                        this.oReport.aSortFields[Index].iPos = iEnsureSelCt;
                    } else {
                        for( int iCt = Index; iCt <= 2; iCt++ ) {
                            this.oReport.aSortFields[iCt] = this.oReport.aSortFields[iCt + 1];
                        }

                        this.oReport.aSortFields[3].sName = "";
                        this.oReport.aSortFields[3].iPos = 0;
                        this.oReport.aSortFields[3].bAsc = true;
                    }
                    break;

                case 2 :
                    iEnsureSelCt = this.cboSortFields2.SelectedIndex;
                    if (iEnsureSelCt > 0) {
                        this.oReport.aSortFields[Index].sName = this.cboSortFields2.Items[iEnsureSelCt].ToString();
                        this.oReport.aSortFields[Index].bAsc = this.optAsc2.Checked;
                        this.oReport.aSortFields[Index].iPos = iEnsureSelCt;
                    } else {
                        for( int iCt = Index; iCt <= 2; iCt++ ) {
                            this.oReport.aSortFields[iCt] = this.oReport.aSortFields[iCt + 1];
                        }

                        this.oReport.aSortFields[3].sName = "";
                        this.oReport.aSortFields[3].iPos = 0;
                        this.oReport.aSortFields[3].bAsc = true;
                    }
                    break;

                case 3 :
                    iEnsureSelCt = this.cboSortFields3.SelectedIndex;
                    if( iEnsureSelCt > 0 ) {
                        this.oReport.aSortFields[Index].sName = this.cboSortFields3.Items[iEnsureSelCt].ToString();
                        this.oReport.aSortFields[Index].bAsc = this.optAsc3.Checked;
                        this.oReport.aSortFields[Index].iPos = iEnsureSelCt;
                    } else {
                        for( int iCt = Index; iCt <= 2; iCt++ ) {
                            this.oReport.aSortFields[iCt] = this.oReport.aSortFields[iCt + 1];
                        }

                        this.oReport.aSortFields[3].sName = "";
                        this.oReport.aSortFields[3].iPos = 0;
                        this.oReport.aSortFields[3].bAsc = true;
                    }
                    break;
            }

            // After the loop's last pass, level Index shows entry Index's combo position and
            // direction. The next level's combo and direction buttons are enabled only if entry
            // Index has an iPos above 0; level 3 has no next level to enable.
            for( int iCt = 0; iCt <= Index; iCt++ ) {
                switch ( Index ) {
                    case 0 :  
                        this.cboSortFields0.SelectedIndex = oReport.aSortFields[iCt].iPos;
                        this.optAsc0.Checked = oReport.aSortFields[iCt].bAsc;
        
                        if( iCt >= 3) break;
                        
                        this.cboSortFields1.Enabled = this.oReport.aSortFields[Index].iPos > 0;
                        this.optAsc1.Enabled = oReport.aSortFields[iCt].iPos > 0;
                        this.optDesc1.Enabled = oReport.aSortFields[iCt].iPos > 0;
            
                        break;
                    case 1 :  
                        this.cboSortFields1.SelectedIndex = this.oReport.aSortFields[Index].iPos;
                        this.optAsc1.Checked = oReport.aSortFields[iCt].bAsc;
        
                        if( iCt >= 3) break;
                        
                        this.cboSortFields2.Enabled = oReport.aSortFields[iCt].iPos > 0;
                        this.optAsc2.Enabled = oReport.aSortFields[iCt].iPos > 0;
                        this.optDesc2.Enabled = oReport.aSortFields[iCt].iPos > 0;
                        break;
                    case 2 :  
                        this.cboSortFields2.SelectedIndex = this.oReport.aSortFields[Index].iPos;
                        this.optAsc2.Checked = oReport.aSortFields[iCt].bAsc;
        
                        if( iCt >= 3) break;
                        
                        this.cboSortFields3.Enabled = oReport.aSortFields[iCt].iPos > 0;
                        this.optAsc3.Enabled = oReport.aSortFields[iCt].iPos > 0;
                        this.optDesc3.Enabled = oReport.aSortFields[iCt].iPos > 0;

                        break;
                    case 3 :
                        this.cboSortFields3.SelectedIndex = this.oReport.aSortFields[Index].iPos;
                        this.optAsc3.Checked = this.oReport.aSortFields[iCt].bAsc;
        
                        break;
                }
            }
        }

        /// <summary>
        /// Each style option, when checked, places its preview picture at picBold's size and
        /// position and brings it to the front, so one shared spot always shows the chosen style's
        /// preview.
        /// </summary>
        private void optStyle1_CheckedChanged( object sender, System.EventArgs e ) {
            if( this.optStyle1.Checked ) {
                this.picCasual.Size = this.picBold.Size;
                this.picCasual.Location = this.picBold.Location;
                this.picCasual.BringToFront();
            }
        }

        /// <summary>
        /// picBold already defines the shared preview spot, so it only needs to be brought to the
        /// front.
        /// </summary>
        private void optStyle0_CheckedChanged( object sender, System.EventArgs e ) {
            if( this.optStyle0.Checked ) {
                this.picBold.BringToFront();
            }
        }

        private void optStyle2_CheckedChanged( object sender, System.EventArgs e ) {
            if( this.optStyle2.Checked ) {
                this.picCompact.Size = this.picBold.Size;
                this.picCompact.Location = this.picBold.Location;
                this.picCompact.BringToFront();
            }
        }

        private void optStyle3_CheckedChanged( object sender, System.EventArgs e ) {
            if( this.optStyle3.Checked ) {
                this.picCorporate.Size = this.picBold.Size;
                this.picCorporate.Location = this.picBold.Location;
                this.picCorporate.BringToFront();
            }
        }

        private void optStyle4_CheckedChanged( object sender, System.EventArgs e ) {
            if( this.optStyle4.Checked ) {
                this.picFormal.Size = this.picBold.Size;
                this.picFormal.Location = this.picBold.Location;
                this.picFormal.BringToFront();
            }
        }

        private void optStyle5_CheckedChanged( object sender, System.EventArgs e ) {
            if( this.optStyle5.Checked ) {
                this.picSoftGray.Size = this.picBold.Size;
                this.picSoftGray.Location = this.picBold.Location;
                this.picSoftGray.BringToFront();
            }
        }

        /// <summary>
        /// Each sort combo passes its level number to cboSelectFieldFill, which stores the choice
        /// and updates the dependent controls.
        /// </summary>
        private void cboSortFields1_SelectedIndexChanged( object sender, System.EventArgs e ) {
            cboSelectFieldFill( 1 );
        }

        private void cboSortFields2_SelectedIndexChanged( object sender, System.EventArgs e ) {
            cboSelectFieldFill( 2 );
        }

        private void cboSortFields3_SelectedIndexChanged( object sender, System.EventArgs e ) {
            cboSelectFieldFill( 3 );
        }

        /// <summary>
        /// Reloads lstFields for the newly selected table entry; cboTables_Click does the same when
        /// the combo is clicked.
        /// </summary>
        private void cboTables_SelectedIndexChanged( object sender, System.EventArgs e ) {
            oReport.RefreshFieldsList( cboTables.Items[cboTables.SelectedIndex].ToString(), lstFields);
        }
      
        private void cboSortFields0_SelectedIndexChanged( object sender, System.EventArgs e ) {
            cboSelectFieldFill( 0 );
        }

        /// <summary>
        /// Opens the group options dialog modally after FillFields has given it the shared oReport.
        /// </summary>
        private void btnGrpOptions_Click( object sender, System.EventArgs e ) {
            GroupOptionsForm arGrp = new GroupOptionsForm();
            arGrp.FillFields( oReport );
            arGrp.ShowDialog();
        }

        /// <summary>
        /// Lets the user compose a connection string in a dialog owned by this window. The text box
        /// changes only when BuildConnectionString returns true, so a false result keeps the old
        /// string.
        /// </summary>
        private void btnBuild_Click( object sender, System.EventArgs e ) {
            string strConn = "";

            bool b = DBUtil.BuildConnectionString( this.Handle, ref strConn );
            if ( b )
            {
                this.txtDBConnectionString.Text = strConn;
            }
        }

        private void btnGrpPriority0_Click( object sender, System.EventArgs e ) {
            this.GrpPrioritySelect( 0 );
        }

        /// <summary>
        /// Moves back one page without validation. Finish is disabled and Next enabled again, and
        /// the switch, keyed on the step being left, shows the page and prompt before it. iCurrStep
        /// is decremented only after the switch. Going back to the connection page clears oReport's
        /// selected relations and tables. Going back to the field page sets bCheckReset so that
        /// later removals warn about the reset.
        /// </summary>
        private void btnBack_Click( object sender, System.EventArgs e ) {

            this.btnFinish.Enabled = false;
            this.btnNext.Enabled = true;
            switch ( this.iCurrStep ) {
                case 1 :
                    this.lblStep.Text = "Enter Connect String below to connect to your Data Source.";
                    this.btnBack.Enabled = false;
                    this.setPage(this.pnlStep1);
                    this.oReport.SelectedRelations.removeAll();
                    this.oReport.SelectedTables.RemoveAll();
                    break;
                case 2 :
                    this.setPage(this.pnlStep2);
                    this.lblStep.Text = "What fields do you want on your report?";
                    this.bCheckReset = true;
                    break;
                case 3 :
                    this.setPage(this.pnlStep3);
                    this.lblStep.Text = "Do you want to add summary group levels?";
                    break;
                case 4 :
                    this.setPage(this.pnlStep4);
                    this.lblStep.Text = "What sort order and summary information do you want for detail records?";
                    break;
                case 5 :
                    this.setPage(this.pnlStep5);
                    this.lblStep.Text = "What style would you like?";
                    break;
                case 6 :
                    this.setPage(this.pnlStep6);
                    this.lblStep.Text = "What title do you want for your report?";
                    break;
            }
                    
            this.iCurrStep --;
        }

        private void btnGrpPriority1_Click( object sender, System.EventArgs e ) {
            this.GrpPrioritySelect( 1 );
        }

        private void btnFldMove1_Click( object sender, System.EventArgs e ) {
            this.btnSelect( 1 );
        }

        /// <summary>
        /// Removes the highlighted field and then discards all group and sort settings: oReport's
        /// group and sort fields are cleared, the four group labels are hidden, txtRptFields goes
        /// back to the top at 246 by 209 pixels, and bNotProcessed makes the sort page rebuild on
        /// its next visit.
        /// </summary>
        private void btnFldMove2_Click( object sender, System.EventArgs e ) {
            System.Windows.Forms.DialogResult iAns = System.Windows.Forms.DialogResult.None;
            if( this.bCheckReset ) {
                iAns = MessageBox.Show( "If you Remove Fields from your Selection all previous settings will Reset. Do you want to remove field?", "Remove Field?", MessageBoxButtons.YesNo );
            }

            // Proceeds when no warning was needed, or when the answer to the warning was anything
            // other than No.
            if( ( !this.bCheckReset ) || ( iAns != System.Windows.Forms.DialogResult.No ) ) {
                this.btnSelect( 2 );
                this.oReport.iGroupFields = 0;
                this.oReport.GroupFields.RemoveAll();
                this.oReport.SortFields.RemoveAll();
                this.txtRptFields.Location = new System.Drawing.Point( this.txtRptFields.Location.X, 0 );
                this.txtRptFields.Size = new System.Drawing.Size( 246, 209 );
                lblGrpField0.Visible = false;
                lblGrpField1.Visible = false;
                lblGrpField2.Visible = false;
                lblGrpField3.Visible = false;
                this.bNotProcessed = true;
            }
        }

        /// <summary>
        /// Same reset as btnFldMove2_Click, applied after removing every selected field.
        /// </summary>
        private void btnFldMove3_Click( object sender, System.EventArgs e ) {
            System.Windows.Forms.DialogResult iAns = System.Windows.Forms.DialogResult.None;
            if( this.bCheckReset ) {
                iAns = MessageBox.Show( "If you Remove Fields from your Selection all previous settings will Reset. Do you want to remove fields?", "Remove Fields?", MessageBoxButtons.YesNo );
            }

            if( ( !this.bCheckReset ) || ( iAns != System.Windows.Forms.DialogResult.No ) ) {
                this.btnSelect( 3 );
                this.oReport.iGroupFields = 0;
                this.oReport.GroupFields.RemoveAll();
                this.oReport.SortFields.RemoveAll();
                this.txtRptFields.Location = new System.Drawing.Point( this.txtRptFields.Location.X, 0 );
                this.txtRptFields.Size = new System.Drawing.Size( 246, 209 );
                this.lblGrpField0.Visible = false;
                this.lblGrpField1.Visible = false;
                this.lblGrpField2.Visible = false;
                this.lblGrpField3.Visible = false;
                this.bNotProcessed = true;
            }
        }

        private void btnGrpFldMove0_Click( object sender, System.EventArgs e ) {
            this.btnGRpMove( 0 );
        }

        private void btnGrpFldMove1_Click( object sender, System.EventArgs e ) {
            this.btnGRpMove( 1 );
        }

        /// <summary>
        /// Closes without building anything, so ArReports keeps its current value and RunWizard
        /// returns it unchanged.
        /// </summary>
        private void btnCancel_Click( System.Object sender, System.EventArgs e ) {
            Dispose();
            Close();
        }

        /// <summary>
        /// Builds the reports from oReport for the plug-in host and closes the wizard. If creation
        /// throws, the message is shown, ArReports keeps its previous value, and the form still
        /// closes.
        /// </summary>
        private void btnFinish_Click( System.Object sender, System.EventArgs e ) {
            try {
                this.ArReports = this.oReport.CreateReportDesigner( this.host );
                Dispose();
                Close();
            } catch ( Exception ex ) {
                MessageBox.Show (ex.Message, "ActiveReports Wizard" );
                Close();
            }
        }

        private void cboTables_Click( System.Object sender, System.EventArgs e ) {
            oReport.RefreshFieldsList( cboTables.Items[cboTables.SelectedIndex].ToString(), lstFields);
        }

        private void btnFldMove0_Click( System.Object sender, System.EventArgs e ) {
            this.btnSelect( 0 );
        }

        private void btnNext_Click( System.Object sender, System.EventArgs e ) {
            NextStep();
        }

        /// <summary>
        /// Keeps focus in the connection box whenever its text changes, including when
        /// btnBuild_Click fills it.
        /// </summary>
        private void txtDBConnectionString_TextChanged(object sender, System.EventArgs e) {
            this.txtDBConnectionString.Focus();
        }

        /// <summary>
        /// Sets a fixed window size, starts at step 0 and shows the connection page. That page has
        /// no PrepStep case and is set up only here and in btnBack_Click.
        /// </summary>
        private void frmARWizard_Load( object sender, System.EventArgs e ) {
            this.Size = new System.Drawing.Size(488, 364);
            this.iCurrStep = 0;
            setPage( this.pnlStep1 );
            this.txtDBConnectionString.Focus();
        }
    }
}

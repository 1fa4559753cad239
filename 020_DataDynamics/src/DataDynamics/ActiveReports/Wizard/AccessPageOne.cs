/*
 * First page of the Access import wizard: the user picks a database file, the page lists that
 * file's reports in a checked list, and BeforeNext hands the checked report names and the file to
 * the hosting NewItemAccessWizard. Browsing fills the path text box through the dialog's FileOk
 * handler, then refills the list with a leading "(Select All)" entry followed by the names
 * GetReportsInDatabase reads. The ItemCheck handler mirrors "(Select All)" onto the other entries
 * and keeps the wizard's Next button enabled only while something is checked.
 */
namespace DataDynamics.ActiveReports.Wizard
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
    using DataDynamics.ActiveReports.ItemWizard;

	[ToolboxItem(false)]
	public class AccessPageOne : System.Windows.Forms.UserControl, IWizardPage
	{
		private System.Windows.Forms.TextBox txtAccessDatabaseLocation;
		private System.Windows.Forms.Button btnShowDialog;
		private System.Windows.Forms.OpenFileDialog dlgOpenDatabase;
		private System.Windows.Forms.CheckedListBox clbReportsToExport;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AccessPageOne()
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AccessPageOne));
            this.txtAccessDatabaseLocation = new System.Windows.Forms.TextBox();
            this.btnShowDialog = new System.Windows.Forms.Button();
            this.dlgOpenDatabase = new System.Windows.Forms.OpenFileDialog();
            this.clbReportsToExport = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // txtAccessDatabaseLocation
            // 
            this.txtAccessDatabaseLocation.AccessibleDescription = ((string)(resources.GetObject("txtAccessDatabaseLocation.AccessibleDescription")));
            this.txtAccessDatabaseLocation.AccessibleName = ((string)(resources.GetObject("txtAccessDatabaseLocation.AccessibleName")));
            this.txtAccessDatabaseLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtAccessDatabaseLocation.Anchor")));
            this.txtAccessDatabaseLocation.AutoSize = ((bool)(resources.GetObject("txtAccessDatabaseLocation.AutoSize")));
            this.txtAccessDatabaseLocation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtAccessDatabaseLocation.BackgroundImage")));
            this.txtAccessDatabaseLocation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtAccessDatabaseLocation.Dock")));
            this.txtAccessDatabaseLocation.Enabled = ((bool)(resources.GetObject("txtAccessDatabaseLocation.Enabled")));
            this.txtAccessDatabaseLocation.Font = ((System.Drawing.Font)(resources.GetObject("txtAccessDatabaseLocation.Font")));
            this.txtAccessDatabaseLocation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtAccessDatabaseLocation.ImeMode")));
            this.txtAccessDatabaseLocation.Location = ((System.Drawing.Point)(resources.GetObject("txtAccessDatabaseLocation.Location")));
            this.txtAccessDatabaseLocation.MaxLength = ((int)(resources.GetObject("txtAccessDatabaseLocation.MaxLength")));
            this.txtAccessDatabaseLocation.Multiline = ((bool)(resources.GetObject("txtAccessDatabaseLocation.Multiline")));
            this.txtAccessDatabaseLocation.Name = "txtAccessDatabaseLocation";
            this.txtAccessDatabaseLocation.PasswordChar = ((char)(resources.GetObject("txtAccessDatabaseLocation.PasswordChar")));
            this.txtAccessDatabaseLocation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtAccessDatabaseLocation.RightToLeft")));
            this.txtAccessDatabaseLocation.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtAccessDatabaseLocation.ScrollBars")));
            this.txtAccessDatabaseLocation.Size = ((System.Drawing.Size)(resources.GetObject("txtAccessDatabaseLocation.Size")));
            this.txtAccessDatabaseLocation.TabIndex = ((int)(resources.GetObject("txtAccessDatabaseLocation.TabIndex")));
            this.txtAccessDatabaseLocation.Text = resources.GetString("txtAccessDatabaseLocation.Text");
            this.txtAccessDatabaseLocation.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtAccessDatabaseLocation.TextAlign")));
            this.txtAccessDatabaseLocation.Visible = ((bool)(resources.GetObject("txtAccessDatabaseLocation.Visible")));
            this.txtAccessDatabaseLocation.WordWrap = ((bool)(resources.GetObject("txtAccessDatabaseLocation.WordWrap")));
            // 
            // btnShowDialog
            // 
            this.btnShowDialog.AccessibleDescription = ((string)(resources.GetObject("btnShowDialog.AccessibleDescription")));
            this.btnShowDialog.AccessibleName = ((string)(resources.GetObject("btnShowDialog.AccessibleName")));
            this.btnShowDialog.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnShowDialog.Anchor")));
            this.btnShowDialog.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnShowDialog.BackgroundImage")));
            this.btnShowDialog.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnShowDialog.Dock")));
            this.btnShowDialog.Enabled = ((bool)(resources.GetObject("btnShowDialog.Enabled")));
            this.btnShowDialog.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnShowDialog.FlatStyle")));
            this.btnShowDialog.Font = ((System.Drawing.Font)(resources.GetObject("btnShowDialog.Font")));
            this.btnShowDialog.Image = ((System.Drawing.Image)(resources.GetObject("btnShowDialog.Image")));
            this.btnShowDialog.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnShowDialog.ImageAlign")));
            this.btnShowDialog.ImageIndex = ((int)(resources.GetObject("btnShowDialog.ImageIndex")));
            this.btnShowDialog.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnShowDialog.ImeMode")));
            this.btnShowDialog.Location = ((System.Drawing.Point)(resources.GetObject("btnShowDialog.Location")));
            this.btnShowDialog.Name = "btnShowDialog";
            this.btnShowDialog.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnShowDialog.RightToLeft")));
            this.btnShowDialog.Size = ((System.Drawing.Size)(resources.GetObject("btnShowDialog.Size")));
            this.btnShowDialog.TabIndex = ((int)(resources.GetObject("btnShowDialog.TabIndex")));
            this.btnShowDialog.Text = resources.GetString("btnShowDialog.Text");
            this.btnShowDialog.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnShowDialog.TextAlign")));
            this.btnShowDialog.Visible = ((bool)(resources.GetObject("btnShowDialog.Visible")));
            this.btnShowDialog.Click += new System.EventHandler(this.btnShowDialog_Click);
            // 
            // dlgOpenDatabase
            // 
            this.dlgOpenDatabase.DefaultExt = "mdb";
            this.dlgOpenDatabase.Filter = resources.GetString("dlgOpenDatabase.Filter");
            this.dlgOpenDatabase.Title = resources.GetString("dlgOpenDatabase.Title");
            this.dlgOpenDatabase.FileOk += new System.ComponentModel.CancelEventHandler(this.dlgOpenDatabase_FileOk);
            // 
            // clbReportsToExport
            // 
            this.clbReportsToExport.AccessibleDescription = ((string)(resources.GetObject("clbReportsToExport.AccessibleDescription")));
            this.clbReportsToExport.AccessibleName = ((string)(resources.GetObject("clbReportsToExport.AccessibleName")));
            this.clbReportsToExport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("clbReportsToExport.Anchor")));
            this.clbReportsToExport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("clbReportsToExport.BackgroundImage")));
            this.clbReportsToExport.CheckOnClick = true;
            this.clbReportsToExport.ColumnWidth = ((int)(resources.GetObject("clbReportsToExport.ColumnWidth")));
            this.clbReportsToExport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("clbReportsToExport.Dock")));
            this.clbReportsToExport.Enabled = ((bool)(resources.GetObject("clbReportsToExport.Enabled")));
            this.clbReportsToExport.Font = ((System.Drawing.Font)(resources.GetObject("clbReportsToExport.Font")));
            this.clbReportsToExport.HorizontalExtent = ((int)(resources.GetObject("clbReportsToExport.HorizontalExtent")));
            this.clbReportsToExport.HorizontalScrollbar = ((bool)(resources.GetObject("clbReportsToExport.HorizontalScrollbar")));
            this.clbReportsToExport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("clbReportsToExport.ImeMode")));
            this.clbReportsToExport.IntegralHeight = ((bool)(resources.GetObject("clbReportsToExport.IntegralHeight")));
            this.clbReportsToExport.Location = ((System.Drawing.Point)(resources.GetObject("clbReportsToExport.Location")));
            this.clbReportsToExport.Name = "clbReportsToExport";
            this.clbReportsToExport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("clbReportsToExport.RightToLeft")));
            this.clbReportsToExport.ScrollAlwaysVisible = ((bool)(resources.GetObject("clbReportsToExport.ScrollAlwaysVisible")));
            this.clbReportsToExport.Size = ((System.Drawing.Size)(resources.GetObject("clbReportsToExport.Size")));
            this.clbReportsToExport.TabIndex = ((int)(resources.GetObject("clbReportsToExport.TabIndex")));
            this.clbReportsToExport.Visible = ((bool)(resources.GetObject("clbReportsToExport.Visible")));
            this.clbReportsToExport.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbReportsToExport_ItemCheck);
            // 
            // AccessPageOne
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.clbReportsToExport);
            this.Controls.Add(this.btnShowDialog);
            this.Controls.Add(this.txtAccessDatabaseLocation);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "AccessPageOne";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Load += new System.EventHandler(this.AccessPageOne_Load);
            this.ResumeLayout(false);

		}
		#endregion

		#region IWizardPage Members
		public void PerformWork1(WizardLibrary wizardLibrary)
		{
		}

		public void PerformWork2(WizardLibrary wizardLibrary)
		{
		}
		/// <summary>
		/// Builds SelectedReports from the checked entries in list order, dropping "(Select All)"
		/// when it is the first one; for example checked "(Select All)", "Orders", "Sales" gives
		/// ["Orders", "Sales"], while checked "Sales" alone gives ["Sales"]. DatabaseFile comes
		/// from the text box, not from the dialog.
		/// </summary>
		public void BeforeNext(WizardLibrary wizardLibrary)
		{
			string[] reports=null;
			// Check if the first item is "Select All", and return all other items
			if(this.clbReportsToExport.CheckedItems.Count>0 && this.clbReportsToExport.CheckedItems[0].ToString()=="(Select All)")
			{
				reports=new string[clbReportsToExport.CheckedItems.Count-1];
				for(int i=1;i<clbReportsToExport.CheckedItems.Count;i++)
				{
					reports[i-1]=clbReportsToExport.CheckedItems[i].ToString();
				}
			}
			else
			{
				reports=new string[clbReportsToExport.CheckedItems.Count];
				for(int i=0;i<clbReportsToExport.CheckedItems.Count;i++)
				{
					reports[i]=clbReportsToExport.CheckedItems[i].ToString();
				}
			}
			((NewItemAccessWizard)wizardLibrary).SelectedReports=reports;
			((NewItemAccessWizard)wizardLibrary).DatabaseFile=new FileInfo(this.txtAccessDatabaseLocation.Text);
		}

		public string HeadingLabel
		{
			get { return DataDynamics.Globalization.Globals.GetString("AccessPageOneHeading", "Page One Heading"); }
		}

		public string DescriptionLabel
		{
			get { return DataDynamics.Globalization.Globals.GetString("AccessPageOneDescription", "Page One Description"); }
		}

		public Image Icon
		{
			get
			{
				System.Reflection.Assembly thisExe;

				thisExe=System.Reflection.Assembly.GetExecutingAssembly();
				System.IO.Stream file=thisExe.GetManifestResourceStream("DataDynamics.ActiveReports.ItemWizard.NewItemAccessWizard.Resources.ImportAccessReport.ico");

				return Image.FromStream(file);
			}
		}

		public void ShowHelp()
		{
		}

		public void Initialize(WizardLibrary wizardLibrary)
		{
		}
		#endregion

        /// <summary>
        /// Reaches the wizard two parents up, so the page must sit in a container that is itself
        /// inside a NewItemAccessWizard, or the cast fails when the page loads.
        /// </summary>
        private void AccessPageOne_Load(object sender, System.EventArgs e)
        {
            ((NewItemAccessWizard)Parent.Parent).NextButton.Click += new EventHandler(NextButton_Click);
        }

        private void btnShowDialog_Click(object sender, System.EventArgs e)
        {
            dlgOpenDatabase.InitialDirectory=System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // FileOk runs before ShowDialog returns, so the text box already holds the chosen path
            // when the list is refilled.
            if(dlgOpenDatabase.ShowDialog()==DialogResult.OK)
            {
                this.clbReportsToExport.Items.Clear();
                // Added first so it sits at index 0; the loops in the ItemCheck handler start at 1
                // to skip it.
                clbReportsToExport.Items.Add("(Select All)",false);
                clbReportsToExport.Items.AddRange(GetReportsInDatabase(dlgOpenDatabase.FileName));
            }
        }

        public string[] GetReportsInDatabase(string databaseLocation)
        {
            string[] dbList=null;
            // The using block disposes the Access wrapper once the report names have been read.
            using(DataDynamics.ActiveReports.Wizard.AccessWrapper.AccessApplication access=
                      DataDynamics.ActiveReports.Wizard.AccessWrapper.AccessApplication.OpenDatabase(new FileInfo(databaseLocation)))
            {
                dbList=access.GetReportList();
            }
            return dbList;

        }

        private void dlgOpenDatabase_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            txtAccessDatabaseLocation.Text=dlgOpenDatabase.FileName;
        }

        private void clbReportsToExport_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            ((NewItemAccessWizard)Parent.Parent).NextButton.Enabled=true;
            CheckedListBox list=sender as CheckedListBox;
            // ItemCheck fires before the clicked entry changes, so e.NewValue is its coming state;
            // each SetItemChecked below raises this handler again for that entry.
            if(e.Index==list.FindStringExact("(Select All)"))
            {
                if(e.NewValue==CheckState.Checked)
                {
                    for(int i=1; i<list.Items.Count; i++)
                    {
                        list.SetItemChecked(i,true);
                    }
                }
                else
                {
                    for(int i=1; i<list.Items.Count; i++)
                    {
                        list.SetItemChecked(i,false);
                    }
                }
            }

            // Counts the clicked entry by its new value and every other entry by its current
            // state; if none ends up checked, Next is disabled, for example when the last checked
            // report is cleared.
            bool isEmpty=true;
            for(int i=0; i<list.Items.Count; i++)
            {
                if((e.Index!=i && list.GetItemCheckState(i)==CheckState.Checked) ||
                    (e.Index==i && e.NewValue==CheckState.Checked))
                {
                    isEmpty=false;
                    break;
                }
            }
            if(isEmpty)
            {
                ((NewItemAccessWizard)Parent.Parent).NextButton.Enabled=false;
            }

        }

        private void NextButton_Click(object sender, System.EventArgs e)
        {
        }

	}

}

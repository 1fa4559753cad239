/*
 * Lets the user pick an Access database file and lists the reports in it as checkable rows. When
 * Next is pressed, it hands the checked names and the file path to the owning NewItemAccessWizard.
 * Browsing rebuilds the list through GetReportsInDatabase and keeps a "(Select All)" row at index
 * 0. The ItemCheck handler copies that row's state to the other rows and leaves Next enabled only
 * while some row will be checked. The wizard is reached as Parent.Parent, so the page must sit two
 * levels inside it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using DataDynamics.ActiveReports.Wizard.AccessWrapper;
using DataDynamics.VS2003.WizardLibrary;

namespace DataDynamics.ActiveReports.Wizard
{
	/// <summary>
	/// The first page of the Access to ActiveReports wizard.  This page defines the Access DB to export
	/// as well as reports to export.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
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

		/// <summary>
		/// Constructor
		/// </summary>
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
				if (components != null) 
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
			this.txtAccessDatabaseLocation.AccessibleDescription = resources.GetString("txtAccessDatabaseLocation.AccessibleDescription");
			this.txtAccessDatabaseLocation.AccessibleName = resources.GetString("txtAccessDatabaseLocation.AccessibleName");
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
			this.btnShowDialog.AccessibleDescription = resources.GetString("btnShowDialog.AccessibleDescription");
			this.btnShowDialog.AccessibleName = resources.GetString("btnShowDialog.AccessibleName");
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
			this.clbReportsToExport.AccessibleDescription = resources.GetString("clbReportsToExport.AccessibleDescription");
			this.clbReportsToExport.AccessibleName = resources.GetString("clbReportsToExport.AccessibleName");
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
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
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

		#region IWizardPage implementation
		void IWizardPage.PerformWork1(WizardLibrary wizardLibrary)
		{

		}

		void IWizardPage.PerformWork2(WizardLibrary wizardLibrary)
		{
		}

		void IWizardPage.BeforeNext(WizardLibrary wizardLibrary)
		{
			// save the selected reports in the wizardLibrary
			string[] reports = null;

			// The first checked item is index 0 only when "(Select All)" is checked, and then it
			// is skipped. For example, with it and three reports checked, the array has length 3,
			// filled from positions 1 to 3.
			if(clbReportsToExport.CheckedItems[0].ToString() == "(Select All)")
			{
				reports = new string[clbReportsToExport.CheckedItems.Count-1];
				for(int i=1; i<clbReportsToExport.CheckedItems.Count; i++)
				{
					reports[i-1] = clbReportsToExport.CheckedItems[i].ToString();
				}
			}
			else
			{
				// copy the selected report names into an array
				reports = new string[clbReportsToExport.CheckedItems.Count];
				// Every checked row here is a report name, copied in list order.
				for(int i=0; i<clbReportsToExport.CheckedItems.Count; i++)
				{
					reports[i] = clbReportsToExport.CheckedItems[i].ToString();
				}
			}

			// cast wizardLibrary to an Access library and store selected reports
			(wizardLibrary as NewItemAccessWizard).SelectedReports = reports; 					
			(wizardLibrary as NewItemAccessWizard).DatabaseFile = new FileInfo(txtAccessDatabaseLocation.Text); 
		}

		string IWizardPage.HeadingLabel 
		{
			get 
			{
				return Globalization.Globals.GetString("AccessPageOneHeading","Page One Heading");
			}
		}

		string IWizardPage.DescriptionLabel
		{
			get
			{
				return Globalization.Globals.GetString("AccessPageOneDescription","Page One Description");	
			}
		}

		System.Drawing.Image IWizardPage.Icon 
		{
			get
			{
				System.Reflection.Assembly thisExe = 
					System.Reflection.Assembly.GetExecutingAssembly();
				return System.Drawing.Image.FromStream(thisExe.GetManifestResourceStream("DataDynamics.ActiveReports.ItemWizard.NewItemAccessWizard.Resources.ImportAccessReport.ico"));
			}
		} 

		void IWizardPage.ShowHelp()
		{

		}

		void IWizardPage.Initialize(WizardLibrary wizardLibrary)
		{
		}
		#endregion

		/// <summary>
		/// Subscribes to the wizard's Next button once the page has a parent; the handler does
		/// nothing.
		/// </summary>
		private void AccessPageOne_Load(object sender, System.EventArgs e)
		{
			(Parent.Parent as NewItemAccessWizard).NextButton.Click += NextButton_Click;
		}

		private void btnShowDialog_Click(object sender, System.EventArgs e)
		{
			dlgOpenDatabase.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

			if(dlgOpenDatabase.ShowDialog() == DialogResult.OK)
			{
				// A new file replaces the whole list, and Next stays disabled until a row is
				// checked again.
				clbReportsToExport.Items.Clear();
				(Parent.Parent as NewItemAccessWizard).NextButton.Enabled = false;
				// Added first so it sits at index 0, which BeforeNext and the ItemCheck loops rely
				// on.
				clbReportsToExport.Items.Add("(Select All)",false);

				// get a list of report definitions and add them to the list of reports to export
				clbReportsToExport.Items.AddRange(GetReportsInDatabase(dlgOpenDatabase.FileName));
			}
		}

		public string[] GetReportsInDatabase(string databaseLocation)
		{
			string[] reports = null;

			// Access is opened only long enough to read report names; the using block disposes it
			// even if GetReportList throws.
			using(AccessApplication accessApp = AccessApplication.OpenDatabase(new FileInfo(databaseLocation)))
			{
				reports = accessApp.GetReportList();
			}
			
			return reports;
		}

		private void dlgOpenDatabase_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// FileOk runs before ShowDialog returns OK, so the path is in the text box before the
			// list is rebuilt.
			txtAccessDatabaseLocation.Text = dlgOpenDatabase.FileName;
		}

		private void clbReportsToExport_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			(Parent.Parent as NewItemAccessWizard).NextButton.Enabled = true;
			CheckedListBox clb = sender as CheckedListBox;

			// Toggling "(Select All)" sets every report row to the same state; each SetItemChecked
			// call raises ItemCheck again.
			if(e.Index == clb.FindStringExact("(Select All)"))
			{
				if(e.NewValue == CheckState.Checked)
				{
					for(int i=1; i<clb.Items.Count; i++)
					{ 
						clb.SetItemChecked(i,true);	
					}
				}
				else
				{
					for(int i=1; i<clb.Items.Count; i++)
					{ 
						clb.SetItemChecked(i,false);	
					}
				}
			}

			// If none of the items are checked disable the next button
			bool noneChecked = true;
			// ItemCheck runs before the state changes, so the changing row is judged by e.NewValue
			// and the others by their current state. For example, unchecking the only checked row
			// leaves noneChecked true and Next disabled.
			for(int i=0; i<clb.Items.Count; i++)
			{
				if((e.Index != i && 
					clb.GetItemCheckState(i) == CheckState.Checked) || 
					(e.Index == i && e.NewValue == CheckState.Checked))
				{
					noneChecked = false;
					break;
				}
			}
			if(noneChecked)
			{
				(Parent.Parent as NewItemAccessWizard).NextButton.Enabled = false;
			}
		}

		private void NextButton_Click(object sender, System.EventArgs e)
		{
		}
	}
}

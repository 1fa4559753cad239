/*
 * Second page of the Access import wizard: PerformWork2 turns each report chosen on the first page
 * into a new report item in the current Visual Studio project and writes progress lines to a
 * read-only text box. For each name it adds the ActiveReports references, fills the C# or Visual
 * Basic template pair from embedded resources, writes both files beside the new item, adds them to
 * the project, opens the designer and lets ReportGenerator rebuild the Access report on its
 * IDesignerHost. Failures are collected per report and written to errors.log at the end.
 * LoadLocalizedResource picks the main template from a satellite assembly for the UI culture when
 * one exists.
 */
namespace DataDynamics.ActiveReports.Wizard
{
	using System;
    using System.Drawing;
    using System.IO;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Globalization;
    using System.Threading;
    using Microsoft.Win32;
    using EnvDTE;
    using VSLangProj;
    using System.Reflection;
    using DataDynamics.ActiveReports.ItemWizard;

	[ToolboxItem(false)]
    public class AccessPageTwo : System.Windows.Forms.UserControl, IWizardPage
	{
        private System.Windows.Forms.TextBox txtExportResults;
        /// <summary>
        /// Set on the first PerformWork2 call, so the export runs at most once for this page
        /// instance even if the wizard calls it again.
        /// </summary>
        private bool reportsProcessed=false;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public AccessPageTwo()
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AccessPageTwo));
            this.txtExportResults = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtExportResults
            // 
            this.txtExportResults.AccessibleDescription = ((string)(resources.GetObject("txtExportResults.AccessibleDescription")));
            this.txtExportResults.AccessibleName = ((string)(resources.GetObject("txtExportResults.AccessibleName")));
            this.txtExportResults.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtExportResults.Anchor")));
            this.txtExportResults.AutoSize = ((bool)(resources.GetObject("txtExportResults.AutoSize")));
            this.txtExportResults.BackColor = System.Drawing.Color.White;
            this.txtExportResults.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtExportResults.BackgroundImage")));
            this.txtExportResults.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtExportResults.Dock")));
            this.txtExportResults.Enabled = ((bool)(resources.GetObject("txtExportResults.Enabled")));
            this.txtExportResults.Font = ((System.Drawing.Font)(resources.GetObject("txtExportResults.Font")));
            this.txtExportResults.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtExportResults.ImeMode")));
            this.txtExportResults.Location = ((System.Drawing.Point)(resources.GetObject("txtExportResults.Location")));
            this.txtExportResults.MaxLength = ((int)(resources.GetObject("txtExportResults.MaxLength")));
            this.txtExportResults.Multiline = ((bool)(resources.GetObject("txtExportResults.Multiline")));
            this.txtExportResults.Name = "txtExportResults";
            this.txtExportResults.PasswordChar = ((char)(resources.GetObject("txtExportResults.PasswordChar")));
            this.txtExportResults.ReadOnly = true;
            this.txtExportResults.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtExportResults.RightToLeft")));
            this.txtExportResults.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtExportResults.ScrollBars")));
            this.txtExportResults.Size = ((System.Drawing.Size)(resources.GetObject("txtExportResults.Size")));
            this.txtExportResults.TabIndex = ((int)(resources.GetObject("txtExportResults.TabIndex")));
            this.txtExportResults.Text = resources.GetString("txtExportResults.Text");
            this.txtExportResults.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtExportResults.TextAlign")));
            this.txtExportResults.Visible = ((bool)(resources.GetObject("txtExportResults.Visible")));
            this.txtExportResults.WordWrap = ((bool)(resources.GetObject("txtExportResults.WordWrap")));
            // 
            // AccessPageTwo
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.txtExportResults);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "AccessPageTwo";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.VisibleChanged += new System.EventHandler(this.AccessPageTwo_VisibleChanged);
            this.ResumeLayout(false);

		}
		#endregion

        #region IWizardPage Members
        public void PerformWork1(WizardLibrary wizardLibrary)
        {
        }

		public void PerformWork2(WizardLibrary wizardLibrary)
        {
            string err="";
            EnvDTE.Project project=null;
            if(!reportsProcessed)
            {
                reportsProcessed=true;
                // Each report has its own try block, so an exception in one is logged and the loop
                // moves on to the next name.
                foreach(string reportName in ((NewItemAccessWizard)wizardLibrary).SelectedReports)
                {
                    try
                    {
                        this.txtExportResults.Text+="Starting Work on "+reportName+"...\r\n";
                        this.txtExportResults.Invalidate();

                        // Spaces are removed to form the item name; for example "Sales Summary"
                        // gives "SalesSummary", which then names SalesSummary.cs and
                        // SalesSummary.Designer.cs and replaces $safeitemname$.
                        wizardLibrary.newItemName=reportName.Replace(" ","");

                        project=wizardLibrary.projectItem.ContainingProject;
                        // A return here, or at any of the later null checks, leaves PerformWork2
                        // entirely, so no further reports are processed and no errors.log is
                        // written.
                        if(project==null)
                            return;

                        VSProject vsproject=project.Object as VSProject;
                        if(vsproject==null)
                            return;

                        // The install folder of the reporting assemblies is read from this key's
                        // InstallPath value; both reference paths are built by appending file
                        // names to it.
                        RegistryKey regkey=Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Data Dynamics\ActiveReports for .Net 3.0");
                        if(regkey==null)
                            return;

                        string installPath=regkey.GetValue("InstallPath") as string;
                        if(installPath==null)
                            return;

                        // References are added on every pass of the loop, once per selected
                        // report.
                        string[] arlReferences=new string[2] {"\\ActiveReports3.dll","\\ActiveReports.Viewer3.dll"};
                        // Add references for ActiveReports and ActiveReports.Viewer dlls
                        foreach(string reference in arlReferences)
                        {
                            vsproject.References.Add(installPath+reference);
                        }

                        //get the file prior to adding it
                        string file=Path.GetFileNameWithoutExtension(wizardLibrary.newItemName);
                        // DefaultNamespace replaces $rootnamespace$ in both templates.
                        string rootNameSpace=project.Properties.Item("DefaultNamespace").Value as string;

                        StreamReader reader=null;
                        StreamReader rdesigner=null;
                        string text=string.Empty;
                        string designertext=string.Empty;
                        string sourcePath=string.Empty;
                        string designerPath=string.Empty;
                        ProjectItem projItem=null;

                        // Only C# and Visual Basic projects set paths; for any other language
                        // sourcePath stays empty, the FileStream constructor below throws, and the
                        // catch records the report as failed.
                        switch(project.CodeModel.Language)
                        {
                            case CodeModelLanguageConstants.vsCMLanguageCSharp://C#
                                Stream irs=LoadLocalizedResource("DataDynamics.ActiveReports.ItemWizard.Resources.NewReport.cs");
                                // Only the main template goes through LoadLocalizedResource; the
                                // designer template is always taken from this assembly.
                                Stream designerresource=this.GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.ItemWizard.Resources.NewReport.Designer.cs");
                                reader=new StreamReader(irs);
                                rdesigner=new StreamReader(designerresource);
                                text=reader.ReadToEnd();
                                designertext=rdesigner.ReadToEnd();
                                text=text.Trim();
                                designertext=designertext.Trim();
                                sourcePath=string.Format("{0}\\{1}.cs",wizardLibrary.newItemLocation,file);
                                designerPath=string.Format("{0}\\{1}.Designer.cs",wizardLibrary.newItemLocation,file);
                                break;
                            case CodeModelLanguageConstants.vsCMLanguageVB://Visual Basic
                                irs=LoadLocalizedResource("DataDynamics.ActiveReports.ItemWizard.Resources.NewReport.vb");
                                designerresource=this.GetType().Module.Assembly.GetManifestResourceStream("DataDynamics.ActiveReports.ItemWizard.Resources.NewReport.Designer.vb");
                                reader=new StreamReader(irs);
                                rdesigner=new StreamReader(designerresource);
                                text=reader.ReadToEnd();
                                designertext=rdesigner.ReadToEnd();
                                text=text.Trim();
                                designertext=designertext.Trim();
                                sourcePath=string.Format("{0}\\{1}.vb",wizardLibrary.newItemLocation,file);
                                designerPath=string.Format("{0}\\{1}.Designer.vb",wizardLibrary.newItemLocation,file);
                                break;
                        }

                        text=text.Replace("$rootnamespace$",rootNameSpace);
                        designertext=designertext.Replace("$rootnamespace$",rootNameSpace);
                        text=text.Replace("$safeitemname$",file);
                        designertext=designertext.Replace("$safeitemname$",file);
                        // FileMode.Create overwrites an existing file of the same name in
                        // newItemLocation.
                        FileStream fs=new FileStream(sourcePath,FileMode.Create,FileAccess.Write,FileShare.None);
                        FileStream fsdesigner=new FileStream(designerPath,FileMode.Create,FileAccess.Write,FileShare.None);
                        StreamWriter stwriter=new StreamWriter(fs);
                        StreamWriter stdesignerwriter=new StreamWriter(fsdesigner);

                        stwriter.Write(text);
                        stdesignerwriter.Write(designertext);
                        stwriter.Flush();
                        stdesignerwriter.Flush();

                        fs.Close();
                        fsdesigner.Close();

                        // Only the main file's ProjectItem is kept; the designer file is added to
                        // the project but not opened.
                        projItem=project.ProjectItems.AddFromFile(sourcePath);
                        project.ProjectItems.AddFromFile(designerPath);

                        if(projItem==null)
                            return;

                        // The new file is first opened in the text view and closed with saving,
                        // and only then reopened in the designer view.
                        EnvDTE.Window itemWindow=projItem.Open(EnvDTE.Constants.vsViewKindTextView);
                        if(itemWindow==null)
                            return;

                        TextDocument sourceDocument=itemWindow.Document.Object("TextDocument") as TextDocument;
                        if(sourceDocument==null)
                            return;
                        itemWindow.Close(EnvDTE.vsSaveChanges.vsSaveChangesYes);

                        itemWindow=projItem.Open(EnvDTE.Constants.vsViewKindDesigner);
                        itemWindow.Activate();

                        // The designer window's object must be an IDesignerHost, because
                        // ReportGenerator receives it to work on the report.
                        System.ComponentModel.Design.IDesignerHost host=itemWindow.Object as System.ComponentModel.Design.IDesignerHost;
                        if(host==null)
                            return;

                        this.txtExportResults.Text+="Report "+reportName+" created adding controls...\r\n";
                        this.txtExportResults.Invalidate();

                        // The database file is read from the wizard two parents up, not from the
                        // wizardLibrary argument.
                        ReportGenerator generator=new ReportGenerator(host,reportName,((NewItemAccessWizard)Parent.Parent).DatabaseFile);

                        generator.ConvertReport();

						// Closing with vsSaveChangesYes saves the designer's changes to the
						// report.
						itemWindow.Close(EnvDTE.vsSaveChanges.vsSaveChangesYes);

						this.txtExportResults.Text+="Report "+reportName+" converted.\r\n";
                        this.txtExportResults.Invalidate();

                        projItem=null;

                    }
                    catch(Exception x)
                    {
                        // Keeps the message and stack trace of each failed report; a non-empty
                        // result triggers the log below.
                        err+="Report "+reportName+" failed:\r\n"+x.Message+"\r\n"+x.StackTrace+"\r\n";
                    }
                }
                if(err!="")
                {
                    // The log replaces any earlier errors.log in newItemLocation and is added to
                    // the project, once one was obtained.
                    FileStream file=new FileStream(wizardLibrary.newItemLocation+"\\errors.log",FileMode.Create);
                    StreamWriter writer=new StreamWriter(file);
                    writer.Write(err);
                    writer.Flush();
                    file.Close();

                    // project stays null when every failure happened before ContainingProject was
                    // read; then the log is written but not added to a project.
                    if(project!=null)
                        project.ProjectItems.AddFromFile(wizardLibrary.newItemLocation+"\\errors.log");
                }
            }
        }

		public void BeforeNext(WizardLibrary wizardLibrary)
        {
        }

        public string HeadingLabel
        {
            get
            {
                return DataDynamics.Globalization.Globals.GetString("AccessPageTwoHeading","Page Two Heading");
            }
        }

        public string DescriptionLabel
        {
            get{return DataDynamics.Globalization.Globals.GetString("AccessPageTwoDescription","Page Two Description");}
        }

        /// <summary>
        /// Decodes a new Image from the same embedded icon the first page uses, on each get.
        /// </summary>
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

        public void Initialize(DataDynamics.ActiveReports.ItemWizard.WizardLibrary wizardLibrary)
        {
        }

        #endregion

        private void AccessPageTwo_VisibleChanged(object sender, System.EventArgs e)
        {
        }
        
        /// <summary>
        /// Returns the named resource from the satellite assembly for the current UI culture,
        /// trying the parent culture when the specific one is missing; for example "de-DE" (name
        /// longer than two characters) falls back to "de", while "de" itself does not fall back. A
        /// satellite without the resource, or no satellite at all, falls back to this assembly's
        /// own resource; only FileNotFoundException is caught.
        /// </summary>
        private Stream LoadLocalizedResource(string name)
        {
            CultureInfo ci=System.Threading.Thread.CurrentThread.CurrentUICulture;

            Assembly _parent=Assembly.GetExecutingAssembly();
            Assembly _satellite=null;
            Stream retVal=null;

            try
            {
                _satellite=_parent.GetSatelliteAssembly(ci);
            }
            catch(FileNotFoundException)
            {
                if(ci.Name.Length>2 && ci.Parent!=null)
                {
                    try
                    {
                        _satellite=_parent.GetSatelliteAssembly(ci.Parent);
                    }
                    catch(FileNotFoundException)
                    {
                        _satellite=null;
                    }
                }
                else
                    _satellite=null;
			}

			if(_satellite!=null)
			{
				retVal=_satellite.GetManifestResourceStream(name);
				if(retVal==null)
				{
					retVal=_parent.GetManifestResourceStream(name);
				}
			}
			else
			{
				retVal=_parent.GetManifestResourceStream(name);
			}

			return retVal;
        }
    }
}

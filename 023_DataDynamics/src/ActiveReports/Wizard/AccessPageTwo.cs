/*
 * Turns each report name chosen earlier in the wizard into a new code file in the current project,
 * then opens that file's designer and passes it to a ReportGenerator to add controls. For each
 * report it makes sure the project references two assemblies from an install path read from the
 * registry. It then picks a C# or VB template from embedded resources, preferring a satellite
 * assembly for the UI culture, fills in the namespace and class name, writes the file and adds it
 * to the project. Progress lines go to a read-only text box. Per-report exceptions are collected
 * into errors.log, which is also added to the project.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Globalization;
using System.Threading;
using Microsoft.Win32;

using DataDynamics.ActiveReports.Design;

using VSLangProj;
using DataDynamics.ActiveReports;
using DataDynamics.Globalization;
using EnvDTE;

namespace DataDynamics.ActiveReports.Wizard
{
	[ToolboxItem(false)]
	public class AccessPageTwo : System.Windows.Forms.UserControl, DataDynamics.VS2003.WizardLibrary.IWizardPage
	{
		#region Designer Code

		private System.ComponentModel.Container components = null;

		#region UserControl override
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AccessPageTwo));
            this.txtExportResults = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtExportResults
            // 
            this.txtExportResults.AccessibleDescription = resources.GetString("txtExportResults.AccessibleDescription");
            this.txtExportResults.AccessibleName = resources.GetString("txtExportResults.AccessibleName");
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
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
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
		#endregion

		#region Constructor
		public AccessPageTwo()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		private System.Windows.Forms.TextBox txtExportResults;
		/// <summary>
		/// Set on the first PerformWork2 call, so later calls on the same page instance do nothing
		/// and cannot add the same files a second time.
		/// </summary>
		bool reportsProcessed = false;

		#region IWizardPage Members

		void DataDynamics.VS2003.WizardLibrary.IWizardPage.PerformWork1(DataDynamics.VS2003.WizardLibrary.WizardLibrary wizardLibrary)
		{
		}

		/// <summary>
		/// Casts wizardLibrary to NewItemAccessWizard with "as" and uses the result directly, so
		/// this page works only inside that wizard.
		/// </summary>
		void DataDynamics.VS2003.WizardLibrary.IWizardPage.PerformWork2(DataDynamics.VS2003.WizardLibrary.WizardLibrary wizardLibrary)
		{
			string exceptions = "";

			EnvDTE.Project targetProject = null;

			if(!reportsProcessed)
			{
				reportsProcessed = true;

				// we want to enable the finish button right away
				(wizardLibrary as NewItemAccessWizard).FinishButton.Enabled = true;

				// Each report gets its own try block, so one failing report is logged and the loop
				// moves on to the next.
				foreach(string reportName in (wizardLibrary as NewItemAccessWizard).SelectedReports)
				{
					try
					{
						this.txtExportResults.Text += "Starting Work on " + reportName + "...\r\n";
						this.txtExportResults.Invalidate();

						// Spaces are removed, so "Sales Report" becomes "SalesReport", which is
						// then used as both the file name and the class name.
						wizardLibrary.newItemName = reportName.Replace(" ", "");

						targetProject = wizardLibrary.projectItems.ContainingProject;

						// A return here leaves the whole method, not just this report, so later
						// reports are not processed and no error log is written; the same holds
						// for the other returns in this loop.
						if(targetProject == null)
						{
							return;
						}

						VSLangProj.VSProject vsProject = targetProject.Object as VSLangProj.VSProject;
						if(vsProject == null)
						{
							return;
						}

						Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( @"SOFTWARE\Data Dynamics\ActiveReports for .Net 3.0" );
						if(key == null)
						{
							return;
						}

						string referencesPath = key.GetValue("InstallPath") as string;
						if(referencesPath == null)
						{
							return;
						}

						// References are added before the file is written and opened, so the
						// designer can resolve the report base types.
						ChangeReferences(vsProject, referencesPath);

						string fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(wizardLibrary.newItemName);

						string rootNamespace = targetProject.Properties.Item("DefaultNamespace").Value as string;

						StreamReader streamReader = null;
						string text = string.Empty;
						string saveAsFile = string.Empty;

                        ProjectItem projItem = null;

						// The project's code-model language GUID selects the template; if neither
						// case matches, text and saveAsFile stay empty.
						switch(((EnvDTE.Project)targetProject).CodeModel.Language)
						{
							case("{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}"):
							{
								// CSharp File
								Stream strm = LoadLocalizedResource("DataDynamics.ActiveReports.ItemWizard.Resources.ActiveReport.cs");

								streamReader = new StreamReader(strm);
								text = streamReader.ReadToEnd();
								text = text.Trim();
								saveAsFile = String.Format("{0}\\{1}.cs", wizardLibrary.newItemLocation, fileNameWithoutExtension);
							}
								break;
							case("{B5E9BD33-6D3E-4B5D-925E-8A43B79820B4}"):
							{
								// VB.Net File
								Stream strm = LoadLocalizedResource("DataDynamics.ActiveReports.ItemWizard.Resources.ActiveReport.vb");

								streamReader = new StreamReader(strm);
								text = streamReader.ReadToEnd();
								text = text.Trim();
								saveAsFile = String.Format("{0}\\{1}.vb", wizardLibrary.newItemLocation, fileNameWithoutExtension);
							}
								break;
						}

						// Replaces the template placeholders, so the generated class sits in the
						// project's default namespace and has the file's name.
						text = text.Replace("[!output SAFE_NAMESPACE_NAME]", rootNamespace);
						text = text.Replace("[!output SAFE_CLASS_NAME]", fileNameWithoutExtension );

						// FileMode.Create overwrites an existing file with the same name in
						// newItemLocation.
						System.IO.FileStream fsOut = new FileStream(saveAsFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
						System.IO.StreamWriter sw1 = new System.IO.StreamWriter(fsOut);
						sw1.Write(text);
						sw1.Flush();
						fsOut.Close();

						projItem = targetProject.ProjectItems.AddFromFile(saveAsFile);
						if(projItem == null)
						{
							return;
						}

						Window window = projItem.Open("{7651A703-06E5-11D1-8EBD-00A0C90F26EA}");

						if(window == null)
						{
							return;
						}

						EnvDTE.TextDocument textDocument = window.Document.Object("TextDocument") as EnvDTE.TextDocument;
						if(textDocument == null)
						{
							return;
						}

						// The code view is closed with its changes saved before the same item is
						// opened again in the other view.
						window.Close(EnvDTE.vsSaveChanges.vsSaveChangesYes);

						// now open designer

						window = projItem.Open("{7651A702-06E5-11D1-8EBD-00A0C90F26EA}");

						window.Activate();

						// The report is filled through the designer host, so the generator edits
						// the live designer and the changes are saved when the window closes.
						System.ComponentModel.Design.IDesignerHost designerHost = window.Object as System.ComponentModel.Design.IDesignerHost;
						if(designerHost == null)
						{
							return;
						}

						this.txtExportResults.Text += "Report " + reportName + " created adding controls...\r\n";
						this.txtExportResults.Invalidate();

						// The database file is read from the control two levels up the parent
						// chain, not from wizardLibrary.
						ReportGenerator newRpx = new ReportGenerator(designerHost, reportName, (this.Parent.Parent as NewItemAccessWizard).DatabaseFile);

						newRpx.ConvertReport();

						window.Close(EnvDTE.vsSaveChanges.vsSaveChangesYes);

						this.txtExportResults.Text += "Report " + reportName + " converted.\r\n";
						this.txtExportResults.Invalidate();

						projItem = null;
					}
					catch(Exception e)
					{
						// Collects the message and stack trace for each failed report, so a single
						// log lists every failure.
						exceptions += "Report " + reportName + " failed:\r\n" + e.Message + "\r\n" + e.StackTrace + "\r\n";
					}
				}

				if(exceptions != "")
				{
					// send any exception info to the error log
					System.IO.FileStream fsOut = new FileStream(wizardLibrary.newItemLocation + "\\errors.log", System.IO.FileMode.Create);
					System.IO.StreamWriter sw1 = new System.IO.StreamWriter(fsOut);
					sw1.Write(exceptions);
					sw1.Flush();
					fsOut.Close();

					// targetProject holds the project set by the last iteration that reached the
					// assignment; it stays null if no iteration got that far.
					if(targetProject != null)
					{
						targetProject.ProjectItems.AddFromFile(wizardLibrary.newItemLocation + "\\errors.log");
					}
				}
			}
		}

		void DataDynamics.VS2003.WizardLibrary.IWizardPage.BeforeNext(DataDynamics.VS2003.WizardLibrary.WizardLibrary wizardLibrary)
		{
			
		}

		string DataDynamics.VS2003.WizardLibrary.IWizardPage.HeadingLabel
		{
			get
			{
				return DataDynamics.Globalization.Globals.GetString("AccessPageTwoHeading", "Page Two Heading");
			}
		}

		string DataDynamics.VS2003.WizardLibrary.IWizardPage.DescriptionLabel
		{
			get
			{
				return DataDynamics.Globalization.Globals.GetString("AccessPageTwoDescription", "Page Two Description");
			}
		}

		System.Drawing.Image DataDynamics.VS2003.WizardLibrary.IWizardPage.Icon
		{
			get
			{
				// Get the current executing assembly.  
				System.Reflection.Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
  
				// Returns the ICO file as an Image.
				return System.Drawing.Image.FromStream(assem.GetManifestResourceStream("DataDynamics.ActiveReports.ItemWizard.NewItemAccessWizard.Resources.ImportAccessReport.ico"));
			}
		}

		void DataDynamics.VS2003.WizardLibrary.IWizardPage.ShowHelp()
		{
			
		}

		void DataDynamics.VS2003.WizardLibrary.IWizardPage.Initialize(DataDynamics.VS2003.WizardLibrary.WizardLibrary wizardLibrary)
		{
			
		}

		private void AccessPageTwo_VisibleChanged(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region Add References

		/// <summary>
		/// Reads the existing references and sets one flag per required assembly using an exact,
		/// case-sensitive name match. It then adds each missing assembly as referencesPath plus the
		/// separator plus its DLL name. For example, if only the first name is already referenced,
		/// just the second DLL is added; if both are present, nothing is added.
		/// </summary>
		private void ChangeReferences(VSLangProj.VSProject vsProject, string referencesPath)
		{
			if(vsProject == null)
			{
				return;
			}

			VSLangProj.References references = vsProject.References;
			if(references == null)
			{
				return;
			}

			string item;

			ArrayList refItems = new ArrayList();

			int iCount = references.Count;
        
			IEnumerator refsEnum = references.GetEnumerator();

			bool hasActiveReports = false;
			bool hasActiveReportsViewer = false;

			while(refsEnum.MoveNext())
			{
				VSLangProj.Reference reference = refsEnum.Current as VSLangProj.Reference;
				if(reference != null)
				{
					if(reference.Name.CompareTo("ActiveReports3") == 0)
					{
						hasActiveReports = true;
					}

					if(reference.Name.CompareTo("ActiveReports.Viewer3") == 0)
					{
						hasActiveReportsViewer = true;
					}
				}
			}

			if(!hasActiveReports)
			{
				refItems.Add("ActiveReports3.dll");
			}
			if(!hasActiveReportsViewer)
			{
				refItems.Add("ActiveReports.Viewer3.dll");
			}

			int count = refItems.Count;
			for(int index = 0;index < count;index++)
			{
				item = refItems[index] as string;
				references.Add(referencesPath + Path.DirectorySeparatorChar + item);
			}
			refItems.Clear();
		}
		#endregion

		/// <summary>
		/// Returns the named resource stream, preferring the satellite assembly for the current UI
		/// culture, and may return null if no assembly holds the resource.
		/// </summary>
		private Stream LoadLocalizedResource(string name)
		{
			CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			Assembly localizedAssembly = null;
			Stream assemblyItem = null;
			try
			{
				localizedAssembly = executingAssembly.GetSatelliteAssembly(culture);
			}
			catch(FileNotFoundException)
			{
				// A name longer than two characters, such as "de-DE", is a specific culture, so
				// its parent ("de") is tried next; a neutral name such as "de" gets no further
				// fallback.
				if((culture.Name.Length > 2) && (culture.Parent != null))
				{
					try
					{
						localizedAssembly = executingAssembly.GetSatelliteAssembly(culture.Parent);
					}
					catch(FileNotFoundException)
					{
						localizedAssembly = null;
					}
				}
                else
                {
                    localizedAssembly = null;
                }
			}
			if(localizedAssembly != null)
			{
				assemblyItem = localizedAssembly.GetManifestResourceStream(name);
				// The satellite assembly may exist without this resource, so the main assembly is
				// checked as well.
				if(assemblyItem == null)
				{
					assemblyItem = executingAssembly.GetManifestResourceStream(name);
				}
			}
			else	// load from the invariant assembly
			{
				assemblyItem = executingAssembly.GetManifestResourceStream(name);
			}
			return assemblyItem;
		}
	}
}

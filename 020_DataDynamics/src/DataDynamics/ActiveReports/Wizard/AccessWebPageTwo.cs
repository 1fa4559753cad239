/*
 * Wizard page that turns each report selected in a NewWebItemAccessWizard into a report source
 * file in the project that holds the current item. PerformWork2 adds two assembly references from
 * the install path stored in the registry. It writes a C# or VB template with the item name filled
 * in, adds the file, and saves it through one editor view. It then opens a designer view and hands
 * its IDesignerHost to ReportGenerator. Progress goes to a read-only text box, and exceptions for
 * each report are gathered into an errors.log that is added to the project. LoadLocalizedResource
 * reads templates from the UI-culture satellite assembly when one exists.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DataDynamics.Globalization;
using System.IO;
using System.Text;
using System.Reflection;
using EnvDTE;
using VsWebSite;
using Microsoft.Win32;
using DataDynamics.ActiveReports.ItemWizard.NewItemAccessWizard;
using System.Threading;
using System.Globalization;
using System.ComponentModel.Design;

namespace DataDynamics.ActiveReports.Wizard
{
	[ToolboxItem(false)]
	public class AccessWebPageTwo : System.Windows.Forms.UserControl, ItemWizard.IWizardPage
	{
		#region Local Variables
		private System.Windows.Forms.TextBox txtExportResults;

		/// <summary>
		/// Set before the loop starts, so any later PerformWork2 call on this instance does
		/// nothing, even if the first run stopped early.
		/// </summary>
		private bool reportsProcessed;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		#endregion

		public AccessWebPageTwo()
		{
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

		#region Wizard Page Interface Member function
		public void PerformWork1(ItemWizard.WizardLibrary wizardLibrary)
		{
		}
		public void PerformWork2(ItemWizard.WizardLibrary wizardLibrary)
		{
			string errors = "";
			Project prj = null;
			if (!reportsProcessed)
			{
				reportsProcessed = true;
				// The library is cast with as; if it is not a NewWebItemAccessWizard the cast
				// gives null and the foreach throws outside the try, so no errors.log is written.
				foreach (string report in (wizardLibrary as NewWebItemAccessWizard).SelectedReports)
				{
					try
					{
						this.txtExportResults.Text += "Starting Work on " + report + "...\r\n";
						this.txtExportResults.Invalidate();
                        // Spaces are stripped for the item name, e.g. "Sales Summary" becomes
                        // "SalesSummary".
                        wizardLibrary.newItemName = report.Replace(" ", "");
						prj = wizardLibrary.projectItem.ContainingProject;
						if (prj == null)
							return;

						// Used as both the class name in the template and the file name, e.g.
						// "SalesSummary" stays "SalesSummary" while "Sales.Q1" becomes "Sales".
						string ns = Path.GetFileNameWithoutExtension(wizardLibrary.newItemName);

						//
						// Add Reference
						//
						RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Data Dynamics\ActiveReports for .Net 3.0");
						// Each return in this loop leaves the whole method, so the remaining
						// reports and the errors.log step are skipped too.
						if (key == null)
							return;
						string path = key.GetValue("InstallPath") as string;
						if (path == null)
							return;

						// The leading backslash lets each entry be appended directly to the
						// install path.
						string[] references = new string[] { @"\ActiveReports3.dll", @"\ActiveReports.Viewer3.dll" };
                        //Check for website or class lib
						if (prj.Kind.ToUpper().CompareTo("{E24C65DC-7377-472B-9ABA-BC803B73C61A}") == 0)
						{
							// Web site projects take references through
							// VSWebSite.References.AddFromFile; the else branch uses VSLangProj
							// references instead.
							VSWebSite web = prj.Object as VSWebSite;
							if (web == null)
								return;

							foreach (string str in references)
							{
								web.References.AddFromFile(path + str);
							}
						}
						else
						{
							VSLangProj.VSProject _project = prj.Object as VSLangProj.VSProject;
							if (_project == null)
								return;
							foreach (string str in references)
							{
								_project.References.Add(path + str);
							}

							object defaultNamespace = prj.Properties.Item("DefaultNamespace").Value;
						}
						//
						// Add Source File
						//
						StreamReader _sr = null;
						string source = string.Empty;
						string fileName = string.Empty;
						ProjectItem item = null;

						// The first language id selects the .cs template and the second the .vb
						// template; for any other language source and fileName stay empty, and the
						// FileStream below throws, which is recorded for this report.
						if (prj.CodeModel.Language == "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}")
						{
							Stream csplate = LoadLocalizedResource("DataDynamics.ActiveReports.ItemWizard.Resources.NewReportWeb.cs");
							_sr = new System.IO.StreamReader(csplate);
							source = _sr.ReadToEnd();
							source = source.Trim();
							// For example, location L and ns "SalesSummary" give
							// "L\SalesSummary.cs".
							fileName = string.Format(@"{0}\{1}.cs", wizardLibrary.newItemLocation, ns);
						}
						else if (prj.CodeModel.Language == "{B5E9BD33-6D3E-4B5D-925E-8A43B79820B4}")
						{
							Stream vbplate = LoadLocalizedResource("DataDynamics.ActiveReports.ItemWizard.Resources.NewReportWeb.vb");
							_sr = new System.IO.StreamReader(vbplate);
							source = _sr.ReadToEnd();
							source = source.Trim();
							fileName = string.Format(@"{0}\{1}.vb", wizardLibrary.newItemLocation, ns);
						}

						// The template marks the class name with "$safeitemname$"; every
						// occurrence becomes ns.
						source = source.Replace("$safeitemname$", ns); 
						// FileMode.Create overwrites any file already at this path.
						System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create, FileAccess.Write, FileShare.None);
						StreamWriter sw = new StreamWriter(fs);
						sw.Write(source);
						sw.Flush();
						fs.Close();
						item = prj.ProjectItems.AddFromFile(fileName);
						if (item == null)
							return;

						// This first view is only closed with save, so the written source is saved
						// through the IDE before the designer view is opened below.
						Window win = item.Open("{7651A703-06E5-11D1-8EBD-00A0C90F26EA}");
						if (win == null)
							return;

						//force save of code-behind 
						TextDocument doc = win.Document.Object("TextDocument") as TextDocument;
						if (doc == null)
							return;

						win.Close(vsSaveChanges.vsSaveChangesYes);

						//and then showt designer
						win = item.Open("{7651A702-06E5-11D1-8EBD-00A0C90F26EA}");
						win.Activate();
						IDesignerHost host = win.Object as IDesignerHost;
						if (host == null)
							return;
                        
						this.txtExportResults.Text += "Report " + report + " created adding controls...\r\n";
						this.txtExportResults.Invalidate();
						// The database file comes from the control two levels up, so the page must
						// sit inside a NewWebItemAccessWizard at that depth; otherwise the null
						// cast throws and the report goes to errors.
						ReportGenerator rg = new ReportGenerator(host, report, (((this.Parent.Parent) as NewWebItemAccessWizard).DatabaseFile));
						rg.ConvertReport();

						// Closing with save keeps the controls ReportGenerator added.
						win.Close(vsSaveChanges.vsSaveChangesYes);

						this.txtExportResults.Text += "Report " + report + " converted.\r\n";
						this.txtExportResults.Invalidate();
						item = null;
					}
					catch (Exception ex)
					{
						// Message and stack trace are appended and the loop moves on to the next
						// report.
						errors += "Report " + report + " failed:\r\n" + ex.Message + "\r\n" + ex.StackTrace + "\r\n";
					}
				}
				// prj holds the project from the last report that got one; the log is written in
				// any case but added to the project only when prj is set.
				if (errors != "")
				{
					//
					// add errors.log
					//
					FileStream fs = new System.IO.FileStream(wizardLibrary.newItemLocation + @"\errors.log", System.IO.FileMode.Create);
					StreamWriter sw = new StreamWriter(fs);
					sw.Write(errors);
					sw.Flush();
					fs.Close();
					if (prj != null)
						prj.ProjectItems.AddFromFile(wizardLibrary.newItemLocation + @"\errors.log");
				}
			}
		}
		public void BeforeNext (ItemWizard.WizardLibrary wizardLibrary)
		{
			
		}
		/// <summary>
		/// Localized heading text, with the built-in English text used when the resource is missing
		/// or empty.
		/// </summary>
		public String HeadingLabel
		{
			get
			{
				//Set the heading
				return DataDynamics.Globalization.Globals.GetString("AccessPageTwoHeading","Page Two Heading");

			}
		}
		public String DescriptionLabel
		{
			get
			{
				//Set the description
				return DataDynamics.Globalization.Globals.GetString("AccessPageTwoDescription","Page Two Description");

			}
		}
		public Image Icon
		{
			get
			{
				//Set the Icon.
				Assembly asm = Assembly.GetExecutingAssembly();
				// Decodes the icon stream embedded in this assembly on every get.
				return Image.FromStream(asm.GetManifestResourceStream("DataDynamics.ActiveReports.ItemWizard.NewItemAccessWizard.Resources.ImportAccessReport.ico"));
			}
		}
		public void ShowHelp()
		{
		}
		public void Initialize(ItemWizard.WizardLibrary wizardLibrary)
		{
		}
		#endregion

		#region Private Methods

		void AccessPageTwo_VisibleChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Returns the named resource stream, preferring the satellite for the current UI culture,
		/// then its parent culture, then the main assembly; null if none has it.
		/// </summary>
		Stream LoadLocalizedResource(string name)
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			Assembly assemblySatellite = null;
			Stream reader = null;
			CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;

			try
			{
				assemblySatellite = asm.GetSatelliteAssembly(ci);
			}
			catch (FileNotFoundException)
			{
				// A region culture such as "de-DE" retries with its parent "de"; a two-letter
				// culture goes straight to the main assembly.
				if (ci.Name.Length > 2 && ci.Parent != null)
				{
					// we're using a region specific culture, so look for just the language culture
					try
					{
						assemblySatellite = asm.GetSatelliteAssembly(ci.Parent);
					}
					catch (FileNotFoundException)
					{
						// no satellite found, we'll just use the assembly
						assemblySatellite = null;
					}
				}
				else
				{
					// no satellite found, we'll just use the assembly
					assemblySatellite = null;
				}
			}

			if (assemblySatellite != null)
			{
				// satellite was found, so use it
				reader = assemblySatellite.GetManifestResourceStream(name);

				// if this particular file wasn't resourced, then get it from the main assembly
				if (reader == null)
					reader = asm.GetManifestResourceStream(name);
			}
			else
			{
				// neutral culture language file
				reader = asm.GetManifestResourceStream(name);
			}

			// May be null, in which case the caller's StreamReader throws and that report is
			// logged as failed.
			return reader;
		}

		#endregion

		#region Windows Form Designer generated code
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
	}

	/// <summary>
	/// Control kinds with explicit numeric codes; codes such as 113 or 115 to 117 have no member,
	/// so casting them gives unnamed values.
	/// </summary>
	internal enum ControlID
	{
		Label = 100,
		Rectangle = 101, 
		Line = 102, 
		Image = 103,
		CommandButton = 104, 
		OptionButton = 105,
		CheckBox = 106, 
		OptionGroup = 107,
		BoundObjectFrame = 108, 
		TextBox = 109,
		ListBox = 110, 
		ComboBox = 111, 
		Subform = 112,
		ObjectFrame = 114, 
		PageBreak = 118,
		CustomControl = 119, 
		ToggleButton = 122,
		TabCtl = 123, 
		Page = 124
	}
}

/*
 * Hosts a report's design surface, script editor and preview in three tabs, and rebuilds the
 * preview each time its tab is chosen. The constructor hooks component-change and tab-selection
 * events. OnLayout keeps the tab set and tab style in step with the designer service.
 * tabControlMain_SelectionChanged runs the preview: it builds the host project, finds the report
 * class and runs a fresh instance, often in a separate AppDomain, while resolverParent helps load
 * referenced assemblies. Dispose releases the preview report, the viewer and that AppDomain.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;

using DataDynamics.ActiveReports.Design.InternalC;
using DataDynamics.ActiveReports.Tabs;
using DataDynamics.ActiveReports.Tabs.Controls;
using DataDynamics.ActiveReports.Toolbar;
using TabControl = DataDynamics.ActiveReports.Tabs.Controls.TabControl;
using TabPage = DataDynamics.ActiveReports.Tabs.Controls.TabPage;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Hosts the designer, script and preview tabs of a report.
	/// </summary>
	internal class ReportDesignerMain : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Used to be notified when components are changed (resized, moved, etc.)
		/// </summary>
		IComponentChangeService componentChangeSvc;
		#region Private Variables
		/// <summary>
		/// Container for designer-generated components; disposed first in Dispose.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// contains reference to active report
		/// </summary>
		private ActiveReport3 report;
		/// <summary>
		/// Designer host of the edited report; every service used here is looked up through it.
		/// </summary>
		private IDesignerHost host;
		/// <summary>
		/// Filled on first use by the DesignerService getter, not by the constructor.
		/// </summary>
		private IReportDesigner designerService;
		/// <summary>
		/// Package service from the host; when null, the preview skips the project build and leaves
		/// the version empty.
		/// </summary>
		private IPackageService package;
		/// <summary>
		/// Design-surface tab, created in InitializeComponent with the designer passed to the
		/// constructor.
		/// </summary>
		private DesignerTabPage pageDesigner = null;

		/// <summary>
		/// Report instance that is run for the preview
		/// </summary>
		private ActiveReport3 reportScriptDebug = null;
		/// <summary>
		/// Created on first use of ScriptEditorView and placed on pageScript.
		/// </summary>
		private ScriptEditor scriptEditor;
		private ReportDesigner designer;
		/// <summary>
		/// Created on first use of PreviewViewer; its Document is replaced on every preview.
		/// </summary>
		private Viewer.Viewer reportViewer;
		private TabControl tabControl;
		private TabPage pageScript;
		private TabPage pagePreview;
		/// <summary>
		/// Separate AppDomain holding the preview report instance; unloaded before the next one is
		/// created, and in Dispose.
		/// </summary>
		private System.AppDomain viewerDomain;
		private System.AppDomainSetup viewerDomainSetup;
		/// <summary>
		/// Zoom last given to ZoomFactor; it is only stored and forwarded to the design surface.
		/// </summary>
		private float _dpi = 1f;
		#endregion
		/// <summary>
		/// When true, OnLayout removes the preview tab from the tab strip.
		/// </summary>
		private bool previewDisabled = false;

		/// <summary>
		/// designer must be set before InitializeComponent, because the designer tab page is built
		/// with this.designer.
		/// </summary>
		public ReportDesignerMain(ReportDesigner reportDesigner)
		{
			designer = reportDesigner;
			
			InitializeComponent();
			
			//hook into the componentchange service.
			host = ((IServiceProvider)designer.Component.Site).GetService(typeof(IDesignerHost)) as IDesignerHost;
			// Gets the change service from the host so that changes to page settings and script
			// reach this control.
			componentChangeSvc = ((IServiceProvider)host).GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if ( componentChangeSvc != null )
			{
				// Removed again in Dispose.
				componentChangeSvc.ComponentChanged += new System.ComponentModel.Design.ComponentChangedEventHandler(componentChangeService_ComponentChanged);
			}
			//find package with actions
			package = ((IServiceProvider)host).GetService(typeof(IPackageService)) as IPackageService;		
			
			//Add tabcontrol images
			ImageList images = new ImageList();
			// Image order matches the image indices 0, 1 and 2 given to the designer, script and
			// preview pages.
			images.Images.Add(Images.DesignerTab);
			images.Images.Add(Images.CodeTab);
			images.Images.Add(Images.PreviewTab);
			tabControl.TabImages = images; 
			tabControl.SelectionChanged += new EventHandler(tabControlMain_SelectionChanged);
		}
		/// <summary>
		/// Looked up lazily; while the host has no such service the getter returns null and retries
		/// on the next call.
		/// </summary>
		internal IReportDesigner DesignerService
		{
			get 
			{
				if (designerService == null && host != null) designerService = ((IServiceProvider)host).GetService(typeof(IReportDesigner)) as IReportDesigner;
				return designerService;
			}
		}
		internal ColorTheme Theme
		{
			// Forwards the theme to the designer tab; fails if called after Dispose has cleared
			// pageDesigner.
			set	{DesignerTab.ActiveColorTheme = value;}
		}
		internal DesignerTabPage DesignerTab {get{return pageDesigner;}}
		internal TabPage ScriptTab {get{return pageScript;}}
		internal TabPage PreviewTab {get{return pagePreview;}}
		/// <summary>
		/// While set, script changes reported by the change service do not reload the script editor
		/// text.
		/// </summary>
		internal bool IgnoreScriptChanges {set{ignoreScriptChanges = value;}}
		/// <summary>
		/// Only stored and returned in this class.
		/// </summary>
		internal bool IsBusy {get{return isBusy;}set{isBusy = value;}}
		private bool isBusy = false;
		private bool ignoreScriptChanges = false;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The IsDisposed check keeps a second Dispose call from disposing the children again.
			if( disposing && !this.IsDisposed)
			{
				if(components != null)
				{
					components.Dispose();
				}

				if(pageDesigner!=null)
				{
					pageDesigner.Dispose();
					pageDesigner=null;
				}
				// The preview report's document is disposed before the report itself, and the
				// reference is cleared.
				if(reportScriptDebug != null) {reportScriptDebug.Document.Dispose();reportScriptDebug.Dispose();reportScriptDebug = null;}
				if(reportViewer != null) 
				{
					if(reportViewer.Document != null)
						reportViewer.Document.Dispose();
					reportViewer.Dispose();
					reportViewer = null;
				}

				if(pagePreview != null) {pagePreview.Dispose();pagePreview = null;}
				if(scriptEditor != null) {scriptEditor.Dispose();scriptEditor = null;}
				if(pageScript != null) {pageScript.Dispose();pageScript = null;}
                // The tab strip (tcTabs) is disposed explicitly as well as the tab control.
                if (tabControl != null) { tabControl.SelectionChanged -= tabControlMain_SelectionChanged; tabControl.tcTabs.Dispose(); tabControl.Dispose(); tabControl = null; }
                if (viewerDomain != null)
                {
                    // Unloading the preview AppDomain releases the report assembly that was loaded
                    // there for the preview.
                    AppDomain.Unload(viewerDomain);
                    viewerDomain = null;
                }

                // An event source keeps its handlers alive, so the handler added in the
                // constructor is removed here.
                if (componentChangeSvc != null)
                {
                    componentChangeSvc.ComponentChanged -= componentChangeService_ComponentChanged;
                }
			}
			base.Dispose( disposing );
		}
		internal bool PreviewDisabled
		{
				get { return previewDisabled;}
				set	{ previewDisabled		=	value;}
		}
		/// <summary>
		/// Makes sure the script and preview tabs are present or absent, then sets the tab style.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			// Returns without changes once Dispose has cleared the tab control or the script page.
			if (null == tabControl) return;
			if(pageScript == null) return;


            bool showScript = true;
            bool showPreview = true;
            bool toolWindowState = true;
            // With no designer service the style stays Standard; AllowEditing false gives the Flat
            // style.
            if (DesignerService != null)
            {
                // The tab style follows AllowEditing; previewDisabled is consulted whether or not
                // there is a designer service.
                toolWindowState = DesignerService.AllowEditing;
            }
            if (previewDisabled)
            {
                showPreview = false;
            }


			// The script tab is put back at position 1 so that it sits between the designer and
			// preview tabs.
			if(showScript && !tabControl.tcTabs.Contains(pageScript))
			{
				if (null != pageScript)
					tabControl.tcTabs.ItemAdd(1, pageScript);
			}
			else if(!showScript && tabControl.tcTabs.Contains(pageScript))
			{
				if (null != pageScript)
					tabControl.tcTabs.ItemRemove(pageScript);
			}

            // The preview tab is appended, so it ends up last.
            if (showPreview && !tabControl.tcTabs.Contains(pagePreview))
			{
				if (null != pagePreview)
					tabControl.tcTabs.ItemAdd(pagePreview);
			}
			else if(!showPreview && tabControl.tcTabs.Contains(pagePreview))
			{
				if (null != pagePreview)
					tabControl.tcTabs.ItemRemove(pagePreview);
			}

			if(toolWindowState)
				tabControl.Style = TabControl.Theme.Standard;
			else
				tabControl.Style = TabControl.Theme.Flat;

			base.OnLayout (levent);
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            pageDesigner = new DesignerTabPage(Resources.DesignerSettings.GetString("DesignerTabPage", "Designer"), this.designer, 0);
            pageScript = new TabPage(Resources.DesignerSettings.GetString("ScriptTabPage", "Script"), null, 1);
            pagePreview = new TabPage(Resources.DesignerSettings.GetString("PreviewTabPage", "Preview"), null, 2);
            tabControl = new TabControl();
            tabControl.SuspendLayout();
            base.SuspendLayout();
            
            // tabControl
            this.tabControl.tcTabs.ItemAdd(this.pageDesigner);
            this.tabControl.tcTabs.ItemAdd(this.pageScript);
            this.tabControl.tcTabs.ItemAdd(this.pagePreview);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.ShowArrows = true;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(654, 437);
            this.tabControl.TabIndex = 1;
            // 
            // pageDesigner
            // 
            this.pageDesigner.DockPadding.Bottom = 2;
            this.pageDesigner.Location = new Point(0, 0);
            this.pageDesigner.Name = "pageDesigner";
            this.pageDesigner.Size = new Size(646, 411);
            this.pageDesigner.TabIndex = 0;
            this.pageDesigner.Closeable = true;
            this.pageDesigner.HideEx = true;
            this.pageDesigner.Visible = true;

            // 
            // pageScript
            // 
            this.pageScript.DockPadding.Bottom = 2;
            this.pageScript.Location = new Point(0, 0);
            this.pageScript.Name = "pageScript";
            this.pageScript.Size = new Size(646, 411);
            this.pageScript.TabIndex = 1;
            this.pageScript.Closeable = true;
            this.pageScript.HideEx = false;
            this.pageScript.Visible = true;
            // 
            // pagePreview
            // 
            this.pagePreview.DockPadding.Bottom = 2;
            this.pagePreview.Location = new Point(0, 0);
            this.pagePreview.Name = "pagePreview";
            this.pagePreview.Size = new Size(646, 411);
            this.pagePreview.TabIndex = 2;
            this.pagePreview.Closeable = true;
            this.pagePreview.HideEx = false;
            this.pagePreview.Visible = true;
            // 
            // ReportDesignerMain
            // 
            this.Controls.Add(this.tabControl);
            this.Name = "ReportDesignerMain";
            this.Size = new Size(654, 437);
			tabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Customized tabcontrol
		/// </summary>
		internal TabControl Tabs	{get{return tabControl;}}
		/// <summary>
		/// Zoom level
		/// </summary>
		internal float ZoomFactor
		{
			// Requires pageDesigner, so it must not be set after Dispose.
			set
			{
				_dpi = value;
				pageDesigner.DesignSurface.Dpi = _dpi;
			}
		}
		/// <summary>
		/// Contains reference to active report
		/// </summary>
		public ActiveReport3 Report
		{
			get{return report;}
			set
			{
				// Assigning the same report again skips the reassignment on the design surface.
				if(report == value)return;
				report = value;
				pageDesigner.DesignSurface.Report = report;
			}
		}

		/// <summary>
		/// Contains reference to reportviewer with the document rendered
		/// </summary>
		public DataDynamics.ActiveReports.Document.Document PreviewDocument
		{
			// Null until the preview tab has been shown at least once.
			get{
				if (reportViewer != null) return reportViewer.Document;
				else return null;
			}
		}


		/// <summary>
		/// Runs on every tab switch: it clears the selection, then prepares the script editor,
		/// builds and runs a preview, or tears the preview down. Afterwards it refreshes the format
		/// state and the toolbars.
		/// </summary>
		private void tabControlMain_SelectionChanged(object sender, EventArgs e)
		{
			// SelectedIndex -1 means no tab is selected, so there is nothing to prepare.
			if (tabControl.SelectedIndex == -1) return;

			// The toolbox is refreshed on every tab switch; a missing toolbox service is skipped.
			System.Drawing.Design.IToolboxService ts = ((IServiceProvider)host).GetService(typeof(System.Drawing.Design.IToolboxService)) as System.Drawing.Design.IToolboxService;
			if(ts!=null) ts.Refresh();
			
			ISelectionService ss = ((IServiceProvider)host).GetService(typeof(ISelectionService)) as ISelectionService;					
			
			// Script tab: any running preview report is cancelled and disposed before the editor
			// is shown.
			if(tabControl.tcTabs[tabControl.SelectedIndex] == this.pageScript)
			{
                ss.SetSelectedComponents(null);
                if (reportScriptDebug != null)
                {

                    reportScriptDebug.Cancel();
                    reportScriptDebug.Document.Dispose();
                    reportScriptDebug.Dispose();
                    reportScriptDebug = null;

                }

                // The editor is loaded for the report's script language before the report is
                // handed to it.
                ScriptEditorView.LoadScriptEditor(report.ScriptLanguage);
                ScriptEditorView.Report = report;
				pageScript.Visible = true;
                ScriptEditorView.Visible = true;			
                pagePreview.Visible = false;
			}
			else if(tabControl.tcTabs[tabControl.SelectedIndex] == this.pagePreview)
			{
				ss.SetSelectedComponents(null);
				
				// Creates the viewer on the first preview and places it on the preview tab.
				reportViewer = PreviewViewer;
				// Hides the last two tools of the viewer toolbar, by position from the end.
				reportViewer.Toolbar.Tools[reportViewer.Toolbar.Tools.Count - 2].Visible = false;
				reportViewer.Toolbar.Tools[reportViewer.Toolbar.Tools.Count - 1].Visible = false; 
                if (reportScriptDebug != null)
                {
                    try
                    {
                        reportScriptDebug.Cancel();
                        reportScriptDebug.Document.Dispose();
                        reportScriptDebug.Dispose();
                        reportScriptDebug = null;
                    }
                    catch { }
                }
                // The old document is detached before a new preview report is built.
                reportViewer.Document = null;
				pageScript.Visible = false;pageScript.Enabled = false;
				if(scriptEditor!=null)scriptEditor.Visible = false;
				pagePreview.Visible = true;
				// The designer is disabled while the preview runs; the finally block enables it
				// again.
				if(pageDesigner!=null)pageDesigner.Enabled = false;

				{
					System.IO.MemoryStream stream = null;
					try
					{
						Cursor = Cursors.WaitCursor;

						//find the base classname of the report to instantiate another instance for preview. This is to prevent overlapping paintings in the preview of the editor itself.
						AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(resolverParent);
						// Set from IsWebProject; together with the version it selects the
						// shadow-folder branch below.
						bool useOldAssembly =false;
						string newLibraryVersion = string.Empty;

						if(package!=null)
						{
							bool createPreviewDomain = false;
							// Only a root component whose type is exactly ActiveReport3 causes a
							// project build; for any other type the build is skipped.
							if(host.RootComponent.GetType().FullName != "DataDynamics.ActiveReports.ActiveReport3")
							{
								createPreviewDomain = true;
							}

							if(!createPreviewDomain)
								package.BuildProject();
							// Without a package the version stays empty, which decides the branch
							// when the class cannot be found.
							newLibraryVersion = package.Version;
							useOldAssembly = package.IsWebProject(host);
						}

						Type classT = null;
						ITypeResolutionService typeResolution = ((IServiceProvider)host).GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
						// The host's type resolution is tried first, then Type.GetType on the root
						// class name.
						if (typeResolution != null) classT = typeResolution.GetType(host.RootComponentClassName);
						if (classT == null) classT = Type.GetType(host.RootComponentClassName);

						if(classT != null)
						{
							// The package version prefix selects between the two 8.0 branches and
							// the general branch.
							if(newLibraryVersion.StartsWith("8.0"))
							{
							
								if(useOldAssembly)
								{
									//load the report assembly from its shadow folder into a separate AppDomain
									viewerDomainSetup = new System.AppDomainSetup();
									if(viewerDomainSetup!=null)
									{
										// The folder of the compiled report assembly becomes the
										// base of the preview AppDomain.
										string appbase = System.IO.Path.GetDirectoryName(classT.Assembly.Location);

										if(appbase!=null && appbase!=string.Empty)
										{
											// The base is cut just after the last "_shadow":
											// "root\app_shadow\b1" gives i at "_shadow", and
											// Substring(0, i + 7) keeps "root\app_shadow".
											int i = appbase.LastIndexOf("_shadow");
											string newbase = appbase;
											if(i>-1)
												newbase = appbase.Substring(0, i + 7);
										
											viewerDomainSetup.ApplicationBase = viewerDomainSetup.PrivateBinPath = newbase;
											viewerDomainSetup.PrivateBinPathProbe = newbase;
										
											// Only one preview AppDomain exists at a time; the
											// previous one is unloaded first.
											if(viewerDomain != null)
											{ 
												System.AppDomain.Unload(viewerDomain);
												viewerDomain = null;
											}
											viewerDomain = System.AppDomain.CreateDomain("TempAppDomain",null,viewerDomainSetup);
											if(viewerDomain!=null)
											{
												// Loads the report assembly file inside the new
												// domain and creates the report class there; a
												// result that is not an ActiveReport3 leaves the
												// viewer without a document.
												object resultObject = viewerDomain.CreateInstanceFromAndUnwrap (classT.Assembly.Location, classT.FullName);
												if(resultObject!=null && resultObject is DataDynamics.ActiveReports.ActiveReport3)
												{
													reportScriptDebug = resultObject as ActiveReport3;

													// The number of pages rendered is limited by the
													// PreviewPages setting.
													reportScriptDebug.MaxPages = Resources.DesignerSettings.PreviewPages;

													reportScriptDebug.Run(false);

													// Viewer units follow the designer's ruler units:
													// Metric when the rulers are metric, English
													// otherwise.
													if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
														this.reportViewer.ReportViewer.DisplayUnits = Viewer.DisplayUnits.Metric;
													else 
														this.reportViewer.ReportViewer.DisplayUnits = Viewer.DisplayUnits.English;

													reportViewer.Document = reportScriptDebug.Document;
												}
											}
										}
									}
								}
								else
								{
									//load the report assembly into a separate AppDomain
									viewerDomainSetup = new System.AppDomainSetup();
									if(viewerDomainSetup!=null)
									{
										string appbase = System.IO.Path.GetDirectoryName(classT.Assembly.Location);
										if(appbase!=null && appbase!=string.Empty)
										{
											// For a non-web project the assembly folder is used
											// directly, and the current configuration file is
											// passed on to the new domain.
											viewerDomainSetup.ApplicationBase = viewerDomainSetup.PrivateBinPathProbe = viewerDomainSetup.PrivateBinPath = appbase;
											viewerDomainSetup.ConfigurationFile = System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
										
											if(viewerDomain != null)
											{ 
												System.AppDomain.Unload(viewerDomain);
												viewerDomain = null;
											}
											viewerDomain = System.AppDomain.CreateDomain("TempAppDomain",null,viewerDomainSetup); 
											if(viewerDomain!=null)
											{
												object resultObject = viewerDomain.CreateInstanceFromAndUnwrap (classT.Assembly.Location, classT.FullName);
												if(resultObject!=null && resultObject is DataDynamics.ActiveReports.ActiveReport3)
												{
												

													reportScriptDebug = resultObject as ActiveReport3;
													reportScriptDebug.MaxPages = Resources.DesignerSettings.PreviewPages;

													reportScriptDebug.Run(false);

													if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
														this.reportViewer.ReportViewer.DisplayUnits = Viewer.DisplayUnits.Metric;
													else 
														this.reportViewer.ReportViewer.DisplayUnits = Viewer.DisplayUnits.English;

													reportViewer.Document = reportScriptDebug.Document;
												}
											}
										}
									}
								}
							}
							else
							{
								//load the report assembly into a separate AppDomain
								viewerDomainSetup = new System.AppDomainSetup();
								if(viewerDomainSetup!=null)
								{
									string appbase = System.IO.Path.GetDirectoryName(classT.Assembly.Location);
									if(appbase!=null && appbase!=string.Empty)
									{
										viewerDomainSetup.ApplicationBase = viewerDomainSetup.PrivateBinPathProbe = viewerDomainSetup.PrivateBinPath = appbase;
										viewerDomainSetup.ConfigurationFile = System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
										
										if(viewerDomain != null)
										{ 
											System.AppDomain.Unload(viewerDomain);
											viewerDomain = null;
										}
										viewerDomain = System.AppDomain.CreateDomain("TempAppDomain",null,viewerDomainSetup); 
										if(viewerDomain!=null)
										{
											object resultObject = viewerDomain.CreateInstanceFromAndUnwrap (classT.Assembly.Location, classT.FullName);
											if(resultObject!=null && resultObject is DataDynamics.ActiveReports.ActiveReport3)
											{

												reportScriptDebug = resultObject as ActiveReport3;
												reportScriptDebug.MaxPages = Resources.DesignerSettings.PreviewPages;

												// This branch runs the report with true, where both
												// 8.0 branches pass false.
												reportScriptDebug.Run(true);

												if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
													this.reportViewer.ReportViewer.DisplayUnits = Viewer.DisplayUnits.Metric;
												else 
													this.reportViewer.ReportViewer.DisplayUnits = Viewer.DisplayUnits.English;

												reportViewer.Document = reportScriptDebug.Document;
											}
										}
									}
								}
							}
						}
						else if(newLibraryVersion!=string.Empty && classT==null)
						{
							//the report class could not be resolved, the project does not build
							reportScriptDebug = new ActiveReport3();
							// Without a resolved class, a one-page document with a red message is
							// shown instead of running a report.
							reportScriptDebug.Document.Pages.Add(new Document.Page());
							reportScriptDebug.Document.Pages[0].ForeColor = Color.Red;
							// The message is drawn in a 6.5 by 9 rectangle placed at 1,1 on the
							// page.
							reportScriptDebug.Document.Pages[0].DrawText(new string[1]{Resources.DesignerSettings.GetString("FIXANDBUILD", "Please fix the errors in the code and rebuild the project.")}, new RectangleF(1f, 1f, 6.5f, 9.0f));

							reportScriptDebug.MaxPages = Resources.DesignerSettings.PreviewPages;
							if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
								this.reportViewer.ReportViewer.DisplayUnits = Viewer.DisplayUnits.Metric;
							else 
								this.reportViewer.ReportViewer.DisplayUnits = Viewer.DisplayUnits.English;

							reportViewer.Document = reportScriptDebug.Document;
						}
						else
						{
							// No package and no class: the current layout is copied into a fresh
							// report in this domain.
							ActiveReport3 design = host.RootComponent as ActiveReport3;
							reportScriptDebug = new ActiveReport3();
							// The layout goes through a memory stream, and Position is reset to 0
							// so that LoadLayout reads from the start.
							stream = new System.IO.MemoryStream();
							Report.SaveLayout(stream);
							stream.Position = 0;
							reportScriptDebug.LoadLayout(stream);
							if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
								this.reportViewer.ReportViewer.DisplayUnits = Viewer.DisplayUnits.Metric;
							else 
								this.reportViewer.ReportViewer.DisplayUnits = Viewer.DisplayUnits.English;

							// The data binding is copied from the host's root component and not
							// taken from the layout.
							reportScriptDebug.DataSource = design.DataSource;
							reportScriptDebug.DataMember = design.DataMember;
													
							reportScriptDebug.MaxPages = Resources.DesignerSettings.PreviewPages;
							reportScriptDebug.Run(true);

							reportViewer.Document = reportScriptDebug.Document;
						}
					}
					catch(Exception ex)
					{
							
						//this renders a  message in the display
						reportScriptDebug = new ActiveReport3();
						// Any failure above is shown as a generated report: a red hint box and a
						// box with the exception message.
						reportScriptDebug.Sections.Add(new DataDynamics.ActiveReports.Detail());
						TextBox txt = new TextBox();
						txt.Name = "fixerrorsandcompile";
						txt.ForeColor = Color.Red;

						// Text width is the paper width without the side margins, e.g. 8.5 - 1 - 1
						// = 6.5.
						float width = reportScriptDebug.PageSettings.PaperWidth - reportScriptDebug.PageSettings.Margins.Left - reportScriptDebug.PageSettings.Margins.Right;
						txt.Text = Resources.DesignerSettings.GetString("FIXANDBUILD", "Please fix the errors in the code and rebuild the project.");
						txt.Bounds = new System.Drawing.RectangleF( 0, 0, width, 0.25f);
						reportScriptDebug.Sections[0].Controls.Add(txt);

						txt = new TextBox();
						txt.Name = "showwhatisgoingon";
						txt.Text = string.Format(Resources.DesignerSettings.GetString("REPORTPREVIEWCRASHED", "Error Message: {0}"), ex.Message);
						// The message box starts at 0.25, directly under the 0.25-high hint box.
						txt.Bounds = new System.Drawing.RectangleF( 0, 0.25f, width, 7.0f);
						reportScriptDebug.Sections[0].Controls.Add(txt);

                        reportScriptDebug.MaxPages = Resources.DesignerSettings.PreviewPages;
						// This error report runs through the Run overload that takes no argument.
						reportScriptDebug.Run();

						if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
							this.reportViewer.ReportViewer.DisplayUnits = Viewer.DisplayUnits.Metric;
						else 
							this.reportViewer.ReportViewer.DisplayUnits = Viewer.DisplayUnits.English;

						reportViewer.Document = reportScriptDebug.Document;
					}	
					finally
					{
						
						// Runs on success and on failure: it enables the tabs again, restores the
						// cursor and closes the layout stream.
						if(pageDesigner!=null) pageDesigner.Enabled = true;
						if(pageScript!=null) pageScript.Enabled = true;
						Cursor = Cursors.Default;
						if(stream != null)
						{
							stream.Close();
							stream = null;
						}
						// Removes the resolver added at the start of the preview, so handlers do
						// not pile up on later previews.
						AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(resolverParent);
					}
				}
			}
			else // has to be pageDesigner
			{
                // Designer tab: the preview report is cancelled and disposed, and the viewer is
                // emptied.
                if (reportScriptDebug != null)
                {
                    reportScriptDebug.Cancel();
                    reportScriptDebug.Document.Dispose();
                    reportScriptDebug.Dispose();
                    reportScriptDebug = null;
                }
					
				pagePreview.Visible = false;
				if( reportViewer != null )
					reportViewer.Document = null;
				pageScript.Visible = false;
				
				if( this.scriptEditor != null )
					this.scriptEditor.Visible = false;
			}	
				
				// Runs after every branch, so the format state and toolbars match the newly
				// selected tab.
				if(designer!=null)
				{
					designer.ResetFormatState();
					designer.RefreshFormatState();
				}
				if (DesignerService != null) 
				{
					DesignerService.OnStatusChanged(designer);
					DesignerService.UpdateEUDToolBars();
				}
		}

		/// <summary>
		/// Script editor. Lazy.
		/// </summary>
		internal ScriptEditor ScriptEditorView
		{
			get
			{
				// Created once and docked into the script page on first access.
				if(scriptEditor == null)
				{
					scriptEditor = new ScriptEditor();
					scriptEditor.MainDesignWindow = this;
					scriptEditor.Size = new Size(100,100);
					scriptEditor.Dock = DockStyle.Fill;
					scriptEditor.DockPadding.Right = 2;
					pageScript.Controls.Add(this.scriptEditor);
				}
				return scriptEditor;
			}
		} 

		/// <summary>
		/// Used to check if the report has been changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="ce"></param>
		private void componentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs ce)
		{
			// A change that names no member (whole-component change) is ignored.
			if(ce.Member == null) return;
			switch(ce.Member.Name)
			{
				case "PageSettings" :
					if (pageDesigner != null && pageDesigner.DesignSurface != null && pageDesigner.DesignSurface.rulerHorz!=null && ce.NewValue != ce.OldValue)
					{
						// The horizontal ruler offset follows the right margin of the new page
						// settings.
						pageDesigner.DesignSurface.rulerHorz.Offset = ((PageSettings)ce.NewValue).Margins.Right;
						pageDesigner.DesignSurface.rulerHorz.Invalidate(true);
					}
					break;
			}
			// Index 1 is the script tab's position, so the text reload below happens only while
			// the script tab is selected.
			int index =tabControl.SelectedIndex;
			if(ce.Member.DisplayName.CompareTo("Script") == 0 && index == 1 )
			{	
				if(ignoreScriptChanges) return;
				// Reloads only when the new script text differs from the editor's, to avoid a
				// needless reload.
				if(scriptEditor.siTextEdit.CompareTo( ce.NewValue) !=0 )
				{
					scriptEditor.siTextEdit = ce.NewValue as string;
					scriptEditor.ReloadText();
				}
			}
		}

		internal Viewer.Viewer PreviewViewer
		{
			get
			{
				// Created once and docked into the preview page on first access.
				if(reportViewer == null)
				{
					reportViewer = new Viewer.Viewer();
					reportViewer.Size = new Size(100, 100);
					reportViewer.Dock = DockStyle.Fill;
					reportViewer.DockPadding.Right = 2;
					pagePreview.Controls.Add(reportViewer);
				}
				return reportViewer;
			}
		}
		/// <summary>
		/// Resolve Assembly for script preview
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		private Assembly resolverParent(object sender, ResolveEventArgs args)
		{
			// Resolves assemblies during a preview by searching the subfolders of the private bin
			// path, then those of its parent; in each tree, exact .dll/.exe names come first and
			// any file with the name as prefix second.
			try
			{
				string assembly = args.Name;
				int comma = assembly.IndexOf(',');
				if(comma == -1) return null;
				assembly = assembly.Substring(0, comma);
				if(string.Empty == assembly) return null;
				assembly = assembly.ToLower();
				// Without a relative search path nothing is searched and null is returned.
				string  startPath = AppDomain.CurrentDomain.RelativeSearchPath;
				if(startPath == null || string.Empty == startPath) return null;
				DirectoryInfo d = new DirectoryInfo(startPath);
				ArrayList dirs = new ArrayList();
				BuildDirs(d, dirs);

				// First pass: a file named exactly assembly.dll or assembly.exe.
				foreach(DirectoryInfo dir in dirs)
				{
					// we need to figure out what version of the assembly to load
					FileInfo[] fileInfos = dir.GetFiles(assembly + "*");

					foreach(FileInfo fileInfo in fileInfos)
					{
						if(fileInfo.Name.ToLower().StartsWith(assembly + ".dll") || fileInfo.Name.ToLower().StartsWith(assembly + ".exe"))
							return Assembly.LoadFrom(fileInfo.FullName);
					}
				}

				// Second pass: any file whose name starts with the assembly name.
				foreach(DirectoryInfo dir in dirs)
				{
					FileInfo[] fileInfos = dir.GetFiles(assembly + "*");
					foreach(FileInfo fileInfo in fileInfos)
					{
						if(fileInfo.Name.ToLower().StartsWith(assembly))
							return Assembly.LoadFrom(fileInfo.FullName);
					}
				}

				// Repeats both passes for every folder below the parent of the search path.
				d = new DirectoryInfo(startPath + @"\..");
				dirs = new ArrayList();
				BuildDirs(d, dirs);

				foreach(DirectoryInfo dir in dirs)
				{
					// we need to figure out what version of the assembly to load
					FileInfo[] fileInfos = dir.GetFiles(assembly + "*");

					foreach(FileInfo fileInfo in fileInfos)
					{
						if(fileInfo.Name.ToLower().StartsWith(assembly + ".dll") || fileInfo.Name.ToLower().StartsWith(assembly + ".exe"))
							return Assembly.LoadFrom(fileInfo.FullName);
					}
				}

				foreach(DirectoryInfo dir in dirs)
				{
					FileInfo[] fileInfos = dir.GetFiles(assembly + "*");
					foreach(FileInfo fileInfo in fileInfos)
					{
						if(fileInfo.Name.ToLower().StartsWith(assembly))
							return Assembly.LoadFrom(fileInfo.FullName);
					}
				}
			}
			catch
			{
			}
			return null;
		}
		/// <summary>
		/// find directories
		/// </summary>
		/// <param name="dirInfo"></param>
		/// <param name="list"></param>
		private void BuildDirs(DirectoryInfo dirInfo, ArrayList list)
		{
			// Adds every directory under dirInfo to list, depth first, each parent before its
			// children; dirInfo itself is not added.
			DirectoryInfo[] dirs = dirInfo.GetDirectories();

			foreach(DirectoryInfo dir in dirs)
			{
				list.Add(dir);
				BuildDirs(dir, list);
			}
		}

		/// <summary>
		/// Values match the indices given to the designer, script and preview tab pages.
		/// </summary>
		private enum TabKind : int
		{
			Designer = 0,
			Script = 1,
			Preview = 2,
		}
	}

}

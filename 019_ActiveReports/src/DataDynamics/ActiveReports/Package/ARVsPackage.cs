/*
 * Hosts a Visual Studio package that connects ActiveReport3 designers to the IDE: it registers
 * menu commands and toolbar combo boxes, publishes itself as IPackageService, and keeps track of
 * designer hosts. Hosts are registered through AddHost, and their Activated, Deactivated and
 * LoadComplete events keep activeComponent, report and the report explorer pointed at the designer
 * the user is working in. The combo handlers read and write the selected font, size, style class
 * and zoom through the ReportDesigner property. That property resolves lazily from
 * activeComponent, and its cached value is reset whenever ActiveComponent is set. The remaining
 * service methods use DTE and VSLangProj to add project references, edit web.config, build, write
 * to the output window and run commands. The explorer control is bound only after the
 * show-tool-window command runs, so other members check it for null before use.
 */
namespace DataDynamics.ActiveReports.Package
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using Microsoft.Win32;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Shell;
    using System.Xml;
    using EnvDTE;
    using System.IO;
    using System.Windows.Forms.Design;
    using System.Windows.Forms;
    using DataDynamics.ActiveReports.Design;

    /// <summary>
    /// These registration attributes are read when the package is registered, not at run time. The
    /// tool-window visibility entry and the auto-load entry name the same UI context GUID, so the
    /// package loads and the report explorer window is made visible under that same context.
    /// </summary>
    [DefaultRegistryRoot("Software\\Microsoft\\VisualStudio\\8.0Exp")]
    [ProvideToolWindow(typeof(ReportToolWindowPane))]
    [ProvideToolWindowVisibility(typeof(ReportToolWindowPane), "f1536ef8-92ec-443c-9ed7-fdadf150da82")]
    [ProvideAutoLoad("F1536EF8-92EC-443C-9ED7-FDADF150DA82")]
    [System.Runtime.InteropServices.Guid("ab7e4251-50c0-42b6-989b-3a12808de2a1")]
    [ProvideLoadKey("Standard", "3.0", "Activereports for .NET 3.0", "Data Dynamics, Ltd.", 101)]
    [ProvideMenuResource(1000, 1)]
    public class ARVsPackage : Microsoft.VisualStudio.Shell.Package, IVsInstalledProduct, IPackageService
    {
        private const int bitmapResourceID = 300;
        /// <summary>
        /// Frame of the report explorer tool window. OnShowToolWindow caches it, and the toggle
        /// command uses it to decide between hiding and showing.
        /// </summary>
        private IVsWindowFrame windowFrame;
        /// <summary>
        /// Root component of the designer currently being tracked. The ReportDesigner getter
        /// resolves its designer from this component's site.
        /// </summary>
        private System.ComponentModel.IComponent activeComponent;
        /// <summary>
        /// Report currently bound to the explorer. The Report setter keeps activeComponent equal to
        /// it.
        /// </summary>
        private ActiveReport3 report;
        /// <summary>
        /// Cached designer for activeComponent. Null means the ReportDesigner getter must look it
        /// up again.
        /// </summary>
        private ReportDesigner reportDesigner;
        /// <summary>
        /// Assigned only in OnShowToolWindow, so it stays null until that command has run at least
        /// once.
        /// </summary>
        private ReportExplorerControl reportExplorerControl;
        /// <summary>
        /// The four selected* fields remember the last value set through, or read back from, each
        /// toolbar combo. A repeated selection of the same value therefore does not call the
        /// designer again.
        /// </summary>
        private string selectedFontName;
        private string selectedStyle;
        private string selectedFontSize;
        private string selectedZoomLevel;
        /// <summary>
        /// Maps each designer host registered through AddHost to its root component at registration
        /// time. RemoveHost falls back to this stored root, and host_Deactivated walks its keys.
        /// </summary>
        private Hashtable designerHost = new Hashtable();

        public ARVsPackage()
        {
            // The package is not yet sited when the constructor runs, so only tracing happens here
            // and service lookups wait for Initialize.
            System.Diagnostics.Trace.WriteLine(string.Format("Entering constructor for: {0}", this.ToString()));
        }

        protected override void Initialize()
        {
            System.Diagnostics.Trace.WriteLine(string.Format("Entering Initialize() of: {0}", this.ToString()));
            // base.Initialize runs first so that GetService and the service container are usable
            // by the lines below.
            base.Initialize();

            System.ComponentModel.Design.IServiceContainer container = this;
            // Passing true promotes the service to the parent container, so designers outside this
            // package can ask the shell for IPackageService and reach this instance.
            container.AddService(typeof(IPackageService), this, true);

            OleMenuCommandService menuService = GetService(typeof(System.ComponentModel.Design.IMenuCommandService)) as OleMenuCommandService;
            // Without the menu command service none of the commands are registered, and this early
            // return also skips CreateReportExplorerTool.
            if (menuService == null)
            {
                return;
            }

            // Each command ID pairs the package's command set GUID with a numeric ID that must
            // match the entry in the menu resource named by ProvideMenuResource.
            System.ComponentModel.Design.CommandID showToolWindowId = new System.ComponentModel.Design.CommandID(GuidList.guidARVsPackageCmdSet, 1335);
            System.ComponentModel.Design.MenuCommand menuItem = new System.ComponentModel.Design.MenuCommand(new EventHandler(OnShowToolWindow), showToolWindowId);
            menuService.AddCommand(menuItem);

            System.ComponentModel.Design.CommandID toggleToolWindowId = new System.ComponentModel.Design.CommandID(GuidList.guidARVsPackageCmdSet, 37);
            menuItem = new System.ComponentModel.Design.MenuCommand(new EventHandler(OnToogleToolWindow), toggleToolWindowId);
            menuService.AddCommand(menuItem);

            System.ComponentModel.Design.CommandID convertReportId = new System.ComponentModel.Design.CommandID(GuidList.guidARVsPackageCmdSet, 2048);
            menuItem = new System.ComponentModel.Design.MenuCommand(new EventHandler(OnConvertReport), convertReportId);
            menuService.AddCommand(menuItem);

            // Each toolbar combo uses two IDs: the main command exchanges the current value, and
            // the next ID (21 for 20 here, likewise 23, 19 and 58) supplies the dropdown items
            // through its fill handler. The main commands start disabled and are enabled later by
            // their BeforeQueryStatus handlers.
            System.ComponentModel.Design.CommandID fontComboId = new System.ComponentModel.Design.CommandID(GuidList.guidARVsPackageCmdSet, 20);
            OleMenuCommand comboCommand = new OleMenuCommand(new EventHandler(OnFontCombo), fontComboId);
            comboCommand.BeforeQueryStatus += new EventHandler(OnFontComboQueryStatus);
            comboCommand.Enabled = false;
            menuService.AddCommand(comboCommand);

            System.ComponentModel.Design.CommandID fontComboFillId = new System.ComponentModel.Design.CommandID(GuidList.guidARVsPackageCmdSet, 21);
            comboCommand = new OleMenuCommand(new EventHandler(OnFontComboFill), fontComboFillId);
            menuService.AddCommand(comboCommand);

            System.ComponentModel.Design.CommandID sizeComboId = new System.ComponentModel.Design.CommandID(GuidList.guidARVsPackageCmdSet, 22);
            comboCommand = new OleMenuCommand(new EventHandler(OnSizeCombo), sizeComboId);
            comboCommand.BeforeQueryStatus += new EventHandler(OnSizeComboQueryStatus);
            comboCommand.Enabled = false;
            menuService.AddCommand(comboCommand);

            System.ComponentModel.Design.CommandID sizeComboFillId = new System.ComponentModel.Design.CommandID(GuidList.guidARVsPackageCmdSet, 23);
            comboCommand = new OleMenuCommand(new EventHandler(OnSizeComboFill), sizeComboFillId);
            menuService.AddCommand(comboCommand);

            System.ComponentModel.Design.CommandID styleComboId = new System.ComponentModel.Design.CommandID(GuidList.guidARVsPackageCmdSet, 18);
            comboCommand = new OleMenuCommand(new EventHandler(OnStyleCombo), styleComboId);
            comboCommand.BeforeQueryStatus += new EventHandler(OnStyleComboQueryStatus);
            comboCommand.Enabled = false;
            menuService.AddCommand(comboCommand);

            System.ComponentModel.Design.CommandID styleComboFillId = new System.ComponentModel.Design.CommandID(GuidList.guidARVsPackageCmdSet, 19);
            comboCommand = new OleMenuCommand(new EventHandler(OnStyleComboFill), styleComboFillId);
            menuService.AddCommand(comboCommand);

            System.ComponentModel.Design.CommandID zoomComboId = new System.ComponentModel.Design.CommandID(GuidList.guidARVsPackageCmdSet, 57);
            comboCommand = new OleMenuCommand(new EventHandler(OnZoomCombo), zoomComboId);
            comboCommand.BeforeQueryStatus += new EventHandler(OnZoomComboBeforeQueryStatus);
            comboCommand.Enabled = false;
            menuService.AddCommand(comboCommand);

            System.ComponentModel.Design.CommandID zoomComboFillId = new System.ComponentModel.Design.CommandID(GuidList.guidARVsPackageCmdSet, 58);
            comboCommand = new OleMenuCommand(new EventHandler(OnZoomComboFill), zoomComboFillId);
            menuService.AddCommand(comboCommand);

            // This builds the explorer pane but does not bind reportExplorerControl; that happens
            // in OnShowToolWindow.
            CreateReportExplorerTool();
        }

        protected override void Dispose(bool disposing)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("Entering Dispose() of: {0}", this.ToString()));
            // Only the cached frame reference is dropped; nothing else is released here.
            if (disposing && windowFrame != null)
            {
                windowFrame = null;
            }
            base.Dispose(disposing);
        }

        protected override int QueryClose(out bool canClose)
        {
            canClose = true;
            System.Diagnostics.Trace.WriteLine(string.Format("Entering QueryClose() of: {0}", this.ToString()));
            return base.QueryClose(out canClose);
        }

        /// <summary>
        /// The IVsInstalledProduct members hand the shell resource IDs and strings for the splash
        /// screen and about box. Each returns 0 as the success HRESULT, and each string comes from
        /// Globals.GetString with a key and a fallback text.
        /// </summary>
        public int IdBmpSplash(out uint pIdBmp)
        {
            pIdBmp = 402;
            return 0;
        }

        public int ProductDetails(out string pbstrProductDetails)
        {
            pbstrProductDetails = Globals.GetString("ProductDetails", "The first report writer for Microsoft .NET");
            return 0;
        }

        public int IdIcoLogoForAboutbox(out uint pIdIco)
        {
            pIdIco = 400;
            return 0;
        }

        public int ProductID(out string pbstrPID)
        {
            pbstrPID = Globals.GetString("ProductID", "3.0");
            return 0;
        }

        public int OfficialName(out string pbstrName)
        {
            pbstrName = Globals.GetString("OfficialName", "ActiveReports for .NET 4.0");
            return 0;
        }

        internal ReportExplorerControl ReportExplorerControl
        {
            get { return reportExplorerControl; }
        }

        /// <summary>
        /// The setter also refreshes the cached designer. Setting null clears the cached
        /// reportDesigner, so the ReportDesigner getter returns null.
        /// </summary>
        internal System.ComponentModel.IComponent ActiveComponent
        {
            set
            {
                activeComponent = value;
                reportDesigner = null;
                if (activeComponent != null)
                {
                    // Site is read without a null check, so any non-null component assigned here
                    // must be sited.
                    System.ComponentModel.Design.IDesignerHost host = activeComponent.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;
                    if (host != null)
                    {
                        reportDesigner = host.GetDesigner(activeComponent) as ReportDesigner;
                    }
                }
            }
        }

        /// <summary>
        /// Registers a designer host only once: null or already known hosts are ignored, so the
        /// event handlers are never attached twice. The new host's root becomes the current Report
        /// when it is an ActiveReport3; otherwise Report is set to null.
        /// </summary>
        void IPackageService.AddHost(System.ComponentModel.Design.IDesignerHost host)
        {
            if (host == null || designerHost.Contains(host))
            {
                return;
            }
            host.Activated += new EventHandler(host_Activated);
            host.Deactivated += new EventHandler(host_Deactivated);
            host.LoadComplete += new EventHandler(host_LoadComplete);
            designerHost.Add(host, host.RootComponent);
            Report = host.RootComponent as ActiveReport3;
        }

        /// <summary>
        /// Detaches the handlers and forgets the host. The explorer is cleared only when it is
        /// showing this host's report; other hosts' reports are left alone.
        /// </summary>
        void IPackageService.RemoveHost(System.ComponentModel.Design.IDesignerHost host)
        {
            if (host == null || !designerHost.Contains(host))
            {
                return;
            }
            // Removing through a new delegate instance works because delegates for the same method
            // and target compare equal.
            host.Activated -= new EventHandler(host_Activated);
            host.Deactivated -= new EventHandler(host_Deactivated);
            host.LoadComplete -= new EventHandler(host_LoadComplete);

            // When the host's current root is not an ActiveReport3 (for example null), the root
            // stored by AddHost is used instead.
            ActiveReport3 hostReport = host.RootComponent as ActiveReport3;
            if (hostReport == null)
            {
                hostReport = designerHost[host] as ActiveReport3;
            }
            designerHost.Remove(host);

            if (this.ReportExplorerControl == null || this.ReportExplorerControl.Report != hostReport)
            {
                return;
            }
            this.ReportExplorerControl.Report = null;
            ActiveComponent = null;
        }

        /// <summary>
        /// Asks the shell to refresh command states, which re-runs the BeforeQueryStatus handlers.
        /// True passes 1 to request an immediate update rather than one at idle time.
        /// </summary>
        void IPackageService.UpdateCommandUI(bool immediateUpdate)
        {
            IVsUIShell uiShell = GetService(typeof(IVsUIShell)) as IVsUIShell;
            if (uiShell != null)
            {
                uiShell.UpdateCommandUI(immediateUpdate ? 1 : 0);
            }
        }

        /// <summary>
        /// Adds the type's assembly to the project that owns the designer's document. It then adds
        /// every assembly that assembly references which the project does not already list by name.
        /// </summary>
        void IPackageService.AddReference(System.ComponentModel.Design.IDesignerHost host, Type type)
        {
            Assembly assembly = type.Assembly;
            if (assembly == null)
            {
                return;
            }
            ProjectItem projectItem = host.GetService(typeof(ProjectItem)) as ProjectItem;
            if (projectItem == null || projectItem.ContainingProject == null)
            {
                return;
            }
            VSLangProj.VSProject project = projectItem.ContainingProject.Object as VSLangProj.VSProject;
            if (project == null)
            {
                return;
            }

            // The referenced names are read before the project is changed, but the comparison
            // below runs against the references after the main assembly has been added.
            AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();
            try
            {
                // GAC assemblies are added by full name first, falling back to the file path if
                // that is rejected. Any failure while adding the main assembly is ignored, so the
                // dependency pass still runs.
                if (assembly.GlobalAssemblyCache)
                {
                    try
                    {
                        project.References.Add(assembly.FullName);
                    }
                    catch
                    {
                        project.References.Add(assembly.Location);
                    }
                }
                else
                {
                    project.References.Add(assembly.Location);
                }
            }
            catch
            {
            }

            ArrayList missingReferences = new ArrayList();
            foreach (AssemblyName referencedName in referencedAssemblies)
            {
                bool found = false;
                foreach (VSLangProj.Reference reference in project.References)
                {
                    // Names are matched by simple name with a case-sensitive comparison. For
                    // example, a referenced System.Xml matches a project reference named
                    // System.Xml whatever its version.
                    if (referencedName.Name.CompareTo(reference.Name) == 0)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    missingReferences.Add(referencedName);
                }
            }

            foreach (AssemblyName missingName in missingReferences)
            {
                Assembly missingAssembly;
                try
                {
                    // Dependencies that cannot be loaded into this process are skipped.
                    missingAssembly = Assembly.Load(missingName);
                }
                catch
                {
                    continue;
                }
                try
                {
                    project.References.Add(missingAssembly.FullName);
                }
                catch
                {
                    project.References.Add(missingAssembly.Location);
                }
            }
        }

        /// <summary>
        /// Adds a reference to the first project in ActiveSolutionProjects, unless that project
        /// already has a reference whose name equals name exactly.
        /// </summary>
        void IPackageService.AddReference(System.ComponentModel.Design.IDesignerHost host, string name, string assemblyName)
        {
            DTE dte = host.GetService(typeof(DTE)) as DTE;
            if (dte == null)
            {
                return;
            }
            Array projects = dte.ActiveSolutionProjects as Array;
            if (projects == null)
            {
                return;
            }
            Project project = projects.GetValue(0) as Project;
            if (project == null)
            {
                return;
            }
            VSLangProj.VSProject vsProject = project.Object as VSLangProj.VSProject;
            if (vsProject == null)
            {
                return;
            }

            bool found = false;
            foreach (VSLangProj.Reference reference in vsProject.References)
            {
                if (reference.Name.CompareTo(name) == 0)
                {
                    found = true;
                    break;
                }
            }
            if (found)
            {
                return;
            }

            // When the install key exists, the reference path is InstallPath joined with
            // assemblyName; for example C:\Dir and Foo.dll give C:\Dir\Foo.dll. A missing or empty
            // InstallPath adds nothing, and without the key assemblyName is passed as given.
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Data Dynamics\\ActiveReports for .Net 4.0");
            if (key != null)
            {
                string installPath = key.GetValue("InstallPath") as string;
                if (installPath != null && installPath.Length > 0)
                {
                    vsProject.References.Add(string.Concat(installPath, Path.DirectorySeparatorChar, assemblyName));
                }
            }
            else
            {
                vsProject.References.Add(assemblyName);
            }
        }

        /// <summary>
        /// Makes sure web.config in the first active project lists the assembly named name, with
        /// the chosen version, under system.web/compilation/assemblies. If the project has no
        /// web.config, it first creates one from the IDE's item template.
        /// </summary>
        void IPackageService.AddWebReference(System.ComponentModel.Design.IDesignerHost host, string name, string assemblyName)
        {
            DTE dte = host.GetService(typeof(DTE)) as DTE;
            if (dte == null)
            {
                return;
            }
            Array projects = dte.ActiveSolutionProjects as Array;
            if (projects == null)
            {
                return;
            }
            Project project = projects.GetValue(0) as Project;
            if (project == null)
            {
                return;
            }

            ProjectItem webConfigItem = DTEHelper.GetProjectItem(project.ProjectItems, "web.config");
            if (webConfigItem == null)
            {
                // The IDE install directory is read from the first of the two registry keys that
                // exists.
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\8.0");
                if (key == null)
                {
                    key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\9.0");
                }
                if (key != null)
                {
                    string installDir = key.GetValue("InstallDir") as string;
                    string templatePath = string.Empty;
                    // The template path depends on the current culture's LCID. For LCID 1033 in
                    // the case that builds the CSharp path, it becomes InstallDir +
                    // ItemTemplatesCache\Web\CSharp\1033\WebConfig.zip\WebConfig.vstemplate. Any
                    // other code model language throws.
                    string lcid = System.Globalization.CultureInfo.CurrentCulture.LCID.ToString();
                    switch (project.CodeModel.Language)
                    {
                        case "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}":
                            templatePath = string.Concat(installDir, "ItemTemplatesCache\\Web\\CSharp\\", lcid, "\\WebConfig.zip\\WebConfig.vstemplate");
                            break;
                        case "{B5E9BD33-6D3E-4B5D-925E-8A43B79820B4}":
                            templatePath = string.Concat(installDir, "ItemTemplatesCache\\Web\\VisualBasic\\", lcid, "\\WebConfig.zip\\WebConfig.vstemplate");
                            break;
                        default:
                            throw new ApplicationException("Language currently not supported.");
                    }
                    webConfigItem = project.ProjectItems.AddFromTemplate(templatePath, "web.config");
                }
            }

            string webConfigPath = string.Empty;
            string version = string.Empty;
            // The version comes from the assembly found by partial name when it loads, otherwise
            // from the assembly running this code.
            if (webConfigItem != null)
            {
                webConfigPath = webConfigItem.get_FileNames(0);
                Assembly assembly = Assembly.LoadWithPartialName(name);
                if (assembly != null)
                {
                    version = assembly.GetName().Version.ToString();
                }
                else
                {
                    version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                }
            }
            // Both values stay empty only when no web.config item was found or created, and that
            // case is reported as an error.
            if (webConfigPath == string.Empty && version == string.Empty)
            {
                throw new ApplicationException("Couldn't find or create the web.config file.");
            }

            bool modified = false;
            XmlDocument document = new XmlDocument();
            // A null resolver keeps the load from fetching any external DTD or entity.
            document.XmlResolver = null;
            document.Load(webConfigPath);

            XmlNamespaceManager namespaceManager = null;
            bool hasNamespace = false;
            // If the root element declares a namespace, XPath matches its elements only through a
            // prefix, so the URI is bound to the prefix bs.
            string namespaceUri = document.DocumentElement.NamespaceURI;
            if (namespaceUri != string.Empty)
            {
                hasNamespace = true;
                namespaceManager = new XmlNamespaceManager(document.NameTable);
                namespaceManager.AddNamespace("bs", namespaceUri);
            }

            XmlNode assembliesNode = null;
            if (hasNamespace)
            {
                assembliesNode = document.SelectSingleNode("//bs:system.web/bs:compilation/bs:assemblies", namespaceManager);
            }
            else
            {
                assembliesNode = document.SelectSingleNode("//system.web/compilation/assemblies", namespaceManager);
            }

            if (assembliesNode != null)
            {
                bool found = false;
                foreach (XmlNode child in assembliesNode.ChildNodes)
                {
                    // Comment nodes have no attribute collection, so they are skipped before
                    // Attributes is read.
                    if (child is XmlComment)
                    {
                        continue;
                    }
                    XmlNode assemblyAttribute = child.Attributes.GetNamedItem("assembly", "");
                    // Matching the name followed by a comma keeps, for example, Foo from matching
                    // FooBar. An entry for Foo with another version is rewritten to
                    // Foo,Version=<version>,Culture=neutral plus the fixed token; an identical
                    // entry is left untouched.
                    if (assemblyAttribute != null && assemblyAttribute.Value.StartsWith(string.Format("{0},", name)))
                    {
                        found = true;
                        string fullName = string.Format("{0},Version={1},Culture=neutral,PublicKeyToken=CC4967777C49A3FF", name, version);
                        if (assemblyAttribute.Value != fullName)
                        {
                            assemblyAttribute.Value = fullName;
                            modified = true;
                        }
                    }
                }
                if (!found)
                {
                    modified = true;
                    // New elements take the root's namespace URI, so they match their siblings
                    // rather than being written with an empty default namespace.
                    XmlElement addElement = document.CreateElement(string.Empty, "add", namespaceUri);
                    assembliesNode.AppendChild(addElement);
                    XmlAttribute attribute = document.CreateAttribute(string.Empty, "assembly", string.Empty);
                    attribute.Value = string.Format("{0},Version={1},Culture=neutral,PublicKeyToken=CC4967777C49A3FF", name, version);
                    addElement.Attributes.Append(attribute);
                }
            }
            else
            {
                // With no assemblies element, one is created under compilation holding a single
                // add entry. If compilation is missing too, the file is not changed.
                XmlNode compilationNode;
                if (hasNamespace)
                {
                    compilationNode = document.SelectSingleNode("//bs:system.web/bs:compilation", namespaceManager);
                }
                else
                {
                    compilationNode = document.SelectSingleNode("//system.web/compilation", namespaceManager);
                }
                if (compilationNode != null)
                {
                    XmlElement assembliesElement = document.CreateElement(string.Empty, "assemblies", namespaceUri);
                    compilationNode.AppendChild(assembliesElement);
                    modified = true;
                    XmlElement addElement = document.CreateElement(string.Empty, "add", namespaceUri);
                    assembliesElement.AppendChild(addElement);
                    XmlAttribute attribute = document.CreateAttribute(string.Empty, "assembly", string.Empty);
                    attribute.Value = string.Format("{0},Version={1},Culture=neutral,PublicKeyToken=CC4967777C49A3FF", name, version);
                    addElement.Attributes.Append(attribute);
                }
            }

            // Saving only on change leaves an up-to-date file untouched on disk.
            if (modified)
            {
                document.Save(webConfigPath);
            }
        }

        /// <summary>
        /// Saves every open document so the build sees unsaved designer changes. It then builds the
        /// active configuration unless a build is already running; passing true makes Build wait
        /// until the build finishes.
        /// </summary>
        void IPackageService.BuildProject()
        {
            DTE dte = GetService(typeof(DTE)) as DTE;
            if (dte == null)
            {
                return;
            }
            dte.Documents.SaveAll();
            SolutionBuild solutionBuild = dte.Solution.SolutionBuild;
            if (solutionBuild != null && solutionBuild.BuildState != vsBuildState.vsBuildStateInProgress)
            {
                solutionBuild.ActiveConfiguration.Activate();
                solutionBuild.Build(true);
            }
        }

        bool IPackageService.IsWebProject(System.ComponentModel.Design.IDesignerHost host)
        {
            return ProjectHelper.IsWebProject(host);
        }

        /// <summary>
        /// Returns the IDE's version string from DTE, or an empty string when DTE is unavailable.
        /// </summary>
        string IPackageService.Version
        {
            get
            {
                DTE dte = GetService(typeof(DTE)) as DTE;
                if (dte == null)
                {
                    return string.Empty;
                }
                return dte.Version;
            }
        }

        /// <summary>
        /// Writes each entry of errors as its own CRLF-terminated line to the output window's
        /// active pane. Entries must be strings: a non-string entry makes the foreach cast throw,
        /// and that and any other failure are absorbed so reporting never interrupts the caller.
        /// </summary>
        void IPackageService.OutputWindow(ArrayList errors)
        {
            try
            {
                DTE dte = GetService(typeof(DTE)) as DTE;
                if (dte == null)
                {
                    return;
                }
                // The window is looked up by its kind GUID. When the window, its OutputWindow
                // object or its active pane is missing, nothing is written.
                EnvDTE.Window window = dte.Windows.Item("{34E76E81-EE4A-11D0-AE2E-00A0C90FFFC3}");
                if (window == null)
                {
                    return;
                }
                EnvDTE.OutputWindow outputWindow = window.Object as EnvDTE.OutputWindow;
                if (outputWindow == null)
                {
                    return;
                }
                OutputWindowPane pane = outputWindow.ActivePane;
                if (pane != null)
                {
                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    foreach (string error in errors)
                    {
                        builder.Append(error + "\r\n");
                    }
                    pane.OutputString(builder.ToString());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs a named IDE command with no arguments; unknown commands and other failures are
        /// ignored.
        /// </summary>
        void IPackageService.ExecuteCommand(string command)
        {
            try
            {
                DTE dte = GetService(typeof(DTE)) as DTE;
                if (dte == null)
                {
                    return;
                }
                dte.ExecuteCommand(command, string.Empty);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Re-reads the root component from the active component's host and binds it as report,
        /// explorer content and designer. Unlike the Report setter it has no same-value check, so
        /// the explorer is reassigned even when the report is unchanged.
        /// </summary>
        void IPackageService.RefreshExplorer()
        {
            if (activeComponent == null || activeComponent.Site == null || this.ReportExplorerControl == null)
            {
                return;
            }
            System.ComponentModel.Design.IDesignerHost host = activeComponent.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;
            if (host == null)
            {
                return;
            }
            activeComponent = report = host.RootComponent as ActiveReport3;
            reportExplorerControl.Report = report;
            reportDesigner = host.GetDesigner(activeComponent) as ReportDesigner;
        }

        /// <summary>
        /// Setting the same report again returns at once. A new report also becomes
        /// activeComponent, is pushed to the explorer when one exists, and has its designer
        /// resolved through its site's designer host, so a non-null value must be sited.
        /// </summary>
        public ActiveReport3 Report
        {
            get { return report; }
            set
            {
                if (report == value)
                {
                    return;
                }
                activeComponent = report = value;
                if (this.ReportExplorerControl != null)
                {
                    this.ReportExplorerControl.Report = report;
                }
                if (activeComponent != null)
                {
                    System.ComponentModel.Design.IDesignerHost host = activeComponent.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;
                    if (host != null)
                    {
                        reportDesigner = host.GetDesigner(activeComponent) as ReportDesigner;
                    }
                }
            }
        }

        /// <summary>
        /// Routes the host's root through ActiveComponent, which resets the cached designer, and
        /// shows that root in the explorer; the explorer gets null when the root is not an
        /// ActiveReport3.
        /// </summary>
        private void host_Activated(object sender, EventArgs e)
        {
            System.ComponentModel.Design.IDesignerHost host = sender as System.ComponentModel.Design.IDesignerHost;
            if (host == null)
            {
                return;
            }
            System.ComponentModel.IComponent rootComponent = host.RootComponent;
            if (rootComponent == null)
            {
                return;
            }
            ActiveComponent = rootComponent;
            if (this.ReportExplorerControl != null)
            {
                this.ReportExplorerControl.Report = rootComponent as ActiveReport3;
            }
        }

        /// <summary>
        /// If the explorer shows this host's report, deactivation clears the explorer and
        /// activeComponent. If it shows another report, they are cleared only when no registered
        /// host has a visible Windows Forms designer view, so switching between report designers
        /// keeps the explorer populated.
        /// </summary>
        private void host_Deactivated(object sender, EventArgs e)
        {
            System.ComponentModel.Design.IDesignerHost host = sender as System.ComponentModel.Design.IDesignerHost;
            if (host == null)
            {
                return;
            }
            System.ComponentModel.IComponent rootComponent = host.RootComponent;
            if (rootComponent == null || this.ReportExplorerControl == null)
            {
                return;
            }

            ActiveReport3 deactivatedReport = rootComponent as ActiveReport3;
            if (this.ReportExplorerControl.Report != deactivatedReport)
            {
                bool visibleDesignerFound = false;
                foreach (System.ComponentModel.Design.IDesignerHost otherHost in designerHost.Keys)
                {
                    // A host whose root designer is not an IRootDesigner is skipped.
                    System.ComponentModel.Design.IRootDesigner rootDesigner = otherHost.GetDesigner(otherHost.RootComponent) as System.ComponentModel.Design.IRootDesigner;
                    if (rootDesigner == null)
                    {
                        continue;
                    }
                    Control view = rootDesigner.GetView(System.ComponentModel.Design.ViewTechnology.WindowsForms) as Control;
                    if (view != null && view.Visible)
                    {
                        visibleDesignerFound = true;
                        break;
                    }
                }
                if (!visibleDesignerFound)
                {
                    this.ReportExplorerControl.Report = null;
                    ActiveComponent = null;
                }
                return;
            }
            this.ReportExplorerControl.Report = null;
            ActiveComponent = null;
        }

        /// <summary>
        /// LoadComplete repeats the Activated logic, so a host that finishes loading becomes the
        /// current one.
        /// </summary>
        private void host_LoadComplete(object sender, EventArgs e)
        {
            System.ComponentModel.Design.IDesignerHost host = sender as System.ComponentModel.Design.IDesignerHost;
            if (host == null)
            {
                return;
            }
            System.ComponentModel.IComponent rootComponent = host.RootComponent;
            if (rootComponent == null)
            {
                return;
            }
            ActiveComponent = rootComponent;
            if (this.ReportExplorerControl != null)
            {
                this.ReportExplorerControl.Report = rootComponent as ActiveReport3;
            }
        }

        /// <summary>
        /// Loads a string resource through the shell's resource manager, using the package's GUID
        /// from its Guid attribute. A failing HRESULT becomes an exception, and a missing resource
        /// manager throws InvalidOperationException.
        /// </summary>
        internal string GetResourceString(string resourceName)
        {
            string resourceValue;
            IVsResourceManager resourceManager = (IVsResourceManager)GetService(typeof(SVsResourceManager));
            if (resourceManager == null)
            {
                throw new InvalidOperationException("VsPkg.cs in package; Could not get SVsResourceManager service. Make sure the package is Sited before calling this method");
            }
            Guid packageGuid = GetType().GUID;
            int hr = resourceManager.LoadResourceString(ref packageGuid, -1, resourceName, out resourceValue);
            Microsoft.VisualStudio.ErrorHandler.ThrowOnFailure(hr);
            return resourceValue;
        }

        /// <summary>
        /// Finds, or creates because the third argument is true, instance 0 of the explorer tool
        /// window and caches its frame. It then binds the pane's ReportExplorerControl to the
        /// current report and shows the frame; a missing frame or control throws.
        /// </summary>
        private void OnShowToolWindow(object sender, EventArgs e)
        {
            ToolWindowPane window = FindToolWindow(typeof(ReportToolWindowPane), 0, true);
            if (window != null && window.Frame != null)
            {
                windowFrame = (IVsWindowFrame)window.Frame;
            }
            if (windowFrame == null)
            {
                throw new Exception("Failed to create tool");
            }
            ReportToolWindowPane reportPane = (ReportToolWindowPane)window;
            reportExplorerControl = reportPane.ReportExplorerControl;
            if (reportExplorerControl == null)
            {
                throw new Exception("Failed to Create ReportExplorer!");
            }
            reportExplorerControl.Report = report;
            Microsoft.VisualStudio.ErrorHandler.ThrowOnFailure(windowFrame.Show());
        }

        /// <summary>
        /// IsVisible returns 0 (S_OK) when the frame is visible, so a visible window is hidden.
        /// Otherwise the show path runs, which also creates the window on first use.
        /// </summary>
        private void OnToogleToolWindow(object sender, EventArgs e)
        {
            if (windowFrame != null && windowFrame.IsVisible() == 0)
            {
                windowFrame.Hide();
                return;
            }
            OnShowToolWindow(sender, e);
        }

        /// <summary>
        /// Runs the report converter with the IDE automation object and the UI service, and does
        /// nothing if either service is unavailable.
        /// </summary>
        private void OnConvertReport(object sender, EventArgs e)
        {
            DTE dte = GetService(typeof(DTE)) as DTE;
            if (dte == null)
            {
                return;
            }
            IUIService uiService = GetService(typeof(IUIService)) as IUIService;
            if (uiService == null)
            {
                return;
            }
            DataDynamics.ActiveReports.Converter.ARReportConverter converter = new DataDynamics.ActiveReports.Converter.ARReportConverter(dte, uiService);
            converter.RunConverter();
            converter.Dispose();
        }

        /// <summary>
        /// Main handler of the font name combo. A non-null InValue is the user's selection and is
        /// applied only when it differs from the last known font. A non-zero OutValue asks for the
        /// current value, which is read back from the designer and written into the caller's
        /// VARIANT.
        /// </summary>
        private void OnFontCombo(object sender, EventArgs e)
        {
            OleMenuCmdEventArgs args = e as OleMenuCmdEventArgs;
            if (e == null || ReportDesigner == null)
            {
                return;
            }
            if (args.InValue != null)
            {
                string newValue = args.InValue as string;
                if (newValue != null && newValue != selectedFontName)
                {
                    selectedFontName = newValue;
                    ReportDesigner.SetSelFontName(selectedFontName);
                }
            }
            if (args.OutValue != IntPtr.Zero)
            {
                selectedFontName = ReportDesigner.GetSelFontName();
                System.Runtime.InteropServices.Marshal.GetNativeVariantForObject(selectedFontName, args.OutValue);
            }
            System.Diagnostics.Trace.WriteLine("in OnFontCombo");
        }

        /// <summary>
        /// Enables the combo from the designer's font tools flag. With no designer the previous
        /// Enabled state stays, and that state is false until a designer has enabled it.
        /// </summary>
        private void OnFontComboQueryStatus(object sender, EventArgs e)
        {
            OleMenuCommand command = (OleMenuCommand)sender;
            if (ReportDesigner == null)
            {
                return;
            }
            command.Enabled = ReportDesigner.FontToolsEnabled;
        }

        /// <summary>
        /// Fill handler: writes the full font name list into OutValue as the array the shell shows
        /// as dropdown items. Nothing is written when the designer returns null.
        /// </summary>
        private void OnFontComboFill(object sender, EventArgs e)
        {
            OleMenuCmdEventArgs args = e as OleMenuCmdEventArgs;
            if (e == null || ReportDesigner == null)
            {
                return;
            }
            string[] fontNames = ReportDesigner.GetAllFontsName();
            if (fontNames != null)
            {
                System.Runtime.InteropServices.Marshal.GetNativeVariantForObject(fontNames, args.OutValue);
            }
        }

        /// <summary>
        /// Same exchange as OnFontCombo, applied to the font size text.
        /// </summary>
        private void OnSizeCombo(object sender, EventArgs e)
        {
            OleMenuCmdEventArgs args = e as OleMenuCmdEventArgs;
            if (e == null || ReportDesigner == null)
            {
                return;
            }
            if (args.InValue != null)
            {
                string newValue = args.InValue as string;
                if (newValue != null && newValue != selectedFontSize)
                {
                    selectedFontSize = newValue;
                    ReportDesigner.SetSelFontSize(selectedFontSize);
                }
            }
            if (args.OutValue != IntPtr.Zero)
            {
                selectedFontSize = ReportDesigner.GetSelFontSize();
                System.Runtime.InteropServices.Marshal.GetNativeVariantForObject(selectedFontSize, args.OutValue);
            }
            System.Diagnostics.Trace.WriteLine("in OnSizeCombo");
        }

        /// <summary>
        /// Also keyed on FontToolsEnabled, so the size and font combos are enabled together.
        /// </summary>
        private void OnSizeComboQueryStatus(object sender, EventArgs e)
        {
            OleMenuCommand command = (OleMenuCommand)sender;
            if (ReportDesigner == null)
            {
                return;
            }
            command.Enabled = ReportDesigner.FontToolsEnabled;
        }

        /// <summary>
        /// Supplies the size dropdown items from the designer; nothing is written when it returns
        /// null.
        /// </summary>
        private void OnSizeComboFill(object sender, EventArgs e)
        {
            OleMenuCmdEventArgs args = e as OleMenuCmdEventArgs;
            if (e == null || ReportDesigner == null)
            {
                return;
            }
            string[] fontSizes = ReportDesigner.GetAllFontsSize();
            if (fontSizes != null)
            {
                System.Runtime.InteropServices.Marshal.GetNativeVariantForObject(fontSizes, args.OutValue);
            }
        }

        /// <summary>
        /// Same exchange as OnFontCombo, applied to the selection's style class name.
        /// </summary>
        private void OnStyleCombo(object sender, EventArgs e)
        {
            OleMenuCmdEventArgs args = e as OleMenuCmdEventArgs;
            if (e == null || ReportDesigner == null)
            {
                return;
            }
            if (args.InValue != null)
            {
                string newValue = args.InValue as string;
                if (newValue != null && newValue != selectedStyle)
                {
                    selectedStyle = newValue;
                    ReportDesigner.SetSelClassName(selectedStyle);
                }
            }
            if (args.OutValue != IntPtr.Zero)
            {
                selectedStyle = ReportDesigner.GetSelClassName();
                System.Runtime.InteropServices.Marshal.GetNativeVariantForObject(selectedStyle, args.OutValue);
            }
            System.Diagnostics.Trace.WriteLine("in OnStyleCombo");
        }

        /// <summary>
        /// Enabled from StyleClassNameEnabled rather than from the font tools flag.
        /// </summary>
        private void OnStyleComboQueryStatus(object sender, EventArgs e)
        {
            OleMenuCommand command = (OleMenuCommand)sender;
            if (ReportDesigner == null)
            {
                return;
            }
            command.Enabled = ReportDesigner.StyleClassNameEnabled;
        }

        /// <summary>
        /// Supplies the style class names as dropdown items.
        /// </summary>
        private void OnStyleComboFill(object sender, EventArgs e)
        {
            OleMenuCmdEventArgs args = e as OleMenuCmdEventArgs;
            if (e == null || ReportDesigner == null)
            {
                return;
            }
            string[] classNames = ReportDesigner.GetClassNames();
            if (classNames != null)
            {
                System.Runtime.InteropServices.Marshal.GetNativeVariantForObject(classNames, args.OutValue);
            }
        }

        /// <summary>
        /// Supplies the designer's zoom levels as dropdown items.
        /// </summary>
        private void OnZoomComboFill(object sender, EventArgs e)
        {
            OleMenuCmdEventArgs args = e as OleMenuCmdEventArgs;
            if (args == null || ReportDesigner == null)
            {
                return;
            }
            string[] zoomLevels = ReportDesigner.ZoomLevels;
            if (zoomLevels != null)
            {
                System.Runtime.InteropServices.Marshal.GetNativeVariantForObject(zoomLevels, args.OutValue);
            }
        }

        /// <summary>
        /// Same exchange as OnFontCombo, applied to the zoom level.
        /// </summary>
        private void OnZoomCombo(object sender, EventArgs e)
        {
            OleMenuCmdEventArgs args = e as OleMenuCmdEventArgs;
            if (args == null || ReportDesigner == null)
            {
                return;
            }
            if (args.InValue != null)
            {
                string newValue = args.InValue as string;
                if (newValue != null && newValue != selectedZoomLevel)
                {
                    selectedZoomLevel = newValue;
                    ReportDesigner.SetSelZoomLevel(selectedZoomLevel);
                }
            }
            if (args.OutValue != IntPtr.Zero)
            {
                selectedZoomLevel = ReportDesigner.GetSelZoomLevel();
                System.Runtime.InteropServices.Marshal.GetNativeVariantForObject(selectedZoomLevel, args.OutValue);
            }
            System.Diagnostics.Trace.WriteLine("in OnStyleCombo");
        }

        /// <summary>
        /// The zoom combo is enabled only while the designer reports its designer tab as active.
        /// </summary>
        private void OnZoomComboBeforeQueryStatus(object sender, EventArgs e)
        {
            OleMenuCommand command = (OleMenuCommand)sender;
            if (ReportDesigner == null)
            {
                return;
            }
            command.Enabled = ReportDesigner.DesignerTabActive;
        }

        /// <summary>
        /// Creates instance 0 of the explorer tool window during Initialize, but only once the
        /// shell has a dialog owner window handle. Any exception is swallowed so package
        /// initialization continues.
        /// </summary>
        private void CreateReportExplorerTool()
        {
            try
            {
                IVsUIShell uiShell = GetService(typeof(SVsUIShell)) as IVsUIShell;
                if (uiShell == null)
                {
                    System.Diagnostics.Trace.WriteLine("CreateReportExplorerTool: Error creating tool window: IVsuiShell is null");
                    return;
                }
                IntPtr ownerHwnd = IntPtr.Zero;
                uiShell.GetDialogOwnerHwnd(out ownerHwnd);
                if (ownerHwnd == IntPtr.Zero)
                {
                    return;
                }
                CreateToolWindow(typeof(ReportToolWindowPane), 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resolves the designer lazily: a cached value is returned directly, otherwise it is
        /// looked up from activeComponent's site and cached. Null is returned when there is no
        /// sited component or no designer host, or when the designer is not a ReportDesigner; a
        /// null result is looked up again on the next call.
        /// </summary>
        internal ReportDesigner ReportDesigner
        {
            get
            {
                if (reportDesigner == null)
                {
                    if (activeComponent == null || activeComponent.Site == null)
                    {
                        return null;
                    }
                    System.ComponentModel.Design.IDesignerHost host = activeComponent.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;
                    if (host == null)
                    {
                        return null;
                    }
                    reportDesigner = host.GetDesigner(activeComponent) as ReportDesigner;
                }
                return reportDesigner;
            }
        }
    }
}

/*
 * Finds the .rpx report layout files in each project of the solution open in Visual Studio, wraps
 * each one in a Report object and shows them to the user in an RpxForm dialog for conversion.
 * RunConverter goes through the solution's projects one by one. For each project, OpenProject
 * fills the shared rpxFileList by recursing through the project items, shows the dialog, then
 * disposes and clears the reports. ModifyRpx works on that same list, so it only has reports to
 * process while the dialog is open. ChangeReferences swaps listed assembly references for files
 * under the install path, ModifyWebConfig updates the assemblies section of web.config, and the
 * static Convert converts a ready list without an instance.
 */
using System;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using EnvDTE;
using VSLangProj;


using DataDynamics.ActiveReports.Dialogs;
using DataDynamics.ActiveReports.Design;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel.Design.Serialization;
using DataDynamics.ActiveReports;

using Microsoft.Win32;

namespace DataDynamics.ActiveReports.Converter
{
    /// <summary>
    /// Needs a non-null DTE and UI service at construction and should be disposed afterwards so the
    /// cached RpxForm is released.
    /// </summary>
    public class ARReportConverter : IDisposable
    {

        private EnvDTE.DTE					dte;
        private IUIService			uiService;
        /// <summary>
        /// One empty container is created per converter and passed to every Report.GetReport call,
        /// so all reports of a run share it.
        /// </summary>
        private ServiceContainer	svc;
        private RpxForm				rpxForm;

        /// <summary>
        /// Holds the Report objects of the project currently being processed; it is created on
        /// first use in OpenProject and emptied between projects and after each dialog.
        /// </summary>
        private ArrayList			rpxFileList;
        private string				messageBoxCaption;

        /// <summary>
        /// The default is replaced in the constructor by the DTE's version string, which is then
        /// handed to every Report.
        /// </summary>
        private string				version = "7.1";



        /// <summary>
        /// Throws ArgumentNullException for a null dte or uiService, so later code can rely on both
        /// being set after construction.
        /// </summary>
        internal ARReportConverter(EnvDTE.DTE dte, IUIService uiService)
        {
            if(dte == null)
            {
                throw new ArgumentNullException("dte");
            }

            if(uiService == null)
            {
                throw new ArgumentNullException("uiService");
            }

            this.svc			= new ServiceContainer();

            this.dte			= dte;
            this.uiService		= uiService;

            this.version		= this.dte.Version;

            // The caption is looked up through Globals.GetString, with the English text as the
            // second argument, and is reused by every message box this class shows.
            this.messageBoxCaption = DataDynamics.ActiveReports.Package.Globals.GetString("ARCONVERTER", "ActiveReports Report Converter");
        }

        /// <summary>
        /// Disposes only the dialog form and drops the other references. The Report objects
        /// themselves are disposed in OpenProject, so here the list is only cleared.
        /// </summary>
        public void Dispose()
        {
            if(this.rpxForm != null)
            {
                rpxForm.Dispose();
            }

            this.dte			= null;
            this.svc			= null;
            this.dte			= null;
            this.uiService		= null;

            this.version		= null;
            this.messageBoxCaption = null;
            if(this.rpxFileList != null)
            {
                this.rpxFileList.Clear();
                this.rpxFileList = null;
            }
        }



        /// <summary>
        /// Entry point. It shows the wait cursor while projects are enumerated and restores the
        /// previous cursor in the finally block, even after an early return or an exception.
        /// </summary>
        internal void RunConverter()
        {
            System.Windows.Forms.Cursor cur = System.Windows.Forms.Cursor.Current;
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				Projects projects = dte.Solution.Projects;

                // A solution with no projects gets a message and nothing else runs.
                if(projects==null || projects.Count<1)
				{
                    this.uiService.ShowMessage(DataDynamics.ActiveReports.Package.Globals.GetString("CONVERTERNOSOLUTION", "There are no projects in the solution."), this.messageBoxCaption);
					return;
				}

                OpenProjects(projects);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = cur;
            }
        }



        /// <summary>
        /// Calls OpenProject once per project, so the user sees one dialog per project that has
        /// reports. The result of OpenProject is ignored and this method returns true in every
        /// case.
        /// </summary>
        private bool OpenProjects(EnvDTE.Projects projects)
        {
            foreach(Project proj in projects)
			{
                ProjectItems projItems = proj.ProjectItems;
                // Projects without an item collection are skipped; the project to open is reached
                // through the items' ContainingProject.
                if(projItems != null && projItems.ContainingProject != null)
                {
                    OpenProject(projItems.ContainingProject);
                }
            }

            return true;
        }



        /// <summary>
        /// Walks one level of project items and adds a Report for every .rpx file found, recursing
        /// into child items so that nested files are collected too.
        /// </summary>
        private void OpenProjectItems(EnvDTE.ProjectItems projectItems )
        {
            foreach(ProjectItem projItem in projectItems)
			{
                if(projItem.Properties != null)
                {
                    Properties props = projItem.Properties;
                    if(props != null)
                    {
                        string filename = projItem.get_FileNames(0);

                        // Items of either of the two kinds compared here have their own children
                        // scanned first, before the item's own file name is checked.
                        if (projItem.Kind == "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}" || projItem.Kind == "{6BB5F8F0-4483-11D3-8BCF-00C04F8EC28C}")
                        {
                            this.OpenProjectItems( projItem.ProjectItems );
						}

                        // ToUpper makes the extension check case-insensitive, so "Report1.RPX" and
                        // "report1.rpx" both match.
                        if(filename.ToUpper().EndsWith(".RPX"))
                        {
                            // Only for a containing project of this one kind is a companion item
                            // looked for and passed to the four-argument GetReport overload; other
                            // projects use the overload without it.
                            if(projItem.ContainingProject != null
                                && (projItem.ContainingProject.Kind.ToUpper().CompareTo("{E24C65DC-7377-472B-9ABA-BC803B73C61A}") == 0) )
                            {
                                ProjectItem refReportLayoutItem = null;

                                // Searches siblings at the same level for a different file whose
                                // name begins with the .rpx path, for example "Report1.rpx.cs" for
                                // "Report1.rpx". The first match wins, and refReportLayoutItem
                                // stays null when none is found.
                                foreach(ProjectItem projItemRpx in projectItems)
                                {
                                    string checkfilename = projItemRpx.get_FileNames(0);
                                    if(projItemRpx!=null && projItemRpx!=projItem && checkfilename!=filename && checkfilename.StartsWith(filename))
                                    {
                                        refReportLayoutItem = projItemRpx;
                                        break;
                                    }
                                }

                                rpxFileList.Add(Report.GetReport(filename, projItem, refReportLayoutItem, this.version, this.svc,this.uiService));
                            }
                            else
                            {
                                rpxFileList.Add(Report.GetReport(filename, projItem, this.version, this.svc,this.uiService));
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Reuses one list for every project, so anything left over from a previous project is
        /// cleared before the items are scanned.
        /// </summary>
        private bool OpenProject(EnvDTE.Project project)
        {
            if(rpxFileList==null)
            {
                rpxFileList = new ArrayList();
            }
            else
            {
                rpxFileList.Clear();
            }

            OpenProjectItems(project.ProjectItems);

            // Returns false and tells the user, naming the project, when no .rpx file was found,
            // so no dialog is shown for that project.
            if(rpxFileList.Count == 0)
            {
                if(uiService != null)
                {
                    uiService.ShowMessage(string.Format(DataDynamics.ActiveReports.Package.Globals.GetString("CONVERTERNORPXFILES", "There are no rpx files found in {0} project."), project.Name), messageBoxCaption);
                }

                return false;
            }

            // The form is created once and reused for later projects; only its Reports and Project
            // are replaced.
            if(rpxForm == null)
            {
                rpxForm = new RpxForm(this);
            }

            rpxForm.Reports = rpxFileList;
            rpxForm.Project = project;
           
            // ShowDialog blocks until the user closes the form, so the reports stay alive for the
            // whole time the dialog is open.
            this.uiService.ShowDialog(this.rpxForm);

            // After the dialog closes, every Report is disposed and the list is emptied, and the
            // form's Project is reset so it holds no project between runs.
            foreach(Report rpx in rpxFileList)
            {
                rpx.Dispose();
            }

            this.rpxFileList.Clear();

            this.rpxForm.Project = null;

            return true;
        }





        /// <summary>
        /// Looks up the install path in the local machine registry and returns without changes if
        /// the key, its InstallPath value, the project or its reference collection is missing.
        /// </summary>
        internal void ChangeReferences(VSLangProj.VSProject project)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Data Dynamics\\ActiveReports for .Net 3.0");

            if(key==null)
            {
                return;
            }

            string installpath = key.GetValue("InstallPath") as string;
            if(installpath == null)
            {
                return;
            }

            if(project == null)
            {
                return;
            }

            VSLangProj.References references = project.References;
            if(references == null)
            {
                return;
            }

            ArrayList oldreflist = new ArrayList();
            StringCollection newreflist = new StringCollection();

            // Each reference is compared with CompareTo against a fixed set of names and mapped to
            // a file name. For example, "ActiveReports.Viewer" becomes
            // "ActiveReports.Viewer3.dll". Names not in the set are left alone.
            foreach(VSLangProj.Reference reference in references)
            {
                VSLangProj.Reference refer = reference as VSLangProj.Reference;
                if(refer != null)
                {
                    if(refer.Name.CompareTo("ActiveReports")==0)
                    {
                        oldreflist.Add(refer);
                        newreflist.Add("ActiveReports3.dll");
                        continue;
                    }

                    if(refer.Name.CompareTo("ActiveReports.Viewer")==0)
                    {
                        oldreflist.Add(refer);
                        newreflist.Add("ActiveReports.Viewer3.dll");
                        continue;
                    }

                    if(refer.Name.CompareTo("ActiveReports.Chart")==0)
                    {
                        oldreflist.Add(refer);
                        newreflist.Add("ActiveReports.Chart.dll");
                        continue;
                    }

                    if(refer.Name.CompareTo("ActiveReports.Interop")==0)
                    {
                        oldreflist.Add(refer);
                        newreflist.Add("ActiveReports.Interop.dll");
                        continue;
                    }
                    
                    if(refer.Name.CompareTo("ActiveReports.PdfExport")==0)
                    {
                        oldreflist.Add(refer);
                        newreflist.Add("ActiveReports.PdfExport.dll");
                        continue;
                    }

                    if(refer.Name.CompareTo("ActiveReports.HtmlExport")==0)
                    {
                        oldreflist.Add(refer);
                        newreflist.Add("ActiveReports.HtmlExport.dll");
                        continue;
                    }

                    if(refer.Name.CompareTo("ActiveReports.RtfExport")==0)
                    {
                        oldreflist.Add(refer);
                        newreflist.Add("ActiveReports.RtfExport.dll");
                        continue;
                    }

                    if(refer.Name.CompareTo("ActiveReports.TextExport")==0)
                    {
                        oldreflist.Add(refer);
                        newreflist.Add("ActiveReports.TextExport.dll");
                        continue;
                    }

                    if(refer.Name.CompareTo("ActiveReports.TiffExport")==0)
                    {
                        oldreflist.Add(refer);
                        newreflist.Add("ActiveReports.TiffExport.dll");
                        continue;
                    }

                    if(refer.Name.CompareTo("ActiveReports.XlsExport")==0)
                    {
                        oldreflist.Add(refer);
                        newreflist.Add("ActiveReports.XlsExport.dll");
                        continue;
                    }
                }
            }

            {
                // Matching references are collected during the loop and removed only afterwards,
                // so the reference collection is not changed while it is still being enumerated.
                int cnt = oldreflist.Count;
                for(int i = 0; i < cnt; i ++)
                {
                    VSLangProj.Reference refer = oldreflist[i] as VSLangProj.Reference;
                    if(refer != null)
                    {
                        refer.Remove();
                    }
                }
            }


            foreach(string newasm in newreflist)
            {
                // The new path is the install path, a directory separator and the mapped file
                // name, for example installpath + '\' + "ActiveReports3.dll".
                references.Add(installpath + Path.DirectorySeparatorChar + newasm);
            }

            oldreflist.Clear();
            newreflist.Clear();
        }



        /// <summary>
        /// Finds web.config in the project. If it is missing, the file is created from the Visual
        /// Studio web config item template, using the 8.0 registry key and falling back to 9.0. If
        /// neither key exists, no file is created.
        /// </summary>
        internal void ModifyWebConfig(Project project)
        {
             //Get the web.config file.
            ProjectItem projItem = DTEHelper.GetProjectItem(project.ProjectItems , "web.config");
            if(projItem ==null)
            {
                RegistryKey keyVS2005 = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\8.0");
                
                if (keyVS2005 == null)
                    keyVS2005 = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\9.0");

                if (keyVS2005 != null)
                {
                    string installationDir = keyVS2005.GetValue("InstallDir") as string;
                    string templateFile = string.Empty;

                    switch (project.CodeModel.Language)
                    {
                        case CodeModelLanguageConstants.vsCMLanguageCSharp:
                            // The template path joins InstallDir, the language folder and the
                            // current culture's LCID. For LCID 1033 and C# this gives InstallDir +
                            // "ItemTemplatesCache\Web\CSharp\1033\WebConfig.zip\WebConfig.vstemplate".
                            templateFile = installationDir + "ItemTemplatesCache\\Web\\CSharp\\"
                                + System.Globalization.CultureInfo.CurrentCulture.LCID.ToString()
                                + "\\WebConfig.zip\\WebConfig.vstemplate";
                            break;
                        case CodeModelLanguageConstants.vsCMLanguageVB:
                            templateFile = installationDir + "ItemTemplatesCache\\Web\\VisualBasic\\"
                                + System.Globalization.CultureInfo.CurrentCulture.LCID.ToString()
                                + "\\WebConfig.zip\\WebConfig.vstemplate";
                            break;
                        default:
                            // Only C# and Visual Basic projects are handled; any other code model
                            // language throws.
                            throw new ApplicationException("Language currently not supported.");
                    }

                    projItem = project.ProjectItems.AddFromTemplate(templateFile, "web.config");
                }
            }

            string path = string.Empty;
            string version = string.Empty;

            if(projItem != null)
            {
                path = projItem.get_FileNames(0);
                // The version written into every assembly entry is the version of the assembly
                // running this code.
                version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }

            // Both values are set together, so this throws exactly when no web.config was found or
            // created.
            if(path == string.Empty && version == string.Empty)
            {
                throw new ApplicationException("Couldn't find or create the web.config file.");
            }

            bool written = false;

            //Start to work on the file.
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver, Load does not fetch external resources such as DTDs referenced by
            // the file.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);

            //Check or add assemblies.
            System.Xml.XmlNamespaceManager xmlNsManager = null;

            // When the root element has a default namespace, unprefixed XPath names would not
            // match its elements, so that namespace is bound to the prefix "bs" and used in the
            // queries.
            bool bHasDefaultNS = false;
            string uri = xmlDoc.DocumentElement.NamespaceURI;
            if (uri != string.Empty)
            {
                bHasDefaultNS = true;
                xmlNsManager = new System.Xml.XmlNamespaceManager(xmlDoc.NameTable);
                xmlNsManager.AddNamespace("bs", uri);
            }

            string[] assemblies =  {"ActiveReports3", "ActiveReports.Viewer3", "ActiveReports.Design3", "ActiveReports.HtmlExport", "ActiveReports.PdfExport", "ActiveReports.RtfExport", 
                                       "ActiveReports.TiffExport", "ActiveReports.TextExport", "ActiveReports.XlsExport", "ActiveReports.Chart", "ActiveReports.Web"};

            // Parallel to assemblies by index: the first three entries give older names whose
            // entries are rewritten to the matching new name.
            string[] v2Assemblies = { "ActiveReports", "ActiveReports.Viewer", "ActiveReports.Design2", null, null, null, null, null, null, null, null };

            System.Xml.XmlNode xmlNode = null;
            if (bHasDefaultNS)
                xmlNode = xmlDoc.SelectSingleNode("//bs:system.web/bs:compilation/bs:assemblies", xmlNsManager);
            else
                xmlNode = xmlDoc.SelectSingleNode("//system.web/compilation/assemblies", xmlNsManager);
            
            if(xmlNode != null)
            {
                int nLen = assemblies.Length;
                bool[] bFound = new bool[nLen];

                System.Xml.XmlNodeList xmlChild = xmlNode.ChildNodes;
                foreach(System.Xml.XmlNode node in xmlChild)
                {
                    if (node is System.Xml.XmlComment)
                        continue;

                    System.Xml.XmlNode xmlAttr = node.Attributes.GetNamedItem("assembly", "");
                    if(xmlAttr != null)
                    {
                        for(int i = 0; i < nLen; i ++)
                        {
                            // The trailing comma keeps the match to the exact name. For example,
                            // "ActiveReports.Viewer,Version=..." does not start with
                            // "ActiveReports,", so it matches only at index 1 through the older
                            // name.
                            if(xmlAttr.Value.StartsWith(string.Format("{0},", assemblies[i])) || xmlAttr.Value.StartsWith(string.Format("{0},", v2Assemblies[i])))
                            {
                                bFound[i] = true;
                                // An entry that differs from the full expected string is rewritten
                                // to the current name and version, and written is set.
                                string expected = string.Format("{0},Version={1},Culture=neutral,PublicKeyToken=CC4967777C49A3FF", assemblies[i], version);
                                if(xmlAttr.Value != expected)
                                {
                                    xmlAttr.Value = expected;
                                    written = true;
                                    break;
                                }
                            }
                        }
                    }
                }
              
                // Only the first two assemblies are added when they are absent; the others are
                // only updated if they are already listed.
                nLen = 2;
                for(int i = 0; i < nLen; i ++)
                {
                    if(!bFound[i])
                    {
                        written = true;
                        // The new element takes the root's namespace so it stays in the same
                        // namespace as its parent; the attribute has no namespace.
                        System.Xml.XmlElement item = xmlDoc.CreateElement(string.Empty, "add", uri);
                        xmlNode.AppendChild(item);

                        System.Xml.XmlAttribute xmlAttr = xmlDoc.CreateAttribute(string.Empty, "assembly", string.Empty);
                        xmlAttr.Value = string.Format("{0},Version={1},Culture=neutral,PublicKeyToken=CC4967777C49A3FF", assemblies[i], version);
                        item.Attributes.Append(xmlAttr);
                    }
                }
            }
            else
            {
                // retrive system.web/compilation node
                if (bHasDefaultNS)
                    xmlNode = xmlDoc.SelectSingleNode("//bs:system.web/bs:compilation", xmlNsManager);
                else
                    xmlNode = xmlDoc.SelectSingleNode("//system.web/compilation", xmlNsManager);
                
                // With no assemblies element, one is created under compilation and given the first
                // two entries. If compilation is missing as well, the document is left unchanged.
                if (xmlNode != null)
                {
                    //Create assemblies node
                    System.Xml.XmlElement assembliesElement = xmlDoc.CreateElement(string.Empty, "assemblies", uri);
                    int nLen = 2;
                    xmlNode.AppendChild(assembliesElement);

                    for (int i = 0; i < nLen; i++)
                    {
                        written = true;

                        System.Xml.XmlElement item = xmlDoc.CreateElement(string.Empty, "add", uri);
                        assembliesElement.AppendChild(item);

                        System.Xml.XmlAttribute xmlAttr = xmlDoc.CreateAttribute(string.Empty, "assembly", string.Empty);
                        xmlAttr.Value = string.Format("{0},Version={1},Culture=neutral,PublicKeyToken=CC4967777C49A3FF", assemblies[i], version);
                        item.Attributes.Append(xmlAttr);
                    }
                }
            }
            
            // The file is saved only when an entry was added or rewritten, so an up-to-date
            // web.config is not touched.
            if(written)
            {
                xmlDoc.Save(path);
            }
        }



        /// <summary>
        /// Converts every Report in the current list and advances the progress bar once per report.
        /// </summary>
        internal void ModifyRpx(ProgressBar progressBar)
        {
            try
            {
                int cnt = rpxFileList.Count;

                for(int i = 0; i < cnt; i ++)
                {
                    Report report = rpxFileList[i] as Report;
                    if(report != null)
                    {
                        // The per-report try/catch shows a message naming the failed .rpx file and
                        // then continues with the next report, so one failure does not stop the
                        // batch.
                        try
                        {
                            report.Modify();
                        }
                        catch(Exception ex)
                        {
                            if(uiService != null)
                            {
                                uiService.ShowMessage(string.Format(DataDynamics.ActiveReports.Package.Globals.GetString("REPORTFAILEDTOCONVERT", "Exception thrown while converting {0} project {1}"), report.RpxFileName, ex.Message), this.messageBoxCaption);
                            }
                        }

                        progressBar.PerformStep();

                        // DoEvents lets the dialog repaint and show the progress bar between
                        // reports while conversion runs on the UI thread.
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
            }
            catch(Exception ex)
            {
                // The outer catch reports, with a generic message, anything thrown outside a
                // single report's conversion.
                if(uiService != null)
                {
                    uiService.ShowMessage(DataDynamics.ActiveReports.Package.Globals.GetString("REPORTFAILEDTOCONVERT", "Exception thrown while converting project: ") + ex.Message, this.messageBoxCaption);
                }
            }
        }


        /// <summary>
        /// Needs no converter instance and no Visual Studio objects; it calls ModifyNonVS on each
        /// report. A null or empty list does nothing.
        /// </summary>
        public static void Convert(ArrayList list)
        {
            if(list == null || list.Count < 1)
                return;

            // Every element is cast to Report by the foreach, so the list must contain only Report
            // objects.
            foreach(Report report in list)
            {
                try
                {
                    report.ModifyNonVS();
                }
                catch(Exception ex)
                {
                    // A failure is stored as the full exception text on the report and the loop
                    // goes on, so callers must check each report's Error afterwards.
                    report.Error = ex.ToString();
                }
            }
        }
    }
}

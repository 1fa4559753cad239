using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Resources;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.XPath;

namespace DataDynamics.ActiveReports.Wizards
{
    [ToolboxItem(false)]
    [Guid("79F68FFD-2634-44ab-9A59-002E9323440E")]
    public partial class TaskPane : UserControl, IARTaskPane, IPlugInHost
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label hLine1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label btnLabelBlankReport;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ImageList imgPlugIns;
        private EnvDTE.DTE env = null;
        /// <summary>
        /// These are the next free vertical positions for the import and wizard link lists.
        /// GetPlugIns resets them before laying out, and each row adds 24 pixels.
        /// </summary>
        private int heightOffsetImport = 80;
        private int heightOffsetWizard = 46;

        public TaskPane()
        {
            InitializeComponent();
            int offset = 10;
            // This darkens the default background. R and G lose 12 and 11, and B loses 10. A
            // channel at or below the threshold goes to 0, so the value never becomes negative.
            // For example, 240 becomes 228.
            this.BackColor = Color.FromArgb((this.BackColor.R > offset - 2 ? this.BackColor.R - offset - 2 : 0), (this.BackColor.G > offset - 1 ? this.BackColor.G - offset - 1 : 0), (this.BackColor.B > offset ? this.BackColor.B - offset : 0));
        }

        public object Envr
        {
            get { return env; }
        }

        /// <summary>
        /// The blank-report link stays disabled until the host supplies the IDE object. A value
        /// that is not an EnvDTE.DTE leaves env null.
        /// </summary>
        void IARTaskPane.SetDTE(object dte)
        {
            this.env = dte as EnvDTE.DTE;
            btnLabelBlankReport.Enabled = true;
            
        }

        private void OnSolutionOpened()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private void btn_MouseEnter(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Label label = sender as System.Windows.Forms.Label;
            if (label != null)
            {
                // This creates a new Font on every hover instead of caching one. The style is
                // toggled with bit operations so that existing bold or italic styles are kept.
                label.Font = new Font(label.Font, label.Font.Style | System.Drawing.FontStyle.Underline);
                label.Cursor = Cursors.Hand;
            }
        }

        private void btn_MouseLeave(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Label label = sender as System.Windows.Forms.Label;
            if (label != null)
            {
                label.Font = new Font(label.Font, label.Font.Style & ~System.Drawing.FontStyle.Underline);
                label.Cursor = Cursors.Arrow;
            }
        }

        private void btnLabelBlankReport_Click(object sender, System.EventArgs e)
        {

            if (!CheckForActiveProject(env))
            {
                MessageBox.Show("Please Select a Project from the Solution");
                return;
            }

            if (env != null)
            {
                try
                {
                    // env.Version parses as a number such as "8.0". float.Parse uses the invariant
                    // culture, so the period is always the decimal separator, and a parse failure is
                    // shown in the catch below.
                    float version = float.Parse(env.Version, System.Globalization.CultureInfo.InvariantCulture);
                    // Versions below 8 can use the named item template directly. 8.0 and later
                    // build a template path from the IDE install folder instead.
                    if (version < 8.0 )
                    {
                        env.ItemOperations.AddNewItem(@"Local Project Items\ActiveReports File", string.Empty);
                    }
                    else
                    {
                        Array activeProjects = env.ActiveSolutionProjects as Array;
                        if (activeProjects != null)
                        {
                            // Only the first selected project receives the new report.
                            EnvDTE.Project project = activeProjects.GetValue(0) as EnvDTE.Project;
                            if (project != null)
                            {
                                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\8.0");
                                if (regKey == null)
                                    throw new ApplicationException("Could not find Visual Studio 2005 in the registry");

                                string installDir = regKey.GetValue("InstallDir") as string;
                                if (installDir == null)
                                    throw new ApplicationException("Could not find Visual Studio 2005 install director in the registry");


                                string template;
                                string uName = project.UniqueName;
                                // This assumes the project's unique name is at least 6 characters
                                // long, otherwise Substring throws. Any project that is not vbproj
                                // gets the C# template.
                                if (uName.Substring(uName.Length - 6, 6) == "vbproj" )
                                {
                                    template = string.Format(@"{0}ItemTemplatesCache\VisualBasic\1033\ActiveReports.zip\ActiveReports.vstemplate", installDir);
                                }
                                else
                                {
                                    template = string.Format(@"{0}ItemTemplatesCache\CSharp\1033\ActiveReports.zip\ActiveReports.vstemplate", installDir);
                                }

                                VSLangProj.VSProject vsProj = project.Object as VSLangProj.VSProject;
                                // This yields a file name in the project that is not already
                                // taken, derived from "ActiveReports" with the rpx extension.
                                string uniqueName = vsProj.GetUniqueFilename(project, "ActiveReports", "rpx");
                                project.ProjectItems.AddFromTemplate(template, uniqueName);
                            }
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "ActiveReports Wizards");
                }
                
            }

        }

        [ComVisible(false)]
        object IPlugInHost.CurrentReport()
        {
            return null;

        }

        [ComVisible(false)]
        object IPlugInHost.NewReport(string ReportName)
        {
            int counter;

            string strExtension;

            // The name is cleaned so it is usable as a file and type name. The first attempt is
            // the bare name, and later attempts append 1, 2, 3 and so on. For example, "My Report"
            // is tried first as "MyReport", then "MyReport1".
            string reportName = RemovePeriods(RemoveSpaces(ReportName));
            bool loop = true;

            // Setup a place to hold the project item that is opened.
            EnvDTE.ProjectItem theItem = null;

            // Start a counter.
            counter = 1;
            // This repeats until openProject creates an item, at most once more than the project
            // has items (each item takes one name), so it ends if creation keeps returning null.
            int limit = ProjectItemCount(env) + 1;
            while (loop && counter <= limit)
            {
                // Pass our report name to the openProject function, which is
                // used to test our report name for availability and then
                // open or create the report once the names been determined
                // to follow the standard.
                EnvDTE.ProjectItem item = openProject(env, reportName);

                if (item == null)
                {
                    // The cleaners run in the reverse order from the first attempt. Both only
                    // remove characters or prefix "x", so the result is the same.
                    reportName = RemoveSpaces(RemovePeriods(ReportName.ToString())) + counter.ToString();
                }
                else
                {
                    theItem = item;
                    loop = false;
                }

                // Increment the counter
                counter++;
            }

            if (theItem != null)
            {             

                //            Get the reports extension
                strExtension = System.IO.Path.GetExtension(theItem.Name);

                // Test to see if the report we want is an opened rpx report.
                if (strExtension != ".rpx")
                {
                    // If we don't have a rpx, then we need to find one.
                    // Create a new name for the report
                    // Removed the old report name.
                    string itemPath = System.IO.Path.GetFileNameWithoutExtension(theItem.Name) + ".rpx";

                    // Get the report's parent project.
                    EnvDTE.Project theProject = theItem.ContainingProject;

                    // Search through the project for the report by name.
                    int i;
                    // ProjectItems is 1-based, and the loop leaves i at Count+1 when nothing
                    // matches.
                    for (i = 1; i <= theProject.ProjectItems.Count; i++)
                    {
                        // IF we found the right project item, then break out of the
                        // loop
                        if (theProject.ProjectItems.Item(i).Name == itemPath)
                        {
                            break;
                        }
                    }

                    // Test to see that we have a valid project item.  If not,
                    // the break out of this sub routine.
                    if (i > theProject.ProjectItems.Count)
                    {
                        throw new Exception("Item Not Found");
                    }

                    // Get the item from the project.
                    theItem = theProject.ProjectItems.Item(i);
                }

                // Try to get the designer and report objects so that we can serialize
                // them into a string to pass to the report writer.
                object report = null;

                try
                {
                    // The designer is obtained through the document's automation object. If the
                    // item has no open document or the cast fails, the null dereference lands in
                    // the catch.
                    Design.Designer writeDesigner = theItem.Document.Object("Document") as Design.Designer;
                    report = writeDesigner.Report;

                }
                catch (Exception eX)
                {
                    // The original exception is not kept as the inner exception.
                    throw new Exception("Creating Designer Failed");
                }
                return report;
            }
            else // For not found report, we need to activate the report wizard.
            {
               return null;
            }            
        }

        // This function, CheckForActiveProject, verifies that a project has been opened
        // and is active in the given IDE instance.
        private bool CheckForActiveProject(EnvDTE.DTE theIDEInstance)
        {

            // Ensure that there is an active project
            try
            {
                Array activeProjects = ((EnvDTE._DTE)theIDEInstance).ActiveSolutionProjects as Array;
                if (activeProjects.Length == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        // Counts the items of the first active project, or 0 when there is none.
        private int ProjectItemCount(EnvDTE.DTE theIDEInstance)
        {
            try
            {
                Array activeProjects = ((EnvDTE._DTE)theIDEInstance).ActiveSolutionProjects as Array;
                return ((EnvDTE.Project)activeProjects.GetValue(0)).ProjectItems.Count;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // The openProject function passes a name of a file and a instance of Visual Studio,
        // tries to open a specified project item (ie.  report).
        private EnvDTE.ProjectItem openProject(EnvDTE.DTE theIDEInstance, string reportName)
        {
            EnvDTE.Project theOpeningProject = null;
            // Check to see if the first project in the solution, is there one.
            // Not dealing with dependencies, yet.
            Array activeProjects = ((EnvDTE._DTE)theIDEInstance).ActiveSolutionProjects as Array;
            if (activeProjects != null)
            {
                // The cast throws if the first element is not a Project. This happens outside the
                // try below, so it reaches the caller.
                theOpeningProject = (EnvDTE.Project)(activeProjects.GetValue(0));
            }

            // Test to make sure we have one.  If not, then someone didn't have an
            // active project.
            if (theOpeningProject != null)
            {

                // Create a string to hold the item we just looked at.
                string strReportName = System.IO.Path.GetFileNameWithoutExtension(reportName);
                {
                    string itemPath;

                    // Count the items in the project.
                    int itemsCount = theOpeningProject.ProjectItems.Count;

                    // Now we have a count, loop through the project.
                    int i;
                    for (i = 1; i <= itemsCount; i++)
                    {
                        // Get the name of the ith project item
                        itemPath = theOpeningProject.ProjectItems.Item(i).Name;
                        // If we find the item...
                        if (System.IO.Path.GetFileNameWithoutExtension(itemPath) == strReportName)
                        {
                            // Return nothing because we found  a dependency.
                            return null;
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Please Select a Project from the Solution Explorer");
                {

                    // Without a project there is nowhere to add the report, so the operation stops here.
                    throw new InvalidOperationException("Please Select a Project from the Solution Explorer");
                }
            }

            try 
            {
                float version = float.Parse(theIDEInstance.Version, System.Globalization.CultureInfo.InvariantCulture);
                if (version < 8.0)
                {
                    theIDEInstance.ItemOperations.AddNewItem(@"Local Project Items\ActiveReports File", reportName);
                }
                else
                {
                    EnvDTE.ProjectItem reportItem;
                    string uName = theOpeningProject.UniqueName;

                    Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\8.0");
                    if (regKey != null)
                    {
                        string installDir = regKey.GetValue("InstallDir") as string;

                        // The rpx extension is added only on this path. The version-below-8 path
                        // receives the name without it.
                        reportName = string.Format("{0}.rpx", reportName);
                        string template;
                        if (uName.Substring(uName.Length -6, 6) == "vbproj")
                        {
                            template = string.Format(@"{0}ItemTemplatesCache\VisualBasic\1033\ActiveReports.zip\ActiveReports.vstemplate", installDir);
                        }
                        else
                        {
                            template = string.Format(@"{0}ItemTemplatesCache\CSharp\1033\ActiveReports.zip\ActiveReports.vstemplate", installDir);
                        }
                        reportItem = theOpeningProject.ProjectItems.AddFromTemplate(template, reportName);
                        if (reportItem != null)
                        {
                            // This assignment has no effect on the caller, because reportName is a
                            // local copy.
                            reportName = reportItem.Name;
                            return reportItem;
                        }
                    }
                    else
                    {
                        throw new ApplicationException("Could not find Visual Studio 2005 in the registry");
                    }
                } 

                // For VS 2005 81, adding a new report doesn't update the project item list on a solution open scenario.
                // Need to use a recursive function to look through report list for the correct report.
                return FindProjectItem(theOpeningProject.ProjectItems, reportName);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Visual Studio 2005 has a known issue that a item template cannot be created until is has been loaded by the add new item dialog.", e);
            }
        }
        
        // Finds the first item in the given set of project items that matches a report's name.
        private EnvDTE.ProjectItem FindProjectItem(EnvDTE.ProjectItems items, string reportName)
        {
            int counter = 0;

            // For every item..
            for (counter = 1; counter <= items.Count; counter ++)
            {
                // If we find a match, return the item.
                if (System.IO.Path.GetFileNameWithoutExtension(items.Item(counter).Name) == System.IO.Path.GetFileNameWithoutExtension(reportName))
                    return items.Item(counter);
                
                // Otherwise, recurse into the sub items.
                if (items.Item(counter).ProjectItems.Count > 0)
                {
                    EnvDTE.ProjectItem subItem = FindProjectItem(items.Item(counter).ProjectItems, reportName);
                    // If we find a match, return the item.
                    if (subItem != null)
                        return subItem;
                }
            }

            // Return null for a failure to find a report.
            return null;
        }

        /// <summary>
        /// Removes every space. The index steps back after each removal so the character that
        /// shifted into place is examined too. A null name throws.
        /// </summary>
        private string RemoveSpaces(string Name)
        {
            int i;
            try
            {
                for (i = 0; i < Name.Length; i++)
                    {
                        if (Name.Substring(i, 1) == " ")
                        {
                            Name = Name.Remove(i, 1);

                            //Since we have removed one character..
                            i--;
                        }
                    }

                return Name;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Strips characters that cannot go in a file or type name, despite the method's name, then
        /// prefixes "x" when the result starts with a digit. An input that becomes empty makes the
        /// digit check throw.
        /// </summary>
        private string RemovePeriods(string Name)
        {

            int i;

            try
            {

                for (i = 0; i < Name.Length; i++)
                {
                    if (Name.Substring(i, 1) == "." || Name.Substring(i, 1) == "\"" || Name.Substring(i, 1) == "=" ||
                        Name.Substring(i, 1) == "<" || Name.Substring(i, 1) == ">" || Name.Substring(i, 1) == "-" ||
                        Name.Substring(i, 1) == "/" || Name.Substring(i, 1) == "\\" || Name.Substring(i, 1) == "(" ||
                        Name.Substring(i, 1) == ")" || Name.Substring(i, 1) == "&")
                    {
                        Name = Name.Remove(i, 1);

                        //Since we have removed one character..
                        i--;
                    }
                }

                //  If the first character of the item name is a number add an x at the beginning.
                if (char.IsNumber(Name.ToString(), 0))
                    Name = "x" + Name;
                    
                return Name;
            }

            catch (Exception ex)
            {
                throw ex;

            }
        }

        private void TaskPane_Load(object sender, System.EventArgs e)
        {
            GetPlugIns();
        }

        /// <summary>
        /// Reads the plug-in folder from the registry and adds one link and one icon per XML
        /// descriptor. Type "Import" goes to the import list, and any other type goes to the wizard
        /// list.
        /// </summary>
        private void GetPlugIns()
        {
            System.IO.DirectoryInfo plugIns = null;
            System.IO.FileInfo[] xmlFiles = null;

            //Get a list of plugin...
            try
            {
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Data Dynamics\ActiveReports for .NET 2.0");
                if (regKey == null)
                {
                    throw new InvalidOperationException("Invalid plugins registry key.");
                }
                // A missing PlugIns value throws here. The DirectoryInfo constructor never returns
                // null, so the null check after it cannot fire.
                plugIns = new System.IO.DirectoryInfo(regKey.GetValue("PlugIns").ToString());
                if (plugIns == null)
                {
                    throw new InvalidOperationException("Invalid plugins registry value.");
                }                    
                xmlFiles = plugIns.GetFiles();
                if (xmlFiles == null)
                {
                    throw new InvalidOperationException("Invalid plugins registry no files found.");
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "ActiveReports Wizards");
                return;
            }

            //Load each one...
            heightOffsetWizard = 46;
            heightOffsetImport = 75;
            for (int i = 0; i < xmlFiles.Length; i++)
            {
                //skip dll's...
                if (xmlFiles[i].Extension == ".xml")
                {

                    XmlDocument x = new XmlDocument();
                    x.Load(xmlFiles[i].FullName);
                    XmlNode n = x.SelectSingleNode("//PlugIn/Name");
                    XmlNode t = x.SelectSingleNode("//PlugIn/Type");
                    XmlNode l = x.SelectSingleNode("//PlugIn/Location");
                    // Only Type is checked for null. A descriptor without Name or Location throws
                    // while loading the pane.
                    if (t != null)
                    {
                        if (t.InnerText == "Import")
                        {
                            AddInItem ai = new AddInItem();
                            System.Windows.Forms.PictureBox pb = new System.Windows.Forms.PictureBox();

                            ai.ForeColor = System.Drawing.Color.Blue;
                            ai.Top = heightOffsetImport + 2;
                            ai.Left = 32;
                            ai.Height = 16;
                            ai.Width = 250;
                            ai.Text = n.InnerText;
                            // A Location without a backslash is treated as relative to the plug-in
                            // folder. Otherwise it is used as given.
                            if (l.InnerText.IndexOf("\\") < 0)
                            {
                                ai.Tag = plugIns.FullName + "\\" + l.InnerText;
                            }
                            else
                            {
                                ai.Tag = l.InnerText;
                            }
                            ai.Parent = this;
                            ai.PlugInHost = this;
                            // Import rows anchor to the bottom and wizard rows do not, so the two
                            // lists keep their own positions when the pane is resized.
                            ai.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

                            pb.Width = 16;
                            pb.Height = 16;
                            pb.Left = 8;
                            pb.Top = heightOffsetImport;
                            // Image index 1 is the import icon and index 0 is the wizard icon.
                            pb.Image = imgPlugIns.Images[1];                            
                            pb.Parent = this;
                            pb.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                            heightOffsetImport += 24;
                        }
                        else
                        {

                            AddInItem ai = new AddInItem();
                            System.Windows.Forms.PictureBox pb = new System.Windows.Forms.PictureBox();

                            ai.ForeColor = System.Drawing.Color.Blue;
                            ai.Top = heightOffsetWizard + 2;
                            ai.Left = 32;
                            ai.Height = 16;
                            ai.Width = 250;
                            ai.Text = n.InnerText;
                            if (l.InnerText.IndexOf("\\") < 0)
                            {
                                ai.Tag = plugIns.FullName + "\\" + l.InnerText;
                            }
                            else
                            {
                                ai.Tag = l.InnerText;
                            }
                            ai.Parent = this;
                            ai.PlugInHost = this;

                            pb.Width = 16;
                            pb.Height = 16;
                            pb.Left = 8;
                            pb.Top = heightOffsetWizard;
                            pb.Image = imgPlugIns.Images[0];
                            pb.Parent = this;
                            heightOffsetWizard += 24;
                        }
                    }
                }
            }
        }
    }

}

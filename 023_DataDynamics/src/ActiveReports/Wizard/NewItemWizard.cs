/*
 * Adds a report item to a Visual Studio project through the IDTWizard Execute entry point, and
 * only when invoked as an Add Item wizard. Execute copies the positional context array into public
 * fields and rejects names that start with a digit. It then adds two assembly references taken
 * from a registry install path. Next it fills a code template, chosen by the project's language,
 * with the class and namespace names, writes it to disk, adds it to the project and opens it in
 * the designer. LoadLocalizedResource supplies the template stream and prefers a satellite
 * assembly for the current UI culture. Each failed check sets retval and returns at once.
 */
using System;
using EnvDTE;
using Microsoft.Win32;
using System.Reflection;
using VSLangProj;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;

namespace DataDynamics.ActiveReports.Wizard
{
	[System.Runtime.InteropServices.Guid("F40BE92C-B5F3-41db-BF4D-F30B30076C2A")]
	[System.Runtime.InteropServices.ProgId("ActiveReport.Wizard.NewItem.VS2003")]
	public class NewItemWizard : IDTWizard
	{
        public string wizardType;
        public string newProjectName;
        public string newProjectLocation;
        public string visualStudioInstallDirectory;
        public bool exclusiveProject;
        public string newSolutionName;
        public bool runSilent;
        // IDTWizard properties
        public string projectName;
        public string newItemLocation;
        public string newItemName;
        public string productInstallDirectory;
        public object[] customArguments;
        /// <summary>
        /// Target collection from contextParams[2]; its ContainingProject and Parent decide the
        /// project, namespace and folder.
        /// </summary>
        public ProjectItems projectItems;
        public DTE application;
		public System.Collections.Specialized.ListDictionary customData;

		public NewItemWizard()
		{
		}

        /// <summary>
        /// Returns true when int.Parse accepts the whole string; any exception, including one for a
        /// null or empty input, gives false. Execute passes only the first character, so "7Report"
        /// is rejected while "Report7" passes.
        /// </summary>
        internal bool IsNumeric(string s)
        {
            try
            {
                int i = int.Parse(s);
            }
            catch
            {
                return false;
            }
            return true;
        }
		

        /// <summary>
        /// contextParams is read by position: 0 is the wizard type GUID, 1 the project name, 2 the
        /// ProjectItems target, 3 the item location, 4 the item name, 5 the install directory and 6
        /// the silent flag.
        /// </summary>
        public void Execute(
            object Application, IntPtr hwndOwner, ref object[] contextParams,
            ref object[] customParams, ref wizardResult retval)
        {
            application = Application as DTE;
            
            // Only run when invoked as an Add Item wizard.
            wizardType = contextParams[0] as string;
            // Case-insensitive comparison with the Add Item wizard type GUID; any other type,
            // including a null one, cancels.
            if (string.Compare(wizardType,"{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}",true) != 0)
            {
                retval = wizardResult.wizardResultCancel;
                return;
            }

            customArguments = customParams;
            projectName = contextParams[1] as string;
            projectItems = contextParams[2] as ProjectItems;
            newItemLocation = contextParams[3] as string;
            newItemName = contextParams[4] as string;
            productInstallDirectory = contextParams[5] as string;
            // Unboxing cast, which throws if element 6 is null or is not a bool.
            runSilent = (bool)contextParams[6];

            // Validate the newItemName
            
            if (IsNumeric(newItemName.Substring(0,1)))
            {
                MessageBox.Show("Invalid identifier: " + newItemName,
                    "Microsoft Development Environment",MessageBoxButtons.OK,MessageBoxIcon.Error);
                retval = wizardResult.wizardResultBackOut;
                return;
            }

            Project pro = projectItems.ContainingProject;
            if (pro == null)
            {
                retval = wizardResult.wizardResultCancel;
                return;
            }

            VSProject vsproj = pro.Object as VSProject;
            if (vsproj == null)
            {
                retval = wizardResult.wizardResultCancel;
                return;
            }

            // The install path comes from this machine-wide key; without the key or its
            // InstallPath value the wizard cancels before it touches the project.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Data Dynamics\ActiveReports for .Net 3.0");
            if (key == null)
            {
                retval = wizardResult.wizardResultCancel;
                return;
            }

            string arInstallPath = key.GetValue("InstallPath") as string;
            if (arInstallPath == null)
            {
                retval = wizardResult.wizardResultCancel;
                return;
            }

            // Each entry starts with a backslash and is joined to InstallPath by plain string
            // concatenation.
            string[] paths = new string[] { @"\ActiveReports3.dll", @"\ActiveReports.Viewer3.dll" };
            foreach(string path in paths)
            {
               vsproj.References.Add(arInstallPath + path);
            }

            // Add the source code file
            string safeClassName = Path.GetFileNameWithoutExtension(newItemName);
            string safeNamespaceName = string.Empty;
            // Items inside a folder take both the namespace and the directory from that folder;
            // otherwise the project's default namespace is used and a separator is appended to the
            // location from the context.
            ProjectItem parentItem = projectItems.Parent as ProjectItem;
            if (parentItem != null)
            {
                safeNamespaceName = parentItem.Properties.Item("DefaultNamespace").Value as string;
                newItemLocation = parentItem.Properties.Item("FullPath").Value as string;
            }
            else
            {
                safeNamespaceName = pro.Properties.Item("DefaultNamespace").Value as string;
                newItemLocation += System.IO.Path.DirectorySeparatorChar;
            }

            ProjectItem sourceCodeItem;
            StreamReader sr = null;
            string fileContents = string.Empty;
            string sourceFile = string.Empty;
            // CodeModel.Language is a GUID string; one GUID selects the .cs template and the other
            // the .vb template. For any other language sourceFile stays empty, and the FileStream
            // constructor then rejects the empty path with an exception.
            string arg3 = pro.CodeModel.Language;
            if (arg3 != null)
			{
                // IsInterned returns the pooled instance or null; the two GUID literals below are
                // themselves interned, so a matching language string never becomes null here.
                arg3 = string.IsInterned(arg3);
				if (arg3 == "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}")
				{
                    Stream stream3 = LoadLocalizedResource("DataDynamics.ActiveReports.ItemWizard.Resources.ActiveReport.cs");
                    sr = new StreamReader(stream3);
                    fileContents = sr.ReadToEnd();
                    // Only the C# template has surrounding whitespace trimmed.
                    fileContents = fileContents.Trim();
                    // The path is the location followed by the class name and extension, with no
                    // separator inserted here.
                    sourceFile = string.Format("{0}{1}.cs", newItemLocation, safeClassName);
				}
				else if (arg3 == "{B5E9BD33-6D3E-4B5D-925E-8A43B79820B4}")
				{
                    Stream stream3 = LoadLocalizedResource("DataDynamics.ActiveReports.ItemWizard.Resources.ActiveReport.vb");
                    sr = new StreamReader(stream3);
                    fileContents = sr.ReadToEnd();
                    sourceFile = string.Format("{0}{1}.vb", newItemLocation, safeClassName);
				}
			}

            fileContents = fileContents.Replace("[!output SAFE_NAMESPACE_NAME]", safeNamespaceName);
            // Plain text substitution replaces every occurrence; for example, an item name of
            // "Sales.cs" puts "Sales" wherever the class placeholder appears.
            fileContents = fileContents.Replace("[!output SAFE_CLASS_NAME]", safeClassName);

            // Create the source code file
            FileStream fs = new FileStream(sourceFile, FileMode.Create, FileAccess.Write, FileShare.None);
            StreamWriter sw = new StreamWriter(fs);
            sw.Write(fileContents);
            sw.Flush();
            fs.Close();

            // add it to the project
            sourceCodeItem = projectItems.AddFromFile(sourceFile);
            if (sourceCodeItem == null)
            {
                retval = wizardResult.wizardResultCancel;
                return;
            }

            // The item is opened as text first, closed with a save, and then reopened in the
            // designer view.
            Window win = sourceCodeItem.Open(EnvDTE.Constants.vsViewKindTextView);
            if (win == null)
            {
                retval = wizardResult.wizardResultCancel;
                return;
            }

            TextDocument td = win.Document.Object("TextDocument") as TextDocument;
            if (td == null)
            {
                retval = wizardResult.wizardResultCancel;
                return;
            }

            win.Close(vsSaveChanges.vsSaveChangesYes);

            win = sourceCodeItem.Open(EnvDTE.Constants.vsViewKindDesigner);
            win.Activate();

            retval = wizardResult.wizardResultSuccess;
        }

        /// <summary>
        /// Looks up the named manifest resource first in the satellite assembly for the current UI
        /// culture, then in one for its parent culture, and otherwise in the executing assembly. A
        /// satellite that exists but lacks the name also falls back to the executing assembly. The
        /// result is null if no assembly holds the name.
        /// </summary>
        private Stream LoadLocalizedResource(string name)
        {
            CultureInfo uiCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            Assembly exe = Assembly.GetExecutingAssembly();
            Assembly resourceAssembly = null;
            Stream s = null;
            try
            {
                resourceAssembly = exe.GetSatelliteAssembly(uiCulture);
            }
            catch (FileNotFoundException)
            {
                // The parent culture is tried only when the culture name is longer than two
                // characters, e.g. de-DE falls back to de.
                if (uiCulture.Name.Length > 2 && uiCulture.Parent != null)
                {
                    try
                    {
                        resourceAssembly = exe.GetSatelliteAssembly(uiCulture.Parent);
                    }
                    catch (FileNotFoundException) { resourceAssembly = null; }
                }
                else { resourceAssembly = null; }
            }
            if (resourceAssembly != null)
            {
                s = resourceAssembly.GetManifestResourceStream(name);
                if (s == null)
                {
                    s = exe.GetManifestResourceStream(name);
                }
            }
            else
            {
                s = exe.GetManifestResourceStream(name);
            }

            return s;
        }
    }
}

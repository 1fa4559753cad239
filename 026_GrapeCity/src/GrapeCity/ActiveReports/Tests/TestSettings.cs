using System;
using System.Collections;
using System.Configuration;
using System.Globalization;
using System.IO;

namespace GrapeCity.ActiveReports.Tests
{
    /// <summary>
    /// Class for test settings. 
    /// </summary>
    public sealed class TestSettings
    {
        #region Constructors
        public TestSettings() { }
        #endregion

        #region Private Fields
        private const string DefaultTestFilesPath = @"C:\Projects\AR11\Quality Assurance\Test Files\";
        private const string TestFilesPath = "TestFilesPath";

        private const string SamplesFolder = @"Samples.SL";
        private const string DataFilesFolder = "Databases";
        private const string MastersFolder = @"MasterFiles.SL";
        private const string OutputFolder = "Output";
        private const string MiscFolder = "Misc";

        private static readonly object _syncRoot = new object();
        /// <summary>
        /// Read once at type load. The key is "TestSettings.TestFilesPath", and the hard-coded path
        /// is used when the key is absent.
        /// </summary>
        private static readonly string _testFilesPath = FetchSettingValue(TestFilesPath, DefaultTestFilesPath);

        /// <summary>
        /// effectivly maintains old-style birds of a feather logic for hardcoded dirs (rdl master dir, pdf, html, csv outputdir etc)
        /// with possible overrides in any environment via settings in the web.config / app.config file.
        /// See usage below for DirectoryInfo sample.
        /// </summary>
        private static string FetchSettingValue(string settingName, string defaultValue)
        {
            string settingsFolderKey = "TestSettings." + settingName;
            string settingValue = ConfigurationSettings.AppSettings[settingsFolderKey];
            // Only a missing key falls back to the default; an empty configured value is returned
            // as is.
            return settingValue ?? defaultValue;
        }

        /// <summary>
        /// effectivly maintains old-style birds of a feather logic for hardcoded dirs (rdl master dir, pdf, html, csv outputdir etc)
        /// with possible overrides in any environment via settings in the web.config / app.config file.
        /// See usage below for DirectoryInfo sample.
        /// </summary>
        private static DirectoryInfo FetchDirectory(string settingsDirectoryName)
        {
            // The config key and the fallback folder name are both the prefixed name, so the
            // default folder is literally named "TestSettings.X".
            settingsDirectoryName = "TestSettings." + settingsDirectoryName;
            string directoryPath = ConfigurationSettings.AppSettings[settingsDirectoryName];

            if (string.IsNullOrEmpty(directoryPath))
            {
                // BaseTestFileDirectory defaults beside the loaded assembly. Every other directory
                // defaults under BaseTestFileDirectory, so resolving one may first resolve and
                // create the base.
                if (0 == string.Compare("TestSettings.BaseTestFileDirectory", settingsDirectoryName, true, CultureInfo.InvariantCulture))
                {
                    // this is the base for all directories under test: just append the settings folder name to compiled localation.
                    directoryPath = Path.GetDirectoryName(typeof(TestSettings).Module.FullyQualifiedName);
                    directoryPath = Path.Combine(directoryPath, settingsDirectoryName);
                }
                else // all other directories will combine the setting folder name into the single base dir.
                {
                    directoryPath = Path.Combine(BaseTestFileDirectory.FullName, settingsDirectoryName);
                }
            }

            System.Diagnostics.Trace.WriteLine(string.Format("Using '{0}': '{1}'.",settingsDirectoryName, directoryPath));
            DirectoryInfo retDI = new DirectoryInfo(directoryPath);
            // Always creates the directory, so every folder returned here exists. Create does
            // nothing when the folder is already there.
            retDI.Create();
            return retDI;
        }

        private static volatile DirectoryInfo _rdlDirectory;
        private static volatile DirectoryInfo _dataDirectory;
        private static volatile DirectoryInfo _baseOutputDirectory;
        private static volatile DirectoryInfo _baseTestFileDirectory;

        private static volatile DirectoryInfo _xmlRenderingMasterDirectory;
        private static volatile DirectoryInfo _layoutMasterDirectory;

        private static string _sqlServerName;
        private static string _sqlServerDataSource;

        #endregion


        /// <summary>
        /// database file directory 
        /// </summary>
        public static DirectoryInfo DataDirectory
        {
            get
            {
                // Double-checked lazy init. The fields are volatile so another thread never sees a
                // half-published value, and the shared lock keeps each folder resolved and created
                // once.
                if (_dataDirectory == null)
                {
                    lock (_syncRoot)
                    {
                        if (_dataDirectory == null)
                        {
                            _dataDirectory = FetchDirectory("DataDirectory");
                        }
                    }
                }
                return _dataDirectory;
            }
        }

        /// <summary>
        /// base test file directory 
        /// </summary>
        public static DirectoryInfo BaseTestFileDirectory
        {
            get
            {
                if (_baseTestFileDirectory == null)
                {
                    lock (_syncRoot)
                    {
                        if (_baseTestFileDirectory == null)
                        {
                            _baseTestFileDirectory = FetchDirectory("BaseTestFileDirectory");
                        }
                    }
                }
                return _baseTestFileDirectory;
            }
        }

        /// <summary>
        /// RDL files directory
        /// </summary>
        [Obsolete("External code should se GetRdlFile instead.")]
        public static DirectoryInfo RDLDirectory
        {
            get
            {
                if (_rdlDirectory == null)
                {
                    lock (_syncRoot)
                    {
                        if (_rdlDirectory == null)
                        {
                            _rdlDirectory = FetchDirectory("RDLDirectory");
                        }
                    }
                }
                return _rdlDirectory;
            }
        }

        /// <summary>
        /// combine the RDL files dir with the given file name to create a combined file name.
        /// </summary>
        /// <param name="rdlFileName">name of rdl file; can include other search wildcard</param>
        /// <returns>combined name/path of the file in RDLDirectory</returns>
        public static FileInfo GetRdlFile(string rdlFileName)
        {
            // The name may contain wildcards. When several files match, the first entry GetFiles
            // returns is used.
            FileInfo[] infos = RDLDirectory.GetFiles(rdlFileName);
            if (null == infos || infos.Length < 1)
            {
                // The message is written to the console so test logs show the looked-up path
                // before the exception.
                string message = string.Format("COULD NOT FIND RDL FILE: '{0}' ({1})", rdlFileName, Path.Combine(RDLDirectory.FullName, rdlFileName));
                Console.WriteLine(message);
                throw new FileNotFoundException(message, rdlFileName);
            }

            return infos[0];
        }

        /// <summary>
        /// combine the RDL files dir with the given subfolder and file name to create a combined file name.
        /// </summary>
        /// <param name="subFolder">subfolder to use for searching, or a null value for base folder</param>
        /// <param name="fileName">name of rdl file; can include other search wildcard</param>
        /// <returns>combined name/path of the file in RDLDirectory</returns>
        public static FileInfo GetRdlFile(string subFolder, string fileName)
        {
            // Unlike the overload above, this does no search and no existence check; the returned
            // FileInfo may point to a missing file.
            string baseFolder = string.IsNullOrEmpty(subFolder) ? RDLDirectory.FullName : Path.Combine(RDLDirectory.FullName, subFolder);

            string fullName = Path.Combine(baseFolder, fileName);

            return new FileInfo(fullName);
        }

        /// <summary>
        /// The directory that contains cuurent xml rendering master snapshot.
        /// </summary>
        [Obsolete("use GetXmlRenderingMaster if possible.")]
        public static DirectoryInfo XmlRenderingMasterDirectory
        {
            get
            {
                if (_xmlRenderingMasterDirectory == null)
                {
                    lock (_syncRoot)
                    {
                        if (_xmlRenderingMasterDirectory == null)
                        {
                            _xmlRenderingMasterDirectory = FetchDirectory("XmlRenderingMasterDirectory");
                        }
                    }
                }
                return _xmlRenderingMasterDirectory;
            }
        }

        private static DirectoryInfo LayoutMasterDirectory
        {
            get
            {
                if (_layoutMasterDirectory == null)
                {
                    lock (_syncRoot)
                    {
                        if (_layoutMasterDirectory == null)
                        {
                            _layoutMasterDirectory = FetchDirectory("LayoutMasterDirectory");
                        }
                    }
                }
                return _layoutMasterDirectory;
            }
        }


        /// <summary>
        /// get the corresponding (Layout) master file for the given RDL file name.
        /// </summary>
        /// <param name="rdlFileName">name of rdl file; must not include other search wildcards</param>
        /// <returns>FileInfo object describing the master file</returns>
        public static FileInfo GetLayoutMasterForRdlFile(string rdlFileName)
        {
            // The file name gets the postfix, e.g. "a.rdl" becomes "a.rdl.layout.master.xml".
            // Wildcards are not expected here.
            string fileNameAsLayoutMasterFile = rdlFileName + LayoutMasterPostFix;

            FileInfo[] infos = null;
            try
            {
                infos = LayoutMasterDirectory.GetFiles(fileNameAsLayoutMasterFile);
            }
            catch (DirectoryNotFoundException bde)
            {
                System.Console.WriteLine(bde.ToString());
            }

            if (null == infos || infos.Length < 1)
            {
                System.Console.WriteLine(string.Format("GetLayoutMasterFile: COULD NOT FIND FILE '{0}' from directory '{1}'.", fileNameAsLayoutMasterFile, LayoutMasterDirectory));
                // A missing master returns null instead of throwing, so callers must check for
                // null.
                return null;
            }

            return infos[0];
        }

        [Obsolete("External code should use GetOutputFile instead.")]
        public static DirectoryInfo BaseOutputDirectory
        {
            get
            {
                if (_baseOutputDirectory == null)
                {
                    lock (_syncRoot)
                    {
                        if (_baseOutputDirectory == null)
                        {
                            _baseOutputDirectory = FetchDirectory("BaseOutputDirectory");
                        }
                    }
                }
                return _baseOutputDirectory;
            }
        }


        public static FileInfo GetReportsMasterRdlFile(string outputFileName)
        {
            // The subfolder is appended with a backslash, which ties the path to Windows
            // separators. Its directory is created on demand.
            FileInfo output = new FileInfo(Path.Combine(TestSettings.RDLDirectory.FullName + @"\StrykerMasters", outputFileName));

            if (!output.Directory.Exists)
                output.Directory.Create();

            return output;
        }

        public static FileInfo GetHtmlRenderingExtensionMasterFile(string outputFileName)
        {
            FileInfo output = new FileInfo(Path.Combine(TestSettings.RDLDirectory.FullName + @"\HtmlMasters", outputFileName));

            if (!output.Directory.Exists)
                output.Directory.Create();

            return output;
        }

        public static FileInfo GetPdfRenderingExtensionMasterFile(string outputFileName)
        {
            FileInfo output = new FileInfo(Path.Combine(TestSettings.RDLDirectory.FullName + @"\PdfMasters", outputFileName));

            if (!output.Directory.Exists)
                output.Directory.Create();

            return output;
        }

        public static FileInfo GetOutputFile(string subfolder, string outputFileName)
        {
            string baseFolder = BaseOutputDirectory.FullName;
            if (!string.IsNullOrEmpty(subfolder))
                baseFolder = Path.Combine(baseFolder, subfolder);
            FileInfo output = new FileInfo(Path.Combine(baseFolder, outputFileName));
            // Creates the target folder. An existing file is only traced, not deleted, despite the
            // message.
            if (null != output.Directory && !output.Directory.Exists)
                output.Directory.Create();

            if (output.Exists) System.Diagnostics.Trace.WriteLine(string.Format("file '{0}' is being deleted by TestSettings.GetOutputFile.", output.FullName));
            return output;
        }

        public static FileInfo GetOutputFile(string outputFileName)
        {
            return GetOutputFile(null, outputFileName);
        }

        public static FileInfo GetGraphicsMasterForRdlFile(string outputFileName)
        {
            FileInfo output = new FileInfo(Path.Combine(TestSettings.RDLDirectory.FullName + @"\GraphicsMasters", outputFileName + GraphicsMasterPostFix));

            if (!output.Directory.Exists)
                output.Directory.Create();

            return output;
        }

        #region SQL Databases
        public static string SqlServerName
        {
            get
            {
                if (_sqlServerName == null)
                {
                    lock (_syncRoot)
                    {
                        if (_sqlServerName == null)
                        {
                            // "." means the local default instance when no setting is given.
                            _sqlServerName = FetchSettingValue("SqlServerName", ".");
                        }
                    }
                }
                return _sqlServerName;
            }
        }
        public static string SqlServerStrykerTestDBName
        {
            get
            {
                return "StrykerTinyTestDB";
            }
        }

        public static string SqlServerStrykerTestDBUserName
        {
            get
            {
                return "StrykerTestUser";
            }
        }

        public static string SqlServerStrykerTestDBPassword
        {
            get
            {
                return "YOUR_PASSWORD_HERE";
            }
        }

        public static string SqlServerStrykerTestDataSource
        {
            get
            {
                if (_sqlServerDataSource == null)
                {
                    lock (_syncRoot)
                    {
                        if (_sqlServerDataSource == null)
                        {
                            _sqlServerDataSource = FetchSettingValue("SqlServerStrykerTestDataSource", "localhost");
                        }
                    }
                }
                return _sqlServerDataSource;
            }
        }
        #endregion

        #region Get Path To Folders
        public static string GetSampleFilesPath(string subFolder)
        {
            // A trailing backslash is added to a non-empty subfolder, e.g. "Foo" becomes "Foo\". A
            // null value is combined as empty.
            subFolder = String.IsNullOrEmpty(subFolder) || subFolder.EndsWith(@"\") ? subFolder : subFolder + @"\";
            return Path.Combine(Path.Combine(_testFilesPath, SamplesFolder), subFolder ?? string.Empty);
        }

        public static string GetMasterFilesPath(string subFolder)
        {
            string retPath = Path.Combine(_testFilesPath, @"MasterFiles.SL\");

            return GetSubPath(retPath, subFolder);
        }

        private static string GetSubPath(string rootPath, string subFolder)
        {
            if (!String.IsNullOrEmpty(subFolder))
            {
                // A separator is appended only when the subfolder does not already end in '\' or
                // '/', e.g. "a/b" becomes "a/b\".
                bool needExtraSeparatorChar = @"\/".IndexOf(subFolder[subFolder.Length - 1]) < 0;
                rootPath += subFolder + (needExtraSeparatorChar ? @"\" : null);
            }
            return rootPath;

        }

        /// <summary>
        /// Caches folders already created so later calls skip CreateDirectory. A Hashtable allows
        /// one writer with many readers, but two concurrent writers are not guarded.
        /// </summary>
        private static readonly Hashtable _checkedExistingDirs = new Hashtable();

        public static string GetOutputFilesPath(string subFolder)
        {
            string retPath = Path.Combine(_testFilesPath, OutputFolder) + @"\";  // subFolder Can be several nested dirs or a single file


            if (!String.IsNullOrEmpty(subFolder))
            {
                bool needExtraSeparatorChar = @"\/".IndexOf(subFolder[subFolder.Length - 1]) < 0;
                retPath += subFolder + (needExtraSeparatorChar ? @"\" : null);
            }

            if (!_checkedExistingDirs.ContainsKey(retPath))
            {
                Directory.CreateDirectory(retPath); _checkedExistingDirs[retPath] = true;
            }

            return retPath;
        }

        public static string DataFilesPath
        {
            get
            {
                // The trailing backslash matters: NwindConnectionString appends the file name
                // directly, giving "...\Databases\NWIND.MDB".
                return Path.Combine(_testFilesPath, DataFilesFolder) + @"\";
            }
        }

        public static string NwindConnectionString
        {
            get
            {
                string relativeConnectionString = string.Format(
                "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}{1};Persist Security Info=False",
                DataFilesPath,
                "NWIND.MDB");

                return relativeConnectionString;
            }
        }

        public static string GetRDLFilesPath()
        {
            return Path.Combine(_testFilesPath, @"RDL\");
        }

        public static string GetReportsLibraryTestsFilesPath()
        {
            return Path.Combine(_testFilesPath, @"ReportsLibraryTests\");
        }

        public static string MiscFilesPath
        {
            get
            {
                return Path.Combine(_testFilesPath, @"Misc\");
            }
        }

        #endregion

        #region static XML tools
        /// <summary>
        /// The corresponding (graphics) master file post-fix for the given file name.
        /// </summary>
        public static readonly string GraphicsMasterPostFix = ".graphics.master.xml";

        /// <summary>
        /// The corresponding (graphics) output file post-fix for the given file name.
        /// </summary>
        public static readonly string GraphicsOutputPostFix = ".ddgraphics.xml";

        /// <summary>
        /// The corresponding (Layout) master file post-fix for the given file name.
        /// </summary>
        public static readonly string LayoutMasterPostFix = ".layout.master.xml";

        /// <summary>
        /// The corresponding (Layout) output file post-fix for the given file name.
        /// </summary>
        public static readonly string LayoutOutputPostFix = ".ddlayout.xml";
        #endregion
    }
}

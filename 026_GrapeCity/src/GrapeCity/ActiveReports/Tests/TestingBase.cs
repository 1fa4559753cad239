/*
 * Provides a base class for tests that resolves working folders from TestSettings in field
 * initializers. It makes sure the output subfolders exist before a derived constructor body runs.
 * Reading the TestSettings directory properties itself creates the base, RDL, master and output
 * folders through FetchDirectory.
 */
using System.IO;
using System.Collections.Generic;

namespace GrapeCity.ActiveReports.Tests
{
	public class TestingBase
	{
		protected readonly string baseOutputPath = TestSettings.BaseOutputDirectory.FullName;


		protected readonly string testRdlPath = TestSettings.RDLDirectory.FullName;
		protected readonly string testXmlPath = TestSettings.XmlRenderingMasterDirectory.FullName;
        /// <summary>
        /// This uses the static basePath, which is set during type initialization and so is ready
        /// before any instance field initializer runs.
        /// </summary>
        protected readonly string exportsPath = Path.Combine(basePath, "Export_Masters");
		protected readonly string imagePath = Path.Combine(basePath, "Images");
		protected readonly string htmlOutputPath = Path.Combine(TestSettings.BaseOutputDirectory.FullName, "HtmlOutputFiles");
		protected readonly string imageXmlOutputPath = Path.Combine(TestSettings.BaseOutputDirectory.FullName, "ImageOutputXML");
		protected readonly string layoutXmlOutputPath = Path.Combine(TestSettings.BaseOutputDirectory.FullName, "LayoutOutputXML");
		protected readonly string pdfOutputPath = Path.Combine(TestSettings.BaseOutputDirectory.FullName, "PDFOutputFiles");
		protected readonly string rdlOutputPath = Path.Combine(TestSettings.BaseOutputDirectory.FullName, "RDLOutputFiles");
		protected readonly string xmlOutputPath = Path.Combine(TestSettings.BaseOutputDirectory.FullName, "XMLOutputFiles");
		protected readonly string docOutputPath = Path.Combine(TestSettings.BaseOutputDirectory.FullName, "DOCOutputFiles");

		protected XmlTestHelperTools xmlHelperTools = new XmlTestHelperTools();

		protected TestingBase()
		{
            // Only these seven output folders are created; exportsPath and imagePath are left as
            // they are.
            List<string> dirs = new List<string>(new string[] {
                htmlOutputPath, imageXmlOutputPath, layoutXmlOutputPath, pdfOutputPath, rdlOutputPath,
                xmlOutputPath, docOutputPath
            });

            foreach (string drirPath in dirs)
            {
                DirectoryInfo drirInfo = new DirectoryInfo(drirPath);
                if (!drirInfo.Exists) { drirInfo.Create(); }
            }
		}

        /// <summary>
        /// This comes from the TestSettings.BaseTestFileDirectory setting or, when that is unset, a
        /// folder named after the setting beside the assembly's module.
        /// </summary>
        protected static string basePath = TestSettings.BaseTestFileDirectory.FullName;
	}
}

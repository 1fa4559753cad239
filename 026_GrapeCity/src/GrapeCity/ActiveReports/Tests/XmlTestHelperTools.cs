/*
 * Checks report XML files against schemas and compares XML documents with XmlDiff, writing results
 * to the console. Validation first runs PreValidate as a cheap header check, then streams the file
 * through a schema-validating reader whose event handler records errors in an instance field.
 * Comparison overloads taking strings or FileInfo objects all end in the reader-based
 * XmlDiffFiles. That overload collects a diffgram in memory and, when the documents differ, writes
 * an HTML view of the differences next to the target file.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using GrapeCity.ActiveReports.Test.ReportObjectModel.Rdl;
using Microsoft.XmlDiffPatch;

namespace GrapeCity.ActiveReports.Tests
{
    /// <summary>
    /// Instance members hold per-instance validation state, so concurrent validations on one
    /// instance would share the error flag; the static diff members need no instance.
    /// </summary>
    public class XmlTestHelperTools
    {
        /// <summary>
        /// Carries schema errors out of the reading loop, since with a handler attached the
        /// validating reader reports errors to it instead of throwing.
        /// </summary>
        bool _validationErrorOccured = false;

        /// <summary>
        /// Returns true only when the header check passes, the file reads without an exception, and
        /// no schema error or warning was reported; failures are printed, not thrown.
        /// </summary>
        public bool ValidateXmlFile(string XmlFileName)
        {
            bool isValid = true;
            // Without this reset, one failed file would make every later call on the same instance
            // return false.
            _validationErrorOccured = false;

            if (PreValidate(XmlFileName))
            {
                try
                {
                    TextReader tReader = new StreamReader(XmlFileName);
                    XmlTextReader textReader = new XmlTextReader(tReader);
                    XmlValidatingReader reader = new XmlValidatingReader(textReader);
                    // A null resolver keeps the reader from fetching external resources, so only
                    // the schemas added below take part in validation.
                    reader.XmlResolver = null;

                    XmlSchema[] schemas = RdlTools.GetSchemas();
                    foreach (XmlSchema schema in schemas)
                    {
                        reader.Schemas.Add(schema);
                    }

                    reader.ValidationType = ValidationType.Schema;
                    // Routing errors to the handler lets reading continue past the first error, so
                    // every error in the file is logged.
                    reader.ValidationEventHandler += new ValidationEventHandler(XmlValidatingReader_ValidationEventHandler);

                    // The loop ends only when the reader is closed, which the finally does once
                    // EOF is reached; an exception from Read still passes to the outer catch after
                    // that check.
                    while (reader.ReadState != ReadState.Closed)
                    {
                        try
                        {
                            reader.Read();
                        }
                        finally
                        {
                            if (reader.EOF)
                            {
                                reader.Close();
                            }
                        }
                    }
                    
                    reader.Close();
                }
                catch (Exception e )
                {
                    // Any exception here, such as a missing file or malformed XML, marks the file
                    // invalid instead of propagating.
                    Console.WriteLine("Unable to open file. Check to make the file {0} is valid " + e.Message, XmlFileName);
                    isValid = false;
                }
            }
            else
            {
                Console.WriteLine("File {0} is missing schema header information.", XmlFileName);
                isValid = false;
            }

            // Both parts are needed: isValid covers header and I/O failures, while the flag covers
            // errors reported only through the handler.
            return isValid && !_validationErrorOccured;
        }
        
        /// <summary>
        /// Severity is not checked, so a validation warning fails the file just as an error does.
        /// </summary>
        void XmlValidatingReader_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            Console.WriteLine("Schema Validation Error: " + e.Message);
            _validationErrorOccured = true;
           
        }
        
        /// <summary>
        /// ReadStartElement throws unless the first content element is named Report, then moves
        /// past its start tag; Read moves one node further. So the namespace tested belongs to that
        /// later node, not to Report itself.
        /// </summary>
        bool PreValidate(string fileName)
        {
            bool retVal = false;
            
            try
            {
                XmlTextReader reader = new XmlTextReader(fileName);
                reader.XmlResolver = null;
                reader.ReadStartElement("Report");
                reader.Read();

                // ToLower makes the substring test case-insensitive; a URI containing "Schema"
                // anywhere passes.
                if (reader.NamespaceURI.ToLower().IndexOf("schema") > -1)
                {
                    retVal = true;
                }
            }
            catch
            {
                // Any exception, such as a missing file, a root element not named Report, or
                // malformed XML, makes the header check fail.
                retVal = false;
            }

            return retVal;
        }

        [CLSCompliant(false)]
        public static XmlDiffOptions GetDefaultOptions()
        {
            // With these flags, documents that differ only in sibling order, prefixes, comments,
            // whitespace or the XML declaration compare as equal.
            return XmlDiffOptions.IgnoreComments | XmlDiffOptions.IgnoreChildOrder |
                XmlDiffOptions.IgnorePrefixes | XmlDiffOptions.IgnoreWhitespace | XmlDiffOptions.IgnoreXmlDecl;
        }
        /// <summary>
        /// Does an XmlDiff on two strings, using the default options
        /// </summary>
        /// <returns>true if xml's are equal, false otherwise</returns>
        public static bool XmlDiff(string expectedXml, string actualXml)
        {
            return XmlDiff(expectedXml, actualXml, GetDefaultOptions());
        }

        /// <summary>
        /// Does an XmlDiff on two strings
        /// </summary>
        /// <returns>true if xml's are equal, false otherwise</returns>
        public static bool XmlDiff(string expectedXml, string actualXml, XmlDiffOptions options)
        {
            XmlTextReader reader1 = new XmlTextReader(new System.IO.StringReader(expectedXml));
            XmlTextReader reader2 = new XmlTextReader(new System.IO.StringReader(actualXml));

            XmlDiff xmldiff = new XmlDiff(options);

            System.IO.StringWriter sw = new System.IO.StringWriter();
            XmlTextWriter XmlWriter = new XmlTextWriter(sw);
            XmlWriter.Indentation = 4;
            XmlWriter.Formatting = System.Xml.Formatting.Indented;
            // The diffgram goes to a local StringWriter that is then dropped; callers get only the
            // boolean, and no HTML view is written.
            bool res = xmldiff.Compare(reader1, reader2, XmlWriter);
            XmlWriter.Close();

            return res;
        }
        /// <summary>
        /// Like XmlDiffFiles but with XmlDiffOptions.IgnoreChildOrder off
        /// </summary>
        public static bool XmlDiffFilesWithChildrenOrder(string expectedXmlFileName, string actualXmlFileName)
        {
            FileInfo expectedXmlFile = new FileInfo(expectedXmlFileName);
            FileInfo actualXmlFile = new FileInfo(actualXmlFileName);
            // Clearing only the IgnoreChildOrder bit keeps the other four ignore flags, so
            // reordered siblings now count as a difference.
            return XmlDiffFiles(expectedXmlFile, actualXmlFile, GetDefaultOptions()
                & ~XmlDiffOptions.IgnoreChildOrder);
        }


        /// <summary>
        /// Compares two files using XmlDiff
        /// </summary>
        /// <returns>true if xml files are identical (false otherwise)</returns>
        public static bool XmlDiffFiles(string expectedXmlFileName, string actualXmlFileName)
        {
            FileInfo expectedXmlFile = new FileInfo(expectedXmlFileName);
            FileInfo actualXmlFile = new FileInfo(actualXmlFileName);
            return XmlDiffFiles(expectedXmlFile, actualXmlFile, GetDefaultOptions());
        }

        /// <summary>
        /// Compares two files using XmlDiff with the specified XmlDiffOptions
        /// </summary>
        /// <returns>true if xml files are identical (false otherwise)</returns>
        [CLSCompliant(false)]
        public static bool XmlDiffFiles(string expectedXmlFileName, string actualXmlFileName, XmlDiffOptions options)
        {
            FileInfo expectedXmlFile = new FileInfo(expectedXmlFileName);
            FileInfo actualXmlFile = new FileInfo(actualXmlFileName);
            return XmlDiffFiles(expectedXmlFile, actualXmlFile, options);
        }

        /// <summary>
        /// Does an XmlDiff on two XML files using the default options
        /// </summary>
        public static bool XmlDiffFiles(FileInfo expectedXmlFile, FileInfo actualXmlFile)
        {
            return XmlDiffFiles(expectedXmlFile, actualXmlFile, GetDefaultOptions());
        }

        /// <summary>
        /// Does an XmlDiff on two XML files
        /// </summary>
        [CLSCompliant(false)]
        public static bool XmlDiffFiles(FileInfo expectedXmlFile, FileInfo actualXmlFile, XmlDiffOptions options)
        {
            // OpenText on a file that does not exist throws here, before the FileNotFoundException
            // catch in the reader overload is reached.
            if (expectedXmlFile == null)
            {
                throw new ArgumentNullException("expectedXmlFile");
            }
            if (actualXmlFile == null)
            {
                throw new ArgumentNullException("actualXmlFile");
            }
            
            XmlTextReader expected = new XmlTextReader(expectedXmlFile.OpenText());
            expected.XmlResolver = null;
            XmlTextReader actual = new XmlTextReader(actualXmlFile.OpenText());
            actual.XmlResolver = null;

            // The target (actual) name comes before the master (expected) name, matching the
            // parameter order of the overload, even though the readers are passed master first.
            return XmlDiffFiles(expected, actual, actualXmlFile.FullName, expectedXmlFile.FullName, options);
        }

        /// <summary>
        /// Xml Diffs two readers using the specified XmlDiffOptions
        /// </summary>
        /// <returns>true if identical (false if different)</returns>
        [CLSCompliant(false)]
        public static bool XmlDiffFiles(XmlTextReader masterReader, XmlTextReader targetReader, string TargetXmlFile, string MasterXmlFile, XmlDiffOptions options)
        {
            bool identical = false;
            // Tells a failed comparison apart from a real difference, so no HTML view is written
            // for a missing file.
            bool bCompareError = false;
            XmlDiff dict = new XmlDiff(options);

            StringBuilder sb = new StringBuilder();
            XmlTextWriter diffgramWriter = new XmlTextWriter(new StringWriter(sb));

            try
            {
                identical = dict.Compare(masterReader, targetReader, diffgramWriter);
            }
            catch (FileNotFoundException e)
            {
                Console.WriteLine(string.Format("File '{0}' not found.", e.FileName));
                identical = false;
                bCompareError = true;
            }

            // Closing flushes the diffgram into sb before sb is read for the HTML view.
            diffgramWriter.Close();
            if (!identical && !bCompareError)
            {
                string targetDir = Path.GetDirectoryName(TargetXmlFile);
                string targetFile = Path.GetFileName(TargetXmlFile);
                // For a target of out/report.xml, the view is written to out/report.xml.html.
                targetFile = Path.Combine(targetDir, targetFile + ".html");
                // identical is false on this path, so the page always says the files are
                // different.
                WriteHtmlDiffViewFile(MasterXmlFile, TargetXmlFile, identical, sb.ToString(), targetFile);
                Console.WriteLine(string.Format("XMLDiff Result of '{0}' & '{1}' was 'Different', see '{2}'.",
                    Path.GetFileName(MasterXmlFile), Path.GetFileName(TargetXmlFile), targetFile));
            }

            masterReader.Close();
            targetReader.Close();

            return identical;
        }

        /// <summary>
        /// Builds a page headed by both file names and a same-or-different line, then the
        /// XmlDiffView rendering; FileMode.Create overwrites any earlier view with the same name.
        /// </summary>
        private static void WriteHtmlDiffViewFile(string masterXmlFileName, string targetXmlFileName, bool bIdentical,
            string xmlDiffGram, string resultHtmlViewFile)
        {
            TextWriter tw = new StreamWriter(new FileStream(resultHtmlViewFile, FileMode.Create, FileAccess.Write));

            tw.WriteLine("<html><head>");
            tw.WriteLine("<style TYPE='text/css' MEDIA='screen'>");
            tw.Write("<!-- td { font-family: Courier New; font-size:14; } th { font-family: Arial; } p { font-family: Arial; } -->");
            tw.WriteLine("</style></head>");
            tw.WriteLine("<body><h3 style='font-family:Arial'>XmlDiff view</h3><table border='0'><tr><td><table border='0'>");
            tw.WriteLine("<tr><th>" + masterXmlFileName + "</th><th>" + targetXmlFileName + "</th></tr>" +
                "<tr><td colspan=2><hr size=1></td></tr>");

            if (bIdentical)
            {
                tw.WriteLine("<tr><td colspan='2' align='middle'>Files are identical.</td></tr>");
            }
            else
            {
                tw.WriteLine("<tr><td colspan='2' align='middle'>Files are different.</td></tr>");
            }

            // The master file is opened again by name because the reader given to Compare has
            // already been read through.
            XmlTextReader master = new XmlTextReader(masterXmlFileName);
            XmlDiffView xmldiffview = new Microsoft.XmlDiffPatch.XmlDiffView();
            master.XmlResolver = null;

            // The view combines the master document with the diffgram text; GetHtml then writes
            // the resulting rows into the open page.
            xmldiffview.Load(master, new XmlTextReader(new System.IO.StringReader(xmlDiffGram)));
            xmldiffview.GetHtml(tw);
            master.Close();

            // Closes the nested tables opened with the page header.
            tw.WriteLine("</table></table></body></html>");
            tw.Close();
        }
    }
}

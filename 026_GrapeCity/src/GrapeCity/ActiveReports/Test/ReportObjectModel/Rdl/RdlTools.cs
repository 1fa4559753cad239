/*
 * Maps between namespace identifiers and RDL namespace URIs, and loads the 2003, 2005 and snippet
 * XSD schemas from embedded assembly resources. The three schema texts are read into static
 * strings when the type is first initialized, so a missing resource fails type initialization
 * rather than a later call. GetSchemas parses those cached strings into new XmlSchema objects on
 * each call. The 2005 namespace is the default, and both mapping methods fall back to it for input
 * they do not recognize.
 */
using System.IO;
using System.Xml.Schema;
using System;

namespace GrapeCity.ActiveReports.Test.ReportObjectModel.Rdl
{
	/// <summary>
	/// A collection of RDL schema related tools and constants.
	/// </summary>
	internal sealed class RdlTools
	{
		/// <summary>
		/// Private constructor; every member is static.
		/// </summary>
		private RdlTools()
		{
			//nop
		}


		/// <summary>
		/// Get Rdl namespace Uri string according to the namespaceUriIdentifier.
		/// </summary>
		public static string GetRdlNamespaceUri(NamespaceUriIdentifier namespaceUriIdentifier)
		{

			// Any identifier value not matched below also returns the default (2005) URI.
			if (namespaceUriIdentifier == NamespaceUriIdentifier.Default)
				return ReportlNamespaceUri;
			else if (namespaceUriIdentifier == NamespaceUriIdentifier.Rdl2003)
				return Rdl2003NamespaceUri;
            else if (namespaceUriIdentifier == NamespaceUriIdentifier.Snippet)
                return SnippetNamespaceUri;
            else if (namespaceUriIdentifier == NamespaceUriIdentifier.RdlExtension)
                return DDRdlExtensionNamespaceUri;

			return ReportlNamespaceUri;
		}


		/// <summary>
		/// Get NamespaceUriIdentifier according to namespaceUri string.
		/// </summary>
		public static NamespaceUriIdentifier GetNamespaceUriIdentifier(string namespaceUri)
		{
			// Null or empty input counts as the default namespace.
			if (namespaceUri == null || namespaceUri.Length == 0)
				return NamespaceUriIdentifier.Default;

			// The comparison is case-sensitive, so a URI that differs only in case maps to
			// Default. As a round trip, Rdl2003 gives the 2003 URI, which maps back to Rdl2003.
			if (string.Compare(namespaceUri, ReportlNamespaceUri) == 0)
				return NamespaceUriIdentifier.Default;
			if (string.Compare(namespaceUri, Rdl2003NamespaceUri) == 0)
				return NamespaceUriIdentifier.Rdl2003;
            else if (string.Compare(namespaceUri, DDRdlExtensionNamespaceUri) == 0)
                return NamespaceUriIdentifier.RdlExtension;
            else if (string.Compare(namespaceUri, SnippetNamespaceUri) == 0)
                return NamespaceUriIdentifier.Snippet;

			return NamespaceUriIdentifier.Default;
		}


		/// <summary>
		/// Default Rdl namespace.
		/// Default namespace is the RDL 2005 namespace.
		/// </summary>
		private static string DefaultRdlNamespace
		{
			get
			{
				return Rdl2005NamespaceUri;
			}
        }

        /// <summary>
        /// The order is 2003, 2005, snippet; the extension namespace has no schema in this list.
        /// </summary>
        public static XmlSchema[] GetSchemas()
        {
            XmlSchema[] schemas = new XmlSchema[]
			{
				BuildXmlSchema(Rdl2003SchemaString),
				BuildXmlSchema(Rdl2005SchemaString),
                BuildXmlSchema(SnippetSchemaString)
            };
            return schemas;
        }

		private static string GetSchemaString(string resourceName)
		{
            // This returns null when no resource has that name, and the null is turned into an
            // exception below.
            Stream str = typeof(RdlTools).Assembly.GetManifestResourceStream(resourceName);

            if (str == null) throw new InvalidOperationException("Schema Resource not found.");
            using (TextReader reader = new StreamReader(str))
            {
                return reader.ReadToEnd();
            }
		}


		private static XmlSchema BuildXmlSchema(string schemaString)
		{
			if (schemaString == null)
				throw new NullReferenceException("schemaString");

			StringReader reader = new StringReader(schemaString);

			// With no validation handler, schema errors surface as an XmlSchemaException.
			return XmlSchema.Read(reader, null);
		}

		// Constants and fields ...
		private const string Rdl2003SchemaResourceFileName = "GrapeCity.ActiveReports.Testing.Tools.ReportDefinition_2003-10.xsd";
		private const string Rdl2003NamespaceUri = "http://schemas.microsoft.com/sqlserver/reporting/2003/10/reportdefinition";
		/// <summary>
		/// Static initializers run in declaration order, and each schema string here reads its
		/// resource during type initialization.
		/// </summary>
		private static string Rdl2003SchemaString = GetSchemaString(Rdl2003SchemaResourceFileName);

        private const string Rdl2005SchemaResourceFileName = "GrapeCity.ActiveReports.Testing.Tools.ReportDefinition_2005-01.xsd";
        private const string Rdl2005NamespaceUri = "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";
        private static string Rdl2005SchemaString = GetSchemaString(Rdl2005SchemaResourceFileName);

        private const string SnippetSchemaResourceFileName = "GrapeCity.ActiveReports.Testing.Tools.Snippet_2005-02.xsd";
        private const string SnippetNamespaceUri = "http://schemas.datadynamics.com/reporting/2005/02/snippet";
        private static string SnippetSchemaString = GetSchemaString(SnippetSchemaResourceFileName);

        private const string DDRdlExtensionNamespaceUri = "http://schemas.datadynamics.com/reporting/2005/02/reportdefinition";

		// Default namespace URI for Rdl2005 is chosen.
		public static readonly string ReportlNamespaceUri = DefaultRdlNamespace;


	}
}

/*
 * Enumerates four kinds of RDL namespace URI; Default is the zero value.
 */
using System.Xml.Schema;

namespace GrapeCity.ActiveReports.Test.ReportObjectModel.Rdl
{
    enum NamespaceUriIdentifier
    {
        Default,
		Rdl2003,
		Snippet,
		RdlExtension,
	}
}

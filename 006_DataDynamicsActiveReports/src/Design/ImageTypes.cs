/*
 * Enumerates the kinds of image shown for report items and XML nodes.
 */
namespace DataDynamics.ActiveReports.Design
{
	public enum ImageTypes
	{
		MainReport = 0,
		Section = 1,
		Control = 2,
		XmlDocument = 3,
		XmlNode = 4,
		XmlAttribute = 5,
		XmlAttributeIterator = 6,
		XmlNodeDefaultIterator = 7,
		XmlNodeIterator = 8,
		Fields = 9,
		BoundFields = 11,
		CalculatedFields = 12,
		Parameters = 13,
		Parameter = 14,
		ReportSettings = 15,
		/// <summary>
		/// CalculatedField and BoundField both have the value 10, so they compare equal and
		/// converting 10 back to a name cannot tell them apart.
		/// </summary>
		CalculatedField = 10,
		BoundField = 10
	}
}

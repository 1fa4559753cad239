/*
 * Holds an ordinal, a caption, an XML document and a type.
 */
namespace DataDynamics.ActiveReports.Design
{
	internal class SourceDescriptor
	{
		internal int Ordinal;
		internal string Caption;
		internal System.Xml.XmlDocument Document;
		internal System.Type Kind;

		public SourceDescriptor()
		{
		}

	}
}

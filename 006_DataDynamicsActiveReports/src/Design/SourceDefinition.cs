/*
 * Holds an index, a label, a layout document and a content type.
 */
namespace DataDynamics.ActiveReports.Design
{
	internal class SourceDefinition
	{
		internal int Index;
		internal string Label;
		internal System.Xml.XmlDocument Layout;
		internal System.Type ContentType;

		public SourceDefinition()
		{
		}

	}
}

/*
 * ProcessNode accepts an XML node; its empty body does nothing.
 */
using System.Xml;

namespace DataDynamics.ActiveReports
{
	internal class XmlNodeProcessor
	{
		public XmlNodeProcessor()
		{
		}

		internal void ProcessNode(System.Xml.XmlNode node)
		{
		}
	}
}

using System;
using System.Collections;
using System.Reflection;
using System.Xml;

namespace DataDynamics.ActiveReports.Chart.Exchange
{
	/// <summary>
	/// Saves a chart control's settings as XML and loads them back. The properties are written in an
	/// order that puts chart areas and legends before the titles and series that refer to them.
	/// </summary>
	internal sealed class Persistence
	{
		private static readonly string[] properties = { "GridLayout", "Backdrop", "Border", "ChartAreas", "Legends", "Titles", "Series", "UIOptions", "DeviceMode", "ColorPalette" };

		private Persistence()
		{
		}

		/// <summary>Writes the chart into the element; includeData writes the series' points too.</summary>
		public static void ToXml(SharpGraph graph, XmlElement node, bool includeData)
		{
			GraphXmlSerializationContext context = new GraphXmlSerializationContext(GraphXmlSerializationContext.DirectionType.ToXml, node.OwnerDocument, includeData);
			foreach (string name in properties)
			{
				PropertyInfo property = typeof(SharpGraph).GetProperty(name);
				node.AppendChild(GraphXmlHelper.SerializeNode(property.GetValue(graph, null), name, context));
			}
		}

		public static void ToXml(SharpGraph graph, string fileName, bool includeData)
		{
			XmlDocument document = new XmlDocument();
			XmlElement root = document.CreateElement("SharpGraph");
			document.AppendChild(root);
			ToXml(graph, root, includeData);
			document.Save(fileName);
		}

		/// <summary>Reads the chart from an element written by ToXml (or a template); missing properties keep their values.</summary>
		public static void FromXml(SharpGraph graph, XmlElement node)
		{
			GraphXmlSerializationContext context = new GraphXmlSerializationContext(GraphXmlSerializationContext.DirectionType.FromXml, node.OwnerDocument, true);
			graph.BeginInit();
			try
			{
				foreach (string name in properties)
				{
					XmlNode child = node.SelectSingleNode(name);
					if (child == null)
						continue;
					PropertyInfo property = typeof(SharpGraph).GetProperty(name);
					object value = property.GetValue(graph, null);
					GraphXmlHelper.DeserializeNode(ref value, child, property.PropertyType, context);
					if (!(value is IList) || value.GetType().IsArray)
						property.SetValue(graph, value, null);
				}
			}
			finally
			{
				graph.EndInit();
			}
			graph.RefreshData();
		}

		public static void FromXml(SharpGraph graph, string fileName)
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.Load(fileName);
			FromXml(graph, document.DocumentElement);
		}
	}
}

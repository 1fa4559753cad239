using System.IO;
using System.Text;
using System.Xml;
using HtmlAgilityPack;

namespace DataDynamics.EvviRio.Decoder.Sgml {
    /// <summary>
    /// Reads loose HTML (unclosed tags, bare attributes, entities) into a well-formed XmlDocument,
    /// ksv, for the HTML importer. The parsing is HtmlAgilityPack's; element and attribute names
    /// come out in lower case, and several top-level elements are wrapped in one html element.
    /// </summary>
    internal class ib {
        public readonly XmlDocument ksv = new XmlDocument();

        public ib(string html) {
            HtmlDocument source = new HtmlDocument();
            source.LoadHtml(html);
            Convert(source);
        }

        public ib(Stream stream, Encoding encoding) {
            HtmlDocument source = new HtmlDocument();
            if (encoding == null)
                source.Load(stream, true);
            else
                source.Load(stream, encoding);
            Convert(source);
        }

        private void Convert(HtmlDocument source) {
            int elements = 0;
            foreach (HtmlNode node in source.DocumentNode.ChildNodes) {
                if (node.NodeType == HtmlNodeType.Element)
                    elements++;
            }
            XmlNode root = ksv;
            if (elements != 1)
                root = ksv.AppendChild(ksv.CreateElement("html"));
            foreach (HtmlNode node in source.DocumentNode.ChildNodes) {
                if (elements == 1 && node.NodeType != HtmlNodeType.Element)
                    continue;
                Append(root, node);
            }
        }

        private void Append(XmlNode parent, HtmlNode node) {
            switch (node.NodeType) {
                case HtmlNodeType.Element: {
                    XmlElement element = ksv.CreateElement(XmlConvert.EncodeLocalName(node.Name.ToLowerInvariant()));
                    foreach (HtmlAttribute attribute in node.Attributes) {
                        string name = XmlConvert.EncodeLocalName(attribute.Name.ToLowerInvariant());
                        if (!element.HasAttribute(name))
                            element.SetAttribute(name, HtmlEntity.DeEntitize(attribute.Value ?? ""));
                    }
                    parent.AppendChild(element);
                    foreach (HtmlNode child in node.ChildNodes)
                        Append(element, child);
                    break;
                }
                case HtmlNodeType.Text:
                    if (parent != ksv)
                        parent.AppendChild(ksv.CreateTextNode(HtmlEntity.DeEntitize(((HtmlTextNode)node).Text)));
                    break;
            }
        }
    }
}

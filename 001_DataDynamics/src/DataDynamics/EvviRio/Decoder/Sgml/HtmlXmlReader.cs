/*
 * Turns HTML text or a stream into a System.Xml document. Each constructor loads the markup with
 * HtmlAgilityPack and then calls Convert, which decides the document's root and walks the parsed
 * tree recursively through Append. Append copies elements, their attributes and text, and drops
 * every other node type, such as comments.
 */
using System.IO;
using System.Text;
using System.Xml;
using HtmlAgilityPack;

namespace DataDynamics.EvviRio.Decoder.Sgml {
    /// <summary>
    /// Reads loose HTML (unclosed tags, bare attributes, entities) into a well-formed XmlDocument,
    /// Document, for the HTML importer. The parsing is HtmlAgilityPack's; element and attribute names
    /// come out in lower case, and several top-level elements are wrapped in one html element.
    /// </summary>
    internal class HtmlXmlReader {
        /// <summary>
        /// Filled once by the constructor; callers read it only after construction.
        /// </summary>
        public readonly XmlDocument Document = new XmlDocument();

        public HtmlXmlReader(string html) {
            HtmlDocument source = new HtmlDocument();
            source.LoadHtml(html);
            Convert(source);
        }

        /// <summary>
        /// With a null encoding, Load(stream, true) lets HtmlAgilityPack detect the encoding from a
        /// byte order mark; otherwise the given encoding is used as is.
        /// </summary>
        public HtmlXmlReader(Stream stream, Encoding encoding) {
            HtmlDocument source = new HtmlDocument();
            if (encoding == null)
                source.Load(stream, true);
            else
                source.Load(stream, encoding);
            Convert(source);
        }

        private void Convert(HtmlDocument source) {
            // Counts the top-level elements, because an XmlDocument may hold only one document
            // element.
            int elements = 0;
            foreach (HtmlNode node in source.DocumentNode.ChildNodes) {
                if (node.NodeType == HtmlNodeType.Element)
                    elements++;
            }
            XmlNode root = Document;
            // With zero or several top-level elements, a synthetic html element becomes the root.
            // For example, "<p>a</p><p>b</p>" gives html containing both p elements.
            if (elements != 1)
                root = Document.AppendChild(Document.CreateElement("html"));
            foreach (HtmlNode node in source.DocumentNode.ChildNodes) {
                // With exactly one top-level element, that element becomes the document element,
                // and top-level text or other nodes are skipped, since the document node itself
                // cannot take them.
                if (elements == 1 && node.NodeType != HtmlNodeType.Element)
                    continue;
                Append(root, node);
            }
        }

        private void Append(XmlNode parent, HtmlNode node) {
            switch (node.NodeType) {
                case HtmlNodeType.Element: {
                    // The name is lower-cased, then EncodeLocalName escapes any characters that
                    // are illegal in an XML name, so odd HTML names cannot make CreateElement
                    // throw.
                    XmlElement element = Document.CreateElement(XmlConvert.EncodeLocalName(node.Name.ToLowerInvariant()));
                    foreach (HtmlAttribute attribute in node.Attributes) {
                        string name = XmlConvert.EncodeLocalName(attribute.Name.ToLowerInvariant());
                        // Attributes that differ only in case collapse to one name after
                        // lower-casing; the first one wins. Entities in the value are decoded, and
                        // a bare attribute gets an empty value.
                        if (!element.HasAttribute(name))
                            element.SetAttribute(name, HtmlEntity.DeEntitize(attribute.Value ?? ""));
                    }
                    parent.AppendChild(element);
                    foreach (HtmlNode child in node.ChildNodes)
                        Append(element, child);
                    break;
                }
                // Text is entity-decoded and appended under its element; it is never appended to
                // the document node itself.
                case HtmlNodeType.Text:
                    if (parent != Document)
                        parent.AppendChild(Document.CreateTextNode(HtmlEntity.DeEntitize(((HtmlTextNode)node).Text)));
                    break;
            }
        }
    }
}

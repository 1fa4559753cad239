/*
 * Builds a tree of distinct field paths from XML and answers path questions about it. LoadElement
 * and LoadNodes walk the XML recursively through LoadChildNodes. GetOrAddNode turns each element
 * or attribute into a FieldNode keyed by its slash-joined full path, so repeated elements share
 * one node. The nodes list keeps first-seen order for index access, and nodesByPath gives lookup
 * by path. MarkNodesFromXml flags the nodes that match a set of XML nodes and makes the first
 * match current, and GetRelativePath then gives any node's location relative to that current node.
 */
using System;
using System.Collections;

namespace DataDynamics.ActiveReports.Design
{
    internal class FieldTree
    {
        /// <summary>
        /// Holds every node in first-added order; GetNodeAt indexes into it and the flag resets
        /// walk it.
        /// </summary>
        private ArrayList nodes = new ArrayList();
        /// <summary>
        /// Maps each node's full path to its node; AddNode updates it together with nodes so both
        /// hold the same set.
        /// </summary>
        private Hashtable nodesByPath = new Hashtable(); 
        /// <summary>
        /// Set by MarkNodesFromXml; GetRelativePath measures from this node and returns null while
        /// it is unset.
        /// </summary>
        private FieldNode currentNode = null;

        public int Count
        {
            get
            {
                return nodes.Count;
            }
        }

        /// <summary>
        /// A node whose full path is already present is dropped silently, so the first node added
        /// for a path stays the one FindNode returns.
        /// </summary>
        public void AddNode(FieldNode pItem)
        {
            if (!nodesByPath.Contains(pItem.GetFullPath()))
            {
                nodes.Add( pItem );
                nodesByPath[pItem.GetFullPath()] = pItem;
            }
        }
        public FieldNode GetNodeAt(int index)
        {
            return (FieldNode)nodes[index];
        }
        /// <summary>
        /// Returns null when no node has this path.
        /// </summary>
        public FieldNode FindNode(string fullPath)
        {
            return (FieldNode)nodesByPath[fullPath];
        }
        
        /// <summary>
        /// Moves the IsCurrent flag off the previous node, so at most one node set through this
        /// method carries it.
        /// </summary>
        private void SetCurrentNode(FieldNode newNode)
        {
            if (currentNode != null)
            {
                currentNode.IsCurrent = false;
            }
            currentNode = newNode;
            if (currentNode != null)
            {
                currentNode.IsCurrent = true;
            }
        }
        
        /// <summary>
        /// Returns the path from the current node to pFieldNode, or "." when pFieldNode is the
        /// current node itself.
        /// </summary>
        public string GetRelativePath(FieldNode pFieldNode)
        {
            if (currentNode == null)
            {
                return null;
            }

            if (currentNode == pFieldNode)
            {
                return ".";
            }

            string uri;
            // In the first case the current node is an ancestor of the target, and the names
            // between them are joined downward: with current a/b and target a/b/c the result is
            // "c".
            FieldNode node = pFieldNode;
            while (node != null)
            {
                if (node == currentNode)
                {
                    break;
                }
                node = node.Parent;
            }

            if (node != null)
            {
                uri = pFieldNode.Name;
                node = pFieldNode.Parent;

                while (node != currentNode)
                {
                    uri = node.Name + "/" + uri;
                    node = node.Parent;
                }
                return uri;
            }
            // Otherwise the current node's ancestor chain is marked. The flags on every node are
            // cleared first, so marks left by an earlier current node cannot be taken for a common
            // ancestor.
            int nCount = nodes.Count;
            int i = 0;

            FieldNode fieldNode;
            for (; i < nCount; i++)
            {
                fieldNode = (FieldNode)nodes[i];
                fieldNode.IsOnCurrentPath = false;
            }
            node = currentNode;
            while (node != null)
            {
                node.IsOnCurrentPath = true;
                node = node.Parent;
            }

            // Walks up from the target, prepending each name until it reaches the first marked
            // node, which is the nearest common ancestor; null names are skipped.
            node = pFieldNode;
            uri = "";
            while (node != null)
            {
                if (node.IsOnCurrentPath)
                {
                    break;
                }

                if (node.Name != null)
                {
                    uri = "/" + node.Name + uri;
                }
                node = node.Parent;
            }

            int ind2 = 0;
            FieldNode commonAncestor = node;
            // With no common ancestor, the two nodes lie under different roots, as can happen
            // after LoadNodes adds several top-level nodes.
            if (node == null)
            {
                return null;
            }
            // Counts the steps from the current node up to the common ancestor, and each step
            // becomes one "..". With current a/b and target a/d/e, uri is "/d/e" after one step,
            // giving "../d/e"; with target a alone the result is "..".
            node = currentNode;
            while (node != commonAncestor)
            {
                node = node.Parent;
                ++ind2;
            }

            string str = "..";
            i = 0;
            for (; i < ind2 - 1; i++)
            {
                str = str + "/..";
            }
            str = str + uri;
            return str;
        }

        /// <summary>
        /// Clears IsMatched and IsCurrent on every node, then flags each node whose path equals an
        /// XML node's path; the first match in list order becomes current. XML nodes with no tree
        /// counterpart are ignored.
        /// </summary>
        internal void MarkNodesFromXml(System.Xml.XmlNodeList nodeList)
        {
            bool ifSetCurrent = false;
            int nCount = nodes.Count;
            int i = 0;
            FieldNode fieldNode;
            for (; i < nCount; i++)
            {
                fieldNode = (FieldNode)nodes[i];
                fieldNode.IsMatched = false;
                fieldNode.IsCurrent = false;
            }
            if (nodeList == null)
            {
                return;
            }
            nCount = nodeList.Count;
            i = 0;
            for (; i < nCount; i++)
            {
                System.Xml.XmlNode node = nodeList[i];
                string key = GetXmlNodePath(node);
                if (key != null)
                {
                    fieldNode = FindNode(key);
                    if (fieldNode != null)
                    {
                        if (!ifSetCurrent)
                        {
                            SetCurrentNode(fieldNode);
                            ifSetCurrent = true;
                        }
                        fieldNode.IsMatched = true;
                    }
                }
            }
        }

        /// <summary>
        /// Joins Name values from the node up to, but not including, the document: for item in
        /// &lt;root&gt;&lt;item/&gt;&lt;/root&gt; it gives "root/item". Keys match only where these
        /// names equal the ones used when loading.
        /// </summary>
        private string GetXmlNodePath(System.Xml.XmlNode pNode)
        {
            string str = pNode.Name;
            System.Xml.XmlNode parentNode = pNode.ParentNode;
            if (parentNode == null)
            {
                return str;
            }
            string name = parentNode.Name;
            switch (name)
            {
                case "#document":
                    return str;
            }
            return GetXmlNodePath(parentNode) + "/" + str;
        }
        internal void LoadElement(System.Xml.XmlElement xmlElement)
        {
            // The element becomes a top-level node named by its LocalName, and everything beneath
            // it is loaded under that node.
            FieldNode rootField = GetOrAddNode(null, xmlElement.LocalName);
            LoadChildNodes(rootField, xmlElement.ChildNodes);
        }
        internal void LoadNodes(System.Xml.XmlNodeList nodeList)
        {
            LoadChildNodes(null, nodeList);
        }

        private void LoadChildNodes(FieldNode pParentField, System.Xml.XmlNodeList pNodeList)
        {
            if (pNodeList == null)
            {
                return;
            }
            int distCount = pNodeList.Count;
            int j = 0;
            while (j < distCount)
            {
                System.Xml.XmlNode cellItemNode = pNodeList[j];
                // Only these names are skipped; any other node kind is loaded under its Name like
                // an element.
                switch (cellItemNode.LocalName)
                {
                    case null:
                    case "":
                    case "#text":
                        break;
                    default:
                        string localName = cellItemNode.Name;
                        // Repeated sibling elements resolve to the same node, so each distinct
                        // path is recorded once however many times it occurs in the XML.
                        FieldNode childField = GetOrAddNode(pParentField, localName);
                        System.Xml.XmlAttributeCollection attributes = cellItemNode.Attributes;
                        if (attributes != null)
                        {
                            if (attributes.Count != 0)
                            {
                                int i = 0;
                                for (; i < attributes.Count; i++)
                                {
                                    System.Xml.XmlNode attributeNode = attributes[i];
                                    // The "@" prefix keeps an attribute's path apart from a child
                                    // element of the same name.
                                    FieldNode attr = GetOrAddNode(childField, "@" + attributeNode.LocalName);
                                    attr.IsAttribute = true;
                                }
                            }
                        }
                        System.Xml.XmlNodeList childNodes = cellItemNode.ChildNodes;
                        if (childNodes != null && childNodes.Count != 0)
                        {
                            LoadChildNodes(childField, childNodes);
                        }
                        break;
                }

                ++j;
            }
        }

        /// <summary>
        /// Builds a candidate node only to compute its path. If a node with that path exists, the
        /// candidate is discarded and the stored node is returned, so callers get the instance held
        /// in the collections.
        /// </summary>
        private FieldNode GetOrAddNode(FieldNode pParentField, string baseName)
        {
            FieldNode newField = new FieldNode(baseName, pParentField);
            string localPath = newField.GetFullPath();//full path to node
            if (localPath != null)
            {
                FieldNode existingNode = FindNode(localPath); //try to find similar node in collection
                if (existingNode == null)
                {
                    AddNode(newField);
                }
                else
                {
                    newField = existingNode;
                }
            }
            else
            {
                AddNode(newField);
            }
            return newField;
        }
        internal class FieldNode
        {
            private string fullPath;
            public string Name;
            public FieldNode Parent;
            public bool IsAttribute;
            public bool IsMatched;
            public bool IsCurrent;
            internal bool IsOnCurrentPath; //flag
            private int marker = 0;

            public FieldNode(string Name, FieldNode Parent)
            {
                this.Name = Name;
                this.Parent = Parent;
                fullPath = null;
                IsAttribute = false;
                IsMatched = false;
                IsCurrent = false;
                marker = 0;
            }
            /// <summary>
            /// Computed once and cached, recursing through the parents: root "a" with child "b"
            /// gives "a/b". Changing Name or Parent after the first call leaves the cached value
            /// unchanged.
            /// </summary>
            public string GetFullPath()
            {
                if (fullPath == null)
                {
                    if (Parent == null)
                    {
                        fullPath = Name;
                    }
                    else
                    {
                        string uri;
                        uri = Parent.GetFullPath();
                        fullPath = uri + "/" + Name;
                    }
                }
                return fullPath;
            }
        }
    }
}

/*
 * Reads records from an XML document, which is loaded from FileURL, parsed from a string by
 * LoadXML, or given directly as a node list through NodeList, and steps through them one record at
 * a time. The records are the nodes that RecordsetPattern selects as an XPath, or the root's child
 * nodes when the pattern is empty, and prefixes declared on the root element are registered so
 * that patterns and field expressions can use them. Every navigation and read member except EOF
 * and BOF calls CheckAccess first. When no node list exists yet, CheckAccess loads and selects the
 * records and sets the cursor back to the first record. MoveFirst and MoveNext move the position
 * and the current node, and Field evaluates an expression against the current node.
 */
using System;
using System.IO;
using System.Xml;

namespace DataDynamics.ActiveReports.DataSources
{
	public class XMLDataSource : IDataSourceInfo
	{
		#region private members
		private string m_fileURL;
		private string m_pattern;
		private XmlDocument m_ixmlDocument;
		private XmlNode m_currentNode;
		private XmlNodeList m_nodeList;
		private bool m_validateOnParse = false;
		private int m_position = 0;
		private int m_recordCount = 0;
		private bool m_bBOF = true;
		private bool m_bEof = false;
		private bool m_bDirectXML = false;
		private XmlNamespaceManager m_namespaceManager = null;

		/// <summary>
		/// Writes an XmlDataSource element with FileURL and Pattern attributes, the same two names
		/// that ReadLayout reads back.
		/// </summary>
		internal void WriteLayout( XmlDocument layoutDoc,  XmlElement node )
		{
			XmlElement elm = layoutDoc.CreateElement( "XmlDataSource" );
			node.AppendChild( elm );

			XmlAttribute attr = layoutDoc.CreateAttribute( "FileURL" );
			attr.Value = FileURL;
			elm.Attributes.Append( attr );

			attr = layoutDoc.CreateAttribute( "Pattern" );
			attr.Value = RecordsetPattern;
			elm.Attributes.Append( attr );
		}

		/// <summary>
		/// Each attribute is applied only when present. It goes through the property setter, so
		/// each one raises Changed.
		/// </summary>
		internal void ReadLayout( XmlNode node )
		{
			XmlAttribute attribute;

			if ((attribute = node.Attributes["FileURL"])!=null)
			{
				FileURL = attribute.Value;
			}
			if ((attribute = node.Attributes["Pattern"])!=null)
			{
				RecordsetPattern = attribute.Value;
			}
		}

		#region Properties
		/// <summary>
		/// The data source is named by its record pattern.
		/// </summary>
		string IDataSourceInfo.Name
		{
			get { return m_pattern; }
		}

		public string FileURL
		{
			get{return m_fileURL;}
			set 
			{
				m_fileURL = value;
				OnChanged(); 
			}
		}
		public string RecordsetPattern
		{
			get{return m_pattern;}
			set 
			{
				m_pattern = value; 
				// The nodes are selected again only when a document is loaded and no node list is
				// held. Once a list exists, a new pattern takes effect only after ReadXML or
				// LoadXML clears it, and the position is not reset here.
				if(m_nodeList == null && m_ixmlDocument != null)
				{
					ReplaceNodeList( m_ixmlDocument, RecordsetPattern, ref m_nodeList );
					if(m_nodeList != null)
						m_recordCount = m_nodeList.Count;
				}
				OnChanged(); 
			}
		}
		#endregion

		#region External methods

		/// <summary>
		/// Puts the cursor fields back to their starting state: no records, position 0, before the
		/// first record.
		/// </summary>
		private void InitVars()
		{
			m_recordCount = 0;
			m_position = 0;
			m_bBOF = true;
			m_bEof = false;
			m_bDirectXML = false;
		}

		public void MoveFirst()
		{
			CheckAccess();
			m_position = 0;
			m_bBOF = true;
			m_bEof = (m_recordCount==0);
			m_bDirectXML = false;
			// With zero records the current node is left as it was, and EOF is true.
			if(m_position < m_recordCount) m_currentNode = m_nodeList[m_position];
		}
		
		/// <summary>
		/// Helper to access XML data
		/// </summary>
		private void ReadXML()
		{
			m_bDirectXML = false;
			// Loading from a file requires FileURL. The old node list and current node are dropped
			// before the document is loaded again.
			if(FileURL == null || FileURL.Length == 0) 
				throw new ReportDataException(Localization.ResourceStrings.GetText("DataSourcesException1", "FileURL not set or empty"));
			if(m_ixmlDocument == null)
				m_ixmlDocument = new XmlDocument();

			if( m_nodeList != null )
			{
				m_nodeList = null;
			}
			if( m_currentNode != null )
			{
				m_currentNode = null;
			}

			XmlReader reader;
			XmlTextReader tr = new XmlTextReader(FileURL);
			// When validation is off, the resolver is cleared so that external references are not
			// resolved. When it is on, the text reader is wrapped in a validating reader, and both
			// are closed after loading.
			if (!m_validateOnParse)
				tr.XmlResolver = null;
			if (m_validateOnParse)
				reader = new XmlValidatingReader(tr);
			else
				reader = tr;

			m_ixmlDocument.Load(reader);

			reader.Close();
			if (reader is IDisposable) ((IDisposable)reader).Dispose();
			if (m_validateOnParse)
				tr.Close();
			// Only xmlns:prefix attributes on the root element are registered, so root
			// xmlns:a="urn:x" adds prefix a. A default xmlns has no prefix and is skipped. Any
			// exception stops the registration and is ignored.
			m_namespaceManager = new XmlNamespaceManager(m_ixmlDocument.NameTable);
			try
			{
				if (m_ixmlDocument.DocumentElement != null && m_ixmlDocument.DocumentElement.Attributes != null)
				{
					int count = m_ixmlDocument.DocumentElement.Attributes.Count;
					XmlAttributeCollection attrs =  m_ixmlDocument.DocumentElement.Attributes;
					for (int i = 0; i < count; i++)
					{
						XmlAttribute attr = attrs[i];
						if (attr.Prefix == "xmlns")
							m_namespaceManager.AddNamespace(attr.LocalName, attr.Value);
					}
				}
			}
			catch(Exception){}
			// The pattern is not checked for empty here, because ReplaceNodeList then falls back
			// to the root's child nodes.
			ReplaceNodeList( m_ixmlDocument, RecordsetPattern, ref m_nodeList );
			m_recordCount = m_nodeList.Count;
			m_position = 0;
			m_bBOF = true;
			m_bEof = (m_recordCount==0);
		}

		/// <summary>
		/// Loads XML from a fragment
		/// </summary>
		public void LoadXML( string xmlFragment )
		{
			// Does the same as ReadXML but parses a string, so FileURL is not needed.
			m_bDirectXML = false;
			if(m_ixmlDocument == null)
				m_ixmlDocument = new XmlDocument();
			if( m_nodeList != null )
			{
				m_nodeList = null;
			}
			if( m_currentNode != null )
			{
				m_currentNode = null;
			}

			XmlReader reader;

			if (m_validateOnParse)
			{
				XmlTextReader tr = new XmlTextReader(new StringReader(xmlFragment));
				reader = new XmlValidatingReader(tr);

				m_ixmlDocument.Load(reader);

				reader.Close();
				if (reader is IDisposable) ((IDisposable)reader).Dispose();
				tr.Close();
				if (tr is IDisposable) ((IDisposable)tr).Dispose();
			}
			else
			{
				m_ixmlDocument.XmlResolver = null;
				m_ixmlDocument.LoadXml(xmlFragment);
			}
			m_namespaceManager = new XmlNamespaceManager(m_ixmlDocument.NameTable);
			try
			{
				if (m_ixmlDocument.DocumentElement != null && m_ixmlDocument.DocumentElement.Attributes != null)
				{
					int count = m_ixmlDocument.DocumentElement.Attributes.Count;
					XmlAttributeCollection attrs =  m_ixmlDocument.DocumentElement.Attributes;
					for (int i = 0; i < count; i++)
					{
						XmlAttribute attr = attrs[i];
						if (attr.Prefix == "xmlns")
							m_namespaceManager.AddNamespace(attr.LocalName, attr.Value);
					}
				}
			}
			catch(Exception){}
			// With an empty pattern nothing is selected, so the node list stays null and the
			// record count is 0.
			if (RecordsetPattern != null && RecordsetPattern.Length > 0)
				ReplaceNodeList( m_ixmlDocument, RecordsetPattern, ref m_nodeList );
			if(m_nodeList != null)
				m_recordCount = m_nodeList.Count;
			else
				m_recordCount = 0;
			m_position = 0;
			m_bBOF = true;
			m_bEof = (m_recordCount==0);
		}

		/// <summary>
		/// The new setting applies only to the next load.
		/// </summary>
		public bool ValidateOnParse
		{
			get
			{
				return m_validateOnParse;
			}
			set
			{
				m_validateOnParse = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Reading the document may load it from FileURL.
		/// </summary>
		public XmlDocument Document
		{
			get
			{
				CheckAccess();
				return m_ixmlDocument;
			}
		}
		private void ReplaceNodeList( XmlDocument pDoc, string pattern, ref XmlNodeList pNodeList )
		{
			if (pattern == null || pattern.Length == 0)
			{
				XmlElement root = pDoc.DocumentElement;
				if(root == null) throw new ReportDataException(Localization.ResourceStrings.GetText("DataSourcesException2", "Can't read XML data. DocumentElement not found"));
				pNodeList = root.ChildNodes;
			}
			else
			{
				string newPattern = pattern;
				try
				{
					if (m_namespaceManager != null)
					{
						pNodeList = pDoc.SelectNodes(newPattern, m_namespaceManager);
					}
					else
					{
						pNodeList = pDoc.SelectNodes(newPattern);
					}
				}
				catch(Exception orig)
				{
					try
					{
						if (m_namespaceManager != null)
						{
							if (newPattern.EndsWith("/") || newPattern.EndsWith("\\"))
								pNodeList = pDoc.SelectNodes(newPattern + "*", m_namespaceManager);
							else
								pNodeList = pDoc.SelectNodes(newPattern + "/*", m_namespaceManager);
						}
						else
						{
							if (newPattern.EndsWith("/") || newPattern.EndsWith("\\"))
								pNodeList = pDoc.SelectNodes(newPattern + "*");
							else
								pNodeList = pDoc.SelectNodes(newPattern + "/*");
						}
					}
					catch(Exception)
					{
						throw orig;
					}
				}
			}
		}

		/// <summary>
		/// Returns at once when a node list is held. Otherwise it loads from FileURL if no document
		/// exists and selects nodes for a non-empty pattern. It then throws ReportDataException
		/// when FileURL, the pattern or the node list is missing, and that FileURL check also
		/// applies to documents from LoadXML. On success the count is refreshed and the cursor
		/// moves to the first record, and Field sets the current node later.
		/// </summary>
		private bool CheckAccess()
		{
			// XML Not parsed or loaded
			if ( m_nodeList != null )
			{
				return true;
			}

			if ( m_ixmlDocument == null )
			{
				ReadXML();
			}

			if( m_pattern != null && m_pattern.Length > 0 )
			{
				if ( m_nodeList != null )
				{
					m_nodeList = null;
				}
				ReplaceNodeList( m_ixmlDocument, RecordsetPattern, ref m_nodeList );
			}

			if(m_fileURL == null || FileURL.Length == 0)
				throw new ReportDataException(Localization.ResourceStrings.GetText("DataSourcesException3", "FileURL is empty"));
			if(m_pattern == null || m_pattern.Length==0)
				throw new ReportDataException(Localization.ResourceStrings.GetText("DataSourcesException4", "RecordsetPattern empty"));
			if(m_nodeList == null)
				throw new ReportDataException(Localization.ResourceStrings.GetText("DataSourcesException5", "Invalid RecordsetPattern"));

			if(m_nodeList == null) return false;

			m_recordCount = m_nodeList.Count;
			m_position = 0;
			m_bBOF = true;
			m_bEof = (m_recordCount==0);

			return true;
		}
		#endregion

		#region Events
		public event EventHandler Changed;
		/// <summary>
		/// Raised with null event arguments.
		/// </summary>
		private void OnChanged()
		{
			if(Changed != null)
				Changed( this, null );
		}
		#endregion

		/// <summary>
		/// Setting a list skips all loading. Because CheckAccess returns early while a list is
		/// held, the list stays in use until it is set to null, and after that the next read goes
		/// through CheckAccess again.
		/// </summary>
		public XmlNodeList NodeList
		{
			get 
			{
				CheckAccess();
				return m_nodeList;
			}
			set 
			{ 
				m_bDirectXML = true;
				m_nodeList = value;
				m_currentNode = null;
				if(m_nodeList == null)
					m_recordCount = 0;
				else
					m_recordCount = m_nodeList.Count;
				m_position = 0;
				m_bBOF = true;
				m_bEof = (m_recordCount==0);
				OnChanged();
			}
		}
		#endregion

		#region IDataLayer implementation
		public int Count
		{
			get 
			{
				CheckAccess();
				return m_recordCount;
			}
		}
		public int CurrentPosition
		{
			get 
			{ 
				CheckAccess();
				return m_position;
			}
		}
		/// <summary>
		/// EOF and BOF report the last cursor state without triggering a load.
		/// </summary>
		public bool EOF 
		{
			get {return m_bEof;}
		}
		public bool BOF
		{
			get {return m_bBOF;}
		}
		/// <summary>
		/// Does nothing at EOF. With 3 records the positions are 0, 1 and 2, and a third call moves
		/// to 3 and sets EOF, while the current node stays on the last record.
		/// </summary>
		public void MoveNext()
		{
			CheckAccess();
			if (m_bEof)
				return;
			// Change position
			m_position++;
			m_bBOF = (m_position<=0);
			m_bEof = (m_position >= m_recordCount);
			// Get current Node
			if ( m_nodeList == null ) return;
			if ( m_position < m_recordCount )
			{
				m_currentNode = m_nodeList[ m_position ];
			}
		}
		/// <summary>
		/// When asNodeList is true, this returns every node that matches the expression relative to
		/// the current node. When it is false, it returns the inner text of the first match.
		/// </summary>
		public object Field(string name, bool asNodeList)
		{
			CheckAccess();
			if( m_nodeList == null) return null;

			// Just to be sure
			if( m_currentNode == null )
			{
				if(m_nodeList.Count == 0) return null;
				m_currentNode = m_nodeList[m_position];
			}
			if (asNodeList)
			{
				XmlNodeList nodeList; 
				if (m_namespaceManager != null)
				{
					nodeList = m_currentNode.SelectNodes(name, m_namespaceManager);
				}
				else
				{
					nodeList = m_currentNode.SelectNodes(name);
				}
				return nodeList; //Return a list of XMLNodes
			}
			else
			{
				XmlNode node;
				if (m_namespaceManager != null)
				{
					node = m_currentNode.SelectSingleNode(name, m_namespaceManager);
				}
				else
				{
					node = m_currentNode.SelectSingleNode(name);
				}
				if (node != null)
					return node.InnerText;
				// When the XPath finds nothing, each child's Name is compared literally with name,
				// and the text of the first match is returned. The result is null when neither
				// search finds anything.
				XmlNodeList children = m_currentNode.ChildNodes;
				if (children != null && children.Count > 0)
				{
					for (int i = 0, n = children.Count; i < n; i++)
					{
						if (children[i].Name == name)
							return children[i].InnerText;
					}
				}
				return null;
			}
		}
		#endregion
	}
}

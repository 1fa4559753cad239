/*
 * Opens a report data source chosen by SourceType and collects its field names. It handles OLE DB,
 * SQL and XML sources, or the report's existing data layer when SourceType is null. The caller
 * fills the public fields, then LoadFields raises ResultReady on whatever thread ran it. Errors
 * are stored in HasError and ErrorMessage rather than thrown. IsCancelled, set from another
 * thread, suppresses field reading and the event. FieldNames is built and cleared under a lock on
 * the instance, so Dispose cannot clear it while it is being filled.
 */
using System;
using System.Collections;
using System.Data;

using System.Windows;
using System.Windows.Forms;

using System.Data.OleDb;

using DataDynamics.ActiveReports.DataSources;


namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Loads the field names of a report's data source.
	/// </summary>
	internal class FieldLoader : IDisposable
	{
		public Type			SourceType		= null;
		public string		SourceLocation	= null;
		public string		Query			= null;
		/// <summary>
		/// Only the OLE DB and SQL sources use this; the XML and null-type paths ignore it.
		/// </summary>
		public int			CommandTimeout	= 30;
		/// <summary>
		/// This stays null when the source reports zero fields, so readers have to treat null as an
		/// empty list.
		/// </summary>
		public ArrayList	FieldNames		= null;
		public XmlTreeBuilder NodeProcessor	= null;
		public bool			HasError		= false;
		public string		ErrorMessage	= null;
		public bool			IsCancelled		= false;

		public ActiveReport3 Report			= null;

		private bool		m_Disposed		= false;

		public event EventHandler ResultReady;

		public void LoadFields()
		{
			FieldCollection flds = null;

			// The data layer is taken for every SourceType, but only the OLE DB, SQL and null-type
			// branches use it.
			DataLayer dLay = Report.DataLayer();

			if (SourceType == typeof(OleDBDataSource))
			{
				OleDBDataSource ds = new OleDBDataSource();
				ds.ConnectionString = SourceLocation;
				ds.SQL				= Query;
				ds.CommandTimeout   = CommandTimeout;
				
				dLay.DataSource = ds;
				try
				{
				    Application.DoEvents();
					dLay.Open();
				}
				catch(Exception ex)
				{
                    // Both arms record the message the same way. A failed open still falls through
                    // to Close and Dispose below.
                    if (ex is OleDbException)
                    {
                        OleDbException olex = ex as OleDbException;
					    ErrorMessage = olex.Message;
                        HasError = true;
                    }
                    else
                    {
                        ErrorMessage = ex.Message;
                        HasError = true;
                    }
				}

			    // A cancelled load reads no fields but still closes and disposes the data layer,
			    // and ResultReady is never raised.
				if (!HasError && !IsCancelled)
				{
					lock(this)
					{
						flds = dLay.Fields;
						int count = flds.Count;
						if (count > 0)
						{
							FieldNames = new ArrayList();
							for (int i = 0; i < count; i++)
								FieldNames.Add(flds[i].Name);
						}
					}
				}

				dLay.Close();
				dLay.Dispose();
			}
			else if (SourceType == typeof(SqlDBDataSource))
			{
				SqlDBDataSource ds = new SqlDBDataSource();
				ds.ConnectionString = SourceLocation;
				ds.SQL				= Query;
				ds.CommandTimeout   = CommandTimeout;
				
				dLay.DataSource = ds;
				try
				{
					dLay.Open();
				}
				catch(Exception ex)
				{
                    if (ex is System.Data.SqlClient.SqlException)
                    {
                        System.Data.SqlClient.SqlException olex = ex as System.Data.SqlClient.SqlException;
					    ErrorMessage = olex.Message;
                        HasError = true;
                    }
                    else
                    {
                        ErrorMessage = ex.Message;
                        HasError = true;
                    }
				}

				if (!HasError && !IsCancelled)
				{
					lock(this)
					{
						flds = dLay.Fields;
						int count = flds.Count;
						if (count > 0)
						{
							FieldNames = new ArrayList();
							for (int i = 0; i < count; i++)
								FieldNames.Add(flds[i].Name);
						}
					}
				}

				dLay.Close();
				dLay.Dispose();
			}
			
			if (SourceType == typeof(XMLDataSource))
			{
				XMLDataSource ds = new XMLDataSource();
				// The pattern "/" covers the whole document. The user's Query is used further down
				// as the XPath for record nodes.
				ds.FileURL			    = SourceLocation;
				ds.RecordsetPattern	    = "/";

				try
				{
					NodeProcessor = new XmlTreeBuilder();

					if(ds.Document == null)
					{
						NodeProcessor.ParseFieldInformations(ds.NodeList);
					}
					else
					{
						NodeProcessor.ParseFieldInformations(ds.Document.DocumentElement);
						if (ds.RecordsetPattern != null && ds.RecordsetPattern.Length > 0)
						{
							System.Xml.XmlNamespaceManager manager = new System.Xml.XmlNamespaceManager(ds.Document.NameTable);
							// Exceptions here, such as an invalid XPath in Query, are swallowed
							// without setting HasError. Only the zero-match case below reports a
							// problem, and even then the empty list is still parsed.
							try
							{
								if (ds.Document.DocumentElement != null && ds.Document.DocumentElement.Attributes != null)
								{
									System.Xml.XmlAttributeCollection atts = ds.Document.DocumentElement.Attributes;
									int count = atts.Count;
									for (int i = 0; i<count;i++)
									{
										System.Xml.XmlAttribute att = atts[i];
										// Registers each prefixed namespace declared on the root
										// so Query can use it; for example, xmlns:a="urn:x" adds
										// prefix a. A default xmlns declaration has an empty
										// Prefix and is skipped.
										if (att.Prefix == "xmlns")
										{
											manager.AddNamespace(att.LocalName, att.Value);
										}
									}
								}

								System.Xml.XmlNodeList nodeList = ds.Document.SelectNodes(Query, manager);
								if (nodeList.Count == 0)
								{
									ErrorMessage = string.Format(Resources.DesignerSettings.GetString("RecordsetPatternIncorrect", "The recordset pattern: {0} is incorrect."), Query);
									HasError = true;
								}

								NodeProcessor.ParseRecordsetFieldInformations(nodeList);
							}
							catch(Exception)
							{
							}
						}
					}
				}
				catch(Exception ex)
				{
					ErrorMessage = ex.Message;
					HasError = true;
				}
			}

			// A null SourceType opens the report's data layer with whatever source it already
			// holds.
			if (SourceType == null)
			{
				try
				{
					dLay.Open();
				}
				catch(Exception ex)
				{
					ErrorMessage = ex.Message;
					HasError = true;
				}

				if (!HasError && !IsCancelled)
				{
					lock(this)
					{
						flds = dLay.Fields;
						int count = flds.Count;
						if (count > 0)
						{
							FieldNames = new ArrayList();
							for (int i = 0; i < count; i++)
								FieldNames.Add(flds[i].Name);
						}
					}
				}

				dLay.Close();
				dLay.Dispose();
			}

			// A SourceType that matches no branch above arrives here with nothing loaded and still
			// raises ResultReady. Failed loads raise it too, with HasError set.
			if (IsCancelled) return;

			if (ResultReady != null)
			{
				ResultReady(this, null);
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			// A second call, or a call with disposing false, does nothing.
			if (disposing && !m_Disposed)
			{
				if (NodeProcessor != null)
				{
					NodeProcessor = null;
				}
				lock(this)
				{
					if (FieldNames != null)
					{
						FieldNames.Clear();
						FieldNames = null;
					}
				}
				m_Disposed = true;
			}
		}

		#endregion
	}
}

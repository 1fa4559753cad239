using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;

namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard
{
	/// <summary>
	/// Class to represent the database.
	/// 
	/// It maintains list of table definitions, database relations, 
	/// and a connection to the database itself.
	/// </summary>
	internal class DataSource
	{
		#region Fields

		private WizRelations m_relations = new WizRelations();
		private WizTableDefs m_tableDefs = new WizTableDefs();
		private OleDbConnection m_ADOConnection;
		public string connectionStr;
		private bool bDBOpenFlag = false;

		#endregion

		#region Propertys

		public WizRelations relations
		{
			get { return m_relations; }
		}
		public WizTableDefs tableDefs
		{
			get { return m_tableDefs; }
		}
		public OleDbConnection ADOConnection
		{
			get
			{
				return m_ADOConnection;
			}
			set
			{
				m_ADOConnection = value;
			}
		}

		#endregion

		public DataSource()
		{
			return;
		}

		public bool OpenDataSource()
		{
			try
			{
				// Closing an already open connection fires StateChange, clearing the cached tables
				// and relations before the reopen reloads them.
				if (bDBOpenFlag)
				{
					m_ADOConnection.Close();
					bDBOpenFlag = false;
				}
				// The connection is made on the first open, not with the wizard: Mono has no OLE DB
				// (its OleDbConnection throws NotImplementedException), and the wizard's pages after
				// the connection page run on the tables and fields read here. Opening it raises
				// StateChange, which fills table definitions and relations; any other state clears
				// them.
				if (m_ADOConnection == null)
				{
					m_ADOConnection = new OleDbConnection();
					m_ADOConnection.StateChange += new StateChangeEventHandler(MyStateChangeEventHandler);
				}
				m_ADOConnection.ConnectionString = connectionStr;
				m_ADOConnection.Open();
				bDBOpenFlag = true;
				return (true);
			}
			catch (Exception e)
			{
				// A failed open leaves the flag false, so the next call will not try to close the
				// connection first.
				bDBOpenFlag = false;
				throw(e);
			}
		}

		private bool popTableDefs()
		{
			try
			{
				if (m_ADOConnection != null)
				{
				 	if (m_ADOConnection.State == ConnectionState.Open)
					{
						string tableName;
						bool isharedFlag;
						DataTable rcdTable = new DataTable();

						tableDefs.removeAll();
						// Restricts the schema query to rows whose table type is exactly "TABLE".
						rcdTable =  m_ADOConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
						foreach (DataRow elem in rcdTable.Rows)
						{
							tableName = elem["TABLE_NAME"].ToString();
							// The match must come after position zero; a type that begins with
							// "SYSTEM" gives zero and is not flagged.
							isharedFlag = (elem["TABLE_TYPE"].ToString().IndexOf("SYSTEM") > 0);
							m_tableDefs.Add(tableName, m_ADOConnection, isharedFlag);
						}
						return (true);
					}
					else
						return(false);
				}
				else
					return(false);
			}
			catch (Exception e)
			{
				throw(e);
			}
		}

		private bool popRelations()
		{
			try
			{
				string pktableName;
				string fktableName;
				string pkcolumnName;
				string fkcolumnName;
				string Fname;

				DataTable forkyz = new DataTable();
				WizRelation relationDef = new WizRelation();

				relations.removeAll();

				// All restrictions are null, so every foreign key in the database is returned, one
				// row per column pair.
				forkyz = m_ADOConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys, new object[] { null, null, null, null, null });
				foreach (DataRow elem in forkyz.Rows)
				{
					pktableName = elem["PK_TABLE_NAME"].ToString();
					fktableName = elem["FK_TABLE_NAME"].ToString();
					pkcolumnName = elem["PK_COLUMN_NAME"].ToString();
					fkcolumnName = elem["FK_COLUMN_NAME"].ToString();
					Fname = elem["FK_NAME"].ToString();

					// The join expression is the duplicate key, so a column pair met again under
					// another row is added only once.
					if (! relations.IfExist("[" + pktableName + "].[" + pkcolumnName + "] = [" + fktableName + "].[" + fkcolumnName + "]"))
					{
						relations.Add(pktableName, fktableName, pkcolumnName, fkcolumnName, Fname, "[" + pktableName + "].[" + pkcolumnName + "] = [" + fktableName + "].[" + fkcolumnName + "]");
					}
				}
				// Returns false when the database has no foreign keys, which is not an error.
				if (relations.Count > 0)
					return(true);
				else
					return(false);
			}
			catch (Exception e)
			{
				throw(e);
			}
		}

		public void resetDataSource()
		{
			m_tableDefs.removeAll();
			m_relations.removeAll();
		}

		/**
		 * ADO Connection StateChange event handler
		 * used to retrieve table definitons and relations
		 * when the connection is open.
		 */
		public void MyStateChangeEventHandler(object sender, StateChangeEventArgs  e)
		{
			if (e.CurrentState == ConnectionState.Open)
			{
				popTableDefs();
				popRelations();
			}
			else
			{
				resetDataSource();
			}
			return;
		}
	}
}

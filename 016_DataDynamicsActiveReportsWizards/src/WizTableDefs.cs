using System;
using System.Data;
using System.Data.OleDb;

namespace DataDynamics.ActiveReports.Wizards.DataBaseWizard
{
	/// <summary>
	/// A table of the database with its columns in their order. IsSystem marks a system table.
	/// </summary>
	internal class WizTableDef
	{
		public string TableName;
		public bool IsSystem;
		public WizFields Fields = new WizFields();

		public WizTableDef(string tableName, bool isSystem)
		{
			TableName = tableName;
			IsSystem = isSystem;
		}
	}

	/// <summary>
	/// The tables of the database, or the tables the chosen fields come from; keyed by name.
	/// </summary>
	internal class WizTableDefs : WizList<WizTableDef>
	{
		public WizTableDefs() : base(table => table.TableName)
		{
		}

		public void Add(WizTableDef table)
		{
			items.Add(table);
		}

		/// <summary>
		/// Adds the table with its columns, read from the connection's column schema in their
		/// ordinal order; each column's OLE DB type is given as the matching DbType.
		/// </summary>
		public void Add(string tableName, OleDbConnection connection, bool isSystem)
		{
			WizTableDef table = new WizTableDef(tableName, isSystem);
			DataTable columns = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, tableName, null });
			foreach (DataRow column in columns.Select("", "ORDINAL_POSITION"))
			{
				OleDbParameter type = new OleDbParameter();
				type.OleDbType = (OleDbType)Convert.ToInt32(column["DATA_TYPE"]);
				table.Fields.Add(new SelectedField(tableName, column["COLUMN_NAME"].ToString(), type.DbType), 0);
			}
			Add(table);
		}

		public void removeAll()
		{
			RemoveAll();
		}
	}
}

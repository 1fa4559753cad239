/*
 * Puts one report's data source behind a single forward-only cursor. The DataSource setter files
 * the incoming object into the field for its type, and Open picks one branch from whichever field
 * is set. For OLE DB and SQL Client source objects, Open also opens a connection and reader, and
 * it maps column names to positions in a FieldCollection. MoveNext advances that branch and keeps
 * a 1-based dataPosition that GetCurrentValue reads as dataPosition - 1; each step is passed to
 * the report through RaiseFetchData. Close2 releases what Open created so that a later Open starts
 * again. A static Encrypt/Decrypt pair turns strings into Base64 ciphertext and back with a shared
 * key and IV.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using System.Data.Common;
using System.Security.Cryptography;
using System.IO;

namespace DataDynamics.ActiveReports
{
	internal class DataCursor:IDisposable
	{
        /// <summary>
        /// Key and IV shared by Encrypt and Decrypt; a string only round-trips if both stay the
        /// same. 32 bytes makes a 256-bit Rijndael key, and 16 bytes matches the default 128-bit
        /// block.
        /// </summary>
        private static byte[] cipherKey = new byte[32];
        private static byte[] cipherIV = new byte[16];
        
        /// <summary>
        /// Text goes through a StreamWriter into a CryptoStream over memStream. Closing the writer
        /// flushes it and writes the final padded block, and it also closes the streams beneath it;
        /// MemoryStream.ToArray still works after close, so the full ciphertext is Base64 encoded.
        /// </summary>
        internal static string Encrypt(string text)
        {
            MemoryStream memStream = new MemoryStream();
            RijndaelManaged rijndael = new RijndaelManaged();
            CryptoStream encStream = new CryptoStream(memStream, rijndael.CreateEncryptor(cipherKey, cipherIV), CryptoStreamMode.Write);
            StreamWriter sw = new StreamWriter(encStream);
            sw.Write(text);
            sw.Close();
            encStream.Close();
            return Convert.ToBase64String(memStream.ToArray());
        }
        
        /// <summary>
        /// Reverses Encrypt: Base64 decode, decrypt with the same key and IV, then read the whole
        /// result as text. Input that isn't Base64 throws FormatException; ciphertext made with
        /// other keys usually fails at padding with CryptographicException.
        /// </summary>
        internal static string Decrypt(string text)
        {
            string stText = String.Empty;
            byte[] bText = Convert.FromBase64String(text);
            MemoryStream memStream = new MemoryStream(bText);
            RijndaelManaged rijndael = new RijndaelManaged();
            CryptoStream decStream = new CryptoStream(memStream, rijndael.CreateDecryptor(cipherKey, cipherIV), CryptoStreamMode.Read);
            StreamReader sr = new StreamReader(decStream);
            stText = sr.ReadToEnd();
            sr.Close();
            return stText;
        }

		/// <summary>
		/// The report passed in at construction; MoveNext raises its fetch event and
		/// ParamQuery.Build receives it when a query contains field markers.
		/// </summary>
		ActiveReport crypto = null;
		DataDynamics.ActiveReports.DataSources.ListDataSource ListSource = null;
		IDataReader reader = null;
		DataSet dataset = null;
		DataView dataview = null;
		DataTable datatable = null;
		DataRow[] datarows = null;
		object dataobject = null;
		/// <summary>
		/// Branch flags set by Open. MoveNext only takes a branch when both its flag and its
		/// matching field are set; set_dataReader marks the DataSet branch.
		/// </summary>
		bool set_dataReader = false;
		bool set_dataView = false;
		bool dataTable = false;
		bool dataRows = false;
		/// <summary>
		/// Count of MoveNext calls since Open. The current row index is dataPosition - 1, so the
		/// first row becomes readable after the first MoveNext sets it to 1.
		/// </summary>
		int dataPosition = 0;
		bool Reader = false;
		/// <summary>
		/// True only when Open built the reader and connection itself, so a reader supplied by the
		/// caller is never closed here.
		/// </summary>
		bool openedReader = false;
		public string DataMember = null;
		bool opened = false;
		/// <summary>
		/// Open sets this, and the first MoveNext replaces it with whether the source was empty.
		/// While it is true, GetCurrentValue and GetListValue return null.
		/// </summary>
		internal bool IsFinished = false;
		/// <summary>
		/// End flag from the last MoveNext, after the report's fetch event may have changed it.
		/// AtEnd returns it, and the reader branch stops calling Read once it is true.
		/// </summary>
		bool read = false;
		System.Data.OleDb.OleDbConnection oleConnection = null;
		System.Data.SqlClient.SqlConnection sqlConnection = null;
		FieldCollection fields = null;
		public DataCursor(ActiveReport report)
		{
			crypto = report;
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		bool disposed = false;
		/// <summary>
		/// Reader and connections are closed only on the Dispose() path; the list source and data
		/// set are released on both paths. The disposed flag makes later calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool bdisposing)
		{
			if (disposed == false)
			{
				if (bdisposing)
				{
					if (openedReader)
					{
						if (reader != null)
						{
							reader.Close();
							reader.Dispose();
							if (oleConnection != null)
							{
								oleConnection.Close();
								oleConnection.Dispose();
							}
							if (sqlConnection != null)
							{
								sqlConnection.Close();
								sqlConnection.Dispose();
							}
						}
					}
				}
				if (ListSource != null)
				{
					ListSource.Dispose();
					ListSource = null;
				}
				if ( dataset != null) dataset.Dispose();
				if (dataview != null)
					dataview = null;
				if (datatable != null)
					datatable = null;
				if (datarows != null)
					datarows = null;
				fields = null;
			}
			disposed = true;
		}
		~DataCursor()
		{
			Dispose(false);
		}

		/// <summary>
		/// Where a reader was built from another object (an IList, or an OLE DB or SQL source),
		/// returns that object rather than the reader. Otherwise returns the reader, then the data
		/// set, then whatever was stored.
		/// </summary>
		public object DataSource
		{
			get
			{
				if (reader != null)
				{
					if (ListSource != null)
						return ListSource.List;
					if (reader is System.Data.OleDb.OleDbDataReader)
						return dataobject;
					if (reader is System.Data.SqlClient.SqlDataReader)
						return dataobject;
					return reader;
				}
				if (dataset != null)
					return dataset;
				if (dataobject != null)
					return dataobject;
				return null;
			}
			set
			{
				// Closes any open run first, so the previous run's reader and connection are
				// released before the fields are replaced.
				if (opened)
				{
					Close2();
				}
				// The order of these tests matters: DataView and DataRow[] both implement IList,
				// so they must be matched before the IList case below.
				if (value is IDataReader)
				{
					reader = (IDataReader)value;
					return;
				}
				if (value is DataSet)
				{
					dataset = (DataSet)value;
					return;
				}
				if (value is DataDynamics.ActiveReports.DataSources.XMLDataSource)
				{
					dataobject = value;
					return;
				}
				if (value is DataDynamics.ActiveReports.DataSources.OleDBDataSource)
				{
					dataobject = value;
					return;
				}
				if (value is DataDynamics.ActiveReports.DataSources.SqlDBDataSource)
				{
					dataobject = value;
					return;
				}
				if (value is DataView)
				{
					dataview = value as DataView;
					dataobject = value;
					return;
				}
				if (value is DataTable)
				{
					datatable = value as DataTable;
					dataobject = value;
					return;
				}
				// The collection is copied to an array, so MoveNext and GetCurrentValue handle
				// DataRowCollection and DataRow[] the same way.
				if (value is DataRowCollection)
				{
					DataRowCollection rows = value as DataRowCollection;
					DataRow[] datarows = new DataRow[rows.Count];
					rows.CopyTo(datarows, 0);
					this.datarows = datarows;
					dataobject = value;
					return;
				}
				if (value is DataRow[])
				{
					datarows = value as DataRow[];
					dataobject = value;
					return;
				}
				// Any other IList is wrapped in a ListDataSource that serves as the reader. A
				// value of any type not tested here leaves every field unchanged.
				if (value is System.Collections.IList)
				{
					ListSource = new DataDynamics.ActiveReports.DataSources.ListDataSource(value as System.Collections.IList);
					reader = ListSource;
					dataobject = value;
					return;
				}
				// Null clears the stored object, data set, reader and list source, but not a view,
				// table or row array.
				if (value == null)
				{
					dataobject = null;
					dataset = null;
					reader = null;
					ListSource = null;
				}
			}
		}

		public bool AtEnd
		{
			get
			{
				return read;
			}
		}
		/// <summary>
		/// A "&lt;%" marker means the query must be expanded by ParamQuery.Build before running; a
		/// null query counts as plain.
		/// </summary>
		static bool IsQueryWithFields(string sql)
		{
			if (sql == null) return false;
			if (sql.IndexOf("<%") != -1) return true;
			return false;
		}
		/// <summary>
		/// IsFinished and read are reset before the opened check, so a repeat call clears them
		/// while the position stays where it is.
		/// </summary>
		public void Open()
		{
			IsFinished = true;
			read = false;
			//clear state
			if (opened)
				return;
			// Close2 lets go of a table, view, rows or reader after a run; a source still held
			// as dataobject is taken up again, so the next run reads it from the start.
			if (dataobject != null && reader == null && dataview == null && datatable == null && datarows == null)
				DataSource = dataobject;
			// Per-run flags are cleared before exactly one is chosen below.
			Reader = false;
			set_dataView = false;
			dataTable = false;
			dataRows = false;
			openedReader = false;
			dataPosition = 0;
			// Fields survive across runs. Names already present keep their slot and only get a new
			// dataIndex below.
			if (fields == null)
				fields = new FieldCollection(this);
			// Priority order: reader, data set, view, table, rows, then the stored source object.
			if (reader != null)
			{
				Reader = true;
			}
			else if (dataset != null)
			{
				set_dataReader = true;
			}
			else if (dataview != null)
			{
				set_dataView = true;
			}
			else if (datatable != null)
			{
				this.dataTable = true;
			}
			else if (datarows != null)
			{
				this.dataRows = true;
			}
			else if (dataobject != null)
			{
				if (dataobject is DataDynamics.ActiveReports.DataSources.OleDBDataSource)
				{
					Reader = true;
					DataDynamics.ActiveReports.DataSources.OleDBDataSource ods = (DataDynamics.ActiveReports.DataSources.OleDBDataSource)dataobject;
					// If both strings are empty, Reader is set but reader stays null. MoveNext
					// then falls through to the final branch, which yields one row with no data.
					if (ods.ConnectionString.Length != 0 || ods.SQL.Length != 0)
					{
						System.Data.OleDb.OleDbConnection connection = new System.Data.OleDb.OleDbConnection();
						connection.ConnectionString = ods.ConnectionString;
						connection.Open();
						System.Data.OleDb.OleDbCommand command;
						if (IsQueryWithFields(ods.SQL))
						{
							// Expands the query's field markers through the report before the
							// command is built.
							string sql = ParamQuery.Build(crypto, ods.SQL, false);
							command = new System.Data.OleDb.OleDbCommand(sql, connection);
						}
						else
						{
							command = new System.Data.OleDb.OleDbCommand(ods.SQL, connection);
						}
						command.CommandTimeout = ods.CommandTimeout;
						reader = command.ExecuteReader();
						// The connection is kept so Close2 and Dispose can close it together with
						// the reader.
						oleConnection = connection;
						openedReader = true;
					}
				}
				else if (dataobject is DataDynamics.ActiveReports.DataSources.SqlDBDataSource)
				{
					Reader = true;
					DataDynamics.ActiveReports.DataSources.SqlDBDataSource sds = (DataDynamics.ActiveReports.DataSources.SqlDBDataSource)dataobject;
					System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(sds.ConnectionString);
					connection.Open();
					System.Data.SqlClient.SqlCommand command;
					if (IsQueryWithFields(sds.SQL))
					{
						string sql = ParamQuery.Build(crypto, sds.SQL, false);
						command = new System.Data.SqlClient.SqlCommand(sql, connection);
					}
					else
					{
						command = new System.Data.SqlClient.SqlCommand(sds.SQL, connection);
					}
					command.CommandTimeout = sds.CommandTimeout;
					reader = command.ExecuteReader();
					sqlConnection = connection;
					openedReader = true;
				}
				else if (dataobject is DataDynamics.ActiveReports.DataSources.XMLDataSource)
				{
					DataDynamics.ActiveReports.DataSources.XMLDataSource xds = (DataDynamics.ActiveReports.DataSources.XMLDataSource)dataobject;
					// Rewinds an XML source that has already been read; MoveNext also calls
					// MoveFirst when dataPosition is 0.
					if ( xds.CurrentPosition != 0 ) xds.MoveFirst(); 
					
				}
			}

			//initialize fields in case of reader
			if (reader != null)
			{
				// Column names come from the schema's ColumnName column when there is at least one
				// schema row per field; otherwise names are generated. For example, 3 columns with
				// no schema map Field0, Field1 and Field2 to dataIndex 0, 1 and 2.
				int vFieldCount = reader.FieldCount;
				int vCounter;
				System.Data.DataTable schema = reader.GetSchemaTable();
				int cp = -1;
				if (schema != null && schema.Rows.Count >= vFieldCount)
				{
					cp = schema.Columns.IndexOf("ColumnName");
				}
				for (vCounter = 0; vCounter < vFieldCount; vCounter++)
				{
					if (schema != null && cp != -1)
					{
						object[] arrF = schema.Rows[vCounter].ItemArray;
						string sF = arrF.GetValue(cp).ToString();
						int idx = fields.FindIndex(sF);
						if (idx == -1)
						{
							idx = fields.Add(sF);
						}
						fields[idx].dataIndex = vCounter;
					}
					else
					{
						string sF = "Field" + vCounter.ToString();
						int idx = fields.FindIndex(sF);
						if (idx == -1)
						{
							idx = fields.Add(sF);
						}
						fields[idx].dataIndex = vCounter;
					}
				}
			}//initialize fields in case of System.Data.DataView
			else if (this.dataview != null)
			{
				System.Data.DataColumnCollection cols = this.dataview.Table.Columns;
				int fc = cols.Count;
				for (int i = 0; i < fc; i++)
				{
					string sF = cols[i].ColumnName;
					int idx = fields.FindIndex(sF);
					if (idx == -1)
					{
						idx = fields.Add(sF);
					}
					fields[idx].dataIndex = i;
				}
			}//initialize fields in case of System.Data.DataTable
			else if (this.datatable != null)
			{
				System.Data.DataColumnCollection cols = this.datatable.Columns;
				int fc = cols.Count;
				for (int i = 0; i < fc; i++)
				{
					string sF = cols[i].ColumnName;
					int idx = fields.FindIndex(sF);
					if (idx == -1)
					{
						idx = fields.Add(sF);
					}
					fields[idx].dataIndex = i;
				}
			}//initialize fields in case of System.Data.DataRowCollection
			else if (this.datarows != null)
			{
				// An empty array yields no fields, because the columns are taken from the first
				// row's table.
				if (this.datarows.Length != 0)
				{
					System.Data.DataColumnCollection cols = this.datarows[0].Table.Columns;
					int fc = cols.Count;
					for (int i = 0; i < fc; i++)
					{
						string sF = cols[i].ColumnName;
						int idx = fields.FindIndex(sF);
						if (idx == -1)
						{
							idx = fields.Add(sF);
						}
						fields[idx].dataIndex = i;
					}
				}
			}
			else if (dataset != null)
			{
				//initialize fields in case of System.Data.DataSet
				if (dataset.Tables[DataMember] == null)
				{
					// Raised when the data set has no table under DataMember, before any field is
					// mapped.
					throw new ReportDataException(Localization.ResourceStrings.GetLocalizedString("DataLayerException1","DataMember not found. Please check your report DataSource and DataMember properties"));
				}
				System.Data.DataColumnCollection cols = dataset.Tables[DataMember].Columns;
				int fc = cols.Count;
				for (int i = 0; i < fc; i++)
				{
					string sF = cols[i].ColumnName;
					int idx = fields.FindIndex(sF);
					if (idx == -1)
					{
						idx = fields.Add(sF);
					}
					fields[idx].dataIndex = i;
				}
			}
			// Set only after mapping succeeds, so a throw above leaves the cursor closed and the
			// next MoveNext calls Open again.
			opened = true;
		}
		public void ClearFields()
		{
			if (fields != null && fields.Count != 0)
			{
				fields.Clear();
			}
		}
		/// <summary>
		/// Closes only readers and connections that Open created. It always drops the reader and
		/// data set, but drops a view, table or row array only if that branch ran. The setter never
		/// stores a DataSet or IDataReader in dataobject, so those must be assigned again after
		/// this.
		/// </summary>
		public void Close2()
		{
			if (opened)
			{
				if (Reader)
				{
					if (openedReader)
					{
						if (reader != null)
						{
							reader.Close();
							reader.Dispose();
							if (oleConnection != null)
							{
								oleConnection.Close();
								oleConnection.Dispose();
								oleConnection = null;
							}
							if (sqlConnection != null)
							{
								sqlConnection.Close();
								sqlConnection.Dispose();
								sqlConnection = null;
							}
						}
					}
				}
			}
			reader = null;
			dataset = null;
			if (set_dataView)
				dataview = null;
			if (dataTable)
				datatable = null;
			if (dataRows)
				datarows = null;
			opened = false;
		}

		/// <summary>
		/// The reader is cast to ListDataSource. Any exception, including a reader of another type,
		/// gives null.
		/// </summary>
		public object GetListValue(string fieldName, int cookie)
		{
			if (IsFinished)
				return null;
			object retValue;
			if (reader != null)
			{
				try
				{
					retValue = ((DataDynamics.ActiveReports.DataSources.ListDataSource)reader).GetValue(fieldName, cookie);
				}
				catch (Exception)
				{
					retValue = null;
				}
			}
			else
			{
				return null;
			}
			return retValue;
		}
		/// <summary>
		/// cookie is the column position recorded as dataIndex. The branch order matches Open; for
		/// example, after the second MoveNext on a table, dataPosition is 2 and Rows[1] is read.
		/// </summary>
		public object GetCurrentValue(int cookie)
		{
			if (IsFinished)
				return null;
			if (reader != null)
			{
				return reader.GetValue(cookie);
			}
			if (dataset != null)
			{
				return dataset.Tables[DataMember].Rows[dataPosition - 1].ItemArray[cookie];
			}
			if (dataview != null)
			{
				//get Data from System.Data.DataView
				return dataview[dataPosition - 1].Row.ItemArray[cookie];
			}
			if (datatable != null)
			{
				//get Data from System.Data.DataTable
				return datatable.Rows[dataPosition - 1].ItemArray[cookie];
			}
			if (datarows != null)
			{
				//get Data from System.Data.DataRow[]
				return datarows[dataPosition - 1].ItemArray[cookie];
			}
			return null;
		}

		/// <summary>
		/// XML sources are looked up by name. For readers, fieldName is compared with schema
		/// ColumnName values, ignoring case under the invariant culture, and the first match is
		/// returned. Any other source returns null.
		/// </summary>
		public object GetFieldValue(string fieldName)
		{
			DataDynamics.ActiveReports.DataSources.XMLDataSource dsds = this.DataSource as DataDynamics.ActiveReports.DataSources.XMLDataSource;
			if (dsds != null)
				return dsds.Field(fieldName, false);
			if (Reader) if (reader != null)
				{
					System.Data.DataTable table = reader.GetSchemaTable();
					int pos = table.Columns.IndexOf("ColumnName");
					if (pos != -1)
					{
						for (int i = 0; i < table.Rows.Count; i++)
						{
							string curField = (string)table.Rows[i].ItemArray.GetValue(pos);
							if (string.Compare(curField, fieldName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
							{
								return reader.GetValue(i);
							}
						}
					}
				}
			return null;
		}
		internal bool IsXmlSource
		{
			get
			{
				return this.DataSource is DataDynamics.ActiveReports.DataSources.XMLDataSource;
			}
		}
		/// <summary>
		/// Opens on first use. Every branch works out an end flag, advances dataPosition, records
		/// emptiness on the first call, clears loaded field values on a new row, and lets the
		/// report change the flag through RaiseFetchData before storing it in read.
		/// </summary>
		public bool MoveNext()
		{
			if (!opened)
			{
				Open();
			}
			bool boef;
			if (Reader && reader != null)
			{
				// Once the end is reached, the reader is not read again and the position stops
				// growing.
				if (this.read)
				{
					boef = true;
				}
				else
				{
					boef = !reader.Read();
					dataPosition++;
				}
				if (!boef)
				{
					fields.ResetValueLoaded();
				}
				// On the first call, loaded values are cleared even when the reader is already
				// empty.
				if (dataPosition == 1)
				{
					fields.ResetValueLoaded();
					this.IsFinished = boef;
				}
				if (crypto != null)
				{
					crypto.RaiseFetchData(ref boef);
				}
				this.read = boef;
				return !boef;
			}
			else if (set_dataReader && dataset != null)
			{
				bool bEOF;
				// Worked example with 2 rows: calls one and two see positions 0 and 1, both below
				// 2, so they return rows. Call three sees 2 and ends, leaving dataPosition at 3.
				if (dataPosition >= dataset.Tables[DataMember].Rows.Count)
				{
					bEOF = true;
				}
				else
				{
					bEOF = false;
				}
				dataPosition++;
				if (dataPosition == 1)
				{
					this.IsFinished = bEOF;
				}
				if (!bEOF)
				{
					fields.ResetValueLoaded();
				}
				if (crypto != null)
				{
					crypto.RaiseFetchData(ref bEOF);
				}
				this.read = bEOF;
				return !bEOF;
			}
			else if (set_dataView && dataview != null)
			{
				bool bEOF;
				if (dataPosition >= dataview.Count)
				{
					bEOF = true;
				}
				else
				{
					bEOF = false;
				}
				dataPosition++;
				if (dataPosition == 1)
				{
					this.IsFinished = bEOF;
				}
				if (!bEOF)
				{
					fields.ResetValueLoaded();
				}
				if (crypto != null)
				{
					crypto.RaiseFetchData(ref bEOF);
				}
				this.read = bEOF;
				return !bEOF;
			}
			else if (dataTable && datatable != null)
			{
				bool bEOF;
				if (dataPosition >= datatable.Rows.Count)
				{
					bEOF = true;
				}
				else
				{
					bEOF = false;
				}
				dataPosition++;
				if (dataPosition == 1)
				{
					this.IsFinished = bEOF;
				}
				if (!bEOF)
				{
					fields.ResetValueLoaded();
				}
				if (crypto != null)
				{
					crypto.RaiseFetchData(ref bEOF);
				}
				this.read = bEOF;
				return !bEOF;
			}
			else if (dataRows && datarows != null)
			{
				bool bEOF;
				if (dataPosition >= this.datarows.Length)
				{
					bEOF = true;
				}
				else
				{
					bEOF = false;
				}
				dataPosition++;
				if (dataPosition == 1)
				{
					this.IsFinished = bEOF;
				}
				if (!bEOF)
				{
					fields.ResetValueLoaded();
				}
				if (crypto != null)
				{
					crypto.RaiseFetchData(ref bEOF);
				}
				this.read = bEOF;
				return !bEOF;
			}
			else
			{
				if (this.dataobject is DataDynamics.ActiveReports.DataSources.XMLDataSource)
				{
					DataDynamics.ActiveReports.DataSources.XMLDataSource ds = (DataDynamics.ActiveReports.DataSources.XMLDataSource)this.dataobject;
					if (dataPosition == 0)
					{
						ds.MoveFirst();
					}
					else
					{
						ds.MoveNext();
					}
					bool eof = ds.EOF;
					dataPosition++;
					if (dataPosition == 1)
					{
						this.IsFinished = eof;
					}
					if (!eof)
					{
						this.fields.ResetValueLoaded();
					}
					if (crypto != null)
					{
						crypto.RaiseFetchData(ref eof);
					}
					this.read = eof;
					return !eof;
				}
				else
				{
					// With no usable source, the first call gives one row with no data and the
					// second call ends.
					bool eof;
					if (dataPosition == 0)
						eof = false;
					else
						eof = true;
					dataPosition++;
					if (dataPosition == 1)
					{
						this.IsFinished = eof;
					}
					if (!eof)
					{
						fields.ResetValueLoaded();
					}
					if (crypto != null)
					{
						crypto.RaiseFetchData(ref eof);
					}
					this.read = eof;
					return !eof;
				}
			}
		}
		/// <summary>
		/// Accessing this opens the cursor, so field names exist before the first MoveNext.
		/// </summary>
		public FieldCollection Fields
		{
			get
			{
				if (fields != null && this.opened)
				{
					return fields;
				}
				else if (!opened)
				{
					Open();
				}
				return fields;
			}
		}
		/// <summary>
		/// True unless the DataSource setter wrapped an IList in a ListDataSource.
		/// </summary>
		internal bool HasNoListSource
		{
			get
			{
				return ListSource == null;
			}
		}
	}
}

/*
 * Adapts report data sources to one forward-only record cursor: data readers, DataSets, DataViews,
 * DataTables, DataRow arrays or collections, and the OleDBDataSource, SqlDBDataSource and
 * XMLDataSource wrappers. The DataSource setter stores a value in a field chosen by its type. Open
 * then picks a mode, opens a connection and reader for the OleDB or Sql wrappers, and fills a
 * FieldList that maps column names to ordinals. MoveNext advances in that mode, keeping a record
 * count that GetValue2 turns into a row index. Close2 or Dispose release what Open created, and
 * Encrypt and Decrypt are standalone Base64 Rijndael helpers.
 */
namespace DataDynamics.ActiveReports {
	using System;
	using System.Data;
	using System.Data.Odbc;
	using System.Data.OleDb;
	using System.IO;
	using System.Collections;
	using System.Security.Cryptography;
	using DataDynamics.ActiveReports.DataSources;
	using Microsoft.Win32;
	
	internal class DataLayer: IDisposable {

		/// <summary>
		/// Shared key and IV for both Encrypt and Decrypt. Each is 16 bytes, which matches
		/// Rijndael's default 128-bit block, and changing either makes previously encrypted strings
		/// undecryptable.
		/// </summary>
		private static byte[] bkey = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
		private static byte[] bIV = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
		
		
		/// <summary>
		/// Writes the text through a StreamWriter into a CryptoStream over a MemoryStream. Closing
		/// the writer flushes the final padded block, so it must happen before ms.ToArray; the
		/// bytes are then returned as Base64.
		/// </summary>
		internal static string Encrypt(string text) {
			string ret;
			MemoryStream ms = new MemoryStream();
			RijndaelManaged rm = new RijndaelManaged();
			CryptoStream cs = new CryptoStream(ms, rm.CreateEncryptor(bkey, bIV), CryptoStreamMode.Write);
			StreamWriter sw = new StreamWriter(cs);
			
			sw.Write(text);
			sw.Close();
			cs.Close();
			ret = Convert.ToBase64String(ms.ToArray());
			
			return ret;
		}
		
		
		/// <summary>
		/// Reverses Encrypt by decoding Base64, then decrypting and reading the stream to its end.
		/// Input that is not Base64 throws FormatException, and ciphertext whose padding does not
		/// check throws CryptographicException.
		/// </summary>
		internal static string Decrypt(string text) {
			string ret = null;
			byte[] cipherText = Convert.FromBase64String(text);
			MemoryStream ms = new MemoryStream(cipherText);
			RijndaelManaged rm = new RijndaelManaged();
			StreamReader sr = new StreamReader(new CryptoStream(ms, rm.CreateDecryptor(bkey, bIV), CryptoStreamMode.Read)); 
			
			ret = sr.ReadToEnd();
			sr.Close();
			
			return ret;
		}				
		
		private ActiveReport moReport = null;
		private bool mbDisposed = false;
		/// <summary>
		/// The active reader, either supplied through DataSource or created by Open from an OleDB
		/// or Sql wrapper.
		/// </summary>
		private IDataReader mrRec = null;
		private System.Data.DataSet mdsFR = null;
		private System.Data.DataView mdvFR = null;
		private System.Data.DataTable mdtFR = null;
		private System.Data.DataRow[] mdrFR = null;
		/// <summary>
		/// Holds a wrapper object, or the original DataView, DataTable or row source that was also
		/// copied into its typed field.
		/// </summary>
		private Object dataSource = null;
		private bool mbDataSet = false;
		private bool mbDataReader = false;
		private bool mbIsDataView = false;
		private bool mbIsDataTable = false;
		private bool mbIsDataRowArray = false;
		private bool mbOpen = false;
		/// <summary>
		/// Number of MoveNext calls since Open; the current row index is this value minus one.
		/// </summary>
		private int mlRecordNumber = 0;
		/// <summary>
		/// Names the table read from a DataSet source.
		/// </summary>
		public String dataMember = null;
		/// <summary>
		/// Open sets this true, and the first MoveNext sets it to whether the source was empty, so
		/// GetValue2 yields null before any move and for empty sources.
		/// </summary>
		internal bool AtEnd;
		private bool mbEOF = false;
		/// <summary>
		/// True only when Open created the reader and connection itself, so only those get closed
		/// here.
		/// </summary>
		private bool mbCloseConnection = false;
		
		private System.Data.OleDb.OleDbConnection mOleDbConnection = null;
		private System.Data.SqlClient.SqlConnection mSqlConnection = null;
		internal FieldList fields = null;
		

		public DataLayer(ActiveReport report) {
			moReport = report;
		}

		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		} 
		

		// Called from Dispose and the finalizer.
		protected virtual void Dispose(bool bdisposing) {
			// Protection from multiple calls.
			if(!mbDisposed) {
				// Caller-supplied readers are left open; connections are closed only inside the
				// reader check.
				if (bdisposing && mbCloseConnection) {
					if(mrRec!=null) {
						mrRec.Close();
						mrRec.Dispose();
						if (mOleDbConnection != null) {
							mOleDbConnection.Close();
							mOleDbConnection.Dispose();
						}
						if (mSqlConnection != null) {
							mSqlConnection.Close();
							mSqlConnection.Dispose();
						}
					}
				}
				if (mdsFR != null) {
					mdsFR.Dispose();
				}
				if (mdvFR != null)
					mdvFR = null;
				if (mdtFR != null)
					mdtFR = null;
				if (mdrFR != null)
					mdrFR = null;
				fields = null;
			}
			mbDisposed = true;
		}

		~DataLayer() {
			Dispose(false);
		}

		public Object DataSource
		{
			get 
			{
				// OleDb and Sql readers report the stored wrapper instead of themselves; any other
				// reader is returned as is, then a DataSet, then dataSource.
				if (mrRec != null)
				{
					if (mrRec is System.Data.OleDb.OleDbDataReader)
						return dataSource;
					if (mrRec is System.Data.SqlClient.SqlDataReader)
						return dataSource;
					return mrRec;
				}
				if (mdsFR != null)
					return mdsFR;
				if (dataSource != null)
					return dataSource;
				return null;
			}
			set 
			{
				// Closing first drops the previous reader and DataSet references. Values of
				// unlisted types are ignored, and null clears only dataSource, mdsFR and mrRec.
				if (mbOpen) 
				{
					Close2();
				}
				
				if (value is IDataReader) 
				{
					mrRec = (IDataReader) value;
				}  
				else if (value is System.Data.DataSet) 
				{
					mdsFR = (System.Data.DataSet) value;
				}  
				else if(value is DataDynamics.ActiveReports.DataSources.XMLDataSource)
				{
					dataSource = value;
				}
				else if(value is DataDynamics.ActiveReports.DataSources.OleDBDataSource)
				{
					dataSource = value;
				}
				else if(value is DataDynamics.ActiveReports.DataSources.SqlDBDataSource )
				{
					dataSource = value;
				}	
				else if (value is System.Data.DataView) 
				{
					this.mdvFR = value as System.Data.DataView;
					dataSource = value;
				}
				else if (value is System.Data.DataTable) 
				{
					this.mdtFR = value as System.Data.DataTable;
					dataSource = value;
				}
				else if (value is System.Data.DataRowCollection) 
				{
					// The collection is copied to an array so it can be indexed like a DataRow[];
					// rows added afterwards are not seen.
					System.Data.DataRowCollection drc = value as System.Data.DataRowCollection;
					System.Data.DataRow[] rows = new System.Data.DataRow[drc.Count];
					drc.CopyTo(rows, 0);
					this.mdrFR = rows;
					dataSource = value;
				}
				else if (value is System.Data.DataRow[]) 
				{
					this.mdrFR = value as System.Data.DataRow[];
					dataSource = value;
				}
				else if (value == null) {
					dataSource = null;
					mdsFR = null;
					mrRec = null;
				}
			}
		}

		public bool EndOfData
		{
			get
			{
				return mbEOF;
			}
		}

		/// <summary>
		/// Returns true when the text contains "&lt;%" anywhere, which marks parameter placeholders
		/// for ParamQuery.Build; null or no marker gives false.
		/// </summary>
		private static bool _isSQLwithParameters(string sql) {
			
			if (sql == null) return false;
			int iBegPar = sql.IndexOf("<%");
			if (iBegPar == -1) return false;
			return true;
		}

		public void Open() {
			// These flags are reset even when already open, before the early return.
			AtEnd = true;
			mbEOF = false;
			if (mbOpen) {
				return;
			} else {
				mbDataReader = false;
			
				mbIsDataView = false;
				mbIsDataTable = false;
				mbIsDataRowArray = false;

				mbCloseConnection = false;
				mlRecordNumber = 0;

				if (fields == null)
					fields = new FieldList(this);
			
				// The first non-null source wins in this order: reader, DataSet, DataView,
				// DataTable, row array, then wrapper.
				if (mrRec != null)
					mbDataReader = true;
				else if (mdsFR != null)
					mbDataSet = true;
				else if (mdvFR != null)
					mbIsDataView = true;
				else if (mdtFR != null)
					mbIsDataTable = true;
				else if (mdrFR != null)
					mbIsDataRowArray = true;
				else if (dataSource != null) 
				{									
					if (dataSource is DataDynamics.ActiveReports.DataSources.OleDBDataSource) 
					{					
						mbDataReader = true;
						DataDynamics.ActiveReports.DataSources.OleDBDataSource odbconn;
						odbconn = (DataDynamics.ActiveReports.DataSources.OleDBDataSource) dataSource;
						// If both strings are empty no connection is made and mrRec stays null, so
						// MoveNext falls through to its single-record fallback.
						if (odbconn.ConnectionString.Length != 0 || odbconn.SQL.Length != 0) 
						{							
							System.Data.OleDb.OleDbConnection conn = new OleDbConnection();
							
							conn.ConnectionString = odbconn.ConnectionString;
							
							conn.Open();	

							System.Data.OleDb.OleDbCommand ole_cmd;
							if(_isSQLwithParameters(odbconn.SQL))
							{
								// The query text built by ParamQuery.Build from the report
								// replaces the raw SQL.
								string sRes = ParamQuery.Build(moReport, odbconn.SQL, true);
								ole_cmd = new System.Data.OleDb.OleDbCommand(sRes, conn);	
							}
							else
								ole_cmd = new System.Data.OleDb.OleDbCommand(odbconn.SQL, conn);	
							
							
							mrRec = ole_cmd.ExecuteReader();
							// The connection must stay open while the reader is used; storing it
							// with mbCloseConnection lets Close2 and Dispose release it.
							mOleDbConnection = conn;
							mbCloseConnection = true;							
						}
					} 
					else if (dataSource is DataDynamics.ActiveReports.DataSources.SqlDBDataSource) 
					{					
						mbDataReader = true;
						DataDynamics.ActiveReports.DataSources.SqlDBDataSource sqlconn;
						sqlconn = (DataDynamics.ActiveReports.DataSources.SqlDBDataSource) dataSource;
							
						System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(sqlconn.ConnectionString);
							
						conn.Open();					

						System.Data.SqlClient.SqlCommand sql_cmd;
						
						if(_isSQLwithParameters(sqlconn.SQL))
						{							
							string sRes = ParamQuery.Build(moReport, sqlconn.SQL, true);
							 sql_cmd = new System.Data.SqlClient.SqlCommand(sRes, conn);	
						}
						else
							sql_cmd = new System.Data.SqlClient.SqlCommand(sqlconn.SQL, conn);	
						
						mrRec = sql_cmd.ExecuteReader();
						mSqlConnection = conn;
						mbCloseConnection = true;							
					}
					else if (dataSource is DataDynamics.ActiveReports.DataSources.XMLDataSource) 
					{
						DataDynamics.ActiveReports.DataSources.XMLDataSource xmlds;
						xmlds = (DataDynamics.ActiveReports.DataSources.XMLDataSource) dataSource;
						// Reset the current position, as it may have changed in a previous run.
						if(xmlds.CurrentPosition != 0)
							xmlds.MoveFirst();

					}
				}
				// Existing FieldSlots are reused by name so they keep their positions across
				// reopens, and only Ordinal is updated. Names come from the schema's ColumnName
				// column. Without a schema or enough schema rows, a 3-column reader gets Field0,
				// Field1 and Field2 with ordinals 0, 1 and 2.
				if (mrRec != null) 
				{
					int iFields;
					
					iFields = mrRec.FieldCount;
					
					int i;

					DataTable dt =  mrRec.GetSchemaTable();	
					int columnName = -1;

					if(dt != null && dt.Rows.Count>=iFields)
					{
						columnName = dt.Columns.IndexOf("ColumnName");
					}				
					for(i=0;i<iFields;i++)
					{
						if(dt!=null && columnName!=-1)
						{
							string sVal = dt.Rows[i].ItemArray.GetValue(columnName).ToString();
							
							int index = fields.IndexOf(sVal);
						
							if(index ==-1)
								index = fields.Add(sVal);

							fields[index].Ordinal = i;
							
						}
						else
						{
							string sVal = "Field" + i.ToString() ;
							
							int index = fields.IndexOf(sVal);
						
							if(index ==-1)
								index = fields.Add(sVal);

							fields[index].Ordinal = i;
							
						}

					}

				} 
					
				else if (mdvFR != null)
				{
					System.Data.DataColumnCollection l_cols = mdvFR.Table.Columns;
					
					for (int i=0,cnt=l_cols.Count; i < cnt; i++) 
					{
						string sVal = l_cols[i].ColumnName;
						
						int index = fields.IndexOf(sVal);
						
						if(index ==-1)
							index = fields.Add(sVal);

						fields[index].Ordinal = i;
					}	
				} 
				else if (mdtFR != null)
				{
					System.Data.DataColumnCollection cols = mdtFR.Columns;
					for (int i = 0, cnt = cols.Count; i < cnt; i++) 
					{
						string sVal = cols[i].ColumnName;
						int index = fields.IndexOf(sVal);
						if (index == -1)
							index = fields.Add(sVal);
						fields[index].Ordinal = i;
					}	
				} 
				else if (mdrFR != null)
				{
					if (mdrFR.Length != 0)
					{
						System.Data.DataColumnCollection cols = mdrFR[0].Table.Columns;
						for (int i=0,cnt=cols.Count; i < cnt; i++) 
						{
							string sVal = cols[i].ColumnName;
							int index = fields.IndexOf(sVal);
							if (index == -1) 
								index = fields.Add(sVal);
							fields[index].Ordinal = i;
						}	
					}
				} 
				else if (mdsFR != null)
				{
					// A DataSet needs dataMember to name an existing table, otherwise a
					// ReportDataException is thrown.
					if (mdsFR.Tables[dataMember] == null)
						throw new ReportDataException(Resources.Localizer.LookupString("DataLayerException1","DataMember not found. Please check your report DataSource and DataMember properties"));
						
					System.Data.DataColumnCollection cols = mdsFR.Tables[dataMember].Columns;

					for (int i =0, cnt = cols.Count;i < cnt;i++) 
					{
						string sVal = cols[i].ColumnName;
						int index = fields.IndexOf(sVal);
						if (index == -1)
							index = fields.Add(sVal);
						fields[index].Ordinal = i;
					}	
				}

				mbOpen = true;
			}
			
		}

		/// <summary>
		/// Dropping the list makes the next Open build a new one from the current source's columns.
		/// </summary>
		public void ResetFields() 
		{
			if (fields != null && fields.Count != 0)
				fields = null;
		}

		public void Close2() 
		{
			// The reader and connection are closed only when Open created them; otherwise
			// references are just dropped.
			if (mbOpen && mbDataReader && mbCloseConnection && mrRec != null) {
				mrRec.Close();
				mrRec.Dispose();
				if (mOleDbConnection != null) 
				{
					mOleDbConnection.Close();
					mOleDbConnection.Dispose();
					mOleDbConnection = null;
				}
				if (mSqlConnection != null) 
				{
					mSqlConnection.Close();
					mSqlConnection.Dispose();
					mSqlConnection = null;
				}
			}
			mrRec = null;
			mdsFR = null;
			// The view, table or rows are cleared only if they were the active mode.
			if (mbIsDataView)
				mdvFR = null;
			if (mbIsDataTable)
				mdtFR = null;
			if (mbIsDataRowArray)
				mdrFR = null;
			mbOpen = false;
		}

		/// <summary>
		/// The cookie is a column ordinal. MoveNext increments the count after checking, so after
		/// the first successful move mlRecordNumber is 1 and row 0 is read. XML sources fall
		/// through to null.
		/// </summary>
		public Object GetValue2(int cookie) 
		{
			if (AtEnd) {
				return null;
			} 
			if (mrRec != null) 
			{
				return mrRec.GetValue(cookie);
			} 
			else if (mdsFR != null) 
			{
				return mdsFR.Tables[dataMember].Rows[((int) mlRecordNumber - 1)].ItemArray[cookie];
			} else if (mdvFR != null) {
				return mdvFR[((int) mlRecordNumber - 1)].Row.ItemArray[cookie];
			} else if (mdtFR != null) {
				return mdtFR.Rows[((int) mlRecordNumber - 1)].ItemArray[cookie];
			} else if (mdrFR != null) {
				return mdrFR[((int) mlRecordNumber - 1)].ItemArray[cookie];
			}
			return null;
		}
		
		/// <summary>
		/// XML wrappers answer through their Field method. Readers are matched by a
		/// case-insensitive invariant comparison against the schema's column names, rescanned on
		/// each call; other sources return null.
		/// </summary>
		public Object GetFieldValue(string fieldName) 
		{
			XMLDataSource xmlds = this.DataSource as XMLDataSource ;
			if(xmlds!=null)
				return xmlds.Field(fieldName,false);
			
			if(mbDataReader)
			{				
				if(mrRec!=null)
				{
					System.Data.DataTable dt =  mrRec.GetSchemaTable();
					
					int columnName = dt.Columns.IndexOf("ColumnName");					
					
					if(columnName !=-1)
					{
						for(int i=0;i<dt.Rows.Count;i++)
						{
							
							string sVal = (string) dt.Rows[i].ItemArray.GetValue(columnName);
						
							if(string.Compare(sVal, fieldName, true, System.Globalization.CultureInfo.InvariantCulture) == 0) 
							{
								return mrRec.GetValue(i);
							}					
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
				return DataSource is XMLDataSource;
			}
		}

		/// <summary>
		/// Opens lazily. Every branch sets mbEOF, increments the count and, on the first call, sets
		/// AtEnd. For a 2-row DataTable, calls one and two see 0 and 1 below 2 and return true;
		/// call three sees 2 and returns false.
		/// </summary>
		public bool MoveNext() 
		{
			if(!mbOpen)
				Open();
			
			if (mbDataReader && mrRec != null) 
			{	
				// After the end, Read is not called again and the count stays unchanged.
				if(EndOfData)
					return false;
				mbEOF = !mrRec.Read();
				mlRecordNumber++;				
				if (mlRecordNumber == 1)
					AtEnd = mbEOF;
				return !mbEOF;

			} 
			else if (mbDataSet && mdsFR != null) 
			{
				if (mlRecordNumber >= mdsFR.Tables[dataMember].Rows.Count)
				{
					mbEOF = true;
				} 
				else
					mbEOF = false;
				mlRecordNumber++;				
				if (mlRecordNumber == 1)
					AtEnd = mbEOF;
				
				return !mbEOF;
			} 
			else if (mbIsDataView && mdvFR != null) 
			{
				if (mlRecordNumber >= mdvFR.Count)
				{
					mbEOF = true;
				}
				else
					mbEOF = false;
				mlRecordNumber++;				
				if (mlRecordNumber == 1)
					AtEnd = mbEOF;
				return !mbEOF;
			} 
			else if (mbIsDataTable && mdtFR != null) 
			{
			
				if (mlRecordNumber >= mdtFR.Rows.Count) 
				{
					mbEOF = true;
				}
				else
					mbEOF = false;
				mlRecordNumber++;				
				if (mlRecordNumber == 1)
					AtEnd = mbEOF;
				return !mbEOF;
			} 
			else if (mbIsDataRowArray && mdrFR != null) 
			{
				if (mlRecordNumber >= mdrFR.Length) 
				{
					mbEOF = true;
				} 
				else
					mbEOF = false;
				mlRecordNumber++;				
				if (mlRecordNumber == 1)
					AtEnd = mbEOF;
				return !mbEOF;
			} 
			else if (dataSource is DataDynamics.ActiveReports.DataSources.XMLDataSource) 
			{
				DataDynamics.ActiveReports.DataSources.XMLDataSource datasource = (DataDynamics.ActiveReports.DataSources.XMLDataSource) dataSource;
				// The first call positions the XML source with MoveFirst; later calls step with
				// MoveNext, and the end state comes from its EOF.
				if (mlRecordNumber == 0) 
				{
					datasource.MoveFirst();
				} else 
				{
					datasource.MoveNext();
				}

				mbEOF = datasource.EOF;				
				mlRecordNumber++;				
				if (mlRecordNumber == 1)
					AtEnd = mbEOF;
				
				return !mbEOF;
			}
			
			// With no recognised source there is exactly one record: the first call returns true
			// and every later call returns false.
			mbEOF = (mlRecordNumber != 0);
			mlRecordNumber++;				
			if (mlRecordNumber == 1)
				AtEnd = mbEOF;
			return !mbEOF;
		}

		/// <summary>
		/// Ordered list of FieldSlots. Add appends without checking names and returns the new
		/// index, so callers check IndexOf first to avoid duplicates. IndexOf is a linear,
		/// case-sensitive exact match that returns -1 when the name is absent.
		/// </summary>
		internal class FieldList 
		{
			private ArrayList arFields = new ArrayList();

		    public FieldList(DataLayer dataLayer)
		    {
		    }
		   
		    public int Add(String name)
			{
				FieldSlot field = new FieldSlot();
				
				field.Name = name;

				return arFields.Add(field);
			}
			
			public FieldSlot this[int index]
			{
				get
				{
					return (FieldSlot) arFields[index];
				}
			}

			public int IndexOf(String name)
			{
				int cnt = arFields.Count;
				for (int i = 0; i < cnt; i++)
				{
					if(((FieldSlot)arFields[i]).Name == name)
						return i;
				}
				return -1;
			}

			public int Count
			{
				get
				{
					return arFields.Count;
				}
			}
		}
		/// <summary>
		/// Ordinal holds the boxed column position that Open assigns.
		/// </summary>
		internal class FieldSlot
		{
			public String Name;
			public Object Ordinal;
		}
	}
}

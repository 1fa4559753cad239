using System;
using System.Data;
using System.Reflection;
using System.Collections;
using System.Globalization;

namespace DataDynamics.ActiveReports.DataSources 
{
    /// <summary>
    /// Exposes an IList as an IDataReader. The columns are the public property names of the first
    /// element, and values are read by reflection from the element at the cursor. Most typed
    /// getters are placeholders that return defaults.
    /// </summary>
    public class ListDataSource: IDataReader
    {
        /// <summary>
        /// -1 is before the first row, so the first Read moves to element 0.
        /// </summary>
        private int m_position = -1;
        //
        // List of objects contained in our object.
        //
        private IList m_innerList = null;
        //
        // the imitation of a database schema, we are trying to read as a database.
        //
        private DataTable dtSchema = null;
        private bool m_listIsSeen = false;
        private bool m_disposed = false;
        //
        // Class of object contained in the m_innerList.
        //
        private Type m_innerListClass = null;
        //
        // The constructor which will set up our readback mechanisms.
        //
        public ListDataSource(IList list)
        {
            m_innerList = list;
            m_position = -1;
            dtSchema = new DataTable();
            Init();
        }

        public IList List
        {
            get
            {
                return m_innerList;
            }

        }

        //
        // Here we setup our implementation: build a data schema table
        // from the first object level.
        //
        private void Init()
        {
            BuildListSchema();
        }

        //
        // returns wether we are at end-of-file or not.
        //
        private bool EOF
        {
            get
            {
                if (m_innerList == null)
                    return true;
                if (m_position >= m_innerList.Count)
                    return true;
                return false;
            }
        }

        //
        // Builds a data schema from our object.
        // Simply adds all the public properties of the first object
        // met as a column name.
        //
        private void BuildListSchema()
        {
            if (m_innerList == null)
            {
                m_listIsSeen = true;
                return;
            }
            // With a null or empty list the schema stays without columns, FieldCount is 0 and the
            // element type stays null.
            if (m_innerList.Count < 1)
            {
                m_listIsSeen = true;
                return;
            }

            int index = dtSchema.Columns.IndexOf("ColumnName");
            if (index == -1)
            {
                dtSchema.Columns.Add("ColumnName", System.Type.GetType("System.String"));
            }

            Object obj = m_innerList[0];
            // Rows of a different runtime type than the first element return null from GetValue.
            m_innerListClass = obj.GetType();

            //
            // the only thing we are seeking for is the property name
            // of the first object in the collection
            // to initialize our field collection with default name
            //

            PropertyInfo[] props = obj.GetType().GetProperties();
            foreach (PropertyInfo prop in props)
            {
                if (prop != null)
                {
                    DataRow dr = dtSchema.NewRow();
                    dr["ColumnName"] = prop.Name;
                    dtSchema.Rows.Add(dr);
                }
            }
            m_listIsSeen = true;
        }

        //
        // Our disposal mechanism: disposes its content if
        // its content is disposable.
        //
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool bdisposing)
        {
            if (!m_disposed)
            {
                if (bdisposing)
                {
                    if (m_innerList != null)
                    {
                        // The reader owns the list: a disposable list is disposed along with it.
                        if (m_innerList is IDisposable)
                            ((IDisposable)m_innerList).Dispose();
                        m_innerList = null;
                    }
                }
                m_disposed = true;
            }
        }

        //
        // IDataReader.RecordsAffected should always return -1 for ListDataSource
        // 
        public int RecordsAffected { get { return -1; } }

        //
        // IDataReader.IsClosed returns EOF
        // 
        public bool IsClosed { get { return EOF; } }

        /// <summary>
        /// Advances the same row cursor as Read, and may step one position past the end.
        /// </summary>
        public bool NextResult()
        {
            if (m_innerList != null && m_position < m_innerList.Count)
            {
                m_position++;
                return true;
            }
            return false;
        }

        public void Close()
        {
        }

        //
        // IDataReader.Read() is about advancing to the next row of data while getting false
        // if no more data is available.
        //
        public bool Read()
        {
            m_position++;
            if (EOF)
                return false;

            return true;
        }

        //
        // IDataReader.Depth always returns 0 for ListDataSource
        public int Depth { get { return 0; } }

        //
        // IDataReader.GetSchemaTable returns the schema table, or null when the reader is closed.
        //
        public DataTable GetSchemaTable()
        {
            // IsClosed means EOF, so after the last row has been read the schema is no longer
            // returned.
            if (IsClosed)
                return null;
            else if (m_listIsSeen)
            {
                return dtSchema;
            }
            else if (!m_listIsSeen)
            {
                if (dtSchema == null)
                    dtSchema = new DataTable();

                BuildListSchema();
                return dtSchema;
            }
            return null;
        }

        //
        // IDataReader.GetInt32 always returns 0 for ListDataSource
        //
        public Int32 GetInt32(Int32 i)
        {
            return 0;
        }

        public object this[String name]
        {
            get
            {
                return null;
            }
        }

        object IDataRecord.this[int i]
        {
            get
            {
                return null;
            }
        }

        public object GetValue(Int32 i)
        {
            if (EOF)
                return null;

            Object curObj = m_innerList[m_position];

            if (curObj == null)
                return null;

            // The type comparison is exact, so an instance of a subclass of the first element's
            // type is treated as a mismatch.
            if (m_innerListClass != curObj.GetType())
                return null;

            // i indexes the schema rows. An index outside 0 to FieldCount-1 throws from the Rows
            // indexer.
            string strMemberName = dtSchema.Rows[i]["ColumnName"].ToString();

            PropertyInfo[] myProps = curObj.GetType().GetProperties();

            foreach (PropertyInfo pinfo in myProps)
            {
                if (pinfo == null)
                    return null;
                try
                {
                    if (strMemberName != null)
                    {
                        if (pinfo.Name == strMemberName)
                            return pinfo.GetValue(curObj, null);
                    }
                }
                catch (System.Reflection.TargetParameterCountException)
                {
                    // An indexer property cannot be read without arguments, so the whole element
                    // is returned as the value.
                    return curObj;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// The name is a dotted path, optionally followed by ", n". For example,
        /// "Customer.Address.City, 2" walks the properties Customer, Address and City. The level is
        /// parsed but then forced to -1, so lookup is always by name.
        /// </summary>
        public object GetValue(string fieldName, int iDontUseThisOne)
        {
            int iLevel = -1;
            string[] achSplitted = null;
            //
            // Search the comma
            //

            int cmaInd = fieldName.IndexOf(",");

            //
            // In here we are splitting members names
            // in the fieldName in case there is a "."
            // to recognize, into the itemNames.
            //

            if (cmaInd == -1)
            {
                iLevel = -1;
                achSplitted = fieldName.Split('.');
            }
            else
            {
                // Skips the comma and the one character after it, normally a space. A missing or
                // bad number leaves the level at -1.
                string sLevel = fieldName.Substring(cmaInd + 2);
                fieldName = fieldName.Substring(0, cmaInd);
                achSplitted = fieldName.Split('.');

                if (sLevel != null)
                    sLevel = sLevel.Trim();
                try
                {
                    iLevel = int.Parse(sLevel, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    iLevel = -1;
                }
            }

            int i = 0;
            object objCurrent = null;

            // Each step starts from the current row when the object is null. The loop stops once
            // the object for the second-to-last name is resolved, and the last name is read below.
            // A one-part path is read directly from the current row.
            if (achSplitted.Length == 1)
                return GetTargetObject(null, achSplitted[0], -1);
            while (i < achSplitted.Length)
            {
                objCurrent = GetTargetObject(objCurrent, achSplitted[i], -1);
                i++;
                if (objCurrent != null && i == achSplitted.Length - 1)
                    break;
            }

            String propName = achSplitted[achSplitted.Length - 1];

            if (propName == null)
                return null;

            if (objCurrent == null)
                return null;
            iLevel = -1;
            return GetTargetObject(objCurrent, propName, iLevel);
        }

        //
        public object GetTargetObject(object target, string splitString, int level)
        {
            if (EOF)
                return null;
            Object curObj = null;
            if (target == null)
                curObj = m_innerList[m_position];
            else
                curObj = target;

            PropertyInfo[] myProps = curObj.GetType().GetProperties();

            foreach (PropertyInfo pinfo in myProps)
            {
                if (pinfo == null)
                    return null;
                try
                {
                    if (level == -1)
                    {
                        if (pinfo.Name == splitString)
                            return pinfo.GetValue(curObj, null);
                    }
                    else if (level == Array.IndexOf(myProps, pinfo))
                        return pinfo.GetValue(curObj, null);

                }
                catch (System.Reflection.TargetParameterCountException)
                {
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return null;
        }

        //
        // IDataReader.IsDBNull is about returning the wether the value of the row we are on
        // is a DBNull.Value-like thing.
        //        
        public bool IsDBNull(Int32 i)
        {
            return false;
        }

        public long GetBytes(Int32 i, long fieldOffset, byte[] buffer, Int32 bufferoffset, Int32 length)
        {
            return 0;
        }
        public byte GetByte(Int32 i)
        {
            return 0;
        }
        public Type GetFieldType(Int32 i)
        {
            return null;
        }
        public decimal GetDecimal(Int32 i)
        {
            return new decimal(0);
        }
        public Int32 GetValues(object[] values)
        {
            return 0;
        }
        public String GetName(Int32 i)
        {
            return null;
        }
        public Int32 FieldCount
        {
            get
            {
                return dtSchema.Rows.Count;
            }
        }
        public Int64 GetInt64(Int32 i)
        {
            return 0;
        }
        public Double GetDouble(Int32 i)
        {
            return 0;
        }
        public Boolean GetBoolean(Int32 i)
        {
            return false;
        }
        public System.Guid GetGuid(Int32 i)
        {
            return new Guid();
        }
        public DateTime GetDateTime(Int32 i)
        {
            return new DateTime();
        }
        public int GetOrdinal(string name)
        {
            return 0;
        }
        public string GetDataTypeName(Int32 i)
        {
            return null;
        }
        public float GetFloat(Int32 i)
        {
            return 0;
        }
        public IDataReader GetData(Int32 i)
        {
            return null;
        }
        public long GetChars(Int32 i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            return 0;
        }
        public String GetString(Int32 i)
        {
            return null;
        }
        public char GetChar(Int32 i)
        {
            return (char)0;
        }
        public Int16 GetInt16(Int32 i)
        {
            return 0;
        }
    }
}

/*
 * Holds a typed, in-memory copy of URL cache entries as a DataSet with a single table named
 * "CacheEntry" of ten columns, each row exposed as a CacheEntryRow with strongly typed properties.
 * A new instance builds the table and its columns directly, while the serialization constructor
 * and ReadXmlSerializable rebuild it from schema or XML text: they create an empty
 * CacheEntryDataTable, merge the loaded data into it, and then rebind the cached column
 * references. The dataset keeps a field pointing at its table and the table keeps fields pointing
 * at its columns, so whenever the table or its columns are replaced those fields must be refreshed
 * through BindCacheEntryTable and BindColumns. Row changes flow through the DataTable overrides,
 * which raise typed events carrying the row and its action.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace DataDynamics.ActiveReports.WebBrowser
{
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [ToolboxItem(false)]
    internal class CacheDataSet : DataSet
    {
        /// <summary>
        /// Cached reference to the "CacheEntry" table; it is null when the table is missing from
        /// Tables, and it is refreshed by BindCacheEntryTable after every rebuild, clone or table
        /// removal.
        /// </summary>
        private CacheEntryDataTable tableCacheEntry;

        public CacheDataSet()
        {
            InitClass();
            // The same handler watches both collections, but SchemaChanged only reacts to
            // removals.
            CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(SchemaChanged);
            Tables.CollectionChanged += schemaChangedHandler;
            Relations.CollectionChanged += schemaChangedHandler;
        }

        /// <summary>
        /// Runs when the dataset is rebuilt from a serialization stream; a stored "XmlSchema"
        /// string selects the rebuild-from-schema path, otherwise the default table layout from
        /// InitClass is used.
        /// </summary>
        protected CacheDataSet(SerializationInfo info, StreamingContext context)
        {
            string schema = (string)info.GetValue("XmlSchema", typeof(string));
            DataSet ds;
            if (schema != null)
            {
                ds = new DataSet();
                XmlTextReader schemaReader = new XmlTextReader(new StringReader(schema));
                // Prohibiting DTDs and clearing the resolver means reading the stored schema text
                // never processes a DTD or fetches external references.
                schemaReader.DtdProcessing = DtdProcessing.Prohibit;
                schemaReader.XmlResolver = null;
                ds.ReadXmlSchema(schemaReader);
                if (ds.Tables["CacheEntry"] != null)
                {
                    // The copied table starts with no columns; they arrive through the Merge below
                    // with MissingSchemaAction.Add.
                    Tables.Add(new CacheEntryDataTable(ds.Tables["CacheEntry"]));
                }
                DataSetName = ds.DataSetName;
                Prefix = ds.Prefix;
                Namespace = ds.Namespace;
                Locale = ds.Locale;
                CaseSensitive = ds.CaseSensitive;
                EnforceConstraints = ds.EnforceConstraints;
                // Passing false keeps changes from being preserved as-is, and
                // MissingSchemaAction.Add adds any columns or tables the schema defines but this
                // dataset lacks.
                Merge(ds, false, MissingSchemaAction.Add);
                // Must follow the Merge, because the column references can only be looked up once
                // Merge has added the columns.
                BindCacheEntryTable();
            }
            else
            {
                InitClass();
            }
            // Loads the serialized row data after the schema is in place, on either path.
            GetSerializationData(info, context);
            CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(SchemaChanged);
            Tables.CollectionChanged += schemaChangedHandler;
            Relations.CollectionChanged += schemaChangedHandler;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CacheEntryDataTable CacheEntry
        {
            get
            {
                return tableCacheEntry;
            }
        }

        /// <summary>
        /// Refreshes the clone's own table and column references; without this they would be set by
        /// whatever the base clone produced rather than looked up in the clone's Tables.
        /// </summary>
        public override DataSet Clone()
        {
            CacheDataSet cln = (CacheDataSet)base.Clone();
            cln.BindCacheEntryTable();
            return cln;
        }

        /// <summary>
        /// Returning false here and in ShouldSerializeRelations tells serialization not to persist
        /// the Tables and Relations collections.
        /// </summary>
        protected override bool ShouldSerializeTables()
        {
            return false;
        }

        protected override bool ShouldSerializeRelations()
        {
            return false;
        }

        /// <summary>
        /// Clears the dataset, reads the XML into a plain DataSet, and then repeats the same
        /// rebuild as the serialization constructor: copy the table, copy dataset settings, merge,
        /// rebind.
        /// </summary>
        protected override void ReadXmlSerializable(XmlReader reader)
        {
            Reset();
            DataSet ds = new DataSet();
            ds.ReadXml(reader);
            if (ds.Tables["CacheEntry"] != null)
            {
                Tables.Add(new CacheEntryDataTable(ds.Tables["CacheEntry"]));
            }
            DataSetName = ds.DataSetName;
            Prefix = ds.Prefix;
            Namespace = ds.Namespace;
            Locale = ds.Locale;
            CaseSensitive = ds.CaseSensitive;
            EnforceConstraints = ds.EnforceConstraints;
            Merge(ds, false, MissingSchemaAction.Add);
            BindCacheEntryTable();
        }

        protected override XmlSchema GetSchemaSerializable()
        {
            // Writes the schema into memory and reads it back as an XmlSchema object.
            MemoryStream stream = new MemoryStream();
            WriteXmlSchema(new XmlTextWriter(stream, null));
            // Rewinds to the start; the reader would otherwise begin at the end of the stream and
            // find no schema.
            stream.Position = 0L;
            return XmlSchema.Read(new XmlTextReader(stream), null);
        }

        /// <summary>
        /// Looks the table up by name, so a rebuilt dataset without a "CacheEntry" table leaves the
        /// field null and skips binding columns.
        /// </summary>
        internal void BindCacheEntryTable()
        {
            tableCacheEntry = (CacheEntryDataTable)Tables["CacheEntry"];
            if (tableCacheEntry != null)
            {
                tableCacheEntry.BindColumns();
            }
        }

        /// <summary>
        /// Builds the default schema for a new dataset: fixed name, prefix, namespace and en-US
        /// locale, case-insensitive comparisons, constraints enforced, and one freshly created
        /// CacheEntry table.
        /// </summary>
        private void InitClass()
        {
            DataSetName = "Cache";
            Prefix = "";
            Namespace = "http://tempuri.org/Cache.xsd";
            Locale = new CultureInfo("en-US");
            CaseSensitive = false;
            EnforceConstraints = true;
            tableCacheEntry = new CacheEntryDataTable();
            Tables.Add(tableCacheEntry);
        }

        private void SchemaChanged(object sender, CollectionChangeEventArgs e)
        {
            // Only removals matter: after the table is removed, rebinding sets the cached table
            // field to null.
            if (e.Action == CollectionChangeAction.Remove)
            {
                BindCacheEntryTable();
            }
        }

        [DebuggerStepThrough]
        public class CacheEntryDataTable : DataTable, IEnumerable
        {
            private DataColumn columnUrl;
            private DataColumn columnExtension;
            private DataColumn columnFile;
            private DataColumn columnUseCount;
            private DataColumn columnHitRate;
            private DataColumn columnLastModified;
            private DataColumn columnLastAccessTime;
            private DataColumn columnExpireTime;
            private DataColumn columnLastSyncTime;
            private DataColumn columnHeaderInfo;

            internal CacheEntryDataTable() : base("CacheEntry")
            {
                InitClass();
            }

            /// <summary>
            /// Copies table-level settings from a loaded table; case sensitivity, locale and
            /// namespace are set only when they differ from the source's DataSet, so otherwise the
            /// table keeps inheriting them from its own DataSet. The source table must belong to a
            /// DataSet, since its DataSet is read.
            /// </summary>
            internal CacheEntryDataTable(DataTable table) : base(table.TableName)
            {
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    CaseSensitive = table.CaseSensitive;
                }
                // Locales are compared by their string names, for example "en-US" against "en-US",
                // rather than by object identity.
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    Namespace = table.Namespace;
                }
                Prefix = table.Prefix;
                MinimumCapacity = table.MinimumCapacity;
                DisplayExpression = table.DisplayExpression;
            }

            [Browsable(false)]
            public int RowCount
            {
                get
                {
                    return Rows.Count;
                }
            }

            internal DataColumn UrlColumn
            {
                get
                {
                    return columnUrl;
                }
            }

            internal DataColumn ExtensionColumn
            {
                get
                {
                    return columnExtension;
                }
            }

            internal DataColumn FileColumn
            {
                get
                {
                    return columnFile;
                }
            }

            internal DataColumn UseCountColumn
            {
                get
                {
                    return columnUseCount;
                }
            }

            internal DataColumn HitRateColumn
            {
                get
                {
                    return columnHitRate;
                }
            }

            internal DataColumn LastModifiedColumn
            {
                get
                {
                    return columnLastModified;
                }
            }

            internal DataColumn LastAccessTimeColumn
            {
                get
                {
                    return columnLastAccessTime;
                }
            }

            internal DataColumn ExpireTimeColumn
            {
                get
                {
                    return columnExpireTime;
                }
            }

            internal DataColumn LastSyncTimeColumn
            {
                get
                {
                    return columnLastSyncTime;
                }
            }

            internal DataColumn HeaderInfoColumn
            {
                get
                {
                    return columnHeaderInfo;
                }
            }

            /// <summary>
            /// Casts each row, which holds because NewRowFromBuilder creates every row of this
            /// table as a CacheEntryRow.
            /// </summary>
            public CacheEntryRow this[int index]
            {
                get
                {
                    return (CacheEntryRow)Rows[index];
                }
            }

            public event CacheEntryRowChangeEventHandler CacheEntryRowChanged;

            public event CacheEntryRowChangeEventHandler CacheEntryRowChanging;

            public event CacheEntryRowChangeEventHandler CacheEntryRowDeleted;

            public event CacheEntryRowChangeEventHandler CacheEntryRowDeleting;

            public void AddRow(CacheEntryRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// The ItemArray values must stay in the same order as the columns added in InitClass;
            /// for example, the fourth value, UseCount, lands in the fourth column, "UseCount".
            /// </summary>
            public CacheEntryRow AddCacheEntry(string Url, string Extension, string File, int UseCount, int HitRate, DateTime LastModified, DateTime LastAccessTime, DateTime ExpireTime, DateTime LastSyncTime, string HeaderInfo)
            {
                CacheEntryRow row = (CacheEntryRow)NewRow();
                row.ItemArray = new object[]
                {
                    Url,
                    Extension,
                    File,
                    UseCount,
                    HitRate,
                    LastModified,
                    LastAccessTime,
                    ExpireTime,
                    LastSyncTime,
                    HeaderInfo
                };
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Lets callers enumerate the table's rows directly with foreach.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                CacheEntryDataTable cln = (CacheEntryDataTable)base.Clone();
                cln.BindColumns();
                return cln;
            }

            /// <summary>
            /// The base Clone calls this to create the copy, so a clone is a CacheEntryDataTable
            /// rather than a plain DataTable.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new CacheEntryDataTable();
            }

            /// <summary>
            /// Looks each column up by name; any column missing from the current schema leaves its
            /// field null.
            /// </summary>
            internal void BindColumns()
            {
                columnUrl = Columns["Url"];
                columnExtension = Columns["Extension"];
                columnFile = Columns["File"];
                columnUseCount = Columns["UseCount"];
                columnHitRate = Columns["HitRate"];
                columnLastModified = Columns["LastModified"];
                columnLastAccessTime = Columns["LastAccessTime"];
                columnExpireTime = Columns["ExpireTime"];
                columnLastSyncTime = Columns["LastSyncTime"];
                columnHeaderInfo = Columns["HeaderInfo"];
            }

            /// <summary>
            /// Adds the ten columns in the order AddCacheEntry relies on, all as XML elements, with
            /// string, int and DateTime types.
            /// </summary>
            private void InitClass()
            {
                columnUrl = new DataColumn("Url", typeof(string), null, MappingType.Element);
                Columns.Add(columnUrl);
                columnExtension = new DataColumn("Extension", typeof(string), null, MappingType.Element);
                Columns.Add(columnExtension);
                columnFile = new DataColumn("File", typeof(string), null, MappingType.Element);
                Columns.Add(columnFile);
                columnUseCount = new DataColumn("UseCount", typeof(int), null, MappingType.Element);
                Columns.Add(columnUseCount);
                columnHitRate = new DataColumn("HitRate", typeof(int), null, MappingType.Element);
                Columns.Add(columnHitRate);
                columnLastModified = new DataColumn("LastModified", typeof(DateTime), null, MappingType.Element);
                Columns.Add(columnLastModified);
                columnLastAccessTime = new DataColumn("LastAccessTime", typeof(DateTime), null, MappingType.Element);
                Columns.Add(columnLastAccessTime);
                columnExpireTime = new DataColumn("ExpireTime", typeof(DateTime), null, MappingType.Element);
                Columns.Add(columnExpireTime);
                columnLastSyncTime = new DataColumn("LastSyncTime", typeof(DateTime), null, MappingType.Element);
                Columns.Add(columnLastSyncTime);
                columnHeaderInfo = new DataColumn("HeaderInfo", typeof(string), null, MappingType.Element);
                Columns.Add(columnHeaderInfo);
            }

            public CacheEntryRow NewCacheEntryRow()
            {
                return (CacheEntryRow)NewRow();
            }

            /// <summary>
            /// Makes every row this table creates a CacheEntryRow, which the row casts in the
            /// indexer and the event overrides depend on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CacheEntryRow(builder);
            }

            /// <summary>
            /// Reports the typed row class so the base table creates arrays of the right row type.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(CacheEntryRow);
            }

            /// <summary>
            /// Each of these four overrides runs the base handler first and then raises the
            /// matching typed event, only when it has subscribers, with the row cast to
            /// CacheEntryRow and the original action.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (CacheEntryRowChanged != null)
                {
                    CacheEntryRowChanged(this, new CacheEntryRowChangeEvent((CacheEntryRow)e.Row, e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (CacheEntryRowChanging != null)
                {
                    CacheEntryRowChanging(this, new CacheEntryRowChangeEvent((CacheEntryRow)e.Row, e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (CacheEntryRowDeleted != null)
                {
                    CacheEntryRowDeleted(this, new CacheEntryRowChangeEvent((CacheEntryRow)e.Row, e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (CacheEntryRowDeleting != null)
                {
                    CacheEntryRowDeleting(this, new CacheEntryRowChangeEvent((CacheEntryRow)e.Row, e.Action));
                }
            }

            public void RemoveRow(CacheEntryRow row)
            {
                Rows.Remove(row);
            }
        }

        [DebuggerStepThrough]
        public class CacheEntryRow : DataRow
        {
            private CacheEntryDataTable tableCacheEntry;

            internal CacheEntryRow(DataRowBuilder rb) : base(rb)
            {
                // Keeps the owning table so each property can reach its column without a name
                // lookup.
                tableCacheEntry = (CacheEntryDataTable)Table;
            }

            public string Url
            {
                get
                {
                    // Reading a DBNull value fails the cast and surfaces as a
                    // StrongTypingException; callers should check IsUrlNull first, and the same
                    // holds for every property below.
                    try
                    {
                        return (string)this[tableCacheEntry.UrlColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[tableCacheEntry.UrlColumn] = value;
                }
            }

            public string Extension
            {
                get
                {
                    try
                    {
                        return (string)this[tableCacheEntry.ExtensionColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[tableCacheEntry.ExtensionColumn] = value;
                }
            }

            public string File
            {
                get
                {
                    try
                    {
                        return (string)this[tableCacheEntry.FileColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[tableCacheEntry.FileColumn] = value;
                }
            }

            public int UseCount
            {
                get
                {
                    try
                    {
                        // Value-type columns such as this one also throw on DBNull instead of
                        // returning zero.
                        return (int)this[tableCacheEntry.UseCountColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[tableCacheEntry.UseCountColumn] = value;
                }
            }

            public int HitRate
            {
                get
                {
                    try
                    {
                        return (int)this[tableCacheEntry.HitRateColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[tableCacheEntry.HitRateColumn] = value;
                }
            }

            public DateTime LastModified
            {
                get
                {
                    try
                    {
                        return (DateTime)this[tableCacheEntry.LastModifiedColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[tableCacheEntry.LastModifiedColumn] = value;
                }
            }

            public DateTime LastAccessTime
            {
                get
                {
                    try
                    {
                        return (DateTime)this[tableCacheEntry.LastAccessTimeColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[tableCacheEntry.LastAccessTimeColumn] = value;
                }
            }

            public DateTime ExpireTime
            {
                get
                {
                    try
                    {
                        return (DateTime)this[tableCacheEntry.ExpireTimeColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[tableCacheEntry.ExpireTimeColumn] = value;
                }
            }

            public DateTime LastSyncTime
            {
                get
                {
                    try
                    {
                        return (DateTime)this[tableCacheEntry.LastSyncTimeColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[tableCacheEntry.LastSyncTimeColumn] = value;
                }
            }

            public string HeaderInfo
            {
                get
                {
                    try
                    {
                        return (string)this[tableCacheEntry.HeaderInfoColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    this[tableCacheEntry.HeaderInfoColumn] = value;
                }
            }

            /// <summary>
            /// Each IsXNull and SetXNull pair tests for or stores DBNull in one column, the only
            /// way to represent a missing value given that the getters throw on DBNull.
            /// </summary>
            public bool IsUrlNull()
            {
                return IsNull(tableCacheEntry.UrlColumn);
            }

            public void SetUrlNull()
            {
                this[tableCacheEntry.UrlColumn] = Convert.DBNull;
            }

            public bool IsExtensionNull()
            {
                return IsNull(tableCacheEntry.ExtensionColumn);
            }

            public void SetExtensionNull()
            {
                this[tableCacheEntry.ExtensionColumn] = Convert.DBNull;
            }

            public bool IsFileNull()
            {
                return IsNull(tableCacheEntry.FileColumn);
            }

            public void SetFileNull()
            {
                this[tableCacheEntry.FileColumn] = Convert.DBNull;
            }

            public bool IsUseCountNull()
            {
                return IsNull(tableCacheEntry.UseCountColumn);
            }

            public void SetUseCountNull()
            {
                this[tableCacheEntry.UseCountColumn] = Convert.DBNull;
            }

            public bool IsHitRateNull()
            {
                return IsNull(tableCacheEntry.HitRateColumn);
            }

            public void SetHitRateNull()
            {
                this[tableCacheEntry.HitRateColumn] = Convert.DBNull;
            }

            public bool IsLastModifiedNull()
            {
                return IsNull(tableCacheEntry.LastModifiedColumn);
            }

            public void SetLastModifiedNull()
            {
                this[tableCacheEntry.LastModifiedColumn] = Convert.DBNull;
            }

            public bool IsLastAccessTimeNull()
            {
                return IsNull(tableCacheEntry.LastAccessTimeColumn);
            }

            public void SetLastAccessTimeNull()
            {
                this[tableCacheEntry.LastAccessTimeColumn] = Convert.DBNull;
            }

            public bool IsExpireTimeNull()
            {
                return IsNull(tableCacheEntry.ExpireTimeColumn);
            }

            public void SetExpireTimeNull()
            {
                this[tableCacheEntry.ExpireTimeColumn] = Convert.DBNull;
            }

            public bool IsLastSyncTimeNull()
            {
                return IsNull(tableCacheEntry.LastSyncTimeColumn);
            }

            public void SetLastSyncTimeNull()
            {
                this[tableCacheEntry.LastSyncTimeColumn] = Convert.DBNull;
            }

            public bool IsHeaderInfoNull()
            {
                return IsNull(tableCacheEntry.HeaderInfoColumn);
            }

            public void SetHeaderInfoNull()
            {
                this[tableCacheEntry.HeaderInfoColumn] = Convert.DBNull;
            }
        }

        [DebuggerStepThrough]
        public class CacheEntryRowChangeEvent : EventArgs
        {
            private CacheEntryRow eventRow;
            private DataRowAction eventAction;

            public CacheEntryRowChangeEvent(CacheEntryRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            public CacheEntryRow Row
            {
                get
                {
                    return eventRow;
                }
            }

            public DataRowAction Action
            {
                get
                {
                    return eventAction;
                }
            }
        }

        /// <summary>
        /// Signature shared by the four typed row events of CacheEntryDataTable.
        /// </summary>
        public delegate void CacheEntryRowChangeEventHandler(object sender, CacheEntryRowChangeEvent e);
    }
}

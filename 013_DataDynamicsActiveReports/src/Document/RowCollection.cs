using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;
using DataDynamics.Utility;


namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents a collection of Row.
	/// </summary>
    public class RowCollection : CollectionBase, IQuickSerializable, IDisposable
	{
		#region Members
        /// <summary>
        /// As in the cell collection, the disposing flag silences the clear callbacks while
        /// Dispose(bool) runs.
        /// </summary>
        protected bool disposed = false;
        protected bool disposing = false;
        internal PropertyChangedEventHandler ChangeNotifier;
		internal ReportTable OwnerTable;
        /// <summary>
        /// A value of -1 means unset. Any other value is stamped onto each inserted row as
        /// InternalType, but only when an owner table is present.
        /// </summary>
        int m_Type = -1;
        #endregion

        #region Constructors
        /// <summary>
		/// Initializes a new instance of the <see cref="RowCollection"/> class.
		/// </summary>
		public RowCollection()
		{

		}
        #endregion

        #region Methods
        /// <summary>
        /// Every row is disposed here, then Clear disposes again any row marked Disposable. This
        /// relies on Row.Dispose tolerating a repeated call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !disposed)
            {
                this.disposing = true;

                int count = List.Count;
                for (int i = 0; i < count; i++)
                {
                    Row row = List[i] as Row;
                    row.Dispose();
                    row = null;
                }
                Clear();

                disposed = true;
                this.disposing = false;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #region Properties
        /// <summary>
		/// Sets the table.
		/// </summary>
		/// <value>The _table.</value>
		internal ReportTable Table
		{
			set
			{
				OwnerTable = value;
			}
        }

        internal int Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// This hides CollectionBase.Clear. Rows marked Disposable are disposed before the base
        /// clear fires OnClear and OnClearComplete. Calls made through the base type skip this
        /// disposal.
        /// </summary>
        public void Clear()
        {
            int count = List.Count;
            for (int i = 0; i < count; i++)
            {
                // This assumes every item is a Row. Any other item gives null and throws here.
                Row row = List[i] as Row;
                if (row.Disposable)
                {
                    row.Dispose(); row = null;
                }
            }
            base.Clear();
        }
        #endregion

        #region IO
        internal virtual void Save(BinaryWriter writer, short fileVersion)
		{
            int count = Count;
            writer.Write(count);
            for (int i = 0; i < count; ++i)
			{
                Row row = List[i] as Row;
                writer.Write(row.GetType().FullName);
                row.Save(writer, fileVersion);
			}
		}
        /// <summary>
        /// This is resolved lazily to this collection's own assembly. Only row types defined there
        /// can be recreated by name.
        /// </summary>
        Assembly m_asm;

        private T CreateItem<T>(string typeName) where T : class
        {
            Type type = m_asm.GetType(typeName);
            if (type == null || !typeof(T).IsAssignableFrom(type))
                return null;
            return m_asm.CreateInstance(typeName) as T;
        }

        /// <summary>
        /// The format is the count, then the type name and data per row. The table is set before
        /// each row reads, and a single "Load" notice follows.
        /// </summary>
        internal virtual void Load(BinaryReader reader, short fileVersion)
		{
            List.Clear();
            if (m_asm == null) m_asm = Assembly.GetAssembly(GetType());

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                Row row = CreateItem<Row>(name);
                row.Table = OwnerTable;
				row.Load(reader,fileVersion);
                List.Add(row);
            }

            if (ChangeNotifier != null && OwnerTable != null && !OwnerTable.NotifySuspended)
            {
                ChangeNotifier(this, new PropertyChangedEventArgs("Load"));
            }
        }

        void IQuickSerializable.QuickSave(BinaryWriter writer)
        {
            int count = Count;
            writer.Write(count);
            for (int i = 0; i < count; ++i)
            {
                Row row = List[i] as Row;
                writer.Write(row.GetType().FullName);
                ((IQuickSerializable)row).QuickSave(writer);
            }
        }

        void IQuickSerializable.QuickLoad(BinaryReader reader)
        {
            List.Clear();
            if (m_asm == null) m_asm = Assembly.GetAssembly(GetType());

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                Row row = CreateItem<Row>(name);
                row.Table = OwnerTable;
                ((IQuickSerializable)row).QuickLoad(reader);
                List.Add(row);
            }
        }

        internal virtual bool WriteXml(XmlElement rowsNode)
		{
            int count = Count;
            XmlAttributeHelper.SetIntAttribute(rowsNode, "RowCount", count);
            for (int i = 0; i < count; i++)
            {
                XmlElement rowNode = rowsNode.OwnerDocument.CreateElement("Row" + i.ToString());
                rowsNode.AppendChild(rowNode);
                Row row = List[i] as Row;
                XmlAttributeHelper.SetStringAttribute(rowNode, "RowType", row.GetType().FullName);
                row.WriteXml(rowNode);
            }
            return true;
		}

        /// <summary>
        /// This reads RowCount rows from consecutive child nodes. An unknown RowType makes
        /// CreateItem return null, which throws at row.Table.
        /// </summary>
        internal virtual bool ReadXml(XmlNode rowsNode)
		{
            string rowFullName = string.Empty;
            List.Clear();
            int count = 0;
            XmlAttributeHelper.TryGetIntAttribute(rowsNode, "RowCount", ref count);
            if (m_asm == null) m_asm = Assembly.GetAssembly(GetType());
            XmlNode cellNode = rowsNode.FirstChild;
            for (int i = 0; i < count; ++i)
            {
                XmlAttributeHelper.TryGetStringAttribute(cellNode, "RowType", ref rowFullName);

                Row row = CreateItem<Row>(rowFullName);
                row.Table = OwnerTable;
                row.ReadXml(cellNode);
                List.Add(row);

                cellNode = cellNode.NextSibling;
            }
            if (ChangeNotifier != null && OwnerTable != null && !OwnerTable.NotifySuspended)
            {
                ChangeNotifier(this, new PropertyChangedEventArgs("ReadXml"));
            }
			return true;
        }
        #endregion

        #region Index Accessor
        /// <summary>
		/// Gets the <see cref="Row"/> at the specified index.
		/// </summary>
		/// <value></value>
		public Row this[int index]
		{
			get
			{
				return((Row)(List[index]));
			}
		}

		#endregion

		#region Collection Members

		/// <summary>
		/// Determines whether the collection contains a specific value.
		/// </summary>
		/// <value>A <see cref="bool"/> value indicating whether the <see cref="RowCollection"/> 
		/// contains the specific <see cref="Row"/> value.</value>
		public bool Contains(Row value)
		{
			// If value is not of type Row, this will return false.
			return(List.Contains(value));
		}

		/// <summary>
		/// Copies the elements of the array to the collection, starting at a particular collection index.
		/// </summary>
		/// <param name="values">The array that is the destination of the elements copied from <see cref="RowCollection"/> </param>
		/// <param name="index">The index in the array at which copying begins. </param>
		public void CopyTo(Row[] values, int index)
		{
			lock(List)
				List.CopyTo(values,index);
		}

		/// <summary>
		/// Searches the collection for the index of the specified <see cref="Row"/>.
		/// </summary>
		/// <param name="value">The <see cref="Row"/> to locate in the collection.</param>
		/// <returns></returns>
		public int IndexOf(Row value)
		{
			int lPosition = 0;
			lock(List)
				lPosition = List.IndexOf(value);

			return(lPosition);
		}

		/// <summary>
		/// Adds the specified <see cref="Row"/> value to the <see cref="RowCollection"/>.
		/// </summary>
		/// <param name="value">The <see cref="Row"/> to add to the collection.</param>
		/// <returns></returns>
		public int Add(Row value)
		{
			int lResult = -1;
			lock(List)
			{
				lResult = List.Add(value);
			}

			return(lResult);
		}

		/// <summary>
		/// Add the array of <see cref="Row"/> objects to the repository.
		/// </summary>
		/// <param name="rows">The <see cref="Row"/> to add to the page.</param>
		public void AddRange(Row[] rows)
		{
            // Null is checked here, unlike in the column collection, so a collection with no table
            // can still add ranges.
            lock(List)
			{
                if (OwnerTable != null) 
                    OwnerTable.SuspendLayout();

				foreach(Row lRow in rows)
					List.Add(lRow);

                if (OwnerTable != null)
                    OwnerTable.ResumeLayout();
			}
		}

		/// <summary>
		/// Add the collection of <see cref="Row"/> objects to the repository.
		/// </summary>
		/// <param name="rows">The collection of <see cref="Row"/> objects to add to the page.</param>
		public void AddRange(RowCollection rows)
		{
			lock(List)
			{
                if (OwnerTable != null) 
                    OwnerTable.SuspendLayout();

				foreach(Row lRow in rows)
					List.Add(lRow);

                if (OwnerTable != null)
                    OwnerTable.ResumeLayout();
			}
		}

		/// <summary>
		/// Inserts the specified <see cref="Row"/> value to the collection.
		/// </summary>
		/// <param name="index">The index where to add on collection.</param>
		/// <param name="value">The <see cref="Row"/> to add to the collection.</param>
		public void Insert(int index, Row value)
		{
			lock(List)
				List.Insert(index, value);
		}

		/// <summary>
		/// Insert the collection of <see cref="Row"/> values to the collection.
		/// </summary>
		/// <param name="index">The index where to add on collection.</param>
		/// <param name="rows">The <see cref="RowCollection"/> to add to the collection.</param>
		public void InsertRange(int index,RowCollection rows)
		{
			lock(List)
			{
				if (OwnerTable!=null) 
					OwnerTable.SuspendLayout();

				foreach(Row lRow in rows)
				{
					List.Insert(index, lRow);
					index++;
				}
				
				if (OwnerTable!=null)
					OwnerTable.ResumeLayout();				
			}			
		}

		/// <summary>
		/// Insert the array of <see cref="Row"/> values to the collection.
		/// </summary>
		/// <param name="index">The index where to add on collection.</param>
		/// <param name="rows">The <see cref="Row"/> to add to the collection.</param>
		public void InsertRange(int index, Row[] rows)
		{
			lock(List)
			{
				if (OwnerTable!=null) 
					OwnerTable.SuspendLayout();

				foreach(Row lRow in rows)
				{
					List.Insert(index, lRow);
					index++;
				}
				
				if (OwnerTable!=null)
					OwnerTable.ResumeLayout();				
			}			
		}
        #endregion

        #region OnAction Members
        /// <summary>
        /// The order matters here. The table test on lRow.Table must run before the row's table is
        /// assigned. Only a row with no table yet has its cells reported to OnCellAdded, so a row
        /// that is already attached does not report its cells twice.
        /// </summary>
        protected override void OnInsertComplete(int index, object value) 
		{
			Row lRow = (Row)value;
            if (OwnerTable != null && !OwnerTable.IsLoading)
            {
                if (lRow.Table == null)
                    foreach (ITableCell cell in lRow.Cells)
                        OwnerTable.OnCellAdded(cell);

                OwnerTable.OnRowAdded(lRow);
            }
			lRow.Table = OwnerTable;

			if(OwnerTable!=null)
			{
                if (m_Type != -1) lRow.InternalType = m_Type;

                // During loading, a row with no border shares the table's DefaultRowBorder, and a
                // cell with no border shares the row's Border by reference. No copy is made, and
                // no handler is attached.
                if (OwnerTable.IsLoading)
                {
                    OwnerTable.SuspendLayout();
                    if (lRow.Attributes.Border == null)
                        lRow.Attributes.Border = OwnerTable.DefaultRowBorder;
                    CellCollection cells = lRow.Cells;
                    for (int ic = cells.Count, i = 0; i < ic; ++i)
                    {
                        ITableCell cell = cells[i];

                        if (cell.Attributes.Border == null)
                            cell.Attributes.Border = lRow.Attributes.Border;
                    }
                    OwnerTable.ResumeLayout();
                }
                else
				{
                    // Otherwise, a row with no border gets a new one from the default cell style's
                    // Rules, and a cell with no border gets a copy of the row border. Borders
                    // already set on the row or its cells are kept.
                    OwnerTable.SuspendLayout();
                    if (lRow.Attributes.Border == null)
                    {
                        lRow.Attributes.Border = new Border();
                        OwnerTable.DefaultCellStyle.Rules.CopyTo(lRow.Attributes.Border);
                    }
					foreach(ITableCell cell in lRow.Cells)
					{
						if(cell.Attributes.Border==null)
						{
							cell.Attributes.Border = new Border();
							lRow.Attributes.Border.CopyTo(cell.Attributes.Border);
						}
					}
                    OwnerTable.ResumeLayout();
                    lRow.PropertyChanged += new PropertyChangedEventHandler(OnItemPropertyChanged);
					
                    if (ChangeNotifier != null)
                    {
                        ChangeNotifier(this, new PropertyChangedEventArgs("Insert"));
                    }
                }
			}
		}

		protected override void OnRemoveComplete(int index, object value) 
		{
			Row lRow = value as Row;

            // This uses the row's own Table rather than OwnerTable, so a row that was never
            // attached sends no callbacks. The handler attached on insert is not detached here.
            if (lRow.Table != null && !lRow.Table.IsLoading)
            {
                foreach (ITableCell cell in lRow.Cells)
                    lRow.Table.OnCellRemoved(cell);

                lRow.Table.OnRowRemoved(lRow);
            }

            if (ChangeNotifier != null)
            {
                ChangeNotifier(this, new PropertyChangedEventArgs("Remove"));
            }
		}

		/// <summary>
		/// When a table is present and not loading, "Clear" is raised here before the list is
		/// emptied, and again in OnClearComplete. Listeners receive it twice.
		/// </summary>
		protected override void OnClear()
		{
            if (disposing)
                return;

            if (OwnerTable != null && !OwnerTable.IsLoading)
            {
                foreach (Row row in List)
                {
                    if (row.Table != null)
                    {
                        foreach (ITableCell cell in row.Cells)
                            row.Table.OnCellRemoved(cell);
                        row.Table.OnRowRemoved(row);
                    }
                }
                if (ChangeNotifier != null)
                {
                    ChangeNotifier(this, new PropertyChangedEventArgs("Clear"));
                }
            }
		}

        protected override void OnClearComplete()
        {
            if (disposing)
                return;

            if (ChangeNotifier != null)
            {
                ChangeNotifier(this, new PropertyChangedEventArgs("Clear"));
            }
        }
		#endregion

		#region To String Members
		/// <summary>
		/// To the string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string text="";
			foreach(Row dRow in this)
			{
				text+=dRow.ToString();
			}
			return text;
		}

        #endregion

        #region Remove
        public void Remove(Row value)
        {
			int lPosition = 0;
			lock(List)
			{
				lPosition = List.IndexOf(value);
				if (-1 != lPosition)
					List.Remove(value);
			}
        }

        #endregion

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ChangeNotifier != null && OwnerTable != null && !OwnerTable.NotifySuspended)
            {
                ChangeNotifier(sender, e);
            }
        }

        /// <summary>
        /// The copy shares the owner table, so each Add runs the insert hook, which assigns
        /// missing borders.
        /// </summary>
        internal RowCollection CloneShallow()
        {
            RowCollection rowCollection = new RowCollection();
            rowCollection.OwnerTable=this.OwnerTable;
            int count = Count;
            for (int i = 0; i < count; i++)
			{
                Row row=this[i] as Row;
				rowCollection.Add(row.ShallowClone());
			}
            return rowCollection;
        }
    
        internal RowCollection CloneDeep()
        {
            RowCollection rowCollection = new RowCollection();
            rowCollection.OwnerTable=this.OwnerTable;
            int count = Count;
            for (int i = 0; i < count; i++)
            {
                Row row=this[i] as Row;
                rowCollection.Add(row.Clone());
            }
            return rowCollection;
        }
    }
}

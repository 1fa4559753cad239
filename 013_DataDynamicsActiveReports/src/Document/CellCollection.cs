using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System;
using DataDynamics.Utility;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents a collection of Cell.
	/// </summary>
	public class CellCollection : CollectionBase, IQuickSerializable, IDisposable
	{
        #region Members
        /// <summary>
        /// The disposing flag is raised only while Dispose(bool) empties the list, so that OnClear
        /// and OnClearComplete skip the table callbacks and the "Clear" notice for cells that are
        /// already disposed.
        /// </summary>
        protected bool disposed = false;
        protected bool disposing = false;
        internal PropertyChangedEventHandler ChangeNotifier;

		private ReportTable m_Table;
        private Row m_Row;
        #endregion

        #region Constructors
        /// <summary>
		/// Initializes a new instance of the <see cref="CellCollection"/> class.
		/// </summary>
		public CellCollection()
		{
		}
        #endregion

        #region Methods

        /// <summary>
        /// Each cell is disposed before the list is emptied. The flag pair makes a second call do
        /// nothing, and OnClear is kept from reporting these cells to the table as removed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !disposed)
            {
                this.disposing = true;

                int count = List.Count;
                for (int i = 0; i < count; i++)
                {
                    // This cast assumes every item is an ITableCell. Any other item gives null
                    // here and throws on Dispose.
                    ITableCell lCell = List[i] as ITableCell;
                    lCell.Dispose();
                    lCell = null;
                }
                List.Clear();

                disposed = true;
                this.disposing = false;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

		/// <summary>
		/// Sets the table.
		/// </summary>
		/// <value>The _table.</value>
		internal ReportTable Table
		{
			// This setter changes only the table reference on each existing cell's CellWrapper
			// parent. It does not attach or detach the cells or raise any notice.
			set
			{
				m_Table = value;
				for (int i=0,n=Count;i<n;i++)
					((CellWrapper)((ILayoutItem)this[i]).Parent).Table = m_Table;
			}
        }

        /// <summary>
        /// Setting the row also takes over the row's table and passes it to every existing cell's
        /// wrapper. Add and Insert copy borders from this row, so it should be set before cells are
        /// added.
        /// </summary>
        internal Row Row
        {
            set
            {
                m_Row = value;
                m_Table = m_Row.Table;
                for (int i = 0, n = Count; i < n; i++)
                    ((CellWrapper)((ILayoutItem)this[i]).Parent).Table = m_Table;
            }
        }
        #endregion

        #region IO
        /// <summary>
        /// The format is the item count followed by, for each cell, its full type name and then its
        /// own data. Load reads exactly this layout back.
        /// </summary>
        internal void Save(BinaryWriter writer,short fileVersion)
		{
            int count = Count;
            writer.Write(count);
			for(int i=0;i<count;i++)
			{
                ILayoutItem cell = List[i] as ILayoutItem;
                writer.Write(cell.GetType().FullName);
				cell.Save(writer,fileVersion);
			}
		}
        /// <summary>
        /// This is resolved lazily to the assembly that defines this collection. Only cell types
        /// from that assembly can be recreated by name.
        /// </summary>
        System.Reflection.Assembly m_asm;

        /// <summary>
        /// Returns null if the name is not found in the assembly or the type does not implement T.
        /// Each caller then throws on its next member call, so an unknown type stops the load.
        /// </summary>
        private T CreateItem<T>(string typeName) where T : class
        {
            Type type = m_asm.GetType(typeName);
            if (type == null || !typeof(T).IsAssignableFrom(type))
                return null;
            return m_asm.CreateInstance(typeName) as T;
        }

		/// <summary>
		/// The list is emptied first, so a failed read leaves only the cells read before the
		/// failure. Items are added through List, so OnInsertComplete still runs for each one.
		/// </summary>
		internal void Load(BinaryReader reader,short fileVersion)
		{
            List.Clear();
            if (m_asm == null) m_asm = System.Reflection.Assembly.GetAssembly(GetType());

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                ILayoutItem cell = CreateItem<ILayoutItem>(name);
				cell.Load(reader,fileVersion);

                List.Add(cell);
			}
        }

        /// <summary>
        /// The layout matches Save (count, then type name and data per cell), but it uses the
        /// cells' own QuickSave format, with no file version.
        /// </summary>
        void IQuickSerializable.QuickSave(BinaryWriter writer)
        {
            int count = Count;
            writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                IQuickSerializable cell = List[i] as IQuickSerializable;
                writer.Write(cell.GetType().FullName);
                cell.QuickSave(writer);
            }
        }
        
        void IQuickSerializable.QuickLoad(BinaryReader reader)
        {
            List.Clear();
            if (m_asm == null) m_asm = System.Reflection.Assembly.GetAssembly(GetType());

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                IQuickSerializable cell = CreateItem<IQuickSerializable>(name);
                cell.QuickLoad(reader);

                List.Add(cell);
            }
        }

		/// <summary>
		/// Each cell gets a child element named "Cell0", "Cell1" and so on, and the count is
		/// written as an attribute. ReadCellsXml goes by that count and by child order, not by the
		/// element names.
		/// </summary>
		internal bool WriteCellsXml(XmlElement cellsNode)
		{
            int count = Count;
            XmlAttributeHelper.SetIntAttribute(cellsNode,"CellCount", count);
            for (int i = 0; i < count; i++)
            {
                XmlElement cellNode = cellsNode.OwnerDocument.CreateElement("Cell" + i.ToString());
                cellsNode.AppendChild(cellNode);
                ILayoutItem cell = List[i] as ILayoutItem;
                XmlAttributeHelper.SetStringAttribute(cellNode, "CellFullName", cell.GetType().FullName);
                cell.WriteXml(cellNode);
            }
            return true;
		}

		/// <summary>
		/// This reads CellCount cells from consecutive child nodes. If there are fewer children
		/// than the count, cellNode becomes null partway through the loop. A missing count leaves
		/// it at 0, and no cells are read.
		/// </summary>
		internal bool ReadCellsXml(XmlNode cellsNode)
		{
            string cellFullName = string.Empty;
            List.Clear();
            if (m_asm == null) m_asm = System.Reflection.Assembly.GetAssembly(GetType());
            int count = 0;
            XmlAttributeHelper.TryGetIntAttribute(cellsNode, "CellCount", ref count);
            XmlNode cellNode = cellsNode.FirstChild;
            for (int i = 0; i < count; ++i)
            {
                XmlAttributeHelper.TryGetStringAttribute(cellNode, "CellFullName", ref cellFullName);
                ILayoutItem cell = CreateItem<ILayoutItem>(cellFullName);
                cell.ReadXml(cellNode);
                List.Add(cell);

                cellNode = cellNode.NextSibling;
            }
			return true;
        }
        #endregion

        #region Index Accessor
        /// <summary>
		/// Gets the <see cref="ITableCell"/> at the specified index.
		/// </summary>
		/// <value></value>
		public ITableCell this[int index]
		{
			get
			{
				return((ITableCell)(List[index]));
			}
		}

        #endregion

        #region Collection Members

		/// <summary>
		/// Determines whether the collection contains a specific value.
		/// </summary>
		/// <value>A <see cref="bool"/> value indicating whether the <see cref="CellCollection"/> 
		/// contains the specific <see cref="ITableCell"/> value.</value>
		public bool Contains(ITableCell value)
		{
			// If value is not of type ITableCell, this will return false.
			return(List.Contains(value));
		}

		/// <summary>
		/// Copies the elements of the array to the collection, starting at a particular collection index.
		/// </summary>
		/// <param name="values">The array that is the destination of the elements copied from <see cref="CellCollection"/> </param>
		/// <param name="index">The index in the array at which copying begins. </param>
		public void CopyTo(ITableCell[] values, int index)
		{
			lock(List)
				List.CopyTo(values,index);
		}

		/// <summary>
		/// Searches the collection for the index of the specified cell.
		/// </summary>
		/// <param name="value">The <see cref="ITableCell"/> to locate in the collection.</param>
		/// <returns></returns>
		public int IndexOf(ITableCell value)
		{
			int lPosition = 0;
			lock(List)
				lPosition = List.IndexOf(value);

			return(lPosition);
		}

		/// <summary>
		/// Adds the specified <see cref="ITableCell"/> value to the collection.
		/// </summary>
		/// <param name="value">The <see cref="ITableCell"/> to add to the collection.</param>
		/// <returns></returns>
		public int Add(ITableCell value)
		{
			int lResult = -1;
			lock(List)
			{
                // A cell with no border of its own gets a new Border filled from the owning row's
                // border. This happens only when Row has been set. A cell that already has a
                // border keeps it unchanged.
                if (m_Row != null && m_Row.Border != null && value.Attributes.Border == null)
                {
                    value.Attributes.Border = new Border();
                    m_Row.Border.CopyTo(value.Attributes.Border);
                }

                // CollectionBase calls OnInsertComplete after this call, which attaches the
                // wrapper and sends the notices.
                lResult = List.Add(value);
			}

			return(lResult);
		}

		/// <summary>
		/// Add the array of <see cref="ITableCell"/> objects to the epository.
		/// </summary>
		/// <param name="cells">The <see cref="ITableCell"/> to add to the page.</param>
		public void AddRange(ITableCell[] cells)
		{
			lock(List)
			{
                for (int n = 0; n < cells.Length; n++)
                {
                    ITableCell cell = cells[n];

                    if (m_Row != null && m_Row.Border != null && cell.Attributes.Border == null)
                    {
                        cell.Attributes.Border = new Border();
                        m_Row.Border.CopyTo(cell.Attributes.Border);
                    }
                    
                    List.Add(cell);
                }
			}
		}

		/// <summary>
		/// Add the collection of <see cref="ITableCell"/> objects to the repository.
		/// </summary>
		/// <param name="cells">The collection of <see cref="ITableCell"/> objects to add to the page.</param>
		public void AddRange(CellCollection cells)
		{
			lock(List)
			{
                for (int n = 0; n < cells.Count; n++)
                {
                    ITableCell cell = cells[n];

                    if (m_Row != null && m_Row.Border != null && cell.Attributes.Border == null)
                    {
                        cell.Attributes.Border = new Border();
                        m_Row.Border.CopyTo(cell.Attributes.Border);
                    }

                    List.Add(cell);
                }
			}
		}

		/// <summary>
		/// Inserts the specified <see cref="ITableCell"/> value to the collection.
		/// </summary>
		/// <param name="index">The index where to add on collection.</param>
		/// <param name="value">The <see cref="ITableCell"/> to add to the collection.</param>
		public void Insert(int index, ITableCell value)
		{
			lock(List)
			{
                if (m_Row != null && m_Row.Border != null && value.Attributes.Border == null)
                {
                    value.Attributes.Border = new Border();
                    m_Row.Border.CopyTo(value.Attributes.Border);
                }

                // Inserting past Count throws before any hook runs, but the border may already
                // have been assigned to the value by then.
                List.Insert(index, value);
			}
		}

		/// <summary>
		/// Insert the collection of <see cref="ITableCell"/> values to the collection.
		/// </summary>
		/// <param name="index">The index where to add on collection.</param>
		/// <param name="cells">The <see cref="CellCollection"/> to add to the collection.</param>
		public void InsertRange(int index, CellCollection cells)
		{
			lock(List)
			{
                
                for (int n = 0; n < cells.Count; n++)
                {
                    ITableCell cell = cells[n];

                    if (m_Row != null && m_Row.Border != null && cell.Attributes.Border == null)
                    {
                        cell.Attributes.Border = new Border();
                        m_Row.Border.CopyTo(cell.Attributes.Border);
                    }

                    // The index is advanced after each insert so the cells keep their source
                    // order. For example, inserting A and B at 2 puts A at 2 and B at 3.
                    List.Insert(index, cell);
                    index++;
                }
			}			
		}

		/// <summary>
		/// Insert the array of <see cref="ITableCell"/> values to the collection.
		/// </summary>
		/// <param name="index">The index where to add on collection.</param>
		/// <param name="cells">The <see cref="ITableCell"/> to add to the collection.</param>
		public void InsertRange(int index, ITableCell[] cells)
		{
			lock(List)
			{
                for (int n = 0; n < cells.Length; n++)
                {
                    ITableCell cell = cells[n];

                    if (m_Row != null && m_Row.Border != null && cell.Attributes.Border == null)
                    {
                        cell.Attributes.Border = new Border();
                        m_Row.Border.CopyTo(cell.Attributes.Border);
                    }

                    List.Insert(index, cell);
                    index++;
                }
            }			
		}

		/// <summary>
		/// Removes a specific item from the collection.
		/// </summary>
		/// <param name="value">The <see cref="object"/> Cell to remove from the
		/// <see cref="CellCollection"/>.  </param>
		public void Remove(object value)
		{
			// Removing an item that is not in the collection does nothing and raises no notice.
			int lPosition = 0;
			lock(List)
			{
				lPosition = List.IndexOf(value);
				if (-1 != lPosition)
					List.Remove(value);
			}
        }

        /// <summary>
        /// The table is told about the cell and a CellWrapper parent is attached inside a block
        /// that swallows any exception. After that, a loading table gives the cell the row's
        /// border, and a table that is not loading gets the change handlers and the "Insert"
        /// notice.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            ILayoutItem lCell = value as ILayoutItem;
            ITableCell cell = value as ITableCell;

            try
            {
                // During loading, the table is not told about each cell.
                if (m_Table != null && !m_Table.IsLoading)
                    m_Table.OnCellAdded(cell);

                lCell.Parent = new CellWrapper(m_Table, cell);
            }
            catch (Exception)
            {
            }


            if (m_Table != null)
            {
                if (m_Table.IsLoading)
                {
                    // When a table is loading, a cell with no border shares the row's own Border
                    // object rather than a copy. This assumes Row has been set.
                    if (cell.Attributes.Border == null)
                        cell.Attributes.Border = m_Row.Attributes.Border;
                }
                else
                {
                    cell.PropertyChanged += new PropertyChangedEventHandler(OnItemPropertyChanged);

                    if (ChangeNotifier != null)
                    {
                        ChangeNotifier(this, new PropertyChangedEventArgs("Insert"));
                    }
                }
            }
        }

        /// <summary>
        /// The "Remove" notice is raised even with no table set. Unhooking a handler that was never
        /// attached has no effect.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            if (m_Table != null && !m_Table.IsLoading)
                m_Table.OnCellRemoved(value as ITableCell);

            ((ITableCell)value).PropertyChanged -= new PropertyChangedEventHandler(OnItemPropertyChanged);

            if (ChangeNotifier != null)
            {
                ChangeNotifier(this, new PropertyChangedEventArgs("Remove"));
            }
        }

        /// <summary>
        /// This runs before the list is emptied, so the table is told about every cell that is
        /// still present. When there is no table, or the table is loading, no callbacks are made.
        /// </summary>
        protected override void OnClear()
        {
            if (disposing)
                return;

            if (m_Table != null && !m_Table.IsLoading)
            {
                for (int i = 0; i < List.Count; i++)
                {
                    ITableCell cell = List[i] as ITableCell;

                    m_Table.OnCellRemoved(cell);
                }
            }
        }

        protected override void OnClearComplete()
        {
            if (disposing)
                return;

            if (!disposing && ChangeNotifier != null)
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
			for(int i=0,n=Count;i<n;i++)
			{
				ITableCell dCell=this[i] as ITableCell;
				text+=dCell.ToString();
			}
			return text;
		}
		#endregion

        /// <summary>
        /// Item changes are passed on unchanged, with the cell as the sender, but only while the
        /// table has notices enabled.
        /// </summary>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ChangeNotifier != null && m_Table != null && !m_Table.NotifySuspended)
            {
                ChangeNotifier(sender, e);
            }
        }
        
        /// <summary>
        /// The copy shares this table but has no row, so Add does not fill in borders. Each
        /// shallow-cloned cell still gets a wrapper through OnInsertComplete.
        /// </summary>
        internal CellCollection CloneShallow()
        {
            CellCollection cellCollection = new CellCollection();
            cellCollection.m_Table = this.m_Table;
            for (int ic = 0; ic < this.Count; ic++)
            {
                ILayoutItem cell = this[ic] as ILayoutItem;
                cellCollection.Add(cell.ShallowClone() as ITableCell);
            }
            return cellCollection;
        }

        /// <summary>
        /// The copy has the same structure as CloneShallow, but each item is made with the cell's
        /// Clone.
        /// </summary>
        internal CellCollection CloneDeep()
        {
            CellCollection cellCollection = new CellCollection();
            cellCollection.m_Table = this.m_Table;
            for (int ic = 0; ic < this.Count; ic++)
            {
                ITableCell cell = this[ic] as ITableCell;
                cellCollection.Add(cell.Clone());
            }
            return cellCollection;
        }
    }

}

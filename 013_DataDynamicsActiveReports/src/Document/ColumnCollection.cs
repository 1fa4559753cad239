using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Xml;
using DataDynamics.Utility;


namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents a collection of <see cref="Column"/> objects.
	/// </summary>
	public class ColumnCollection : CollectionBase
	{
		#region Members

		internal PropertyChangedEventHandler ChangeNotifier;
		/// <summary>
		/// When this is null, Add and Load give columns a null table. AddRange(ColumnCollection)
		/// and both InsertRange overloads dereference it without a check.
		/// </summary>
		internal ReportTable OwnerTable;

		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnCollection"/> class.
		/// </summary>
		public ColumnCollection()
		{
		}
		#endregion

		#region Properties
		internal ReportTable Table
		{
			set
			{
				OwnerTable=value;
			}
		}

		#endregion

		#region I/O
		/// <summary>
		/// Saves the specified writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
        /// <param name="fileVersion">The FileFormatVersion.</param>
		public void Save(BinaryWriter writer, short fileVersion)
		{
            int count = Count;
            writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                Column column = List[i] as Column;
                column.Save(writer, fileVersion);
            }
        }

		/// <summary>
		/// Loads the specified reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
        /// <param name="fileVersion">The FileFormatVersion</param>
		public void Load(BinaryReader reader, short fileVersion)
		{
            // Each column gets the table before its Load is called, so it can rely on the table
            // while reading. A single "All" notice follows the per-column "Insert" notices.
            List.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                Column column = new Column();
                column.Table = OwnerTable;
                column.Load(reader, fileVersion);
                List.Add(column);
            }

            //All change.
            if (ChangeNotifier != null && OwnerTable != null && !OwnerTable.NotifySuspended)
            {
                ChangeNotifier(this, new PropertyChangedEventArgs("All"));
            }
		}

        internal bool WriteColumnsXml(XmlElement columnsNode)
        {
            int count = Count;
            XmlAttributeHelper.SetIntAttribute(columnsNode, "ColumnCount", count);
            for (int i = 0; i < count; i++)
            {
                XmlElement columnNode = columnsNode.OwnerDocument.CreateElement("Column" + i.ToString());
                columnsNode.AppendChild(columnNode);
                Column column = List[i] as Column;
                column.WriteXml(columnNode);
            }
            return true;
        }

        /// <summary>
        /// This reads ColumnCount columns from consecutive child nodes, in order. If there are
        /// fewer children than the count, columnNode becomes null partway through the loop.
        /// </summary>
        internal bool ReadColumnsXml(XmlNode columnsNode)
        {
            List.Clear();
            int columnCount = 0;
            XmlAttributeHelper.TryGetIntAttribute(columnsNode, "ColumnCount", ref columnCount);
            XmlNode columnNode = columnsNode.FirstChild;
            for (int i = 0; i < columnCount; ++i)
            {
                Column column = new Column();
                column.Table = OwnerTable;
                column.ReadXml(columnNode);
                List.Add(column);

                columnNode = columnNode.NextSibling;
            }
            if (ChangeNotifier != null && OwnerTable != null && !OwnerTable.NotifySuspended)
            {
                ChangeNotifier(this, new PropertyChangedEventArgs("All"));
            }
            return true;
        }
		#endregion

		#region Index Accessor
		/// <summary>
		/// Gets the <see cref="Column"/> at the specified index.
		/// </summary>
		/// <value></value>
		public Column this[int index]
		{
			get
			{
				return((Column)List[index]);
			}
		}

		#endregion

		#region Collection Members

		/// <summary>
		/// Determines whether the <see cref="ColumnCollection"/> contains a specific value.
		/// </summary>
		/// <value>A <see cref="bool"/> value indicating whether the <see cref="ColumnCollection"/> 
		/// contains the specific <see cref="Column"/> value.</value>
		public bool Contains(Column value)
		{
			// If value is not of type Column, this will return false.
			return(List.Contains(value));
		}

		/// <summary>
		/// Copies the <see cref="Column"/> elements of an array to the end of the collection.
		/// </summary>
		/// <param name="values">The array that is the destination of the elements copied from <see cref="ColumnCollection"/> </param>
		/// <param name="index">The index in the array at which copying begins. </param>
		public void CopyTo(Column[] values, int index)
		{
			lock(List)
				List.CopyTo(values,index);
		}

		/// <summary>
		/// Searches for the specified Column and returns the zero-based index of the first occurrence within the entire <see cref="ColumnCollection.List"/>.
		/// </summary>
		/// <param name="value">The <see cref="Column"/> to locate in the collection.</param>
		/// <returns>The zero-based index of the first occurrence of value within the entire <see cref="ColumnCollection.List"/>, if found; otherwise, -1.</returns>
		public int IndexOf(Column value)
		{
			int lPosition = 0;
			lock(List)
				lPosition = List.IndexOf(value);

			return(lPosition);
		}

		/// <summary>
		/// Adds an object to the end of the <see cref="ColumnCollection"/>.
		/// </summary>
		/// <param name="value">The <see cref="Column"/> to add to the collection.</param>
		/// <returns>The <see cref="ColumnCollection.List"/> index at which the value has been added. </returns>
		public int Add(Column value)
		{
			int lResult = -1;
			lock(List)
			{
				value.Table=OwnerTable;
				lResult = List.Add(value);
			}
			return(lResult);
		}

		/// <summary>
		/// Adds the elements of the array to the end of the <see cref="ColumnCollection"/>.
		/// </summary>
		/// <param name="rows">The array of <see cref="T:DataDynamics.ActiveReports.Column"/> objects to add to the collection.</param>
		public void AddRange(Column[] rows)
		{
   			lock(List)
			{
				foreach(Column column in rows)
				{
					column.Table=OwnerTable;
					List.Add(column);
				}				
			}
		}

        /// <summary>
        /// Adds the collection of <see cref="Column"/> objects to the repository.
        /// </summary>
        /// <param name="columns">The collection of <see cref="Column"/> objects to add to the page.</param>
        public void AddRange(ColumnCollection columns)
        {
            lock (List)
            {
                // Layout is suspended for the whole batch. An exception partway through skips
                // ResumeLayout.
                OwnerTable.SuspendLayout();

                foreach(Column column in columns)
                {
					column.Table=OwnerTable;
					List.Add(column);
                }

                OwnerTable.ResumeLayout();
            }
        }

		/// <summary>
		/// Inserts an element into the <see cref="ColumnCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert the <see cref="T:DataDynamics.ActiveReports.Column"/> values.</param>
		/// <param name="value">The object to insert into the collection.</param>
		public void Insert(int index, Column value)
		{
			// Unlike Add, this does not set the table before inserting. OnInsertComplete assigns
			// it right after the insert.
			lock(List)
				List.Insert(index,value);
		}

		/// <summary>
		/// Inserts a range of <see cref="Column"/> objects into the collection. 
		/// </summary>
		/// <param name="index">The index in the array at which copying begins. </param>
		/// <param name="rows">The collection of <see cref="Column"/> objects to inserts.</param>
		public void InsertRange(int index,ColumnCollection rows)
		{
			lock(List)
			{
				OwnerTable.SuspendLayout();
			
				foreach(Column column in rows)
				{
					List.Insert(index,column);
					index++;
				}

				OwnerTable.ResumeLayout();
			}
		}
		
		/// <summary>
		/// Inserts a range of <see cref="Column"/> objects into the collection. 
		/// </summary>
		/// <param name="index">The index in the array at which copying begins. </param>
		/// <param name="rows">The array of <see cref="Column"/> objects to inserts.</param>
		public void InsertRange(int index,Column[] rows)
		{
			lock(List)
			{
				OwnerTable.SuspendLayout();
			
				foreach(Column column in rows)
				{
					List.Insert(index,column);
					index++;
				}

				OwnerTable.ResumeLayout();				
			}
		}

		#endregion

		#region OnAction Members
		/// <summary>
		/// The table is assigned and the change handler is attached whatever the loading state.
		/// Only OnColumnAdded is skipped while the table is loading.
		/// </summary>
		protected override void OnInsertComplete(int index,  object value) 
		{
			Column lColumn = (Column)value;

			lColumn.Table = OwnerTable;

            lColumn.PropertyChanged += new PropertyChangedEventHandler(OnItemPropertyChanged);

            if ((OwnerTable != null) && (!OwnerTable.IsLoading))
            {
                OwnerTable.OnColumnAdded(lColumn);
            }
			
            if (ChangeNotifier != null)
			{
				ChangeNotifier(this, new PropertyChangedEventArgs("Insert")); 
			}
		}

		protected override void OnRemoveComplete(int index,  object value) 
		{
			Column lColumn = (Column)value;

			lColumn.PropertyChanged -= new PropertyChangedEventHandler(OnItemPropertyChanged);

            if ((OwnerTable != null) && (!OwnerTable.IsLoading))
            {
                OwnerTable.OnColumnRemoved(lColumn);
            }

            if (ChangeNotifier != null)
            {
                ChangeNotifier(this, new PropertyChangedEventArgs("Remove"));
            }
		}

		private ArrayList clearedColumns = new ArrayList();

		protected override void OnClear()
		{
			clearedColumns = new ArrayList(InnerList);
		}

		/// <summary>
		/// This runs after the list is emptied, so the loop walks the columns captured in OnClear
		/// and OnColumnRemoved is called for each cleared one.
		/// </summary>
		protected override void OnClearComplete()
		{
			if(OwnerTable!=null && !OwnerTable.IsLoading)
			{
				foreach(Column column in clearedColumns)
				{
				    OwnerTable.OnColumnRemoved(column);
				}
			}

            if (ChangeNotifier != null)
            {
                ChangeNotifier(this, new PropertyChangedEventArgs("Clear"));
            }
		}
		#endregion
		
		/// <summary>
		/// To the string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string text="";
			foreach(Column lColumn in this)
			{
				text+=lColumn.ToString();
			}
			return text;
		}

        public void Remove(Column value)
        {
			int lPosition = 0;
			lock(List)
			{
				lPosition = List.IndexOf(value);
				if (-1 != lPosition)
					List.Remove(value);
			}
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((ChangeNotifier != null) && (OwnerTable != null) && (!OwnerTable.NotifySuspended))
            {
                ChangeNotifier(sender, e);
            }
        }
        
        /// <summary>
        /// Despite its name, this adds DeepClone copies of each column.
        /// </summary>
        internal ColumnCollection CloneShallow()
        {
            ColumnCollection columnCollection = new ColumnCollection();
            columnCollection.OwnerTable = this.OwnerTable;
            foreach (Column column in this)
            {
                columnCollection.Add(column.DeepClone());
            }
            return columnCollection;
        }
    }
}

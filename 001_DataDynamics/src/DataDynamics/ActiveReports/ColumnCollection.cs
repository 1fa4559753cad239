/*
 * Holds the column elements of a table and keeps each one tied to its owning table. It also saves
 * and loads them in binary and XML form. Every insertion, whether by Add, Insert or a load, passes
 * through OnInsertComplete, which sets the column's Table, subscribes to its changes and tells the
 * owner unless the owner's suppressEvents is set. Removals and clears mirror this. Changes to
 * single columns are forwarded to ChangeHandler only while the owner's layout is not suspended.
 */
namespace DataDynamics.ActiveReports
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.IO;
	using System.Xml;

	internal class ColumnCollection : System.Collections.CollectionBase
	{
		#region Fields
		/// <summary>
		/// Receives "Insert", "Remove", "Clear" and "All" notices, plus property changes forwarded
		/// from columns.
		/// </summary>
		internal PropertyChangedEventHandler ChangeHandler = null;
		internal Table Owner;
		#endregion

		public ColumnCollection()
		{
		}

		internal Table Host
		{
			set
			{
				Owner = value;
			}
		}

		#region Serialization
		/// <summary>
		/// Writes an Int32 count followed by each column's state, in list order, which is the
		/// layout ReadColumns expects.
		/// </summary>
		public void WriteColumns(BinaryWriter writer, short fileVersion)
		{
			writer.Write(List.Count);
			for( int i = 0; i < List.Count; i++ )
			{
				ColumnElement obj = List[i] as ColumnElement;
				obj.SaveState(writer, fileVersion);
			}
		}

		public void ReadColumns(BinaryReader reader, short fileVersion)
		{
			// Clearing first runs OnClear and OnClearComplete, so the owner hears of each old
			// column's removal before any column is loaded.
			List.Clear();
			int count = reader.ReadInt32();
			for( int i = 0; i < count; i ++ )
			{
				ColumnElement column = new ColumnElement();
				// Set before LoadState so the column already knows its table while its state is
				// read.
				column.Table = Owner;
				column.LoadState (reader,fileVersion);
				List.Add(column);
			}

			// After the per-column "Insert" notices, one "All" notice marks the whole reload.
			if( ChangeHandler != null && Owner != null && Owner.IsLayoutSuspended == false )
			{
				ChangeHandler(this, new PropertyChangedEventArgs("All"));
			}
		}

		internal bool SaveXml( XmlElement columnsNode )
		{
			int columnsCount = List.Count;
			Utility.XmlAttributeHelper.SetIntAttribute(columnsNode, "ColumnCount", columnsCount);

			for( int i = 0; i < columnsCount; i ++ )
			{
				// Children are named Column0, Column1 and so on, but LoadXml reads them by
				// position, not by name.
				XmlElement columnNode = columnsNode.OwnerDocument.CreateElement( "Column" + i.ToString() );
				columnsNode.AppendChild(columnNode);
				ColumnElement column = List[i] as ColumnElement;
                column.WriteXmlElement(columnNode);
			}
		
			return true;
		}

		internal bool LoadXml( XmlNode columnsNode )
		{
			List.Clear();

			int columnsCount = 0;
			// If the attribute is missing, the count stays 0 and the collection is left empty.
			// With ColumnCount set to 3, the first three child nodes are read in order.
			Utility.XmlAttributeHelper.TryGetIntAttribute(columnsNode, "ColumnCount", ref columnsCount);

            XmlNode columnNode = columnsNode.FirstChild;

			for( int i = 0; i < columnsCount; i ++ )
			{
				ColumnElement column = new ColumnElement();
				column.Table = Owner;
				column.ReadXmlNode(columnNode);
				List.Add(column);
                columnNode=columnNode.NextSibling;
			}
		
			if( ChangeHandler != null && Owner != null && Owner.IsLayoutSuspended == false )
			{
				ChangeHandler(this, new PropertyChangedEventArgs("All"));
			}

			return true;
		}
	

		#endregion
	
		public ColumnElement this[int index]
		{
			get
			{
				return (ColumnElement)List[index];
			}
		}

		public bool Contains(ColumnElement value)
		{
			return List.Contains(value);
		}

		public void CopyTo2(ColumnElement[] values, int index)
		{
			lock( List.SyncRoot )
			{
				List.CopyTo(values, index);
			}
		}

		public int IndexOf(ColumnElement value)
		{
			int index = 0;
			lock( List.SyncRoot )
			{
				index = List.IndexOf(value);
			}
			return index;
		}

		public int Add(ColumnElement value)
		{
			int index = -1;
			lock( List.SyncRoot )
			{
				// OnInsertComplete sets Table again, so the assignment is repeated after the add.
				value.Table = Owner;
				index = List.Add(value);
			}

			return index;
		}

		public void AddRange(ColumnElement[] rows)
		{
			lock( List.SyncRoot )
			{
				foreach( ColumnElement column in rows )
				{
					column.Table = Owner;
					List.Add(column);
				}
			}
		}

		public void AddRange(ColumnCollection columns)
		{
			lock( List.SyncRoot )
			{
				// SuspendLayout and EndLayoutSuspend bracket the loop, so the table can batch the
				// per-column OnColumnAdded calls. This path needs a non-null Owner.
				Owner.SuspendLayout();
				foreach( ColumnElement column in columns )
				{
					column.Table = Owner;
					List.Add(column);
				}
				Owner.EndLayoutSuspend();
			}
		}

		public void Insert(int index, ColumnElement value)
		{
			lock( List.SyncRoot )
			{
				List.Insert(index, value);
			}
		}

		public void InsertRange(int index, ColumnCollection rows)
		{
			lock( List.SyncRoot )
			{
				Owner.SuspendLayout();
				// Raising index after each insert keeps the source order: inserting a and b at 1
				// into x, y gives x, a, b, y.
				foreach( ColumnElement column in rows )
				{
					List.Insert(index, column);
					index ++;
				}
				Owner.EndLayoutSuspend();
			}
		}

		public void InsertRange(int index, ColumnElement[] rows)
		{
			lock( List.SyncRoot )
			{
				Owner.SuspendLayout();
				foreach( ColumnElement column in rows )
				{
					List.Insert(index, column);
					index ++;
				}
				Owner.EndLayoutSuspend();
			}
		}

		protected override void OnInsertComplete(int index,object value)
		{
			ColumnElement column = (ColumnElement)value;
			column.Table = Owner;
			column.ChangeHandler += new PropertyChangedEventHandler(column_eventPropertyChanged);

			// suppressEvents only stops the owner callback; ChangeHandler is still told below.
			if( Owner != null && Owner.suppressEvents == false )
			{
				Owner.OnColumnAdded(column);
			}

			if( ChangeHandler != null )
			{
				ChangeHandler(this, new PropertyChangedEventArgs("Insert"));
			}
		}
	
		protected override void OnRemoveComplete(int index,object value)
		{
			ColumnElement column = (ColumnElement)value;
			// A new delegate with the same target and method compares equal, so this removes the
			// handler added on insert.
			column.ChangeHandler -= new PropertyChangedEventHandler(column_eventPropertyChanged);

			if( Owner != null && Owner.suppressEvents == false )
			{
				Owner.OnColumnRemoved(column);
			}

			if( ChangeHandler != null )
			{
				ChangeHandler(this, new PropertyChangedEventArgs("Remove"));
			}
		}

		protected override void OnClear()
		{
			if( Owner != null && Owner.suppressEvents == false )
			{
				// OnClear runs before the list is emptied, so the columns can still be enumerated
				// here.
				foreach( ColumnElement column in this.List )
				{
					Owner.OnColumnRemoved(column);
				}
			}
		}
		
		protected override void OnClearComplete()
		{
			if( ChangeHandler != null )
			{
				ChangeHandler(this, new PropertyChangedEventArgs("Clear"));
			}
		}

		public void Remove(ColumnElement value)
		{
			int index = 0;
			lock( List.SyncRoot )
			{
				index = List.IndexOf(value);
				if( -1 != index )
				{
					List.Remove(value);
				}
			}
		}

		public override string ToString()
		{
			string str = "";
			foreach( ColumnElement column in List )
			{
				str += column.ToString();
			}

			return str;
		}

		#region Events

		private void column_eventPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if( ChangeHandler != null && Owner != null && Owner.IsLayoutSuspended == false )
			{
				ChangeHandler(sender, e);
			}
		}

		#endregion

		#region Clone
		/// <summary>
		/// The copy shares this collection's Owner and gets deep copies of the columns. Its
		/// ChangeHandler starts null, so forwarded column changes go nowhere until one is attached.
		/// </summary>
		internal ColumnCollection Clone()
		{
			ColumnCollection columns = new ColumnCollection();
			columns.Owner = Owner;
			foreach( ColumnElement column in List )
			{
				columns.Add(column.DeepCopy() as ColumnElement);
			}

			return columns;
		}
		#endregion
	}
}

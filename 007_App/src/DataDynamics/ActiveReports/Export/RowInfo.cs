using System;
using System.Collections;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using App.Drawing;

namespace DataDynamics.ActiveReports.Export
{
	/// <summary>
	/// <para> Provides class for storing content and style of a table row.</para>
	/// </summary>
	internal class RowInfo
	{
		private float top;
		private PageItemCollection cells;

		private Hashtable visibleColumns;

		private Hashtable columnItems;

		private float height = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="RowInfo"/> class.
		/// </summary>
		public RowInfo()
		{
			this.cells = new PageItemCollection();
			this.visibleColumns = new Hashtable();
			this.columnItems = new Hashtable();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RowInfo"/> class.
		/// </summary>
		/// <param name="position">Specified position.</param>
		/// <param name="height">Specified height.</param>
		public RowInfo(float position, float height) : this()
		{
			this.top = position;
			this.height = height;
		}

		/// <summary>
		/// Gets or sets position of the row.
		/// </summary>
		public float Top
		{
			get { return top; }
			set { top = value; }
		}

		/// <summary>
		/// Gets or sets height of the row.
		/// </summary>
		public float Height
		{
			get { return height;}
			set { height = value; }
		}

		/// <summary>
		/// Gets position of the bottom of the row.
		/// </summary>
		public float Bottom
		{
			get { return top + height;}
		}

		/// <summary>
		/// Gets collection of the page items of the row.
		/// </summary>
		public DataDynamics.ActiveReports.Export.PageItemCollection Cells
		{
			get { return cells; }
		}

		/// <summary>
		/// Indicates whether the column is marked in the row.
		/// </summary>
		/// <param name="columnIndex">Column index of the cell.</param>
		/// <returns>true if the column is marked; false otherwise.</returns>
		public bool IsColumnVisible(int columnIndex)
		{
			// Only true values are stored, so a missing key means the column is not marked.
			object o = visibleColumns[columnIndex];
			if (o == null)
				return false;
			return true;
		}

		/// <summary>
		/// Gets if this slot is empty.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// A row counts as non-empty if it has cells or any marked column; column draw
				// states alone do not count.
				if (cells.Count > 0)
					return false;
				if (visibleColumns.Keys.Count > 0)
					return false;
				return true;
			}
		}

		/// <summary>
		/// Sets whether the column is marked in the row.
		/// </summary>
		/// <param name="columnIndex">Column index of the cell.</param>
		/// <param name="value">Indicates whether the column is marked or not.</param>
		public void SetColumnVisible(int columnIndex, bool value)
		{
			// Unmarking removes the key so that IsEmpty and IsColumnVisible treat the column as
			// unmarked.
			if (value)
				visibleColumns[columnIndex] = value;
			else
				visibleColumns.Remove(columnIndex);
		}

		/// <summary>
		/// Gets the draw state stored for the column.
		/// </summary>
		/// <param name="columnIndex">Column index of the cell.</param>
		/// <returns>The draw state stored for the column.</returns>
		public DrawState GetColumnItem(int columnIndex)
		{
			// Returns null for a column with no stored draw state.
			return (DrawState)columnItems[columnIndex];
		}

		/// <summary>
		/// Sets the draw state stored for the column.
		/// </summary>
		/// <param name="columnIndex">Column index of the cell.</param>
		/// <param name="value">Draw state to store.</param>
		public void SetColumnItem(int columnIndex, DrawState value)
		{
			columnItems[columnIndex] = value;
		}
	}

	/// <summary>
	/// <para> Provides class for implementing the <see cref="System.Collections.IComparer"/> interface.</para>
	/// </summary>
	internal class RowInfoComparer : IComparer
	{
		/// <summary>
		/// Compares two objects.
		/// </summary>
		/// <param name="x">First object.</param>
		/// <param name="y">Second object.</param>
		/// <returns>-1 if first object is less than second, 0 if they are equal, and 1 if first is greater than second.</returns>
		public int Compare(object x, object y)
		{
			if (!(x is DataDynamics.ActiveReports.Export.RowInfo))
				throw new System.ArgumentException("x");
			if (!(y is DataDynamics.ActiveReports.Export.RowInfo))
				throw new System.ArgumentException("y");
			DataDynamics.ActiveReports.Export.RowInfo s1 = (DataDynamics.ActiveReports.Export.RowInfo)x;
			DataDynamics.ActiveReports.Export.RowInfo s2 = (DataDynamics.ActiveReports.Export.RowInfo)y;
			// Rows are ordered by Top only; rows that start at the same position compare equal.
			float n = s1.Top - s2.Top;
			if (n < 0)
				return -1;
			if (n > 0)
				return 1;
			return 0;
		}
	}
}

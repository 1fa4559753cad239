namespace DataDynamics.SpreadBuilder
{
	using System;
	using System.Collections;

	/// <summary>
	/// Keeps a sheet's rows keyed by their zero-based row index, so each index holds at most one
	/// row and rows need not be contiguous.
	/// </summary>
	internal class RowCollection
	{
		// Sorted by row index: the sheet writes its rows in ascending order.
		internal SortedList rows = new SortedList();
		internal RowCollection(DDSheet ownerSheet) {OwnerSheet = ownerSheet;}

		private DDSheet owner = null;

		internal int FirstRowIndex()
		{
			// With no rows both bounds are -1, which callers must treat as "no rows" rather than
			// an index.
			if(rows.Count <= 0)
				return -1;
            
			int lowestRow = int.MaxValue;
			// The lowest index is found by scanning every row.
			foreach(BiffRow row in rows.Values)
			{
				if(row.RowIndex < lowestRow)
					lowestRow = row.RowIndex;
			}
			return lowestRow;
		}

		internal int LastRowIndex()
		{
			if(rows.Count <= 0)
				return -1;

			int largestRow = int.MinValue;
			foreach(BiffRow row in rows.Values)
			{
				if(row.RowIndex > largestRow)
					largestRow = row.RowIndex;
			}
			return largestRow;
		}
		/// <summary>
		/// For enumerating rows.
		/// </summary>
		public IEnumerator GetRows()
		{
			return rows.Values.GetEnumerator();
		}

		/// <summary>
		/// The sheet instance where this rows belong.
		/// </summary>
		internal DDSheet OwnerSheet {get {return owner;} set{owner = value;}}

		/// <summary>
		/// Empties the rows collection.
		/// </summary>
		internal void ClearRows()
		{
			rows.Clear();
		}

		#region indexers

		/// <summary>
		/// Gets a specific row. 
		/// If the row does not exist and bCreateIfNotExists is true
		/// then the row will be created and added.
		/// Note: iRow is 0 based.
		/// </summary>
		internal BiffRow this[int iRow, bool bCreateIfNotExists]
		{
			get 
			{
				object row = rows[iRow];
				if (row == null)
				{
					// Asking without creation never changes the collection; a missing row then
					// comes back as null.
					if(bCreateIfNotExists)
					{
						BiffRow newRow = new BiffRow(OwnerSheet, iRow);
						rows[iRow] = newRow;
						return newRow;
					}
					else
						return null;
				}
				else
					return (BiffRow)row;
			}
		}

		#endregion indexers

		internal int RowCount
		{
			get {return rows.Count;}
		}

	}//RowCollection
}

namespace DataDynamics.SpreadBuilder
{
	using System.Collections;
	using DataDynamics.SpreadBuilder.Cells;

	/// <summary>
	/// One row of a sheet: its ROW record fields and its cells, kept in column order. The row is
	/// its own cell collection (<see cref="Cells"/>).
	/// </summary>
	internal class BiffRow
	{
		/// <summary>XF index that a new cell gets: the default cell XF.</summary>
		internal const int DefaultXfIndex = 0x0F;

		private readonly SortedList cells = new SortedList();

		internal BiffRow(DDSheet sheet, int rowIndex)
		{
			Sheet = sheet;
			RowIndex = rowIndex;
		}

		internal DDSheet Sheet;
		internal int RowIndex;
		/// <summary>Height in twips; 255 is the default row height.</summary>
		internal short Height = 255;
		/// <summary>Low byte of the ROW options; bit 0x40 marks a height set by hand.</summary>
		internal byte Flags = 0;
		/// <summary>High byte of the ROW options; bit 0 must be set.</summary>
		internal byte FlagsHigh = 0x01;
		internal int XfIndex = DefaultXfIndex;

		internal BiffRow Cells
		{
			get { return this; }
		}

		/// <summary>Marks the height as set by hand, so it is not synchronised with the default.</summary>
		internal void MicrosoftArchaic()
		{
			Flags |= 0x40;
		}

		internal CellBase this[int column, bool createIfNeeded]
		{
			get
			{
				CellBase cell = (CellBase)cells[column];
				if (cell == null && createIfNeeded)
					cell = Put(new BlankCell(this, column, DefaultXfIndex));
				return cell;
			}
		}

		/// <summary>Puts a new value cell in place of the old one; the cell keeps its format.</summary>
		private CellBase Put(CellBase cell)
		{
			CellBase old = (CellBase)cells[cell.Column];
			if (old != null)
				cell.XfIndex = old.XfIndex;
			cells[cell.Column] = cell;
			return cell;
		}

		internal void PutDouble(int column, double value)
		{
			NumberCell cell = new NumberCell(this, column, DefaultXfIndex);
			cell.NumberValue = value;
			Put(cell);
		}

		internal void PutString(int column, string value)
		{
			LabelCell cell = new LabelCell(this, column, DefaultXfIndex);
			cell.Text = value;
			Put(cell);
		}

		internal void PutBoolErr(int column, BiffCellBoolErrValues value)
		{
			BoolErrCell cell = new BoolErrCell(this, column, DefaultXfIndex);
			cell.BoolErrValue = value;
			Put(cell);
		}

		internal void PutBlank(int column)
		{
			Put(new BlankCell(this, column, DefaultXfIndex));
		}

		internal void Remove(int column)
		{
			cells.Remove(column);
		}

		/// <summary>First used column, 0 for a row without cells.</summary>
		internal int ColumnMin()
		{
			return cells.Count == 0 ? 0 : (int)cells.GetKey(0);
		}

		/// <summary>Last used column, -1 for a row without cells.</summary>
		internal int ColumnMax()
		{
			return cells.Count == 0 ? -1 : (int)cells.GetKey(cells.Count - 1);
		}

		/// <summary>The cells in column order.</summary>
		internal IEnumerator GetEnumerator()
		{
			return cells.Values.GetEnumerator();
		}
	}
}

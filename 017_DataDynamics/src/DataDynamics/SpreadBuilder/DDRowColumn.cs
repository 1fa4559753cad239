namespace DataDynamics.SpreadBuilder
{
	/// <summary>
	/// A row of a <see cref="DDSheet"/>, as <see cref="DDSheet.Rows"/> hands it out.
	/// </summary>
	public class DDRow
	{
		private readonly DDSheet sheet;
		private readonly int row;

		internal DDRow(DDSheet sheet, int row)
		{
			this.sheet = sheet;
			this.row = row;
		}

		/// <summary>Height in twips (1/20 point).</summary>
		public int Height
		{
			get { return sheet.GetRowHeight(row); }
			set { sheet.SetRowHeight(row, (short)value); }
		}

		/// <summary>Whether the row height follows its contents rather than <see cref="Height"/>.</summary>
		public bool AutoSize
		{
			get { return (sheet.BiffRows[row, true].Flags & 0x40) == 0; }
			set
			{
				BiffRow biffRow = sheet.BiffRows[row, true];
				if (value) biffRow.Flags &= 0xBF;
				else biffRow.Flags |= 0x40;
			}
		}
	}

	/// <summary>
	/// A column of a <see cref="DDSheet"/>, as <see cref="DDSheet.Columns"/> hands it out.
	/// </summary>
	public class DDColumn
	{
		private readonly DDSheet sheet;
		private readonly short column;

		internal DDColumn(DDSheet sheet, short column)
		{
			this.sheet = sheet;
			this.column = column;
		}

		/// <summary>Width in 1/256 of the width of a character.</summary>
		public int Width
		{
			get { return sheet.ColInfos[column].Width; }
			set { sheet.ColInfos.Add(column, (ushort)value); }
		}
	}
}

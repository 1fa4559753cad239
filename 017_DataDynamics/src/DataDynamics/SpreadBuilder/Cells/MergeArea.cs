namespace DataDynamics.SpreadBuilder.Cells
{
	/// <summary>
	/// One merged range of cells, both ends included, as a MERGEDCELLS record holds it.
	/// </summary>
	internal class MergeArea
	{
		/// <summary>Bytes of one range in the record: first row, last row, first column, last column.</summary>
		public const int SizeOf = 8;

		public readonly short RowFrom;
		public readonly short RowTo;
		public readonly short ColumnFrom;
		public readonly short ColumnTo;

		public MergeArea(short rowFrom, short rowTo, short columnFrom, short columnTo)
		{
			RowFrom = rowFrom;
			RowTo = rowTo;
			ColumnFrom = columnFrom;
			ColumnTo = columnTo;
		}

		public bool ContainsCell(int row, int column)
		{
			return row >= RowFrom && row <= RowTo && column >= ColumnFrom && column <= ColumnTo;
		}

		public void Write(System.IO.BinaryWriter biffWriter)
		{
			biffWriter.Write((ushort)RowFrom);
			biffWriter.Write((ushort)RowTo);
			biffWriter.Write((ushort)ColumnFrom);
			biffWriter.Write((ushort)ColumnTo);
		}
	}
}

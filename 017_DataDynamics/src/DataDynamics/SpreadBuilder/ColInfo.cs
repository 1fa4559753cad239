namespace DataDynamics.SpreadBuilder
{
	using System.Collections;
	using System.IO;

	/// <summary>
	/// Width and format of one column, written as a COLINFO record.
	/// </summary>
	internal class ColInfo
	{
		internal short Column;
		/// <summary>Width in 1/256 of the width of a character.</summary>
		internal ushort Width;
		internal int XfIndex = BiffRow.DefaultXfIndex;

		internal void WriteToBiff(BinaryWriter biffWriter, BiffVersion biffVer, ushort[] iaPatchXFIndex)
		{
			biffWriter.Write((ushort)0x7D);
			biffWriter.Write((ushort)12);
			biffWriter.Write((ushort)Column);	// first column
			biffWriter.Write((ushort)Column);	// last column
			biffWriter.Write(Width);
			biffWriter.Write(iaPatchXFIndex[XfIndex]);
			biffWriter.Write((ushort)0);		// options
			biffWriter.Write((ushort)0);		// reserved
		}
	}

	/// <summary>
	/// The columns of a sheet that have their own width, by column.
	/// </summary>
	internal class ColInfoCollection
	{
		private readonly SortedList columns = new SortedList();

		internal void Add(short column, ushort width)
		{
			ColInfo info = this[column];
			info.Width = width;
		}

		/// <summary>The column's entry, created with the default width when there is none.</summary>
		internal ColInfo this[short column]
		{
			get
			{
				ColInfo info = (ColInfo)columns[column];
				if (info == null)
				{
					info = new ColInfo();
					info.Column = column;
					info.Width = 0x0924;	// 8.43 characters, the default width
					columns[column] = info;
				}
				return info;
			}
		}

		/// <summary>Adds the entries to <paramref name="list"/> in column order.</summary>
		internal void Enumerate(ArrayList list)
		{
			list.AddRange(columns.Values);
		}

		internal void Clear()
		{
			columns.Clear();
		}
	}
}

namespace DataDynamics.SpreadBuilder.Style
{
	using System.Collections;
	using System.IO;

	/// <summary>
	/// The XF records of a workbook: the 15 style XFs and the default cell XF (index 15) that
	/// every workbook starts with, then one entry for each distinct cell format.
	/// </summary>
	internal class XFTable
	{
		/// <summary>Records before this index are the fixed defaults and are never merged.</summary>
		private const int FixedCount = 16;

		private readonly ArrayList records = new ArrayList();

		internal XFTable(Workbook book)
		{
		}

		internal int Count
		{
			get { return records.Count; }
		}

		internal void Initialize()
		{
			records.Clear();
			for (int i = 0; i < FixedCount; i++)
			{
				XfRecord xf = new XfRecord();
				xf.Locked = true;
				xf.VerticalAlignment = (ProtectionKind)VertAlignments.Bottom;
				xf.FillForegroundColor = 64;	// system window text colour
				xf.FillBackgroundColor = 65;	// system window background colour
				if (i < FixedCount - 1)
				{
					xf.IsStyle = true;
					xf.ParentStyleIndex = 0xFFF;
					// The style XFs after the first leave every attribute to the Normal style.
					if (i > 0) xf.FillFlags = 0xF400;
					xf.FontIndex = (ushort)(i == 1 || i == 2 ? 1 : i == 3 || i == 4 ? 2 : 0);
				}
				records.Add(xf);
			}
		}

		internal XfRecord GetXF(ushort index)
		{
			return (XfRecord)records[index];
		}

		/// <summary>The format of a cell; the same record as <see cref="GetXF"/>.</summary>
		internal XfRecord GetStyle(ushort index)
		{
			return GetXF(index);
		}

		/// <summary>Index of an equal record, the record being added when there is none.</summary>
		internal ushort AddXF(XfRecord xf)
		{
			for (int i = FixedCount - 1; i < records.Count; i++)
			{
				if (xf.Equals(records[i]))
					return (ushort)i;
			}
			return (ushort)records.Add(xf);
		}

		internal int IndexOf(XfRecord xf)
		{
			return AddXF(xf);
		}

		/// <summary>
		/// Gives a record without a fill the fill colours of the default XF, so that it matches
		/// the records that never had a fill.
		/// </summary>
		internal void Normalize(XfRecord xf)
		{
			if (xf.FillPattern == 0)
			{
				xf.FillForegroundColor = 64;
				xf.FillBackgroundColor = 65;
			}
		}

		/// <summary>
		/// Drops the records that equal an earlier one and fills <paramref name="translation"/>
		/// with the new index of every old index.
		/// </summary>
		internal void CompactAndPatch(ushort[] translation)
		{
			ArrayList kept = new ArrayList();
			for (int i = 0; i < records.Count; i++)
			{
				int found = -1;
				for (int j = FixedCount - 1; i >= FixedCount && j < kept.Count; j++)
				{
					if (records[i].Equals(kept[j])) { found = j; break; }
				}
				translation[i] = (ushort)(found < 0 ? kept.Add(records[i]) : found);
			}
			records.Clear();
			records.AddRange(kept);
		}

		/// <summary>
		/// Writes the XF records with their colours, which are indexes into the workbook's colour
		/// list, turned into palette indexes through <paramref name="colorTable"/>.
		/// </summary>
		internal void WriteRecords(BinaryWriter binWriter, BiffVersion fileVersion, ushort[] colorTable)
		{
			foreach (XfRecord record in records)
			{
				XfRecord xf = record.Clone();
				xf.LeftBorderColor = PaletteIndex(xf.LeftBorderColor, colorTable);
				xf.RightBorderColor = PaletteIndex(xf.RightBorderColor, colorTable);
				xf.TopBorderColor = PaletteIndex(xf.TopBorderColor, colorTable);
				xf.BottomBorderColor = PaletteIndex(xf.BottomBorderColor, colorTable);
				xf.DiagonalBorderColor = PaletteIndex(xf.DiagonalBorderColor, colorTable);
				xf.FillForegroundColor = PaletteIndex(xf.FillForegroundColor, colorTable);
				xf.FillBackgroundColor = PaletteIndex(xf.FillBackgroundColor, colorTable);
				xf.WriteRecord(binWriter, fileVersion);
			}
		}

		/// <summary>
		/// The palette entries start at 8; 64 and above are the system colours and stay.
		/// </summary>
		private static ushort PaletteIndex(ushort color, ushort[] colorTable)
		{
			return color < 64 && color < colorTable.Length ? (ushort)(8 + colorTable[color]) : color;
		}
	}
}

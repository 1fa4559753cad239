namespace DataDynamics.SpreadBuilder
{
	using System.Drawing;
	using DataDynamics.SpreadBuilder.Cells;
	using DataDynamics.SpreadBuilder.Style;

	/// <summary>
	/// The format of a block of cells, collected property by property and then drawn onto a
	/// sheet: only the properties that were set change the cells.
	/// </summary>
	internal class CellFormat
	{
		private Color? backColor, foreColor;
		private double? fontSize;
		private string fontName;
		private bool bold, italic, strikeout;
		private FontUnderlineStyles? underline;
		private HorzAlignments? horzAlignment;
		private VertAlignments? vertAlignment;
		private short? rotation;
		// Left, right, top and bottom, in the order of BiffRecordKind.
		private readonly BorderLineStyle?[] borderStyles = new BorderLineStyle?[4];
		private readonly Color?[] borderColors = new Color?[4];

		public Color BackColor { set { backColor = value; } }
		public Color ForeColor { set { foreColor = value; } }
		public double FontSize { set { fontSize = value; } }
		public string FontName { set { fontName = value; } }
		public bool Bold { set { bold = value; } }
		public bool Italic { set { italic = value; } }
		public bool Strikeout { set { strikeout = value; } }
		public FontUnderlineStyles Underline { set { underline = value; } }
		public HorzAlignments HorzAlignment { set { horzAlignment = value; } }
		public VertAlignments VertAlignment { set { vertAlignment = value; } }
		/// <summary>Text angle: 0 to 90 up, 91 to 180 down (90 + degrees), 255 stacked.</summary>
		public short Rotation { set { rotation = value; } }
		public BorderLineStyle LeftBorderStyle { set { borderStyles[0] = value; } }
		public BorderLineStyle RightBorderStyle { set { borderStyles[1] = value; } }
		public BorderLineStyle TopBorderStyle { set { borderStyles[2] = value; } }
		public BorderLineStyle BottomBorderStyle { set { borderStyles[3] = value; } }
		public Color LeftBorderColor { set { borderColors[0] = value; } }
		public Color RightBorderColor { set { borderColors[1] = value; } }
		public Color TopBorderColor { set { borderColors[2] = value; } }
		public Color BottomBorderColor { set { borderColors[3] = value; } }

		/// <summary>
		/// Formats the cells from (row, column) to (row + rows, column + columns). When merging,
		/// the block becomes one merged area and only its first cell is formatted, since the sheet
		/// gives the whole area that cell's format; otherwise the borders go on the block's edges.
		/// </summary>
		public void Draw(DDSheet sheet, int row, int column, int rows, int columns, bool merge)
		{
			if (merge && (rows > 0 || columns > 0))
			{
				sheet.MergeCells((short)row, (short)column, (short)rows, (short)columns);
				rows = columns = 0;
			}
			for (int r = row; r <= row + rows; r++)
			{
				for (int c = column; c <= column + columns; c++)
				{
					Apply(sheet, r, c, c == column, c == column + columns, r == row, r == row + rows);
				}
			}
		}

		private void Apply(DDSheet sheet, int row, int column, bool left, bool right, bool top, bool bottom)
		{
			CellBase cell = sheet.GetCellRecord(row, column, true);
			if (backColor.HasValue) sheet.SetPatternColor(row, column, backColor.Value);
			if (foreColor.HasValue) sheet.SetFontColor(row, column, foreColor.Value);
			if (fontName != null) sheet.SetFontName(row, column, fontName);
			if (fontSize.HasValue) sheet.SetFontSize(row, column, fontSize.Value, false);
			if (bold) sheet.SetBold(row, column, true);
			if (italic) sheet.SetItalic(row, column, true);
			if (underline.HasValue) sheet.SetUnderline(row, column, underline.Value);
			if (strikeout) cell.XfIndex = sheet.ParentSheets.OwnerBook.SetFontStrikeout((ushort)cell.XfIndex, true);
			if (horzAlignment.HasValue) sheet.SetCellProperty(row, column, CellLockKind.HorizontalAlignment, (short)horzAlignment.Value);
			if (vertAlignment.HasValue) sheet.SetCellProperty(row, column, CellLockKind.VerticalAlignment, (short)vertAlignment.Value);
			if (rotation.HasValue) sheet.SetCellProperty(row, column, CellLockKind.Rotation, rotation.Value);
			bool[] edges = { left, right, top, bottom };
			for (int i = 0; i < 4; i++)
			{
				if (!edges[i]) continue;
				if (borderStyles[i].HasValue)
				{
					XfRecord xf = sheet.ParentSheets.OwnerBook.XFRecords.GetStyle((ushort)cell.XfIndex).Clone();
					xf.UsesBorder = true;
					if (i == 0) xf.LeftBorderStyle = borderStyles[i].Value;
					else if (i == 1) xf.RightBorderStyle = borderStyles[i].Value;
					else if (i == 2) xf.TopBorderStyle = borderStyles[i].Value;
					else xf.BottomBorderStyle = borderStyles[i].Value;
					cell.XfIndex = sheet.ParentSheets.OwnerBook.XFRecords.IndexOf(xf);
				}
				if (borderColors[i].HasValue)
					sheet.SetBorderColor(row, column, ColorValue.FromColor(borderColors[i].Value), (BiffRecordKind)i);
			}
		}
	}
}

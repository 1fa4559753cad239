namespace App.Documents.Formatting
{
	using System.Collections;
	using DataDynamics.ActiveReports;

	/// <summary>
	/// A table of a rich-text document (RTF or HTML): a Table whose rows are BoxStyle and whose
	/// cells are TableCell. It sits in the text between a table start mark (CurrentPage) and a
	/// table end mark (EndPosition); the text layout measures the cells and the Table lays them out.
	/// </summary>
	internal class ReportTable : Table
	{
		/// <summary>Text position of the table start mark; the table is found by it.</summary>
		internal int CurrentPage;

		/// <summary>Text position of the table end mark.</summary>
		internal int EndPosition;

		internal bool IsHtmlTable;

		/// <summary>The cells (CellPosition) that start a vertical merge.</summary>
		internal ArrayList RowSpanInfos = new ArrayList();

		/// <summary>Widths of the outer border, in inches.</summary>
		internal CellMargins LayoutSettingsProperty = new CellMargins();

		internal bool hasPendingLayout;
		internal bool suppressLayout;
		internal bool spansResolved;
		internal bool paddingNeedsApply;
		internal bool bordersNeedApply;
		internal byte horizontalAlignment;
		internal float m_cellSpace;

		internal ReportTable() : this(false)
		{
		}

		internal ReportTable(bool isHtmlTable)
		{
			IsHtmlTable = isHtmlTable;
			// The layout reads the attributes directly, so they exist before the first row comes.
			Format = new TableAttributes(this);
		}

		internal class CellPosition
		{
			internal int Row;
			internal int Cell;

			internal CellPosition(int row, int cell)
			{
				Row = row;
				Cell = cell;
			}
		}

		internal TableCell GetCell(int row, int column)
		{
			if (row < 0 || row >= Rows.Count || column < 0 || column >= Rows[row].Cells.Count)
				return null;
			return Rows[row].Cells[column] as TableCell;
		}

		/// <summary>
		/// A new row with the settings of row rowIndex and copies of its cells (an RTF row that
		/// repeats the previous row definition).
		/// </summary>
		internal BoxStyle CloneRow(int rowIndex)
		{
			BoxStyle source = (BoxStyle)Rows[rowIndex];
			BoxStyle row = new BoxStyle();
			row.Content = source.Content;
			row.Layout = source.Layout;
			row.Inset = source.Inset;
			row.Spacing = source.Spacing;
			foreach (ITableCell cell in source.Cells)
				row.Cells.Add(cell.Clone());
			return row;
		}

		/// <summary>The first row gives the table its place: the width it may take.</summary>
		internal void PositionRow(BoxStyle row, float availableWidth)
		{
			AvailableWidth = availableWidth;
			Origin = new System.Drawing.PointF(Origin.X + row.Content.RowLeft / 1440f, Origin.Y);
		}

		/// <summary>
		/// Each cell that starts a vertical merge spans the rows below whose cell in the same
		/// column continues the merge; those cells are hidden.
		/// </summary>
		internal void ResolveSpans()
		{
			foreach (CellPosition position in RowSpanInfos)
			{
				TableCell first = GetCell(position.Row, position.Cell);
				if (first == null)
					continue;
				int span = 1;
				TableCell next;
				while ((next = GetCell(position.Row + span, position.Cell)) != null && next.Format.IsVertMerged)
				{
					((ITableCell)next).IsVisible = false;
					span++;
				}
				first.Attributes2.RowSpan = span;
			}
			spansResolved = true;
		}

		/// <summary>
		/// An RTF cell starts with a negative padding (not set): each side that its \clpad keywords
		/// did not set takes its row's padding (\trpadd, twips). An HTML cellpadding goes to every
		/// cell that has none of its own.
		/// </summary>
		internal void ApplyCellPadding()
		{
			foreach (BoxStyle row in Rows)
				foreach (TableCell cell in row.Cells)
				{
					CellPadding padding = cell.Attributes2.Padding;
					if (padding.Left.Value < 0f || padding.Top.Value < 0f || padding.Right.Value < 0f || padding.Bottom.Value < 0f)
					{
						padding.Left.Value = padding.Left.Value < 0f ? row.Content.PaddingLeft / 1440f : padding.Left.Value;
						padding.Top.Value = padding.Top.Value < 0f ? row.Content.PaddingTop / 1440f : padding.Top.Value;
						padding.Right.Value = padding.Right.Value < 0f ? row.Content.PaddingRight / 1440f : padding.Right.Value;
						padding.Bottom.Value = padding.Bottom.Value < 0f ? row.Content.PaddingBottom / 1440f : padding.Bottom.Value;
					}
					else if (paddingNeedsApply && padding.Value == 0f)
						padding.Value = Format.CellPadding.Value;
					else
						continue;
					padding.Type = UnitType.Inches;
				}
			paddingNeedsApply = false;
		}

		/// <summary>An HTML border attribute draws the inner lines around every cell too.</summary>
		internal void ApplyBorderToCells()
		{
			if (!bordersNeedApply)
				return;
			foreach (TableRow row in Rows)
				foreach (TableCell cell in row.Cells)
					CopyBorder(OuterBorder, cell.Attributes2.Border);
			bordersNeedApply = false;
		}

		/// <summary>
		/// Rows without a border of their own take the table's border (a row passes it on to its
		/// cells); a table without a border leaves its rows and the cells' own borders as they are.
		/// </summary>
		internal void CopyBordersToRows()
		{
			if (HasNoBorder(OuterBorder))
				return;
			foreach (TableRow row in Rows)
				if (HasNoBorder(row.RowBorder))
					CopyBorder(OuterBorder, row.RowBorder);
		}

		private static bool HasNoBorder(Border border)
		{
			return border.TopStyle == BorderLineStyle.None && border.LeftStyle == BorderLineStyle.None
				&& border.BottomStyle == BorderLineStyle.None && border.RightStyle == BorderLineStyle.None;
		}

		private static void CopyBorder(Border from, Border to)
		{
			to.TopStyle = from.TopStyle;
			to.LeftStyle = from.LeftStyle;
			to.BottomStyle = from.BottomStyle;
			to.RightStyle = from.RightStyle;
			to.TopColor = from.TopColor;
			to.LeftColor = from.LeftColor;
			to.BottomColor = from.BottomColor;
			to.RightColor = from.RightColor;
		}

		/// <summary>
		/// An RTF table wider than the page: the cell widths of each row shrink in proportion so
		/// that the row fits tableWidth (inches).
		/// </summary>
		internal void FitColumnWidths(float tableWidth)
		{
			foreach (TableRow row in Rows)
			{
				float total = 0f;
				foreach (TableCell cell in row.Cells)
					total += cell.ToInches(null, cell.Attributes2.Width.Value, cell.Attributes2.Width.Type);
				if (total <= tableWidth || total <= 0f)
					continue;
				float scale = tableWidth / total;
				foreach (TableCell cell in row.Cells)
				{
					cell.Attributes2.Width.Value = cell.ToInches(null, cell.Attributes2.Width.Value, cell.Attributes2.Width.Type) * scale;
					cell.Attributes2.Width.Type = UnitType.Inches;
				}
			}
		}

		/// <summary>
		/// An HTML table wider than the page is laid out again within the page width; its own
		/// width stays as it was, so a later layout at another width fits it anew.
		/// </summary>
		internal void DistributeColumnWidths(float tableWidth)
		{
			AvailableWidth = tableWidth;
		}

		/// <summary>The cells are being measured: no layout runs until CommitLayout.</summary>
		internal void BeginMeasure()
		{
			SuspendLayout();
		}

		internal void EndMeasure()
		{
			EndLayoutSuspend();
		}

		/// <summary>Every cell was measured: the table is given its width before the layout.</summary>
		internal void PrepareLayout()
		{
			if (AvailableWidth < 0f && Format.Width.Type != UnitType.Auto)
				AvailableWidth = Format.Width.Value;
			ClearRowFlags();
		}

		/// <summary>
		/// Lays the measured cells out into rows and columns; a table fitted to the page (Fit) is
		/// laid out from its cells within the width it was given.
		/// </summary>
		internal void CommitLayout()
		{
			if (LayoutMode == SplitMode.Fit)
				PerformAutoLayout();
			else
				PerformLayout();
		}

		internal float GetTotalHeight()
		{
			return Size.Height;
		}

		internal LayoutRow GetLayoutRow(int row, out int column)
		{
			column = 0;
			return RowSlots[row];
		}

		/// <summary>The cell of the row with the most text lines.</summary>
		internal TableCell FindLongestCell(BoxStyle row)
		{
			TableCell longest = null;
			foreach (TableCell cell in row.Cells)
				if (longest == null || cell.Lines.Count > longest.Lines.Count)
					longest = cell;
			return longest;
		}

		internal void ClearRowFlagsAfter(int rowIndex)
		{
			for (int i = rowIndex + 1; i < Rows.Count; i++)
			{
				BoxStyle row = (BoxStyle)Rows[i];
				row.IsEnabled = false;
				row.IsExpanded = false;
			}
		}
	}
}

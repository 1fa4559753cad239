/*
 * Keeps the document's tables, finds one by the text position stored in its CurrentPage field, and
 * renders it either to a Graphics or onto a report page. Layout happens in stages:
 * MarkOverflowingTables flags tables wider than the available width, ApplyWidthToRows refits the
 * flagged tables and clears the flag, and ArrangeRows positions first rows and applies spans,
 * padding and borders. ShiftContent moves stored table and cell positions when the text changes
 * length at a given position.
 */
namespace App.Documents.Formatting
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;
	using System.Windows.Forms;

	internal class TableCollection : CollectionBase
	{
		/// <summary>
		/// ArrangeRows copies this flag into each table's suppressLayout.
		/// </summary>
		internal bool LayoutPending = false;

		internal void AddTable(ReportTable table)
		{
			InnerList.Add(table);
		}

		internal ReportTable this[int index]
		{
			get{return (ReportTable)InnerList[index];}
		}
		
		/// <summary>
		/// Compares the argument with each table's CurrentPage and returns the first match, or
		/// null.
		/// </summary>
		internal ReportTable FindTable(int tablePositon)
		{
			ReportTable table;
			for(int i = InnerList.Count, j = 0; j < i; j++)
			{
				table = (ReportTable)InnerList[j];
				if(tablePositon == table.CurrentPage)
					return table;
			}
			return null;
		}

		internal void RenderTable(System.Drawing.Graphics g, int tableIndex, System.Drawing.PointF tableOffset, float startPos, float endPos)
		{
			ReportTable table = FindTable(tableIndex);
			if(table == null)
				return;

		DataDynamics.ActiveReports.GraphicsRenderContext mg = new DataDynamics.ActiveReports.GraphicsRenderContext(g, tableOffset);

			table.Render(mg);
		}
        public void RenderTableToPage(DataDynamics.ActiveReports.Document.Page page, int tableIndex, System.Drawing.PointF pageOffSet, System.Drawing.PointF tableOffSet, float docWidth, float startPos, float endPos)
		{
            ReportTable table = FindTable(tableIndex);
			if(table == null)
				return;
            // A Graphics for the screen device feeds the GraphicsCache used during rendering and
            // is disposed once the table is drawn.
            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero);
            DataDynamics.ActiveReports.InternalC.GraphicsCache gc = new DataDynamics.ActiveReports.InternalC.GraphicsCache(g);
            // The drawing area starts at the table origin moved by tableOffSet, and is docWidth
            // wide and endPos high.
            System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(table.Origin.X + tableOffSet.X, table.Origin.Y + tableOffSet.Y, docWidth, endPos);
            // Declared without new, so every field below must be assigned before the value can be
            // passed to Render.
            DataDynamics.ActiveReports.PageRenderContext iRenderObject;
            iRenderObject.Cache = gc;
            iRenderObject.Page = page;
            iRenderObject.PageOffset = pageOffSet;
            iRenderObject.StartPos = startPos;
            iRenderObject.EndPos = endPos;
            iRenderObject.Bounds = bounds;
            iRenderObject.BackColor = Color.Transparent;
            iRenderObject.CurrentRow = null;
			
			table.Render(iRenderObject);
            g.Dispose();
		}

		/// <summary>
		/// For each table, only the row marked IsFirstRow is positioned. suppressLayout is set only
		/// while rows are walked, so a table with no rows keeps its previous value. Spans, padding
		/// and cell borders are then applied, and the borders copied to rows, in that order.
		/// </summary>
		internal void ArrangeRows(float availableWidth)
		{
			ReportTable table;
			foreach(ReportTable tmp in this)
			{
				table = (ReportTable)tmp;
				foreach(BoxStyle tmprow in table.Rows)
				{
					table.suppressLayout = LayoutPending;
					if(tmprow.IsFirstRow)
					{
						table.PositionRow(tmprow, availableWidth);
						break;
					}
				}
				table.ResolveSpans();
				table.ApplyCellPadding();
				table.ApplyBorderToCells();
				table.CopyBordersToRows();
			}
		}

		/// <summary>
		/// Refits only tables that have a first row and a pending layout. Example: available width
		/// 600, layout left and right 10 each, and margins 5 each leave 570 for the columns.
		/// </summary>
		internal void ApplyWidthToRows(float availableWidth)
		{
			ReportTable table;
			foreach(ReportTable tmp in this)
			{
				table = (ReportTable)tmp;
				foreach(BoxStyle tmprow in table.Rows)
				{
					if(tmprow.IsFirstRow)
					{
						if(!table.hasPendingLayout)
							break;
						table.LayoutMode = DataDynamics.ActiveReports.SplitMode.Fit;
						float tableWidth = availableWidth;
						tableWidth -= table.LayoutSettingsProperty.Left
							+ table.LayoutSettingsProperty.Right;
						tableWidth -= table.MarginLeft + table.MarginRight;
						// HTML tables have their columns distributed over the width; all other
						// tables are fit to it.
						if(!table.IsHtmlTable)
							table.FitColumnWidths(tableWidth);
						else
							table.DistributeColumnWidths(tableWidth);
						table.hasPendingLayout = false;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns true when at least one table is wider than availableWidth; tables that fit keep
		/// their existing flag.
		/// </summary>
		internal bool MarkOverflowingTables(float availableWidth)
		{
			bool fit = false;
			ReportTable table;
			foreach(ReportTable tmp in this)
			{
				table = (ReportTable)tmp;
				if(table.Size.Width > availableWidth)
				{
					table.hasPendingLayout = true;
					fit = true;
				}
			}
			return fit;
		}

		/// <summary>
		/// A table spanning curPos keeps its start: cells containing curPos grow at the end, and
		/// cells starting after curPos move by offset. A table starting after curPos moves whole.
		/// Tables starting at curPos, or ending at or before it, are left alone. Example with
		/// curPos 100 and offset 3: a cell 90 to 120 becomes 90 to 123, and a cell 105 to 110
		/// becomes 108 to 113.
		/// </summary>
		internal void ShiftContent(long curPos, int offset)			
		{
			int count = this.List.Count;
			if(count <= 0)
				return;

			int i = 0;
			ReportTable table = null;
			BoxStyle row = null;
			TableCell cell = null;
			
            for (i = 0; i < count; i++)
			{
				table = (ReportTable)(List[i]);
				
				if(table.CurrentPage < curPos && table.EndPosition > curPos)
				{
					int r = table.Rows.Count;
					for(int j = 0; j < r; j++)
					{
						row = (BoxStyle)(table.Rows[j]);
					
						int c = row.Cells.Count;
						for(int k = 0; k < c; k++)
						{
							cell = (TableCell)(row.Cells[k]);

							int begin = cell.ColumnStart;
							int end = cell.ColumnEnd;
							if(begin > curPos || end >= curPos)
							{
								if(begin <= curPos && end > curPos)
								{
									cell.ColumnEnd += offset;
								}
								else if(begin >= curPos && end > curPos)
								{
									cell.ColumnStart += offset;
									cell.ColumnEnd += offset;
								}
							}
						}
					}
					table.EndPosition += offset;
					continue;
				}
				
				if(table.CurrentPage > curPos)
				{
					table.CurrentPage += offset;
				
					int r = table.Rows.Count;
					for(int j = 0; j < r; j++)
					{
						row = (BoxStyle)(table.Rows[j]);
					
						int c = row.Cells.Count;
						for(int k = 0; k < c; k++)
						{
							cell = (TableCell)(row.Cells[k]);
							cell.ColumnStart += offset;
							cell.ColumnEnd += offset;
						}
					}
					table.EndPosition += offset;
				}
			}
		}

		/// <summary>
		/// Returns only the first table's text; an empty collection gives an empty string.
		/// </summary>
		public override string ToString()
		{
			foreach(ReportTable t in InnerList)
				return t.ToString();
			return "";
		}
	}
}

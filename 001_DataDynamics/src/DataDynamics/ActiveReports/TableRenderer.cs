/*
 * Draws a Table in two ways, chosen by the kind of RenderContext. For a page context, it builds a
 * page-model table: the table's format, one Row per table row and one column per column, with each
 * row calling back into RowRender to add its visible cells. For a control context, it renders each
 * row's cells directly and then draws the table's border lines with GDI+. Any other context gets
 * false. The page path hands the current row to RowRender through the context's CurrentRow.
 */
using System;
using System.Drawing;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.InternalC;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
	internal class TableRenderer : IRenderer
	{
		/// <summary>
		/// Returns true when the context is a page or control context and was handled, and false
		/// for any other context.
		/// </summary>
		public bool TableRender(Table table, RenderContext context)
		{
			if (context is PageRenderContext)
			{
				PageRenderContext its_ctx = (PageRenderContext)context;
				RectangleF layoutBounds = its_ctx.Bounds;
				// The clip saved here is restored after the page table is built, so clipping to
				// the border-inflated bounds affects only this table.
				its_ctx.Page.SaveClip();
				RectangleF clip = table.OuterBorder.InflateInches(its_ctx.Cache.Graphics, layoutBounds);
				its_ctx.Page.IntersectClip(clip);
				// The back color is painted only when it is a real color and the layout bounds
				// have height.
				if (its_ctx.BackColor != Color.Transparent && its_ctx.BackColor != Color.Empty && layoutBounds.Height != 0)
				{
					its_ctx.Page.BackColor = its_ctx.BackColor;
					its_ctx.Page.FillRect(layoutBounds);
				}
				// The page table takes its position from the layout bounds and its size from the
				// table.
				PageTable pageTable = its_ctx.Page.DrawTable(new RectangleF(layoutBounds.Location, table.Size));
				// Layout is suspended while attributes, rows and columns are added, and resumed
				// once the columns are in.
				pageTable.SuspendLayout();
				pageTable.Attributes.Width.Type = table.Format.Width.Type;
				pageTable.Attributes.Width.Value = table.Format.Width.Value;
				pageTable.Attributes.Height.Type = table.Format.Height.Type;
				pageTable.Attributes.Height.Value = table.Format.Height.Value;
				pageTable.CellPadding = table.Format.CellPadding.Value;
				pageTable.CellSpacing = table.Format.CellSpacing.Value;
				pageTable.Summary = table.Caption;
				pageTable.Border = table.OuterBorder;
				pageTable.Rules = table.InnerBorder;
				Row tableRow;
				RowCollection rows = table.Rows;
				{
					int rowCount = rows.Count;
					for (int ij = 0; ij < rowCount; ij++)
					{
						TableRow rowElement = rows[ij];
						tableRow = new Row();
						tableRow.Height = rowElement.Height;
						pageTable.Rows.Add(tableRow);
						// Each row's render reads CurrentRow to find the Row it fills, so it must
						// be set before RenderRow is called.
						its_ctx.CurrentRow = tableRow;
						rowElement.RenderRow(its_ctx);
						// When IsCollapsed is set on a row (the last row that fits), the rows after it are left out of the page
						// table, but that row is already added and rendered.
						if (rowElement.IsCollapsed)
						{
							break;
						}
					}
				}
				{
					// Columns are added after the rows, and only their width type and value are
					// copied.
					ColumnElement tableColumn;
					for (int ij = 0; ij < table.Columns.Count; ij++)
					{
						ColumnElement columnElement = table.Columns[ij];
						tableColumn = new ColumnElement();
						tableColumn.Style.Width.Type = columnElement.Style.Width.Type;
						tableColumn.Style.Width.Value = columnElement.Style.Width.Value;
						pageTable.Columns.Add(tableColumn);
					}
				}
				pageTable.ResumeLayout();
				its_ctx.Page.RestoreClip();
				return true;
			}
			else if (context is ControlRenderContext)
			{
				RowCollection rows = table.Rows;
				{
					int rowCount = rows.Count;
					for (int ij = 0; ij < rowCount; ij++)
					{
						TableRow rowElement = rows[ij];
						rowElement.RenderRow(context);
					}
				}
				// Border line ends are stored in inches and converted to device pixels with the
				// graphics DPI, then shifted by the render offset. For example, a start X of 1.5
				// at 96 DPI with an offset X of 10 gives 1.5 * 96 + 10 = 154.
				PointF pointBegOrg = new PointF(0,0);
				PointF pointEndOrg = new PointF(0,0);
				Pen borderPen = new Pen(System.Drawing.Color.Black);
				borderPen.SetLineCap(System.Drawing.Drawing2D.LineCap.Square, System.Drawing.Drawing2D.LineCap.Square, System.Drawing.Drawing2D.DashCap.Flat);
				ControlRenderContext renderCtx = (ControlRenderContext)context;
				Graphics graphics = renderCtx.GraphicsCache.Graphics;
				float pixelsUnit_X = graphics.DpiX;
				float pixelsUnit_Y = graphics.DpiY;
				// The smoothing mode is switched to high quality for the border lines and restored
				// after them.
				System.Drawing.Drawing2D.SmoothingMode oldMode = graphics.SmoothingMode;
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				{
					BorderLine border;
					int borderCount = table.BorderLines.Count;
					for (int ij = 0; ij < borderCount; ij++)
					{
						border = table.BorderLines[ij] as BorderLine;
						pointBegOrg.X = (border.StartPoint.X) * pixelsUnit_X;
						pointBegOrg.Y = (border.StartPoint.Y) * pixelsUnit_Y;
						pointBegOrg.X += renderCtx.Offset.X;
						pointBegOrg.Y += renderCtx.Offset.Y;
						pointEndOrg.X = (border.EndPoint.X) * pixelsUnit_X;
						pointEndOrg.Y = (border.EndPoint.Y) * pixelsUnit_Y;
						pointEndOrg.X += renderCtx.Offset.X;
						pointEndOrg.Y += renderCtx.Offset.Y;
						borderPen.Color = border.Color;
						borderPen.Width = border.Thickness;
						borderPen.DashStyle = border.Style;
						graphics.DrawLine(borderPen, pointBegOrg, pointEndOrg);
					}
				}
				borderPen.Dispose();
				graphics.SmoothingMode = oldMode;
				return true;
			}
			return false;
		}

		/// <summary>
		/// In the page path, adds a PageCell for each visible cell to the Row that TableRender
		/// placed in CurrentRow. Hidden cells add nothing, so the copied ColSpan and RowSpan carry
		/// the grid shape.
		/// </summary>
		public bool RowRender(TableRow row, RenderContext context)
		{
			if(context is PageRenderContext)
			{
				ITableCell cell;
				Row tableRow;
				PageCell pageCell;
				PageRenderContext its_ctx = (PageRenderContext)context;
				tableRow = (Row)its_ctx.CurrentRow;
				ILayoutItem item;
				CellCollection cells = row.Cells;
				for (int ij = 0; ij < cells.Count; ij++)
				{
					item = cells[ij] as ILayoutItem;
					cell = item as ITableCell;
					if (cell.IsVisible)
					{
						pageCell = new PageCell();
						tableRow.Cells.Add(pageCell);
						pageCell.Attributes.Align = cell.Attributes.Align;
						pageCell.Attributes.VAlign = cell.Attributes.VAlign;
						pageCell.Attributes.ColSpan = cell.Attributes.ColSpan;
						pageCell.Attributes.RowSpan = cell.Attributes.RowSpan;
						// The page cell keeps the size the table's layout gave the cell.
						pageCell.Attributes.Width.Type = UnitType.Inches;
						pageCell.Attributes.Width.Value = cell.ContentBounds.Width;
						pageCell.Attributes.Height.Type = UnitType.Inches;
						pageCell.Attributes.Height.Value = cell.ContentBounds.Height;
						pageCell.Attributes.Border = cell.Attributes.Border;
						pageCell.Bounds = cell.ContentBounds;
						// The cell's content renders into its page cell's page. CurrentRow then
						// points there, and TableRender sets it again before the next row.
						its_ctx.CurrentRow = pageCell.Page;
						item.Render(its_ctx);
					}
				}
				return true;
			}
			else if(context is ControlRenderContext)
			{
				CellCollection cells = row.Cells;
				{
					// In the control path, every cell is rendered, with no IsVisible check.
					for (int ij = 0; ij < cells.Count; ij++)
					{
						ILayoutItem item = cells[ij] as ILayoutItem;
						item.Render(context);
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Single cells are not drawn by this renderer; their rows render them through RowRender.
		/// </summary>
		public bool CellRender(ITableCell cell, RenderContext context)
		{
			return false;
		}

	}
}

/*
 * Flattens a table into the items CanvasItemTranslator.TranslateItems produces for its cells, row
 * by row and cell by cell.
 */
namespace DataDynamics.ActiveReports.Export.Text
{
	using System.Collections;
	using System.Drawing;
	using DataDynamics.ActiveReports.Document;

	internal class TableTranslator
	{
		#region | Public Methods |

		public static System.Collections.IList TranslateTable(DataDynamics.ActiveReports.Document.Table table,
			CanvasItemTranslator.HandlerContext handlerContext)
		{
			ArrayList _list = new System.Collections.ArrayList();

			foreach (DataDynamics.ActiveReports.Document.Row row in table.Rows)
			{
				foreach (DataDynamics.ActiveReports.Document.PageCell cell in row.Cells)
				{
					System.Drawing.PointF offset;
					RectangleF parentRectangle = table.Bounds; 

					// A cell's offset is the table's location plus the cell's own location; a
					// table at (10, 20) with a cell at (5, 3) gives (15, 23).
					offset = parentRectangle.Location;
					offset.X += cell.Bounds.Location.X;
					offset.Y += cell.Bounds.Location.Y;
					
                    // Only the page and offset change per cell; the graphics and string format
                    // come from the caller's context.
                    CanvasItemTranslator.HandlerContext cellHandlerContext = new CanvasItemTranslator.HandlerContext(cell.Page, handlerContext.referenceGraphics, handlerContext.stringFormat, offset);
					IList _intList = CanvasItemTranslator.TranslateItems(cellHandlerContext);
					
					_list.AddRange(_intList);
				}
			}
			return _list;
		}

		#endregion
	}
}

namespace DataDynamics.ActiveReports.Export.Pdf
{
	using System.Drawing;
	using DataDynamics.ActiveReports.Document;

	/// <summary>
	/// Draws a page table into a PDF page as the viewer draws it: the page of each visible cell
	/// (its items stand in table coordinates) at the table's place, then the table's border lines.
	/// </summary>
	internal class TableRenderer
	{
		private readonly Table table;
		private readonly DataDynamics.JaldaFen.PdfEngine.PdfEnginePage pdfPage;
		private readonly PointF origin;
		private readonly PdfExport exporter;

		internal TableRenderer(Table table, DataDynamics.JaldaFen.PdfEngine.PdfEnginePage pdfPage, PointF offset, PdfExport exporter)
		{
			this.table = table;
			this.pdfPage = pdfPage;
			this.exporter = exporter;
			origin = offset;
			if (table != null)
				origin = new PointF(offset.X + table.Bounds.X, offset.Y + table.Bounds.Y);
		}

		internal void Render()
		{
			if (table == null)
				return;
			foreach (TableRow row in table.Rows)
			{
				foreach (ITableCell cell in row.Cells)
				{
					PageCell pageCell = cell as PageCell;
					if (pageCell == null || !cell.IsVisible)
						continue;
					// A cell's page has its own fonts: they go after those in the dictionary, and its
					// font indices are shifted past them.
					exporter.fontIndexOffset = (short)exporter.PdfEngine.FontDictionary.Count;
					foreach (Font font in pageCell.Page.Fonts)
						exporter.PdfEngine.AddFont(font.Name, font.Style, font.SizeInPoints, font.GdiCharSet);
					exporter.ExportCanvasItems(new App.Drawing.CanvasItemEnumerator(pageCell.Page.CanvasItems), pdfPage, origin);
				}
			}
			foreach (BorderLine line in table.BorderLines)
				pdfPage.DrawLine(line.Color, origin.X + line.StartPoint.X, origin.Y + line.StartPoint.Y,
					origin.X + line.EndPoint.X, origin.Y + line.EndPoint.Y, line.Style, line.Thickness);
		}
	}
}

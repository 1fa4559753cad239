/*
 * Renders a table canvas item onto a PDF page through a TableRenderer, which draws nothing when
 * the item is not a Table.
 */
namespace DataDynamics.ActiveReports.Export.Pdf
{
	using System.Drawing;
	using DataDynamics.ActiveReports.Document;

	public sealed partial class PdfExport
	{
		partial void RenderTable(CanvasItem item, DataDynamics.JaldaFen.PdfEngine.PdfEnginePage pdfPage, PointF offset)
		{
			TableRenderer handler = new TableRenderer(item as DataDynamics.ActiveReports.Document.Table, pdfPage, offset, this);
			handler.Render();
		}
	}
}

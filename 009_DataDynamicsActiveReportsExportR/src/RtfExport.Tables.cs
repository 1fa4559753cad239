/*
 * Passes each table canvas item met while capturing an RTF page to an RtfTableWriter, which writes
 * its rows to rtfGen; other items are ignored.
 */
namespace DataDynamics.ActiveReports.Export.Rtf
{
	using System.Drawing;
	using DataDynamics.ActiveReports.Document;

	public sealed partial class RtfExport
	{
		partial void WriteTable(CanvasItem item, Page page, RtfHelper rtfGen)
		{
			Table table = item as Table;
			if (table != null)
				new RtfTableWriter(table, page, this, rtfGen, PointF.Empty).WriteRows();
		}
	}
}

using System.Data;
using System.Data.Common;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Fills a table from an open data reader (the chart's own query results).
	/// </summary>
	internal class ReportDataAdapter : DataAdapter
	{
		internal int FillTable(DataTable table, IDataReader reader)
		{
			return Fill(table, reader);
		}
	}
}

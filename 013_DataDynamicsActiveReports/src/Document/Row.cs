namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// A row of a page table: the report engine's TableRow (012 Row.cs is a second copy of it)
	/// under the name that documents save and exporters read.
	/// </summary>
	internal class Row : TableRow
	{
	}
}

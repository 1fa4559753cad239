/*
 * Read-only contract supplying group, relational field and report class names.
 */
namespace DataDynamics.ActiveReports.Design
{
	public interface IReportFieldListProvider
	{
		bool IsActive { get; }
		string[] GroupNames { get; }
		string[] RelationalFieldNames { get; }
		string[] ReportClassNames { get; }
	}
}

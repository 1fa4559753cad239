/*
 * Declares the layout-changing delegate and the kinds of selection that a change can target.
 */
namespace DataDynamics.ActiveReports.Design
{
	public delegate void LayoutChangingEventHandler(object sender, LayoutChangingArgs e);

	public enum SelectionType
	{
		Report = 0,
		ReportSection = 1,
		PageSection = 2,
		GroupSection = 3,
		Section = 4,
		Control = 5
	}
}

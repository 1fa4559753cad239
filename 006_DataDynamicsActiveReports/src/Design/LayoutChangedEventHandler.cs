/*
 * Lists the kinds of layout change on controls, sections and the whole report, and declares the
 * delegate for LayoutChangedArgs.
 */
namespace DataDynamics.ActiveReports.Design
{
	public enum LayoutChangeType
	{
		ControlAdd = 0,
		ControlDelete = 1,
		ControlMove = 2,
		ControlSize = 3,
		ControlZOrder = 4,
		SectionAdd = 5,
		SectionSize = 6,
		SectionDelete = 7,
		SectionMove = 8,
		ReportClear = 9,
		ReportLoad = 10,
		ReportSize = 11
	}

	public delegate void LayoutChangedEventHandler(object sender, LayoutChangedArgs e);
}

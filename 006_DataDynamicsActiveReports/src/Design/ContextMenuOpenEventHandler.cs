/*
 * Declares the context menu open delegate and the kinds of context menu.
 */
namespace DataDynamics.ActiveReports.Design
{
	public delegate void ContextMenuOpenEventHandler(object sender, ContextMenuOpenArgs e);

	public enum ContextMenuTypes
	{
		Section = 0,
		Control = 1,
		Report = 2,
		RichText = 3
	}
}

/*
 * Declares the delegate type for handlers that receive CommandEventArgs.
 */
namespace DataDynamics.ActiveReports.Design
{
	public delegate void CommandEventHandler(object sender, CommandEventArgs e);
}

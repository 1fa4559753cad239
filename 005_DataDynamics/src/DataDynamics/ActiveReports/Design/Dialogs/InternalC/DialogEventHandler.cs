/*
 * Declares the delegate for dialog events, taking a sender and DialogEventArgs.
 */
namespace DataDynamics.ActiveReports.Design.Dialogs.InternalC
{
	internal delegate void DialogEventHandler(object sender, DialogEventArgs e);
}

/*
 * Declares the handler signature for events carrying PayloadEventArgs.
 */
namespace DataDynamics.ActiveReports.WebBrowser
{
    internal delegate void PayloadEventHandler(object o, PayloadEventArgs e);
}

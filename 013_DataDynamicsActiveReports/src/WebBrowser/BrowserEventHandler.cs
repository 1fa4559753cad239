/*
 * Declares the handler signature for events carrying BrowserEventArgs.
 */
namespace DataDynamics.ActiveReports.WebBrowser {
    internal delegate void BrowserEventHandler(object sender, BrowserEventArgs e);
}

/*
 * Callback signature for the table of contents close-button click, with plain event arguments.
 */
namespace DataDynamics.ActiveReports.Viewer
{
	public delegate void TableOfContentsCloseButtonClickEventHandler( object sender, System.EventArgs e );
}

/*
 * Callback signature for a combo edit's return-find event, with plain event arguments.
 */
namespace DataDynamics.ActiveReports.Viewer
{
	public delegate void ComboEditReturnFindEventHandler( object sender, System.EventArgs e );
}

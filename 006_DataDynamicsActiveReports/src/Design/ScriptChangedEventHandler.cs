/*
 * Declares the delegate that receives ScripEditorEventArgs for script changes.
 */
namespace DataDynamics.ActiveReports.Design
{
	public delegate void ScriptChangedEventHandler(object sender, ScripEditorEventArgs e);
}

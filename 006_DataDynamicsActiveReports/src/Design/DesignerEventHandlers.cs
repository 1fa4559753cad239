/*
 * Three internal delegates for section events, dirty-flag changes and settings changes.
 */
namespace DataDynamics.ActiveReports.Design
{
	internal delegate void DesignerEventHandler(object sender, SectionEventArgs e);

	internal delegate void DirtyChangedHandler(bool bDirty);

	internal delegate void SettingsChangedHandler(object sender, ControlEventArgs e);
}

/*
 * Declares delegates for selection changes, toolbox resets and context menus.
 */
using System.Xml.Serialization;
namespace DataDynamics.ActiveReports.Design
{
	internal delegate void SelectionChangedHandler();
	
	internal delegate void ResetToolboxHandler();
   
	/// <summary>
	/// Parameters come in x, y, id order, unlike VSContextMenu's id, x, y, so arguments must be
	/// mapped by name when bridging the two.
	/// </summary>
	internal delegate void VsContextMenuHandler(int x, int y, int id);
}

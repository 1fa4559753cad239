/*
 * Declares the delegate that receives the MenuCommand a menu handler acts on.
 */
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Tabs.Menus
{
	internal delegate void MenuCommandHandler(MenuCommand item);
}

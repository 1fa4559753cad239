/*
 * Internal menu item flags with fixed integer values, and three menu item kinds.
 */
using System.Windows.Forms;


namespace DataDynamics.ActiveReports.Tabs.Menus
{
	internal enum MenuItemFlags
	{
		/// <summary>
		/// The enum has no Flags attribute, so these values are meant to be used one at a time.
		/// </summary>
		Separator = 524288,
		Checked = 262160,
		Enabled = 262150,
		Visible = 262153,
		Disabled = 262154,
		Default = 262149,
		Pinned = 1048576
	}

	internal enum MenuItemKind
	{
		Normal = 0,
		Checked = 1,
		Disabled = 2
	}
}

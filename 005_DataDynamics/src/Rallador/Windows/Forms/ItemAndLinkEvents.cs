/*
 * Declares item and link-click event delegates and the kinds of link a click can target, with None
 * at zero.
 */
using System.Windows.Forms;

namespace Rallador.Windows.Forms
{
	internal delegate void ItemEventHandler(object sender, ItemEventArgs e);
	
	
   
	internal delegate void ClickLinkHandler(object sender, ClickLinkEventArgs e);
	
	
    internal enum ClickLinkKind
    {
		None = 0,
		Link = 1,
		Email = 2,
		File = 3,
		Web = 4,
		Anchor = 5,
		Custom = 6
    }

}

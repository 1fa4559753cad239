/*
 * Designer for MenuControl that exposes its menu items as associated components and disables
 * drag-rectangle selection on its surface.
 */
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DataDynamics.ActiveReports.Tabs.Menus
{
	internal class MenuControlDesigner : ParentControlDesigner
	{
		public override ICollection AssociatedComponents
		{
			get
			{
				ICollection result ;
				// When the designed control is not a MenuControl, the base designer's associated
				// components are returned instead.
				if ((( object ) Control ) is MenuControl ) {
					result = ((( MenuControl ) (( object ) Control ) ) . MenuItems ) ;
				} else {
					result = base.AssociatedComponents ;
				}
				return result ;
			}
		}
		protected override bool EnableDragRect
		{
			get
			{
				return false ;
			}
		}
		// Methods

		public MenuControlDesigner ( ) : base ( )
		{
		}
	}
}

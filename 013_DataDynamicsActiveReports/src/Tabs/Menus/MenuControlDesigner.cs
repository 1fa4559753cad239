/*
 * Design-time support that exposes a MenuControl's ker collection as associated components and
 * blocks resizing.
 */
using System.Collections;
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
				// Other control types fall back to the base designer's list.
				if (Control is MenuControl)
				{
					return ((MenuControl) Control).ker;
				}
				return base.AssociatedComponents;
			}
		}

		protected override bool AllowResizing => false;
	}
}

using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart {
    /// <summary>
    /// Manages context menu for item lists &amp; other editable properties
    /// </summary>
    internal class ContextMenuBuilder {
        #region Construction
        /// <summary>
        /// Only the static members are used, so no instance is created.
        /// </summary>
        private ContextMenuBuilder() {
        }
        #endregion
        #region Public static methods
        /// <summary>
        /// Builds context menu for the specified SharpGraph control's item
        /// </summary>
        /// <param name="control">SharpGraph control</param>
        /// <param name="item">Item</param>
        /// <returns>Context menu</returns>
        public static ContextMenu CreateContextMenu(SharpGraph control, Item item) {
            // The menu is still offered in design mode even when the ContextCustomize option is
            // off. Callers must handle a null return.
            if ((control.UIOptions & UIOptions.ContextCustomize) == 0 && !control.IsDesignMode) {
                // customization is disabled
                return null;
            }
            ContextMenu menu = new ContextMenu();
            System.Type itemType = item.GetType();
            string itemTypeName = GetFriendlyName(itemType.Name);
            DesignerLauncher handler = new DesignerLauncher(control, item);
            // The click handler keeps control and item through the DesignerLauncher instance.
            menu.MenuItems.Add(Globalization.ResourceLoader.GetFormattedString("ContextMenu_Customize", new object[] { itemTypeName }), handler.CreateClickHandler());
            return menu;
        }

        public static bool IsContextCustomizable(Item item) {
            IGraphItem parentItem = (IGraphItem) item;

            // Climbs to the root item, because the options live only on the
            // SharpGraphPropertyHolder at the top.
            while (parentItem.Parent != null) {
                parentItem = parentItem.Parent;
            }

            SharpGraphPropertyHolder holder = parentItem as SharpGraphPropertyHolder;

            if (holder == null)
                return false;

            // ForceHitTesting also counts as customizable, as well as ContextCustomize or design
            // mode.
            return ((holder.Options & UIOptions.ContextCustomize) != 0 || holder.graph.IsDesignMode || (holder.Options & UIOptions.ForceHitTesting) != 0);
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Converts item type name to user-friendly name string supporting localization
        /// </summary>
        /// <param name="typeName">Item type name</param>
        /// <returns>Friendly name</returns>
        private static string GetFriendlyName(string typeName) {
            // lookup type name in resources
            string resName = String.Format("Class.Name.{0}", typeName);
            string resValue = Globalization.ResourceLoader.GetString(resName);
            // A localized name takes priority. An empty resource counts as missing.
            if (resValue != null && resValue.Length > 0)
                return resValue;

            // convert type name to user-friendly representation
            System.Text.StringBuilder sb = new System.Text.StringBuilder(typeName.Length, typeName.Length * 2);
            foreach (char c in typeName) {
                // Splits at capitals but not before the first character, so "PlaneItem" becomes
                // "Plane Item".
                if (Char.IsUpper(c) && sb.Length > 0)
                    // prepend white space
                    sb.Append(' ');
                sb.Append(c);
            }
            return sb.ToString();
        }
        #endregion
    }
}

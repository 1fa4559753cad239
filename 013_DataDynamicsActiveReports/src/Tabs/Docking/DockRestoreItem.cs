/*
 * Restores a docked item by wrapping one inherited value in a new single-entry collection and
 * handing it, with a second inherited value, to the restore context.
 */
namespace DataDynamics.ActiveReports.Tabs.Docking
{
    internal class DockRestoreItem : DockItemBase
    {
        // Summary:
        //     Default Constructor
        internal DockRestoreItem()
        {
        }

        internal DockRestoreItem(DockEdge state, DockContent content) : base(state, content) { }

        internal DockRestoreItem(DockNode child, DockEdge state, DockContent content) : base(child, state, content) { }

        internal override void PerformRestore(RestoreContext dm)
        {
            // A fresh collection is built on each call, so no earlier restore's entries carry
            // over.
            Callbacks.DockItemCollection b = new Callbacks.DockItemCollection();
            b.AddDockItem(feb);
            dm.exu(b, fed);
        }

    }
}

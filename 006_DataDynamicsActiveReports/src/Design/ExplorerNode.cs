/*
 * Base tree node for the report explorer. Subclasses populate themselves through Fill and react to
 * Add, Delete and Show through OnCommand, which the tree view calls from keys, the context menu
 * and double-clicks. Disposal walks the child nodes depth first, so each node's children are
 * disposed before the node itself.
 */
namespace DataDynamics.ActiveReports.Design
{
	using System;
	using System.Windows.Forms;

	internal class ExplorerNode : TreeNode ,IDisposable
	{
        internal enum NodeCommand : int { Add = 0, Delete = 1, Show = 2 }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeChildNodes(Nodes);
            }
        }

        #endregion

        /// <summary>
        /// One prompt instance is shared by every node and subclass; it is created once, when the
        /// type is first used.
        /// </summary>
        protected static DeletePrompt	DeleteConfirmation = new DeletePrompt();

        #region Methods

        public virtual void Fill() { }

        public virtual void OnCommand(ExplorerNode.NodeCommand command) { }

        internal void DisposeChildNodes(TreeNodeCollection nodes)
        {
            TreeNode current;
            for (int i = 0, cnt = nodes.Count; i < cnt; i++)
            {
                current = nodes[i];

                if (current.Nodes != null && current.Nodes.Count != 0)
                {
                    DisposeChildNodes(current.Nodes);
                }
                if (current is IDisposable)
                {
                    ((IDisposable)current).Dispose();
                    current = null;
                }
            }
        }

        #endregion
    }
}

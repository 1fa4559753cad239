using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Viewer.Collections
{
	/// <summary>
	/// The tree of a document's bookmarks; a bookmark label's backslashes make its levels.
	/// </summary>
	internal class TOCTree : TreeView
	{
		private BookmarksCollection bookmarks;

		/// <summary>
		/// Fills the tree from the bookmarks, or when its window is made if it has none yet.
		/// </summary>
		internal BookmarksCollection Bookmarks
		{
			get { return bookmarks; }
			set
			{
				bookmarks = value;
				if (IsHandleCreated)
					Fill();
			}
		}

		private void Fill()
		{
			if (bookmarks == null)
				Nodes.Clear();
			else
				bookmarks.FillTree(this);
		}

		protected override void OnHandleCreated(System.EventArgs e)
		{
			base.OnHandleCreated(e);
			Fill();
		}
	}
}

using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Viewer
{
	internal partial class TableOfContents
	{
		/// <summary>
		/// The panel that holds the caption and the width.
		/// </summary>
		internal TableOfContents Desktop
		{
			get { return this; }
		}

		internal TabbedPageView ViewerControl { get; set; }

		/// <summary>
		/// Called when the report view has shown new pages.
		/// </summary>
		internal void TocChange()
		{
			RefreshThumbnailLayout();
		}

		/// <summary>
		/// A document that starts loading empties the tree; one that has finished shows its
		/// bookmarks. The document may report this from another thread.
		/// </summary>
		private void document_InProgressChanged(object sender, InProgressEventArgs e)
		{
			if (!IsHandleCreated)
				return;
			if (e.InProgress)
				BeginInvoke(new PlainNotification(ClearTOC));
			else
				BeginInvoke(new PlainAction(ReloadBookmarks));
		}
	}
}

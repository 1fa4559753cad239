// IDE stand-in: the document of an open window (EnvDTE.Document); its "TextDocument" object is the
// text of a code view.
using EnvDTE;

namespace Ide
{
	public partial class Document : IdeObject<EnvDTE.Document>
	{
		private readonly Window window;

		internal Document(Window window) { this.window = window; }

		public ProjectItem ProjectItem { get { return window.ProjectItem; } }
		public string FullName { get { return window.ProjectItem.Path; } }

		public object Object(string ModelKind)
		{
			return ModelKind == "TextDocument" ? new TextDocument(this).Com : null;
		}

		public void Close(vsSaveChanges Save) { window.Close(Save); }
	}
}

// IDE stand-in: the text of a document open in a code view (EnvDTE.TextDocument); the file on disk
// is its text, so there is nothing to keep apart from it.
namespace Ide
{
	public partial class TextDocument : IdeObject<EnvDTE.TextDocument>
	{
		public Document Parent { get; }

		internal TextDocument(Document parent) { Parent = parent; }
	}
}

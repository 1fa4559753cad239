// IDE stand-in: a project's code model (EnvDTE.CodeModel), giving its language.
namespace Ide
{
	public partial class CodeModel : IdeObject<EnvDTE.CodeModel>
	{
		public string Language { get; }

		internal CodeModel(string language) { Language = language; }
	}
}

/*
 * Defines a controller that holds syntax settings and a language, can be initialized from a syntax
 * file or from a language object, and parses single rows by index, in full or in preview form.
 */
namespace Syntax.Contracts
{
	internal interface ISyntaxController
	{
		Rallador.SourceCode.SyntaxSettings SyntaxSettings
		{
			get;
			set;
		}

		Rallador.SourceCode.SyntaxLanguage Language
		{
			get;
			set;
		}

		void Init(string SyntaxFile);

		void Init(Rallador.SourceCode.SyntaxLanguage Language);

		void ParseLine(int RowIndex, bool ParseKeywords);

		void ParsePreviewLine(int RowIndex);
	}
}

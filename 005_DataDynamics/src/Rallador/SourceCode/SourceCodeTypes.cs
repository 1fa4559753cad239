/*
 * Declares a parse-state enum, a wrap-mode enum and a syntax change delegate. WrapMode starts at
 * 1, so its default value of zero matches no member.
 */
using System.Windows.Forms;


namespace Rallador.SourceCode
{
	internal enum ParseState
	{
		Unparsed = 0,
		Parsing = 1,
		Parsed = 2
	}

	internal delegate void SyntaxChangedHandler(object sender, SyntaxEventArgs e);

	internal enum WrapMode
	{
		Wrap = 1,
		NoWrap = 2
	}
}

namespace DataDynamics.ActiveReports.InternalC
{
	/// <summary>
	/// Line-break rules of the word wrap: where the text that fitted on a line ends inside a word,
	/// the wrap looks back for a character after which the line may break. (008's q.ie does the
	/// same for the PDF text layout.)
	/// </summary>
	internal static class CharEscapeRules
	{
		/// <summary>True when an earlier break may be looked for before c, i.e. c is not a line break.</summary>
		internal static bool NeedsEscaping(char c)
		{
			return c != '\n' && c != '\r';
		}

		/// <summary>True when a line may break after c: white space, or an East Asian character.</summary>
		internal static bool IsDelimiter(char c)
		{
			return char.IsWhiteSpace(c) || c >= '\u2E80';
		}
	}
}

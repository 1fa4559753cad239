namespace DataDynamics.ActiveReports.Document.Library
{
	/// <summary>
	/// Text search steps of CanvasItem.SearchText: forward and backward search from a position,
	/// and whole-word tests for a match. The texts are compared as they are (the caller has
	/// already upper-cased both for a case-insensitive search).
	/// </summary>
	internal static class WideCharHelper
	{
		/// <summary>
		/// Finds search in text from position on: start gets the match start, position the index
		/// just after the match.
		/// </summary>
		internal static bool StrStrIW(string search, string text, ref int start, ref int position)
		{
			if (position < 0 || position > text.Length || search.Length == 0)
				return false;
			int index = text.IndexOf(search, position, System.StringComparison.Ordinal);
			if (index < 0)
				return false;
			start = index;
			position = index + search.Length;
			return true;
		}

		/// <summary>
		/// Finds the last match that ends at or before position: position gets the index just
		/// before the match, end the index of its last character.
		/// </summary>
		internal static bool StrRStrIW(string search, string text, ref int end, ref int position)
		{
			if (position < 0 || position >= text.Length || search.Length == 0)
				return false;
			int index = text.LastIndexOf(search, position, System.StringComparison.Ordinal);
			if (index < 0)
				return false;
			position = index - 1;
			end = index - 1 + search.Length;
			return true;
		}

		/// <summary>
		/// True when the match that ends at position is a whole word.
		/// </summary>
		internal static bool PathMatchSpecW(string search, string text, int position)
		{
			return IsWord(text, position - search.Length, position);
		}

		/// <summary>
		/// True when the match that starts just after position is a whole word.
		/// </summary>
		internal static bool PathMatchSpecRW(string search, string text, int position)
		{
			return IsWord(text, position + 1, position + 1 + search.Length);
		}

		private static bool IsWord(string text, int start, int end)
		{
			if (start > 0 && char.IsLetterOrDigit(text[start - 1]))
				return false;
			return end >= text.Length || !char.IsLetterOrDigit(text[end]);
		}
	}
}

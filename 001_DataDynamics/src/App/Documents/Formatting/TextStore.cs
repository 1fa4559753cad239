using System.Text;

namespace App.Documents.Formatting
{
	/// <summary>
	/// The characters of a rich-text document; formatting runs refer to them by position.
	/// </summary>
	internal class TextStore
	{
		private readonly StringBuilder text = new StringBuilder();

		public long m_cpNumChars { get { return text.Length; } }

		public char getTextAtPos(int pos)
		{
			return pos < text.Length ? text[pos] : '\0';
		}

		public string getText(int start, int length)
		{
			return text.ToString(start, length);
		}

		public int IndexOf(char c, int start)
		{
			for (int i = start; i < text.Length; i++)
			{
				if (text[i] == c)
					return i;
			}
			return -1;
		}

		public int IndexOf(string s, int start)
		{
			return text.ToString().IndexOf(s, start, System.StringComparison.Ordinal);
		}

		/// <summary>
		/// Finds s from start (backwards from start when Backwards), ignoring case unless
		/// MatchCase, and only as a whole word when WholeWord. -1 when not found.
		/// </summary>
		public int Find(string s, int start, RichTextDocument.FindOptions options)
		{
			string all = text.ToString();
			System.StringComparison comparison = options == RichTextDocument.FindOptions.MatchCase ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase;
			int pos = options == RichTextDocument.FindOptions.Backwards ? all.LastIndexOf(s, System.Math.Min(start, all.Length - 1), comparison) : all.IndexOf(s, start, comparison);
			while (pos >= 0 && options == RichTextDocument.FindOptions.WholeWord
				&& ((pos > 0 && char.IsLetterOrDigit(all[pos - 1])) || (pos + s.Length < all.Length && char.IsLetterOrDigit(all[pos + s.Length]))))
			{
				pos = all.IndexOf(s, pos + 1, comparison);
			}
			return pos;
		}

		public void Insert(int pos, char c)
		{
			text.Insert(pos, c);
		}

		public void Insert(int pos, string s)
		{
			text.Insert(pos, s);
		}

		/// <summary>Writes s over the characters from pos on.</summary>
		public void Overwrite(int pos, string s)
		{
			text.Remove(pos, s.Length).Insert(pos, s);
		}

		public void RemoveAt(int pos)
		{
			text.Remove(pos, 1);
		}
	}
}

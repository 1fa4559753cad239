namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>
	/// Shapes Arabic text for fonts that hold the presentation forms: each letter takes its
	/// isolated, final, initial or medial form from its neighbours, and lam followed by alef
	/// becomes one ligature. Marks are passed through and do not break the joining.
	/// </summary>
	internal static class ArabicLigaturizer
	{
		// the number of presentation forms of U+0621 to U+064A: 2 joins on the right only, 4 on both sides
		private const string Forms = "122224242444442222444444440000004444444224";

		private static int FormCount(char c)
		{
			return c >= '\u0621' && c <= '\u064A' ? Forms[c - 0x621] - '0' : 0;
		}

		private static int FirstForm(char c)
		{
			int code = 0xFE80;
			for (char x = '\u0621'; x < c; x++)
				code += FormCount(x);
			return code;
		}

		private static bool IsMark(char c)
		{
			return c >= '\u064B' && c <= '\u065F';
		}

		private static bool JoinsBoth(char c)
		{
			return FormCount(c) == 4 || c == '\u0640';
		}

		private static bool Joins(char c)
		{
			return FormCount(c) >= 2 || c == '\u0640';
		}

		private static char Neighbour(char[] text, int i, int step, int start, int end)
		{
			for (i += step; i >= start && i < end; i += step)
				if (!IsMark(text[i]))
					return text[i];
			return '\0';
		}

		/// <summary>Shapes a run of the source into the destination and returns the length written.</summary>
		public static int Shape(char[] source, int sourceStart, int sourceLength, char[] dest, int destStart, int destLength, int options)
		{
			int end = sourceStart + sourceLength, o = destStart;
			char[] src = (char[])source.Clone();
			for (int i = sourceStart; i < end && o < destStart + destLength; i++)
			{
				char c = src[i];
				int forms = FormCount(c);
				if (forms == 0)
				{
					dest[o++] = c;
					continue;
				}
				bool joinPrev = forms >= 2 && JoinsBoth(Neighbour(src, i, -1, sourceStart, end));
				char next = Neighbour(src, i, 1, sourceStart, end);
				if (c == '\u0644' && (next == '\u0622' || next == '\u0623' || next == '\u0625' || next == '\u0627'))
				{
					int lig = next == '\u0622' ? 0xFEF5 : next == '\u0623' ? 0xFEF7 : next == '\u0625' ? 0xFEF9 : 0xFEFB;
					dest[o++] = (char)(lig + (joinPrev ? 1 : 0));
					while (src[++i] != next)
						dest[o++] = src[i];
					continue;
				}
				bool joinNext = forms == 4 && Joins(next);
				int form = joinPrev && joinNext ? 3 : joinNext ? 2 : joinPrev ? 1 : 0;
				dest[o++] = (char)(FirstForm(c) + form);
			}
			return o - destStart;
		}
	}
}

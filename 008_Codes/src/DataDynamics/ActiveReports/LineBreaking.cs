namespace q
{
	/// <summary>
	/// Character classes for word wrapping in <see cref="DataDynamics.ActiveReports.TextLayout"/>.
	/// </summary>
	internal static class ie
	{
		/// <summary>True when a softer break point may be looked for before the character, i.e. it is not a line break.</summary>
		internal static bool cfa(char ch)
		{
			return ch != '\n' && ch != '\r';
		}

		/// <summary>True for a character a line may break after: white space, or an ideograph or other East Asian character.</summary>
		internal static bool cfb(char ch)
		{
			return char.IsWhiteSpace(ch) || ch >= '\u2E80';
		}
	}
}

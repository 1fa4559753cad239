namespace Localizer
{
	/// <summary>
	/// Strings of the Excel export and SpreadBuilder. Every caller passes the text to use and no
	/// string table ships for this part, so that text is what comes back; the two names are the
	/// ones the callers use.
	/// </summary>
	internal static class ResourceStrings
	{
		internal static string GetString(string name, string defaultValue)
		{
			return defaultValue;
		}

		internal static string GetStringDef(string name, string defaultValue)
		{
			return defaultValue;
		}
	}
}

namespace DataDynamics.ActiveReports.Export.Html
{
	/// <summary>
	/// HtmlExport.OutputType: absolutely positioned elements (HtmlPageItemRenderer) or tables
	/// (HtmlPageRenderer).
	/// </summary>
	public enum HtmlOutputType
	{
		DynamicHtml,
		LegacyHtml
	}

	/// <summary>
	/// HtmlExport.BookmarkStyle: whether the document's bookmarks go out as an HTML table of
	/// contents.
	/// </summary>
	public enum BookmarkStyle
	{
		Html,
		NoBookmarks
	}

	/// <summary>
	/// HtmlExport.CharacterSet: the encoding of the written HTML and its meta charset.
	/// </summary>
	public enum HtmlCharacterSet
	{
		UnicodeUtf8,
		UnicodeUtf16,
		Big5,
		EucJp,
		HzGb2312,
		Ibm850,
		Iso2022Jp,
		Iso2022Kr,
		Iso8859_1,
		Iso8859_2,
		Iso8859_5,
		Iso8859_6,
		Koi8r,
		Ksc5601,
		ShiftJis
	}
}

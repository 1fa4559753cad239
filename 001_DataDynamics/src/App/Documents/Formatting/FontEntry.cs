namespace App.Documents.Formatting
{
	/// <summary>
	/// An entry of a rich-text document's font table (RTF \fonttbl).
	/// </summary>
	internal class FontEntry
	{
		public string m_name;
		/// <summary>The font number the RTF text refers to it by (\fN).</summary>
		public int m_number;
		/// <summary>0 nil, 1 roman, 2 swiss, 3 modern, 4 script, 5 decor, 6 tech.</summary>
		public int m_family;
		public int m_pitch;
		public int m_charset;
	}
}

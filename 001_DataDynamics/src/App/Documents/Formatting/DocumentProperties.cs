namespace App.Documents.Formatting
{
	/// <summary>
	/// Page and section settings of a rich-text document, in twips.
	/// </summary>
	internal class DocumentProperties
	{
		public int m_pageWidth;
		public int m_pageHeight;
		public int m_marginLeft;
		public int m_marginTop;
		public int m_marginRight;
		public int m_marginBottom;
		public int m_defaultTabWidth;
		public bool m_rightToLeft;
		public bool m_widowControl;
	}
}

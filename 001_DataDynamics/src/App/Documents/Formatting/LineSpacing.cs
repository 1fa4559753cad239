namespace App.Documents.Formatting
{
	/// <summary>
	/// A paragraph's line spacing (RTF \sl and \slmult): m_iSpacing in twips, or in 240ths of a
	/// line when m_type (multiple) is set; 0 means single spacing.
	/// </summary>
	internal class LineSpacing
	{
		public int m_iSpacing;
		public bool m_type;

		public void SetMultiple(int lines)
		{
			m_iSpacing = lines * 240;
			m_type = true;
		}

		public override bool Equals(object obj)
		{
			LineSpacing other = obj as LineSpacing;
			return other != null && other.m_iSpacing == m_iSpacing && other.m_type == m_type;
		}

		public override int GetHashCode()
		{
			return m_iSpacing;
		}
	}
}

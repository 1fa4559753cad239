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

		/// <summary>
		/// A fixed line height in twips: above zero at least that, below zero exactly its absolute
		/// value; zero is the height of the line's text.
		/// </summary>
		public void SetFixed(int twips)
		{
			m_iSpacing = twips;
			m_type = false;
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

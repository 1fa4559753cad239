namespace App.Documents.Formatting
{
	/// <summary>
	/// Character properties of a run of rich text, as the RTF reader, the HTML importer and the
	/// Word property reader (LeftRight) set them and the layout and the RTF writer read them.
	/// Sizes are in half points, the vertical offset in points, colours are indexes into the
	/// document's colour table (0 is automatic) and the font is an index into its font table.
	/// </summary>
	internal class CharFormat
	{
		public bool m_bold;
		public bool m_italic;
		public bool m_allCaps;
		public short m_color;
		public short m_highlightIndex;
		public bool m_hidden;
		public bool m_deleted;
		public bool m_protected;
		public bool m_strikeout;
		/// <summary>0 none, 1 superscript, 2 subscript.</summary>
		public int m_vertAdjustment;
		public int m_verticalOffset;
		/// <summary>0 none, else the underline style code.</summary>
		public int m_underline;
		public short m_fontSize = 24;
		public short m_fontTableIndex;
		/// <summary>Non-zero when the run holds a picture or another special character.</summary>
		public int m_pictureRun;


		/// <summary>Back to the plain defaults (RTF \plain).</summary>
		public void Reset()
		{
			CopyFrom(new CharFormat());
		}

		public void CopyFrom(CharFormat source)
		{
			source.CopyTo(this);
		}

		public void CopyTo(CharFormat target)
		{
			target.m_bold = m_bold;
			target.m_italic = m_italic;
			target.m_allCaps = m_allCaps;
			target.m_color = m_color;
			target.m_highlightIndex = m_highlightIndex;
			target.m_hidden = m_hidden;
			target.m_deleted = m_deleted;
			target.m_protected = m_protected;
			target.m_strikeout = m_strikeout;
			target.m_vertAdjustment = m_vertAdjustment;
			target.m_verticalOffset = m_verticalOffset;
			target.m_underline = m_underline;
			target.m_fontSize = m_fontSize;
			target.m_fontTableIndex = m_fontTableIndex;
			target.m_pictureRun = m_pictureRun;
		}

		/// <summary>0 when every property equals other's, else 1.</summary>
		public int CompareTo(CharFormat other)
		{
			return m_bold == other.m_bold && m_italic == other.m_italic && m_allCaps == other.m_allCaps && m_color == other.m_color
				&& m_highlightIndex == other.m_highlightIndex && m_hidden == other.m_hidden && m_deleted == other.m_deleted
				&& m_protected == other.m_protected && m_strikeout == other.m_strikeout && m_vertAdjustment == other.m_vertAdjustment
				&& m_verticalOffset == other.m_verticalOffset && m_underline == other.m_underline && m_fontSize == other.m_fontSize
				&& m_fontTableIndex == other.m_fontTableIndex && m_pictureRun == other.m_pictureRun ? 0 : 1;
		}
	}
}

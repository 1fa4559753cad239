using System.Collections;

namespace App.Documents.Formatting
{
	/// <summary>
	/// Paragraph properties of rich text. Indents and spacing are in twips; CharProps holds the
	/// paragraph's default character properties; tab stops are twip positions (m_tabPositions)
	/// with their kinds (m_tabKinds: alignment in bits 0-2, leader in bits 3-5).
	/// </summary>
	internal class ParaFormat
	{
		public int m_styleIndex;
		public int m_widowControlParagraph;
		public int m_leftIndent;
		public int m_rightIndent;
		public int m_firstLineIndent;
		public byte m_alignment;
		public int m_spaceBefore;
		public int m_spaceAfter;
		public byte m_fontAlignment;
		public int m_language;
		public LineSpacing m_lineSpacing = new LineSpacing();
		public int m_autoSpaceAlpha;
		public int m_autoSpaceNumber;
		public bool m_widowControl;
		public bool m_keepTogether;
		public bool m_keepWithNext;
		public bool m_rtl;
		public bool m_noWrap;
		public bool m_pageBreakBefore;
		public CharFormat CharProps = new CharFormat();
		public ArrayList m_tabPositions;
		public ArrayList m_tabKinds;


		/// <summary>Back to the defaults (RTF \pard).</summary>
		public void Reset()
		{
			CopyFrom(new ParaFormat());
		}

		public void CopyFrom(ParaFormat source)
		{
			m_styleIndex = source.m_styleIndex;
			m_widowControlParagraph = source.m_widowControlParagraph;
			m_leftIndent = source.m_leftIndent;
			m_rightIndent = source.m_rightIndent;
			m_firstLineIndent = source.m_firstLineIndent;
			m_alignment = source.m_alignment;
			m_spaceBefore = source.m_spaceBefore;
			m_spaceAfter = source.m_spaceAfter;
			m_fontAlignment = source.m_fontAlignment;
			m_language = source.m_language;
			m_lineSpacing = new LineSpacing();
			m_lineSpacing.m_iSpacing = source.m_lineSpacing.m_iSpacing;
			m_lineSpacing.m_type = source.m_lineSpacing.m_type;
			m_autoSpaceAlpha = source.m_autoSpaceAlpha;
			m_autoSpaceNumber = source.m_autoSpaceNumber;
			m_widowControl = source.m_widowControl;
			m_keepTogether = source.m_keepTogether;
			m_keepWithNext = source.m_keepWithNext;
			m_rtl = source.m_rtl;
			m_noWrap = source.m_noWrap;
			m_pageBreakBefore = source.m_pageBreakBefore;
			CharProps.CopyFrom(source.CharProps);
			m_tabPositions = source.m_tabPositions == null ? null : new ArrayList(source.m_tabPositions);
			m_tabKinds = source.m_tabKinds == null ? null : new ArrayList(source.m_tabKinds);
		}

		/// <summary>
		/// The first tab stop right of x (inches): a set stop, else the next default stop every
		/// half inch. leftIndent (twips) is where default stops are counted from.
		/// </summary>
		public void CopyTo(ParaFormat target)
		{
			target.CopyFrom(this);
		}

		public bool getNextTabPosition(float x, int leftIndent, out float tabStopX, out byte tabKind)
		{
			if (m_tabPositions != null)
			{
				for (int i = 0; i < m_tabPositions.Count; i++)
				{
					float stop = System.Convert.ToInt32(m_tabPositions[i]) / 1440f;
					if (stop > x)
					{
						tabStopX = stop;
						tabKind = i < m_tabKinds.Count ? System.Convert.ToByte(m_tabKinds[i]) : (byte)0;
						return true;
					}
				}
			}
			float start = leftIndent / 1440f;
			tabStopX = start + ((int)((x - start) * 2f) + 1) / 2f;
			tabKind = 0;
			return true;
		}
	}
}

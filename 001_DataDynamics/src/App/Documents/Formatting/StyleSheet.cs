/*
 * Holds the document's style list and font list. AddDefaultStyle clears both and installs a single
 * paragraph style named Normal with one Times New Roman font entry. AddStyle appends further named
 * styles, FindStyleIndex looks a style up by name, and ResolveStyle follows a style's
 * BaseStyleIndex to its base.
 */
namespace App.Documents.Formatting
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Windows.Forms;

	internal class StyleSheet
	{
		/// <summary>
		/// Font Info
		/// </summary>
		private ArrayList fonts;

		/// <summary>
		/// Styles
		/// </summary>
		private ArrayList styles = new ArrayList();

		/// <summary>
		/// The font list stays null until Reset runs, so Reset or AddDefaultStyle must be called
		/// before AddFont.
		/// </summary>
		public StyleSheet()
		{
		}
		//
		// Private Methods
		//

		private DocumentStyle CreateDefaultStyle()
		{
			DocumentStyle sepStyle = new DocumentStyle();
			sepStyle.Id = 0;
			// 4095 equals DocumentStyle.NoStyleId, so IsValid is false for this style and
			// ResolveStyle returns null for it.
			sepStyle.BaseStyleIndex = 4095;
			sepStyle.OutlineLevel = 0;
			sepStyle.Name = "Normal";
			sepStyle.Kind = DocumentStyle.StyleKind.Paragraph;
			sepStyle.ParagraphProps.m_rightIndent = 0;
			sepStyle.ParagraphProps.m_leftIndent = 0;
			sepStyle.ParagraphProps.m_firstLineIndent = 0;
			sepStyle.ParagraphProps.m_spaceAfter = 0;
			sepStyle.ParagraphProps.m_alignment = 0;
			sepStyle.ParagraphProps.m_spaceBefore = 0;
			sepStyle.ParagraphProps.m_keepTogether = false;
			sepStyle.ParagraphProps.m_keepWithNext = false;
			sepStyle.ParagraphProps.m_pageBreakBefore = false;
			sepStyle.ParagraphProps.m_tabPositions = null;
			sepStyle.ParagraphProps.m_lineSpacing.SetMultiple(1);

			sepStyle.ParagraphProps.CharProps.m_bold = false;
			sepStyle.ParagraphProps.CharProps.m_italic = false;
			sepStyle.ParagraphProps.CharProps.m_hidden = false;
			sepStyle.ParagraphProps.CharProps.m_strikeout = false;
			sepStyle.ParagraphProps.CharProps.m_vertAdjustment = 0; // neither superscript nor subscript
			sepStyle.ParagraphProps.CharProps.m_verticalOffset = 0;
			sepStyle.ParagraphProps.CharProps.m_underline = 0;
			sepStyle.ParagraphProps.CharProps.m_fontSize = 20;
			sepStyle.ParagraphProps.CharProps.m_color = 0;
			sepStyle.ParagraphProps.CharProps.m_highlightIndex = 0;
			sepStyle.ParagraphProps.CharProps.m_fontTableIndex = 0;

			return sepStyle;
		}
		//
		// Public Methods
		//
		public void AddDefaultStyle()
		{
			// Reset replaces both lists, so any styles and fonts added earlier are dropped.
			Reset();

			DocumentStyle style = CreateDefaultStyle();

			AddFont("Times New Roman", 10);
			styles.Add(style);
		}

		public int Count
		{
			get{return styles.Count;}
		}

		public void Reset()
		{
			styles = new ArrayList();
			fonts = new ArrayList();
		}

		public DocumentStyle this[int index]
		{
			get{return (DocumentStyle)styles[index];}
		}

		/// <summary>
		/// Returns the index of the first style whose name matches exactly (ordinal, case-sensitive
		/// string comparison), or -1 when none matches.
		/// </summary>
		public int FindStyleIndex(string styleName)
		{
			for(int i = styles.Count, j = 0; j < i; j++)	
			{
				if(this[j].Name == styleName)
					return j;
			}
			return -1;
		}

		public DocumentStyle ResolveStyle(DocumentStyle style)
		{
			// A base index that is NoStyleId, 222, negative or past the end of the list gives null
			// instead of an exception.
			if(style.IsValid() && style.BaseStyleIndex >= 0 && style.BaseStyleIndex < styles.Count)
				return (DocumentStyle)styles[style.BaseStyleIndex];
			return null;
		}

		/// <summary>
		/// Passing -1 stores AutoStyleId as the id. The new style keeps BaseStyleIndex 0 and the
		/// Paragraph kind from field defaults. The return value is its position in the list.
		/// </summary>
		public int AddStyle(string name, int id)
		{
			DocumentStyle style = new DocumentStyle();
			style.Name = name;
            if (id == -1)
                id = DocumentStyle.AutoStyleId;
			style.Id = id;
			return styles.Add(style);
		}

		public void AddFont(string name, float size)
		{
			fonts.Add(new FontEntry(name, size));
		}

		public class FontEntry
		{
			public string FontName;
			public float FontSize;

			public FontEntry(string name, float size)
			{
				FontName = name;
				FontSize = size;
			}
		}
	}
}

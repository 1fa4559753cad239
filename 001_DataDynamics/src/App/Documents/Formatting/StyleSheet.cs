namespace App.Documents.Formatting
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Windows.Forms;

	/// <summary>
	/// Holds the styles and font entries. fonts stays null until Reset or AddDefaultStyle runs, so
	/// calling AddFont before either one throws.
	/// </summary>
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

		public StyleSheet()
		{
		}
		//
		// Private Methods
		//

		private Style2 CreateDefaultStyle()
		{
			Style2 sepStyle = new Style2();
			sepStyle.Id = 0;
			sepStyle.BaseStyleIndex = 4095;
			sepStyle.OutlineLevel = 0;
			sepStyle.Name = "Normal";
			sepStyle.Kind = Style2.StyleKind.Character;
			sepStyle.ParagraphProps.RightIndent = 0;
			sepStyle.ParagraphProps.LeftIndent = 0;
			sepStyle.ParagraphProps.FirstIndent = 0;
			sepStyle.ParagraphProps.SpaceAfter = 0;
			sepStyle.ParagraphProps.Alignment = 0;
			sepStyle.ParagraphProps.SpaceBefore = 0;
			sepStyle.ParagraphProps.KeepTogether = false;
			sepStyle.ParagraphProps.KeepWithNext = false;
			sepStyle.ParagraphProps.PageBreakBefore = false;
			sepStyle.ParagraphProps.Tabs = null;
			sepStyle.ParagraphProps.Borders = null;
			sepStyle.ParagraphProps.LineSpacing.SetMultiple(1);

			sepStyle.ParagraphProps.CharProps.Bold = false;
			sepStyle.ParagraphProps.CharProps.Italic = false;
			sepStyle.ParagraphProps.CharProps.Hidden = false;
			sepStyle.ParagraphProps.CharProps.Strikeout = false;
			sepStyle.ParagraphProps.CharProps.Superscript = false;
			sepStyle.ParagraphProps.CharProps.Subscript = false;
			sepStyle.ParagraphProps.CharProps.Offset = (short)0;
			sepStyle.ParagraphProps.CharProps.Spacing = (short)0;
			sepStyle.ParagraphProps.CharProps.Underline = false;
			sepStyle.ParagraphProps.CharProps.FontSize = 20;
			sepStyle.ParagraphProps.CharProps.ForeColorIndex = 0;
			sepStyle.ParagraphProps.CharProps.BackColorIndex = 0;
			sepStyle.ParagraphProps.CharProps.Scaling = 0;
			sepStyle.ParagraphProps.CharProps.Kerning = 0;
			sepStyle.ParagraphProps.CharProps.FontName = null;
			sepStyle.ParagraphProps.CharProps.LinkTarget = null;
			sepStyle.ParagraphProps.CharProps.FontIndex = 0;

			return sepStyle;
		}
		//
		// Public Methods
		//
		public void AddDefaultStyle()
		{
			// Reset runs first so the default style always lands at index 0 and the default font
			// at font index 0, matching FontIndex = 0.
			Reset();

			Style2 style = CreateDefaultStyle();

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

		public Style2 this[int index]
		{
			get{return (Style2)styles[index];}
		}

		public int FindStyleIndex(string styleName)
		{
			for(int i = styles.Count, j = 0; j < i; j++)	
			{
				if(((Style2)this[j]).Name == styleName)
					return j;
			}
			return -1;
		}

		/// <summary>
		/// Returns the base style only when it is valid and within range; otherwise it returns
		/// null.
		/// </summary>
		public Style2 ResolveStyle(Style2 style)
		{
			if(style.IsValid() && style.BaseStyleIndex >= 0 && style.BaseStyleIndex < styles.Count)
				return (Style2)styles[style.BaseStyleIndex];
			return null;
		}

		public int AddStyle(string name, int id)
		{
			Style2 style = new Style2();
			style.Name = name;
            if (id == -1)
                id = Style2.AutoStyleId;
			style.Id = id;
			// Returns the new style's index in the list.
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

/*
 * Keeps named ElementStyle objects in two places: a case-insensitive Hashtable for lookup by name
 * and an ArrayList that keeps insertion order for access by position. AddStyle, RemoveStyle and
 * Clear update both together, so Count, read from the table, matches the list.
 */
using System;
using System.Collections;

namespace App.Styling
{
	internal class StyleSheet
	{
		private Hashtable stylesByName = new Hashtable(CaseInsensitiveHashCodeProvider.Default, CaseInsensitiveComparer.Default);

		private ArrayList styles = new ArrayList();

		public int Count
		{
			get
			{
				return this.stylesByName.Count;
			}
		}

		public ElementStyle this[int index]
		{
			get
			{
				return (ElementStyle)this.styles[index];
			}
		}

		public StyleSheet()
		{
		}

		public StyleSheet(bool CreateDefault)
		{
			if (CreateDefault)
			{
				this.CreateDefaultStyles();
			}
		}

		/// <summary>
		/// Builds Normal and three headings that name Normal as their parent and set only size,
		/// weight and, for Heading2, italic. Calling it on a sheet that already holds these names
		/// throws from Hashtable.Add inside AddStyle.
		/// </summary>
		internal void CreateDefaultStyles()
		{
			ElementStyle normal = this.AddStyle("Normal", "");
			normal.FontFamily2 = "Arial";
			normal.FontStyle = CssFontStyle.Normal;
			normal.TextDecoration = CssTextDecoration.None;
			normal.FontWeight = CssFontWeight.Normal;
			normal.FontSize = 10f;
			normal.BackgroundColor = System.Drawing.Color.Transparent;
			normal.Color = System.Drawing.Color.Black;
			ElementStyle style = this.AddStyle("Heading1", "");
			style.ParentStyle = normal;
			style.FontSize = 16f;
			style.FontWeight = CssFontWeight.Bold;
			style = this.AddStyle("Heading2", "");
			style.ParentStyle = normal;
			style.FontSize = 14f;
			style.FontWeight = CssFontWeight.Bold;
			style.FontStyle = CssFontStyle.Italic;
			style = this.AddStyle("Heading3", "");
			style.ParentStyle = normal;
			style.FontSize = 13f;
			style.FontWeight = CssFontWeight.Bold;
		}

		/// <summary>
		/// Names compare case-insensitively, so adding "heading1" after "Heading1" throws from
		/// Hashtable.Add before the list is touched. A cssText of null passes the brace checks,
		/// while a null className fails at the Trim call.
		/// </summary>
		public ElementStyle AddStyle(string className, string cssText)
		{
			if (string.Empty == className.Trim())
			{
				throw new ArgumentException(Localization.ResourceStrings.GetString("CSSException10", "A className must be specified!"), Localization.ResourceStrings.GetString("CSSException11", "className"));
			}
			if (cssText != null)
			{
				if (-1 != cssText.IndexOf('{'))
				{
					throw new ArgumentException(Localization.ResourceStrings.GetString("CSSException12", "cssText must only be a declaration block, no selector or brackets ('{' or '}') can be present."), Localization.ResourceStrings.GetString("CSSException12", "cssText"));
				}
				if (-1 != cssText.IndexOf('}'))
				{
					throw new ArgumentException(Localization.ResourceStrings.GetString("CSSException12", "cssText must only be a declaration block, no selector or brackets ('{' or '}') can be present."), Localization.ResourceStrings.GetString("CSSException12", "cssText"));
				}
			}
			ElementStyle style = new ElementStyle(cssText, className, this);
			this.stylesByName.Add(className, style);
			this.styles.Add(style);
			return style;
		}

		public ElementStyle GetStyle(string className)
		{
			// A null name looks up Normal. An unknown name returns null, because the Hashtable
			// indexer yields null for a missing key.
			return (ElementStyle)this.stylesByName[(className == null) ? "Normal" : className];
		}

		public void RemoveStyle(string className)
		{
			// An unknown name removes nothing from either collection.
			this.styles.Remove(this.stylesByName[className]);
			this.stylesByName.Remove(className);
		}

		public void Clear()
		{
			this.stylesByName.Clear();
			this.styles.Clear();
		}
	}
}

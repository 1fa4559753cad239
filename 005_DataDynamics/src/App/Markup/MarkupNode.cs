/*
 * Holds one markup element's parsed definition, along with its display fields (font, colors, mode,
 * active flag) and a link to its parent node; setting Definition also derives Key.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace App.Markup
{
	internal class MarkupNode
	{
		protected string RawDefinition = "";
		protected string FirstWord = "";
		public TokenItem[] Children = (TokenItem[])null;
		public string Text = "";
		public Font DisplayFont = (Font)null;
		public Color TextColor = System.Drawing.Color.Black;
		public Color BackColor = System.Drawing.Color.Black;
		public Color LinkColor = System.Drawing.Color.Black;
		public TokenKind Mode = default(TokenKind);
		public bool IsActive = false;
		public MarkupNode Parent = (MarkupNode)null;
		public string Key
		{
			get
			{
				return this.FirstWord;
			}
		}

		public string Definition
		{
			get
			{
				return this.RawDefinition;
			}
			set
			{
				// Lowercasing and turning tabs into spaces first makes Key the text before the
				// first space. For example, "Font\tsize=2" gives the key "font", and a definition
				// with no space is its own key.
				this.RawDefinition = value.ToLower();
				this.RawDefinition = this.RawDefinition.Replace("\t", " ");
				if (this.RawDefinition.IndexOf(" ") >= 0)
				{
					this.FirstWord = this.RawDefinition.Substring(0, this.RawDefinition.IndexOf(" "));
				}
				else
				{
					this.FirstWord = this.RawDefinition;
				}
			}
		}
	}
}

/*
 * Holds one token's icon, label, column and row, markup node and drawing rectangle as plain public
 * fields.
 */
using System.Drawing;

namespace App.Markup
{	
	internal class TokenItem
	{

		public Image Icon;

		public string Label;

		public int Column;

		public int Row;

		internal MarkupNode Info;

		public System.Drawing.Rectangle Bounds;
	}
}

/*
 * Turns the text of a CSS declaration block into property values. The text is split at semicolons
 * outside quotes and parentheses, and each declaration is split at its first colon. ParseValue
 * then classifies the value into a CssValue with its unit. It tries generic keywords, the
 * property's own keywords, language and text-decoration handling, none, colours, url() and numbers
 * with units, in that order, and keeps anything else as a string.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace App.Styling
{
	/// <summary>
	/// Reads the text of a CSS declaration block ("font-size: 10pt; color: red") into a
	/// StyleDeclaration. Keywords are stored the way the CssConverter From/To methods read them;
	/// an unknown property is kept as a custom property with its raw text.
	/// </summary>
	internal class CssParser
	{
		/// <summary>
		/// Group 1 is a signed number with an optional fraction, group 2 the unit letters or %:
		/// "-1.5em" gives "-1.5" and "em", ".5in" gives ".5" and "in", and "10 pt" with a space
		/// does not match.
		/// </summary>
		private static readonly Regex numberPattern = new Regex(@"^([+-]?(?:\d+\.?\d*|\.\d+))([a-z%]*)$", RegexOptions.IgnoreCase);

		/// <summary>
		/// Parses every declaration of cssText into aDeclaration, in their order.
		/// </summary>
		public void ParseDeclarations(string cssText, StyleDeclaration aDeclaration)
		{
			// A control read from a layout without a Style attribute passes null: no declarations.
			foreach (string declaration in Split(cssText ?? "", ';'))
			{
				int colon = declaration.IndexOf(':');
				// Skips parts with no colon or an empty name, which also covers the empty part
				// after a trailing semicolon.
				if (colon <= 0)
					continue;
				string name = declaration.Substring(0, colon).Trim();
				// Only the first colon splits, so a value such as url(a:b) keeps its own colons.
				string value = declaration.Substring(colon + 1).Trim();
				int important = value.IndexOf("!important", StringComparison.OrdinalIgnoreCase);
				// The !important marker is cut off, and the parsed value carries no mark of it.
				if (important >= 0)
					value = value.Substring(0, important).Trim();
				CssPropertyId property = StyleHelper.GetPropertyId(name);
				if (property == CssPropertyId.UNKNOWN)
				{
					// An unknown property is kept even when its value is empty.
					aDeclaration.AddCustomProperty(name, value);
					continue;
				}
				if (value.Length == 0)
					continue;
				aDeclaration.SetProperty(property, ParseValue(property, value));
			}
		}

		/// <summary>
		/// Splits at separator outside quotes and parentheses.
		/// </summary>
		private static string[] Split(string text, char separator)
		{
			System.Collections.ArrayList parts = new System.Collections.ArrayList();
			StringBuilder current = new StringBuilder();
			char quote = '\0';
			int depth = 0;
			foreach (char c in text)
			{
				// Inside a quote only the matching quote character ends it, so a separator or
				// parenthesis there is copied as text: "a:'x;y';b:1" splits into "a:'x;y'" and
				// "b:1".
				if (quote != '\0')
				{
					if (c == quote)
						quote = '\0';
				}
				else if (c == '"' || c == '\'')
					quote = c;
				else if (c == '(')
					depth++;
				else if (c == ')')
					depth--;
				else if (c == separator && depth == 0)
				{
					parts.Add(current.ToString());
					current.Length = 0;
					continue;
				}
				current.Append(c);
			}
			parts.Add(current.ToString());
			return (string[])parts.ToArray(typeof(string));
		}

		private static bool IsColorProperty(CssPropertyId property)
		{
			switch (property)
			{
				case CssPropertyId.Color:
				case CssPropertyId.BackgroundColor:
				case CssPropertyId.BorderColor:
				case CssPropertyId.BorderTopColor:
				case CssPropertyId.BorderRightColor:
				case CssPropertyId.BorderBottomColor:
				case CssPropertyId.BorderLeftColor:
				case CssPropertyId.OutlineColor:
				case CssPropertyId.TextShadowColor:
					return true;
			}
			return false;
		}

		internal static CssValue ParseValue(CssPropertyId property, string text)
		{
			string lower = text.ToLowerInvariant();
			int keyword;
			// The three generic keywords are checked before the property's own keyword table, so
			// they win for every property.
			switch (lower)
			{
				case "inherit":
					return new CssValue(CssUnit.Inherit);
				case "auto":
					return new CssValue(CssUnit.Auto);
				case "normal":
					return new CssValue(CssUnit.Normal);
			}
			if (StyleHelper.TryGetKeywordValue(property, lower, out keyword))
				return new CssValue(keyword, CssUnit.Ident);
			if (property == CssPropertyId.Language) // the font's character set, read back as text
				return new CssValue(Unquote(text), CssUnit.String);
			if (property == CssPropertyId.TextDecoration)
			{
				// Several decorations combine as flags, e.g. "underline line-through" gives 5.
				int flags = 0;
				foreach (string word in lower.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				{
					if (!StyleHelper.TryGetKeywordValue(property, word, out keyword))
						return new CssValue(text, CssUnit.String);
					flags |= keyword;
				}
				return new CssValue(flags, CssUnit.Ident);
			}
			if (lower == "none")
				return new CssValue(CssUnit.None);
			if (IsColorProperty(property))
			{
				Color color;
				if (TryParseColor(lower, out color))
					return new CssValue(CssUnit.ColorString, color, text);
			}
			if (lower.StartsWith("url(") && lower.EndsWith(")"))
				return new CssValue(Unquote(text.Substring(4, text.Length - 5)), CssUnit.Url);
			Match number = numberPattern.Match(lower);
			if (number.Success)
			{
				float amount = float.Parse(number.Groups[1].Value, CultureInfo.InvariantCulture);
				switch (number.Groups[2].Value)
				{
					// A unitless whole number becomes Number and any other a Float: "2" gives 2
					// and "2.5" gives 2.5.
					case "": return amount == (int)amount ? new CssValue((int)amount, CssUnit.Number) : new CssValue(amount, CssUnit.Float);
					// Percent values are stored as fractions: "50%" gives 0.5.
					case "%": { CssValue percent = new CssValue(CssUnit.Percent); percent.SetPercent(amount / 100f); return percent; }
					case "pt": return new CssValue(amount, CssUnit.Point);
					case "px": return new CssValue(amount, CssUnit.Pixel);
					case "in": return new CssValue(amount, CssUnit.Inch);
					case "cm": return new CssValue(amount, CssUnit.Centimeter);
					case "mm": return new CssValue(amount, CssUnit.Millimeter);
					case "pc": return new CssValue(amount, CssUnit.Pica);
					case "em": return new CssValue(amount, CssUnit.Em);
					case "ex": return new CssValue(amount, CssUnit.Ex);
				}
			}
			// Anything else, including a number with an unknown unit such as "3vh", is kept as a
			// string.
			return new CssValue(Unquote(text), CssUnit.String);
		}

		private static string Unquote(string text)
		{
			text = text.Trim();
			// Every quote character is removed, not only the outer ones: "'Times New Roman'" gives
			// Times New Roman.
			return text.Replace("\"", "").Replace("'", "");
		}

		/// <summary>
		/// Reads #rgb, #rrggbb, rgb(r,g,b) and colour names.
		/// </summary>
		internal static bool TryParseColor(string text, out Color color)
		{
			color = Color.Empty;
			if (text.StartsWith("#"))
			{
				string hex = text.Substring(1);
				if (hex.Length == 3)
					hex = new string(new char[] { hex[0], hex[0], hex[1], hex[1], hex[2], hex[2] });
				int rgb;
				// Any other length, such as "#ffff", is not a colour.
				if (hex.Length != 6 || !int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
					return false;
				color = Color.FromArgb(rgb >> 16, (rgb >> 8) & 0xff, rgb & 0xff);
				return true;
			}
			if (text.StartsWith("rgb(") && text.EndsWith(")"))
			{
				string[] parts = text.Substring(4, text.Length - 5).Split(',');
				if (parts.Length != 3)
					return false;
				int[] rgb = new int[3];
				for (int i = 0; i < 3; i++)
				{
					string part = parts[i].Trim();
					float amount;
					if (!float.TryParse(part.TrimEnd('%'), NumberStyles.Float, CultureInfo.InvariantCulture, out amount))
						return false;
					// Percent parts are scaled by 2.55, and every part is clamped to 0-255:
					// "rgb(50%,0,300)" gives 127, 0, 255.
					rgb[i] = Math.Max(0, Math.Min(255, (int)(part.EndsWith("%") ? amount * 2.55f : amount)));
				}
				color = Color.FromArgb(rgb[0], rgb[1], rgb[2]);
				return true;
			}
			color = Color.FromName(text);
			// A name that Color.FromName does not know gives a colour that is not a known colour,
			// so the call fails.
			return color.IsKnownColor || text == "transparent";
		}
	}
}

/*
 * Translates between CssValue records and the typed style enums, System.Drawing colours and font
 * point sizes that style objects use. Each From method packs an enum into a CssValue as an
 * identifier code, a bare unit or a number, and the matching To method reads that same code back.
 * Anything it does not recognise falls back to an Inherit-style result. Font sizes are resolved to
 * points, reading the parent style for relative units and throwing ApplicationException when a
 * size cannot be worked out. ApplyFontChanges copies onto a style only the attributes that differ
 * between two fonts.
 */
using Localization;
using System;
using System.Drawing;

namespace App.Styling
{
	internal class CssConverter
	{
		/// <summary>
		/// Only a value whose unit lies in the 80 to 83 range tested by IsAbsoluteLength carries a
		/// stored colour; every other kind, identifiers included, yields Color.Transparent.
		/// </summary>
		public static Color ToColor(CssValue cssColor)
		{
			Color result;
			if (cssColor.IsAbsoluteLength())
			{
				result = cssColor.GetColorValue();
			}
			else if (CssUnit.Ident == cssColor.Kind)
			{
				if (27 == cssColor.GetIntValue())
				{
					result = Color.Transparent;
				}
				else
				{
					result = Color.Transparent;
				}
			}
			else
			{
				result = Color.Transparent;
			}
			return result;
		}

		/// <summary>
		/// Returns Arial when the stored string is null, the whole string when it has no comma, and
		/// otherwise the first entry. A '|' before the comma also splits, so "Times|Serif,Arial"
		/// gives "Times". Nothing is trimmed: "Verdana, Arial" gives "Verdana", but "
		/// Verdana,Arial" keeps its leading space. A value of a non-string kind reads as an empty
		/// string, so it comes back as an empty name rather than Arial.
		/// </summary>
		public static string ToFontFamilyName(CssValue cssFamily)
		{
			string result;
			if (cssFamily.GetStringValue() == null)
			{
				result = "Arial";
			}
			else if (cssFamily.GetStringValue().IndexOf(",") != -1)
			{
				char[] separator = new char[]
				{
					',',
					'|'
				};
				// A count of 2 splits at the first separator only, so array[0] is the first
				// family in the list.
				string[] array = cssFamily.GetStringValue().Split(separator, 2);
				result = array[0];
			}
			else
			{
				result = cssFamily.GetStringValue();
			}
			return result;
		}

		/// <summary>
		/// Resolves a font-size value to points. Inch, centimetre and millimetre sizes go through
		/// twips and Units.TwipsToUnits, points pass through, and pixels are scaled by 0.75, so
		/// 16px gives 12. Em and percent both multiply the parent's FontSize by GetFloatValue, so a
		/// parent at 10 with 1.5em gives 15. Without a parent, and for ex or any unit not listed,
		/// an ApplicationException is thrown.
		/// </summary>
		public static float ToFontSizePoints(CssValue cssFontSize, IStyleBase parentStyle)
		{
			float result;
			switch (cssFontSize.Kind)
			{
			case CssUnit.Ident:
				// Identifier sizes 0 to 8 index a fixed table of point sizes: code 4 gives 18,
				// code 6 gives 36, and codes 7 and 8 give 12 and 10. Any other code throws.
				switch (cssFontSize.GetIntValue())
				{
				case 0:
					result = 7.5f;
					return result;
				case 1:
					result = 10f;
					return result;
				case 2:
					result = 12f;
					return result;
				case 3:
					result = 13.5f;
					return result;
				case 4:
					result = 18f;
					return result;
				case 5:
					result = 24f;
					return result;
				case 6:
					result = 36f;
					return result;
				case 7:
					result = 12f;
					return result;
				case 8:
					result = 10f;
					return result;
				default:
					throw new ApplicationException(ResourceStrings.GetString("CSSException6", "Font-size was specified in an unknown enumerated unit, not enough data to convert value."));
				}
			case CssUnit.Inch:
			{
				float num = Units.InchesToTwips(cssFontSize.GetFloatValue());
				result = Units.TwipsToUnits(num, 1f);
				return result;
			}
			case CssUnit.Centimeter:
			{
				float num = Units.CentimetersToTwips(cssFontSize.GetFloatValue());
				result = Units.TwipsToUnits(num, 1f);
				return result;
			}
			case CssUnit.Millimeter:
			{
				float num = Units.MillimetersToTwips(cssFontSize.GetFloatValue());
				result = Units.TwipsToUnits(num, 1f);
				return result;
			}
			case CssUnit.Point:
				result = cssFontSize.GetFloatValue();
				return result;
			case CssUnit.Em:
				if (parentStyle != null)
				{
					result = parentStyle.FontSize * cssFontSize.GetFloatValue();
					return result;
				}
				throw new ApplicationException(ResourceStrings.GetString("CSSException5", "Size was specified in EM height (relative to parent), not enough data to convert value."));
			case CssUnit.Pixel:
				result = cssFontSize.GetFloatValue() * 0.75f;
				return result;
			case CssUnit.Ex:
				throw new ApplicationException(ResourceStrings.GetString("CSSException7", "Font-size was specified in XHeight, not enough data to convert value."));
			case CssUnit.Percent:
				if (parentStyle != null)
				{
					result = parentStyle.FontSize * cssFontSize.GetFloatValue();
					return result;
				}
				throw new ApplicationException(ResourceStrings.GetString("CSSException8", "Size was specified in Percent, and there's no parent, not enough data to convert value."));
			}
			throw new ApplicationException(ResourceStrings.GetString("CSSException9", "Font-size was specified in an unknown unit, not enough data to convert value."));
		}

		/// <summary>
		/// Normal becomes a bare Normal unit, and italic and oblique become identifiers 1 and 2.
		/// Any other style is stored as Inherit. ToFontStyle reads these same forms back.
		/// </summary>
		public static CssValue FromFontStyle(CssFontStyle fsValue)
		{
			CssFontStyle spacing = fsValue;
			CssValue result;
			if (spacing != CssFontStyle.Normal)
			{
				if (spacing != CssFontStyle.Italic)
				{
					if (spacing != CssFontStyle.Oblique)
					{
						result = new CssValue(CssUnit.Inherit);
					}
					else
					{
						result = new CssValue(2, CssUnit.Ident);
					}
				}
				else
				{
					result = new CssValue(1, CssUnit.Ident);
				}
			}
			else
			{
				result = new CssValue(CssUnit.Normal);
			}
			return result;
		}

		/// <summary>
		/// Also accepts identifier 0 as Normal. An identifier outside 0 to 2, or any kind other
		/// than Normal or Ident, yields Inherit.
		/// </summary>
		public static CssFontStyle ToFontStyle(CssValue cssVal)
		{
			CssFontStyle result;
			if (cssVal.Kind != CssUnit.Normal)
			{
				if (cssVal.Kind != CssUnit.Ident)
				{
					result = CssFontStyle.Inherit;
				}
				else
				{
					switch (cssVal.GetIntValue())
					{
					case 0:
						result = CssFontStyle.Normal;
						return result;
					case 1:
						result = CssFontStyle.Italic;
						return result;
					case 2:
						result = CssFontStyle.Oblique;
						return result;
					default:
						result = CssFontStyle.Inherit;
						return result;
					}
				}
			}
			else
			{
				result = CssFontStyle.Normal;
			}
			return result;
		}

		/// <summary>
		/// Bold is written as identifier 700, while the numbered weights use the Number kind, so
		/// Bold and W700 stay distinct after a round trip through ToFontWeight. Bolder and lighter
		/// become identifiers 1 and -1, and unlisted weights become Inherit.
		/// </summary>
		public static CssValue FromFontWeight(CssFontWeight fwValue)
		{
			switch (fwValue)
			{
			case CssFontWeight.Bold:
				return new CssValue(700, CssUnit.Ident);
			case CssFontWeight.Bolder:
				return new CssValue(1, CssUnit.Ident);
			case CssFontWeight.Inherit:
				return new CssValue(CssUnit.Inherit);
			case CssFontWeight.Lighter:
				return new CssValue(-1, CssUnit.Ident);
			case CssFontWeight.Normal:
				return new CssValue(CssUnit.Normal);
			case CssFontWeight.W100:
				return new CssValue(100, CssUnit.Number);
			case CssFontWeight.W200:
				return new CssValue(200, CssUnit.Number);
			case CssFontWeight.W300:
				return new CssValue(300, CssUnit.Number);
			case CssFontWeight.W400:
				return new CssValue(400, CssUnit.Number);
			case CssFontWeight.W500:
				return new CssValue(500, CssUnit.Number);
			case CssFontWeight.W600:
				return new CssValue(600, CssUnit.Number);
			case CssFontWeight.W700:
				return new CssValue(700, CssUnit.Number);
			case CssFontWeight.W800:
				return new CssValue(800, CssUnit.Number);
			case CssFontWeight.W900:
				return new CssValue(900, CssUnit.Number);
			default:
				return new CssValue(CssUnit.Inherit);
			}
		}

		/// <summary>
		/// Identifier codes and numeric weights are read in separate switches. Identifier 2 or 700
		/// gives Bold and identifier 400 gives Normal, whereas Number 400 gives W400. An unknown
		/// code in either switch, or any kind other than Ident, Number or Normal, gives Inherit.
		/// </summary>
		public static CssFontWeight ToFontWeight(CssValue cssVal)
		{
			switch (cssVal.Kind)
			{
			case CssUnit.Ident:
				switch (cssVal.GetIntValue())
				{
				case 2:
					return CssFontWeight.Bold;
				case 1:
					return CssFontWeight.Bolder;
				case -1:
					return CssFontWeight.Lighter;
				case 400:
					return CssFontWeight.Normal;
				case 700:
					return CssFontWeight.Bold;
				default:
					return CssFontWeight.Inherit;
				}
			case CssUnit.Number:
				switch (cssVal.GetIntValue())
				{
				case 100:
					return CssFontWeight.W100;
				case 200:
					return CssFontWeight.W200;
				case 300:
					return CssFontWeight.W300;
				case 400:
					return CssFontWeight.W400;
				case 500:
					return CssFontWeight.W500;
				case 600:
					return CssFontWeight.W600;
				case 700:
					return CssFontWeight.W700;
				case 800:
					return CssFontWeight.W800;
				case 900:
					return CssFontWeight.W900;
				default:
					return CssFontWeight.Inherit;
				}
			case CssUnit.Normal:
				return CssFontWeight.Normal;
			default:
				return CssFontWeight.Inherit;
			}
		}

		/// <summary>
		/// Gives the same results as ToColor: the stored colour for units 80 to 83, and
		/// Color.Transparent for everything else.
		/// </summary>
		public static Color ToColorOrTransparent(CssValue cssColor)
		{
			Color result;
			if (cssColor.IsAbsoluteLength())
			{
				result = cssColor.GetColorValue();
			}
			else
			{
				result = Color.Transparent;
			}
			return result;
		}

		/// <summary>
		/// Identifier codes 1 to 4 map to left, right, center and justify, matching
		/// FromHorizontalAlign. Codes 6 and 7 are also read, as center and right, though
		/// FromHorizontalAlign never writes them. Unknown codes and non-identifier kinds give
		/// Inherit.
		/// </summary>
		public static CssHorizontalAlign ToHorizontalAlign(CssValue cssAlign)
		{
			if (cssAlign.Kind == CssUnit.Inherit)
			{
				return CssHorizontalAlign.Inherit;
			}
			if (CssUnit.Ident == cssAlign.Kind)
			{
				switch (cssAlign.GetIntValue())
				{
				case 1:
					return CssHorizontalAlign.Left;
				case 2:
					return CssHorizontalAlign.Right;
				case 3:
					return CssHorizontalAlign.Center;
				case 4:
					return CssHorizontalAlign.Justify;
				case 6:
					return CssHorizontalAlign.Center;
				case 7:
					return CssHorizontalAlign.Right;
				default:
					return CssHorizontalAlign.Inherit;
				}
			}
			return CssHorizontalAlign.Inherit;
		}

		public static CssValue FromTextDecoration(CssTextDecoration tdValue)
		{
			CssValue result;
			// Non-empty flags are packed as underline 1, overline 2, line-through 4, blink 8;
			// ToTextDecoration casts the integer straight back to CssTextDecoration, so the round trip holds
			// only if CssTextDecoration uses those same bit values.
			if (tdValue == CssTextDecoration.None)
			{
				// None is stored as identifier 0 rather than as the None unit, so ToTextDecoration
				// reads it back through the integer cast as (CssTextDecoration)0.
				result = new CssValue(0, CssUnit.Ident);
			}
			else if (tdValue == CssTextDecoration.Inherit)
			{
				result = new CssValue(CssUnit.Inherit);
			}
			else
			{
				int num = 0;
				if ((tdValue & CssTextDecoration.Blink) != CssTextDecoration.None)
				{
					num |= 8;
				}
				if ((tdValue & CssTextDecoration.LineThrough) != CssTextDecoration.None)
				{
					num |= 4;
				}
				if ((tdValue & CssTextDecoration.Overline) != CssTextDecoration.None)
				{
					num |= 2;
				}
				if ((tdValue & CssTextDecoration.Underline) != CssTextDecoration.None)
				{
					num |= 1;
				}
				result = new CssValue(num, CssUnit.Ident);
			}
			return result;
		}

		/// <summary>
		/// Only the None unit is handled separately. Every other kind is cast from GetIntValue,
		/// which returns 0 for kinds other than Number and Ident, so an Inherit or float value is
		/// read as (CssTextDecoration)0.
		/// </summary>
		public static CssTextDecoration ToTextDecoration(CssValue cssTD)
		{
			CssTextDecoration result;
			if (CssUnit.None == cssTD.Kind)
			{
				result = CssTextDecoration.None;
			}
			else
			{
				result = (CssTextDecoration)cssTD.GetIntValue();
			}
			return result;
		}

		public static CssValue FromHorizontalAlign(CssHorizontalAlign taValue)
		{
			switch (taValue)
			{
			case CssHorizontalAlign.Center:
				return new CssValue(3, CssUnit.Ident);
			case CssHorizontalAlign.Inherit:
				return new CssValue(CssUnit.Inherit);
			case CssHorizontalAlign.Justify:
				return new CssValue(4, CssUnit.Ident);
			case CssHorizontalAlign.Left:
				return new CssValue(1, CssUnit.Ident);
			case CssHorizontalAlign.Right:
				return new CssValue(2, CssUnit.Ident);
			default:
				return new CssValue(CssUnit.Inherit);
			}
		}

		/// <summary>
		/// Vertical alignments use identifier codes 10 to 17, which ToVerticalAlign maps back one
		/// to one; Middle is 15 and Bottom is 16, for instance.
		/// </summary>
		public static CssValue FromVerticalAlign(CssVerticalAlign vaValue)
		{
			switch (vaValue)
			{
			case CssVerticalAlign.Baseline:
				return new CssValue(10, CssUnit.Ident);
			case CssVerticalAlign.TextBottom:
				return new CssValue(17, CssUnit.Ident);
			case CssVerticalAlign.Inherit:
				return new CssValue(CssUnit.Inherit);
			case CssVerticalAlign.Middle:
				return new CssValue(15, CssUnit.Ident);
			case CssVerticalAlign.Sub:
				return new CssValue(11, CssUnit.Ident);
			case CssVerticalAlign.Super:
				return new CssValue(12, CssUnit.Ident);
			case CssVerticalAlign.Bottom:
				return new CssValue(16, CssUnit.Ident);
			case CssVerticalAlign.TextTop:
				return new CssValue(14, CssUnit.Ident);
			case CssVerticalAlign.Top:
				return new CssValue(13, CssUnit.Ident);
			default:
				return new CssValue(CssUnit.Inherit);
			}
		}

		/// <summary>
		/// Any identifier outside 10 to 17, and any non-identifier kind, falls past the switch to
		/// Inherit.
		/// </summary>
		public static CssVerticalAlign ToVerticalAlign(CssValue cssVAlign)
		{
			CssVerticalAlign result;
			if (CssUnit.Ident == cssVAlign.Kind)
			{
				switch (cssVAlign.GetIntValue())
				{
				case 10:
					result = CssVerticalAlign.Baseline;
					return result;
				case 11:
					result = CssVerticalAlign.Sub;
					return result;
				case 12:
					result = CssVerticalAlign.Super;
					return result;
				case 13:
					result = CssVerticalAlign.Top;
					return result;
				case 14:
					result = CssVerticalAlign.TextTop;
					return result;
				case 15:
					result = CssVerticalAlign.Middle;
					return result;
				case 17:
					result = CssVerticalAlign.TextBottom;
					return result;
				case 16:
					result = CssVerticalAlign.Bottom;
					return result;
				}
			}
			result = CssVerticalAlign.Inherit;
			return result;
		}

		/// <summary>
		/// Normal is stored as the Normal unit, pre as identifier 1 and nowrap as identifier 2.
		/// Inherit and any unlisted value both become the Inherit unit.
		/// </summary>
		public static CssValue FromWhiteSpace(CssWhiteSpace wsValue)
		{
			CssWhiteSpace direction = wsValue;
			CssValue result;
			if (direction != CssWhiteSpace.Inherit)
			{
				if (direction != CssWhiteSpace.Normal)
				{
					if (direction != CssWhiteSpace.Nowrap)
					{
						if (direction != CssWhiteSpace.Pre)
						{
							result = new CssValue(CssUnit.Inherit);
						}
						else
						{
							result = new CssValue(1, CssUnit.Ident);
						}
					}
					else
					{
						result = new CssValue(2, CssUnit.Ident);
					}
				}
				else
				{
					result = new CssValue(CssUnit.Normal);
				}
			}
			else
			{
				result = new CssValue(CssUnit.Inherit);
			}
			return result;
		}

		/// <summary>
		/// Writes to the rule only the attributes that differ between the two fonts, so anything
		/// the fonts share keeps whatever the rule already held. Bold and italic set FontWeight and
		/// FontStyle to Bold or Italic, or back to Normal. A size change copies SizeInPoints.
		/// Strikeout and underline each change only their own TextDecoration bit, leaving the other
		/// decoration bits as they were.
		/// </summary>
		public static void ApplyFontChanges(IStyleBase rule, Font oldFont, Font newFont)
		{
			if (oldFont.Bold != newFont.Bold)
			{
				if (newFont.Bold)
				{
					rule.FontWeight = CssFontWeight.Bold;
				}
				else
				{
					rule.FontWeight = CssFontWeight.Normal;
				}
			}
			if (oldFont.Italic != newFont.Italic)
			{
				if (newFont.Italic)
				{
					rule.FontStyle = CssFontStyle.Italic;
				}
				else
				{
					rule.FontStyle = CssFontStyle.Normal;
				}
			}
			if (oldFont.SizeInPoints != newFont.SizeInPoints)
			{
				rule.FontSize = newFont.SizeInPoints;
			}
			if (oldFont.Strikeout != newFont.Strikeout)
			{
				if (newFont.Strikeout)
				{
					rule.TextDecoration |= CssTextDecoration.LineThrough;
				}
				else
				{
					rule.TextDecoration ^= CssTextDecoration.LineThrough;
				}
			}
			if (oldFont.Underline != newFont.Underline)
			{
				if (newFont.Underline)
				{
					rule.TextDecoration |= CssTextDecoration.Underline;
				}
				else
				{
					rule.TextDecoration ^= CssTextDecoration.Underline;
				}
			}
			if (oldFont.FontFamily.Name != newFont.FontFamily.Name)
			{
				rule.FontFamily = newFont.FontFamily.Name;
			}
			// The font's GDI character-set number is written to FontName as decimal text, so 0
			// becomes "0".
			if (oldFont.GdiCharSet != newFont.GdiCharSet)
			{
				rule.FontName = newFont.GdiCharSet.ToString();
			}
		}

		/// <summary>
		/// An identifier other than 1 or 2 returns nothing inside the first block and then fails
		/// the Normal check, so it yields Inherit, as does any kind other than Ident or Normal.
		/// </summary>
		public static CssWhiteSpace ToWhiteSpace(CssValue cssWhiteSpace)
		{
			if (CssUnit.Ident == cssWhiteSpace.Kind)
			{
				int result = cssWhiteSpace.GetIntValue();
				if (result != 1)
				{
					if (result == 2)
					{
						return CssWhiteSpace.Nowrap;
					}
				}
				else
				{
					return CssWhiteSpace.Pre;
				}
			}
			if (CssUnit.Normal == cssWhiteSpace.Kind)
			{
				return CssWhiteSpace.Normal;
			}
			return CssWhiteSpace.Inherit;
		}
	}
}

/*
 * Supplies the property grid with a drop-down of color palettes and turns typed palette names back
 * into enum values. The list is built once per converter from every ColorPalette value except None
 * and Iceburg, and that same list is returned each time standard values are requested.
 */
using System;
using System.ComponentModel;
using System.Collections;

namespace DataDynamics.ActiveReports.Chart
{
	public class ColorPaletteTypeConverter : TypeConverter
	{
		private ArrayList m_palettes;

		public ColorPaletteTypeConverter()
		{
			m_palettes = new ArrayList();
			ColorPalette[] palettes = (ColorPalette[]) Enum.GetValues(typeof(ColorPalette));
			foreach (ColorPalette p in palettes)
			{
				switch (p)
				{
					// Only None and Iceburg are left out of the drop-down; ConvertFrom still
					// accepts their names.
					case ColorPalette.None:
					case ColorPalette.Iceburg:
						continue;
					default:
						m_palettes.Add(p);
						break;

				}
			}
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			TypeConverter.StandardValuesCollection c = new TypeConverter.StandardValuesCollection(m_palettes);
			return c;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
					return true;
			}
			return base.CanConvertFrom (context,sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value.GetType() == typeof(string))
			{
				// Enum.Parse here is case-sensitive and throws ArgumentException for a name that
				// is not a ColorPalette member.
				ColorPalette palette = (ColorPalette) Enum.Parse(typeof(ColorPalette),(string) value);
				return palette;
			}
			return base.ConvertFrom (context, culture, value);
		}
	}
}

/*
 * Converts a float between its stored inch value and text in the ruler units set in
 * DesignerSettings. When the ruler is metric, it divides typed text by 2.54 and multiplies by 2.54
 * for display, so the stored number always stays in inches.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace DataDynamics.ActiveReports.Design
{
	internal class FloatTypeConverter : TypeConverter
	{
		public FloatTypeConverter()
		{
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// float.Parse throws on text it cannot read, so invalid input raises an exception.
				float result = float.Parse((string)value, culture);
				if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
				{
					// Typed centimetres become inches: "5.08" gives 5.08 / 2.54 = 2.0.
					result /= 2.54f;
				}
				return result;
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object val, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException(Resources.DesignerSettings.GetString("UnitConverterArgumentError", "destinationType"));
			}

			if (destinationType == typeof(string) && val is float)
			{
				float f = (float)val;
				if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric)
				{
					// The stored 2.0 inches shows as "5.08"; metric text keeps at most two
					// decimals.
					return string.Format("{0:0.##}", f * 2.54f);
				}
				// Inches keep up to three decimals, so 1.23456 shows as "1.235".
				return string.Format("{0:0.###}", f);
			}

			return base.ConvertTo(context, culture, val, destinationType);
		}
	}
}

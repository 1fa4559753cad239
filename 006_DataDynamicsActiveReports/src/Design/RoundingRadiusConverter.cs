/*
 * Turns a rounding radius typed as a percentage into a float from 0 to 100, and turns it back into
 * text with a percent sign. Both directions throw for values outside that range, with a message
 * taken from the designer resources. CanConvertTo reports InstanceDescriptor support, but
 * ConvertTo itself handles only float to string and passes everything else to the base converter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Converts a rounding radius between a float value and a percentage string.
	/// </summary>
	public class RoundingRadiusConverter : TypeConverter
	{
		public RoundingRadiusConverter()
		{
		}
		/// <summary>
		/// CanConvertFrom
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context,  Type sourceType) 
		{
			if (sourceType == typeof(string)) 
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}
		/// <summary>
		/// CanConvertTo
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context,  Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor)) 
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}
		/// <summary>
		/// ConvertFrom
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Blank or whitespace-only text gives null. Otherwise the text is trimmed and cut at
			// the first percent sign: "25.5%" parses to 25.5, and "30%abc" parses to 30.
			if (value is string) 
			{
				string val = value as string;
				val = val.Trim();
				if (val.Length == 0)
				{
					return null;
				}
				int indexOfPercent = val.IndexOf("%");
				if (indexOfPercent != -1)
				{
					val = val.Substring(0, indexOfPercent);
				}
				float ret = Convert.ToSingle(val, culture);
				// The range check runs after parsing. "150%" throws with 150 in the message, while
				// 0 and 100 themselves pass.
				if (ret > 100 || ret < 0) 
				{
					throw new Exception(
						string.Format(
						Resources.DesignerSettings.GetString("RoundingRadiusOutOfRange", "RoundingRadius out of range.  Valid values are between 0% and 100%.  Actual value was {0}%."), 
						ret));
				}
				return ret;
			}
			return base.ConvertFrom(context, culture, value);
		}
		/// <summary>
		///  ConvertTo
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object val, Type destinationType)
		{
			if (destinationType == null) 
			{
				throw new ArgumentNullException(Resources.DesignerSettings.GetString("FloatTypeConverterArgumentError", "destinationType"));
			}

			if (destinationType == typeof(string) && val is float) 
			{
				// Format in the given culture.
				float  flt = (float) val;
				// The range is checked again on output, so a stored 120 throws here instead of
				// being shown.
				if (flt > 100 || flt < 0) 
				{
					throw new Exception(
						string.Format(
						Resources.DesignerSettings.GetString("RoundingRadiusOutOfRange", "RoundingRadius out of range.  Valid values are between 0% and 100%.  Actual value was {0}%."), 
						flt));
				}
				// Formats with the given culture and up to two decimals, so 12.5 shows as "12.5%"
				// and 40 shows as "40%".
				return string.Format(culture, "{0:0.##}%", flt);
			}
			return base.ConvertTo(context, culture, val, destinationType);
		}
	}
}

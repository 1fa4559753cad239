using System;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Summary description for LanguageConverter.
	/// </summary>
	public class LanguageConverter : TypeConverter
	{
		/// <summary>
		/// The designer only needs parameterless construction; all behaviour is in the overrides
		/// below.
		/// </summary>
		public LanguageConverter()
		{
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom (context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;
			return base.CanConvertTo (context, destinationType);
		}

		/// <summary>
		/// Empty text becomes null so a cleared grid entry stores no language. Non-string input
		/// goes to the base converter, which throws for types it cannot convert.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object val)
		{
			if (val == null)
				return null;
			if ((val is string) == false)
				return base.ConvertFrom (context, culture, val);
			if (((string)val).Length == 0)
				return null;
			return val;
		}

		/// <summary>
		/// Null shows as an empty string. Any other value is passed through unchanged rather than
		/// formatted.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object val, Type destinationType)
		{
			if (destinationType != typeof(string))
				return base.ConvertTo (context, culture, val, destinationType);
			return (val == null) ? string.Empty : val;
		}

		/// <summary>
		/// Returns whether this object supports a standard set of values
		/// that can be picked from a list, using the specified context.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returns a collection of standard values for the data type this type converter is designed for
		/// when provided with a format context.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override StandardValuesCollection GetStandardValues (ITypeDescriptorContext context)
		{
			// Only one choice is listed. GetStandardValuesExclusive is not overridden, so the grid
			// still accepts typed text outside this list.
			return new StandardValuesCollection (new string[] { "C#" });
		}
	}
}

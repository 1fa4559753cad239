using System;
using System.ComponentModel;
using System.Globalization;

namespace DataDynamics.ActiveReports.Options
{
	/// <summary>
	/// Base of the barcode option converters: an option object shows in the property grid as its
	/// short text form (its ToString) and expands into its properties.
	/// </summary>
	public class TypeConverterBase : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null)
			{
				return value.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}

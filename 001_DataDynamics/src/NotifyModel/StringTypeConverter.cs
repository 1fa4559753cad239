/*
 * Type converter that reports string as a source and target type and claims property support,
 * turning values into text through ToString.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace NotifyModel
{
	internal class StringTypeConverter : TypeConverter
	{
		public StringTypeConverter()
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
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// Context and culture are ignored; the text is whatever the value's ToString
				// returns, and a null value throws here.
				return value.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Returns true for every context; GetProperties is not overridden in this class.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}

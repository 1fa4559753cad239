using System;
using System.ComponentModel;
using System.Globalization;
using NotifyModel;

namespace GrapeCity.DD.BarCode.Options.Code49
{
	/// <summary>
	/// Shows the engine's Code 49 options as their "Group=n" text and reads that text back.
	/// </summary>
	internal class Code49Convert : StringTypeConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				return new global::Options.Code49Options((string)value);
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}

/*
 * Converts a length between the float stored on a property, which is in inches, and the text shown
 * in a property grid. The text is in centimetres when the designer's ruler units are metric and in
 * inches otherwise. Parsing divides by 2.54 and formatting multiplies by 2.54, so a round trip
 * keeps the stored inch value.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DataDynamics.ActiveReports.Design
{
    /// <summary>
    /// Converts a float value between metric and english units.
    /// </summary>
    internal class LengthUnitConverter : TypeConverter
    {
        /// <summary>
        /// LengthUnitConverter
        /// </summary>
        public LengthUnitConverter()
        {
        }
        /// <summary>
        /// CanConvertFrom
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
        {
            // Only strings get special handling on input; every other source type is left to the
            // base converter.
            if (sourceType == typeof(string)) 
            {
                return true;
            }
			return base.CanConvertFrom (context, sourceType);
        }
		/// <summary>
		///  CanConvertTo
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return base.CanConvertTo (context, destinationType);
		}
        /// <summary>
        /// ConvertFrom
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture,object value)
        {
            if (value is string) 
            {
                // Parsing uses the supplied culture; in metric mode the text "5.08" becomes 2.0
                // inches.
                float ret = Convert.ToSingle(value, culture);
                if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric) 
                {
                    ret /= 2.54f;
                }
                return ret;
            }
			return base.ConvertFrom (context, culture, value);
        }
        /// <summary>
        /// ConvertTo
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,CultureInfo culture,object val,Type destinationType)
		{
			// The message is looked up in the designer resources, with "destinationType" as the
			// fallback text.
			if (destinationType == null) 
			{
				throw new ArgumentNullException(Resources.DesignerSettings.GetString("UnitConverterArgumentError", "destinationType"));
			}

			// Only float values get unit-aware text, and everything else goes to the base
			// converter. Metric shows up to two decimals and inches up to three, so 1.0 shows as
			// "2.54" in metric and as "1" otherwise.
			if (destinationType == typeof(string) && val is float) 
			{
				// Format in the current culture.
				float  flt = (float) val;
				if (Resources.DesignerSettings.RulerUnits == MeasurementUnits.Metric) 
				{
					return String.Format("{0:0.##}", flt * 2.54f);
				}
				return String.Format("{0:0.###}", flt);
			}
			return base.ConvertTo (context, culture, val, destinationType);
		}
    }
}

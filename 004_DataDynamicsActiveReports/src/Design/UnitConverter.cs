/*
 * Converts the measurements of the designer's geometry types between stored inches and grid text.
 * UnitConverter handles one coordinate or dimension at a time and learns the unit from the
 * useMetrics flag of the ControlLocation or ControlSize found in context.Instance.
 * ControlLocationConverter handles a whole location: it parses "x, y" text through
 * DesignSurface.TryParseSize and formats both values with the culture's list separator and unit.
 * It also exposes X and Y as sub-properties, rebuilds instances from them, and describes a
 * location as a constructor call for code serialization.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Globalization;  
using System.ComponentModel; 
using System.ComponentModel.Design.Serialization;
using Microsoft.Win32; 

using System.Drawing;

using DataDynamics.ActiveReports.Design.InternalC;
using Resources;


namespace DataDynamics.ActiveReports.Design
{
	using Localizer = global::Resources.Localizer;
    /// <summary>
    /// Per-value converter named on ControlLocation.X/Y and ControlSize.Width/Height; it needs a
    /// context whose Instance is the owning object to know the unit.
    /// </summary>
    public class UnitConverter : TypeConverter
    {
        #region Constructor

        public UnitConverter()
        {
        }

        #endregion

        #region Methods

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
            if (destinationType == typeof(float))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Text is parsed with float.Parse in the current culture, so a unit suffix is not
                // accepted here. With metric units the number is taken as centimetres, so "2.54"
                // becomes 1.0 inch.
                float newValue = float.Parse((string)value);
                if(context.Instance is ControlLocation)
                {
                    if(((ControlLocation)(context.Instance)).useMetrics)
                        newValue /= 2.54f;
                }
                else if(context.Instance is ControlSize)
                {
                    if (((ControlSize)(context.Instance)).useMetrics)
                        newValue /= 2.54f;
                }
                // For an instance of any other type, the parsed number is returned unchanged.
                return newValue;
            }
            return base.ConvertFrom(context, culture, value);
        }
        
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object val, System.Type destinationType) 
        {
            if (destinationType == null) 
            {
                throw new ArgumentNullException(Localizer.GetString("UnitConverterArgumentError", "destinationType"));
            }

            if(destinationType == typeof(string) && val is float)
            {
                // Metric display multiplies by 2.54 and keeps two decimals, so 1 inch shows as
                // "2.54"; inch display keeps three, so 0.12345 shows as "0.123".
                if(context.Instance is ControlLocation)
                {
                    if(((ControlLocation)(context.Instance)).useMetrics)
                        return string.Format("{0:0.##}", ((float)val * 2.54));
                }
                else if(context.Instance is ControlSize)
                {
                    if (((ControlSize)(context.Instance)).useMetrics)
                        return string.Format("{0:0.##}", ((float)val * 2.54));
                }

                return string.Format("{0:0.###}",(float)val);

            }
            // Any other destination type, or a value that is not a float, yields null rather than
            // a base conversion.
            return null;
        }

        #endregion    
    }
    
    /// <summary>
    /// Whole-location counterpart of ControlSizeConverter, working on X and Y in place of Width and
    /// Height.
    /// </summary>
    internal class ControlLocationConverter : TypeConverter
    {
        /// <summary>
        /// Comes from the location descriptor's metric setting; it picks the text unit and the flag
        /// of locations created here.
        /// </summary>
        private bool m_bUseMetrics = false;
        public ControlLocationConverter()
        {
            m_bUseMetrics = false;
        }

        public ControlLocationConverter(bool bUseMetrics)
        {
            m_bUseMetrics = bUseMetrics;
        }

        #region Methods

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
            if (destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            float newValue;
            float newValue2;
            // Text parsing is delegated to DesignSurface.TryParseSize with this converter's flag;
            // on failure, or for non-string input, the base converter takes over and throws
            // NotSupportedException.
            if (value is string && DesignSurface.TryParseSize((string)value, out newValue, out newValue2, m_bUseMetrics))
            {
                return(new ControlLocation(newValue, newValue2,m_bUseMetrics));
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object val, Type destinationType) 
        {
            if (destinationType == null) 
            {
                throw new ArgumentNullException(Localizer.GetString("UnitConverterArgumentError", "destinationType"));
            }

            if(destinationType == typeof(string) && val is ControlLocation)
            {
                ControlLocation pt = (ControlLocation)val;
                if (culture == null)
                {
                    culture = CultureInfo.CurrentCulture;
                }
                
                // A null culture falls back to the current one; with en-US, X 1 and Y 2.5 inches,
                // the inch form is "1, 2.5 in".
                string sep = culture.TextInfo.ListSeparator + " ";
                if(m_bUseMetrics)
                        return string.Format("{0:0.##}{2}{1:0.##} cm", ActiveReport.InchToCm(((ControlLocation)val).X), ActiveReport.InchToCm(((ControlLocation)val).Y), sep);
                return string.Format("{0:0.###}{2}{1:0.###} in", ((ControlLocation)val).X, ((ControlLocation)val).Y, sep);
            }

            if(destinationType == typeof(InstanceDescriptor) && val is ControlLocation)
            {
                ControlLocation pt = (ControlLocation)val;
                // The (float, float, bool) constructor lets serialized code recreate the point
                // with the instance's own metric flag; if it is not found, the base converter is
                // used.
                ConstructorInfo info = typeof(ControlLocation).GetConstructor(new Type[] { typeof(float), typeof(float), typeof(bool)});
                if(info != null)
                {
                    object[] objs = new object[3];
                    objs[0] = pt.X;
                    objs[1] = pt.Y;
                    objs[2] = pt.useMetrics;
                    return(new InstanceDescriptor(info, objs));
                }
            }
            return base.ConvertTo(context, culture, val, destinationType);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext aContext)
        {
            return(true);
        }
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Runs after an X or Y sub-property edit. Both entries must be boxed floats, and the new
        /// location takes this converter's flag, not the old instance's.
        /// </summary>
        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            return new ControlLocation((float)propertyValues["X"], (float)propertyValues["Y"], m_bUseMetrics);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(ControlLocation), attributes);
            // Keeps X above Y in the grid.
            return props.Sort(new string[]{"X", "Y"});
        }

        #endregion
    }

}

/*
 * Lets the property grid show and edit single float measurements, stored in inches, as either inch
 * or centimetre text. MeasurementPropertyDescriptor wraps a float property, hands out a
 * MeasurementConverter with its metric flag, and forwards parsed values to the wrapped descriptor.
 * Typing "2.54 cm" is parsed to 1.0 by ConvertFrom, stored through SetValue, and shown again by
 * ConvertTo in the unit the flag chooses.
 */
using System;
using System.Resources;
using System.Globalization;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Design
{
    public class MeasurementConverter : System.ComponentModel.TypeConverter
    {
        #region Fields

        /// <summary>
        /// Decides how text without a unit is read and how values are shown; an explicit suffix
        /// such as "cm" or "in" overrides it on input.
        /// </summary>
        private bool m_bUseMetricUnits;

        #endregion

        #region Constructor

        public MeasurementConverter(bool bUseMetricUnits)
        {
            m_bUseMetricUnits = bUseMetricUnits;
        }

        #endregion

        #region Methods

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(System.String) || sourceType == typeof(System.Single))
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, 
            System.Type destinationType)
        {
            if(destinationType == typeof(System.String) || destinationType == typeof(System.Single))
        		{
        			return true;
        		}
        		else
        		{
        			return base.CanConvertTo(context, destinationType);
        		}
        }

        public override object ConvertFrom(ITypeDescriptorContext context, 
            CultureInfo culture, object val)
        {
            // null passes through unchanged.
            if(val == null)
            {
                return val;
            }
            if(val is string)
            {
                string sVal = (string)val;
                // Suffixes are matched case-sensitively at the end of the text, then cut at their
                // first occurrence. float.Parse uses the current culture, accepts surrounding
                // spaces such as in "3 in", and throws FormatException on any other leftover text.
                if(sVal.EndsWith("cm"))
                {
                    sVal = sVal.Substring(0, sVal.IndexOf("cm"));
                    float fResult = float.Parse(sVal);
                    // Centimetres become inches: "5.08cm" gives 2.0.
                    return (fResult / 2.54f);
                }
                else if (sVal.EndsWith("in"))
                {
                    sVal = sVal.Substring(0, sVal.IndexOf("in"));
                    float fResult = float.Parse(sVal);
                    return (fResult);
                }else if(sVal.EndsWith("inch"))
                {
                    // "inch" and "inches" do not end in "in", so they need their own branches.
                    sVal = sVal.Substring(0, sVal.IndexOf("inch"));
                    float fResult = float.Parse(sVal);
                    return (fResult);
                }else if (sVal.EndsWith("inches"))
                {
                    sVal = sVal.Substring(0, sVal.IndexOf("inches"));
                    float fResult = float.Parse(sVal);
                    return (fResult);
                }
                else
                {
                    // A bare number is taken in the display unit; with metric units "5" becomes
                    // about 1.969 inches.
                    float fResult = float.Parse(sVal);
                    if (m_bUseMetricUnits)
                        return (fResult / 2.54f);
                    return (fResult);
                }
            }
            return base.ConvertFrom(context, culture, val);
        }

        public override object ConvertTo(ITypeDescriptorContext context,
            CultureInfo culture, object val, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The value must be a boxed float. Metric text goes through ActiveReport.InchToCm
                // with up to two decimals, and inch text keeps up to three, so 1.23456 gives
                // "1.235 in".
                if (m_bUseMetricUnits)
                    return string.Format("{0:0.##} cm", ActiveReport.InchToCm((float)val));
                return string.Format("{0:0.###} in", (float)val);
            }
            return base.ConvertTo(context, culture, val, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // No drop-down of standard values is offered.
            return(false);
        }

        #endregion
    }

    /// <summary>
    /// Stands in for a float property in the grid, keeping its own cached value and writing every
    /// change through the wrapped descriptor.
    /// </summary>
    internal class MeasurementPropertyDescriptor : PropertyDescriptor
    {
        #region Fields

        private float m_value;
        private bool m_bUseMetricUnits;
        private object m_TargetObject;
        private PropertyDescriptor m_targetPropertyDescriptor;

        #endregion

        #region Constructor

        public MeasurementPropertyDescriptor(PropertyDescriptor targetPropDesc,
            object targetObject, float val, string name, System.Attribute[] newAttributes, bool bUseMetricUnits) 
            : base(name, newAttributes)
        {
            m_value = val;
            m_TargetObject = targetObject;
            m_targetPropertyDescriptor = targetPropDesc;
            m_bUseMetricUnits = bUseMetricUnits;
        }

        #endregion

        #region Methods
        public override bool CanResetValue(object component) 
        {
            return true;
        }

        /// <summary>
        /// Reset caches 0 and writes it through the wrapped descriptor.
        /// </summary>
        public override void ResetValue(object component)
        {
            m_value = 0.0f;
            m_targetPropertyDescriptor.SetValue(component, m_value);
        }

        /// <summary>
        /// Non-float input, including null, leaves the cached value as is, and that cached value is
        /// still written to the target.
        /// </summary>
        public override void SetValue( object component, object val)
        {
           if(val is float)
            {
                m_value = ((float)val);
            }
            m_targetPropertyDescriptor.SetValue(component, (float)m_value);
        }

        public override object GetValue(object component) 
        {
            return m_value;
        }

        /// <summary>
        /// A fresh converter is created on each read, carrying the metric flag.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                return new MeasurementConverter(m_bUseMetricUnits);
            }
        }

        public override System.Type ComponentType
        {
            get
            {
                return m_TargetObject.GetType();
            }
        }

        public override Type PropertyType
        {
            get
            {
                return typeof(float);
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Always true, since CanResetValue always returns true.
        /// </summary>
        public override bool ShouldSerializeValue(object obj)
        {
            return CanResetValue(obj);
        }
        #endregion
    }
}

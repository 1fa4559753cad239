/*
 * Presents a control's location in the property grid as an editable ControlLocation and writes
 * edits back to the control as a PointF. The file also supplies the converter that turns
 * ControlSize values into text and into constructor calls for serialization. The descriptor keeps
 * its own cached ControlLocation, and the grid reads it through GetValue. The grid formats and
 * parses that value with the ControlLocationConverter returned by Converter, and each edit lands
 * in SetValue, which refreshes the cache and pushes a PointF to the control. The metric flag given
 * to the descriptor is passed into every converter it creates, so it decides whether text is read
 * and shown in centimetres or inches.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using DataDynamics.ActiveReports.Design.InternalC;
using Resources;

namespace DataDynamics.ActiveReports.Design 
{
	using Localizer = global::Resources.Localizer;
    internal class ControlLocationPropertyDescriptor : PropertyDescriptor
    {
        #region MyRegion
        /// <summary>
        /// Cached value shown in the grid; GetValue returns it as is, and nothing in this class
        /// rereads it from the control after construction, so only SetValue and ResetValue change
        /// it.
        /// </summary>
        private ControlLocation m_value;
        /// <summary>
        /// Passed into every ControlLocationConverter that Converter creates, and into the
        /// ControlLocation built when SetValue receives a PointF.
        /// </summary>
        private bool m_bUseMetricUnits;
        private object m_TargetObject;
        /// <summary>
        /// Descriptor of the real PointF property; used by ResetValue, and by SetValue when the
        /// component is not an ARControl.
        /// </summary>
        private PropertyDescriptor m_targetPropertyDescriptor;
        #endregion

        #region Constructor
        public ControlLocationPropertyDescriptor(PropertyDescriptor targetPropDesc, 
            object targetObject, ControlLocation val, string name, 
            System.Attribute[] newAttributes, bool bUseMetricUnits)
            :base(name, newAttributes)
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
        /// Zeroes the cached ControlLocation in place, which also changes the instance handed to
        /// the constructor because ControlLocation is a class. It then writes the origin through
        /// the target descriptor, even for an ARControl, unlike SetValue.
        /// </summary>
        public override void ResetValue(object component)
        {
            m_value.X = 0.0f;
            m_value.Y = 0.0f;
            
            m_targetPropertyDescriptor.SetValue(component, new PointF(0.0f, 0.0f));
        }

        public override void SetValue( object component, object val)
        {
            // A PointF is wrapped with this descriptor's metric flag, and a ControlLocation is
            // stored as given, keeping its own flag. Any other value, including null, leaves the
            // cache unchanged, and the cached point is still written back.
            if(val is PointF)
            {
                m_value = new ControlLocation(((PointF)val).X, ((PointF)val).Y, m_bUseMetricUnits);
            }
            else if(val is ControlLocation)
            {
                m_value = (ControlLocation)val;
            }
            // Set back the property
            PointF newPoint = new PointF(m_value.X, m_value.Y);
            // ARControl components get Location assigned directly; anything else is set through
            // the wrapped descriptor.
            if(component is ARControl)
                ((ARControl)component).Location = newPoint;
            else
                m_targetPropertyDescriptor.SetValue(component, newPoint);
        }

        public override object GetValue(object component) 
        {
            return m_value;
        }
        
        /// <summary>
        /// A new converter is created on each read and carries the metric flag, so the grid shows
        /// either the inch form such as "1, 2 in" or the centimetre form.
        /// </summary>
        public override TypeConverter Converter
        {
            get 
            {
                return new ControlLocationConverter(m_bUseMetricUnits);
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
                return typeof(ControlLocation);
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
        /// CanResetValue always returns true, so the value is always reported as needing
        /// serialization.
        /// </summary>
        public override bool ShouldSerializeValue(object obj)
        {
            return CanResetValue(obj);
        }
        #endregion
    }

    /// <summary>
    /// Converts ControlSize to and from the "width, height unit" text in the grid, exposes Width
    /// and Height as sub-properties, and turns a ControlSize into an InstanceDescriptor for code
    /// serialization.
    /// </summary>
    internal class ControlSizeConverter : TypeConverter
    {
        private bool m_bUseMetrics = false;
        public ControlSizeConverter() 
        {
            m_bUseMetrics = false;
        }

        public ControlSizeConverter(bool bUseMetrics) 
        {
            m_bUseMetrics = bUseMetrics;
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
            // Parsing is delegated to DesignSurface.TryParseSize with this converter's unit flag;
            // when that fails, or the value is not a string, the base TypeConverter handles it and
            // throws NotSupportedException.
            if (value is string && DesignSurface.TryParseSize((string)value, out newValue, out newValue2, m_bUseMetrics))
            {
                return(new ControlSize(newValue, newValue2,m_bUseMetrics));
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object val, Type destinationType) 
        {
            if (destinationType == null) 
            {
                throw new ArgumentNullException(Localizer.GetString("UnitConverterArgumentError", "destinationType"));
            }

            if(destinationType == typeof(string) && val is ControlSize)
            {
                ControlSize size = (ControlSize)val;
                // A missing culture falls back to the current culture, whose list separator plus a
                // space joins the two numbers.
                if (culture == null)
                {
                    culture = CultureInfo.CurrentCulture;
                }
                
                string sep = culture.TextInfo.ListSeparator + " ";
                // Values are held in inches. Metric output converts each one through
                // ActiveReport.InchToCm and keeps at most two decimals, while inch output keeps
                // three; Width 1.5 and Height 0.25 in en-US give "1.5, 0.25 in".
                if(m_bUseMetrics)
                    return string.Format("{0:0.##}{2}{1:0.##} cm", ActiveReport.InchToCm(((ControlSize)val).Width), ActiveReport.InchToCm(((ControlSize)val).Height), sep);
                return string.Format("{0:0.###}{2}{1:0.###} in", ((ControlSize)val).Width, ((ControlSize)val).Height, sep);
            }

            if(destinationType == typeof(InstanceDescriptor) && val is ControlSize)
            {
                ControlSize size = (ControlSize)val;
                // Looks up the public (float, float, bool) constructor so the serializer can emit
                // a call that restores width, height and the instance's own metric flag; if the
                // lookup fails, control falls through to the base converter.
                ConstructorInfo info = typeof(ControlSize).GetConstructor(new Type[] { typeof(float), typeof(float), typeof(bool)});
                if(info != null)
                {
                    object[] objs = new object[3];
                    objs[0] = size.Width;
                    objs[1] = size.Height;
                    objs[2] = size.useMetrics;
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
        /// Called when a Width or Height sub-property is edited. Both dictionary entries must be
        /// boxed floats, and the rebuilt ControlSize takes the converter's metric flag rather than
        /// the old instance's.
        /// </summary>
        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            return new ControlSize((float)propertyValues["Width"], (float)propertyValues["Height"], m_bUseMetrics);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            // Sorting by this name list fixes the sub-property order to Width, then Height.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(ControlSize), attributes);
            return props.Sort(new string[]{"Width", "Height"});
        }
    }
}

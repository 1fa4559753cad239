/*
 * Presents a control's size in the property grid as an editable ControlSize and writes edits back
 * as a SizeF, the same way the location descriptor handles points. The grid reads the cached
 * ControlSize and formats and parses it with a ControlSizeConverter carrying this descriptor's
 * metric flag. SetValue refreshes the cache and pushes the new SizeF to the control.
 */
using System;
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using DataDynamics.ActiveReports.Design.InternalC;

namespace DataDynamics.ActiveReports.Design
{
    internal class ControlSizePropertyDescriptor : PropertyDescriptor
    {
        #region MyRegion
        /// <summary>
        /// Cached value returned by GetValue; only SetValue and ResetValue change it after
        /// construction.
        /// </summary>
        private ControlSize m_value;
        private bool       m_bUseMetricUnits;
        private object     m_TargetObject;
        private PropertyDescriptor m_targetPropertyDescriptor;
        #endregion

        #region Constructor
        public ControlSizePropertyDescriptor(PropertyDescriptor targetPropDesc, 
            object targetObject, ControlSize val, string name, 
            System.Attribute[] newAttributes, bool bUseMetrics)
            :base(name, newAttributes)
        {
            m_value = val;
            m_TargetObject = targetObject;
            m_targetPropertyDescriptor = targetPropDesc;
            m_bUseMetricUnits = bUseMetrics;
        }
        #endregion
        
        #region Methods
        public override bool CanResetValue(object component) 
        {
            return true;
        }

        /// <summary>
        /// Zeroes the cached object in place, which affects the instance given to the constructor,
        /// then writes an empty SizeF through the target descriptor, even for an ARControl.
        /// </summary>
        public override void ResetValue(object component)
        {
            m_value.Width = 0.0f;
            m_value.Height = 0.0f;
            m_targetPropertyDescriptor.SetValue(component, new SizeF(0.0f, 0.0f));
        }

        public override void SetValue(object component, object val)
        {
            // SizeF input is wrapped with this descriptor's metric flag, and a ControlSize is kept
            // as given. Anything else, including null, leaves the cache untouched, but the cache
            // is still written back.
            if(val is SizeF)
            {
                m_value = new ControlSize(((SizeF)val).Width, ((SizeF)val).Height, m_bUseMetricUnits);
            }
            else if(val is ControlSize)
            {
                m_value = (ControlSize)val;
            }
            SizeF newSize = new SizeF(m_value.Width, m_value.Height);
            // ARControl takes Size directly; other components are set through the wrapped
            // descriptor.
            if(component is ARControl)
                ((ARControl)component).Size = newSize;
            else
                m_targetPropertyDescriptor.SetValue(component, newSize);
        }

        public override object GetValue(object component) 
        {
            return m_value;
        }

        /// <summary>
        /// A fresh converter is built on each read with the metric flag, which picks centimetre or
        /// inch text.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                return new ControlSizeConverter(m_bUseMetricUnits);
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
                return typeof(ControlSize);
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

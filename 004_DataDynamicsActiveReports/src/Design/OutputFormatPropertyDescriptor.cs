/*
 * Replaces a component's output format property in the grid with one typed as OutputFormatValue,
 * so the editor declared on that type can be found, while the value itself stays a plain string.
 * It reads the current string once at construction and returns that cache from GetValue. Every
 * change is written back through the original descriptor to the component it was built for.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing.Design;
using DataDynamics.ActiveReports.Design.InternalC;

namespace DataDynamics.ActiveReports.Design
{
    internal class OutputFormatPropertyDescriptor : PropertyDescriptor
    {
        #region MyRegion
        private string m_sValue = "";	
        private IComponent m_component;
        private PropertyDescriptor m_propertyDescriptor;
        #endregion

        #region Constructor

        public OutputFormatPropertyDescriptor(IComponent component, PropertyDescriptor oldPropDesc, string name, 
            Attribute[] newAttributes)
            :base(name, newAttributes)
        {
            m_component = component;
            m_propertyDescriptor = oldPropDesc;
            // A non-string value yields null here, which keeps CanResetValue false until the first
            // SetValue.
            m_sValue = m_propertyDescriptor.GetValue(m_component) as string;
        }
        #endregion

        #region Methods

        public override bool CanResetValue(object component) 
        {
            return GetValue(component) != null;
        }

        public override void ResetValue(object component)
        {
            SetValue(component, null);
        }

        public override void SetValue(object component, object val)
        {
            m_sValue = (val == null)?"":val.ToString();
            // Writes to the component captured in the constructor, not the one passed in; null is
            // stored and written as an empty string.
            m_propertyDescriptor.SetValue(m_component, m_sValue);
        }

        public override object GetValue(object component) 
        {
            return m_sValue;
        }

        public override TypeConverter Converter
        {
            get 
            {
                return new StringConverter();
            }
        }

        public override System.Type ComponentType
        {                    
            get
            {
                return m_component.GetType();
            }
        }

        public override Type PropertyType
        {
            get
            {                
                return typeof(OutputFormatValue);
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public override bool ShouldSerializeValue(object obj)
        {
            return CanResetValue(obj);
        }
        #endregion
    }
}

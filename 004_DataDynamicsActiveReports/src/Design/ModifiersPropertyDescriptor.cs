using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Property that decides an accessibility of class
	/// </summary>
	internal class ModifiersPropertyDescriptor:PropertyDescriptor
	{
		/// <summary>
		/// Just a component
		/// </summary>
		private IComponent component;

		/// <summary>
		/// Report design site
		/// </summary>
		ReportDesignSite adapter;

		/// <summary>
		/// Class constructor
		/// </summary>
		/// <param name="adapter"></param>
		/// <param name="component"></param>
		/// <param name="newAttributes"></param>
		public ModifiersPropertyDescriptor(ReportDesignSite adapter,IComponent component,Attribute[]newAttributes):base("Modifiers",newAttributes)
		{
			this.component=component;
			this.adapter=adapter;
		}

		/// <summary>
		/// Determines if reset command can be invoked.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		public override bool CanResetValue(object component)
		{
			// Code 4 is the default, so only a non-default value can be reset.
			object value=GetValue(component);
			if(value!=null&&value is DataDynamics.ActiveReports.Design.InternalC.ModifierValue)
			{
                if (((DataDynamics.ActiveReports.Design.InternalC.ModifierValue)value).Value == 4)
				{
                    return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Resets value to initial value.
		/// </summary>
		/// <param name="component"></param>
		public override void ResetValue(object component)
		{
            // Reset stores the default code 4 through SetValue, which handles reports, sections and sites.
            SetValue(component, null);
		}

		/// <summary>
		/// Sets new value to property
		/// </summary>
		/// <param name="component"></param>
		/// <param name="val"></param>
		public override void SetValue(object component,object val)
		{
            // A value that is not a ModifierValue stores the default code 4.
            short value = 4;
			if(val is DataDynamics.ActiveReports.Design.InternalC.ModifierValue)
			{
				value=((DataDynamics.ActiveReports.Design.InternalC.ModifierValue)val).Value;
			}
			if(component is DataDynamics.ActiveReports.ActiveReport)
			{
				// The report itself is stored under the key "$this"; sections use their own Name,
				// and other components use their site name.
				adapter.modifiers.SetClassModifiers("$this",value);
			}
			else if(component is DataDynamics.ActiveReports.Section)
			{
				adapter.modifiers.SetClassModifiers(((DataDynamics.ActiveReports.Section)component).Name,value);
			}
			else
			{
				adapter.modifiers.SetClassModifiers(((System.ComponentModel.ISite)component).Name,value);
			}
		}
		
		/// <summary>
		/// Returns current value of modifier
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		public override object GetValue(object component)
		{
			// Before the modifiers store exists the grid gets null, which CanResetValue treats as
			// not resettable.
			if(adapter.modifiers==null)
			{
				return null;
			}
            short value;
			if(component is DataDynamics.ActiveReports.ActiveReport)
			{
				value=adapter.modifiers.GetClassModifiers("$this");
			}
			else if(component is DataDynamics.ActiveReports.Section)
			{
				value=adapter.modifiers.GetClassModifiers(((DataDynamics.ActiveReports.Section)component).Name);
			}
			else
			{
				value=adapter.modifiers.GetClassModifiers(((System.ComponentModel.ISite)component).Name);
			}
			return new DataDynamics.ActiveReports.Design.InternalC.ModifierValue(value);
		}

        /// <summary>
        /// Converter for current property
        /// </summary>
		public override TypeConverter Converter 
		{
			get
			{
                // A new converter is created on every read; it holds no state, so sharing is not
                // needed.
                return new DataDynamics.ActiveReports.Design.InternalC.ModifiersConverter();
			}
		}

		/// <summary>
		/// Component type
		/// </summary>
		public override Type ComponentType 
		{
			get
			{
				return component.GetType();
			}
		}

		/// <summary>
		/// Modifier value type
		/// </summary>
		public override Type PropertyType 
		{
			get
			{
                return typeof(DataDynamics.ActiveReports.Design.InternalC.ModifierValue);
			}
		}

		/// <summary>
		/// Read only status
		/// </summary>
		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Determines if proeprty ValueHasToBeSerialized
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool ShouldSerializeValue(object obj)
		{
			// Only non-default modifiers are serialized, following the same rule as reset.
			return CanResetValue(obj);
		}

	}
}

/*
 * Type converter for event handler names that passes strings through, turning an empty string into
 * null on the way in and null into an empty string on the way out. Its standard values come from
 * an event binding service on the context when there is one, otherwise from the report design
 * site's service. The property grid can thus offer handler names for the one event given to the
 * constructor.
 */
using System;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Converter for event handler names
	/// </summary>
	internal class EventNameConverter:System.ComponentModel.TypeConverter
	{
        /// <summary>
        /// The event whose handler names are listed; it is passed to GetCompatibleMethods and
        /// CreateUniqueMethodName.
        /// </summary>
        private EventDescriptor EventDescriptor;

        /// <summary>
        /// Creates a converter for the specified event
        /// </summary>
        /// <param name="evt"></param>
        public EventNameConverter(EventDescriptor evt)
        {
            this.EventDescriptor = evt;
        }

		
		/// <summary>
		/// View if conversion is available from specified context type
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context,System.Type sourceType)
		{
			// Only strings are handled here; other source types fall to the base converter.
			if(sourceType==typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context,sourceType);
		}
		
		/// <summary>
		/// View if conversion is available to specified context type
		/// </summary>
		/// <param name="context"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override bool CanConvertTo(ITypeDescriptorContext context,System.Type destinationType)
		{
			if(destinationType==typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context,destinationType);
		}
		
		/// <summary>
		/// Event handler name converter
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="val"></param>
		/// <returns></returns>
		public override object ConvertFrom(ITypeDescriptorContext context,System.Globalization.CultureInfo culture,object val)
		{
			// Null passes through unchanged, while an empty string becomes null, so clearing the
			// text in the grid yields null rather than an empty name.
			if(val==null)
			{
				return val;
			}
			if(val is string)
			{
				if(((string)val).Length==0)
				{
					return null;
				}
				return val;
			}
			return base.ConvertFrom(context,culture,val);
		}
		
		/// <summary>
		/// Event handler name converter
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="val"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context,System.Globalization.CultureInfo culture,object val,System.Type destinationType)
		{
			// Any non-null value is returned as the same object, without ToString, and null
			// becomes an empty string.
			if(destinationType==typeof(string))
			{
				if(val!=null)
				{
					return val;
				}
				return String.Empty;
			}
			return base.ConvertTo(context,culture,val,destinationType);
		}

        /// <summary>
        /// Shows if standart values are supported 
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // The list is offered even when GetStandardValues can only build its two-entry
            // fallback.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            string[] values = null;
            if(context!=null)
            {
                // First path: a service from the context supplies the compatible method names,
                // copied in collection order and each cast to string.
                IEventBindingService es = (IEventBindingService)context.GetService(typeof(IEventBindingService));
                if (es != null)
                {
                    ICollection strs = es.GetCompatibleMethods(this.EventDescriptor);
                    values = new string[strs.Count];
                    int i = 0;
                    foreach (string s in strs)
                    {
                        values[i] = s;
                        i++;
                    }
                }
                else
                {
                    // Fallback list has two entries: a suggested handler name and an empty string
                    // that lets the grid clear the handler.
                    values = new string[2];
                    if (context.Container is ReportDesignSite)
                    {
                        ReportDesignSite designSite = (ReportDesignSite)context.Container;
                        System.ComponentModel.ISite sit = (System.ComponentModel.ISite)designSite;
                        es = sit.GetService(typeof(IEventBindingService)) as IEventBindingService;
                        EventBindingService.EventPropertyDescriptor med = context.PropertyDescriptor as EventBindingService.EventPropertyDescriptor;
                        if (med != null)
                        {
                            // The current handler name is kept; an empty one is replaced by a
                            // fresh unique name from the site's binding service.
                            values[0] = med.GetValue(context.Instance) as string;
                            if (values[0] == "")
                            {
                                values[0] = es.CreateUniqueMethodName(context.Instance as IComponent, EventDescriptor);
                            }
                        }
                        else
                        {
                            values[0] = es.CreateUniqueMethodName(context.Instance as IComponent, EventDescriptor);
                        }
                    }
                    else
                    {
                        // Outside a report design site the event's own name serves as the
                        // suggestion.
                        values[0] = EventDescriptor.Name;
                    }
                    values[1] = "";
                }
            }
            // With a null context, values stays null when the collection is built.
            return new StandardValuesCollection(values);
        }
    }
}

/*
 * Edits a summary group name as text. For a sited control, it offers the names of the report's
 * group header sections from the site's IReportFieldListProvider service. Empty text becomes null
 * and null shows as empty text.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Summary description for SummaryGroupConverter.
	/// </summary>
	public class SummaryGroupConverter : TypeConverter
	{
		public SummaryGroupConverter()
		{
		}
		public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context,Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context,destinationType);
		}
		/// <summary>
		/// Null stays null, "" becomes null, and any other string is returned unchanged.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture,object val)
		{
			if (val==null)
			{
				return val;
			}
			if (val is string)
			{
				if (((string)val).Length == 0)
				{
					return null;
				}
				return val;
			}
			return base.ConvertFrom(context,culture,val);
		}
		/// <summary>
		/// A non-null value comes back as the same object, while null gives "" so an unset group
		/// shows as blank.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context,CultureInfo culture,object val, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (val != null)
				{
					return val;
				}
				return string.Empty;
			}
			return base.ConvertTo(context,culture, val, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// A list is offered only for a control whose site has the provider service. Any other
			// instance, or a missing site or service, answers false.
			ARControl ar = context.Instance as ARControl;
			if (ar != null)
			{
				IComponent c = (IComponent)ar;
				if (c == null || c.Site == null)
				{
					return false;
				}
				IReportFieldListProvider listProvider = c.Site.GetService(typeof(IReportFieldListProvider)) as IReportFieldListProvider;
				if (listProvider != null)
				{
					return true;
				}
			}
			return false;
		}		
		/// <summary>
		/// Applies the same checks as GetStandardValuesSupported but returns null instead of false.
		/// The names come in section order from the provider's GroupNames, and a report without
		/// group headers gives an empty list.
		/// </summary>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ARControl ar = context.Instance as ARControl;
			if (ar != null)
			{
				IComponent c = (IComponent)ar;
				if (c == null || c.Site == null)
				{
					return null;
				}
				IReportFieldListProvider listProvider = c.Site.GetService(typeof(IReportFieldListProvider)) as IReportFieldListProvider;					
				if (listProvider != null)
				{
					string[] values = listProvider.GroupNames;
					return new TypeConverter.StandardValuesCollection(values);
				}

			}			
			return null;
		}	
	}
}

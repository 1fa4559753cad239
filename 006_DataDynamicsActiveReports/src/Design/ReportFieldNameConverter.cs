/*
 * Edits a field name as plain text. For a control, or for a group header section, it offers the
 * relational field names from the site's IGroupFieldSource service. Empty text converts to null
 * and null shows as empty text. Whether a drop-down is offered follows the service's IsActive
 * result, and the list is built for the same two kinds of instance.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Summary description for ReportFieldNameConverter.
	/// </summary>
	public class ReportFieldNameConverter : TypeConverter
	{
		public ReportFieldNameConverter()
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
		/// Null stays null and "" becomes null, so a cleared cell unsets the name; other strings
		/// pass unchanged.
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
		/// A non-null value is returned as the same object, not formatted; null gives "".
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,object val, Type destinationType)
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

		/// <summary>
		/// Controls are checked first. Sections are considered only when the instance is not a
		/// control, and only group headers qualify.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			ARControl ar = context.Instance as ARControl;
			if (ar != null)
			{
				IComponent c = (IComponent)ar;
				// Both the site and the service must exist; otherwise the method falls through to
				// false.
				if (c.Site != null)
				{
					IGroupFieldSource listProvider = c.Site.GetService(typeof(IGroupFieldSource)) as IGroupFieldSource;					
					if (listProvider != null)
					{
						return listProvider.IsActive();
					}
				}
			}
			else
			{
				// Other section types, such as details or footers, never get a drop-down and
				// answer false.
				ActiveReports.Section sec = context.Instance as ActiveReports.Section;
				if (sec != null && sec.Type == SectionType.GroupHeader)
				{
					IComponent c = (IComponent)sec;
					if (c.Site != null)
					{
						IGroupFieldSource listProvider = c.Site.GetService(typeof(IGroupFieldSource)) as IGroupFieldSource;					
						if (listProvider != null)
						{
							return listProvider.IsActive();
						}
					}
				}
			}

			return false;
		}		
		/// <summary>
		/// Uses the same instance and section-type checks as GetStandardValuesSupported. It returns
		/// null when the instance is neither a control nor a group header, or when the service is
		/// missing.
		/// </summary>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ARControl ar = context.Instance as ARControl;
			if (ar != null)
			{
				IComponent c = (IComponent)ar;
				IGroupFieldSource listProvider = c.Site.GetService(typeof(IGroupFieldSource)) as IGroupFieldSource;					
				if (listProvider != null)
				{
					// The names come straight from the service, so any caching or field ordering
					// is up to that service.
					string[] values = listProvider.GetRelationalFieldNames();
					return new TypeConverter.StandardValuesCollection(values);
				}
			}
			else
			{
				ActiveReports.Section sec = context.Instance as ActiveReports.Section;
				if (sec != null && sec.Type == SectionType.GroupHeader)
				{
					IComponent c = (IComponent)sec;
					IGroupFieldSource listProvider = c.Site.GetService(typeof(IGroupFieldSource)) as IGroupFieldSource;					
					if (listProvider != null)
					{
						string[] values = listProvider.GetRelationalFieldNames();
						return new TypeConverter.StandardValuesCollection(values);
					}
				}
			}
			return null;
		}
	}
}

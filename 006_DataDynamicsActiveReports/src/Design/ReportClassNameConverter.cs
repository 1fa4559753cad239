/*
 * Edits a class name as plain text and offers a drop-down of the entry names in the report's style
 * sheet. It converts empty text to null and null back to empty text, so clearing the grid cell
 * removes the name. The drop-down list comes from the IReportFieldListProvider service on the
 * control's site.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Summary description for ReportClassNameConverter.
	/// </summary>
	public class ReportClassNameConverter : TypeConverter
	{
		public ReportClassNameConverter()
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
		/// Null passes through as null and "" becomes null. Any other string is kept as is, with no
		/// trimming or check against the list.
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
		/// A non-null value is returned as the same object rather than formatted, and null shows as
		/// an empty cell.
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

		/// <summary>
		/// Standard values are claimed for every context, although GetStandardValues may still
		/// return null.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}		
		/// <summary>
		/// A list is returned only for a control instance whose site provides the service; any
		/// other instance gets null.
		/// </summary>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ARControl ar = context.Instance as ARControl;
			if (ar != null)
			{
				IComponent c = (IComponent)ar;
				IReportFieldListProvider listProvider = c.Site.GetService(typeof(IReportFieldListProvider)) as IReportFieldListProvider;					
				if (listProvider != null)
				{
					string[] values = listProvider.ReportClassNames;
					return new TypeConverter.StandardValuesCollection(values);
				}
			}			
			return null;
		}
	}
}

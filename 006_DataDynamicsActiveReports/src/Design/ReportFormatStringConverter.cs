/*
 * Edits a format string as plain text and, for a ReportInfo control, offers a fixed list of
 * ready-made patterns. The patterns mix literal text with braced fields such as {PageNumber},
 * {PageCount} and {RunDateTime}. Empty text is stored as null, and null is shown as empty text.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Summary description for ReportFormatStringConverter.
	/// </summary>
	public class ReportFormatStringConverter : TypeConverter
	{
		public ReportFormatStringConverter()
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
		/// Null stays null and "" becomes null; any other text, including a pattern not in the
		/// list, is kept verbatim.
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
		/// A non-null value is returned as the same object and null yields "".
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
		/// Always true, even for instances that get no list; GetStandardValues returns null for
		/// anything but a ReportInfo.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}		
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ARControl ar = context.Instance as ARControl;
			// Only ReportInfo controls get the list, and the array is created anew on each call.
			if (ar != null && ar is ReportInfo)
			{
				// The entries run from page-count texts to RunDateTime forms. For example,
				// "{RunDateTime:MMMM d, yyyy}" carries a long month name, the day and a four-digit
				// year after the colon, while "{RunDateTime:}" has nothing after the colon.
				string[] values = new string[]
			{
				"Page {PageNumber} of {PageCount} on {RunDateTime}", 
				"Page {PageNumber} of {PageCount}",
                "{RunDateTime:}",
                "{RunDateTime:M/d}",
                "{RunDateTime:M/d/yy}",
                "{RunDateTime:M/d/yyyy}",
                "{RunDateTime:MM/dd/yy}",
                "{RunDateTime:MM/dd/yyyy}",
                "{RunDateTime:d-MMM}",
                "{RunDateTime:d-MMM-yy}",
                "{RunDateTime:d-MMM-yyyy}",
                "{RunDateTime:dd-MMM-yy}",
                "{RunDateTime:dd-MMM-yyyy}",
                "{RunDateTime:MMM-yy}",
                "{RunDateTime:MMM-yyyy}",
                "{RunDateTime:MMMM-yy}",
                "{RunDateTime:MMMM-yyyy}",
                "{RunDateTime:MMMM d, yyyy}",
                "{RunDateTime:M/d/yy h:mm tt}",
                "{RunDateTime:M/d/yyyy h:mm tt}",
                "{RunDateTime:M/d/yy h:mm}",
                "{RunDateTime:M/d/yyyy h:mm}"
			};
				return new TypeConverter.StandardValuesCollection(values);
			}			
			return null;
		}	
	}
}

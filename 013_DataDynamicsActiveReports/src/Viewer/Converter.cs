using System;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Class for converting Toolbar object
	/// </summary>
	public class ToolbarConverter : System.ComponentModel.ExpandableObjectConverter
	{
		/// <summary>
		/// Convert
		/// </summary>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext desc, Type sourceType)
		{
			// Always claims string support so the grid asks ConvertTo for display text; the
			// parameter named sourceType is really the destination type.
			if(sourceType == typeof(string))
				return true;

			return base.CanConvertTo (desc, sourceType);
		}

		/// <summary>
		/// Convert This object to the data-type.
		/// </summary>
		/// <param name="value">object to convert</param>
		/// <param name="destinationType">type convert to</param>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// Only a ToolbarObject gets the label; any other value, including null, falls through
			// to the base conversion.
			if(destinationType == typeof(string) && value is ToolbarObject)
			{
				// Returns a fixed label rather than describing the object's contents, so every
				// toolbar shows the same text in the property grid; the default applies when the
				// resource key has no translation.
				return Localization.LocalizedStrings.GetStringOrDefault("ToolbarConverterLabel", "(Toolbar)");
			}       

			// Keeps expandable behaviour and the standard conversions for other destination types.
			return base.ConvertTo (context, culture, value, destinationType);
		}
		
	}

	/// <summary>
	/// Class for converting TableOfContentsObject object
	/// </summary>
	public class TableOfContentsConverter : System.ComponentModel.ExpandableObjectConverter
	{
		/// <summary>
		/// Convert
		/// </summary>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext desc, Type sourceType)
		{
			if(sourceType == typeof(string))
				return true;

			return base.CanConvertTo (desc, sourceType);
		}

		/// <summary>
		/// Convert This object to the data-type.
		/// </summary>
		/// <param name="value">object to convert</param>
		/// <param name="destType">type convert to</param>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			// A null or foreign value skips the label and uses the base conversion.
			if(destType == typeof(string) && value is TableOfContentsObject)
			{
				// Same fixed-label pattern as the toolbar; the key name must match the resource
				// entry exactly.
				return Localization.LocalizedStrings.GetStringOrDefault("TableOfContentsConverterLabel", "(Table Of Contents)");
			}       

			return base.ConvertTo (context, culture, value, destType);
		}
		
	}

	/// <summary>
	/// Class for converting ReportViewerObject object
	/// </summary>
	public class ReportViewerConverter : System.ComponentModel.ExpandableObjectConverter
	{
		/// <summary>
		/// Convert
		/// </summary>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext desc, Type sourceType)
		{
			if(sourceType == typeof(string))
				return true;

			return base.CanConvertTo (desc, sourceType);
		}

		/// <summary>
		/// Convert This object to the data-type.
		/// </summary>
		/// <param name="value">object to convert</param>
		/// <param name="destType">type convert to</param>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if(destType == typeof(string) && value is ReportViewerObject)
			{
				// Falls back to "(Report Viewer)" when no localized string exists for this key.
				return Localization.LocalizedStrings.GetStringOrDefault("ReportViewerConverterLabel", "(Report Viewer)");
			}       

			return base.ConvertTo (context, culture, value, destType);
		}
		
	}
}

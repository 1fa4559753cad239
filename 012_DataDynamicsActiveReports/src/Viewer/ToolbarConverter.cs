/*
 * Supplies the property-grid text for a ToolbarObject. Conversion to string is always reported as
 * possible, and a ToolbarObject shown as a string becomes a localized label.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Summary description for ToolbarConverter.
	/// </summary>
    /// <exclude/>
    public class ToolbarConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext desc, System.Type sourceType)
		{
			if (sourceType == typeof(string)) return true;
			return base.CanConvertTo (desc, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
		{
			// Any other value or target type is handled by the inherited expandable converter,
			// with "(Toolbar)" as the label's English text.
			if (destinationType == typeof(string) && value is ToolbarObject)
				return ViewerResources.GetString("ToolbarConverterLabel","(Toolbar)");
			else
				return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}

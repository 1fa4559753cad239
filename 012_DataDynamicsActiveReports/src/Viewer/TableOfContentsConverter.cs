/*
 * Supplies the property-grid text for a TableOfContentsObject. Conversion to string is always
 * reported as possible, and a TableOfContentsObject shown as a string becomes a localized label.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Summary description for TableOfContentsConverter.
	/// </summary>
    /// <exclude/>
    public class TableOfContentsConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext desc, System.Type sourceType)
		{
			if (sourceType == typeof(string)) return true;
			return base.CanConvertTo (desc, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destType)
		{
			// Any other value or target type goes to the inherited expandable converter, with
			// "(Table Of Contents)" as the label's English text.
			if (destType == typeof(string) && value is TableOfContentsObject)
				return ViewerResources.GetString("TableOfContentsConverterLabel","(Table Of Contents)");
			else
				return base.ConvertTo (context, culture, value, destType);
		}
	}
}

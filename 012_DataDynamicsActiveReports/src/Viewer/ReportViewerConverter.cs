/*
 * Supplies the property-grid text for a ReportViewerObject. Conversion to string is always
 * reported as possible, and a ReportViewerObject shown as a string becomes a localized label.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Summary description for ReportViewerConverter.
	/// </summary>
    /// <exclude/>
    public class ReportViewerConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext desc, System.Type sourceType)
		{
			if (sourceType == typeof(string)) return true;
			return base.CanConvertTo (desc, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destType)
		{
			// Any other value or target type goes to the inherited expandable converter, with
			// "(Report Viewer)" as the label's English text.
			if (destType == typeof(string) && value is ReportViewerObject)
				return ViewerResources.GetString("ReportViewerConverterLabel","(Report Viewer)");
			else
				return base.ConvertTo (context, culture, value, destType);
		}
	}
}

/*
 * Type converter for a string property that names a group. In the designer it can offer the group
 * names supplied by an IGroupFieldSource service, which it reaches through the parent site of the
 * ARControl being edited. An empty string entered by the user becomes null, and null is shown as
 * an empty string.
 */
namespace DataDynamics.ActiveReports.Design
{
	public class SummaryGroupConverter : System.ComponentModel.TypeConverter
	{
		public SummaryGroupConverter()
		{
		}

		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Null passes through unchanged, "" becomes null, and any other string is returned as it
		/// is; other source types go to the base converter.
		/// </summary>
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object val)
		{
			if (val == null)
				return val;
			if (val is string)
			{
				if (((string) val).Length == 0)
					return null;
				return val;
			}
			return base.ConvertFrom(context, culture, val);
		}

		/// <summary>
		/// A non-null value is returned as the same object, not through ToString, so a string value
		/// round-trips unchanged.
		/// </summary>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object val, System.Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (val != null)
					return val;
				return string.Empty;
			}
			return base.ConvertTo(context, culture, val, destinationType);
		}

		/// <summary>
		/// The drop-down list appears only when the instance is an ARControl whose ParentSite
		/// provides IGroupFieldSource; any other case returns false.
		/// </summary>
		public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
            ARControl control = context.Instance as ARControl;
            if (control != null)
            {
                IGroupFieldSource pp = ((System.IServiceProvider)control.ParentSite).GetService(typeof(DataDynamics.ActiveReports.Design.IGroupFieldSource)) as DataDynamics.ActiveReports.Design.IGroupFieldSource;
                if (pp != null)
                    return true;
            }
			
			return false;
		}

		/// <summary>
		/// The list is built from GetGroupNames each time it is requested.
		/// GetStandardValuesExclusive keeps the base answer of false, so the user may also type a
		/// name that is not in the list.
		/// </summary>
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
		{
            ARControl control = context.Instance as ARControl;
            if (control != null)
            {
                IGroupFieldSource pp = ((System.IServiceProvider)control.ParentSite).GetService(typeof(DataDynamics.ActiveReports.Design.IGroupFieldSource)) as DataDynamics.ActiveReports.Design.IGroupFieldSource;
                if (pp != null)
                {
                    string[] names = pp.GetGroupNames();
                    return new System.ComponentModel.TypeConverter.StandardValuesCollection(names);
                }
            }
			return null;
		}
	}
}

using System;
using System.Globalization;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Formats a TextBox's value with its OutputFormat, a .NET format string such as "#,##0.00",
	/// "$#,##0;($#,##0)" or "M/d/yyyy". Null and DBNull give an empty text.
	/// </summary>
	internal static class ValueFormatter
	{
		internal static string Format(object value, string format)
		{
			if (value == null || value is DBNull)
				return string.Empty;
			IFormattable formattable = value as IFormattable;
			if (formattable == null)
				return value.ToString();
			return formattable.ToString(format, CultureInfo.CurrentCulture);
		}
	}
}

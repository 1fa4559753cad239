using System;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// This class provides methods for type conversions.
	/// </summary>
	public sealed class ConverterUtil
	{
		/// <summary>
		/// Only the static members are meant to be used, so no instance can be created.
		/// </summary>
		private ConverterUtil() { }

		/// <summary>
		/// Converts a <see cref="DateTime" /> object to the System.Double datatype.
		/// </summary>
		/// <param name="dt">The date to convert.</param>
		/// <returns>
		/// Value of System.Double datatype which represents the specified converted date.
		/// </returns>
		/// <remarks>
		/// The returned value is the OLE Automation date, the number of days that have elapsed since 12/30/1899.
		/// </remarks>
		public static double DateTimeToDouble(DateTime dt)
		{
			// Midnight on 12/31/1899 gives 1.0, and noon on that day gives 1.5.
			return dt.ToOADate();
		}

	}
}

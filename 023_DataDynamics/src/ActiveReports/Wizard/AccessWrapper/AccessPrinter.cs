/*
 * Each getter reads the live value from the report's Printer object on every call. Only the flag
 * and the paper size are converted to a type.
 */
using System;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// The printer settings of an Access report; margins and column width in twips.
	/// </summary>
	public class AccessPrinter : AccessObject
	{
		internal AccessPrinter(object printer) : base(printer) {}

		/// <summary>
		/// Margins and column width come back as Access gives them, so the caller converts them.
		/// </summary>
		public object TopMargin { get { return Get("TopMargin"); } }
		public object BottomMargin { get { return Get("BottomMargin"); } }
		public object LeftMargin { get { return Get("LeftMargin"); } }
		public object RightMargin { get { return Get("RightMargin"); } }
		public object ColumnCount { get { return Get("ItemsAcross"); } }
		public object ColumnWidth { get { return Get("ColumnWidth"); } }
		public bool IsDefaultSize { get { return Convert.ToBoolean(Get("DefaultSize")); } }
		/// <summary>
		/// Compare this value with OpenReportSettings. For example, 9 is A4.
		/// </summary>
		public int PaperSize { get { return Convert.ToInt32(Get("PaperSize")); } }
	}
}

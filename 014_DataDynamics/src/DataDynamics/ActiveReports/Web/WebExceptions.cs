using System;

namespace DataDynamics.ActiveReports.Web
{
	/// <summary>
	/// An export of a queued report gave no output.
	/// </summary>
	public class ExportFailedException : ApplicationException
	{
		public ExportFailedException()
			: base(LocalizedStrings.GetString(LocalizedStrings.ActiveReportsExportException_DefaultMessage)) { }
	}

	/// <summary>
	/// A receipt names no report in the queue's cache (expired, removed or never queued).
	/// </summary>
	public class ReportNotFoundException : ApplicationException
	{
		public ReportNotFoundException()
			: base(LocalizedStrings.GetString(LocalizedStrings.ActiveReportQueue_ReportRecieptNotFound)) { }
	}

	/// <summary>
	/// The web cache failed (a cache key could not be made).
	/// </summary>
	public class WebCacheException : ApplicationException
	{
		public WebCacheException(string message, Exception innerException)
			: base(message, innerException) { }
	}
}

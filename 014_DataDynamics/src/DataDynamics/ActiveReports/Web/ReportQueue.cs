using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Web;
using System.Web.Caching;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export;
using DataDynamics.ActiveReports.Export.Pdf;

namespace DataDynamics.ActiveReports.Web
{
	/// <summary>
	/// The application-wide report queue, kept in Application state under QUEUE_APPLICATION_KEY.
	/// Queue runs a report on its own thread and returns a receipt: the cache key its entry stays
	/// under while it is read (sliding expiration). Readers wait up to MaxReportRunTime for the
	/// run to end; past that ExecutionTookTooLongException tells the viewer to poll again.
	/// </summary>
	public class ReportQueue
	{
		public static readonly string QUEUE_APPLICATION_KEY = "ActiveReportsWebReportQueue";

		private sealed class QueuedReport
		{
			public ActiveReport3 Report;
			public Exception Error;
			public readonly ManualResetEvent Done = new ManualResetEvent(false);
		}

		private readonly Cache _cache;

		private ReportQueue(Cache cache)
		{
			_cache = cache;
		}

		public TimeSpan MaxReportRunTime { get; set; } = TimeSpan.FromSeconds(10);

		public TimeSpan SlidingExpirationInterval { get; set; } = TimeSpan.FromMinutes(20);

		/// <summary>
		/// Puts a queue into Application state unless one is there already.
		/// </summary>
		public static void InitReportQueue(HttpContext context)
		{
			context.Application.Lock();
			try
			{
				if (context.Application[QUEUE_APPLICATION_KEY] == null)
					context.Application[QUEUE_APPLICATION_KEY] = new ReportQueue(context.Cache);
			}
			finally
			{
				context.Application.UnLock();
			}
		}

		public bool IsReceiptInReportCache(string receipt)
		{
			return !string.IsNullOrEmpty(receipt) && _cache[receipt] is QueuedReport;
		}

		/// <summary>
		/// Queues the report and returns its receipt; runSynchronously runs it on the calling
		/// thread before returning.
		/// </summary>
		public string Queue(ActiveReport3 report, bool runSynchronously)
		{
			QueuedReport entry = new QueuedReport();
			entry.Report = report;
			string receipt = Handlers.WebCacheAccessHandler.GenCacheKey();
			_cache.Insert(receipt, entry, null, Cache.NoAbsoluteExpiration, SlidingExpirationInterval);
			if (runSynchronously)
				Run(entry);
			else
				new Thread(Run) { IsBackground = true }.Start(entry);
			return receipt;
		}

		private static void Run(object state)
		{
			QueuedReport entry = (QueuedReport)state;
			try
			{
				entry.Report.ShowParameterUI = false;
				entry.Report.Run(false);
				PageRenderer demo = new PageRenderer();
				if (demo.IsEvaluate())
					foreach (Page page in entry.Report.Document.Pages)
						demo.InsertInPage(page, true);
			}
			catch (Exception ex)
			{
				entry.Error = ex;
				DiagnosticLog.Error(ex.ToString());
			}
			finally
			{
				entry.Done.Set();
			}
		}

		/// <summary>
		/// The finished report of a receipt; a run error is thrown again here.
		/// </summary>
		public ActiveReport3 GetReport(string receipt)
		{
			if (!IsReceiptInReportCache(receipt))
				throw new ReportNotFoundException();
			QueuedReport entry = (QueuedReport)_cache[receipt];
			if (!entry.Done.WaitOne(MaxReportRunTime))
				throw new ExecutionTookTooLongException();
			if (entry.Error != null)
				ExceptionDispatchInfo.Capture(entry.Error).Throw();
			return entry.Report;
		}

		public Stream GetPage(string receipt, OutputFormat format, string pageRange, IDocumentExport export, out int pageCount)
		{
			Document.Document document = GetReport(receipt).Document;
			pageCount = document.Pages.Count;
			return CreateHtmlDocument(document, format, pageRange, export);
		}

		/// <summary>
		/// Exports the pages as PDF, or as HTML whose images go into the cache (null when no page
		/// was written).
		/// </summary>
		public MemoryStream CreateHtmlDocument(Document.Document document, OutputFormat format, string pageRange, IDocumentExport export)
		{
			if (format == OutputFormat.Pdf)
			{
				MemoryStream pdf = new MemoryStream();
				((PdfExport)export).Export(document, pdf, pageRange);
				return pdf;
			}
			HtmlCacheWriter writer = new HtmlCacheWriter(_cache, SlidingExpirationInterval);
			export.Export(document, writer, pageRange);
			return writer._memoryStream;
		}

		/// <summary>
		/// The whole document in an RDF file: Rdf2 the older format, otherwise the current one.
		/// </summary>
		public MemoryStream CreateRawDocument(Document.Document document, OutputFormat format, string pageRange)
		{
			MemoryStream stream = new MemoryStream();
			document.Save(stream, format == OutputFormat.Rdf2 ? RdfFormat.AR20 : RdfFormat.ARNet);
			return stream;
		}
	}
}

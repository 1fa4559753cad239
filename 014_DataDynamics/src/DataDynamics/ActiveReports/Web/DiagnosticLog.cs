using System.Diagnostics;

namespace DataDynamics.ActiveReports.Web
{
	/// <summary>
	/// The web runtime's diagnostic messages, written to the trace listeners under the WebViewer's
	/// trace category.
	/// </summary>
	internal static class DiagnosticLog
	{
		public static void Write(string message)
		{
			Trace.WriteLine(message, WebViewer.traceCategory);
		}

		public static void WriteFormat(string format, object[] args)
		{
			Write(string.Format(format, args));
		}

		public static void Verbose(string format, params object[] args)
		{
			WriteFormat(format, args);
		}

		public static void Error(string message)
		{
			Trace.TraceError(message);
		}
	}
}

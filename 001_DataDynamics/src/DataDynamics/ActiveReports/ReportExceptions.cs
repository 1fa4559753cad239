using System;
using System.Runtime.Serialization;

namespace DataDynamics.ActiveReports
{
	/// <summary>Exception thrown by the <see cref="ReportDocument"/> when an error occures.</summary>
	[Serializable]
	public class ReportException : ApplicationException
	{
		/// <summary>
		/// Base of the report errors, so catching it also catches ReportDataException and
		/// ReportScriptException.
		/// </summary>
		public ReportException()
		{
		}

		public ReportException(string message) : base(message)
		{
		}

		public ReportException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Required by [Serializable] so the exception can be rebuilt after crossing a
		/// serialization boundary. The derived classes chain to it.
		/// </summary>
		protected ReportException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>Exception thrown by the <see cref="ReportDocument"/> when an error occures during data operations.</summary>
	[Serializable]
	public class ReportDataException : ReportException
	{
		public ReportDataException()
		{
		}

		public ReportDataException(string message) : base(message)
		{
		}

		public ReportDataException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected ReportDataException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>Exception thrown by the <see cref="ReportDocument"/> when an error occures during C# executeion.</summary>
	[Serializable]
	public class ReportScriptException : ReportException
	{
		public ReportScriptException()
		{
		}

		public ReportScriptException(string message) : base(message)
		{
		}

		public ReportScriptException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected ReportScriptException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}

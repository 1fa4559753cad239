/*
 * Defines the serializable exception type for RTF export errors, passing the message, the inner
 * exception or the serialization data straight to ApplicationException.
 */
using System;
using System.Runtime.Serialization;

namespace DataDynamics.ActiveReports.Export.Rtf
{
	[Serializable]
	public class RtfExportException : ApplicationException
	{
		public RtfExportException(string message):base(message){}
		public RtfExportException(string message,Exception innerException) : base( message, innerException ){}
		public RtfExportException(SerializationInfo info,StreamingContext context) : base(info, context) {}
	}
}

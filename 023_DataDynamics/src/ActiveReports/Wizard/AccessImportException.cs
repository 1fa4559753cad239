using System;
using System.Runtime.Serialization;

namespace DataDynamics.ActiveReports.Wizard
{
	/// <summary>
	/// Exception used to indicate that an Access exception happened.
	/// </summary>
	[Serializable()]
	internal class AccessImportException : Exception
	{
		/// <summary>
		/// Constructor, sets message in exception.
		/// </summary>
		internal AccessImportException(string message) : this(message, null) {}

		/// <summary>
		/// Constructor, sets message and inner exception.
		/// </summary>
		internal AccessImportException(string message, Exception innerException) : base(message, innerException) {}

		/// <summary>
		/// Constructor for Remoting.
		/// </summary>
		protected AccessImportException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}

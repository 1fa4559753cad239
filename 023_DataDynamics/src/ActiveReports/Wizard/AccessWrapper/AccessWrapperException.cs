using System;
using System.Runtime.Serialization;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// A call on Access's automation objects failed: a member it lacks, a report or section that is not there.
	/// </summary>
	[Serializable()]
	public class AccessWrapperException : Exception
	{
		public AccessWrapperException(string message) : this(message, null) {}

		public AccessWrapperException(string message, Exception innerException) : base(message, innerException) {}

		protected AccessWrapperException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}
}

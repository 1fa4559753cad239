using System;

namespace DataDynamics.ActiveReports.Web
{
	public class ExecutionTookToLongException : ApplicationException
	{
		/// <summary>
		/// Default message is looked up by resource key, not hard-coded.
		/// </summary>
		public ExecutionTookToLongException()
			: base(ExceptionMessages.GetString("ExecutionTookToLongException_DefaultMessage")) { }
	}
}

/*
 * An ApplicationException whose only constructor fetches its message from localized strings by
 * key.
 */
using System;

namespace DataDynamics.ActiveReports.Web
{
	public class ExecutionTookTooLongException : ApplicationException
	{
		public ExecutionTookTooLongException()
			: base(LocalizedStrings.GetString("ExecutionTookToLongException_DefaultMessage")) { }
	}
}

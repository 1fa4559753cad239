/*
 * Carries the exception for a URL error event; the parameterless constructor leaves Exception
 * null.
 */
using System;
namespace DataDynamics.ActiveReports.Document
{
	#region Url Error Event Args
	/// <summary>
	/// Provides data for the Page.UrlError event.
	/// </summary>
	public class UrlErrorEventArgs:EventArgs
	{
		private Exception mException;

		public UrlErrorEventArgs()
		{
		}

		public UrlErrorEventArgs(Exception e)
		{
			this.mException=e;
		}
		public Exception Exception
		{
			get
			{
				return this.mException;
			}
		}
	}
	#endregion
}

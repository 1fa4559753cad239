/*
 * Event data holding one object, supplied by code inside this assembly and exposed read-only
 * through SiteUnknown.
 */
using System;

namespace DataDynamics.ActiveReports.Wizards.AccessImport
{
	public class IUnknownObtainedEventArgs: EventArgs
	{
		private	Object	siteUnknown;
		internal IUnknownObtainedEventArgs(Object siteUnknown)
		{
			this.siteUnknown	=	siteUnknown;
		}
		
		public Object SiteUnknown
		{
			get
			{
				return	siteUnknown;
			}
		}
	}
}

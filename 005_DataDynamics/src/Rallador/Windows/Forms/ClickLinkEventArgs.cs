/*
 * Event data that passes the clicked link's string to event handlers.
 */
using System;
namespace Rallador.Windows.Forms
{
	internal class ClickLinkEventArgs : System.EventArgs
	{
		public string Link = "";
		public ClickLinkEventArgs (string Link) : base ()
		{
			this.Link = Link;
		}
	}

}

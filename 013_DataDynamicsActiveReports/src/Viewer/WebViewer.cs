using System;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// The tab a web link of the report opens in: a browser showing the address.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal class WebViewer : UserControl
	{
		private System.Windows.Forms.WebBrowser browser = new System.Windows.Forms.WebBrowser();

		public WebViewer(string address)
		{
			browser.Dock = DockStyle.Fill;
			Controls.Add(browser);
			browser.Navigate(address);
		}

		internal System.Windows.Forms.WebBrowser Browser
		{
			get { return browser; }
		}
	}
}

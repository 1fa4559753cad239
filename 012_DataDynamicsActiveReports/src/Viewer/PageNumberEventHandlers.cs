/*
 * Declares three delegate types with the standard sender-and-EventArgs signature, so their
 * handlers receive no extra data.
 */
using System.Drawing.Design;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Matching signatures don't make these types interchangeable: an instance of one needs
	/// wrapping to become another.
	/// </summary>
	public delegate void PageNumberPrevPageEventHandler(object sender, System.EventArgs e);
	public delegate void PageNumberNextPageEventHandler(object sender, System.EventArgs e);
	public delegate void PageNumberReturnEventHandler(object sender, System.EventArgs e);
} // end of root namespace

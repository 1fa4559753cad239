/*
 * Carries the HtmlTextWriter given at construction as a RenderContext, exposed read-only through
 * Writer.
 */
using System.Web.UI;

namespace DataDynamics.ActiveReports
{
	internal class HtmlRenderContext : RenderContext
	{
		private HtmlTextWriter pdfwriter;

		public HtmlRenderContext(HtmlTextWriter writer)
		{
			pdfwriter = writer;
		}

		public HtmlTextWriter Writer 
		{
			get { return pdfwriter; }
		}
	}
}

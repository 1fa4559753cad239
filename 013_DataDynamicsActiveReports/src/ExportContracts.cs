namespace DataDynamics.ActiveReports.Export
{
	/// <summary>
	/// An export filter that writes a whole document (PDF, RTF, text, Excel, ...).
	/// </summary>
	public interface IDocumentExport
	{
		void Export(DataDynamics.ActiveReports.Document.Document document, string filePath);
		void Export(DataDynamics.ActiveReports.Document.Document document, Html.IOutputHtml outputHandler, string pageRange);
	}
}

namespace DataDynamics.ActiveReports.Export.Html
{
	/// <summary>
	/// What a piece of HTML export output is.
	/// </summary>
	public enum HtmlOutputKind
	{
		HtmlPage, Bookmarks, Frameset, ImagePng, ImageJpeg
	}

	/// <summary>
	/// Receives the streams an export produces and returns the URL the HTML refers to them by.
	/// </summary>
	public interface IOutputHtml
	{
		string OutputHtmlData(HtmlOutputInfoArgs info);
		void Finish();
	}
}

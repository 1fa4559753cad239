using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using DataDynamics.ActiveReports.Export.Pdf;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Html;

namespace DataDynamics.ActiveReports.Web.Handlers
{
    public abstract class ArHandlerBase : System.Web.IHttpHandler
    {

        public abstract void ProcessRequest(HttpContext context);

        public virtual bool IsReusable
        {
            get { return true; }
        }
 
        // Send a PDF response across the web
        protected virtual void SendPDFResponse(Document.Document document, HttpContext context)
        {
            PdfExport pdfExport = new PdfExport();
            // The whole PDF is built in memory before any byte is sent.
            MemoryStream ms = new MemoryStream();

            // export the document to a PDF format and write it out
            pdfExport.Export(document, ms);
            context.Response.ContentType = "application/pdf";
            // Inline asks the browser to show the PDF in place; every report gets the same file
            // name.
            context.Response.AddHeader("content-disposition", "inline; filename=ActiveReports.PDF");
            context.Response.BinaryWrite(ms.ToArray());
        }


 
        // Send a HTML response across the web
        protected virtual void SendHTMLResponse(Document.Document document, HttpContext context)
        {
            HtmlExport hExport = new HtmlExport();
            hExport.IncludeHtmlHeader = true; // when true, we'll get a fully-formed HTML file otherwise we'll only get a fragment.
            MemoryStream memoryStream;

            // The writer is handed the application cache and a 15-minute span; the page itself
            // comes back through its _memoryStream.
            HtmlCacheWriter streamProvider = new HtmlCacheWriter(context.Cache, TimeSpan.FromMinutes(15));
            hExport.Export(document, streamProvider, string.Empty);
            memoryStream = streamProvider._memoryStream;

            context.Response.ContentType = "text/html";
            context.Response.BinaryWrite(memoryStream.ToArray());
        }
 
        // Send an RDF response across the web
        protected virtual void SendRdfResponse(Document.Document document, HttpContext context, RdfFormat rdfFormat)
        {
            MemoryStream ms = new MemoryStream();

            // export the document to an rdf format and write it out.
            document.Save( ms, rdfFormat );

            // Clear drops anything already buffered for this response, so only the saved document
            // is sent.
            context.Response.Clear();
            context.Response.BinaryWrite(ms.ToArray());
        }
        
        // Gets the report name and type of output based on a query string variable, OutputFormat
        protected virtual OutputFormat ParseOutputFormatQueryString( HttpRequest argRequest )
        {
            const string queryKey = "OutputFormat";
            string outputFormat = argRequest.QueryString[queryKey];
            
            // Matching ignores case, so "pdf" and "PDF" both give Pdf; a missing or unknown value
            // falls back to Html.
            if( string.Compare(outputFormat, "Pdf", true) == 0 ) return OutputFormat.Pdf;
            else if( string.Compare(outputFormat, "Html", true) == 0 ) return OutputFormat.Html;
            else if( string.Compare(outputFormat, "Rdf2", true) == 0 ) return OutputFormat.Rdf2;
            else if( string.Compare(outputFormat, "Rdf3", true) == 0 ) return OutputFormat.Rdf3;
            return OutputFormat.Html;
        }

        // Apply URL querystrings to the run-time report parameters so the user can send parameters through the querystring.
        protected virtual void HandleReportParameters(ActiveReport3 report, HttpContext context)
        {
            if (report == null) throw new ArgumentNullException("report");
            if (context == null) throw new ArgumentNullException("context");

            HttpRequest request = context.Request;

            //Don't let the report's parameter UI prompt since we are running.
            report.ShowParameterUI = false;

            foreach (string parameterName in request.QueryString.AllKeys)
            {
                // This test is case-sensitive, unlike ParseOutputFormatQueryString, so
                // "outputformat" is also tried as a parameter name.
                if (parameterName != "OutputFormat")
                {
                    Parameter rptParam = null;
                    try
                    {
                        // Names the report does not define throw IndexOutOfRangeException and are
                        // skipped.
                        rptParam = report.Parameters[parameterName];
                    }
                    catch (IndexOutOfRangeException) //One or more parameters from the querystring are incorrect
                    {
                        rptParam = null;
                    }

                    if (rptParam != null)
                    {
                        // QueryString values arrive already decoded once, so this second decoding
                        // turns a '+' left in the value into a space and "%2541" from the URL into
                        // "A".
                        rptParam.Value = HttpUtility.UrlDecode(request.QueryString[parameterName]);
                    }
                }
            }
        }
    }

}

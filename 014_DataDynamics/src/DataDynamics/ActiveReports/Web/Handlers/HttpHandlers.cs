using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Web;

namespace DataDynamics.ActiveReports.Web.Handlers
{
    #region Responses

    public class CompiledReportHandler : ArHandlerBase
    {
        public CompiledReportHandler()
        {
        }

        public override void ProcessRequest(HttpContext context)
        {
            OutputFormat outputFormat = OutputFormat.Html;
            ActiveReport3 report = null;
            string _path = string.Empty;
            string origReportClass = string.Empty;
            string assemblyName =string.Empty;
            try
            {
                try
                {
                    // For a request path ending in "MyLib/Sales.Invoice.ext" the directory "MyLib"
                    // is taken as the assembly name and "Sales.Invoice" as the type name, so the
                    // file name must carry the namespace-qualified type name. A file name without
                    // a dot makes Substring throw, which is logged below and rethrown.
                    _path = context.Server.MapPath(context.Request.FilePath);
                    FileInfo file = new FileInfo(_path);
                    assemblyName = file.Directory.Name;
                    origReportClass = file.Name.Substring(0, file.Name.LastIndexOf('.'));
            
                    // Enumerate current assemblies in the current appdomain in order to obtain the correct assembly name.
                    Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    // Loaded assemblies are searched first and the first holding a matching type
                    // wins; exceptions from one assembly, including from a report constructor, are
                    // swallowed so the search goes on.
                    foreach(Assembly assembly in assemblies)
                    {
                        try
                        {
                            report = CreateReport(assembly, origReportClass);

                            if (report!=null) break;
                        }
                        catch (Exception){}
                    }
                
                    // try to dynamically load the assembly (if the report is not precompiled into WebApp).
                    if (report == null)
                    {
                        try
                        {
                            // Load failures are swallowed as well; a report still missing after
                            // this raises the ApplicationException below.
                            System.Reflection.Assembly assembly = System.Reflection.Assembly.Load(assemblyName);
                            if (assembly != null)
                            {
                                report = CreateReport(assembly, origReportClass);
                            }
                        }
                        catch (Exception){}
                    }

                    if(report == null ) //Error Creating report object
                        throw new ApplicationException(string.Format("Failed to create the report of type {0}",origReportClass));

                    //Disable built-in user interface for parameterized reports.
                    report.ShowParameterUI = false;

                    //Configure the report with any user specified parameters on the incoming querystring.
                    HandleReportParameters(report, context);
                
                    //Run the report synchronously.
                    report.Run(false);
                
                    //This code is for eductional purposes when running in evalulation mode.
                    // It will put a watermark over the output of the report.
                    if(report.Document.Pages.Count > 0)
                    {
                        // Pages are stamped only when the document has at least one page.
                        PageRenderer demo = new PageRenderer();
                        bool isEvaluate = demo.IsEvaluate();
                        if (isEvaluate)
                        {
                            for (int i = 0; i < report.Document.Pages.Count; i++) 
                                demo.InsertInPage(report.Document.Pages[i], isEvaluate);
                        }
                    }
                }
                catch( Exception ex )
                {
                    string errorMessage = "An error occured running report {0}. \nDetails: {1}.";
                    DiagnosticLog.WriteFormat(errorMessage, new object[] { _path, ex.ToString() });
                    throw ex;
                }

                //Try to export the document
                try
                {
                    //Setup the output format, HTML, PDF, or RDF
                    outputFormat = this.ParseOutputFormatQueryString(context.Request );

                    //Write the output result
                    switch(outputFormat)
                    {
                        // The format is read only after the report has run, so an export failure
                        // is logged under its own message.
                        case OutputFormat.Html: SendHTMLResponse(report.Document, context ); break;
                        case OutputFormat.Pdf:  SendPDFResponse( report.Document, context ); break;
                        case OutputFormat.Rdf2: SendRdfResponse( report.Document, context, Document.RdfFormat.AR20); break;
                        case OutputFormat.Rdf3: SendRdfResponse( report.Document, context, Document.RdfFormat.ARNet); break;
                        default: DiagnosticLog.Write("Unknown output format requested."); break;
                    }
                }
                catch( Exception ex )
                {
                    string errorMessage = "An error occured exporting report {0}. \nDetails: {1}.";
                    DiagnosticLog.WriteFormat(errorMessage, new object[] { _path, ex.ToString() });
                    throw ex;
                }
            }
            finally
            {
                // Disposal comes after the response is written because every Send method reads
                // report.Document; disposing earlier would break the export.
                if (report != null) report.Dispose();
            }
        }

        private static ActiveReport3 CreateReport(Assembly assembly, string typeName)
        {
            // With throwOnError false an unknown name yields null; the type must derive from
            // ActiveReport3 and have a public parameterless constructor for Activator.
            Type type = assembly.GetType(typeName, false);
            if (type == null || !typeof(ActiveReport3).IsAssignableFrom(type))
                return null;
            return Activator.CreateInstance(type) as ActiveReport3;
        }
    }
        
    public class RpxHandler : ArHandlerBase
	{	

		public RpxHandler()
		{
		}
		
		public override void ProcessRequest(HttpContext context)
		{
			ActiveReport3 report = null;

			try
			{
			    OutputFormat outputFormat = OutputFormat.Html;
				string _path = string.Empty;
				//Create a new report using the report file (.rpx) as a package definition.
				try
				{
					_path = context.Server.MapPath(context.Request.FilePath);
					if(File.Exists(_path) == false)
					{
						//Write a friendly error message.
						context.Response.ContentType = "text/html";
						context.Response.Write("<h1>The specified report was not found on the server.</h1>");
						context.Response.Flush();
						// The finally still runs on this return and skips disposal, since no
						// report exists yet.
						return;
					}
					// The layout is read in full inside the using block, so the file is closed
					// before the report runs.
					using(Stream stream = File.OpenRead(_path))
					{
						report = new ActiveReport3();
						report.LoadLayout(stream);
					}
					//Disable built-in user interface for parameterized reports.
					report.ShowParameterUI = false;

					//Configure the report with any user specified parameters on the incoming querystring.
					HandleReportParameters(report, context);

					//Run the report synchronously.
					report.Run(false );

					//This code is for eductional purposes when running in evalulation mode.
					// It will put a watermark over the output of the report.
					if(report.Document.Pages.Count > 0)
					{
						PageRenderer demo = new PageRenderer();
						bool isEvaluate = demo.IsEvaluate();
						if (isEvaluate)
						{
							for (int i = 0; i < report.Document.Pages.Count; i++) 
								demo.InsertInPage(report.Document.Pages[i], isEvaluate);
						}
					}
				}
				catch( Exception ex )
				{
					string errorMessage = "An error occured running report {0}. \nDetails: {1}.";
					DiagnosticLog.WriteFormat(errorMessage, new object[] { _path, ex.ToString() });
					throw ex;
				}

				//Try to export the document
				try
				{
					//Setup the output format, HTML, PDF, or RDF
					outputFormat = this.ParseOutputFormatQueryString(context.Request);

					//Write the output result
					switch(outputFormat)
					{
						case OutputFormat.Html: SendHTMLResponse(report.Document, context ); break;
						case OutputFormat.Pdf:  SendPDFResponse( report.Document, context ); break;
						case OutputFormat.Rdf2: SendRdfResponse( report.Document, context, Document.RdfFormat.AR20); break;
						case OutputFormat.Rdf3: SendRdfResponse( report.Document, context, Document.RdfFormat.ARNet); break;
						default: DiagnosticLog.Write("Unknown output format requested."); break;
					}
				}
				catch( Exception ex )
				{
					string errorMessage = "An error occured exporting report {0}. \nDetails: {1}.";
					DiagnosticLog.WriteFormat(errorMessage, new object[] { _path, ex.ToString() });
					throw ex;
				}
			}
			finally
			{
				// Disposed only after the response is written, for the same reason as in
				// CompiledReportHandler.
				if (report != null) report.Dispose();
			}
		}
	}

    public class WebCacheAccessHandler : IHttpHandler
	{
		private static readonly RandomNumberGenerator _random = RandomNumberGenerator.Create();
        static object syncLock = new object();
		private static int NextRandom()
		{
			byte[] buffer = new byte[4];
			// One static generator serves every request this reusable handler takes, so calls to
			// it are serialized.
			lock(syncLock)
			{
				_random.GetBytes(buffer);
			}
			// Clearing the sign bit keeps every value in 0..int.MaxValue, so keys never carry a
			// minus sign; four random bytes that read as -1 become 2147483647.
			return BitConverter.ToInt32(buffer, 0) & int.MaxValue;
		}

		public static readonly string HandlerExtension = "ArCacheItem";

		public WebCacheAccessHandler()
		{
		}

		public void ProcessRequest(HttpContext context)
		{
			// check the request to see if it's from a web farm
			bool isWebFarmRequest = false;
			// Any value marks the caller as another farm server. Such requests are never forwarded
			// again, which keeps servers from asking each other in a loop, and they get the bytes
			// without a PDF content type.
			if( context.Request.Params["WebFarmRequest"] != null )
				isWebFarmRequest = true;

			string cacheKey = Path.GetFileName( context.Request.FilePath );
			// Button image keys are answered from embedded images before any cache lookup, so they
			// never reach the cache or the farm.
			if (ProcessSpecialRequest(cacheKey, context))
				return;
			Object value = context.Cache[ cacheKey ];

			// if we don't have it locally, then check the "farm"
			if( value == null && !isWebFarmRequest )
			{
				// the list of servers in the configuration file would be like:
				// <add key="ActiveReportsWebFarmServerList" value="203.0.113.10:82;203.0.113.10/ArWeb" />
				string[] serverlist = null;
				if( System.Configuration.ConfigurationSettings.AppSettings["ActiveReportsWebFarmServerList"] != null )
				{
					// Entries are separated by semicolons, each a host with optional port and
					// path; an empty entry still produces a request.
					serverlist = System.Configuration.ConfigurationSettings.AppSettings["ActiveReportsWebFarmServerList"].ToString().Split(new char[]{';'});
				}
	
				// request it from farm
				if( serverlist != null )
				{
					foreach( string server in serverlist )
					{
						string url = 
							"http://" 
							+ server 
							+ "/" 
							+ cacheKey
							+ "?WebFarmRequest=1";

						System.Net.WebClient wc = new System.Net.WebClient();
						try
						{
							byte[] response = wc.DownloadData( url );
							if( response != null )
							{
								// An empty body counts as a miss and the next server is tried.
								if( response.Length > 0 )
								{
									value = response;
								}
							}

							if( value != null )
								break;
						}
						catch( System.Net.WebException webex )
						{
							// Only a WebException is logged and skipped; any other exception ends
							// the request.
							DiagnosticLog.Write( webex.Message );
						}
						finally
						{
							if( wc != null )
								wc.Dispose();
						}
					}
				}

				// Found nowhere: nothing is written and the client gets an empty response.
				if( value == null )
					return;
			}

			// if it isn't in the cache, then the user may have closed their browser.
			if( value is byte[] )
			{
				// Only byte arrays are written; a cached value of any other type gives an empty
				// response.
				byte[] bytes = (byte[])value;

				// we need to set the header of the response ASAP!
				if( !isWebFarmRequest )
				{
					// Farm requests skip the check, so the bytes go back unchanged and the asking
					// server labels them itself.
					int l = bytes.Length;
					// The "%PDF-" marker is only sought in the first 1024 bytes; when found, the
					// response is labelled PDF, otherwise the content type is left as it was.
					for( int i=0; i<l && i<1024; )
					{
						if(bytes[i++] != 0x25) continue; // %
						if(bytes[i++] != 0x50) continue; // P
						if(bytes[i++] != 0x44) continue; // D
						if(bytes[i++] != 0x46) continue; // F
						if(bytes[i++] != 0x2D) continue; // -

						// We've got a PDF from the cache.
						context.Response.AddHeader("Accept-Header", l.ToString());
						context.Response.ContentType = "application/pdf";
						break;
					}
				}

				context.Response.BinaryWrite( bytes );
			}
		}

        private bool ProcessSpecialRequest(string keyName, HttpContext context)
        {
	        try
            {
		        bool bWriteResponse = false;
		        Stream stream = null;
		        // True means the key named one of the four button images and the response is
		        // handled; false sends the request on to the cache lookup.
		        if (keyName == WebViewer.firstPageImageKey)
		        {
			        bWriteResponse = true;
			        stream = new MemoryStream();
			        ReportImages.FirstPageImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
		        }
		        else if (keyName == WebViewer.lastPageImageKey)
		        {
			        bWriteResponse = true;
			        stream = new MemoryStream();
			        ReportImages.LastPageImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
		        }
		        else if (keyName == WebViewer.nextPageImageKey)
		        {
			        bWriteResponse = true;
			        stream = new MemoryStream();
			        ReportImages.NextPageImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
		        }
		        else if (keyName == WebViewer.previousPageImageKey)
		        {
			        bWriteResponse = true;
			        stream = new MemoryStream();
			        ReportImages.PreviousPageImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
		        }
		        if (!bWriteResponse)
			        return false;				

		        if (stream==null)
			        return true;

		        int size = (int)stream.Length;
		        if (size<=0)
			        return true;
		        // Saving left the stream at its end, so it must be rewound before reading.
		        stream.Seek(0, SeekOrigin.Begin);
		        byte[] buffer = new byte[size];
		        stream.Read(buffer, 0, size);
		        stream.Close();			

		        context.Response.BinaryWrite(buffer);
		        return true;
	        }
	        catch (Exception ex)
	        {
		        // Returning true ends the request with no body instead of falling through to the
		        // cache lookup.
		        System.Diagnostics.Trace.WriteLine("Exception occured in WebCacheAccessHandler.ProcessSpecialRequest(..):" + ex.ToString(), WebViewer.traceCategory);
		        return true;
	        }
        }

		public bool IsReusable
		{
			// One instance may serve many requests at once, so per-request data stays in locals
			// and shared state is static.
			get { return true; }
		}

		public static string GenCacheKey()
		{
			string result = "";
			try
			{
				// Four 31-bit random values joined by underscores and ending in the handler
				// extension, for example "12_345_6789_42.ArCacheItem". ProcessRequest uses the
				// bare file name of the request path as the cache key, so the key must stay a
				// plain file name.
				result = 
					string.Format(
					"{0}_{1}_{2}_{3}.{4}",
					NextRandom(),
					NextRandom(),
					NextRandom(),
					NextRandom(),
					WebCacheAccessHandler.HandlerExtension);
			}
			catch(Exception ex)
			{
				throw new WebCacheException(
					LocalizedStrings.GetString("WebCache_ErrorGeneratingKey"), ex);
			}

			return result;
		}
	}
    #endregion
}

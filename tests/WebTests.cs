/*
 * Runs the site in web/ inside its own ASP.NET application domain and checks a PDF export, a
 * paging postback of the HTML viewer, page images served from the cache and a compiled report URL;
 * a second fixture checks the web viewer's designer inside a project folder. StartSite copies the
 * site into a temporary folder, makes it the working directory and creates the host, and StopSite
 * undoes both. Each request builds a Worker, hands it to HttpRuntime, waits until the runtime
 * signals the end of the request and returns the bytes and the content type the Worker captured.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using NUnit.Framework;

namespace Tests
{
	/// <summary>
	/// The site (web/) runs in-process under ASP.NET (ApplicationHost), from a copy whose bin holds
	/// web/bin and this assembly; requests go through its web.config handlers and Default.aspx.
	/// </summary>
	[TestFixture]
	public class WebTests
	{
		/// <summary>
		/// cwd keeps the working directory that StopSite restores.
		/// </summary>
		private string site, cwd;
		private SiteHost host;

		[OneTimeSetUp]
		public void StartSite()
		{
			// Four levels up from the test output folder is taken as the folder that holds web/.
			string web = Path.GetFullPath(Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..", "..", "..", "web"));
			// A GUID in "N" format keeps each run's site folder separate.
			site = Path.Combine(Path.GetTempPath(), "website" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(site, "bin"));
			foreach (string file in new[] { "web.config", "Default.aspx", "orders.rpx", "orders.xml" })
				File.Copy(Path.Combine(web, file), Path.Combine(site, file));
			foreach (string dll in Directory.GetFiles(Path.Combine(web, "bin"), "*.dll"))
				File.Copy(dll, Path.Combine(site, "bin", Path.GetFileName(dll)));
			// CreateApplicationHost loads SiteHost inside the new domain, so this assembly must
			// sit in the site's bin folder.
			File.Copy(typeof(SiteHost).Assembly.Location, Path.Combine(site, "bin", "Tests.dll"));
			// the layout reads orders.xml from the working folder, as the site runs from web/
			cwd = Environment.CurrentDirectory;
			Environment.CurrentDirectory = site;
			host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", site);
		}

		[OneTimeTearDown]
		public void StopSite()
		{
			// Restored first, so the folder being deleted is no longer the working directory.
			Environment.CurrentDirectory = cwd;
			Directory.Delete(site, true);
		}

		private string Get(string page, string query, out string contentType)
		{
			return Encoding.UTF8.GetString(host.Request(page, query, null, out contentType));
		}

		[Test]
		public void RpxRequestAnswersAPdfOfTheReportRunWithItsParameter()
		{
			string contentType;
			// A null form makes this a GET; Category selects the rows the report runs with.
			byte[] pdf = host.Request("orders.rpx", "OutputFormat=Pdf&Category=Vegetable", null, out contentType);
			Assert.AreEqual("application/pdf", contentType);
			string path = Path.Combine(site, "orders.pdf");
			File.WriteAllBytes(path, pdf);
			// The "-" argument makes pdftotext write the text to standard output.
			string text = PdfTests.Run("pdftotext", path + " -");
			StringAssert.Contains("Leek", text);
			// Apple is in another category, so its absence shows the parameter filtered the rows.
			StringAssert.DoesNotContain("Apple", text);
			// unlicensed: the web notice stands beside the engine's own
			StringAssert.Contains("Evaluation: this web site runs", text);
			StringAssert.Contains("ActiveReports Evaluation", text);
			// A request for an .rpx file that does not exist answers with a page rather than a
			// PDF.
			StringAssert.Contains("not found on the server", Get("missing.rpx", "", out contentType));
		}

		[Test]
		public void HtmlViewerNextPagePostbackShowsPageTwo()
		{
			string contentType;
			string first = Get("Default.aspx", "", out contentType);
			StringAssert.Contains("Apple", first);
			// The event target and argument make the postback act as a click on the viewer's
			// next-page link.
			StringBuilder form = new StringBuilder("__EVENTTARGET=viewer&__EVENTARGUMENT=arvPageNext");
			// The pattern has two branches: hidden inputs with the name before the type fill
			// groups 1 and 2, and the view state and event validation fields found by id fill
			// groups 3 and 4. Only one pair is set in each match, so joining the groups yields the
			// name and the value.
			foreach (Match input in Regex.Matches(first, "<input name=\"([^\"]*)\" type=\"hidden\" value=\"([^\"]*)\"|id=\"(__VIEWSTATE|__EVENTVALIDATION)\" value=\"([^\"]*)\""))
				form.Append('&').Append(HttpUtility.UrlEncode(input.Groups[1].Value + input.Groups[3].Value)).Append('=').Append(HttpUtility.UrlEncode(input.Groups[2].Value + input.Groups[4].Value));
			// A non-null form turns the request into a POST carrying the fields gathered above.
			string second = Encoding.UTF8.GetString(host.Request("Default.aspx", "", form.ToString(), out contentType));
			StringAssert.Contains("Leek", second);
			StringAssert.DoesNotContain("Apple", second);
			StringAssert.Contains("name=\"viewerPageNumber\" type=\"hidden\" value=\"2\"", second);
		}

		[Test]
		public void HtmlPageImageIsServedFromTheCache()
		{
			string contentType;
			string html = Get("orders.rpx", "", out contentType);
			// The key is the run of digits and underscores before ".ArCacheItem" in the page's
			// image links.
			string key = Regex.Match(html, "[0-9_]+\\.ArCacheItem").Value;
			byte[] image = host.Request(key, "", null, out contentType);
			// A PNG file starts with a byte followed by the ASCII letters "PNG", so bytes 1 to 3
			// identify the format.
			Assert.AreEqual("PNG", Encoding.ASCII.GetString(image, 1, 3));
			// A key that is not in the cache, requested with WebFarmRequest=1, answers with an
			// empty body.
			Assert.IsEmpty(host.Request("1_2_3_4.ArCacheItem", "WebFarmRequest=1", null, out contentType));
		}

		[Test]
		public void CompiledReportUrlRunsItsClass()
		{
			string contentType;
			// The HTML output writes the title's space as &nbsp;.
			StringAssert.Contains("Compiled&nbsp;orders", Get("WebReports/WebReports.Orders.ActiveReport", "", out contentType));
		}
	}

	/// <summary>
	/// Lives in the site's application domain and runs one request there; a form makes it a POST.
	/// </summary>
	public class SiteHost : MarshalByRefObject
	{
		/// <summary>
		/// HttpRuntime may finish the request on another thread, so the call waits on Done before
		/// reading what the Worker collected; the result goes back to the test's domain as a byte
		/// array.
		/// </summary>
		public byte[] Request(string page, string query, string form, out string contentType)
		{
			Worker worker = new Worker(page, query, form);
			HttpRuntime.ProcessRequest(worker);
			worker.Done.WaitOne();
			contentType = worker.ContentType;
			return worker.Body.ToArray();
		}

		/// <summary>
		/// A null lease keeps the host object alive for as long as its domain lives, so the proxy
		/// held by the fixture stays usable between tests.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// Feeds one request to HttpRuntime and collects its response in memory instead of writing
		/// it to a stream.
		/// </summary>
		private class Worker : SimpleWorkerRequest
		{
			public readonly ManualResetEvent Done = new ManualResetEvent(false);
			public readonly MemoryStream Body = new MemoryStream();
			public string ContentType;
			private readonly byte[] form;
			private readonly string path;

			/// <summary>
			/// The form is sent as ASCII bytes; its fields are already URL-encoded.
			/// </summary>
			public Worker(string page, string query, string form) : base(page, query, TextWriter.Null)
			{
				this.form = form == null ? null : Encoding.ASCII.GetBytes(form);
				path = "/" + page;
			}

			// the whole page is the file path (the base class takes what follows its first '/' as path info)
			public override string GetUriPath()
			{
				return path;
			}

			public override string GetFilePath()
			{
				return path;
			}

			public override string GetPathInfo()
			{
				return "";
			}

			public override string GetHttpVerbName()
			{
				return form == null ? "GET" : "POST";
			}

			/// <summary>
			/// For a POST the runtime needs the form content type and the body length to parse the
			/// fields; all other headers come from the base class.
			/// </summary>
			public override string GetKnownRequestHeader(int index)
			{
				if (form != null && index == HeaderContentType)
					return "application/x-www-form-urlencoded";
				if (form != null && index == HeaderContentLength)
					return form.Length.ToString();
				return base.GetKnownRequestHeader(index);
			}

			public override byte[] GetPreloadedEntityBody()
			{
				return form;
			}

			/// <summary>
			/// Reporting the whole body as preloaded stops the runtime from asking the request for
			/// more bytes.
			/// </summary>
			public override bool IsEntireEntityBodyIsPreloaded()
			{
				return true;
			}

			public override void SendKnownResponseHeader(int index, string value)
			{
				// Keeps only the media type, so "text/html; charset=utf-8" becomes "text/html";
				// other headers are dropped.
				if (index == HeaderContentType)
					ContentType = value.Split(';')[0];
			}

			/// <summary>
			/// The response may arrive in several chunks, appended in order.
			/// </summary>
			public override void SendResponseFromMemory(byte[] data, int length)
			{
				Body.Write(data, 0, length);
			}

			public override void EndOfRequest()
			{
				Done.Set();
			}
		}
	}
}

namespace Tests
{
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.IO;
	using DataDynamics.ActiveReports.Web;
	using DataDynamics.ActiveReports.Web.Design;
	using NUnit.Framework;

	/// <summary>
	/// Part 015 as the IDE runs it: the stand-in IDE (stubs/Ide) opens the designer view of a web
	/// page of a project folder, the page gets a WebViewer and its designer.
	/// </summary>
	[TestFixture]
	public class WebDesignTests
	{
		/// <summary>
		/// A new project folder and designer host are made for each test by OpenPage and removed by
		/// Close.
		/// </summary>
		private string project;
		private Ide.DesignerHost host;
		private WebViewer viewer;

		[SetUp]
		public void OpenPage()
		{
			project = Path.Combine(Path.GetTempPath(), "webproject" + System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(project);
			// A minimal web.config that the designer adds its handlers to.
			File.WriteAllText(Path.Combine(project, "web.config"), "<configuration><system.web /></configuration>");
			File.WriteAllText(Path.Combine(project, "Default.aspx.cs"), "public partial class _Default : System.Web.UI.Page { }");
			// Orders.cs gives the project the report class that the ReportName converter is
			// expected to list.
			File.Copy(Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..", "..", "..", "web", "Orders.cs"), Path.Combine(project, "Orders.cs"));
			Ide.Dte ide = new Ide.Dte(project);
			host = ide.Solution.Projects[0].ProjectItems.Item("Default.aspx.cs").Open(EnvDTE.Constants.vsViewKindDesigner).Host;
			// Creating the viewer through the host sites it, which Context needs for its container
			// and services.
			viewer = (WebViewer)host.CreateComponent(typeof(WebViewer), "viewer");
			viewer.ID = "viewer"; // the page's markup names the control
		}

		[TearDown]
		public void Close()
		{
			Directory.Delete(project, true);
		}

		[Test]
		public void DesignerAddsTheHandlersToWebConfigAndShowsTheViewerType()
		{
			// the designer and converter come from WebViewer's attributes, as the IDE finds them
			WebViewerDesigner designer = (WebViewerDesigner)TypeDescriptor.CreateDesigner(viewer, typeof(IDesigner));
			// Initializing the designer writes the handler entries into the project's web.config.
			designer.Initialize(viewer);
			string config = File.ReadAllText(Path.Combine(project, "web.config"));
			StringAssert.Contains("path=\"*.rpx\" type=\"DataDynamics.ActiveReports.Web.Handlers.RpxHandler, Core", config);
			StringAssert.Contains("path=\"*.ArCacheItem\"", config);
			viewer.ViewerType = ViewerType.AcrobatReader;
			StringAssert.Contains("WebViewer</span> - viewer", designer.GetDesignTimeHtml());
			StringAssert.Contains("browser's PDF viewer", designer.GetDesignTimeHtml());
		}

		[Test]
		public void DesignerMadeAgainLeavesEachHandlerOnce()
		{
			// the page opened again in a later session: the viewer's designer is made anew
			for (int i = 0; i < 2; i++)
				TypeDescriptor.CreateDesigner(viewer, typeof(IDesigner)).Initialize(viewer);
			// Splitting on a path attribute yields one piece more than its occurrences, so 2 means
			// each handler is present once after two designers.
			string config = File.ReadAllText(Path.Combine(project, "web.config"));
			foreach (string path in new[] { "*.rpx", "*.ActiveReport", "*.ArCacheItem" })
				Assert.AreEqual(2, config.Split(new[] { "path=\"" + path + "\"" }, System.StringSplitOptions.None).Length, path);
		}

		[Test]
		public void ReportNameConverterListsTheProjectsReportClasses()
		{
			PropertyDescriptor reportName = TypeDescriptor.GetProperties(viewer)["ReportName"];
			Assert.IsInstanceOf<WebReportObjectConverter>(reportName.Converter);
			Assert.AreEqual(new[] { "WebReports.Orders" }, reportName.Converter.GetStandardValues(new Context(viewer, reportName)));
		}

		/// <summary>
		/// Gives the type converter the viewer, the property and the viewer's site; changes are
		/// always allowed and ignored.
		/// </summary>
		private class Context : ITypeDescriptorContext
		{
			private readonly IComponent component;

			public Context(IComponent component, PropertyDescriptor property)
			{
				this.component = component;
				PropertyDescriptor = property;
			}

			public IContainer Container { get { return component.Site.Container; } }
			public object Instance { get { return component; } }
			public PropertyDescriptor PropertyDescriptor { get; }
			public void OnComponentChanged() { }
			public bool OnComponentChanging() { return true; }
			public object GetService(System.Type service) { return component.Site.GetService(service); }
		}
	}
}

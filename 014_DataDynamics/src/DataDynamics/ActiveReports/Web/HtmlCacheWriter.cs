using System;
using System.IO;
using System.Web.Caching;
using DataDynamics.ActiveReports.Export.Html;

namespace DataDynamics.ActiveReports.Web
{
	/// <summary>
	/// The HTML export's output sink on a web server: every part goes into the ASP.NET cache under
	/// a new .ArCacheItem key, which is the URL the HTML refers to it by (WebCacheAccessHandler
	/// serves it). The first page, or the frameset when one is made, is also kept in _memoryStream
	/// for the response.
	/// </summary>
	internal class HtmlCacheWriter : IOutputHtml
	{
		internal MemoryStream _memoryStream;
		private readonly Cache _cache;
		private readonly TimeSpan _slidingExpiration;

		public HtmlCacheWriter(Cache cache, TimeSpan slidingExpiration)
		{
			_cache = cache;
			_slidingExpiration = slidingExpiration;
		}

		public string OutputHtmlData(HtmlOutputInfoArgs info)
		{
			MemoryStream data = new MemoryStream();
			info.OutputStream.Position = 0;
			info.OutputStream.CopyTo(data);
			if (info.OutputKind == HtmlOutputKind.Frameset || (info.OutputKind == HtmlOutputKind.HtmlPage && _memoryStream == null))
				_memoryStream = data;
			string key = Handlers.WebCacheAccessHandler.GenCacheKey();
			_cache.Insert(key, data.ToArray(), null, Cache.NoAbsoluteExpiration, _slidingExpiration);
			return key;
		}

		public void Finish()
		{
		}
	}
}

using System;
using System.Reflection;
using System.Security;
using System.Resources;
using System.Globalization;
using DataDynamics.ActiveReports.Export.Html;

namespace DataDynamics.ActiveReports.Export.Html
{
	/// <summary>
	/// Strongly typed resource accessor, a utility class used for looking up localized strings, etc.
	/// </summary>
	internal sealed class HtmlExportStrings
	{
		// This is the resource file name of this project.
		private const string BaseResourceName = "DataDynamics.ActiveReports.Export.Html.strings";

		internal const string HtmlExportDescription = "Desc_HtmlExport";

		internal const string TitleDescription = "Desc_HtmlExport_Title";

		internal const string RemoveVerticalSpaceDescription = "Desc_HtmlExport_RemoveVerticalSpace";

		internal const string OutputTypeDescription = "Desc_HtmlExport_OutputType";

		internal const string MultiPageDescription = "Desc_HtmlExport_MultiPage";

		internal const string IncludePageMarginsDescription = "Desc_HtmlExport_IncludePageMargins";

		internal const string IncludeHtmlHeaderDescription = "Desc_HtmlExport_IncludeHtmlHeader";

		internal const string CreateFramesetPageDescription = "Desc_HtmlExport_CreateFramesetPage";

		internal const string CharacterSetDescription = "Desc_HtmlExport_CharacterSet";

		internal const string BookmarkStyleDescription = "Desc_HtmlExport_BookmarkStyle";

		private ResourceManager _resMgr;

		// Constructor.
		private HtmlExportStrings() 
		{
			_resMgr = new ResourceManager(BaseResourceName, GetType().Module.Assembly);
		}
	
		// The singleton sContent managment object.
		private static HtmlExportStrings sContent = null;

		// The singleton for this sContent object.
		private static HtmlExportStrings SingletonContent() 
		{
			if (sContent == null)
			{
				System.Type lockObject = typeof(HtmlExportStrings);
				System.Threading.Monitor.Enter(lockObject);
				try 
				{
					if (sContent == null)
					{
						sContent = new HtmlExportStrings();
					}	
				}
				catch (Exception)
				{
				}
				finally
				{
					System.Threading.Monitor.Exit(lockObject);
				}
			}
			return sContent;
		}

		public static string Format(string name, params object[] args) 
		{
			return FormatWithCulture(null, name, args);
		}


		public static string FormatWithCulture(System.Globalization.CultureInfo culture, string name, params object[] args) 
		{
			HtmlExportStrings sC = SingletonContent();
			if (sC == null)
				return null;
			string resourceString = sC._resMgr.GetString(name, culture);
			if (args != null && args.Length > 0) 
			{
				return String.Format(resourceString, args);
			} 
			else 
			{
				return resourceString;
			}
		}
		

		public static string GetString(string name) 
		{
			return GetStringWithCulture(null, name);
		}
		

		public static string GetStringWithCulture(System.Globalization.CultureInfo culture, string name )
		{
			HtmlExportStrings sC = SingletonContent();
			if (sC == null)
				return null;
			return sC._resMgr.GetString(name, culture);
		}
	}
}

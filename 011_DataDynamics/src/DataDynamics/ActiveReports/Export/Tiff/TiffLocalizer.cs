/*
 * Defines the TIFF compression choices and a single shared localizer that reads values from the
 * named resources in the assembly holding this class. Every static getter calls GetLoader, which
 * creates the one instance on first use under a lock and traces the current cultures before and
 * after. A null culture argument makes ResourceManager use the current UI culture. Typed getters
 * return the resource only when its boxed type matches exactly, and otherwise return that type's
 * zero value. String and object getters return null when no loader could be built.
 */
using System;
using System.Drawing.Imaging;

namespace DataDynamics.ActiveReports.Export.Tiff
{
	#region Enums
	/// <summary>
	/// Specifies the compression scheme used for TIFF output.
	/// </summary>
	public enum CompressionScheme
	{
		None = 0,
		/// <summary>Run-Length Encoding</summary>
		Rle = 1,
		/// <summary>Modified CCITT Group 3 Fax Encoding</summary>
		Ccitt3 = 2,
		/// <summary>Lempel-Ziv &amp; Welch</summary>
		Lzw = 3,
	}
	#endregion

	internal sealed class TiffLocalizer
	{
		#region ResourceManager
		/// <summary>
		/// Resource base name handed to ResourceManager; it must match the name of the embedded
		/// resources in this class's assembly, or every lookup finds nothing.
		/// </summary>
		const string m_resource = "DataDynamics.ActiveReports.Export.Tiff.strings";
		#endregion
		#region Members
		//Validation
		internal const string ArgumentCannotBeEmpty = "ArgumentCannotBeEmpty";
		/// <summary>
		/// Each constant's value equals its own name and is used as a resource key for the getters
		/// below, as in GetString(NoPages).
		/// </summary>
		internal const string BadRelativePath = "BadRelativePath";
		//Common Errors
		internal const string ErrorPreparingDocument = "ErrorPreparingDocument";
		internal const string NoPages = "NoPages";
		//Export Service
		internal const string Description_TiffExport = "Description_TiffExport";
		internal const string Description_TiffExport_CompressionScheme = "Description_TiffExport_CompressionScheme";
		internal const string Category_TiffExport_CompressionScheme = "Category_TiffExport_CompressionScheme";
		internal const string Description_TiffExport_Dither = "Description_TiffExport_Dither";
		internal const string Category_TiffExport_Dither = "Category_TiffExport_Dither";
		#endregion

		/// <summary>
		/// One manager per instance; because there is only ever one instance, it serves all
		/// lookups.
		/// </summary>
		System.Resources.ResourceManager m_manager;

		TiffLocalizer()
		{
			// Resolves the assembly that contains this class, so the resources are looked up there
			// and not in the calling assembly.
			m_manager = new System.Resources.ResourceManager(m_resource, GetType().Module.Assembly);
		}

		/// <summary>
		/// Lazy singleton access: a check without the lock, then a second check inside the lock, so
		/// threads that race past the first check still build only one instance.
		/// </summary>
		static TiffLocalizer GetLoader()
		{
			if (m_loader == null)
			{
				App.Diagnostics.TraceLog.TraceFormat("Begin GetLoader (loader==null, CurrentUICulture:[{0}], CurrentCulture:[{1}])",
					new object[] { System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.CultureInfo.CurrentCulture });
				// The end trace reports this placeholder when construction succeeds, or the
				// exception text when it fails.
				string error = "<none>";
				try
				{
					lock (typeof(TiffLocalizer))
					{
						try
						{
							if (m_loader == null)
								m_loader = new TiffLocalizer();
						}
						catch (Exception ex)
						{
							// A failing constructor is only traced and not rethrown, so m_loader
							// stays null, callers get null or zero results, and the next call
							// tries again.
							error = ex.ToString();
						}
					}
				}
				finally
				{
					App.Diagnostics.TraceLog.TraceFormat("End GetLoader (loader==null, CurrentUICulture:[{0}], CurrentCulture:[{1}], ExceptionString=[{2}])",
						new object[] { System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.CultureInfo.CurrentCulture, error });
				}
			}
			return m_loader;
		}

		public static string GetFormattedString(string name, params object[] args)
		{
			return GetFormattedString(null, name, args);
		}

		public static string GetFormattedString(System.Globalization.CultureInfo culture, string name, params object[] args)
		{
			TiffLocalizer rm = GetLoader();
			if (rm == null)
				return null;
			string res = rm.m_manager.GetString(name, culture);

			// String.Format runs only when arguments are given, so with no arguments a template
			// containing braces comes back unchanged.
			if(args != null && args.Length > 0)
				return String.Format(res, args);
			else
				return res;
		}

		public static string GetString(string name)
		{
			return TiffLocalizer.GetString(null, name);
		}

		public static string GetString(System.Globalization.CultureInfo culture, string name)
		{
			TiffLocalizer rm = GetLoader();
			if (rm == null)
				return null;
			return rm.m_manager.GetString(name, culture);
		}

		public static bool GetBoolean(string name)
		{
			return GetBoolean(null, name);
		}

		/// <summary>
		/// The type test is exact, so a resource stored as Int32 read through GetInt64 or GetInt16
		/// yields 0, not a converted value.
		/// </summary>
		public static bool GetBoolean(System.Globalization.CultureInfo culture, string name)
		{
			bool ret = false;
			TiffLocalizer rm = GetLoader();
			if (rm != null)
			{
				object obj = rm.m_manager.GetObject(name, culture);
				if (obj is Boolean)
					ret = (Boolean)obj;
			}
			return ret;
		}

		public static char GetChar(string name)
		{
			return GetChar(null, name);
		}

		public static char GetChar(System.Globalization.CultureInfo culture, string name)
		{
			// '\0' is the result both for a missing resource and for one that is not a Char.
			char ret = '\0';
			TiffLocalizer rm = GetLoader();
			if (rm != null)
			{				
				object obj = rm.m_manager.GetObject(name, culture);
				if (obj is Char)
					ret = (Char)obj;
			}
			return ret;
		}

		public static byte GetByte(string name)
		{
			return GetByte(null, name);
		}
		
		public static byte GetByte(System.Globalization.CultureInfo culture, string name)
		{
			byte ret = 0;
			TiffLocalizer rm = GetLoader();
			if (rm != null)
			{				
				object obj = rm.m_manager.GetObject(name, culture);
				if (obj is Byte)
					ret = (Byte)obj;
			}
			return ret;
		}

		public static short GetInt16(string name)
		{
			return GetInt16(null, name);
		}

		public static short GetInt16(System.Globalization.CultureInfo culture, string name)
		{
			short ret = 0;
			TiffLocalizer rm = GetLoader();
			if (rm != null)
			{				
				object obj = rm.m_manager.GetObject(name, culture);
				if (obj is Int16)
					ret = (Int16)obj;
			}
			return ret;
		}

		public static int GetInt32(string name)
		{
			return GetInt32(null, name);
		}

		public static int GetInt32(System.Globalization.CultureInfo culture, string name)
		{
			int ret = 0;
			TiffLocalizer rm = GetLoader();
			if (rm != null)
			{				
				object obj = rm.m_manager.GetObject(name, culture);
				if (obj is Int32)
					ret = (Int32)obj;
			}
			return ret;
		}

		public static long GetInt64(string name)
		{
			return GetInt64(null, name);
		}

		public static long GetInt64(System.Globalization.CultureInfo culture, string name)
		{
			long ret = 0;
			TiffLocalizer rm = GetLoader();
			if (rm != null)
			{				
				object obj = rm.m_manager.GetObject(name, culture);
				if (obj is Int64)
					ret = (Int64)obj;
			}
			return ret;
		}

		public static float GetSingle(string name)
		{
			return GetSingle(null, name);
		}

		public static float GetSingle(System.Globalization.CultureInfo culture, string name)
		{
			float ret = 0;
			TiffLocalizer rm = GetLoader();
			if (rm != null)
			{				
				object obj = rm.m_manager.GetObject(name, culture);
				if (obj is Single)
					ret = (Single)obj;
			}
			return ret;
		}

		public static double GetDouble(string name)
		{
			return GetDouble(null, name);
		}

		public static double GetDouble(System.Globalization.CultureInfo culture, string name)
		{
			double ret = 0;
			TiffLocalizer rm = GetLoader();
			if (rm != null)
			{				
				object obj = rm.m_manager.GetObject(name, culture);
				if (obj is Double)
					ret = (Double)obj;
			}
			return ret;
		}

		public static object GetObject(string name)
		{
			return GetObject(null, name);
		}

		/// <summary>
		/// Returns the raw resource object without any type check, or null when the loader is
		/// unavailable.
		/// </summary>
		public static object GetObject(System.Globalization.CultureInfo culture, string name)
		{
			TiffLocalizer rm = GetLoader();

			if (rm == null)
				return null;

			return rm.m_manager.GetObject(name, culture);
		}

		/// <summary>
		/// The shared instance; it is assigned only inside GetLoader's lock.
		/// </summary>
		static TiffLocalizer m_loader = null;
	}
}

/*
 * Looks up this assembly's "strings" resources by key through one shared ResourceManager, created
 * on first use. Every public getter fetches that shared loader first; if creating it failed, the
 * string and object getters return null and the typed getters return their type's default. The
 * typed getters also return that default unless the stored resource is boxed as exactly the
 * requested type. Passing a null culture lets the ResourceManager use the current UI culture.
 */
#pragma warning disable 1591

using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace DataDynamics.ActiveReports.Export.Rtf
{
	internal sealed class LocalizedStrings
	{
		/// <summary>
		/// The ResourceManager looks up this name in the assembly that holds this type, so it must
		/// match the embedded resource name exactly.
		/// </summary>
		private const string BaseName = "DataDynamics.ActiveReports.Export.Rtf.strings";

		/// <summary>
		/// These constants are resource keys, passed as the name argument of the getters below.
		/// </summary>
		internal const string ArgumentCannotBeEmpty = "ArgumentCannotBeEmpty";
		internal const string BadRelativePath = "BadRelativePath";
		internal const string ErrorPreparingDocument = "ErrorPreparingDocument";
		internal const string NoPages = "NoPages";
		internal const string ErrorUnexpectedCommon = "ErrorUnexpectedCommon";
		internal const string DescriptionRtfExport = "Description_RtfExport";

		/// <summary>
		/// Stays null until the first lookup, and stays null while construction keeps failing.
		/// </summary>
		private static LocalizedStrings loader = null;

		private System.Resources.ResourceManager resourceManager;	// the resource manager

		// NOTE: class is "sealed", constructor is "private".  DO NOT CHANGE!
		private LocalizedStrings()
		{
			resourceManager = new System.Resources.ResourceManager(BaseName, GetType().Module.Assembly);
		}

		// Gets loader
		private static LocalizedStrings GetLoader()
		{
			// Lock the static member to avoid multiple instantiation in the multithreaded environment
			if (loader == null)
			{
				App.Diagnostics.TraceLog.TraceFormat("Begin GetLoader (loader==null, CurrentUICulture:[{0}], CurrentCulture:[{1}])", System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.CultureInfo.CurrentCulture);
				string exceptionString = "<none>";
				// The null check is repeated inside the lock so that a thread that waited here
				// does not build a second instance.
				lock (typeof(LocalizedStrings))
				{
					try
					{
						if (loader == null)
						{
							loader = new LocalizedStrings();
						}
					}
					catch (System.Exception e)
					{
						// A construction failure is only traced, not rethrown; loader stays null,
						// so this call returns null and the next call tries again.
						exceptionString = e.ToString();
					}
					finally
					{
						App.Diagnostics.TraceLog.TraceFormat("End GetLoader (loader==null, CurrentUICulture:[{0}], CurrentCulture:[{1}], ExceptionString=[{2}])", System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.CultureInfo.CurrentCulture, exceptionString);
					}
				}
			}
			return loader;
		}



		public static string GetFormattedString(string name, params object[] args)
		{
			// A null culture makes the ResourceManager resolve against the current UI culture.
			return GetFormattedString(null, name, args);
		}


		public static string GetFormattedString(System.Globalization.CultureInfo culture, string name, params object[] args)
		{
			LocalizedStrings cultureInfo = GetLoader();
			if (cultureInfo == null) return null;
			// An unknown key gives a null string here.
			string resString = cultureInfo.resourceManager.GetString(name, culture);

			// Formatting is applied only when at least one argument is given, so a resource
			// containing braces comes back verbatim when there are no arguments.
			if (args != null && args.Length > 0)
				return String.Format(resString, args);
			else
				return resString;
		}


		public static string GetString(string name)
		{
			return GetString(null, name);
		}


		public static string GetString(System.Globalization.CultureInfo culture, string name)
		{
			LocalizedStrings cultureInfo = GetLoader();
			if (cultureInfo == null) return null;
			return cultureInfo.resourceManager.GetString(name, culture);
		}


		public static bool GetBoolean(string name)
		{
			return GetBoolean(null, name);
		}


		public static bool GetBoolean(System.Globalization.CultureInfo culture, string name)
		{
			// Default returned when the loader is missing, the key is absent or the stored value
			// is not a bool.
			bool result = false;
			LocalizedStrings cultureInfo = GetLoader();
			if (cultureInfo != null)
			{
				object resObj = cultureInfo.resourceManager.GetObject(name, culture);
				// The is-test needs the exact boxed type: a resource stored as the string "true"
				// still yields false.
				if (resObj is bool)
					result = Convert.ToBoolean(resObj);
			}
			return result;
		}


		public static char GetChar(string name)
		{
			return GetChar(null, name);
		}


		public static char GetChar(System.Globalization.CultureInfo culture, string name)
		{
			char result = '\0';
			LocalizedStrings cultureInfo = GetLoader();
			if (cultureInfo != null)
			{
				object resObj = cultureInfo.resourceManager.GetObject(name, culture);
				if (resObj is char)
					result = Convert.ToChar(resObj);
			}
			return result;
		}


		public static byte GetByte(string name)
		{
			return GetByte(null, name);
		}


		public static byte GetByte(System.Globalization.CultureInfo culture, string name)
		{
			byte result = 0;
			LocalizedStrings cultureInfo = GetLoader();
			if (cultureInfo != null)
			{
				object resObj = cultureInfo.resourceManager.GetObject(name, culture);
				// A resource stored as an int is not a byte, so a stored int 5 makes this return
				// 0.
				if (resObj is byte)
					result = Convert.ToByte(resObj);
			}
			return result;
		}


		public static short GetInt16(string name)
		{
			return GetInt16(null, name);
		}


		public static short GetInt16(System.Globalization.CultureInfo culture, string name)
		{
			short result = 0;
			LocalizedStrings cultureInfo = GetLoader();
			if (cultureInfo != null)
			{
				object resObj = cultureInfo.resourceManager.GetObject(name, culture);
				if (resObj is short)
					result = Convert.ToInt16(resObj);
			}
			return result;
		}


		public static int GetInt32(string name)
		{
			return GetInt32(null, name);
		}


		public static int GetInt32(System.Globalization.CultureInfo culture, string name)
		{
			int result = 0;
			LocalizedStrings cultureInfo = GetLoader();
			if (cultureInfo != null)
			{
				object resObj = cultureInfo.resourceManager.GetObject(name, culture);
				// The type match is exact here as well: a stored short or long value makes this
				// return 0, not the number.
				if (resObj is int)
					result = Convert.ToInt32(resObj);
			}
			return result;
		}


		public static long GetInt64(string name)
		{
			return GetInt64(null, name);
		}


		public static long GetInt64(System.Globalization.CultureInfo culture, string name)
		{
			long result = 0;
			LocalizedStrings cultureInfo = GetLoader();
			if (cultureInfo != null)
			{
				object resObj = cultureInfo.resourceManager.GetObject(name, culture);
				if (resObj is long)
					result = Convert.ToInt64(resObj);
			}
			return result;
		}


		public static float GetSingle(string name)
		{
			return GetSingle(null, name);
		}


		public static float GetSingle(System.Globalization.CultureInfo culture, string name)
		{
			float result = 0;
			LocalizedStrings cultureInfo = GetLoader();
			if (cultureInfo != null)
			{
				object resObj = cultureInfo.resourceManager.GetObject(name, culture);
				if (resObj is float)
					result = Convert.ToSingle(resObj);
			}
			return result;
		}


		public static double GetDouble(string name)
		{
			return GetDouble(null, name);
		}


		public static double GetDouble(System.Globalization.CultureInfo culture, string name)
		{
			double result = 0;
			LocalizedStrings cultureInfo = GetLoader();
			if (cultureInfo != null)
			{
				object resObj = cultureInfo.resourceManager.GetObject(name, culture);
				if (resObj is double)
					result = Convert.ToDouble(resObj);
			}
			return result;
		}


		public static object GetObject(string name)
		{
			return GetObject(null, name);
		}


		public static object GetObject(System.Globalization.CultureInfo culture, string name)
		{
			LocalizedStrings cultureInfo = GetLoader();
			if (cultureInfo == null) return null;
			// Returns the raw resource object with no type check, or null for an unknown key.
			return cultureInfo.resourceManager.GetObject(name, culture);
		}
	}
}

#pragma warning restore 1591

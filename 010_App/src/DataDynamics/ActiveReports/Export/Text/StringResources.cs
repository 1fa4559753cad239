/*
 * Gives static, culture-aware access to the text export's localized resources through one lazily
 * created ResourceManager. Every getter first calls GetLoader; if that instance could not be
 * built, string and object getters return null and typed getters return their type's default. The
 * typed getters read the raw resource object and accept it only when it is exactly the requested
 * type, so a missing or differently typed entry also yields the default. The constants at the end
 * are key names for callers to pass in.
 */
namespace DataDynamics.ActiveReports.Export.Text
{	
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using DataDynamics.ActiveReports;
    using DataDynamics.ActiveReports.Export;
    using App.Diagnostics;

	internal sealed class StringResources
	{
		#region | Private Constructors |

		/// <summary>
		/// Private, so instances come only from GetLoader; resources are looked up by base name in
		/// the assembly that contains this class.
		/// </summary>
		StringResources()
		{
			resources = new System.Resources.ResourceManager(
				resourceString, GetType().Module.Assembly);
		}

      /// <summary>
      /// Builds the shared instance on first use with a double check: the unlocked test skips
      /// locking once loader is set, and the second test inside the lock keeps two threads from
      /// both constructing it.
      /// </summary>
      private static StringResources GetLoader()
      {
         if (loader == null)
         {
            TraceLog.TraceFormat("Begin GetLoader (loader==null, CurrentUICulture:[{0}], CurrentCulture:[{1}])", new object[] { System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.CultureInfo.CurrentCulture });

            string excString = "<none>";
            lock (typeof(StringResources))
            {
               // A constructor failure is caught and only logged, leaving loader null so this call
               // returns null and the next call tries again.
               try
               {
                  if (loader == null)
                     loader = new StringResources();
               }
               catch (Exception e)
               {
                  excString = e.ToString();
               }
               finally
               {
                  TraceLog.TraceFormat("End GetLoader (loader==null, CurrentUICulture:[{0}], CurrentCulture:[{1}], ExceptionString=[{2}])", new object[] { System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.CultureInfo.CurrentCulture, excString });
               }
            }
         }
         return loader;
      }

      #endregion

		#region | Public Methods |

		public static string GetFormattedString(string name, 
			params object[] args)
		{
			return StringResources.GetFormattedStringForCulture(null, name, args);
		}

		/// <summary>
		/// A null culture lets ResourceManager use the current UI culture, which is how the
		/// culture-less overloads behave.
		/// </summary>
		public static string GetFormattedStringForCulture(System.Globalization.CultureInfo culture, 
			string name, params object[] args)
		{
			StringResources s = StringResources.GetLoader();
			if (s == null)
				return null;
			string retVal = s.resources.GetString(name, culture);
			// Formatting is skipped when no arguments are given, so braces in the resource come
			// back unchanged; a missing resource with arguments makes String.Format throw
			// ArgumentNullException.
			if (args != null && args.Length > 0)
				return String.Format(retVal, args);
			return retVal;
		}

		public static string GetString(string name)
		{
			return StringResources.GetStringForCulture(null, name);
		}

		public static string GetStringForCulture(System.Globalization.CultureInfo culture, 
			string name)
		{
         StringResources s = StringResources.GetLoader();
         if (s == null)
            return null;
			return s.resources.GetString(name, culture);
		}

		public static bool GetBool(string name)
		{
			return StringResources.GetBoolForCulture(null, name);
		}

		public static bool GetBoolForCulture(System.Globalization.CultureInfo culture, 
			string name)
		{
			bool retVal = false;
         StringResources s = StringResources.GetLoader();
         if (s != null)
         {
				// A missing name gives null and a resource of another type fails the is test, so
				// both return false.
				object obj = s.resources.GetObject(name, culture);
				if (obj is bool)
				{
					retVal = (bool)obj;
				}
			}
			return retVal;
		}

		public static char GetChar(string name)
		{
			return StringResources.GetCharForCulture(null, name);
		}

		public static char GetCharForCulture(System.Globalization.CultureInfo culture, 
		                      string name)
		{
			// As in the other typed getters, this default ('\0' here, 0 for the numeric ones) is
			// what callers see when there is no loader, no entry or an entry of another type.
			char retVal = '\0';
			StringResources s = StringResources.GetLoader();
			if (s != null)
			{
				object obj = s.resources.GetObject(name, culture);
				if (obj is char)
				{
					retVal = (char)obj;
				}
			}
			return retVal;
		}

		public static byte GetByte(string name)
		{
			return StringResources.GetByteForCulture(null, name);
		}

		public static byte GetByteForCulture(System.Globalization.CultureInfo culture, 
		                      string name)
		{
			byte retVal = 0;
			StringResources s = StringResources.GetLoader();
			if (s != null)
			{
				object obj = s.resources.GetObject(name, culture);
				if (obj is byte)
				{
					retVal = (byte)obj;
				}
			}
			return retVal;
		}

		public static short GetShort(string name)
		{
			return StringResources.GetShortForCulture(null, name);
		}

		public static short GetShortForCulture(System.Globalization.CultureInfo culture, 
		                       string name)
		{
			short retVal = 0;
			StringResources s = StringResources.GetLoader();
			if (s != null)
			{
				object obj = s.resources.GetObject(name, culture);
				if (obj is short)
				{
					retVal = (short)obj;
				}
			}
			return retVal;
		}

		public static int GetInt(string name)
		{
			return StringResources.GetIntForCulture(null, name);
		}

		public static int GetIntForCulture(System.Globalization.CultureInfo culture, 
		                     string name)
		{
			int retVal = 0;
			StringResources s = StringResources.GetLoader();
			if (s != null)
			{
				object obj = s.resources.GetObject(name, culture);
				// The is test needs an exact boxed int; an entry stored as short or long is not
				// converted and returns 0.
				if (obj is int)
				{
					retVal = (int)obj;
				}
			}
			return retVal;
		}

		public static long GetLong(string name)
		{
			return StringResources.GetLongForCulture(null, name);
		}

		public static long GetLongForCulture(System.Globalization.CultureInfo culture, 
		                      string name)
		{
			long retVal = 0;
			StringResources s = StringResources.GetLoader();
			if (s != null)
			{
				object obj = s.resources.GetObject(name, culture);
				if (obj is long)
				{
					retVal = (long)obj;
				}
			}
			return retVal;
		}

		public static float GetFloat(string name)
		{
			return StringResources.GetFloatForCulture(null, name);
		}

		public static float GetFloatForCulture(System.Globalization.CultureInfo culture, 
		                       string name)
		{
			float retVal = 0;
			StringResources s = StringResources.GetLoader();
         if (s != null)
         {
				object obj = s.resources.GetObject(name, culture);
				if (obj is float)
				{
					retVal = (float)obj;
				}
			}
			return retVal;
		}

		public static double GetDouble(string name)
		{
			return StringResources.GetDoubleForCulture(null, name);
		}

		public static double GetDoubleForCulture(System.Globalization.CultureInfo culture, 
		                        string name)
		{
			double retVal = 0d;
         StringResources s = StringResources.GetLoader();
         if (s != null)
         {
				object obj = s.resources.GetObject(name, culture);
				if (obj is double)
				{
					retVal = (double)obj;
				}
			}
			return retVal;
		}

		public static object GetObject(string name)
		{
			return StringResources.GetObjectForCulture(null, name);
		}

		public static object GetObjectForCulture(System.Globalization.CultureInfo culture, 
		                        string name)
		{
         StringResources s = StringResources.GetLoader();
         if (s == null)
            return null;
			return s.resources.GetObject(name, culture);
		}

		#endregion

		#region | Private Fields |

		/// <summary>
		/// Shared instance set by GetLoader; it stays null until a construction succeeds.
		/// </summary>
		static StringResources loader = null;

		/// <summary>
		/// Manager used by every getter.
		/// </summary>
		private System.Resources.ResourceManager resources;
		#endregion

		#region | Public Fields |

		#region CommonLocalization

		/// <summary>
		/// Base name handed to the ResourceManager; it must match the name of the resources
		/// embedded in this assembly.
		/// </summary>
		const string resourceString = 
			"DataDynamics.ActiveReports.Export.Text.strings";

		#endregion
		#region Api error messages
		/// <summary>
		/// Each constant below has the same text as its name and is meant as the name argument to
		/// the getters.
		/// </summary>
		internal const string ArgumentCannotBeEmpty = "ArgumentCannotBeEmpty";

		internal const string BadRelativePath = "BadRelativePath";

		#endregion
		#region Common error messages
		internal const string ErrorPreparingDocument = "ErrorPreparingDocument";
		internal const string ErrorClippingCanvasItem = "ErrorClippingCanvasItem";
		internal const string ErrorUnexpectedCommon = "ErrorUnexpectedCommon";
		internal const string NoPages = "NoPages";

		#endregion
		#region Resources for attributes

		/// <summary>
		/// Keys whose values describe and categorize the text export's encoding, page delimiter,
		/// text delimiter and empty-line settings.
		/// </summary>
		internal const string Description_TextExport = "Description_TextExport";
		internal const string Desc_TextExport_Encoding = 
			"Desc_TextExport_Encoding";
		internal const string Category_TextExport_Encoding = 
			"Category_TextExport_Encoding";
		internal const string Desc_TextExport_PageDelimiter = 
			"Desc_TextExport_PageDelimiter";
		internal const string Category_TextExport_PageDelimiter = 
			"Category_TextExport_PageDelimiter";
		internal const string Desc_TextExport_TextDelimiter = 
			"Desc_TextExport_TextDelimiter";
		internal const string Category_TextExport_TextDelimiter = 
			"Category_TextExport_TextDelimiter";
		internal const string Desc_TextExport_SupressEmptyLines = 
			"Desc_TextExport_SupressEmptyLines";
		internal const string Category_TextExport_SupressEmptyLines = 
			"Category_TextExport_SupressEmptyLines";

		#endregion
		#endregion
	}
}

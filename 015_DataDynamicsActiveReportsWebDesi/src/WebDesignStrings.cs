/*
 * Gives static access to this assembly's embedded strings resource, plus the key constants that
 * the designer code passes in. The first call to Instance builds the only instance, which holds a
 * ResourceManager, and every static getter goes through it. Each getter has an overload without a
 * culture that passes null, so ResourceManager falls back to the current UI culture. The typed
 * getters return their type's default when the key is missing or holds a value of a different
 * type. GetObject, GetString and GetFormattedString return the lookup unchanged.
 */
namespace DataDynamics.ActiveReports.Web.Design
{
    using System.Globalization;
    using System.Resources;

    internal sealed class WebDesignStrings
    {
        /// <summary>
        /// Private, so the only instance is the one Instance creates; the resource base name is
        /// resolved in the assembly that holds this class.
        /// </summary>
        private WebDesignStrings()
        {
            this.resources = new ResourceManager("DataDynamics.ActiveReports.Web.Design.strings", this.GetType().Module.Assembly);
        }

        public static bool GetBoolean(string key) => GetBoolean(null, key);

        /// <summary>
        /// Unboxes only a stored bool; for example, a stored string "true" fails the is test and
        /// yields false.
        /// </summary>
        public static bool GetBoolean(CultureInfo culture, string key)
        {
            bool value = false;
            WebDesignStrings loader = Instance;
            if (loader != null)
            {
                object o = loader.resources.GetObject(key, culture);
                if (o is bool)
                {
                    value = (bool) o;
                }
            }
            return value;
        }

        public static byte GetByte(string key) => GetByte(null, key);

        /// <summary>
        /// A resource stored as an int is not a byte, so it yields 0 here instead of being
        /// converted.
        /// </summary>
        public static byte GetByte(CultureInfo culture, string key)
        {
            byte num = 0;
            WebDesignStrings loader = Instance;
            if (loader != null)
            {
                object o = loader.resources.GetObject(key, culture);
                if (o is byte)
                {
                    num = (byte) o;
                }
            }
            return num;
        }

        public static char GetChar(string key) => GetChar(null, key);

        public static char GetChar(CultureInfo culture, string key)
        {
            char ch = '\0';
            WebDesignStrings loader = Instance;
            if (loader != null)
            {
                object o = loader.resources.GetObject(key, culture);
                if (o is char)
                {
                    ch = (char) o;
                }
            }
            return ch;
        }

        public static double GetDouble(string key) => GetDouble(null, key);

        /// <summary>
        /// Boxed values unbox only to their exact type, so a float resource yields 0.0 here.
        /// </summary>
        public static double GetDouble(CultureInfo culture, string key)
        {
            double num = 0.0;
            WebDesignStrings loader = Instance;
            if (loader != null)
            {
                object o = loader.resources.GetObject(key, culture);
                if (o is double)
                {
                    num = (double) o;
                }
            }
            return num;
        }

        public static float GetSingle(string key) => GetSingle(null, key);

        public static float GetSingle(CultureInfo culture, string key)
        {
            float num = 0f;
            WebDesignStrings loader = Instance;
            if (loader != null)
            {
                object o = loader.resources.GetObject(key, culture);
                if (o is float)
                {
                    num = (float) o;
                }
            }
            return num;
        }

        public static int GetInt32(string key) => GetInt32(null, key);

        public static int GetInt32(CultureInfo culture, string key)
        {
            int num = 0;
            WebDesignStrings loader = Instance;
            if (loader != null)
            {
                object o = loader.resources.GetObject(key, culture);
                if (o is int)
                {
                    num = (int) o;
                }
            }
            return num;
        }

        public static long GetInt64(string key) => GetInt64(null, key);

        public static long GetInt64(CultureInfo culture, string key)
        {
            long num = 0L;
            WebDesignStrings loader = Instance;
            if (loader != null)
            {
                object o = loader.resources.GetObject(key, culture);
                if (o is long)
                {
                    num = (long) o;
                }
            }
            return num;
        }

        public static object GetObject(string key) => GetObject(null, key);

        /// <summary>
        /// Returns whatever the resource table holds for the key, or null when it holds nothing;
        /// there is no type check.
        /// </summary>
        public static object GetObject(CultureInfo culture, string key)
        {
            WebDesignStrings loader = Instance;
            if (loader == null)
            {
                return null;
            }
            return loader.resources.GetObject(key, culture);
        }

        public static short GetInt16(string key) => GetInt16(null, key);

        public static short GetInt16(CultureInfo culture, string key)
        {
            short num = 0;
            WebDesignStrings loader = Instance;
            if (loader != null)
            {
                object o = loader.resources.GetObject(key, culture);
                if (o is short)
                {
                    num = (short) o;
                }
            }
            return num;
        }

        public static string GetFormattedString(string key, params object[] args) => GetFormattedString(null, key, args);

        /// <summary>
        /// With no arguments the stored string comes back as it is, so braces in it are not treated
        /// as format items. With arguments, string.Format fills {0}, {1} and so on; for example
        /// "Cannot open {0}" with "a.rpx" gives "Cannot open a.rpx". The culture only selects the
        /// resource, and formatting uses the current culture. A missing key gives a null format,
        /// which string.Format rejects with ArgumentNullException.
        /// </summary>
        public static string GetFormattedString(CultureInfo culture, string key, params object[] args)
        {
            WebDesignStrings loader = Instance;
            if (loader == null)
            {
                return null;
            }
            string format = loader.resources.GetString(key, culture);
            if ((args != null) && (args.Length > 0))
            {
                return string.Format(format, args);
            }
            return format;
        }

        public static string GetString(string key) => GetString(null, key);

        public static string GetString(CultureInfo culture, string key)
        {
            WebDesignStrings loader = Instance;
            if (loader == null)
            {
                return null;
            }
            return loader.resources.GetString(key, culture);
        }

        private ResourceManager resources;
        private static WebDesignStrings instance = null;
        /// <summary>
        /// Resource keys; each constant's value must equal an entry name in the strings resource,
        /// or the lookups for it return null.
        /// </summary>
        internal const string CantAddAssemblyReferenceKey = "WebConfigEditor_CantAddAssemblyReference";
        internal const string CantAddHandlersKey = "WebConfigEditor_CantAddHandlers";
        internal const string CantEditWebConfigKey = "WebConfigEditor_CantEditWebConfig";
        internal const string WebConfigNotFoundKey = "WebConfigEditor_WebConfigNotFound";
        internal const string HintAcrobatViewerKey = "WebViewerDesigner_HintAcrobatViewer";
        internal const string HintActiveXViewerKey = "WebViewerDesigner_HintActiveXViewer";
        internal const string HintHtmlViewerKey = "WebViewerDesigner_HintHtmlViewer";
        internal const string InvalidControlKey = "WebViewerDesigner_InvalidControl";
        internal const string SpecifyReportKey = "WebViewerDesigner_SpeicifyReport";

        private static WebDesignStrings Instance
        {
            get
            {
                // The outer test skips the lock once the instance exists; the inner test stops two
                // threads that both saw null from each building an instance.
                if (instance == null)
                {
                    lock (typeof(WebDesignStrings))
                    {
                        if (instance == null)
                        {
                            instance = new WebDesignStrings();
                        }
                    }
                }
                return instance;
            }
        }
    }
}

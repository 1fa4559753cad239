/*
 * Declares the public enums and delegate used to choose web report output and viewer type,
 * internal status enums, and a resource loader with two attributes that depend on it.
 * LocalizedStrings creates a single ResourceManager over an embedded resource set and returns
 * typed values or strings by key, falling back to defaults when the loader or value is
 * unavailable. The shared state is the static instance, created once under a lock on first use.
 * LocalizedCategoryAttribute and LocalizedDescriptionAttribute treat their constructor text as a
 * resource key and resolve it through LocalizedStrings when first read.
 */
namespace DataDynamics.ActiveReports.Web
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Values are explicit and not in declaration order. Pdf is 0, so an unassigned OutputFormat
    /// field defaults to Pdf, not Html.
    /// </summary>
    public enum OutputFormat
    {
        Html = 1,
        Pdf = 0,
        Rdf2 = 2,
        Rdf3 = 3
    }

    /// <summary>
    /// Handler signature with the usual sender and event-argument pair; the argument type carries
    /// the queuing details.
    /// </summary>
    public delegate void QueuingReportEventHandler(object sender, QueuingReportEventArgs e);

    /// <summary>
    /// HtmlViewer is 0, so it is the default(ViewerType) value. Casting stored integers back to
    /// this enum depends on these exact numbers.
    /// </summary>
    public enum ViewerType
    {
        AcrobatReader = 3,
        ActiveXViewer = 2,
        HtmlViewer = 0,
        RawHtml = 1
    }
}

namespace ResultCodes
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Every error member is negative and the three other members are 0 to 2, so a sign test
    /// separates errors from the rest. Success is the default value.
    /// </summary>
    internal enum LoadResult
    {
        Success = 0,
        Warning = 1,
        Partial = 2,
        ErrorGeneral = -1,
        ErrorIO = -2,
        ErrorFormat = -3,
        ErrorTimeout = -4,
        ErrorAccess = -5,
        ErrorNotFound = -6
    }

    /// <summary>
    /// The values are not contiguous: 2 through 8 have no name, so casting, for example, 5 yields
    /// an unnamed RenderMode. Unknown is -1 rather than 0, so an unassigned field reads as Default.
    /// </summary>
    internal enum RenderMode
    {
        Default = 0,
        Fast = 1,
        Maximum = 9,
        Unknown = -1
    }

    /// <summary>
    /// None is 0, so a fresh field starts in the None state.
    /// </summary>
    internal enum ExportState
    {
        Active = 1,
        Completed = 2,
        None = 0
    }

    /// <summary>
    /// Pending is 0 and is therefore the default; Failed alone sits below zero.
    /// </summary>
    internal enum ProgressState
    {
        Failed = -1,
        Pending = 0,
        Running = 1,
        Paused = 2,
        Stopping = 3,
        Stopped = 4
    }

}

namespace DataDynamics.ActiveReports.Web
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The string constants are resource keys, and nearly every value equals its constant's name.
    /// ExportSettings is different: its value contains a space, so the resource entry must carry
    /// that exact spelling.
    /// </summary>
    internal sealed class LocalizedStrings
    {
        /// <summary>
        /// Set once in the private constructor and read by every static getter through the shared
        /// instance.
        /// </summary>
        private ResourceManager resourceManager;
        internal const string ExecutionTookToLongException_DefaultMessage = "ExecutionTookToLongException_DefaultMessage";
        internal const string ActiveReportsWebCacheException_DefaultMessage = "ActiveReportsWebCacheException_DefaultMessage";
        internal const string ActiveReportsExportException_DefaultMessage = "ActiveReportsExportException_DefaultMessage";
        internal const string ActiveReportsExportException_AdditionalInfo = "ActiveReportsExportException_AdditionalInfo";
        internal const string CouldNotLoadActiveReportQueue = "CouldNotLoadActiveReportQueue";
        internal const string CodeDomSerializer_SerializeInvalidType = "CodeDomSerializer_SerializeInvalidType";
        internal const string CompiledReportHandler_AssemblyNotFound = "CompiledReportHandler_AssemblyNotFound";
        internal const string CompiledReportHandler_CannotLoadReport = "CompiledReportHandler_CannotLoadReport";
        internal const string CompiledReportHandler_CannotInitReport = "CompiledReportHandler_CannotInitReport";
        internal const string WebCache_ErrorGeneratingKey = "WebCache_ErrorGeneratingKey";
        internal const string CannotInitExportComponent = "CannotInitExportComponent";
        internal const string ActiveReportQueue_ReportRecieptNotFound = "ActiveReportQueue_ReportRecieptNotFound";
        internal const string DocumentContainsNoPages = "DocumentContainsNoPages";
        internal const string ArgumentCannotBeEmpty = "ArgumentCannotBeEmpty";
        internal const string ReportNotAvailable = "ReportNotAvailable";
        internal const string WebViewer_GoToLabelText = "WebViewer_GoToLabelText";
        internal const string WebViewer_GotoPageTextBoxToolTip = "WebViewer_GotoPageTextBoxToolTip";
        internal const string WebViewer_OfLabelText = "WebViewer_OfLabelText";
        internal const string WebViewer_FindLabelText = "WebViewer_FindLabelText";
        internal const string WebViewer_FindLabelToolTip = "WebViewer_FindLabelToolTip";
        internal const string WebViewer_FirstPageButtonToolTip = "WebViewer_FirstPageButtonToolTip";
        internal const string WebViewer_PrevPageButtonTooltip = "WebViewer_PrevPageButtonTooltip";
        internal const string WebViewer_NextPageButtonTooltip = "WebViewer_NextPageButtonTooltip";
        internal const string WebViewer_LastPageButtonTooltip = "WebViewer_LastPageButtonTooltip";
        internal const string ActiveReports = "ActiveReports";
        internal const string ExportSettings = "Export Settings";
        internal const string Description_WebViewer = "Description_WebViewer";
        internal const string Description_WebViewer_Report = "Description_WebViewer_Report";
        internal const string Description_WebViewer_ViewerType = "Description_WebViewer_ViewerType";
        internal const string Description_WebViewer_SlidingExpirationInterval = "Description_WebViewer_SlidingExpirationInterval";
        internal const string Description_WebViewer_MaxReportRunTime = "Description_WebViewer_MaxReportRunTime";
        internal const string Description_WebViewer_CodeBase = "Description_WebViewer_CodeBase";
        internal const string Description_HtmlExportOptions = "Description_HtmlExportOptions";
        internal const string Description_HtmlExportOptions_BookmarkStyle = "Description_HtmlExportOptions_BookmarkStyle";
        internal const string Description_HtmlExportOptions_CharacterSet = "Description_HtmlExportOptions_CharacterSet";
        internal const string Description_HtmlExportOptions_CreateFramesetPage = "Description_HtmlExportOptions_CreateFramesetPage";
        internal const string Description_HtmlExportOptions_IncludeHtmlHeader = "Description_HtmlExportOptions_IncludeHtmlHeader";
        internal const string Description_HtmlExportOptions_IncludePageMargins = "Description_HtmlExportOptions_IncludePageMargins";
        internal const string Description_HtmlExportOptions_MultiPage = "Description_HtmlExportOptions_MultiPage";
        internal const string Description_HtmlExportOptions_OutputType = "Description_HtmlExportOptions_OutputType";
        internal const string Description_HtmlExportOptions_RemoveVerticalSpace = "Description_HtmlExportOptions_RemoveVerticalSpace";
        internal const string Description_HtmlExportOptions_Title = "Description_HtmlExportOptions_Title";
        internal const string Description_PdfExportOptions = "Description_PdfExportOptions";
        internal const string Description_PdfExportOptions_ConvertMetaToPng = "Description_PdfExportOptions_ConvertMetaToPng";
        internal const string Description_PdfExportOptions_ExportBookmarks = "Description_PdfExportOptions_ExportBookmarks";
        internal const string Description_PdfExportOptions_ImageQuality = "Description_PdfExportOptions_ImageQuality";
        internal const string Description_PdfExportOptions_ImageResolution = "Description_PdfExportOptions_ImageResolution";
        internal const string Description_PdfExportOptions_NeverEmbedFonts = "Description_PdfExportOptions_NeverEmbedFonts";
        internal const string Description_PdfExportOptions_Application = "Description_PdfExportOptions_Application";
        internal const string Description_PdfExportOptions_Author = "Description_PdfExportOptions_Author";
        internal const string Description_PdfExportOptions_CenterWindow = "Description_PdfExportOptions_CenterWindow";
        internal const string Description_PdfExportOptions_DisplayMode = "Description_PdfExportOptions_DisplayMode";
        internal const string Description_PdfExportOptions_DisplayTitle = "Description_PdfExportOptions_DisplayTitle";
        internal const string Description_PdfExportOptions_FitWindow = "Description_PdfExportOptions_FitWindow";
        internal const string Description_PdfExportOptions_HideMenubar = "Description_PdfExportOptions_HideMenubar";
        internal const string Description_PdfExportOptions_HideToolbar = "Description_PdfExportOptions_HideToolbar";
        internal const string Description_PdfExportOptions_HideWindowUI = "Description_PdfExportOptions_HideWindowUI";
        internal const string Description_PdfExportOptions_Keywords = "Description_PdfExportOptions_Keywords";
        internal const string Description_PdfExportOptions_Subject = "Description_PdfExportOptions_Subject";
        internal const string Description_PdfExportOptions_Title = "Description_PdfExportOptions_Title";
        internal const string Description_PdfExportOptions_Encrypt = "Description_PdfExportOptions_Encrypt";
        internal const string Description_PdfExportOptions_OwnerPassword = "Description_PdfExportOptions_OwnerPassword";
        internal const string Description_PdfExportOptions_Permissions = "Description_PdfExportOptions_Permissions";
        internal const string Description_PdfExportOptions_Use128Bit = "Description_PdfExportOptions_Use128Bit";
        internal const string Description_PdfExportOptions_UserPassword = "Description_PdfExportOptions_UserPassword";
        internal const string Description_PdfExportOptions_Version = "Description_PdfExportOptions_Version";
        internal const string ProEvalMessage = "ProEvalMessage";
        /// <summary>
        /// Remains null until GetLoader succeeds. If construction throws, it stays null and the
        /// next call tries again.
        /// </summary>
        private static LocalizedStrings instance = null;

        /// <summary>
        /// The base name is resolved against the assembly that holds this type's module, so the
        /// resources must be embedded there under that name.
        /// </summary>
        private LocalizedStrings()
        {
            this.resourceManager = new ResourceManager("DataDynamics.ActiveReports.Web.strings", base.GetType().Module.Assembly);
        }

        /// <summary>
        /// A null culture makes ResourceManager use the current UI culture.
        /// </summary>
        public static object GetObject(string name)
        {
            return GetObject(null, name);
        }

        /// <summary>
        /// Returns null only when no loader could be created; otherwise it returns whatever
        /// ResourceManager gives, which is null for a key not found.
        /// </summary>
        public static object GetObject(CultureInfo culture, string name)
        {
            LocalizedStrings loader = GetLoader();
            if (loader == null)
            {
                return null;
            }
            return loader.resourceManager.GetObject(name, culture);
        }

        /// <summary>
        /// Double-checked creation. The outer test skips the lock and both log calls once the
        /// instance exists. The inner test, made under the lock, stops two threads that both saw
        /// null from each creating an instance. A constructor exception is caught and only logged,
        /// so callers receive null and the typed getters fall back to their defaults.
        /// </summary>
        private static LocalizedStrings GetLoader()
        {
            if (instance == null)
            {
                System.Type lockType;
                string key = "Begin GetLoader (loader==null, CurrentUICulture:[{0}], CurrentCulture:[{1}])";
                object[] objArray1 = new object[] { CultureInfo.CurrentUICulture, CultureInfo.CurrentCulture };
                DiagnosticLog.Verbose(key, objArray1);
                string exceptionString = "<none>";
                // Locks on the type object. Enter comes before the try, so Exit in the finally
                // block runs only after the lock was actually taken.
                System.Threading.Monitor.Enter(lockType = typeof(LocalizedStrings));
                try
                {
                    try
                    {
                        if (instance == null)
                        {
                            instance = new LocalizedStrings();
                        }
                    }
                    catch (Exception exception)
                    {
                        exceptionString = exception.ToString();
                    }
                }
                finally
                {
                    // The lock is released before the end log, so logging never runs while other
                    // threads wait on it.
                    System.Threading.Monitor.Exit(lockType);
                    string str2 = "End GetLoader (loader==null, CurrentUICulture:[{0}], CurrentCulture:[{1}], ExceptionString=[{2}])";
                    objArray1 = new object[] { CultureInfo.CurrentUICulture, CultureInfo.CurrentCulture, exceptionString };
                    DiagnosticLog.Verbose(str2, objArray1);
                }
            }
            return instance;
        }

        public static bool GetBoolean(string name)
        {
            return GetBoolean(null, name);
        }

        /// <summary>
        /// Returns false when the loader is missing, the key is absent, or the stored object is not
        /// a boxed bool. No conversion is made: a string resource "true" still yields false.
        /// </summary>
        public static bool GetBoolean(CultureInfo culture, string name)
        {
            bool flag = false;
            LocalizedStrings loader = GetLoader();
            if (loader != null)
            {
                object value = loader.resourceManager.GetObject(name, culture);
                if (value is bool)
                {
                    flag = (bool) value;
                }
            }
            return flag;
        }

        public static byte GetByte(string name)
        {
            return GetByte(null, name);
        }

        /// <summary>
        /// Unboxing needs an exact type match. An int resource holding 5 fails the byte test, so
        /// the result is 0.
        /// </summary>
        public static byte GetByte(CultureInfo culture, string name)
        {
            byte num = 0;
            LocalizedStrings loader = GetLoader();
            if (loader != null)
            {
                object value = loader.resourceManager.GetObject(name, culture);
                if (value is byte)
                {
                    num = (byte) value;
                }
            }
            return num;
        }

        public static char GetChar(string name)
        {
            return GetChar(null, name);
        }

        /// <summary>
        /// Returns '\0' for a missing key or a non-char value. A one-letter string resource does
        /// not count as a char.
        /// </summary>
        public static char GetChar(CultureInfo culture, string name)
        {
            char ch = '\0';
            LocalizedStrings loader = GetLoader();
            if (loader != null)
            {
                object value = loader.resourceManager.GetObject(name, culture);
                if (value is char)
                {
                    ch = (char) value;
                }
            }
            return ch;
        }

        public static double GetDouble(string name)
        {
            return GetDouble(null, name);
        }

        /// <summary>
        /// A float resource of 1.5 is not a boxed double, so this returns 0.0 rather than widening
        /// it.
        /// </summary>
        public static double GetDouble(CultureInfo culture, string name)
        {
            double num = 0.0;
            LocalizedStrings loader = GetLoader();
            if (loader != null)
            {
                object value = loader.resourceManager.GetObject(name, culture);
                if (value is double)
                {
                    num = (double) value;
                }
            }
            return num;
        }

        public static float GetSingle(string name)
        {
            return GetSingle(null, name);
        }

        /// <summary>
        /// Counterpart to GetDouble. A double resource fails the float test and gives 0f.
        /// </summary>
        public static float GetSingle(CultureInfo culture, string name)
        {
            float num = 0f;
            LocalizedStrings loader = GetLoader();
            if (loader != null)
            {
                object value = loader.resourceManager.GetObject(name, culture);
                if (value is float)
                {
                    num = (float) value;
                }
            }
            return num;
        }

        public static int GetInt32(string name)
        {
            return GetInt32(null, name);
        }

        /// <summary>
        /// Returns 0 unless the stored object is exactly a boxed int, so a zero result cannot be
        /// told apart from a missing key.
        /// </summary>
        public static int GetInt32(CultureInfo culture, string name)
        {
            int num = 0;
            LocalizedStrings loader = GetLoader();
            if (loader != null)
            {
                object value = loader.resourceManager.GetObject(name, culture);
                if (value is int)
                {
                    num = (int) value;
                }
            }
            return num;
        }

        public static long GetInt64(string name)
        {
            return GetInt64(null, name);
        }

        /// <summary>
        /// A resource stored as int 7 is not a boxed long and yields 0L.
        /// </summary>
        public static long GetInt64(CultureInfo culture, string name)
        {
            long num = 0L;
            LocalizedStrings loader = GetLoader();
            if (loader != null)
            {
                object value = loader.resourceManager.GetObject(name, culture);
                if (value is long)
                {
                    num = (long) value;
                }
            }
            return num;
        }

        public static string GetFormattedString(string name, params object[] args)
        {
            return GetFormattedString(null, name, args);
        }

        /// <summary>
        /// The culture parameter only selects which resource text to load. string.Format is called
        /// without a provider, so the arguments are formatted with the current culture.
        /// </summary>
        public static string GetFormattedString(CultureInfo culture, string name, params object[] args)
        {
            LocalizedStrings loader = GetLoader();
            if (loader == null)
            {
                return null;
            }
            string format = loader.resourceManager.GetString(name, culture);
            // With no arguments the text is returned unformatted, so braces in it are not parsed.
            // With arguments and a missing key, string.Format receives a null format and throws
            // ArgumentNullException.
            if ((args != null) && (args.Length > 0))
            {
                return string.Format(format, args);
            }
            return format;
        }

        public static string GetString(string name)
        {
            return GetString(null, name);
        }

        /// <summary>
        /// Returns null either when the loader could not be created or when the key has no entry.
        /// </summary>
        public static string GetString(CultureInfo culture, string name)
        {
            LocalizedStrings loader = GetLoader();
            if (loader == null)
            {
                return null;
            }
            return loader.resourceManager.GetString(name, culture);
        }

        public static short GetInt16(string name)
        {
            return GetInt16(null, name);
        }

        /// <summary>
        /// Same exact-type rule as the other getters. An int resource holding 3 gives 0, not 3.
        /// </summary>
        public static short GetInt16(CultureInfo culture, string name)
        {
            short num = 0;
            LocalizedStrings loader = GetLoader();
            if (loader != null)
            {
                object value = loader.resourceManager.GetObject(name, culture);
                if (value is short)
                {
                    num = (short) value;
                }
            }
            return num;
        }
    }

    /// <summary>
    /// Extends the framework's category localization. The given category is used as a key, with a
    /// "Category_" prefix added for the fallback lookup.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string category) : base(category)
        {
        }

        /// <summary>
        /// Built-in categories are resolved first by the base class, which returns null for names
        /// it does not know. Those names then go to the resources: "ActiveReports" becomes the key
        /// "Category_ActiveReports". If that is also missing, null is returned and
        /// CategoryAttribute keeps the raw category text.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            string localizedString = base.GetLocalizedString(value);
            if (localizedString == null)
            {
                localizedString = LocalizedStrings.GetString("Category_" + value);
            }
            return localizedString;
        }
    }

    /// <summary>
    /// Unlike the category attribute, the constructor text is used directly as the resource key,
    /// with no prefix.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Makes the lookup happen once per attribute instance; later reads return the cached
        /// DescriptionValue.
        /// </summary>
        private bool descriptionLoaded = false;

        public LocalizedDescriptionAttribute(string description) : base(description)
        {
        }

        public override string Description
        {
            get
            {
                // The flag is set before the lookup, so if GetString throws, later reads do not
                // retry and return the original key text. A key with no resource entry replaces
                // the description with null for all later reads.
                if (!descriptionLoaded)
                {
                    descriptionLoaded = true;
                    base.DescriptionValue = LocalizedStrings.GetString(base.Description);
                }
                return base.Description;
            }
        }
    }
}

/*
 * Defines the option types for PDF output: the JPEG image quality, the encryption switch with its
 * passwords, key length and reader permissions, and the document information with the viewer
 * preferences. The classes only hold values, since each property reads and writes its own field
 * directly. The DefaultValue attributes from System.ComponentModel mark which values designers and
 * serializers treat as unchanged.
 */
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Export.Pdf
{
	/// <summary>
	/// Specifies the quality of the JPEG images written to the PDF file.
	/// </summary>
	public enum ImageQuality
	{
		/// <summary>
		/// The members run from lowest to highest quality, so their underlying values are 0, 1 and
		/// 2.
		/// </summary>
		Lowest,
		Medium,
		Highest
	}

	/// <summary>
	/// Specifies what a reader may do with an encrypted document; the values are the bits of the
	/// PDF permission flags.
	/// </summary>
	[System.Flags]
	public enum PdfPermissions
	{
		/// <summary>
		/// None is zero, so it grants nothing, and combining it with other flags changes nothing.
		/// </summary>
		None = 0,
		/// <summary>
		/// Each member is a single bit, skipping 1, 2, 64 and 128, so permissions combine with
		/// bitwise OR and are tested with AND.
		/// </summary>
		AllowPrint = 4,
		AllowModifyContents = 8,
		AllowCopy = 16,
		AllowModifyAnnotations = 32,
		AllowFillIn = 256,
		AllowAccessibleReaders = 512,
		AllowAssembly = 1024
	}

	/// <summary>
	/// Holds the security settings of a PDF file.
	/// </summary>
	public class PdfSecurity
	{
		private bool encrypt;
		/// <summary>
		/// Both passwords start empty rather than null, but the setters accept any value, null
		/// included, without checks.
		/// </summary>
		private string ownerPassword = "";
		private string userPassword = "";
		private bool use128Bit;
		/// <summary>
		/// All seven permission flags are set by default; a permission is withdrawn by clearing its
		/// bit, e.g. Permissions &amp;= ~PdfPermissions.AllowCopy.
		/// </summary>
		private PdfPermissions permissions = PdfPermissions.AllowPrint | PdfPermissions.AllowModifyContents | PdfPermissions.AllowCopy | PdfPermissions.AllowModifyAnnotations | PdfPermissions.AllowFillIn | PdfPermissions.AllowAccessibleReaders | PdfPermissions.AllowAssembly;

		[DefaultValue(false)]
		public bool Encrypt { get { return encrypt; } set { encrypt = value; } }

		[DefaultValue("")]
		public string OwnerPassword { get { return ownerPassword; } set { ownerPassword = value; } }

		[DefaultValue("")]
		public string UserPassword { get { return userPassword; } set { userPassword = value; } }

		public PdfPermissions Permissions { get { return permissions; } set { permissions = value; } }

		[DefaultValue(false)]
		public bool Use128Bit { get { return use128Bit; } set { use128Bit = value; } }
	}

	/// <summary>
	/// Holds the document information and the viewer preferences of a PDF file.
	/// </summary>
	public class PdfDocumentOptions
	{
		private string application = "Data Dynamics ActiveReports (tm) for .NET";
		private string author = "";
		private string keywords = "";
		private string subject = "";
		private string title = "";
		/// <summary>
		/// All six viewer preference switches start false, matching the DefaultValue attributes on
		/// their properties.
		/// </summary>
		private bool centerWindow, displayTitle, fitWindow, hideMenubar, hideToolbar, hideWindowUI;
		private DisplayMode displayMode = DisplayMode.None;

		/// <summary>
		/// Unlike the other strings, Application has no DefaultValue attribute, and its field
		/// starts with a non-empty string instead of an empty one.
		/// </summary>
		public string Application { get { return application; } set { application = value; } }
		[DefaultValue("")]
		public string Author { get { return author; } set { author = value; } }
		[DefaultValue("")]
		public string Keywords { get { return keywords; } set { keywords = value; } }
		[DefaultValue("")]
		public string Subject { get { return subject; } set { subject = value; } }
		[DefaultValue("")]
		public string Title { get { return title; } set { title = value; } }
		[DefaultValue(false)]
		public bool CenterWindow { get { return centerWindow; } set { centerWindow = value; } }
		[DefaultValue(false)]
		public bool DisplayTitle { get { return displayTitle; } set { displayTitle = value; } }
		[DefaultValue(false)]
		public bool FitWindow { get { return fitWindow; } set { fitWindow = value; } }
		[DefaultValue(false)]
		public bool HideMenubar { get { return hideMenubar; } set { hideMenubar = value; } }
		[DefaultValue(false)]
		public bool HideToolbar { get { return hideToolbar; } set { hideToolbar = value; } }
		[DefaultValue(false)]
		public bool HideWindowUI { get { return hideWindowUI; } set { hideWindowUI = value; } }
		[DefaultValue(DisplayMode.None)]
		public DisplayMode DisplayMode { get { return displayMode; } set { displayMode = value; } }
	}
}

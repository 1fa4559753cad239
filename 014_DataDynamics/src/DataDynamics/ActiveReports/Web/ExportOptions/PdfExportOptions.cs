using System;
using System.ComponentModel;
using System.Globalization;

namespace DataDynamics.ActiveReports.Web.ExportOptions
{
	#region Options
	/// <summary>
	/// Every property reads and writes straight through to one PdfExport instance, so this class
	/// keeps no copies and whatever is set here is what ExportObject carries.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(DataDynamics.ActiveReports.Web.ExportOptions.ExportOptionsTypeConverter))]
	public class PdfExportOptions
	{
		/// <summary>
		/// The DefaultValue attributes below assign nothing; starting values come from this
		/// PdfExport, and each attribute must match it for the designer to leave an unchanged
		/// property out of serialization.
		/// </summary>
		private DataDynamics.ActiveReports.Export.Pdf.PdfExport _pdfExport = new DataDynamics.ActiveReports.Export.Pdf.PdfExport();

		/// <summary>
		/// Internal, so only this assembly creates instances.
		/// </summary>
		internal PdfExportOptions()
		{
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal DataDynamics.ActiveReports.Export.Pdf.PdfExport ExportObject
		{
			get { return _pdfExport; }
			// Replacing the object sends every property to the new instance; after a null value
			// every getter and setter throws NullReferenceException.
			set { _pdfExport = value; }
		}
		/// <summary>
		/// NotifyParentProperty makes a change here refresh the owning property in the property
		/// grid; the same holds for the properties below.
		/// </summary>
		[NotifyParentProperty(true)] 
		[DefaultValue(false)]
		public bool ConvertMetaToPng
		{
			get { return _pdfExport.ConvertMetaToPng; }
			set { _pdfExport.ConvertMetaToPng = value; }
		}
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool ExportBookmarks
		{
			get {return _pdfExport.ExportBookmarks;}
			set { _pdfExport.ExportBookmarks = value; }
		}
		[DefaultValue(DataDynamics.ActiveReports.Export.Pdf.ImageQuality.Medium)]
		[NotifyParentProperty(true)]
		public DataDynamics.ActiveReports.Export.Pdf.ImageQuality ImageQuality
		{
			get { return _pdfExport.ImageQuality; }
			set { _pdfExport.ImageQuality = value;}
		}
		[NotifyParentProperty(true)][DefaultValue(0)]
		public int ImageResolution
		{
			get { return _pdfExport.ImageResolution; }
			set { _pdfExport.ImageResolution = value; }
		}
		[NotifyParentProperty(true)]
		[DefaultValue("Arial;Courier New;Times New Roman")]
		public string NeverEmbedFonts
		{
			get {return _pdfExport.NeverEmbedFonts;}
			set { _pdfExport.NeverEmbedFonts = value; }
		}
		[NotifyParentProperty(true)][DefaultValue("Data Dynamics ActiveReports (tm) for .NET")]
		public string Application
		{
			get	{return _pdfExport.Options.Application;}
			set { _pdfExport.Options.Application = value; }
		}
		[NotifyParentProperty(true)] 
		[DefaultValue("")]
		public string Author
		{
			get {return _pdfExport.Options.Author;}
			set { _pdfExport.Options.Author = value; }
		}
		[NotifyParentProperty(true)] 
		[DefaultValue(false)]
		public bool CenterWindow
		{
			get {return _pdfExport.Options.CenterWindow;}
			set { _pdfExport.Options.CenterWindow = value; }
		}
		[DefaultValue(DataDynamics.ActiveReports.Export.Pdf.DisplayMode.None)]
		[NotifyParentProperty(true)]
		public DataDynamics.ActiveReports.Export.Pdf.DisplayMode DisplayMode
		{
			get {return _pdfExport.Options.DisplayMode;}
			set {_pdfExport.Options.DisplayMode = value;}
		}
		[NotifyParentProperty(true)][DefaultValue(false)]
		public bool DisplayTitle
		{
			get { return _pdfExport.Options.DisplayTitle; }
			set { _pdfExport.Options.DisplayTitle = value; }
		}
		[NotifyParentProperty(true)][DefaultValue(false)]
		public bool FitWindow
		{
			get { return _pdfExport.Options.FitWindow; }
			set { _pdfExport.Options.FitWindow = value; }
		}
		[NotifyParentProperty(true)][DefaultValue(false)]
		public bool HideMenubar
		{
			get { return _pdfExport.Options.HideMenubar; }
			set { _pdfExport.Options.HideMenubar = value; }
		}
		[NotifyParentProperty(true)][DefaultValue(false)]
		public bool HideToolbar
		{
			get {return _pdfExport.Options.HideToolbar;}
			set { _pdfExport.Options.HideToolbar = value; }
		}
		[NotifyParentProperty(true)] 
		[DefaultValue(false)]
		public bool HideWindowUI
		{
			get {return _pdfExport.Options.HideWindowUI;}
			set { _pdfExport.Options.HideWindowUI = value; }
		}
		[NotifyParentProperty(true)] 
		[DefaultValue("")]
		public string Keywords
		{
			get	{return _pdfExport.Options.Keywords;}
			set { _pdfExport.Options.Keywords = value; }
		}
		[NotifyParentProperty(true)][DefaultValue("")]
		public string Subject
		{
			get	{return _pdfExport.Options.Subject;	}
			set {_pdfExport.Options.Subject = value; }
		}
		[DefaultValue("")]			
		[NotifyParentProperty(true)]
		public string Title
		{
			get	{ return _pdfExport.Options.Title; }
			set	{ _pdfExport.Options.Title = value;	}
		}
		#region
		[NotifyParentProperty(true)] 
		[DefaultValue(false)]
		public bool Encrypt
		{
			get	{ return _pdfExport.Security.Encrypt; }
			set { _pdfExport.Security.Encrypt = value; }
		}
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string		OwnerPassword
		{
			get { return _pdfExport.Security.OwnerPassword; }
			set { _pdfExport.Security.OwnerPassword = value; }
		}
		/// <summary>
		/// The default is all seven Allow flags combined; dropping one means assigning the
		/// combination without it.
		/// </summary>
		[NotifyParentProperty(true)][DefaultValue(DataDynamics.ActiveReports.Export.Pdf.PdfPermissions.AllowPrint | DataDynamics.ActiveReports.Export.Pdf.PdfPermissions.AllowModifyContents | DataDynamics.ActiveReports.Export.Pdf.PdfPermissions.AllowCopy | DataDynamics.ActiveReports.Export.Pdf.PdfPermissions.AllowModifyAnnotations | DataDynamics.ActiveReports.Export.Pdf.PdfPermissions.AllowFillIn | DataDynamics.ActiveReports.Export.Pdf.PdfPermissions.AllowAccessibleReaders | DataDynamics.ActiveReports.Export.Pdf.PdfPermissions.AllowAssembly)]
		public DataDynamics.ActiveReports.Export.Pdf.PdfPermissions Permissions
		{
			get { return _pdfExport.Security.Permissions;}
			set { _pdfExport.Security.Permissions = value; }
		}
		[NotifyParentProperty(true)][DefaultValue(true)]
		public bool Use128Bit
		{
			get { return _pdfExport.Security.Use128Bit; }
			set { _pdfExport.Security.Use128Bit = value; }
		}
		[NotifyParentProperty(true)][DefaultValue("")]
		public string UserPassword
		{
			get { return _pdfExport.Security.UserPassword; }
			set { _pdfExport.Security.UserPassword = value; }
		}
		#endregion
		#region
		[DefaultValue(DataDynamics.ActiveReports.Export.Pdf.PdfVersion.Default)]
		[NotifyParentProperty(true)]
		public DataDynamics.ActiveReports.Export.Pdf.PdfVersion Version
		{
			get { return _pdfExport.Version; }
			set { _pdfExport.Version = value; }
		}
		#endregion
	}
	#endregion
	#region ExportOptionsTypeConverter
	/// <summary>
	/// Provides a type converter to convert various object to string representations.
	/// </summary>
	public sealed class ExportOptionsTypeConverter : ExpandableObjectConverter
	{
		/// <filedoc>
		///	<summary>
		///	Converts the given value object to the specified type, using the specified contex and culture information.
		/// </summary>
		///	<remarks>
		/// This method overrides 
		///	<see cref="ConvertTo"/>.
		/// to convert an object of any type to a formatted value 
		/// for display in the ActiveReports Designer Window Property Grid.
		///	</remarks>
		///	<filterpriority>1</filterpriority>
		///	<param name="context">
		///		An <see cref="ITypeDescriptorContext"/> that provides 
		///		a format context that can be used to extract 
		///		additional information about the environment from which this converter is invoked. 
		///		This parameter or properties of this parameter can be a null reference.
		///	</param>
		///	<param name="culture">
		///		The <see cref="CultureInfo"/> to use as the current culture.
		///	</param>
		///	<param name="value">The object to convert.</param>
		///	<param name="destinationType">The type to convert the object to.</param>
		///	<returns>An empty string value when converting to a string.</returns>
		///	<exception cref="ArgumentNullException">The <paramref name="destinationType"/> parameter is a null reference.</exception>
		///	<exception cref="NotSupportedException">The conversion cannot be performed.</exception>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType
			) 
		{
			if (destinationType == null) 
			{
				throw new ArgumentNullException("destinationType");
			}

			if (destinationType == typeof(string)) 
			{
				// An empty string leaves the grid cell blank beside the expandable node, whose
				// sub-properties come from ExpandableObjectConverter.
				return "";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	#endregion
}

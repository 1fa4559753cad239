// The other parts name the report class ActiveReport3: it is this class.
global using ActiveReport3 = DataDynamics.ActiveReports.ActiveReport;
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using DataDynamics.ActiveReports.Design;
using System.IO;
using System.Globalization;
using System.Drawing.Design;
using DataDynamics.ActiveReports.InternalC;

namespace DataDynamics.ActiveReports
{
#region ActiveReport

	/// <summary>
	/// Report component that holds the layout and produces the report document.
	/// </summary>
	[ToolboxItem(false), DefaultProperty("Name"), LicenseProvider(typeof(DataDynamics.ActiveReports.InternalC.DataDynamicsLicenseProvider))]
	public partial class ActiveReport : IComponent, IDisposable, IStyled
	{
		#region Report Constants
		/// <summary>
		///		Maximum page width allowed (in inches)
		/// </summary>
		private const	float			RptMaxSize							= 800f;
		/// <summary>
		///		Default page width (in inches)
		/// </summary>
		private const	float			RptInchs							= 6.5f;
		/// <summary>
		///		The default document name.
		/// </summary>
		private const	string			RptDocumentName						= "ActiveReports Document";
		/// <summary>
		///		The default script language.
		/// </summary>
		private const	string			RptScriptLanguage					= "C#";
		#endregion

		#region constructor/destructor
		/// <summary>
		/// Each field is first reset to a plain default, and then the working objects are built.
		/// Styles must exist before the section collection is given it, because every section and
		/// control later resolves its style against that shared sheet. The printer's PrintAborted
		/// and PrintProgress events are routed to this report's events. Those casts expect the
		/// Document's print controller to be the status-dialog controller type.
		/// </summary>
		public ActiveReport()
		{
			PageBuilder						= null;
			m_bDisposed						= false;
			m_site							= null;
			m_services						= null;
			Styles							= null;
			LicenseData						= new XmlNodeProcessor();
			m_printWidth					= RptInchs;
			m_document						= new Document.Document();
			m_pageSettings					= null;
			m_scriptPreamble				= string.Empty;
			m_watermark						= null;
			m_watermarkAlignment			= PictureAlignment.Center;
			m_watermarkSizeMode				= SizeModes.Clip;
			NamedItemNames					= null;
			NamedItemObjects				= null;
			ScriptReferences				= null;
			Code							= null;
			ExpressionError					= null;
			ScriptLanguageName				= RptScriptLanguage;
			DataBinding						= null;
			device							= null;
			m_bRunning						= false;
			IsCancelled						= false;
			m_layout						= null;
			m_bSubReport					= false;
			PageSize						= new SizeF();
			m_pageNumber					= 0;
			m_nLastImportedPage				= 0;
			CurrentState					= ReportState.Idle;
			// The LayoutAction property casts this byte to and from its enum, so the starting
			// action is whatever enum value 7 maps to.
			LayoutActionValue				= 7;
			m_currentSection				= null;
			m_currentPageNumber				= 0;
			activePage						= null;
			m_page							= null;
			scriptEngine					= null;
			m_bDirty						= false;
			m_namesUsed						= new ArrayList();
			m_bShowUserParams				= true;
			m_sSqlParameters				= null;
			m_parameters					= null;

			// A fresh page queue is built here, and Run builds another one on every call, so
			// queued pages never carry over from one run to the next.
			PageBuilder						= new PageQueue(this);
			Styles							= new App.Styling.StyleSheet(true);
			m_sections						= new SectionCollection();
			// Sections share the report's sheet by reference, not by copy.
			m_sections.styleSheet			= Styles;
			ValidateLicense();
			// Any add or remove of a section marks the report dirty, and
			// OnSectionCollectionChanged hooks the control collections of the sections.
			m_sections.Changed				+= new System.EventHandler(OnSectionCollectionChanged);
			// Zero means no page cap: NextPage tests the limit only when PageLimit is non-zero,
			// and CreateLayoutDoc leaves MaxPages out of the layout when it is zero.
			PageLimit						= 0;
			DataBinding						= new DataCursor(this);
			device							= new SectionBindingManager(this);
			m_pageSettings					= new PageSettings();
			// This assigns a static, so every report constructed sets the same resource table for
			// all localized messages and exceptions.
			Localization.LocalizationSettings.Resources = Localization.ResourceStrings.Resources;

			((Document.ActiveReportPrintControllerWithStatusDialog)((PrintDocument)m_document.Printer).PrintController).PrintAborted += new Document.PrintAbortedEventHandler(this.m_Document_OnAbort);
			((Document.ActiveReportPrintControllerWithStatusDialog)((PrintDocument)m_document.Printer).PrintController).PrintingProgress += new Document.PrintProgressEventHandler(this.Document_OnPrintProgress);
			// Pairs with TerminateInterop in the finalizer.
			ARControl.InitializeInterop();
		}

		/// <summary>
		/// Managed teardown happens only on the explicit Dispose path: sections, data cursor and
		/// binding manager are released, and then Disposed is raised. From the finalizer only the
		/// flag is set. The flag is set in both cases, so any later call does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!m_bDisposed)
			{
				if (disposing)
				{
					m_services = null;
					if (m_sections != null)
						((IDisposable)m_sections).Dispose();
					m_sections = null;

					if (DataBinding != null)
						((IDisposable)DataBinding).Dispose();

					if (device != null)
						device.Release();
					device = null;

					if (m_DisposedEvent != null)
						m_DisposedEvent(this, System.EventArgs.Empty);
				}
			}
			m_bDisposed		= true;
		}
		
		~ActiveReport()
		{
			Dispose(false);
			ARControl.TerminateInterop();
		}
		#endregion constructor/destructor

		#region Licensing
		/// <summary>
		/// Sets the runtime license key.
		/// </summary>
		/// <param name="val">The license key</param>
		public void SetLicense(string val)
		{
			// The key and the license are statics shared by every report in the process. A license
			// object is created only when none exists yet and the key passes the provider's check,
			// so a key set after a valid license was found changes nothing but the stored key.
			lock (s_licenseLock)
			{
				s_licenseKey = val;
				if (s_license == null && DataDynamicsLicenseProvider.ValidateAppSettingsKey(val))
					s_license = new DataDynamicsLicenseProvider.RuntimeRegLicense((DataDynamicsLicenseProvider)null, DataDynamicsLicenseProvider.KValue);
			}
		}

		/// <summary>
		/// Licensing is resolved in order: the component license manager first, then a key given
		/// through SetLicense, then the "DataDynamicsARLic" application setting. Any exception from
		/// the license manager is swallowed, so a failure there only means falling through to the
		/// keys.
		/// </summary>
		private void ValidateLicense()
		{
			string key;
			lock (s_licenseLock)
			{
				try
				{
					LicenseManager.IsValid(typeof(ActiveReport), this, out s_license);
				}
				catch (Exception)
				{
				}
				// A license is accepted only when its key matches one of the two provider
				// constants; any other license is treated as absent and the fallback keys are
				// tried.
				if (s_license == null || s_license.LicenseKey != DataDynamicsLicenseProvider.KValue && s_license.LicenseKey != DataDynamicsLicenseProvider.KValuePro)
				{
					if (s_licenseKey != null)
						key = s_licenseKey;
					else
						key = System.Configuration.ConfigurationSettings.AppSettings["DataDynamicsARLic"];

					if (key != null && DataDynamicsLicenseProvider.ValidateAppSettingsKey(key))
						s_license = new DataDynamicsLicenseProvider.RuntimeRegLicense((DataDynamicsLicenseProvider)null, DataDynamicsLicenseProvider.KValue);
				}
			}
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// Releases all resources used by the <see cref="ActiveReport"/>.
		/// </summary>
		public void Dispose(){
			// Finalization is suppressed because Dispose(true) has already released the managed
			// parts.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion IDisposable

		#region Inch/Cm conversion utilities

		/// <summary>
		///		Converts a measurement of length from inches to centimeters.
		/// </summary>
		public static float InchToCm(float value)
		{
			// 1 inch = 2.54 centimeters
			return value * 2.54F;
		}

		/// <summary>
		///		Converts a measurement of length from centimeters to inches.
		/// </summary>
		public static float CmToInch(float value)
		{
			// 1 inch = 2.54 centimeters
			return value / 2.54F;
		}
		#endregion

		#region Events
		/// <summary>
		/// Backing delegate for the Disposed event, raised only from Dispose(true).
		/// </summary>
		private	EventHandler	m_DisposedEvent						= null;

		/// <summary>
		/// Raised when the report is disposed.
		/// </summary>
		[Browsable(false)]
		public event EventHandler Disposed
		{
			add
			{
				m_DisposedEvent = (EventHandler)System.Delegate.Combine(m_DisposedEvent, value);
			}
			remove
			{
				m_DisposedEvent = (EventHandler)System.Delegate.Remove(m_DisposedEvent, value);
			}
		}
		#endregion

		#region Implementation of IComponent

		/// <summary>
		/// On the first assignment, or when a different site is set, a new SiteWrapper is built
		/// around the site, and this report is registered as its IStyled service. Assigning null
		/// while no wrapper exists still builds one around a null site; the LoadLayout overloads
		/// rely on that. The sections always receive the current wrapper as their parent site.
		/// </summary>
		ISite IComponent.Site
		{
			get { return m_site; }
			set
			{
				if(m_services == null)
				{
					m_site = value;
					m_services = new SiteWrapper(this, m_site);

					m_services.AddService(typeof(IStyled), this, false);
				}
				else if (m_site != value)
				{
					m_site = value;
					m_services = new SiteWrapper(this, m_site);
					m_services.AddService(typeof(IStyled), this, false);
				}

				m_sections.ParentSite = m_services;
			}
		}
		#endregion

		App.Styling.StyleSheet IStyled.Sheet
		{
			get { return Styles; }
		}

		#region Properties and private members

		/// <summary>
		/// Pages still held in the page queue and not yet flushed; NextPage compares this with
		/// PageLimit along with the document's page count.
		/// </summary>
		[Browsable(false)]
		internal int DelayedPagesCount
		{
			get 
			{
				return (PageBuilder) == null ? 0 : PageBuilder.PageCount;
			}
		}

		/// <summary>
		///		Gets the current version of the library in use.
		/// </summary>
		public string Version
		{
			// GetType() returns the runtime type, so a report subclass compiled into another
			// assembly reports that assembly's version, not the library's.
			get
			{
				Type type = this.GetType();
				string version = type.Assembly.GetName().Version.ToString();

				return version;			
			}
		}
		/// <summary>
		/// Gets or sets the width of the surface where the report will rendered.
		/// </summary>
		[Category("Behavior")]
		public float PrintWidth
		{
			// The value is in inches and is clamped to 0..800. For example, 1000 is stored as 800
			// and -2 as 0. The change notice goes through the first section only, carries the old
			// and clamped values, and is skipped while there are no sections. The layout stores
			// the width in twips.
			get
			{
				return m_printWidth;
			}
			set
			{
				float oldVal = m_printWidth;
				m_printWidth = value;

				if(m_printWidth < 0)
					m_printWidth = 0;
				if(m_printWidth > RptMaxSize)
					m_printWidth = RptMaxSize;

				if( m_sections != null && m_sections.Count > 0 )
					m_sections[0].NotifyPropertyChangedOn( this, "PrintWidth", oldVal, m_printWidth );
				IsDirty = true;
			}
		}

		/// <summary>
		///		Gets the collection of sections of the report layout.
		///		<seealso cref="DataDynamics.ActiveReports.SectionCollection"/>
		/// </summary>
		[Browsable(false)]
		public SectionCollection Sections
		{
			get 
			{
				return this.m_sections;
			}
		}

		/// <summary>
		///		Gets the Document object containing all the results of the report run.
		/// </summary>
		[Category("Data")]
		public Document.Document Document
		{
			get { return this.m_document; }
		}
		/// <summary>
		///		Gets or sets the value indicating the max number of pages allowed to print/preview.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(0)]
		public long MaxPages
		{
			// Zero means unlimited. A negative value throws ArgumentException with localized text.
			get {return PageLimit;}
			set 
			{
				IsDirty = true;
				if (value < 0)
					throw new System.ArgumentException(Localization.ResourceStrings.GetString("ARException1", "Out of range"), Localization.ResourceStrings.GetString("ARException2", "MaxPages"));
				
				this.PageLimit = value;
			}
		}
		/// <summary>
		///		Used to initiate a synchronous run (report processing)
		/// </summary>
		public void Run()
		{
			// Runs without pumping window messages between pages.
			Run(false);
		}

		/// <summary>
		/// Gets the fields currently being processed as a result from executing the report query.
		/// </summary>
		[Browsable(false)]
		public FieldCollection Fields
		{
			// Reading Fields has a side effect. On the first read during a run, before the
			// renderer has started, it raises DataInitialize, moves the cursor to the first record
			// and tells the renderer whether a record was found. So script or event code that
			// reads Fields early triggers data initialization there, and Init then sees HasStarted
			// and does not raise DataInitialize again.
			get 
			{
				FieldCollection v = DataBinding.Fields;
				if (m_layout != null && !m_layout.HasStarted)
				{
					m_layout.HasStarted = true;
					RaiseDataInitialize();
					m_layout.AwaitingNewPage = DataBinding.MoveNext();
					m_layout.UseCachedState = true;
				}
				return v;
			}
		}
		/// <summary>
		/// Gets the settings used to print the report.
		/// </summary>
		[Browsable(false)]
		[Category("Behavior")]
		public PageSettings PageSettings
		{
			get {return m_pageSettings;}
		}
		/// <summary>
		/// Gets or sets a block of script code that contains variables or methods that are used in the report.
		/// </summary>
		[Category("Data")]
		[Browsable(false)]
		public string Script
		{
			get {return m_scriptPreamble;}
			set 
			{
				// Dropping the script host makes InitScriptEngine build a new one with the new
				// text on the next run.
				m_scriptPreamble					= value;
				scriptEngine						= null;
				IsDirty = true; 
			}
		}

		/// <summary>
		/// The lookup goes through Fields and so shares its first-read side effect. An XML data
		/// source can also answer names that are not in the field collection.
		/// </summary>
		internal bool HasField(string name)
		{
			FieldCollection fieldSrc = Fields;
			if(fieldSrc == null || !fieldSrc.Contains(name) )
				return DataBinding.IsXmlSource && DataBinding.GetFieldValue(name) != null;

			return true;
		}

		/// <summary>
		/// The result is null when there is no field collection, and DBNull is turned into null, so
		/// callers only have to test for null.
		/// </summary>
		internal void GetFieldValue(string name, out object result)
		{
			result = null;
			
			FieldCollection fieldSrc = Fields;

			if(fieldSrc == null)
				return;
			// An XML field outside the collection is read by name, as bound controls read it.
			if(!fieldSrc.Contains(name) && DataBinding.IsXmlSource)
			{
				result = DataBinding.GetFieldValue(name);
				return;
			}

			result = fieldSrc[name].Value;
			if(result is System.DBNull)
				result = null;
		}

		/// <summary>
		/// Gets or Sets the image used to render the report background.
		/// </summary>
		[Category("Appearance")]
		[Editor(typeof(ImageEditor), typeof(UITypeEditor))]
		public System.Drawing.Image Watermark
		{
			// The image lives inside a Picture holder. Setting creates the holder if needed, so
			// setting null keeps the holder with no image; DoWatermark and WriteWatermarkToRPX
			// both test the image, not the holder.
			get 
			{
				if (m_watermark == null)
					return null;
				else
					return m_watermark.Image;
			}
			set 
			{ 
				IsDirty = true;
				if (m_watermark == null)
					m_watermark = new Picture();
				m_watermark.Image = value; 
			}
		}
		/// <summary>
		/// Drops the holder, so the layout is saved without a Watermark3 element and no page gets a
		/// watermark.
		/// </summary>
		public virtual void ResetWatermark() {
			m_watermark = null;
			IsDirty = true;
		}

		/// <summary>
		/// Gets or sets where the watermark should be rendered relative to the page.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(PictureAlignment.Center)]
		public PictureAlignment WatermarkAlignment
		{
			get{ return m_watermarkAlignment; }
			set 
			{ 
				m_watermarkAlignment = value;
				IsDirty = true;
			}
		}

		/// <summary>
		/// Gets or sets how the watermark should be rendered relative to the page or report size.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(SizeModes.Clip)]
		public SizeModes WatermarkSizeMode
		{
			get{ return m_watermarkSizeMode; }
			set 
			{ 
				m_watermarkSizeMode = value;
				IsDirty = true;
			}
		}

		/// <summary>
		/// Gets or sets the page or the pages to which we have to apply Watermark. The string could have comma separated values or the range of the values
		/// e.g 1,2,4 or 1-2
		/// </summary>
		[Category("Appearance")]
		public string WatermarkPrintOnPages 
		{ 
			// DoWatermark parses this string again for every page. Null or empty means every page,
			// and a string that cannot be parsed means no page.
			get 
			{
				return m_watermarkPrintOnPages ;
			} 
			set 
			{
				m_watermarkPrintOnPages = value ; 
				IsDirty = true;
			}
		}

		/// <summary>
		/// If a Report is running as a sub report, ParentReport will return the parent report.
		/// </summary>
		[Category("Data")]
		public ActiveReport ParentReport
		{
			// Only set while a run is rendering through a renderer that has a parent link;
			// otherwise, or when that parent is not an ActiveReport, the result is null.
			get
			{
				if (m_layout == null)
					return null;
				return m_layout.parentReport as ActiveReport;
			}
		}

		/// <summary>
		/// Adds a license key for the specified control. (For use with 3rd Party Controls)
		/// </summary>
		/// <param name="className">Class Name of the Control</param>
		/// <param name="license">License Key</param>
		public void AddControlLicense(string className, string license)
		{
		}

		/// <summary>
		/// Gets or sets user data for the report.
		/// </summary>
		[Browsable(false)]
		public object UserData 
		{
			get {return m_userData;}
			set {m_userData = value;}
		}

		/// <summary>
		/// Gets or sets an message about an Expression error.
		/// </summary>
		[DefaultValue(null)]
		public string ExpressionErrorMessage 
		{
			get{return ExpressionError;}
			set
			{
				ExpressionError = value;
				IsDirty = true;
			}
		}


		/// <summary>
		/// Adds named objects that are accessible in the run-time API
		/// </summary>
		/// <param name="objectName">Name used to access object</param>
		/// <param name="objectReference">Object to make available</param>
		public void AddNamedItem(string objectName,object objectReference)
		{
			// Names and objects are kept in two parallel lists matched by index, and duplicates
			// are allowed. InitScriptEngine adds each pair to the script host under its name on
			// every call, so items added before a run are visible to that run's scripts.
			if (NamedItemNames == null)
			{
				NamedItemNames		= new ArrayList();
				NamedItemObjects		= new ArrayList();
			}
			NamedItemNames.Add(objectName);
			NamedItemObjects.Add(objectReference);
		}
		/// <summary>
		/// Resets scripting code
		/// </summary>
		public void ResetScripts()
		{
			// Clears only what came through the API (named items, references, added code) and the
			// host. The Script property text is kept.
			NamedItemNames				= null;
			NamedItemObjects			= null;
			ScriptReferences			= null;
			scriptEngine				= null;
			Code						= null; 
		}
		/// <summary>
		/// Sets scripting code
		/// </summary>
		/// <param name="script">The script to add</param>
		public void AddCode(string script)
		{
			// Replaces any earlier added code, it does not append. The host built in
			// InitScriptEngine receives this before the Script text.
			Code				= script;
		}
		/// <summary>
		/// Adds assemblies referred by the code
		/// </summary>
		/// <param name="scriptRef">The assembly name to add</param>
		public void AddScriptReference(string scriptRef)
		{
			// References are collected lazily and passed to a newly built script host; adding one
			// to an existing host has no effect until the host is rebuilt.
			if(ScriptReferences == null)
				ScriptReferences			= new ArrayList();
			ScriptReferences.Add(scriptRef);
		}
		/// <summary>
		/// Gets or sets the script language to use for scripting evaluation.
		/// Valid values are "VB.Net" and "C#"
		/// </summary>
		[Category("Behavior"), DefaultValue("JScript.NET"), TypeConverter("DataDynamics.ActiveReports.Design.LanguageConverter")]
		public string ScriptLanguage
		{
			// InitScriptEngine compares the upper-cased value with "VB.NET" and "C#" when it
			// builds a host; any other value throws ReportException at that point, not here.
			get {return ScriptLanguageName;}
			set {ScriptLanguageName = value;}
		}

		/// <summary>
		/// Gets or sets an XML Document that defines the Report Layout.
		/// </summary>
		[Browsable(false)]
		public string XmlLayout
		{
			get
			{
				// Each read serializes the whole report again. Because CreateLayoutDoc clears
				// IsDirty, each read also raises Changed. The setter disables the XML resolver so
				// no external resource is fetched, and it loads the layout without raising
				// LayoutLoading or LayoutLoaded.
				XmlDocument layoutDoc = new XmlDocument();
				this.CreateLayoutDoc(layoutDoc);
				return layoutDoc.InnerXml;
			}
			set
			{
				XmlDocument layoutDoc = new XmlDocument();
				layoutDoc.XmlResolver = null;

				layoutDoc.InnerXml = value;
				LoadLayout(layoutDoc);
			}
		}

		/// <summary>
		/// Saves the report definition as an xml document
		/// </summary>
		/// <param name="fileName">The file to save the report definition</param>
		public void SaveLayout(string fileName)
		{
			// Saves through XmlDocument.Save, which chooses the encoding from the UTF-8
			// declaration CreateLayoutDoc writes.
			XmlDocument layoutDoc = new XmlDocument();
			this.CreateLayoutDoc(layoutDoc);
			layoutDoc.Save(fileName);
		}
		/// <summary>
		/// Saves the report definition as an xml document
		/// </summary>
		/// <param name="stream">The stream to save the report definition</param>
		public void SaveLayout(System.IO.Stream stream)
		{
			// Written as UTF-16 text. LoadLayout(Stream) reads with Encoding.Unicode, so a stream
			// saved here loads back through that overload.
			XmlDocument layoutDoc = new XmlDocument();
			this.CreateLayoutDoc(layoutDoc);
			layoutDoc.Save(new XmlTextWriter(stream, System.Text.Encoding.Unicode));
		}

		/// <summary>
		/// Raised after the report definition file is loaded.
		/// </summary>
		[Browsable(false)]
		public event EventHandler LayoutLoaded;
		/// <summary>
		/// Raised before the report definition file is loaded.
		/// </summary>
		[Browsable(false)]
		public event EventHandler LayoutLoading;

		/// <summary>
		/// Loads the report definition from a file
		/// </summary>
		/// <param name="fileName">The file to find the report definition</param>
		public void LoadLayout(string fileName)
		{
			// LayoutLoading is raised before anything is read. In this overload only, exceptions
			// from LayoutLoaded handlers are swallowed; the stream and resource overloads let them
			// propagate. DTDs are ignored while reading.
			if (this.LayoutLoading != null)
				this.LayoutLoading(this, System.EventArgs.Empty);
			
			// Assigning null to an unsited report makes the Site setter build a wrapper around a
			// null site. The sections then have a ParentSite before the layout is applied.
			if (((IComponent)this).Site == null)
			{
				((IComponent)this).Site = null;
			}
			XmlDocument layoutDoc = new XmlDocument();
			XmlTextReader reader = new XmlTextReader(fileName);
			reader.DtdProcessing = DtdProcessing.Ignore;
			layoutDoc.Load(reader);
			
			this.LoadLayout(layoutDoc);
			try
			{
				if (this.LayoutLoaded != null)
					LayoutLoaded(this, System.EventArgs.Empty);
			}
			catch{}

			((XmlReader)reader).Close();
			if (reader is System.IDisposable) (reader as System.IDisposable).Dispose();
			if (layoutDoc is System.IDisposable) (layoutDoc as System.IDisposable).Dispose();
		}

		/// <summary>
		/// Loads the report definition from a stream
		/// </summary>
		/// <param name="stream">The stream to find the report definition</param>
		public void LoadLayout(System.IO.Stream stream)
		{
			if (this.LayoutLoading != null)
				this.LayoutLoading(this, System.EventArgs.Empty);
			
			if (((IComponent)this).Site == null)
			{
				((IComponent)this).Site = null;
			}
			if (stream == null)
				throw new ReportException("Can't load report layout - IO stream is null.");

			XmlDocument layoutDoc	= new XmlDocument();
			// Must match the UTF-16 encoding used by SaveLayout(Stream).
			XmlTextReader reader	= new XmlTextReader( new StreamReader(stream, System.Text.Encoding.Unicode) );
			reader.DtdProcessing	= DtdProcessing.Ignore;
			layoutDoc.Load( reader );

			this.LoadLayout(layoutDoc);

			if (this.LayoutLoaded != null)	LayoutLoaded(this, new System.EventArgs());
			if (layoutDoc is System.IDisposable) (layoutDoc as System.IDisposable).Dispose();
		}

		/// <summary>
		/// Loads the report definition as an embedded resource
		/// </summary>
		/// <param name="type">Type used to locate the resource DLL</param>
		/// <param name="resourceName">The name of the resource file</param>
		public void LoadLayout(System.Type type, string resourceName)
		{
			if (this.LayoutLoading != null)
				this.LayoutLoading(this, System.EventArgs.Empty);
			
			if (((IComponent)this).Site == null)
			{
				((IComponent)this).Site = null;
			}
			Stream stream = null;
			// Lookup order, for example with a type in namespace "MyApp.Reports". A name with at
			// least one dot, such as "MyApp.Reports.Sales.rpx", is first tried as a full manifest
			// name. If that fails and the name starts with the namespace, the prefix and its dot
			// are cut off and "Sales.rpx" is looked up relative to the type. Otherwise the name is
			// tried relative to the type as given, and then once more with everything up to its
			// first dot removed.
			string[] names	= resourceName.Split(new char[]{ '.' } );

			// full resource name including the namespace
			if ( names.Length >= 2 )
				stream = type.Module.Assembly.GetManifestResourceStream(resourceName);

			// resource name relative to the namespace of the type
			if ( stream == null )
			{
				if ( resourceName.StartsWith( type.Namespace ) )
					stream				= type.Module.Assembly.GetManifestResourceStream(type, resourceName.Substring( type.Namespace.Length + 1 ));
				else
				{
					stream				= type.Module.Assembly.GetManifestResourceStream(type, resourceName);					
					if ( stream == null )
					stream				= type.Module.Assembly.GetManifestResourceStream(type, resourceName.Substring( resourceName.IndexOf('.') + 1 ));
				}
			}

			// A null stream at this point means every lookup failed.
			if ( stream == null )
			throw new ReportException( string.Format( "Can't load report layout - resource \"{0}\" is not available (check if renamed, moved, or deleted).", resourceName ) );

			XmlDocument layoutDoc	= new XmlDocument();
			XmlTextReader reader	= new XmlTextReader(stream);
			reader.DtdProcessing	= DtdProcessing.Ignore;
			layoutDoc.Load(reader);
			((XmlReader)reader).Close();
			if (reader is System.IDisposable) (reader as System.IDisposable).Dispose();

			// The reader is closed before the layout is applied, and the resource stream is
			// disposed after LayoutLoaded has run.
			this.LoadLayout(layoutDoc);

			if (this.LayoutLoaded != null)	LayoutLoaded(this, new System.EventArgs());

			if (layoutDoc is System.IDisposable) (layoutDoc as System.IDisposable).Dispose();
			((IDisposable)stream).Dispose();

			// Only this overload clears the dirty flag after loading; it also raises Changed.
			IsDirty = false;
		}
		/// <summary>
		/// Builds the whole layout: a root ActiveReportsLayout element with Version 3, and
		/// PrintWidth in twips (6.5 inches × 1440 = 9360). Optional attributes are written only
		/// when they differ from the defaults LoadLayout restores. Child elements follow in the
		/// order StyleSheet, Sections, DataSources, Script, PageSettings, Watermark3. The loader
		/// handles children in document order, so the styles are in place before the section
		/// controls load.
		/// </summary>
		private void CreateLayoutDoc(XmlDocument layoutDoc)
		{
			layoutDoc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\" ?><ActiveReportsLayout></ActiveReportsLayout>");

			XmlAttribute attrVersion = layoutDoc.CreateAttribute("Version");
			attrVersion.Value = "3";
			layoutDoc.DocumentElement.SetAttributeNode(attrVersion);

			XmlAttribute attrWidth = layoutDoc.CreateAttribute("PrintWidth");
			float nInchesToTwips = m_printWidth * 1440;
			attrWidth.Value = nInchesToTwips.ToString(CultureInfo.InvariantCulture);
			layoutDoc.DocumentElement.SetAttributeNode(attrWidth);

			if (ExpressionError != null && ExpressionError.Length > 0)
			{
				XmlAttribute exprError = layoutDoc.CreateAttribute("ExprError");
				exprError.Value = ExpressionError;
				layoutDoc.DocumentElement.SetAttributeNode( exprError ); 
			}

			if (PageLimit != 0)
			{
				XmlAttribute maxPage = layoutDoc.CreateAttribute("MaxPages");
				// LoadLayout reads this back with int.Parse.
				maxPage.Value = PageLimit.ToString();
				layoutDoc.DocumentElement.SetAttributeNode( maxPage ); 
			}

			XmlAttribute attrDocumentName = layoutDoc.CreateAttribute("DocumentName");
			attrDocumentName.Value = m_document.Name;
			layoutDoc.DocumentElement.SetAttributeNode(attrDocumentName);

			XmlAttribute attrScriptLang = layoutDoc.CreateAttribute("ScriptLang");
			attrScriptLang.Value = ScriptLanguageName;
			layoutDoc.DocumentElement.SetAttributeNode(attrScriptLang);

			if ( m_userData != null)
			{
				XmlAttribute attrUserData = layoutDoc.CreateAttribute("UserData");
				// Only the string form is kept, so after a load UserData is always a string,
				// whatever object was set.
				attrUserData.Value = m_userData.ToString();
				layoutDoc.DocumentElement.SetAttributeNode(attrUserData);
			}

			// Written only for false, and the loader treats the mere presence of ShowParamUI as
			// false, whatever its value.
			if (!m_bShowUserParams)
			{
				XmlAttribute attrShowParamUI = layoutDoc.CreateAttribute("ShowParamUI");
				attrShowParamUI.Value = "0";
				layoutDoc.DocumentElement.SetAttributeNode(attrShowParamUI);
			}

			this.WriteStylesToRPX( layoutDoc );
			this.WriteSectionsToRPX(layoutDoc);
			this.WriteDataSourcesToRPX(layoutDoc);

			this.WriteScript( layoutDoc, layoutDoc.DocumentElement, m_scriptPreamble );
			m_pageSettings.SaveToXml(layoutDoc);

			this.WriteWatermarkToRPX(layoutDoc);

			this.IsDirty = false;
		}

		/// <summary>
		/// The DataSources element is written only when a data member is set or the source is one
		/// of the three built-in source types. Any other source object is not persisted; only the
		/// data member is, when one is set.
		/// </summary>
		private void WriteDataSourcesToRPX(XmlDocument layoutDoc)
		{
			if(DataBinding.DataMember == null && !(DataSource is DataDynamics.ActiveReports.DataSources.OleDBDataSource) &&
				!(DataSource is DataDynamics.ActiveReports.DataSources.XMLDataSource) && !(DataSource is DataDynamics.ActiveReports.DataSources.SqlDBDataSource))
				return;

			XmlElement dataSourcesNode = layoutDoc.CreateElement("DataSources");
			layoutDoc.DocumentElement.AppendChild( dataSourcesNode );

			if(DataBinding.DataMember != null)
				dataSourcesNode.SetAttribute("DataMember", DataBinding.DataMember );

			if(DataSource is DataDynamics.ActiveReports.DataSources.OleDBDataSource)
			{
				DataDynamics.ActiveReports.DataSources.OleDBDataSource odbcDataSource = (DataDynamics.ActiveReports.DataSources.OleDBDataSource)DataSource;
				odbcDataSource.SaveToXml(layoutDoc, dataSourcesNode); 
			}
			else if(DataSource is DataDynamics.ActiveReports.DataSources.XMLDataSource)
			{
				DataDynamics.ActiveReports.DataSources.XMLDataSource xmlDataSource = (DataDynamics.ActiveReports.DataSources.XMLDataSource)DataSource;
				xmlDataSource.WriteLayout(layoutDoc, dataSourcesNode); 
			}
			else if(DataSource is DataDynamics.ActiveReports.DataSources.SqlDBDataSource)
			{
				DataDynamics.ActiveReports.DataSources.SqlDBDataSource sqlDataSource = (DataDynamics.ActiveReports.DataSources.SqlDBDataSource)DataSource;
				sqlDataSource.SaveToXml(layoutDoc, dataSourcesNode); 
			} 
		}
		/// <summary>
		/// Each style becomes one Style element holding its class name, its CSS text and, when it
		/// has a parent, the parent's name. LoadStyles rebuilds the sheet from these in the same
		/// order.
		/// </summary>
		private void WriteStylesToRPX(XmlDocument layoutDoc)
		{
			int ic							=  Styles.Count;
			XmlElement	stylesNode			= layoutDoc.CreateElement("StyleSheet");
			layoutDoc.DocumentElement.AppendChild(stylesNode);

			for (int i = 0; i < ic; i++)
			{
				App.Styling.ElementStyle		pStyle	= Styles[i];
				
				XmlElement	styleNode	= layoutDoc.CreateElement("Style");
				XmlAttribute attr		= layoutDoc.CreateAttribute("Name");
				attr.Value				= pStyle.ClassName;
				styleNode.Attributes.Append(attr);
				attr					= layoutDoc.CreateAttribute("Value");
				attr.Value				= pStyle.CssText;
				styleNode.Attributes.Append(attr);
				// Every parent is written, Normal too. The loader also links Heading styles saved
				// without one back to Normal.
				if(pStyle.ParentStyle != null)
				{	
					attr				= layoutDoc.CreateAttribute("Parent");
					attr.Value			= pStyle.ParentStyle.Name;
					styleNode.Attributes.Append(attr);
				}
				stylesNode.AppendChild(styleNode);
			}
		}
		/// <summary>
		/// Sections are written in collection order, which is the order LoadSectionsFromRPX checks.
		/// Several attributes are named differently from the fields they store: canBreak is
		/// PrintAtBottom, isDirty is UnderlayNext, printBackground is ColKeepTogether, printRepeat
		/// is KeepTogether, autoLayout is ColumnLayout. These pairs must stay in step with
		/// SectionWriteToTree.
		/// </summary>
		private void WriteSectionsToRPX(XmlDocument layoutDoc)
		{
			XmlElement	sectionsNode			= layoutDoc.CreateElement("Sections");
			layoutDoc.DocumentElement.AppendChild(sectionsNode);
			int secCount		= Sections.Count;

			for (int i = 0; i < secCount; i++)
			{
				Section sec			= Sections[i];

				XmlElement		sectionNode	= layoutDoc.CreateElement("Section");
				sectionsNode.AppendChild(sectionNode);
				XmlAttribute attrType	= layoutDoc.CreateAttribute("Type");
				switch(sec.Type)
				{
					case SectionType.Detail:
						attrType.Value			= "Detail";
						break;
					case SectionType.GroupFooter:
						attrType.Value			= "GroupFooter";
						break;
					case SectionType.GroupHeader:
						attrType.Value			= "GroupHeader";
						break;
					case SectionType.PageFooter:
						attrType.Value			= "PageFooter";
						break;
					case SectionType.PageHeader:
						attrType.Value			= "PageHeader";
						break;
					case SectionType.ReportFooter:
						attrType.Value			= "ReportFooter";
						break;
					case SectionType.ReportHeader:
						attrType.Value			= "ReportHeader";
						break;

				}

				sectionNode.Attributes.Append(attrType);
				ReportFormatHelper.AppendStringAttribute(sectionNode, "Name", sec.Name);

				if (sec.Visible == false)
					ReportFormatHelper.AppendBoolAttribute(sectionNode, "Visible", sec.Visible);
				
				if (sec.canBreak)
					ReportFormatHelper.AppendBoolAttribute(sectionNode, "PrintAtBottom", sec.canBreak);
				
				// Section height is written as whole twips, rounded to the nearest, so a height read
				// back from 300 twips (0.208333 inch) is saved as 300 again.
				ReportFormatHelper.AppendStringAttribute(sectionNode, "Height", ((int)(sec.Height * 1440d + 0.5)).ToString(CultureInfo.InvariantCulture));

				if (sec.Type == SectionType.Detail)
				{
					// Column settings exist only for the Detail section and are written only when
					// they differ from 1 column, DownAcross and zero spacing. Spacing is in twips:
					// 0.25 inch gives 360.
					if (sec.columnCount != 1)
						ReportFormatHelper.AppendIntAttribute(sectionNode, "ColumnCount", sec.columnCount);
					if (sec.columnDirection != ColumnDirection.DownAcross)
						ReportFormatHelper.AppendIntAttribute(sectionNode, "ColumnDirection", (int)sec.columnDirection);
					if (sec.columnSpacing != 0)
						ReportFormatHelper.AppendIntAttribute(sectionNode, "ColumnSpacing", (int)(sec.columnSpacing * 1440 + 0.5));
				}
				
				if (sec.isDirty)
					ReportFormatHelper.AppendBoolAttribute(sectionNode, "UnderlayNext", sec.isDirty);

				// Group settings belong to group headers only; the matching footer carries none of
				// them.
				if (sec.Type == SectionType.GroupHeader)
				{
					if (sec.dataField != null)
						ReportFormatHelper.AppendStringAttribute(sectionNode, "DataField", sec.dataField);
					if (sec.groupKeepTogether != GroupKeepTogether.None)
						ReportFormatHelper.AppendIntAttribute(sectionNode, "GroupKeepTogether", (int)sec.groupKeepTogether);
					if (sec.printBackground)
						ReportFormatHelper.AppendBoolAttribute(sectionNode, "ColKeepTogether", true);
					if (sec.repeatStyle != RepeatStyle.None)
						ReportFormatHelper.AppendIntAttribute(sectionNode, "RepeatStyle", (int)sec.repeatStyle);
				}

				if (sec.Type == SectionType.GroupHeader || sec.Type == SectionType.GroupFooter)
				{
					if (!sec.autoLayout)
						ReportFormatHelper.AppendBoolAttribute(sectionNode, "ColumnLayout", sec.autoLayout);
				}

				// A non-transparent section gets BackStyle 1, and a non-white one gets BackColor.
				// For a red section both are written, and the loader sees BackStyle 1 and restores
				// red from BackColor. With no BackStyle the loader uses Transparent and ignores
				// BackColor.
				if (sec.BackColor != Color.Transparent)
					ReportFormatHelper.AppendIntAttribute(sectionNode, "BackStyle", 1);

				if (sec.BackColor != Color.White)
					ReportFormatHelper.AppendIntAttribute(sectionNode, "BackColor", ReportFormatHelper.ColorToInt(sec.BackColor));

				if (sec.newPage != NewPage.None)
					ReportFormatHelper.AppendIntAttribute(sectionNode, "NewPage", (int)sec.newPage);
				if (sec.newColumn != NewColumn.None)
					ReportFormatHelper.AppendIntAttribute(sectionNode, "NewColumn", (int)sec.newColumn);
				if (sec.printRepeat)
					ReportFormatHelper.AppendBoolAttribute(sectionNode, "KeepTogether", sec.printRepeat);
				// CanGrow is written only when false, and CanShrink only when CanGrow is true.
				// This matches the loader's defaults of CanGrow true and CanShrink false.
				if (!sec.CanGrow)
					ReportFormatHelper.AppendBoolAttribute(sectionNode, "CanGrow", sec.CanGrow);
				if (sec.CanGrow)
					ReportFormatHelper.AppendBoolAttribute(sectionNode, "CanShrink", sec.CanShrink);

				// The MOD attribute holds the designer modifier from the container site. It is
				// left out when the value is 4 or when the section has no container.
				if (sec.ParentSite != null && sec.ParentSite.Container != null)
				{
					IARControlSite containerSite = sec.ParentSite.Container as IARControlSite;
					if (containerSite != null)
					{
						short modifier = containerSite.GetModifier(sec.Name);
						if (modifier != 4)
							ReportFormatHelper.AppendIntAttribute(sectionNode, "MOD", modifier);
					}
				}

				WriteControlsToRPX(sectionNode, sec);
			}
		}

		/// <summary>
		/// One Control element per control, in collection order. Each control writes its own
		/// attributes, and SectionLoadFromRPX reads the Type attribute back to choose the class.
		/// </summary>
		private void WriteControlsToRPX(XmlElement sectionNode, Section section)
		{
			int controlCnt		= section.Controls.Count;
			
			for (int i = 0; i < controlCnt; i++)
			{
				XmlElement		controlNode;

				ARControl ctrl	= section.Controls[i];
				controlNode		= sectionNode.OwnerDocument.CreateElement("Control");
				sectionNode.AppendChild(controlNode);
				((IPersistControl)ctrl).WriteXml(controlNode);
			}
		}

		/// <summary>
		/// Nothing is written for null or empty script, and LoadScript then yields an empty string.
		/// The UTF-8 round trip replaces unpaired surrogate characters with U+FFFD before the text
		/// goes into the CDATA section.
		/// </summary>
		private void WriteScript(XmlDocument layoutDoc, XmlNode parent, string script)
		{
			if(script == null || script.Length == 0)
				return;

			byte[] sContent		= System.Text.Encoding.UTF8.GetBytes(script);
			string scriptTest	= new string(System.Text.Encoding.UTF8.GetChars(sContent));

			XmlElement	scriptNode;
			XmlCDataSection scriptData;
			scriptNode			= layoutDoc.CreateElement("Script");
			scriptData			= layoutDoc.CreateCDataSection(scriptTest);
			scriptNode.AppendChild(scriptData);
			parent.AppendChild(scriptNode);
		}

		/// <summary>
		/// The image bytes are hex-encoded into CDATA with alignment, size mode and page list as
		/// attributes. When the picture has no stored image data, the stream stays empty and an
		/// empty CDATA is written, which LoadWatermark reads as no watermark.
		/// </summary>
		private void WriteWatermarkToRPX(XmlDocument layoutDoc)
		{
			if (null == m_watermark || null == m_watermark.Image)
			{
				return;
			}

			XmlElement	wmNode	= layoutDoc.CreateElement("Watermark3");
			ReportFormatHelper.AppendIntAttribute(wmNode, "WatermarkAlignment", (int)m_watermarkAlignment);
			ReportFormatHelper.AppendIntAttribute(wmNode, "SizeMode", (int)m_watermarkSizeMode);
			ReportFormatHelper.AppendStringAttribute(wmNode, "WatermarkPrintOnPages", m_watermarkPrintOnPages);

			XmlCDataSection wmData;

			System.IO.MemoryStream _memoryStream = new System.IO.MemoryStream();
			if (m_watermark.ImageData != null && m_watermark.ImageData.Value != null)
			{
				m_watermark.ImageData.SaveTo(_memoryStream);
			}

			_memoryStream.Seek( 0, System.IO.SeekOrigin.Begin );
			char[] result	= ReportFormatHelper.HexDecoder.EncodeToChars(_memoryStream, -1L);
			wmData				= layoutDoc.CreateCDataSection(new string(result));
			wmNode.AppendChild(wmData);

			layoutDoc.DocumentElement.AppendChild(wmNode);
		}

		/// <summary>
		/// Alignment and size mode fall back to Center and Clip when their attributes are missing.
		/// The page list is reset before reading, so an absent attribute means every page. An empty
		/// image disposes any existing picture.
		/// </summary>
		private void LoadWatermark(XmlNode node)
		{
			int		i = 0;

			if(XmlAttributeReader.ReadInt(node, "WatermarkAlignment", ref i))
				m_watermarkAlignment	= (PictureAlignment)i;
			else
				m_watermarkAlignment	= PictureAlignment.Center;

			if(XmlAttributeReader.ReadInt(node, "SizeMode", ref i))
				m_watermarkSizeMode		= (SizeModes)i;
			else
				m_watermarkSizeMode		= SizeModes.Clip;

			this.m_watermarkPrintOnPages = null;

			XmlAttributeReader.ReadString( node, "WatermarkPrintOnPages", ref m_watermarkPrintOnPages );

			string img			= ReportFormatHelper.ReadCDataString(node);
			if (img == null || img.Length == 0)
			{
				if (m_watermark != null)
					m_watermark.Dispose();
				m_watermark = null;
				return;
			}
			Stream stream	= ReportFormatHelper.HexDecoder.DecodeHexToStream(img);
			if (m_watermark == null)
				m_watermark = new Picture();
			m_watermark.Image		= DataDynamics.ActiveReports.Image.FromStreamChecked(stream, true).Value;
			stream.Close();
			((IDisposable)stream).Dispose();
		}

		/// <summary>
		/// Initializes the report from the specified layout document.
		/// </summary>
		/// <param name="layoutDoc">Document that holds the report layout</param>
		private void LoadLayout(XmlDocument layoutDoc) 
		{
			// Every root-level setting is reset to its default before its attribute is read, so a
			// value missing from this layout never carries over from the previous one. The Version
			// attribute goes into a static on ARControl, shared by every report, and controls read
			// it while they load.
			XmlElement			rootNode;
			XmlNode				docNode;
			int					i;

			XmlAttributeCollection attributes;

			rootNode				= layoutDoc.DocumentElement;

			attributes				= rootNode.Attributes;

			ARControl.xmlFormatVersion	= 0;
			docNode					= attributes.GetNamedItem("Version");
			if(docNode != null)
				ARControl.xmlFormatVersion	= int.Parse(docNode.InnerXml);

			docNode					= attributes.GetNamedItem("LICENSE");
			// The LICENSE node is passed on even when it is absent (null).
			LicenseData.ProcessNode( docNode );
			
			docNode					= attributes.GetNamedItem("PrintWidth");
			m_printWidth			= RptInchs;
			if(docNode != null)
			{
				m_printWidth		= float.Parse(docNode.InnerXml, CultureInfo.InvariantCulture);
				// Twips to inches: 9360 / 1440 = 6.5.
				m_printWidth		= m_printWidth / 1440;
			}

			// Read expression error.
			ExpressionError			= null;
			docNode					= attributes.GetNamedItem("ExprError");
			if (docNode != null)
			{
				ExpressionError		= docNode.InnerXml;
			}

			PageLimit				= 0;
			docNode					= attributes.GetNamedItem("MaxPages");
			if (docNode != null)
			{
				PageLimit			= int.Parse(docNode.InnerXml);
			}
	
			m_document.Name			= RptDocumentName;
			docNode					= attributes.GetNamedItem("DocumentName");
			if (docNode != null)
			{
				m_document.Name		= docNode.InnerXml;
			}

			// The script language is the layout's ScriptLang attribute, C# when it is absent.
			ScriptLanguageName		= RptScriptLanguage;
			docNode					= attributes.GetNamedItem("ScriptLang");
			if (docNode != null)
				ScriptLanguageName	= docNode.InnerXml;

			m_userData				= null;
			docNode					= attributes.GetNamedItem("UserData");
			if (docNode != null)
			{
				m_userData			= docNode.InnerXml;
			}

			m_bShowUserParams		= true;
			docNode					= attributes.GetNamedItem("ShowParamUI");
			if (docNode != null)
			{
				m_bShowUserParams	= false;
			}

			// Styles: the default sheet until a StyleSheet element replaces it, so the controls of a
			// layout without one take its Normal style as they load.
			Styles.Clear();
			// The default sheet is in place before any child element is read.
			Styles.CreateDefaultStyles();

			m_scriptPreamble		= string.Empty; 
			m_pageSettings			= null;
			m_pageSettings			= new PageSettings();
			m_watermarkAlignment	= PictureAlignment.Center;
			m_watermarkSizeMode		= SizeModes.Clip;
			m_watermarkPrintOnPages	= null;
			if(m_watermark != null)
				m_watermark.Dispose();
			m_watermark				= null;

			// Data member and source are cleared and the cursor closed before the children are
			// read, so only a DataSources element, or a legacy data entry inside Sections, can set
			// a source. The extra Close2 makes sure the cursor is closed even when the source was
			// already null and the setter did nothing.
			if ( DataBinding != null )
				DataBinding.DataMember = null;
			
			this.DataSource			= null;	// stop the buffer and release the rs

			if ( DataBinding != null ) DataBinding.Close2();

			// Children are handled in document order and unknown element names are ignored. A
			// Sections element that comes before StyleSheet would load its controls against the
			// default sheet. A DataSources element that comes after Sections replaces any source
			// set by a legacy data entry inside them.
			for (i = 0; i < rootNode.ChildNodes.Count; i++)
			{
				docNode				= rootNode.ChildNodes[i];
				if (docNode.NodeType != XmlNodeType.Element)
					continue;
				switch(docNode.Name)
				{
					case "StyleSheet":
						{
							LoadStyles( docNode );
						}
						continue;
					case "Sections":
						{
							LoadSectionsFromRPX(docNode);
						}
						continue;
					case "Script":
						m_scriptPreamble = LoadScript(docNode);
						continue;
					case "PageSettings":
						m_pageSettings.LoadFromXml(docNode);
						continue;
					case "Watermark3":
							LoadWatermark(docNode);
						continue;
					case "DataSources":
						{
							LoadDataSources(docNode);
						}
						continue;
				}

			}
		}

		/// <summary>
		/// Gets the <see cref="StyleSheet"/> object.
		/// </summary>
		public StyleSheet StyleSheet
		{
			// A new wrapper object is returned on every read.
			get{return new StyleSheet(this);}
		}
		
		/// <summary>
		/// The layout's section order is checked first. The existing collection is then reshaped to
		/// match rather than replaced, all section attributes are applied, and only then are
		/// controls loaded. An empty Sections element gives a Detail section plus a page header and
		/// footer.
		/// </summary>
		private void LoadSectionsFromRPX(XmlNode sectionsNode)
		{
			int secCount		= sectionsNode.ChildNodes.Count;

			if(secCount == 0)
			{
				m_sections.Clear();
				m_sections.Add(SectionType.Detail, "Detail");
				m_sections.InsertPageHF();
				return;
			}
			ArrayList nodes	= new ArrayList(secCount);
			SectionType[] sectionTypes	= new SectionType[secCount];
			int		nGroupOffset		= 0;
			bool		bReportSection		= false;
			bool		bPageSection		= false;
			int			i					= 0;

			for (i = 0; i < secCount ; i++)
			{
				XmlNode sectionNode		= sectionsNode.ChildNodes[i];
				string sectionName		= sectionNode.Attributes.GetNamedItem("Name").InnerXml;
				SectionType sType		= Section.ParseSectionType(sectionNode.Attributes.GetNamedItem("Type").InnerXml);
				nodes.Add(sectionNode);
				sectionTypes[i]			= sType;
			}

			// do we have report header/footer?
			i							= 0;
			// The accepted order is [ReportHeader] [PageHeader] GroupHeader* Detail GroupFooter*
			// [PageFooter] [ReportFooter], with one footer per header. For RH, PH, GH, GH, D, GF,
			// GF, PF, RF the scan finds two groups and ends at index 9, equal to the count, so the
			// layout is valid.
			if(sectionTypes[i] == SectionType.ReportHeader)
			{
				bReportSection			= true;
				i+=1;
			}

			// do we have page header/footer?
			if(i<secCount && sectionTypes[i] == SectionType.PageHeader)
			{
				bPageSection			= true;
				i+=1;
			}

			// GroupHeader/Detail
			while(i<secCount && sectionTypes[i] == SectionType.GroupHeader)
			{
				nGroupOffset++;
				i++;
			}

			bool bValid = sectionTypes[i] == SectionType.Detail;
			if(bValid)
				i+=1;

			// group footer
			for(int k=0; bValid && k<nGroupOffset; k++)
			{
				bValid = i<secCount && sectionTypes[i] == SectionType.GroupFooter;
				i+=1;
			}

			// page footer
			if(bValid && bPageSection)
			{
				bValid = i<secCount && sectionTypes[i] == SectionType.PageFooter;
				i+=1;
			}

			// report footer
			if(bValid && bReportSection)
			{
				bValid = i<secCount && sectionTypes[i] == SectionType.ReportFooter;
				i+=1;
			}

			// Also rejects trailing sections after a complete structure, because i must end
			// exactly at the count.
			if(!bValid || i != secCount)
				throw new ReportException(Localization.ResourceStrings.GetString("ARException3", "Can't load XML file. Invalid Report Layout Structure."));

			// The section definition is valid, adjust the existing sections to match it.
			bool bDetail				= false;
			bool bExistingReportSection	= false;
			bool bExistingPageSection	= false;
			int		nGroupHeaderCnt		= 0;
			i							= 0;
			for(;i<m_sections.Count;i++)
			{
				switch(m_sections[i].Type)
				{
					case SectionType.ReportHeader:
						bExistingReportSection	= true;
						break;
					case SectionType.PageHeader:
						bExistingPageSection	= true;
						break;
					case SectionType.GroupHeader:
						nGroupHeaderCnt++;
						break;
					case SectionType.Detail:
						bDetail					= true;
						break;
				}
			}

			// Later loops pair m_sections[i] with the i-th layout node, so after reshaping the
			// collection must have the same count and kind order as the layout. Report and page
			// header/footer pairs are added or removed as a whole, and group pairs are added or
			// trimmed to match.
			if(!bDetail)
				m_sections.Add(SectionType.Detail, "Detail");

			if(bReportSection && !bExistingReportSection)
				m_sections.InsertReportHF();
			if(!bReportSection)
			{
				if(bExistingReportSection)
				{
					for(i=m_sections.Count-1;i>=0;i--)
					{
						Section sec		= m_sections[i];
						if(sec.Type == SectionType.ReportHeader || sec.Type == SectionType.ReportFooter)
							m_sections.Remove(sec);
					}
				}
			}

			if(bPageSection && !bExistingPageSection)
				m_sections.InsertPageHF();

			if(!bPageSection)
			{
				if(bExistingPageSection)
				{
					for(i=m_sections.Count-1;i>=0;i--)
					{
						Section sec		= m_sections[i];
						if(sec.Type == SectionType.PageHeader || sec.Type == SectionType.PageFooter)
							m_sections.Remove(sec);
					}
				}
			}

			if(nGroupHeaderCnt < nGroupOffset)
			{
				for(i=0;i<nGroupOffset - nGroupHeaderCnt;i++)
				{
					m_sections.InsertGroupHF();
				}
			}
			else if(nGroupHeaderCnt > nGroupOffset)
			{
				// Extra groups are trimmed from the inside out. Find Detail, then remove the
				// section after it (innermost footer) and the one before it (innermost header),
				// and step back one. For RH PH GH GH GH D GF GF GF PF RF trimmed to one group, the
				// first round removes indexes 6 and 4, the second removes 5 and 3, and RH PH GH D
				// GF PF RF remains.
				for(i=0;i<m_sections.Count;i++)
				{
					if(m_sections[i].Type == SectionType.Detail)
						break;
				}
				for(int w=0;w<nGroupHeaderCnt - nGroupOffset;w++)
				{
					m_sections.RemoveAtInternal(i+1);
					m_sections.RemoveAtInternal(i-1);
					i--;
				}
			}

			// Names and attributes go onto every section before any controls load. Each control
			// collection is then given the report's current sheet before its controls are read.
			secCount						= nodes.Count;
			for(i=0; i<secCount; i++)
			{
				XmlNode sectionNode			= (XmlNode)nodes[i];
				SectionWriteToTree(m_sections[i], sectionNode);
			}

			secCount						= nodes.Count;
			for(i=0; i<secCount; i++)
			{
				XmlNode sectionNode			= (XmlNode)nodes[i];
				m_sections[i].Controls.Styles = Styles;
				SectionLoadFromRPX(m_sections[i], sectionNode);
			}
			// Clears the formatted state of every section after a load.
			for ( i = 0; i < m_sections.Count; i++ )
				m_sections[ i ].SetFormatted(false);
		}

		/// <summary>
		/// Every property is reset to its default before its attribute is read, so a missing
		/// attribute always means the default. Height defaults to 2 inches; 300 twips gives
		/// 0.208333. ColKeepTogether and ColumnLayout are presence-only: their values are ignored.
		/// </summary>
		private void SectionWriteToTree(Section section, XmlNode node)
		{
			XmlNode		attr, n;
			bool		val = false;

			attr					= node.Attributes.GetNamedItem("Name");
			if(attr != null)
				section.sectionName	= attr.Value;

			section.Visible			= true;
			if(XmlAttributeReader.ReadBool(node, "Visible", ref val))
				section.Visible		= val;

			section.canBreak		= false;
			if(XmlAttributeReader.ReadBool(node, "PrintAtBottom", ref val))
				section.canBreak	= val;

			section.height			= 2;
			attr					= node.Attributes.GetNamedItem("Height");
			if( attr != null )
				section.height		= float.Parse(attr.Value, CultureInfo.InvariantCulture) / 1440;

			// Column settings apply only to the Detail section.
			if(section.Type == SectionType.Detail)
			{
				section.columnCount			= 1;
				section.columnDirection		= ColumnDirection.DownAcross;
				section.columnSpacing		= 0;

				n							= node.Attributes.GetNamedItem("ColumnCount");
				if(n != null)
					section.columnCount		= int.Parse(n.Value);

				n							= node.Attributes.GetNamedItem("ColumnDirection");
				if(n != null)
					section.columnDirection	= (ColumnDirection)int.Parse(n.Value);

				n								= node.Attributes.GetNamedItem("ColumnSpacing");
				if(n != null)
					section.columnSpacing		= float.Parse(n.Value, CultureInfo.InvariantCulture) / 1440;
			}

			section.isDirty			= false;
			if(XmlAttributeReader.ReadBool(node, "UnderlayNext", ref val))
				section.isDirty		= val;

			// Group settings apply only to group headers.
			if(section.Type == SectionType.GroupHeader)
			{
				section.dataField				= null; 
				section.groupKeepTogether		= GroupKeepTogether.None;
				section.printBackground			= false;
				section.repeatStyle				= RepeatStyle.None;

				n								= node.Attributes.GetNamedItem("DataField");
				if(n != null)
					section.dataField			= n.Value;

				n								= node.Attributes.GetNamedItem("GroupKeepTogether");
				if(n != null)
					section.groupKeepTogether	= (GroupKeepTogether)int.Parse(n.Value);

				n								= node.Attributes.GetNamedItem("ColKeepTogether");
				if(n != null)
					section.printBackground		= true;

				n								= node.Attributes.GetNamedItem("RepeatStyle");
				if(n != null)
					section.repeatStyle			= (RepeatStyle)int.Parse(n.Value);
			}

			section.autoLayout		= true;
			n						= node.Attributes.GetNamedItem("ColumnLayout");
			if(n != null)
				section.autoLayout	= false;

			int nBackStyle			= 0;
			n						= node.Attributes.GetNamedItem("BackStyle");
			if(n != null)
				nBackStyle			= int.Parse(n.Value);

			// Without BackStyle, or with BackStyle 0, the section is transparent. With any other
			// BackStyle the BackColor integer is used, and the section is transparent if BackColor
			// is absent.
			if(nBackStyle == 0)
				section.BackColor	= Color.Transparent;
			else
			{
				int nBack							= ReportFormatHelper.ColorToInt(Color.White);
				if(XmlAttributeReader.ReadInt(node, "BackColor", ref nBack))
					section.BackColor			= ReportFormatHelper.IntToColor(nBack);
				else
					section.BackColor			= Color.Transparent;
			}

			section.newPage				= NewPage.None;
			n							= node.Attributes.GetNamedItem("NewPage");
			if(n != null)
				section.newPage			= (NewPage)int.Parse(n.Value);

			section.newColumn			= NewColumn.None;
			n							= node.Attributes.GetNamedItem("NewColumn");
			if(n != null)
				section.newColumn		= (NewColumn)int.Parse(n.Value);

			section.printRepeat			= false;
			if(XmlAttributeReader.ReadBool(node, "KeepTogether", ref val))
				section.printRepeat		= val;

			section.CanShrink = false;
			if (XmlAttributeReader.ReadBool(node, "CanShrink", ref val))
				section.CanShrink = val;

			section.CanGrow = true;
			if (XmlAttributeReader.ReadBool(node, "CanGrow", ref val))
				section.CanGrow = val;

			// MOD is applied only when the section has a container site that supports modifiers.
			if (section.ParentSite != null && section.ParentSite.Container != null)
			{
				IARControlSite containerSite = section.ParentSite.Container as IARControlSite;
				if (containerSite != null)
				{
					int modifier = -1;
					if (XmlAttributeReader.ReadInt(node, "MOD", ref modifier))
						containerSite.SetModifier(section.Name, (short)modifier);
				}
			}
		}

		private void SectionLoadFromRPX(Section section, XmlNode node) 
		{
			// The type table is built once and kept in a static, so every report shares it. Keys
			// are case-sensitive. "AR.SubReport" and "AR.Subreport" both map to SubReport, and
			// "AR.Barcode" and "AR.BarCode" both map to Barcode. "AR.OLE" and "AR.ACTIVEX" have no
			// case of their own and become plain ARControl, the same as unknown types.
			if ((global::LookupTables.ParaTable == null))
			{
				Hashtable typeMap = new Hashtable(46, 0.5f); 
				typeMap.Add("AR.Label", 0); 
				typeMap.Add("AR.Field", 1); 
				typeMap.Add("AR.CheckBox", 2); 
				typeMap.Add("AR.Shape", 3); 
				typeMap.Add("AR.PageBreak", 4); 
				typeMap.Add("AR.SubReport", 5); 
				typeMap.Add("AR.Subreport", 6); 
				typeMap.Add("AR.Line", 7); 
				typeMap.Add("AR.Image", 8); 
				typeMap.Add("AR.Barcode", 9); 
				typeMap.Add("AR.BarCode", 10); 
				typeMap.Add("AR.RTF", 11); 
				typeMap.Add("AR.CustomControl", 12); 
				typeMap.Add("AR.DataControl", 13); 
				typeMap.Add("AR.DAO", 14); 
				typeMap.Add("AR.RDO", 15); 
				typeMap.Add("AR.XML", 16); 
				typeMap.Add("AR.ChartControl", 17); 
				typeMap.Add("AR.Frame", 18); 
				typeMap.Add("AR.OleObject", 19); 
				typeMap.Add("AR.OLE", 20); 
				typeMap.Add("AR.ACTIVEX", 21);
				global::LookupTables.ParaTable = typeMap;
			} 

			// The section's controls are rebuilt wholly from the node; earlier controls are
			// dropped.
			section.Controls.Clear();

			XmlNode controlNode;
			XmlNodeList childNodes = node.ChildNodes;
			int controlCount = childNodes.Count;
			for (int i = 0; i < controlCount; i++)
			{
				controlNode = childNodes[i];
				if ((controlNode.Name == "Control"))
				{
					XmlNode typeNode = controlNode.Attributes.GetNamedItem("Type");
					if (typeNode != null)
					{
						ARControl control = null;
						string controlType = typeNode.Value;
						object typeIndex = null;

						if (controlType != null)
							typeIndex = global::LookupTables.ParaTable[controlType];

						if (typeIndex == null)
						{
							control = new ARControl();
						}
						else
						{
							switch ((int)typeIndex)
							{
								case 0: 
									control = new Label();
									break;

								case 1: 
									control = new TextBox();
									break;

								case 2: 
									control = new CheckBox();
									break;

								case 3: 
									control = new Shape();
									break;

								case 4: 
									control = new PageBreak();
									break;

								case 5: 
								case 6: 
									control = new SubReport();
									break;

								case 7: 
									control = new Line();
									break;

								case 8: 
									control = new Picture();
									break;

								case 9: 
								case 10: 
									control = new Barcode();
									break;

								case 11: 
									control = new RichTextBox();
									break;

								case 12: 
									control = new CustomControl(null);
									break;

								// These legacy entries create no control. AR.XML and
								// AR.DataControl become the report's data source through
								// ControlLoadData; AR.DAO and AR.RDO are read and dropped.
								case 13: 
								case 14: 
								case 15: 
								case 16: 
									ControlLoadData(controlType, controlNode);
									break;

								case 17: 
									control = new ChartControl();
									control.ParentSite = this.m_site;
									control.boundValue = this;
									break;

								// Frame entries are skipped entirely.
								case 18: 
									continue;

								case 19: 
									control = new OleObject();
									break;

								default: 
									control = new ARControl();
									break;
							}
						}

						if (control != null)
						{
							// The sheet is applied before ReadXml so the control starts from the
							// sheet's defaults, and again afterwards so style names read from the
							// XML take effect. A control is added only when ReadXml reports
							// success, and it is then marked clean.
							control.ApplyStyleSheet(this.Styles);
							control.ParentSite = this.m_site;
							control.boundValue = this;

							if (((IPersistControl)control).ReadXml(controlNode))
							{
								control.ApplyStyleSheet(this.Styles);

								section.Controls.Add(control);
								control.MarkDirty( false );
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Only the connection string or file path and the record source or pattern are read; each
		/// assignment replaces any source set before.
		/// </summary>
		private void ControlLoadData(string controlType, XmlNode controlNode)
		{
			if(controlType == "AR.XML")
			{
				DataDynamics.ActiveReports.DataSources.XMLDataSource xmlDS = new DataDynamics.ActiveReports.DataSources.XMLDataSource();
				string s = null;
				XmlAttributeReader.ReadString(controlNode, "FileURL", ref s);
				xmlDS.FileURL = s;
				s = null;
				XmlAttributeReader.ReadString(controlNode, "RecordsetPattern", ref s);
				xmlDS.RecordsetPattern = s;

				this.DataSource = xmlDS;
				return;
			}

			if(controlType == "AR.DataControl")
			{
				DataDynamics.ActiveReports.DataSources.OleDBDataSource odbcDS = new DataDynamics.ActiveReports.DataSources.OleDBDataSource();
				string s = null;
				XmlAttributeReader.ReadString(controlNode, "ConnectionString", ref s);
				odbcDS.ConnectionString = s;
				s = null;
				XmlAttributeReader.ReadString(controlNode, "RecordSource", ref s);
				odbcDS.SQL = s;

				this.DataSource = odbcDS;
			}
		}

		/// <summary>
		/// Only the first child is examined. The data member is set first, the old source is
		/// dropped, and an unknown or missing child leaves the report with no source. Close2 after
		/// each assignment keeps the cursor closed until a run opens it.
		/// </summary>
		private void LoadDataSources(XmlNode node)
		{
			if (node.Attributes.GetNamedItem("DataMember") != null )
				DataBinding.DataMember =  node.Attributes.GetNamedItem("DataMember").Value;
			else
				DataBinding.DataMember = null;

			this.DataSource	= null;
			DataBinding.Close2();
			
			if (node.ChildNodes.Count == 0)
			{
				return;
			}
			XmlNode n = node.ChildNodes[0];

			if(n.Name == "OleDbDataSource")
			{
				DataDynamics.ActiveReports.DataSources.OleDBDataSource odbcDS = new DataDynamics.ActiveReports.DataSources.OleDBDataSource();
				odbcDS.LoadFromXml(n);
				this.DataSource = odbcDS;
				DataBinding.Close2();
			}
			else if(n.Name == "XmlDataSource")
			{
				DataDynamics.ActiveReports.DataSources.XMLDataSource xmlDS = new DataDynamics.ActiveReports.DataSources.XMLDataSource();
				xmlDS.ReadLayout(n);
				this.DataSource = xmlDS;
				DataBinding.Close2();
			}
			else if(n.Name == "SqlDbDataSource")
			{
				DataDynamics.ActiveReports.DataSources.SqlDBDataSource sqlDS = new DataDynamics.ActiveReports.DataSources.SqlDBDataSource();
				sqlDS.LoadFromXml(n);
				this.DataSource = sqlDS;
				DataBinding.Close2();
			}
		}

		/// <summary>
		/// An absent CDATA becomes an empty string, so Script is never null after a load.
		/// </summary>
		private string LoadScript(XmlNode node)
		{
			string script		= ReportFormatHelper.ReadCDataString(node);
			if(script == null)
				script			= string.Empty;
			return script;
		}

		/// <summary>
		/// The first style must be named Normal (case-insensitive); otherwise loading stops and a
		/// new default sheet replaces Styles. Normal's white background, or ARGB -1 which is opaque
		/// white, becomes transparent. Every later style is linked to its named Parent, and
		/// Heading1 to Heading3 saved without one are linked to Normal.
		/// </summary>
		private void LoadStyles(XmlNode node)
		{
			Styles.Clear();
			App.Styling.ElementStyle normalStyle = null;
			App.Styling.ElementStyle style = null;
			bool bInvalid = false;
			XmlAttribute attr;
			string name, parent, value;

			foreach (XmlNode styleNode in node.ChildNodes)
			{
				attr = styleNode.Attributes["Name"];
				name = null;
				if (attr != null)
					name = attr.Value;

				attr = styleNode.Attributes["Parent"];
				parent = null;
				if (attr != null)
					parent = attr.Value;

				value = null;
				attr = styleNode.Attributes["Value"];
				if (attr != null)
					value = attr.Value;

				if (name != null)
					style = Styles.AddStyle(name, value);

				if (normalStyle == null)
				{
					if (string.Compare("Normal", name, true, CultureInfo.InvariantCulture) == 0)
					{
						normalStyle = style;
						if (normalStyle.BackgroundColor == Color.White || normalStyle.BackgroundColor.ToArgb() == -1)
							normalStyle.BackgroundColor = Color.Transparent;
					}
					else
						bInvalid = true;
				}
				else if (parent != null)
					style.ParentStyle = Styles.GetStyle(parent);
				else if (style.ClassName == "Heading1" || style.ClassName == "Heading2" || style.ClassName == "Heading3")
					style.ParentStyle = normalStyle;

				if (bInvalid)
					break;
			}

			if (bInvalid)
				Styles = new App.Styling.StyleSheet(true);
		}

		/// <summary>
		/// Gets or sets the data member of the data source.
		/// </summary>
		[Category("Data")]
		public string DataMember
		{
			// Only a real change marks the report dirty and raises DataSourceChanged, with null
			// event args.
			get { return DataBinding.DataMember; }
			set
			{
				if (DataBinding.DataMember != value)
				{
					DataBinding.DataMember = value;
					IsDirty = true;
					if (DataSourceChanged != null)
						DataSourceChanged(this, null);
				}
			}
		}

		/// <summary>
		/// Raised when the data source or the data member changes.
		/// </summary>
		[Browsable(false)]
		public event System.EventHandler DataSourceChanged;

		/// <summary>
		/// Gets or sets the data source of the report.
		/// </summary>
		[Category("Data")]
		public object DataSource
		{
			// Assigning the same reference does nothing. Otherwise the cursor is closed before the
			// swap, so records of the old source are not kept open, and DataSourceChanged is
			// raised with null args.
			get { return DataBinding.DataSource; }
			set
			{
				if (DataBinding.DataSource != value)
				{
					DataBinding.Close2();
					DataBinding.DataSource = value;
					IsDirty = true;
					if (DataSourceChanged != null)
						DataSourceChanged(this, null);
				}
			}
		}

		#endregion // Properties and private members

		
		#region Running

		/// <summary>
		/// Used to run the report.
		/// </summary>
		/// <param name="syncDocument">True to process pending window messages while the report runs</param>
		public void Run(bool syncDocument)
		{
			// Init either starts the run (state InProgress) or ends it at once. Each NextPage call
			// renders one page until the state leaves InProgress, and Exit always releases the
			// data and the cached graphics. With syncDocument, pending messages are processed
			// between pages, so a Stop or Cancel from the UI takes effect at the next check of the
			// loop.
			PageBuilder = new PageQueue( this );
			if (m_bRunning)
				return;

			Init(false);

			while (CurrentState == ReportState.InProgress)	
			{
				if (syncDocument)
				{
					System.Windows.Forms.Application.DoEvents();
				}
				NextPage();
			}
			Exit();
		}

		/// <summary>
		/// Same order check as the layout loader, applied to the live collection before a run. For
		/// RH, PH, D, PF, RF the index ends at 5, equal to the count, so it returns; a header
		/// without its footer throws ReportException.
		/// </summary>
		internal void ValidateSections()
		{
			int nCalc		= 0;
			bool bReport	= false;
			bool bPage		= false;
			int nSectionCount	= m_sections.Count;
			int nGroupH			= 0;
			if(m_sections[nCalc].Type == SectionType.ReportHeader)
			{
				bReport		= true;
				nCalc++;
			}

			if(nCalc < nSectionCount && m_sections[nCalc].Type == SectionType.PageHeader)
			{
				bPage		= true;
				nCalc++;
			}

			while(nCalc<nSectionCount && m_sections[nCalc].Type == SectionType.GroupHeader)
			{
				nGroupH++;
				nCalc++;
			}

			bool bValid = m_sections[nCalc].Type == SectionType.Detail;
			if(bValid)
				nCalc++;

			for(int l=0; bValid && l<nGroupH; l++)
			{
				bValid = nCalc < nSectionCount && m_sections[nCalc].Type == SectionType.GroupFooter;
				nCalc++;
			}

			if(bValid && bPage)
			{
				bValid = nCalc < nSectionCount && m_sections[nCalc].Type == SectionType.PageFooter;
				nCalc++;
			}

			if(bValid && bReport)
			{
				bValid = nCalc < nSectionCount && m_sections[nCalc].Type == SectionType.ReportFooter;
				nCalc++;
			}

			if(bValid && nCalc == nSectionCount)
				return;

			throw new ReportException(Localization.ResourceStrings.GetString("ARException4","The sections collection is invalid. Please make sure that each Report/Page and Group Header has an associated Footer in the collection and that you have a detail section"));
		}
		
		/// <summary>
		/// Resets the report to its initial state 
		/// </summary>
		public void Restart()
		{
			// Leaves the report ready for a fresh Run: renderer released so Init builds a new one,
			// cursor closed, pages cleared, printer reset.
			Stop();
			m_bRunning = false;
			if ( m_layout != null )
			{
				m_layout.ReleaseResources();
				m_layout = null;
			}

			if( DataBinding != null )
			{
				DataBinding.Close2();
			}

			Document.Pages.Clear();
			Document.ResetPrinter();
		}


		/// <summary>
		/// Ends/Stops the report execution.
		/// </summary>
		public void Stop()
		{
			// Only the document flag and the state change here; the loop in Run ends at its next
			// check.
			if( Document != null )
				Document.InProgress	= false;
			CurrentState	= ReportState.Idle;
		}

		/// <summary>
		/// Cancels the report execution and clears the generated pages.
		/// </summary>
		public void Cancel()
		{
			// IsCancelled is also checked during Init and before NextPage keeps a page, so a
			// cancel raised from an event stops output at those points.
			IsCancelled	= true;
			Stop();
			m_bRunning	= false;

			Document.Pages.Clear();
		}

		/// <summary>
		/// True once GetRenderer has created this report's renderer for use inside another report.
		/// ApplyPrinterSettings is then skipped and the margin check in Init is bypassed.
		/// </summary>
		internal bool IsExternalRenderer()
		{
			return m_bSubReport;
		}

		#endregion // Running

		#region PageNumber

		/// <summary>
		///		Gets the current page number
		/// </summary>
		[Browsable(false)]
		public int PageNumber
		{
			// m_pageNumber counts pages already queued, so while the first page is being built
			// this returns 1.
			get { return m_pageNumber + 1; }
		}
		internal int GetPageIndex()
		{
			return m_pageNumber;
		}

		#endregion

		#region Private report running
		/// <summary>
		/// A delayed init only prepares the renderer for a first pass and returns. A full init has
		/// a fixed order: start rendering, ReportStart event, printer settings, script host, script
		/// ReportStart, section check (which throws on a bad structure), lock sections, bind
		/// scripts, DataInitialize once, page geometry, margin check, renderer setup. A cancel at
		/// either check, or a margin failure, closes the data, unlocks the sections and marks the
		/// report Completed.
		/// </summary>
		private void Init(bool bDelayedInit)
		{
			Document.InProgress	= true;
			System.Exception e	= null;
			for(int i=0;i<Sections.Count;i++)
			{
				Section s		= Sections[i];
				if(s.Type == SectionType.Detail)
				{
					m_detail		= s;
					break;
				}
			}
			
			CurrentState		= ReportState.InProgress;
			if(m_layout == null)
			{
				m_layout		= new SectionRenderer(this);
			}
			else if(m_layout.graphicsCache.Graphics == null)
				m_layout.graphicsCache		= new GraphicsCache(System.Drawing.Graphics.FromHwnd(IntPtr.Zero));

			if(bDelayedInit)
			{
				m_layout.IsFirstPass		= true;
				return;
			}

			m_layout.StartRendering();
			IsCancelled			= false;
			RaiseReportStart();
			if(!IsExternalRenderer())
			{
				ApplyPrinterSettings();
			}
			InitScriptEngine(false);
			RunScriptReportStart();
			ValidateSections();
			SetSectionsLocked(true);

			if(!IsCancelled)
			{
				InitializeSections();
				if(!m_layout.HasStarted)
				{
					m_layout.HasStarted = true;
					RaiseDataInitialize();
				}
				if(!IsCancelled)
				{
					FieldCollection fc = this.Fields;
					DrivePagesInit();
					// The printable area must have a non-negative height. On an 11-inch page with
					// 6-inch top and bottom margins, Bottom is 5 and Top 6, so the run fails with
					// "Margins are too large".
					if(!m_bSubReport && PageMargins.Bottom - PageMargins.Top < 0f)
					{
						e = new System.Exception(Localization.ResourceStrings.GetString("ARException5", "Margins are too large"));
					}
					else
					{
						((IReportEngine)m_layout).SE_Initialize(null, PageMargins.X, PageMargins.Y, System.Math.Max(PageMargins.Right, PageMargins.Left + m_layout.PageWidth), PageMargins.Bottom);					
						m_pageNumber = 0;
						m_nLastImportedPage = 0;
						return;
					}
					DataBinding.Close2();
					SetSectionsLocked(false);
					MarkCompleted();
					Document.InProgress	= false;
					throw e;
				}
			}
			Document.InProgress	= false;
			DataBinding.Close2();
			SetSectionsLocked(false);
			MarkCompleted();
		}

		/// <summary>
		/// Used when this report renders inside another one. The first call creates the renderer,
		/// gives it these sections, flags a first pass and marks the report as a subreport.
		/// </summary>
		internal IReportEngine GetRenderer()
		{
			if( m_layout == null )
			{
				m_layout		= new SectionRenderer(this);
				m_layout.Sections = this.Sections;
				m_layout.IsFirstPass	= true;
				m_bSubReport	= true;
			}

			return m_layout;
		}

		/// <summary>
		/// Gets or sets the layout actions of the report.
		/// </summary>
		[Browsable(false)]
		public LayoutAction LayoutAction
		{
			get { return (LayoutAction)LayoutActionValue; }
			set { LayoutActionValue = (byte)value; }
		}

		/// <summary>
		/// Gets the processing state of the report.
		/// </summary>
		public ReportState State
		{
			get { return CurrentState; }
		}

		/// <summary>
		/// Completed is also the state that ends the loop in Run.
		/// </summary>
		private void MarkCompleted()
		{
			CurrentState = ReportState.Completed;
		}

		/// <summary>
		/// The run starts (or the orientation changed): the page size in inches comes from the
		/// printer's paper, or from the page settings when there is no valid printer, turned for
		/// landscape; the page bounds and the printable area inside the margins follow from it.
		/// </summary>
		internal void DrivePagesInit()
		{
			float width = m_pageSettings.PaperWidth;
			float height = m_pageSettings.PaperHeight;
			bool landscape = m_pageSettings.Orientation == DataDynamics.ActiveReports.Document.PageOrientation.Landscape;
			try
			{
				if (Document.Printer.PrinterSettings.IsValid)
				{
					PaperSize paper = Document.Printer.DefaultPageSettings.PaperSize;
					width = paper.Width / 100f;
					height = paper.Height / 100f;
				}
				landscape = Document.Printer.Landscape;
			}
			catch (Exception)
			{
			}
			if (landscape)
			{
				float w = width;
				width = height;
				height = w;
			}
			PageSize = new SizeF(width, height);
			m_pageBounds = new RectangleF(0, 0, width, height);
			Document.Margins m = GetPageMargins();
			PageMargins = RectangleF.FromLTRB(m.Left, m.Top, width - m.Right, height - m.Bottom);
			m_bRunning = true;
		}

		/// <summary>
		/// The gutter goes on the left margin unless mirror margins are on and the page index is
		/// odd; then it goes on the right. With 1-inch margins, a 0.5 gutter and mirroring, the
		/// first page gets left 1.5 and the second gets right 1.5.
		/// </summary>
		internal Document.Margins GetPageMargins()
		{
			Document.Margins margins = new Document.Margins(this.PageSettings.Margins.Left, this.PageSettings.Margins.Top, this.PageSettings.Margins.Right, this.PageSettings.Margins.Bottom);
			float gutter = m_pageSettings.Gutter;
			if (gutter != 0f)
			{
				if (!m_pageSettings.MirrorMargins || (m_pageNumber & 1) == 0)
					margins.Left += gutter;
				else
					margins.Right += gutter;
			}
			return margins;
		}

		/// <summary>
		/// Builds one page: orientation from the printer (left unset if the printer throws), then
		/// size and margins, then the watermark underneath, then the renderer's content. The
		/// renderer's return code decides what follows: 3 ends the run without ReportEnd, and 2 or
		/// a reached page limit finishes the report.
		/// </summary>
		private void NextPage()
		{
			uint retval = 0;
			if (m_layout == null)
			{
				return;
			}

			Document.Page p	= new Document.Page();
			m_page = p;

			int orientation;
			try
			{
				orientation = Document.Printer.Landscape ? 1 : 0;
			}
			catch (Exception)
			{
				orientation = -1;
			}

			if (orientation == 1)
				p.Orientation		= DataDynamics.ActiveReports.Document.PageOrientation.Landscape;
			else if (orientation == 0)
				p.Orientation		= DataDynamics.ActiveReports.Document.PageOrientation.Portrait;

			// And the size and margins
			p.Width					= PageSize.Width;
			p.Height				= PageSize.Height;
			Document.Margins	m		= GetPageMargins();
			p.Margins.Left			= m.Left;
			p.Margins.Top			= m.Top;
			p.Margins.Right			= m.Right;
			p.Margins.Bottom		= m.Bottom;

			// page Watermark
			if(DoWatermark(System.Math.Max(Document.Pages.Count, PageBuilder.PageCount)) && m_watermark != null)
			{
				// The watermark fills the page minus WatermarkMargins and is drawn before the
				// content, so content lies over it.
				float width		= PageSize.Width - (WatermarkMargins.Left + WatermarkMargins.Right);
				float height	= PageSize.Height - (WatermarkMargins.Bottom + WatermarkMargins.Top);
				m_watermark.Size = new System.Drawing.SizeF(width, height);
				m_watermark.PictureAlignment = m_watermarkAlignment;
				m_watermark.SizeMode		 = m_watermarkSizeMode;
				((IControlLayout)m_watermark).Render(null, p, new System.Drawing.PointF( WatermarkMargins.Left, WatermarkMargins.Top ), 0f, height);
			}

			RectangleF bounds	= m_pageBounds;
			m					= GetPageMargins();
			bounds.X			+= m.Left;
			bounds.Y			+= m.Top;
			bounds.Width		-= m.Left + m.Right;
			bounds.Height		-= m.Top + m.Bottom;

			((IReportEngine)m_layout).RenderPage(p, bounds.Left, bounds.Top, System.Math.Max(bounds.Right, bounds.Left + m_layout.PageWidth), bounds.Bottom, 4u, ref retval);
			// Restart sets m_layout to null; if that happened while the page rendered, the page
			// built here is dropped and nothing else runs.
			if(m_layout == null)
			{
				return;
			}

			if(retval != 3)
			{
				// A page is kept only if it is the first page or the renderer asked for a new one,
				// and the run was not cancelled while the page was made (PageEnd). Otherwise the
				// Page object built here is dropped.
				if((m_pageNumber == 0 || m_layout.PageRequested) && !IsCancelled)
				{
					float py					= p.Height - 0.5f;
					lock( s_licenseLock )
					{
						if ( s_license == null || !IsLicensedKey( s_license.LicenseKey ) )
							p.Copyright(GetEvaluationString(), 1, py, p.Width - 2, .25f);
					}
					PageBuilder.Enqueue(p);
					m_pageNumber++;
					if (m_nLastImportedPage == m_pageNumber - 1)
						m_nLastImportedPage++;
				}

				// With MaxPages 5, once the fifth page is in the document or the queue, running
				// summaries (only when the renderer did not itself finish) and document summaries
				// are resolved. The queue is then flushed, the run is marked Completed and
				// ReportEnd is raised.
				if(retval == 2 || (PageLimit != 0 && (Document.Pages.Count >= PageLimit || DelayedPagesCount >= PageLimit)))
				{
					if(retval != 2)
						m_layout.ResolveRunningSummaries(1879048192u, -1, false);
					m_layout.ResolveDocumentSummaries();
					PageBuilder.FlushRemaining();
					CurrentState	= ReportState.Completed;
					Document.InProgress	= false;
					m_pageNumber--;
					FinishReport();
				}
				return;
			}

			// The renderer reported no more output: the run is closed here without raising
			// ReportEnd or disposing the script host.
			Document.InProgress	= false;
			DataBinding.Close2();
			SetSectionsLocked(false);
			MarkCompleted();
		}

		internal void SetCurrentSection(Section section)
		{
			m_currentSection = section;
		}

		internal void SetPageNumber(int pageNum)
		{
			m_currentPageNumber = pageNum;
		}

		internal void SetActivePage(Document.Page page)
		{
			activePage = page;
		}

		/// <summary>
		/// Called after every Run, whatever its outcome. The cached Graphics is disposed and
		/// cleared, which is why Init recreates it for a reused renderer.
		/// </summary>
		private void Exit()
		{
			SetSectionsLocked(false);
			DataBinding.Close2();
			m_detail	= null;
			Document.InProgress	= false;
			
			if(m_layout != null && m_layout.graphicsCache.Graphics != null)
			{
				m_layout.graphicsCache.Graphics.Dispose();
				m_layout.graphicsCache.Graphics = null;
			}
		}
		#endregion

		#region Current Page
		/// <summary>
		/// Gets the page that is currently being worked on in the report.
		/// </summary>
		public Document.Page CurrentPage
		{
			get { return m_page;}
		}
		#endregion

		#region Printer settings
		/// <summary>
		/// The printer counts as absent when its name is empty or starts with '&lt;'. Unless the
		/// default paper is requested, a custom paper is matched by name or a standard paper by
		/// kind. Paper source, duplex and collate are applied only with a real printer. An explicit
		/// orientation always wins; otherwise the printer's default landscape setting is copied.
		/// </summary>
		internal void ApplyPrinterSettings()
		{
			if (IsExternalRenderer())
				return;

			bool bNoPrinter = Document.Printer.PrinterName.Length == 0 || Document.Printer.PrinterName[0] == '<';
			if (!m_pageSettings.DefaultPaperSize)
			{
				PaperSize paperSize;
				if (m_pageSettings.PaperKind == PaperKind.Custom)
				{
					Document.DDPaperSize customSize = null;
					if (m_pageSettings.PaperName != null)
					{
						// An unnamed custom paper, or one named with the localized "Custom paper"
						// text, is renamed and built from the page settings. Sizes go to
						// hundredths of an inch: 8.5 × 11 gives 850 × 1100.
						if (m_pageSettings.PaperName.Length == 0 || string.Compare(m_pageSettings.PaperName, Localization.ResourceStrings.GetString("CUSTOMPAPER", "Custom paper"), true, CultureInfo.InvariantCulture) == 0)
						{
							m_pageSettings.PaperName = "ARCustomForm";
							if (bNoPrinter)
								customSize = new Document.DDPaperSize(PaperKind.Custom, "ARCustomForm", (int)(m_pageSettings.PaperWidth * 100f), (int)(m_pageSettings.PaperHeight * 100f));
							else
								customSize = new Document.DDPaperSize(Document.Printer.PrinterName, "ARCustomForm", m_pageSettings.PaperWidth, m_pageSettings.PaperHeight);
						}
					}

					bool bFound = false;
					PrinterSettings.PaperSizeCollection paperSizes = Document.Printer.PaperSizes;
					int count = paperSizes.Count;
					for (int i = 0; i < count; i++)
					{
						paperSize = paperSizes[i];
						if (paperSize.Kind == PaperKind.Custom && string.Compare(paperSize.PaperName, m_pageSettings.PaperName, true, CultureInfo.InvariantCulture) == 0)
						{
							bFound = true;
							if (bNoPrinter)
							{
								Document.Printer.PaperKind = ((Document.DDPaperSize)paperSize).Kind;
								paperSize.Width = customSize.Width;
								paperSize.Height = customSize.Height;
							}
							else
							{
								Document.Printer.DefaultPageSettings.PaperSize = paperSize;
							}
							// For a named printer form (no size built here), the page settings
							// take the form's size back: 850 / 100 = 8.5 inches.
							if (customSize != null)
								break;
							m_pageSettings.PaperWidth = paperSize.Width / 100f;
							m_pageSettings.PaperHeight = paperSize.Height / 100f;
							break;
						}
					}

					if (!bFound && customSize != null)
					{
						if (bNoPrinter)
							Document.Printer.PaperKind = customSize.Kind;
						else
							Document.Printer.DefaultPageSettings.PaperSize = customSize;
					}
				}
				else
				{
					PrinterSettings.PaperSizeCollection paperSizes = Document.Printer.PaperSizes;
					int count = paperSizes.Count;
					int k = 0;
					for (; k < count; k++)
					{
						paperSize = paperSizes[k];
						if (bNoPrinter)
						{
							if (((Document.DDPaperSize)paperSize).Kind == m_pageSettings.PaperKind)
								break;
						}
						else if (paperSize.Kind == m_pageSettings.PaperKind)
							break;
					}

					// When the printer lists no paper of the requested kind, or setting it fails,
					// the run stops with a ReportException that names the kind.
					if (k != count)
					{
						try
						{
							if (bNoPrinter)
								Document.Printer.PaperKind = ((Document.DDPaperSize)paperSizes[k]).Kind;
							else
								Document.Printer.PaperKind = paperSizes[k].Kind;
						}
						catch (Exception)
						{
							throw new ReportException(string.Format(Localization.ResourceStrings.GetString("ARException6", "Printer does not support {0} papersize. Please use PaperKind.Custom in your PageSettings or specify a papersize supported by the current printer"), m_pageSettings.PaperKind.ToString()));
						}
					}
					else
					{
						throw new ReportException(string.Format(Localization.ResourceStrings.GetString("ARException6", "Printer does not support {0} papersize. Please use PaperKind.Custom in your PageSettings or specify a papersize supported by the current printer"), m_pageSettings.PaperKind.ToString()));
					}
				}
			}

			if (!m_pageSettings.DefaultPaperSource && !bNoPrinter)
			{
				PrinterSettings.PaperSourceCollection paperSources = ((PrintDocument)Document.Printer).PrinterSettings.PaperSources;
				int sourceCount = paperSources.Count;
				int n = 0;
				for (; n < sourceCount; n++)
				{
					// A Custom source must also match by source name; any other kind matches by
					// kind alone. No match leaves the printer's source unchanged.
					if (paperSources[n].Kind == m_pageSettings.PaperSource && (m_pageSettings.PaperSource != PaperSourceKind.Custom || paperSources[n].SourceName == m_pageSettings.PaperSourceName))
						break;
				}
				if (n != sourceCount)
					((PrintDocument)Document.Printer).DefaultPageSettings.PaperSource = paperSources[n];
			}

			if (!bNoPrinter)
			{
				if (m_pageSettings.Duplex != Duplex.Default)
					((PrintDocument)Document.Printer).DefaultPageSettings.PrinterSettings.Duplex = m_pageSettings.Duplex;
				if (m_pageSettings.Collate != DataDynamics.ActiveReports.PageSettings.PrinterCollate.Default)
					((PrintDocument)Document.Printer).DefaultPageSettings.PrinterSettings.Collate = m_pageSettings.Collate == DataDynamics.ActiveReports.PageSettings.PrinterCollate.Collate;
			}

			if (m_pageSettings.Orientation != DataDynamics.ActiveReports.Document.PageOrientation.Default)
			{
				Document.Printer.Landscape = m_pageSettings.Orientation == DataDynamics.ActiveReports.Document.PageOrientation.Landscape;
				return;
			}

			if (!bNoPrinter)
				Document.Printer.Landscape = ((PrintDocument)Document.Printer).DefaultPageSettings.Landscape;
		}

		/// <summary>
		/// Null or empty WatermarkPrintOnPages means every page, and a string that cannot be parsed
		/// means none. The 0-based index is shifted by one before the lookup, so index 2 is checked
		/// as page 3.
		/// </summary>
		private bool DoWatermark(int pageNumber)
		{
			if (Watermark == null)
				return false;

			if (WatermarkPrintOnPages == null || WatermarkPrintOnPages.Length == 0)
				return true;

			ArrayList pages = new ArrayList();
			bool bParsed = ReportFormatHelper.TryParsePageRange(WatermarkPrintOnPages, pages);
			if (!bParsed)
				return false;

			if (pages.Contains(pageNumber + 1))
				return true;

			return false;
		}

		private void FormatSection(Section section)
		{
			section.RunFormat(this);
		}
		#endregion

		#region FetchData
		/// <summary>
		/// Declares a delegate for the FetchData event handler
		/// </summary>
		public delegate void FetchEventHandler(object sender, FetchEventArgs eArgs);

		/// <summary>
		///		Raised when the report needs the next record.
		/// </summary>
		public event FetchEventHandler FetchData;

		/// <summary>
		/// Event handlers see the EOF value first, then the script's ActiveReport_FetchData gets
		/// the result. The script overrides EOF only when it ran successfully and returned a bool.
		/// </summary>
		internal void RaiseFetchData(ref bool eof)
		{
			FetchEventArgs oArgs	= new FetchEventArgs(eof);
			if (this.FetchData != null)
			{
				this.FetchData(this, oArgs);
			}
			eof = oArgs.EOF;

			if (scriptEngine != null)
			{
				bool bEvalSuccess		= false;
				object ret				= scriptEngine.Eval("ActiveReport_FetchData", new object[] { eof }, out bEvalSuccess);
				if (ret is bool)
				{
					if (bEvalSuccess)
						eof = (bool)ret;
				}				
			}
		}
		/// <summary>
		/// An EventArgs type that is passed to the data fetch event handler. Setting EOF to true indicates that the
		/// report should stop querying for data.
		/// </summary>
		public class FetchEventArgs : System.EventArgs
		{
			private bool	_eof;
			/// <summary>
			/// The Default constructor for FetchEventArgs. 
			/// </summary>
			/// <param name="eof">An End of File boolean to be passed to the args.</param>
			public FetchEventArgs(bool eof)
			{
				_eof	= eof;
			}
			/// <summary>
			///	End of file condition.  Set to true if no more data is available.
			/// </summary>
			public bool EOF
			{
				get {return _eof;}
				set {_eof = value;}
			}
		}
		#endregion

		#region ReportStart
		/// <summary>
		///		Raised when the report starts.
		/// </summary>
		public event System.EventHandler ReportStart;

		/// <summary>
		/// A host is built only when forced or when Script has text; code from AddCode alone does
		/// not create one. A host no longer needed is disposed. A built host is reused until Script
		/// is set, ResetScripts runs, or FinishReport drops it. The language is checked only when a
		/// host is built. "rpt" and the named items are added again on every call.
		/// </summary>
		internal void InitScriptEngine(bool bForce)
		{
			if(bForce || m_scriptPreamble != null && m_scriptPreamble.Length > 0)
			{
				if(scriptEngine == null)
				{
					scriptEngine		= new ReportScripting.EventScriptHost();

					scriptEngine.AddCode(Code);
					scriptEngine.AddCode(m_scriptPreamble);

					if(ScriptReferences != null)
						scriptEngine.AddReferences(ScriptReferences);

					scriptEngine.AddThisObject(this);

					switch(this.ScriptLanguage.ToUpper(CultureInfo.InvariantCulture))
					{
						case "VB.NET":
							scriptEngine.Language	= ReportScripting.EventScriptHost.ScriptLanguage.VBNet;
							break;
						case "C#":
							scriptEngine.Language	= ReportScripting.EventScriptHost.ScriptLanguage.CSharp;
							break;
						default:
							{
								throw new ReportException(string.Format(Localization.ResourceStrings.GetString("ARException7", "Unknown or invalid script language [{0}]"), this.ScriptLanguage));
							}
					}
				}
			}
			else
			{
				if(scriptEngine != null)
				{
					scriptEngine.Dispose();
					scriptEngine		= null;
				}
			}

			if(scriptEngine != null)
			{
				scriptEngine.AddThisObject(this);
				scriptEngine.AddObject("rpt", this.GetType(), this);
				if(NamedItemNames != null)
				{
					int nLCount	= NamedItemNames.Count;
					for(int j=0;j<nLCount;j++)
					{
						scriptEngine.AddObject((string)NamedItemNames[j], NamedItemObjects[j].GetType(), NamedItemObjects[j]);
					}
				}
			}
		}

		/// <summary>
		/// Each section binds its script handlers against this report before data initialization.
		/// </summary>
		internal void InitializeSections()
		{
			int count = m_sections.Count;
			for(int i=0;i<count;i++)
			{
				m_sections[i].BindScripts(this);
			}
		}

		internal void RaiseReportStart()
		{
			if (this.ReportStart != null)
			{
				this.ReportStart(this, new System.EventArgs());
			}
		}

		internal void RunScriptReportStart()
		{
			if (scriptEngine != null)
			{
				scriptEngine.InvokeEvent("ActiveReport_ReportStart");
			}
		}
		#endregion

		#region ReportEnd
		/// <summary>
		///		Raised when the report ends.
		/// </summary>
		public event System.EventHandler ReportEnd;

		/// <summary>
		/// ReportEnd handlers run before the script's ActiveReport_ReportEnd. The host is then
		/// disposed and every section's script host cleared, so the next run builds new ones.
		/// </summary>
		internal void FinishReport()
		{
			if (this.ReportEnd != null)
			{
				this.ReportEnd(this, new System.EventArgs());
			}
	
			if (scriptEngine != null)
			{
				scriptEngine.InvokeEvent("ActiveReport_ReportEnd");
				scriptEngine.Dispose();
				scriptEngine	= null;
				int count = m_sections.Count;
				for(int i=0;i<count;i++)
				{
					m_sections[i].ClearScriptHost();
				}
			}
		}

		/// <summary>
		/// Raises both end notifications but keeps the script host. For a subreport it also clears
		/// HasStarted, so its next run raises DataInitialize again.
		/// </summary>
		internal void AbortReport()
		{
			if (this.ReportEnd != null)
			{
				this.ReportEnd(this, new System.EventArgs());
			}
	
			if (scriptEngine != null)
			{
				scriptEngine.InvokeEvent("ActiveReport_ReportEnd");
			}

			if(m_layout != null && IsExternalRenderer())
			{
				m_layout.HasStarted = false;
			}
		}
		#endregion

		#region PageStart
		/// <summary>
		///		Raised when a page starts.
		/// </summary>
		public event System.EventHandler PageStart;

		/// <summary>
		/// .NET handlers run before the script's ActiveReport_PageStart.
		/// </summary>
		internal void RaisePageStart()
		{
			if (this.PageStart != null)
			{
				this.PageStart(this, new System.EventArgs());
			}
			if (scriptEngine != null)
			{
				scriptEngine.InvokeEvent("ActiveReport_PageStart");
			}
		}
		#endregion

		#region PageEnd
		/// <summary>
		///		Raised when a page ends.
		/// </summary>
		public event System.EventHandler PageEnd;

		/// <summary>
		/// .NET handlers run before the script's ActiveReport_PageEnd.
		/// </summary>
		internal void RaisePageEnd()
		{
			if ( this.PageEnd != null )
			{
				this.PageEnd(this, new System.EventArgs());
			}

			if (this.scriptEngine != null)
			{
				this.scriptEngine.InvokeEvent("ActiveReport_PageEnd");
			}
		}
		#endregion

		#region DataInitialize
		/// <summary>
		///		Raised when the data of the report is initialized.
		/// </summary>
		public event System.EventHandler DataInitialize;

		/// <summary>
		/// Called at most once per renderer start: Init and the Fields getter both set HasStarted
		/// first.
		/// </summary>
		internal void RaiseDataInitialize()
		{
			if (this.DataInitialize != null)
			{
				this.DataInitialize(this, new System.EventArgs());
			}
			if (scriptEngine != null)
			{
				scriptEngine.InvokeEvent("ActiveReport_DataInitialize");
			}
		}
		#endregion

		#region PrintProgress
		/// <summary>
		///		Raised while the document is printed.
		/// </summary>
		public event System.EventHandler PrintProgress;

		/// <summary>
		/// Forwards the print controller's progress as a plain event; the progress details are not
		/// passed on.
		/// </summary>
		private void Document_OnPrintProgress(object sender, Document.PrintProgressEventArgs e)
		{
			if (this.PrintProgress != null)
			{
				this.PrintProgress(this, System.EventArgs.Empty);
			}
		}
		#endregion

		#region PrintAborted
		/// <summary>
		///		Raised when printing of the document is aborted.
		/// </summary>
		public event System.EventHandler PrintAborted;

		/// <summary>
		/// Forwards the print controller's abort notice as this report's PrintAborted.
		/// </summary>
		private void m_Document_OnAbort(object sender, System.EventArgs e)
		{
			if (this.PrintAborted != null)
			{
				this.PrintAborted(this, new System.EventArgs());
			}
		}
		#endregion

		#region Changed
		/// <summary>
		/// Event is called if the report definition is changed.
		/// </summary>
		[Browsable(false)]
		public event System.EventHandler Changed;

		#endregion

		#region NoData Event
		public event System.EventHandler NoData;

		/// <summary>
		/// The script handler is evaluated with no arguments, and its result and success flag are
		/// not used.
		/// </summary>
		internal void RaiseNoData()
		{
			if (this.NoData != null)
			{
				this.NoData(this, new System.EventArgs());
			}
			if (this.scriptEngine != null)
			{
				Object[] emptyArgs = new Object[0];
				bool success = false;
				scriptEngine.Eval("ActiveReport_NoData", emptyArgs, out success);
			}
		}
		#endregion

		/// <summary>
		/// After any section change, each section's control collection is hooked so later control
		/// edits also mark the report dirty.
		/// </summary>
		void OnSectionCollectionChanged(object sender, System.EventArgs e)
		{
			IsDirty = true;
			for(int i = 0; i < m_sections.Count; i++)
				m_sections[i].Controls.Changed += new System.EventHandler(this.OnControlCollectionChanged);
		}

		void OnControlCollectionChanged(object sender, System.EventArgs e)
		{
			IsDirty = true;
		}

		/// <summary>
		/// Flag to indicate that the report has been modified, but
		/// not yet been saved.
		/// </summary>
		[Browsable(false)]
		public bool IsDirty
		{
			// Changed is raised on every assignment, including false and unchanged values;
			// CreateLayoutDoc and XmlLayout reads raise it too.
			set 
			{
				m_bDirty = value; 
				if (Changed != null)
					Changed(this, new System.EventArgs());
			}
			get { return m_bDirty; }
		}

		/// <summary>
		/// Returns a new name for a control by attaching a numerical suffix to the end of the base name
		/// </summary>
		/// <param name="baseName">The base name to add the suffix to</param>
		/// <returns>A new name for the control</returns>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		[Obsolete("This method is for internal use only. It is not intended to be called by your code, and may be removed in a future version.")]
		public string GenerateNewControlName(string baseName)
		{
			// A leading "AR" is cut from the base name, then every control name that is the base
			// plus only digits is collected, with the bare base counted as 0. The first missing
			// number wins. "Label", "Label1", "Label3" give Label2. "Label1", "Label2" give Label.
			// "Label", "Label1" have no gap, so it is max+1: Label2. A match like "LabelX" alone
			// gives Label1.
			m_namesUsed.Clear();
			bool bFound = false;
			int maxNumber = 0;
			if (baseName.StartsWith("AR"))
				baseName = baseName.Substring(2);

			for(int i=Sections.Count-1; i>=0; i--)
			{
				Section sec = Sections[i];
				for(int j=sec.Controls.Count-1; j>=0; j--)
				{
					ARControl con = sec.Controls[j];
					if(con.Name != null && con.Name.StartsWith(baseName))
					{
						bFound = true;
						int k = 0;
						string tmpstr = con.Name.Substring(baseName.Length);
						for(k = 0; k < tmpstr.Length; k++)
						{
							if(!Char.IsNumber(tmpstr[k])) break;
						}
						if(k == tmpstr.Length && k != 0)
						{
							int conno = Convert.ToInt32(tmpstr);
							if(!m_namesUsed.Contains(conno))
							{
								m_namesUsed.Add(conno);
							}
							if(conno > maxNumber)
								maxNumber = conno;
						}
						else if(con.Name == baseName && !m_namesUsed.Contains(0))
						{
							m_namesUsed.Add(0);
						}
					}
				}
			}

			if(bFound)
			{
				int basenum = FindNameIndex();
				m_namesUsed.Clear();
				if(basenum == -1)
				{
					maxNumber++;
					return baseName + maxNumber.ToString();
				}
				if(basenum == 0)
					return baseName;
				return baseName + basenum.ToString();
			}
			return baseName;
		}

		/// <summary>
		/// Return the missing name index from the m_namesUsed array.
		/// </summary>
		/// <returns>The int value</returns>
		private int FindNameIndex()
		{
			// Sorted ascending, so the first index whose value differs from the index is the
			// smallest free number; -1 means there is no gap.
			m_namesUsed.Sort(new IntegerComparer());
			for(int i = 0; i < m_namesUsed.Count; i++)
			{
				try
				{
					int j = (int)m_namesUsed[i];
					if(j != i) return i;
				}
				catch
				{
					return -1;
				}
			}
			return -1;
		}

		/// <summary>
		/// Ascending order of boxed ints, for sorting m_namesUsed.
		/// </summary>
		private class IntegerComparer : System.Collections.IComparer       
		{
			/// <summary>
			/// Implements the IComparer interface's Compare method
			/// </summary>
			public int Compare(object x, object y)
			{
				int i = (int)x;
				int j = (int)y;
				if(i > j) return 1;
				if(i < j) return -1;
				return 0;
			}
		}

		/// <summary>
		///		Method that returns whether or not a passed name is valid for a new name
		///		for a control.
		/// </summary>
		/// <param name="baseName">Name to check for validity</param>
		/// <returns>False if it already exists in the report's sections or controls, or if it is not valid</returns>
		public bool ValidateControlName(string baseName)
		{
			// Exact, case-sensitive comparison against every section name and control name, then
			// the identifier syntax check.
			for(int i=Sections.Count-1; i>=0; i--)
			{
				Section sec = Sections[i];
				if(sec.Name == baseName) return false;
				for(int j=sec.Controls.Count-1; j>=0; j--)
				{
					ARControl con = sec.Controls[j];
					if(con.Name != null && con.Name == baseName)
					{
						return false;
					}
				}
			}
			return ValidateNameSyntax(baseName);
		}

		/// <summary>
		/// Validate the syntax of the control name.
		/// </summary>
		/// <param name="baseName">Control name</param>
		/// <returns>whether or not a passed name is valid for a new name for a control</returns>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		[Obsolete("This method is for internal use only. It is not intended to be called by your code, and may be removed in a future version.")]
		public static bool ValidateNameSyntax(string baseName)
		{
			// The first character must be a letter, a letter-number or '_'. Later characters may
			// also be digits, connector punctuation, combining marks or format characters. "_a1"
			// passes, while "1abc" and "a-b" fail, and an empty name fails.
			if(baseName.Length==0)
				return false; 

			for (int i = 0; i < baseName.Length; i++)
			{
				char digit = baseName[i];
				UnicodeCategory charCatagory = Char.GetUnicodeCategory(digit);

				if (i == 0)
				{
					if (Char.IsLetter(digit) || (charCatagory == UnicodeCategory.LetterNumber) || (digit == '_'))
						continue;
					else
						return false;
				}
				else 
				{
					if ( Char.IsLetterOrDigit(digit) || (digit == '_') ||
						(charCatagory == UnicodeCategory.ConnectorPunctuation) || (charCatagory == UnicodeCategory.LetterNumber) ||
						(charCatagory == UnicodeCategory.SpacingCombiningMark) || (charCatagory == UnicodeCategory.NonSpacingMark) ||
						(charCatagory == UnicodeCategory.DecimalDigitNumber) || (charCatagory == UnicodeCategory.Format))
						continue;
					else
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Gets or Sets ability of the internal runtime viewer to show parameter user interface to accept input params.
		/// </summary>
		[Category("Appearance"), DefaultValue(true) ]
		public bool ShowParameterUI
		{
			// Saved to the layout only when false.
			get { return m_bShowUserParams; }
			set 
			{ 
				m_bShowUserParams = value;
				IsDirty = true;
			}
		}

		/// <summary>
		/// Event fired when the user interface to accept user input to the parameters has closed
		/// </summary>
		public event ParameterUIClosedHandler ParameterUIClosed;

		/// <summary>
		/// Declares a delegate for the parameter ui close event
		/// </summary>
		public delegate void ParameterUIClosedHandler(object sender, bool cancelled);

		/// <summary>
		/// Raises the ParameterUIClosed event, to be called by the viewer only
		/// </summary>
		/// <param name="cancelled">Whether the parameter UI was cancelled or not</param>
		public void RaiseParameterUIClosed(bool cancelled)
		{
			// Raised only when called, with the cancelled flag passed through.
			if (ParameterUIClosed != null) ParameterUIClosed(this, cancelled);
		}


		/// <summary>
		/// Gets the parameter collection object
		/// </summary>
		[Category("Data")]
		public Parameters Parameters
		{
			// The cache is keyed on the data source's Name, which is also the text parsed into
			// parameters. A different name rebuilds the collection. A source without
			// IDataSourceInfo keeps any cached collection and otherwise gets an empty one.
			get 
			{
				DataDynamics.ActiveReports.DataSources.IDataSourceInfo ids = (this.DataSource as DataDynamics.ActiveReports.DataSources.IDataSourceInfo);
				string sParam = (ids == null)?m_sSqlParameters:ids.Name;
				if(m_parameters == null || sParam != m_sSqlParameters)
				{
					m_parameters = new Parameters();
					if(ids != null)
					{
						m_parameters.Parse( sParam );
						m_sSqlParameters = sParam;
					}
				}
				return m_parameters;
			}
		}

		/// <summary>
		/// Localized text for the notice stamped on pages when no licensed key is stored.
		/// </summary>
		private string GetEvaluationString()
		{
			return Localization.ResourceStrings.GetString("EvaluationNotice", "ActiveReports Evaluation. Copyright 2002-2007 (c) Data Dynamics, Ltd. All Rights Reserved.");
		}

		/// <summary>
		/// Init locks the collection's shape for the run, and every end path unlocks it.
		/// </summary>
		internal void SetSectionsLocked(bool bLock)
		{
			if (m_sections != null)
				m_sections.LockShape = bLock;
		}

		/// <summary>
		/// The same two constants ValidateLicense accepts.
		/// </summary>
		private bool IsLicensedKey(string key)
		{
			return key == DataDynamicsLicenseProvider.KValue || key == DataDynamicsLicenseProvider.KValuePro;
		}

		/// <summary>
		///	Displays the report preview.
		/// </summary>
		public void Show()
		{
			// The report is run, with message pumping, only when the document has no pages yet;
			// otherwise the existing pages are shown. The preview form is shown modeless.
			if ( Document == null ) return;

			PreviewForm f				= new PreviewForm();

			if(Document.Pages.Count < 1)
			{
				Restart();
				Run(true);
			}
			
			if ( Document == null ) return;

			IsDirty		= false;
			f.Text		= Document.Name;
			f.Document	= Document;
			f.Show();
		}

		#region Private members section
		private SectionCollection				m_sections;
		/// <summary>
		/// Maximum pages per run; 0 means no limit.
		/// </summary>
		internal long							PageLimit;
		private string							m_watermarkPrintOnPages;
		private object							m_userData;
		private Section							m_detail;
		private RectangleF						m_pageBounds;
		/// <summary>
		/// Printable area in inches as an LTRB rectangle, set by DrivePagesInit.
		/// </summary>
		internal RectangleF						PageMargins;
		internal RectangleF						WatermarkMargins;
		/// <summary>
		/// Holds rendered pages; replaced on each Run.
		/// </summary>
		internal PageQueue						PageBuilder;
		private bool							m_bDisposed;
		private ISite							m_site;
		private SiteWrapper						m_services;
		internal App.Styling.StyleSheet			Styles;
		internal XmlNodeProcessor				LicenseData;
		private float							m_printWidth;
		private Document.Document				m_document;
		private PageSettings					m_pageSettings;
		private string							m_scriptPreamble;
		private Picture							m_watermark;
		private PictureAlignment				m_watermarkAlignment;
		private SizeModes						m_watermarkSizeMode;
		internal ArrayList						NamedItemNames;
		internal ArrayList						NamedItemObjects;
		internal ArrayList						ScriptReferences;
		internal string							Code;
		internal string							ExpressionError;
		internal string							ScriptLanguageName;
		/// <summary>
		/// Data cursor behind DataSource, DataMember and Fields; closed by Close2 whenever a run
		/// ends or the source changes.
		/// </summary>
		internal DataCursor			DataBinding;
		internal SectionBindingManager			device;
		private bool							m_bRunning;
		internal bool							IsCancelled;
		private SectionRenderer					m_layout;
		private bool							m_bSubReport;
		internal SizeF							PageSize;
		/// <summary>
		/// Count of pages queued in the current run; also the 0-based index of the page being
		/// built.
		/// </summary>
		private int								m_pageNumber;
		private int								m_nLastImportedPage;
		/// <summary>
		/// Idle before a run and after Stop, InProgress from Init, Completed when the run ends.
		/// </summary>
		internal ReportState					CurrentState;
		internal byte							LayoutActionValue;
		private Section							m_currentSection;
		private int								m_currentPageNumber;
		internal Document.Page					activePage;
		private Document.Page					m_page;
		/// <summary>
		/// Script host; null until InitScriptEngine builds it and again after FinishReport.
		/// </summary>
		internal ReportScripting.EventScriptHost				scriptEngine;
		private bool							m_bDirty;
		private ArrayList						m_namesUsed;
		private bool							m_bShowUserParams;
		private string							m_sSqlParameters;
		private Parameters						m_parameters;

		internal static App.Styling.StyleSheet	DefaultStyles		= new App.Styling.StyleSheet(true);
		/// <summary>
		/// Guards the shared static license state.
		/// </summary>
		private static object					s_licenseLock		= new object();
		private static System.ComponentModel.License s_license		= null;
		private static string					s_licenseKey		= null;
		internal static DeviceDpi			ScaleOffsets		= new DeviceDpi();
		#endregion Private members section

		#region Private classes
		internal class DeviceDpi
		{
			public float Horizontal;
			public float Vertical;
		}

		/// <summary>
		/// A service provider object to wrap the top-level site we are provided with by the environment.
		/// It gives each report its own set of services while delegating the rest to the wrapped site.
		/// </summary>
		internal class SiteWrapper : ISite, IServiceProvider
		{    
			/// <summary>
			/// Lookup order: services registered here first (this report as IStyled), then an
			/// IGroupFieldSource service created for the report on first request, then the wrapped
			/// site. With no wrapped site the lookup ends with null.
			/// </summary>
			private ISite m_topSite;
			internal ActiveReport Report;
			private DataDynamics.ActiveReports.Design.DesignerServices m_nameCreationService	= null;
			public System.ComponentModel.Design.ServiceContainer Services = null;

			/// <summary>
			/// Default constructor
			/// </summary>
			/// <param name="report"></param>
			/// <param name="wrappedSite"></param>
			public SiteWrapper(ActiveReport report, ISite wrappedSite)
			{
				m_topSite = wrappedSite;
				Report = report;
			}

			/// <summary>
			/// Add a service to the service provider
			/// </summary>
			public void AddService(Type type, object instance, bool flag)
			{
				if(Services == null)
				{
					Services = new System.ComponentModel.Design.ServiceContainer();
				}
				Services.AddService(type, instance, flag);
			}
			/// <summary>
			/// The component that is using the service
			/// </summary>
			IComponent ISite.Component
			{
				get { return m_topSite.Component; }
			}

			/// <summary>
			///	The container that contains the component
			/// </summary>
			IContainer ISite.Container
			{
				get 
				{ 
					if ( m_topSite == null )
					{
						return null;
					}
					else
					{
						return m_topSite.Container; 
					}
				}
			}
			
			/// <summary>
			/// Whether or not the component is in design mode.
			/// </summary>
			bool ISite.DesignMode
			{
				get
				{
					if ( m_topSite == null )
					{
						return false;
					}
					else
					{
						return m_topSite.DesignMode; 
					}
				}
			}
			string ISite.Name
			{
				get 
				{ 
					if ( m_topSite == null )
					{
						return null;
					}
					else
					{
						return m_topSite.Name;
					}
				} 
				set 
				{ 
					m_topSite.Name = value; 
				}
			}

			/// <summary>
			/// The designer service is created once and registered, so later requests find it in
			/// Services.
			/// </summary>
			object IServiceProvider.GetService(System.Type serviceType)
			{
				object result	= null;
				if(Services != null)
					result	= Services.GetService(serviceType);
				if(result != null)
					return result;

				if( serviceType == typeof( DataDynamics.ActiveReports.Design.IGroupFieldSource ) && m_nameCreationService == null )
				{
					m_nameCreationService	= new DataDynamics.ActiveReports.Design.DesignerServices( this.Report );
					AddService(typeof(DataDynamics.ActiveReports.Design.IGroupFieldSource), m_nameCreationService, false);
					return m_nameCreationService;
				}
				if(m_topSite == null)
					return null;
				else
					return m_topSite.GetService(serviceType);
			}
		}
		#endregion // Private classes

		#region ReportState Enum
		/// <summary>
		/// The states a run moves through; Stop returns to Idle, and every end path sets Completed.
		/// </summary>
		public enum ReportState
		{
			Idle		= 0,
			InProgress	= 1,
			Completed	= 2
		}
		#endregion
	}
	#endregion // ActiveReport
}

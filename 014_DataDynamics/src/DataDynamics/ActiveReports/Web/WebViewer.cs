using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Reflection;
using System.Resources;

namespace DataDynamics.ActiveReports.Web
{
	using UnitType = System.Web.UI.WebControls.UnitType;

	/// <summary>
	/// A web control for viewing ActiveReports.
	/// </summary>
	[
	ToolboxData(@"<{0}:WebViewer width=345 height=46 runat=server></{0}:WebViewer>"),
	Designer("DataDynamics.ActiveReports.Web.Design.WebViewerDesigner, ActiveReports.Web.Design, Version=5.2.3.685, Culture=neutral, PublicKeyToken=cc4967777c49a3ff"),
	ParseChildren(true),
	System.ComponentModel.Design.Serialization.DesignerSerializer(typeof(DataDynamics.ActiveReports.Web.Design.WebViewerCodeDomSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))
	]
	public class WebViewer : WebControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler
	{
		/// <summary>
		/// Occurs when the report is being queued.
		/// </summary>
		public event QueuingReportEventHandler QueuingReport
		{
			add
			{
				Events.AddHandler(EVENT_QUEUING_REPORT, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_QUEUING_REPORT, value);
			}
		}

		/// <summary>
		/// Key of the QueuingReport event in the event handler list.
		/// </summary>
		private static readonly object EVENT_QUEUING_REPORT = new object();

		/// <summary>
		/// Trace context category used for WebViewer messages.
		/// </summary>
		internal static readonly string traceCategory = @"ActiveReports WebViewer";

		/// <summary>
		/// Cache key of the first page button image.
		/// </summary>
		internal static readonly string firstPageImageKey = "First.png.ArCacheItem";

		/// <summary>
		/// Cache key of the last page button image.
		/// </summary>
		internal static readonly string lastPageImageKey = "Last.png.ArCacheItem";

		/// <summary>
		/// Cache key of the next page button image.
		/// </summary>
		internal static readonly string nextPageImageKey = "Next.png.ArCacheItem";

		/// <summary>
		/// Cache key of the previous page button image.
		/// </summary>
		internal static readonly string previousPageImageKey = "Prev.png.ArCacheItem";

		/// <summary>
		/// Default Sliding Expiration TimeSpan value.
		/// </summary>
		private readonly TimeSpan DefaultSlidingExpirationInterval = TimeSpan.FromMinutes(20);

		/// <summary>
		/// Default due time for generating polling report.
		/// </summary>
		private readonly TimeSpan DefaultReportPollingDelay = TimeSpan.FromSeconds(10);

		/// <summary>
		/// Default value of the CODEBASE parameter for the ActiveX viewer.
		/// </summary>
		private readonly string VersionControlCodeBase = @"arview2.cab#Version=-1,-1,-1,-1";

		/// <summary>
		/// The ActiveReports report instance for the WebViewer.
		/// </summary>
		private ActiveReport3 _report;

		/// <summary>
		/// HTML Export Options
		/// </summary>
		private ExportOptions.HtmlExportOptions _htmlExportOptions;

		/// <summary>
		/// PDF Export Options
		/// </summary>
		private ExportOptions.PdfExportOptions _pdfExportOptions;

		/// <summary>
		/// HtmlControl containing the main WebViewer control.
		/// </summary>
		private HtmlGenericControl _divMainPane;

		/// <summary>
		/// HtmlControl that contains the activereports HTML rendering output
		/// </summary>
		private HtmlGenericControl _divThePage;

		/// <summary>
		/// HtmlControl that as the first page button
		/// </summary>
		protected HtmlGenericControl firstPageButton = null;

		/// <summary>
		/// HtmlControl that as the previous page button
		/// </summary>
		protected HtmlGenericControl previousPageButton = null;

		/// <summary>
		/// HtmlControl that as the next page button
		/// </summary>
		protected HtmlGenericControl nextPageButton = null;

		/// <summary>
		/// HtmlControl that as the last page button
		/// </summary>
		protected HtmlGenericControl lastPageButton = null;

		/// <summary>
		/// HtmlControl that as the go to page panel
		/// </summary>
		private HtmlGenericControl _divGotoPage;

		/// <summary>
		/// HtmlControl that as the go to page textbox
		/// </summary>
		private HtmlInputText _txtPage;

		/// <summary>
		/// HtmlControl that as the go to page label
		/// </summary>
		private HtmlGenericControl _lblGotoPage;

		/// <summary>
		/// HtmlControl that as the find text panel
		/// </summary>
		private HtmlGenericControl _divFind;

		/// <summary>
		/// HtmlControl that as the find text label
		/// </summary>
		private HtmlGenericControl _lblFind;

		/// <summary>
		/// HtmlControl that as the find text textbox
		/// </summary>
		private HtmlInputText _txtFind;

		/// <summary>
		/// HtmlControl that as the "of #" label
		/// </summary>
		private HtmlGenericControl _spnOfCount;

		/// <summary>
		/// The last value of the find textbox.
		/// </summary>
		private string _findText;

		/// <summary>
		/// The last value of the go to page textbox.
		/// </summary>
		private string _pageInput;

		/// <summary>
		/// The number of pages last rendered for viewer.
		/// </summary>
		private int _prevPageCount = 0;

		/// <summary>
		/// Gets or sets the current displayed page.
		/// </summary>
		private int CurrentPageNumber;

		/// <summary>
		/// The sliding expiration value for cached report documents.
		/// </summary>
		private TimeSpan _slidingExpirationInterval;

		/// <summary>
		/// The time to wait for the queued report before displaying a wait message.
		/// </summary>
		private TimeSpan _timeLimit;

		/// <summary>
		/// The viewer used to render the report document.
		/// </summary>
		private ViewerType _defaultViewer = ViewerType.HtmlViewer;

		/// <summary>
		/// Value of the CODEBASE parameter in the OBJECT tag.
		/// </summary>
		private string _codebase;

		/// <summary>
		/// Initializes a new instance of the WebViewer control.
		/// </summary>
		public WebViewer() : base(HtmlTextWriterTag.Div)
		{
			// The defaults are a 10-second wait before showing the polling message and a 20-minute
			// sliding cache expiration.
			_timeLimit = DefaultReportPollingDelay;
			_slidingExpirationInterval = DefaultSlidingExpirationInterval;
			_codebase = VersionControlCodeBase;
		}

		/// <summary>
		/// Renders the begin tag; for plug-in viewers in Firefox with percentage sizes the size is left out of the tag.
		/// </summary>
		/// <param name="writer"></param>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			bool percentageSize = Height.Type == UnitType.Percentage || Width.Type == UnitType.Percentage;
			bool pluginViewer = this.ViewerType == ViewerType.AcrobatReader || this.ViewerType == ViewerType.ActiveXViewer;

			bool firefox = false;
			if (Page != null
				&& Page.Request != null
				&& Page.Request.Headers != null
				&& Page.Request.Headers ["User-Agent"] != null
				&& Page.Request.Headers ["User-Agent"].ToLower().IndexOf("firefox") > -1)
			{
				firefox = true;
			}

			if (percentageSize && pluginViewer && firefox)
			{
				// Width and Height are cleared only while the begin tag is written, so the outer
				// tag carries no size. They are restored because the plug-in render paths called
				// later from RenderChildren read them again.
				Unit width = Width;
				Unit height = Height;
				Width = Unit.Empty;
				Height = Unit.Empty;
				base.RenderBeginTag(writer);
				Width = width;
				Height = height;
				return;
			}

			base.RenderBeginTag(writer);
		}

		/// <summary>
		/// Gets the number of pages for the currently displayed report.
		/// </summary>
		private int PageCount
		{
			get
			{
				return _prevPageCount;
			}
			set
			{
				_prevPageCount = value;
			}
		}

		#region Public Properties

		/// <summary>
		/// The HTML Export options.
		/// </summary>
		[
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public ExportOptions.HtmlExportOptions HtmlExportOptions
		{
			get
			{
				if (_htmlExportOptions == null)
					_htmlExportOptions = new ExportOptions.HtmlExportOptions();
				return _htmlExportOptions;
			}
		}


		/// <summary>
		/// The PDF Export options.
		/// </summary>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		Browsable(true),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public ExportOptions.PdfExportOptions PdfExportOptions
		{
			get
			{
				if (_pdfExportOptions == null)
					_pdfExportOptions = new ExportOptions.PdfExportOptions();
				return _pdfExportOptions;
			}
		}

		/// <summary>
		/// Gets or sets the report to be viewed.
		/// </summary>
		[
		Browsable(false)
		]
		public ActiveReport3 Report
		{
			get
			{
				if (_report != null)
					return _report;

				// At design time there is no request context, so the report queue is not touched.
				if (this.Site != null && this.Site.DesignMode == true)
				{
					return null;
				}

				if (GetReportQueue().IsReceiptInReportCache(ReportReceipt))
				{
					ActiveReport3 report =
						GetQueuedReport();
					return report;
				}
				else
				{
					return null;
				}
			}
			set
			{
				// Dropping the cached entry makes QueueReport see the receipt as invalid and queue
				// the newly assigned report on this request.
				if (ReportReceipt != null && ReportReceipt != "")
				{
					this.Page.Trace.Write(traceCategory, "Remove Report Receipt from cache...");
					this.Context.Cache.Remove(ReportReceipt);
				}
				_report = value;
			}
		}

		/// <summary>
		/// Gets or sets the report to be viewed.
		/// </summary>
		[
		Browsable(true),
		TypeConverter("DataDynamics.ActiveReports.Web.Design.WebReportObjectConverter, ActiveReports.Web.Design, Version=5.2.3.685, Culture=neutral, PublicKeyToken=cc4967777c49a3ff")
		]
		public string ReportName
		{
			get
			{
				return _reportTypeName;
			}
			set
			{
				_reportTypeName = value;
			}
		}

		private string _reportTypeName;

		/// <summary>
		/// Load report on first time postback (work arround for the CodeDOM serializer....
		/// </summary>
		private void CreateReportInstance()
		{
			// A missing or empty ReportName keeps whatever report was assigned through the Report
			// property.
			if (_reportTypeName == null)
				return;
			if (_reportTypeName.Length < 1)
				return;

			Type reportType = null;

			// We need to deal with the fiasco (from MS) that is 2.0 AppDomains.
			Assembly	asm		= Assembly.Load("System.Web, version=2.0.0.0, culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

			if (asm != null
				&& asm.ImageRuntimeVersion != "v1.1.4322")
			{
				reportType = asm.GetType("System.Web.Compilation.BuildManager");
				if (reportType != null)
				{
					// BuildManager.GetType(name, throwOnError, ignoreCase) is called with both
					// flags true. An unknown ReportName throws, and the case of the name does not
					// matter.
					MethodInfo	mi	= reportType.GetMethod("GetType", new Type[] { typeof(string), typeof(bool), typeof(bool) });
					if (mi != null)
					{
						reportType = mi.Invoke(null, new object[] { this._reportTypeName, true, true }) as Type;
						if (reportType != null)
						{
							// A type that is not an ActiveReport3 leaves _report null, and nothing
							// gets queued.
							_report = Activator.CreateInstance(reportType) as ActiveReport3;
						}
					}
				}
			}
			else
			{
				// On the 1.1 runtime the first loaded assembly that defines the name wins. If none
				// does, _report is left unchanged.
				Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
				foreach (Assembly asmb in assemblies)
				{
					//There seems to be issues with dynamically generated assemblies and the GetType function
					reportType = asmb.GetType(this._reportTypeName);
					if (reportType != null)
						break;
				}

				if (reportType != null)
				{
					_report = Activator.CreateInstance(reportType) as ActiveReport3;
				}
			}
		}

		/// <summary>
		/// Gets or sets the default viewer for the WebViewer control.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(ViewerType.HtmlViewer)
		]
		public ViewerType ViewerType
		{
			get
			{
				return _defaultViewer;
			}
			set
			{
				_defaultViewer = value;
			}
		}

		/// <summary>
		/// Forces the WebViewer to re-execute the report.  Opening a new file also clears the cached report.
		/// </summary>
		public void ClearCachedReport()
		{
			PageNumber = 1;
			if (GetReportQueue().IsReceiptInReportCache(ReportReceipt))
			{
				this.Page.Trace.Write(traceCategory, "Remove report receipt from cache...");
				this.Context.Cache.Remove(ReportReceipt);
			}
			// An empty receipt never matches a cache entry, so the next QueueReport executes the
			// report again.
			ReportReceipt = "";
		}

		/// <summary>
		/// The text of the report receipt maintained for this control.
		/// </summary>
		private string ReportReceipt
		{
			get
			{
				// The receipt is never null, so callers can compare or trim it without checks.
				if (_reportReceipt == null)
					_reportReceipt = "";
				return _reportReceipt;
			}
			set
			{
				_reportReceipt = value;
			}
		}

		/// <summary>
		/// The key of the cached report last rendered in the WebViewer.
		/// </summary>
		private string _reportReceipt;

		/// <summary>
		/// The current page number for the last rendered report.
		/// </summary>
		private int PageNumber
		{
			get
			{
				return CurrentPageNumber;
			}
			set
			{
				CurrentPageNumber = value;
			}
		}

		/// <summary>
		/// The sliding expiration value for cached report documents
		/// </summary>
		[
		PersistenceMode(PersistenceMode.Attribute),
		Browsable(true)
		]
		public TimeSpan SlidingExpirationInterval
		{
			set
			{
				_slidingExpirationInterval = value;
			}
			get
			{
				return _slidingExpirationInterval;
			}
		}

		/// <summary>
		/// The maxinum amount of time to wait for the queued report to execute before displaying a wait message.
		/// </summary>
		[
		PersistenceMode(PersistenceMode.Attribute),
		Browsable(true)
		]
		public TimeSpan MaxReportRunTime
		{
			set
			{
				_timeLimit = value;
			}
			get
			{
				return _timeLimit;
			}
		}


		/// <summary>
		/// Value of the CODEBASE parameter in the OBJECT tag for the control.
		/// </summary>
		[
		PersistenceMode(PersistenceMode.Attribute),
		Browsable(true)
		]
		public string CodeBase
		{
			get
			{
				return _codebase;
			}
			set
			{
				_codebase = value;
			}
		}




		#endregion



		#region Protected methods

		/// <summary>
		/// Overrides the Control.OnLoad method of the base class that is called when the control is loaded after a postback.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(System.EventArgs e)
		{
			// The hidden fields are named UniqueID plus a suffix, so no posted field matches
			// UniqueID exactly. Without this registration, LoadPostData would not be called and
			// the receipt and page state would be lost.
			this.Page.RegisterRequiresPostBack(this);

			base.OnLoad (e);
		}





		/// <summary>
		/// UpdateEnabledState method ...
		/// </summary>
		private void UpdateEnabledState()
		{
			if (this.ViewerType != ViewerType.HtmlViewer)
				return;

			try
			{
				// The buttons are null until the child controls exist, so this step stops before
				// touching them.
				if (ChildControlsCreated == false)
					return;

				bool receiptValid = GetReportQueue().IsReceiptInReportCache(ReportReceipt);
				bool receiptNotValid = (receiptValid == false);

				// cDisabled is a custom attribute read by the client toolbar script. Postback
				// handlers are attached only while a button is enabled.
				if (receiptNotValid)
				{
					firstPageButton.Attributes["cDisabled"] = "true";
					lastPageButton.Attributes["cDisabled"] = "true";
					nextPageButton.Attributes["cDisabled"] = "true";
					previousPageButton.Attributes["cDisabled"] ="true";
					_txtFind.Attributes["cDisabled"] = "true";
					_txtPage.Attributes["cDisabled"] = "true";
				}
				else
				{

					if (PageNumber > 1)
					{
						firstPageButton.Attributes.Remove("cDisabled");
						previousPageButton.Attributes.Remove("cDisabled");
						firstPageButton.Attributes["onclick"] = this.Page.GetPostBackEventReference(this, "arvPageFirst");
						previousPageButton.Attributes["onclick"] = this.Page.GetPostBackEventReference(this, "arvPagePrevious");
					}
					else
					{
						firstPageButton.Attributes["cDisabled"] = "true";
						previousPageButton.Attributes["cDisabled"] = "true";
					}

					if (PageNumber < PageCount)
					{
						lastPageButton.Attributes.Remove("cDisabled");
						nextPageButton.Attributes.Remove("cDisabled");
						lastPageButton.Attributes["onclick"] = this.Page.GetPostBackEventReference(this, "arvPageLast");
						nextPageButton.Attributes["onclick"] = this.Page.GetPostBackEventReference(this, "arvPageNext");
					}
					else
					{
						lastPageButton.Attributes["cDisabled"] = "true";
						nextPageButton.Attributes["cDisabled"] = "true";
					}

					_txtFind.Attributes.Remove("cDisabled");
					_txtPage.Attributes.Remove("cDisabled");
				}
			}
			catch (System.Exception)
			{
				DiagnosticLog.Error("Exception in UpdateEnabledState().");
			}


		}



		/// <summary>
		/// The overridden CreateChildControls method of the base class.
		/// </summary>
		protected override void CreateChildControls()
		{
			this.Page.Trace.Write(traceCategory, "Begin CreateChildControls");

			this.Controls.Clear();
			// The child tree can be rebuilt when the viewer type changes. Old children's view
			// state must not be applied to the new set.
			base.ClearChildViewState();	// Very important!!!  Look this up!


			_divMainPane = new HtmlGenericControl("DIV");
			_divMainPane.ID = "controlDiv";

			if (this.ViewerType == ViewerType.HtmlViewer)
				_divMainPane.Attributes["class"] = "arvctl";

			this.Controls.Add(_divMainPane);
			if (this.ViewerType == ViewerType.HtmlViewer)
			{
				CreateChildControlsHtmlViewer();
			}


			this.Page.Trace.Write(traceCategory, "End CreateChildControls");
		}

		/// <summary>
		/// Creates the toolbar and page controls of the HtmlViewer.
		/// </summary>
		private void CreateChildControlsHtmlViewer()
		{
			this.Page.Trace.Write(traceCategory, "Begin CreateChildControlsHtmlViewer");

			if (this.ViewerType != ViewerType.HtmlViewer)
				return;

			HtmlGenericControl toolBarDiv = new HtmlGenericControl("DIV");
			toolBarDiv.ID = "toolBarDiv";
			toolBarDiv.Attributes["class"] = "arvCoolBar";
			_divMainPane.Controls.Add(toolBarDiv);


			HtmlGenericControl toolBarButton;
			HtmlImage buttonImage;

			toolBarButton = new HtmlGenericControl("SPAN");
			toolBarButton.ID = "btnFirstPage";
			toolBarButton.Attributes["class"] = "arvCoolButton";
			buttonImage = new HtmlImage();
			buttonImage.Src = firstPageImageKey;
			buttonImage.Align = "absMiddle";
			toolBarButton.Controls.Add(buttonImage);
			toolBarDiv.Controls.Add(toolBarButton);
			firstPageButton = toolBarButton;

			toolBarButton = new HtmlGenericControl("SPAN");
			toolBarButton.ID = "btnPreviousPage";
			toolBarButton.Attributes["class"] = "arvCoolButton";
			buttonImage = new HtmlImage();
			buttonImage.Src = previousPageImageKey;
			buttonImage.Align = "absMiddle";
			toolBarButton.Controls.Add(buttonImage);
			toolBarDiv.Controls.Add(toolBarButton);
			previousPageButton = toolBarButton;

			// GoTo Page
			_divGotoPage = new HtmlGenericControl("SPAN");
			_txtPage = new HtmlInputText();
			_txtPage.ID = "txtPage";
			_txtPage.Style["width"] = "32px";
			// Enter (keyCode 13) posts back "arvPageJump", and returning false suppresses the
			// browser's default form submit.
			_txtPage.Attributes["onkeypress"] = "if(event.keyCode==13){" + this.Page.GetPostBackEventReference(this, "arvPageJump") + ";return false;}";

			HtmlGenericControl labelControl = new HtmlGenericControl("LABEL");
			_lblGotoPage = labelControl;
			labelControl.Attributes["for"] = _txtPage.UniqueID;

			_divGotoPage.Controls.Add(labelControl);
			_divGotoPage.Controls.Add(_txtPage);
			toolBarDiv.Controls.Add(_divGotoPage);


			_spnOfCount = new HtmlGenericControl("SPAN");
			toolBarDiv.Controls.Add(_spnOfCount);


			toolBarButton = new HtmlGenericControl("SPAN");
			toolBarButton.ID = "btnNextPage";
			toolBarButton.Attributes["class"] = "arvCoolButton";
			buttonImage = new HtmlImage();
			buttonImage.Src = nextPageImageKey;
			buttonImage.Align = "absMiddle";
			toolBarButton.Controls.Add(buttonImage);
			toolBarDiv.Controls.Add(toolBarButton);
			nextPageButton = toolBarButton;

			toolBarButton = new HtmlGenericControl("SPAN");
			toolBarButton.ID = "btnLastPage";
			toolBarButton.Attributes["class"] = "arvCoolButton";
			buttonImage = new HtmlImage();
			buttonImage.Src = lastPageImageKey;
			buttonImage.Align = "absMiddle";
			toolBarButton.Controls.Add(buttonImage);
			toolBarDiv.Controls.Add(toolBarButton);
			lastPageButton = toolBarButton;

			HtmlGenericControl findInput;

			// Find
			findInput = new HtmlGenericControl("SPAN");
			_divFind = findInput;
			findInput.Attributes["class"] = "arvCoolInput";
			_txtFind = new HtmlInputText();
			_txtFind.ID = "txtFind";
			_txtFind.Style["width"] = "64px";
			// Enter posts back "arvFind", and returning false suppresses the default form submit.
			_txtFind.Attributes["onkeypress"] = "if(event.keyCode==13){" + this.Page.GetPostBackEventReference(this, "arvFind") + ";return false;}";

			HtmlGenericControl findLabelControl = new HtmlGenericControl("LABEL");
			_lblFind = findLabelControl;
			findInput.Controls.Add(findLabelControl);
			findInput.Controls.Add(_txtFind);
			toolBarDiv.Controls.Add(findInput);
			findLabelControl.Attributes["for"] = _txtFind.UniqueID;

			_divThePage = new HtmlGenericControl("DIV");
			_divThePage.ID = "thePage";
			_divThePage.Style["position"] = "relative";
			_divThePage.Style["overflow"] = "scroll";

			// With a percentage size, the scrolling page area fills the outer control. Otherwise
			// it copies the absolute size.
			_divThePage.Style["width"] = Width.Type == UnitType.Percentage ? Unit.Percentage(100.0).ToString() : Width.ToString();
			_divThePage.Style["height"] = Height.Type == UnitType.Percentage ? Unit.Percentage(100.0).ToString() : Height.ToString();


			_divThePage.Style["background"] = "window";


			_divMainPane.Controls.Add(_divThePage);

			this.Page.Trace.Write(traceCategory, "End CreateChildControlsHtmlViewer");
		}


		/// <summary>
		/// Updates arvCoolBar (and any other localize tool tips) with localized resources
		/// </summary>
		private void UpdateUiStrings()
		{
			string messageFormat = "Begin UpdateUiStrings (CurrentUICulture:[{0}], CurrentCulture:[{1}])";
			DiagnosticLog.Verbose(
				messageFormat,
				System.Globalization.CultureInfo.CurrentUICulture,
				System.Globalization.CultureInfo.CurrentCulture);

			string tooltip = string.Empty;

			if (this.ViewerType != ViewerType.HtmlViewer)
				return;

			// The tooltips go onto the toolbar controls, so those must exist before this step.
			EnsureChildControls();

			tooltip = LocalizedStrings.GetString("WebViewer_FirstPageButtonToolTip");
			string toolTipMessage = "FirstPageButtonToolTip=[{0}]";
			DiagnosticLog.Verbose(toolTipMessage, tooltip);
			if (firstPageButton == null)
				return;

			firstPageButton.Attributes["title"] = tooltip;
			firstPageButton.Attributes["alt"] = tooltip;

			tooltip = LocalizedStrings.GetString("WebViewer_PrevPageButtonTooltip");
			toolTipMessage = "PrevPageButtonTooltip=[{0}]";
			DiagnosticLog.Verbose(toolTipMessage, tooltip);
			if (previousPageButton == null)
				return;

			previousPageButton.Attributes["title"] = tooltip;
			previousPageButton.Attributes["alt"] = tooltip;

			tooltip = LocalizedStrings.GetString("WebViewer_GotoPageTextBoxToolTip");
			_divGotoPage.Attributes["title"] = tooltip;
			_txtPage.Attributes["title"] = tooltip;

			tooltip = LocalizedStrings.GetString("WebViewer_GoToLabelText");
			_lblGotoPage.InnerText = tooltip;
			// "?" stands in for the page count until RenderReportHtmlViewer writes the real count.
			_spnOfCount.InnerText = LocalizedStrings.GetString("WebViewer_OfLabelText") + " ?";

			tooltip = LocalizedStrings.GetString("WebViewer_NextPageButtonTooltip");
			nextPageButton.Attributes["title"] = tooltip;
			nextPageButton.Attributes["alt"] = tooltip;

			tooltip = LocalizedStrings.GetString("WebViewer_LastPageButtonTooltip");
			lastPageButton.Attributes["title"] = tooltip;
			lastPageButton.Attributes["alt"] = tooltip;

			_divFind.Attributes["title"] = LocalizedStrings.GetString("WebViewer_FindLabelToolTip");
			_lblFind.InnerText = LocalizedStrings.GetString("WebViewer_FindLabelText");

			string messageCloseFormat = "End UpdateUiStrings (CurrentUICulture:[{0}], CurrentCulture:[{1}])";
			DiagnosticLog.Verbose(
				messageCloseFormat,
				System.Globalization.CultureInfo.CurrentUICulture,
				System.Globalization.CultureInfo.CurrentCulture);
		}


		/// <summary>
		/// RenderChildren method
		/// </summary>
		/// <param name="output"></param>
		protected override void RenderChildren(HtmlTextWriter output)
		{
			// The receipt is round-tripped in a hidden field named UniqueID + "ReportReceipt". It
			// is HTML-attribute-encoded so any characters in the key cannot break out of the value
			// attribute.
			output.Write("<input name=\"" +
				this.UniqueID
				+ "ReportReceipt\" type=\"hidden\" value=\""
				+ HttpUtility.HtmlAttributeEncode(ReportReceipt)
				+ "\"/>");

			output.Write("<input name=\"" +
				this.UniqueID
				+ "ViewerType\" type=\"hidden\" value=\""
				+ this.ViewerType
				+ "\"/>");

			bool receiptOk = GetReportQueue().IsReceiptInReportCache(ReportReceipt);
			bool receiptBad = (receiptOk == false);


			if (receiptBad)
			{
				string message = LocalizedStrings.GetString("ReportNotAvailable");

				RenderWebViewerMessage(output, message);

				UpdateEnabledState();
			}
			else
			{
				switch (this.ViewerType)
				{
					case ViewerType.HtmlViewer:
						// LoadPostData sets PageNumber to 0 when the field is missing or
						// unparsable, so this step lifts it to the first page before a page is
						// requested.
						if (PageNumber < 1)
						{
							PageNumber = 1;
						}

						RenderReportHtmlViewer(output);
						// This runs after RenderReportHtmlViewer, which refreshes PageCount from
						// the queue. The Next/Last state therefore uses the current count.
						UpdateEnabledState();
						// The hidden fields are written after rendering so they carry the page
						// number and count just used. LoadPostData reads them back on the next
						// postback.
						output.Write("<input name=\"" +
							this.UniqueID
							+ "PageNumber\" type=\"hidden\" value=\""
							+ PageNumber
							+ "\"/>");


						output.Write("<input name=\"" +
							this.UniqueID
							+ "PageCount\" type=\"hidden\" value=\""
							+ PageCount
							+ "\"/>");
						break;
					case ViewerType.ActiveXViewer:
						RenderReportActiveXViewer(output);
						break;
					case ViewerType.AcrobatReader:
						RenderReportAcrobatViewer(output);
						break;
					case ViewerType.RawHtml:
						RenderReportRawHtml(output);
						break;
					default:
						break;
				}
			}

			// The render methods above only fill InnerHtml of child controls. The base call is
			// what writes those children, so it must come last.
			base.RenderChildren (output);
		}

		private void RenderWebViewerMessage(HtmlTextWriter output, string message)
		{
			if (_divMainPane == null)
			{
				// When the child controls were never built, the message is written straight to the
				// output.
				output.Write("<h2>{0}</h2>", message);
				return;
			}

			if (this.ViewerType == ViewerType.HtmlViewer && _divThePage != null)
				_divThePage.InnerHtml = @"<em id=""WebViewerMessage"">No Report Specified.</em>";
			else
				_divMainPane.InnerHtml = @"<em id=""WebViewerMessage"">No Report Specified.</em>";
		}

		/// <summary>
		/// Render refresh command
		/// </summary>
		/// <returns></returns>
		private string GetPollingReportCommand()
		{
			return "<script language=\"JavaScript\">"
				+ "window.setTimeout(\""
				+ this.Page.GetPostBackEventReference(this, "arvPollReport")
				+ "\", 5000);</script>";
		}



		/// <summary>
		/// Exports the queued report to HTML and writes it into the main pane.
		/// </summary>
		/// <param name="output"></param>
		private void RenderReportRawHtml(HtmlTextWriter output)
		{
			try
			{
				ReportQueue queue = GetReportQueue();
				ActiveReport3 reportToDisplay = GetQueuedReport();

				_prevPageCount = reportToDisplay.Document.Pages.Count;
				PageCount = _prevPageCount;

				System.IO.MemoryStream outStream
					= queue.CreateHtmlDocument(reportToDisplay.Document, OutputFormat.Html, string.Empty, HtmlExportOptions.ExportObject);

				if (outStream == null)
				{
					DiagnosticLog.Error("outStream cannot be null (RenderReportRawHtml)");
					throw new ExportFailedException();
				}
				outStream.Position = 0L;
				// With byte-order-mark detection on, Encoding.Default is used only when the stream
				// has no BOM.
				using (StreamReader stmr = new StreamReader(outStream, System.Text.Encoding.Default, true))
				{
					_divMainPane.InnerHtml = stmr.ReadToEnd();
				}
			}
			catch (ExecutionTookTooLongException e)
			{
				DiagnosticLog.Error(e.Message + " during the RenderReportRawHtml");
				if (_divMainPane != null)
					_divMainPane.InnerHtml = GetPollingReportCommand();
				else
					output.Write(GetPollingReportCommand());
			}
		}

		/// <summary>
		/// Renders the ActiveReport document in the AcrobatReader plugin viewer.
		/// </summary>
		/// <param name="output"></param>
		private void RenderReportAcrobatViewer(HtmlTextWriter output)
		{
			try
			{
				ReportQueue queue = GetReportQueue();
				ActiveReport3 reportToDisplay = GetQueuedReport();

				_prevPageCount = reportToDisplay.Document.Pages.Count;
				PageCount = _prevPageCount;

				System.IO.MemoryStream outStream = queue.CreateHtmlDocument(reportToDisplay.Document, OutputFormat.Pdf, string.Empty, PdfExportOptions.ExportObject);

				string reportKey = Handlers.WebCacheAccessHandler.GenCacheKey();

				int outStreamLength = (int)outStream.Length;
				if (outStreamLength <= 0)
				{
					DiagnosticLog.Error("outStream cannot be null (RenderReportAcrobatViewer)");
					// Only ExecutionTookTooLongException is caught below, so an empty export
					// propagates out of rendering.
					throw new ExportFailedException();
				}
				Byte[] documentBytes = new Byte[outStreamLength];
				outStream.Seek(0, SeekOrigin.Begin);
				outStream.Read(documentBytes, 0, outStreamLength);

				this.Page.Trace.Write(traceCategory, "Insert Queue Report to cache (RenderReportAcrobatViewer)..." + reportKey);

				// The exported bytes are stored under a freshly generated key with sliding
				// expiration only. The entry stays as long as it is requested within
				// SlidingExpirationInterval. The same key is used as the iframe src below.
				this.Page.Cache.Insert(
					reportKey,
					documentBytes,
					null,
					System.Web.Caching.Cache.NoAbsoluteExpiration,
					SlidingExpirationInterval);

				
				// Without an explicit size, the plug-in is given 480 by 640 pixels.
				Unit width = this.Width;
				if (width.IsEmpty)
					width = new Unit("480");

				Unit height = this.Height;
				if (height.IsEmpty)
					height = new Unit("640");

				StringBuilder builder = new StringBuilder();
				builder.Append(@"<iframe src="""); 
				builder.Append(reportKey);
				builder.Append(@""" style=""width:");
				builder.Append(width);
				builder.Append(";height:");
				builder.Append(height);
				builder.Append(";");

				bool firefox = false;
				if (Page != null
					&& Page.Request != null
					&& Page.Request.Headers != null
					&& Page.Request.Headers ["User-Agent"] != null
					&& Page.Request.Headers ["User-Agent"].ToLower().IndexOf("firefox") > -1)
				{
					firefox = true;
				}

				if (this.Width.Type == UnitType.Percentage ||
					this.Height.Type == UnitType.Percentage)
				{
					// Percentage sizes were left off the outer tag for Firefox in RenderBeginTag,
					// so here the iframe is positioned absolutely.
					if (firefox)
						builder.Append(@"position: absolute;");
				}
				
				builder.Append(@"""></iframe>");

				_divMainPane.InnerHtml = builder.ToString();
			}
			catch (ExecutionTookTooLongException e)
			{
				DiagnosticLog.Error(e.Message + " during the RenderReportAcrobatViewer");
				_divMainPane.InnerHtml = GetPollingReportCommand();
			}
		}

		/// <summary>
		/// Renders report as Active/X output type.
		/// </summary>
		/// <param name="output"></param>
		private void RenderReportActiveXViewer(HtmlTextWriter output)
		{
			try
			{
				ReportQueue queue = GetReportQueue();
				ActiveReport3 reportToDisplay = GetQueuedReport();

				_prevPageCount = reportToDisplay.Document.Pages.Count;
				PageCount = _prevPageCount;

				System.IO.MemoryStream outStream = queue.CreateRawDocument(reportToDisplay.Document, OutputFormat.Rdf2, string.Empty);

				string reportKey = Handlers.WebCacheAccessHandler.GenCacheKey();

				int outStreamLength = (int)outStream.Length;
				if (outStreamLength <= 0)
				{
					DiagnosticLog.Error("outStream cannot be null (RenderReportActiveXViewer)");
					throw new ExportFailedException();
				}
				Byte[] documentBytes = new Byte[outStreamLength];
				outStream.Seek(0, SeekOrigin.Begin);
				outStream.Read(documentBytes, 0, outStreamLength);

				this.Page.Trace.Write(traceCategory, "Insert Queue Report to cache (RenderReportActiveXViewer)..." + reportKey);

				this.Page.Cache.Insert(
					reportKey,
					documentBytes,
					null,
					System.Web.Caching.Cache.NoAbsoluteExpiration,
					SlidingExpirationInterval);

				// If Cross Site Linking method (using codeBase) for Active/X
				StringBuilder insertString = new StringBuilder(256);

				insertString.Append(@"<object ");
				insertString.Append(@"classid=""clsid:8569D715-FF88-44BA-8D1D-AD3E59543DDE""");
				insertString.AppendFormat(@" id=""m{0}_ActiveX""", this.ClientID);
				Unit width = this.Width;
				// Without an explicit size, the plug-in is given 480 by 640 pixels.
				if (width.IsEmpty)
					width = new Unit("480");
				Unit height = this.Height;
				if (height.IsEmpty)
					height = new Unit("640");
				insertString.AppendFormat(@" width=""{0}""", width.ToString());
				insertString.AppendFormat(@" height=""{0}""", height.ToString());
				insertString.AppendFormat(@" codebase=""{0}""", this.CodeBase);
				insertString.Append(">");
				insertString.Append("</object>");

				insertString.Append(@"<script language=""vbscript""><!--" + "\n");
				// VBScript binds a sub named objectId_EventName to that object's event. This name
				// must match the id given to the object tag above, so DataPath is set only once
				// the control reports it has loaded.
				insertString.AppendFormat(@"sub m{0}_ActiveX_ControlLoaded()" + "\n", this.ClientID);
				// DataPath points the control at the cache key under which the RDF bytes were just
				// stored.
				insertString.AppendFormat("document.all(\"m{0}_ActiveX\").Object.DataPath = \"{1}\"" + "\n", this.ClientID, reportKey);
				insertString.Append(@"end sub" + "\n");
				insertString.Append(@"-->" + "\n");
				insertString.Append(@"</script>" + "\n");
 
				_divMainPane.InnerHtml = insertString.ToString();

			}
			catch (ExecutionTookTooLongException e)
			{
				DiagnosticLog.Error(e.Message + " during the RenderReportActiveXViewer");
				_divMainPane.InnerHtml = GetPollingReportCommand();
			}
		}


		/// <summary>
		/// OnPreRender method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(System.EventArgs e)
		{
			UpdateUiStrings();
			// Order matters here. CreateReportInstance builds _report from ReportName before
			// QueueReport reads it. QueueReport must finish before rendering, because every render
			// path looks the report up by the receipt it sets.
			CreateReportInstance();
			QueueReport();
			RegisterToolbarScripts();

			base.OnPreRender (e);
		}

		/// <summary>
		/// Registers the client side files needed for webviewer
		/// </summary>
		private void RegisterToolbarScripts()
		{
			if (this.ViewerType != ViewerType.HtmlViewer)
				return;
			// The script is registered once per page, so several viewers on one page share a
			// single copy.
			if (Page.IsClientScriptBlockRegistered ("arvCoolToolbar") == true)
				return;

			System.IO.Stream scriptStream =
				System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("DataDynamics.ActiveReports.Web.Controls.CoolButtonScript.js");

			// A missing embedded script resource is skipped silently. The toolbar then renders
			// without client behaviour.
			if (scriptStream == null)
				return;

			string csbText = "";
			scriptStream.Position = 0;
			using (System.IO.StreamReader reader = new System.IO.StreamReader(scriptStream))
			{
				csbText = reader.ReadToEnd();
			}

			this.Page.RegisterClientScriptBlock("arvCoolToolbar", csbText);
		}


		private ReportQueue GetReportQueue()
		{
			ReportQueue queue = null;
			try
			{
				// First Try
				this.Page.Trace.Write(traceCategory, "Get Queue from Application State (First Try)...");
				queue = this.Context.Application[ReportQueue.QUEUE_APPLICATION_KEY] as ReportQueue;
			}
			catch(Exception applicationKeyError)
			{
				this.Page.Trace.Warn(traceCategory, @"GetQueue (First Try) " + applicationKeyError.ToString());
			}

			// Second Try
			if (queue == null)
			{
				// The queue is created in application state only when it is missing. Only the
				// control that creates it applies its MaxReportRunTime and
				// SlidingExpirationInterval. Later controls use the queue as it is.
				ReportQueue.InitReportQueue(this.Context);

				try
				{
					this.Page.Trace.Write(traceCategory, "Get Queue from Application State (Second Try)...");
					queue = this.Context.Application[ReportQueue.QUEUE_APPLICATION_KEY] as ReportQueue;
				}
				catch(Exception applicationKeyError)
				{
					this.Page.Trace.Warn(traceCategory, @"GetQueue (Second Try) " + applicationKeyError.ToString());
				}

				if (queue != null)
				{
					queue.MaxReportRunTime = this.MaxReportRunTime;
					queue.SlidingExpirationInterval = this.SlidingExpirationInterval;
				}
			}

			if (queue == null)
			{
				DiagnosticLog.Error(LocalizedStrings.GetString("CouldNotLoadActiveReportQueue"));
				// Every caller depends on a queue, so failing to get one is raised as an exception
				// rather than returned as null.
				throw new ApplicationException(LocalizedStrings.GetString("CouldNotLoadActiveReportQueue"));
			}
			return queue;

		}

		/// <summary>
		/// Generates HTML rendering for the current page of the report stored in the cache.
		/// </summary>
		/// <param name="output"></param>
		private void RenderReportHtmlViewer(HtmlTextWriter output)
		{
			this.EnsureChildControls();

			if (GetReportQueue().IsReceiptInReportCache(ReportReceipt) == false)
			{
				this.Page.Trace.Write("Report not queued (HtmlViewer rendering) !");
				return;
			}

			System.IO.Stream outStream = null;
			int outPageCount = 0;
			try
			{
				outStream =
					GetReportQueue().GetPage(
					ReportReceipt,
					OutputFormat.Html,
					PageNumber.ToString(),
					HtmlExportOptions.ExportObject,
					out outPageCount);
				
				// The queue reports the document's total page count along with the requested page,
				// and that total drives navigation bounds.
				PageCount = outPageCount;
			}
			catch (ExecutionTookTooLongException e)
			{
				DiagnosticLog.Error(e.Message + " during the RenderReportHtmlViewer");
				// The page area is replaced with the polling script, and the count label is left
				// as it was.
				_divThePage.InnerHtml = GetPollingReportCommand();
				return;
			}

			_spnOfCount.InnerText = " " + LocalizedStrings.GetString("WebViewer_OfLabelText") + " " + PageCount.ToString();

			if (outStream == null)
			{
				// A null stream from GetPage means the requested page could not be produced.
				_divThePage.InnerText = "Report Execution or export failed.";
			}
			else
			{
				outStream.Seek(0, SeekOrigin.Begin);

				StreamReader stmr = new StreamReader(outStream, System.Text.Encoding.Default, true);
				_divThePage.InnerHtml = stmr.ReadToEnd();
				stmr.Close();
			}

			// This re-fills the textboxes so the current page and the last search text survive the
			// postback.
			_txtPage.Value = PageNumber.ToString();
			_txtFind.Value = _findText;
		}


		/// <summary>
		/// Overrides the RaisePostBackEvent method
		/// </summary>
		/// <param name="eventArgument"></param>
		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			this.Page.Trace.Write(traceCategory, "Begin RaisePostBackEvent:" + eventArgument);
			switch(eventArgument)
			{
				case "arvPageFirst":
					PageNumber = 1;
					break;
				case "arvPagePrevious":
					if (PageNumber > 1)
						PageNumber--;
					break;
				case "arvPageJump":
					try
					{
						if(this._pageInput == null)
							return;

						// Non-numeric input throws, is caught below and leaves PageNumber
						// unchanged. Numbers outside 1..PageCount are ignored silently.
						int desiredPage = int.Parse(this._pageInput);
						if (desiredPage > 0
							&& desiredPage <= PageCount)
						{
							PageNumber = desiredPage;
						}
					}
					catch(Exception)
					{
						DiagnosticLog.Error("Unexpected exception during the PostBackKeyPageJump");
						return;
					}
					break;
				case "arvPageNext":
					PageNumber++;
					// Next past the end is held at the last page. _prevPageCount is the field
					// behind PageCount, so with 5 pages, Next on page 5 stays on 5.
					if (PageNumber > PageCount)
					{
						PageNumber = _prevPageCount;
					}
					break;
				case "arvPageLast":
					PageNumber = PageCount;
					break;
				case "arvFind":
					if (_findText == null)
						return;
					// With no receipt there is nothing to search, so the event ends normally.
					if (String.Empty.Equals(this.ReportReceipt.Trim()))
						break;

					ActiveReport3 rep;
					int page;
					bool found;

					rep = GetQueuedReport();
					// The receipt was posted but the cache no longer holds the report, so the
					// search cannot continue.
					if (rep == null)
					{
						this.Page.Trace.Write("Report receipt not found in ASP.NET cache.  Possible causes include a recycled ASP.NET worker process or code setting the Report property of the WebViewer control during the postback.");
						throw new System.Exception("Report receipt not found in ASP.NET cache.  Possible causes include a recycled ASP.NET worker process or code setting the Report property of the WebViewer control during the postback.");
					}

					// This clamps the zero-based start page into [0, Count-1]. PageNumber can be 0
					// when the posted value was missing or could not be parsed.
					page = PageNumber - 1;
					
					if (page >= rep.Document.Pages.Count)
					{
						page = rep.Document.Pages.Count-1;
					}
					else if (page < 0)
					{
						page = 0;
					}
					
					// Find takes a zero-based page index by reference and leaves the matched page
					// in it. That is why the result is converted back with page + 1.
					found = rep.Document.Find(this._findText, ref page);

					if (found)
					{
						PageNumber = page + 1;
					}
					else
					{
						// If error, go to page 1 and try from top..
						if (PageNumber > 1)
						{
							page = 0;
							found = rep.Document.Find(this._findText, ref page);
						}	
					}

					if (found)
						PageNumber = page + 1;

					break;
				case "arvPollReport":
					// Intentionally do nothing....
					// This postback causes re-rendering and causes the report to be requeued
					return;
				default:
					break;
			}

			this.Page.Trace.Write(traceCategory, "End RaisePostBackEvent:" + eventArgument);
		}

		/// <summary>
		/// Implements the LoadPostData method of the IPostBackDataHandler interface.
		/// </summary>
		/// <param name="postDataKey"></param>
		/// <param name="postCollection"></param>
		/// <returns></returns>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			this.Page.Trace.Write(traceCategory, "Begin LoadPostData");
			string s = null;

			s = postCollection[postDataKey + "ViewerType"];
			if (s != null)
			{
				ViewerType responseViewerType = this.ViewerType;
				try
				{
					responseViewerType = (ViewerType) Enum.Parse(typeof(ViewerType), s, true);
				}
				catch(Exception x)
				{
					DiagnosticLog.Error("Exception occured parsing ViewerType postdata:\n" + x.ToString());
				}
				if (this.ViewerType != responseViewerType)
				{
					this.ViewerType = responseViewerType;
					// The posted viewer type differs from the one rendered last time, so the child
					// controls are rebuilt for the new type. The HtmlViewer toolbar exists only
					// for HtmlViewer.
					base.ChildControlsCreated = false;
				}
			}


			s = postCollection[postDataKey + "ReportReceipt"];
			if (s == null)
				s = "";
			ReportReceipt = s;


			try
			{
				s = postCollection[postDataKey + "PageCount"];
				if (s == null)
					s = "0";
				PageCount = System.Int32.Parse(s);
			}
			catch(Exception)
			{
				this.Page.Trace.Warn(traceCategory, "LoadPostData Could not parse posted PageNumber value.");
				PageCount = 0;
			}



			try
			{
				s = postCollection[postDataKey + "PageNumber"];
				if (s == null)
					s = "0";
				PageNumber = System.Int32.Parse(s);
			}
			catch(Exception)
			{
				this.Page.Trace.Warn(traceCategory, "LoadPostData Could not parse posted PageNumber value.");
				PageNumber = 0;
			}


			// The posted name of a child textbox can use either "$" or ":" between the parent and
			// child ID, so both forms are tried. _pageInput or _findText ends up null when neither
			// is present.
			if (postCollection[postDataKey + "$txtPage"] != null)
			{
				this._pageInput = postCollection[postDataKey + "$txtPage"];
			}
			else
			{
				this._pageInput = postCollection[postDataKey + ":txtPage"];
			}
			if (postCollection[postDataKey + "$txtFind"] != null)
			{
				this._findText = postCollection[postDataKey + "$txtFind"];
			}
			else
			{
				this._findText = postCollection[postDataKey + ":txtFind"];
			}

			this.Page.Trace.Write(traceCategory, "End LoadPostData");
			// Returning false means ASP.NET never calls RaisePostDataChangedEvent. All the work
			// happens in RaisePostBackEvent and in rendering.
			return false;
		}

		/// <summary>
		/// The RaisePostDataChangedEvent method. No action is taken when this method is called.
		/// The postback process for the WebViewer does 
		/// not raise a post data changed event.
		/// </summary>
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}

        /// <summary>
		/// Gets current report in queue.
		/// </summary>
		private ActiveReport3 GetQueuedReport()
		{
			ReportQueue queue = GetReportQueue();

			ActiveReport3 reportToDisplay = null;

			try
			{
				reportToDisplay = queue.GetReport(ReportReceipt);
			}
			catch(ReportNotFoundException)
			{
				this.Page.Trace.Warn(traceCategory, @"GetQueuedReport  ReportNotFoundException");
				// A missing receipt yields null. Other exceptions from the queue propagate.
				return null;
			}
			return reportToDisplay;
		}

		/// <summary>
		/// Queues the report property of the WebViewer control within the execution queue.
		/// </summary>
		private void QueueReport()
		{
			Page.Trace.Write(traceCategory, "QueueReport: Checking for previously queued report...");
			// If the report is still cached under the receipt, it is neither re-queued nor
			// announced through QueuingReport.
			if (GetReportQueue().IsReceiptInReportCache(ReportReceipt))
			{
				Page.Trace.Write(traceCategory, "QueueReport: Report already found in queue, exiting.");
				return;
			}

			QueuingReportEventArgs e = new QueuingReportEventArgs(_report);

			Page.Trace.Write(traceCategory, "Firing QueuingReport event.");
			OnQueuingReport(e);
			Page.Trace.Write(traceCategory, "QueuingReport event returned.");

			// When a handler swaps the report, the old cached entry is dropped and the page resets
			// to 1, so the new report starts fresh.
			if (e.ReportChanged)
			{
				_report = e.Report;
				ClearCachedReport();
			}

			if(_report == null)
			{
				Page.Trace.Write(traceCategory, "QueueReport: No report is available for queuing!");
				return;
			}

			Page.Trace.Write(traceCategory, "QueueReport: Queuing report.");
			// Queue returns the receipt that later requests use to find this report. The receipt
			// round-trips through the hidden field.
			ReportReceipt = GetReportQueue().Queue(_report, false);
			Page.Trace.Write(traceCategory, string.Format("QueueReport: Queued Report; ReportReciept: [{0}].", ReportReceipt));

		}

		#endregion

		#region Event Invocators

		/// <summary>
		/// Raises the QueuingReport event
		/// </summary>
		/// <param name="e">Event argument containing the report being queued</param>
		protected virtual void OnQueuingReport(QueuingReportEventArgs e)
		{
			// Handlers are kept in the control's Events list, keyed by the static
			// EVENT_QUEUING_REPORT object.
			QueuingReportEventHandler eh = Events[EVENT_QUEUING_REPORT] as QueuingReportEventHandler;
			if (eh != null)
				eh(this, e);
		}

		#endregion
	}
}

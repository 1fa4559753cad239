using System;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
namespace DataDynamics.ActiveReports.WebBrowser
{
	/// <summary>
	/// Wraps the WebBrowser ActiveX control, providing Web browsing capabilities.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal abstract class WebBrowserBase : System.Windows.Forms.AxHost, IWebBrowserCore, IWebBrowserEvents2, IWebBrowserEvents
	{
		/// <summary>
		/// These cache the history state reported by CommandStateChange. They start false and
		/// change only when the control raises that event.
		/// </summary>
		private bool canGoBack;
		private bool canGoForward;
		/// <summary>
		/// These are the connection-point cookies for the two event interfaces. They are set in
		/// CreateSink and released in DetachSink.
		/// </summary>
		private System.Windows.Forms.AxHost.ConnectionPointCookie eventsCookie;
		private System.Windows.Forms.AxHost.ConnectionPointCookie events2Cookie;
		#region Events
		/// <summary>
		/// Occurs before navigation to a new object begins.
		/// </summary>
		public event BeforeNavigateEventHandler BeforeNavigate;
		/// <summary>
		/// Occurs when the wiring of navigation capabilities of the WebBrowser object to the back and forward buttons changes.
		/// </summary>
		public event CommandStateChangeEventHandler CommandStateChange;
		/// <summary>
		/// Occurs when the WebBrowser control moves from an inactive state to an active state.
		/// </summary>
		public event System.EventHandler DownloadBegin;
		/// <summary>
		/// Occurs when the WebBrowser control ends a download operation and moves from an active state to an inactive state.
		/// </summary>
		public event System.EventHandler DownloadComplete;
		/// <summary>
		/// Occurs after navigation to a URL has completed.
		/// </summary>
		public event NavigateCompleteEventHandler NavigateComplete;
		/// <summary>
		/// Occurs when the WebBrowser control receives the event to open a new window.
		/// </summary>
		public event NewWindowEventHandler NewWindow;
		/// <summary>
		/// Occurs when the progress of a download operation of the WebBrowser control is updated.
		/// </summary>
		public event ProgressChangeEventHandler ProgressChange;
		/// <summary>
		/// Occurs when the PutProperty method of the WebBrowser control is called.
		/// </summary>
		public event PropertyChangeEventHandler PropertyChange;
		/// <summary>
		/// Occurs when the status text of the WebBrowser control changes.
		/// </summary>
		public event StatusTextChangeEventHandler StatusTextChange;
		/// <summary>
		/// Occurs when the title of a document in the WebBrowser control becomes known. This means, when at least the title of the document is available.
		/// </summary>
		public event TitleChangeEventHandler TitleChange;
		/// <summary>
		/// Occurs before navigation to a new object begins.
		/// </summary>
		public event BeforeNavigate2EventHandler BeforeNavigate2;
		/// <summary>
		/// Occurs after navigation to a URL has completed.
		/// </summary>
		public event BrowserEventHandler DocumentComplete;
		/// <summary>
		/// Occurs when a file begins downloading in response to a user action.
		/// </summary>
		public event System.ComponentModel.CancelEventHandler FileDownload;
		/// <summary>
		/// Occurs when navigation to a URL is complete for the Internet.
		/// </summary>
		public event NavigateComplete2EventHandler NavigateComplete2;
		/// <summary>
		/// Occurs if an error occurs during navigation.
		/// </summary>
		public event NavigateErrorEventHandler NavigateError;
		/// <summary>
		/// Occurs when the WebBrowser control receives the event to open a new window.
		/// </summary>
		public event NewWindow2EventHandler NewWindow2;
		/// <summary>
		/// Occurs when the visibility mode of the WebBrowser control is switched on or off.
		/// </summary>
		public event NavigationEventHandler OnVisible;
		/// <summary>
		/// Occurs when a window of the WebBrowser control is about to close.
		/// </summary>
		public event WindowClosingEventHandler WindowClosing;
		/// <summary>
		/// Occurs when the height of a window of the WebBrowser control is changed.
		/// </summary>
		public event WindowSetHeightEventHandler WindowSetHeight;
		/// <summary>
		/// Occurs when the left edge of the WebBrowser control window is set to a new position.
		/// </summary>
		public event WindowSetLeftEventHandler WindowSetLeft;
		/// <summary>
		/// Occurs when the resizability mode of the WebBrowser control is toggled on or off.
		/// </summary>
		public event WindowSetResizableEventHandler WindowSetResizable;
		/// <summary>
		/// Occurs when the WebBrowser control window's top edge is set to a new position.
		/// </summary>
		public event WindowSetTopEventHandler WindowSetTop;
		/// <summary>
		/// Occurs when a window of the WebBrowser control is changed.
		/// </summary>
		public event WindowSetWidthEventHandler WindowSetWidth;
		#endregion Events
		#region Properties
		/// <summary>
		/// Gets or sets the HTML text of the current document.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public abstract string DocumentText
		{
			get;
			set;
		}
		/// <summary>
		/// Gets a value indicating whether the WebBrowser control can navigate to the previous item in its history list.
		/// </summary>
		[Browsable(false)]
		public virtual bool CanGoBack
		{
			get
			{
				return this.canGoBack;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the WebBrowser control can navigate to the next item in its history list.
		/// </summary>
		[Browsable(false)]
		public virtual bool CanGoForward
		{
			get
			{
				return this.canGoForward;
			}
		}
		/// <summary>
		/// Gets the title of the currently displayed document.
		/// </summary>
		[Browsable(false)]
		public virtual string DocumentTitle
		{
			get
			{
				// With no document loaded the title is empty rather than null, so callers can show
				// it directly.
				if (this.Document2 == null)
				{
					return string.Empty;
				}
				// The title is read by name through reflection on the COM document object.
				return ReflectionHelper.GetProperty(this.Document2, "title").ToString();
			}
		}

		#endregion Properties
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the WebBrowserBase class.
		/// </summary>
		public WebBrowserBase(string guid) : base(guid)
		{
		}
		#endregion Constructor
		#region HTML Navigation Methods
		/// <summary>
		/// Moves to the previous document in the history list.
		/// </summary>
		public virtual void GoBack()
		{
			// Every call to the control checks for the ActiveX instance first. Without it, callers
			// get AxHost's standard InvalidActiveXStateException instead of a null reference.
			if (base.GetOcx() == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GoBack", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			((IWebBrowserCore)base.GetOcx()).GoBack();
		}
		/// <summary>
		/// Moves to the next document in the history list.
		/// </summary>
		public virtual void GoForward()
		{
			if (base.GetOcx() == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GoForward", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			((IWebBrowserCore)base.GetOcx()).GoForward();
		}
		/// <summary>
		/// Navigates to the current home or start page.
		/// </summary>
		public virtual void GoHome()
		{
			if (base.GetOcx() == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GoHome", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			((IWebBrowserCore)base.GetOcx()).GoHome();
		}
		/// <summary>
		/// Navigates to the current search page.
		/// </summary>
		public virtual void GoSearch()
		{
			if (base.GetOcx() == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GoSearch", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			((IWebBrowserCore)base.GetOcx()).GoSearch();
		}
		/// <summary>
		/// Navigates to a URL or to a file.
		/// </summary>
		/// <param name="url">The URL to navigate to.</param>
		public virtual void Navigate(string url)
		{
			// The shorter Navigate overloads fill the missing arguments with null and all end in
			// the five-argument overload. Only that overload talks to the control.
			Navigate(url, NavigateFlags.None, (string)null, (object)null, (object)null);
		}
		/// <summary>
		/// Navigates to a URL or to a file.
		/// </summary>
		/// <param name="url">The URL to navigate to.</param>
		/// <param name="flags">Zero or more navigation flags.</param>
		public virtual void Navigate(string url, NavigateFlags flags)
		{
			Navigate(url, flags, (string)null, (object)null, (object)null);
		}
		/// <summary>
		/// Navigates to a URL or to a file.
		/// </summary>
		/// <param name="url">The URL to navigate to.</param>
		/// <param name="flags">Zero or more navigation flags.</param>
		/// <param name="targetFrame">The name of the frame in which to display the retrieved document. Null or a empty string is valid; it opens in the current window or any existing window.</param>
		public virtual void Navigate(string url, NavigateFlags flags, string targetFrame)
		{
			Navigate(url, flags, targetFrame, (object)null, (object)null);
		}
		/// <summary>
		/// Navigates to a URL or to a file.
		/// </summary>
		/// <param name="url">The URL to navigate to.</param>
		/// <param name="flags">Zero or more navigation flags.</param>
		/// <param name="targetFrame">The name of the frame in which to display the retrieved document. Null or a empty string is valid; it opens in the current window or any existing window.</param>
		/// <param name="postData">POST data to send to the HTTP server, if any, and if the HTTP URL scheme is used; otherwise, this parameter is ignored. If no POST data is required, null is a valid value. Must be a byte array or string.</param>
		public virtual void Navigate(string url, NavigateFlags flags, string targetFrame, object postData)
		{
			Navigate(url, flags, targetFrame, postData, (object)null);
		}
		/// <summary>
		/// Navigates to a URL or to a file.
		/// </summary>
		/// <param name="url">The URL to navigate to.</param>
		/// <param name="flags">Zero or more navigation flags.</param>
		/// <param name="targetFrame">The name of the frame in which to display the retrieved document. Null or a empty string is valid; it opens in the current window or any existing window.</param>
		/// <param name="postData">POST data to send to the HTTP server, if any, and if the HTTP URL scheme is used; otherwise, this parameter is ignored. If no POST data is required, null is a valid value. Must be a byte array or string.</param>
		/// <param name="headers">Additional HTTP headers to send to the server. If no additional headers are required, null is a valid value. Must be a string.</param>
		public virtual void Navigate(string url, NavigateFlags flags, string targetFrame, object postData, object headers)
		{
			// Null for the frame, post data or headers means that argument is left out of the
			// request.
			if (base.GetOcx() == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Navigate", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			((IWebBrowserCore)base.GetOcx()).Navigate(url, flags, targetFrame, postData, headers);
		}
		/// <summary>
		/// Reloads the document currently in the WebBrowser control.
		/// </summary>
		public override void Refresh()
		{
			if (base.GetOcx() == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Refresh", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			((IWebBrowserCore)base.GetOcx()).Refresh();
		}
		/// <summary>
		/// Refreshes the current page.
		/// </summary>
		/// <param name="level">A value indicating how the page should be refreshed.</param>
		public virtual void Refresh2(RefreshLevel level)
		{
			if (base.GetOcx() == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Refresh2", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			((IWebBrowserCore)base.GetOcx()).Refresh2(level);
		}
		/// <summary>
		/// Stops navigating and downloading an item to the WebBrowser control.
		/// </summary>
		public virtual void Stop()
		{
			if (base.GetOcx() == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Stop", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			((IWebBrowserCore)base.GetOcx()).Stop();
		}
		/// <summary>
		/// Gets the URL of the current document.
		/// </summary>
		[Browsable(false)]
		public virtual string LocationUrl2
		{
			get
			{
				if (base.GetOcx() == null)
				{
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LocationURL", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ((IWebBrowserCore)base.GetOcx()).LocationUrl;
			}
		}
		#endregion HTML Navigation Methods
		#region IE Object/Control Specific
		/// <summary>
		/// Gets the application object of the WebBrowser.
		/// </summary>
		[Browsable(false)]
		public virtual object Application2
		{
			get
			{
				if (base.GetOcx() == null)
				{
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Application", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ((IWebBrowserCore)base.GetOcx()).Application;
			}
		}
		/// <summary>
		/// Indicates whether a navigate operation is currently in progress. True if the navigate operation is in progress; false if it is not.
		/// </summary>
		[Browsable(false)]
		public virtual bool Busy
		{
			get
			{
				if (base.GetOcx() == null)
				{
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Busy", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ((IWebBrowserCore)base.GetOcx()).Busy;
			}
		}
		/// <summary>
		/// Gets the current document object.
		/// </summary>
		/// <exception cref="AxHost.InvalidActiveXStateException">An attempt was made to access a method or property of the underlying ActiveX control when the underlying ActiveX control had not yet been instantiated or could not be instantiated.</exception>
		[Browsable(false)]
		public virtual object Document2
		{
			get
			{
				if (base.GetOcx() == null)
				{
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Document", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ((IWebBrowserCore)base.GetOcx()).Document;
			}
		}
		/// <summary>
		/// Executes a command in the WebBrowser control.
		/// </summary>
		/// <param name="command">A value that identifies the requested command. For a list of valid commands, see the OleCommand enumeration. If you enter an invalid command identifier, the method returns OLECMDERR_E_NOTSUPPORTED.</param>
		public virtual void ExecWB(OleCommand command)
		{
			// The same empty-string object is passed by ref as both the input and the output
			// value. The control may overwrite it, so it is never reused after the call.
			object empty = string.Empty;
			ExecWB(command, OleCommandOptions.DoDefault, ref empty, ref empty);
		}
		/// <summary>
		/// Executes a command in the WebBrowser control.
		/// </summary>
		/// <param name="command">A value that identifies the requested command. For a list of valid commands, see the OleCommand enumeration. If you enter an invalid command identifier, the method returns OLECMDERR_E_NOTSUPPORTED.</param>
		/// <param name="options">A value from the OleCommandOptions enumeration that indicates how the object should execute the command.</param>
		public virtual void ExecWB(OleCommand command, OleCommandOptions options)
		{
			object empty = string.Empty;
			ExecWB(command, options, ref empty, ref empty);
		}

		/// <summary>
		/// Executes a command in the WebBrowser control.
		/// </summary>
		/// <param name="command">A value that identifies the requested command. For a list of valid commands, see the OleCommand enumeration. If you enter an invalid command identifier, the method returns OLECMDERR_E_NOTSUPPORTED.</param>
		/// <param name="options">A value from the OleCommandOptions enumeration that indicates how the object should execute the command.</param>
		/// <param name="pvaIn">A reference to a value used to pass input parameters and values from the object to the caller. When used to input parameters, the object can have data transferred that it can send to a containing document.</param>
		public virtual void ExecWB(OleCommand command, OleCommandOptions options, ref object pvaIn)
		{
			// Only the input value comes from the caller here; the output value is a throwaway
			// empty string.
			object empty = string.Empty;
			ExecWB(command, options, ref pvaIn, ref empty);
		}

		/// <summary>
		/// Executes a command in the WebBrowser control.
		/// </summary>
		/// <param name="command">A value that identifies the requested command. For a list of valid commands, see the OleCommand enumeration. If you enter an invalid command identifier, the method returns OLECMDERR_E_NOTSUPPORTED.</param>
		/// <param name="options">A value from the OleCommandOptions enumeration that indicates how the object should execute the command.</param>
		/// <param name="pvaIn">A reference to a value used to pass input parameters and values from the object to the caller. When used to input parameters, the object can have data transferred that it can send to a containing document.</param>
		/// <param name="pvaOut">A reference to a value that allows the caller to be able to return any information back from an object to the caller of ExecWB.</param>
		/// <exception cref="AxHost.InvalidActiveXStateException">An attempt was made to invoke a method on an underlying ActiveX control before it was instantiated or could be instantiated.</exception>
		public virtual void ExecWB(OleCommand command, OleCommandOptions options, ref object pvaIn, ref object pvaOut)
		{
			if (base.GetOcx() == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExecWB", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			((IWebBrowserCore)base.GetOcx()).ExecWB(command, options, ref pvaIn, ref pvaOut);
		}
		/// <summary>
		/// Determines whether the specified command is supported and what its state is.
		/// </summary>
		public virtual CommandStatus QueryStatusWB(OleCommand command)
		{
			if (base.GetOcx() == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("QueryStatusWB", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ((IWebBrowserCore)base.GetOcx()).QueryStatusWB(command);
		}
		/// <summary>
		/// Gets the ready state of the WebBrowser object.
		/// </summary>
		[Browsable(false)]
		public virtual ReadyStateValue ReadyState
		{
			get
			{
				if (base.GetOcx() == null)
				{
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ReadyState", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				return ((IWebBrowserCore)base.GetOcx()).ReadyState;
			}
		}
		/// <summary>
		/// Determines whether to register this browser or a new instance as a browser application.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public virtual bool RegisterAsBrowser
		{
			get
			{
				if (base.GetOcx() == null)
				{
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RegisterAsBrowser", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ((IWebBrowserCore)base.GetOcx()).RegisterAsBrowser;
			}
			set
			{
				if (base.GetOcx() == null)
				{
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RegisterAsBrowser", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
				}
				((IWebBrowserCore)base.GetOcx()).RegisterAsBrowser = value;
			}
		}
		#endregion IE Object/Control Specific
		#region IAxHost Members
		/// <summary>
		/// Gets or sets the state of the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.AxHost.State SavedOcxState
		{
			get
			{
				return base.OcxState;
			}
			set
			{
				base.OcxState = value;
			}
		}
		#endregion IAxHost Members
		#region Sink Methods/Interfaces
		/// <summary>
		/// This subscribes this object to both the original and the newer event interfaces. Events
		/// from both reach the Raise methods below.
		/// </summary>
		protected override void CreateSink()
		{
			this.eventsCookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(base.GetOcx(), this, typeof(IWebBrowserEvents));
			this.events2Cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(base.GetOcx(), this, typeof(IWebBrowserEvents2));
		}
		/// <summary>
		/// Both cookies are disconnected. This relies on CreateSink having run first, because the
		/// cookies are null before it does.
		/// </summary>
		protected override void DetachSink()
		{
			this.eventsCookie.Disconnect();
			this.events2Cookie.Disconnect();
		}
		#region Event Raising Functions
		// Message: Raised when a navigation operation is beginning. Hierarchical navigation. 
		public virtual void RaiseBeforeNavigate(string url, int flags, string targetFrameName, ref object postData, string headers, ref bool cancel)
		{
			// The handler's Cancel value is copied back into the by-ref argument, which is how a
			// subscriber can stop the navigation.
			if (this.BeforeNavigate != null)
			{
				BeforeNavigateEventArgs beforeNavigateEvent = new BeforeNavigateEventArgs(url, flags, targetFrameName, ref postData, headers, ref cancel);
				this.BeforeNavigate(this, beforeNavigateEvent);
				cancel = beforeNavigateEvent.Cancel;
			}
		}

		// Message: Raised when the enabled state of a command changes.
		public virtual void RaiseCommandStateChange(int command, bool enable)
		{
			if (this.CommandStateChange != null)
			{
				CommandStateChangeEventArgs statusEvent = new CommandStateChangeEventArgs(command, enable);
				this.CommandStateChange(this, statusEvent);
			}
			// Command 1 drives CanGoForward and command 2 drives CanGoBack. This cache is updated
			// even when nobody subscribes to the event.
			if (command == 1)
			{
				this.canGoForward = enable;
			}
			if (command == 2)
			{
				this.canGoBack = enable;
			}
		}

		// Message: Raised when the WebBrowser control or application moves from the inactive to the active state or when the operation has successfully completed or terminated.
		public virtual void RaiseDownloadBegin()
		{
			if (this.DownloadBegin != null)
			{
				this.DownloadBegin(this, new System.EventArgs());
			}
		}

		// Message: Raised when the WebBrowser control has stopped downloading its current activity and moved from an active to inactive state.
		public virtual void RaiseDownloadComplete()
		{
			if (this.DownloadComplete != null)
			{
				this.DownloadComplete(this, new System.EventArgs());
			}
		}

		// Message: Raised after navigation is completed. Attribute document may not return the same document as the method IWebBrowser::get_Document as the method call may be asynchronous.
		public virtual void RaiseNavigateComplete(string url)
		{
			if (this.NavigateComplete != null)
			{
				NavigateCompleteEventArgs navigateEvent = new NavigateCompleteEventArgs(url);
				this.NavigateComplete(this, navigateEvent);
			}
		}

		// Message: Raised when a new window is to be created.
		public virtual void RaiseNewWindow(object dispatch, ref bool cancel)
		{
			if (this.NewWindow != null)
			{
				NewWindowEventArgs newWindow = new NewWindowEventArgs(dispatch, ref cancel);
				this.NewWindow(this, newWindow);
				cancel = newWindow.Cancel;
			}
		}

		// Message: Raised when the download progress is updated. 
		public virtual void RaiseProgressChange(int progress, int progressMax)
		{
			if (this.ProgressChange != null)
			{
				ProgressChangeEventArgs tmp = new ProgressChangeEventArgs(progress, progressMax);
				this.ProgressChange(this, tmp);
			}
		}

		// Message: Raised when the PutProperty method of the object has been called.
		public virtual void RaisePropertyChange(string property)
		{
			if (this.PropertyChange != null)
			{
				PropertyChangeEventArgs properttEvent = new PropertyChangeEventArgs(property);
				this.PropertyChange(this, properttEvent);
			}
		}

		// Message: Raised when the status bar text of the object has changed.
		public virtual void RaiseStatusTextChange(string text)
		{
			if (this.StatusTextChange != null)
			{
				StatusTextChangeEventArgs statusEvent = new StatusTextChangeEventArgs(text);
				this.StatusTextChange(this, statusEvent);
			}
		}

		// Message: Raised when the document title changes.
		public virtual void RaiseTitleChange(string text)
		{
			if (this.TitleChange != null)
			{
				TitleChangeEventArgs titleEvent = new TitleChangeEventArgs(text);
				this.TitleChange(this, titleEvent);
			}
		}

		// Message: Raised when the WebBrowser object is about to navigate to a new URL.
		public virtual void RaiseBeforeNavigate2(object pDisp, string url, int flags, string targetFrameName, ref object postData, string headers, ref bool cancel)
		{
			if (this.BeforeNavigate2 != null)
			{
				BeforeNavigate2EventArgs beforeNavigate2Event = new BeforeNavigate2EventArgs(pDisp, url, flags, targetFrameName, ref postData, headers, ref cancel);
				this.BeforeNavigate2(this, beforeNavigate2Event);
				cancel = beforeNavigate2Event.Cancel;
			}
		}

		// Message: Raised when the document being dowloaded has been completely loaded.
		public virtual void RaiseDocumentComplete(object pDisp, object url)
		{
			if (this.DocumentComplete != null)
			{
				BrowserEventArgs documentCompleteEvent = new BrowserEventArgs(pDisp, url);
				this.DocumentComplete(this, documentCompleteEvent);
			}
		}

		// Message: Raised when a file is about to be downloaded over HTTP in response to a user action.
		public virtual void RaiseFileDownload(ref bool cancel)
		{
			if (this.FileDownload != null)
			{
				// The event args start with the control's incoming cancel value, so a handler that
				// does nothing keeps the control's choice.
				System.ComponentModel.CancelEventArgs fileEvent = new System.ComponentModel.CancelEventArgs(cancel);
				this.FileDownload(this, fileEvent);
				cancel = fileEvent.Cancel;
			}
		}

		// Message: Raised when the Web browser object is navigating to a new URLs.
		public virtual void RaiseNavigateComplete2(object pDisp, object url)
		{
			if (this.NavigateComplete2 != null)
			{
				NavigateComplete2EventArgs navigateEvent = new NavigateComplete2EventArgs(pDisp, url);
				this.NavigateComplete2(this, navigateEvent);
			}
		}

		// Message: Raised if an error occurs during navigation.
		public virtual void RaiseNavigateError(object pDisp, string url, string targetFrameName, object statusCode, ref bool cancel)
		{
			if (this.NavigateError != null)
			{
				NavigateErrorEventArgs errorEvent = new NavigateErrorEventArgs(pDisp, url, targetFrameName, statusCode, ref cancel);
				this.NavigateError(this, errorEvent);
				cancel = errorEvent.Cancel;
			}
		}

		// Message: Raised when a new window is to be created.
		public virtual void RaiseNewWindow2(ref object disp, ref bool cancel)
		{
			if (this.NewWindow2 != null)
			{
				// Both values go back to the control: Cancel stops the new window, and Disp lets a
				// handler supply the window object to use.
				NewWindow2EventArgs newEvent = new NewWindow2EventArgs(ref disp, ref cancel);
				this.NewWindow2(this, newEvent);
				cancel = newEvent.Cancel;
				disp = newEvent.Disp;
			}
		}

		// Message: Raised when the WebBrowser control is activated (visible on the screen).
		public virtual void RaiseOnVisible(bool visible)
		{
			if (this.OnVisible != null)
			{
				NavigationEventArgs visibleEvent = new NavigationEventArgs(visible);
				this.OnVisible(this, visibleEvent);
			}
		}

		// Message: Raised when a window is about to close.
		public virtual void RaiseWindowClosing(bool childWindow, ref bool cancel)
		{
			if (this.WindowClosing != null)
			{
				// Setting Cancel in a handler keeps the window open.
				WindowClosingEventArgs windowClosingEvent = new WindowClosingEventArgs(childWindow, ref cancel);
				this.WindowClosing(this, windowClosingEvent);
				cancel = windowClosingEvent.Cancel;
			}
		}

		// Message: Raised when the height of the window has changed.
		public virtual void RaiseWindowSetHeight(int height)
		{
			if (this.WindowSetHeight != null)
			{
				WindowSetHeightEventArgs windowEvent = new WindowSetHeightEventArgs(height);
				this.WindowSetHeight(this, windowEvent);
			}
		}

		// Message: Raised when the left side of the window has changed.
		public virtual void RaiseWindowSetLeft(int left)
		{
			if (this.WindowSetLeft != null)
			{
				WindowSetLeftEventArgs windowEvent = new WindowSetLeftEventArgs(left);
				this.WindowSetLeft(this, windowEvent);
			}
		}

		// Message: Raised when the resizability of the window has changed.
		public virtual void RaiseWindowSetResizable(bool resizable)
		{
			if (this.WindowSetResizable != null)
			{
				WindowSetResizableEventArgs windowEvent = new WindowSetResizableEventArgs(resizable);
				this.WindowSetResizable(this, windowEvent);
			}
		}

		// Message: Raised when the top (y-coordinate) of the window has changed.
		public virtual void RaiseWindowSetTop(int top)
		{
			if (this.WindowSetTop != null)
			{
				WindowSetTopEventArgs windowEvent = new WindowSetTopEventArgs(top);
				this.WindowSetTop(this, windowEvent);
			}
		}

		// Message: Raised when the width of the window has changed.
		public virtual void RaiseWindowSetWidth(int width)
		{
			if (this.WindowSetWidth != null)
			{
				WindowSetWidthEventArgs windowEvent = new WindowSetWidthEventArgs(width);
				this.WindowSetWidth(this, windowEvent);
			}
		}
		#endregion Event Raising Functions
		#endregion Sink Methods/Interfaces
		#region Media

		/// <summary>
		/// Gets or sets the URL of the current document.
		/// </summary>
		[Browsable(false)]
		public System.Uri LocationUri
		{
			get
			{
				System.Uri url = null;
				// Null or empty URLs give null instead of an exception. Each check reads the URL
				// from the control again.
				if ((this.LocationUrl2 == null) || (this.LocationUrl2.Length == 0))
				{
					return null;
				}
				// A URL the Uri class cannot parse also gives null. For example, a plain relative
				// path without a scheme would come back as null here.
				try
				{
					url = new System.Uri(this.LocationUrl2);
				}
				catch (System.UriFormatException)
				{
					url = null;
				}
				return url;
			}
			set
			{
				if (base.GetOcx() == null)
				{
					return;
				}
				if ((value != null) && (value.ToString() == string.Empty))
				{
					value = null;
				}
			}
		}
		/// <summary>
		/// Navigates to a URL or to a file.
		/// </summary>
		/// <param name="url">The URL to navigate to.</param>
		/// <param name="newWindow">A value indicating whether the URL should be opened in a new window. A value of true to open in a new window, otherwise false is the default value.</param>
		public void NavigateWithWindowFlag(string url, bool newWindow)
		{
			// A true value maps to OpenInNewWindow; false sends no flags.
			NavigateFlags flags = newWindow ? NavigateFlags.OpenInNewWindow : NavigateFlags.None;
			Navigate(url, flags);
		}
		/// <summary>
		/// Navigates to a URL or to a file.
		/// </summary>
		/// <param name="url">The URL to navigate to.</param>
		/// <param name="targetFrameName">The name of the frame in which to display the document.</param>
		public void NavigateToFrame(string url, string targetFrameName)
		{
			Navigate(url, NavigateFlags.None, targetFrameName);
		}
		/// <summary>
		/// Navigates to a URL or to a file.
		/// </summary>
		/// <param name="url">The URL to navigate to.</param>
		/// <param name="targetFrameName">The name of the frame in which to display the document.</param>
		/// <param name="postData">Binary data to send to the server. This parameter is only used when using the Http URL scheme.</param>
		/// <param name="additionalHeaders">String specifying the name of the HTTP headers to send to the server.</param>
		public void NavigateWithPostData(string url, string targetFrameName, byte[] postData, string additionalHeaders)
		{
			Navigate(url, NavigateFlags.None, targetFrameName, postData, additionalHeaders);
		}
		/// <summary>
		/// Navigates to the specified location.
		/// </summary>
		/// <param name="url">A uniform resource location (URL) of the resource to display.</param>
		public void NavigateToUri(System.Uri url)
		{
			NavigateToUriWithWindowFlag(url, false);
		}
		/// <summary>
		/// Navigates to a URL or to a file.
		/// </summary>
		/// <param name="url">A uniform resource location (URL) of the resource to display.</param>
		/// <param name="newWindow">Whether to create a new window (true) or display in the browser within the control (false, the default value).</param>
		public void NavigateToUriWithWindowFlag(System.Uri url, bool newWindow)
		{
			NavigateFlags flags = newWindow ? NavigateFlags.OpenInNewWindow : NavigateFlags.None;
			// A null Uri navigates to about:blank rather than failing.
			if (url == null)
			{
				Navigate("about:blank", flags);
				return;
			}
			Navigate(url.ToString(), flags);
		}
		/// <summary>
		/// Navigates to the specified location in the given frame.
		/// </summary>
		/// <param name="url">A uniform resource location (URL) of the resource to display.</param>
		/// <param name="targetFrameName">The name of the frame in which to display the document.</param>
		public void NavigateToUriInFrame(System.Uri url, string targetFrameName)
		{
			NavigateToFrame(url.ToString(), targetFrameName);
		}
		/// <summary>
		/// Navigates to the specified location, sending the given post data and headers.
		/// </summary>
		/// <param name="url">A uniform resource location (URL) of the resource to display.</param>
		/// <param name="targetFrameName">The name of the frame in which to display the document.</param>
		/// <param name="postData">The data to send to the server if the HTTP POST transaction is used. A null reference (Nothing in Visual Basic) indicates no post data.</param>
		/// <param name="additionalHeaders">The additional headers to send to the server during an HTTP transaction. A null reference (Nothing in Visual Basic) indicates no additional headers.</param>
		public void NavigateToUriWithPostData(System.Uri url, string targetFrameName, byte[] postData, string additionalHeaders)
		{
			Navigate(url.ToString(), NavigateFlags.None, targetFrameName, postData, additionalHeaders);
		}
		#endregion Media
		#region Windows Commands
		/// <summary>
		/// Prints the document.
		/// </summary>
		public virtual void Print()
		{
			// Printing happens without showing a dialog. Use ShowPrintDialog to let the user
			// choose the settings.
			ExecWB(OleCommand.Print, OleCommandOptions.DoNotPromptUser);
		}
		/// <summary>
		/// Display the page set up dialog box.
		/// </summary>
		public virtual void ShowPageSetupDialog()
		{
			ExecWB(OleCommand.PageSetup, OleCommandOptions.Prompt);
		}
		/// <summary>
		/// Displays the print dialog box.
		/// </summary>
		public virtual void ShowPrintDialog()
		{
			ExecWB(OleCommand.Print, OleCommandOptions.Prompt);
		}
		/// <summary>
		/// Displays the Print dialog box.
		/// </summary>
		/// <param name="header">Text to print in the header.</param>
		/// <param name="footer">Text to print in the footer.</param>
		public virtual void ShowPrintDialog(string header, string footer)
		{
			ExecWB(OleCommand.Print, OleCommandOptions.Prompt);
		}
		/// <summary>
		/// Displays the print preview dialog box.
		/// </summary>
		public virtual void ShowPrintPreviewDialog()
		{
			ExecWB(OleCommand.PrintPreview, OleCommandOptions.Prompt);
		}
		/// <summary>
		/// Displays the properties dialog box.
		/// </summary>
		public virtual void ShowPropertiesDialog()
		{
			ExecWB(OleCommand.ShowPageProperties, OleCommandOptions.Prompt);
		}
		/// <summary>
		/// Displays the Save dialog box for the displayed page.
		/// </summary>
		public virtual void ShowSaveAsDialog()
		{
			// Uses the default command options, so the control decides whether to show the Save
			// dialog.
			ExecWB(OleCommand.SaveAs, OleCommandOptions.DoDefault);
		}
		#endregion Windows Commands
	}
}

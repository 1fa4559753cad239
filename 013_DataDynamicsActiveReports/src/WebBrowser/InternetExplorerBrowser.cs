using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
namespace DataDynamics.ActiveReports.WebBrowser
{
	/// <summary>
	/// Internet Explorer Wrapper Control. Allows writing your own .NET-based web browser applications using a Windows Forms-compliant object.
	/// </summary>
	[ToolboxItem(false)]
	internal class InternetExplorerBrowser : WebBrowserBase
	{
		/// <summary>
		/// These are the default values of the designer-visible properties and must match their
		/// DefaultValue attributes.
		/// </summary>
		private object m_customData = null;
		private bool m_enableDialogs = true;
		private bool m_enableScripting = true;
		private DocHostUiHandler m_pageSite = null;

		/// <summary>
		/// PreserveSig is false, so a failing HRESULT from the native call is thrown as an
		/// exception rather than returned.
		/// </summary>
		[DllImport("ole32.dll", EntryPoint = "CreateStreamOnHGlobal", PreserveSig = false)]
		private static extern void CreateStreamOnHGlobal(IntPtr global, bool deleteOnRelease, out UCOMIStream stream);

		#region Events
		/// <summary>
		/// Occurs when script on the current page fails.
		/// </summary>
		public event PayloadEventHandler ScriptError;
		#endregion
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the InternetExplorerBrowser class.
		/// </summary>
		public InternetExplorerBrowser() : base("8856f961-340a-11d0-a96b-00c04fd705a2")
		{
		}
		#endregion
		#region Methods
		/// <summary>
		/// Raises the ScriptError event.
		/// </summary>
		/// <param name="args">A PayloadEventArgs that contains the event data.</param>
		protected virtual void OnScriptError(PayloadEventArgs args)
		{
			if (ScriptError != null)
			{
				ScriptError(this, args);
			}
		}
		/// <summary>
		/// Attaches the client site to the browser and loads an empty page.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			// The base call creates the ActiveX control first. Then the client site is attached,
			// and only after that is about:blank loaded, so a document always exists for
			// DocumentText and DocumentStream.
			base.OnHandleCreated(e);
			m_pageSite = CreateIEBrowserSiteBase();
			((IOleObjectHost)base.GetOcx()).SetClientSite(m_pageSite);
			Navigate("about:blank");
		}
		/// <summary>
		/// Creates the client site used to host the browser.
		/// </summary>
		protected virtual DocHostUiHandler CreateIEBrowserSiteBase()
		{
			return new DocHostUiHandler(this);
		}
		#endregion
		#region Internal Methods
		/// <summary>
		/// Raises the ScriptError event. This method is used to allow the site to raise the ScriptError event.
		/// </summary>
		/// <param name="args"></param>
		internal void RaiseScriptError(PayloadEventArgs args)
		{
			this.OnScriptError(args);
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gets or sets custom data associated with the browser.
		/// </summary>
		[DefaultValue(null), Browsable(false)]
		public object CustomData
		{
			get
			{
				return this.m_customData;
			}
			set
			{
				this.m_customData = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether dialogs are enabled.
		/// </summary>
		[DefaultValue(true), Browsable(false)]
		public bool EnableDialogs
		{
			get
			{
				return this.m_enableDialogs;
			}
			set
			{
				this.m_enableDialogs = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether scripting is enabled.
		/// </summary>
		[DefaultValue(true), Browsable(false)]
		public bool EnableScripting
		{
			get
			{
				return this.m_enableScripting;
			}
			set
			{
				this.m_enableScripting = value;
			}
		}
		/// <summary>
		/// Gets a stream holding the contents of the current document.
		/// </summary>
		[Browsable(false)]
		public Stream DocumentStream
		{
			get
			{
				if (base.GetOcx() == null || this.Document2 == null)
				{
					return null;
				}
				
				// The document must support the persistence interface; the cast throws if it does
				// not.
				IPersistentDocument pStream = (IPersistentDocument)this.Document2;
				if (pStream == null)
					return null;
				System.IO.MemoryStream memStream = new System.IO.MemoryStream();
				StreamAdapter stream = new StreamAdapter(memStream);
				pStream.Save(stream, false);
				// GetBuffer may be longer than the data it holds, so the view is cut to Length. It
				// is read-only and shares the buffer rather than copying it.
				return new MemoryStream(memStream.GetBuffer(), 0, (int)memStream.Length, false);
			}
		}
		/// <summary>
		/// Gets or sets the HTML text of the current document.
		/// </summary>
		[Browsable(false)]
		public override string DocumentText
		{
			get
			{
				Stream wbStream = this.DocumentStream;
				if (wbStream == null)
				{
					return string.Empty;
				}
				StreamReader reader = new StreamReader(wbStream);
				// The position is rewound before reading, so the text always starts at the
				// beginning.
				wbStream.Position = 0;
				// Any NUL characters left in the decoded text are stripped out.
				string text = reader.ReadToEnd().Replace("\0", "");
				return text;
			}
			set
			{
				if (base.GetOcx() == null || this.Document2 == null)
				{
					return;
				}

				UCOMIStream stream = null;
				// The text is written to native memory as UTF-16. With deleteOnRelease set to
				// true, the stream frees that memory when the stream is released.
				CreateStreamOnHGlobal(Marshal.StringToHGlobalUni(value), true, out stream);

				if ((stream == null))
					return;
				IPersistentDocument init = (IPersistentDocument)this.Document2;
				if (init != null)
				{
					// InitNew resets the document before Load, so the new HTML replaces the old
					// content instead of being merged into it.
					init.InitNew();
					init.Load(stream);
					init = null;
				}
				stream = null;
			}
		}
		/// <summary>
		/// Gets the version of the Microsoft Internet Explorer instance.
		/// </summary>
		[Browsable(false)]
		public Version InstalledVersion
		{
			get
			{
				RegistryKey regkey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Internet Explorer");
				return new Version(regkey.GetValue("Version").ToString());
			}
		}
		/// <summary>
		/// Gets a value indicating whether the IE is installed.
		/// </summary>
		[Browsable(false)]
		public static bool IsInternetExplorerInstalled
		{
			// Uses the same CLSID that the constructor passes to AxHost, so a true result means
			// the control can be created.
			get { return Registry.ClassesRoot.OpenSubKey("CLSID\\{8856f961-340a-11d0-a96b-00c04fd705a2}") != null; }
		}
		#endregion		
	}
}

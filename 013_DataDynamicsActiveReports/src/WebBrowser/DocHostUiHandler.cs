/*
 * Acts as the site and UI handler of a hosted web browser. The browser calls these COM interface
 * methods, and five of them are turned into .NET events whose arguments a subscriber can change.
 * For context menus, URL translation, messages and help, the method returns S_OK when a subscriber
 * sets Cancel, telling the browser the host handled it, and S_FALSE otherwise so the browser does
 * its default. Accelerator keys are only reported. Host settings and the external script object
 * come from the InternetExplorerBrowser passed to the constructor, which GetExternal and
 * GetHostInfo dereference.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.WebBrowser
{
	#region Host (Implementation)

	/// <summary>
	///  Implements the document host UI handler and the client site
	///  for the hosted browser control and forwards its callbacks as events.
	/// </summary>
	[ToolboxItem(false)]
	internal class DocHostUiHandler
		:
		IDocHostShowUi, IDocHostUiHandler, IDocHostUiHandlerExtended, IOleClientSite
	{
		/// <summary>
		/// HRESULT codes: S_OK reports the call as handled, and S_FALSE lets the browser fall back
		/// to its default.
		/// </summary>
		private const int S_OK = 0;
		private const int S_FALSE = 1;

		/// <summary>
		/// Backing delegates for the five events; the Synchronized accessors lock on this instance
		/// while handlers are combined or removed.
		/// </summary>
		private ContextMenuEventHandler ContextMenuEH;
		private TranslateAcceleratorEventHandler TranslateAcceleratorEH;
		private TranslateUrlEventHandler TranslateUrlEH;
		private ShowMessageEventHandler ShowMessageEH;
		private ShowHelpEventHandler ShowHelpEH;

		private InternetExplorerBrowser _host = null;

		public InternetExplorerBrowser Host
		{
			get { return _host; }
		}

		public DocHostUiHandler(InternetExplorerBrowser host)
		{
			_host = host;
		}

		public event ContextMenuEventHandler OnContextMenu
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add { ContextMenuEH += value; }
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove { ContextMenuEH -= value; }
		}

		public event TranslateAcceleratorEventHandler OnTranslateAccelerator
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add { TranslateAcceleratorEH += value; }
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove { TranslateAcceleratorEH -= value; }
		}

		public event TranslateUrlEventHandler OnTranslateUrl
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add { TranslateUrlEH += value; }
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove { TranslateUrlEH -= value; }
		}

		public event ShowMessageEventHandler OnShowMessage
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add { ShowMessageEH += value; }
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove { ShowMessageEH -= value; }
		}

		public event ShowHelpEventHandler OnShowHelp
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add { ShowHelpEH += value; }
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove { ShowHelpEH -= value; }
		}

		protected virtual void RaiseContextMenu( ContextMenuEventArgs e )
		{
			if ( ContextMenuEH != null )
				ContextMenuEH( this, e );
		}

		protected virtual void RaiseTranslateAccelerator( TranslateAcceleratorEventArgs e )
		{
			if ( TranslateAcceleratorEH != null )
				TranslateAcceleratorEH( this, e );
		}

		protected virtual void RaiseTranslateUrl( TranslateUrlEventArgs e )
		{
			if ( TranslateUrlEH != null )
				TranslateUrlEH( this, e );
		}

        protected virtual void RaiseShowMessage(ShowMessageEventArgs e)
        {
            if (ShowMessageEH != null)
                ShowMessageEH(this, e);
        }

        protected virtual void RaiseShowHelp(ShowHelpEventArgs e)
		{
			if ( ShowHelpEH != null )
				ShowHelpEH( this, e );
		}

		#region IDocHostUIHandler Members

		public virtual void EnableModeless(bool enable)
		{
		}

		public virtual int FilterDataObject(System.Windows.Forms.IDataObject dataObject, out System.Windows.Forms.IDataObject dataObjectRet)
		{
			// No replacement data object is offered to the browser.
			dataObjectRet = null;
			return S_OK;
		}

		public virtual void GetDropTarget([MarshalAs( UnmanagedType.Interface )] IDropTarget dropTarget, [MarshalAs( UnmanagedType.Interface )] out IDropTarget alternativeDropTarget)
		{
			// Returning null keeps the browser's own drop target.
			alternativeDropTarget = null;
		}

		public virtual void GetExternal(out object dispatch)
		{
			// The browser exposes this object to page script as window.external.
			dispatch = _host.CustomData;
		}

		public virtual void GetHostInfo(ref DocHostUiInfo info)
		{
			info.dwDoubleClick = DOCHOSTUIDBLCLICK.DOCHOSTUIDBLCLICK_DEFAULT;
			// Flags are OR-ed into whatever the browser already set. EnableDialogs chooses between
			// flat scrollbars and no scrolling, and EnableScripting chooses between themed and
			// unthemed controls.
			if ( _host.EnableDialogs )
				info.dwFlags |= DOCHOSTUIFLAG.DOCHOSTUIFLAG_FLAT_SCROLLBAR;
			else
				info.dwFlags |= DOCHOSTUIFLAG.DOCHOSTUIFLAG_SCROLL_NO;

			if ( _host.EnableScripting )
				info.dwFlags |= DOCHOSTUIFLAG.DOCHOSTUIFLAG_THEME;
			else
				info.dwFlags |= DOCHOSTUIFLAG.DOCHOSTUIFLAG_NOTHEME;
		}

		public virtual void GetOptionKeyPath(out string chKey, int reserved)
		{
			chKey = null;
		}

		public virtual void HideUI()
		{
		}

		public virtual void OnDocWindowActivate(bool activate)
		{
		}

		public virtual void OnFrameWindowActivate(bool activate)
		{
		}

		public virtual void ResizeBorder(ref NativeRect border, object inPlaceUIWindow, int frameWindow)
		{
		}

		public virtual int ShowContextMenu(int dwID, ref NativePoint point, object commandTarget, [MarshalAs( UnmanagedType.IDispatch )] object dispatchReserved)
		{
			// The native id is cast to DOCHOSTUI_DWID, and the native point is copied into a
			// System.Drawing.Point for subscribers.
			ContextMenuEventArgs e = new ContextMenuEventArgs( ( DOCHOSTUI_DWID ) dwID, new System.Drawing.Point( point.x, point.y ), commandTarget, dispatchReserved );
			RaiseContextMenu( e );

			// When a subscriber sets Cancel, S_OK tells the browser the host showed its own menu,
			// so the browser skips its default menu; otherwise S_FALSE lets the default menu
			// appear.
			return ( ( !e.Cancel ) ? S_FALSE : S_OK );
		}

		public virtual int ShowUI(int docHostUIType, IActiveObject activeObject, IOleClientSite commandTarget, IFrame frame, object doc)
		{
			// S_FALSE leaves showing menus and toolbars to the browser.
			return S_FALSE;
		}

		public virtual int TranslateAccelerator(ref NativeMessage message, ref Guid guidCommandGroup, int commandID)
		{
			TranslateAcceleratorEventArgs e = new TranslateAcceleratorEventArgs( message, guidCommandGroup, commandID );
			RaiseTranslateAccelerator( e );

			// The method always returns S_FALSE, so subscribers see each key message but cannot
			// keep the browser from handling it.
			return S_FALSE;
		}

		public virtual int TranslateUrl(int translate, string urlIn, out string urlOut)
		{
			urlOut = null;
			TranslateUrlEventArgs e = new TranslateUrlEventArgs( translate, urlIn );
			RaiseTranslateUrl( e );
			// A URL set by a subscriber replaces the input, and urlOut stays null when none is
			// given. The return value depends only on Cancel, not on whether a URL was supplied.
			if ( e.UrlResult != null )
				urlOut = e.UrlResult;

			return ( ( !e.Cancel ) ? S_FALSE : S_OK );
		}

		public virtual void UpdateUI() 
		{  
		}

		#endregion

		#region IOleClientSite Members

		public virtual void SaveObject()
		{
		}

		public virtual void GetMoniker(int dwAssign, int dwWhichMoniker, out object moniker)
		{
			moniker = null;
		}

		public virtual void GetContainer(out IOleContainer container)
		{
			container = (IOleContainer)(object)this;
		}

		public virtual void ShowObject()
		{
		}

		public virtual void OnShowWindow(int show)
		{
		}

		public virtual void RequestNewObjectLayout()
		{
		}

		#endregion

		#region IOleCommandTarget Members

		public virtual int QueryStatus(ref Guid guidCommandGroup, int noCommands, IntPtr commands, IntPtr commandText) 
		{
			// The host reports no commands, and Exec executes none.
			return S_FALSE;
		}
     
		public virtual int Exec(ref Guid guidCommandGroup, int commandID, int commandOptions, IntPtr input, IntPtr output)
		{
			return S_FALSE;
		}

		#endregion

		#region IDocHostShowUI Members

		public int ShowMessage(IntPtr handle, string text, string caption, int type, string helpFile, int helpContext, out int result)
		{
			// result stays 0 whatever the subscriber does.
			result = 0;

            ShowMessageEventArgs e = new ShowMessageEventArgs(handle, text, caption, type, helpFile, helpContext);
			RaiseShowMessage( e );

			// S_OK tells the browser the host displayed the message, so the browser does not show
			// its own dialog.
			return ( ( !e.Cancel ) ? S_FALSE : S_OK );
		}

		public int ShowHelp(IntPtr handle, string helpFile, int command, string data, NativePoint mouse, out object dispatchObjectHit)
		{
			dispatchObjectHit = null;
			ShowHelpEventArgs e = new ShowHelpEventArgs( handle, helpFile, command, data, mouse );
			RaiseShowHelp( e );

			return ( ( !e.Cancel ) ? S_FALSE : S_OK );
		}

		#endregion
    }

	#endregion
}

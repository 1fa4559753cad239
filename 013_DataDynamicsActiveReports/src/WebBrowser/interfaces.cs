namespace DataDynamics.ActiveReports.WebBrowser
{
	using System;
	using System.Runtime.InteropServices;

	/*
	 * IOleCommandTarget::QueryStatus
	 * IOleCommandTarget::Exec
	 */
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown),
	 Guid("B722BCCB-4E68-101B-A2BC-00AA00404770")]
	internal interface ICommandTarget
	{
		/// <summary>
		/// commands points to noCommands native entries, and commandText may be zero. Both are raw
		/// pointers read by hand.
		/// </summary>
		[PreserveSig]
		int QueryStatus(ref Guid guidCommandGroup, int noCommands, nint commands, nint commandText);

		/// <summary>
		/// input and output are raw VARIANT pointers, and either may be zero.
		/// </summary>
		[PreserveSig]
		int Exec(ref Guid guidCommandGroup, int commandID, int commandOptions, nint input, nint output);
	}

	/*
	 * IDocHostUIHandler
	 */
	[ComVisibleAttribute(true),
	 InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown),
	 Guid("BD3F23C0-D43E-11CF-893B-00AA00BDCE1A")]
	internal interface IDocHostUIHandler
	{
		/// <summary>
		/// PreserveSig lets the code reach the browser. Ok means the host showed or suppressed the
		/// menu; One lets the browser show its default menu.
		/// </summary>
		[PreserveSig]
		int ShowContextMenu(
			[In]
			int dwID,
			[In]
			ref NativePoint point,
			[In, MarshalAs(UnmanagedType.IUnknown)]
			object commandTarget,
			[In, MarshalAs(UnmanagedType.IDispatch)]
			object dispatchReserved);

		/// <summary>
		/// Retrieves the user interface (UI) capabilities of the browser object.
		/// </summary>
		void GetHostInfo(
			ref HostInfo info);

		/// <summary>
		/// Ok means the host displayed its own UI; One lets the browser show its default UI.
		/// </summary>
		[PreserveSig]
		int ShowUI(
			int docHostUIType,
			[MarshalAs(UnmanagedType.Interface)]
			IInPlaceActiveObject activeObject,
			[MarshalAs(UnmanagedType.Interface)]
			ICommandTarget commandTarget,
			[MarshalAs(UnmanagedType.Interface)]
			IInPlaceFrame frame,
			[MarshalAs(UnmanagedType.Interface)]
			object doc);

		void HideUI();

		void UpdateUI();

		/// <summary>
		/// Enables or disables the container's modeless dialog boxes.
		/// </summary>
		/// <param name="enable">True to enable modeless dialog boxes, false to disable them.</param>
		void EnableModeless(bool enable);

		void OnDocWindowActivate(bool activate);

		void OnFrameWindowActivate(bool activate);

		void ResizeBorder(
			ref NativeRect border,
			[MarshalAs(UnmanagedType.Interface)]
			object inPlaceUIWindow,
			int frameWindow);

		/// <summary>
		/// Enables the container to translate a message before it is passed to IOleInPlaceActiveObject::TranslateAccelerator.
		/// </summary>
		[PreserveSig]
		int TranslateAccelerator(
			ref NativeMessage message,
			ref Guid guidCommandGroup,
			int commandID);

		/// <summary>
		/// Gets the registry key from which the browser object's registry information is read.
		/// </summary>
		void GetOptionKeyPath([MarshalAs(UnmanagedType.LPWStr)] out string chKey, int reserved);

		void GetDropTarget([MarshalAs(UnmanagedType.Interface)] IDropTarget dropTarget,
			[MarshalAs(UnmanagedType.Interface)] out IDropTarget alternativeDropTarget);

		void GetExternal([MarshalAs(UnmanagedType.IDispatch)] out object dispatch);

		/// <summary>
		/// Return One with urlOut left null to keep the original URL. Ok means urlOut replaces it.
		/// </summary>
		[PreserveSig]
		int TranslateUrl(int translate, [MarshalAs(UnmanagedType.LPWStr)] string urlIn, [MarshalAs(UnmanagedType.LPWStr)] out string urlOut);

		/// <summary>
		/// Return One with a null dataObjectRet to keep the original data object.
		/// </summary>
		[PreserveSig]
		int FilterDataObject(System.Windows.Forms.IDataObject dataObject, out System.Windows.Forms.IDataObject dataObjectRet);
	}

}

namespace DataDynamics.ActiveReports.WebBrowser
{
	using System;
	using System.Runtime.InteropServices;
	using System.Web;
	using System.Windows.Forms;

	/// <summary>
	/// Only Command01 has an explicit value and each later member is one more, so CommandNN equals
	/// NN (Command52 is 52). Inserting or removing a member renumbers everything after it.
	/// </summary>
	internal enum MenuCommand
	{
		Command01 = 1,
		Command02,
		Command03,
		Command04,
		Command05,
		Command06,
		Command07,
		Command08,
		Command09,
		Command10,
		Command11,
		Command12,
		Command13,
		Command14,
		Command15,
		Command16,
		Command17,
		Command18,
		Command19,
		Command20,
		Command21,
		Command22,
		Command23,
		Command24,
		Command25,
		Command26,
		Command27,
		Command28,
		Command29,
		Command30,
		Command31,
		Command32,
		Command33,
		Command34,
		Command35,
		Command36,
		Command37,
		Command38,
		Command39,
		Command40,
		Command41,
		Command42,
		Command43,
		Command44,
		Command45,
		Command46,
		Command47,
		Command48,
		Command49,
		Command50,
		Command51,
		Command52,
	}

	/// <summary>
	/// Values start at 1, so default(SaveMode), which is 0, matches no member.
	/// </summary>
	internal enum SaveMode
	{
		Primary = 1,
		Secondary = 2,
	}

	/// <summary>
	/// With InterfaceIsIUnknown the declaration order of the methods fixes their vtable slots.
	/// Reordering or removing one makes native code call the wrong method.
	/// </summary>
	[Guid("B722BCC6-4E68-101B-A2BC-00AA00404770"),
	 InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDocumentView
	{
		void SetInPlaceSite(
			IInPlaceSite inPlaceSite);

		[return : MarshalAs(UnmanagedType.Interface)]
		IInPlaceSite GetInPlaceSite();

		[return : MarshalAs(UnmanagedType.Interface)]
		object GetDocument();

		void SetRect(
			[In]
			NativeRect prcView);

		void GetRect(
			[Out]
			NativeRect prcView);

		void SetRectComplex(
			[In]
			NativeRect prcView,
			[In]
			NativeRect prcHScroll,
			[In]
			NativeRect prcVScroll,
			[In]
			NativeRect prcSizeBox);

		void Show(bool show);

		void UIActivate(
			bool uiActivate);

		void Open();

		void CloseView(
			[In, MarshalAs(UnmanagedType.U4)]
			int dwReserved);

		void SaveViewState(
			IComStream stream);

		void ApplyViewState(
			IComStream stream);

		void Clone(
			IInPlaceSite inPlaceSiteNew,
			[Out, MarshalAs(UnmanagedType.LPArray)]
			IDocumentView[] ppViewNew);
	}

	[Guid("00000117-0000-0000-C000-000000000046"),
	 InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IInPlaceActiveObject
	{
		/// <summary>
		/// Retrieves the window handle used when the object is acting as the front end for in-place activated objects.
		/// </summary>
		/// <param name="handle">The handle for this window.</param>
		void GetWindow(out nint handle);

		/// <summary>
		/// Enters and leaves context-sensitive help mode.
		/// </summary>
		/// <param name="enterMode">TRUE to enter context-sensitive help mode, or FALSE to exit the mode.</param>
		void ContextSensitiveHelp(bool enterMode);

		[PreserveSig]
		int TranslateAccelerator(NativeMessage message);

		/// <summary>
		/// Notifies the container that its top-level window is being activated or deactivated.
		/// This method is called in special cases where the frame window is activated independently and the in-place object is UIActive.
		/// </summary>
		/// <param name="activate">TRUE if activation is occurring; FALSE if deactivation is occurring.</param>
		void OnFrameWindowActivate(bool activate);

		void OnDocWindowActivate(bool activate);

		/// <summary>
		/// Each bool here marshals by default as a 4-byte Win32 BOOL, where any nonzero value means
		/// true.
		/// </summary>
		void ResizeBorder(
			NativeRect border,
			object inPlaceUIWindow,
			bool frameWindow);

		void EnableModeless(
			bool enable);
	};

	/// <summary>
	/// ComVisible lets a managed class that implements this interface be handed to native code as
	/// the frame.
	/// </summary>
	[Guid("00000116-0000-0000-C000-000000000046"),
	 InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown), ComVisibleAttribute(true)]
	internal interface IInPlaceFrame
	{
		/// <summary>
		/// Retrieves a handle to one of the windows participating in in-place activation(frame, document, parent, or in-place object window).
		/// </summary>
		nint GetWindow();

		/// <summary>
		/// Enters and leaves context-sensitive Help mode.
		/// </summary>
		/// <param name="enterMode">TRUE to enter and FALSE to exit context-sensitive Help mode.</param>
		void ContextSensitiveHelp(bool enterMode);

		/// <summary>
		/// Returns the space available for the object's toolbars and status bar that is, the position of the object site in the window that is the parent of the object site.
		/// </summary>
		/// <param name="lprectBorder">A pointer to an RECT structure to receive the available space.</param>
		void GetBorder(
			[Out]
			NativeRect lprectBorder);

		void RequestBorderSpace(
			[In]
			NativeRect pborderwidths);

		void SetBorderSpace(
			[In]
			NativeRect pborderwidths);

		void SetActiveObject(
			[In, MarshalAs(UnmanagedType.Interface)]
			IInPlaceActiveObject pActiveObject,
			[In, MarshalAs(UnmanagedType.LPWStr)]
			string pszObjName);

		void InsertMenus(
			[In]
			nint hmenuShared,
			[In, Out]
			tagOleMenuGroupWidths lpMenuWidths);

		void SetMenu(
			[In]
			nint hmenuShared,
			[In]
			nint holemenu,
			[In]
			nint hwndActiveObject);

		void RemoveMenus(
			[In]
			nint hmenuShared);

		void SetStatusText(
			[In, MarshalAs(UnmanagedType.LPWStr)]
			string pszStatusText);

		/// <summary>
		/// Unlike the bool-based members, fEnable arrives as a raw int, so any nonzero value
		/// enables.
		/// </summary>
		void EnableModeless(
			[In, MarshalAs(UnmanagedType.I4)]
			int fEnable);

		/// <summary>
		/// PreserveSig hands the HRESULT back unchanged. Ok (0) means the keystroke was translated
		/// and One (1) means it was not. wID is marshalled as 16 bits.
		/// </summary>
		[PreserveSig]
		[return : MarshalAs(UnmanagedType.I4)]
		int TranslateAccelerator(
			[In, MarshalAs(UnmanagedType.LPStruct)]
			NativeMessage lpmsg,
			[In, MarshalAs(UnmanagedType.U2)]
			short wID);
	}
}

/*
 * Declares the COM interfaces through which an embedded object and its hosting site talk: the
 * client site, the in-place site and the drop target. Each is IUnknown-based, so member order must
 * follow the native vtable. Members without PreserveSig turn a failing HRESULT into an exception.
 */
namespace DataDynamics.ActiveReports.WebBrowser
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	/*
	 * IOleClientSite
	 */
	[ComImport, Guid("00000118-0000-0000-C000-000000000046"),
	 InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IClientSite
	{
		void SaveObject();

		void GetMoniker(
			int assign,
			int whichMoniker,
			out object ppmk);

		void GetContainer(
			out IOleContainer container);

		void ShowObject();

		void OnShowWindow(
			int show);

		void RequestNewObjectLayout();
	}

	/*
	 * IOleInPlaceSite
	 */
	[Guid("00000119-0000-0000-C000-000000000046"),
	 InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown), ComVisibleAttribute(true)]
	internal interface IInPlaceSite
	{
		/// <summary>
		/// Retrieves a window handle to one of the windows participating in in-place activation(frame, document, parent, or in-place object window).
		/// </summary>
		/// <returns>Handle to client window.</returns>
		nint GetWindow();

		/// <summary>
		/// Enters and leaves context-sensitive help mode.
		/// </summary>
		void ContextSensitiveHelp(
			[In, MarshalAs(UnmanagedType.I4)]
			int fEnterMode);

		/// <summary>
		/// CanInPlaceActivate, Scroll and OnPosRectChange keep PreserveSig, so an implementation
		/// returns its HRESULT as an int. This lets a non-zero success code reach the caller
		/// without an exception.
		/// </summary>
		[PreserveSig]
		[return : MarshalAs(UnmanagedType.I4)]
		int CanInPlaceActivate();

		void OnInPlaceActivate();

		void OnUIActivate();

		/// <summary>
		/// The caller receives the frame and document through the out parameters. The two
		/// rectangles are NativeRect values marked [Out], and FrameInfo is marked to travel both
		/// ways.
		/// </summary>
		void GetWindowContext(out IInPlaceFrame ppFrame,
			out object ppDoc,
			[Out]
			NativeRect lprcPosRect,
			[Out]
			NativeRect lprcClipRect,
			[In, Out]
			FrameInfo lpFrameInfo);

		[PreserveSig]
		[return : MarshalAs(UnmanagedType.I4)]
		int Scroll(
			[In, MarshalAs(UnmanagedType.U8)]
			long scrollExtent);

		void OnUIDeactivate(
			[In, MarshalAs(UnmanagedType.I4)]
			int fUndoable);

		void OnInPlaceDeactivate();

		void DiscardUndoState();

		void DeactivateAndUndo();

		[PreserveSig]
		[return : MarshalAs(UnmanagedType.I4)]
		int OnPosRectChange(
			[In]
			NativeRect lprcPosRect);
	}

	[ComImport, Guid("00000122-0000-0000-C000-000000000046"),
	InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDropTarget
	{
			/// <summary>
			/// The drag point travels as one 64-bit value (U8) rather than as a NativePoint, and
			/// pdwEffect is both read and written.
			/// </summary>
			[PreserveSig]
			int OleDragEnter(
				[In,MarshalAs(UnmanagedType.Interface)] 
				object pDataObj, 
				[In,MarshalAs(UnmanagedType.U4)]
				int grfKeyState, 
				[In,MarshalAs(UnmanagedType.U8)]
				long pt, 
				[In,Out] ref int pdwEffect);

			[PreserveSig]
			int OleDragOver(
				[In,MarshalAs(UnmanagedType.U4)]
				int grfKeyState, 
				[In,MarshalAs(UnmanagedType.U8)]
				long pt, 
				[In,Out] ref int pdwEffect);

			[PreserveSig]
			int OleDragLeave();

			[PreserveSig]
			int OleDrop(
				[In,MarshalAs(UnmanagedType.Interface)] object pDataObj, 
				[In,MarshalAs(UnmanagedType.U4)] int grfKeyState, 
				[In,MarshalAs(UnmanagedType.U8)] long pt, 
				[In,Out] ref int pdwEffect);
	}
}

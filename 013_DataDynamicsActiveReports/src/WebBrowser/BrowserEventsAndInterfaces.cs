/*
 * Declares the event delegate types and the COM interop interfaces through which the browser host
 * and the native browser objects call each other. Interfaces marked ComImport describe existing
 * native interfaces, while IHostShowUI, IBrowserShell and IComStream carry only a Guid and can be
 * exposed from managed classes. For IUnknown-based interfaces the runtime reaches members by
 * position, so declaration order must match the native vtable.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace DataDynamics.ActiveReports.WebBrowser
{
	using System.Security;

	/// <summary>
	/// Each delegate pairs a sender with its own EventArgs type, so each event carries typed data.
	/// </summary>
	internal delegate void PrintEventHandler(object o, PrintEventArgs e);
	internal delegate void ContextEventHandler(object sender, ContextEventArgs e);
	internal delegate void MessageEventHandler(object sender, MessageEventArgs e);
	internal delegate void FocusEventHandler(object sender, FocusEventArgs e);
	internal delegate void HelpEventHandler(object sender, HelpEventArgs e);
	internal delegate void DownloadEventHandler(object sender, DownloadEventArgs e);
	internal delegate void StatusEventHandler(object s, StatusEventArgs e);
	internal delegate void DocumentEventHandler(object sender, DocumentEventArgs e);
	internal delegate void ShellEventHandler(object sender, ShellEventArgs e);
	internal delegate void TitleEventHandler(object sender, TitleEventArgs e);
	internal delegate void NavigationEventHandler2(object sender, NavigationEventArgs e);
	internal delegate void ResultEventHandler(object sender, ResultEventArgs e);

	internal delegate void CommandEventHandler(object s, CommandEventArgs e);
	internal delegate void ChannelEventHandler(object s, ChannelEventArgs e);
	internal delegate void FilterEventHandler(object s, FilterEventArgs e);
	internal delegate void ShowEventHandler(object s, ShowEventArgs e);
	internal delegate void LoadEventHandler(object s, LoadEventArgs e);
	internal delegate void ClosingEventHandler(object s, ClosingEventArgs e);
	internal delegate void BeforeNavigateEventHandler(object s, BeforeNavigateEventArgs e);
	internal delegate void ViewEventHandler(object o, ViewEventArgs e);
	internal delegate void ScriptEventHandler(object o, ScriptEventArgs e);
	internal delegate void ProgressEventHandler(object o, ProgressEventArgs e);
	internal delegate void PageEventHandler(object o, PageEventArgs e);

	/// <summary>
	/// Next, Skip and Reset use PreserveSig, so their HRESULT comes back as the int return value
	/// and a non-zero success code reaches the caller without an exception. Clone does not, so a
	/// failing HRESULT from it is thrown.
	/// </summary>
	[ComImport, Guid("00000100-0000-0000-C000-000000000046"),
	 InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IVariantEnumerator
	{
		/// <summary>
		/// celt is how many items are requested; the native side fills rgVar and writes the number
		/// it actually returned to pCeltFetched.
		/// </summary>
		[PreserveSig]
		int Next(
			int celt,
			ref object[] rgVar,
			ref int pCeltFetched);

		[PreserveSig]
		int Skip(
			int celt);

		[PreserveSig]
		int Reset();

		IVariantEnumerator Clone();
	}

	/// <summary>
	/// Both methods return their HRESULT directly, and the answer itself travels in the out
	/// parameter: result for ShowMessage, dispatchObjectHit for ShowHelp.
	/// </summary>
	[Guid("C4D244B0-D43E-11CF-893B-00AA00BDCE1A"),
	 InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IHostShowUI
	{
		[PreserveSig]
		int ShowMessage(
			nint handle,
			string text,
			string caption,
			int type,
			string helpFile,
			int helpContext,
			out int result);

		/// <summary>
		/// mouse is passed by value as the two ints of NativePoint.
		/// </summary>
		[PreserveSig]
		int ShowHelp(
			nint handle,
			string helpFile,
			int command,
			string data,
			NativePoint mouse,
			out object dispatchObjectHit);
	}

	/// <summary>
	/// Being IDispatch-based, members are reached through their DispId numbers rather than their
	/// position, so the out-of-order declarations work, but each DispId must stay as written.
	/// </summary>
	[ComVisibleAttribute(true),
	 InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch),
	 Guid("729FE2F8-1EA8-11d1-8F85-00C04FC2FBE1")]
	internal interface IBrowserShell
	{
		[DispId(5)]
		void AddChannel(
			string url);

		[DispId(6)]
		void AddDesktopComponent(
			string url,
			string type,
			int left,
			int top,
			int width,
			int height);

		[DispId(4)]
		void AddFavorite(
			string url,
			string title);

		[DispId(12)]
		void AutoCompleteAttach(
			ref object reserved);

		[DispId(10)]
		void AutoCompleteSaveForm(
			object form);

		[DispId(11)]
		void AutoScan(
			string search,
			string failureUrl,
			string pvarTargetFrame);

		[DispId(9)]
		void ImportExportFavorites(
			bool import,
			string importExportPath);

		[DispId(7)]
		bool IsSubscribed(
			string url);

		[DispId(8)]
		void NavigateAndFind(
			string url,
			string query,
			string targetFrame);

		[DispId(3)]
		void RefreshOfflineDesktop();

		[DispId(1)]
		void ResetFirstBootMode();

		[DispId(2)]
		void ResetSafeMode();

		[DispId(13)]
		object ShowBrowserUI(
			string name,
			object pvarIn);
	}

	/// <summary>
	/// IsDirty alone keeps its HRESULT as an int, so a success code other than zero, such as
	/// StatusCodes.One, reaches the caller without an exception. The other members throw on
	/// failure.
	/// </summary>
	[ComImport, Guid("7FD52380-4E07-101B-AE2D-08002B2EC713"), ComVisibleAttribute(true),
	 InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IPersistStreamInit
	{
		void GetClassID(
			[In, Out]
			ref Guid classID);

		[PreserveSig]
		int IsDirty();

		void Load(
			[In, MarshalAs(UnmanagedType.Interface)]
			System.Runtime.InteropServices.UCOMIStream stream);

		void Save(
			[In, MarshalAs(UnmanagedType.Interface)]
			System.Runtime.InteropServices.UCOMIStream stream,
			bool clearDirty);

		void GetSizeMax(
			[Out]
			out long size);

		void InitNew();
	}

	/// <summary>
	/// Both members marshal the returned text from a native wide-character string (LPWStr) into a
	/// managed string.
	/// </summary>
	[ComImport, Guid("7EBFDD87-AD18-11d3-A4C5-00C04F72D6B8"),
	 InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IPageInfo
	{
		int GetTitle([MarshalAs(UnmanagedType.LPWStr)] out string title);

		int GetURL([MarshalAs(UnmanagedType.LPWStr)] out string url);
	}

	/// <summary>
	/// Method order must follow the native stream vtable. Read and Write move len bytes between the
	/// raw buffer and the stream and return the HRESULT directly. Read stores the count it read at
	/// pcbRead, and Write the count it wrote at pcbWritten, when that pointer is not null.
	/// </summary>
	[Guid("0000000C-0000-0000-C000-000000000046"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IComStream
	{
		[PreserveSig]
		int Read([In] nint buf, int len, nint pcbRead);

		[PreserveSig]
		int Write([In] nint buf, int len, nint pcbWritten);

		/// <summary>
		/// Unlike Read and Write, this and the following members lack PreserveSig. A failing
		/// HRESULT is raised as an exception, and any declared return value is taken from the
		/// native method's trailing out parameter.
		/// </summary>
		[return : MarshalAs(UnmanagedType.I8)]
		long Seek([In, MarshalAs(UnmanagedType.I8)] long dlibMove,
			int dwOrigin);

		void SetSize([In, MarshalAs(UnmanagedType.I8)] long libNewSize);

		[return : MarshalAs(UnmanagedType.I8)]
		long CopyTo([In, MarshalAs(UnmanagedType.Interface)] IComStream stream,
			[In, MarshalAs(UnmanagedType.I8)] long cb,
			[Out, MarshalAs(UnmanagedType.LPArray)] long[] pcbRead);

		void Commit(int grfCommitFlags);

		void Revert();

		void LockRegion([In, MarshalAs(UnmanagedType.I8)]
			long libOffset,
			[In, MarshalAs(UnmanagedType.I8)] long cb,
			[In, MarshalAs(UnmanagedType.I4)] int dwLockType);

		void UnlockRegion([In, MarshalAs(UnmanagedType.I8)]
			long libOffset,
			[In, MarshalAs(UnmanagedType.I8)] long cb, [In, MarshalAs(UnmanagedType.I4)] int dwLockType);

		void Stat([Out] object pstatstg, int grfStatFlag);

		[return : MarshalAs(UnmanagedType.Interface)]
		IComStream Clone();
	}

	/// <summary>
	/// Hands the native object an IDocHostUIHandler implementation.
	/// </summary>
	[ComImport, Guid("3050f3f0-98b5-11cf-bb82-00aa00bdce0b"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IUIHandlerHost
	{
		[PreserveSig]
		void SetUIHandler(IDocHostUIHandler uiHandler);
	}
}

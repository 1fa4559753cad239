/*
 * Declares two COM interfaces for talking to a hosting environment. IOleCommandTarget follows the
 * OLE command-target contract, with QueryStatus to ask about commands and Exec to run them.
 * IPackageService lets a designer register and remove its IDesignerHost, add project references,
 * trigger builds, write errors to an output window and run named commands.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Collections;
using System.IO.IsolatedStorage;
using System.Runtime.InteropServices;
using Microsoft.Win32;
namespace DataDynamics.ActiveReports.Design
{
	[ComImport]
	[Guid("B722BCCB-4E68-101B-A2BC-00AA00404770")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IOleCommandTarget
	{
		/// <summary>
		/// With PreserveSig the HRESULT comes back as a plain int instead of being turned into an
		/// exception, so callers must check the returned code themselves.
		/// </summary>
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.I4)]
		int QueryStatus(ref Guid pguidCmdGroup, int cCmds, [In, Out] tagOLECMD prgCmds, [In, Out] IntPtr pCmdText);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.I4)]
		int Exec(ref Guid pguidCmdGroup, int nCmdID, int nCmdexecopt, [In, MarshalAs(UnmanagedType.LPArray)] object[] pvaIn, IntPtr pvaOut);
	}

	[ComImport]
	[Guid("0F069906-75AB-49b0-9B66-44FF4BFA357C")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IPackageService
	{
		void AddHost(IDesignerHost host);
		void RemoveHost(IDesignerHost host);
		void UpdateCommandUI(bool immediateUpdate);
		string Version { get; }
		/// <summary>
		/// The two AddReference overloads take either a loaded Type or a name paired with an
		/// assembly name.
		/// </summary>
		void AddReference(IDesignerHost host, Type type);
		void AddReference(IDesignerHost host, string name, string assemblyName);
		void AddWebReference(IDesignerHost host, string name, string assemblyName);
		bool IsWebProject(IDesignerHost host);
		void BuildProject();
		void OutputWindow(ArrayList errors);
		void ExecuteCommand(string command);
		void RefreshExplorer();
	}
}

/*
 * Declares two internal bit-flag enumerations. Their members are distinct powers of two, so
 * several can be combined into one value with bitwise OR and tested individually with AND.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Resources;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using DataDynamics.ActiveReports.Package.ComponentModel.Design;

namespace DataDynamics.ActiveReports.Package
{
	/// <summary>
	/// For example, ToolboxItems | AddStdPreviewer gives 0x05 and leaves bit 0x02 clear.
	/// </summary>
	[Flags]
	internal enum PackageResetFlags
	{
		ToolboxItems = 0x01,
		ToolboxSetup = 0x02,
		AddStdPreviewer = 0x04
	}

	[Flags]
	internal enum ToolboxItemInfoFlags
	{
		DELETEBITMAP = 0x01,
		DONTPERSIST = 0x02,
		CANTREMOVE = 0x04,
		IMAGEINDEX = 0x08
	}
}

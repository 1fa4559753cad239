/*
 * Declares the plain structs and enums passed across COM calls: a rectangle, host information,
 * feature bits, a double-click choice and a window message.
 */
namespace DataDynamics.ActiveReports.WebBrowser
{
	using System;
	using System.Runtime.InteropServices;
	using System.Drawing;

	/// <summary>
	/// Four sequential ints give the same layout as a native RECT. CharSet has no effect because
	/// there are no string fields.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal struct NativeRect
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}

	internal struct HostInfo
	{
		public int Size;

		public FeatureFlags Flags;
		public DoubleClickAction DoubleClick;
		public string HostCss;
		public string HostNamespace;
	}

	internal enum FeatureFlags
	{
		Option01 = 0x1,
		Option02 = 0x2,
		Option03 = 0x4,
		Option04 = 0x8,
		Option05 = 0x10,
		Option06 = 0x20,
		Option07 = 0x40,
		Option08 = 0x80,
		Option09 = 0x100,
		Option10 = 0x200,
		Option11 = 0x400,
		Option12 = 0x800,
		Option13 = 0x1000,
		Option14 = 0x2000,
		Option15 = 0x4000,
		/// <summary>
		/// The sequence skips 0x8000, so Option16 is 0x10000 rather than the next bit after
		/// Option15.
		/// </summary>
		Option16 = 0x10000,
		Option17 = 0x20000,
		Option18 = 0x40000,
		Option19 = 0x80000,
		Option20 = 0x100000,
		Option21 = 0x200000,
		Option22 = 0x400000
	}

	internal enum DoubleClickAction
	{
		DoubleClickDefault,
		DoubleClickShowProperties,
		DoubleClickShowCode
	}

	[ComVisibleAttribute(false)]
	internal struct NativeMessage
	{
		public nint Hwnd;
		public int MessageId;
		public nint WParam;
		public nint LParam;
		public int Time;
		public NativePoint Point;
	}
}

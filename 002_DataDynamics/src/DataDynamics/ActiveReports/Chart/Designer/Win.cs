/*
 * Declares Win32 window message numbers and user32 imports for sending messages and for obtaining
 * or releasing a window device context; the private constructor keeps the class from being
 * instantiated.
 */
using System;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	/// <summary>
	/// Win32 API Wrapper
	/// </summary>
	internal class Win
	{
		public const int WM_NCPAINT 	= 0x0085;
		public const int WM_ERASEBKGND  = 0x0014;
		public const int WM_PAINT       = 0x000F;
		public const int WM_PRINTCLIENT = 0x0318;
		public const int WM_MOUSEMOVE   = 0x0200;
		public const int WM_MOUSELEAVE  = 0x02A3;

		/// <summary>
		/// Binds to the ANSI entry point SendMessageA.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="SendMessageA")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, object lParam);

		/// <summary>
		/// The returned DC covers the whole window, including the non-client area, and each one
		/// must be handed back with ReleaseDC.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		private Win()
		{
		}
	}
}

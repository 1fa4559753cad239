/*
 * Declares the user32 clipboard functions for open, empty, set data and close through platform
 * invoke. The private constructor keeps the class from being instantiated, so only its static
 * externs are used.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.Chart.Exchange
{
	internal sealed class ClipboardNative
	{
		[DllImport("user32.dll")]
		public static extern bool OpenClipboard(IntPtr h);
		[DllImport("user32.dll")]
		public static extern bool EmptyClipboard();
		[DllImport("user32.dll")]
		public static extern bool SetClipboardData(int type, IntPtr h);
		[DllImport("user32.dll")]
		public static extern bool CloseClipboard();

		private ClipboardNative()
		{
			
		}
	}
}

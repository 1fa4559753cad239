/*
 * Imports two user32 functions that read and set the window holding keyboard focus.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// The NativeMethods Class - few useful static functions.
    /// </summary>
    internal class NativeMethods
    {
        /// <summary>
        /// SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on each call.
        /// </summary>
        [SuppressUnmanagedCodeSecurity()]
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr GetFocus();
        [SuppressUnmanagedCodeSecurity()]
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetFocus(IntPtr hWnd);
    }
}

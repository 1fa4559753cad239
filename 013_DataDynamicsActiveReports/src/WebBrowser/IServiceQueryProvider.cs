/*
 * Declares the COM IServiceProvider interface, matched by its GUID, for calling QueryService on
 * native objects.
 */
using System;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.WebBrowser {
    /// <summary>
    /// IServiceProvider interface
    /// </summary>
    [ComImport, Guid("6d5140c1-7436-11ce-8034-00aa006009fa")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IServiceQueryProvider {
        /// <summary>
        /// Failures come back as the returned HRESULT, not as exceptions.
        /// </summary>
        [PreserveSig]
        int QueryService(ref Guid guidService, ref Guid riid, [MarshalAs(UnmanagedType.Interface)] ref Object pObject);
    }
}

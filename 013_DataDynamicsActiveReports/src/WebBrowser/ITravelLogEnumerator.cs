/*
 * Declares the COM IEnumTravelLogEntry enumerator, matched by its GUID, for stepping through
 * travel log entries from managed code.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace DataDynamics.ActiveReports.WebBrowser {
    /// <summary>
    /// IEnumTravelLogEntry interface
    /// </summary>
    [ComImport]
    [Guid("7EBFDD85-AD18-11d3-A4C5-00C04F72D6B8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface ITravelLogEnumerator {
        /// <summary>
        /// Every method returns the raw HRESULT, and Next reports in pCeltFetched how many entries
        /// it produced.
        /// </summary>
        [PreserveSig]
        int Next(int celt,[MarshalAs(UnmanagedType.Interface)] out ITravelLogEntry travelLogEntry, out int pCeltFetched);
        [PreserveSig]
        int Skip(int celt);
        [PreserveSig]
        int Reset();
        [PreserveSig]
        int Clone([MarshalAs(UnmanagedType.Interface)] out ITravelLogEnumerator travelLogEntry);
    }
}

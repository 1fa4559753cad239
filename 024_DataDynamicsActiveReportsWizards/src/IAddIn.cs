/*
 * Contracts between the wizard task pane and its plug-ins: AddInItem finds and runs an IAddIn, the
 * pane is passed to Run as IPlugInHost, and IARTaskPane hands the pane its IDE object.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
namespace DataDynamics.ActiveReports.Wizards
{
    [ComVisible(false)]
    public interface IAddIn
    {
        ActiveReport[] Run(IPlugInHost host);
        string Name { get; }
        string Description { get; }
        System.Drawing.Icon Icon { get; }
    }

    [Guid("8100E59A-DE70-4b9c-9B87-83DB33C6E6EF")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IARTaskPane
    {
        void SetDTE(object dte);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPlugInHost
    {
        object NewReport(string ReportName);
        object CurrentReport();
    }


}

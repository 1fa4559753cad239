/*
 * A COM-visible dual interface through which a report explorer is given a designer object and can
 * hand it back.
 */
using System;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.Design.Internal
{
	[Guid("6D2A2A08-14F1-49f0-A6C1-3C1AF81B33B8")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IReportExplorer
	{
        void SetDesigner(object designer);

        object GetDesigner();
    }
}

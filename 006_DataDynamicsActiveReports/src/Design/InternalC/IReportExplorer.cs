/*
 * Declares the explorer event delegate and a dual COM interface for attaching a designer to the
 * report explorer.
 */
using System;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.Design.InternalC
{
	internal delegate void ExplorerEventHandler(object sender, ExplorerEventArgs e);

	[Guid("6D2A2A08-14F1-49f0-A6C1-3C1AF81B33B8")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IReportExplorer
	{
		/// <summary>
		/// The designer is passed and returned as object, so callers must cast it to the expected
		/// type.
		/// </summary>
		void SetDesigner(object designer);
		object GetDesigner();
	}
}

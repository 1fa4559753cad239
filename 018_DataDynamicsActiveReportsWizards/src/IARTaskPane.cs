/*
 * COM dual interface through which the host hands its IDE automation object to the pane.
 */
using System;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.Wizards
{
	[Guid("8100e59a-de70-4b9c-9b87-83db33c6e6ef")] 
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IARTaskPane
	{
		void SetDTE(Object dte);
	}
}

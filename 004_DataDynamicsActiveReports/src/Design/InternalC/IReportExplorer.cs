/*
 * Dual COM interface for handing a designer to an explorer as a plain object and reading it back.
 */
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.Design.InternalC
{

	/// <summary>
	/// IReportExplorer Interface
	/// </summary>
	[Guid("6D2A2A08-14F1-49f0-A6C1-3C1AF81B33B8")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IReportExplorer
	{
		void SetDesigner(object designer);
		object GetDesigner();
	}
}

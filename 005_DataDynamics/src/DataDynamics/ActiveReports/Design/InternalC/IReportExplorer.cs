/*
 * Declares a dual COM interface that stores a designer and returns it as an untyped object.
 */
namespace DataDynamics.ActiveReports.Design.InternalC
{
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual), System.Runtime.InteropServices.GuidAttribute("6D2A2A08-14F1-49f0-A6C1-3C1AF81B33B8")]
	public interface IReportExplorer
	{
		void SetDesigner(object designer);
		object GetDesigner();
	}
}

/*
 * Declares a dispatch-only COM event interface whose thirteen members carry fixed DispIds one to
 * thirteen.
 */
namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// InterfaceIsIDispatch means late-bound callers resolve each method by its DispId, so neither
	/// the numbers nor the Guid may change without breaking existing clients.
	/// </summary>
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch), System.Runtime.InteropServices.GuidAttribute("BED84F6F-EBE7-4975-9FC8-EE6C0D090FFB")]
	public interface ARNETDesignerEvents 
	{		
		[System.Runtime.InteropServices.DispId(1)]
		void SelectionChanged();
		[System.Runtime.InteropServices.DispId(2)]
		void ComponentChanged(object component, string propertyName);
		/// <summary>
		/// The ref parameter lets the handler write a bool back to whoever raised the event.
		/// </summary>
		[System.Runtime.InteropServices.DispId(3)]
		void SetToolboxCursor(ref bool bUpdated);
		[System.Runtime.InteropServices.DispId(4)]
		void ResetToolbox();
		[System.Runtime.InteropServices.DispId(5)]
		void UpdateReportCodeModel(int operation, string objectName, string eventName, string methodName);
		[System.Runtime.InteropServices.DispId(6)]
		void ReportChanged(bool bDirty);
		[System.Runtime.InteropServices.DispId(7)]
		void UpdateToolbars(bool bSync);
		[System.Runtime.InteropServices.DispId(8)]
		void CodeDomDirty(bool bDirty);	
		[System.Runtime.InteropServices.DispId(9)]
		void NotifyFocus();
		[System.Runtime.InteropServices.DispId(10)]
		void LockBrowser(bool bLock);
		[System.Runtime.InteropServices.DispId(11)]
		void VSContextMenu(int id, int x, int y);
		[System.Runtime.InteropServices.DispId(12)]
		void VSAddRF(string name);
		/// <summary>
		/// loc is passed by ref, so the handler returns a location string through it.
		/// </summary>
		[System.Runtime.InteropServices.DispId(13)]
		void VSReferenceLookup(string name, string version, string key, ref string loc);
	}
}

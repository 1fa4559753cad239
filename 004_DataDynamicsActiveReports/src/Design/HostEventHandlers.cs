/*
 * Delegate signatures through which the designer notifies its host about reference lookups,
 * toolbars, code model edits, dirty state and toolbox cursor changes, plus integer codes for code
 * navigation.
 */
using System;

namespace DataDynamics.ActiveReports.Design
{ 
	/// <summary>
	/// loc is by ref so a handler can hand back the resolved location.
	/// </summary>
	internal delegate void ReferenceResolveHandler(String name,String version,String key,ref String loc);

	internal delegate void NotifyHandler();

	internal delegate void UpdateToolbarsHandler
		(bool bSync);

	internal delegate void CodeModelChangeHandler
		(int operation,string objectName,string eventName,string methodName);

	/// <summary>
	/// The operations a code navigation hands the host (Designer.OnSyncCode passes 3, sync code).
	/// </summary>
	internal sealed class CodeNavigationType
	{
		internal const int Event = 0;
		internal const int ViewCode = 1;
	}

	internal delegate void ReportDirtyHandler(bool bDirty);

	internal delegate void ToolboxCursorHandler(ref bool bUpdated);

	internal delegate void ResetToolboxHandler();
}

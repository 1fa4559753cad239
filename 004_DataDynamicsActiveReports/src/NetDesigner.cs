/*
 * COM surface of the designer. ARNETDesignerEvents is a dispatch-only source interface whose
 * members match the host delegates in HostEventHandlers, such as SetToolboxCursor and
 * VSReferenceLookup. IARNETDesigner is a dual interface that clients call to load and save
 * reports, query and run designer actions, and manage selection, fonts, undo and redo, and the
 * toolbox.
 */
using System;
using System.Runtime.InteropServices;
using DataDynamics.ActiveReports.Design;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Dispatch-only, so clients bind by these DispIds. The numbers and the Guid are part of the
	/// contract, and renumbering breaks existing sinks.
	/// </summary>
	[
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	Guid("BED84F6F-EBE7-4975-9FC8-EE6C0D090FFB")
	]
	public interface ARNETDesignerEvents
	{
		[DispId(1)]
		void SelectionChanged();
		
		[DispId(2)]
		void ComponentChanged(object component,string propertyName);

		[DispId(3)]
		void SetToolboxCursor(ref bool bUpdated);

		[DispId(4)]
		void ResetToolbox();

		[DispId(5)]
		void UpdateReportCodeModel(int operation,string objectName,string eventName,string methodName);

		[DispId(6)]
		void ReportChanged(bool bDirty);

		[DispId(7)]
		void UpdateToolbars(bool bSync);

		[DispId(8)]
		void CodeDomDirty(bool bDirty);

		[DispId(9)]
		void NotifyFocus(); 

		[DispId(10)]
		void LockBrowser(bool bLock);

		[DispId(11)]
		void VSContextMenu(int id,int x, int y);
		
		[DispId(12)]
		void VSAddRF(String name);

		/// <summary>
		/// loc is by ref, as in ReferenceResolveHandler, so the sink can return the location.
		/// </summary>
		[DispId(13)]
		void VSReferenceLookup(String name, String version, String key, ref String loc);
	}

	/// <summary>
	/// Dual, so clients may call through the vtable, whose slots follow member order; inserting or
	/// reordering members shifts every later slot.
	/// </summary>
	[
	InterfaceType(ComInterfaceType.InterfaceIsDual), 
	Guid("A165881E-DC04-44e9-9BE6-8617897E1273")
	]
	public interface IARNETDesigner
	{
		object[] GetSelection();
		object[] GetAllObjects();
		void SetToolBoxItem(string item);
		void SetHost(object provider);
		void LoadReport(string fileName);
		void SaveReport(string fileName,string codeFile);
		void VsSelectObject(object obj);
		object[] GetSections();
		object[] CodeModelEvent(object obj,int operation,string currentCode,string sectionName,string eventName,string methodName,int leadTabCount,string resourceHint);
		bool QueryActionEnabled(DesignerAction action);
		bool QueryActionChecked(DesignerAction action);
		void ExecuteAction(DesignerAction action);
		bool CanDropObject(object obj);
		string GetSelFontSize();
		void SetSelFontSize(string val);
		string GetSelFontName();
		void SetSelFontName(string val);
		string GetSelClassName();
		void SetSelClassName(string val);
		string[] GetClassNames();
		string[] GetUndoItems();
		void UndoTo(int index);
		string[] GetRedoItems();
		void RedoTo(int index);
		void Shutdown();
		void ToolBoxDblClick(string item);
		object GetDotNetToolBoxInfo(object dataObject,out string uniqueName);
		void SetToolBoxItemType(object sysType);
	}

}

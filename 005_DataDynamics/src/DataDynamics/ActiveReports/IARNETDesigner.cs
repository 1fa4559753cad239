/*
 * Declares the dual COM interface a host uses to drive the report designer. Through it the host
 * can query selections and objects, load and save reports, and run or query DesignerAction
 * commands. It also covers reading and setting the font and class name of the selection, walking
 * the undo and redo lists, and handling toolbox items. Because the interface is dual, its vtable
 * follows member order, so members must not be reordered or inserted mid-list.
 */
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports
{
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual), System.Runtime.InteropServices.GuidAttribute("A165881E-DC04-44e9-9BE6-8617897E1273")]
	public interface IARNETDesigner 
	{
		object[] GetSelection();	
		object[] GetAllObjects();
		void SetToolBoxItem(string item);
		void SetHost( object provider );	
		void LoadReport(string fileName);
		void SaveReport(string fileName, string codeFile);	
		void VsSelectObject(object obj);
		object[] GetSections();

		/// <summary>
		/// The explicit BStr marshalling fixes how resourceHint crosses the COM boundary.
		/// </summary>
		object[] CodeModelEvent(object obj, int operation, string currentCode, string sectionName, string eventName, string methodName, 
			int leadTabCount, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string resourceHint);
		bool QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction action);
		bool QueryActionChecked(DataDynamics.ActiveReports.Design.DesignerAction action);
		void ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction action);
		bool CanDropObject(object obj);
		string GetSelFontSize();
		void SetSelFontSize(string val);
		string GetSelFontName();
		void SetSelFontName(string val);
		string GetSelClassName();
		void SetSelClassName(string val);
		string[] GetClassNames();

		//undo redo
		string[] GetUndoItems();
		void UndoTo(int index);

		string[] GetRedoItems();
		void RedoTo(int index);
		void Shutdown(); 
		void ToolBoxDblClick(string item);
		/// <summary>
		/// uniqueName is an out parameter, so every implementation must assign it before returning.
		/// </summary>
		object GetDotNetToolBoxInfo(object dataObject, out string uniqueName);		
		void SetToolBoxItemType(object sysType);
		void ModifyWebConfig(string version, string fileName);
	}
}

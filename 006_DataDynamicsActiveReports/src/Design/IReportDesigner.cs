/*
 * Defines the contract a report designer exposes to its surrounding code. It raises change
 * notifications, runs and queries DesignerAction values, loads and saves reports from a file name
 * or a Stream, and maps screen points to report sections. It also holds grid, ruler, unit and
 * edit-mode settings. The OnCall methods give hosting controls a way to pass their Windows Forms
 * mouse, keyboard, drag and validation events on to the designer.
 */
using System;
using System.Drawing;
using DataDynamics.ActiveReports;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design
{
	internal interface IReportDesigner
	{
		/// <summary>
		/// cancel is passed by ref, so the caller reads back whatever value the implementation
		/// leaves in it.
		/// </summary>
		void OnContextMenuOpen(object source, ContextMenuTypes MenuType, ref bool cancel);
		void OnLayoutChanged(LayoutChangeType type);
		/// <summary>
		/// Takes the kind of change, what is selected, the affected name, the new and old values
		/// and the old and new section names. allowChange is by ref so the implementation's answer
		/// reaches the caller.
		/// </summary>
		void OnLayoutChanging(LayoutChangeType type, SelectionType selectionType, string name, object newValue, object oldValue, string oldSectionName, string newSectionName, ref bool allowChange);
		void OnScriptChanged(string oldValue, string newValue);
		void OnSelectionChanged();
		void OnStatusChanged(object sender);
		void OnToolboxItemChanged(object sender);
		/// <summary>
		/// Like OnContextMenuOpen, the ref cancel flag carries the implementation's decision back
		/// to the caller.
		/// </summary>
		void OnDataSourceIconClick(ref bool cancel);
		void UpdateEUDToolBars();
		void ExecuteAction(DesignerAction action);
		void LoadReport(string fileName);
		void LoadReport(Stream stream);
		void NewReport();
		/// <summary>
		/// Converts a point into the coordinate space of the given section.
		/// </summary>
		Point PointToSection(DataDynamics.ActiveReports.Section section, Point point);
		bool QueryActionChecked(DesignerAction action);
		bool QueryActionEnabled(DesignerAction action);
		void SaveReport(Stream stream);
		void SaveReport(string fileName);
		/// <summary>
		/// The Point and the x, y overloads of SectionAt both look up the section under a location.
		/// </summary>
		DataDynamics.ActiveReports.Section SectionAt(Point point);
		DataDynamics.ActiveReports.Section SectionAt(int x, int y);
		void SetLicense(string val);

		MeasurementUnits Units { get; set; }
		bool ShowGrid { get; set; }
		bool SnapToGrid { get; set; }
		bool ShowRulers { get; set; }
		int GridSpacingX { get; set; }
		int GridSpacingY { get; set; }
		bool IsModified { get; set; }
		bool ShowGuides { get; set; }
		ActiveReport3 Report { get; }
		bool AllowEditing { get; set; }
		Selection CurrentSelection { get; }
		bool ShowToolbox { get; set; }
		bool IsReadOnly { get; set; }
		object Tag { get; set; }
		UndoManager UndoHistory { get; }
		IDesignerHost DesignerHost { get; }
		bool IsDesignMode { get; }

		/// <summary>
		/// Each OnCall method takes the same sender and event arguments as the matching Windows
		/// Forms event.
		/// </summary>
		void OnCallMouseDown(object sender, MouseEventArgs e);
		void OnCallMouseMove(object sender, MouseEventArgs e);
		void OnCallMouseUp(object sender, MouseEventArgs e);
		void OnCallClick(object sender, EventArgs e);
		void OnCallDoubleClick(object sender, EventArgs e);
		void OnCallMouseLeave(object sender, EventArgs e);
		void OnCallMouseWheel(object sender, MouseEventArgs e);
		void OnCallMouseEnter(object sender, EventArgs e);
		void OnCallMouseHover(object sender, EventArgs e);
		void OnCallDragEnter(object sender, DragEventArgs drgevent);
		void OnCallDragOver(object sender, DragEventArgs drgevent);
		void OnCallDragLeave(object sender, EventArgs drgevent);
		void OnCallDragDrop(object sender, DragEventArgs drgevent);
		void OnCallKeyDown(object sender, KeyEventArgs e);
		void OnCallKeyUp(object sender, KeyEventArgs e);
		void OnCallKeyPress(object sender, KeyPressEventArgs e);
		void OnCallValidating(object sender, CancelEventArgs e);
		void DirtyToolbars();

		bool IsScriptEditorOpen { get; set; }
	}
}

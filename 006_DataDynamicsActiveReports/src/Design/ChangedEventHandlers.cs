/*
 * Three event delegate signatures for selection, status and toolbox-item changes in the report
 * designer.
 */
using System;

namespace DataDynamics.ActiveReports.Design
{
	public delegate void SelectionChangedEventHandler();

	public delegate void StatusChangedEventHandler(object sender, EventArgs e);

	public delegate void ToolboxItemChangedEventHandler(object sender, EventArgs e);
}

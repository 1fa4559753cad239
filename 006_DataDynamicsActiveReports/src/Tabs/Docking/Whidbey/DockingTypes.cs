/*
 * Internal contracts and enums for window docking. A hot zone provider adds its zones to a
 * HotZoneCollection during a redock. The maximize controller reports whether maximizing is
 * available, maximizes or restores a Window and raises RefreshMaximize. DockPosition gives the
 * five placement sides, and DockZone the states a docked window can be in.
 */
using System;
using TabControls=DataDynamics.ActiveReports.Tabs.Controls;

namespace DataDynamics.ActiveReports.Tabs.Docking.Whidbey
{
}

namespace DataDynamics.ActiveReports.Tabs.Docking
{
	internal interface IHotZoneProvider
	{
		void AddHotZones(Redocker redock, Handlers.HotZoneCollection collection);
	}

	internal interface IMaximizeController
	{
		event EventHandler RefreshMaximize;
		/// <summary>
		/// Check IsMaximizeAvailable before MaximizeWindow, and use IsWindowMaximized to find the
		/// current state; RestoreWindow takes no argument.
		/// </summary>
		bool IsMaximizeAvailable();
		bool IsWindowMaximized(Window w);
		void MaximizeWindow(Window w);
		void RestoreWindow();
		ViewOptions.DockMode MaximizeButton { get; }
	}

	internal delegate void ScreenPositionHandler(System.Drawing.Point screenPos);

	internal enum DockPosition
	{
		Top = 0,
		Bottom = 1,
		Left = 2,
		Right = 3,
		Center = 4
	}

	internal enum DockZone
	{
		Hidden = 0,
		Docked = 1,
		Floating = 2,
		AutoHide = 3,
		Pinned = 4,
		Tabbed = 5,
		Splitter = 6,
		Dragging = 7,
		Resizing = 8,
		Maximized = 9
	}
}

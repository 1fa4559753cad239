/*
 * Internal contract for objects that respond when a ResizeBar is dragged.
 */
using System.Drawing;
using TabControls=DataDynamics.ActiveReports.Tabs.Controls;

namespace DataDynamics.ActiveReports.Tabs.Docking.Whidbey.VS2005
{
}

namespace DataDynamics.ActiveReports.Tabs.Controls
{
	internal interface IResizeBarListener
	{
		bool CanResize(ResizeBar bar);
		/// <summary>
		/// delta is the distance the bar moved during the resize operation.
		/// </summary>
		void EndResizeOperation(ResizeBar bar, int delta);
		/// <summary>
		/// Returns a bool and takes screenBoundary by ref, so the listener can pass back the screen
		/// area that limits the drag.
		/// </summary>
		bool StartResizeOperation(ResizeBar bar, ref Rectangle screenBoundary);
		Color BorderColor { get; }
		Color HighlightColor { get; }
		int ResizeBarWidth { get; }
		ViewOptions.ZoomLevel Appearance { get; }
	}
}

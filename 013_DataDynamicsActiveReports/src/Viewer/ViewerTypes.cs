using System;
using System.Resources;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Ids of the viewer toolbar's standard tools (the viewer's names).
	/// </summary>
	public enum IconId
	{
		ShowToc = 1, Print = 2, Copy = 4, Find = 6, SinglePage = 8, MultiplePage = 9, ContinuousScroll = 10,
		ZoomOut = 11, ZoomIn = 12, Zoom = 13, GotoPrevPage = 15, GotoNextPage = 16, CurrentPageNumber = 17,
		ViewBackward = 19, ViewForward = 20, Annotations = 22
	}

	/// <summary>
	/// The same ids under the names the view's command handler uses.
	/// </summary>
	internal enum ViewerCommand
	{
		Print = IconId.Print, Copy = IconId.Copy, Find = IconId.Find, SinglePage = IconId.SinglePage,
		MultiPage = IconId.MultiplePage, ContinuousScroll = IconId.ContinuousScroll, LastZoom = IconId.ZoomOut,
		NextZoom = IconId.ZoomIn, PreviousPage = IconId.GotoPrevPage, NextPage = IconId.GotoNextPage,
		Backward = IconId.ViewBackward, Forward = IconId.ViewForward
	}

	internal enum ViewerMode { SinglePage, Normal = SinglePage, MultiPage, Facing = MultiPage, Continuous }

	/// <summary>
	/// How the zoom is chosen: a given factor, the page width or the whole page.
	/// </summary>
	internal enum ScrollState { Custom, PageWidth, WholePage }

	/// <summary>
	/// The zoom values that stand for a fit to the page.
	/// </summary>
	internal enum ZoomValues { PageWidth = -1, FullPage = -2 }

	/// <summary>
	/// Where the pointer is over the multi-page popup.
	/// </summary>
	internal enum ViewerSide { Mouse, Grid, Cancel }

	/// <summary>
	/// What a point on a ruler hits.
	/// </summary>
	internal enum RulerHit { None, SetDraging, Insert, Delete, Vertical, Horizontal }

	internal delegate void PageChangedEventHandler(object sender, PageChangedEventArgs e);
	internal delegate void RulerSelectionEventHandler(object sender, RulerSelectionEventArgs e);
	internal delegate void SplitEventHandler(object sender, SplitEventArgs e);
	internal delegate void BackColorChangedEventHandler(object sender, EventArgs e);
	internal delegate void ForeColorChangedEventHandler(object sender, EventArgs e);
	internal delegate void ReturnKeyEventHandler(object sender, EventArgs e);
	internal delegate void ComboEditEventHandler(object sender, ComboEditReturnArgs e);

	public class FindEventArgs : EventArgs
	{
		private bool found;
		private int pageNumber;

		public FindEventArgs(bool found, int pageNumber)
		{
			this.found = found;
			this.pageNumber = pageNumber;
		}

		public bool Found
		{
			get { return found; }
		}

		public int PageNumber
		{
			get { return pageNumber; }
		}
	}

	internal class ComboEditReturnArgs : EventArgs
	{
		internal float m_ZoomChangedTo;

		internal ComboEditReturnArgs(float zoom)
		{
			m_ZoomChangedTo = zoom;
		}
	}

	/// <summary>
	/// The viewer's localized strings, read from Localization.LocalizedStrings.
	/// </summary>
	internal static class ViewerResources
	{
		internal static IServiceProvider Services = new System.ComponentModel.Design.ServiceContainer();

		internal static ResourceManager ResourceManager
		{
			set { Localization.LocalizedStrings.Strings = value; }
		}

		internal static string GetString(string name, string defaultValue)
		{
			return Localization.LocalizedStrings.GetStringOrDefault(name, defaultValue);
		}
	}

	internal static class Strings
	{
		internal static string Zoom10 { get { return ViewerResources.GetString("Zoom10", "10 %"); } }
		internal static string Zoom25 { get { return ViewerResources.GetString("Zoom25", "25 %"); } }
		internal static string Zoom50 { get { return ViewerResources.GetString("Zoom50", "50 %"); } }
		internal static string Zoom75 { get { return ViewerResources.GetString("Zoom75", "75 %"); } }
		internal static string Zoom100 { get { return ViewerResources.GetString("Zoom100", "100 %"); } }
		internal static string Zoom200 { get { return ViewerResources.GetString("Zoom200", "200 %"); } }
		internal static string Zoom400 { get { return ViewerResources.GetString("Zoom400", "400 %"); } }
		internal static string Zoom800 { get { return ViewerResources.GetString("Zoom800", "800 %"); } }
		internal static string ZoomPageWidth { get { return ViewerResources.GetString("ZoomPageWidth", "Page Width"); } }
		internal static string ZoomFullPage { get { return ViewerResources.GetString("ZoomFullPage", "Whole Page"); } }
		internal static string ErrorZoomValueInvalid { get { return ViewerResources.GetString("ErrorZoomValueInvalid", "Invalid zoom value"); } }
	}
}

namespace DataDynamics.ActiveReports.Services
{
	/// <summary>
	/// The services the viewer's parts see while they are built.
	/// </summary>
	internal static class ServiceContext
	{
		internal static IServiceProvider Current;
	}
}

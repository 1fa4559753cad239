/*
 * Declares the enumerations and event-handler delegate signatures shared by the report document,
 * section, toolbar and viewer namespaces; it holds no logic, so each member's meaning comes from
 * the code that uses it.
 */
namespace DataDynamics.ActiveReports.Document
{
	public enum PenStyles : int { Transparent = 0, Solid = 1, Dash = 2, Dot = 3, DashDot = 4, DashDotDot = 5 }
	public delegate void PrintAbortedEventHandler(object sender, System.EventArgs e);
	public delegate void PrintProgressEventHandler(object sender, DataDynamics.ActiveReports.Document.PrintProgressEventArgs e);
	public delegate void PrintingThreadErrorEventHandler(object sender, DataDynamics.ActiveReports.Document.PrintingThreadErrorEventArgs e);
	public enum RdfFormat : int { AR20 = 0, ARNet = 1 }
	public enum SaveOptions : int { Normal = 0, Compressed = 1 }
	public enum TableLayoutType : int { AutoLayout = 0, FixedLayout = 1 }
	/// <summary>
	/// Pixels and Document have swapped numbers compared with the viewer's own Units enum, so
	/// converting between the two by integer cast turns Pixels (2) into Document.
	/// </summary>
	public enum Units : int { Centimeters = 0, Inches = 1, Pixels = 2, Document = 3 }
	public delegate void UrlErrorEventHandler(object sender, DataDynamics.ActiveReports.Document.UrlErrorEventArgs e);
}
namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// None sits at -1, outside the range 0 through 6 taken by the seven real section kinds.
	/// </summary>
	public enum SectionType : int { None = -1, ReportHeader = 0, PageHeader = 1, GroupHeader = 2, Detail = 3, GroupFooter = 4, PageFooter = 5, ReportFooter = 6 }
}
namespace DataDynamics.ActiveReports.Toolbar
{
	public enum ButtonStyle : int { Icon = 0, Text = 1, TextAndIcon = 2 }
}
namespace DataDynamics.ActiveReports.Viewer
{
	public delegate void CloseButtonClickEventHandler(object sender, System.EventArgs e);
	public enum DisplayUnits : int { Inches = 0, Metric = 1 }
	public delegate void HyperLinkEventHandler(object sender, DataDynamics.ActiveReports.Viewer.HyperLinkEventArgs e);
	public enum TargetView : int { FirstView = 0, SecondView = 1, BothViews = 2 }
	public enum Units : int { Centimeters = 0, Inches = 1, Document = 2, Pixels = 3 }
	public enum ViewType : int { Normal = 0, ContinuousScroll = 1 }
	public delegate void ZoomChangedEventHandler(object sender, DataDynamics.ActiveReports.Viewer.ZoomChangedEventArgs e);
}

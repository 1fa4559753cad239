namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// The tag written in front of every canvas item of a page in the RDF format.
	/// </summary>
	public enum CanvasType
	{
		LineItem, Rect, ForeColor, BackColor, TextOut, DrawText, DrawText2, SelectFont, EnhMeta, TextAngle,
		AlignLeft, AlignRight, AlignCenter, AlignTop, AlignMiddle, AlignBottom, AlignJustify,
		LeftToRight, RightToLeft, PenStyle, Border, PenWidth, BackStyleTransparent, BackStyleOpaque,
		Ellipse, RoundRect, FillRect, IntersectClip, PushClipRect, PopClipRect, ResetContext, Extension,
		DrawTextLink, EnhMetaLink, WordWrapOn, WordWrapOff, JPEG, JPEGLink, PING, PINGLink, Resource,
		Table, ControlInfo, ControlInfoEnd, SectionInfo, SectionInfoEnd, VerticalText,
		EvaluationStart, EvaluationEnd, SetCharacterSpacing, SetLineSpacing
	}

	/// <summary>
	/// The kind of report control a ControlInfo item marks on a page.
	/// </summary>
	public enum ControlType
	{
		None, ARLabel, TextBox, CheckBox, Picture, Shape, ARLine, RtfBox, OleObject, ChartControl, Barcode, Custom
	}

	public enum PageOrientation
	{
		Default, Portrait, Landscape
	}
}

namespace DataDynamics.ActiveReports
{
	public enum TextAlignment
	{
		Left, Right, Center, Justify
	}

	public enum VerticalTextAlignment
	{
		Top, Middle, Bottom
	}

	/// <summary>
	/// Border line styles; the value indexes Border.DashStyles and Border.PenWidths.
	/// </summary>
	public enum BorderLineStyle
	{
		None, Solid, Dash, Dot, DashDot, DashDotDot, Double,
		ThickSolid, ThickDash, ThickDot, ThickDashDot, ThickDashDotDot, ThickDouble, ExtraThickSolid
	}
}

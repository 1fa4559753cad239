/*
 * Names the record type codes that Play reads from the first four bytes of each record. Create
 * switches on the integer value, so a code missing from this list can still arrive through the
 * cast and is handled as unknown.
 */
namespace Codes
{
	/// <summary>The types of enhanced metafile records (EMR_ codes).</summary>
	internal enum RecordType
	{
		Header = 1, PolyBezier = 2, Polygon = 3, Polyline = 4, PolyBezierTo = 5, PolyLineTo = 6,
		PolyPolygon = 8, SetWindowExtEx = 9, SetWindowOrgEx = 10, SetViewportExtEx = 11, SetViewportOrgEx = 12,
		EOF = 14, SetMapMode = 17, SetBkMode = 18, SetPolyFillMode = 19, SetROP2 = 20, SetTextAlign = 22,
		SetTextColor = 24, SetBkColor = 25, MoveToEx = 27, SetMetaRgn = 28, ExcludeClipRect = 29, IntersectClipRect = 30,
		ScaleViewportExtEx = 31, ScaleWindowExtEx = 32, SaveDC = 33, RestoreDC = 34, SetWorldTransform = 35,
		ModifyWorldTransform = 36, SelectObject = 37, CreatePen = 38, CreateBrushIndirect = 39, DeleteObject = 40,
		Ellipse = 42, Rectangle = 43, RoundRect = 44, Arc = 45, LineTo = 54, BeginPath = 59, EndPath = 60,
		CloseFigure = 61, FillPath = 62, StrokeAndFillPath = 63, StrokePath = 64, SelectClipPath = 67,
		FillRgn = 71, ExtSelectClipRgn = 75, BitBlt = 76, StretchDIBits = 81, ExtCreateFontIndirectW = 82,
		/// <summary>
		/// Codes 85 to 89 form one run that Create sends to the polyline class, though only its two
		/// ends are named here.
		/// </summary>
		ExtTextOut = 83, ExtTextOutW = 84, PolyBezier16 = 85, PolylineTo16 = 89, PolyPolygon16 = 91,
		CreateDibPatternBrushPt = 94, ExtCreatePen = 95, AlphaBlend = 114
	}
}

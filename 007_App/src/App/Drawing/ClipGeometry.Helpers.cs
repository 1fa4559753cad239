using System;
using System.Drawing;

namespace App.Drawing
{
	internal partial class ClipGeometry
	{
		/// <summary>
		/// Where the line through (x1,y1)-(x2,y2) meets the line through (x3,y3)-(x4,y4), beyond
		/// the segments too; false when the lines are parallel.
		/// </summary>
		internal static bool FindLineIntersection(out PointF point, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			point = PointF.Empty;
			float d = (x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4);
			if (d == 0)
				return false;
			float a = x1 * y2 - y1 * x2;
			float b = x3 * y4 - y3 * x4;
			point = new PointF((a * (x3 - x4) - (x1 - x2) * b) / d, (a * (y3 - y4) - (y1 - y2) * b) / d);
			return true;
		}

		/// <summary>
		/// Graphics.MeasureString in inches: libgdiplus measures in pixels whatever the page
		/// unit, so this measures in pixels and converts.
		/// </summary>
		internal static SizeF MeasureStringInInches(Graphics g, string text, Font font, SizeF size, StringFormat format, out int charactersFitted, out int linesFilled)
		{
			GraphicsUnit unit = g.PageUnit;
			g.PageUnit = GraphicsUnit.Pixel;
			SizeF measured = g.MeasureString(text, font, new SizeF(size.Width * g.DpiX, size.Height * g.DpiY), format, out charactersFitted, out linesFilled);
			SizeF inches = new SizeF(measured.Width / g.DpiX, measured.Height / g.DpiY);
			g.PageUnit = unit;
			return inches;
		}
	
		/// <summary>
		/// The screen's graphics, for measuring text; where there is no display (Mono without X),
		/// a bitmap's graphics at the screen's resolution.
		/// </summary>
		internal static Graphics CreateMeasureGraphics()
		{
			try
			{
				return Graphics.FromHwnd(IntPtr.Zero);
			}
			catch (NotSupportedException)
			{
				return Graphics.FromImage(new Bitmap(1, 1));
			}
		}
	}
}

/*
 * Strokes an open or closed polyline and, while a region is being recorded, adds a widened copy of
 * the same outline to it, so the stroke can be hit tested.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ChartRendering.Text
{
	internal sealed partial class GdiChartGraphics
	{
		/// <summary>Strokes a polyline; a closed one drawn not centred keeps the stroke inside the outline.</summary>
		public override void DrawPolyline(Pen pen, PointF[] polyline, bool isClosed, bool isCentered)
		{
			if (polyline == null || polyline.Length < 2)
				return;
			if (isClosed)
			{
				if (!isCentered)
					pen.Alignment = PenAlignment.Inset;
				graphics.DrawPolygon(pen, polyline);
			}
			else
				graphics.DrawLines(pen, polyline);
			if (registeredRegion != null)
			{
				using (GraphicsPath path = new GraphicsPath())
				{
					if (isClosed)
						path.AddPolygon(polyline);
					else
						path.AddLines(polyline);
					// The recorded band is at least 4 units wide, so a 1-unit stroke still leaves
					// a region that is easy to hit.
					using (Pen wide = new Pen(Color.Black, System.Math.Max(pen.Width, 4)))
						path.Widen(wide);
					registeredRegion.Union(path);
				}
			}
		}
	}
}

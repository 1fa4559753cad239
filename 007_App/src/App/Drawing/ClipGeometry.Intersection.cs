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
	}
}

/*
 * Gives ClipHelper a private line-intersection helper that passes both lines' endpoint coordinates
 * to the shared clip geometry routine and returns its result unchanged.
 */
using System.Drawing;

namespace App.Rendering
{
	internal partial class ClipHelper
	{
		/// <summary>
		/// Where the two lines meet: App.Drawing.ClipGeometry.FindLineIntersection.
		/// </summary>
		private static bool GetLineIntersection(out PointF point, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			return App.Drawing.ClipGeometry.FindLineIntersection(out point, x1, y1, x2, y2, x3, y3, x4, y4);
		}
	}
}

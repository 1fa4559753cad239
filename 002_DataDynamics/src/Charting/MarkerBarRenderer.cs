/*
 * Draws each bar point as a box, cylinder, pyramid, cone or simple bar, chosen from the point's
 * RadialStyle mode. A point with neither fill nor edge, or with a bar width below float.Epsilon,
 * gets no shape, and its stored point is set empty.
 */
using System.Drawing;

using ChartCore;
using ChartRendering.Shapes;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	internal sealed class MarkerBarRenderer : BarRenderer
	{
		public MarkerBarRenderer(ChartLayer layer) : base(layer)
		{
		}

		protected override void GetPointShape(ChartSeries sv, int seriesNo, int pointIndex, out GraphicShape shape, out PointF markerPointOut)
		{
			BorderFillStyle ptSt = sv.PointStyles[pointIndex].SeriesStyle as BorderFillStyle;
			// Calculate the rectangle that represents the bar - boundary
			RectangleF bR = RectangleF.Empty;
			PointF markerPoint = PointF.Empty;
			
			// The border is dropped only when CalcBarRect reports an empty rectangle. The base
			// class instead uses a size test of under 4 pixels.
			bool rectEmpty = !(CalcBarRect(sv, seriesNo, pointIndex, ref bR, ref markerPoint));
			bool weightValid = (ptSt != null && ptSt.Edge != null && ptSt.Edge.Weight > 0);
			Line line = (!rectEmpty && weightValid == true) ? ptSt.Edge : null;
			Backdrop backdrop = null;
			
			// The backdrop is not fitted to the rectangle here. The bar shape receives bR
			// directly.
			if (ptSt != null && ptSt.Fill != null && bR.Height > 0)
			{
				backdrop = ptSt.Fill.Backdrop.Clone() as Backdrop;
				backdrop.IsInvertedY = true;
			}
			
			if ((backdrop == null && line == null) || this.barWidth < float.Epsilon)
			{
				// Stored points are indexed relative to the first visible point.
				this.SetPoint (seriesNo, pointIndex-this.firstVisibleIndex, PointF.Empty);
				shape = null;
				markerPointOut = PointF.Empty;
				return;
			}
			
			// Draw the bar as a 3D rectangle using the shape generator
			RadialStyle seriesStyle = ptSt as RadialStyle;
			if (MarkerBarRenderer.UsesDefaultMode(seriesStyle))
			{
				float concavity = 100;
				if (seriesStyle != null)
				{
					// MaxRadius is a percentage of the bar width and sets the box depth, with the
					// offset at half the depth. Width 20 and MaxRadius 50 give depth 10 and offset
					// 5; without a style, the depth equals the width.
					concavity = seriesStyle.MaxRadius;
				}
				GraphicShape box = new BoxShape(line, backdrop, bR);
				{
					(box as BoxShape).Depth = bR.Width * concavity / 100;
					(box as BoxShape).Offset = (box as BoxShape).Depth / 2;
				}
				shape = box;
			}
			else if (seriesStyle.Mode == BarShape.Cylinder || seriesStyle.Mode == BarShape.Pyramid || 
				seriesStyle.Mode == BarShape.Cone)
			{
				shape = StyledBarLayer.Create3DBarShape(seriesStyle, bR, backdrop, line);
			}
			else
			{
				// shape vertical will be returned
				shape = StyledBarLayer.CreateSimpleBarShape(seriesStyle, bR, backdrop, line);
			}
			markerPointOut = markerPoint;
		}

		private static bool UsesDefaultMode(RadialStyle seriesStyle)
		{
			return seriesStyle == null || seriesStyle.Mode == BarShape.Cylinder;
		}
	}
}

/*
 * Fills the area under each run of a line series with the series backdrop and then outlines the
 * same vertices with the series edge. The shared line and area draw loop calls FillArea once per
 * run of non-null points. Legend entries use the HLOC marker kind.
 */
using System;
using System.Collections;
using DataDynamics.ActiveReports.Chart.Graphics;
using System.Drawing;
using ChartCore;


namespace Charting
{
	internal class AreaRenderer : LineAreaRenderer
	{
		protected float minY = float.MaxValue;
		protected float maxY = float.MinValue;

		public AreaRenderer(ChartLayer layer)
			: base(layer)
		{
			
		}

		protected AreaRenderer(ChartLayer layer, bool renderBackToFront):base(layer, renderBackToFront ){}

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			// Legend entries come from the shared builder in SeriesRenderer. That builder lists
			// styled points or falls back to a single entry for the series.
			return base.CreateLegendItemsFor(seriesView,
				LegendMarkerKind.HLOC);
		}

		protected override void FillArea(GraphicsDevice device,
			ArrayList fillPath, ChartSeries sv)
		{
			// Only series whose style is a BorderFillStyle with a Fill get an area.
			if (sv.SeriesStyle is BorderFillStyle)
			{
				BorderFillStyle l = (BorderFillStyle)sv.SeriesStyle;
				if (l.Fill != null)
				{
					// fillPath holds boxed PointF values. Copying them into an array gives the
					// device a plain polygon, and the same pass widens the vertical extent.
					System.Drawing.PointF[] bounds = new PointF[fillPath.Count];

					int i = fillPath.Count;
					while (--i >= 0)
					{
						bounds[i] = (PointF)fillPath[i];
						minY = Math.Min(minY, bounds[i].Y);
						maxY = Math.Max(maxY, bounds[i].Y);
					}

					// The width runs from the first to the last vertex X. For a run closed to the
					// baseline at x=10 and x=50, the width is 40.
					System.Drawing.RectangleF r =
						new RectangleF(bounds[0].X, minY,
						bounds[fillPath.Count - 1].X - bounds[0].X,
							maxY - minY
							);

					// Scale backdrop to available space
					l.Fill.Backdrop.IsInvertedY = true;
					// Inverting Y before the fit keeps the backdrop aligned with world
					// coordinates, where Y grows upward.
					l.Fill.Backdrop.FitToRectangle(r);

					Backdrop bd = l.Fill.Backdrop;

					if (bd != null)
						device.DrawPolygon(bd, bounds);

					// The edge is drawn after the polygon so that it sits on top of the fill.
					if (l.Edge != null)
						device.DrawPolyline(l.Edge, bounds, true);
				}
			}
		}
	}
}

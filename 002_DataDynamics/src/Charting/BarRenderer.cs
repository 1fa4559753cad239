using System;
using System.Drawing;

using ChartCore;
using ChartRendering.Shapes;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	internal class BarRenderer : BarLayerBase
	{
		public BarRenderer(ChartLayer layer) : base(layer)
		{
		}

		/// <summary>
		/// Returns 2 for values and 0 for yvalues and YValue. Any other mode returns -1.
		/// </summary>
		public override int SeriesIndex(ScaleMode idx)
		{
			int retVal = -1;
			switch(idx)
			{
				case ScaleMode.values:
					retVal = 2;
					break;
				case ScaleMode.yvalues:
				case ScaleMode.YValue:
					retVal = 0;
					break;
			}

			return retVal;
		}

		/// <summary>
		/// For yvalues and YValue the result is the indices 0 to n-1, where n is the count returned for
		/// values. Any other mode uses the base class.
		/// </summary>
		public override int[] SeriesIndexA(ScaleMode idx)
		{
			int seriesCount = this.SeriesIndex(ScaleMode.values);

			if (idx == ScaleMode.yvalues || idx == ScaleMode.YValue)
			{
				int[] indices = new int[seriesCount];
				for (int i = 0; i < seriesCount; i++)
				{
					indices[i] = i;
				}
				return indices;
			}
			else
			{
				return base.SeriesIndexA (idx);
			}
		}

		protected override void GetPointShape(ChartSeries sv, int seriesNo, int pointIndex, 
			out GraphicShape shape, out PointF markerPointOut)
		{
			BorderFillStyle ptSt = sv.PointStyles[pointIndex].SeriesStyle as BorderFillStyle;

			// Calculate the rectangle that represents the bar (boundary)
			RectangleF bR = RectangleF.Empty;
			PointF markerPoint = PointF.Empty;
			CalcBarRect(sv, seriesNo, pointIndex, ref bR, ref markerPoint);

			// If the bar's height or width is < 4 pixels, then don't draw a border line
			bool border = Math.Abs(bR.Height) < 4 || this.barWidth < 4 ? false : true;
			bool weightValid = (ptSt != null && ptSt.Edge != null && ptSt.Edge.Weight > 0);
			Line line = (border && weightValid == true) ? ptSt.Edge : null;
			Backdrop backdrop = null;

			// Draw the backdrop
			if (ptSt != null && ptSt.Fill != null && bR.Height > 0)
			{
				backdrop = ptSt.Fill.Backdrop.Clone() as Backdrop;
				backdrop.IsInvertedY = true;
				backdrop.FitToRectangle (bR);
			}

			// Draw the bar as a rectangle with a border line and a backdrop
			if (backdrop != null || line != null)
			{
				shape = new RectangleShape(line, backdrop, bR);
				markerPointOut = markerPoint;
			}
			else
			{
				shape = null;
				markerPointOut = PointF.Empty;
			}
		}
	}
}

/*
 * Draws each series as a curved strip. DrawLine gets a series' collected boundary points, drops a
 * duplicated-X point at either end, and hands the rest to a CurveShape whose width is BarWidth
 * times the style's Gap and whose depth comes from the style. Legend items are built from a
 * BarStyle's paint, edge and border when the style is one. Value ranges come from
 * SimpleLineLayer.CalcCurveRange.
 */
using System;
using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;
using ChartCore;
using ChartRendering.Shapes;

namespace Charting
{
	/// <summary>
	/// Класс SeriesView, реализующий построение точечных диаграмм (различных стилей)
	/// </summary>
	internal sealed class CurveLineLayer : LineAreaRenderer, IRangeCalculator
	{
		#region Class constructor
		public CurveLineLayer (ChartLayer layer) : base(layer) {}
		#endregion

		#region Virtual methods of SeriesRenderer
		/// <summary>
		/// Создание элементов выносок (маркер, имя и спрайт)
		/// </summary>
		/// <param name="seriesView"></param>
		/// <returns></returns>
		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			return base.CreateLegendItemsFor ( seriesView, LegendMarkerKind.Line );
		}
		
		public override LegendItemBase CreateLegendItem(LegendMarkerKind markerStyle, StyleBase seriesStyle, string text, LegendMarker marker )
		{
			LabelAttributes templateFortyData = new LabelAttributes ();
			templateFortyData.Kind	= markerStyle;
			templateFortyData.Text	= text;
			templateFortyData.Marker	= marker;

			BarStyle seriesStyle1 = seriesStyle as BarStyle;
			// For a style that is not a BarStyle, the legend item carries only the kind, text and
			// marker.
			if (seriesStyle1 != null)
			{
				templateFortyData.Fill	= seriesStyle1.Paint;
				templateFortyData.Format	= new LineBorder(seriesStyle1.Edge, 0);
				templateFortyData.Outline	= seriesStyle1.Border; 
			}
			return new MarkerLegendItem (templateFortyData);
		}
		#endregion

		#region Abstract methods of LineAreaRenderer
		/// <summary>
		/// Рисуем линию по точкам границы фона
		/// </summary>
		/// <param name="device"></param>
		/// <param name="fillPath"></param>
		/// <param name="sv"></param>
		protected override void DrawLine(GraphicsDevice device, ArrayList fillPath, ChartSeries sv)
		{
			DepthStyle depthStyle = sv.SeriesStyle as DepthStyle;

			//Если пусто - будем выходить
			if (depthStyle == null)
			{
				return;
			}

			// Если собрано меньше двух точек - выходим
			if (fillPath.Count < 2) return;

			//Остались ли направления с одной точкой?
			int p1 = fillPath.Count;
			int p2 = 0;
			// Trim example: for 4 points where the last two share X, p1 becomes 3. If the first
			// two also share X, p1 becomes 2 and p2 becomes 1, so points 1 and 2 are copied. With
			// 2 points of equal X, p1 ends at 0 and the method returns.
			if (((PointF)fillPath[p1 - 1]).X == ((PointF)fillPath[p1 - 2]).X) p1--;
			if (((PointF)fillPath[0]).X == ((PointF)fillPath[1]).X)
			{
				p1--;
				p2 = 1;
			}

			// Если осталась только одна точка - выходим
			if (p1 < 2) return;

			// Создаем Path
			PointF[] pPoints = new PointF[p1];
			for (int i = 0; i < p1; i++) pPoints[i] = (PointF)fillPath[i + p2];

			// Paint wins over Fill. If neither is set, the backdrop stays null.
			Backdrop pBackDrop = null;
            if (depthStyle.Paint != null)
            {
                pBackDrop = depthStyle.Paint.Backdrop;
            }
            else if (depthStyle.Fill != null)
            {
                pBackDrop = depthStyle.Fill.Backdrop;
            }


			CurveShape newStripe = new CurveShape ( depthStyle.Border, pBackDrop, BarWidth * depthStyle.Gap, depthStyle.Depth, pPoints );
			// A zero-weight border is dropped, so a style with no paint, no fill and a zero-weight
			// border draws nothing.
			if( newStripe.Line != null && newStripe.Line.Weight == 0 )
				newStripe.Line = null;

			if ((newStripe.Line != null) || (newStripe.Fill != null))
				device.DrawShape(newStripe);
		}
		#endregion

		#region Protected overriden methods of LineAreaRenderer
		protected override float getWidth( ChartSeries sv ) 
		{
			BarStyle barStyle = sv.SeriesStyle as BarStyle;
			// Non-BarStyle series fall back to the base width.
			if ( barStyle != null )
				return barStyle.Gap;
			return base.getWidth( sv );
		}
		#endregion

		#region IRangeCalculator Members

		public void CalcMinMaxValue(IDataSeries dataProvider, out double minValue, out double maxValue)
		{
			SimpleLineLayer.CalcCurveRange(dataProvider, out minValue, out maxValue);
		}

		#endregion
	}
}

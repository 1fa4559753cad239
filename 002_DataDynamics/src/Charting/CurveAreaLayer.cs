using System;
using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using Buffers;
using ChartCore;
using ChartRendering.Shapes;

namespace Charting
{
	/// <summary>
	/// Класс SeriesView, реализующий построение Стекированных диаграмм с гладким фоном(различных стилей)
	/// </summary>
    internal sealed class CurveAreaLayer : AreaRenderer
	{
        private float tension = 0.5f;

        #region Class Contructor
		public CurveAreaLayer(ChartLayer layer) : base(layer, true) {}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Рисуем фигуру по точкам границы фона
		/// </summary>
		/// <param name="device"></param>
		/// <param name="fillPath"></param>
		/// <param name="sv"></param>
		protected override void FillArea(GraphicsDevice device, ArrayList fillPath, ChartSeries sv)
		{
			BarStyle seriesStyle = sv.SeriesStyle as BarStyle;

			//Если пусто - будем выходить
			if (seriesStyle == null)
			{
				return;
			}

			// Если собрано меньше двух точек - выходим
			if (fillPath.Count < 2) return;

			//Остались ли направления с одной точкой?
			int p1 = fillPath.Count;
			int p2 = 0;
			// Same trimming of vertical end steps as for curve lines, so the area's top path
			// starts and ends on the curve.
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

			Backdrop pBackDrop = null;
            if (seriesStyle.Paint != null)
            {
                pBackDrop = seriesStyle.Paint.Backdrop;
            }
            else if (seriesStyle.Fill != null)
            {
                pBackDrop = seriesStyle.Fill.Backdrop;
            }			
			
			// The tension stored in this.tension is 0.5, the same value GetAreaTop passes to AddCurve, so
			// the strip and its top follow one curve.
			CurveShape newStripe = new CurveShape ( seriesStyle.Border, pBackDrop, seriesStyle.Gap, this.tension, pPoints );
			if( newStripe.Line != null && newStripe.Line.Weight == 0 )
				newStripe.Line = null;

			//Рисуем сторонки и верх фигуры
			for(int i = -1; i < 4; i++)	//i < 4 т.к. допускается, что первая и последняя точки находятся вне плоскости по X.
				if(i == 1)
				{
					//Рисуем верх фигуры
					if ((newStripe.Line != null) || (newStripe.Fill != null))
						device.DrawShape(newStripe);
					this.GetAreaTop(device, seriesStyle.Border, pBackDrop, pPoints);
				}
				else if(i == 0 || i == 2)
				{
					//Рисуем стороны фигуры
					PointF topPoint = (PointF)fillPath[0];
					// The side point is taken from the opposite end when the device reports that Y
					// flips, so each side lands on the matching edge.
					PointF trashPoint = pPoints[(!device.IsVectorOrientedToObserver(Vector3d.UnitX)) ? ((i==0) ? (p1-1) : 0) : ((i==0) ? 0 : (p1-1))]; // Если axisY переворачивает, то берем правый, иначе левый
					// No side is drawn when the end point is level with the start.
					if(trashPoint.Y != topPoint.Y)
						this.AreaSide(device, seriesStyle, topPoint, trashPoint);
				}
				else if(i == 3 || i == -1)			
				{
					// Only one of the two horizontal edges is drawn, before or after the strip,
					// depending on the plane test.
					if(i == 3 && device.IsVectorOrientedToObserver(Vector3d.Negate(Vector3d.UnitY)) || i == -1 && device.IsVectorOrientedToObserver(Vector3d.UnitY))
					{	//Рисуем стороны фигуры
						PointF topPoint = (PointF)fillPath[0];
						PointF trashPoint = pPoints[p1-1];
						if(topPoint.X != trashPoint.X)
							this.AreaHSide(device, seriesStyle, topPoint, trashPoint);
					}
				}
		}
		#endregion

		#region Function AreaSide - Рисуем боковую сторону фигуры
		/// <summary>
		/// Функция обработки боковин фигуры
		/// </summary>
		/// <param name="device"></param>
		/// <param name="seriesStyle"></param>
		/// <param name="zeroPoint"></param>
		/// <param name="endingPoint"></param>
		private void AreaSide(GraphicsDevice device, BarStyle seriesStyle, PointF zeroPoint, PointF endingPoint)
		{
			// The state object is disposed in finally, whatever SetPlane or drawing throws.
			GraphicsDevice.DeviceScope _infoMap = new GraphicsDevice.DeviceScope ( device );

			try
			{				
				device.SetPlane( Vector3d.Sum(device.Origin, new Vector3d( endingPoint.X, zeroPoint.Y, 0 )),
					Vector3d.Negate(Vector3d.UnitZ), Vector3d.UnitY );

				
				RectangleF rcBackdrop = new RectangleF( 0, 0, seriesStyle.Gap, maxY - minY );

				Backdrop fillBKD = (seriesStyle.Fill != null) ? seriesStyle.Fill.Backdrop : seriesStyle.Paint.Backdrop;

				// A horizontal centre gradient is replaced by its second colour alone on a side;
				// other fills are stretched over the side rectangle.
				if(fillBKD.GraphicsBackdropStyle == BackdropStyle.Gradient && fillBKD.Gradient == GradientType.HorizontalCenter )
					fillBKD = new Backdrop( fillBKD.GraphicsColor2 );
				else
					fillBKD.FitToRectangle( rcBackdrop );

				RectangleShape side = new RectangleShape(   seriesStyle.Border, fillBKD, 
					0, 0, seriesStyle.Gap, endingPoint.Y - zeroPoint.Y  );

				device.DrawShape( side );
			}
			finally
			{
				if( _infoMap != null ) _infoMap.Dispose();
			}
		}
		#endregion
        
        #region Function AreaHSide - Рисуем боковую сторону фигуры
		/// <summary>
		/// Функция обработки горизонтальных боковин фигуры
		/// </summary>
		/// <param name="device"></param>
		/// <param name="seriesStyle"></param>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		private void AreaHSide(GraphicsDevice device, BarStyle seriesStyle, PointF p1, PointF p2)
		{
			GraphicsDevice.DeviceScope _infoMap = new GraphicsDevice.DeviceScope( device );
			
			try
			{				
				device.SetPlane( Vector3d.Sum(device.Origin, new Vector3d( p1.X, 0, 0 )),
					Vector3d.UnitX, Vector3d.Negate(Vector3d.UnitZ) );
				
				
				RectangleF rcBackdrop = new RectangleF( 0, 0, Math.Abs(p2.X - p1.X), seriesStyle.Gap );
				
				Backdrop fillBKD = (seriesStyle.Fill != null) ? seriesStyle.Fill.Backdrop : seriesStyle.Paint.Backdrop;
				
				if(fillBKD.GraphicsBackdropStyle == BackdropStyle.Gradient && fillBKD.Gradient == GradientType.HorizontalCenter )
					fillBKD = new Backdrop( fillBKD.GraphicsColor2 );
				else
					fillBKD.FitToRectangle( rcBackdrop );
				
				RectangleShape side = new RectangleShape(  
					seriesStyle.Border, fillBKD, 
					0, 0, p2.X - p1.X, seriesStyle.Gap );
				
				device.DrawShape( side );
			}
			finally
			{
				if( _infoMap != null ) _infoMap.Dispose();
			}
		}
		#endregion

		#region Function GetAreaTop - Рисуем верх(чтобы не получалась полоска между двумя штриховки)
		/// <summary>
		/// Функция обработки верха фигуры - нужна чтобы стыки стрипов не выделялись
		/// </summary>
		/// <param name="device"></param>
		/// <param name="lineStyle"></param>
		/// <param name="fillStyle"></param>
		/// <param name="fillPath"></param>
		private void GetAreaTop(GraphicsDevice device, Line lineStyle, Backdrop fillStyle, PointF[] fillPath)
		{
			//Local vars
			PointF[] pArrPoints;
			
			// Создаем PATH фигуры
			using(System.Drawing.Drawing2D.GraphicsPath gpHPath = new System.Drawing.Drawing2D.GraphicsPath())
			{
				// The curve is flattened to short segments within 1 unit, so the top becomes a
				// polygon the device can fill.
				gpHPath.AddCurve(fillPath, this.tension);
			
				// Преобразуем кривые в массив
				gpHPath.Flatten(new System.Drawing.Drawing2D.Matrix(), 1.0f);

				// Главная функция ПРЕОБРАЗОВАНИЕ В ФИГУРУ !!!
				int iCnt = gpHPath.PathPoints.Length;
				pArrPoints = new PointF[iCnt + 2];
				// Two extra points bracket the curve; only their X is set from the first and last
				// curve points, and their Y stays 0.
				gpHPath.PathPoints.CopyTo(pArrPoints, 1);
				pArrPoints[0].X = gpHPath.PathPoints[0].X;
				pArrPoints[iCnt + 1].X = gpHPath.PathPoints[iCnt - 1].X;
			}

			// Передаем инфо в устройство
			device.DrawPolygon(fillStyle, pArrPoints);
		}
		#endregion
	
	
		#region IDataProvider Members

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			return CreateLegendItemsFor(seriesView, LegendMarkerKind.Line);
		}

		#endregion
	}
}

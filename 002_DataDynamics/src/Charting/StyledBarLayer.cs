using System;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;
using ChartCore;
using ChartRendering.Shapes;

namespace Charting
{
	#region Class StyledBarLayer
	/// <summary>
	/// Класс, реализующий построение гистограмм (различных стилей)
	/// 
	/// </summary>
	internal sealed class StyledBarLayer : BarLayerBase
	{
		#region Class Constructor
		public StyledBarLayer (ChartLayer layer) : base(layer) { }
		#endregion

		#region Function GetPointShape
		/// <summary>
		/// Определяем форму(и) PointView
		/// </summary>
		/// <param name="sv"></param>
		/// <param name="seriesNo"></param>
		/// <param name="pointIndex"></param>
		/// <param name="shape"></param>
		/// <param name="markerPointOut"></param>
		protected override void GetPointShape(ChartSeries sv, int seriesNo, int pointIndex, out GraphicShape shape, out PointF markerPointOut)
		{
			//Данная функция определяет внешний вид PointView, Bars

			// Определяем фигуры и инициализируем нужные координаты

			//Local variables
			RectangleF rcBar = RectangleF.Empty;
			PointF ptMarkerPoint = PointF.Empty;
				
			// Получаем прямоугольник фигуры и центральную точку для отображения метки
			bool barInvisible = !base.CalcBarRect ( sv, seriesNo, pointIndex, ref rcBar, ref ptMarkerPoint );
			
			// Получаем стиль: бэкдроп и атрибуты линии рамки
			BorderFillStyle seriesStyle = sv.PointStyles[pointIndex].SeriesStyle as BorderFillStyle;

            bool lineIsNotZeroWeight = (seriesStyle != null && seriesStyle.Edge != null && seriesStyle.Edge.Weight > 0);
            Line borderAttrs = (!barInvisible && lineIsNotZeroWeight) ? seriesStyle.Edge : null;
			Backdrop backdrop = null;

			//стиль позволяет прорисовывать либо фон, либо линию
			if ((seriesStyle != null) && (seriesStyle.Fill != null) && (rcBar.Height > 0))
			{
				backdrop = seriesStyle.Fill.Backdrop.Clone() as Backdrop;
				backdrop.IsInvertedY = true;
			}

            //если хотя бы что-то "разрисовать" то позволяем отдать фигуру в устройство, иначе с фигурой не будем работать 
            if ((backdrop == null && borderAttrs == null) || barWidth < float.Epsilon)
			{
                //базовый метод, не важно объект во фоне или нет
                base.SetPoint(seriesNo, pointIndex - firstVisibleIndex, PointF.Empty);
				//обнуляем shape
				shape = null;
				//точку привычно обновляем данными о markerPoint
				markerPointOut = PointF.Empty;
				return;
			}

			//бывает несколько разных гистограмм, определяем "нашу" гистограмму
			RadialStyle kpiSeriesStyle = seriesStyle as RadialStyle;

			// Используем случай, в котором рисуем прямоугольную гистограмму
			if (IsUseRectHistogram(kpiSeriesStyle))
			{
				// Share of the bar width used as box depth, in percent; 100 when the style sets no
				// radius, so the depth equals the bar width.
				float fProportion = 100;			// Доля занимаемой ширины
				if (kpiSeriesStyle != null)
				{
					fProportion = kpiSeriesStyle.MaxRadius;
				}

				// Создаем прямоугольную гистограмму
				shape = new BoxShape (  borderAttrs, backdrop, rcBar );
				((BoxShape)shape).Depth = rcBar.Width * fProportion / 100;
				((BoxShape)shape).Offset = ((BoxShape)shape).Depth / 2;
			}
			else
			{
				// Reached only when kpiSeriesStyle is not null, since IsUseRectHistogram returns
				// true for a null style.
				if( kpiSeriesStyle.Mode == BarShape.Cylinder || kpiSeriesStyle.Mode == BarShape.Pyramid || kpiSeriesStyle.Mode == BarShape.Cone )
				{
					shape = Create3DBarShape ( kpiSeriesStyle, rcBar, backdrop, borderAttrs);
				}
				else
				{
					shape = CreateSimpleBarShape ( kpiSeriesStyle, rcBar, backdrop, borderAttrs);
				}
			}

			// Дополняем информацией для отображения маркера
			markerPointOut = ptMarkerPoint;			
		}
		#endregion

		#region Function Create3DBarShape
		internal static GraphicShape Create3DBarShape ( RadialStyle seriesStyle, RectangleF rcBar, Backdrop backdrop, Line line )
		{
			// Размеры
			Bar3DShape barsShape = new  Bar3DShape ( line, backdrop, rcBar );	// КПД-фигура

			// Default value
			int sides = 4;
			float angle = 45;

			// В случае индикатора параметры задаются стилем
			if (seriesStyle.Mode == BarShape.Cone)
			{
				sides = seriesStyle.VertexCount;
				angle = seriesStyle.Angle;
			}
			
			// !!!ПАРАМЕТРЫ
			barsShape.RelativeWidth = GetProportion(seriesStyle);
			barsShape.BottomWidthPct = seriesStyle.MaxRadius / 100;								// Доля занимаемой ширины
			barsShape.Sides = sides;								// Определяем сторонность фигуры - сколько углов
			// Degrees converted to radians; for example 45 gives about 0.785.
			barsShape.Angle = (float)Math.PI * angle / 180.0f;	// Задаем угол поворота верхушки

			return barsShape;
		}
		#endregion
		private static float GetProportion(RadialStyle seriesStyle)
		{
			float fProportion;
			switch (seriesStyle.Mode)
			{
				case BarShape.Pyramid:
					fProportion = 0;
					break;
				case BarShape.Tube:
				case BarShape.Cone:
					fProportion = (float)seriesStyle.Density;
					break;
				default:
					fProportion = 100;
					break;
			}
			fProportion /= 100;
			return fProportion;
		}

		#region Function CreateSimpleBarShape
		internal static GraphicShape CreateSimpleBarShape ( RadialStyle seriesStyle, RectangleF rcBar, Backdrop backdrop, Line line )
		{
			// Создаем коническую гистограмму
			ConeShape barsKPIShape = new ConeShape ( line, backdrop, rcBar );
			
			// !!!ПАРАМЕТРЫ
			//proportion через стиль
			barsKPIShape.TopRadiusFactor = GetProportion( seriesStyle ); 
			//Определяем фигурность, долю
			barsKPIShape.Depth = seriesStyle.MaxRadius / 100.0f;
			return barsKPIShape;
		}
		#endregion

		/// <summary>
		/// Определяет, КАКАЯ фигура требуется (прямоугольная или нет)
		/// </summary>
		/// <param name="seriesStyle"></param>
		/// <returns></returns>
		private static bool IsUseRectHistogram ( RadialStyle seriesStyle )
		{
			// В случае null используем гистогарммы
			return seriesStyle == null || seriesStyle.Mode == BarShape.Cylinder;
		}
	}



	#endregion
}

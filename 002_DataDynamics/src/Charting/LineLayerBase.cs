using System;
using System.Collections;
using System.Drawing;
using ChartData;
using DataDynamics.ActiveReports.Chart.Graphics;
using Buffers;
using ChartCore;
using ChartRendering.Shapes;

namespace Charting
{
	/// <summary>
	/// Базовый класс построения линейных графиков по парам значений X и Y.
	/// </summary>
	internal class LineLayerBase : SeriesRenderer
	{
		#region Class Constructor
		public LineLayerBase (ChartLayer layer) : base(layer) {}
		#endregion

		#region Overrriden methods
		/// <summary>
		/// Calculates coordinates for each point in each series.
		/// </summary>
		public override void Draw(GraphicsDevice device, ref RenderBuffer layerDrawContext)
		{
			// Вычисляем количество видимых серий и максимальное количество точек
			int visibleSeries = 0;
			int maximumElements = 0;
			foreach (ChartSeries sv in this.GetFilteredSeriesColl() )
			{
				// Marker storage is sized to the largest series so every series' points fit.
				maximumElements = Math.Max ( maximumElements, sv.FirstPoint.Count);
				visibleSeries ++;
			}
			base.AllocatePoints ( visibleSeries, maximumElements );
			
			//
			//	Цикл отрисовки
			//
			int count = 0;
			foreach (ChartSeries sv in this.GetFilteredSeriesColl() )
			{
				this.DrawSeries(device, sv, count ++ );
			}
			// Markers are drawn after every series' lines, so lines never cover them.
			base.DrawAllMarkers ( device );
			base.ClearPoints ();
		}
		protected void DrawSeries(GraphicsDevice device, ChartSeries seriesView, int seriesNo)
		{
			
			int sampleCount = seriesView.FirstPoint.Count;
			if ( sampleCount <= 0 )
				return;
			
			// The series needs an X and a Y list; fewer than two lists throws.
			if (seriesView.Points.Count < 2)
				throw new InvalidOperationException("You should specify at least two series in the series view for this chart type");

			// X
			StatisticsDataProvider xarr = seriesView.Points[0];
			// Y
			StatisticsDataProvider yarr = seriesView.Points[1];
			
			//First line segment
			ArrayList logicalPoints = new ArrayList ();

			GraphicShape d2 = this.GetLineGraphicsShape ( seriesView.SeriesStyle );
			for (int i = 0; i < sampleCount; i++)
			{
				// A null X or Y breaks the line: the points gathered so far are drawn as one
				// segment and a new one starts after the gap.
				if ( xarr.IsNull(i) || yarr.IsNull (i))
				{
					if (logicalPoints.Count > 0)
					{
						using( new ChartUtil.RegisteredDrawScope(  seriesView.Container, device)  )
						{
							this.DrawLineSegment (device, d2, (PointF[])(logicalPoints.ToArray(typeof(PointF))));
						}
					}
					logicalPoints.Clear ();
					continue;
				}
				// X and Y are convert to world points;
				PointF ptWorldV = new PointF ( base.Layer.AxisX.ToWorldFromValue(xarr[i]), base.Layer.AxisY.ToWorldFromValue(yarr[i]));

				//базовый метод, делает все за нас - запоминает точку для отображения маркера
				base.SetPoint ( seriesNo, i, ptWorldV );
				
				logicalPoints.Add (ptWorldV );
			}		

			// building the last segment
			if (logicalPoints.Count > 0)
				using( new ChartUtil.RegisteredDrawScope( seriesView.Container, device )  )
				{
					this.DrawLineSegment(device, d2, (PointF[])(logicalPoints.ToArray(typeof(PointF))));
				}
		}

		/// <summary>
		/// Обязательное создание стилизованной фигуры линии
		/// </summary>
		/// <param name="style"></param>
		/// <returns></returns>
		protected virtual GraphicShape GetLineGraphicsShape( StyleBase style)
		{
			BorderFillStyle kpiStyle = style as BorderFillStyle;

			//Прямая линия - нет функции
			LineDrawCommand d2 = new LineDrawCommand();				
			//Стиль линии
			if (kpiStyle != null)
				d2.LineStyle = kpiStyle.Border;

			return d2;
		}
		
		/// <summary>
		/// Обязательное переопределение для отображения линии (конкретики)
		/// </summary>
		/// <param name="device"></param>
		/// <param name="lineShape"></param>
		/// <param name="points"></param>
		protected virtual void DrawLineSegment(GraphicsDevice device,  GraphicShape lineShape, PointF[] points)
		{
			// Segments of a single point are not drawn, but their markers are still recorded.
			if (points.Length > 1)
			{
				if( (lineShape as LineDrawCommand).LineStyle != null )
				{

					LineDrawCommand tmpLineCv = lineShape as LineDrawCommand;
					// One shape object is reused for every segment; its points are replaced before
					// each draw.
					tmpLineCv.Points = points;
					device.DrawShape(tmpLineCv);
				}
			}
		}
		#endregion

		#region Overrriden methods of SeriesView
		public override int SeriesIndex(ScaleMode idx)
		{			
			switch (idx)
			{
				case ScaleMode.values		:
					return 2;
				case ScaleMode.yvalues		:
					return 1;
				case ScaleMode.xvalues		:
					return 0;
				case ScaleMode.YValue		:
					return 1;
			}
			return -1;
		}

		#endregion

		#region IDataProvider Members

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			return base.CreateLegendItemsFor (seriesView, LegendMarkerKind.Line);
		}

		#endregion
	}
}

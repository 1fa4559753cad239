using System;
using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;
using ChartCore;
using ChartRendering.Shapes;
using Buffers;

namespace Charting
{
	/// <summary>
	/// Базовый класс построения Bar диаграмм: расчет видимых точек, ширины баров и порядка отрисовки
	/// </summary>
	internal abstract partial class BarLayerBase : SeriesRenderer, IScalable
	{
		#region Fields
		/// <summary>
		/// Gap between bar groups as a percentage of one bar width; the setter keeps it at zero or
		/// above, so the divisor in PrecalcData is always at least the series count.
		/// </summary>
		private float gapWidth = 100f;
		protected int firstVisibleIndex = 0;
		protected int visibleCount = 0;
		protected float leftMargin = 0f;
		protected int seriesCount = 0;
		protected float barWidth = 0f;
		protected float baselineWorld = 0f;
		public double ProportionalHoleValue = double.NaN;
		#endregion

		#region Class Contructor
		protected BarLayerBase(ChartLayer layer) : base(layer) { }
		#endregion

		#region Abstract methods
		/// <summary>
		/// Возвращает фигуру точки и точку для отображения маркера
		/// </summary>
		protected abstract void GetPointShape(ChartSeries sv, int seriesNo, int pointIndex, out GraphicShape shape, out PointF markerPoint);
		#endregion

		#region Overridden methods
		public override void Draw(GraphicsDevice device, ref RenderBuffer layerDrawContext)
		{
			// PrecalcData fills the visible range and bar width that GetPointShape reads, so it
			// has to run before any shape is built.
			PrecalcData(device);
			// Nothing is drawn when no point is visible, when the X axis range is empty or
			// reversed, or when there are no series; the precalculated points are still released.
			if (visibleCount <= 0 || Layer.AxisX.EndValue <= Layer.AxisX.StartValue || seriesCount == 0)
			{
				ReleasePrecalcData();
				return;
			}

			ArrayList shapes = new ArrayList();
			MarkerRenderer markers = new MarkerRenderer(Layer, layerDrawContext.Spacing, layerDrawContext.Index);
			markers.AllocatePoints(seriesCount, visibleCount);

			int seriesNo = 0;
			foreach (ChartSeries series in GetFilteredSeriesColl())
			{
				if (series.FirstPoint == null || series.FirstPoint.Count == 0)
					continue;

				// A series may be shorter than the longest one, so the loop stops at its own end
				// and never reads past its last point.
				int count = Math.Min(series.FirstPoint.Count - firstVisibleIndex, visibleCount);
				for (int i = 0; i < count; i++)
				{
					int pointIndex = firstVisibleIndex + i;
					if (series.FirstPoint.IsNull(pointIndex))
						continue;

					GraphicShape shape;
					PointF markerPoint;
					GetPointShape(series, seriesNo, pointIndex, out shape, out markerPoint);
					// Marker slots are indexed from the first visible point; a point with no shape
					// still records its marker point, which is empty in that case.
					markers.SetPoint(seriesNo, i, markerPoint);
					if (shape != null)
						shapes.Add(new ShapeEntry(shape, series, pointIndex, markerPoint));
				}
				// Only series with points advance the number, so the series number counts drawn
				// series and skips empty ones.
				seriesNo++;
			}

			// Сортируем фигуры: дальние рисуются первыми
			bool swapXY = Layer.AxisX.Direction == AxisDirection.ValueAxis;
			// Shapes are sorted so the ones farther from the viewer come first and nearer ones
			// paint over them.
			shapes.Sort(new ShapeEntry.ZOrderComparer(device.GetEyeVector(), swapXY));
			foreach (ShapeEntry entry in shapes)
			{
				using (new ChartUtil.RegisteredDrawScope(entry.SeriesView.Container, device, entry.ItemIndex))
				{
					device.DrawShape(entry.Shape);
				}
			}
			// Markers are handed to the draw context so they are drawn after all the shapes and
			// sit on top of them.
			layerDrawContext.Items.Add(markers);
			ReleasePrecalcData();
		}

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			return CreateLegendItemsFor(seriesView, LegendMarkerKind.HLOC);
		}

		public override int SeriesIndex(ScaleMode idx)
		{
			switch (idx)
			{
				case ScaleMode.values:
					return 1;
				case ScaleMode.yvalues:
				case ScaleMode.YValue:
					return 0;
			}
			return -1;
		}
		#endregion

		#region Precalculation
		/// <summary>
		/// Вычисляет количество серий, видимый диапазон точек и ширину баров
		/// </summary>
		/// <param name="device"></param>
		protected virtual void PrecalcData(GraphicsDevice device)
		{
			int maxCount = 0;
			seriesCount = 0;
			foreach (ChartSeries series in GetFilteredSeriesColl())
			{
				seriesCount++;
				maxCount = Math.Max(maxCount, series.FirstPoint == null ? 0 : series.FirstPoint.Count);
			}
			if (seriesCount == 0)
				return;

			// Half of one bar width in axis units, where a slot of one unit holds the gap plus one
			// bar per series; for example a gap of 100 with 2 series gives 1/(2*3) ≈ 0.167.
			double halfSlot = 1d / (2d * (gapWidth / 100f + seriesCount));
			// A point whose bar still reaches into the visible range counts as visible, so the
			// range is widened by half a bar at each end before rounding.
			firstVisibleIndex = (int)Math.Max(0d, Math.Ceiling(Layer.AxisX.StartValue - halfSlot));
			visibleCount = Math.Min((int)Math.Floor(Layer.AxisX.EndValue + halfSlot) + 1, maxCount) - firstVisibleIndex;
			if (visibleCount <= 0)
				return;

			// Twice the distance from a slot's centre to its edge gives the world width of one
			// whole slot.
			float slotWidth = 2f * (Layer.AxisX.ToWorldFromValue(firstVisibleIndex + 1) - Layer.AxisX.ToWorldFromValue(firstVisibleIndex + 0.5));
			// For example a slot of 90 with a gap of 100 and 2 series gives bars 30 wide, leaving
			// a 15 margin on each side.
			barWidth = slotWidth / (gapWidth / 100f + seriesCount);
			leftMargin = (slotWidth - barWidth * seriesCount) / 2f;
			baselineWorld = Layer.AxisY.ToWorldFromValue(ResolveHoleValue(ProportionalHoleValue, Layer.AxisX, Layer.AxisY));
		}

		public static double ResolveHoleValue(double propHoleValue, CoreAxis axisX, CoreAxis axisY)
		{
			// An explicit value for the bar base wins; otherwise the base comes from one of the
			// two axes, chosen by a flag on the X axis.
			return !double.IsNaN(propHoleValue) ? propHoleValue : (axisX.HasCrossing ? axisX.CrossingValue : axisY.StartValue);
		}

		protected virtual void ReleasePrecalcData()
		{
			ClearPoints();
		}
		#endregion

		#region Properties
		public float GapWidth
		{
			get { return gapWidth; }
			set { gapWidth = Math.Max(0f, value); }
		}
		#endregion
	}

	/// <summary>
	/// Класс SeriesView, реализующий построение Bar диаграмм (различных стилей)
	/// </summary>
	internal sealed class PlainBarLayer : BarLayerBase
	{

		#region Class Contructor
		
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="layer">LayerView - представление слоя</param>
		public PlainBarLayer (ChartLayer layer) : base(layer) { }
		
		#endregion

		#region Abstract methods of BarLayerBase

		/// <summary>
		/// реализует метод GetPointShape - возвращает фигуру точки
		/// </summary>
		/// <param name="sv"></param>
		/// <param name="seriesNo"></param>
		/// <param name="pointIndex"></param>
		/// <param name="shape"></param>
		/// <param name="markerPointOut"></param>
		protected override void GetPointShape(ChartSeries sv, int seriesNo, int pointIndex, out GraphicShape shape, out PointF markerPointOut)
		{   
			//Данная функция определяет внешний вид BarPointView (метод что необходимо переопределить в наследниках)

			//Определяем фигуры и инициализируем нужные координаты

			//Local variables
			RectangleF rcBar = RectangleF.Empty;
			PointF ptMarkerPoint = PointF.Empty;
				
			// Получаем прямоугольник фигуры и центральную точку для отображения метки
			bool barInvisible = !base.CalcBarRect ( sv, seriesNo, pointIndex, ref rcBar, ref ptMarkerPoint );
			
			// Получаем стиль: бэкдроп и атрибуты линии рамки
			BorderFillStyle seriesStyle = sv.PointStyles[pointIndex].SeriesStyle as BorderFillStyle;

			bool lineIsNotZeroWeight = ( seriesStyle != null && seriesStyle.Edge != null && seriesStyle.Edge.Weight > 0 );
            Line borderAttrs = (!barInvisible && lineIsNotZeroWeight) ? seriesStyle.Edge : null;
			Backdrop backdrop = null;

			//стиль позволяет прорисовывать либо фон, либо линию
			if ((seriesStyle != null) && (seriesStyle.Fill != null) && (rcBar.Height > 0))
			{
				// The style's fill is cloned so that inverting and fitting it here leave the
				// shared style unchanged.
				backdrop = seriesStyle.Fill.Backdrop.Clone() as Backdrop;
				backdrop.IsInvertedY = true;
				// A bar of zero height gets no fill; then only a visible border keeps the shape.
				backdrop.FitToRectangle(rcBar );
			}

			//если хотя бы что-то "разрисовать" то позволяем отдать фигуру в устройство, иначе с фигурой не будем работать 
			if ((backdrop != null) || (borderAttrs != null))
			{
				// Создаем фигуру для устройства
				shape = new RectangleShape ( borderAttrs, backdrop, rcBar);
				
				// Дополняем информацией для отображения маркера
				markerPointOut = ptMarkerPoint;
			}
			else
			{
				// Иначе назначаем фигуру пустой
				shape = null;
			
				//точку привычно обновляем данными о markerPoint
				markerPointOut = PointF.Empty;
			}
		}

		#endregion

	
	}
}

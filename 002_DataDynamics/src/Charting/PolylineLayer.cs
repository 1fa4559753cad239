using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;
using ChartCore;
using ChartRendering.Shapes;

namespace Charting
{
	#region Class PolylineLayer
	/// <summary>
	/// Построение графиков ломаной линией.
	/// </summary>
	internal sealed class PolylineLayer : LineLayerBase 
	{
		public PolylineLayer(ChartLayer layer) : base(layer) {}

		#region Overrriden methods of LineLayerBase

		/// <summary>
		/// Обязательное создание стилизованной фигуры линии
		/// </summary>
		/// <param name="style"></param>
		/// <returns></returns>
		protected override GraphicShape GetLineGraphicsShape(StyleBase style)
		{
			OffsetStyle kpiStyle = style as OffsetStyle;
			
			Polyline d2 = new Polyline();
			// Стилизованная линия
			if (kpiStyle != null)
			{
				d2.Width = kpiStyle.Offset;
				d2.LineStyle = kpiStyle.Border;
			}
			
			return d2;
		}
		/// <summary>
		/// Вывод встроенными методами фигуры, которая скорее является линией
		/// </summary>
		/// <param name="device"></param>
		/// <param name="lineShape"></param>
		/// <param name="points"></param>
		protected override void DrawLineSegment(GraphicsDevice device,  GraphicShape lineShape, System.Drawing.PointF[] points)
		{
			if (points.Length > 1)
			{
				if( (lineShape as Polyline).LineStyle != null )
				{
					Polyline tmpLineCv = lineShape as Polyline;
					// The same Polyline is reused for each segment with new points, keeping the
					// width and style set once in GetLineGraphicsShape.
					tmpLineCv.Points = points;
					device.DrawShape ( tmpLineCv );
				}
			}
		}
		#endregion

	}
	#endregion
}

using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartData;
using ChartCore;
using ChartRendering.Shapes;

namespace Charting
{
	#region Class SimpleLineLayer
	/// <summary>
	/// Класс SeriesView, реализующий построение линейных графиков.
	/// </summary>
	internal sealed partial class SimpleLineLayer : LineAreaRenderer, IRangeCalculator
	{
		#region Constructors
		public SimpleLineLayer( ChartLayer layer) : base(layer) {}
		#endregion

		#region IDataProvider Members

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			return CreateLegendItemsFor(seriesView, LegendMarkerKind.Line);
		}

		#endregion

		//Abstract methods of LineAreaRenderer
		#region Function DrawLine
		/// <summary>
		/// реализует метод отображения линии должным образом
		/// </summary>
		/// <param name="device"></param>
		/// <param name="pointData"></param>
		/// <param name="sv"></param>
		protected override void DrawLine(GraphicsDevice device, ArrayList pointData, ChartSeries sv)
		{
			OffsetStyle lineStyle = sv.SeriesStyle as OffsetStyle;
			if (lineStyle != null)
				if (lineStyle.Border != null && pointData.Count >= 2)
				{
					// создание фигуры прямой линией (каноническим способом);
					Polyline newLine = new Polyline(lineStyle.Border, (PointF[])(pointData.ToArray (typeof (PointF)))	);
					newLine.Width = lineStyle.Offset;	
					// A line whose style ends up null is not drawn.
					if (newLine.LineStyle != null)
                        device.DrawShape(newLine);
				}
		}
		#endregion

		#region IRangeCalculator Members

		public void CalcMinMaxValue(IDataSeries dataProvider, out double minValue, out double maxValue)
		{
			SimpleLineLayer.CalcCurveRange(dataProvider, out minValue, out maxValue);
		}

		#endregion
	}
	#endregion
}

/*
 * Draws each point as a marker at (series 0, series 1) whose radius is scaled from series 2. Draw
 * first counts the series and their longest point range to size the label-point buffer. For each
 * series it then derives a size scale into m_maxSize, m_minSize and m_resizeValue, which
 * ScaleBarWidth reads, and draws the points. Finally it draws all markers and clears the buffer.
 * Subclasses change which series are read, and which range is drawn, through PrepareData and
 * GetSeriesRange.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Globalization;
using DataDynamics.ActiveReports.Chart.Graphics;
using Buffers;
using ChartData;
using ChartCore;

namespace Charting
{
	/// <summary>
	/// Draws each point as a marker sized by the third data series
	/// </summary>
	internal class OhlcSeriesRenderer : SeriesRenderer
	{
		/// <summary>
		/// These three fields hold per-series state; Draw sets them before each DrawSeriesPoints
		/// call and ScaleBarWidth reads them.
		/// </summary>
		private float m_maxSize = 0f;
		private double m_minSize = 0d;
		private double m_resizeValue = 1d;

		public OhlcSeriesRenderer(ChartLayer layer) : base(layer)
		{
		}

		public override void Draw(GraphicsDevice device, ref RenderBuffer layerDrawContext)
		{
			IEnumerable seriesView = GetFilteredSeriesColl();
			int seriesCount = 0;
			int maxNumPoints = 0;	// max number of points in the category
			int startPoint, endPoint;

			foreach(ChartSeries sv2 in seriesView)
			{
				GetSeriesRange(sv2, out startPoint, out endPoint);
				maxNumPoints = System.Math.Max(maxNumPoints, endPoint - startPoint + 1);
				++ seriesCount;
			}

			AllocatePoints(seriesCount, maxNumPoints);
			{
				int seriesNo = 0;
				foreach(ChartSeries sv in seriesView)
				{
					BubbleStyle style = sv.SeriesStyle as BubbleStyle;
					if(style == null)
						style = new BubbleStyle((BorderFillStyle)null, LegendMarker.MarkerShape.Circle);
					
					// The largest marker is a fraction of the smaller axis size: axes of 400 and
					// 300 with a Transparency of 0.2 give 60.
					m_maxSize = Math.Min(Layer.AxisX.Size, Layer.AxisY.Size) * style.Transparency;
					double maxValue = style.BubbleSize;
					double minValue = style.Offset;
					// A NaN BubbleSize or Offset means the max or min of the size series is used
					// instead; that series is found through SeriesIndex(STKX_OPEN).
					if(Double.IsNaN(maxValue) || Double.IsNaN(minValue))
					{
						double max, min;
						sv.Points[SeriesIndex(ScaleMode.STKX_OPEN)].GetRange(out min, out max);
						if(Double.IsNaN(maxValue))
							maxValue = max;
						if(Double.IsNaN(minValue))
							minValue = min;
					}
					m_minSize = minValue;
					// Maps maxValue to m_maxSize - 1: with m_maxSize 61 and maxValue 30 the factor
					// is 2. A zero maxValue or a maximum of 1 or less sets the factor to 0.
					if(maxValue != 0 && m_maxSize > 1)
						m_resizeValue = Math.Abs((m_maxSize - 1) / maxValue);
					else
						m_resizeValue = 0;
					DrawSeriesPoints(device, sv, seriesNo++);
				}
				DrawAllMarkers(device);
				ClearPoints();
			}
		}

		protected void DrawSeriesPoints(GraphicsDevice device, ChartSeries seriesView, int seriesNo)
		{
			int startPoint, endPoint;
			GetSeriesRange(seriesView, out startPoint, out endPoint);
			if(endPoint < startPoint)
				return;
			
			StatisticsDataProvider data1, data2, data3;
			// get the data
			PrepareData(seriesView, out data1, out data2, out data3);

			// One primitive is reused for every point, and each of its properties is reassigned
			// before it is drawn.
			MarkerShapePrimitive item = new MarkerShapePrimitive(LegendMarker.MarkerShape.None, PointF.Empty, 0);
			for(int i = startPoint; i <= endPoint; ++i)
			{
				// Points that are empty in the Y series, or null in any of the three series, are
				// skipped.
				if(data2 == null || data2.IsEmpty(i))
					continue;

				if(data1.IsNull(i) ||
					data2.IsNull(i) || data3.IsNull(i))
					continue;

				using (ChartUtil.RegisteredDrawScope tagger = new ChartUtil.RegisteredDrawScope(seriesView.Container, device, i))
				{
					BorderFillStyle border = seriesView.PointStyles[i].Style as BorderFillStyle;
					BubbleStyle style = border as BubbleStyle;
					if (style == null)
					{ 
						style = new BubbleStyle(border, LegendMarker.MarkerShape.Circle);
					}

					PointF center = new PointF(
						Layer.AxisX.ToWorldFromValue(data1[i]),
						Layer.AxisY.ToWorldFromValue(data2[i]));

					item.Shape = style.Shape;
					item.Outline = style.Edge;
					item.Center = center;
					item.Radius = ScaleBarWidth(data3[i]);

					if(style.Fill != null)
					{
						style.Fill.Backdrop.IsInvertedY = true;
						RectangleF rect = new RectangleF(
							center.X, center.Y, 0, 0);
						// Inflating the zero-size rectangle by half the radius each way gives a
						// square of side Radius centred on the point, and the fill is fitted to
						// it.
						rect.Inflate(item.Radius / 2, item.Radius / 2); 
						style.Fill.Backdrop.FitToRectangle(rect);
						item.Fill = style.Fill.Backdrop;
					}
					// The stored point is moved by half the radius on Y after the fill was fitted,
					// so only the label position handed to SetPoint is shifted.
					center.Y += item.Radius / 2;

					// Buffer slots are counted from startPoint, matching the range length
					// allocated in Draw.
					SetPoint(seriesNo, i - startPoint, center);

					device.DrawShape(item);
				}
			}
		}

		protected float ScaleBarWidth(double value)
		{
			// With value 10, a factor of 2 and m_minSize 5 the result is 25, before clamping. The
			// lower clamp of 1 is applied last, so it wins when m_maxSize is below 1.
			double hs = (float)value * m_resizeValue + m_minSize;
			//size can't be too big
			hs = Math.Min(m_maxSize, hs); 
			//size can't be too small
			hs = Math.Max(1, hs);	
			return (float)hs;
		}

		public override int SeriesIndex(ScaleMode idx)
		{
			int result = -1;
			switch(idx)
			{
				case ScaleMode.STKX_HIGH: result=3; break;
				case ScaleMode.STKX_CLOSE: result=1; break;
				// STKX_OPEN names the size series whose range Draw reads when BubbleSize or Offset
				// is NaN.
				case ScaleMode.STKX_OPEN: result=2; break;
				case ScaleMode.STKX_LOW: result=0; break;
				
			}
			return result;
		}

		protected virtual void PrepareData(ChartSeries seriesView, out StatisticsDataProvider dataSeries1, 
			out StatisticsDataProvider dataSeries2, out StatisticsDataProvider dataSeries3)
		{
			if(seriesView.Points.Count < 3)
				throw new InvalidOperationException(
					string.Format(CultureInfo.CurrentCulture,
					"You should specify at least {0} series in the series view for this chart type",3));

			dataSeries1 = seriesView.Points[0];
			dataSeries2 = seriesView.Points[1];
			dataSeries3 = seriesView.Points[2];
		}

		protected virtual void GetSeriesRange(ChartSeries seriesView, out int startPoint, out int endPoint)
		{
			startPoint = 0;
			endPoint = seriesView.FirstPoint.Count - 1;
		}

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			return CreateLegendItemsFor(seriesView, LegendMarkerKind.Category);
		}
	}
}

/*
 * Draws one candlestick from values already in drawing coordinates. It draws a vertical wick from
 * low to high, then a body rectangle between open and close, filled according to the direction of
 * the move and optionally outlined. SetOhlc supplies the values and Candle supplies the style;
 * nothing is drawn while Candle is null.
 */
using System;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartCore;

namespace Charting
{
	internal sealed class CandleShape : GraphicShape
	{
		private AxisStyle m_style;

		#region Properties
		public AxisStyle Candle
		{
			get { return m_style;}
			set { m_style = value;}
		}

		#endregion

		public void SetOhlc(double x, double hi, double low, double open, double close)
		{
			m_x = (float) x;
			// High and low are swapped if they arrive out of order, so the wick always runs from
			// the smaller value to the larger.
			m_hi = (float)Math.Max(hi, low);
			m_low = (float)Math.Min(hi, low);
			m_open = (float) open;
			m_close = (float) close;
		}

		protected override void DrawInternal(GraphicsDevice d)
		{
			if(this.m_style == null)
				return;
			PointF[] points;

			if(Candle.AxisLine != null && Candle.AxisLine.Weight > 0 
				&& Candle.AxisLine.Color != Color.Transparent)
			{
				points = new PointF[2] {
										   new PointF(m_x, m_low),
										   new PointF(m_x, m_hi)
									   };
				d.DrawLine(Candle.AxisLine, points, false);
			}
			
			if(Candle.TickLength > 0)
			{
				// The body is centred on m_x, so a TickLength of 10 spans m_x - 5 to m_x + 5.
				float iWidth = Candle.TickLength / 2;

				points = new PointF[4] {
										   new PointF(m_x - iWidth, m_open),
										   new PointF(m_x - iWidth, m_close),
										   new PointF(m_x + iWidth, m_close),
										   new PointF(m_x + iWidth, m_open)
									   };
				// AxisFill is used when open is below close; equal or falling values take
				// TickFill.
				BackdropElement sizing = m_open < m_close ? Candle.AxisFill : Candle.TickFill;
				if(sizing != null)
				{
					sizing.Backdrop.IsInvertedY = true;
					RectangleF rect = new RectangleF(m_x - iWidth, Math.Min(m_open,m_close), Candle.TickLength, Math.Abs(m_close-m_open));
					sizing.Backdrop.FitToRectangle(rect);
					// Bodies half a unit tall or less get no fill, but they can still get the
					// border.
					if (sizing.Backdrop != null && Math.Abs(m_open-m_close)>0.5f)
					{
						d.DrawRectangle(sizing.Backdrop, points);
					}
				}
				// paint border
				if(Candle.TickLine != null)
					d.DrawLine(Candle.TickLine, points, true);
			}
		}

		private float m_hi = 0;
		private float m_low = 0;
		private float m_open = 0;
		private float m_close = 0;
		private float m_x = 0;

		public CandleShape()
		{
		}
	}
}

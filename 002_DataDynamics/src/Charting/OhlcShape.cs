/*
 * Draws an OHLC bar. The vertical high-low line uses the style's MajorGrid, an open tick extends
 * left with MinorGrid, and a close tick extends right with ZeroGrid; each tick is GridSpacing
 * long. Nothing is drawn unless Ohlc and its MajorGrid are set.
 */
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartCore;

namespace Charting
{
	/// <summary>
	/// Draws the high-low line with open and close ticks.
	/// </summary>
	internal sealed class OhlcShape : GraphicShape
	{
		private GridStyle m_styleInfo;

		#region Properties
		public GridStyle Ohlc
		{
			get { return m_styleInfo;}
			set { m_styleInfo = value;}
		}

		#endregion

		public void SetOhlcValues(double x, double hi, double low, double open, double close)
		{
			m_x = (float)x;
			m_hi = (float)hi;
			m_low = (float)low;
			m_open = (float)open;
			m_close = (float)close;
		}

		protected override void DrawInternal(GraphicsDevice d)
		{
			if(this.m_styleInfo == null
				|| m_styleInfo.MajorGrid == null)
				return;

			// A GridSpacing of 0 or less suppresses both ticks; with a spacing of 4 and x at 100,
			// the open tick runs from 96 to 100.
			if(m_styleInfo.GridSpacing > 0)
			{
				if(m_styleInfo.MinorGrid != null)
					DrawSegment(d, m_styleInfo.MinorGrid, m_x - m_styleInfo.GridSpacing, m_open, m_x, m_open);
				if(m_styleInfo.ZeroGrid != null)
					DrawSegment(d, m_styleInfo.ZeroGrid, m_x, m_close, m_x + m_styleInfo.GridSpacing, m_close);
			}
			DrawSegment(d, m_styleInfo.MajorGrid, m_x, m_hi, m_x, m_low);
		}

		private void DrawSegment(GraphicsDevice d, Line ls, float x1, float y1, float x2, float y2)
		{
			// Null lines, zero-weight lines and transparent lines are skipped.
			if(ls != null && ls.Weight > 0 && ls.Color != Color.Transparent)
			{
				PointF[] points = new PointF[2] {
													new PointF(x1, y1),
													new PointF(x2, y2)
												};
				d.DrawLine(ls, points, false);
			}
		}

		private float m_hi = 0;
		private float m_low = 0;
		private float m_open = 0;
		private float m_close = 0;
		private float m_x = 0;

		public OhlcShape()
		{
		}
	}
}

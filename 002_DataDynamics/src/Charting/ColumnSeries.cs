/*
 * Draws a series as a chain of boxes, each spanning from the running edge to the next data value,
 * filled one way when the value rises and another when it falls. It also records the center of
 * each box as a plotted point. The ChartCore types give chart elements pre/post-draw events
 * wrapped around a pushed and popped anti-alias mode, and a mouse-handler slot. RaisePreDraw and
 * RaisePostDraw belong in pairs, because one pushes the mode and the other pops it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Chart;

namespace Charting
{
	internal class ColumnSeries : Charting.UpDownSeriesBase, Charting.IScalable
	{
		private float barWidthRatio = 0.9f;
        
		protected ColumnSeries (ChartCore.ChartLayer layer, bool sortShapes) : base (layer, sortShapes)
		{
		}

		public ColumnSeries (ChartCore.ChartLayer layer) : base (layer, false)
		{
		}

		protected override void drawSeriesView (DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device, ChartCore.ChartSeries seriesView, int seriesNo)
		{
			ChartData.IDataSeries data = seriesView.FirstPoint;
			ArrayList boxes = new ArrayList ();

			int from;
			int count;
			Layer.AxisX.GetPointsRange (out from, out count);
			// A negative start is moved to 0 and the count shrinks by the same amount. For
			// example, from=-2, count=5 becomes from=0, count=3.
			if (from < 0)
			{
				count += from;
				from = 0;
			}
			// Each pass reads the point after pointIndex, so the count is capped to keep that
			// lookahead within the data.
			count = Math.Min (count, data.LastIndex - 1 - from);
			if (count < 1)
			{
				return;
			}

			float val = (float) data [from];
			// Slot 0 gets Point.Empty, and the box built on pass i stores its center in slot i+1.
			SetPoint (seriesNo, 0, Point.Empty);

			float low, high = low = val;

			// Trace: starting at 10, a next value of 15 gives Up with low=10, high=15. A following
			// 12 gives Down with high=10, low=12.
			for (int index = 0; index < count; index++)
			{
				int pointIndex = from + index;
				float nextValue = (float) data [pointIndex + 1];
				SwingDirection edgeDir;

				// Calculate direction & edges
				if (nextValue > high)
				{
					edgeDir = SwingDirection.Up;
					low = high;
					high = nextValue;
				}
				else
				{
					edgeDir = SwingDirection.Down;
					high = low;
					low = nextValue;
				}

				// Calculate position & size of the box
				float pointLeft, pointRight;
				Layer.AxisX.GetPointBounds (pointIndex, out pointLeft, out pointRight);
				// This centers the bar in its slot. With a slot of 0..10 and a ratio of 0.9, left
				// is 0.5 and width is 9.
				float left = pointLeft + (pointRight - pointLeft) * (1 - barWidthRatio) / 2;
				float width = (pointRight - pointLeft) * barWidthRatio;
				float lowTop = Layer.AxisY.ToWorldFromValue (low);
				float highTop = Layer.AxisY.ToWorldFromValue (high);
				float height = highTop - lowTop;

				RectangleF bounds = new RectangleF (left, lowTop, width, height);
				
				// Create the box
				DataDynamics.ActiveReports.Chart.Graphics.GraphicShape box = CreateLineBox (bounds, edgeDir, seriesView.SeriesStyle);
				if (box != null)
				{
					box.MouseHandler = seriesView.Container;
					// The item index is that of the point the box ends at, not the one it starts
					// from.
					box.ItemIndex = pointIndex + 1;
					boxes.Add (box);
				}

				PointF center = new PointF (left + width / 2, lowTop + height / 2);
				SetPoint (seriesNo, index + 1, center);
			}
			
			// Shapes are sorted before drawing so they are drawn in the order SortShapes gives.
			SortShapes (boxes, device);
			device.DrawShapes (boxes);

			float minX, maxX;
			Layer.AxisX.GetPointBounds (firstPoint, out minX, out maxX);
			float apointbw = (maxX - minX) * barWidthRatio;

			// Moves the drawing plane forward along the Z axis by half of one bar's width.
			DataDynamics.ActiveReports.Chart.Graphics.Vector3d Q =
				DataDynamics.ActiveReports.Chart.Graphics.Vector3d.Sum 
				(
					device.Origin,
					DataDynamics.ActiveReports.Chart.Graphics.Vector3d.Divide (
						DataDynamics.ActiveReports.Chart.Graphics.Vector3d.Multiply (device.AxisZ, apointbw), 2
					)
				);
			device.SetPlane (Q, device.AxisX, device.AxisY);
		}

		protected virtual DataDynamics.ActiveReports.Chart.Graphics.GraphicShape CreateLineBox (RectangleF bounds, SwingDirection direction, ChartCore.StyleBase baseStyle)
		{
			ChartCore.LabelStyle style = baseStyle as ChartCore.LabelStyle;
			// A Down step uses the shadow backdrop and an Up step uses the fill backdrop, both
			// with the same border.
			DataDynamics.ActiveReports.Chart.Graphics.Backdrop backdrop = direction == SwingDirection.Down ? style.ShadowBackdrop : style.FillBackdrop;
			return new ChartRendering.Shapes.RectangleShape (style.Border, backdrop, bounds);
		}

		public override ChartCore.LegendItemBase[] CreateLegendItems (ChartCore.ChartSeries seriesView)
		{
			ChartCore.LabelStyle style = (seriesView.SeriesStyle as ChartCore.LabelStyle);
			// Builds two rectangle markers, one with the fill backdrop and one with the shadow
			// backdrop, matching the two box kinds drawn above.
			return CreateSwingLegendItems (
				ChartCore.LegendMarkerKind.Rectangle,
				style.Border,
				new ChartCore.BackdropElement (style.FillBackdrop),
				ChartCore.LegendMarkerKind.Rectangle,
				style.Border,
				new ChartCore.BackdropElement (style.ShadowBackdrop),
				SeriesRenderer.GetSeriesLabel (seriesView)
			);
		}

		/// <summary>
		/// GapWidth is an alias that reads and writes BarWidthPercent.
		/// </summary>
		public float GapWidth
		{
			get { return BarWidthPercent; }
			set { BarWidthPercent = value; }
		}

		public float BarWidthPercent
		{
			get
			{
				return barWidthRatio * 100;
			}
			set
			{
				// The value is clamped to 0..100 and stored as a ratio. For example, 45 becomes
				// 0.45, 150 becomes 1.0, and -5 becomes 0.
				barWidthRatio = Math.Min (Math.Max (0, value), 100) / 100f;
			}
		}
	}
}

namespace ChartCore
{
	internal abstract class ObjectBase
	{
		protected ObjectBase ()
		{
		}
	}

	internal abstract class RenderableElement : ObjectBase, ChartData.IDrawNotifier
	{
		protected DataDynamics.ActiveReports.Chart.Graphics.AntiAliasMode AntiAliasMode = DataDynamics.ActiveReports.Chart.Graphics.AntiAliasMode.Auto;
		private ChartData.DrawEventHandler preDraw, postDraw;

		protected RenderableElement ()
		{
		}

		public event ChartData.DrawEventHandler PreDraw
		{
			add
			{
				preDraw += value;
			}
			remove
			{
				preDraw -= value;
			}
		}

		public event ChartData.DrawEventHandler PostDraw
		{
			add
			{
				postDraw += value;
			}
			remove
			{
				postDraw -= value;
			}
		}

		public DataDynamics.ActiveReports.Chart.Graphics.AntiAliasMode AntiAlias
		{
			get
			{
				return AntiAliasMode;
			}
			set
			{
				AntiAliasMode = value;
			}
		}

		protected void RaisePreDraw(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device)
		{
			// The element's anti-alias mode is pushed before the handlers run, and RaisePostDraw
			// pops it.
			device.PushAntiAliasMode (AntiAliasMode);

			if (preDraw != null)
			{
				preDraw (this, device);
			}
		}

		protected void RaisePostDraw(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device)
		{
			try
			{
				if (postDraw != null)
				{
					postDraw (this, device);
				}
			}
			finally
			{
				// The pop runs in finally, so the mode stack is restored even if a PostDraw
				// handler throws.
				device.PopAntiAliasMode (AntiAliasMode);
			}
		}
	}

	internal abstract class ChartElement : RenderableElement
	{
		private DataDynamics.ActiveReports.Chart.Graphics.IMouseHandler renderState;

		protected ChartElement ()
		{
		}

		/// <summary>
		/// Holds the mouse handler attached to this element.
		/// </summary>
		public DataDynamics.ActiveReports.Chart.Graphics.IMouseHandler RenderState
		{
			get
			{
				return renderState;
			}
			set
			{
				renderState = value;
			}
		}
	}
}

/*
 * Base for charts drawn from the slices of the first enabled series. Draw sizes the area from the
 * layer axes minus the label block, picks a centre, moves the device plane inside a DeviceScope
 * and then calls the abstract DrawSeriesView. GetSlices turns the point values into Slice entries,
 * raises small values to a minimum and reports their total.
 */
using System;
using System.Drawing;
using System.Collections;
using DataDynamics.ActiveReports.Chart.Graphics;
using Buffers;
using ChartData;
using ChartCore;

namespace Charting
{
	/// <summary>
	/// Base class for charts built from the slices of one series.
	/// </summary>
	internal abstract partial class SliceSeriesRenderer : SeriesRenderer
	{

		abstract protected void DrawSeriesView(GraphicsDevice device, ChartLayer chartLayer, PointF center,
			float layerWidth, float layerHeight, ChartSeries sv);

		protected SliceSeriesRenderer(ChartLayer layer) : base(layer)
		{
		}

		public override void Draw(GraphicsDevice device, ref RenderBuffer layerDrawContext)
		{
			#region  "Radius / rectSize" calc
			float layerWidth = Layer.AxisX.Size;
			// For these two renderer types, printing caps the width at the layer's ContextHeight.
			bool isPie = (this is Pyramid3DChartSeries || this is NeckFunnelRenderer);
			if(device.PrintMode != PrintModeValues.None)
			{
				if(isPie)
					layerWidth = Math.Min(Layer.ContextHeight, layerWidth);
			}
			float layerHeight = Layer.AxisY.Size;
            
			// select first series view
			ChartSeries seriesView = null;

			foreach(ChartSeries sv in GetFilteredSeriesColl())
			{
				seriesView = sv;
				break;
			}
			if(seriesView == null)
				return;

			// Calc pie width and height
			SizeF pieSize;
			CalcPieSize(device, seriesView, out pieSize);

			float width = layerWidth - pieSize.Width;	
			float height = layerHeight - pieSize.Height;
            // The centre sits horizontally in the middle of the space left after the label width,
            // and vertically at half the label height.
            PointF center = new PointF((Layer.AxisX.Size - pieSize.Width) / 2, pieSize.Height / 2);
			FunnelPyramidStyle markerStyle = seriesView.SeriesStyle as FunnelPyramidStyle;
			// A OutsideLabelsPlacement of 0 moves the centre right by the label width.
			if(markerStyle != null && markerStyle.OutsideLabelsPlacement == 0)
				center.X += pieSize.Width;
            using (GraphicsDevice.DeviceScope matrix = new GraphicsDevice.DeviceScope(device))
            {
                Vector3d plane = device.GlobalPlane;
                // Plane X is set to half the ContextHeight only while the DeviceScope is active.
                plane.x = Layer.ContextHeight * 0.5f;
                device.SetPlane(plane, device.LocalPlaneX, device.LocalPlaneY);
                DrawSeriesView(device, Layer,
                    center, width, height, seriesView);

            }
			#endregion
		}

		protected Slice[] GetSlices(ChartSeries sv, out double dataSum)
		{
			int Count = sv.FirstPoint.Count;
			double valueSum = sv.FirstPoint.Aggregate(FrameStyle.Sum);

			ArrayList items = new ArrayList(Count);
			FunnelPyramidStyle kInfo = sv.SeriesStyle as FunnelPyramidStyle;
			double minAngle = 0;
			if(kInfo != null)
				minAngle = valueSum * kInfo.OffsetX / 100;
			dataSum = 0;
			for(int i = 0; i < Count; ++i)
			{
				if(!sv.FirstPoint.IsEmpty(i))
				{
					// Negative values are raised to the minimum too, which is 0 without a
					// FunnelPyramidStyle.
					double itemValue = Math.Max(minAngle, sv.FirstPoint[i]);
					items.Add(new Slice(i, itemValue));
					// dataSum totals the raised values, so it can exceed the raw sum.
					dataSum += itemValue;
				}					
			}
			return (Slice[])items.ToArray(typeof(Slice));
		}

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			return BuildLegendItems(seriesView, LegendMarkerKind.Category);
		}

		public override IEnumerable GetFilteredSeriesColl()
		{
			ArrayList a = new ArrayList();
			foreach(ChartSeries sv in Layer.SeriesCollection)
			{
				if(sv.IsEnabled)
				{
					a.Add(sv);		// Draw only one series view
					break;
				}
			}
			return a;
		}

		public override int SeriesIndex(ScaleMode idx)
		{
			int result = -1;
			switch(idx)
			{
				case ScaleMode.STKX_HIGH: result = 1; break;
				case ScaleMode.STKX_OPEN: result = 0; break;
			}
			return result;
		}

		internal struct Slice
		{
			public int Index;
			public double Value;
			public Slice(int index, double value)
			{
				Index = index;
				Value = value;
			}
			public bool IsZero
			{
				// Values at or below double.Epsilon, including 0, count as zero.
				get { return Value <= double.Epsilon; }
			}
		}
	}
}

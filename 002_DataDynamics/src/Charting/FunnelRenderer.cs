/*
 * Draws a funnel series as a stack of trapezoid segments, either one per point or one per pair of
 * adjacent points. DrawSeriesView uses the proportional layout when the series style sizing is
 * YIsWidth and the standard layout otherwise. Both layouts turn the slices from GetSlices into
 * logical rectangles, scale them to the layer, create segments through the overridable
 * CreateFunnelSegment, let SortFunnelSegment reorder them, and then draw every segment before any
 * marker line. The leftInset and topInset fields are shared state: the proportional layout writes
 * them, and each TrapezoidSegment reads them through LeftInset and TopInset when it draws.
 */
using System;
using System.Collections;
using System.Drawing;

using ChartCore;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	internal partial class FunnelRenderer : SliceSeriesRenderer
	{

		public FunnelRenderer(ChartLayer layer) : base(layer)
		{
		}

		/// <summary>
		/// Neck width. During the proportional layout it is a fraction of the logical width, and it
		/// is converted to pixels before drawing. The standard layout resets it to zero.
		/// </summary>
		private float leftInset = 0.0f;
		protected float LeftInset
		{
			get
			{
				return this.leftInset;
			}
		}

		/// <summary>
		/// Neck end. During the proportional layout it is a logical y offset; before drawing it
		/// becomes an absolute pixel y, center.Y plus the scaled offset. The standard layout resets
		/// it to zero.
		/// </summary>
		private float topInset = 0.0f;
		protected float TopInset
		{
			get
			{
				return this.topInset;
			}
		}

		protected override void DrawSeriesView(GraphicsDevice device, ChartLayer chartLayer, 
			PointF center, float layerWidth, float layerHeight, ChartSeries sv)
		{
			FunnelPyramidStyle seriesStyle = sv.SeriesStyle as FunnelPyramidStyle;
			if (seriesStyle != null && seriesStyle.Stroke == FunnelSizing.YIsWidth)
			{
				this.DrawProportionalFunnel(device, chartLayer, center, layerWidth, layerHeight, sv);
				return;
			}
			this.DrawStandardFunnel(device, chartLayer, center, layerWidth, layerHeight, sv);
		}

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			FunnelPyramidStyle seriesStyle = seriesView.SeriesStyle as FunnelPyramidStyle;
			if (seriesStyle != null && seriesStyle.Stroke == FunnelSizing.YIsWidth)
			{
				// A proportional (YIsWidth) series is marked not highlighted before its legend
				// items are built. Every series gets HLOC legend markers.
				seriesView.Highlighted = false;
			}
			return this.BuildLegendItems(seriesView, LegendMarkerKind.HLOC);			
		}

		protected void DrawProportionalFunnel(GraphicsDevice device, ChartLayer chartLayer, PointF center, 
			float layerWidth, float layerHeight, ChartSeries sv)
		{
			#region 'Prepare test data'
			// There is one segment per point, so a single point is enough here, unlike the
			// standard layout. The maximum absolute value must be positive because it becomes the
			// logical height.
			double maxAbsValue;
			SliceSeriesRenderer.Slice[] points = this.GetSlices(sv, out maxAbsValue);
			int pointCount = points.Length;
			if (pointCount <= 0 || maxAbsValue <= 0)
				return;
			#endregion

			#region 'Abort drawing'
			if (sv.SeriesStyle == null && !sv.PointStyles.HasStyleProvider)
				return;
			#endregion

			#region 'Prepare settings'
			FunnelPyramidStyle seriesStyle = sv.SeriesStyle as FunnelPyramidStyle;
			float topOffset = 0.0f;
			float bottomOffset = 0.0f;
			float itemGap = 0.0f;
			// Without a FunnelPyramidStyle there is no neck and no gap. OffsetY is a gap
			// percentage capped by (100 - pointCount) / (pointCount - 1), computed in integer
			// arithmetic. With 5 points the cap is 95 / 4 = 23, so OffsetY 5 gives itemGap 0.05.
			if (seriesStyle != null)
			{
				// Width and Height of the style are percentages, each capped at 50. Width gives
				// the neck width as a share of the full width, and Height gives the neck length as
				// a share of the maximum value. Width 20 and Height 10 give 0.2 and 0.1.
				topOffset = Math.Min(seriesStyle.Width, 50f) / 100f;
				bottomOffset = Math.Min(seriesStyle.Height, 50f) / 100f;

				// Correct the max item gap using the actual value range - rational!
				itemGap = (pointCount > 1 ? Math.Min(seriesStyle.OffsetY, (100-pointCount)/(pointCount-1)) / 100f : 0.0f);
			}
			#endregion

			var shapes = new ArrayList(pointCount);
			var lines = new ArrayList();

			float logicalWidth = 1f;
			// The logical space is 1 wide and maxAbsValue tall, so segment heights follow the
			// values and widths are fractions of the layer width.
			float logicalHeight = (float)maxAbsValue;

			// Logical scaling factors
			float xFactor = layerWidth / logicalWidth;
			float yFactor = layerHeight / logicalHeight;
			// With maxAbsValue 100 and the offsets 0.2 and 0.1, the neck is 0.2 wide and ends at
			// logical y 10.
			this.leftInset = topOffset * logicalWidth;
			this.topInset = bottomOffset * logicalHeight;
			float localY = 0.0f;

			// Draw from large to small, such that the labels are drawn
			// from the middle to outside!
			for (int pointIndex = pointCount - 1; pointIndex >= 0; pointIndex--)
			{
				#region 'Prepare data'
				// Fills, lines and labels are looked up by the point's index in the series, not by
				// its position in the slice array.
				int originalIndex = points[pointIndex].Index;
				// A zero point gets the smallest positive float so that its segment still has a
				// nonzero height.
				double actualValue = (points[pointIndex].IsZero ? float.Epsilon : points[pointIndex].Value);

				// Preserve the actual proportion between data values
				float localH = (float)actualValue * (1f - ((float)pointCount - 1f) * itemGap);

				// Calculate the position and size of the funnel segment
				float val = ((logicalHeight - this.topInset) > 0f) ? (logicalWidth - this.leftInset) / (logicalHeight - this.topInset) : 10000f;
				// Width at the segment's far edge, localY + localH. It is the neck width up to
				// topInset and then grows linearly with slope val. With the example above, val is
				// 0.8 / 90, so at y 55 the width is 0.2 + 45 * 0.8 / 90 = 0.6. If the neck covers
				// the whole logical height, val is 10000 instead.
				float a = (((localY + localH) <= this.topInset) ? 0f : ((localY + localH - this.topInset) * val));
				a += this.leftInset;
				// Width at the segment's near edge, localY, by the same rule. bottomFactor is this
				// width relative to the far-edge width a, which is the width of the segment's
				// bounds.
				float b = (localY <= this.topInset) ? 0f : ((localY - this.topInset) * val);
				b += this.leftInset;
				float bottomFactor = b / (a + 1E-05f); // avoiding zero division				 
				// The rectangle is as wide as a in pixels and centered on center.X. It is offset
				// from center.Y by yFactor * localY.
				RectangleF bounds = new RectangleF(
					center.X - layerWidth / 2f + xFactor * (logicalWidth - a) / 2f,		// left 
					center.Y + yFactor * localY,										// top
					xFactor * a,														// width
					yFactor * localH);													// height				
				#endregion

				#region 'Draw funnel shape'
				// Create funnel segment
				GraphicShape segment = this.CreateFunnelSegment(bounds, 1f, bottomFactor, originalIndex, sv);
				// A subclass override may return null, and null segments are skipped.
				if (segment != null)
				{
					shapes.Add(segment);
				}
				#endregion

				#region 'Create Markers'
				// Label lines are built only when the default shape's label style has markers.
				// They are collected and drawn after all segments.
				if (sv.DefaultShape != null && sv.DefaultShape.LabelStyle != null && sv.DefaultShape.LabelStyle.Markers.Length > 0)
				{
					lines.AddRange(
						this.CreatePointNumbers(center, bounds, bottomFactor, layerWidth, sv, 
						seriesStyle, originalIndex, chartLayer));
				}
				#endregion

				// Go onto next z-coordinate
				localY += localH + (float)logicalHeight * itemGap;
			}

			// Convert any relative measures to pixel measures
			this.leftInset *= xFactor;
			// Both insets become pixel values here, after every segment is created and before any
			// is drawn, because TrapezoidSegment reads them only in DrawInternal.
			this.topInset = center.Y + this.topInset * yFactor;			

			// Sorting must come after the conversion above. The base hook keeps creation order,
			// from the last slice to the first.
			this.SortFunnelSegment(shapes, device);

			// Render funnel and labels
			foreach (GraphicShape shape in shapes)
				shape.Draw(device);

			// Render all markers if present
			if (lines.Count > 0)
				device.DrawShapes(lines);
		}

		protected void DrawStandardFunnel(GraphicsDevice device, ChartLayer chartLayer, PointF center, 
			float layerWidth, float layerHeight, ChartSeries sv)
		{
			#region 'Prepare test data'
			double maxAbsValue;
			SliceSeriesRenderer.Slice[] points = this.GetSlices(sv, out maxAbsValue);
			int pointCount = points.Length;
			// Each segment spans a pair of neighbours, point i and point i + 1, so at least two
			// points are needed.
			if (pointCount <= 1 || maxAbsValue <= 0)
				return;
			#endregion

			#region 'Abort drawing'
			if (sv.SeriesStyle == null && !sv.PointStyles.HasStyleProvider)
				return;
			#endregion

			// Widths are scaled to the largest value, so a point with this value spans the full
			// layer width.
			double maxValue = Double.MinValue;
			int i;
			for (i = 0; i < pointCount; i++)
				maxValue = Math.Max(maxValue, points[i].Value);

			#region 'Calculate funnel segment dimensions'
			FunnelPyramidStyle seriesStyle = sv.SeriesStyle as FunnelPyramidStyle;
			float itemGap = 0.0f;
			// This is the same integer-capped gap as in the proportional layout. Because
			// pointCount is at least 2, the divisor is never zero; with 4 points the cap is 96 / 3
			// = 32.
			if (seriesStyle != null)
			{
				// Correct the max item gap using the actual value range - rational!
				itemGap = Math.Min(seriesStyle.OffsetY, (100-pointCount)/(pointCount-1)) / 100f;
			}
			#endregion

			var shapes = new ArrayList(pointCount);
			var lines = new ArrayList();

			float logicalWidth = (float)maxValue;
			// The logical height is one unit per pair of neighbours, so 4 points give a height of
			// 3 and three segments.
			float logicalHeight = pointCount - 1;

			// Logical scaling factors
			float xFactor = layerWidth / logicalWidth;
			float yFactor = layerHeight / logicalHeight;
			// The insets are reset so that values left by an earlier proportional draw are not
			// read by these segments.
			this.leftInset = 0.0f;
			this.topInset = 0.0f;
			float localY = 0.0f;

			// Draw from small to large, such that the labels are drawn 
			// from the outside to inside ("from the top")
			for (i = pointCount - 2; i >= 0 ; i--)
			{
				#region 'Prepare data'
				int currentOriginalIndex = points[i].Index;
				int nextOriginalIndex = points[i+1].Index;
				double actualTopValue = (points[i].IsZero ? Double.Epsilon : points[i].Value);
				double actualBottomValue = (points[i+1].IsZero ? Double.Epsilon : points[i+1].Value);
				
				// Each segment is one unit minus the gaps, and the cursor then advances by localH
				// + (pointCount - 1) * itemGap. With 4 points and itemGap 0.05, localH is 0.9 and
				// each step is 1.05.
				float localH = 1.0f - ((float)pointCount - 2f) * itemGap;
				float localW = logicalWidth;
				// The factors are the two points' values as fractions of the largest value, and
				// TrapezoidSegment narrows the full-width bounds to them. Values 50 and 80 with a
				// maximum of 100 give 0.5 and 0.8.
				float topFactor = (float)(actualTopValue / logicalWidth);
				float bottomFactor = (float)(actualBottomValue / logicalWidth);

				// Calculate the position and size of the funnel segment (total number of value
				// gaps is 'pointCount - 1'!)
				RectangleF bounds = new RectangleF(
					center.X - layerWidth / 2f,					// left 
					center.Y + yFactor * localY,				// top
					xFactor * localW,							// width
					yFactor * localH);							// height				
				#endregion

				#region 'Draw funnel shape'
				// Create funnel segment
				GraphicShape segment = this.CreateFunnelSegment(bounds, topFactor, bottomFactor, currentOriginalIndex, sv);
				if (segment != null)
				{
					shapes.Add(segment);
				}
				#endregion

				#region 'Create Markers'
				if (sv.DefaultShape != null && sv.DefaultShape.LabelStyle != null && sv.DefaultShape.LabelStyle.Markers.Length > 0)
				{
					// Current point
					lines.AddRange(
						this.CreatePointNumbersAt(
						center, bounds, 
						topFactor, bounds.Height, 
						layerWidth, sv, 
						seriesStyle, currentOriginalIndex, chartLayer));

					// On last point render bottom marker too
					if (i == pointCount - 2)
					{
						// The first iteration handles the last pair, so point pointCount - 1 gets
						// its label here, at height 0 and using bottomFactor. Every other point is
						// labelled as the current point of its own segment.
						lines.AddRange(
							this.CreatePointNumbersAt(
							center, bounds, 
							bottomFactor, 0.0f, 
							layerWidth, sv, 
							seriesStyle, nextOriginalIndex, chartLayer));
					}
				}
				#endregion

				// Go onto next z-coordinate
				localY += localH + (pointCount - 1) * itemGap;
			}
			
			// The base version keeps creation order, from the last pair to the first.
			this.SortFunnelSegment(shapes, device);
			
			// Render funnel and labels
			foreach (GraphicShape shape in shapes)
				shape.Draw(device);
			
			// Render all markers if present
			if (lines.Count > 0)
				device.DrawShapes(lines);
		}

		/// <summary>
		/// The fill is fitted to bounds through GetPointBackdrop, and the outline comes from the
		/// point's line. Both are looked up by the point's series index, and the series container
		/// handles mouse input.
		/// </summary>
		protected virtual GraphicShape CreateFunnelSegment(RectangleF bounds, float topFactor, float bottomFactor, int itemIndex, ChartSeries sv)
		{
			FunnelRenderer.TrapezoidSegment segment = new FunnelRenderer.TrapezoidSegment(bounds, topFactor, bottomFactor, this, itemIndex, sv.Container);
			segment.Fill = sv.GetPointBackdrop(itemIndex, bounds, false);
			segment.Outline = sv.GetPointLine(itemIndex);

			return segment;
		}

		/// <summary>
		/// Empty here, so shapes are drawn in the order they were added. A subclass can reorder the
		/// list before drawing.
		/// </summary>
		protected virtual void SortFunnelSegment(ArrayList shapes, GraphicsDevice device)
		{
		}

		/// <summary>
		/// A flat polygon for one segment. The edge at the top of bounds is scaled by bottomFactor
		/// and the edge at the bottom by topFactor, and both are centered in bounds.
		/// </summary>
		private class TrapezoidSegment : GraphicShape
		{
			private RectangleF bounds;
			private float topFactor;
			private float bottomFactor;
			private FunnelRenderer funnel;

			private Line outline;
			public Line Outline
			{
				get
				{
					return this.outline;
				}
				set
				{
					this.outline = value;
				}
			}

			private Backdrop fill;
			public Backdrop Fill
			{
				get
				{
					return this.fill;
				}
				set
				{
					this.fill = value;
				}
			}

			public TrapezoidSegment(RectangleF bounds, float topFactor, float bottomFactor, 
				FunnelRenderer funnel, int itemIndex, IMouseHandler mouseHandler) : base(itemIndex, mouseHandler)
			{
				this.bounds = bounds;
				this.topFactor = topFactor;
				this.bottomFactor = bottomFactor;
				this.funnel = funnel;
			}
			protected override void DrawInternal(GraphicsDevice device)
			{
				float l = this.bounds.X;
				float t = this.bounds.Y;
				float w = this.bounds.Width;
				float h = this.bounds.Height;

				// The insets are read at draw time, so they must already be in pixels: TopInset as
				// an absolute y and LeftInset as a width.
				float ny = this.funnel.TopInset;
				float nw = this.funnel.LeftInset;
				
				// The neck y decides the outline. At or above the top it is a trapezoid from the
				// factors, and at or below the bottom it is a rectangle nw wide. Otherwise it has
				// six points: the neck down to ny, then straight out to the full width w at the
				// bottom.
				PointF[] pts;
				if (ny <= t)
				{
					// 1. Case: Classic funnel, no neck.
					pts = new PointF[] {
										   new PointF(l + w*(1f-this.bottomFactor)/2f, t),
										   new PointF(l + w*(1f-this.topFactor)/2f, t+h),
										   new PointF(l + w*(1f+this.topFactor)/2f, t+h),
										   new PointF(l + w*(1f+this.bottomFactor)/2f, t)};
				}
					
				else if (ny >= t+h)
				{
					// 2. Case: Neck only, a rectangle of the neck width.
					pts = new PointF[] {
										   new PointF(l + (w-nw)/2f, t),
										   new PointF(l + (w-nw)/2f, t+h),
										   new PointF(l + (w+nw)/2f, t+h),
										   new PointF(l + (w+nw)/2f, t)};
				}
				else
				{
					// 3. Case : Composition of classic funnel and rectangle
					pts = new PointF[] {
										   new PointF(l + (w-nw)/2f, t),
										   new PointF(l + (w-nw)/2f, ny),
										   new PointF(l, t+h),
										   new PointF(l + w, t+h),
										   new PointF(l + (w+nw)/2f, ny),
										   new PointF(l + (w+nw)/2f, t)};
				}

				// Draw backdrop and border
				if (this.Fill != null && !this.Fill.IsInvisible)
				{
					// The polygon is filled first, so the outline is drawn over the fill.
					device.DrawPolygon(this.Fill, pts);
				}
				if (this.Outline != null)
				{
					device.DrawPolyline(this.Outline, pts, true);
				}
			}
		}

		
	}
}

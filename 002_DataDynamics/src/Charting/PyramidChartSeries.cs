/*
 * Draws a pyramid from the slices GetSlices returns. DrawSeriesView scales each value to a share
 * of the layer height, stacks segments from center.Y with optional gaps, and narrows each one in
 * proportion to the height left, so the edges taper toward the end of the maxValue height.
 * CreatePyramidSegment and SortPyramidSegment are the hooks subclasses replace. The flat view
 * draws trapezoids in slice order. Pyramid3DChartSeries draws 3D bars or cones sorted by distance
 * from the current plane. Label shapes are drawn after all segments.
 */
using System;
using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	/// <summary>
	/// Implements classic pyramid visualization.
	/// </summary>
	internal partial class PyramidChartSeries : SliceSeriesRenderer
	{

		/// <summary>
		/// Construct pyramid. 
		/// </summary>
		public PyramidChartSeries(ChartCore.ChartLayer layer):base(layer){}

		#region PyramidView Members

		#region Member functions
		protected override void DrawSeriesView(GraphicsDevice device, ChartCore.ChartLayer chartLayer, PointF center, float layerWidth, float layerHeight, ChartCore.ChartSeries sv)
		{
			double maxValue;
			SliceSeriesRenderer.Slice[] toDrawParams = this.GetSlices(sv, out maxValue);

			int itemsNum = toDrawParams.Length;
			// maxValue must be positive because it is the divisor behind heightScale.
			if(itemsNum <= 0 || maxValue <= 0)
				return;

			// A series with no style of its own is skipped unless its point styles are visible.
			if (sv.SeriesStyle == null && !sv.PointStyles.IsVisible)
			{
				return;
			}
			
			ChartCore.FunnelPyramidStyle pStyle = sv.SeriesStyle as ChartCore.FunnelPyramidStyle;
			float horizScale = 1;
			float vertScale = (float) maxValue;
			float spaceScale = 0f;

			// Gaps apply only with several items, as OffsetY percent capped by (100 - itemsNum) /
			// (itemsNum - 1). Five items with OffsetY 10 give 0.1.
			if (pStyle != null && itemsNum > 1)
				spaceScale = Math.Min(pStyle.OffsetY, (100 - itemsNum) / (itemsNum - 1)) / 100f;

			ArrayList shapes = new ArrayList(itemsNum);
			ArrayList points = new ArrayList();

			float widthScale = layerWidth / horizScale;
			float heightScale = layerHeight / vertScale;

			#region Normalize pyramid elements
			float topQuot = 0f;
			for (int i = 0; i < itemsNum; i+=1)
			{
				int pos = toDrawParams[i].Index;
				// A zero slice gets double.Epsilon, so it keeps a segment of near-zero height.
				double ownerValue = (toDrawParams[i].IsZero) ?  double.Epsilon : toDrawParams[i].Value;
				// Each value shrinks by the total gap share. For example, four items with
				// spaceScale 0.1 keep 70% of each value.
				float factor = (float) ownerValue * (1 - (itemsNum - 1) * spaceScale);
				float pyramidHeight = (vertScale - topQuot) * horizScale / vertScale;
				// top is the far edge width relative to the near edge. With maxValue 100 and
				// values 60 and 40 and no gaps, the first segment has full width and top 0.4. The
				// second starts at width 0.4 with top 0, ending in a point.
				float top = Math.Max(0, ((vertScale - topQuot - factor ) / (vertScale - topQuot)));
			
				// Bounds are centred on center.X and offset vertically by topQuot times
				// heightScale.
				RectangleF bounds = new RectangleF(center.X + widthScale * (horizScale - pyramidHeight) / 2 - layerWidth/2,
					center.Y + heightScale * topQuot, widthScale * pyramidHeight, heightScale * factor);

				GraphicShape shape = CreatePyramidSegment(bounds, top, pos, sv);

				shapes.Add(shape);
				// Labels are collected only when the default shape has non-empty label text.
				if (sv.DefaultShape != null && sv.DefaultShape.LabelStyle != null && sv.DefaultShape.LabelStyle.Text.Length > 0)
				{
					points.AddRange(CreatePointNumbers(center, bounds, top, layerWidth, sv, pStyle, pos, chartLayer));
				}
				// The next segment starts after this value plus one gap.
				topQuot += factor + vertScale * spaceScale;
			}

			#endregion

			#region Sort and draw

			// Segments are sorted first, and labels are drawn only after every segment.
			SortPyramidSegment(shapes, device);
			foreach (GraphicShape shape in shapes)
				shape.Draw(device);


			if(points.Count > 0)
				device.DrawCascadeShapes(points);
			#endregion
		}
		#endregion

		#region For inheritors
		//This method assumes that ordered array of pyramid segments will be drawn.
		//So inheritors must override at least one of this methods.
		protected virtual GraphicShape CreatePyramidSegment(RectangleF bounds, float topFactor, int itemIndex, ChartCore.ChartSeries sv)
		{
			PyramidSegment shape = new PyramidSegment(bounds, topFactor, itemIndex, sv.Container);
			shape.FillBackdrop = sv.GetPointBackdrop(itemIndex, bounds, false);
			shape.OutlineStyle = sv.GetPointLine(itemIndex);  
			return shape;
		}		

		//Sorts the segments before drawing; the classic pyramid keeps their order.
		protected virtual void SortPyramidSegment(ArrayList shapes, GraphicsDevice device){ }

		#endregion

		#endregion

		//Backdrop segments of pyramid
		private class PyramidSegment : GraphicShape
		{
			private RectangleF segmentBounds;
			private float topFactor;

			private Line line;
			private Backdrop background;

			public Backdrop FillBackdrop
			{
				get{return this.background;}
				set{this.background = value;}
			}

			public Line OutlineStyle
			{
				get{return this.line;}
				set{this.line = value;}
			}

			public PyramidSegment(RectangleF bounds, float topFactor, int itemIndex, IMouseHandler mouseHandler):base(itemIndex, mouseHandler)
			{
				this.segmentBounds = bounds;
				this.topFactor = topFactor;
			}


			protected override void DrawInternal(GraphicsDevice device)
			{
				float x=this.segmentBounds.X;
				float y=this.segmentBounds.Y;
				float width=this.segmentBounds.Width;
				float height=this.segmentBounds.Height;

				// The edge at y spans the full width. The opposite edge is topFactor of it,
				// centred, so consecutive segments form one tapering outline.
				PointF[] points = new PointF[]
					{
						new PointF(x,y),
						new PointF(x + width*(1-this.topFactor)/2, y+height),
						new PointF(x + width*(1+this.topFactor)/2, y+height),
						new PointF(x + width, y)
					};

				// Fill is skipped when missing or invisible, and the outline is drawn as a closed
				// path.
				if (this.FillBackdrop != null && !this.FillBackdrop.IsInvisible)
					device.FillPath(this.FillBackdrop, points);

				if (this.OutlineStyle != null)
					device.DrawPath(this.OutlineStyle, points, true);
			}
		}
	}
	/// <summary>
	/// Implements 3D pyramid visualization with depth-sorted segments.
	/// </summary>
	internal sealed partial class Pyramid3DChartSeries : PyramidChartSeries
	{
		#region Construction and initializing
		//Public constructor
		public Pyramid3DChartSeries(ChartCore.ChartLayer layer):base(layer)
		{ }
		#endregion

		#region Abstract members implementation
		//Creates 3D pyramid segments.
		protected override GraphicShape CreatePyramidSegment(RectangleF bounds, float topFactor, int itemIndex, ChartCore.ChartSeries sv)
		{
			SortedPyramidSegment shape = new SortedPyramidSegment(bounds, topFactor, itemIndex, sv);
			
			shape.FillBackdrop = sv.GetPointBackdrop(itemIndex, bounds, false);
			shape.OutlineStyle = sv.GetPointLine(itemIndex);
			
			return shape;
		}
		//Sorts segments by their distance from the current plane
		protected override void SortPyramidSegment(ArrayList shapes, GraphicsDevice device)
		{
			shapes.Sort(new SortedPyramidSegment.PyramidDepthComparer(device));
		}

		#endregion

		// Segment drawn as a 3D bar or a cone, depending on the label mode
		private partial class SortedPyramidSegment : GraphicShape
		{
			private RectangleF bounds;
			private float topFactor;
			private PointF center;
			private ChartCore.PyramidBase labelStyle;
			private float rotation;
																					
			private Line line;
			private Backdrop background;

			public Backdrop FillBackdrop
			{
				get{return this.background;}
				set{this.background = value;}
			}

			public Line OutlineStyle
			{
				get{return this.line;}
				set{this.line = value;}
			}

			public PointF Center{get{return this.center;}}

			protected override void DrawInternal(GraphicsDevice device)
			{
				GraphicShape shape;
				// Square mode uses a Bar3DShape, with topFactor as top radius and rotation as
				// bottom radius. Any other mode uses a cone narrowed by topFactor.
				if (this.labelStyle == ChartCore.PyramidBase.Square)
				{
					ChartRendering.Shapes.Bar3DShape bar = new ChartRendering.Shapes.Bar3DShape(this.OutlineStyle, this.FillBackdrop, this.bounds);
					bar.TopRadius = this.topFactor;
					bar.BottomRadius = rotation;
					bar.Pitch = 4;
					bar.Scale = 1f;
					shape = bar;
				}
				else
				{
					ChartRendering.Shapes.ConeShape cone = new ChartRendering.Shapes.ConeShape(this.OutlineStyle, this.FillBackdrop, this.bounds);
					cone.TopRadiusFactor = this.topFactor;
					cone.Depth = 1f;
					shape = cone;
				}
				device.Draw(shape);
			}

			
			//Orders segments so that the ones farther from the current plane come first
			internal sealed class PyramidDepthComparer : IComparer
			{
				private Vector3d currentPlane;
				public PyramidDepthComparer(GraphicsDevice device)
				{
					this.currentPlane = device.GetCurrentPlane();
				}
				#region IComparer Members

				/// <summary>
				/// The segment whose centre Y is farther from the plane sorts first. With the plane
				/// at Y 0 and centres at 10 and 30, the one at 30 comes first.
				/// </summary>
				public int Compare(object x, object y)
				{
					if(x == y)
						return 0;

					SortedPyramidSegment first = (SortedPyramidSegment) x;
					SortedPyramidSegment second = (SortedPyramidSegment) y;

					double sub1 = Math.Abs(this.currentPlane.Y - first.Center.Y);
					double sub2 = Math.Abs(this.currentPlane.Y - second.Center.Y);

					return Math.Sign(sub2 - sub1);
				}

				#endregion

			}
		}
	}
}

/*
 * Draws funnel segments as 3D solids instead of flat trapezoids. Each NeckedSegment reads the neck
 * position and width from the FunnelRenderer insets when it draws. It picks a tapered, straight or
 * necked solid depending on where the neck ends relative to its bounds, and draws it in a local
 * plane set on the device. Before drawing, segments are sorted by how far their Anchor lies from
 * the eye vector along Y. NeckShape builds the necked solid from discs and polar polygons, drawn
 * in an order that depends on which faces turn toward the observer.
 */
using System;
using System.Collections;
using System.Drawing;

using ChartCore;
using ChartRendering.Shapes;
using DataDynamics.ActiveReports.Chart;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	internal sealed partial class NeckFunnelRenderer : FunnelRenderer
	{
		public NeckFunnelRenderer(ChartLayer layer) : base(layer)
		{
		}

		/// <summary>
		/// This is the floor for the neck width, so a zero LeftInset still yields a positive neck.
		/// </summary>
		private static float minNeckWidth = 0.1f;

		/// <summary>
		/// The fill and outline lookup is the same as in the base class; only the segment type
		/// differs.
		/// </summary>
		protected override GraphicShape CreateFunnelSegment(RectangleF bounds, float topFactor, float bottomFactor, int itemIndex, ChartSeries sv)
		{
			NeckFunnelRenderer.NeckedSegment segment = new NeckFunnelRenderer.NeckedSegment(bounds, topFactor, bottomFactor, this, itemIndex, sv);
			if (segment != null)
			{
				segment.Fill = sv.GetPointBackdrop(itemIndex, bounds, false);
				segment.Outline = sv.GetPointLine(itemIndex);
			}

			return segment;
		}

		protected override void SortFunnelSegment(ArrayList shapes, GraphicsDevice device)
		{
			// Reorders the segments with the comparer below before FunnelRenderer draws them in
			// list order. Every entry must be a NeckedSegment because the comparer casts to it.
			shapes.Sort(new NeckedSegment.SegmentYComparer(device));
		}

		private partial class NeckedSegment : GraphicShape
		{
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

			private const int BarSides = 4;
			private const float BarHeight = 1f;

			private PointF anchor;
			public PointF Anchor
			{
				get
				{
					return this.anchor;
				}
			}

			private RectangleF bounds;
			private float topFactor;
			private float bottomFactor;
			private NeckFunnelRenderer renderer;
			private PyramidBase labelMode;
			private float shapeDepth;
			private Line outline;
			private Backdrop fill;					
			
			protected override void DrawInternal(GraphicsDevice device)
			{
				// Edge widths in pixels. A segment narrower than one pixel at both edges is
				// skipped.
				float topWidth = this.topFactor * this.bounds.Width;
				float bottomWidth = this.bottomFactor * this.bounds.Width;

				// Draw nothing if there is nothing to draw
				if (topWidth < 1 && bottomWidth < 1)
					return;

				float neckY = this.renderer.TopInset;
				// LeftInset is already in pixels at draw time, and the floor keeps the neck width
				// above zero.
				float neckWidth = Math.Max(this.renderer.LeftInset, NeckFunnelRenderer.minNeckWidth);

				// True when the top edge is at least as wide as the bottom edge. A zero
				// bottomWidth gives an infinite ratio, so the top counts as wider.
				bool zLargerWidth = topWidth / bottomWidth < 1 ? false : true;

				// Order matters: 
				// - normal z-up
				// - rotate z with rectangle width
				// - translate with rectangle height
				Vector3d modelMatrix = device.Origin;
				Vector3d xAxis = device.AxisX;
				Vector3d yAxis = device.AxisY;

				RectangleF localBounds;
				float localFactor;
				// The local bounds are centered on x 0 and are as wide as the wider edge.
				// localFactor is the narrower edge relative to it, so 30 and 60 give 0.5. The
				// origin is the top center of the bounds when the bottom is wider. Otherwise it is
				// the bottom center, and the axes are negated below.
				if (!zLargerWidth)
				{
					// Vertical case, width is narrower, 
					// rotate z-width about "local 1" axis
					localBounds = new RectangleF(-bottomWidth/2f, 0.0f, bottomWidth, this.bounds.Height);
					localFactor = topWidth / bottomWidth;
					// VERTICAL CASE: rotate about axis 1
					modelMatrix = Vector3d.Sum(modelMatrix, 
						Vector3d.Sum(Vector3d.Multiply(xAxis, this.bounds.X + this.bounds.Width/2f),
						Vector3d.Multiply(yAxis, this.bounds.Y)));
				}	
				else
				{
					localBounds = new RectangleF(-topWidth/2f, 0.0f, topWidth, this.bounds.Height);
					localFactor = bottomWidth / topWidth;
					// HORIZONTAL CASE: rotate about axis 0
					modelMatrix = Vector3d.Sum(modelMatrix, 
						Vector3d.Sum(Vector3d.Multiply(xAxis, this.bounds.X + this.bounds.Width/2f),
						Vector3d.Multiply(yAxis, this.bounds.Y + this.bounds.Height)));
				}
					
				
				GraphicShape shape;
				// When the neck end lies strictly inside the bounds, the solid is necked, with a
				// neck length of neckY - bounds.Y. When it is at or before the top edge, the solid
				// is tapered; when it is at or past the bottom edge, the solid is straight.
				if (this.bounds.Y < neckY && neckY < this.bounds.Y + this.bounds.Height)
				{
					// Shape has neck!
					shape = this.CreateNeckShape(localBounds, neckWidth, neckY - this.bounds.Y);
				}
				else if (neckY <= this.bounds.Y)
				{
					// No neck!
					shape = this.CreateTaperedShape(localBounds, localFactor);
				}
				else
				{
					// Neck is above top edge - draw cylinder
					shape = this.CreateRectangularShape(localBounds, neckWidth);
				}

				// The plane set here is applied while this shape draws, inside the DeviceScope
				// using block.
				using (var state = new GraphicsDevice.DeviceScope(device))
				{
					// Set transformed local z-axis - z-up to positive neck!
					if (!zLargerWidth)
						device.SetPlane(modelMatrix, xAxis, yAxis);
					else
						device.SetPlane(modelMatrix, Vector3d.Negate(xAxis), Vector3d.Negate(yAxis));

					device.DrawShape(shape);
				}				
			}

			protected GraphicShape CreateTaperedShape(RectangleF localBounds, float localFactor)
			{
				GraphicShape shape;
#pragma warning disable 618
				// A square base gives a four-sided Bar3DShape tapered by localFactor. Any other
				// base gives a cone whose top radius is scaled by localFactor. Warning 618, the
				// use of obsolete members, is silenced around these calls.
				if (this.labelMode == PyramidBase.Square)
				{
					Bar3DShape bar = new Bar3DShape(this.Outline, this.Fill, localBounds);
					{
						bar.RelativeWidth = localFactor;
						bar.Angle = this.shapeDepth;
						bar.Sides = 4;
						bar.BottomWidthPct = 1f;
					}
					shape = bar;
				}
				else
				{
					ConeShape cone = new ConeShape(this.Outline, this.Fill, localBounds);
					{
						cone.TopRadiusFactor = localFactor;
						cone.Depth = 1f;
					}
					shape = cone;
				}
					
#pragma warning restore 618
				return shape;
			}
			protected GraphicShape CreateRectangularShape(RectangleF localBounds, float neckWidth)
			{
				GraphicShape shape;
#pragma warning disable 618
				// Factor 1 keeps both ends as wide as localBounds, giving a straight prism or
				// cylinder.
				if (this.labelMode == PyramidBase.Square)
				{
					Bar3DShape bar = new Bar3DShape(this.Outline, this.Fill, localBounds);
					{
						bar.RelativeWidth = 1f;
						bar.Angle = this.shapeDepth;
						bar.Sides = 4;
						bar.BottomWidthPct = 1f;
					}
					shape = bar;
				}
				else 
				{
					ConeShape cone = new ConeShape(this.Outline, this.Fill, localBounds);
					{
						cone.TopRadiusFactor = 1f;
						cone.Depth = 1f;
					}
					shape = cone;
				}
					
#pragma warning restore 618
				return shape;
			}
			protected GraphicShape CreateNeckShape(RectangleF localBounds, float neckWidth, float neckHeight)
			{
				GraphicShape shape;
#pragma warning disable 618
				// A square base draws the neck as a bar tapered to neckWidth / localBounds.Width.
				// Other bases use NeckShape, or no shape when the width or length is not positive.
				if (this.labelMode == PyramidBase.Square)
				{
					Bar3DShape bar = new Bar3DShape(this.Outline, this.Fill, localBounds);
					{
						bar.RelativeWidth = neckWidth / localBounds.Width;
						bar.Angle = this.shapeDepth;
						bar.Sides = 4;
						bar.BottomWidthPct = 1f;
					}
					shape = bar;
				}
				else
				{
					// neck only if all necessary arguments valid
					if (neckWidth > 0 && neckHeight > 0)
						shape = new NeckShape(this.Outline, this.Fill, localBounds, neckWidth, neckHeight);
					else
						shape = null;
				}
				
#pragma warning restore 618
				return shape;
			}

			/// <summary>
			/// Orders segments by decreasing distance between the eye vector's Y and the segment
			/// Anchor's Y, so segments farther in Y are drawn first. With eye Y 0 and anchors at 10
			/// and 50, the anchor at 50 comes first.
			/// </summary>
			internal sealed class SegmentYComparer : System.Collections.IComparer
			{
				private Vector3d viewPlane;
				public SegmentYComparer(GraphicsDevice device)
				{
					this.viewPlane = device.GetEyeVector();
				}
				#region IComparer Members

				public int Compare(object x, object y)
				{
					// Identical references compare equal. Otherwise both arguments must be
					// NeckedSegment instances, or the casts throw InvalidCastException.
					if (x == y)
						return 0;

					NeckFunnelRenderer.NeckedSegment f2 = (NeckFunnelRenderer.NeckedSegment) x;
					NeckFunnelRenderer.NeckedSegment f3 = (NeckFunnelRenderer.NeckedSegment) y;

					double f1_delta = Math.Abs(this.viewPlane.Y - f2.Anchor.Y);
					double f2_delta = Math.Abs(this.viewPlane.Y - f3.Anchor.Y);
					return Math.Sign(f2_delta - f1_delta);
				}

				#endregion
			}

		}

		/// <summary>
		/// A solid made of a tapered body from the base to the neck start, a straight neck above
		/// it, a base disc and a disc closing the neck.
		/// </summary>
		private class NeckShape : GraphicShape
		{
			private RectangleF bounds;
			private float neckWidth = 0f;
			private float neckHeight = 0f;
			private Line outline = null;
			private Backdrop fill = null;	

			public NeckShape(Line lineStyle, Backdrop fillStyle, RectangleF bounds, float neckWidth, float neckHeight)
			{
				// set members
				if (neckWidth <= 0f || neckWidth - bounds.Width > 0.001f) throw new System.ArgumentException("Neck.ctor: neckWidth must be in a valid range!");
				// Width and length must be positive and may exceed the bounds by at most 0.001;
				// otherwise the constructor throws ArgumentException.
				if (neckHeight <= 0f || neckHeight - bounds.Height > 0.001f) throw new System.ArgumentException("Neck.ctor: neckHeight must be in a valid range!");
				this.outline = lineStyle;
				this.fill = fillStyle;
				this.bounds = bounds;
				this.neckWidth = neckWidth;
				this.neckHeight = neckHeight;

			}

			protected override void DrawInternal(GraphicsDevice device)
			{
				using (new GraphicsDevice.DeviceScope(device))
				{
					// The local z axis is the negated device z axis.
					Vector3d coordSys = device.AxisX, 
						yAxis = device.AxisY,
						zAxis = Vector3d.Negate(device.AxisZ);

					// square bounds of the neck
					RectangleF neckBounds = new RectangleF(-neckWidth/2f, -neckWidth/2f, neckWidth, neckWidth);
					// Both cross sections are squares centered on 0. The neck's side is neckWidth,
					// the base's side is the full bounds width, and neckRadius is their ratio: a
					// neck of 20 in bounds of 80 gives 0.25.
					RectangleF baseBounds = new RectangleF(-bounds.Width/2f, -bounds.Width/2f, bounds.Width, bounds.Width);
					float neckRadius = neckWidth / bounds.Width;
					float baseHeight = bounds.Height;

					// The local origin is at the horizontal center of the bounds and at bounds.Y.
					Vector3d model = device.Origin;
					model = Vector3d.Sum(model, Vector3d.Multiply(coordSys, bounds.X + bounds.Width/2f));
					model = Vector3d.Sum(model, Vector3d.Multiply(yAxis, bounds.Y));
						
						// Drawing order of the base disc
						int triItemA = device.IsPlaneOrientedToObserver(model, coordSys, Vector3d.Negate(zAxis)) ? 3 : 0;
						
						// Drawing order of the top disc of the neck
						int triItemB = device.IsPlaneOrientedToObserver(Vector3d.Sum(model, Vector3d.Multiply(yAxis, baseHeight)), coordSys, zAxis) ? 3 : 0;
						
						// Order of the truncated base plane and the cylinder!
						bool cylinderFirst = device.IsPlaneOrientedToObserver(Vector3d.Sum(model, Vector3d.Multiply(yAxis, baseHeight - neckHeight)), coordSys, zAxis);					
						int cylinderX = cylinderFirst ? 1 : 2;		// For the cylinder
						int neckIndex = cylinderFirst ? 2 : 1;		// For the eventual neck

					// Four slots are drawn in order. Each disc goes to slot 3 when its plane faces
					// the observer and to slot 0 otherwise, so visible caps are drawn last. The
					// body and neck take slots 1 and 2, with the body first when the plane at the
					// neck start faces the observer.
					for (int i = 0; i < 4; i++)
					{					

						if (i == triItemA)
						{
							device.SetPlane(model, coordSys, Vector3d.Negate(zAxis));
							// A full-turn sector, from 0 to 6.2831855 radians, with radius half
							// the base width: the base disc.
							device.DrawSector(outline, fill, new PointF(0,0), 0f, 0f, baseBounds.Width/2f, baseBounds.Width/2f, 0.0f, 6.2831855f, false);
						}
						// The neck cap is drawn only when the neck is wider than one pixel.
						if (i == triItemB && neckWidth > 1f)
						{
							device.SetPlane(Vector3d.Sum(model, Vector3d.Multiply(yAxis, baseHeight)), coordSys, zAxis);
							device.DrawSector(outline, fill, new PointF(0,0), 0f, 0f, neckWidth/2f, neckWidth/2f, 0.0f, 6.2831855f, false);

						}

						if (i == cylinderX)
						{
							device.SetPlane(model, coordSys, zAxis);

							// The body runs from the base to the neck start, is baseHeight -
							// neckHeight long, tapers with neckRadius and is drawn without an
							// outline.
							device.DrawPolarPolygon(null, fill, new PointF(0,0),
								baseBounds, baseHeight - neckHeight, 0.0f, 6.2831855f, neckRadius);
						}
						// The neck is skipped when it is shorter or narrower than one pixel. It
						// starts at baseHeight - neckHeight and uses the factor 0.99.
						if (i == neckIndex && neckHeight > 1f && neckBounds.Width > 1f && neckBounds.Height > 1f)
						{
							device.SetPlane(Vector3d.Sum(model, Vector3d.Multiply(yAxis, baseHeight - neckHeight)), coordSys, zAxis);

							device.DrawPolarPolygon(null, fill, new PointF(0,0),
								neckBounds, neckHeight, 0.0f, 6.2831855f, 0.99f);

						}
					}
				}
			}

		}

	}
}

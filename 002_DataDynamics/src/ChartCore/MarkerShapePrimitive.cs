/*
 * Draws one marker shape around a centre point with an optional fill and outline. DrawInternal
 * builds a square of side Radius around Center and fits the fill to it. It then either swaps in
 * the chosen shape's corner points, which are filled and outlined as a closed polygon, or draws
 * crosses and circles directly. Triangle orientation follows the fill's IsInvertedY flag.
 */
using System;

using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	internal partial class MarkerShapePrimitive : GraphicShape
	{
		private PointF chord;

		public MarkerShapePrimitive(LegendMarker.MarkerShape shape, PointF center, float size)
		{
			this.shape = shape;
			chord = center;
			this.size = size;
		}

		public PointF Center
		{
			get { return chord; }
			set { chord = value; }
		}

		private float size;

		/// <summary>
		/// DrawInternal uses this as the full side length, extending half of it on each side of
		/// Center.
		/// </summary>
		public float Radius
		{
			get { return size; }
			set { size = value; }
		}

		private LegendMarker.MarkerShape shape;

		public LegendMarker.MarkerShape Shape
		{
			get { return shape; }
			set { shape = value; }
		}

		private Backdrop backdrop;

		public Backdrop Fill
		{
			get { return backdrop; }
			set { backdrop = value; }
		}

		private Line border;

		public Line Outline
		{
			get { return border; }
			set { border = value; }
		}

		protected override void DrawInternal(GraphicsDevice d)
		{
			// Nothing is drawn at zero radius, for shape None, or when there is neither a fill nor
			// an outline.
			if(Radius == 0 || Shape == LegendMarker.MarkerShape.None || (backdrop == null && border == null))
				return;

			PointF[] ptfMarkerInterior = null;

			float fHalfMarkerSize = Radius / 2;
			float atoms = Radius * K * 0.88f;

			// prepare the points lists
			PointF[] ptfDEF = new PointF[]{
											  new PointF(Center.X - fHalfMarkerSize, Center.Y - fHalfMarkerSize),
											  new PointF(Center.X + fHalfMarkerSize, Center.Y - fHalfMarkerSize),
											  new PointF(Center.X + fHalfMarkerSize, Center.Y + fHalfMarkerSize),
											  new PointF(Center.X - fHalfMarkerSize, Center.Y + fHalfMarkerSize)
										  };
			// fit the marker interior mapping to the points list
			if(backdrop != null)
				backdrop.FitToRectangle(ptfDEF);
			
			// With IsInvertedY off, or with no fill, atoms becomes negative, which puts the
			// TriangleUp apex above the centre in y-down coordinates. Radius 10 gives atoms of
			// about 10 * 0.2887 * 0.88 = 2.54, so the apex sits about 5.08 above the centre and
			// the base 2.54 below.
			if(backdrop == null || !backdrop.IsInvertedY)
				atoms = -atoms;

			switch(Shape)
			{
				case LegendMarker.MarkerShape.Square:
					ptfMarkerInterior = ptfDEF;
					break;
				case LegendMarker.MarkerShape.TriangleUp:
				case LegendMarker.MarkerShape.Triangle:
					ptfDEF = new PointF[] {
											  new PointF(Center.X, Center.Y + atoms * 2),
											  new PointF(Center.X + fHalfMarkerSize, Center.Y - atoms),
											  new PointF(Center.X - fHalfMarkerSize, Center.Y - atoms)
										  };
					ptfMarkerInterior = ptfDEF;
					break;
				// TriangleDown mirrors TriangleUp, with the apex below the centre under the same
				// sign rule.
				case LegendMarker.MarkerShape.TriangleDown:
					ptfDEF = new PointF[] {
											  new PointF(Center.X, Center.Y - atoms * 2),
											  new PointF(Center.X + fHalfMarkerSize, Center.Y + atoms),
											  new PointF(Center.X - fHalfMarkerSize, Center.Y + atoms)
										  };
					ptfMarkerInterior = ptfDEF;
					break;
				case LegendMarker.MarkerShape.Diamond:
					ptfDEF = new PointF[] {
											  new PointF(Center.X, Center.Y - fHalfMarkerSize),
											  new PointF(Center.X + fHalfMarkerSize, Center.Y),
											  new PointF(Center.X, Center.Y + fHalfMarkerSize),
											  new PointF(Center.X - fHalfMarkerSize, Center.Y)
										  };
					ptfMarkerInterior = ptfDEF;
					break;
				case LegendMarker.MarkerShape.Cross:
					// Cross is only two diagonal outline strokes, so without an outline it draws
					// nothing.
					if(border != null)
					{
						PointF[] pt1 = new PointF[] {
														new PointF(Center.X - fHalfMarkerSize, Center.Y - fHalfMarkerSize),
														new PointF(Center.X + fHalfMarkerSize, Center.Y + fHalfMarkerSize)
													};
			
						PointF[] pt2 = new PointF[] {
														new PointF(Center.X - fHalfMarkerSize, Center.Y + fHalfMarkerSize),
														new PointF(Center.X + fHalfMarkerSize, Center.Y - fHalfMarkerSize)
													};
						d.DrawLine(border, pt1, false);
						d.DrawLine(border, pt2, false);
					}
					break;
				case LegendMarker.MarkerShape.Circle:
					// Circle and FilledCircle draw directly, with both extents set to half the
					// radius and a full 2π sweep, and leave ptfMarkerInterior null.
					d.DrawEllipse(border, backdrop, Center, 0, 0, fHalfMarkerSize, fHalfMarkerSize, 0, (float)(2 * Math.PI), false);
					break;
				case LegendMarker.MarkerShape.FilledCircle:
					// FilledCircle fills with Outline.Color when an outline is set, otherwise with
					// the fill.
					d.DrawEllipse(null, border != null ? new Backdrop(border.Color) : backdrop, Center, 0, 0, fHalfMarkerSize, fHalfMarkerSize, 0, (float)(2 * Math.PI), true);
					break;
			}				

			// Polygon shapes are filled first and then outlined as a closed line, so the outline
			// sits on top.
			if(ptfMarkerInterior != null)
			{
				if(backdrop != null)
					d.DrawPolygon(backdrop, ptfMarkerInterior);
				if(border != null)
					d.DrawLine(border, ptfMarkerInterior, true);
			}
		}

		/// <summary>
		/// Shared factor for the triangle heights in DrawInternal.
		/// </summary>
		private static readonly float K = 0.5f / (float)Math.Sqrt(3);
	}
}

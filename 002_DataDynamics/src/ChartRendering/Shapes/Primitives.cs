using System;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartRendering.Shapes
{
	/// <summary>
	/// A rectangle, filled and outlined. With a chord point set, a line is also drawn across the
	/// rectangle at the chord's height (legend line samples).
	/// </summary>
	internal sealed class RectangleShape : GraphicShape
	{
		private Line line;
		internal Backdrop fill;
		private RectangleF bounds;
		private PointF chord = PointF.Empty;

		public RectangleShape(Line line, Backdrop fill, RectangleF bounds)
		{
			this.line = line;
			this.fill = fill;
			this.bounds = bounds;
		}

		public RectangleShape(Line line, Backdrop fill, float x, float y, float width, float height)
			: this(line, fill, new RectangleF(x, y, width, height))
		{
		}

		public Backdrop Backdrop
		{
			get { return fill; }
			set { fill = value; }
		}

		public PointF Chord
		{
			get { return chord; }
			set { chord = value; }
		}

		public override float GetVerticalPosition()
		{
			return bounds.Top;
		}

		protected override void DrawInternal(GraphicsDevice device)
		{
			PointF[] corners = new PointF[] {
				bounds.Location, new PointF(bounds.Right, bounds.Top),
				new PointF(bounds.Right, bounds.Bottom), new PointF(bounds.Left, bounds.Bottom) };
			Line outline = chord.IsEmpty ? line : null;
			if (fill != null)
				device.DrawPolygon(outline, fill, corners);
			else if (outline != null)
				device.DrawPolyline(outline, corners, true);
			if (!chord.IsEmpty && line != null)
				device.DrawPolyline(line, new PointF[] { new PointF(bounds.Left, chord.Y), new PointF(bounds.Right, chord.Y) }, false);
		}
	}

	/// <summary>An open polyline.</summary>
	internal sealed class LineDrawCommand : GraphicShape
	{
		internal Line line;
		internal PointF[] points;

		public LineDrawCommand()
		{
		}

		public LineDrawCommand(PointF[] points)
		{
			this.points = points;
		}

		public LineDrawCommand(Line line, PointF[] points)
		{
			this.line = line;
			this.points = points;
		}

		public LineDrawCommand(Line line, PointF start, PointF end) : this(line, new PointF[] { start, end })
		{
		}

		public Line LineStyle { get { return line; } set { line = value; } }

		public PointF[] Points { get { return points; } set { points = value; } }

		protected override void DrawInternal(GraphicsDevice device)
		{
			if (line != null && points != null && points.Length > 1)
				device.DrawPolyline(line, points, false);
		}
	}

	/// <summary>A text at an anchor point.</summary>
	internal sealed class TextDrawCommand : GraphicShape
	{
		internal ChartTextStyle Style;
		internal PointF AnchorPoint;
		internal string Text;
		/// <summary>Outline and fill of the text's box.</summary>
		internal Line BoundLine;
		internal Backdrop BoundFill;

		public TextDrawCommand(ChartTextStyle style, PointF anchorPoint, string text)
		{
			Style = style;
			AnchorPoint = anchorPoint;
			Text = text;
		}

		protected override void DrawInternal(GraphicsDevice device)
		{
			device.DrawText(Style, AnchorPoint, Text, BoundLine, BoundFill);
		}
	}

	/// <summary>A ribbon of the given depth along a cardinal spline through the points (3D lines and areas).</summary>
	internal sealed class CurveShape : GraphicShape
	{
		internal Line Line;
		internal Backdrop Fill;
		private readonly float width;
		private readonly float tension;
		private PointF[] points;

		public CurveShape(Line line, Backdrop fill, float width, float tension, PointF[] points)
		{
			Line = line;
			Fill = fill;
			this.width = width;
			this.tension = tension;
			this.points = points;
		}

		public PointF[] Points { get { return points; } set { points = value; } }

		protected override void DrawInternal(GraphicsDevice device)
		{
			if (points != null && points.Length > 1)
				device.DrawSpline3d(Line, Fill, width, tension, points);
		}
	}

	/// <summary>A ribbon of the given depth along a polyline (3D line segments and area tops).</summary>
	internal sealed class AreaPolygon : GraphicShape
	{
		public Line PenFill;
		public Backdrop PenOutline;
		public float StrokeWeight;
		public float PenStroke;
		private PointF[] points;

		public AreaPolygon(Line line, Backdrop fill, float depth, float thickness, PointF[] points)
		{
			PenFill = line;
			PenOutline = fill;
			StrokeWeight = depth;
			PenStroke = thickness;
			this.points = points;
		}

		public PointF[] Points { get { return points; } set { points = value; } }

		protected override void DrawInternal(GraphicsDevice device)
		{
			if (points != null && points.Length > 1)
				device.DrawSpline3d(PenFill, PenOutline, StrokeWeight, 0f, points);
		}
	}

	/// <summary>A flat pie or doughnut slice: outer radii x, y and inner radii radx, rady around the centre gradient.</summary>
	internal sealed class SlicePrimitive : GraphicShape
	{
		private readonly Backdrop fill;
		private readonly Line line;
		public float radx, rady, x, y, startAngle, angle;
		public PointF gradient;

		public SlicePrimitive(Backdrop fill, Line line, int itemIndex, IMouseHandler handler) : base(itemIndex, handler)
		{
			this.fill = fill;
			this.line = line;
		}

		protected override void DrawInternal(GraphicsDevice device)
		{
			if (x > 0 && y > 0)
				device.DrawSector(line, fill, gradient, radx, rady, x, y, startAngle, angle, false);
		}
	}

	/// <summary>
	/// A 3D doughnut sector: a ring sector of outer radii rx, ry (inner radii scaled by
	/// gradientScale) extruded by its height along the plane normal. The device draws all sectors of
	/// a collection together so their faces overlap correctly.
	/// </summary>
	internal sealed class AnnularSectorPrimitive : GraphicShape
	{
		internal Line Line;
		internal Backdrop Fill;
		internal PointF Center;
		private readonly float radiusX, radiusY;
		internal float Height;
		internal float StartAngle;
		internal float SweepAngle;
		public float gradientScale;

		public AnnularSectorPrimitive(Line line, Backdrop fill, PointF center, float radiusX, float radiusY, float height, float startAngle, float sweepAngle)
		{
			Line = line;
			Fill = fill;
			Center = center;
			this.radiusX = radiusX;
			this.radiusY = radiusY;
			Height = height;
			StartAngle = startAngle;
			SweepAngle = sweepAngle;
		}

		/// <summary>Outer ellipse around the centre.</summary>
		internal RectangleF OuterBounds
		{
			get { return new RectangleF(-radiusX, -radiusY, 2 * radiusX, 2 * radiusY); }
		}

		/// <summary>Inner ellipse (the hole), empty when there is none.</summary>
		internal RectangleF InnerBounds
		{
			get
			{
				if (gradientScale <= 0)
					return RectangleF.Empty;
				float s = Math.Min(gradientScale, 0.99f);
				return new RectangleF(-radiusX * s, -radiusY * s, 2 * radiusX * s, 2 * radiusY * s);
			}
		}

		protected override void DrawInternal(GraphicsDevice device)
		{
			device.DrawShapes(new GraphicShape[] { this });
		}
	}
}

namespace ChartRendering.Shapes
{
	/// <summary>
	/// A prism or (cut) pyramid standing on the bottom of its bounds: a regular polygon of Sides
	/// corners, BottomWidthPct of the bounds width across, turned by Angle (radians), shrinking to
	/// RelativeWidth of that size at the top. Only the faces turned to the observer are drawn.
	/// </summary>
	internal sealed class Bar3DShape : GraphicShape
	{
		private readonly Line line;
		private readonly Backdrop fill;
		private readonly RectangleF bounds;
		internal float relativeWidth = 1f;
		internal float bottomWidthPct = 1f;
		internal int sides = 4;
		internal float angle = (float)(Math.PI / 4);

		public Bar3DShape(Line line, Backdrop fill, RectangleF bounds)
		{
			this.line = line;
			this.fill = fill;
			this.bounds = bounds;
		}

		public float RelativeWidth { get { return relativeWidth; } set { relativeWidth = value; } }
		public float TopRadius { get { return relativeWidth; } set { relativeWidth = value; } }
		public float BottomWidthPct { get { return bottomWidthPct; } set { bottomWidthPct = value; } }
		public float Scale { get { return bottomWidthPct; } set { bottomWidthPct = value; } }
		public int Sides { get { return sides; } set { sides = value; } }
		public int Pitch { get { return sides; } set { sides = value; } }
		public float Angle { get { return angle; } set { angle = value; } }
		public float BottomRadius { get { return angle; } set { angle = value; } }

		public override float GetVerticalPosition()
		{
			return bounds.Bottom;
		}

		protected override void DrawInternal(GraphicsDevice device)
		{
			if (fill == null || sides < 3)
				return;
			using (new GraphicsDevice.DeviceScope(device))
			{
				Vector3d ax = device.AxisX, ay = device.AxisY, az = Vector3d.Negate(device.AxisZ);
				float r = Math.Abs(bounds.Width) / 2 * bottomWidthPct;
				float rt = r * Math.Max(0, relativeWidth);
				Vector3d bottom = Vector3d.Sum(device.Origin, Vector3d.Sum(Vector3d.Multiply(ax, bounds.X + bounds.Width / 2), Vector3d.Multiply(ay, bounds.Y)));
				Vector3d top = Vector3d.Sum(bottom, Vector3d.Multiply(ay, bounds.Height));
				Vector3d[] b = new Vector3d[sides], t = new Vector3d[sides];
				for (int k = 0; k < sides; k++)
				{
					double a = angle + 2 * Math.PI * k / sides;
					Vector3d dir = Vector3d.Sum(Vector3d.Multiply(ax, (float)Math.Cos(a)), Vector3d.Multiply(az, (float)Math.Sin(a)));
					b[k] = Vector3d.Sum(bottom, Vector3d.Multiply(dir, r));
					t[k] = Vector3d.Sum(top, Vector3d.Multiply(dir, rt));
				}
				Vector3d up = Vector3d.Multiply(ay, Math.Sign(bounds.Height == 0 ? 1 : bounds.Height));
				DrawFace(device, b, Vector3d.Negate(up));
				for (int k = 0; k < sides; k++)
				{
					int n = (k + 1) % sides;
					Vector3d mid = Vector3d.Multiply(Vector3d.Sum(b[k], b[n]), 0.5f);
					DrawFace(device, new Vector3d[] { b[k], b[n], t[n], t[k] }, Vector3d.Subtract(mid, bottom));
				}
				if (rt > 0)
					DrawFace(device, t, up);
			}
		}

		/// <summary>Draws a planar face if its outer side is turned to the observer.</summary>
		private void DrawFace(GraphicsDevice device, Vector3d[] corners, Vector3d outward)
		{
			Vector3d p0 = corners[0];
			Vector3d ex = Vector3d.Subtract(corners[1], p0);
			if (ex.Length == 0)
				ex = Vector3d.Subtract(corners[2], corners[1]);
			if (ex.Length == 0)
				return;
			ex = Vector3d.Unit(ex);
			Vector3d ey = Vector3d.Subtract(corners[corners.Length - 1], p0);
			if (ey.Length == 0)
				ey = Vector3d.Subtract(corners[corners.Length - 2], p0);
			ey = Vector3d.Subtract(ey, Vector3d.Multiply(ex, Vector3d.ScalarProduct(ey, ex)));
			if (ey.Length == 0)
				return;
			ey = Vector3d.Unit(ey);
			if (Vector3d.ScalarProduct(Vector3d.VectorProduct(ex, ey), outward) < 0)
				ey = Vector3d.Negate(ey);
			if (!device.IsPlaneOrientedToObserver(p0, ex, ey))
				return;
			PointF[] local = new PointF[corners.Length];
			for (int i = 0; i < corners.Length; i++)
			{
				Vector3d d = Vector3d.Subtract(corners[i], p0);
				local[i] = new PointF(Vector3d.ScalarProduct(d, ex), Vector3d.ScalarProduct(d, ey));
			}
			device.SetPlane(p0, ex, ey);
			fill.FitToRectangle(local);
			device.DrawPolygon(line, fill, local);
		}
	}
}

/*
 * Renders chart geometry onto a ChartGraphics canvas by mapping points in the current drawing
 * plane's coordinates to screen points. SetPlane builds a plane matrix and a 2D screen transform
 * inside a ViewState that SaveState and Restore push and pop, and TransformPoints reads that state
 * for each shape it maps. Flat shapes share fill and stroke helpers, lit through PlaneLighting
 * when Shading is nonzero. Polar polygons are split into back and front pieces, annular sectors
 * are drawn as solids by SectorPainter, and 3D splines become depth-sorted ribbon segments.
 * Regions captured between RegisteredDrawStart and RegisteredDrawEnd go to RegisteredHandler.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartRendering.Shapes;

namespace ChartRendering.Text
{
	internal sealed partial class GdiDevice : GraphicsDevice
	{
		#region private declaration

		private const float MaxCoordinate = 100000f;

		private const int SegmentCount = 10;

		internal const float UnitScale = 1.0f;
		
		#endregion

		#region private fields

		private ChartGraphics graphics;

		internal static readonly Vector3d UnitVectorX;

		internal static readonly Vector3d UnitVectorY;

		private Vector3d referencePoint = Vector3d.Zero;

		/// <summary>
		/// RegisteredDrawEnd adds a ShapeRegion here for each captured region; while this is null
		/// the canvas still ends its capture, but the region is dropped.
		/// </summary>
		private HotSpotMap registeredHandler = null;

		/// <summary>
		/// All plane, projection, camera and screen matrices live in this one struct. The private
		/// properties below read and write its fields, so SaveState and Restore capture every one
		/// of them with a single push and pop.
		/// </summary>
		private ViewState viewState = default(ViewState);
		
		#endregion

		/// <summary>
		/// Without a canvas the draw methods would dereference a null graphics field, so
		/// construction goes through the public constructor.
		/// </summary>
		private GdiDevice()
		{
		}

		/// <summary>
		/// The canvas is kept as given and receives all fills, strokes, text and region capture
		/// from this device.
		/// </summary>
		public GdiDevice(ChartGraphics canvas)
		{
			graphics = canvas;
		}

		internal HotSpotMap RegisteredHandler
		{
			get
			{
				return registeredHandler;
			}
			set
			{
				registeredHandler = value;
			}
		}

		/// <summary>
		/// Must be paired with a RegisteredDrawEnd overload, or with RegisteredItemDrawEnd as
		/// SectorPainter does, which collects the region the canvas captured since this call.
		/// </summary>
		internal override void RegisteredDrawStart()
		{
			graphics.RegisteredDrawStart();
		}

		/// <summary>
		/// Passes null parameters, so the resulting ShapeRegion never carries an inverse transform.
		/// </summary>
		internal override void RegisteredDrawEnd(IMouseHandler handler)
		{
			RegisteredDrawEnd(handler, null);
		}

		/// <summary>
		/// Both a non-null region from the canvas and a non-null handler map are needed; otherwise
		/// nothing is recorded. The ShapeRegion keeps the region and bounds exactly as the canvas
		/// reported them.
		/// </summary>
		internal override void RegisteredDrawEnd(IMouseHandler handler, DrawParameters drawParams)
		{
			Region region;
			RectangleF bounds;
			graphics.RegisteredDrawEnd(out region, out bounds);

			if (region != null && registeredHandler != null)
			{
				ShapeRegion shapeRegion = new ShapeRegion();
				shapeRegion.Region = region;
				shapeRegion.Handler = handler;
				shapeRegion.Bounds = bounds;
				shapeRegion.Parameters = drawParams;

				// The inverse transform is attached only when drawParams carries CoordinateTransform.
				if (drawParams != null && drawParams.CoordinateTransform != null)
				{
					// The clone keeps Invert from altering the ScreenTransform held in viewState.
					// A singular matrix leaves Transform null rather than attaching a matrix that
					// cannot map screen points back to plane points.
					Matrix inverse = ScreenTransform.Clone();
					if (inverse.IsInvertible)
					{
						inverse.Invert();
					}
					else
					{
						inverse = null;
					}

					shapeRegion.Transform = inverse;
				}

				registeredHandler.Add(shapeRegion);
			}
		}

		/// <summary>
		/// Unlike DrawTextInternal, the anchor is passed to the canvas untransformed.
		/// </summary>
		internal override TextMeasure MeasureText(TextDrawCommand text)
		{
			return graphics.MeasureText(text.Text, text.AnchorPoint, text.Style);
		}

		protected override void DrawTextInternal(
			ChartTextStyle textStyle, PointF anchorPoint, string textValue,
			Line boundStrokeStyle, Backdrop boundFillStyle)
		{
			// Only the anchor is mapped to the screen; the canvas then lays out and draws the text
			// around that screen point. The order is background fill, then text, then border, so
			// the text covers the fill and the border covers the text edges.
			PointF anchor = TransformPoints(new PointF[] { anchorPoint })[0];
			TextLayout layout = graphics.MeasureTextEx(textValue, anchor, textStyle);
			// layout.Points are already screen coordinates, so they go straight to the fill and
			// stroke helpers without another TransformPoints.
			PointF[] boundPoints = layout.Points;

			if (boundFillStyle != null)
			{
				FillAndStrokePolygon(null, boundFillStyle, boundPoints);
			}

			graphics.DrawText(textValue, textStyle, anchor);

			if (boundStrokeStyle != null)
			{
				StrokePolyline(boundStrokeStyle, boundPoints, true, true);
			}
		}

		protected override void PushAAMode(AntiAliasMode mode)
		{
			graphics.PushAAMode(mode);
		}

		protected override void PopAAMode()
		{
			graphics.PopAAMode();
		}

		internal override void SetClip(RectangleF rect)
		{
			graphics.SetClip(rect);
		}

		internal override void SaveState(Stack state)
		{
			base.SaveState(state);
			// SaveState pushes after the base class, so Restore must pop this value first. The
			// struct is boxed as a copy, but its Matrix and Matrix3d members are still shared
			// references.
			state.Push(viewState);
		}

		internal override void Restore(Stack state)
		{
			// The unboxed copy replaces the whole ViewState, so any plane or matrix set after
			// SaveState is discarded at once.
			viewState = (ViewState)state.Pop();
			base.Restore(state);
		}

		/// <summary>
		/// ComputeArcPositions calls this with v as the unit chord direction, so the division
		/// leaves the plain dot product; a zero-length v would divide by zero.
		/// </summary>
		private static double ProjectOnAxis(Vector2d v, Vector2d x)
		{
			// This is the dot product of the two xy parts divided by v.Length. If v is (3,4) with Length
			// 5 and x is (6,8), the result is (18 + 32) / 5 = 10.
			return (v.X * x.X + v.Y * x.Y) / v.Length;
		}

		/// <summary>
		/// The base plane is updated first, then the plane matrix is rebuilt in row form: row 0
		/// holds ortX, row 1 ortY, row 3 the origin with w = 1, and row 2 stays zero because
		/// ToWorldPoints lifts plane points with z = 0. The return value tells the caller whether
		/// the resulting 2D screen transform can be inverted.
		/// </summary>
		public override bool SetPlane(Vector3d origin, Vector3d ortX, Vector3d ortY)
		{
			base.SetPlane(origin, ortX, ortY);

			// For example origin (5,0,0), ortX (1,0,0) and ortY (0,1,0) place the plane point
			// (2,3) at origin + 2·ortX + 3·ortY = (7,3,0).
			float[] values = new float[16];
			values[0] = ortX.X;
			values[1] = ortX.Y;
			values[2] = ortX.Z;
			values[4] = ortY.X;
			values[5] = ortY.Y;
			values[6] = ortY.Z;
			values[12] = origin.X;
			values[13] = origin.Y;
			values[14] = origin.Z;
			values[15] = 1f;

			PlaneMatrix = new Matrix3d(values);

			// PlaneMatrix comes first in the product so plane points are placed in the world
			// before the camera applies. ScreenTransform keeps only the x and y columns of the
			// first two rows plus the translation row, dropping the z and w parts; the Identical
			// and Orthogonal paths of TransformPoints use this matrix.
			Matrix3d combined = Matrix3d.Multiply(PlaneMatrix, CameraMatrix);
			ScreenTransform = new Matrix(
				combined.M11, combined.M12,
				combined.M21, combined.M22,
				combined.M41, combined.M42);

			return ScreenTransform.IsInvertible;
		}

		/// <summary>
		/// Identical returns the point unchanged; Orthogonal and Perspective both multiply by
		/// ProjectionMatrix, and any other projection type throws.
		/// </summary>
		private Vector3d Project(Vector3d vector3d)
		{
			switch (ProjectionType)
			{
				case ProjectionType.Identical:
					return vector3d;
				case ProjectionType.Orthogonal:
				case ProjectionType.Perspective:
					return Matrix3d.Transform(vector3d, ProjectionMatrix);
				default:
					throw new NotImplementedException("The device does not support this type of projection!");
			}
		}

		protected override Vector3d GetObserverPointInternal()
		{
			return ObserverPoint;
		}

		/// <summary>
		/// Each 2D point is lifted to z = 0 and placed in the world through PlaneMatrix;
		/// TransformPoints uses this only on its perspective path, before Project and
		/// ProjectedToScreen.
		/// </summary>
		private Vector3d[] ToWorldPoints(PointF[] points2d)
		{
			Matrix3d planeMatrix = PlaneMatrix;
			Vector3d[] result = new Vector3d[points2d.Length];

			for (int i = 0; i < result.Length; i++)
			{
				Vector3d point = new Vector3d(points2d[i].X, points2d[i].Y, 0f);
				result[i] = Matrix3d.Transform(point, planeMatrix);
			}

			return result;
		}

		/// <summary>
		/// Works on a clone of the input array, so the caller's points are left as they were.
		/// Identical and Orthogonal share the 2D ScreenTransform; Perspective goes through world
		/// points, ProjectionMatrix and the base ProjectedToScreen. For any other projection type
		/// the unchanged copy is returned.
		/// </summary>
		internal PointF[] TransformPoints(PointF[] points)
		{
			PointF[] result = points.Clone() as PointF[];

			if (ProjectionType == ProjectionType.Identical)
			{
				ScreenTransform.TransformPoints(result);
				return result;
			}

			if (ProjectionType == ProjectionType.Orthogonal)
			{
				ScreenTransform.TransformPoints(result);
				return result;
			}

			if (ProjectionType == ProjectionType.Perspective)
			{
				Vector3d[] vectors = ToWorldPoints(result);

				for (int i = 0; i < points.Length; i++)
				{
					vectors[i] = Project(vectors[i]);
				}

				result = ProjectedToScreen(vectors);
				return result;
			}

			return result;
		}

		/// <summary>
		/// Splits a polar polygon's angle range at the limits phi1 and phi2 from GetVisibleAngles:
		/// pieces inside [phi1, phi2], or that range plus 2π, go to backPolarPolygon; pieces below
		/// phi1 or inside [phi2, phi1 + 2π] go to frontPolarPolygon. Each piece is a new
		/// PolarPolygon sharing the shape and Tag.
		/// </summary>
		private void SplitPolarPolygon(
			PolarPolygon polygon,
			ArrayList frontPolarPolygon, ArrayList backPolarPolygon)
		{
			double phi1;
			double phi2;
			polygon.GetVisibleAngles(this, out phi1, out phi2);

			// A full turn is split into exactly two pieces, unless its visible span is also a full
			// turn, in which case one front piece covers it. Both tests use a tolerance of 0.00001
			// radians.
			if (Math.Abs(polygon.SweepAngle - Math.PI * 2) < 0.00001f)
			{
				if (Math.Abs(phi2 - phi1 - Math.PI * 2) < 0.00001f)
				{
					frontPolarPolygon.Add(new PolarPolygon(polygon, phi1, phi2));
					return;
				}

				PolarPolygon backPart = new PolarPolygon(polygon, phi1, phi2);
				PolarPolygon frontPart = new PolarPolygon(polygon, phi2, phi1 + Math.PI * 2);
				backPolarPolygon.Add(backPart);
				frontPolarPolygon.Add(frontPart);
				return;
			}

			double start = polygon.StartAngle;
			double end = polygon.EndAngle;

			// The limits alternate front and back: even indices bound front pieces, odd indices
			// back pieces. Example with phi1 = 0, phi2 = π and a polygon from π/2 to 3π/2: limit 0
			// is skipped, limit π adds back [π/2, π], then limit 2π adds front [π, 3π/2] and
			// returns.
			double[] limits = new double[]
			{
				phi1,
				phi2,
				phi1 + Math.PI * 2,
				phi2 + Math.PI * 2,
				phi1 + Math.PI * 4
			};

			for (int i = 0; i < limits.Length; i++)
			{
				ArrayList target = (i % 2 == 0) ? frontPolarPolygon : backPolarPolygon;
				double limit = limits[i];

				if (start < limit)
				{
					if (end <= limit)
					{
						target.Add(new PolarPolygon(polygon, start, end));
						return;
					}

					target.Add(new PolarPolygon(polygon, start, limit));

					// Reaching the last limit stops the loop even if end lies beyond it, so any
					// part past phi1 + 4π is not emitted.
					if (i == limits.Length - 1)
					{
						return;
					}

					start = limit;
				}
			}

			// Reached only when start is not below any of the limits.
			throw new NotImplementedException("TransfromPolarPolygon: It's given a wrong angles of the polar polygon!");
		}

		/// <summary>
		/// Annular sectors are held back and drawn together after every other shape, through one
		/// SectorPainter, so their walls and faces can be ordered against each other; all other
		/// shapes draw themselves in collection order. Every item must be a GraphicShape, since
		/// foreach casts each one.
		/// </summary>
		protected override void DrawInternal(ICollection collection)
		{
			ArrayList sectors = new ArrayList();

			foreach (GraphicShape shape in collection)
			{
				AnnularSectorPrimitive sector = shape as AnnularSectorPrimitive;
				if (sector != null)
				{
					sectors.Add(sector);
				}
				else
				{
					shape.Draw(this);
				}
			}

			if (sectors.Count > 0)
			{
				SectorPainter painter = new SectorPainter(this);
				painter.DrawSectors(sectors);
			}
		}

		/// <summary>
		/// A null style draws nothing; otherwise the points are mapped to the screen and stroked.
		/// </summary>
		protected override void DrawPolylineInternal(Line style, PointF[] polyline, bool isClosed, bool isCentered)
		{
			if (style == null)
			{
				return;
			}

			PointF[] points = TransformPoints(polyline);
			StrokePolyline(style, points, isClosed, isCentered);
		}

		/// <summary>
		/// The ellipse is first built in plane coordinates, which GDI+ stores as 13 Bézier points;
		/// those points are mapped to the screen and rebuilt with AddBeziers, so the projected
		/// curve keeps the same segment structure. Only an outline is drawn, since the fill passed
		/// on is null.
		/// </summary>
		protected override void DrawEllipseInternal(Line lineStyle, PointF center, float rx, float ry)
		{
			if (lineStyle == null)
			{
				return;
			}

			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(center.X - rx, center.Y - ry, 2f * rx, 2f * ry);
			PointF[] points = TransformPoints(path.PathPoints);
			path.Reset();
			path.AddBeziers(points);
			FillAndStrokePath(lineStyle, null, path);
		}

		/// <summary>
		/// AddCurve stores the cardinal spline as Bézier segments, so PathPoints has the 3n + 1
		/// layout that AddBeziers needs after mapping. A null lineStyle draws nothing because
		/// FillAndStrokePath skips the stroke.
		/// </summary>
		protected override void DrawCurveInternal(Line lineStyle, float tension, PointF[] pointData)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddCurve(pointData, tension);
			PointF[] points = TransformPoints(path.PathPoints);
			path.Reset();
			path.AddBeziers(points);
			FillAndStrokePath(lineStyle, null, path);
		}

		/// <summary>
		/// A transparent fill returns before the outline is drawn as well, and fillStyle must be
		/// non-null because its style is read first. The lighting model is built from the current
		/// Origin, AxisX and AxisY only when Shading is nonzero, which are the only branches of
		/// DrawLitPolygon that read it.
		/// </summary>
		protected override void DrawPolygonInternal(Line lineStyle, Backdrop fillStyle, PointF[] polygon)
		{
			if (fillStyle.GraphicsBackdropStyle == BackdropStyle.Transparent)
			{
				return;
			}

			PlaneLighting lighting = null;
			if (Shading != 0f)
			{
				lighting = new PlaneLighting(this, Origin, AxisX, AxisY);
			}

			DrawLitPolygon(lineStyle, fillStyle, polygon,
				new PolygonDrawer(FillAndStrokePolygon),
				new LightmapDrawer(DrawLightmap),
				lighting);
		}

		/// <summary>
		/// Back pieces are drawn before front pieces, so pieces in the front list paint over those
		/// in the back list.
		/// </summary>
		protected override void DrawPolarPolygonInternal(
			Line lineStyle, Backdrop fillStyle,
			PointF center, RectangleF bounds, float height,
			float startAngle, float sweepAngle, float topRadiusFactor)
		{
			PolarPolygon polygon = new PolarPolygon(
				center, bounds, height, topRadiusFactor,
				startAngle, startAngle + sweepAngle);

			ArrayList frontPolygons = new ArrayList();
			ArrayList backPolygons = new ArrayList();
			SplitPolarPolygon(polygon, frontPolygons, backPolygons);

			foreach (object item in backPolygons)
			{
				DrawLitPolarPolygon(lineStyle, fillStyle, item as PolarPolygon,
					new PolarPolygonDrawer(DrawPolarPolygonShape),
					new PolarLightmapDrawer(LightPolarPolygon));
			}

			foreach (object item in frontPolygons)
			{
				DrawLitPolarPolygon(lineStyle, fillStyle, item as PolarPolygon,
					new PolarPolygonDrawer(DrawPolarPolygonShape),
					new PolarLightmapDrawer(LightPolarPolygon));
			}
		}

		/// <summary>
		/// Returns early only when there is neither a non-transparent fill nor a visible line; a
		/// null or transparent fill with a visible line still draws the outline.
		/// </summary>
		protected override void DrawSectorInternal(
			Line lineStyle, Backdrop fillStyle, PointF center,
			float innerRx, float innerRy, float outerRx, float outerRy,
			float startAngle, float sweepAngle)
		{
			if (fillStyle == null || fillStyle.GraphicsBackdropStyle == BackdropStyle.Transparent)
			{
				if (lineStyle == null || lineStyle.Style == LineStyle.None)
				{
					return;
				}
			}

			RingSector sector = new RingSector(
				center, innerRx, innerRy, outerRx, outerRy, startAngle, sweepAngle);

			PlaneLighting lighting = null;
			if (Shading != 0f)
			{
				lighting = new PlaneLighting(this, Origin, AxisX, AxisY);
			}

			DrawLitSector(lineStyle, fillStyle, sector, new SectorDrawer(DrawSectorShape), lighting);
		}

		/// <summary>
		/// The renderer copies the device's current Origin and axes on construction and sets that
		/// plane back after each temporary SetPlane it makes.
		/// </summary>
		protected override void DrawSpline3dInternal(
			Line lineStyle, Backdrop fillStyle,
			float width, float tension, PointF[] pointData)
		{
			CurveRibbonRenderer renderer = new CurveRibbonRenderer(this);
			renderer.DrawCurve(lineStyle, fillStyle, tension, width, pointData);
		}

		/// <summary>
		/// Lighting is computed on the untransformed plane-coordinate polygon, while drawing uses
		/// the screen-mapped points. lightCalculator must be non-null whenever Shading is nonzero.
		/// </summary>
		private void DrawLitPolygon(
			Line lineStyle, Backdrop fillStyle, PointF[] polygon,
			PolygonDrawer polygonDrawer, LightmapDrawer lightmapDrawer,
			LightingModel lightCalculator)
		{
			PointF[] points = TransformPoints(polygon);

			if (Shading == 0f)
			{
				polygonDrawer(lineStyle, fillStyle, points);
				return;
			}

			if (InfiniteLight)
			{
				// With InfiniteLight, one power lights the whole face. Solid fills are tinted, and patterns
				// have both colors tinted. Other fills are drawn as they are and then covered with
				// a translucent black overlay.
				float power = lightCalculator.GetInfiniteLightPower();

				if (fillStyle.GraphicsBackdropStyle == BackdropStyle.Solid)
				{
					Backdrop litStyle = fillStyle.Clone() as Backdrop;
					litStyle.GraphicsColor1 = LightingModel.ApplyLight(litStyle.GraphicsColor1, power);
					polygonDrawer(lineStyle, litStyle, points);
					return;
				}

				if (fillStyle.GraphicsBackdropStyle == BackdropStyle.Pattern)
				{
					Backdrop litStyle = fillStyle.Clone() as Backdrop;
					litStyle.GraphicsColor1 = LightingModel.ApplyLight(litStyle.GraphicsColor1, power);
					litStyle.GraphicsColor2 = LightingModel.ApplyLight(litStyle.GraphicsColor2, power);
					polygonDrawer(lineStyle, litStyle, points);
					return;
				}

				polygonDrawer(lineStyle, fillStyle, points);
				Backdrop shade = new Backdrop(LightingModel.ShadeToColor(power));
				polygonDrawer(lineStyle, shade, points);
				return;
			}

			// With a finite light each vertex gets its own power. Solid fills turn into lit copies
			// of the fill color and the lightmap alone paints the face; other fills are drawn
			// first and then covered by a gradient of translucent black shades.
			float[] powers = new float[polygon.Length];
			for (int i = 0; i < polygon.Length; i++)
			{
				powers[i] = lightCalculator.GetFiniteLightPower(polygon[i]);
			}

			Color[] colors = new Color[powers.Length];
			for (int i = 0; i < powers.Length; i++)
			{
				if (fillStyle.GraphicsBackdropStyle != BackdropStyle.Solid)
				{
					colors[i] = LightingModel.ShadeToColor(powers[i]);
				}
				else
				{
					colors[i] = LightingModel.ApplyLight(fillStyle.GraphicsColor1, powers[i]);
				}
			}

			if (fillStyle.GraphicsBackdropStyle != BackdropStyle.Solid)
			{
				polygonDrawer(lineStyle, fillStyle, points);
			}

			lightmapDrawer(points, colors);
		}

		/// <summary>
		/// Solid fills with shading go only to the lightmap drawer; other fills are drawn plainly
		/// first and then passed to it as well. With Shading at zero only the plain draw runs.
		/// </summary>
		private void DrawLitPolarPolygon(
			Line lineStyle, Backdrop fillStyle, PolarPolygon polygon,
			PolarPolygonDrawer polygonDrawer, PolarLightmapDrawer polygonLightmapDrawer)
		{
			if (Shading == 0f)
			{
				polygonDrawer(lineStyle, fillStyle, polygon);
				return;
			}

			if (fillStyle.GraphicsBackdropStyle == BackdropStyle.Solid)
			{
				polygonLightmapDrawer(fillStyle, polygon);
				return;
			}

			polygonDrawer(lineStyle, fillStyle, polygon);
			polygonLightmapDrawer(fillStyle, polygon);
		}

		/// <summary>
		/// The fill goes before the stroke so the outline stays on top. Each brush and pen is made
		/// for this one call and disposed afterwards; a null style, or a factory that returns null,
		/// skips that step.
		/// </summary>
		private void FillAndStrokePath(Line lineStyle, Backdrop fillStyle, GraphicsPath path)
		{
			if (fillStyle != null)
			{
				using (Brush brush = CreateFillBrush(fillStyle))
				{
					if (brush != null)
					{
						graphics.FillPath(brush, path);
					}
				}
			}

			if (lineStyle != null)
			{
				using (Pen pen = ChartGraphics.CreatePen(lineStyle))
				{
					if (pen != null)
					{
						graphics.DrawPath(pen, path);
					}
				}
			}
		}

		/// <summary>
		/// Draws nothing when lineStyle is null or no pen can be made; the points must already be
		/// in screen coordinates.
		/// </summary>
		private void StrokePolyline(Line lineStyle, PointF[] polyline, bool isClosed, bool isCentered)
		{
			if (lineStyle != null)
			{
				using (Pen pen = ChartGraphics.CreatePen(lineStyle))
				{
					if (pen != null)
					{
						graphics.DrawPolyline(pen, polyline, isClosed, isCentered);
					}
				}
			}
		}

		/// <summary>
		/// Same fill-then-stroke order as FillAndStrokePath; the outline is drawn as a closed,
		/// non-centered polyline. Callers pass screen coordinates.
		/// </summary>
		private void FillAndStrokePolygon(Line lineStyle, Backdrop fillStyle, PointF[] polygon)
		{
			if (fillStyle != null)
			{
				using (Brush brush = CreateFillBrush(fillStyle))
				{
					if (brush != null)
					{
						graphics.FillPolygon(brush, polygon);
					}
				}
			}

			if (lineStyle != null)
			{
				using (Pen pen = ChartGraphics.CreatePen(lineStyle))
				{
					if (pen != null)
					{
						graphics.DrawPolyline(pen, polygon, true, false);
					}
				}
			}
		}

		/// <summary>
		/// CreateOutlinePath already maps its arcs through TransformPoints, so the path is filled
		/// as it comes back and disposed afterwards.
		/// </summary>
		private void DrawPolarPolygonShape(Line lineStyle, Backdrop fillStyle, PolarPolygon polygon)
		{
			using (GraphicsPath path = polygon.CreateOutlinePath(this))
			{
				if (path == null)
				{
					return;
				}

				FillAndStrokePath(lineStyle, fillStyle, path);
			}
		}

		/// <summary>
		/// CreatePath maps its arcs to the screen as well and throws for a non-positive outer
		/// radius.
		/// </summary>
		private void DrawSectorShape(Line lineStyle, Backdrop fillStyle, RingSector sector)
		{
			using (GraphicsPath path = sector.CreatePath(this))
			{
				if (path == null)
				{
					return;
				}

				FillAndStrokePath(lineStyle, fillStyle, path);
			}
		}

		private Brush CreateFillBrush(Backdrop fillStyle)
		{
			// Solid and pattern brushes do not depend on geometry. Other styles get a transform
			// from GetFillTransform so they follow the current plane.
			bool isPlain =
				fillStyle.GraphicsBackdropStyle == BackdropStyle.Solid
				|| fillStyle.GraphicsBackdropStyle == BackdropStyle.Pattern;

			return isPlain
				? ChartGraphics.CreateBrush(fillStyle)
				: ChartGraphics.CreateBrushWithTransform(fillStyle, GetFillTransform(fillStyle));
		}

		/// <summary>
		/// The surround colors follow the polygon's vertices and the center gets their average, so
		/// the light blends from each vertex toward the middle. The colors array must match the
		/// vertex count, which DrawLitPolygon keeps. Any exception while building or filling the
		/// gradient is swallowed and the light layer is skipped.
		/// </summary>
		private void DrawLightmap(PointF[] polygon, Color[] colors)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddPolygon(polygon);

				try
				{
					using (PathGradientBrush brush = new PathGradientBrush(path))
					{
						brush.CenterColor = ColorMath.Average(colors);
						brush.SurroundColors = colors;
						graphics.FillPolygon(brush, polygon);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Builds a pair of axes spanning the plane with the given normal and reuses the plane test
		/// at the device's current Origin. For normal (0,0,1) the yz branch gives firstAxis (0,1,0)
		/// and secondAxis = normal × firstAxis = (−1,0,0). A zero normal yields zero axes.
		/// </summary>
		protected override bool IsVectorOrientedToObserverInternal(Vector3d planeNormal)
		{
			Vector3d firstAxis;
			if (planeNormal.X != 0f || planeNormal.Y != 0f)
			{
				firstAxis = new Vector3d(planeNormal.Y, -planeNormal.X, 0f);
			}
			else
			{
				firstAxis = new Vector3d(0f, planeNormal.Z, -planeNormal.Y);
			}

			Vector3d secondAxis = Vector3d.VectorProduct(planeNormal, firstAxis);

			return IsPlaneOrientedToObserverInternal(Origin, firstAxis, secondAxis);
		}

		/// <summary>
		/// Maps the origin and the tips of both axes through Project, then takes the z of the cross
		/// product of the two projected directions. Zero or positive counts as facing the observer,
		/// so a plane seen edge-on is treated as facing. Example: v1 projecting to (1,0) and v2 to
		/// (0,1) give z = 1, true; swapping them gives −1, false.
		/// </summary>
		protected override bool IsPlaneOrientedToObserverInternal(Vector3d origin, Vector3d v1, Vector3d v2)
		{
			Vector3d projectedOrigin = Project(origin);
			Vector3d projectedV1 = Vector3d.Subtract(Project(Vector3d.Sum(origin, v1)), projectedOrigin);
			Vector3d projectedV2 = Vector3d.Subtract(Project(Vector3d.Sum(origin, v2)), projectedOrigin);

			return Vector3d.VectorProduct(projectedV1, projectedV2).Z >= 0f;
		}

		/// <summary>
		/// These properties are thin views of viewState fields, so values set through them are
		/// captured by SaveState and undone by Restore.
		/// </summary>
		internal Matrix3d PlaneMatrix
		{
			get
			{
				return viewState.planeMatrix;
			}
			set
			{
				viewState.planeMatrix = value;
			}
		}

		internal Matrix3d ProjectionMatrix
		{
			get
			{
				return viewState.projectionMatrix;
			}
			set
			{
				viewState.projectionMatrix = value;
			}
		}

		private Vector3d ObserverPoint
		{
			get
			{
				return viewState.observer;
			}
			set
			{
				viewState.observer = value;
			}
		}

		private Matrix3d ViewMatrix
		{
			get
			{
				return viewState.viewMatrix;
			}
			set
			{
				viewState.viewMatrix = value;
			}
		}

		private Matrix3d CameraMatrix
		{
			get
			{
				return viewState.cameraMatrix;
			}
			set
			{
				viewState.cameraMatrix = value;
			}
		}

		private Matrix ScreenTransform
		{
			get
			{
				return viewState.screenTransform;
			}
			set
			{
				viewState.screenTransform = value;
			}
		}

		#region region private struct

		/// <summary>
		/// As a struct, one assignment copies every field at once; Restore relies on this to
		/// replace all view matrices together.
		/// </summary>
		private struct ViewState
		{
			public Vector3d observer;

			public Matrix3d planeMatrix;

			public Matrix3d projectionMatrix;

			public Matrix3d viewMatrix;

			public Matrix3d cameraMatrix;

			public Matrix screenTransform;
		} 
		
		#endregion

		#region region private interface

		/// <summary>
		/// These delegate types let DrawLitPolygon, DrawLitPolarPolygon and DrawLitSector take the
		/// device's own draw and light methods as parameters.
		/// </summary>
		private delegate void SectorDrawer(Line lineStyle, Backdrop fillStyle, RingSector sector);

		#endregion

		private delegate void PolarPolygonDrawer(Line lineStyle, Backdrop fillStyle, PolarPolygon polygon);

		private delegate void PolarLightmapDrawer(Backdrop fillStyle, PolarPolygon polygon);

		private delegate void LightmapDrawer(PointF[] polygon, Color[] colors);
		
		private delegate void PolygonDrawer(Line lineStyle, Backdrop fillStyle, PointF[] polygon);

		#region region private class

		/// <summary>
		/// GetInfiniteLightPower gives one power for a whole face, GetFiniteLightPower a power for
		/// one point in plane coordinates. The static helpers turn a power into a tinted color or
		/// into a black shade, and both treat NaN as 0.
		/// </summary>
		private abstract class LightingModel
		{
			public abstract float GetInfiniteLightPower();

			public abstract float GetFiniteLightPower(PointF point);

			#region region protected methods

			/// <summary>
			/// The callers in this class normalize the normal and, for finite light, the light
			/// vector before calling, so the scalar product acts as a cosine.
			/// </summary>
			public static float ComputeLightPower(
				Vector3d v, Vector3d normal, float directionalLightRatio)
			{
				// A negative value of ScalarProduct is clamped to 0, so faces turned away keep only 1 -
				// ratio. Power is 1 + ratio·(c - 1). For example, ratio 0.6 and c 0.5 give 0.7.
				float cosine = Vector3d.ScalarProduct(normal, v);

				if (cosine < 0)
				{
					cosine = 0;
				}

				float existentLight =
					1 + directionalLightRatio * (cosine - 1);

				return existentLight;
			}

			/// <summary>
			/// The shade is black with alpha 256·(1 − power), capped at 255. Power 1 gives alpha 0
			/// (no darkening), 0.5 gives 128, and 0 gives 255. NaN is treated as power 0, the
			/// darkest shade.
			/// </summary>
			public static Color ShadeToColor(float lightPower)
			{
				if (float.IsNaN(lightPower))
				{
					lightPower = 0.0f;
				}

				int colorValue = Math.Min(
					(int)(256 * (1 - lightPower)),
					255);

				return Color.FromArgb(colorValue, Color.Black);
			}

			/// <summary>
			/// Scales red, green and blue by the power and keeps alpha. Example: (200, 100, 50) at
			/// 0.7 becomes (140, 70, 35). NaN becomes 0, giving black at the original alpha.
			/// </summary>
			public static Color ApplyLight(Color color, float light)
			{
				if (float.IsNaN(light))
				{
					light = 0.0f;
				}

				return Color.FromArgb(
					color.A,
					(int)(light * color.R),
					(int)(light * color.G),
					(int)(light * color.B));
			} 
			
			#endregion

		}

		/// <summary>
		/// A lighting model for one flat face. The constructor fixes the unit normal ortX × ortY,
		/// flipped when the device has SwapAxes, and the vector from the plane origin to the light
		/// source; GetFiniteLightPower then subtracts each point's plane offset from that vector.
		/// </summary>
		private class PlaneLighting : LightingModel
		{
			#region region private field

			private Vector3d axisX;

			private Vector3d axisY;

			private Vector3d normal;

			private float directionalRatio;

			private bool isInfiniteLight;

			private Vector3d lightVector;

			private float infiniteLightPower;

			#endregion

			private PlaneLighting()
			{
			}

			public PlaneLighting(
				GdiDevice device, Vector3d origin, Vector3d ortX, Vector3d ortY)
			{
				axisX = ortX;
				axisY = ortY;
				normal = Vector3d.VectorProduct(ortX, ortY);
				// Parallel ortX and ortY give a zero-length normal and NaN components here; the
				// resulting NaN powers end up as full shade or black in ShadeToColor and
				// ApplyLight.
				normal = Vector3d.Divide(normal, normal.Length);

				if (device.SwapAxes)
				{
					normal = Vector3d.Negate(normal);
				}

				directionalRatio = device.Shading;
				isInfiniteLight = device.InfiniteLight;
				lightVector = Vector3d.Sum(device.LightSource, Vector3d.Negate(origin));

				if (isInfiniteLight)
				{
					// This stays 0 unless InfiniteLight is set.
					infiniteLightPower = ComputeLightPower(device.LightDirection, normal, directionalRatio);
				}
			}

			public override float GetInfiniteLightPower()
			{
				return infiniteLightPower;
			}

			/// <summary>
			/// LightSource − origin − (x·axisX + y·axisY) is the vector from the point's world
			/// position to the light, normalized before the power is computed. A point at the light
			/// source itself gives a zero length.
			/// </summary>
			public override float GetFiniteLightPower(PointF point)
			{
				Vector3d lightSource =
					Vector3d.Sum(
					lightVector,
					Vector3d.Negate(
					Vector3d.Sum(Vector3d.Multiply(axisX, point.X), Vector3d.Multiply(axisY, point.Y))));
				
				lightSource = Vector3d.Divide(lightSource, lightSource.Length);

				return ComputeLightPower(lightSource, normal, directionalRatio);
			}
		} 
		
		#endregion

		#region region private sealed class

		private sealed partial class CurveRibbonRenderer
		{
			#region region private fields

			private GdiDevice device;

			private Vector3d origin;

			private Vector3d axisX;

			private Vector3d axisY;

			private Vector3d axisZ;

			#endregion

			/// <summary>
			/// Copies the device's current plane; Draw and FillLit set the device back to these
			/// values in finally blocks after their temporary planes.
			/// </summary>
			public CurveRibbonRenderer(GdiDevice device)
			{
				this.device = device;
				origin = device.Origin;
				axisX = device.AxisX;
				axisY = device.AxisY;
				axisZ = device.AxisZ;
			}

			#region region internal methods

			/// <summary>
			/// For non-solid fills the ribbon uses a Backdrop built from the fill's first color;
			/// solid and null fills pass through unchanged, and a null fill leaves only the
			/// strokes. Segments are sorted by DepthComparer and drawn in that order, so later
			/// segments paint over earlier ones.
			/// </summary>
			public void DrawCurve(
				Line lineStyle, Backdrop fillStyle,
				float tension, float width,
				PointF[] points2D)
			{
				if (lineStyle == null && fillStyle == null)
				{
					return;
				}

				Backdrop lineColor;

				if (fillStyle != null
					&& fillStyle.GraphicsBackdropStyle != BackdropStyle.Solid)
				{
					lineColor =
						new Backdrop(
						fillStyle.GraphicsColor1);
				}
				else
				{
					lineColor = fillStyle;
				}

				ArrayList allPortions = SplitSegments(points2D, tension);

				allPortions.Sort(new DepthComparer(this.device));

				foreach (CurveSegment portion in allPortions)
				{
					portion.Draw(this.device, lineStyle, lineColor, width);
				}
			}

			#endregion

			#region region private methods

			/// <summary>
			/// Flattens the cardinal spline into a polyline with a flatness of 1 and no transform,
			/// then groups consecutive points into CurveSegments. The first segment is seeded with
			/// the first two points; whenever TryExtend rejects a point, a new segment starts from
			/// the previous point, so neighbouring segments share an endpoint. At least two
			/// flattened points are needed for the seed.
			/// </summary>
			private ArrayList SplitSegments(
				PointF[] points2D,
				float tension)
			{
				ArrayList portions = new ArrayList();

				PointF[] points;
				using (
					GraphicsPath path = new GraphicsPath())
				{
					path.AddCurve(points2D, tension);
					path.Flatten(new Matrix(), 1f);
					points = (PointF[])path.PathPoints.Clone();
				}

				if (points == null)
				{
					return portions;
				}

				CurveSegment portion = new CurveSegment(this, points[0], points[1]);

				for (int i = 2; i < points.Length; i++)
				{
					if (!portion.TryExtend(points[i]))
					{
						portions.Add(portion);

						portion = new CurveSegment(this, points[i - 1], points[i]);
					}
				}

				portions.Add(portion);

				return portions;
			}

			#endregion

			#region region internal sealed class

			internal sealed partial class CurveSegment
			{
				#region region private fields

				private GdiDevice.CurveRibbonRenderer renderer;

				/// <summary>
				/// Holds an ArrayList while TryExtend grows the segment; Draw replaces it with a
				/// PointF[] copy, and ComputeLightPowers and FillLit read it as an array, so they
				/// can run only after Draw's conversion.
				/// </summary>
				private object vertices;

				/// <summary>
				/// The facing every accepted step must share; ComputeNormal also uses it to pick
				/// the normal's sign.
				/// </summary>
				private bool orientation = false;

				private Side side = Side.Inner;

				/// <summary>
				/// The last accepted vertex; TryExtend measures each new step from it.
				/// </summary>
				private PointF lastPoint;

				/// <summary>
				/// The point that ended this segment, used as the far end of the last vertex's step
				/// in ComputeLightPowers. A value equal to PointF.Empty is treated there as no
				/// following point.
				/// </summary>
				private PointF nextPoint;

				/// <summary>
				/// Running mean of the accepted vertices, updated in TryExtend; DepthComparer
				/// orders segments by its X.
				/// </summary>
				private PointF centroid;

				#endregion

				public PointF Centroid
				{
					get
					{
						return centroid;
					}
				}

				#region region public methods

				/// <summary>
				/// The facing test uses a plane spanned by AxisZ and this step's world direction,
				/// anchored at (lastPoint.X, lastPoint.Y, origin.Z). The result and the step's Y
				/// direction must both match the segment's stored values for the point to be
				/// accepted.
				/// </summary>
				public bool TryExtend(PointF xi)
				{
					Vector3d directionPoint =
						 new Vector3d(
						lastPoint.X, lastPoint.Y, renderer.origin.Z);

					Vector3d sectorVector =
						Vector3d.Sum(
						Vector3d.Multiply(renderer.axisX, xi.X - lastPoint.X),
						Vector3d.Multiply(renderer.axisY, xi.Y - lastPoint.Y));

					bool orient =
						renderer.device.IsPlaneOrientedToObserver(directionPoint, renderer.axisZ, sectorVector);

					Side pointSide = (xi.Y - lastPoint.Y >= 0)
						? Side.Inner
						: Side.Outer;

					ArrayList vertexList = (ArrayList)vertices;

					// A segment ends when the facing reported by IsPlaneOrientedToObserver changes, or when the Y
					// direction of travel flips. The Inner side covers rising or level Y. The
					// rejected point is kept as nextPoint so the last vertex can still be shaded
					// toward it.
					if (orientation != orient
						|| side != pointSide)
					{
						nextPoint = xi;
						return false;
					}
					else
					{
						vertexList.Add(xi);
						lastPoint = xi;

						// The count already includes the new vertex. Example: centroid (1,1) over
						// 2 vertices plus (4,7) gives ((1·2 + 4)/3, (1·2 + 7)/3) = (2,3).
						float vertexCount = vertexList.Count;
						centroid.X = (centroid.X * (vertexCount - 1) + lastPoint.X) / vertexCount;
						centroid.Y = (centroid.Y * (vertexCount - 1) + lastPoint.Y) / vertexCount;

						return true;
					}
				}

				#endregion

				#region region private methods

				/// <summary>
				/// The step from x1 to x2 is turned into a world direction through the renderer's
				/// axes, normalized, and crossed with AxisZ to get a unit normal perpendicular to
				/// both AxisZ and the step. A zero-length step divides by zero and yields NaN
				/// components.
				/// </summary>
				private Vector3d ComputeNormal(PointF x1, PointF x2)
				{
					Vector3d segment =
						Vector3d.Sum(
						Vector3d.Multiply(renderer.axisX, x2.X - x1.X),
						Vector3d.Multiply(renderer.axisY, x2.Y - x1.Y));

					segment = Vector3d.Divide(segment, segment.Length);

					Vector3d orthNormal =
						Vector3d.VectorProduct(renderer.axisZ, segment);

					orthNormal = Vector3d.Divide(orthNormal, orthNormal.Length);

					// The normal is flipped through Negate unless orientation is true.
					if (!orientation)
					{
						return Vector3d.Negate(orthNormal);
					}

					return orthNormal;
				}

				/// <summary>
				/// One power per vertex, from the normal of the step to the next vertex, or to
				/// nextPoint for the last vertex. Infinite light uses the device's LightDirection;
				/// finite light uses the normalized vector from the vertex's world position to
				/// LightSource. With no nextPoint the last vertex copies the previous power.
				/// </summary>
				private float[] ComputeLightPowers(GraphicsDevice device)
				{
					PointF[] points = this.vertices as PointF[];
					float[] result = new float[points.Length];

					for (int i = 0; i < points.Length; i++)
					{
						PointF point1 = points[i];
						PointF point2 = (i + 1 < points.Length) ? points[i + 1] : nextPoint;

						if (((i + 1) == points.Length) && (nextPoint == PointF.Empty))
						{
							result[i] = result[i - 1];
							break;
						}

						Vector3d normal = ComputeNormal(point1, point2);

						if (device.InfiniteLight)
						{
							result[i] =
								LightingModel.ComputeLightPower(device.LightDirection, normal, device.Shading);
						}
						else
						{
							Vector3d point = Vector3d.Sum(
								Vector3d.Sum(
								renderer.origin, Vector3d.Multiply(renderer.axisX, point1.X)), Vector3d.Multiply(renderer.axisY, point1.Y));

							Vector3d lightSource = Vector3d.Sum(device.LightSource, Vector3d.Negate(point));
							lightSource = Vector3d.Divide(lightSource, lightSource.Length);
							normal = Vector3d.Divide(normal, normal.Length);

							result[i] =
								LightingModel.ComputeLightPower(lightSource, normal, device.Shading);
						}
					}

					return result;
				}

				/// <summary>
				/// Follows the same rule as the finite-light branch of DrawLitPolygon: solid fills
				/// give lit copies of the fill color, all other fills give translucent black
				/// shades.
				/// </summary>
				private Color[] ComputeColors(
					Backdrop fillStyle, float[] powers)
				{
					Color[] result = new Color[powers.Length];

					for (int i = 0; i < powers.Length; i++)
					{
						if (fillStyle.Style != BackdropStyle.Solid)
						{
							result[i] =
								LightingModel.ShadeToColor(powers[i]);
						}
						else
						{
							result[i] =
								LightingModel.ApplyLight(fillStyle.Color, powers[i]);
						}
					}

					return result;
				}

				/// <summary>
				/// Gives each point's distance along the chord from the first point to the last,
				/// measured by projection onto the unit chord direction. Example: (0,0), (1,1),
				/// (4,0) give an axis of (1,0) and positions 0, 1 and 4. Coincident first and last
				/// points give a zero-length axis and NaN positions.
				/// </summary>
				private double[] ComputeArcPositions(PointF[] points)
				{
					int n = points.Length;
					double[] result = new double[n];

					Vector2d bP0 =
						Vector2d.FromPoint(points[n - 1]);
					
					Vector2d fP0 =
						Vector2d.FromPoint(points[0]);

					Vector2d axis = Vector2d.Subtract(bP0, fP0);
					axis = Vector2d.Divide(axis, axis.Length);

					for (int i = 0; i < n; i++)
					{
						Vector2d fPi = Vector2d.FromPoint(points[i]);
						Vector2d radiusVector = Vector2d.Subtract(fPi, fP0);

						result[i] = GdiDevice.ProjectOnAxis(axis, radiusVector);
					}

					return result;
				}

				/// <summary>
				/// Fills one ribbon segment with a linear gradient whose colors change at the
				/// vertices' positions along the chord, then draws the two end edges. The gradient
				/// is laid out on a rectangle of chord length by width in a temporary plane, and
				/// GetFillTransform maps that rectangle to the screen.
				/// </summary>
				private void FillLit(
					GdiDevice device,
					Backdrop fillStyle,
					PointF[] frontLine, PointF[] backLine,
					float width)
				{
					Color[] colors =
										ComputeColors(fillStyle, ComputeLightPowers(device));

					double[] arc = ComputeArcPositions(frontLine);

					PointF[] fPoints = (PointF[])this.vertices;

					// The temporary plane's origin is the segment's first vertex in world space,
					// and its x axis points along the chord to the last vertex.
					Vector3d currentOrigin =
						Vector3d.Sum(
						Vector3d.Sum(
						renderer.origin, Vector3d.Multiply(renderer.axisX, fPoints[0].X)),
						Vector3d.Multiply(renderer.axisY, fPoints[0].Y));

					Vector3d currentOrtX =
						Vector3d.Sum(
						Vector3d.Multiply(renderer.axisX, fPoints[fPoints.Length - 1].X - fPoints[0].X),
						Vector3d.Multiply(renderer.axisY, fPoints[fPoints.Length - 1].Y - fPoints[0].Y));

					// Kept before normalizing, since the chord length becomes the rectangle's x
					// extent.
					float currentOrtYLength = currentOrtX.Length;

					currentOrtX = Vector3d.Divide(currentOrtX, currentOrtYLength);

					RectangleF bounds;

					Matrix transformation;

					try
					{
						// A temporary plane is set with its origin at the first vertex and its x
						// axis along the chord. GetFillTransform then fits the fill to a rectangle of chord
						// length by width. The finally block restores the renderer plane.
						device.SetPlane(
							currentOrigin,
							currentOrtX,
							Vector3d.Negate(renderer.axisZ));

						Backdrop rectangleStyle = fillStyle.Clone() as Backdrop;

						bounds = new RectangleF(0, 0, currentOrtYLength, width);
						rectangleStyle.FitToRectangle(bounds);

						transformation = device.GetFillTransform(rectangleStyle);
					}
					finally
					{
						device.SetPlane(renderer.origin, renderer.axisX, renderer.axisY);
					}

					// Any exception from building the gradient or drawing is swallowed, leaving
					// the segment without its lit fill or edges.
					try
					{
						LinearGradientBrush innerStyle = new LinearGradientBrush(
							bounds, colors[0], colors[colors.Length - 1],
							LinearGradientMode.Horizontal);

						// A singular fill transform is left unapplied, so the gradient stays in
						// its unmapped rectangle.
						if (transformation.IsInvertible)
						{
							innerStyle.MultiplyTransform(
								transformation, MatrixOrder.Append);
						}

						// Positions are rescaled so the first is 0 and the last is 1, as
						// ColorBlend requires. Example: arc positions 0, 1 and 4 give 0, 0.25 and
						// 1.
						ColorBlend blend = new ColorBlend(colors.Length);
						blend.Colors = colors;
						double arcLength =
							arc[arc.Length - 1] - arc[0];
						for (int i = 0; i < arc.Length; i++)
						{
							blend.Positions[i] =
								(float)((arc[i] - arc[0]) / arcLength);
						}

						innerStyle.InterpolationColors = blend;
						// TileFlipXY mirrors the gradient outside its rectangle instead of
						// repeating it.
						innerStyle.WrapMode = WrapMode.TileFlipXY;

						// The two polylines are joined end to start; Draw has reversed one of
						// them, so together they trace a closed ring around the segment.
						using (GraphicsPath outline =
							new GraphicsPath())
						{
							outline.AddLines(frontLine);
							outline.AddLines(backLine);
							outline.CloseFigure();

							device.graphics.FillPath(innerStyle, outline);
						}

						// Each end edge joins the first point of one line to the last point of the
						// other, and is drawn in the first or last gradient color.
						PointF[] edge1 = new PointF[] { frontLine[0], backLine[backLine.Length - 1] };
						PointF[] edge2 = new PointF[] { frontLine[frontLine.Length - 1], backLine[0] };

						using (Pen pen1 = new Pen(colors[0]), pen2 = new Pen(colors[colors.Length-1]))
						{
							device.graphics.DrawPolyline(pen1, edge1, false, false);
							device.graphics.DrawPolyline(pen2, edge2, false, false);
						}
					}
					catch
					{
					}
				}

				#endregion

				/// <summary>
				/// Converts the vertices to an array, then maps them through the renderer's plane
				/// and through the same plane shifted by −width along AxisZ, giving the ribbon's
				/// two screen edges. The shifted edge is reversed so the fill path can run along
				/// one edge and back along the other. The finally block restores the renderer's
				/// plane even if mapping throws.
				/// </summary>
				public void Draw(
					GdiDevice device,
					Line lineStyle, Backdrop fillStyle,
					float width)
				{
					PointF[] frontLine = ((ArrayList)vertices).ToArray(typeof(PointF)) as PointF[];
					vertices = frontLine;

					PointF[] backLine;
					try
					{
						device.SetPlane(renderer.origin, renderer.axisX, renderer.axisY);

						backLine = device.TransformPoints(frontLine);

						device.SetPlane(
							Vector3d.Subtract(renderer.origin, Vector3d.Multiply(renderer.axisZ, width)), renderer.axisX, renderer.axisY);
						
						frontLine = device.TransformPoints(frontLine);

						Array.Reverse(frontLine);
					}
					finally
					{
						device.SetPlane(renderer.origin, renderer.axisX, renderer.axisY);
					}

					// The shifted edge is stroked before the fill and the other edge after it, so
					// only the second stroke is sure to show over the fill.
					device.StrokePolyline(lineStyle,
						frontLine, false, false);

					// When Shading is above zero the piece gets a lit gradient; otherwise it gets a
					// flat fill with no outline.
					if (device.Shading > 0 && fillStyle != null)
					{
						FillLit(device, fillStyle,
							backLine, frontLine, width);
					}
					else
					{
						using (GraphicsPath path = new GraphicsPath())
						{
							path.AddLines(backLine);
							path.AddLines(frontLine);
							path.CloseFigure();

							device.FillAndStrokePath(
								null, fillStyle, path);
						}
					}

					device.StrokePolyline(lineStyle,
						backLine, false, false);
				}

				internal enum Side
				{
					Inner,

					Outer
				}
			}

			/// <summary>
			/// Orders segments by the distance along X between the observer and each segment's
			/// centroid, farthest first, so DrawCurve paints distant segments before near ones.
			/// Example: observer X 10 and centroids at X 2 and 8 give distances 8 and 2, so the
			/// segment at 2 sorts first. Segments at equal distance compare as 0.
			/// </summary>
			internal sealed class DepthComparer : IComparer
			{
				private readonly Vector3d observer;

				public DepthComparer(GraphicsDevice device)
				{
					observer = device.GetEyeVector();

					// When SwapAxes is set, the observer's X and Y are swapped before any comparison.
					if (device.SwapAxes)
					{
						float t = observer.X;
						observer.X = observer.Y;
						observer.Y = t;
					}
				}

				public int Compare(object x, object y)
				{
					if (object.ReferenceEquals(x, y))
					{
						return 0;
					}

					CurveSegment x1 = (CurveSegment)x;
					CurveSegment x2 = (CurveSegment)y;

					double xLength =
						Math.Abs(observer.X - x1.Centroid.X);
					
					double yLength =
						Math.Abs(observer.X - x2.Centroid.X);

					return Math.Sign(yLength - xLength);
				}
			}

			#endregion

		} 
		
		#endregion

		/// <summary>
		/// Draws a set of annular sectors as solids. DrawSectors makes one polar polygon per
		/// visible sector, splits them into back and front pieces, sorts each list around the
		/// visible range, and draws flat faces, back sides, front sides and the opposite flat faces
		/// in that order.
		/// </summary>
		private sealed class SectorPainter
		{
			#region private fields

			private GdiDevice device;
			
			#endregion

			private SectorPainter()
			{
			}

			public SectorPainter(GdiDevice device)
			{
				this.device = device;
			}

			/// <summary>
			/// planeOrigin holds AxisX, planeOrtX AxisY and planeOrtY AxisZ; each flat face is
			/// drawn in a plane at the sector's world center, or shifted by Height along AxisZ,
			/// spanned by AxisX and AxisY. Because of the XOR, the calls with isVisible false and
			/// true always draw opposite faces.
			/// </summary>
			private void DrawFlatFaces(ICollection polygons, bool isVisible)
			{					
				Vector3d planeOrigin =
					device.AxisX;
				Vector3d planeOrtX =
					device.AxisY;
				Vector3d planeOrtY =
					device.AxisZ;

				bool vectorOrtX =
					device.IsPlaneOrientedToObserver(device.Origin, planeOrigin, planeOrtX);

				// The XOR with isVisible picks which flat face this pass draws. One is at the
				// sector origin with the outer-wall fill. The other is shifted by Height along
				// planeOrtY and uses the inner-wall fill.
				vectorOrtX ^= isVisible;

				using (GraphicsDevice.DeviceScope lc = new DeviceScope(device))
				{
					foreach (PolarPolygon polygon in polygons)
					{
						SectorPainter.SectorFace userData =
							polygon.Tag as SectorPainter.SectorFace;

						if (userData == null)
						{
							continue;
						}

						AnnularSectorPrimitive sector = userData.Sector;

						// A sector with a mouse handler is drawn between RegisteredDrawStart and
						// RegisteredItemDrawEnd, so only what is drawn for it is captured.
						if (sector.MouseHandler != null)
						{
							this.device.RegisteredDrawStart();
						}

						Backdrop offsetStyle;
						if (vectorOrtX)
						{
							this.device.SetPlane(
										userData.Origin,
										planeOrigin,
										planeOrtX);

							offsetStyle = SectorPainter.GetFaceBackdrop(FaceElement.OuterWall, sector.Fill);
						}
						else
						{
							this.device.SetPlane(
										Vector3d.Sum(
											userData.Origin,
											Vector3d.Multiply(planeOrtY, sector.Height)),
										planeOrigin,
										planeOrtX);

							offsetStyle = SectorPainter.GetFaceBackdrop(FaceElement.InnerWall, sector.Fill);
						}
						
						RectangleF outkingRadius = sector.OuterBounds;
						RectangleF innkingRadius = sector.InnerBounds;

						// The face is drawn as a ring sector centered at the plane origin, with
						// radii half the widths and heights of the inner and outer bounds and the
						// polygon's angles.
						this.device.DrawSectorInternal(
							sector.Line, offsetStyle,
							new PointF(0, 0),
							innkingRadius.Width / 2,
							innkingRadius.Height / 2,
							outkingRadius.Width / 2,
							outkingRadius.Height / 2,
							(float)polygon.StartAngle,
							(float)polygon.SweepAngle);

						if (sector.MouseHandler != null)
						{
							this.device.RegisteredItemDrawEnd(sector.MouseHandler, sector.ItemIndex);
						}
					}
				}
			}

			/// <summary>
			/// Draws one side piece together with its end caps and inner wall. Back pieces draw
			/// outer wall, caps, inner wall; front pieces draw them in the reverse order, and their
			/// cap order is flipped too. The range phi1..phi2 is the list's visible span, used to
			/// decide which cap comes first.
			/// </summary>
			private void DrawSide(PolarPolygon polygon, double phi1, double phi2, bool isBack)
			{
				SectorPainter.SectorFace userData =
					polygon.Tag as SectorPainter.SectorFace;

				if (userData == null)
				{
					return;
				}

				// The piece's start and end are brought into the visible range by NormalizeAngle,
				// and the end nearer the middle of that range gets priority 0. Example: range 0..π
				// and a piece from π/4 to π: the start is π/4 from the middle and the end π/2, so
				// the start cap comes first.
				double middleangle = (phi1 + phi2) / 2.0;
				double angle1 =
					SectorPainter.AngleComparer.NormalizeAngle(phi1, phi2, polygon.StartAngle);
				double angle2 =
					SectorPainter.AngleComparer.NormalizeAngle(phi1, phi2, polygon.EndAngle);

				int prior1;
				int prior2;
				if (Math.Abs(angle1 - middleangle)
					< Math.Abs(angle2 - middleangle))
				{
					prior1 = 0;
					prior2 = 1;
				}
				else
				{
					prior1 = 1;
					prior2 = 0;
				}

				int first;
				int second;
				int third;

				if (isBack)
				{
					first = 0;
					second = 1;
					third = 2;
				}
				else
				{
					third = 0;
					second = 1;
					first = 2;

					prior1 = (prior1 + 1) % 2;
					prior2 = (prior2 + 1) % 2;
				}

				AnnularSectorPrimitive sector = userData.Sector;

				// When the sector has a mouse handler, everything drawn for this piece, walls and
				// caps, is captured as one region.
				if (sector.MouseHandler != null)
				{
					this.device.RegisteredDrawStart();
				}

				for (int i = 0; i < 3; i++)
				{
					if (i == first)
					{
						this.device.DrawLitPolarPolygon(
							sector.Line, sector.Fill,
						polygon, this.device.DrawPolarPolygonShape, this.device.LightPolarPolygon);
					}

					if (i == second)
					{
						for (int prior = 0; prior < 2; prior++)
						{
							// A cap is drawn only where the piece's start or end matches the
							// sector's own start or end modulo 2π within 0.00001 radians, so the
							// joints made by splitting get no cap. TopFace marks the start cap and
							// BottomFace the end cap.
							if ((prior == prior1)
								&& Math.Abs((polygon.StartAngle-sector.StartAngle)%(Math.PI*2))<0.00001)
							{
								this.DrawCap(sector, FaceElement.TopFace);
							}

							if ((prior == prior2))
							{
								double startAngle=sector.StartAngle+sector.SweepAngle;
								if (Math.Abs((polygon.EndAngle - startAngle) % (Math.PI*2)) < 0.00001)
								{
									this.DrawCap(sector, FaceElement.BottomFace);
								}
							}
						}
					}

					if (i == third)
					{
						RectangleF bounds = sector.InnerBounds;
						// An empty InnerBounds means no inner wall. Otherwise the inner wall reuses this
						// piece's angles with the inner bounds and is marked not visible.
						if (bounds != RectangleF.Empty)
						{
							PolarPolygon bound = new PolarPolygon(polygon, bounds);
							bound.IsVisible = false;

							this.device.DrawLitPolarPolygon(
								sector.Line, sector.Fill,
								bound, this.device.DrawPolarPolygonShape, this.device.LightPolarPolygon);
						}
					}
				}

				if (sector.MouseHandler != null)
				{
					this.device.RegisteredItemDrawEnd(sector.MouseHandler, sector.ItemIndex);
				}
			}

			/// <summary>
			/// Builds the flat rectangular cap at angle phi, spanning from the inner to the outer
			/// ellipse along the radial direction and from 0 to Height along AxisZ. center holds
			/// AxisX and centerAxisX AxisY; planeOrtY is the unit radial direction at phi in world
			/// space. Example: inner bounds 20×10 and outer 40×20 at phi 0 give height 10 and
			/// cHeight 20, so the cap runs from 10 to 20 along the radius.
			/// </summary>
			private void DrawCap(AnnularSectorPrimitive sector, FaceElement element)
			{
				double phi;
				if (element == FaceElement.TopFace)
				{
					phi =
						sector.StartAngle;
				}
				else
				{
					phi =
						sector.StartAngle + sector.SweepAngle;
				}

				Vector2d point =
					new Vector2d(
					sector.InnerBounds.Width / 2f * (float)Math.Cos(phi),
					sector.InnerBounds.Height / 2f * (float)Math.Sin(phi));

				Vector2d cPoint =
					new Vector2d(
					sector.OuterBounds.Width / 2f * (float)Math.Cos(phi),
					sector.OuterBounds.Height / 2f * (float)Math.Sin(phi));

				Vector3d center =
					this.device.AxisX;

				Vector3d centerAxisX =
					this.device.AxisY;

				Vector3d centerAxisZ =
					this.device.AxisZ;

				Vector3d planeOrtY =
					Vector3d.Sum(
					Vector3d.Multiply(center, cPoint.X), Vector3d.Multiply(centerAxisX, cPoint.Y));

				planeOrtY = Vector3d.Divide(planeOrtY, planeOrtY.Length);

				float height = point.Length;
				float cHeight = cPoint.Length;

				Vector3d planeOrigin;
				PointF[] plane;
				Backdrop offsetStyle;
				using (GraphicsDevice.DeviceScope lc = new DeviceScope(this.device))
				{
					planeOrigin =
						Vector3d.Sum(
						Vector3d.Sum(
						this.device.Origin, Vector3d.Multiply(center, sector.Center.X)),
						Vector3d.Multiply(centerAxisX, sector.Center.Y));

					// The end cap swaps both the plane axes and the rectangle coordinates, so it
					// covers the same area with the plane's axis order reversed.
					if (element == FaceElement.TopFace)
					{
						plane = new PointF[]
						{
							new PointF(height, 0),
							new PointF(cHeight, 0),
							new PointF(cHeight, sector.Height),
							new PointF(height, sector.Height),
						};

						this.device.SetPlane(planeOrigin,
							planeOrtY, centerAxisZ);
					}
					else
					{
						plane = new PointF[]
						{
							new PointF(0, height),
							new PointF(sector.Height, height),
							new PointF(sector.Height, cHeight),
							new PointF(0, cHeight),						
						};

						this.device.SetPlane(planeOrigin,
							centerAxisZ, planeOrtY);
					}

					// Both caps use the TopFace backdrop, whether at the start or at the end.
					offsetStyle = SectorPainter.GetFaceBackdrop(FaceElement.TopFace, sector.Fill);

					offsetStyle.FitToRectangle(plane);

					this.device.DrawPolygonInternal(
						sector.Line,
						offsetStyle, plane);
				}
			}

			/// <summary>
			/// An empty input, or one whose sectors all have invisible fills, draws nothing.
			/// </summary>
			public void DrawSectors(ICollection sectors)
			{
				if (sectors.Count == 0)
				{
					return;
				}

				using (GraphicsDevice.DeviceScope lc = new DeviceScope(device))
				{
					#region fillness plane

					ArrayList polygons = this.CreatePolygons(sectors);

					if (polygons.Count == 0)
					{
						return;
					}

					#endregion

					#region filled polygon border

					ArrayList frontPolarPolygon = new ArrayList();
					ArrayList backPolarPolygon = new ArrayList();

					foreach (PolarPolygon polygon in polygons)
					{
						this.device.SplitPolarPolygon(polygon,
							frontPolarPolygon, backPolarPolygon);
					}

					// The initial values are overwritten by the out call; the first polygon's
					// visible range then serves for sorting and drawing every piece of every
					// sector.
					double phi1 = 0;
					double phi2 = Math.PI;

					(polygons[0] as PolarPolygon).GetVisibleAngles(this.device,
						out phi1, out phi2);

					// Back pieces sort by closeness to the middle of [phi1, phi2], nearest first.
					// Front pieces use the range [phi2, phi1 + 2π] and are reversed, so the piece
					// farthest from that middle comes first. Example: phi1 = 0 and phi2 = π put
					// the back middle at π/2 and the front middle at 3π/2.
					backPolarPolygon.Sort(
						new AngleComparer(phi1, phi2));

					frontPolarPolygon.Sort(
						new AngleComparer(phi2, phi1 + Math.PI * 2));
					frontPolarPolygon.Reverse();

					#endregion

					#region drawing

					this.DrawFlatFaces(polygons, false);

					foreach (PolarPolygon polygon in backPolarPolygon)
					{
						this.DrawSide(polygon, phi1, phi2, true);
					}

					foreach (PolarPolygon polygon in frontPolarPolygon)
					{
						this.DrawSide(polygon, phi2, phi1 + 2 * Math.PI, false);
					}

					this.DrawFlatFaces(polygons, true);

					#endregion
				}
			}

			/// <summary>
			/// Skips sectors whose fill is invisible. Each polygon uses the outer bounds, a top
			/// factor of 1 for straight walls, the sector's angles, and a SectorFace Tag holding
			/// the sector and its world center Origin + x·AxisX + y·AxisY.
			/// </summary>
			private ArrayList CreatePolygons(ICollection sectors)
			{
				ArrayList result = new ArrayList();

				Vector3d center = this.device.AxisX;
				Vector3d centerAxisX = this.device.AxisY;

				foreach (AnnularSectorPrimitive sector in sectors)
				{
					if (sector.Fill.IsInvisible)
					{
						continue;
					}

					Vector3d globalCenter =
						Vector3d.Sum(
						Vector3d.Sum(
						this.device.Origin, Vector3d.Multiply(center, sector.Center.X)),
						Vector3d.Multiply(centerAxisX, sector.Center.Y));

					SectorFace userData = new SectorFace(sector);
					userData.Origin = globalCenter;

					PolarPolygon polygon = new PolarPolygon(sector.Center,
						sector.OuterBounds, sector.Height, 1f,
						(double)sector.StartAngle, (double)(sector.StartAngle + sector.SweepAngle));
					polygon.Tag = userData;

					result.Add(polygon);
				}

				return result;
			}

			/// <summary>
			/// Gradient fills are replaced by a new Backdrop built from one gradient color and the
			/// Alpha: a vertical gradient gives Color2 for the inner wall and Color for the outer
			/// wall and caps, and every other gradient gives Color.
			/// </summary>
			private static Backdrop GetFaceBackdrop(FaceElement element, Backdrop fillStyle)
			{
				if (fillStyle.Style == BackdropStyle.Gradient)
				{
					if (fillStyle.Gradient == GradientType.Vertical)
					{
						if (element == FaceElement.InnerWall)
						{
							return new Backdrop(
								fillStyle.Color2, fillStyle.Alpha);
						}
						else if (element == FaceElement.OuterWall)
						{
							return new Backdrop(
								fillStyle.Color, fillStyle.Alpha);
						}
						else if (element == FaceElement.TopFace
							|| element == FaceElement.BottomFace)
						{
							return new Backdrop(
								fillStyle.Color, fillStyle.Alpha);
						}
					}

					return new Backdrop(
						fillStyle.Color, fillStyle.Alpha);
				}

				// For non-gradient fills this returns the caller's own Backdrop, not a copy.
				// FitToRectangle in DrawCap therefore changes sector.Fill itself.
				return fillStyle;
			}

			#region region internal class

			/// <summary>
			/// Ranks polar polygons by how close their nearer end, moved 0.001 radians into the
			/// piece, lies to the middle of the range given at construction; smaller distances sort
			/// first and equal distances compare as 0. ArrayList.Sort is not stable, so ties may
			/// come out in any order.
			/// </summary>
			internal class AngleComparer : IComparer
			{
				private double startAngle;
				private double endAngle;

				private double middleAngle;

				public AngleComparer(double phi1, double phi2)
				{
					startAngle = phi1;
					endAngle = phi2;
					middleAngle = (phi1 + phi2) / 2.0;
				}

				/// <summary>
				/// Wraps an angle into the range starting at startAngle. An angle below startAngle
				/// lands in (startAngle, startAngle + 2π]; one above endStart is reduced modulo 2π
				/// from startAngle; anything in between is unchanged. Examples with 0..π: −π/2
				/// becomes 3π/2 and 5π/2 becomes π/2. C# % keeps the sign of the dividend, hence
				/// the added 2π in the first case.
				/// </summary>
				public static double NormalizeAngle(
					double startAngle, double endStart, double angle)
				{
					if (angle < startAngle)
					{
						return startAngle + (angle - startAngle) % (Math.PI * 2) + (Math.PI * 2);
					}
					else if (angle > endStart)
					{
						return startAngle + (angle - startAngle) % (Math.PI * 2);
					}

					return angle;
				}

				#region region IComparer

				public int Compare(object x, object y)
				{
					if (object.ReferenceEquals(x, y))
					{
						return 0;
					}

					PolarPolygon polygon1 = x as PolarPolygon;
					PolarPolygon polygon2 = y as PolarPolygon;

					double polygon1StartAngle =
						NormalizeAngle(this.startAngle, this.endAngle, polygon1.StartAngle);

					double polygon2StartAngle =
						NormalizeAngle(this.startAngle, this.endAngle, polygon2.StartAngle);

					double polygon1EndAngle =
						NormalizeAngle(this.startAngle, this.endAngle, polygon1.EndAngle);

					double polygon2EndAngle =
						NormalizeAngle(this.startAngle, this.endAngle, polygon2.EndAngle);

					double polygon1Length = Math.Min(
						Math.Abs(polygon1StartAngle + 0.001 - this.middleAngle),
						Math.Abs(polygon1EndAngle - 0.001 - this.middleAngle)
						);

					double polygon2Length = Math.Min(
						Math.Abs(polygon2StartAngle + 0.001 - this.middleAngle),
						Math.Abs(polygon2EndAngle - 0.001 - this.middleAngle)
						);

					if (polygon1Length < polygon2Length)
					{
						return -1;
					}
					else if (polygon1Length > polygon2Length)
					{
						return 1;
					}

					return 0;
				} 
				#endregion
			}

			/// <summary>
			/// Links a polar polygon back to its source sector; Origin holds the sector's world
			/// center, set by CreatePolygons and read by DrawFlatFaces.
			/// </summary>
			internal sealed class SectorFace
			{
				#region fields

				#region real data

				private AnnularSectorPrimitive sector = null;
				public AnnularSectorPrimitive Sector
				{
					get
					{
						return sector;
					}
				}

				#endregion

				#region transformed info 

				public Vector3d Origin;

				#endregion

				#endregion

				public SectorFace(AnnularSectorPrimitive sector)
				{
					this.sector = sector;
				}
			}

			/// <summary>
			/// DrawCap takes the start angle for TopFace and the end angle otherwise, and
			/// GetFaceBackdrop picks fills by these values; DrawSide passes TopFace for the start
			/// cap and BottomFace for the end cap.
			/// </summary>
			internal enum FaceElement
			{
				InnerWall,

				OuterWall,

				StartCap,

				EndCap,

				TopFace,

				BottomFace
			}
			#endregion
		}

		/// <summary>
		/// Describes an elliptical band from startAngle to endAngle around center, raised by height
		/// along the device's AxisZ to a top ellipse scaled by topRadiusFactor: 1 gives straight
		/// walls, 0 closes the top at the center point. GetVisibleAngles computes the angles at
		/// which SplitPolarPolygon divides it, and CreateOutlinePath builds its screen outline.
		/// </summary>
		private sealed class PolarPolygon
		{
			#region declare

			#region fields

			#region real data

			private PointF center;

			public PointF Center
			{
				get
				{
					return center;
				}
			}

			private float radiusX;

			public float RadiusX
			{
				get
				{
					return radiusX;
				}
			}

			private float radiusY;

			public float RadiusY
			{
				get
				{
					return radiusY;
				}
			}

			private float height;

			public float Height
			{
				get
				{
					return height;
				}
			}

			private float topRadiusFactor;

			public float TopRadiusFactor
			{
				get
				{
					return topRadiusFactor;
				}
			}

			private double startAngle;

			public double StartAngle
			{
				get
				{
					return startAngle;
				}
			}

			private double endAngle;

			public double EndAngle
			{
				get
				{
					return endAngle;
				}
			}

			public double SweepAngle
			{
				get
				{
					return endAngle - startAngle;
				}
			}

			private object tag = null;

			public object Tag
			{
				get
				{
					return tag;
				}
				set
				{
					tag = value;
				}
			}

			private bool isVisible = true;

			public bool IsVisible
			{
				get
				{
					return isVisible;
				}
				set
				{
					isVisible = value;
				}
			} 

			#endregion

			#endregion

			#endregion

			/// <summary>
			/// startAngle is reduced into [0, 2π), the sweep is |end − start| capped at 2π, and
			/// endAngle is start plus that sweep, so endAngle is never below startAngle. Example:
			/// −π/2 to π/2 becomes 3π/2 to 5π/2; a reversed range such as π to 0 becomes π to 2π.
			/// </summary>
			public PolarPolygon(PointF center, float Rx, float Ry, float height, float topRadiusFactor,
				double startAngle, double endAngle, object tag)
			{
				this.center = center;
				radiusX = Rx;
				radiusY = Ry;
				this.height = height;
				this.topRadiusFactor = topRadiusFactor;

				this.tag = tag;

				double alpha =
					Math.Abs(endAngle - startAngle);

				if (alpha > 2 * Math.PI)
				{
					alpha = 2 * Math.PI;
				}

				this.startAngle = startAngle;
				this.startAngle %= (Math.PI * 2);

				if (this.startAngle < 0)
				{
					this.startAngle += (Math.PI * 2);
				}

				this.endAngle = this.startAngle + alpha;
			}

			/// <summary>
			/// Radii are half the bounds' width and height; the Tag starts null.
			/// </summary>
			public PolarPolygon(PointF center, RectangleF bounds, float height, float topRadiusFactor,
				double startAngle, double endAngle)
				: this(center, bounds.Width / 2f, bounds.Height / 2f, height, topRadiusFactor,
				startAngle, endAngle, null)
			{
			}

			/// <summary>
			/// Copies shape and Tag with new angles; SplitPolarPolygon uses this so every piece
			/// keeps its SectorFace.
			/// </summary>
			public PolarPolygon(PolarPolygon polygon, double startAngle,
				double endAngle)
				: this(polygon.center, polygon.radiusX, polygon.radiusY, polygon.height, polygon.topRadiusFactor, startAngle, endAngle, polygon.tag)
			{
			}

			/// <summary>
			/// Keeps the height, factor and angles but takes radii from other bounds; the Tag is
			/// not carried over.
			/// </summary>
			public PolarPolygon(PolarPolygon polygon, RectangleF bounds)
				: this(polygon.center, bounds, polygon.height, polygon.topRadiusFactor, polygon.startAngle, polygon.endAngle)
			{
			}

			#region declared methods

			#region static

			#region static public

			/// <summary>
			/// Computes the two angles that SplitPolarPolygon puts around the back list for a
			/// straight wall. The projected offset from center to top and entries of PlaneMatrix ×
			/// ProjectionMatrix give coefficients A (anglesFormula1), B (anglesFormula2) and C
			/// (commonPart), with L = √(A² + B²); the angles come from asin(−C/L) and asin(B/L),
			/// and the sign of A picks the combination. Orthogonal projection sets C to 0. When L
			/// is at most 0.00001 the result is 0 and π.
			/// </summary>
			public static void ComputeUprightAngles(
				Vector3d center, Vector3d top,
				float rx, float ry, GdiDevice device,
				out double phi1, out double phi2)
			{
				Matrix3d worldToLocal = device.PlaneMatrix;
				Matrix3d localToWorld = device.ProjectionMatrix;

				Matrix3d viewTransform =
					Matrix3d.Multiply(worldToLocal, localToWorld);

				Vector3d localCenter = Matrix3d.Transform(center, localToWorld);
				Vector3d localTop = Matrix3d.Transform(top, localToWorld);

				// yorlocal holds the X difference and xorlocal the Y difference of the projected
				// center and top, and the formulas use them in that crossed form.
				double yorlocal = (localTop.X - localCenter.X);
				double xorlocal = (localTop.Y - localCenter.Y);

				// The third column is skipped: m13, m23, m33 and m43 hold M14, M24, M34 and M44.
				double m11 = viewTransform.M11;
				double m12 = viewTransform.M12;
				double m13 = viewTransform.M14;
				double m21 = viewTransform.M21;
				double m22 = viewTransform.M22;
				double m23 = viewTransform.M24;
				double m31 = viewTransform.M31;
				double m32 = viewTransform.M32;
				double m33 = viewTransform.M34;
				double m41 = viewTransform.M41;
				double m42 = viewTransform.M42;
				double m43 = viewTransform.M44;

				double anglesFormula1;
				double anglesFormula2;
				double commonPart;

				if (device.ProjectionType == ProjectionType.Orthogonal)
				{
					anglesFormula1 =
						rx * (xorlocal * m11 - yorlocal * m12);

					anglesFormula2 =
						ry * (yorlocal * m22 - xorlocal * m21);

					commonPart = 0;
				}
				else
				{
					anglesFormula1 =
						rx * (
						yorlocal * (m42 * m13 - m12 * m43)
						+ xorlocal * (m11 * m43 - m41 * m13)
						+ center.Z * (
						yorlocal * (m32 * m13 - m12 * m33)
						+ xorlocal * (m11 * m33 - m31 * m13)
						)
						);

					anglesFormula2 =
						ry * (
						yorlocal * (m22 * m43 - m42 * m23)
						+ xorlocal * (m41 * m23 - m21 * m43)
						+ center.Z * (
						yorlocal * (m22 * m33 - m32 * m23)
						+ xorlocal * (m31 * m23 - m21 * m33)
						)
						);

					commonPart =
						rx * ry * (
						yorlocal * (m22 * m13 - m12 * m23)
						+ xorlocal * (m11 * m23 - m21 * m13)
						);
				}

				double length = Math.Sqrt(
					(anglesFormula1 * anglesFormula1)
					+ (anglesFormula2 * anglesFormula2)
					);

				if (length <= 0.00001f)
				{
					phi1 = 0;
					phi2 = Math.PI;

					return;
				}

				double phisin = Math.Asin(-commonPart / length);

				double phicos = Math.Asin(anglesFormula2 / length);

				bool ortxorient = anglesFormula1 >= 0;

				if (ortxorient)
				{
					phi1 = phisin - phicos;
					phi2 = Math.PI - phisin - phicos;
				}
				else
				{
					phi1 = phicos - phisin;
					phi2 = phisin + phicos + Math.PI;
				}

				// phi1dir is the world offset from the center to the rim point at phi1, tested
				// together with the wall direction from center to top.
				Vector3d phi1dir =
					Vector3d.Sum(Vector3d.Multiply(device.AxisX, (float)(rx * Math.Cos(phi1))),
						Vector3d.Multiply(device.AxisY, (float)(ry * Math.Sin(phi1))));

				Vector3d outsectordir =
					Vector3d.Subtract(top, center);

				bool swap = !device.IsPlaneOrientedToObserver(
					center, phi1dir, outsectordir);

				// When IsPlaneOrientedToObserver reports false for the phi1 direction, the two angles swap, and phi2 is
				// lifted by 2π if needed to stay at or above phi1.
				if (swap)
				{
					double t = phi1;
					phi1 = phi2;
					phi2 = t;

					if (phi2 < phi1)
					{
						phi2 += (Math.PI * 2);
					}
				}

				// phi1 is reduced modulo 2π, and when that leaves it at π or above both angles
				// drop by 2π. Example: phi1 = 4 and phi2 = 7 become about −2.28 and 0.72.
				phi1 %= (Math.PI * 2);

				if (phi1 >= Math.PI)
				{
					phi1 -= (2 * Math.PI);
					phi2 -= (2 * Math.PI);
				}
			}

			/// <summary>
			/// Same role as ComputeUprightAngles, with GetVisibleAngles passing the apex of the
			/// extended wall as top: coefficients come from the projected apex (xc, yc), center.Z
			/// and the same matrix entries. If |C/L| or |B/L| exceeds 1 the asin has no real
			/// result, so 0 and 2π are returned. SwapAxes picks which of the two angle combinations
			/// is used.
			/// </summary>
			public static void ComputeInvertedAngles(
				Vector3d center, Vector3d top,
				float rx, float ry, GdiDevice device,
				out double phi1, out double phi2)
			{
				Matrix3d worldToLocal = device.PlaneMatrix;
				Matrix3d localToWorld = device.ProjectionMatrix;

				Matrix3d viewTransform =
					Matrix3d.Multiply(worldToLocal, localToWorld);

				Vector3d localTop = Matrix3d.Transform(top, localToWorld);

				float xc = localTop.X;
				float yc = localTop.Y;

				double m11 = viewTransform.M11;
				double m12 = viewTransform.M12;
				double m13 = viewTransform.M14;
				double m21 = viewTransform.M21;
				double m22 = viewTransform.M22;
				double m23 = viewTransform.M24;
				double m31 = viewTransform.M31;
				double m32 = viewTransform.M32;
				double m33 = viewTransform.M34;
				double m41 = viewTransform.M41;
				double m42 = viewTransform.M42;
				double m43 = viewTransform.M44;

				double anglesFormula_Sin;
				double anglesFormula_Cos;
				double resultExpr;

				if (device.ProjectionType == ProjectionType.Orthogonal)
				{
					anglesFormula_Sin =
						rx * (
						xc * m12 - yc * m11 - m41 * m12 + m42 * m11
						+ center.Z * (m32 * m11 - m31 * m12)
						);

					anglesFormula_Cos =
						ry * (
						yc * m21 - xc * m22 + m41 * m22 - m42 * m21
						+ center.Z * (m31 * m22 - m32 * m21)
						);

					resultExpr =
						rx * ry * (m22 * m11 - m21 * m12);
				}
				else
				{
					anglesFormula_Sin =
						rx * (
						xc * (m12 * m43 - m13 * m42) - yc * (m11 * m43 - m13 * m41) - m41 * m12 + m42 * m11
						+ center.Z * (
						xc * (m33 * m12 - m32 * m13) - yc * (m33 * m11 - m31 * m13) - m31 * m12 + m32 * m11
						)
						);

					anglesFormula_Cos =
						ry * (
						xc * (m42 * m23 - m22 * m43) - yc * (m41 * m23 - m21 * m43) + m41 * m22 - m42 * m21
						+ center.Z * (
						xc * (m32 * m23 - m33 * m22) - yc * (m31 * m23 - m33 * m21) + m31 * m22 - m32 * m21
						)
						);

					resultExpr =
						rx * ry * (m22 * m11 - m21 * m12
						- xc * (m22 * m13 - m23 * m12) - yc * (m23 * m11 - m21 * m13)
						);
				}

				double length =
					Math.Sqrt(anglesFormula_Sin * anglesFormula_Sin + anglesFormula_Cos * anglesFormula_Cos);

				if ((Math.Abs(resultExpr / length) > 1)
					|| (Math.Abs(anglesFormula_Cos / length) > 1))
				{
					phi1 = 0;
					phi2 = Math.PI * 2;

					return;
				}

				double phisin = Math.Asin(-resultExpr / length);
				double phicos = Math.Asin(anglesFormula_Cos / length);

				if (!device.SwapAxes)
				{
					phi1 = phicos - phisin;
					phi2 = phisin + phicos + Math.PI;
				}
				else
				{
					phi1 = phisin - phicos;
					phi2 = Math.PI - phisin - phicos;
				}
			}

			#endregion

			#endregion

			#region public

			/// <summary>
			/// Places the bottom and top centers in the world, compares the projected lengths of
			/// the bottom and top x radii with z dropped, and picks the angle model: a factor of 1
			/// or equal lengths use ComputeUprightAngles; a top that projects shorter extends the
			/// wall to its apex and uses ComputeInvertedAngles; a top that projects longer does the
			/// same from the top downward with SwapAxes flipped.
			/// </summary>
			public void GetVisibleAngles(
				GdiDevice device,
				out double phi1, out double phi2)
			{
				Vector3d globeCenter =
					Vector3d.Sum(
					Vector3d.Sum(device.Origin, Vector3d.Multiply(device.AxisX, this.center.X)),
					Vector3d.Multiply(device.AxisY, this.center.Y));

				Vector3d cLocalCenter =
					Vector3d.Sum(globeCenter, Vector3d.Multiply(device.AxisX, this.radiusX));

				Vector3d fGlobeCenter =
					Vector3d.Sum(
					Vector3d.Sum(
					Vector3d.Sum(device.Origin, Vector3d.Multiply(device.AxisX, this.center.X)),
					Vector3d.Multiply(device.AxisY, this.center.Y)),
					Vector3d.Multiply(device.AxisZ, this.height));

				Vector3d fLocalCenter =
					Vector3d.Sum(
					fGlobeCenter,
					Vector3d.Multiply(Vector3d.Multiply(device.AxisX, this.radiusX), this.topRadiusFactor));

				cLocalCenter = Vector3d.Subtract(
					Matrix3d.Transform(cLocalCenter, device.ProjectionMatrix),
					Matrix3d.Transform(globeCenter, device.ProjectionMatrix));

				fLocalCenter = Vector3d.Subtract(
					Matrix3d.Transform(fLocalCenter, device.ProjectionMatrix),
					Matrix3d.Transform(fGlobeCenter, device.ProjectionMatrix));

				cLocalCenter.Z = 0;
				fLocalCenter.Z = 0;

				float cLength = cLocalCenter.Length;
				float fLength = fLocalCenter.Length;

				float length =
					fLength / cLength;

				// Zero bottom and top lengths give NaN, which fails both comparisons and falls to
				// the upright case.
				if (this.topRadiusFactor == 1)
				{
					ComputeUprightAngles(
						globeCenter, fGlobeCenter,
						this.radiusX, this.radiusY, device,
						out phi1, out phi2);
				}
				else if (length < 1)
				{
					// The apex of the extended wall sits at height/(1 − f); example: height 10 and
					// f 0.5 give 20.
					float ncHeight =
						this.height / (1 - topRadiusFactor);

					fGlobeCenter =
						Vector3d.Sum(
						Vector3d.Sum(
						Vector3d.Sum(device.Origin, Vector3d.Multiply(device.AxisX, this.center.X)),
						Vector3d.Multiply(device.AxisY, this.center.Y)),
						Vector3d.Multiply(device.AxisZ, ncHeight));

					ComputeInvertedAngles(
						globeCenter, fGlobeCenter,
						this.radiusX, this.radiusY, device,
						out phi1, out phi2);
				}
				else if (length > 1)
				{
					// When the top looks larger, nfHeight is height·f/(f - 1), so f 2 with height
					// 10 gives 20. SwapAxes is flipped for this call and set back afterwards.
					float nfHeight =
						this.height * this.topRadiusFactor / (this.topRadiusFactor - 1);

					globeCenter = fGlobeCenter;

					fGlobeCenter =
						Vector3d.Subtract(
						globeCenter,
						Vector3d.Multiply(device.AxisZ, nfHeight));

					bool temp = device.SwapAxes;
					device.SwapAxes = !device.SwapAxes;
					ComputeInvertedAngles(
						globeCenter, fGlobeCenter,
						this.radiusX, this.radiusY, device,
						out phi1, out phi2);
					device.SwapAxes = temp;
				}
				else
				{
					ComputeUprightAngles(
						globeCenter, fGlobeCenter,
						this.radiusX, this.radiusY, device,
						out phi1, out phi2);
				}
			}

			/// <summary>
			/// Builds the screen outline: the bottom arc in the current plane, then the top arc in
			/// a plane shifted by height along AxisZ, reversed and joined, then closed. The caller
			/// owns and disposes the returned path.
			/// </summary>
			public GraphicsPath CreateOutlinePath(GdiDevice device)
			{
				GraphicsPath path = new GraphicsPath();

				Matrix relativeViewTransform = new Matrix(1, 0, 0, 1, center.X, center.Y);

				// AddArc measures angles to the point on the ellipse, so each parametric angle φ,
				// whose point is (rx·cos φ, ry·sin φ), is converted with atan2. Example: rx 2, ry
				// 1 and φ 45° give the point (1.41, 0.71) and an arc angle of about 26.6°. Both
				// are then wrapped into [0, 2π) and the end is lifted above the start.
				double actFgRang = Math.Atan2(radiusY * Math.Sin(startAngle), radiusX * Math.Cos(startAngle));
				double actTgRang = Math.Atan2(radiusY * Math.Sin(endAngle), radiusX * Math.Cos(endAngle));

				if (actFgRang < 0)
					actFgRang += 2 * Math.PI;
				if (actTgRang < 0)
					actTgRang += 2 * Math.PI;
				if (actTgRang < actFgRang)
					actTgRang += 2 * Math.PI;

				GraphicsPath nodevidimPath = new GraphicsPath();

				RectangleF bounds = new RectangleF(-radiusX, -radiusY, 2 * radiusX, 2 * radiusY);
				nodevidimPath.AddArc(bounds, (float)(actFgRang * 180 / Math.PI), (float)((actTgRang - actFgRang) * 180 / Math.PI));
				nodevidimPath.Transform(relativeViewTransform);
				// The arc's Bézier points are mapped through TransformPoints and rebuilt with
				// AddBeziers, as for ellipses in DrawEllipseInternal.
				PointF[] points2d = device.TransformPoints(nodevidimPath.PathPoints);
				nodevidimPath.Reset();
				nodevidimPath.AddBeziers(points2d);

				path.AddPath(nodevidimPath, false);

				using (GraphicsDevice.DeviceScope lc = new DeviceScope(device))
				{
					Vector3d obsCenter = device.Origin;
					Vector3d obsAxisX = device.AxisX;
					Vector3d obsAxisY = device.AxisY;
					Vector3d obsAxisZ = device.AxisZ;

					device.SetPlane(
						Vector3d.Sum(
							obsCenter,
							Vector3d.Multiply(obsAxisZ, height)),
						obsAxisX,
						obsAxisY);

					// The top arc is on a plane shifted by height along AxisZ, reversed and joined
					// to the bottom arc. A factor of 0 closes the outline at the centre point
					// instead.
					if (topRadiusFactor > 0)
					{
						float rxCutted = radiusX * topRadiusFactor;
						float ryCutted = radiusY * topRadiusFactor;

						RectangleF boundsCut =
													new RectangleF(-rxCutted, -ryCutted, 2 * rxCutted, 2 * ryCutted);

						GraphicsPath visibleCutPath = new GraphicsPath();

						visibleCutPath.AddArc(boundsCut, (float)(actFgRang * 180 / Math.PI), (float)((actTgRang - actFgRang) * 180 / Math.PI));
						visibleCutPath.Transform(relativeViewTransform);
						points2d = device.TransformPoints(visibleCutPath.PathPoints);
						visibleCutPath.Reset();
						visibleCutPath.AddBeziers(points2d);
						visibleCutPath.Reverse();

						path.AddPath(visibleCutPath, true);
					}
					else
					{
						PointF[] phalestring = new PointF[] { new PointF(center.X, center.Y) };
						phalestring = device.TransformPoints(phalestring);
						path.AddLines(phalestring);
					}
				}

				path.CloseAllFigures();

				return path;
			}

			#endregion

			#endregion
		}

		/// <summary>
		/// struct for arc
		/// </summary>
		private struct RingSector
		{
			/// <summary>
			/// Angles are in radians; CreatePath converts them to degrees for AddArc.
			/// </summary>
			public PointF center;
			public float innerRx;
			public float innerRy;
			public float outerRx;
			public float outerRy;
			public float startAngle;
			public float sweepAngle;

			public RingSector(PointF center, float innerRx, float innerRy, float outerRx, float outerRy,
				float startAngle, float sweepAngle)
			{
				this.center = center;
				this.innerRx = innerRx;
				this.innerRy = innerRy;
				this.outerRx = outerRx;
				this.outerRy = outerRy;
				this.startAngle = startAngle;
				this.sweepAngle = sweepAngle;
			}

			/// <summary>
			/// A full ring (start exactly 0, sweep exactly 2π as a float) becomes an outer ellipse
			/// plus, with positive inner radii, an inner ellipse as a separate figure, so the
			/// default alternate fill mode leaves a hole. Any other sector is one closed figure:
			/// inner arc, a line to the outer arc's end, the outer arc reversed back to its start,
			/// then closing; without an inner radius the center point replaces the inner arc,
			/// giving a pie slice.
			/// </summary>
			public GraphicsPath CreatePath(GdiDevice device)
			{
				if (outerRx <= 0)
				{
					throw new ArgumentOutOfRangeException("outerRx");
				}
				if (outerRy <= 0)
				{
					throw new ArgumentOutOfRangeException("outerRy");
				}

				// Example: startAngle π/2 and sweepAngle π give 90 and 180 degrees.
				float fCounter = (float)(180 * startAngle / Math.PI);
				float fSweep = (float)(180 * sweepAngle / Math.PI);

				GraphicsPath arcPath = new GraphicsPath();
				Matrix transformationMatrix =
					new Matrix(1, 0, 0, 1, center.X, center.Y);

				PointF[] arc;

				if ((startAngle == 0) && (sweepAngle == (float)(2 * Math.PI)))
				{
					if ((innerRx > 0) && (innerRy > 0))
					{
						GraphicsPath inner = new GraphicsPath();
						inner.AddEllipse(-innerRx, -innerRy, 2 * innerRx, 2 * innerRy);
						inner.Transform(transformationMatrix);
						arc = device.TransformPoints(inner.PathPoints);
						inner.Reset();
						inner.AddBeziers(arc);

						arcPath.AddPath(inner, true);
					}

					GraphicsPath outner = new GraphicsPath();
					outner.AddEllipse(-outerRx, -outerRy, 2 * outerRx, 2 * outerRy);
					outner.Transform(transformationMatrix);
					arc = device.TransformPoints(outner.PathPoints);
					outner.Reset();
					outner.AddBeziers(arc);

					arcPath.AddPath(outner, true);
				}
				else
				{
					GraphicsPath outner = new GraphicsPath();
					outner.AddArc(-outerRx, -outerRy, 2 * outerRx, 2 * outerRy, fCounter, fSweep);
					outner.Transform(transformationMatrix);
					arc = device.TransformPoints(outner.PathPoints);
					outner.Reset();
					outner.AddBeziers(arc);

					if ((innerRx > 0) && (innerRy > 0))
					{
						GraphicsPath inner = new GraphicsPath();
						inner.AddArc(-innerRx, -innerRy, 2 * innerRx, 2 * innerRy, fCounter, fSweep);
						inner.Transform(transformationMatrix);
						arc = device.TransformPoints(inner.PathPoints);
						inner.Reset();
						inner.AddBeziers(arc);
						arcPath.AddPath(inner, true);

						arcPath.AddLine(arcPath.GetLastPoint(), outner.GetLastPoint());
					}
					else
					{
						PointF[] firstPrint = device.TransformPoints(new PointF[] { center });
						arcPath.AddLines(firstPrint);
					}

					outner.Reverse();
					arcPath.AddPath(outner, true);
					arcPath.CloseAllFigures();
				}

				return arcPath;
			}
		} 
	}
}

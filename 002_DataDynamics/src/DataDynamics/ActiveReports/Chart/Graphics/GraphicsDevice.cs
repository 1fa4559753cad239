using System;
using System.Collections;
using System.Drawing;

namespace DataDynamics.ActiveReports.Chart.Graphics
{
	/// <summary>Whether the device draws for a printer.</summary>
	internal enum PrintModeValues { None, Print }

	/// <summary>
	/// The abstract drawing device of the chart engine. It keeps the 3D view (the space volume, the
	/// viewport it is projected into, rotation, offsets, projection type and lighting) and the
	/// current drawing plane (an origin and two axes in world space); shapes are drawn in plane
	/// coordinates and a concrete device (GdiDevice) maps them to the screen. Many members have a
	/// short name beside the readable one; both are kept because callers use both.
	/// </summary>
	internal abstract class GraphicsDevice
	{
		#region Scopes

		/// <summary>Saves the device state (plane, view, viewport) and restores it on Dispose.</summary>
		internal class DeviceScope : IDisposable
		{
			private readonly GraphicsDevice device;
			private readonly Stack state = new Stack();

			public DeviceScope(GraphicsDevice device)
			{
				this.device = device;
				device.SaveState(state);
			}

			public void Dispose()
			{
				device.Restore(state);
			}
		}

		#endregion

		#region State

		private Bar volume = new Bar(100, 100, 100);
		private Rectangle viewport = new Rectangle(0, 0, 100, 100);
		private float angleX, angleY, offsetX, offsetY, viewDepth = 1000;
		private ProjectionType projection = ProjectionType.Identical;
		private float shading;
		private bool infiniteLight;
		private Vector3d lightSource = new Vector3d(10, 40, 20);
		private bool swapAxes;
		private bool maskFlag;
		private bool viewChanged = true;
		private Vector3d origin = Vector3d.Zero;
		private Vector3d axisX = Vector3d.UnitX;
		private Vector3d axisY = Vector3d.UnitY;
		private Vector3d axisZ = Vector3d.UnitZ;
		private ColorFilter colorFilter;
		private PrintModeValues printMode = PrintModeValues.None;
		private Stack antiAliasState = new Stack();

		private void SetView<T>(ref T field, T value)
		{
			field = value;
			viewChanged = true;
		}

		/// <summary>Size of the 3D space (width, height, depth).</summary>
		internal Bar Volume { get { return volume; } set { SetView(ref volume, value); } }

		/// <summary>Screen rectangle the space is projected into.</summary>
		internal Rectangle Viewport { get { return viewport; } set { SetView(ref viewport, value); } }

		/// <summary>Rotation about the x axis, in degrees.</summary>
		internal float AngleX { get { return angleX; } set { SetView(ref angleX, value); } }
		/// <summary>Rotation about the y axis, in degrees.</summary>
		internal float AngleY { get { return angleY; } set { SetView(ref angleY, value); } }
		/// <summary>Horizontal shift of the picture per unit of depth.</summary>
		internal float OffsetX { get { return offsetX; } set { SetView(ref offsetX, value); } }
		/// <summary>Vertical shift of the picture per unit of depth.</summary>
		internal float OffsetY { get { return offsetY; } set { SetView(ref offsetY, value); } }
		/// <summary>Distance of the observer in perspective projection.</summary>
		internal float ViewDepth { get { return viewDepth; } set { SetView(ref viewDepth, value); } }
		internal ProjectionType ProjectionType { get { return projection; } set { SetView(ref projection, value); } }

		/// <summary>Share of directional light (0 switches lighting off).</summary>
		internal float Shading { get { return shading; } set { shading = value; } }
		/// <summary>Light comes from infinitely far (parallel rays).</summary>
		internal bool InfiniteLight { get { return infiniteLight; } set { infiniteLight = value; } }
		/// <summary>Position of the light source.</summary>
		internal Vector3d LightSource { get { return lightSource; } set { lightSource = value; } }
		/// <summary>Direction of the light, a unit vector toward the source.</summary>
		internal Vector3d LightDirection { get { return Vector3d.Unit(lightSource); } }
		/// <summary>X and Y are swapped on the plot (horizontal bars).</summary>
		internal bool SwapAxes { get { return swapAxes; } set { swapAxes = value; } }
		internal bool IsPermute { get { return SwapAxes; } }
		/// <summary>Drawing happens inside a series layer.</summary>
		internal bool InSeriesLayer { get { return maskFlag; } set { maskFlag = value; } }
		/// <summary>A snapshot of the device state; setting a snapshot taken earlier restores that state.</summary>
		internal object State
		{
			get
			{
				Stack state = new Stack();
				SaveState(state);
				return state;
			}
			set
			{
				Stack state = value as Stack;
				if (state != null && state.Count > 0)
					Restore(state);
			}
		}

		internal ColorFilter ColorFilter { get { return colorFilter; } set { colorFilter = value; } }
		internal PrintModeValues PrintMode { get { return printMode; } set { printMode = value; } }

		/// <summary>Smoothing of what is drawn next; true pushes full smoothing, false goes back.</summary>
		internal bool AntiAlias
		{
			get { return antiAliasState.Count > 0 && (bool)antiAliasState.Peek(); }
			set
			{
				if (value == AntiAlias)
					return;
				if (value)
				{
					PushAAMode(AntiAliasMode.Both);
					antiAliasState.Push(true);
				}
				else
				{
					PopAAMode();
					antiAliasState.Pop();
				}
			}
		}

		#endregion

		#region Plane

		/// <summary>Origin of the current plane in world space.</summary>
		internal Vector3d Origin { get { return origin; } }
		/// <summary>X axis of the current plane.</summary>
		internal Vector3d AxisX { get { return axisX; } }
		/// <summary>Y axis of the current plane.</summary>
		internal Vector3d AxisY { get { return axisY; } }
		/// <summary>Unit normal of the current plane (toward the observer for a front plane).</summary>
		internal Vector3d AxisZ { get { return axisZ; } }

		internal Vector3d H { get { return Origin; } }
		internal Vector3d Current { get { return Origin; } }
		internal Vector3d Transform { get { return Origin; } }
		internal Vector3d GlobalPlane { get { return Origin; } }
		internal Vector3d V { get { return AxisX; } }
		internal Vector3d CurrentRow { get { return AxisX; } }
		internal Vector3d VectorX { get { return AxisX; } }
		internal Vector3d LocalPlaneX { get { return AxisX; } }
		internal Vector3d D { get { return AxisY; } }
		internal Vector3d CurrentCol { get { return AxisY; } }
		internal Vector3d VectorY { get { return AxisY; } }
		internal Vector3d LocalPlaneY { get { return AxisY; } }
		internal Vector3d I { get { return AxisZ; } }
		internal Vector3d VectorZ { get { return AxisZ; } }
		internal Vector3d LocalPlaneZ { get { return AxisZ; } }

		/// <summary>
		/// Makes the plane (origin, ortX, ortY) current; points are then given as (x, y) in it. Returns
		/// whether the plane maps to the screen (false for a degenerate plane).
		/// </summary>
		public virtual bool SetPlane(Vector3d origin, Vector3d ortX, Vector3d ortY)
		{
			if (viewChanged)
			{
				viewChanged = false;
				UpdateView();
			}
			this.origin = origin;
			axisX = ortX;
			axisY = ortY;
			axisZ = Vector3d.Unit(Vector3d.VectorProduct(ortX, ortY));
			return true;
		}

		/// <summary>Recomputes the projection after the view settings changed.</summary>
		protected virtual void UpdateView()
		{
		}

		internal virtual void SaveState(Stack state)
		{
			state.Push(new object[] { volume, viewport, angleX, angleY, offsetX, offsetY, viewDepth, projection,
				shading, infiniteLight, lightSource, swapAxes, origin, axisX, axisY, axisZ, viewChanged });
		}

		internal virtual void Restore(Stack state)
		{
			object[] s = (object[])state.Pop();
			volume = (Bar)s[0];
			viewport = (Rectangle)s[1];
			angleX = (float)s[2];
			angleY = (float)s[3];
			offsetX = (float)s[4];
			offsetY = (float)s[5];
			viewDepth = (float)s[6];
			projection = (ProjectionType)s[7];
			shading = (float)s[8];
			infiniteLight = (bool)s[9];
			lightSource = (Vector3d)s[10];
			swapAxes = (bool)s[11];
			origin = (Vector3d)s[12];
			axisX = (Vector3d)s[13];
			axisY = (Vector3d)s[14];
			axisZ = (Vector3d)s[15];
			viewChanged = (bool)s[16];
		}

		/// <summary>Screen points of points of the current plane.</summary>
		internal virtual PointF[] ToScreen(PointF[] points)
		{
			return points;
		}

		/// <summary>Position of the observer in world space.</summary>
		internal Vector3d GetEyeVector()
		{
			if (viewChanged)
			{
				viewChanged = false;
				UpdateView();
			}
			return GetObserverPointInternal();
		}

		internal Vector3d GetCurrentPlane() { return GetEyeVector(); }

		/// <summary>Whether the plane through origin spanned by v1, v2 shows its front to the observer.</summary>
		internal bool IsPlaneOrientedToObserver(Vector3d origin, Vector3d v1, Vector3d v2)
		{
			return IsPlaneOrientedToObserverInternal(origin, v1, v2);
		}

		internal bool IsBackPlane(Vector3d origin, Vector3d v1, Vector3d v2) { return IsPlaneOrientedToObserver(origin, v1, v2); }

		/// <summary>Whether a plane with this normal, through the current origin, faces the observer.</summary>
		internal bool IsVectorOrientedToObserver(Vector3d normal)
		{
			return IsVectorOrientedToObserverInternal(normal);
		}

		internal bool IsPlaneSet(Vector3d normal) { return IsVectorOrientedToObserver(normal); }

		#endregion

		#region Anti-aliasing

		internal void PushAntiAliasMode(AntiAliasMode mode) { PushAAMode(mode); }
		internal void PopAntiAliasMode(AntiAliasMode mode) { PopAAMode(); }

		#endregion

		#region Hit regions

		internal void RegisteredItemDrawEnd(IMouseHandler handler, int itemIndex)
		{
			RegisteredDrawEnd(handler, new DrawParameters(itemIndex, null));
		}

		internal void AttachInteractionHandlerToRegisteredDrawing(IMouseHandler handler, int itemIndex) { RegisteredItemDrawEnd(handler, itemIndex); }

		#endregion

		#region Drawing

		private Line Filter(Line line)
		{
			return line == null || colorFilter == null ? line : colorFilter.Apply(line);
		}

		private Backdrop Filter(Backdrop fill)
		{
			return fill == null || colorFilter == null ? fill : colorFilter.Apply(fill);
		}

		/// <summary>Draws one shape.</summary>
		internal void DrawShape(GraphicShape shape)
		{
			if (shape != null)
				shape.Draw(this);
		}

		internal void Draw(GraphicShape shape) { DrawShape(shape); }
		internal void Path(GraphicShape shape) { DrawShape(shape); }
		internal void FillElement3D(GraphicShape shape) { DrawShape(shape); }

		/// <summary>Draws shapes in the order given (pie sectors are ordered together).</summary>
		internal void DrawShapes(ICollection shapes)
		{
			DrawInternal(shapes);
		}

		internal void DrawCascadeShapes(ICollection shapes) { DrawShapes(shapes); }

		/// <summary>Strokes a polyline, closed or open.</summary>
		internal void DrawPolyline(Line line, PointF[] points, bool isClosed)
		{
			DrawPolylineInternal(Filter(line), points, isClosed, true);
		}

		internal void DrawLine(Line line, PointF[] points, bool isClosed) { DrawPolyline(line, points, isClosed); }
		internal void DrawPath(Line line, PointF[] points, bool isClosed) { DrawPolyline(line, points, isClosed); }

		internal void DrawPolyline(Line line, PointF[] points, bool isClosed, bool isCentered)
		{
			DrawPolylineInternal(Filter(line), points, isClosed, isCentered);
		}

		internal void DrawLines(Line line, PointF[] points, bool isClosed, bool isCentered) { DrawPolyline(line, points, isClosed, isCentered); }

		/// <summary>Strokes a cardinal spline through the points.</summary>
		internal void DrawCurve(Line line, float tension, PointF[] points)
		{
			DrawCurveInternal(Filter(line), tension, points);
		}

		/// <summary>Fills a polygon.</summary>
		internal void DrawPolygon(Backdrop fill, PointF[] polygon)
		{
			DrawPolygonInternal(null, Filter(fill), polygon);
		}

		internal void DrawPolygon(Backdrop fill, RectangleF bounds)
		{
			DrawPolygon(fill, new PointF[] { bounds.Location, new PointF(bounds.Right, bounds.Top), new PointF(bounds.Right, bounds.Bottom), new PointF(bounds.Left, bounds.Bottom) });
		}

		internal void DrawRectangle(Backdrop fill, PointF[] polygon) { DrawPolygon(fill, polygon); }
		internal void FillPath(Backdrop fill, PointF[] polygon) { DrawPolygon(fill, polygon); }

		internal void DrawPolygon(Line line, Backdrop fill, PointF[] polygon)
		{
			DrawPolygonInternal(Filter(line), Filter(fill), polygon);
		}

		/// <summary>Draws the side of a cylinder or cone standing on the plane (angles in radians).</summary>
		internal void DrawPolarPolygon(Line line, Backdrop fill, PointF center, RectangleF bounds, float height, float startAngle, float sweepAngle, float topRadiusFactor)
		{
			DrawPolarPolygonInternal(Filter(line), Filter(fill), center, bounds, height, startAngle, sweepAngle, topRadiusFactor);
		}

		/// <summary>Draws a ring sector, an ellipse when the inner radii are 0 and the sweep is 2π.</summary>
		internal void DrawSector(Line line, Backdrop fill, PointF center, float innerRx, float innerRy, float outerRx, float outerRy, float startAngle, float sweepAngle, bool isFlat)
		{
			DrawSectorInternal(Filter(line), Filter(fill), center, innerRx, innerRy, outerRx, outerRy, startAngle, sweepAngle);
		}

		internal void DrawEllipse(Line line, Backdrop fill, PointF center, float innerRx, float innerRy, float outerRx, float outerRy, float startAngle, float sweepAngle, bool isFlat)
		{
			DrawSector(line, fill, center, innerRx, innerRy, outerRx, outerRy, startAngle, sweepAngle, isFlat);
		}

		internal void DrawEllipse(Line line, PointF center, float rx, float ry)
		{
			DrawEllipseInternal(Filter(line), center, rx, ry);
		}

		/// <summary>Draws a 3D ribbon of the given width along a spline.</summary>
		internal void DrawSpline3d(Line line, Backdrop fill, float width, float tension, PointF[] points)
		{
			DrawSpline3dInternal(Filter(line), Filter(fill), width, tension, points);
		}

		internal void DrawText(ChartTextStyle style, PointF anchorPoint, string text, Line boundLine, Backdrop boundFill)
		{
			if (colorFilter != null && style != null)
				style = colorFilter.Apply(style);
			DrawTextInternal(style, anchorPoint, text, Filter(boundLine), Filter(boundFill));
		}

		#endregion

		#region Implemented by a concrete device

		internal abstract void RegisteredDrawStart();
		internal abstract void RegisteredDrawEnd(IMouseHandler handler);
		internal abstract void RegisteredDrawEnd(IMouseHandler handler, DrawParameters drawParams);
		internal abstract TextMeasure MeasureText(ChartRendering.Shapes.TextDrawCommand text);
		internal abstract void SetClip(RectangleF rect);
		protected abstract void DrawTextInternal(ChartTextStyle textStyle, PointF anchorPoint, string textValue, Line boundStrokeStyle, Backdrop boundFillStyle);
		protected abstract void PushAAMode(AntiAliasMode mode);
		protected abstract void PopAAMode();
		protected abstract Vector3d GetObserverPointInternal();
		protected abstract void DrawInternal(ICollection collection);
		protected abstract void DrawPolylineInternal(Line style, PointF[] polyline, bool isClosed, bool isCentered);
		protected abstract void DrawEllipseInternal(Line lineStyle, PointF center, float rx, float ry);
		protected abstract void DrawCurveInternal(Line lineStyle, float tension, PointF[] pointData);
		protected abstract void DrawPolygonInternal(Line lineStyle, Backdrop fillStyle, PointF[] polygon);
		protected abstract void DrawPolarPolygonInternal(Line lineStyle, Backdrop fillStyle, PointF center, RectangleF bounds, float height, float startAngle, float sweepAngle, float topRadiusFactor);
		protected abstract void DrawSectorInternal(Line lineStyle, Backdrop fillStyle, PointF center, float innerRx, float innerRy, float outerRx, float outerRy, float startAngle, float sweepAngle);
		protected abstract void DrawSpline3dInternal(Line lineStyle, Backdrop fillStyle, float width, float tension, PointF[] pointData);
		protected abstract bool IsVectorOrientedToObserverInternal(Vector3d planeNormal);
		protected abstract bool IsPlaneOrientedToObserverInternal(Vector3d origin, Vector3d v1, Vector3d v2);

		#endregion
	}

	/// <summary>Changes the colours of what a device draws (black-and-white mode).</summary>
	internal abstract class ColorFilter
	{
		public abstract Color Apply(Color color);

		public Line Apply(Line line)
		{
			Line result = (Line)line.Clone();
			result.Color = Apply(line.Color);
			return result;
		}

		public Backdrop Apply(Backdrop fill)
		{
			Backdrop result = (Backdrop)fill.Clone();
			result.Color = Apply(fill.Color);
			result.Color2 = Apply(fill.Color2);
			return result;
		}

		public ChartTextStyle Apply(ChartTextStyle style)
		{
			ChartTextStyle result = style.Clone();
			result.Color = Apply(style.Color);
			return result;
		}
	}

	/// <summary>Turns colours into greys of the same brightness, keeping alpha.</summary>
	internal sealed class GrayScaleFilter : ColorFilter
	{
		public override Color Apply(Color color)
		{
			int grey = (int)(color.R * 0.299 + color.G * 0.587 + color.B * 0.114);
			return Color.FromArgb(color.A, grey, grey, grey);
		}
	}
}

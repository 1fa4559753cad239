using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartRendering.Text
{
	/// <summary>
	/// The view of GdiDevice: the matrices that take the 3D space to the screen, the regions it
	/// records for hit testing, brush transforms and lit sectors.
	/// </summary>
	internal sealed partial class GdiDevice
	{
		/// <summary>Where the regions drawn for mouse handlers are recorded (null: not recorded).</summary>
		internal HotSpotMap HotSpots
		{
			get { return registeredHandler; }
			set { registeredHandler = value; }
		}

		/// <summary>
		/// Builds the view from the volume, the viewport and the view settings. The space is turned
		/// about its centre (not for the Identical projection), sheared by the depth offsets (oblique
		/// projection, not for Perspective) or seen in perspective, and its
		/// centre is put on the centre of the viewport; one world unit is one pixel. In perspective the
		/// observer stands 100/ViewDepth times the space diagonal away.
		/// </summary>
		protected override void UpdateView()
		{
			Bar space = Volume;
			Rectangle view = Viewport;
			Matrix3d toCenter = Matrix3d.Translation(-space.Width / 2f, -space.Height / 2f, -space.Depth / 2f);
			Matrix3d rotation = ProjectionType == ProjectionType.Identical ? Matrix3d.Identity : Matrix3d.Rotation(AngleX * Math.PI / 180, AngleY * Math.PI / 180);
			Matrix3d shear = ProjectionType == ProjectionType.Perspective ? Matrix3d.Identity
				: new Matrix3d(new float[] { 1, 0, 0, 0, 0, 1, 0, 0, -OffsetX, -OffsetY, 1, 0, 0, 0, 0, 1 });
			Matrix3d toScreen = new Matrix3d(new float[] { 1, 0, 0, 0, 0, -1, 0, 0, 0, 0, 1, 0,
				view.X + view.Width / 2f, view.Y + view.Height / 2f, 0, 1 });

			float size = (float)Math.Sqrt((double)space.Width * space.Width + (double)space.Height * space.Height + (double)space.Depth * space.Depth);
			float distance = Math.Max(1f, size) * 100f / (ViewDepth > 0 ? ViewDepth : 50f);

			ViewMatrix = Matrix3d.Multiply(toCenter, rotation);
			Matrix3d projected = Matrix3d.Multiply(ViewMatrix, shear);
			if (ProjectionType == ProjectionType.Perspective)
				ProjectionMatrix = Matrix3d.Multiply(ViewMatrix, new Matrix3d(new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, -1f / distance, 0, 0, 0, 1 }));
			else
				ProjectionMatrix = projected;
			CameraMatrix = Matrix3d.Multiply(projected, toScreen);

			// The observer looks along the projection direction, from the viewer's side (+z).
			Vector3d eye = ProjectionType == ProjectionType.Perspective
				? new Vector3d(0, 0, distance)
				: Vector3d.Multiply(Vector3d.Unit(new Vector3d(OffsetX, OffsetY, 1)), 100000f);
			float[] r = rotation.Values;
			// The inverse of a rotation is its transpose.
			Vector3d back = new Vector3d(
				eye.X * r[0] + eye.Y * r[1] + eye.Z * r[2],
				eye.X * r[4] + eye.Y * r[5] + eye.Z * r[6],
				eye.X * r[8] + eye.Y * r[9] + eye.Z * r[10]);
			ObserverPoint = Vector3d.Sum(back, new Vector3d(space.Width / 2f, space.Height / 2f, space.Depth / 2f));
			if (PlaneMatrix == null)
				PlaneMatrix = Matrix3d.Identity;
			if (ScreenTransform == null)
				ScreenTransform = new Matrix();
		}

		internal override PointF[] ToScreen(PointF[] points)
		{
			return TransformPoints(points);
		}

		/// <summary>Screen points of points already projected by ProjectionMatrix.</summary>
		internal PointF[] ProjectedToScreen(Vector3d[] projected)
		{
			Rectangle view = Viewport;
			PointF[] result = new PointF[projected.Length];
			for (int i = 0; i < projected.Length; i++)
				result[i] = new PointF(view.X + view.Width / 2f + projected[i].X, view.Y + view.Height / 2f - projected[i].Y);
			return result;
		}

		/// <summary>The transform that takes a fill's bounds on the current plane to the screen.</summary>
		internal Matrix GetFillTransform(Backdrop fillStyle)
		{
			RectangleF bounds = fillStyle.Bounds;
			if (ProjectionType != ProjectionType.Perspective || bounds.Width <= 0 || bounds.Height <= 0)
				return ScreenTransform.Clone();
			PointF[] corners = TransformPoints(new PointF[] {
				bounds.Location, new PointF(bounds.Right, bounds.Top), new PointF(bounds.Left, bounds.Bottom) });
			Matrix toBounds = new Matrix(bounds, corners);
			return toBounds;
		}

		/// <summary>Lights the side of a cone: solid fills get the lit colour, others a shade over them.</summary>
		private void LightPolarPolygon(Backdrop fillStyle, PolarPolygon polygon)
		{
			double middle = (polygon.StartAngle + polygon.EndAngle) / 2;
			Vector3d normal = Vector3d.Unit(Vector3d.Sum(
				Vector3d.Multiply(AxisX, (float)(Math.Cos(middle) / Math.Max(polygon.RadiusX, 0.001f))),
				Vector3d.Multiply(AxisY, (float)(Math.Sin(middle) / Math.Max(polygon.RadiusY, 0.001f)))));
			Vector3d light = InfiniteLight ? LightDirection : Vector3d.Unit(Vector3d.Subtract(LightSource, Origin));
			float power = LightingModel.ComputeLightPower(light, normal, Shading);
			Backdrop shade = fillStyle.GraphicsBackdropStyle == BackdropStyle.Solid
				? new Backdrop(LightingModel.ApplyLight(fillStyle.GraphicsColor1, power))
				: new Backdrop(LightingModel.ShadeToColor(power));
			DrawPolarPolygonShape(null, shade, polygon);
		}

		/// <summary>Draws a ring sector lit as one flat face.</summary>
		private void DrawLitSector(Line lineStyle, Backdrop fillStyle, RingSector sector, SectorDrawer drawer, LightingModel lighting)
		{
			if (lighting == null || fillStyle == null)
			{
				drawer(lineStyle, fillStyle, sector);
				return;
			}
			float power = InfiniteLight ? lighting.GetInfiniteLightPower() : lighting.GetFiniteLightPower(sector.center);
			if (fillStyle.GraphicsBackdropStyle == BackdropStyle.Solid)
			{
				drawer(lineStyle, new Backdrop(LightingModel.ApplyLight(fillStyle.GraphicsColor1, power)), sector);
				return;
			}
			drawer(null, fillStyle, sector);
			drawer(lineStyle, new Backdrop(LightingModel.ShadeToColor(power)), sector);
		}

		private sealed partial class CurveRibbonRenderer
		{
			internal sealed partial class CurveSegment
			{
				public CurveSegment(CurveRibbonRenderer renderer, PointF first, PointF second)
				{
					this.renderer = renderer;
					ArrayList points = new ArrayList();
					points.Add(first);
					points.Add(second);
					vertices = points;
					lastPoint = second;
					centroid = new PointF((first.X + second.X) / 2, (first.Y + second.Y) / 2);
					Vector3d direction = Vector3d.Sum(
						Vector3d.Multiply(renderer.axisX, second.X - first.X),
						Vector3d.Multiply(renderer.axisY, second.Y - first.Y));
					orientation = renderer.device.IsPlaneOrientedToObserver(new Vector3d(first.X, first.Y, renderer.origin.Z), renderer.axisZ, direction);
					side = second.Y - first.Y >= 0 ? Side.Inner : Side.Outer;
				}
			}
		}
	}
}

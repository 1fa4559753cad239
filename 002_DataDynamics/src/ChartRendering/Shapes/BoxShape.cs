/*
 * Draws a box in the device's 3D space, using Bounds on the device's X and Y axes, Depth along a
 * perpendicular axis and Offset along UnitZ. DrawInternal describes the six faces as PlaneFrame
 * records. It draws each face by pointing the device plane at it and drawing one shared
 * RectangleShape. ApplyPlaneFill swaps that rectangle's backdrop per face, so a gradient fill
 * shows its two colors as solid end faces. The device's IsPlaneOrientedToObserver test decides
 * whether a face is drawn and in which pass.
 */
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartRendering.Shapes
{
    internal sealed class BoxShape : GraphicShape
    {
        public Backdrop FillStyle
        {
            get
            {
                return this.fillStyle;
            }
            set
            {
                this.fillStyle = value;
            }
        }

        public Line LineStyle
        {
            get
            {
                return this.lineStyle;
            }
            set
            {
                this.lineStyle = value;
            }
        }

        public RectangleF Bounds
        {
            get
            {
                return this.bounds;
            }
            set
            {
                this.bounds = value;
            }
        }

        /// <summary>
        /// Length of the box along its depth axis. The field has no initializer, so it is 0 until
        /// set. At 0 the depth axis is zero and only faces 2 and 4 have any area.
        /// </summary>
        public float Depth
        {
            get
            {
                return this.depth;
            }
            set
            {
                this.depth = value;
            }
        }

        /// <summary>
        /// Moves the whole box along the global UnitZ, not along the computed depth axis.
        /// </summary>
        public float Offset
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }

        public BoxShape(Line lineStyle, Backdrop fillStyle, RectangleF bounds)
        {
            this.lineStyle = lineStyle;
            this.fillStyle = fillStyle;
            this.bounds = bounds;
        }

        protected override void DrawInternal(GraphicsDevice device)
        {
            // A null fill draws nothing, not even the outline.
            if (this.fillStyle == null)
            {
                return;
            }
            using (GraphicsDevice.DeviceScope state = new GraphicsDevice.DeviceScope(device))
            {
                // The origin is the device origin moved by the bounds X and Y along the device
                // axes, plus offset along UnitZ.
                Vector3d origin = Vector3d.Sum(Vector3d.Sum(Vector3d.Sum(device.Origin, Vector3d.Multiply(device.AxisX, this.bounds.X)), Vector3d.Multiply(device.AxisY, this.bounds.Y)), Vector3d.Multiply(Vector3d.UnitZ, this.offset));
                Vector3d widthAxis = Vector3d.Multiply(device.AxisX, this.bounds.Width);
                Vector3d heightAxis = Vector3d.Multiply(device.AxisY, this.bounds.Height);
                // The depth axis runs perpendicular to the width and height axes. It is scaled to
                // a length of depth, then reversed when SwapAxes is set.
                Vector3d depthAxis = Vector3d.Negate(Vector3d.VectorProduct(widthAxis, heightAxis));
                // A zero width or height makes the cross product zero, so the device axes supply a
                // direction instead and the scaling below has a length to divide by.
                if (depthAxis.Length == 0f)
                {
                    depthAxis = Vector3d.Negate(Vector3d.VectorProduct(device.AxisX, device.AxisY));
                }
                // Scales the axis to a length of exactly depth. With unit perpendicular device
                // axes, width 4 and height 3 give a cross product of length 12, which is then
                // multiplied by depth / 12.
                depthAxis = Vector3d.Multiply(depthAxis, this.depth / depthAxis.Length);
                if (device.SwapAxes)
                {
                    depthAxis = Vector3d.Negate(depthAxis);
                }
                // Each face is a corner plus two edge vectors. Face 0 is at the far end of
                // heightAxis, face 1 is at origin level spanning width and depth, and face 2 is
                // the width-height face at origin. Face 3 is at the far end of widthAxis, face 4
                // is the width-height face moved by depthAxis, and face 5 is the depth-height face
                // at origin. ApplyPlaneFill's constants depend on this order.
                BoxShape.PlaneFrame[] planes = new BoxShape.PlaneFrame[6];
                planes[0] = new BoxShape.PlaneFrame(Vector3d.Sum(origin, heightAxis), widthAxis, depthAxis);
                planes[1] = new BoxShape.PlaneFrame(Vector3d.Sum(origin, depthAxis), widthAxis, Vector3d.Negate(depthAxis));
                planes[2] = new BoxShape.PlaneFrame(origin, widthAxis, heightAxis);
                planes[3] = new BoxShape.PlaneFrame(Vector3d.Sum(origin, widthAxis), depthAxis, heightAxis);
                planes[4] = new BoxShape.PlaneFrame(Vector3d.Sum(Vector3d.Sum(origin, widthAxis), depthAxis), Vector3d.Negate(widthAxis), heightAxis);
                planes[5] = new BoxShape.PlaneFrame(Vector3d.Sum(origin, depthAxis), Vector3d.Negate(depthAxis), heightAxis);
                bool hasTransparency = this.fillStyle.HasTransparency;
                // Every face is drawn with this 1000x1000 rectangle. SetPlane below divides each
                // edge by 1000, so plane point (1000,1000) lands on origin + axisX + axisY and the
                // rectangle fills the face.
                RectangleF planeBounds = new RectangleF(0f, 0f, 1000f, 1000f);
                RectangleShape planeShape = new RectangleShape(this.lineStyle, this.fillStyle, planeBounds);
                // Fitting the fill once to the shared rectangle makes a gradient span every face
                // the same way, whatever the face's real size.
                this.fillStyle.FitToRectangle(planeBounds);
                // With a transparent fill and depth sorting on, the faces that IsPlaneOrientedToObserver rejects are
                // drawn first so they show through. The faces it accepts are then drawn over them
                // in the second loop.
                if (hasTransparency && device.ProjectionType != ProjectionType.Identical)
                {
                    for (int i = 0; i < planes.Length; i++)
                    {
                        BoxShape.PlaneFrame plane = planes[i];
                        if (!device.IsPlaneOrientedToObserver(plane.origin, plane.axisX, plane.axisY))
                        {
                            device.SetPlane(plane.origin, Vector3d.Divide(plane.axisX, 1000f), Vector3d.Divide(plane.axisY, 1000f));
                            this.ApplyPlaneFill(planeShape, i);
                            device.DrawShape(planeShape);
                        }
                    }
                }
                // Accepted faces are drawn in every case; rejected faces are drawn only if the
                // first loop ran.
                for (int j = 0; j < planes.Length; j++)
                {
                    BoxShape.PlaneFrame plane2 = planes[j];
                    if (device.IsPlaneOrientedToObserver(plane2.origin, plane2.axisX, plane2.axisY))
                    {
                        device.SetPlane(plane2.origin, Vector3d.Divide(plane2.axisX, 1000f), Vector3d.Divide(plane2.axisY, 1000f));
                        this.ApplyPlaneFill(planeShape, j);
                        device.DrawShape(planeShape);
                    }
                }
            }
        }

        /// <summary>
        /// With a vertical gradient, face 0 gets solid Color and face 1 gets solid Color2. With a
        /// horizontal gradient, face 5 gets Color and face 3 gets Color2. Other faces get the full
        /// gradient. Because the rectangle is shared, each gradient call reassigns its backdrop so
        /// a solid color does not carry over to the next face. Other styles leave the constructor's
        /// backdrop in place.
        /// </summary>
        private void ApplyPlaneFill(RectangleShape planeShape, int planeIndex)
        {
            if (this.fillStyle.Style == BackdropStyle.Gradient)
            {
                if ((planeIndex == VerticalStartPlane && this.fillStyle.Gradient == GradientType.Vertical) || (planeIndex == HorizontalStartPlane && this.fillStyle.Gradient == GradientType.Horizontal))
                {
                    planeShape.Backdrop = new Backdrop(this.fillStyle.Color, this.fillStyle.Alpha);
                    return;
                }
                if ((planeIndex == VerticalEndPlane && this.fillStyle.Gradient == GradientType.Vertical) || (planeIndex == HorizontalEndPlane && this.fillStyle.Gradient == GradientType.Horizontal))
                {
                    planeShape.Backdrop = new Backdrop(this.fillStyle.Color2, this.fillStyle.Alpha);
                    return;
                }
                planeShape.Backdrop = this.fillStyle;
            }
        }

        private const int VerticalStartPlane = 0;
        private const int VerticalEndPlane = 1;
        private const int HorizontalEndPlane = 3;
        private const int HorizontalStartPlane = 5;

        private RectangleF bounds;
        private Line lineStyle;
        private Backdrop fillStyle;
        private float depth;
        private float offset = 0f;

        private sealed class PlaneFrame
        {
            public readonly Vector3d origin;

            public readonly Vector3d axisX;

            public readonly Vector3d axisY;

            public PlaneFrame(Vector3d origin, Vector3d ox, Vector3d oy)
            {
                this.origin = origin;
                this.axisX = ox;
                this.axisY = oy;
            }
        }
    }
}

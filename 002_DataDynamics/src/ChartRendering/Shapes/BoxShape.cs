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

        /// <summary>
        /// Nothing is drawn without a fill style, even when a line style is set.
        /// </summary>
        protected override void DrawInternal(GraphicsDevice device)
        {
            if (this.fillStyle == null)
            {
                return;
            }
            using (GraphicsDevice.DeviceScope state = new GraphicsDevice.DeviceScope(device))
            {
                // The origin is the device origin moved by the bounds X and Y along the device
                // axes, plus offset along gev.
                GraphicsPlane origin = GraphicsPlane.gfr(GraphicsPlane.gfr(GraphicsPlane.gfr(device.hqa, GraphicsPlane.gfj(device.hqb, this.bounds.X)), GraphicsPlane.gfj(device.hqc, this.bounds.Y)), GraphicsPlane.gfj(GraphicsPlane.gev, this.offset));
                GraphicsPlane widthAxis = GraphicsPlane.gfj(device.hqb, this.bounds.Width);
                GraphicsPlane heightAxis = GraphicsPlane.gfj(device.hqc, this.bounds.Height);
                // The depth axis runs perpendicular to the width and height axes. It is scaled to
                // a length of depth, then reversed when hqe is set.
                GraphicsPlane depthAxis = GraphicsPlane.gfh(GraphicsPlane.gfn(widthAxis, heightAxis));
                if (depthAxis.huv == 0f)
                {
                    depthAxis = GraphicsPlane.gfh(GraphicsPlane.gfn(device.hqb, device.hqc));
                }
                depthAxis = GraphicsPlane.gfj(depthAxis, this.depth / depthAxis.huv);
                if (device.hqe)
                {
                    depthAxis = GraphicsPlane.gfh(depthAxis);
                }
                // The faces are top, bottom, front, right, back and left. The order matters
                // because ApplyPlaneFill picks gradient end faces by index.
                BoxShape.PlaneFrame[] planes = new BoxShape.PlaneFrame[6];
                planes[0] = new BoxShape.PlaneFrame(GraphicsPlane.gfr(origin, heightAxis), widthAxis, depthAxis);
                planes[1] = new BoxShape.PlaneFrame(GraphicsPlane.gfr(origin, depthAxis), widthAxis, GraphicsPlane.gfh(depthAxis));
                planes[2] = new BoxShape.PlaneFrame(origin, widthAxis, heightAxis);
                planes[3] = new BoxShape.PlaneFrame(GraphicsPlane.gfr(origin, widthAxis), depthAxis, heightAxis);
                planes[4] = new BoxShape.PlaneFrame(GraphicsPlane.gfr(GraphicsPlane.gfr(origin, widthAxis), depthAxis), GraphicsPlane.gfh(widthAxis), heightAxis);
                planes[5] = new BoxShape.PlaneFrame(GraphicsPlane.gfr(origin, depthAxis), GraphicsPlane.gfh(depthAxis), heightAxis);
                bool hasTransparency = this.fillStyle.HasTransparency;
                // Each face is drawn as a 1000x1000 backdrop in a plane whose axes are divided by
                // 1000, so one fill shape fits every face.
                RectangleF planeBounds = new RectangleF(0f, 0f, 1000f, 1000f);
                BackdropItem2 planeShape = new BackdropItem2(this.lineStyle, this.fillStyle, planeBounds);
                this.fillStyle.FitToRectangle(planeBounds);
                // With a transparent fill and depth sorting on, the faces that fld rejects are
                // drawn first so they show through. The faces it accepts are then drawn over them
                // in the second loop.
                if (hasTransparency && device.hpz != ProjectionType.Identical)
                {
                    for (int i = 0; i < planes.Length; i++)
                    {
                        BoxShape.PlaneFrame plane = planes[i];
                        if (!device.fld(plane.origin, plane.axisX, plane.axisY))
                        {
                            device.SetPlane(plane.origin, GraphicsPlane.gfl(plane.axisX, 1000f), GraphicsPlane.gfl(plane.axisY, 1000f));
                            this.ApplyPlaneFill(planeShape, i);
                            device.fkq(planeShape);
                        }
                    }
                }
                for (int j = 0; j < planes.Length; j++)
                {
                    BoxShape.PlaneFrame plane2 = planes[j];
                    if (device.fld(plane2.origin, plane2.axisX, plane2.axisY))
                    {
                        device.SetPlane(plane2.origin, GraphicsPlane.gfl(plane2.axisX, 1000f), GraphicsPlane.gfl(plane2.axisY, 1000f));
                        this.ApplyPlaneFill(planeShape, j);
                        device.fkq(planeShape);
                    }
                }
            }
        }

        /// <summary>
        /// For a gradient fill, the two faces where the gradient starts and ends get solid Color
        /// and Color2. The other faces get the gradient itself. Fills that are not gradients leave
        /// the shape's fill unchanged.
        /// </summary>
        private void ApplyPlaneFill(BackdropItem2 planeShape, int planeIndex)
        {
            if (this.fillStyle.Style == BackdropStyle.Gradient)
            {
                if ((planeIndex == VerticalStartPlane && this.fillStyle.Gradient == GradientType.Vertical) || (planeIndex == HorizontalStartPlane && this.fillStyle.Gradient == GradientType.Horizontal))
                {
                    planeShape.hsb = new Backdrop(this.fillStyle.Color, this.fillStyle.Alpha);
                    return;
                }
                if ((planeIndex == VerticalEndPlane && this.fillStyle.Gradient == GradientType.Vertical) || (planeIndex == HorizontalEndPlane && this.fillStyle.Gradient == GradientType.Horizontal))
                {
                    planeShape.hsb = new Backdrop(this.fillStyle.Color2, this.fillStyle.Alpha);
                    return;
                }
                planeShape.hsb = this.fillStyle;
            }
        }

        /// <summary>
        /// These are indexes into the planes array built in DrawInternal.
        /// </summary>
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
            public readonly GraphicsPlane origin;

            public readonly GraphicsPlane axisX;

            public readonly GraphicsPlane axisY;

            public PlaneFrame(GraphicsPlane origin, GraphicsPlane ox, GraphicsPlane oy)
            {
                this.origin = origin;
                this.axisX = ox;
                this.axisY = oy;
            }
        }
    }
}

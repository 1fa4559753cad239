/*
 * Draws a cone or truncated cone standing on the device's Y axis. It has one elliptical cap at
 * bounds.Y, another at bounds.Y plus the height, and a side joining them. DrawInternal sizes both
 * caps from the bounds width, Depth and TopRadiusFactor. It then draws the caps and the side in
 * two passes, ordered by the device's IsPlaneOrientedToObserver test. GetPartFill replaces a
 * vertical gradient with solid colors on the caps.
 */
using System;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartRendering.Shapes
{
    internal sealed class ConeShape : GraphicShape
    {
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
        /// Ratio of the cap at the height end to the cap at bounds.Y. Values from 0 through 10
        /// inclusive are accepted; values outside that range throw.
        /// </summary>
        public float TopRadiusFactor
        {
            get
            {
                return this.topRadiusFactor;
            }
            set
            {
                if (value < 0f || value > 10f)
                {
                    throw new ArgumentOutOfRangeException("Cone3D.TopRadiusFactor", value, "Should be positive and less than 10");
                }
                this.topRadiusFactor = value;
            }
        }

        /// <summary>
        /// Ratio of each cap's radius in the device's Z direction to its radius along AxisX. A
        /// value of 1 draws circles, and negative values throw.
        /// </summary>
        public float Depth
        {
            get
            {
                return this.depth;
            }
            set
            {
                if (value < 0f)
                {
                    throw new ArgumentOutOfRangeException("Cone3D.Depth", value, "Should be positive");
                }
                this.depth = value;
            }
        }

        public ConeShape(Line lineStyle, Backdrop fillStyle, RectangleF bounds)
        {
            this.lineStyle = lineStyle;
            this.fillStyle = fillStyle;
            this.bounds = bounds;
        }

        protected override void DrawInternal(GraphicsDevice device)
        {
            using (GraphicsDevice.DeviceScope state = new GraphicsDevice.DeviceScope(device))
            {
                Vector3d axisX = device.AxisX;
                Vector3d axisY = device.AxisY;
                Vector3d normal = Vector3d.Negate(device.AxisZ);
                float radiusX = this.bounds.Width / 2f;
                // Depth scales the second radius; for example, width 20 with Depth 0.5 gives radii
                // 10 and 5.
                float radiusY = this.bounds.Width / 2f * this.depth;
                float height = this.bounds.Height;
                Line line = this.lineStyle;
                Vector3d center = device.Origin;
                // The center sits at the horizontal middle of the bounds and at bounds.Y, not at
                // their vertical middle.
                center = Vector3d.Sum(center, Vector3d.Multiply(axisX, this.bounds.X + radiusX));
                center = Vector3d.Sum(center, Vector3d.Multiply(axisY, this.bounds.Y));
                // The larger cap always keeps the full radius and the other is scaled down. Factor
                // 0.5 gives scales 1 and 0.5, and factor 2 gives 0.5 and 1. Factor 0 takes the
                // first branch, so there is no division by zero.
                bool shrinkTop = this.topRadiusFactor <= 1f;
                float topScale = shrinkTop ? this.topRadiusFactor : 1f;
                float baseScale = shrinkTop ? 1f : (1f / this.topRadiusFactor);
                // Each cap goes to pass 0 or 1 depending on the IsPlaneOrientedToObserver test, and the side always goes
                // to pass 0. A cap that IsPlaneOrientedToObserver accepts is therefore drawn after the side.
                int firstCapPass = device.IsPlaneOrientedToObserver(center, axisX, Vector3d.Negate(normal)) ? 1 : 0;
                int secondCapPass = device.IsPlaneOrientedToObserver(Vector3d.Sum(center, Vector3d.Multiply(axisY, height)), axisX, normal) ? 1 : 0;
                int sidePass = 0;
                // Both ellipses are centered on the plane origin. With radii 10 and 5 and
                // baseScale 0.5, baseBounds is (-5, -2.5, 10, 5).
                RectangleF baseBounds = new RectangleF(-radiusX * baseScale, -radiusY * baseScale, 2f * radiusX * baseScale, 2f * radiusY * baseScale);
                RectangleF topBounds = new RectangleF(-radiusX * topScale, -radiusY * topScale, 2f * radiusX * topScale, 2f * radiusY * topScale);
                for (int i = 0; i < 2; i++)
                {
                    if (i == firstCapPass)
                    {
                        Backdrop firstCapFill = this.GetPartFill(ConeShape.ConePart.Top);
                        firstCapFill.FitToRectangle(baseBounds);
                        device.SetPlane(center, axisX, Vector3d.Negate(normal));
                        // This cap is drawn with baseBounds, so baseScale changes its size, its
                        // fill fitting and the side.
                        device.DrawSector(line, firstCapFill, new PointF(0f, 0f), 0f, 0f, baseBounds.Width / 2f, baseBounds.Height / 2f, 0f, 6.2831855f, false);
                    }
                    if (i == secondCapPass)
                    {
                        Backdrop secondCapFill = this.GetPartFill(ConeShape.ConePart.Bottom);
                        secondCapFill.FitToRectangle(topBounds);
                        // A factor of 0 shrinks this cap to a point, so it is skipped; its fill is
                        // still fitted.
                        if (topScale != 0f)
                        {
                            device.SetPlane(Vector3d.Sum(center, Vector3d.Multiply(axisY, height)), axisX, normal);
                            device.DrawSector(line, secondCapFill, new PointF(0f, 0f), 0f, 0f, topBounds.Width / 2f, topBounds.Height / 2f, 0f, 6.2831855f, false);
                        }
                    }
                    // The side is drawn without an outline (null line) and only when the height is
                    // positive. Its fill is fitted to the untransformed bounds.
                    if (i == sidePass && height >= float.Epsilon)
                    {
                        Backdrop sideFill = this.GetPartFill(ConeShape.ConePart.Side);
                        sideFill.FitToRectangle(this.bounds);
                        device.SetPlane(center, axisX, normal);
                        device.DrawPolarPolygon(null, sideFill, new PointF(0f, 0f), baseBounds, height, 0f, 6.2831855f, this.topRadiusFactor);
                    }
                }
            }
        }

        /// <summary>
        /// Reports bounds.Bottom, the edge at Y plus Height.
        /// </summary>
        public override float GetVerticalPosition()
        {
            return this.bounds.Bottom;
        }

        /// <summary>
        /// Only a vertical gradient is split. The part asked for as Top gets solid Color, the part
        /// asked for as Bottom gets solid Color2, and the side keeps the gradient. Any other fill
        /// is returned unchanged for every part.
        /// </summary>
        private Backdrop GetPartFill(ConeShape.ConePart element)
        {
            if (this.fillStyle.Style == BackdropStyle.Gradient)
            {
                if (element == ConeShape.ConePart.Bottom && this.fillStyle.Gradient == GradientType.Vertical)
                {
                    return new Backdrop(this.fillStyle.Color2, this.fillStyle.Alpha);
                }
                if (element == ConeShape.ConePart.Top && this.fillStyle.Gradient == GradientType.Vertical)
                {
                    return new Backdrop(this.fillStyle.Color, this.fillStyle.Alpha);
                }
            }
            return this.fillStyle;
        }

        private Line lineStyle;

        private Backdrop fillStyle;

        private RectangleF bounds;

        private float topRadiusFactor = 1f;

        private float depth = 1f;

        private enum ConePart
        {
            Bottom,

            Top,

            Side
        }
    }
}

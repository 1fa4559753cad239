/*
 * Draws an open curve through Points, using LineStyle and Width, by passing them to the device's
 * DrawCurve.
 */
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartRendering.Shapes
{
    internal sealed class Polyline : GraphicShape
    {
        public PointF[] Points
        {
            get
            {
                return this.points;
            }
            set
            {
                this.points = value;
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

        public float Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        /// <summary>
        /// Leaves Points and LineStyle null, so nothing is drawn until Points holds at least two
        /// entries.
        /// </summary>
        public Polyline()
        {
        }

        /// <summary>
        /// Keeps a reference to the caller's array, so later changes to it show in the drawing.
        /// Width starts at 0.5.
        /// </summary>
        public Polyline(Line lineStyle, PointF[] pointData)
        {
            this.lineStyle = lineStyle;
            this.points = pointData;
        }

        protected override void DrawInternal(GraphicsDevice device)
        {
            // A null array or a single point draws nothing.
            if (this.points != null && this.points.Length > 1)
            {
                device.DrawCurve(this.LineStyle, this.Width, this.points);
            }
        }

        public const float DefaultWidth = 0.5f;

        private Line lineStyle;

        private PointF[] points;

        private float width = 0.5f;
    }
}

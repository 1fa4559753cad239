/*
 * Abstract base that only stores what derived shapes draw with: a point array, a stroke width, a
 * line style and a fill. It draws nothing itself and adds no checks.
 */
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartRendering.Shapes
{
    internal abstract class StrokedShape : GraphicShape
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

        /// <summary>
        /// Stores each argument as given. The point array is kept by reference rather than copied,
        /// and width has no default, so every caller must supply it.
        /// </summary>
        public StrokedShape(Line lineStyle, Backdrop fillStyle, float width, PointF[] pointData)
        {
            this.lineStyle = lineStyle;
            this.fillStyle = fillStyle;
            this.width = width;
            this.points = pointData;
        }

        private PointF[] points;

        private float width;

        private Line lineStyle;

        private Backdrop fillStyle;
    }
}

/*
 * Holds a placed piece of text: its four corner points, rotated when the style asks for rotation,
 * and the unrotated rectangle they were built from.
 */
using System.Drawing;

namespace ChartRendering.Text
{
    internal struct TextLayout
    {
        public PointF[] Points
        {
            get
            {
                return this.points;
            }
        }

        public RectangleF Bounds
        {
            get
            {
                return this.bounds;
            }
        }

        public TextLayout(PointF[] textBounds, RectangleF textRectangle)
        {
            this.points = textBounds;
            this.bounds = textRectangle;
        }

        private PointF[] points;
        private RectangleF bounds;
    }
}

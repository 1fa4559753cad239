/*
 * Measures and places chart text with GDI+. CreateStringFormat turns a ChartTextStyle's alignment,
 * vertical flag and size limits into a StringFormat. MeasureTextBounds uses that format to measure
 * the text, caps the height and shifts the rectangle so the anchor point sits at the style's
 * Anchor position. CreateTextLayout turns that rectangle into four corners and rotates them about
 * the anchor point.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartRendering.Text
{
    internal sealed class TextLayouts
    {
        /// <summary>
        /// The private constructor means the class is only used through its static methods.
        /// </summary>
        private TextLayouts()
        {
        }

        /// <summary>
        /// Builds a new StringFormat on each call. Alignment values other than the three handled
        /// keep the StringFormat default.
        /// </summary>
        public static StringFormat CreateStringFormat(ChartTextStyle textStyle)
        {
            StringFormat stringFormat = new StringFormat();
            StringFormatFlags stringFormatFlags = 0;
            switch (textStyle.Alignment)
            {
                case TextAlign.Center:
                    stringFormat.Alignment = StringAlignment.Center;
                    break;
                case TextAlign.Left:
                    stringFormat.Alignment = StringAlignment.Near;
                    break;
                case TextAlign.Right:
                    stringFormat.Alignment = StringAlignment.Far;
                    break;
            }
            if (textStyle.Vertical)
            {
                stringFormatFlags |= StringFormatFlags.DirectionVertical;
            }
            // Clipping is turned off only when both MaxHeight and LayoutWidth are zero, so text with no size
            // limit is never cut off.
            if (textStyle.LayoutWidth == 0 && textStyle.MaxHeight == 0)
            {
                stringFormatFlags |= StringFormatFlags.NoClip;
            }
            stringFormat.FormatFlags = stringFormatFlags;
            return stringFormat;
        }

        /// <summary>
        /// Corners run top-left, top-right, bottom-right, bottom-left around the measured
        /// rectangle. A nonzero Rotation turns them by that many degrees about the anchor point,
        /// while Bounds keeps the unrotated rectangle. For example, 90 degrees about (100,50) moves
        /// corner (110,50) to (100,60).
        /// </summary>
        public static TextLayout CreateTextLayout(string text, PointF anchorPoint, ChartTextStyle textStyle, Graphics g)
        {
            RectangleF textRectangle = TextLayouts.MeasureTextBounds(text, anchorPoint, textStyle, g);
            PointF[] corners = new PointF[4];
            corners[0].X = textRectangle.Left;
            corners[0].Y = textRectangle.Top;
            corners[1].X = textRectangle.Right;
            corners[1].Y = textRectangle.Top;
            corners[2].X = textRectangle.Right;
            corners[2].Y = textRectangle.Bottom;
            corners[3].X = textRectangle.Left;
            corners[3].Y = textRectangle.Bottom;
            // A Rotation of 0 skips the matrix and leaves the corners axis-aligned.
            if (textStyle.Rotation != 0f)
            {
                using (Matrix matrix = new Matrix())
                {
                    matrix.RotateAt(textStyle.Rotation, anchorPoint);
                    matrix.TransformPoints(corners);
                }
            }
            return new TextLayout(corners, textRectangle);
        }

        /// <summary>
        /// Returns a rectangle placed so that the anchor lands on the point named by Anchor. For
        /// example, with BottomRight and a size of 40x10 at (100,50), the rectangle starts at
        /// (60,40).
        /// </summary>
        public static RectangleF MeasureTextBounds(string text, PointF anchorPoint, ChartTextStyle textStyle, Graphics g)
        {
            StringFormat stringFormat = TextLayouts.CreateStringFormat(textStyle);
            SizeF size = g.MeasureString(text, textStyle.Font, textStyle.LayoutWidth, stringFormat);
            // A nonzero MaxHeight caps the measured height; width still comes from the layout width LayoutWidth.
            if (textStyle.MaxHeight != 0)
            {
                size.Height = Math.Min(size.Height, (float)textStyle.MaxHeight);
            }
            float offsetX = 0f;
            float offsetY = 0f;
            // An Anchor value outside these nine cases keeps both offsets at 0, placing the text
            // as TopLeft would. For Center with a size of 40x10 at (100,50), the offsets are 20
            // and 5 and the rectangle starts at (80,45).
            switch (textStyle.Anchor)
            {
                case TextAnchor.TopLeft:
                    offsetX = 0f;
                    offsetY = 0f;
                    break;
                case TextAnchor.TopMiddle:
                    offsetX = size.Width / 2f;
                    offsetY = 0f;
                    break;
                case TextAnchor.TopRight:
                    offsetX = size.Width;
                    offsetY = 0f;
                    break;
                case TextAnchor.MiddleLeft:
                    offsetX = 0f;
                    offsetY = size.Height / 2f;
                    break;
                case TextAnchor.Center:
                    offsetX = size.Width / 2f;
                    offsetY = size.Height / 2f;
                    break;
                case TextAnchor.MiddleRight:
                    offsetX = size.Width;
                    offsetY = size.Height / 2f;
                    break;
                case TextAnchor.BottomLeft:
                    offsetX = 0f;
                    offsetY = size.Height;
                    break;
                case TextAnchor.BottomMiddle:
                    offsetX = size.Width / 2f;
                    offsetY = size.Height;
                    break;
                case TextAnchor.BottomRight:
                    offsetX = size.Width;
                    offsetY = size.Height;
                    break;
            }
            // Subtracting the offsets moves the rectangle so its chosen point coincides with
            // anchorPoint.
            PointF location = new PointF(anchorPoint.X - offsetX, anchorPoint.Y - offsetY);
            return new RectangleF(location, size);
        }
    }
}

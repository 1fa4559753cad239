/*
 * Emits PDF path operators for filled and stroked ellipses, stroked rectangles and rounded
 * rectangles. Positions and sizes arrive in page units measured from the top, and each Render
 * scales them by 72 to points and flips y against context.pageHeight. Stroke colour, dash and line
 * width come from StrokedRectangle.BuildStyleOperators. It compares them with the values cached on
 * the shared GraphicsContext, writes only what changed and updates the cache. Subclass Write
 * methods put their own tag before the base layout, and subclass Read methods skip the base's tag
 * 9.
 */
using System.IO;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
namespace DataDynamics.JaldaFen.PdfEngine
{
    #region FilledEllipse

    internal class FilledEllipse : FillRectOperator
    {
        #region Construction

        public FilledEllipse(Color color, float x, float y, float width, float height)
            : base(color, x, y, width, height)
        {
        }

        internal FilledEllipse()
        {
        }

        #endregion

        #region Public Methods

        public override string Render(GraphicsContext context)
        {
            StringBuilder sb = new StringBuilder();
            // Emits a fill colour only when it differs from the colour cached on the context, then
            // caches it, so consecutive shapes of one colour set it only once.
            if (context.currentBrushColor != FillColor)
            {
                sb.Append(PdfColorFormatter.GetNonStrokingColorDev(FillColor));
                context.currentBrushColor = FillColor;
            }

            // Example: pageHeight 11, X 1, Y 1, Width 2 and Height 1 give x 72, y 720, w 144 and h
            // 72, so the centre is (144, 684).
            float x = X * 72;
            float y = (context.pageHeight - Y) * 72;
            float w = Width * 72;
            float h = Height * 72;

            float cx = x + w / 2;
            float cy = y - h / 2;
            // The factor is half of 4(√2 - 1)/3, the usual control distance for drawing a quarter
            // ellipse as one cubic Bézier; it is halved because w and h are full diameters. ry is
            // negative so that cy - ry moves up toward the top edge. With w 144, rx is about
            // 39.76.
            float rx = (float)(w * 0.2761423749154);
            float ry = (float)(-h * 0.2761423749154);

            // The path starts at the left midpoint and runs through the top, right and bottom
            // midpoints back to the start in four curves.
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} m\r\n", x, cy);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", x, cy - ry, cx - rx, y, cx, y);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c\r\n", cx + rx, y, x + w, cy - ry, x + w, cy);

            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", x + w, cy + ry, cx + rx, y - h, cx, y - h);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", cx - rx, y - h, x, cy + ry, x, cy);

            // f fills the closed path with the nonzero winding rule and draws no outline.
            sb.Append("f\r\n");

            return sb.ToString();
        }

        public static FilledEllipse Deserialize(BinaryReader reader)
        {
            FilledEllipse s = new FilledEllipse();
            s.Read(reader);
            return s;
        }

        #endregion

        #region IPersist Members

        internal override void Write(BinaryWriter writer)
        {
            // Writes tag 2 and then whatever the base writes; Read skips one 16-bit value before
            // handing over to the base reader.
            writer.Write((short)2);
            base.Write(writer);
        }

        internal override void Read(BinaryReader reader)
        {
            reader.ReadInt16();
            base.Read(reader);
        }

        #endregion
    }

    #endregion

    #region StrokedEllipseByPoints

    internal class StrokedEllipseByPoints : StrokedRectangle
    {
        public StrokedEllipseByPoints(Color penColor, PointF ptStart, PointF ptEnd, float x, float y, float width, float height, DashStyle style, float thickness)
            : base(penColor, x, y, width, height, style, thickness)
        {
        }

        internal StrokedEllipseByPoints()
        {
        }

        public override string Render(GraphicsContext context)
        {
            StringBuilder sb = new StringBuilder();
            // Style operators come first, so the path below is stroked with this shape's pen.
            sb.Append(BuildStyleOperators(context));

            float x = X * 72;
            float y = (context.pageHeight - Y) * 72;
            float w = Width * 72;
            float h = Height * 72;

            float cx = x + w / 2;
            float cy = y - h / 2;
            float rx = (float)(w * 0.2761423749154);
            float ry = (float)(-h * 0.2761423749154);

            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} m\r\n", x, cy);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", x, cy - ry, cx - rx, y, cx, y);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c\r\n", cx + rx, y, x + w, cy - ry, x + w, cy);

            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", x + w, cy + ry, cx + rx, y - h, cx, y - h);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", cx - rx, y - h, x, cy + ry, x, cy);

            // s closes the path and strokes it without filling.
            sb.Append("s\r\n");

            return sb.ToString();
        }

        public static StrokedEllipse Deserialize3(BinaryReader reader)
        {
            StrokedEllipse s = new StrokedEllipse();
            s.Read(reader);
            return s;
        }

        #region IPersist Members

        internal override void Write(BinaryWriter writer)
        {
            // Writes tag 1, the same tag as StrokedEllipse, and Deserialize3 builds a
            // StrokedEllipse, which draws the same path from the same fields.
            writer.Write((short)1);
            base.Write(writer);
        }

        internal override void Read(BinaryReader reader)
        {
            // Skips the tag 9 written by StrokedRectangle.Write, since the base Read starts at the
            // colour.
            reader.ReadInt16();
            base.Read(reader);
        }

        #endregion
    }

    #endregion

    #region StrokedEllipse

    internal class StrokedEllipse : StrokedRectangle
    {
        public StrokedEllipse(Color penColor, float x, float y, float width, float height, DashStyle style, float thickness)
            : base(penColor, x, y, width, height, style, thickness)
        {
        }

        internal StrokedEllipse()
        {
        }

        public override string Render(GraphicsContext context)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(BuildStyleOperators(context));

            float left = X * 72;
            float top = (context.pageHeight - Y) * 72;
            float w = Width * 72;
            float h = Height * 72;

            float centerX = left + w / 2;
            float centerY = top - h / 2;
            // kx and ky play the roles of rx and ry in FilledEllipse: half-kappa offsets of the
            // width and height. ky is negative because PDF y grows upward.
            float kx = (float)(w * 0.2761423749154);
            float ky = (float)(-h * 0.2761423749154);

            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} m\r\n", left, centerY);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", left, centerY - ky, centerX - kx, top, centerX, top);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c\r\n", centerX + kx, top, left + w, centerY - ky, left + w, centerY);

            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", left + w, centerY + ky, centerX + kx, top - h, centerX, top - h);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", centerX - kx, top - h, left, centerY + ky, left, centerY);

            sb.Append("s\r\n");

            return sb.ToString();
        }

        public static StrokedEllipse Deserialize4(BinaryReader reader)
        {
            StrokedEllipse s = new StrokedEllipse();
            s.Read(reader);
            return s;
        }

        #region IPersist Members

        internal override void Write(BinaryWriter writer)
        {
            writer.Write((short)1);
            base.Write(writer);
        }

        internal override void Read(BinaryReader reader)
        {
            reader.ReadInt16();
            base.Read(reader);
        }

        #endregion
    }

    #endregion

    #region StrokedRectangle

    internal class StrokedRectangle : PdfOperator
    {
        /// <summary>
        /// Coordinates and Thickness stay in page units and are multiplied by 72 only when
        /// operators are written; the context caches Thickness in these same units.
        /// </summary>
        protected Color PenColor;
        protected DashStyle DashStyle;
        protected float Thickness;
        protected float X;
        protected float Y;
        protected float Width;
        protected float Height;

        public StrokedRectangle(Color penColor, float x, float y, float width, float height, DashStyle style, float thickness)
            : base(PdfElementKind.Graphic)
        {
            PenColor = penColor;
            X = x;
            Y = y;
            Width = width;
            Height = height;
            DashStyle = style;
            Thickness = thickness;
        }

        internal StrokedRectangle()
            : base(PdfElementKind.Graphic)
        {
        }

        public string BuildStyleOperators(GraphicsContext context)
        {
            StringBuilder sb = new StringBuilder();

            if (PenColor != context.currentPenColor)
            {
                sb.Append(PdfColorFormatter.GetStrokingColorDev(PenColor));
                context.currentPenColor = PenColor;
            }

            // Dash and width are rewritten together when either differs from the cache, and always
            // for any non-solid style, even when nothing has changed.
            if (DashStyle != context.currentDash || Thickness != context.currentLineWidth || DashStyle != DashStyle.Solid)
            {
                sb.Append(PdfColorFormatter.GetDashString(DashStyle, Thickness));
                sb.Append(" ");
                context.currentDash = DashStyle;
                context.currentLineWidth = Thickness;
                // Width is written in points with up to five decimals: Thickness 0.01 gives 0.72
                // w.
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####} w\r\n", Thickness*72);
            }
            else if (Thickness != context.currentLineWidth)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####} w\r\n", Thickness*72);
                context.currentLineWidth = Thickness;
            }

            return sb.ToString();
        }

        public override string Render(GraphicsContext context)
        {
            string borderProps = BuildStyleOperators(context);
            // The style string fills placeholder 0, where the numeric format has no effect. The re
            // operator takes the lower-left corner, hence pageHeight - Y - Height: pageHeight 11,
            // Y 1 and Height 2 give 8 * 72 = 576. The s operator then closes and strokes the box.
            return string.Format(CultureInfo.InvariantCulture,
                "{0:0.####} {1:0.####} {2:0.####} {3:0.####} {4:0.####} re s ", 
                borderProps, 
                X*72,
                (context.pageHeight - Y - Height)*72, 
                Width*72, 
                Height*72);
        }

        public static StrokedRectangle Deserialize(BinaryReader reader)
        {
            StrokedRectangle s = new StrokedRectangle();
            s.Read(reader);
            return s;
        }

        #region IPersist Members

        internal override void Write(BinaryWriter writer)
        {
            // Tag 9 is written even when a subclass calls this method, which is why every subclass
            // Read here skips one short before calling base.Read.
            writer.Write((short)9);
            writer.Write(PenColor.ToArgb());
            writer.Write(X);
            writer.Write(Y);
            writer.Write(Width);
            writer.Write(Height);
            writer.Write((int)DashStyle);
            writer.Write(Thickness);
        }

        internal override void Read(BinaryReader reader)
        {
            // The colour round-trips through its 32-bit ARGB value, alpha included.
            PenColor = Color.FromArgb(reader.ReadInt32());
            X = reader.ReadSingle();
            Y = reader.ReadSingle();
            Width = reader.ReadSingle();
            Height = reader.ReadSingle();
            DashStyle = (DashStyle)reader.ReadInt32();
            Thickness = reader.ReadSingle();
        }

        #endregion
    }

    #endregion

    #region RoundedRectangle

    internal class RoundedRectangle : StrokedRectangle
    {
        /// <summary>
        /// mR1 and mR2 are the horizontal and vertical corner sizes in page units; Render halves
        /// them after scaling.
        /// </summary>
        private float mR1;
        private float mR2;

        public RoundedRectangle(Color color, float x, float y, float width, float height, float r1, float r2, DashStyle style, float thickness)
            : base(color, x, y, width, height, style, thickness)
        {
            mR1 = r1;
            mR2 = r2;
        }

        internal RoundedRectangle()
        {
        }

        public override string Render(GraphicsContext context)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(BuildStyleOperators(context));

            float x = X*72f;
            float y = (context.pageHeight - Y)*72f;
            float w = Width*72f;
            float h = Height*72f;

            // Example: mR1 0.5 gives xr = 0.5 * 72 / 2 = 18 points, the distance each corner cuts
            // into the horizontal edges.
            float xr = mR1*72f/2f;
            float yr = mR2*72f/2f;

            // The outline starts on the top edge just right of the top-left corner and runs
            // clockwise as four lines and four corner curves, ending where it began.
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} m ", x + xr, y);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} l\r\n", x + w - xr, y);
            // Each corner curve places its two control points xr/2 and yr/2 from the corner along
            // the adjoining edges.
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", x + w - xr/2f, y, x + w, y - yr/2f, x + w, y - yr);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} l\r\n", x + w, y - (h - yr));
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", x + w, y - (h - yr/2f), x + w - xr/2f, y - h, x + w - xr, y - h);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} l\r\n", x + xr, y - h);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", x + xr/2f, y - h, x, y - (h - yr/2f), x, y - (h - yr));
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} l\r\n", x, y - yr);
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ", x, y - yr/2f, x + xr/2f, y, x + xr, y);
            
            sb.Append("s\r\n");
            return sb.ToString();
        }

        public static RoundedRectangle Deserialize2(BinaryReader reader)
        {
            RoundedRectangle s = new RoundedRectangle();
            s.Read(reader);
            return s;
        }

        #region IPersist Members

        internal override void Write(BinaryWriter writer)
        {
            // Layout: tag 12, then the base's tag 9 and fields, then the two radii; Read mirrors
            // this once the outer tag has been consumed.
            writer.Write((short)12);
            base.Write(writer);
            writer.Write(mR1);
            writer.Write(mR2);
        }

        internal override void Read(BinaryReader reader)
        {
            reader.ReadInt16();
            base.Read(reader);
            mR1 = reader.ReadSingle();
            mR2 = reader.ReadSingle();
        }

        #endregion
    }

    #endregion
}

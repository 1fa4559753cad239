/*
 * Emits PDF fill commands for axis-aligned rectangles, either solid or pattern-filled, and for
 * rectangles with rounded corners, and stores each as a binary record. Render scales the stored
 * coordinates by 72 to points and flips y so the origin is at the page bottom. It uses the
 * context's strokeColor field to remember the last fill color it wrote, so back-to-back fills of
 * one color emit the color only once. Write starts with an operator code. Read expects that code
 * to be consumed already, which is why RoundedRectOperator.Read skips one extra code.
 */
using System.IO;
using System.Text;
using System.Drawing;
using System.Globalization;

namespace DataDynamics.JaldaFen.PdfEngine
{
    /// <summary>
    /// Represents a filled rectangle
    /// </summary>

    internal class FillRectOperator : PdfOperator
    {
        /// <summary>
        /// Position of the top-left corner and the size, measured from the page top; Render
        /// multiplies each by 72 to get points.
        /// </summary>
        protected Color FillColor;
        protected float X;
        protected float Y;
        protected float Width;
        protected float Height;
        /// <summary>
        /// -1 selects a solid fill; any other value indexes context.pdfPatterns and also names the
        /// pattern resources.
        /// </summary>
        protected int PatternId;

        public FillRectOperator(Color color, float x, float y, float width, float height)
            : base(default(PdfElementKind))
        {
            PatternId = -1;
            this.FillColor = color;
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        public FillRectOperator(int patternIndex, Color color, float x, float y, float width, float height)
            : base(default(PdfElementKind))
        {
            this.PatternId = patternIndex;
            this.FillColor = color;
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// For ReadFillRect only; every field is set by Read.
        /// </summary>
        internal FillRectOperator()
            : base(default(PdfElementKind))
        {
        }

        public override string Render(GraphicsContext context)
        {
            string s = "";

            // Resource names are PatternId + 1, so index 0 writes /P1, and /Cs1 for a colored
            // pattern.
            if (PatternId != -1)
            {
                StringBuilder tmp = new StringBuilder();
                PatternTable.PatternInfo patternDesc = context.pdfPatterns[PatternId];

                if (patternDesc.colored == true)
                {
                    // Colored patterns select the named color space /CsN, write FillColor's
                    // components, then pick pattern /PN with scn; the other branch uses the plain
                    // Pattern space.
                    tmp.AppendFormat("\r\n/Cs{0} cs\r\n", PatternId + 1);
                    tmp.Append(PdfColorFormatter.PdfPatternColor(FillColor));
                    tmp.AppendFormat(" /P{0} scn\r\n", PatternId + 1);
                }
                else
                {
                    tmp.AppendFormat(" /Pattern cs /P{0} scn\r\n", PatternId + 1);
                }

                // re takes the lower-left corner and the size; with pageHeight 11, Y 1 and Height
                // 2 the corner's y is (11 - 1 - 2) * 72 = 576.
                tmp.AppendFormat(CultureInfo.InvariantCulture,
                             "{0:0.####} {1:0.####} {2:0.####} {3:0.####} re f ",
                             X * 72,
                             (context.pageHeight - Y - Height) * 72,
                             Width * 72,
                             Height * 72);

                s = tmp.ToString();
                // Clears the cached color so the next solid fill writes its color again instead of
                // relying on the pattern state.
                context.strokeColor = Color.Empty;
            }
            else
            {
                // Transparent or empty colors produce no commands, and the result stays an empty
                // string.
                if( FillColor.ToArgb() != System.Drawing.Color.Transparent.ToArgb() && FillColor.ToArgb() != Color.Empty.ToArgb() )
                {
                // The color command is skipped when the cache already holds this color.
                if (context.strokeColor != FillColor)
                {
                    s = PdfColorFormatter.PdfNonStrokeRGBColor(FillColor);
                    context.strokeColor = FillColor;
                }
                    s += string.Format( CultureInfo.InvariantCulture,
                    "{0:0.####} {1:0.####} {2:0.####} {3:0.####} re f ",
                    X * 72,
                    (context.pageHeight - Y - Height) * 72,
                    Width * 72,
                    Height * 72 );
            }
            }

            return s;
        }

        public static FillRectOperator ReadFillRect(BinaryReader reader)
        {
            FillRectOperator element = new FillRectOperator();
            element.Read(reader);
            return element;
        }

        public int PatternIndex
        {
            get
            {
                return PatternId;
            }
        }

        /// <summary>
        /// Record layout is code, ARGB color, X, Y, Width, Height, PatternId; Read consumes the
        /// same fields in this order.
        /// </summary>
        internal override void Write(BinaryWriter writer)
        {
            writer.Write((short)PdfOperatorCode.FillRect);
            writer.Write(FillColor.ToArgb());
            writer.Write(X);
            writer.Write(Y);
            writer.Write(Width);
            writer.Write(Height);
            writer.Write(PatternId);
        }

        internal override void Read(BinaryReader reader)
        {
            // The leading operator code was already consumed by ReadOperator, or by
            // RoundedRectOperator.Read for the inner code.
            FillColor = Color.FromArgb(reader.ReadInt32());
            X = reader.ReadSingle();
            Y = reader.ReadSingle();
            Width = reader.ReadSingle();
            Height = reader.ReadSingle();
            PatternId = reader.ReadInt32();
        }

    }

    /// <summary>
    /// Represents a filled rectangle with rounded corners
    /// </summary>

    internal class RoundedRectOperator : FillRectOperator
    {
        /// <summary>
        /// Corner sizes along x and y; Render takes half of each, in points, as the length every
        /// corner curve cuts from the adjacent edges.
        /// </summary>
        float r1;
        float r2;
        public RoundedRectOperator(Color color, float x, float y, float width, float height, float r1, float r2)
            : base(color, x, y, width, height)
        {
            this.r1 = r1;
            this.r2 = r2;
        }

        internal RoundedRectOperator()
            : base()
        {
        }

        /// <summary>
        /// Traces the outline clockwise from the top edge: line, corner curve, and so on around all
        /// four sides, then fills. Each corner is a Bézier whose control points sit ox/2 and oy/2
        /// in from the corner. For example, r1 = 0.5 gives ox = 0.5 * 72 / 2 = 18 points. PatternId
        /// and transparency are not consulted here, and coordinates are written to two decimals.
        /// </summary>
        public override string Render(GraphicsContext context)
        {
            StringBuilder tmp = new StringBuilder();
            if (context.strokeColor != FillColor)
            {
                tmp.Append(PdfColorFormatter.PdfNonStrokeRGBColor(FillColor));
                context.strokeColor = FillColor;
            }

            float x1 = X * 72;
            // Top edge in PDF coordinates; the outline then moves downward by subtracting from y1.
            float y1 = (context.pageHeight - Y) * 72;
            float width1 = Width * 72;
            float height1 = Height * 72;

            float ox = (r1 * 72) / 2;
            float oy = (r2 * 72) / 2;
            tmp.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} m ", x1 + ox, y1);

            tmp.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} l\r\n", x1 + width1 - ox, y1);
            tmp.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ",
                x1 + width1 - ox / 2, y1, x1 + width1, y1 - oy / 2, x1 + width1, y1 - oy);

            tmp.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} l\r\n", x1 + width1, y1 - (height1 - oy));
            tmp.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ",
                x1 + width1, y1 - (height1 - oy / 2), x1 + width1 - ox / 2, y1 - height1, x1 + width1 - ox, y1 - height1);

            tmp.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} l\r\n", x1 + ox, y1 - height1);
            tmp.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ",
                x1 + ox / 2, y1 - height1, x1, y1 - (height1 - oy / 2), x1, y1 - (height1 - oy));

            tmp.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} l\r\n", x1, y1 - oy);
            tmp.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.##} c ",
                x1, y1 - oy / 2, x1 + ox / 2, y1, x1 + ox, y1);

            // f fills the outline with the nonzero rule and closes the open subpath implicitly.
            tmp.Append("f\r\n");

            return tmp.ToString();
        }

        public static RoundedRectOperator ReadRoundedRect(BinaryReader reader)
        {
            RoundedRectOperator element = new RoundedRectOperator();
            element.Read(reader);
            return element;
        }

        internal override void Write(BinaryWriter writer)
        {
            // Writes its own code first; base.Write then adds a FillRect code and the base fields,
            // and r1 and r2 follow.
            writer.Write((short)PdfOperatorCode.RoundedRect);
            base.Write(writer);
            writer.Write(r1);
            writer.Write(r2);
        }

        internal override void Read(BinaryReader reader)
        {
            // Skips the FillRect code that base.Write placed after the RoundedRect code, which
            // ReadOperator has already consumed.
            reader.ReadInt16();
            base.Read(reader);
            r1 = reader.ReadSingle();
            r2 = reader.ReadSingle();
        }

    }

}

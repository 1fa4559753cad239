/*
 * Renders one positioned text run as a PDF text object with optional rotation, emulated italic,
 * character spacing, underline and strikethrough, and stores it as a binary record. Render looks
 * up the font entry for fontIndex in the context's font table and encodes the text through
 * EncodeText. It then builds a Tm matrix from font size, shear and angle, and draws decoration
 * lines whose length comes from a GDI+ text measurement. It reads and updates the context's shared
 * color caches, dash style and line width, which other operators also rely on. rtl and charSpacing
 * are set only through properties.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using DataDynamics.ActiveReports;

namespace DataDynamics.JaldaFen.PdfEngine
{
    internal class TextOperator : PdfOperator
    {
        /// <summary>
        /// Position measured from the page top-left; Render multiplies by 72 for points.
        /// </summary>
        private float x1;
        private float y1;
        private string text;
        /// <summary>
        /// In tenths of a degree, given the 1800 divisor in Render.
        /// </summary>
        private int textAngle = 0;
        private int fontIndex;
        private System.Drawing.Color color;
        private float charSpacing = 0;
        private Boolean rtl = false;

        public TextOperator(int fontIndex, String text, float x, float y)
            : base(default(PdfElementKind))
        {
            this.fontIndex = fontIndex;
            this.text = text;
            x1 = x;
            y1 = y;
            color = Color.Black;
            textAngle = 0;
        }
        public TextOperator(int fontIndex, String text, float x, float y, System.Drawing.Color color)
            : base(default(PdfElementKind))
        {
            this.fontIndex = fontIndex;
            this.text = text;
            x1 = x;
            y1 = y;
            this.color = color;
            textAngle = 0;
        }
        public TextOperator(int fontIndex, String text, float x, float y, int textAngle)
            : base(default(PdfElementKind))
        {
            this.fontIndex = fontIndex;
            this.text = text;
            x1 = x;
            y1 = y;
            this.color = Color.Black;
            this.textAngle = textAngle;
        }
        public TextOperator(int fontIndex, String text, float x, float y, int textAngle, System.Drawing.Color color)
            : base(default(PdfElementKind))
        {
            this.fontIndex = fontIndex;
            this.text = text;
            x1 = x;
            y1 = y;
            this.color = color;
            this.textAngle = textAngle;
        }

        /// <summary>
        /// for creating a dummy object in order to receive the deserialized
        /// content.
        /// </summary>
        internal TextOperator()
            : base(default(PdfElementKind))
        {
        }

        /// <summary>
        /// Reverses each run of characters with code 256 or higher and leaves the other characters
        /// in place. With W and V as wide characters and a, b as narrow ones, aWVb becomes aVWb.
        /// The output has the same length as the input.
        /// </summary>
        internal String ReverseWideRuns(String text)
        {
            char[] CharString = text.ToCharArray();
            int MarkerBegin = -1;
            int MarkerEnd = -1;
            int count = 0;
            int StringLength = text.Length;
            for (int i = 0; i < StringLength; i++)
            {
                if (text[i] >= 256)
                {
                    if (MarkerBegin < 0) MarkerBegin = i;//first occurance character of unicode range
                }
                else
                {
                    if (MarkerBegin < 0) //non- unicode range interation
                    {
                        CharString[count] = text[i];
                        count++;
                    }
                    else
                    {
                        // A narrow character ends a wide run: the run is copied backwards, then
                        // the narrow character follows it.
                        MarkerEnd = i;
                        while (MarkerEnd > MarkerBegin)
                        {
                            MarkerEnd--;
                            CharString[count] = text[MarkerEnd];
                            count++;
                        }
                        MarkerBegin = -1;
                        MarkerEnd = -1;
                        CharString[count] = text[i];
                        count++;
                    }
                }
            }
            // A wide run at the end of the string is flushed the same way.
            if (MarkerBegin >= 0) //unicode range characters at the end
            {
                MarkerEnd = StringLength;
                while (MarkerEnd > MarkerBegin)
                {
                    MarkerEnd--;
                    CharString[count] = text[MarkerEnd];
                    count++;
                }
                MarkerBegin = -1;
                MarkerEnd = -1;
            }
            String retString = new String(CharString);
            return retString;
        }

        public override string Render(GraphicsContext context)
        {

            StringBuilder tmp = new StringBuilder();
            FontTable fonts = context.pdfFonts;

            FontTable.FontEntry pdfFontCompiled = fonts.GetPdfFont(fontIndex);
            FontTable.PdfFont pdfFont = fonts.GetPdf(pdfFontCompiled.pdfReference);

            String t = text;
            // Only fonts whose subType is 177 get their wide runs reversed before encoding.
            if (pdfFontCompiled.subType == 177)
                t = ReverseWideRuns(text);
            String pdfText = EncodeText(pdfFont, t, rtl);

            // An empty encoding, e.g. when no character has a glyph, writes nothing and leaves the
            // context unchanged.
            if (pdfText.Length == 0)
                return "";

            #region Set the color
            // An empty color becomes black, and the field keeps that value.
            if (color == Color.Empty)
                color = Color.Black;	// Default
            #endregion

            float x = x1 * 72;
            float y = pdfFontCompiled.lineOffset;
            // Baseline sits at y1 plus lineOffset plus lineSpacing from the top, flipped and
            // scaled: pageHeight 11, y1 1, offset 0.1 and spacing 0.15 give (11 - 1.25) * 72 =
            // 702.
            float pdfY = (context.pageHeight - (y1 + y + pdfFontCompiled.lineSpacing)) * 72;

            String reference = context.GetFontReference(fontIndex);

            String pdfColorText = "";
            // Uses the same fill-color cache as FillRectOperator, so consecutive runs of one color
            // write it once.
            if (context.strokeColor != color)
            {
                pdfColorText = PdfColorFormatter.PdfNonStrokeRGBColor(color);
                context.strokeColor = color;
            }

            float m11 = pdfFontCompiled.size;
            float m12 = 0;
            // Emulated italic shears glyphs: m21 = 0.3 * size shifts a glyph's top right by 0.3 of
            // its height.
            float m21 = pdfFontCompiled.emulateItalic ? pdfFontCompiled.size * 0.3f : 0;
            float m22 = pdfFontCompiled.size;
            // Applies rotation to the matrix. With size 10, no italic and textAngle 900: cos 0,
            // sin 1 gives m11 0, m12 10, m21 -10, m22 0.
            if (textAngle != 0)
            {
                // Tenths of a degree to radians: 900 becomes pi/2.
                double angle = textAngle * Math.PI / 1800d;
                float cos = (float)Math.Cos(angle);
                float sin = (float)Math.Sin(angle);
                float r11 = cos * m11 + sin * m21;
                float r12 = cos * m12 + sin * m22;
                float r21 = -sin * m11 + cos * m21;
                float r22 = -sin * m12 + cos * m22;
                m11 = r11;
                m12 = r12;
                m21 = r21;
                m22 = r22;
            }

            if (pdfFontCompiled.emulateItalic)
            {
                // Tc is charSpacing in points divided by size because Tm already scales text space
                // by size; 0.01 at size 10 gives 0.072. This branch ends with an identity Tm
                // before ET and leaves Tc as set.
                tmp.AppendFormat(CultureInfo.InvariantCulture, "BT\n{0}\n{1:0.##} {2:0.##} {3:0.##} {4:0.##} {5:0.#####} {6:0.#####} Tm\n{7}\n {8:0.##} Tc\n 0 Tw\n{9}Tj\n",
                    reference, m11, m12, m21, m22, x, pdfY, 
                    pdfColorText, (CharSpacing * 72) / pdfFontCompiled.size, pdfText
                    );

                tmp.Append("1 0 0 1 0 0 Tm ET\n");
            }
            else
            {
                // Same text object, but the matrix shear is written with more decimals, and Tc is
                // reset to 0 before ET.
                tmp.AppendFormat(CultureInfo.InvariantCulture, "BT\n{0}\n{1:0.##} {2:0.##} {3:0.#####} {4:0.#####} {5:0.#####} {6:0.#####} Tm\n{7}\n {8:0.##} Tc\n 0 Tw\n{9}Tj\n 0 Tc\nET\n",
                    reference, m11, m12, m21, m22, x, pdfY,
                    pdfColorText, (CharSpacing * 72) / pdfFontCompiled.size, pdfText
                    );
            }
            #region Underline and Strikethrough
            FontStyle decorations = pdfFontCompiled.decoration;

            // Sets the stroke color through the nonStrokeColor cache, which strikethrough shares.
            // It also sets a solid dash and records both dash style and width in the context so
            // later operators see the current state.
            if ((decorations & FontStyle.Underline) != 0)
            {
                if (context.nonStrokeColor != color)
                {
                    tmp.Append(PdfColorFormatter.PdfStrokeRGBColor(color));

                    context.nonStrokeColor = color;
                }

                float uy = pdfFontCompiled.underlineLineYPos;
                float uLineWeight = pdfFontCompiled.underlineLineWeight;
                tmp.Append(PdfColorFormatter.PdfDashPattern(DashStyle.Solid, uLineWeight));
                tmp.Append(" ");
                context.dashPatternStyle = DashStyle.Solid;
                context.lineWidth = uLineWeight;

                //Find length of text
                Font font = fonts.GetFont(fontIndex);
                string textTmp = text.TrimEnd(null);
                // Measures the trimmed text in device pixels with typographic format and a very
                // large width limit, then adds the spacing adjustment scaled by DpiX.
                SizeF s = context.graphics.MeasureString( textTmp, font, 16777215, StringFormat.GenericTypographic );
                s.Width += TextLayout.GetSpacingAdjustment(textTmp, this.CharSpacing) * context.graphics.DpiX;
                // Offsets from the baseline by the underline position less half the line weight,
                // all scaled to points.
                float lineYStart = pdfY + (uy - 0.5f * uLineWeight) * 72;

                // Pixels to inches to points: 192 pixels at 96 DPI give 2 inches, or 144 points.
                float lineLen = s.Width / context.graphics.DpiX;
                float lineLen2 = lineLen * 72;
                tmp.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####} w ", uLineWeight * 72);
                tmp.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} m ", x, lineYStart);
                tmp.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} l S ", x + lineLen2, lineYStart);
            }
            // Same steps as the underline, using the strikethrough position and weight.
            if ((decorations & FontStyle.Strikeout) != 0)
            {
                //Set Stroke Color if not the same as non stroking color
                if (context.nonStrokeColor != color)
                {
                    tmp.Append(PdfColorFormatter.PdfStrokeRGBColor(color));

                    context.nonStrokeColor = color;
                }

                //Set Line Weight
                float stLineYPos = pdfFontCompiled.strikethroughLineYPos;
                float stLineWeight = pdfFontCompiled.strikethroughLineWeight;
                tmp.Append(PdfColorFormatter.PdfDashPattern(DashStyle.Solid, stLineWeight));
                tmp.Append(" ");
                context.dashPatternStyle = DashStyle.Solid;
                context.lineWidth = stLineWeight;

                // Find length of text
                Font font = fonts.GetFont(fontIndex);
                string textTmp = text.TrimEnd(null);
                SizeF s = context.graphics.MeasureString( textTmp, font, 16777215, StringFormat.GenericTypographic );
                s.Width += TextLayout.GetSpacingAdjustment(textTmp, this.CharSpacing) * context.graphics.DpiX;
                float lineYStart = pdfY + (stLineYPos - 0.5f * stLineWeight) * 72;

                float lineLen = s.Width / context.graphics.DpiX;
                float lineLen2 = lineLen * 72;

                // Draw the line
                tmp.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####} w ", stLineWeight * 72);
                tmp.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} m ", x, lineYStart);
                tmp.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} l S ", x + lineLen2, lineYStart);
            }
            #endregion
            return tmp.ToString();
        }

        public int FontIndex
        {
            get
            {
                return fontIndex;
            }
        }

        /// <summary>
        /// The field order here must match Read exactly.
        /// </summary>
        internal override void Write(BinaryWriter writer)
        {
            writer.Write((short)PdfOperatorCode.Text);
            writer.Write(x1);
            writer.Write(y1);
            writer.Write(fontIndex);
            writer.Write(color.ToArgb());
            // BinaryWriter writes a length-prefixed string and rejects null, so text must still be
            // set here.
            writer.Write(text);
            writer.Write(textAngle);
            writer.Write(rtl);
            writer.Write(charSpacing);
        }

        internal override void Read(BinaryReader reader)
        {
            x1 = reader.ReadSingle();
            y1 = reader.ReadSingle();
            fontIndex = reader.ReadInt32();
            color = Color.FromArgb(reader.ReadInt32());
            // Interning lets equal strings read from many records share one instance.
            text = String.Intern(reader.ReadString());
            textAngle = reader.ReadInt32();
            rtl = reader.ReadBoolean();
            charSpacing = reader.ReadSingle();
        }

        public static TextOperator ReadText(BinaryReader reader)
        {
            TextOperator element = new TextOperator();
            element.Read(reader);
            return element;
        }

        /// <summary>
        /// Render and Write both read text, so release it only after they are finished with this
        /// operator.
        /// </summary>
        public void ReleaseText()
        {
            if (text != null)
                text = null;
        }

        internal Boolean RightToLeft
        {
            get
            {
                return rtl;
            }
            set
            {
                rtl = value;
            }
        }
 
        /// <summary>
        /// In inches: Render scales it by 72 for Tc and passes it to the width adjustment of the
        /// decoration lines.
        /// </summary>
        internal float CharSpacing
        {
            get
            {
                return charSpacing;
            }
            set
            {
                charSpacing = value;
            }
        }
    }
}

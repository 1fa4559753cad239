/*
 * Base for the content-stream operators. Each subclass renders PDF operator text against a shared
 * GraphicsContext and writes and reads itself as a binary record that starts with an Int16
 * PdfOperatorCode. ReadOperator reads that code, calls the matching static reader, and appends the
 * result to a list, so the order of fields in each subclass's Write and Read must agree. The
 * static helpers turn strings into PDF text operands. A Unicode font gets a hex string of glyph
 * codes, with optional Arabic shaping and reversal for right-to-left text. Any other font gets an
 * escaped literal string.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using DataDynamics.ActiveReports.Export.Pdf;
using System.Drawing.Drawing2D;

namespace DataDynamics.JaldaFen.PdfEngine
{
    /// <summary>
    /// An abstract base class to deal with different kind of pdf content.
    /// </summary>
    internal abstract class PdfOperator
	{
        /// <summary>
        /// Matches strings made only of decimal digits; .NET's \d also accepts digits of other
        /// scripts such as Arabic-Indic.
        /// </summary>
        static Regex theRegEx = new Regex(@"^\d+$");
		/// <summary>
		/// Every subclass shown passes default(PdfElementKind) here.
		/// </summary>
		protected PdfElementKind ElementKind;

		/// <summary>
        /// Generates the pdf output text with the passed-in context.
        /// </summary>
        public abstract string Render(GraphicsContext context);
		
        internal abstract void Read(BinaryReader reader);
        internal abstract void Write(BinaryWriter writer);

        public PdfOperator(PdfElementKind elmType)
		{
			ElementKind = elmType;
		}

		public PdfElementKind ElementType
		{
			get
			{
				return ElementKind;
			}
			set
			{
				ElementKind = value;
			}
		}

        /// <summary>
        /// For a Unicode font, each character is mapped through UnicodeToPDFChar and written as
        /// four hex digits, so glyph 0x41 becomes 0041 inside angle brackets. A null font or a
        /// non-Unicode font takes the literal-string branch.
        /// </summary>
        public static string EncodeText(FontTable.PdfFont pdfFont, string text, bool rightToLeft)
        {
            StringBuilder pdfText = new StringBuilder();
            if (pdfFont != null && pdfFont.isUnicode)
            {
                // Finds the first character the font can map; 65535 is the value UnicodeToPDFChar
                // returns for no glyph. If none map, i ends equal to text.Length.
                int i = 0;
                for (i = 0; i < text.Length; i++)
                {
                    if (pdfFont.UnicodeToPDFChar(text[i]) != 65535)
                        break;
                }

                char[] text2 = text.ToCharArray();
                char[] sourceText = text2;

                // Shaping can merge characters into ligatures, so the array may come back shorter.
                if (rightToLeft)
                {
                    text2 = PdfOperator.ShapeArabic(text2, text2.Length);
                    sourceText = text2;
                }

                int length = sourceText.Length;
                // If no character maps and the length is unchanged, the result is an empty string,
                // which TextOperator.Render treats as nothing to draw.
                if (i != sourceText.Length)
                {
                    pdfText.Append("<");
                    // Counts down. Left-to-right text reads index (length-1)-i, so glyphs keep
                    // their order, while right-to-left text reads index i and comes out reversed,
                    // e.g. abc as c, b, a.
                    for (i = length - 1; i >= 0; i--)
                    {
                        char ch = '0';

                        if (rightToLeft)
                            ch = sourceText[i];
                        else
                            ch = sourceText[(length - 1) - i];

                        if (ch == '\t')
                        {
                            // A tab becomes four spaces, and CR and LF are dropped.
                            pdfText.Append(' ', 4);
                        }
                        else if (ch != '\r' && ch != '\n')
                        {
                            ch = pdfFont.UnicodeToPDFChar(ch);

                            if (rightToLeft)
                            {
                                ch = PdfOperator.SwapVerticalTabAndFormFeed(ch);
                            }

                            // Characters the font cannot map are left out of the hex string.
                            if (ch != (char)65535)
                            {
                                pdfText.AppendFormat("{0:x4}", (int)ch);
                            }
                        }
                    }
                    pdfText.Append(">");
                }
            }
            else
            {
                // Literal branch: ( ) and \ get a backslash escape as PDF string syntax requires,
                // backspace and form feed become \b and \f, and CR and LF are dropped.
                pdfText.Append("(");
                for (int i = 0; i < text.Length; i++)
                {
                    char ch = text[i];
                    switch (ch)
                    {
                        case '\n':
                        case '\r':
                            continue;
                        case '\t':
                            pdfText.Append(' ', 4);
                            continue;
                        case '(':
                        case ')':
                        case '\\':
                            pdfText.Append('\\');
                            pdfText.Append(ch);
                            continue;
                        case '\b':
                            pdfText.Append("\\b");
                            continue;
                        case '\f':
                            pdfText.Append("\\f");
                            continue;
                        default:
                            {
                                // GlyphMap.Convert gives the single-byte code; -1, meaning no
                                // mapping, becomes a space.
                                int c = GlyphMap.Convert(ch);
                                if (c == -1)
                                    pdfText.Append(' ');
                                else
                                    pdfText.Append((char)c);
                                continue;
                            }
                    }
                }

                pdfText.Append(")");
            }

            return pdfText.ToString();
        }

        /// <summary>
        /// Reverses the characters but keeps each run of digits in its original order. Trace of
        /// ab12: a goes to index 3 and b to index 2. The run 12 fills indices 0 and 1 as 1 then 2,
        /// giving 12ba.
        /// </summary>
        public static char[] ReverseBidiText(char[] ch1)
        {
            char[] result = new char[ch1.Length];

            for (int i = 0; i < ch1.Length; i++)
            {
                if (PdfOperator.IsDigitsOnly(ch1[i].ToString()))
                {
                    int count = i; int j = 0;
                    // Keys are the original positions of the run's digits as strings, and values
                    // are the digits themselves.
                    System.Collections.Specialized.NameValueCollection myCol = new System.Collections.Specialized.NameValueCollection();

                    for (; i < ch1.Length && IsDigitsOnly(ch1[i].ToString()); i++)
                    {
                        myCol.Add(count.ToString(), ch1[i].ToString());
                        count++;
                    }

                    for (j = 0; j < myCol.Count; j++)
                    {
                        // Pairs the j-th digit with the position taken from the other end of the
                        // run. Mirroring that position cancels the reversal inside the run: in
                        // ab12, digit 1 gets key 3 and lands at 4 - 1 - 3 = 0.
                        result[result.Length - 1 - Convert.ToInt32(myCol.GetKey(myCol.Count - 1 - j))] = Convert.ToChar(myCol[j]);
                    }

                    // Steps back so the outer loop's increment lands on the first non-digit after
                    // the run.
                    i--;
                }
                else
                {
                    result[result.Length - 1 - i] = ch1[i];
                }
            }

            return result;
        }

        public static bool IsDigitsOnly(string theValue)
        {   
            Match m = theRegEx.Match(theValue);
            return m.Success;
        }

        /// <summary>
        /// Exchanges vertical tab and form feed and returns every other character unchanged;
        /// EncodeText applies it to mapped glyph codes of right-to-left text.
        /// </summary>
        internal static char SwapVerticalTabAndFormFeed(char input)
        {
            int input1 = input;

            int num = (int)input1;

            switch (num)
            {
                case (int)'\v':
                    return '\f';
                case (int)'\f':
                    return '\v';
                default:
                    return input;
            }
        }

        /// <summary>
        /// Works in place. Non-Arabic characters are copied down unchanged. Each run in U+0600 to
        /// U+06FF is replaced by ArabicLigaturizer.Shape output written at the current output
        /// position. The caller's array is modified, and it is returned itself when the length is
        /// unchanged; otherwise a trimmed copy is returned. For example, a 5-character input whose
        /// 3-character Arabic run shapes to 2 returns 4 characters.
        /// </summary>
        public static char[] ShapeArabic(char[] text, int totalTextLength)
        {
            // Holds at least 2048 entries and never fewer than the text length, since it is
            // indexed by text position. Its values are only copied around and never read from outside.
            byte[] scripts = new byte[Math.Max(2048, totalTextLength)];
            // Keeps the original length so the end can detect whether shaping shrank the text.
            int i = totalTextLength;
            // srcChars is the read position and textRange the write position; the write position
            // never passes the read position.
            int srcChars = 0; int textRange = 0;
            while (true)
            {
                while (srcChars < totalTextLength)
                {
                    char c = text[srcChars];
                    if (c >= (char)0x0600 && c <= (char)0x06ff) break;
                    // Copying is needed only after an earlier run has shrunk; until then both
                    // positions coincide.
                    if (srcChars != textRange)
                    {
                        text[textRange] = text[srcChars];
                        scripts[textRange] = scripts[srcChars];
                    }
                    srcChars++;
                    textRange++;
                }
                // All input is consumed, so the write position is the final length.
                if (srcChars >= totalTextLength)
                {
                    totalTextLength = textRange;
                    break;
                }

                int n = srcChars;
                srcChars++;
                //
                //	First move on until we find a non arabic character or the end of 
                //	the string.
                //
                for (; srcChars < totalTextLength; srcChars++)
                {
                    char c = text[srcChars];
                    if (c < (char)0x0600 || c > (char)0x06ff)
                        break;
                }
                //
                //	Now call the ligaturizer on that range.
                //
                int textLength = srcChars - n;
                // Source and destination are the same array; output starts at textRange, which is
                // at or before the run start n, and len is the count of characters produced.
                int len = ArabicLigaturizer.Shape(
                        text, n, textLength,
                        text, textRange, textLength, 0);
                // scripts is shifted to follow the written characters, and this loop also advances
                // textRange by len.
                if (n != textRange)
                {
                    for (int j = 0; j < len; j++)
                    {
                        scripts[textRange++] = scripts[n++];
                    }
                }
                else
                {
                    // Positions coincide, so only the write position moves past the shaped output.
                    textRange += len;
                }
            }

            char[] charResult = text;

            // A shorter result is copied into a new array of exactly the shaped length.
            if (i != totalTextLength)
            {
                charResult = new char[totalTextLength];
                Array.Copy(text, 0, charResult, 0, totalTextLength);
            }

            return charResult;
        }

        /// <summary>
        /// Applies the same escapes as EncodeText's literal branch for ( ), \ and tab. It keeps CR,
        /// LF and all other characters as they are, does no glyph mapping and adds no enclosing
        /// parentheses.
        /// </summary>
        public static string EscapePdfString(string text)
        {
            StringBuilder formattedText = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                switch (ch)
                {

                    case '\t':
                        formattedText.Append(' ', 4);
                        continue;
                    case '(':
                    case ')':
                    case '\\':
                        formattedText.Append('\\');
                        formattedText.Append(ch);
                        continue;
                }
                formattedText.Append(ch);
            }

            return formattedText.ToString();
        }

		/// <summary>
		/// Reads one record: the Int16 code here, then the chosen reader consumes the rest.
		/// Unrecognized codes add nothing and read nothing past the code.
		/// </summary>
		internal static void ReadOperator(BinaryReader reader, ArrayList pdfItems, PdfEnginePage psPage)
		{
			short _elmType = reader.ReadInt16();
			PdfOperatorCode elmType = (PdfOperatorCode)_elmType;

			switch (elmType)
			{
				// This pairing of code and reader has to match the code each class's Write emits,
				// e.g. FillRect, RoundedRect, ClipPath, Text, SaveState and RestoreState.
				case PdfOperatorCode.Curve:
					pdfItems.Add(StrokedEllipse.Deserialize4(reader));
					break;
				case PdfOperatorCode.Line:
					pdfItems.Add(StrokedLine.Deserialize(reader));
					break;
				case PdfOperatorCode.Shape:
					pdfItems.Add(FilledEllipse.Deserialize(reader));
					break;
				case PdfOperatorCode.FillRect:
					pdfItems.Add(FillRectOperator.ReadFillRect(reader));
					break;
				case PdfOperatorCode.RoundedRect:
					pdfItems.Add(RoundedRectOperator.ReadRoundedRect(reader));
					break;
				case PdfOperatorCode.Image:
					pdfItems.Add(ImageDraw.Deserialize(reader));
					break;
				case PdfOperatorCode.Clip:
					pdfItems.Add(RoundedRectangle.Deserialize2(reader));
					break;
				case PdfOperatorCode.Link:
					pdfItems.Add(LinkAnnotation.Deserialize(reader));
					break;
				case PdfOperatorCode.Page:
					// The deserialized path has no page, so psPage is attached before the item
					// joins the list; ClipPath below does the same.
					PathPaint pageItem = PathPaint.FromReader(reader);
					pageItem.Path.pdfPage = psPage;
					pdfItems.Add(pageItem);
					break;
				case PdfOperatorCode.Stroke:
					pdfItems.Add(StrokedRectangle.Deserialize(reader));
					break;
				case PdfOperatorCode.RestoreState:
					// The save and restore readers consume nothing after the code, matching their
					// Write methods.
					pdfItems.Add(RestoreStateOperator.ReadRestoreState(reader));
					break;
				case PdfOperatorCode.FontSet:
					pdfItems.Add(Rotation.Deserialize(reader));
					break;
				case PdfOperatorCode.Dash:
					pdfItems.Add(MatrixTransform.Deserialize(reader));
					break;
				case PdfOperatorCode.SaveState:
					pdfItems.Add(SaveStateOperator.ReadSaveState(reader));
					break;
				case PdfOperatorCode.ClipPath:
					ClipPathOperator clipRegion = ClipPathOperator.ReadClipPath(reader);
					clipRegion.Path.pdfPage = psPage;
					pdfItems.Add(clipRegion);
					break;
				case PdfOperatorCode.Text:
					pdfItems.Add(TextOperator.ReadText(reader));
					break;
				default:
					break;
			}
		}
	}
}

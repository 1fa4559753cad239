/*
 * Lays out text made of styled runs into lines that fit a width, then draws them. A run is a
 * character range of Text with its own font and color; setting Text drops all runs, so callers add
 * runs after each Text change, then call GetLayoutSize or Draw, which lay out again when
 * LayoutValid is false or the width has changed. Layout measures run text with
 * Graphics.MeasureString and breaks lines at newlines, tabs and positions picked by
 * CharEscapeRules. It keeps, for each line, the segments with their x offsets and the tallest run
 * height. GetLines, GetUnWrappedText and Draw read the stored lines and size. Widths and heights
 * are in inches; x offsets are in pixels at DpiX, or in hundredths of an inch when
 * UseDocumentUnits is set.
 */
using System;

using System.Drawing;
using System.Text;

using DataDynamics.ActiveReports.InternalC;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Document;
using System.Collections;

namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// This object stores information and provides functionality to perform word wrapping 
    /// with the field object in the report
    /// </summary>
    internal class TextBlock
    {
        #region members
        /// <summary>
        /// Layout units per inch when UseDocumentUnits is set, replacing DpiX in every x
        /// conversion.
        /// </summary>
        private const float multF = 100f;
        /// <summary>
        /// Laid-out TextLine objects; null until a layout reaches non-empty text at a positive
        /// width.
        /// </summary>
        private ArrayList lines;
        public bool Visible = true;
        public float Rotation = 0.0f;
        private bool justified = false;
        private bool wordWrap = true;
        private bool clipText = false;
        private bool multiLine = true;
        private bool useDocumentUnits = false;
        /// <summary>
        /// TextRun list in the order Layout consumes it; null after each Text assignment.
        /// </summary>
        private ArrayList runsArray = null;
        private string _text = null;
        private TextAlignment align = 0;
        public VerticalTextAlignment VerticalAlignment = 0;
        /// <summary>
        /// Cleared by the layout-affecting setters; Layout sets it true at its start, even when it
        /// returns early.
        /// </summary>
        internal bool LayoutValid = false;
        /// <summary>
        /// Width of the last layout; GetLayoutSize compares it with the requested width.
        /// </summary>
        private float width = 0;
        /// <summary>
        /// Size of the last layout in inches; zero after empty text or a width of zero or less.
        /// </summary>
        private SizeF size = new SizeF();

        #endregion

        public TextBlock()
        {
        }

        /// <summary>
        /// Covers Text from StartIndex, inclusive, to EndIndex, exclusive. Layout counts consumed
        /// characters by run length, so runs are expected to tile Text in order from index 0.
        /// </summary>
        internal class TextRun
        {
            public int StartIndex;
            public int EndIndex;
            public Font Font;
            public System.Drawing.Color Color;

            public TextRun(int start, int end, Font font, System.Drawing.Color color)
            {
                this.StartIndex = start;
                this.EndIndex = end;
                this.Font = font;
                this.Color = color;
            }
        }

        /// <summary>
        /// One output line: its segments, its height in inches (the tallest line height among runs
        /// placed on it) and its width in inches.
        /// </summary>
        private class TextLine
        {
            public float Height;
            public float Width = 0;
            /// <summary>
            /// True on the first line and on each line that follows a piece ending in CR or LF;
            /// GetUnWrappedText uses it to rejoin paragraphs.
            /// </summary>
            public bool StartsParagraph = false;
            private ArrayList segments = new ArrayList();

            public TextLine()
            {
            }

            /// <summary>
            /// x is in layout units (pixels or hundredths), measured from the left of the text
            /// area.
            /// </summary>
            public void AddSegment(float x, string text, TextRun textRun)
            {
                TextSegment segment = new TextSegment();
                segment.Run = textRun;
                segment.X = x;
                segment.Text = text;
                segments.Add(segment);
            }

            /// <summary>
            /// Joins the segment texts; a line with one segment returns its text without building a
            /// new string.
            /// </summary>
            public string GetText()
            {
                if (segments.Count == 0)
                {
                    return "";
                }
                if (segments.Count == 1)
                {
                    return ((TextSegment)segments[0]).Text;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < segments.Count; i++)
                    {
                        sb.Append(((TextSegment)segments[i]).Text);
                    }
                    return sb.ToString();
                }
            }

            public int GetSegmentCount()
            {
                return segments.Count;
            }

            public TextSegment GetSegment(int index)
            {
                return (TextSegment)segments[index];
            }

            internal class TextSegment
            {
                public TextRun Run;
                public string Text;
                public float Spacing = 0.0f;
                /// <summary>
                /// Left offset in layout units; Draw divides it by the unit factor to get inches.
                /// </summary>
                public float X = 0.0f;

                public TextSegment()
                {
                }
            }
        }

        /// <summary>
        /// Clears runs, lines and Justified but keeps Text.
        /// </summary>
        public void Reset()
        {
            if (runsArray != null)
            {
                runsArray.Clear();
            }
            if (lines != null)
            {
                lines.Clear();
            }
            justified = false;
        }

        /// <summary>
        /// The setters for Justified, WordWrap, ClipText and MultiLine invalidate the layout only
        /// when the value actually changes.
        /// </summary>
        public bool Justified
        {
            get { return justified; }
            set
            {
                if (justified != value)
                {
                    justified = value;
                    LayoutValid = false;
                }
            }
        }

        /// <summary>
        /// Wraps words within display area
        /// </summary>
        public bool WordWrap
        {
            get { return wordWrap; }
            set
            {
                if (wordWrap != value)
                {
                    wordWrap = value;
                    LayoutValid = false;
                }
            }
        }

        /// <summary>
        /// Deletes a piece of text which can't be fitted to the display area accroding
        /// to the field length and height
        /// </summary>
        public bool ClipText
        {
            get { return clipText; }
            set
            {
                if (clipText != value)
                {
                    clipText = value;
                    LayoutValid = false;
                }
            }
        }

        public bool MultiLine
        {
            get { return multiLine; }
            set
            {
                if (multiLine != value)
                {
                    LayoutValid = false;
                    multiLine = value;
                }
            }
        }

        public bool UseDocumentUnits
        {
            get { return useDocumentUnits; }
            set { useDocumentUnits = value; }
        }

        /// <summary>
        /// Creates the run list on first use; runs are consumed in the order added.
        /// </summary>
        public void AddTextRun(int start, int end, System.Drawing.Font font, System.Drawing.Color textColor)
        {
            if (runsArray == null)
            {
                runsArray = new ArrayList();
            }
            runsArray.Add(new TextRun(start, end, font, textColor));
        }

        /// <summary>
        /// The run list is dropped even when the same text is assigned again.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    LayoutValid = false;
                }
                runsArray = null;
            }
        }

        /// <summary>
        /// Any assignment invalidates the layout, even of the same alignment.
        /// </summary>
        public TextAlignment Alignment
        {
            get
            {
                return align;
            }
            set
            {
                LayoutValid = false;
                align = value;
            }
        }

        /// <summary>
        /// Lays out again only when the width differs from the last layout or the layout was
        /// invalidated; otherwise the cached size is returned.
        /// </summary>
        public SizeF GetLayoutSize(GraphicsCache cache, float width)
        {
            if (this.width != width)
            {
                LayoutValid = false;
            }
            if (!LayoutValid)
            {
                Layout(cache, width);
            }
            return size;
        }

        /// <summary>
        /// Gets array of output strings after text formatting. All "\r", "\n" symbols are removed from output.
        /// </summary>
        public string[] GetLines()
        {
            // Null before any layout. Each entry loses one trailing CR, LF or CR LF, so "ab\r\n"
            // becomes "ab"; an empty line stays null in the result.
            if (lines == null)
            {
                return null;
            }
            string[] res = new string[lines.Count];
            for (int i = 0; i < lines.Count; i++)
            {
                string lineText = ((TextLine)lines[i]).GetText();
                int length = lineText.Length;
                if (length > 0)
                {
                    if (lineText[length - 1] == '\r')
                    {
                        res[i] = lineText.Substring(0, length - 1);
                    }
                    else if (lineText[length - 1] == '\n')
                    {
                        if (length > 2 && lineText[length - 2] == '\r')
                        {
                            res[i] = lineText.Substring(0, length - 2);
                        }
                        else
                        {
                            res[i] = lineText.Substring(0, length - 1);
                        }
                    }
                    else
                    {
                        res[i] = lineText;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// The first count laid-out lines joined back into their paragraphs, for justified output
        /// where the page wraps each paragraph itself.
        /// </summary>
        public string[] GetUnWrappedText(int count)
        {
            string[] wrapped = GetLines();
            ArrayList paragraphs = new ArrayList();
            // Takes at most count lines and never more than were laid out.
            for (int i = 0; wrapped != null && i < count && i < wrapped.Length; i++)
            {
                string text = wrapped[i] == null ? "" : wrapped[i];
                // A line that starts a paragraph opens a new entry; others append to the last.
                // With lines "The quick " (paragraph start), "fox\r\n" and "Next" (paragraph
                // start), the result is "The quick fox" and "Next".
                if (((TextLine)lines[i]).StartsParagraph || paragraphs.Count == 0)
                    paragraphs.Add(text);
                else
                    paragraphs[paragraphs.Count - 1] = (string)paragraphs[paragraphs.Count - 1] + text;
            }
            return (string[])paragraphs.ToArray(typeof(string));
        }
        /// <summary>
        /// Draws the text into rect (inches) on the cache's Graphics, which draws in pixels, laying
        /// it out again if needed.
        /// </summary>
        public void Draw(GraphicsCache cache, RectangleF rect)
        {
            // Brings the layout up to date for this width before reading lines and size.
            GetLayoutSize(cache, rect.Width);
            if (lines == null || !Visible)
                return;
            float y = rect.Y;
            // Shifts the block within rect: with rect height 1 and text height 0.4, Middle adds
            // 0.3 and Bottom adds 0.6.
            if (VerticalAlignment == VerticalTextAlignment.Middle)
                y += (rect.Height - size.Height) / 2;
            else if (VerticalAlignment == VerticalTextAlignment.Bottom)
                y += rect.Height - size.Height;
            // Segment offsets are turned back into inches with the unit the layout used, then into
            // pixels at DpiX; y is in inches and is scaled by DpiY.
            float unitsX = useDocumentUnits ? multF : cache.DpiX;
            for (int i = 0; i < lines.Count; i++)
            {
                TextLine line = (TextLine)lines[i];
                for (int j = 0; j < line.GetSegmentCount(); j++)
                {
                    TextLine.TextSegment segment = line.GetSegment(j);
                    // Uses cache.StringFormat, whose flags and alignment the last Layout set, so
                    // drawing follows the same wrap and alignment settings as measuring.
                    using (Brush brush = new SolidBrush(segment.Run.Color))
                        cache.Graphics.DrawString(segment.Text, segment.Run.Font, brush, (rect.X + segment.X / unitsX) * cache.DpiX, y * cache.DpiY, cache.StringFormat);
                }
                y += line.Height;
            }
        }
        /// <summary>
        /// Calculates the size of the text formatted with the specified parameters.
        /// </summary>
        /// <param name="cache">Graphics object to use for formatting</param>
        /// <param name="docWidth">Page width</param>
        public void Layout(DataDynamics.ActiveReports.InternalC.GraphicsCache cache, float docWidth)
        {
            // Lays out every run in turn: the outer loop fetches runs, the inner loop cuts the
            // current run's text into segments and starts new lines until it is consumed.
            Graphics graphics = cache.Graphics;
            size.Width = 0;
            size.Height = 0;
            this.width = docWidth;
            // Marked valid before the early returns, so empty text or a width of zero or less
            // leaves a valid layout of size zero with no lines.
            LayoutValid = true;
            if (lines != null)
            {
                lines.Clear();
            }
            if (_text == null || _text.Length == 0)
            {
                return;
            }
            if (docWidth <= 0)
            {
                return;
            }
            if (lines == null)
            {
                lines = new ArrayList();
            }
            else
            {
                lines.Clear();
            }
            float x = 0.0f;
            float y = 0.0f;
            SizeF bBox = SizeF.Empty;
            TextLine line = new TextLine();
            // The first line always starts a paragraph.
            line.StartsParagraph = true;
            lines.Add(line);
            float lineHeight = 0;
            float maxWidth = 0;

            string tmpText = null;
            int charsProcessed = 0;
            int curRun = 0;
            TextRun drun = null;
            bool stopped = false;

            while (!stopped && charsProcessed < _text.Length)
            {
                // A new run is fetched at the start and each time consumption reaches the current
                // run's end; charsProcessed jumps by the whole run length here, so the inner loop
                // must use up tmpText before the next fetch.
                if (charsProcessed == 0 || charsProcessed >= drun.EndIndex)
                {
                    // check run boundaries
                    drun = (TextRun)runsArray[curRun++];
                    // Throws on a run that ends before it starts or past the end of Text.
                    if (drun.StartIndex > drun.EndIndex || (drun.EndIndex > _text.Length))
                    {
                        throw new Exception("Incorrect textrun coordinates");
                    }
                    FontFamily fm = drun.Font.FontFamily;
                    int lineSpacing = fm.GetLineSpacing(drun.Font.Style);
                    float fsize = drun.Font.SizeInPoints;
                    // Line height in inches is line spacing over em height times the size in
                    // points over 72: a font with spacing 2355 and em height 2048 at 10 pt gives
                    // 2355 / 2048 * 10 / 72, about 0.16 inch.
                    lineHeight = (float)lineSpacing / (float)fm.GetEmHeight(drun.Font.Style) * (fsize / 72.0f);
                    tmpText = _text.Substring(drun.StartIndex, drun.EndIndex - drun.StartIndex);
                    charsProcessed += drun.EndIndex - drun.StartIndex;
                }

                // breaks according to input parameters
                int stringIndex = 0;
                // The measuring box is the width still free on this line in layout units: a 2-inch
                // width at 96 dpi with x at 50 leaves 142.
                while (tmpText.Length != 0)
                {
                    // measure text line and get number of symbols fit into given width
                    bBox.Width = docWidth * (useDocumentUnits ? multF : cache.DpiX) - x;
                    // Box height is one and a half lines, so with LineLimit MeasureString reports
                    // only the characters that fit on one line (libgdiplus lays some fonts' lines
                    // out taller than GetHeight, and one line plus a pixel fitted none of them).
                    bBox.Height = drun.Font.GetHeight(cache.Graphics) * 1.5f;

                    // Changes the shared StringFormat, which Draw later uses; LineLimit makes
                    // MeasureString count only characters on whole lines that fit the box.
                    StringFormat fmt = cache.StringFormat;
                    fmt.FormatFlags = StringFormatFlags.LineLimit;
                    if (!wordWrap)
                    {
                        fmt.FormatFlags |= StringFormatFlags.NoWrap;
                    }
	                fmt.Alignment = StringAlignment.Near;
	                switch(Alignment)
	                {
		                case TextAlignment.Right:
		                    // StringAlignment.Near is zero, so the OR works as a plain assignment.
		                    fmt.Alignment |= StringAlignment.Far;
		                    break;
		                case TextAlignment.Center:
		                    fmt.Alignment |= StringAlignment.Center;
		                    break;
	                }
                    
                    // MeasureTrailingSpaces makes trailing spaces count toward the width, so x
                    // advances past them.
                    fmt.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.FitBlackBox;

                    int linesFilled, charsFit;
                    SizeF sz = graphics.MeasureString(tmpText, drun.Font, bBox, fmt, out charsFit, out linesFilled);
                    // With wrapping off and nothing fitting, the text up to and including the
                    // first LF, or all of it without one, is measured in a 100000-wide box so it
                    // is taken as one line that overflows the width.
                    if (!wordWrap && charsFit == 0)
                    {
                        int pos = tmpText.IndexOf('\n');
                        if (pos != -1)
                        {
                            sz = graphics.MeasureString(tmpText.Substring(0, pos + 1), drun.Font, bBox, fmt, out charsFit, out linesFilled);
                            if (charsFit == 0)
                            {
                                charsFit = pos + 1;
                                SizeF mbBox = bBox;
                                mbBox.Width = 100000f;
                                sz = graphics.MeasureString(tmpText.Substring(0, pos + 1), drun.Font, mbBox, fmt, out charsFit, out linesFilled);
                            }
                        }
                        else
                        {
                            charsFit = tmpText.Length;
                            SizeF mbBox = bBox;
                            mbBox.Width = 100000f;
                            sz = graphics.MeasureString(tmpText, drun.Font, mbBox, fmt, out charsFit, out linesFilled);
                        }
                    }
                    // charsFit is capped at the text length.
                    if (charsFit > tmpText.Length)
                    {
                        charsFit = tmpText.Length;
                    }

                    // Nothing fits, or x sits at or past the right edge: a line already holding
                    // text is closed and the same text is tried again at full width. At x = 0 the
                    // code falls through, so something is still placed and the loop cannot repeat
                    // forever.
                    if (charsFit == 0 || Math.Abs(x - docWidth * cache.DpiX) < 0.00001 || (x > docWidth * (useDocumentUnits ? multF : cache.DpiX)))
                    {
                        // No symbol fits to remainder of the line.
                        if (x != 0)
                        {
                            // Go to next line.
                            x = 0;
                            y += line.Height;
                            line = new TextLine();
                            lines.Add(line);
                            stringIndex++;
                            continue;
                        }
                    }

                    // Tabs are handled only for left alignment, and only among the characters that
                    // fit.
                    int tab = 0;
                    bool newLinesAndTabs = false;
                    if (Alignment == TextAlignment.Left)
                    {
                        tab = 0;
                        while (tab < charsFit)
                        {
                            if (tmpText[tab] == '\t')
                            {
                                newLinesAndTabs = true;
                                break;
                            }
                            tab++;
                        }
                    }
                    // Lines with a tab don't update maxWidth, so their width is not counted in
                    // size.Width.
                    if (!newLinesAndTabs && sz.Width > maxWidth)
                    {
                        maxWidth = sz.Width;
                    }

                    // Position of the first CR, or of the first LF when there is no CR; -1 when
                    // neither is present.
                    int nl = tmpText.IndexOf('\r');
                    if (nl == -1)
                    {
                        nl = tmpText.IndexOf('\n');
                    }
                    // Places the text before the tab plus the tab itself, or the tab alone, then
                    // snaps x to the next half-inch stop: at 96 dpi, x = 100 gives (100 / 96 +
                    // 0.5) / 0.5 = 3.08, truncated to 3, so x = 144 (1.5 inch); x = 0 moves to 0.5
                    // inch. line.Width is not advanced in this branch.
                    if (newLinesAndTabs)
                    {
                        if (tab != 0)
                        {
                            //display text
                            string txt = tmpText.Substring(0, tab);
                            SizeF sz1 = graphics.MeasureString(txt, drun.Font, bBox, fmt, out charsFit, out linesFilled);
                            //change line height if needed
                            if (lineHeight > line.Height)
                            {
                                line.Height = lineHeight;
                            }
                            line.AddSegment(x, txt + '\t', drun);
                            //measure the size of this string
                            x += sz1.Width;
                            //calculate tab position
                            x = 0.5f * (useDocumentUnits ? multF : cache.DpiX) * (int)(((x / (useDocumentUnits ? multF : cache.DpiX)) + 0.5f) / 0.5f);
                        }
                        else
                        {
                            //tab only
                            line.AddSegment(x, "\t", drun);
                            //calculate tab position
                            x = 0.5f * (useDocumentUnits ? multF : cache.DpiX) * (int)(((x / (useDocumentUnits ? multF : cache.DpiX)) + 0.5f) / 0.5f);
                        }
                        //measure remaining text
                        tmpText = tmpText.Substring(tab + 1);
                        // The text after the tab is measured again from the new x.
                        continue;
                    }
                    // The rest of the run fits and has no line break: it stays on this line, x
                    // advances, and the next run continues on the same line.
                    if (charsFit >= tmpText.Length && nl == -1)
                    {
                        if (lineHeight > line.Height)
                        {
                            line.Height = lineHeight;
                        }
                        // Fit remaining string.
                        line.AddSegment(x, tmpText, drun);
                        x += sz.Width;
                        line.Width += sz.Width / (useDocumentUnits ? multF : cache.DpiX);
                        break;
                    }
                    line.Width += sz.Width / (useDocumentUnits ? multF : cache.DpiX);
                    // string fitted. it could be whole remaining string, one line or part of line
                    int fitted = 0;
                    // Everything fits but contains a break: the line ends just after the CR or LF,
                    // and the break search below is skipped because i starts at 0.
                    if (charsFit >= tmpText.Length && nl != -1) //in any case nl != -1
                    {
                        fitted = nl + 1;
                    }
                    else
                    {
                        fitted = charsFit;
                    }

                    // Try to find suitable character to terminate line
                    int i = (charsFit >= tmpText.Length && nl != -1) ? 0 : fitted;
                    // Walks back from the fitted count. At each character
                    // CharEscapeRules.NeedsEscaping accepts, it stops after a preceding ',', '.'
                    // or '?'; after a non-word character only if IsDelimiter accepts it; and after
                    // a word character only if the current character is a non-word delimiter. A
                    // word character here means 'A' up to 351 or '\'' to '9'. Other positions are
                    // passed over.
                    for (; i != 0; --i)
                    {
                        char ch = tmpText[i];
                        if (CharEscapeRules.NeedsEscaping(ch))
                        {
                            if (fitted == 0)
                            {
                                break;
                            }
                            char prevch = tmpText[i - 1];
                            if (prevch == ',' || prevch == '.' || prevch == '?')
                            {
                                break;
                            }
                            bool prevIsWordChar = (prevch >= 'A' && prevch < 352) || (prevch >= '\'' && prevch <= '9');
                            if (!prevIsWordChar)
                            {
                                if (!CharEscapeRules.IsDelimiter(prevch))
                                {
                                    continue;
                                }
                                break;
                            }
                            if ((ch < 'A' || ch >= 352) && (ch < '\'' || ch > '9') && CharEscapeRules.IsDelimiter(ch))
                            {
                                break;
                            }
                        }
                    }
                    // A stop found at i ends the line before character i, which then begins the
                    // next line; reaching 0 keeps the measured count.
                    if (i != 0)
                    {
                        fitted = i;
                    }

                    // The loop above failed to find terminator character. Just fit as many
                    // symbols as we have.
                    if (fitted == 0)
                    {
                        // Reached when nothing fitted even at the start of a line: the whole
                        // remaining run text goes on this line and overflows it, and the run is
                        // finished.
                        if (lineHeight > line.Height)
                        {
                            line.Height = lineHeight;
                        }
                        line.AddSegment(x, tmpText, drun);
                        // With MultiLine off, layout ends after the first line is filled, and any
                        // later text and runs are dropped.
                        if (!this.multiLine)
                        {
                            stopped = true;
                            break;
                        }
                        // Go to next line.
                        x = 0;
                        y += line.Height;
                        line = new TextLine();
                        lines.Add(line);
                        stringIndex++;
                        break;
                    }
                    // Fitted correct
                    if (lineHeight > line.Height)
                    {
                        line.Height = lineHeight;
                    }
                    // Places the fitted prefix and, unless MultiLine is off, opens the next line
                    // for the remainder.
                    line.AddSegment(x, tmpText.Substring(0, fitted), drun);

                    if (!this.multiLine)
                    {
                        stopped = true;
                        break;
                    }

                    // Go to next line.
                    x = 0;
                    y += line.Height;
                    line = new TextLine();
                    lines.Add(line);
                    stringIndex++;
                    // The new line starts a paragraph when the piece just placed ended with CR or
                    // LF.
                    if (fitted != 0)
                    {
                        char cc = tmpText[fitted - 1];
                        if (cc == '\n' || cc == '\r')
                        {
                            line.StartsParagraph = true;
                        }
                    }
                    tmpText = tmpText.Substring(fitted);
                    // Stops when nothing, or only a lone LF, remains of this run.
                    if (tmpText.Length == 0 || (tmpText.Length == 1 && tmpText[0] == '\n'))
                    {
                        break;
                    }
                }
            }

            // The total height is the sum of line heights including the last, still-open line; the
            // width is the widest measured piece converted back to inches.
            y += line.Height;
            size.Height = y;

            size.Width = maxWidth / (useDocumentUnits ? multF : cache.DpiX);
        }

        private bool IsFirstLineSymbol(char ch)
        {
            switch (ch)
            {
                case '$':
                case '(':
                case '[':
                case '\\':
                case '{':
                case '¢':
                case '腥':
                case '腧':
                case '腩':
                case '腫':
                case '腭':
                case '腯':
                case '腱':
                case '腳':
                case '腵':
                case '腷':
                case '腹':
                case '膏':
                case '膐':
                case '膒':
                    return false;
            }
            return true;
        }

        private bool IsLastLineSymbol(char ch)
        {
            switch (ch)
            {
                case '!':
                case '%':
                case ')':
                case ',':
                case '.':
                case '?':
                case ']':
                case '}':
                case '¡':
                case '£':
                case '¤':
                case '¥':
                case '§':
                case '¨':
                case '©':
                case 'ª':
                case '«':
                case '¬':
                case '\u00AD':
                case '®':
                case '¯':
                case '°':
                case 'Þ':
                case 'ß':
                case '腁':
                case '腂':
                case '腃':
                case '腄':
                case '腅':
                case '腆':
                case '腇':
                case '腈':
                case '腉':
                case '腊':
                case '腋':
                case '腒':
                case '腓':
                case '腔':
                case '腕':
                case '腘':
                case '腛':
                case '腦':
                case '腨':
                case '腪':
                case '腬':
                case '腮':
                case '腰':
                case '腲':
                case '腴':
                case '腶':
                case '腸':
                case '腺':
                case '膋':
                case '膌':
                case '膍':
                case '膎':
                case '膑':
                case '膓':
                case '臱':
                case '芟':
                case '芡':
                case '芣':
                case '芥':
                case '芧':
                case '苁':
                case '苡':
                case '苣':
                case '若':
                case '苬':
                case '荀':
                case '荂':
                case '荄':
                case '荆':
                case '荈':
                case '荢':
                case '莃':
                case '莅':
                case '莇':
                case '莎':
                case '莕':
                case '莖':
                    return false;
            }
            return true;
        }

        private bool IsLinebreakCharHelper(char ch)
        {
            switch (ch)
            {
                case ',':
                case '.':
                case '¡':
                case '¤':
                case '腁':
                case '腂':
                case '腃':
                case '腄':
                    return true;
            }
            return false;
        }

        // avoid counting characters to fit after space in words 
        int LineBreakBackOff(string text, int charsFit)
        {
            for (int i = charsFit; i > 0; i--)
            {
                char ch = text[i];
                if (Char.IsWhiteSpace(ch))
                {
                    while (i > 0)
                    {
                        i--;
                        ch = text[i];
                        if (!Char.IsWhiteSpace(ch))
                        {
                            break;
                        }
                    }
                    return i;
                }
                if (i != 0 && Char.IsSeparator(text[i - 1]))
                {
                    while (i < text.Length && Char.IsWhiteSpace(text[i]))
                    {
                        i++;
                    }
                    return i;
                }

                if (IsFirstLineSymbol(ch) && i != 0)
                {
                    char prevCh = text[i - 1];
                    bool prevIsWordChar = (prevCh >= 'A' && prevCh < 352) || (prevCh >= '\'' && prevCh <= '9');
                    bool isWordChar = (ch >= 'A' && ch < 352) || (ch >= '\'' && ch <= '9');
                    if (!prevIsWordChar || !isWordChar)
                    {
                        if (IsLastLineSymbol(prevCh))
                        {
                            return i;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Rotates the corners (width, 0), (0, height) and (width, height) about the (0, 0) corner
        /// by angle degrees. It returns the leftmost x and topmost y, each including the origin,
        /// and the extents dx and dy. For width 2, height 1 at 90 degrees the corners move to (0,
        /// 2), (-1, 0) and (-1, 2), giving leftMostX -1, dx 1, topMostY 0 and dy 2.
        /// </summary>
        private void GetLeftLowestBoundsXY(float width, float height, float angle, ref float leftMostX, ref float topMostY, ref float dx, ref float dy)
        {
            PointF p = new PointF();
            PointF p1 = new PointF();
            PointF p2 = new PointF();
            PointF np = new PointF(), np1 = new PointF(), np2 = new PointF();

            p.X = width;
            p.Y = 0;
            p1.X = 0;
            p1.Y = height;
            p2.X = width;
            p2.Y = height;
            double w = Math.Cos(angle * Math.PI / 180);
            double sn = Math.Sin(angle * Math.PI / 180);

            //calculate rotation transformation
            np.X = (float)(p.X * w - p.Y * sn);
            np.Y = (float)(p.X * sn + p.Y * w);
            np1.X = (float)(p1.X * w - p1.Y * sn);
            np1.Y = (float)(p1.X * sn + p1.Y * w);
            np2.X = (float)(p2.X * w - p2.Y * sn);
            np2.Y = (float)(p2.X * sn + p2.Y * w);

            //find the leftmost of the rotated points
            leftMostX = Math.Min(0, Math.Min(np.X, Math.Min(np1.X, np2.X)));
            // The origin takes part in both the minimum and the maximum, so the extents always
            // span the unrotated corner too.
            dx = Math.Max(0, Math.Max(np.X, Math.Max(np1.X, np2.X))) - leftMostX;

            //find the topmost among them
            topMostY = Math.Min(0, Math.Min(np.Y, Math.Min(np1.Y, np2.Y)));
            dy = Math.Max(0, Math.Max(np.Y, Math.Max(np1.Y, np2.Y))) - topMostY;
        }
    }
}

/*
 * Holds a multi-line text block with its box in inches and draws it through a shared TextPainter,
 * joining arrays of lines into one newline-separated string. An optional fallback string, joined
 * the same way, replaces the main text only when writing the layout used below file version 3.
 * Read and Write handle two layouts: below version 3, twips coordinates with either one terminated
 * string or a count of length-prefixed lines; from version 3, floats plus a length-prefixed
 * string. Items read from the older layout set a flag that makes their first Render measure the
 * text and grow the stored height. Search uses orgText, while Render highlights the run given by
 * nMatchStart and nMatchEnd.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Text;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents a single line label of the report.
	/// </summary>
	public class DrawText2 : CanvasItem
	{
		/// <summary>
		/// Left, top, width and height in inches; Write converts them to twips for files below
		/// version 3.
		/// </summary>
		private float x;
		private float y;
		private float m_iWidth;
		private float m_iHeight;
		/// <summary>
		/// Line count from the old layout; Write overwrites it, storing 0 for a single line.
		/// </summary>
		private short nLines;
		private short m_iStrLen;
		private string text;
		/// <summary>
		/// Copy of the text as set by the constructor or Read; SearchInit searches this string.
		/// </summary>
		private string orgText;
		/// <summary>
		/// Set by Read for old-layout items so that the first Render grows m_iHeight to the
		/// measured text height; it is cleared after that one pass.
		/// </summary>
		private bool doTransformMatrix = false;
		/// <summary>
		/// Null unless fallback lines were passed; when set, the old-layout Write saves it instead
		/// of the main text.
		/// </summary>
		private string fallbackText = null;

		private DrawText2() : base( CanvasType.DrawText2 ) {}
        
        internal DrawText2(string[] textArray, float left, float top, float width, float height, string[] textArrayFallback) : base(CanvasType.DrawText2)
		{
            // Null elements are skipped, and each element except the last is followed by a newline
            // unless it ends with a tab, so {"a", "b\t", "c"} becomes "a\nb\tc". A null array
            // leaves the text empty.
            StringBuilder sb = new StringBuilder();

            if (textArray != null)
            {
                int nTextArrayLength = textArray.Length;
                for (int nTextArray = 0; nTextArray < nTextArrayLength; nTextArray++)
                {
                    string textTemp = textArray[nTextArray];
                    if (textTemp != null)
                    {
                        if (nTextArray != nTextArrayLength -1)
                        {
                            sb.Append(textTemp);
                            if (!textTemp.EndsWith("\t"))
                            {
                                sb.Append("\n");
                            }
                        }
                        else
                        {
                            sb.Append(textTemp);
                        }
                    }
                }
            }
            this.text = sb.ToString();
			this.orgText = this.text;
			x = left;
			y = top;
			m_iWidth = width;
			m_iHeight = height;

            if (textArrayFallback != null)
            {
                // Fallback lines are always separated by a newline, whether or not they end with a
                // tab.
                sb = new StringBuilder();
                int nTextArrayLength = textArrayFallback.Length;
                for (int nTextArray = 0; nTextArray < nTextArrayLength; nTextArray++)
                {
                    if (nTextArray != nTextArrayLength - 1)
                    {
                        sb.Append(textArrayFallback[nTextArray]);
                        sb.Append("\n");
                    }
                    else
                    {
                        sb.Append(textArrayFallback[nTextArray]);
                    }
                }
                fallbackText = sb.ToString();
            }
        }

        internal DrawText2(string[] textArray, float left, float top, float width, float height) : this(textArray, left, top, width, height, (string[])null) { }

        public override CanvasItem Clone()
		{
            // The joined text is passed as a single-element array, which the constructor appends
            // unchanged, so the copy keeps the same text and fallback.
            if (this.fallbackText != null)
            {
                return new DrawText2(new string[] { text }, x, y, m_iWidth, m_iHeight, new string[] { fallbackText }); ;
            }
            else
            {
                return new DrawText2(new string[] { text }, x, y, m_iWidth, m_iHeight);
            }
		}

		/// <summary>
		///  Releases the unmanaged resources used by the CanvasItem and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>True</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Clears only text, not orgText or fallbackText, and only when disposing and
				// m_bOwner is false.
				if(!m_bOwner)
				{
					if(this.text != null)
					{
						text = null;
					}
				}
				base.Dispose (disposing);
			}
		}

		/// <summary>
		/// Converts the value of this instance to its equivalent string representation.
		/// </summary>
		/// <returns>String that represents the value of this object.</returns>
		public override string ToString()
		{
			return string.Format("DrawText2 Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000} Text: {4}", this.x, this.y, this.m_iWidth, this.m_iHeight, this.text);
		}

        internal static DrawText2 CreateRead(BinaryReader reader, short fileVersion)
		{
            DrawText2 ret = new DrawText2();
			ret.Read(reader, fileVersion);
            return ret;
		}

		internal override void Read(BinaryReader reader, short fileVersion)
        {
            // Old layout: a discarded short, the box as four 32-bit twips values, a line count and
            // a total length, then the text and one trailing character.
            if (fileVersion < 3)
            {
                reader.ReadInt16();
                this.x = UnitConverter.TwipsToInchesX(reader.ReadInt32());
                this.y = UnitConverter.TwipsToInchesY(reader.ReadInt32());
                this.m_iWidth = UnitConverter.TwipsToInchesX(reader.ReadInt32());
                this.m_iHeight = UnitConverter.TwipsToInchesY(reader.ReadInt32());
                doTransformMatrix = true;
                this.nLines = reader.ReadInt16();
                this.m_iStrLen = reader.ReadInt16();
                // A line count of 0 means a single string of length minus one characters; "abc" is
                // stored with length 4.
                if (this.nLines == 0)
                {
                    char[] temp = new char[m_iStrLen - 1];
                    reader.ReadChars(m_iStrLen - 1).CopyTo(temp, 0);
                    this.text = new String(temp);
                }
                else
                {
                    // read first element
                    StringBuilder sb = new StringBuilder();
                    // Otherwise each line carries its own short length, and the lines are joined
                    // with newlines; the total length read above is not used in this branch.
                    for (int i = 0; i < nLines; i++)
                    {
                        short justifylen = reader.ReadInt16();
                        char[] itemTemp = new char[justifylen];
                        reader.ReadChars(justifylen).CopyTo(itemTemp, 0);
                        if (i == 0)
                        {
                            sb.AppendFormat("{0}", new string(itemTemp)); //用AppendFormat方法代替+操作符提高执行效率
                        }
                        else
                        {
                            sb.AppendFormat("\n{0}", new string(itemTemp));
                        }
                    }
                    text = sb.ToString();
                }
                reader.ReadChar();
            }
            else
            {

                x = reader.ReadSingle();
                y = reader.ReadSingle();
                m_iWidth = reader.ReadSingle();
                m_iHeight = reader.ReadSingle();
                text = reader.ReadString();
            }
            // orgText is resynced after either layout so that search sees the loaded text.
            this.orgText = this.text;
        }
		internal override void Write(BinaryWriter writer, short fileVersion)
        {
            base.Write (writer, fileVersion);

            if (fileVersion < 3)
            {
                // The old layout stores no angle, so Write looks back through the page's items
                // from this one for a TextAngle. The search stops at a control, section or
                // evaluation boundary, or past the first item, and the TextAngle's negated Angle
                // becomes iAngle.
                int iAngle = 0;
                int index = 0;

                if (Page != null && Page.CanvasItems != null)
                {
                    index = Page.CanvasItems.IndexOf(this);

                    CanvasItem obj = Page.CanvasItems[index] as CanvasItem;
                    while (!(obj is ControlInfo || obj is ControlInfoEnd || obj is SectionInfo || obj is SectionInfoEnd || obj is EvaluationStart ||
                        obj is EvaluationEnd))
                    {
                        if (obj is TextAngle)
                        {
                            iAngle = -(obj as TextAngle).Angle;
                            break;
                        }
                        else
                        {
                            index -= 1;
                            if (index < 0)
                            {
                                break;
                            }
                            obj = Page.CanvasItems[index] as CanvasItem;
                        }
                    }
                }

                short d = 0;
                writer.Write( d );
                writer.Write( UnitConverter.ToTwipsX( x ) );
                writer.Write( UnitConverter.ToTwipsY( y ) );
                writer.Write( UnitConverter.ToTwipsX( m_iWidth ) );
                writer.Write( UnitConverter.ToTwipsY( m_iHeight ) );
                string[] textArray = null;

                // The fallback text, when present, replaces the main text in the old layout.
                if (fallbackText == null)
                {
                    textArray = text.Split('\n');   
                }
                else
                {
                    textArray = fallbackText.Split('\n');
                }

                // With a nonzero angle, all lines are concatenated with no separator and written
                // as one line, so "ab\ncd" becomes "abcd".
                if (iAngle != 0)
                {
                    string itemText = "" ;
                    for (int i = 0; i < textArray.Length; i++)
                    {
                        itemText += textArray[i].ToString();
                    }

                    textArray = new string[] { itemText };
                }

                nLines = (short)(textArray.Length);
                // A single line is written with count 0 and its length plus one, the form Read's
                // zero-count branch reads back.
                if (1 == nLines)
                {
                    nLines-=1;
                    writer.Write( nLines );
                    writer.Write( (short) (textArray[0].Length + 1) );
                    writer.Write( textArray[0].ToCharArray() );
                }
                else
                {
                    writer.Write( nLines );
                    int iContent = 0;
                    // TrimEnd with an empty array trims trailing white space, so both the total
                    // and each line's length prefix use trimmed lengths. For lines "ab " and "cde"
                    // the count is 2 and the total is 2 + 3 + 3 = 8.
                    for (int i = 0; i < nLines; i++)
                    {
                        string strContent = textArray[i].TrimEnd(new char[] {});
                        iContent += (short)(strContent.Length);
                    }
                        
                    iContent += (short) (nLines+1);
                    m_iStrLen = (short)(iContent);
                    writer.Write( m_iStrLen );
                    for (int i = 0; i < nLines; i++)
                    {
                        string strContent = textArray[i].TrimEnd(new char[] {});
                        writer.Write((short)strContent.Length);
                        writer.Write(strContent.ToCharArray());
                    }
                }
                // The closing zero short follows the text in both the single-line and multi-line
                // forms.
                writer.Write( d );

            } else {
                
                // From version 3 the box is stored as inch floats and only the main text is
                // written; the fallback is ignored.
                writer.Write(x);
                writer.Write(y);
                writer.Write(m_iWidth);
                writer.Write(m_iHeight);
                writer.Write(text);
            }
        }
        /// <summary>
        /// 重载基类的方法，用于计算文本查找的结果
        /// </summary>
        public override float PageOffset()
		{
			// The top edge serves as this item's page position for search.
			return y;
        }

        internal override bool IsTextSearchable
        {
            get { return true; }
        }
        //这里初始化变量 
        internal override void SearchInit(bool reverse)
        {
            // Search scans orgText, starting at 0 going forward or at the last index going
            // backward, which is -1 for empty text.
            strSearchText = orgText;
            if (!reverse)
            {
                nSearchPos = 0;
            }
            else//如果是反向查找,设置初始查找位置
            {
                nSearchPos = orgText.Length - 1;
            }
        }

		internal override void Render(RenderContext context)
		{
			// An OverflowException anywhere in measuring or drawing abandons this item.
			try
			{
                Color fg = context.ForeColor;
                Color bg = context.BackColor;
                // Search-result colors require both a page collection and user preferences;
                // otherwise the context colors are used for the match run too.
                if (this.Page.Pages != null && this.Page.Pages.Document.UserPreferences != null)
                {
                    fg = this.Page.Pages.Document.UserPreferences.SearchResultsForeColor;
                    bg = this.Page.Pages.Document.UserPreferences.SearchResultsBackColor;
                }

                // Null or empty text draws nothing and also skips the height-growing pass below,
                // so the flag stays set.
                if (null == this.text || 0 == this.text.Length)

                {
                    return;
                }
                // Runs once for old-layout items: measuring at the stored width with context.Font
                // raises m_iHeight, so Bounds and later renders use the taller box. A box 0.2
                // inches high whose text measures 0.5 inches becomes 0.5 inches high.
                if (this.doTransformMatrix)
                {
                    this.doTransformMatrix = false;
                    if (textPainter == null)
                        textPainter = new TextPainter();

                    // The painter is locked while its properties and runs are set, so other code
                    // that locks the same painter cannot interleave with this pass.
                    lock (textPainter)
                    {
                        textPainter.angle = (float) context.TextAngle;
                        textPainter.wordWrap = context.state.wordWrap;
                        textPainter.align = context.state.textAlign;
                        textPainter.valign = context.state.verticalAlign;
                        textPainter.Text = this.text;
                        textPainter.vertical = context.state.vertical;
                        textPainter.EnableVerticalFlow = context.state.verticalFlow;
                        textPainter.appendText(0, this.text.Length, context.Font, context.ForeColor);
                        SizeF size = textPainter.Measure(context.surface, m_iWidth);
                        m_iHeight = Math.Max(size.Height, m_iHeight);
                        textPainter.Reset();
                    }
                }
				drawBounds.X = context.origin.X + x; // use page coordinates
				drawBounds.Y = context.origin.Y + y; // use page coordinates
				drawBounds.Width = m_iWidth;
				drawBounds.Height = m_iHeight;

                if (textPainter == null)
                    textPainter = new TextPainter();

                lock (textPainter)
                {
                    textPainter.isPrinting = context.Printing;
                    textPainter.angle = context.TextAngle;                 
                    textPainter.wordWrap = context.state.wordWrap;
                    // Unlike the measuring pass, this pass also applies line spacing and
                    // direction, and draws with context.state.font rather than context.Font.
                    textPainter.lineSpacing = context.state.lineSpacing;
                    textPainter.Text = this.text;
                    textPainter.align = context.state.textAlign;
                    textPainter.valign = context.state.verticalAlign;
                    textPainter.rtl = context.state.rightToLeft;
                    textPainter.vertical = context.state.vertical;
                    textPainter.EnableVerticalFlow = context.state.verticalFlow;
                
                    // search
                    if (-1 != this.nMatchStart)
                    {
                        // nMatchEnd is used as the match length, as the last branch shows. For
                        // "hello" with start 3 and length 2, the match ends at the text's end and
                        // takes the middle branch, drawing "hel" plain and "lo" highlighted.
                        textPainter.search = true;
                        if (0 == this.nMatchStart)
                        {
                            textPainter.appendText(0, this.nMatchEnd, context.state.font, fg, bg);
                            textPainter.appendText(this.nMatchEnd, text.Length, context.state.font,context.ForeColor);
                        }
                        else if (this.nMatchStart + this.nMatchEnd == text.Length)
                        {
                            textPainter.appendText(0, text.Length - this.nMatchEnd, context.state.font, context.ForeColor);
                            textPainter.appendText(this.nMatchStart, text.Length, context.state.font,fg,bg);
                        }
                        else
                        {
                            textPainter.appendText(0, this.nMatchStart, context.state.font, context.ForeColor);
                            textPainter.appendText(this.nMatchStart, this.nMatchStart + this.nMatchEnd, context.state.font,fg,bg);
                            textPainter.appendText(this.nMatchStart + this.nMatchEnd, text.Length, context.state.font,context.ForeColor);
                        }
                    }
                    else
                    {
                        textPainter.appendText(0, text.Length, context.state.font,context.ForeColor);
                    }
                    textPainter.measureOnly = false;
                    textPainter.Render(context.surface, drawBounds);
                    textPainter.Reset();
                }
			}
			catch(System.OverflowException /* e */)
			{
				// expected - do nothing
			}
        }
        internal override void Offset(float x, float y)
        {
            // Only the position moves; a height grown by Render is kept.
            this.x += x;
            this.y += y;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public string Text
        {
            get { return text; }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public RectangleF Bounds
        {
            get
            {
                // Returns the stored box, whose height may have been raised by the first Render of
                // an old-layout item.
                RectangleF bounds = RectangleF.Empty;
                bounds.X = x;
                bounds.Y = y;
                bounds.Width = m_iWidth;
                bounds.Height = m_iHeight;
                return bounds;
            }
        }
    }
}

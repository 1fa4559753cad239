/*
 * Holds one positioned text segment and its box in inches, and draws it through a shared
 * TextPainter using the alignment, wrapping, direction and font from the render context's current
 * state. Instances come from the internal constructor, from Clone, or from CreateRead, which fills
 * them by Read. Read handles two layouts: below file version 3, a twips-based record; from version
 * 3, floats plus a string. Write first calls the base writer and then emits the layout Read
 * expects for the given version. Search code calls SearchInit to seed the search text and starting
 * position, and Render later splits the text into plain and highlighted runs using nMatchStart and
 * nMatchEnd.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents a single text segment in ActiveReports based on the DrawText command.
	/// </summary>
	public class DrawText : CanvasItem
	{
		/// <summary>
		/// 绘制文本内容的左边界线
		/// </summary>
		private float x;
		/// <summary>
		/// 绘制文本内容的上边界线
		/// </summary>
		private float y;
		/// <summary>
		/// 绘制文本内容的宽度
		/// </summary>
		private float m_iWidth;
		/// <summary>
		/// 绘制文本内容的高度
		/// </summary>
		private float m_iHeight;
		/// <summary>
		/// 绘制的文本长度,用来保存strText的长度
		/// </summary>
		private short m_iStrLen;
		/// <summary>
		/// 绘制的文本
		/// </summary>
		private string strText;
		/// <summary>
		/// Parameterless form used by CreateRead, which then fills every field through Read.
		/// </summary>
		private DrawText() : base( CanvasType.DrawText ) {}
		/// <summary>
		/// Coordinates and size are in inches; Write converts them to twips only for files below
		/// version 3.
		/// </summary>
		internal DrawText(string text, float left, float top, float width, float height) : base(CanvasType.DrawText)
		{
			strText = text;
			x = left;
			y = top;
			m_iWidth = width;
			m_iHeight = height;
		}
        /// <summary>
        /// 具有大小和下界的 Left 和 Top 属性的隐藏属性
        /// left + width , top + height
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public RectangleF Bounds
		{
			// Built from the stored size, not from the wider box Render may draw into when the
			// measured text is larger.
			get{return  RectangleF.FromLTRB(x, y, x + m_iWidth, y + m_iHeight);}
		}
		/// <summary>
		/// Returns a clone of itself.
		/// </summary>
		/// <returns>A clone of this object.</returns>
		public override CanvasItem Clone()
		{
			return new DrawText(strText, x, y, m_iWidth, m_iHeight);
		}
		/// <summary>
		///  Releases the unmanaged resources used by the CanvasItem and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>True</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the disposing path does anything: the text reference is dropped when m_bOwner
			// is false, and base.Dispose is reached only from this branch.
			if(disposing)
			{
				if(!m_bOwner)
				{
					if(this.strText != null)
					{
						strText = null;
					}
				}
				base.Dispose (disposing);
			}
		}
		/// <summary>
		/// 重载基类的ToString()方法，使之符合本类及继承类的设计
		/// </summary>
		/// <returns>String that represents the value of this object.</returns>
		public override string ToString()
		{
			return string.Format("DrawText Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000} Text: {4}",x, y, m_iWidth, m_iHeight, strText);
		}

		///<exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static DrawText CreateRead(BinaryReader reader, short fileVersion)
		{
			DrawText ret = new DrawText();
			// Read picks the layout from fileVersion, so the reader must already be positioned at
			// this item's data.
			ret.Read(reader, fileVersion);
			return ret;
		}

        internal override void Read(BinaryReader reader, short fileVersion)
        {
            // Below version 3 the layout is a discarded short, then left, top, width and height as
            // 32-bit twips, a length that counts one terminator, another discarded short, the
            // characters, and one trailing character. For "abc" the stored length is 4, three
            // characters are read and the terminator is skipped; a stored length below 1 makes a
            // negative array size and throws.
            if (fileVersion < 3)
            {
                reader.ReadInt16();
                x = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
                y = UnitConverter.TwipsToInchesY( reader.ReadInt32() );
                m_iWidth = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
                m_iHeight = UnitConverter.TwipsToInchesY( reader.ReadInt32() );
                m_iStrLen = reader.ReadInt16();
                reader.ReadInt16();

                var temp = new char[m_iStrLen-1];
                reader.ReadChars(m_iStrLen-1).CopyTo(temp, 0);
                strText = new String(temp);
                reader.ReadChar();
            }
            else
            {

                // From version 3 the box is stored directly in inches as floats, and the text as a
                // BinaryWriter length-prefixed string.
                x = reader.ReadSingle();
                y = reader.ReadSingle();
                m_iWidth = reader.ReadSingle();
                m_iHeight = reader.ReadSingle();
                strText = reader.ReadString();
            }
        }
		internal override void Write(BinaryWriter writer, short fileVersion)
        {
            // The base writer runs first, so this item's own fields follow whatever CanvasItem
            // writes for it.
            base.Write (writer, fileVersion);

            if (fileVersion < 3)
            {
                // The zero short fills the two slots Read discards, and the same short is written
                // again after the characters.
                short d = 0;
                writer.Write( d );
                writer.Write( UnitConverter.ToTwipsX( x ) );
                writer.Write( UnitConverter.ToTwipsY( y ) );
                writer.Write( UnitConverter.ToTwipsX( m_iWidth ) );
                writer.Write( UnitConverter.ToTwipsY( m_iHeight ));
                // The length counts one slot past the text, matching Read, which takes the length
                // minus one characters.
                short strLen = (short) (strText.Length + 1);
                writer.Write( strLen );
                writer.Write( d );
                writer.Write( strText.ToCharArray() );
                writer.Write( d );
            } else {
                writer.Write(x);
                writer.Write(y);
                writer.Write(m_iWidth);
                writer.Write(m_iHeight);
                writer.Write(strText);
            }
        }

        /// <summary>
        /// 重载基类的方法，用于计算文本查找的结果
        /// </summary>
        public override float PageOffset()
		{
			// The top edge is what search uses as this item's position on the page.
			return y;
		}
		/// <summary>
		/// 重载CanvasItem中的IsTextSearchable，判断是否执行文本查找
		/// </summary>
        internal override bool IsTextSearchable
		{
			get{return true;}
		}
		/// <summary>
		/// 重载基类的方法，用于偏移page
		/// </summary>
        internal override void Offset(float x, float y)
		{
			// Shifts only the position; width and height stay as stored.
			this.x+=x;
			this.y+=y;
		}
		/// <summary>
		/// 对查找变量初始化
		/// </summary>
		internal override void SearchInit(bool reverse)
		{
			// Search starts at index 0 going forward or at the last index going backward; for
			// empty text the backward start is -1.
			strSearchText = strText;
			if(!reverse)
			{
				nSearchPos = 0;
			}
			else//如果是反向查找,设置初始查找位置
			{
				nSearchPos = strText.Length-1;
			}
		}

		internal override void Render(RenderContext context)
		{
			// An OverflowException while measuring or drawing abandons drawing of this item.
			try
			{
                // The match run uses the user's search-result colors when the page belongs to a
                // page collection, and the context's fore and back colors otherwise. Unmatched
                // runs always use the context fore color.
                Color fg = context.ForeColor;
                Color bg = context.BackColor;
                if (this.Page.Pages != null)
                {
                    fg = this.Page.Pages.Document.UserPreferences.SearchResultsForeColor;
                    bg = this.Page.Pages.Document.UserPreferences.SearchResultsBackColor;
                }

				drawBounds.X = context.origin.X + x; // use page coordinates
				drawBounds.Y = context.origin.Y + y; // use page coordinates
				drawBounds.Width = m_iWidth;
				drawBounds.Height = m_iHeight;

				// The measured size is divided by the DPI so it can be compared with the
				// inch-based box, and the box only ever grows. For example, 300 by 20 measured at
				// 96 DPI is 3.125 by about 0.208 inches, so a stored width of 2 becomes 3.125.
				SizeF sf = context.Graphics.MeasureString(strText, context.state.font);
				drawBounds.Width = Math.Max( drawBounds.Width, sf.Width / context.Graphics.DpiX );
				drawBounds.Height = Math.Max( drawBounds.Height, sf.Height / context.Graphics.DpiY );

				TextAlignment align = context.state.textAlign;
				// Right alignment keeps the stored right edge fixed: with x 1, width 2 and a drawn
				// width of 3.125, the box starts at origin plus -0.125.
				if (align == TextAlignment.Right )
				{
					drawBounds.X = context.origin.X + x + m_iWidth - drawBounds.Width;
				}

                // The painter is created once per item and reset after drawing, so runs appended
                // here do not carry over into the next Render.
                if (textPainter == null)
                    textPainter = new TextPainter();

                textPainter.isPrinting = context.Printing;
                textPainter.Text = this.strText;
                textPainter.angle = (float) context.TextAngle;
                textPainter.wordWrap = context.state.wordWrap;
                textPainter.align = context.state.textAlign;
                textPainter.valign = context.state.verticalAlign;
                textPainter.rtl = context.state.rightToLeft;
                textPainter.vertical = context.state.vertical;
                textPainter.EnableVerticalFlow = context.state.verticalFlow;

                // search
                if (-1 != this.nMatchStart)
                {
                    // nMatchEnd acts as the match length, since the last branch ends the highlight
                    // at nMatchStart plus nMatchEnd. For "hello" with start 1 and length 2, the
                    // runs are "h", "el" highlighted, and "lo".
                    textPainter.search = true;
                    if (0 == this.nMatchStart)
                    {
                        textPainter.appendText(0, this.nMatchEnd, context.state.font, fg, bg);
                        textPainter.appendText(this.nMatchEnd, strText.Length, context.state.font, context.ForeColor);
                    }
                    else if (this.nMatchStart + this.nMatchEnd == strText.Length)
                    {
                        textPainter.appendText(0, strText.Length - this.nMatchEnd, context.state.font, context.ForeColor);
                        // The match starts at nMatchStart, which equals strText.Length minus nMatchEnd
                        // in this branch.
                        textPainter.appendText(this.nMatchStart, strText.Length, context.state.font, fg, bg);
                    }
                    else
                    {
                        textPainter.appendText(0, this.nMatchStart, context.state.font, context.ForeColor);
                        textPainter.appendText(this.nMatchStart, this.nMatchStart + this.nMatchEnd, context.state.font, fg, bg);
                        textPainter.appendText(this.nMatchStart + this.nMatchEnd, strText.Length, context.state.font, context.ForeColor);
                    }
                }
                else
                {
                    textPainter.appendText(0, strText.Length, context.state.font, context.ForeColor);
                }
                
                textPainter.Render(context.surface, drawBounds);
                textPainter.Reset();               
			}
			catch(System.OverflowException /* e */)
			{
				// expected - do nothing
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public string Text
		{
			// Can return null once Dispose has cleared the text.
			get { return strText; }
		}
	}
}

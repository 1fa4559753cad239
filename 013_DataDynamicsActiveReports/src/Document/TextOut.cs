using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents a single text segment in ActiveReports based on the TextOut command.
	/// </summary>
	public class TextOut : CanvasItem
	{
		/// <summary>
		/// Positions are in inches in memory; the legacy format stores them as integer twips and
		/// converts on read and write.
		/// </summary>
		private float x;
		private float y;
		private short m_iStrLen;
		private string text;

		private TextOut() : base( CanvasType.TextOut ) {}
		internal TextOut(string strText, float left, float top) : base(CanvasType.TextOut)
		{
			this.x = left;
			this.y = top;
			this.text = strText;
		}

		/// <summary>
		/// Clones the Canvas Item.
		/// </summary>
		/// <returns>An exact copy of this CanvasItem.</returns>
		public override CanvasItem Clone()
		{
			return new TextOut( this.text, this.x, this.y );
		}

		/// <summary>
		///  Releases the unmanaged resources used by the CanvasItem and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>True</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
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
			return string.Format( "TextOut X: {0:0.0000} Y: {1:0.0000} Text: {2}", this.x, this.y, this.text );
		}

		///<exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static TextOut CreateRead(BinaryReader reader, short fileVersion)
		{
			TextOut ret = new TextOut();
			ret.Read(reader, fileVersion);
			return ret;
		}

		internal override void Read(BinaryReader reader, short fileVersion)
		{
			if (fileVersion < 3)
			{
				// Legacy record header field; its value is not used, but it must be consumed to
				// keep the stream aligned.
				reader.ReadInt16();

				x = UnitConverter.TwipsToInchesX(reader.ReadInt32());
				y = UnitConverter.TwipsToInchesY(reader.ReadInt32());
				// Legacy length counts a trailing terminator character, so only length minus one
				// characters are text. A stored length of zero or less makes the array size
				// negative and throws.
				m_iStrLen = reader.ReadInt16();
				reader.ReadInt16();

				var temp = new char[m_iStrLen-1];
				reader.ReadChars(m_iStrLen-1).CopyTo(temp, 0);
				text = new String(temp);
				// Consumes the terminator so the next command starts at the right offset.
				reader.ReadChar();
			}
			else
			{
				x = reader.ReadSingle();
				y = reader.ReadSingle();
				// Current format uses the length-prefixed string of BinaryWriter.Write(string), so
				// no terminator is stored.
				text = reader.ReadString();
			}
		}
        
        internal override void Write(BinaryWriter writer, short fileVersion)
        {
            base.Write (writer, fileVersion);

            if (fileVersion < 3)
            {
                short d = 0;
                writer.Write( d );
                writer.Write( UnitConverter.ToTwipsX( x ) );
                writer.Write( UnitConverter.ToTwipsY( y ) );
                // The stored length counts a trailing terminator character, matching Read; "abc"
                // is written as length 4, three characters and the terminator.
                short strLen = (short) (text.Length + 1);
                writer.Write( strLen );
                writer.Write( d );
                // Text is assumed non-null here; a null text throws before anything else is
                // written.
                writer.Write( text.ToCharArray() );
                writer.Write( '\0' );
            } else {
                writer.Write(x);
                writer.Write(y);
                writer.Write(text);
            }
        }
        public override float PageOffset()
        {
            return x;
        }

        internal override bool IsTextSearchable
        {
            get{return true;}
        }
        //这里初始化变量 
        internal override void SearchInit(bool reverse)
        {
            strSearchText = text;
            if(!reverse)
            {
                nSearchPos = 0;
            }
            else//如果是反向查找,设置初始查找位置
            {
                // Reverse search starts at the last character; for empty text this is -1.
                nSearchPos = text.Length-1;
            }
        }

		/// <summary>
		/// Text is drawn at a point, so the box is made effectively unbounded and clipping comes
		/// only from the current clip region.
		/// </summary>
		internal override void Render(RenderContext context)
		{
			try
			{
				drawBounds.X = context.origin.X + x; // use page coordinates
				drawBounds.Y = context.origin.Y + y; // use page coordinates
				drawBounds.Width = 10000; 
				drawBounds.Height = 10000;

                if (textPainter == null)
                    textPainter = new TextPainter();

                textPainter.Text = text;
                textPainter.isPrinting = context.Printing;
                textPainter.angle = context.TextAngle;
                textPainter.wordWrap = context.state.wordWrap;
                textPainter.align = context.state.textAlign;
                textPainter.valign = context.state.verticalAlign;
                textPainter.rtl = context.state.rightToLeft;

                // search
                if (-1 != this.nMatchStart)
                {
                    // The match is split into runs so only the found characters get the highlight
                    // colour.
                    textPainter.search = true;
                    if (0 == this.nMatchStart)
                    {
                        textPainter.appendText(0, this.nMatchEnd, context.state.font, ControlPaint.LightLight(context.ForeColor));
                        textPainter.appendText(this.nMatchEnd, text.Length, context.state.font, context.ForeColor);
                    }
                    else if (this.nMatchStart + this.nMatchEnd == text.Length)
                    {
                        // For a match that ends the text, the plain run stops where the match
                        // begins; nMatchStart equals text.Length minus nMatchEnd here.
                        textPainter.appendText(0, text.Length - this.nMatchEnd, context.state.font, context.ForeColor);
                        textPainter.appendText(this.nMatchStart, text.Length, context.state.font, ControlPaint.LightLight(context.ForeColor));
                    }
                    else
                    {
                        textPainter.appendText(0, this.nMatchStart, context.state.font, context.ForeColor);
                        textPainter.appendText(this.nMatchStart, this.nMatchStart + this.nMatchEnd, context.state.font, ControlPaint.LightLight(context.ForeColor));
                        textPainter.appendText(this.nMatchStart + this.nMatchEnd, text.Length, context.state.font, context.ForeColor);
                    }
                }
                else
                {
                    textPainter.appendText(0, text.Length, context.state.font, context.ForeColor);
                }

                textPainter.Render(context.surface, drawBounds);
                // Reset clears the appended runs so the shared painter starts empty for the next
                // item.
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
			get { return text; }
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public PointF Location
		{
			get { return new PointF(x, y); }
		}
	}
}

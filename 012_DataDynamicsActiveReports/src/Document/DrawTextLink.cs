namespace DataDynamics.ActiveReports.Document
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Text;

	/// <summary>
	/// Describes the location and size of a text box with an associated
	/// link to display in the viewer.
	/// </summary>
	public abstract class LinkItem : CanvasItem
	{
		protected float m_fltLeftX;
		protected float m_fltTopY;
		protected float m_fltWidth;
		protected float m_fltHeight;
		protected string m_strLink;

		protected LinkItem( CanvasType ctType ) : base( ctType )
		{
		}

		internal RectangleF Rectangle
		{
			get
			{
				RectangleF rect = RectangleF.Empty;

				rect.X = m_fltLeftX;
				rect.Y = m_fltTopY;
				rect.Width  = m_fltWidth;
				rect.Height = m_fltHeight;
				return rect;
			}
		}

		public string Link
		{
			get
			{
				return m_strLink;
			}
		}

		public override string ToString()
		{
			return string.Format("LinkItem Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000} Link: {4}", 
				m_fltLeftX, m_fltTopY, m_fltWidth, m_fltHeight, m_strLink );
		}
	}

	/// <summary>
	/// A formatted text for links outputed by DataDynamics.ActiveReports.LinkLabel
	/// </summary>
	public class DrawTextLink : LinkItem
	{
		// nStringLength is for legacy ?, m_strCleanText for number searches
		short   nCRLFCount, nStringLength;

		string m_strCleanText;


		private DrawTextLink() : base( CanvasType.DrawTextLink )
		{
		}

		/// <summary>
		/// Create a new text link that will contain a sentence
		/// of words and link to a URL.
		/// </summary>
		/// <param name="astrText">An array of lines to be displayed</param>
		/// <param name="left">Left position in logical point.</param>
		/// <param name="top">Top position in logical point.</param>
		/// <param name="width">Width in logical point.</param>
		/// <param name="height">Height in logical point.</param>
		/// <param name="link">Hyper link</param>
		internal DrawTextLink( string[] astrText, float left, float top, 
			float width, float height, string link) : base( CanvasType.DrawTextLink )
		{
			// use the exact same implementation just loaded from original file as this from DrawText.cs

			m_fltLeftX	= left;
			m_fltTopY	= top;
			m_fltWidth  = width;
			m_fltHeight	= height;

			StringBuilder stringBuilder = new StringBuilder();

			for( int j = 0; j < astrText.Length; j++ )
			{
				if (j != astrText.Length - 1)
				{
					stringBuilder.AppendFormat("{0}\n", astrText[j] );
				}
				else
				{
					// no CRLF at end
					stringBuilder.AppendFormat("{0}", astrText[j] );
				}
			}

			m_strCleanText = stringBuilder.ToString();
			m_strLink = link;
		}

		/// <summary>
		/// Create a copy of this object
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			// Make copy
			string[] textArray = new string[1];
			textArray[0] = m_strCleanText;

			return new DrawTextLink( textArray, m_fltLeftX, m_fltTopY, m_fltWidth, m_fltHeight, m_strLink );
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!IsExternalResource)
				{
					if (m_strCleanText != null)
					{
						m_strCleanText = null;
					}
				}
				base.Dispose (disposing);
			}
		}

		public override string ToString()
		{
			return string.Format("DrawTextLink LineCount: {0} TextLen: {1:0.0000} Text: {2}",
				nCRLFCount, nStringLength, m_strCleanText );
		}


		/// <summary>
		/// Construct from an already opened stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		public static DrawTextLink CreateRead(BinaryReader reader, short fileVersion)
		{
			DrawTextLink drawText = new DrawTextLink();
			
			drawText.Read(reader, fileVersion);
			return drawText;
		}

		internal override void Read(BinaryReader reader, short fileVersion)
		{
			if (fileVersion < (short)3)
			{
				reader.ReadUInt16();

				m_fltLeftX   = UnitConverter.TwipsToPoints(reader.ReadInt32());
				m_fltTopY    = UnitConverter.TwipToPoints(reader.ReadInt32());
				m_fltWidth   = UnitConverter.TwipsToPoints(reader.ReadInt32());
				m_fltHeight  = UnitConverter.TwipToPoints(reader.ReadInt32());

				// The old layout matches DrawText2, followed by the link as a length-prefixed
				// character string.
				nCRLFCount = reader.ReadInt16();
				nStringLength = reader.ReadInt16();

				if (nCRLFCount < 0)
					throw new InvalidDataException();

				// A zero line count means one line whose stored length includes one extra
				// character, so a length below 1 is rejected.
				if (nCRLFCount == 0)
				{
					if (nStringLength < 1)
						throw new InvalidDataException();

					// read characters less 1, the last one is \n, not reading!
					char[] s = reader.ReadChars(nStringLength - 1);
					m_strCleanText = new string(s);
				}
				else
				{
					// need post processsing for embedded CRLFs
					StringBuilder stringBuilder = new StringBuilder();

					for(int i = 0; i < nCRLFCount; i++)
					{
						short passNStringLength = reader.ReadInt16();
						if (passNStringLength < 0)
							throw new InvalidDataException();
						char[] passString = reader.ReadChars(passNStringLength);

						if (i == 0)
						{
							// don't put "\n" if first line
							stringBuilder.AppendFormat("{0}", new string(passString));
						}
						else
						{
							// because this is binary file,must add with original "\n" char
							stringBuilder.AppendFormat("\n{0}", new string(passString));
						}
					}
					m_strCleanText = stringBuilder.ToString();
				}

				// read last one char, a \n, then the link
				reader.ReadChar();
				nStringLength = reader.ReadInt16();
				if (nStringLength < 0)
					throw new InvalidDataException();
				char[] s2 = reader.ReadChars(nStringLength);
				m_strLink = new string(s2).TrimEnd('\0');
			}
			else
			{
				m_fltLeftX   = reader.ReadSingle();
				m_fltTopY    = reader.ReadSingle();
				m_fltWidth   = reader.ReadSingle();
				m_fltHeight  = reader.ReadSingle();
				m_strCleanText = reader.ReadString();
				m_strLink = reader.ReadString();
			}
		}

		internal override void Write(BinaryWriter writer, short fileVersion)
		{
			base.Write (writer, fileVersion);

			if (fileVersion < (short)3)
			{
				short iZero = 0;
				
				writer.Write(iZero);
				writer.Write(UnitConverter.PointsToTwips(m_fltLeftX));
				writer.Write(UnitConverter.PointToTwip(m_fltTopY));
				writer.Write(UnitConverter.PointsToTwips(m_fltWidth));
				writer.Write(UnitConverter.PointToTwip(m_fltHeight));

				string[] strCleanStrings = m_strCleanText.Split('\n');
				nCRLFCount = (short) strCleanStrings.Length;

				// A single line is written with a zero count and a length of text plus one, as
				// Read expects.
				if (1 == nCRLFCount)
				{
					nCRLFCount -= 1;

					// for ActiveReports 1.x, put 0 CRLF count if just one line
					writer.Write(nCRLFCount);

					// one more the null character at end of the string for version 1.0
					writer.Write((short) (strCleanStrings[0].Length + 1));
					writer.Write(strCleanStrings[0].ToCharArray());

					// ActiveReports 1.x need a 0 count first
					writer.Write(iZero);
				}					
				else
				{
					writer.Write(nCRLFCount);
					nStringLength = 0;

					int i;
					for(i = 0; i < nCRLFCount; i++)
					{
						nStringLength += (short) strCleanStrings[i].Length;
					}

					// The total is the sum of the line lengths plus one per line plus one. For
					// example, "ab\ncde" gives 2 + 3 + 2 + 1 = 8.
					nStringLength += (short) (nCRLFCount + 1);

					writer.Write(nStringLength);

					for(i = 0; i < nCRLFCount; i++)
					{
						writer.Write((short) strCleanStrings[i].Length);
						writer.Write(strCleanStrings[i].ToCharArray());
					}

					// ActiveReports 1.x need a 0 count first
					writer.Write(iZero);
				}

				// the second string is the link 
				writer.Write((short)(m_strLink.Length + 1));
				writer.Write(m_strLink.ToCharArray());

				// ActiveReports 1.x need this 
				writer.Write((short) 0);
			}
			else
			{
				// The newer format writes floats and length-prefixed strings, text first and then
				// the link, in the same order Read uses.
				writer.Write(m_fltLeftX);
				writer.Write(m_fltTopY);
				writer.Write(m_fltWidth);
				writer.Write(m_fltHeight);
				writer.Write(m_strCleanText);
				writer.Write(m_strLink);
			}
		}

		public override float PageOffset()
		{
			return m_fltTopY;
		}

    ///////// TOC support

    internal override bool IsTextSearchable { get { return true; } }

    internal override void SearchInit(bool reverse)
    {
      m_strSearchableText = m_strCleanText;
      if (reverse)
      {
        m_iSearchTextIndex = m_strSearchableText.Length - 1;
      }
      else
      {
        m_iSearchTextIndex = 0;
      }
    }

    ///////// Drawing support

    internal override void Render(RenderContext context)
    {
			try
			{
				CanvasItem.s_layoutRect.X = context.origin.X + m_fltLeftX;
				CanvasItem.s_layoutRect.Y = context.origin.Y + m_fltTopY;
				CanvasItem.s_layoutRect.Width = m_fltWidth;
				CanvasItem.s_layoutRect.Height = m_fltHeight;

				// s_textLayout is shared by all items, so, as in DrawText2, its settings and attributes
				// are set and used under one lock.
				if (CanvasItem.s_textLayout == null)
					CanvasItem.s_textLayout = new TextLayout();

				lock (CanvasItem.s_textLayout)
				{
					CanvasItem.s_textLayout.Printing = context.Printing;
					CanvasItem.s_textLayout.Angle    = context.TextAngle;
					CanvasItem.s_textLayout.CharacterSpacing = context.TextLayoutStyle.CharacterSpacing;
					CanvasItem.s_textLayout.WordWrap = context.TextLayoutStyle.WordWrap;
					CanvasItem.s_textLayout.Alignment = context.TextLayoutStyle.Alignment;
					CanvasItem.s_textLayout.VerticalAlignment = context.TextLayoutStyle.VerticalAlignment;
					CanvasItem.s_textLayout.Text = m_strCleanText;
					CanvasItem.s_textLayout.RightToLeft = context.TextLayoutStyle.RightToLeft;
            
					//
					// TextSearch
					if (m_iSearchTextStart != -1)
					{
						if (m_iSearchTextStart == 0)
						{
							CanvasItem.s_textLayout.AddAttribute(0, m_iSearchTextLen, context.TextLayoutStyle.Font, System.Windows.Forms.ControlPaint.LightLight(context.ForeColor));
							CanvasItem.s_textLayout.AddAttribute(m_iSearchTextLen, m_strCleanText.Length, context.TextLayoutStyle.Font, context.ForeColor);
						}
						else if (m_iSearchTextStart + m_iSearchTextLen == m_strCleanText.Length)
						{
							CanvasItem.s_textLayout.AddAttribute(0, m_strCleanText.Length - m_iSearchTextLen, context.TextLayoutStyle.Font, context.ForeColor);
							CanvasItem.s_textLayout.AddAttribute(m_iSearchTextStart, m_strCleanText.Length, context.TextLayoutStyle.Font, System.Windows.Forms.ControlPaint.LightLight(context.ForeColor));
						}
						else
						{
							CanvasItem.s_textLayout.AddAttribute(0, m_iSearchTextStart, context.TextLayoutStyle.Font, context.ForeColor);
							CanvasItem.s_textLayout.AddAttribute(m_iSearchTextStart, m_iSearchTextStart + m_iSearchTextLen, context.TextLayoutStyle.Font, System.Windows.Forms.ControlPaint.LightLight(context.ForeColor));
							CanvasItem.s_textLayout.AddAttribute(m_iSearchTextStart + m_iSearchTextLen, m_strCleanText.Length, context.TextLayoutStyle.Font, context.ForeColor);
						}
					}
					else
					{
						CanvasItem.s_textLayout.AddAttribute(0, m_strCleanText.Length, context.TextLayoutStyle.Font, context.ForeColor);
					}
                
					CanvasItem.s_textLayout.Draw(context.TextDevice, CanvasItem.s_layoutRect);
					CanvasItem.s_textLayout.Release();
				}
			}
			catch(System.OverflowException)
			{
			}
		}
		public string Text
		{
			get { return m_strCleanText; }
		}

		public RectangleF Bounds
		{
			get { return RectangleF.FromLTRB( m_fltLeftX, m_fltTopY, 
				m_fltLeftX + m_fltWidth, m_fltTopY + m_fltHeight ); }
		}
	}
}

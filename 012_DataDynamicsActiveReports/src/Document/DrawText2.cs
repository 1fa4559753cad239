namespace DataDynamics.ActiveReports.Document
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Text;

	/// <summary>
	/// CanvasPlus item wherein text is drawn
	/// </summary>
	public class DrawText2 : CanvasItem
	{
		// Rectangle for text within
		float m_fltLeftX;
		float m_fltTopY;
		float m_fltWidth;
		float m_fltHeight;

		// need to measure the text height before the first draw for ActiveReports 1.x files
		bool m_blnNeedPostProcess = false;

		// following only used if line formatted from ActiveReports 1.x report file
		short   nCRLFCount;		// how many "\n"s are in the following string
		short   nStringLength;	// how many total characters are staring with 2nd one are the real string, compatible with doc spec from DataDynamics written files

		// this will be a single string with '\n' as line delimitors
		string m_strText;

		// Copy of the text, used for text search
		string m_strCleanText;


		private DrawText2() : base( CanvasType.DrawText2 )
		{
		}

		/// <summary>
		/// Lines are joined with '\n' and no trailing separator. A null array yields an empty
		/// string, and Render then draws nothing.
		/// </summary>
		internal DrawText2( string[] textArray, float left, float top, float width, float height ) : base( CanvasType.DrawText2 )
		{
			StringBuilder stringBuilder = new StringBuilder();

			if( textArray != null )
			{
				int length = textArray.Length;
				for(int i = 0; i < length; i++)
				{
					if (i != length - 1)
					{
						// the rest need CRLFs, "\n"
						stringBuilder.Append(textArray[i]);
						stringBuilder.Append("\n");
					}
					else
					{
						// no CR for the last one
						stringBuilder.Append(textArray[i]);
					}
				}
			}
			m_strText = stringBuilder.ToString();

			// true one to use originally
			m_strCleanText = m_strText;

			m_fltLeftX  = left;
			m_fltTopY   = top;
			m_fltWidth  = width;
			m_fltHeight = height;
		}

		/// <summary>
		/// Create a copy of this object
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			// Make copy
			string[] textArray = new string[1];
			// Passing the joined text as one element rebuilds exactly the same string, because the
			// constructor adds no separator after the last element.
			textArray[0] = m_strText;

			return new DrawText2( textArray, m_fltLeftX, m_fltTopY, m_fltWidth, m_fltHeight );
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!IsExternalResource)
				{
					if (m_strText != null)
					{
						m_strText = null;
					}
				}
				base.Dispose (disposing);
			}
		}

		public override string ToString()
		{
			return string.Format("DrawText2 Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000} Text: {4}", 
				m_fltLeftX, m_fltTopY, m_fltWidth, m_fltHeight, m_strText );
		}

		internal static DrawText2 CreateRead(BinaryReader reader, short fileVersion)
		{
			DrawText2 drawText = new DrawText2();
			
			drawText.Read(reader, fileVersion);
			return drawText;
		}

		internal override void Read(BinaryReader reader, short fileVersion)
		{
			// Files before version 3 store twip integers behind a leading short, which is skipped
			// here and written as zero by Write.
			if (fileVersion < (short)3)
			{
				reader.ReadInt16();

				m_fltLeftX   = UnitConverter.TwipsToPoints(reader.ReadInt32());
				m_fltTopY    = UnitConverter.TwipToPoints(reader.ReadInt32());
				m_fltWidth   = UnitConverter.TwipsToPoints(reader.ReadInt32());
				m_fltHeight  = UnitConverter.TwipToPoints(reader.ReadInt32());

				// Old files give no reliable height, so the first Render measures the text and may
				// enlarge m_fltHeight.
				m_blnNeedPostProcess = true;

				nCRLFCount = reader.ReadInt16();
				nStringLength = reader.ReadInt16();

				if (nCRLFCount < 0)
					throw new InvalidDataException();

				// A zero line count means a single line whose stored length counts one extra
				// character. That character is not part of the text, so a length below 1 is
				// rejected.
				if (nCRLFCount == 0)
				{
					if (nStringLength < 1)
						throw new InvalidDataException();

					// read characters less 1, the last one is \n, not reading!
					char[] s = reader.ReadChars(nStringLength - 1);
					m_strText = new string(s);
				}
				else
				{
					// need post processsing for embedded CRLFs
					StringBuilder stringBuilder = new StringBuilder();

					// Each line has its own length prefix. Lines are rejoined with '\n' so the
					// text matches what the constructor builds.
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

					m_strText = stringBuilder.ToString();
				}

				// read last one char, a \n
				reader.ReadChar();
			}
			else
			{
				m_fltLeftX   = reader.ReadSingle();
				m_fltTopY    = reader.ReadSingle();
				m_fltWidth   = reader.ReadSingle();
				m_fltHeight  = reader.ReadSingle();
				m_strText = reader.ReadString();
			}
			// make a copy 
			m_strCleanText = m_strText;

		}

		internal override void Write(BinaryWriter writer, short fileVersion)
		{
			base.Write (writer, fileVersion);

			// The old layout must mirror Read: twips, the line count, the total length, then the
			// per-line length-prefixed strings.
			if (fileVersion < (short)3)
			{
				short iZero = 0;
				
				writer.Write(iZero);
				writer.Write(UnitConverter.PointsToTwips(m_fltLeftX));
				writer.Write(UnitConverter.PointToTwip(m_fltTopY));
				writer.Write(UnitConverter.PointsToTwips(m_fltWidth));
				writer.Write(UnitConverter.PointToTwip(m_fltHeight));

				// Split gives one more element than there are '\n' characters. A single line is
				// written in the zero-count form that Read expects.
				string[] strCleanStrings = m_strText.Split('\n');
				nCRLFCount = (short) strCleanStrings.Length;

				if (1 == nCRLFCount)
				{
					nCRLFCount -= 1;

					// for ActiveReports 1.x, put 0 CRLF count if just one line
					writer.Write(nCRLFCount);

					// one more the null character at end of the string for version 1.0
					writer.Write((short) (strCleanStrings[0].Length + 1));
					writer.Write(strCleanStrings[0].ToCharArray());
				}					
				else
				{
					writer.Write(nCRLFCount);
					nStringLength = 0;

					for(int i = 0; i < nCRLFCount; i++)
					{
						string cleanString;
						cleanString = strCleanStrings[i].TrimEnd(new char[0]);
						nStringLength += (short) cleanString.Length;
					}

					// The total is the sum of the line lengths plus one per line plus one. For
					// example, "ab\ncde" gives 2 + 3 + 2 + 1 = 8.
					nStringLength += (short) (nCRLFCount + 1);

					writer.Write(nStringLength);

					for(int i = 0; i < nCRLFCount; i++)
					{
						string cleanString;
						cleanString = strCleanStrings[i].TrimEnd(new char[0]);
						writer.Write((short) cleanString.Length);
						writer.Write(cleanString.ToCharArray());
					}
				}
				writer.Write(iZero);
			}
			else
			{
				// The newer format stores points as floats and the text as a length-prefixed
				// string, so no line splitting is needed.
				writer.Write(m_fltLeftX);
				writer.Write(m_fltTopY);
				writer.Write(m_fltWidth);
				writer.Write(m_fltHeight);
				writer.Write(m_strText);
			}
		}

		public override float PageOffset()
		{
			return m_fltTopY;
		}

		///////// TOC support

		internal override bool IsTextSearchable { get { return true; } }

		/// <summary>
		/// A reverse search starts at the last character, so an empty text gives an index of -1.
		/// </summary>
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
				// string empty
				if (  m_strText == null || m_strText.Length == 0)
					return;

				// Runs once per instance. The height only ever grows to fit the measured text,
				// never shrinks.
				if (m_blnNeedPostProcess)
				{
					// don't post process all class instances
					m_blnNeedPostProcess = false;

					if (CanvasItem.s_textLayout == null)
						CanvasItem.s_textLayout = new TextLayout();

					// s_textLayout is shared by all items, so its settings and attributes are set
					// and used under one lock.
					lock (CanvasItem.s_textLayout)
					{
						CanvasItem.s_textLayout.Angle = (float)context.TextLayoutStyle.Angle;
						CanvasItem.s_textLayout.WordWrap = context.TextLayoutStyle.WordWrap;
						CanvasItem.s_textLayout.Alignment = context.TextLayoutStyle.Alignment;
						CanvasItem.s_textLayout.VerticalAlignment = context.TextLayoutStyle.VerticalAlignment;
						CanvasItem.s_textLayout.Text = m_strText;
						CanvasItem.s_textLayout.AddAttribute(0, m_strText.Length, context.Font, context.ForeColor);

						// height must be at least bounding rectangle for multiline text to work
						SizeF size = CanvasItem.s_textLayout.Measure(context.TextDevice, m_fltWidth);
						m_fltHeight = Math.Max(size.Height, m_fltHeight);
						CanvasItem.s_textLayout.Release();
					}
				}

				CanvasItem.s_layoutRect.X = context.origin.X + m_fltLeftX;
				CanvasItem.s_layoutRect.Y = context.origin.Y + m_fltTopY;
				CanvasItem.s_layoutRect.Width = m_fltWidth;
				CanvasItem.s_layoutRect.Height = m_fltHeight;

				if (CanvasItem.s_textLayout == null)
					CanvasItem.s_textLayout = new TextLayout();

				lock (CanvasItem.s_textLayout)
				{
					CanvasItem.s_textLayout.Printing = context.Printing;
					CanvasItem.s_textLayout.Angle    = context.TextAngle;
					CanvasItem.s_textLayout.WordWrap = context.TextLayoutStyle.WordWrap;
					CanvasItem.s_textLayout.CharacterSpacing = context.TextLayoutStyle.CharacterSpacing;
					CanvasItem.s_textLayout.Alignment = context.TextLayoutStyle.Alignment;
					CanvasItem.s_textLayout.VerticalAlignment = context.TextLayoutStyle.VerticalAlignment;
					CanvasItem.s_textLayout.Text = m_strText;
					CanvasItem.s_textLayout.RightToLeft = context.TextLayoutStyle.RightToLeft;

					// The second AddAttribute argument is an end index. The found text is drawn in
					// a lightened fore colour and the rest in the normal colour.
					if (m_iSearchTextStart != -1)
					{
						if (m_iSearchTextStart == 0)
						{
							CanvasItem.s_textLayout.AddAttribute(0, m_iSearchTextLen, context.TextLayoutStyle.Font, System.Windows.Forms.ControlPaint.LightLight(context.ForeColor));
							CanvasItem.s_textLayout.AddAttribute(m_iSearchTextLen, m_strText.Length, context.TextLayoutStyle.Font, context.ForeColor);
						}
						else if (m_iSearchTextStart + m_iSearchTextLen == m_strText.Length)
						{
							CanvasItem.s_textLayout.AddAttribute(0, m_strText.Length - m_iSearchTextLen, context.TextLayoutStyle.Font, context.ForeColor);
							CanvasItem.s_textLayout.AddAttribute(m_iSearchTextStart, m_strText.Length, context.TextLayoutStyle.Font, System.Windows.Forms.ControlPaint.LightLight(context.ForeColor));
						}
						else
						{
							CanvasItem.s_textLayout.AddAttribute(0, m_iSearchTextStart, context.TextLayoutStyle.Font, context.ForeColor);
							CanvasItem.s_textLayout.AddAttribute(m_iSearchTextStart, m_iSearchTextStart + m_iSearchTextLen, context.TextLayoutStyle.Font, System.Windows.Forms.ControlPaint.LightLight(context.ForeColor));
							CanvasItem.s_textLayout.AddAttribute(m_iSearchTextStart + m_iSearchTextLen, m_strText.Length, context.TextLayoutStyle.Font, context.ForeColor);
						}
					}
					else
					{
						CanvasItem.s_textLayout.AddAttribute(0, m_strText.Length, context.TextLayoutStyle.Font, context.ForeColor);
					}

					CanvasItem.s_textLayout.DrawMultipleLines = false;
					CanvasItem.s_textLayout.Draw(context.TextDevice, CanvasItem.s_layoutRect);
					CanvasItem.s_textLayout.Release();
				}
			}
			catch(System.OverflowException)
			{
			}
		}

		internal override void Offset(float x, float y)
		{
			m_fltLeftX	+= x;
			m_fltTopY	+= y;
		}

		public string Text
		{
			get { return m_strText; }
		}

		public RectangleF Bounds
		{
			get { return RectangleF.FromLTRB( m_fltLeftX, m_fltTopY, 
				m_fltLeftX + m_fltWidth, m_fltTopY + m_fltHeight ); }
		}
	}
}

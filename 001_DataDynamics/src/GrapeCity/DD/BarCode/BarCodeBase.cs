/*
 * Base class that turns a Data value into bytes and renders the result as an image, with the
 * symbol itself supplied by subclasses through the OnCodeConv, OnAdjustSize and OnDrawImage hooks.
 * CreateMetafile drives the sequence: EnsureConverted runs OnCodeConv once per Data assignment,
 * ComputeSize calls OnAdjustSize to set baseSize and imageSize, and DrawBarcode paints the
 * background before calling OnDrawImage. Every length is in pixels when horizontalDpi is set, and
 * in thousandths of a millimetre when horizontalDpi is -1. The static helpers convert measurement
 * strings such as "2.5mm" to and from that thousandths-of-a-millimetre scale.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Text;
using System.Text.RegularExpressions;
using NotifyModel;

namespace GrapeCity.DD.BarCode
{
	internal class BarCodeBase
	{
		/// <summary>
		/// The inclusive character range that the Data setter maps to single bytes 0xF0-0xFF;
		/// SpecialCodeOffset equals 0x2000 - 0xF0.
		/// </summary>
		protected const char FirstSpecialChar = (char)0x2000;
		protected const char LastSpecialChar = (char)0x200F;
		protected const short SpecialCodeOffset = 0x1F10;

		/// <summary>
		/// Raw value as assigned; encodedData holds its byte form, and codeConverted is cleared on
		/// each assignment so that OnCodeConv runs again.
		/// </summary>
		protected  object dataValue;			// data for barcode
		protected bool	codeConverted;			// for check Codeconv
		protected bool	isBinaryData  = false;	// for check Update UnicodeData(byte) Interface

        public bool isFixedSize;
        public bool enableCheck;

		public  string		displayText;
		public int horizontalGap;
		public int verticalGap;
		public int barWidth;
		public int barHeight;
		public int narrowBarWidth;
		public int horizontalDpi;
		public int verticalDpi;
		public int scalePercent;
		/// <summary>
		/// A value of -1 in requestedSize, barWidth, barHeight, narrowBarWidth or horizontalGap
		/// means "not set", and ConvertUnits leaves it unconverted.
		/// </summary>
		public  Size		requestedSize;			// barcode size
		public GraphicsUnit unit;
        public Color foreColor;
        public Color backColor;
		
		public Rotation rotation;
		public Size	baseSize;
		public Size contentSize;
		public Size	imageSize;
		public int padding;
		public Side textAlignment;
        public bool showText;
		public  Font	textFont;
		protected byte[] encodedData;
		protected byte[] buffer;
		protected  string	labelText;
		protected int labelWidth;
		protected Brush  barBrush;
		protected int spacing;
	
		/* public property */
		public  object Data
		{
			set
			{
				// A byte[] is used as-is; any other value goes through ToString and is encoded. A
				// null value fails at GetType.
				dataValue = value;
				codeConverted = false;
				if( dataValue.GetType() == typeof( byte[] ) )
				{
					this.isBinaryData = true;
					this.encodedData = (byte[]) dataValue;
				}
				else
				{
					this.isBinaryData = false;
					string str = dataValue.ToString();
                    int charIndex, startIndex, dataindex;
					// Sized at two bytes per character, so every character must fit in at most two
					// bytes.
					byte[] TmpDat = new byte[ str.Length * 2 ];
					dataindex = startIndex = charIndex = 0;
					for( ; charIndex < str.Length; charIndex++ )
					{
						// 拡張文字の変換 U+2000-U+200F -> 0xF0-0xFF
						if( str[ charIndex ] >= 0x2000 && str[ charIndex ] <= 0x200F )
						{
							if( charIndex != startIndex )
							{
								byte[] tmpstr1 = Encoding.GetEncoding( 932 ).GetBytes( str.Substring( startIndex, charIndex - startIndex ) );
								Array.Copy( tmpstr1, 0, TmpDat, dataindex, tmpstr1.Length );
								dataindex += tmpstr1.Length;
							}
							startIndex = charIndex + 1;
							TmpDat[ dataindex++ ] = (byte) ( str[ charIndex ] - 0x2000 + 0xF0 );
						}
					}
					// 残りの文字列の変換
					if( charIndex != startIndex )
					{
						byte[] tmpstr1 = Encoding.GetEncoding( 932 ).GetBytes( str.Substring( startIndex, charIndex - startIndex ) );
						Array.Copy( tmpstr1, 0, TmpDat, dataindex, tmpstr1.Length );
						dataindex += tmpstr1.Length;
					}
					// Trims the scratch buffer to the number of bytes actually written.
					this.encodedData = new byte[ dataindex ];
					Array.Copy( TmpDat, 0, this.encodedData, 0, dataindex );
				}
			}

			get { return dataValue; }
		}
		private void EnsureConverted()
		{
			// If OnCodeConv throws, codeConverted stays false and the next call retries the
			// conversion.
			if( !codeConverted )
			{
				OnCodeConv();
            }
			codeConverted = true;
		}

        // Getメソッド Metafileで表示出力
        public Image CreateMetafile( bool flg ) {
            Metafile m_mf = null;
            // syncRoot is static, so metafile creation is serialized across all instances.
            lock( syncRoot ) {
                Graphics m_impGraphics = Graphics.FromHwnd( (IntPtr)0 );	// 印刷Graphicオブジェクト
                // Passing false draws with the current baseSize and imageSize, so sizes must
                // already have been computed.
                if( flg ) {
                    EnsureConverted();
                    ComputeSize();
                }
                // libgdiplus (Mono) records nothing into a metafile, so there the symbol is drawn
                // into a bitmap of the image size (at 96 dpi in millimetre mode).
                if( Type.GetType( "Mono.Runtime" ) != null ) {
                    int dpi = horizontalDpi != -1 ? horizontalDpi : 96;
                    // In millimetre mode imageSize is in thousandths of a millimetre; at 96 dpi a
                    // 50000-wide image becomes ScaleToDpi(50000, 96) + 1 = 190 pixels.
                    Size px = horizontalDpi != -1 ? imageSize : new Size( ScaleToDpi( imageSize.Width, dpi ) + 1, ScaleToDpi( imageSize.Height, dpi ) + 1 );
                    bool turned = rotation == Rotation.Deg90 || rotation == Rotation.Deg270;
                    // For 90 and 270 degrees, width and height are swapped to match the rotation
                    // transforms set in DrawBarcode.
                    Bitmap bmp = new Bitmap( Math.Max( 1, turned ? px.Height : px.Width ), Math.Max( 1, turned ? px.Width : px.Height ) );
                    bmp.SetResolution( dpi, verticalDpi != -1 ? verticalDpi : dpi );
                    using( Graphics bg = Graphics.FromImage( bmp ) ) {
                        DrawBarcode( bg );
                    }
                    return bmp;
                }
                IntPtr hdc = m_impGraphics.GetHdc();
                // The screen DC serves only as the reference device for the recorded EMF, and it
                // is released once drawing has finished.
                m_mf = new Metafile( hdc, EmfType.EmfOnly );
                Graphics g = Graphics.FromImage( m_mf );
                DrawBarcode( g );
                g.Dispose();
                m_impGraphics.ReleaseHdc( hdc );
            }
            return m_mf;
        }

        // 解像度を指定してMetafileで表示出力
        public Image CreateMetafileWithDpi( int dpiX, int dpiY ) {
            // The given resolution applies only to this call: the sizes are recomputed at that
            // resolution and the previous values are then put back.
            int saveDpiX = horizontalDpi;
            int saveDpiY = verticalDpi;
            horizontalDpi = dpiX;
            verticalDpi = dpiY;
            Image image = CreateMetafile( true );
            horizontalDpi = saveDpiX;
            verticalDpi = saveDpiY;
            return image;
        }

        internal Size ComputeSize()
		{
			// When the size is not fixed, 4000 (4 mm), or its pixel equivalent, is reserved below
			// the symbol for the sample strip; at 96 dpi that is ScaleToDpi(4000, 96) = 15 pixels.
			int flg = 0;
			if( !isFixedSize )
			{
				flg = ( horizontalDpi != -1 ) ? this.ScaleToDpi( 4000, this.horizontalDpi ) : 4000;
			}
			int savedHeight = requestedSize.Height;
			if( requestedSize.Height != -1 )
			{
				// The subclass sizes its symbol into the height left after the strip; for example
				// a requested height of 100 px at 96 dpi becomes 85 px. A height of -1 is left as
				// -1.
				requestedSize.Height -= flg;
			}

			try
			{
				EnsureConverted();
				imageSize = baseSize = OnAdjustSize();
			}
			finally
			{
				// Restored in finally so that a failing OnAdjustSize cannot leave the reduced
				// height behind.
				requestedSize.Height = savedHeight;
			}
			// baseSize keeps the symbol alone, while imageSize includes the strip.
			imageSize.Height += flg;
			return imageSize;
		}
		/// <summary>
		/// Base check run by EnsureConverted; null or empty encodedData raises NoData.
		/// </summary>
		protected virtual void OnCodeConv()
		{
            if( encodedData == null || encodedData.Length == 0 ) {
                throw new BarCodeException( BarCodeException.ErrorCode.NoData );
            }
        }
		protected virtual Size OnAdjustSize(){ return new Size( 1, 1 );}
		protected virtual void OnDrawImage( Graphics m_Graphics ) { }

		/* protected method*/
		protected int ScaleToDpi( int val, int dpi )
		{
			// Converts thousandths of a millimetre to pixels, rounded to the nearest pixel; for
			// example 4000 at 96 dpi gives (40000*96/25400 + 5)/10 = (151 + 5)/10 = 15.
			return ( ( ( val * 10 ) * dpi / 25400 ) + 5 ) / 10;
		}

		protected void ConvertUnits()
		{
			// Converts the thousandths-of-a-millimetre fields to pixels, skipping fields set to
			// -1; bar widths are clamped to at least one pixel so that no bar disappears.
			if( requestedSize.Width != -1 )
			{
				requestedSize.Width  = ScaleToDpi( requestedSize.Width, horizontalDpi );
				requestedSize.Height = ScaleToDpi( requestedSize.Height, verticalDpi );
			}
			if( barWidth != -1 )
			{
				barWidth = ScaleToDpi( barWidth, horizontalDpi );
                if( barWidth < 1 ) barWidth = 1;
			}
			if( barHeight != -1 )
			{
				barHeight = ScaleToDpi( barHeight, horizontalDpi );
			}
			if( narrowBarWidth != -1 )
			{
                narrowBarWidth = ScaleToDpi( narrowBarWidth, horizontalDpi );
                if( narrowBarWidth < 1 ) narrowBarWidth = 1;
            }
			if( this.horizontalGap != -1 )
			{
				this.horizontalGap = this.ScaleToDpi( this.horizontalGap, horizontalDpi );
				this.verticalGap = this.ScaleToDpi( this.verticalGap, horizontalDpi );
            }
		}

        //  割合を計算し値を返す
        protected int ApplyScale( int val ) {
            // A scaled value is never allowed to become 0; for example 3 at 25% gives 0, which
            // becomes 1, and 200 at 150% gives 300.
            if( scalePercent != 100 ) {
                val = val * scalePercent / 100;
                if( val == 0 ) {
                    val = 1;
                }
            }
            return val;
        }

        //  四角を描く
        protected void FillBox( Graphics m_Graphics, int x1, int y1, int x2, int y2 ) {
            // The corners are turned into width and height. In millimetre mode the page unit is
            // millimetres, so values are divided by 1000; for example x1=1000 and x2=1500 give x =
            // 1 mm and width = 0.5 mm.
            x2 -= x1;
            y2 -= y1;
            if( horizontalDpi != -1 ) {
                m_Graphics.FillRectangle( barBrush, new Rectangle( x1, y1, x2, y2 ) );
            } else {
                m_Graphics.FillRectangle( barBrush, new RectangleF( x1 / 1000.0F, y1 / 1000.0F, x2 / 1000.0F, y2 / 1000.0F ) );
            }
        }

        //  文字をひとつ描く
        protected void DrawCharacter( Graphics m_Graphics, int x, int y, int spc, char ch, Font font, Side pos ) {
            Graphics m_impGraphics = Graphics.FromHwnd( (IntPtr)0 );	// 印刷Graphicオブジェクト
            // The width of "X"+ch minus the width of "X" leaves the glyph's advance without the
            // padding that MeasureString adds once per call.
            SizeF size = m_impGraphics.MeasureString( "X" + ch.ToString( CultureInfo.CurrentCulture ), font );
            size.Width = size.Width - m_impGraphics.MeasureString( "X", font ).Width;	// 右側余白分を削除
			
            if( horizontalDpi == -1 ) {
                // Converts the pixel width to thousandths of a millimetre so that it matches x.
                size.Width = (int)( size.Width * 25400.0F / m_Graphics.DpiX );
            }

            if( pos == Side.Center ) {
                // Centres the glyph in a field seven bar widths wide; for Right, x is moved seven
                // bar widths to the left, and for other values of pos, x is used as given.
                x = (int)( x + ( ( barWidth * 7 ) - size.Width ) / 2.0F ) - spc;
            } else if( pos == Side.Right ) {
                x = ( x - ( barWidth * 7 ) ) - spc;
            }

            if( horizontalDpi != -1 ) {
                m_Graphics.DrawString( ch.ToString( CultureInfo.CurrentCulture ), font, barBrush, x, y );
            } else {
                m_Graphics.DrawString( ch.ToString( CultureInfo.CurrentCulture ), font, barBrush,
                    x / 1000.0F, y / 1000.0F );
            }
        }
        //  文字列を描く
        protected void DrawText(Graphics m_Graphics, int xpos, int ypos, int width, 
			string msg, Side mpos ) {
            Size size = MeasureText( msg );
			int drawX = xpos;
            if( mpos == Side.Center ) {
                // For example, a width of 1000 and text 800 wide give drawX = xpos + 100 when
                // centred, or xpos + 200 when right-aligned.
                drawX += ( width - size.Width ) / 2;
            }
            if( mpos == Side.Right ) {
                drawX += width - size.Width;
            }
            if( mpos == Side.Justify ) {
                Graphics m_impGraphics = Graphics.FromHwnd( (IntPtr)0 );	// 印刷Graphicオブジェクト
                int msglen = msg.Length;
                // The leftover width is shared equally among the characters, and the first
                // character starts half a share in; for example, width 1000, text 800 and 4
                // characters give a gap of 50 and a start of xpos + 25. An empty string uses a
                // divisor of 1 and draws nothing.
                int MsgSpace = ( width - size.Width ) / ( msglen != 0 ? msglen : 1 );

                drawX += MsgSpace / 2;
                for( int i = 0; i < msglen; i++ ) {
                    SizeF sizeone = m_impGraphics.MeasureString( "X" + msg[ i ].ToString( CultureInfo.CurrentCulture ), textFont );
                    sizeone.Width = sizeone.Width - m_impGraphics.MeasureString( "X", textFont ).Width;	// 右側余白分を削除
                    if( horizontalDpi != -1 ) {
                        m_Graphics.DrawString( msg[ i ].ToString( CultureInfo.CurrentCulture ), textFont, barBrush, drawX, ypos );
                    } else {
                        sizeone.Width = (int)( sizeone.Width * 25400.0F / m_Graphics.DpiX );
                        m_Graphics.DrawString( msg[ i ].ToString( CultureInfo.CurrentCulture ), textFont, barBrush, 
                            drawX / 1000.0F, ypos / 1000.0F );
                    }
                    // Each character advances by its own measured width plus the shared gap.
                    drawX += MsgSpace + (int)sizeone.Width;
                }
				return;
			}

            if( horizontalDpi != -1 ) {
                m_Graphics.DrawString( msg, textFont, barBrush, drawX, ypos );
            } else {
                m_Graphics.DrawString( msg, textFont, barBrush, drawX / 1000.0F, ypos / 1000.0F );
            }
		}

        //  HRIの文字列描画し
        protected void DrawLabel( Graphics m_Graphics, int xpos, int ypos, Side mpos ) {
            // labelText and labelWidth must be set by the subclass before this call.
            DrawText( m_Graphics, xpos, ypos, labelWidth, labelText, mpos );
        }

        //  モニタのサンプル描画
        protected void DrawBarcode( Graphics g ) {
            // The symbol area is reset to baseSize, the size last computed by OnAdjustSize.
            contentSize = baseSize;
            if (contentSize.Width < baseSize.Width)
            {
                contentSize.Width = baseSize.Width;
            }

            if (contentSize.Height < baseSize.Height)
            {
                contentSize.Height = baseSize.Height;
            }

            barBrush = new SolidBrush( foreColor );
            if (horizontalDpi != -1)
            {
                // The transforms below use imageSize divided by scale, so they match the
                // PageUnit.
                g.PageUnit = GraphicsUnit.Pixel;
            }
            else
            {
                // In millimetre mode the page unit is millimetres, and each stored value
                // (thousandths of a millimetre) is divided by 1000 when drawn.
                g.PageUnit = GraphicsUnit.Millimeter;
            }
            g.ResetTransform();
            float scale = ( horizontalDpi != -1 ) ? 1.0F : 1000.0F;
			//回転
			switch( rotation )
			{
                case Rotation.Deg90:
					g.ResetTransform();
                    g.TranslateTransform(imageSize.Height / scale, 0);
					g.RotateTransform( 90.0F );
					break;

                case Rotation.Deg180:
					g.ResetTransform();
                    g.TranslateTransform(imageSize.Width / scale, imageSize.Height / scale);
					g.RotateTransform( 180.0F );
					break;

                case Rotation.Deg270:
					g.ResetTransform();
                    g.TranslateTransform(0, imageSize.Width / scale);
					g.RotateTransform( 270.0F );
					break;
			}

            string msg = "Sample !! Sample !! Sample !! Sample !! Sample !! Sample !! Sample !! Sample !! Sample !! Sample !! Sample !! Sample !! Sample !! Sample !! Sample !!";
            if( horizontalDpi != -1 ) {
                g.FillRectangle( new SolidBrush( backColor ), new Rectangle( 0, 0, imageSize.Width, imageSize.Height ) );
                if( !isFixedSize ) {
                    // The strip fills the height reserved by ComputeSize, starting one fifth of
                    // the way into it; for example, imageSize.Height 115 and content height 100
                    // give a strip at y=103 that is 12 high.
                    int extra = imageSize.Height - contentSize.Height;
                    RectangleF r1 = new RectangleF( 0, contentSize.Height + extra / 5, contentSize.Width, extra - ( extra / 5 ) );
                    g.FillRectangle( new SolidBrush( foreColor ), r1 );
                    // The font scales with resolution; for example it is 10 px at 96 dpi and 20 px
                    // at 192 dpi.
                    g.DrawString( msg, new Font( "Arial", 10 * horizontalDpi / 96, GraphicsUnit.Pixel ),
                        new SolidBrush( backColor ), r1, new StringFormat() );
                }
            } else {
                g.FillRectangle( new SolidBrush( backColor ), new RectangleF( 0,0,imageSize.Width/1000.0F, imageSize.Height/1000.0F ) );
                if( !isFixedSize ) {
                    float val = ( imageSize.Height - contentSize.Height ) / 1000.0F;
                    // Here the millimetre values are each extended by 0.5 mm.
                    RectangleF r1 = new RectangleF( 0, contentSize.Height / 1000.0F + val / 5 + 0.5F,
                        contentSize.Width / 1000.0F + 0.5F, val - ( val / 5 ) + 0.5F );
                    g.FillRectangle( new SolidBrush( foreColor ), r1 );
                    g.DrawString( msg, new Font( "Arial", 3, GraphicsUnit.Millimeter ), new SolidBrush( backColor ), r1, new StringFormat() );
                }
            }
            // The subclass draws the symbol last, on top of the background and strip, with the
            // same transform.
            OnDrawImage( g );
        }

        //  HRIの描画文字列幅を補正する
		protected void DrawLabelIfEnabled()
		{
            // The label is measured only when the text is to be shown.
            if( !showText ) return;
            MeasureLabel();
		}

        //  HRIの描画文字列幅を取得する
        protected Size MeasureText( string val ) {
            Graphics g = Graphics.FromHwnd( (IntPtr)0 );	// 印刷Graphicオブジェクト
            // The same "X"-prefix subtraction as in DrawCharacter is used to drop the padding from
            // the measurement.
            SizeF size = g.MeasureString( "X" + val, textFont );
            size.Width = size.Width - g.MeasureString( "X", textFont ).Width;	// 右側余白分を削除
            Size rtsize = new Size( (int)size.Width, (int)size.Height );
            if( horizontalDpi == -1 ) {
                // Converts pixels to thousandths of a millimetre; for example 48 px at 96 dpi
                // gives 48*25400/96 = 12700.
                rtsize.Width = (int)( rtsize.Width * 25400 / g.DpiX );
                rtsize.Height = (int)( rtsize.Height * 25400 / g.DpiY );
            }
            g.Dispose();
            return rtsize;
        }
        //  HRIの描画文字列幅を取得する
        protected Size MeasureLabel() {
            return MeasureText( labelText );
        }

        //  HRIの描画文字列幅を取得する
        protected int GetTextCenterOffset( Graphics g ) {
            // The argument is replaced by a screen Graphics, so the value does not depend on the
            // caller's surface.
            g = Graphics.FromHwnd( (IntPtr)0 );	// 印刷Graphicオブジェクト
            SizeF size = g.MeasureString( "X", textFont );
            // Twice the width of "X" minus the width of "XX" isolates the per-call padding, which
            // is then halved; for example widths of 12 and 20 give (24-20)/2 = 2.
            int Digit_ExSp = (int)( size.Width * 2 - g.MeasureString( "XX", textFont ).Width ) / 2;
			if (horizontalDpi == -1)
			{
				Digit_ExSp = (int)(Digit_ExSp * 25400 / g.DpiX);
			}
            return Digit_ExSp;
        }

        //  クラスファイルで使用されている各種static関数
        // 単位のチェック変換
        public static string NormalizeMeasurement( string val, Unit unit ) {
            // Returns "" for null or empty input. Otherwise it returns the number in invariant
            // form followed by a unit name; for example "2.50 mm" gives "2.5mm", and "3" with
            // Unit.Inch gives "3inch".
            if(val==null||val.Length==0)return "";
            string valuestr = "";
            string unitstr = "";
            // The match is not anchored, so the first number-and-unit pair found anywhere in the
            // lowercased input is used.
            Regex reg = new Regex( @"(?<val>[0-9.]+ *)(?<unit>(" + string.Join( "|", UnitNames ) + "))" );
            Match match = reg.Match( val.ToLower( CultureInfo.CurrentCulture ) );
            if( !reg.IsMatch( val.ToLower( CultureInfo.CurrentCulture ) ) ) {
                valuestr = val;
            } else {
                valuestr = match.Groups[ "val" ].Value;
                unitstr = match.Groups[ "unit" ].Value;
            }
            try {
                // Parsed with the invariant culture, as the regex accepts only '.' before a unit.
                double valuedbl = double.Parse( valuestr, CultureInfo.InvariantCulture );
                if( valuedbl < 0 ) {
                    valuestr = "";
                } else {
                    valuestr = valuedbl.ToString( CultureInfo.InvariantCulture );
                }
            } catch( Exception ) {
                valuestr = "";
            }
            if( valuestr.Length == 0 ) {
                // A negative or unparsable number is reported as DimerNumber.
                throw new BarCodeException( BarCodeException.ErrorCode.DimerNumber );
            }

            if( unitstr.Length == 0 ) {
                // Relies on Unit values being one more than their index into UnitNames.
                unitstr = UnitNames[ (int)unit - 1 ];
            }
            return valuestr + unitstr;
        }
        //  *.*単位でミリの値が得られます
        public static int ParseMeasurement( string val ) {
            // Returns thousandths of a millimetre, or -1 when no number-and-unit pair is found;
            // for example "2.5mm" gives 2500, "1inch" gives 25400, and "72point" gives 25400.
            Regex reg = new Regex( @"(?<val>[0-9.]+ *)(?<unit>(" + string.Join( "|", UnitNames ) + "))" );
            Match match = reg.Match( val.ToLower( CultureInfo.CurrentCulture ) );
            double valuestr = -1;
            int unit = 0;
            if( reg.IsMatch( val.ToLower( CultureInfo.CurrentCulture ) ) ) {
                // The captured value may carry trailing spaces, which double.Parse accepts.
                valuestr = double.Parse( match.Groups[ "val" ].Value, CultureInfo.InvariantCulture );
                string unitstr = match.Groups[ "unit" ].Value;
                int cnt = 0;
                foreach( string uni in UnitNames ) {
                    if( uni == unitstr ) {
                        // Maps the unit name's index to its Unit value by adding one, in the same
                        // way NormalizeMeasurement does.
                        unit = cnt + 1;
                        break;
                    }
                    cnt++;
                }
            }
            if( unit == 0 || valuestr < 0 ) return -1;
            int result = 0;
            switch( (Unit)unit ) {
                case Unit.mm:
                    result = (int)( valuestr * 1000 );
                    break;
                case Unit.Inch:
                    result = (int)( valuestr * 25400 );
                    break;
                case Unit.Point:
                    result = (int)( valuestr * 25400 / 72.0 );
                    break;
                case Unit.Twips:
                    result = (int)( valuestr * 25400 / 1440.0 );
                    break;
            }
            return result;
        }
        //  1000単位のミリの値を文字列
        public static string FormatMeasurement( int val, Unit unit ) {
            string result = "";
            switch( unit ) {
                // Writes at most four decimals; for example 2500 in mm gives "2.5mm", and 25400 in
                // points gives "72point".
                case Unit.mm: result = string.Format( CultureInfo.InvariantCulture, "{0:0.####}", val / 1000.0 ); break;
                case Unit.Inch: result = string.Format( CultureInfo.InvariantCulture, "{0:0.####}", val / 25400.0 ); break;
                case Unit.Point: result = string.Format( CultureInfo.InvariantCulture, "{0:0.####}", ( val * 72.0 ) / 25400.0 ); break;
                case Unit.Twips: result = string.Format( CultureInfo.InvariantCulture, "{0:0.####}", ( val * 1440.0 ) / 25400.0 ); break;
            }
            result = result + UnitNames[ (int)unit - 1 ];
            return result;
        }
        /// <summary>
        /// The order must stay mm, inch, point, twips, because each Unit value minus one indexes
        /// this array.
        /// </summary>
        public static string[] UnitNames = { "mm", "inch", "point", "twips" };
        private static object syncRoot = new object();
    }

    /// <summary>
    ///  リソースマネージャー
    /// </summary>
    [AttributeUsage( AttributeTargets.All )]
    internal class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute {
        public LocalizedDescriptionAttribute( string resID ) : base( resID ) { }
        public override string Description {
            get {
                if( resourceManager == null ) {
                    Type type = this.GetType();
                    // Created on first use from the resources named after this type's namespace in
                    // its assembly, and shared by every instance.
                    resourceManager = new System.Resources.ResourceManager( type.Namespace, type.Assembly );
                }
                string test = resourceManager.GetString( base.Description, CultureInfo.CurrentCulture );
                // A missing resource yields "", which is also stored in DescriptionValue.
                return DescriptionValue = ( test == null ? "" : test );
            }
        }
        private static System.Resources.ResourceManager resourceManager = null;
    }
}

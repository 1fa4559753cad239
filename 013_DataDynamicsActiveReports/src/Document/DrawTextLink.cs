using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// TextLink Item
	/// </summary>
	public class DrawTextLink : LinkItem
	{
		#region Data members

		/// <summary>
		/// Line count
		/// </summary>
		private Int16 lineCount;
		/// <summary>
		/// Total text lenght
		/// </summary>
		private Int16 textLength;

		/// <summary>
		/// Text
		/// </summary>
		private string text;
		/// <summary>
		/// Text used when URL is not available
		/// </summary>
		private string fallbackText = null;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		private DrawTextLink() : base( CanvasType.DrawTextLink )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="astrText"></param>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="link"></param>
		/// <param name="astrTextFallback"></param>
		internal DrawTextLink( string[] astrText, float left, float top, float width, float height, string link, string[] astrTextFallback ) : base( CanvasType.DrawTextLink )
		{
			// Positions are in inches; the old file format converts them to and from twips.
			this.Left = left;
			this.Top = top;
			this.Width = width;
			this.Height = height;

			// The description takes only the first line, while the title gets the whole joined
			// text below.
			if ( astrText != null && astrText.Length > 0 )
				this.DescText = astrText[ 0 ];

			StringBuilder sb = new StringBuilder();

			// Dereferences astrText without the null check above, so a null array throws here.
			for ( int i = 0; i < astrText.Length; i++ )
			{
				// Lines are joined with a single newline and no trailing one, e.g. {"a","b"}
				// becomes "a\nb".
				if ( i != astrText.Length - 1 )
				{
					sb.AppendFormat( "{0}\n", astrText[ i ] );
				}
				else
				{
					sb.AppendFormat( "{0}", astrText[ i ] );
				}
			}

			this.text = sb.ToString();
			this.TitleText = this.text;
			this.LinkTarget = link;

			// Fallback text is kept only when given, and Write prefers it for files before version
			// 3.
			if ( astrTextFallback != null )
			{
				sb = new StringBuilder();

				for ( int i = 0; i < astrTextFallback.Length; i++ )
				{
					if ( i != astrTextFallback.Length - 1 )
					{
						sb.AppendFormat( "{0}\n", astrTextFallback[ i ] );
					}
					else
					{
						sb.AppendFormat( "{0}", astrTextFallback[ i ] );
					}
				}

				this.fallbackText = sb.ToString();
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="astrText"></param>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="link"></param>
		internal DrawTextLink( string[] astrText, float left, float top, float width, float height, string link ) : this( astrText, left, top, width, height, link, null )
		{
		}

		#endregion

		#region Methods and properties

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			// Text is passed as one element because it already holds its newlines, so the join
			// reproduces it unchanged.
			if ( this.fallbackText != null )
			{
				return new DrawTextLink( new string[] { text }, Left, Top, Width, Height, LinkTarget, new string[] { fallbackText } );
			}
			else
			{
				return new DrawTextLink( new string[] { text }, Left, Top, Width, Height, LinkTarget );
			}
		}

		/// <summary>
		/// Dispose
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( !this.disposed )
				{
					if ( this.text != null )
					{
						this.text = null;
					}
					if ( this.fallbackText != null )
					{
						this.fallbackText = null;
					}
				}
				base.Dispose( disposing );
			}
		}

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format(
				"DrawTextLink LineCount: {0} TextLen: {1} Text: {2}", lineCount, textLength,
				text );
		}

		/// <summary>
		/// Create object from file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static DrawTextLink CreateRead( BinaryReader reader, Int16 fileVersion )
		{
			DrawTextLink dtl = new DrawTextLink();
			dtl.Read( reader, fileVersion );

			return dtl;
		}

		/// <summary>
		/// Read from binary file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		internal override void Read( BinaryReader reader, Int16 fileVersion )
		{
			// Before version 3 positions are twips and text is stored line by line with Int16
			// lengths.
			if ( fileVersion < 3 )
			{
				// skip controlset
				reader.ReadUInt16();

				this.Left = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
				this.Top = UnitConverter.TwipsToInchesY( reader.ReadInt32() );
				this.Width = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
				this.Height = UnitConverter.TwipsToInchesY( reader.ReadInt32() );

				this.lineCount = reader.ReadInt16();
				this.textLength = reader.ReadInt16();

				// A zero line count marks single-line text whose stored length includes one
				// terminator, hence the minus one.
				if ( this.lineCount == 0 )
				{
					char[] achText = reader.ReadChars( this.textLength - 1 );
					// ingnore character
					this.text = new string( achText );
				}
				else
				{
					StringBuilder sb = new StringBuilder();

					for ( int i = 0; i < this.lineCount; i++ )
					{
						// Each line carries its own Int16 length, and lines are rejoined with
						// newlines.
						Int16 sLineLength = reader.ReadInt16();

						char[] achText = reader.ReadChars( sLineLength );

						if ( i == 0 )
						{
							sb.AppendFormat( "{0}", new string( achText ) );
						}
						else
						{
							sb.AppendFormat( "\n{0}", new string( achText ) );
						}
					}
					this.text = sb.ToString();
				}

				// ignore delimiter byte
				char c = reader.ReadChar();

				// The link length read here includes a terminator, which is read and trimmed off.
				this.textLength = reader.ReadInt16();

				char[] achLink = reader.ReadChars( this.textLength );

				this.LinkTarget = new string( achLink ).TrimEnd( '\0' );
			}
			else
			{
				// From version 3 on, positions are floats in inches and strings are
				// length-prefixed by BinaryWriter.
				this.Left = reader.ReadSingle();
				this.Top = reader.ReadSingle();
				this.Width = reader.ReadSingle();
				this.Height = reader.ReadSingle();

				this.text = reader.ReadString();

				this.LinkTarget = reader.ReadString();
			}
			// The file keeps no title or description: they come from the text, as the constructor
			// makes them.
			this.TitleText = this.text;
			this.DescText = this.text.Split( '\n' )[ 0 ];
		}

		/// <summary>
		/// Write to binary file stream
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="fileVersion"></param>
		internal override void Write( BinaryWriter writer, Int16 fileVersion )
		{
			// The base writes the item header first; Read expects to start after it.
			base.Write( writer, fileVersion );

			if ( fileVersion < 3 )
			{
				// control set
				Int16 sReserved1 = 0;
				writer.Write( sReserved1 );
				Int32 nLeft = UnitConverter.ToTwipsX( Left );
				writer.Write( nLeft );
				Int32 nTop = UnitConverter.ToTwipsY( Top );
				writer.Write( nTop );
				Int32 nWidth = UnitConverter.ToTwipsX( Width );
				writer.Write( nWidth );
				Int32 nHeight = UnitConverter.ToTwipsY( Height );
				writer.Write( nHeight );

				// the fallback text is written when available
				string[] asText = ( this.fallbackText == null ) ? this.text.Split( '\n' ) : this.fallbackText.Split( '\n' );

				lineCount = (Int16)asText.Length;

				// a single line is stored with a line count of zero
				if ( 1 == lineCount )
				{
					// A single line is stored with count zero and length plus one, matching the
					// minus one in Read.
					--lineCount; // must minus one
					writer.Write( lineCount );

					writer.Write( (Int16)( asText[ 0 ].Length + 1 ) );
					writer.Write( asText[ 0 ].ToCharArray() );
					
					Int16 sReserved = 0;
					writer.Write( sReserved );
				}
				else
				{
					writer.Write( lineCount );
					
					// let total length specify "textLength"
					textLength = 0;
					for ( int i = 0; i < lineCount; i++ )
					{
						textLength += (Int16)asText[ i ].Length;
					}

					// for each transition line, add a delimit eof
					textLength += (Int16)( lineCount + 1 );
					writer.Write( textLength );
					
					for ( int i = 0; i < lineCount; i++ )
					{
						writer.Write( (Int16)asText[ i ].Length );
						writer.Write( asText[ i ].ToCharArray() );
					}
					Int16 sReserved = 0;
					writer.Write( sReserved );
				}

				// write hyper-link
				writer.Write( (Int16)( this.LinkTarget.Length + 1 ) );
				writer.Write( this.LinkTarget.ToCharArray() );
				
				// delimit eof
				Int16 sReserved2 = 0;
				writer.Write( sReserved2 );
			}
			else
			{
				writer.Write( this.Left );
				writer.Write( this.Top );
				writer.Write( this.Width );
				writer.Write( this.Height );

				writer.Write( this.text );

				writer.Write( this.LinkTarget );
			}
		}

		/// <summary>
		/// Returns page offset
		/// </summary>
		/// <returns></returns>
		public override float PageOffset()
		{
			return this.Top;
		}

		#region ISearchable members

		internal override bool IsTextSearchable
		{
			get
			{
				return true;
			}
		}

		internal override void SearchInit( bool reverse )
		{
			// Search runs over the joined text, so hit positions index into this.text including
			// newlines.
			base.strSearchText = this.text;
			if ( !reverse )
				base.nSearchPos = 0;
			else
				base.nSearchPos = base.strSearchText.Length - 1;
		}

		#endregion

		#region IExportable members

		/// <summary>
		/// Render
		/// </summary>
		/// <param name="context"></param>
		internal override void Render( RenderContext context )
		{
			try
			{
				// initialize default base colors with context colors
				Color fore = context.ForeColor;
				Color back = context.BackColor;
				Color foreBW = context.ForeColor;
				Color backBW = context.BackColor;
                
				// use the hyperlink and search result colors of the document
				if ( null != this.page.Pages )
				{
					// Without a pages collection the context colors stay in use for both normal
					// and hit text.
					fore = this.page.Pages.Document.UserPreferences.HyperLinkForeColor;
					back = this.page.Pages.Document.UserPreferences.HyperLinkBackColor;
					foreBW = this.page.Pages.Document.UserPreferences.SearchResultsForeColor;
					backBW = this.page.Pages.Document.UserPreferences.SearchResultsBackColor;
				}

				// selected and underline
				Font newFont;

				// Without a pages collection the context font stays in use as well.
				if ( null != this.page.Pages && this.page.Pages.Document.UserPreferences.HyperLinkUnderline != context.state.font.Underline )
				{
					// if not same, need to build a new base
					FontStyle fsNew = context.state.font.Style;
					// Only adds underline; a preference for no underline on an underlined font
					// still produces an underline.
					fsNew |= FontStyle.Underline;
					// important to have a new object extracted from the base
					newFont = new Font( context.state.font, fsNew );
				}
				else
				{
					newFont = context.state.font;
				}

				// get bounds to use in API draw
				drawBounds.X = context.origin.X + this.Left;
				drawBounds.Y = context.origin.Y + this.Top;
				drawBounds.Width = this.Width;
				drawBounds.Height = this.Height;

				// create measurement object
				if ( CanvasItem.textPainter == null )
					CanvasItem.textPainter = new TextPainter();

				// set options
				CanvasItem.textPainter.isPrinting = context.Printing;
				CanvasItem.textPainter.angle = context.TextAngle;

				// get default things from graphics object
				CanvasItem.textPainter.align = context.state.textAlign;
				CanvasItem.textPainter.valign = context.state.verticalAlign;
				CanvasItem.textPainter.wordWrap = context.state.wordWrap;
				CanvasItem.textPainter.lineSpacing = context.state.lineSpacing;

				CanvasItem.textPainter.Text = this.text;

				// A nMatchStart of -1 means no search hit on this item.
				if ( nMatchStart != -1 )
				{
					// draw text in pieces with specific colors to show search hit
					CanvasItem.textPainter.search = true;

					// A hit at the start and a hit at the end can both add ranges for the same
					// text.
					if ( nMatchStart == 0 )
					{
						// add selected search text (found)
						CanvasItem.textPainter.appendText( 0, nMatchEnd, newFont, foreBW, backBW );
						// add second portion of text (not found)
						CanvasItem.textPainter.appendText( nMatchEnd, text.Length, newFont, fore, back );
					}

					if ( nMatchStart + nMatchEnd == text.Length )
					{
						CanvasItem.textPainter.appendText( 0, text.Length - nMatchEnd, newFont, fore, back );
						CanvasItem.textPainter.appendText( nMatchStart, text.Length, newFont, foreBW, backBW );
					}
					else
					{
						// add first portion of text (not found)
						CanvasItem.textPainter.appendText( 0, nMatchStart, context.state.font, fore, back );

						// add selected search text (found)
						CanvasItem.textPainter.appendText( nMatchStart, nMatchStart + nMatchEnd, newFont, foreBW, backBW );

						// add second portion of text (not found)
						CanvasItem.textPainter.appendText( nMatchStart + this.nMatchEnd, text.Length, newFont, fore, back );
					}
				}
				else
				{
					// draw entire text using existing font but new color
					CanvasItem.textPainter.appendText( 0, text.Length, newFont, fore, back );
				}

				// finalize diaplay level information and draw
				CanvasItem.textPainter.Render( context.surface, drawBounds );

				CanvasItem.textPainter.Reset();
			}
			catch ( OverflowException )
			{
				// just ignore and go on.
			}
		}

		#endregion

		#endregion

		#region Serializer Access

		[EditorBrowsable( EditorBrowsableState.Never )]
		public string Text
		{
			get
			{
				return this.text;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public RectangleF Bounds
		{
			get
			{
				RectangleF rv = RectangleF.Empty;

				rv.X = this.Left;
				rv.Y = this.Top;
				rv.Width = this.Width;
				rv.Height = this.Height;

				return rv;
			}
		}

		#endregion
	}
}

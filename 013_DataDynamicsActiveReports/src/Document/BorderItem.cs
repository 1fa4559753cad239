/*
 * Draws a Border inside a rectangle given in inches, and saves it to and loads it from the binary
 * document stream in several format versions. CreateRead builds an empty item through the private
 * constructor and lets Read fill in the border and the bounds. From version 5, Read also fills
 * four per-side widths. Write emits the same fields after the base item data. Render shifts the
 * stored rectangle by the context origin and hands it, with the side widths, to Border.Render.
 * ExtensionItem, in the same file, only carries a 16-bit number through reading and writing and
 * draws nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
namespace DataDynamics.ActiveReports.Document
{
	public class BorderItem : CanvasItem
	{
		private Border _border;
		/// <summary>
		/// Position and size in inches, relative to the origin supplied at render time.
		/// </summary>
		private RectangleF _bounds = RectangleF.Empty;

		/// <summary>
		/// The per-side widths stay 0 unless the longer constructor sets them or a file of version
		/// 5 or later is read.
		/// </summary>
		private float _topBorderWidth = 0;
		private float _leftBorderWidth = 0;
		private float _bottomBorderWidth = 0;
		private float _rightBorderWidth = 0;

		/// <summary>
		/// Within this class only CreateRead uses this constructor; Read fills in the fields
		/// afterwards.
		/// </summary>
		private BorderItem() : base( CanvasType.Border )
		{}

		internal BorderItem( Border border, float left, float top, float width, float height ) : base( CanvasType.Border )
		{
			this._border = border;
			this._bounds.X = left;
			this._bounds.Y = top;
			this._bounds.Width = width;
			this._bounds.Height = height;
		}

		internal BorderItem( Border border, float left, float top, float width, float height,
			float bWidthT, float bWidthL, float bWidthB, float bWidthR )
			: this( border, left, top, width, height )
		{
			this._topBorderWidth = bWidthT;
			this._leftBorderWidth = bWidthL;
			this._bottomBorderWidth = bWidthB;
			this._rightBorderWidth = bWidthR;
		}

		public override CanvasItem Clone()
		{
			return new BorderItem( _border, _bounds.Left, _bounds.Top, _bounds.Width, _bounds.Height,
				_topBorderWidth, _leftBorderWidth, _bottomBorderWidth, _rightBorderWidth );
		}

		public override string ToString()
		{
			// A missing border is filled in before formatting, so calling ToString can set this
			// field.
			if( _border == null ) _border = new Border();
			return string.Format(
				"BorderItem {0} Top: {1:0.0000} Left: {2:0.0000} Width: {3:0.0000} Height: {4:0.0000}",
				_border, _bounds.Top, _bounds.Left, _bounds.Width, _bounds.Height );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public static BorderItem CreateRead( BinaryReader reader, short fileVersion )
		{
			BorderItem item = new BorderItem();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			// An item made by CreateRead still has a null border, so one is created here to read
			// into.
			if( _border == null )
			{
				_border = new Border();
			}
			_border.Read( reader, fileVersion );
			// Files before version 3 store left, top, right and bottom as integer twips. Width and
			// height are recovered by subtracting left and top; for example, left 1.0 and right
			// 3.0 inches give a width of 2.0.
			if( fileVersion < 3 )
			{
				_bounds.X = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
				_bounds.Y = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
				_bounds.Width = UnitConverter.TwipsToInchesX( reader.ReadInt32() ) - _bounds.X;
				_bounds.Height = UnitConverter.TwipsToInchesX( reader.ReadInt32() ) - _bounds.Y;
			}
			else
			{
				_bounds.X = reader.ReadSingle();
				_bounds.Y = reader.ReadSingle();
				_bounds.Width = reader.ReadSingle();
				_bounds.Height = reader.ReadSingle();
				// Per-side widths exist only from version 5, so older files leave them at 0.
				if( fileVersion > 4 )
				{
					_topBorderWidth = reader.ReadSingle();
					_leftBorderWidth = reader.ReadSingle();
					_bottomBorderWidth = reader.ReadSingle();
					_rightBorderWidth = reader.ReadSingle();
				}
			}
		}

		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			// The base item data is written first; the border and the bounds follow in the order
			// Read consumes them.
			base.Write( writer, fileVersion );
			if( _border == null )
			{
				_border = new Border();
			}
			_border.Write( writer, fileVersion );
			// The legacy layout stores the right and bottom edges rather than width and height,
			// which matches the subtraction in Read.
			if( fileVersion < 3 )
			{
				writer.Write( UnitConverter.ToTwipsX( _bounds.X ) );
				writer.Write( UnitConverter.ToTwipsY( _bounds.Y ) );
				writer.Write( UnitConverter.ToTwipsX( _bounds.Right ) );
				writer.Write( UnitConverter.ToTwipsY( _bounds.Bottom ) );
			}
			else
			{
				writer.Write( _bounds.X );
				writer.Write( _bounds.Y );
				writer.Write( _bounds.Width );
				writer.Write( _bounds.Height );
				if( fileVersion > 4 )
				{
					writer.Write( _topBorderWidth );
					writer.Write( _leftBorderWidth );
					writer.Write( _bottomBorderWidth );
					writer.Write( _rightBorderWidth );
				}
			}
		}

		internal override void Render( RenderContext context )
		{
			// An OverflowException while drawing is swallowed, so only this border is skipped and
			// the rest of the page still renders.
			try
			{
				float x1 = context.origin.X + _bounds.X;
				float y1 = context.origin.Y + _bounds.Y;
				// Adding the context origin places the item on the page; for example, origin X 0.5
				// and bounds X 0.25 give a left edge at 0.75.
				RectangleF newBounds = RectangleF.FromLTRB( x1, y1, x1 + _bounds.Width, y1 + _bounds.Height );
				_border.Render( context.Graphics, newBounds,
					_topBorderWidth, _leftBorderWidth, _bottomBorderWidth, _rightBorderWidth, context.Printing );
			}
			catch( OverflowException )
			{
			}
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public Border InternalBorder
		{
			get { return _border; }
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public RectangleF Bounds
		{
			get { return _bounds; }
			set { _bounds = value; }
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public float TopBorderWidth
		{
			get { return _topBorderWidth; }
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public float LeftBorderWidth
		{
			get { return _leftBorderWidth; }
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public float BottomBorderWidth
		{
			get { return _bottomBorderWidth; }
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public float RightBorderWidth
		{
			get { return _rightBorderWidth; }
		}
	}

	/// <summary>
	/// internal
	/// </summary>
	internal class ExtensionItem : CanvasItem
	{
		/// <summary>
		/// Read from and written to the stream as two bytes; nothing here draws it.
		/// </summary>
		private ushort _extItemID = 0;

		internal ExtensionItem() : base( CanvasType.Extension )
		{}

		public override CanvasItem Clone()
		{
			return new ExtensionItem();
		}

		public override string ToString()
		{
			return string.Format( "Extension" );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public static ExtensionItem CreateRead( BinaryReader reader, short fileVersion )
		{
			ExtensionItem item = new ExtensionItem();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			_extItemID = reader.ReadUInt16();
		}

		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			base.Write( writer, fileVersion );
			writer.Write( _extItemID );
		}

		/// <summary>
		/// Extension items produce no visual output.
		/// </summary>
		internal override void Render( RenderContext context )
		{}
	}
}

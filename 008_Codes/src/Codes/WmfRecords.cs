using System;

namespace Codes
{
	/**
	* 
	* This Record is an abstract base class for EMF records.
	* 
	*/
	abstract class WmfRecord 
	{
		virtual public RecordType RecordType
		{
			get
			{
				return this.type;
			}
		}
		virtual public int RecordSize
		{
			get
			{
				return this.size;
			}
		}
		public abstract void Render( DataDynamics.GDI.RenderDevice renderDevice );
		protected WmfRecord( RecordType recordType, int recordSize )
		{
			this.type = recordType;
			this.size = recordSize;
		}
		public override string ToString()
		{
			return string.Format( "{0} ({1})", RecordType, RecordSize - 8 );
		}

		#region Attributes
		// the record type
		private RecordType type;
		// the record size
		private int size;
		#endregion

	} // abstract class WmfRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record specifies the transfer of a block of pixels from a source bitmap to a destination rectangle,
	* together with a blend function.
	* 
	*/

	internal class AlphaBlendRecord : WmfRecord
	{
		private const byte AlphaFormatNone = 0;
		private const byte AlphaFormatSourceAlpha = 1;

		// Constructor
		public AlphaBlendRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.AlphaBlend )
			{
				throw new System.ArgumentOutOfRangeException( "recordType" );
			}
			long recordEnd = reader.BaseStream.Position + recordSize - 8;
			boundsRect = DataDynamics.GDI.BoundsRect.Read( reader );
			destX = reader.ReadInt32();
			destY = reader.ReadInt32();
			destWidth = reader.ReadInt32();
			destHeight = reader.ReadInt32();
			blendOperation = reader.ReadByte();
			blendFlags = reader.ReadByte();
			sourceConstantAlpha = reader.ReadByte();
			alphaFormat = reader.ReadByte();
			srcX = reader.ReadInt32();
			srcY = reader.ReadInt32();

			// transformation
			float m11 = reader.ReadSingle();
			float m12 = reader.ReadSingle();
			float m21 = reader.ReadSingle();
			float m22 = reader.ReadSingle();
			float dx = reader.ReadSingle();
			float dy = reader.ReadSingle();
			transform = new System.Drawing.Drawing2D.Matrix( m11, m12, m21, m22, dx, dy );

			backgroundColorValue = reader.ReadInt32();
			backgroundColor = System.Drawing.ColorTranslator.FromWin32( backgroundColorValue );
			usage = ( DataDynamics.GDI.DibColorUsage )reader.ReadInt32();
			bitmapInfoOffset = reader.ReadInt32();
			bitmapInfoSize = reader.ReadInt32();
			bitsOffset = reader.ReadInt32();
			bitsSize = reader.ReadInt32();
			srcWidth = reader.ReadInt32();
			srcHeight = reader.ReadInt32();

			if ( bitmapInfoSize > 0 && bitsSize > 0 )
			{
				if ( ( long )bitmapInfoSize + bitsSize > recordSize || recordEnd > reader.BaseStream.Length )
				{
					throw new System.ArgumentOutOfRangeException( "recordSize" );
				}
				byte[] buf = new byte[ bitmapInfoSize ];
				reader.Read( buf, 0, buf.Length );
				byte[] pbits = new byte[ bitsSize ];
				reader.Read( pbits, 0, pbits.Length );
				System.IO.MemoryStream ms = new System.IO.MemoryStream( DataDynamics.GDI.CompressedImageWriter.SIZE + bitmapInfoSize + bitsSize );
				DataDynamics.GDI.CompressedImageWriter fileHeader = new DataDynamics.GDI.CompressedImageWriter();
				fileHeader.FileSize = DataDynamics.GDI.CompressedImageWriter.SIZE + bitmapInfoSize + bitsSize; // FileSize
				fileHeader.Offset = DataDynamics.GDI.CompressedImageWriter.SIZE + bitmapInfoSize - 2; // bfOffBits
				fileHeader.Save( ms );
				ms.Write( buf, 0, buf.Length );
				ms.Write( pbits, 0, pbits.Length );
				ms.Position = 0;
				bitmap = System.Drawing.Image.FromStream( ms ) as System.Drawing.Bitmap;
			}
		}

		public override string ToString()
		{
			return string.Format( "{0}", base.ToString() );
		}

		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			if ( bitmap != null && bitsSize > 0 && bitmapInfoSize > 0 ) // we have a bitmap
			{
				System.Drawing.Rectangle bounds = new System.Drawing.Rectangle( destX, destY, destWidth, destHeight );
				System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle( srcX, srcY, srcWidth, srcHeight );
				bitmap.MakeTransparent();
				renderDevice.DrawImage( bitmap, bounds, srcRect );
			}
			else
			{
				System.Drawing.Brush save = renderDevice.CurrentBrush;
				if ( blendOperation == ( byte )'B' && sourceConstantAlpha == 0 && alphaFormat == 0 )
				{ // black
					// save the brush, add the new one
					renderDevice.CurrentBrush = System.Drawing.Brushes.Black;
					renderDevice.Rectangle( destX, destY, destWidth, destHeight );
				}
				else if ( blendOperation == ( byte )'b' && sourceConstantAlpha == 0xFF && alphaFormat == 0 )
				{ // white
					renderDevice.CurrentBrush = System.Drawing.Brushes.White;
					renderDevice.Rectangle( destX, destY, destWidth, destHeight );
				}
				// restore the previous render brush
				renderDevice.CurrentBrush = save;
			}
		}

		public void Refresh()
		{
		}

		private void ReleaseBitmap( bool disposing )
		{
			if ( disposing && bitmap != null )
			{
				bitmap.Dispose();
			}
		}

		~AlphaBlendRecord()
		{
			ReleaseBitmap( false );
		}

		#region Attributes

		private System.Drawing.Drawing2D.Matrix transform;
		private System.Drawing.Color backgroundColor;
		private DataDynamics.GDI.BoundsRect boundsRect;
		// the destination rectangle
		private int destX;
		private int destY;
		private int destWidth;
		private int destHeight;

		// blend function
		private byte blendOperation;
		private byte blendFlags;
		private byte sourceConstantAlpha; // SourceConstantAlpha [0..255]
		private byte alphaFormat; // AlphaFormat

		private int srcX;
		private int srcY;

		private float transformM11;
		private float transformM12;
		private float transformM21;
		private float transformM22;
		private float transformDx;
		private float transformDy;

		private int backgroundColorValue;
		private DataDynamics.GDI.DibColorUsage usage;

		private int bitmapInfoOffset; // offset of the bitmap info
		private int bitmapInfoSize; // size of the bit info

		private int bitsOffset; // offset of bitmap bits
		private int bitsSize; // size of bitmap

		private int srcWidth;
		private int srcHeight;

		// a bitmap object to render the image
		private System.Drawing.Bitmap bitmap;
		#endregion

	} // class AlphaBlendRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record defines an elliptical arc.
	* 
	*/

	internal class ArcRecord : WmfRecord
	{
		private enum ArcDirection
		{
			Counterclockwise = 0,
			Clockwise = 1
		}; // enum ArcDirection

		// Constructor
		public ArcRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.Arc )
			{
				throw new System.ArgumentException( "recordType" );
			}
			Bounds = DataDynamics.GDI.BoundsRect.Read( reader );
			StartPoint = new System.Drawing.Point( reader.ReadInt32(), reader.ReadInt32() );
			EndPoint = new System.Drawing.Point( reader.ReadInt32(), reader.ReadInt32() );
		}
		public override string ToString()
		{
			return string.Format( "{0} box: {1} Start {2} End {3}", base.ToString(), Bounds.ToString(), StartPoint.ToString(), EndPoint.ToString() );
		}
		private void AppendArcSegment( DataDynamics.GDI.RenderDevice renderDevice, System.Collections.ArrayList arrayOfPoints, System.Drawing.PointF[] corners, double angleStart, double angleEnd, bool addMoveTo )
		{
			double[] xs = new double[ 4 ];
			double[] ys = new double[ 4 ];

			double angle = ( angleEnd - angleStart ) / 2;
			if ( Math.Abs( angle ) > 0.00000001 )
			{
				double controlWeight = 4 / 3.0 * ( 1 - Math.Cos( angle ) ) / Math.Sin( angle );
				xs[ 0 ] = Math.Cos( angleStart );
				ys[ 0 ] = Math.Sin( angleStart );
				xs[ 1 ] = xs[ 0 ] - controlWeight * ys[ 0 ];
				ys[ 1 ] = ys[ 0 ] + controlWeight * xs[ 0 ];
				xs[ 3 ] = Math.Cos( angleEnd );
				ys[ 3 ] = Math.Sin( angleEnd );
				xs[ 2 ] = xs[ 3 ] + controlWeight * ys[ 3 ];
				ys[ 2 ] = ys[ 3 ] - controlWeight * xs[ 3 ];
			}
			else
			{
				for ( int i = 0; i < 4; ++i )
				{
					xs[ i ] = Math.Cos( angleStart );
					ys[ i ] = Math.Sin( angleStart );
				}
			}

			System.Drawing.PointF toPoint = System.Drawing.PointF.Empty;

			if ( addMoveTo )
			{
				FromUnitCircle( corners, xs[ 0 ], ys[ 0 ], ref toPoint );
				renderDevice.MoveTo( System.Drawing.Point.Round( toPoint ) );
			}

			for ( int n = 1; n < 4; ++n )
			{
				FromUnitCircle( corners, xs[ n ], ys[ n ], ref toPoint );
				arrayOfPoints.Add( new System.Drawing.PointF( toPoint.X, toPoint.Y ) );
			}
		}
		private static void ToUnitCircle( System.Drawing.PointF[] corners, ref System.Drawing.PointF point, ref double x, ref double y )
		{
			x = ( double )( point.X - corners[ 0 ].X ) / ( double )( ( corners[ 1 ].X - corners[ 0 ].X ) ) * 2.0 - 1.0;
			y = ( double )( point.Y - corners[ 0 ].Y ) / ( double )( ( corners[ 1 ].Y - corners[ 0 ].Y ) ) * 2.0 - 1.0;
		}
		private static void FromUnitCircle( System.Drawing.PointF[] corners, double x, double y, ref System.Drawing.PointF point )
		{
			point.X = ( float )( corners[ 0 ].X + ( corners[ 1 ].X - corners[ 0 ].X ) * 0.5 * ( x + 1 ) );
			point.Y = ( float )( corners[ 0 ].Y + ( corners[ 1 ].Y - corners[ 0 ].Y ) * 0.5 * ( y + 1 ) );
		}
		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			System.Drawing.PointF[] corners = new System.Drawing.PointF[ 2 ];
			corners[ 0 ].X = ( float )Bounds.Left;
			corners[ 0 ].Y = ( float )Bounds.Top;
			corners[ 1 ].X = ( float )Bounds.Right;
			corners[ 1 ].Y = ( float )Bounds.Bottom;
			System.Drawing.PointF p3 = StartPoint;
			System.Drawing.PointF p4 = EndPoint;

			float t;
			if ( corners[ 0 ].X > corners[ 1 ].X )
			{
				t = corners[ 0 ].X;
				corners[ 0 ].X = corners[ 1 ].X;
				corners[ 1 ].X = t;
			}
			if ( corners[ 0 ].Y > corners[ 1 ].Y )
			{
				t = corners[ 0 ].Y;
				corners[ 0 ].Y = corners[ 1 ].Y;
				corners[ 1 ].Y = t;
			}

			double x = 0, y = 0;

			ToUnitCircle( corners, ref p3, ref x, ref y );
			double arc1 = ( float )System.Math.Atan2( y, x );
			ToUnitCircle( corners, ref p4, ref x, ref y );
			double arc2 = ( float )System.Math.Atan2( y, x );

			// force clockwise
			ArcDirection direction = ArcDirection.Clockwise;
			switch ( direction )
			{
				case ArcDirection.Counterclockwise:
				{
					if ( arc2 <= arc1 )
						arc2 += 2.0 * System.Math.PI;
					break;
				}
				default:
				case ArcDirection.Clockwise:
				{
					if ( arc2 >= arc1 )
						arc2 -= 2.0 * System.Math.PI;
					break;
				}
			} // switch

			System.Collections.ArrayList arrayOfPoints = new System.Collections.ArrayList();
			double a1 = 0;
			double a2 = 0;
			bool first = true;
			bool done = false;
			do
			{
				if ( first )
				{
					a1 = arc1;
					switch ( direction )
					{
						case ArcDirection.Counterclockwise:
						{
							a2 = ( System.Math.Floor( arc1 / ( System.Math.PI / 2 ) ) + 1 ) * ( System.Math.PI / 2 );
							break;
						}
						default:
						case ArcDirection.Clockwise:
						{
							a2 = ( System.Math.Ceiling( arc1 / ( System.Math.PI / 2 ) ) - 1 ) * ( System.Math.PI / 2 );
							break;
						}
					} // switch
				}
				else
				{
					a1 = a2;
					switch ( direction )
					{
						case ArcDirection.Counterclockwise:
						{
							a2 += ( System.Math.PI / 2 );
							break;
						}
						default:
						case ArcDirection.Clockwise:
						{
							a2 -= ( System.Math.PI / 2 );
							break;
						}
					} // switch
				}

				if ( ( direction == ArcDirection.Counterclockwise && arc2 < a2 ) || ( direction == ArcDirection.Clockwise && arc2 > a2 ) )
				{
					a2 = arc2;
					done = true;
				}

				AppendArcSegment( renderDevice, arrayOfPoints, corners, a1, a2, first );
				first = false;
			} while ( !done );

			// convert to point array
			int n = arrayOfPoints.Count;
			System.Drawing.PointF[] points = new System.Drawing.PointF[ n ];
			for ( int i = 0; i < n; ++i )
			{
				points[ i ] = ( System.Drawing.PointF )arrayOfPoints[ i ];
			}
			renderDevice.DrawBeziersTo( points );
		}

		#region attributes

		// bounds of the box
		public DataDynamics.GDI.BoundsRect Bounds;

		public System.Drawing.PointF StartPoint;
		public System.Drawing.PointF EndPoint;

		#endregion

	} // class ArcRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record defines the background color to use for text, hatched brushes, and pens.
	* 
	*/

	internal class SetBackgroundColorRecord : WmfRecord
	{
		private System.Drawing.Color color;

		// Constructor
		public SetBackgroundColorRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			color = System.Drawing.ColorTranslator.FromWin32( reader.ReadInt32() );
		}
		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			renderDevice.BackgroundColor = color;
		}
	} // class SetBackgroundColorRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record begins a path bracket.
	* 
	*/

	internal class BeginPathRecord : WmfRecord
	{
		// Constructor
		public BeginPathRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.BeginPath )
			{
				throw new System.ArgumentException( "Must be BeginPath", "recordType" );
			}
		}
		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			renderDevice.BeginPath();
		}

	} // class BeginPathRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record contains the result of a bit-block transfer of pixels from a source bitmap into a rectangle.
	* 
	*/

	internal class BitBltRecord : WmfRecord
	{
		// Constructor
		public BitBltRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.BitBlt )
			{
				throw new System.ArgumentException( "recordType must be BitBlt", "recordType" );
			}
			long recordEnd = reader.BaseStream.Position + recordSize - 8;

			boundsRect = DataDynamics.GDI.BoundsRect.Read( reader );
			destX = reader.ReadInt32(); // destination upper left
			destY = reader.ReadInt32();
			destWidth = reader.ReadInt32(); // size of destination
			destHeight = reader.ReadInt32();
			rasterOperation = ( DataDynamics.GDI.RasterOperation )( uint )reader.ReadInt32(); // raster operation code
			srcX = reader.ReadInt32(); // source upper left
			srcY = reader.ReadInt32();
			float m11 = reader.ReadSingle();
			float m12 = reader.ReadSingle();
			float m21 = reader.ReadSingle();
			float m22 = reader.ReadSingle();
			float dx = reader.ReadSingle();
			float dy = reader.ReadSingle();

			// xform
			transform = new System.Drawing.Drawing2D.Matrix( m11, m12, m21, m22, dx, dy );

			int bgColor = reader.ReadInt32();
			backgroundColor = System.Drawing.ColorTranslator.FromWin32( bgColor );
			usage = ( DataDynamics.GDI.DibColorUsage )reader.ReadInt32();
			bitmapInfoOffset = reader.ReadInt32();
			bitmapInfoSize = reader.ReadInt32();
			bitsOffset = reader.ReadInt32();
			bitsSize = reader.ReadInt32();

			BitmapInfo src = new BitmapInfo();
			//reading into BitmapInfo before BitmapHandle
			src.Header.SizeImage = 0;

			if ( bitmapInfoSize > 0 )
			{
				src.Header.Size = reader.ReadUInt32(); // Size
				src.Header.Width = reader.ReadInt32(); // width
				src.Header.Height = reader.ReadInt32(); // height
				src.Header.Planes = reader.ReadInt16(); // Planes
				src.Header.BitCount = reader.ReadInt16(); // BitCount
				src.Header.Compression = reader.ReadUInt32(); // Compression
				src.Header.SizeImage = reader.ReadUInt32(); // SizeImage
				src.Header.XPelsPerMeter = reader.ReadInt32(); // x pels per meter
				src.Header.YPelsPerMeter = reader.ReadInt32(); // y pels per meter
				src.Header.ClrUsed = reader.ReadUInt32(); // clrUsed
				src.Header.ClrImportant = reader.ReadUInt32(); // clrImportant
			}
			if ( bitsSize > 0 )
			{
				long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
				reader.ReadBytes(( int )System.Math.Max( 0L, System.Math.Min( ( long )src.Header.SizeImage, remaining ) ) );
			}

			if ( bitmapInfoSize > 0 && bitsSize > 0 )
			{
				if ( ( long )bitmapInfoSize + bitsSize > recordSize || recordEnd > reader.BaseStream.Length )
				{
					throw new System.ArgumentException( "recordSize" );
				}
				byte[] buf = new byte[ bitmapInfoSize ];
				reader.Read( buf, 0, buf.Length );
				byte[] pbits = new byte[ bitsSize ];
				reader.Read( pbits, 0, pbits.Length );
				System.IO.MemoryStream ms = new System.IO.MemoryStream( DataDynamics.GDI.CompressedImageWriter.SIZE + bitmapInfoSize + bitsSize );
				DataDynamics.GDI.CompressedImageWriter fileHeader = new DataDynamics.GDI.CompressedImageWriter();
				fileHeader.FileSize = DataDynamics.GDI.CompressedImageWriter.SIZE + bitmapInfoSize + bitsSize; // FileSize
				fileHeader.Offset = DataDynamics.GDI.CompressedImageWriter.SIZE + bitmapInfoSize - 2; // bfOffBits
				fileHeader.Save( ms );
				ms.Write( buf, 0, buf.Length );
				ms.Write( pbits, 0, pbits.Length );
				ms.Position = 0;
				image = System.Drawing.Image.FromStream( ms );
			}
		}
		public override string ToString()
		{
			return string.Format( "{0} ROP {1} Bounds {2}", base.ToString(), rasterOperation, boundsRect.ToString() );
		}
		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			if ( image != null ) // we have a bitmap
			{
				System.Drawing.Rectangle bounds = new System.Drawing.Rectangle( destX, destY, destWidth, destHeight );
				System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle( srcX, srcY, destWidth, destHeight );
				renderDevice.DrawImage( image, bounds, srcRect );
			}
			else
			{
				System.Drawing.Rectangle r = new System.Drawing.Rectangle( destX, destY, destWidth, destHeight );

				outline = new System.Drawing.PointF[ 5 ];
				outline[ 0 ].X = r.Left;
				outline[ 0 ].Y = r.Top;

				outline[ 1 ].X = r.Left;
				outline[ 1 ].Y = r.Bottom;

				outline[ 2 ].X = r.Right;
				outline[ 2 ].Y = r.Bottom;

				outline[ 3 ].X = r.Right;
				outline[ 3 ].Y = r.Top;

				outline[ 4 ].X = r.Left;
				outline[ 4 ].Y = r.Top;

				switch ( rasterOperation )
				{
					case DataDynamics.GDI.RasterOperation.BlackNess: // blackness
					{
						renderDevice.FillRectangle( r.X, r.Y, r.Width, r.Height, System.Drawing.Color.Black );
						break;
					}
					case DataDynamics.GDI.RasterOperation.WhiteNess: // whiteness
					{
						renderDevice.FillRectangle( r.X, r.Y, r.Width, r.Height, System.Drawing.Color.White );
						break;
					}
					case ( DataDynamics.GDI.RasterOperation )( 0x00f00021 ): // pattern copy
					{
						renderDevice.Polygon( outline );
						break;
					}
					case ( DataDynamics.GDI.RasterOperation )( 0x005A0049 ): // pattern invert
					{
						System.Drawing.SolidBrush solidBrush = renderDevice.CurrentBrush as System.Drawing.SolidBrush;
						if ( solidBrush == null )
						{
							renderDevice.Polygon( outline );
						}
						else
						{
							renderDevice.FillRectangle( r.X, r.Y, r.Width, r.Height, solidBrush.Color );
						}
						break;
					}
				} // switch
			}
		}

		[System.Runtime.InteropServices.StructLayout( System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto )]
		private struct BitmapInfoHeader
		{
			public uint Size; // DWORD Size;  Specifies the number of bytes required by the structure    
			public int Width; // LONG Width;   Specifies the width of the bitmap, in pixels   
			public int Height; // LONG Height;   Specifies the height of the bitmap, in pixels   
			public short Planes; // WORD Planes;   Not used; must be set to 1   
			public short BitCount; // WORD BitCount;   Specifies the number of bits per pixel   
			public uint Compression; // DWORD Compression;  Specifies the type of compression for a compressed bottom-up bitmap (top-down DIBs cannot be compressed)  
			public uint SizeImage; // DWORD SizeImage;   Specifies the size, in bytes, of the image    
			public int XPelsPerMeter; // LONG XPelsPerMeter;   Specifies the horizontal resolution, in pixels per meter, of the target device for the bitmap    
			public int YPelsPerMeter; // LONG YPelsPerMeter;   Specifies the vertical resolution, in pixels per meter, of the target device for the bitmap    
			public uint ClrUsed; // DWORD ClrUsed;   Specifies the number of color indices in the color table that are actually used by the bitmap    
			public uint ClrImportant; // DWORD ClrImportant;   Specifies the number of color indices that are considered important for displaying the bitmap   
		} // struct BitmapInfoHeader

		[System.Runtime.InteropServices.StructLayout( System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto )]
		private struct BitmapInfo
		{
			public BitmapInfoHeader Header;
			public RgbQuad[] Colors;
		} // struct BitmapInfo

		[System.Runtime.InteropServices.StructLayout( System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto )]
		private struct RgbQuad
		{
			public byte Blue; 
			public byte Green; 
			public byte Red; 
			public byte Reserved;
		} // struct RgbQuad

		#region Attributes

		// dest coords
		private DataDynamics.GDI.BoundsRect boundsRect;
		private int destX; // dest upper left
		private int destY;
		private int destWidth; // dest size
		private int destHeight;
		private DataDynamics.GDI.RasterOperation rasterOperation;
		private int srcX; // source upper left
		private int srcY;
		private System.Drawing.Drawing2D.Matrix transform;
		private System.Drawing.Color backgroundColor;
		private DataDynamics.GDI.DibColorUsage usage;
		private int bitmapInfoOffset;
		private int bitmapInfoSize;
		private int bitsOffset;
		private int bitsSize;

		// a bitmap object to render the image
		private System.Drawing.Image image;

		private System.Drawing.PointF[] outline;
		#endregion

	} // class BitBltRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record defines a clipping region and an operation to combine that region with the current clipping region.
	* 
	*/

	internal class IntersectClipRecord : WmfRecord
	{
		// Constructor
		public IntersectClipRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.IntersectClipRect && recordType != RecordType.ExcludeClipRect )
			{
				throw new System.ArgumentException( "invalid recordType" );
			}
			clipRect = DataDynamics.GDI.BoundsRect.Read( reader );
		}
		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			if ( RecordType == RecordType.IntersectClipRect )
			{
				renderDevice.IntersectClip( System.Drawing.Rectangle.FromLTRB( clipRect.Left, clipRect.Top, clipRect.Right, clipRect.Bottom ) );
			}
		}
		public override string ToString()
		{
			return string.Format( "IntersectClip: {0}", clipRect.ToString() );
		}
		#region Attributes

		private DataDynamics.GDI.BoundsRect clipRect;

		#endregion
	} // class IntersectClipRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record closes a previously opened figure in a path.
	* 
	*/

	internal class CloseFigureRecord : WmfRecord
	{
		// Constructor
		public CloseFigureRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.CloseFigure )
			{
				throw new System.ArgumentException( "Expected CloseFigure", "recordType" );
			}
		}
		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			renderDevice.CloseFigure();
		}

	} // class CloseFigureRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record creates a logical brush for subsequent use as the selected brush for the playback device context.
	* 
	*/

	internal class CreateBrushRecord : WmfRecord
	{
		internal struct BrushDefinition
		{
			public DataDynamics.GDI.BrushStyle Style; // Style
			public int Color; // Color for solid brush style or background color for hatch brush style
			public DataDynamics.GDI.HatchStyle2 Hatch; // hatch style

			public static BrushDefinition Read( System.IO.BinaryReader reader )
			{
				BrushDefinition data = new BrushDefinition();
				data.Style = ( DataDynamics.GDI.BrushStyle )( uint )reader.ReadInt32();
				data.Color = reader.ReadInt32();
				data.Hatch = ( DataDynamics.GDI.HatchStyle2 )reader.ReadInt32();
				return data;
			}
			public override string ToString()
			{
				return string.Format( "{0} {1} {2}",
				  Style.ToString(),
				  System.Drawing.ColorTranslator.FromWin32( Color ).ToString(),
				  Hatch.ToString() );
			}
		} // struct BrushDefinition

		// Constructor
		public CreateBrushRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.CreateBrushIndirect )
			{
				throw new System.ArgumentOutOfRangeException( "recordType" );
			}
			brushIndex = reader.ReadInt32();
			definition = BrushDefinition.Read( reader );
		}
		public override string ToString()
		{
			return string.Format( "{0} {1} {2}", base.ToString(), brushIndex, definition.ToString() );
		}
		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			System.Drawing.Brush brush;

			switch ( definition.Style ) // Style
			{
				case ( DataDynamics.GDI.BrushStyle )( 0x0000 ): // BS_SOLID SolidBrush
				{
					brush = new System.Drawing.SolidBrush( System.Drawing.ColorTranslator.FromWin32( definition.Color ) );
					break;
				}
				case ( DataDynamics.GDI.BrushStyle )( 0x0002 ): // BS_HATCHED HatchBrush
				{
					System.Drawing.Drawing2D.HatchStyle hs = System.Drawing.Drawing2D.HatchStyle.Horizontal;
					switch ( definition.Hatch ) // HatchStyle
					{
						case ( DataDynamics.GDI.HatchStyle2 )3:
						{
							hs = System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
							break;
						}
						case ( DataDynamics.GDI.HatchStyle2 )4:
						{
							hs = System.Drawing.Drawing2D.HatchStyle.Cross;
							break;
						}
						case ( DataDynamics.GDI.HatchStyle2 )5:
						{
							hs = System.Drawing.Drawing2D.HatchStyle.DiagonalCross;
							break;
						}
						case ( DataDynamics.GDI.HatchStyle2 )2:
						{
							hs = System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal;
							break;
						}
						case ( DataDynamics.GDI.HatchStyle2 )0:
						{
							hs = System.Drawing.Drawing2D.HatchStyle.Horizontal;
							break;
						}
						case ( DataDynamics.GDI.HatchStyle2 )1:
						{
							hs = System.Drawing.Drawing2D.HatchStyle.Vertical;
							break;
						}
					}
					brush = new System.Drawing.Drawing2D.HatchBrush( hs, System.Drawing.ColorTranslator.FromWin32( definition.Color ) );
					break;
				}
				case ( DataDynamics.GDI.BrushStyle )( 0x0003 ): // BS_PATTERN
				case ( DataDynamics.GDI.BrushStyle )( 0x0004 ): // BS_INDEXED
				case ( DataDynamics.GDI.BrushStyle )( 0x0005 ): // BS_DIBPATTERN
				case ( DataDynamics.GDI.BrushStyle )( 0x0006 ): // BS_DIBPATTERNPT
				case ( DataDynamics.GDI.BrushStyle )( 0x0007 ): // BS_PATTERN8X8
				case ( DataDynamics.GDI.BrushStyle )( 0x0008 ): // BS_DIBPATTERN8X8
				case ( DataDynamics.GDI.BrushStyle )( 0x0009 ): // BS_MONOPATTERN
				{
					brush = System.Drawing.Brushes.Black;
					break;
				}
				case ( DataDynamics.GDI.BrushStyle )( 0x0001 ):// BS_NULL Empty Brush
				{
					brush = System.Drawing.Brushes.Transparent;
					break;
				}
				default:
				{
					brush = System.Drawing.Brushes.Black;
					break;
				}
			} // switch
			renderDevice.SavedStates[ brushIndex ] = brush;
		}

		#region Attributes

		private int brushIndex; // ihBrush: Index that identifies the brush to be created 
		private BrushDefinition definition;

		#endregion
	} // class CreateBrushRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record defines a device-independent bitmap (DIB) pattern for the brush.
	* 
	*/

	internal class DibPatternBrushRecord : WmfRecord, System.IDisposable
	{
		// Constructor
		public DibPatternBrushRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.CreateDibPatternBrushPt )
			{
				throw new System.ArgumentException( "invalid recordType" );
			}
			long recordEnd = reader.BaseStream.Position + recordSize - 8;
			objectIndex = reader.ReadInt32(); // int ihBrush;
			colorUsage = reader.ReadInt32(); // int Usage;
			bitmapInfoOffset = reader.ReadInt32(); // int BitmapInfoOffset;
			bitmapInfoSize = reader.ReadInt32(); // int BitmapInfoSize;   
			bitsOffset = reader.ReadInt32(); // int BitsOffset;
			bitsSize = reader.ReadInt32(); // int BitsSize;

			if ( bitmapInfoSize > 0 &&
			    bitsSize > 0 )
			{
				if ( ( long )bitmapInfoSize + bitsSize > recordSize || recordEnd > reader.BaseStream.Length )
				{
					throw new System.ArgumentException( "recordSize" );
				}
				int skip;
				byte[] bitmapBts, bitsBts;
				if ( bitmapInfoOffset < bitsOffset )
				{
					skip = bitmapInfoOffset - 32; // 32 : Fixed length
					if ( skip > 0 )
					{
						SkipBytes( reader, skip );
					}

					bitmapBts = new byte[ bitmapInfoSize ];
					reader.Read( bitmapBts, 0, bitmapBts.Length );

					// bitmapinfo + pad
					skip = bitsOffset - ( bitmapInfoOffset + bitmapInfoSize );
					if ( skip > 0 )
					{
						SkipBytes( reader, skip );
					}

					bitsBts = new byte[ bitsSize ];
					reader.Read( bitsBts, 0, bitsBts.Length );
				}
				else
				{
					skip = bitsOffset - 32;// 32 : Fixed length
					if ( skip > 0 )
					{
						SkipBytes( reader, skip );
					}

					bitsBts = new byte[ bitsSize ];
					reader.Read( bitsBts, 0, bitsBts.Length );

					// bits + pad
					skip = bitmapInfoOffset - ( bitsOffset + bitsSize );
					if ( skip > 0 )
					{
						SkipBytes( reader, skip );
					}

					bitmapBts = new byte[ bitmapInfoSize ];
					reader.Read( bitmapBts, 0, bitmapBts.Length );
				}

				System.IO.MemoryStream ms = new System.IO.MemoryStream( DataDynamics.GDI.CompressedImageWriter.SIZE + bitmapInfoSize + bitsSize );
				DataDynamics.GDI.CompressedImageWriter fileHeader = new DataDynamics.GDI.CompressedImageWriter();
				fileHeader.FileSize = DataDynamics.GDI.CompressedImageWriter.SIZE + bitmapInfoSize + bitsSize; // FileSize
				fileHeader.Offset = DataDynamics.GDI.CompressedImageWriter.SIZE + bitmapInfoSize - 2; // bfOffBits
				fileHeader.Save( ms );
				ms.Write( bitmapBts, 0, bitmapBts.Length );
				ms.Write( bitsBts, 0, bitsBts.Length );
				ms.Position = 0;
				Pattern = ( System.Drawing.Bitmap )System.Drawing.Image.FromStream( ms );
			}
		}

		// Advances the reader by up to count bytes, stopping at the end of the stream
		private static void SkipBytes( System.IO.BinaryReader reader, int count )
		{
			long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
			reader.ReadBytes(( int )System.Math.Max( 0L, System.Math.Min( ( long )count, remaining ) ) );
		}

		// Creates the brush from the pattern
		private System.Drawing.Brush CreateBrush()
		{
			if ( Pattern == null )
			{
				return null;
			}
			if ( Pattern.PixelFormat == System.Drawing.Imaging.PixelFormat.Format1bppIndexed ) // determine if the pallet colors are the same
			{
				System.Drawing.Imaging.ColorPalette palette = Pattern.Palette;
				if ( palette != null &&
				    palette.Entries.Length == 2 &&
				    palette.Entries[ 0 ] == palette.Entries[ 1 ] )
				{
					return new System.Drawing.SolidBrush( palette.Entries[ 0 ] );
				}
			}
			System.Drawing.TextureBrush brush = new System.Drawing.TextureBrush( ( System.Drawing.Image ) Pattern.Clone() );
			return brush;
		}

		// Stores the brush in the object table
		public override void Render( DataDynamics.GDI.RenderDevice device )
		{
			device.SavedStates[ objectIndex ] = CreateBrush();
		}

		public void Dispose()
		{
			ReleasePattern( true );
			System.GC.SuppressFinalize( this );
		}

		private void ReleasePattern( bool disposing )
		{
			if ( disposing && Pattern != null )
			{
				Pattern.Dispose();
			}
		}

		~DibPatternBrushRecord()
		{
			ReleasePattern( false );
		}

		#region Attributes

		public int objectIndex; // ihBrush: brush identifer

		public int colorUsage; // iUsage
		public int bitmapInfoOffset; // offset of the bitmap info
		public int bitmapInfoSize; // size of the bitmap info
		public int bitsOffset; // offset of the bitmap bits
		public int bitsSize; // size of the bitmap bits

		public System.Drawing.Bitmap Pattern;

		#endregion
	} // class DibPatternBrushRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record defines a logical pen that the EMF playback device context object uses to create a pen with the specified style, width, and brush attributes.
	* 
	*/

	internal class CreatePenRecord : WmfRecord
	{

		// Constructor
		public CreatePenRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.CreatePen )
			{
				throw new System.ArgumentOutOfRangeException( "recordType" );
			}
			penIndex = reader.ReadInt32();
			penDefinition = DataDynamics.GDI.PenDefinition.Read( reader );
		}

		public int ObjectIndex
		{
			get
			{
				return penIndex;
			}
		}
		public DataDynamics.GDI.PenDefinition PenData
		{
			get
			{
				return penDefinition;
			}
		}
		public System.Drawing.Pen CreatePen()
		{
			return penDefinition.CreatePen();
		}

		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			System.Drawing.Pen pen = new System.Drawing.Pen( System.Drawing.ColorTranslator.FromWin32( penDefinition.Color ), ( float )penDefinition.Width );
			pen.DashStyle = ToDashStyle( penDefinition.Style );
			if ( ( penDefinition.Style & DataDynamics.GDI.PenStyle2.StyleMask ) == DataDynamics.GDI.PenStyle2.Null ) // NULL
			{
				pen.Color = System.Drawing.Color.Transparent;
			}
			renderDevice.SavedStates[ penIndex ] = pen;
		}

		public System.Drawing.Drawing2D.DashStyle ToDashStyle( DataDynamics.GDI.PenStyle2 style )
		{
			switch ( style & DataDynamics.GDI.PenStyle2.StyleMask ) // style bits only
			{
				case DataDynamics.GDI.PenStyle2.Dash: // DASH	
				{
					return System.Drawing.Drawing2D.DashStyle.Dash;
				}
				case DataDynamics.GDI.PenStyle2.DashDot: // DASHDOT
				{
					return System.Drawing.Drawing2D.DashStyle.DashDot;
				}
				case DataDynamics.GDI.PenStyle2.DashDotDot: // DASHDOTDOT
				{
					return System.Drawing.Drawing2D.DashStyle.DashDotDot;
				}
				case DataDynamics.GDI.PenStyle2.Dot: // DOT
				{
					return System.Drawing.Drawing2D.DashStyle.Dot;
				}
				case DataDynamics.GDI.PenStyle2.InsideFrame: // INSIDEFRAME
				{
					return System.Drawing.Drawing2D.DashStyle.Solid;
				}
				case DataDynamics.GDI.PenStyle2.Null: // NULL
				{
					return System.Drawing.Drawing2D.DashStyle.Solid;
				}
				case DataDynamics.GDI.PenStyle2.Solid: // SOLID
				{
					return System.Drawing.Drawing2D.DashStyle.Solid;
				}
				case DataDynamics.GDI.PenStyle2.UserStyle: // USERSTYLE
				{
					return System.Drawing.Drawing2D.DashStyle.Solid;
				}
			} // switch
			return System.Drawing.Drawing2D.DashStyle.Solid;
		}

		#region Attributes

		// ihPen: Index that identifies the logical pen to be created
		private int penIndex;

		// Contents
		private DataDynamics.GDI.PenDefinition penDefinition;

		#endregion

	} // class CreatePenRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record deletes a graphics object in the playback device context (DC) graphics object table and 
	* releases the system resources associated with it, based on the index passed by the Index field.
	* 
	*/

	internal class DeleteObjectRecord : WmfRecord
	{

		// Constructor
		public DeleteObjectRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.DeleteObject )
			{
				throw new System.ArgumentException( "recordType" );
			}
			if ( recordSize != 12 )
			{
				throw new System.ArgumentException( "recordSize" );
			}
			ObjectHandle = reader.ReadInt32();
		}
		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			if ( ( ObjectHandle & 0x80000000 ) != 0 )
			{ // Stock object.
				return;
			}
			// Delete the object now.
			System.IDisposable obj = null;
			try
			{
				obj = renderDevice.SavedStates[ ObjectHandle ] as System.IDisposable;
			}
			catch ( System.ArgumentOutOfRangeException )
			{
				throw new System.InvalidOperationException( "Selected object handle index out of range." );
			}
			if ( obj != null )
			{
				obj.Dispose();
			}
			renderDevice.SavedStates[ ObjectHandle ] = null;
		}

		#region Attributes

		public int ObjectHandle; // ihObj: Index that identifies the object to be deleted

		#endregion
	} // class DeleteObjectRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record contains properties for creating a header for an enhanced metafile (EMF).
	*/

	internal class HeaderRecord : WmfRecord
	{
		public static readonly uint DeviceSignature = unchecked(( uint )0x20454D46);

		public static readonly uint EmfSignature = unchecked(( uint )0x464D4520);

		public static readonly uint EmfVersion = 1;
		private const double MillimetersPerInch = ( 25.4 );

		// bounds attributes
		public DataDynamics.GDI.BoundsRect Bounds;

		// framing attributes
		public DataDynamics.GDI.BoundsRect Frame;
		public int Version;
		public int FileBytes;
		public int RecordCount;
		public int Reserved1;
		public short ObjectCount; // table entries

		public short Reserved2; // Reserved

		// other attributes
		public int DescriptionLength; // number of bytes of logical description

		public int DescriptionOffset; // offset of logical description

		public int PaletteEntries;

		public System.Drawing.Size DevicePixelSize; // device in pixels

		// Size of reference device in millimeters
		public System.Drawing.Size DeviceSizeMillimeters;

		// Version 2 Additions
		public int PixelFormatSize;

		public int PixelFormatOffset;

		// Version 3 Additions
		public bool IsOpenGl;
		public System.Drawing.Size DeviceSizeMicrometers;
		public byte[] ExtraData;

		// Constructor
		public HeaderRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.Header )
			{
				throw new System.ArgumentException( "recordType" );
			}
			long start = reader.BaseStream.Position;
			Bounds = DataDynamics.GDI.BoundsRect.Read( reader ); // Bounds.RectLong
			Frame = DataDynamics.GDI.BoundsRect.Read( reader ); // Frame.RectLong
			Version = reader.ReadInt32(); // recordSignature
			FileBytes = reader.ReadInt32(); // Version
			RecordCount = reader.ReadInt32(); // Bytes
			Reserved1 = reader.ReadInt32(); // Records
			ObjectCount = reader.ReadInt16();
			Reserved2 = reader.ReadInt16();
			DescriptionLength = reader.ReadInt32();
			DescriptionOffset = reader.ReadInt32();
			PaletteEntries = reader.ReadInt32();
			DevicePixelSize = DataDynamics.GDI.ReadHelpers.ReadSize( reader ); // Device.SizeLong device
			DeviceSizeMillimeters = DataDynamics.GDI.ReadHelpers.ReadSize( reader ); // Millimeters.SizeLong
			if ( RecordSize >= 92 )
			{
				PixelFormatSize = reader.ReadInt32(); // cbPixelFormat
				PixelFormatOffset = reader.ReadInt32(); // offPixelFormat
				if ( RecordSize >= 100 )
				{
					IsOpenGl = reader.ReadInt32() != 0;
					if ( RecordSize >= 104 )
					{
						DeviceSizeMicrometers = DataDynamics.GDI.ReadHelpers.ReadSize( reader );
					}
				}
			}
			// Retrieve back the end pointer
			long end = reader.BaseStream.Position;
			int extra = ( int )( RecordSize - ( end - start ) );
			extra -= 8; // type and size fields
			if ( extra > 0 )
			{
				long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
				ExtraData = reader.ReadBytes(( int )System.Math.Max( 0L, System.Math.Min( ( long )extra, remaining ) ) );
			}
		}
		public int GetHorizontalDpi() // horizontal resolution in dots per inch
		{
			double width = 0;
			width = DevicePixelSize.Width / ( double )DeviceSizeMillimeters.Width;
			width *= MillimetersPerInch;
			return ( int )width;
		}
		public int GetVerticalDpi() // vertical resolution in dots per inch
		{
			double height = 0;
			height = DevicePixelSize.Height / ( double )DeviceSizeMillimeters.Height;
			height *= MillimetersPerInch;
			return ( int )height;
		}
		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			renderDevice.SavedStates.Clear();
			for ( int n = 0; n < ObjectCount; ++n )
			{
				renderDevice.SavedStates.Add( null );
			}
		}

	} // class HeaderRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record defines the end of a path bracket.
	* 
	*/

	internal class EndPathRecord : WmfRecord
	{
		// Constructor
		public EndPathRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.EndPath )
			{
				throw new System.ArgumentException( "Must be EndPath", "recordType" );
			}
		}
		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			renderDevice.EndPath();
		}

	} // class EndPathRecord

} // namespace Codes

namespace Codes
{
	/**
	* 
	* This record specifies a logical font that has the specified characteristics.
	* 
	*/

	internal class CreateFontRecord : WmfRecord
	{
		// Constructor
		public CreateFontRecord( System.IO.BinaryReader reader, RecordType recordType, int recordSize )
			: base( recordType, recordSize )
		{
			if ( recordType != RecordType.ExtCreateFontIndirectW )
			{
				throw new System.ArgumentException( "recordType" );
			}
			long start = reader.BaseStream.Position;
			fontIndex = reader.ReadInt32();
			font = DataDynamics.GDI.FontDefinition.Read( reader );
			long total = reader.BaseStream.Position;
			long extra = recordSize - ( total - start ) - 8;
			if ( extra > 0 )
			{
				long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
				reader.ReadBytes(( int )System.Math.Max( 0L, System.Math.Min( extra, remaining ) ) );
			}
			else if ( extra < 0 )
			{
				reader.BaseStream.Position += extra;
			}
		}

		public override void Render( DataDynamics.GDI.RenderDevice renderDevice )
		{
			renderDevice.SavedStates[ fontIndex ] = font.CreateFont();
			renderDevice.Escapement = font.LogicalFont.Escapement;
		}

		public override string ToString()
		{
			string text = new string( font.LogicalFont.FaceName ).Trim( ' ', '\t', '\r', '\0', '\n' );
			return string.Format( "{0}, Face name: {1}, {2} {3}", base.ToString(), text, font.LogicalFont.Weight, font.LogicalFont.Height );
		}

		#region Attributes

		// ihFont: Index that identifies the logical font to be created
		private int fontIndex;

		// LogFont
		private DataDynamics.GDI.FontDefinition font;

		#endregion

	} // class CreateFontRecord

} // namespace Codes

using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	using Image = System.Drawing.Image;
	/// <summary>
	/// Linked metafile image item
	/// </summary>
	public class EnhMetaLink : LinkItem, IResource
	{
		#region Data members

		/// <summary>
		/// This constant is not used by the code here.
		/// </summary>
		private const Int32 LinkVersion = 2;
		private UInt32 dataSize;
		private UInt32 linkLength;
		private System.Drawing.Image image;
		private int resourceId = -1;
	
		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		private EnhMetaLink()
			: base( CanvasType.EnhMetaLink )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="resourceId"></param>
		/// <param name="image"></param>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="link"></param>
		internal EnhMetaLink( int resourceId, Image image, float left, float top, float width, float height, string link )
			: base( CanvasType.EnhMetaLink )
		{
			this.resourceId = resourceId;
			this.image = image;
			// The title defaults to the link; version 6 files and later overwrite it from the
			// stream.
			LinkTarget = link;
			Left = left;
			Top = top;
			Width = width;
			Height = height;
			this.TitleText = this.LinkTarget;
		}

		#endregion

		#region Methods and Properties

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			// Title and description are not passed, so the clone resets the title to the link.
			return new EnhMetaLink( this.resourceId, this.image, Left, Top, Width, Height, LinkTarget);
		}

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format( "{0} Size: {1}", base.ToString(), this.dataSize );
		}

		/// <summary>
		/// Adds to resource table
		/// </summary>
		/// <summary>
		/// Metafiles of files before format 4 are stored inside the item; they move to the
		/// document resources so that the page saves them in the current format.
		/// </summary>
		internal void UpgradeMetafileResolutions()
		{
			if ( image != null && page != null )
				RegisterResource();
		}

		internal void RegisterResource()
		{
			ResourceItem resource = this.page.Resources.FindImageResource( image, true );
			if ( resource == null )
			{
				resource = this.page.Resources.CreateImageResource( image );
				this.page.AddResourceItem( resource );
			}
			else
			{
				// increment referenced count!
				page.ReferencedResourceIds.Add(resource.ResourceId);
			}

			// update data stream
			resource.AddReference();
			image = resource.Resource as Image;
			this.resourceId = resource.ResourceId;
		}

		/// <summary>
		/// Resource id
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public int Id
		{
			get { return this.resourceId; }
			set
			{
				this.resourceId = value;
			}
		}

		/// <summary>
		/// Dispose
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!this.disposed)
				{
					if (this.image != null)
					{
						this.image = null;
					}
				}
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Create object from file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static EnhMetaLink CreateRead( BinaryReader reader, Int16 fileVersion )
		{
			EnhMetaLink eml = new EnhMetaLink();
			eml.Read( reader, fileVersion );

			return eml;
		}

		/// <summary>
		/// Read from binary file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		internal override void Read( BinaryReader reader, Int16 fileVersion )
		{
			if ( fileVersion < 3 )
			{
				// skip controlset
				reader.ReadUInt16();

				this.Left = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
				this.Top = UnitConverter.TwipsToInchesY( reader.ReadInt32() );
				this.Width = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
				this.Height = UnitConverter.TwipsToInchesY( reader.ReadInt32() );

				// data size
				dataSize = reader.ReadUInt32();

				// length of string (version 1.0 files)
				linkLength = reader.ReadUInt32() / 2;
				// keep this for future versions
			}
			else
			{
				this.Left = reader.ReadSingle();
				this.Top = reader.ReadSingle();
				this.Width = reader.ReadSingle();
				this.Height = reader.ReadSingle();

				if ( fileVersion < 4 )
				{
					// data size
					this.dataSize = reader.ReadUInt32();
				}
			}

			if ( fileVersion < 4 )
			{
				// this is doing ReadMetaFile ( this matches web version )
				Stream baseStream = reader.BaseStream;
				// Unlike EnhMeta, there is no chunked fallback, so an oversized count fails here.
				if ( baseStream.CanSeek && this.dataSize > baseStream.Length - baseStream.Position )
					throw new EndOfStreamException();

				byte[] abBytes = new byte[ this.dataSize ];

				if ( abBytes != null )
				{
					abBytes = reader.ReadBytes( (int)this.dataSize );

					MemoryStream oMetaStream = new MemoryStream( abBytes );

					// Read the image
					if ( oMetaStream != null && this.dataSize > 0 )
					{
						// create the image
						this.image = new Metafile( oMetaStream );
					}
				}
			}
			else
			{
				this.resourceId = reader.ReadInt32();
			}

			// read hyperlink
			if ( fileVersion < 3 )
			{
				// Assumes the reader encoding yields one character per stored unit, matching the
				// Write of ToCharArray.
				char[] acChars = reader.ReadChars( (int)linkLength );

				this.LinkTarget = new string( acChars );
			}
			else
			{
				this.LinkTarget = reader.ReadString();
			}

			if ( fileVersion > 5 )
			{
				this.TitleText = reader.ReadString();
				this.DescText = reader.ReadString();
			}
		}

		/// <summary>
		/// Write to binary file stream
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="fileVersion"></param>
		internal override void Write( BinaryWriter writer, Int16 fileVersion )
		{
			Int16 sReserved1 = 0;

			base.Write( writer, fileVersion );

			//version 1 & 2
			if ( fileVersion < 3 )
			{
				// write controlset
				writer.Write( sReserved1 );
				Int32 nLeft = UnitConverter.ToTwipsX( this.Left );
				writer.Write( nLeft );
				Int32 nTop = UnitConverter.ToTwipsY( this.Top );
				writer.Write( nTop );
				Int32 nWidth = UnitConverter.ToTwipsX( this.Width );
				writer.Write( nWidth );
				Int32 nHeight = UnitConverter.ToTwipsY( this.Height );
				writer.Write( nHeight );
			}
			else
			{
				writer.Write( this.Left );
				writer.Write( this.Top );
				writer.Write( this.Width );
				writer.Write( this.Height );
			}


			// version 1 & 2
			if ( fileVersion < 4 )
			{
				// write metafile
				MemoryStream oMeta = this.Image != null ? ImageToStream( this.Image ) : null;

				if ( oMeta != null )
				{
					// Write the length of the data
					writer.Write( (int)oMeta.Length );
					// write the actual data length (removed for version 3)
					if ( fileVersion < 3 )
						writer.Write( this.LinkTarget.Length * 2 );
					// write the metafile data
					writer.Write( oMeta.GetBuffer(), 0, (int)oMeta.Length );
					oMeta.Close();
				}
				else
				{
					// no image data, write an empty length so the layout stays intact
					writer.Write( (int)0 );
					if ( fileVersion < 3 )
						writer.Write( this.LinkTarget.Length * 2 );
				}
			}
			else
			{
				writer.Write( this.resourceId );
			}

			if ( fileVersion < 3 )
			{
				// Raw characters with no length prefix; the length was written earlier with the
				// data size.
				writer.Write( this.LinkTarget.ToCharArray() );
			}
			else
			{
				writer.Write( this.LinkTarget );
			}

			if ( fileVersion > 5 )
			{
				writer.Write( this.TitleText );
				writer.Write( this.DescText );
			}
		}

		#region IExportable members

		/// <summary>
		/// Render
		/// </summary>
		/// <param name="context"></param>
		internal override void Render( RenderContext context )
		{
			try
			{
				if ( context.Printing )
				{
					// The print dc is mapped with MM_LOMETRIC
					// The high level print code thinks we're passing in three-hundredths of an inch, but really
					// we're passing in hundredths of a millimeter
					drawBounds.X = 100 * ( context.origin.X + this.Left );
					drawBounds.Y = 100 * ( context.origin.Y + this.Top );
					drawBounds.Width = 100 * this.Width;
					drawBounds.Height = 100 * this.Height;
				}
				else
				{
					drawBounds.X = context.Graphics.DpiX * ( context.origin.X + this.Left );
					drawBounds.Y = context.Graphics.DpiY * ( context.origin.Y + this.Top );
					drawBounds.Width = context.Graphics.DpiX * this.Width;
					drawBounds.Height = context.Graphics.DpiY * this.Height;
				}

				if ( Image != null )
				{
					context.Graphics.DrawImage( this.image, drawBounds.X, drawBounds.Y, drawBounds.Width,
						drawBounds.Height );
				}
			}
				// Driver hasn't been initialized
			catch ( ArgumentException )
			{
			}
		}

		#endregion

		#endregion

		[EditorBrowsable( EditorBrowsableState.Never )]
		public RectangleF Bounds
		{
			get
			{
				return RectangleF.FromLTRB(Left, Top, Left + Width, Top + Height);
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public Image Image
		{
			get
			{
				if (image == null)
				{
					ResourceItem rtResource = page.Resources.FindImageResource( this.resourceId );
					if ( rtResource != null )
						image = rtResource.Resource as Image;
				}
				return image;
			}
		}
	}
}

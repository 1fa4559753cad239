using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	using Image = System.Drawing.Image;
	/// <summary>
	/// Metafile image item
	/// </summary>
	public class EnhMeta : CanvasItem, IResource
	{
		#region Data members

		private float left;
		private float top;
		private float width;
		private float height;
		/// <summary>
		/// Byte count of the embedded metafile; used only for files before version 4.
		/// </summary>
		private UInt32 dataSize;
		/// <summary>
		/// Kept only so version 2 files round-trip, since it is written back unchanged.
		/// </summary>
		private UInt32 actualSize;
		private System.Drawing.Image image;
		/// <summary>
		/// -1 means no resource assigned yet, so Image uses the image field directly.
		/// </summary>
		private int resourceId = -1;
		private string title = string.Empty;
		private string description = string.Empty;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		private EnhMeta() : base( CanvasType.EnhMeta )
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
		internal EnhMeta( int resourceId, Image image, float left, float top, float width, float height )
			: base( CanvasType.EnhMeta )
		{
			this.resourceId = resourceId;
			this.image = image;
			this.left = left;
			this.top = top;
			this.width = width;
			this.height = height;
		}

		#endregion

		#region Methods and Properties

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			// The clone shares the same Image instance and resource id with the original.
			return new EnhMeta( resourceId, image, left, top, width, height );
		}

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format(
				"EnhMeta Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000} Size: {4} ResourceId: {5}", 
				left, top, width, height, dataSize, resourceId );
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
			// Identical images share a single resource, and reusing one records another reference
			// on the page.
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
			// Takes the image held by the resource so later writes and renders use the shared
			// copy.
			image = resource.Resource as Image;
			resourceId = resource.ResourceId;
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
		/// Link Description
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public string Desc
		{
			get { return this.description; }
			set
			{
				this.description = value;
			}
		}

		/// <summary>
		/// Link Title
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public string Title
		{
			get { return this.title; }
			set
			{
				this.title = value;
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
					if ( this.image != null )
					{
						this.image = null;
					}
				}
				base.Dispose( disposing );
			}
		}

		/// <summary>
		/// Create object from file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static EnhMeta CreateRead( BinaryReader reader, Int16 fileVersion )
		{
			EnhMeta em = new EnhMeta();
			em.Read( reader, fileVersion );

			return em;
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

				this.left = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
				this.top = UnitConverter.TwipsToInchesY( reader.ReadInt32() );
				this.width = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
				this.height = UnitConverter.TwipsToInchesY( reader.ReadInt32() );

				// written data length
				this.dataSize = reader.ReadUInt32();

				// actual data length
				// we still need to keep this so 
				// file version 2 still works
				this.actualSize = reader.ReadUInt32();
			}
			else
			{
				// read position
				this.left = reader.ReadSingle();
				this.top = reader.ReadSingle();
				this.width = reader.ReadSingle();
				this.height = reader.ReadSingle();

				if ( fileVersion < 4 )
				{
					// written data length
					this.dataSize = reader.ReadUInt32();
				}
			}

			// Before version 4 metafile bytes are inline; from version 4 only a resource id is
			// stored.
			if ( fileVersion < 4 )
			{
				// too big
				try
				{
					Stream baseStream = reader.BaseStream;
					// Rejects a size larger than the bytes left before allocating, when the stream
					// can report its length.
					if ( baseStream.CanSeek && this.dataSize > baseStream.Length - baseStream.Position )
						throw new EndOfStreamException();

					byte[] abBytes = new byte[ this.dataSize ];

					if ( abBytes != null )
					{
						try
						{
							// The cast to int overflows for sizes above int.MaxValue, which sends
							// control to the chunked read.
							abBytes = reader.ReadBytes( (int)this.dataSize );

							// this is Doing ReadMetaFile
							MemoryStream oMetaStream = new MemoryStream( abBytes );
							// Read the image
							if ( oMetaStream != null && this.dataSize > 0 )
							{
								// create the image
								this.image = new Metafile( oMetaStream );

								// close the stream
								oMetaStream.Close();
							}
							abBytes = null;
						}
						catch ( OverflowException )
						{
							// try again using chunks
							byte[] abChunk = new byte[ 1024 ];
							int iDataRead;
							int iOffset = 0;

							while ( iOffset < this.dataSize )
							{
								// Reads at most 1024 bytes at a time; a read returning zero or
								// less means truncated data.
								iDataRead = reader.BaseStream.Read( abChunk, 0, (int)Math.Min( abChunk.Length, this.dataSize - iOffset ) );
								if ( iDataRead <= 0 )
									throw new EndOfStreamException();
								Array.Copy( abChunk, 0, abBytes, iOffset, iDataRead );
								iOffset += iDataRead;
							}
							// this is Doing ReadMetaFile
							MemoryStream oMetaStream = new MemoryStream( abBytes );
							// Read the image
							if ( oMetaStream != null )
							{
								// create the image
								this.image = new Metafile( oMetaStream );

								// close the stream
								oMetaStream.Close();
							}
							abBytes = null;
						}
					}
				}
				catch ( OverflowException )
				{
				}
			}
			else
			{
				this.resourceId = reader.ReadInt32();
			}

			// Title and description exist only from version 6.
			if ( fileVersion > 5 )
			{
				this.title = reader.ReadString();
				this.description = reader.ReadString();
			}
		}

		/// <summary>
		/// Write to binary file stream
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="fileVersion"></param>
		internal override void Write( BinaryWriter writer, Int16 fileVersion )
		{
			base.Write( writer, fileVersion );

			// write controlset
			if ( fileVersion < 3 )
			{
				Int16 sReserved1 = 0;
				writer.Write( sReserved1 );
				Int32 nLeft = UnitConverter.ToTwipsX( left );
				writer.Write( nLeft );
				Int32 nTop = UnitConverter.ToTwipsY( top );
				writer.Write( nTop );
				Int32 nWidth = UnitConverter.ToTwipsX( width );
				writer.Write( nWidth );
				Int32 nHeight = UnitConverter.ToTwipsY( height );
				writer.Write( nHeight );
			}
			else
			{
				writer.Write( left );
				writer.Write( top );
				writer.Write( width );
				writer.Write( height );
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
					// write the actual data length (removed for version 4)
					if ( fileVersion < 3 )
						writer.Write( actualSize );
					// write the metafile data
					writer.Write( oMeta.GetBuffer(), 0, (int)oMeta.Length );
					oMeta.Close();
				}
				else
				{
					// no image data, write an empty length so the layout stays intact
					writer.Write( (int)0 );
					if ( fileVersion < 3 )
						writer.Write( actualSize );
				}
			}
			else
			{
				writer.Write( resourceId );
			}

			if ( fileVersion > 5 )
			{
				writer.Write( title );
				writer.Write( description );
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
					drawBounds.X = 100 * ( context.origin.X + left );
					drawBounds.Y = 100 * ( context.origin.Y + top );
					drawBounds.Width = 100 * width;
					drawBounds.Height = 100 * height;
				}
				else
				{
					drawBounds.X = context.Graphics.DpiX * ( context.origin.X + left );
					drawBounds.Y = context.Graphics.DpiY * ( context.origin.Y + top );
					drawBounds.Width = context.Graphics.DpiX * width;
					drawBounds.Height = context.Graphics.DpiY * height;
				}

				// Through the property so a resource-backed image is loaded; the field is drawn
				// afterwards.
				if ( Image != null )
				{
					context.Graphics.DrawImage( image, drawBounds );
				}
			}
				// Driver hasn't been initialized
			catch ( ExternalException )
			{
			}
				// Invalid data
			catch ( OverflowException )
			{
			}
		}

		#endregion

		#endregion

		#region Serializer Access

		[EditorBrowsable( EditorBrowsableState.Never )]
		public RectangleF Bounds
		{
			get
			{
				return RectangleF.FromLTRB( left, top, left + width, top + height );
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public Image Image
		{
			get
			{
				// Lazy lookup through the page resources; it stays null when the id has no
				// resource.
				if ( image == null )
				{
					ResourceItem rtResource = page.Resources.FindImageResource( resourceId );
					if ( rtResource != null )
						image = rtResource.Resource as Image;
				}
				return image;
			}
		}

		#endregion
	}
}

/*
 * Places a PNG picture at a rectangle in inches, moves it between memory and the binary document
 * stream, and draws it. CreateRead uses the private constructor and then Read. Files before
 * version 4 carry the picture bytes inline, which are decoded into m_image. Later files carry a
 * resource id that the Image getter resolves from the page resources on first use. BindResource
 * puts an inline picture into the page resources, reusing an equal one when present, and adds a
 * reference; after that, Write stores only the id for version 4 and later.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using DataDynamics.ActiveReports;
using System.Drawing.Drawing2D;
using System.IO;

namespace DataDynamics.ActiveReports.Document
{
	using Image = System.Drawing.Image;
	public class PngImage : CanvasItem, IResource
	{
		/// <summary>
		/// Rectangle in inches, relative to the origin passed at render time.
		/// </summary>
		private float m_left, m_top, m_width, m_height;
		private Image m_image;
		/// <summary>
		/// -1 until a resource is bound or an id is read; IsResourceAttached tests exactly this
		/// value.
		/// </summary>
		private int m_resourceId = -1;
		private string strTitle = string.Empty;
		private string strDesc = string.Empty;

		/// <summary>
		/// Within this class only CreateRead uses this constructor; Read fills in the fields.
		/// </summary>
		private PngImage() : base( CanvasType.PING ) {}

		internal PngImage( int resourceId, Image image, float left, float top, float width, float height ) : base( CanvasType.PING )
		{
			this.m_resourceId = resourceId;
			this.m_image = image;
			this.m_left = left;
			this.m_top = top;
			this.m_width = width;
			this.m_height = height;
		}

		/// <exclude/>
		public override CanvasItem Clone()
		{
			// Shares the picture and id with the source without adding a resource reference.
			return new PngImage( this.m_resourceId, this.m_image, this.m_left, this.m_top, this.m_width, this.m_height );
		}

		public override string ToString()
		{
			return string.Format( "PngImage Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000}",
				m_left, m_top, m_width, m_height );
		}

		/// <summary>
		/// Binding stores each distinct image once and adds one reference per item using it.
		/// </summary>
		/// <summary>
		/// True once the picture is kept in the document resources.
		/// </summary>
		internal bool IsResourceAttached
		{
			get { return m_resourceId != -1; }
		}

		/// <summary>
		/// Pictures of files before format 4 are stored inside the item; they move to the
		/// document resources so that the page saves them in the current format.
		/// </summary>
		internal void UpgradeImageResolution()
		{
			if( m_image != null && Page != null )
				BindResource();
		}

		internal void BindResource()
		{
			// Page must not be null here; an equal picture that is already stored is found and
			// reused.
			ResourceItem imageResource = Page.Resources.FindImageResource( m_image, true );

			// For a new picture, a resource is created and added to the page. For a known picture,
			// only its id is marked as referenced by this page.
			if( imageResource == null )
			{
				imageResource = Page.Resources.CreateImageResource( m_image );

				// Needs to be added to this documents resources
				Page.AddResourceItem( imageResource );
			}
			else
			{
				// It exists, maked referenced.
				Page.ReferencedResourceIds.Add( imageResource.ResourceId );
			}

			// Adds one reference per call; afterwards the item points at the resource's picture
			// and id.
			imageResource.AddReference();
			m_image = imageResource.Resource as Image;
			m_resourceId = imageResource.ResourceId;
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public int Id
		{
			get { return m_resourceId; }
			set { m_resourceId = value; }
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public string Desc
		{
			get { return this.strDesc; }
			set { this.strDesc = value; }
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public string Title
		{
			get { return this.strTitle; }
			set { this.strTitle = value; }
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Only an inline picture is dropped; one held by a resource is left in place.
				if( !this.IsResourceAttached && this.m_image != null )
				{
					this.m_image = null;
				}
				base.Dispose( disposing );
			}
		}

		/// <exclude/>
		public static PngImage CreateRead( BinaryReader reader, short fileVersion )
		{
			PngImage item = new PngImage();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			// Below version 3 the rectangle is integer twips; otherwise it is floats in inches.
			if( fileVersion < 3 )
			{
				this.m_left = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
				this.m_top = UnitConverter.TwipsToInchesY( reader.ReadInt32() );
				this.m_width = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
				this.m_height = UnitConverter.TwipsToInchesY( reader.ReadInt32() );
			}
			else
			{
				this.m_left = reader.ReadSingle();
				this.m_top = reader.ReadSingle();
				this.m_width = reader.ReadSingle();
				this.m_height = reader.ReadSingle();
			}
			// Below version 4 a length and the inline PNG bytes follow; otherwise the resource id.
			if( fileVersion < 4 )
			{
				int len = reader.ReadInt32();
				byte[] data = reader.ReadBytes( len );
				Stream s = new MemoryStream( data );
				// A zero length skips decoding and leaves m_image null.
				if( s != null && len > 0 )
				{
					m_image = Image.FromStream( s );
					s = null;
				}
			}
			else
			{
				this.m_resourceId = reader.ReadInt32();
			}
			// Title and description are present only from version 6.
			if( fileVersion > 5 )
			{
				this.strTitle = reader.ReadString();
				this.strDesc = reader.ReadString();
			}
		}

		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			base.Write( writer, fileVersion );
			if( fileVersion < 3 )
			{
				writer.Write( UnitConverter.ToTwipsX( m_left ) );
				writer.Write( UnitConverter.ToTwipsY( m_top ) );
				writer.Write( UnitConverter.ToTwipsX( m_width ) );
				writer.Write( UnitConverter.ToTwipsY( m_height ) );
			}
			else
			{
				writer.Write( m_left );
				writer.Write( m_top );
				writer.Write( m_width );
				writer.Write( m_height );
			}
			if( fileVersion < 4 )
			{
				MemoryStream s = new MemoryStream();
				if( s != null )
				{
					// The getter may pull the picture from the resources. With none, a length of 0
					// and no bytes are written.
					if( this.Image != null )
					{
						m_image.Save( s, ImageFormat.Png );
					}
					// The length, not the buffer size, limits what is copied, since GetBuffer may
					// hold unused bytes.
					int len = (int)s.Length;
					writer.Write( len );
					s.Position = 0;
					writer.Write( s.GetBuffer(), 0, len );
					s = null;
				}
			}
			else
			{
				writer.Write( m_resourceId );
			}
			if( fileVersion > 5 )
			{
				writer.Write( this.strTitle );
				writer.Write( this.strDesc );
			}
		}

		internal override void Render( RenderContext context )
		{
			// An ArgumentException from drawing is swallowed, so a bad picture or size only skips
			// this item.
			try
			{
				// Printing uses inches times 100 and the screen uses inches times DPI; for
				// example, a width of 2 gives 200 when printing and 192 at 96 DPI.
				if( context.Printing )
				{
					drawBounds.X = ( ( context.origin.X + m_left ) * 100.0f );
					drawBounds.Y = ( ( context.origin.Y + m_top ) * 100.0f );
					drawBounds.Width = ( m_width * 100.0f );
					drawBounds.Height = ( m_height * 100.0f );
				}
				else
				{
					drawBounds.X = context.Graphics.DpiX * ( context.origin.X + m_left );
					drawBounds.Y = context.Graphics.DpiY * ( context.origin.Y + m_top );
					drawBounds.Width = context.Graphics.DpiX * m_width;
					drawBounds.Height = context.Graphics.DpiY * m_height;
				}
				if( this.Image != null )
				{
					context.Graphics.DrawImage( m_image,
						drawBounds.X,
						drawBounds.Y,
						drawBounds.Width,
						drawBounds.Height );
				}
			}
			catch( ArgumentException )
			{
			}
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public RectangleF Bounds
		{
			get { return RectangleF.FromLTRB( m_left, m_top, m_left + m_width, m_top + m_height ); }
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public Image Image
		{
			get
			{
				// Resolves and caches the picture by resource id on first access. Page must be
				// set, and a missing resource gives null.
				if( this.m_image == null )
				{
					ResourceItem imageResource = Page.Resources.FindImageResource( m_resourceId );
					if( imageResource != null )
					{
						m_image = imageResource.Resource as Image;
					}
				}
				return m_image;
			}
		}
	}
}

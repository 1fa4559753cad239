/*
 * A linked PNG picture built on LinkItem. Position, size and the link texts live in the base item,
 * while this class keeps the picture and its resource id and writes the link target to the stream.
 * Read and Write follow the version layout of the plain picture items. Before version 3, a
 * character count goes between the picture length and the picture bytes, and the link follows as
 * raw characters with a terminator. BindResource moves an inline picture into the page resources
 * with one reference, the Image getter resolves a stored id lazily, and Render draws the picture
 * scaled to device units.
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
	public class PngLink : LinkItem, IResource
	{
		private const int m_version = 2;
		private Image m_image;
		private int m_resourceId = -1;

		internal PngLink() : base( CanvasType.PINGLink ) { }

        internal PngLink(int resourceId, Image image, float left, float top, float width, float height, string strLink)
            : base(CanvasType.PINGLink)
		{
			this.m_resourceId = resourceId;
			this.m_image = image;
			this.Left = left;
			this.Top = top;
			this.Width = width;
			this.Height = height;
			this.LinkTarget = strLink;
			// The title starts out as the link text.
			this.TitleText = strLink;
		}

		/// <exclude/>
		public override CanvasItem Clone()
		{
			// Only the link is passed, so the clone's title is the link text and its description
			// is not copied.
			return new PngLink( m_resourceId, m_image, Left, Top, Width, Height, LinkTarget );
		}

		public override string ToString()
		{
			return string.Format( "PngLink" );
		}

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
			// Page must not be null; an equal picture in the page resources is reused.
			ResourceItem imageResource = Page.Resources.FindImageResource( m_image, true );

			// If not found, a resource is created and added to the page; if found, its id is
			// recorded as referenced.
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

			// One reference per call; the item then uses the resource's picture and id.
			imageResource.AddReference();
			m_image = imageResource.Resource as Image;
			m_resourceId = imageResource.ResourceId;
		}

		/// <exclude />
		[EditorBrowsable( EditorBrowsableState.Never )]
		public int Id
		{
			get { return this.m_resourceId; }
			set { this.m_resourceId = value; }
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// An inline picture is dropped; one held by a resource is left in place.
				if( !this.IsResourceAttached && this.m_image != null )
				{
					this.m_image = null;
				}
				base.Dispose( disposing );
			}
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static PngLink CreateRead( BinaryReader reader, short fileVersion )
		{
			PngLink item = new PngLink();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			if(fileVersion < 3)
			{
				this.Left = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
				this.Top = UnitConverter.TwipsToInchesY( reader.ReadInt32() );
				this.Width = UnitConverter.TwipsToInchesX( reader.ReadInt32() );
				this.Height = UnitConverter.TwipsToInchesY( reader.ReadInt32() );
			}
			else
			{
				this.Left = reader.ReadSingle();
				this.Top = reader.ReadSingle();
				this.Width = reader.ReadSingle();
				this.Height = reader.ReadSingle();
			}
			// Legacy link count, filled in only for files before version 3.
			short strLen = 0;
			if( fileVersion < 4 )
			{
				// The order for versions below 4 is the picture length, then the link count if
				// below 3, then the bytes.
				int len = reader.ReadInt32();
				if( fileVersion < 3 )
					strLen = reader.ReadInt16();
				byte[] data = reader.ReadBytes( len );
				Stream s = new MemoryStream( data );
				if(s != null)
				{
					// Any decoding failure, including empty data, is swallowed and leaves m_image
					// null, so the item draws nothing.
					try
					{
						m_image = Image.FromStream( s );
						s = null;
					}
					catch(Exception)
					{
					}
				}
			}
			else
			{
				m_resourceId = reader.ReadInt32();
			}
			if( fileVersion < 3 )
			{
				// The count includes the terminator. For "abc" it is 4: three characters are read,
				// and one more is consumed.
				char[] chars = reader.ReadChars( strLen - 1 );
				LinkTarget = new string( chars );
				reader.ReadChar();
			}
			else
			{
				this.LinkTarget = reader.ReadString();
			}
			// Title and description are present only from version 6.
			if( fileVersion > 5 )
			{
				this.TitleText = reader.ReadString();
				this.DescText = reader.ReadString();
			}
		}
		
		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			base.Write( writer, fileVersion );
			if( fileVersion < 3 )
			{
				writer.Write( UnitConverter.ToTwipsX( Left ) );
				writer.Write( UnitConverter.ToTwipsY( Top ) );
				writer.Write( UnitConverter.ToTwipsX( Width ) );
				writer.Write( UnitConverter.ToTwipsY( Height ) );
			}
			else
			{
				writer.Write( Left );
				writer.Write( Top );
				writer.Write(Width);
				writer.Write(Height);
			}
			if( fileVersion < 4 )
			{
				MemoryStream s = new MemoryStream();
				if( s != null )
				{
					// The getter may load the picture from the resources; with none, the length is
					// 0.
					if(this.Image != null)
					{
						m_image.Save( s, ImageFormat.Png );
					}
					int len = (int)s.Length;
					writer.Write( len );
					if( fileVersion < 3 )
					{
						// The count is the link length plus one for the terminator written after
						// the characters.
						short strLen = ( short )( LinkTarget.Length + 1 );
						writer.Write( strLen );
					}
					s.Position = 0;
					// Only the first len bytes of the buffer are the encoded picture.
					writer.Write( s.GetBuffer(), 0, len );
					s = null;
				}
			}
			else
			{
				writer.Write( m_resourceId );
			}
			if( fileVersion < 3 )
			{
				writer.Write( LinkTarget.ToCharArray() );
				// A one-character terminator matches the single ReadChar in Read.
				char eos = '\0';
				writer.Write( eos );
			}
			else
			{
				writer.Write( LinkTarget );
			}
			if( fileVersion > 5 )
			{
				writer.Write( this.TitleText );
				writer.Write( this.DescText );
			}
		}

		internal override void Render( RenderContext context )
		{
			// An ArgumentException while drawing is swallowed, and this picture is skipped.
			try
			{
				// Printing uses inches times 100 and the screen uses inches times DPI; for
				// example, left 1 at origin 0.25 gives 125 when printing and 120 at 96 DPI.
				if(context.Printing)
				{
					drawBounds.X = ((context.origin.X + Left) * 100.0f);
					drawBounds.Y = ((context.origin.Y + Top) * 100.0f);
					drawBounds.Width = (Width * 100.0f);
					drawBounds.Height = (Height * 100.0f);
				}
				else
				{
					drawBounds.X = context.Graphics.DpiX * ( context.origin.X + Left );
					drawBounds.Y = context.Graphics.DpiY * ( context.origin.Y + Top );
					drawBounds.Width = context.Graphics.DpiX * Width;
					drawBounds.Height = context.Graphics.DpiY * Height;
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
			catch(ArgumentException)
			{
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public RectangleF Bounds
		{
			get { return RectangleF.FromLTRB( Left, Top, Left + Width, Top + Height ); }
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public Image Image
		{
			get
			{
				// Resolved from the page resources by id on first use and cached. Page must be
				// set, and no match gives null.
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

/*
 * A clickable JPEG picture built on LinkItem, so besides the picture it carries a link target,
 * title and description; position and size live in the base item. Read and Write follow the same
 * version rules as the plain picture items and add the link target after the picture data. In
 * files before version 3 the link is a counted character array with a terminator, and its count
 * sits between the picture length and the picture bytes. The Image getter resolves a resource id
 * lazily, BindResource moves an inline picture into the page resources, and Render draws it scaled
 * to device units.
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
	public class JPEGLink : LinkItem, IResource
	{
		private const int m_version = 2;
		private Image m_image;
		private int m_resourceId = -1;

		internal JPEGLink() : base( CanvasType.JPEGLink ) { }

		internal JPEGLink( int resourceId, Image image, float left, float top, float width, float height, string strLink ) : base( CanvasType.JPEGLink )
		{
			this.m_resourceId = resourceId;
			this.m_image = image;
			this.Left = left;
			this.Top = top;
			this.Width = width;
			this.Height = height;
			this.LinkTarget = strLink;
			// The title starts out as the link text.
			this.TitleText = LinkTarget;
		}

		/// <exclude/>
		public override CanvasItem Clone()
		{
			// Only the link is passed, so the clone's title is the link text and its description
			// is not copied.
			return new JPEGLink( m_resourceId, m_image, Left, Top, Width, Height, LinkTarget );
		}

		public override string ToString()
		{
			return string.Format( "JPEGLink" );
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
			// Page must not be null; an equal picture already in the page resources is reused
			// rather than stored twice.
			ResourceItem imageResource = Page.Resources.FindImageResource( m_image, true );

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

			// Adds one reference per call. The item then holds the resource's picture and id, so
			// IsResourceAttached becomes true.
			imageResource.AddReference();
			m_image = imageResource.Resource as Image;
			m_resourceId = imageResource.ResourceId;
		}

		/// <exclude />
		[EditorBrowsable( EditorBrowsableState.Never )]
		public int Id
		{
			get { return m_resourceId; }
			set { m_resourceId = value; }
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Only an inline picture is dropped; a picture held by a resource is left alone.
				if( !this.IsResourceAttached && this.m_image != null )
				{
					m_image = null;
				}
				base.Dispose( disposing );
			}
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static JPEGLink CreateRead( BinaryReader reader, short fileVersion )
		{
			JPEGLink item = new JPEGLink();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			if( fileVersion < 3 )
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
			// Character count of the legacy link, read only for files before version 3.
			short strLen = 0;
			if( fileVersion < 4 )
			{
				// The legacy order is the picture length, then the link count for versions below
				// 3, then the picture bytes.
				int len = reader.ReadInt32();
				if( fileVersion < 3 )
				{
					strLen = reader.ReadInt16();
				}
				byte[] data = reader.ReadBytes( len );
				Stream s = new MemoryStream( data );
				// A zero length leaves m_image null, so the item then draws nothing.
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
			if( fileVersion < 3 )
			{
				// The count includes the terminator. For the link "abc" it is 4: three characters
				// are read, and the fourth is consumed as the terminator.
				char[] chars = reader.ReadChars( strLen - 1 );
				this.LinkTarget = new string( chars );
				reader.ReadChar();
			}
			else
			{
				// From version 3 the link is a length-prefixed string.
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
				writer.Write( Width );
				writer.Write( Height );
			}
			// Mirrors Read: below version 4, the picture length, then the legacy link count, then
			// the bytes; otherwise the resource id.
			MemoryStream s = null;
			if( fileVersion < 4 )
			{
				int len = 0;
				s = new MemoryStream();
				if( s != null )
				{
					// The Image getter may load the picture from the resources first. With no
					// picture the length is 0 and no bytes follow.
					if( this.Image != null )
					{
						m_image.Save( s, ImageFormat.Jpeg );
					}
					len = (int)s.Length;
					writer.Write( len );
				}
				if( fileVersion < 3 )
				{
					// The count is the link length plus one for the terminator written below, for
					// example 4 for "abc".
					short strLen = ( short )( LinkTarget.Length + 1 );
					writer.Write( strLen );
				}
				if( s != null )
				{
					s.Position = 0;
					// Only the first len bytes of the stream buffer hold the encoded picture.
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
				short eos = 0;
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
				// Printing scales inches by 100 and the screen scales by DPI; for example, Top 2
				// at origin 0 gives Y 200 when printing and 192 at 96 DPI.
				if( context.Printing )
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
				// Looks the picture up by resource id on first use and caches it. Page must be
				// set, and a missing resource leaves the result null.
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

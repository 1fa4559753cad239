/*
 * Defines report page items that can clone themselves, serialize to and from a versioned binary
 * stream, and act on a RenderContext. The image items position an Image by left, top, width and
 * height in inches. Below file version 4 they embed the encoded image bytes; from version 4 they
 * store only an id into Page.Resources and resolve the Image lazily through that id. VerticalText,
 * PenStyle, PenWidth and ResetContext draw nothing: their Render only sets or resets values on the
 * context. BorderItem hands its rectangle and per-side widths to Border.Render. For every item
 * with coordinates, versions below 3 store them as twip integers and later versions store them as
 * floats.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Summary description for EnhMetaLink.
	/// </summary>
	public class EnhMetaLink : LinkItem, IResource
	{
		private const int charSize = 2; //Sizeof(short);

		/// <summary>
		/// Byte count of the embedded metafile, set only by Read for streams below version 4. It
		/// stays 0 for items built by the constructor or read from version 4 and later, and
		/// ToString reports it.
		/// </summary>
		private uint _imageSize		= 0;
		/// <summary>
		/// Link length in characters for streams below version 3. The stream holds a byte count and
		/// Read halves it, so a stored 20 becomes 10 chars.
		/// </summary>
		private uint _linkSize		= 0;
		/// <summary>
		/// Cached drawing image. It is null until the constructor supplies it, Read decodes it,
		/// RegisterResource swaps it, or the Image getter resolves it from Page.Resources.
		/// </summary>
		private System.Drawing.Image _image = null;

		//id for server side creation/painting
		private int _resourceId = -1;

		#region Constructors

		/// <summary>
		/// Parameterless constructor used by CreateRead, which then fills the fields through Read.
		/// </summary>
		private EnhMetaLink() :
			base(CanvasType.EnhMetaLink)
		{
		}

		/// <summary>
		/// Keeps the Image by reference. The given resource id is replaced later if
		/// RegisterResource runs.
		/// </summary>
		internal EnhMetaLink(int resourceId, Image image, float left, float top, float width, float height, string link) :
			base(CanvasType.EnhMetaLink)
		{
			_resourceId = resourceId;
            _image = image;
			strLink = link;
			fLeft = left;
			fTop = top;
			fWidth = width;
			fHeight = height;
		}

		public override CanvasItem Clone()
		{
			// The clone gets the same Image object and resource id, so both items point at one
			// image.
			return new EnhMetaLink(_resourceId, _image, fLeft, fTop, fWidth, fHeight, strLink);
		}

		#endregion

		public override string ToString()
		{
			// Because only a pre-version-4 Read sets _imageSize, other items print Size: 0.
			return String.Format("{0} Size: {1}", base.ToString(), _imageSize);
		}

		/// <summary>
		/// Puts the image into the page's shared resource table so that a matching image is stored
		/// once. An existing match is only added to the referenced ids. A new resource is created,
		/// added to both the referenced and contained ids, and appended to the page's canvas items.
		/// Page must be set before this call, since every step goes through it.
		/// </summary>
		internal void RegisterResource()
		{
			Resource r = Page.Resources.FindResource(_image, true);
			if (r == null)
			{
				r = Page.Resources.CreateResource(_image);
				Page.ReferencedResourceIds.Add(r.ResourceId);
				Page.ContainedResourceIds.Add(r.ResourceId);
				Page.CanvasItems.Add(r);
			}
			else 
			{
				Page.ReferencedResourceIds.Add(r.ResourceId);
			}

			// SafeAdd runs on both paths, for a reused resource as well as a new one.
			r.SafeAdd();

			// Switches to the resource's own Contents and id, so the item and the table share one
			// object and version 4 Write stores the right id. If Contents is not an Image, the
			// cast leaves _image null and the Image getter tries the id again.
			_image = r.Contents as System.Drawing.Image;
			_resourceId = r.ResourceId;
		}

		/// <summary>
		/// Gets/Sets the id of the resource containing
		/// this items data, 0 if none
		/// </summary>
		public int Id
		{
			get { return _resourceId; }
			set { _resourceId = value; }
		}

		/// <summary>
		/// Overridden 
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup only drops the reference; it does not call Dispose on the Image,
			// which clones and the page resource can still hold. With disposing false, nothing
			// runs, not even base.Dispose.
			if (disposing)
			{
				if ( ! CanvasItemDisposeCalled) 
				{
					if (_image != null)
					{
						_image = null;
					}
				}

				base.Dispose (disposing);
			}
		}

		#region File Serialization

		/// <summary>
		/// Deserialization factory: creates an empty item and lets Read fill every field from the
		/// reader.
		/// </summary>
		public static EnhMetaLink CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			EnhMetaLink enhMetafileTemp = new EnhMetaLink();
			enhMetafileTemp.Read(reader, fileVersion);
			return enhMetafileTemp;
		}

        /// <summary>
        /// Layout depends on fileVersion. Below 3 it is a 16-bit pad, four twip integers, the image
        /// byte count, the link byte count, the image bytes and then the link chars. Version 3 is
        /// four floats in inches, the image byte count, the image bytes and a length-prefixed
        /// string. Version 4 and later is four floats, a resource id and a length-prefixed string.
        /// Read must stay in step with Write field for field.
        /// </summary>
        internal override void Read(BinaryReader reader, Int16 fileVersion)
        {
            if (fileVersion < 3)
            {
                // Discards the pad word that Write puts in front of the coordinates.
                reader.ReadUInt16();
                // Horizontal values use InchesFromTwips and vertical ones the Y variant, matching
                // TwipsFromInches and TwipsFromInchesY in Write.
                fLeft = CalcUtil.InchesFromTwips(reader.ReadInt32());
                fTop = CalcUtil.InchesFromTwipsY(reader.ReadInt32());
                fWidth = CalcUtil.InchesFromTwips(reader.ReadInt32());
                fHeight = CalcUtil.InchesFromTwipsY(reader.ReadInt32());

                _imageSize = reader.ReadUInt32();
                _linkSize = reader.ReadUInt32() / 2;
            }
            else
            {
                fLeft = reader.ReadSingle();
                fTop = reader.ReadSingle();
                fWidth = reader.ReadSingle();
                fHeight = reader.ReadSingle();
                if (fileVersion < 4)
                   _imageSize = reader.ReadUInt32();
            }
            if (fileVersion < 4)
            {
                // On a seekable stream, a declared size larger than the remaining bytes fails
                // early, for example a size of 5000 with 1200 bytes left. On a non-seekable stream
                // there is no check, and ReadBytes returns fewer bytes at the end of the stream.
                if (reader.BaseStream.CanSeek && _imageSize > reader.BaseStream.Length - reader.BaseStream.Position)
                    throw new EndOfStreamException();

                byte[] buffer = reader.ReadBytes((int)_imageSize);

                // An empty buffer leaves _image null, so the zero size Write emits for a missing
                // image reads back as no image.
                if (buffer != null && buffer.Length > 0)
                {

                    // on dotnet, create a new metafile bitmap
                    MemoryStream mem = new MemoryStream(buffer);
                    if (mem != null)
                        _image = new System.Drawing.Imaging.Metafile(mem);
                }
            }
            else
                _resourceId = reader.ReadInt32();

            // Below version 3 the link is a raw char array of _linkSize chars with no prefix. From
            // version 3, ReadString reads the length-prefixed form written by
            // BinaryWriter.Write(string).
            if (fileVersion<3)
            {
                if (reader.BaseStream.CanSeek && _linkSize > reader.BaseStream.Length - reader.BaseStream.Position)
                    throw new EndOfStreamException();
                char[] charLink = reader.ReadChars((int) _linkSize);
                strLink = new string(charLink);
            }
            else
            {
                strLink = reader.ReadString();
            }
        }

		/// <summary>
		/// Writes the base data first, then the layout described for Read. The pre-version-4 branch
		/// goes through the Image getter, so an item holding only a resource id still embeds its
		/// bytes.
		/// </summary>
		internal override void Write(System.IO.BinaryWriter writer, Int16 fileVersion)
		{
			Int16 pad;
		    pad = 0;

		    base.Write (writer, fileVersion);

            if (fileVersion < 3)
            {
                // Pad word that Read skips with ReadUInt16.
                writer.Write(pad);
                writer.Write(CalcUtil.TwipsFromInches(fLeft));
                writer.Write(CalcUtil.TwipsFromInchesY(fTop));
                writer.Write(CalcUtil.TwipsFromInches(fWidth));
                writer.Write(CalcUtil.TwipsFromInchesY(fHeight));
            }
            else
            {
                writer.Write(fLeft);
                writer.Write(fTop);
                writer.Write(fWidth);
                writer.Write(fHeight);
            }

            if (fileVersion < 4)
            {
                // MetafileToStream turns the current image into bytes. A null result is written as
                // size 0 with no image bytes after it.
                MemoryStream imageStream = MetafileToStream(Image);
                if (imageStream != null)
                {
                    writer.Write((int)imageStream.Length);
                    if (fileVersion < 3)
                    {
                        // The link byte count is twice the char count, and Read divides it by 2.
                        // For example, a five-char link writes 10.
                        writer.Write((UInt32)(strLink.Length)*2);
                    }
                    // GetBuffer returns the stream's internal array, which can be longer than the
                    // data, so only Length bytes are written.
                    writer.Write(imageStream.GetBuffer(), 0, (int) imageStream.Length);
                    imageStream.Close();
                }
                else
                {
                    writer.Write((int)0);
                    if (fileVersion < 3)
                        writer.Write((UInt32)(strLink.Length)*2);
                }
            }
            else
                writer.Write(_resourceId);
            // In every version the link comes last, after the image bytes or the resource id.
            if (fileVersion < 3)
                writer.Write(strLink.ToCharArray());
            else
                writer.Write(strLink);
		}

		#endregion

		#region CanvasItem Implementation
		internal override void Render(RenderContext context)
		{
			// Any ArgumentException raised in this block is swallowed, leaving the area blank
			// instead of stopping the page render.
			try
			{
                // Maps inches to device units: multiply by 100 when printing, otherwise by the
                // Graphics DPI. With origin X 0.5, fLeft 1 and DpiX 96, X is 144 on screen and 150
                // when printing.
                if (context.Printing)
                {
                    csRect.X = 100f*(context.origin.X + fLeft);
                    csRect.Y = 100f*(context.origin.Y + fTop);
                    csRect.Width = 100f*fWidth;
                    csRect.Height = 100f*fHeight;
                } else
                {
                    csRect.X = context.Graphics.DpiX*(context.origin.X + fLeft);
                    csRect.Y = context.Graphics.DpiY*(context.origin.Y + fTop);
                    csRect.Width = context.Graphics.DpiX*fWidth;
                    csRect.Height = context.Graphics.DpiY*fHeight;
                }
                // Tests the Image getter so that an item read with only a resource id resolves its
                // image before the cached field is drawn.
                if (Image != null)
                    context.Graphics.DrawImage(_image, csRect.X, csRect.Y, csRect.Width, csRect.Height);
            }
			catch(System.ArgumentException)
			{
			}
		}
		#endregion

        /// <summary>
        /// Returns the bounds of the enhanced metafile in inches.
        /// </summary>
		public RectangleF Bounds
		{
			get
			{
				// Uses only the stored inch values; the origin offset and scaling from Render are
				// not applied.
				return RectangleF.FromLTRB(fLeft,fTop,fLeft+fWidth,fTop+fHeight);
			}
		}

		public Image Image
		{
			get
			{
				// Lazy resolution: when nothing is cached, it looks the id up in Page.Resources
				// and caches the result. If there is no match it returns null and tries again on
				// the next call.
				if (_image == null)
				{
					Resource r = Page.Resources.FindResource(_resourceId);
					if (r !=null)
						_image =  r.Contents as System.Drawing.Image;
				}

				return _image;
			}
		}
	}

	/// <summary>
	/// Summary description for VerticalText.
	/// </summary>
	public class VerticalText : CanvasItem
	{
		/// <summary>
		/// Flag copied to RenderContext.VerticalText on Render; it is the only data this item
		/// serializes.
		/// </summary>
		private bool _verticalText = false;

		private VerticalText() :
			base(CanvasType.VerticalText)
		{
		}

		internal VerticalText(bool verticalText) :
			base(CanvasType.VerticalText)
		{
			_verticalText = verticalText;
		}

		public override CanvasItem Clone()
		{
			return new VerticalText(_verticalText);
		}

		public override string ToString()
		{
			return String.Format("VerticalText");
		}

		/// <summary>
		/// Builds an empty item and reads its single flag.
		/// </summary>
		public static VerticalText CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			VerticalText verticalText = new VerticalText();
			verticalText.Read(reader, fileVersion);
			return verticalText;
		}

		/// <summary>
		/// Reads one Boolean, mirroring the one value Write adds after base.Write.
		/// </summary>
		internal override void Read(BinaryReader reader, Int16 fileVersion)
		{
			_verticalText = reader.ReadBoolean();
		}

		internal override void Write(BinaryWriter writer, Int16 fileVersion)
		{
			base.Write (writer, fileVersion);
			writer.Write(_verticalText);
		}

		#region CanvasItem Implementation
		internal override void Render(RenderContext context)
		{
			// Only updates the context; this item draws nothing.
			context.VerticalText = _verticalText;
		}
		#endregion
	}

	/// <summary>
	/// Summary description for PenStyle.
	/// </summary>
    public class PenStyle : CanvasItem
    {
        /// <summary>
        /// Pen style handed to the context, stored in the stream as a 16-bit integer.
        /// </summary>
        private PenStyles psStyle;

        private PenStyle() :
            base(CanvasType.PenStyle)
        {
        }

        internal PenStyle(PenStyles psStyle) :
            base(CanvasType.PenStyle)
        {
            this.psStyle = psStyle;
        }

        public override CanvasItem Clone()
        {
            return new PenStyle(psStyle);
        }

        public override string ToString()
        {
            return "PenStyle";
        }

        public static PenStyle CreateRead(BinaryReader reader, Int16 fileVersion)
        {
            PenStyle penStyle = new PenStyle();
            penStyle.Read(reader, fileVersion);
            return penStyle;
        }

        internal override void Read(BinaryReader reader, Int16 fileVersion)
        {
            // The Int16 is cast directly to PenStyles, so a stored number outside the named values
            // is kept as it is.
            psStyle = (PenStyles)reader.ReadInt16();
        }

        internal override void Write(BinaryWriter writer, Int16 fileVersion)
        {
            base.Write(writer, fileVersion);
            // The cast to Int16 keeps it at two bytes, matching ReadInt16 in Read.
            writer.Write((Int16)psStyle);
        }

        #region CanvasItem Implementation
        internal override void Render(RenderContext context)
        {
            // Only updates the context's pen style; nothing is drawn here.
            context.PenStyle = psStyle;
        }
        #endregion

        public PenStyles Style
        {
            get
            {
                return psStyle;
            }
        }
    }

	/// <summary>
	/// Summary description for PenWidth.
	/// </summary>
	public class PenWidth : CanvasItem
	{
		/// <summary>
		/// Pen thickness as a 16-bit integer. Render copies it to context.PenThickness.
		/// </summary>
		private Int16 width = 0;

		private PenWidth() :
			base(CanvasType.PenWidth)
		{
		}

		internal PenWidth(Int16 penThickness) :
			base(CanvasType.PenWidth)
		{
			width = penThickness;
		}

		public override CanvasItem Clone()
		{
			return new PenWidth(width);
		}

		public override string ToString()
		{
			// The custom format applies to an integer, so a width of 3 prints as 3.0000.
			return String.Format("PenWidth Thickness: {0:0.0000}", width);
		}

		public static PenWidth CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			PenWidth pw = new PenWidth();
			pw.Read(reader, fileVersion);
			return pw;
		}

		internal override void Read(BinaryReader reader, Int16 fileVersion)
		{
			// Reads a single Int16, the only field Write adds after base.Write.
			width = reader.ReadInt16();
		}

		internal override void Write(BinaryWriter writer, Int16 fileVersion)
		{
			base.Write (writer, fileVersion);
			writer.Write(width);
		}

		#region CanvasItem Implementation
		internal override void Render(RenderContext context)
		{
			context.PenThickness = width;
		}
		#endregion

		public Int16 PenThickness
		{
			get
			{
				return width;
			}
		}
	}

	/// <summary>
	/// Summary description for BorderItem.
	/// </summary>
	public class BorderItem : CanvasItem
	{
		/// <summary>
		/// Border rectangle in inches, relative to the render origin.
		/// </summary>
		RectangleF csRect = RectangleF.Empty;

		/// <summary>
		/// Border definition that reads, writes and draws itself. Read, Write and ToString each
		/// replace a null value with a default Border.
		/// </summary>
		Border border = null;

        /// <summary>
        /// Per-side border widths. They are serialized only for file versions above 4 and otherwise
        /// stay 0, as they do for the constructor without them.
        /// </summary>
        float _bWidthT = 0;
        float _bWidthL = 0;
        float _bWidthB = 0;
        float _bWidthR = 0;

		private BorderItem() :
			base(CanvasType.Border)
		{
		}

		internal BorderItem(Border border, float left, float top, float width, float height ) :
			base(CanvasType.Border)
		{
			this.border = border;
			csRect.X = left;
			csRect.Y = top;
			csRect.Width = width;
			csRect.Height = height;
		}

        /// <summary>
        /// Chains to the rectangle constructor, then sets the four per-side widths.
        /// </summary>
        internal BorderItem(Border border, float left, float top, float width, float height, float bWidthT, float bWidthL, float bWidthB, float bWidthR) : this(border, left, top, width, height)
        {
            this._bWidthT = bWidthT;
            this._bWidthL = bWidthL;
            this._bWidthB = bWidthB;
            this._bWidthR = bWidthR;
        }

		public override CanvasItem Clone()
		{
			// The clone gets the same Border object along with the rectangle and widths.
			return new BorderItem(this.border, this.csRect.Left, this.csRect.Top, this.csRect.Width, this.csRect.Height, this._bWidthT, this._bWidthL, this._bWidthB, this._bWidthR);
		}

		public override string ToString()
		{
			// As a side effect, a null border is replaced with a default Border before formatting.
			if (border == null)
				border = new Border();

			return String.Format("BorderItem {0} {1}", border, csRect);
		}

		public static BorderItem CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			BorderItem border = new BorderItem();
			border.Read(reader, fileVersion);
			return border;
		}

		/// <summary>
		/// Reads the Border's own data first, then the rectangle. Below version 3 the rectangle is
		/// four twip integers for the left, top, right and bottom edges. From version 3 it is
		/// floats for X, Y, width and height. Per-side widths follow only above version 4.
		/// </summary>
		internal override void Read(BinaryReader reader, Int16 fileVersion)
		{
			if (border == null)
				border = new Border();

			border.Read(reader, fileVersion);

            if (fileVersion < 3)
            {
                csRect.X = CalcUtil.InchesFromTwips(reader.ReadInt32());
                csRect.Y = CalcUtil.InchesFromTwipsY(reader.ReadInt32());
                // The twip layout stores right and bottom edges, so width and height come from
                // subtracting X and Y. A left edge of 1 inch and a right edge of 3 inches give
                // Width 2.
                csRect.Width = CalcUtil.InchesFromTwips(reader.ReadInt32()) - csRect.X;
                csRect.Height = CalcUtil.InchesFromTwipsY(reader.ReadInt32()) - csRect.Y;
            } else
            {
                csRect.X = reader.ReadSingle();
                csRect.Y = reader.ReadSingle();
                csRect.Width = reader.ReadSingle();
                csRect.Height = reader.ReadSingle();
                // The test is strictly above 4, so version 4 streams carry no per-side widths.
                // Write uses the same test.
                if (fileVersion > 4)
                {
                    _bWidthT = reader.ReadSingle();
                    _bWidthL = reader.ReadSingle();
                    _bWidthB = reader.ReadSingle();
                    _bWidthR = reader.ReadSingle();
                }
            }
		}

		internal override void Write(BinaryWriter writer, Int16 fileVersion)
		{
			base.Write(writer, fileVersion);

			if (border == null)
				border = new Border();

			border.Write(writer, fileVersion);
            if (fileVersion < 3)
            {
                // Writes Right and Bottom rather than Width and Height for the twip layout; Read
                // turns them back into sizes.
                writer.Write(CalcUtil.TwipsFromInches(csRect.X));
                writer.Write(CalcUtil.TwipsFromInchesY(csRect.Y));
                writer.Write(CalcUtil.TwipsFromInches(csRect.Right));
                writer.Write(CalcUtil.TwipsFromInchesY(csRect.Bottom));
            } else
            {
                writer.Write(csRect.X);
                writer.Write(csRect.Y);
                writer.Write(csRect.Width);
                writer.Write(csRect.Height);
                if (fileVersion > 4)
                {
                    writer.Write(_bWidthT);
                    writer.Write(_bWidthL);
                    writer.Write(_bWidthB);
                    writer.Write(_bWidthR);
                }
            }
		}
		#region CanvasItem Implementation
		/// <summary>
		/// Offsets the rectangle by the context origin and passes inches straight to Border.Render
		/// with the printing flag. Unlike the image items, no DPI or 100x scaling happens here.
		/// </summary>
		internal override void Render(RenderContext context)
		{
			// An OverflowException from border drawing is swallowed so the rest of the page still
			// renders.
			try
			{
				float left = context.origin.X + csRect.X;
				float top =  context.origin.Y + csRect.Y;

				// With origin (0.5, 0.5) and csRect (1, 1, 2, 0.25), FromLTRB gets 1.5, 1.5, 3.5,
				// 1.75, which is a rectangle of width 2 and height 0.25.
				RectangleF r = RectangleF.FromLTRB(left, top, left + csRect.Width, top + csRect.Height);
				border.Render(context.Graphics, r, this._bWidthT, this._bWidthL, this._bWidthB, this._bWidthR, context.Printing);
			}
			catch(System.OverflowException)
			{
			}
		}
		#endregion


		public Border InternalBorder
		{
			get
			{
				return border;
			}
		}

		public System.Drawing.RectangleF Bounds
		{
			get
			{
				return csRect;
			}
			// Replaces the inch rectangle that Render, Write and Clone use; the per-side widths
			// are unchanged.
			set
			{
				csRect = value;
			}
		}

        /// <summary>
        /// Read-only per-side widths set by the constructor or by Read for versions above 4.
        /// </summary>
        public float TopBorderWidth
        {
            get
            {
                return _bWidthT;
            }
        }

        public float LeftBorderWidth
        {
            get
            {
                return _bWidthL;
            }
        }

        public float BottomBorderWidth
        {
            get
            {
                return _bWidthB;
            }
        }

        public float RightBorderWidth
        {
            get
            {
                return _bWidthR;
            }
        }
	}

	/// <summary>
	/// Summary description for ResetContext.
	/// </summary>
	public class ResetContext : CanvasItem
	{
		#region Constructors

		/// <summary>
		/// Carries no data, so Read consumes nothing and Write emits only the base data.
		/// </summary>
		internal ResetContext() :
			base(CanvasType.ResetContext)
		{
		}
		#endregion

		public override CanvasItem Clone()
		{
			return new ResetContext();
		}

		public override string ToString()
		{
			return String.Format("ResetContext");
		}
		#region File Serialization

		/// <summary>
		/// Returns a new item without calling Read, which is empty anyway, so no bytes are
		/// consumed.
		/// </summary>
		public static ResetContext CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			ResetContext resetContext = new ResetContext();
			return resetContext;
		}

		internal override void Read(BinaryReader reader, Int16 fileVersion)
		{
		}

		internal override void Write(BinaryWriter writer, Int16 fileVersion)
		{
			base.Write (writer, fileVersion);
		}
		#endregion

		#region CanvasItem Implementation
		internal override void Render(RenderContext context)
		{
			// Calls context.Reset, which is this item's only effect.
			context.Reset();
		}
		#endregion
	}

	/// <summary>
	/// Summary description for JPEGImage.
	/// </summary>
	public class JPEGImage : CanvasItem, IResource
	{
		/// <summary>
		/// Position and size in inches, used by Bounds, Render, Write, Clone and ToString.
		/// </summary>
		private float fLeft;
		private float fTop;
		private float fWidth;
		private float fHeight;
		/// <summary>
		/// Cached image: from the constructor, from Read below version 4, from RegisterResource, or
		/// lazily from Page.Resources.
		/// </summary>
		private System.Drawing.Image image = null;

		//id for server side creation/painting
		private int _resourceId = -1;


		#region Constructors
		/// <summary>
		/// Parameterless constructor used by CreateRead before Read fills the fields.
		/// </summary>
		internal JPEGImage() :
			base(CanvasType.JPEG)
		{
		}

		internal JPEGImage(int resourceId, System.Drawing.Image image, float left, float top, float width, float height) :
			base(CanvasType.JPEG)
		{
			_resourceId = resourceId;
			this.image = image;
			fLeft = left;
			fTop = top;
			fWidth = width;
			fHeight = height;
		}

		public override CanvasItem Clone()
		{
			// The clone shares this item's Image object and resource id.
			return new JPEGImage(_resourceId, this.image, this.fLeft, this.fTop, this.fWidth, this.fHeight);
		}

		#endregion

		public override string ToString()
		{
			// Prints the inch values to four decimals, so 1.5 shows as 1.5000.
			return String.Format("JPEGImage Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000}", fLeft, fTop, fWidth, fHeight);
		}

		/// <summary>
		/// Same registration as the other resource items. It reuses a matching page resource or
		/// creates, references, contains and adds a new one, then switches to the resource's
		/// Contents and id.
		/// </summary>
		internal void RegisterResource()
		{
			Resource r = Page.Resources.FindResource(image, true);
			if (r == null)
			{
				r = Page.Resources.CreateResource(image);
				Page.ReferencedResourceIds.Add(r.ResourceId);
				Page.ContainedResourceIds.Add(r.ResourceId);
				Page.CanvasItems.Add(r);
			}
			else 
			{
				Page.ReferencedResourceIds.Add(r.ResourceId);
			}

			r.SafeAdd();

			this.image = r.Contents as System.Drawing.Image;
			_resourceId = r.ResourceId;

		}

		/// <summary>
		/// Gets/Sets the id of the resource containing
		/// this items data, 0 if none
		/// </summary>
		public int Id
		{
			get { return _resourceId; }
			set { _resourceId = value; }
		}

		/// <summary>
		/// Overridden 
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Only drops the image reference without disposing the Image, which clones and the
			// page resource can share. Nothing runs when disposing is false.
			if (disposing)
			{
				if ( ! CanvasItemDisposeCalled) 
				{
					if (image != null)
					{
						image = null;
					}
				}

				base.Dispose (disposing);
			}
		}
		#region File Serialization

		/// <summary>
		/// Builds an empty item and fills it from the reader.
		/// </summary>
		public static JPEGImage CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			JPEGImage jpegImageTemp = new JPEGImage();
			jpegImageTemp.Read(reader, fileVersion);
			return jpegImageTemp;
		}

        /// <summary>
        /// Reads four twip integers below version 3, or four floats otherwise. Below version 4 it
        /// then reads the embedded image as a 32-bit byte count and that many bytes; otherwise it
        /// reads only a resource id.
        /// </summary>
        internal override void Read(BinaryReader reader, Int16 fileVersion)
        {
            if (fileVersion < 3)
            {
                fLeft = CalcUtil.InchesFromTwips(reader.ReadInt32());
                fTop = CalcUtil.InchesFromTwipsY(reader.ReadInt32());
                fWidth = CalcUtil.InchesFromTwips(reader.ReadInt32());
                fHeight = CalcUtil.InchesFromTwipsY(reader.ReadInt32());
            }
            else
            {
                fLeft = reader.ReadSingle();
                fTop = reader.ReadSingle();
                fWidth = reader.ReadSingle();
                fHeight = reader.ReadSingle();
            }
            if (fileVersion < 4)
            {
                //currently we save the image width/height seperately and read/write them here
                //if the image property has not been read it will not be able to save
                //so we need to read it here instead..
                int imageSize = reader.ReadInt32();
                // On seekable streams, refuses a size beyond the remaining bytes before allocating
                // the buffer.
                if (reader.BaseStream.CanSeek && imageSize > reader.BaseStream.Length - reader.BaseStream.Position)
                    throw new EndOfStreamException();
                byte[] bits = reader.ReadBytes(imageSize);

                System.IO.Stream mem = new MemoryStream(bits);
                if (mem != null)
                {
                    try
                    {
                        // Image.FromStream decodes the bytes by their content. The MemoryStream is
                        // left open for the image, and the finally only clears the local variable.
                        image = System.Drawing.Image.FromStream(mem);
                    }
                    finally
                    {
                        mem = null;
                    }
                }
            }
            else
                _resourceId = reader.ReadInt32();
        }

		/// <summary>
		/// Writes the base data, then the coordinates in the layout chosen by fileVersion. Below
		/// version 4 it writes the image re-encoded as JPEG with a 32-bit length prefix; from
		/// version 4, only the resource id.
		/// </summary>
		internal override void Write(System.IO.BinaryWriter writer, Int16 fileVersion)
		{
			base.Write (writer, fileVersion);
            if (fileVersion < 3)
            {
                writer.Write(CalcUtil.TwipsFromInches(fLeft));
                writer.Write(CalcUtil.TwipsFromInchesY(fTop));
                writer.Write(CalcUtil.TwipsFromInches(fWidth));
                writer.Write(CalcUtil.TwipsFromInchesY(fHeight));
            }
            else
            {
                writer.Write(fLeft);
                writer.Write(fTop);
                writer.Write(fWidth);
                writer.Write(fHeight);
            }

            if (fileVersion < 4)
            {
                MemoryStream memStm = new MemoryStream();
                if (memStm != null)
                {
                    // Goes through the getter so a resource-only item is resolved. If the image is
                    // still null, the length is 0 and no bytes follow.
                    if (Image != null)
                        image.Save(memStm, ImageFormat.Jpeg);

                    int length = (int)memStm.Length;

                    writer.Write(length);

                    // Resetting Position does not affect GetBuffer, which returns the whole
                    // internal array; writing only length bytes drops its unused tail.
                    memStm.Position = 0; // seek to the beginning of the stream

                    writer.Write(memStm.GetBuffer(), 0, length);
                    memStm = null;
                }
            }
            else
                writer.Write(_resourceId);
		}
		#endregion

		#region CanvasItem Implementation
		/// <summary>
		/// Same mapping as the other image items. With origin Y 0, fTop 2 and DpiY 120, Y is 240 on
		/// screen and 200 when printing.
		/// </summary>
		internal override void Render(RenderContext context)
		{
			try
			{
				if (context.Printing)
				{
					csRect.X = 100f * (context.origin.X + fLeft);
					csRect.Y = 100f * (context.origin.Y + fTop);
					csRect.Width = 100f * fWidth;
					csRect.Height = 100f * fHeight;

				}
				else
				{
					csRect.X = context.Graphics.DpiX * (context.origin.X + fLeft);
					csRect.Y = context.Graphics.DpiY * (context.origin.Y + fTop);
					csRect.Width = context.Graphics.DpiX * fWidth;
					csRect.Height = context.Graphics.DpiY * fHeight;
				}
				// Draws through the RectangleF overload into the computed device rectangle.
				if (Image != null)
					context.Graphics.DrawImage(image, csRect);
			}
			catch(System.ArgumentException)
			{
			}
		}
		#endregion

		public System.Drawing.RectangleF Bounds
		{
			get
			{
				// Right is left plus width, so the stored size comes back unchanged. Left 1, top
				// 2, width 3 and height 1 give Right 4 and Bottom 3.
				return RectangleF.FromLTRB(fLeft,fTop,fLeft+fWidth,fTop+fHeight);
			}
		}
		public System.Drawing.Image Image
		{
			get
			{
				// Resolves and caches the image from Page.Resources by id when nothing is cached,
				// and returns null if the id matches nothing.
				if (image == null)
				{
					Resource r = Page.Resources.FindResource(_resourceId);
					if (r !=null)
						image =  r.Contents as System.Drawing.Image;
				}
				return image;
			}
		}
	}

	/// <summary>
	/// Summary description for JPEGLink.
	/// </summary>
	public class JPEGLink : LinkItem, IResource
	{
		private const int iSize		= 2; //Sizeof(short);
		/// <summary>
		/// Cached image: from the constructor, from Read below version 4, from RegisterResource, or
		/// from the Image getter.
		/// </summary>
		System.Drawing.Image		image		= null;

		//id for server side creation/painting
		private int _resourceId = -1;

		#region Constructors

		internal JPEGLink() :
			base(CanvasType.JPEGLink)
		{
		}

		/// <summary>
		/// Keeps the given Image by reference. The inch fields and strLink it assigns are inherited
		/// from LinkItem.
		/// </summary>
		internal JPEGLink(int resourceId, System.Drawing.Image image, 
			float left, float top, float width, float height, string strLink) :
			base(CanvasType.JPEGLink)
		{
			_resourceId = resourceId;
			this.image = image;
			fLeft = left;
			fTop = top;
			fWidth = width;
			fHeight = height;
			this.strLink = strLink;
		}

		/// <summary>
		/// The clone shares the Image object, resource id and link string.
		/// </summary>
		public override CanvasItem Clone()
		{
			return new JPEGLink(_resourceId, this.image, this.fLeft, this.fTop, this.fWidth, this.fHeight, this.strLink);
		}

		#endregion

		public override string ToString()
		{
			return String.Format("JPEGLink");
		}

		/// <summary>
		/// Reuses a matching page resource or creates and adds a new one, then adopts the
		/// resource's Contents and id for later writes.
		/// </summary>
		internal void RegisterResource()
		{
			Resource r = Page.Resources.FindResource(image, true);
			if (r == null)
			{
				r = Page.Resources.CreateResource(image);
				Page.ReferencedResourceIds.Add(r.ResourceId);
				Page.ContainedResourceIds.Add(r.ResourceId);
				Page.CanvasItems.Add(r);
			}
			else 
			{
				Page.ReferencedResourceIds.Add(r.ResourceId);
			}

			r.SafeAdd();

			this.image = r.Contents as System.Drawing.Image;
			_resourceId = r.ResourceId;

		}

		/// <summary>
		/// Gets/Sets the id of the resource containing
		/// this items data, 0 if none
		/// </summary>
		public int Id
		{
			get { return _resourceId; }
			set { _resourceId = value; }
		}

		/// <summary>
		/// Overridden 
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Drops only the reference; the Image itself is not disposed, since clones and the
			// page resource may hold it.
			if (disposing)
			{
				if ( ! CanvasItemDisposeCalled) 
				{
					if (image != null)
					{
						image = null;
					}
				}

				base.Dispose (disposing);
			}

		}

		#region File Serialization

		/// <summary>
		/// Builds an empty item and lets Read fill coordinates, image and link.
		/// </summary>
		public static JPEGLink CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			JPEGLink jpegLinkTemp = new JPEGLink();
			jpegLinkTemp.Read(reader, fileVersion);
			return jpegLinkTemp;
		}

		/// <summary>
		/// Below version 3 the layout is four twip integers, the image byte count, a 16-bit link
		/// count that includes a terminator, the image bytes, the link chars and one terminator
		/// char. Version 3 uses floats, drops the link count and stores a length-prefixed string.
		/// Version 4 stores a resource id in place of the image bytes.
		/// </summary>
		internal override void Read(BinaryReader reader, Int16 fileVersion)
		{
            if (fileVersion < 3)
            {
                fLeft = CalcUtil.InchesFromTwips(reader.ReadInt32());
                fTop = CalcUtil.InchesFromTwipsY(reader.ReadInt32());
                fWidth = CalcUtil.InchesFromTwips(reader.ReadInt32());
                fHeight = CalcUtil.InchesFromTwipsY(reader.ReadInt32());
            } else
            {
                fLeft = reader.ReadSingle();
                fTop = reader.ReadSingle();
                fWidth = reader.ReadSingle();
                fHeight = reader.ReadSingle();
            }

            // Stays 0 unless the pre-version-3 count is read, and only that branch uses it.
            short nLink = 0;
            if (fileVersion < 4)
            {
                int imageSize = reader.ReadInt32();
                if (fileVersion < 3)
                {
                    // The count includes the terminator, so a link of "abc" is stored as 4.
                    nLink = reader.ReadInt16();
                }
                if (reader.BaseStream.CanSeek && imageSize > reader.BaseStream.Length - reader.BaseStream.Position)
                    throw new EndOfStreamException();
                byte[] bits = reader.ReadBytes(imageSize);
                System.IO.Stream mem = new MemoryStream(bits);
                if (mem != null)
                {
                    // Image.FromStream decodes by content, so bytes in a format other than JPEG
                    // also load.
                    image = System.Drawing.Image.FromStream(mem);
                    mem = null;
                }
            } else
                _resourceId = reader.ReadInt32();
            if (fileVersion < 3)
            {
                // Reads nLink - 1 characters for the text, then one more char for the terminator.
                // With nLink 4 that is 3 chars of text plus the separate terminator read.
                char[] charLinktemp = reader.ReadChars(nLink - 1);
                strLink = new string(charLinktemp);
                reader.ReadChar();
            } else
            {
                strLink = reader.ReadString();
            }
        }

		/// <summary>
		/// Writes the base data and coordinates, then, below version 4, the JPEG size, the link
		/// count for versions below 3, and the image bytes. From version 4 it writes a resource id.
		/// The link always comes last.
		/// </summary>
		internal override void Write(BinaryWriter writer, Int16 fileVersion)
		{
			base.Write (writer, fileVersion);
            if (fileVersion < 3)
            {
                writer.Write(CalcUtil.TwipsFromInches(fLeft));
                writer.Write(CalcUtil.TwipsFromInchesY(fTop));
                writer.Write(CalcUtil.TwipsFromInches(fWidth));
                writer.Write(CalcUtil.TwipsFromInchesY(fHeight));
            } else
            {
                writer.Write(fLeft);
                writer.Write(fTop);
                writer.Write(fWidth);
                writer.Write(fHeight);                
            }

		    MemoryStream memStm = null;
            if (fileVersion < 4)
            {
                int imageSize = 0;
		        memStm = new MemoryStream();

                if (memStm != null)
                {
                    // The getter resolves a resource-only item. A null image leaves the stream
                    // empty, so size 0 is written.
                    if (Image!=null)
                        image.Save(memStm, ImageFormat.Jpeg);

		            imageSize = (int) memStm.Length;

		            writer.Write(imageSize);
                }
                if (fileVersion < 3)
                {
                    // Adds one for the terminator, matching the nLink - 1 chars Read takes as
                    // text.
                    short nLink = (short) (strLink.Length + 1); //plus Null terminator
                    writer.Write(nLink);
                }

                // The image bytes follow the size and link count, in the order Read expects.
                if (memStm != null)
                {
                    memStm.Position = 0; // seek to the beginning of the stream

                    writer.Write(memStm.GetBuffer(), 0, imageSize);
                    memStm = null;
                }
            } else
                writer.Write(_resourceId);
            if (fileVersion < 3)
            {
                // The pre-version-3 link is a raw char array followed by a zero Int16.
                writer.Write(strLink.ToCharArray());
                short nLink = 0;
                writer.Write(nLink);
            }
            else
                writer.Write(strLink);
		}
		#endregion

		#region CanvasItem Implementation
		internal override void Render(RenderContext context)
		{
			try
			{
                // Converts inches to device units: multiply by 100 when printing, otherwise by
                // DpiX and DpiY. A width of 2 inches becomes 200 when printing or 192 at 96 DPI.
                if (context.Printing)
                {
                    csRect.X = 100f*(context.origin.X + fLeft);
                    csRect.Y = 100f*(context.origin.Y + fTop);
                    csRect.Width = 100f*fWidth;
                    csRect.Height = 100f*fHeight;
                } else
                {
                    csRect.X = context.Graphics.DpiX*(context.origin.X + fLeft);
                    csRect.Y = context.Graphics.DpiY*(context.origin.Y + fTop);
                    csRect.Width = context.Graphics.DpiX*fWidth;
                    csRect.Height = context.Graphics.DpiY*fHeight;
                }
                // Resolves the image through the getter first; an item with no image draws
                // nothing.
                if (Image != null)
                    context.Graphics.DrawImage(image, csRect.X, csRect.Y, csRect.Width, csRect.Height);
			}
			catch(System.ArgumentException)
			{
			}
		}
		#endregion

        /// <summary>
        /// Returns the bounds of the picture in inches.
        /// </summary>
		public RectangleF Bounds
		{
			get
			{
				// Bounds in inches from the stored fields, without origin or scaling.
				return RectangleF.FromLTRB(fLeft,fTop,fLeft+fWidth,fTop+fHeight);
			}
		}
		public System.Drawing.Image Image
		{
			get
			{
				// Looks up the resource by id only when nothing is cached, and caches what it
				// finds.
				if (image == null)
				{
					Resource r = Page.Resources.FindResource(_resourceId);
					if (r !=null)
						image =  r.Contents as System.Drawing.Image;
				}

				return image;
			}
		}
	}

	/// <summary>
	/// Summary description for PngImage.
	/// </summary>
	public class PngImage : CanvasItem, IResource
	{
		/// <summary>
		/// Position and size in inches, used by Bounds, Render, Write, Clone and ToString.
		/// </summary>
		private float fLeft;
		private float fTop;
		private float fWidth;
		private float fHeight;
		/// <summary>
		/// Cached image: from the constructor, from Read below version 4, from RegisterResource, or
		/// from the Image getter.
		/// </summary>
		private System.Drawing.Image image = null;

		//id for server side creation/painting
		private int _resourceId = -1;

		#region Constructors

		private PngImage() :
			base(CanvasType.PING)
		{
		}

		internal PngImage(int resourceId, System.Drawing.Image image, float left, float top, float width, float height) :
			base(CanvasType.PING)
		{
			_resourceId = resourceId;
			this.image = image;
			fLeft = left;
			fTop = top;
			fWidth = width;
			fHeight = height;
		}

		/// <summary>
		/// The clone shares the Image object and resource id.
		/// </summary>
		public override CanvasItem Clone()
		{
			return new PngImage(_resourceId, this.image, this.fLeft, this.fTop, this.fWidth, this.fHeight);
		}

		#endregion


		public override string ToString()
		{
			return String.Format("PngImage Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000}", fLeft, fTop, fWidth, fHeight);
		}

		/// <summary>
		/// Reuses a matching page resource or creates, references, contains and adds a new one,
		/// then adopts the resource's Contents and id.
		/// </summary>
		internal void RegisterResource()
		{
			Resource r = Page.Resources.FindResource(image, true);
			if (r == null)
			{
				r = Page.Resources.CreateResource(image);
				Page.ReferencedResourceIds.Add(r.ResourceId);
				Page.ContainedResourceIds.Add(r.ResourceId);
				Page.CanvasItems.Add(r);
			}
			else 
			{
				Page.ReferencedResourceIds.Add(r.ResourceId);
			}

			r.SafeAdd();

			this.image = r.Contents as System.Drawing.Image;
			_resourceId = r.ResourceId;

		}

		/// <summary>
		/// Gets/Sets the id of the resource containing
		/// this items data, 0 if none
		/// </summary>
		public int Id
		{
			get { return _resourceId; }
			set { _resourceId = value; }
		}

		/// <summary>
		/// Overridden 
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Only drops the image reference, leaving the shared Image undisposed; nothing runs
			// when disposing is false.
			if (disposing)
			{
				if ( ! CanvasItemDisposeCalled) 
				{
					if (image != null)
					{
						image = null;
					}
				}

				base.Dispose (disposing);
			}
		}

		#region File Serialization

		/// <summary>
		/// Builds an empty PngImage and fills it through Read.
		/// </summary>
		public static PngImage CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			PngImage jpegImageTemp = new PngImage();
			jpegImageTemp.Read(reader, fileVersion);
			return jpegImageTemp;
		}

        /// <summary>
        /// Same layout as JPEGImage: coordinates in twips below version 3 or floats otherwise, then
        /// the embedded image bytes below version 4 or a resource id.
        /// </summary>
        internal override void Read(BinaryReader reader, Int16 fileVersion)
        {
            if (fileVersion < 3)
            {
                fLeft = CalcUtil.InchesFromTwips(reader.ReadInt32());
                fTop = CalcUtil.InchesFromTwipsY(reader.ReadInt32());
                fWidth = CalcUtil.InchesFromTwips(reader.ReadInt32());
                fHeight = CalcUtil.InchesFromTwipsY(reader.ReadInt32());
            }
            else
            {
                fLeft = reader.ReadSingle();
                fTop = reader.ReadSingle();
                fWidth = reader.ReadSingle();
                fHeight = reader.ReadSingle();
            }

            if (fileVersion < 4)
            {
                //currently we save the image width/height seperately and read/write them here
                //if the image property has not been read it will not be able to save
                //so we need to read it here instead..
                int imageSize = reader.ReadInt32();
                if (reader.BaseStream.CanSeek && imageSize > reader.BaseStream.Length - reader.BaseStream.Position)
                    throw new EndOfStreamException();
                byte[] bits = reader.ReadBytes(imageSize);

                System.IO.Stream mem = new MemoryStream(bits);
                if (mem != null)
                {
                    // FromStream decodes by content, so the bytes need not be PNG. The
                    // MemoryStream is left open for the image.
                    image = System.Drawing.Image.FromStream(mem);
                    mem = null;
                }
            }
            else
                _resourceId = reader.ReadInt32();
        }

		/// <summary>
		/// Like JPEGImage.Write, but re-encodes with ImageFormat.Png, so an embedded image is
		/// written as PNG whatever format it came from.
		/// </summary>
		internal override void Write(BinaryWriter writer, Int16 fileVersion)
		{
			base.Write (writer, fileVersion);
            if (fileVersion < 3)
            {
                writer.Write(CalcUtil.TwipsFromInches(fLeft));
                writer.Write(CalcUtil.TwipsFromInchesY(fTop));
                writer.Write(CalcUtil.TwipsFromInches(fWidth));
                writer.Write(CalcUtil.TwipsFromInchesY(fHeight));
            } else
            {
                writer.Write(fLeft);
                writer.Write(fTop);
                writer.Write(fWidth);
                writer.Write(fHeight);
            }

            if (fileVersion < 4)
            {
                MemoryStream memStm = new MemoryStream();
                if (memStm != null)
                {
                    // The getter resolves a resource-only item; if there is still no image, length
                    // 0 is written with no bytes.
                    if (Image != null)
                        image.Save(memStm, ImageFormat.Png);

                    int length = (int)memStm.Length;

                    writer.Write(length);

                    memStm.Position = 0; // seek to the beginning of the stream

                    // Writes only length bytes, because GetBuffer can return an array longer than
                    // the data.
                    writer.Write(memStm.GetBuffer(), 0, length);
                    memStm = null;
                }
            }
            else
                writer.Write(_resourceId);
		}
		#endregion

		#region CanvasItem Implementation
		internal override void Render(RenderContext context)
		{
			try
			{
                // Scales inches by 100 when printing, otherwise by the Graphics DPI on each axis.
                // fLeft 1 with origin X 0 gives 100 printing, or 96 at DpiX 96.
                if (context.Printing)
                {
                    csRect.X = 100f*(context.origin.X + fLeft);
                    csRect.Y = 100f*(context.origin.Y + fTop);
                    csRect.Width = 100f*fWidth;
                    csRect.Height = 100f*fHeight;
                } else
                {
                    csRect.X = context.Graphics.DpiX*(context.origin.X + fLeft);
                    csRect.Y = context.Graphics.DpiY*(context.origin.Y + fTop);
                    csRect.Width = context.Graphics.DpiX*fWidth;
                    csRect.Height = context.Graphics.DpiY*fHeight;
                }
                // Resolves through the getter first, then draws the cached image into the computed
                // rectangle.
                if (Image != null)
                    context.Graphics.DrawImage(image, csRect.X, csRect.Y, csRect.Width, csRect.Height);
			}
			catch(System.ArgumentException)
			{
			}
		}
		#endregion


		public System.Drawing.RectangleF Bounds
		{
			get
			{
				// Bounds in inches from the stored fields, without origin or scaling.
				return RectangleF.FromLTRB(fLeft,fTop,fLeft+fWidth,fTop+fHeight);
			}
		}
		public System.Drawing.Image Image
		{
			get
			{
				// Resolves and caches the image from Page.Resources by id when nothing is cached;
				// returns null if none matches.
				if (image == null)
				{
					Resource r = Page.Resources.FindResource(_resourceId);
					if (r !=null)
						image =  r.Contents as System.Drawing.Image;
				}
				return image;
			}
		}
	}
}

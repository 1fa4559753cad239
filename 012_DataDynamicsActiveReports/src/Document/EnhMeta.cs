/*
 * Holds a metafile image placed at a stored rectangle, and reads and writes it in three layouts
 * chosen by file version. Below 3, positions are Int32 twips converted to and from float, preceded
 * by a 16-bit field and followed by a size and the m_nUnknown value; from 3 on, they are plain
 * floats. Below 4, the metafile bytes travel inline after a byte count; from 4 on, only a resource
 * id is stored, and the Image getter fetches the picture from Document.Resources on first use. Add
 * registers m_image with those resources and records the id that version 4 writes. Render scales
 * the rectangle and draws the image.
 */
using System.IO;

namespace DataDynamics.ActiveReports.Document
{
	using System;
	using System.Drawing;

  /// <summary>
  /// CanvasPlus item that draws a metafile image.
  /// </summary>
  public class EnhMeta : CanvasItem, IResource
  {
	  float m_fltLeftX;
	  float m_fltTopY;
	  float m_fltWidth;
	  float m_fltHeight;
	  uint  m_dwMetaSize;
	  uint  m_nUnknown;		// not sure what this is

		Image m_image;

    /// <summary>
    /// Loads lazily: while m_image is null, each call looks up resourceId in Document.Resources. If
    /// the lookup returns null, or its object is not an Image, the result stays null and the lookup
    /// runs again on the next call.
    /// </summary>
    public System.Drawing.Image Image
		{
			get
			{
				if (m_image == null)
				{
					IRLObject irl = Document.Resources.Get(resourceId);
					if (irl != null)
					{
						m_image = irl.UnderlyingObject as System.Drawing.Image;
					}
				}
				return m_image;
			}
		}

    /// <summary>
    /// Stays -1 until the constructor, Add, the Id setter or a version 4+ Read sets it.
    /// </summary>
    int resourceId = -1;

	  private EnhMeta() : base( CanvasType.EnhMeta )
	  {
	  }

		internal EnhMeta( int resourceId, System.Drawing.Image image, float left, float top, float width, float height ) :
			base( CanvasType.EnhMeta )
		{
      this.resourceId = resourceId;
			m_image = image;
			m_fltLeftX = left;
			m_fltTopY  = top;
			m_fltWidth  = width;
			m_fltHeight = height;
		}

		/// <summary>
		/// Create a copy of this object
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			return new EnhMeta( resourceId, m_image, m_fltLeftX, m_fltTopY, m_fltWidth, m_fltHeight );
		}
			
		public override string ToString()
		{
      return string.Format("EnhMeta Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000} Size: {4} ResourceId: {5}", 
				m_fltLeftX, m_fltTopY, m_fltWidth, m_fltHeight, m_dwMetaSize, resourceId );
		}

    /// <summary>
    /// If Resources.Add gives back null, a new IRL object is created, its id is added to both the
    /// referenced and the contained id lists, and the object is appended to CanvasItems. Otherwise
    /// the id is only marked as referenced. In both cases the reference count goes up, m_image
    /// becomes the resource's underlying object, and resourceId is set for later writes.
    /// </summary>
    internal void Add()
    {
      IRLObject irl = Document.Resources.Add(m_image, true);
      if (irl == null)
      {
        irl = Document.Resources.CreateIRLObject(m_image);
        Document.ReferencedResourceIds.Add(irl.ResourceId);
        Document.ContainedResourceIds.Add(irl.ResourceId);
        Document.CanvasItems.Add(irl);
      }
      else
      {
        Document.ReferencedResourceIds.Add(irl.ResourceId);				
      }

      irl.AddReference();
      m_image = irl.UnderlyingObject as Image;
      resourceId = irl.ResourceId;

    }
    public int Id
    {
      get { return resourceId; }
      set { resourceId = value; }
    }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!IsExternalResource)
				{
					if (m_image != null)
					{
						m_image = null;
					}
				}
				base.Dispose (disposing);
			}
		}

    public static EnhMeta CreateRead(BinaryReader reader, short fileVersion)
    {
      EnhMeta enhMeta = new EnhMeta();
      enhMeta.Read(reader, fileVersion);
      return enhMeta;
    }

    /// <summary>
    /// Field order per version: below 3, a skipped UInt16, four twip Int32s, the size, then
    /// m_nUnknown. At 3, four floats and then the size. At 4 and above, four floats and then the
    /// resource id.
    /// </summary>
    internal override void Read(BinaryReader reader, short fileVersion)
    {
      if (fileVersion < (short)3)
      {
        reader.ReadUInt16();

        m_fltLeftX = UnitConverter.TwipsToPoints(reader.ReadInt32());
        m_fltTopY = UnitConverter.TwipToPoints(reader.ReadInt32());
        m_fltWidth = UnitConverter.TwipsToPoints(reader.ReadInt32());
        m_fltHeight = UnitConverter.TwipToPoints(reader.ReadInt32());

        m_dwMetaSize = reader.ReadUInt32();
        m_nUnknown = reader.ReadUInt32();

      }
      else
      {
        m_fltLeftX = reader.ReadSingle();
        m_fltTopY = reader.ReadSingle();
        m_fltWidth = reader.ReadSingle();
        m_fltHeight = reader.ReadSingle();
        if (fileVersion < 4)
        {
          m_dwMetaSize = reader.ReadUInt32();
        }
      }

      if (fileVersion < 4)
      {
        // Rejects the size before any buffer is allocated. For example, with 500 bytes left in a
        // seekable stream, a size of 800 throws EndOfStreamException. A non-seekable stream is
        // checked only against int.MaxValue.
        if (m_dwMetaSize > int.MaxValue ||
            (reader.BaseStream.CanSeek && m_dwMetaSize > reader.BaseStream.Length - reader.BaseStream.Position))
        {
          throw new EndOfStreamException();
        }

        try
        {
          byte[] metafile = new byte[m_dwMetaSize];
          if (metafile != null)
          {
            try
            {
              metafile = reader.ReadBytes((int)m_dwMetaSize);
              MemoryStream stream = new MemoryStream(metafile);
              // A size of zero builds no Metafile, so m_image stays null and the Image getter then
              // falls back to a resource lookup.
              if (stream != null && m_dwMetaSize > 0)
              {
                m_image = new System.Drawing.Imaging.Metafile(stream);
              
                stream.Close();
              }
              metafile = null;
            }
            catch(OverflowException)
            {
              // if we can't read it in one chunk,
              // do it by blocks, we might have an very
              // long text and we don't know the size
			  uint blockSize = 1024;
              int hr;
              byte[] metafileBlock = new byte[blockSize];

              for(uint pos = 0; pos < m_dwMetaSize; )
              {
                hr = reader.BaseStream.Read(metafileBlock,0,(int)blockSize);
                metafileBlock.CopyTo(metafile, (int)pos);
                pos += (uint)hr;
              }
          
              MemoryStream stream = new MemoryStream(metafile);
              if (stream != null)
              {
                m_image = new System.Drawing.Imaging.Metafile(stream);
              
                stream.Close();
              }
              metafile = null;
            }
          }
        }
        catch(OverflowException)
        {
        }
      }
      else
      {
        this.resourceId = reader.ReadInt32();
      }
    }

    /// <summary>
    /// Writes the fields after base.Write in the same order that Read consumes them. Below 3, the
    /// byte count comes before m_nUnknown, which is written back unchanged; at 3, the count is
    /// followed directly by the bytes.
    /// </summary>
    internal override void Write(BinaryWriter writer, short fileVersion)
    {
      base.Write (writer, fileVersion);

      if (fileVersion < (short)3)
      {
        short iZero = 0;
      //the first one is always a 0,
      //we used reseved1 in bitmap reading and writing
        writer.Write(iZero);
        writer.Write(UnitConverter.PointsToTwips(m_fltLeftX));
        writer.Write(UnitConverter.PointToTwip(m_fltTopY));
        writer.Write(UnitConverter.PointsToTwips(m_fltWidth));
        writer.Write(UnitConverter.PointToTwip(m_fltHeight));
      }
      else
      {
        writer.Write(m_fltLeftX);
        writer.Write(m_fltTopY);
        writer.Write(m_fltWidth);
        writer.Write(m_fltHeight);
      }

      if (fileVersion < 4)
      {
        // Serializes through the Image property, so the lazy resource lookup runs here too. A null
        // stream leads to a zero count, which Read accepts without building an image.
        MemoryStream stream = WriteMetaFile(this.Image);
        if (stream != null)
        {
          writer.Write((int)stream.Length);
          if (fileVersion < (short)3)
          {
            writer.Write(m_nUnknown);
          }

          // GetBuffer can return an array longer than the data, so only stream.Length bytes are
          // written.
          writer.Write(stream.GetBuffer(),0,(int)stream.Length);

          stream.Close();
        }
        else
        {
          writer.Write((int)0);
          if (fileVersion < (short)3)
          {
            writer.Write(m_nUnknown);
          }
        }
      }
      else
      {
        writer.Write(this.resourceId);
      }
    }

    /// <summary>
    /// Scales the stored rectangle by 100 when printing, or by the Graphics DpiX and DpiY
    /// otherwise. For example, a width of 2 at 96 DPI becomes 192. ExternalException and
    /// OverflowException from GDI+ skip the drawing.
    /// </summary>
    internal override void Render( RenderContext context )
    {
        try
        {
            if (context.Printing)
            {
                // Convert to 1/100th of an inch

                CanvasItem.s_layoutRect.X = 100.0f * (context.origin.X + m_fltLeftX);
                CanvasItem.s_layoutRect.Y = 100.0f * (context.origin.Y + m_fltTopY);
                CanvasItem.s_layoutRect.Width = 100.0f * m_fltWidth;
                CanvasItem.s_layoutRect.Height = 100.0f * m_fltHeight;
            }
            else
            {
                // Honor device DPI
                CanvasItem.s_layoutRect.X = context.Graphics.DpiX * (context.origin.X + m_fltLeftX);
                CanvasItem.s_layoutRect.Y = context.Graphics.DpiY * (context.origin.Y + m_fltTopY);
                CanvasItem.s_layoutRect.Width = context.Graphics.DpiX * m_fltWidth;
                CanvasItem.s_layoutRect.Height = context.Graphics.DpiY * m_fltHeight;
            }

            // The Image property is read first so the lazy load fills m_image before DrawImage
            // uses that field.
            if (Image != null)
            {
                context.Graphics.DrawImage(m_image, CanvasItem.s_layoutRect);
            }
        }
        catch (System.Runtime.InteropServices.ExternalException)
        {
        }
        catch (System.OverflowException)
        {
        }
    }

    public RectangleF Bounds
    {
        get
        {
            return RectangleF.FromLTRB(m_fltLeftX, m_fltTopY,
                m_fltLeftX + m_fltWidth, m_fltTopY + m_fltHeight);
        }
    }

  }


 
}

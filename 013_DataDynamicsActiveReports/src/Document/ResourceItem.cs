/*
 * Holds one shared page resource, usually a picture, with an id and a reference count, and moves
 * it to and from a binary stream. Write records the id, count, assembly name and type name, then
 * either a metafile's format GUID and bytes, or a kind tag with the value converted to a byte blob
 * or a string. Read reverses this, rebuilding the object through Image, Metafile or the type's
 * TypeConverter. ReadResource creates an item from a reader and registers it in a ResourceTable
 * under its id. The Resource getter fills an empty item from its page's entry of the same id.
 * SameContentAs compares two items by image properties and encoded bytes, by string text, by
 * stream bytes, or by Equals.
 */
using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;

using Localization;

namespace DataDynamics.ActiveReports.Document
{
	using Image = System.Drawing.Image;
  /// <summary>
  /// Represents an resource in the canvas
  /// </summary>
  internal class ResourceItem : CanvasItem, IResource
  {
    private int resourceId;
    /// <summary>
    /// Number of holders; the public constructor starts it at 1, and the private one leaves it at 0
    /// until Read fills it.
    /// </summary>
    private int referenceCount;
    private object resourceObject;
    /// <summary>
    /// Encoded bytes of the resource, set by Read, by the Resource setter when given a
    /// MemoryStream, or on demand by SameContentAs and Write, and closed in Dispose.
    /// </summary>
    private MemoryStream resourceStream;
    /// <summary>
    /// Shared by all instances and created on first use in SameContentAs.
    /// </summary>
    private static TypeConverter imageConverter = null;
    private bool flagged = false;

    /// <summary>
    /// Constructor
    /// </summary>
    private ResourceItem()
      : base(CanvasType.Resource)
    {
      // Used only by ReadResource, whose Read call then overwrites the id and count.
      referenceCount = 0;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    internal ResourceItem(int id, object resource)
      : base(CanvasType.Resource)
    {
      resourceId = id;
      resourceObject = resource;
      referenceCount = 1;
    }

    #region CanvasItem implementation
    /// <summary>
    /// Makes copy of object
    /// </summary>
    /// <returns>CanvasItem</returns>
    public override CanvasItem Clone()
    {
      // The copy holds the same object reference and starts with a count of 1 and no stream, so
      // disposing either item disposes an image both use.
      return new ResourceItem(resourceId, resourceObject);
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The base class's disposed flag makes the release run once; an Image is disposed, and any
        // other object type is just dropped.
        if (!disposed)
        {
          if (resourceObject != null)
          {
            if (resourceObject is Image)
            {
              ((Image)resourceObject).Dispose();
            }
            resourceObject = null;
          }

          if (resourceStream != null)
          {
            if (resourceStream != null) resourceStream.Close();
            resourceStream = null;
          }
        }

        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Get or sets the resource id.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public int ResourceId
    {
      get
      {
        return resourceId;
      }
      set
      {
        resourceId = value;
      }
    }

    /// <summary>
    /// Gets or sets the actual resource.
    /// </summary>
    internal object Resource
    {
      get
      {
        // An item with no object borrows it from the page's entry of the same id; if that entry is
        // missing, the page's resources are loaded and the lookup is retried once. The object
        // found is cached, so later reads skip the lookup.
        if ((resourceObject == null) && (Page != null))
        {
          ResourceItem id = Page.Resources[ResourceId];
          if (id == null)
          {
            Page.LoadResources();
            id = Page.Resources[ResourceId];
          }

          if (id != null)
          {
            resourceObject = id.Resource;
          }

          id = null;
        }
        return resourceObject;
      }
      set
      {
        resourceObject = value;
        // A MemoryStream value is also kept as the encoded stream, so SameContentAs and Write use
        // it as it is.
        if (resourceObject is MemoryStream)
        {
          resourceStream = value as MemoryStream;
        }
      }
    }

    internal MemoryStream ResourceStream
    {
      get
      {
        return resourceStream;
      }
      set
      {
        resourceStream = value;
      }
    }

    /// <summary>
    /// Gets or sets the flag of the resource.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsFlagged
    {
      get
      {
        return flagged;
      }
      set
      {
        flagged = value;
      }
    }

    /// <summary>
    /// Determines whether the specified resource holds the same content.
    /// </summary>
    /// <param name="resourceIn">The resource to compare with.</param>
    [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public bool SameContentAs(ResourceItem resourceIn)
    {
      ResourceItem resource = resourceIn;
      if (resource == null)
        return false;

      // The other item's type picks the branch; for images the cheap checks of format, size,
      // resolution and pixel format run before any encoding.
      if (resource.Resource is Image)
      {
        Image myImg = resourceObject as Image;
        if (myImg == null) return false;

        Image img = resource.Resource as Image;
        if (!img.RawFormat.Equals(myImg.RawFormat)) return false;
        if (img.PhysicalDimension != myImg.PhysicalDimension) return false;
        if (img.HorizontalResolution != myImg.HorizontalResolution) return false;
        if (img.VerticalResolution != myImg.VerticalResolution) return false;
        if (img.PixelFormat != myImg.PixelFormat) return false;

        // Each side's encoded bytes are built once and kept in its stream: metafiles through
        // CreateBitmap, other images as the Image TypeConverter's byte array.
        if (resourceStream == null)
        {
          if (resourceObject.GetType().FullName.CompareTo("System.Drawing.Imaging.Metafile") == 0)
          {
            resourceStream = CreateBitmap((Image)resourceObject);
          }
          else
          {
            if (imageConverter == null) imageConverter = TypeDescriptor.GetConverter(typeof(Image));
            if (imageConverter.CanConvertTo(typeof(byte[])))
            {
              byte[] bytes = (imageConverter.ConvertTo(myImg, typeof(byte[]))) as byte[];
              if (bytes == null)
              {
                throw (new Exception(string.Format("Failed to save type of {0}", "Image")));
              }

              resourceStream = new MemoryStream(bytes, 0, bytes.Length, false, true);
            }
          }
        }

        if (resourceIn.resourceStream == null)
        {
          if (resourceIn.resourceObject.GetType().FullName.CompareTo("System.Drawing.Imaging.Metafile") == 0)
          {
            resourceIn.resourceStream = CreateBitmap((Image)resourceIn.resourceObject);
          }
          else
          {
            if (imageConverter == null) imageConverter = TypeDescriptor.GetConverter(typeof(Image));
            if (imageConverter.CanConvertTo(typeof(byte[])))
            {
              byte[] bytes = (imageConverter.ConvertTo(img, typeof(byte[]))) as byte[];
              if (bytes == null)
              {
                throw (new Exception(string.Format("Failed to save type of {0}", "Image")));
              }

              resourceIn.resourceStream = new System.IO.MemoryStream(bytes, 0, bytes.Length, false, true);
            }
          }
        }

        // Lengths are compared first, so the loop stays within both arrays.
        long len = resourceStream.Length;
        if (len != resourceIn.resourceStream.Length) return false;

        byte[] buf = resourceStream.ToArray();
        byte[] otherBytes = resourceIn.resourceStream.ToArray();

        for (long i = 0; i < len; i++)
        {
          if (buf[i] != otherBytes[i]) return false;
        }
        return true;
      }
      else if (resource.Resource is String)
      {
        string str = resource.resourceObject as string;
        if (str == null) return false;

        string myStr = resourceObject as string;
        if (myStr == null)
          return false;

        // string.Compare uses culture-sensitive rules; 0 means the two texts are equal.
        return (0 == string.Compare(myStr, str)) ? true : false;
      }
      else if (resource.resourceObject is MemoryStream)
      {
        MemoryStream m1 = resourceObject as MemoryStream;
        if (m1 == null)
          return false;

        MemoryStream m2 = resource.resourceObject as MemoryStream;

        long ln = m2.Length;
        if (ln != m1.Length)
        {
          m1 = null;
          return false;
        }

        // GetBuffer returns the underlying array, which can be longer than Length, so only the
        // first Length bytes are compared.
        byte[] b1 = m2.GetBuffer();
        byte[] b2 = m1.GetBuffer();

        for (long i = 0; i < ln; i++)
        {
          if (b1[i] != b2[i])
          {
            m1 = null;
            return false;
          }
        }

        m1 = null;
        return true;
      }

      // Any other type falls back to the object's own Equals.
      return resourceObject.Equals(resource.resourceObject);
    }

    /// <summary>
    /// Returns the new count; nothing here disposes the item at any count.
    /// </summary>
    internal int AddReference()
    {
      referenceCount++;
      return referenceCount;
    }

    internal int ReleaseReference()
    {
      referenceCount--;
      return referenceCount;
    }

    /// <summary>
    /// Prints canvas item
    /// </summary>
    public override string ToString()
    {
      return string.Format("ResourceItem Id: {0} Reference: {1}", resourceId, referenceCount);
    }

    internal static ResourceItem ReadResource(BinaryReader reader, short fileVersion, ResourceTable resources)
    {
      // Files older than version 3 hold no resources, so nothing is read. When the id is already
      // in the table, the existing entry is kept, yet the newly read item is still returned.
      if (fileVersion < 3)
        return null;

      ResourceItem item = new ResourceItem();
      item.Read(reader, fileVersion);
      if (!resources.ContainsKey(item.resourceId))
        resources.Add(item.resourceId, item);

      return item;
    }

    internal override void Read(BinaryReader reader, short fileVersion)
    {
      // The order must match Write after its base part: id, count, assembly full name, type full
      // name, then the payload.
      this.resourceId = reader.ReadInt32();
      this.referenceCount = reader.ReadInt32();
      string asmbname = reader.ReadString();
      // An empty assembly or type name ends reading with no object.
      if (asmbname == null || asmbname.Length < 1)
        return;

      // Resources are pictures: a type is looked up in System.Drawing only, and a resource of
      // any other type is read past and left empty, as one that could not be saved.
      Assembly asmb = typeof(Image).Assembly;

      string typName = reader.ReadString();
      if (typName == null || typName.Length < 1)
        return;

      // Only the simple assembly names are compared, so a System.Drawing name with another version
      // still resolves the type.
      Type typ = new AssemblyName(asmbname).Name == asmb.GetName().Name ? asmb.GetType(typName) : null;

      // Metafile payload: a format GUID, an Int32 length, then that many bytes. The stream stays
      // open, as GDI+ needs a stream kept for the life of an image built from it.
      if (typName.CompareTo("System.Drawing.Imaging.Metafile") == 0)
      {
        int cb;
        byte[] bytes;
        Guid fmt = GuidSerializer.ReadGuid(reader);
        // JPEG and any other format, such as the PNG that Write may mark, become a bitmap; EMF or
        // WMF become a Metafile.
        if (fmt.CompareTo(System.Drawing.Imaging.ImageFormat.Jpeg.Guid) == 0)
        {
          cb = reader.ReadInt32();
          bytes = reader.ReadBytes(cb);
          resourceStream = new MemoryStream(bytes);
          if (resourceStream != null)
          {

            resourceObject = Image.FromStream(resourceStream);
          }
        }
        else if (fmt.CompareTo(System.Drawing.Imaging.ImageFormat.Emf.Guid) == 0 ||
                 fmt.CompareTo(System.Drawing.Imaging.ImageFormat.Wmf.Guid) == 0)
        {
          cb = reader.ReadInt32();
          bytes = reader.ReadBytes(cb);
          resourceStream = new MemoryStream(bytes);
          if (resourceStream != null)
          {
            resourceObject = new System.Drawing.Imaging.Metafile(resourceStream);
          }
        }
        else
        {
          cb = reader.ReadInt32();
          bytes = reader.ReadBytes(cb);
          resourceStream = new MemoryStream(bytes);
          if (resourceStream != null)
          {
            resourceObject = Image.FromStream(resourceStream);
          }
        }
      }
      else
      {
        // Only Image types get a converter; for other types the payload is still read, which keeps
        // the reader aligned, but the object stays null.
        TypeConverter tc = typ != null && typeof(Image).IsAssignableFrom(typ) ? TypeDescriptor.GetConverter(typ) : null;

        // Kind tag as Write sets it: 0 a string, 1 a length-prefixed blob, -1 nothing follows.
        int type = reader.ReadInt32();
        switch (type)
        {
          case 0:
            {
              string str = reader.ReadString();
              if (tc != null)
                this.resourceObject = tc.ConvertFromString(str);
              break;
            }
          case 1:
            {
              int ln = reader.ReadInt32();
              byte[] blob = reader.ReadBytes(ln);
              if (tc != null)
                this.resourceObject = tc.ConvertFrom(blob);
              break;
            }
          case -1:
            {
              //error
              break;
            }
        }
      }
    }

    internal override void Write(System.IO.BinaryWriter writer, short fileVersion)
    {
      // Below version 4 nothing is written, not even the base part.
      if (fileVersion < 4)
        return;

      base.Write(writer, fileVersion);

      writer.Write(resourceId);
      writer.Write(referenceCount);
      // The assembly and type names let Read find the type again.
      Type type = resourceObject.GetType();
      string asmbl = type.Assembly.FullName;
      writer.Write(asmbl);
      string typname = type.FullName;
      writer.Write(typname);
      TypeConverter tc = TypeDescriptor.GetConverter(type);
      if (tc == null)
        throw (new Exception("Failed save type"));

      int kind = 0;
      // Metafiles write no kind tag, only a format GUID, a length and the bytes, as the metafile
      // branch of Read expects.
      if (typname.CompareTo("System.Drawing.Imaging.Metafile") == 0)
      {
        if (resourceStream == null)
        {
          resourceStream = CreateBitmap((System.Drawing.Image)resourceObject);
        }
        // A metafile kept as a PNG picture (see CreateBitmap) is marked as PNG.
        bool png = resourceStream != null && resourceStream.Length > 0 && resourceStream.ToArray()[0] == 0x89;
        GuidSerializer.WriteGuid(writer, png ? System.Drawing.Imaging.ImageFormat.Png.Guid : ((System.Drawing.Image)resourceObject).RawFormat.Guid);

        if (resourceStream != null)
        {
          byte[] bytes = resourceStream.ToArray();
          writer.Write(bytes.Length);
          writer.Write(bytes, 0, bytes.Length);
        }
      }
      else if (tc.CanConvertTo(typeof(byte[])))
      {
        // Byte conversion is tried before string conversion; the Image converter supports it, so
        // pictures take this route.
        byte[] bytes = (tc.ConvertTo(resourceObject, typeof(byte[]))) as byte[];
        if (bytes == null)
        {
          throw (new Exception(string.Format("Failed to save type of {0}", type.FullName)));
        }

        kind = 1;
        writer.Write(kind);
        writer.Write(bytes.Length);
        writer.Write(bytes);
      }
      else if (tc.CanConvertTo(typeof(string)))
      {
        string str = tc.ConvertToString(resourceObject);
        if (str != null)
        {
          writer.Write(kind);
          writer.Write(str);
        }
      }
      else
      {
        kind = -1;
        writer.Write(kind);
        throw new ApplicationException(LocalizedStrings.GetStringOrDefault("", "Couldn't persist this resource"));
      }
    }

    /// <summary>
    /// A resource draws nothing itself; the items that use it do the drawing.
    /// </summary>
    internal override void Render(RenderContext context)
    {
    }
  }
}

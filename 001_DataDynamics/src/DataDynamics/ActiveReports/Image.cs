/*
 * Holds a report picture as a System.Drawing.Image, together with the encoded bytes it was decoded
 * from when these are known. The same picture moves between memory, .NET serialization and the
 * binary layout format. In layout data, an optional four-byte marker is followed by one ImageKind
 * byte, an Int32 length and that many bytes; WriteTo writes this data and ReadPayload reads it
 * back. When stored bytes exist they are written unchanged; otherwise the picture is re-encoded as
 * JPEG, EMF or PNG. Dispose releases both the picture and its bytes.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Drawing.Design;

namespace DataDynamics.ActiveReports
{	
	/// <summary>
	/// Summary description for Image
	/// </summary>
	[
	Serializable, 
	DefaultProperty("Image"), 
	TypeConverterAttribute(typeof(ImageConverter)), 
	Editor(
		"DataDynamics.ActiveReports.ImageEditor",
		typeof(UITypeEditor))
]
	public class Image : IDisposable, ISerializable
	{
		//all data stored in standard format
		private enum ImageKind: byte
		{
			/// <summary>
			/// Each value is written as a single byte in layout data and read back by ReadPayload,
			/// so the numbers must stay as they are for existing layouts to load.
			/// </summary>
			Jpeg=0,
				Metafile=1, 
				Png=2
		}
	
        private bool disposed = false;
        private static byte[] m_Magic = new byte[4] {0x41, 0x52, 0x49, 0x47}; //"ARIG"
		/// <summary>
		/// Encoded bytes behind m_Image; while set, every save copies them verbatim instead of
		/// encoding the picture again.
		/// </summary>
		private System.IO.MemoryStream m_Stream=null;
		private System.Drawing.Image m_Image=null;

		/// <summary>
		/// Starts empty; FromStreamChecked and FromReader fill both fields through ReadPayload.
		/// </summary>
		internal Image() {}

		/// <summary>
		/// With no stored bytes, saving this image always encodes it again from the pixels.
		/// </summary>
		internal Image(System.Drawing.Image image)
		{
			m_Image=image;
		}

		/// <summary>
		/// The stream is kept as m_Stream, so a later save writes these exact bytes rather than a
		/// re-encoding.
		/// </summary>
		public Image(System.IO.MemoryStream stm)
		{
			m_Stream=stm;
			m_Image=System.Drawing.Image.FromStream(m_Stream);
		}

		internal Image(System.IO.MemoryStream stm, System.Drawing.Bitmap bmp)
		{
			m_Stream=stm;
			m_Image=bmp;
		}
		internal Image(System.IO.MemoryStream stm, System.Drawing.Imaging.Metafile metafile)
		{
			m_Stream=stm;
			m_Image=metafile;
		}

		/// <summary>
		/// Constructor to handle deserialization
		/// </summary>
		internal Image(SerializationInfo info, StreamingContext context)
		{
			// Looks for an entry named "Data" in any letter case. If the bytes cannot be decoded,
			// the exception is swallowed and the image stays empty.
			SerializationInfoEnumerator iter=info.GetEnumerator();
			if(iter!=null)
			{
				while(iter.MoveNext())
				{
					if(string.Compare(iter.Name, "Data", true, System.Globalization.CultureInfo.InvariantCulture)==0)
					{
						try
						{
							byte[] data=(byte[])iter.Value;
							if (data != null) 
							{
								m_Stream=new System.IO.MemoryStream(data);
								m_Image=System.Drawing.Image.FromStream(m_Stream);
							}
						}
						catch(Exception)
						{
						}
					}
				}
			}
		}

		void ISerializable.GetObjectData(SerializationInfo si, StreamingContext context)
		{
			try
			{
				// Only the encoded bytes are serialized; with no m_Stream the image is encoded as Png.
				// With no image at all the error is swallowed, no "Data" entry is written, and
				// deserializing gives an empty image.
				System.IO.MemoryStream stm=m_Stream;
				if (stm == null && m_Image != null)
				{
					stm=new System.IO.MemoryStream();
					m_Image.Save(stm, ImageFormat.Png);
				}
				si.AddValue("Data", stm.ToArray(), typeof(Byte[]));
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Copies the caller's stream into a new MemoryStream that the Image owns, so the caller
		/// may close its own stream. The stream has to support Length.
		/// </summary>
		public static Image FromStream(Stream stm)
		{
			byte[] bits=new byte[stm.Length];
			stm.Read(bits, 0,(int)stm.Length);
			Image image=new Image(new System.IO.MemoryStream(bits));
			return image;
		}

		/// <summary>
		/// Works the same way as the one-argument overload.
		/// </summary>
		public static Image FromStream(Stream stm, bool useEmbeddedColorManagement)
		{
			byte[] bits=new byte[stm.Length];
			stm.Read(bits, 0,(int)stm.Length);
			Image image=new Image(new System.IO.MemoryStream(bits));
			return image;
		}

		#region Public properties

		/// <summary>
		/// Whenever m_Stream is set, saving and serialization write those bytes rather than this
		/// image, so setting a new Value drops the stored bytes and the picture decoded from them.
		/// </summary>
		[Browsable(false), DefaultValue(null)]
		public System.Drawing.Image Value
		{
			get{return m_Image;}
			set
			{
				if (m_Stream != null && value != m_Image)
				{
					if (m_Image != null)
						m_Image.Dispose();
					m_Stream.Close();
					m_Stream=null;
				}
				m_Image=value;
			}
		}

		/// <summary>
		/// Height, Width and the other size and format properties return zero or an empty value
		/// when there is no picture, instead of throwing.
		/// </summary>
		public int Height
		{
			get
			{
				if (m_Image == null)
					return 0;
				return m_Image.Height;
			}
		}

		public int Width
		{
			get
            {
                if (m_Image == null)
					return 0;
				return m_Image.Width;
			}
		}

		public float HorizontalResolution
		{
			get
			{
				if (m_Image == null)
					return 0;
				// A bitmap made in memory has no resolution under Mono; GDI+ gives it the screen's 96 dpi.
				return m_Image.HorizontalResolution == 0 ? 96 : m_Image.HorizontalResolution;
			}
		}

		public float VerticalResolution
		{
			get
			{
				if (m_Image == null)
					return 0;
				// A bitmap made in memory has no resolution under Mono; GDI+ gives it the screen's 96 dpi.
				return m_Image.VerticalResolution == 0 ? 96 : m_Image.VerticalResolution;
			}
		}

		/// <summary>
		/// Returns the pixel size of the picture, or Size.Empty when there is none.
		/// </summary>
		public System.Drawing.Size ImageType
		{
			get
            {
                if (m_Image == null)
					return System.Drawing.Size.Empty;
				return m_Image.Size;
			}
		}

		public System.Drawing.Imaging.ImageFormat RawFormat
		{
			get
            {
                // With no picture, Png is reported, which is the format WriteTo uses for anything
                // other than JPEG or a metafile.
                if (m_Image == null)
					return System.Drawing.Imaging.ImageFormat.Png;
				return m_Image.RawFormat;
			}
		}

		public System.Drawing.Imaging.PixelFormat PixelFormat
		{
			get
            {
                if (m_Image == null)
					return System.Drawing.Imaging.PixelFormat.Undefined;
				return m_Image.PixelFormat;
			}
		}

		public SizeF PhysicalDimension
		{
			get
            {
                if (m_Image == null)
					return System.Drawing.SizeF.Empty;
				return m_Image.PhysicalDimension;
			}
		}

		/// <summary>
		/// Null whenever the picture was supplied as a System.Drawing.Image or replaced through
		/// Value.
		/// </summary>
		internal System.IO.MemoryStream Stream
		{
			get{ return m_Stream; }
		}

		#endregion
		#region Internal methods (Save to Layout)
		
		/// <summary>
		/// Writes the marker plus payload; the writer is not disposed, so the caller's stream stays
		/// open.
		/// </summary>
		internal void SaveTo(Stream stream)
		{
			System.IO.BinaryWriter writer=new System.IO.BinaryWriter(stream);
			WriteTo(writer, true);
		}

		/// <summary>
		/// The kind is chosen by comparing RawFormat GUIDs, and m_Image must not be null. For
		/// example, a GIF loaded from a file goes to SavePng with its original GIF bytes under the
		/// Png kind. On reading, Image.FromStream decodes it again from those bytes, whatever kind
		/// was written.
		/// </summary>
		internal void WriteTo(System.IO.BinaryWriter writer, bool writeMagic)
		{
			if (writeMagic) 
			{
				writer.Write(m_Magic, 0, 4);
			}

			if (m_Image.RawFormat.Guid.CompareTo(ImageFormat.Jpeg.Guid) == 0) 
			{
				SaveJpeg(writer);
			}
			else if ((m_Image.RawFormat.Guid.CompareTo(ImageFormat.Emf.Guid) == 0) ||
				(m_Image.RawFormat.Guid.CompareTo(ImageFormat.Wmf.Guid) == 0))
			{
				SaveMetafile(writer);
			}
			else 
			{
				SavePng(writer);
			}
		}

		/// <summary>
		/// Writes the kind byte, an Int32 length, then the bytes. GetBuffer can return a buffer
		/// longer than the data, so only Length bytes are written from it.
		/// </summary>
		private void SaveJpeg(System.IO.BinaryWriter writer)
		{
			writer.Write((byte) ImageKind.Jpeg);
			if (m_Stream == null) 
			{
				System.IO.MemoryStream stream=new System.IO.MemoryStream();
				m_Image.Save(stream, ImageFormat.Jpeg);
				writer.Write((int) stream.Length);

				writer.Write(stream.GetBuffer(), 0, (int) stream.Length);
				stream.Close();
			} 
			else 
			{
				int Len=(int) m_Stream.Length;
				writer.Write((int) Len);

				// Decoding or an earlier save may have moved the position, so the copy starts
				// again at zero to include every byte.
				m_Stream.Position=0;
				byte[] bytes=new byte[Len];
				m_Stream.Read(bytes, 0, Len);
				
				writer.Write(bytes, 0, Len);
			}
		}

		/// <summary>
		/// With no stored bytes, a temporary control's screen device context serves as the
		/// reference for a new EMF recorded into a memory stream. The picture is drawn into it
		/// unscaled at the origin.
		/// </summary>
		private void SaveMetafile(System.IO.BinaryWriter writer)
		{
			writer.Write((byte) ImageKind.Metafile);
			if (m_Stream == null) 
			{
				System.IO.MemoryStream stream=new System.IO.MemoryStream();
				System.Windows.Forms.Control control=new System.Windows.Forms.Control("Temp");
				if (control!=null)
				{
					Graphics g=control.CreateGraphics();
					if(g!=null)
					{
						IntPtr hdc=g.GetHdc();
						if (IntPtr.Zero!=hdc)
						{
							Metafile emf=new Metafile(stream, hdc, EmfType.EmfOnly);
							g.ReleaseHdc(hdc);
							if (emf!=null)
							{
								g=Graphics.FromImage(emf);
								if (g != null)
								{
									g.DrawImageUnscaled(m_Image, 0, 0);
									g.Dispose();
								}
								// The metafile is disposed before the stream length is read, which
								// ends the recording.
								emf.Dispose();
							}
							g.Dispose();
						}
						writer.Write((int)stream.Length);
						writer.Write(stream.GetBuffer(), 0, (int) stream.Length);
					}
					control.Dispose();
				}
				stream.Close();
			} 
			else 
			{
				int Len=(int) m_Stream.Length;
				writer.Write((int) Len);

				m_Stream.Position=0;
				byte[] bytes=new byte[Len];
				m_Stream.Read(bytes, 0, Len);
				
				writer.Write(bytes, 0, Len);
			}
		}

		/// <summary>
		/// PNG is the default for every raster format other than JPEG, so when the bytes are
		/// encoded again, transparency is kept.
		/// </summary>
		private void SavePng(System.IO.BinaryWriter writer)
		{
			writer.Write((byte) ImageKind.Png);
			if (m_Stream == null) 
			{
				System.IO.MemoryStream stream=new System.IO.MemoryStream();
				m_Image.Save(stream, ImageFormat.Png);
				int Len=(int) stream.Length;
				writer.Write(Len);

				writer.Write(stream.GetBuffer(), 0, Len);
				stream.Close();
			} 
			else 
			{
				int Len=(int) m_Stream.Length;
				writer.Write((int) Len);

				m_Stream.Position=0;
				byte[] bytes=new byte[Len];
				m_Stream.Read(bytes, 0, Len);
				
				writer.Write(bytes, 0, Len);
			}
		}
		#endregion
		#region Internal methods (Restore from layout)

		internal static Image FromStreamChecked(Stream stream, bool bCheckMagic)
		{
			Image image=new Image();
			image.ReadFromStream(stream, bCheckMagic);
			return image;
		}

		/// <summary>
		/// A marker that does not match throws ApplicationException before any payload is read;
		/// without the check, reading starts at the kind byte.
		/// </summary>
		internal void ReadFromStream(Stream stream, bool bCheckMagic)
		{
			if (bCheckMagic)
			{
                if (bCheckMagic) 
				{
					byte[] magic=new byte[4];
					stream.Read(magic, 0, 4);
					if ((magic[0] != m_Magic[0]) ||
						(magic[1] != m_Magic[1]) ||
						(magic[2] != m_Magic[2]) ||
						(magic[3] != m_Magic[3]))
						throw new System.ApplicationException("Magic number is incorrect");
				}
			}

			System.IO.BinaryReader reader=new System.IO.BinaryReader(stream);
			ReadPayload(reader);
		}
		/// <summary>
		/// Used when the caller already holds a reader positioned at a kind byte, with no marker in
		/// front of it.
		/// </summary>
		internal static Image FromReader(System.IO.BinaryReader reader)
		{
			Image image=new Image();
			image.ReadPayload(reader);
			return image;
		}

		/// <summary>
		/// Reads exactly one kind byte and one Int32 length before the payload. JPEG and PNG bytes
		/// are decoded by Image.FromStream, which detects the real format from the data, and
		/// metafile bytes by the Metafile constructor. An unknown kind leaves the image empty.
		/// </summary>
		internal void ReadPayload(System.IO.BinaryReader reader)
		{
			ImageKind type=(ImageKind)reader.ReadByte();
			int Len=reader.ReadInt32();

			switch (type)
			{
                case ImageKind.Jpeg:
					byte[] bytes=reader.ReadBytes(Len);
					// The bytes are kept as m_Stream, so saving the loaded picture writes them
					// back unchanged.
					m_Stream=new System.IO.MemoryStream(bytes);
					if (m_Stream != null)
					{
						m_Image=System.Drawing.Image.FromStream(m_Stream);
					}
					break;
				case ImageKind.Png:
					bytes=reader.ReadBytes(Len);
					m_Stream=new System.IO.MemoryStream(bytes);
					if (m_Stream != null)
					{
						m_Image=System.Drawing.Image.FromStream(m_Stream);
					}
					break;
				case ImageKind.Metafile:
					bytes=reader.ReadBytes(Len);
					m_Stream=new System.IO.MemoryStream(bytes);
					if (m_Stream != null)
					{
						m_Image=new Metafile(m_Stream);
					}
					break;
				default:
					break;
			}
		}
		#endregion

		#region IDispose Methods

		public void Dispose ()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only a call with disposing true releases anything, and the disposed flag makes any later
		/// call do nothing.
		/// </summary>
		protected virtual void Dispose (bool disposing)
		{
			if (disposing && !disposed)
			{
                if (m_Image != null)
				{
					m_Image.Dispose();
					m_Image = null;
				}

				if (m_Stream != null)
				{
					m_Stream.Close();
					m_Stream=null;
				}

				disposed = true;
			}
		}
		#endregion

		public override string ToString()
		{
			if(m_Image!=null)
				return m_Image.ToString();
			// Shown when the picture is empty.
			return "(None)";
		}
	}
}

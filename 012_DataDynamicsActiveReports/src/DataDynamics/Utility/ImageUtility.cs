using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace DataDynamics.Utility
{
	/// <summary>
	/// Images are stored as an optional 4-byte marker, a 1-byte type, a 4-byte length and that many
	/// image bytes.
	/// </summary>
	public class ImageUtility
	{
		private enum ImageType {JPEG, EMF, PNG};

		public static byte[] magic=new byte[]{0x49,0x4d,0x47,0x44};
		public ImageUtility()
		{
		}

		/// <summary>
		/// Save a <code>Image</code> object to a <code>Stream</code>.
		/// </summary>
		/// <param name="outStream">the Stream to write to</param>
		/// <param name="theImage">the <code>Image</code> object</param>
		public static void DDSaveImage(Stream outStream,Image theImage)
		{

			BinaryWriter writer = new BinaryWriter(outStream);

			DDSaveImage(writer,theImage,true);
		}

		/// <summary>
		/// Save a <code>Image</code> object to a <code>BinaryWriter</code>.
		/// </summary>
		/// <param name="writer">the BinaryWriter to write to</param>
		/// <param name="theImage">the <code>Image</code> object</param>
		/// <param name="writeMagic">flag indicating whether to write 4-bytes of 
		/// magic group delimiters - I & M & G & D
		/// </param>
		public static void DDSaveImage(BinaryWriter writer, Image theImage, bool writeMagic)
		{
			if(writeMagic)
			{
				writer.Write(magic,0,4);
			}
			// JPEG and metafiles keep their own kind. Every other format is stored as PNG.
			if(theImage.RawFormat.Guid.CompareTo(System.Drawing.Imaging.ImageFormat.Jpeg.Guid)==0)
			{
				DDSaveJPEGImage(writer,theImage);
			}
			else 
				if(theImage.RawFormat.Guid.CompareTo(System.Drawing.Imaging.ImageFormat.Emf.Guid)==0 ||
				theImage.RawFormat.Guid.CompareTo(System.Drawing.Imaging.ImageFormat.Wmf.Guid)==0)
			{
				DDSaveMetaFile(writer,theImage);
			}
			else
			{
				DDSavePNGImage(writer,theImage);
			}
		}

		/// <summary>
		/// Load an <code>Image</code> object from a <code>Stream</code>.
		/// </summary>
		/// <param name="stream">the <code>Stream</code> to read from</param>
		/// <param name="bCheckMagic">check for the 4-bytes magic group delimiters - I & M & G & D
		/// </param>
		/// <returns><code>Image</code> object if load succeeded, null if otherwise</returns>
		public static Image DDLoadImage(Stream stream,bool bCheckMagic)
		{
			byte[] magic;

			if(bCheckMagic)
			{
				if(bCheckMagic)
				{	
					magic = new byte [4];
					// This assumes Read returns all 4 bytes at once. A short read leaves zeros,
					// and the check then rejects the data.
					stream.Read(magic,0,4);
					if(magic[0]!=ImageUtility.magic[0] || magic[1]!=ImageUtility.magic[1] || magic[2]!=ImageUtility.magic[2] || magic[3]!=ImageUtility.magic[3])
					{
						return null;
					}
				}
			}
			BinaryReader reader = new BinaryReader(stream);
			return DDLoadImage(reader);
		}

		public static Image DDLoadImage(BinaryReader reader)
		{
			byte type = reader.ReadByte();
			int len = reader.ReadInt32();
			byte [] imageBytes;
			
			Image res = null;

			// An unknown type byte returns null, and the length field and its payload are left
			// unread.
			switch((ImageType)type)
			{
				case ImageType.JPEG:
				{
					imageBytes = reader.ReadBytes(len);
					MemoryStream mis = new MemoryStream(imageBytes);
					if(mis!=null)
					{
						// The stream stays open because Bitmap.FromStream needs it for the image's
						// lifetime.
						res = Bitmap.FromStream(mis);
					}
					break;
				}
				case ImageType.PNG:
				{
					imageBytes = reader.ReadBytes(len);
					MemoryStream mis = new MemoryStream(imageBytes);
					if(mis!=null)
					{
						res = Bitmap.FromStream(mis);
					}
					break;
				}
				case ImageType.EMF:
				{
					imageBytes = reader.ReadBytes(len);

					MemoryStream mis = new MemoryStream(imageBytes);
					if(mis!=null)
					{
						res = new Metafile(mis);
					}
					break;
				}
					
			}
			return res;
		}

		/// <summary>
		/// Save a <code>Image</code> object as JPEG to a <code>BinaryWriter</code>.
		/// </summary>
		/// <param name="writer">the <code>BinaryWriter</code> to write to</param>
		/// <param name="image">the <code>Image</code> object</param>
		private static void DDSaveJPEGImage(BinaryWriter writer, Image image)
		{
			writer.Write((byte)ImageType.JPEG);
			
			MemoryStream ms = new MemoryStream();

			image.Save(ms,ImageFormat.Jpeg);

			writer.Write((int)ms.Length);
			// GetBuffer can be larger than the data, so only Length bytes are written.
			writer.Write(ms.GetBuffer(),0,(int)ms.Length);
			
			ms.Close();
		}

		/// <summary>
		/// Save a <code>Image</code> object as PNG to a <code>BinaryWriter</code>.
		/// </summary>
		/// <param name="writer">the <code>BinaryWriter</code> to write to</param>
		/// <param name="image">the <code>Image</code> object</param>
		private static void DDSavePNGImage(BinaryWriter writer, Image image)
		{
			writer.Write((byte)ImageType.PNG);
			
			MemoryStream ms = new MemoryStream();

			image.Save(ms,ImageFormat.Png);
			writer.Write((int)ms.Length);
			writer.Write(ms.GetBuffer(),0,(int)ms.Length);
			ms.Close();
		}

		private static void DDSaveMetaFile(BinaryWriter writer, Image image)
		{
			writer.Write((byte)ImageType.EMF);
			
			MemoryStream ms = new MemoryStream();
			
			IntPtr handle = IntPtr.Zero;
			// The control exists only to provide a device context for creating the metafile.
			Control control = new Control("Temp"); // Windows control cannot be placed directly. Need to create a new one.
			if (control != null) 
			{
				Graphics graphics = control.CreateGraphics();
				if (graphics != null) 
				{
					// The device context is released right after the metafile is created, before
					// anything is drawn into the metafile.
					handle = graphics.GetHdc();
					if (IntPtr.Zero != handle) 
					{
						Metafile mf = new Metafile(ms, handle, EmfType.EmfOnly);
						graphics.ReleaseHdc(handle);
						if (mf != null) 
						{
							graphics = Graphics.FromImage (mf);
							if (graphics != null) 
							{
								// The image is drawn at its own size, so its content is
								// re-recorded as an EMF whatever the source metafile type was.
								graphics.DrawImageUnscaled (image, 0, 0);
								graphics.Dispose();
							}
							(mf as Image).Dispose();
						}
						graphics.Dispose();
					}
					// If no device context is obtained, the length is written for an empty stream,
					// so a zero-length record follows the type byte.
					writer.Write((int)ms.Length);
					writer.Write(ms.GetBuffer(),0,(int)ms.Length);
				}
				control.Dispose();
			}

			ms.Close();
		}

		/// <summary>
		/// This builds an EMF the same way, using the screen's device context, and returns the
		/// stream holding it.
		/// </summary>
		private MemoryStream DrawMetaFile(Image img)
		{
			MemoryStream ms=new MemoryStream();
			Graphics graph = Graphics.FromHwnd(IntPtr.Zero);
			IntPtr hDC = graph.GetHdc();
			Metafile mf = new Metafile(ms,hDC,EmfType.EmfOnly);
			graph.ReleaseHdc(hDC);
			graph.Dispose();
		
			graph = Graphics.FromImage(mf);
			
			graph.DrawImageUnscaled(img,0,0);
			graph.Dispose();
			return ms;
		}


	}

}

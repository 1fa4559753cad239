/*
 * Writes images to a binary stream and reads them back. The layout is an optional four-byte
 * signature, then a one-byte kind tag (0 JPEG, 1 metafile, 2 PNG), a 32-bit length, and that many
 * encoded bytes. Saving chooses the encoding from the image's RawFormat, and loading reverses the
 * steps.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace DataDynamics.Utility {
	public class ImageUtility {
		/// <summary>
		/// Loading compares the first four bytes read against this array byte by byte.
		/// </summary>
		public static byte[] magic = { 0xdb, 0xfc, 0xa3, 0x82 };

		#region Save image

		public static void DDSaveImage(Stream outStream, Image theImage) {
			BinaryWriter writer = new BinaryWriter(outStream);
			// This overload always writes the signature.
			DDSaveImage(writer, theImage, true);
		}

		public static void DDSaveImage(BinaryWriter writer, Image theImage, bool writeMagic) {
			if (writeMagic)
				writer.Write(magic, 0, 4);
			// JPEG stays JPEG and EMF or WMF are re-recorded as EMF; any other format, such as BMP
			// or GIF, is re-encoded as PNG.
			if (theImage.RawFormat.Guid.CompareTo(ImageFormat.Jpeg.Guid) == 0) {
				writeJPEGImage(writer, theImage);
			} else if (theImage.RawFormat.Guid.CompareTo(ImageFormat.Emf.Guid) == 0 || theImage.RawFormat.Guid.CompareTo(ImageFormat.Wmf.Guid) == 0) {
				writeMetaImage(writer, theImage);
			} else {
				writePNGImage(writer, theImage);
			}
		}

		#endregion Save image

		#region Load Image

		/// <summary>
		/// On a signature mismatch this returns null with the four signature bytes already consumed
		/// from the stream.
		/// </summary>
		public static Image DDLoadImage(Stream stream, bool bCheckMagic) {
			if ((bCheckMagic)) {
				if ((bCheckMagic)) {
					byte[] magicSig = new byte[4];
					stream.Read(magicSig, 0, 4);
					if (magicSig[0] != magic[0]
						|| magicSig[1] != magic[1]
						|| magicSig[2] != magic[2]
						|| magicSig[3] != magic[3]) {
						return null;
					}
				}
			}
			BinaryReader reader = new BinaryReader(stream);
			return DDLoadImage(reader);
		}

		public static Image DDLoadImage(BinaryReader reader) {
			// The tag and length are read before the kind is checked, so an unknown tag returns
			// null with its data bytes left unread.
			byte isMeta = reader.ReadByte();
			int dataLen = reader.ReadInt32();
			byte[] data;
			Image theImage = null;
			switch ((ImageKind) isMeta) {
				case ImageKind.Jpeg:
					data = reader.ReadBytes(dataLen);

					// The stream is not closed, here as in the PNG and metafile cases: the image needs it
					// for its lifetime.
					MemoryStream mStream = new MemoryStream(data);
					if (mStream != null)
						theImage = Image.FromStream(mStream);
					break;
				case ImageKind.Png:
					data = reader.ReadBytes(dataLen);

					MemoryStream mStream2 = new MemoryStream(data);
					if (mStream2 != null) {
						theImage = Image.FromStream(mStream2);
					}
					break;
				case ImageKind.Metafile:
					data = reader.ReadBytes(dataLen);
					MemoryStream mStream1 = new MemoryStream(data);
					if (mStream1 != null) {
						theImage = new Metafile(mStream1);
					}
					break;
			}

			return theImage;
		}

		/// <summary>
		/// These values must match the tag bytes written by writeJPEGImage, writeMetaImage and
		/// writePNGImage.
		/// </summary>
		private enum ImageKind {
			Jpeg = 0,
			Metafile = 1,
			Png = 2,
		}

		private static void writeJPEGImage(BinaryWriter writer, Image image) {
			writer.Write((byte) 0);
			MemoryStream memStream = new MemoryStream();
			// Encoding into memory first gives the byte count, which must be written before the
			// data.
			image.Save(memStream, ImageFormat.Jpeg);

			writer.Write((int) memStream.Length);
			// GetBuffer can be longer than the data, so only Length bytes are copied.
			writer.Write(memStream.GetBuffer(), 0, (int) memStream.Length);
			memStream.Close();
		}

		private static void writePNGImage(BinaryWriter writer, Image image) {
			writer.Write((byte) 2);
			MemoryStream memStream = new MemoryStream();
			image.Save(memStream, ImageFormat.Png);

			writer.Write((int) memStream.Length);
			writer.Write(memStream.GetBuffer(), 0, (int) memStream.Length);
			memStream.Close();
		}

		private static void writeMetaImage(BinaryWriter writer, Image image) {
			writer.Write((byte) 1);
			MemoryStream memStream = new MemoryStream();
			// The temporary control supplies a device context that serves as the reference for
			// recording the metafile.
			Control ctl = new Control("Temp");
			if (ctl != null) {
				Graphics g = ctl.CreateGraphics();
				if (g != null) {
					IntPtr hdc = g.GetHdc();
					if (IntPtr.Zero != hdc) {
						// The metafile records into memStream, and the image is drawn onto it
						// unscaled at 0,0.
						Metafile mf = new Metafile(memStream, hdc, EmfType.EmfOnly);
						g.ReleaseHdc(hdc);

						if (mf != null) {
							g = Graphics.FromImage(mf);
							if (g != null) {
								g.DrawImageUnscaled(image, 0, 0);
								g.Dispose();
							}
							mf.Dispose();
						}

						g.Dispose();
					}

					// The length is read after the recording Graphics and the metafile are
					// disposed; if no device context was obtained, nothing was recorded and zero
					// is written after the tag.
					writer.Write((int) memStream.Length);
					writer.Write(memStream.GetBuffer(), 0, (int) memStream.Length);
				}
				ctl.Dispose();
			}
			memStream.Close();
		}

		/// <summary>
		/// Records img into an EMF held in the returned stream, using the screen's device context
		/// as the reference.
		/// </summary>
		private MemoryStream GetMetaStream(Image img) {
			MemoryStream mStream = new MemoryStream();

			Graphics g = Graphics.FromHwnd(IntPtr.Zero);
			IntPtr hdc = g.GetHdc();
			Metafile mf = new Metafile(mStream, hdc, EmfType.EmfOnly);
			g.ReleaseHdc(hdc);
			g.Dispose();

			g = Graphics.FromImage(mf);
			if (g != null) {
				g.DrawImageUnscaled(img, 0, 0);
				g.Dispose();
			}
			return mStream;
		}
		#endregion
	}
}

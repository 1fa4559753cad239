using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;

namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>
	/// The images of a document, each stored once: indexed images as their packed pixel rows
	/// with their palette, the others as JPEG data at the document's image quality, with their
	/// alpha channel kept apart for a soft mask.
	/// </summary>
	internal class ImageResources
	{
		internal class ImageResource
		{
			public Image Image;
			/// <summary>The format of the stored data: indexed formats as they are, JPEG data as 24 bit RGB.</summary>
			public PixelFormat PixelFormat;
			public bool IsMask;
			public byte[] AlphaData;
			internal byte[] Data;
			internal ColorPalette Palette;
			internal SizeF Size;

			public bool IsIndexed
			{
				get { return (PixelFormat & PixelFormat.Indexed) != 0; }
			}

			/// <summary>The objects the image is written as: the image, its soft mask and its palette.</summary>
			public int ObjectCount
			{
				get { return 1 + (AlphaData != null ? 1 : 0) + (IsIndexed && !IsMask ? 1 : 0); }
			}
		}

		private readonly ArrayList items = new ArrayList();
		private readonly RenderContext document;

		public ImageResources(RenderContext document)
		{
			this.document = document;
		}

		public ImageResource this[int index]
		{
			get { return (ImageResource)items[index]; }
		}

		public int ComputeHashItem(Image image, Hashtable hashTable)
		{
			return ComputeHashItem(image, hashTable, false);
		}

		/// <summary>
		/// Stores an image (a two colour image as a stencil mask when isMask is set) and returns
		/// its index; an image with the same data is stored only once.
		/// </summary>
		public int ComputeHashItem(Image image, Hashtable hashTable, bool isMask)
		{
			ImageResource r = new ImageResource();
			r.Image = image;
			r.IsMask = isMask;
			r.Size = new SizeF(image.Width, image.Height);
			PixelFormat format = image.PixelFormat;
			if (format == PixelFormat.Format1bppIndexed || format == PixelFormat.Format4bppIndexed || format == PixelFormat.Format8bppIndexed)
			{
				r.PixelFormat = format;
				r.Palette = image.Palette;
				r.Data = PackedRows((Bitmap)image, format);
			}
			else
			{
				r.PixelFormat = PixelFormat.Format24bppRgb;
				r.Data = Jpeg(image, out r.AlphaData);
			}
			string key = Convert.ToBase64String(MD5.Create().ComputeHash(r.Data)) + isMask + r.PixelFormat;
			object index = hashTable[key];
			if (index != null)
				return (int)index;
			hashTable[key] = items.Count;
			items.Add(r);
			return items.Count - 1;
		}

		private static byte[] PackedRows(Bitmap bmp, PixelFormat format)
		{
			int bits = Image.GetPixelFormatSize(format);
			int rowBytes = (bmp.Width * bits + 7) / 8;
			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, format);
			byte[] data = new byte[rowBytes * bmp.Height];
			for (int y = 0; y < bmp.Height; y++)
				System.Runtime.InteropServices.Marshal.Copy(new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), data, y * rowBytes, rowBytes);
			bmp.UnlockBits(bd);
			return data;
		}

		private byte[] Jpeg(Image image, out byte[] alpha)
		{
			alpha = null;
			using (Bitmap bmp = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb))
			{
				using (Graphics g = Graphics.FromImage(bmp))
					g.DrawImage(image, 0, 0, image.Width, image.Height);
				if (Image.IsAlphaPixelFormat(image.PixelFormat))
				{
					BitmapData bd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
					byte[] argb = new byte[bmp.Width * 4];
					byte[] a = new byte[bmp.Width * bmp.Height];
					bool transparent = false;
					for (int y = 0; y < bmp.Height; y++)
					{
						System.Runtime.InteropServices.Marshal.Copy(new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), argb, 0, argb.Length);
						for (int x = 0; x < bmp.Width; x++)
						{
							a[y * bmp.Width + x] = argb[4 * x + 3];
							transparent |= argb[4 * x + 3] != 255;
						}
					}
					bmp.UnlockBits(bd);
					if (transparent)
						alpha = a;
				}
				using (Bitmap rgb = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
				{
					using (Graphics g = Graphics.FromImage(rgb))
					{
						g.Clear(Color.White);
						g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
					}
					ImageCodecInfo jpeg = null;
					foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
						if (codec.FormatID == ImageFormat.Jpeg.Guid)
							jpeg = codec;
					EncoderParameters parameters = new EncoderParameters(1);
					parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)Math.Max(1, Math.Min(100, document.ImageQuality)));
					MemoryStream ms = new MemoryStream();
					rgb.Save(ms, jpeg, parameters);
					return ms.ToArray();
				}
			}
		}

		public SizeF GetOriginalImageSize(int index)
		{
			return this[index].Size;
		}

		public ColorPalette GetPalette(int index)
		{
			return this[index].Palette;
		}

		public byte[] GetImageData(int index)
		{
			return this[index].Data;
		}

		/// <summary>True for a palette of two colours, the palette of a two colour image.</summary>
		public static bool ColorMapCheckMonochrome(ColorPalette palette)
		{
			return palette != null && palette.Entries.Length == 2;
		}
	}

	/// <summary>The tiling patterns of a document, each made from a stored image.</summary>
	internal class PatternTable
	{
		internal class PatternInfo
		{
			public int ImageIndex;
			/// <summary>A two colour image painted in the fill colour, as a stencil mask.</summary>
			public bool forMaskPattern;
			/// <summary>The object the pattern is written as, -1 until then.</summary>
			public int renderedObjID = -1;
			public int ImageObjectID = -1;

			public bool colored { get { return forMaskPattern; } }
			public bool isColor { get { return forMaskPattern; } }
		}

		private readonly ArrayList items = new ArrayList();

		public PatternInfo this[int index]
		{
			get { return (PatternInfo)items[index]; }
		}

		public int AddPattern(PdfEnginePage page, int imageIndex, bool isMonochrome)
		{
			for (int i = 0; i < items.Count; i++)
				if (this[i].ImageIndex == imageIndex && this[i].forMaskPattern == isMonochrome)
					return i;
			PatternInfo info = new PatternInfo();
			info.ImageIndex = imageIndex;
			info.forMaskPattern = isMonochrome;
			items.Add(info);
			return items.Count - 1;
		}
	}
}

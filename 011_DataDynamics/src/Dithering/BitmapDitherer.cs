/*
 * Converts a bitmap to a 1-bit indexed bitmap of the same size and resolution. Each pixel is read
 * as premultiplied 32-bit ARGB, and fully transparent pixels are treated as white. When dithering
 * is requested, the summed RGB value is compared with a tiled 16x16 threshold matrix scaled by 3.
 * Otherwise a lightness value on a 0..240 scale is compared with a fixed cut of 140. Only pixels
 * that come out as 1 get their bit set in the target.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security;

namespace Dithering
{
	internal class BitmapDitherer
	{
		static readonly byte[][] thfilter = 
		{	//16x16 threshold matrix, values are in the range 0..255
			new byte[]{ 0, 192, 48, 240, 16, 208, 64, 224,
						12, 204, 60, 252, 28, 220, 76, 236 }, 
			new byte[]{ 128, 64, 176, 112, 144, 80, 192, 128,
						140, 76, 188, 124, 156, 92, 204, 140 }, 
			new byte[]{ 32, 224, 16, 208, 48, 240, 32, 224,
						44, 236, 28, 220, 60, 252, 44, 236 }, 
			new byte[]{ 160, 96, 144, 80, 176, 112, 160, 96,
						172, 108, 156, 92, 188, 124, 172, 108 }, 
			new byte[]{ 8, 200, 56, 248, 24, 216, 72, 232,
						4, 196, 52, 244, 20, 212, 68, 228 }, 
			new byte[]{ 136, 72, 184, 120, 152, 88, 200, 136,
						132, 68, 180, 116, 148, 84, 196, 132 }, 
			new byte[]{ 40, 232, 24, 216, 56, 248, 40, 232,
						36, 228, 20, 212, 52, 244, 36, 228 }, 
			new byte[]{ 168, 104, 152, 88, 184, 120, 168, 104,
						164, 100, 148, 84, 180, 116, 164, 100 }, 
			new byte[]{ 3, 194, 51, 242, 19, 210, 67, 227,
						15, 206, 63, 254, 31, 222, 79, 239 }, 
			new byte[]{ 131, 67, 179, 115, 147, 83, 195, 131,
						143, 79, 191, 127, 159, 95, 207, 143 }, 
			new byte[]{ 35, 226, 19, 210, 51, 242, 35, 227,
						47, 238, 31, 222, 63, 254, 47, 238 }, 
			new byte[]{ 163, 99, 147, 83, 179, 115, 163, 99,
						175, 111, 159, 95, 191, 127, 175, 111 }, 
			new byte[]{ 11, 202, 59, 250, 27, 218, 75, 234,
						7, 198, 55, 247, 23, 214, 71, 231 }, 
			new byte[]{ 139, 75, 187, 123, 155, 91, 203, 139,
						135, 71, 183, 119, 151, 87, 199, 135 }, 
			new byte[]{ 43, 234, 27, 218, 59, 250, 43, 235,
						39, 231, 23, 212, 55, 247, 39, 231 }, 
			new byte[]{ 171, 107, 155, 91, 187, 123, 171, 107,
						167, 103, 151, 87, 183, 119, 167, 103 } 
		};

		/// <summary>
		/// Both bitmaps stay locked for the whole pixel loop and are always unlocked in the finally
		/// block, including when the loop throws.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		public static unsafe Bitmap Dither(Bitmap bitmapSource, bool dither)
		{
			int w,h;
			Bitmap bitmapTarget;

			w = bitmapSource.Width;
			h = bitmapSource.Height;

			// Copying the source resolution keeps the physical size of the output the same as the
			// input.
			bitmapTarget = new Bitmap(w, h, PixelFormat.Format1bppIndexed);

			bitmapTarget.SetResolution(bitmapSource.HorizontalResolution, bitmapSource.VerticalResolution);

			Rectangle bounds = new Rectangle(0, 0, w, h);

			// Asking for Format32bppPArgb makes GDI+ present any source format as one uint per
			// pixel, with alpha in the top byte and colour channels already multiplied by alpha.
			BitmapData dataSrc = bitmapSource.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
			IntPtr src = dataSrc.Scan0;

			BitmapData dataTarget = bitmapTarget.LockBits(bounds, ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
			IntPtr target = dataTarget.Scan0;

			try
			{
				byte* pCurrRowTarget;
				// A non-positive stride means rows run bottom-up in memory, so the row pointer
				// starts Stride*(h-1) from Scan0; the loop then steps rows by the absolute stride.
				if(dataTarget.Stride <= 0)
				{
					// if image has bottom-descending orientation...
					pCurrRowTarget = (byte*)((long)target.ToPointer() + (long)dataTarget.Stride*(h-1));
				}
				else
					pCurrRowTarget = (byte*)target.ToPointer();
				uint uiStrideTrg = (uint)Math.Abs(dataTarget.Stride);

				uint* pCurrRowSrc;
				if(dataSrc.Stride <= 0)
				{
					// if image has bottom-descending...
					pCurrRowSrc = (uint*)src.ToPointer() + dataSrc.Stride*(h-1);
				}
				else
					pCurrRowSrc = (uint*)src.ToPointer();
				uint uiStrideSrc = (uint)Math.Abs(dataSrc.Stride);

				// assume everything's OK, scan source image and fill target
				for (int yy = 0; yy < h; ++yy)
				{
					for (int xx = 0; xx < w; ++xx)
					{
						// The byte stride divided by 4 gives uints per row. For example, stride
						// 400, yy 2 and xx 3 give (2*100+3)*4 = 812 bytes past the row base.
						uint* pSrc = (uint*)((long)pCurrRowSrc + ((yy * (long) (uiStrideSrc/sizeof(uint))) + xx) * sizeof(uint));

						// convert every pixel to grayscale & dither-convert it to black or white
						// 1. obtain the r-,g-,b-solor of the pixel
						byte a = (byte)((*pSrc & 0xFF000000) >> 24);

						byte r = (byte)((*pSrc & 0x00FF0000) >> 16);
						byte g = (byte)((*pSrc & 0x0000FF00) >> 8);
						byte b = (byte)((*pSrc & 0x000000FF));

						// With premultiplied alpha, a transparent pixel reads as r=g=b=0 and would
						// turn black; forcing white keeps transparent areas white.
						if(a == (byte)0)
						{
							r = (byte)0xFF;
							g = (byte)0xFF;
							b = (byte)0xFF;
						}

						byte newPixel = 0;
						// r+g+b ranges over 0..765, matching 3 times a threshold of 0..255. Mid
						// grey 128,128,128 sums to 384: it is white where the cell is 0 (t=0) and
						// black where the cell is 192 (t=576).
						if(dither)
							newPixel = Convert(xx,yy,r+g+b);
						else
						{
							// 2. convert it to grayscale
							// 3. convert it to black/white
							// b/w threshold value: 140 (if not more, it's black else white)
							byte cmax = System.Math.Max(System.Math.Max(r,g),b);
							byte cmin = System.Math.Min(System.Math.Min(r,g),b);
							// Halfway between the largest and smallest channel, scaled to 0..240
							// and rounded. For r=200, g=100, b=0: (200*240+255)/2/255 = 94, which
							// is at most 140, so the pixel is black. The byte operands are
							// promoted to int, so the product cannot overflow.
							byte brightness = (byte)(((cmax + cmin) * 240 + 255) / 2 / 255); // value between 0 .. 240
							newPixel = brightness <= 140 ? (byte)0 : (byte)1;
						}

						// write data - make sure it's on the right position
						// and at the right bit
						int nCurrByte = xx / 8;
						byte* pTrg = (byte*)((long)pCurrRowTarget + yy * (long)uiStrideTrg + (long)(uint)nCurrByte);
						if(newPixel == 1) 
							(*pTrg) |= (byte)((int)1 << (7 - xx % 8));
					}
				}
			}
			catch(Exception ex)
			{
				// Any failure during the pixel loop is rethrown wrapped, with the original
				// exception kept as the inner exception.
				throw new ApplicationException("An error occured while converting the bitmap.", ex);
			}
			finally
			{
				bitmapTarget.UnlockBits(dataTarget);
				bitmapSource.UnlockBits(dataSrc);
			}
			return bitmapTarget;
		}

		/// <summary>
		/// Size of the threshold matrix; taking coordinates modulo 16 tiles it over the whole
		/// image.
		/// </summary>
		private const int mask = 16;
		/// <summary>
		/// x selects the inner array and y the entry within it. For example, x=17, y=2 reads
		/// thfilter[1][2]=176, so t=528, and a pixel sum of 528 or less becomes black.
		/// </summary>
		private static byte Convert(long x, long y, int level)
		{
			int t = 3*thfilter[x%mask][y%mask];		// dither tuning
			if (level <= t)
				return 0;
			else 
				return 1;
		}
	}
}

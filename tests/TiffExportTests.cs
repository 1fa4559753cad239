using System.Drawing;
using System.Drawing.Imaging;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class TiffExportTests
	{
		private static bool IsWhite(Bitmap bw, int x, int y)
		{
			return bw.GetPixel(x, y).ToArgb() == Color.White.ToArgb();
		}

		[Test]
		public void DitheringAWidePageKeepsEveryPixelInItsColumn()
		{
			// A landscape page at 200 dpi is 2200 pixels wide; the left half is black.
			using (Bitmap source = new Bitmap(2200, 2, PixelFormat.Format24bppRgb))
			{
				source.SetResolution(200, 200);
				using (Graphics g = Graphics.FromImage(source))
				{
					g.Clear(Color.White);
					g.FillRectangle(Brushes.Black, 0, 0, 1100, 2);
				}
				using (Bitmap bw = Dithering.BitmapDitherer.Dither(source, false))
				{
					Assert.AreEqual(PixelFormat.Format1bppIndexed, bw.PixelFormat);
					Assert.IsFalse(IsWhite(bw, 102, 0));
					Assert.IsTrue(IsWhite(bw, 2150, 0));
				}
			}
		}

		[Test]
		public void ThresholdTurnsTransparentWhiteAndMidGreyBlack()
		{
			using (Bitmap source = new Bitmap(16, 16, PixelFormat.Format32bppArgb))
			{
				source.SetResolution(200, 200);
				using (Graphics g = Graphics.FromImage(source))
				{
					g.Clear(Color.Transparent);
					g.FillRectangle(new SolidBrush(Color.FromArgb(128, 128, 128)), 0, 0, 8, 16);
				}
				using (Bitmap bw = Dithering.BitmapDitherer.Dither(source, false))
				{
					Assert.IsFalse(IsWhite(bw, 2, 2));
					Assert.IsTrue(IsWhite(bw, 12, 2));
				}
				// Ordered dithering gives mid grey a mix of black and white pixels.
				using (Bitmap bw = Dithering.BitmapDitherer.Dither(source, true))
				{
					int white = 0;
					for (int x = 0; x < 8; x++)
						for (int y = 0; y < 16; y++)
							if (IsWhite(bw, x, y)) white++;
					Assert.That(white, Is.InRange(32, 96));
				}
			}
		}
	}
}

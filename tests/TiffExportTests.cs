/*
 * Exercises the TIFF export by reading its output back with LibTiff. A three-page document, each
 * page with a heading and a rectangle, is exported to a stream or a file, and the frame count,
 * size, compression, bit depth and page range are checked. The black-and-white conversion is also
 * tested directly on small bitmaps for thresholding, transparency and ordered dithering.
 */
using System.Drawing;
using System.IO;
using BitMiracle.LibTiff.Classic;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Tiff;
using System.Drawing.Imaging;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class TiffExportTests
	{
		private static bool IsWhite(Bitmap bw, int x, int y)
		{
			// Compares ARGB values, so a pixel counts as white only when it is opaque pure white.
			return bw.GetPixel(x, y).ToArgb() == Color.White.ToArgb();
		}

		private static Document ThreePages()
		{
			Document document = new Document();
			for (int i = 0; i < 3; i++)
			{
				Page page = new Page();
				page.Font = new Font("Arial", 24);
				page.DrawText("Page " + (i + 1), 1, 1, 4, 1);
				page.DrawRect(1, 3, 2, 1);
				document.Pages.Add(page);
			}
			return document;
		}

		[Test]
		public void ExportWritesOneBlackAndWhiteFramePerPageAtThePageSize()
		{
			MemoryStream ms = new MemoryStream();
			new TiffExport().Export(ThreePages(), ms);
			ms.Position = 0;
			using (Tiff tiff = Tiff.ClientOpen("test", "r", ms, new TiffStream()))
			{
				Assert.AreEqual(3, tiff.NumberOfDirectories());
				for (short i = 0; i < 3; i++)
				{
					tiff.SetDirectory(i);
					// Letter pages at 200 dpi.
					Assert.AreEqual(1700, tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt());
					Assert.AreEqual(2200, tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt());
					Assert.AreEqual(Compression.CCITTFAX3, (Compression)tiff.GetField(TiffTag.COMPRESSION)[0].ToInt());
					Assert.AreEqual(1, tiff.GetField(TiffTag.BITSPERSAMPLE)[0].ToInt());
					// The rectangle's top edge at 3 inches is black (bit 0) 1.5 inches in.
					byte[] row = new byte[tiff.ScanlineSize()];
					int black = 0;
					// Rows 595 to 605 bracket the 600-pixel line (3 in at 200 dpi), which allows
					// for a small offset in where the edge lands.
					for (int y = 595; y < 606; y++)
					{
						tiff.ReadScanline(row, y);
						// Column 300 is 1.5 in, and its bit sits in byte 37 under mask 0x08, with
						// the most significant bit first.
						if ((row[300 / 8] & (0x80 >> (300 % 8))) == 0)
							black++;
					}
					Assert.That(black, Is.GreaterThan(0));
				}
			}
		}

		[Test]
		public void ExportToAFileTakesThePageRangeAndKeepsColourForLzw()
		{
			string path = Path.Combine(Path.GetTempPath(), "TiffExportTests.tif");
			TiffExport export = new TiffExport();
			export.CompressionScheme = CompressionScheme.Lzw;
			// Reversed bounds are swapped, a page past the end is dropped.
			export.Export(ThreePages(), path, "3-2,9");
			using (Tiff tiff = Tiff.Open(path, "r"))
			{
				// Only pages 3 and 2 remain, so there are two frames.
				Assert.AreEqual(2, tiff.NumberOfDirectories());
				Assert.AreEqual(Compression.LZW, (Compression)tiff.GetField(TiffTag.COMPRESSION)[0].ToInt());
				// Three samples per pixel shows that the frames stay RGB instead of being reduced
				// to one bit.
				Assert.AreEqual(3, tiff.GetField(TiffTag.SAMPLESPERPIXEL)[0].ToInt());
			}
			File.Delete(path);
		}

		[Test]
		public void APageNumberTooLargeForAnIntegerExportsEveryPage()
		{
			MemoryStream ms = new MemoryStream();
			// 99999999999 exceeds int.MaxValue (2147483647), and the range still yields all three
			// pages.
			new TiffExport().Export(ThreePages(), ms, "1-99999999999");
			ms.Position = 0;
			using (Tiff tiff = Tiff.ClientOpen("test", "r", ms, new TiffStream()))
				Assert.AreEqual(3, tiff.NumberOfDirectories());
		}

		[Test]
		public void ExportRefusesAnEmptyPathAndAnEmptyDocument()
		{
			Assert.Throws<System.ArgumentException>(() => new TiffExport().Export(ThreePages(), ""));
			Assert.Throws<System.ArgumentException>(() => new TiffExport().Export(new Document(), new MemoryStream()));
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
				// Passing false gives the plain threshold. Pixel 102 must stay black and pixel
				// 2150 white, so no column has moved across the 1100 boundary.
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
					// Transparent pixels on the right half must come out white, while RGB 128 grey
					// on the left half falls to black under the threshold.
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
					// The 8 by 16 grey block holds 128 pixels, so 32 to 96 white pixels is a mix
					// of 25 to 75 percent.
					Assert.That(white, Is.InRange(32, 96));
				}
			}
		}
	}
}

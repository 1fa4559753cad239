/*
 * Renders the chosen pages of a document at 200 dpi into 24bpp bitmaps and writes each one as a
 * frame of a single multi-page TIFF through LibTiff. For the CCITT3 and RLE schemes, each bitmap
 * is first reduced to 1bpp by BitmapDitherer. The file-path overloads check their arguments,
 * resolve the path and demand write permission, then open the file and call the stream overload.
 * The stream overload builds the whole image in memory and copies it to the caller's stream. For
 * each frame, WriteFrame sets the tags, writes the scanlines and ends the frame with
 * WriteDirectory, so the frames follow one another in page order.
 */
namespace DataDynamics.ActiveReports.Export.Tiff
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Security.Permissions;
	using BitMiracle.LibTiff.Classic;
	using DataDynamics.ActiveReports.Export.Html;

	/// <summary>
	/// Exports a document to one multi-page TIFF image, one frame per page. The CCITT and RLE
	/// schemes store black and white frames, which BitmapDitherer makes from the rendered page.
	/// </summary>
	[LocalizedDescription(TiffLocalizer.Description_TiffExport)]
	public sealed class TiffExport : Component, IDocumentExport
	{
		/// <summary>
		/// Resolution of the rendered frames, in dots per inch.
		/// </summary>
		private const int Dpi = 200;

		private CompressionScheme compressionScheme = CompressionScheme.Ccitt3;
		/// <summary>
		/// Used only by the black and white schemes, where it is passed straight to
		/// BitmapDitherer.Dither.
		/// </summary>
		private bool dither = true;

		[LocalizedCategory(TiffLocalizer.Category_TiffExport_CompressionScheme)]
		[LocalizedDescription(TiffLocalizer.Description_TiffExport_CompressionScheme)]
		[DefaultValue(CompressionScheme.Ccitt3)]
		public CompressionScheme CompressionScheme
		{
			get { return compressionScheme; }
			set { compressionScheme = value; }
		}

		[LocalizedCategory(TiffLocalizer.Category_TiffExport_Dither)]
		[LocalizedDescription(TiffLocalizer.Description_TiffExport_Dither)]
		[DefaultValue(true)]
		public bool Dither
		{
			get { return dither; }
			set { dither = value; }
		}

		public void Export(Document.Document document, string filePath)
		{
			// An empty page range selects every page.
			Export(document, filePath, "");
		}

		public void Export(Document.Document document, string filePath, string pageRange)
		{
			if (document == null)
				throw new ArgumentNullException("document");
			if (filePath == null)
				throw new ArgumentNullException("filePath");
			if (filePath.Length == 0)
				throw new ArgumentException(TiffLocalizer.GetString(TiffLocalizer.ArgumentCannotBeEmpty), "filePath");
			try
			{
				// A relative path is resolved against the current directory; any failure is
				// rethrown as an ArgumentException that keeps the original as its inner exception.
				if (!Path.IsPathRooted(filePath))
					filePath = Path.GetFullPath(filePath);
			}
			catch (Exception e)
			{
				throw new ArgumentException(TiffLocalizer.GetString(TiffLocalizer.BadRelativePath), "filePath", e);
			}
			// Throws a SecurityException before any file is created if the caller may not write
			// there.
			new FileIOPermission(FileIOPermissionAccess.Write, filePath).Demand();
			// FileMode.Create overwrites an existing file.
			using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
				Export(document, fs, pageRange);
		}

		public void Export(Document.Document document, Stream outputStream)
		{
			Export(document, outputStream, "");
		}

		/// <summary>
		/// Writes the pages that pageRange selects (all pages when it is empty) as TIFF frames.
		/// </summary>
		public void Export(Document.Document document, Stream outputStream, string pageRange)
		{
			if (document == null)
				throw new ArgumentNullException("document");
			if (outputStream == null)
				throw new ArgumentNullException("outputStream");
			Document.Page[] pages = global::PageRanges.RangeParser.GetPages(pageRange, document);
			if (pages.Length == 0)
				throw new ArgumentException(TiffLocalizer.GetString(TiffLocalizer.NoPages), "document");

			// Only these two schemes need 1bpp frames; LZW and None keep the 24bpp colour bitmap.
			bool blackWhite = compressionScheme == CompressionScheme.Ccitt3 || compressionScheme == CompressionScheme.Rle;
			// The TIFF writer closes its stream, so the image is built in memory first.
			MemoryStream ms = new MemoryStream();
			// Disposing the Tiff finishes the image before the bytes are read;
			// MemoryStream.ToArray still works after the stream is closed.
			using (Tiff tiff = Tiff.ClientOpen("TiffExport", "w", ms, new TiffStream()))
			{
				for (int i = 0; i < pages.Length; i++)
				{
					// Each page bitmap is disposed once its frame is written, so at most two
					// bitmaps are alive at a time.
					using (Bitmap bitmap = RenderPage(pages[i]))
					{
						if (blackWhite)
						{
							using (Bitmap bw = global::Dithering.BitmapDitherer.Dither(bitmap, dither))
								WriteFrame(tiff, bw, i, pages.Length);
						}
						else
							WriteFrame(tiff, bitmap, i, pages.Length);
					}
				}
			}
			byte[] bytes = ms.ToArray();
			// The caller's stream is written to but not flushed or closed.
			outputStream.Write(bytes, 0, bytes.Length);
		}

		private static Bitmap RenderPage(Document.Page page)
		{
			// Ceiling keeps fractional sizes whole; for example, an 8.5 × 11 page gives 1700 ×
			// 2200 pixels.
			Bitmap bitmap = new Bitmap((int)Math.Ceiling(page.Width * Dpi), (int)Math.Ceiling(page.Height * Dpi), PixelFormat.Format24bppRgb);
			// This makes the Graphics built from the bitmap draw at the same 200 dpi that the TIFF
			// tags record.
			bitmap.SetResolution(Dpi, Dpi);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				// A new bitmap is all zero, which is black.
				g.Clear(Color.White);
				page.Draw(g, new RectangleF(0, 0, page.Width, page.Height));
			}
			return bitmap;
		}

		/// <summary>
		/// Writes a 1bpp bitmap (bit 1 is white) or a 24bpp one as the next frame.
		/// </summary>
		private void WriteFrame(Tiff tiff, Bitmap bitmap, int pageIndex, int pageCount)
		{
			// The tags follow the bitmap actually passed in (the ditherer's output), not the
			// chosen scheme.
			bool blackWhite = bitmap.PixelFormat == PixelFormat.Format1bppIndexed;
			int w = bitmap.Width, h = bitmap.Height;
			tiff.SetField(TiffTag.IMAGEWIDTH, w);
			tiff.SetField(TiffTag.IMAGELENGTH, h);
			tiff.SetField(TiffTag.BITSPERSAMPLE, blackWhite ? 1 : 8);
			tiff.SetField(TiffTag.SAMPLESPERPIXEL, blackWhite ? 1 : 3);
			tiff.SetField(TiffTag.PHOTOMETRIC, blackWhite ? Photometric.MINISBLACK : Photometric.RGB);
			tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
			// Any scheme not named here is written uncompressed.
			tiff.SetField(TiffTag.COMPRESSION, compressionScheme == CompressionScheme.Ccitt3 ? Compression.CCITTFAX3
				: compressionScheme == CompressionScheme.Rle ? Compression.CCITTRLE
				: compressionScheme == CompressionScheme.Lzw ? Compression.LZW : Compression.NONE);
			// The whole frame is stored as one strip.
			tiff.SetField(TiffTag.ROWSPERSTRIP, h);
			tiff.SetField(TiffTag.XRESOLUTION, (float)Dpi);
			tiff.SetField(TiffTag.YRESOLUTION, (float)Dpi);
			tiff.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
			tiff.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
			// The page is stored as a zero-based index together with the total page count.
			tiff.SetField(TiffTag.PAGENUMBER, pageIndex, pageCount);

			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, bitmap.PixelFormat);
			try
			{
				// The row holds only pixel data and leaves out the stride padding; for example, a
				// width of 1700 gives 213 bytes at 1bpp and 5100 bytes at 24bpp.
				byte[] row = new byte[blackWhite ? (w + 7) / 8 : w * 3];
				for (int y = 0; y < h; y++)
				{
					// The row address is computed in 64 bits so that y × Stride cannot overflow on
					// tall pages.
					System.Runtime.InteropServices.Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), row, 0, row.Length);
					// GDI+ keeps 24bpp pixels as blue, green, red.
					for (int x = 0; !blackWhite && x < row.Length; x += 3)
					{
						byte b = row[x];
						row[x] = row[x + 2];
						row[x + 2] = b;
					}
					// Rows are written in order from top to bottom.
					tiff.WriteScanline(row, y);
				}
			}
			finally
			{
				// The bits are unlocked even if a write throws.
				bitmap.UnlockBits(data);
			}
			// This closes the frame; the next SetField call starts a new directory.
			tiff.WriteDirectory();
		}

		void IDocumentExport.Export(Document.Document document, IOutputHtml outputHandler, string pageRange)
		{
			throw new NotImplementedException("Can only be called from HtmlExport");
		}
	}
}

using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Imaging
{
    /// <summary>
    /// Mimics C++'s Image::IsAlphaPixelFormat method.  Drawing.Image is the
    /// managed equivalent of Gdiplus::Image.
    /// </summary>
    internal class ImageInspector
    {
        /// <summary>
        /// Determines whether the image may contain transparency.
        /// </summary>
        public static bool HasTransparency(System.Drawing.Image image)
        {
            // Only the container format is checked first, so a BMP, JPEG or TIFF with an alpha
            // pixel format still reports false.
            Guid lGuid = image.RawFormat.Guid;

            // Bitmaps, JPEGs and TIFFs are never treated as transparent.
            if (ImageFormat.Bmp.Guid == lGuid ||
                ImageFormat.Jpeg.Guid == lGuid ||
                ImageFormat.Tiff.Guid == lGuid)
            {
                return false;
            }

            // Does this image have alpha data?
            if (System.Drawing.Image.IsAlphaPixelFormat(image.PixelFormat))
                return true;

            // Indexed images: check whether the palette holds alpha.
            if (((int)image.PixelFormat & (int)PixelFormat.Indexed) != 0)
            {
                // Palette flag bit 1 marks a palette that carries alpha; without it an indexed
                // image reports false even if it is also a metafile.
                if ((image.Palette.Flags & 1) != 0)
                {
                    return true;
                }
                return false;
            }

            // Metafiles are treated as transparent.
            if ((Object)image is System.Drawing.Imaging.Metafile)
            {
                // Reached only for non-indexed images without an alpha pixel format; any metafile
                // counts as possibly transparent.
                return true;
            }

            // Premultiplied alpha flag.
            return (((int)image.PixelFormat & 0x80000) != 0);
        }
    }
}

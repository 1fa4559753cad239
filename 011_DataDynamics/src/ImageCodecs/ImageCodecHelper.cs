/*
 * Helpers around GDI+ image encoding: finding an installed encoder by MIME type, building encoder
 * parameters for quality, compression and save flag, and deciding whether an image needs palette
 * conversion.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace ImageCodecs
{
	internal class ImageCodecHelper
	{
		public static ImageCodecInfo FindEncoder(string mimeType)
		{
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for(j = 0; j < encoders.Length; ++j)
			{
				// Exact, case-sensitive comparison; returns the first match, or null when no
				// installed encoder has that MIME type.
				if(encoders[j].MimeType == mimeType)
					return encoders[j];    
			}
			return null;
		}

		public static EncoderParameter CreateQualityParameter(long qualityValue)
		{
			// encoding parameters
			if (qualityValue > 100 || qualityValue < 1) 
			{
				throw new System.ArgumentOutOfRangeException("qualityValue");
			}
			EncoderParameter myEncoderParameter = new EncoderParameter(Encoder.Quality, qualityValue);
			return myEncoderParameter;
		}

		public static EncoderParameter CreateCompressionParameter(EncoderValue value)
		{
			// The enum is passed as long so the EncoderParameter(Encoder, long) constructor is
			// used.
			EncoderParameter myEncoderParameter = new EncoderParameter(Encoder.Compression, (long)value);
			return myEncoderParameter;
		}

		public static EncoderParameter CreateSaveFlagParameter(EncoderValue value)
		{
			return new EncoderParameter(Encoder.SaveFlag, (long)value);
		}

		public static bool RequiresPaletteConversion(Image image)
		{
			PixelFormat pf = image.PixelFormat;
			switch(pf)
			{
				case (PixelFormat.Undefined):
				case (PixelFormat.Indexed):
				case (PixelFormat.Gdi):
				case (PixelFormat.Format16bppRgb555):
				case (PixelFormat.Format16bppRgb565):
				case (PixelFormat.Format24bppRgb):
				case (PixelFormat.Format1bppIndexed):
				case (PixelFormat.Format4bppIndexed):
				case (PixelFormat.Format8bppIndexed):
				case (PixelFormat.Format16bppArgb1555):
				case (PixelFormat.Format32bppPArgb):
				case (PixelFormat.Format16bppGrayScale):
				case (PixelFormat.Format64bppPArgb):
				case (PixelFormat.Format32bppArgb):
				case (PixelFormat.Format64bppArgb):
					//Check palette flags.
					return ((0 != (image.Palette.Flags & 0x0001)));

				// Any format not listed above, such as Format32bppRgb or Format48bppRgb, always
				// needs conversion.
				default:
					return true;
			}
		}
	}
}

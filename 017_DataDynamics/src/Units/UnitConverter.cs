/*
 * Static conversions between inches, pixels at a given dpi (96 for the screen) and twips at 1440
 * per inch.
 */
using System;
using System.Drawing;

namespace Units
{
	internal class UnitConverter
	{
		#region STATICS
		public static readonly float ScreenDpi = 96f;

		public static readonly float TwipsPerInch = 1440f;
		#endregion

		internal static int InchesToPixels( float inches, float dpi )
		{
			// Convert.ToInt32 rounds to the nearest integer with ties to even; 1.5 inches at 96
			// dpi gives 144.
			return Convert.ToInt32( inches * dpi );
		}

		internal static int InchesToScreenPixels( float inches )
		{
			return InchesToPixels( inches, ScreenDpi );
		}

		internal static float PixelsToInches( int pixels, float dpi )
		{
			float toRet = (float)pixels;
			return toRet / dpi;
		}

		internal static float ScreenPixelsToInches( int pixels )
		{
			return PixelsToInches( pixels, ScreenDpi );
		}

		public static int PixelsToTwips( float pixels, float dpi )
		{
			// 96 pixels at 96 dpi is 1 inch, which gives 1440 twips.
			return Convert.ToInt32( ( (float)pixels / (float)dpi ) * 1440f );
		}

		public static int InchesToTwips( float inches )
		{
			return Convert.ToInt32( inches * 1440f );
		}

		public static float TwipsToInches( int twips )
		{
			return Convert.ToSingle( twips / 1440f );
		}

		public static Rectangle InchesRectToTwips( RectangleF boundsInInches )
		{
			// These casts truncate toward zero, unlike the rounding Convert.ToInt32 does elsewhere
			// in this class.
			Rectangle toRet = new Rectangle( (int)( boundsInInches.X *TwipsPerInch ),
				(int)( boundsInInches.Y *TwipsPerInch ),
				(int)( boundsInInches.Width *TwipsPerInch ),
				(int)( boundsInInches.Height *TwipsPerInch ) );
			return toRet;
		}

		public static RectangleF TwipsRectToInches( Rectangle boundsInInches )
		{
			// The parameter holds twips here, and each field is divided by 1440 to give inches.
			float x = (float)( boundsInInches.X / 1440f );
			float y = (float)( boundsInInches.Y / 1440f );
			float wd = (float)( boundsInInches.Width / 1440f );
			float ht = (float)( boundsInInches.Height / 1440f );
			RectangleF toRet = new RectangleF( x, y,
				wd, ht );
			return toRet;
		}
	}
}

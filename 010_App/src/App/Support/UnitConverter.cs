/*
 * Converts between inches, pixels and twips, with 1440 twips per inch and 96 DPI as the default
 * pixel density. Pixel and twip results go through Convert.ToInt32, which rounds halves to even.
 * The rectangle conversion to twips truncates each value instead.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace App.Support
{
	internal class UnitConverter
	{
		public static readonly float DefaultDpi = 96f;
		public static readonly float TwipsPerInch = 1440f;

		internal static int InchesToPixelsAtDpi( float inches, float dpi )
		{
			return Convert.ToInt32( inches * dpi );
		}

		internal static int InchesToPixels( float inches )
		{
			return InchesToPixelsAtDpi( inches, DefaultDpi );
		}

		internal static float PixelsToInchesAtDpi( int pixels, float dpi )
		{
			float temp = pixels;
			return temp / dpi;
		}

		internal static float PixelsToInches( int pixels )
		{
			return PixelsToInchesAtDpi( pixels, DefaultDpi );
		}

		public static int PixelsToTwipsAtDpi( float pixels, float dpi )
		{
			// Example: 48 pixels at 96 DPI is half an inch, or 720 twips.
			return Convert.ToInt32( (float) pixels / (float) dpi * 1440 );
		}

		public static int InchesToTwips( float inches )
		{
			return Convert.ToInt32( inches * 1440f );
		}

		public static float TwipsToInches( int twips )
		{
			return Convert.ToSingle( twips / (float) 1440 );
		}

		public static Rectangle InchesToTwipsRectangle( RectangleF boundsInInches )
		{
			// Casting truncates toward zero. Example: 1.0007 inch is 1441.008 twips, which becomes
			// 1441.
			Rectangle recReturn = new Rectangle( ( int ) (boundsInInches.X * 1440), ( int ) (boundsInInches.Y * 1440), ( int ) (boundsInInches.Width * 1440), ( int ) (boundsInInches.Height * 1440) );
			return recReturn;
		}
		/// <summary>
		/// The argument is in twips; each field is divided by 1440 to give inches.
		/// </summary>
		public static RectangleF TwipsToInchesRectangle( Rectangle boundsInInches )
		{
			float X = (float) boundsInInches.X / 1440f;
			float Y = (float) boundsInInches.Y / 1440f;
			float Width = (float) boundsInInches.Width / 1440f;
			float Height = (float) boundsInInches.Height / 1440f;
			RectangleF recReturn = new RectangleF( X, Y, Width, Height );
			return recReturn;
		}
	}
}

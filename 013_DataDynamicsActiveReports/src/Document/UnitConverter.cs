/*
 * Converts lengths between inches and the other units used here: twips at 1440 per inch, dots at a
 * fixed 300 per inch, centimeters, and display pixels. Pixel conversions multiply or divide by the
 * display DPI. LoadDpi reads that DPI from a temporary Control's Graphics and caches it in two
 * static fields, where -1 means not yet read. Each member that uses the cached DPI checks for -1
 * and loads on first use. The class also caches the current user's font smoothing setting and
 * returns the assembly that holds the exporters.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DataDynamics.ActiveReports.Document
{
    internal class UnitConverter
    {
		/// <summary>
		/// -1 marks the value as not loaded. LoadDpi always sets both fields, so a check on either
		/// one is enough before using it.
		/// </summary>
		static float mXDpi = -1;
        static float mYDpi = -1;

		#region Methods

        /// <summary>
        /// Reads both resolutions from a Graphics of a new Control, then disposes both. Calling it
        /// again simply rereads the current display values.
        /// </summary>
        public static void LoadDpi()
        {
            Control c = new Control();
            Graphics g = c.CreateGraphics();
            UnitConverter.mXDpi = g.DpiX;
            UnitConverter.mYDpi = g.DpiY;
            g.Dispose();
            c.Dispose();
        }

		#region Static


		#region DpiX

		/// <summary>
		/// Gets the horizontal resolution, in dots per inch, of the display device.
		/// </summary>
	    public static float DpiX
		{
			get
			{
                if (UnitConverter.mXDpi == -1)
                    LoadDpi();

                return UnitConverter.mXDpi;
			}
		}

		#endregion

		#region DpiY

		/// <summary>
		/// Gets the vertical resolution, in dots per inch, of the display device.
		/// </summary>
        public static float DpiY
        {
            get
            {
                if (UnitConverter.mYDpi == -1)
                    LoadDpi();

                return UnitConverter.mYDpi;
            }
        }

		#endregion

	    #region DotsToInches

	    /// <summary>
	    /// Converts a value in dots at 300 DPI to inches.
	    /// </summary>
        public static float DotsToInches(float fx)
        {
            // The factor is fixed at 300 per inch, independent of the display: 600 dots give 2
            // inches.
            return fx / 300.0f;
        }

        #endregion

        #region InchesToDots

        /// <summary>
        /// Inverse of DotsToInches: 1.5 inches gives 450 dots.
        /// </summary>
        public static float InchesToDots(float fx)
        {
            return fx * 300.0f;
        }

        #endregion

        #region CentimetersToInches

        public static float CentimetersToInches(float fx)
        {
            // 2.54 cm per inch, so 5.08 cm gives 2 inches.
            return fx / 2.54f;
        }

        #endregion

        #region InchesToCentimeters

        public static float InchesToCentimeters(float fx)
        {
            return fx * 2.54f;
        }

		#endregion


        /// <summary>
        /// Maps a rectangle in inches to display pixels by scaling each edge. At 96 DPI, X 1 and
        /// Width 2 give left 96 and right 288.
        /// </summary>
        public static RectangleF ScaleRectangle(RectangleF rectIn)
        {
            if (UnitConverter.mXDpi == -1 || UnitConverter.mYDpi == -1)
                LoadDpi();

            return RectangleF.FromLTRB(rectIn.X * UnitConverter.mXDpi, rectIn.Y * UnitConverter.mYDpi, rectIn.Right * UnitConverter.mXDpi, 
                rectIn.Bottom * UnitConverter.mYDpi);
        }

        public static PointF ScalePoint(PointF ptIn)
        {
            if (UnitConverter.mXDpi == -1 || UnitConverter.mYDpi == -1)
                LoadDpi();
            
            PointF ptReturn = PointF.Empty;
			ptReturn.X = ptIn.X * UnitConverter.mXDpi;
			ptReturn.Y = ptIn.Y * UnitConverter.mYDpi;
            return ptReturn;
        }

        /// <summary>
        /// Inches to the units a page is drawn in: hundredths of an inch when printing, else the
        /// graphics' pixels.
        /// </summary>
        public static PointF ScalePointToDpiForPrinting(Graphics graphics, PointF ptIn, bool printing)
        {
            // Uses the given Graphics' own resolution, not the cached display DPI. The point (1.5,
            // 2) gives (150, 200) when printing, or (144, 192) on a 96-DPI Graphics.
            return printing ? new PointF(ptIn.X * 100f, ptIn.Y * 100f) : new PointF(ptIn.X * graphics.DpiX, ptIn.Y * graphics.DpiY);
        }

        /// <summary>
        /// Inches to horizontal display pixels, unrounded; UnscaleX is the inverse.
        /// </summary>
        public static float ScaleHorizontal(float fx)
        {
            if (UnitConverter.mXDpi == -1)
                LoadDpi();

            return fx * UnitConverter.mXDpi;
        }

        public static float ScaleVertical(float fy)
        {
            if (UnitConverter.mYDpi == -1)
                LoadDpi();

            return fy * UnitConverter.mYDpi;
        }

        /// <summary>
        /// Rounds to the nearest whole twip, with midpoints to even as Math.Round does by default:
        /// 1.25 inches gives 1800.
        /// </summary>
        public static int ToTwipsX(float fx)
        {
            return (int)Math.Round(fx * 1440.0f);
        }

        /// <summary>
        /// Same factor as ToTwipsX, since twips are equal in both directions.
        /// </summary>
        public static int ToTwipsY(float fy)
        {
            return (int)Math.Round(fy * 1440.0f);
        }

        public static float UnscaleX(float fx)
        {
            if (UnitConverter.mXDpi == -1)
                LoadDpi();

            return fx / UnitConverter.mXDpi;
        }

        public static float UnscaleY(float fy)
        {
            if (UnitConverter.mYDpi == -1)
                LoadDpi();

            return fy / UnitConverter.mYDpi;
        }

        public static float TwipsToInchesX(float fx)
        {
            // Rounds to four decimals, so 1000 twips give 0.6944 inches.
            return (float)Math.Round((fx / 1440.0f), 4);
        }

        public static float TwipsToInchesY(float fy)
        {
            return (float)Math.Round((fy / 1440.0f), 4);
        }

        /// <summary>
        /// Twips to display pixels without rounding: 720 twips at 96 DPI give 48.
        /// </summary>
        public static float TwipsToPixelsX(float fx)
        {
            if (UnitConverter.mXDpi == -1)
                LoadDpi();

            return (fx * UnitConverter.mXDpi) / 1440.0f;
        }

        public static float TwipsToPixelsY(float fy)
        {
            if (UnitConverter.mYDpi == -1)
                LoadDpi();

            return (fy * UnitConverter.mYDpi) / 1440.0f;
        }
        
        public static int ToPixelsX(uint nX)
        {
            if (UnitConverter.mXDpi == -1)
                LoadDpi();

            // Rounds half up by adding 0.5 before truncating; the unsigned input keeps the value
            // non-negative. At 96 DPI, 10 twips (0.667 px) give 1 and 7 twips (0.467 px) give 0.
            return (int)(((double)nX * UnitConverter.mXDpi) / 1440.0d + 0.5);
        }

        public static int ToPixelsY(uint nY)
        {
            if (UnitConverter.mYDpi == -1)
                LoadDpi();

			return (int)(((double)nY * UnitConverter.mYDpi) / 1440.0d + 0.5);
        }

        /// <summary>
        /// Null until a FontSmoothing value has been found. If the value is absent, it stays null
        /// and the registry is read again on the next call.
        /// </summary>
        private static string mFontSmoothing;

        public static string GetFontSmoothing()
        {
            if (mFontSmoothing == null)
            {
                // Reads the per-user desktop settings key. The value is returned in its string
                // form and is not interpreted.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop");
                object fs = key.GetValue("FontSmoothing");
                if (fs != null)
                    mFontSmoothing = fs.ToString();
            }
            return mFontSmoothing;
        }

        /// <summary>
        /// Gets the ActiveReports.RTFExport assembly.
        /// </summary>
        /// <returns></returns>
        public static Assembly RtfExportAssembly
        {
            get
            {
                if (mRTFExportAssembly == null)
                {
                    // The exporters are built into this same assembly.
                    mRTFExportAssembly = typeof(UnitConverter).Assembly;
                }
                return mRTFExportAssembly;
            }
        }

        private static Assembly mRTFExportAssembly = null;

        /// <summary>
        /// Gets the ActiveReports.TextExport assembly.
        /// </summary>
        /// <returns></returns>
        public static Assembly TextExportAssembly
        {
            get
            {
                // Same assembly as RtfExportAssembly: the one that contains this class.
                if (mTextExportAssembly == null)
                {
                    mTextExportAssembly = typeof(UnitConverter).Assembly;
                }
                return mTextExportAssembly;
            }
        }

        private static Assembly mTextExportAssembly = null;
		#endregion

		#endregion
    }
}

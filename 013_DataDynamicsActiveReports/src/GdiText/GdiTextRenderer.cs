/*
 * Draws strings with GDI on the device context taken from a System.Drawing Graphics, applying that
 * Graphics' transform and clip. The constructor copies the transform, measures its horizontal and
 * vertical scale, saves the current clip as a region handle and then takes the HDC; in printing
 * mode it first converts the translation from hundredths of an inch to device dots. The HDC stays
 * held until Dispose. Callers set Font and optionally ClipRectangle and Escapement, then call
 * DrawText. DrawText selects a scaled font, maps the point through the stored matrix, clips,
 * writes with ExtTextOut, then deletes the font and removes the clip.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace GdiText
{
    /// <summary>
    /// Draws text through GDI on the device context of a Graphics object.
    /// </summary>
    internal partial class GdiTextRenderer : System.IDisposable
    {
        public const int Option1 = 1;
        public const int Option2 = 2;
        public const int Option3 = 3;
        public const int Option4 = 4;
        public const int Option5 = 5;
        public const int Option6 = 6;
        public const int Option7 = 7;
        public const int Option8 = 8;
        public const int Option9 = 9;
        public const int Option10 = 10;
        public const int Option11 = 11;
        public const int Option12 = 12;
        public const int Option13 = 13;
        public const int Option14 = 14;

		public GdiTextRenderer(Graphics gRef, bool printing)
		{
            this.mGraphics = gRef;
            this.mPrinting = printing;
            // Device resolution. In printing mode the AdjustValue helpers use it to turn
            // hundredths of an inch into dots, e.g. 150 at 600 DPI becomes 900.
            this.mResolutionScaleX = this.mGraphics.DpiX;
            this.mResolutionScaleY = this.mGraphics.DpiY;
            this.mMatrix = this.mGraphics.Transform.Clone();

            if (printing)
            {
                // Replaces the translation with the same offset in device dots. Subtracting the
                // old offsets and appending the converted ones leaves rotation and scale
                // untouched; an offset of 50 at 600 DPI becomes 300.
                float newOffsetX = this.AdjustValueToDpiX(this.mMatrix.OffsetX);
                float newOffsetY = this.AdjustValueToDpiY(this.mMatrix.OffsetY);
                this.mMatrix.Translate(-this.mMatrix.OffsetX, -this.mMatrix.OffsetY, MatrixOrder.Append);
                this.mMatrix.Translate(newOffsetX, newOffsetY, MatrixOrder.Append);
            }

            // The scale along each axis is the length of the transformed unit vector.
            // TransformVectors ignores translation, so a 90-degree rotation with scale 2 maps (1,
            // 0) to (0, 2), giving 2.
            PointF[] pts = new PointF[]{new PointF(1.0f, 0.0f)};
            this.mMatrix.TransformVectors(pts);
            this.mHorizontalScale = (float)System.Math.Sqrt(pts[0].X*pts[0].X+pts[0].Y*pts[0].Y); 
            pts[0].X = 0.0f;
            pts[0].Y = 1.0f;
            this.mMatrix.TransformVectors(pts);
            this.mVerticalScale = (float)System.Math.Sqrt(pts[0].X*pts[0].X+pts[0].Y*pts[0].Y); 

            if (this.mGraphics.Clip != null)
			{
                // GetHrgn gives a region handle that this object owns. UpdateClipRgn reselects it
                // before each draw, and Dispose deletes it.
                this.mSavedRgn = this.mGraphics.Clip.GetHrgn(this.mGraphics);
			}

			// Taken last, because the Graphics can't serve its own calls while its HDC is held.
			// Every GDI call below goes through this handle.
			mhdc = gRef.GetHdc();
        }

        #region Import

        [DllImport("gdi32.dll")]
        static extern int GetTextCharacterExtra(IntPtr hdc);
        [DllImport("gdi32.dll")]
        static extern int SetTextCharacterExtra(IntPtr hdc, int nCharExtra);
        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr objectHandle);
        [DllImport("gdi32.dll")]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        [DllImport("Gdi32.dll")]
        static extern IntPtr GetCurrentObject(IntPtr hdc, int uObjectType);

        [DllImport("gdi32.dll", CharSet=CharSet.Auto)]
        static extern IntPtr CreateFontIndirect([MarshalAs(UnmanagedType.LPStruct), In]LogFont lplf);
        /// <summary>
        /// lpDx may be null, in which case GDI spaces characters by the font's own advances. With
        /// CharSet.Auto the Unicode entry point is used.
        /// </summary>
        [DllImport("gdi32.dll", CharSet=CharSet.Auto)]
        static extern bool ExtTextOut(IntPtr hdc, int X, int Y, uint fuOptions, [In] ref TextBounds lprc, string lpString, uint cbCount, [In] int[] lpDx);
        [DllImport("gdi32.dll")]
        static extern bool TextOut(IntPtr hdc, int nXStart, int nYStart, string text, int count);
        [DllImport("gdi32.dll")]
        static extern int SetTextColor(IntPtr hdc, int crColor);
        /// <summary>
        /// Packs a GDI COLORREF with red in the low byte: red (255, 0, 0) gives 0x0000FF and blue
        /// gives 0xFF0000.
        /// </summary>
        private static int MakeRGB(byte r, byte g, byte b)
        {
            return (int)(r | (g << 8) | (b << 16));
        }

        private static int ColorToRGB(Color color)
        {
            return GdiTextRenderer.MakeRGB(color.R, color.G, color.B);
        }

        [DllImport("gdi32.dll")]
        static extern uint GetTextColor(IntPtr hdc);

        /// <summary>
        /// The inverses of MakeRGB read red, green and blue from the low, middle and high bytes.
        /// </summary>
        private static byte GetRValue(int rgb)
        {
            return (byte)(rgb & 0xff);
        }

        private static byte GetGValue(int rgb)
        {
            return (byte)((rgb >> 8) & 0xff);
        }

        private static byte GetBValue(int rgb)
        {
            return (byte)((rgb >> 16) & 0xff);
        }

        [DllImport("gdi32.dll")]
        static extern int SetBkMode(IntPtr hdc, int iBkMode);
        [DllImport("gdi32.dll")]
        static extern int GetBkMode(IntPtr hdc);
        [DllImport("gdi32.dll")]
		static extern IntPtr CreateRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);
        [DllImport("gdi32.dll")]
		static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);
        [DllImport("gdi32.dll")]
        static extern int GetClipRgn(IntPtr hdc, IntPtr hrgn);
		[DllImport("gdi32.dll")]
		static extern bool BeginPath(IntPtr hdc);
		[DllImport("gdi32.dll")]
		static extern bool EndPath(IntPtr hdc);
		[DllImport("gdi32.dll")]
		static extern bool SelectClipPath(IntPtr hdc, int iMode);
		[DllImport("gdi32.dll")]
		static extern bool Polygon(IntPtr hdc, GdiPoint[] lpPoints, int nCount);
		[DllImport("gdi32.dll")]
		static extern int IntersectClipRect(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);
        [DllImport("gdi32.dll")]
        static extern int SetMapMode(IntPtr hdc, int fnMapMode);
        [DllImport("gdi32.dll")]
        static extern int GetMapMode(IntPtr hdc);
        [DllImport("gdi32.dll")]
        static extern uint SetTextAlign(IntPtr hdc, uint fMode);
        [DllImport("gdi32.dll")]
        static extern uint GetTextAlign(IntPtr hdc);
        [DllImport("gdi32.dll", CharSet=CharSet.Auto)]
        static extern bool GetTextExtentPoint32(IntPtr hdc, string lpString, int cbString, out TextSize lpSize);
        [DllImport("gdi32.dll", CharSet=CharSet.Auto)]
        static extern bool GetTextExtentExPoint(IntPtr hdc, string lpszStr, int cchString, int nMaxExtent, out int lpnFit, int[] dx, out TextSize lpSize);

        #endregion

        #region enums

        public enum FontPrecision
        {
            First = 1,
            Second = 2,
            Third = 3,
            Fourth = 4,
            Fifth = 5,
            FirstAlias = 1,
            FifthAlias = 5
        }

        /// <summary>
        /// Values match the GDI mapping-mode constants and are passed straight to SetMapMode.
        /// </summary>
        public enum MapMode
        {
            Text = 1,
            LoMetric = 2,
            HiMetric = 3,
            LoEnglish = 4,
            HiEnglish = 5,
            Twips = 6,
            Isotropic = 7,
            Anisotropic = 8,
        }

        #endregion

        #region structs
        /// <summary>
        /// These structs mirror the GDI POINT, RECT and SIZE layouts field for field, so they can
        /// be handed to the imports above.
        /// </summary>
        [Serializable]
        public struct GdiPoint
        {
            public int X;
            public int Y;
        }

        [Serializable]
        public struct TextBounds
        {
            public int Left, Top, Right, Bottom;
        }
        [Serializable]
        public struct TextSize
        {
            public int Width, Height;
        }
        #endregion

        #region classes
        /// <summary>
        /// Mirrors LOGFONT, with the face name stored inline at up to 32 characters. Being a class,
        /// it is passed by reference, and Init edits the shared instance.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public class LogFont
		{
            public int Height = 0;
			public int Width = 0;
			public int Escapement = 0;
			public int Orientation = 0;
			public int Weight = 0;
			public byte Italic = 0;
			public byte Underline = 0;
			public byte StrikeOut = 0;
			public byte CharSet = 0;
			public byte OutPrecision = 0;
			public byte ClipPrecision = 0;
			public byte Quality = 0;
			public byte PitchAndFamily = 0;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
			public string FaceName = string.Empty;
		}
		#endregion

		#region FontFlags - for SetTextAlign

		[System.FlagsAttribute]
		public enum FontFlags
		{ 
			Empty = 0,
			// The current position is updated after each text output call.
			Flag1 = 1,
			Alternate = 0,
			// The reference point is on the right edge of the bounding rectangle.
			Flag2 = 2,
			// The reference point is horizontally centered in the bounding rectangle.
			Group6 = 6,
			Default = 0,
			// The reference point is on the bottom edge of the bounding rectangle.
			Flag8 = 8,
			// The reference point is on the baseline of the text.
			Group24 = 24,
			// The text is laid out in right-to-left reading order.
			Flag256 = 256,
		}
		#endregion

		#region TextOutOptions - for ExtTextOut
		[System.FlagsAttribute]
		public enum TextOutOptions : uint
		{
			// The text will be clipped to the given rectangle
			Clipped         = 0x0004,
			// The string holds glyph indices
			Glyphs          = 0x0010,
			Reserved4096    = 0x1000,
			Flag2048        = 0x0800,
			Flag1024        = 0x0400,
			// Fill the background using the current background color.
			Opaque          = 0x0002,
			Flag8192        = 0x2000,
			Flag2048Alias   = 0x0800
		}
		#endregion

        public bool IsPrinting => mPrinting;

        /// <summary>
        /// Write-only. Converts the point size to device pixels for the vertical DPI (12 pt at 96
        /// DPI gives 16) and copies the rest of the font into mMyLogFont. A null value leaves both
        /// unchanged. Init later replaces the LOGFONT height with this size.
        /// </summary>
        public Font Font
		{ 
			set
			{
                if (value != null)
                {
                    mFontSize = value.SizeInPoints * mResolutionScaleY / 72f;
                    value.ToLogFont(mMyLogFont);
                }
			}
		}

		/// <summary>
		/// Stored in mFontStyle, the value that AdjustBorderWidth reads.
		/// </summary>
		public int CharacterExtra
		{
            get { return mFontStyle; }
            set { mFontStyle = value; }
		}

		/// <summary>
		/// The font that was selected in the DC before Init selected its own. A non-zero value
		/// means a created font is currently selected and EndFont must undo it.
		/// </summary>
		IntPtr mOldFont = IntPtr.Zero;
		LogFont mMyLogFont = new LogFont();
		Graphics mGraphics = null;
		IntPtr mhdc = IntPtr.Zero;
		float mFontSize = 13f;
		/// <summary>
		/// Clip rectangle in the caller's coordinates. mUseLastClip turns on when the ClipRectangle
		/// setter runs.
		/// </summary>
		RectangleF mLastClip = RectangleF.Empty;
		bool mUseLastClip = false;
		float mHorizontalScale = 1f;
		float mVerticalScale = 1f;
		Matrix mMatrix = null;
		IntPtr mSavedRgn = IntPtr.Zero;
		float mResolutionScaleX = 96;
        float mResolutionScaleY = 96;
		int mFontStyle = 0;
        bool mPrinting = false;
		/// <summary>
		/// Passed as the LOGFONT escapement and orientation, which GDI reads in tenths of a degree:
		/// 900 turns the text by 90 degrees.
		/// </summary>
		float mRotation = 0.0f;

		public float Escapement
		{
			get { return this.mRotation; }
			set { this.mRotation = value; }
		}

		#region enum BackgroundMode2
		/// <summary>
		/// Values match the GDI TRANSPARENT and OPAQUE background modes.
		/// </summary>
		public enum BackgroundMode2
		{
			Transparent = 1,
			OpaqueMode = 2,
		}

		#endregion

		public BackgroundMode2 BackgroundMode
		{
			get
			{
				return (BackgroundMode2) GdiTextRenderer.GetBkMode(mhdc);
			}
			set
			{
				GdiTextRenderer.SetBkMode(mhdc, (int) value);
			}
		}

		public Color TextColor
		{
			get
			{
				// GDI colors carry no alpha, so the returned Color is always opaque.
				int n = (int)GdiTextRenderer.GetTextColor(mhdc);
				return Color.FromArgb(
					(int)GdiTextRenderer.GetRValue(n), 
					(int)GdiTextRenderer.GetGValue(n), 
					(int)GdiTextRenderer.GetBValue(n));
			}
			set
			{
				GdiTextRenderer.SetTextColor(mhdc, (int)GdiTextRenderer.ColorToRGB(value));
			}
		}

		public MapMode MapModeSetting
		{
			get
			{
				return (MapMode) GdiTextRenderer.GetMapMode(mhdc);
			}
			set
			{
				GdiTextRenderer.SetMapMode(mhdc, (int) value);
			}
		}

        public RectangleF ClipRectangle
        {
            get 
            {
                return mLastClip;
            }
            set
            {
                mLastClip = value;
                mUseLastClip = true;
            }
        }

		/// <summary>
		/// Raw GDI text-alignment bits, such as the FontFlags values, read from and written to the
		/// DC.
		/// </summary>
		public int TextAlign
		{
			get
			{
				return (int)GdiTextRenderer.GetTextAlign(mhdc);
			}
			set
			{
				GdiTextRenderer.SetTextAlign(mhdc, (uint) value);
			}
		}

		private void Init(bool bUseScaling)
		{
			// A font left selected by an earlier call is restored and deleted before another is
			// created.
			if(mOldFont != IntPtr.Zero)
				EndFont();

			LogFont tmpFontInfo;

			// LogFont is a class, so this is the same object: the edits below change mMyLogFont
			// itself.
			tmpFontInfo = mMyLogFont;

            // Keeps the sign that ToLogFont chose, since in GDI a negative height sizes the
            // character and a positive one sizes the cell. With mFontSize 16, a negative height
            // becomes -16.
            if (tmpFontInfo.Height > 0)
                tmpFontInfo.Height = (int)mFontSize;
            else
                tmpFontInfo.Height = -(int)mFontSize;

            // Matches the GDI font to the transform's scale: with a vertical scale of 2, -16
            // becomes -32.
            if (this.mHorizontalScale != 1 || this.mVerticalScale != 1)
            {
                if (bUseScaling)
                {
                    tmpFontInfo.Width = (int)(tmpFontInfo.Width * this.mHorizontalScale);
                    tmpFontInfo.Height = (int)(tmpFontInfo.Height * this.mVerticalScale);
                }
            }

            // The whole-number part of Escapement becomes both angles, so the glyphs turn with the
            // baseline.
            tmpFontInfo.Escapement = tmpFontInfo.Orientation = (int)this.mRotation;

			// On failure the DC keeps its current font and mOldFont stays zero, so EndFont does
			// nothing.
			IntPtr newFont = CreateFontIndirect(tmpFontInfo);
			if(newFont == IntPtr.Zero) 
				return;

			// SelectObject returns the font it replaced, which EndFont puts back.
			mOldFont = SelectObject(mhdc,newFont);
		}

		private void EndFont()
		{
			if(mOldFont != IntPtr.Zero) 
			{
				// Reselecting the old font hands back the created one, which is deleted only after
				// it is no longer selected.
				IntPtr tmp = SelectObject(mhdc, mOldFont);
				DeleteObject(tmp);
				mOldFont = IntPtr.Zero;
			}
		}

		private float AdjustBorderWidth()
		{
            // When printing, the value is converted from hundredths of an inch to dots, e.g. 10 at
            // 600 DPI gives 60.
            float penWidth = mFontStyle;
            if (this.mPrinting)
            {
                penWidth = this.AdjustValueToDpiX(this.mFontStyle);
            }
			return penWidth;
		}

		private void UpdateClipRgn()
		{
            // Selecting a region into a DC sets the clip to a copy of it, so each draw starts from
            // the clip saved at construction.
            if (this.mSavedRgn != IntPtr.Zero)
                GdiTextRenderer.SelectObject(mhdc, this.mSavedRgn);

			if(this.mUseLastClip)
			{
                // The clip rectangle goes through the same conversion and matrix as text
                // positions, corner by corner. A rotated transform therefore yields a general
                // quadrilateral, which is why it is clipped as a path.
                RectangleF r = new RectangleF(this.mLastClip.X, this.mLastClip.Y, this.mLastClip.Width, this.mLastClip.Height);
				if(this.mPrinting)
				{
					r.X = this.AdjustValueToDpiX(r.X);
					r.Y = this.AdjustValueToDpiY(r.Y);
					r.Width = this.AdjustValueToDpiX(r.Width);
					r.Height = this.AdjustValueToDpiY(r.Height);
				}

                PointF[] pts = new PointF[4];
				pts[0] = new PointF(r.Left, r.Top);
				pts[1] = new PointF(r.Right, r.Top);
				pts[2] = new PointF(r.Right, r.Bottom);
				pts[3] = new PointF(r.Left, r.Bottom);

                this.mMatrix.TransformPoints(pts);

				GdiPoint[] pt = new GdiPoint[pts.Length];
				for(int i = 0; i < pts.Length; i++)
				{
					// Corners are truncated toward zero to whole device units.
					pt[i].X = (int)pts[i].X;
					pt[i].Y = (int)pts[i].Y;
				}

				BeginPath(mhdc);
				Polygon(mhdc, pt, pt.Length);
				EndPath(mhdc);
				// Mode 1 is RGN_AND, which intersects the path with the clip restored above.
				SelectClipPath(mhdc, 1);
			}
		}

		private void RestoreClipRgn()
		{
            // A null region removes all clipping from the DC. The saved region comes back at the
            // next UpdateClipRgn.
            GdiTextRenderer.SelectClipRgn(mhdc, IntPtr.Zero);
		}

        public void DrawText(float x, float y, string text)
        {
            // Empty text returns before any font or clip is touched; null text throws here.
            if(text.Length == 0) 
                return;

            // Scale the font and set the current font
            this.Init(true);

            // Check printing mode and adjust if true
			if(this.mPrinting) 
			{
				// Printing coordinates are hundredths of an inch: at 600 DPI, x 100 becomes 600
				// before the matrix is applied.
				x = this.AdjustValueToDpiX(x);
				y = this.AdjustValueToDpiY(y);
			}

            PointF[] pt = new PointF[]{new PointF(x, y)};
            mMatrix.TransformPoints(pt);
            x = pt[0].X;
            y = pt[0].Y;

			// Update the clip region for this output
			UpdateClipRgn();

            int[] pnpDistAdjX = null;
            // The array filled here is passed to ExtTextOut as its dx spacing.
            this.GetCharacterSpacing(text, out pnpDistAdjX);

            // With no options set, ExtTextOut neither clips to nor fills this zero-size rectangle.
            // The count is in UTF-16 units, matching the marshaled string.
            TextBounds rect = new TextBounds();
            rect.Left = (int)x;
            rect.Top = (int)y;
            rect.Right = rect.Left;
            rect.Bottom = rect.Top;
            ExtTextOut(mhdc, (int)x, (int)y, 0, ref rect, text, (uint)text.Length, pnpDistAdjX);

			// Fix the font
			EndFont();

			// Restore the clipping region
			RestoreClipRgn();
		}

		#region IsHighSurrogate

		/// <summary>
		/// True for the first unit of a UTF-16 surrogate pair.
		/// </summary>
		public static bool IsHighSurrogate(char ch)
		{
			return (ch >= '\uD800' && ch <= '\uDBFF');
		}
		#endregion
		

		#region IsLowSurrogate

		/// <summary>
		/// True for the second unit of a UTF-16 surrogate pair.
		/// </summary>
		public static bool IsLowSurrogate(char ch)
		{
			return (ch >= '\uDC00' && ch <= '\uDFFF');
		}

		#endregion


		/// <summary>
		/// Deletes the clip region saved at construction and releases the HDC so the Graphics can
		/// be used again.
		/// </summary>
		public void Dispose()
		{
            if (this.mSavedRgn != IntPtr.Zero)
            {
                GdiTextRenderer.DeleteObject(this.mSavedRgn);
            }

            if (this.mhdc != IntPtr.Zero)
                this.mGraphics.ReleaseHdc(this.mhdc);
		}

        private float AdjustValueToDpiX(float value)
        {
            return (value * this.mResolutionScaleX) / 100.0f;
        }

        private float AdjustValueToDpiY(float value)
        {
            return (value * this.mResolutionScaleY) / 100.0f;
        }

        /// <summary>
        /// Inverse of AdjustValueToDpiX: 600 dots at 600 DPI give 100.
        /// </summary>
        private float AdjustValueFromDpiX(float value)
        {
            return (value * 100.0f) / this.mResolutionScaleX;
        }

        private float AdjustValueFromDpiY(float value)
        {
            return (value * 100.0f) / this.mResolutionScaleY;
        }
    }
}

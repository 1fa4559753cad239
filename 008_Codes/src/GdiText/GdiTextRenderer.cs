/*
 * Draws strings with GDI's ExtTextOut on the device context of a GDI+ Graphics, so that the text
 * follows that Graphics' transform and clip. The constructor copies the transform, shifting its
 * offsets when printing, and derives horizontal and vertical scale factors from it. It also saves
 * the current clip as a region and then takes the hdc, which Dispose releases. Callers set Font,
 * Orientation, ClipRect and the colour or mode properties, then call DrawText. Each DrawText call
 * creates and selects a scaled font, maps the point through the transform, applies the clip and
 * draws with per-character advances. It then restores the previous font and clears the clip.
 */
namespace GdiText
{
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Renders text through win32 GDI on the device context of a graphics object.
	/// </summary>
	internal partial class GdiTextRenderer : IDisposable
	{
		public const int Step01 = 1;
		public const int Step02 = 2;
		public const int Step03 = 3;
		public const int Step04 = 4;
		public const int Step05 = 5;
		public const int Step06 = 6;
		public const int Step07 = 7;
		public const int Step08 = 8;
		public const int Step09 = 9;
		public const int Step10 = 10;
		public const int Step11 = 11;
		public const int Step12 = 12;
		public const int Step13 = 13;
		public const int Step14 = 14;

		[DllImport("gdi32.dll")]
		private static extern int GetTextCharacterExtra(IntPtr hdc);
		[DllImport("gdi32.dll")]
		private static extern int SetTextCharacterExtra(IntPtr hdc, int nCharExtra);
		[DllImport("gdi32.dll")]
		private static extern Boolean DeleteObject(IntPtr objectHandle);
		[DllImport("gdi32.dll")]
		private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
		[DllImport("gdi32.dll")]
		private static extern IntPtr GetCurrentObject(IntPtr hdc, int uObjectType);
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr CreateFontIndirect([MarshalAs(UnmanagedType.LPStruct), In] LogFontData lplf);
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		private static extern Boolean ExtTextOut(IntPtr hdc, int X, int Y, uint fuOptions, [In] ref TextRect lprc, string lpString, uint cbCount, [In] int[] lpDx);
		[DllImport("gdi32.dll")]
		private static extern Boolean TextOut(IntPtr hdc, int nXStart, int nYStart, string text, int count);
		[DllImport("gdi32.dll")]
		private static extern int SetTextColor(IntPtr hdc, int crColor);
		[DllImport("gdi32.dll")]
		private static extern uint GetTextColor(IntPtr hdc);
		[DllImport("gdi32.dll")]
		private static extern int SetBkMode(IntPtr hdc, int iBkMode);
		[DllImport("gdi32.dll")]
		private static extern int GetBkMode(IntPtr hdc);
		[DllImport("gdi32.dll")]
		private static extern IntPtr CreateRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);
		[DllImport("gdi32.dll")]
		private static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);
		[DllImport("gdi32.dll")]
		private static extern int GetClipRgn(IntPtr hdc, IntPtr hrgn);
		[DllImport("gdi32.dll")]
		private static extern Boolean BeginPath(IntPtr hdc);
		[DllImport("gdi32.dll")]
		private static extern Boolean EndPath(IntPtr hdc);
		[DllImport("gdi32.dll")]
		private static extern Boolean SelectClipPath(IntPtr hdc, int iMode);
		[DllImport("gdi32.dll")]
		private static extern Boolean Polygon(IntPtr hdc, PolyPoint[] lpPoints, int nCount);
		[DllImport("gdi32.dll")]
		private static extern int IntersectClipRect(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

		[DllImport("gdi32.dll")]
		private static extern int SetMapMode(IntPtr hdc, int fnMapMode);
		[DllImport("gdi32.dll")]
		private static extern int GetMapMode(IntPtr hdc);

		[DllImport("gdi32.dll")]
		private static extern uint SetTextAlign(IntPtr hdc, uint fMode);
		[DllImport("gdi32.dll")]
		private static extern uint GetTextAlign(IntPtr hdc);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		private static extern Boolean GetTextExtentPoint32(IntPtr hdc, string lpString, int cbString, out TextSize lpSize);
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		private static extern Boolean GetTextExtentExPoint(IntPtr hdc, string lpszStr, int cchString, int nMaxExtent, out int lpnFit, int[] dx, out TextSize lpSize);

		/// <summary>
		/// Logical font description passed to CreateFontIndirect.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		public class LogFontData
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
			/// <summary>
			/// GDI reads a fixed 32-character face name buffer, so longer names are cut off at that
			/// size.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string FaceName = string.Empty;

			public LogFontData()
			{
			}
		}

		[Serializable]
		public struct PolyPoint
		{
			public int X;
			public int Y;
		}

		public enum MapMode2 : int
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

		[FlagsAttribute]
		public enum TextOutOptions : uint
		{
			Clipped = 4u,
			GlyphIndex = 16u,
			RtlReading = 4096u,
			SpacingAdjust = 2048u,
			Padded = 1024u,
			Opaque = 2u,
			Reserved = 8192u,
			SpacingAdjustAlt = 2048u,
		}

		public enum GdiObjectType : int
		{
			Pen = 1,
			Brush = 2,
			DeviceContext = 3,
			MetaDeviceContext = 4,
			Palette = 5,
			PenType = 1,
			PaletteType = 5,
		}

		[Serializable]
		public struct TextSize
		{
			public int Width;
			public int Height;
		}

		/// <summary>
		/// Applies textalign
		/// </summary>
		[FlagsAttribute]
		public enum TextAlignFlags : int
		{
			LeftAlign = 0,
			UpdateCurrentPosition = 1,
			TopAlign = 0,
			RightAlign = 2,
			CenterAlign = 6,
			BaselineDefault = 0,
			BottomAlign = 8,
			Baseline = 24,
			RtlReading = 256,
		}

		[Serializable]
		public struct TextRect
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		/// <summary>
		/// BackgoundMode
		/// </summary>
		public enum BackgroundMode2 : int
		{
			Transparent = 1,
			Opaque = 2,
		};

		/// <summary>
		/// Construct rgb based on r,g,b
		/// </summary>
		/// <param name="r">the red value</param>
		/// <param name="g">the gree value</param>
		/// <param name="b">the blue value</param>
		/// <returns></returns>
		static int RGB(byte r, byte g, byte b)
        {
			// Packs a GDI COLORREF with red in the low byte, e.g. r=0x12, g=0x34, b=0x56 gives
			// 0x563412.
			return (int)(r | (g << 8) | (b << 16));
        }

		/// <summary>
		/// Construct rgb based on c color
		/// </summary>
		/// <param name="color">the color used</param>
		/// <returns>rgb value</returns>
		static int Color2RGB(System.Drawing.Color color)
		{
			// Alpha is dropped, so a translucent colour is drawn opaque.
			return RGB(color.R, color.G, color.B);
		}
		/// <summary>
		/// Convert rgb to red
		/// </summary>
		/// <param name="rgb">rgb</param>
		/// <returns>red</returns>
		static byte GetRValue(int rgb) { return (byte)(rgb & 0xff); }
		/// <summary>
		/// Convert rgb to green
		/// </summary>
		/// <param name="rgb">rgb</param>
		/// <returns>green</returns>
		static byte GetGValue(int rgb) { return (byte)((rgb >> 8) & 0xff); }
		/// <summary>
		/// Convert rgb to blue
		/// </summary>
		/// <param name="rgb">rgb</param>
		/// <returns>blue</returns>
		static byte GetBValue(int rgb) { return (byte)((rgb >> 16) & 0xff); }

		/// <summary>
		/// The conversion helpers below divide by this value, so with dpiX 96 an input of 100
		/// becomes 96 pixels.
		/// </summary>
		const float POINTS_PER_INCH = 100f;

		private IntPtr hdc = IntPtr.Zero;
		private System.Drawing.Graphics gRef = null;
		LogFontData logFont = new LogFontData();
		IntPtr hfontOld = IntPtr.Zero;
		float font_size = 13.0f;
		private RectangleF clipRect = RectangleF.Empty;
		private bool isClipped = false;
		/// <summary>
		/// These are lengths of the transformed unit x and y vectors, used to scale font width and
		/// height to the device.
		/// </summary>
		private float rScaleFactor = 1.0f;
		private float bScaleFactor = 1.0f;
		/// <summary>
		/// A private copy of the Graphics transform that maps every drawing coordinate and clip
		/// corner to device pixels.
		/// </summary>
		System.Drawing.Drawing2D.Matrix myMatrix = null;
		/// <summary>
		/// The Graphics clip captured as a GDI region before the hdc is taken; SetClip reselects it
		/// and Dispose deletes it.
		/// </summary>
		private IntPtr hrgnOld = IntPtr.Zero;
		private float dpiX = 96.0f, dpiY = 96.0f;
		private bool m_printing;
		private float orientation = 0;

		/// <summary>
		/// Simulates win32 context for a given graphics object.
		/// </summary>
		/// <param name="gRef">Graphics context to get win32 device context for.</param>
		/// <param name="printing"></param>
		public GdiTextRenderer(System.Drawing.Graphics gRef, bool printing)
		{
			this.gRef = gRef;
			m_printing = printing;

			// The transform and clip are read before GetHdc at the end, because a GDI+ Graphics
			// cannot be used while its hdc is held.
			this.dpiX = this.gRef.DpiX;
			this.dpiY = this.gRef.DpiY;
			this.myMatrix = this.gRef.Transform.Clone();

			if (printing)
			{
				//correct transformation matrix for printed output to fit margins
				var offsetX = (float) ChangeDinToPix((float) this.myMatrix.OffsetX);
				var offsetY = (float) ChangeDinToPix((float)this.myMatrix.OffsetY);

				// Removes the existing translation and appends the converted one. For example, an
				// offset of 50 at 600 dpi becomes 300 pixels.
				this.myMatrix.Translate(-this.myMatrix.OffsetX, -this.myMatrix.OffsetY, MatrixOrder.Append);
				this.myMatrix.Translate(offsetX, offsetY, MatrixOrder.Append);
			}

			System.Drawing.PointF[] pts = { new System.Drawing.PointF(1, 0) };
			this.myMatrix.TransformVectors(pts);

			// A pure scale of 2 gives 2 here, while a 90 degree rotation maps (1,0) to (0,1) and
			// gives 1, so rotation alone does not change font size.
			this.rScaleFactor = (float)Math.Sqrt(pts[0].X * pts[0].X + pts[0].Y * pts[0].Y);
			pts[0].X = 0; pts[0].Y = 1;
			this.myMatrix.TransformVectors(pts);

			this.bScaleFactor = (float)Math.Sqrt(pts[0].X * pts[0].X + pts[0].Y * pts[0].Y);

			if(this.gRef.Clip != null)
			{
				this.hrgnOld = this.gRef.Clip.GetHrgn(this.gRef);
			}
	
			this.hdc = gRef.GetHdc();
		}

		/// <summary>
		/// Releases allocated resources.
		/// </summary>
		public void Dispose()
		{
			// Only a region obtained in the constructor is deleted; the hdc goes back to the
			// Graphics, after which it can be drawn on again.
			if (this.hrgnOld != IntPtr.Zero)
			{
                DeleteObject(this.hrgnOld);
			}
			if(this.hdc != IntPtr.Zero)
				gRef.ReleaseHdc(this.hdc);
		}

        private float ChangeDinToPix(float value)
        {
	        return value*dpiX/POINTS_PER_INCH;
        }

        private float ChangeDinToPix2(float value)
        {
	        return value*dpiY/POINTS_PER_INCH;
        }

        private float ChangePixToDin(float value)
        {
	        return value*POINTS_PER_INCH/dpiX;
        }

        private float ChangePixToDin2(float value)
        {
	        return value*POINTS_PER_INCH/dpiY;
        }

        private void SelectFont_internal(bool applyScaling)
        {
			// Restores and deletes any font left selected by an earlier call, so only one created
			// font is selected at a time.
			if (this.hfontOld != IntPtr.Zero)
			{
                DeassignFont();
			}

			// logFont is a class, so fontDesc refers to the same object and every change below
			// stays in logFont for later calls.
			var fontDesc = logFont;
	        // Keeps the sign that ToLogFont gave the height, since GDI treats a negative height as
	        // character height and a positive one as cell height. For example, font_size 16 with a
	        // negative height gives -16, and with bScaleFactor 2 it becomes -32.
	        if (fontDesc.Height > 0)
		        fontDesc.Height = (int) font_size;
	        else
		        fontDesc.Height = -(int) font_size;

	        if (rScaleFactor != 1.0f || bScaleFactor != 1.0f)
				{
			        if (applyScaling)
			        {
						fontDesc.Width  = (int) (fontDesc.Width  * rScaleFactor);
				        fontDesc.Height = (int) (fontDesc.Height * bScaleFactor);
					}
		        }

			// GDI reads escapement and orientation in tenths of a degree, so the fractional part
			// of orientation is dropped here.
			fontDesc.Orientation = fontDesc.Escapement = (int) orientation;

			IntPtr hfont = CreateFontIndirect(fontDesc);

			// When creation fails, the earlier font has already been deselected, so the hdc keeps
			// whatever font it had before.
			if(hfont == IntPtr.Zero )
			{
				return;
			}

			// SelectObject returns the font that was selected before; DeassignFont later puts it
			// back.
			this.hfontOld = SelectObject(hdc, hfont);
		}

        private void DeassignFont()
        {
	        if (hfontOld != IntPtr.Zero)
	        {
		        // Selecting the old font returns the font created in SelectFont_internal, which is
		        // then deleted.
		        IntPtr tmp = SelectObject(hdc, hfontOld);
		        DeleteObject(tmp);
		        hfontOld = IntPtr.Zero;
	        } 
        }

		private float GetWidthToDraw()
        {
			float width = dwWidth;
			if (m_printing)
				width = ChangeDinToPix(width);
			return width;
        }

		private void SetClip()
		{
			const int RGN_AND = 1;

			if(hrgnOld != IntPtr.Zero)
			{
				// Selecting a region handle on an hdc sets a copy of it as the clip, which
				// restores the Graphics clip that UnSetClip removed.
				SelectObject(hdc, hrgnOld);
			}
			if(isClipped)
			{
				// The clip rectangle uses the same units as DrawText coordinates, so it is
				// converted when printing and then passed through the same matrix.
				RectangleF rc = new RectangleF(clipRect.X, clipRect.Y, clipRect.Width, clipRect.Height);
				if(m_printing)
				{
					rc.X = ChangeDinToPix(rc.X);
					rc.Y = ChangeDinToPix2(rc.Y);
					rc.Width = ChangeDinToPix(rc.Width);
					rc.Height = ChangeDinToPix2(rc.Height);
				}
				System.Drawing.PointF[] pts = { new System.Drawing.PointF(rc.Left, rc.Top),
												  new System.Drawing.PointF(rc.Right, rc.Top),
												  new System.Drawing.PointF(rc.Right, rc.Bottom),
												  new System.Drawing.PointF(rc.Left, rc.Bottom) };
				// Transforming all four corners lets a rotated or skewed clip become a general
				// quadrilateral instead of an axis-aligned rectangle.
				myMatrix.TransformPoints(pts);
				PolyPoint[] points = new PolyPoint[pts.Length];
				for(int i = 0; i < pts.Length; i++)
				{
					// Corners are truncated toward zero, so the clip may be up to a pixel off from
					// the float rectangle.
					points[i].X = (int)pts[i].X;
					points[i].Y = (int)pts[i].Y;
				}
				// Call graphic functions to select the clipping region
				BeginPath(hdc);
				Polygon(hdc, points, points.Length);
				EndPath(hdc);
				// RGN_AND intersects the polygon path with the clip restored above, so text stays
				// within both.
				SelectClipPath(hdc, RGN_AND);
			}
        }
		private void UnSetClip()
		{
			// A null region removes all clipping from the hdc; the next SetClip puts the saved
			// Graphics clip back.
			SelectClipRgn(hdc, IntPtr.Zero);

        }
		/// <summary>
		/// Draws the text at the given position.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="text"></param>
		public void DrawText(float x, float y, string text)
		{
			// Empty text returns before any font or clip is applied, so nothing is left selected.
			if(text.Length == 0)
			{
				return;
			}

			// The font must be selected before GetKerning, because the measurement uses whatever
			// font the hdc holds.
			SelectFont_internal(true);

			if(m_printing)
			{
				x = ChangeDinToPix(x);
				y = ChangeDinToPix2(y);
			}

			var pts = new[] { new System.Drawing.PointF(x, y) };
			this.myMatrix.TransformPoints(pts);
			x = pts[0].X;
			y = pts[0].Y;

			this.SetClip();

			int[] kerning;
			this.GetKerning(text, out kerning);

			// A zero-size rectangle at the start point; with options 0, ExtTextOut neither clips
			// to it nor fills it.
			var rcText = new TextRect();
			rcText.Left = (int) x;
            rcText.Top = (int) y;
            rcText.Right = rcText.Left;
            rcText.Bottom = rcText.Top;

			// Passing the measured advances makes glyph spacing match GetTextExtentExPoint for the
			// same font.
			ExtTextOut(this.hdc, (int) x, (int) y, 0, ref rcText, text, (uint) text.Length, kerning);

			// The font is released and the clip cleared after every draw, so each DrawText call
			// starts from the same hdc state.
			this.DeassignFont();

			this.UnSetClip();
		}
		/// <summary>
		/// Advance of each character of the text in the selected font, for ExtTextOut.
		/// </summary>
		private void GetKerning(string text, out int[] kerning)
		{
			int fit;
			TextSize size;
			int[] extents = new int[text.Length];
			kerning = new int[text.Length];
			// If measuring fails, the advances stay all zero; nMaxExtent is int.MaxValue so every
			// character counts as fitting.
			if (text.Length == 0 || !GetTextExtentExPoint(this.hdc, text, text.Length, int.MaxValue, out fit, extents, out size))
				return;
			// The extents are cumulative widths, so each advance is the difference from the
			// previous one. For example, extents [7,15] give [7,8].
			for (int i = 0; i < text.Length; i++)
				kerning[i] = extents[i] - (i > 0 ? extents[i - 1] : 0);
		}

		/// <summary>
		/// Определяет, является ли символ старшим суррогатом.
		/// </summary>
		/// <param name="ch">Символ.</param>
		/// <returns>True, если символ - старший суррогат, иначе false.</returns>
		/// <remarks>Старшие суррогаты имеют диапазон от U+D800 до U+DBFF</remarks>
		public static bool IsHighSurrogate(char ch)
		{
			const char highSurrogateStart = '\ud800';
			const char highSurrogateEnd = '\udbff';

			return
				(ch >= highSurrogateStart)
					&& (ch <= highSurrogateEnd);
		}

		/// <summary>
		/// Определяет, является ли символ младшим суррогатом.
		/// </summary>
		/// <param name="ch">Символ.</param>
		/// <returns>True, если символ - младший суррогат, иначе false.</returns>
		/// <remarks>Младшие суррогаты имеют диапазон от U+DC00 до U+DFFF</remarks>
		public static bool IsLowSurrogate(char ch)
		{
			const char lowSurrogateStart = '\udc00';
			const char lowSurrogateEnd = '\udfff';

			return
				(ch >= lowSurrogateStart)
					&& (ch <= lowSurrogateEnd);
		}

		/// <summary>
		/// Font escapement and orientation.
		/// </summary>
		public float Orientation
		{
			get
			{
				return orientation;
			}
			set
			{
				// Only stored here; it takes effect at the next DrawText, when the font is
				// created.
				orientation = value;
			}
		}

		/// <summary>
		/// Whether the output goes to a printer.
		/// </summary>
		public bool IsPrinting
		{
			get
			{
				return m_printing;
			}
		}

		/// <summary>
		/// Font var
		/// </summary>
		public Font Font
		{
			set
			{
				if (value != null)
				{
					// Converts points to device pixels at dpiY, e.g. 12 points at 96 dpi gives 16.
					// A null font leaves the previous settings unchanged.
					font_size = value.SizeInPoints * dpiY / 72.0f;
					// ToLogFont fills the shared logFont, whose height SelectFont_internal then
					// replaces with font_size while keeping its sign.
					value.ToLogFont(logFont);
				}
			}
		}

		int dwWidth = 0;

		/// <summary>
		/// Extra character spacing
		/// </summary>
		public int CharacterExtra
		{
			get
			{
				return dwWidth;
			}
			set
			{
				// Only the field changes; nothing here calls SetTextCharacterExtra on the hdc.
				dwWidth = value;
			}
		}

		/// <summary>
		/// BackgroundMode
		/// </summary>
		public BackgroundMode2 BackgroundMode
		{
			get
            {
				// This and the following hdc-backed properties act directly on the device context,
				// so they only work between construction and Dispose.
				return (BackgroundMode2)GetBkMode(hdc);
			}
			set
			{
				SetBkMode(hdc, (int)value);
            }
		}

		/// <summary>
		/// TextColor
		/// </summary>
		public System.Drawing.Color TextColor
		{
			get
			{
				int rgb = (int) GetTextColor(hdc);
				// COLORREF has no alpha, so the returned colour is always fully opaque.
				return System.Drawing.Color.FromArgb(GetRValue(rgb), GetGValue(rgb), GetBValue(rgb));
			}
			set
			{
				SetTextColor(hdc, Color2RGB(value));
			}
		}

		public MapMode2 MapMode
		{
			get
			{
				return (MapMode2)GetMapMode(hdc);
			}
			set
			{
				SetMapMode(hdc, (int)value);
			}
		}

		/// <summary>
		/// Clip Rect
		/// </summary>
		public RectangleF ClipRect
		{
			get
			{
				return clipRect;
			}
			set
			{
				clipRect = value;
				// Once set, every DrawText intersects its output with this rectangle, converted in
				// the same way as the draw position.
				isClipped = true;
			}
		}

		/// <summary>
		/// Gets or sets text alignment
		/// </summary>
		public int TextAlignment
		{
			get {
				return (int) GetTextAlign(hdc);
			}
			set {
				// The value is passed to GDI unchanged, so TextAlignFlags values can be combined,
				// e.g. CenterAlign | Baseline.
				SetTextAlign(hdc, (uint)value);
			}
		}
	}
}

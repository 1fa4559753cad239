using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

namespace DataDynamics.GDI
{
	/// <summary>
	/// What the metafile records draw on: a device context with its objects, modes, mapping and
	/// drawing calls, in logical units. <see cref="ExtendedRenderDevice"/> plays them onto a PDF page.
	/// </summary>
	internal interface RenderDevice
	{
		/// <summary>The object table of the metafile: pens, brushes and fonts by handle index.</summary>
		ArrayList SavedStates { get; }
		Brush CurrentBrush { get; set; }
		Pen CurrentPen { get; set; }
		Font CurrentFont { get; set; }
		/// <summary>The background colour (SetBkColor).</summary>
		Color BackgroundColor { get; set; }
		/// <summary>The text colour (SetTextColor).</summary>
		Color TextColor { get; set; }
		/// <summary>The background mode (SetBkMode).</summary>
		BackgroundMode BackgroundMode { get; set; }
		/// <summary>The polygon fill mode (SetPolyFillMode).</summary>
		PolyFillMode PolyFillMode { get; set; }
		/// <summary>The mapping mode (SetMapMode).</summary>
		MapMode MapMode { get; set; }
		/// <summary>The mix mode (SetROP2).</summary>
		DrawMode MixMode { get; set; }
		/// <summary>The text alignment (SetTextAlign).</summary>
		TextAlignment2 TextAlign { get; set; }
		/// <summary>The escapement of the text, in tenths of a degree, from the font created last.</summary>
		int Escapement { get; set; }
		/// <summary>The window origin (SetWindowOrgEx).</summary>
		Point WindowOrigin { get; set; }
		/// <summary>The viewport origin (SetViewportOrgEx).</summary>
		Point ViewportOrigin { get; set; }
		Size WindowExtent { get; set; }
		Size ViewportExtent { get; set; }

		void BeginPath();
		void EndPath();
		void CloseFigure();
		void DrawCurrentPath();
		void FillCurrentPath();
		void IntersectClipWithCurrentPath();
		void MoveTo(Point point);
		void DrawLineTo(Point point);
		void DrawLines(PointF[] points);
		void DrawLinesTo(PointF[] points);
		void DrawBeziers(PointF[] points);
		void DrawBeziersTo(PointF[] points);
		void Polygon(PointF[] points);
		void PolyPolygon(int[] counts, PointF[] points);
		void Rectangle(int x, int y, int width, int height);
		void RoundRectangle(int x, int y, int width, int height, int cornerWidth, int cornerHeight);
		void Ellipse(Rectangle bounds);
		void FillRectangle(int x, int y, int width, int height, Color color);
		void DrawImage(Image image, Rectangle destination, Rectangle source);
		void DrawString(string text, Point point);
		void IntersectClip(Rectangle clip);
		void ResetClip();
		void SetTransform(Matrix matrix);
		void MultiplyTransform(Matrix matrix, MatrixOrder order);
		void SaveContext();
		void RestoreContext(int relative);
	}

	/// <summary>The polygon fill mode.</summary>
	internal enum PolyFillMode
	{
		Alternate = 1,
		Winding = 2
	}

	/// <summary>How the colours of a device independent bitmap are given.</summary>
	internal enum DibColorUsage
	{
		RgbColors = 0,
		PaletteColors = 1
	}

	/// <summary>The mapping mode.</summary>
	internal enum MapMode
	{
		MM_TEXT = 1,
		MM_LOMETRIC = 2,
		MM_HIMETRIC = 3,
		MM_LOENGLISH = 4,
		MM_HIENGLISH = 5,
		MM_TWIPS = 6,
		MM_ISOTROPIC = 7,
		MM_ANISOTROPIC = 8
	}

	/// <summary>The background mode.</summary>
	internal enum BackgroundMode
	{
		Transparent = 1,
		Opaque = 2
	}

	/// <summary>The binary raster operation (mix mode), R2_COPYPEN and the like.</summary>
	internal enum DrawMode
	{
		CopyPen = 13
	}

	/// <summary>The text alignment flags.</summary>
	[Flags]
	internal enum TextAlignment2
	{
		TOP = 0,
		RIGHT = 2,
		CENTER = 6,
		BOTTOM = 8,
		BASELINE = 24
	}

	[Flags]
	internal enum PenStyle2
	{
		Solid = 0,
		Dash = 1,
		Dot = 2,
		DashDot = 3,
		DashDotDot = 4,
		Null = 5,
		InsideFrame = 6,
		UserStyle = 7,
		StyleMask = 15
	}

	internal enum BrushStyle
	{
		Solid = 0,
		Null = 1,
		Hatched = 2
	}

	internal enum HatchStyle2
	{
		Horizontal = 0,
		Vertical = 1
	}

	/// <summary>The ternary raster operation of a bit block transfer.</summary>
	internal enum RasterOperation : uint
	{
		BlackNess = 0x00000042,
		WhiteNess = 0x00FF0062
	}

	/// <summary>How a region combines with the clipping region.</summary>
	internal enum ClipMode
	{
		RGN_AND = 1,
		RGN_COPY = 5
	}

	internal enum ClipCombineMode
	{
		RGN_AND = 1
	}

	internal enum StockObjectId
	{
		WhiteBrush = 0, LtGrayBrush = 1, GrayBrush = 2, DkGrayBrush = 3, BlackBrush = 4, NullBrush = 5,
		WhitePen = 6, BlackPen = 7, NullPen = 8,
		DcBrush = 18, DcPen = 19
	}

	internal enum StockObjectType
	{
		Brush,
		Pen,
		Font,
		Other
	}

	internal static class StockObjects
	{
		public static object GetStockObject(StockObjectId id, out StockObjectType type)
		{
			switch (id)
			{
				case StockObjectId.WhiteBrush: type = StockObjectType.Brush; return new SolidBrush(Color.White);
				case StockObjectId.LtGrayBrush: type = StockObjectType.Brush; return new SolidBrush(Color.FromArgb(192, 192, 192));
				case StockObjectId.GrayBrush: type = StockObjectType.Brush; return new SolidBrush(Color.FromArgb(128, 128, 128));
				case StockObjectId.DkGrayBrush: type = StockObjectType.Brush; return new SolidBrush(Color.FromArgb(64, 64, 64));
				case StockObjectId.BlackBrush:
				case StockObjectId.DcBrush: type = StockObjectType.Brush; return new SolidBrush(Color.Black);
				case StockObjectId.NullBrush: type = StockObjectType.Brush; return new SolidBrush(Color.Transparent);
				case StockObjectId.WhitePen: type = StockObjectType.Pen; return new Pen(Color.White, 0);
				case StockObjectId.BlackPen:
				case StockObjectId.DcPen: type = StockObjectType.Pen; return new Pen(Color.Black, 0);
				case StockObjectId.NullPen: type = StockObjectType.Pen; return new Pen(Color.Transparent, 0);
			}
			if ((int)id >= 10 && (int)id <= 17 && id != (StockObjectId)15)
			{
				type = StockObjectType.Font;
				return new Font(FontFamily.GenericSansSerif, 10);
			}
			type = StockObjectType.Other;
			return null;
		}
	}

	/// <summary>A rectangle of a record, left, top, right and bottom.</summary>
	internal class BoundsRect
	{
		public int left, top, right, bottom;

		public int Left { get { return left; } }
		public int Top { get { return top; } }
		public int Right { get { return right; } }
		public int Bottom { get { return bottom; } }

		public static BoundsRect Read(BinaryReader reader)
		{
			BoundsRect r = new BoundsRect();
			r.left = reader.ReadInt32();
			r.top = reader.ReadInt32();
			r.right = reader.ReadInt32();
			r.bottom = reader.ReadInt32();
			return r;
		}

		public Rectangle ToRectangle()
		{
			return System.Drawing.Rectangle.FromLTRB(left, top, right, bottom);
		}

		public override string ToString()
		{
			return ToRectangle().ToString();
		}
	}

	internal static class ReadHelpers
	{
		public static Size ReadSize(BinaryReader reader)
		{
			return new Size(reader.ReadInt32(), reader.ReadInt32());
		}

		public static string ReadUnicodeString(BinaryReader reader, int count)
		{
			return Encoding.Unicode.GetString(reader.ReadBytes(2 * count));
		}

		public static string ReadAnsiString(BinaryReader reader, int count)
		{
			byte[] bytes = reader.ReadBytes(count);
			char[] chars = new char[bytes.Length];
			for (int i = 0; i < bytes.Length; i++)
				chars[i] = (char)bytes[i];
			return new string(chars);
		}
	}

	/// <summary>
	/// Writes the file header that turns the bitmap info and bits of a record into a bitmap file.
	/// <see cref="SIZE"/> is the room reserved for it; the header itself takes 14 bytes.
	/// </summary>
	internal class CompressedImageWriter
	{
		public const int SIZE = 16;
		public int FileSize;
		public int Offset;

		public void Save(Stream stream)
		{
			BinaryWriter w = new BinaryWriter(stream);
			w.Write((byte)'B');
			w.Write((byte)'M');
			w.Write(FileSize);
			w.Write(0);
			w.Write(Offset);
			w.Flush();
		}
	}

	/// <summary>A logical pen (LOGPEN).</summary>
	internal class PenDefinition
	{
		public PenStyle2 Style;
		public int Width;
		public int Color;

		public static PenDefinition Read(BinaryReader reader)
		{
			PenDefinition p = new PenDefinition();
			p.Style = (PenStyle2)reader.ReadInt32();
			p.Width = reader.ReadInt32();
			reader.ReadInt32();
			p.Color = reader.ReadInt32();
			return p;
		}

		public Pen CreatePen()
		{
			return new Pen(ColorTranslator.FromWin32(Color), Width);
		}
	}

	/// <summary>An extended logical pen (EXTLOGPEN) without its style entries.</summary>
	internal class PenInfo
	{
		public PenStyle2 Style;
		public int Width;
		public int Color;

		public static PenInfo Read(BinaryReader reader)
		{
			PenInfo p = new PenInfo();
			p.Style = (PenStyle2)reader.ReadInt32();
			p.Width = reader.ReadInt32();
			reader.ReadInt32();
			p.Color = reader.ReadInt32();
			return p;
		}
	}

	/// <summary>A logical font (LOGFONTW).</summary>
	internal class FontDefinition
	{
		internal struct LogFont
		{
			/// <summary>Height, width, escapement, orientation and weight.</summary>
			public int Height, Width, Escapement, Orientation, Weight;
			public byte Italic, Underline, StrikeOut, CharSet;
			public char[] FaceName;
		}

		public LogFont LogicalFont;

		public static FontDefinition Read(BinaryReader reader)
		{
			FontDefinition f = new FontDefinition();
			f.LogicalFont.Height = reader.ReadInt32();
			f.LogicalFont.Width = reader.ReadInt32();
			f.LogicalFont.Escapement = reader.ReadInt32();
			f.LogicalFont.Orientation = reader.ReadInt32();
			f.LogicalFont.Weight = reader.ReadInt32();
			f.LogicalFont.Italic = reader.ReadByte();
			f.LogicalFont.Underline = reader.ReadByte();
			f.LogicalFont.StrikeOut = reader.ReadByte();
			f.LogicalFont.CharSet = reader.ReadByte();
			reader.ReadBytes(4);
			f.LogicalFont.FaceName = Encoding.Unicode.GetChars(reader.ReadBytes(64));
			return f;
		}

		/// <summary>The font; its size in points is the height in logical units.</summary>
		public Font CreateFont()
		{
			string face = new string(LogicalFont.FaceName);
			int end = face.IndexOf('\0');
			if (end >= 0)
				face = face.Substring(0, end);
			FontStyle style = (LogicalFont.Weight >= 600 ? FontStyle.Bold : 0) | (LogicalFont.Italic != 0 ? FontStyle.Italic : 0)
				| (LogicalFont.Underline != 0 ? FontStyle.Underline : 0) | (LogicalFont.StrikeOut != 0 ? FontStyle.Strikeout : 0);
			return new Font(face.Length > 0 ? face : "Arial", Math.Max(1, Math.Abs(LogicalFont.Height)), style, GraphicsUnit.Point, LogicalFont.CharSet);
		}
	}

	internal class GdiPolygon
	{
		public PointF[] Points;
	}
}

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>What a page operator draws.</summary>
	internal enum PdfElementKind
	{
		Graphic,
		Image,
		IfNotInPattern
	}

	/// <summary>
	/// The tag that starts each operator record of a page saved to the temporary file; each value
	/// is the tag the operator class writes.
	/// </summary>
	internal enum PdfOperatorCode : short
	{
		Link = 0,
		Curve = 1,
		Shape = 2,
		FillRect = 3,
		RoundedRect = 4,
		Image = 5,
		Line = 6,
		Dash = 7,
		Page = 8,
		Stroke = 9,
		FontSet = 11,
		Clip = 12,
		SaveState = 13,
		RestoreState = 14,
		ClipPath = 15,
		Text = 16
	}

	internal enum PrimitiveType : short
	{
		FilledPath = PdfOperatorCode.Page
	}

	/// <summary>The PDF version written in the file header.</summary>
	internal enum PdfEngineVersion
	{
		Pdf11,
		Pdf12,
		Pdf13
	}

	/// <summary>How the viewer opens the document (the catalog's /PageMode).</summary>
	[Flags]
	internal enum PdfEngineDisplayMode
	{
		None = 0,
		Outlines = 1,
		Thumbs = 2,
		FullScreen = 4
	}

	/// <summary>Formats colours and line styles as PDF operators.</summary>
	internal static class PdfColorFormatter
	{
		/// <summary>The three colour components between 0 and 1, e.g. "1 0 0" for red.</summary>
		public static string RGBComponents(Color c)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:0.###} {1:0.###} {2:0.###}", c.R / 255f, c.G / 255f, c.B / 255f);
		}

		public static string PdfPatternColor(Color c) { return RGBComponents(c); }

		/// <summary>The fill colour operator.</summary>
		public static string RGBValues(Color c) { return RGBComponents(c) + " rg\r\n"; }
		public static string PdfNonStrokeRGBColor(Color c) { return RGBValues(c); }
		public static string GetNonStrokingColorDev(Color c) { return RGBValues(c); }

		/// <summary>The stroke colour operator.</summary>
		public static string RGBStrokeValues(Color c) { return RGBComponents(c) + " RG\r\n"; }
		public static string PdfStrokeRGBColor(Color c) { return RGBStrokeValues(c); }
		public static string GetStrokingColorDev(Color c) { return RGBStrokeValues(c); }

		/// <summary>
		/// The dash operator; dash and gap lengths are multiples of the line width (in inches), as
		/// GDI+ draws them, e.g. a dash of 1/72 inch width gives "[3 1] 0 d".
		/// </summary>
		public static string LineAttributes(DashStyle style, float width)
		{
			float w = Math.Max(width * 72f, 0.5f);
			float[] pattern;
			switch (style)
			{
				case DashStyle.Dash: pattern = new float[] { 3, 1 }; break;
				case DashStyle.Dot: pattern = new float[] { 1, 1 }; break;
				case DashStyle.DashDot: pattern = new float[] { 3, 1, 1, 1 }; break;
				case DashStyle.DashDotDot: pattern = new float[] { 3, 1, 1, 1, 1, 1 }; break;
				default: return "[] 0 d";
			}
			string s = "[";
			for (int i = 0; i < pattern.Length; i++)
				s += string.Format(CultureInfo.InvariantCulture, i == 0 ? "{0:0.##}" : " {0:0.##}", pattern[i] * w);
			return s + "] 0 d";
		}

		public static string PdfDashPattern(DashStyle style, float width) { return LineAttributes(style, width); }
		public static string GetDashString(DashStyle style, float width) { return LineAttributes(style, width); }
	}

	/// <summary>Maps characters to the WinAnsi (code page 1252) codes of simple fonts.</summary>
	internal static class GlyphMap
	{
		private const string High = "\u20AC\uFFFF\u201A\u0192\u201E\u2026\u2020\u2021\u02C6\u2030\u0160\u2039\u0152\uFFFF\u017D\uFFFF\uFFFF\u2018\u2019\u201C\u201D\u2022\u2013\u2014\u02DC\u2122\u0161\u203A\u0153\uFFFF\u017E\u0178";

		/// <summary>The WinAnsi code of a character, or -1 when it has none.</summary>
		public static int Convert(char ch)
		{
			if ((ch >= 32 && ch < 127) || (ch >= 160 && ch <= 255))
				return ch;
			int i = High.IndexOf(ch);
			return ch != '\uFFFF' && i >= 0 ? 128 + i : -1;
		}

		/// <summary>The character of a WinAnsi code.</summary>
		public static char ToUnicode(int code)
		{
			return code >= 128 && code < 160 ? High[code - 128] : (char)code;
		}
	}

	namespace Compression
	{
		/// <summary>Compresses data in the zlib format of the PDF FlateDecode filter.</summary>
		internal static class Deflater
		{
			public static byte[] Compress(byte[] data, int level)
			{
				MemoryStream ms = new MemoryStream();
				ms.WriteByte(0x78);
				ms.WriteByte(0xDA);
				using (DeflateStream ds = new DeflateStream(ms, level == 0 ? CompressionLevel.NoCompression : CompressionLevel.Optimal, true))
					ds.Write(data, 0, data.Length);
				uint a = 1, b = 0;
				foreach (byte x in data)
				{
					a = (a + x) % 65521;
					b = (b + a) % 65521;
				}
				uint adler = (b << 16) | a;
				ms.WriteByte((byte)(adler >> 24));
				ms.WriteByte((byte)(adler >> 16));
				ms.WriteByte((byte)(adler >> 8));
				ms.WriteByte((byte)adler);
				return ms.ToArray();
			}
		}
	}
}

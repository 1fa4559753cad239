using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>
	/// The font calls of GDI that the font subsetter and the outline metrics make, answered from
	/// the font file itself: the file of a selected font is found with fontconfig (from the family
	/// and style of the GDI+ font behind the handle) and its tables are read from it.
	/// </summary>
	internal static class GdiNativeMethods
	{
		private const uint GdiError = 0xFFFFFFFF;

		[StructLayout(LayoutKind.Sequential)]
		internal struct TextMetricsCore
		{
			/// <summary>Ascent, descent, the OS/2 selection flags and the character set.</summary>
			public int Ascent, Descent, Selection, CharSet;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct FontBoxRect
		{
			public int XMin, YMin, XMax, YMax;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct OutlineTextMetrics
		{
			public TextMetricsCore TextMetrics;
			/// <summary>The font bounding box.</summary>
			public FontBoxRect FontBox;
			/// <summary>Units per em, cap height, italic angle (tenths of a degree), strikeout size.</summary>
			public int UnitsPerEm, CapHeight, ItalicAngle, StrikeoutSize;
			/// <summary>Underline thickness and position.</summary>
			public int UnderlineThickness, UnderlinePosition;
			/// <summary>Superscript y and x offsets, subscript y and x offsets.</summary>
			public int SuperscriptOffsetY, SuperscriptOffsetX, SubscriptOffsetY, SubscriptOffsetX;
		}

		private class Face
		{
			public byte[] data;
			public int offset;
			public float pixelsPerEm;
		}

		private static readonly Hashtable selected = new Hashtable();
		private static readonly Hashtable files = new Hashtable();

		[DllImport("gdiplus")] private static extern int GdipGetFamily(IntPtr font, out IntPtr family);
		[DllImport("gdiplus")] private static extern int GdipDeleteFontFamily(IntPtr family);
		[DllImport("gdiplus", CharSet = CharSet.Unicode)] private static extern int GdipGetFamilyName(IntPtr family, StringBuilder name, int language);
		[DllImport("gdiplus")] private static extern int GdipGetFontStyle(IntPtr font, out int style);
		[DllImport("gdiplus")] private static extern int GdipGetFontSize(IntPtr font, out float size);
		[DllImport("gdiplus")] private static extern int GdipGetFontUnit(IntPtr font, out int unit);
		[DllImport("libfontconfig.so.1")] private static extern IntPtr FcNameParse(string name);
		[DllImport("libfontconfig.so.1")] private static extern int FcConfigSubstitute(IntPtr config, IntPtr pattern, int kind);
		[DllImport("libfontconfig.so.1")] private static extern void FcDefaultSubstitute(IntPtr pattern);
		[DllImport("libfontconfig.so.1")] private static extern IntPtr FcFontMatch(IntPtr config, IntPtr pattern, out int result);
		[DllImport("libfontconfig.so.1")] private static extern int FcPatternGetString(IntPtr pattern, string name, int n, out IntPtr value);
		[DllImport("libfontconfig.so.1")] private static extern int FcPatternGetInteger(IntPtr pattern, string name, int n, out int value);
		[DllImport("libfontconfig.so.1")] private static extern void FcPatternDestroy(IntPtr pattern);

		/// <summary>Selects a font handle into a device context and returns the one selected before.</summary>
		public static IntPtr SelectObject(IntPtr hdc, IntPtr obj)
		{
			IntPtr previous = selected.Contains(hdc) ? (IntPtr)((object[])selected[hdc])[0] : IntPtr.Zero;
			Face face = obj == IntPtr.Zero ? null : FindFace(obj);
			if (face == null)
				selected.Remove(hdc);
			else
				selected[hdc] = new object[] { obj, face };
			return previous;
		}

		public static bool DeleteObject(IntPtr obj)
		{
			return true;
		}

		private static Face FindFace(IntPtr font)
		{
			IntPtr family;
			int style, unit;
			float size;
			StringBuilder name = new StringBuilder(64);
			try
			{
				if (GdipGetFamily(font, out family) != 0)
					return null;
				GdipGetFamilyName(family, name, 0);
				GdipDeleteFontFamily(family);
				GdipGetFontStyle(font, out style);
				GdipGetFontSize(font, out size);
				GdipGetFontUnit(font, out unit);
			}
			catch (Exception)
			{
				return null;
			}
			string file;
			int index;
			if (!Match(name.ToString() + ((style & 1) != 0 ? ":bold" : "") + ((style & 2) != 0 ? ":italic" : ""), out file, out index))
				return null;
			byte[] data = (byte[])files[file];
			if (data == null)
				files[file] = data = File.ReadAllBytes(file);
			Face face = new Face();
			face.data = data;
			// a collection ('ttcf') holds the offset table of each face after its header
			if (data.Length > 12 && Encoding.ASCII.GetString(data, 0, 4) == "ttcf")
				face.offset = (int)TrueTypeTables.BigEndianConverter.ReadUInt32(data, 12 + 4 * index);
			// GraphicsUnit.Pixel (2) sizes are pixels; others are taken as points at 96 dpi
			face.pixelsPerEm = unit == 2 ? size : size * 96f / 72f;
			return face;
		}

		private static bool Match(string name, out string file, out int index)
		{
			file = null;
			index = 0;
			try
			{
				IntPtr pattern = FcNameParse(name);
				FcConfigSubstitute(IntPtr.Zero, pattern, 0);
				FcDefaultSubstitute(pattern);
				int result;
				IntPtr match = FcFontMatch(IntPtr.Zero, pattern, out result);
				FcPatternDestroy(pattern);
				if (match == IntPtr.Zero)
					return false;
				IntPtr value;
				if (FcPatternGetString(match, "file", 0, out value) == 0)
					file = Marshal.PtrToStringAnsi(value);
				FcPatternGetInteger(match, "index", 0, out index);
				FcPatternDestroy(match);
			}
			catch (Exception)
			{
				return false;
			}
			return file != null && File.Exists(file);
		}

		/// <summary>Finds a table of the selected face; a tag of 0 stands for the whole font.</summary>
		private static bool FindTable(IntPtr hdc, int table, out Face face, out int start, out int length)
		{
			face = selected.Contains(hdc) ? (Face)((object[])selected[hdc])[1] : null;
			start = length = 0;
			if (face == null)
				return false;
			if (table == 0)
			{
				start = face.offset;
				length = face.data.Length - face.offset;
				return true;
			}
			// GDI passes the tag with its first character in the low byte
			uint tag = (uint)(((table & 0xFF) << 24) | ((table >> 8 & 0xFF) << 16) | ((table >> 16 & 0xFF) << 8) | (table >> 24 & 0xFF));
			int count = TrueTypeTables.BigEndianConverter.ReadUInt16(face.data, face.offset + 4);
			for (int i = 0; i < count; i++)
			{
				int rec = face.offset + 12 + 16 * i;
				if (TrueTypeTables.BigEndianConverter.ReadUInt32(face.data, rec) == tag)
				{
					start = (int)TrueTypeTables.BigEndianConverter.ReadUInt32(face.data, rec + 8);
					length = (int)TrueTypeTables.BigEndianConverter.ReadUInt32(face.data, rec + 12);
					return start + length <= face.data.Length;
				}
			}
			return false;
		}

		/// <summary>The size of a table less the offset; with no buffer GDI reports only the size.</summary>
		public static uint GetFontDataSize(IntPtr hdc, int table, int offset, IntPtr buffer, int length)
		{
			Face face;
			int start, size;
			return FindTable(hdc, table, out face, out start, out size) && offset <= size ? (uint)(size - offset) : GdiError;
		}

		public static uint GetFontData(IntPtr hdc, int table, int offset, byte[] buffer, int length)
		{
			Face face;
			int start, size;
			if (!FindTable(hdc, table, out face, out start, out size) || offset > size)
				return GdiError;
			int n = Math.Min(length, size - offset);
			Array.Copy(face.data, start + offset, buffer, 0, n);
			return (uint)n;
		}

		/// <summary>Fills the outline metrics of the selected font, scaled to its em size in pixels.</summary>
		public static uint GetOutlineTextMetrics(IntPtr hdc, uint size, IntPtr buffer)
		{
			uint needed = (uint)Marshal.SizeOf(typeof(OutlineTextMetrics));
			Face face;
			int head, hhea, os2, post, n;
			if (!FindTable(hdc, 0x64616568, out face, out head, out n) || !FindTable(hdc, 0x61656868, out face, out hhea, out n))
				return 0;
			if (buffer == IntPtr.Zero)
				return needed;
			bool hasOs2 = FindTable(hdc, 0x322F534F, out face, out os2, out n);
			bool hasPost = FindTable(hdc, 0x74736F70, out face, out post, out n);
			byte[] d = face.data;
			int units = TrueTypeTables.BigEndianConverter.ReadUInt16(d, head + 18);
			float scale = face.pixelsPerEm / units;
			Func<int, int> s = v => (int)Math.Round(v * scale);
			OutlineTextMetrics m = new OutlineTextMetrics();
			m.UnitsPerEm = units;
			m.FontBox.XMin = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, head + 36));
			m.FontBox.YMin = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, head + 38));
			m.FontBox.XMax = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, head + 40));
			m.FontBox.YMax = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, head + 42));
			m.TextMetrics.Ascent = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, hhea + 4));
			m.TextMetrics.Descent = -s(TrueTypeTables.BigEndianConverter.ReadInt16(d, hhea + 6));
			if (hasOs2)
			{
				m.SubscriptOffsetX = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, os2 + 14));
				m.SubscriptOffsetY = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, os2 + 16));
				m.SuperscriptOffsetX = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, os2 + 22));
				m.SuperscriptOffsetY = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, os2 + 24));
				m.StrikeoutSize = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, os2 + 26));
				m.TextMetrics.Selection = TrueTypeTables.BigEndianConverter.ReadUInt16(d, os2 + 62);
				m.TextMetrics.Ascent = s(TrueTypeTables.BigEndianConverter.ReadUInt16(d, os2 + 74));
				m.TextMetrics.Descent = s(TrueTypeTables.BigEndianConverter.ReadUInt16(d, os2 + 76));
				if (TrueTypeTables.BigEndianConverter.ReadUInt16(d, os2) >= 2)
					m.CapHeight = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, os2 + 88));
			}
			if (hasPost)
			{
				m.ItalicAngle = (int)Math.Round(TrueTypeTables.BigEndianConverter.ReadInt16(d, post + 4) * 10 + TrueTypeTables.BigEndianConverter.ReadUInt16(d, post + 6) * 10 / 65536.0);
				m.UnderlinePosition = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, post + 8));
				m.UnderlineThickness = s(TrueTypeTables.BigEndianConverter.ReadInt16(d, post + 10));
			}
			Marshal.StructureToPtr(m, buffer, false);
			return needed;
		}
	}
}

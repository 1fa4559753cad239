using System.IO;

namespace App.Rtf
{
	/// <summary>
	/// A picture read from RTF (\pict) with its data and the sizes its keywords give: Length and
	/// Offset are \picw and \pich, DataLength and DataOffset the goal sizes \picwgoal and
	/// \pichgoal in twips, Position and TotalSize the scales \picscalex and \picscaley in percent.
	/// </summary>
	internal class ImageState
	{
		internal enum SegmentKind
		{
			Emf,
			Png,
			Jpeg,
			MacPict,
			PmMetafile,
			WindowsMetafile,
			Dib,
			Bitmap,
		}

		public SegmentKind Kind;
		public MemoryStream BaseStream;
		public System.Drawing.Rectangle Bounds;
		public int Length;
		public int Offset;
		public long DataLength = -1;
		public long DataOffset = -1;
		public int Position = 100;
		public int TotalSize = 100;
		public int Columns;
		public int Rows;
		public int Stride;
		public int BitsPerPixel;
		public int Checksum;
		public byte Version;
		public bool IsCompressed;
	}
}

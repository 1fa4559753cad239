/*
 * Plain struct grouping a cell's edges, size, padding and left, top and right spacing as integers.
 */
namespace DataDynamics.ActiveReports.Export.Rtf
{
	internal struct RtfCellLayout
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
		public int Width;
		public int Height;
		public int PaddingLeft;
		public int PaddingTop;
		public int PaddingRight;
		public int PaddingBottom;
		public int SpacingLeft;
		public int SpacingTop;
		public int SpacingRight;
	}
}

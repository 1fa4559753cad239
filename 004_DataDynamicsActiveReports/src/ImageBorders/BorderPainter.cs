using System.Drawing;

namespace ImageBorders
{
	/// <summary>
	/// Paints a border around a rectangle from tiles cut out of a bitmap
	/// </summary>
	internal class BorderPainter
	{
		private const int TileSize = 16;

		public BorderPainter()
		{
		}

		/// <summary>
		/// Draw the corners and the left, right and bottom edges around rc
		/// </summary>
		public static void DrawTiledBorder(Graphics g, Bitmap image, Rectangle rc)
		{
			// These are source rectangles inside the bitmap. Each edge tile is 16 pixels long in
			// the direction it repeats, matching TileSize, so the copies meet end to end.
			Rectangle topLeft = new Rectangle(0, 0, 8, 8);
			Rectangle topRight = new Rectangle(0, 8, 8, 8);
			Rectangle leftEdge = new Rectangle(8, 0, 8, 16);
			Rectangle rightEdge = new Rectangle(16, 0, 8, 16);
			Rectangle bottomLeft = new Rectangle(0, 16, 16, 12);
			Rectangle bottomEdge = new Rectangle(24, 0, 16, 12);
			Rectangle bottomRight = new Rectangle(16, 16, 16, 12);

			// corners at the top and the bottom left
			g.DrawImage(image, rc.Left - topLeft.Width, rc.Top + 2, topLeft, GraphicsUnit.Pixel);
			g.DrawImage(image, rc.Right, rc.Top + 2, topRight, GraphicsUnit.Pixel);
			// The bottom edge starts at rc.Left + 8 and is rc.Width - 15 long, so it ends at
			// rc.Right - 7. That is where the bottom right corner, drawn last, begins.
			g.DrawImage(image, rc.Left - 8, rc.Bottom, bottomLeft, GraphicsUnit.Pixel);

			// bottom edge
			TileAcross(g, image, bottomEdge, rc.Left + 8, rc.Bottom, rc.Width - 15);

			// left edge
			int top = rc.Top + 2 + topLeft.Height;
			// The side edges start below the 2-pixel offset and the 8-pixel corner. With top 100
			// and bottom 150 they run from 110 to 150.
			TileDown(g, image, leftEdge, rc.Left - 8, top, rc.Bottom - top);

			// right edge
			top = rc.Top + 2 + topRight.Height;
			TileDown(g, image, rightEdge, rc.Right, top, rc.Bottom - top);

			// bottom right corner
			g.DrawImage(image, rc.Right - 7, rc.Bottom, bottomRight, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Repeat a tile to the right, cutting the last one to fit
		/// </summary>
		private static void TileAcross(Graphics g, Bitmap image, Rectangle tile, int x, int y, int length)
		{
			// A length of 40 gives two whole tiles and a last one cut to 8 pixels. A multiple of
			// 16 leaves no cut piece.
			int count = length / TileSize;
			for (int i = 0; i < count; i++)
			{
				g.DrawImage(image, x + TileSize * i, y, tile, GraphicsUnit.Pixel);
			}

			int rest = length - count * TileSize;
			if (rest != 0)
			{
				Rectangle part = tile;
				part.Width = rest;
				g.DrawImage(image, x + TileSize * count, y, part, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Repeat a tile downwards, cutting the last one to fit
		/// </summary>
		private static void TileDown(Graphics g, Bitmap image, Rectangle tile, int x, int y, int length)
		{
			int count = length / TileSize;
			for (int i = 0; i < count; i++)
			{
				g.DrawImage(image, x, y + TileSize * i, tile, GraphicsUnit.Pixel);
			}

			int rest = length - count * TileSize;
			if (rest != 0)
			{
				Rectangle part = tile;
				part.Height = rest;
				g.DrawImage(image, x, y + TileSize * count, part, GraphicsUnit.Pixel);
			}
		}
	}
}

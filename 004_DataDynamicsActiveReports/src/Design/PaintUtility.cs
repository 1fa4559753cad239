namespace DataDynamics.ActiveReports.Design
{
	using System.Drawing;

	/// <summary>
	/// Painting helpers of the design surface.
	/// </summary>
	internal sealed class PaintUtility
	{
		/// <summary>
		/// Draws a shadow picture over a rectangle in nine pieces: the picture's corners (a third of
		/// its size) keep their size, its edges and middle stretch along the rectangle.
		/// </summary>
		internal static void DrawShadow(Graphics g, Image shadow, Rectangle r)
		{
			int cw = shadow.Width / 3, ch = shadow.Height / 3;
			int[] sx = { 0, cw, shadow.Width - cw, shadow.Width }, sy = { 0, ch, shadow.Height - ch, shadow.Height };
			int[] dx = { r.Left, r.Left + cw, r.Right - cw, r.Right }, dy = { r.Top, r.Top + ch, r.Bottom - ch, r.Bottom };
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					g.DrawImage(shadow, Rectangle.FromLTRB(dx[i], dy[j], dx[i + 1], dy[j + 1]),
						Rectangle.FromLTRB(sx[i], sy[j], sx[i + 1], sy[j + 1]), GraphicsUnit.Pixel);
				}
			}
		}
	}
}

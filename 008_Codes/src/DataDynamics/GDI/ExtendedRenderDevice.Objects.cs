/*
 * Plays metafile drawing calls onto a PDF page for the partial ExtendedRenderDevice. The
 * RenderDevice properties are explicit implementations that forward to the class's own members,
 * and the object table is a list exposed as SavedStates. Shapes are built as GDI+ paths in logical
 * units and mapped to page inches by the shared context. They are then either gathered into the
 * context's open path or filled and stroked on the page at once. SetFrame sets the scale and frame
 * origin that every later mapping uses.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataDynamics.JaldaFen.PdfEngine;

namespace DataDynamics.GDI
{
	/// <summary>
	/// The metafile object table, the device settings under the names the records use, and the
	/// shapes that are drawn through paths on the page.
	/// </summary>
	internal partial class ExtendedRenderDevice
	{
		/// <summary>
		/// The field is readonly and created once, so the list handed out through SavedStates stays
		/// the same object for the device's whole life.
		/// </summary>
		private readonly ArrayList objects = new ArrayList();

		/// <summary>
		/// Each explicit implementation reads and writes a class member under another name; for
		/// example, Escapement is backed by CharacterSpacing and BackgroundColor by BackColor.
		/// </summary>
		ArrayList RenderDevice.SavedStates { get { return objects; } }
		Brush RenderDevice.CurrentBrush { get { return Brush; } set { Brush = value; } }
		Pen RenderDevice.CurrentPen { get { return Pen; } set { Pen = value; } }
		Font RenderDevice.CurrentFont { get { return Font; } set { Font = value; } }
		Color RenderDevice.BackgroundColor { get { return BackColor; } set { BackColor = value; } }
		Color RenderDevice.TextColor { get { return TextColor; } set { TextColor = value; } }
		BackgroundMode RenderDevice.BackgroundMode { get { return BackgroundMode; } set { BackgroundMode = value; } }
		PolyFillMode RenderDevice.PolyFillMode { get { return FillMode; } set { FillMode = value; } }
		MapMode RenderDevice.MapMode { get { return MapMode; } set { MapMode = value; } }
		DrawMode RenderDevice.MixMode { get { return MixMode; } set { MixMode = value; } }
		TextAlignment2 RenderDevice.TextAlign { get { return TextAlign; } set { TextAlign = value; } }
		int RenderDevice.Escapement { get { return CharacterSpacing; } set { CharacterSpacing = value; } }
		Point RenderDevice.WindowOrigin { get { return WindowOrigin; } set { WindowOrigin = value; } }
		Point RenderDevice.ViewportOrigin { get { return ViewportOrigin; } set { ViewportOrigin = value; } }
		Size RenderDevice.WindowExtent { get { return WindowExtent; } set { WindowExtent = value; } }
		Size RenderDevice.ViewportExtent { get { return ViewportExtent; } set { ViewportExtent = value; } }

		/// <summary>Maps the metafile's frame, in device units, onto a page area of the given size in inches.</summary>
		internal void SetFrame(RectangleF frame, float width, float height)
		{
			context.FrameOrigin = frame.Location;
			// Scale is page inches per device unit: a frame 960 units wide mapped to 10 inches
			// gives 10 / 960 = 1/96 inch per unit. An empty or negative frame extent falls back to
			// 1/96 and avoids a division by zero.
			context.ScaleX = frame.Width > 0 ? width / frame.Width : 1 / 96f;
			context.ScaleY = frame.Height > 0 ? height / frame.Height : 1 / 96f;
		}

		internal Bitmap Rasterize(Image metafile, float width, float height)
		{
			return page.Document.Rasterize(metafile, width, height);
		}

		private GraphicsPath Transformed(GraphicsPath path)
		{
			// An empty path is returned as the same object, untransformed, because there are no
			// points to map.
			if (path.PointCount == 0)
				return path;
			PointF[] points = path.PathPoints;
			context.TransformPoints(points);
			// The new path keeps the original point types and fill mode, so curves and figure
			// breaks survive; the input path is left as it was.
			return new GraphicsPath(points, path.PathTypes, path.FillMode);
		}

		/// <summary>Adds a shape to the current path, or fills it with the brush and outlines it with the pen.</summary>
		private void DrawShape(GraphicsPath shape)
		{
			GraphicsPath t = Transformed(shape);
			// Inside a path bracket the shape is only collected: the open path is created on first
			// use, and nothing reaches the page from here.
			if (context.UseGraphicsPath)
			{
				if (context.GPath == null)
					context.GPath = new GraphicsPath();
				// Passing false to AddPath keeps the shape as its own figure instead of joining it
				// to the previous figure.
				context.GPath.AddPath(t, false);
				return;
			}
			PdfPath path = PathFromGraphicsPath(t, false);
			// A texture brush fills the shape with its image first, and the call below then
			// receives Color.Empty as its fill colour instead of a brush colour.
			if (context.FillBrush is TextureBrush)
				page.FillPathWithImage(path, ((TextureBrush)context.FillBrush).Image, context.PolyFillMode, Color.Empty);
			Color fill = context.FillBrush is TextureBrush ? Color.Empty : context.FillColor;
			// The outline uses the pen's colour and dash style, with a width that StrokeWidth has
			// already mapped to page inches.
			page.FillAndStrokePath(path, fill, context.PolyFillMode, context.DrawPen.Color, context.DrawPen.DashStyle, context.StrokeWidth);
		}

		public void Rectangle(int x, int y, int width, int height)
		{
			// The corners go top left, top right, bottom right, bottom left, so a rectangle is
			// drawn through the same polygon call as any other shape.
			Polygon(new PointF[] { new PointF(x, y), new PointF(x + width, y), new PointF(x + width, y + height), new PointF(x, y + height) });
		}

		public void Ellipse(Rectangle bounds)
		{
			GraphicsPath gp = new GraphicsPath();
			gp.AddEllipse(bounds);
			DrawShape(gp);
		}

		private PdfPath RoundRectanglePath(int x, int y, int width, int height, int cornerWidth, int cornerHeight)
		{
			GraphicsPath gp = new GraphicsPath();
			// Corner sizes are clamped between 1 and the rectangle's size: width 100 with a corner
			// width of 300 gives 100, and a corner width of 0 gives 1.
			int cw = Math.Max(1, Math.Min(cornerWidth, width)), ch = Math.Max(1, Math.Min(cornerHeight, height));
			// Four quarter arcs run clockwise from the top left, since GDI+ measures angles
			// clockwise from the x axis. The path joins consecutive arcs with straight edges, and
			// CloseFigure adds the left edge.
			gp.AddArc(x, y, cw, ch, 180, 90);
			gp.AddArc(x + width - cw, y, cw, ch, 270, 90);
			gp.AddArc(x + width - cw, y + height - ch, cw, ch, 0, 90);
			gp.AddArc(x, y + height - ch, cw, ch, 90, 90);
			gp.CloseFigure();
			return PathFromGraphicsPath(gp, true);
		}

		public void PolyPolygon(int[] counts, PointF[] points)
		{
			// The context's polygon fill mode decides how overlaps are filled; with Alternate, a
			// square inside another square leaves a hole.
			GraphicsPath gp = new GraphicsPath(context.PolyFillMode == PolyFillMode.Winding ? System.Drawing.Drawing2D.FillMode.Winding : System.Drawing.Drawing2D.FillMode.Alternate);
			int at = 0;
			foreach (int n in counts)
			{
				// Counts {3, 4} over 7 points give a triangle from points 0 to 2 and a
				// quadrilateral from points 3 to 6. A count below 2, or a run past the end of the
				// array, adds nothing, but the offset still moves on by that count.
				if (n > 1 && at + n <= points.Length)
				{
					PointF[] poly = new PointF[n];
					Array.Copy(points, at, poly, 0, n);
					gp.AddPolygon(poly);
				}
				at += n;
			}
			DrawShape(gp);
		}

		public void FillRectangle(int x, int y, int width, int height, Color color)
		{
			// The page is filled directly with the given colour, regardless of the current brush,
			// the pen or any open path.
			page.FillRect(color, context.TransformRectangle(new Rectangle(x, y, width, height)));
		}

		public void FillWithImage(int x, int y, int width, int height, Image image, Color color)
		{
			RectangleF r = context.TransformRectangle(new Rectangle(x, y, width, height));
			// TransformRectangle normalises the corners, so a flipped mapping still yields a
			// positive width and height.
			page.FillRectangleWithPattern(image, color, r.X, r.Y, r.Width, r.Height);
		}

		public void DrawImage(Image image, Rectangle destination, Rectangle source)
		{
			RectangleF r = context.TransformRectangle(destination);
			// A destination that maps to zero or negative width or height draws nothing.
			if (r.Width <= 0 || r.Height <= 0)
				return;
			// Only a non-empty source that is not the whole image is cut out: it is copied at its
			// own pixel size into a new bitmap, drawn, then disposed. An empty or whole-image
			// source draws the image as it is.
			if (source.Width > 0 && source.Height > 0 && (source.Location != Point.Empty || source.Size != image.Size))
			{
				Bitmap part = new Bitmap(Math.Abs(source.Width), Math.Abs(source.Height));
				using (Graphics g = Graphics.FromImage(part))
					g.DrawImage(image, new Rectangle(0, 0, part.Width, part.Height), source, GraphicsUnit.Pixel);
				page.DrawImage(part, r);
				part.Dispose();
			}
			else
				page.DrawImage(image, r);
		}
	}
}

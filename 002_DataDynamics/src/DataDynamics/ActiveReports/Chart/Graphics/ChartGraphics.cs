/*
 * Declares the drawing surface that chart code renders through and adds static helpers that turn
 * line and backdrop styles into GDI+ pens and brushes. Subclasses implement the abstract
 * primitives. The helpers return null when a style would draw nothing, so callers must check for
 * null and dispose what they receive.
 */
namespace DataDynamics.ActiveReports.Chart.Graphics
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	abstract partial class ChartGraphics
	{
		internal abstract void SetClip(RectangleF rect);
		public abstract void DrawPolyline(Pen pen, PointF[] polyline, bool isClosed, bool isCentered);
		public abstract void DrawPolygon(Pen pen, PointF[] polygon);
		public abstract void FillPolygon(Brush brush, PointF[] polygon);
		public abstract void DrawPath(Pen pen, GraphicsPath path);
		public abstract void FillPath(Brush brush, GraphicsPath path);
		public abstract void PushAAMode(AntiAliasMode mode);
		public abstract void PopAAMode();
		public abstract ChartRendering.Text.TextLayout MeasureTextEx(string text, PointF anchorPoint, ChartTextStyle textStyle);
		public abstract void DrawText(string text, ChartTextStyle style, PointF anchorPoint);
		internal abstract void RegisteredDrawStart();
		internal abstract void RegisteredDrawEnd(out Region region, out RectangleF bounds);

		internal static Pen CreatePen(Line lineStyle)
		{
			return CreatePenWithAlignment(lineStyle, true);
		}

		/// <summary>
		/// Returns null for a missing style, the default style value, zero weight or a transparent
		/// color, meaning nothing is stroked. With isCentered false the pen is inset, so the stroke
		/// stays inside the shape's outline.
		/// </summary>
		internal static Pen CreatePenWithAlignment(Line lineStyle, bool isCentered)
		{
			if (lineStyle == null || lineStyle.Style == default(LineStyle) || lineStyle.Weight == 0 ||
				lineStyle.Color == Color.Transparent)
				return null;

			Pen pen = new Pen(lineStyle.Color, lineStyle.Weight);

			if (lineStyle.Style == LineStyle.Solid || lineStyle.Style == default(LineStyle))
				pen.DashStyle = DashStyle.Solid;
			else
				pen.DashPattern = GetDashPattern(lineStyle.Style);

			if (!isCentered)
				pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;

			return pen;
		}

		#region Handling brush matrix

		/// <summary>
		/// Shared identity used when no brush transform is given; being static and shared, it must
		/// not be modified.
		/// </summary>
		private readonly static Matrix identityTransform = new Matrix();
		protected Matrix scratchMatrix = new Matrix();

		internal static Brush CreateBrush(Backdrop fillStyle)
		{
			return CreateBrushWithTransform(fillStyle, identityTransform);
		}

		internal static Brush CreateBrushWithTransform(Backdrop fillStyle, Matrix brushTransform)
		{
			if (fillStyle == null)
			{
				return null;
			}

			var size = fillStyle.Bounds;

			// Bounds under one unit in either direction give no brush, whatever the style.
			if (size.Width < 1 || size.Height < 1)
			{
				return null;
			}

			if (fillStyle.GraphicsBackdropStyle == BackdropStyle.Solid || fillStyle.GraphicsBackdropStyle == default(BackdropStyle))
			{
				return new SolidBrush(fillStyle.GraphicsColor1);
			}
			else if (fillStyle.GraphicsBackdropStyle == BackdropStyle.Pattern)
			{
				return new HatchBrush(fillStyle.Pattern, fillStyle.GraphicsColor1, fillStyle.GraphicsColor2);
			}
			else if (fillStyle.GraphicsBackdropStyle == BackdropStyle.Gradient)
			{
				if (fillStyle.Gradient == GradientType.DiagonalDown || fillStyle.Gradient == GradientType.DiagonalUp ||
					fillStyle.Gradient == GradientType.Horizontal || fillStyle.Gradient == GradientType.Vertical)
				{
					// Angles are in degrees for LinearGradientBrush: 0 runs left to right and 90
					// top to bottom. With IsInvertedY the sign flips, so DiagonalDown's 45 becomes
					// -45.
					float angle;

					switch (fillStyle.Gradient)
					{
						case GradientType.DiagonalDown: 
							angle = 45;  
							break;
						case GradientType.DiagonalUp: 
							angle = -45; 
							break;
						case GradientType.Horizontal: 
							angle = 0; 
							break;
						case GradientType.Vertical: 
							angle = 90; 
							break;
						default:
							throw new InvalidOperationException("unknown GradientType");
					}

					if (fillStyle.IsInvertedY)
						angle = -angle;

					var brush = new LinearGradientBrush(size, fillStyle.GraphicsColor1, fillStyle.GraphicsColor2, angle);
					// A non-invertible caller transform is skipped here rather than applied.
					if (brushTransform.IsInvertible)
						brush.MultiplyTransform(brushTransform, MatrixOrder.Append);

					return brush;
				}
				else if (fillStyle.Gradient == GradientType.FromCenter || fillStyle.Gradient == GradientType.FromCorner)
				{
					// find center-point & radius of the ellipse-path
					var pcenter = new PointF(size.X + size.Width / 2, size.Y + size.Height / 2);
					// The radius is half the diagonal, so the ellipse is a circle through the
					// bounds' corners: bounds 60 by 80 give diagonal 100 and radius 50.
					var rUnitsFromceter = (float)Math.Sqrt(size.Width * size.Width + size.Height * size.Height) / 2;
					if (rUnitsFromceter <= 0)
						rUnitsFromceter = 1;

					// create PathGradientBrush with Matrix
					var gpath = new GraphicsPath();
					gpath.AddEllipse(pcenter.X - rUnitsFromceter, pcenter.Y - rUnitsFromceter,
						2 * rUnitsFromceter, 2 * rUnitsFromceter);
					try
					{
						var brush = new PathGradientBrush(gpath);
						brush.CenterPoint = pcenter;
						brush.CenterColor = fillStyle.GraphicsColor1;
						brush.SurroundColors = new Color[] { fillStyle.GraphicsColor2 };
						brush.MultiplyTransform(brushTransform, MatrixOrder.Append);
						return brush;
					}
					catch
					{
						// PathGradientBrush can fail inside GDI+; no brush is drawn then
						return null;
					}
				}
			}
			else if (fillStyle.GraphicsBackdropStyle == BackdropStyle.Picture)
			{
				var brush = new TextureBrush(fillStyle.GraphicsPicture);
				// Stretched scales the picture to the bounds: a 50 by 50 picture in 200 by 100
				// bounds gets scale factors 4 and 2. Clamp shows one copy without repeating.
				switch (fillStyle.PictureAlignment)
				{
					case PicturePutStyle.Stretched:
						brush.WrapMode = WrapMode.Clamp;
						var matPattern = new Matrix(size.Width / fillStyle.GraphicsPicture.Width, 0, 0,
							size.Height / fillStyle.GraphicsPicture.Height, 0, 0);
						brush.MultiplyTransform(matPattern, MatrixOrder.Append);
						break;

					case PicturePutStyle.Tiled:
						brush.WrapMode = WrapMode.Tile;
						break;

					default:
						brush.WrapMode = WrapMode.Clamp;
						break;
				}

				if (fillStyle.IsInvertedY)
				{

					// Mirrors vertically about the bounds' middle: y maps to 2*Y+Height-y, so with
					// Y 10 and Height 20 the values 10 and 30 swap.
					var matInvertY = new Matrix(1, 0, 0, -1, 0, 2 * size.Y + size.Height);
					brush.MultiplyTransform(matInvertY, MatrixOrder.Append);
					brush.TranslateTransform(size.Location.X, -size.Location.Y, MatrixOrder.Append);
				}
				else
				{
					// Appending keeps the order: scaling in image space first, then moving the
					// image origin to the bounds' corner, then the caller's transform.
					brush.TranslateTransform(size.Location.X, size.Location.Y, MatrixOrder.Append);
				}

				if (brushTransform.IsInvertible)
				{
					brush.MultiplyTransform(brushTransform, MatrixOrder.Append);
				}

				return brush;
			}
			// Reached by unknown backdrop styles and by gradient types other than the six handled
			// above.
			throw new NotImplementedException("PrepareBrush: this backdrop style is not supported!");
		}

		#endregion

		/// <summary>
		/// Reduces the full layout to two rectangles: the box around the layout's points and its
		/// Bounds.
		/// </summary>
		public virtual TextMeasure MeasureText(string text, PointF anchorPoint, ChartTextStyle textStyle)
		{
			var res = MeasureTextEx(text, anchorPoint, textStyle);
			return new TextMeasure(GraphicsMath.BoundingBox(res.Points), res.Bounds);
		}
	}
}

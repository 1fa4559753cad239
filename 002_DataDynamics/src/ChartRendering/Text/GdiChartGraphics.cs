/*
 * Draws chart shapes and text onto a GDI+ Graphics. While a registered-draw session is open, it
 * also adds each drawn shape or text rectangle to a Region. RegisteredDrawStart opens the session
 * with an empty region, the drawing methods union into it, and RegisteredDrawEnd returns a copy
 * with its bounds and closes the session. Antialiasing settings are kept on a stack, so nested
 * PushAAMode/PopAAMode calls restore the previous smoothing and text hints.
 */
namespace ChartRendering.Text
{
	using DataDynamics.ActiveReports.Chart.Graphics;

	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Text;

	internal sealed partial class GdiChartGraphics : ChartGraphics
	{
		private Graphics graphics;
		private AntiAliasMode currentAAMode;
		/// <summary>
		/// Holds the modes saved by PushAAMode; each PopAAMode needs an earlier push, because Pop
		/// on an empty Stack throws InvalidOperationException.
		/// </summary>
		private Stack aaModeStack = new Stack();

		/// <summary>
		/// Non-null only between RegisteredDrawStart and RegisteredDrawEnd; drawing outside that
		/// span is not tracked.
		/// </summary>
		private Region registeredRegion = null;

		public GdiChartGraphics(Graphics g)
		{
			graphics = g;

			// Assigning through the property rather than the field also applies the no-antialias
			// settings to the Graphics.
			AAMode = AntiAliasMode.None;
		}

		internal override void SetClip(RectangleF rect)
		{
			// An empty rectangle removes clipping entirely instead of clipping to nothing.
			if (rect.Equals(RectangleF.Empty))
			{
				graphics.ResetClip();
				return;
			}

			graphics.SetClip(rect);
		}

		public override void DrawPolygon(Pen pen, PointF[] polygon)
		{
			graphics.DrawPolygon(pen, polygon);
			if (registeredRegion != null)
			{
				// The region gains the polygon's interior, not the pen's stroke width, for outline
				// and fill alike.
				var path = new GraphicsPath();
				using (path)
				{
					path.AddPolygon(polygon);
					registeredRegion.Union(path);
				}
			}
		}

		public override void FillPolygon(Brush brush, PointF[] polygon)
		{
			graphics.FillPolygon(brush, polygon);
			if (registeredRegion != null)
			{
				var path = new GraphicsPath();
				using (path)
				{
					path.AddPolygon(polygon);
					registeredRegion.Union(path);
				}
			}
		}

		public override void DrawPath(Pen pen, GraphicsPath path)
		{
			graphics.DrawPath(pen, path);
			if (registeredRegion != null)
				registeredRegion.Union(path);
		}

		public override void FillPath(Brush brush, GraphicsPath path)
		{
			graphics.FillPath(brush, path);
			if (registeredRegion != null)
				registeredRegion.Union(path);
		}

		public override void PushAAMode(AntiAliasMode mode)
		{
			aaModeStack.Push(AAMode);
			AAMode = mode;
		}

		public override void PopAAMode()
		{
			AAMode = (AntiAliasMode)aaModeStack.Pop();
		}

		private AntiAliasMode AAMode
		{
			get { return currentAAMode; }
			set
			{
				currentAAMode = value;
				// Each mode sets both shape smoothing and the text hint, so going from Both to
				// Graphics also turns ClearType text off.
				switch (value)
				{
					case AntiAliasMode.None:
						graphics.SmoothingMode = SmoothingMode.None;
						graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
						break;
					case AntiAliasMode.Graphics:
						graphics.SmoothingMode = SmoothingMode.AntiAlias;
						graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
						break;
					case AntiAliasMode.Text:
						graphics.SmoothingMode = SmoothingMode.None;
						graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
						break;
					case AntiAliasMode.Both:
						graphics.SmoothingMode = SmoothingMode.AntiAlias;
						graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
						break;
				}
			}
		}

		public override TextLayout MeasureTextEx(string text, PointF anchorPoint, ChartTextStyle textStyle)
		{
			return TextLayouts.CreateTextLayout(text, anchorPoint, textStyle, graphics);
		}

		public override void DrawText(string text, ChartTextStyle style, PointF anchorPoint)
		{
			if (text == null || text.Length == 0)
				return;

			// Saved so it can be restored at the end; the rotation matrix replaces the current
			// transform rather than being multiplied onto it.
			var gm = graphics.Transform;
			if (style.Rotation != 0)
			{
				var gmTmp = new Matrix();
				gmTmp.RotateAt(style.Rotation, anchorPoint);
				graphics.Transform = gmTmp;
			}

			// correct the position/size 
			var rect = TextLayouts.MeasureTextBounds(text, anchorPoint, style, graphics);

			// draw a text
			using (Brush brText = new SolidBrush(style.Color))
			{
				var sf = TextLayouts.CreateStringFormat(style);
				graphics.DrawString(text, style.Font, brText, rect, sf);
			}

			// update current bounds
			if (registeredRegion != null)
			{
				var path = new GraphicsPath();
				path.AddRectangle(rect);
				path.Transform(graphics.Transform); // path is already rotated, so transform boundaries
				registeredRegion.Union(path);
			}

			graphics.Transform = gm;
		}

		internal override void RegisteredDrawStart()
		{
			registeredRegion = new Region();
			registeredRegion.MakeEmpty();
		}

		internal override void RegisteredDrawEnd(out Region region, out RectangleF bounds)
		{
			region = null;
			bounds = RectangleF.Empty;
			if (registeredRegion != null)
			{
				// A clone is handed out because the session's region is disposed next; the caller
				// owns the clone, and bounds are measured against this Graphics.
				region = registeredRegion.Clone();
				bounds = registeredRegion.GetBounds(graphics);
				registeredRegion.Dispose();
				registeredRegion = null;
			}
		}
	}
}

using System;
using System.Drawing;

namespace DataDynamics.ActiveReports.Chart.Graphics
{
	/// <summary>Point of a text's bounds that sits on its anchor point.</summary>
	internal enum TextAnchor { TopLeft, TopMiddle, TopRight, MiddleLeft, Center, MiddleRight, BottomLeft, BottomMiddle, BottomRight }

	/// <summary>Horizontal alignment of text lines.</summary>
	internal enum TextAlign { Left, Center, Right }

	/// <summary>How a text is drawn: font, colour, rotation, anchor, alignment and layout size.</summary>
	internal sealed class ChartTextStyle
	{
		/// <summary>Layout width (0: unlimited).</summary>
		public int LayoutWidth;
		/// <summary>Maximum height (0: unlimited).</summary>
		public int MaxHeight;
		public Font Font = new Font(FontFamily.GenericSansSerif, 8);
		/// <summary>Vertical text.</summary>
		public bool Vertical;
		public TextAnchor anchor = TextAnchor.TopLeft;
		public TextAlign Alignment = TextAlign.Left;
		public Color Color = Color.Black;
		/// <summary>Rotation in degrees about the anchor.</summary>
		public float Rotation;

		public TextAnchor Anchor
		{
			get { return anchor; }
			set { anchor = value; }
		}

		public ChartTextStyle Clone()
		{
			return (ChartTextStyle)MemberwiseClone();
		}
	}

	/// <summary>Size of a measured text: the box around the rotated text, and the unrotated box.</summary>
	internal sealed class TextMeasure
	{
		public readonly RectangleF RotatedBounds;
		public readonly RectangleF Bounds;

		public TextMeasure(RectangleF rotatedBounds, RectangleF bounds)
		{
			RotatedBounds = rotatedBounds;
			Bounds = bounds;
		}
	}

	internal sealed class GraphicsMath
	{
		private GraphicsMath()
		{
		}

		/// <summary>The smallest rectangle holding all the points.</summary>
		public static RectangleF BoundingBox(PointF[] points)
		{
			if (points == null || points.Length == 0)
				return RectangleF.Empty;
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			foreach (PointF p in points)
			{
				minX = Math.Min(minX, p.X);
				minY = Math.Min(minY, p.Y);
				maxX = Math.Max(maxX, p.X);
				maxY = Math.Max(maxY, p.Y);
			}
			return RectangleF.FromLTRB(minX, minY, maxX, maxY);
		}
	}

	internal sealed class ColorMath
	{
		private ColorMath()
		{
		}

		/// <summary>The mean of the colours, channel by channel.</summary>
		public static Color Average(Color[] colors)
		{
			int a = 0, r = 0, g = 0, b = 0;
			foreach (Color c in colors)
			{
				a += c.A;
				r += c.R;
				g += c.G;
				b += c.B;
			}
			int n = Math.Max(1, colors.Length);
			return Color.FromArgb(a / n, r / n, g / n, b / n);
		}
	}
}

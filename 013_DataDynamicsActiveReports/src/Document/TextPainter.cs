using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// The graphics a page is drawn on; ViewerRtpZoom is the device resolution in dots per inch.
	/// </summary>
	public class RenderSurface
	{
		internal Graphics m_pGraphics;
		internal float ViewerRtpZoom;

		public RenderSurface(Graphics graphics)
		{
			m_pGraphics = graphics;
			ViewerRtpZoom = graphics.DpiX;
		}
	}

	/// <summary>
	/// Lays out and draws the text of a text canvas item in a box given in inches: runs of the text
	/// with their own font and colors, alignment, word wrap, right to left, vertical and rotated text.
	/// </summary>
	internal class TextPainter
	{
		private class Run
		{
			internal int start, end;
			internal Font font;
			internal Color fore, back;
		}

		private ArrayList runs = new ArrayList();

		public string Text = string.Empty;
		public bool isPrinting;
		public float angle;
		public bool wordWrap = true;
		public TextAlignment align = TextAlignment.Left;
		public VerticalTextAlignment valign = VerticalTextAlignment.Top;
		public bool rtl;
		public bool vertical;
		public bool EnableVerticalFlow;
		public bool search;
		public float lineSpacing;
		public bool measureOnly;
		/// <summary>Size in inches found by the last Measure.</summary>
		public SizeF textSize;

		public void appendText(int start, int end, Font font, Color fore)
		{
			appendText(start, end, font, fore, Color.Empty);
		}

		public void appendText(int start, int end, Font font, Color fore, Color back)
		{
			Run run = new Run();
			run.start = Math.Max(0, start);
			run.end = Math.Min(end, Text == null ? 0 : Text.Length);
			run.font = font;
			run.fore = fore;
			run.back = back;
			if (run.end > run.start)
				runs.Add(run);
		}

		public void Reset()
		{
			runs.Clear();
			Text = string.Empty;
			search = false;
			measureOnly = false;
			textSize = SizeF.Empty;
		}

		private Font BaseFont
		{
			get { return runs.Count > 0 ? ((Run)runs[0]).font : SystemFonts.DefaultFont; }
		}

		private float Scale(Graphics g, bool x)
		{
			return isPrinting ? 100f : (x ? g.DpiX : g.DpiY);
		}

		private StringFormat CreateFormat()
		{
			StringFormat format = new StringFormat(StringFormat.GenericTypographic);
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			if (!wordWrap)
				format.FormatFlags |= StringFormatFlags.NoWrap;
			if (rtl)
				format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			if (vertical)
				format.FormatFlags |= StringFormatFlags.DirectionVertical;
			format.Alignment = align == TextAlignment.Center ? StringAlignment.Center : align == TextAlignment.Right ? StringAlignment.Far : StringAlignment.Near;
			format.LineAlignment = valign == VerticalTextAlignment.Middle ? StringAlignment.Center : valign == VerticalTextAlignment.Bottom ? StringAlignment.Far : StringAlignment.Near;
			format.Trimming = StringTrimming.None;
			return format;
		}

		/// <summary>
		/// Measures the text laid out in the given width (inches) and returns its size in inches.
		/// </summary>
		public SizeF Measure(RenderSurface surface, float width)
		{
			Graphics g = surface.m_pGraphics;
			using (StringFormat format = CreateFormat())
			{
				SizeF size = g.MeasureString(Text, BaseFont, new SizeF(width * Scale(g, true), float.MaxValue), format);
				textSize = new SizeF(size.Width / Scale(g, true), size.Height / Scale(g, false));
			}
			return textSize;
		}

		/// <summary>
		/// Returns the text broken into the lines it takes in the width of the last Measure.
		/// </summary>
		public string[] GetLines()
		{
			if (Text == null || Text.Length == 0)
				return null;
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			using (StringFormat format = CreateFormat())
			{
				float width = textSize.Width * g.DpiX + 1;
				ArrayList lines = new ArrayList();
				foreach (string paragraph in Text.Replace("\r\n", "\n").Split('\n'))
				{
					string rest = paragraph;
					while (rest.Length > 0)
					{
						int chars, linesFilled;
						g.MeasureString(rest, BaseFont, new SizeF(width, BaseFont.GetHeight(g) * 1.5f), format, out chars, out linesFilled);
						if (chars <= 0 || !wordWrap)
							chars = rest.Length;
						lines.Add(rest.Substring(0, chars).TrimEnd());
						rest = rest.Substring(chars).TrimStart();
					}
				}
				return (string[])lines.ToArray(typeof(string));
			}
		}

		/// <summary>
		/// Draws the text in the box given in page inches.
		/// </summary>
		public void Render(RenderSurface surface, RectangleF bounds)
		{
			if (measureOnly || Text == null || Text.Length == 0 || runs.Count == 0)
				return;
			Graphics g = surface.m_pGraphics;
			RectangleF rc = new RectangleF(bounds.X * Scale(g, true), bounds.Y * Scale(g, false), bounds.Width * Scale(g, true), bounds.Height * Scale(g, false));
			GraphicsState saved = g.Save();
			try
			{
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				if (angle != 0f)
				{
					// Rotated text turns about the center of its box.
					PointF center = new PointF(rc.X + rc.Width / 2f, rc.Y + rc.Height / 2f);
					g.TranslateTransform(center.X, center.Y);
					g.RotateTransform(-angle);
					rc.Offset(-center.X, -center.Y);
				}
				using (StringFormat format = CreateFormat())
				{
					// A line a little taller than its box still draws, as PDF and print draw it
					// (with LineLimit GDI+ drops it).
					format.FormatFlags &= ~StringFormatFlags.LineLimit;
					Font font = BaseFont;
					if (runs.Count == 1 && ((Run)runs[0]).start == 0 && ((Run)runs[0]).end == Text.Length)
					{
						Run run = (Run)runs[0];
						if (!run.back.IsEmpty && run.back.A != 0)
						{
							using (Brush back = new SolidBrush(run.back))
								g.FillRectangle(back, rc);
						}
						using (Brush brush = new SolidBrush(run.fore))
							g.DrawString(Text, font, brush, rc, format);
						return;
					}
					// Several runs: each run is drawn clipped to the region its characters take.
					Region clip = g.Clip;
					foreach (Run run in runs)
					{
						format.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(run.start, run.end - run.start) });
						Region[] regions = g.MeasureCharacterRanges(Text, font, rc, format);
						if (regions.Length == 0)
							continue;
						if (!run.back.IsEmpty && run.back.A != 0)
						{
							using (Brush back = new SolidBrush(run.back))
								g.FillRegion(back, regions[0]);
						}
						g.SetClip(regions[0], CombineMode.Intersect);
						using (Brush brush = new SolidBrush(run.fore))
							g.DrawString(Text, font, brush, rc, format);
						g.Clip = clip.Clone();
					}
				}
			}
			finally
			{
				g.Restore(saved);
			}
		}
	}
}

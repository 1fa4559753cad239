/*
 * Emits PDF operators for a single stroked line and for drawing an image XObject into a rectangle.
 * Before drawing, StrokedLine sets pen colour, dash and width against the values cached on the
 * shared GraphicsContext, as the stroked shapes do. ImageDraw draws by a resource name built from
 * ResourceIndex and persists only its rectangle and ImageIndex. Both classes persist a type tag
 * followed by their fields.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;

namespace DataDynamics.JaldaFen.PdfEngine
{
	#region StrokedLine

	internal class StrokedLine : PdfOperator
	{
		private float mX1, mY1, mX2, mY2;
		private float mThickness;
		private Color mColor;
		private DashStyle mStyle;

		public StrokedLine(Color color, float x1, float y1, float x2, float y2, DashStyle style, float thickness) : base(PdfElementKind.Graphic)
		{
			mX1 = x1;
			mY1 = y1;
			mX2 = x2;
			mY2 = y2;
			mThickness = thickness;
			mColor = color;
			mStyle = style;
		}

		internal StrokedLine() : base(PdfElementKind.Graphic)
		{
		}

		public override string Render(GraphicsContext context)
		{
			StringBuilder sb = new StringBuilder();
			
			if (mColor != context.currentPenColor)
			{
				sb.Append(PdfColorFormatter.GetStrokingColorDev(mColor));
				context.currentPenColor = mColor;
			}

			// Follows the same rule as StrokedRectangle.BuildStyleOperators: a non-solid dash, or
			// any change in dash or width, rewrites both and updates the cache.
			if (mStyle != context.currentDash || mThickness != context.currentLineWidth || mStyle != DashStyle.Solid)
			{
				sb.Append(PdfColorFormatter.GetDashString(mStyle, mThickness));
				sb.Append(" ");
				context.currentDash = mStyle;
				context.currentLineWidth = mThickness;
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####} w\r\n", mThickness*72);
			}
			else if (mThickness != context.currentLineWidth)
			{
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####} w\r\n", mThickness*72);
				context.currentLineWidth = mThickness;
			}

			float x1 = mX1*72;
			// Both endpoints are scaled to points and flipped: pageHeight 11 and mY1 2 give y1 = 9
			// * 72 = 648.
			float y1 = (context.pageHeight - mY1)*72;
			
			float x2 = mX2*72;
			float y2 = (context.pageHeight - mY2)*72;

			sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} m ", x1, y1);
			// S strokes the open segment without closing it.
			sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} l S ", x2, y2);

			return sb.ToString();
		}

		public static StrokedLine Deserialize(BinaryReader reader)
		{
			StrokedLine s = new StrokedLine();
			s.Read(reader);
			return s;
		}

		internal override void Write(BinaryWriter writer)
		{
			// Thickness comes before colour here, unlike in StrokedRectangle, and Read must follow
			// this exact order.
			writer.Write((short)6);
			writer.Write(mX1);
			writer.Write(mY1);
			writer.Write(mX2);
			writer.Write(mY2);
			writer.Write(mThickness);
			writer.Write(mColor.ToArgb());
			writer.Write((int)mStyle);
		}

		internal override void Read(BinaryReader reader)
		{
			mX1 = reader.ReadSingle();
			mY1 = reader.ReadSingle();
			mX2 = reader.ReadSingle();
			mY2 = reader.ReadSingle();
			mThickness = reader.ReadSingle();
			mColor = Color.FromArgb(reader.ReadInt32());
			mStyle = (DashStyle)reader.ReadInt32();
		}
	}

	#endregion

	#region ImageDraw

	internal class ImageDraw : PdfOperator
	{
		private RectangleF mRect;
		private int mImagePos;

		public ImageDraw (int imageIndex, RectangleF rectangle) : base(PdfElementKind.Image)
		{
			// A zero or negative size is rejected before any field is set.
			if (rectangle.Width <= 0) throw new ArgumentOutOfRangeException("rectangle.Width", rectangle.Width, "value must be greater than zero");
			if (rectangle.Height <= 0) throw new ArgumentOutOfRangeException("rectangle.Height", rectangle.Height, "value must be greater than zero");

			mImagePos = imageIndex;
			mRect = rectangle;
		}

		internal ImageDraw() : base(PdfElementKind.Image)
		{
		}

		/// <summary>
		/// Picture, ResourceIndex, SecondaryIndex and IsInline are not persisted, so after
		/// Deserialize they hold these defaults.
		/// </summary>
		public Image Picture = null;
		public int ResourceIndex = -1;
		public int SecondaryIndex = -1;
		public bool IsInline = false;
		public string ResourceName
		{
			get
			{
				// With the default ResourceIndex of -1, the name is /im-1 until an index is
				// assigned.
				return string.Format("/im{0}", ResourceIndex);
			}
		}

		public override string Render(GraphicsContext context)
		{
			float x = mRect.Left*72;
			// Uses the rectangle's bottom because cm places the image's unit square by its
			// lower-left corner: pageHeight 11 and Bottom 3 give y = 8 * 72 = 576.
			float y = (context.pageHeight - mRect.Bottom)*72;
			float width = mRect.Width*72;
			float height = mRect.Height*72;

			// q and Q save and restore the graphics state, so the scaling cm does not affect later
			// operators; Do paints the named image into the scaled unit square.
			return string.Format(CultureInfo.InvariantCulture, "q {0:0.##} 0 0 {1:0.##} {2:0.##} {3:0.##} cm {4} Do Q\r\n", width, height, x, y, ResourceName);
		}

		public int ImageIndex
		{
			get
			{
				return mImagePos;
			}
		}

		public static ImageDraw Deserialize(BinaryReader reader)
		{
			ImageDraw s = new ImageDraw();
			s.Read(reader);
			return s;
		}

		internal override void Write(BinaryWriter writer)
		{
			writer.Write((short)5);
			writer.Write(mRect.X);
			writer.Write(mRect.Y);
			writer.Write(mRect.Width);
			writer.Write(mRect.Height);
			writer.Write(mImagePos);
		}

		internal override void Read(BinaryReader reader)
		{
			mRect = RectangleF.Empty;
			mRect.X = reader.ReadSingle();
			mRect.Y = reader.ReadSingle();
			mRect.Width = reader.ReadSingle();
			mRect.Height = reader.ReadSingle();
			mImagePos = reader.ReadInt32();
		}
	}

	#endregion
}

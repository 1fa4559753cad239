/*
 * Keeps a rounded rectangle in inches along with the width and height of the ellipse that forms
 * each corner, reads and writes the six values in the record layout chosen by file version, and
 * draws it with the render context's current brush and pen. Rendering scales all six values to
 * device units and clamps the corner size to the rectangle. It draws a plain rectangle when a
 * corner dimension is zero; otherwise it builds a closed path of four arcs.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// <see cref="RoundRect"/> contains information needed to draw a 
	/// rounded rectangle with a border on a <see cref="Page"/>.
	/// </summary>
	public class RoundRect : CanvasItem
	{
		private RoundRect():base(CanvasType.RoundRect)
		{}

		/// <summary>
		/// edgeWidth and edgeHeight are the full size of each corner ellipse, not a radius.
		/// </summary>
		internal RoundRect(float left, float top, float width, float height, float edgeWidth, float edgeHeight):base(CanvasType.RoundRect)
		{
			this.m_left = left;
			this.m_top = top;
			this.m_width = width;
			this.m_height = height;
			this.m_edgeWidth = edgeWidth;
			this.m_edgeHeight = edgeHeight;
		}

		/// <summary>
		/// Create a copy of this <see cref="CanvasItem"/>
		/// </summary>
		public override CanvasItem Clone()
		{
			return new RoundRect(this.m_left,this.m_top,this.m_width,this.m_height,this.m_edgeWidth,this.m_edgeHeight);
		}

		/// <summary>
		/// Returns a string that represents the current object
		/// </summary>
		public override string ToString()
		{
			return String.Format("RoundRect Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000} R1: {4:0.0000} R2: {5:0.0000}",m_left,m_top,m_width,m_height,m_edgeWidth,m_edgeHeight);
		}

		/// <summary>
		/// Read a <see cref="RoundRect"/> object from a <see cref="BinaryReader"/>
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public static RoundRect CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			RoundRect r = new RoundRect();
			r.Read(reader, fileVersion);
			return r;
		}

		internal override void Read(BinaryReader reader, Int16 fileVersion)
		{
			// The old layout holds a discarded Int16 and six Int32 twip values, with the corner
			// size last; the newer layout holds six singles in the same order.
			if (fileVersion < (Int16)3)
			{
				reader.ReadInt16();
				this.m_left = (float) UnitConverter.TwipsToInchesX(reader.ReadInt32());
				this.m_top = (float) UnitConverter.TwipsToInchesY(reader.ReadInt32());
				this.m_width = (float) UnitConverter.TwipsToInchesX(reader.ReadInt32());
				this.m_height = (float) UnitConverter.TwipsToInchesY(reader.ReadInt32());
				this.m_edgeWidth =  (float) UnitConverter.TwipsToInchesX(reader.ReadInt32());
				this.m_edgeHeight =  (float) UnitConverter.TwipsToInchesY(reader.ReadInt32());
			}
			else
			{
				this.m_left = reader.ReadSingle();
				this.m_top = reader.ReadSingle();
				this.m_width = reader.ReadSingle();
				this.m_height = reader.ReadSingle();
				this.m_edgeWidth =  reader.ReadSingle();
				this.m_edgeHeight =  reader.ReadSingle();
			}
		}

		internal override void Write(BinaryWriter writer, Int16 fileVersion)
		{
			base.Write (writer, fileVersion);

			// Must emit the same six values, in the order Read expects, after the base part of the
			// record.
			if( fileVersion < (Int16)3 )
			{
				short reserved = 0;
				writer.Write(reserved);
				writer.Write(UnitConverter.ToTwipsX(this.m_left));
				writer.Write(UnitConverter.ToTwipsY(this.m_top));
				writer.Write(UnitConverter.ToTwipsX(this.m_width));
				writer.Write(UnitConverter.ToTwipsY(this.m_height));
				writer.Write(UnitConverter.ToTwipsX(this.m_edgeWidth));
				writer.Write(UnitConverter.ToTwipsY(this.m_edgeHeight));
			}
			else
			{
				writer.Write(this.m_left);
				writer.Write(this.m_top);
				writer.Write(this.m_width);
				writer.Write(this.m_height);
				writer.Write(this.m_edgeWidth);
				writer.Write(this.m_edgeHeight);
			}
		}

		internal override void Render(RenderContext context)
		{
			try
			{
				// Corner sizes get the same scale as the width and height: 100 per inch when
				// printing, device DPI on screen, and no origin offset.
				float edgeWidth = 0, edgeHeight = 0;
				if (context.Printing)
				{
					drawBounds.X = 100F * (context.origin.X+this.m_left);
					drawBounds.Y = 100F * (context.origin.Y+this.m_top);
					drawBounds.Width = 100F*(this.m_width);
					drawBounds.Height = 100F*(this.m_height);
					edgeWidth = 100F*(this.m_edgeWidth);
					edgeHeight = 100F*(this.m_edgeHeight);
				}
				else
				{
					drawBounds.X = context.Graphics.DpiX*(context.origin.X+this.m_left);
					drawBounds.Y = context.Graphics.DpiY*(context.origin.Y+this.m_top);
					drawBounds.Width = context.Graphics.DpiX*(this.m_width);
					drawBounds.Height = 	context.Graphics.DpiY*(this.m_height);
					edgeWidth = context.Graphics.DpiX*(this.m_edgeWidth);
					edgeHeight = context.Graphics.DpiY*(this.m_edgeHeight);
				}

				// A corner ellipse wider or taller than the rectangle is clamped to it. For
				// example, when printing, a width of 1 inch and an edge width of 1.5 inch become
				// 100 and 100, so the arcs at each end meet with no straight edge between them.
				if (drawBounds.Width < edgeWidth)
					edgeWidth = drawBounds.Width;

				if (drawBounds.Height < edgeHeight)
					edgeHeight = drawBounds.Height;

				// With either corner dimension zero there is no rounding, so a plain rectangle is
				// filled and outlined instead.
				bool m_bReduced = ((edgeWidth == 0) || (edgeHeight == 0));

				if (m_bReduced)
				{
					if (!context.BackStyleTransparent)
					{
						context.Graphics.FillRectangle(context.Brush, drawBounds.X,drawBounds.Y,drawBounds.Width,drawBounds.Height);
					}
					if (!context.PenStyleTransparent)
					{
						// Inset keeps the border inside the bounds; the alignment is set back to
						// Center because the pen belongs to the context and is reused by later
						// items.
						context.Pen.Alignment = PenAlignment.Inset;
						context.Graphics.DrawRectangle(context.Pen, drawBounds.X,drawBounds.Y,drawBounds.Width,drawBounds.Height);
						context.Pen.Alignment = PenAlignment.Center;
					}
				}
				else
				{
					//draw rounded rectangle path
					GraphicsPath path = new GraphicsPath();

					path.StartFigure();
					// Arcs run clockwise from the top-right corner, each sweeping 90 degrees from
					// where the previous one ended (270, 360, 90, 180). GDI+ joins consecutive
					// arcs with straight segments, which form the right, bottom and left sides.
					path.AddArc(drawBounds.Right-edgeWidth, drawBounds.Top, edgeWidth, edgeHeight, 270, 90); //top right
					path.AddArc(drawBounds.Right-edgeWidth, drawBounds.Bottom-edgeHeight, edgeWidth, edgeHeight, 360, 90); //bottom right
					path.AddArc(drawBounds.Left, drawBounds.Bottom-edgeHeight, edgeWidth, edgeHeight, 90, 90); //bottom left
					path.AddArc(drawBounds.Left, drawBounds.Top, edgeWidth, edgeHeight, 180, 90); //top left
					// Closing the figure adds the top side, from the end of the top-left arc back
					// to the start of the top-right arc.
					path.CloseFigure();

					if (!context.BackStyleTransparent)
					{
						context.Graphics.FillPath(context.Brush, path);
					}
					if (!context.PenStyleTransparent)
					{
						context.Pen.Alignment = PenAlignment.Inset;
						context.Graphics.DrawPath(context.Pen, path);
						context.Pen.Alignment = PenAlignment.Center;
					}
					// The path is created on each render and released here once the fill and the
					// outline have used it.
					path.Dispose();
				}
			}
			catch(OverflowException)
			{
			}
		}

		/// <summary>
		/// Returns a <see cref="RectangleF"/> that represents the 
		/// bounding box of the current roundrect item.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public RectangleF Bounds
		{
			get
			{
				return RectangleF.FromLTRB(this.m_left,this.m_top,this.m_left+this.m_width,this.m_top+this.m_height);
			}
		}

		/// <summary>
		/// Returns the width (in inches) of the ellipse used to round the corners of the rectangle.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public float R1
		{
			get
			{
				// Corner ellipse width in inches as stored, before any clamping done while
				// rendering.
				return this.m_edgeWidth;
			}
		}

		/// <summary>
		/// Returns the height (in inches) of the ellipse used to round the corners of the rectangle.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public float R2
		{
			get
			{
				return this.m_edgeHeight;
			}
		}

		private float m_left;
		private float m_top;
		private float m_width;
		private float m_height;
		private float m_edgeWidth;
		private float m_edgeHeight;
	}
}

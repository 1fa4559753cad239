/*
 * Draws a rectangle that is filled with the current brush unless the back style is transparent and
 * outlined with the current pen unless the pen style is transparent. Position and size are in
 * inches relative to the render origin, scaled by 100 when printing and by DPI on screen.
 * CreateRead and Read accept two layouts: four converted integers behind a skipped Int16 before
 * version 3, and four floats afterwards. Write emits the same layouts after the type tag.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Document
{
	//////////////////////////////////////////////////////////
	//	Rect object
	//--------------------------------------------------------------
	public class Rect : CanvasItem
	{
		// upper-left point of rectangle
		private float left;
		private float top;

		//width and height of rect
		private float width;
		private float height;

		//--------------------------------------------------------------
		private Rect() : base(CanvasType.Rect)
		{
		}

		//--------------------------------------------------------------
		internal Rect(float left, float top, float width, float height): base(CanvasType.Rect)
		{
			this.left = left;
			this.top = top;
			this.width = width;
			this.height = height;
		}

		//--------------------------------------------------------------
		public override CanvasItem Clone()
		{
			// The clone copies geometry only.
			return new Rect(left, top, width, height);
		}

		//--------------------------------------------------------------
		public override string ToString()
		{
			string s = "Rect Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000}";
			return string.Format(s, left, top, width, height);
		}

		//--------------------------------------------------------------
		public static Rect CreateRead(BinaryReader reader, short fileVersion)
		{
			Rect r = new Rect();
			r.Read(reader, fileVersion);
			return r;
		}

		//--------------------------------------------------------------
		internal override void Read(BinaryReader reader, short fileVersion)
		{
			// Before version 3 the Int16 is skipped and the four Int32 values pass through dl.
			// From version 3 the floats are used as stored.
			if(fileVersion < 3)
			{
				reader.ReadInt16();
				left = dl.UserToScreenX(reader.ReadInt32());
				top = dl.UserToScreenY(reader.ReadInt32());
				width = dl.UserToScreenX(reader.ReadInt32());
				height = dl.UserToScreenY(reader.ReadInt32());
			}
			else
			{
				left = reader.ReadSingle();
				top = reader.ReadSingle();
				width = reader.ReadSingle();
				height = reader.ReadSingle();
			}
		}
		
		//--------------------------------------------------------------
		internal override void Write(BinaryWriter writer, short fileVersion)
		{
			base.Write(writer, fileVersion);
			
			if(fileVersion < 3)
			{
				short dummy = 0;
				// This zero Int16 keeps older files aligned with the Int16 that Read skips.
				writer.Write(dummy);
				
				writer.Write(dl.ScreenToUserX(left));
				writer.Write(dl.ScreenToUserY(top));
				writer.Write(dl.ScreenToUserX(width));
				writer.Write(dl.ScreenToUserY(height));
			}
			else
			{
				writer.Write(left);
				writer.Write(top);
				writer.Write(width);
				writer.Write(height);
			}
		}

		//--------------------------------------------------------------
		public RectangleF Bounds
		{
			get
			{
				// Width and height are added to left and top without normalization.
				return RectangleF.FromLTRB(left, top, left + width, top + height);
			}
		}

		//--------------------------------------------------------------
		internal override void Render(RenderContext context)
		{
			// left, top, etc, values for the rect
			try
			{
				// For example, left 1, width 2 and origin 0 give X 100 and Width 200 when
				// printing, and X 96 and Width 192 at 96 DPI.
				if(context.Printing)
				{
					rect.X = SCALE * (context.origin.X + left);
					rect.Y = SCALE * (context.origin.Y + top);
					rect.Width = SCALE * width;
					rect.Height = SCALE * height;
				}
				else
				{
					rect.X = context.Graphics.DpiX * (context.origin.X + left);
					rect.Y = context.Graphics.DpiY * (context.origin.Y + top);
					rect.Width = context.Graphics.DpiX * width;
					rect.Height = context.Graphics.DpiY * height;
				}
				// do we fill?
				if(!context.BackStyleTransparent)
				{
					// The fill comes before the outline, so the border is drawn on top of it.
					context.Graphics.FillRectangle(context.Brush, rect);
				}

				if(!context.PenStyleTransparent)
				{
					context.Pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
					// With center alignment the stroke straddles the edge, so half the pen width
					// falls outside the rectangle.
					context.Graphics.DrawRectangle(context.Pen, rect.X, rect.Y, rect.Width, rect.Height);
					context.Pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
				}
			}
			catch(OverflowException)
			{
			}
		}
	}
}

/*
 * Fills a rectangle with the context's current brush, given as left, top, width and height in
 * inches relative to the render origin. Items are built through CreateRead when loading. Read and
 * Write keep two layouts: four integers behind an Int16 placeholder for files older than version
 * 3, and four floats for version 3 and later.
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
	//	FillRect object
	//--------------------------------------------------------------
	public class FillRect : CanvasItem
	{
		// upper-left point of rectangle
		private float left;
		private float top;

		//width and height of rect
		private float width;
		private float height;

		//--------------------------------------------------------------
		private FillRect() : base(CanvasType.FillRect)
		{
		}


		//--------------------------------------------------------------
		internal FillRect(float left, float top, float width, float height): base(CanvasType.FillRect)
		{
			this.left = left;
			this.top = top;
			this.width = width;
			this.height = height;
		}

		//--------------------------------------------------------------
		public override CanvasItem Clone()
		{
			// The copy takes only the geometry. Page and search state start fresh.
			return new FillRect(left, top, width, height);
		}

		//--------------------------------------------------------------
		public override string ToString()
		{
			string s = "FillRect Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000}";
			return string.Format(s, left, top, width, height);
		}

		//--------------------------------------------------------------
		public static FillRect CreateRead(BinaryReader reader, short fileVersion)
		{
			// The private constructor leaves the fields at zero until Read fills them.
			FillRect fr = new FillRect();
			fr.Read(reader, fileVersion);
			
			return fr;
		}

		//--------------------------------------------------------------
		internal override void Read(BinaryReader reader, short fileVersion)
		{
			// Files older than version 3 hold an Int16 that is skipped, then four Int32 values
			// converted through dl. Later files hold four floats as stored.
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
				// This placeholder matches the Int16 that Read skips for the same versions.
				short dummy = 0;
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
				// A negative width or height yields a rectangle with a negative Width or Height
				// rather than a normalized one.
				return System.Drawing.RectangleF.FromLTRB(left, top, left + width, top + height);
			}
		}

		//--------------------------------------------------------------
		internal override void Render(RenderContext context)
		{
			try
			{
				if(context.Printing)
				{
					// For example, origin.X 0.25 and left 1.5 give X 175 when printing and 168 on
					// a 96 DPI screen.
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
				
				// An OverflowException raised while drawing skips the fill instead of failing the
				// whole render.
				context.Graphics.FillRectangle(context.Brush, rect);
			}
			catch(OverflowException)
			{
			}
		}
	}
}

/*
 * Draws a straight line between two points with the context's current pen. The points are in
 * inches relative to the render origin and are scaled to hundredths of an inch when printing, or
 * to pixels by DPI on screen. CreateRead and Read load the points from either of two layouts: four
 * converted integers behind a skipped Int16 before version 3, and four floats from version 3 on.
 * Write mirrors both layouts. Bounds normalizes the points into a rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Document
{
	//	the CanvasItem abstract object has all the generic CanvasItem stuff,
	//	like offsetting coordinates when items are moved or resized, property get/set, render, etc
	//	Then specific items like Text, Rectangles, Points are derived from CanvasItem
	//////////////////////////////////////////////////////////

	//	LineItem object
	//--------------------------------------------------------------
	public class LineItem : CanvasItem
	{
		// point coordinates
		private float fX1;
		private float fY1;
		private float fX2;
		private float fY2;

		//--------------------------------------------------------------
		private LineItem() : base(CanvasType.LineItem)
		{
		}

		//--------------------------------------------------------------
		// constructor
		public LineItem(float x1, float y1, float x2, float y2) : base(CanvasType.LineItem)
		{
			fX1 = x1;
			fY1 = y1;
			fX2 = x2;
			fY2 = y2;
		}

		//--------------------------------------------------------------
		public override CanvasItem Clone()
		{
			// The copy takes only the endpoints. Page and search state are not carried over.
			return new LineItem(fX1, fY1, fX2, fY2);
		}

		//--------------------------------------------------------------
		public override string ToString()
		{
			string s = "LineItem X1: {0:0.0000} Y1: {1:0.0000} X2: {2:0.0000} Y2: {3:0.0000}";
			return string.Format(s, fX1, fY1, fX2, fY2);
		}

		//--------------------------------------------------------------
		public static LineItem CreateRead(BinaryReader reader, short fileVersion)
		{
			LineItem li = new LineItem();
			li.Read(reader, fileVersion);
			
			return li;			
		}

		//--------------------------------------------------------------
		internal override void Read(BinaryReader reader, short fileVersion)
		{
			// Older files store an Int16 that is skipped, then four Int32 values converted through
			// dl. Version 3 and later store floats.
			if(fileVersion < 3)
			{
				reader.ReadInt16();
				fX1 = dl.UserToScreenX(reader.ReadInt32());
				fY1 = dl.UserToScreenY(reader.ReadInt32());
				fX2 = dl.UserToScreenX(reader.ReadInt32());
				fY2 = dl.UserToScreenY(reader.ReadInt32());
			}
			else
			{
				fX1 = reader.ReadSingle();
				fY1 = reader.ReadSingle();
				fX2 = reader.ReadSingle();
				fY2 = reader.ReadSingle();
			}
		}
		
		//--------------------------------------------------------------
		internal override void Write(BinaryWriter writer, short fileVersion)
		{
			//set the type
			base.Write(writer, fileVersion);
			
			if(fileVersion < 3)
			{
				// This placeholder mirrors the Int16 that Read skips for these versions.
				short dummy = 0;
				writer.Write(dummy);
				
				writer.Write(dl.ScreenToUserX(fX1));
				writer.Write(dl.ScreenToUserY(fY1));
				writer.Write(dl.ScreenToUserX(fX2));
				writer.Write(dl.ScreenToUserY(fY2));
			}
			else
			{
				writer.Write(fX1);
				writer.Write(fY1);
				writer.Write(fX2);
				writer.Write(fY2);
			}
		}
		
		//--------------------------------------------------------------
		internal override void Render(RenderContext context)
		{
			// x and y values for line
			try
			{
				if(context.Printing)
				{
					// Here rect.Width and rect.Height carry the second endpoint's device x and y,
					// not a size, and DrawLine takes them as x2 and y2. For example, origin 0, fX2
					// 2 and fY2 1 on a 96 DPI screen give 192 and 96.
					rect.X = SCALE * (context.origin.X + fX1);
					rect.Y = SCALE * (context.origin.Y + fY1);
					rect.Width = SCALE * (context.origin.X + fX2);
					rect.Height = SCALE * (context.origin.Y + fY2);
				}
				else
				{
					rect.X = context.Graphics.DpiX * (context.origin.X + fX1);
					rect.Y = context.Graphics.DpiY * (context.origin.Y + fY1);
					rect.Width = context.Graphics.DpiX * (context.origin.X + fX2);
					rect.Height = context.Graphics.DpiY * (context.origin.Y + fY2);
				}
				
				// draw a line - that simple
				context.Graphics.DrawLine
				  (context.Pen, 
				   rect.X, 
				   rect.Y, 
				   rect.Width, 
				   rect.Height);
			}
			catch(OverflowException)
			{
			}
		}

		//--------------------------------------------------------------
		public float X1
		{
			get { return fX1; }
			set { fX1 = value; }
		}
		
		//--------------------------------------------------------------
		public float Y1
		{
			get { return fY1; }
			set { fY1 = value; }
		}
		//--------------------------------------------------------------
		public float X2
		{
			get { return fX2; }
			set { fX2 = value; }
		}
		
		//--------------------------------------------------------------
		public float Y2
		{
			get { return fY2; }
			set { fY2 = value; }
		}

		//--------------------------------------------------------------
		public RectangleF Bounds
		{
			get
			{
				// The bounds are normalized so that order does not matter: (3,1)-(1,4) gives left
				// 1, top 1, right 3, bottom 4.
				return RectangleF.FromLTRB(Math.Min(fX1, fX2), Math.Min(fY1, fY2), 
					Math.Max(fX1, fX2), Math.Max(fY1, fY2));
			}
		}
	}
}

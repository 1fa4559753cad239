/*
 * Keeps a bordered rectangle's position and size in inches, reads and writes them in the record
 * layout chosen by file version, and draws it with the brush and pen the render context currently
 * holds. Read takes exactly what Write emits after the base part, and CreateRead relies on the
 * private constructor producing a blank item for Read to fill.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// <see cref="Rect"/> contains information needed to draw a 
	/// rectangle with a border on a <see cref="Page"/>.
	/// </summary>
	public class Rect : CanvasItem
	{
		/// <summary>
		/// Position and size in page inches; Render adds the context origin and scales them.
		/// </summary>
		private float m_left, m_top, m_width, m_height;

		private Rect():base(CanvasType.Rect)
		{}
		
		internal Rect(float left,float top, float width, float height):base(CanvasType.Rect)
		{
			this.m_left = left;
			this.m_top = top;
			this.m_width = width;
			this.m_height = height;
		}
		
		/// <summary>
		/// Create a copy of this <see cref="CanvasItem"/>
		/// </summary>
		public override CanvasItem Clone()
		{
			return new Rect(this.m_left,this.m_top,this.m_width,this.m_height);
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return String.Format("Rect Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000}",m_left,m_top,m_width,m_height);
		}

		/// <summary>
		/// Read a <see cref="Rect"/> object from a <see cref="BinaryReader"/>
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public static Rect CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			Rect r = new Rect();
			r.Read(reader, fileVersion);
			return r;
		}

		internal override void Read(BinaryReader reader, Int16 fileVersion)
		{
			// Before version 3, a discarded Int16 and four Int32 twip values are converted to
			// inches; from version 3 on, four singles are read already in inches.
			if (fileVersion < (Int16)3)
			{
				reader.ReadInt16();
				this.m_left = (float)UnitConverter.TwipsToInchesX(reader.ReadInt32());
				this.m_top = (float)UnitConverter.TwipsToInchesY(reader.ReadInt32());
				this.m_width = (float)UnitConverter.TwipsToInchesX(reader.ReadInt32());
				this.m_height = (float)UnitConverter.TwipsToInchesY(reader.ReadInt32());
			}
			else
			{
				this.m_left = reader.ReadSingle();
				this.m_top = reader.ReadSingle();
				this.m_width = reader.ReadSingle();
				this.m_height = reader.ReadSingle();
			}
		}

		internal override void Write(BinaryWriter writer, Int16 fileVersion)
		{
			base.Write (writer, fileVersion);

			// Each branch must stay in step with the matching branch of Read, field for field.
			if (fileVersion < (Int16)3)
			{
				short reserved = 0;
				writer.Write(reserved); // reserved
				writer.Write(UnitConverter.ToTwipsX(this.m_left));
				writer.Write(UnitConverter.ToTwipsY(this.m_top));
				writer.Write(UnitConverter.ToTwipsX(this.m_width));
				writer.Write(UnitConverter.ToTwipsY(this.m_height));
			}
			else
			{
				writer.Write(this.m_left);
				writer.Write(this.m_top);
				writer.Write(this.m_width);
				writer.Write(this.m_height);
			}
		}

		/// <summary>
		/// Returns a <see cref="RectangleF"/> that represents the 
		/// bounding box of the current rect item.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public RectangleF Bounds
		{
			get
			{
				// FromLTRB turns left, top, width and height into edges, e.g. left 1 with width 2
				// gives right 3; the origin is not included.
				return RectangleF.FromLTRB(this.m_left,this.m_top,this.m_left+this.m_width,this.m_top+this.m_height);
			}
		}

		internal override void Render(RenderContext context)
		{
			try
			{
				// When printing, 1 inch maps to 100 units; otherwise it maps to DpiX or DpiY
				// pixels, so left 2 at 96 DPI with a zero origin lands at 192.
				if (context.Printing)
				{
					drawBounds.X = 100F * (context.origin.X+this.m_left);
					drawBounds.Y = 100F * (context.origin.Y+this.m_top);
					drawBounds.Width = 100F*(this.m_width);
					drawBounds.Height = 	100F*(this.m_height);
				}
				else
				{
					drawBounds.X = context.Graphics.DpiX * (context.origin.X+this.m_left);
					drawBounds.Y = context.Graphics.DpiY * (context.origin.Y+this.m_top);
					drawBounds.Width = context.Graphics.DpiX * (this.m_width);
					drawBounds.Height = 	context.Graphics.DpiY * (this.m_height);
				}

				// Fill and outline are independent: each can be suppressed by its own transparency
				// flag, and the outline is drawn after the fill so it lies on top.
				if (!context.BackStyleTransparent)
				{
					context.Graphics.FillRectangle(context.Brush, drawBounds);
				}
				if (!context.PenStyleTransparent)
				{
					context.Pen.Alignment = PenAlignment.Center;
					context.Graphics.DrawRectangle(context.Pen, drawBounds.X, drawBounds.Y, drawBounds.Width, drawBounds.Height);
					context.Pen.Alignment = PenAlignment.Center;
				}
			}
			catch(OverflowException)
			{
			}
		}
	}
}

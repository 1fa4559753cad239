/*
 * Records a clipping rectangle in inches and, when rendered, intersects the Graphics clip with it,
 * so every later item is confined to that area too. Reading an old twip-based record keeps the
 * original integer twips beside the inch values. Writing in the old layout reuses them, so a read
 * followed by a write in that layout reproduces the stored integers instead of passing them
 * through inches.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// <see cref="IntersectClip"/> is used to provide the information need
	/// to constrain the output of any subsequent output to a specfic
	/// rectangular region of the <see cref="Page"/>.
	/// </summary>
	public class IntersectClip : CanvasItem
	{
		private IntersectClip():base(CanvasType.IntersectClip)
		{}

		/// <summary>
		/// Takes a RectangleF whose X, Y, Width and Height are in the same inch units that Render
		/// scales.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public IntersectClip(RectangleF rcClip):base(CanvasType.IntersectClip)
		{
			this.m_left = rcClip.X;
			this.m_top = rcClip.Y;
			this.m_width = rcClip.Width;
			this.m_height = rcClip.Height;
		}

		/// <summary>
		/// Create a copy of this <see cref="CanvasItem"/>
		/// </summary>
		public override CanvasItem Clone()
		{
			return new IntersectClip(this.m_left,this.m_top,this.m_width,this.m_height);
		}

		/// <summary>
		/// Returns a <see cref="RectangleF"/> that represents the 
		/// bounding box of the current object.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public RectangleF Rectangle
		{
			get
			{
				// Rebuilt from the inch fields on each call, so changing the returned struct does
				// not change this item.
				RectangleF	rcClip		= RectangleF.Empty;
				
				rcClip.X		= m_left;
				rcClip.Y		= m_top;
				rcClip.Width	= m_width;
				rcClip.Height	= m_height;

				return	rcClip;
			}
		}

		internal IntersectClip(float left, float top, float width, float height):base(CanvasType.IntersectClip)
		{
			this.m_left = left;
			this.m_top = top;
			this.m_width = width;
			this.m_height = height;
		}

		/// <summary>
		/// Returns a string that represents the current object
		/// </summary>
		public override string ToString()
		{
			return String.Format("IntersectClip Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000}",m_left,m_top,m_width,m_height);
		}

		/// <summary>
		/// Read a <see cref="IntersectClip"/> object from a <see cref="BinaryReader"/>
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public static IntersectClip CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			IntersectClip ic = new IntersectClip();
			ic.Read(reader, fileVersion);
			return ic;
		}

		internal override void Read(BinaryReader reader, Int16 fileVersion)
		{
			// In the old layout the raw twips are kept in the m_twips fields before conversion;
			// the newer float layout leaves those fields at -1.
			if (fileVersion < (Int16)3)
			{
				reader.ReadInt16();
				this.m_twipsLeft = reader.ReadInt32();
				this.m_twipsTop = reader.ReadInt32();
				this.m_twipsWidth = reader.ReadInt32();
				this.m_twipsHeight = reader.ReadInt32();
				this.m_left = (float)UnitConverter.TwipsToInchesX(this.m_twipsLeft);
				this.m_top = (float)UnitConverter.TwipsToInchesY(this.m_twipsTop);
				this.m_width = (float)UnitConverter.TwipsToInchesX(this.m_twipsWidth);
				this.m_height = (float)UnitConverter.TwipsToInchesY(this.m_twipsHeight);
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

			if (fileVersion < (Int16)3)
			{
				short reserved = 0;
				writer.Write(reserved);
				// -1 marks a twip value that was never read, so the inch value is converted
				// instead; values taken from an old record are written back unchanged.
				if (-1 == this.m_twipsLeft)
					writer.Write(UnitConverter.ToTwipsX(this.m_left));
				else
					writer.Write(this.m_twipsLeft);

				if (-1 == this.m_twipsTop)
					writer.Write(UnitConverter.ToTwipsY(this.m_top));
				else
					writer.Write(this.m_twipsTop);

				if (-1 == this.m_twipsWidth)
					writer.Write(UnitConverter.ToTwipsX(this.m_width));
				else
					writer.Write(this.m_twipsWidth);

				// When converted from inches, the height is written 14 twips smaller than the
				// converted value.
				if (-1 == this.m_twipsHeight)
					writer.Write(UnitConverter.ToTwipsY(this.m_height) - 14);
				else
					writer.Write(this.m_twipsHeight);
			}
			else
			{
				writer.Write(this.m_left);
				writer.Write(this.m_top);
				writer.Write(this.m_width);
				writer.Write(this.m_height);
			}
		}

		internal override void Render(RenderContext context)
		{
			try
			{
				// Same unit mapping as the shape items: 100 units per inch when printing, device
				// DPI on screen, with the origin applied to the position only.
				if (context.Printing)
				{
					drawBounds.X = 100F * (context.origin.X + this.m_left);
					drawBounds.Y = 100F * (context.origin.Y + this.m_top);
					drawBounds.Width = 100F * this.m_width;
					drawBounds.Height = 100F * this.m_height;
				}
				else
				{
					drawBounds.X = context.Graphics.DpiX * (context.origin.X + this.m_left);
					drawBounds.Y = context.Graphics.DpiY * (context.origin.Y + this.m_top);
					drawBounds.Width = context.Graphics.DpiX * this.m_width;
					drawBounds.Height = context.Graphics.DpiY * this.m_height;
				}
				// Intersecting only ever narrows the clip, so a later IntersectClip cannot enlarge
				// the visible area through this call.
				context.Graphics.IntersectClip(drawBounds);
			}
			catch(OverflowException)
			{
			}
		}

		/// <summary>
		/// Each twip field starts at -1, meaning no old-format value is held.
		/// </summary>
		private int m_twipsLeft = -1;
		private float m_left;
		private int m_twipsTop = -1;
		private float m_top;
		private int m_twipsWidth=-1;
		private float m_width;
		private int m_twipsHeight=-1;
		private float m_height;
	}
}

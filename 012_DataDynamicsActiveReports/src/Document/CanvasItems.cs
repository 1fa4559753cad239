/*
 * Defines the drawing commands that make up a page canvas: a clip rectangle, an ellipse, a rounded
 * rectangle, foreground and background colors, a text angle, and two kinds of text. Each item
 * stores its own values in inches, or as a color, angle or string, and writes itself to a binary
 * stream in one of two layouts chosen by fileVersion. Below 3 the layout is a reserved short
 * followed by integer coordinates passed through Convert; from 3 up it is floats, an ARGB int, and
 * a length-prefixed string. On rendering, the color and angle items only set values on the
 * RenderContext, which the later text items read, so the order of items in the stream matters.
 * Every item writes into the shared static scratch objects CanvasItem.s_temp and s_drawText, so
 * their contents are only valid within a single Render call.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Intersects the current Graphics clip with a rectangle given in inches, so successive clip
	/// items keep narrowing the drawable area.
	/// </summary>
	public class IntersectClip : CanvasItem
	{
		private float left = 0.0f;
		private float top = 0.0f;
		private float width = 0.0f;
		private float height = 0.0f;

		/// <summary>
		/// A value of -1 means the coordinate was not read from a version below 3. Once set, Write
		/// emits these original integers unchanged instead of converting the floats back, so a
		/// read-then-write round trip keeps the stored integers exact.
		/// </summary>
		private int oldLeft = -1;
		private int oldTop = -1;
		private int oldWidth = -1;
		private int oldHeight = -1;

		/// <summary>
		/// Used only by CreateRead; the fields keep their defaults until Read fills them.
		/// </summary>
		private IntersectClip() : base(CanvasType.IntersectClip)
		{
		}

		public IntersectClip(RectangleF rcClip) : base( CanvasType.IntersectClip )
		{
			left = rcClip.X;
			top = rcClip.Y;
			width = rcClip.Width;
			height = rcClip.Height;
		}

		public override CanvasItem Clone()
		{
			// The copy goes through the internal constructor, so its old* fields are back at -1
			// and a version-below-3 write of the clone recomputes the integers from the inch
			// values.
			return new IntersectClip(left, top, width, height);
		}

		public RectangleF Rectangle
		{
			get
			{
				RectangleF rc = RectangleF.Empty;
				rc.X = left;
				rc.Y = top;
				rc.Width = width;
				rc.Height = height;
				return rc;
			}
		}

		internal IntersectClip( float left, float top, float width, float height ) : base( CanvasType.IntersectClip )
		{
			this.left = left;
			this.top = top;
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			return string.Format( "IntersectClip " + "Left: " + "{0:0.0000}" + " " + "Top: " + "{1:0.0000}" + " " + "Width: " + "{2:0.0000}" + " " + "Height: " + "{3:0.0000}", left, top, width, height );
		}

		/// <summary>
		/// Read does not consume whatever base.Write emits ahead of the payload, so the caller must
		/// already be past that prefix when it calls this.
		/// </summary>
		public static IntersectClip CreateRead( BinaryReader reader, short fileVersion )
		{
			IntersectClip item = new IntersectClip();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			// Version-below-3 layout: a reserved Int16, then four Int32 values. Left and width go
			// through LtwipToInch, while top and height go through TtwipToInch.
			if ( fileVersion < 3 )
			{
				// reserved
				reader.ReadInt16();

				// The raw integers are kept before conversion so that Write can reproduce them
				// exactly.
				oldLeft = reader.ReadInt32();
				oldTop = reader.ReadInt32();
				oldWidth = reader.ReadInt32();
				oldHeight = reader.ReadInt32();

				left = Convert.LtwipToInch( oldLeft );
				top = Convert.TtwipToInch( oldTop );
				width = Convert.LtwipToInch( oldWidth );
				height = Convert.TtwipToInch( oldHeight );
			}
			else
			{
				// Version 3 and later store four singles already in inches, with no reserved
				// field; the old* fields stay at -1 on this path.
				left = reader.ReadSingle();
				top = reader.ReadSingle();
				width = reader.ReadSingle();
				height = reader.ReadSingle();
			}
		}

		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			// The base header goes first, then the payload in the layout that matches fileVersion.
			base.Write(writer, fileVersion);
			if ( fileVersion < 3 )
			{
				// reserved
				short reserved = 0;
				writer.Write( reserved );

				// Each coordinate falls back to converting its inch value only when no raw integer
				// was read for it.
				if ( oldLeft == -1 )
					writer.Write( Convert.InchToLtwip( left ) );
				else
					writer.Write( oldLeft );

				if ( oldTop == -1 )
					writer.Write( Convert.InchToTtwip( top ) );
				else
					writer.Write( oldTop );

				if ( oldWidth == -1 )
					writer.Write( Convert.InchToLtwip( width ) );
				else
					writer.Write( oldWidth );

				if ( oldHeight == -1 )
					writer.Write( Convert.InchToTtwip( height ) - 14 );
				else
					writer.Write( oldHeight );
			}
			else
			{
				writer.Write( left );
				writer.Write( top );
				writer.Write( width );
				writer.Write( height );
			}
		}

		internal override void Render( RenderContext context )
		{
			// An OverflowException from the scaling or the clip call is swallowed, so the item is
			// silently skipped.
			try
			{
				// When printing, inches are scaled by 100 units per inch; otherwise by the device
				// DPI. For example, origin.X 0.5 and left 1.5 give X = 192 at DpiX 96, or 200 when
				// printing.
				if (context.Printing)
				{
					CanvasItem.s_temp.X = 100f * (context.origin.X + this.left);
					CanvasItem.s_temp.Y = 100f * (context.origin.Y + this.top);
					CanvasItem.s_temp.Width = 100f * this.width;
					CanvasItem.s_temp.Height = 100f * this.height;
				}
				else
				{
					CanvasItem.s_temp.X = (context.Graphics.DpiX * (context.origin.X + this.left));
					CanvasItem.s_temp.Y = (context.Graphics.DpiY * (context.origin.Y + this.top));
					CanvasItem.s_temp.Width = context.Graphics.DpiX * this.width;
					CanvasItem.s_temp.Height = context.Graphics.DpiY * this.height;
				}
				// This only narrows the clip; nothing here restores the previous region.
				context.Graphics.IntersectClip(CanvasItem.s_temp);
			}
			catch (OverflowException)
			{
			}
		}
	}

	/// <summary>
	/// An ellipse inscribed in a rectangle given in inches, filled with the context brush and
	/// outlined with the context pen.
	/// </summary>
	public class Ellipse : CanvasItem
	{
		private float left = 0.0f;
		private float top = 0.0f;
		private float width = 0.0f;
		private float height = 0.0f;

		private Ellipse() : base( CanvasType.Ellipse )
		{
		}

		internal Ellipse( float left, float top, float width, float height ) : base( CanvasType.Ellipse )
		{
			this.left = left;
			this.top = top;
			this.width = width;
			this.height = height;
		}

		public override CanvasItem Clone()
		{
			return new Ellipse(left, top, width, height);
		}

		public override string ToString()
		{
			return string.Format( string.Concat(new object[] { "Ellipse", " ", "Left: ", "{", 0, ":0.0000}", " ", "Top: ", "{", 1, ":0.0000}", " ", "Width: ", "{", 2, ":0.0000}", " ", "Height: ", "{", 3, ":0.0000}" }), new object[] { this.left, this.top, this.width, this.height } );
		}

		public static Ellipse CreateRead( BinaryReader reader, short fileVersion )
		{
			Ellipse item = new Ellipse();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			if ( fileVersion < 3 )
			{
				// reserved
				reader.ReadInt16();

				// No raw integers are kept here, so a version-below-3 round trip always reconverts
				// the stored floats.
				this.left = Convert.LtwipToInch( reader.ReadInt32() );
				this.top = Convert.TtwipToInch( reader.ReadInt32() );
				this.width = Convert.LtwipToInch( reader.ReadInt32() );
				this.height = Convert.TtwipToInch( reader.ReadInt32() );
			}
			else
			{
				this.left = reader.ReadSingle();
				this.top = reader.ReadSingle();
				this.width = reader.ReadSingle();
				this.height = reader.ReadSingle();
			}
		}

		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			base.Write(writer, fileVersion);
			if ( fileVersion < 3 )
			{
				// reserved
				short reserved = 0;
				writer.Write( reserved );

				writer.Write( Convert.InchToLtwip( this.left ) );
				writer.Write( Convert.InchToTtwip( this.top ) );
				writer.Write( Convert.InchToLtwip( this.width ) );
				writer.Write( Convert.InchToTtwip( this.height ) );
			}
			else
			{
				writer.Write( this.left );
				writer.Write( this.top );
				writer.Write( this.width );
				writer.Write( this.height );
			}
		}
		/// <summary>
		/// The scaling matches IntersectClip: 100 units per inch when printing, otherwise the
		/// device DPI.
		/// </summary>
		internal override void Render(RenderContext context)
		{
			try
			{
				if (context.Printing)
				{
					CanvasItem.s_temp.X = 100f * (context.origin.X + this.left);
					CanvasItem.s_temp.Y = 100f * (context.origin.Y + this.top);
					CanvasItem.s_temp.Width = 100f * this.width;
					CanvasItem.s_temp.Height = 100f * this.height;
				}
				else
				{
					CanvasItem.s_temp.X = (context.Graphics.DpiX * (context.origin.X + this.left));
					CanvasItem.s_temp.Y = (context.Graphics.DpiY * (context.origin.Y + this.top));
					CanvasItem.s_temp.Width = context.Graphics.DpiX * this.width;
					CanvasItem.s_temp.Height = context.Graphics.DpiY * this.height;
				}
				// The fill is drawn before the outline, so the outline lies on top. Each pass is
				// skipped when the context marks that style transparent.
				if (!context.BackStyleTransparent)
				{
					context.Graphics.FillEllipse(context.Brush, CanvasItem.s_temp.X, CanvasItem.s_temp.Y,
						CanvasItem.s_temp.Width, CanvasItem.s_temp.Height);
				}

				if (!context.PenStyleTransparent)
				{
					// Inset keeps the stroke inside the bounding rectangle. The pen is reset to
					// Center afterwards because it is shared through the context with later items.
					context.Pen.Alignment = PenAlignment.Inset;
					context.Graphics.DrawEllipse(context.Pen, CanvasItem.s_temp.X, CanvasItem.s_temp.Y,
						CanvasItem.s_temp.Width, CanvasItem.s_temp.Height);
					context.Pen.Alignment = PenAlignment.Center;
				}
			}
			catch (OverflowException)
			{
			}
		}

        /// <summary>
        /// Gets a value indicating the size and location of the ellipse.
        /// </summary>
        public RectangleF Bounds
        {
            get
            {
                // Because right and bottom are computed as left+width and top+height, this returns
                // the stored rectangle in inches, before origin and scaling.
                return RectangleF.FromLTRB(this.left, this.top, this.left + this.width, this.top + this.height);
            }
        }
    }

	/// <summary>
	/// A rectangle with elliptical corners. edgeWidth and edgeHeight are the full width and height
	/// of the corner ellipse, which is why the straight edges stop at half of each.
	/// </summary>
	public class RoundRect : CanvasItem
	{
		private float left = 0.0f;
		private float top = 0.0f;
		private float width = 0.0f;
		private float height = 0.0f;
		private float edgeWidth = 0.0f;
		private float edgeHeight = 0.0f;

		private RoundRect() : base( CanvasType.RoundRect )
		{
		}

		internal RoundRect( float left, float top, float width, float height, float edgeWidth, float edgeHeight ) : base( CanvasType.RoundRect )
		{
			this.left = left;
			this.top = top;
			this.width = width;
			this.height = height;
			this.edgeWidth = edgeWidth;
			this.edgeHeight = edgeHeight;
		}

		public override CanvasItem Clone()
		{
			return new RoundRect(left, top, width, height, edgeWidth, edgeHeight);
		}

		public override string ToString()
		{
			return string.Format( "RoundRect " + "Left: " + "{0:0.0000}" + " " + "Top: " + "{1:0.0000}" + " " + "Width: " + "{2:0.0000}" + " " + "Height: " + "{3:0.0000}" + " R1: " + "{4:0.0000}" + " R2: " + "{5:0.0000}", left, top, width, height, edgeWidth, edgeHeight );
		}

		public static RoundRect CreateRead( BinaryReader reader, short fileVersion )
		{
			RoundRect item = new RoundRect();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			if ( fileVersion < 3 )
			{
				// reserved
				reader.ReadInt16();

				this.left = Convert.LtwipToInch( reader.ReadInt32() );
				this.top = Convert.TtwipToInch( reader.ReadInt32() );
				this.width = Convert.LtwipToInch( reader.ReadInt32() );
				this.height = Convert.TtwipToInch( reader.ReadInt32() );
				this.edgeWidth = Convert.LtwipToInch( reader.ReadInt32() );
				this.edgeHeight = Convert.TtwipToInch( reader.ReadInt32() );
			}
			else
			{
				this.left = reader.ReadSingle();
				this.top = reader.ReadSingle();
				this.width = reader.ReadSingle();
				this.height = reader.ReadSingle();
				this.edgeWidth = reader.ReadSingle();
				this.edgeHeight = reader.ReadSingle();
			}
		}

		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			base.Write(writer, fileVersion);
			if ( fileVersion < 3 )
			{
				// reserved
				short reserved = 0;
				writer.Write( reserved );

				writer.Write( Convert.InchToLtwip( this.left ) );
				writer.Write( Convert.InchToTtwip( this.top ) );
				writer.Write( Convert.InchToLtwip( this.width ) );
				writer.Write( Convert.InchToTtwip( this.height ) );
				writer.Write( Convert.InchToLtwip( edgeWidth ) );
				writer.Write( Convert.InchToTtwip( edgeHeight ) );
			}
			else
			{
				writer.Write( this.left );
				writer.Write( this.top );
				writer.Write( this.width );
				writer.Write( this.height );
				writer.Write( this.edgeWidth );
				writer.Write( this.edgeHeight );
			}
		}

		/// <summary>
		/// The rectangle and corner sizes are scaled the same way as the other shapes; the path is
		/// then built in device units.
		/// </summary>
		internal override void Render(RenderContext context)
		{
			try
			{
				float r1 = 0.0f;
				float r2 = 0.0f;

				if (context.Printing)
				{
					CanvasItem.s_temp.X = 100f * (context.origin.X + this.left);
					CanvasItem.s_temp.Y = 100f * (context.origin.Y + this.top);
					CanvasItem.s_temp.Width = 100f * this.width;
					CanvasItem.s_temp.Height = 100f * this.height;
					r1 = 100f * this.edgeWidth;
					r2 = 100f * this.edgeHeight;
				}
				else
				{
					CanvasItem.s_temp.X = (context.Graphics.DpiX * (context.origin.X + this.left));
					CanvasItem.s_temp.Y = (context.Graphics.DpiY * (context.origin.Y + this.top));
					CanvasItem.s_temp.Width = context.Graphics.DpiX * this.width;
					CanvasItem.s_temp.Height = context.Graphics.DpiY * this.height;
					r1 = (context.Graphics.DpiX * this.edgeWidth);
					r2 = (context.Graphics.DpiY * this.edgeHeight);
				}

				GraphicsPath path = new GraphicsPath();

				// Each corner size is clamped so the corner ellipse is never larger than the
				// rectangle. For example, width 50 with r1 80 gives r1 = 50 and r1f = 25, so the
				// top edge shrinks to a single point.
				if (CanvasItem.s_temp.Width < r1)
				{
					r1 = CanvasItem.s_temp.Width;
				}
				if (CanvasItem.s_temp.Height < r2)
				{
					r2 = CanvasItem.s_temp.Height;
				}

				// The half-sizes mark where each straight edge ends and an arc begins.
				float r1f = r1 / 2f;
				float r2f = r2 / 2f;

				// The figure runs clockwise: top edge, top-right arc from 270°, right edge,
				// bottom-right arc from 0°, bottom edge, bottom-left arc from 90°, left edge,
				// top-left arc from 180°. Each arc sits in an r1 by r2 box tucked into its corner.
				path.StartFigure();
				path.AddLine(CanvasItem.s_temp.Left + r1f, CanvasItem.s_temp.Top, CanvasItem.s_temp.Right - r1f, CanvasItem.s_temp.Top);
				// Arcs are added only when both sizes are nonzero. Consecutive segments in one
				// figure are joined by straight lines, so both sizes at zero give a plain
				// rectangle, and only one at zero turns each corner into a short straight join.
				if (r1 != 0.0f && r2 != 0.0f)
				{
					path.AddArc(CanvasItem.s_temp.Right - r1, CanvasItem.s_temp.Top, r1, r2, 270f, 90f);
				}
				path.AddLine(CanvasItem.s_temp.Right, CanvasItem.s_temp.Top + r2f, CanvasItem.s_temp.Right, CanvasItem.s_temp.Bottom - r2f);
				if (r1 != 0.0f && r2 != 0.0f)
				{
					path.AddArc(CanvasItem.s_temp.Right - r1, CanvasItem.s_temp.Bottom - r2, r1, r2, 360f, 90f);
				}
				path.AddLine(CanvasItem.s_temp.Right - r1f, CanvasItem.s_temp.Bottom, CanvasItem.s_temp.Left + r1f, CanvasItem.s_temp.Bottom);
				if (r1 != 0.0f && r2 != 0.0f)
				{
					path.AddArc(CanvasItem.s_temp.Left, CanvasItem.s_temp.Bottom - r2, r1, r2, 90f, 90f);
				}
				path.AddLine(CanvasItem.s_temp.Left, CanvasItem.s_temp.Bottom - r2f, CanvasItem.s_temp.Left, CanvasItem.s_temp.Top + r2f);
				if (r1 != 0.0f && r2 != 0.0f)
				{
					path.AddArc(CanvasItem.s_temp.Left, CanvasItem.s_temp.Top, r1, r2, 180, 90f);
				}
				path.CloseFigure();

				// The fill, outline and pen-alignment handling are the same as for Ellipse, but
				// applied to the path.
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
				// The path is released after both drawing passes.
				path.Dispose();
			}
			catch (OverflowException)
			{
			}
		}

        /// <summary>
        /// Gets a value indicating the size and location of the rectangle.
        /// </summary>
        public RectangleF Bounds
        {
            get
            {
                return RectangleF.FromLTRB(this.left, this.top, this.left + this.width, this.top + this.height);
            }
        }

        /// <summary>
        /// Gets a value indicating the width of the ellipse used to draw the rounded rectangle.
        /// </summary>
        public float R1
        {
            get
            {
                // Returns the stored inch value, not the clamped one; clamping happens only inside
                // Render.
                return edgeWidth;
            }
        }

        /// <summary>
        /// Gets a value indicating the height of the ellipse used to draw the rounded rectangle.
        /// </summary>
        public float R2
        {
            get
            {
                return edgeHeight;
            }
        }
    }

	/// <summary>
	/// A state item: rendering only sets context.ForeColor, which the later text items use as the
	/// normal text color and as the base for the selection color.
	/// </summary>
	public class ForeColor : CanvasItem
	{
		private System.Drawing.Color color = System.Drawing.Color.Empty;

		private ForeColor() : base( CanvasType.ForeColor )
		{
		}

		internal ForeColor( Color crFore ) : base( CanvasType.ForeColor )
		{
			this.color = crFore;
		}

		public override CanvasItem Clone()
		{
			return new ForeColor(color);
		}

		public override string ToString()
		{
			return string.Format( "ForeColor " + "Color: " + "{0}", this.color );
		}

		public static ForeColor CreateRead( BinaryReader reader, short fileVersion )
		{
			ForeColor item = new ForeColor();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			if ( fileVersion < 3 )
			{
				// reserved
				reader.ReadInt16();

				// Version below 3 packs red in the low byte, green in the next and blue in the
				// third, and ignores the high byte; FromArgb(r, g, b) yields an opaque color. For
				// example, 0x00336699 reads as R 0x99, G 0x66, B 0x33.
				uint col;
				col = reader.ReadUInt32();
				color = Color.FromArgb( (byte)( col & 0xff ), (byte)( ( col >> 8 ) & 0xff ), (byte)( ( col >> 16 ) & 0xff ) );
			}
			else
			{
				// Version 3 and later store the full ARGB value, including alpha.
				int col;
				col = reader.ReadInt32();
				color = Color.FromArgb(col);
			}
		}

		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			base.Write(writer, fileVersion);
			if ( fileVersion < 3 )
			{
				// reserved
				short reserved = 0;
				writer.Write( reserved );

				int crForeL;
				// This is the inverse of the version-below-3 packing. Alpha is dropped, so a
				// translucent color written this way reads back opaque.
				crForeL = this.color.R + ( this.color.G << 8 ) + ( this.color.B << 16);
				writer.Write( crForeL );
			}
			else
			{
				writer.Write(color.ToArgb());
			}
		}

		internal override void Render( RenderContext context )
		{
			context.ForeColor = this.color;
		}

        /// <summary>
        /// Gets the foreground color used in drawing text.
        /// </summary>
        public Color Color
        {
            get
            {
                return this.color;
            }
        }
	}

	/// <summary>
	/// A state item: rendering only sets context.BackColor. It uses the same two color layouts as
	/// ForeColor.
	/// </summary>
	public class BackColor : CanvasItem
	{
		private System.Drawing.Color color = System.Drawing.Color.Empty;

		private BackColor() : base( CanvasType.BackColor )
		{
		}

		public BackColor( Color crBack ) : base( CanvasType.BackColor )
		{
			this.color = crBack;
		}

		public override CanvasItem Clone()
		{
			return new BackColor(color);
		}

		public override string ToString()
		{
			return string.Format( "BackColor " + "Color: " + "{0}", this.color );
		}

		public static BackColor CreateRead( BinaryReader reader, short fileVersion )
		{
			BackColor item = new BackColor();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			if ( fileVersion < 3 )
			{
				// reserved
				reader.ReadInt16();

				// Red is in the low byte, then green, then blue; the high byte is ignored and the
				// result is opaque.
				uint col;
				col = reader.ReadUInt32();
				color = Color.FromArgb( (byte)( col & 0xff ), (byte)( ( col >> 8 ) & 0xff ), (byte)( ( col >> 16 ) & 0xff ) );
			}
			else
			{
				int col;
				col = reader.ReadInt32();
				color = Color.FromArgb( col );
			}
		}

		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			base.Write(writer, fileVersion);
			if ( fileVersion < 3 )
			{
				// reserved
				short reserved = 0;
				writer.Write( reserved );

				int crBackL;
				// Alpha is lost in this layout, as in ForeColor.Write.
				crBackL = this.color.R + ( this.color.G << 8 ) + ( this.color.B << 16);
				writer.Write( crBackL );
			}
			else
			{
				writer.Write(color.ToArgb());
			}
		}

		internal override void Render( RenderContext context )
		{
			context.BackColor = this.color;
		}

		/// <summary>
		/// Gets the background color used in drawing text.
		/// </summary>
		public Color Color
		{
			get
			{
				return this.color;
			}
		}
	}

	/// <summary>
	/// A state item that sets context.TextAngle, which TextOut and DrawText copy into the text
	/// worker.
	/// </summary>
	public class TextAngle : CanvasItem
	{
		private int angle = 0;

		private TextAngle() : base( CanvasType.TextAngle )
		{
		}

		internal TextAngle( int textAngle ) : base( CanvasType.TextAngle )
		{
			angle = textAngle;
		}

		public override CanvasItem Clone()
		{
			return new TextAngle(angle);
		}

		public override string ToString()
		{
			return string.Format( "TextAngle " + "TextAngle: " + "{0}", angle );
		}

		public static TextAngle CreateRead( BinaryReader reader, short fileVersion )
		{
			TextAngle item = new TextAngle();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			if ( fileVersion < 3 )
			{
				// reserved
				reader.ReadInt16();

				// The version-below-3 layout stores the angle with the opposite sign, so a stored
				// 45 reads as -45. Write negates it again, so the round trip preserves the value.
				angle = -reader.ReadInt32();
			}
			else
			{
				angle = reader.ReadInt32();
			}
		}

		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			base.Write(writer, fileVersion);
			if ( fileVersion < 3 )
			{
				// reserved
				short reserved = 0;
				writer.Write( reserved );

				writer.Write( -angle );
			}
			else
			{
				writer.Write(angle);
			}
		}

		internal override void Render( RenderContext context )
		{
			// This angle stays in effect for every later text item until another TextAngle
			// replaces it.
			context.TextAngle = this.angle;
		}

		/// <summary>
		/// Gets the angle of rotation for the text.
		/// </summary>
		public int Angle
		{
			get
			{
				return this.angle;
			}
		}
	}
	/// <summary>
	/// Draws a string starting at a point given in inches, with optional highlighting of a selected
	/// range.
	/// </summary>
	public class TextOut : CanvasItem
	{
		private float left = 0.0f;
		private float top = 0.0f;

		/// <summary>
		/// Used only by the version-below-3 layout; it holds the character count including the
		/// terminator, and Write recomputes it from text.
		/// </summary>
		private short count = 0;
		private string text = null;

		private TextOut()
			: base(CanvasType.TextOut)
		{
		}

		internal TextOut( string strText, float left, float top ) : base( CanvasType.TextOut )
		{
			this.left = left;
			this.top = top;

			this.text = strText;
		}

		public override CanvasItem Clone()
		{
			return new TextOut(text, left, top);
		}

		protected override void Dispose( bool disposing )
		{
			// The text reference is dropped only for items whose base foreign flag is false.
			if ( disposing )
			{
				if ( !foreign && text != null )
				{
					text = null;
				}
				base.Dispose( disposing );
			}
		}

		public override string ToString()
		{
			return string.Format( "TextOut " + "X: " + "{0:0.0000}" + " " + "Y: " + "{1:0.0000}" + " Text: {2}", left, top, this.text );
		}

		public static TextOut CreateRead( BinaryReader reader, short fileVersion )
		{
			TextOut item = new TextOut();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			if ( fileVersion < 3 )
			{
				// reserved
				reader.ReadInt16();

				this.left = Convert.LtwipToInch( reader.ReadInt32() );
				this.top = Convert.TtwipToInch( reader.ReadInt32() );
				// The count includes the terminator. A reserved short follows, then count-1
				// characters, then the terminator. For example, "Hi" is stored with count 3 and is
				// read as two characters plus the terminator. ReadChars counts characters, not
				// bytes, using the reader's encoding.
				this.count = reader.ReadInt16();

				reader.ReadInt16();

				char[] temp = reader.ReadChars(this.count - 1);
				this.text = new string(temp);

				// null terminator on the string
				reader.ReadChar();
			}
			else
			{
				this.left = reader.ReadSingle();
				this.top = reader.ReadSingle();
				// The version-3 text is a length-prefixed BinaryWriter string.
				this.text = reader.ReadString();
			}
		}

		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			base.Write(writer, fileVersion);
			if ( fileVersion < 3 )
			{
				// reserved
				short reserved = 0;
				writer.Write( reserved );

				writer.Write( Convert.InchToLtwip( this.left ) );
				writer.Write( Convert.InchToTtwip( this.top ) );
				// The count is recomputed from the current text, so a value left over from Read is
				// never written as is.
				count = (short)(text.Length + 1);
				writer.Write( this.count );

				// reserved
				writer.Write( reserved );

				writer.Write( text.ToCharArray() );

				// null terminator
				writer.Write( reserved );
			}
			else
			{
				writer.Write( this.left );
				writer.Write( this.top );
				writer.Write( this.text );
			}
		}

		public override float PageOffset()
		{
			return left;
		}

		internal override bool IsTextSearchable
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Prepares a text search over this item: forward searches start at index 0, reverse
		/// searches at the last index, which is -1 for empty text.
		/// </summary>
		internal override void SearchInit(bool reverse)
		{
			textToSearch = this.text;
			if (!reverse)
			{
				startPosToSearch = 0;
			}
			else
			{
				startPosToSearch = this.text.Length - 1;
			}
		}

		/// <summary>
		/// As with the shapes, an OverflowException is swallowed and the item is skipped.
		/// </summary>
		internal override void Render( RenderContext context )
		{
			try
			{
				// Unlike the shape items, the position is passed in inches without DPI scaling;
				// the printing flag is handed to the worker instead.
				CanvasItem.s_temp.X = context.origin.X + this.left;
				CanvasItem.s_temp.Y = context.origin.Y + this.top;
				// The 10000 by 10000 box gives the worker effectively unbounded room to the right
				// of and below the start point.
				CanvasItem.s_temp.Width = 10000f;
				CanvasItem.s_temp.Height = 10000f;
				// A single worker is created lazily and reused by every text item. Its cached
				// resources are released at the end of each Render.
				if (CanvasItem.s_drawText == null)
				{
					CanvasItem.s_drawText = new DrawTextWorker();
				}
				CanvasItem.s_drawText.text = this.text;
				CanvasItem.s_drawText.printing = context.Printing;
				CanvasItem.s_drawText.angle = context.TextAngle;
				CanvasItem.s_drawText.textAlignment = context.CurFont.Alignment;
				CanvasItem.s_drawText.textHorAlignment = context.CurFont.TextHorAlignment;
				CanvasItem.s_drawText.textVertAlignment = context.CurFont.TextVertAlignment;
				CanvasItem.s_drawText.fontAngle = context.CurFont.Angle;
				// A selectionStartPos of -1 means no selection. Otherwise the text is split into
				// runs given as start and end indices, with the selected run drawn in
				// ControlPaint.LightLight of the fore color. For example, "abcdef" with start 2
				// and length 2 gives runs [0,2) normal, [2,4) light and [4,6) normal.
				if (selectionStartPos != -1)
				{
					// When the selection starts at 0, there are only two runs: the selected one,
					// then the rest.
					if (selectionStartPos == 0)
					{
						CanvasItem.s_drawText.AppendFormattedText(0, selectionLength, context.CurFont.Font, ControlPaint.LightLight(context.ForeColor)); //select light
						CanvasItem.s_drawText.AppendFormattedText(selectionLength, this.text.Length, context.CurFont.Font, context.ForeColor);
					}
					else
					{
						if (selectionStartPos + selectionLength == this.text.Length)
						{
							// When the selection ends at the end of the text, Length -
							// selectionLength equals selectionStartPos, so the two runs meet
							// exactly.
							CanvasItem.s_drawText.AppendFormattedText(0, this.text.Length - selectionLength, context.CurFont.Font, context.ForeColor);
							CanvasItem.s_drawText.AppendFormattedText(selectionStartPos, this.text.Length, context.CurFont.Font, ControlPaint.LightLight(context.ForeColor)); //select light
						}
						else
						{
							CanvasItem.s_drawText.AppendFormattedText(0, selectionStartPos, context.CurFont.Font, context.ForeColor);
							CanvasItem.s_drawText.AppendFormattedText(selectionStartPos, selectionStartPos + selectionLength, context.CurFont.Font, ControlPaint.LightLight(context.ForeColor));//select light
							CanvasItem.s_drawText.AppendFormattedText(selectionStartPos + selectionLength, this.text.Length, context.CurFont.Font, context.ForeColor);
						}
					}
				}
				else
				{
					CanvasItem.s_drawText.AppendFormattedText(0, this.text.Length, context.CurFont.Font, context.ForeColor);
				}
				CanvasItem.s_drawText.DrawText(context.Graphics, CanvasItem.s_temp);
				CanvasItem.s_drawText.DisposeCachedResources();
			}
			catch (OverflowException)
			{
			}
		}

		/// <summary>
		/// Gets a value indicating the string text to draw.
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
		}

		/// <summary>
		/// Gets a value indicating the starting point of the text.
		/// </summary>
		public PointF Location
		{
			get
			{
				return new PointF(this.left, this.top);
			}
		}
	}

	/// <summary>
	/// Draws a string inside a rectangle given in inches. The rectangle grows to fit the measured
	/// text.
	/// </summary>
	public class DrawText : CanvasItem
	{
		private float left = 0.0f;
		private float top = 0.0f;
		private float width = 0.0f;
		private float height = 0.0f;
		/// <summary>
		/// As in TextOut, this holds the version-below-3 character count including the terminator.
		/// </summary>
		private short count = 0;
		private string text = null;

		private DrawText() : base( CanvasType.DrawText )
		{
		}

		internal DrawText( string text, float left, float top, float width, float height ) : base( CanvasType.DrawText )
		{
			this.text = text;

			this.left = left;
			this.top = top;
			this.width = width;
			this.height = height;
		}

		public override CanvasItem Clone()
		{
			return new DrawText(text, left, top, width, height);
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( !foreign && text != null )
				{
					text = null;
				}
				base.Dispose( disposing );
			}
		}

		public override string ToString()
		{
			return string.Format( "DrawText " + "Left: " + "{0:0.0000}" + " " + "Top: " + "{1:0.0000}" + " " + "Width: " + "{2:0.0000}" + " " + "Height: " + "{3:0.0000}" + " Text: {4}", left, top, width, height, this.text );
		}

		public static DrawText CreateRead( BinaryReader reader, short fileVersion )
		{
			DrawText item = new DrawText();
			item.Read( reader, fileVersion );
			return item;
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{
			if ( fileVersion < 3 )
			{
				// reserved
				reader.ReadInt16();

				this.left = Convert.LtwipToInch( reader.ReadInt32() );
				this.top = Convert.TtwipToInch( reader.ReadInt32() );
				this.width = Convert.LtwipToInch( reader.ReadInt32() );
				this.height = Convert.TtwipToInch( reader.ReadInt32() );
				// This uses the same count, reserved short, characters and terminator layout as
				// TextOut, preceded by four coordinates instead of two.
				this.count = reader.ReadInt16();

				reader.ReadInt16();

				char[] temp =  reader.ReadChars(this.count - 1);
				text = new string(temp);

				// null terminator on string
				reader.ReadChar();
			}
			else
			{
				this.left = reader.ReadSingle();
				this.top = reader.ReadSingle();
				this.width = reader.ReadSingle();
				this.height = reader.ReadSingle();
				this.text = reader.ReadString();
			}
		}

		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			base.Write(writer, fileVersion);
			if ( fileVersion < 3 )
			{
				// reserved
				short reserved = 0;
				writer.Write( reserved );

				writer.Write( Convert.InchToLtwip( this.left ) );
				writer.Write( Convert.InchToTtwip( this.top ) );
				writer.Write( Convert.InchToLtwip( this.width ) );
				writer.Write( Convert.InchToTtwip( this.height ) );
				count = (short)(text.Length + 1);
				writer.Write( count );

				// reserved
				writer.Write( reserved );

				writer.Write( this.text.ToCharArray() );

				// null terminator
				writer.Write( reserved );
			}
			else
			{
				writer.Write( this.left );
				writer.Write( this.top );
				writer.Write( this.width );
				writer.Write( this.height );
				writer.Write( this.text );
			}
		}

		/// <summary>
		/// Returns the vertical position of the item.
		/// </summary>
		public override float PageOffset()
		{
			return top;
		}

		internal override bool IsTextSearchable
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Shifts the stored position in inches; the size is unchanged. Among these classes, only
		/// DrawText overrides Offset.
		/// </summary>
		internal override void Offset(float x, float y)
		{
			left += x;
			top += y;
		}
		/// <summary>
		/// This works the same way as TextOut.SearchInit: start at 0 going forward, or at the last
		/// index going in reverse.
		/// </summary>
		internal override void SearchInit(bool reverse)
		{
			textToSearch = this.text;
			if (!reverse)
			{
				startPosToSearch = 0;
			}
			else
			{
				startPosToSearch = this.text.Length - 1;
			}
		}

		internal override void Render( RenderContext context )
		{
			try
			{
				CanvasItem.s_temp.X = context.origin.X + this.left;
				CanvasItem.s_temp.Y = context.origin.Y + this.top;
				CanvasItem.s_temp.Width = this.width;
				CanvasItem.s_temp.Height = this.height;
				if (CanvasItem.s_drawText == null)
				{
					CanvasItem.s_drawText = new DrawTextWorker();
				}
				CanvasItem.s_drawText.printing = context.Printing;
				CanvasItem.s_drawText.text = this.text;
				CanvasItem.s_drawText.angle = context.TextAngle;
				CanvasItem.s_drawText.textHorAlignment  = context.CurFont.TextHorAlignment;
				CanvasItem.s_drawText.textAlignment  = context.CurFont.Alignment;
				CanvasItem.s_drawText.textVertAlignment = context.CurFont.TextVertAlignment;
				CanvasItem.s_drawText.fontAngle = context.CurFont.Angle;
				// MeasureString returns device units, which are divided by DPI to get inches. The
				// box can grow but never shrink. For example, a width of 1.0 with text measuring
				// 144 px at 96 DPI becomes 1.5.
				SizeF sz = context.Graphics.MeasureString(this.text, context.CurFont.Font);
				CanvasItem.s_temp.Width = Math.Max(CanvasItem.s_temp.Width, sz.Width / context.Graphics.DpiX);
				CanvasItem.s_temp.Height = Math.Max(CanvasItem.s_temp.Height, sz.Height / context.Graphics.DpiY);
				// For right-aligned text, after growing, X is moved so the right edge stays at
				// left+width. For example, left 2 and width 1 grown to 1.5 gives X = origin.X +
				// 1.5.
				if (context.CurFont.TextHorAlignment == TextAlignment.Right)
				{
					CanvasItem.s_temp.X = context.origin.X + this.left + this.width - CanvasItem.s_temp.Width;
				}
				// The selection runs are split exactly as in TextOut.Render.
				if (selectionStartPos != -1)
				{
					if (selectionStartPos == 0)
					{
						CanvasItem.s_drawText.AppendFormattedText(0, selectionLength, context.CurFont.Font, ControlPaint.LightLight(context.ForeColor)); //select light
						CanvasItem.s_drawText.AppendFormattedText(selectionLength, this.text.Length, context.CurFont.Font, context.ForeColor);
					}
					else
					{
						if (selectionStartPos + selectionLength == this.text.Length)
						{
							CanvasItem.s_drawText.AppendFormattedText(0, this.text.Length - selectionLength, context.CurFont.Font, context.ForeColor);
							CanvasItem.s_drawText.AppendFormattedText(selectionStartPos, this.text.Length, context.CurFont.Font, ControlPaint.LightLight(context.ForeColor)); //select light
						}
						else
						{
							CanvasItem.s_drawText.AppendFormattedText(0, selectionStartPos, context.CurFont.Font, context.ForeColor);
							CanvasItem.s_drawText.AppendFormattedText(selectionStartPos, selectionStartPos + selectionLength, context.CurFont.Font, ControlPaint.LightLight(context.ForeColor));//select light
							CanvasItem.s_drawText.AppendFormattedText(selectionStartPos + selectionLength, this.text.Length, context.CurFont.Font, context.ForeColor);
						}
					}
				}
				else
				{
					CanvasItem.s_drawText.AppendFormattedText(0, this.text.Length, context.CurFont.Font, context.ForeColor);
				}
				CanvasItem.s_drawText.DrawText(context.Graphics, CanvasItem.s_temp);
				CanvasItem.s_drawText.DisposeCachedResources();
			}
			catch (OverflowException)
			{
			}
		}

		/// <summary>
		/// Gets a value indicating the string text to draw.
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
		}
        /// <summary>
        /// Gets a value indicating the rectangle in which to draw the text.
        /// </summary>
        public RectangleF Bounds
        {
            get
            {
                // Returns the stored rectangle, not the one enlarged during Render.
                return RectangleF.FromLTRB(this.left, this.top, this.left + this.width, this.top + this.height);
            }
        }
	}
}

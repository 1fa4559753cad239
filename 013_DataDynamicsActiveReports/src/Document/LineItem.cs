using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// LineItem
	/// </summary>
	public class LineItem : CanvasItem
	{
		/// <summary>
		/// Parameterless constructor used only by CreateRead, which fills the fields through Read.
		/// </summary>
		private LineItem():base(CanvasType.LineItem)
		{}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LineItem(float x1, float y1, float x2, float y2):base(CanvasType.LineItem)
		{
			this.m_x1 = x1;
			this.m_x2 = x2;
			this.m_y1 = y1;
			this.m_y2 = y2;
		}

		public override CanvasItem Clone()
		{
			return new LineItem(this.m_x1,this.m_y1,this.m_x2,this.m_y2);
		}

		/// <summary>
		/// Returns a string that represents the current object
		/// </summary>
		public override string ToString()
		{
			return String.Format("LineItem X1: {0:0.0000} Y1: {1:0.0000} X2: {2:0.0000} Y2: {3:0.0000}",m_x1,m_y1,m_x2,m_y2);
		}

		/// <summary>
		/// Read a <see cref="LineItem"/> object from a <see cref="BinaryReader"/>
		/// </summary>
		public static LineItem CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			LineItem l = new LineItem();
			l.Read(reader, fileVersion);
			return l;
		}

		internal override void Read(BinaryReader reader,Int16 fileVersion)
		{
			// Files before version 3 store coordinates as 32-bit twips after a 16-bit reserved
			// field; later files store inches as singles.
			if (fileVersion < (Int16)3)
			{
				// Skips the reserved field so the four coordinates line up; Write emits a zero
				// here for the same layout.
				reader.ReadInt16();
				this.m_x1 = (float)UnitConverter.TwipsToInchesX(reader.ReadInt32());
				this.m_y1 = (float)UnitConverter.TwipsToInchesY(reader.ReadInt32());
				this.m_x2 = (float)UnitConverter.TwipsToInchesX(reader.ReadInt32());
				this.m_y2 = (float)UnitConverter.TwipsToInchesY(reader.ReadInt32());
			}
			else
			{
				this.m_x1 = reader.ReadSingle();
				this.m_y1 = reader.ReadSingle();
				this.m_x2 = reader.ReadSingle();
				this.m_y2 = reader.ReadSingle();
			}
		}

		internal override void Write(BinaryWriter writer, Int16 fileVersion)
		{
			// The base header must be written first so the reader can identify the item before its
			// payload.
			base.Write (writer, fileVersion);

			if( fileVersion < (Int16)3 )
			{
				short reserved = 0;
				writer.Write(reserved);
				writer.Write(UnitConverter.ToTwipsX(this.m_x1));
				writer.Write(UnitConverter.ToTwipsY(this.m_y1));
				writer.Write(UnitConverter.ToTwipsX(this.m_x2));
				writer.Write(UnitConverter.ToTwipsY(this.m_y2));
			}
			else
			{
				writer.Write(this.m_x1);
				writer.Write(this.m_y1);
				writer.Write(this.m_x2);
				writer.Write(this.m_y2);
			}
		}

		internal override void Render(RenderContext context)
		{
			try
			{
				if (context.Printing)
				{
					// Printing works in hundredths of an inch, so 1.5 inches from origin 0 becomes
					// 150.
					drawBounds.X = 100F*(context.origin.X+this.m_x1);
					drawBounds.Y = 100F*(context.origin.Y+this.m_y1);
					// Width and Height hold the end point rather than a size, since DrawLine takes
					// two points.
					drawBounds.Width = 100F*(context.origin.X+this.m_x2);
					drawBounds.Height = 100F*(context.origin.Y+this.m_y2);
				}
				else
				{
					// On screen inches become device pixels, so 1.5 inches at 96 DPI gives 144.
					drawBounds.X = context.Graphics.DpiX * (context.origin.X + this.m_x1);
					drawBounds.Y = context.Graphics.DpiY * (context.origin.Y + this.m_y1);
					drawBounds.Width = context.Graphics.DpiX * (context.origin.X + this.m_x2);
					drawBounds.Height = context.Graphics.DpiY * (context.origin.Y + this.m_y2);
				}
				context.Graphics.DrawLine(context.Pen, drawBounds.X, drawBounds.Y, drawBounds.Width, drawBounds.Height);
			}
			catch(OverflowException)
			{
			}
		}

		/// <summary>
		/// X coordinate of the start point of the line in inches
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public float X1
		{
			get
			{
				return this.m_x1;
			}
			set
			{
				this.m_x1 = value;
			}
		}

		/// <summary>
		/// Y coordinate of the start point of the line in inches
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public float Y1
		{
			get
			{
				return this.m_y1;
			}
			set
			{
				this.m_y1 = value;
			}
		}

		/// <summary>
		/// X coordinate of the end point of the line in inches
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public float X2
		{
			get
			{
				return this.m_x2;
			}
			set
			{
				this.m_x2 = value;
			}
		}

		/// <summary>
		/// Y coordinate of the end point of the line in inches
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public float Y2
		{
			get
			{
				return this.m_y2;
			}
			set
			{
				this.m_y2 = value;
			}
		}

		/// <summary>
		/// Returns a <see cref="RectangleF"/> that represents the 
		/// bounding box of the current line item.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public RectangleF Bounds
		{
			// Min and Max keep the box correct when the line runs right to left or bottom to top.
			get
			{
				return RectangleF.FromLTRB(
					Math.Min(this.m_x1,this.m_x2), Math.Min(this.m_y1,this.m_y2),
					Math.Max(this.m_x1,this.m_x2),Math.Max(this.m_y1,this.m_y2)
					);
			}
		}

		private float m_x1,m_x2;
		private float m_y1, m_y2;
	}
}

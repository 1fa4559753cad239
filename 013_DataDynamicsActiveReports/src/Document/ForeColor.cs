using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// <see cref="ForeColor"/> contains information needed to specify
	/// the pen color used for all subsequent rendering to a <see cref="Page"/>
	/// </summary>
	public class ForeColor : CanvasItem
	{
		/// <summary>
		/// Parameterless constructor used only by CreateRead, which fills the fields through Read.
		/// </summary>
		private ForeColor():base(CanvasType.ForeColor)
		{}

		internal ForeColor(Color crFore):base(CanvasType.ForeColor)
		{
			this.m_crFore = crFore;
		}

		/// <summary>
		/// Create a copy of this <see cref="CanvasItem"/>
		/// </summary>
		public override CanvasItem Clone()
		{
			return new ForeColor(this.m_crFore);
		}

		/// <summary>
		/// Returns a string that represents the current object
		/// </summary>
		public override string ToString()
		{
			// Rebuilding the colour from ARGB prints its component values, not a known colour
			// name.
			return String.Format("ForeColor Color: {0}", Color.FromArgb(this.m_crFore.ToArgb()));
		}

		/// <summary>
		/// Read a <see cref="ForeColor"/> object from a <see cref="BinaryReader"/>
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public static ForeColor CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			ForeColor fc = new ForeColor();
			fc.Read(reader, fileVersion);
			return fc;
		}

		internal override void Read(BinaryReader reader, Int16 fileVersion)
		{
			if (fileVersion < (Int16)3)
			{
				// Old files store 00BBGGRR after a reserved field; red is the low byte and the
				// result is fully opaque.
				reader.ReadInt16();
				UInt32 n = reader.ReadUInt32();
				this.m_crFore = Color.FromArgb((byte)(n & 0xFF), 
					(byte)((n>>8) & 0xFF), 
					(byte)((n>>16) & 0xFF) );
			}
			else
			{
				Int32 v = reader.ReadInt32();
				this.m_crFore = Color.FromArgb(v);
			}
		}

		internal override void Write(BinaryWriter writer, Int16 fileVersion)
		{
			base.Write (writer, fileVersion);

			if (fileVersion < (Int16)3)
			{
				short reserved = 0;
				writer.Write(reserved);

				// Alpha is dropped, so a translucent colour is written as opaque in old files.
				int n = (int) ((int)this.m_crFore.R + ((int)this.m_crFore.G<<8) + ((int)this.m_crFore.B<<16));
				//SAVE COLOR AS 00BBGGRR
				writer.Write(n);
			}
			else
			{
				//SAVE COLOR AS AARRGGBB
				writer.Write(this.m_crFore.ToArgb());
			}
		}

		internal override void Render(RenderContext context)
		{
			// Sets the pen colour for every item that follows, so this item must come before the
			// shapes it colours.
			context.ForeColor = this.m_crFore;
		}

		/// <summary>
		/// Returns the color used to render.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public Color Color
		{
			get
			{
				return this.m_crFore;
			}
		}

		private Color m_crFore = Color.Empty;
	}
}

using System;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// <see cref="TextAngle"/> contains information needed to specify
	/// text rotation when rendering to a <see cref="Page"/>
	/// </summary>
	public class TextAngle : CanvasItem
	{
		/// <summary>
		/// Parameterless constructor used only by CreateRead, which fills the fields through Read.
		/// </summary>
		private TextAngle():base(CanvasType.TextAngle)
		{}

		internal TextAngle(int textAngle):base(CanvasType.TextAngle)
		{
			this.m_nTextAngle = textAngle;
		}

		/// <summary>
		/// Create a copy of this <see cref="CanvasItem"/>
		/// </summary>
		public override CanvasItem Clone()
		{
			return new TextAngle(this.m_nTextAngle);
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return String.Format("TextAngle TextAngle: {0}", this.m_nTextAngle);
		}

		/// <summary>
		/// Read a <see cref="TextAngle"/> object from a <see cref="BinaryReader"/>
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public static TextAngle CreateRead(BinaryReader reader, Int16 fileVersion)
		{
			TextAngle ta = new TextAngle();
			ta.Read(reader, fileVersion);
			return ta;
		}

		internal override void Read(BinaryReader reader, Int16 fileVersion)
		{
			if (fileVersion < (Int16)3)
			{
				reader.ReadInt16();
				// Files before version 3 store the angle with the opposite sign, so 90 on disk
				// reads as -90.
				this.m_nTextAngle = -reader.ReadInt32();
			}
			else
			{
				this.m_nTextAngle = reader.ReadInt32();
			}
		}

		internal override void Write(BinaryWriter writer, Int16 fileVersion)
		{
			base.Write (writer, fileVersion);

			if( fileVersion < (Int16)3 )
			{
				short reserved = 0;
				writer.Write(reserved);
				// The sign is flipped back on writing, so an old file written here reads back to
				// the same value.
				writer.Write(-this.m_nTextAngle);
			}
			else
			{
				writer.Write(this.m_nTextAngle);
			}
		}

		internal override void Render(RenderContext context)
		{
			// Applies to all text rendered after this item until another TextAngle changes it.
			context.TextAngle = this.m_nTextAngle;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public int Angle
		{
			get
			{
				return this.m_nTextAngle;
			}
		}

		private int m_nTextAngle = 0;
	}
}

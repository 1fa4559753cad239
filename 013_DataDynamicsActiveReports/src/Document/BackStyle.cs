using System;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents the background drawing style based on BackStyleOpaque and BackStyleTransparent commands.
	/// </summary>
	public class BackStyle : CanvasItem
	{
		internal BackStyle( CanvasType ctType ) : base( ctType ) {}
		/// <summary>
		/// Clones the BackStyle object.
		/// </summary>
		/// <returns>An copy of this CanvasItem.</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override CanvasItem Clone()
		{
			return new BackStyle((CanvasType)type);
		}

		/// <summary>
		/// Converts the value of this instance to its equivalent string representation.
		/// </summary>
		/// <returns>String that represents the value of this object.</returns>
		public override string ToString()
		{
			switch((CanvasType)type)
			{
				case CanvasType.BackStyleTransparent:
					return String.Format( "BackStyle: BackStyleTransparent" );
				case CanvasType.BackStyleOpaque:
					return String.Format( "BackStyle : BackStyleOpaque" );
			}
			return String.Format( "BackStyle" );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public static BackStyle Read(BinaryReader reader, CanvasType type, short fileVersion)
		{
			// No payload follows this command in the stream.
			BackStyle ret = new BackStyle(type);

			return ret;
		}

		internal override void Render(RenderContext context)
		{
			// Any type other than transparent is treated as opaque.
			if (CanvasType.BackStyleTransparent == (CanvasType)this.type)
			{
				context.BackStyleTransparent = true;
			}
			else
			{
				context.BackStyleTransparent = false;
			}
		}
	}
}

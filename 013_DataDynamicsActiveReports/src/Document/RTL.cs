using System;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents left-to-right or right-to-left reading order based on the LeftToRight
	/// and RightToLeft commands.
	/// </summary>
	public class RTL : CanvasItem
	{
		internal RTL(CanvasType ctType) : base(ctType)
		{
		}

		/// <summary>
		/// Generates a new RTL object.
		/// </summary>
		/// <param name="rightToLeft">Specifies either right-to-left or left-to-right reading order. TRUE selects right-to-left, FALSE selects left-to-right reading order.</param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public RTL(bool rightToLeft) : base(CanvasType.LeftToRight)
		{
			if (rightToLeft)
			{
				type = CanvasType.RightToLeft;
			}
			else
			{
				type = CanvasType.LeftToRight;
			}
		}
		/// <summary>
		/// Clones the RTL object.
		/// </summary>
		/// <returns>An copy of this CanvasItem.</returns>
		public override CanvasItem Clone()
		{
		    return new RTL((CanvasType) type);
		}

		/// <summary>
		/// Converts the value of this instance to its equivalent string representation.
		/// </summary>
		/// <returns>String that represents the value of this object.</returns>
		public override string ToString()
		{
			switch((CanvasType)this.type)
			{
				case CanvasType.RightToLeft:
					return String.Format( "RTL: RightToLeft" );
				case CanvasType.LeftToRight:
					return String.Format( "RTL: LeftToRight" );
			}
			return String.Format( "RTL" );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public static RTL Read(BinaryReader reader, CanvasType type, short fileVersion)
		{
			// Reading order commands have no payload, so only the type is kept.
			RTL ret = new RTL(type);

			return ret;
		}

		internal override void Render(RenderContext context)
		{
			// Sets state that persists for all later text until the next RTL command.
			switch((CanvasType)type)
			{
				case CanvasType.LeftToRight:
					context.state.rightToLeft = false;
					break;
				case CanvasType.RightToLeft:
					context.state.rightToLeft = true;
					break;
			}
		}
	}
}

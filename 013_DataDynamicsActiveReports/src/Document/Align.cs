using System;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents standard horizontal and vertical text alignment.
	/// </summary>
	/// <remarks>
	/// This class is used for the following command types: AlignLeft, AlignRight,
	/// AlignCenter, AlignJustify, AlignTop, AlignMiddle, AlignBottom.
	/// </remarks>
	public class Align : CanvasItem
	{
		internal Align( CanvasType ctType ) : base( ctType ) {}
		/// <summary>
		/// Generates a new Align object.
		/// </summary>
		/// <param name="theTextAlignment">The horizontal text alignment. Allowed values are Left, Right, Center, and Justify.</param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public Align( TextAlignment theTextAlignment ) : base( CanvasType.AlignTop )
		{
			switch ( theTextAlignment )
			{
				case TextAlignment.Left:
					type = CanvasType.AlignLeft;
					break;
				case TextAlignment.Center:
					type = CanvasType.AlignCenter;
					break;
				case TextAlignment.Right:
					type = CanvasType.AlignRight;
					break;
        case TextAlignment.Justify:
          type = CanvasType.AlignJustify;
          break;
			}
		}
    /// <summary>
    /// Clones the Align object.
    /// </summary>
    /// <returns>An copy of this CanvasItem.</returns>
    public override CanvasItem Clone()
    {
      return new Align((CanvasType)type);
    }

		/// <summary>
		/// Generates a new Align object.
		/// </summary>
		/// <param name="theVerticalTextAlignment">Specifies the vertical text alignment.</param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public Align( VerticalTextAlignment theVerticalTextAlignment ) : base( CanvasType.AlignTop )
		{
			switch ( theVerticalTextAlignment )
			{
				case VerticalTextAlignment.Top:
					type = CanvasType.AlignTop;
					break;
				case VerticalTextAlignment.Middle:
					type = CanvasType.AlignMiddle;
					break;
				case VerticalTextAlignment.Bottom:
					type = CanvasType.AlignBottom;
					break;
			}
		}
        
        internal override void Write(BinaryWriter writer, short fileVersion)
        {
            CanvasType ctType = (CanvasType) type;
            // The legacy format has no justify command, so it is written as left alignment and
            // read back as left.
            if (fileVersion < 3 && ctType == CanvasType.AlignJustify)
                ctType = CanvasType.AlignLeft;
            
            // Only the command code is written; these commands carry no payload.
            writer.Write     ((short) ctType);
        }
		/// <summary>
		/// Converts the value of this instance to its equivalent string representation.
		/// </summary>
		/// <returns>String that represents the value of this object.</returns>
		public override string ToString()
		{
			switch((CanvasType)type)
			{
				case CanvasType.AlignLeft:
					return String.Format( "Align: AlignLeft" );
				case CanvasType.AlignRight:
					return String.Format( "Align: AlignRight" );
				case CanvasType.AlignCenter:
					return String.Format( "Align: AlignCenter" );
				case CanvasType.AlignTop:
					return String.Format( "Align: AlignTop" );
				case CanvasType.AlignMiddle:
					return String.Format( "Align: AlignMiddle" );
				case CanvasType.AlignBottom:
					return String.Format( "Align: AlignBottom" );
        case CanvasType.AlignJustify:
          return String.Format("Align: AlignJustify");
            }
			return String.Format( "Align" );
    }

		[EditorBrowsable( EditorBrowsableState.Never )]
		public static Align Read(BinaryReader reader, CanvasType type, short fileVersion)
		{
			// Alignment commands carry no payload; the type read from the stream is all the state.
			Align ret = new Align(type);

			return ret;
		}

		internal override void Render(RenderContext context)
		{
			// Horizontal and vertical commands each change only their own axis in the shared
			// render state, which carries over to later text items.
			switch((CanvasType)type)
			{
                case CanvasType.AlignLeft:			context.state.textAlign = TextAlignment.Left; 		break;
                case CanvasType.AlignCenter:		context.state.textAlign = TextAlignment.Center;     break;
                case CanvasType.AlignRight:			context.state.textAlign = TextAlignment.Right; 	    break;
                case CanvasType.AlignJustify:       context.state.textAlign = TextAlignment.Justify;	break;
                case CanvasType.AlignTop:			context.state.verticalAlign = VerticalTextAlignment.Top; 	    break;
                case CanvasType.AlignMiddle:		context.state.verticalAlign = VerticalTextAlignment.Middle;	    break;
                case CanvasType.AlignBottom:	    context.state.verticalAlign = VerticalTextAlignment.Bottom; 	break;
			}
		}
	}
}

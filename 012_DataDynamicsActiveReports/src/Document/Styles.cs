/*
 * Defines canvas items that carry no data beyond their CanvasType and change the render state for
 * the items that follow. Each static Read builds the item from a type that has already been read
 * and consumes no bytes from the reader. Render either saves or restores the Graphics clip through
 * context.stkClipRegions, or sets alignment, text direction or word wrap on
 * context.TextLayoutStyle, or sets the BackStyleTransparent flag. Because these items change
 * shared context state, where they sit in the item list decides how the later text is formatted.
 */
namespace DataDynamics.ActiveReports.Document
{
	using System.IO;
	using System.Drawing;

	/// <summary>
	/// CanvasPlus item to save and restore the clip region
	/// </summary>
	public class ClipRect : CanvasItem
	{
		public ClipRect( CanvasType ctType ) : base( ctType )
		{
		}

		/// <summary>
		/// Create a copy of this object
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			return new ClipRect( m_type );
		}

		public override string ToString()
		{
			return string.Format(
				( CanvasType.PushClipRect == m_type )
				? "PushClipRect"
				: "PopClipRect" 
				);
		}

		/// <summary>
		/// Consumes nothing, because the type already read selects push or pop.
		/// </summary>
		public static ClipRect Read(BinaryReader reader, CanvasType type, short fileVersion)
		{
			ClipRect clipRect = new ClipRect(type);

			return clipRect;
		}

		internal override void Render( RenderContext context )
		{
			if ( CanvasType.PushClipRect == m_type )
			{
				// Push only saves the current clip; it does not change the clip.
				System.Drawing.Region oldRegion = context.Graphics.Clip;
				context.stkClipRegions.Push(oldRegion);
			}
			else
			{
				// A pop with an empty stack is ignored, so an unmatched pop leaves the current
				// clip as it is.
				if (context.stkClipRegions.Count > 0)
				{
					System.Drawing.Region oldRegion = (System.Drawing.Region) context.stkClipRegions.Pop();
					context.Graphics.SetClip(oldRegion);
				}
			}
		}
	}

	/// <summary>
	/// CanvasPlus item to set text alignment
	/// </summary>
	public class Align : CanvasItem
	{
		internal Align( CanvasType ctType ) : base( ctType )
		{
		}
		
		/// <summary>
		/// The base type AlignTop is kept when no case matches, so an unlisted horizontal value
		/// turns into a vertical Top setting when rendered.
		/// </summary>
		public Align( TextAlignment theTextAlignment ) : base( CanvasType.AlignTop )
		{
			switch (theTextAlignment)
			{
				case TextAlignment.Left:
					m_type = CanvasType.AlignLeft;
					break;

				case TextAlignment.Center:
					m_type = CanvasType.AlignCenter;
					break;

				case TextAlignment.Right: 
					m_type = CanvasType.AlignRight;
					break;

				case TextAlignment.Justify:
					m_type = CanvasType.AlignJustify;
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Create a copy of this object
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			return new Align( m_type );
		}

		/// <summary>
		/// An unlisted value keeps AlignTop, just as it does for the horizontal overload.
		/// </summary>
		public Align( VerticalTextAlignment theVerticalTextAlignment ) : base( CanvasType.AlignTop )
		{
			switch (theVerticalTextAlignment)
			{
				case VerticalTextAlignment.Top:
					m_type = CanvasType.AlignTop;
					break;

				case VerticalTextAlignment.Middle:
					m_type = CanvasType.AlignMiddle;
					break;

				case VerticalTextAlignment.Bottom:
					m_type = CanvasType.AlignBottom;
					break;

				default:
					break;
			}
		}

		public override string ToString()
		{
			return string.Format("Align");
		}

		public static Align Read(BinaryReader reader, CanvasType type, short fileVersion)
		{
			Align align = new Align(type);
			return align;
		}
		
		/// <summary>
		/// Each type changes only one of the two alignments and leaves the other as an earlier item
		/// set it. TextAngle and any unlisted type change nothing.
		/// </summary>
		internal override void Render( RenderContext context )
		{
			switch ( m_type )
			{
				case CanvasType.AlignLeft:
					context.TextLayoutStyle.Alignment = TextAlignment.Left;
					break;

				case CanvasType.AlignCenter:
					context.TextLayoutStyle.Alignment = TextAlignment.Center;
					break;

				case CanvasType.AlignRight:
					context.TextLayoutStyle.Alignment = TextAlignment.Right;
					break;

				case CanvasType.AlignJustify:
					context.TextLayoutStyle.Alignment = TextAlignment.Justify;
					break;

				case CanvasType.AlignTop:
					context.TextLayoutStyle.VerticalAlignment = VerticalTextAlignment.Top;
					break;

				case CanvasType.AlignMiddle:
					context.TextLayoutStyle.VerticalAlignment = VerticalTextAlignment.Middle;
					break;

				case CanvasType.AlignBottom:
					context.TextLayoutStyle.VerticalAlignment = VerticalTextAlignment.Bottom;
					break;

				case CanvasType.TextAngle:
					break;
			}
		}
	}

	/// <summary>
	/// CanvasPlus item to set text direction
	/// </summary>
	public class RTL : CanvasItem
	{
		internal RTL( CanvasType ctType ) : base( ctType )
		{
		}
		
		/// <summary>
		/// Stores one of two types, so Clone and Read keep the direction through m_type alone.
		/// </summary>
		public RTL( bool rightToLeft ) : base( CanvasType.LeftToRight )
		{
			if ( rightToLeft )
				m_type = CanvasType.RightToLeft;
			else
				m_type = CanvasType.LeftToRight;
		}

		/// <summary>
		/// Create a copy of this object
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			return new RTL( m_type );
		}

		public override string ToString()
		{
			return string.Format("RTL");
		}

		public static RTL Read(BinaryReader reader, CanvasType type, short fileVersion)
		{
			RTL rtl = new RTL(type);
			return rtl;
		}

		internal override void Render( RenderContext context )
		{
			// Any type other than these two leaves RightToLeft unchanged.
			switch ( m_type )
			{
				case CanvasType.LeftToRight:
					context.TextLayoutStyle.RightToLeft = false;
					break;

				case CanvasType.RightToLeft:
					context.TextLayoutStyle.RightToLeft = true;
					break;
			}
		}
	}

	/// <summary>
	/// CanvasPlus item to set background formatting
	/// </summary>
	public class BackStyle : CanvasItem
	{
		internal BackStyle( CanvasType ctType ) : base( ctType )
		{
		}

		/// <summary>
		/// Create a copy of this object
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			return new BackStyle( m_type );
		}

		public override string ToString()
		{
			return string.Format("BackStyle");
		}

		public static BackStyle Read(BinaryReader reader, CanvasType type, short fileVersion)
		{
			BackStyle backStyle = new BackStyle(type);
			return backStyle;
		}

		internal override void Render( RenderContext context )
		{
			// Any type other than BackStyleTransparent clears the flag.
			if ( CanvasType.BackStyleTransparent == m_type )
				context.BackStyleTransparent = true;
			else
				context.BackStyleTransparent = false;
		}
	}

	/// <summary>
	/// CanvasPlus item to turn on and off word wrap formatting
	/// </summary>
	public class WordWrap : CanvasItem
	{
		internal WordWrap( CanvasType ctType ) : base( ctType )
		{
		}

		/// <summary>
		/// Create a copy of this object
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			return new WordWrap( m_type );
		}

		public override string ToString()
		{
			if ( m_type == CanvasType.WordWrapOn )
				return "WordWrapOn";
			else
				return "WordWrapOff";
		}

		public static WordWrap Read(BinaryReader reader, CanvasType type, short fileVersion)
		{
			WordWrap wordWrap = new WordWrap(type);
			return wordWrap;
		}

		internal override void Render( RenderContext context )
		{
			// Any type other than WordWrapOn turns wrapping off.
			context.TextLayoutStyle.WordWrap = ( m_type == CanvasType.WordWrapOn );
		}
	}

}

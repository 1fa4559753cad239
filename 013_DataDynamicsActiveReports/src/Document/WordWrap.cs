using System;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents word wrapping behavior based on the WordWrapOn and WordWrapOff commands.
	/// </summary>
	public class WordWrap : CanvasItem
	{
		/// <summary>
		/// Generates a new WordWrap object.
		/// </summary>
		/// <param name="ctType">The CanvasType of the created WordWrap object. Either CanvasType.WordWrapOn or CanvasType.WordWrapOff</param>
		internal WordWrap( CanvasType ctType ) : base( ctType ) {}
		/// <summary>
		/// Clones the WordWrap object.
		/// </summary>
		/// <returns>An copy of this CanvasItem.</returns>
		public override CanvasItem Clone()
		{
			return new WordWrap((CanvasType)type);
		}

		/// <summary>
		/// Converts the value of this instance to its equivalent string representation.
		/// </summary>
		/// <returns>String that represents the value of this object.</returns>
		public override string ToString()
		{
			if (CanvasType.WordWrapOn == (CanvasType)this.type)
			{
				return "WordWrapOn";
			}
			return "WordWrapOff";
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public static WordWrap Read(BinaryReader reader, CanvasType type, short fileVersion)
		{
			// The command has no payload; the type alone decides on or off.
			WordWrap ret = new WordWrap(type);

			return ret;
		}

		internal override void Render(RenderContext context)
		{
			// Any type other than WordWrapOn turns wrapping off for later text items.
			context.state.wordWrap = (CanvasType.WordWrapOn == (CanvasType)this.type);
		}
	}
}

using System;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents the clipping region based on the PushClipRect and PopClipRect commands.
	/// </summary>
	public class ClipRect : CanvasItem
	{
		/// <summary>
		/// Generates a new ClipRect object.
		/// </summary>
		/// <param name="ctType">The CanvasType of the ClipRect. Either CanvasType.PushClipRect or CanvasType.PopClipRect </param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public ClipRect( CanvasType ctType ) : base( ctType ) {}
		/// <summary>
		/// Clones the Canvas Item.
		/// </summary>
		/// <returns>An exact copy of this CanvasItem.</returns>
		public override CanvasItem Clone()
		{
			// The push or pop kind is the only state, so copying the type is enough.
			return new ClipRect(type);
		}
		/// <summary>
		/// Converts the value of this instance to its equivalent string representation.
		/// </summary>
		/// <returns>String that represents the value of this object.</returns>
		public override string ToString()
		{
			return String.Format( CanvasType.PushClipRect == (CanvasType)this.type ? "PushClipRect" : "PopClipRect" );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public static ClipRect Read(BinaryReader reader, CanvasType type, short fileVersion)
		{
			// Both clip commands have no payload, so nothing is read from the stream.
			return new ClipRect(type);
		}
        
		internal override void Render(RenderContext context)
		{
			if (CanvasType.PushClipRect == (CanvasType)this.type)
			{
				// Push saves the current clip on the context stack. Pop restores it, so pushes and
				// pops must pair up.
				System.Drawing.Region clip = context.Graphics.Clip;
				context.stkClipRegions.Push(clip);
			}
			else
			{
				// An unmatched pop does nothing, which leaves the current clip in place.
				if (context.stkClipRegions.Count > 0)
				{
					System.Drawing.Region clip = (System.Drawing.Region)context.stkClipRegions.Pop();
					context.Graphics.SetClip(clip, System.Drawing.Drawing2D.CombineMode.Replace);
				}
			}
		}
	}
}

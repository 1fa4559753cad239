/*
 * Marks a point in the item stream with no data of its own. It writes only the base item data and
 * reads nothing, and when rendered it resets the render context, so later items draw from that
 * reset state.
 */
using System.ComponentModel;
using System.IO;

namespace DataDynamics.ActiveReports.Document
{
	public class ResetContext : CanvasItem
	{
		internal ResetContext() : base( CanvasType.ResetContext )
		{}

		public override CanvasItem Clone()
		{
			return new ResetContext();
		}

		public override string ToString()
		{
			return string.Format( "ResetContext" );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public static ResetContext CreateRead( BinaryReader reader, short fileVersion )
		{
			return new ResetContext();
		}

		internal override void Read( BinaryReader reader, short fileVersion )
		{ }

		internal override void Write( BinaryWriter writer, short fileVersion )
		{
			base.Write( writer, fileVersion );
		}

		internal override void Render( RenderContext context )
		{
			context.Reset();
		}
	}
}

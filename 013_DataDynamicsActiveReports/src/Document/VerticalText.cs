using System;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Vertical text flag
	/// </summary>
	public class VerticalText : CanvasItem
	{
		#region Data members

		/// <summary>
		/// Vertical text flag
		/// </summary>
		private Boolean vertical;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		private VerticalText() : base( CanvasType.VerticalText )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="verticalText"></param>
		internal VerticalText( bool verticalText ) : base( CanvasType.VerticalText )
		{
			// Stored as state; rendering applies it to the context for the items that follow.
			vertical = verticalText;
		}

		#endregion

		#region Methods and properties

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			return new VerticalText( vertical );
		}

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format( "VerticalText" );
		}

		/// <summary>
		/// Create object from file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static VerticalText CreateRead( BinaryReader reader, Int16 fileVersion )
		{
			VerticalText vt = new VerticalText();
			vt.Read( reader, fileVersion );

			return vt;
		}

		/// <summary>
		/// Read from binary file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		internal override void Read( BinaryReader reader, Int16 fileVersion )
		{
			// One boolean byte in all file versions.
			vertical = reader.ReadBoolean();
		}

		/// <summary>
		/// Write to binary file stream
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="fileVersion"></param>
		internal override void Write( BinaryWriter writer, Int16 fileVersion )
		{
			base.Write( writer, fileVersion );

			writer.Write( vertical );
		}

		#region IExportable members

		/// <summary>
		/// Render
		/// </summary>
		/// <param name="context"></param>
		internal override void Render( RenderContext context )
		{
			// Persists in the context until another VerticalText item changes it.
			context.VerticalText = vertical;
		}

		#endregion

		#endregion
	}
}

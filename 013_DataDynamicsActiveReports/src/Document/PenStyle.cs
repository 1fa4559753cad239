using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Pen Style
	/// </summary>
	public class PenStyle : CanvasItem
	{
		#region Data members

		/// <summary>
		/// Pen style
		/// </summary>
		private PenStyles style;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		private PenStyle() : base( CanvasType.PenStyle )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="psStyle"></param>
		internal PenStyle( PenStyles psStyle ) : base( CanvasType.PenStyle )
		{
			// Enum stored as Int16, so its values must fit that range to round-trip.
			style = psStyle;
		}

		#endregion

		#region Methods and properties

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			return new PenStyle( style );
		}

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format( "PenStyle" );
		}

		/// <summary>
		/// Create object from file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static PenStyle CreateRead( BinaryReader reader, Int16 fileVersion )
		{
			PenStyle ps = new PenStyle();
			ps.Read( reader, fileVersion );

			return ps;
		}

		/// <summary>
		/// Read from binary file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		internal override void Read( BinaryReader reader, Int16 fileVersion )
		{
			// Any Int16 is accepted, even one with no named PenStyles member.
			style = (PenStyles)reader.ReadInt16();
		}

		/// <summary>
		/// Write to binary file stream
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="fileVersion"></param>
		internal override void Write( BinaryWriter writer, Int16 fileVersion )
		{
			base.Write( writer, fileVersion );

			writer.Write( (Int16)style );
		}

		#region IExportable members

		/// <summary>
		/// Render
		/// </summary>
		/// <param name="context"></param>
		internal override void Render( RenderContext context )
		{
			// Sets the style for the lines drawn after this item in the page stream.
			context.PenStyle = style;
		}

		#endregion

		#endregion

		#region Serializer Access

		[EditorBrowsable( EditorBrowsableState.Never )]
		public PenStyles Style
		{
			get
			{
				return style;
			}
		}

		#endregion
	}
}

using System;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Pen thickness
	/// </summary>
	public class PenWidth : CanvasItem
	{
		#region Data members

		/// <summary>
		/// Pen thickness
		/// </summary>
		private Int16 thickness;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		private PenWidth() : base( CanvasType.PenWidth )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="penThickness"></param>
		internal PenWidth( Int16 penThickness ) : base( CanvasType.PenWidth )
		{
			// Units come from the caller; this class stores and passes the value unchanged.
			thickness = penThickness;
		}

		#endregion

		#region Methods and properties

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			return new PenWidth( this.thickness );
		}

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format( "PenWidth Thickness: {0}", this.thickness );
		}

		/// <summary>
		/// Create object from file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static PenWidth CreateRead( BinaryReader reader, Int16 fileVersion )
		{
			PenWidth pw = new PenWidth();
			pw.Read( reader, fileVersion );
			return pw;
		}

		/// <summary>
		/// Read from binary file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		internal override void Read( BinaryReader reader, Int16 fileVersion )
		{
			// One Int16 in every file version, with no range check.
			thickness = reader.ReadInt16();
		}

		/// <summary>
		/// Write to binary file stream
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="fileVersion"></param>
		internal override void Write( BinaryWriter writer, Int16 fileVersion )
		{
			base.Write( writer, fileVersion );

			writer.Write( thickness );
		}

		#region IExportable members

		/// <summary>
		/// Render
		/// </summary>
		/// <param name="context"></param>
		internal override void Render( RenderContext context )
		{
			// Sets the thickness for the lines drawn after this item until the next PenWidth.
			context.PenThickness = thickness;
		}

		#endregion

		#endregion

		[EditorBrowsable( EditorBrowsableState.Never )]
		public Int16 PenThickness
		{
			get
			{
				return thickness;
			}
		}
	}
}

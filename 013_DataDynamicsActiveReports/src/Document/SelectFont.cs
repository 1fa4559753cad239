using System;
using System.IO;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Select Font
	/// </summary>
	public class SelectFont : CanvasItem
	{
		#region Data members

		/// <summary>
		/// Font index
		/// </summary>
		private Int16 fontIndex;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		private SelectFont() : base( CanvasType.SelectFont )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fontIndex"></param>
		internal SelectFont( Int16 fontIndex ) : base( CanvasType.SelectFont )
		{
			// The index refers into the document font table, and context.SetFont resolves it when
			// rendering.
			this.fontIndex = fontIndex;
		}

		#endregion

		#region Methods and Properties

		/// <summary>
		/// Font index in the sys font three
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public Int16 FontIndex
		{
			get { return this.fontIndex; }
			set
			{
				this.fontIndex = value;
			}
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override CanvasItem Clone()
		{
			return new SelectFont( this.fontIndex );
		}

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format( "SelectFont FontIndex: {0}", this.fontIndex );
		}

		/// <summary>
		/// Create object from file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static SelectFont CreateRead( BinaryReader reader, Int16 fileVersion )
		{
			SelectFont sf = new SelectFont();
			sf.Read( reader, fileVersion );

			return sf;
		}

		/// <summary>
		/// Read from binary file stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		internal override void Read( BinaryReader reader, Int16 fileVersion )
		{
			// Same layout in every file version: one Int16 with no version branch.
			this.fontIndex = reader.ReadInt16();
		}

		/// <summary>
		/// Write to binary file stream
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="fileVersion"></param>
		internal override void Write( BinaryWriter writer, Int16 fileVersion )
		{
			base.Write( writer, fileVersion );

			// Base header first, then the index, which is what CreateRead expects after the
			// header.
			writer.Write( this.fontIndex );
		}

		#region IExportable members

		/// <summary>
		/// Render
		/// </summary>
		/// <param name="context"></param>
		internal override void Render( RenderContext context )
		{
			// Changes the font for all items rendered after this one, not just a single drawing.
			context.SetFont( this.fontIndex );
		}

		#endregion

		#endregion
	}
}

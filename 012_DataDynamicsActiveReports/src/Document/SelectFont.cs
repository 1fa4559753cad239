namespace DataDynamics.ActiveReports.Document
{
	using System.IO;

	/// <summary>
	/// CanvasPlus item to select the font used for the following text
	/// </summary>
	public class SelectFont : CanvasItem
	{
		short m_nFontIndex;
		
		private SelectFont() : base( CanvasType.SelectFont )
		{
		}
		
		internal SelectFont( short fontIndex ) : base( CanvasType.SelectFont )
		{
			m_nFontIndex = fontIndex;
		}

		/// <summary>
		/// The font index of the interested font.
		/// </summary>
		public short FontIndex
		{
			get { return m_nFontIndex; }
			set { m_nFontIndex = value; }
		}

		/// <summary>
		/// Create a copy of this object
		/// </summary>
		/// <returns></returns>
		public override CanvasItem Clone()
		{
			return new SelectFont( m_nFontIndex );
		}

		public override string ToString()
		{
			return string.Format("SelectFont FontIndex: {0}", m_nFontIndex );
		}

		/// <summary>
		/// Construct from an already opened stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="fileVersion"></param>
		public static SelectFont CreateRead(BinaryReader reader, short fileVersion)
		{
			SelectFont selectFont = new SelectFont();
			
			selectFont.Read(reader, fileVersion);
			return selectFont;
		}

		internal override void Read(BinaryReader reader, short fileVersion)
		{
			// index of the font to draw with
			m_nFontIndex = reader.ReadInt16();
		}

		internal override void Write(BinaryWriter writer, short fileVersion)
		{
			base.Write (writer, fileVersion);
			
			// Base header first, then the index as a short, in the same order Read uses.
			writer.Write(m_nFontIndex);
		}

    internal override void Render(RenderContext context)
    {
      context.SetFont(m_nFontIndex);
    }
  }
}

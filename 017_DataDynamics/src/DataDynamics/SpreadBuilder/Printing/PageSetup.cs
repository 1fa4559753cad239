namespace DataDynamics.SpreadBuilder.Printing
{
	using System.Drawing.Printing;
	using System.IO;

	/// <summary>
	/// Print settings of a sheet: margins, paper, orientation and fitting, written as the margin
	/// records and the SETUP record.
	/// </summary>
	public class PageSetup
	{
		/// <summary>Margins in points; the defaults are the usual 0.75 and 1 inch.</summary>
		public float LeftMargin = 54f;
		public float RightMargin = 54f;
		public float TopMargin = 72f;
		public float BottomMargin = 72f;
		public PaperKind PaperSize = PaperKind.Letter;
		public PagePrintOrientation Orientation = PagePrintOrientation.Portrait;
		/// <summary>Pages to fit the sheet on; 0 leaves that direction unfitted.</summary>
		public short FitToPagesWide;
		public short FitToPagesTall;

		/// <summary>Whether the sheet is scaled to fit <see cref="FitToPagesWide"/> by <see cref="FitToPagesTall"/> pages.</summary>
		public bool FitToPage
		{
			get { return FitToPagesWide != 0 || FitToPagesTall != 0; }
		}

		internal void WriteToBiff(BinaryWriter biffWriter)
		{
			WriteMargin(biffWriter, BiffFunctionIds.PageMargins_Left, LeftMargin);
			WriteMargin(biffWriter, BiffFunctionIds.PageMargins_Right, RightMargin);
			WriteMargin(biffWriter, BiffFunctionIds.PageMargins_Top, TopMargin);
			WriteMargin(biffWriter, BiffFunctionIds.PageMargins_Bottom, BottomMargin);

			biffWriter.Write((ushort)0xA1);		// SETUP
			biffWriter.Write((ushort)34);
			biffWriter.Write((ushort)PaperSize);
			biffWriter.Write((ushort)100);		// scale
			biffWriter.Write((ushort)1);		// first page number
			biffWriter.Write((ushort)FitToPagesWide);
			biffWriter.Write((ushort)FitToPagesTall);
			// Bit 1 is portrait; bit 2 (settings not valid) stays clear.
			biffWriter.Write((ushort)(Orientation == PagePrintOrientation.Portrait ? 0x02 : 0x00));
			biffWriter.Write((ushort)600);		// horizontal resolution
			biffWriter.Write((ushort)600);		// vertical resolution
			biffWriter.Write(0.5);				// header margin, inches
			biffWriter.Write(0.5);				// footer margin, inches
			biffWriter.Write((ushort)1);		// copies
		}

		private static void WriteMargin(BinaryWriter biffWriter, BiffFunctionIds id, float points)
		{
			PageMargin margin = new PageMargin(id);
			margin.MarginSize = points / 72.0;
			margin.Write(biffWriter);
		}
	}
}

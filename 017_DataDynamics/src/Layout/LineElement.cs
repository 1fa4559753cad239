using DataDynamics.ActiveReports.Document;
using DataDynamics.SpreadBuilder;
using DataDynamics.SpreadBuilder.Imaging;
using CanvasIteration;

namespace Layout
{
	/// <summary>
	/// Representation of a line in the page layout, written through Render as a floating line.
	/// </summary>
	internal class LineElement : LayoutElement
	{
		private readonly bool rising;

		public LineElement(LineItem line, StyleContext styleContext)
			: base(line.Bounds, styleContext)
		{
			rising = (line.X2 - line.X1) * (line.Y2 - line.Y1) < 0;
		}

		/// <summary>
		/// Anchored like ImageItem; a horizontal or vertical line keeps both ends at the start offset.
		/// </summary>
		public override void Render(DDSheet sheet, int xlStartRow, int xlStartCol, int xlEndRow, int xlEndCol, bool useCellMerging)
		{
			LineInfo line = new LineInfo();
			line.colL = (short)xlStartCol; line.dxL = 0x0a; line.rwT = (short)xlStartRow; line.dyT = 0x05;
			line.colR = (short)xlEndCol; line.dxR = bounds.Width == 0 ? line.dxL : (short)0x3f6;
			line.rwB = (short)xlEndRow; line.dyB = bounds.Height == 0 ? line.dyT : (short)0x3f2;
			line.iQu = rising ? ObjectDirection.LowerLeftToUpperRight : ObjectDirection.UpperLeftToLowerRight;
			line.Color = styleContext.ForeColor;
			line.Weight = styleContext.PenWidth / 2;	// the pen is in 1/144 inch (half points), as Line draws it; 0 is a hairline
			sheet.AddLine(line);
		}

		public override void RenderStyle(CellRenderer cell) { }
		public override bool HasContent { get { return false; } }
		public override bool IsBackground { get { return false; } }
	}
}

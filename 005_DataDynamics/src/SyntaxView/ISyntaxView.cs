using System;

namespace SyntaxView
{
	/// <summary>
	/// Contract for the view that measures, paints and hit-tests source rows. Pixel positions map
	/// back to text through CharFromPixel.
	/// </summary>
	internal interface ISyntaxView
	{
		System.Drawing.Size MeasureRow(Rallador.SourceCode.SourceLine row, int Count);

		void RenderAll();

		/// <summary>
		/// This overload draws onto a caller-supplied Graphics instead of the view's own surface.
		/// </summary>
		void RenderAll(System.Drawing.Graphics g);

		/// <summary>
		/// Renders a specified row
		/// </summary>
		/// <param name="RowIndex">Index of row to render</param>	
		void RenderRow(int RowIndex);

		Rallador.SourceCode.CharPosition CharFromPixel(int X, int Y);

		void Resize();

		void InitGraphics();

		System.Drawing.Size MeasureString(string str);

	}	
}

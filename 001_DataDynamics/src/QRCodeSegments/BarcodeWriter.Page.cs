using System.Drawing;
using DataDynamics.ActiveReports.Document;

namespace QRCodeSegments
{
	internal partial class BarcodeWriter
	{
		/// <summary>
		/// Draws the symbol into a report page; the bounds are in inches, the bars are filled
		/// rectangles and a stacked or matrix symbol is the engine's picture.
		/// </summary>
		public void DrawTheBarCode(Page page, RectangleF bounds, string text)
		{
			if (BackColor != Color.Empty)
			{
				page.BackColor = BackColor;
				page.FillRect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			}
			if (!IsLinear)
			{
				Image image = SymbolImage(text);
				RectangleF fit = Fit(image, bounds);
				page.DrawImage(image, fit.X, fit.Y, fit.Width, fit.Height);
				return;
			}
			page.BackColor = ForeColor;
			foreach (RectangleF bar in Layout(bounds, text, 1f))
			{
				page.FillRect(bar.X, bar.Y, bar.Width, bar.Height);
			}
		}
	}
}

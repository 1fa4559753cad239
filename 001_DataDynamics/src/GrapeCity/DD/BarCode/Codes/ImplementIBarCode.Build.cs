using System.Drawing;
using NotifyModel;

namespace GrapeCity.DD.BarCode.Codes
{
	public abstract partial class ImplementIBarCode
	{
		/// <summary>
		/// Builds the encoder again when a setting changed since the last build, hands it the
		/// settings and measures it: the engine works in thousandths of a millimetre (no DPI), and
		/// Size is kept in millimetres. The colours, which do not mark the bar code dirty, are
		/// handed on each time.
		/// </summary>
		private void BuildEngine()
		{
			if (engine == null || isDirty)
			{
				BarCodeBase e = (BarCodeBase)OnCreateBarCode();
				e.Data = value;
				e.displayText = messageString;
				e.showText = showMessage;
				e.textFont = messageFont;
				e.textAlignment = Side.Default;
				e.enableCheck = checkDigit;
				e.rotation = (Rotation)rotate;
				e.horizontalDpi = e.verticalDpi = -1;
				e.barWidth = e.barHeight = e.narrowBarWidth = e.horizontalGap = e.verticalGap = -1;
				e.scalePercent = 100;
				e.unit = GraphicsUnit.Millimeter;
				e.requestedSize = requestedSize.IsEmpty ? new Size(-1, -1)
					: new Size((int)(requestedSize.Width * 1000), (int)(requestedSize.Height * 1000));
				engine = e;
				isDirty = false;
				Size measured = engine.ComputeSize();
				size = new SizeF(measured.Width / 1000f, measured.Height / 1000f);
			}
			engine.foreColor = foreColor;
			engine.backColor = backColor;
		}
	}
}

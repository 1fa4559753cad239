using System.Drawing;
using GrapeCity.DD.BarCode;
using GrapeCity.DD.BarCode.Codes;

namespace QRCodeSegments
{
	internal partial class BarcodeWriter
	{
		/// <summary>
		/// Resolution the engine draws at: its 0.25 mm module is then 10 pixels.
		/// </summary>
		private const int EngineDpi = 1016;

		/// <summary>
		/// Draws a QR Code, PDF417 or Code 49 symbol through the engine's IBarCode with the
		/// writer's options; the engine's errors come back as WriterDataException.
		/// </summary>
		partial void CreateSymbolImage(string text, ref Image image)
		{
			try
			{
				ImplementIBarCode code;
				switch (Type)
				{
					case WriterStyle.QRCode:
						code = new QRCodeBarCode();
						global::Options.ModeOptions mode = (global::Options.ModeOptions)code.Options;
						mode.Model = (global::Options.ModeOptions.OptionMode)Model;
						mode.ErrorLevel = QuietZone;
						mode.Version = Version;
						mode.Mask = Mask;
						mode.Connection = Connection;
						mode.ConnectionNo = ConnectionNumber;
						break;
					case WriterStyle.Pdf417:
						code = new PDF417BarCode();
						global::Options.GroupOptions group = (global::Options.GroupOptions)code.Options;
						group.Column = Column;
						group.Row = Row;
						group.ErrorLevel = ErrorLevel;
						group.Truncated = Truncated != 0;
						break;
					case WriterStyle.Code49:
						code = new Code49BarCode();
						global::Options.Code49Options code49 = (global::Options.Code49Options)code.Options;
						code49.Grouping = Grouping;
						code49.GroupNo = Group;
						break;
					default:
						return;
				}
				code.Value = text;
				code.ShowMessage = false;
				code.ForeColor = ForeColor;
				if (BackColor != Color.Empty)
				{
					code.BackColor = BackColor;
				}
				code.Rotate = Turn == WriterDirection.RightToLeft ? 180 : Turn == WriterDirection.TopToBottom ? 90 : Turn == WriterDirection.BottomToTop ? 270 : 0;
				image = code.CreateMetafile(EngineDpi, EngineDpi);
			}
			catch (BarCodeException e)
			{
				throw new WriterDataException(e.Message, e);
			}
		}
	}
}

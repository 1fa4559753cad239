/*
 * Builds a QR code encoder from the ModeOptions created in the constructor, picking the encoder
 * class by Model and then copying error level, version, mask and structured-append settings onto
 * it.
 */
namespace GrapeCity.DD.BarCode.Codes
{
	internal class QRCodeBarCode : ImplementIBarCode
	{
		public QRCodeBarCode()
		{
			global::Options.ModeOptions modeOptions = new global::Options.ModeOptions();
			modeOptions.SetNotifier("Options", this);
			options = modeOptions;
		}

		protected override object OnCreateBarCode()
		{
			global::Options.ModeOptions modeOptions = (global::Options.ModeOptions)Options;
			QRCodeEncoder encoder = null;
			// ModeTwo selects the second encoder; every other mode value uses QRCodeModel1Encoder.
			if (modeOptions.Model == global::Options.ModeOptions.OptionMode.ModeTwo)
			{
				encoder = new QRCodeModel2Encoder();
			}
			else
			{
				encoder = new QRCodeModel1Encoder();
			}
			encoder.errorLevel = modeOptions.ErrorLevel;
			encoder.requestedVersion = modeOptions.Version;
			encoder.requestedMask = modeOptions.Mask;
			// Connection and ConnectionNo are copied as structuredAppend and symbolIndex; like the
			// other settings they are read from options on each call.
			encoder.structuredAppend = modeOptions.Connection;
			encoder.symbolIndex = modeOptions.ConnectionNo;
			return encoder;
		}
	}
}

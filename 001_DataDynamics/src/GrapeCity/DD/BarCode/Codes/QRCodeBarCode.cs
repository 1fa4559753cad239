namespace GrapeCity.DD.BarCode.Codes
{
	internal class ModeBarCode : ImplementIBarCode
	{
		public ModeBarCode()
		{
			global::Options.ModeOptions modeOptions = new global::Options.ModeOptions();
			modeOptions.SetNotifier("Options", this);
			options = modeOptions;
		}

		protected override object OnCreateBarCode()
		{
			global::Options.ModeOptions modeOptions = (global::Options.ModeOptions)Options;
			ModeEncoder encoder = null;
			// ModeTwo selects the second encoder; every other mode value uses ModeOneEncoder.
			if (modeOptions.Model == global::Options.ModeOptions.OptionMode.ModeTwo)
			{
				encoder = new ModeTwoEncoder();
			}
			else
			{
				encoder = new ModeOneEncoder();
			}
			encoder.errorLevel = modeOptions.ErrorLevel;
			encoder.requestedVersion = modeOptions.Version;
			encoder.requestedMask = modeOptions.Mask;
			encoder.structuredAppend = modeOptions.Connection;
			encoder.symbolIndex = modeOptions.ConnectionNo;
			return encoder;
		}
	}
}

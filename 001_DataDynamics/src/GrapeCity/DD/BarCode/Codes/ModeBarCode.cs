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
			if (modeOptions.ksb == global::Options.ModeOptions.OptionMode.ModeTwo)
			{
				encoder = new ModeTwoEncoder();
			}
			else
			{
				encoder = new ModeOneEncoder();
			}
			encoder.errorLevel = modeOptions.ksa;
			encoder.requestedVersion = modeOptions.ksc;
			encoder.requestedMask = modeOptions.ksd;
			encoder.structuredAppend = modeOptions.kse;
			encoder.symbolIndex = modeOptions.ksf;
			return encoder;
		}
	}
}

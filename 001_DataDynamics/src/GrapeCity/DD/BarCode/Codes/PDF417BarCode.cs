/*
 * Builds a PDF417Encoder and copies column, row, error level and truncation from the GroupOptions
 * created in the constructor, which calls back on each change to mark this barcode dirty.
 */
namespace GrapeCity.DD.BarCode.Codes
{
	internal class PDF417BarCode : ImplementIBarCode
	{
		public PDF417BarCode()
		{
			global::Options.GroupOptions groupOptions = new global::Options.GroupOptions();
			groupOptions.SetNotifier("Options", this);
			options = groupOptions;
		}

		protected override object OnCreateBarCode()
		{
			PDF417Encoder encoder = new PDF417Encoder();
			global::Options.GroupOptions groupOptions = (global::Options.GroupOptions)Options;
			encoder.requestedColumns = groupOptions.Column;
			encoder.requestedRows = groupOptions.Row;
			encoder.requestedLevel = groupOptions.ErrorLevel;
			encoder.truncated = groupOptions.Truncated;
			return encoder;
		}
	}
}

/*
 * Builds a Code49Encoder from the Code49Options created in the constructor; SetNotifier makes
 * those options call back into this barcode on each change, which sets isDirty.
 */
namespace GrapeCity.DD.BarCode.Codes
{
	internal class Code49BarCode : ImplementIBarCode
	{
		public Code49BarCode()
		{
			global::Options.Code49Options code49Options = new global::Options.Code49Options();
			code49Options.SetNotifier("Options", this);
			options = code49Options;
		}

		protected override object OnCreateBarCode()
		{
			Code49Encoder encoder = new Code49Encoder();
			global::Options.Code49Options code49Options = (global::Options.Code49Options)Options;
			encoder.Grouping = code49Options.Grouping;
			encoder.GroupNo = code49Options.GroupNo;
			return encoder;
		}
	}
}

/*
 * Builds a DefaultBarCode; this barcode sets no options, so Options stays null.
 */
namespace GrapeCity.DD.BarCode.Codes
{
	internal class SimpleBarCode : ImplementIBarCode
	{
		public SimpleBarCode()
		{
		}

		protected override object OnCreateBarCode()
		{
			DefaultBarCode barCode = new DefaultBarCode();
			return barCode;
		}
	}
}

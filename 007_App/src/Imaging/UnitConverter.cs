namespace Imaging
{
	/// <summary>
	/// Inch, pixel and twip conversions of the HTML export: those of App.Support.UnitConverter,
	/// under the names its callers use.
	/// </summary>
	internal class UnitConverter : App.Support.UnitConverter
	{
		public static int ToPixels(float inches)
		{
			return InchesToPixels(inches);
		}

		public static int ToPixels(float inches, float dpi)
		{
			return InchesToPixelsAtDpi(inches, dpi);
		}

		public static int ToDefaultPixels(float inches)
		{
			return InchesToPixels(inches);
		}

		public static float ToInches(int twips)
		{
			return TwipsToInches(twips);
		}
	}
}

namespace GrapeCity.DD.BarCode
{
	/// <summary>
	/// Encoder of the option-less SimpleBarCode: the base conversion alone, which refuses empty
	/// data, and the base's one-pixel size with nothing drawn.
	/// </summary>
	internal class DefaultBarCode : BarCodeBase
	{
	}
}

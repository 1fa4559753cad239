namespace NotifyModel
{
	/// <summary>
	/// Measurement units of the bar code engine; one-based in the order of BarCodeBase.UnitNames.
	/// </summary>
	internal enum Unit
	{
		mm = 1,
		Inch = 2,
		Point = 3,
		Twips = 4,
	}

	/// <summary>
	/// Where and how the engine's caption is drawn.
	/// </summary>
	internal enum Side
	{
		Default = 0,
		Bottom = 1,
		Center = 2,
		Right = 3,
		Justify = 4,
	}

	/// <summary>
	/// Turn of the drawn symbol; each value is its angle in degrees.
	/// </summary>
	internal enum Rotation
	{
		Deg0 = 0,
		Deg90 = 90,
		Deg180 = 180,
		Deg270 = 270,
	}
}

namespace App.Documents.Formatting
{
	/// <summary>
	/// Four side widths of a table, row or cell (padding or border widths), in inches.
	/// </summary>
	internal class CellMargins
	{
		public float Top;
		public float Left;
		public float Bottom;
		public float Right;

		public void SetAll(float width)
		{
			Top = Left = Bottom = Right = width;
		}
	}
}

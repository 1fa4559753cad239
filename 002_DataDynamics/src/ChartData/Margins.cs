namespace ChartData
{
	/// <summary>
	/// Four public edge widths, each 0 until set, with no validation.
	/// </summary>
	internal class Margins
	{
		public float Left;
        public float Top;
        public float Right;
        public float Bottom;

        public Margins()
        {
        }
	}

}

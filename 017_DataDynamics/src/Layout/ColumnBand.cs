namespace Layout
{
	/// <summary>
	/// One column of the grid that a page is laid out on: it starts at a left edge, in inches,
	/// and holds the items whose left edge it is. Its width is the distance to the next column.
	/// </summary>
	internal class ColumnBand
	{
		internal float location;
		internal float width;
		internal PageItemCollection pageItems = new PageItemCollection();

		public float Left
		{
			get { return location; }
		}

		/// <summary>The left edge, by which columns are ordered.</summary>
		public float Position
		{
			get { return location; }
		}

		public float Width
		{
			get { return width; }
		}

		public PageItemCollection Items
		{
			get { return pageItems; }
		}
	}
}

namespace DataDynamics.ActiveReports.Export
{
	/// <summary>
	/// <para> Provides class for providing position and width of a column in a table.</para>
	/// </summary>
	internal class PositionedRange
	{
		private float position;
		private float width = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="PositionedRange"/> class.
		/// </summary>
		public PositionedRange()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PositionedRange"/> class.
		/// </summary>
		/// <param name="position">Specified position.</param>
		/// <param name="width">Specified width.</param>
		public PositionedRange(float position, float width) : this()
		{
			this.position = position;
			this.width = width;
		}

		/// <summary>
		/// Gets or sets position.
		/// </summary>
		public float Position
		{
			get { return position; }
			set { position = value; }
		}

		/// <summary>
		/// Gets or sets width.
		/// </summary>
		public float Width
		{
			get { return width; }
			set { width = value; }
		}

		/// <summary>
		/// Calculates end of the column.
		/// </summary>
		public float End
		{
			get	{ return position + width; }
		}
	}

	/// <summary>
	/// <para> Provides class for implementing the <see cref="System.Collections.IComparer"/> interface.</para>
	/// </summary>
	internal class PositionedRangeComparer : System.Collections.IComparer
	{
		/// <summary>
		/// Compares two objects.
		/// </summary>
		/// <param name="x">First object.</param>
		/// <param name="y">Second object.</param>
		/// <returns>-1 if first object is less than second, 0 if they are equal, and 1 if first is greater than second.</returns>
		public int Compare(object x, object y)
		{
			if (!(x is DataDynamics.ActiveReports.Export.PositionedRange))
				throw new System.ArgumentException("x");
			if (!(y is DataDynamics.ActiveReports.Export.PositionedRange))
				throw new System.ArgumentException("y");
			DataDynamics.ActiveReports.Export.PositionedRange s1 = (DataDynamics.ActiveReports.Export.PositionedRange)x;
			DataDynamics.ActiveReports.Export.PositionedRange s2 = (DataDynamics.ActiveReports.Export.PositionedRange)y;
			// Ranges are ordered by start position only, so two ranges with the same start compare
			// equal whatever their widths.
			float n = s1.Position - s2.Position;
			if (n < 0)
				return -1;
			if (n > 0)
				return 1;
			return 0;
		}
	}
}

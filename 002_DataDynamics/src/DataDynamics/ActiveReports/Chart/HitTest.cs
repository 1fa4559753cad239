namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// This class represents a hit test performed when a mouse pointer
	/// is hovered over a data point.
	/// </summary>
	/// <remarks>
	/// To obtain the instance of this class, use the
	/// <see cref="Chart.HitTest(int, int)" /> method.
	/// </remarks>
	/// <seealso cref="Chart.HitTest(int, int)"/>
	public sealed class HitTest
	{
		//Prevent parameterless construction
		private HitTest() { }

		/// <summary>
		/// Only code in this assembly can create a hit test; callers receive instances and cannot
		/// build them.
		/// </summary>
		internal HitTest(Item item, int itemCount)
		{
			this.item = item;
			this.itemCount = itemCount;
		}

		/// <summary>
		/// Gets the chart item at the requested point.
		/// </summary>
		/// <value>
		/// The chart item at the requested point.
		/// </value>
		public Item Item
		{
			get
			{
				return this.item;
			}
		}

		/// <summary>
		/// Gets the index of the chart item.
		/// </summary>
		/// <value>
		/// The index of the chart item.
		/// </value>
		public int ItemCount
		{
			// Returns the count given at construction, not a position computed from Item.
			get
			{
				return this.itemCount;
			}
		}

		/// <summary>
		/// Both fields are set once in the constructor and never change afterwards.
		/// </summary>
		Item item;
		int itemCount;
	}
}

/*
 * Holds one text line of page objects and answers questions about it: whether an item exists and
 * is visible, and the lowest bottom edge and tallest height among its items. SortByOrder reorders
 * items left to right through PageObject.LeftAscComparer, and the nested OrderComparer sorts whole
 * lines by their Order field. Items must hold only PageObject values, since every accessor casts
 * them.
 */
namespace DataDynamics.ActiveReports.Export.Text
{
	using System.Collections;

	internal class PageLine
	{
		public PageObject GetItem(int i)
		{
			return (PageObject) this.Items[i];
		}

		public bool IsItemActive(int index)
		{
			// Indexes past the end count as inactive instead of throwing.
			if (index >= this.Items.Count)
			{
				return false;
			}

			PageObject e1 = (PageObject) this.Items[index];
			return (!e1.Hidden);
		}

		public int GetMaxBottom()
		{
			// Starting at 0 means an empty line, or one whose bottoms are all negative, yields 0;
			// GetMaxHeight follows the same rule.
			int retval = 0;
			for (int i = this.Items.Count-1;i >= 0; i-- )
			{
				if (retval < ((PageObject)(this.Items[i])).GetBottom())
				{
					retval = ((PageObject)(this.Items[i])).GetBottom();
				}
			}
			return retval;
		}

		public int GetMaxHeight()
		{
			int retval = 0;
			for (int i = this.Items.Count-1; i >= 0; i--)
			{
				if (retval < ((PageObject)(this.Items[i])).GetHeight())
				{
					retval = ((PageObject)(this.Items[i])).GetHeight();
				}
			}
			return retval;
		}

		public void SortByOrder()
		{
			this.Items.Sort(PageObject.LeftAscComparer.Instance);
		}

		public ArrayList Items = new ArrayList();

		public int Order;

		public int Position;

		internal class OrderComparer : IComparer
		{
			private OrderComparer() {}

			public int Compare(object x, object y)
			{
				PageLine a = x as PageLine;
				PageLine b = y as PageLine;
				if (a == null)
				{
					throw new System.ArgumentException("x must not be null and must be of type ObjLine.", "x");
				}
				if (b == null)
				{
					throw new System.ArgumentException("y must not be null and must be of type ObjLine.", "y");
				}
				return a.Order - b.Order;
			}

			public static readonly PageLine.OrderComparer Instance = new OrderComparer();
		}
	}
}

/*
 * Holds page objects in an untyped ArrayList with a start and end range, and sorts them using the
 * comparer exposed by PageObject.
 */
using System.Collections;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Export.Rtf
{
	internal class ItemList
	{
		public const int Marker = -66;
		public int RangeStart = 0;
		public int RangeEnd = 0;
		public ArrayList Items;
		public ItemList()
		{
			Items = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Returns the item at the given index.
		/// </summary>
		/// <returns></returns>
		public PageObject ItemAt(int index)
		{
			// Returns null when the entry is not a PageObject; an index outside the list throws.
			return Items[index] as PageObject;
		}

		public void SortItems()
		{
			Items.Sort(PageObject.BottomDescendingComparer.BottomDescending);
		}
	}
}

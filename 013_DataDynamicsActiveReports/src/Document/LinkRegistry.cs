using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;

namespace DataDynamics.ActiveReports.Document
{
	internal class LinkRegistry
	{
		// This class is used by page's hosting object
		// to keep track of link items of the page and their areas
		// For each page the collection of link rectangles and items
		// is created. The corresponding items and rectangles have the same
		// index in the collection.

		private ArrayList itemsCollection = new ArrayList();
		private ArrayList rectanglesCollection = new ArrayList();

		/// <summary>
		/// Returns the first link whose item rectangle and registered rectangle, both scaled by the
		/// zoom, hold the point; ptScroll is not used.
		/// </summary>
		internal LinkItem HitTest(PointF pt, float zoomVal,Point ptScroll)
		{
            RectangleF rect = RectangleF.Empty;
            
            int count = rectanglesCollection.Count;

            // The loop relies on the rule that the item and rectangle lists line up by index and
            // have the same length.
            for (int i = 0; i < count; i++)
            {
                LinkItem item = this.itemsCollection[i] as LinkItem;

                rect = item.Rectangle;

                rect.X *= zoomVal;
                rect.Y *= zoomVal;
                rect.Width *= zoomVal;
                rect.Height *= zoomVal;

                if (rect.Contains(pt))
                {
                    rect = (RectangleF)(rectanglesCollection[i]);

                    rect.X *= zoomVal;
                    rect.Y *= zoomVal;
                    rect.Width *= zoomVal;
                    rect.Height *= zoomVal;

                    if (rect.Contains(pt))
                        return item;
                }
            }
			return null;
		}

		internal int AddItem(CanvasItem item, RectangleF rect)
		{
            // The rectangle goes in first; if adding the item fails, the rectangle is taken out
            // again so both lists stay the same length.
            int index = this.rectanglesCollection.Add(rect);
			if (-1 == index)
				return index;
            index = this.itemsCollection.Add(item);
			if (-1 == index)
				this.rectanglesCollection.RemoveAt(this.rectanglesCollection.Count-1);
            return index;
		}
	}
}

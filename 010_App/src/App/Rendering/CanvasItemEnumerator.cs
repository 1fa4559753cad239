/*
 * Walks a list of canvas items one at a time and can look ahead. PeekNext returns each following
 * item in turn without moving the cursor, and every MoveNext or Reset drops that look-ahead back
 * to the current position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace App.Rendering
{
	internal class CanvasItemEnumerator : ICanvasItemEnumerator, IDisposable
	{
		private IList items;
		private int position;
		private int peekOffset;

		public CanvasItemEnumerator(IList drawItems)
		{
			position = -1;
			items = drawItems;
		}

		public CanvasItem CurrentItem
		{
			get
			{
				if (position >= items.Count || position < 0)
					throw new InvalidOperationException("You must call MoveNext() before using Current.  And the last call to MoveNext() must return true.");
				else
					return (CanvasItem)items[this.position];
			}
		}
		public bool MoveNext()
		{
			position++;
			peekOffset = 0;

			if (position < items.Count)
				return true;
			return false;
		}

		public void Reset()
		{
			position = -1;
			peekOffset = 0;
		}

		public CanvasItem PeekNext()
		{
			// Example: with 5 items at position 1, successive peeks return items 2, 3 and 4, then
			// null.
			if (position + peekOffset < items.Count - 1)
			{
				peekOffset++;
				return (CanvasItem) items[position + peekOffset];
			}
			
			return null;
		}

		void IDisposable.Dispose()
		{
			if (items != null)
			{
				// This clears the list that was passed in, so the caller's list is emptied too.
				items.Clear();
				items = null;
			}

		}
	}
}

/*
 * Steps forward through a list of canvas items with MoveNext, skipping each evaluation-notice run
 * that begins at the next position, and lets callers look ahead without moving.
 */
using System;
using System.Drawing.Imaging;
using System.Collections;
using System.Web;
using DataDynamics.ActiveReports.Document;

namespace App.Drawing
{
	internal class CanvasItemEnumerator : System.IDisposable, ICanvasItemCursor
	{
		private IList items;
		private int position;
		private int peekOffset = 0;
		public CanvasItem Current
		{
			get
			{
				if(position < items.Count && position >= 0)
					return (CanvasItem)items[position];
				throw new InvalidOperationException("You must call MoveNext() before using Current.  And the last call to MoveNext() must return true.");
			}
		}

		public CanvasItemEnumerator(IList list)
		{
			position = -1;
			items = list;
		}
		
		public bool MoveNext()
		{
			position++;
			peekOffset = 0;
			// The page's own copy of the evaluation notice is skipped: each exporter draws the
			// page's EvaluationMessage itself.
			if(position < items.Count && ((CanvasItem)items[position]).Type == CanvasType.EvaluationStart)
			{
				// Moves to the EvaluationEnd marker and then one past it. If there is no end
				// marker, the position reaches Count and MoveNext returns false.
				while(position < items.Count && ((CanvasItem)items[position]).Type != CanvasType.EvaluationEnd)
					position++;
				position++;
			}
			if(position < items.Count)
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
			// Each call looks one item further, and MoveNext and Reset rewind the lookahead. At
			// position 2 of five items, successive calls return items 3 and 4, then null.
			if(position + peekOffset < items.Count-1)
			{
				peekOffset++;
				return (CanvasItem)items[position + peekOffset];
			}
			return null;
		}
		void System.IDisposable.Dispose()
		{
			if(items != null)
			{
				// Clears the caller's own list, since items holds the same reference that was
				// passed to the constructor.
				items.Clear();
				items = null;
			}
		}
	}
}

/*
 * Adds pages to the report document in enqueue order, letting a held page delay itself and every
 * later page. Hold and Release keep a per-page count; releasing the last hold on the next due page
 * publishes it and the following unheld pages. FlushRemaining publishes all still-waiting pages
 * regardless of holds.
 */
using System.Collections;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
	internal class PageQueue
	{
		/// <summary>
		/// Queue position of the first page not yet added to the document.
		/// </summary>
		private int nextIndex;

		private ActiveReport report;

		private ArrayList pages;

		private Hashtable holds;

		private Hashtable indexes;

		internal int PageCount
		{
			get
			{
				return pages.Count;
			}
		}

		public PageQueue(ActiveReport report)
		{
			this.report = report;
			pages = new ArrayList();
			holds = new Hashtable();
			nextIndex = 0;
			indexes = new Hashtable();
		}

		public void Enqueue(Page page)
		{
			int num = pages.Add(page);
			indexes[page] = num;
			// Published at once only when every earlier page is already out and no hold is counted
			// for this one.
			if (nextIndex == num && holds[page] == null)
			{
				report.Document.Pages.Add(page);
				nextIndex++;
			}
		}

		public void Hold(Page page)
		{
			if (page != null)
			{
				object obj = holds[page];
				int num = ((obj == null) ? 0 : ((int)obj));
				holds[page] = num + 1;
			}
		}

		public void Release(Page page)
		{
			if (page == null)
			{
				return;
			}
			object obj = holds[page];
			if (obj != null)
			{
				int num = (int)obj;
				if (num != 1)
				{
					holds[page] = num - 1;
					return;
				}
				obj = indexes[page];
				// A last hold on a page that is not yet enqueued or not yet due stays counted.
				if (obj == null || (int)indexes[page] > nextIndex)
				{
					return;
				}
				holds.Remove(page);
				int num2 = (int)indexes[page];
				if (num2 >= nextIndex)
				{
					int num3 = pages.Count;
					for (int i = num2; i < num3; i++)
					{
						Page page2 = (Page)pages[i];
						if (holds[page2] == null)
						{
							report.Document.Pages.Add(page2);
							nextIndex++;
							continue;
						}
						break;
					}
				}
			}
		}

		public void FlushRemaining()
		{
			int count = pages.Count;
			for (int i = nextIndex; i < count; i++)
			{
				Page value = (Page)pages[i];
				report.Document.Pages.Add(value);
			}
		}
	}
}

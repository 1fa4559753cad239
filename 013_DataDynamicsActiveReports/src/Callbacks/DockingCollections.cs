/*
 * Keeps ordered lists of dock items and drop zones on top of BaseCollection's List, with typed
 * helpers to add, insert, remove and look up entries. DockItemCollection can find items by
 * reference, index or exact title, and can test whether it shares any item or title with another
 * set. HotZoneList maps a screen point to the first zone whose bounds contain it.
 */
using System;
using System.Drawing;
using DataDynamics.ActiveReports.Tabs.Docking;

namespace Callbacks
{
	#region "DockItemCollection"
	internal class DockItemCollection:BaseCollection
	{
		internal DockItem AddDockItem(DockItem value)
		{
			List.Add(value);
			return value;
		}

		internal void AddDockItems(DockItem[] values)
		{
			foreach (DockItem item in values)
				AddDockItem(item);
		}

		/// <summary>
		/// Returns true at the first item of values that this list also holds, compared with
		/// List.Contains. Returns false when values is empty or nothing matches.
		/// </summary>
		internal bool ContainsAnyDockItem(DockItemCollection values)
		{
			foreach (DockItem item in values)
			{
				if (HasDockItem(item))
					return true;
			}
			return false;
		}

		internal bool ContainsAnyTitle(TitleCollection values)
		{
			foreach (string item in values)
			{
				if (HasTitle(item))
					return true;
			}
			return false;
		}

		internal bool HasDockItem(DockItem value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Uses a case-sensitive string.Equals and stops at the first item whose title matches.
		/// </summary>
		internal bool HasTitle(string value)
		{
			foreach (DockItem item in List)
			{
				if (item.Title.Equals(value))
					return true;
			}
			return false;
		}

		/// <summary>
		/// The new collection holds the same DockItem references in the same order, so the items
		/// are shared and not cloned.
		/// </summary>
		internal DockItemCollection CopyCollection()
		{
			DockItemCollection coll = new DockItemCollection();
			foreach (DockItem item in List)
			{
				coll.AddDockItem(item);
			}
			return coll;
		}

		internal int IndexOfDockItem(DockItem value)
		{
			return List.IndexOf(value);
		}

		internal void InsertDockItem(int index, DockItem value)
		{
			List.Insert(index, value);
		}

		internal void RemoveDockItem(DockItem value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Returns the first item whose title is equal, or null when none matches.
		/// </summary>
		internal DockItem this[string title]
		{
			get
			{
				foreach (DockItem item in List)
				{
					if (item.Title == title)
						return item;
				}
				return null;
			}
		}

		/// <summary>
		/// The as cast means an element that is not a DockItem reads as null instead of throwing.
		/// </summary>
		internal DockItem this[int index]
		{
			get
			{
				return List[index] as DockItem;
			}
		}
	}
	#endregion

	#region "HotZoneList"
	internal class HotZoneList:BaseCollection
	{
		internal DockZone AddDockZone(DockZone value)
		{
			List.Add(value);
			return value;
		}

		internal void AddDockZones(DockZone[] values)
		{
			foreach (DockZone item in values)
				AddDockZone(item);
		}

		internal bool HasDockZone(DockZone value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Zones are tested in list order, so where bounds overlap the zone added earliest wins.
		/// Null means no zone contains pt.
		/// </summary>
		internal DockZone ZoneAt(Point pt)
		{
			foreach (DockZone zone in List)
			{
				if (zone.Bounds.Contains(pt))
					return zone;
			}
			return null;
		}

		internal int IndexOfDockZone(DockZone value)
		{
			return List.IndexOf(value);
		}

		internal void InsertDockZone(int index, DockZone value)
		{
			List.Insert(index, value);
		}

		internal void RemoveDockZone(DockZone value)
		{
			List.Remove(value);
		}

		internal DockZone this[int index]
		{
			get
			{
				return List[index] as DockZone;
			}
		}
	}
	#endregion

} // namespace

using System;
using System.IO;

namespace DataDynamics.ActiveReports.Document
{
	public delegate void ChangedEventHandler(object sender, EventArgs e);
	public delegate void LoadCompletedEventHandler(object sender, EventArgs e);
	internal delegate void ContentEventHandler(object sender, StreamEventArgs e);
	internal delegate void CellEventHandler(object sender, InProgressEventArgs e);
	internal delegate void ExportEventHandler(object sender, CurrentPageEventArgs e);

	internal class InProgressEventArgs : EventArgs
	{
		private bool inProgress;

		public InProgressEventArgs(bool inProgress)
		{
			this.inProgress = inProgress;
		}

		public bool InProgress
		{
			get { return inProgress; }
		}

		public bool IsLoaded
		{
			get { return !inProgress; }
		}
	}

	/// <summary>
	/// Steps of loading a document from a stream that arrives in pieces (Document.LoadUrl).
	/// </summary>
	internal enum LoadState
	{
		Starting, Start, FileVersion, PageCount, PageFonts, PageResources, PageSize, Page, BookmarkSignal, Bookmarks, Done
	}

	/// <summary>
	/// Where a text search through the pages stands.
	/// </summary>
	internal enum PaintMode
	{
		AtStart, Found, AtEnd
	}

	/// <summary>
	/// Marks canvas items whose picture is kept once in the document resources.
	/// </summary>
	public interface IResource
	{
	}

	internal static class GuidSerializer
	{
		internal static Guid ReadGuid(BinaryReader reader)
		{
			return new Guid(reader.ReadBytes(16));
		}

		internal static void WriteGuid(BinaryWriter writer, Guid guid)
		{
			writer.Write(guid.ToByteArray());
		}
	}
}

namespace DataDynamics.ActiveReports.Document
{
	using System.Collections;
	using Image = System.Drawing.Image;

	/// <summary>
	/// The resources (pictures) of a document by id; each picture is stored once, with the page
	/// that first drew it.
	/// </summary>
	internal class ResourceTable : IEnumerable
	{
		private Hashtable items = new Hashtable();
		internal PagesCollection doc;

		public ResourceItem this[int id]
		{
			get { return items[id] as ResourceItem; }
		}

		public bool ContainsKey(int id)
		{
			return items.ContainsKey(id);
		}

		public void Add(int id, ResourceItem item)
		{
			items[id] = item;
		}

		public void Clear()
		{
			items.Clear();
		}

		public int Count
		{
			get { return items.Count; }
		}

		/// <summary>
		/// Enumerates DictionaryEntry pairs of id and resource.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public ResourceItem FindImageResource(int id)
		{
			return this[id];
		}

		/// <summary>
		/// Finds the resource holding this picture, or (when compareContent) one with the same data.
		/// </summary>
		public ResourceItem FindImageResource(Image image, bool compareContent)
		{
			ResourceItem probe = null;
			foreach (ResourceItem item in items.Values)
			{
				if (item.Resource == image)
					return item;
				if (compareContent && item.Resource is Image)
				{
					if (probe == null)
						probe = new ResourceItem(-1, image);
					if (item.SameContentAs(probe))
						return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Makes a resource for the picture under a new id; it is not in the table until added.
		/// </summary>
		public ResourceItem CreateImageResource(Image image)
		{
			int id = 0;
			foreach (int key in items.Keys)
				id = System.Math.Max(id, key + 1);
			return new ResourceItem(id, image);
		}
	}

	internal class FreeSpaceItem
	{
		internal long index;
		internal long freeSpaceLength;

		internal FreeSpaceItem(long index, long freeSpaceLength)
		{
			this.index = index;
			this.freeSpaceLength = freeSpaceLength;
		}
	}
}

namespace DataDynamics.ActiveReports.Document
{
	using System.Collections;

	internal class BookmarkEnumerator : IEnumerator
	{
		private IEnumerator inner;

		internal BookmarkEnumerator(BookmarksCollection bookmarks)
		{
			inner = ((CollectionBase)bookmarks).GetEnumerator();
		}

		public Bookmark Current
		{
			get { return (Bookmark)inner.Current; }
		}

		object IEnumerator.Current
		{
			get { return inner.Current; }
		}

		public bool MoveNext()
		{
			return inner.MoveNext();
		}

		public void Reset()
		{
			inner.Reset();
		}
	}

	internal class FreeSpaceCollectionEnumerator : IEnumerator
	{
		private IEnumerator inner;

		internal FreeSpaceCollectionEnumerator(PagesCollection pages)
		{
			inner = pages.freeSpaceCol.GetEnumerator();
		}

		public object Current
		{
			get { return inner.Current; }
		}

		public bool MoveNext()
		{
			return inner.MoveNext();
		}

		public void Reset()
		{
			inner.Reset();
		}
	}
}

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// What a table, row or cell is rendered into: the engine's page and control contexts, or
	/// the document's RenderContext wrapped for a table canvas item (Table.cs calls it
	/// RenderContext2). It has no members of its own; each renderer checks the kind it gets.
	/// </summary>
	internal interface RenderContext
	{
	}
}

using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Document
{
	//-------------------------------------------------------------
	public class Bookmark : IDisposable
	{
		private string strLabel;
		private float fOffset;
		private int nPageNumber;
		private bool disposed = false;

		// constructors
		//--------------------------------------------------------------
		public Bookmark()
		{
		}

		//--------------------------------------------------------------
		internal Bookmark(string label, float offset)
		{
			this.strLabel = label;
			this.fOffset = offset;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(!this.disposed)
			{
				if(disposing)
				{
					this.strLabel = null;
					this.disposed = true;
				}
			}
		}

		//--------------------------------------------------------------
		public string Label
		{
			get { return strLabel; }
			set { strLabel = value; }
		}

		//--------------------------------------------------------------
		public int PageNumber
		{
			get { return nPageNumber; }
			set { nPageNumber = value; }
		}

		//--------------------------------------------------------------
		public float Offset
		{
			get
			{
				return fOffset;
			}
			set
			{
				fOffset = value;
			}
		}

		//--------------------------------------------------------------
		internal bool Read(BinaryReader reader, short version)
		{
			if(version < 161)	//	3.0 or 2.0
			{
				// bookmark label and object name lengths are written as ushorts, and include the extra 
				// terminating zeros
				ushort len = reader.ReadUInt16();
				// The stored length is a byte count for two-byte chars plus one terminating zero,
				// so a stored 10 gives 10 / 2 - 1 = 4 chars.
				len = (ushort)(len / 2 - 1);	// convert from bytes to number of chars
				char[] chars = reader.ReadChars(len); // read the chars, not including a terminating 0
				strLabel = new string(chars);
				// The terminating zero is read to keep the stream aligned for the page number that
				// follows, and its value is not used.
				char cterm = reader.ReadChar();	// read a dummy 0 char
				// Older layouts store zero-based pages, so a stored 0 becomes page 1; the newer
				// layout stores the one-based number as is.
				nPageNumber = reader.ReadInt32() + 1; // page numbers are written as zero-based
				// The older layout keeps the offset as a 16-bit user-unit value, which is
				// converted to the float screen units held in memory.
				fOffset = UnitConverter.TwipsToInchesY(reader.ReadInt16());		// offset is data-model screen pixels
			}
			else
			{
				// strings are written without terminating 0's
				strLabel = reader.ReadString();
				nPageNumber = reader.ReadInt32();
				fOffset = reader.ReadSingle();
			}
			
			return true;
		}

		//--------------------------------------------------------------
		internal bool Write(BinaryWriter writer, short version)
		{
			bool b = true;
			if(version < 161)	//	3.0 or 2.0
			{
				// bookmark label and object name lengths are written as ushorts, and include the extra 
				// terminating 0
				ushort len = (ushort)((strLabel.Length + 1) * 2);
				writer.Write(len);
				writer.Write(strLabel.ToCharArray());
				
				// write a 0 char to writer
				len = 0;
				// A zero ushort fills the two bytes of the terminating char that Read skips after
				// the label.
				writer.Write(len);
				
				// This mirrors Read, which adds one back, so page 1 is stored as 0.
				writer.Write(nPageNumber - 1);	// page numbers are written as zero-based
				// The offset in inches is kept as 16-bit twips, as Read expects.
				writer.Write((short)UnitConverter.ToTwipsY(fOffset));
			}
			else
			{
				//strings are written without terminating 0's
				writer.Write(strLabel);
				writer.Write(nPageNumber);
				writer.Write(fOffset);
			}
			return b;
		}
	}


	/// <summary>
	/// Holds the document-wide bookmark list; GetBookmarks rebuilds it from the pages, and Write
	/// saves it in the version 161 layout while WriteV2 uses the version 160 layout.
	/// </summary>
	public class BookmarksCollection : System.Collections.CollectionBase, IDisposable
	{
		internal const short FILE_VERSION = 161;

		private Document doc;
		private short fileVersion;
		private int nCurrentBookmark;
		private bool bDirty = true;
		private bool disposed = false;

		//--------------------------------------------------------------
		public BookmarksCollection()
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(!this.disposed)
			{
				if(disposing)
				{
					foreach(Bookmark b in this.List)
						b.Dispose();
					this.List.Clear();
					this.disposed = true;
				}
			}
		}

		//--------------------------------------------------------------
		internal BookmarkEnumerator GetEnumerator()
		{
			return new BookmarkEnumerator(this);
		}

		//--------------------------------------------------------------
		internal bool Dirty
		{
			get { return bDirty; }
			set { bDirty = value; }
		}

		//--------------------------------------------------------------
		internal ArrayList RebuildBookmarkCollection()
		{
			// The list is rebuilt from scratch on every call, so bookmarks added directly to this
			// collection are dropped here.
			this.List.Clear();
			Bookmark b;

			//page-by-page list of bookmarks
			int iPageCount = doc.Pages.Count;
			for(int i = 0; i < iPageCount; i++)
			{
				Page page = doc.Pages[i];
				int num = page.Bookmarks.Count;
				for(int j = 0; j < num; j++)
				{
					b = page.Bookmarks[j] as Bookmark;
					// Page numbers are reassigned from page position, so any number read from a
					// file is replaced by the page's current index plus one.
					b.PageNumber = i + 1;
					this.List.Add(b);
				}
			}
			
			// Dirty is cleared only when at least one bookmark was found; an empty document leaves
			// it as it was.
			if(this.List.Count > 0)
				bDirty = false;

			//return the list
			return this.InnerList;
		}

		
		//--------------------------------------------------------------
		internal void SortByPageIndex()
		{
			this.InnerList.Sort(new PageNumberComparer());
		}

		private class PageNumberComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((Bookmark)x).PageNumber.CompareTo(((Bookmark)y).PageNumber);
			}
		}

		//--------------------------------------------------------------
		internal Bookmark GetByLabel(string strLabel)
		{
			int count = this.Count;
			for(int i = 0; i < count; i++)
			{
				Bookmark mk = (Bookmark)this.List[i];
				if(mk.Label == strLabel)
				{
					return mk;
				}
			}
			return null;
		}

#region treeview delegate
		internal delegate TreeNode AddTreeNodeDelegate(string name);
#endregion
		//--------------------------------------------------------------
		public void FillTree(TreeView treeView)
		{
			// Rebuilding first makes the tree reflect the pages' current bookmarks, not a stale
			// list.
			RebuildBookmarkCollection();

			treeView.SuspendLayout();

			// The selection is cleared before the nodes are removed.
			treeView.SelectedNode = null;
			// clear the nodes collection
			treeView.Nodes.Clear();

			int count = this.Count;
			for(int i = 0; i < count; i++)
			{
				TreeNode node = null;

				// get the bookmark (and it's label)
				Bookmark mk = (Bookmark)this.List[i];

				// and split the label into strings lead by \
				string[] strNodes = mk.Label.Split('\\');

				// iterate through the strings to create the heirarchy of nodes
				int num = strNodes.Length;
				TreeNode nodeOld = null;
				TreeNodeCollection search = treeView.Nodes;
				for(int j = 0; j < num; j++)
				{
					// check if the node exists at this level
					bool bExists = false;
					int num2 = search.Count;
					for(int k = 0; k < num2; k++)
					{
						node = search[k];
						// Matching is by exact, case-sensitive text, so "a" and "A" give separate
						// sibling nodes.
						if(strNodes[j] == node.Text)
						{
							bExists = true;
							break;
						}
					}


					// create node if necessary
					if(!bExists)
					{
						// Adding goes through Invoke so the node is created on the tree view's own
						// thread.
						node = treeView.Invoke(new AddTreeNodeDelegate(search.Add), new object[]{strNodes[j]}) as TreeNode;
						if(node != null)
						{
							node.ImageIndex = 1;
							node.SelectedImageIndex = 1;
							// A newly created node, including an intermediate level, is tagged
							// with the bookmark that caused it to be created; an existing node
							// keeps the tag it already has.
							node.Tag = mk;
							// if this node has a different icon for closed node images, we need to
							// change it back since there are now sub-nodes
							if(nodeOld != null)
								if(nodeOld.ImageIndex == 1)
								{
									// A parent that now has children is switched from image 1 to
									// image 0.
									nodeOld.ImageIndex = 0;
									nodeOld.SelectedImageIndex = 0;
								}
						}
					}
					// move to the next level
					if(node != null)
					{
						nodeOld = node;
						search = node.Nodes;
					}
				}
			}

			treeView.ResumeLayout();
		}

		//--------------------------------------------------------------
		internal bool Read(BinaryReader reader, PagesCollection pages)
		{
			// Any bookmarks already in the collection are dropped before the file's bookmarks are
			// read.
			this.Clear();

			fileVersion = reader.ReadInt16();
			uint cBookmarks = reader.ReadUInt32();
			for(uint nBooks = 0; nBooks < cBookmarks; nBooks++)
			{
				Bookmark bk = new Bookmark();
				if(bk != null)
				{
					bk.Read(reader, fileVersion);
					try
					{
						// The stored page number is one-based, so page 1 maps to index 0.
						Page page = pages[bk.PageNumber - 1];
						if(page != null)
							page.AddBookmark(bk);
					}
					catch(ApplicationException)
					{
						// points to a page that isn't there - ignore it
					}
				}
			}
			return true;
		}
		
		//--------------------------------------------------------------
			internal bool Write(BinaryWriter writer)
		{
			bool b = true;

			// The version is written first and then passed to each bookmark, so the header and the
			// records always use the same layout.
			fileVersion = FILE_VERSION;
			//	write the version number
			writer.Write(fileVersion);
			
			//	write the number of bookmarks
			uint a = (uint)this.Count;
			writer.Write(a);

			foreach(Bookmark b2 in this.List)
				b2.Write(writer, fileVersion);

			return b;
		}

		//--------------------------------------------------------------
		internal bool WriteV2(BinaryWriter writer)
		{
			bool b = true;
			
			// Version 160 is below 161, so each bookmark is written in the older layout with a
			// ushort length, zero-based page and 16-bit offset.
			fileVersion = 160;	// Version 3.0
			//	write the version number
			writer.Write(fileVersion);

			//	write the number of bookmarks
			uint a = (uint)this.Count;
			writer.Write(a);

			foreach(Bookmark b2 in this.List)
				b2.Write(writer, fileVersion);
			
			return b;
		}

		//--------------------------------------------------------------
		public Document Document
		{
			set { doc = value; }
		}

		//--------------------------------------------------------------
		public int CurrentBookmark
		{
			get { return nCurrentBookmark; }
			set { nCurrentBookmark = value; }
		}

		//--------------------------------------------------------------
		public Bookmark this[int index]
		{
			get { return ((Bookmark) (List[index])); }
		}

		//--------------------------------------------------------------
		public bool Contains(Bookmark value)
		{
			return List.Contains(value);
		}

		//--------------------------------------------------------------
		public void CopyTo(Bookmark[] values, int index)
		{
			List.CopyTo(values, index);
		}

		//--------------------------------------------------------------
		public int IndexOf(Bookmark value)
		{
			return (List.IndexOf(value));
		}

		//--------------------------------------------------------------
		public int Add(Bookmark value)
		{
			return (List.Add(value));
		}

		//--------------------------------------------------------------
		public void Insert(int index, Bookmark value)
		{
			List.Insert(index, value);
		}

		//--------------------------------------------------------------
		public void Remove(Bookmark value)
		{
			List.Remove(value);
		}

		//--------------------------------------------------------------
		public void Clear()
		{
			List.Clear();
		}
	}
}

/*
 * Defines the positioned items a page is split into for HTML export: text, images, backdrops and
 * tables, each with bounds, a style, an optional hyperlink and bookmarks created on first use. The
 * comparer singletons order items by top, left, bottom or top then left, for use with
 * PageItemCollection.Sort. The collection remembers the last item added and caches the tallest
 * non-background height, marking that cache stale on Add, removal and Clear. TextItem wraps its
 * text into lines when it is built, which can change its bounds.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using App.Drawing;

namespace DataDynamics.ActiveReports.Export
{
	#region PageItem
	
	/// <summary>
	/// Base for every item placed on an exported page; the neighbor and sibling fields are public
	/// and are not set anywhere in this class.
	/// </summary>
	internal abstract class PageItem
	{
		private System.Drawing.RectangleF bounds;
		private DrawState styleContext;
		private System.Collections.ArrayList bookmarks;
		public PositionedRange FirstNeighbor;
		public PositionedRange SecondNeighbor;
		public RowInfo FirstSibling;
		public RowInfo SecondSibling;
		
		public abstract bool IsText
		{
			get;
		}
		
		public abstract bool IsBackdrop
		{
			get;
		}
		
		public abstract void RenderStyle (HtmlTextFormat cell);
		
		/// <summary>
		/// The constructor turns a null argument into an empty string, but the setter accepts null,
		/// which is why HasHyperlink checks for both.
		/// </summary>
		private string hyperlink = "";
		
		protected PageItem (System.Drawing.RectangleF bounds, DrawState styleContext, string hyperlink)
		{
			if (styleContext == null)
			{
				throw new System.ArgumentNullException("styleContext");
			}
			this.bounds = bounds;
			// Stores the result of Clone rather than the caller's instance.
			this.styleContext = styleContext.Clone() as DrawState;
			if (hyperlink != null)
			{
				this.hyperlink = hyperlink;
			}
			else
			{
				this.hyperlink = "";
			}
		}
		
		public virtual System.Drawing.RectangleF Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}
		
		public DrawState StyleContext
		{
			get { return styleContext; }
			set { styleContext = value; }
		}
		
		/// <summary>
		/// Created on first read, so Count can be read on any item without a null check.
		/// </summary>
		public System.Collections.ArrayList Bookmarks
		{
			get
			{
				if (bookmarks == null)
				{
					bookmarks = new System.Collections.ArrayList();
				}
				return bookmarks;
			}
		}
		
		public string Hyperlink
		{
			get { return hyperlink; }
			set { hyperlink = value; }
		}
		
		public bool HasHyperlink
		{
			get { return Hyperlink != null && Hyperlink.Length > 0; }
		}
	}
	#endregion PageItem
	
	#region TopLeftComparer
	
	internal class TopLeftComparer : System.Collections.IComparer
	{
		
		public static readonly TopLeftComparer Instance = new TopLeftComparer();
		
		public TopLeftComparer ()
		{
		}
		
		/// <summary>
		/// Orders by Top, and by Left only when the Tops are exactly equal; e.g. (top 10, left 20)
		/// against (top 10, left 5) gives c = 15 and returns 1, so the second item sorts first. A
		/// null x returns -1 before y is examined, and a non-PageItem argument throws
		/// ArgumentException.
		/// </summary>
		public int Compare (object x, object y)
		{
			if(x==null)
				return -1;
			if(y==null)
				return 1;
			
			if(!(x is PageItem))
				throw new System.ArgumentException("x");
			if(!(y is PageItem))
				throw new System.ArgumentException("y");
			
			PageItem a = (PageItem)x;
			PageItem b = (PageItem)y;
			
			
			float c;
			
			if(a.Bounds.Top == b.Bounds.Top)
				c = a.Bounds.Left - b.Bounds.Left;
			else
				c = a.Bounds.Top - b.Bounds.Top;
			
			
			if(c < 0f)
				return -1;
			else if(c > 0f)
				return 1;
			else
				return 0;
		}
	}
	#endregion TopLeftComparer
	
	#region LeftFirstComparer
	
	internal class LeftFirstComparer : System.Collections.IComparer
	{
		
		public static readonly LeftFirstComparer Instance = new LeftFirstComparer();
		
		public LeftFirstComparer ()
		{
		}
		
		/// <summary>
		/// Two nulls compare equal, and a null sorts ahead of any item.
		/// </summary>
		public int Compare (object x, object y)
		{
			if(x==null)
			{
				if(y==null)
					return 0;
				
				return -1;
			}
			if(y==null)
				return 1;
			
			
			if(!(x is PageItem))
				throw new System.ArgumentException("x");
			if(!(y is PageItem))
				throw new System.ArgumentException("y");
			
			PageItem a = (PageItem)x;
			PageItem b = (PageItem)y;
			
			// Lefts are compared with exact float equality, so only items whose Left values match
			// exactly reach the backdrop tie-break below.
			float c = a.Bounds.Left - b.Bounds.Left;
			
			if(c < 0f)
				return -1;
			else if(c > 0f)
				return 1;
			
			// backdrops go before the other items at the same position
			if(a.IsBackdrop)
			{
				if(b.IsBackdrop)
					return 0;
				
				return -1;
			}
			if(b.IsBackdrop)
				return 1;
			
			return 0;
		}
	}
	#endregion LeftFirstComparer
	
	#region TopComparer
	
	internal class TopComparer : System.Collections.IComparer
	{
		public static readonly TopComparer Instance = new TopComparer();

		public TopComparer ()
		{
		}

		/// <summary>
		/// Compares Top alone, so items in one row compare equal and their order after Sort is
		/// whatever the unstable ArrayList.Sort leaves.
		/// </summary>
		public int Compare (object x, object y)
		{
			if(x==null)
			{
				return -1;
			}
			if(y==null)
			{
				return 1;
			}


			if(!(x is PageItem))
				throw new System.ArgumentException("x");
			if(!(y is PageItem))
				throw new System.ArgumentException("y");

			PageItem a = (PageItem)x;
			PageItem b = (PageItem)y;

			float c = a.Bounds.Top - b.Bounds.Top;

			if(c < 0f)
				return -1;
			else if(c > 0f)
				return 1;
			else
				return 0;
		}
	}
	#endregion TopComparer
	
	#region LeftComparer
	
	internal class LeftComparer : System.Collections.IComparer
	{
		
		
		public static readonly LeftComparer Instance = new LeftComparer();
		
		public LeftComparer ()
		{
		}
		
		/// <summary>
		/// Null is not handled separately here: a null argument fails the is test and throws
		/// ArgumentException.
		/// </summary>
		public int Compare (object x, object y)
		{
			if(!(x is PageItem))
				throw new System.ArgumentException("x");
			if(!(y is PageItem))
				throw new System.ArgumentException("y");
			
			PageItem a = (PageItem)x;
			PageItem b = (PageItem)y;
			
			float c = a.Bounds.Left - b.Bounds.Left;
			
			if(c < 0f)
				return -1;
			else if(c > 0f)
				return 1;
			else
				return 0;
		}
	}
	#endregion LeftComparer
	
	#region BottomComparer
	
	internal class BottomComparer : System.Collections.IComparer
	{
		
		/// <summary>
		/// Private, so Instance is the only BottomComparer.
		/// </summary>
		private BottomComparer ()
		{
		}
		
		public static readonly BottomComparer Instance = new BottomComparer();
		
		/// <summary>
		/// The as casts turn both null and a non-PageItem into null, so either case throws
		/// ArgumentNullException.
		/// </summary>
		public int Compare (object x, object y)
		{
			
			PageItem a = x as PageItem;
			PageItem b = y as PageItem;
			if(a==null)
				throw new System.ArgumentNullException("x");
			if(b==null)
				throw new System.ArgumentNullException("y");
			
			
			float c = a.Bounds.Bottom - b.Bounds.Bottom;
			
			if(c < 0f)
				return -1;
			else if(c > 0f)
				return 1;
			else
				return 0;
		}
	}
	#endregion BottomComparer
	
	#region BackgroundItem
	
	/// <summary>
	/// Backdrop item with no style of its own; OriginalBounds has no setter, so later changes to
	/// Bounds leave it as given.
	/// </summary>
	internal class BackgroundItem : PageItem
	{
		private System.Drawing.RectangleF originalBounds;
		
		public System.Drawing.RectangleF OriginalBounds
		{
			get { return originalBounds; }
		}
		
		public BackgroundItem (System.Drawing.RectangleF bounds, DrawState styleContext, System.Drawing.RectangleF originalBounds) : base(bounds, styleContext, "")
		{
			this.originalBounds = originalBounds;
		}
		
		public override void RenderStyle (HtmlTextFormat cell)
		{
		}
		
		public override bool IsText
		{
			get { return false; }
		}
		
		public override bool IsBackdrop
		{
			get { return true; }
		}
	}
	#endregion BackgroundItem
	
	#region ImageItem
	
	internal class ImageItem : PageItem
	{
		protected System.Drawing.Image image;
		
		public ImageItem (System.Drawing.RectangleF bounds, DrawState styleContext, System.Drawing.Image image) : this(bounds, styleContext, image, "")
		{
		}
		
		public ImageItem (System.Drawing.RectangleF bounds, DrawState styleContext, System.Drawing.Image image, string hyperLink) : base(bounds, styleContext, hyperLink)
		{
			if (image == null)
			{
				throw new System.ArgumentNullException("image");
			}
			this.image = image;
		}
		
		public override void RenderStyle (HtmlTextFormat cell)
		{
		}
		
		public override bool IsText
		{
			get { return false; }
		}
		
		public override bool IsBackdrop
		{
			get { return false; }
		}
		
		public virtual System.Drawing.Image Image
		{
			get { return image; }
		}
	}
	#endregion ImageItem
	
	#region PageItemCollection
	
	/// <summary>
	/// Add writes straight to InnerList, so the CollectionBase insert hooks do not run for it,
	/// while RemoveItem calls OnRemoveComplete itself to get the same bookkeeping as Remove.
	/// </summary>
	internal class PageItemCollection : System.Collections.CollectionBase, System.IDisposable
	{
		protected PageItem lastAdded;
		protected bool isFlagged = false;
		protected bool isLayoutPending = true;
		protected float cachedMaxHeight = 0f;
		protected bool isHeightStale = true;
		private bool disposed = false;
		
		public PageItemCollection ()
		{
		}
		
		public void RemoveItem (PageItem pi)
		{
			// Removes only the first occurrence; an item not in the list is ignored without error.
			int index = base.InnerList.IndexOf(pi);
			if (index >= 0)
			{
				base.InnerList.RemoveAt(index);
				OnRemoveComplete(index, pi);
			}
		}
		
		public int Add (PageItem value)
		{
			int index = base.InnerList.Add(value);
			lastAdded = value;
			isLayoutPending = true;
			isHeightStale = true;
			return index;
		}
		
		public PageItem this[int index]
		{
			get { return (PageItem)base.InnerList[index]; }
		}
		
		/// <summary>
		/// Sorting changes only order, not heights, so the cached height stays valid.
		/// </summary>
		public void Sort (System.Collections.IComparer comparer)
		{
			base.InnerList.Sort(comparer);
		}
		
		public bool Contains (PageItem value)
		{
			return base.InnerList.Contains(value);
		}
		
		public PageItem LastAdded
		{
			get { return lastAdded; }
		}
		
		protected override void OnClearComplete ()
		{
			lastAdded = null;
			base.OnClearComplete();
			isLayoutPending = true;
			isHeightStale = true;
		}
		
		/// <summary>
		/// Clears LastAdded when that item leaves, then marks layout and cached height stale.
		/// </summary>
		protected override void OnRemoveComplete (int index, object value)
		{
			if (value == LastAdded)
			{
				lastAdded = null;
			}
			base.OnRemoveComplete(index, value);
			isLayoutPending = true;
			isHeightStale = true;
		}
		
		/// <summary>
		/// Tallest Height among non-background items, recomputed only after Add, RemoveItem, Remove
		/// or Clear; an empty collection, or one holding only BackgroundItem entries, gives 0.
		/// Heights 12 and 30 plus a 200-high background give 30.
		/// </summary>
		public virtual float MaxHeight
		{
			get
			{
				if (isHeightStale)
				{
					float maxHeight = 0f;
					foreach (PageItem item in this)
					{
						if (!(item is BackgroundItem))
						{
							maxHeight = System.Math.Max(maxHeight, item.Bounds.Height);
						}
					}
					cachedMaxHeight = maxHeight;
					isHeightStale = false;
				}
				return cachedMaxHeight;
			}
		}
		
		void System.IDisposable.Dispose ()
		{
			Dispose(true);
			System.GC.SuppressFinalize(true);
		}
		
		/// <summary>
		/// With true, disposes each item that implements IDisposable; with false only the flag is
		/// set. The disposed flag makes any later call return at once.
		/// </summary>
		public virtual void Dispose (bool disposing)
		{
			if (disposed)
			{
				return;
			}
			if (disposing)
			{
				foreach (object item in this)
				{
					System.IDisposable disposable = item as System.IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
			disposed = true;
		}
	}
	#endregion PageItemCollection
	
	#region TableItem
	
	internal class TableItem : PageItem
	{
		private DataDynamics.ActiveReports.Document.Table table;
		
		/// <summary>
		/// Bounds come from the table itself, and the item never carries a hyperlink.
		/// </summary>
		public TableItem (DataDynamics.ActiveReports.Document.Table table, DrawState styleContext) : base(table.Bounds, styleContext, "")
		{
			this.table = table;
		}
		
		public DataDynamics.ActiveReports.Document.Table Table
		{
			get { return table; }
		}
		
		public override bool IsText
		{
			get { return false; }
		}
		
		public override bool IsBackdrop
		{
			get { return false; }
		}
		
		public override void RenderStyle (HtmlTextFormat cell)
		{
		}
	}
	#endregion TableItem
	
	#region TextItem
	
	internal class TextItem : PageItem
	{
		private string text = "";
		private System.Drawing.Color foreColor = System.Drawing.Color.Empty;
		private bool hasForeColor = false;
		
		/// <summary>
		/// Assigns the caller's DrawState to StyleContext after the base constructor stored a
		/// clone, so this item holds the caller's instance, not the copy.
		/// </summary>
		internal TextItem (System.Drawing.RectangleF bounds, DrawState styleContext, string text) : base(bounds, styleContext, "")
		{
			Bounds = bounds;
			StyleContext = styleContext;
			this.text = text;
			WrapText();
		}
		
		public TextItem (System.Drawing.RectangleF bounds, DrawState styleContext, DataDynamics.ActiveReports.Document.CanvasItem sourceCanvasItem) : this(bounds, styleContext, sourceCanvasItem, "")
		{
		}
		
		public TextItem (System.Drawing.RectangleF bounds, DrawState styleContext, DataDynamics.ActiveReports.Document.CanvasItem sourceCanvasItem, string hyperLink) : base(bounds, styleContext, hyperLink)
		{
			if (sourceCanvasItem == null)
			{
				throw new System.ArgumentNullException("sourceCanvasItem");
			}
			text = ClipGeometry.GetCanvasItemText(sourceCanvasItem);
			if (hyperLink != null)
			{
				Hyperlink = hyperLink;
			}
			WrapText();
		}
		
		/// <summary>
		/// Assigning any value, even Color.Empty, sets hasForeColor, which RenderStyle then prefers
		/// over the inherited fill.
		/// </summary>
		public System.Drawing.Color ForeColor
		{
			get { return foreColor; }
			set
			{
				foreColor = value;
				hasForeColor = true;
			}
		}
		
		/// <summary>
		/// Measures the text against the current bounds, which SplitTextIntoLines may resize
		/// through the ref argument, then joins the lines with '\n' and none after the last, e.g.
		/// "ab" and "cd" give "ab\ncd". A null or empty line array leaves the text empty.
		/// </summary>
		private void WrapText ()
		{
			System.Drawing.Graphics graphics = ClipGeometry.CreateMeasureGraphics();
			System.Drawing.StringFormat format = ClipGeometry.CreateGenericStringFormat();
			string[] lines;
			float textHeight;
			System.Drawing.RectangleF bounds;
			using (graphics)
			{
				bounds = base.Bounds;
				lines = ClipGeometry.SplitTextIntoLines(text, graphics, format, ref bounds, StyleContext, out textHeight);
				base.Bounds = bounds;
			}
			if (lines == null || lines.Length == 0)
			{
				text = "";
				return;
			}
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < lines.Length; i++)
			{
				sb.Append(lines[i]);
				if (i < lines.Length - 1)
				{
					sb.Append('\n');
				}
			}
			text = sb.ToString();
		}
		
		public string Text
		{
			get { return text; }
		}
		
		/// <summary>
		/// Puts this item's style on the cell, then picks the fill color in order: an explicitly
		/// set ForeColor, else the fill color and IsFilled of the cell's previous style, else
		/// Transparent marked as filled.
		/// </summary>
		public override void RenderStyle (HtmlTextFormat cell)
		{
			DrawState previous = cell.TextStyle;
			cell.TextStyle = StyleContext;
			if (hasForeColor)
			{
				cell.TextStyle.FillColor = foreColor;
			}
			else if (previous != null)
			{
				cell.TextStyle.FillColor = previous.FillColor;
				cell.TextStyle.IsFilled = previous.IsFilled;
			}
			else
			{
				cell.TextStyle.FillColor = System.Drawing.Color.Transparent;
				cell.TextStyle.IsFilled = true;
			}
		}
		
		public override bool IsText
		{
			get { return true; }
		}
		
		public override bool IsBackdrop
		{
			get { return false; }
		}
	}
	#endregion TextItem

}

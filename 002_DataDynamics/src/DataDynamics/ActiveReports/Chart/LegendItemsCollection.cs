namespace DataDynamics.ActiveReports.Chart
{
	#region Imports
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing.Design;

	using DataDynamics.ActiveReports.Chart.InternalC;

	#endregion

	[TypeConverter(typeof(StdCollectionTypeConverter))]
	[Editor(typeof(ComponentlessCollectionEditor), typeof(UITypeEditor))]
	public sealed class LegendItemsCollection : CollectionBase, IGraphItem, ICloneable
	{
	
		#region Constructors
		#region Clone
		/// <summary>
		/// Returns a copy of this instance.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public object Clone()
		{
			LegendItemsCollection obj = new LegendItemsCollection();
			foreach (LegendItem item in this)
			{
				obj.Add((LegendItem)item.Clone());
			}
			return obj;
		}
		#endregion

		/// <summary>
		/// The internal constructor restricts creation of empty collections to this assembly. The
		/// public constructor requires an array, which may be null or empty.
		/// </summary>
		internal LegendItemsCollection() 
		{
		}

		public LegendItemsCollection(LegendItem[] itemsArray)
			: this() 
		{
			AddRange(itemsArray);
		}

		#endregion

		#region Indexer

		public LegendItem this[int index]
		{
			// Using as here makes a non-LegendItem entry read back as null instead of throwing.
			get { return List[index] as LegendItem; }
			set 
			{
				List[index] = value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		/// <summary>
		/// Returns a legend item with the given name from the collection or null if not found.
		/// </summary>
		public LegendItem this[string legendItemName]
		{
			get
			{
				foreach (LegendItem item in List)
				{
					if (item.Name == legendItemName)
						return item;
				}
				return null;
			}
		}

		#endregion

		#region CollectionBase methods implementation
		/// <summary>
		/// Adds a new legend item to the collection.
		/// </summary>
		/// <param name="item">Legend to add.</param>
		/// <returns>Inserted item zero-based index in the collection.</returns>
		public int Add(LegendItem item)
		{
			return List.Add(item);
		}
		public void AddRange(LegendItem[] items)
		{
			if (items != null && items.Length > 0)
			{
				foreach (LegendItem item in items)
				{
					Add(item);
				}
			}
		}
		public bool Contains(LegendItem value)
		{
			return List.Contains(value);
		}

		public void CopyTo(LegendItem[] array, int index)
		{
			((ICollection)List).CopyTo(array, index);
		}

		public int IndexOf(LegendItem value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, LegendItem item)
		{
			List.Insert(index, item);
		}

		public void Remove(LegendItem item)
		{
			// Unlike LegendsCollection, removing an item that is absent still marks the collection
			// dirty, because List.Remove ignores items it does not contain.
			List.Remove(item);

			//	One more way to notify the base
			((IGraphItem)this).IsDirty = true;
		}
		#endregion

		#region OnComplete Methods
		protected override void OnInsert(int index, object item)
		{
			// The parent is attached in OnInsert, before the item is stored, so a failed insert
			// may still leave the item attached to this collection.
			LegendItem li = item as LegendItem;
			if (li != null)
			{
				((IGraphItem)li).AttachParent(this);
			}
			base.OnInsert(index, item);
		}

		protected override void OnClearComplete()
		{
			//	Notify about the collection's change.
			((IGraphItem)this).IsDirty = true;
			base.OnClearComplete();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			//	Notify about the collection change.
			((IGraphItem)this).IsDirty = true;
			
			base.OnRemoveComplete(index, value);
		}
		#endregion

		#region Internals

		internal ChartCore.LabelAttributesCollection GetCoreItems(int generation)
		{
			ChartCore.LabelAttributesCollection obj = new ChartCore.LabelAttributesCollection();
			foreach (LegendItem item in this)
			{
				ChartCore.LabelAttributes li = item.GetCoreItem(generation);
				// Null core items are skipped, so the core collection can be shorter than this
				// one.
				if (li != null)
					obj.Add(li);
			}
			return obj;
		}
		#endregion

		#region Value Type Impl Members

		/// <summary>
		/// Indicates whether this instance of attributes and a specified object are equal.
		/// </summary>
		/// <param name="obj">Another object to compare to.</param>
		/// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (obj is LegendItemsCollection)
			{
				LegendItemsCollection legendItemsColl2 = obj as LegendItemsCollection;
				// Only the counts are compared here, so two collections of the same size but with
				// different items count as equal.
				bool ret = (this.Count == legendItemsColl2.Count);
				return ret;
			}
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			// The constant hash keeps hashing consistent with the count-only Equals.
			return 0;	// erroneous.
		}
		#endregion

		#region IGraphItem Members

		bool IGraphItem.IsAttachable
		{
			get { return _attachable; }
			set { _attachable = value; }
		}

		IGraphItem IGraphItem.Parent
		{
			get { return parent; }
		}

		void IGraphItem.AttachParent(IGraphItem parent)
		{
			if (!_attachable) return;
			this.parent = parent;
			((IGraphItem)this).IsDirty = true;
		}

		bool IGraphItem.IsDirty
		{
			// The getter always returns true, so a parent checking this flag always treats the
			// items as changed.
			get { return true; }	// always dirty.
			set
			{
				if (value)
				{
					if (parent != null)
						parent.IsDirty = true;
				}
			}
		}
		#endregion

		#region Fields
		internal IGraphItem parent = null;
		private bool _attachable = true;
		#endregion
	}
}

using System;
using System.Collections;


namespace Layout
{
	/// <summary>
	/// Collection of page layout elements.
	/// </summary>
	internal class PageItemCollection : CollectionBase, IDisposable
	{
		#region Constructors (1) 

		/// <summary>
		/// Initializes a new instance of the <see cref="PageItemCollection"/> class.
		/// </summary>
		public PageItemCollection()
		{
			_disposed = false;
		}
		#endregion Constructors 

		#region Private Fields (5) 

		/// <summary>
		/// Cleared when that item is removed or the list is emptied, so callers testing LastAdded
		/// never see an element that is no longer in the list.
		/// </summary>
		protected LayoutElement LastAddedItem;
		private bool _disposed;
		protected bool IsSuspended = false;
		protected bool OrderDirty = true;
		protected float CachedHeight = 0;
		protected bool HeightDirty = true;

		#endregion Private Fields 
		#region Public Methods (5) 

		/// <summary>
		/// Removes the specified value.
		/// </summary>
		/// <param name="pi">The value.</param>
		public void RemoveItem(LayoutElement pi)
		{
			int index = base.InnerList.IndexOf(pi);
			if (index >= 0)
			{
				base.InnerList.RemoveAt(index);
				OnRemoveComplete(index, pi);
			}
		}

		/// <summary>
		/// Adds the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public int AddItem(LayoutElement value)
		{
			// Sets the dirty flags so that the next read of MaxItemHeight recomputes the height.
			int result = base.InnerList.Add(value);
			LastAddedItem = value;
			OrderDirty = true;
			HeightDirty = true;
			return result;
		}

		/// <summary>
		/// Gets the <see cref="LayoutElement"/> at the specified index.
		/// </summary>
		/// <value></value>
		public LayoutElement this[int index]
		{
			get { return (LayoutElement)base.InnerList[index]; }
		}

		/// <summary>
		/// Sorts the items using the specified comparer.
		/// </summary>
		/// <param name="comparer">The comparer.</param>
		public void Sort(System.Collections.IComparer comparer)
		{
			base.InnerList.Sort(comparer);
		}

		/// <summary>
		/// Determines whether the collection contains the value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// 	<c>true</c> if the collection contains the value; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(LayoutElement value)
		{
			return base.InnerList.Contains(value);
		}

		#endregion Public Methods 

		#region Properties (1) 

		/// <summary>
		/// Gets the last added.
		/// </summary>
		/// <value>The last added.</value>
		public LayoutElement LastAdded
		{
			get { return LastAddedItem; }
		}

		#endregion Properties 
		#region Overrides (3) 

		/// <summary>
		/// When overridden in a derived class, performs additional custom processes after clearing the contents of the <see cref="T:System.Collections.CollectionBase"></see> instance.
		/// </summary>
		protected override void OnClearComplete()
		{
			LastAddedItem = null;
			base.OnClearComplete();
			OrderDirty = true;
			HeightDirty = true;
		}

		/// <summary>
		/// When overridden in a derived class, performs additional custom processes when removing a value from the <see cref="T:System.Collections.CollectionBase"></see> instance.
		/// </summary>
		/// <param name="index">The index at which the value can be found.</param>
		/// <param name="value">The value to remove from the <see cref="T:System.Collections.CollectionBase"></see> instance.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			if (value == LastAdded)
			{
				LastAddedItem = null;
			}
			base.OnRemoveComplete(index, value);
			OrderDirty = true;
			HeightDirty = true;
		}

		#endregion Overrides 

		#region Properties (1) 

		/// <summary>
		/// Gets the height of the highest item.
		/// </summary>
		/// <value>The height of the highest item.</value>
		public virtual float MaxItemHeight
		{
			get
			{
				if (HeightDirty)
				{
					float maxHeight = 0.0f;

					foreach (LayoutElement obj in this)
					{
						if (!(obj is SpacerElement))
							maxHeight = Math.Max(maxHeight, obj.Bounds.Height);
					}

					CachedHeight = maxHeight;

					HeightDirty = false;
				}

				return CachedHeight;
			}
		}

		#endregion Properties 

		#region IDisposable Members 

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		void IDisposable.Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(true);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		public virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				IDisposable pageItem = null;
				if (disposing)
				{
					foreach (object obj in this)
					{
						pageItem = obj as IDisposable;
						if (pageItem != null)
						{
							pageItem.Dispose();
						}
					}
				}
				_disposed = true;
			}
		}

		#endregion
	}
}

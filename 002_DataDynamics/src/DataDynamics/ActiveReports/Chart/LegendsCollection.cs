namespace DataDynamics.ActiveReports.Chart
{
	#region Imports
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing.Design;
	using DataDynamics.ActiveReports.Chart.InternalC;
	#endregion

	/// <summary>
	/// Ordered collection of legends. Each legend gets this collection as its parent when it is
	/// inserted or set through the indexer.
	/// </summary>
	[Editor(typeof(LegendsCollection.Editor), typeof(UITypeEditor))]
	[TypeConverter(typeof(StdCollectionTypeConverter))]
	public sealed class LegendsCollection : CollectionBase, IGraphItem, ICloneable
	{
		#region Clone

		/// <summary>
		/// Returns a copy of this instance.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public object Clone()
		{
			LegendsCollection theClone = new LegendsCollection();
			foreach (Legend item in this)
			{
				theClone.Add((Legend)item.Clone());
			}
			return theClone;
		}

		#endregion

		public LegendsCollection() 
		{
		}

		#region Events

		internal event EventHandler Change;
		#endregion

		#region Indexer

		public Legend this[int index]
		{
			get { return (Legend)List[index]; }
			set
			{
				List[index] = value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		/// <summary>
		/// Returns a legend with the given name from the collection or null if not found.
		/// </summary>
		public Legend this[string legendName]
		{
			get
			{
				// Names are compared with ==, which is case-sensitive. On duplicates the first
				// match wins, and no match returns null.
				foreach (Legend item in List)
				{
					if (item.Name == legendName)
						return item;
				}
				return null;
			}
		}

		#endregion

		#region CollectionBase Members

		/// <summary>
		/// Adds a new legend to the collection.
		/// </summary>
		/// <param name="value">Legend to add.</param>
		/// <returns>Inserted legend zero-based index in the collection.</returns>
		public int Add(Legend value)
		{
			return List.Add(value);
		}

		public void AddRange(Legend[] range)
		{
			if (range != null && range.Length > 0)
			{
				foreach (Legend item in range)
				{
					Add(item);
				}

				// References to chart areas are resolved only while a designer is active, and only
				// after the whole range has been added.
				SharpGraph control = ParentControl;
				if (control != null && control.CurrentDesigner != null)
				{
					control.ResolveChartAreaReferences();
				}
			}
		}

		public bool Contains(Legend value)
		{
			return List.Contains(value);
		}

		public void CopyTo(Legend[] array, int index)
		{
			((ICollection)List).CopyTo(array, index);
		}

		public int IndexOf(Legend value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, Legend value)
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// Removes a specific legend from the collection.
		/// </summary>
		/// <param name="value">Legend to remove.</param>
		public void Remove(Legend value)
		{
			// Removing a legend that is not in the list is a no-op and raises no notification.
			if (List.Contains(value))
			{
				List.Remove(value);

				//	One more way to notify the base
				((IGraphItem)this).IsDirty = true;
			}
		}

		#endregion

		#region OnComplete Members

		protected override void OnInsertComplete(int index, object value)
		{
			Legend legend = (Legend)value;
			((IGraphItem)legend).AttachParent(this);
			SharpGraph control = ParentControl;
			// Auto-docking happens only for legends whose DockArea was never assigned. A legend
			// that was explicitly given a null DockArea stays undocked.
			if (control != null && !legend.dockAreaAssigned)
			{
				ChartArea area = control.GetFirstChartArea();
				if (area!=null)
					legend.DockArea = area;
			}
		}

		public new void Clear()
		{
			//	Break shared sub-components.
			if (ParentControl == null || ParentControl.CurrentDesigner == null)
			{
				foreach (Item item in this)
				{
					item.ClearIngoingReferences();
				}
			}
			base.Clear();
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

			//	Break "shared" sub-components.
			((Legend)value).ClearIngoingReferences();

			base.OnRemoveComplete(index, value);
		}

		#endregion

		#region Internals

		internal SharpGraph ParentControl
		{
			get
			{
				SharpGraphPropertyHolder holder = _graphItemParent as SharpGraphPropertyHolder;
				if (holder != null)
					return holder.graph;
				return null;
			}
		}
		#endregion

		#region Value Type Impl Members

		public override bool Equals(object obj)
		{
			if (obj is LegendsCollection)
			{
				LegendsCollection coll2 = (LegendsCollection)obj;
				if (Count != coll2.Count)
				{
					return false;
				}
				for (int i = 0; (i < Count); i++)
				{
					if (!(this[i].Equals(coll2[i])))
					{
						return false;
					}
				}
				return true;
			}
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			//	In fact, this code invalidates GetHashCode/Equals contract.
			//	But this prevents stack overflow when used in dictionaries that utilize
			//	generation counter for levels of compatibility.
			return 1;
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
			get { return _graphItemParent; }
		}

		void IGraphItem.AttachParent(IGraphItem parent)
		{
			// When IsAttachable is false, AttachParent is ignored and no dirty notification is
			// raised.
			if (!_attachable) return;
			_graphItemParent = parent;
			((IGraphItem)this).IsDirty = true;
		}

		bool IGraphItem.IsDirty
		{
			// The getter always returns true, so any consumer that checks it rebuilds every time.
			get { return true; }	// always dirty.
			set
			{
				if (value)
				{
					if (_graphItemParent != null)
						_graphItemParent.IsDirty = true;

                    // Change fires only when the collection is set dirty, which happens on
                    // removal, clear and parent attach. Inserting an item does not raise it.
                    if (Change != null)
					    Change(this, EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Fields

		IGraphItem _graphItemParent = null;
		private bool _attachable = true;

		public sealed class Editor : ComponentlessCollectionEditor
		{
			public Editor(Type type)
				: base(type)
			{
			}

			protected override void DestroyInstance(object instance)
			{
				base.DestroyInstance(instance);
				// References are cleared after the base destroy, so that instances removed in the
				// designer editor do not keep shared sub-components linked.
				if (instance is Item)
				{
					(instance as Item).ClearIngoingReferences();
				}
			}
		}
		#endregion
	}
}

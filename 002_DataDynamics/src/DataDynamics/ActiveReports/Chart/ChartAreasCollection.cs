using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using DataDynamics.ActiveReports.Chart.InternalC;

namespace DataDynamics.ActiveReports.Chart
{
	[Editor(typeof(Editor), typeof(UITypeEditor))]
	[TypeConverter(typeof(StdCollectionTypeConverter))]
	public sealed class ChartAreasCollection : CollectionBase, IGraphItem, ICloneable, IDisposable, ClearableList
	{
		/// <summary>
		/// Returns copy of collection
		/// </summary>
		public object Clone()
		{
			// Each area is cloned so the copy shares no ChartArea instances with this collection;
			// the copy starts without a parent.
			ChartAreasCollection c = new ChartAreasCollection();
			foreach(ChartArea item in this)
			{
				c.Add((ChartArea) item.Clone());
			}
			return c;
		}

		#region Change event
		/// <summary>
		/// Occurs when collection changed
		/// </summary>
		internal event EventHandler Change;

		#endregion
		
		#region IGraphItem interface

		bool IGraphItem.IsAttachable
		{
			get {return m_bIsAttachable;}
			set {m_bIsAttachable=value;}
		}

		IGraphItem IGraphItem.Parent
		{
			get {return m_parent;}
		}

		void IGraphItem.AttachParent(IGraphItem parent)
		{
			// When attaching is switched off the parent link stays as it was and no change is
			// signalled.
			if (!m_bIsAttachable) 
                return;

			m_parent=parent;
			((IGraphItem)this).IsDirty=true;
		}

		/// <summary>
		/// Always reads false; setting true only forwards the change to the parent and raises
		/// Change, so nothing is stored here.
		/// </summary>
		bool IGraphItem.IsDirty
		{
			get {return false;}
			set
			{
				if ((value)&&(m_parent!=null)) m_parent.IsDirty=true;
				if ((value)&&(Change!=null)) Change(this, EventArgs.Empty);
			}
		}

		IGraphItem m_parent=null;
		bool m_bIsAttachable=true;
		#endregion

		internal ChartAreasCollection()
		{
		}

		/// <summary>
		/// Gets or sets ChartArea of collection by index
		/// </summary>
		public ChartArea this[int index]
		{
			get {return (ChartArea) base.List[index];}
			set 
			{
				// The indexer setter goes through List, which fires the insert hooks only for
				// Insert, so the parent is attached here by hand.
				base.List[index]=value;
				((IGraphItem)value).AttachParent(this);}
		}

		/// <summary>
		/// Gets or sets ChartArea of collection by name
		/// </summary>
		public ChartArea this[string chartAreaName]
		{
			get
			{
				foreach (ChartArea c in base.List)
					if (c.Name == chartAreaName)
						return c;
				return null;
			}
		}

		/// <summary>
		/// Adds the specified ChartArea instance to the collection
		/// </summary>
		/// <param name="value">The ChartArea to add to the collection</param>
		public int Add(ChartArea value)
		{
			// Attaching the parent and growing the grid happen in OnInsertComplete, which
			// CollectionBase calls after the item is stored.
			return base.List.Add(value);
		}

		/// <summary>
		/// Adds the specified ChartAreas instance to the collection
		/// </summary>
		/// <param name="areas">The ChartAreas collection to add to the exeting collection</param>
		public void AddRange(ChartArea[] areas)
		{
			if (areas != null && areas.Length > 0)
			{
				foreach (ChartArea area in areas)
				{
					Add(area);
				}

				// References between areas are resolved once after the whole batch, and only while
				// a designer is attached.
				SharpGraph graph = ParentControl;
				if ((graph != null) && (graph.CurrentDesigner != null))
				{
					graph.ResolveChartAreaReferences();
				}
			}
		}
		/// <summary>
		/// Determines whether the specified ChartArea instance is in collection.
		/// </summary>
		public bool Contains(ChartArea value)
		{
			return base.List.Contains(value);
		}


		/// <summary>
		/// Copies the entire collection to a compatible 1-dimensional Array, starting at the specified index of the target array.
		/// </summary>
		public void CopyTo(ChartArea[] array, int index)
		{
			base.List.CopyTo(array, index);
		}

		/// <summary>
		/// Retrieve the index of the specified ChartArea instance. If the ChartArea instance cannot
		/// be found then -1 is returned.
		/// </summary>
		public int IndexOf(ChartArea value)
		{
			return base.List.IndexOf(value);
		}

		/// <summary>
		/// Inserts the specified ChartArea instance into the collection at the specified index.
		/// </summary>
		public void Insert(int index, ChartArea value)
		{
			base.List.Insert(index, value);
		}

		/// <summary>
		/// Removes the specified ChartArea instance from the collection if it is in the collection.
		/// </summary>
		public void Remove(ChartArea value)
		{
			// The dirty flag is raised only when something was actually removed, so removing an
			// absent area signals no change.
			if (base.List.Contains(value))
			{
				base.List.Remove(value);
				((IGraphItem)this).IsDirty=true;
			}
		}

		/// <summary>
		/// Implements OnInsertComplete method
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			ChartArea area = (ChartArea) value;
			((IGraphItem)area).AttachParent(this);

			SharpGraph graph = ParentControl;
			// The grid grows one step per insert, only while it has fewer cells than areas; with
			// no parent control the grid is left alone.
			if (graph != null && graph.GridLayout != null && graph.GridLayout.Size < Count)
			{
				graph.GridLayout.IncreaseSize();
			}
		}

		/// <summary>
		/// Implements OnClearComplete method
		/// </summary>
		protected override void OnClearComplete()
		{
			((IGraphItem)this).IsDirty=true;
			base.OnClearComplete ();
		}

		/// <summary>
		/// Implements OnRemoveComplete method
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			((IGraphItem) this).IsDirty=true;

			// Shrinks the grid by one step only while it has more cells than areas, so it never
			// drops below the area count.
			DecreaseGridSize();

			((ChartArea) value).ClearIngoingReferences();
			base.OnRemoveComplete (index, value);
		}

		private void DecreaseGridSize()
		{
			SharpGraph graph = ParentControl;
			if (graph != null && graph.GridLayout != null && graph.GridLayout.Size > Count)
			{
				graph.GridLayout.DecreaseSize();
			}
		}

		/// <summary>
		/// Disposes the object
		/// </summary>
		public void Dispose()
		{
			// Each area is detached before it is disposed, so disposing it cannot mark this
			// collection dirty.
			foreach (ChartArea area in this)
			{
				((IGraphItem) area).AttachParent(null);
				area.Dispose();
			}
			GC.SuppressFinalize(this);
		}

		public new void Clear()
		{
			// Ingoing references are cleared here only when no designer is attached.
			if (this.ParentControl == null || this.ParentControl.CurrentDesigner == null)
			{
				foreach (Item item in this)
				{
					item.ClearIngoingReferences();
				}
			}

			base.Clear ();
		}

		void ClearableList.Clear()
		{
			// Unlike the public Clear, this always clears references, detaches and disposes every
			// area before emptying the list.
			foreach (ChartArea area in this)
			{
				area.ClearIngoingReferences();
				((IGraphItem)area).AttachParent(null);
				area.Dispose();
			}
			base.Clear ();
		}

		internal SharpGraph ParentControl
		{
			get
			{
				// Only a SharpGraphPropertyHolder parent leads to a control; any other parent, or
				// none, gives null.
				SharpGraphPropertyHolder h = m_parent as SharpGraphPropertyHolder;
				if (h != null)
					return h.graph;
				return null;
			}
		}

		#region Property Grid Editor

		public sealed class Editor : ComponentlessCollectionEditor
		{
			public Editor(Type type) : base(type)
			{
			}

			protected override object CreateInstance(Type itemType)
			{
				// New areas made in the property grid are built with the true flag.
				return new ChartArea(true);
			}

			protected override void DestroyInstance(object instance)
			{
				Item area = instance as Item;
				if (area != null)
				{
					// The grid is shrunk here because an area dropped in the editor may not pass
					// through OnRemoveComplete.
					if (area.Parent is ChartAreasCollection)
					{
						(area.Parent as ChartAreasCollection).DecreaseGridSize();
					}

					area.ClearIngoingReferences();
				}

				base.DestroyInstance (instance);
			}
		}

		#endregion
    }
}

/*
 * Keeps an ordered list of Series on CollectionBase and binds each member to the collection.
 * Inserted or replaced series get a generated name when theirs is blank, take this collection as
 * parent, and have their value changes forwarded to SeriesCollectionChangedHandler. Inserted
 * series also receive the owning graph's first chart area and legend unless one was already
 * assigned. Clear and Dispose detach series, and removal rechecks name uniqueness, reinserting the
 * series if that check throws.
 */
namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// Contains the series for a given chart.
	/// </summary>
	[System.ComponentModel.Editor(typeof(DataDynamics.ActiveReports.Chart.InternalC.ComponentlessCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[System.ComponentModel.TypeConverter(typeof(DataDynamics.ActiveReports.Chart.InternalC.StdCollectionTypeConverter))]
	public sealed class SeriesCollection : System.Collections.CollectionBase, IGraphItem, System.ICloneable
	{
		private IGraphItem _parent = null;
		private XYValueChangedEventHandler _seriesCollectionChangedHandler = null;

		/// <summary>
		/// Hidden from editors and the property grid. The add and remove accessors are
		/// Synchronized, which locks on this instance, so concurrent subscriptions cannot lose an
		/// update to the delegate field.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.Browsable(false)]
		public event XYValueChangedEventHandler SeriesCollectionChangedHandler
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_seriesCollectionChangedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_seriesCollectionChangedHandler -= value;
			}
		}

		#region IClonable Members

		/// <summary>
		/// Create a deep copy of this object
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// Each clone goes through Add, so OnInsertComplete names and attaches it to the copy.
			// The copy has no parent, so no chart area or legend is assigned.
			SeriesCollection copy = new SeriesCollection();

			foreach (Series s in this.List)
				copy.Add((Series)s.Clone());

			return copy;
		}

		#endregion

		#region events and properties

		/// <summary>
		/// Upper bound for generated names: the loop tries Series1 through Series999 and stops
		/// before 1000.
		/// </summary>
		private const int MAX_NUM_SERIES = 1000; 

		private System.EventHandler _changeDelegate;
		internal event System.EventHandler Change
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_changeDelegate += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_changeDelegate -= value;
			}
		}

		/// <summary>
		/// While false, AttachParent returns at once, so the current parent is kept and no dirty
		/// notification is raised.
		/// </summary>
		private bool _receiveParentChanges = true;
		bool IGraphItem.IsAttachable
		{
			get
			{
				return _receiveParentChanges;
			}
			set
			{
				_receiveParentChanges = value;
			}
		}

		IGraphItem IGraphItem.Parent
		{
			get
			{
				return _parent;
			}
		}

		void IGraphItem.AttachParent(IGraphItem parent)
		{
			if (!_receiveParentChanges)
			{
				return;
			}
			this._parent = parent;
			((IGraphItem)this).IsDirty = true;
		}

		/// <summary>
		/// Always reads as dirty. Setting true marks the parent dirty first and then raises Change;
		/// setting false has no effect.
		/// </summary>
		bool IGraphItem.IsDirty
		{
			get
			{
				return true;
			}
			set
			{
				if (value && _parent != null)
				{
					_parent.IsDirty = true;
				}
				if (value && _changeDelegate != null)
				{
					_changeDelegate(this, System.EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the series at the specified index.
		/// </summary>
		public Series this[int index]
		{
			get
			{
				return (Series)base.List[index];
			}
			set
			{
				base.List[index] = value;
			}
		}

		/// <summary>
		/// Runs when an index is overwritten. The outgoing series is unsubscribed and detached
		/// before the new one is named, attached and subscribed. Unlike insertion, no default chart
		/// area or legend is assigned here.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			Series old = oldValue as Series;
			if (old != null)
			{
				old.ValueChangedEvent -= new XYValueChangedEventHandler(_OnSeriesValueChangedEvent);
				((IGraphItem)old).AttachParent(null);
			}
			EnsureNameValueIsValidAndUnique((Series)newValue);
			((IGraphItem)newValue).AttachParent(this);
			((Series)newValue).ValueChangedEvent += new XYValueChangedEventHandler(_OnSeriesValueChangedEvent);
		}

		/// <summary>
		/// Only blank or whitespace names are replaced; a non-blank name is accepted here even if
		/// another series already uses it. With Series1 and Series2 present, a blank series becomes
		/// Series3. When all 999 candidates are taken, it throws ArgumentException.
		/// </summary>
		private void EnsureNameValueIsValidAndUnique(Series s)
		{
			if (s.Name == null || s.Name.Trim().Length == 0)
			{
				for (int i = 1; i < MAX_NUM_SERIES; i++)
				{
					string num = "Series" + i;
					if (this[num] == null)
					{
						s.Name = num;
						return;
					}
				}

				throw new System.ArgumentException("Name should be unique", "Name");
			}
		}

		/// <summary>
		/// Gets or sets the series with the specified series name.
		/// </summary>
		public Series this[string seriesName]
		{
			get
			{
				foreach (Series s in base.List)
				{
					if (s.Name == seriesName)
						return s;
				}

				return null;
			}
		}

		#endregion

		#region public methods

		/// <summary>
		/// Adds a series to the series collection.
		/// </summary>
		public int Add(Series value)
		{
			int id = base.List.Add(value);
			return id;
		}

		/// <summary>
		/// Adds an array of <see cref="Series"/> objects to the series collection.
		/// </summary>
		public void AddRange(Series[] value)
		{
			// Null or empty arrays do nothing. Chart area references are resolved once, after
			// every series is added, and only when the owning graph has a current designer.
			if (value != null && value.Length > 0)
			{
				foreach (Series s in value)
				{
					this.Add(s);
				}

				SharpGraph graph = ParentControl;
				if (graph != null)
					if (graph.CurrentDesigner != null)
						graph.ResolveChartAreaReferences();
			}
		}

		public bool Contains(Series value)
		{
			return base.List.Contains(value);
		}

		public void CopyTo(Series[] array, int index)
		{
			((System.Collections.ICollection) base.List).CopyTo(array, index);
		}

		public int IndexOf(Series value)
		{
			return base.List.IndexOf(value);
		}

		public void Insert(int index, Series value)
		{
			base.List.Insert(index, value);
		}

		/// <summary>
		/// CollectionBase throws ArgumentException when asked to remove an item that is not in the
		/// list. The Contains check turns that case into a no-op.
		/// </summary>
		public void Remove(Series value)
		{
			if (Contains(value))
			{
				base.List.Remove(value);
				((IGraphItem)this).IsDirty = true;
			}
		}

		#endregion

		#region protected methods

		/// <summary>
		/// Names and attaches the series first. When the collection belongs to a graph, the series
		/// gets the graph's first chart area or legend only if its assigned flag is false, so
		/// choices made before insertion survive.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			Series v = (Series)value;
			this.EnsureNameValueIsValidAndUnique(v);
			((IGraphItem)v).AttachParent(this);

			SharpGraph graph = ParentControl;
			if (graph != null)
			{
				ChartArea area = graph.GetFirstChartArea();
				Legend legend = graph.GetFirstLegend();

				if (!v.chartAreaAssigned && area != null)
				{
					v.ChartArea = area;
				}

				if (!v.legendAssigned && legend != null)
				{
					v.Legend = legend;
				}
			}

			if (v != null)
			{
				v.ValueChangedEvent += new XYValueChangedEventHandler(_OnSeriesValueChangedEvent);
			}
		}

		private void _OnSeriesValueChangedEvent(object sender, XYVAlueChangedEventArgs e)
		{
			if (_seriesCollectionChangedHandler != null)
				_seriesCollectionChangedHandler(sender, e);
		}

		private System.Collections.IList oldItems = null;

		/// <summary>
		/// Snapshots the inner list before it is emptied. OnClearComplete runs after the list is
		/// already empty and still needs the old series to unsubscribe and detach them.
		/// </summary>
		protected override void OnClear()
		{
			oldItems = (System.Collections.IList)this.InnerList.Clone();

			base.OnClear();
		}

		protected override void OnClearComplete()
		{
			if (oldItems != null)
			{
				foreach (Series s in oldItems)
				{
					if (s != null)
					{
						s.ValueChangedEvent -= new XYValueChangedEventHandler(_OnSeriesValueChangedEvent);
						((IGraphItem)s).AttachParent(null);
					}
				}
			}
			oldItems = null;

			((IGraphItem)this).IsDirty = true;
			base.OnClearComplete();
		}

		/// <summary>
		/// Runs after the item is already gone, so ValidateUniqueNames checks only the remaining
		/// series. If it throws ArgumentException, the series is inserted back at its old index and
		/// the exception is rethrown.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			try
			{
				ValidateUniqueNames();
				((IGraphItem)this).IsDirty = true;
				base.OnRemoveComplete(index, value);

				Series v = (Series)value;
				if (v != null)
				{
					v.ValueChangedEvent -= new XYValueChangedEventHandler(_OnSeriesValueChangedEvent);
				}
			}
			catch (System.ArgumentException ex)
			{
				// Put the series back when ValidateUniqueNames rejects the removal
				Insert(index, (Series)value);

				// rethrow back
				throw ex;
			}
		}

		#endregion
		
		#region public methods

		/// <summary>
		/// Disposes the Series collection
		/// </summary>
		public void Dispose()
		{
			foreach (Series s in this)
			{
				((IGraphItem)s).AttachParent(null);
				s.Dispose();	
			}
			System.GC.SuppressFinalize(this);
		}

		#endregion

		#region internal methods

		internal void ResetDependentSeries(Series source)
		{
			foreach (Series s in this)
			{
				if (s != source && s.DependsOnSeries.Contains(source))
					s.MarkDataDirty(false);
			}
		}

		/// <summary>
		/// Names are compared exactly, so two null names also count as duplicates. Afterwards the
		/// code walks to the root parent; if that is a SharpGraphPropertyHolder with a graph, each
		/// of the graph's series validates its root properties.
		/// </summary>
		internal void ValidateUniqueNames()
		{
			System.Collections.ArrayList nameList = new System.Collections.ArrayList();

			foreach (Series s in this)
			{
				string name = s.Name;

				if (nameList.Contains(name))
					throw new System.ArgumentException(Globalization.ResourceLoader.GetFormattedString("Exception_NonUniqueName", new object[] { "Series", name }), "Name");

				nameList.Add(name);
			}
			
			IGraphItem parent = (IGraphItem)this;
			while (parent.Parent != null)
				parent = parent.Parent;
			SharpGraphPropertyHolder chartParent = parent as SharpGraphPropertyHolder;
			if (chartParent != null && chartParent.graph != null)
			{
				foreach (Series s in chartParent.graph.Series)
				{
					s.ValidateRootProperties();
				}
			}
		}

		internal SharpGraph ParentControl
		{
			get
			{
				SharpGraphPropertyHolder chartParent = _parent as SharpGraphPropertyHolder;
				if (chartParent != null)
					return chartParent.graph;
				return null;
			}
		}

		#endregion

		/// <summary>
		/// Overrided <see cref="Object.Equals"/>.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is SeriesCollection)
			{
				SeriesCollection collection = (SeriesCollection)obj;

				if (this.Count != collection.Count)
					return false;
				
				for (int i = 0; i < this.Count; i++)
				{
					if (!this[i].Equals(collection[i]))
						return false;
				}

				return true;
			}
			return base.Equals(obj);
		}

		/// <summary>
		/// Overrided <see cref="Object.GetHashCode"/>
		/// </summary>
		public override int GetHashCode()
		{
			// Equal collections hash alike because every collection returns the same constant. The
			// contents Equals compares can change after insertion into a hash table.
			return 1;
		}
	}
}

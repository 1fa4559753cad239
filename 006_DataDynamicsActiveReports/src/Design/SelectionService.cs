/*
 * Keeps the designer's selection as a table from each selected component to its SelectionItem,
 * with one item flagged as primary. SetSelectedComponents reads Ctrl and Shift to choose between
 * replacing, toggling and adding, then reports the change. Change events and the PropertyGrid
 * refresh are held back while _inTransaction is true. That flag starts true and is cleared by
 * LoadComplete or by a closed transaction, and OnProcessUpdates then sends whatever was pending.
 * Removing components from the host prunes the selection, and an emptied selection falls back to
 * another component. Detach unhooks every handler and disposes all items.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Collections;
using System;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Implementation of <see cref="ISelectionService"/> that defers selection and
	/// property grid notifications while the designer host is loading or in a transaction.
	/// </summary>
	internal class SelectionService : ISelectionService
	{
		private SelectionItem _primarysel;
		/// <summary>
		/// Keys are the selected components and values their SelectionItem, so a lookup by
		/// component doubles as the membership test.
		/// </summary>
		private Hashtable _items;
		IDesignerHost _host;
		IContainer _container;
		private bool _inTransaction;
		private bool _processSelectionChanged;
		private bool _processPropGridUpdate;
		private EventHandler _selectionChanged;
		private EventHandler _selectionChanging;

		internal SelectionService(IDesignerHost host)
		{
			_host = host;
			_container = host.Container;
			_items = new Hashtable();
			_processSelectionChanged = false;
			// Starts as if in a transaction, so no notification goes out until the host finishes
			// loading.
			_inTransaction = true;

			IComponentChangeService svc = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
			if (svc != null) 
			{
				svc.ComponentAdded += new ComponentEventHandler(host_ComponentAdded);
				svc.ComponentRemoved += new ComponentEventHandler(host_ComponentRemoved);
				svc.ComponentChanged += new ComponentChangedEventHandler(host_ComponentChanged);
			}

			host.TransactionOpened  += new EventHandler(host_TransactionOpened);
			host.TransactionClosed += new DesignerTransactionCloseEventHandler(host_TransactionClosed);
			// A transaction already open at creation is recorded, so its close later triggers the
			// pending flush.
			if (host.InTransaction) 
			{
				host_TransactionOpened(host, EventArgs.Empty);
			}
			host.LoadComplete += new EventHandler(host_LoadComplete);
		}
		#region ISelectionService Interface
		public event EventHandler SelectionChanged
		{
			add
			{
				_selectionChanged += value;		
			}

			remove
			{
				_selectionChanged -= value;
			}
		}

		public event EventHandler SelectionChanging
		{
			add
			{
				_selectionChanging += value;
			}

			remove
			{
				_selectionChanging -= value;
			}
		}


		bool ISelectionService.GetComponentSelected(object component)
		{
			// A null component is never reported as selected.
			return (component == null) ? false : _items[component] != null;
		}


		ICollection ISelectionService.GetSelectedComponents()
		{
			// The order follows Hashtable enumeration, not the order in which items were selected.
			object[] vals = new object[_items.Values.Count];
			_items.Values.CopyTo(vals, 0);
			object[] selComps = new object[vals.Length];
			for (int i = 0; i < vals.Length; i++) 
			{
				selComps[i] = ((SelectionItem)vals[i]).Component;
			}
			return selComps;
		}


		object ISelectionService.PrimarySelection
		{
			get
			{
				if (_primarysel == null)
				{
					// With no primary set, the first item in Hashtable enumeration order is
					// promoted and flagged; an empty selection returns null.
					IDictionaryEnumerator de = _items.GetEnumerator();
					if (de.MoveNext())
					{
						_primarysel = de.Value as SelectionItem;
						_primarysel.Selected = true;
					}
				}
				if (_primarysel != null) 
				{
					return _primarysel.Component;
				}
				return null;
			}
		}


		int ISelectionService.SelectionCount
		{
			get
			{
				return _items.Count;
			}
		}


		void ISelectionService.SetSelectedComponents(ICollection components)
		{
			((ISelectionService)this).SetSelectedComponents(components, SelectionTypes.Auto);
		}

		void ISelectionService.SetSelectedComponents(ICollection components, SelectionTypes selectionType)
		{
			bool atomicAdd = false;
			bool primary = false;
			bool toggle = false;
			bool selChanged = false;
			if (null== components)
			{
				components = new Component[0];
			}
			if ((selectionType & SelectionTypes.Auto) ==
				SelectionTypes.Auto ||
				(selectionType & SelectionTypes.Primary) ==
				SelectionTypes.Primary) 
			{
				// Ctrl makes newly added items primary. Ctrl or Shift with exactly one component
				// gives atomicAdd, which toggles that component in or out. A mouse-up selection
				// never toggles.
				primary      = (Control.ModifierKeys & Keys.Control) == 
					Keys.Control;
				atomicAdd    = ((Control.ModifierKeys & Keys.Control) != 0 ||
					(Control.ModifierKeys & Keys.Shift) != 0) &&
					components.Count == 1;

				atomicAdd	 = atomicAdd && (selectionType & SelectionTypes.MouseUp) != SelectionTypes.MouseUp;
			}

			if ((selectionType & SelectionTypes.Primary) ==
				SelectionTypes.Primary) 
			{
				toggle      = true;
			}

			if (!atomicAdd && !primary) 
			{
				object target = null;
				foreach(object o in components)
				{
					target = o;
					break;
				}
				// A Primary-type call with one already-selected component only moves the primary
				// flag and keeps the rest of the selection.
				if (toggle && 1 == components.Count && 
					((ISelectionService)this).GetComponentSelected(target)) 
				{
					SelectionItem lastPrimarySel = _primarysel;
					this.SetPrimarySelection(_items[target] as SelectionItem);

					if (lastPrimarySel != _primarysel)
					{
						selChanged = true;
					}
				} 
				else 
				{
					// remove selection for items not in the new selection.
					// have to remove in two passes because we can't enumerate and
					// remove from the same list.
					SelectionItem[] _vals = new SelectionItem[_items.Values.Count];
					_items.Values.CopyTo(_vals, 0);

					// Plain replacement: with {A,B} selected and {B,C} passed, A is removed here
					// and C is added below.
					foreach (SelectionItem sel in _vals) 
					{
						bool inSelection = true;

						foreach(object o in components)
						{
							if (o == sel.Component)
							{
								inSelection = false;
								break;
							}
						}
						if (inSelection) 
						{
							this.Remove(sel);
							selChanged = true;
						}
					}
				}
			}

			SelectionItem prim = null;
			// Adds components not yet selected. Under primary or atomicAdd the last new item
			// becomes primary, and atomicAdd drops a component that was already selected.
			foreach(object o in components)
			{
				if (o != null)
				{
					SelectionItem sel = _items[o] as SelectionItem;
					if (sel == null)
					{
						sel = new SelectionItem(this, o);
						SetSelectionItem(sel);
						if (primary || atomicAdd) 
						{
							prim = sel;
						}
						selChanged = true;
					} 
					else if (atomicAdd)
					{
						this.Remove(sel);
						selChanged = true;
					}
				}
			}
			if (prim != null) 
			{
				this.SetPrimarySelection(prim);
			}
			if (selChanged)
			{
				OnSelectionChanged();
			}
			if (selChanged)
			{
				// The report designer is told directly, even while events to subscribers are still
				// being deferred.
				IReportDesigner arsvc = _host.GetService(typeof(IReportDesigner)) as IReportDesigner;
				if (arsvc != null)
				{
					arsvc.OnSelectionChanged();
				}
			}
		}
		#endregion

		private void SetSelectionItem(SelectionItem sel)
		{
			// Replaces any earlier item stored for the same component.
			_items[sel.Component] = sel;
		}

		private void host_LoadComplete(object sender, EventArgs e)
		{
			_inTransaction = false;
			// Loading is done, so pending selection and grid notifications are sent now.
			OnProcessUpdates();
		}


		private void host_TransactionClosed(object sender, DesignerTransactionCloseEventArgs e)
		{
			_inTransaction = false;
			OnProcessUpdates();
		}


		private void host_TransactionOpened(object sender, EventArgs e)
		{
			_inTransaction = true;
		}


		private void host_ComponentAdded(object sender, ComponentEventArgs ce)
		{
			OnProcessPropertyGridSelectionChanged();
		}


		private void host_ComponentChanged(object sender, ComponentChangedEventArgs ce)
		{
			// Only changes to selected components refresh the grid.
			if (_items[ce.Component] != null) 
			{
				OnProcessPropertyGridSelectionChanged();
			}
		}


		private void host_ComponentRemoved(object sender, ComponentEventArgs ce)
		{
			SelectionItem sel = _items[ce.Component] as SelectionItem;
			if (sel != null) 
			{
				Remove(sel);
				// When the last selected component goes, a replacement is chosen. Scanning from
				// the end, the non-root Control with the highest TabIndex wins, so controls at
				// TabIndex 2 and 5 give the one at 5. Failing that, the last non-root component is
				// chosen, and otherwise the root.
				if (_items.Count == 0 && null != _host) 
				{
					IComponent [] comps = new IComponent[_host.Container.Components.Count];
					_host.Container.Components.CopyTo(comps, 0);

					if (null == comps) 
					{
						return;
					}

					int selectIdx = -1;
					int unprotectedCompIdx = -1;
					object compToSelect = null;
					object rootComp = _host.RootComponent;
					if (null == rootComp) 
					{
						return;
					}
					for (int i = comps.Length - 1; i >= 0; i--) 
					{
						if (comps[i] != rootComp) 
						{
							if (unprotectedCompIdx == -1) 
							{
								unprotectedCompIdx = i;
							}
							if (comps[i] is Control)
							{
								int tabOrder = ((Control)comps[i]).TabIndex;
								if (tabOrder > selectIdx)
								{
									selectIdx = tabOrder;
									compToSelect = comps[i];
								}
							}
						}
					}
					if (compToSelect == null) 
					{
						if (unprotectedCompIdx != -1)
						{
							compToSelect = comps[unprotectedCompIdx];
						}
						else
						{
							compToSelect = rootComp;
						}
					}
					((ISelectionService)this).SetSelectedComponents(new object[] {compToSelect}, SelectionTypes.Replace);
				} 
				else 
				{
					// Other items are still selected, so only the change is announced.
					OnSelectionChanged();
				}
			} 
			else 
			{
				// An unselected component was removed, so the grid is still refreshed.
				OnProcessPropertyGridSelectionChanged();
			}
		}


		internal void Detach()
		{
			// Withdraws this instance as the host's selection service before unhooking its
			// handlers.
			_host.RemoveService(typeof(ISelectionService));
			_host.TransactionOpened  -= new EventHandler(host_TransactionOpened);
			_host.TransactionClosed -= new DesignerTransactionCloseEventHandler(host_TransactionClosed);
			// If the host is still inside a transaction, the close handler is run now so deferred
			// notifications go out before the items are disposed.
			if (_host.InTransaction) 
			{
				host_TransactionClosed(_host, new DesignerTransactionCloseEventArgs(true));
			}
			_host.LoadComplete -= new EventHandler(host_LoadComplete);
			IComponentChangeService svc = (IComponentChangeService)_host.GetService(typeof(IComponentChangeService));
			if (svc != null) 
			{
				svc.ComponentAdded -= new ComponentEventHandler(host_ComponentAdded);
				svc.ComponentRemoved -= new ComponentEventHandler(host_ComponentRemoved);
				svc.ComponentChanged -= new ComponentChangedEventHandler(host_ComponentChanged);
			}
			SelectionItem[] vals = new SelectionItem[_items.Values.Count];
			_items.Values.CopyTo(vals, 0);
			for (int i = 0; i < vals.Length; i++) 
			{
				vals[i].Dispose();
			}
			_items.Clear();
			_primarysel = null;
		}


		private void OnProcessUpdates()
		{
			// Sends only what was deferred, and only outside a transaction.
			if(!this._inTransaction)
			{
				if (_processSelectionChanged)
				{
					OnSelectionChanged();
				}
				if (_processPropGridUpdate)
				{
					OnProcessPropertyGridSelectionChanged();
				}
			}
		}


		private void OnSelectionChanged()
		{
			if (_inTransaction) 
			{
				// Inside a transaction the change is only remembered, for OnProcessUpdates.
				_processSelectionChanged = true;
				return;
			}
			_processSelectionChanged = false;

			if (_selectionChanging != null)
			{
				// Exceptions from subscribers are swallowed so one failing handler cannot stop
				// SelectionChanged or the grid refresh.
				try
				{
					_selectionChanging(this, EventArgs.Empty);
				} 
				catch (Exception)
				{
				}
			}

			if (_selectionChanged!=null)
			{
				try
				{
					_selectionChanged(this, EventArgs.Empty);
				}
				catch (Exception)
				{
				}
			}
			// Every selection change also pushes the new selection to the property grid.
			OnProcessPropertyGridSelectionChanged();
		}

		private void OnProcessPropertyGridSelectionChanged()
		{
			if (this._inTransaction)
			{
				_processPropGridUpdate = true;
				return;
			}
			_processPropGridUpdate = false;

			// notify the property grid (if found)
			PropertyGrid pg = _host.GetService(typeof(PropertyGrid)) as PropertyGrid;
			if (null!=pg)
			{
				ICollection selComps = ((ISelectionService)this).GetSelectedComponents();
				object [] objs = new object[selComps.Count];
				selComps.CopyTo(objs,0);
				try
				{
					pg.SelectedObjects = objs;
				}
				catch (Exception)
				{
				}
			}
		}

		private void Remove(SelectionItem s)
		{
			// The component leaves the table before the item's Dispose runs, which clears the
			// primary if this item held it.
			_items.Remove(s.Component);
			s.Dispose();
		}

		internal void SetPrimarySelection(SelectionItem sel)
		{
			// The old primary is unflagged before switching; passing null clears the primary, and
			// passing the current item just flags it again.
			if (sel != _primarysel)
			{
				if (_primarysel != null)
				{
					_primarysel.Selected = false;
				}
				_primarysel = sel;
			}
			if (_primarysel != null)
			{
				_primarysel.Selected = true;
			}
		}
	}
}

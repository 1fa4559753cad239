/*
 * Wraps one selected component for SelectionService and tracks whether it is the primary
 * selection. It raises the invalidate event when that flag changes, and the dispose event when the
 * item is removed.
 */
using System;

namespace DataDynamics.ActiveReports.Design
{
	internal class SelectionItem
	{
		private object _target;
		private SelectionService _mgr;
		private bool _selected;
		private EventHandler _dispose;
		private EventHandler _invalidate;

		internal SelectionItem(SelectionService selectionMgr, object component)
		{
			_target = component;
			_mgr = selectionMgr;
		}

		internal object Component
		{
			get
			{
				return _target;
			}
		}
		internal virtual bool Selected
		{
			get
			{
				return _selected;
			}

			set
			{
				// Invalidate fires only on an actual change, so setting the same value again
				// raises nothing.
				if (this._selected != value)
				{
					this._selected = value;
					if (null!= _invalidate)
					{
						_invalidate(this, EventArgs.Empty);
					}
				}
			}
		}

		internal event EventHandler SelectionItemDispose
		{
			add
			{
				_dispose += value;
			}

			remove
			{
				_dispose -= value;
			}
		}

		internal event EventHandler SelectionItemInvalidate
		{
			add
			{
				_invalidate += value;
			}

			remove
			{
				_invalidate -= value;
			}
		}

		internal virtual void Dispose()
		{
			// When this item is the primary one, the service's primary is cleared before the
			// dispose handlers run, so the service never keeps a removed item as primary.
			if (this.Selected)
				_mgr.SetPrimarySelection(null);
			if (null!= _dispose)
			{
				_dispose(this, EventArgs.Empty);
			}
		}
	}
}

/*
 * Holds the subscriber lists for each component event of the designer's change service and raises
 * them with this object as sender. Subscribing and unsubscribing go through locked accessors.
 * Events are fired either through the IComponentChangeService methods or through the Raise
 * helpers, which take only the component. Every raise checks for subscribers first, so with none
 * it does nothing.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace DataDynamics.ActiveReports.Design
{
	internal class ComponentChangeNotifier : IComponentChangeService
	{
		/// <summary>
		/// One backing delegate per event; each is null until the first handler is added and again
		/// after the last is removed.
		/// </summary>
		private ComponentEventHandler onComponentAdded;
		private ComponentEventHandler onComponentAdding;
		private ComponentChangedEventHandler onComponentChanged;
		private ComponentChangingEventHandler onComponentChanging;
		private ComponentEventHandler onComponentRemoved;
		private ComponentEventHandler onComponentRemoving;
		private ComponentRenameEventHandler onComponentRename;

		#region IComponentChangeService: event implementation
		
		public event ComponentEventHandler ComponentAdded
		{
			// Synchronized on an instance accessor locks this object, so concurrent adds and
			// removes on any of these events cannot lose a handler from the combined delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onComponentAdded += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onComponentAdded -= value;
			}
		}

		public event ComponentEventHandler ComponentAdding
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onComponentAdding += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onComponentAdding -= value;
			}
		}

		public event ComponentChangedEventHandler ComponentChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onComponentChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onComponentChanged -= value;
			}
		}

		public event ComponentChangingEventHandler ComponentChanging
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onComponentChanging += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onComponentChanging -= value;
			}
		}

		public event ComponentEventHandler ComponentRemoved
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onComponentRemoved += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onComponentRemoved -= value;
			}
		}

		public event ComponentEventHandler ComponentRemoving
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onComponentRemoving += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onComponentRemoving -= value;
			}
		}

		public event ComponentRenameEventHandler ComponentRename
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onComponentRename += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onComponentRename -= value;
			}
		}
		
		#endregion

		#region IComponentChangeService: implementation
		
		/// <summary>
		/// Explicit interface members, so callers must hold an IComponentChangeService reference to
		/// reach them; the arguments are passed through unchanged.
		/// </summary>
		void IComponentChangeService.OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue)
		{
			if(onComponentChanged != null)
				onComponentChanged(this, new ComponentChangedEventArgs(component, member, oldValue, newValue));
		}

		void IComponentChangeService.OnComponentChanging(object component, MemberDescriptor member)
		{
			if(onComponentChanging != null)
				onComponentChanging(this, new ComponentChangingEventArgs(component,  member));
		}

		#endregion
		
		
		/// <summary>
		/// Reports a change to the component as a whole: the member is null because no single
		/// property is named.
		/// </summary>
		public void RaiseComponentChanging(System.ComponentModel.IComponent component)
		{
			if( onComponentChanging != null)
				onComponentChanging(this, new ComponentChangingEventArgs(component, null));
		}
		
		
		/// <summary>
		/// Member, old value and new value are all null, so handlers get only the component and
		/// cannot tell what changed.
		/// </summary>
		public void RaiseComponentChanged(System.ComponentModel.IComponent component)
		{
			if( onComponentChanged != null)
				onComponentChanged(this, new ComponentChangedEventArgs(component, null, null, null));
		}
		
		
		/// <summary>
		/// Adding and removing notices come in before/after pairs; callers call
		/// RaiseComponentAdding before RaiseComponentAdded, and likewise for removal.
		/// </summary>
		public void RaiseComponentAdding(System.ComponentModel.IComponent component)
		{
			if( onComponentAdding != null)
				onComponentAdding(this, new ComponentEventArgs(component));
		}
		
		
		public void RaiseComponentAdded(System.ComponentModel.IComponent component)
		{
			if( onComponentAdded != null)
				onComponentAdded(this, new ComponentEventArgs(component));
		}
		
		/// <summary>
		/// Carries only the component, wrapped in ComponentEventArgs with this notifier as sender.
		/// </summary>
		public void RaiseComponentRemoving(System.ComponentModel.IComponent component)
		{
			if( onComponentRemoving != null)
				onComponentRemoving(this, new ComponentEventArgs(component));
		}
		
		
		public void RaiseComponentRemoved(System.ComponentModel.IComponent component)
		{
			if( onComponentRemoved != null)
				onComponentRemoved(this, new ComponentEventArgs(component));
		}
	}
}

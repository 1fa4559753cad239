/*
 * Implements the standard component change service as delegate fields behind event accessors that
 * lock on the instance, plus public Raise helpers that owners call to announce adding, added,
 * removing, removed, changing and changed. Each raise method checks its field for subscribers,
 * builds the matching event args with this service as sender, and invokes the handlers
 * synchronously, so listeners run before the call returns. The explicit IComponentChangeService
 * methods do the same for callers that hold only the interface, and they can supply the changed
 * member and values.
 */
namespace DataDynamics.ActiveReports.Design 
{
	using System.ComponentModel;
	using System.ComponentModel.Design;

	internal class ComponentChangeService : IComponentChangeService
	{
		/// <summary>
		/// Reports only the component; the member is null, so listeners cannot tell which property
		/// is about to change.
		/// </summary>
		public void RaiseComponentChanging(IComponent component)
		{
			if(this.componentChanging!=null)
				this.componentChanging(this,new ComponentChangingEventArgs(component,null));
		}
		/// <summary>
		/// Member, old value and new value are all null; go through the interface's
		/// OnComponentChanged when those details are known.
		/// </summary>
		public void RaiseComponentChanged(IComponent component)
		{
			if (this.componentChanged != null)
				this.componentChanged(this,new ComponentChangedEventArgs(component,null,null,null));
		}
		/// <summary>
		/// No state is kept between calls, so nothing checks that Adding comes before Added or that
		/// a component is not added twice; each call just notifies the current subscribers.
		/// </summary>
		public void RaiseComponentAdding(IComponent component)
		{
			if(this.componentAdding!=null)
				this.componentAdding(this,new ComponentEventArgs(component));
		}
		public void RaiseComponentAdded(IComponent component)
		{
			if(this.componentAdded!=null)
				this.componentAdded(this,new ComponentEventArgs(component));
		}
		public void RaiseComponentRemoving(IComponent component)
		{
			if(this.componentRemoving!=null)
				this.componentRemoving(this,new ComponentEventArgs(component));
		}
		public void RaiseComponentRemoved(IComponent component)
		{
			if(this.componentRemoved!=null)
				this.componentRemoved(this,new ComponentEventArgs(component));
		}
	
		/// <summary>
		/// Backing delegates for the events below. Null means no subscribers, which each raise
		/// method tests before building event args.
		/// </summary>
		private ComponentEventHandler componentAdded;
		private ComponentEventHandler componentAdding;
		private ComponentChangedEventHandler componentChanged;
		private ComponentChangingEventHandler componentChanging;
		private ComponentEventHandler componentRemoved;
		private ComponentEventHandler componentRemoving;
		private ComponentRenameEventHandler componentRename;

		public event ComponentEventHandler ComponentAdded
		{
			// Synchronized accessors take a lock on this instance, which serializes subscription
			// changes across all seven events.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { 	componentAdded += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { 	componentAdded -= value;}
		}
		public event ComponentEventHandler ComponentAdding
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { 	componentAdding += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { 	componentAdding -= value;}
		}
		public event ComponentChangedEventHandler ComponentChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { 	componentChanged += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { 	componentChanged -= value;}
		}
		public event ComponentChangingEventHandler ComponentChanging
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { 	componentChanging += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { 	componentChanging -= value;}
		}
		public event ComponentEventHandler ComponentRemoved 
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { 	componentRemoved += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { 	componentRemoved -= value;}
		}
		public event ComponentEventHandler ComponentRemoving
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { 	componentRemoving += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { 	componentRemoving -= value;}
		}
		public event ComponentRenameEventHandler ComponentRename
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { 	componentRename += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { 	componentRename -= value;}
		}
		/// <summary>
		/// Called through the interface with full detail; the args pass the member and both values
		/// unchanged to every ComponentChanged subscriber.
		/// </summary>
		void IComponentChangeService.OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue)
		{
			if (this.componentChanged != null)
				this.componentChanged(this,new ComponentChangedEventArgs(component,member,oldValue,newValue));
		}
		/// <summary>
		/// Counterpart of RaiseComponentChanging that also passes the member descriptor.
		/// </summary>
		void IComponentChangeService.OnComponentChanging(object component, MemberDescriptor member)
		{
			if (this.componentChanging != null)
				this.componentChanging(this,new ComponentChangingEventArgs(component,member));
		}
	}
}

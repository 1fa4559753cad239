/*
 * Relays component change notifications. Callers holding this object as IARComponentChangeService
 * call OnComponentChanging or OnComponentChanged. Each call builds the matching event args and
 * invokes every subscribed handler, with the notifier as sender. The two handler lists live in
 * private delegate fields that only the event accessors modify.
 */
namespace DataDynamics.ActiveReports.Design 
{
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using DataDynamics.ActiveReports.Design.Internal;

	[ComVisible(false)]
	internal class ARComponentChangeNotifier : IARComponentChangeService
	{
		#region declarations

		ComponentChangedEventHandler componentChangedEventHandler;
		ComponentChangingEventHandler componentChangingEventHandler;

		#endregion declarations
	
		#region Implementation of IARComponentChangeService

		public event ComponentChangedEventHandler ComponentChanged
		{
			// Synchronized makes these accessors lock on the instance, so concurrent subscribe and
			// unsubscribe calls cannot lose a handler while the delegate is recombined.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.componentChangedEventHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.componentChangedEventHandler -= value; }
		}

		public event ComponentChangingEventHandler ComponentChanging
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.componentChangingEventHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.componentChangingEventHandler -= value; }
		}

		/// <summary>
		/// This is an explicit implementation, so it can be reached only through an
		/// IARComponentChangeService reference. With no subscribers, no event args are allocated.
		/// </summary>
		void IARComponentChangeService.OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue)
		{
			if(this.componentChangedEventHandler != null)
			{
				this.componentChangedEventHandler(this,new ComponentChangedEventArgs(component,member,oldValue,newValue));
			}
		}

		void IARComponentChangeService.OnComponentChanging(object component, MemberDescriptor member)
		{
			if(this.componentChangingEventHandler != null)
			{
				this.componentChangingEventHandler(this,new ComponentChangingEventArgs(component,member));
			}
		}

		#endregion Implementation of IARComponentChangeService
	}

}

/*
 * Forwards component change notifications to subscribers of its two events. While ComponentChanged
 * handlers run, a static flag is set that IsChangeNotifying exposes to other code.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using DataDynamics.ActiveReports.Design.InternalC;

namespace DataDynamics.ActiveReports.Design
{
	#region ARComponentChangeService

	[ComVisible(false)]
	internal class ARComponentChangeService : IARComponentChangeService
	{
		/// <summary>
		/// Static, so every instance shares it; it is true only between the start and end of
		/// OnComponentChanged's dispatch.
		/// </summary>
		private static bool isSuspended = false;

		public event ComponentChangedEventHandler ComponentChanged;
		public event ComponentChangingEventHandler ComponentChanging;

		internal static bool IsChangeNotifying
		{
			get
			{
				return isSuspended;
			}
		}

		void IARComponentChangeService.OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue)
		{
			// Raised before the handlers run, so code they call sees IsChangeNotifying as true.
			isSuspended = true;

			if (ComponentChanged != null)
				ComponentChanged(this, new ComponentChangedEventArgs(component, member, oldValue, newValue));

			isSuspended = false;
		}

		void IARComponentChangeService.OnComponentChanging(object component, MemberDescriptor member)
		{
			if (ComponentChanging != null)
				ComponentChanging(this, new ComponentChangingEventArgs(component, member));
		}
	}

	#endregion
}

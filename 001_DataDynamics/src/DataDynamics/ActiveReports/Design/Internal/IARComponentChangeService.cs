using System.ComponentModel;
using System.Windows.Forms;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Internal;

namespace DataDynamics.ActiveReports.Design.Internal
{
    /// <summary>
    /// This new interface exposes event, which is fired when components are changed by user.
    /// (e.g. text changed, position changed)
    /// </summary>
    public interface IARComponentChangeService
	{
		/// <summary>
		/// Raised after a change, with the old and new values of the member.
		/// </summary>
		void OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue);
		/// <summary>
		/// Raised before a change to the member, so no values are passed.
		/// </summary>
		void OnComponentChanging(object component, MemberDescriptor member);
	}
}

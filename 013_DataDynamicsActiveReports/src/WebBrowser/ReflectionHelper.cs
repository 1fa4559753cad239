/*
 * Calls methods and reads or writes properties by name at run time, through Type.InvokeMember on
 * the target's runtime type, so members unknown at compile time can still be reached. A null
 * target throws from GetType, and a name that matches no member makes InvokeMember throw.
 */
using System.Reflection;

namespace DataDynamics.ActiveReports.WebBrowser
{
	internal class ReflectionHelper
	{
        public static object InvokeMethod(object target, string method)
        {
            return target.GetType().InvokeMember(method, System.Reflection.BindingFlags.InvokeMethod, null, target, null);
        }

        public static object InvokeMethodWithArgs(object target, string method, params object[] args)
        {
            return target.GetType().InvokeMember(method, System.Reflection.BindingFlags.InvokeMethod, null, target, args);
        }

        public static object GetProperty(object target, string property)
        {
            return target.GetType().InvokeMember(property, System.Reflection.BindingFlags.GetProperty, null, target, null);
        }

        public static void SetProperty(object target, string property, object arg)
        {
            // The single value is wrapped in a one-element array and passed as the setter's only
            // argument.
            target.GetType().InvokeMember(property, System.Reflection.BindingFlags.SetProperty, null, target, new object[] { arg });
        }
	}
}

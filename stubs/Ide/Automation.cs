// IDE stand-in: the automation view of the stand-in's IDE objects. Each IDE object of this folder
// is a plain class holding only the members some part calls; its Com property is that object seen
// through its EnvDTE/VSLangProj interface, as the real IDE hands it out. A call on the interface
// runs the plain class's member of the same name (a property X is its get_X/set_X); a member no
// part calls is not served and throws NotImplementedException naming it. A plain IDE object that a
// member gives back where the interface wants an interface goes out as its Com view. Like a COM
// object, the view casts to any interface related to its own (EnvDTE.DTE and EnvDTE._DTE). The
// classes are partial: a part that calls more members adds them in a file of its own.
using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Ide
{
	public abstract class IdeObject<T> where T : class
	{
		/// <summary>This object as the IDE's automation interface T.</summary>
		public readonly T Com;

		protected IdeObject()
		{
			Com = (T)new Automation(typeof(T), this).GetTransparentProxy();
		}
	}

	internal class Automation : RealProxy, IRemotingTypeInfo
	{
		private readonly Type face;
		private readonly object target;

		internal Automation(Type face, object target) : base(face)
		{
			this.face = face;
			this.target = target;
		}

		public string TypeName { get; set; }

		public bool CanCastTo(Type type, object o)
		{
			return type.IsAssignableFrom(face) || face.IsAssignableFrom(type);
		}

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage call = (IMethodCallMessage)msg;
			if (call.MethodName == "Equals")
				return new ReturnMessage(call.Args[0] == GetTransparentProxy(), null, 0, call.LogicalCallContext, call);
			foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (method.Name != call.MethodName || method.GetParameters().Length != call.ArgCount)
					continue;
				try
				{
					object result = method.Invoke(target, call.Args);
					if (result != null && !((MethodInfo)call.MethodBase).ReturnType.IsInstanceOfType(result))
						result = result.GetType().GetField("Com").GetValue(result);
					return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
				}
				catch (TargetInvocationException e)
				{
					return new ReturnMessage(e.InnerException, call);
				}
			}
			return new ReturnMessage(new NotImplementedException("The IDE stand-in does not serve " + face.Name + "." + call.MethodName), call);
		}
	}
}

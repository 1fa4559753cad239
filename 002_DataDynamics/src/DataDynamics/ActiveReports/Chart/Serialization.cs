using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// A serialization manager that keeps the local variable names a code serializer declares for
	/// one object, so the names of its parts do not clash with the names of the root manager.
	/// </summary>
	public class SpecialSerializationManager : PropHidingSerializationManager
	{
		private readonly Hashtable instances = new Hashtable();
		private readonly Hashtable names = new Hashtable();
		private object thisObject;

		public SpecialSerializationManager(IDesignerSerializationManager parentManager) : base(parentManager)
		{
		}

		/// <summary>The object the first local name was given to.</summary>
		public object ThisObject
		{
			get { return thisObject; }
		}

		public void AddLocalName(object value, string name)
		{
			if (thisObject == null)
				thisObject = value;
			instances[name] = value;
			names[value] = name;
		}

		/// <summary>Reserves a name of a declared variable.</summary>
		public void DeclareLocalName(string name)
		{
			if (!instances.Contains(name))
				instances[name] = name;
		}

		public override string GetName(object value)
		{
			string name = names[value] as string;
			return name ?? base.GetName(value);
		}

		public override object GetInstance(string name)
		{
			object value = instances[name];
			return value ?? base.GetInstance(name);
		}
	}

	/// <summary>Marks the property that tells code serializers to clear collections before filling them.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ClearCollectionsAttribute : Attribute
	{
	}
}

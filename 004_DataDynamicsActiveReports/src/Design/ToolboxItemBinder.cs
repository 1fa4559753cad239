using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Binds only the types a serialized ToolboxItem holds (its assembly name with the version
	/// and enums inside it, its filters and its bitmap) and refuses every other type.
	/// </summary>
	internal class ToolboxItemBinder : System.Runtime.Serialization.SerializationBinder
	{
		private static readonly Type[] types = { typeof(ToolboxItem), typeof(AssemblyName), typeof(Version), typeof(System.Configuration.Assemblies.AssemblyHashAlgorithm),
			typeof(System.Configuration.Assemblies.AssemblyVersionCompatibility), typeof(AssemblyNameFlags), typeof(ToolboxItemFilterAttribute), typeof(ToolboxItemFilterType), typeof(Bitmap) };

		public override Type BindToType(string assemblyName, string typeName)
		{
			foreach (Type type in types)
				if (type.FullName == typeName)
					return type;
			throw new System.Runtime.Serialization.SerializationException(typeName);
		}
	}
}

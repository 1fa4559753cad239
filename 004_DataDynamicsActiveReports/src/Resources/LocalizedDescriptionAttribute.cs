using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace Resources
{
	/// <summary>
	/// This attribute is used for localizing texts from a resx file.
	/// </summary>
	/// <exclude/>
	[AttributeUsage(AttributeTargets.All & ~AttributeTargets.GenericParameter)]
	internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		/// <summary>
		/// These fields are static and shared by every attribute; the two-argument constructor
		/// overwrites the base name for all of them.
		/// </summary>
		private static ResourceManager resourceMan;
		private static string defResBaseName;
		private bool replaced = false;

		/// <summary>
		/// Specifies the resource key name for looking up
		/// a localizable string value.
		/// </summary>
		internal LocalizedDescriptionAttribute(string resourceName) : base(resourceName)
		{ }

		/// <summary>
		/// Specifies the resource key name as well as the base name of a resource set
		/// for looking up a localizable string value.
		/// </summary>
		internal LocalizedDescriptionAttribute(string resourceName, string resourceBaseName) : base (resourceName)
		{
			defResBaseName = resourceBaseName;
		}

		/// <summary>
		/// Sets a default value for the resource set base name, which is used for resource lookup.
		/// </summary>
		internal static string ResourceBaseName
		{
			set { defResBaseName = value; }
		}
		
		/// <summary>
		/// Gets and/or sets the resource manager for the associated resource table.
		/// </summary>
		public static ResourceManager Resources
		{
			get 
			{
				// The manager is created once, on first use. A null or empty base name gives null,
				// and the description then stays the resource key.
				if(resourceMan == null)
				{
					if(defResBaseName == null)
					{
						return null;
					} 
					else 
					{
						if(defResBaseName.Length == 0)
							return null;
						resourceMan = new ResourceManager(defResBaseName, Assembly.GetExecutingAssembly());
					}
				}
				
				return resourceMan;
			}
			set 
			{
				resourceMan = value;
			}
		}
		
		/// <summary>
		/// Gets the description stored in this attribute.
		/// </summary>
		public override string Description 
		{
			get 
			{
				// The lookup runs at most once per instance. replaced is set before GetString, so
				// a lookup that throws keeps the key and is never retried.
				if (!replaced)
				{
					try
					{
						ResourceManager rm = Resources;
						
						if (rm == null)
							return base.Description;
						
						// Locks on the shared manager so concurrent lookups are serialized.
						lock(rm)
						{
							replaced = true;
							base.DescriptionValue = Resources.GetString(base.Description);
						}
					}
				catch(System.ArgumentNullException){}
				catch(System.InvalidOperationException){}
				catch(System.Resources.MissingManifestResourceException){}
				}
				return base.DescriptionValue;
			}
		}
	}
}

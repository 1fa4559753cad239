/*
 * Gives access to one ResourceManager, created on first use for a fixed resource base name in the
 * executing assembly. GetString falls back to the caller's default value when the resource is
 * missing or empty.
 */
using System.CodeDom;
using System.Resources;

namespace Localization
{
	/// <summary>
	/// Provides access to the string resources of the assembly.
	/// </summary>
	internal class StringResources
	{
		private static ResourceManager resourceManager;
		internal static ResourceManager ResourceManager
		{
			get
			{
				if(resourceManager == null)
				{
					resourceManager = new ResourceManager("DataDynamics.ActiveReports.Export.Tiff.Resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());
				}
				return resourceManager;
			}
		}

		internal static string GetString(string resourceName, string defaultValue)
		{
			// Lookups are serialised by locking on the shared manager instance.
			lock(ResourceManager)
			{
				string s = ResourceManager.GetString(resourceName);

				// An empty resource is treated the same as a missing one, so the default value is
				// used.
				if (s == null || s.Length == 0)
				{
					s = defaultValue;
				}

				return s;
			}
		}
	}
}
